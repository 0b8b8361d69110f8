using System.Collections.Generic;
using Advantech.AmaxLib;
using Advantech.AmaxLib.Core;
using Advantech.AmaxLib.Protocol;

namespace Advantech.AmaxForm.ConfigPages
{
    public partial class FlexibleModeHelper
    {
        /// <summary>
        /// Lays out the selected entries in list order. Coil addresses count bits from address 1,
        /// each entry taking its whole bytes; register addresses count 16-bit words, Modbus table
        /// data from address 1 and SDO data from address 4001, odd byte sizes rounded up to a
        /// word. Catalog and function totals stay in bytes; uint.MaxValue marks what is not
        /// selected.
        /// </summary>
        private void UpdateStartAddress(List<FmCatalog> deviceViewCatalogList, ModbusCommandType modbusType)
        {
            if (deviceViewCatalogList == null)
                return;
            uint tableAddress = flexibleModeSubModuleStartAddress;
            uint sdoAddress = flexibleModeSubModuleSdoStartAddress;
            foreach (FmCatalog catalog in deviceViewCatalogList)
            {
                catalog.starttAddress = uint.MaxValue;
                catalog.totalDataSize = 0;
                foreach (FmFunction function in catalog.functionList)
                {
                    function.starttAddress = uint.MaxValue;
                    function.totalDataSize = 0;
                    foreach (FmEntry entry in function.entryList)
                    {
                        entry.flexStartAddr = uint.MaxValue;
                        if (!catalog.isSelected || !function.isSelected)
                            continue;
                        uint size = entry.totalDataSize;
                        if (modbusType == ModbusCommandType.Coil)
                        {
                            entry.flexStartAddr = tableAddress;
                            tableAddress += size * 8;
                        }
                        else
                        {
                            if (size % 2 > 0) size++;
                            if (entry.dataSourceType == AmaxHelper.DataSourceType.Sdo)
                            {
                                entry.flexStartAddr = sdoAddress;
                                sdoAddress += size / 2;
                            }
                            else
                            {
                                entry.flexStartAddr = tableAddress;
                                tableAddress += size / 2;
                            }
                        }
                        if (function.starttAddress == uint.MaxValue)
                            function.starttAddress = entry.flexStartAddr;
                        function.totalDataSize += size;
                        if (catalog.starttAddress == uint.MaxValue)
                            catalog.starttAddress = entry.flexStartAddr;
                        catalog.totalDataSize += size;
                    }
                }
            }
        }
    }
}
