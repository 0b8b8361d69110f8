/*
 * Drives the security, network and Modbus-address pages of the module form. Most handlers look up
 * the selected module's AdamInformation in adamList at m_iIndex. They branch on its two DeviceID
 * bytes to choose a device call or the version hint shown in an error message. Apply handlers
 * write through adamUDP.Configuration() or an ASCII AdamTransaction, then call the matching
 * Refresh method to read the value back. Refresh methods either fill a control or append a failure
 * note to status bar item 2. Security writes need m_SecPwdPass, which is set once by
 * VerifyPasswordRegardingToSecurityMode and then reused.
 */
using System;
using System.IO.Ports;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Threading;

using Advantech.Adam;
using Advantech.Common;

namespace Advantech.AdamForm
{
    #region class FormAdamTCPLocal2
    /// <summary>
    /// Form for AdamTcp and AdamCom.
    /// </summary>
    public partial class FormAdamTCPLocal2 : System.Windows.Forms.Form
    {
        #region event procedure
        #region Security mode
        /// <summary>
        /// Filters keystrokes for the eight security rows in m_txtSec. Setting e.Handled to true
        /// drops the character, and setting it to false lets the character reach the box. When
        /// panelSecurityMac is hidden the rows hold a decimal password; when it is visible they
        /// hold MAC hex bytes.
        /// </summary>
        private void txtBoxSecurity_KeyPress(object sender, KeyPressEventArgs e)
        {
            #region Set Password
            // Password mode accepts only decimal digits, backspace and the '.' separator.
            if(!panelSecurityMac.Visible)
            {
                if(e.KeyChar >= '0' && e.KeyChar <= '9')
                {
                    e.Handled = false;
                    return;
                }

                // backspace
                if(e.KeyChar == (char)8)
                {
                    e.Handled = false;
                    return;
                }

                // '.' is never typed into the box. Instead it moves focus to the next box in the
                // same row: the code finds the sender in rows 0-7, columns 0-2, and focuses column
                // j+1. For example, '.' in m_txtSec[2][1] focuses m_txtSec[2][2]. In a box outside
                // that search range the '.' is simply swallowed.
                if(e.KeyChar == '.')
                {
                    TextBox txtbox = (TextBox)sender;
                    bool bFlag = false;
                    for(int i=0; i<8; i++)
                    {
                        for(int j=0; j<3; j++)
                        {
                            if(txtbox==m_txtSec[i][j])
                            {
                                m_txtSec[i][(j+1)].Focus();
                                bFlag = true;
                            }
                            if(bFlag)
                                break;
                        }
                        if(bFlag)
                            break;
                    }
                    e.Handled = true;
                    return;
                }

                // Every other key, letters included, is discarded in password mode.
                e.Handled = true;
                return;
            }
            #endregion
            #region Set Mac
            else
            {
                // MAC mode accepts digits, a-f and A-F, so each box holds one hex byte such as
                // "1A" or "ff".
                if(e.KeyChar >= '0' && e.KeyChar <= '9')
                {
                    e.Handled = false;
                    return;
                }

                if(e.KeyChar >= 'a' && e.KeyChar <= 'f')
                {
                    e.Handled = false;
                    return;
                }
                if(e.KeyChar >= 'A' && e.KeyChar <= 'F')
                {
                    e.Handled = false;
                    return;
                }

                // backspace
                if(e.KeyChar == (char)8)
                {
                    e.Handled = false;
                    return;
                }

                // '.' or '-' moves focus to the next MAC box, searching columns 0-4. For example,
                // '-' in m_txtSec[0][4] focuses m_txtSec[0][5]. In the last box the separator is
                // just dropped.
                if(e.KeyChar == '.' || e.KeyChar == '-')
                {
                    TextBox txtbox = (TextBox)sender;
                    bool bFlag = false;
                    for(int i=0; i<8; i++)
                    {
                        for(int j=0; j<5; j++)
                        {
                            if(txtbox==m_txtSec[i][j])
                            {
                                m_txtSec[i][(j+1)].Focus();
                                bFlag = true;
                            }
                            if(bFlag)
                                break;
                        }
                        if(bFlag)
                            break;
                    }
                    e.Handled = true;
                    return;
                }
                
                // Any other character is discarded in MAC mode.
                e.Handled = true;
            }
            #endregion
        }

