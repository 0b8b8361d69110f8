/*
 * Builds in code a fixed-layout WinForms panel for one channel's settings. Each Apply, Output or
 * calibration button reads its control and raises a typed event, and the subscribers do the device
 * writes. The combos and diagnostic checkboxes stay empty until the Init methods fill them from
 * enum types. The Refresh methods then push device state back in by numeric value, so each Init
 * must run before its Refresh, or nothing gets selected. RefreshAioOperationMode stores the mode,
 * which enables only the rows that mode uses and decides which range event the shared Range button
 * raises.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Advantech.AdamForm.Adam200.Adam217PN
{
    /// <summary>
    /// Settings panel of one ADAM-217PN channel: operation mode, diagnostics, range, AI frequency
    /// suppression, AO fail-safe and output value, and the calibration buttons. Each Apply raises
    /// its event with the chosen value and whether it goes to every channel.
    /// </summary>
    public class SettingAIO : UserControl, ISettingAIO
    {
        /// <summary>
        /// Each Apply delegate carries the chosen number and the apply-all checkbox state; when no
        /// combo item is selected the number is -1, from SelectedValue.
        /// </summary>
        public delegate void EventHandler_ApplySetOpModeClick(int mode, bool i_bApplyAll);
        public delegate void EventHandler_ApplyDiagnosticsSettingClick(int diagnosticsSetting, bool i_bApplyAll);
        public delegate void EventHandler_ApplyAiRangeTypeClick(int rangeType, bool i_bApplyAll);
        public delegate void EventHandler_ApplyAoRangeTypeClick(int rangeType, bool i_bApplyAll);
        public delegate void EventHandler_ApplyAiFreqSuppressionClick(int frequency_suppression, bool i_bApplyAll);
        public delegate void EventHandler_ApplyAoFailSafeModeClick(int fail_safe_mode, bool i_bApplyAll);
        public delegate void EventHandler_ApplyAoSetAsSafetyClick(int output_value, bool i_bApplyAll);
        public delegate void EventHandler_ApplyAoOutputValue(int output_value, bool i_bApplyAll);
        /// <summary>
        /// The calibration delegates carry only a type code with no apply-all flag: the buttons
        /// pass 1 for zero and 2 for span.
        /// </summary>
        public delegate void EventHandler_ApplyAiCalibrationClick(int type);
        public delegate void EventHandler_ApplyAoCalibrationClick(int type);

        public event EventHandler_ApplySetOpModeClick ApplySetOpModeClick;
        public event EventHandler_ApplyDiagnosticsSettingClick ApplyDiagnosticsSettingClick;
        public event EventHandler_ApplyAiRangeTypeClick ApplyAiRangeTypeClick;
        public event EventHandler_ApplyAoRangeTypeClick ApplyAoRangeTypeClick;
        public event EventHandler_ApplyAiFreqSuppressionClick ApplyAiFreqSuppressionClick;
        public event EventHandler_ApplyAoFailSafeModeClick ApplyAoFailSafeModeClick;
        public event EventHandler_ApplyAoSetAsSafetyClick ApplyAoSetAsSafetyClick;
        public event EventHandler_ApplyAoOutputValue ApplyAoOutputValue;
        public event EventHandler_ApplyAiCalibrationClick ApplyAiCalibrationClick;
        public event EventHandler_ApplyAoCalibrationClick ApplyAoCalibrationClick;

        /// <summary>
        /// A combo item: the enum's numeric value shown with its Description text.
        /// </summary>
        private class EnumItem
        {
            /// <summary>
            /// Holds the enum member converted to int, so the events and SelectValue's matching
            /// work on plain numbers rather than on enum types.
            /// </summary>
            public int Value;
            public string Text;
            /// <summary>
            /// The ComboBox draws items through ToString, so the Description text is what the user
            /// sees.
            /// </summary>
            public override string ToString() { return Text; }
        }

        private Label lblChannel;
        private CheckBox chkApplyAll;
        private ComboBox cbxOpMode, cbxRange, cbxFreq, cbxFsm;
        private FlowLayoutPanel pnlDiag;
        /// <summary>
        /// Rebuilt by InitDiagnosticCheckBox and read back as a bit mask by GetDiagnosticMask.
        /// </summary>
        private readonly Dictionary<Diagnostic, CheckBox> m_diagBoxes = new Dictionary<Diagnostic, CheckBox>();
        private TextBox txtFsv;
        private NumericUpDown numAoRaw;
        private Button btnOpMode, btnDiag, btnRange, btnFreq, btnFsm, btnSetAsSafety, btnOutput;
        private Button btnAiZero, btnAiSpan, btnAoZero, btnAoSpan;
        /// <summary>
        /// Set only by RefreshAioOperationMode and RefreshAIORangeComboBox and 0 before either
        /// runs; only equality with AoMode changes which event the Range button raises.
        /// </summary>
        private int m_mode;

        public SettingAIO()
        {
            // y is the top of the next row: AddCombo adds 30 per row and the diagnostics panel
            // takes 96, and the final y sizes the control.
            int y = 8;
            lblChannel = new Label { Location = new Point(8, y), AutoSize = true };
            chkApplyAll = new CheckBox { Text = "Apply to all channels", Location = new Point(150, y - 2), AutoSize = true };
            y += 26;
            // The lambda reads cbxOpMode at click time, after the assignment has finished, so it
            // can refer to the field that this line is still assigning.
            cbxOpMode = AddCombo("Operation mode", ref y, out btnOpMode, (s, e) => ApplySetOpModeClick?.Invoke(SelectedValue(cbxOpMode), chkApplyAll.Checked));
            pnlDiag = new FlowLayoutPanel { Location = new Point(8, y), Size = new Size(330, 90), FlowDirection = FlowDirection.TopDown, AutoScroll = true };
            btnDiag = MakeButton("Apply", 344, y, (s, e) => ApplyDiagnosticsSettingClick?.Invoke(GetDiagnosticMask(), chkApplyAll.Checked));
            y += 96;
            // the calibration buttons stand right of the range and output rows, where the panel shows them
            btnAiZero = MakeButton("AI zero cal.", 440, y, (s, e) => ApplyAiCalibrationClick?.Invoke(1));
            btnAiSpan = MakeButton("AI span cal.", 532, y, (s, e) => ApplyAiCalibrationClick?.Invoke(2));
            // One combo and one button serve both AI and AO ranges; m_mode is checked at click
            // time, so the value goes to the AO event only while the stored mode is AoMode.
            cbxRange = AddCombo("Range", ref y, out btnRange, (s, e) =>
            {
                if (m_mode == (int)AioOperationMode.AoMode)
                    ApplyAoRangeTypeClick?.Invoke(SelectedValue(cbxRange), chkApplyAll.Checked);
                else
                    ApplyAiRangeTypeClick?.Invoke(SelectedValue(cbxRange), chkApplyAll.Checked);
            });
            cbxFreq = AddCombo("Frequency suppression", ref y, out btnFreq, (s, e) => ApplyAiFreqSuppressionClick?.Invoke(SelectedValue(cbxFreq), chkApplyAll.Checked));
            cbxFsm = AddCombo("Fail-safe mode", ref y, out btnFsm, (s, e) => ApplyAoFailSafeModeClick?.Invoke(SelectedValue(cbxFsm), chkApplyAll.Checked));
            // These two rows are built by hand rather than through AddCombo because they hold a
            // text box and a numeric box.
            Controls.Add(new Label { Text = "Fail-safe value", Location = new Point(8, y + 3), AutoSize = true });
            txtFsv = new TextBox { Location = new Point(150, y), Width = 188, ReadOnly = true };
            // Sends the raw value in numAoRaw, not the read-only txtFsv; txtFsv only shows the
            // string that RefreshAOFailSafeMode passes in.
            btnSetAsSafety = MakeButton("Set as safety", 344, y, (s, e) => ApplyAoSetAsSafetyClick?.Invoke((int)numAoRaw.Value, chkApplyAll.Checked));
            y += 30;
            Controls.Add(new Label { Text = "AO output (raw)", Location = new Point(8, y + 3), AutoSize = true });
            // 0 to 65535 is the span of an unsigned 16-bit raw value; RefreshAORawValue clamps
            // into this range.
            numAoRaw = new NumericUpDown { Location = new Point(150, y), Width = 188, Minimum = 0, Maximum = 65535 };
            btnOutput = MakeButton("Output", 344, y, (s, e) => ApplyAoOutputValue?.Invoke((int)numAoRaw.Value, chkApplyAll.Checked));
            btnAoZero = MakeButton("AO zero cal.", 440, y, (s, e) => ApplyAoCalibrationClick?.Invoke(1));
            btnAoSpan = MakeButton("AO span cal.", 532, y, (s, e) => ApplyAoCalibrationClick?.Invoke(2));

            // AddCombo already added its labels and combos; this adds everything else, including
            // the buttons handed back through its out parameters.
            Controls.AddRange(new Control[] { lblChannel, chkApplyAll, pnlDiag, btnDiag, txtFsv, numAoRaw, btnOpMode, btnRange, btnFreq,
                btnFsm, btnSetAsSafety, btnOutput, btnAiZero, btnAiSpan, btnAoZero, btnAoSpan });
            // Height is the top of the last row plus 36, which leaves room for that row.
            Size = new Size(628, y + 36);
        }

        /// <summary>
        /// Adds the caption and the combo at once but only returns the button, so the caller must
        /// add that button to Controls.
        /// </summary>
        private ComboBox AddCombo(string caption, ref int y, out Button apply, EventHandler onApply)
        {
            Controls.Add(new Label { Text = caption, Location = new Point(8, y + 3), AutoSize = true });
            ComboBox combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(150, y), Width = 188 };
            Controls.Add(combo);
            apply = MakeButton("Apply", 344, y, onApply);
            y += 30;
            return combo;
        }

        private static Button MakeButton(string text, int x, int y, EventHandler onClick)
        {
            Button button = new Button { Text = text, Location = new Point(x, y), Width = 88 };
            button.Click += onClick;
            return button;
        }

        private static string GetDescription(Type enumType, object value)
        {
            // Goes from the value to its member name, then to the field and its
            // DescriptionAttribute; a member without the attribute falls back to ToString, so its
            // name is shown.
            FieldInfo field = enumType.GetField(Enum.GetName(enumType, value));
            DescriptionAttribute attr = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return attr != null ? attr.Description : value.ToString();
        }

        private static void FillCombo(ComboBox combo, Type enumType)
        {
            // Clearing first lets Init run again without duplicate items; the current selection is
            // lost as well.
            combo.Items.Clear();
            foreach (object value in Enum.GetValues(enumType))
            {
                // Convert.ToInt32 accepts any underlying enum type, but an unsigned or long value
                // above int.MaxValue throws OverflowException.
                combo.Items.Add(new EnumItem { Value = Convert.ToInt32(value), Text = GetDescription(enumType, value) });
            }
        }

        private static void SelectValue(ComboBox combo, int value)
        {
            // Clearing first means a value with no matching item leaves nothing selected rather
            // than the old choice, and SelectedValue then returns -1.
            combo.SelectedIndex = -1;
            foreach (EnumItem item in combo.Items)
            {
                if (item.Value == value)
                {
                    combo.SelectedItem = item;
                    return;
                }
            }
        }

        private static int SelectedValue(ComboBox combo)
        {
            EnumItem item = combo.SelectedItem as EnumItem;
            return item != null ? item.Value : -1;
        }

        private int GetDiagnosticMask()
        {
            // ORs together the keys of checked boxes: with boxes for 1 and 4 checked the mask is
            // 5. Each flag is recoverable only when the Diagnostic values are distinct bits.
            int mask = 0;
            foreach (KeyValuePair<Diagnostic, CheckBox> pair in m_diagBoxes)
            {
                if (pair.Value.Checked)
                    mask |= (int)pair.Key;
            }
            return mask;
        }

        public void InitOperationModeCombo(Type op_mode) { FillCombo(cbxOpMode, op_mode); }
        public void InitAioRangeTypeCombo(Type aio_range_type) { FillCombo(cbxRange, aio_range_type); }
        public void InitAiFrequencySuppressionCombo(Type ai_freq_suppess) { FillCombo(cbxFreq, ai_freq_suppess); }
        public void InitAoFailSafeModeCombo(Type ao_fail_safe_mode) { FillCombo(cbxFsm, ao_fail_safe_mode); }

        /// <summary>
        /// A null list gives a box for every Diagnostic value.
        /// </summary>
        public void InitDiagnosticCheckBox(List<Diagnostic> enum_items)
        {
            pnlDiag.Controls.Clear();
            m_diagBoxes.Clear();
            // Listing the same value twice makes m_diagBoxes.Add throw ArgumentException.
            IEnumerable<Diagnostic> items = enum_items ?? (IEnumerable<Diagnostic>)Enum.GetValues(typeof(Diagnostic));
            foreach (Diagnostic diag in items)
            {
                CheckBox box = new CheckBox { Text = GetDescription(typeof(Diagnostic), diag), AutoSize = true };
                m_diagBoxes.Add(diag, box);
                pnlDiag.Controls.Add(box);
            }
        }

        public void RefreshAioOperationMode(int mode)
        {
            m_mode = mode;
            SelectValue(cbxOpMode, mode);
            // A mode other than AiMode or AoMode disables every row except operation mode and
            // diagnostics.
            bool ai = mode == (int)AioOperationMode.AiMode;
            bool ao = mode == (int)AioOperationMode.AoMode;
            // Range is shared, so it stays enabled in either mode; the AI-only and AO-only rows
            // follow their own flag.
            cbxRange.Enabled = btnRange.Enabled = ai || ao;
            cbxFreq.Enabled = btnFreq.Enabled = btnAiZero.Enabled = btnAiSpan.Enabled = ai;
            cbxFsm.Enabled = btnFsm.Enabled = btnSetAsSafety.Enabled = numAoRaw.Enabled = btnOutput.Enabled = ao;
            btnAoZero.Enabled = btnAoSpan.Enabled = ao;
        }

        public void RefreshDiagnosticSettings(Dictionary<Diagnostic, bool> diag_settings)
        {
            // Keys with no checkbox are skipped, and boxes not named in diag_settings keep their
            // current state.
            foreach (KeyValuePair<Diagnostic, bool> pair in diag_settings)
            {
                CheckBox box;
                if (m_diagBoxes.TryGetValue(pair.Key, out box))
                    box.Checked = pair.Value;
            }
        }

        public void RefreshAIORangeComboBox(int mode, int range)
        {
            // Stores the mode for the Range button but leaves the enabled states to
            // RefreshAioOperationMode.
            m_mode = mode;
            SelectValue(cbxRange, range);
        }

        public void RefreshAIInterferenceFreqSuppression(int suppression) { SelectValue(cbxFreq, suppression); }

        public void RefreshAOFailSafeMode(int fail_safe_mode, string fail_safe_value)
        {
            SelectValue(cbxFsm, fail_safe_mode);
            txtFsv.Text = fail_safe_value;
        }

        public void RefreshAORawValue(int output_value)
        {
            // Clamping keeps NumericUpDown from throwing on out-of-range values: -5 becomes 0 and
            // 70000 becomes 65535.
            numAoRaw.Value = Math.Max(numAoRaw.Minimum, Math.Min(numAoRaw.Maximum, output_value));
        }

        public void RefreshCurrentChannel(int channel)
        {
            lblChannel.Text = "Channel " + channel;
        }
    }
}
