/*
 * Checks how the JSON config helper reads a device list from a file and how it compares two device
 * lists. Reading yields the group id and one FmDeviceInfo per accepted device. A file that cannot
 * be read gives a group id of -1 and an empty list. Further tests cover list matching and the
 * two-way conversion between slot ids and device numbers, which depends on the group.
 */
using System.Collections.Generic;
using System.IO;
using Advantech.AmaxForm;
using Advantech.AmaxForm.ConfigPages;
using Xunit;

namespace AdamNET.Tests.AmaxForm
{
    public class JsonDeviceInfoHelperTests
    {
        [Fact]
        public void ReadsTheDeviceListOfAConfigFile()
        {
            string file = Path.GetTempFileName();
            try
            {
                // Dev#1 gives its PDO map as numbers, Dev#3 as text, and Dev#2 gives none.
                File.WriteAllText(file, @"{ ""GID"": 2, ""DeviceList"": { ""AMAX"": {
                    ""Dev#1"": { ""product_code"": ""4817"", ""revision_number"": ""3"", ""device_name"": ""AMAX-4817"", ""predefine_PDOmap"": [ 5632, 6656 ] },
                    ""Dev#2"": { ""product_code"": ""5072"", ""revision_number"": ""1"", ""device_name"": ""AMAX-5072"" },
                    ""Dev#3"": { ""product_code"": ""4855"", ""revision_number"": ""2"", ""device_name"": ""AMAX-4855"", ""predefine_PDOmap"": ""#x1A00"" } } } }");
                int groupId;
                List<FmDeviceInfo> devices;
                JsonDeviceInfoHelper.ReadDeviceListFromConfigFile(file, out groupId, out devices);

                Assert.Equal(2, groupId);
                // Product code 5072 (0x13D0) is left out of the list.
                Assert.Equal(new[] { "AMAX-4817", "AMAX-4855" }, devices.ConvertAll(d => d.deviceName));
                Assert.Equal(4817u, devices[0].productCode);
                Assert.Equal(3u, devices[0].revisionNumber);
                // 5632 and 6656 are 0x1600 and 0x1A00. They are written as "#x" hex and joined by
                // a comma in file order, while a map given as text is kept unchanged.
                Assert.Equal("#x1600,#x1A00", devices[0].pdoAssign);
                Assert.Equal("#x1A00", devices[1].pdoAssign);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void AnUnreadableFileGivesAnEmptyList()
        {
            int groupId;
            List<FmDeviceInfo> devices;
            // The directory does not exist, so the read fails. The group id falls back to -1 and
            // the list comes back empty rather than null.
            JsonDeviceInfoHelper.ReadDeviceListFromConfigFile(Path.Combine(Path.GetTempPath(), "no-such-dir", "none.json"), out groupId, out devices);
            Assert.Equal(-1, groupId);
            Assert.Empty(devices);
        }

        [Fact]
        public void DeviceListsMatchOnCodeRevisionAndPdoText()
        {
            // Matching compares product code, revision and PDO text without regard to case, and
            // ignores device names.
            var now = new List<FmDeviceInfo> { new FmDeviceInfo { productCode = 4817, revisionNumber = 3, pdoAssign = "#x1a00" } };
            var file = new List<FmDeviceInfo> { new FmDeviceInfo { productCode = 4817, revisionNumber = 3, pdoAssign = "#X1A00", deviceName = "other" } };
            Assert.True(JsonDeviceInfoHelper.VerifyDeviceListMatchHelper(now, file));

            file[0] = new FmDeviceInfo { productCode = 4817, revisionNumber = 4, pdoAssign = "#x1a00" };
            Assert.False(JsonDeviceInfoHelper.VerifyDeviceListMatchHelper(now, file));
            // Lists of different length never match.
            Assert.False(JsonDeviceInfoHelper.VerifyDeviceListMatchHelper(now, new List<FmDeviceInfo>()));
        }

        [Theory]
        [InlineData(1, 3, 3)]
        [InlineData(2, 3, 4)]
        public void DeviceNumbersAndSlotIdsConvertBothWays(int groupId, int slotId, int deviceNumber)
        {
            // Both conversions depend on the group: slot 3 is device 3 in group 1 but device 4 in
            // group 2. Each direction undoes the other.
            Assert.Equal(deviceNumber, JsonDeviceInfoHelper.SlotIdToDeviceNumber(groupId, slotId));
            Assert.Equal(slotId, JsonDeviceInfoHelper.DeviceNumberToSlotId(groupId, deviceNumber));
        }
    }
}
