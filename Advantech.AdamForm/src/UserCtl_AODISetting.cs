/*
 * A WinForms control that shows the live state of a device's digital-input channels and edits
 * their per-channel settings. The constructor fills the mode list, the channel list and the info
 * grid. InitUserControl then reads the channel configuration and selects channel 0, which loads
 * that channel's settings into the editors. Configuration is read and written over adamUDP, and
 * live input values are read as Modbus coils over adamModbus. All of these paths share
 * m_byDiConfigInfoArray, two bytes per channel: the even byte holds the invert/filter flags and
 * the odd byte holds the operation-mode code. Handlers that talk to the device turn the shared
 * timer off and back on around their work.
 */
namespace Advantech.AdamForm
{
    using System.Windows.Forms;
    using Advantech.Adam;
    using System;
    using System.Threading;


    public partial class UserCtl_AODISetting : UserControl
    {
        AdamSocket  adamUDP;
        AdamSocket  adamModbus;

        StatusStrip m_statusBarMain;
        /// <summary>
        /// Chooses which operation modes are offered and how many channels exist, so it must be set
        /// before InitialConstructor runs.
        /// </summary>
        Adam6000Type m_Adam6000Type = new Adam6000Type();
        int m_iDiTotal;
        /// <summary>
        /// Cached copy of the device's channel configuration, two bytes per channel. For channel 3,
        /// index 6 holds the flags and index 7 holds the mode code. The apply methods write the
        /// whole array back to the device.
        /// </summary>
        byte[] m_byDiConfigInfoArray;
        bool[] m_bDigitalFilter;
        bool[] m_bInvert;
        /// <summary>
        /// Coil address of channel 0. It is used both for the Modbus read and for the Address
        /// column.
        /// </summary>
        int m_iDiStatusStart = 0;

        /// <summary>
        /// Filled through out parameters by GetDigitalFilterMiniSignalWidth and then copied into
        /// the width editors.
        /// </summary>
        long m_lHigh;
        long m_lLow;

        System.Windows.Forms.Timer m_timer;

        public UserCtl_AODISetting(Adam6000Type i_Adam6000Type, int iDiStatusStart, ref StatusStrip statusBarMain, ref AdamSocket adamUDP, ref AdamSocket adamModbus, System.Windows.Forms.Timer timer)
        {
            InitializeComponent();

            m_statusBarMain = statusBarMain;

            this.adamUDP = adamUDP;
            this.adamModbus = adamModbus;
            m_Adam6000Type = i_Adam6000Type;
            m_iDiStatusStart = iDiStatusStart;
            m_timer = timer;
            InitialConstructor();

        }


        /// <summary>
        /// Runs once from the constructor. It sizes the per-channel arrays and adds one channel
        /// entry per input plus a final "All" entry. Other handlers treat index m_iDiTotal as that
        /// "All" entry.
        /// </summary>
        private void InitialConstructor()
        {
            cmbxDiOperationMode.Items.Clear();
            // Only these two device types get mode entries. For any other type the mode list stays
            // empty, so mode selection and apply do nothing.
            if ((m_Adam6000Type == Adam6000Type.Adam6224) || (m_Adam6000Type == Adam6000Type.AMAX_6024))
            {
                cmbxDiOperationMode.Items.Add(new ComboItem(DigitalInput.GetDIOperationModeName(0), 0));
                cmbxDiOperationMode.Items.Add(new ComboItem(DigitalInput.GetDIOperationModeName(9), 9));
                cmbxDiOperationMode.Items.Add(new ComboItem(DigitalInput.GetDIOperationModeName(10), 10));
                cmbxDiOperationMode.Items.Add(new ComboItem(DigitalInput.GetDIOperationModeName(11), 11));
                cmbxDiOperationMode.Items.Add(new ComboItem(DigitalInput.GetDIOperationModeName(12), 12));
            }

            cbxDiChannel.Items.Clear();
            m_iDiTotal = DigitalInput.GetChannelTotal(m_Adam6000Type);
            // Zero-filled until RefreshDiChannelOpMode replaces it with data read from the device.
            m_byDiConfigInfoArray = new byte[m_iDiTotal * 2];
            m_bDigitalFilter = new bool[m_iDiTotal];
            m_bInvert = new bool[m_iDiTotal];

            InitialDiDgViewModbusGeneralRow(m_iDiStatusStart, m_iDiTotal, ref dgViewDiChannelInfo);

            for (int i = 0; i < m_iDiTotal; i++)
            {
                cbxDiChannel.Items.Add(i.ToString());
            }
            cbxDiChannel.Items.Add("All");
        }

