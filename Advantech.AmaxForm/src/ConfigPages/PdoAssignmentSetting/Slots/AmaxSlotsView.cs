/*
 * Shows one grid row per slot with a drop-down of the module names its module classes offer plus a
 * "(none)" entry, and writes each pick straight back into the matching SlotInfo, re-deriving its
 * ident. InitModuleTable must run before InitSlotTable, because the slot rows cast column 1 to a
 * combo box cell. m_slotInfos is shared between the fill and the change handler, which map grid
 * row i to list entry i. Apply commits any open edit, then lets the ApplyClickEvent subscriber
 * decide whether the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Advantech.AmaxForm.ConfigPages.PdoAssignmentSetting.Slots
{
    /// <summary>
    /// Dialog listing the slots of a modular sub-device, each with a choice of the modules its
    /// classes offer (or none). Apply asks the presenter to take the choices and closes when it
    /// accepts them.
    /// </summary>
    public class AmaxSlotsView : Form, IAmaxSlotsView
    {
        /// <summary>
        /// Returns whether the edited slots are accepted; false keeps the dialog open.
        /// </summary>
        public delegate bool EventHandler_ApplyClick();
        public event EventHandler_ApplyClick ApplyClickEvent;

        /// <summary>
        /// Marker shown for an empty slot; it is stored back as an empty Module string, never as
        /// this text.
        /// </summary>
        private const string NoModule = "(none)";
        private readonly DataGridView gridSlots = new DataGridView();
        /// <summary>
        /// Holds the same list object the caller passes to InitSlotTable, so a pick in the grid
        /// changes the caller's SlotInfo entries directly.
        /// </summary>
        private List<SlotInfo> m_slotInfos = new List<SlotInfo>();

        public AmaxSlotsView(string title, string remarks)
        {
            Text = title;
            Size = new Size(600, 420);
            StartPosition = FormStartPosition.CenterParent;

            gridSlots.Dock = DockStyle.Fill;
            gridSlots.AllowUserToAddRows = false;
            gridSlots.RowHeadersVisible = false;
            gridSlots.EditMode = DataGridViewEditMode.EditOnEnter;
            gridSlots.CellValueChanged += gridSlots_CellValueChanged;
            // Commits a combo box pick at once, so CellValueChanged fires when the item is chosen
            // rather than only when the cell loses focus.
            gridSlots.CurrentCellDirtyStateChanged += (s, e) => gridSlots.CommitEdit(DataGridViewDataErrorContexts.Commit);

            // A zero height hides the label when there are no remarks.
            var lblRemarks = new Label { Text = remarks, Dock = DockStyle.Top, ForeColor = Color.Red, AutoSize = false, Height = string.IsNullOrEmpty(remarks) ? 0 : 40 };
            var panelButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 40 };
            var btnCancel = new Button { Text = "Cancel" };
            btnCancel.Click += (s, e) => Close();
            var btnApply = new Button { Text = "Apply" };
            btnApply.Click += btnApply_Click;
            panelButtons.Controls.Add(btnCancel);
            // With right-to-left flow the first button added sits rightmost, so Cancel ends up to
            // the right of Apply.
            panelButtons.Controls.Add(btnApply);

            // The Fill grid is added first so it is docked last and takes only the space the top
            // label and bottom panel leave.
            Controls.Add(gridSlots);
            Controls.Add(lblRemarks);
            Controls.Add(panelButtons);
        }

        public void InitModuleTable()
        {
            gridSlots.Columns.Clear();
            gridSlots.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Slot", ReadOnly = true, Width = 120 });
            gridSlots.Columns.Add(new DataGridViewComboBoxColumn { HeaderText = "Module", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
            gridSlots.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Ident", ReadOnly = true, Width = 100 });
        }

        /// <summary>
        /// Replaces the rows and the shared slot list; row order matches list order, which the
        /// change handler relies on.
        /// </summary>
        public void InitSlotTable(List<SlotInfo> slotInfos)
        {
            m_slotInfos = slotInfos;
            gridSlots.Rows.Clear();
            foreach (SlotInfo slot in slotInfos)
            {
                int row = gridSlots.Rows.Add();
                gridSlots[0, row].Value = slot.SlotName;
                var cell = (DataGridViewComboBoxCell)gridSlots[1, row];
                // Every slot can be left empty, so "(none)" is always the first choice.
                cell.Items.Add(NoModule);
                if (slot.ModuleClassInfo != null)
                {
                    foreach (ModuleClassInfo moduleClass in slot.ModuleClassInfo)
                    {
                        if (moduleClass.ModuleInfos == null)
                            continue;
                        foreach (ModuleInfo module in moduleClass.ModuleInfos)
                        {
                            // A module name offered by several classes is listed once.
                            if (!cell.Items.Contains(module.ModuleName))
                                cell.Items.Add(module.ModuleName);
                        }
                    }
                }
                // An empty or null Module shows as "(none)"; a stored name that no class offers is
                // still added, because a combo box cell's value must be one of its items.
                string name = string.IsNullOrEmpty(slot.Module) ? NoModule : slot.Module;
                if (!cell.Items.Contains(name))
                    cell.Items.Add(name);
                // Setting the value raises CellValueChanged, and since m_slotInfos already holds
                // this list the handler re-derives ModuleIdent for this row; e.g. a stored name no
                // class offers leaves the ident empty.
                cell.Value = name;
                gridSlots[2, row].Value = slot.ModuleIdent;
            }
        }

        private void gridSlots_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Ignores header changes, the read-only Slot and Ident columns (including the write at
            // the end of this handler) and rows beyond the slot list.
            if (e.RowIndex < 0 || e.ColumnIndex != 1 || e.RowIndex >= m_slotInfos.Count)
                return;
            SlotInfo slot = m_slotInfos[e.RowIndex];
            string name = Convert.ToString(gridSlots[1, e.RowIndex].Value);
            // Choosing "(none)" stores an empty name and leaves the ident empty.
            slot.Module = name == NoModule ? "" : name;
            slot.ModuleIdent = "";
            if (slot.ModuleClassInfo != null && name != NoModule)
            {
                // The first class, in list order, that has a module of this name supplies the
                // ident; if none has it, the ident stays empty.
                foreach (ModuleClassInfo moduleClass in slot.ModuleClassInfo)
                {
                    ModuleInfo module = moduleClass.ModuleInfos == null ? null : Array.Find(moduleClass.ModuleInfos, m => m.ModuleName == name);
                    if (module != null)
                    {
                        slot.ModuleIdent = module.ModuleIdent;
                        break;
                    }
                }
            }
            gridSlots[2, e.RowIndex].Value = slot.ModuleIdent;
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            // Commits a pending edit so the slot list is current before the subscriber checks it.
            gridSlots.EndEdit();
            // With no subscriber the dialog just closes; with several, only the last one's result
            // counts, as for any multicast delegate.
            if (ApplyClickEvent == null || ApplyClickEvent())
                Close();
        }

        public void showMessageBox(string message)
        {
            MessageBox.Show(message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
}
