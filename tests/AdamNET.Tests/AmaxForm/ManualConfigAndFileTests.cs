/*
 * Covers three pieces of configuration handling. First, adding SDO entries by hand to a config
 * catalog, where adding twice keeps one entry per device. Second, writing a module I/O config to a
 * file and reading it back, including a file that is not XML. Third, building EDS text from a list
 * of parameters and writing it to a path that cannot be used.
 */
using System.IO;
using Advantech.AmaxForm;
using Advantech.AmaxForm.ConfigPages;
using Advantech.AmaxLib;
using Advantech.AmaxLib.Configurations.DioModuleType;
using Xunit;

namespace AdamNET.Tests.AmaxForm
{
    public class ManualConfigAndFileTests
    {
        [Fact]
        public void ManuallyAddedSdoEntryIsAddedOncePerDevice()
        {
            var catalog = new FmCatalog("Manually added config", CatalogType.catalogConfig);
            // A 12-bit object at 0x8000 sub-index 2, with Access set to true.
            var od = new EcatOdEntry { Index = 0x8000, SubIndex = 2, Name = "Filter", Type = "UINT", BitSize = 12, Access = true };

            catalog.AddSdoEntryToFmFunction(od, "Filter", "AMAX-4817(G1-S1)", 3);
            // Adding the same device's entry a second time still leaves a single entry.
            catalog.AddSdoEntryToFmFunction(od, "Filter", "AMAX-4817(G1-S1)", 3);

            FmFunction function = catalog.GetFmFunction("Filter");
            Assert.True(function.isSelected);
            FmEntry entry = Assert.Single(function.entryList);
            Assert.Equal(3, entry.subDeviceId);
            Assert.Equal(AmaxHelper.DataSourceType.Sdo, entry.dataSourceType);
            // With Access true, the entry is marked read-only.
            Assert.Equal(CodesysHelper.IoNodeAccessMode.ReadOnly, entry.sdoAccessMode);
            Assert.Equal(0x8000u, entry.indexStart);
            // The sub-index range starts and ends at the object's sub-index, 2.
            Assert.Equal(2u, entry.indexSubEnd);
            // Size is counted in whole bytes: 12 bits round up to 2.
            Assert.Equal(2u, entry.totalDataSize);
            Assert.True(entry.isManuallyAdded);

            // Removing by device name drops that device's entry, so the existence check then
            // fails.
            function.RemoveFmEntryByDeviceName("AMAX-4817(G1-S1)");
            Assert.False(function.IsFmEntryExisted("AMAX-4817(G1-S1)"));
        }

        [Fact]
        public void ModuleConfigFileKeepsItsSections()
        {
            string file = Path.GetTempFileName();
            try
            {
                // Only the DO section is filled. The AI section is never set, and the read-back
                // shows it stays null.
                var config = new ModuleIOConfig { Name = "AMAX-4850", IsDoModule = true, Do = new DO { DoTotal = 1 } };
                config.Do.ChannelStatus = new[] { new DoChannelStatus { SafetyValue = true, PulseCount = 7 } };
                // The temp file already exists, empty, and is overwritten with the generated
                // config.
                Assert.True(ApaxModuleIOConfig.GenApaxIoModuleCfgFile(config, file));

                ModuleIOConfig read;
                Assert.True(ApaxModuleIOConfig.GetApaxIoModuleCfgInfo(out read, file));
                Assert.Equal("AMAX-4850", read.Name);
                Assert.True(read.IsDoModule);
                Assert.Null(read.Ai);
                Assert.True(read.Do.ChannelStatus[0].SafetyValue);
                Assert.Equal(7u, read.Do.ChannelStatus[0].PulseCount);

                // Text that is not XML makes the read fail and sets the out value to null.
                File.WriteAllText(file, "not xml");
                Assert.False(ApaxModuleIOConfig.GetApaxIoModuleCfgInfo(out read, file));
                Assert.Null(read);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void EdsFileListsParametersAndAssemblies()
        {
            var eds = new EdsInfo();
            // Two input parameters of 12 and 4 bits fill 16 bits, followed by one 8-bit output
            // parameter.
            eds.paramList.Add(new EdsInfo.Param("Param10000", "Input:DI_Value", EdsInfo.ParamType.Input, 12, EdsInfo.EipDataType.UINT));
            eds.paramList.Add(new EdsInfo.Param("Param10001", "Input:Padding_0 (4 bits)", EdsInfo.ParamType.Input, 4, EdsInfo.EipDataType.BOOL));
            eds.paramList.Add(new EdsInfo.Param("Param20000", "Output:DO_Value", EdsInfo.ParamType.Output, 8, EdsInfo.EipDataType.BYTE));
            var generator = new EdsGenerator(eds);

            string text = generator.BuildText();
            Assert.Contains("Param10000 =", text);
            Assert.Contains("0xC7,", text);
            // The input assembly lists two members and the output assembly one.
            Assert.Contains("\"Input\",,2,", text);
            // Each assembly member is written as its bit size and parameter name. Members are
            // separated by a comma and a line break, and the last one ends with a semicolon.
            Assert.Contains("12,Param10000,\r\n                4,Param10001;", text);
            Assert.Contains("\"Output\",,1,", text);

            // A path inside a missing directory makes the write return false instead of throwing.
            Assert.False(generator.WriteToFile(Path.Combine(Path.GetTempPath(), "no-such-dir", "x.eds")));
        }
    }
}
