/*
 * Tests the cabinet list: adding, removing, replacing and dragging devices, and saving to XML and
 * loading back. Each cabinet is built from Dev, which gives every device the same figures and
 * differs only in model name and add-on cards. Names reads the model names in list order, so each
 * assertion checks both content and order. Devices are found by their Index, not by position or
 * reference.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ModelInfoLib;
using Xunit;

namespace ModelInfoLib.Tests
{
    public class DeviceInCabinetPackageTests
    {
        private static DeviceInCabinet Dev(string name, List<DeviceWattInfo> cards = null)
        {
            // The card count is derived from the list so the two always agree, and is 0 when the
            // list is null; system power 350.5 is the value later tests check after copying and
            // after loading.
            return new DeviceInCabinet("Server", name, "alias", "2U", 2, 0, 350.5, 20, 2, "40 dBA", "",
                2, "CPU A", 8, "DIMM A", 4, "HDD A", cards == null ? 0 : cards.Count, cards, "");
        }

        /// <summary>
        /// The cabinet as the main window fills it: one AddDevice call per unit asked for.
        /// </summary>
        private static DeviceInCabinetPackage Cabinet(params string[] names)
        {
            var cabinet = new DeviceInCabinetPackage();
            foreach (string name in names)
            {
                cabinet.AddDevice(Dev(name));
            }
            return cabinet;
        }

        private static string[] Names(DeviceInCabinetPackage cabinet)
        {
            return cabinet.listDeviceInCabinet.Select(d => d.ModelName).ToArray();
        }

        [Fact]
        public void AddDevice_StoresACopyWithItsOwnIndex()
        {
            var cabinet = new DeviceInCabinetPackage();
            DeviceInCabinet server = Dev("A");

            // The same object is added twice on purpose: the test expects two entries, neither of
            // them the object passed in, each with its own Index, and the copies still carrying
            // system power 350.5.
            cabinet.AddDevice(server);
            cabinet.AddDevice(server);

            Assert.Equal(2, cabinet.listDeviceInCabinet.Count);
            Assert.DoesNotContain(server, cabinet.listDeviceInCabinet);
            Assert.Equal(350.5, cabinet.listDeviceInCabinet[0].SystemPower);
            Assert.NotEqual(cabinet.listDeviceInCabinet[0].Index, cabinet.listDeviceInCabinet[1].Index);
        }

        [Fact]
        public void RemoveInfo_RemovesOnlyTheDeviceWithThatIndex()
        {
            DeviceInCabinetPackage cabinet = Cabinet("A", "B", "C");

            cabinet.RemoveInfo(cabinet.listDeviceInCabinet[1].Index);
            // 12345 is an index none of the three devices is expected to have; the test expects
            // this call to leave the list unchanged and not throw.
            cabinet.RemoveInfo(12345);

            Assert.Equal(new[] { "A", "C" }, Names(cabinet));
        }

        [Fact]
        public void UpdateInfo_PutsTheEditedDeviceInThePlaceOfTheOldOne()
        {
            DeviceInCabinetPackage cabinet = Cabinet("A", "B", "C");
            DeviceInCabinet edited = Dev("B2");

            cabinet.UpdateInfo(cabinet.listDeviceInCabinet[1].Index, edited);

            Assert.Equal(new[] { "A", "B2", "C" }, Names(cabinet));
            // Assert.Same shows that the edited object itself, not a copy as with AddDevice, takes
            // the old one's slot.
            Assert.Same(edited, cabinet.listDeviceInCabinet[1]);
        }

        [Fact]
        public void MoveToNewPos_PutsTheDraggedDeviceJustBeforeTheDropTarget()
        {
            DeviceInCabinetPackage cabinet = Cabinet("A", "B", "C", "D");
            List<DeviceInCabinet> list = cabinet.listDeviceInCabinet;

            // list is the cabinet's own list, so after each move list[i] is the device now at
            // position i. A,B,C,D: D (list[3]) goes before B (list[1]) giving A,D,B,C; then A
            // (list[0]) goes before C (list[3]) giving D,B,A,C. With a stale copy the second move
            // would not give D,B,A,C.
            cabinet.MoveToNewPos(list[3], list[1]);
            Assert.Equal(new[] { "A", "D", "B", "C" }, Names(cabinet));

            cabinet.MoveToNewPos(list[0], list[3]);
            Assert.Equal(new[] { "D", "B", "A", "C" }, Names(cabinet));

            // Released on itself: the device stays where it was.
            cabinet.MoveToNewPos(list[1], list[1]);
            Assert.Equal(new[] { "D", "B", "A", "C" }, Names(cabinet));
        }

        [Fact]
        public void SaveToXml_ThenLoadFromFile_GivesBackTheDevicesWithTheirCards()
        {
            var cards = new List<DeviceWattInfo>
            {
                new DeviceWattInfo("PIKE Card", 15.4) { DevType = "BRIVERIA Option Device" },
                new DeviceWattInfo("NIC 10G", 12) { DevType = "Customized Device" }
            };
            var cabinet = new DeviceInCabinetPackage();
            cabinet.AddDevice(Dev("A", cards));
            cabinet.AddDevice(Dev("B", new List<DeviceWattInfo>()));
            // GetTempFileName creates an empty file that SaveToXml then overwrites; the finally
            // block deletes it even when an assertion fails.
            string path = Path.GetTempFileName();

            try
            {
                Assert.True(cabinet.SaveToXml(path));
                DeviceInCabinetPackage loaded = DeviceInCabinetPackage.LoadFromFile(path);

                Assert.Equal(new[] { "A", "B" }, Names(loaded));
                // The Index must survive the round trip rather than being renumbered on load.
                Assert.Equal(cabinet.listDeviceInCabinet[0].Index, loaded.listDeviceInCabinet[0].Index);
                Assert.Equal(350.5, loaded.listDeviceInCabinet[0].SystemPower);
                // Cards are compared in order as (name, watt, type) tuples; Assert.Empty fails on
                // null, so the device saved with an empty card list must load with an empty
                // collection.
                Assert.Equal(cards.Select(c => (c.DevName, c.DevWatt, c.DevType)),
                    loaded.listDeviceInCabinet[0].AddOnCardDev.Select(c => (c.DevName, c.DevWatt, c.DevType)));
                Assert.Empty(loaded.listDeviceInCabinet[1].AddOnCardDev);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void LoadFromFile_OfAFileThatIsNotASavedCabinet_ReturnsNull()
        {
            string path = Path.GetTempFileName();
            try
            {
                // An empty file and an XML file whose root is a model catalogue must both give
                // null rather than an exception.
                Assert.Null(DeviceInCabinetPackage.LoadFromFile(path));
                File.WriteAllText(path, "<ModelDeviceInfoPackage />");
                Assert.Null(DeviceInCabinetPackage.LoadFromFile(path));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
