/*
 * Configures peer-to-peer (P2P) output on the connected module. It switches between disabled,
 * basic and advanced modes, writes the basic settings, stages advanced per-channel settings in a
 * list view, and fills the advanced editor from the device. Every device access goes through
 * adamUDP.Configuration(). Mode-wide and basic settings use index 255, while advanced rows are
 * written with their own row index. The advanced list view works as a buffer: btnP2PApplyAdv_Click
 * only edits one row, and btnConfP2PApply_Click later reads every row and sends it. The handlers
 * share m_byP2PMode, m_adam6000Type, m_iIndex, adamList and IsDioModule(), and call RefreshP2PInfo
 * after a successful apply.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using Advantech.Common;
using Advantech.Adam;
using Advantech.Charts;
using Advantech.Protocol;

namespace Advantech.AdamForm
{
	/// <summary>
    /// 此Class實作使用TCP Socket方式來整合支援Local Card相關操作及功能
	/// </summary>
    public partial class FormAdamTCPLocal2 : Form
    {
        /// <summary>
        /// Maps the module ID byte reported in a P2P configuration to its Adam6000Type, as the
        /// inverse of the device-name table in btnConfP2PApply_Click. Example: 0x83 gives Adam6224.
        /// Any byte not listed, including 0, gives (Adam6000Type)0, which
        /// cbxChFromP2P_Adv_SelectedIndexChanged matches against none of its cases.
        /// </summary>
        protected Adam6000Type GetAdam6000Type(byte i_byP2pModuleID)
        {
            Adam6000Type adam6000Type;

            // The 0x1x–0x6x IDs follow the 60xx model numbers. The 0x80–0x88 IDs are a separate
            // run assigned to the 62xx models.
            if (i_byP2pModuleID == 0x15)
                adam6000Type = Adam6000Type.Adam6015;
            else if (i_byP2pModuleID == 0x17)
                adam6000Type = Adam6000Type.Adam6017;
            else if (i_byP2pModuleID == 0x18)
                adam6000Type = Adam6000Type.Adam6018;
            else if (i_byP2pModuleID == 0x22)
                adam6000Type = Adam6000Type.Adam6022;
            else if (i_byP2pModuleID == 0x24)
                adam6000Type = Adam6000Type.Adam6024;

            else if (i_byP2pModuleID == 0x50)
                adam6000Type = Adam6000Type.Adam6050;
            else if (i_byP2pModuleID == 0x51)
                adam6000Type = Adam6000Type.Adam6051;
            else if (i_byP2pModuleID == 0x52)
                adam6000Type = Adam6000Type.Adam6052;
            else if (i_byP2pModuleID == 0x55)
                adam6000Type = Adam6000Type.Adam6055;
            else if (i_byP2pModuleID == 0x60)
                adam6000Type = Adam6000Type.Adam6060;
            else if (i_byP2pModuleID == 0x66)
                adam6000Type = Adam6000Type.Adam6066;

            else if (i_byP2pModuleID == 0x80)
                adam6000Type = Adam6000Type.Adam6217;
            else if (i_byP2pModuleID == 0x81)
                adam6000Type = Adam6000Type.Adam6218;
            else if (i_byP2pModuleID == 0x82)
                adam6000Type = Adam6000Type.Adam6222;
            else if (i_byP2pModuleID == 0x83)
                adam6000Type = Adam6000Type.Adam6224;
            else if (i_byP2pModuleID == 0x84)
                adam6000Type = Adam6000Type.Adam6250;
            else if (i_byP2pModuleID == 0x85)
                adam6000Type = Adam6000Type.Adam6251;
            else if (i_byP2pModuleID == 0x86)
                adam6000Type = Adam6000Type.Adam6256;
            else if (i_byP2pModuleID == 0x87)
                adam6000Type = Adam6000Type.Adam6260;
            else if (i_byP2pModuleID == 0x88)
                adam6000Type = Adam6000Type.Adam6266;
            else
                adam6000Type = 0;
            return adam6000Type;
        }


        /// <summary>
        /// Applies the mode chosen by the three radio buttons against the current mode in
        /// m_byP2PMode (1 basic, 2 advanced, 3 level control, per the inline comments). When the
        /// choice already matches the current mode, nothing is written and the call counts as a
        /// success. Otherwise the current index-255 configuration is read and written back,
        /// changing only the module ID and the period: disable writes ID 0 and keeps the period,
        /// basic writes 0xFF with a period of at least 3, and advanced writes 0xFF with period 0.
        /// </summary>
        private void btnApplyP2PMode_Click(object sender, EventArgs e)
        {
            bool bResult;
            byte GCLRun;

            // In level-control mode, turning P2P on is refused while GCL logic is running. A
            // FormGCL is built only to query that status. If GetLogicStatus itself fails, the
            // check is skipped and the apply goes ahead.
            if (m_byP2PMode == 3)//level control.
            {
                if (!this.rbtnDisableP2P.Checked)
                {
                    FormGCL formGCL = new FormGCL(ref m_statusBarMain, ref adamUDP);
                    if (formGCL.GetLogicStatus(out GCLRun))
                    {
                        // A nonzero run flag aborts the apply. RefreshP2PInfo is called so the
                        // displayed P2P state matches the device again.
                        if (GCLRun != 0)
                        {
                            MessageBox.Show("'GCL' and 'Peer to peer/Event.' can not run at the same time.\nPlease disable 'GCL' first.",
                                            "Confirm", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, 
                                            MessageBoxDefaultButton.Button1);
                            RefreshP2PInfo();
                            return;
                        }
                    }
                }
            }

            bResult = false;
            AdamInformation adamInfo = (AdamInformation)adamList[m_iIndex];

            if (this.rbtnDisableP2P.Checked)
            {
                // Disabling from level-control mode writes nothing and is reported as a success.
                if (m_byP2PMode == 3)//level control is default.
                {
                    bResult = true;
                }
                else
                {
                    int iPeriodTime;
                    bool bState;
                    byte[] byIP;
                    int iModbusAddr;
                    byte byModuleID;
                    bool[] bMask;
                    // The initial 5 is needed for definite assignment, because the compiler cannot
                    // tell that both IsDioModule() calls agree. On the analog path the out
                    // parameter overwrites it.
                    int iDevationRate = 5;
                    if (IsDioModule())
                    {
                        // Digital modules use the overload without a deviation rate. Analog
                        // modules use the overload with one, so every later read and write must
                        // pick the same overload by IsDioModule().
                        bResult = adamUDP.Configuration().GetP2P_Config(255, out bState, out iPeriodTime, out byIP, out iModbusAddr, out byModuleID, out bMask);
                    }
                    else//AIO
                    {
                        bResult = adamUDP.Configuration().GetP2P_Config(255, out bState, out iPeriodTime, out byIP, out iModbusAddr, out byModuleID, out bMask, out iDevationRate);
                    }
                    if (bResult)
                    {
                        // Disabling rewrites the read-back state, period, IP, Modbus address and
                        // mask unchanged, and writes module ID 0 in place of the stored one.
                        if (IsDioModule())
                            bResult = SwitchP2PToBasicModeForDO(bState, iPeriodTime, byIP, iModbusAddr, 0, bMask);
                        else
                            bResult = SwitchP2PToBasicMode(bState, iPeriodTime, byIP, iModbusAddr, 0, bMask, iDevationRate);

                    }
                    else
                    {
                        // A failed read returns at once, so neither the success message nor
                        // RefreshP2PInfo runs.
                        MessageBox.Show("GetP2P_Config() failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                        return;
                    }
                }
            }
            else if (this.rbtnBasicP2P.Checked)
            {
                if (m_byP2PMode == 1)//basic mode is default.
                    bResult = true;
                else
                {
                    // Only a switch from advanced mode shows this notice. Leaving disabled or
                    // level-control mode switches silently.
                    if (m_byP2PMode == 2)//advanced mode
                        MessageBox.Show("The period time of basic mode is set to default value (3 seconds).", "Information",
                                        MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                    int iPeriodTime;
                    bool bState;
                    byte[] byIP;
                    int iModbusAddr;
                    byte byModuleID;
                    bool[] bMask;
                    int iDevationRate = 5;
                    if (IsDioModule())
                        bResult = adamUDP.Configuration().GetP2P_Config(255, out bState, out iPeriodTime, out byIP, out iModbusAddr, out byModuleID, out bMask);
                    else
                        bResult = adamUDP.Configuration().GetP2P_Config(255, out bState, out iPeriodTime, out byIP, out iModbusAddr, out byModuleID, out bMask, out iDevationRate);
                    if (bResult)
                    {
                        // Advanced mode stores period 0, so restoring basic mode from it would
                        // give 0. Example: a read-back period of 0 is written as 3, while a stored
                        // 5 is kept as 5.
                        if (iPeriodTime == 0)
                            iPeriodTime = 3;

                        if (IsDioModule())
                            bResult = SwitchP2PToBasicModeForDO(bState, iPeriodTime, byIP, iModbusAddr, (byte)0xFF, bMask);
                        else
                            bResult = SwitchP2PToBasicMode(bState, iPeriodTime, byIP, iModbusAddr, (byte)0xFF, bMask, iDevationRate);
                    }
                    else
                    {
                        MessageBox.Show("GetP2P_Config() failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                        return;
                    }
                }
            }
            else
            {
                if (m_byP2PMode == 2)//advanced mode is default.
                    bResult = true;
                else
                {
                    // A switch to advanced mode writes period 0 to the index-255 entry. The other
                    // read-back fields are kept and the module ID becomes 0xFF.
                    if (m_byP2PMode == 1)//basic mode will be switched to advanced mode.
                        MessageBox.Show("Basic mode will be turned off.(The period time of basic mode is set to 0 seconds.)", 
                                        "Information", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                    int iPeriodTime;
                    bool bState;
                    byte[] byIP;
                    int iModbusAddr;
                    byte byModuleID;
                    bool[] bMask;
                    int iDevationRate = 5;
                    if (IsDioModule())
                        bResult = adamUDP.Configuration().GetP2P_Config(255, out bState, out iPeriodTime, out byIP, out iModbusAddr, out byModuleID, out bMask);
                    else
                        bResult = adamUDP.Configuration().GetP2P_Config(255, out bState, out iPeriodTime, out byIP, out iModbusAddr, out byModuleID, out bMask, out iDevationRate);
                    if (bResult)
                    {
                        if (IsDioModule())
                            bResult = SwitchP2PToBasicModeForDO(bState, 0, byIP, iModbusAddr, (byte)0xFF, bMask);
                        else
                            bResult = SwitchP2PToBasicMode(bState, 0, byIP, iModbusAddr, (byte)0xFF, bMask, iDevationRate);
                    }
                    else
                    {
                        MessageBox.Show("GetP2P_Config() failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                        return;
                    }
                }
            }
            
            // All three branches finish here unless a read failed. RefreshP2PInfo runs only after
            // a successful write.
            if (bResult)
            {
                MessageBox.Show("Apply setting successfully.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                RefreshP2PInfo();
            }
            else
                MessageBox.Show("Failed to apply setting.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Writes the basic-mode settings straight from the basic-tab controls, always with Modbus
        /// address 255 and module ID 0xFF. Unlike the basic branch of btnConfP2PApply_Click, it
        /// does not compare the target with the local IP and does not write the bipolar value
        /// status.
        /// </summary>
        private void btnP2PApplyBasic_Click(object sender, EventArgs e)
        {
            bool bResult = false;
            if (!UtClass.IsValidIP(txtIPToP2P_Basic.Text))
            {
                MessageBox.Show("The IP address is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return;
            }
            // IsValidIP has already passed, so Parse is expected to succeed. GetAddressBytes
            // yields the four octets that SetP2P_Config takes for an IPv4 address.
            byte[] byIP = System.Net.IPAddress.Parse(txtIPToP2P_Basic.Text).GetAddressBytes();

            // There is one mask entry per grid row, so row j controls mask bit j. Each
            // ColumnBasicEnable cell is unboxed as bool.
            bool[] bMask = new bool[dgViewP2P_Basic.Rows.Count]; ;
            for (int j = 0; j < dgViewP2P_Basic.Rows.Count; j++)
            {
                if ((bool)dgViewP2P_Basic.Rows[j].Cells["ColumnBasicEnable"].Value)
                    bMask[j] = true;
                else
                    bMask[j] = false;
            }

            if (IsDioModule())
                bResult = SwitchP2PToBasicModeForDO(this.chbxStateP2P_Basic.Checked, (int)this.numUDPeriodP2P_Basic.Value, byIP, 255, 0xFF, bMask);
            else
                bResult = SwitchP2PToBasicMode(this.chbxStateP2P_Basic.Checked, (int)this.numUDPeriodP2P_Basic.Value, byIP, 255, 0xFF, bMask, (int)numUDDevRateP2P_Basic.Value);

            if (bResult)
            {
                MessageBox.Show("Apply setting successfully.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                RefreshP2PInfo();
            }
            else
                MessageBox.Show("Failed to apply setting.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Only updates the list-view row of the selected source channel with the editor values;
        /// nothing is sent to the device until btnConfP2PApply_Click reads the rows. Without the
        /// two extra columns, the row layout is 1 enable, 2 period, 3 target IP, 4 target channel,
        /// 5 device, 6 deviation rate. For 6017/6217, column 3 is the range and 4 the upper-half
        /// flag, which moves the last four columns to 5 through 8.
        /// </summary>
        private void btnP2PApplyAdv_Click(object sender, EventArgs e)
        {
            if (!UtClass.IsValidIP(txtIPToP2P_Adv.Text))
            {
                MessageBox.Show("The IP address is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return;
            }

            // A plain text comparison, so two spellings of the same address are not caught here.
            if (this.txtIPFromP2P_Adv.Text == this.txtIPToP2P_Adv.Text)
            {
                MessageBox.Show("The destination IP address can not be the same as local IP!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return;
            }

            AdamInformation adamInfo = (AdamInformation)adamList[m_iIndex];
            Adam6000Type adam6000Type = m_adam6000Type;                   

            int iSubItemIndex = 1;
            // The list-view row index is the selected source channel index, so the row order must
            // match the order of cbxChFromP2P_Adv.
            int iItemIndex = this.cbxChFromP2P_Adv.SelectedIndex;
            if (this.chbxStateP2P_Adv.Checked)
                listViewP2P_Adv.Items[iItemIndex].SubItems[iSubItemIndex].Text = "Yes";
            else
                listViewP2P_Adv.Items[iItemIndex].SubItems[iSubItemIndex].Text = "No";
            
            iSubItemIndex++;
            listViewP2P_Adv.Items[iItemIndex].SubItems[iSubItemIndex].Text = this.numUDPeriodP2P_Adv.Value.ToString();
            
            if (adam6000Type == Adam6000Type.Adam6017 || adam6000Type == Adam6000Type.Adam6217)
            {//upper half value setting.
                // The first increment skips column 3, the range shown for the channel, which this
                // editor leaves unchanged. The second lands on column 4, the upper-half flag.
                iSubItemIndex++;
                iSubItemIndex++;//range     
           
                // "True"/"False" must be spelled exactly as btnConfP2PApply_Click compares them
                // when it builds the value-status byte.
                if (this.chbxUpperHelfValueSetting.Checked)
                    listViewP2P_Adv.Items[iItemIndex].SubItems[iSubItemIndex].Text = "True";
                else
                    listViewP2P_Adv.Items[iItemIndex].SubItems[iSubItemIndex].Text = "False";
            }
            
            iSubItemIndex++;
            listViewP2P_Adv.Items[iItemIndex].SubItems[iSubItemIndex].Text = txtIPToP2P_Adv.Text;

            iSubItemIndex++;
            listViewP2P_Adv.Items[iItemIndex].SubItems[iSubItemIndex].Text = cbxChToP2P_Adv.Text;
                            
            iSubItemIndex++;
            listViewP2P_Adv.Items[iItemIndex].SubItems[iSubItemIndex].Text = cbxNameP2P_Adv.Text;

            // The index still advances for digital modules, but only analog modules write a
            // deviation rate into the last column.
            iSubItemIndex++;
            if (!IsDioModule())
                listViewP2P_Adv.Items[iItemIndex].SubItems[iSubItemIndex].Text = this.numUDDevRateP2P_Adv.Value.ToString();
        }

        /// <summary>
        /// Writes the index-255 P2P entry without a deviation rate, for digital modules. The 200 ms
        /// sleep runs on the calling thread whether or not the write succeeded, before the result
        /// is returned.
        /// </summary>
        private bool SwitchP2PToBasicModeForDO(bool i_bState, int i_iPeriodTime, byte[] i_byIP, int i_iModbusAddr, byte i_byModuleID, bool[] i_bMask)
        {
            bool bResult = adamUDP.Configuration().SetP2P_Config(255, i_bState , i_iPeriodTime, i_byIP, i_iModbusAddr, i_byModuleID, i_bMask); 
            Thread.Sleep(200);
            return bResult;
        }
         /// <summary>
         /// The analog counterpart of SwitchP2PToBasicModeForDO. It passes the deviation rate to
         /// the longer SetP2P_Config overload and has the same 200 ms pause.
         /// </summary>
         private bool SwitchP2PToBasicMode(bool i_bState, int i_iPeriodTime, byte[] i_byIP, int i_iModbusAddr, byte i_byModuleID, bool[] i_bMask , int i_iDeviationRate)
        {
            bool bResult = adamUDP.Configuration().SetP2P_Config(255, i_bState, i_iPeriodTime, i_byIP, i_iModbusAddr, i_byModuleID, i_bMask, i_iDeviationRate);
            Thread.Sleep(200);
            return bResult;
        }

         /// <summary>
         /// Writes the whole configuration for the selected mode. Any exception, such as a failed
         /// parse, unboxing or base-2 conversion, falls through to the catch and shows only a
         /// generic failure message.
         /// </summary>
         private void btnConfP2PApply_Click(object sender, EventArgs e)
         {
             try
             {
                 int i;
                 bool bResult = false;
                 AdamInformation adamInfo = (AdamInformation)adamList[m_iIndex];
                 Adam6000Type adam6000Type = m_adam6000Type;

                 if (rbtnBasicP2P.Checked)
                 {
                     if (!UtClass.IsValidIP(txtIPToP2P_Basic.Text))
                     {
                         MessageBox.Show("The IP address is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                         return;
                     }
                     // Rejects a target equal to the local IP by comparing the two text boxes.
                     if (this.txtIPToP2P_Basic.Text == this.txtIPFromP2P_Basic.Text)
                     {
                         MessageBox.Show("The destination IP address can not be the same as local IP!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                         return;
                     }

                     byte[] byIP = System.Net.IPAddress.Parse(txtIPToP2P_Basic.Text).GetAddressBytes();
                     
                     // Row i of the grid gives enable bit i. For 6017/6217 it also gives a
                     // bipolar-to-unipolar digit.
                     bool[] bMask = new bool[dgViewP2P_Basic.Rows.Count];;
                     string strMask = string.Empty;
                     for (i = 0; i < dgViewP2P_Basic.Rows.Count; i++)
                     {
                         if ((bool)dgViewP2P_Basic.Rows[i].Cells["ColumnBasicEnable"].Value)
                             bMask[i] = true;
                         else
                             bMask[i] = false;

                         if (adam6000Type == Adam6000Type.Adam6017 || adam6000Type == Adam6000Type.Adam6217)
                         {
                             // Inserting each digit at the front puts channel 0 in the rightmost
                             // place, so it becomes bit 0 of the byte. Example: rows 0 and 2
                             // checked and row 1 unchecked give "101", which is 5.
                             if ((bool)dgViewP2P_Basic.Rows[i].Cells["ColumnBasicBipolarToUnipolar"].Value)
                                 strMask = strMask.Insert(0, "1");
                             else
                                 strMask = strMask.Insert(0, "0");
                         }
                     }

                     if (IsDioModule())
                         bResult = SwitchP2PToBasicModeForDO(this.chbxStateP2P_Basic.Checked, (int)this.numUDPeriodP2P_Basic.Value, byIP, 255, (byte)0xFF, bMask);
                     else
                         bResult = SwitchP2PToBasicMode(this.chbxStateP2P_Basic.Checked, (int)this.numUDPeriodP2P_Basic.Value, byIP, 255, (byte)0xFF, bMask, (int)this.numUDDevRateP2P_Basic.Value);

                     // The bipolar byte is written after the basic configuration. Convert.ToByte
                     // with base 2 throws when the string has more than 8 digits, and that
                     // exception ends in the catch.
                     if (adam6000Type == Adam6000Type.Adam6017 || adam6000Type == Adam6000Type.Adam6217)
                         adamUDP.Configuration().SetP2PValueStatus(Convert.ToByte(strMask, 2));
                 }
                 else if (rbtnAdvP2P.Checked)
                 {
                     bool bState;
                     int iPeriodTime;
                     byte[] byIP;
                     int iModbusAddr;
                     byte byModuleID;
                     bool[] bMask;
                     int iDevationRate = 5;
                     string strChkRange = string.Empty;

                     // Advanced mode first rewrites the index-255 entry with period 0 and module
                     // ID 0xFF, keeping the other read-back fields. Only then are the per-row
                     // entries written.
                     if (IsDioModule())
                         bResult = adamUDP.Configuration().GetP2P_Config(255, out bState, out iPeriodTime, out byIP, out iModbusAddr, out byModuleID, out bMask);
                     else
                         bResult = adamUDP.Configuration().GetP2P_Config(255, out bState, out iPeriodTime, out byIP, out iModbusAddr, out byModuleID, out bMask, out iDevationRate);
                     if (bResult)
                     {
                         if (IsDioModule())
                             bResult = SwitchP2PToBasicModeForDO(bState, 0, byIP, iModbusAddr, (byte)0xFF, bMask);
                         else
                             bResult = SwitchP2PToBasicMode(bState, 0, byIP, iModbusAddr, (byte)0xFF, bMask, iDevationRate);
                     }
                     else
                     {
                         MessageBox.Show("GetP2P_Config() failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                         return;
                     }

                     // Column positions in listViewP2P_Adv rows, matching the layout written by
                     // btnP2PApplyAdv_Click. iIndexU_H_S is read only in the 6017/6217 case, where
                     // it is set to 4.
                     int iIndexU_H_S = 0;
                     int iIndexEnable = 1;
                     int iIndexPeriod = 2;
                     int iIndexIP = 3;
                     int iIndexChNo = 4;
                     int iIndexDevice = 5;
                     int iIndexDevRate = 6;
                     // For 6017/6217 the range and upper-half columns sit before the target IP,
                     // which moves the IP, channel, device and deviation-rate columns two places
                     // to the right.
                     if (adam6000Type == Adam6000Type.Adam6017 || adam6000Type == Adam6000Type.Adam6217)
                     {
                         iIndexU_H_S = 4;
                         iIndexIP = 5;
                         iIndexChNo = 6;
                         iIndexDevice = 7;
                         iIndexDevRate = 8;

                         strChkRange = string.Empty;
                         // Builds the upper-half status one digit per row, with row 0 rightmost,
                         // in the same way as the basic branch.
                         for (i = 0; i < listViewP2P_Adv.Items.Count; i++)
                         {
                             if (listViewP2P_Adv.Items[i].SubItems[iIndexU_H_S].Text == "True")
                                 strChkRange = strChkRange.Insert(0, "1");
                             else
                                 strChkRange = strChkRange.Insert(0, "0");
                         }
                         // Pads the status to a full byte. Example: six rows giving "001010"
                         // become "00001010", which is 10.
                         strChkRange = strChkRange.PadLeft(8, '0');
                         // A failure here is only appended to the status bar, and the per-row
                         // writes still run.
                         if (!adamUDP.Configuration().SetP2PValueStatus(Convert.ToByte(strChkRange, 2)))
                             this.m_statusBarMain.Items[2].Text += "SetP2PValueStatus failed;";
                     }
                     bool bIsBroadcastIPAdv = false;
                     // Each row is written as P2P entry i, using the row's own enable, period, IP,
                     // address and device. bMask stays as read from the index-255 entry, so every
                     // row gets that same mask.
                     for (i = 0; i < listViewP2P_Adv.Items.Count; i++)
                     {
                         System.Net.IPAddress tmpipAddress;
                         tmpipAddress = System.Net.IPAddress.Parse(listViewP2P_Adv.Items[i].SubItems[iIndexIP].Text);
                         // Comparing the parsed address's text catches the limited broadcast
                         // address, and that address is still written. Its only effect is the
                         // warning shown after the loop.
                         if (tmpipAddress.ToString() == "255.255.255.255")
                             bIsBroadcastIPAdv = true;

                         byIP = tmpipAddress.GetAddressBytes();
                         if (listViewP2P_Adv.Items[i].SubItems[iIndexEnable].Text == "Yes")
                             bState = true;
                         else
                             bState = false;
                         iPeriodTime = Convert.ToInt32(listViewP2P_Adv.Items[i].SubItems[iIndexPeriod].Text);

                        if (IsDioModule())
                        {
                            // The stored Modbus address is the channel number plus 17 for digital
                            // targets. Example: channel "2" becomes 19, and
                            // cbxChFromP2P_Adv_SelectedIndexChanged subtracts 17 to get back to
                            // index 2.
                            iModbusAddr = Convert.ToInt32(listViewP2P_Adv.Items[i].SubItems[iIndexChNo].Text) + 17;
                             
                            // Device names map to the same ID bytes that GetAdam6000Type decodes.
                            // A name not in this list gives 0, and the row then counts as a
                            // failure without being written.
                            if (listViewP2P_Adv.Items[i].SubItems[iIndexDevice].Text == "ADAM-6050/W")
                                byModuleID = 0x50;
                            else if (listViewP2P_Adv.Items[i].SubItems[iIndexDevice].Text == "ADAM-6051/W")
                                byModuleID = 0x51;
                            else if (listViewP2P_Adv.Items[i].SubItems[iIndexDevice].Text == "ADAM-6052")
                                byModuleID = 0x52;
                            else if (listViewP2P_Adv.Items[i].SubItems[iIndexDevice].Text == "ADAM-6060/W")
                                byModuleID = 0x60;
                            else if (listViewP2P_Adv.Items[i].SubItems[iIndexDevice].Text == "ADAM-6066")
                                byModuleID = 0x66;
                            else if (listViewP2P_Adv.Items[i].SubItems[iIndexDevice].Text == "ADAM-6250")
                                byModuleID = 0x84;
                            else if (listViewP2P_Adv.Items[i].SubItems[iIndexDevice].Text == "ADAM-6256")
                               byModuleID = 0x86;
                            else if (listViewP2P_Adv.Items[i].SubItems[iIndexDevice].Text == "ADAM-6260")
                               byModuleID = 0x87;
                            else if (listViewP2P_Adv.Items[i].SubItems[iIndexDevice].Text == "ADAM-6266")
                               byModuleID = 0x88;
                            else
                                byModuleID = 0x00;

                             if (byModuleID > 0)
                                 bResult = adamUDP.Configuration().SetP2P_Config(i, bState, iPeriodTime, byIP, iModbusAddr, byModuleID, bMask);
                             else
                                 bResult = false;

                         }
                         else
                         {
                            // Analog targets use an offset of 11 instead. Example: channel "1"
                            // becomes Modbus address 12.
                            iModbusAddr = Convert.ToInt32(listViewP2P_Adv.Items[i].SubItems[iIndexChNo].Text) + 11;
                             
                             if (listViewP2P_Adv.Items[i].SubItems[iIndexDevice].Text == "ADAM-6024")
                                byModuleID = 0x24;
                             else if (listViewP2P_Adv.Items[i].SubItems[iIndexDevice].Text == "ADAM-6224")
                                byModuleID = 0x83;
                            else
                                byModuleID = 0x00;

                             if (byModuleID > 0)
                             {
                                 // The deviation rate is parsed only for a recognised analog
                                 // device. The longer overload writes it for that row.
                                 iDevationRate = Convert.ToInt32(listViewP2P_Adv.Items[i].SubItems[iIndexDevRate].Text);
                                 bResult = adamUDP.Configuration().SetP2P_Config(i, bState, iPeriodTime, byIP, iModbusAddr, byModuleID, bMask, iDevationRate);
                             }
                             else
                                 bResult = false;
                         }

                         // The first failed row stops the loop, so rows after it are not written
                         // and the final result is a failure.
                         if (!bResult)
                             break;
                     }
                     // The broadcast warning follows the loop whether or not every row was
                     // written.
                     if (bIsBroadcastIPAdv)
                     {
                         MessageBox.Show("The controlled end will receive commands from the broadcast IP(255.255.255.255). If it's not necessary, the channel for the broadcast IP should be disabled",
                                            "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                     }
                 }
                 else//rbtnDisableP2P.Checked
                 {
                     bool bState;
                     int iPeriodTime;
                     byte[] byIP;
                     int iModbusAddr;
                     byte byModuleID;
                     bool[] bMask;
                     // No initializer is needed here, because this variable is used only inside
                     // the branch whose out argument assigns it.
                     int iDevationRate;
                     if (IsDioModule())
                     {
                         if (adamUDP.Configuration().GetP2P_Config(255, out bState, out iPeriodTime, out byIP, out iModbusAddr, out byModuleID, out bMask))
                             bResult = SwitchP2PToBasicModeForDO(bState, iPeriodTime, byIP, iModbusAddr, 0, bMask);
                         else
                         {
                             MessageBox.Show("GetP2P_Config() failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                             return;
                         }
                     }
                     else
                     {
                         if (adamUDP.Configuration().GetP2P_Config(255, out bState, out iPeriodTime, out byIP, out iModbusAddr, out byModuleID, out bMask, out iDevationRate))
                             bResult = SwitchP2PToBasicMode(bState, iPeriodTime, byIP, iModbusAddr, 0, bMask, iDevationRate);
                         else
                         {
                             MessageBox.Show("GetP2P_Config() failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                             return;
                         }
                     }
                 }

                 // The basic branch ends with the result of the configuration write, and the
                 // advanced branch with the result of the last row it tried. A failed
                 // SetP2PValueStatus does not change that result.
                 if (bResult)
                 {
                     MessageBox.Show("Apply setting successfully.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                     RefreshP2PInfo();
                 }
                 else
                     MessageBox.Show("Failed to apply setting.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
             }
             catch
             {
                 MessageBox.Show("Failed to apply configuration.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
             }
        }

        /// <summary>
        /// Writes nothing to the device; it only calls RefreshP2PInfo.
        /// </summary>
        private void btnConfP2PReset_Click(object sender, EventArgs e)
        {
            this.RefreshP2PInfo();
        }

        /// <summary>
        /// Loads the P2P entry of the selected source channel into the advanced editor controls.
        /// The combo-box index is used directly as the entry index in GetP2P_Config.
        /// </summary>
        private void cbxChFromP2P_Adv_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool bState;
            int iPeriodTime;
            byte[] byIP;
            int iModbusAddr;
            byte byModuleID;
            bool[] bMask;
            Adam6000Type adam6000Type;
            bool bResult = false;
            int iDevationRate = 5;
            AdamInformation adamInfo = (AdamInformation)adamList[m_iIndex];
            Adam6000Type tmpAdam6000Type = m_adam6000Type;

            // For 6017/6217 the upper-half checkbox is hidden unless the channel's range name
            // contains "+/-". It is then set from this channel's bit of the value-status byte.
            if (tmpAdam6000Type == Adam6000Type.Adam6017 || tmpAdam6000Type == Adam6000Type.Adam6217)
            {//upper half value setting.
                chbxUpperHelfValueSetting.Visible = false;

                byte byP2pValueStatus;
                string strValue = string.Empty;
                string strRange = AnalogInput.GetRangeName(m_usRange[cbxChFromP2P_Adv.SelectedIndex]);
                // A failed status read is only logged, and the returned byte is still used for the
                // checkbox.
                if (!adamUDP.Configuration().GetP2PValueStatus(out byP2pValueStatus))
                    this.m_statusBarMain.Items[2].Text += "GetP2PValueStatus failed;";

                strValue = Convert.ToString(byP2pValueStatus, 2).PadLeft(8, '0');
                if (strRange.Contains("+/-"))
                {
                    chbxUpperHelfValueSetting.Visible = true;
                    // Indexing from the right end reads bit n counting from the least significant
                    // bit. Example: status 5 gives "00000101", and channel 2 reads Substring(5,
                    // 1), which is "1", so the box is checked.
                    if (strValue.Substring(strValue.Length - cbxChFromP2P_Adv.SelectedIndex - 1, 1) == "1")
                        chbxUpperHelfValueSetting.Checked = true;
                    else
                        chbxUpperHelfValueSetting.Checked = false;
                }
            }        
            
            if (IsDioModule())
                bResult = adamUDP.Configuration().GetP2P_Config(cbxChFromP2P_Adv.SelectedIndex, out bState, out iPeriodTime, out byIP, out iModbusAddr, out byModuleID, out bMask);
            else
                bResult = adamUDP.Configuration().GetP2P_Config(cbxChFromP2P_Adv.SelectedIndex, out bState, out iPeriodTime, out byIP, out iModbusAddr, out byModuleID, out bMask, out iDevationRate);
            if (bResult)
            {
                chbxStateP2P_Adv.Checked = bState;
                numUDPeriodP2P_Adv.Value = iPeriodTime;
                // Formats exactly four octets, so the address read back is expected to be IPv4.
                txtIPToP2P_Adv.Text = String.Format("{0}.{1}.{2}.{3}", byIP[0], byIP[1], byIP[2], byIP[3]);

                // An unrecognised module ID gives type 0, which matches none of the cases below,
                // so the device combo box keeps its previous selection.
                adam6000Type = GetAdam6000Type(byModuleID);
                if (IsDioModule())
                {
                    // These combo indices must match the order in
                    // cbxNameP2P_Adv_SelectedIndexChanged and the device names in
                    // btnConfP2PApply_Click.
                    if (adam6000Type == Adam6000Type.Adam6050)
                        cbxNameP2P_Adv.SelectedIndex = 0;
                    else if (adam6000Type == Adam6000Type.Adam6051)
                        cbxNameP2P_Adv.SelectedIndex = 1;
                    else if (adam6000Type == Adam6000Type.Adam6052)
                        cbxNameP2P_Adv.SelectedIndex = 2;
                    else if (adam6000Type == Adam6000Type.Adam6060)
                        cbxNameP2P_Adv.SelectedIndex = 3;
                    else if (adam6000Type == Adam6000Type.Adam6066)
                        cbxNameP2P_Adv.SelectedIndex = 4;
                    else if (adam6000Type == Adam6000Type.Adam6250)
                        cbxNameP2P_Adv.SelectedIndex = 5;
                    else if (adam6000Type == Adam6000Type.Adam6256)
                       cbxNameP2P_Adv.SelectedIndex = 6;
                    else if (adam6000Type == Adam6000Type.Adam6260)
                        cbxNameP2P_Adv.SelectedIndex = 7;
                    else if (adam6000Type == Adam6000Type.Adam6266)
                        cbxNameP2P_Adv.SelectedIndex = 8;
                }
                else//AIO
                {
                    if (adam6000Type == Adam6000Type.Adam6024)
                        cbxNameP2P_Adv.SelectedIndex = 0;
                    else if (adam6000Type == Adam6000Type.Adam6224)
                        cbxNameP2P_Adv.SelectedIndex = 1;

                    numUDDevRateP2P_Adv.Value = iDevationRate;
                }

                // The device is selected before the target channel. The Items.Count check keeps
                // the index inside the current channel list.
                if (IsDioModule())
                {
                    // Reverses the +17 offset. Example: address 19 selects index 2. An address
                    // below 17 or past the list leaves the selection unchanged.
                    if (iModbusAddr >= 17 && this.cbxChToP2P_Adv.Items.Count > (iModbusAddr - 17))
                        cbxChToP2P_Adv.SelectedIndex = iModbusAddr - 17;
                }
                else
                {
                    // Reverses the analog +11 offset in the same way. Example: address 12 selects
                    // index 1.
                    if (iModbusAddr >= 11 && this.cbxChToP2P_Adv.Items.Count > (iModbusAddr - 11))
                        cbxChToP2P_Adv.SelectedIndex = iModbusAddr - 11;
                }
            }
            else
                this.m_statusBarMain.Items[2].Text += "GetP2P_Config(Advanced:" + cbxChFromP2P_Adv.SelectedIndex.ToString() + ") failed;";
        }

        /// <summary>
        /// Rebuilds the target-channel list for the selected target device, with one numbered entry
        /// per channel reported by the digital or analog output library. Its index-to-model table
        /// must stay in the same order as the one in cbxChFromP2P_Adv_SelectedIndexChanged.
        /// </summary>
        private void cbxNameP2P_Adv_SelectedIndexChanged(object sender, EventArgs e)
        {
            int i;
            Adam6000Type adam6000Type = 0;
            // The list is cleared first, so a channel chosen for the previous device does not
            // carry over.
            cbxChToP2P_Adv.Items.Clear();

            if (IsDioModule())
            {
                if (cbxNameP2P_Adv.SelectedIndex == 0)
                    adam6000Type = Adam6000Type.Adam6050;
                else if (cbxNameP2P_Adv.SelectedIndex == 1)
                    adam6000Type = Adam6000Type.Adam6051;
                else if (cbxNameP2P_Adv.SelectedIndex == 2)
                    adam6000Type = Adam6000Type.Adam6052;
                else if (cbxNameP2P_Adv.SelectedIndex == 3)
                    adam6000Type = Adam6000Type.Adam6060;
                else if (cbxNameP2P_Adv.SelectedIndex == 4)
                    adam6000Type = Adam6000Type.Adam6066;
                else if (cbxNameP2P_Adv.SelectedIndex == 5)
                    adam6000Type = Adam6000Type.Adam6250;
                else if (cbxNameP2P_Adv.SelectedIndex == 6)
                   adam6000Type = Adam6000Type.Adam6256;
                else if (cbxNameP2P_Adv.SelectedIndex == 7)
                    adam6000Type = Adam6000Type.Adam6260;
                else if (cbxNameP2P_Adv.SelectedIndex == 8)
                    adam6000Type = Adam6000Type.Adam6266;
                
                for (i = 0; i < DigitalOutput.GetChannelTotal(adam6000Type); i++)
                {
                    this.cbxChToP2P_Adv.Items.Add(i.ToString());
                }
            }
            else
            {
                if (cbxNameP2P_Adv.SelectedIndex == 0)
                    adam6000Type = Adam6000Type.Adam6024;
                else if (cbxNameP2P_Adv.SelectedIndex == 1)
                    adam6000Type = Adam6000Type.Adam6224;

                for (i = 0; i < AnalogOutput.GetChannelTotal(adam6000Type); i++)
                {
                    this.cbxChToP2P_Adv.Items.Add(i.ToString());
                }
            }

            // Selects channel 0 whenever the new device has at least one channel.
            if (this.cbxChToP2P_Adv.Items.Count > 0)
                this.cbxChToP2P_Adv.SelectedIndex = 0;
        }
     }
}
