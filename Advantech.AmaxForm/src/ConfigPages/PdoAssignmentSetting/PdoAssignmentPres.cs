/*
 * Builds the list of subdevice PDO mappings shown by the PDO assignment view. It lets the user
 * pick modules for slot-capable subdevices in a dialog, then writes the chosen settings back to
 * the EtherCAT system model and uploads a generated ENI file to the device. The constructor
 * collects usable subdevices and hands them to the view, and the presenter then reacts to the
 * view's slots-button and update events. Slot choices are cached per subdevice in
 * slotInfoListArray: the cache is filled on the first slots click and read by the update handler,
 * so slot edits reach the system model only when the update event fires. After a fully successful
 * upload it clears the Modbus table and raises RescanSubDevices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Advantech.AmaxLib.Core;
using Advantech.AmaxLib;
using Advantech.AmaxForm.ConfigPages.PdoAssignmentSetting.Slots;
using System.Drawing;
using System.IO;
using AmaxForm;
using Advantech.AdamForm;

namespace Advantech.AmaxForm.ConfigPages.PdoAssignmentSetting
{
	/// <summary>
	/// Row model passed between presenter and view; the update handler reads SubDeviceId to address
	/// the subdevice and the two support flags to decide whether CurrentMapping or the cached slots
	/// are applied.
	/// </summary>
	public class DevicePdoAssignment
	{
		public string DeviceName { get; set; }
		public int SubDeviceId { get; set; }
		public bool IsSupportedPreDefine { get; set; }
		public string[] PreDefineOption { get; set; }
		public bool IsSupportedSlots { get; set; }
		public uint SlotModuleIdent { get; set; }
		public string SlotModuleName { get; set; }
		/// <summary>
		/// For predefine-capable devices this holds the selected option name, otherwise the PDO
		/// assignment string read from the subdevice; after a slots edit the view receives a
		/// comma-joined list of PDO indexes instead.
		/// </summary>
		public string CurrentMapping { get; set; }
	}

	internal class PdoAssignmentPres
	{
		public delegate void EventHandler_RescanSubdevices();
		public event EventHandler_RescanSubdevices RescanSubDevices;
		IPdoAssignmentView m_view;
		EcatSystem m_ecatSys;
		/// <summary>
		/// Per-subdevice slot cache indexed by subdevice ID; an entry stays null until the slots
		/// dialog is opened for that device, and while null the update handler copies no slot
		/// choices back.
		/// </summary>
		List<SlotInfo>[] slotInfoListArray;
		/// <summary>
		/// Subscribes to the view events before filling it. It then walks subdevice indexes from 0
		/// to count-1 and skips null subdevices, any in a non-default error state, any with a group
		/// ID conflict and any whose product type contains "Unknown", so such devices never reach
		/// the view.
		/// </summary>
		public PdoAssignmentPres(IPdoAssignmentView pdoAssignmentView, EcatSystem EcatSystem)
		{
			m_view = pdoAssignmentView;
			m_ecatSys = EcatSystem;
			pdoAssignmentView.UpdateEniSettingEvent += PdoAssignmentView_UpdateEniSettingEvent;
			pdoAssignmentView.SlotsButtonClickEvent += PdoAssignmentView_SlotsButtonClickEvent;
			List<DevicePdoAssignment> DevicePdoAssignmentList = new List<DevicePdoAssignment>();
			int subDeviceCount = m_ecatSys.GetSubDeviceCount();
			for (int i = 0; i < subDeviceCount; i++)
			{
				var subDevice = m_ecatSys.GetEcatSubDevice(i);
				if (subDevice == null) continue;
				DeviceInfo pDeviceInfo = new DeviceInfo();
				m_ecatSys.GetDeviceInfo(i, ref pDeviceInfo);
				if (pDeviceInfo.CurrentState != default(ErrSubDeviceState) ||
					pDeviceInfo.IsGroupIdComplict || pDeviceInfo.ProductType.Contains("Unknown"))
					continue;
				DevicePdoAssignmentList.Add(new DevicePdoAssignment()
				{
					DeviceName = pDeviceInfo.UniqueDeviceName,
					SubDeviceId = pDeviceInfo.SubDeviceId,
					IsSupportedPreDefine = pDeviceInfo.IsPreDefineSupported,
					IsSupportedSlots = pDeviceInfo.IsSlotsSupported,

				});
				// Predefine-capable devices get their option list and current selection; both
				// remaining branches read the current PDO assignment string from the subdevice.
				if (pDeviceInfo.IsPreDefineSupported)
				{                   
					DevicePdoAssignmentList.Last().PreDefineOption = subDevice.GetPreDefineOption();                  
					DevicePdoAssignmentList.Last().CurrentMapping = subDevice.GetPreDefineSelected();
				}
				else if (pDeviceInfo.IsSlotsSupported)
				{
					DevicePdoAssignmentList.Last().CurrentMapping = subDevice.Pdo.GetPdoAssignment();

				}
				else
				{                   
					DevicePdoAssignmentList.Last().CurrentMapping = subDevice.Pdo.GetPdoAssignment();
				}
			}
			// Sized by the full subdevice count rather than the filtered list, and indexed by the
			// subdevice ID that the view passes back.
			slotInfoListArray = new List<SlotInfo>[subDeviceCount];
			m_view.InitView(DevicePdoAssignmentList);
		}

		/// <summary>
		/// Copies one subdevice's slot model into SlotInfo objects for the dialog: for each slot,
		/// its name, selected module, selected ident, image and every module class with its
		/// modules. Idents are written as "0x" plus eight uppercase hex digits, e.g. 0x1A2B gives
		/// "0x00001A2B"; a selected ident of 0 leaves ModuleIdent unset, which the other handlers
		/// read as no module chosen.
		/// </summary>
		private void GetSlotList(EcatSubDevice m_eCatModule,out List<SlotInfo> slotInfoList)
		{
			slotInfoList = new List<SlotInfo>();
			for (int i = 0; i < m_eCatModule.EthernetCatSlots.Length ; i++)
			{
				var tmp = new SlotInfo();
				tmp.SlotName = m_eCatModule.EthernetCatSlots[i].SlotName;
				tmp.Module = m_eCatModule.EthernetCatSlots[i].SelectedModuleName;
				if (m_eCatModule.EthernetCatSlots[i].SelectedModuleIdent != 0)
				{
					tmp.ModuleIdent = "0x" + m_eCatModule.EthernetCatSlots[i].SelectedModuleIdent.ToString("X8");

				}

				MemoryStream ms = new MemoryStream(m_eCatModule.EthernetCatSlots[i].DeviceImage);
				tmp.DeviceImage = new Bitmap(ms);

				var moduleClass = m_eCatModule.EthernetCatSlots[i].moduleClass;
				tmp.ModuleClassInfo = new ModuleClassInfo[moduleClass.Length];
				for (int index = 0; index < moduleClass.Length; index++)
				{
					tmp.ModuleClassInfo[index] = new ModuleClassInfo();
					tmp.ModuleClassInfo[index].ClassName = moduleClass[index].Name;
					tmp.ModuleClassInfo[index].Image = moduleClass[index].Image;
					int slotModuleNumber = moduleClass[index].slotsModules.Count();
					tmp.ModuleClassInfo[index].ModuleInfos = new ModuleInfo[slotModuleNumber];
					for (int i2 = 0; i2 < slotModuleNumber; i2++)
					{
						tmp.ModuleClassInfo[index].ModuleInfos[i2] = new ModuleInfo();
						tmp.ModuleClassInfo[index].ModuleInfos[i2].ModuleName = moduleClass[index].slotsModules[i2].Name;
						tmp.ModuleClassInfo[index].ModuleInfos[i2].ModuleIdent = "0x" + moduleClass[index].slotsModules[i2].Identification.ToString("X8");
						tmp.ModuleClassInfo[index].ModuleInfos[i2].Description = moduleClass[index].slotsModules[i2].Description;
					}
				}

				slotInfoList.Add(tmp);
			}


		}

		/// <summary>
		/// Returns early for missing subdevices or those without slot support, builds the cache
		/// entry on first use, shows the modal slots dialog and stores the dialog's SlotInfos as
		/// the new cache entry. It then rebuilds the mapping by matching each slot's chosen ident
		/// against every module of that slot, collecting tx then rx PDO indexes, and sends the
		/// comma-joined text to the view; nothing is written to the subdevice here.
		/// </summary>
		private void PdoAssignmentView_SlotsButtonClickEvent(int subDeviceId)
		{
			EcatSubDevice mEcatModule = m_ecatSys.GetEcatSubDevice(subDeviceId);
			if (mEcatModule == null) return;
			DeviceInfo pDeviceInfo = mEcatModule.GetDeviceInfo();
			if (!pDeviceInfo.IsSlotsSupported) return;
			if (slotInfoListArray[subDeviceId] == null)
			{
				GetSlotList(mEcatModule,out slotInfoListArray[subDeviceId]);
			}
			string remarks = "";
			// One product type gets a warning remark in the dialog restricting which modules may
			// be selected.
			if (pDeviceInfo.ProductType == "AMAX-5090")
			{
				remarks = "*Warning: When using the Amax5090 with the Amax507x series Coupler, only Modbus-related modules are supported.\r\n" +
						  "Selecting other modules may result in malfunction.";
			}
			AmaxSlotsView amaxSlotsView = new AmaxSlotsView(pDeviceInfo.UniqueDeviceName + " Slots Setting", remarks);
			AmaxSlotsPres AmaxSlotsPres = new AmaxSlotsPres(amaxSlotsView, slotInfoListArray[subDeviceId]);
			// Font scaling is taken from the owning view before ShowDialog, so the dialog opens
			// already sized.
			UtClass.ApplyAutoFontSizeToStandaloneDialog(amaxSlotsView, m_view as System.Windows.Forms.Control);
			amaxSlotsView.ShowDialog();
			amaxSlotsView.Dispose();
			slotInfoListArray[subDeviceId] = AmaxSlotsPres.SlotInfos;
			EtherCatSlot[] etherCatSlotArray = mEcatModule.EthernetCatSlots;
			List<string> pdoAssignmentList = new List<string>();
			for (int i = 0; i < etherCatSlotArray.Length; i++)
			{
				EtherCatSlot etherCatSlot = etherCatSlotArray[i];                                
				uint slotModuleIdent = 0;
				// "0x00001A2B" loses its prefix and parses base 16 to 6699; a null or empty ident
				// leaves 0, which matches only a module whose Identification is 0.
				if (slotInfoListArray[subDeviceId][i].ModuleIdent != null && slotInfoListArray[subDeviceId][i].ModuleIdent != "")
				{
					slotModuleIdent = Convert.ToUInt32(slotInfoListArray[subDeviceId][i].ModuleIdent.Replace("0x", ""), 16);
				}
				for (int j = 0; j < etherCatSlot.moduleClass.Length; j++)
				{
					SlotModuleClass slotModuleClass = etherCatSlot.moduleClass[j];
					for (int k = 0; k < slotModuleClass.slotsModules.Count(); k++)
					{
						SlotModule slotModule = slotModuleClass.slotsModules[k];
						if (slotModule.Identification == slotModuleIdent)
						{
							if (slotModule.txPdoAssignment != null)
							{
								foreach (PdoAssignment assignment in slotModule.txPdoAssignment)
								{
									pdoAssignmentList.Add(assignment.Index);
								}
							}
							if (slotModule.rxPdoAssignment != null)
							{
								foreach (PdoAssignment assignment in slotModule.rxPdoAssignment)
								{
									pdoAssignmentList.Add(assignment.Index);
								}
							}
								
						}
					}
				}
			}
			string newMapping;
			// If slot one's module has tx indexes a and b and slot two's module has rx index c,
			// the text becomes "a,b,c".
			newMapping = string.Join(",", pdoAssignmentList);
			m_view.UpdatePdoMapping(subDeviceId, newMapping); 
		}
		
		/// <summary>
		/// Applies each row to its subdevice: predefine devices take CurrentMapping as their
		/// selected option, and slot devices take the cached slot choices and then refresh their
		/// PDO assignment from them. It then generates ENI.xml in the temp path, enables FTP,
		/// creates /ENI on the device, uploads the file, syncs memory and disables FTP. It returns
		/// true only when every step succeeds.
		/// </summary>
		private bool PdoAssignmentView_UpdateEniSettingEvent(List<DevicePdoAssignment> devicePdoAssignmentList)
		{
			for (int i = 0; i < devicePdoAssignmentList.Count(); i++)
			{
				var devicePdoAssign = devicePdoAssignmentList[i];
				var subDeviceId = devicePdoAssign.SubDeviceId;
				if (devicePdoAssign.IsSupportedPreDefine)
				{
					m_ecatSys.GetEcatSubDevice(subDeviceId).SetPreDefineSelected(devicePdoAssign.CurrentMapping);
				}
				else if (devicePdoAssign.IsSupportedSlots)
				{
					var mEcatModule = m_ecatSys.GetEcatSubDevice(subDeviceId);
					List<SlotInfo> slotInfoList = slotInfoListArray[subDeviceId];
					if (slotInfoList != null)
					{
						// Slots are copied by position, matching the order in which GetSlotList
						// read them from EthernetCatSlots.
						for (int j = 0; j < slotInfoList.Count; j++)
						{
							mEcatModule.EthernetCatSlots[j].SelectedModuleName = slotInfoList[j].Module;
							if (slotInfoList[j].ModuleIdent == "" || slotInfoList[j].ModuleIdent == null)
							{
								mEcatModule.EthernetCatSlots[j].SelectedModuleIdent = 0;
							}
							else
							{
								mEcatModule.EthernetCatSlots[j].SelectedModuleIdent = Convert.ToUInt32(slotInfoList[j].ModuleIdent.Replace("0x", ""), 16);
							}
						}
					}
					mEcatModule.RefreshPdoAssignmentBySlotInfo();
				}
			}
			String fileName, filePath, path;
			fileName = "ENI.xml";
			filePath = FtpHelper.GetTempPath();
			path = Path.Combine(filePath, fileName);
			try
			{
				// A false result is reported as no device found and an exception with its message;
				// both stop before FTP is enabled.
				if (!EsiHelper.GenerateEniFile(m_ecatSys, path))
				{
					m_view.ShowMessage("No device found", true);
					return false;
				}
			}
			catch (Exception ex)
			{
				m_view.ShowMessage("Failed to Generate Eni File,exception is "+ex.Message, true);
				return false;
			}
			if (!m_ecatSys.SetFtpState(true))
			{
				m_view.ShowMessage("Failed to SetFtpState to enable", true);
				return false;
			}
			// Folder and transfer failures are recorded rather than returned, so memory sync and
			// FTP disable still run after them.
			bool uploaded = true;
			if (!FtpHelper.CreateRemoteFolder(m_ecatSys.IpAddress, "/ENI"))
			{
				m_view.ShowMessage("Failed to Create folder in Device", true);
				uploaded = false;
			}
			else if (!FtpHelper.TransferConfigFileToDevice(m_ecatSys.IpAddress, filePath,fileName, "/ENI", fileName))
			{
				m_view.ShowMessage("Failed to Transfer Config File to Device", true);
				uploaded = false;
			}
			m_ecatSys.SyncSystemMemory();
			if (!m_ecatSys.SetFtpState(false))
			{
				m_view.ShowMessage("Failed to SetFtpState to disable", true);
				return false;
			}
			if (!uploaded)
				return false;
			m_view.ShowMessage("Update Succesfully", false);
			// Only after full success is the Modbus table cleared and subscribers told to rescan
			// subdevices.
			m_ecatSys.ClearModbusTable();
			if (RescanSubDevices != null)
				RescanSubDevices();
			return true;
		}
	}
}
