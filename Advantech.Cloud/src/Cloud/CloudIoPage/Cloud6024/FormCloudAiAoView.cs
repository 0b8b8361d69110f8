/*
 * Shows one ADAM-6024 as a list of AI, AO and DI rows, an AO input for the chosen channel and one
 * check box per DO channel. The list holds AI rows first, then AO rows from m_aoRow, then DI rows
 * from m_diRow, so each Refresh method turns a channel number into a row by adding the matching
 * offset. Updates from the presenter come through OnUi, and any row or box outside the built range
 * is ignored. User actions call the presenter's set methods and show a message when a set fails.
 * m_isRefreshing keeps check boxes changed by device updates from being published back.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.AdamMqttClientHelper;

namespace Advantech.Cloud.CloudIoPage.Cloud6024
{
    /// <summary>
    /// Page of a cloud ADAM-6024: one row per AI, AO, DI and DO channel, an output value box for
    /// the selected AO channel and a check box per DO channel. The presenter is made here and
    /// disposed when the page closes.
    /// </summary>
    public class FormCloudAiAoView : CloudIoViewForm, IFormCloudAiAoView
    {
        private StatusStrip m_statusBarMain;
        private FormCloudAiAoPres m_presenter;
        /// <summary>
        /// True only while RefreshDoValue sets a check box.
        /// </summary>
        private bool m_isRefreshing;

        private ListView listViewIo;
        private ComboBox cbxAoChannel;
        private TextBox txtAoValue;
        private FlowLayoutPanel panelDo;
        /// <summary>
        /// Equal to the AI count; for example, 4 AI and 2 AO channels put AO rows at 4 and 5 and DI
        /// rows from 6.
        /// </summary>
        private int m_aoRow;
        private int m_diRow;

        public FormCloudAiAoView(ref StatusStrip statusBarMain, ref TreeView tree, MqttDeviceInfo deviceInfo)
        {
            m_statusBarMain = statusBarMain;
            InitializeComponent(deviceInfo);
            m_presenter = new FormCloudAiAoPres(this, deviceInfo);
            // Disposing on close unsubscribes and disconnects the page's MQTT client.
            FormClosed += (sender, e) => m_presenter.Dispose();
        }

        private void InitializeComponent(MqttDeviceInfo deviceInfo)
        {
            Text = deviceInfo.UserDefinedName + " (" + deviceInfo.DeviceName + ")";
            Size = new Size(560, 480);

            listViewIo = new ListView { View = View.Details, FullRowSelect = true, Dock = DockStyle.Top, Height = 300 };
            listViewIo.Columns.Add("Channel", 90);
            listViewIo.Columns.Add("Range", 200);
            listViewIo.Columns.Add("Value", 120);
            AddRows("AI ", deviceInfo.Profile.AIn);
            m_aoRow = listViewIo.Items.Count;
            AddRows("AO ", deviceInfo.Profile.AOn);
            m_diRow = listViewIo.Items.Count;
            AddRows("DI ", deviceInfo.Profile.DIn);

            cbxAoChannel = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 70 };
            for (int i = 0; i < deviceInfo.Profile.AOn; i++)
            {
                cbxAoChannel.Items.Add("AO " + i);
            }
            if (cbxAoChannel.Items.Count > 0)
            {
                cbxAoChannel.SelectedIndex = 0;
            }
            txtAoValue = new TextBox { Width = 70 };
            Button btnSetAo = new Button { Text = "Set output", AutoSize = true };
            btnSetAo.Click += btnSetAo_Click;
            FlowLayoutPanel panelAo = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 40 };
            panelAo.Controls.AddRange(new Control[] { cbxAoChannel, txtAoValue, btnSetAo });

            panelDo = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 40 };
            for (int i = 0; i < deviceInfo.Profile.DOn; i++)
            {
                CheckBox chkDo = new CheckBox { Text = "DO " + i, Tag = i, AutoSize = true };
                chkDo.CheckedChanged += chkDo_CheckedChanged;
                panelDo.Controls.Add(chkDo);
            }

            Controls.Add(panelDo);
            Controls.Add(panelAo);
            Controls.Add(listViewIo);
        }

        /// <summary>
        /// Each row gets two empty sub-items so SetRow can always write SubItems[1] and [2].
        /// </summary>
        private void AddRows(string prefix, int count)
        {
            for (int i = 0; i < count; i++)
            {
                ListViewItem item = new ListViewItem(prefix + i);
                item.SubItems.Add("");
                item.SubItems.Add("");
                listViewIo.Items.Add(item);
            }
        }

        private void btnSetAo_Click(object sender, EventArgs e)
        {
            float value;
            // The value is parsed with the current culture, so the decimal separator follows the
            // user's locale.
            if (!float.TryParse(txtAoValue.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value))
            {
                ShowMessage(true, "Invalid output value!");
                return;
            }
            if (!m_presenter.SetAoValue(cbxAoChannel.SelectedIndex, value))
            {
                ShowMessage(true, "Set analog output failed!");
            }
        }

        private void chkDo_CheckedChanged(object sender, EventArgs e)
        {
            // Skips changes made by RefreshDoValue so device updates aren't sent back as sets.
            if (m_isRefreshing)
            {
                return;
            }
            CheckBox chkDo = (CheckBox)sender;
            // The box's Tag holds its DO channel number.
            if (!m_presenter.SetDoValue((int)chkDo.Tag, chkDo.Checked))
            {
                ShowMessage(true, "Set digital output failed!");
            }
        }

        private void SetRow(int row, string range, string value)
        {
            OnUi(() =>
            {
                // Rows outside the list are dropped quietly.
                if (row >= 0 && row < listViewIo.Items.Count)
                {
                    listViewIo.Items[row].SubItems[1].Text = range;
                    listViewIo.Items[row].SubItems[2].Text = value;
                }
            });
        }

        public void RefreshAiValue(int channel, ushort range, bool enabled, float value)
        {
            if (channel < m_aoRow)
            {
                // A disabled channel shows "----" instead of its value; enabled values show three
                // decimals.
                SetRow(channel, AnalogInput.GetRangeName(range), enabled ? value.ToString("0.000") : "----");
            }
        }

        public void RefreshAoValue(int channel, ushort range, float value)
        {
            // AO channels beyond the AO rows are ignored rather than written into DI rows.
            if (m_aoRow + channel < m_diRow)
            {
                // The AO range is shown as its four-digit hex code; for example, 0x30 shows as
                // "0030".
                SetRow(m_aoRow + channel, range.ToString("X4"), value.ToString("0.000"));
            }
        }

        public void RefreshDiValue(int channel, bool value)
        {
            // DI channels have no upper bound here; SetRow drops rows past the end of the list.
            SetRow(m_diRow + channel, "", value ? "ON" : "OFF");
        }

        public void RefreshDoValue(int channel, bool value)
        {
            OnUi(() =>
            {
                if (channel >= 0 && channel < panelDo.Controls.Count)
                {
                    // The flag is raised only around the assignment, so user clicks made
                    // afterwards are published again.
                    m_isRefreshing = true;
                    ((CheckBox)panelDo.Controls[channel]).Checked = value;
                    m_isRefreshing = false;
                }
            });
        }
    }
}
