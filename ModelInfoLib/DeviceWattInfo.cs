/*
 * Holds a named device and its wattage, the form add-on cards take in
 * DeviceInCabinet.AddOnCardDev.
 */
using System;

namespace ModelInfoLib
{
    public class DeviceWattInfo
    {
        public Int64 Index { get; set; }
        public string DevName { get; set; }
        public double DevWatt { get; set; }
        public string DevType { get; set; }

        public DeviceWattInfo()
        { 
        }

        public DeviceWattInfo(string _DevName, double _DevWatt)
        {
            Index = DateTime.Now.Ticks;
            DevName = _DevName;
            DevWatt = _DevWatt;
        }

        /// <summary>
        /// Copies only the name and wattage: the copy gets a fresh clock-based Index and DevType
        /// stays null.
        /// </summary>
        public DeviceWattInfo(DeviceWattInfo dev)
        {
            Index = DateTime.Now.Ticks;
            DevName = dev.DevName;
            DevWatt = dev.DevWatt;
        }
    }
}
