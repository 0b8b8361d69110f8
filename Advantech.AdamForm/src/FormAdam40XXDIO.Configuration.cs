/*
 * Handles configuration for a digital I/O module form: per-channel button clicks, locating the
 * module, switching it into download mode, and saving or loading its settings as an XML DataSet.
 * Every module access goes through adamCom at address m_iAddr, and m_Adam4000Type decides which
 * settings exist and which firmware checks gate them. RefreshDIOConfiguration fills the shared
 * arrays (DI config, filter widths, DO config, pulse widths, delays, keep-last-value), and
 * btnSave_Click serialises them, caching success in m_bIsRefreshDIOConfiguration. btnLoad_Click
 * parses the same tables back into arrays and hands them to ApplyDIOConfiguration and the other
 * apply methods, then clears that flag so the next save reads the module again. Two readers at the
 * end send ASCII commands and turn the reply string into one flag per channel.
 */
using System;
using System.Data;
using System.Resources;
using System.Windows.Forms;
using System.Threading;

using Advantech.Adam;
using Advantech.Graph;
using Advantech.IOUserCtl;

namespace Advantech.AdamForm
{
	/// <summary>Summary description for FormAdam40xxDIO.</summary>
    public partial class FormAdam40XXDIO : Form
    {
		/// <summary>
		/// Handlers for channels 8 through 15 each pass a fixed channel index and its matching
		/// indicator to btnCh_Click. A new channel needs its own handler with both values kept in
		/// step.
		/// </summary>
		private void btnCh8_Click(object sender, EventArgs e)
		{
            btnCh_Click(8, adamLight8);
		}

        private void btnCh9_Click(object sender, EventArgs e)
        {
            btnCh_Click(9, adamLight9);
        }

        private void btnCh10_Click(object sender, EventArgs e)
        {
            btnCh_Click(10, adamLight10);
        }

        private void btnCh11_Click(object sender, EventArgs e)
        {
            btnCh_Click(11, adamLight11);
        }

        private void btnCh12_Click(object sender, EventArgs e)
        {
            btnCh_Click(12, adamLight12);
        }

        private void btnCh13_Click(object sender, EventArgs e)
        {
            btnCh_Click(13, adamLight13);
        }

        private void btnCh14_Click(object sender, EventArgs e)
        {
            btnCh_Click(14, adamLight14);
        }

        private void btnCh15_Click(object sender, EventArgs e)
        {
            btnCh_Click(15, adamLight15);
        }

        private void btnLocatModule_Click(object sender, EventArgs e)
        {
            bool bEnable;
            // The caption doubles as the toggle state. "Locate Module" means a click requests
            // locating and switches the caption; any other caption requests unlocating and
            // restores it.
            if (btnLocatModule.Text == "Locate Module")
            {
                bEnable = true;
                btnLocatModule.Text = "Unlocate Module";
            }
            else
            {
                bEnable = false;
                btnLocatModule.Text = "Locate Module";
            }
            // The caption changes before the call. After a failed call the caption still shows the
            // requested state, and only the third status-bar item reports the failure, so
            // m_statusBarMain must have at least three items.
            if (!adamCom.Configuration(m_iAddr).SetModuleLocated(bEnable))
                m_statusBarMain.Items[2].Text = "SetModuleLocated() failed!";
        }

