/*
 * Reads the settings and channel states of a digital I/O module of the Adam4000Type family through
 * adamCom at address m_iAddr, shows them on the form, and writes the user's changes back. Loading
 * runs RefreshConfiguration first, because it fills txtVersion, which the per-type grouping setup
 * then compares with "A2"; type-specific reads of WDT, invert or KLV settings follow. Changing
 * tabs stops timer1, re-reads the settings behind the chosen tab and restarts polling, and each
 * tick polls channel values only while the second tab is showing. Every Apply method validates,
 * writes, then calls the matching Refresh method so the controls show what the module reports
 * back. Read failures are appended to status bar item 2 instead of stopping the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.Common;
using Advantech.Graph;
using PrivateSharedLib;

namespace Advantech.AdamForm
{
	public partial class FormAdam40XXDIO : Form
    {
        /// <summary>
        /// Two switches run in a fixed order: the first reads WDT information or the invert mask,
        /// and the second runs the per-type Init method and, for some types, the KLV mask. bInit
        /// stays false when the Init method returns false or when no case of the second switch
        /// names the type, and either way the form ends with the "Initialize form failed!" message.
        /// </summary>
        private void FormAdam40XXDIO_Load(object sender, System.EventArgs e)
        {
            bool bInit = false;
            // Must run first: it fills txtVersion and m_adamConfig, and the Adam4150 and Adam4168
            // branches below read txtVersion.
            this.RefreshConfiguration();
            // Adam4052, Adam4053, Adam4062 and Adam4064 fall to default here and read neither WDT
            // information nor an invert mask.
            switch (m_Adam4000Type)
            {
                case Adam4000Type.Adam4050:
                case Adam4000Type.Adam4055:
                case Adam4000Type.Adam4056S:
                case Adam4000Type.Adam4056SO:
                case Adam4000Type.Adam4060:
                case Adam4000Type.Adam4068:
                case Adam4000Type.Adam4069:
                case Adam4000Type.Adam4150:
                case Adam4000Type.Adam4168:
                    this.RefreshWDT();
                    break;
                case Adam4000Type.Adam4051:
                    this.RefreshInvert();
                    break;
                default:
                    break;
            }
            switch (m_Adam4000Type)
            {
                case Adam4000Type.Adam4050:
                    bInit = this.InitAdam4050();
                    // RefreshKLV casts entry i of m_keepLastValueControl to CheckBox for every
                    // output channel, so when the field is set it must hold at least m_iDOTotal
                    // CheckBox controls.
                    if (m_keepLastValueControl != null)
                    {
                        this.RefreshKLV();
                    }
                    break;
                case Adam4000Type.Adam4051:
                    bInit = this.InitAdam4051();
                    break;
                case Adam4000Type.Adam4052:
                    bInit = this.InitAdam4052();
                    break;
                case Adam4000Type.Adam4053:
                    bInit = this.InitAdam4053();
                    break;
                case Adam4000Type.Adam4055:
                    bInit = this.InitAdam4055();
                    break;
                case Adam4000Type.Adam4056S:
                    bInit = this.InitAdam4056S();
                    break;
                case Adam4000Type.Adam4056SO:
                    bInit = this.InitAdam4056SO();
                    break;
                case Adam4000Type.Adam4060:
                    bInit = this.InitAdam4060();
                    if (m_keepLastValueControl != null)
                    {
                        this.RefreshKLV();
                    }
                    break;
                case Adam4000Type.Adam4062:
                    bInit = this.InitAdam4062();
                    break;
                case Adam4000Type.Adam4064:
                    bInit = this.InitAdam4064();
                    break;
                case Adam4000Type.Adam4068:
                    bInit = this.InitAdam4068();
                    break;
                case Adam4000Type.Adam4069:
                    bInit = this.InitAdam4069();
                    break;
                case Adam4000Type.Adam4150:
                    bInit = this.InitAdam4150();
                    // This is a string comparison, not a numeric one: "A3" or "B1" passes and "A2"
                    // itself does not, and text that starts with "A2" and goes on, such as "A21",
                    // also compares greater.
                    if (txtVersion.Text.CompareTo("A2") > 0)
                    {
                        // The three DI pair groups are forced ticked, with their checkbox and
                        // button disabled; the four DO pair groups below only get a label and a
                        // starting Tag of 0.
                        panelGp0.Visible = true;
                        cbxGroup0.Enabled = false;
                        cbxGroup0.Checked = true;
                        btnGroup0.Text = "DI 0-1";
                        btnGroup0.Enabled = false;
                        panelGp1.Visible = true;
                        cbxGroup1.Enabled = false;
                        cbxGroup1.Checked = true;
                        btnGroup1.Text = "DI 2-3";
                        btnGroup1.Enabled = false;
                        panelGp2.Visible = true;
                        cbxGroup2.Enabled = false;
                        cbxGroup2.Checked = true;
                        btnGroup2.Text = "DI 4-5";
                        btnGroup2.Enabled = false;
                        panelGp4.Visible = true;
                        btnGroup4.Text = "DO 0-1";
                        btnGroup4.Tag = 0;
                        panelGp5.Visible = true;
                        btnGroup5.Text = "DO 2-3";
                        btnGroup5.Tag = 0;
                        panelGp6.Visible = true;
                        btnGroup6.Text = "DO 4-5";
                        btnGroup6.Tag = 0;
                        panelGp7.Visible = true;
                        btnGroup7.Text = "DO 6-7";
                        btnGroup7.Tag = 0;
                        btnApplyGroup.Visible = true;
                        // Turns on the source panel and makes each successful tick call
                        // RefreshSRC; in this Load path only this branch sets it true.
                        m_bShowSource = true;
                        this.RefreshGroupingStatus();
                    }
                    if (m_keepLastValueControl != null)
                    {
                        this.RefreshKLV();
                    }
                    break;
                case Adam4000Type.Adam4168:
                    // Adam4168 runs the same InitAdam4068 initialisation; above "A2" it gets four
                    // DO pair groups in panels 0-3, with no DI groups and no source panel.
                    bInit = this.InitAdam4068();
                    // Same string comparison as in the Adam4150 branch.
                    if (txtVersion.Text.CompareTo("A2") > 0)
                    {
                        panelGp0.Visible = true;
                        btnGroup0.Text = "DO 0-1";
                        btnGroup0.Tag = 0;
                        panelGp1.Visible = true;
                        btnGroup1.Text = "DO 2-3";
                        btnGroup1.Tag = 0;
                        panelGp2.Visible = true;
                        btnGroup2.Text = "DO 4-5";
                        btnGroup2.Tag = 0;
                        panelGp3.Visible = true;
                        btnGroup3.Text = "DO 6-7";
                        btnGroup3.Tag = 0;
                        btnApplyGroup.Visible = true;
                        this.RefreshGroupingStatus();
                    }
                    break;
                default:
                    break;
            }
            // For the other types m_bShowSource keeps whatever value it held before Load.
            panelSource.Visible = m_bShowSource;
            // Load resets the counters and sets the interval but does not enable timer1;
            // tabControlChannel_SelectedIndexChanged enables it when a channel tab is chosen.
            m_iFailCount = 0;
            m_iScanCount = 0;
            timer1.Interval = m_iInterval;
            Cursor.Current = Cursors.Default;
            // Reported after all reads have run, so a failed Init still leaves the configuration
            // tab filled.
            if (!bInit)
            {
                MessageBox.Show("Initialize form failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
        }
        /// <summary>
        /// Stops polling so no tick reads from the module while the form closes.
        /// </summary>
        private void FormAdam40XXDIO_Closing(object sender, CancelEventArgs e)
        {
            timer1.Enabled = false;
        }
        /// <summary>
        /// Reads the COM settings, the module configuration, the firmware text and, where
        /// supported, the DO operation mode into the controls. Each read is independent: a failed
        /// one appends its note to status bar item 2 and the remaining reads still run.
        /// </summary>
        private void RefreshConfiguration()
        {
            // Only at address 0 are the communication controls and, per type, the firmware update
            // button enabled; for any other address this method leaves their Enabled state as it
            // was.
            if (m_iAddr == 0)
            {
                cbxBaud.Enabled = true;
                chkboxChecksum.Enabled = true;
                if (cbxProtocol.Visible)
                {
                    cbxProtocol.Enabled = true;
                }
                if (cbxCOMSetting.Visible)
                {
                    cbxCOMSetting.Enabled = true;
                }
                if (Adam4000Type.Adam4150 == m_Adam4000Type || Adam4000Type.Adam4168 == m_Adam4000Type)
                {
                    btnFWUpdate.Enabled = true;
                }
                else if (Adam4000Type.Adam4050 == m_Adam4000Type || Adam4000Type.Adam4053 == m_Adam4000Type || Adam4000Type.Adam4060 == m_Adam4000Type)
                {
                    // For these three types firmware update is enabled only when ChkFwSup returns
                    // 1.
                    if (UtClass.ChkFwSup(ref adamCom, m_iAddr, 3f) == 1)
                    {
                        btnFWUpdate.Enabled = true;
                    }
                }
                else if (Adam4000Type.Adam4055 == m_Adam4000Type)
                {
                    btnFWUpdate.Enabled = true;
                }
            }
            // Maps the module's COM settings to a combo index, checked in this order: two stop
            // bits gives 3 whatever the parity, then odd parity gives 2, even parity 1, and
            // anything else 0. For example, even parity with one stop bit gives 1. ApplyModule's
            // switch turns the index back into settings.
            if (cbxCOMSetting.Visible)
            {
                AdamCOMConfig adamCOM_CFG;
                if (adamCom.Configuration(m_iAddr).GetModuleCOMConfig(out adamCOM_CFG))
                {
                    if (adamCOM_CFG.Stopbits == Stopbits.Two)
                    {
                        cbxCOMSetting.SelectedIndex = 3;
                    }
                    else if (adamCOM_CFG.Parity == Parity.Odd)
                    {
                        cbxCOMSetting.SelectedIndex = 2;
                    }
                    else if (adamCOM_CFG.Parity == Parity.Even)
                    {
                        cbxCOMSetting.SelectedIndex = 1;
                    }
                    else
                    {
                        cbxCOMSetting.SelectedIndex = 0;
                    }

                }
                else
                {
                    // Item 2 collects failure notes one after another, e.g. "GetModuleCOMConfig()
                    // failed;GetModuleConfig() failed;"; tabControlChannel_SelectedIndexChanged
                    // clears it.
                    m_statusBarMain.Items[2].Text += "GetModuleCOMConfig() failed;";
                }
            }
            // m_adamConfig is kept after this read; ApplyModule changes only some of its fields
            // and writes the whole structure back, so the fields it does not touch keep the values
            // read here.
            if (adamCom.Configuration(m_iAddr).GetModuleConfig(out m_adamConfig))
            {
                if (m_iAddr == 0)
                {
                    // "X02" gives two uppercase hex digits, e.g. address 26 shows "1A"; at address
                    // 0 a "*" is prefixed, giving "*1A".
                    txtAddrHex.Text = "*" + m_adamConfig.Address.ToString("X02");
                }
                else
                {
                    txtAddrHex.Text = m_adamConfig.Address.ToString("X02");
                }
                numAddrDec.Value = m_adamConfig.Address;
                // Configuration.GetBaudrateIndex turns the baud code into a combo index;
                // ApplyModule uses GetBaudrateCode for the reverse.
                cbxBaud.SelectedIndex = Configuration.GetBaudrateIndex(m_adamConfig.Baudrate);
                chkboxChecksum.Checked = (Adam_Checksum.Enable == m_adamConfig.Checksum);
                if (cbxProtocol.Visible)
                {
                    // The protocol combo index is the enum's numeric value; ApplyModule casts the
                    // index back the same way.
                    cbxProtocol.SelectedIndex = (int)m_adamConfig.Protocol;
                }
            }
            else
            {
                // With no configuration read, the apply button is disabled so m_adamConfig is not
                // written back without this read having filled it.
                btnApplyModule.Enabled = false;
                m_statusBarMain.Items[2].Text += "GetModuleConfig() failed;";
            }
            string strFirmwareVersion;
            if (adamCom.Configuration(m_iAddr).GetFirmwareVer(out strFirmwareVersion))
            {
                // Keeps at most the first 10 characters; shorter text is shown whole.
                if (strFirmwareVersion.Length >= 10)
                {
                    txtVersion.Text = strFirmwareVersion.Substring(0, 10);
                }
                else
                {
                    txtVersion.Text = strFirmwareVersion;
                }
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GetFirmwareVer() failed;";
            }
            if (m_isSupportDoOperationMode)
            {
                bool bDoOperationMode;
                // true maps to index 1 and false to index 0; ApplyModule treats index 1 as true
                // and any other index as false.
                if (adamCom.DigitalOutput(m_iAddr).GetDoOperationMode(out bDoOperationMode))
                {
                    if (bDoOperationMode)
                    {
                        cbxDoOperationMode.SelectedIndex = 1;
                    }
                    else
                    {
                        cbxDoOperationMode.SelectedIndex = 0;
                    }
                }
                else
                {
                    m_statusBarMain.Items[2].Text += "GetModuleSpeedMode() failed;";
                }
            }
        }
        /// <summary>
        /// Reads all DI and DO values in one call and copies them onto adamLight0 to adamLight15;
        /// when the read fails it returns false and leaves every light unchanged. With both inputs
        /// and outputs, inputs use lights 0-7 and outputs use lights 8-15; with only one kind, that
        /// kind uses lights 0-15. Each light is set only when its channel index is below the count,
        /// so e.g. 6 inputs and 8 outputs set lights 0-5 and 8-15 and leave 6 and 7 as they were.
        /// </summary>
        private bool RefreshLight()
        {
            if (adamCom.DigitalInput(m_iAddr).GetValues(m_iDITotal,
                 m_iDOTotal, out bool[] DIValue, out bool[] DOValue))
            {
                // A module with at least one input takes this branch; m_iDITotal 0 goes to the
                // output-only layout below.
                if (m_iDITotal > 0) //DI
                {
                    // Mixed module: at most 8 inputs and 8 outputs are shown, since lights 8-15
                    // are reserved for outputs.
                    if (m_iDOTotal > 0)//both DI and DO
                    {
                        if (m_iDITotal > 0)
                        {
                            adamLight0.Value = DIValue[0];
                        }
                        if (m_iDITotal > 1)
                        {
                            adamLight1.Value = DIValue[1];
                        }
                        if (m_iDITotal > 2)
                        {
                            adamLight2.Value = DIValue[2];
                        }
                        if (m_iDITotal > 3)
                        {
                            adamLight3.Value = DIValue[3];
                        }
                        if (m_iDITotal > 4)
                        {
                            adamLight4.Value = DIValue[4];
                        }
                        if (m_iDITotal > 5)
                        {
                            adamLight5.Value = DIValue[5];
                        }
                        if (m_iDITotal > 6)
                        {
                            adamLight6.Value = DIValue[6];
                        }
                        if (m_iDITotal > 7)
                        {
                            adamLight7.Value = DIValue[7];
                        }
                        if (m_iDOTotal > 0)
                        {
                            adamLight8.Value = DOValue[0];
                        }
                        if (m_iDOTotal > 1)
                        {
                            adamLight9.Value = DOValue[1];
                        }
                        if (m_iDOTotal > 2)
                        {
                            adamLight10.Value = DOValue[2];
                        }
                        if (m_iDOTotal > 3)
                        {
                            adamLight11.Value = DOValue[3];
                        }
                        if (m_iDOTotal > 4)
                        {
                            adamLight12.Value = DOValue[4];
                        }
                        if (m_iDOTotal > 5)
                        {
                            adamLight13.Value = DOValue[5];
                        }
                        if (m_iDOTotal > 6)
                        {
                            adamLight14.Value = DOValue[6];
                        }
                        if (m_iDOTotal > 7)
                        {
                            adamLight15.Value = DOValue[7];
                        }
                    }
                    else
                    {
                        // Input-only module: up to 16 inputs map straight onto lights 0-15, and
                        // any beyond 16 are not shown.
                        if (m_iDITotal > 0)
                        {
                            adamLight0.Value = DIValue[0];
                        }
                        if (m_iDITotal > 1)
                        {
                            adamLight1.Value = DIValue[1];
                        }
                        if (m_iDITotal > 2)
                        {
                            adamLight2.Value = DIValue[2];
                        }
                        if (m_iDITotal > 3)
                        {
                            adamLight3.Value = DIValue[3];
                        }
                        if (m_iDITotal > 4)
                        {
                            adamLight4.Value = DIValue[4];
                        }
                        if (m_iDITotal > 5)
                        {
                            adamLight5.Value = DIValue[5];
                        }
                        if (m_iDITotal > 6)
                        {
                            adamLight6.Value = DIValue[6];
                        }
                        if (m_iDITotal > 7)
                        {
                            adamLight7.Value = DIValue[7];
                        }
                        if (m_iDITotal > 8)
                        {
                            adamLight8.Value = DIValue[8];
                        }
                        if (m_iDITotal > 9)
                        {
                            adamLight9.Value = DIValue[9];
                        }
                        if (m_iDITotal > 10)
                        {
                            adamLight10.Value = DIValue[10];
                        }
                        if (m_iDITotal > 11)
                        {
                            adamLight11.Value = DIValue[11];
                        }
                        if (m_iDITotal > 12)
                        {
                            adamLight12.Value = DIValue[12];
                        }
                        if (m_iDITotal > 13)
                        {
                            adamLight13.Value = DIValue[13];
                        }
                        if (m_iDITotal > 14)
                        {
                            adamLight14.Value = DIValue[14];
                        }
                        if (m_iDITotal > 15)
                        {
                            adamLight15.Value = DIValue[15];
                        }
                    }
                }
                else
                {
                    // Output-only module: outputs use lights 0-15 by index. If m_iDOTotal is also
                    // 0, no light changes and the method still returns true.
                    if (m_iDOTotal > 0)
                    {
                        adamLight0.Value = DOValue[0];
                    }
                    if (m_iDOTotal > 1)
                    {
                        adamLight1.Value = DOValue[1];
                    }
                    if (m_iDOTotal > 2)
                    {
                        adamLight2.Value = DOValue[2];
                    }
                    if (m_iDOTotal > 3)
                    {
                        adamLight3.Value = DOValue[3];
                    }
                    if (m_iDOTotal > 4)
                    {
                        adamLight4.Value = DOValue[4];
                    }
                    if (m_iDOTotal > 5)
                    {
                        adamLight5.Value = DOValue[5];
                    }
                    if (m_iDOTotal > 6)
                    {
                        adamLight6.Value = DOValue[6];
                    }
                    if (m_iDOTotal > 7)
                    {
                        adamLight7.Value = DOValue[7];
                    }
                    if (m_iDOTotal > 8)
                    {
                        adamLight8.Value = DOValue[8];
                    }
                    if (m_iDOTotal > 9)
                    {
                        adamLight9.Value = DOValue[9];
                    }
                    if (m_iDOTotal > 10)
                    {
                        adamLight10.Value = DOValue[10];
                    }
                    if (m_iDOTotal > 11)
                    {
                        adamLight11.Value = DOValue[11];
                    }
                    if (m_iDOTotal > 12)
                    {
                        adamLight12.Value = DOValue[12];
                    }
                    if (m_iDOTotal > 13)
                    {
                        adamLight13.Value = DOValue[13];
                    }
                    if (m_iDOTotal > 14)
                    {
                        adamLight14.Value = DOValue[14];
                    }
                    if (m_iDOTotal > 15)
                    {
                        adamLight15.Value = DOValue[15];
                    }
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Reads the WDT timeout and the per-channel flags. The flag layout follows RefreshLight:
        /// on a module with inputs, flags 0-7 go to cbxWDT8-15 beside the output lights 8-15; on an
        /// output-only module, flags 0-15 go to cbxWDT0-15, so that branch needs 16 flags from
        /// GetWDTInfo. On failure the controls, m_strWDT and m_bWDT stay unchanged.
        /// </summary>
        private void RefreshWDT()
        {
            if (adamCom.DigitalOutput(m_iAddr).GetWDTInfo(out float fWDT, out bool[] bWDT))
            {
                // float.ToString uses the current culture, so 1.5 may show as "1,5"; txt_KeyPress
                // accepts both '.' and ',', and ApplyWDT parses with Convert.ToSingle, which is
                // also culture-based.
                txtWDT.Text = fWDT.ToString();
                // m_strWDT keeps the timeout text exactly as last read from the module.
                m_strWDT = txtWDT.Text;
                if (m_iDITotal > 0)
                {
                    cbxWDT8.Checked = bWDT[0];
                    cbxWDT9.Checked = bWDT[1];
                    cbxWDT10.Checked = bWDT[2];
                    cbxWDT11.Checked = bWDT[3];
                    cbxWDT12.Checked = bWDT[4];
                    cbxWDT13.Checked = bWDT[5];
                    cbxWDT14.Checked = bWDT[6];
                    cbxWDT15.Checked = bWDT[7];
                }
                else
                {
                    cbxWDT0.Checked = bWDT[0];
                    cbxWDT1.Checked = bWDT[1];
                    cbxWDT2.Checked = bWDT[2];
                    cbxWDT3.Checked = bWDT[3];
                    cbxWDT4.Checked = bWDT[4];
                    cbxWDT5.Checked = bWDT[5];
                    cbxWDT6.Checked = bWDT[6];
                    cbxWDT7.Checked = bWDT[7];
                    cbxWDT8.Checked = bWDT[8];
                    cbxWDT9.Checked = bWDT[9];
                    cbxWDT10.Checked = bWDT[10];
                    cbxWDT11.Checked = bWDT[11];
                    cbxWDT12.Checked = bWDT[12];
                    cbxWDT13.Checked = bWDT[13];
                    cbxWDT14.Checked = bWDT[14];
                    cbxWDT15.Checked = bWDT[15];
                }
                // m_bWDT mirrors the first m_iDOTotal flags, indexed by output channel rather than
                // by checkbox.
                for (int i = 0; i < m_iDOTotal; i++)
                {
                    m_bWDT[i] = bWDT[i];
                }
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GetWDTInfo() failed;";
            }
        }
        /// <summary>
        /// Reads the KLV mask for m_iDOTotal outputs, ticks checkbox i of m_keepLastValueControl
        /// for flag i, then replaces m_bKeepLastValue with a new array of exactly m_iDOTotal
        /// entries copied from the mask. Callers check m_keepLastValueControl for null first,
        /// because the loop indexes it without a check.
        /// </summary>
        private void RefreshKLV()
        {
            if (adamCom.DigitalOutput(m_iAddr).GetKLVMask(m_iDOTotal, out bool[] bKLV))
            {
                for (int i = 0; i < m_iDOTotal; i++)
                    ((CheckBox)m_keepLastValueControl[i]).Checked = bKLV[i];
                m_bKeepLastValue = new bool[m_iDOTotal];
                Array.Copy(bKLV, m_bKeepLastValue, m_bKeepLastValue.Length);
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GetKLVMask() failed;";
            }
        }
        /// <summary>
        /// Accepts the invert mask only when the read succeeds and returns exactly 16 flags; any
        /// other length is handled like a failed read, so the checkboxes and m_bInvert keep their
        /// old values.
        /// </summary>
        private void RefreshInvert()
        {
            if (adamCom.DigitalInput(m_iAddr).GetInvertMask
                (out bool[] bInvert)
                && bInvert.Length == 16)
            {
                cbxInvert0.Checked = bInvert[0];
                cbxInvert1.Checked = bInvert[1];
                cbxInvert2.Checked = bInvert[2];
                cbxInvert3.Checked = bInvert[3];
                cbxInvert4.Checked = bInvert[4];
                cbxInvert5.Checked = bInvert[5];
                cbxInvert6.Checked = bInvert[6];
                cbxInvert7.Checked = bInvert[7];
                cbxInvert8.Checked = bInvert[8];
                cbxInvert9.Checked = bInvert[9];
                cbxInvert10.Checked = bInvert[10];
                cbxInvert11.Checked = bInvert[11];
                cbxInvert12.Checked = bInvert[12];
                cbxInvert13.Checked = bInvert[13];
                cbxInvert14.Checked = bInvert[14];
                cbxInvert15.Checked = bInvert[15];
                // m_bInvert keeps the same 16 flags the checkboxes show.
                for (int i = 0; i < 16; i++)
                {
                    m_bInvert[i] = bInvert[i];
                }
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GetInvertMask() failed;";
            }
        }
        /// <summary>
        /// Key filter for numeric text: digits, '.', ',' and backspace pass, and every other key is
        /// swallowed by setting Handled. It does not stop repeated separators or pasted text, so
        /// input such as "1.2.3" can still reach ApplyWDT, whose parse rejects it.
        /// </summary>
        private void txt_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar.CompareTo('0') >= 0 && e.KeyChar.CompareTo('9') <= 0)
            {
                e.Handled = false;
            }
            else if (e.KeyChar.CompareTo('.') == 0 ||
                e.KeyChar.CompareTo(',') == 0)
            {
                e.Handled = false;
            }
            else if (e.KeyChar == '\b')
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Every tab change first stops polling and clears status items 1 and 2. Tab 0 re-reads the
        /// configuration and returns with timer1 left off; any other tab re-reads the type's WDT,
        /// invert or KLV settings, resets the fail count and starts timer1. Unlike Load, the KLV
        /// mask is re-read here only for Adam4050 and Adam4060, not for Adam4150.
        /// </summary>
        private void tabControlChannel_SelectedIndexChanged(object sender, EventArgs e)
        {
            timer1.Enabled = false;
            m_statusBarMain.Items[1].BackColor = Color.White;
            m_statusBarMain.Items[1].Text = "";
            m_statusBarMain.Items[2].Text = "";
            if (tabControlChannel.SelectedIndex == 0)//config
            {
                RefreshConfiguration();
                return;
            }
            else
            {
                switch (m_Adam4000Type)
                {
                    case Adam4000Type.Adam4055:
                    case Adam4000Type.Adam4056S:
                    case Adam4000Type.Adam4056SO:
                    case Adam4000Type.Adam4068:
                    case Adam4000Type.Adam4069:
                    case Adam4000Type.Adam4150:
                    case Adam4000Type.Adam4168:
                        this.RefreshWDT();
                        break;
                    case Adam4000Type.Adam4051:
                        this.RefreshInvert();
                        break;
                    case Adam4000Type.Adam4050:
                    case Adam4000Type.Adam4060:
                        this.RefreshWDT();
                        if (m_keepLastValueControl != null)
                        {
                            this.RefreshKLV();
                        }
                        break;
                    default:
                        break;
                }

            }
            // Resetting the fail count gives polling a fresh run of six tries before it suspends
            // again.
            m_iFailCount = 0;
            timer1.Enabled = true;
        }
        /// <summary>
        /// Polls only while tab index 1 is selected; on any other tab a tick does nothing, even
        /// while timer1 runs. A successful read resets m_iFailCount, so suspension needs six
        /// consecutive failures: counts 1 to 5 only turn the status yellow, and the sixth stops the
        /// timer.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (tabControlChannel.SelectedIndex == 1)//Value panel
            {
                m_statusBarMain.Items[1].ForeColor = Color.Black;
                m_statusBarMain.Items[1].Text = "Polling (Interval=" +
                    timer1.Interval.ToString() + "ms): ";
                if (this.RefreshLight())
                {
                    // Source and grouping values are refreshed only after a successful light read,
                    // and only when Load made their panel or button visible.
                    if (m_bShowSource)
                    {
                        this.RefreshSRC();
                    }
                    if (btnApplyGroup.Visible)
                    {
                        this.RefreshGroupingValue();
                    }
                    m_iScanCount++;
                    m_iFailCount = 0;
                    m_statusBarMain.Items[1].BackColor = Color.Lime;
                    m_statusBarMain.Items[1].Text +=
                        m_iScanCount.ToString() + " times...";
                }
                else
                {
                    m_iFailCount++;
                    m_statusBarMain.Items[1].BackColor = Color.Yellow;
                    m_statusBarMain.Items[1].Text +=
                        m_iFailCount.ToString() + " failures...";
                }
                // timer1 is disabled before the message box so polling stays stopped after the
                // user has been told, until a tab change enables it again.
                if (m_iFailCount > 5)
                {
                    timer1.Enabled = false;
                    m_statusBarMain.Items[1].BackColor = Color.Red;
                    m_statusBarMain.Items[1].ForeColor = Color.White;
                    m_statusBarMain.Items[1].Text +=
                        " polling suspended!!";
                    MessageBox.Show("Failed more than 5 times! " +
                        "Please check the physical connection!", "Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Hand,
                        MessageBoxDefaultButton.Button1);
                }
                // Forces a garbage collection every 50 successful scans. The test also holds while
                // m_iScanCount is still 0, so every polling tick before the first successful read
                // collects as well.
                if (m_iScanCount % 50 == 0)
                {
                    GC.Collect();
                }
            }
        }
        /// <summary>
        /// The DO mode index is read from its combo only when the module supports the mode;
        /// otherwise 0 is passed, which ApplyModule ignores under the same check. Passing true for
        /// bShowDone gives the "done" message on success.
        /// </summary>
        private void btnApplyModule_Click(object sender, EventArgs e)
        {
            int idxDoOperationMode = 0;
            if (m_isSupportDoOperationMode)
            {
                idxDoOperationMode = cbxDoOperationMode.SelectedIndex;
            }
            ApplyModule(cbxBaud.SelectedIndex, chkboxChecksum.Checked,
                cbxProtocol.SelectedIndex, cbxCOMSetting.SelectedIndex,
                idxDoOperationMode, true);
        }
        /// <summary>
        /// Writes settings in a fixed order: COM settings, then DO operation mode, then the module
        /// configuration. A failed step shows an error and returns before the later steps, but any
        /// step already written stays on the module. After a successful configuration write it
        /// renames the tree node if the address changed, shows FormWait, then re-reads everything
        /// through RefreshConfiguration.
        /// </summary>
        private void ApplyModule(int idxBaud, bool bChecksum, int idxProtocol,
            int idxCOMSetting, int idxDoOperationMode, bool bShowDone)
        {
            int iTemp;
            string strType = "";
            // Address 0 is rejected: the control is reset to 1 and nothing is written.
            if (numAddrDec.Value < 1)
            {
                MessageBox.Show("Please input decimal address " +
                    "between 1 ~ 255!", "Error", MessageBoxButtons.OK,
                    MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                numAddrDec.Value = 1;
                return;
            }
            if (cbxCOMSetting.Visible)
            {
                // idxCOMSetting uses the same four-index scheme RefreshConfiguration reads, as
                // parity, data bits and stop bits: 0 none/8/1, 1 even/8/1, 2 odd/8/1, 3 none/8/2.
                AdamCOMConfig adamCOM_CFG = new AdamCOMConfig();
                switch (idxCOMSetting)
                {
                    case 0://NoneBitParity1StopBit
                        adamCOM_CFG.Parity = Parity.None;
                        adamCOM_CFG.Databits = Databits.Eight;
                        adamCOM_CFG.Stopbits = Stopbits.One;
                        break;
                    case 1:
                        adamCOM_CFG.Parity = Parity.Even;
                        adamCOM_CFG.Databits = Databits.Eight;
                        adamCOM_CFG.Stopbits = Stopbits.One;
                        break;
                    case 2:
                        adamCOM_CFG.Parity = Parity.Odd;
                        adamCOM_CFG.Databits = Databits.Eight;
                        adamCOM_CFG.Stopbits = Stopbits.One;
                        break;
                    case 3:
                        adamCOM_CFG.Parity = Parity.None;
                        adamCOM_CFG.Databits = Databits.Eight;
                        adamCOM_CFG.Stopbits = Stopbits.Two;
                        break;
                }
                if (!adamCom.Configuration(m_iAddr).
                    SetModuleCOMConfig(adamCOM_CFG))
                {
                    MessageBox.Show("Change configuration failed!" +
                        "(SetModuleCOMConfig)", "Error", MessageBoxButtons.OK,
                        MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    return;
                }
            }
            if (m_isSupportDoOperationMode)
            {
                bool bDoOperationMode;
                // Index 1 means true and any other index false, the reverse of
                // RefreshConfiguration's mapping.
                if (idxDoOperationMode == 1)
                {
                    bDoOperationMode = true;
                }
                else
                {
                    bDoOperationMode = false;
                }
                if (!adamCom.DigitalOutput(m_iAddr).
                    SetDoOperationMode(bDoOperationMode))
                {
                    MessageBox.Show("Change module speed mode failed!",
                        "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand,
                        MessageBoxDefaultButton.Button1);
                    return;
                }
                else
                {
                    // Cleared only after a successful mode write.
                    m_bIsRefreshDIOConfiguration = false;
                }
            }
            // Convert.ToByte throws OverflowException for values above 255, so the address
            // reaching here must lie in 1-255, the range the error text above states.
            m_adamConfig.Address = Convert.ToByte(numAddrDec.Value);
            // GetBaudrateCode reverses the GetBaudrateIndex call in RefreshConfiguration.
            m_adamConfig.Baudrate = Configuration.GetBaudrateCode(idxBaud);
            if (bChecksum)
            {
                m_adamConfig.Checksum = Adam_Checksum.Enable;
            }
            else
            {
                m_adamConfig.Checksum = Adam_Checksum.Disable;
            }
            if (cbxProtocol.Visible)
            {
                m_adamConfig.Protocol = (Adam_Protocol)(byte)idxProtocol;
            }
            // Only this write decides success; fields of m_adamConfig not set above keep the
            // values RefreshConfiguration read.
            if (adamCom.Configuration(m_iAddr).SetModuleConfig(m_adamConfig))
            {
                // The tree node and m_iAddr are updated only when a non-zero address actually
                // changed; at address 0 the node keeps its text and later calls keep using address
                // 0.
                if (m_iAddr != 0 && m_iAddr != Convert.ToInt32(numAddrDec.Value))
                {
                    // For the default Adam4000Type value strType stays empty, so address 26 gives
                    // node text "(1Ah)".
                    if (default(Adam4000Type) != m_Adam4000Type)
                    {
                        strType = m_Adam4000Type.ToString();
                        if (strType.IndexOf("Adam") != -1 && strType.Length > 4)
                        {
                            // Drops the "Adam" prefix, e.g. Adam4050 at address 26 gives node text
                            // "4050(1Ah)".
                            strType = strType.Substring(4);
                        }
                        else
                        {
                            strType = "";
                        }
                    }
                    // BeginUpdate and EndUpdate suspend tree redrawing while the node changes. The
                    // node's Tag takes the new address as an int, and m_iAddr is updated last so
                    // the FormWait and RefreshConfiguration below talk to the module at its new
                    // address.
                    m_ComTree.BeginUpdate();
                    TreeNode treeNode = m_ComTree.SelectedNode;
                    iTemp = Convert.ToInt32(numAddrDec.Value);
                    treeNode.Tag = iTemp;
                    treeNode.Text = strType + "(" + iTemp.ToString("X02") + "h)";
                    m_ComTree.EndUpdate();
                    m_ComTree.Refresh();
                    m_iAddr = Convert.ToInt32(numAddrDec.Value);
                }
                // FormWait is shown modally, so the re-read below waits until it closes; it is
                // then disposed and the field cleared.
                wait = new FormWait(4000);
                wait.ShowDialog();
                wait.Dispose();
                wait = null;
                if (bShowDone)
                {
                    MessageBox.Show("Change configuration done!",
                        "Information");
                }
                // Re-reading refreshes every configuration control from the module after the
                // change.
                RefreshConfiguration();
            }
            else
            {
                MessageBox.Show("Change configuration failed!", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Hand,
                    MessageBoxDefaultButton.Button1);
            }
        }
        /// <summary>
        /// Builds the WDT flag array in RefreshWDT's layout: with inputs present, 8 flags from
        /// cbxWDT8-15; on an output-only module, cbxWDT0-7 plus cbxWDT8-15 when there are more than
        /// 8 outputs, so 8 outputs give 8 flags and 16 outputs give 16. Polling stops during the
        /// write and restarts afterwards.
        /// </summary>
        private void btnApplyWDT_Click(object sender, EventArgs e)
        {
            timer1.Enabled = false;
            bool[] bWDT;
            if (m_iDITotal > 0)
            {
                bWDT = new bool[] {
                     cbxWDT8.Checked, cbxWDT9.Checked,
                     cbxWDT10.Checked, cbxWDT11.Checked,
                     cbxWDT12.Checked, cbxWDT13.Checked,
                     cbxWDT14.Checked, cbxWDT15.Checked
                };
            }
            else
            {
                if (m_iDOTotal > 8)
                {
                    bWDT = new bool[16];
                }
                else
                {
                    bWDT = new bool[8];
                }
                bWDT[0] = cbxWDT0.Checked;
                bWDT[1] = cbxWDT1.Checked;
                bWDT[2] = cbxWDT2.Checked;
                bWDT[3] = cbxWDT3.Checked;
                bWDT[4] = cbxWDT4.Checked;
                bWDT[5] = cbxWDT5.Checked;
                bWDT[6] = cbxWDT6.Checked;
                bWDT[7] = cbxWDT7.Checked;
                if (m_iDOTotal > 8)
                {
                    bWDT[8] = cbxWDT8.Checked;
                    bWDT[9] = cbxWDT9.Checked;
                    bWDT[10] = cbxWDT10.Checked;
                    bWDT[11] = cbxWDT11.Checked;
                    bWDT[12] = cbxWDT12.Checked;
                    bWDT[13] = cbxWDT13.Checked;
                    bWDT[14] = cbxWDT14.Checked;
                    bWDT[15] = cbxWDT15.Checked;
                }
            }
            // ApplyWDT reports validation and write failures by message box and returns, so the
            // timer is restarted on those paths too.
            ApplyWDT(txtWDT.Text, bWDT, true);
            timer1.Enabled = true;
        }
        /// <summary>
        /// Validates the timeout text before any write: empty text, text Convert.ToSingle cannot
        /// parse, and values outside 0 to 6553.5 inclusive each show the same error and return. For
        /// example, "6553.5" is accepted, "6553.6" and "-1" are rejected, and "abc" throws and is
        /// caught.
        /// </summary>
        private void ApplyWDT(string strWDT, bool[] bWDT, bool bShowDone)
        {
            float fWDT;
            if (strWDT.Length == 0)
            {
                MessageBox.Show("Communication WDT timeout is invalid!",
                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand,
                    MessageBoxDefaultButton.Button1);
                return;
            }
            try
            {
                fWDT = Convert.ToSingle(strWDT);
                if (fWDT < 0 || fWDT > 6553.5)
                {
                    MessageBox.Show("Communication WDT timeout is invalid!",
                        "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand,
                        MessageBoxDefaultButton.Button1);
                    return;
                }
            }
            catch
            {
                MessageBox.Show("Communication WDT timeout is invalid!",
                    "Error", MessageBoxButtons.OK,
                    MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                return;
            }

            if (adamCom.DigitalOutput(m_iAddr).SetWDTInfo(fWDT, bWDT))
            {
                if (bShowDone)
                {
                    MessageBox.Show("Set WDT information done!", "Information");
                }
                // Re-reads the settings so the checkboxes, m_strWDT and m_bWDT show what the
                // module accepted.
                RefreshWDT();
            }
            else
            {
                MessageBox.Show("Set WDT information failed!", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Hand,
                    MessageBoxDefaultButton.Button1);
            }
        }
        /// <summary>
        /// Writes the KLV mask, then re-reads it only when m_keepLastValueControl exists, since
        /// RefreshKLV indexes those controls. A failed write shows an error and leaves the stored
        /// mask and checkboxes unchanged.
        /// </summary>
        private void ApplyKLV(bool[] bKLV, bool bShowDone)
        {
            if (adamCom.DigitalOutput(m_iAddr).SetKLVMask(bKLV))
            {
                if (bShowDone)
                {
                    MessageBox.Show("Set KLV information done!", "Information");
                }
                if (m_keepLastValueControl != null)
                {
                    this.RefreshKLV();
                }
            }
            else
            {
                MessageBox.Show("Set KLV information failed!", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Hand,
                    MessageBoxDefaultButton.Button1);
            }
        }
        /// <summary>
        /// Always sends 16 flags, the length RefreshInvert accepts on read; polling stops during
        /// the write and restarts after ApplyInvert returns.
        /// </summary>
        private void btnApplyInvert_Click(object sender, EventArgs e)
        {
            timer1.Enabled = false;
            bool[] bInvert = new bool[16];

            bInvert[0] = cbxInvert0.Checked;
            bInvert[1] = cbxInvert1.Checked;
            bInvert[2] = cbxInvert2.Checked;
            bInvert[3] = cbxInvert3.Checked;
            bInvert[4] = cbxInvert4.Checked;
            bInvert[5] = cbxInvert5.Checked;
            bInvert[6] = cbxInvert6.Checked;
            bInvert[7] = cbxInvert7.Checked;
            bInvert[8] = cbxInvert8.Checked;
            bInvert[9] = cbxInvert9.Checked;
            bInvert[10] = cbxInvert10.Checked;
            bInvert[11] = cbxInvert11.Checked;
            bInvert[12] = cbxInvert12.Checked;
            bInvert[13] = cbxInvert13.Checked;
            bInvert[14] = cbxInvert14.Checked;
            bInvert[15] = cbxInvert15.Checked;
            ApplyInvert(bInvert, true);
            timer1.Enabled = true;
        }
        /// <summary>
        /// Writes the mask and, on success, re-reads it through RefreshInvert, which also refreshes
        /// m_bInvert.
        /// </summary>
        private void ApplyInvert(bool[] bInvert, bool bShowDone)
        {
            if (adamCom.DigitalInput(m_iAddr).SetInvertMask(bInvert))
            {
                if (bShowDone)
                {
                    MessageBox.Show("Set invert mask done!", "Information");
                }
                RefreshInvert();
            }
            else
            {
                MessageBox.Show("Set invert mask failed!", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Hand,
                    MessageBoxDefaultButton.Button1);
            }
        }
        /// <summary>
        /// Toggles one output by writing the opposite of what its light last showed, not a fresh
        /// read. On a module with inputs the output lights are 8-15, so the light number is shifted
        /// down by 8, e.g. light 10 becomes output 2. Modules with more than 8 outputs use
        /// SetSValue, others SetValue. Polling stops during the write and restarts afterwards.
        /// </summary>
        private void btnCh_Click(int i_iCh, AdamLight light)
        {
            timer1.Enabled = false;
            if (m_iDITotal > 0)
            {
                i_iCh -= 8;
            }
            bool bResult;
            if (m_iDOTotal > 8)
            {
                bResult = adamCom.DigitalOutput(m_iAddr).SetSValue(i_iCh, !light.Value);
            }
            else
            {
                bResult = adamCom.DigitalOutput(m_iAddr).SetValue(i_iCh, !light.Value);
            }
            if (bResult)
            {
                // Re-reads every light so the toggled output shows its new state before the next
                // tick.
                RefreshLight();
            }
            else
            {
                MessageBox.Show("Set digital output failed!", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Hand,
                    MessageBoxDefaultButton.Button1);
            }
            timer1.Enabled = true;
        }
        /// <summary>
        /// Each of these handlers passes its own number and the light with that number; on an
        /// output-only module, button n toggles output n.
        /// </summary>
        private void btnCh0_Click(object sender, EventArgs e)
        {
            btnCh_Click(0, adamLight0);
        }
        private void btnCh1_Click(object sender, EventArgs e)
        {
            btnCh_Click(1, adamLight1);
        }
        private void btnCh2_Click(object sender, EventArgs e)
        {
            btnCh_Click(2, adamLight2);
        }
        private void btnCh3_Click(object sender, EventArgs e)
        {
            btnCh_Click(3, adamLight3);
        }
        private void btnCh4_Click(object sender, EventArgs e)
        {
            btnCh_Click(4, adamLight4);
        }
        private void btnCh5_Click(object sender, EventArgs e)
        {
            btnCh_Click(5, adamLight5);
        }
        private void btnCh6_Click(object sender, EventArgs e)
        {
            btnCh_Click(6, adamLight6);
        }
        private void btnCh7_Click(object sender, EventArgs e)
        {
            btnCh_Click(7, adamLight7);
        }
	}
}
