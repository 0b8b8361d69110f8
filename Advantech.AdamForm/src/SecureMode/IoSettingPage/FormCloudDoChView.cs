/*
 * Shows and edits one digital-output channel: its mode, pulse widths, delay time, pulse start and
 * stop, the output toggle and the keep-last-value flag. The form takes no device action itself;
 * each button handler checks its input and raises one of the public events, and the subscriber
 * writes device state back through the Refresh methods, which post onto the UI thread with
 * BeginInvoke when called from another thread. The mode index 0 to 3 means the same thing in the
 * combo box, the Refresh methods and the apply events. When built with a scan interval, a timer
 * writes a polling line to the shared status strip and raises OnTimerEvent on each tick.
 */
#region Using directives

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net.NetworkInformation;

using Advantech.Adam;
using Advantech.Common;

#endregion Using directives

namespace Advantech.AdamForm.SecureMode.IoSettingPage
{
    public partial class FormCloudDoChView : System.Windows.Forms.Form, IFormCloudDoChView
    {
        /// <summary>
        /// Status strip owned by the caller and shared with other views; this form writes item 0
        /// (title), item 1 (polling and messages) and item 2, so the strip must hold at least three
        /// items.
        /// </summary>
        private StatusStrip m_statusBarMain;
        private Advantech.Adam.Adam6000Type m_a6type;

        // polling
        private System.Windows.Forms.Timer timer1;

        /// <summary>
        /// Write-only switch for the "Apply to all" button. From a worker thread the change is
        /// posted and applied later, so the caller returns before the button changes.
        /// </summary>
        public bool ApplyToAllSettingEnable
        {
            set
            {


                if (this.InvokeRequired)  // It's on a different thread, so use Invoke
                {
                    this.BeginInvoke(new Action(() =>
                    {
                        buttonApplyToAllSetting.Enabled = value;
                    }));
                    return;
                }

                buttonApplyToAllSetting.Enabled = value;
            }
        }

        /// <summary>
        /// Write-only switch for the "Apply change" button, with the same cross-thread posting as
        /// ApplyToAllSettingEnable.
        /// </summary>
        public bool ApplyChangeEnable
        {
            set
            {


                if (this.InvokeRequired)  // It's on a different thread, so use Invoke
                {
                    this.BeginInvoke(new Action(() =>
                    {
                        buttonApplyChange.Enabled = value;
                    }));
                    return;
                }

                buttonApplyChange.Enabled = value;
            }
        }

        /// <summary>
        /// Set only by the constructor that takes a scan interval; EnableTimer and the Load handler
        /// do nothing to the timer while it is false.
        /// </summary>
        protected bool m_isUseTimer = false;

        /// <summary>
        /// Constructs the DO channel setting view form.
        /// </summary>
        /// <param name="a6type">Specifies an instance of a derived class from the Adam6000Type class.</param>
        /// <param name="tag">Specifies a DO's channel number.</param>
        public FormCloudDoChView(Adam6000Type a6type, ref StatusStrip statusStripMain, int tag)
        {
            this.InitializeCommon(a6type, statusStripMain);

        }

        /// <summary>
        /// Same setup as the other constructor, plus polling: iScanInterval replaces the designer
        /// default of 1000 and is read as milliseconds, as the tick handler's status text shows.
        /// The timer starts when the form loads.
        /// </summary>
        public FormCloudDoChView(Adam6000Type a6type, ref StatusStrip statusStripMain, int tag, int iScanInterval)
        {
            this.InitializeCommon(a6type, statusStripMain);
            this.timer1.Interval = iScanInterval;
            m_isUseTimer = true;
        }

        /// <summary>
        /// InitializeComponent must run before SetModeItem, because the combo box does not exist
        /// until then.
        /// </summary>
        private void InitializeCommon(Adam6000Type a6type, StatusStrip statusStripMain)
        {

            InitializeComponent();

            m_statusBarMain = statusStripMain;
            m_a6type = a6type;

            this.SetModeItem();
        }

        /// <summary>
        /// Forces a full garbage collection when called.
        /// </summary>
        public void GC_Collect()
        {
            GC.Collect();
        }

