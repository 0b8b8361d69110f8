/*
 * Edits the peer-to-peer (P2P) settings page of the connected module and upgrades its firmware.
 * The firmware path validates the chosen file, asks for the module password, sends `$01D` and
 * hands off to a download dialog. RefreshP2PInfo reads the module's P2P records through
 * adamUDP.Configuration().GetP2P_Config and fills the page. It also stores the detected mode in
 * m_byP2PMode (0 unknown, 1 basic, 2 advanced, 3 event/alarm), which btnApplyP2PMode_Click reads
 * to decide what to write. The apply handlers that write to the module call RefreshP2PInfo after a
 * successful write, so the page always reflects what the module reports back. DIO modules use the
 * GetP2P_Config/SetP2P_Config overloads without a deviation value; analog modules use the ones
 * that carry it.
 */
using System;
using System.Windows.Forms;
using Advantech.Common;
using System.Drawing;
using System.IO;
using System.Net.Http;
using ZXing.Common;
using System.Text;
using System.Linq;
using System.Net.Http.Headers;
using NLog;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Advantech.Adam;
namespace Advantech.AdamForm
{
    public partial class FormAdamTCPLocal : System.Windows.Forms.Form
    {
        /// <summary>
        /// Gates a firmware download to the module on four checks in order: a path is entered, the
        /// file passes IsValidBinFile and the checksum check, the module name inside the file
        /// matches i_szModuleName (or the user accepts a mismatch), and the password is verified.
        /// Only then is `$01D` sent and FormDownload shown. Any failed check returns before any
        /// command reaches the module.
        /// </summary>
        private void Upgrade6000TCPFirmware_BackDoor(string i_szModuleName)
        {
            string szTx = "";
            string szRx = "";
            // Captured up front but only used after a successful download, to change the module's
            // stored timeout value.
            AdamInformation tmpAdamInfo = (AdamInformation)adamList[this.m_iIndex];

            // The empty-path check comes first so the later file checks never open an empty path.
            if (txtFirmware.Text.Length == 0)
            {
                MessageBox.Show("Please select a file to download!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                return;
            }

            // The expected image size m_Adam6000TCPSize is passed in. On false this method returns
            // without a message of its own.
            if (IsValidBinFile(this.m_Adam6000TCPSize) == false)
            {
                return;
            }

            if (txtFirmware.Text.Length != 0)
            {
                // Passing true to the checksum check is part of its contract. A false result stops
                // the upgrade before the file is read here.
                if (this.CheckFirmwareCheckSum(true) == false)
                    return;

                FileStream fStream = new FileStream(txtFirmware.Text, FileMode.Open, FileAccess.Read);
                BinaryReader brStream = new BinaryReader(fStream);

                // Reads at most m_Adam6000TCPSize bytes into memory. Everything after this point
                // works on byFileData, not on the file.
                byte[] byFileData = brStream.ReadBytes(this.m_Adam6000TCPSize);
                byte[] tmpModuleName = new byte[4];

                // Both streams are closed right after the read, so the file is not held open while
                // the confirmation box or the download dialog is showing.
                fStream.Close();
                brStream.Close();

                // The module name embedded in the image is the four bytes at offsets 0x3EFF8
                // through 0x3EFFB, taken in file order.
                tmpModuleName[0] = byFileData[0x3EFF8];
                tmpModuleName[1] = byFileData[0x3EFF9];
                tmpModuleName[2] = byFileData[0x3EFFA];
                tmpModuleName[3] = byFileData[0x3EFFB];
                // ASCII decoding of exactly four bytes. The comparison below is an exact string
                // match, so any difference in case or padding against i_szModuleName counts as a
                // mismatch.
                string szModuleName = System.Text.Encoding.ASCII.GetString(tmpModuleName, 0, 4);
                // result defaults to Yes, so a matching name goes on without a prompt. Only a
                // mismatch asks, and only an explicit No aborts.
                DialogResult result = DialogResult.Yes;
                if (szModuleName != i_szModuleName)
                {
                    result = MessageBox.Show("The firmware module '" + szModuleName + "' does not match the target device '" + i_szModuleName + "'!\nContinue anyway?", "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                }
                if (result == DialogResult.No)
                {
                    return;
                }
            }


            // Sending command $01D requires the backdoor password.
            string szDenyCmd = "";
            // Password verification uses the series type and IP of adamUDP. szDenyCmd is passed by
            // ref and not read afterwards in this method. On failure, the else branch reports the
            // error unless the user cancelled.
            if (UtPasswordUtility.Tool_VerifyPassword(adamUDP.AdamSeriesType, adamUDP.GetIP(), ref szDenyCmd))
            {
                if (txtFirmware.Text.Length != 0)
                {
                    // Send $01D command      

                    if (txtFirmware.Text.Length != 0)
                    {
                        // The reply in szRx is not inspected. Only the boolean result of
                        // AdamTransaction decides whether the download dialog opens.
                        szTx = "$01D\r";
                        if (adamUDP.AdamTransaction(szTx, out szRx))
                        {
                            // FormDownload performs the actual transfer to the module's IP. Its
                            // Succeed flag is read after the modal dialog closes.
                            FormDownload dlgDownload = new FormDownload(txtFirmware.Text, adamUDP.GetIP(), Adam_FirmwareType.Firmware, 4);
                            dlgDownload.ShowDialog();
                            if (dlgDownload.Succeed == true)
                            {
                                // After a successful download, sets the stored timeout value to
                                // 1000 on the cached AdamInformation. It then blocks in a modal
                                // FormWait built with 10000 before the method returns.
                                UtClass.SetAdamInformationEx(AdamInfoType.TimeoutValue, 1000, tmpAdamInfo);
                                FormWait dlgWait = new FormWait(10000);
                                dlgWait.ShowDialog();
                                dlgWait.Dispose();
                            }
                            // The download dialog is disposed whether or not the transfer
                            // succeeded. The wait dialog is disposed inside the success branch.
                            dlgDownload.Dispose();
                        }
                        else
                        {
                            MessageBox.Show("Failed to send init command!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        }
                    }
                }
            }
            else
            {
                // A cancelled password prompt is told apart from a failed check, so closing the
                // prompt shows no error box.
                if (!UtPasswordUtility.isCancelled())
                {
                    MessageBox.Show(UtPasswordUtility.GetLastErrorMessage() + "!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Rebuilds the P2P page from the module. It gates on device ID and firmware, sets up DIO
        /// or analog controls, reads the basic record (index 0xFF), picks a mode from its module ID
        /// and period, then fills either the basic channel mask list or one advanced row per
        /// channel. Any exception ends the refresh with a message box, leaving the page partly
        /// filled.
        /// </summary>
        private void RefreshP2PInfo()
        {
            try
            {
                byte[] tmpByteAry;

                // Reset first so that an unsupported device or a failed read leaves the mode at 0.
                // btnApplyP2PMode_Click treats 0 as matching none of the three modes, so any radio
                // choice then triggers a write.
                m_byP2PMode = 0;
                AdamInformation tmpAdamInfo = (AdamInformation)adamList[this.m_iIndex];

                // Cleared here because the failure paths below append to this status text with +
                // rather than replacing it.
                m_statusBarMain.Items[2].Text = string.Empty;
                this.gbxP2P_Basic.BringToFront();

                // P2P is offered only for the device ID pairs listed here. Family 0x60 also needs
                // firmware 3.01 or later, while families 0x61 and 0x62 have no version check. All
                // other cases lock the page and return before any module query.
                if (tmpAdamInfo.DeviceID[0] == 0x60)
                {
                    if ((tmpAdamInfo.DeviceID[1] != 0x50) &&
                    (tmpAdamInfo.DeviceID[1] != 0x51) &&
                    (tmpAdamInfo.DeviceID[1] != 0x52) &&
                    (tmpAdamInfo.DeviceID[1] != 0x60) &&
                    (tmpAdamInfo.DeviceID[1] != 0x66) &&
                    (tmpAdamInfo.DeviceID[1] != 0x15) && //21
                    (tmpAdamInfo.DeviceID[1] != 0x17) && //23
                    (tmpAdamInfo.DeviceID[1] != 0x18))   //24)
                    {
                        // Every rejection path locks the page the same way: basic group visible
                        // but disabled, the other groups and the config panel disabled, and the
                        // reason shown in status item 2.
                        m_statusBarMain.Items[2].Text = "Not support.";
                        this.gbxP2P_Basic.Visible = true;
                        this.gbxP2P_Basic.Enabled = false;
                        this.gbxP2P_Advanced.Enabled = false;
                        this.gbxP2P_Mode.Enabled = false;
                        this.panelConfigP2P.Enabled = false;
                        return;
                    }
                    else if (UtClass.ChkFwSup(ref adamUDP, 3.01f) != 1)
                    {
                        m_statusBarMain.Items[2].Text = "Above Ver 3.01 support.";
                        this.gbxP2P_Basic.Visible = true;
                        this.gbxP2P_Basic.Enabled = false;
                        this.gbxP2P_Advanced.Enabled = false;
                        this.gbxP2P_Mode.Enabled = false;
                        this.panelConfigP2P.Enabled = false;
                        return;
                    }
                }
                else if ((tmpAdamInfo.DeviceID[0] == 0x61) || (tmpAdamInfo.DeviceID[0] == 0x62))
                {
                    if ((tmpAdamInfo.DeviceID[1] != 0x50) &&
                    (tmpAdamInfo.DeviceID[1] != 0x51) &&
                    (tmpAdamInfo.DeviceID[1] != 0x66) &&
                    (tmpAdamInfo.DeviceID[1] != 0x17) && //23
                    (tmpAdamInfo.DeviceID[1] != 0x18))   //24)
                    {
                        m_statusBarMain.Items[2].Text = "Not support.";
                        this.gbxP2P_Basic.Visible = true;
                        this.gbxP2P_Basic.Enabled = false;
                        this.gbxP2P_Advanced.Enabled = false;
                        this.gbxP2P_Mode.Enabled = false;
                        this.panelConfigP2P.Enabled = false;
                        return;
                    }
                }
                else
                {
                    // Any family byte other than 0x60, 0x61 or 0x62 lands here and locks the page.
                    m_statusBarMain.Items[2].Text = "Not support.";
                    this.gbxP2P_Basic.Visible = true;
                    this.gbxP2P_Basic.Enabled = false;
                    this.gbxP2P_Advanced.Enabled = false;
                    this.gbxP2P_Mode.Enabled = false;
                    this.panelConfigP2P.Enabled = false;
                    return;
                }
                //---
                this.cbxNameP2P_Adv.Items.Clear();
                if (this.IsDioModule() == true)
                {
                    this.cbxNameP2P_Adv.Items.Add("ADAM-6050/W");
                    this.cbxNameP2P_Adv.Items.Add("ADAM-6051/W");
                    this.cbxNameP2P_Adv.Items.Add("ADAM-6052");
                    this.cbxNameP2P_Adv.Items.Add("ADAM-6060/W");
                    this.cbxNameP2P_Adv.Items.Add("ADAM-6066");
                    this.cbxNameP2P_Adv.Items.Add("ADAM-6250");
                    this.cbxNameP2P_Adv.Items.Add("ADAM-6256");
                    this.cbxNameP2P_Adv.Items.Add("ADAM-6260");
                    this.cbxNameP2P_Adv.Items.Add("ADAM-6266");
                }
                else
                {
                    this.cbxNameP2P_Adv.Items.Add("ADAM-6024");
                    this.cbxNameP2P_Adv.Items.Add("ADAM-6224");
                }
                // Selecting the first entry gives cbxNameP2P_Adv a non-empty Text, which
                // btnP2PApplyAdv_Click copies into the selected row.
                this.cbxNameP2P_Adv.SelectedIndex = 0;
                //---
                this.gbxP2P_Basic.Enabled = true;
                this.gbxP2P_Advanced.Enabled = true;
                this.gbxP2P_Mode.Enabled = true;
                this.panelConfigP2P.Enabled = true;
                this.listViewP2P_Adv.BackColor = SystemColors.Window;

                if (this.IsDioModule() == true)
                {
                    // DIO modules have no deviation setting, so its inputs and labels are hidden.
                    // label16 is reused as a red note that a period of 0 turns P2P off for a
                    // channel, and the checkboxes are captioned as change-of-state switches. The
                    // analog branch restores label16 as the deviation caption.
                    label21.Enabled = false;
                    numUDDevRateP2P_Basic.Enabled = false;
                    label16.Enabled = true;
                    numUDDevRateP2P_Adv.Enabled = false;
                    label59.Enabled = false;
                    label60.Enabled = false;

                    label21.Visible = false;
                    numUDDevRateP2P_Basic.Visible = false;
                    label16.Visible = true;
                    label16.Text = "Period=0 => Disable P2P of the channel";
                    label16.ForeColor = Color.Red;
                    numUDDevRateP2P_Adv.Visible = false;
                    label59.Visible = false;
                    label60.Visible = false;

                    chbxStateP2P_Basic.Text = "Enable Change of State";
                    chbxStateP2P_Adv.Text = "Enable Change of State";
                }
                else
                {
                    label21.Enabled = true;
                    numUDDevRateP2P_Basic.Enabled = true;
                    label16.Enabled = true;
                    numUDDevRateP2P_Adv.Enabled = true;
                    label59.Enabled = true;
                    label60.Enabled = true;

                    label21.Visible = true;
                    numUDDevRateP2P_Basic.Visible = true;
                    label16.Visible = true;
                    label16.Text = "Deviation Value:";
                    label16.ForeColor = Color.Black;
                    numUDDevRateP2P_Adv.Visible = true;
                    label59.Visible = true;
                    label60.Visible = true;

                    chbxStateP2P_Basic.Text = "Deviation enable";
                    chbxStateP2P_Adv.Text = "Deviation enable";
                }
                //---

                int iChannelAmount = 0;

                // The module's own IP is shown as dotted text. The advanced copy at the next step
                // is what btnP2PApplyAdv_Click compares against, to reject a destination equal to
                // the local IP.
                tmpByteAry = tmpAdamInfo.IP;

                txtIPFromP2P_Basic.Text = string.Format("{0}.{1}.{2}.{3}", tmpByteAry[0], tmpByteAry[1], tmpByteAry[2], tmpByteAry[3]);
                txtIPFromP2P_Adv.Text = txtIPFromP2P_Basic.Text;

                txtNameP2P_Adv.Text = tmpAdamInfo.DeviceName;

                //---
                Advantech.Adam.Adam6000Type tmpAdamType;
                // The two-byte overload maps the device ID to a type, and the channel count
                // follows from it. DIO counts digital inputs, plus counter channels for the two
                // 6051 types. Analog counts analog inputs. This count sets the number of rows in
                // both list views.
                Advantech.Adam.Adam6000Type tmpMasterType = GetAdam6000Type(tmpAdamInfo.DeviceID[0], tmpAdamInfo.DeviceID[1]);
                if (this.IsDioModule() == true)
                {
                    if (tmpMasterType == Adam6000Type.ADAM_6051 || tmpMasterType == Adam6000Type.ADAM_6051_D)
                    {
                        iChannelAmount = DigitalInput.GetChannelTotal(tmpMasterType) + Counter.GetChannelTotal(tmpMasterType);
                    }
                    else
                    {
                        iChannelAmount = DigitalInput.GetChannelTotal(tmpMasterType);
                    }
                }
                else
                {
                    iChannelAmount = AnalogInput.GetChannelTotal(tmpMasterType);
                }
                //---
                bool bEnable;
                int iPeriod;
                byte[] bySlaveIP;
                int nPortID;
                byte byModuleID;
                bool[] byChMask;
                bool bRet = false;
                // Starts at 5 because the DIO overload has no deviation output. For DIO modules
                // this 5 is what gets written into the hidden basic deviation control.
                int nDevPer = 5;

                if (IsDioModule() == true)
                {
                    // Index 0xFF selects the record the basic mode and the mode decision use.
                    // Indexes 0 to n-1 select per-channel records in the advanced loop below.
                    bRet = adamUDP.Configuration().GetP2P_Config(0xFF, out bEnable, out iPeriod, out bySlaveIP, out nPortID, out byModuleID, out byChMask);
                }
                else
                {
                    bRet = adamUDP.Configuration().GetP2P_Config(0xFF, out bEnable, out iPeriod, out bySlaveIP, out nPortID, out byModuleID, out byChMask, out nDevPer);
                }

                if (bRet == true)
                {
                    // The mode is derived from two values. A module ID other than 0xFF means mode
                    // 3, and the Disable radio is shown checked. With 0xFF, a non-zero period
                    // means basic (1), and period 0 means advanced (2). For example, module ID
                    // 0xFF with period 0 gives mode 2.
                    if (byModuleID != 0xFF)
                    {
                        // Mode.3. Event / Alarm 
                        m_byP2PMode = 3;
                        this.rbtnBasicP2P.Checked = false;
                        this.rbtnAdvP2P.Checked = false;
                        this.rbtnDisableP2P.Checked = true;
                        //--
                        this.gbxP2P_Basic.Visible = true;
                        this.gbxP2P_Basic.Enabled = false;
                        this.gbxP2P_Advanced.Enabled = false;
                    }
                    else
                    {
                        this.gbxP2P_Basic.Enabled = true;
                        this.gbxP2P_Advanced.Enabled = true;

                        if (iPeriod != 0)
                        {
                            // Mode.1. Basic
                            m_byP2PMode = 1;
                            this.rbtnBasicP2P.Checked = true;
                            this.rbtnAdvP2P.Checked = false;
                            this.rbtnDisableP2P.Checked = false;
                            //--
                            this.gbxP2P_Basic.Visible = true;
                            this.chbxStateP2P_Basic.Checked = bEnable;
                            // Assigning Value outside the NumericUpDown's Minimum–Maximum throws
                            // ArgumentOutOfRangeException, which ends the refresh in the catch
                            // below.
                            this.numUDDevRateP2P_Basic.Value = nDevPer;
                            this.numUDPeriodP2P_Basic.Value = iPeriod;
                            this.txtIPToP2P_Basic.Text = string.Format("{0}.{1}.{2}.{3}", bySlaveIP[0], bySlaveIP[1], bySlaveIP[2], bySlaveIP[3]);
                            this.listViewP2P_Basic.Items.Clear();
                            // One row per channel. The check state comes from byChMask[iX], so the
                            // mask array must hold at least iChannelAmount entries.
                            // btnP2PApplyBasic_Click later rebuilds the mask from these check
                            // states.
                            for (int iX = 0; iX < iChannelAmount; iX++)
                            {
                                this.listViewP2P_Basic.Items.Add(iX.ToString());
                                if (byChMask[iX] == true)
                                {
                                    this.listViewP2P_Basic.Items[iX].Checked = true;
                                    this.listViewP2P_Basic.Items[iX].SubItems.Add("Yes");
                                }
                                else
                                {
                                    this.listViewP2P_Basic.Items[iX].Checked = false;
                                    this.listViewP2P_Basic.Items[iX].SubItems.Add("No");
                                }
                            }// End for(i

                            // Check the period timeup state from module
                            bool bEnabled;
                            // The period info group is shown only when the state read succeeds and
                            // reports false. It stays hidden when the read fails.
                            bRet = GetP2P_PeriodTimeState(out bEnabled);
                            if (bRet == true)
                            {
                                if (bEnabled == false)
                                {
                                    gbxPeriodTimeInfo.Visible = true;
                                }
                                else
                                {
                                    gbxPeriodTimeInfo.Visible = false;
                                }
                            }
                            else
                            {
                                gbxPeriodTimeInfo.Visible = false;
                            }
                        }
                        else
                        {
                            // Mode.2. Advanced
                            m_byP2PMode = 2;
                            this.rbtnBasicP2P.Checked = false;
                            this.rbtnAdvP2P.Checked = true;
                            this.rbtnDisableP2P.Checked = false;
                            //--
                            this.gbxP2P_Basic.Visible = false;
                            //---
                            this.listViewP2P_Adv.Items.Clear();
                            this.cbxChFromP2P_Adv.Items.Clear();

                            for (int iX = 0; iX < iChannelAmount; iX++)
                            {
                                this.cbxChFromP2P_Adv.Items.Add(iX.ToString());
                                this.listViewP2P_Adv.Items.Add(iX.ToString());
                                if (this.IsDioModule() == true)
                                {
                                    // The per-channel reads reuse the out variables from the basic
                                    // read, so bEnable, iPeriod and the rest now hold channel iX's
                                    // values.
                                    bRet = adamUDP.Configuration().GetP2P_Config(iX, out bEnable, out iPeriod, out bySlaveIP, out nPortID, out byModuleID, out byChMask);
                                }
                                else
                                {
                                    bRet = adamUDP.Configuration().GetP2P_Config(iX, out bEnable, out iPeriod, out bySlaveIP, out nPortID, out byModuleID, out byChMask, out nDevPer);
                                }
                                if (bRet == true)
                                {
                                    // The first channel is preselected only when channel 0 reads
                                    // successfully. If that read fails, the combo stays at -1 and
                                    // btnP2PApplyAdv_Click returns without editing anything.
                                    if (iX == 0)
                                    {
                                        this.cbxChFromP2P_Adv.SelectedIndex = 0;
                                    }
                                    if (bEnable == true)
                                    {
                                        // Sub-item positions are fixed: 1 state, 2 period, 3 IP, 4
                                        // target channel, 5 module name, 6 deviation.
                                        // btnP2PApplyAdv_Click writes back by these indexes, so a
                                        // failed channel read fills its row with empty sub-items.
                                        this.listViewP2P_Adv.Items[iX].SubItems.Add("Yes");     //index 1
                                    }
                                    else
                                    {
                                        this.listViewP2P_Adv.Items[iX].SubItems.Add("No");      //index 1
                                    }
                                    this.listViewP2P_Adv.Items[iX].SubItems.Add(iPeriod.ToString());        //index 2
                                    this.listViewP2P_Adv.Items[iX].SubItems.Add(string.Format("{0}.{1}.{2}.{3}", bySlaveIP[0], bySlaveIP[1], bySlaveIP[2], bySlaveIP[3])); //index 3

                                    // Channel To
                                    if (this.IsDioModule() == true)
                                    {
                                        // The target channel is shown as the port ID minus an
                                        // offset: 17 for DIO, 11 for analog. For example, nPortID
                                        // 20 shows as 3 on a DIO module and as 9 on an analog one.
                                        this.listViewP2P_Adv.Items[iX].SubItems.Add((nPortID - 17).ToString());
                                    }
                                    else
                                    {
                                        this.listViewP2P_Adv.Items[iX].SubItems.Add((nPortID - 11).ToString());
                                    }
                                    //Module Name
                                    tmpAdamType = GetAdam6000Type(byModuleID);
                                    if (tmpAdamType == Adam6000Type.ADAM_6050)
                                    {
                                        this.listViewP2P_Adv.Items[iX].SubItems.Add("ADAM-6050/W");     //index 5
                                    }
                                    else if (tmpAdamType == Adam6000Type.ADAM_6051)
                                    {
                                        this.listViewP2P_Adv.Items[iX].SubItems.Add("ADAM-6051/W");     //index 5
                                    }
                                    else if (tmpAdamType == Adam6000Type.ADAM_6052)
                                    {
                                        this.listViewP2P_Adv.Items[iX].SubItems.Add("ADAM-6052");       //index 5
                                    }
                                    else if (tmpAdamType == Adam6000Type.ADAM_6060)
                                    {
                                        this.listViewP2P_Adv.Items[iX].SubItems.Add("ADAM-6060/W");     //index 5
                                    }
                                    else if (tmpAdamType == Adam6000Type.ADAM_6066)
                                    {
                                        this.listViewP2P_Adv.Items[iX].SubItems.Add("ADAM-6066");       //index 5
                                    }
                                    else if (tmpAdamType == Adam6000Type.ADAM_6024)
                                    {
                                        this.listViewP2P_Adv.Items[iX].SubItems.Add("ADAM-6024");       //index 5
                                    }
                                    else if (tmpAdamType == Adam6000Type.ADAM_6250)
                                    {
                                        this.listViewP2P_Adv.Items[iX].SubItems.Add("ADAM-6250");     //index 5
                                    }
                                    else if (tmpAdamType == Adam6000Type.ADAM_6256)
                                    {
                                        this.listViewP2P_Adv.Items[iX].SubItems.Add("ADAM-6256");     //index 5
                                    }
                                    else if (tmpAdamType == Adam6000Type.ADAM_6260)
                                    {
                                        this.listViewP2P_Adv.Items[iX].SubItems.Add("ADAM-6260");     //index 5
                                    }
                                    else if (tmpAdamType == Adam6000Type.ADAM_6266)
                                    {
                                        this.listViewP2P_Adv.Items[iX].SubItems.Add("ADAM-6266");       //index 5
                                    }
                                    else if (tmpAdamType == Adam6000Type.ADAM_6224)
                                    {
                                        this.listViewP2P_Adv.Items[iX].SubItems.Add("ADAM-6224");       //index 5
                                    }
                                    else
                                    {
                                        this.listViewP2P_Adv.Items[iX].SubItems.Add("Illegal ID");     //index 5
                                    }

                                    // Deviation value
                                    if (this.IsDioModule() == true)
                                    {
                                        // DIO rows get a placeholder so that sub-item 6 exists in
                                        // every row.
                                        this.listViewP2P_Adv.Items[iX].SubItems.Add("*****");
                                    }
                                    else
                                    {
                                        this.listViewP2P_Adv.Items[iX].SubItems.Add(nDevPer.ToString());
                                    }

                                }// End if(bRet == true)
                                else
                                {
                                    // Failures accumulate in the status text, one entry per
                                    // channel. For example, channels 2 and 5 failing give
                                    // "GetP2P_Config(Advanced:2) failed;GetP2P_Config(Advanced:5)
                                    // failed;".
                                    m_statusBarMain.Items[2].Text = m_statusBarMain.Items[2].Text + "GetP2P_Config(Advanced:" + iX.ToString() + ") failed;";
                                    for (int iY = 0; iY < 6; iY++)
                                    {
                                        this.listViewP2P_Adv.Items[iX].SubItems.Add(string.Empty);
                                    }
                                }
                            }// End for(iX = 0; iX < m_iChIndex; iX++)
                        } // End else
                    }// if(byModuleID != 0xFF)
                }// End if(bRet = true)
                else
                {
                    // A failed basic read locks the whole page, and m_byP2PMode stays at the 0 set
                    // at the start.
                    m_statusBarMain.Items[2].Text = m_statusBarMain.Items[2].Text + "GetP2P_Config(Basic) failed;";
                    this.gbxP2P_Basic.Visible = true;
                    this.gbxP2P_Basic.Enabled = false;
                    this.gbxP2P_Advanced.Enabled = false;
                    this.gbxP2P_Mode.Enabled = false;
                    this.panelConfigP2P.Enabled = false;
                }
                
                // For p2p basic mask setting.
                this.chbxP2PBasicMask.Checked = false;
                //[VersionSupport]
                if ((m_bSupportGenericNetwork == true) && (tmpAdamInfo.DeviceID[0] == 0x60) && (tmpAdamInfo.DeviceID[1] == 0x17))
                {
                    this.chbxEnableUpperHelfValue.Visible = true;
                    this.btnApplyUpperHalfValue.Visible = true;
                    this.RefreshUpperHalfValue();
                }
                else
                {
                    this.chbxEnableUpperHelfValue.Visible = false;
                    this.btnApplyUpperHalfValue.Visible = false;
                }
                //---                
            }
            catch (Exception exp)
            {
                // Any exception, including a NumericUpDown range error or an out-of-range index,
                // stops the refresh here with its message.
                MessageBox.Show(exp.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
        }

        // For p2p basic mask setting.
        private void chbxP2PBasicMask_CheckedChanged(object sender, System.EventArgs e)
        {
            // Checking the box makes the basic channel list editable. Unchecking greys it out with
            // the Control color. btnP2PApplyBasic_Click reads the rows' check states either way.
            if (chbxP2PBasicMask.Checked == true)
            {
                this.listViewP2P_Basic.Enabled = true;
                this.listViewP2P_Basic.BackColor = SystemColors.Window;
            }
            else
            {
                this.listViewP2P_Basic.Enabled = false;
                this.listViewP2P_Basic.BackColor = SystemColors.Control;
            }
        }


        /// <summary>
        /// Maps the one-byte module ID stored in a P2P record to a type. 0x15–0x66 reuse the second
        /// device-ID byte of the 0x60 family; 0x80–0x88 stand for the 62xx types. Any other byte
        /// gives Unknown. For example, ADAM_6256 is 0x86 here but (0x62, 0x56) in the two-byte
        /// overload.
        /// </summary>
        protected Adam6000Type GetAdam6000Type(byte i_byP2pModuleID)
        {
            Adam6000Type tmpType;

            if (i_byP2pModuleID == 0x15)
            {
                tmpType = Adam6000Type.ADAM_6015;
            }
            else if (i_byP2pModuleID == 0x17)
            {
                tmpType = Adam6000Type.ADAM_6017;
            }
            else if (i_byP2pModuleID == 0x18)
            {
                tmpType = Adam6000Type.ADAM_6018;
            }
            else if (i_byP2pModuleID == 0x22)
            {
                tmpType = Adam6000Type.ADAM_6022;
            }
            else if (i_byP2pModuleID == 0x24)
            {
                tmpType = Adam6000Type.ADAM_6024;
            }
            else if (i_byP2pModuleID == 0x50)
            {
                tmpType = Adam6000Type.ADAM_6050;
            }
            else if (i_byP2pModuleID == 0x51)
            {
                tmpType = Adam6000Type.ADAM_6051;
            }
            else if (i_byP2pModuleID == 0x52)
            {
                tmpType = Adam6000Type.ADAM_6052;
            }
            else if (i_byP2pModuleID == 0x55)
            {
                tmpType = Adam6000Type.ADAM_6055;
            }
            else if (i_byP2pModuleID == 0x60)
            {
                tmpType = Adam6000Type.ADAM_6060;
            }
            else if (i_byP2pModuleID == 0x66)
            {
                tmpType = Adam6000Type.ADAM_6066;
            }
            else if (i_byP2pModuleID == 0x80)
            {
                tmpType = Adam6000Type.ADAM_6217;
            }
            else if (i_byP2pModuleID == 0x81)
            {
                tmpType = Adam6000Type.ADAM_6218;
            }
            else if (i_byP2pModuleID == 0x82)
            {
                tmpType = Adam6000Type.ADAM_6222;
            }
            else if (i_byP2pModuleID == 0x83)
            {
                tmpType = Adam6000Type.ADAM_6224;
            }
            else if (i_byP2pModuleID == 0x84)
            {
                tmpType = Adam6000Type.ADAM_6250;
            }
            else if (i_byP2pModuleID == 0x85)
            {
                tmpType = Adam6000Type.ADAM_6251;
            }
            else if (i_byP2pModuleID == 0x86)
            {
                tmpType = Adam6000Type.ADAM_6256;
            }
            else if (i_byP2pModuleID == 0x87)
            {
                tmpType = Adam6000Type.ADAM_6260;
            }
            else if (i_byP2pModuleID == 0x88)
            {
                tmpType = Adam6000Type.ADAM_6266;
            }
            else
            {
                tmpType = Adam6000Type.Unknown;
            }
            return tmpType;
        }

        /// <summary>
        /// Maps a two-byte device ID to a type. Only family bytes 0x60 and 0x62 are looked up, so
        /// any other family byte, or an unlisted second byte, returns Unknown.
        /// </summary>
        protected Adam6000Type GetAdam6000Type(byte i_byDevID_0, byte i_byDevID_1)
        {
            Adam6000Type tmpModuleT = Adam6000Type.Unknown;

            if (i_byDevID_0 == 0x60)
            {
                if (i_byDevID_1 == 0x15)
                {
                    tmpModuleT = Adam6000Type.ADAM_6015;
                }
                else if (i_byDevID_1 == 0x17)
                {
                    tmpModuleT = Adam6000Type.ADAM_6017;
                }
                else if (i_byDevID_1 == 0x18)
                {
                    tmpModuleT = Adam6000Type.ADAM_6018;
                }
                else if (i_byDevID_1 == 0x22)
                {
                    tmpModuleT = Adam6000Type.ADAM_6022;
                }
                else if (i_byDevID_1 == 0x24)
                {
                    tmpModuleT = Adam6000Type.ADAM_6024;
                }
                else if (i_byDevID_1 == 0x50)
                {
                    tmpModuleT = Adam6000Type.ADAM_6050;
                }
                else if (i_byDevID_1 == 0x51)
                {
                    tmpModuleT = Adam6000Type.ADAM_6051;
                }
                else if (i_byDevID_1 == 0x52)
                {
                    tmpModuleT = Adam6000Type.ADAM_6052;
                }
                else if (i_byDevID_1 == 0x55)
                {
                    tmpModuleT = Adam6000Type.ADAM_6055;
                }
                else if (i_byDevID_1 == 0x60)
                {
                    tmpModuleT = Adam6000Type.ADAM_6060;
                }
                else if (i_byDevID_1 == 0x66)
                {
                    tmpModuleT = Adam6000Type.ADAM_6066;
                }
            }
            else if (i_byDevID_0 == 0x62)
            {
                if (i_byDevID_1 == 0x17)
                {
                    tmpModuleT = Adam6000Type.ADAM_6217;
                }
                else if (i_byDevID_1 == 0x18)
                {
                    tmpModuleT = Adam6000Type.ADAM_6218;
                }
                else if (i_byDevID_1 == 0x22)
                {
                    tmpModuleT = Adam6000Type.ADAM_6222;
                }
                else if (i_byDevID_1 == 0x24)
                {
                    tmpModuleT = Adam6000Type.ADAM_6224;
                }
                else if (i_byDevID_1 == 0x50)
                {
                    tmpModuleT = Adam6000Type.ADAM_6250;
                }
                else if (i_byDevID_1 == 0x51)
                {
                    tmpModuleT = Adam6000Type.ADAM_6251;
                }
                else if (i_byDevID_1 == 0x56)
                {
                    tmpModuleT = Adam6000Type.ADAM_6256;
                }
                else if (i_byDevID_1 == 0x60)
                {
                    tmpModuleT = Adam6000Type.ADAM_6260;
                }
                else if (i_byDevID_1 == 0x66)
                {
                    tmpModuleT = Adam6000Type.ADAM_6266;
                }
            }

            return tmpModuleT;
        }
        /// <summary>
        /// Switches the module between the disabled/event, basic and advanced P2P modes. When the
        /// chosen radio matches m_byP2PMode, it reports success without writing. Otherwise it reads
        /// the basic record (index 0xFF) and writes it back with only the module ID and/or period
        /// changed, then refreshes the page on success.
        /// </summary>
        private void btnApplyP2PMode_Click(object sender, EventArgs e)
        {
            bool bRet = false;
            byte byThisIsGcl;

            // Leaving mode 3 for basic or advanced first checks the GCL logic status. A non-zero
            // status aborts and refreshes, which restores the radios. If GetLogicStatus itself
            // fails, the switch goes ahead.
            if (m_byP2PMode == 3 &&
                this.rbtnDisableP2P.Checked == false)
            {
                FormGCL dlggcl = new FormGCL(ref m_statusBarMain, ref adamUDP);
                if (dlggcl.GetLogicStatus(out byThisIsGcl))
                {
                    if (byThisIsGcl != 0)
                    {
                        MessageBox.Show("'GCL' and 'Peer to peer/Event.' can not run at the same time.\nPlease disable 'GCL' first.", "Confirm", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                        this.RefreshP2PInfo();
                        return;
                    }
                }
            }

            AdamInformation tmpAdamInfo = (AdamInformation)adamList[this.m_iIndex];

            {
                if (this.rbtnDisableP2P.Checked == true)
                {
                    // Choosing Disable while already in mode 3 writes nothing. Otherwise the
                    // record is written back with module ID 0. Because 0 is not 0xFF, the
                    // following refresh reads it as mode 3 and shows Disable checked.
                    if (m_byP2PMode == 3)
                    {
                        bRet = true;
                    }
                    else
                    {
                        bool bEnable;
                        int iPeriod;
                        byte[] bySlaveIP;
                        int nPortID;
                        byte byModuleID;
                        bool[] byChMask;
                        int nDevPer = 5;

                        if (IsDioModule() == true)
                        {
                            bRet = adamUDP.Configuration().GetP2P_Config(0xFF, out bEnable, out iPeriod, out bySlaveIP, out nPortID, out byModuleID, out byChMask);
                        }
                        else
                        {
                            bRet = adamUDP.Configuration().GetP2P_Config(0xFF, out bEnable, out iPeriod, out bySlaveIP, out nPortID, out byModuleID, out byChMask, out nDevPer);
                        }
                        if (bRet == true)
                        {
                            if (this.IsDioModule() == true)
                            {
                                bRet = adamUDP.Configuration().SetP2P_Config(0xFF, bEnable, iPeriod, bySlaveIP, nPortID, (byte)0, byChMask);
                            }
                            else
                            {
                                bRet = adamUDP.Configuration().SetP2P_Config(0xFF, bEnable, iPeriod, bySlaveIP, nPortID, (byte)0, byChMask, nDevPer);
                            }
                        }
                        else
                        {
                            MessageBox.Show("GetP2P_Config() failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                            return;
                        }
                    }
                }
                else if (this.rbtnBasicP2P.Checked == true)
                {
                    // Basic writes nothing when already in mode 1. Coming from advanced, it warns
                    // that the period becomes 3, and the write keeps the stored period unless it
                    // is 0. For example, from mode 3 with a stored period of 5, the period stays
                    // 5. Module ID 0xFF is written in all cases.
                    if (m_byP2PMode == 1)
                    {
                        bRet = true;
                    }
                    else if (m_byP2PMode == 2)
                    {
                        MessageBox.Show("The period time of basic mode is set to default value (3 seconds).", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                    }

                    if (bRet == false)
                    {
                        bool bEnable;
                        int iPeriod;
                        byte[] bySlaveIP;
                        int nPortID;
                        byte byModuleID;
                        bool[] byChMask;
                        int nDevPer = 5;

                        if (IsDioModule() == true)
                        {
                            bRet = adamUDP.Configuration().GetP2P_Config(0xFF, out bEnable, out iPeriod, out bySlaveIP, out nPortID, out byModuleID, out byChMask);
                        }
                        else
                        {
                            bRet = adamUDP.Configuration().GetP2P_Config(0xFF, out bEnable, out iPeriod, out bySlaveIP, out nPortID, out byModuleID, out byChMask, out nDevPer);
                        }

                        if (bRet == true)
                        {
                            if (iPeriod == 0)
                            {
                                iPeriod = 3;
                            }
                            if (this.IsDioModule() == true)
                            {
                                bRet = adamUDP.Configuration().SetP2P_Config(0xFF, bEnable, iPeriod, bySlaveIP, nPortID, (byte)0xFF, byChMask);
                            }
                            else
                            {
                                bRet = adamUDP.Configuration().SetP2P_Config(0xFF, bEnable, iPeriod, bySlaveIP, nPortID, (byte)0xFF, byChMask, nDevPer);
                            }
                        }
                        else
                        {
                            MessageBox.Show("GetP2P_Config() failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                            return;
                        }
                    }
                }
                else
                {
                    // Advanced writes nothing when already in mode 2. Otherwise it writes period 0
                    // with module ID 0xFF, which the refresh reads back as mode 2. When leaving
                    // basic, it first tells the user the basic period becomes 0.
                    if (m_byP2PMode == 2)
                    {
                        bRet = true;
                    }
                    else
                    {
                        if (m_byP2PMode == 1)
                        {
                            MessageBox.Show("Basic mode will be turned off.(The period time of basic mode is set to 0 seconds.)", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                        }
                        bool bEnable;
                        int iPeriod;
                        byte[] bySlaveIP;
                        int nPortID;
                        byte byModuleID;
                        bool[] byChMask;
                        int nDevPer = 5;

                        if (IsDioModule() == true)
                        {
                            bRet = adamUDP.Configuration().GetP2P_Config(0xFF, out bEnable, out iPeriod, out bySlaveIP, out nPortID, out byModuleID, out byChMask);
                        }
                        else
                        {
                            bRet = adamUDP.Configuration().GetP2P_Config(0xFF, out bEnable, out iPeriod, out bySlaveIP, out nPortID, out byModuleID, out byChMask, out nDevPer);
                        }

                        if (bRet == true)
                        {
                            if (this.IsDioModule() == true)
                            {
                                bRet = adamUDP.Configuration().SetP2P_Config(0xFF, bEnable, 0, bySlaveIP, nPortID, (byte)0xFF, byChMask);
                            }
                            else
                            {
                                bRet = adamUDP.Configuration().SetP2P_Config(0xFF, bEnable, 0, bySlaveIP, nPortID, (byte)0xFF, byChMask, nDevPer);
                            }
                        }
                        else
                        {
                            MessageBox.Show("GetP2P_Config() failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                            return;
                        }
                    }
                }

                // Only success triggers a refresh. After a failure, the radios stay as the user
                // set them, and m_byP2PMode keeps the last refreshed value.
                if (true == bRet)
                {
                    MessageBox.Show("Apply setting successfully.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                    this.RefreshP2PInfo();
                }
                else
                {
                    MessageBox.Show("Failed to apply setting.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
        }

        /// <summary>
        /// Writes the basic record (index 0xFF) from the page: enable state, period, destination
        /// IP, channel mask and, for analog, the deviation. Port and module ID are both sent as
        /// 0xFF. A period of 0 comes back on refresh as advanced mode, since module 0xFF with
        /// period 0 means mode 2.
        /// </summary>
        private void btnP2PApplyBasic_Click(object sender, EventArgs e)
        {
            bool bRet = false;

            if (UtClass.IsValidIP(this.txtIPToP2P_Basic.Text) == false)
            {
                MessageBox.Show("The IP address is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                return;
            }

            {
                // Runs only after IsValidIP passes, so Parse is expected to succeed on this text.
                byte[] bySlaveIP = (byte[])System.Net.IPAddress.Parse(this.txtIPToP2P_Basic.Text).GetAddressBytes();
                // The mask has one entry per row in the basic list, which was filled by the last
                // refresh in basic mode. If that refresh did not fill the list, the mask is empty.
                bool[] byChMask = new bool[this.listViewP2P_Basic.Items.Count];
                for (int iX = 0; iX < this.listViewP2P_Basic.Items.Count; iX++)
                {
                    if (this.listViewP2P_Basic.Items[iX].Checked == true)
                    {
                        byChMask[iX] = true;
                    }
                    else
                    {
                        byChMask[iX] = false;
                    }
                }
                if (this.IsDioModule() == true)
                {
                    // The DIO overload omits the deviation; the analog branch adds the basic
                    // deviation control's value as the last argument.
                    bRet = adamUDP.Configuration().SetP2P_Config(0xFF, this.chbxStateP2P_Basic.Checked, (int)this.numUDPeriodP2P_Basic.Value, bySlaveIP, 0xFF, (byte)0xFF, byChMask);
                }
                else
                {
                    bRet = adamUDP.Configuration().SetP2P_Config(0xFF, this.chbxStateP2P_Basic.Checked, (int)this.numUDPeriodP2P_Basic.Value, bySlaveIP, 0xFF, (byte)0xFF, byChMask, (int)this.numUDDevRateP2P_Basic.Value);
                }

                if (true == bRet)
                {

                    MessageBox.Show("Apply setting successfully.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                    this.RefreshP2PInfo();
                }
                else
                {
                    MessageBox.Show("Failed to apply setting.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
        }

        /// <summary>
        /// Edits only the selected row of the advanced list view; nothing is sent to the module in
        /// this handler. It checks that the destination IP is valid and that its text differs from
        /// the local IP text filled by RefreshP2PInfo.
        /// </summary>
        private void btnP2PApplyAdv_Click(object sender, EventArgs e)
        {
            if (UtClass.IsValidIP(this.txtIPToP2P_Adv.Text) == false)
            {
                MessageBox.Show("The IP address is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                return;
            }
            if (this.txtIPFromP2P_Adv.Text == this.txtIPToP2P_Adv.Text)
            {
                MessageBox.Show("The destination IP address can not be the same as local IP!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                return;
            }
            // SelectedIndex is -1 when nothing is selected, for example when channel 0 failed to
            // read during the refresh.
            int iCh = this.cbxChFromP2P_Adv.SelectedIndex;
            if (iCh < 0)
            {
                return;
            }

            // Writes sub-items 1 to 5 by fixed index, relying on the row layout RefreshP2PInfo
            // builds.
            if (this.chbxStateP2P_Adv.Checked == true)
            {
                this.listViewP2P_Adv.Items[iCh].SubItems[1].Text = "Yes";
            }
            else
            {
                this.listViewP2P_Adv.Items[iCh].SubItems[1].Text = "No";
            }
            this.listViewP2P_Adv.Items[iCh].SubItems[2].Text = this.numUDPeriodP2P_Adv.Value.ToString();
            this.listViewP2P_Adv.Items[iCh].SubItems[3].Text = this.txtIPToP2P_Adv.Text;
            // The target channel is stored as the combo's text, as shown. It is not converted back
            // to a port ID here.
            this.listViewP2P_Adv.Items[iCh].SubItems[4].Text = this.cbxChToP2P_Adv.Text;
            this.listViewP2P_Adv.Items[iCh].SubItems[5].Text = this.cbxNameP2P_Adv.Text;
            // Only analog rows take a deviation in sub-item 6. DIO rows keep their placeholder.
            if (!IsDioModule())
            {
                this.listViewP2P_Adv.Items[iCh].SubItems[6].Text = this.numUDDevRateP2P_Adv.Value.ToString();
            }
        }
    }
}
