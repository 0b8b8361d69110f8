using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Advantech.Adam;

namespace Advantech.AdamForm
{
    /// <summary>
    /// Settings of one ADAM-6022 PID loop: every loop value is read from the module and shown in
    /// a grid; Apply writes the values the user changed. The owner's polling timer is paused while
    /// the dialog is open.
    /// </summary>
    public class FormAdam6022Set : Form
    {
        private readonly Timer m_timer;
        private readonly bool m_timerWasEnabled;
        private readonly AdamSocket m_adamModbus;
        private readonly PID_Loop m_loop;
        private readonly DataGridView dgvItems;

        public FormAdam6022Set(ref Timer timer, ref AdamSocket adamModbus, PID_Loop loop)
        {
            m_timer = timer;
            m_adamModbus = adamModbus;
            m_loop = loop;
            m_timerWasEnabled = timer != null && timer.Enabled;
            if (m_timer != null)
                m_timer.Enabled = false;

            Text = "PID " + loop + " Setting";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 460);
            dgvItems = new DataGridView
            {
                Location = new Point(12, 12),
                Size = new Size(336, 400),
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
            };
            dgvItems.Columns.Add("Item", "Item");
            dgvItems.Columns.Add("Value", "Value");
            dgvItems.Columns[0].ReadOnly = true;
            dgvItems.Columns[0].Width = 160;
            dgvItems.Columns[1].Width = 150;
            Button btnApply = new Button { Text = "Apply", Location = new Point(192, 424), Width = 75 };
            Button btnClose = new Button { Text = "Close", Location = new Point(273, 424), Width = 75, DialogResult = DialogResult.Cancel };
            btnApply.Click += btnApply_Click;
            Controls.AddRange(new Control[] { dgvItems, btnApply, btnClose });
            CancelButton = btnClose;
            FormClosed += (s, e) =>
            {
                if (m_timer != null)
                    m_timer.Enabled = m_timerWasEnabled;
            };
            RefreshItems();
        }

        private void RefreshItems()
        {
            dgvItems.Rows.Clear();
            if (!m_adamModbus.Pid().ModbusRefreshBuffer(m_loop))
            {
                MessageBox.Show("Read PID settings failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            foreach (PID_Addr item in Enum.GetValues(typeof(PID_Addr)))
            {
                int row = dgvItems.Rows.Add(item.ToString(), m_adamModbus.Pid().GetBufferFloat(m_loop, item).ToString(CultureInfo.InvariantCulture));
                dgvItems.Rows[row].Tag = item;
            }
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            dgvItems.EndEdit();
            m_adamModbus.Pid().ModbusRefreshBuffer(m_loop);
            foreach (DataGridViewRow row in dgvItems.Rows)
            {
                PID_Addr item = (PID_Addr)row.Tag;
                float value;
                if (!float.TryParse(Convert.ToString(row.Cells[1].Value), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                {
                    MessageBox.Show(item + ": invalid value!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                if (value != m_adamModbus.Pid().GetBufferFloat(m_loop, item) && !m_adamModbus.Pid().ModbusSetValue(m_loop, item, value))
                {
                    MessageBox.Show("Set " + item + " failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            RefreshItems();
        }
    }
}
