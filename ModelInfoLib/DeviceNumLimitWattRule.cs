/*
 * Defines the rule records a server model carries. One record pairs a component type and name with
 * an allowed count range and a wattage. Another pairs a CPU count with a DIMM count, and a third
 * caps the count for a named type. Each value constructor stamps Index from the clock tick; the
 * parameterless ones leave Index at 0 and let XmlSerializer rebuild them.
 */
using System;

namespace ModelInfoLib
{
    public enum DeviceType { 
        CPU,       //中央處理器
        DIMM,      //記憶體條
        HDD,       //硬碟
        Other
    };

    public class DeviceNumLimitWattRule
    {
        public Int64 Index { get; set; }
        public DeviceType Type { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Nothing here checks that MinNum is at most MaxNum or that either is non-negative.
        /// </summary>
        public int MinNum { get; set; }
        public int MaxNum { get; set; }
        public double Watt { get; set; }

        public DeviceNumLimitWattRule(DeviceType _Type, string _Name, int _MinNum, int _MaxNum, double _Watt)
        {
            // Rules built within one clock tick get the same Index.
            Index = DateTime.Now.Ticks;

            Type = _Type;
            Name = _Name;
            MinNum = _MinNum;
            MaxNum = _MaxNum;
            Watt = _Watt;
        }

        public DeviceNumLimitWattRule()
        { 
        }
    }

    public class CPULimitDIMMNumRule
    {
        public Int64 Index { get; set; }
        public int CPUNum { get; set; }
        public int DIMMNum { get; set; }

        public CPULimitDIMMNumRule(int _CPUNum, int _DIMMNum)
        {
            Index = DateTime.Now.Ticks;
            CPUNum = _CPUNum;
            DIMMNum = _DIMMNum;
        }

        public CPULimitDIMMNumRule()
        { 
        }
    }

    public class TypeLimitNumRule
    {
        public Int64 Index { get; set; }
        public string Name { get; set; }
        public int MaxNum { get; set; }

        public TypeLimitNumRule(string _Name, int _MaxNum)
        {
            Index = DateTime.Now.Ticks;

            Name = _Name;
            MaxNum = _MaxNum;
        }

        public TypeLimitNumRule()
        { 
        }
    }
}
