using System;

namespace ModelInfoLib
{
    /// <summary>
    /// The cabinet's totals, filled by the main window and exported by the report.
    /// </summary>
    public class CabinetReport
    {
        public double TotalSystemPower { get; set; }
        public double TotalBTU { get; set; }
        public double TotalAmp { get; set; }
        public double TotalWeight { get; set; }
        public int Voltage { get; set; }
        public int TotalPowerCords { get; set; }
        public double TotalEnergyBill { get; set; }

        public CabinetReport()
        { 
        }
    }
}
