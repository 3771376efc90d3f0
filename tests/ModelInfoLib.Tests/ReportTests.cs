/*
 * Loads the built ValmeMex.exe by reflection and calls its static Report.ReportExcel with a
 * one-device cabinet package and a CabinetReport of fixed totals. It then parses the SpreadsheetML
 * file that was written and checks each total's label, value and unit. The first call passes an
 * empty path and is expected to write into the current directory, so the test points that at a
 * fresh temp folder and restores it afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using ModelInfoLib;
using Xunit;

namespace ModelInfoLib.Tests
{
    public class ReportTests
    {
        /// <summary>
        /// Excel XML spreadsheet namespace; every element and attribute lookup below must be
        /// qualified with it or it finds nothing.
        /// </summary>
        private static readonly XNamespace ss = "urn:schemas-microsoft-com:office:spreadsheet";

        /// <summary>
        /// The program's toolbar Report button, run from the ValmeMex.exe that `dotnet test` built
        /// beside this test (bin/&lt;configuration&gt;/net48 of ValmeMex).
        /// </summary>
        [Fact]
        public void ReportExcel_AsTheReportButtonCallsIt_WritesEachTotalWithItsLabelAndUnit()
        {
            string testDir = AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
            string configuration = Path.GetFileName(Path.GetDirectoryName(testDir));
            // Climbs five levels from the test's output folder, then descends into ValmeMex's
            // output for the same configuration name.
            string exe = Path.Combine(testDir, "..", "..", "..", "..", "..", "ValmeMex", "bin", configuration, "net48", "ValmeMex.exe");
            // Passing true makes GetType throw when the type is absent, so a moved or renamed
            // Report fails here.
            MethodInfo reportExcel = Assembly.LoadFrom(exe).GetType("ValmeMex.Model.Report", true)
                .GetMethod("ReportExcel", BindingFlags.Public | BindingFlags.Static);

            var cabinet = new DeviceInCabinetPackage();
            cabinet.AddDevice(new DeviceInCabinet("Other", "Switch", "", "1U", 1, 0, 120, 5, 1, "", "", 0, "", 0, "", 0, "", 0, null, ""));
            var report = new CabinetReport { TotalSystemPower = 1234.5, TotalBTU = 4212.3, TotalAmp = 5.61, TotalWeight = 40.5, Voltage = 220, TotalPowerCords = 4 };

            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            string previous = Environment.CurrentDirectory;
            try
            {
                Environment.CurrentDirectory = dir;
                reportExcel.Invoke(null, new object[] { cabinet, report, "", null });

                // Assert.Single also fails if the call left several matching files or none.
                string file = Assert.Single(Directory.GetFiles(dir, "CabinetReport(" + DateTime.Now.Year + "*).xls"));
                XElement sheet = XDocument.Load(file).Root.Element(ss + "Worksheet");
                Assert.Equal("Cabinet Report", (string)sheet.Attribute(ss + "Name"));
                // Rows and cells are keyed by their ss:Index; a row or cell without one makes the
                // int cast throw.
                var rows = sheet.Element(ss + "Table").Elements(ss + "Row").ToDictionary(
                    r => (int)r.Attribute(ss + "Index"),
                    r => r.Elements(ss + "Cell").ToDictionary(c => (int)c.Attribute(ss + "Index"), c => (string)c.Element(ss + "Data")));
                string[][] expected =
                {
                    new[] { "Total Power Consumption:", "1234.5", "Watt." },
                    new[] { "Total BTU/h:", "4212.3", "BTU/h" },
                    new[] { "Total Amp:", "5.61", "Amp." },
                    new[] { "Total Weight:", "40.5", "Kg" },
                    new[] { "Voltage:", "220", "Volt." },
                    new[] { "Total PowerCords:", "4", "Cords" },
                };
                for (int i = 0; i < expected.Length; i++)
                {
                    // Totals start at row 4, with label in column 4, value in 6 and unit in 7; for
                    // example, i = 2 reads row 6 and expects "Total Amp:", "5.61", "Amp.".
                    var row = rows[4 + i];
                    Assert.Equal(expected[i], new[] { row[4], row[6], row[7] });
                }

                // A file the caller chooses is written where it asked.
                string chosen = Path.Combine(dir, "Chosen.xls");
                reportExcel.Invoke(null, new object[] { cabinet, report, chosen, null });
                Assert.True(File.Exists(chosen));
            }
            finally
            {
                // Restored before the delete, because Windows refuses to remove a directory that
                // is the current one.
                Environment.CurrentDirectory = previous;
                Directory.Delete(dir, true);
            }
        }
    }
}