        /// <summary>
        /// Builds one row per channel with six cells, matching the six designer columns. The Value
        /// and DI Mode cells start empty and are filled later by RefreshDiModbusValue.
        /// </summary>
        private void InitialDiDgViewModbusGeneralRow(int iDiChStart, int iDiChTotal, ref DataGridView targetDataGridView)
        {
            targetDataGridView.Rows.Clear();

            targetDataGridView.Columns[0].Width = 45;
            targetDataGridView.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable;

            targetDataGridView.Columns[1].Width = 35;
            targetDataGridView.Columns[1].SortMode = DataGridViewColumnSortMode.NotSortable;

            targetDataGridView.Columns[2].Width = 35;
            targetDataGridView.Columns[2].SortMode = DataGridViewColumnSortMode.NotSortable;

            targetDataGridView.Columns[3].Width = 50;
            targetDataGridView.Columns[3].SortMode = DataGridViewColumnSortMode.NotSortable;

            targetDataGridView.Columns[4].Width = 50;
            targetDataGridView.Columns[4].SortMode = DataGridViewColumnSortMode.NotSortable;

            targetDataGridView.Columns[5].Width = 200;
            targetDataGridView.Columns[5].SortMode = DataGridViewColumnSortMode.NotSortable;


            int iDiStart = iDiChStart;
            for (int i = 0; i < iDiChTotal; i++)
            {
                DataGridViewRow viewRow = new DataGridViewRow();
                DataGridViewCell viewCell = new DataGridViewTextBoxCell();
                // The address is padded to five digits. With a start of 1 and 3 channels, the rows
                // read 00001, 00002 and 00003.
                viewCell.Value = iDiStart.ToString("D5");
                viewRow.Cells.Add(viewCell);
                viewCell = new DataGridViewTextBoxCell();
                viewCell.Value = "DI";
                viewRow.Cells.Add(viewCell);
                viewCell = new DataGridViewTextBoxCell();
                viewCell.Value = i.ToString();
                viewRow.Cells.Add(viewCell);
                viewCell = new DataGridViewTextBoxCell();
                viewCell.Value = "BOOL";
                viewRow.Cells.Add(viewCell);
                viewCell = new DataGridViewTextBoxCell();
                viewCell.Value = "";
                viewRow.Cells.Add(viewCell);
                viewCell = new DataGridViewTextBoxCell();
                viewCell.Value = "";
                viewRow.Cells.Add(viewCell);
                targetDataGridView.Rows.Add(viewRow);

                iDiStart++;
            }
        }

        /// <summary>
        /// Loads the selected channel's flag byte and filter widths into the Setting editors. The
        /// flag byte encodes 4 as filter on and 8 as invert on, so 12 means both.
        /// </summary>
        private void RefreshDiChannelConfig(int i_iChannel)
        {
            int iBitIndex = i_iChannel * 2;
            bool bER = false;
            bool bDigitalFilter = false;            
            // Any value outside 0, 4, 8 and 12 leaves both check boxes cleared.
            switch (m_byDiConfigInfoArray[iBitIndex])
            {
                case 0:
                    bER = false;
                    bDigitalFilter = false;
                    break;
                case 4:
                    bER = false;
                    bDigitalFilter = true;
                    break;
                case 8:
                    bER = true;
                    bDigitalFilter = false;
                    break;
                case 12:
                    bER = true;
                    bDigitalFilter = true;
                    break;
            }

            chbxInvertSignal.Checked = bER;
            chbxEnableDigitalFilter.Checked = bDigitalFilter;

            // Set explicitly because programmatic Checked changes do not fire CheckedChanged if
            // the value is unchanged, and the width editors must follow the flag.
            numCntLow.Enabled = bDigitalFilter;
            numCntHigh.Enabled = bDigitalFilter;

            if (adamUDP.DigitalInput().GetDigitalFilterMiniSignalWidth(i_iChannel, out m_lHigh, out m_lLow))
            {
                numCntLow.Text = m_lLow.ToString();
                numCntHigh.Text = m_lHigh.ToString();
            }
            else
            {
                // Failure messages are appended to the third status-strip item, so they build up
                // instead of replacing each other.
                m_statusBarMain.Items[2].Text += "GetDigitalFilterMiniSignalWidth() failed;";
            }
        }

