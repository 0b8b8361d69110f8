/*
 * Hosts two grids, one for 0X coil items and one for 4X holding-register items; each row shows an
 * item name, its length and a four-digit start address. RefreshSetting fills both grids from the
 * presenter's list and strips the area prefix from each address. Apply validates each grid, pads
 * the addresses, rebuilds the prefixed addresses and raises ApplyModbusSetting with the list.
 * Refresh only raises TriggerRefreshSetting. Only the address cells can be edited, and their
 * editor accepts digits, newline and backspace only.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Advantech.AdamForm.AdamRestfulLib
{
    public partial class TabModbusView : UserControl, ITabModbuslView
    {
        public event EventHandler_TabModbus_ApplyModbusSetting ApplyModbusSetting;
        public event EventHandler_TabModbus_TriggerRefreshSetting TriggerRefreshSetting;

        /// <summary>
        /// Write-only; the presenter sets it from the session's account level.
        /// </summary>
        public bool ApplyModbusAddrEnabled
        {
            set
            {
                btnFlexibleAddrApply.Enabled = value;
            }
        }

        public TabModbusView()
        {
            InitializeComponent();

            InitModbusDataGridView(dataGridView0X);
            InitModbusDataGridView(dataGridView4X);
        }

        /// <summary>
        /// The rest of the class reads cells by index, not by column name. Index 0 holds the
        /// read-only item name, index 1 the read-only length, and index 2 the editable address.
        /// </summary>
        private void InitModbusDataGridView( DataGridView dataGridView )
        {
            DataGridViewTextBoxColumn colItemName = new DataGridViewTextBoxColumn();
            colItemName.HeaderText = "Item";
            colItemName.Name = "itemName";

            DataGridViewTextBoxColumn colAddress = new DataGridViewTextBoxColumn();
            colAddress.HeaderText = "Length";
            colAddress.Name = "address";

            DataGridViewTextBoxColumn colLength = new DataGridViewTextBoxColumn();
            colLength.HeaderText = "Base";
            colLength.Name = "length";

            dataGridView.Columns.Add(colItemName);
            dataGridView.Columns.Add(colAddress);
            dataGridView.Columns.Add(colLength);

            dataGridView.Columns[0].Width = 161;
            dataGridView.Columns[0].ReadOnly = true;
            dataGridView.Columns[0].DefaultCellStyle.BackColor = System.Drawing.Color.LightGray;
            dataGridView.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable;

            dataGridView.Columns[1].Width = 51;
            ((DataGridViewTextBoxColumn)dataGridView.Columns[1]).MaxInputLength = 4;
            dataGridView.Columns[1].SortMode = DataGridViewColumnSortMode.NotSortable;
            dataGridView.Columns[1].ReadOnly = true;
            dataGridView.Columns[1].DefaultCellStyle.BackColor = System.Drawing.Color.LightGray;

            // Column 2 is the only column left editable.
            dataGridView.Columns[2].Width = 51;
            dataGridView.Columns[2].SortMode = DataGridViewColumnSortMode.NotSortable;
        }

        /// <summary>
        /// The argument must be a List&lt;ModbusItem&gt;; any other type throws on the cast.
        /// </summary>
        public void RefreshSetting(object modbusItemList)
        {
            List<ModbusItem> list = (List<ModbusItem>)modbusItemList;

            dataGridView0X.SuspendLayout();
            dataGridView4X.SuspendLayout();

            dataGridView0X.Rows.Clear();
            dataGridView4X.Rows.Clear();

            foreach( ModbusItem item in list)
            {
                // Names starting with "0x_" go to the coil grid and all others go to the register
                // grid. Replace removes every case-sensitive occurrence of the prefix, so "0x0012"
                // shows as "0012".
                if(item.ItemName.StartsWith("0x_") == true)
                    dataGridView0X.Rows.Add(new object[] { item.ItemName, item.Length, item.Address.Replace("0x", "") } );
                else
                    dataGridView4X.Rows.Add(new object[] { item.ItemName, item.Length, item.Address.Replace("4x", "") } );
            }

            dataGridView0X.ResumeLayout();
            dataGridView4X.ResumeLayout();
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

        /// <summary>
        /// Nothing happens when no handler is attached; the handler's return value is ignored.
        /// </summary>
        private void btnFlexibleAddrRefresh_Click(object sender, EventArgs e)
        {
            if (TriggerRefreshSetting != null)
                TriggerRefreshSetting();
        }

        /// <summary>
        /// Shows a message and returns false at the first problem found. An address may not be
        /// empty, repeated, 0 or 9999, and sorted address ranges may not overlap. A non-numeric
        /// length or address makes int.Parse throw, and a null cell makes ToString throw.
        /// </summary>
        private bool VerifyDgViewModbusAddressSetting(DataGridView dgView)
        {
            bool bRet = true;
            Dictionary<int, string> dicAddr = new Dictionary<int, string>();
            Dictionary<int, int> dicLen = new Dictionary<int, int>();

            for (int i = 0; i < dgView.Rows.Count; i++)
            {
                string strName = dgView.Rows[i].Cells[0].Value.ToString();
                int iLen = int.Parse(dgView.Rows[i].Cells[1].Value.ToString());
                if (dgView.Rows[i].Cells[2].Value.ToString().Trim() == string.Empty)
                {
                    MessageBox.Show(strName + " : Invalid modbus address setting !");
                    bRet = false;
                    break;
                }
                string strAddr = dgView.Rows[i].Cells[2].Value.ToString();
                int iAddr = int.Parse(dgView.Rows[i].Cells[2].Value.ToString());

                if (dicAddr.ContainsKey(iAddr))
                {
                    MessageBox.Show(strName + " : Invalid modbus address setting !");
                    bRet = false;
                    break;
                }
                dicAddr.Add(iAddr, strName);

                if (dicLen.ContainsKey(iAddr))
                {
                    MessageBox.Show(strName + " : Invalid modbus address setting !");
                    bRet = false;
                    break;
                }
                dicLen.Add(iAddr, iLen);

                if ((iAddr == 0) || (iAddr == 9999))
                {
                    MessageBox.Show(strName + " : Invalid modbus address setting !");
                    bRet = false;
                    break;
                }

                // A short address is written back zero-padded, so "12" becomes "0012". Only rows
                // checked before a failure get padded, and GetModbusItemList later reads the
                // padded value.
                if (strAddr.Length < 4)
                    dgView.Rows[i].Cells[2].Value = strAddr.PadLeft(4, '0');
            }

            // After sorting, each address must be at least the previous address plus that item's
            // length. For example, with address 10 and length 4, a next address of 13 fails
            // because 13 < 14, while 14 passes.
            var modAddrKey = new List<int>(dicLen.Keys);
            modAddrKey.Sort();

            for (int i = 1; i < modAddrKey.Count; i++)
            {
                int preIdx = modAddrKey[i - 1];
                int preLen = int.Parse(dicLen[modAddrKey[i - 1]].ToString());

                if (modAddrKey[i] < preIdx + preLen)
                {
                    MessageBox.Show(dicAddr[modAddrKey[i]].ToString() + " : Invalid modbus address setting !");
                    bRet = false;
                    break;
                }
            }

            return bRet;
        }

        /// <summary>
        /// Reads the coil grid first, then the register grid, and prefixes each address with "0x"
        /// or "4x", so "0012" in the coil grid becomes "0x0012". Any exception stops reading, and
        /// the list keeps the rows added so far.
        /// </summary>
        private void GetModbusItemList( ref List<ModbusItem> list)
        {
            try
            {
                // 0x
                foreach (DataGridViewRow row in dataGridView0X.Rows)
                {
                    ModbusItem newItem = new ModbusItem()
                    {
                        ItemName = row.Cells[0].Value.ToString(),
                        Length = Convert.ToInt32(row.Cells[1].Value),
                        Address = string.Format("0x{0}", row.Cells[2].Value)
                    };

                    list.Add(newItem);
                }

                // 4x
                foreach (DataGridViewRow row in dataGridView4X.Rows)
                {
                    ModbusItem newItem = new ModbusItem()
                    {
                        ItemName = row.Cells[0].Value.ToString(),
                        Length = Convert.ToInt32(row.Cells[1].Value),
                        Address = string.Format("4x{0}", row.Cells[2].Value)
                    };

                    list.Add(newItem);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Nothing is validated or sent when no handler is attached, and an empty grid skips
        /// validation. Both grids are validated before the list is built, so the padding written
        /// during validation ends up in the sent addresses.
        /// </summary>
        private void btnFlexibleAddrApply_Click(object sender, EventArgs e)
        {
            if (ApplyModbusSetting != null)
            {
                if (dataGridView0X.RowCount > 0)
                    if (VerifyDgViewModbusAddressSetting(dataGridView0X) == false)
                        return;

                if (dataGridView4X.RowCount > 0)
                    if (VerifyDgViewModbusAddressSetting(dataGridView4X) == false)
                        return;

                List<ModbusItem> list = new List<ModbusItem>();
                GetModbusItemList( ref list);

                if (ApplyModbusSetting != null)
                    ApplyModbusSetting(list);
            }
        }

        /// <summary>
        /// The digit filter is attached only while the address column, index 2, is being edited.
        /// </summary>
        private void dataGridView0X_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (dataGridView0X.CurrentCell.ColumnIndex == 2)
            {
                dataGridView0X.EditingControl.KeyPress += new KeyPressEventHandler(EditingControl_KeyPress);
            }
        }

        /// <summary>
        /// Marking a key as handled drops it. Only digits, '\n' and backspace get through, which
        /// keeps typed addresses numeric for int.Parse during validation.
        /// </summary>
        private void EditingControl_KeyPress(object sender, KeyPressEventArgs e)
        {
            if ((!((e.KeyChar >= '0' && e.KeyChar <= '9') ||
                    (e.KeyChar == '\n') || (e.KeyChar == '\b'))))
            {
                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }
        }

        private void dataGridView4X_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if(dataGridView4X.CurrentCell.ColumnIndex == 2)
            {
                dataGridView4X.EditingControl.KeyPress += new KeyPressEventHandler(EditingControl_KeyPress);
            }
        }
    }
}
