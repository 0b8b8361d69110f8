/*
 * Declares the fixed-mode Modbus address view. It raises a load event and an export event, takes
 * the register and coil tree models and brackets tree changes with begin and end calls for each
 * Modbus command type.
 */
using System.Runtime.CompilerServices;
using Advantech.AmaxLib.Protocol;
using Aga.Controls.Tree;

namespace Advantech.AmaxForm
{
	public interface IFixedModeView
	{
		
		event FixedModeView.EventHandler_AmaxModbusAddressSetting_Load AmaxModbusAddressSettingLoad;

		/// <summary>
		/// The event is named ExportCsv, but its delegate type is EventHandler_SaveClick.
		/// </summary>
		event FixedModeView.EventHandler_SaveClick ExportCsv;

		void ShowMessage(string msg, bool isError);

		/// <summary>
		/// Register model first, coil model second.
		/// </summary>
		void Init(TreeModel treeModelReg, TreeModel treeModelCoil);

		void TreeViewBeginUpdate(ModbusCommandType modbusType);

		void TreeViewEndUpdate(ModbusCommandType modbusType);
	}
}
