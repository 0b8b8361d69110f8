/*
 * Windows Forms view for per-group fail-safe value settings, driven entirely by its caller through
 * internal methods and events. The caller fills the group combo with InitView and pushes grid rows
 * and the topology status text. Choosing a group raises GroupIndexChanged, and the two topology
 * buttons raise UpdateTopology and ShowDevicesRecord with the selected group ID. A row's Config
 * button raises FsvSettingButtonClicked with that row's subdevice ID and index. The State column
 * shows "Modified" per row until the caller clears it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Advantech.Adam;
using ErrorCode = Advantech.Adam.AdamTcpGv.ErrorCode;

namespace Advantech.AmaxForm.ConfigPages.TcpWatchDogFsv
{
    /// <summary>
    /// One grid row: the name and description are displayed, and subDeviceId is stored in the row's
    /// Tag so a Config click can report it.
    /// </summary>
    internal class FsvSupportInfo
    {
        public string moduleName { get; set; }
        public string moduleDesc { get; set; }
        public int subDeviceId { get; set; }
    }

    public partial class TcpWatchDogFsvView : Form
    {
        /// <summary>
        /// subDeviceId is read from the clicked row's Tag; rowIndex lets the caller later mark that
        /// same row through UpdateDataGridRowState.
        /// </summary>
        public struct FsvSettingClickedEventArgs
        {
            public int subDeviceId;
            public int rowIndex;
        }
        /// <summary>
        /// These names serve as both headers and lookup keys: the click handler compares against
        /// the FSV setting name and the state methods find cells by the padded state name, so a
        /// renamed constant changes both.
        /// </summary>
        private const string ColumnNameModuleName = "Module Name";
        private const string ColumnNameDescription = "Description";
        private const string ColumnNameFsvSetting = "FSV setting";
        private const string ColumnNameFsvSettingState = "   State   ";

        public object GroupTopologyStatus { get; internal set; }

        public event EventHandler<int> GroupIndexChanged;
        public event EventHandler<FsvSettingClickedEventArgs> FsvSettingButtonClicked;
        public event EventHandler<int> UpdateTopology;
        public event EventHandler<int> ShowDevicesRecord;

        public TcpWatchDogFsvView()
        {
            InitializeComponent();
            StartPosition = FormStartPosition.CenterScreen;

            // Explains the topology status on the info icon; ShowAlways lets the tip appear even
            // when the form is not active.
            ToolTip toolTip1 = new ToolTip();
            toolTip1.SetToolTip(pbTopologyStatusInfo, "If the current typology doesn't match the saved one, the fail-safe value will not work.\r\nPlease click the \"Check Topology\" button to view the saved list,\r\nor click the \"Update Topology\" button to overwrite the saved topology.");
            toolTip1.ToolTipIcon = ToolTipIcon.Info;
            toolTip1.ForeColor = Color.Blue;
            toolTip1.BackColor = Color.Gray;
            toolTip1.ShowAlways = true;
            toolTip1.AutoPopDelay = 32767;
            toolTip1.ToolTipTitle = "Information";
        }

        /// <summary>
        /// Columns are built before any rows arrive. Selecting index 0 raises SelectedIndexChanged
        /// and so GroupIndexChanged for the first group, so handlers must be attached before this
        /// call; an empty list selects nothing and raises no event.
        /// </summary>
        internal void InitView(List<int> groupIdList)
        {
            InitDgvFsvSupportInfoColumns();
            cboGroupId.Items.AddRange(groupIdList.Select(x => (object)x).ToArray());
            if (cboGroupId.Items.Count > 0)
            {
                cboGroupId.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Besides building the columns, this subscribes the CellClick handler, so it runs once per
        /// view through InitView.
        /// </summary>
        void InitDgvFsvSupportInfoColumns()
        {
            dgvFsvSupportInfo.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
            dgvFsvSupportInfo.AllowUserToResizeRows = false; //禁止改變dataoprdview的列寛
            dgvFsvSupportInfo.AllowUserToOrderColumns = false; //禁止改變dataoprdview的列順序
            dgvFsvSupportInfo.RowHeadersVisible = false; //隱藏最左邊的空白列
            dgvFsvSupportInfo.ReadOnly = true;
            // Before the columns: Mono sizes each added column over the blank new row, which has
            // no cell for it yet, and throws.
            dgvFsvSupportInfo.AllowUserToAddRows = false;  //隱藏最後一個空白列
            dgvFsvSupportInfo.Columns.Clear();

            var ColumnModuleName = new DataGridViewTextBoxColumn();
            var ColumnDescription = new DataGridViewTextBoxColumn();
            var ColumnFsvSetting = new DataGridViewButtonColumn();
            var ColumnFsvSettingState = new DataGridViewTextBoxColumn();
            ColumnModuleName.Name = ColumnNameModuleName;
            ColumnModuleName.Width = 100;
            ColumnDescription.Name = ColumnNameDescription;
            ColumnDescription.Width = 300;
            ColumnFsvSetting.Name = ColumnNameFsvSetting;
            ColumnFsvSetting.Width = 100;
            ColumnFsvSettingState.Name = ColumnNameFsvSettingState;
            ColumnFsvSettingState.Width = 100;
            dgvFsvSupportInfo.Columns.Add(ColumnModuleName);
            dgvFsvSupportInfo.Columns.Add(ColumnDescription);
            dgvFsvSupportInfo.Columns.Add(ColumnFsvSetting);
            dgvFsvSupportInfo.Columns.Add(ColumnFsvSettingState);
            dgvFsvSupportInfo.AllowUserToResizeColumns = true;
            dgvFsvSupportInfo.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            foreach (DataGridViewColumn column in dgvFsvSupportInfo.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable; //禁用列排序
            }

            dgvFsvSupportInfo.CellClick += dgvFsvSupportInfo_CellClick;
        }

        /// <summary>
        /// Header clicks arrive with RowIndex -1 and are ignored; the Tag cast relies on rows being
        /// added through UpdateFsvSupportInfo, which stores an int there.
        /// </summary>
        private void dgvFsvSupportInfo_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (dgvFsvSupportInfo.Columns[e.ColumnIndex].Name == ColumnNameFsvSetting && e.RowIndex >= 0)
            {
                var tmpArgs = new FsvSettingClickedEventArgs();
                tmpArgs.subDeviceId = (int)dgvFsvSupportInfo.Rows[e.RowIndex].Tag;
                tmpArgs.rowIndex = e.RowIndex;
                FsvSettingButtonClicked?.Invoke(this, tmpArgs);
            }
        }

        public void ShowMessage(bool isError, string message)
        {
            if (isError)
            {
                MessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                MessageBox.Show(message, "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        internal void UpdateTopologyStatus(string status)
        {
            txtTopologyStatus.Text = status;
        }

        /// <summary>
        /// Replaces every row; each new row gets "Config" as its button text and no State value, so
        /// earlier "Modified" marks disappear on refresh.
        /// </summary>
        internal void UpdateFsvSupportInfo(List<FsvSupportInfo> fsvSupportInfoList)
        {
            dgvFsvSupportInfo.Rows.Clear();
            foreach (var fsvSupportInfo in fsvSupportInfoList)
            {
                dgvFsvSupportInfo.Rows.Add(fsvSupportInfo.moduleName, fsvSupportInfo.moduleDesc, "Config");
                dgvFsvSupportInfo.Rows[dgvFsvSupportInfo.Rows.Count - 1].Tag = fsvSupportInfo.subDeviceId;
            }
        }

        /// <summary>
        /// Items were added as boxed ints, so ToString followed by TryParse recovers the group ID;
        /// an item that does not parse raises no event.
        /// </summary>
        private void cboGroupId_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index;
            if (int.TryParse(cboGroupId.SelectedItem.ToString(), out index))
            {
                GroupIndexChanged?.Invoke(this, index);
            }
        }

        private void btnFlexApply_Click(object sender, EventArgs e)
        {
            // Both topology buttons send the selected group ID, converted back from the item's
            // text.
            UpdateTopology?.Invoke(this, System.Convert.ToInt32(cboGroupId.SelectedItem.ToString()));
        }

        private void btnShowDevicesRecord_Click(object sender, EventArgs e)
        {
            ShowDevicesRecord?.Invoke(this, System.Convert.ToInt32(cboGroupId.SelectedItem.ToString()));
        }

        internal int GetSelectedGroupId()
        {
            // Reads the item through SelectedIndex; Convert.ToInt32 returns the boxed int that
            // InitView stored.
            return System.Convert.ToInt32(cboGroupId.Items[cboGroupId.SelectedIndex]);
        }

        /// <summary>
        /// rowIndex is the index reported in FsvSettingButtonClicked, and the cell is found by the
        /// padded state column name.
        /// </summary>
        internal void UpdateDataGridRowState(int rowIndex, bool isModified)
        {
            if (isModified)
            {
                dgvFsvSupportInfo.Rows[rowIndex].Cells[ColumnNameFsvSettingState].Value = "Modified";
            }
            else
            {
                dgvFsvSupportInfo.Rows[rowIndex].Cells[ColumnNameFsvSettingState].Value = "";
            }
        }

        internal void ResetFsvModificationState()
        {
            foreach (DataGridViewRow row in dgvFsvSupportInfo.Rows)
            {
                row.Cells[ColumnNameFsvSettingState].Value = "";
            }
        }
    }
}
