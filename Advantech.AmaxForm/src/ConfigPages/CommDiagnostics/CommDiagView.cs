using Advantech.AmaxForm.Properties;
using Advantech.AmaxLib.Win;
using DeviceIoControlNetwork.Classes.PanelClasses;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;


namespace Advantech.AmaxForm.ConfigPages.CommDiagnostics
{
    [AdsTabIcon(ImageIndex = 14, TabPageToolTip = "CommDiag.My.Resources.Text.CommDiagnostics.CommDiagList_ToolTip")]
    [AdsTreeNode(FullPath = "CommDiag.My.Resources.Text.CommDiagnostics.Text", ImageIndex = 15, Key = "CommDiag.My.Resources.Text.CommDiagnostics.Name", ToolTipText = "CommDiag.My.Resources.Text.CommDiagnostics.ToolTipText")]
    public partial class CommDiagView : UserControl, ICommDiagView
    {
        /// <summary>
        /// Each click on the matching label lowers its counter. The counter is never reset, so a
        /// control shows its hidden button or group at most once per instance.
        /// </summary>
        private int m_remain_click_count_before_show_comm_data_table = 5;
        private int m_remain_click_count_before_show_ftp_enable = 5;
        public CommDiagView()
        {
            InitializeComponent();

            #region - Register Tips -

            ToolTip toolTip1 = new ToolTip();

            toolTip1.SetToolTip(this.pbxErrorThresholdHighTip, "When the total value of the communication error counter \r\n(RX Error counter/Invalid frame counter/Lost Link Counter) \r\nof port0/port1/port2 of the Ethercat SubDevice Controller exceeds\r\n the threadhold, a red light will be marked on the device list ");
            toolTip1.ToolTipIcon = ToolTipIcon.Info;
            toolTip1.ForeColor = System.Drawing.Color.Blue;
            toolTip1.BackColor = System.Drawing.Color.Gray;
            toolTip1.ShowAlways = true;
            // Int16.MaxValue is 32767 ms, so the tip stays up for about 32.7 seconds.
            toolTip1.AutoPopDelay = Int16.MaxValue;
            toolTip1.ToolTipTitle = "Information";

            ToolTip toolTip2 = new ToolTip();

            toolTip2.SetToolTip(this.pbxErrorThresholdLowTip, "When the total value of the communication error counter \r\n(RX Error counter/Invalid frame counter/Lost Link Counter) \r\nof port0/port1/port2 of the Ethercat SubDevice Controller exceeds\r\n the threadhold, a yellow light will be marked on the device list ");
            toolTip2.ToolTipIcon = ToolTipIcon.Info;
            toolTip2.ForeColor = System.Drawing.Color.Blue;
            toolTip2.BackColor = System.Drawing.Color.Gray;
            toolTip2.ShowAlways = true;
            toolTip2.AutoPopDelay = Int16.MaxValue;
            toolTip2.ToolTipTitle = "Information";

            #endregion
        }



        DataTable m_dataTableDiagnosisStatus = new DataTable();
        private void InitialDataTableRows(List<Object[]> initValue, Int32 rowCount)
        {
            // If initValue is empty, no rows are added at all. Later calls that index Rows then
            // find no rows to write into.
            if (initValue.Count == 0)
            {
                return;
            }

            Int32 rowFieldCount = initValue.Count;

            for (Int32 iRowIndex = 0; iRowIndex < rowCount; iRowIndex++)
            {
                DataRow r = this.m_dataTableDiagnosisStatus.NewRow();

                for (Int32 iRowFieldIndex = 0; iRowFieldIndex < rowFieldCount; iRowFieldIndex++)
                {
                    // initValue is column-major: entry k fills column k, and each array needs at
                    // least rowCount elements. For example, two arrays with rowCount 3 fill Addr
                    // and Desc of 3 rows, and device columns stay DBNull.
                    r[iRowFieldIndex] = initValue[iRowFieldIndex][iRowIndex];
                }

                this.m_dataTableDiagnosisStatus.Rows.Add(r);
            }
        }

