/*
 * Settings form for the ADAM-217PN module: it builds an AIO tab, an Overall tab and a Modbus
 * register list, then polls the device on a timer. Each tick calls RefreshData, which hands the
 * work to the selected tab's presenter or to RefreshModbusValue for the Modbus tab. Presenters
 * reach back into the form through events wired in InitTabBase, which pause polling, append status
 * text and show message boxes. The form shares the caller's status strip: item 0 shows the module
 * name, item 1 shows polling state and item 2 shows error text. Polling stops after more than five
 * failed ticks in a row.
 */
using Advantech.Adam;
using System;
using System.Collections;
using System.Windows.Forms;

namespace Advantech.AdamForm.Adam200.Adam217PN
{
    /// <summary>
    /// This form supports ADAM-217PN
    /// </summary>
    public partial class Form217pnSetting : Form
    {
        /// <summary>
        /// Status strip, sockets and tree come from the owning window, which keeps using them. This
        /// form only stores the references.
        /// </summary>
        StatusStrip m_statusBarMain;
        AdamSocket m_adamUDP;
        AdamSocket m_adamModbus;
        Adam200Type m_Adam200Type;

        private System.Windows.Forms.TreeView tcpTree;
        private ArrayList m_adamList;
        /// <summary>
        /// m_iScanCount counts successful ticks. m_iFailCount counts failed ticks in a row and is
        /// reset by any success or by a tab change.
        /// </summary>
        private int m_iIndex, m_iFailCount, m_iScanCount;
        private Int16 m_iHardwareType;


        /// <summary>
        /// Timeout settings from the caller. Only element 3 is read here, as the polling interval
        /// in milliseconds.
        /// </summary>
        int[] m_iTimeout;

        TabPageAioPres m_tabPageAioPres;
        TabPageOverallPres m_tabPageOverallPres;
        /// <summary>
        /// Number of AI rows and AO rows in the Modbus list. Rows 0 to m_aichannelTotal-1 are AI,
        /// and the AO rows follow them.
        /// </summary>
        int m_aichannelTotal;
        int m_aochannelTotal;

        public Form217pnSetting(ref StatusStrip statusBarMain, ref System.Windows.Forms.TreeView tree, int i_iIndex, ref ArrayList adamList, ref AdamSocket adamUDP, ref AdamSocket adamModbus, Adam200Type i_Adam200Type, int[] i_iTimeout, string i_szXmlContent)
        {
            // InitializeComponent must run before timer1 and the tab pages are used. The timer is
            // enabled last so that every presenter exists before the first tick.
            Cursor.Current = Cursors.WaitCursor;
            InitializeComponent();

            this.m_statusBarMain = statusBarMain;
            this.m_adamUDP = adamUDP;
            this.m_adamModbus = adamModbus;
            this.m_Adam200Type = i_Adam200Type;
            this.m_iTimeout = i_iTimeout;
            this.tcpTree = tree;
            this.m_adamList = adamList;
            // Reads the hardware type as a 16-bit value from the first two bytes of the selected
            // module's HardwareType array.
            this.m_iHardwareType = BitConverter.ToInt16(((AdamInformation)adamList[i_iIndex]).HardwareType, 0);

            this.timer1.Interval = m_iTimeout[3];

            m_statusBarMain.Items[0].Text = "ADAM-217PN:";

            this.InitTabPageAIO();
            this.InitTabPageOverall();
            this.InitTabPageModbus();

            this.timer1.Enabled = true;
        }

        private void InitTabPageAIO()
        {
            // The view and settings object are shared: the presenter drives the view, and the view
            // is docked into the AIO tab.
            SettingAIO settingAio = new SettingAIO();
            AdamModuleInfoData moduleInfoView = new AdamModuleInfoData(settingAio, AdamType.Adam200);
            this.m_tabPageAioPres = new TabPageAioPres(moduleInfoView, settingAio, m_adamUDP, m_adamModbus);
            this.InitTabBase(m_tabPageAioPres);
            this.tabPageAIO.Controls.Add(moduleInfoView);
            moduleInfoView.Dock = DockStyle.Fill;
        }

        private void InitTabPageOverall()
        {
            Overall overall = new Overall();
            this.m_tabPageOverallPres = new TabPageOverallPres(overall, m_adamModbus);
            this.InitTabBase(m_tabPageOverallPres);
            this.tabPageOverAll.Controls.Add(overall);
        }

