/*
 * Reads PDO, slot and mapping data from a device description (ESI) into PdoAssignment and
 * EtherCatSlot arrays, updates which PDOs and slot modules are selected from a network
 * configuration (ENI), and writes an ENI file from the sub-devices of a system. Default
 * assignments come from the description, and a later ENI list can re-select them through
 * UpdateSelectedPdoByEni. For modular devices, UpdateEtherCatSlots builds the candidate modules of
 * each slot, UpdateEtherCatSlotSelectedModule picks one per slot from the ENI lists, and
 * GetPdoListBySlotInfo turns the picks back into PDO lists. PDO indexes are matched as text,
 * without regard to case, throughout. GenerateEniFile writes only the specified PDOs and fills in
 * names and entries from the description where the index matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Advantech.AmaxLib.Env;
using EthercatTool.EtherCAT.ENI;
using EthercatTool.EtherCAT.ESI;

namespace Advantech.AmaxLib.Core
{
    /// <summary>
    /// Reads PDO assignments, TwinCAT predefined mappings and slots from the device description
    /// (ESI) and the network configuration (ENI), and writes the ENI file for a scanned system.
    /// PDO indexes are kept as the description writes them ("#x1A00").
    /// </summary>
    public static class EsiHelper
    {
        /// <summary>
        /// Sm text that marks the sync manager carrying input process data; compared with exact
        /// case.
        /// </summary>
        private const string SmInputs = "Inputs";
        private const string SmOutputs = "Outputs";

        /// <summary>
        /// Finds the sync managers used for input and output process data: the position of the
        /// Sm whose text is "Inputs" or "Outputs". A missing one leaves its value unchanged.
        /// </summary>
        internal static void UpdatePdoSmAddr(EtherCATInfoDescriptionsDevice device, ref int inputSm, ref int outputSm)
        {
            // A description without sync managers leaves both caller values untouched.
            if (device.Sm == null)
            {
                return;
            }
            // The result is the position in the Sm array. If several Sm carry the same text, the
            // last one wins; for example, Outputs at positions 2 and 3 give outputSm = 3.
            for (int i = 0; i < device.Sm.Length; i++)
            {
                if (device.Sm[i].Value == SmInputs)
                {
                    inputSm = i;
                }
                else if (device.Sm[i].Value == SmOutputs)
                {
                    outputSm = i;
                }
            }
        }

        /// <summary>
        /// One assignment per described PDO, in file order. A PDO is specified when the
        /// description assigns it a sync manager.
        /// </summary>
        internal static void UpdatePdoAssignmentDefault(EtherCATInfoDescriptionsDevice device, out PdoAssignment[] txPdoAssignments, out PdoAssignment[] rxPdoAssignments)
        {
            // An increment of 0 keeps each index exactly as the description writes it. An absent
            // TxPdo or RxPdo gives an empty array, not null.
            txPdoAssignments = GetPdoAssignments(device.TxPdo, 0);
            rxPdoAssignments = GetPdoAssignments(device.RxPdo, 0);
        }

        /// <summary>
        /// Selects the PDOs the description assigns to a sync manager and unselects the others.
        /// </summary>
        internal static void UpdateSelectedPdoListFromEsi(EtherCATInfoDescriptionsDevice device, ref PdoAssignment[] txPdoAssignments, ref PdoAssignment[] rxPdoAssignments)
        {
            UpdateSelectedPdoFromEsi(device.TxPdo, txPdoAssignments);
            UpdateSelectedPdoFromEsi(device.RxPdo, rxPdoAssignments);
        }

        private static void UpdateSelectedPdoFromEsi(EthercatTool.EtherCAT.ESI.PdoType[] pdos, PdoAssignment[] pdoAssignments)
        {
            // A missing description list or assignment array leaves every flag as it was.
            if (pdos == null || pdoAssignments == null)
            {
                return;
            }
            for (int i = 0; i < pdoAssignments.Length; i++)
            {
                // Each assignment is looked up by index in the description. An assignment with no
                // match there, or with no sync manager in the description, ends up unselected.
                EthercatTool.EtherCAT.ESI.PdoType pdo = pdos.FirstOrDefault(p => IsSameIndex(p.Index.Value, pdoAssignments[i].Index));
                pdoAssignments[i].Specified = (pdo != null && pdo.SmSpecified);
            }
        }

        /// <summary>
        /// Reads the TwinCAT alternative sync manager mappings of the description. Each mapping
        /// lists its PDOs per sync manager number. Null when the description has none.
        /// </summary>
        internal static void UpdateTwincatPredefine(EtherCATInfoDescriptionsDevice device, out TwinCatPredefine[] twinCatPredefines)
        {
            // The out value stays null unless at least one mapping is found.
            twinCatPredefines = null;
            if (device.VendorSpecific == null || device.VendorSpecific.Any == null)
            {
                return;
            }
            List<TwinCatPredefine> predefines = new List<TwinCatPredefine>();
            foreach (XmlElement vendorElement in device.VendorSpecific.Any)
            {
                // Only vendor elements named TwinCAT are read; the check uses the local name, so
                // any XML prefix is ignored.
                if (vendorElement.LocalName != "TwinCAT")
                {
                    continue;
                }
                // GetElementsByTagName searches all descendants, so mappings nested at any depth
                // are collected.
                foreach (XmlElement mapping in vendorElement.GetElementsByTagName("AlternativeSmMapping"))
                {
                    TwinCatPredefine predefine = new TwinCatPredefine();
                    // Index is the position across every TwinCAT element read so far, so a second
                    // TwinCAT element continues the count rather than restarting at 0.
                    predefine.Index = predefines.Count;
                    predefine.Name = mapping["Name"] != null ? mapping["Name"].InnerText : "";
                    List<PdoAssignment> assignments = new List<PdoAssignment>();
                    foreach (XmlElement sm in mapping.GetElementsByTagName("Sm"))
                    {
                        // GetAttribute returns an empty string when No is missing, and
                        // Convert.ToInt32 throws FormatException for that and for any non-numeric
                        // text.
                        int smNo = Convert.ToInt32(sm.GetAttribute("No"));
                        foreach (XmlElement pdo in sm.GetElementsByTagName("Pdo"))
                        {
                            // Every PDO listed in a mapping counts as specified, with its sync
                            // manager taken from the enclosing Sm element. Surrounding whitespace
                            // is trimmed from the index text.
                            assignments.Add(new PdoAssignment() { Index = pdo.InnerText.Trim(), Specified = true, SmIdx = smNo });
                        }
                    }
                    predefine.PdoAssignmentList = assignments.ToArray();
                    predefines.Add(predefine);
                }
            }
            if (predefines.Count > 0)
            {
                twinCatPredefines = predefines.ToArray();
            }
        }

        /// <summary>
        /// Selects exactly the PDOs that the ENI list specifies (indexes compared without case);
        /// the list itself keeps its entries.
        /// </summary>
        internal static void UpdateSelectedPdoByEni(PdoAssignment[] pdoListEni, ref PdoAssignment[] pdoAssignments)
        {
            if (pdoAssignments == null)
            {
                return;
            }
            // Each entry is recomputed rather than merged, so an entry that was selected before
            // becomes unselected when the ENI list doesn't specify it. A null ENI list unselects
            // everything.
            for (int i = 0; i < pdoAssignments.Length; i++)
            {
                string index = pdoAssignments[i].Index;
                pdoAssignments[i].Specified = pdoListEni != null && pdoListEni.Any(p => p.Specified && IsSameIndex(p.Index, index));
            }
        }

        /// <summary>
        /// The PDOs of one configured sub-device; a PDO is specified when the ENI gives it a sync
        /// manager.
        /// </summary>
        internal static void GetPdoListFromEni(EtherCATConfigConfigSlave eniSubDevice, out PdoAssignment[] txPdoAssignments, out PdoAssignment[] rxPdoAssignments)
        {
            // Both lists stay null when the sub-device has no ProcessData, whereas a ProcessData
            // without TxPdo or RxPdo yields empty arrays.
            txPdoAssignments = null;
            rxPdoAssignments = null;
            EtherCATConfigConfigSlaveProcessData processData = eniSubDevice.ProcessData;
            if (processData == null)
            {
                return;
            }
            txPdoAssignments = GetPdoAssignments(processData.TxPdo);
            rxPdoAssignments = GetPdoAssignments(processData.RxPdo);
        }

        private static PdoAssignment[] GetPdoAssignments(EthercatTool.EtherCAT.ENI.PdoType[] pdos)
        {
            if (pdos == null)
            {
                return new PdoAssignment[0];
            }
            // The sync manager number is copied even when SmSpecified is false; only Specified
            // tells whether it applies.
            return pdos.Select(p => new PdoAssignment() { Index = p.Index, Specified = p.SmSpecified, SmIdx = p.Sm }).ToArray();
        }

        /// <summary>
        /// PDO indexes of slot n are moved by n times the slot PDO increment.
        /// </summary>
        private static PdoAssignment[] GetPdoAssignments(EthercatTool.EtherCAT.ESI.PdoType[] pdos, uint indexIncrement)
        {
            if (pdos == null)
            {
                return new PdoAssignment[0];
            }
            // Example: with an increment of 0x10 in slot 2, "#x1A00" becomes "#x1A20" (0x1A00 + 2
            // × 0x10), written as four upper-case hex digits. Slot 0 keeps the index text
            // unchanged. HasExclude records whether the PDO lists any excluded PDOs.
            return pdos.Select(p => new PdoAssignment()
            {
                Index = indexIncrement == 0 ? p.Index.Value : "#x" + (AmaxHelper.HexStringToUint(p.Index.Value) + indexIncrement).ToString("X4"),
                Specified = p.SmSpecified,
                SmIdx = p.Sm,
                HasExclude = p.Exclude != null && p.Exclude.Length > 0
            }).ToArray();
        }

        /// <summary>
        /// Builds the slots of a modular device: for each slot, the modules it accepts (by ident
        /// or by class), grouped by module class. The default module of a slot is selected. Null
        /// when the device has no slots.
        /// </summary>
        internal static void UpdateEtherCatSlots(ModuleEsiInfo moduleEsiInfo, out EtherCatSlot[] ethernetCatSlots)
        {
            // The out value stays null for a device without slots.
            ethernetCatSlots = null;
            EtherCATInfoDescriptionsDevice device = moduleEsiInfo.EtherCatDeviceInfoRef;
            if (device.Slots == null || device.Slots.Slot == null)
            {
                return;
            }
            // Candidate modules come from the whole description file, not from the device. With no
            // module descriptions, every slot gets an empty class list.
            EtherCATInfoDescriptionsModule[] modules = null;
            if (moduleEsiInfo.EtherCatInfoRef != null && moduleEsiInfo.EtherCatInfoRef.Descriptions != null)
            {
                modules = moduleEsiInfo.EtherCatInfoRef.Descriptions.Modules;
            }
            if (modules == null)
            {
                modules = new EtherCATInfoDescriptionsModule[0];
            }
            // An empty or absent SlotPdoIncrement means modules keep their indexes in every slot.
            uint pdoIncrement = string.IsNullOrEmpty(device.Slots.SlotPdoIncrement) ? 0 : AmaxHelper.HexStringToUint(device.Slots.SlotPdoIncrement);

            List<EtherCatSlot> slots = new List<EtherCatSlot>();
            for (int slotIdx = 0; slotIdx < device.Slots.Slot.Length; slotIdx++)
            {
                DeviceTypeSlotsSlot slot = device.Slots.Slot[slotIdx];
                EtherCatSlot etherCatSlot = new EtherCatSlot();
                etherCatSlot.SlotName = GetFirstName(slot.Name);
                // The slot image is used first, then the device image, then an empty array, so
                // DeviceImage is never null.
                etherCatSlot.DeviceImage = slot.ImageData16x14 ?? device.ImageData16x14 ?? new byte[0];

                // A slot accepts a module when its ident is listed or its class is listed; absent
                // lists accept nothing by that route.
                List<uint> idents = slot.ModuleIdent == null ? new List<uint>() : slot.ModuleIdent.Select(m => AmaxHelper.HexStringToUint(m.Value)).ToList();
                List<string> classes = slot.ModuleClass == null ? new List<string>() : slot.ModuleClass.Select(m => m.Class).ToList();
                List<SlotModuleClass> moduleClasses = new List<SlotModuleClass>();
                foreach (EtherCATInfoDescriptionsModule module in modules)
                {
                    uint ident = AmaxHelper.HexStringToUint(module.Type.ModuleIdent);
                    // A module without a class is grouped under the empty name.
                    string className = module.Type.ModuleClass ?? "";
                    if (!idents.Contains(ident) && !classes.Contains(className))
                    {
                        continue;
                    }
                    // Modules are grouped by class in order of first appearance. The class image
                    // is taken from the first module of that class.
                    SlotModuleClass moduleClass = moduleClasses.FirstOrDefault(c => c.Name == className);
                    if (moduleClass == null)
                    {
                        moduleClass = new SlotModuleClass() { Name = className, Image = module.ImageData16x14, slotsModules = new List<SlotModule>() };
                        moduleClasses.Add(moduleClass);
                    }
                    moduleClass.slotsModules.Add(new SlotModule()
                    {
                        Name = module.Type.Value,
                        Identification = ident,
                        Description = GetFirstName(module.Name),
                        txPdoAssignment = GetPdoAssignments(module.TxPdo, pdoIncrement * (uint)slotIdx),
                        rxPdoAssignment = GetPdoAssignments(module.RxPdo, pdoIncrement * (uint)slotIdx)
                    });
                }
                etherCatSlot.moduleClass = moduleClasses.ToArray();

                // Only the first ident marked Default is used. With no default, the slot stays at
                // its initial selection.
                DeviceTypeSlotsSlotModuleIdent defaultIdent = slot.ModuleIdent == null ? null : slot.ModuleIdent.FirstOrDefault(m => m.Default);
                if (defaultIdent != null)
                {
                    SelectSlotModule(etherCatSlot, AmaxHelper.HexStringToUint(defaultIdent.Value));
                }
                slots.Add(etherCatSlot);
            }
            ethernetCatSlots = slots.ToArray();
        }

        private static void SelectSlotModule(EtherCatSlot slot, uint ident)
        {
            // Classes are searched in order, then modules within each class, so the first module
            // with the ident wins. With no match the slot becomes empty: ident 0 and a null name.
            SlotModule module = slot.moduleClass.SelectMany(c => c.slotsModules).FirstOrDefault(m => m.Identification == ident);
            slot.SelectedModuleIdent = module != null ? module.Identification : 0;
            slot.SelectedModuleName = module != null ? module.Name : null;
        }

        /// <summary>
        /// Selects, for each slot, the first module whose PDOs are all specified in the ENI lists.
        /// A slot where no module matches is left empty (ident 0).
        /// </summary>
        internal static void UpdateEtherCatSlotSelectedModule(PdoAssignment[] txPdoAssignments, PdoAssignment[] rxPdoAssignments, ref EtherCatSlot[] ethernetCatSlots)
        {
            if (ethernetCatSlots == null)
            {
                return;
            }
            // Indexes are lowered on both sides so that "#x1a20" from one source matches "#x1A20"
            // from another.
            List<string> selected = new List<string>();
            foreach (PdoAssignment pdo in (txPdoAssignments ?? new PdoAssignment[0]).Concat(rxPdoAssignments ?? new PdoAssignment[0]))
            {
                if (pdo.Specified)
                {
                    selected.Add(pdo.Index.ToLower());
                }
            }
            foreach (EtherCatSlot slot in ethernetCatSlots)
            {
                uint ident = 0;
                // Selection is redone for every slot, so a slot whose earlier module no longer
                // matches is emptied.
                foreach (SlotModule module in slot.moduleClass.SelectMany(c => c.slotsModules))
                {
                    List<string> modulePdos = module.txPdoAssignment.Concat(module.rxPdoAssignment).Select(p => p.Index.ToLower()).ToList();
                    // A module with no PDOs never matches. Example: if the ENI specifies #x1A00
                    // and #x1600, a module with exactly those two PDOs is chosen, while one that
                    // also needs #x1A01 is skipped. Because indexes are shifted per slot, a module
                    // usually matches only in the slot it was built for.
                    if (modulePdos.Count > 0 && modulePdos.All(p => selected.Contains(p)))
                    {
                        ident = module.Identification;
                        break;
                    }
                }
                SelectSlotModule(slot, ident);
            }
        }

        /// <summary>
        /// The PDOs of the selected module of each slot, in slot order, all specified.
        /// </summary>
        internal static void GetPdoListBySlotInfo(EtherCatSlot[] ethernetCatSlots, out PdoAssignment[] txPdoAssignments, out PdoAssignment[] rxPdoAssignments)
        {
            List<PdoAssignment> txList = new List<PdoAssignment>();
            List<PdoAssignment> rxList = new List<PdoAssignment>();
            foreach (EtherCatSlot slot in ethernetCatSlots)
            {
                // Ident 0 marks an empty slot, as set by SelectSlotModule.
                if (slot.SelectedModuleIdent == 0)
                {
                    continue;
                }
                SlotModule module = slot.moduleClass.SelectMany(c => c.slotsModules).FirstOrDefault(m => m.Identification == slot.SelectedModuleIdent);
                if (module == null)
                {
                    continue;
                }
                // Every returned PDO is marked specified, whatever its flag was in the
                // description.
                txList.AddRange(module.txPdoAssignment.Select(p => { p.Specified = true; return p; }));
                rxList.AddRange(module.rxPdoAssignment.Select(p => { p.Specified = true; return p; }));
            }
            txPdoAssignments = txList.ToArray();
            rxPdoAssignments = rxList.ToArray();
        }

        /// <summary>
        /// Writes an ENI file with one entry per sub-device of the system: its identity, with the
        /// sub-device id as auto-increment address, and its specified PDOs with their sync
        /// managers. Returns false, writing nothing, when the system has no sub-device.
        /// </summary>
        public static bool GenerateEniFile(EcatSystem ecatSystem, string eniFilePath)
        {
            List<EtherCATConfigConfigSlave> slaves = new List<EtherCATConfigConfigSlave>();
            int subDeviceCount = ecatSystem.GetSubDeviceCount();
            // Sub-devices that can't be fetched are skipped, so the file may hold fewer entries
            // than the count.
            for (int i = 0; i < subDeviceCount; i++)
            {
                EcatSubDevice subDevice = ecatSystem.GetEcatSubDevice(i);
                if (subDevice == null)
                {
                    continue;
                }
                DeviceInfo deviceInfo = subDevice.GetDeviceInfo();
                EtherCATConfigConfigSlave slave = new EtherCATConfigConfigSlave();
                slave.Info = new EtherCATConfigConfigSlaveInfo()
                {
                    Name = deviceInfo.UniqueDeviceName ?? deviceInfo.ProductType,
                    AutoIncAddr = deviceInfo.SubDeviceId,
                    VendorId = string.IsNullOrEmpty(subDevice.VendorId) ? 0 : AmaxHelper.HexStringToUint(subDevice.VendorId),
                    ProductCode = deviceInfo.ProductCode,
                    RevisionNo = deviceInfo.Revision
                };
                // Without a device description, PDOs are still written, but only with their index
                // and sync manager.
                EtherCATInfoDescriptionsDevice device = subDevice.ModuleEsiInfo.EtherCatDeviceInfoRef;
                slave.ProcessData = new EtherCATConfigConfigSlaveProcessData()
                {
                    TxPdo = GetEniPdos(subDevice.TxPdoAssignments, device == null ? null : device.TxPdo),
                    RxPdo = GetEniPdos(subDevice.RxPdoAssignments, device == null ? null : device.RxPdo)
                };
                slaves.Add(slave);
            }
            // The file is only written when at least one entry was built.
            if (slaves.Count == 0)
            {
                return false;
            }
            EtherCATConfig eniConfig = new EtherCATConfig();
            eniConfig.Config = new EtherCATConfigConfig() { Slave = slaves.ToArray() };
            EniUtilities.SaveEni(eniConfig, eniFilePath);
            return true;
        }

        private static EthercatTool.EtherCAT.ENI.PdoType[] GetEniPdos(PdoAssignment[] pdoAssignments, EthercatTool.EtherCAT.ESI.PdoType[] esiPdos)
        {
            List<EthercatTool.EtherCAT.ENI.PdoType> pdos = new List<EthercatTool.EtherCAT.ENI.PdoType>();
            // Null assignments give an empty PDO list, so ProcessData always has both arrays.
            if (pdoAssignments == null)
            {
                return pdos.ToArray();
            }
            foreach (PdoAssignment assignment in pdoAssignments)
            {
                if (!assignment.Specified)
                {
                    continue;
                }
                // Every written PDO gets its sync manager from the assignment and is marked as
                // having one.
                EthercatTool.EtherCAT.ENI.PdoType pdo = new EthercatTool.EtherCAT.ENI.PdoType() { Index = assignment.Index, Sm = assignment.SmIdx, SmSpecified = true };
                // A PDO with no match in the device description is written with its index and sync
                // manager only.
                EthercatTool.EtherCAT.ESI.PdoType esiPdo = esiPdos == null ? null : esiPdos.FirstOrDefault(p => IsSameIndex(p.Index.Value, assignment.Index));
                if (esiPdo != null)
                {
                    pdo.Name = GetFirstName(esiPdo.Name);
                    // Entries are copied in description order. A missing entry index or data type
                    // is written as null, and a missing name as null.
                    pdo.Entry = (esiPdo.Entry ?? new EthercatTool.EtherCAT.ESI.PdoTypeEntry[0]).Select(e => new EthercatTool.EtherCAT.ENI.PdoTypeEntry()
                    {
                        Index = e.Index == null ? null : e.Index.Value,
                        SubIndex = e.SubIndex,
                        BitLen = e.BitLen,
                        Name = GetFirstName(e.Name),
                        DataType = e.DataType == null ? null : e.DataType.Value
                    }).ToArray();
                }
                pdos.Add(pdo);
            }
            return pdos.ToArray();
        }

        private static bool IsSameIndex(string index1, string index2)
        {
            // Ordinal comparison ignoring case: "#x1a00" equals "#x1A00". Two nulls compare equal,
            // and null never equals text.
            return string.Equals(index1, index2, StringComparison.OrdinalIgnoreCase);
        }

        private static string GetFirstName(NameType[] names)
        {
            // Only the first name is used, whatever its language.
            return (names != null && names.Length > 0) ? names[0].Value : null;
        }
    }
}
