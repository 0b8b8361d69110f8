/*
 * Declares the view that builds fixed-mode Modbus tables from a virtual list. It raises events for
 * load, close, module name change, refresh, export and applying function support. The caller gives
 * it the coil and register tree models, the module name and version options, and brackets tree
 * changes with begin and end calls for each Modbus command type.
 */
using System.Collections.Generic;
using Advantech.AmaxLib;
using Advantech.AmaxLib.Protocol;
using Aga.Controls.Tree;

namespace Advantech.AmaxForm.ConfigPages.ModbusMapping.FixedMode
{
	public interface IFormBuildTableByVirtualListView
	{
		event FormBuildTableByVirtualListView.EventHandler_BuildTableByVirtualListLoad BuildTableByVirtualListLoad;
		event FormBuildTableByVirtualListView.EventHandler_BuildTableByVirtualListClosed BuildTableByVirtualListClosed;
		event FormBuildTableByVirtualListView.EventHandler_ModuleNameChanged ModuleNameChanged;
		event FormBuildTableByVirtualListView.EventHandler_RefreshTableClick RefreshTableClick;
		event FormBuildTableByVirtualListView.EventHandler_ExportTableClick ExportTableClick;
		event FormBuildTableByVirtualListView.EventHandler_ApplyModbusFuncSupportClick ApplyModbusFuncSupportClick;

		/// <summary>
		/// Takes the coil model first and the register model second, the reverse of the Init
		/// methods in IFixedModeView and IFlexibleModeView.
		/// </summary>
		void Init(TreeModel treeModelCoil, TreeModel treeModelReg);

		/// <summary>
		/// Options are key and value string pairs.
		/// </summary>
		void SetModuleNameOptions(List<KeyValuePair<string, string>> options);

		void SetModuleVersionOptions(List<ECatModuleArg> options);

		/// <summary>
		/// Paired with TreeViewEndUpdate for the same ModbusCommandType around a batch of tree
		/// changes.
		/// </summary>
		void TreeViewBeginUpdate(ModbusCommandType modbusType);

		void TreeViewEndUpdate(ModbusCommandType modbusType);

		void ShowMessage(string msg, bool isError);
	}
}
