/*
 * Shows one row per sub-device, choosing for each row the cell type that fits how that device's
 * mapping is edited, and keeps the passed list so that row i always stands for m_devices[i]. A
 * Slots click goes out with the sub-device id, and the result comes back through UpdatePdoMapping.
 * Update copies every mapping cell back into the list objects and hands the whole list to
 * UpdateEniSettingEvent; results are shown through ShowMessage.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Advantech.AmaxForm.ConfigPages.PdoAssignmentSetting
{
    /// <summary>
    /// Lists the sub-devices with their process-data assignment: a choice of the predefined
    /// options, the slots dialog for modular devices, or the PDO index list as text. Update hands
    /// the edited list to the presenter, which writes the ENI setting to the device.
    /// </summary>
    public class PdoAssignmentView : UserControl, IPdoAssignmentView
    {
        public delegate bool EventHandler_UpdateEniSetting(List<DevicePdoAssignment> devicePdoAssignmentList);
        public delegate void EventHandler_SlotsButtonClick(int subDeviceId);

        public event EventHandler_UpdateEniSetting UpdateEniSettingEvent;
        public event EventHandler_SlotsButtonClick SlotsButtonClickEvent;

        private const int ColName = 0, ColMapping = 1, ColSlots = 2;
        private readonly DataGridView gridDevices = new DataGridView();
        private readonly Label lblMessage = new Label();
        /// <summary>
        /// This is the list object passed to InitView, not a copy, so Update writes straight into
        /// the caller's objects.
        /// </summary>
        private List<DevicePdoAssignment> m_devices = new List<DevicePdoAssignment>();

        public PdoAssignmentView()
        {
            Dock = DockStyle.Fill;
            gridDevices.Dock = DockStyle.Fill;
            gridDevices.AllowUserToAddRows = false;
            gridDevices.RowHeadersVisible = false;
            gridDevices.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            gridDevices.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Device", ReadOnly = true });
            gridDevices.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "PDO Assignment", FillWeight = 200 });
            gridDevices.Columns.Add(new DataGridViewButtonColumn { HeaderText = "Slots", FillWeight = 50 });
            gridDevices.CellContentClick += gridDevices_CellContentClick;

            var panelButtons = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 36 };
            var btnUpdate = new Button { Text = "Update", AutoSize = true };
            btnUpdate.Click += btnUpdate_Click;
            panelButtons.Controls.Add(btnUpdate);
            lblMessage.Dock = DockStyle.Bottom;

            Controls.Add(gridDevices);
            Controls.Add(panelButtons);
            Controls.Add(lblMessage);
        }

        public void InitView(List<DevicePdoAssignment> devicePdoAssignmentList)
        {
            m_devices = devicePdoAssignmentList;
            gridDevices.Rows.Clear();
            foreach (DevicePdoAssignment device in devicePdoAssignmentList)
            {
                int row = gridDevices.Rows.Add();
                gridDevices[ColName, row].Value = device.DeviceName;
                // Options are used only when the device both supports them and provides them;
                // otherwise the row falls through to the slots case or the plain-text case.
                if (device.IsSupportedPreDefine && device.PreDefineOption != null)
                {
                    var cell = new DataGridViewComboBoxCell();
                    cell.Items.AddRange(device.PreDefineOption);
                    // A combo cell rejects any value that is missing from its items, so the
                    // current mapping is added when it is not among the options.
                    if (device.CurrentMapping != null && !cell.Items.Contains(device.CurrentMapping))
                        cell.Items.Add(device.CurrentMapping);
                    gridDevices[ColMapping, row] = cell;
                }
                else if (device.IsSupportedSlots)
                {
                    // The mapping of a slot device without options changes only through the Slots
                    // dialog and UpdatePdoMapping.
                    gridDevices[ColMapping, row].ReadOnly = true;
                }
                gridDevices[ColMapping, row].Value = device.CurrentMapping;
                // Rows without slots get their button cell replaced by an empty text cell, so no
                // button shows.
                if (device.IsSupportedSlots)
                    gridDevices[ColSlots, row].Value = "Slots...";
                else
                    gridDevices[ColSlots, row] = new DataGridViewTextBoxCell { Value = "" };
            }
        }

        private void gridDevices_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks, other columns and rows beyond the stored list are ignored.
            if (e.RowIndex < 0 || e.ColumnIndex != ColSlots || e.RowIndex >= m_devices.Count)
                return;
            if (m_devices[e.RowIndex].IsSupportedSlots && SlotsButtonClickEvent != null)
                SlotsButtonClickEvent(m_devices[e.RowIndex].SubDeviceId);
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            // Commits any edit still open in a cell; without it, the last typed text would not be
            // read.
            gridDevices.EndEdit();
            for (int i = 0; i < m_devices.Count; i++)
                m_devices[i].CurrentMapping = Convert.ToString(gridDevices[ColMapping, i].Value);
            if (UpdateEniSettingEvent != null)
                UpdateEniSettingEvent(m_devices);
        }

        public void ShowMessage(string msg, bool isError)
        {
            lblMessage.ForeColor = isError ? Color.Red : SystemColors.ControlText;
            lblMessage.Text = msg;
        }

        public void UpdatePdoMapping(int subDeviceId, string currentPdoMapping)
        {
            // An unknown id is ignored; otherwise the model and the cell get the same text.
            int index = m_devices.FindIndex(d => d.SubDeviceId == subDeviceId);
            if (index < 0)
                return;
            m_devices[index].CurrentMapping = currentPdoMapping;
            gridDevices[ColMapping, index].Value = currentPdoMapping;
        }
    }
}
