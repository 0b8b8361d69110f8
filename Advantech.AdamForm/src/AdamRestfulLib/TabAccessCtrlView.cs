/*
 * Shows and edits the device's access-control allow list in a fixed grid of eight rows, each with
 * an enable checkbox and one address. RefreshSetting caches the configuration object, and
 * ShowEntries copies it into the grid, taking the IP or the MAC address set according to the mode
 * combo box. Changing the mode redraws the rows from that cache. The three buttons raise events
 * for the presenter: one applies the mode, one sends the rows one by one, and one asks for a fresh
 * read that ends in RefreshSetting.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Advantech.AdamForm.AdamRestfulLib
{
    /// <summary>
    /// Access control tab of the secure-mode window: the filter mode (IP or MAC) and eight
    /// allow-list rows, each with an enable box and an address.
    /// </summary>
    public class TabAccessCtrlView : UserControl, ITabAccessCtrlView
    {
        /// <summary>
        /// Grid row count. The apply loop and ShowEntries both index rows 0 to 7, matching the
        /// eight EN, IP and MAC fields read from the config.
        /// </summary>
        private const int EntryCount = 8;

        public event EventHandler_TabAccessCtrl_ApplySecurityMode ApplySecurityMode;
        public event EventHandler_TabAccessCtrl_ApplySecuritySetting ApplySecuritySetting;
        public event EventHandler_TabAccessCtrl_TriggerRefreshSetting TriggerRefreshSetting;

        private ComboBox cbxMode;
        private Button btnApplyMode;
        private DataGridView dgvSecurity;
        private Button btnApplyIpMac;
        private Button btnRefresh;
        private JsonAccessCtrlCfg m_cfg;

        public TabAccessCtrlView()
        {
            cbxMode = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(12, 12), Width = 120 };
            cbxMode.Items.Add("IP");
            cbxMode.Items.Add("MAC");
            // Switching mode redraws every row from the cached config, so edits in the grid that
            // were not applied are overwritten.
            cbxMode.SelectedIndexChanged += (s, e) => ShowEntries();
            btnApplyMode = new Button { Text = "Apply mode", Location = new Point(140, 11), Width = 90 };
            btnApplyMode.Click += (s, e) => ApplySecurityMode?.Invoke(ControlledMode);

            dgvSecurity = new DataGridView
            {
                Location = new Point(12, 44),
                Size = new Size(360, 220),
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
            };
            dgvSecurity.Columns.Add(new DataGridViewCheckBoxColumn { HeaderText = "Enable", Width = 60 });
            dgvSecurity.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "IP / MAC", Width = 280 });
            for (int i = 0; i < EntryCount; i++)
            {
                // Every row starts unchecked with an empty address, so all eight rows exist before
                // any config arrives and row indexing in the other methods is always valid.
                dgvSecurity.Rows.Add(false, "");
            }

            btnApplyIpMac = new Button { Text = "Apply", Location = new Point(12, 272), Width = 90 };
            btnApplyIpMac.Click += btnApplyIpMac_Click;
            btnRefresh = new Button { Text = "Refresh", Location = new Point(110, 272), Width = 90 };
            btnRefresh.Click += (s, e) => TriggerRefreshSetting?.Invoke();

            Controls.AddRange(new Control[] { cbxMode, btnApplyMode, dgvSecurity, btnApplyIpMac, btnRefresh });
            Dock = DockStyle.Fill;
        }

        private void btnApplyIpMac_Click(object sender, EventArgs e)
        {
            // Commits a cell that is still being edited, so a just-typed address or a just-ticked
            // box is the value read below.
            dgvSecurity.EndEdit();
            if (ApplySecuritySetting == null)
            {
                return;
            }
            for (int i = 0; i < EntryCount; i++)
            {
                // Rows are sent in order, one call per row. A false return stops the loop, so the
                // rows after a failed one are not sent.
                if (!ApplySecuritySetting(ControlledMode, i, GetSecrityEnableState(i), GetSecrityColumnValue(i, 1)))
                {
                    break;
                }
            }
        }

        public int ControlledMode
        {
            // With nothing selected the index is -1, which is reported as 0, the IP mode.
            get { return cbxMode.SelectedIndex < 0 ? 0 : cbxMode.SelectedIndex; }
            // Only 0 and 1 are valid because the list holds two items. Setting the value fires
            // SelectedIndexChanged, which redraws the rows.
            set { cbxMode.SelectedIndex = value; }
        }

        public bool ApplyAccessCtrlModeEnabled { set { btnApplyMode.Enabled = value; cbxMode.Enabled = value; } }

        public bool ApplyIpMacEnabled { set { btnApplyIpMac.Enabled = value; } }

        public string GetSecrityColumnValue(int rowIndex, int columnIndex)
        {
            object value = dgvSecurity.Rows[rowIndex].Cells[columnIndex].Value;
            return value == null ? "" : value.ToString();
        }

        public bool GetSecrityEnableState(int index)
        {
            object value = dgvSecurity.Rows[index].Cells[0].Value;
            // Anything other than a boxed true, including null, counts as disabled.
            return value is bool && (bool)value;
        }

        public void RefreshSetting(object accessCtrlJsonFormat)
        {
            // A null argument clears the cache, and ShowEntries then leaves the grid as it is. An
            // object of any type other than JsonAccessCtrlCfg makes the cast throw.
            m_cfg = (JsonAccessCtrlCfg)accessCtrlJsonFormat;
            ShowEntries();
        }

        private void ShowEntries()
        {
            if (m_cfg == null)
            {
                return;
            }
            int[] en = { m_cfg.EN0, m_cfg.EN1, m_cfg.EN2, m_cfg.EN3, m_cfg.EN4, m_cfg.EN5, m_cfg.EN6, m_cfg.EN7 };
            string[] ip = { m_cfg.IP0, m_cfg.IP1, m_cfg.IP2, m_cfg.IP3, m_cfg.IP4, m_cfg.IP5, m_cfg.IP6, m_cfg.IP7 };
            string[] mac = { m_cfg.MAC0, m_cfg.MAC1, m_cfg.MAC2, m_cfg.MAC3, m_cfg.MAC4, m_cfg.MAC5, m_cfg.MAC6, m_cfg.MAC7 };
            for (int i = 0; i < EntryCount; i++)
            {
                // Only an EN value of 1 ticks the box. A value of 0, or any other number, leaves
                // it clear.
                dgvSecurity.Rows[i].Cells[0].Value = en[i] == 1;
                dgvSecurity.Rows[i].Cells[1].Value = (ControlledMode == 0) ? ip[i] : mac[i];
            }
        }

        public void ShowMessage(bool isError, string message)
        {
            MessageBox.Show(message, isError ? "Error" : "Information", MessageBoxButtons.OK,
                isError ? MessageBoxIcon.Error : MessageBoxIcon.Information);
        }
    }
}
