/*
 * Tests the model catalogue: adding, replacing and removing models by Index, and saving to XML and
 * loading back with every rule list intact. Model builds the same fully filled model each time
 * with only the name changed, and Names reads the model names in list order.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ModelInfoLib;
using Xunit;

namespace ModelInfoLib.Tests
{
    public class ModelDeviceInfoPackageTests
    {
        /// <summary>
        /// The DIMM list holds two rules for the same part so that a list of more than one rule is
        /// round-tripped in order; 0.8 is the value the round-trip test expects back as
        /// PowerUtilization.
        /// </summary>
        private static ModelDeviceInfo Model(string name)
        {
            return new ModelDeviceInfo(name, "E8", "1U", 1,
                new List<DeviceNumLimitWattRule> { new DeviceNumLimitWattRule(DeviceType.CPU, "CPU A", 1, 2, 85) },
                new List<DeviceNumLimitWattRule>
                {
                    new DeviceNumLimitWattRule(DeviceType.DIMM, "DIMM A", 1, 8, 4.5),
                    new DeviceNumLimitWattRule(DeviceType.DIMM, "DIMM A", 9, 16, 5)
                },
                new List<DeviceNumLimitWattRule> { new DeviceNumLimitWattRule(DeviceType.HDD, "HDD A", 1, 4, 9) },
                60, 30, 15.4, 14.5, 2, "38 dBA",
                true, new List<CPULimitDIMMNumRule> { new CPULimitDIMMNumRule(1, 8), new CPULimitDIMMNumRule(2, 16) },
                true, new List<TypeLimitNumRule> { new TypeLimitNumRule("DIMM A", 8) },
                true, new List<TypeLimitNumRule> { new TypeLimitNumRule("CPU A", 1) },
                2, 16, 4, 2, 1, "", "", 0.8, 0.9);
        }

        private static ModelDeviceInfoPackage Package(params string[] names)
        {
            var package = new ModelDeviceInfoPackage();
            foreach (string name in names)
            {
                package.AddInfo(Model(name));
            }
            return package;
        }

        private static string[] Names(ModelDeviceInfoPackage package)
        {
            return package.listModelDeviceInfo.Select(m => m.ModelName).ToArray();
        }

        [Fact]
        public void AddInfo_UpdateInfo_RemoveInfo_FindTheModelByIndex()
        {
            ModelDeviceInfoPackage package = Package("A", "B", "C");
            // Three distinct indexes for three added models show that AddInfo gives each model its
            // own Index.
            Assert.Equal(3, package.listModelDeviceInfo.Select(m => m.Index).Distinct().Count());

            ModelDeviceInfo edited = Model("B2");
            package.UpdateInfo(package.listModelDeviceInfo[1].Index, edited);
            Assert.Equal(new[] { "A", "B2", "C" }, Names(package));
            // As with the cabinet, the edited object itself takes the slot at position 1, not a
            // copy.
            Assert.Same(edited, package.listModelDeviceInfo[1]);

            package.RemoveInfo(package.listModelDeviceInfo[0].Index);
            Assert.Equal(new[] { "B2", "C" }, Names(package));
        }

        [Fact]
        public void SaveToXml_ThenLoadFromFile_KeepsTheRuleLists()
        {
            ModelDeviceInfoPackage package = Package("A");
            string path = Path.GetTempFileName();

            try
            {
                Assert.True(package.SaveToXml(path));
                // Single fails unless exactly one model comes back from the file.
                ModelDeviceInfo loaded = ModelDeviceInfoPackage.LoadFromFile(path).listModelDeviceInfo.Single();
                ModelDeviceInfo saved = package.listModelDeviceInfo[0];

                Assert.Equal(saved.Index, loaded.Index);
                Assert.Equal(Rules(saved.CPUList), Rules(loaded.CPUList));
                Assert.Equal(Rules(saved.DIMMList), Rules(loaded.DIMMList));
                Assert.Equal(Rules(saved.HDDList), Rules(loaded.HDDList));
                Assert.True(loaded.IsEnableCPULimitDIMM);
                Assert.Equal(saved.CPULimitDimmNumList.Select(r => (r.CPUNum, r.DIMMNum)), loaded.CPULimitDimmNumList.Select(r => (r.CPUNum, r.DIMMNum)));
                Assert.Equal(("CPU A", 1), (loaded.CPUTypeLimitNumList.Single().Name, loaded.CPUTypeLimitNumList.Single().MaxNum));
                Assert.Equal(("DIMM A", 8), (loaded.DIMMTypeLimitNumList.Single().Name, loaded.DIMMTypeLimitNumList.Single().MaxNum));
                Assert.Equal(0.8, loaded.PowerUtilization);
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Each rule becomes a tuple that includes its Index, so the saved and loaded lists must
        /// match in count, order and Index, not only in values.
        /// </summary>
        private static IEnumerable<(long, DeviceType, string, int, int, double)> Rules(List<DeviceNumLimitWattRule> rules)
        {
            return rules.Select(r => (r.Index, r.Type, r.Name, r.MinNum, r.MaxNum, r.Watt)).ToList();
        }
    }
}
