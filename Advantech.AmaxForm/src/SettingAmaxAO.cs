/*
 * A WinForms user control for analog output settings. The left panel holds range, slew rate,
 * safety and under-4mA settings; the right panel holds one channel's output value, entered as text
 * or with a track bar. It does no device I/O itself: each Apply or Output click only raises a
 * public event carrying the selected channel and the raw control contents. The host fills the
 * combo boxes, sets the channel with SetChannelTextBox, and pushes device state back through the
 * Refresh methods. Slew rate controls stay hidden until SetSlewRateComboBox runs, and the
 * under-4mA group until VisibleOutputUnder4mASetting(true).
 */
using System;
using System.Windows.Forms;

namespace Advantech.AmaxForm
{
    public partial class SettingAmaxAO : UserControl, ISettingAmaxAO
    {
        //Private variable member
        float m_fHigh;
        /// <summary>
        /// m_fLow and the field above hold the engineering span that the 0..4095 track bar maps
        /// onto; they start as the track bar's own limits.
        /// </summary>
        float m_fLow;
        bool m_bEnableSafety;
        /// <summary>
        /// Set on any key press in the value text boxes or on track bar mouse-down, and cleared
        /// when output is sent by button or Enter.
        /// </summary>
        bool b_AOValueModified;
        /// <summary>
        /// Channel index passed to the output, set-as-safety, safety and under-4mA events; it is
        /// 0xFF until SetChannelTextBox assigns it.
        /// </summary>
        int m_iSelChannels;
        /// <summary>
        /// Numeric format for displayed values; "0.000" renders 2.5 as "2.500".
        /// </summary>
        string m_aoDataFormat;


        //public delegate event handler
        public delegate void EventHandler_ApplySetRangeClick(ref ComboBox i_cbxRange, bool i_bApplyAll);
        public delegate void EventHandler_ApplySetOutputClick(int idxChannel, string strVal);
        public delegate void EventHandler_ApplySetAsSafetyClick(int idxChannel, string strVal);
        public delegate void EventHandler_ApplySafetySettingClick(int idxChannel, bool enabled, string strVal, bool i_bApplyAll);
        public delegate void EventHandler_ApplyOutUnder4mASettingClick(int idxChannel, bool enabled, string strVal, bool i_bApplyAll);
        public delegate void EventHandler_ApplySlewRateClick(bool enabled, ref ComboBox i_cbxSlewRate, bool i_bSlewRateApplyAll);

        //public event handler instance
        public event EventHandler_ApplySetRangeClick ApplySetRangeClick;
        public event EventHandler_ApplySetOutputClick ApplySetOutputClick;
        public event EventHandler_ApplySetAsSafetyClick ApplySetAsSafetyClick;
        public event EventHandler_ApplySafetySettingClick ApplySafetySettingClick;
        public event EventHandler_ApplyOutUnder4mASettingClick ApplyOutUnder4mASettingClick;
        public event EventHandler_ApplySlewRateClick ApplySlewRateClick;
        //***********************************************
        //   Attributes
        //***********************************************
        
        public bool AOValueModified
        {
            get{return b_AOValueModified;}
            set{b_AOValueModified = value;}
        }

        public bool EnableSafety
        {
            get{return m_bEnableSafety;}
            set{m_bEnableSafety = value;}
        }
        
        public int SelectedChannels
        {
            get { return m_iSelChannels; }
        }

        //***********************************************
        //   Functions
        //***********************************************

        public SettingAmaxAO()
        {
            //Set defult attribute values
            InitializeComponent();
            // Until a span is set, the text shows the raw track bar position, e.g. position 2048
            // shows "2048.000".
            m_fHigh = tBarOutputVal.Maximum;
            m_fLow = tBarOutputVal.Minimum;
            b_AOValueModified = false;
            m_iSelChannels = 0xFF;
            m_aoDataFormat = "0.000";
        }


        //--------------------------------
        //   event method
        //--------------------------------
        
        private void btnApplySelRange_Click(object sender, EventArgs e)
        {
            if (ApplySetRangeClick != null)
            {
                ApplySetRangeClick(ref cbxRange,chbxApplyAll.Checked);
            }
        }

        private void btnApplyOutput_Click(object sender, EventArgs e)
        {
            // Cleared before the null check, so the flag resets even without a subscriber.
            b_AOValueModified = false;
            if (ApplySetOutputClick != null)
            {
                ApplySetOutputClick(m_iSelChannels, txtOutputVal.Text);
            }
        }


