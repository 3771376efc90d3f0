/*
 * Loads the shipped catalogue, Package.mdip, from the test's base directory and checks that it
 * parses, that every model is in series E6, E7 or E8 with non-empty CPU, DIMM and HDD lists and
 * non-null limit lists, and that no two rules in the whole catalogue share an Index.
 */
using System.Linq;
using ModelInfoLib;
using Xunit;

namespace ModelInfoLib.Tests
{
    public class CatalogueTests
    {
        /// <summary>
        /// The catalogue that the program carries as its Package resource and loads at start.
        /// </summary>
        [Fact]
        public void ShippedCatalogue_LoadsWithEveryModelInASeriesTabAndItsRuleLists()
        {
            // The file is looked up next to the test assembly, so the test depends on Package.mdip
            // being copied to the build output.
            ModelDeviceInfoPackage package = ModelDeviceInfoPackage.LoadFromFile(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Package.mdip"));

            Assert.NotNull(package);
            Assert.NotEmpty(package.listModelDeviceInfo);
            foreach (ModelDeviceInfo model in package.listModelDeviceInfo)
            {
                Assert.Contains(model.Series, new[] { "E6", "E7", "E8" });
                Assert.NotEmpty(model.CPUList);
                Assert.NotEmpty(model.DIMMList);
                Assert.NotEmpty(model.HDDList);
                Assert.NotNull(model.CPULimitDimmNumList);
                Assert.NotNull(model.DIMMTypeLimitNumList);
                Assert.NotNull(model.CPUTypeLimitNumList);
            }
            // Gathers the Index of every CPU, DIMM and HDD rule of every model; if any two are
            // equal, the distinct count drops below the total (12 indexes with 11 distinct fails).
            var ruleIndexes = package.listModelDeviceInfo.SelectMany(m => m.CPUList.Concat(m.DIMMList).Concat(m.HDDList)).Select(r => r.Index).ToList();
            Assert.Equal(ruleIndexes.Count, ruleIndexes.Distinct().Count());
        }
    }
}
