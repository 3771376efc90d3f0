/*
 * Holds one piece of equipment placed in a cabinet as a flat record. The record covers model
 * identity, rack size, node count, power, weight, cords, noise, CPU, DIMM and HDD counts with text
 * descriptions, add-on cards and a remark. The full constructor stamps Index from the clock, and
 * the package class uses Index as the key to find entries. The empty constructor leaves Index at 0
 * and lets XmlSerializer rebuild the object from a file.
 */
using System;
using System.Collections.Generic;

namespace ModelInfoLib
{
    public class DeviceInCabinet
    {
        /// <summary>
        /// Key used by DeviceInCabinetPackage to find, update, remove and move entries. It is taken
        /// from DateTime.Now.Ticks, so two devices built within the same clock tick share a value.
        /// </summary>
        public Int64 Index { get; set; }
        public string DeviceType { get; set; }
        public string ModelName { get; set; }
        public string AliasName { get; set; }
        public string ServerType { get; set; }
        public int Size { get; set; }
        public int NodeNum { get; set; }
        public double SystemPower { get; set; }
        public double Weight { get; set; }
        public int PowerCord { get; set; }
        public string SoundPressure { get; set; }
        public string ProductInfoLink { get; set; }
        public int CPUNum { get; set; }
        public string CPUDesp { get; set; }
        public int DIMMNum { get; set; }
        public string DIMMDesp { get; set; }
        public int HDDNum { get; set; }
        public string HDDDesp { get; set; }
        /// <summary>
        /// Set on its own; nothing here keeps it equal to AddOnCardDev.Count.
        /// </summary>
        public int AddOnCardDevNum { get; set; }
        /// <summary>
        /// Stored as the reference the caller passed, so the caller and every copy made from this
        /// record share one list.
        /// </summary>
        public List<DeviceWattInfo> AddOnCardDev { get; set; }
        public string RemarkMessage { get; set; }

        public DeviceInCabinet()
        { 
        }

        public DeviceInCabinet(string _DeviceType, string _ModelName, string _AliasName, string _ServerType, int _Size, int _NodeNum,
                double _SystemPower, double _Weight, int _PowerCord, string _SoundPressure, string _ProductInfoLink,
                int _CPUNum, string _CPUDesp, int _DIMMNum, string _DIMMDesp, int _HDDNum, string _HDDDesp,
                int _AddOnCardDevNum, List<DeviceWattInfo> _AddOnCardDev,
                string _RemarkMessage)
        {
            // Ticks count 100-nanosecond units, so uniqueness depends only on constructor calls
            // being spread apart in time.
            Index = DateTime.Now.Ticks;

            DeviceType = _DeviceType;
            ModelName = _ModelName;
            AliasName = _AliasName;
            ServerType = _ServerType;
            Size = _Size;
            NodeNum = _NodeNum;
            SystemPower = _SystemPower;
            Weight = _Weight;
            PowerCord = _PowerCord;
            SoundPressure = _SoundPressure;
            ProductInfoLink = _ProductInfoLink;

            CPUNum = _CPUNum;
            CPUDesp = _CPUDesp;
            DIMMNum = _DIMMNum;
            DIMMDesp = _DIMMDesp;
            HDDNum = _HDDNum;
            HDDDesp = _HDDDesp;

            AddOnCardDevNum = _AddOnCardDevNum;
            AddOnCardDev = _AddOnCardDev;

            RemarkMessage = _RemarkMessage;
        }
    }
}
