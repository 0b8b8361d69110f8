/*
 * Acts as the window for a group firmware upgrade over one serial port, and forwards all decisions
 * to its presenter. On load the presenter first takes the port; the modules under the tree node
 * are then turned into device descriptions and passed to it. The presenter reports back through
 * the view methods, which may run off the UI thread, so each one goes through OnUi. Upgrade
 * gathers the selection by address and checks the file and modules with the presenter. It then
 * locks the controls before starting the upgrade.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Advantech.Adam;

namespace Advantech.AdamForm.FormGroupConfigRS485
{
    /// <summary>
    /// View of the RS-485 group firmware upgrade (FormGroupConfigRS485Presenter): the modules
    /// found under a COM port node, each with a check box, a firmware file and an Upgrade button,
    /// a progress bar and a message line. The modules come from the port node's children (Tag =
    /// address; icon 15/21 = Modbus RTU, 13/19 = ASCII with checksum, else ASCII).
    /// </summary>
    public class FormGroupConfigRS485 : Form, FormGroupConfigRS485IView
    {
        private readonly TreeNode m_comNode;
        private readonly FormGroupConfigRS485Presenter m_presenter;
        /// <summary>
        /// Not readonly because it is passed by ref to Initialize, which may replace it; any
        /// replacement stays inside this form.
        /// </summary>
        private AdamCom m_adamCom;
        /// <summary>
        /// A positive value limits Initialize to that one address; zero or less is passed as -1.
        /// </summary>
        private readonly int m_iSingleAddr;
        private DataGridView gridModule;
        private TextBox txtFile;
        private Button btnUpgrade;
        private ProgressBar progressBar;
        private Label lblMessage;

        public FormGroupConfigRS485(TreeNode comNode, ref AdamCom adamCom, int i_iSingleAddr)
        {
            m_comNode = comNode;
            m_adamCom = adamCom;
            m_iSingleAddr = i_iSingleAddr;
            Text = "Group Configuration - " + (comNode != null ? comNode.Text : "");
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(720, 420);

            gridModule = new DataGridView();
            gridModule.SetBounds(12, 12, 696, 300);
            gridModule.AllowUserToAddRows = false;
            gridModule.RowHeadersVisible = false;
            // Only Select can be edited. The column names are the cell keys used by RowOf,
            // btnUpgrade_Click and the update methods, so renaming a column breaks those lookups.
            gridModule.Columns.Add(new DataGridViewCheckBoxColumn { Name = "Select", HeaderText = "Select", Width = 50 });
            foreach (string column in new[] { "Address", "Module", "Protocol", "Version", "Supported", "Status" })
                gridModule.Columns.Add(new DataGridViewTextBoxColumn { Name = column, HeaderText = column, ReadOnly = true, Width = 105 });
            txtFile = new TextBox();
            txtFile.SetBounds(12, 322, 480, 24);
            Button btnBrowse = new Button();
            btnBrowse.SetBounds(500, 320, 90, 26);
            btnBrowse.Text = "Browse...";
            // Only an OK result changes the path, and no file filter is set.
            btnBrowse.Click += delegate
            {
                using (OpenFileDialog dlg = new OpenFileDialog())
                    if (dlg.ShowDialog() == DialogResult.OK)
                        txtFile.Text = dlg.FileName;
            };
            btnUpgrade = new Button();
            btnUpgrade.SetBounds(598, 320, 110, 26);
            btnUpgrade.Text = "Upgrade";
            btnUpgrade.Click += new EventHandler(btnUpgrade_Click);
            progressBar = new ProgressBar();
            progressBar.SetBounds(12, 356, 696, 18);
            lblMessage = new Label();
            lblMessage.SetBounds(12, 382, 696, 30);
            Controls.AddRange(new Control[] { gridModule, txtFile, btnBrowse, btnUpgrade, progressBar, lblMessage });

            // Created last, so every control exists before the presenter can call back into the
            // view.
            m_presenter = new FormGroupConfigRS485Presenter(this);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // If the port cannot be set up, the message is shown and no module list is built.
            if (!m_presenter.Initialize(ref m_adamCom, m_iSingleAddr > 0 ? m_iSingleAddr : -1))
            {
                ShowMessage(true, "The COM port cannot be used.");
                return;
            }
            List<DeviceInfo> devices = new List<DeviceInfo>();
            if (m_comNode != null)
            {
                foreach (TreeNode node in m_comNode.Nodes)
                {
                    int address;
                    // Children without an integer tag are skipped and never reach the presenter.
                    if (node.Tag == null || !int.TryParse(node.Tag.ToString(), out address))
                        continue;
                    // Icons 17–22 mark an ADAM-5000; anything else is treated as ADAM-4000. For
                    // example, icon 21 gives ADAM-5000 on Modbus RTU, and icon 13 gives ADAM-4000
                    // ASCII with checksum.
                    bool adam5000 = node.ImageIndex >= 17 && node.ImageIndex <= 22;
                    bool modbus = node.ImageIndex == 15 || node.ImageIndex == 21;
                    bool checksum = node.ImageIndex == 13 || node.ImageIndex == 19;
                    DeviceInfo device = new DeviceInfo(adam5000 ? AdamType.Adam5000 : AdamType.Adam4000, modbus ? Adam_Protocol.MODBUS_RTU : Adam_Protocol.ADVANTECH_ASCII, checksum);
                    device.Address = address;
                    devices.Add(device);
                }
            }
            // Called even when the list is empty.
            m_presenter.RefreshDeviceInfo(devices);
        }

        private void btnUpgrade_Click(object sender, EventArgs e)
        {
            // Keyed by address, so if two rows share one, the later row's tick wins.
            Dictionary<int, bool> selected = new Dictionary<int, bool>();
            foreach (DataGridViewRow row in gridModule.Rows)
            {
                int address;
                // Rows whose address text does not parse are left out; an unset Select cell
                // converts to false.
                if (int.TryParse(Convert.ToString(row.Cells["Address"].Value), out address))
                    selected[address] = Convert.ToBoolean(row.Cells["Select"].Value);
            }
            // Clears any earlier message before validation, which may set a new one.
            ShowMessage(false, "");
            if (txtFile.Text.Trim().Length == 0)
            {
                MessageBox.Show("Please select a file to setting!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The check sees only the upper-cased file name (for example "C:\fw\a.bin" gives
            // "A.BIN"), while the upgrade gets the full trimmed path.
            if (!m_presenter.CheckSelectedModulesValid(selected, System.IO.Path.GetFileName(txtFile.Text.Trim()).ToUpperInvariant()))
                return;
            // The controls stay locked until SetUIStatus is called with another status.
            SetUIStatus(UIStatus.Upgrading);
            m_presenter.ApplyGroupFwUpgrade(selected, txtFile.Text.Trim());
        }

        private void OnUi(MethodInvoker action)
        {
            // Calls that arrive after the form is disposed are dropped silently.
            if (IsDisposed)
                return;
            // BeginInvoke queues the action on the UI thread and returns without waiting.
            if (InvokeRequired)
                BeginInvoke(action);
            else
                action();
        }

        /// <summary>
        /// Compares address text, for example value 5 against "5"; returns the first match, or null
        /// if none matches.
        /// </summary>
        private DataGridViewRow RowOf(int address)
        {
            foreach (DataGridViewRow row in gridModule.Rows)
                if (Convert.ToString(row.Cells["Address"].Value) == address.ToString())
                    return row;
            return null;
        }

        public void ShowMessage(bool is_error, string msg)
        {
            OnUi(delegate { lblMessage.ForeColor = is_error ? Color.Red : SystemColors.ControlText; lblMessage.Text = msg; });
        }

        public void SetUIStatus(UIStatus ui_status)
        {
            OnUi(delegate
            {
                // Every status except Upgrading re-enables the grid, file box and button.
                bool editable = ui_status != UIStatus.Upgrading;
                gridModule.Enabled = editable;
                btnUpgrade.Enabled = editable;
                txtFile.Enabled = editable;
            });
        }

        public void AddModuleDataItem(DataGridRow row_data)
        {
            // The argument order must follow the grid's column order: Select, Address, Module,
            // Protocol, Version, Supported, Status.
            OnUi(delegate { gridModule.Rows.Add(row_data.Select, row_data.Address, row_data.Module, row_data.Protocol, row_data.Version, row_data.Supported, row_data.Status); });
        }

        public void RefreshModuleList(List<DataGridRow> row_data_list)
        {
            OnUi(delegate
            {
                // Replaces every row, so ticks the user made are lost.
                gridModule.Rows.Clear();
                foreach (DataGridRow row in row_data_list)
                    gridModule.Rows.Add(row.Select, row.Address, row.Module, row.Protocol, row.Version, row.Supported, row.Status);
            });
        }

        public void UpdateDeviceName(int address, string name)
        {
            // An address with no row is ignored.
            OnUi(delegate { DataGridViewRow row = RowOf(address); if (row != null) row.Cells["Module"].Value = name; });
        }

        public void UpdateDeviceStatus(int address, string status)
        {
            OnUi(delegate { DataGridViewRow row = RowOf(address); if (row != null) row.Cells["Status"].Value = status; });
        }

        public void UpdateProgressPercentage(int max, int value)
        {
            // The maximum is set before the value so the value fits the new range. For example,
            // max 0 becomes 1, and value 150 with max 100 becomes 100.
            OnUi(delegate { progressBar.Maximum = Math.Max(1, max); progressBar.Value = Math.Max(0, Math.Min(progressBar.Maximum, value)); });
        }
    }
}
