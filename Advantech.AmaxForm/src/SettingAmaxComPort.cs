/*
 * Builds the serial port settings panel of a communication module. The constructor lays out one
 * group with SettingLayout. The Set...ComboBox methods fill the choice lists, and the Refresh
 * methods show the module's current values in them. A list must be filled before the Refresh call
 * that selects in it, because a selection outside the list is ignored. Apply gathers every field
 * into one AmaxComSetting and passes it to ApplySettingClick subscribers; with no subscriber
 * nothing happens.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Advantech.AmaxForm
{
    /// <summary>
    /// Serial port settings of a communication module: interface, baud rate, data frame (data
    /// bits, parity, stop bits), terminal resistor, receive timeout and Modbus RTU port. Apply
    /// raises ApplySettingClick with all of them at once.
    /// </summary>
    public class SettingAmaxComPort : UserControl, ISettingAmaxComPort
    {
        /// <summary>
        /// Subscribers always receive the whole port setting at once, not just the field that
        /// changed.
        /// </summary>
        public delegate void EventHandler_ApplySettingClick(AmaxComSetting comSetting);
        public event EventHandler_ApplySettingClick ApplySettingClick;

        /// <summary>
        /// Only RefreshComModuleMode writes this box, because the constructor makes it read-only.
        /// </summary>
        private readonly TextBox txtComModuleMode;
        private readonly ComboBox cbxInterface;
        private readonly ComboBox cbxBaudrate;
        private readonly ComboBox cbxDataBits;
        private readonly ComboBox cbxParity;
        private readonly ComboBox cbxStopBits;
        private readonly ComboBox cbxTerminalResistor;
        private readonly TextBox txtReceiveTimeout;
        private readonly TextBox txtModbusRtuPort;

        public SettingAmaxComPort()
        {
            Dock = DockStyle.Fill;
            var layout = new SettingLayout(this);
            GroupBox grpPort = layout.Group("COM Port Setting");
            txtComModuleMode = layout.Text(grpPort, "Module mode", 150);
            txtComModuleMode.ReadOnly = true;
            layout.Break(grpPort);
            cbxInterface = layout.Combo(grpPort, "Interface");
            layout.Break(grpPort);
            cbxBaudrate = layout.Combo(grpPort, "Baudrate");
            layout.Break(grpPort);
            // Data bits, parity and stop bits share one row because no Break comes between them.
            cbxDataBits = layout.Combo(grpPort, "Data bits", 60);
            cbxParity = layout.Combo(grpPort, "Parity", 80);
            cbxStopBits = layout.Combo(grpPort, "Stop bits", 60);
            layout.Break(grpPort);
            cbxTerminalResistor = layout.Combo(grpPort, "Terminal resistor", 100);
            layout.Break(grpPort);
            txtReceiveTimeout = layout.Text(grpPort, "Receive timeout", 80);
            layout.Break(grpPort);
            txtModbusRtuPort = layout.Text(grpPort, "Modbus RTU port", 80);
            layout.Break(grpPort);
            layout.Button(grpPort, "Apply", btnApply_Click);
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            if (ApplySettingClick == null)
                return;
            // A text that does not parse leaves the value at 0 and still goes out. For example,
            // 70000 in the port box fails ushort.TryParse because it exceeds 65535, so the port is
            // sent as 0.
            int receiveTimeout;
            ushort modbusRtuPort;
            int.TryParse(txtReceiveTimeout.Text, out receiveTimeout);
            ushort.TryParse(txtModbusRtuPort.Text, out modbusRtuPort);
            // Interface and baud rate go out as list positions, and data frame values as their
            // shown text. The terminal resistor is true only when its second item (index 1) is
            // selected. An index is -1 when nothing is selected.
            var comSetting = new AmaxComSetting
            {
                ComPortInterfaceIdx = cbxInterface.SelectedIndex,
                BaudrateIdx = cbxBaudrate.SelectedIndex,
                DataBits = Convert.ToString(cbxDataBits.SelectedItem),
                Parity = Convert.ToString(cbxParity.SelectedItem),
                StopBits = Convert.ToString(cbxStopBits.SelectedItem),
                TerminalResistor = cbxTerminalResistor.SelectedIndex == 1,
                ReceiveTimeout = receiveTimeout,
                ModbusRtuPort = modbusRtuPort
            };
            ApplySettingClick(comSetting);
        }

        /// <summary>
        /// Returns false and leaves the combo untouched when the list is null. Otherwise it
        /// replaces the items and selects the first one.
        /// </summary>
        private static bool FillCombo(ComboBox comboBox, string[] items)
        {
            if (items == null)
                return false;
            SettingLayout.Fill(comboBox, items);
            return true;
        }

        /// <summary>
        /// Selects the item whose text equals the given text. An unknown text gives IndexOf -1,
        /// which Select ignores, so the previous selection stays.
        /// </summary>
        private static void SelectText(ComboBox comboBox, string text)
        {
            SettingLayout.Select(comboBox, comboBox.Items.IndexOf(text));
        }

        /// <summary>
        /// Each returns whether a list was supplied, so the caller can tell when a null list was
        /// ignored.
        /// </summary>
        public bool SetBaudrateComboBox(string[] ecnumString) { return FillCombo(cbxBaudrate, ecnumString); }
        public bool SetComPortInterfaceComboBox(string[] ecnumString) { return FillCombo(cbxInterface, ecnumString); }
        public bool SetDataBitsComboBox(string[] ecnumString) { return FillCombo(cbxDataBits, ecnumString); }
        public bool SetParityComboBox(string[] ecnumString) { return FillCombo(cbxParity, ecnumString); }
        public bool SetStopBitsComboBox(string[] ecnumString) { return FillCombo(cbxStopBits, ecnumString); }
        public bool SetTerminalResistorComboBox(string[] ecnumString) { return FillCombo(cbxTerminalResistor, ecnumString); }

        /// <summary>
        /// Indices outside the filled list are ignored, so these calls only take effect after the
        /// matching Set...ComboBox call.
        /// </summary>
        public void RefreshBaudrate(int index) { SettingLayout.Select(cbxBaudrate, index); }
        public void RefreshComPortInterface(int index) { SettingLayout.Select(cbxInterface, index); }
        public void RefreshComModuleMode(string comModuleMode) { txtComModuleMode.Text = comModuleMode; }
        public void RefreshDataBits(string dataBits) { SelectText(cbxDataBits, dataBits); }
        public void RefreshParity(string parity) { SelectText(cbxParity, parity); }
        public void RefreshStopBits(string stopBits) { SelectText(cbxStopBits, stopBits); }
        public void RefreshReceiveTimeout(int m_iRxOptimizationTimeOut) { txtReceiveTimeout.Text = m_iRxOptimizationTimeOut.ToString(); }
        /// <summary>
        /// Index 0 means disabled and 1 means enabled, the same mapping btnApply_Click reads back.
        /// </summary>
        public void RefreshTerminalResistor(bool m_bIsEnableTerminalResistor) { SettingLayout.Select(cbxTerminalResistor, m_bIsEnableTerminalResistor ? 1 : 0); }

        /// <summary>A port that another module already uses is shown in red.</summary>
        public void RefreshModbusRtuPort(int portNumber, bool isConflict)
        {
            txtModbusRtuPort.Text = portNumber.ToString();
            // The colour is set on every call, so a cleared conflict returns to the normal text
            // colour.
            txtModbusRtuPort.ForeColor = isConflict ? Color.Red : SystemColors.WindowText;
        }
    }
}
