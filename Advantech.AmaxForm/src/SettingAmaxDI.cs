/*
 * A user control that shows the digital input settings of one channel and reports the user's
 * choices to a host through events. The host fills it through the public methods: it fills the DI
 * mode and filter time combo boxes, then selects items in them, sets the status lights and loads
 * the counter text boxes. Button clicks raise events that carry raw UI values (combo indices, text
 * box strings, checkbox states) and do no parsing. UpdateDiModeView picks which tab page and which
 * Start/Clear buttons are shown for the current mode. The Start/Stop button text doubles as the
 * counter state: SetCntStartStatus writes it and btnStartCnt_Click reads it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Advantech.Graph;
using Advantech.AmaxLib.Modules;
using Advantech.AdamForm;

namespace Advantech.AmaxForm
{
    public partial class SettingAmaxDI : UserControl, ISettingAmaxDI
    {
        #region Event

        #region FilterSettingClick
        /// <summary>
        /// filterTimeEnum is the filter time combo index, so it is -1 when the combo has no
        /// selection.
        /// </summary>
        public delegate void EventHandler_ApplyFilterSettingClick(
                                                bool bEnable,int filterTimeEnum);
        public event EventHandler_ApplyFilterSettingClick ApplyFilterSettingClick;
        #endregion

        #region CntSetClick
        public delegate void EventHandler_ApplyCntSetValueClick(
                                   string i_szStartupVal, bool i_bApplyAll);
        public event EventHandler_ApplyCntSetValueClick
                     ApplySetCntStartupValueClick;
        #endregion
        #region CntStartupAndBoundary
        /// <summary>
        /// Both strings come straight from text boxes that accept only digits and backspace, but
        /// they can still be empty or hold ten digits above the 4294967295 limit shown on the form
        /// (e.g. 9999999999), so handlers must parse and range-check them.
        /// </summary>
        public delegate void EventHandler_ApplyCntStartupAndBoundaryClick(
       string i_szCounterBoundry, string i_szStartupVal, bool i_bApplyAll);
        public event EventHandler_ApplyCntStartupAndBoundaryClick
                     ApplyCntStartupAndBoundaryClick;
        #endregion

        #region DiModeClick
        /// <summary>
        /// selectedIndex is the DI mode combo index, or -1 if nothing is selected; i_bApplyAll
        /// mirrors the "Apply to All Channels" checkbox.
        /// </summary>
        public delegate void EventHandler_ApplyDiMode(int selectedIndex, bool i_bApplyAll);
        public event EventHandler_ApplyDiMode ApplyDiModeClick;
        #endregion

        #region CounterMode
        /// <summary>
        /// start is true when the click asks the counter to start, that is, when the button read
        /// "Start".
        /// </summary>
        public delegate void EventHandler_StartCountClick(bool start);
        public event EventHandler_StartCountClick StartCountClick;

        public delegate void EventHandler_ClearCountClick();
        public event EventHandler_ClearCountClick ClearCountClick;
        #endregion

        #endregion


        /// <summary>
        /// Holds the channel number last passed to SetChannelTextBox.
        /// </summary>
        private int m_iSelChannels;

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingAmaxDI"/> class.
        /// </summary>
        public SettingAmaxDI()
        {
            InitializeComponent();
            
            // Clipping the tab control to the page rectangle (x 4, y 23, 375 by 76 in the
            // designer) cuts off the tab headers above y 23. The user cannot switch pages, so only
            // UpdateDiModeView changes the shown page.
            tabCtlDiCntConfig.Region = new Region(
                new System.Drawing.RectangleF(tabDiMode.Left, tabDiMode.Top, tabDiMode.Width, tabDiMode.Height));

            const string message = "Since the counter function is implemented in software,\r\nthe allowable clock input frequency must not exceed 200 Hz.";
            UtClass.SetToolTip(pbxCounterRateTip, "Information", message);
        }

        #region UI Event
        private void btnFilterSettingApply_Click(object sender, EventArgs e)
        {
            // With no subscriber the click does nothing; the same null check guards every event
            // raised below.
            if (ApplyFilterSettingClick != null)
            {
                ApplyFilterSettingClick(chkFilterEnable.Checked, cboFilterTime.SelectedIndex);
            }
        }
        #endregion

        #region ISettingAmaxDI

        /// <summary>
        /// Control visible of filter
        /// </summary>
        /// <param name="bVisible"></param>
        public void VisibleFilterSetting(bool bVisible)
        {
            // The module setting box holds only the filter box, so the whole section is shown or
            // hidden along with the filter.
            gbxDigitalFilter.Visible = bVisible;
            gbxModuleSetting.Visible = bVisible;
        }

        /// <summary>
        /// Control visible of module setting
        /// </summary>
        public void VisableModuleSetting(bool bVisible)
        {
            gbxModuleSetting.Visible = bVisible;
        }
        
        /// <summary>
        /// To restrict not number key event
        /// </summary>
        private void txt_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only digits and backspace (character code 8) reach the text box; marking any other
            // key as handled stops it from being inserted.
            if ((e.KeyChar >= '0') && (e.KeyChar <= '9'))
            {
                e.Handled = false;
            }
            else if (e.KeyChar == 8)
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }

        public void InitDiModeComboBox(string[] diModeList, int selectedIndex)
        {
            // BeginUpdate/EndUpdate hold off redrawing while the list is rebuilt.
            this.cboDiMode.BeginUpdate();
            this.cboDiMode.Items.Clear();
            for (int i = 0; i < diModeList.Length; i++)
            {
                this.cboDiMode.Items.Add(diModeList[i]);
            }
            this.cboDiMode.EndUpdate();
            // An out-of-range index falls back to the first item. For example, selectedIndex 5
            // with three modes selects index 0, and an empty list leaves no selection.
            if (selectedIndex >= 0 && selectedIndex < cboDiMode.Items.Count)
            {
                this.cboDiMode.SelectedIndex = selectedIndex;
            }
            else if (cboDiMode.Items.Count > 0)
            {
                this.cboDiMode.SelectedIndex = 0;
            }
        }


        public void UpdateDiModeView(int diCntMode)
        {
            // The int is cast without a check; a value matching none of the four modes below
            // leaves the tab and buttons as they were.
            DiCounterMode tmpDiCntMode = (DiCounterMode)diCntMode;
            if (tmpDiCntMode == DiCounterMode.DiMode)
            {
                this.tabCtlDiCntConfig.SelectedTab = this.tabDiMode;
                this.btnCounterStart.Visible = false;
                this.btnClear.Visible = false;
            }
            else if (tmpDiCntMode == DiCounterMode.CounterMode)
            {
                this.tabCtlDiCntConfig.SelectedTab = this.tabCounterMode;
                this.btnCounterStart.Visible = true;
                this.btnClear.Visible = true;
            }
            else if ((tmpDiCntMode == DiCounterMode.LowToHighLatchMode) ||
                     (tmpDiCntMode == DiCounterMode.HighToLowLatchMode))
            {
                // Both latch edges share one tab. Clear is shown so the latch can be reset, and
                // Start is hidden because it applies only to counter mode.
                this.tabCtlDiCntConfig.SelectedTab = this.tabLatchMode;
                this.btnCounterStart.Visible = false;
                this.btnClear.Visible = true;
            }
        }

        public void SetDiStatus(bool status)
        {
            this.adamLightDiStatus.Value = status;
        }

        public void SetDiLatchStatus(bool status)
        {
            this.adamLightLatchStatus.Value = status;
        }

        public void SetCntStartStatus(bool startCount)
        {
            if (startCount)
            {
                // This text is what btnStartCnt_Click tests, so the host must call this after
                // starting or stopping for the next click to request the opposite action.
                btnCounterStart.Text = "Stop";
            }
            else
            {
                btnCounterStart.Text = "Start";
            }
        }
        
        public void SetFilterTimeComboBox(string[] strFilterTimes)
        {
            cboFilterTime.BeginUpdate();
            cboFilterTime.Items.Clear();

            for (int i = 0; i < strFilterTimes.Length; i++)
            {
                cboFilterTime.Items.Add(strFilterTimes[i]);
            }
            // Refilling always selects the first entry; RefreshFilterSetting is what shows the
            // module's actual filter time.
            if (cboFilterTime.Items.Count > 0)
            {
                cboFilterTime.SelectedIndex = 0;
            }
            cboFilterTime.EndUpdate();
        }

        /// <summary>
        /// Show the filter setting.
        /// </summary>
        /// <param name="filterTimeidx"></param>
        /// <param name="filterEnable"></param>
        public void RefreshFilterSetting(int filterTimeidx, bool filterEnable)
        {
            // An index past the last item clears the selection, e.g. index 4 with four items gives
            // -1. A value below -1 is passed through, and ComboBox rejects it with
            // ArgumentOutOfRangeException.
            if (filterTimeidx > cboFilterTime.Items.Count - 1)
            {
                cboFilterTime.SelectedIndex = -1;
            }
            else
            {
                cboFilterTime.SelectedIndex = filterTimeidx;
            }
            chkFilterEnable.Checked = filterEnable;
        }

        private void btnApplyCntBoundary_Click(object sender, EventArgs e)
        {
            if (ApplyCntStartupAndBoundaryClick != null)
            {
                // Boundary and startup value are sent together as typed, with the apply-all flag.
                ApplyCntStartupAndBoundaryClick (
                    this.txtCntBoundary.Text,
                    this.txtCntStartupValue.Text,
                    this.chbxApplyAll.Checked);
            }
        }

        public void RefreshCNTBoundary(UInt32 uiCurrentCntBoundaryVal)
        {
            // A UInt32 prints as at most ten digits, which fits the text box's MaxLength of 10.
            txtCntBoundary.Text = uiCurrentCntBoundaryVal.ToString();
        }


		private void btnApplySelDiMode_Click(object sender, EventArgs e)
        {
            if (ApplyDiModeClick != null)
            {
                ApplyDiModeClick(cboDiMode.SelectedIndex, chbxApplyAll.Checked);
            }
        }

        public void RefreshCntStartupValue(UInt32 setCntValue)
        {
            txtCntStartupValue.Text = setCntValue.ToString();
        }

        public bool RefreshDiMode(int mode)
        {
            // Returns false and keeps the current selection when mode is outside the filled list,
            // so the caller can tell the mode was not shown.
            if (mode >= 0 && mode < cboDiMode.Items.Count)
            {
                cboDiMode.SelectedIndex = mode;
                return true;
            }
            else
            {
                return false;
            }
        }

        public void SetChannelTextBox(int iChannel)
        {
            m_iSelChannels = iChannel;
            txtSelChannel.Text = iChannel.ToString();
        }

        /// <summary>
        /// Start/Stop Counter Mode Start.
        /// </summary>
        private void btnStartCnt_Click(object sender, EventArgs e)
        {
            bool startCounter = false;
            // The requested action is inferred from the button caption; the caption itself is not
            // changed here and waits for SetCntStartStatus.
            if (btnCounterStart.Text == "Start")
            {
                startCounter = true;
            }
            else
            {
                startCounter = false;
            }

            if (StartCountClick != null)
            {
                StartCountClick(startCounter);
            }
        }

        /// <summary>
        /// Clear the Counter Value.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            // The event carries no channel; the receiver decides what to clear.
            if (ClearCountClick != null)
            {
                ClearCountClick();
            }
        }

        #endregion
    }
}
