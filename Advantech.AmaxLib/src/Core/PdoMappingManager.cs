using System;
using System.Collections.Generic;

namespace Advantech.AmaxLib.Core
{
    /// <summary>
    /// Object relational mapping  to map coe pdo to AMAX_PDO_MAP structure
    /// </summary>
    static class PdoMappingManager
	{
		#region  Method

		/// <summary>
		/// Builds the default PDO assignment from the device description, then narrows it by slot
		/// or predefined-PDO rules when the device has a CoE mailbox. Both out arrays start null
		/// and stay null when the device reference is null.
		/// </summary>
		static internal void ReflashPdoAssignmentSetting(ModuleEsiInfo moduleEsiInfo, ref DeviceInfo deviceInfo, 
													ref PdoAssignment[] txPdoAssignments, 
													ref PdoAssignment[] rxPdoAssignments, 
													out EtherCatSlot[] ethernetCatSlots, 
													out TwinCatPredefine[] twinCatPredefines)
		{
			ethernetCatSlots = null;
			twinCatPredefines = null;

			var device = moduleEsiInfo.EtherCatDeviceInfoRef;

			if (device != null)
			{
				int inputSmReserved = 0, OutputSmReserved = 0;

				// The reserved sync manager indexes must be read before the default assignment is
				// built, because every assignment below is stamped with them.
				EsiHelper.UpdatePdoSmAddr(moduleEsiInfo.EtherCatDeviceInfoRef, ref inputSmReserved, ref OutputSmReserved);
				EsiHelper.UpdatePdoAssignmentDefault(moduleEsiInfo.EtherCatDeviceInfoRef, out txPdoAssignments, out rxPdoAssignments);

				if (txPdoAssignments != null)
				{
					for (int i = 0; i < txPdoAssignments.Length; i++)
					{
						// Every default input PDO is tied to the one reserved input sync manager,
						// whatever its description lists.
						txPdoAssignments[i].SmIdx = inputSmReserved; //reservered for AMAX_MODULE_COE
					}
				}

				if (rxPdoAssignments != null)
				{
					for (int i = 0; i < rxPdoAssignments.Length; i++)
					{
						// Every default output PDO is tied to the one reserved output sync
						// manager.
						rxPdoAssignments[i].SmIdx = OutputSmReserved; //reservered for AMAX_MODULE_COE
					}
				}

				if (device.Mailbox != null && device.Mailbox.CoE != null)
				{
					if (moduleEsiInfo.EtherCatDeviceInfoRef.Slots != null) //Check special slots module
					{
						// A slot module drops the default lists; they are rebuilt only from the
						// ENI config, so without one both stay null.
						txPdoAssignments = null;
						rxPdoAssignments = null;

						EsiHelper.UpdateEtherCatSlots(moduleEsiInfo, out ethernetCatSlots);
						deviceInfo.IsSlotsSupported = (ethernetCatSlots != null);

						if (moduleEsiInfo.EniSubDeviceCfg != null)
						{
							EsiHelper.GetPdoListFromEni(moduleEsiInfo.EniSubDeviceCfg, out txPdoAssignments, out rxPdoAssignments);
							// Marks which slot modules the ENI PDO lists select, so this call
							// needs the lists from the line above.
							EsiHelper.UpdateEtherCatSlotSelectedModule(txPdoAssignments, rxPdoAssignments, ref ethernetCatSlots);
							deviceInfo.IsSlotsPdoAssigned = true;
						}
					}
					else
					{
						EsiHelper.UpdateTwincatPredefine(moduleEsiInfo.EtherCatDeviceInfoRef, out twinCatPredefines);
						deviceInfo.IsPreDefineSupported = (twinCatPredefines != null);

						if (deviceInfo.IsPreDefineSupported)
						{
							if (moduleEsiInfo.EniSubDeviceCfg != null)
							{
								PdoAssignment[] txPdoListEni, rxPdoListEni;
								EsiHelper.GetPdoListFromEni(moduleEsiInfo.EniSubDeviceCfg, out txPdoListEni, out rxPdoListEni);
								// Keeps the predefined lists and only marks the entries the ENI
								// config selects, unlike the slot branch, which replaces them.
								EsiHelper.UpdateSelectedPdoByEni(txPdoListEni, ref txPdoAssignments);
								EsiHelper.UpdateSelectedPdoByEni(rxPdoListEni, ref rxPdoAssignments);
								deviceInfo.IsPredefinePdoAssigned = true;
							}
						}
						else
						{
							// Without predefined PDO sets, the selection comes from the
							// description file alone.
							EsiHelper.UpdateSelectedPdoListFromEsi(moduleEsiInfo.EtherCatDeviceInfoRef, ref txPdoAssignments, ref rxPdoAssignments);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Fills the input map from TxPdo and the output map from RxPdo. Offsets and reserve
		/// numbering run per direction, so the two maps are laid out on their own.
		/// </summary>
		static internal void ReflashPdoMap(EthercatTool.EtherCAT.ESI.EtherCATInfoDescriptionsDevice device, bool isPreDefineSupported, 
												PdoAssignment[] txPdoAssignments, 
												PdoAssignment[] rxPdoAssignments,
												Dictionary<string, EcatOdEntry> inputPdoMap, Dictionary<string, EcatOdEntry> outputPdoMap)
		{
			int reserveIndex = 0;
			int bitOffset = 0;

			foreach (var txPdo in device.TxPdo)
			{
				if (isPreDefineSupported)
				{
                    // In predefined mode a PDO counts only if its index is among the specified
                    // assignments. Otherwise it counts if the description assigns it a sync
                    // manager. Unnamed PDOs are always skipped.
                    if (GetPdoIndexList(txPdoAssignments).Contains(txPdo.Index.Value) && txPdo.Name.Length > 0)
					{
						InitAmaxPdoMapHelper(inputPdoMap, txPdo, ref reserveIndex, ref bitOffset);
					}
				}
				else
				{
					if (txPdo.SmSpecified && txPdo.Name.Length > 0)
					{
						InitAmaxPdoMapHelper(inputPdoMap, txPdo, ref reserveIndex, ref bitOffset);
					}
				}
			}

			// Output offsets restart at bit 0 and reserve names at Reserve0, apart from the input
			// map.
			reserveIndex = 0;
			bitOffset = 0;

			foreach (var rxPdo in device.RxPdo)
			{
				if (isPreDefineSupported)
				{
                    if (GetPdoIndexList(rxPdoAssignments).Contains(rxPdo.Index.Value) && rxPdo.Name.Length > 0)
					{
						InitAmaxPdoMapHelper(outputPdoMap, rxPdo, ref reserveIndex, ref bitOffset);
					}
				}
				else
				{
					if (rxPdo.SmSpecified && rxPdo.Name.Length > 0)
					{
						InitAmaxPdoMapHelper(outputPdoMap, rxPdo, ref reserveIndex, ref bitOffset);
					}
				}
			}
		}

		/// <summary>
		/// Appends each entry of one PDO at the running bit offset, so call order sets the layout.
		/// For example, entries of 16, 8 and 8 bits land at offsets 0, 16 and 24, and bitOffset
		/// ends at 32. Since the offsets are passed by ref, they carry over to the next PDO.
		/// </summary>
		static private void InitAmaxPdoMapHelper(Dictionary<string, EcatOdEntry> pdoMap, 
													EthercatTool.EtherCAT.ESI.PdoType pdoType,
													ref int reserveIndex, ref int bitOffset)
		{
            if (pdoType.Entry == null) { return; }

            const string reserved = "Reserve";

            string key;
            foreach (var pdoEntry in pdoType.Entry)
            {
                try
                {
                    var odEntry = new EcatOdEntry();

                    // Entries with no name or type, or whose first name contains "Reserve", become
                    // padding named Reserve0, Reserve1 and so on. Their bits still advance the
                    // offset, so later entries keep their positions.
                    if (pdoEntry.Name == null || pdoEntry.DataType == null || pdoEntry.Name[0].Value.Contains(reserved))
                    {
                        key = reserved + reserveIndex.ToString();
                        odEntry.Name   = key;
                        odEntry.BitOffs = bitOffset;
                        odEntry.BitSize = pdoEntry.BitLen;
                        reserveIndex += 1;
                    }
                    else
                    {
                        key = pdoEntry.Name[0].Value;
                        odEntry.Index   = AmaxHelper.HexStringToUint(pdoEntry.Index.Value);
                        odEntry.Name    = key;
                        odEntry.BitOffs = bitOffset;
                        odEntry.BitSize = pdoEntry.BitLen;
                        odEntry.SubIndex = AmaxHelper.HexStringToUint(pdoEntry.SubIndex);
                        odEntry.Type     = pdoEntry.DataType.Value;
                    }
                    // Dictionary.Add throws on a repeated name. The catch then skips only this
                    // entry, whose bits still advance the offset, and the map added earlier stays.
                    pdoMap.Add(key, odEntry);
                }
                catch(Exception e)
                {
                    Console.WriteLine(e.Message);
                }
                bitOffset += pdoEntry.BitLen;
            }
		}

        /// <summary>
        /// A null array gives an empty list, so predefined mode then matches no PDO. Only entries
        /// marked Specified count.
        /// </summary>
        static private List<string> GetPdoIndexList(PdoAssignment[] pdoAssignments)
        {
            var pdoIndexList = new List<string>();

            if (pdoAssignments == null)
            {
                return pdoIndexList;
            }

            foreach (var p in pdoAssignments)
			{
				if (p.Specified)
				{
                    pdoIndexList.Add(p.Index);
				}
			}

            return pdoIndexList;
        }
		#endregion
	}
}