        /// <summary>
        /// commStatusList holds one byte array per sub-device, indexed by communication item. Each
        /// array needs at least rowCount entries.
        /// </summary>
        public void UpdateCommStatusToDataTable(List<byte[]> commStatusList, List<int> skipItemList, int rowCount, int rowOffset)
        {
            var totalDevice = commStatusList.Count;//總共有幾個sub device

            //=================================
            // Data table 中的欄位內容：
            //col.0：通訊項目
            //col.1：通訊項目描述
            //col.2~：每個sub device的各項通訊計數值
            //--------------------------------
            int colOffset = 2;
            var skipPointer = 0;
            // Any exception ends the update with no error raised. Rows written before it keep
            // their new values.
            try
            {
                for (int i = 0; i < rowCount; i++)
                {//針對每一個通訊項目進行跑迴圈

                    //=== 判斷是否略過 ===
                    if (skipItemList.Contains(i) == true)
                    {//若為略過項目，則不進行資料table寫入
                        continue;
                    }

                    for (int j = 0; j < totalDevice; j++)
                    {//依次寫入第 0 ~ totalDevice 個 sub device的第 i 項通訊計數
                        // skipPointer counts only written items, so skipped items leave no gap in
                        // the table. With rowCount 4 and skip {1}, items 0, 2 and 3 land in rows
                        // rowOffset, rowOffset+1 and rowOffset+2.
                        this.m_dataTableDiagnosisStatus.Rows[rowOffset + skipPointer][colOffset + j] = commStatusList[j][i];
                    }

                    skipPointer++;
                }
            }
            catch (Exception)
            {

            }

        }

