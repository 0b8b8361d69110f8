/*
 * Shows one digital input channel of a device in a borderless form: its live value (on/off light,
 * counter, latch light or frequency), its mode and its filter settings. The form holds no device
 * logic; button clicks, mode picks and timer ticks only raise events for a listener, and the
 * listener pushes results back through the public Refresh methods. Each public Refresh method
 * checks InvokeRequired and queues its private Core or Helper method with BeginInvoke when called
 * off the UI thread. SetModeItem must fill the mode list before RefreshMode selects an index in
 * it. RefreshSetting caches the filter widths that the filter checkbox handler then copies into
 * the text boxes.
 */
using Advantech.Adam;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Advantech.AdamForm.SecureMode.IoSettingPage
{
    public partial class FormCloudDiCntChView : Form, IFormCloudDiCntChView
    {
        /// <summary>
        /// Each event is null-checked before it is raised, so with no subscriber the matching click
        /// does nothing.
        /// </summary>
        public event DiCntChView_ApplyMode                  ApplyModeEvent;
        public event DiCntChView_ApplyChange                ApplyChangeEvent;
        public event DiCntChView_ApplySettingToAllChannel   ApplySettingToAllChannelEvent;
        public event DiCntChView_ClearLatchClick            ClearLatchClickEvent;
        public event DiCntChView_ClearCounterClick          ClearCounterClickEvent;
        public event DiCntChView_DiModeSelectChanged        DiModeSelectChangedEvent;
        public event DiCntChView_CounterStartClick          CounterStartClickEvent;
        public event DiCntChView_OnTimer                    OnTimerEvent;

        /// <summary>
        /// The main window's status strip; this form writes Items[0], Items[1] and Items[2], so the
        /// strip needs at least three items or indexing throws.
        /// </summary>
        StatusStrip                 m_statusBarMain         = null;
        /// <summary>
        /// Counting state as last reported through RefreshCounterValue; btnCounterStart_Click
        /// requests the opposite of this value.
        /// </summary>
        bool                        m_bStartCount           = false;
        /// <summary>
        /// Device type passed to the constructor; the value helpers use it to pick the Adam6051
        /// branch and the counter format and unit.
        /// </summary>
        Adam6000Type                m_a6type                = 0;
        /// <summary>
        /// Widths cached by RefreshSettingCore and shown in the text boxes only while the digital
        /// filter box is checked.
        /// </summary>
        uint                        m_lowSignalWidth        = 0;
        uint                        m_highSignalWidth       = 0;
        int []                      m_iTimeout              = null;
        /// <summary>
        /// Set only by the constructor that takes a scan interval; gates the timer in Load and in
        /// EnableTimer.
        /// </summary>
        bool                        m_isUseTimer            = false;

        /// <summary>
        /// Write-only. Off the UI thread the change is queued with BeginInvoke, so the button may
        /// still show its old state right after the setter returns.
        /// </summary>
        public bool ApplyAllEnable
        {
            set
            {
                if(this.InvokeRequired)
                {
                    this.BeginInvoke(new Action(()=>
                                                    {
                                                        this.btnApplyAll.Enabled = value;
                                                    }
                                                ));
                    return;
                }

                this.btnApplyAll.Enabled = value;
            }
        }

        /// <summary>
        /// Same thread handling as ApplyAllEnable, applied to the Apply change button.
        /// </summary>
        public bool ApplyChangeEnable
        {
            set
            {
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new Action(() =>
                    {
                        this.buttonApplyChange.Enabled = value;
                    }
                    ));
                    return;
                }

                this.buttonApplyChange.Enabled = value;
            }
        }

        /// <summary>
        /// With this constructor the polling timer never starts, because m_isUseTimer stays false.
        /// </summary>
        public FormCloudDiCntChView(Adam6000Type a6type, ref StatusStrip statusStripMain, int tag)
        {
            InitializeCommon(a6type, statusStripMain);
        }

        /// <summary>
        /// The interval is in milliseconds, so 500 gives a tick every 500 ms. WinForms rejects
        /// values below 1 with an exception. The timer starts in Load, not here.
        /// </summary>
        public FormCloudDiCntChView(Adam6000Type a6type, ref StatusStrip statusStripMain, int tag, int iScanInterval)
        {
            InitializeCommon(a6type, statusStripMain);
            this.timer1.Interval = iScanInterval;
            m_isUseTimer = true;
        }

        /// <summary>
        /// InitializeComponent must run first so that every control exists before any other member
        /// touches it.
        /// </summary>
        private void InitializeCommon(Adam6000Type a6type, StatusStrip statusStripMain)
        {
            this.InitializeComponent();
            m_statusBarMain = statusStripMain;
            m_a6type        = a6type;
        }

        /// <summary>
        /// Appends to the third status item without clearing it, so repeated calls pile up text.
        /// </summary>
        public void AppendMsgToStatusBar2(string msg)
        {
            if (m_statusBarMain.InvokeRequired)
            {
                m_statusBarMain.BeginInvoke(new Action(() =>
                                                        {
                                                            m_statusBarMain.Items[2].Text += msg;
                                                        }
                                                      )
                );

                return;
            }

            m_statusBarMain.Items[2].Text += msg;
        }

        /// <summary>
        /// Appends to the second status item and recolors it. timer1_Tick overwrites this text and
        /// sets black foreground on each tick, so appended messages last only until the next poll.
        /// </summary>
        public void AppendMsgToStatusBar1(string msg, Color foreColor, Color backColor)
        {
            if (m_statusBarMain.InvokeRequired)
            {
                m_statusBarMain.BeginInvoke(new Action(() =>
                                                        {
                                                            m_statusBarMain.Items[1].Text       += msg;
                                                            m_statusBarMain.Items[1].ForeColor  =  foreColor;
                                                            m_statusBarMain.Items[1].BackColor  =  backColor;
                                                        }
                                                      )
                );

                return;
            }

            m_statusBarMain.Items[1].Text       += msg;
            m_statusBarMain.Items[1].ForeColor  =  foreColor;
            m_statusBarMain.Items[1].BackColor  =  backColor;
        }


        /// <summary>
        /// Does nothing unless the form was built with a scan interval.
        /// </summary>
        public void EnableTimer(bool enable)
        {
            if (m_isUseTimer)
            {
                if (enable)
                {
                    this.timer1.Enabled = true;
                }
                else
                {
                    this.timer1.Enabled = false;
                }
            }
        }

        #region IDICntSettingView Members

        /// <summary>
        /// Not marshalled to the UI thread, unlike the Refresh methods, so it must be called on the
        /// UI thread. The mode text replaces the "DI mode:" label.
        /// </summary>
        public void ReflashTitle(string title, string mode)
        {
            m_statusBarMain.Items[0].Text = title;
            this.lblTitle.Text      = title;
            this.labelMode.Text     = mode;
        }

        public void RefreshPanel(int m_iType, byte m_byMode, Adam6000Type a6kType)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(() =>
                                                        {
                                                            this.RefreshPanelCore(m_iType, m_byMode, a6kType);
                                                        }
                                                        ));
                return;
            }

            this.RefreshPanelCore(m_iType, m_byMode, a6kType);
        }

        /// <summary>
        /// Hides all four value panels first, so at most one is visible afterwards. A DI channel
        /// picks its panel by mode; an Adam6051 channel of another type only handles counter and
        /// frequency. Any other combination leaves every value panel hidden, while panelSetting
        /// keeps whatever visibility it had. Example: a DI channel in low latch mode shows the
        /// settings panel, hides the counter settings and shows the latch light.
        /// </summary>
        private void RefreshPanelCore(int m_iType, byte m_byMode, Adam6000Type a6kType)
        {
            #region Refresh UI

            panelDiVal.Visible      = false;
            panelCntVal.Visible     = false;
            panelFreqVal.Visible    = false;
            panelLatchVal.Visible   = false;

            //type = DI
            if (m_iType == (int)FormConst.ChnType.DI)
            {

                #region DI
                if (m_byMode == (byte)DIMode.DIMODE_DI)
                {
                    cbxKeepLastStatus   .Visible    = false;
                    panelSetting        .Visible    = true;
                    // Copies the value just set, so the counter settings become visible here.
                    panelCntSetting     .Visible    = panelSetting.Visible;
                    panelDiVal          .Visible    = true;
                }
                #endregion

                #region Counter
                else if (m_byMode == (byte)DIMode.DIMODE_COUNTER)
                {
                    // The keep last status option is offered only in counter mode.
                    cbxKeepLastStatus   .Visible    = true;
                    panelSetting        .Visible    = true;
                    panelCntSetting     .Visible    = true;
                    panelCntVal         .Visible    = true;
                }
                #endregion

                #region Low Latch & High Latch
                else if (m_byMode == (byte)DIMode.DIMODE_LOW_LATCH || m_byMode == (byte)DIMode.DIMODE_HIGH_LATCH)
                {
                    cbxKeepLastStatus   .Visible    = false;
                    panelSetting        .Visible    = true;
                    panelCntSetting     .Visible    = false;
                    panelLatchVal       .Visible    = true;

                }
                #endregion

                #region Frequency
                else if (m_byMode == (byte)DIMode.DIMODE_FREQUENCY)
                {
                    cbxKeepLastStatus   .Visible    = false;
                    // Frequency mode offers no settings at all.
                    panelSetting        .Visible    = false;
                    panelCntSetting     .Visible    = false;
                    panelFreqVal        .Visible    = true;

                }
                #endregion

            }
            else if (a6kType == Adam6000Type.Adam6051)
            {
                #region Counter
                // This branch leaves cbxKeepLastStatus at whatever visibility it already had.
                if (m_byMode == (byte)DIMode.DIMODE_COUNTER)
                {

                    panelSetting        .Visible    = true;
                    panelCntSetting     .Visible    = true;
                    panelCntVal         .Visible    = true;
                }
                #endregion

                #region Frequency
                else if (m_byMode == (byte)DIMode.DIMODE_FREQUENCY)
                {
                    panelSetting        .Visible    = false;
                    panelCntSetting     .Visible    = false;
                    panelFreqVal        .Visible    = true;
                }
                #endregion
            }

            #endregion

        }

        public void RefreshSetting(bool bInvert, bool bRecordLast, bool bDigitalFilter, uint lowSignalWidth, uint highSignalWidth)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(() =>
                                                        {
                                                            this.RefreshSettingCore(bInvert, bRecordLast, bDigitalFilter, lowSignalWidth, highSignalWidth);
                                                        }
                                                        ));
                return;
            }

            this.RefreshSettingCore(bInvert, bRecordLast, bDigitalFilter, lowSignalWidth, highSignalWidth);
        }

        /// <summary>
        /// The widths must be stored before the filter box is toggled, because its CheckedChanged
        /// handler copies the stored widths into the text boxes.
        /// </summary>
        private void RefreshSettingCore(bool bInvert, bool bRecordLast, bool bDigitalFilter, uint lowSignalWidth, uint hightSignalWidth)
        {
            cbxInvert           .Checked            = bInvert;
            cbxKeepLastStatus   .Checked            = bRecordLast;
            m_highSignalWidth                       = hightSignalWidth;
            m_lowSignalWidth                        = lowSignalWidth;
            // Assigning Checked its current value raises no CheckedChanged, so the box is flipped
            // first; the next assignment then always fires the handler. Example: filter already on
            // showing 5 and 5, new widths 10 and 20. Flipping it off clears the boxes, and
            // flipping it on writes 10 and 20.
            if (cbxFilter.Checked == bDigitalFilter)
            {
                cbxFilter       .Checked            = !bDigitalFilter;
            }
            cbxFilter           .Checked            = bDigitalFilter;
        }

        /// <summary>
        /// While the filter is off, both boxes are read-only and empty, and buttonApplyChange sends
        /// widths of 0.
        /// </summary>
        private void cbxFilter_CheckStateChanged(object sender, EventArgs e)
        {
            if (cbxFilter.Checked)
            {
                txtCntLow .ReadOnly     = false;
                txtCntHigh.ReadOnly     = false;
                txtCntLow .Text         = m_lowSignalWidth.ToString();
                txtCntHigh.Text         = m_highSignalWidth.ToString();
            }
            else
            {
                txtCntLow .ReadOnly     = true;
                txtCntHigh.ReadOnly     = true;
                txtCntLow .Text         = "";
                txtCntHigh.Text         = "";

            }
        }

        public void RefreshMode(int type, byte mode, Adam6000Type a6kType)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(() =>
                                                        {
                                                            this.RefreshModeCore(type, mode, a6kType);
                                                        }
                                                        ));
                return;
            }
            RefreshModeCore(type, mode, a6kType);
        }

        /// <summary>
        /// Indices follow the item order that SetModeItem loaded. For a DI channel: 0 DI, 1
        /// counter, 2 low latch, 3 high latch, 4 frequency. For an Adam6051 channel: 0 for counter,
        /// 1 for anything else. An index past the loaded items throws. A change of index raises
        /// cbxDiMode_SelectedIndexChanged, which forwards to the listener.
        /// </summary>
        private void RefreshModeCore(int type, byte mode, Adam6000Type a6kType)
        {
            if (type == (int)FormConst.ChnType.DI)
            {
                if (mode == (byte)DIMode.DIMODE_DI)
                {
                    cbxDiMode.SelectedIndex = 0;
                }
                else if (mode == (byte)DIMode.DIMODE_COUNTER)
                {
                    cbxDiMode.SelectedIndex = 1;
                }
                else if (mode == (byte)DIMode.DIMODE_LOW_LATCH)
                {
                    cbxDiMode.SelectedIndex = 2;
                }
                else if (mode == (byte)DIMode.DIMODE_HIGH_LATCH)
                {
                    cbxDiMode.SelectedIndex = 3;
                }
                else if (mode == (byte)DIMode.DIMODE_FREQUENCY)
                {
                    cbxDiMode.SelectedIndex = 4;
                }
            }
            else if (a6kType == Adam6000Type.Adam6051)
            {
                if (mode == (byte)DIMode.DIMODE_COUNTER)
                {
                    cbxDiMode.SelectedIndex = 0;
                }
                else
                {
                    cbxDiMode.SelectedIndex = 1;
                }
            }

            // Both apply buttons are re-enabled once the mode has been shown.
            btnApplyAll     .Enabled = true;
            buttonApplyChange.Enabled = true;
        }

        /// <summary>
        /// Frequency is not routed here; RefreshChannelFreq handles it. The Adam6051 branch checks
        /// the constructor's m_a6type, not a parameter.
        /// </summary>
        private void RefreshChannelValueHelper(int type, byte mode, double value, bool startCount, bool highLatch, bool lowLatch)
        {
            if (type == (int)FormConst.ChnType.DI)
            {
                if (mode == (byte)DIMode.DIMODE_DI)
                {
                    RefreshDIValue(value);
                }
                else if (mode == (byte)DIMode.DIMODE_COUNTER)
                {
                    RefreshCounterValue(type, mode, value, startCount);
                }
                else if (mode == (byte)DIMode.DIMODE_LOW_LATCH)
                {
                    RefreshLatchValue(lowLatch);
                }
                else if (mode == (byte)DIMode.DIMODE_HIGH_LATCH)
                {
                    RefreshLatchValue(highLatch);
                }
            }
            else if (m_a6type == Adam6000Type.Adam6051)
            {
                if (mode == (byte)DIMode.DIMODE_COUNTER)
                {
                    RefreshCounterValue(type, mode, value, startCount);
                }
            }
        }
        #endregion

        /// <summary>
        /// Modal: it blocks until the user closes the box. It is not marshalled, so it must be
        /// called on the UI thread.
        /// </summary>
        public void ShowMessage(bool isError, string message)
        {
            if (isError)
            {
                MessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                MessageBox.Show(message, "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Only requests the toggle; m_bStartCount and the button text change later, when
        /// RefreshCounterValue reports the new state.
        /// </summary>
        private void btnCounterStart_Click(object sender, EventArgs e)
        {
            bool bNewCount;
            if (m_bStartCount)
            {
                bNewCount = false;
            }
            else
            {
                bNewCount = true;
            }

            if (CounterStartClickEvent != null)
            {
                CounterStartClickEvent(bNewCount);
            }
        }

        public void RefreshChannelValue(int type, byte mode, double value, bool startCount, bool highLatch, bool lowLatch)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(() =>
                                                        {
                                                            this.RefreshChannelValueHelper(type,
                                                                                            mode,
                                                                                            value,
                                                                                            startCount,
                                                                                            highLatch,
                                                                                            lowLatch);
                                                        }
                                                        ));
                return;
            }

            this.RefreshChannelValueHelper(type,
                                            mode,
                                            value,
                                            startCount,
                                            highLatch,
                                            lowLatch);

        }

        /// <summary>
        /// Example: a raw value of 12345 with freqMux 10 shows "1234.50 Hz". This is double
        /// division, so a freqMux of 0 yields infinity or NaN rather than an exception.
        /// </summary>
        public void RefreshChannelFreq(int type, double value, double freqMux)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(() =>
                                                        {
                                                            this.RefreshChannelFreqHelp(type, value, freqMux);
                                                        }
                                                        ));
                return;
            }

            this.RefreshChannelFreqHelp(type, value, freqMux);
        }


        /// <summary>
        /// Both branches divide the same way; other channel types are ignored.
        /// </summary>
        private void RefreshChannelFreqHelp(int type, double value, double freqMux)
        {
            if (type == (int)FormConst.ChnType.DI)
            {       
                RefreshFrequencyValue(value / freqMux);
            }
            else if (m_a6type == Adam6000Type.Adam6051)
            {
                RefreshFrequencyValue(value / freqMux);
            }
        }

        /// <summary>
        /// Any positive value lights the lamp; 0 or a negative value turns it off.
        /// </summary>
        bool RefreshDIValue(double value)
        {
            this.adamLightDi.Value = (value > 0);
            return true;
        }

        /// <summary>
        /// A DI channel shows a plain count followed by " times". Other types take the format and
        /// unit from Counter, with the mode byte cast to CounterMode. The button text changes only
        /// when the reported state differs from the previous one; for example, false then true
        /// turns "Start" into "Stop".
        /// </summary>
        bool RefreshCounterValue(int type, byte mode, double value, bool startCount)
        {
            bool bOldStatus = m_bStartCount;
            if (type == (int)FormConst.ChnType.DI)
            {
                this.txtCntValue.Text = value.ToString() + " times";

                m_bStartCount = startCount;

                if (bOldStatus != m_bStartCount)
                {
                    // refresh button
                    if (m_bStartCount == true)
                    {
                        this.btnCounterStart.Text = "Stop";
                    }
                    else
                    {
                        this.btnCounterStart.Text = "Start";
                    }
                }
            }
            else
            {
                    this.txtCntValue.Text = value.ToString(Counter.GetFormat(m_a6type, (CounterMode)mode)) + ' ' + Counter.GetUnitName(m_a6type, (CounterMode)mode);

                    m_bStartCount = startCount;

                    if (bOldStatus != m_bStartCount)
                    {
                        // refresh button
                        if (m_bStartCount == true)
                        {
                            this.btnCounterStart.Text = "Stop";
                        }
                        else
                        {
                            this.btnCounterStart.Text = "Start";
                        }
                    }
            }
            return true;
        }

        bool RefreshLatchValue(bool value)
        {
            this.adamLightLatch.Value = value;
            return true;
        }

        bool RefreshFrequencyValue(double value)
        {
            // Always two decimals, e.g. 3.14159 becomes "3.14 Hz".
            this.txtFreqVal.Text = value.ToString("0.00") + " Hz";
            return true;
        }

        /// <summary>
        /// Appends rather than replaces, so a second call adds duplicate items after the first set.
        /// </summary>
        public void SetModeItem(List<string> modeList)
        {
            this.cbxDiMode.Items.AddRange(modeList.ToArray());
        }

        #region UI EVENT

        /// <summary>
        /// Stops the timer so no further poll is raised while the form closes. If Tag holds a
        /// disposable object, it is disposed and then cleared, so a later closing finds nothing to
        /// dispose.
        /// </summary>
        private void FormCloudDICntSettingView_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.timer1.Enabled = false;

            var obj     = this.Tag as IDisposable;

            if(obj != null)
            {
                obj.Dispose();
                this.Tag    = null;
            }
        }

        /// <summary>
        /// -1 means nothing is selected. The listener receives the list index, not the mode byte,
        /// so it must map the index back using the same item order.
        /// </summary>
        private void btnApplyMode_Click(object sender, EventArgs e)
        {
            int id = this.cbxDiMode.SelectedIndex;

            if (id == -1)
            {
                MessageBox.Show("Please select a mode!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            if (ApplyModeEvent != null)
            {
                ApplyModeEvent(id);
            }

        }

        /// <summary>
        /// Only digits and backspace (char 8) pass. MaxLength 10 still allows 9999999999, which
        /// exceeds uint's 4294967295, so buttonApplyChange must still parse with TryParse.
        /// </summary>
        private void txtInt_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar >= '0' && e.KeyChar <= '9')
            {
                e.Handled = false;
            }
            else if (e.KeyChar == 8)//Backspace
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// The widths are parsed only when the filter is enabled; otherwise both stay 0. If either
        /// parse fails, an error is shown and no event is raised.
        /// </summary>
        private void buttonApplyChange_Click(object sender, EventArgs e)
        {
            bool isInvert   = this.cbxInvert.Checked;
            bool isRecordLast = this.cbxKeepLastStatus.Checked;
            bool isDigFilter = this.cbxFilter.Checked;
            uint lowSignalWidth = 0;
            uint highSignalWidth = 0;

            if (isDigFilter)
            {
                if (!UInt32.TryParse(this.txtCntLow.Text, out lowSignalWidth) || !UInt32.TryParse(this.txtCntHigh.Text, out highSignalWidth))
                {
                    MessageBox.Show("Invalid digital filter width!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
            }

            if (ApplyChangeEvent != null)
            {
                ApplyChangeEvent(isInvert, isRecordLast, isDigFilter, lowSignalWidth, highSignalWidth);
            }
        }

        private void btnApplyAll_Click(object sender, EventArgs e)
        {
            // The wait cursor covers the listener's call, which runs synchronously on the UI
            // thread.
            Cursor.Current = Cursors.WaitCursor;

            if (ApplySettingToAllChannelEvent != null)
            {
                ApplySettingToAllChannelEvent();
            }

            Cursor.Current = Cursors.Default;
        }

        private void btnClearLatch_Click(object sender, EventArgs e)
        {
            if (ClearLatchClickEvent != null)
            {
                ClearLatchClickEvent();
            }
        }

        private void btnCounterClear_Click(object sender, EventArgs e)
        {
            if (ClearCounterClickEvent != null)
            {
                ClearCounterClickEvent();
            }
        }
        #endregion

        #region Timer
        /// <summary>
        /// Resets the second status item to a polling prefix each tick, e.g. "Polling
        /// (Interval=1000ms): ", before the listener polls; AppendMsgToStatusBar1 text then follows
        /// this prefix.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            m_statusBarMain.Items[1].ForeColor = Color.Black;
            m_statusBarMain.Items[1].Text = "Polling (Interval=" + this.timer1.Interval.ToString() + "ms): ";

            if (OnTimerEvent != null)
            {
                OnTimerEvent();
            }
        }

        /// <summary>
        /// Forces a full collection synchronously, on whatever thread calls it.
        /// </summary>
        public void GC_Collect()
        {
            // Call the garbage collector.
            GC.Collect();
        }

        /// <summary>
        /// Raised both on a user pick and when RefreshModeCore sets the index in code.
        /// </summary>
        private void cbxDiMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (DiModeSelectChangedEvent != null)
            {
                DiModeSelectChangedEvent((int)this.cbxDiMode.SelectedIndex);
            }
        }
        #endregion


        /// <summary>
        /// All value panels are moved to panelDiVal's position, since RefreshPanelCore shows at
        /// most one of them at a time. The timer starts only here, and only for the scan-interval
        /// constructor.
        /// </summary>
        private void FormCloudDICounterSettingView_Load(object sender, EventArgs e)
        {
            this.panelCntVal.Location = this.panelDiVal.Location;
            this.panelFreqVal.Location = this.panelDiVal.Location;
            this.panelLatchVal.Location = this.panelDiVal.Location;

            if(m_isUseTimer)
            {
                this.timer1.Enabled = true;
            }
                
        }

    }
}
