/*
 * Checks the helper that registers standard catalogs for the flexible Modbus table. The AI status
 * catalog's burnout function must take its key layout from the requested alignment. Name lookups
 * must report a miss with false and a null result.
 */
using System.Collections.Generic;
using Advantech.AmaxForm;
using Advantech.AmaxLib;
using Xunit;

namespace AdamNET.Tests.AmaxForm
{
    public class FlexibleModbusTableTests
    {
        /// <summary>
        /// Registers the AI Status catalog with the given alignment, then finds its BurnOut
        /// function. Both lookups take their lists by ref, and the test fails if either name is
        /// absent.
        /// </summary>
        private static FmFunction BurnOut(FlexAlignment alignment)
        {
            var catalogs = new List<FmCatalog>();
            FlexibleModbusTableHelper.RegAddAiStatusCatalog(catalogs, alignment);
            FmCatalog catalog;
            Assert.True(FlexibleModbusTableHelper.GetCatalogByName("AI Status", ref catalogs, out catalog));
            FmFunction function;
            Assert.True(FlexibleModbusTableHelper.GetFunctionByName("BurnOut", ref catalog.functionList, out function));
            return function;
        }

        [Fact]
        public void AiStatusCatalogPacksBurnoutFlagsByAlignment()
        {
            // Eight-bit alignment gives an eight-bit aligned key. BurnOut is the main key, with
            // OverRange and UnderRange as auxiliary keys.
            FmFunction eightBit = BurnOut(FlexAlignment.EightBits);
            Assert.Equal(FunctionType.EightBitAlignedKey, eightBit.functionType);
            Assert.Equal(new[] { "BurnOut", "OverRange", "UnderRange" }, eightBit.auxiliaryKeyList);
            Assert.Equal("BurnOut", eightBit.key.keyName);
            Assert.Equal(FunctionBitMap.AI, eightBit.functionBitMap);

            // Sixteen-bit alignment changes only the function type of the same function.
            Assert.Equal(FunctionType.SixteenBitAlignedKey, BurnOut(FlexAlignment.SixteenBits).functionType);
        }

        [Fact]
        public void LookupsReportMissingNames()
        {
            var catalogs = new List<FmCatalog>();
            // The DI Status catalog supplies a catalog list and a function list to search.
            FlexibleModbusTableHelper.RegAddDiStatusCatalog(catalogs);
            FmCatalog catalog;
            Assert.False(FlexibleModbusTableHelper.GetCatalogByName("No Such Catalog", ref catalogs, out catalog));
            Assert.Null(catalog);
            FmFunction function;
            Assert.False(FlexibleModbusTableHelper.GetFunctionByName("No Such Function", ref catalogs[0].functionList, out function));
            Assert.Null(function);
        }
    }
}
