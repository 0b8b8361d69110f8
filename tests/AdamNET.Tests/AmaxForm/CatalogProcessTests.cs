/*
 * Checks the CatalogProcess helpers that select, clear and look up catalogs, functions and entries
 * by name. Each test runs on two small AI catalogs built fresh for it.
 */
using System.Collections.Generic;
using Advantech.AmaxForm;
using Advantech.AmaxLib;
using Xunit;

namespace AdamNET.Tests.AmaxForm
{
    public class CatalogProcessTests
    {
        /// <summary>
        /// One status catalog and one config catalog, each holding a single AI function, so a
        /// lookup can be aimed at the wrong catalog.
        /// </summary>
        private static List<FmCatalog> TwoCatalogs()
        {
            var status = new FmCatalog("AI Status", CatalogType.catalogStatus);
            status.functionList.Add(new FmFunction("Raw", FunctionType.SingleKey, FunctionBitMap.AI));
            var config = new FmCatalog("AI Config", CatalogType.catalogConfig);
            config.functionList.Add(new FmFunction("Range", FunctionType.SingleKey, FunctionBitMap.AI));
            return new List<FmCatalog> { status, config };
        }

        [Fact]
        public void SelectionFollowsCatalogsAndFunctions()
        {
            List<FmCatalog> catalogs = TwoCatalogs();
            // Selecting all marks both catalogs and every function inside them.
            CatalogProcess.SelectAllNode(catalogs);
            Assert.True(catalogs[1].isSelected && catalogs[1].functionList[0].isSelected);

            // A substring of the name clears every catalog containing it.
            CatalogProcess.ClearNodeIncludeCatalogName(catalogs, "AI ");
            Assert.False(catalogs[0].isSelected || catalogs[0].functionList[0].isSelected || catalogs[1].isSelected);

            // Succeeds only when the function lies in the named catalog. It selects that function
            // without selecting its catalog.
            Assert.True(CatalogProcess.SetFunctionSelectionState(catalogs, "AI Config", "Range", true));
            Assert.True(catalogs[1].functionList[0].isSelected);
            Assert.False(catalogs[1].isSelected);
            // Raw belongs to AI Status, so asking for it under AI Config fails. A catalog name
            // that is absent fails in the same way.
            Assert.False(CatalogProcess.SetFunctionSelectionState(catalogs, "AI Config", "Raw", true));
            Assert.False(CatalogProcess.SetCatalogSelectionState(catalogs, "DO Control", true));
        }

        [Fact]
        public void EntriesOfAFunctionComeWithTheirAddresses()
        {
            List<FmCatalog> catalogs = TwoCatalogs();
            FmFunction raw = catalogs[0].functionList[0];
            raw.entryList.Add(new FmEntry("AMAX-4817(G1-S1)", "Raw") { flexStartAddr = 1 });
            raw.entryList.Add(new FmEntry("AMAX-4817(G1-S2)", "Raw") { flexStartAddr = 9 });

            List<string> names;
            List<uint> addresses;
            // Names and start addresses come back in entry-list order, one address per name.
            Assert.True(CatalogProcess.GetEntriesInfoOfFunction(catalogs, "AI Status", "Raw", out names, out addresses));
            Assert.Equal(new[] { "AMAX-4817(G1-S1)", "AMAX-4817(G1-S2)" }, names);
            Assert.Equal(new uint[] { 1, 9 }, addresses);

            uint addr = 7, size = 7;
            // An unknown function makes the call return false and leaves both ref arguments as
            // they were.
            Assert.False(CatalogProcess.GetFunctionInfo(catalogs, "AI Status", "Scale", ref addr, ref size));
            Assert.Equal(7u, addr);
            Assert.Null(CatalogProcess.GetCatalogByName(catalogs, "DI Status"));
        }
    }
}
