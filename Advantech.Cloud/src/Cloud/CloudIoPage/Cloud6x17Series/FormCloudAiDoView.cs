/*
 * Builds a WinForms page for a module with analog inputs and digital outputs, and routes every
 * read and write through a FormCloudAiDoPres made with this view. The user picks an AI channel to
 * edit its range and enable flag or clear its min and max. Integration time and burnout detection
 * apply to the whole module, and each DO check box writes as soon as it changes. The presenter
 * reports back through the public Refresh methods, which write list cells by column index or
 * update the editors inside OnUi. m_isRefreshing is the only shared state, and it tells presenter
 * updates of the DO boxes apart from user clicks.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.AdamMqttClientHelper;

namespace Advantech.Cloud.CloudIoPage.Cloud6x17Series
{
    /// <summary>
    /// Page of a cloud AI/DO module: one row per AI channel, the settings of the selected channel,
    /// the AI general settings and one check box per DO channel. The presenter is made here and
    /// disposed when the page closes.
    /// </summary>
    public class FormCloudAiDoView : CloudIoViewForm, IFormCloudAiDoView
    {
        private StatusStrip m_statusBarMain;
        private FormCloudAiDoPres m_presenter;
        /// <summary>
        /// True only while RefreshDoStatus sets a DO box, so chkDo_CheckedChanged does not send the
        /// device's own value back as a new write.
        /// </summary>
        private bool m_isRefreshing;

        private ListView listViewAi;
        private ComboBox cbxChannel;
        private TextBox txtRange;
        private Button btnApplyRange;
        private CheckBox chkChannelEnable;
        private Button btnApplyEnable;
        private Button btnClearMax;
        private Button btnClearMin;
        private ComboBox cbxIntegration;
        private Button btnApplyIntegration;
        private CheckBox chkBurnout;
        private ComboBox cbxBurnoutMode;
        private Button btnApplyBurnout;
        private FlowLayoutPanel panelDo;
        private Label labelModbus;

        public FormCloudAiDoView(ref StatusStrip statusBarMain, ref TreeView tree, MqttDeviceInfo deviceInfo)
        {
            m_statusBarMain = statusBarMain;
            InitializeComponent(deviceInfo);
            m_presenter = new FormCloudAiDoPres(this, deviceInfo);
            FormClosed += (sender, e) => m_presenter.Dispose();
        }

        /// <summary>
        /// Each AI row gets seven empty sub-items so that columns 1 to 7 exist for SetCell. The
        /// channel handler is attached after the first selection, so it does not run before the
        /// presenter exists. Top-docked controls added later sit higher: from the top the page
        /// reads AI list, channel panel, general panel, DO boxes, Modbus label.
        /// </summary>
        private void InitializeComponent(MqttDeviceInfo deviceInfo)
        {
            Text = deviceInfo.UserDefinedName + " (" + deviceInfo.DeviceName + ")";
            Size = new Size(720, 560);

            listViewAi = new ListView { View = View.Details, FullRowSelect = true, Dock = DockStyle.Top, Height = 220 };
            listViewAi.Columns.Add("Channel", 70);
            listViewAi.Columns.Add("Range", 160);
            listViewAi.Columns.Add("Enabled", 70);
            listViewAi.Columns.Add("Value", 100);
            listViewAi.Columns.Add("Status", 70);
            listViewAi.Columns.Add("Min", 70);
            listViewAi.Columns.Add("Max", 70);
            listViewAi.Columns.Add("Modbus value", 90);
            cbxChannel = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 80 };
            for (int i = 0; i < deviceInfo.Profile.AIn; i++)
            {
                ListViewItem item = new ListViewItem(i.ToString());
                item.SubItems.AddRange(new string[] { "", "", "", "", "", "", "" });
                listViewAi.Items.Add(item);
                cbxChannel.Items.Add("AI " + i);
            }
            if (cbxChannel.Items.Count > 0)
            {
                cbxChannel.SelectedIndex = 0;
            }

            cbxChannel.SelectedIndexChanged += cbxChannel_SelectedIndexChanged;

            txtRange = new TextBox { Width = 70 };
            btnApplyRange = new Button { Text = "Apply range (hex code)", AutoSize = true };
            btnApplyRange.Click += btnApplyRange_Click;
            chkChannelEnable = new CheckBox { Text = "Enabled", AutoSize = true };
            btnApplyEnable = new Button { Text = "Apply", AutoSize = true };
            btnApplyEnable.Click += btnApplyEnable_Click;
            btnClearMax = new Button { Text = "Clear max", AutoSize = true };
            btnClearMax.Click += (sender, e) => Report(m_presenter.ClearMaxValue(cbxChannel.SelectedIndex), "Clear maximum value failed!");
            btnClearMin = new Button { Text = "Clear min", AutoSize = true };
            btnClearMin.Click += (sender, e) => Report(m_presenter.ClearMinValue(cbxChannel.SelectedIndex), "Clear minimum value failed!");

            cbxIntegration = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 90 };
            AddDescriptions(cbxIntegration, typeof(AiFilterMode));
            btnApplyIntegration = new Button { Text = "Apply integration time", AutoSize = true };
            btnApplyIntegration.Click += btnApplyIntegration_Click;
            chkBurnout = new CheckBox { Text = "Burnout detection", AutoSize = true };
            cbxBurnoutMode = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 100 };
            AddDescriptions(cbxBurnoutMode, typeof(AiBurnOutScaleMode));
            btnApplyBurnout = new Button { Text = "Apply burnout", AutoSize = true };
            btnApplyBurnout.Click += btnApplyBurnout_Click;

            panelDo = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 40 };
            for (int i = 0; i < deviceInfo.Profile.DOn; i++)
            {
                CheckBox chkDo = new CheckBox { Text = "DO " + i, Tag = i, AutoSize = true };
                chkDo.CheckedChanged += chkDo_CheckedChanged;
                panelDo.Controls.Add(chkDo);
            }

            labelModbus = new Label { Dock = DockStyle.Top, Height = 60 };

            FlowLayoutPanel panelChannel = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 70 };
            panelChannel.Controls.AddRange(new Control[] { cbxChannel, txtRange, btnApplyRange, chkChannelEnable, btnApplyEnable, btnClearMax, btnClearMin });
            FlowLayoutPanel panelGeneral = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 40 };
            panelGeneral.Controls.AddRange(new Control[] { cbxIntegration, btnApplyIntegration, chkBurnout, cbxBurnoutMode, btnApplyBurnout });

            Controls.Add(labelModbus);
            Controls.Add(panelDo);
            Controls.Add(panelGeneral);
            Controls.Add(panelChannel);
            Controls.Add(listViewAi);
        }

        /// <summary>
        /// Adds the DescriptionAttribute text of each enum member, so every member needs that
        /// attribute. RefreshIntegration and RefreshBurnoutDetectionMode use the enum value as the
        /// item index, which matches only when the members number 0, 1, 2 in the order they are
        /// listed here.
        /// </summary>
        private static void AddDescriptions(ComboBox comboBox, Type enumType)
        {
            foreach (System.Reflection.FieldInfo field in enumType.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static))
            {
                System.ComponentModel.DescriptionAttribute attribute = (System.ComponentModel.DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(System.ComponentModel.DescriptionAttribute));
                comboBox.Items.Add(attribute.Description);
            }
            comboBox.SelectedIndex = 0;
        }

        /// <summary>The range and enable of the channel chosen, as its last configuration gave them.</summary>
        private void cbxChannel_SelectedIndexChanged(object sender, EventArgs e)
        {
            txtRange.Text = m_presenter.GetChannelRange(cbxChannel.SelectedIndex).ToString("X4");
            chkChannelEnable.Checked = m_presenter.GetChannelEnable(cbxChannel.SelectedIndex);
        }

        private void btnApplyRange_Click(object sender, EventArgs e)
        {
            ushort range;
            if (!ushort.TryParse(txtRange.Text.Replace("0x", ""), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out range))
            {
                ShowMessage(true, "Invalid range code!");
                return;
            }
            Report(m_presenter.SetChannelRange(cbxChannel.SelectedIndex, range), "Set input range failed!");
        }

        private void btnApplyEnable_Click(object sender, EventArgs e)
        {
            Report(m_presenter.SetChannelEnable(cbxChannel.SelectedIndex, chkChannelEnable.Checked), "Set channel enable failed!");
        }

        private void btnApplyIntegration_Click(object sender, EventArgs e)
        {
            // The selected description text is turned back into the enum member, so the text
            // decides the mode sent, not the combo index.
            AiFilterMode mode = EnumHelper.GetEnumValueFromDescription<AiFilterMode>((string)cbxIntegration.SelectedItem);
            Report(m_presenter.SetIntergrationTime(mode), "Set integration time failed!");
        }

        private void btnApplyBurnout_Click(object sender, EventArgs e)
        {
            AiBurnOutScaleMode mode = EnumHelper.GetEnumValueFromDescription<AiBurnOutScaleMode>((string)cbxBurnoutMode.SelectedItem);
            Report(m_presenter.SetBurnoutMode(chkBurnout.Checked, mode), "Set burnout detection failed!");
        }

        private void chkDo_CheckedChanged(object sender, EventArgs e)
        {
            if (m_isRefreshing)
            {
                return;
            }
            // Tag holds the DO index stored when the box was built, and the box's new state is the
            // value written.
            CheckBox chkDo = (CheckBox)sender;
            Report(m_presenter.SetDoValue((int)chkDo.Tag, chkDo.Checked), "Set digital output failed!");
        }

        private void Report(bool result, string failMessage)
        {
            if (!result)
            {
                ShowMessage(true, failMessage);
            }
        }

        private void SetCell(int channel, int column, string text)
        {
            OnUi(() =>
            {
                // Rows beyond the AI count are dropped; the column must be one of the eight.
                if (channel >= 0 && channel < listViewAi.Items.Count)
                {
                    listViewAi.Items[channel].SubItems[column].Text = text;
                }
            });
        }

        private static string FormatValue(ushort range, float value)
        {
            return value.ToString("0.000");
        }

        public void RefreshModbusInfo(string modbusInfo)
        {
            OnUi(() => labelModbus.Text = "Modbus address: " + modbusInfo);
        }

        public void RefreshSingleChannel(int channel, int range, bool enabled, float value, ushort status)
        {
            SetCell(channel, 2, enabled ? "Yes" : "No");
            // A disabled channel shows "----" instead of a reading, and its status is shown in
            // decimal.
            SetCell(channel, 3, enabled ? FormatValue((ushort)range, value) : "----");
            SetCell(channel, 4, status.ToString());
        }

        public void RefreshIntegration(AiFilterMode filterMode)
        {
            OnUi(() => cbxIntegration.SelectedIndex = (int)filterMode);
        }

        public void RefreshBurnoutDetectionMode(bool enabled, AiBurnOutScaleMode burnoutMode)
        {
            OnUi(() =>
            {
                chkBurnout.Checked = enabled;
                cbxBurnoutMode.SelectedIndex = (int)burnoutMode;
            });
        }

        public void RefreshChannelRange(int channel, ushort range, bool selectRange)
        {
            SetCell(channel, 1, AnalogInput.GetRangeName(range));
            // The list always gets the range name. The text box changes only when selectRange is
            // set and this channel is selected, so an edit in progress on another channel is not
            // overwritten.
            if (selectRange)
            {
                OnUi(() =>
                {
                    if (cbxChannel.SelectedIndex == channel)
                    {
                        txtRange.Text = range.ToString("X4");
                    }
                });
            }
        }

        public void RefreshChannelEnabled(int channel, bool enabled)
        {
            SetCell(channel, 2, enabled ? "Yes" : "No");
            OnUi(() =>
            {
                // The enable box shows only the selected channel, so reports for other channels
                // update just their rows.
                if (cbxChannel.SelectedIndex == channel)
                {
                    chkChannelEnable.Checked = enabled;
                }
            });
        }

        public void RefreshDoStatus(int channel, bool value)
        {
            OnUi(() =>
            {
                // panelDo holds only the DO boxes, added in channel order, so a control's index
                // equals its DO channel.
                if (channel >= 0 && channel < panelDo.Controls.Count)
                {
                    m_isRefreshing = true;
                    ((CheckBox)panelDo.Controls[channel]).Checked = value;
                    m_isRefreshing = false;
                }
            });
        }

        public void SetAiChannelNotUpdatedState(int channel)
        {
            SetCell(channel, 3, "Updating...");
        }

        public void RefreshAiModbusCurrentValue(int channel, ushort range, bool enabled, int rawValue)
        {
            // The raw register is shown as at least four hex digits, e.g. 255 as "00FF".
            SetCell(channel, 7, enabled ? rawValue.ToString("X4") : "----");
        }

        public void RefreshAiMinValue(int channel, ushort range, bool enabled, int rawValue)
        {
            // The raw value is taken as 16 bits, scaled for the channel's range and shown with
            // three decimals.
            SetCell(channel, 5, enabled ? FormatValue(range, AnalogInput.GetScaledValue(range, (ushort)rawValue)) : "----");
        }

        public void RefreshAiMaxValue(int channel, ushort range, bool enabled, int rawValue)
        {
            SetCell(channel, 6, enabled ? FormatValue(range, AnalogInput.GetScaledValue(range, (ushort)rawValue)) : "----");
        }
    }
}