        private void btnFWUpdate_Click(object sender, EventArgs e)
        {
            string strMsg = "This action will switch the module \nto the download mode, continue?";
            string strCaption = "Confirm";
            MessageBoxButtons btns = MessageBoxButtons.YesNo;

            // Nothing is sent to the module unless the user answers Yes.
            if (MessageBox.Show(this, strMsg, strCaption, btns, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // On a positive reply the user is told to search again and the form closes. On
                // failure the form stays open with an error box.
                if (SwitchNormalDownloadMode())
                {
                    MessageBox.Show("Please search again!", "Information");
                    this.Close();
                }
                else
                {
                    MessageBox.Show("Failed to send request!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
            }
        }

        #region // Internal Method
        /// <summary>
        /// Success needs both a successful transaction and a '!' anywhere in the reply. The two
        /// status readers at the end are stricter and require '!' as the first character.
        /// </summary>
        private bool SwitchNormalDownloadMode()
        {
            string strCmdSND = "";
            string strCmdRCV = "";
            // The command is '#', the address as two uppercase hex digits, "OS" and a carriage
            // return; address 10 gives "#0AOS\r".
            strCmdSND = "#" + m_iAddr.ToString("X02") + 'O' + 'S' + '\r';
            // The 100 ms pause blocks the UI thread, because the caller here is a click handler.
            Thread.Sleep(100);
            if (adamCom.AdamTransaction(strCmdSND, out strCmdRCV))
            {
                if (strCmdRCV.IndexOf('!') != -1)
                    return true;
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Reads the module's DIO settings into the form's shared arrays and returns true only when
        /// every read in the chain succeeded. Each stage runs only after the one before it
        /// succeeded. Only Adam4150, Adam4168 and Adam4055 start the chain; for any other type bRet
        /// stays false, no DO read happens, and false is returned.
        /// </summary>
        private bool RefreshDIOConfiguration()
        {
            bool bRet = false;
            //DI Config
            if (m_Adam4000Type == Adam4000Type.Adam4150 || m_Adam4000Type == Adam4000Type.Adam4168 || m_Adam4000Type == Adam4000Type.Adam4055)
            {
                bRet = adamCom.DigitalInput(m_iAddr).GetIOConfig(out m_byDIConfig);
                if (bRet)
                {
                    // m_lHigh and m_lLow must hold at least m_iDITotal entries. The first failing
                    // channel stops the loop, so earlier channels are refreshed and later ones
                    // keep their old values.
                    for (int i = 0; i < m_iDITotal; i++)
                    {
                        bRet = adamCom.DigitalInput(m_iAddr).GetDigitalFilterMiniSignalWidth(i, out m_lHigh[i], out m_lLow[i]);
                        if (!bRet)
                            break;
                    }
                }
            }

            //DO Config
            if (bRet)
            {
                // The DO read runs only after the DI stage succeeded, which also ties it to the
                // three types above.
                bRet = adamCom.DigitalOutput(m_iAddr).GetIOConfig(out m_byDOConfig);
            }

            if (bRet)
            {
                // Results land in locals and are copied into the arrays only on success. A failing
                // channel therefore leaves its own entries unchanged and stops the loop; the four
                // arrays need at least m_iDOTotal entries.
                long high, low, delayOnHigh, delayOffHigh;
                for (int i = 0; i < m_iDOTotal; i++)
                {
                    bRet = adamCom.DigitalOutput(m_iAddr).GetPulseOutputWidthAndDelayTime(i, out high, out low,
                        out delayOnHigh, out delayOffHigh);
                    if (bRet)
                    {
                        m_lPulseHigh[i] = high;
                        m_lPulseLow[i] = low;
                        m_lDelayHigh[i] = delayOnHigh;
                        m_lDelayLow[i] = delayOffHigh;
                    }
                    else
                        break;
                }
            }

            // Keep-last-value masks are read per type. Adam4150 needs ChkFwSup with 4.08f to
            // return 1, Adam4168 the same with 4.04f, and Adam4055 is read with no check. When a
            // check does not return 1, bRet stays true and m_bKeepLastValue keeps what it held.
            if (bRet && m_Adam4000Type == Adam4000Type.Adam4150)
            {
                if (UtClass.ChkFwSup(ref adamCom, m_iAddr, 4.08f) == 1)
                {
                    bool[] temp;
                    bRet = adamCom.DigitalOutput(m_iAddr).GetKLVMask(m_iDOTotal, out temp);
                    if (bRet)
                    {
                        // A fresh array of m_iDOTotal entries is filled from temp, so temp must
                        // hold at least m_iDOTotal flags or Array.Copy throws.
                        m_bKeepLastValue = new bool[m_iDOTotal];
                        Array.Copy(temp, m_bKeepLastValue, m_bKeepLastValue.Length);
                    }
                    else
                        bRet = false;
                }
            }
            else if (bRet && m_Adam4000Type == Adam4000Type.Adam4168)
            {
                if (UtClass.ChkFwSup(ref adamCom, m_iAddr, 4.04f) == 1)
                {
                    bool[] temp;
                    bRet = adamCom.DigitalOutput(m_iAddr).GetKLVMask(m_iDOTotal, out temp);
                    if (bRet)
                    {
                        m_bKeepLastValue = new bool[m_iDOTotal];
                        Array.Copy(temp, m_bKeepLastValue, m_bKeepLastValue.Length);
                    }
                    else
                        bRet = false;
                }
            }
            else if (bRet && m_Adam4000Type == Adam4000Type.Adam4055)
            {
                bool[] temp;
                bRet = adamCom.DigitalOutput(m_iAddr).GetKLVMask(m_iDOTotal, out temp);
                if (bRet)
                {
                    m_bKeepLastValue = new bool[m_iDOTotal];
                    Array.Copy(temp, m_bKeepLastValue, m_bKeepLastValue.Length);
                }
                else
                    bRet = false;
            }

            return bRet;
        }

        /// <summary>
        /// Writes DIO settings to the module, stopping a loop at its first failing write and
        /// showing a message box for it. DI settings are written only for Adam4150 and Adam4055.
        /// Adam4168 gets only DO settings, which matches btnSave_Click saving no DI tables for it.
        /// Any other type returns false without touching the module.
        /// </summary>
        private bool ApplyDIOConfiguration(byte[] byDIConfig, long[] lHigh, long[] lLow,
            byte[] byDOConfig, long[] lPulseHigh, long[] lPulseLow, long[] lDelayHigh, long[] lDelayLow)
        {
            bool bRet = false;
            DigitalOutput.GetChannelTotal(m_Adam4000Type);

            if (m_Adam4000Type == Adam4000Type.Adam4150 || m_Adam4000Type == Adam4000Type.Adam4168 || m_Adam4000Type == Adam4000Type.Adam4055)
            {
                if (m_Adam4000Type == Adam4000Type.Adam4150 || m_Adam4000Type == Adam4000Type.Adam4055)
                {
                    // For these two types, null DI arrays return false before anything is written,
                    // so DI and DO data must both be supplied.
                    if (byDIConfig == null || lHigh == null || lLow == null)
                        return false;

                    if (adamCom.DigitalInput(m_iAddr).SetIOConfig(byDIConfig))
                        bRet = true;
                    else
                    {
                        MessageBox.Show("DigitalInput().SetIOConfig() failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    }

                    if (bRet)
                    {
                        // lHigh and lLow need at least m_iDITotal entries. A file with fewer DI
                        // columns throws IndexOutOfRangeException here, and btnLoad_Click's catch
                        // reports it.
                        for (int i = 0; i < m_iDITotal; i++)
                        {
                            bRet = adamCom.DigitalInput(m_iAddr).SetDigitalFilterMiniSignalWidth(i, lHigh[i], lLow[i]);
                            if (!bRet)
                            {
                                MessageBox.Show("SetDigitalFilterMiniSignalWidth() failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                                break;
                            }
                        }

                    }
                }

                // This check runs after any DI writes, so DI settings may already be on the module
                // when false is returned here.
                if (byDOConfig == null || lPulseHigh == null || lPulseLow == null || lDelayHigh == null || lDelayLow == null)
                    return false;

                bRet = adamCom.DigitalOutput(m_iAddr).SetIOConfig(byDOConfig);
                if (!bRet)
                {
                    MessageBox.Show("DigitalOutput().SetIOConfig() failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }

                if (bRet)
                {
                    // The channel in the failure text is zero-based; a failure on the third
                    // channel shows "(Ch2)".
                    for (int i = 0; i < m_iDOTotal; i++)
                    {
                        bRet = adamCom.DigitalOutput(m_iAddr).SetPulseOutputWidthAndDelayTime(i, lPulseHigh[i],
                            lPulseLow[i], lDelayHigh[i], lDelayLow[i]);
                        if (!bRet)
                        {
                            MessageBox.Show("Change pulse signal width failed! (Ch" + i + ")", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                            break;
                        }
                    }
                }
                return bRet;
            }
            return bRet;
        }
        #endregion

        #region // Save & Load configuration
        /// <summary>
        /// Builds a DataSet named "CFG_" plus the module type name, with one single-row table of
        /// string values per setting group, and writes it as XML. btnLoad_Click rejects any file
        /// whose DataSet name differs; for Adam4150 both that name and the default file name are
        /// "CFG_Adam4150".
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "xml files (*.xml)|*.xml";
            dlg.FilterIndex = 0x02;
            dlg.RestoreDirectory = true;
            dlg.FileName = "CFG_" + m_Adam4000Type.ToString();

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                try
                {

                    System.Data.DataSet configuration = new DataSet("CFG_" + m_Adam4000Type.ToString());

                    //ADAM Module Configuration
                    System.Data.DataTable tadamModule = new System.Data.DataTable("Module");
                    // The Module table stores combo-box indexes and the checksum flag, not decoded
                    // values. A saved file keeps its meaning only while the combo lists keep their
                    // item order.
                    tadamModule.Columns.Add("Baudrate");
                    tadamModule.Columns.Add("Checksum");
                    tadamModule.Columns.Add("Protocol");
                    tadamModule.Columns.Add("ModbusOnly");

                    // These nine types get a WDTTimeout column holding m_strWDT unchanged. The
                    // same list gates the WDTMask table below and the watchdog step in
                    // btnLoad_Click.
                    if (m_Adam4000Type == Adam4000Type.Adam4050 ||
                        m_Adam4000Type == Adam4000Type.Adam4055 ||
                        m_Adam4000Type == Adam4000Type.Adam14056 ||
                        m_Adam4000Type == Adam4000Type.Adam24056 ||
                        m_Adam4000Type == Adam4000Type.Adam4060 ||
                        m_Adam4000Type == Adam4000Type.Adam4068 ||
                        m_Adam4000Type == Adam4000Type.Adam4069 ||
                        m_Adam4000Type == Adam4000Type.Adam4150 ||
                        m_Adam4000Type == Adam4000Type.Adam4168)
                    {
                        tadamModule.Columns.Add("WDTTimeout");
                    }

                    // DoOperationMode is stored only when m_isSupportDoOperationMode is set; on
                    // load a missing column falls back to "0".
                    if (m_isSupportDoOperationMode)
                    {
                        tadamModule.Columns.Add("DoOperationMode");
                    }

                    // Columns are added before NewRow so the row carries every column; adding
                    // columns after the row exists would leave it without them.
                    DataRow rowModule = tadamModule.NewRow();
                    rowModule["Baudrate"] = cbxBaud.SelectedIndex.ToString();
                    rowModule["Checksum"] = chkboxChecksum.Checked.ToString();
                    rowModule["Protocol"] = cbxProtocol.SelectedIndex.ToString();
                    rowModule["ModbusOnly"] = cbxCOMSetting.SelectedIndex.ToString();
                    if (m_Adam4000Type == Adam4000Type.Adam4050 ||
                        m_Adam4000Type == Adam4000Type.Adam4055 ||
                        m_Adam4000Type == Adam4000Type.Adam14056 ||
                        m_Adam4000Type == Adam4000Type.Adam24056 ||
                        m_Adam4000Type == Adam4000Type.Adam4060 ||
                        m_Adam4000Type == Adam4000Type.Adam4068 ||
                        m_Adam4000Type == Adam4000Type.Adam4069 ||
                        m_Adam4000Type == Adam4000Type.Adam4150 ||
                        m_Adam4000Type == Adam4000Type.Adam4168)
                    {
                        rowModule["WDTTimeout"] = m_strWDT;
                    }

                    if (m_isSupportDoOperationMode)
                    {
                        rowModule["DoOperationMode"] = cbxDoOperationMode.SelectedIndex.ToString();
                    }

                    tadamModule.Rows.Add(rowModule);
                    configuration.Tables.Add(tadamModule);

                    //DO WatchDog Enabled Mask
                    if (m_Adam4000Type == Adam4000Type.Adam4050 || m_Adam4000Type == Adam4000Type.Adam4055 ||
                        m_Adam4000Type == Adam4000Type.Adam14056 || m_Adam4000Type == Adam4000Type.Adam24056 ||
                        m_Adam4000Type == Adam4000Type.Adam4060 || m_Adam4000Type == Adam4000Type.Adam4068 ||
                        m_Adam4000Type == Adam4000Type.Adam4069 || m_Adam4000Type == Adam4000Type.Adam4150 ||
                        m_Adam4000Type == Adam4000Type.Adam4168)
                    {
                        // There is one column per DO channel, DO0 up to DO(m_iDOTotal-1), and
                        // m_bWDT must hold at least m_iDOTotal entries. The fill loop runs to the
                        // column count, so the two counts stay equal.
                        tadamModule = new System.Data.DataTable("WDTMask");

                        for (int i = 0; i < m_iDOTotal; i++)
                        {
                            tadamModule.Columns.Add("DO" + i.ToString());
                        }

                        rowModule = tadamModule.NewRow();
                        for (int i = 0; i < tadamModule.Columns.Count; i++)
                        {
                            rowModule[i] = m_bWDT[i].ToString();
                        }

                        tadamModule.Rows.Add(rowModule);
                        configuration.Tables.Add(tadamModule);
                    }

                    //DI Invert
                    if (m_Adam4000Type == Adam4000Type.Adam4051)
                    {
                        // Adam4051 always gets a fixed 16 columns, Ch0 to Ch15, taken from
                        // m_bInvert, which must have at least 16 entries.
                        tadamModule = new System.Data.DataTable("InvertMask");

                        for (int i = 0; i < 0x10; i++)
                        {
                            tadamModule.Columns.Add("Ch" + i.ToString());
                        }

                        rowModule = tadamModule.NewRow();
                        for (int i = 0; i < tadamModule.Columns.Count; i++)
                        {
                            rowModule[i] = m_bInvert[i].ToString();
                        }

                        tadamModule.Rows.Add(rowModule);
                        configuration.Tables.Add(tadamModule);
                    }
                    
                    //DIO Configuration
                    if ((m_Adam4000Type == Adam4000Type.Adam4150 || m_Adam4000Type == Adam4000Type.Adam4168 ||
                        (m_Adam4000Type == Adam4000Type.Adam4055 && 
                            UtClass.ChkFwSup(ref adamCom, m_iAddr, 4.01f) == 1)))
                    {
                        // These tables are built for Adam4150, Adam4168, and Adam4055 when
                        // ChkFwSup with 4.01f returns 1; btnLoad_Click uses the same condition.
                        // Settings are cached in m_bIsRefreshDIOConfiguration, and when not cached
                        // the module is read up to twice. A successful apply in btnLoad_Click
                        // clears the flag, so the next save reads fresh values.
                        if (!m_bIsRefreshDIOConfiguration)
                        {
                            m_bIsRefreshDIOConfiguration = RefreshDIOConfiguration();
                            if (!m_bIsRefreshDIOConfiguration)
                            {
                                m_bIsRefreshDIOConfiguration = RefreshDIOConfiguration();
                            }
                        }
                        if (m_bIsRefreshDIOConfiguration)
                        {
                            // DI tables are written only for Adam4150 and Adam4055. Their column
                            // counts follow the array lengths, not m_iDITotal.
                            if (m_Adam4000Type == Adam4000Type.Adam4150 || m_Adam4000Type == Adam4000Type.Adam4055)
                            {
                                tadamModule = new System.Data.DataTable("DIConfig");

                                for (int i = 0; i < m_byDIConfig.Length; i++)
                                {
                                    tadamModule.Columns.Add("DI" + i.ToString());
                                }

                                rowModule = tadamModule.NewRow();
                                for (int i = 0; i < tadamModule.Columns.Count; i++)
                                {
                                    rowModule[i] = m_byDIConfig[i].ToString();
                                }

                                tadamModule.Rows.Add(rowModule);
                                configuration.Tables.Add(tadamModule);

                                //DI DigitalFilter
                                tadamModule = new DataTable("DI_lHigh");
                                for (int i = 0; i < m_lHigh.Length; i++)
                                {
                                    tadamModule.Columns.Add("DI" + i.ToString());
                                }

                                rowModule = tadamModule.NewRow();
                                for (int i = 0; i < tadamModule.Columns.Count; i++)
                                {
                                    rowModule[i] = m_lHigh[i].ToString();
                                }

                                tadamModule.Rows.Add(rowModule);
                                configuration.Tables.Add(tadamModule);

                                tadamModule = new DataTable("DI_lLow");
                                for (int i = 0; i < m_lLow.Length; i++)
                                {
                                    tadamModule.Columns.Add("DI" + i.ToString());
                                }

                                rowModule = tadamModule.NewRow();
                                for (int i = 0; i < tadamModule.Columns.Count; i++)
                                {
                                    rowModule[i] = m_lLow[i].ToString();
                                }

                                tadamModule.Rows.Add(rowModule);
                                configuration.Tables.Add(tadamModule);
                            }

                            //DO Config
                            tadamModule = new System.Data.DataTable("DOConfig");

                            // DOConfig and the four timing tables all use columns DO0, DO1, and so
                            // on. btnLoad_Click applies DO settings only when all five tables are
                            // present.
                            for (int i = 0; i < m_byDOConfig.Length; i++)
                            {
                                tadamModule.Columns.Add("DO" + i.ToString());
                            }

                            rowModule = tadamModule.NewRow();
                            for (int i = 0; i < tadamModule.Columns.Count; i++)
                            {
                                rowModule[i] = m_byDOConfig[i].ToString();
                            }

                            tadamModule.Rows.Add(rowModule);
                            configuration.Tables.Add(tadamModule);

                            //DO Pulse Width
                            tadamModule = new DataTable("DO_lPulseHigh");
                            for (int i = 0; i < m_lPulseHigh.Length; i++)
                            {
                                tadamModule.Columns.Add("DO" + i.ToString());
                            }

                            rowModule = tadamModule.NewRow();
                            for (int i = 0; i < tadamModule.Columns.Count; i++)
                            {
                                rowModule[i] = m_lPulseHigh[i].ToString();
                            }

                            tadamModule.Rows.Add(rowModule);
                            configuration.Tables.Add(tadamModule);

                            tadamModule = new DataTable("DO_lPulseLow");
                            for (int i = 0; i < m_lPulseLow.Length; i++)
                            {
                                tadamModule.Columns.Add("DO" + i.ToString());
                            }

                            rowModule = tadamModule.NewRow();
                            for (int i = 0; i < tadamModule.Columns.Count; i++)
                            {
                                rowModule[i] = m_lPulseLow[i].ToString();
                            }

                            tadamModule.Rows.Add(rowModule);
                            configuration.Tables.Add(tadamModule);

                            //DO DelayTime
                            tadamModule = new DataTable("DO_lDelayHigh");
                            for (int i = 0; i < m_lDelayHigh.Length; i++)
                            {
                                tadamModule.Columns.Add("DO" + i.ToString());
                            }

                            rowModule = tadamModule.NewRow();
                            for (int i = 0; i < tadamModule.Columns.Count; i++)
                            {
                                rowModule[i] = m_lDelayHigh[i].ToString();
                            }

                            tadamModule.Rows.Add(rowModule);
                            configuration.Tables.Add(tadamModule);

                            tadamModule = new DataTable("DO_lDelayLow");
                            for (int i = 0; i < m_lDelayLow.Length; i++)
                            {
                                tadamModule.Columns.Add("DO" + i.ToString());
                            }

                            rowModule = tadamModule.NewRow();
                            for (int i = 0; i < tadamModule.Columns.Count; i++)
                            {
                                rowModule[i] = m_lDelayLow[i].ToString();
                            }

                            tadamModule.Rows.Add(rowModule);
                            configuration.Tables.Add(tadamModule);

                            //DO Grouping
                            if (m_Adam4000Type == Adam4000Type.Adam4150)
                            {
                                // Each flag in m_bDoGroupEnabled covers two adjacent channels, so
                                // column i is named after channels 2i and 2i+1: index 0 gives
                                // "DO0-1" and index 2 gives "DO4-5".
                                tadamModule = new System.Data.DataTable("DO_GroupEnabled");

                                for (int i = 0; i < m_bDoGroupEnabled.Length; i++)
                                {
                                    tadamModule.Columns.Add("DO" + (i * 2).ToString() + "-" + (i * 2 + 1).ToString());
                                }

                                rowModule = tadamModule.NewRow();
                                for (int i = 0; i < tadamModule.Columns.Count; i++)
                                {
                                    rowModule[i] = m_bDoGroupEnabled[i].ToString();
                                }

                                tadamModule.Rows.Add(rowModule);
                                configuration.Tables.Add(tadamModule);
                            }

                            // This table is written only when m_bKeepLastValue holds an array.
                            // RefreshDIOConfiguration replaces that array only when its mask read
                            // runs and succeeds.
                            if (m_bKeepLastValue != null)
                            {
                                tadamModule = new System.Data.DataTable("DO_KeepLastValue");

                                for (int i = 0; i < m_bKeepLastValue.Length; i++)
                                {
                                    tadamModule.Columns.Add("DO" + i.ToString());
                                }

                                rowModule = tadamModule.NewRow();
                                for (int i = 0; i < tadamModule.Columns.Count; i++)
                                {
                                    rowModule[i] = m_bKeepLastValue[i].ToString();
                                }

                                tadamModule.Rows.Add(rowModule);
                                configuration.Tables.Add(tadamModule);
                            }

                            this.Update();
                        }
                        else
                        {
                            // A failed read aborts the save without writing any file; timer1 is
                            // switched on before returning.
                            MessageBox.Show("RefreshDIOConfiguration() failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error,
                                 MessageBoxDefaultButton.Button1);
                            timer1.Enabled = true;

                            return;
                        }
                    }

                    // NOTE:
                    // ADAM-4050 and ADAM-4060: No need to check DO firmware verison.
                    if (m_Adam4000Type == Adam4000Type.Adam4050 ||
                        m_Adam4000Type == Adam4000Type.Adam4060)
                    {
                        // Adam4050 and Adam4060 save the mask without a firmware check. They never
                        // enter the DIO block above, so DO_KeepLastValue cannot be added twice,
                        // which DataSet would reject with a DuplicateNameException.
                        if (m_bKeepLastValue != null)
                        {
                            tadamModule = new System.Data.DataTable("DO_KeepLastValue");

                            for (int i = 0; i < m_bKeepLastValue.Length; i++)
                            {
                                tadamModule.Columns.Add("DO" + i.ToString());
                            }

                            rowModule = tadamModule.NewRow();
                            for (int i = 0; i < tadamModule.Columns.Count; i++)
                            {
                                rowModule[i] = m_bKeepLastValue[i].ToString();
                            }

                            tadamModule.Rows.Add(rowModule);
                            configuration.Tables.Add(tadamModule);
                        }
                    }

                    // The wait cursor covers only the file write; the module reads above ran under
                    // the normal cursor.
                    Cursor.Current = Cursors.WaitCursor;
                    ClassBasicFcn.SaveXmlDataset(dlg.FileName, ref configuration);
                    Cursor.Current = Cursors.Default;
                }
                catch (Exception ex)
                {
                   // Any failure while building or writing ends here with the exception text.
                   // Examples are index errors from arrays shorter than m_iDOTotal and duplicate
                   // table names.
                   string strMsg = ex.Message;
                   string strCaption = "Exception";
                   MessageBox.Show(strMsg, strCaption, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
            }
        }

        /// <summary>
        /// Reads an XML file written by btnSave_Click and applies each group it finds, in this
        /// order: module settings, watchdog, DI invert, DIO configuration, DO grouping,
        /// keep-last-value. Groups whose tables are missing are skipped without a message. The
        /// FormPrompt bar advances to 20, 40, 60, 80 and 100 between steps.
        /// </summary>
        private void btnLoad_Click(object sender, EventArgs e)
        {
            FormPrompt dlgPrompt = new FormPrompt();
            // The prompt is created up front but shown only after the module settings step, so the
            // name-check rejection and ApplyModule run without it.
            dlgPrompt.label1.Text = "Loading configuration.....";

            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "xml files (*.xml)|*.xml";
            dlg.FilterIndex = 0;
            dlg.RestoreDirectory = true;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                this.Update();
                try
                {
                    System.Data.DataSet configuration;
                    // If GetXmlDataset returns false, nothing is applied and no message is shown
                    // here.
                    if (ClassBasicFcn.GetXmlDataset(dlg.FileName, out configuration))
                    {
                        this.Update();
                        // The DataSet name ties a file to one module type; a file saved from an
                        // Adam4150 form is rejected on an Adam4168 form.
                        if (configuration.DataSetName != "CFG_" + m_Adam4000Type.ToString())
                        {
                            MessageBox.Show("The file is illegal!\n" + "Please select the configuration file of " +
                                m_Adam4000Type.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                            return;
                        }

                        DataTable dt;
                        DataRow dr;
                        // These defaults are used when the Module table lacks the columns, as
                        // files from types without watchdog or operation-mode support do.
                        string wdtTimeout = "0";
                        string doOpMode = "0";

                        dt = configuration.Tables["Module"];
                        if (dt != null)
                        {
                            if (dt.Columns.Contains("WDTTimeout"))
                            {
                                wdtTimeout = dt.Rows[0]["WDTTimeout"].ToString();
                            }

                            if (dt.Columns.Contains("DoOperationMode"))
                            {
                                doOpMode = dt.Rows[0]["DoOperationMode"].ToString();
                            }

                            // Baud rate, checksum, protocol and the ModbusOnly index come from the
                            // file only when m_iAddr is 0. At any other address the current
                            // control values are sent again together with the file's operation
                            // mode. Each Rows[0] access needs at least one row; an empty table
                            // throws into the catch below.
                            if (m_iAddr == 0)
                            {
                                ApplyModule(Convert.ToInt32(dt.Rows[0]["Baudrate"].ToString()),
                                    Convert.ToBoolean(dt.Rows[0]["Checksum"].ToString()),
                                    Convert.ToInt32(dt.Rows[0]["Protocol"].ToString()),
                                    Convert.ToInt32(dt.Rows[0]["ModbusOnly"].ToString()),
                                    Convert.ToInt32(doOpMode), false);
                            }
                            else
                            {
                                MessageBox.Show("Basic module setting can only be set at initial mode." +
                                    "\nEx: Baudrate, Checksum, Protocol, Dataformat", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                                ApplyModule(cbxBaud.SelectedIndex, chkboxChecksum.Checked, cbxProtocol.SelectedIndex, cbxCOMSetting.SelectedIndex, Convert.ToInt32(doOpMode), false);
                            }
                        }
                        this.Update();

                        dlgPrompt.Show();
                        dlgPrompt.IncreaseBar(20);
                        dlgPrompt.Update();

                        dlgPrompt.IncreaseBar(40);
                        dlgPrompt.Update();

                        if (m_Adam4000Type == Adam4000Type.Adam4050 ||
                            m_Adam4000Type == Adam4000Type.Adam4055 ||
                            m_Adam4000Type == Adam4000Type.Adam14056 ||
                            m_Adam4000Type == Adam4000Type.Adam24056 ||
                            m_Adam4000Type == Adam4000Type.Adam4060 ||
                            m_Adam4000Type == Adam4000Type.Adam4068 ||
                            m_Adam4000Type == Adam4000Type.Adam4069 ||
                            m_Adam4000Type == Adam4000Type.Adam4150 ||
                            m_Adam4000Type == Adam4000Type.Adam4168)
                        {
                            dt = configuration.Tables["WDTMask"];
                            if (dt != null)
                            {
                                // The mask length comes from the file's column count, not
                                // m_iDOTotal, and the timeout comes from the Module table or stays
                                // "0". Convert.ToBoolean accepts the "True" and "False" strings
                                // that btnSave_Click writes.
                                bool[] wdtMask = new bool[dt.Columns.Count];
                                dr = dt.Rows[0];
                                for (int i = 0; i < dt.Columns.Count; i++)
                                {
                                    wdtMask[i] = Convert.ToBoolean(dr[i]);
                                }
                                ApplyWDT(wdtTimeout, wdtMask, false);
                            }
                            this.Update();
                        }

                        dlgPrompt.IncreaseBar(60);
                        dlgPrompt.Update();

                        if (m_Adam4000Type == Adam4000Type.Adam4051)
                        {
                            dt = configuration.Tables["InvertMask"];
                            if (dt != null)
                            {
                                // Invert flags are rebuilt from however many columns the file
                                // holds, 16 for files from btnSave_Click.
                                bool[] bInvert = new bool[dt.Columns.Count];
                                dr = dt.Rows[0];
                                for (int i = 0; i < dt.Columns.Count; i++)
                                {
                                    bInvert[i] = Convert.ToBoolean(dr[i]);
                                }
                                ApplyInvert(bInvert, false);
                            }
                        }

                        dlgPrompt.IncreaseBar(80);
                        dlgPrompt.Update();

                        if ((m_Adam4000Type == Adam4000Type.Adam4150 || m_Adam4000Type == Adam4000Type.Adam4168 ||
                            (m_Adam4000Type == Adam4000Type.Adam4055 && 
                                UtClass.ChkFwSup(ref adamCom, m_iAddr, 4.01f) == 1)))
                        {
                            // bDIEnabled and bDOEnabled become true only when every table of their
                            // group exists; a partial group leaves its arrays null.
                            bool bDIEnabled = false, bDOEnabled = false;

                            byte[] byDIConfig = null;
                            long[] lHigh = null, lLow = null;
                            if ((configuration.Tables["DIConfig"] != null) &&
                                (configuration.Tables["DI_lHigh"] != null) &&
                                (configuration.Tables["DI_lLow"] != null))
                            {
                                bDIEnabled = true;
                                dt = configuration.Tables["DIConfig"];
                                if (dt != null)
                                {
                                    byDIConfig = new byte[dt.Columns.Count];
                                    dr = dt.Rows[0];
                                    for (int i = 0; i < dt.Columns.Count; i++)
                                    {
                                        // Convert.ToByte throws OverflowException for values above
                                        // 255 and FormatException for non-numeric text, and both
                                        // end in the catch. The same holds for Convert.ToInt64
                                        // below with the long range.
                                        byDIConfig[i] = Convert.ToByte(dr[i]);
                                    }
                                }

                                dt = configuration.Tables["DI_lHigh"];
                                if (dt != null)
                                {
                                    lHigh = new long[dt.Columns.Count];
                                    dr = dt.Rows[0];
                                    for (int i = 0; i < dt.Columns.Count; i++)
                                    {
                                        lHigh[i] = Convert.ToInt64(dr[i]);
                                    }
                                }

                                dt = configuration.Tables["DI_lLow"];
                                if (dt != null)
                                {
                                    lLow = new long[dt.Columns.Count];
                                    dr = dt.Rows[0];
                                    for (int i = 0; i < dt.Columns.Count; i++)
                                    {
                                        lLow[i] = Convert.ToInt64(dr[i]);
                                    }
                                }
                            }

                            byte[] byDOConfig = null;
                            long[] lPulseHigh = null, lPulseLow = null, lDelayHigh = null, lDelayLow = null;
                            // All five DO tables must exist before any DO array is built.
                            if ((configuration.Tables["DOConfig"] != null) &&
                                (configuration.Tables["DO_lPulseHigh"] != null) &&
                                (configuration.Tables["DO_lPulseLow"] != null) &&
                                (configuration.Tables["DO_lDelayHigh"] != null) &&
                                (configuration.Tables["DO_lDelayLow"] != null))
                            {
                                bDOEnabled = true;
                                dt = configuration.Tables["DOConfig"];
                                if (dt != null)
                                {
                                    byDOConfig = new byte[dt.Columns.Count];
                                    dr = dt.Rows[0];
                                    for (int i = 0; i < dt.Columns.Count; i++)
                                    {
                                        byDOConfig[i] = Convert.ToByte(dr[i]);
                                    }
                                }

                                dt = configuration.Tables["DO_lPulseHigh"];
                                if (dt != null)
                                {
                                    lPulseHigh = new long[dt.Columns.Count];
                                    dr = dt.Rows[0];
                                    for (int i = 0; i < dt.Columns.Count; i++)
                                    {
                                        lPulseHigh[i] = Convert.ToInt64(dr[i]);
                                    }
                                }

                                dt = configuration.Tables["DO_lPulseLow"];
                                if (dt != null)
                                {
                                    lPulseLow = new long[dt.Columns.Count];
                                    dr = dt.Rows[0];
                                    for (int i = 0; i < dt.Columns.Count; i++)
                                    {
                                        lPulseLow[i] = Convert.ToInt64(dr[i]);
                                    }
                                }

                                dt = configuration.Tables["DO_lDelayHigh"];
                                if (dt != null)
                                {
                                    lDelayHigh = new long[dt.Columns.Count];
                                    dr = dt.Rows[0];
                                    for (int i = 0; i < dt.Columns.Count; i++)
                                    {
                                        lDelayHigh[i] = Convert.ToInt64(dr[i]);
                                    }
                                }

                                dt = configuration.Tables["DO_lDelayLow"];
                                if (dt != null)
                                {
                                    lDelayLow = new long[dt.Columns.Count];
                                    dr = dt.Rows[0];
                                    for (int i = 0; i < dt.Columns.Count; i++)
                                    {
                                        lDelayLow[i] = Convert.ToInt64(dr[i]);
                                    }
                                }
                            }

                            // One call applies both groups. If only one group was found, the other
                            // arrays are null, and ApplyDIOConfiguration returns false at the
                            // first null check it reaches, after any DI writes that came before
                            // it.
                            if (bDIEnabled || bDOEnabled)
                            {
                                if (ApplyDIOConfiguration(byDIConfig, lHigh, lLow, byDOConfig,
                                    lPulseHigh, lPulseLow, lDelayHigh, lDelayLow))
                                {
                                    // Clearing the cache flag makes the next save read the module
                                    // again instead of exporting values from before this load.
                                    m_bIsRefreshDIOConfiguration = false;
                                }
                                else
                                {
                                    MessageBox.Show("ApplyDIOConfiguration() failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                                }
                            }

                            this.Update();

                            //ADAM-4150 DO Grouping
                            if (configuration.Tables["DO_GroupEnabled"] != null)
                            {
                                // Grouping is applied whenever the table exists, for any type that
                                // entered this block. After a successful SetDoGroupingStatus,
                                // RefreshGroupingStatus runs.
                                dt = configuration.Tables["DO_GroupEnabled"];
                                if (dt != null)
                                {
                                    bool[] bGroupEnabled = new bool[dt.Columns.Count];
                                    dr = dt.Rows[0];
                                    for (int i = 0; i < dt.Columns.Count; i++)
                                    {
                                        bGroupEnabled[i] = Convert.ToBoolean(dr[i]);
                                    }
                                    if (SetDoGroupingStatus(bGroupEnabled))
                                    {
                                        RefreshGroupingStatus();
                                    }
                                    else
                                    {
                                        MessageBox.Show("SetDoGroupingStatus() failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                                    }
                                }
                            }

                            this.Update();
                        }

                        // Keep-last-value is read for these five types. Adam4060 files carry the
                        // table only when its form held m_bKeepLastValue at save time.
                        if (m_Adam4000Type == Adam4000Type.Adam4150 ||
                            m_Adam4000Type == Adam4000Type.Adam4050 ||
                            m_Adam4000Type == Adam4000Type.Adam4168 ||
                            m_Adam4000Type == Adam4000Type.Adam4060 ||
                            m_Adam4000Type == Adam4000Type.Adam4055)
                        {
                            // Apply Keep Last Value configuration
                            bool[] bKLV = null;
                            // The table needs at least one row, and its column count sets the mask
                            // length.
                            if (configuration.Tables["DO_KeepLastValue"] != null)
                            {
                                dt = configuration.Tables["DO_KeepLastValue"];
                                bKLV = new bool[dt.Columns.Count];
                                dr = dt.Rows[0];
                                for (int i = 0; i < dt.Columns.Count; i++)
                                {
                                    bKLV[i] = Convert.ToBoolean(dr[i]);
                                }
                            }

                            if (bKLV != null)
                            {
                                // Each type has its own gate before ApplyKLV. Adam4050 needs
                                // m_keepLastValueControl, and Adam4150 needs ChkFwSup with 4.08f.
                                // Adam4060 and Adam4168 need 4.04f, and Adam4055 needs 4.01f. A
                                // failed gate drops the mask without a message.
                                if (m_Adam4000Type == Adam4000Type.Adam4050)
                                {
                                    if (m_keepLastValueControl!=null)
                                    {
                                        ApplyKLV(bKLV, false);
                                    }
                                }
                                else if(m_Adam4000Type == Adam4000Type.Adam4150)
                                {
                                    if (UtClass.ChkFwSup(ref adamCom, m_iAddr, 4.08f) == 1)
                                    {
                                        ApplyKLV(bKLV, false);
                                    }
                                }
                                else if (m_Adam4000Type == Adam4000Type.Adam4060)
                                {
                                    if (UtClass.ChkFwSup(ref adamCom, m_iAddr, 4.04f) == 1)
                                    {
                                        ApplyKLV(bKLV, false);
                                    }
                                }
                                else if (m_Adam4000Type == Adam4000Type.Adam4168)
                                {
                                    if (UtClass.ChkFwSup(ref adamCom, m_iAddr, 4.04f) == 1)
                                    {
                                        ApplyKLV(bKLV, false);
                                    }
                                }
                                else if (m_Adam4000Type == Adam4000Type.Adam4055)
                                {
                                    if (UtClass.ChkFwSup(ref adamCom, m_iAddr, 4.01f) == 1)
                                    {
                                        ApplyKLV(bKLV, false);
                                    }
                                }
                            }

                            this.Update();
                        }

                        dlgPrompt.IncreaseBar(100);
                        dlgPrompt.Update();

                        if (dlgPrompt != null)
                        {
                            dlgPrompt.Close();
                            dlgPrompt = null;
                        }
                    }
                }
                catch (Exception ex)
                {
                    string strMsg = ex.Message;
                    string strCaption = "Exception";
                    MessageBox.Show(strMsg, strCaption, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    // On any exception the progress dialog is closed as well. Settings applied
                    // before the exception stay on the module.
                    if (dlgPrompt != null)
                    {
                        dlgPrompt.Close();
                        dlgPrompt = null;
                    }
                }
            }
        }
        #endregion // Save & Load configuration

        /// <summary>
        /// Get DO diagnostic status of ADAM-4150.
        /// </summary>
        private bool GetDoDiagnosticStatus(out bool[] o_bAbnormal)
        {
            // Sends "$", the address as two uppercase hex digits, '7' and a carriage return;
            // address 1 gives "$017\r". The reply must start with '!'. Characters from index 3
            // onward become one flag each, with '1' meaning true and anything else false, and the
            // last character is not read. A 7-character reply gives 3 flags from indices 3, 4 and
            // 5.
            string cmd = "";
            string resp = "";
            o_bAbnormal = null;

            cmd = "$" + m_iAddr.ToString("X02") + '7' + '\r';
            // The pause blocks the calling thread for 100 ms before every transaction.
            Thread.Sleep(100);
            if (adamCom.AdamTransaction(cmd, out resp))
            {
                if (resp.IndexOf('!') == 0)
                {
                    int len = resp.Length - 4;
                    // A reply of four characters or fewer gives len of zero or less, so false is
                    // returned and o_bAbnormal stays null.
                    if (len > 0)
                    {
                        o_bAbnormal = new bool[len];
                        for (int i = 0; i < len; i++)
                        {
                            o_bAbnormal[i] = (resp.Substring(3 + i, 1) == "1") ? (true) : (false);
                        }

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Get DO grouping status of ADAM-4150.
        /// </summary>
        private bool GetDoGroupingStatus(out bool[] o_bGrouping)
        {
            // Uses the same framing as GetDoDiagnosticStatus with "PD" in place of '7'; address 10
            // gives "$0APD\r". Flag i comes from reply character 3+i.
            string cmd = "";
            string resp = "";
            o_bGrouping = null;

            cmd = "$" + m_iAddr.ToString("X02") + 'P' + 'D' + '\r';
            Thread.Sleep(100);
            if (adamCom.AdamTransaction(cmd, out resp))
            {
                if (resp.IndexOf('!') == 0)
                {
                    // The same length rule applies: four characters or fewer return false with
                    // o_bGrouping null, as does a failed transaction or a reply not starting with
                    // '!'.
                    int len = resp.Length - 4;
                    if (len > 0)
                    {
                        o_bGrouping = new bool[len];
                        for (int i = 0; i < len; i++)
                        {
                            o_bGrouping[i] = (resp.Substring(3 + i, 1) == "1") ? (true) : (false);
                        }

                        return true;
                    }
                }
            }

            return false;
        }
    }
}