        /// <summary>
        /// Appends rather than replaces, so messages add on to the "Polling" prefix that
        /// timer1_Tick writes into the same item on each tick.
        /// </summary>
        public void AppendMsgToStatusBar1(string msg, Color foreColor, Color backColor)
        {

            if (m_statusBarMain.InvokeRequired)  // It's on a different thread, so use Invoke
            {
                m_statusBarMain.BeginInvoke(new Action(() =>
                {
                    m_statusBarMain.Items[1].Text += msg;
                    m_statusBarMain.Items[1].ForeColor = foreColor;
                    m_statusBarMain.Items[1].BackColor = backColor;
                }));
                return;
            }

            m_statusBarMain.Items[1].Text += msg;
            m_statusBarMain.Items[1].ForeColor = foreColor;
            m_statusBarMain.Items[1].BackColor = backColor;
        }

        /// <summary>
        /// Appends msg to status item 2, posting the change when called off the UI thread.
        /// </summary>
        public void AppendMsgToStatusBar2(string msg)
        {

            if (m_statusBarMain.InvokeRequired)  // It's on a different thread, so use Invoke
            {
                m_statusBarMain.BeginInvoke(new Action(() =>
                {
                    m_statusBarMain.Items[2].Text += msg;
                }));
                return;
            }

            m_statusBarMain.Items[2].Text += msg;
        }

        /// <summary>
        /// Starts or stops polling, but has no effect on a form built without a scan interval.
        /// </summary>
        public void EnableTimer(bool enable)
        {
            if (m_isUseTimer == true)
            {
                if (enable == true)
                {
                    timer1.Enabled = true;
                }
                else
                {
                    timer1.Enabled = false;
                }
            }
        }

        /// <summary>
        /// The order of these items defines the mode numbers used everywhere else: 0 = DO, 1 =
        /// pulse output, 2 = low-to-high delay, 3 = high-to-low delay.
        /// </summary>
        protected void SetModeItem()
        {
            cbxDoMode.Items.Add("DO");
            cbxDoMode.Items.Add("Pulse output");
            cbxDoMode.Items.Add("Low to high delay");
            cbxDoMode.Items.Add("High to low delay");
        }

        #region "Event handlers"

        private void FormCloudDOSettingView_Load(object sender, System.EventArgs e)
        {
            // Puts the pulse panel on top of the DO value panel; RefreshPanelCore shows at most
            // one of the two, so they share one spot.
            this.panelPulseVal.Location = this.panelDoVal.Location;

            if (m_isUseTimer == true)
            {
                this.timer1.Enabled = true;
            }
        }

        /// <summary>
        /// Shows the channel's output state on the light; btnDo_Click later reads this value to
        /// choose the state to request.
        /// </summary>
        public void RefreshDoValue(bool value)
        {


            if (this.InvokeRequired)  // It's on a different thread, so use Invoke
            {
                this.BeginInvoke(new Action(() =>
                {
                    this.adamLight0.Value = value;
                }));
                return;
            }

            this.adamLight0.Value = value;
        }

        /// <summary>
        /// Selects the Continue or Fixed total radio button to match the device. Changing Continue
        /// also runs radbtnContinue_CheckedChanged, which resets the count box.
        /// </summary>
        public void RefreshPulseOutputMode(bool isContinue)
        {


            if (this.InvokeRequired)  // It's on a different thread, so use Invoke
            {
                this.BeginInvoke(new Action(() =>
                {
                    this.RefreshPulseOutputModeCore(isContinue);

                }));
                return;
            }

            this.RefreshPulseOutputModeCore(isContinue);
        }

        private void RefreshPulseOutputModeCore(bool isContinue)
        {
            this.radbtnContinue.Checked = isContinue;
            this.radbtnFixed.Checked = !isContinue;
        }

        /// <summary>
        /// Shows the remaining pulse count in the read-only box labelled "(remain)".
        /// </summary>
        public void RefreshPulseOutputCount(int pulseCount)
        {
            if (this.InvokeRequired)  // It's on a different thread, so use Invoke
            {
                this.BeginInvoke(new Action(() =>
                {
                    this.RefreshPulseOutputCountCore(pulseCount);

                }));
                return;
            }

            this.RefreshPulseOutputCountCore(pulseCount);
        }

        private void RefreshPulseOutputCountCore(int pulseCount)
        {
            this.txtPulseCount.Text = pulseCount.ToString();
        }


        public void RefreshSetting(int mode, UInt32 pulseHigh, UInt32 pulseLow, UInt32 delayHigh, UInt32 delayLow)
        {
            if (this.InvokeRequired)  // It's on a different thread, so use Invoke
            {
                this.BeginInvoke(new Action(() =>
                {
                    this.RefreshSettingCore(mode, pulseHigh, pulseLow, delayHigh, delayLow);

                }));
                return;
            }

            this.RefreshSettingCore(mode, pulseHigh, pulseLow, delayHigh, delayLow);
        }

