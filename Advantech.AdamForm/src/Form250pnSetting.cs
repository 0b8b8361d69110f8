/*
 * Hosts the ADAM-250PN setting screen with three tabs: digital I/O, overall settings and a
 * read-only Modbus coil table. The constructor builds the controls, wires the two presenter tabs
 * to this form's timer and status bar, then starts timer1. Each tick calls RefreshData, which
 * refreshes only the selected tab and reports success or failure. The tick handler counts
 * successes and consecutive failures in the status bar, and it suspends polling after too many
 * failures. Switching tabs resets both counters, and the Locate button toggles a locate mode on
 * the module over the UDP socket.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.AdamForm.Adam200;
using Advantech.AdamForm.Adam200.Adam250PN;
using Advantech.AdamForm.Adam200.Common;

namespace Advantech.AdamForm
{
	public class Form250pnSetting : Form
	{
		private StatusStrip m_statusBarMain;
		private AdamSocket adamUDP;
		private AdamSocket m_adamModbus;
		private Adam200Type m_Adam200Type;
        int[] m_iTimeout;
        int m_iIndex, m_iFailCount, m_iScanCount;
        TreeView tcpTree;
		ArrayList m_adamList;
		short m_iHardwareType;

		private TabPageDioPres m_tabPageDoPres;
		private TabPageOverallPres m_tabPageOverallPres;

		private System.ComponentModel.IContainer components;
		private int m_channelTotal;

		private System.Windows.Forms.Timer timer1;
		public System.Windows.Forms.ImageList imgListTpg;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
		private System.Windows.Forms.Panel panelLocateFunction;
		private System.Windows.Forms.Label label68;
		private System.Windows.Forms.Button btnEnableLocate;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.TabControl tabControlMain;
		private System.Windows.Forms.TabPage tabPageDo;
		private System.Windows.Forms.TabPage tabPageOverAll;
		private System.Windows.Forms.TabPage tabPageModbus;
		private System.Windows.Forms.ListView listViewModbus;
		private System.Windows.Forms.ColumnHeader columnHeaderLocation;
		private System.Windows.Forms.ColumnHeader columnHeaderType;
		private System.Windows.Forms.ColumnHeader columnHeaderValDec;
		private System.Windows.Forms.ColumnHeader columnHeaderDescription;
		private System.Windows.Forms.ColumnHeader ColumnHeaderMode;

		#region Init
		public Form250pnSetting(ref StatusStrip statusBarMain, ref TreeView tree, int i_iIndex, ref ArrayList adamList, ref AdamSocket adamUDP, ref AdamSocket adamModbus, Adam200Type i_Adam200Type, int[] i_iTimeout, string i_szXmlContent)
		{
			Cursor.Current = Cursors.WaitCursor;

			InitializeComponent();

			m_statusBarMain = statusBarMain;
			this.adamUDP = adamUDP;
			m_adamModbus = adamModbus;
			m_Adam200Type = i_Adam200Type;
            m_iTimeout = i_iTimeout;
            tcpTree = tree;
            m_adamList = adamList;
            // The element at i_iIndex must be an AdamInformation; otherwise the `as` cast yields
            // null and this line throws. Its first two HardwareType bytes are read in machine byte
            // order.
            m_iHardwareType = (BitConverter.ToInt16((adamList[i_iIndex] as AdamInformation).HardwareType, 0));
			// i_iTimeout needs at least four entries, because entry 3 is the polling interval in
			// milliseconds.
			timer1.Interval = m_iTimeout[3];
			m_statusBarMain.Items[0].Text = "ADAM-250PN:";

			// Both presenters must exist before the timer is enabled below, because each tick
			// dereferences the one for the selected tab.
			InitTabPageDIO();
			InitTabPageOverall();
			InitTabPageModbus();

			timer1.Enabled = true;
		}

        /// <summary>
        /// Builds one row per DI channel, then one per DO channel, and RefreshModbusValue relies on
        /// that row order. With 8 channels, DI 0–7 sit at 00001–00008 and DO 0–7 at 00017–00024.
        /// </summary>
        private void InitTabPageModbus()
        {
            // DoubleBuffered is protected on Control, so it is set through reflection to reduce
            // flicker when values are rewritten on every poll.
            typeof(Control).GetProperty("DoubleBuffered", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(listViewModbus, true, null);
			m_channelTotal = DigitalOutput.GetChannelTotal(Adam200Type.Adam250PN);

			int nowAddress = 1;
			int nowIndex;
			for (nowIndex = 0; nowIndex < m_channelTotal; nowIndex++)
            {
				listViewModbus.Items.Add(new ListViewItem(nowAddress.ToString("00000")));
				listViewModbus.Items[nowIndex].SubItems.Add("Bit");
				// Sub-item 2 is the value column; it holds "*" until the first successful poll
				// writes 0 or 1.
				listViewModbus.Items[nowIndex].SubItems.Add("*");
				listViewModbus.Items[nowIndex].SubItems.Add(string.Format("DI {0}", nowIndex));
				listViewModbus.Items[nowIndex].SubItems.Add("DI");
				nowAddress++;
			}
            // The DO start address is fixed at 17 whatever the channel count, and it must match
            // startAddressDO in RefreshModbusValue.
            nowAddress = 17;
			for (nowIndex = m_channelTotal; nowIndex < m_channelTotal*2; nowIndex++)
            {
				listViewModbus.Items.Add(new ListViewItem(nowAddress.ToString("00000")));
				listViewModbus.Items[nowIndex].SubItems.Add("Bit");
				listViewModbus.Items[nowIndex].SubItems.Add("*");
				listViewModbus.Items[nowIndex].SubItems.Add(string.Format("DO {0}", nowIndex-m_channelTotal));
				listViewModbus.Items[nowIndex].SubItems.Add("DO");
				nowAddress++;
			}
        }

        /// <summary>
        /// Resets the scan and failure counters and the status text so counts restart for the new
        /// tab, then lets that tab's presenter react.
        /// </summary>
        private void tabControlMain_SelectedIndexChanged(object sender, EventArgs e)
		{
			m_statusBarMain.Items[1].BackColor = Color.White;
			m_statusBarMain.Items[1].Text = "";
			m_statusBarMain.Items[2].Text = "";
			m_iScanCount = 0;
			m_iFailCount = 0;

            if (tabControlMain.TabPages[tabControlMain.SelectedIndex] == tabPageDo)
            {
				if (m_tabPageDoPres != null)
				{
					m_tabPageDoPres.TabSelectedIndexChanged();
				}
            }
            else if (tabControlMain.TabPages[tabControlMain.SelectedIndex] == tabPageOverAll)
            {
				if (m_tabPageOverallPres != null)
				{
					m_tabPageOverallPres.TabSelectedIndexChanged();
				}
            }
		}

		private void InitTabPageOverall()
		{
			Overall overall = new Overall();

			m_tabPageOverallPres = new TabPageOverallPres(overall, m_adamModbus);
			InitTabBase(m_tabPageOverallPres);

			this.tabPageOverAll.Controls.Add(overall);
		}

		private void InitTabPageDIO()
		{
			SettingDIO dio = new SettingDIO();
            AdamModuleInfoData setting = new AdamModuleInfoData(dio, AdamType.Adam200);

            m_tabPageDoPres = new TabPageDioPres(setting, dio, m_adamModbus);
			InitTabBase(m_tabPageDoPres);

			this.tabPageDo.Controls.Add(setting);
		}
		#endregion

		#region Events
		/// <summary>
		/// Stops polling so that no tick runs while the form is closing.
		/// </summary>
		private void Form250pnSetting_FormClosing(object sender, FormClosingEventArgs e)
		{
			this.timer1.Enabled = false;
		}
		// Polling
		private void timer1_Tick(object sender, EventArgs e)
		{
			m_statusBarMain.Items[1].ForeColor = Color.Black;
			m_statusBarMain.Items[1].Text = "Polling (Interval=" + this.timer1.Interval.ToString() + "ms): ";

			if (RefreshData())
			{
				m_iScanCount++;
				m_iFailCount = 0;
				m_statusBarMain.Items[1].BackColor = Color.Lime;
				m_statusBarMain.Items[1].Text += m_iScanCount.ToString() + " times...";
			}
			else
			{
				m_iFailCount++;
				m_statusBarMain.Items[1].BackColor = Color.Yellow;
				m_statusBarMain.Items[1].Text += m_iFailCount.ToString() + " failures...";
			}
			// A success resets m_iFailCount to 0, so only six failures in a row reach this branch.
			// The timer is stopped before the modal box because a WinForms timer keeps ticking
			// while a MessageBox pumps messages.
			if(m_iFailCount > 5)
			{
				timer1.Stop();
				m_statusBarMain.Items[1].BackColor = Color.Red;
				m_statusBarMain.Items[1].ForeColor = Color.White;
				m_statusBarMain.Items[1].Text += " polling suspended!!";
				MessageBox.Show("Failed more than 5 times! Please check the physical connection!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			// For prevent the memory leaks
			if (m_iScanCount % 50 == 0)
			{
				// Runs whenever m_iScanCount is a multiple of 50, including 0. It therefore also
				// runs on every failed tick while the count stays at 0 or at 50.
				System.GC.Collect();
			}
		}
		/// <summary>
		/// Any exception from a presenter or a Modbus read counts as a failed poll. A selected tab
		/// that matches none of the three branches counts as a success.
		/// </summary>
		private bool RefreshData()
        {
            try
            {
                if (tabControlMain.TabPages[tabControlMain.SelectedIndex] == tabPageDo)
                {
                    if (!m_tabPageDoPres.RefreshData())
						return false;
                }
                else if (tabControlMain.TabPages[tabControlMain.SelectedIndex] == tabPageOverAll)
                {
                    if (!m_tabPageOverallPres.RefreshData())
						return false;
                }
                else if (tabControlMain.TabPages[tabControlMain.SelectedIndex] == tabPageModbus)
                {
                    if (!RefreshModbusValue())
						return false;
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the DI coils starting at address 1 and the DO coils starting at 17, and packs them
        /// into one array, DI first. For 8 channels, DO 3 lands at states[11], which is row 11 of
        /// the list. The second read is skipped when the first fails, and the list is updated only
        /// when both reads succeed.
        /// </summary>
        private bool RefreshModbusValue()
        {
			int startAddressDI = 1;
			int startAddressDO = 17;
			int total_di = m_channelTotal;
			int total_do = m_channelTotal;
			int total_all = total_di+total_do;
			bool[] di, doState, states;
			bool bRet = true;
			states = new bool[total_all];
			if(total_di > 0){
				// The assignment inside the condition stores the read result in bRet, which gates
				// the DO read and the list update.
				if(bRet = m_adamModbus.Modbus().ReadCoilStatus(startAddressDI, total_di, out di)){
					Array.Copy(di, 0, states, 0, total_di);
				}
			}
			if (bRet && total_do > 0)
			{
				if(bRet = m_adamModbus.Modbus().ReadCoilStatus(startAddressDO, total_do, out doState)){
					Array.Copy(doState, 0, states, total_di, total_do);
				}
			}
			if (bRet)
			{
				// BeginUpdate/EndUpdate batch the value changes into a single redraw.
				listViewModbus.BeginUpdate();
				int nowIndex;
				for (nowIndex = 0; nowIndex < total_all;nowIndex ++)
				{
					if (states[nowIndex]){
						listViewModbus.Items[nowIndex].SubItems[2].Text = "1";
					}else{
						listViewModbus.Items[nowIndex].SubItems[2].Text = "0";
					}
				}
				listViewModbus.EndUpdate();
			}
			return bRet;
		}
		#endregion

		#region Common

		/// <summary>
		/// Subscribes this form's handlers so that a presenter can pause or resume polling, append
		/// text to the status bar and show message boxes.
		/// </summary>
		private void InitTabBase(TabPageBase tabPageBase)
		{
			tabPageBase.SetTimerEnable += new EventHandler_SetTimerEnable(SetTimerEnable);
			tabPageBase.AppendErrorMessage += new EventHandler_AppendErrorMessage(AppendErrorMessage);
			tabPageBase.ShowErrorMessage += new EventHandler_ShowErrorMessage(ShowErrorMessage);
		}
		private void SetTimerEnable(bool enable)
		{
			timer1.Enabled = enable;
		}

		#endregion

		#region Locale

        private void btnEnableLocate_Click(object sender, EventArgs e)
        {
			// The module address is formatted as at least two uppercase hex digits. Address 1
			// gives "01", so enabling sends "#01FQ1\r".
			string addr = ((AdamBase)adamUDP.Modbus()).Address.ToString("X02");
			string buf;
			string strCmd = "#" + addr + "FQ";

			// The button caption doubles as the locate state. It flips only after a successful
			// transaction, so a failure leaves the caption as it was.
			if (btnEnableLocate.Text == "Enable")
			{
				strCmd += "1\r";
				if (adamUDP.AdamTransaction(strCmd, out buf) == false)
				{
					MessageBox.Show("Locate module failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				else
				{
					btnEnableLocate.Text = "Disable";
				}
			}
			else
			{
				strCmd += "0\r";
				if (adamUDP.AdamTransaction(strCmd, out buf) == false)
				{
					MessageBox.Show("Locate module failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				else
				{
					btnEnableLocate.Text = "Enable";
				}
			}
        }
        #endregion

        #region ErrorMessage
        /// <summary>
        /// Text is appended without a separator and is cleared only when the tab changes.
        /// </summary>
        private void AppendErrorMessage(string errMsg)
		{
			m_statusBarMain.Items[2].Text += errMsg;
		}

		/// <summary>
		/// isError picks the Error icon; otherwise the box shows the Information icon.
		/// </summary>
		private void ShowErrorMessage(bool isError, string title, string errMsg)
		{
			MessageBoxIcon iconType;
			if (isError)
			{
				iconType = MessageBoxIcon.Error;
			}
			else
			{
				iconType = MessageBoxIcon.Information;
			}
			MessageBox.Show(errMsg, title, MessageBoxButtons.OK, iconType, MessageBoxDefaultButton.Button1);
		}
		#endregion
		#region Misc
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Managed components such as the timer and image list are disposed only on an explicit
			// Dispose, not during finalization.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
	        this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form250pnSetting));
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.imgListTpg = new System.Windows.Forms.ImageList(this.components);
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.panelLocateFunction = new System.Windows.Forms.Panel();
			this.label68 = new System.Windows.Forms.Label();
			this.btnEnableLocate = new System.Windows.Forms.Button();
			this.lblTitle = new System.Windows.Forms.Label();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.tabControlMain = new System.Windows.Forms.TabControl();
			this.tabPageDo = new System.Windows.Forms.TabPage();
			this.tabPageOverAll = new System.Windows.Forms.TabPage();
			this.tabPageModbus = new System.Windows.Forms.TabPage();
			this.listViewModbus = new System.Windows.Forms.ListView();
			this.columnHeaderLocation = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderType = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderValDec = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderDescription = new System.Windows.Forms.ColumnHeader();
			this.ColumnHeaderMode = new System.Windows.Forms.ColumnHeader();
			this.tableLayoutPanel2.SuspendLayout();
			this.panelLocateFunction.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.tabControlMain.SuspendLayout();
			this.tabPageModbus.SuspendLayout();
			this.SuspendLayout();
			//
			// timer1
			//
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			//
			// imgListTpg
			//
			this.imgListTpg.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgListTpg.ImageStream")));
			this.imgListTpg.TransparentColor = System.Drawing.Color.Transparent;
			this.imgListTpg.Images.SetKeyName(0, "Project.ico");
			this.imgListTpg.Images.SetKeyName(1, "advdi.ico");
			this.imgListTpg.Images.SetKeyName(2, "advdo.ico");
			this.imgListTpg.Images.SetKeyName(3, "advai.ico");
			this.imgListTpg.Images.SetKeyName(4, "advao.ico");
			this.imgListTpg.Images.SetKeyName(5, "advctr.ico");
			this.imgListTpg.Images.SetKeyName(6, "advfrq.ico");
			//
			// tableLayoutPanel2
			//
			this.tableLayoutPanel2.ColumnCount = 2;
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 160F));
			this.tableLayoutPanel2.Controls.Add(this.panelLocateFunction, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.lblTitle, 0, 0);
			this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 3);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			this.tableLayoutPanel2.RowCount = 1;
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel2.Size = new System.Drawing.Size(642, 39);
			this.tableLayoutPanel2.TabIndex = 0;
			//
			// panelLocateFunction
			//
			this.panelLocateFunction.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.panelLocateFunction.Controls.Add(this.label68);
			this.panelLocateFunction.Controls.Add(this.btnEnableLocate);
			this.panelLocateFunction.Location = new System.Drawing.Point(485, 4);
			this.panelLocateFunction.Name = "panelLocateFunction";
			this.panelLocateFunction.Size = new System.Drawing.Size(154, 30);
			this.panelLocateFunction.TabIndex = 11;
			//
			// label68
			//
			this.label68.AutoSize = true;
			this.label68.Location = new System.Drawing.Point(14, 9);
			this.label68.Name = "label68";
			this.label68.Size = new System.Drawing.Size(40, 14);
			this.label68.TabIndex = 3;
			this.label68.Text = "Locate";
			//
			// btnEnableLocate
			//
			this.btnEnableLocate.Location = new System.Drawing.Point(67, 3);
			this.btnEnableLocate.Name = "btnEnableLocate";
			this.btnEnableLocate.Size = new System.Drawing.Size(72, 27);
			this.btnEnableLocate.TabIndex = 4;
			this.btnEnableLocate.Text = "Enable";
			this.btnEnableLocate.UseVisualStyleBackColor = true;
			this.btnEnableLocate.Click += new System.EventHandler(this.btnEnableLocate_Click);
			//
			// lblTitle
			//
			this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.lblTitle.Location = new System.Drawing.Point(3, 9);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(476, 21);
			this.lblTitle.TabIndex = 10;
			this.lblTitle.Text = "ADAM-250PN setting";
			//
			// tableLayoutPanel1
			//
			this.tableLayoutPanel1.ColumnCount = 1;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.tabControlMain, 0, 1);
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 2;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 45F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(648, 709);
			this.tableLayoutPanel1.TabIndex = 0;
			//
			// tabControlMain
			//
			this.tabControlMain.Controls.Add(this.tabPageDo);
			this.tabControlMain.Controls.Add(this.tabPageOverAll);
			this.tabControlMain.Controls.Add(this.tabPageModbus);
			this.tabControlMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControlMain.ImageList = this.imgListTpg;
			this.tabControlMain.Location = new System.Drawing.Point(3, 48);
			this.tabControlMain.Name = "tabControlMain";
			this.tabControlMain.SelectedIndex = 0;
			this.tabControlMain.Size = new System.Drawing.Size(642, 658);
			this.tabControlMain.TabIndex = 1;
			this.tabControlMain.SelectedIndexChanged += new System.EventHandler(this.tabControlMain_SelectedIndexChanged);
			//
			// tabPageDo
			//
			this.tabPageDo.Location = new System.Drawing.Point(4, 23);
			this.tabPageDo.Name = "tabPageDo";
			this.tabPageDo.Padding = new System.Windows.Forms.Padding(3);
			this.tabPageDo.Size = new System.Drawing.Size(634, 631);
			this.tabPageDo.TabIndex = 0;
			this.tabPageDo.Text = "DIO";
			this.tabPageDo.UseVisualStyleBackColor = true;
			//
			// tabPageOverAll
			//
			this.tabPageOverAll.Location = new System.Drawing.Point(4, 23);
			this.tabPageOverAll.Name = "tabPageOverAll";
			this.tabPageOverAll.Size = new System.Drawing.Size(634, 631);
			this.tabPageOverAll.TabIndex = 1;
			this.tabPageOverAll.Text = "OverAll";
			this.tabPageOverAll.UseVisualStyleBackColor = true;
			//
			// tabPageModbus
			//
			this.tabPageModbus.Controls.Add(this.listViewModbus);
			this.tabPageModbus.Location = new System.Drawing.Point(4, 23);
			this.tabPageModbus.Name = "tabPageModbus";
			this.tabPageModbus.Size = new System.Drawing.Size(634, 631);
			this.tabPageModbus.TabIndex = 2;
			this.tabPageModbus.Text = "Modbus";
			this.tabPageModbus.UseVisualStyleBackColor = true;
			//
			// listViewModbus
			//
			this.listViewModbus.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderLocation,
            this.columnHeaderType,
            this.columnHeaderValDec,
            this.columnHeaderDescription,
            this.ColumnHeaderMode});
			this.listViewModbus.HideSelection = false;
			this.listViewModbus.Location = new System.Drawing.Point(2, 3);
			this.listViewModbus.Name = "listViewModbus";
			this.listViewModbus.Size = new System.Drawing.Size(629, 625);
			this.listViewModbus.TabIndex = 1;
			this.listViewModbus.UseCompatibleStateImageBehavior = false;
			this.listViewModbus.View = System.Windows.Forms.View.Details;
			//
			// columnHeaderLocation
			//
			this.columnHeaderLocation.Text = "Location";
			this.columnHeaderLocation.Width = 80;
			//
			// columnHeaderType
			//
			this.columnHeaderType.Text = "Type";
			//
			// columnHeaderValDec
			//
			this.columnHeaderValDec.Text = "Value";
			this.columnHeaderValDec.Width = 90;
			//
			// columnHeaderDescription
			//
			this.columnHeaderDescription.Text = "Description";
			this.columnHeaderDescription.Width = 120;
			//
			// ColumnHeaderMode
			//
			this.ColumnHeaderMode.Text = "Mode";
			this.ColumnHeaderMode.Width = 160;
			//
			// Form250pnSetting
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(650, 712);
			this.Controls.Add(this.tableLayoutPanel1);
			this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "Form250pnSetting";
			this.Text = "Form62XXAISetting";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form250pnSetting_FormClosing);
			this.tableLayoutPanel2.ResumeLayout(false);
			this.panelLocateFunction.ResumeLayout(false);
			this.panelLocateFunction.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tabControlMain.ResumeLayout(false);
			this.tabPageModbus.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
