/*
 * Builds a one-sheet spreadsheet of cabinet totals from a CabinetReport and writes it to a file.
 * The sheet is set to landscape printing with fixed margins, puts a bold creation timestamp in its
 * first cell, and then lays out six totals. Each total occupies one line with a bold label, its
 * value and a unit text, and the whole block is framed with thin black borders. When no output
 * path is given, a dated file name is used.
 */
using System;
using System.Security.Permissions;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;


using ModelInfoLib;
using Yogesh.ExcelXml;

namespace ValmeMex.Model
{
    class Report
    {
        /// <summary>
        /// 匯出Excel
        /// </summary>
        public static void ReportExcel(DeviceInCabinetPackage cabinet, CabinetReport report, string outputFile, byte[] cabinetPhoto)
        {
            var excelWorkbook = new ExcelXmlWorkbook();
            excelWorkbook.Properties.Author = "BRIVERIA";
            Yogesh.ExcelXml.Worksheet worksheet1 = excelWorkbook[0];
            worksheet1.Name = "Cabinet Report";
            worksheet1.TabColor = 2;
            worksheet1.PrintOptions.Orientation = PageOrientation.Landscape;
            worksheet1.PrintOptions.SetMargins(0.5, 0.4, 0.5, 0.4);

            // DateTime.Now is converted with the current culture's format, so the header text
            // differs between machines.
            worksheet1[0, 0].Value = "BRIVERIA Energy Supervisor Report Create Time: " + DateTime.Now;
            worksheet1[0, 0].Font.Bold = true;

            XmlStyle styleBold = new XmlStyle();
            styleBold.Font.Bold = true;

            XmlStyle styleCenter = new XmlStyle();
            styleCenter.Font.Bold = true;
            styleCenter.Border.LineStyle = Borderline.Continuous;
            styleCenter.Border.Weight = 1;
            styleCenter.Border.Color = System.Drawing.Color.Black;
            styleCenter.Border.Sides = BorderSides.Top | BorderSides.Left | BorderSides.Bottom | BorderSides.Right;

            // This range covers only the six label cells; the next range covers labels, values and
            // units together, and its assignment comes later, so the label cells end up with the
            // bordered style.
            Yogesh.ExcelXml.Range totalNameRange = new Yogesh.ExcelXml.Range(worksheet1[3, 3], worksheet1[3, 8]);
            totalNameRange.Style = styleBold;

            Yogesh.ExcelXml.Range totalDataRange = new Yogesh.ExcelXml.Range(worksheet1[3, 3], worksheet1[6, 8]);
            totalDataRange.Style = styleCenter;

            worksheet1.Columns(0).Width = 130;
            worksheet1.Columns(1).Width = 130;
            worksheet1.Columns(2).Width = 130;

            // For each quantity, the first index picks label position 3, value position 5 or unit
            // position 6, and the second index steps through the six quantities from 3 to 8.
            worksheet1[3, 3].Value = "Total Power Consumption:";
            worksheet1[5, 3].Value = report.TotalSystemPower;
            worksheet1[6, 3].Value = "Watt.";

            worksheet1[3, 4].Value = "Total BTU/h:";
            worksheet1[5, 4].Value = report.TotalBTU;
            worksheet1[6, 4].Value = "BTU/h";

            worksheet1[3, 5].Value = "Total Amp:";
            worksheet1[5, 5].Value = report.TotalAmp;
            worksheet1[6, 5].Value = "Amp.";

            worksheet1[3, 6].Value = "Total Weight:";
            worksheet1[5, 6].Value = report.TotalWeight;
            worksheet1[6, 6].Value = "Kg";

            worksheet1[3, 7].Value = "Voltage:";
            worksheet1[5, 7].Value = report.Voltage;
            worksheet1[6, 7].Value = "Volt.";

            worksheet1[3, 8].Value = "Total PowerCords:";
            worksheet1[5, 8].Value = report.TotalPowerCords;
            worksheet1[6, 8].Value = "Cords";

            // Without an outputFile the workbook goes to a generated name in the current
            // directory, with the date as yyyyMMdd, for example CabinetReport(20260305).xls.
            if (string.IsNullOrEmpty(outputFile))
                outputFile = "CabinetReport(" + DateTime.Now.ToString("yyyyMMdd") + ").xls";
            // A relative outputFile resolves against the process's current directory.
            excelWorkbook.Export(outputFile);
        }
    }
}
