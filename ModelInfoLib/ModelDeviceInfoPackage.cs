/*
 * Keeps the ordered catalogue of ModelDeviceInfo entries and edits it by the Index key. It adds
 * copies with a fresh Index, removes all matches and replaces matches in place. The whole
 * catalogue is saved to and loaded from an XML file with XmlSerializer, which relies on the public
 * list field and the parameterless constructor. getModelDeviceInfoPackage returns the live list,
 * so changes made through it land in the package.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Threading;

namespace ModelInfoLib
{
    /// <summary>
    /// XmlSerializer ignores this attribute; it works from the public field and the parameterless
    /// constructor.
    /// </summary>
    [Serializable]
    public class ModelDeviceInfoPackage
    {
        /// <summary>
        /// Public so XmlSerializer can write and read it.
        /// </summary>
        public List<ModelDeviceInfo> listModelDeviceInfo;

        public ModelDeviceInfoPackage()
        {
            listModelDeviceInfo = new List<ModelDeviceInfo>();
        }

        public void AddInfo(ModelDeviceInfo info)
        {
            // Waits 100 ms so the clock-based Index of the copy differs from the one the previous
            // call stamped; the field-by-field overload below does not wait.
            Thread.Sleep(100);
            // The stored entry is a new object with a new Index, while all its rule lists stay the
            // same objects as info's.
            ModelDeviceInfo new_info = new ModelDeviceInfo(info.ModelName,
                info.Series, info.ServerType, info.Size,
                info.CPUList, info.DIMMList, info.HDDList,
                info.BasePowerWatt, info.FANPowerWatt, info.PIKEPowerWatt, info.Weight, info.PowerCord, info.SoundPressure,
                info.IsEnableCPULimitDIMM, info.CPULimitDimmNumList,
                info.IsEnableDIMMTypeLimitNum, info.DIMMTypeLimitNumList,
                info.IsEnableCPUTypeLimitNum, info.CPUTypeLimitNumList,
                info.CPUMaxNum, info.DIMMMaxNum, info.HDDMaxNum, info.CusAddOnCardMaxNum, info.BRIVERIAAddOnCardMaxNum,
                info.ProductInfoLink, info.RemarkMessage, info.PowerUtilization, info.PowerEfficiency);
            listModelDeviceInfo.Add(new_info);
        }

        public void AddInfo(string _ModelName, string series, string _ServerType, int _Size,
                List<DeviceNumLimitWattRule> _CPUList, List<DeviceNumLimitWattRule> _DIMMList, 
                List<DeviceNumLimitWattRule> _HDDList, double _BasePowerWatt, double _FANPowerWatt, double _PIKEPowerWatt, 
                double _Weight, int _PowerCord, string _SoundPressure, bool _IsEnableCPULimitDIMM,
                List<CPULimitDIMMNumRule> _CPULimitDimmNumList, bool _IsEnableDIMMTypeLimitNum,
                List<TypeLimitNumRule> _DIMMTypeLimitNumList, bool _IsEnableCPUTypeLimitNum, 
                List<TypeLimitNumRule> _CPUTypeLimitNumList, int _CPUMaxNum, int _DIMMMaxNum, int _HDDMaxNum, 
                int _CusAddOnCardMaxNum, int _BRIVERIAAddOnCardMaxNum, 
                string _ProductInfoLink, string _RemarkMessage, double _PowerUtilization, double _PowerEfficiency)
        {
            // Quick successive calls through this overload can receive the same Index.
            ModelDeviceInfo new_info = new ModelDeviceInfo(_ModelName, series, _ServerType, _Size,
                _CPUList, _DIMMList, _HDDList, _BasePowerWatt, _FANPowerWatt, _PIKEPowerWatt,
                _Weight, _PowerCord, _SoundPressure, _IsEnableCPULimitDIMM,
                _CPULimitDimmNumList, _IsEnableDIMMTypeLimitNum, _DIMMTypeLimitNumList,
                _IsEnableCPUTypeLimitNum, _CPUTypeLimitNumList, _CPUMaxNum, _DIMMMaxNum, _HDDMaxNum,
                _CusAddOnCardMaxNum, _BRIVERIAAddOnCardMaxNum, _ProductInfoLink,
                _RemarkMessage, _PowerUtilization, _PowerEfficiency);
            listModelDeviceInfo.Add(new_info);
        }

        /// <summary>
        /// Removes every entry whose Index matches, side-by-side duplicates included; an unknown
        /// index does nothing.
        /// </summary>
        public void RemoveInfo(Int64 index)
        {
            for (int i = 0; i < listModelDeviceInfo.Count; i++)
            {
                if (listModelDeviceInfo[i].Index == index)
                {
                    listModelDeviceInfo.RemoveAt(i);
                    i--;
                }
            }
        }

        /// <summary>
        /// Every match is replaced by the same info object at the same position. The slot is then
        /// keyed by info.Index, which need not equal index.
        /// </summary>
        public void UpdateInfo(Int64 index, ModelDeviceInfo info)
        {
            for (int i = 0; i < listModelDeviceInfo.Count; i++)
            {
                if (listModelDeviceInfo[i].Index == index)
                {
                    listModelDeviceInfo.RemoveAt(i);
                    listModelDeviceInfo.Insert(i, info);
                }
            }
        }

        /// <summary>
        /// Each match is rebuilt through the constructor, so the entry gets a fresh clock-based
        /// Index instead of _Index; read the new key back after updating.
        /// </summary>
        public void UpdateInfo(Int64 _Index, string _ModelName, string _Series, string _ServerType, int _Size, 
            List<DeviceNumLimitWattRule> _CPUList, List<DeviceNumLimitWattRule> _DIMMList,
            List<DeviceNumLimitWattRule> _HDDList, double _BasePowerWatt, double _FANPowerWatt, double _PIKEPowerWatt, 
            double _Weight, int _PowerCord, string _SoundPressure, bool _IsEnableCPULimitDIMM,
            List<CPULimitDIMMNumRule> _CPULimitDimmNumList, bool _IsEnableDIMMTypeLimitNum,
            List<TypeLimitNumRule> _DIMMTypeLimitNumList, bool _IsEnableCPUTypeLimitNum,
            List<TypeLimitNumRule> _CPUTypeLimitNumList, int _CPUMaxNum, int _DIMMMaxNum, int _HDDMaxNum, 
            int _CusAddOnCardMaxNum, int _BRIVERIAAddOnCardMaxNum, 
            string _ProductInfoLink, string _RemarkMessage, double _PowerUtilization, double _PowerEfficiency)
        {
            for (int i = 0; i < listModelDeviceInfo.Count; i++)
            {
                if (listModelDeviceInfo[i].Index == _Index)
                {
                    listModelDeviceInfo.RemoveAt(i);
                    ModelDeviceInfo new_info = new ModelDeviceInfo(_ModelName, _Series, _ServerType, _Size,
                        _CPUList, _DIMMList, _HDDList, _BasePowerWatt, _FANPowerWatt, _PIKEPowerWatt, 
                        _Weight, _PowerCord, _SoundPressure, _IsEnableCPULimitDIMM,
                        _CPULimitDimmNumList, _IsEnableDIMMTypeLimitNum, _DIMMTypeLimitNumList, 
                        _IsEnableCPUTypeLimitNum, _CPUTypeLimitNumList, _CPUMaxNum, _DIMMMaxNum, _HDDMaxNum, 
                        _CusAddOnCardMaxNum, _BRIVERIAAddOnCardMaxNum,
                        _ProductInfoLink, _RemarkMessage, _PowerUtilization, _PowerEfficiency);
                    // The loop resumes at i+1, and the new entry's Index differs, so it is not
                    // matched again.
                    listModelDeviceInfo.Insert(i, new_info);
                }
            }
        }

        /// <summary>
        /// Overwrites the file at path. On failure the message goes to the console and false is
        /// returned; the writer is closed either way.
        /// </summary>
        public bool SaveToXml(string path)
        {
            try
            {
                XmlSerializer XmlSer = new XmlSerializer(typeof(ModelDeviceInfoPackage));
                using (TextWriter WriteFileStream = new StreamWriter(path))
                {
                    XmlSer.Serialize(WriteFileStream, this);
                }
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine("<SaveToXml> " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Prints the error and returns null on any failure, including a file that is empty or not
        /// a valid package.
        /// </summary>
        public static ModelDeviceInfoPackage LoadFromFile(string path)
        {
            try
            {
                XmlSerializer reverseFormatter = new XmlSerializer(typeof(ModelDeviceInfoPackage));
                ModelDeviceInfoPackage info;

                // OpenOrCreate creates an empty file for a missing path; deserializing it throws,
                // which yields null and leaves that empty file in place.
                using (Stream fStream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.Read))
                {
                    info = (ModelDeviceInfoPackage)reverseFormatter.Deserialize(fStream);
                }

                return info;
            }
            catch (Exception e)
            {
                Console.WriteLine("<LoadFromFile> " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Returns the live list, not a copy.
        /// </summary>
        public List<ModelDeviceInfo> getModelDeviceInfoPackage()
        {
            return listModelDeviceInfo;
        }
    }
}
