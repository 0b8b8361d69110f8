/*
 * Builds the panel for one DO channel. SetChannelTextBox records the channel that On, Off, pulse
 * Start and pulse Stop report to their subscribers. The mode and pulse groups start hidden:
 * InitDoModeComboBox reveals the mode group, and ShowPulseOutControlByMode decides whether the
 * pulse group shows. The Refresh methods write device values into the boxes. Each button only
 * raises its event when someone has subscribed, and leaves all device work to that caller.
 */
using System;
using System.Windows.Forms;

namespace Advantech.AmaxForm
{
    /// <summary>
    /// Settings of the selected DO channel: switch it on or off, its DO mode, the pulse output
    /// timing and count with start and stop, and the safety value dialog.
    /// </summary>
    public class SettingAmaxDO : UserControl, ISettingAmaxDO
    {
        public delegate void EventHandler_SetTrueClick(int channel);
        public delegate void EventHandler_SetFalseClick(int channel);
        public delegate void EventHandler_ApplySetSafetyValueClick();
        /// <summary>
        /// i_bApplyAll carries the state of the group's own "Apply to all channels" box; each group
        /// has a separate box.
        /// </summary>
        public delegate void EventHandler_ApplyDoMode(int selectedIndex, bool i_bApplyAll);
        public delegate void EventHandler_ApplyDoPulseOutSettingClick(int highLevelWidth, int lowLevelWidth, int pulseOutCnt, bool i_bApplyAll);
        public delegate void EventHandler_PulseOutStartClick(int channel, int pulseCount);
        public delegate void EventHandler_PulseOutStopClick(int channel);

        public event EventHandler_SetTrueClick SetTrueClick;
        public event EventHandler_SetFalseClick SetFalseClick;
        public event EventHandler_ApplySetSafetyValueClick ApplySetSafetyValueClick;
        public event EventHandler_ApplyDoMode ApplyDoModeClick;
        public event EventHandler_ApplyDoPulseOutSettingClick ApplyDoPulseOutSettingClick;
        public event EventHandler_PulseOutStartClick PulseOutStartClick;
        public event EventHandler_PulseOutStopClick PulseOutStopClick;

        /// <summary>
        /// This is the channel reported by On, Off, Start and Stop; it stays 0 until
        /// SetChannelTextBox is called.
        /// </summary>
        private int m_iSelChannel;
        private readonly TextBox txtChannel;
        private readonly GroupBox grpMode;
        private readonly ComboBox cbxDoMode;
        private readonly CheckBox chbxModeApplyAll;
        private readonly GroupBox grpPulse;
        private readonly TextBox txtHighWidth;
        private readonly TextBox txtLowWidth;
        private readonly TextBox txtPulseCount;
        private readonly CheckBox chbxPulseApplyAll;
        private readonly TextBox txtRemainCount;
        private readonly Button btnPulseStart;
        private readonly GroupBox grpSafety;

        public SettingAmaxDO()
        {
            Dock = DockStyle.Fill;
            var layout = new SettingLayout(this);

            GroupBox grpOutput = layout.Group("Output");
            txtChannel = layout.Text(grpOutput, "Channel", 50);
            txtChannel.ReadOnly = true;
            // The lambda reads m_iSelChannel when clicked, not when built, so it follows later
            // channel changes.
            layout.Button(grpOutput, "On", (s, e) => { if (SetTrueClick != null) SetTrueClick(m_iSelChannel); });
            layout.Button(grpOutput, "Off", (s, e) => { if (SetFalseClick != null) SetFalseClick(m_iSelChannel); });

            grpMode = layout.Group("DO Mode");
            // A null label adds the combo without a caption.
            cbxDoMode = layout.Combo(grpMode, null, 200);
            chbxModeApplyAll = layout.Check(grpMode, "Apply to all channels");
            layout.Button(grpMode, "Apply", (s, e) =>
            {
                // The selected index goes out as it is, which is -1 when the list is empty.
                if (ApplyDoModeClick != null) ApplyDoModeClick(cbxDoMode.SelectedIndex, chbxModeApplyAll.Checked);
            });
            // Hidden until InitDoModeComboBox supplies the mode list.
            grpMode.Visible = false;

            grpPulse = layout.Group("Pulse Output");
            txtHighWidth = layout.Text(grpPulse, "High width", 70);
            txtLowWidth = layout.Text(grpPulse, "Low width", 70);
            layout.Break(grpPulse);
            txtPulseCount = layout.Text(grpPulse, "Pulse count", 70);
            chbxPulseApplyAll = layout.Check(grpPulse, "Apply to all channels");
            layout.Button(grpPulse, "Apply", btnApplyPulse_Click);
            layout.Break(grpPulse);
            txtRemainCount = layout.Text(grpPulse, "Remaining", 70);
            txtRemainCount.ReadOnly = true;
            btnPulseStart = layout.Button(grpPulse, "Start", btnPulseStart_Click);
            layout.Button(grpPulse, "Stop", (s, e) => { if (PulseOutStopClick != null) PulseOutStopClick(m_iSelChannel); });
            // Hidden until ShowPulseOutControlByMode reports a pulse mode.
            grpPulse.Visible = false;

            grpSafety = layout.Group("Safety Value");
            layout.Button(grpSafety, "Setting...", (s, e) => { if (ApplySetSafetyValueClick != null) ApplySetSafetyValueClick(); });
        }

