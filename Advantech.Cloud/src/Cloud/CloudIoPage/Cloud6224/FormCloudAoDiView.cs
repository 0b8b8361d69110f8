/*
 * Builds a WinForms page for a module with analog outputs and digital inputs, sized by the
 * profile's AO and DI counts, and passes every device read and write to a FormCloudAoDiPres made
 * with this view. User actions go from the buttons and channel combo boxes into presenter getters
 * and setters, and every failed write is shown through ShowMessage. Device data comes back the
 * other way: the presenter calls the public Refresh methods, which write single list cells or
 * labels inside OnUi. Both list views have fixed column positions that the Refresh methods address
 * by index, so the column lists and the cell writes must change together.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Advantech.AdamMqttClientHelper;

namespace Advantech.Cloud.CloudIoPage.Cloud6224
{
    /// <summary>
    /// Page of a cloud AO/DI module: one row per AO channel and per DI channel, and the settings of
    /// the selected AO and DI channel. The presenter is made here and disposed when the page
    /// closes.
    /// </summary>
    public class FormCloudAoDiView : CloudIoViewForm, IFormCloudAoDiView
    {
        /// <summary>
        /// Indexed by the DI mode byte, so mode 0 shows "DI" and mode 4 shows "Frequency"; a mode
        /// of 5 or more has no name and is shown as its number. cbxDiMode is filled from this
        /// array, so a combo index equals the mode byte.
        /// </summary>
        private static readonly string[] DiModeNames = { "DI", "Counter", "Low to high latch", "High to low latch", "Frequency" };

        private StatusStrip m_statusBarMain;
        private FormCloudAoDiPres m_presenter;

        private ListView listViewAo;
        private ListView listViewDi;
        private ComboBox cbxAoChannel;
        private TextBox txtAoValue;
        private TextBox txtAoRange;
        private NumericUpDown nudSlewRate;
        private TextBox txtStartup;
        private TextBox txtSafety;
        private CheckBox chkSafetyEnable;
        private ComboBox cbxDiChannel;
        private ComboBox cbxDiMode;
        private TextBox txtHighWidth;
        private TextBox txtLowWidth;
        private CheckBox chkFilter;
        private CheckBox chkInvert;
        private Label labelOutput;
        private Label labelModbus;

        /// <summary>
        /// The controls are built before the presenter is made, because the presenter receives this
        /// view; closing the page disposes the presenter.
        /// </summary>
        public FormCloudAoDiView(ref StatusStrip statusBarMain, ref TreeView tree, MqttDeviceInfo deviceInfo)
        {
            m_statusBarMain = statusBarMain;
            InitializeComponent(deviceInfo);
            m_presenter = new FormCloudAoDiPres(this, deviceInfo);
            FormClosed += (sender, e) => m_presenter.Dispose();
        }

        /// <summary>
        /// Each row is labelled with the prefix plus its index, e.g. "AO 0", and gets one empty
        /// sub-item per extra column. This makes sub-item indices 1 to columns.Length - 1 exist for
        /// SetCell; with the six AO columns that is 1 to 5.
        /// </summary>
        private static ListView NewList(int rows, string prefix, params string[] columns)
        {
            ListView list = new ListView { View = View.Details, FullRowSelect = true, Dock = DockStyle.Top, Height = 110 };
            foreach (string column in columns)
            {
                list.Columns.Add(column, 95);
            }
            for (int i = 0; i < rows; i++)
            {
                ListViewItem item = new ListViewItem(prefix + i);
                for (int c = 1; c < columns.Length; c++)
                {
                    item.SubItems.Add("");
                }
                list.Items.Add(item);
            }
            return list;
        }

        private static Button NewButton(string text, EventHandler click)
        {
            Button button = new Button { Text = text, AutoSize = true };
            button.Click += click;
            return button;
        }

        /// <summary>
        /// The channel handlers are attached before the first selection, so setting SelectedIndex
        /// to 0 raises them while m_presenter is still null. Top-docked controls added later sit
        /// higher, so from the top the page reads AO list, AO panel, DI list, DI panel, Modbus
        /// label. With a channel count of zero the combo is left without a selection.
        /// </summary>
        private void InitializeComponent(MqttDeviceInfo deviceInfo)
        {
            Text = deviceInfo.UserDefinedName + " (" + deviceInfo.DeviceName + ")";
            Size = new Size(760, 600);

            listViewAo = NewList(deviceInfo.Profile.AOn, "AO ", "Channel", "Range", "Value", "Slew rate", "Status", "Safety value");
            listViewDi = NewList(deviceInfo.Profile.DIn, "DI ", "Channel", "Value", "Mode", "Min high width", "Min low width", "Filter", "Invert");

            cbxAoChannel = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 70 };
            for (int i = 0; i < deviceInfo.Profile.AOn; i++)
            {
                cbxAoChannel.Items.Add("AO " + i);
            }
            cbxAoChannel.SelectedIndexChanged += cbxAoChannel_SelectedIndexChanged;
            txtAoValue = new TextBox { Width = 60 };
            txtAoRange = new TextBox { Width = 60 };
            nudSlewRate = new NumericUpDown { Width = 50, Maximum = 255 };
            txtStartup = new TextBox { Width = 60 };
            txtSafety = new TextBox { Width = 60 };
            chkSafetyEnable = new CheckBox { Text = "Safety value enabled", AutoSize = true };
            labelOutput = new Label { AutoSize = true };

            cbxDiChannel = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 70 };
            for (int i = 0; i < deviceInfo.Profile.DIn; i++)
            {
                cbxDiChannel.Items.Add("DI " + i);
            }
            cbxDiChannel.SelectedIndexChanged += cbxDiChannel_SelectedIndexChanged;
            cbxDiMode = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 120 };
            cbxDiMode.Items.AddRange(DiModeNames);
            txtHighWidth = new TextBox { Width = 60 };
            txtLowWidth = new TextBox { Width = 60 };
            chkFilter = new CheckBox { Text = "Digital filter", AutoSize = true };
            chkInvert = new CheckBox { Text = "Invert", AutoSize = true };
            labelModbus = new Label { Dock = DockStyle.Top, Height = 60 };

            FlowLayoutPanel panelAo = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 100 };
            panelAo.Controls.AddRange(new Control[] {
                cbxAoChannel, labelOutput, txtAoValue, NewButton("Set value", btnSetAoValue_Click),
                txtAoRange, NewButton("Set range (hex code)", btnSetAoRange_Click),
                nudSlewRate, NewButton("Set slew rate", btnSetSlewRate_Click),
                txtStartup, NewButton("Set startup value", btnSetStartup_Click),
                txtSafety, NewButton("Set safety value", btnSetSafety_Click),
                chkSafetyEnable, NewButton("Apply", btnSafetyEnable_Click) });
            FlowLayoutPanel panelDi = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 70 };
            panelDi.Controls.AddRange(new Control[] {
                cbxDiChannel, cbxDiMode, NewButton("Set mode", btnSetDiMode_Click),
                new Label { Text = "Min high/low width:", AutoSize = true }, txtHighWidth, txtLowWidth, chkFilter, chkInvert,
                NewButton("Set DI config", btnSetDiConfig_Click) });

            Controls.Add(labelModbus);
            Controls.Add(panelDi);
            Controls.Add(listViewDi);
            Controls.Add(panelAo);
            Controls.Add(listViewAo);

            if (cbxAoChannel.Items.Count > 0)
            {
                cbxAoChannel.SelectedIndex = 0;
            }
            if (cbxDiChannel.Items.Count > 0)
            {
                cbxDiChannel.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Range, startup and safety values are shown as four hex digits, e.g. 260 as "0104", which
        /// is the form TryParseHex reads back.
        /// </summary>
        private void cbxAoChannel_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Taken during InitializeComponent, when the first selection is made before the
            // presenter exists.
            if (m_presenter == null)
            {
                return;
            }
            int channel = cbxAoChannel.SelectedIndex;
            txtAoValue.Text = m_presenter.GetAoValue(channel).ToString();
            txtAoRange.Text = m_presenter.GetAoChannelRange(channel).ToString("X4");
            nudSlewRate.Value = m_presenter.GetAoChannelSlewRate(channel);
            txtStartup.Text = m_presenter.GetAoStartupValue(channel).ToString("X4");
            txtSafety.Text = m_presenter.GetAoSafetyValue(channel).ToString("X4");
        }

        private void cbxDiChannel_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_presenter == null)
            {
                return;
            }
            int channel = cbxDiChannel.SelectedIndex;
            uint high = 0, low = 0;
            bool filter = false, invert = false;
            m_presenter.GetDiChannelConfig(channel, ref high, ref low, ref filter, ref invert);
            txtHighWidth.Text = high.ToString();
            txtLowWidth.Text = low.ToString();
            chkFilter.Checked = filter;
            chkInvert.Checked = invert;
            byte mode = m_presenter.GetDiChannelOpMode(channel);
            // A mode with no entry in cbxDiMode leaves the previous selection in place.
            if (mode < cbxDiMode.Items.Count)
            {
                cbxDiMode.SelectedIndex = mode;
            }
        }

        private void btnSetAoValue_Click(object sender, EventArgs e)
        {
            float value;
            // Parsed with the current culture, so the user's decimal separator applies; unlike the
            // other AO values this one is not hex.
            if (!float.TryParse(txtAoValue.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value))
            {
                ShowMessage(true, "Invalid output value!");
                return;
            }
            Report(m_presenter.SetAoValue(cbxAoChannel.SelectedIndex, value), "Set analog output failed!");
        }

        /// <summary>
        /// Removes every "0x" and reads the rest as hex, so "0x0104" and "0104" both give 260. Only
        /// the lowercase prefix is removed, so "0X0104" does not parse. Text above FFFF or with
        /// other characters fails, and the caller shows its own message.
        /// </summary>
        private static bool TryParseHex(TextBox textBox, out ushort value)
        {
            return ushort.TryParse(textBox.Text.Replace("0x", ""), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value);
        }

        private void btnSetAoRange_Click(object sender, EventArgs e)
        {
            ushort range;
            if (!TryParseHex(txtAoRange, out range))
            {
                ShowMessage(true, "Invalid range code!");
                return;
            }
            Report(m_presenter.SetAoRangeUshort(cbxAoChannel.SelectedIndex, range), "Set output range failed!");
        }

        private void btnSetSlewRate_Click(object sender, EventArgs e)
        {
            // nudSlewRate runs from 0 to 255, the range of a byte, so the cast keeps the shown
            // value.
            Report(m_presenter.SetAoSlewRate(cbxAoChannel.SelectedIndex, (byte)nudSlewRate.Value), "Set slew rate failed!");
        }

        private void btnSetStartup_Click(object sender, EventArgs e)
        {
            ushort value;
            if (!TryParseHex(txtStartup, out value))
            {
                ShowMessage(true, "Invalid startup value!");
                return;
            }
            Report(m_presenter.SetAoStartupValue(cbxAoChannel.SelectedIndex, value), "Set startup value failed!");
        }

        private void btnSetSafety_Click(object sender, EventArgs e)
        {
            ushort value;
            if (!TryParseHex(txtSafety, out value))
            {
                ShowMessage(true, "Invalid safety value!");
                return;
            }
            Report(m_presenter.SetAoSafetyValue(cbxAoChannel.SelectedIndex, value), "Set safety value failed!");
        }

        private void btnSafetyEnable_Click(object sender, EventArgs e)
        {
            // Sends one flag that is not tied to the selected channel.
            Report(m_presenter.SetAoSafetyEnable(chkSafetyEnable.Checked), "Set safety value enable failed!");
        }

        private void btnSetDiMode_Click(object sender, EventArgs e)
        {
            Report(m_presenter.SetDiOperationMode(cbxDiChannel.SelectedIndex, (byte)cbxDiMode.SelectedIndex), "Set DI mode failed!");
        }

        private void btnSetDiConfig_Click(object sender, EventArgs e)
        {
            uint high, low;
            // Both widths must parse as unsigned decimals; if either is empty or negative, nothing
            // is sent.
            if (!uint.TryParse(txtHighWidth.Text, out high) || !uint.TryParse(txtLowWidth.Text, out low))
            {
                ShowMessage(true, "Invalid signal width!");
                return;
            }
            Report(m_presenter.SetDiChannelConfig(cbxDiChannel.SelectedIndex, high, low, chkFilter.Checked, chkInvert.Checked), "Set DI config failed!");
        }

        /// <summary>
        /// Only failures are shown; a successful write shows no message.
        /// </summary>
        private void Report(bool result, string failMessage)
        {
            if (!result)
            {
                ShowMessage(true, failMessage);
            }
        }

        /// <summary>
        /// Runs inside OnUi. A row outside the list is dropped, so a report for a channel beyond
        /// the profile's count changes nothing; the column index is not checked and must be within
        /// the list's columns.
        /// </summary>
        private void SetCell(ListView list, int row, int column, string text)
        {
            OnUi(() =>
            {
                if (row >= 0 && row < list.Items.Count)
                {
                    list.Items[row].SubItems[column].Text = text;
                }
            });
        }

        public void RefreshModbusInfo(string modbusInfo)
        {
            OnUi(() => labelModbus.Text = "Modbus address: " + modbusInfo);
        }

        public void SetAoChannelNotUpdatedState(int channel)
        {
            // The placeholder stays until RefreshAoChannelValue writes the value column again.
            SetCell(listViewAo, channel, 2, "Updating...");
        }

        public void RefreshAoChannelValue(int channel, ushort range, float value, ushort eventStatusHigh, ushort eventStatusLow)
        {
            SetCell(listViewAo, channel, 2, value.ToString("0.000"));
            // Joins both 16-bit words as eight hex digits, high word first: 0x0001 and 0x0020 give
            // "00010020".
            SetCell(listViewAo, channel, 4, eventStatusHigh.ToString("X4") + eventStatusLow.ToString("X4"));
        }

        public void RefreshOutputPanel(ushort range)
        {
            OnUi(() => labelOutput.Text = "Range " + range.ToString("X4") + ":");
        }

        public void RefreshAoModbusSettingSafetyInfo(bool safetyEnabled, ushort[] ranges, ushort[] safetyValues)
        {
            OnUi(() => chkSafetyEnable.Checked = safetyEnabled);
            // Row i gets safetyValues[i], starting at row 0, and values past the row count are
            // dropped by SetCell. Only safetyValues reaches the list.
            for (int i = 0; i < safetyValues.Length; i++)
            {
                SetCell(listViewAo, i, 5, safetyValues[i].ToString("X4"));
            }
        }

        public void RefreshAoChannelRange(int channel, ushort range)
        {
            SetCell(listViewAo, channel, 1, range.ToString("X4"));
        }

        public void RefreshAoChannelSlewRate(int channel, byte slewRate)
        {
            SetCell(listViewAo, channel, 3, slewRate.ToString());
        }

        public void RefreshAoModbusValue(int channel, ushort range, ushort safetyValue, byte slewRate)
        {
            // Writes the same safety column as RefreshAoModbusSettingSafetyInfo, so the later
            // report is the one shown.
            SetCell(listViewAo, channel, 5, safetyValue.ToString("X4"));
        }

        public void RefreshDiValue(int channel, bool value, byte mode)
        {
            SetCell(listViewDi, channel, 1, value ? "ON" : "OFF");
            SetCell(listViewDi, channel, 2, mode < DiModeNames.Length ? DiModeNames[mode] : mode.ToString());
        }

        public void RefreshDiChannelConfig(int channel, uint minHighWidth, uint minLowWidth, bool digitalFilter, bool invertSignal)
        {
            SetCell(listViewDi, channel, 3, minHighWidth.ToString());
            SetCell(listViewDi, channel, 4, minLowWidth.ToString());
            SetCell(listViewDi, channel, 5, digitalFilter ? "Yes" : "No");
            SetCell(listViewDi, channel, 6, invertSignal ? "Yes" : "No");
        }

        public void RefreshDiChannelOpMode(byte mode, int channel)
        {
            // Takes the mode before the channel, unlike the other DI refresh methods.
            SetCell(listViewDi, channel, 2, mode < DiModeNames.Length ? DiModeNames[mode] : mode.ToString());
        }
    }
}