        private void InitTabPageModbus()
        {
            // DoubleBuffered is protected on Control, so it is set through reflection. This
            // reduces flicker when list values are rewritten on every tick.
            typeof(Control).GetProperty("DoubleBuffered", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(this.listViewModbus, true, null);

            m_aichannelTotal = AnalogInput.GetChannelTotal(Adam200Type.Adam217);
            m_aochannelTotal = AnalogOutput.GetChannelTotal(Adam200Type.Adam217);
            int holdingAddr, i;

            // Builds one row per channel with "*" as a placeholder in both value columns.
            // RefreshModbusValue later writes to these rows by index, so the row order must match
            // the order of the values it reads.
            holdingAddr = 40001;
            for (i = 0; i < m_aichannelTotal; i++)
            {
                this.listViewModbus.Items.Add(new ListViewItem(holdingAddr.ToString("00000")));
                this.listViewModbus.Items[i].SubItems.Add("Raw");
                this.listViewModbus.Items[i].SubItems.Add("*");
                this.listViewModbus.Items[i].SubItems.Add("*");
                this.listViewModbus.Items[i].SubItems.Add(string.Format("AI Ch: {0}", i));
                this.listViewModbus.Items[i].SubItems.Add("AI");
                holdingAddr += 1;
            }

            // Starts the AO rows at the register address shown for Addr4xAoRawVal (40000 + 17).
            holdingAddr = 40017;
            for (i = m_aichannelTotal; i < m_aichannelTotal + m_aochannelTotal; i++)
            {
                this.listViewModbus.Items.Add(new ListViewItem(holdingAddr.ToString("00000")));
                this.listViewModbus.Items[i].SubItems.Add("Raw");
                this.listViewModbus.Items[i].SubItems.Add("*");
                this.listViewModbus.Items[i].SubItems.Add("*");
                this.listViewModbus.Items[i].SubItems.Add(string.Format("AO Ch: {0}", i - m_aochannelTotal));
                this.listViewModbus.Items[i].SubItems.Add("AO");
                holdingAddr += 1;
            }
        }

        private void SetTimerEnable(bool enable)
        {
            this.timer1.Enabled = enable;
        }

        private void AppendErrorMessage(string errMsg)
        {
            this.m_statusBarMain.Items[2].Text += errMsg;
        }

        /// <summary>
        /// isError picks the error icon, otherwise the asterisk icon. Presenters call this through
        /// their ShowErrorMessage event.
        /// </summary>
        private void ShowErrorMessage(bool isError, string title, string errMsg)
        {
            MessageBoxIcon icon;
            if (isError)
            {
                icon = MessageBoxIcon.Error;
            }
            else
            {
                icon = MessageBoxIcon.Asterisk;
            }

            MessageBox.Show(errMsg, title, MessageBoxButtons.OK, icon);
        }

        /// <summary>
        /// Connects a presenter's events to this form so the presenter can pause the timer and
        /// report errors without holding a reference to the form.
        /// </summary>
        private void InitTabBase(Common.TabPageBase tabPageBase)
        {
            tabPageBase.SetTimerEnable += new Common.EventHandler_SetTimerEnable(this.SetTimerEnable);
            tabPageBase.AppendErrorMessage += new Common.EventHandler_AppendErrorMessage(this.AppendErrorMessage);
            tabPageBase.ShowErrorMessage += new Common.EventHandler_ShowErrorMessage(this.ShowErrorMessage);
        }

        /// <summary>
        /// Clears status text and counters so the new tab starts with fresh counts. Presenters get
        /// a hook to reload their settings. The Modbus tab needs none because its rows are fixed.
        /// </summary>
        private void tabControlMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.m_statusBarMain.Items[1].BackColor = System.Drawing.Color.White;
            this.m_statusBarMain.Items[1].Text = "";
            this.m_statusBarMain.Items[2].Text = "";

            this.m_iScanCount = 0;
            this.m_iFailCount = 0;

            if (this.tabControlMain.TabPages[this.tabControlMain.SelectedIndex] == this.tabPageAIO)
            {
                if (m_tabPageAioPres != null)
                {
                    this.m_tabPageAioPres.TabSelectedIndexChanged();
                }
            }
            else if (this.tabControlMain.TabPages[this.tabControlMain.SelectedIndex] == this.tabPageOverAll)
            {
                if (m_tabPageOverallPres != null)
                {
                    this.m_tabPageOverallPres.TabSelectedIndexChanged();
                }
            }
        }