        /// <summary>
        /// Reads the configuration for every channel without touching the mode selection. Selecting
        /// index 0 then raises cbxDiChannel_SelectedIndexChanged, which reads it again and fills
        /// the editors.
        /// </summary>
        public void InitUserControl()
        {
            RefreshDiChannelOpMode(m_iDiTotal, 0, false);
            cbxDiChannel.SelectedIndex = 0;
        }

        /// <summary>
        /// Replaces m_byDiConfigInfoArray with a fresh read of i_iChannelTotal channels. Only when
        /// i_bRefresh is true does it also select the mode entry whose code equals the channel's
        /// odd byte. If no entry matches, the current selection stays as it is.
        /// </summary>
        private void RefreshDiChannelOpMode (int i_iChannelTotal, int i_iChannelNo, bool i_bRefresh)
        {                   
            if (adamUDP.DigitalInput().GetDIChannelConfigInfo(i_iChannelTotal, out m_byDiConfigInfoArray))
            {
                if (i_bRefresh)
                {                   
                    int iBitIndex = i_iChannelNo * 2 + 1;
                    byte byData = m_byDiConfigInfoArray[iBitIndex];

                    for (int i = 0; i < cmbxDiOperationMode.Items.Count; i++)
                    {
                        if (((ComboItem)cmbxDiOperationMode.Items[i]).GetCode() == byData)
                        {
                            cmbxDiOperationMode.SelectedIndex = i;
                            break;
                        }
                        else
                        {
                            continue;
                        }
                    }
                }                    
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GetDIChannelConfigInfo() failed;";
            }
        }
        

        private void chbxHideDiSettingPanel_CheckedChanged(object sender, EventArgs e)
        {
            gbxDiConfigSetting.Visible = (!chbxHideDiSettingPanel.Checked);
        }                

        /// <summary>
        /// Reads one coil per channel from m_iDiStatusStart and writes each value and mode name
        /// into the grid. Mode names come from the cached configuration, not from this read. It
        /// returns false without touching the grid if the read fails.
        /// </summary>
        public bool RefreshDiModbusValue()
        {
            // read, DI channel status
            bool[] pSlotValueArray;
            if (adamModbus.Modbus().ReadCoilStatus(m_iDiStatusStart, m_iDiTotal, out pSlotValueArray))
            {
                for(int i=0;i<m_iDiTotal;i++)
                {
                    string strModeValue;
                    int iBitIndex = i * 2 + 1;
					strModeValue = DigitalInput.GetDIOperationModeName(m_byDiConfigInfoArray[iBitIndex]);

                    dgViewDiChannelInfo.Rows[i].Cells[4].Value = pSlotValueArray[i].ToString();
                    dgViewDiChannelInfo.Rows[i].Cells[5].Value = strModeValue;
                    // When "All" is selected no row index matches, so the status lamp keeps its
                    // last value.
                    if (cbxDiChannel.SelectedIndex == i)
                    {
                        adamLightLatch.Value = pSlotValueArray[i];
                    }
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Choosing a single channel reloads its mode and settings from the device and highlights
        /// its grid row. Choosing "All" only hides the status lamp, so the editors keep the last
        /// channel's values and those values are what an apply sends to every channel.
        /// </summary>
        private void cbxDiChannel_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbxDiChannel.SelectedIndex != m_iDiTotal)
            {
                // The timer stays off while the device reads run and the editors are refilled.
                m_timer.Enabled = false;

                RefreshDiChannelOpMode(m_iDiTotal, cbxDiChannel.SelectedIndex, true);
                RefreshDiChannelConfig(cbxDiChannel.SelectedIndex);

                if (cbxDiChannel.SelectedIndex >= 0)
                {
                    dgViewDiChannelInfo.Rows[cbxDiChannel.SelectedIndex].Selected = true;
                }

                m_timer.Enabled = true;

                gpBoxDiStatus.Visible = true;
            }
            else
            {
                gpBoxDiStatus.Visible = false;
            }
        }



        /// <summary>
        /// Codes 11 and 12 show the safety-function notice. Every other code hides it.
        /// </summary>
        private void cmbxDiOperationMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbxDiOperationMode.SelectedIndex < 0)
            {
                return;
            }

            byte byCode = (byte)(((ComboItem)cmbxDiOperationMode.Items[cmbxDiOperationMode.SelectedIndex]).GetCode());