        /// <summary>
        /// Returns 0 for text that does not parse, such as 12a, so a bad entry goes out as 0
        /// instead of raising an error.
        /// </summary>
        private static int ParseInt(TextBox textBox)
        {
            int value;
            int.TryParse(textBox.Text, out value);
            return value;
        }

        private void btnApplyPulse_Click(object sender, EventArgs e)
        {
            // Sends the widths and count as typed, without range checks. The count is read even
            // when its box is disabled.
            if (ApplyDoPulseOutSettingClick != null)
                ApplyDoPulseOutSettingClick(ParseInt(txtHighWidth), ParseInt(txtLowWidth), ParseInt(txtPulseCount), chbxPulseApplyAll.Checked);
        }

        private void btnPulseStart_Click(object sender, EventArgs e)
        {
            // Start takes its count from the same Pulse count box as Apply, so Start sends
            // whatever is typed there, even if it was never applied.
            if (PulseOutStartClick != null)
                PulseOutStartClick(m_iSelChannel, ParseInt(txtPulseCount));
        }

        /// <summary>
        /// Fill selects the first item. Select then moves to selectedIndex only if it is in range,
        /// so an invalid index leaves item 0 selected. Last, the group is shown.
        /// </summary>
        public void InitDoModeComboBox(string[] doModeList, int selectedIndex)
        {
            SettingLayout.Fill(cbxDoMode, doModeList);
            SettingLayout.Select(cbxDoMode, selectedIndex);
            grpMode.Visible = true;
        }

        /// <summary>
        /// The pulse group shows only in a pulse mode; a continuous pulse has no count to set.
        /// </summary>
        public void ShowPulseOutControlByMode(bool bIsPulseOutMode, bool bIsSingleOut)
        {
            grpPulse.Visible = bIsPulseOutMode;
            // When bIsSingleOut is true, the count box is disabled but keeps its last text.
            txtPulseCount.Enabled = !bIsSingleOut;
        }

        public void VisibleSafetyValueSetting(bool bVisible)
        {
            grpSafety.Visible = bVisible;
        }

        public void RefreshDoMode(int doMode)
        {
            SettingLayout.Select(cbxDoMode, doMode);
        }

        public void SetChannelTextBox(int iChannel)
        {
            // The channel is stored before the text is shown, so the buttons report the channel on
            // display.
            m_iSelChannel = iChannel;
            txtChannel.Text = iChannel.ToString();
        }

        public void RefreshPulseOutCount(uint pulseOutCount)
        {
            // Overwrites any edit the user has not applied yet.
            txtPulseCount.Text = pulseOutCount.ToString();
        }

        public void RefreshRemainPulseOutCount(uint remainCount)
        {
            txtRemainCount.Text = remainCount.ToString();
        }

        public void RefreshPulseOutStartButton(bool enable)
        {
            // Only Start is toggled; Stop always stays enabled.
            btnPulseStart.Enabled = enable;
        }

        public void RefreshPulseOutSetting(int pulseHighWidth, int pulseLowWidth, int pulseCount)
        {
            txtHighWidth.Text = pulseHighWidth.ToString();
            txtLowWidth.Text = pulseLowWidth.ToString();
            // All three boxes are overwritten together, discarding any edits the user has not
            // applied.
            txtPulseCount.Text = pulseCount.ToString();
        }
    }
}