        /// <summary>
        /// Maps position linearly onto m_fLow..m_fHigh: with low 0, high 10 and position 2048,
        /// 10*2048/4095 ≈ 5.001 and the text shows "5.001". The float span keeps the division from
        /// being integer.
        /// </summary>
        private void tBarOutputVal_ValueChanged(object sender, EventArgs e)
        {
            //Calculate the percentage factor
            float fPercent = (m_fHigh - m_fLow) * (tBarOutputVal.Value - tBarOutputVal.Minimum) / (tBarOutputVal.Maximum - tBarOutputVal.Minimum) + m_fLow;
            txtOutputVal.Text = fPercent.ToString(this.m_aoDataFormat);
        }

        /// <summary>
        /// Key filter shared by all three value text boxes. It lets through digits (codes 48..57),
        /// '.', ',', backspace (8) and '-' in any position, so handlers still receive unvalidated
        /// strings.
        /// </summary>
        private void txtOutputVal_KeyPress(object sender, KeyPressEventArgs e)
        {
            //
            // Do not allow special characters and letters, but only numbers, backspace, decimal points
            //
            b_AOValueModified = true;
            if (((int)e.KeyChar >= 48) && ((int)e.KeyChar <= 57))
            {
                e.Handled = false;
            }
            else if ((e.KeyChar.CompareTo('.') == 0) || (e.KeyChar.CompareTo(',') == 0))
            {
                e.Handled = false;
            }
            else if (e.KeyChar == 8)
            {
                e.Handled = false;
            }
            else if (e.KeyChar == '-')
            {
                e.Handled = false;
            }
            else if (e.KeyChar == (char)Keys.Enter)
            {
                // Enter sends the output value just as the Output button does, clearing the
                // modified flag first.
                b_AOValueModified = false;
                if (ApplySetOutputClick != null)
                {
                    ApplySetOutputClick(m_iSelChannels, txtOutputVal.Text);
                }
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }

        private void tBarOutputVal_MouseUp(object sender, MouseEventArgs e)
        {
        }

        private void txtOutputVal_MouseDown(object sender, MouseEventArgs e)
        {
            txtOutputVal.SelectAll();
        }

        /// <summary>
        /// Marks the value as modified before any drag changes the position.
        /// </summary>
        private void tBarOutputVal_MouseDown(object sender, MouseEventArgs e)
        {
            this.b_AOValueModified = true;
            txtOutputVal.SelectAll();
        }

        private void btnSetAsSafety_Click(object sender, EventArgs e)
        {
            if (this.ApplySetAsSafetyClick != null)
            {
                // Sends the current output text as the safety value for the selected channel only,
                // with no apply-all flag.
                ApplySetAsSafetyClick( this.m_iSelChannels, this.txtOutputVal.Text );
            }
        }

        private void btnApplySafetySetting_Click(object sender, EventArgs e)
        {
             if (ApplySafetySettingClick != null)
            {
                // Passes the enable box, the raw safety text and the shared apply-all flag;
                // parsing is left to the handler.
                ApplySafetySettingClick(m_iSelChannels, this.chbxEnableSafety.Checked , this.txtSafetyValue.Text, this.chbxApplyAll.Checked );
            }
        }

        private void btnApplyOutUnder4maSetting_Click(object sender, EventArgs e)
        {
            if (ApplyOutUnder4mASettingClick != null)
            {
                ApplyOutUnder4mASettingClick(m_iSelChannels, this.chbOutUnder4mAEnable.Checked, this.txtOutUnder4mA.Text, this.chbxApplyAll.Checked);
            }
        }

        private void btnApplySlewRate_Click(object sender, EventArgs e)
        {
            if (ApplySlewRateClick != null)
            {
                // Sends the enable state and the slew-rate combo box; the slew-rate controls are
                // visible only after SetSlewRateComboBox.
                ApplySlewRateClick(this.chbSlewRate.Checked, ref cbxSlewRate, chbxApplyAll.Checked);
            }
        }
        //--------------------------------
        //   normal method
        //--------------------------------

        /// <summary>
        /// Set Low and High limit infornation in Panel 
        /// </summary>
        /// <param name="fHigh"></param>
        /// <param name="fLow"></param>
        public void SetHighLowInfo(float fHigh, float fLow)
        {
            // Changes only the span and labels; the text and track bar are recalculated only on
            // the next ValueChanged.
            m_fHigh = fHigh;
            m_fLow = fLow;
            labHigh.Text = m_fHigh.ToString();
            labLow.Text = m_fLow.ToString();
        }


        /// <summary>
        /// Set Range items to the ComboBox which displays range info
        /// </summary>
        /// <param name="strRanges"></param>
        public void SetRangeComboBox(string[] strRanges)
        {
            // BeginUpdate and EndUpdate suppress redraws while refilling. The first item is
            // selected when there is one, an empty array leaves no selection, and a null array
            // throws at Length.
            cbxRange.BeginUpdate();
            cbxRange.Items.Clear();

            for (int ii = 0; ii < strRanges.Length; ++ii)
            {
                cbxRange.Items.Add(strRanges[ii]);
            }

            if (cbxRange.Items.Count>0 )
            {
                cbxRange.SelectedIndex = 0;
            }

            cbxRange.EndUpdate();

        }

        public void SetSlewRateComboBox(string[] strSlewRate)
        {
            // These controls start hidden, so supplying slew rates is what reveals them.
            labSlewRate.Visible = true;
            cbxSlewRate.Visible = true;
            btnApplySlewRate.Visible = true;
            
            cbxSlewRate.BeginUpdate();
            cbxSlewRate.Items.Clear();

            for (int ii = 0; ii < strSlewRate.Length; ++ii)
            {
                cbxSlewRate.Items.Add(strSlewRate[ii]);
            }

            if (cbxSlewRate.Items.Count > 0)
            {
                cbxSlewRate.SelectedIndex = 0;
            }

            cbxSlewRate.EndUpdate();

        }

        public void SetChannelComboBox(int iChNum)
        {
            cbxChannel.BeginUpdate();
            cbxChannel.Items.Clear();

            // Items are "0" up to iChNum-1; zero or a negative count leaves the list empty.
            for (int ii = 0; ii < iChNum; ++ii)
            {
                cbxChannel.Items.Add(ii.ToString());
            }
            
            if (cbxChannel.Items.Count > 0)
            {
                cbxChannel.SelectedIndex = 0;
            }

            cbxChannel.EndUpdate();
        }

        public void SetChannelTextBox(int iChannel)
        {
            // Stores the channel used by the events and shows it in the read-only box that
            // GetCurrentChannel reads back.
            m_iSelChannels = iChannel;
            this.txtSelChannel.Text = iChannel.ToString();    
        }

        public int GetCurrentChannel()
        {
            // Returns 0 when the box text is not an integer, because the conversion exception is
            // swallowed.
            int iRet = 0;
            try
            {
                iRet = Convert.ToInt32(this.txtSelChannel.Text);
            }
            catch(Exception )
            {
            }
	        return iRet;
        }
        /// <summary>
        /// Refresh output value,max and high information
        /// </summary>
        /// <param name="fHigh"></param>
        /// <param name="fLow"></param>
        /// <param name="fOutputVal"></param>
        public void RefreshOutputPanel(float fHigh, float fLow, float fOutputVal, String szAoDataFormat)
        {
            // The format is set first and the span second, so the track bar mapping and the
            // ValueChanged text both use the new values.
            this.m_aoDataFormat = szAoDataFormat;
            SetHighLowInfo(fHigh, fLow);
            txtOutputVal.Text = fOutputVal.ToString(this.m_aoDataFormat);
            // Inverse mapping, e.g. high 10, low 0, value 2.5 gives 4095*0.25 = 1023.75, rounded
            // to 1024. If the position changes, ValueChanged rewrites the text from the position
            // as "2.501". A value outside fLow..fHigh, or equal limits, makes this line throw.
            tBarOutputVal.Value = Convert.ToInt32(tBarOutputVal.Minimum + (tBarOutputVal.Maximum - tBarOutputVal.Minimum)
                                                       *(fOutputVal - fLow) / (fHigh - fLow));

        }
        /// <summary>
        /// Refresh safety information
        /// </summary>
        /// <param name="bEnable"></param>
        /// <param name="safetyValue"></param>
        public void RefreshSafetyFcn(bool bEnable, string safetyValue)
        {
            chbxEnableSafety.Checked = bEnable;
            txtSafetyValue.Text = safetyValue;
        }

        /// <summary>
        /// Refresh OutputUnder4mA information
        /// </summary>
        /// <param name="bEnable"></param>
        /// <param name="value"></param>
        public void RefreshOutputUnder4mASetting(bool bEnable, string value)
        {
            chbOutUnder4mAEnable.Checked = bEnable;
            txtOutUnder4mA.Text = value;
        }

        /// <summary>
        /// Refresh range selection
        /// </summary>
        /// <param name="index"></param>
        public void RefreshRange(int index)
        {
            // The index must be -1 or within the items loaded by SetRangeComboBox, otherwise the
            // ComboBox throws.
            cbxRange.SelectedIndex = index;
        }

        public void RefreshSlewRate(bool enabled, int slewRateindex)
        {
            chbSlewRate.Checked = enabled;
            // The same index rule applies, against the items loaded by SetSlewRateComboBox.
            cbxSlewRate.SelectedIndex = slewRateindex;
        }

        public void VisibleOutputUnder4mASetting(bool bVisible)
        {
            this.gbxOutUnder4mA.Visible = bVisible;
        }
    }
}