            if ((byCode == 11) || (byCode == 12))
            {
                gpBoxSafetyFunTxt.Visible = true;
            }
            else
            {
                gpBoxSafetyFunTxt.Visible = false;
            }
        }
        /// <summary>
        /// Encodes the two check boxes as 0, 4, 8 or 12 and stores that in the flag byte of the
        /// chosen channel, or of every channel for "All". It then writes the array and the filter
        /// widths. A backup copy is restored into the cache if the write fails, so the cache and
        /// the device stay in step.
        /// </summary>
        private void ApplyDiConfigSetting(int idxChannel, bool bShowDone)
        {
            int i;
            long lCntH;
            long lCntL;
            bool bInvert = false;
            bool bDigitalFilter = false;
            byte[] byTempConfigInfoArr = new byte[m_byDiConfigInfoArray.Length];

            Array.Copy(m_byDiConfigInfoArray, byTempConfigInfoArr, m_byDiConfigInfoArray.Length);

            bInvert = chbxInvertSignal.Checked;
            bDigitalFilter = chbxEnableDigitalFilter.Checked;
            // The widths are parsed from the editors' text, which the designer limits to 1 to
            // 65535.
            lCntH = Convert.ToInt64(numCntHigh.Text);
            lCntL = Convert.ToInt64(numCntLow.Text);

            byte byData;      
            if (((bInvert == false) && (bDigitalFilter == false)))
            {
                byData = 0;
            }
            else if (((bInvert == false) && (bDigitalFilter == true)))
            {
                byData = 4;
            }
            else if (((bInvert == true) && (bDigitalFilter == false)))
            {
                byData = 8;
            }
            else
            {
                byData = 12;
            }

            if (idxChannel != m_iDiTotal)
            {
                i = idxChannel;
                int iBitIndex = i * 2;
                m_byDiConfigInfoArray[iBitIndex] = byData;

                // With &&, the widths are written only when the configuration write succeeds.
                if (adamUDP.DigitalInput().SetDIChannelConfigInfo(m_byDiConfigInfoArray) && adamUDP.DigitalInput().SetDigitalFilterMiniSignalWidth(i, lCntH, lCntL))
                {
                    Thread.Sleep(50);
                    if (bShowDone)
                    {
                        MessageBox.Show("Change configuration done!", "Information");
                    }
                    
                }
                else
                {
                    MessageBox.Show("Change configuration failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                    m_byDiConfigInfoArray = byTempConfigInfoArr;
                }
            }
            else
            {                
                bool bSetConfigDone = true; 
                FormPrompt Baron = new FormPrompt();
                Baron.label1.Text = "Set Channel Configuration.....";
                Baron.Show();
                Baron.IncreaseBar(0);
                Baron.Update();

                for (i = 0; i < m_iDiTotal; i++)
                {
                    if (byData != m_byDiConfigInfoArray[i * 2])
                    {
                        m_byDiConfigInfoArray[i * 2] = byData;
                    }
                    // Compound &= does not short-circuit, so every channel is still attempted
                    // after an earlier failure, and a single failure marks the whole run as
                    // failed. The full array is sent again on each pass.
                    bSetConfigDone &= (adamUDP.DigitalInput().SetDIChannelConfigInfo(m_byDiConfigInfoArray) && adamUDP.DigitalInput().SetDigitalFilterMiniSignalWidth(i, lCntH, lCntL));
                    Thread.Sleep(100);

                    // Progress is Maximum times the channels done so far, divided by the total.
                    // With a Maximum of 100 and 8 channels, the fourth pass (i = 3) shows 37.
                    Baron.IncreaseBar(Baron.progressBar1.Maximum * i / m_iDiTotal);
                    Baron.Update();
                }

                if (bSetConfigDone)
                {
                    Baron.IncreaseBar(100);
                    Baron.Update();
                    Baron.Close();
                    Baron = null;
                }
                else
                {
                    Baron.Close();
                    Baron = null;
                }

                if (bSetConfigDone)
                {
                    if (bShowDone)
                    {
                        MessageBox.Show("Change configuration done!", "Information");
                    }
                    Thread.Sleep(500);
                    
                }
                else
                {
                    MessageBox.Show("Change configuration failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    m_byDiConfigInfoArray = byTempConfigInfoArr;
                }
            }
        }

        /// <summary>
        /// Works like ApplyDiConfigSetting, but changes only the odd mode byte, taking the code
        /// from the selected mode entry. An out-of-range mode index, such as -1 when nothing is
        /// selected or when the list is empty, returns before anything is changed.
        /// </summary>
        private void ApplyDiOperationModeSetting(int idxChannel, int idxOpMode, bool bShowDone)
        {
            int i;
            if (idxOpMode < 0 || idxOpMode >= cmbxDiOperationMode.Items.Count)
            {
                return;
            }
            byte[] byTempConfigInfoArr = new byte[m_byDiConfigInfoArray.Length];

            Array.Copy(m_byDiConfigInfoArray, byTempConfigInfoArr, m_byDiConfigInfoArray.Length);

            byte byData;

            if (idxChannel != m_iDiTotal)
            {
                byData = (byte)(((ComboItem)cmbxDiOperationMode.Items[idxOpMode]).GetCode());

                i = idxChannel;
                int iBitIndex = i * 2 + 1;
                m_byDiConfigInfoArray[iBitIndex] = byData;

                if (adamUDP.DigitalInput().SetDIChannelConfigInfo(m_byDiConfigInfoArray))
                {
                    Thread.Sleep(50);

                    if (bShowDone)
                    {
                        MessageBox.Show("Change operation mode done!", "Information");
                    }
                }
                else
                {
                    MessageBox.Show("Change operation mode failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    m_byDiConfigInfoArray = byTempConfigInfoArr;
                }
            }
            else
            {                
                bool bSetConfigDone = true;

                byData = (byte)(((ComboItem)cmbxDiOperationMode.Items[idxOpMode]).GetCode());

                FormPrompt Baron = new FormPrompt();
                Baron.label1.Text = "Set Operation Mode.....";
                Baron.Show();
                Baron.IncreaseBar(0);
                Baron.Update();

                for (i = 0; i < m_iDiTotal; i++)
                {
                    int iBitIndex = i * 2 + 1;
                    if (byData != m_byDiConfigInfoArray[iBitIndex])
                    {
                        m_byDiConfigInfoArray[iBitIndex] = byData;
                    }
                    // Each pass overwrites the result, so the reported outcome comes from the last
                    // write.
                    bSetConfigDone = adamUDP.DigitalInput().SetDIChannelConfigInfo(m_byDiConfigInfoArray);
                    Thread.Sleep(100);

                    Baron.IncreaseBar(Baron.progressBar1.Maximum * i / m_iDiTotal);
                    Baron.Update();
                }

                if (bSetConfigDone)
                {
                    Baron.IncreaseBar(100);
                    Baron.Update();
                    Baron.Close();
                    Baron = null;
                }
                else
                {
                    Baron.Close();
                    Baron = null;
                }

                if (bSetConfigDone)
                {
                    if (bShowDone)
                    {
                        MessageBox.Show("Change operation mode done!", "Information");
                    }
                    Thread.Sleep(500);
                    
                }
                else
                {
                    MessageBox.Show("Change operation mode failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    m_byDiConfigInfoArray = byTempConfigInfoArr;
                }
            }
        }

        /// <summary>
        /// Passes the channel index unchanged, so selecting "All" applies the mode to every
        /// channel.
        /// </summary>
        private void btnApplyDIConfig_Click(object sender, EventArgs e)
        {
            m_timer.Enabled = false;

            ApplyDiOperationModeSetting(cbxDiChannel.SelectedIndex, cmbxDiOperationMode.SelectedIndex, true);

            m_timer.Enabled = true;
        }

        private void btnApplyDIsetting_Click(object sender, EventArgs e)
        {
            m_timer.Enabled = false;
                       
            ApplyDiConfigSetting(cbxDiChannel.SelectedIndex, true);

            m_timer.Enabled = true;
        }

        /// <summary>
        /// Only rows that map to a real channel change the selection. Header clicks (row -1) are
        /// ignored.
        /// </summary>
        private void dgViewDiChannelInfo_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < cbxDiChannel.Items.Count &&
                e.RowIndex < m_iDiTotal &&
                e.RowIndex >= 0)
            {
                cbxDiChannel.SelectedIndex = e.RowIndex;
            }
        }

        private void chbxEnableDigitalFilter_CheckedChanged(object sender, EventArgs e)
        {
            numCntLow.Enabled = chbxEnableDigitalFilter.Checked;
            numCntHigh.Enabled = chbxEnableDigitalFilter.Checked;
        }
        /// <summary>
        /// A combo-box entry that pairs a display name, returned by ToString so the ComboBox shows
        /// it, with the numeric mode code that is compared with and written into the configuration
        /// bytes.
        /// </summary>
        protected class ComboItem
        {
            protected string m_Name;
            protected ushort m_Code;

            public ComboItem(string name, ushort code)
            {
                m_Name = name;
                m_Code = code;
            }

            public ushort GetCode()
            {
                return m_Code;
            }

            public override string ToString()
            {
                return m_Name;
            }
        }
    }
}
