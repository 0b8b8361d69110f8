/*
 * Manages DO channel grouping and output diagnostics on an ADAM-4000 DIO form by exchanging ASCII
 * command strings with the module through adamCom.AdamTransaction. A reply that begins with "!" is
 * treated as success. Grouping flags (PD) and group output values (PC) are sent as one '0'/'1'
 * character per group, and group values are read back as single digits. Each button handler stops
 * timer1 around its device exchange and then re-reads device state to update check boxes, button
 * enablement, texts and tags. RefreshSRC reads the diagnostic flags, evaluates them per channel or
 * per channel pair depending on a firmware check, and colors and resizes the source panel from the
 * result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Advantech.Adam;
using Advantech.Graph;

namespace Advantech.AdamForm
{
	public partial class FormAdam40XXDIO : System.Windows.Forms.Form
	{
		/// <summary>
		/// Builds "#", the address as two uppercase hex digits, "PD", then one digit per flag. For
		/// example, address 10 with {true,false,true,false} sends "#0APD1010\r". It returns true
		/// only when the transaction succeeds and the reply starts with "!". An empty array sends
		/// "#0APD\r" with no digits.
		/// </summary>
		private bool SetDoGroupingStatus(bool[] i_bGrouping)
		{
			string strMessage = "";
			string strResponse = "";

			strMessage = "#"+m_iAddr.ToString("X02")+"PD";
			for (int i=0; i<i_bGrouping.Length; i++) {
				if (i_bGrouping[i]) {
					strMessage += "1";
				} else {
					strMessage += "0";
				}
			}
			strMessage += "\r";
			// The 100 ms pause runs on the calling thread, so every call from a click handler
			// blocks the form for at least that long.
			System.Threading.Thread.Sleep(100);
			if (this.adamCom.AdamTransaction(strMessage, out strResponse))
			{
				if (strResponse.IndexOf("!") == 0) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Sends "$AAPC\r" and parses the reply by skipping its first character ("!") and its last
		/// character, turning each character in between into an int. For example, a 6-character
		/// reply "!01101" gives iLength 4 and values {0,1,1,0}. Each parsed character must be a
		/// decimal digit, or Convert.ToInt32 throws a FormatException. On any failure, o_iValue
		/// stays null and the result is false.
		/// </summary>
		private bool GetDioGroupingValue(out int[] o_iValue)
		{
			string strMessage = "";
			string strResponse = "";

			o_iValue = null;
			strMessage = "$"+m_iAddr.ToString("X02")+"PC\r";
			System.Threading.Thread.Sleep(100);
			if (this.adamCom.AdamTransaction(strMessage, out strResponse))
			{
				if (strResponse.IndexOf("!") == 0) {
					int iLength = strResponse.Length - 2;
					if (iLength > 0) {
						o_iValue = new int[iLength];
						for (int i = 0; i < iLength; i++) {
							o_iValue[i] = System.Convert.ToInt32(strResponse.Substring(i+1,1));
						}
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Uses the same framing and success test as SetDoGroupingStatus, but with the PC command.
		/// Reading group values uses the "$" prefix, while writing them uses "#".
		/// </summary>
		private bool SetDoGroupingValue(bool[] i_bValue)
		{
			string strMessage = "";
			string strResponse = "";

			strMessage = "#"+m_iAddr.ToString("X02")+"PC";
			for (int i=0; i<i_bValue.Length; i++) {
				if (i_bValue[i]) {
					strMessage += "1";
				} else {
					strMessage += "0";
				}
			}
			strMessage += "\r";
			System.Threading.Thread.Sleep(100);
			if (this.adamCom.AdamTransaction(strMessage, out strResponse))
			{
				if (strResponse.IndexOf("!") == 0) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Copies the Checked state of each entry in m_keepLastValueControl, in list order, into
		/// the array passed to ApplyKLV. Every entry must be a CheckBox, or the cast throws. timer1
		/// is stopped so that no tick is handled until ApplyKLV returns.
		/// </summary>
		private void btnApplyKLV_Click(object sender, System.EventArgs e)
		{
			bool[] bKLV= new bool[this.m_keepLastValueControl.Count];

			timer1.Enabled = false;
			for(int i=0; i<this.m_keepLastValueControl.Count; i++)
				bKLV[i]=((CheckBox)this.m_keepLastValueControl[i]).Checked;
			this.ApplyKLV(bKLV, true);
			timer1.Enabled = true;
		}

        /// <summary>
        /// Expects exactly four flags, one per DO pair (DO0~DO1 through DO6~DO7), each checked
        /// against the two lamps adamLight8 to adamLight15 of that pair. Any other length returns
        /// false with empty status and detail. A flagged pair adds its name to status. If either
        /// lamp is off, the detail gets open load / short to ground. If either lamp is on, the
        /// detail gets overcurrent.
        /// </summary>
        private bool CheckGroupingDoDiagnosticStatus(bool[] bData, out string status, out string detail_info)
        {
            bool bOK = false;
            string strFail_Type1 = "Open Load";
            string strFail_Type2 = "Short to Ground";
            string strFail_Type3 = "Overcurrent (> 1A)";
            string strFail_Detail = "";

            status = "";
            if (bData.Length == 4)
            {
                if (bData[0])
                {
                    status = "DO0~DO1";
                    string strResult = string.Empty;
                    // A pair with one lamp on and one off matches both tests. Its detail line then
                    // reads "DO0~DO1:  Open Load / Short to Ground / Overcurrent (> 1A)".
                    if (!adamLight8.Value || !adamLight9.Value)
                    {
                        strResult += " " + strFail_Type1 + " / " + strFail_Type2 + " /";
                    }
                    if (adamLight8.Value || adamLight9.Value)
                    {
                        strResult += " " + strFail_Type3;
                    }

                    if (!string.IsNullOrEmpty(strResult))
                        strFail_Detail += "DO0~DO1: " + strResult + "\n";
                }
                if (bData[1])
                {
                    if (status.Length > 0)
                        status += ",";
                    status += "DO2~DO3";

                    string strResult = string.Empty;
                    if (!adamLight10.Value || !adamLight11.Value)
                    {
                        strResult += " " + strFail_Type1 + " / " + strFail_Type2 + " /";
                    }
                    if (adamLight10.Value || adamLight11.Value)
                    {
                        strResult += " " + strFail_Type3;
                    }

                    if (!string.IsNullOrEmpty(strResult))
                        strFail_Detail += "DO2~DO3: " + strResult + "\n";
                }
                if (bData[2])
                {
                    if (status.Length > 0)
                        status += ",";
                    status += "DO4~DO5";

                    string strResult = string.Empty;
                    if (!adamLight12.Value || !adamLight13.Value)
                    {
                        strResult += " " + strFail_Type1 + " / " + strFail_Type2 + " /";
                    }
                    if (adamLight12.Value || adamLight13.Value)
                    {
                        strResult += " " + strFail_Type3;
                    }

                    if (!string.IsNullOrEmpty(strResult))
                        strFail_Detail += "DO4~DO5: " + strResult + "\n";
                }
                if (bData[3])
                {
                    if (status.Length > 0)
                        status += ",";
                    status += "DO6~DO7";

                    string strResult = string.Empty;
                    if (!adamLight14.Value || !adamLight15.Value)
                    {
                        strResult += " " + strFail_Type1 + " / " + strFail_Type2 + " /";
                    }
                    if (adamLight14.Value || adamLight15.Value)
                    {
                        strResult += " " + strFail_Type3;
                    }

                    if (!string.IsNullOrEmpty(strResult))
                        strFail_Detail += "DO6~DO7: " + strResult + "\n";
                }

                // RefreshSRC compares against the exact text "All normal", so the two must stay
                // identical. Example: flags {true,false,false,true} give "[DO0~DO1,DO6~DO7]
                // abnormal".
                if (status.Length > 0)
                    status = "[" + status + "] abnormal";
                else
                    status = "All normal";

                bOK = true;
            }
            detail_info = strFail_Detail;
            return bOK;
        }

        /// <summary>
        /// Expects exactly eight flags, where flag i maps to light[i], that is adamLight8 + i. Each
        /// flagged channel is named in status. It is reported as overcurrent if its lamp is on, and
        /// as open load / short to ground if it is off. For example, bData[3] set with adamLight11
        /// off adds "DO3: Open Load / Short to Ground\n".
        /// </summary>
        private bool CheckIndividualDoDiagnosticStatus(bool[] bData, out string status, out string detail_info)
        {
            bool bOK = false;
            string strFail_Type1 = "Open Load";
            string strFail_Type2 = "Short to Ground";
            string strFail_Type3 = "Overcurrent (> 1A)";
            string strFail_Detail = "";

            status = "";
            AdamLight[] light = new AdamLight[] { adamLight8, adamLight9, adamLight10, adamLight11, adamLight12, adamLight13, adamLight14, adamLight15 };

            if (bData.Length == 8)
            {
                for (int i = 0; i < 8; i++)
                {
                    if (bData[i])
                    {
                        if (status.Length > 0)
                            status += ",";
                        status += "DO" + System.Convert.ToString(i);
                        if (light[i].Value)
                        {
                            strFail_Detail = string.Format("{0}DO{1}: {2}\n", strFail_Detail, i, strFail_Type3);
                        }
                        else
                            strFail_Detail = string.Format("{0}DO{1}: {2} / {3}\n", strFail_Detail, i, strFail_Type1, strFail_Type2);
                    }
                }

                if (status.Length > 0)
                    status = "[" + status + "] abnormal";
                else
                    status = "All normal";

                bOK = true;
            }
            detail_info = strFail_Detail;
            return bOK;
        }

        /// <summary>
        /// Only the Adam4150 type evaluates diagnostics. For other types bOK stays false, so the
        /// text box gets the system control color and empty text. When UtClass.ChkFwSup(..., 4f)
        /// returns 1, flags are evaluated per channel (eight expected); otherwise they are
        /// evaluated per pair (four expected). A flag array of the wrong length makes the check
        /// return false.
        /// </summary>
        private bool RefreshSRC()
		{
			string strStatus = "";
			string strDetail_info = "";
			bool bOK = false;

            if (this.m_Adam4000Type == Adam4000Type.Adam4150)
            {
                bool[] data;
                if (UtClass.ChkFwSup(ref adamCom, m_iAddr, 4f) == 1)
                {
                    if (GetDoDiagnosticStatus(out data))
                    {
                        bOK = CheckIndividualDoDiagnosticStatus(data, out strStatus, out strDetail_info);
                    }
                }
                else
                {
                    if (GetDoDiagnosticStatus(out data))
                    {
                        bOK = CheckGroupingDoDiagnosticStatus(data, out strStatus, out strDetail_info);
                    }
                }
            }

			if (bOK)
			{
				// Anything other than "All normal" counts as abnormal. In that case the panel
				// grows from 32 to 47 pixels so the diagnostic label and picture fit.
				if (strStatus == "All normal")
				{
					this.txtSource.BackColor = System.Drawing.Color.Lime;
					this.txtSource.ForeColor = System.Drawing.Color.Black;
					this.pbxDiagnosticInfo.Visible = false;
					this.labelDiagnostic.Visible = false;
					this.panelSource.Height = 32;
				}
				else
				{
					this.txtSource.BackColor = System.Drawing.Color.Red;
					this.txtSource.ForeColor = System.Drawing.Color.White;
					// The tooltip text is the two stored notes followed by a newline and the
					// per-channel detail lines built by the check methods.
					UtClass.SetToolTip(this.pbxDiagnosticInfo, "Diagnostic Info", this.m_szDiagnosticActNote + this.m_szDiagnosticGroupNote + "\n" + strDetail_info);
					UtClass.SetToolTip(this.labelDiagnostic, "Diagnostic Info", this.m_szDiagnosticActNote + this.m_szDiagnosticGroupNote + "\n" + strDetail_info);
					this.pbxDiagnosticInfo.Visible = true;
					this.labelDiagnostic.Visible = true;
					this.panelSource.Height = 47;
				}
			}
			else
			{
				// On failure, only the colors are reset. The visibility of the diagnostic picture
				// and label and the panel height keep whatever the previous successful refresh
				// set.
				this.txtSource.BackColor = System.Drawing.SystemColors.Control;
				this.txtSource.ForeColor = System.Drawing.Color.Black;
			}
			this.txtSource.Text = strStatus;
			return bOK;
		}

		/// <summary>
		/// Expects m_iDOTotal / 2 grouping flags; for example, 8 DO channels give 4 flags. With DI
		/// channels present, the flags drive group controls 4 to 7 and channel buttons 8 to 15;
		/// otherwise they drive groups 0 to 3 and channels 0 to 7. A grouped pair enables its group
		/// button and disables its two individual channel buttons, and the reverse when ungrouped.
		/// </summary>
		private void RefreshGroupingStatus()
		{
			bool[] bGrouping;
			int iTotal = m_iDOTotal / 2;

			if (GetDoGroupingStatus(out bGrouping) && bGrouping.Length == iTotal)
			{
				if (m_iDITotal > 0)
				{
					this.cbxGroup4.Checked = bGrouping[0];
					this.cbxGroup5.Checked = bGrouping[1];
					this.cbxGroup6.Checked = bGrouping[2];
					this.cbxGroup7.Checked = bGrouping[3];
					this.btnGroup4.Enabled = bGrouping[0];
					this.btnGroup5.Enabled = bGrouping[1];
					this.btnGroup6.Enabled = bGrouping[2];
					this.btnGroup7.Enabled = bGrouping[3];
					this.btnCh8.Enabled = !bGrouping[0];
					this.btnCh9.Enabled = !bGrouping[0];
					this.btnCh10.Enabled = !bGrouping[1];
					this.btnCh11.Enabled = !bGrouping[1];
					this.btnCh12.Enabled = !bGrouping[2];
					this.btnCh13.Enabled = !bGrouping[2];
					this.btnCh14.Enabled = !bGrouping[3];
					this.btnCh15.Enabled = !bGrouping[3];
				}
				else
				{
					this.cbxGroup0.Checked = bGrouping[0];
					this.cbxGroup1.Checked = bGrouping[1];
					this.cbxGroup2.Checked = bGrouping[2];
					this.cbxGroup3.Checked = bGrouping[3];
					this.btnGroup0.Enabled = bGrouping[0];
					this.btnGroup1.Enabled = bGrouping[1];
					this.btnGroup2.Enabled = bGrouping[2];
					this.btnGroup3.Enabled = bGrouping[3];
					this.btnCh0.Enabled = !bGrouping[0];
					this.btnCh1.Enabled = !bGrouping[0];
					this.btnCh2.Enabled = !bGrouping[1];
					this.btnCh3.Enabled = !bGrouping[1];
					this.btnCh4.Enabled = !bGrouping[2];
					this.btnCh5.Enabled = !bGrouping[2];
					this.btnCh6.Enabled = !bGrouping[3];
					this.btnCh7.Enabled = !bGrouping[3];
				}
				// m_bDoGroupEnabled keeps a copy of the flags for code outside these handlers to
				// consult.
				for (int i=0; i<iTotal; i++)
				{
					this.m_bDoGroupEnabled[i] = bGrouping[i];
				}
			}
			else
			{
				// Failure messages are appended rather than replacing the text, so repeated
				// failures accumulate in status bar item 2.
				this.m_statusBarMain.Items[2].Text += "GetDoGroupingStatus() failed;";
			}
		}

		/// <summary>
		/// Maps 1 to "1", 0 to "0", and any other digit (for example 2) to "0/1".
		/// </summary>
		private string GroupingValueString(int iValue)
		{
			if (iValue == 1)
				return "1";
			else if (iValue == 0)
				return "0";
			else
				return "0/1";
		}

		/// <summary>
		/// Expects 8 digits when DI channels exist and 4 otherwise; a reply of another length is
		/// reported as a failure. With DI, digits 4 to 7 become the captions of btnGroup0 to
		/// btnGroup3, and digits 0 to 3 are stored as the Tags of btnGroup4 to btnGroup7. Without
		/// DI, only the Tags of btnGroup0 to btnGroup3 are set and no caption changes.
		/// btnGroup_Click later reads these Tags as "0" or "1".
		/// </summary>
		private void RefreshGroupingValue()
		{
			int[] iValue;
			int iVTotal;

			if (m_iDITotal > 0)
				iVTotal = 8;
			else
				iVTotal = 4;
			if (GetDioGroupingValue(out iValue) && iValue.Length == iVTotal)
			{
				if (m_iDITotal > 0)
				{
					this.btnGroup0.Text = GroupingValueString(iValue[4]);
					this.btnGroup1.Text = GroupingValueString(iValue[5]);
					this.btnGroup2.Text = GroupingValueString(iValue[6]);
					this.btnGroup3.Text = GroupingValueString(iValue[7]);
					this.btnGroup4.Tag = iValue[0];
					this.btnGroup5.Tag = iValue[1];
					this.btnGroup6.Tag = iValue[2];
					this.btnGroup7.Tag = iValue[3];
				}
				else
				{
					this.btnGroup0.Tag = iValue[0];
					this.btnGroup1.Tag = iValue[1];
					this.btnGroup2.Tag = iValue[2];
					this.btnGroup3.Tag = iValue[3];
				}
			}
			else
			{
				this.m_statusBarMain.Items[2].Text += "GetDioGroupingValue() failed;";
			}
		}

		/// <summary>
		/// Sends the same four check boxes that RefreshGroupingStatus fills, choosing groups 4 to 7
		/// or 0 to 3 by whether DI channels exist. On success it re-reads the grouping so that the
		/// enabled states follow the device. The message boxes are shown while timer1 is still
		/// stopped.
		/// </summary>
		private void btnApplyGroup_Click(object sender, System.EventArgs e)
		{
			bool[] bGrouping;

			timer1.Enabled = false;
			if (m_iDITotal > 0)
			{
				bGrouping = new bool[4];
				bGrouping[0] = this.cbxGroup4.Checked;
				bGrouping[1] = this.cbxGroup5.Checked;
				bGrouping[2] = this.cbxGroup6.Checked;
				bGrouping[3] = this.cbxGroup7.Checked;
			}
			else
			{
				bGrouping = new bool[4];
				bGrouping[0] = this.cbxGroup0.Checked;
				bGrouping[1] = this.cbxGroup1.Checked;
				bGrouping[2] = this.cbxGroup2.Checked;
				bGrouping[3] = this.cbxGroup3.Checked;
			}
			if (SetDoGroupingStatus(bGrouping))
			{
				MessageBox.Show("Set grouping done!", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
				this.RefreshGroupingStatus();
			}
			else
			{
				MessageBox.Show("Set grouping failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			timer1.Enabled = true;
		}

		/// <summary>
		/// Builds four group values from the Tags set by RefreshGroupingValue. The clicked group is
		/// toggled (Tag "0" becomes true, anything else false), and every other group keeps its
		/// value (Tag "1" becomes true, anything else false). For example, Tags 0,1,1,0 with
		/// btnGroup5 clicked in the DI case send {false,false,true,false}, that is "#AAPC0010\r". A
		/// Tag of 2 becomes true when clicked and false otherwise. Tags must already be set,
		/// because ToString is called on each one.
		/// </summary>
		private void btnGroup_Click(object sender, System.EventArgs e)
		{
			bool[] bGrouping;
			Button btn_sender = (Button)sender;

			timer1.Enabled = false;
			bGrouping = new bool[4];
			if (m_iDITotal > 0)
			{
				if (this.btnGroup4.Equals(btn_sender))
				{
					if (this.btnGroup4.Tag.ToString() == "0")
						bGrouping[0] = true;
					else
						bGrouping[0] = false;
				}
				else
				{
					if (this.btnGroup4.Tag.ToString() == "1")
						bGrouping[0] = true;
					else
						bGrouping[0] = false;
				}
				if (this.btnGroup5.Equals(btn_sender))
				{
					if (this.btnGroup5.Tag.ToString() == "0")
						bGrouping[1] = true;
					else
						bGrouping[1] = false;
				}
				else
				{
					if (this.btnGroup5.Tag.ToString() == "1")
						bGrouping[1] = true;
					else
						bGrouping[1] = false;
				}
				if (this.btnGroup6.Equals(btn_sender))
				{
					if (this.btnGroup6.Tag.ToString() == "0")
						bGrouping[2] = true;
					else
						bGrouping[2] = false;
				}
				else
				{
					if (this.btnGroup6.Tag.ToString() == "1")
						bGrouping[2] = true;
					else
						bGrouping[2] = false;
				}
				if (this.btnGroup7.Equals(btn_sender))
				{
					if (this.btnGroup7.Tag.ToString() == "0")
						bGrouping[3] = true;
					else
						bGrouping[3] = false;
				}
				else
				{
					if (this.btnGroup7.Tag.ToString() == "1")
						bGrouping[3] = true;
					else
						bGrouping[3] = false;
				}
			}
			else
			{
				if (this.btnGroup0.Equals(btn_sender))
				{
					if (this.btnGroup0.Tag.ToString() == "0")
						bGrouping[0] = true;
					else
						bGrouping[0] = false;
				}
				else
				{
					if (this.btnGroup0.Tag.ToString() == "1")
						bGrouping[0] = true;
					else
						bGrouping[0] = false;
				}
				if (this.btnGroup1.Equals(btn_sender))
				{
					if (this.btnGroup1.Tag.ToString() == "0")
						bGrouping[1] = true;
					else
						bGrouping[1] = false;
				}
				else
				{
					if (this.btnGroup1.Tag.ToString() == "1")
						bGrouping[1] = true;
					else
						bGrouping[1] = false;
				}
				if (this.btnGroup2.Equals(btn_sender))
				{
					if (this.btnGroup2.Tag.ToString() == "0")
						bGrouping[2] = true;
					else
						bGrouping[2] = false;
				}
				else
				{
					if (this.btnGroup2.Tag.ToString() == "1")
						bGrouping[2] = true;
					else
						bGrouping[2] = false;
				}
				if (this.btnGroup3.Equals(btn_sender))
				{
					if (this.btnGroup3.Tag.ToString() == "0")
						bGrouping[3] = true;
					else
						bGrouping[3] = false;
				}
				else
				{
					if (this.btnGroup3.Tag.ToString() == "1")
						bGrouping[3] = true;
					else
						bGrouping[3] = false;
				}
			}
			// Re-reading after a successful write refreshes the Tags, so the next click toggles
			// from the device's new state.
			if (SetDoGroupingValue(bGrouping))
			{
				MessageBox.Show("Set grouping DO done!", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
				this.RefreshGroupingValue();
			}
			else
			{
				MessageBox.Show("Set grouping DO failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			timer1.Enabled = true;
		}
	}
}
