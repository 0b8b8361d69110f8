/*
 * Shows and edits the settings of one digital I/O channel: operation mode, input delay, reaction
 * to CPU stop, four diagnostic flags, the current DI value and buttons to switch the output. The
 * listener fills the combos with the Init methods and shows device values with the Refresh
 * methods. The panel itself only raises events: every Apply button reports the selected index or
 * the checkbox states at click time, together with the Apply-to-all box. The operation mode
 * decides which controls are enabled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Advantech.AdamForm
{
    /// <summary>
    /// Settings panel of one digital channel: operation mode (DO or DI), diagnostics, input delay,
    /// reaction to CPU stop, the DI value and an output button. Each Apply raises its event with
    /// the chosen item index and whether it goes to every channel.
    /// </summary>
    public class SettingDIO : UserControl, ISettingDIO
    {
        /// <summary>
        /// The i_bApplyAll argument always comes from chkApplyAll at the moment of the click.
        /// </summary>
        public delegate void EventHandler_ApplySetOpModeClick(int modeIndex, bool i_bApplyAll);
        public delegate void EventHandler_ApplyDiagnosticsSettingClick(bool lowVoltage, bool missVoltage, bool shortCircuit, bool wireBreak, bool i_bApplyAll);
        public delegate void EventHandler_ApplySetInputDelayClick(int delayIndex, bool i_bApplyAll);
        public delegate void EventHandler_ApplySetReactionToCpuStopClick(int reactionIndex, bool i_bApplyAll);
        public delegate void EventHandler_ApplySetDoStatusClick(bool doValue);

        public event EventHandler_ApplySetOpModeClick ApplySetOpModeClick;
        public event EventHandler_ApplyDiagnosticsSettingClick ApplyDiagnosticsSettingClick;
        public event EventHandler_ApplySetInputDelayClick ApplySetInputDelayClick;
        public event EventHandler_ApplySetReactionToCpuStopClick ApplySetReactionToCpuStopClick;
        public event EventHandler_ApplySetDoStatusClick ApplySetDoStatusClick;

        /// <summary>
        /// Built once in the constructor and never replaced, so every field is readonly.
        /// </summary>
        private readonly CheckBox chkApplyAll;
        private readonly ComboBox cbxOpMode, cbxInputDelay, cbxReaction;
        private readonly CheckBox chkLowVoltage, chkMissVoltage, chkShortCircuit, chkWireBreak;
        private readonly Label lblDiValue;
        private readonly Button btnDoOn, btnDoOff;

        public SettingDIO()
        {
            chkApplyAll = new CheckBox { Text = "Apply to all channels", Location = new Point(8, 6), AutoSize = true };
            // Running vertical position: each AddCombo moves it down 30, so the combos sit at 32,
            // 62 and 92, the diagnostics at 122 and 146, and after y += 56 the DI row sits at 178,
            // giving a height of 214.
            int y = 32;
            // The handler reads SelectedIndex when Apply is clicked, so it sends -1 when no item
            // is selected.
            cbxOpMode = AddCombo("Operation mode", ref y, (s, e) => ApplySetOpModeClick?.Invoke(cbxOpMode.SelectedIndex, chkApplyAll.Checked));
            cbxInputDelay = AddCombo("Input delay", ref y, (s, e) => ApplySetInputDelayClick?.Invoke(cbxInputDelay.SelectedIndex, chkApplyAll.Checked));
            cbxReaction = AddCombo("Reaction to CPU stop", ref y, (s, e) => ApplySetReactionToCpuStopClick?.Invoke(cbxReaction.SelectedIndex, chkApplyAll.Checked));
            chkLowVoltage = new CheckBox { Text = "Low voltage", Location = new Point(8, y), AutoSize = true };
            chkMissVoltage = new CheckBox { Text = "Missing voltage", Location = new Point(120, y), AutoSize = true };
            chkShortCircuit = new CheckBox { Text = "Short circuit", Location = new Point(8, y + 24), AutoSize = true };
            chkWireBreak = new CheckBox { Text = "Wire break", Location = new Point(120, y + 24), AutoSize = true };
            // One Apply button sends all four diagnostic flags at once.
            Button btnDiag = new Button { Text = "Apply", Location = new Point(300, y), Width = 80 };
            btnDiag.Click += (s, e) => ApplyDiagnosticsSettingClick?.Invoke(chkLowVoltage.Checked, chkMissVoltage.Checked, chkShortCircuit.Checked, chkWireBreak.Checked, chkApplyAll.Checked);
            y += 56;
            lblDiValue = new Label { Text = "DI value: -", Location = new Point(8, y + 4), AutoSize = true };
            btnDoOn = new Button { Text = "DO ON", Location = new Point(150, y), Width = 70 };
            btnDoOff = new Button { Text = "DO OFF", Location = new Point(226, y), Width = 70 };
            btnDoOn.Click += (s, e) => ApplySetDoStatusClick?.Invoke(true);
            btnDoOff.Click += (s, e) => ApplySetDoStatusClick?.Invoke(false);
            // The combos, their labels and their Apply buttons are not listed because AddCombo
            // already added them.
            Controls.AddRange(new Control[] { chkApplyAll, chkLowVoltage, chkMissVoltage, chkShortCircuit, chkWireBreak, btnDiag, lblDiValue, btnDoOn, btnDoOff });
            Size = new Size(400, y + 36);
        }

        /// <summary>
        /// Adds the caption, the combo and its own Apply button on one row, then moves y down 30
        /// through the ref parameter for the next row.
        /// </summary>
        private ComboBox AddCombo(string caption, ref int y, EventHandler onApply)
        {
            Controls.Add(new Label { Text = caption, Location = new Point(8, y + 3), AutoSize = true });
            ComboBox combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(150, y), Width = 140 };
            Button apply = new Button { Text = "Apply", Location = new Point(300, y), Width = 80 };
            apply.Click += onApply;
            Controls.Add(combo);
            Controls.Add(apply);
            y += 30;
            return combo;
        }

        private static void Fill(ComboBox combo, string[] strings)
        {
            // Refilling drops any current selection; call the Refresh methods afterwards.
            combo.Items.Clear();
            combo.Items.AddRange(strings);
        }

        private static void Select(ComboBox combo, int index)
        {
            // An index outside the items, such as 5 with three items, clears the selection instead
            // of letting ComboBox throw.
            combo.SelectedIndex = index >= 0 && index < combo.Items.Count ? index : -1;
        }

        public void InitInputDelayCombo(string[] strings) { Fill(cbxInputDelay, strings); }
        public void InitOperationModeCombo(string[] strings) { Fill(cbxOpMode, strings); }
        public void InitReactionToCpuStopCombo(string[] strings) { Fill(cbxReaction, strings); }

        public void RefreshDiagnosticSetting(bool lowVoltage, bool missVoltage, bool shortCircuit, bool wireBreak, bool supportMissingVolt)
        {
            chkLowVoltage.Checked = lowVoltage;
            chkMissVoltage.Checked = missVoltage;
            // The missing-voltage box still shows the device value but can't be changed when the
            // module lacks the feature.
            chkMissVoltage.Enabled = supportMissingVolt;
            chkShortCircuit.Checked = shortCircuit;
            chkWireBreak.Checked = wireBreak;
        }

        public void RefreshDioOperationMode(int mode)
        {
            Select(cbxOpMode, mode);
            // Index 0 counts as DO: it enables the DO buttons and the CPU-stop reaction. Any other
            // value, such as 1, counts as DI and enables only the input delay.
            bool isDo = mode == 0;
            btnDoOn.Enabled = btnDoOff.Enabled = cbxReaction.Enabled = isDo;
            cbxInputDelay.Enabled = !isDo;
        }

        /// <summary>
        /// Replaces the initial "DI value: -" text.
        /// </summary>
        public void RefreshDiValue(bool diValue) { lblDiValue.Text = "Value: " + (diValue ? "ON" : "OFF"); }
        public void RefreshInputDelay(int delayIndex) { Select(cbxInputDelay, delayIndex); }
        public void RefreshReactionToCpuStop(int reactionIndex) { Select(cbxReaction, reactionIndex); }
    }
}
