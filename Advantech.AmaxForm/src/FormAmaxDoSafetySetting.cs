/*
 * Lists each DO channel with an enable box and an on/off safety value box, and on Apply sends new
 * arrays of both, plus the "Apply to module" choice, to ApplySafetyValueClick. When the caller
 * passes false for bApplyToModuleFsvEnabled the box is hidden and the flag sent is always false,
 * even if it was ticked. The form stays open after Apply, and IsModified records that Apply was
 * pressed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Advantech.AmaxForm
{
    /// <summary>
    /// Edits the safety (fail-safe) value and its enable flag of each DO channel of one module.
    /// Apply raises ApplySafetyValueClick with copies of the edited arrays; the "apply to module"
    /// box is offered only when the caller allows writing to the module directly.
    /// </summary>
    public class FormAmaxDoSafetySetting : Form
    {
        public delegate void EventHandler_ApplySafetyValueClick(int subDeviceId, bool[] bVal, bool[] bEnable, bool bApplyToModuleFsv);
        public event EventHandler_ApplySafetyValueClick ApplySafetyValueClick;

        private readonly int m_subDeviceId;
        private readonly int m_channelCount;
        private readonly DataGridView gridSafety = new DataGridView();
        private readonly CheckBox chbxApplyToModule = new CheckBox();

        /// <summary>True once Apply has been pressed.</summary>
        public bool IsModified { get; private set; }

        /// <summary>
        /// bVal and bEnable must have at least channelCount entries; entry i fills row DOi.
        /// </summary>
        public FormAmaxDoSafetySetting(int subDeviceId, int channelCount, bool[] bVal, bool[] bEnable, bool bApplyToModuleFsvEnabled)
        {
            m_subDeviceId = subDeviceId;
            m_channelCount = channelCount;
            Text = "DO Safety Value Setting";
            Size = new Size(360, 400);
            StartPosition = FormStartPosition.CenterParent;

            gridSafety.Dock = DockStyle.Fill;
            gridSafety.AllowUserToAddRows = false;
            gridSafety.RowHeadersVisible = false;
            gridSafety.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            gridSafety.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Channel", ReadOnly = true });
            gridSafety.Columns.Add(new DataGridViewCheckBoxColumn { HeaderText = "Enable" });
            gridSafety.Columns.Add(new DataGridViewCheckBoxColumn { HeaderText = "Safety Value (On)" });
            for (int i = 0; i < channelCount; i++)
                gridSafety.Rows.Add("DO" + i, bEnable[i], bVal[i]);

            var panelButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 40 };
            var btnClose = new Button { Text = "Close" };
            btnClose.Click += (s, e) => Close();
            var btnApply = new Button { Text = "Apply" };
            btnApply.Click += btnApply_Click;
            chbxApplyToModule.Text = "Apply to module";
            chbxApplyToModule.AutoSize = true;
            // Hidden rather than removed, so Apply checks Visible as well as Checked.
            chbxApplyToModule.Visible = bApplyToModuleFsvEnabled;
            panelButtons.Controls.Add(btnClose);
            panelButtons.Controls.Add(btnApply);
            panelButtons.Controls.Add(chbxApplyToModule);

            Controls.Add(gridSafety);
            Controls.Add(panelButtons);
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            // Commits a checkbox edit still in progress so its value is read below.
            gridSafety.EndEdit();
            // New arrays are built from the grid, so the arrays given to the constructor are left
            // unchanged.
            bool[] bVal = new bool[m_channelCount];
            bool[] bEnable = new bool[m_channelCount];
            for (int i = 0; i < m_channelCount; i++)
            {
                // Column 1 is Enable and column 2 the safety value; an empty cell converts to
                // false.
                bEnable[i] = Convert.ToBoolean(gridSafety.Rows[i].Cells[1].Value);
                bVal[i] = Convert.ToBoolean(gridSafety.Rows[i].Cells[2].Value);
            }
            // Set even when no handler is attached.
            IsModified = true;
            if (ApplySafetyValueClick != null)
                ApplySafetyValueClick(m_subDeviceId, bVal, bEnable, chbxApplyToModule.Visible && chbxApplyToModule.Checked);
        }
    }
}