        private void btnGetDiagnosisStatus_Click(object sender, EventArgs e)
        {
            // With no handler attached the result is false, so no message is shown. Reset, below,
            // reports failure in that case.
            if (this.GetDiagnosisStatusEvent?.Invoke() ?? false)
            {
                MessageBox.Show("Get Communication Status Success.", "Communication Diagnostics", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
            }
        }

        private void btnResetCommStatus_Click(object sender, EventArgs e)
        {
            if (this.ResetCommStatusEvent?.Invoke() ?? false)
            {
                MessageBox.Show("Reset Communication Status Success.", "Communication Diagnostics", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
            }
            else
            {
                MessageBox.Show("Reset Communication Status Failed.", "Communication Diagnostics", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }

        private void btnTestCommStatus_Click(object sender, EventArgs e)
        {
            if (!(this.TestCommStatusEvent?.Invoke() ?? false))
            {
                MessageBox.Show("Get Communication Status Failed.", "Communication Diagnostics", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }

        public void ShowMessage(string msg, bool isError)
        {
            if (isError)
            {
                MessageBox.Show(msg, "Communication Diagnostics", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
            else
            {
                MessageBox.Show(msg, "Communication Diagnostics", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
            }

        }

        private void btnMarkCommStatus_Click(object sender, EventArgs e)
        {
            if (this.MarkCommStatusEvent?.Invoke() ?? false)
            {
                MessageBox.Show("Mark Communication Status Successfully.", "Communication Diagnostics", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
            }
        }


        private void InitCommStatusDataTable(int subDeviceCount)
        {
            String[] columnNames = { "Addr", "Desc" };
            System.Collections.ArrayList columnNamesList = new System.Collections.ArrayList();
            columnNamesList.AddRange(columnNames);
            for (int i = 0; i < subDeviceCount; i++)
            {
                columnNamesList.Add(string.Format("{0}", i));
            }


            for (int i = 0; i < columnNamesList.Count; i++)
            {
                if (i < columnNames.Length)
                {//前兩個欄位為字串類型
                    System.Data.DataColumn dc = new System.Data.DataColumn(columnNamesList[i].ToString(), typeof(string));
                    this.m_dataTableDiagnosisStatus.Columns.Add(dc);
                }
                else
                {//其餘欄位為整數類型
                    // Device columns are typed byte, so each counter is 0..255. One port's
                    // three-item sum is at most 765, and a device's three ports total at most
                    // 2295.
                    System.Data.DataColumn dc = new System.Data.DataColumn(columnNamesList[i].ToString(), typeof(byte));
                    this.m_dataTableDiagnosisStatus.Columns.Add(dc);
                }

            }
        }

        private void InitCommStatusDvg(ref DataGridView dvg, ref DataTable dataTable)
        {

            dvg.AllowUserToAddRows = false;
            dvg.EditMode = DataGridViewEditMode.EditOnEnter;
            dvg.RowHeadersVisible = false;

            // Columns must already exist before binding, so the grid generates one column per
            // table column. Only those columns get the width and sort settings below.
            dvg.DataSource = dataTable;

            foreach (DataGridViewColumn column in dvg.Columns)
            {
                // Sorting is disabled so displayed rows keep the table's row order.
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
                column.Width = 40;
            }

        }

        /// <summary>
        /// Call this once per instance. A second call adds columns with the same names, and
        /// DataTable rejects duplicate column names.
        /// </summary>
        public void InitCommDiagView(int subDeviceCount, List<Object[]> initValue, int rowCount)
        {
            this.InitCommStatusDataTable(subDeviceCount);
            InitCommStatusDvg(ref this.dgvCommStatus, ref this.m_dataTableDiagnosisStatus);
            this.InitialDataTableRows(initValue, rowCount);

            // Columns 0 and 1 (Addr, Desc) stay visible while device columns scroll horizontally.
            // This needs at least the two fixed columns, which InitCommStatusDataTable always
            // creates.
            FreezeBand(this.dgvCommStatus.Columns[0]);
            FreezeBand(this.dgvCommStatus.Columns[1]);
        }

        private static void FreezeBand(DataGridViewBand band)
        {
            band.Frozen = true;

            DataGridViewCellStyle style = new DataGridViewCellStyle();
            style.BackColor = System.Drawing.Color.WhiteSmoke;
            band.DefaultCellStyle = style;
        }

        private void lblCommStatusMark_Click(object sender, EventArgs e)
        {
            this.m_remain_click_count_before_show_comm_data_table--;
            if (this.m_remain_click_count_before_show_comm_data_table <= 0)
            {
                this.gpxCommStatus.Visible = true;
            }
        }


        public delegate bool EventHandler_TestCommStatus();
        public event EventHandler_TestCommStatus TestCommStatusEvent;

        public delegate bool EventHandler_MarkCommStatus();
        public event EventHandler_MarkCommStatus MarkCommStatusEvent;

        public delegate bool EventHandler_GetDiagnosisStatus();
        public event EventHandler_GetDiagnosisStatus GetDiagnosisStatusEvent;

        public delegate bool EventHandler_ResetCommStatus();
        public event EventHandler_ResetCommStatus ResetCommStatusEvent;


        public delegate void EventHandler_EnableFtp();
        public event EventHandler_EnableFtp EnableFtpEvent;


        #region - get EtherCat Port Error Sum List -

        /// <summary>
        /// 取得指定項目在 data table 中的列索引(找不到為 -1)
        /// </summary>
        /// <returns></returns>
        private int[] GetCommStatusItemsIndex(string[] items)
        {
            int[] itemsIndex = new int[items.Length];
            for (int i = 0; i < itemsIndex.Length; i++)
            {
                itemsIndex[i] = -1;
            }

            int itemCount = this.m_dataTableDiagnosisStatus.Rows.Count;
            for (int itemsIndexOfPointer = 0; itemsIndexOfPointer < items.Length; itemsIndexOfPointer++)
            {
                for (int i = 0; i < itemCount; i++)
                {
                    // The match is an exact, case-sensitive string compare on column 0. If several
                    // rows match, the last one wins. An item with no match keeps -1.
                    if (this.m_dataTableDiagnosisStatus.Rows[i][0].ToString() == items[itemsIndexOfPointer])
                    {
                        itemsIndex[itemsIndexOfPointer] = i;
                    }
                }

            }

            return itemsIndex;
        }

        #region - get specific communication status from data table -

        /// <summary>
        /// 取得 data table 中指定項目的數值加總
        /// </summary>
        /// <param name="column">欲比對的欄位索引值</param>
        /// <param name="portIndexList">row index list</param>
        /// <returns></returns>
        int GetSumOfSpecifiedIndexInDataTable(int column, int[] portIndexList)
        {
            var portsCount = portIndexList.Length;
            int resultSum = 0;
            for (int countOfPorts = 0; countOfPorts < portsCount; countOfPorts++)
            {
                // Rows marked -1 add nothing, so a missing item counts as zero. A matched cell
                // that still holds DBNull makes Convert.ToInt32 throw.
                if (portIndexList[countOfPorts] != -1)
                {
                    resultSum += Convert.ToInt32(this.m_dataTableDiagnosisStatus.Rows[portIndexList[countOfPorts]][column]);
                }
            }

            return resultSum;
        }

        /// <summary>
        /// 根據通訊項目在data table的索引取得通訊項目的加總數值
        /// </summary>
        /// <param name="indexOfSubDevice">指定行索引(開頭為第2行)</param>
        /// <param name="portsIndexList">指定port index list</param>
        /// <returns></returns>
        int[] GetCommStatusFromDataTable(int indexOfSubDevice, List<int[]> portsIndexList)
        {
            int colOffset = 2;
            int[] resultStatus = new int[portsIndexList.Count];
            for (int countOfCommStatus = 0; countOfCommStatus < portsIndexList.Count; countOfCommStatus++)
            {
                // Sub-device index 0 maps to table column 2, after Addr and Desc.
                resultStatus[countOfCommStatus] = GetSumOfSpecifiedIndexInDataTable(indexOfSubDevice + colOffset, portsIndexList[countOfCommStatus]);
            }

            return resultStatus;
        }

        /// <summary>
        /// 取得所有子設備各 port 的通訊錯誤加總(預設EtherCat通訊報錯為RX error/Invalid frame/Lost-link 錯誤)
        /// </summary>
        /// <returns></returns>
        public List<int[]> GetCommStatusErrorFromDataTableForAllSubDevice(int subDeviceCount)
        {
            string[] p0Items = new String[] { "0x300", "0x301", "0x310" };//"Port 0 RX error", "Invalid Frame", "Port 0 lost link counter"
            string[] p1Items = new String[] { "0x302", "0x303", "0x311" };// "Port 1 RX error", "Invalid Frame", "Port 1 lost link counter"
            string[] p2Items = new String[] { "0x304", "0x305", "0x312" };// "Port 2 RX error", "Invalid Frame", "Port 2 lost link counter"
            var itemIndex_p0 = GetCommStatusItemsIndex(p0Items);
            var itemIndex_p1 = GetCommStatusItemsIndex(p1Items);
            var itemIndex_p2 = GetCommStatusItemsIndex(p2Items);

            List<int[]> deviceDetail = new List<int[]>();
            List<int[]> portIndex = new List<int[]>();
            portIndex.Add(itemIndex_p0);
            portIndex.Add(itemIndex_p1);
            portIndex.Add(itemIndex_p2);
            for (int pointer = 0; pointer < subDeviceCount; pointer++)
            {
                // Result shape is [subDevice][port], with ports 0, 1 and 2. Each entry is the sum
                // of that port's three items.
                deviceDetail.Add(GetCommStatusFromDataTable(pointer, portIndex));
            }

            return deviceDetail;
        }



        #endregion

        #region - Update icon -

        /// <summary>
        /// 更新所有子設備的通訊狀況對應的device icon
        /// </summary>
        /// <param name="treeNode"></param>
        /// <param name="errorSum"></param>
        /// <param name="isCoupler"></param>
        /// <param name="isDisconnected"></param>
        public void UpdateIconByCommStatusErrorSum(TreeNode treeNode, int[] errorSum, bool isCoupler, bool isDisconnected)
        {
            int errorHighThreshold = 0;
            int errorMiddleThreshold = 0;

            // Non-numeric or empty text leaves the icon as it is.
            if (!int.TryParse(this.txbErrorHighLevel.Text, out errorHighThreshold)
                || !int.TryParse(this.txbErrorMiddleLevel.Text, out errorMiddleThreshold))
            {
                return;
            }

            
            // The three port sums are added and compared. Below middle is green, from middle up to
            // but not including high is yellow, and high or more is red. With the defaults 128 and
            // 255, a sum of 200 gives yellow and 255 gives red. If middle is not below high,
            // yellow never occurs.
            if (errorSum.Sum() < errorMiddleThreshold)//< 128
            {//<128 綠
                if (isCoupler)
                {
                    treeNode.ImageIndex = 73;
                }
                else
                {
                    treeNode.ImageIndex = 72;
                }
            }
            else if (errorSum.Sum() < errorHighThreshold)// between 128 and 255 黃
            {
                if (isCoupler)
                {
                    treeNode.ImageIndex = 63;
                }
                else
                {
                    treeNode.ImageIndex = 68;
                }
            }
            else
            {//>255   紅
                if (isCoupler)
                {
                    treeNode.ImageIndex = 64;
                }
                else
                {
                    treeNode.ImageIndex = 69;
                }
            }

            // This check runs last so a disconnected icon replaces whichever colour was chosen
            // above.
            if (isDisconnected)
            {
                if (isCoupler)
                {
                    treeNode.ImageIndex = 71;
                }
                else
                {
                    treeNode.ImageIndex = 70;
                }
            }
        }
        
        #endregion

        #endregion

        /// <summary>
        /// This shows the Enable FTP button on the fifth click of the "High:" label. It is placed
        /// inside the hidden status group, so it is only visible once that group is shown too.
        /// </summary>
        private void labelThresholdHigh_Click(object sender, EventArgs e)
        {
            this.m_remain_click_count_before_show_ftp_enable--;
            if (this.m_remain_click_count_before_show_ftp_enable <= 0)
            {
                this.btnEnableFtp.Visible = true;
            }
        }

        private void btnEnableFtp_Click(object sender, EventArgs e)
        {
            // Nothing happens if no handler is attached.
            this.EnableFtpEvent?.Invoke();
        }
    }

    }