        /// <summary>
        /// Shows a blocking message box with an error or information icon.
        /// </summary>
        public void ShowMessage(bool isError, string message)
        {
            if (isError)
            {
                MessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
            else
            {
                MessageBox.Show(message, "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// All three fields are cleared first, so fields not used by the current mode stay empty.
        /// Mode 1 shows both pulse widths; modes 2 and 3 share one delay box, showing delayLow for
        /// 2 and delayHigh for 3. Any other mode leaves all three blank.
        /// </summary>
        private void RefreshSettingCore(int mode, UInt32 pulseHigh, UInt32 pulseLow, UInt32 delayHigh, UInt32 delayLow)
        {
            this.txtPulseLow.Text = "";
            this.txtPulseHigh.Text = "";
            this.txtDelayTime.Text = "";

            if (mode == 1)
            {
                this.txtPulseLow.Text = pulseLow.ToString();
                this.txtPulseHigh.Text = pulseHigh.ToString();
            }
            else if (mode == 2)
            {
                this.txtDelayTime.Text = delayLow.ToString();
            }
            else if (mode == 3)
            {
                this.txtDelayTime.Text = delayHigh.ToString();
            }
        }

        /// <summary>
        /// Selects the combo item for the device's mode and turns both apply buttons back on,
        /// posting to the UI thread when needed.
        /// </summary>
        public void RefreshMode(int mode)
        {
            if (this.InvokeRequired)  // It's on a different thread, so use Invoke
            {
                this.BeginInvoke(new Action(() =>
                {
                    this.RefreshModeCore(mode);

                }));
                return;
            }

            this.RefreshModeCore(mode);
        }

        /// <summary>
        /// A mode outside 0 to 3 leaves the current selection as it was, but the buttons are still
        /// enabled. Setting SelectedIndex to a new value fires cbxDoMode_SelectedIndexChanged, so
        /// ModeSelectChangedEvent is raised for device-driven changes too.
        /// </summary>
        private void RefreshModeCore(int mode)
        {
            if (mode == 0)
            {
                this.cbxDoMode.SelectedIndex = 0;
            }
            else if (mode == 1)
            {
                this.cbxDoMode.SelectedIndex = 1;
            }
            else if (mode == 2)
            {
                this.cbxDoMode.SelectedIndex = 2;
            }
            else if (mode == 3)
            {
                this.cbxDoMode.SelectedIndex = 3;
            }

            this.buttonApplyToAllSetting.Enabled = true;
            this.buttonApplyChange.Enabled = true;
        }

        private void FormCloudDOSettingView_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // Whatever object a caller stored in Tag is disposed and released when the form
            // closes.
            IDisposable d = this.Tag as IDisposable;
            if (d != null)
            {
                d.Dispose();
                this.Tag = null;
            }
        }                
        
        private void btnApplyMode_Click(object sender, EventArgs e)
        {
            // -1 means nothing is selected; the mode is sent on only after a choice has been made.
            int mode = this.cbxDoMode.SelectedIndex;
            if (mode == -1)
            {
                MessageBox.Show("Please select mode!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (this.ApplyModeEvent != null)
                this.ApplyModeEvent(mode);
        }

        /// <summary>
        /// Validates only the fields of the selected mode; fields it does not check are sent as 0.
        /// For example, in mode 2 with "500" in the delay box, the event gets (2, 0, 0, 500).
        /// </summary>
        private void buttonApplyChange_Click(object sender, System.EventArgs e)
        {
            long pulse_high = 0;
            long pulse_low = 0;
            long delay_time = 0;

            int mode = this.cbxDoMode.SelectedIndex;
            if (mode == -1)
            {
                MessageBox.Show("Please select mode!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (mode == 1)
            {
                // The frequency box is empty whenever either width is empty or both are zero (see
                // txtPulse_TextChanged), so this check catches those cases before parsing.
                if (txtPulseFreq.Text.Length == 0)
                {
                    MessageBox.Show("The pulse signal width is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    return;
                }

                if (!UtClass.ConvertTextToUInt32(txtPulseLow.Text, ref pulse_low))
                {
                    MessageBox.Show("The low signal width is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    return;
                }

                if (!UtClass.ConvertTextToUInt32(txtPulseHigh.Text, ref pulse_high))
                {
                    MessageBox.Show("The high signal width is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    return;
                }
            }
            else if (mode == 2)
            {
                if (!UtClass.ConvertTextToUInt32(txtDelayTime.Text, ref delay_time))
                {
                    MessageBox.Show("The delay time is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    return;
                }
            }
            else if (mode == 3)
            {
                if (!UtClass.ConvertTextToUInt32(txtDelayTime.Text, ref delay_time))
                {
                    MessageBox.Show("The delay time is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    return;
                }
            }

            // The values were parsed into long variables and are cast to UInt32 for the event.
            if (this.ApplyChangeClickEvent != null)
                this.ApplyChangeClickEvent(mode, (UInt32)pulse_high, (UInt32)pulse_low, (UInt32)delay_time);
        }

        /// <summary>
        /// Widths are in 0.1 ms units, so 10000 units make one second. For example, low 20 and high
        /// 20 give 10000 / 40 = 250.00 Hz and 100 * 20 / 40 = 50.00 %. Both result boxes are
        /// cleared when either width is empty or the sum is zero, which also avoids dividing by
        /// zero.
        /// </summary>
        private void txtPulse_TextChanged(object sender, System.EventArgs e)
        {
            //20/40 = 50%
            if ((txtPulseLow.Text.Length > 0) && (txtPulseHigh.Text.Length > 0))
            {
                double high = (double)Convert.ToDouble(txtPulseHigh.Text);
                double low = (double)Convert.ToDouble(txtPulseLow.Text);

                if ((high + low) > 0)
                {
                    double freq = 10000 / (high + low);
                    double duty = 100 * high / (high + low);
                    txtPulseFreq.Text = freq.ToString("#0.00") + " Hz";
                    txtPulseDuty.Text = duty.ToString("#0.00") + " %";
                }
                else
                {
                    txtPulseFreq.Text = "";
                    txtPulseDuty.Text = "";
                }
            }
            else
            {
                txtPulseFreq.Text = "";
                txtPulseDuty.Text = "";
            }
        }

        /// <summary>
        /// Used by the delay and pulse width boxes. Setting Handled to true drops the keystroke, so
        /// only digits and backspace reach the box.
        /// </summary>
        private void txtInt_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            //Only allow 0-9 and backspace. 
            if ((('0' <= e.KeyChar) && (e.KeyChar <= '9')) || (e.KeyChar == 8))
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Passes the new index (possibly -1) to the subscriber.
        /// </summary>
        private void cbxDoMode_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.ModeSelectChangedEvent != null)
                this.ModeSelectChangedEvent(cbxDoMode.SelectedIndex);
        }

        /// <summary>
        /// Continuous output has no total, so the box is cleared and locked. Going back to Fixed
        /// total puts back the designer default of 100.
        /// </summary>
        private void radbtnContinue_CheckedChanged(object sender, System.EventArgs e)
        {
            txtPulseValue.ReadOnly = radbtnContinue.Checked;
            if (radbtnContinue.Checked)
            {
                txtPulseValue.Text = "";
            }
            else
            {
                txtPulseValue.Text = "100";
            }
        }

        /// <summary>
        /// The wait cursor stays up while the subscriber handles the event on the UI thread; the
        /// cursor returns to default once that handler returns.
        /// </summary>
        private void buttonApplyToAllSetting_Click(object sender, System.EventArgs e)
        {
            if (this.ApplyToAllSettingClickEvent != null)
            {
                Cursor.Current = Cursors.WaitCursor;
                this.ApplyToAllSettingClickEvent();
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Sends the current check state of the keep-last-value box; the checkbox itself changes
        /// nothing until Apply is pressed.
        /// </summary>
        private void btnApplyKLV_Click(object sender, EventArgs e)
        {
            if (this.ApplyKlvClickEvent != null)
                this.ApplyKlvClickEvent(chbxDoKlv.Checked);
        }

        /// <summary>
        /// Same as btnApplyKLV_Click but raises the apply-to-all event, with a wait cursor while it
        /// runs.
        /// </summary>
        private void btnApplyKLVAll_Click(object sender, EventArgs e)
        {
            if (this.ApplyKlvToAllClickEvent != null)
            {
                Cursor.Current = Cursors.WaitCursor;
                this.ApplyKlvToAllClickEvent(chbxDoKlv.Checked);
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// In continuous mode the count is not parsed and is sent as 0. In fixed mode the text must
        /// parse, and the long result is cast to int.
        /// </summary>
        private void btnPulseStart_Click(object sender, System.EventArgs e)
        {
            if (this.PulseStartClickEvent != null)
            {
                long pulse_count = 0;
                if (!radbtnContinue.Checked)
                {
                    if (!UtClass.ConvertTextToUInt32(txtPulseValue.Text, ref pulse_count))
                    {
                        MessageBox.Show("The fixed total is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                        return;
                    }
                }
                this.PulseStartClickEvent(radbtnContinue.Checked, (int)pulse_count);
            }
        }

        private void btnPulseStop_Click(object sender, System.EventArgs e)
        {
            if (this.PulseStopClickEvent != null)
                this.PulseStopClickEvent();
        }

        /// <summary>
        /// Asks for the opposite of what the light shows: if it shows on, the subscriber gets
        /// false.
        /// </summary>
        private void btnDo_Click(object sender, System.EventArgs e)
        {
            if (this.DoClickEvent != null)
                this.DoClickEvent(!this.adamLight0.Value);
        }

        /// <summary>
        /// Switches which panels show for the given mode, posting to the UI thread when needed.
        /// klvMask is used only in mode 0.
        /// </summary>
        public void RefreshPanel(int mode, bool klvMask)
        {
            if (this.InvokeRequired)  // It's on a different thread, so use Invoke
            {
                this.BeginInvoke(new Action(() =>
                {
                    this.RefreshPanelCore(mode, klvMask);
                }));
                return;
            }

            this.RefreshPanelCore(mode, klvMask);
        }

        /// <summary>
        /// All value panels and the keep-last-value group start hidden, so a mode outside 0 to 3
        /// leaves them hidden and leaves panelSetting as it was. Mode 0 hides the settings area and
        /// shows the DO panel with the KLV group. Mode 1 shows the pulse settings and pulse panel.
        /// Modes 2 and 3 both show the delay setting and the DO panel without KLV.
        /// </summary>
        private void RefreshPanelCore(int mode, bool klvMask)
        {
            panelDoVal.Visible = false;
            panelPulseVal.Visible = false;
            this.gbxDoKLV.Visible = false;

            if (mode == 0)
            {
                this.panelSetting.Visible = false;
                panelDoVal.Visible = true;
                gbxDoKLV.Visible = true;
                chbxDoKlv.Checked = klvMask;
            }
            else if (mode == 1)
            {
                this.panelSetting.Visible = true;
                this.panelDelaySetting.Visible = false;
                this.panelPulseSetting.Visible = true;
                this.panelPulseVal.Visible = true;
            }
            else if (mode == 2)
            {
                this.panelSetting.Visible = true;
                this.panelDelaySetting.Visible = true;
                this.panelPulseSetting.Visible = false;
                this.panelDoVal.Visible = true;
            }
            else if (mode == 3)
            {
                this.panelSetting.Visible = true;
                this.panelDelaySetting.Visible = true;
                this.panelPulseSetting.Visible = false;
                this.panelDoVal.Visible = true;
            }
        }

        /// <summary>
        /// Resets status item 1 to black text with a polling prefix before raising OnTimerEvent, so
        /// messages the subscriber appends during this tick follow the prefix instead of piling up
        /// across ticks.
        /// </summary>
        private void timer1_Tick(object sender, System.EventArgs e)
        {
            m_statusBarMain.Items[1].ForeColor = Color.Black;
            m_statusBarMain.Items[1].Text = "Polling (Interval=" + this.timer1.Interval.ToString() + "ms): " ;

            this.OnTimerEvent();
        }

     
        #endregion "Event handlers"

        /// <summary>
        /// Events through which the form hands user actions to its subscriber; each handler above
        /// checks for null before raising its event, except the timer tick.
        /// </summary>
        public event DoChView_ApplyMode ApplyModeEvent;
        public event DoChView_ApplyChangeClick ApplyChangeClickEvent;
        public event DoChView_ModeSelectChanged ModeSelectChangedEvent;
        public event DoChView_ApplyToAllSettingClick ApplyToAllSettingClickEvent;
        public event DoChView_ApplyKlvClick ApplyKlvClickEvent;
        public event DoChView_ApplyKlvToAllClick ApplyKlvToAllClickEvent;
        public event DoChView_PulseStartClick PulseStartClickEvent;
        public event DoChView_PulseStopClick PulseStopClickEvent;
        public event DoChView_DoClick DoClickEvent;
        public event DoChView_OnTimer OnTimerEvent;

        /// <summary>
        /// Writes the same title to status item 0 and to the label at the top of the form.
        /// </summary>
        public void ReflashTitle(string title)
        {
            m_statusBarMain.Items[0].Text = title;
            this.lblTitle.Text = title;
        }

    }

}
