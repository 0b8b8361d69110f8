/*
 * Declares the flexible-mode Modbus mapping view. Its events cover device records, CSV and config
 * export, config files, group changes, group and topology updates and manual config adds. The
 * caller gives it register and coil tree models, the group id list and the table mode, and reads
 * back the selected group and mode.
 */
using System.Collections.Generic;
using Advantech.AmaxLib.Protocol;
using Aga.Controls.Tree;

namespace Advantech.AmaxForm.ConfigPages.ModbusMapping.FlexibleMode
{
	public interface IFlexibleModeView
	{
		event FlexibleModeView.ShowDeviceRecordEventHandler ShowDeviceRecord;

		event FlexibleModeView.ExportCsvEventHandler ExportCsv;

		event FlexibleModeView.GroupIdChangedEventHandler GroupIdChanged;

		event FlexibleModeView.UpdateAllGroupEventHandler UpdateAllGroup;

		event FlexibleModeView.UpdateTopologyEventHandler UpdateTopology;

		event FlexibleModeView.ManualAddConfigHandler ManualAddConfig;

		event FlexibleModeView.ExportConfigFileEventHandler ExportConfigFile;

		event FlexibleModeView.SetConfigFilesEventHandler SetConfigFiles;

		/// <summary>
		/// Register model first, coil model second.
		/// </summary>
		void Init(TreeModel treeModelRegister, TreeModel treeModelCoil);

		/// <summary>
		/// Group ids are supplied as strings, but GetSelectedGroupId returns an int.
		/// </summary>
		void InitGroupIdList(List<string> groupIdList);

		void UpdateTopologyStatus(string status);

		void ShowMessage(string msg, bool isError);

		int GetSelectedGroupId();

		void TreeViewBeginUpdate(ModbusCommandType modbusType);

		void TreeViewEndUpdate(ModbusCommandType modbusType);

		/// <summary>
		/// Both this and GetSelectedMappingMode use FlexibleTableMode, so mode values written and
		/// read back share one type.
		/// </summary>
		void UpdateTableMode(FlexibleTableMode tableMode);

		FlexibleTableMode GetSelectedMappingMode();
	}
}