        /// <summary>
        /// Writes access-control row iIdx to the device. It reads the row's enable checkbox, picks
        /// password or MAC mode from panelSecurityMac, and converts the row's six boxes to bytes.
        /// It then sends them with SetAccessControl_Config. Every error path shows a message box
        /// and returns before anything is sent.
        /// </summary>
        private void btnSecApply(int iIdx)
        {
            // Once verification has passed, m_SecPwdPass stays true and later clicks skip the
            // prompt. If verification fails, the method ends with no message of its own.
            if(!m_SecPwdPass)
                m_SecPwdPass = VerifyPasswordRegardingToSecurityMode();

            if(m_SecPwdPass)
            {
                // security
                int iData;

                // Enable
                bool bEnable = m_chbxSec[iIdx].Checked;

                // mFlag
                int modeFlag;
                // modeFlag is passed straight to SetAccessControl_Config: 0 selects password data
                // and 1 selects MAC data.
                if(!panelSecurityMac.Visible)
                    modeFlag = 0;	// Set Password
                else
                    modeFlag = 1;	// Set MAC

                // Pwd or Mac
                byte[] Pwd_or_Mac = new byte[6];

                // All six boxes are read in both modes. In password mode "10" parses as decimal
                // 10; in MAC mode "1A" parses with base 16 to 26.
                for(int j=0; j<6; j++)
                {
                    try
                    {
                        if(modeFlag == 0)
                        {
                            // An empty box makes Convert.ToInt32 throw, and the catch below turns
                            // that into "Invalid value!".
                            iData = Convert.ToInt32(m_txtSec[iIdx][j].Text);
                            // Decimal input is capped at 255 so it fits a byte. For example, "300"
                            // is rejected here and no byte of the row is sent.
                            if(iData>255)
                            {
                                MessageBox.Show("The value is between 0~255.","Error", 
                                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                                return;
                            }
                        }
                        else
                            iData = Convert.ToInt32(m_txtSec[iIdx][j].Text, 16);
                    }
                    catch
                    {
                        MessageBox.Show("Invalid value!","Error", 
                            MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                        return;
                    }

                    Pwd_or_Mac[j] = Convert.ToByte(iData);
                }
                
                // On success, RefreshSecurity reloads the rows, so the form shows what the device
                // now holds rather than what was typed.
                if(adamUDP.Configuration().SetAccessControl_Config(iIdx, bEnable, modeFlag, Pwd_or_Mac))
                {
                    MessageBox.Show("Apply setting successfully.","Information", MessageBoxButtons.OK,
                        MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                    RefreshSecurity();
                }
                else
                    MessageBox.Show("Failed to apply setting.","Error", MessageBoxButtons.OK,
                        MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Each of the eight row buttons calls btnSecApply with its own row index, 0 through 7.
        /// </summary>
        private void btnSec0_Click(object sender, System.EventArgs e)
        {
            btnSecApply(0);
        }

        private void btnSec1_Click(object sender, System.EventArgs e)
        {
            btnSecApply(1);
        }

        private void btnSec2_Click(object sender, System.EventArgs e)
        {
            btnSecApply(2);
        }

        private void btnSec3_Click(object sender, System.EventArgs e)
        {
            btnSecApply(3);
        }

        private void btnSec4_Click(object sender, System.EventArgs e)
        {
            btnSecApply(4);
        }

        private void btnSec5_Click(object sender, System.EventArgs e)
        {
            btnSecApply(5);
        }

        private void btnSec6_Click(object sender, System.EventArgs e)
        {
            btnSecApply(6);
        }

        private void btnSec7_Click(object sender, System.EventArgs e)
        {
            btnSecApply(7);
        }

        /// <summary>
        /// Applies all eight rows in order with the same parsing rules as btnSecApply, and shows
        /// one summary message at the end. A failed write stops the loop. Rows already sent before
        /// the failure stay written on the device.
        /// </summary>
        private void btnSecAll_Click(object sender, System.EventArgs e)
        {
            // bState starts true, so if every write succeeds the success message shows. If
            // verification fails, the method returns before reaching the summary.
            bool bState = true;
            if(!m_SecPwdPass)
                m_SecPwdPass = VerifyPasswordRegardingToSecurityMode();

            if(m_SecPwdPass)
            {
                for(int i=0; i<8; i++)
                {
                    // security
                    int iData;
        
                    // Enable
                    bool bEnable = m_chbxSec[i].Checked;

                    // mFlag
                    int modeFlag;
                    if(!panelSecurityMac.Visible)
                        modeFlag = 0;	// Set Password
                    else
                        modeFlag = 1;	// Set MAC

                    // Pwd or Mac
                    byte[] Pwd_or_Mac = new byte[6];

                    for(int j=0; j<6; j++)
                    {
                        if(modeFlag == 0)
                        {
                            iData = Convert.ToInt32(m_txtSec[i][j].Text);
                            if(iData>255)
                            {
                                MessageBox.Show("The value is between 0~255.","Error", 
                                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                                // A value over 255 ends the whole batch at this row. Rows with
                                // lower indexes have already been written.
                                return;
                            }
                        }
                        else
                            iData = Convert.ToInt32(m_txtSec[i][j].Text, 16);

                        Pwd_or_Mac[j] = Convert.ToByte(iData);
                    }

                    // Each row is sent as soon as it is parsed, so the device receives rows one at
                    // a time rather than as one block.
                    bState = adamUDP.Configuration().SetAccessControl_Config(i, bEnable, modeFlag, Pwd_or_Mac);
                    if(!bState)
                        break;
                }
            }
            else
                return;
            
            if(bState)
            {
                MessageBox.Show("Apply setting successfully.","Information", MessageBoxButtons.OK,
                    MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                RefreshSecurity();
            }
            else
                MessageBox.Show("Failed to apply setting.","Error", MessageBoxButtons.OK,
                    MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
        }
        #endregion

        #region Module Information
        /// <summary>
        /// Sets panelBackDoor1.Tag to true only while panelBackDoor2.Tag is still null. Once the
        /// second panel is armed, double-clicking this panel no longer changes anything.
        /// </summary>
        private void panelBackDoor1_DoubleClick(object sender, EventArgs e)
        {
            if(panelBackDoor2.Tag==null)
                panelBackDoor1.Tag = true;
        }

        /// <summary>
        /// Arms the second panel only after the first one is armed, so the two double-clicks must
        /// happen in that order. The red back colour marks the armed state.
        /// </summary>
        private void panelBackDoor2_DoubleClick(object sender, EventArgs e)
        {
            if(panelBackDoor1.Tag != null && (bool)panelBackDoor1.Tag)
            {
                panelBackDoor2.Tag = true;
                panelBackDoor2.BackColor = Color.Red;
            }
        }

        /// <summary>
        /// Set this page as limited function page
        /// </summary>
        public void SetAsLimitedFunctionPage()
        {
            // Removes every tab and then adds back only the module-information and password pages,
            // in that order.
            tabControlMain.TabPages.Clear();
            tabControlMain.TabPages.Add(tabPageModuleInfo);
            tabControlMain.TabPages.Add(tabPagePassword);
        }
        #endregion

        #region Host Idle set P2P Period Time State
        /// <summary>
        /// Lets only decimal digits and backspace into the numeric input.
        /// </summary>
        private void numUD_KeyPress(object sender, KeyPressEventArgs e)
        {
            if(e.KeyChar >= '0' && e.KeyChar <= '9')
            {
                e.Handled = false;
                return;
            }

            // backspace
            if(e.KeyChar == (char)8)
            {
                e.Handled = false;
                return;
            }
            else
                e.Handled = true;
        }

        /// <summary>
        /// Sends a fixed ASCII command to node 1 ending in "1\r" for on or "0\r" for off. It
        /// returns true only when the reply starts with "&gt;01". A failed transaction returns
        /// false. An exception, such as Substring on a reply shorter than three characters, also
        /// returns false.
        /// </summary>
        private bool SetP2P_PeriodTimeState(bool i_bTon_Foff)
        {
            try
            {
                int iNodeID = 1;
                string szCmd = string.Empty;
                string szRes = string.Empty;
                // With iNodeID = 1, format "X02" gives "01", so the command begins with "#01".
                szCmd = "#" + iNodeID.ToString("X02") + "SaFFFFFFFFFFFFFFFFFFGGG";
                if(i_bTon_Foff)
                    szCmd += "1\r";
                else
                    szCmd += "0\r";
                
                if(adamUDP.AdamTransaction(szCmd, out szRes))
                {
                    if(szRes.Substring(0, 3) == ">01")
                        return true;
                }
            }
            catch
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// Queries the same state with a "$01"-prefixed command. The reply must be at least four
        /// characters long. Its fourth character (index 3) is read: "1" means on and anything else
        /// means off, so "&gt;011" gives true and "&gt;010" gives false. If the call fails or the
        /// reply is short, the method returns false and o_bTon_Foff stays false.
        /// </summary>
        private bool GetP2P_PeriodTimeState(out bool o_bTon_Foff)
        {
            o_bTon_Foff = false;

            try
            {
                int iNodeID = 1;
                string szCmd = string.Empty;
                string szRes = string.Empty;
                szCmd = "$" + iNodeID.ToString("X02") + "SaFFFFGGG\r";
                
                if(adamUDP.AdamTransaction(szCmd, out szRes))
                {
                    if(szRes.Length >= 4)
                    {
                        if(szRes.Substring(3, 1) == "1")
                            o_bTon_Foff = true;
                        else
                            o_bTon_Foff = false;
                        return true;
                    }
                }
            }
            catch
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// Turns the state on and then reads it back. gbxPeriodTimeInfo is hidden only if the write
        /// succeeds, the read succeeds and the read-back value is on. Any other outcome shows the
        /// failure message.
        /// </summary>
        private void btnTurnOnPeriodTime_Click(object sender, EventArgs e)
        {
            bool bFlag = false;

            bool bTon_Foff;
            if(this.SetP2P_PeriodTimeState(true))
            {
                if(this.GetP2P_PeriodTimeState(out bTon_Foff))
                {
                    if(bTon_Foff)
                        bFlag = true;
                }
            }

            if(bFlag)
                this.gbxPeriodTimeInfo.Visible = false;
            else
                MessageBox.Show("Failed to turn on period time state.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Works only for a module whose DeviceID is 0x60 followed by 0x50, 0x51, 0x52, 0x60 or
        /// 0x66. The first two double-clicks only increase m_cntHostIdleTurnOff. From the third on,
        /// the host-idle box is set to "0" and btnHostIdleTurnOn is shown. A module with first byte
        /// 0x61 gets a not-supported message, and any other module gets no response.
        /// </summary>
        private void labHostIdleTurnOff_DoubleClick(object sender, EventArgs e)
        {
            Advantech.Adam.AdamInformation stInformation = (Advantech.Adam.AdamInformation)this.adamList[m_iIndex];
            if((stInformation.DeviceID[0] == 0x60 && stInformation.DeviceID[1] == 0x50)	//adam-6050
                || (stInformation.DeviceID[0] == 0x60 && stInformation.DeviceID[1] == 0x51)	//adam-6051
                || (stInformation.DeviceID[0] == 0x60 && stInformation.DeviceID[1] == 0x52)	//adam-6052
                || (stInformation.DeviceID[0] == 0x60 && stInformation.DeviceID[1] == 0x60)	//adam-6060
                || (stInformation.DeviceID[0] == 0x60 && stInformation.DeviceID[1] == 0x66))	//adam-6066
            {
                // The counter is not reset here, so every later double-click repeats the display
                // change until btnHostIdleTurnOn resets it.
                if(m_cntHostIdleTurnOff >= 2)
                {
                    this.labHostIdleTurnOff.Text = "HostIdle Turn Off (0)";
                    this.txtHostIdle.Text = "0";
                    this.btnHostIdleTurnOn.Visible = true;
                }
                else
                    m_cntHostIdleTurnOff++;
            }
            else if(stInformation.DeviceID[0] == 0x61)
            {
                MessageBox.Show("ADAM-6100MB not support yet!!");
            }
        }

        /// <summary>
        /// Sets the host-idle value to 720 and sends it, together with the current IP, subnet and
        /// gateway boxes, through ApplyNetwork. The counter reset, label clear and button hide then
        /// run whatever ApplyNetwork returns, since its result is not checked.
        /// </summary>
        private void btnHostIdleTurnOn_Click(object sender, EventArgs e)
        {
            this.txtHostIdle.Text = "720";
            this.ApplyNetwork(this.txtIPAddress.Text, this.txtSubnetAddress.Text, this.txtDefaultGateway.Text, this.txtHostIdle.Text, this.txtHostIdle.ReadOnly);
            m_cntHostIdleTurnOff = 0;
            this.labHostIdleTurnOff.Text = "";
            this.btnHostIdleTurnOn.Visible = false;
        }
        #endregion

        #region DaqModule Load / Save Process
        /// <summary>
        /// Runs SaveLoadProcess(false), which takes the load path.
        /// </summary>
        private void panelBackDoor3_DoubleClick(object sender, EventArgs e)
        {
            SaveLoadProcess(false);
        }

        /// <summary>
        /// Picks the per-model configuration form from the DeviceID bytes and creates it with the
        /// shared status bar, tree, list and adamUDP. It runs SaveConfig when bTsaveFload is true
        /// and LoadConfig when it is false, then disposes the form. The form is never shown. Only
        /// first byte 0x60 with a listed second byte does any work. First byte 0x62 gets a message,
        /// and every other ID does nothing.
        /// </summary>
        private void SaveLoadProcess(bool bTsaveFload)
        {
            Advantech.Adam.AdamInformation stInformation = (Advantech.Adam.AdamInformation)this.adamList[m_iIndex];
            if(stInformation.DeviceID[0] == 0x60)	// adam-6000 serial
            {
                if(stInformation.DeviceID[1] == 0x15  ||	// adam-6015
                    stInformation.DeviceID[1] == 0x17  ||	// adam-6017
                    stInformation.DeviceID[1] == 0x18  )	// adam-6018
                {
                    Advantech.Adam.Adam6000Type type;
                    // 0x15, 0x17 and 0x18 share one form class and differ only in the Adam6000Type
                    // passed to it.
                    if(stInformation.DeviceID[1] == 0x15)	// adam-6015
                        type = Advantech.Adam.Adam6000Type.Adam6015;
                    else if(stInformation.DeviceID[1] == 0x17)	// adam-6017
                        type = Advantech.Adam.Adam6000Type.Adam6017;
                    else	// adam-6018
                        type = Advantech.Adam.Adam6000Type.Adam6018;

                    // The ref arguments pass this form's own fields, so the temporary form talks
                    // to the device over the same adamUDP connection.
                    this.frmConfig6015_17_18 = new FormAdam6015_17_18(ref m_statusBarMain, ref tcpTree, m_iIndex, ref adamList,
                        ref adamUDP, type, m_iTimeout, this, m_tlsServerRef);

                    if(bTsaveFload)
                        this.frmConfig6015_17_18.SaveConfig();
                    else
                        this.frmConfig6015_17_18.LoadConfig();

                    // Dispose is followed by setting the field to null, so the field never keeps a
                    // disposed form.
                    this.frmConfig6015_17_18.Dispose();
                    this.frmConfig6015_17_18 = null;
                }
                else if(stInformation.DeviceID[1] == 0x24)	// adam-6024
                {
                    Advantech.Adam.Adam6000Type type = Advantech.Adam.Adam6000Type.Adam6024;
                    this.frmConfig6024 = new FormAdam6024(ref m_statusBarMain, ref tcpTree, m_iIndex, ref adamList,
                        ref adamUDP, type, m_iTimeout, this, m_tlsServerRef);

                    if(bTsaveFload)
                        this.frmConfig6024.SaveConfig();
                    else
                        this.frmConfig6024.LoadConfig();

                    this.frmConfig6024.Dispose();
                    this.frmConfig6024 = null;
                }
                else if(stInformation.DeviceID[1] == 0x22)	// adam-6022
                {
                    Advantech.Adam.Adam6000Type type = Advantech.Adam.Adam6000Type.Adam6022;
                    this.frmConfig6022 = new FormAdam6022(ref m_statusBarMain, ref tcpTree, m_iIndex, ref adamList,
                        ref adamUDP, type, m_iTimeout, this, m_tlsServerRef);

                    if(bTsaveFload)
                        this.frmConfig6022.SaveConfig();
                    else
                        this.frmConfig6022.LoadConfig();

                    this.frmConfig6022.Dispose();
                    this.frmConfig6022 = null;
                }
                else if(stInformation.DeviceID[1] == 0x50 || stInformation.DeviceID[1] == 0x51 || stInformation.DeviceID[1] == 0x52 || stInformation.DeviceID[1] == 0x60 || stInformation.DeviceID[1] == 0x66)	// adam-6050 / 6051 / 6052 / 6060 / 6066
                {
                    Advantech.Adam.Adam6000Type type;
                    // For second bytes 0x50, 0x51 and 0x60, HardwareType[1] == 0x02 selects the H
                    // variant. For example, DeviceID {0x60, 0x51} with HardwareType[1] 0x02 gives
                    // Adam6051H. 0x52 and 0x66 have no such variant.
                    if(stInformation.DeviceID[1] == 0x50)	//adam-6050
                    {
                        if (stInformation.HardwareType[1] == 0x02)
                        {
                            type = Advantech.Adam.Adam6000Type.Adam6050H;
                        }
                        else
                        {
                            type = Advantech.Adam.Adam6000Type.Adam6050;
                        }
                    }
                    else if(stInformation.DeviceID[1] == 0x51)	//adam-6051
                    {
                        if (stInformation.HardwareType[1] == 0x02)
                        {
                            type = Advantech.Adam.Adam6000Type.Adam6051H;
                        }
                        else
                        {
                            type = Advantech.Adam.Adam6000Type.Adam6051;
                        }
                    }
                    else if(stInformation.DeviceID[1] == 0x52)	//adam-6052
                    {
                        type = Advantech.Adam.Adam6000Type.Adam6052;
                    }
                    else if(stInformation.DeviceID[1] == 0x60)	//adam-6060
                    {
                        if (stInformation.HardwareType[1] == 0x02)
                        {
                            type = Advantech.Adam.Adam6000Type.Adam6060H;
                        }
                        else
                        {
                            type = Advantech.Adam.Adam6000Type.Adam6060;
                        }
                    }
                    else	//adam-6066
                    {
                        type = Advantech.Adam.Adam6000Type.Adam6066;
                    }

                    this.frmConfig60XXDIO = new FormAdam60XXDIO(ref m_statusBarMain, ref tcpTree, m_iIndex, ref adamList,
                        ref adamUDP, type, m_iTimeout, this, m_tlsServerRef);

                    if(bTsaveFload)
                        this.frmConfig60XXDIO.SaveConfig();
                    else
                        this.frmConfig60XXDIO.LoadConfig();

                    this.frmConfig60XXDIO.Dispose();
                    this.frmConfig60XXDIO = null;
                }
            }
            else if(stInformation.DeviceID[0] == 0x62)	// adam-6200 serial
            {
                MessageBox.Show("ADAM-6200 not support yet!!");
            }
        }
        #endregion

        #region Datastream Port
        /// <summary>
        /// Reads the datastream port into txtDatastreamPort. On failure the note is appended to
        /// status bar item 2 and is not cleared here, so repeated failures build up in the text.
        /// </summary>
        private void RefreshDatastreamPort()
        {
            int iPort = 0;
            if(adamUDP.Configuration().GetDatastreamPort(out iPort))
            {
                txtDatastreamPort.Text = iPort.ToString();
            }
            else
                m_statusBarMain.Items[2].Text += "GetDatastreamPort() failed! ";
        }

        /// <summary>
        /// Parses txtDatastreamPort and sends the port. The starting value 5168 is replaced
        /// whenever the parse succeeds and is never sent, because a failed parse returns first. The
        /// parsed integer is passed on without a range check in this method. The outer catch
        /// reports exceptions raised by the device call.
        /// </summary>
        private void btnApplyDatastreamPort_Click(object sender, EventArgs e)
        {
            Advantech.Adam.AdamInformation stInformation = (Advantech.Adam.AdamInformation)this.adamList[m_iIndex];
            
            try
            {
                int iPort = 5168;
                try
                {
                    iPort = Convert.ToInt32(txtDatastreamPort.Text);
                }
                catch
                {
                    MessageBox.Show("Invalid value!", "Error");
                    return;
                }

                if(adamUDP.Configuration().SetDatastreamPort(iPort))
                {
                    MessageBox.Show("Set datastream port done!", "Information");
                    RefreshDatastreamPort();
                }
                else
                    MessageBox.Show("SetDatastreamPort() failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch
            {
                MessageBox.Show("SetDatastreamPort(Exception) failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region P2P / GCL Port
        /// <summary>
        /// Uses a read as a support probe. First byte 0x50 tries GetEventTriggerPort, and every
        /// other module tries GetP2pGclPort. The result is true when the read succeeds, and the
        /// port value itself is thrown away.
        /// </summary>
        private bool IsSupportP2pGclPort()
        {
            bool bFlag = false;

            int iPort = 0;
            Advantech.Adam.AdamInformation stInformation = (Advantech.Adam.AdamInformation)this.adamList[m_iIndex];
            if (stInformation.DeviceID[0] == 0x50)    //ADAM-605X
            {
                if (adamUDP.Configuration().GetEventTriggerPort(out iPort))
                    bFlag = true;
            }
            else
            {
                if (adamUDP.Configuration().GetP2pGclPort(out iPort))
                    bFlag = true;
            }

            return bFlag;
        }

        /// <summary>
        /// Uses the same DeviceID split as IsSupportP2pGclPort, so for first byte 0x50
        /// txtP2pGclPort shows the event-trigger port rather than the P2P/GCL port.
        /// </summary>
        private void RefreshP2pGclPort()
        {
            int iPort = 0;
            Advantech.Adam.AdamInformation stInformation = (Advantech.Adam.AdamInformation)this.adamList[m_iIndex];
            if (stInformation.DeviceID[0] == 0x50)    //ADAM-605X
            {
                if (adamUDP.Configuration().GetEventTriggerPort(out iPort))
                {
                    this.txtP2pGclPort.Text = iPort.ToString();
                }
                else
                    m_statusBarMain.Items[2].Text += "GetEventTriggerPort() failed! ";
            }
            else
            {
                if (adamUDP.Configuration().GetP2pGclPort(out iPort))
                {
                    this.txtP2pGclPort.Text = iPort.ToString();
                }
                else
                    m_statusBarMain.Items[2].Text += "GetP2pGclPort() failed! ";
            }
        }

        /// <summary>
        /// For first byte 0x50 the typed port goes to SetEventTriggerPort. For first bytes 0x60 and
        /// 0x62 it goes to SetP2pGclPort, and every other module gets "Not support yet!!".
        /// szDeviceVer only fills in the version text of the failure message. The default iPort
        /// values are overwritten by the parse before any call.
        /// </summary>
        private void btnApplyP2pGclPort_Click(object sender, EventArgs e)
        {
            string szDeviceVer = "";
            int iPort = 1025;
            Advantech.Adam.AdamInformation stInformation = (Advantech.Adam.AdamInformation)this.adamList[m_iIndex];

            if (stInformation.DeviceID[0] == 0x50)    //ADAM-605X
            {
                // The version shown if the event-trigger write fails is "V1.427".
                szDeviceVer = "1.427";
                try
                {
                    iPort = 8168;
                    try
                    {
                        iPort = Convert.ToInt32(txtP2pGclPort.Text);
                    }
                    catch
                    {
                        MessageBox.Show("Invalid value!", "Error");
                        return;
                    }

                    if (adamUDP.Configuration().SetEventTriggerPort(iPort))
                    {
                        MessageBox.Show("Set event trigger port done!", "Information");
                        RefreshP2pGclPort();
                    }
                    else
                        MessageBox.Show("SetEventTriggerPort() failed! Support version: V" + szDeviceVer, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
                catch
                {
                    MessageBox.Show("SetEventTriggerPort(Exception) failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
            }
            else
            {
                szDeviceVer = "";
                try
                {
                    iPort = 1025;
                    try
                    {
                        iPort = Convert.ToInt32(txtP2pGclPort.Text);
                    }
                    catch
                    {
                        MessageBox.Show("Invalid value!", "Error");
                        return;
                    }

                    // Both inner branches set the same "5.00" hint, so every 0x60 module shows
                    // "V5.00" on failure.
                    if (stInformation.DeviceID[0] == 0x60)    //ADAM-6000 series
                    {
                        if (stInformation.DeviceID[1] == 0x18 || stInformation.DeviceID[1] == 0x17 || stInformation.DeviceID[1] == 0x15
                            || stInformation.DeviceID[1] == 0x50 || stInformation.DeviceID[1] == 0x51 || stInformation.DeviceID[1] == 0x52
                            || stInformation.DeviceID[1] == 0x60 || stInformation.DeviceID[1] == 0x66)    //ADAM-6018 / 6017 / 6015 / 6050 / 6051 / 6052 / 6060 / 6066
                        {
                            szDeviceVer = "5.00";
                        }
                        else    //ADAM-6024 / 6022
                        {
                            szDeviceVer = "5.00";
                        }

                        if (adamUDP.Configuration().SetP2pGclPort(iPort))
                        {
                            MessageBox.Show("Set P2P/GCL port done!", "Information");
                            RefreshP2pGclPort();
                        }
                        else
                            MessageBox.Show("SetP2pGclPort() failed! Support version: V" + szDeviceVer, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    }
                    else if (stInformation.DeviceID[0] == 0x62)   //ADAM-6200 series
                    {
                        // For first byte 0x62, second bytes 0x24 and 0x22 are refused before any
                        // write. All other second bytes use the "A1.00" hint.
                        if (stInformation.DeviceID[1] == 0x50 || stInformation.DeviceID[1] == 0x51 || stInformation.DeviceID[1] == 0x56 || stInformation.DeviceID[1] == 0x60 || stInformation.DeviceID[1] == 0x66)    //ADAM-6250 / 6251 / 6256 / 6260 / 6266
                        {
                            szDeviceVer = "A1.00";
                        }
                        else if (stInformation.DeviceID[1] == 0x24 || stInformation.DeviceID[1] == 0x22)    //ADAM-6224 / 6222
                        {
                            MessageBox.Show("This module does not support port setting");
                            return;
                        }
                        else    //ADAM-6217 / 6215
                        {
                            szDeviceVer = "A1.00";
                        }

                        if (adamUDP.Configuration().SetP2pGclPort(iPort))
                        {
                            MessageBox.Show("Set P2P/GCL port done!", "Information");
                            RefreshP2pGclPort();
                        }
                        else
                            MessageBox.Show("SetP2pGclPort() failed! Support version: V" + szDeviceVer, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    }
                    else
                        MessageBox.Show("Not support yet!!");
                }
                catch
                {
                    MessageBox.Show("SetP2pGclPort(Exception) failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
            }           
        }
        #endregion

        #region Network Diagnostic
        /// <summary>
        /// Copies the device's network-diagnostic flag into chbxNetworkDiag, or appends a failure
        /// note to status bar item 2.
        /// </summary>
        private void RefreshNetworkDiag()
        {
            bool bEnable = false;
            if(adamUDP.Configuration().GetNetworkDiagEnable(out bEnable))
            {
                chbxNetworkDiag.Checked = bEnable;
            }
            else
                m_statusBarMain.Items[2].Text += "GetNetworkDiagEnable() failed! ";
        }

        /// <summary>
        /// Sends the checkbox state with SetNetworkDiagEnable for first bytes 0x60 and 0x62, then
        /// re-reads it on success. Within each family both branches choose the same version hint:
        /// "V5.00" for 0x60 and "VA1.00" for 0x62. Any other first byte gets "Not support yet!!".
        /// </summary>
        private void btnApplyNetworkDiag_Click(object sender, EventArgs e)
        {
            Advantech.Adam.AdamInformation stInformation = (Advantech.Adam.AdamInformation)this.adamList[m_iIndex];
            string szDeviceVer = "";

            try
            {
                if (stInformation.DeviceID[0] == 0x60)    //ADAM-6000 series
                {
                    if (stInformation.DeviceID[1] == 0x18 || stInformation.DeviceID[1] == 0x17 || stInformation.DeviceID[1] == 0x15
                        || stInformation.DeviceID[1] == 0x50 || stInformation.DeviceID[1] == 0x51 || stInformation.DeviceID[1] == 0x52
                        || stInformation.DeviceID[1] == 0x60 || stInformation.DeviceID[1] == 0x66)    //ADAM-6018 / 6017 / 6015 / 6050 / 6051 / 6052 / 6060 / 6066
                    {
                        szDeviceVer = "5.00";
                    }
                    else    //ADAM-6024 / 6022
                    {
                        szDeviceVer = "5.00";
                    }

                    if (adamUDP.Configuration().SetNetworkDiagEnable((bool)this.chbxNetworkDiag.Checked))
                    {
                        MessageBox.Show("Set network diagnostic enable flag done!", "Information");
                        RefreshNetworkDiag();
                    }
                    else
                        MessageBox.Show("SetNetworkDiagEnable() failed! Support version: V" + szDeviceVer, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
                else if (stInformation.DeviceID[0] == 0x62)   //ADAM-6200 series
                {

                    if (stInformation.DeviceID[1] == 0x50 || stInformation.DeviceID[1] == 0x51 || stInformation.DeviceID[1] == 0x56 || stInformation.DeviceID[1] == 0x60 || stInformation.DeviceID[1] == 0x66)    //ADAM-6250 / 6251 / 6256 / 6260 / 6266
                    {
                        szDeviceVer = "A1.00";
                    }
                    else    //ADAM-6217 / 6215
                    {
                        szDeviceVer = "A1.00";
                    }

                    if (adamUDP.Configuration().SetNetworkDiagEnable((bool)this.chbxNetworkDiag.Checked))
                    {
                        MessageBox.Show("Set network diagnostic enable flag done!", "Information");
                        RefreshNetworkDiag();
                    }
                    else
                        MessageBox.Show("SetNetworkDiagEnable() failed! Support version: V" + szDeviceVer, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
                else
                    MessageBox.Show("Not support yet!!");
            }
            catch
            {
                MessageBox.Show("SetNetworkDiagEnable(Exception) failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }
        #endregion

        #region P2P UpPer half value valid
        /// <summary>
        /// Copies the device's P2P value status into chbxEnableUpperHelfValue, or appends a failure
        /// note to status bar item 2.
        /// </summary>
        private void RefreshUpperHalfValue()
        {
            bool bEnable = false;
            if(adamUDP.Configuration().GetP2PValueStatus(out bEnable))
            {
                chbxEnableUpperHelfValue.Checked = bEnable;
            }
            else
                m_statusBarMain.Items[2].Text += "GetP2PValueStatus() failed! ";
        }

        /// <summary>
        /// Only DeviceID {0x60, 0x17} reaches SetP2PValueStatus, with version hint "4.05". Other
        /// 0x60 modules return silently with no message. Any module whose first byte is not 0x60
        /// gets the fixed not-supported message.
        /// </summary>
        private void btnApplyUpperHalfValue_Click(object sender, System.EventArgs e)
        {
            Advantech.Adam.AdamInformation stInformation = (Advantech.Adam.AdamInformation)this.adamList[m_iIndex];
            string szDeviceVer = "";

            try
            {
                if (stInformation.DeviceID[0] == 0x60)    //ADAM-6000 series
                {
                    if (stInformation.DeviceID[1] == 0x17 )    //ADAM-6017
                    {
                        szDeviceVer = "4.05";
                    }
                    else
                        return;

                    if (adamUDP.Configuration().SetP2PValueStatus((bool)this.chbxEnableUpperHelfValue.Checked))
                    {
                        MessageBox.Show("Set P2P upper helf value valid enable done!", "Information");
                        RefreshUpperHalfValue();
                    }
                    else
                        MessageBox.Show("SetP2PValueStatus() failed! Support version: V" + szDeviceVer, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
                else
                    MessageBox.Show("ADAM-6100MB not support yet!!");
            }
            catch
            {
                MessageBox.Show("SetP2PValueStatus(Exception) failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }
        #endregion

        #region Ethernet Mode
        /// <summary>
        /// Each radio handler records its mode only when its own button becomes checked.
        /// ChangeIpConfigOption still runs on every change, including the uncheck of the previous
        /// button, and just reapplies whatever m_EthernetMode currently holds.
        /// </summary>
        private void rdobtStatic_CheckedChanged(object sender, EventArgs e)
        {
            if(rdobtStatic.Checked == true)
                m_EthernetMode = EthernetMode.Static;
            ChangeIpConfigOption();
        }

        private void rdobtDhcp_CheckedChanged(object sender, EventArgs e)
        {
            if(rdobtDhcp.Checked == true)
                m_EthernetMode = EthernetMode.DHCP;
            ChangeIpConfigOption();
        }

        private void rdobtApipa_CheckedChanged(object sender, EventArgs e)
        {
            if(rdobtApipa.Checked == true)
                m_EthernetMode = EthernetMode.AutoIP;
            ChangeIpConfigOption();
        }

        /// <summary>
        /// Only Static enables panelNetworkSettingInfo so the address fields can be edited. DHCP
        /// and AutoIP disable it. Any other value leaves the panel as it is.
        /// </summary>
        private void ChangeIpConfigOption()
        {
            switch(m_EthernetMode)
            {
                default:
                    break;

                case EthernetMode.Static:
                    panelNetworkSettingInfo.Enabled = true;
                    break;

                case EthernetMode.DHCP:
                    panelNetworkSettingInfo.Enabled = false;
                    break;

                case EthernetMode.AutoIP:
                    panelNetworkSettingInfo.Enabled = false;
                    break;
            }
        }
        #endregion

        #region Modbus Flexible Address
        /// <summary>
        /// Reloads the address tables through RefreshModbusAddress, so any unsaved grid edits are
        /// lost.
        /// </summary>
        private void btnFlexibleAddrReset_Click(object sender, EventArgs e)
        {
            RefreshModbusAddress();
        }

        /// <summary>
        /// DataGridView can reuse one editing control for different cells. Removing the handler
        /// first stops it from being added twice, and stops the digit filter from applying outside
        /// column 2, the address column that VerifyDgViewModbusAddressSetting parses.
        /// </summary>
        private void dataGridView0X_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            e.Control.KeyPress -= new KeyPressEventHandler(EditingControl_KeyPress);
            if (dataGridView0X.CurrentCell.ColumnIndex == 2) //Desired Column
            {
                e.Control.KeyPress += new KeyPressEventHandler(EditingControl_KeyPress);
            }
        }

        /// <summary>
        /// Allows digits, '\n' and backspace so that column 2 always holds text that int.Parse can
        /// read.
        /// </summary>
        void EditingControl_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!(e.KeyChar >= '0' && e.KeyChar <= '9') && (e.KeyChar != '\n') && e.KeyChar != (char)8)
            {
                e.Handled = true;
                return;
            }
            e.Handled = false;
        }

        /// <summary>
        /// Same handler swap as for dataGridView0X, applied to the 4X grid.
        /// </summary>
        private void dataGridView4X_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            e.Control.KeyPress -= new KeyPressEventHandler(EditingControl_KeyPress);
            if (dataGridView4X.CurrentCell.ColumnIndex == 2) //Desired Column
            {
                e.Control.KeyPress += new KeyPressEventHandler(EditingControl_KeyPress);
            }
        }

        /// <summary>
        /// Validates both grids, then sends "$01DMB\r". Only the success of that transaction is
        /// checked, not the reply text. The XML from the DataSet behind dataGridView0X is then
        /// downloaded through FormDownload2 in a modal dialog.
        /// </summary>
        private void btnFlexibleAddrApply_Click(object sender, System.EventArgs e)
        {
            string szReq, szRes;
            string szXml = string.Empty;

            // Validation runs before serialising because it also pads addresses to four digits in
            // the grid cells. The XML therefore carries the padded text.
            if (dataGridView0X.RowCount > 0)
            {
                if (!VerifyDgViewModbusAddressSetting(dataGridView0X))
                    return;
            }
            if (dataGridView4X.RowCount > 0)
            {
                if (!VerifyDgViewModbusAddressSetting(dataGridView4X))
                    return;
            }

            szXml = ((DataSet)dataGridView0X.DataSource).GetXml();
            // An XML declaration is added in front of the GetXml output, and the whole string is
            // encoded as ASCII bytes for the download.
            szXml = "<?xml version=\"1.0\" ?>" + szXml;
            byte[] xmlByte = Encoding.ASCII.GetBytes(szXml);

            szReq = "$01DMB" + "\r";
            if (adamUDP.AdamTransaction(szReq, out szRes))
            {
                // Waits one second after the init command succeeds before the download dialog
                // opens.
                Thread.Sleep(1000);
                FormDownload2 formDl2 = new FormDownload2(xmlByte, this.adamUDP.GetIP(), true);
                formDl2.ShowDialog();
                formDl2.Dispose();
            }
            else
                MessageBox.Show("Failed to send init command!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Checks one grid, where column 0 is the name, column 1 the size and column 2 the start
        /// address. The first pass rejects an empty address, a repeated address, or the address 0
        /// or 9999, and left-pads short addresses. The second pass checks that address ranges do
        /// not overlap. The first problem found shows one message naming the row and makes the
        /// result false.
        /// </summary>
        private bool VerifyDgViewModbusAddressSetting(DataGridView dgView)
        {
            bool isSuccess = true;
            Dictionary<int, string> dicAddress = new Dictionary<int, string>();
            Dictionary<int, int> dicSizes = new Dictionary<int, int>();
            List<int> lstAddresses;
            for (int i = 0; i < dgView.Rows.Count; i++)
            {
                string name = dgView.Rows[i].Cells[0].Value.ToString();
                // Size and address are parsed with int.Parse, so this depends on the cells holding
                // digits only. The column 2 key filter keeps that true for addresses typed into
                // the grid.
                int size = int.Parse(dgView.Rows[i].Cells[1].Value.ToString());
                if (dgView.Rows[i].Cells[2].Value.ToString().Trim() == string.Empty)
                {
                    MessageBox.Show(name + " : Invalid modbus address setting !");
                    isSuccess = false;
                    break;
                }
                string strAddress = dgView.Rows[i].Cells[2].Value.ToString();
                int address = int.Parse(dgView.Rows[i].Cells[2].Value.ToString());
                // A dictionary keyed by address detects duplicates. For example, a second row at
                // address 40 is rejected even if its size differs.
                if (dicAddress.ContainsKey(address))
                {
                    MessageBox.Show(name + " : Invalid modbus address setting !");
                    isSuccess = false;
                    break;
                }
                else
                    dicAddress.Add(address, name);
                if (dicSizes.ContainsKey(address))
                {
                    MessageBox.Show(name + " : Invalid modbus address setting !");
                    isSuccess = false;
                    break;
                }
                else
                    dicSizes.Add(address, size);
                
                // Addresses 0 and 9999 are always rejected, even when they are unique.
                if (address == 0 || address == 9999)
                {
                    MessageBox.Show(name + " : Invalid modbus address setting !");
                    isSuccess = false;
                    break;
                }
                // The padded text is written back into the cell, so "12" becomes "0012".
                if (strAddress.Length < 4)
                    dgView.Rows[i].Cells[2].Value = strAddress.PadLeft(4, '0');
            }

            // The addresses are sorted so each range only needs comparing with the one just below
            // it.
            lstAddresses = new List<int>(dicSizes.Keys);
            lstAddresses.Sort();
            for (int i = 1; i < lstAddresses.Count; i++)
            {
                int startAddress = lstAddresses[i - 1];
                int size = int.Parse(dicSizes[lstAddresses[i-1]].ToString());
                // A start below the previous start plus its size means overlap. For example, 10
                // with size 4 covers 10 to 13, so 12 is rejected and 14 passes. The message names
                // the row whose start falls inside the earlier range.
                if (lstAddresses[i] < (startAddress + size))
                {
                    MessageBox.Show(dicAddress[lstAddresses[i]].ToString() + " : Invalid modbus address setting !");
                    isSuccess = false;
                    break;
                }
            }

            return isSuccess;
        }
        #endregion
        #endregion
    }
    #endregion
}
