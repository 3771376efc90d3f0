/*
 * Describes one server model as a catalogue entry. The entry holds its name, series, type and
 * size, and per-component option lists whose rules carry count ranges and watts. It also holds
 * fixed base, fan and PIKE watts, weight, cords and noise, three optional limit rule sets each
 * paired with an enable flag, per-component maximum counts, and power utilization and efficiency
 * figures. The full constructor stamps Index from the clock and stores every list by reference.
 * The empty constructor serves XmlSerializer.
 */
using System;
using System.Collections.Generic;

namespace ModelInfoLib
{
    public class ModelDeviceInfo
    {
        public Int64 Index { get; set; }
        public string ModelName { get; set; }
        public string Series { get; set; }
        public string ServerType { get; set; }
        public int Size { get; set; }
        /// <summary>
        /// Each option list holds DeviceNumLimitWattRule items; nothing here checks that their Type
        /// matches the list they sit in.
        /// </summary>
        public List<DeviceNumLimitWattRule> CPUList { get; set; }
        public List<DeviceNumLimitWattRule> DIMMList { get; set; }
        public List<DeviceNumLimitWattRule> HDDList { get; set; }
        public double BasePowerWatt { get; set; }
        public double FANPowerWatt { get; set; }
        public double PIKEPowerWatt { get; set; }
        public double Weight { get; set; }
        public int PowerCord { get; set; }
        public string SoundPressure { get; set; }
        /// <summary>
        /// Each enable flag and its rule list are set independently; a list is stored even when its
        /// flag is false.
        /// </summary>
        public bool IsEnableCPULimitDIMM { get; set; }
        public List<CPULimitDIMMNumRule> CPULimitDimmNumList { get; set; }
        public bool IsEnableDIMMTypeLimitNum { get; set; }
        public List<TypeLimitNumRule> DIMMTypeLimitNumList { get; set; }
        public bool IsEnableCPUTypeLimitNum { get; set; }
        public List<TypeLimitNumRule> CPUTypeLimitNumList { get; set; }
        /// <summary>
        /// Per-component count caps kept apart from the MinNum and MaxNum inside each rule; nothing
        /// here checks the two against each other.
        /// </summary>
        public int CPUMaxNum { get; set; }
        public int DIMMMaxNum { get; set; }
        public int HDDMaxNum { get; set; }
        public int CusAddOnCardMaxNum { get; set; }
        public int BRIVERIAAddOnCardMaxNum { get; set; }
        public string ProductInfoLink { get; set; }
        public string RemarkMessage { get; set; }
        /// <summary>
        /// Stored exactly as given; no range is enforced here.
        /// </summary>
        public double PowerUtilization { get; set; }
        public double PowerEfficiency { get; set; }

        public ModelDeviceInfo()
        { 
        }

        public ModelDeviceInfo(string _ModelName, string _Series, string _ServerType, int _Size,
                List<DeviceNumLimitWattRule> _CPUList, List<DeviceNumLimitWattRule> _DIMMList,
                List<DeviceNumLimitWattRule> _HDDList, double _BasePowerWatt, 
                double _FANPowerWatt, double _PIKEPowerWatt, double _Weight, int _PowerCord, string _SoundPressure,
                bool _IsEnableCPULimitDIMM, List<CPULimitDIMMNumRule> _CPULimitDimmNumList, bool _IsEnableDIMMTypeLimitNum, 
                List<TypeLimitNumRule> _DIMMTypeLimitNumList, bool _IsEnableCPUTypeLimitNum, List<TypeLimitNumRule> _CPUTypeLimitNumList,
                int _CPUMaxNum, int _DIMMMaxNum, int _HDDMaxNum, int _CusAddOnCardMaxNum, int _BRIVERIAAddOnCardMaxNum,  
                string _ProductInfoLink, string _RemarkMessage, double _PowerUtilization, double _PowerEfficiency)
        {
            // Index comes from DateTime.Now.Ticks and is the key ModelDeviceInfoPackage matches
            // on.
            Index = DateTime.Now.Ticks;

            ModelName = _ModelName;
            Series = _Series;
            ServerType = _ServerType;
            Size = _Size;

            // The rule lists are not copied, so editing a list through the caller's reference
            // changes this model too.
            CPUList = _CPUList;
            DIMMList = _DIMMList;
            HDDList = _HDDList;

            BasePowerWatt = _BasePowerWatt;
            FANPowerWatt = _FANPowerWatt;
            PIKEPowerWatt = _PIKEPowerWatt;

            Weight = _Weight;
            PowerCord = _PowerCord;
            SoundPressure = _SoundPressure;

            IsEnableCPULimitDIMM = _IsEnableCPULimitDIMM;
            CPULimitDimmNumList = _CPULimitDimmNumList;

            IsEnableDIMMTypeLimitNum = _IsEnableDIMMTypeLimitNum;
            DIMMTypeLimitNumList = _DIMMTypeLimitNumList;

            IsEnableCPUTypeLimitNum = _IsEnableCPUTypeLimitNum;
            CPUTypeLimitNumList = _CPUTypeLimitNumList;

            CPUMaxNum = _CPUMaxNum;
            DIMMMaxNum = _DIMMMaxNum;
            HDDMaxNum = _HDDMaxNum;
            CusAddOnCardMaxNum = _CusAddOnCardMaxNum;
            BRIVERIAAddOnCardMaxNum = _BRIVERIAAddOnCardMaxNum;

            ProductInfoLink = _ProductInfoLink;
            RemarkMessage = _RemarkMessage;
            PowerUtilization = _PowerUtilization;
            PowerEfficiency = _PowerEfficiency;
        }

    }
}
