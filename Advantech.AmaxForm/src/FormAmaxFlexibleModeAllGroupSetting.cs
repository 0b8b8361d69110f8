/*
 * Shows one row per group with an unticked Update box, the group number and its state text, and on
 * Apply reports which rows were ticked as a bool array in the same order as the list passed in.
 * The dialog always closes after Apply, whether or not a handler is attached.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Advantech.AmaxForm
{
    /// <summary>
    /// Lists every group with its flexible mode state; the groups ticked when Apply is pressed
    /// are passed to ApplyFlexibleModeSettingClick, one flag per listed group in list order.
    /// </summary>
    public class FormAmaxFlexibleModeAllGroupSetting : Form
    {
        public delegate void EventHandler_ApplyFlexibleModeSettingClick(bool[] bUpdate);
        public event EventHandler_ApplyFlexibleModeSettingClick ApplyFlexibleModeSettingClick;

        private readonly DataGridView gridGroups = new DataGridView();

        public FormAmaxFlexibleModeAllGroupSetting(List<Tuple<int, string>> groupStates)
        {
            Text = "Flexible Mode Setting of All Groups";
            Size = new Size(400, 360);
            StartPosition = FormStartPosition.CenterParent;

            gridGroups.Dock = DockStyle.Fill;
            gridGroups.AllowUserToAddRows = false;
            gridGroups.RowHeadersVisible = false;
            gridGroups.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            gridGroups.Columns.Add(new DataGridViewCheckBoxColumn { HeaderText = "Update" });
            gridGroups.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Group", ReadOnly = true });
            gridGroups.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "State", ReadOnly = true });
            // Item1 is shown as the group and Item2 as its state; every Update box starts
            // unticked.
            foreach (Tuple<int, string> group in groupStates)
                gridGroups.Rows.Add(false, group.Item1, group.Item2);

            var panelButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 40 };
            var btnClose = new Button { Text = "Close" };
            btnClose.Click += (s, e) => Close();
            var btnApply = new Button { Text = "Apply" };
            btnApply.Click += btnApply_Click;
            panelButtons.Controls.Add(btnClose);
            panelButtons.Controls.Add(btnApply);

            Controls.Add(gridGroups);
            Controls.Add(panelButtons);
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            // Commits a box still being edited so a last click is counted.
            gridGroups.EndEdit();
            // One flag per row; e.g. three groups with only the second ticked give {false, true,
            // false}.
            bool[] bUpdate = new bool[gridGroups.Rows.Count];
            for (int i = 0; i < bUpdate.Length; i++)
                bUpdate[i] = Convert.ToBoolean(gridGroups.Rows[i].Cells[0].Value);
            if (ApplyFlexibleModeSettingClick != null)
                ApplyFlexibleModeSettingClick(bUpdate);
            Close();
        }
    }
}