        /// <summary>
        /// Any exception from a presenter or a read counts as a failed poll, so the tick shows a
        /// failure instead of ending with an error.
        /// </summary>
        private bool RefreshData()
        {
            try
            {
                if (this.tabControlMain.TabPages[this.tabControlMain.SelectedIndex] == this.tabPageAIO)
                {
                    if (this.m_tabPageAioPres.RefreshData() == false)
                    {
                        return false;
                    }
                }
                else if (this.tabControlMain.TabPages[this.tabControlMain.SelectedIndex] == this.tabPageOverAll)
                {
                    if (this.m_tabPageOverallPres.RefreshData() == false)
                    {
                        return false;
                    }
                }
                else if (this.tabControlMain.TabPages[this.tabControlMain.SelectedIndex] == this.tabPageModbus)
                {
                    if (this.RefreshModbusValue() == false)
                    {
                        return false;
                    }
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the AI raw block and the AO raw block as two separate requests. The list is
        /// updated only when both succeed, so a half-failed poll leaves the previous values
        /// showing.
        /// </summary>
        private bool RefreshModbusValue()
        {
            int channelTotal = m_aichannelTotal + m_aochannelTotal;
            int[] modbusValues = new int[channelTotal];

            bool isSucceed = true;
            int[] aiValue;
            if (this.m_adamModbus.Modbus().ReadHoldingRegs(A217PnMbAddr.Addr4xAiRawVal, m_aichannelTotal, out aiValue))
            {
                for (int i = 0; i < this.m_aichannelTotal; i++)
                {
                    modbusValues[i] = aiValue[i];
                }
            }
            else
            {
                isSucceed = false;
            }

            int[] aoValue;
            if (this.m_adamModbus.Modbus().ReadHoldingRegs(A217PnMbAddr.Addr4xAoRawVal, m_aochannelTotal, out aoValue))
            {
                for (int i = 0; i < this.m_aochannelTotal; i++)
                {
                    modbusValues[this.m_aichannelTotal + i] = aoValue[i];
                }
            }
            else
            {
                isSucceed = false;
            }

            if (isSucceed)
            {
                this.listViewModbus.BeginUpdate();
                for (int i = 0; i < channelTotal; i++)
                {
                    // The decimal column treats the register as signed 16-bit, and the hex column
                    // shows its low 16 bits. Example: 65535 shows as -1 and FFFF.
                    this.listViewModbus.Items[i].SubItems[2].Text = ((short)modbusValues[i]).ToString();
                    this.listViewModbus.Items[i].SubItems[3].Text = (modbusValues[i] & 0xFFFF).ToString("X04");
                }
                this.listViewModbus.EndUpdate();
            }
            return isSucceed;
        }

        private void Form217pnSetting_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stops polling so no tick runs while the form closes.
            this.timer1.Enabled = false;
        }

        /// <summary>
        /// The button text stores the locate state. Example: for address 1 the command is
        /// "#01FQ1\r" to enable and "#01FQ0\r" to disable. The text changes only when the UDP
        /// transaction succeeds.
        /// </summary>
        private void btnEnableLocate_Click(object sender, EventArgs e)
        {
            string strCmd = "#" + m_adamUDP.Modbus().Address.ToString("X02") + "FQ";
            if (this.btnEnableLocate.Text == "Enable")
            {
                strCmd += "1\r";
                if (this.m_adamUDP.AdamTransaction(strCmd, out _))
                {
                    this.btnEnableLocate.Text = "Disable";
                }
                else
                {
                    MessageBox.Show("Locate module failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                strCmd += "0\r";
                if (this.m_adamUDP.AdamTransaction(strCmd, out _))
                {
                    this.btnEnableLocate.Text = "Enable";                  
                }
                else
                {
                    MessageBox.Show("Locate module failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            } 
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Resets the colours that a suspended poll may have set, then rebuilds the polling
            // text for this tick.
            this.m_statusBarMain.Items[1].ForeColor = System.Drawing.Color.Black;
            this.m_statusBarMain.Items[1].Text = "Polling (Interval=" + this.timer1.Interval.ToString() + "ms): ";
            if (this.RefreshData() == true)
            {
                this.m_iScanCount += 1;
                this.m_iFailCount = 0;
                this.m_statusBarMain.Items[1].BackColor = System.Drawing.Color.Lime;
                this.m_statusBarMain.Items[1].Text += this.m_iScanCount.ToString() + " times...";
            }
            else
            {
                this.m_iFailCount += 1;
                this.m_statusBarMain.Items[1].BackColor = System.Drawing.Color.Yellow;
                this.m_statusBarMain.Items[1].Text += this.m_iFailCount.ToString() + " failures...";
            }

            // The sixth failure in a row stops the timer. It stays stopped until something
            // re-enables it, such as a presenter's SetTimerEnable(true).
            if (this.m_iFailCount > 5)
            {
                this.timer1.Stop();
                this.m_statusBarMain.Items[1].BackColor = System.Drawing.Color.Red;
                this.m_statusBarMain.Items[1].ForeColor = System.Drawing.Color.White;
                this.m_statusBarMain.Items[1].Text += " polling suspended!!";
                MessageBox.Show("Failed more than 5 times! Please check the physical connection!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Forces a collection whenever the success count is a multiple of 50.
            if (this.m_iScanCount % 50 == 0)
            {
                GC.Collect();
            }
        }
    }
}
