/*
 * A Windows Forms page that configures and polls one analog input module in an ADAM-5000 slot. It
 * talks to the module either over the network or over a serial AdamCom; the network path uses
 * adamUDP for configuration calls and adamModbus for register reads, and the serial path can run
 * in a read-only Modbus mode. The constructors choose the transport, fill the range and format
 * lists, and work out the Modbus register window. Load reads the current configuration and starts
 * timer1. Each tick refreshes either the channel values or the raw registers, plus the alarms, and
 * counts failures. Apply, calibration, save and load handlers stop the timer, write to the module
 * and read back, sharing m_byRange and m_bChEnabled with the display and the trend window.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Threading;
using System.Net.Sockets;
using Advantech.Adam;
using Advantech.IOUserCtl;

namespace Advantech.AdamForm
{
	/// <summary>
	/// FormAdam5017H_17UH_18P 的摘要說明。
	/// </summary>
	public class FormAdam5017H_17UH_18P : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Button btnCjcCalib;
		private System.Windows.Forms.Button btnSpanCalib;
		private System.Windows.Forms.Button btnZeroCalib;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button btnApplyFormat;
		private System.Windows.Forms.ComboBox cbxDataformat;
		private System.Windows.Forms.Label labelDataFormat;
		private System.Windows.Forms.Button btnApplyConfig;
		private System.Windows.Forms.ComboBox cbxChannel;
		private System.Windows.Forms.ComboBox cbxInputRange;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TabControl tabControlChannel;
		private System.Windows.Forms.TabPage tabPageChannel;
		private System.Windows.Forms.Button btnApplyCh;
		private System.Windows.Forms.TabPage tabPageModbus;
		private System.Windows.Forms.ListView listViewModbus;
		private System.Windows.Forms.ColumnHeader columnHeaderLocation;
		private System.Windows.Forms.ColumnHeader columnHeaderType;
		private System.Windows.Forms.ColumnHeader columnHeaderValDec;
		private System.Windows.Forms.ColumnHeader columnHeaderValHex;
		private System.Windows.Forms.ColumnHeader columnHeaderDescription;
		private System.Windows.Forms.Label lblTitle;
		/// <summary>
		/// Drives polling. Handlers switch it off before device writes and modal dialogs, because a
		/// dialog's message loop would otherwise let ticks run and poll the module in the middle of
		/// a change.
		/// </summary>
		private System.Windows.Forms.Timer timer1;
		/// <summary>
		/// 設計工具所需的變數。
		/// </summary>
		private System.ComponentModel.IContainer components;

		// Variables definition
		private StatusStrip m_statusBarMain;
		private AdamSocket adamUDP;					// For UDP access
		private AdamSocket adamModbus;					// For Modbus access		
		private AdamCom adamCom;					// For com port access
		/// <summary>
		/// Model of the module; it selects the AnalogInput range and format tables, the title text,
		/// the range code checked for temperature status, and the settle delays in ApplyConfig.
		/// </summary>
		private Adam5000Type m_Adam5000Type;
		private int m_iAddr;						// For com port access
		/// <summary>
		/// Slot number passed to every device call and used to derive default register addresses,
		/// e.g. slot 2 gives a default start of 2*8+1 = 17.
		/// </summary>
		private int m_iSlot;
		/// <summary>
		/// Channel count from AnalogInput.GetChannelTotal; it sizes m_bChEnabled, m_byRange and
		/// both list views, so it must be set before those are built.
		/// </summary>
		private int m_iChTotal;
		/// <summary>
		/// Polling period in milliseconds; Load copies it into timer1.Interval and the trend-log
		/// handler restores it afterwards.
		/// </summary>
		private int m_iInterval;
		/// <summary>
		/// Consecutive failed ticks; a success, a tab change or Load resets it, and more than 5
		/// suspends polling.
		/// </summary>
		private int m_iFailCount;
		/// <summary>
		/// Successful ticks since Load; shown in the status bar and used to trigger a garbage
		/// collection every 50 scans.
		/// </summary>
		private int m_iScanCount;
		/// <summary>
		/// Per-channel enable mask as last read from or written to the module; disabled channels
		/// show "*****" instead of a value.
		/// </summary>
		private bool[] m_bChEnabled;
		/// <summary>
		/// Data format code last read by RefreshFormat; the serial non-Modbus value read uses it to
		/// pick float (0) or hex (2) reads.
		/// </summary>
		private byte m_byFormat;
		/// <summary>
		/// Range code per channel, refreshed by RefreshConfiguration; it drives value scaling, the
		/// range column, calibration names, the trend-log limits and saved files.
		/// </summary>
		private byte[] m_byRange;
		/// <summary>
		/// First Modbus register of this slot's input window; reads use it modulo 10000, so 40017
		/// reads from register 17.
		/// </summary>
		private int m_StarAddr;
		/// <summary>
		/// Last register of the window; in the shown code it is only checked, together with
		/// m_StarAddr, for being zero.
		/// </summary>
		private int m_EndAddr;
		private System.Windows.Forms.ListView listViewChannel;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.CheckBox cbRangeFollowCH0;
		private System.Windows.Forms.CheckBox cbEnableAll;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.Button btnWaveScan;
		/// <summary>
		/// True when the serial constructor was told to use Modbus; then configuration is read from
		/// registers and the settings controls are disabled.
		/// </summary>
		private bool m_bModbus;
		/// <summary>
		/// Open trend-log window, or null; while it is set, RefreshChannelValue also pushes each
		/// new sample set to it.
		/// </summary>
		private FormWaveScan frmWaveScan;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.GroupBox gbxCalibration;
		private System.Windows.Forms.GroupBox gbxConfig;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnLoad;
		/// <summary>
		/// Set when the firmware passes the version 1.41 check; then the register window comes from
		/// the module instead of the slot*8+1 default.
		/// </summary>
		private bool m_bIsFW_SupportModbus;
        /// <summary>
        /// Set when the firmware passes the version 1.43 check; then network polling also reads the
        /// status registers, and a failed read of those fails the whole tick.
        /// </summary>
        private bool m_bIsFW_SupportDetectAiStatus;
		private System.Windows.Forms.ComboBox cbxBurnout;
        private System.Windows.Forms.ComboBox cbxIntegration;
        private System.Windows.Forms.Label labBurnout;
        private System.Windows.Forms.Label labIntegration;
        private System.Windows.Forms.Button btnApplyIntegration;
        private System.Windows.Forms.Button btnApplyBurnout;
        //20230428, Added for optimizing startup speed and detecting modbus address setting error
        private bool m_bIsModbusAddrError;
		/// <summary>
		/// Network constructor: takes the shared sockets by reference, probes firmware support and
		/// the slot's Modbus window, and builds one row per channel in both list views with
		/// placeholder text.
		/// </summary>
		public FormAdam5017H_17UH_18P(ref StatusStrip statusBarMain, ref AdamSocket adamUDP, ref AdamSocket adamModbus, int i_iSlot, Adam5000Type i_Adam5000Type, int[] i_iTimeout )
		{
			// Configuration reads below block the UI thread, so the wait cursor is shown until
			// Load sets it back.
			System.Windows.Forms.Cursor.Current=Cursors.WaitCursor;
			InitializeComponent();
            // Double buffering is turned on because both lists are rewritten on every tick.
            ControlExtensions.DoubleBuffering(this.listViewChannel, true);
            ControlExtensions.DoubleBuffering(this.listViewModbus, true);
			m_statusBarMain = statusBarMain;
			this.adamUDP = adamUDP;
			this.adamModbus = adamModbus;
			adamCom = null;
			m_iSlot = i_iSlot;
			m_Adam5000Type = i_Adam5000Type;
			// The fourth timeout entry is used as the polling interval.
			m_iInterval = i_iTimeout[3];
            // Items are added in table order, so a combo index maps back to a code through
            // GetRangeCode and a code maps to an index through GetRangeIndex.
            int total = AnalogInput.GetRangeTotal(m_Adam5000Type);
            for (int i = 0; i < total; i++)
            {
                cbxInputRange.Items.Add(AnalogInput.GetRangeName(m_Adam5000Type,
                                        AnalogInput.GetRangeCode(m_Adam5000Type, i)));
            }
            total = AnalogInput.GetDataFormatTotal(m_Adam5000Type);
            for (int i = 0; i < total; i++)
            {
                cbxDataformat.Items.Add(AnalogInput.GetDataFormatName(m_Adam5000Type,
                                        AnalogInput.GetDataFormatCode(m_Adam5000Type, i)));
            }
            m_StarAddr = 0;
            m_EndAddr = 0;
            m_bIsFW_SupportModbus = false;
            m_bIsFW_SupportDetectAiStatus = false;
            // Default window when the firmware cannot report one: slot 3 gives registers 25 to 33.
            m_StarAddr = (m_iSlot * 8) + 1;
            m_EndAddr = m_StarAddr + 8;
            m_bIsModbusAddrError = false;   //20230428, Added for detecting modbus address setting error
            // The code treats -1 as an unreadable firmware version and 1 as support for the given
            // version.
            int iRet = UtClass.ChkFwSup_5kTCP(ref adamUDP, 1.41f);
            if (iRet != -1)
            {
                try
                {
                    if (iRet == 1)
                    {
                        m_bIsFW_SupportModbus = true;
                        iRet = UtClass.ChkFwSup_5kTCP(ref adamUDP, 1.43f);
                        if (iRet == 1)
                        {
                            m_bIsFW_SupportDetectAiStatus = true;
                        }
                        // On success this overwrites the default window with the one the module
                        // reports; GetModStartAndEndAddress sets both ends to zero for a length it
                        // does not accept.
                        if (GetModStartAndEndAddress(ref this.adamUDP, ref m_StarAddr, ref m_EndAddr) == false)
                        {
                            m_statusBarMain.Items[2].Text += "GetModStartAndEndAddress() failed;";
                        }

                        //20230428, Added for detecting modbus address setting error
                        if(m_StarAddr==0 && m_EndAddr==0)
                        {
                            m_bIsModbusAddrError = true;
                        }
                    }
                    else
                    {
                        m_bIsFW_SupportModbus = false;
                        // Older firmware keeps the fixed slot-based window.
                        m_StarAddr = (m_iSlot * 8) + 1;
                        m_EndAddr = m_StarAddr + 8;
                    }
                }
                catch
                {
                }
            }
            else
                m_statusBarMain.Items[2].Text += "GetFirmwareVer() failed;";

			if (m_Adam5000Type==Adam5000Type.Adam5017H)
			{
				lblTitle.Text = "ADAM-5017H (MODBUS)";
				m_statusBarMain.Items[0].Text = "ADAM-5017H:";
			}
			else if (m_Adam5000Type==Adam5000Type.Adam5017UH)
			{
				lblTitle.Text = "ADAM-5017UH (MODBUS)";
				m_statusBarMain.Items[0].Text = "ADAM-5017UH:";
			}
            else if (m_Adam5000Type == Adam5000Type.Adam5017UHPlus)
            {
                lblTitle.Text = "ADAM-5017+ (MODBUS)";
                m_statusBarMain.Items[0].Text = "ADAM-5017+:";
            }
            else
			{
				lblTitle.Text = "ADAM-5018+ (MODBUS)";
				m_statusBarMain.Items[0].Text = "ADAM-5018+:";
				// The CJC calibration button is made visible only in this last branch.
				btnCjcCalib.Visible = true;
			}
			m_iChTotal = AnalogInput.GetChannelTotal(m_Adam5000Type);

            // Modbus tab labels: with firmware support they count up from m_StarAddr, e.g. 17..24;
            // otherwise from 40000+slot*8+1, e.g. slot 1 gives 40009..40016.
            int iModbusAdrr = 0;
            if (m_bIsFW_SupportModbus)
                iModbusAdrr = m_StarAddr - 1;
            else
                iModbusAdrr = 40000 + m_iSlot * 8;
            for (int i = 0; i < m_iChTotal; i++)
            {
            	cbxChannel.Items.Add(i.ToString());
            	// Incremented before use, so the first row shows the start address itself rather
            	// than the address minus one.
            	iModbusAdrr++;
            	listViewModbus.Items.Add(new ListViewItem(iModbusAdrr.ToString()));
            	listViewModbus.Items[i].SubItems.Add("Word");
            	listViewModbus.Items[i].SubItems.Add("*****");
            	listViewModbus.Items[i].SubItems.Add("****");
            	listViewModbus.Items[i].SubItems.Add("----");
            }
			// All channels start disabled and with range code 0 until Load reads the real values.
			m_bChEnabled = new bool[m_iChTotal];
			m_byRange = new byte[m_iChTotal];
			for (int j=0; j<m_iChTotal; j++)
			{
				// Columns are channel, value, range and alarm; the refresh methods write to
				// SubItems 1, 2 and 3 by position.
				listViewChannel.Items.Add(new ListViewItem(j.ToString()));
				listViewChannel.Items[j].SubItems.Add("*****");
				listViewChannel.Items[j].SubItems.Add("*****");
				listViewChannel.Items[j].SubItems.Add("*****");
			}
		}

        /// <summary>
        /// Serial constructor: plain mode shows the editable settings and drops the Modbus tab,
        /// while Modbus mode disables editing and reads the slot's register window from the module.
        /// </summary>
        public FormAdam5017H_17UH_18P(ref StatusStrip statusBarMain, ref AdamCom adamCom, int i_iAddr, int i_iSlot, Adam5000Type i_Adam5000Type, int i_iInterval, bool i_bModbus)
        {
			System.Windows.Forms.Cursor.Current=Cursors.WaitCursor;
			InitializeComponent();
			m_statusBarMain = statusBarMain;
			adamUDP = null;
			adamModbus = null;
			this.adamCom = adamCom;
			m_iAddr = i_iAddr;
			m_iSlot = i_iSlot;
			m_Adam5000Type = i_Adam5000Type;
			m_iInterval = i_iInterval;
            m_bModbus = i_bModbus;

            //20230428, Added for detecting modbus address setting error
            m_StarAddr = 0;
            m_EndAddr = 0;
            m_bIsModbusAddrError = false;

            // Non-Modbus serial mode: the range, format and integration lists are filled and the
            // Modbus tab is removed.
            if (m_bModbus == false)
            {
                for (int i = 0; i < 2; i++)
                {
                    // The integration list gets two entries, matching the 0/1 choice that
                    // btnApplyIntegration_Click writes.
                    cbxIntegration.Items.Add(AnalogInput.GetIntegrationName(AdamType.Adam5000,
                                             AnalogInput.GetIntegrationCode(AdamType.Adam5000, i)));
                }

                int total = AnalogInput.GetRangeTotal(m_Adam5000Type);
                for (int i = 0; i < total; i++)
                {
                    cbxInputRange.Items.Add(AnalogInput.GetRangeName(m_Adam5000Type,
                                            AnalogInput.GetRangeCode(m_Adam5000Type, i)));
                }
                total = AnalogInput.GetDataFormatTotal(m_Adam5000Type);
                for (int i = 0; i < total; i++)
                {
                    cbxDataformat.Items.Add(AnalogInput.GetDataFormatName(m_Adam5000Type,
                                            AnalogInput.GetDataFormatCode(m_Adam5000Type, i)));
                }
                if (m_Adam5000Type == Adam5000Type.Adam5017H)
                {
                    lblTitle.Text = "ADAM-5017H";
                    m_statusBarMain.Items[0].Text = "ADAM-5017H:";
                }
                else if (m_Adam5000Type == Adam5000Type.Adam5017UH)
                {
                    lblTitle.Text = "ADAM-5017UH";
                    m_statusBarMain.Items[0].Text = "ADAM-5017UH:";

                    // Only the 5017UH shows the burnout controls; Load reads the burnout and
                    // integration settings only for this model on the serial path.
                    this.labBurnout.Visible = true;
                    this.cbxBurnout.Visible = true;
                    this.btnApplyBurnout.Visible = true;
                    this.labIntegration.Visible = false;
                    this.cbxIntegration.Visible = false;
                    this.btnApplyIntegration.Visible = false;
                }
                else if (m_Adam5000Type == Adam5000Type.Adam5017UHPlus)
                {
                    lblTitle.Text = "ADAM-5017+";
                    m_statusBarMain.Items[0].Text = "ADAM-5017+:";
                }
                else
                {
                    lblTitle.Text = "ADAM-5018+";
                    m_statusBarMain.Items[0].Text = "ADAM-5018+:";
                    btnCjcCalib.Visible = true;
                }
                // The data format controls are shown only here; network mode leaves them hidden
                // but RefreshFormat still reads the format there.
                labelDataFormat.Visible = true;
                cbxDataformat.Visible = true;
                btnApplyFormat.Visible = true;
                // With the Modbus tab gone the tab index stays 0, so every tick calls
                // RefreshChannelValue.
                tabControlChannel.Controls.Remove(tabPageModbus);
                m_iChTotal = AnalogInput.GetChannelTotal(m_Adam5000Type);
                for (int i = 0; i < m_iChTotal; i++)
                {
                    cbxChannel.Items.Add(i.ToString());
                }
                m_bChEnabled = new bool[m_iChTotal];
                m_byRange = new byte[m_iChTotal];
            }
            else
            {   
                // Modbus serial mode is read-only: the range, format, enable and calibration
                // controls are disabled and checkboxes are hidden.
                btnApplyConfig.Enabled = false;
                cbxDataformat.Enabled = false;
                btnApplyFormat.Enabled = false;
                label2.Enabled = false;
                labelDataFormat.Enabled = false;
                cbxInputRange.Enabled = false;
                btnApplyCh.Enabled = false;
                panel2.Enabled = false;
                cbRangeFollowCH0.Enabled = false;
                cbEnableAll.Enabled = false;
                listViewChannel.CheckBoxes = false;
                for (int i = 0; i < m_iChTotal; i++)
                {
                    listViewChannel.Items[i].Checked = false;
                }
                int total = AnalogInput.GetRangeTotal(m_Adam5000Type);
                for (int i = 0; i < total; i++)
                {
                    cbxInputRange.Items.Add(AnalogInput.GetRangeName(m_Adam5000Type,
                                            AnalogInput.GetRangeCode(m_Adam5000Type, i)));
                }

                if (m_Adam5000Type == Adam5000Type.Adam5017H)
                {
                    lblTitle.Text = "ADAM-5017H (Modbus)";
                    m_statusBarMain.Items[0].Text = "ADAM-5017H (Modbus):";
                }
                else if (m_Adam5000Type == Adam5000Type.Adam5017UH)
                {
                    lblTitle.Text = "ADAM-5017UH (Modbus)";
                    m_statusBarMain.Items[0].Text = "ADAM-5017UH (Modbus):";
                }
                else if (m_Adam5000Type == Adam5000Type.Adam5017UHPlus)
                {
                    lblTitle.Text = "ADAM-5017+ (Modbus)";
                    m_statusBarMain.Items[0].Text = "ADAM-5017+ (Modbus):";
                }
                else
                {
                    lblTitle.Text = "ADAM-5018+ (Modbus)";
                    m_statusBarMain.Items[0].Text = "ADAM-5018+ (Modbus):";
                    btnCjcCalib.Visible = true;
                }
                m_iChTotal = AnalogInput.GetChannelTotal(m_Adam5000Type);
                for (int i = 0; i < m_iChTotal; i++)
                {
                    cbxChannel.Items.Add(i.ToString());
                }
                // Every channel counts as enabled because the enable mask is not read in this
                // mode.
                m_bChEnabled = new bool[m_iChTotal];
                for (int i = 0; i < m_iChTotal; i++)
                {
                    m_bChEnabled[i] = true;
                }
                m_byRange = new byte[m_iChTotal];
                // Must run after m_iChTotal is set and before the register labels, which are based
                // on m_StarAddr.
                GetSatrtEndAddress();
                int iModbusAdrr = 0;
                // Labels map a 4xxxx start to six-digit form, e.g. 40017 becomes 400017; a start
                // below 10000 is shown as is, anything else starts at 1.
                if (m_StarAddr >= 40000 && m_StarAddr < 50000)
                    iModbusAdrr = (m_StarAddr % 10000) + 400000;
                else if (m_StarAddr < 10000)
                    iModbusAdrr = (m_StarAddr % 10000);
                else
                    iModbusAdrr = 1;

                for (int i = 0; i < m_iChTotal; i++)
                {
                    listViewModbus.Items.Add(new ListViewItem(iModbusAdrr.ToString()));
                    listViewModbus.Items[i].SubItems.Add("Word");
                    listViewModbus.Items[i].SubItems.Add("*****");
                    listViewModbus.Items[i].SubItems.Add("****");
                    listViewModbus.Items[i].SubItems.Add("----");
                    // Incremented after use, so the first row shows the start address.
                    iModbusAdrr++;
                }
            }
			for (int j=0; j<m_iChTotal; j++)
			{
				listViewChannel.Items.Add(new ListViewItem(j.ToString()));
				listViewChannel.Items[j].SubItems.Add("*****");
				listViewChannel.Items[j].SubItems.Add("*****");
				listViewChannel.Items[j].SubItems.Add("*****");
			}
		}

		/// <summary>
		/// Enables or disables the whole calibration group; the serial Modbus path calls it in Load
		/// with the value from ClassBasicFcn.GetEnableCalibrationKey.
		/// </summary>
		public void EnableCalibration(bool bEnable)
		{
			gbxCalibration.Enabled = bEnable;
		}

		/// <summary>
		/// 清除任何使用中的資源。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only the designer container is disposed; the sockets and the AdamCom passed in are
			// left open.
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form 設計工具產生的程式碼
		/// <summary>
		/// 此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器
		/// 修改這個方法的內容。
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAdam5017H_17UH_18P));
            this.panel2 = new System.Windows.Forms.Panel();
            this.gbxCalibration = new System.Windows.Forms.GroupBox();
            this.btnZeroCalib = new System.Windows.Forms.Button();
            this.btnCjcCalib = new System.Windows.Forms.Button();
            this.btnSpanCalib = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cbxBurnout = new System.Windows.Forms.ComboBox();
            this.cbxIntegration = new System.Windows.Forms.ComboBox();
            this.cbRangeFollowCH0 = new System.Windows.Forms.CheckBox();
            this.btnApplyBurnout = new System.Windows.Forms.Button();
            this.btnApplyIntegration = new System.Windows.Forms.Button();
            this.btnApplyFormat = new System.Windows.Forms.Button();
            this.cbxDataformat = new System.Windows.Forms.ComboBox();
            this.labBurnout = new System.Windows.Forms.Label();
            this.labIntegration = new System.Windows.Forms.Label();
            this.labelDataFormat = new System.Windows.Forms.Label();
            this.btnApplyConfig = new System.Windows.Forms.Button();
            this.cbxChannel = new System.Windows.Forms.ComboBox();
            this.cbxInputRange = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tabControlChannel = new System.Windows.Forms.TabControl();
            this.tabPageChannel = new System.Windows.Forms.TabPage();
            this.btnWaveScan = new System.Windows.Forms.Button();
            this.cbEnableAll = new System.Windows.Forms.CheckBox();
            this.listViewChannel = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.btnApplyCh = new System.Windows.Forms.Button();
            this.tabPageModbus = new System.Windows.Forms.TabPage();
            this.listViewModbus = new System.Windows.Forms.ListView();
            this.columnHeaderLocation = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderType = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderValDec = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderValHex = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderDescription = new System.Windows.Forms.ColumnHeader();
            this.lblTitle = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.panel3 = new System.Windows.Forms.Panel();
            this.gbxConfig = new System.Windows.Forms.GroupBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnLoad = new System.Windows.Forms.Button();
            this.panel2.SuspendLayout();
            this.gbxCalibration.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tabControlChannel.SuspendLayout();
            this.tabPageChannel.SuspendLayout();
            this.tabPageModbus.SuspendLayout();
            this.panel3.SuspendLayout();
            this.gbxConfig.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.SkyBlue;
            this.panel2.Controls.Add(this.gbxCalibration);
            this.panel2.Location = new System.Drawing.Point(368, 66);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(192, 86);
            this.panel2.TabIndex = 4;
            // 
            // gbxCalibration
            // 
            this.gbxCalibration.Controls.Add(this.btnZeroCalib);
            this.gbxCalibration.Controls.Add(this.btnCjcCalib);
            this.gbxCalibration.Controls.Add(this.btnSpanCalib);
            this.gbxCalibration.Enabled = false;
            this.gbxCalibration.Location = new System.Drawing.Point(3, 3);
            this.gbxCalibration.Name = "gbxCalibration";
            this.gbxCalibration.Size = new System.Drawing.Size(185, 79);
            this.gbxCalibration.TabIndex = 3;
            this.gbxCalibration.TabStop = false;
            this.gbxCalibration.Text = "Calibration";
            // 
            // btnZeroCalib
            // 
            this.btnZeroCalib.BackColor = System.Drawing.SystemColors.Control;
            this.btnZeroCalib.Location = new System.Drawing.Point(6, 15);
            this.btnZeroCalib.Name = "btnZeroCalib";
            this.btnZeroCalib.Size = new System.Drawing.Size(82, 22);
            this.btnZeroCalib.TabIndex = 9;
            this.btnZeroCalib.Text = "Zero";
            this.btnZeroCalib.UseVisualStyleBackColor = false;
            this.btnZeroCalib.Click += new System.EventHandler(this.btnZeroCalib_Click);
            // 
            // btnCjcCalib
            // 
            this.btnCjcCalib.BackColor = System.Drawing.SystemColors.Control;
            this.btnCjcCalib.Location = new System.Drawing.Point(6, 46);
            this.btnCjcCalib.Name = "btnCjcCalib";
            this.btnCjcCalib.Size = new System.Drawing.Size(169, 22);
            this.btnCjcCalib.TabIndex = 11;
            this.btnCjcCalib.Text = "CJC";
            this.btnCjcCalib.UseVisualStyleBackColor = false;
            this.btnCjcCalib.Visible = false;
            this.btnCjcCalib.Click += new System.EventHandler(this.btnCjcCalib_Click);
            // 
            // btnSpanCalib
            // 
            this.btnSpanCalib.BackColor = System.Drawing.SystemColors.Control;
            this.btnSpanCalib.Location = new System.Drawing.Point(93, 15);
            this.btnSpanCalib.Name = "btnSpanCalib";
            this.btnSpanCalib.Size = new System.Drawing.Size(82, 22);
            this.btnSpanCalib.TabIndex = 10;
            this.btnSpanCalib.Text = "Span";
            this.btnSpanCalib.UseVisualStyleBackColor = false;
            this.btnSpanCalib.Click += new System.EventHandler(this.btnSpanCalib_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.SkyBlue;
            this.panel1.Controls.Add(this.cbxBurnout);
            this.panel1.Controls.Add(this.cbxIntegration);
            this.panel1.Controls.Add(this.cbRangeFollowCH0);
            this.panel1.Controls.Add(this.btnApplyBurnout);
            this.panel1.Controls.Add(this.btnApplyIntegration);
            this.panel1.Controls.Add(this.btnApplyFormat);
            this.panel1.Controls.Add(this.cbxDataformat);
            this.panel1.Controls.Add(this.labBurnout);
            this.panel1.Controls.Add(this.labIntegration);
            this.panel1.Controls.Add(this.labelDataFormat);
            this.panel1.Controls.Add(this.btnApplyConfig);
            this.panel1.Controls.Add(this.cbxChannel);
            this.panel1.Controls.Add(this.cbxInputRange);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Location = new System.Drawing.Point(8, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(352, 152);
            this.panel1.TabIndex = 5;
            // 
            // cbxBurnout
            // 
            this.cbxBurnout.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxBurnout.Items.AddRange(new object[] {
            "Up Scale",
            "Down Scale"});
            this.cbxBurnout.Location = new System.Drawing.Point(110, 128);
            this.cbxBurnout.Name = "cbxBurnout";
            this.cbxBurnout.Size = new System.Drawing.Size(138, 22);
            this.cbxBurnout.TabIndex = 8;
            this.cbxBurnout.Visible = false;
            // 
            // cbxIntegration
            // 
            this.cbxIntegration.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxIntegration.Location = new System.Drawing.Point(110, 100);
            this.cbxIntegration.Name = "cbxIntegration";
            this.cbxIntegration.Size = new System.Drawing.Size(138, 22);
            this.cbxIntegration.TabIndex = 8;
            this.cbxIntegration.Visible = false;
            // 
            // cbRangeFollowCH0
            // 
            this.cbRangeFollowCH0.Location = new System.Drawing.Point(232, 10);
            this.cbRangeFollowCH0.Name = "cbRangeFollowCH0";
            this.cbRangeFollowCH0.Size = new System.Drawing.Size(112, 24);
            this.cbRangeFollowCH0.TabIndex = 1;
            this.cbRangeFollowCH0.Text = "All follow CH0";
            this.cbRangeFollowCH0.CheckedChanged += new System.EventHandler(this.cbRangeFollowCH0_CheckedChanged);
            // 
            // btnApplyBurnout
            // 
            this.btnApplyBurnout.BackColor = System.Drawing.SystemColors.Control;
            this.btnApplyBurnout.Location = new System.Drawing.Point(256, 126);
            this.btnApplyBurnout.Name = "btnApplyBurnout";
            this.btnApplyBurnout.Size = new System.Drawing.Size(82, 22);
            this.btnApplyBurnout.TabIndex = 6;
            this.btnApplyBurnout.Text = "Apply";
            this.btnApplyBurnout.UseVisualStyleBackColor = false;
            this.btnApplyBurnout.Visible = false;
            this.btnApplyBurnout.Click += new System.EventHandler(this.btnApplyBurnout_Click);
            // 
            // btnApplyIntegration
            // 
            this.btnApplyIntegration.BackColor = System.Drawing.SystemColors.Control;
            this.btnApplyIntegration.Location = new System.Drawing.Point(256, 98);
            this.btnApplyIntegration.Name = "btnApplyIntegration";
            this.btnApplyIntegration.Size = new System.Drawing.Size(82, 22);
            this.btnApplyIntegration.TabIndex = 6;
            this.btnApplyIntegration.Text = "Apply";
            this.btnApplyIntegration.UseVisualStyleBackColor = false;
            this.btnApplyIntegration.Visible = false;
            this.btnApplyIntegration.Click += new System.EventHandler(this.btnApplyIntegration_Click);
            // 
            // btnApplyFormat
            // 
            this.btnApplyFormat.BackColor = System.Drawing.SystemColors.Control;
            this.btnApplyFormat.Location = new System.Drawing.Point(256, 70);
            this.btnApplyFormat.Name = "btnApplyFormat";
            this.btnApplyFormat.Size = new System.Drawing.Size(82, 22);
            this.btnApplyFormat.TabIndex = 6;
            this.btnApplyFormat.Text = "Apply";
            this.btnApplyFormat.UseVisualStyleBackColor = false;
            this.btnApplyFormat.Visible = false;
            this.btnApplyFormat.Click += new System.EventHandler(this.btnApplyFormat_Click);
            // 
            // cbxDataformat
            // 
            this.cbxDataformat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxDataformat.Location = new System.Drawing.Point(110, 72);
            this.cbxDataformat.Name = "cbxDataformat";
            this.cbxDataformat.Size = new System.Drawing.Size(138, 22);
            this.cbxDataformat.TabIndex = 5;
            this.cbxDataformat.Visible = false;
            // 
            // labBurnout
            // 
            this.labBurnout.Location = new System.Drawing.Point(16, 130);
            this.labBurnout.Name = "labBurnout";
            this.labBurnout.Size = new System.Drawing.Size(112, 24);
            this.labBurnout.TabIndex = 2;
            this.labBurnout.Text = "Burnout Dection:";
            this.labBurnout.Visible = false;
            // 
            // labIntegration
            // 
            this.labIntegration.Location = new System.Drawing.Point(16, 100);
            this.labIntegration.Name = "labIntegration";
            this.labIntegration.Size = new System.Drawing.Size(112, 24);
            this.labIntegration.TabIndex = 2;
            this.labIntegration.Text = "Integration time:";
            this.labIntegration.Visible = false;
            // 
            // labelDataFormat
            // 
            this.labelDataFormat.Location = new System.Drawing.Point(16, 70);
            this.labelDataFormat.Name = "labelDataFormat";
            this.labelDataFormat.Size = new System.Drawing.Size(112, 24);
            this.labelDataFormat.TabIndex = 2;
            this.labelDataFormat.Text = "Data format:";
            this.labelDataFormat.Visible = false;
            // 
            // btnApplyConfig
            // 
            this.btnApplyConfig.BackColor = System.Drawing.SystemColors.Control;
            this.btnApplyConfig.Location = new System.Drawing.Point(256, 42);
            this.btnApplyConfig.Name = "btnApplyConfig";
            this.btnApplyConfig.Size = new System.Drawing.Size(82, 22);
            this.btnApplyConfig.TabIndex = 4;
            this.btnApplyConfig.Text = "Apply";
            this.btnApplyConfig.UseVisualStyleBackColor = false;
            this.btnApplyConfig.Click += new System.EventHandler(this.btnApplyConfig_Click);
            // 
            // cbxChannel
            // 
            this.cbxChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxChannel.Location = new System.Drawing.Point(16, 44);
            this.cbxChannel.Name = "cbxChannel";
            this.cbxChannel.Size = new System.Drawing.Size(56, 22);
            this.cbxChannel.TabIndex = 2;
            this.cbxChannel.SelectedIndexChanged += new System.EventHandler(this.cbxChannel_SelectedIndexChanged);
            // 
            // cbxInputRange
            // 
            this.cbxInputRange.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxInputRange.Location = new System.Drawing.Point(110, 44);
            this.cbxInputRange.Name = "cbxInputRange";
            this.cbxInputRange.Size = new System.Drawing.Size(138, 22);
            this.cbxInputRange.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(16, 16);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(56, 24);
            this.label3.TabIndex = 6;
            this.label3.Text = "Channel:";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(96, 15);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(104, 24);
            this.label2.TabIndex = 7;
            this.label2.Text = "Input range:";
            // 
            // tabControlChannel
            // 
            this.tabControlChannel.Controls.Add(this.tabPageChannel);
            this.tabControlChannel.Controls.Add(this.tabPageModbus);
            this.tabControlChannel.Location = new System.Drawing.Point(8, 160);
            this.tabControlChannel.Name = "tabControlChannel";
            this.tabControlChannel.SelectedIndex = 0;
            this.tabControlChannel.Size = new System.Drawing.Size(552, 224);
            this.tabControlChannel.TabIndex = 12;
            this.tabControlChannel.SelectedIndexChanged += new System.EventHandler(this.tabControlChannel_SelectedIndexChanged);
            // 
            // tabPageChannel
            // 
            this.tabPageChannel.Controls.Add(this.btnWaveScan);
            this.tabPageChannel.Controls.Add(this.cbEnableAll);
            this.tabPageChannel.Controls.Add(this.listViewChannel);
            this.tabPageChannel.Controls.Add(this.btnApplyCh);
            this.tabPageChannel.Location = new System.Drawing.Point(4, 23);
            this.tabPageChannel.Name = "tabPageChannel";
            this.tabPageChannel.Size = new System.Drawing.Size(544, 197);
            this.tabPageChannel.TabIndex = 0;
            this.tabPageChannel.Text = "Channel setting";
            // 
            // btnWaveScan
            // 
            this.btnWaveScan.Location = new System.Drawing.Point(432, 152);
            this.btnWaveScan.Name = "btnWaveScan";
            this.btnWaveScan.Size = new System.Drawing.Size(96, 32);
            this.btnWaveScan.TabIndex = 16;
            this.btnWaveScan.Text = "Trend Log";
            this.btnWaveScan.Click += new System.EventHandler(this.btnWaveScan_Click);
            // 
            // cbEnableAll
            // 
            this.cbEnableAll.Location = new System.Drawing.Point(432, 56);
            this.cbEnableAll.Name = "cbEnableAll";
            this.cbEnableAll.Size = new System.Drawing.Size(112, 24);
            this.cbEnableAll.TabIndex = 15;
            this.cbEnableAll.Text = "Enable all";
            this.cbEnableAll.CheckedChanged += new System.EventHandler(this.cbEnableAll_CheckedChanged);
            // 
            // listViewChannel
            // 
            this.listViewChannel.CheckBoxes = true;
            this.listViewChannel.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4});
            this.listViewChannel.Location = new System.Drawing.Point(8, 11);
            this.listViewChannel.Name = "listViewChannel";
            this.listViewChannel.Size = new System.Drawing.Size(416, 176);
            this.listViewChannel.TabIndex = 13;
            this.listViewChannel.UseCompatibleStateImageBehavior = false;
            this.listViewChannel.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Channel";
            this.columnHeader1.Width = 64;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Value";
            this.columnHeader2.Width = 102;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "IntputRange";
            this.columnHeader3.Width = 136;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Alarm";
            this.columnHeader4.Width = 77;
            // 
            // btnApplyCh
            // 
            this.btnApplyCh.Location = new System.Drawing.Point(432, 16);
            this.btnApplyCh.Name = "btnApplyCh";
            this.btnApplyCh.Size = new System.Drawing.Size(96, 32);
            this.btnApplyCh.TabIndex = 14;
            this.btnApplyCh.Text = "Apply";
            this.btnApplyCh.Click += new System.EventHandler(this.btnApplyCh_Click);
            // 
            // tabPageModbus
            // 
            this.tabPageModbus.Controls.Add(this.listViewModbus);
            this.tabPageModbus.Location = new System.Drawing.Point(4, 22);
            this.tabPageModbus.Name = "tabPageModbus";
            this.tabPageModbus.Size = new System.Drawing.Size(544, 198);
            this.tabPageModbus.TabIndex = 1;
            this.tabPageModbus.Text = "Modbus";
            this.tabPageModbus.Visible = false;
            // 
            // listViewModbus
            // 
            this.listViewModbus.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderLocation,
            this.columnHeaderType,
            this.columnHeaderValDec,
            this.columnHeaderValHex,
            this.columnHeaderDescription});
            this.listViewModbus.Location = new System.Drawing.Point(8, 8);
            this.listViewModbus.Name = "listViewModbus";
            this.listViewModbus.Size = new System.Drawing.Size(528, 176);
            this.listViewModbus.TabIndex = 0;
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
            this.columnHeaderValDec.Text = "Value[Dec]";
            this.columnHeaderValDec.Width = 90;
            // 
            // columnHeaderValHex
            // 
            this.columnHeaderValHex.Text = "Value[Hex]";
            this.columnHeaderValHex.Width = 90;
            // 
            // columnHeaderDescription
            // 
            this.columnHeaderDescription.Text = "Description";
            this.columnHeaderDescription.Width = 200;
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(8, 8);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(184, 24);
            this.lblTitle.TabIndex = 7;
            this.lblTitle.Text = "ADAM-50XX (MODBUS)";
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.gbxConfig);
            this.panel3.Controls.Add(this.panel2);
            this.panel3.Controls.Add(this.panel1);
            this.panel3.Controls.Add(this.tabControlChannel);
            this.panel3.Location = new System.Drawing.Point(0, 24);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(576, 400);
            this.panel3.TabIndex = 8;
            // 
            // gbxConfig
            // 
            this.gbxConfig.Controls.Add(this.btnSave);
            this.gbxConfig.Controls.Add(this.btnLoad);
            this.gbxConfig.Location = new System.Drawing.Point(366, 3);
            this.gbxConfig.Name = "gbxConfig";
            this.gbxConfig.Size = new System.Drawing.Size(194, 52);
            this.gbxConfig.TabIndex = 30;
            this.gbxConfig.TabStop = false;
            this.gbxConfig.Text = "Save/Load Configuration";
            // 
            // btnSave
            // 
            this.btnSave.BackColor = System.Drawing.SystemColors.Control;
            this.btnSave.Location = new System.Drawing.Point(11, 21);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(82, 22);
            this.btnSave.TabIndex = 7;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnLoad
            // 
            this.btnLoad.BackColor = System.Drawing.SystemColors.Control;
            this.btnLoad.Location = new System.Drawing.Point(98, 21);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(82, 22);
            this.btnLoad.TabIndex = 8;
            this.btnLoad.Text = "Load";
            this.btnLoad.UseVisualStyleBackColor = false;
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // FormAdam5017H_17UH_18P
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(576, 430);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.lblTitle);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormAdam5017H_17UH_18P";
            this.Text = "FormAdam5017H_17UH_18P";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormAdam5017H_17UH_18P_Closing);
            this.Load += new System.EventHandler(this.FormAdam5017H_17UH_18P_Load);
            this.panel2.ResumeLayout(false);
            this.gbxCalibration.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.tabControlChannel.ResumeLayout(false);
            this.tabPageChannel.ResumeLayout(false);
            this.tabPageModbus.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.gbxConfig.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		/// <summary>
		/// Reads the module's current configuration into the controls, then does one value refresh
		/// and starts timer1.
		/// </summary>
		private void FormAdam5017H_17UH_18P_Load(object sender, System.EventArgs e)
		{
            //20230428, Added for detecting modbus address setting error
            if (m_bIsModbusAddrError)
            {
                // The error is not shown here; the first tick reports it and closes the form.
                this.timer1.Enabled = true;
                return;
            }

			if (m_bModbus && adamCom!=null)
			{
				cbxChannel.SelectedIndex = -1;
                // Ranges are read from the highest channel down to 1; channel 7 is read only for
                // the three 5017 models.
                if (m_Adam5000Type == Adam5000Type.Adam5017H ||
                    m_Adam5000Type == Adam5000Type.Adam5017UH ||
                    m_Adam5000Type == Adam5000Type.Adam5017UHPlus)
                    RefreshConfiguration(7, false);
                RefreshConfiguration(6, false);
				RefreshConfiguration(5, false);
				RefreshConfiguration(4, false);
				RefreshConfiguration(3, false);
				RefreshConfiguration(2, false);
				RefreshConfiguration(1, false);
				// Changing from -1 to 0 raises cbxChannel_SelectedIndexChanged, which reads
				// channel 0 with i_bRefresh true so the range combo shows its range; that handler
				// also sets timer1.Enabled to true.
				cbxChannel.SelectedIndex=0;
				for (int i=0; i<m_iChTotal; i++)
				{
					// Every row is checked to match the all-enabled mask set in the Modbus
					// constructor.
					listViewChannel.Items[i].Checked=true;
				}
				m_iFailCount=0;
				m_iScanCount=0;
				timer1.Interval = m_iInterval;
				RefreshChannelValue();
				EnableCalibration(ClassBasicFcn.GetEnableCalibrationKey());
				Cursor.Current=Cursors.Default;
				timer1.Enabled = true;
			}
			else
			{
				// Burnout and integration are read only over the serial link and only for the
				// 5017UH.
				if (adamCom!=null && m_Adam5000Type == Adam5000Type.Adam5017UH)
				{
					RefreshIntegration();
					RefreshBurnOut();
				}
				RefreshFormat();
				cbxChannel.SelectedIndex = -1;
                if (m_Adam5000Type == Adam5000Type.Adam5017H ||
                    m_Adam5000Type == Adam5000Type.Adam5017UH ||
                    m_Adam5000Type == Adam5000Type.Adam5017UHPlus)
                    RefreshConfiguration(7, false);
                RefreshConfiguration(6, false);
				RefreshConfiguration(5, false);
				RefreshConfiguration(4, false);
				RefreshConfiguration(3, false);
				RefreshConfiguration(2, false);
				RefreshConfiguration(1, false);
				cbxChannel.SelectedIndex=0;
				// Reads the enable mask so later value refreshes know which channels to blank.
				RefreshChannelEnabled();
				m_iFailCount=0;
				m_iScanCount=0;
				timer1.Interval = m_iInterval;
				RefreshChannelValue();
				Cursor.Current=Cursors.Default;
				timer1.Enabled = true;
			}
		}

		/// <summary>
		/// Stops polling so no tick runs against controls that are closing.
		/// </summary>
		private void FormAdam5017H_17UH_18P_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			timer1.Enabled = false;
		}

		/// <summary>
		/// Reads the data format code into m_byFormat and selects it in the format combo; a failure
		/// is appended to the status bar's third panel.
		/// </summary>
		private void RefreshFormat()
		{
			if (adamCom!=null)
			{
				if (adamCom.AnalogInput(m_iAddr).GetDataFormat(m_iSlot, out m_byFormat))
					cbxDataformat.SelectedIndex = AnalogInput.GetDataFormatIndex(m_Adam5000Type, m_byFormat);
				else
					m_statusBarMain.Items[2].Text+="GetDataFormat() failed;";
			}
			else
			{
				if (adamUDP.AnalogInput().GetDataFormat(m_iSlot, out m_byFormat))
					cbxDataformat.SelectedIndex = AnalogInput.GetDataFormatIndex(m_Adam5000Type, m_byFormat);
				else
					m_statusBarMain.Items[2].Text+="GetDataFormat() failed;";
			}
		}

		/// <summary>
		/// Uses the serial link only; UpScale selects entry 0 and any other map value selects entry
		/// 1.
		/// </summary>
		private void RefreshBurnOut()
		{
			Adam5017UH_BurnoutMap out_status;
			// A failure replaces, rather than appends to, the third status panel text.
			if (adamCom.AnalogInput(m_iAddr).GetBurnoutMap(m_iSlot,out out_status))
			{
				if(out_status == Adam5017UH_BurnoutMap.UpScale)
					cbxBurnout.SelectedIndex = 0;
				else
					cbxBurnout.SelectedIndex = 1;
            }
            else
				m_statusBarMain.Items[2].Text="GetBurnoutMap() failed!";
		}

		/// <summary>
		/// Uses the serial link only; a reported value of 0 selects entry 0 and any other value
		/// selects entry 1.
		/// </summary>
		private void RefreshIntegration()
		{
			byte out_status;
			if (adamCom.AnalogInput(m_iAddr).GetIntegration(m_iSlot,out out_status))
			{
				if(out_status == 0)
					cbxIntegration.SelectedIndex = 0;
				else
					cbxIntegration.SelectedIndex = 1;
            }
            else
                m_statusBarMain.Items[2].Text = "GetIntegration() failed!";
		}

		/// <summary>
		/// Reads one channel's range code, writes its name into the range column, and with
		/// i_bRefresh selects it in the range combo; errors go to the status bar.
		/// </summary>
		private void RefreshConfiguration(int i_iChannel, bool i_bRefresh)
		{
			byte byTemp=0;
			try
			{
				bool bRet;
				if (adamCom!=null)
				{
					if (!m_bModbus)
						bRet = adamCom.AnalogInput(m_iAddr).GetInputRange(m_iSlot, i_iChannel, out byTemp);
					else
					{
						// Modbus mode reads 8 range registers for the slot each call, e.g. slot 1
						// starts at 10209, so every call refreshes the whole m_byRange array.
						int iModbusAddr=10201+m_iSlot*8;
						byte[] byRegister;
						bRet = adamCom.Modbus(m_iAddr).ReadHoldingRegs(iModbusAddr, 8, out byRegister);

                        //20220323, Added for resolving odd Modbus address issue
                        for (int i = 0; i < m_iChTotal; i++)
                        {
                            // Bytes are swapped within each pair: register bytes [a, b, c, d] give
                            // ranges [b, a, d, c].
                            if (i % 2 == 0)
                                m_byRange[i] = byRegister[i + 1];
                            else
                                m_byRange[i] = byRegister[i - 1];
                        }
                    }
                }
				else
					bRet = adamUDP.AnalogInput().GetInputRange(m_iSlot, i_iChannel, out byTemp);
				if (bRet)
				{
					// In Modbus mode the code comes from the array that was just filled, not from
					// byTemp.
					if (!m_bModbus)
						m_byRange[i_iChannel] = byTemp;
					else
						byTemp = m_byRange[i_iChannel];
                    string sName = AnalogInput.GetRangeName(m_Adam5000Type, byTemp);
					listViewChannel.Items[i_iChannel].SubItems[2].Text=sName;
					if (i_bRefresh)
						cbxInputRange.SelectedIndex = AnalogInput.GetRangeIndex(m_Adam5000Type, byTemp);
				}
				else
					m_statusBarMain.Items[2].Text+="GetRangeCode() failed;";
			}
			catch (Exception er)
			{
				m_statusBarMain.Items[2].Text+="RefreshConfiguration("+er.Message+")";
			}
		}

		/// <summary>
		/// Reads the module's enable mask into m_bChEnabled and mirrors it in the list checkboxes,
		/// blanking the values of disabled channels.
		/// </summary>
		private void RefreshChannelEnabled()
		{
			bool[] bTemp;
			bool bRet;
			if (adamCom!=null)
			{
				bRet = adamCom.AnalogInput(m_iAddr).GetChannelEnabled(m_iSlot, m_iChTotal, out bTemp);
			}
			else
				bRet = adamUDP.AnalogInput().GetChannelEnabled(m_iSlot, m_iChTotal, out bTemp);
			if (bRet)
			{
				Array.Copy(bTemp, 0, m_bChEnabled, 0, m_iChTotal);
				for (int i=0; i<m_iChTotal; i++)
				{
					listViewChannel.Items[i].Checked = m_bChEnabled[i];
					if (!m_bChEnabled[i])
						listViewChannel.Items[i].SubItems[1].Text = "*****";
				}
			}
			else
				m_statusBarMain.Items[2].Text+="GetChannelEnabled() failed;";
		}

		/// <summary>
		/// Reads all channel values over the active transport, formats them into the value column
		/// and feeds the trend window; returns false if a read fails, and on the serial path also
		/// for a format code other than 0 or 2.
		/// </summary>
		private bool RefreshChannelValue()
		{
            // Status registers start at slot*16+101 and hold two words per channel, e.g. slot 2
            // starts at 133 with 16 words for 8 channels.
            int iModbusAdrrDydOffSet = (m_iSlot * 16) + 101; //2024/12/18, Added for 5017H|5017UH|5017UHC R2.2P AI dynamic offset
			int i;
			int[] iValues;
            int[] iValuesDydOffset = new int[m_iChTotal * 2];   //2024/12/18, Added for 5017H|5017UH|5017UHC R2.2P AI dynamic offset
            float[] fValues;
			string sTemp;

            //Added for temperature disconnect status on 20230927
            string[] temperatureStatus;
            bool bOffsetTempStatus = false;
            bool bIstempChannel = false;
            // Models other than the three listed keep bIstempChannel false, so temperatureChannel
            // is never consulted for them.
            Byte temperatureChannel=255;
            if (m_Adam5000Type == Adam5000Type.Adam5017H)
            {
                bIstempChannel = true;
                temperatureChannel = 10;
            }
            else if (m_Adam5000Type == Adam5000Type.Adam5017UH)
            {
                bIstempChannel = true;
                temperatureChannel = (byte)11;
            }
            else if (m_Adam5000Type == Adam5000Type.Adam5018P)
            {
                bIstempChannel = true;
                temperatureChannel = 7;
            }

            if (adamCom!=null)
			{
				if (!m_bModbus)
				{
					// Format 0 returns floats, format 2 returns integers shown in hex.
					if (m_byFormat==(byte)0)
					{
						if (adamCom.AnalogInput(m_iAddr).GetValues(m_iSlot, m_iChTotal, out fValues))
						{
							if (m_Adam5000Type == Adam5000Type.Adam5017UH)
							{
								for (i=0; i<m_iChTotal; i++)
								{
									if (m_byRange[i]==(byte)0x07)
									{
										// On the 5017UH, readings below 4.0 on range code 0x07 are
										// raised to 4.0 before display and trending.
										if (fValues[i] < 4.0)
											fValues[i] = 4.0f;
									}
								}
							}
							if (frmWaveScan!=null)
							{
								double[] dbTemp=new double[fValues.Length];
								for (i=0; i<fValues.Length; i++)
								{
									dbTemp[i]=fValues[i];
								}
								frmWaveScan.RefreshWaveScanGraph(dbTemp);
							}
							// A single format string taken from channel 0's range is used for
							// every channel, so mixed ranges share its decimal places.
							sTemp = AnalogInput.GetFloatFormat(m_Adam5000Type, m_byRange[0]);
							for (i=0; i<m_iChTotal; i++)
							{
								if (m_bChEnabled[i])
									listViewChannel.Items[i].SubItems[1].Text=fValues[i].ToString(sTemp);
								else
									listViewChannel.Items[i].SubItems[1].Text="*****";
							}
							return true;
						}
					}
					else if (m_byFormat==(byte)2)   // hex
					{
						if (adamCom.AnalogInput(m_iAddr).GetValues(m_iSlot, m_iChTotal, out iValues))
						{
							if (frmWaveScan!=null)
							{
								double[] dbTemp=new double[iValues.Length];
									for (i = 0; i < iValues.Length; i++)
									{
										dbTemp[i]=iValues[i];
									}
								frmWaveScan.RefreshWaveScanGraph(dbTemp);
							}
							// Four uppercase hex digits with a 0x prefix, e.g. 255 shows as
							// 0x00FF.
							sTemp = "X04";
							for (i = 0; i < m_iChTotal; i++)
							{
								if (m_bChEnabled[i])
									listViewChannel.Items[i].SubItems[1].Text = "0x"+iValues[i].ToString(sTemp);
								else
									listViewChannel.Items[i].SubItems[1].Text = "*****";
							}
							return true;
						}
					}
				}
				else
				{
					// Register offset within the window, e.g. a start of 40017 reads from 17.
					int iStartAddr=m_StarAddr%10000;				
					// Both the value and status reads must succeed; if either fails nothing on
					// screen changes and false is returned.
					if (adamCom.Modbus(m_iAddr).ReadHoldingRegs(iStartAddr, m_iChTotal, out iValues)
                        && adamCom.Modbus(m_iAddr).ReadHoldingRegs(iModbusAdrrDydOffSet, m_iChTotal*2, out iValuesDydOffset))
                    {
						fValues = new float[m_iChTotal];
                        temperatureStatus = new string[m_iChTotal];

						if (frmWaveScan!=null)
						{
							double[] dbTemp=new double[m_iChTotal];
							for (i=0; i<m_iChTotal; i++)
							{
								//20220323, Added for Modbus 300001-300008 display error
								if (iValues[i] > 32768)
									iValues[i] = iValues[i] - 65536;

								// Values above 32768 are made signed before scaling, e.g. 65535
								// becomes -1; iValues is changed in place, so the display loop
								// below sees the same value.
								dbTemp[i]=AnalogInput.GetScaledValue(m_Adam5000Type, m_byRange[i], iValues[i]);
							}
							frmWaveScan.RefreshWaveScanGraph(dbTemp);
						}
						sTemp = AnalogInput.GetFloatFormat(m_Adam5000Type, m_byRange[0]);

						for (i=0; i<m_iChTotal; i++)
						{
							// Each channel is scaled with its own range code.
							fValues[i] = AnalogInput.GetScaledValue(m_Adam5000Type, m_byRange[i], iValues[i]);
                            temperatureStatus[i] = "";
                            if (bIstempChannel == true && m_byRange[i] == temperatureChannel)
                                temperatureStatus[i] = UtClass.GetAiStatusInfoString(iValuesDydOffset[(i * 2) + 0]);
						}


                        for (i = 0; i < m_iChTotal; i++)
                        {
                            if (m_Adam5000Type == Adam5000Type.Adam5017UH)
                            {
                                if ((m_byRange[i] == (byte)0x07) && (fValues[i] < 4.0))
                                    fValues[i] = 4.0f;
                            }
                                

                            if (bIstempChannel == true && m_byRange[i] == temperatureChannel)
                            {
                                if (temperatureStatus[i] == "")
                                    listViewChannel.Items[i].SubItems[1].Text = fValues[i].ToString(sTemp);
                                else
                                    listViewChannel.Items[i].SubItems[1].Text = temperatureStatus[i];
                            }
                            else
                            {
                                // Every channel is shown here because the Modbus serial mode
                                // treats all channels as enabled.
                                listViewChannel.Items[i].SubItems[1].Text = fValues[i].ToString(sTemp);
                            }
                        }

                        // Columns are resized after the text changes.
                        ClassBasicFcn.AdjustListViewColumns(ref listViewChannel);
						return true;
					}
				}
			}
			else	// adamUDP!=null and adamCom==null
			{
                // Same window rule as the constructor: slot*8+1 by default, m_StarAddr modulo
                // 10000 when the firmware reports one.
                int iModbusAdrrIndex = (m_iSlot * 8) + 1;
                if (m_bIsFW_SupportModbus)
                {
                    iModbusAdrrIndex = m_StarAddr % 10000;
                }
                // Older firmware skips the status read and treats it as successful, leaving
                // iValuesDydOffset as its zero-filled array so every status lookup uses 0.
                if (m_bIsFW_SupportDetectAiStatus)
                {
                    if (adamModbus.Modbus().ReadHoldingRegs(iModbusAdrrDydOffSet, m_iChTotal * 2, out iValuesDydOffset))
                        bOffsetTempStatus = true;
                    else
                        bOffsetTempStatus = false;
                }
                else
                    bOffsetTempStatus = true;

                
                // Values come from the Modbus socket even though configuration uses adamUDP.
                if (adamModbus.Modbus().ReadHoldingRegs(iModbusAdrrIndex, m_iChTotal, out iValues) && bOffsetTempStatus == true)
                {
					fValues = new float[m_iChTotal];
                    temperatureStatus = new string[m_iChTotal];
                    for (i = 0; i < m_iChTotal; i++)
                    {
                        fValues[i] = AnalogInput.GetScaledValue(m_Adam5000Type, m_byRange[i], iValues[i]);
                        temperatureStatus[i] = "";
                        if (bIstempChannel == true && m_byRange[i] == temperatureChannel)
                            temperatureStatus[i] = UtClass.GetAiStatusInfoString(iValuesDydOffset[(i*2)+0]);
                    }
					if (frmWaveScan!=null)
					{
						double[] dbTemp=new double[m_iChTotal];
						for (i=0; i<m_iChTotal; i++)
						{
							dbTemp[i]=fValues[i];
						}
						frmWaveScan.RefreshWaveScanGraph(dbTemp);
					}
					sTemp = AnalogInput.GetFloatFormat(m_Adam5000Type, m_byRange[0]);
					// Updates are batched so the list repaints once per tick.
					listViewChannel.BeginUpdate();
					for (i=0; i<m_iChTotal; i++)
					{
						if (m_bChEnabled[i])
						{
                            if (bIstempChannel == true && m_byRange[i] == temperatureChannel)
                            {
                                if (temperatureStatus[i] == "")
                                    listViewChannel.Items[i].SubItems[1].Text = fValues[i].ToString(sTemp);
                                else
                                    listViewChannel.Items[i].SubItems[1].Text = temperatureStatus[i];
                            }
                            else
                            {
                                listViewChannel.Items[i].SubItems[1].Text = fValues[i].ToString(sTemp);
                            }
                        }
						else
							listViewChannel.Items[i].SubItems[1].Text="*****";
					}
					listViewChannel.EndUpdate();
					ClassBasicFcn.AdjustListViewColumns(ref listViewChannel);
					return true;
				}
			}
			// Reached when a read failed, or for an unhandled format code on the serial path.
			return false;
		}

		/// <summary>
		/// Fills the Modbus tab with each channel's raw register value in decimal and hex and a
		/// description naming the channel's range; returns false when the read fails.
		/// </summary>
		private bool RefreshModbusValue()
		{
			int iModbusAdrr = (m_iSlot*8)+1;
			int i;
			int iTemp;
			string sTemp;
			int[] iValues;

			if (adamCom!=null)
			{
				// The serial path reads the window reported by the module; the network path uses
				// slot*8+1 unless the firmware reports a window.
				int iModbusAddr=m_StarAddr%10000;
				if (adamCom.Modbus(m_iAddr).ReadHoldingRegs(iModbusAddr, m_iChTotal, out iValues))
				{
					for (i=0; i<m_iChTotal; i++)
					{
						sTemp = AnalogInput.GetRangeName(m_Adam5000Type, m_byRange[i]);
						iTemp = iValues[i];
						listViewModbus.Items[i].SubItems[2].Text=iTemp.ToString();
						// "X04" pads to four hex digits, e.g. 4660 shows as 1234.
						listViewModbus.Items[i].SubItems[3].Text=iTemp.ToString("X04");
						listViewModbus.Items[i].SubItems[4].Text="Ch-"+i.ToString()+" : "+sTemp;
					}
					return true;
				}
			}
			else
			{
                if(m_bIsFW_SupportModbus)
                {
                    iModbusAdrr = m_StarAddr % 10000;
                }

                if (adamModbus.Modbus().ReadHoldingRegs(iModbusAdrr, m_iChTotal, out iValues))
				{
					for (i=0; i<m_iChTotal; i++)
					{
						sTemp = AnalogInput.GetRangeName(m_Adam5000Type, m_byRange[i]);
						// Only the network path blanks disabled channels; the serial path shows
						// every channel.
						if (m_bChEnabled[i])
						{
							iTemp = iValues[i];
							listViewModbus.Items[i].SubItems[2].Text=iTemp.ToString();
							listViewModbus.Items[i].SubItems[3].Text=iTemp.ToString("X04");
							listViewModbus.Items[i].SubItems[4].Text="Ch-"+i.ToString()+" : "+sTemp;
						}
						else
						{
							listViewModbus.Items[i].SubItems[2].Text="*****";
							listViewModbus.Items[i].SubItems[3].Text="****";
							listViewModbus.Items[i].SubItems[4].Text="Ch-"+i.ToString()+" : "+sTemp;
						}
					}
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// One polling cycle: refresh values for the visible tab and the alarms, update the status
		/// bar, try one reconnect of the Modbus socket after a failure, and suspend after repeated
		/// failures.
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e)
		{
            //20230428, Added for detecting modbus address setting error
            if (m_bIsModbusAddrError)
            {
                // Stops first so the modal message box cannot let another tick run.
                this.timer1.Enabled = false;
                MessageBox.Show("Modbuss address setting error!\nPlease check flexible modbus address setting and NodeID 8.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.Close();
                return; 
            }

			m_statusBarMain.Items[1].ForeColor=Color.Black;
			m_statusBarMain.Items[1].Text = "Polling (Interval="+timer1.Interval.ToString()+"ms): ";
			bool bRet, bRefreRet;
			// Tab 0 shows scaled values; any other tab shows raw registers.
			if (tabControlChannel.SelectedIndex==0)
				bRet = RefreshChannelValue();
			else
				bRet = RefreshModbusValue();
			// Alarms are refreshed on every tick, whichever tab is shown.
			bRefreRet = RefreshAlarm();
			if (bRet && bRefreRet)
			{
				m_iScanCount++;
				m_iFailCount = 0;
				m_statusBarMain.Items[1].BackColor = Color.Lime;
				m_statusBarMain.Items[1].Text+=m_iScanCount.ToString()+" times...";
			}
			else
			{
				// Only a dropped Modbus socket is reconnected; the serial link is never
				// reconnected here.
				if ((adamModbus!=null) && (adamModbus.Connected==false))
				{
					adamModbus.Disconnect();
					if (adamModbus.Connect(AdamType.Adam5000TCP, adamModbus.GetIP(), ProtocolType.Tcp))
					{
						m_statusBarMain.Items[1].BackColor = Color.Lime;
						m_statusBarMain.Items[1].Text += "Reconnect() done.";
						// A successful reconnect returns without counting a failure or a scan.
						return;
					}
					else
					{
						m_statusBarMain.Items[1].BackColor = Color.Yellow;
						m_statusBarMain.Items[1].Text+="Reconnect() failed!";
					}
				}
				m_iFailCount++;
				m_statusBarMain.Items[1].BackColor = Color.Yellow;
				m_statusBarMain.Items[1].Text+=m_iFailCount.ToString()+" failures...";
			}
			// The sixth consecutive failure stops polling until a handler turns the timer back on.
			if (m_iFailCount>5)
			{
				timer1.Enabled = false;
				m_statusBarMain.Items[1].BackColor = Color.Red;
				m_statusBarMain.Items[1].ForeColor = Color.White;
				m_statusBarMain.Items[1].Text+=" polling suspended!!";
				MessageBox.Show("Failed more than 5 times! Please check the physical connection!",
					"Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			// Also true while m_iScanCount is 0, so failing ticks before the first success each
			// trigger a collection.
			if (m_iScanCount%50==0)
			{
				GC.Collect();
			}
		}

		/// <summary>
		/// Converts a combo index into a format code, writes it, and on success reads it back so
		/// the combo and m_byFormat reflect the module.
		/// </summary>
		private void ApplyFormat(int idxDataformat)
		{
			byte byDataformat = AnalogInput.GetDataFormatCode(m_Adam5000Type, idxDataformat);
			bool bRet;
			if (adamCom!=null)
			{
				bRet = adamCom.AnalogInput(m_iAddr).SetDataFormat(m_iSlot, byDataformat);
			}
			else
				bRet = adamUDP.AnalogInput().SetDataFormat(m_iSlot, byDataformat);
			if ((bRet==true))
			{
				MessageBox.Show("Change data format done!", "Information");
				RefreshFormat();
			}
			else
				MessageBox.Show("Change data format failed!",
					"Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}

		/// <summary>
		/// Polling is paused so the message box shown by ApplyFormat cannot let ticks run.
		/// </summary>
		private void btnApplyFormat_Click(object sender, System.EventArgs e)
		{
			timer1.Enabled = false;
            ApplyFormat(cbxDataformat.SelectedIndex);
			timer1.Enabled = true;
		}

		/// <summary>
		/// Writes an input range either to all channels or to one. With bAllFollowCH0 it skips
		/// channels that already have the range, waits after each write, and stops at the first
		/// failure; afterwards it re-reads the written channels.
		/// </summary>
		private void ApplyConfig(bool bAllFollowCH0, int idxChannel, int idxRange, bool bShowDone)
		{
			int i;
			byte byRange;
			bool bRet=false;

			if (bAllFollowCH0)
			{
				cbxChannel.SelectedIndex = 0;
				byRange = AnalogInput.GetRangeCode(m_Adam5000Type, idxRange);
				FormPrompt frmPrompt=new FormPrompt();
				frmPrompt.label1.Text="Set InputRange.....";
				frmPrompt.Show();
				frmPrompt.IncreaseBar(5);
				frmPrompt.Update();
				// Only channels whose range differs are written; unchanged ones count as
				// successful.
				for (i=0; i<m_iChTotal; i++)
				{
					if (byRange != m_byRange[i])
					{
						if (adamCom!=null)
							bRet = adamCom.AnalogInput(m_iAddr).SetInputRange(m_iSlot, i, byRange);
						else
							bRet = adamUDP.AnalogInput().SetInputRange(m_iSlot, i, byRange);
						// Delay after each write: 4000 ms for a 5017H over serial, 1000 ms for a
						// 5017H over the network, 500 ms for other models.
						if (m_Adam5000Type == Adam5000Type.Adam5017H)
						{
							if (adamCom!=null)
								Thread.Sleep(4000);
							else
								Thread.Sleep(1000);
						}
						else
							Thread.Sleep(500);
					}
					else
						bRet = true;
					// Progress goes 10, 20, 30 and so on per channel; the prompt is closed before
					// any message box.
					frmPrompt.IncreaseBar(10+10*i);
					frmPrompt.Update();
					if (!bRet)
						break;
				}
				if (bRet)
				{
					frmPrompt.IncreaseBar(100);
					frmPrompt.Update();
					frmPrompt.Close();
					frmPrompt = null;
				}
				else
				{
					frmPrompt.Close();
					frmPrompt=null;
				}
				if (bRet)
				{
					MessageBox.Show("Change slot configuration done!", "Information");
					// Waits once more before re-reading every channel's range into m_byRange and
					// the list.
					Thread.Sleep(1000);
					for (i=0; i<m_iChTotal; i++)
						RefreshConfiguration(i, false);
				}
				else
					MessageBox.Show("Change slot configuration failed!",
						"Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			else
			{
				// Single-channel case; bShowDone lets btnLoad_Click show only one success message
				// for a whole file.
				i = idxChannel;
				byRange = AnalogInput.GetRangeCode(m_Adam5000Type, idxRange);
				if (byRange != m_byRange[i])
				{
					if (adamCom!=null)
						bRet = adamCom.AnalogInput(m_iAddr).SetInputRange(m_iSlot, i, byRange);
					else
						bRet = adamUDP.AnalogInput().SetInputRange(m_iSlot, i, byRange);
				}
				else
					bRet = true;
				if (bRet)
				{
					if (bShowDone)
						MessageBox.Show("Change slot configuration done!", "Information");
					// Waits before reading back so the module reports the new range.
					Thread.Sleep(1000);
					RefreshConfiguration(i, false);
				}
				else
					MessageBox.Show("Change slot configuration failed!",
						"Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}

		private void btnApplyConfig_Click(object sender, System.EventArgs e)
		{
			timer1.Enabled = false;
			ApplyConfig(cbRangeFollowCH0.Checked, cbxChannel.SelectedIndex, cbxInputRange.SelectedIndex, true);
			timer1.Enabled = true;
		}

		/// <summary>
		/// Writes the enable mask in one call and on success re-reads it, so the list checkboxes
		/// and m_bChEnabled match the module.
		/// </summary>
		private void ApplyCh(bool[] bChEnabled)
		{
			bool bRet;
			if (adamCom!=null)
				bRet = adamCom.AnalogInput(m_iAddr).SetChannelEnabled(m_iSlot, bChEnabled);
			else
				bRet = adamUDP.AnalogInput().SetChannelEnabled(m_iSlot, bChEnabled);
			if ((bRet==true))
			{
				MessageBox.Show("Change channel setting done!", "Information");
				RefreshChannelEnabled();
			}
			else
				MessageBox.Show("Change channel setting failed!",
					"Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}

		/// <summary>
		/// The mask to write is taken from the list checkboxes, one entry per channel.
		/// </summary>
		private void btnApplyCh_Click(object sender, System.EventArgs e)
		{
			timer1.Enabled = false;
			bool[] bChEnabled=new bool[m_iChTotal];
			for (int i=0; i<m_iChTotal; i++)
			{
				bChEnabled[i]=listViewChannel.Items[i].Checked;
			}
			ApplyCh(bChEnabled);
			timer1.Enabled = true;
		}

		/// <summary>
		/// Switching back to the channel tab re-reads the enable mask, except in serial Modbus mode
		/// where no mask is read; the failure count restarts.
		/// </summary>
		private void tabControlChannel_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			timer1.Enabled = false;
			if (tabControlChannel.SelectedIndex==0)
			{
				if (!m_bModbus || adamCom==null)
					RefreshChannelEnabled();
			}
			m_iFailCount=0;
			timer1.Enabled=true;
		}

		/// <summary>
		/// Opens the zero calibration dialog for the current transport; the range text comes from
		/// channel 0's range code.
		/// </summary>
		private void btnZeroCalib_Click(object sender, System.EventArgs e)
		{
			timer1.Enabled = false;
			string sName;
			if (m_Adam5000Type == Adam5000Type.Adam5017H)
				sName = "ADAM-5017H zero calibration";
			else if (m_Adam5000Type == Adam5000Type.Adam5017UH)
			{
				sName = "ADAM-5017UH zero calibration";
			}
            else if (m_Adam5000Type == Adam5000Type.Adam5017UHPlus)
            {
                sName = "ADAM-5017P zero calibration";
            }
            else
			{
				sName = "ADAM-5018P zero calibration";
			}
			string sRange = AnalogInput.GetZeroCalibrationName(m_Adam5000Type, m_byRange[0]);
			FormAICalibration dlg;
			if (adamCom!=null)
				dlg = new FormAICalibration(ref adamCom, FormAICalibration.CaliType.Zero, m_iAddr, m_iSlot, sName, sRange);
			else
				dlg = new FormAICalibration(ref adamUDP, FormAICalibration.CaliType.Zero, m_iSlot, sName, sRange);
			dlg.ShowDialog();
			dlg.Dispose();
			dlg=null;
			timer1.Enabled = true;
		}

		/// <summary>
		/// Same as zero calibration but for span; the range text again comes from channel 0.
		/// </summary>
		private void btnSpanCalib_Click(object sender, System.EventArgs e)
		{
			timer1.Enabled = false;
			string sName;
			if (m_Adam5000Type == Adam5000Type.Adam5017H)
				sName = "ADAM-5017H Span calibration";
			else if (m_Adam5000Type == Adam5000Type.Adam5017UH)
			{
				sName = "ADAM-5017UH Span calibration";
			}
            else if (m_Adam5000Type == Adam5000Type.Adam5017UHPlus)
            {
                sName = "ADAM-5017P Span calibration";
            }
            else
			{
				sName = "ADAM-5018P Span calibration";
			}
			string sRange = AnalogInput.GetSpanCalibrationName(m_Adam5000Type, m_byRange[0]);
			FormAICalibration dlg;
			if (adamCom!=null)
				dlg = new FormAICalibration(ref adamCom, FormAICalibration.CaliType.Span, m_iAddr, m_iSlot, sName, sRange);
			else
				dlg = new FormAICalibration(ref adamUDP, FormAICalibration.CaliType.Span, m_iSlot, sName, sRange);
			dlg.ShowDialog();
			dlg.Dispose();
			dlg=null;
			timer1.Enabled = true;
		}

		/// <summary>
		/// Reads the selected channel's range and selects it in the range combo, with polling
		/// paused during the read.
		/// </summary>
		private void cbxChannel_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			timer1.Enabled = false;
			RefreshConfiguration(cbxChannel.SelectedIndex, true);
			timer1.Enabled = true;
		}

		/// <summary>
		/// Reads the current CJC value first and opens the calibration dialog only if that read
		/// succeeds; the dialog starts with the value as text.
		/// </summary>
		private void btnCjcCalib_Click(object sender, System.EventArgs e)
		{
			timer1.Enabled = false;
			string sName="ADAM-5018P CJC calibration";
			if (adamCom!=null)
			{
				float fCjc;
				if (adamCom.AnalogInput(m_iAddr).GetCJCValue(m_iSlot, out fCjc))
				{
					FormCJCCalibration dlg;
					dlg = new FormCJCCalibration(ref adamCom, m_iAddr, m_iSlot, sName, fCjc.ToString());
					dlg.ShowDialog();
					dlg.Dispose();
				}
				else
					MessageBox.Show("Get CJC calibration value failed!",
						"Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			else
			{
				float fCjc;
				if (adamUDP.AnalogInput().GetCJCValue(m_iSlot, out fCjc))
				{
					FormCJCCalibration dlg;
					dlg = new FormCJCCalibration(ref adamUDP, m_iSlot, sName, fCjc.ToString());
					dlg.ShowDialog();
					dlg.Dispose();
				}
				else
					MessageBox.Show("Get CJC calibration value failed!",
						"Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			timer1.Enabled = true;
		}

		/// <summary>
		/// Reads the slot's Modbus start and end over serial; the two registers come back as four
		/// bytes, each pair read as one big-endian word.
		/// </summary>
		private void GetSatrtEndAddress()
		{
			byte[] Values;
			int iValue=0;

			// Two registers per slot, e.g. slot 3 reads from 10027.
			int iModbusAddress = 10021+(m_iSlot*2);
			if (adamCom.Modbus(m_iAddr).ReadHoldingRegs(iModbusAddress, 2, out Values))
			{
				// The bytes are joined as hex digits: 0x9C and 0x51 give "9C51", which is 40017.
				iValue = (int.Parse(Values[0].ToString("X02")+Values[1].ToString("X02"), System.Globalization.NumberStyles.HexNumber));
				m_StarAddr=iValue;
				iValue = (int.Parse(Values[2].ToString("X02")+Values[3].ToString("X02"), System.Globalization.NumberStyles.HexNumber));
				m_EndAddr=iValue;
			}
			else
				m_statusBarMain.Items[2].Text += "Modbus:GetAddressCondition() failed;";
		}


		/// <summary>
		/// Fills the alarm column. Serial Modbus reads two bitmask registers; the other paths ask
		/// each channel's high and low status. Returns false when a read fails.
		/// </summary>
		private bool RefreshAlarm()
		{
			int[] iValues;
			int HiAlarmFlag=0, LoAlarmFlag=0;
			if (m_bModbus && adamCom!=null)
			{
				// The first register holds low alarm bits and the second high alarm bits, one bit
				// per channel starting at bit 0.
				int iModbusAddr=10101+(m_iSlot*2);
				if (adamCom.Modbus(m_iAddr).ReadHoldingRegs(iModbusAddr, 2, out iValues))
				{
					LoAlarmFlag = iValues[0];
					HiAlarmFlag = iValues[1];
					for (int i=0;i<m_iChTotal; i++)
					{
						// A low alarm wins over a high alarm; e.g. a low mask of 5 (binary 101)
						// marks channels 0 and 2 as LowOn.
						if ((LoAlarmFlag%2)==1)
							listViewChannel.Items[i].SubItems[3].Text="LowOn";
						else if ((HiAlarmFlag%2)==1)
							listViewChannel.Items[i].SubItems[3].Text="HighOn"; 
						else
							listViewChannel.Items[i].SubItems[3].Text="*****"; 
						LoAlarmFlag=LoAlarmFlag>>1;
						HiAlarmFlag=HiAlarmFlag>>1;
					}
					return true;
				}
			}
			else
			{
				bool bHiAlarm;
				bool bLoAlarm;
				bool bRet;
				// Stops at the first failed channel and returns false, leaving later rows as they
				// were.
				for (int i=0; i<m_iChTotal; i++)
				{
					if (adamCom!=null)
						bRet = adamCom.Alarm(m_iAddr).GetStatus(m_iSlot, i, out bHiAlarm, out bLoAlarm);
					else
						bRet = adamUDP.Alarm().GetStatus(m_iSlot, i, out bHiAlarm, out bLoAlarm);
					if (bRet)
					{
						if (bHiAlarm && !bLoAlarm)
							listViewChannel.Items[i].SubItems[3].Text="HighOn";
						else if (!bHiAlarm && bLoAlarm)
							listViewChannel.Items[i].SubItems[3].Text="LowOn"; 
						else if (bHiAlarm && bLoAlarm)
							listViewChannel.Items[i].SubItems[3].Text="HighOn & LowOn"; 
						else
							listViewChannel.Items[i].SubItems[3].Text="*****"; 
					}
					if (bRet==false)
						return false;
				}
				return true;
			}
			// Reached only when the serial Modbus register read fails.
			return false;
		}

		/// <summary>
		/// When checked, channel 0 is selected and the channel combo is locked, matching
		/// ApplyConfig's all-channel mode.
		/// </summary>
		private void cbRangeFollowCH0_CheckedChanged(object sender, System.EventArgs e)
		{
			if (cbRangeFollowCH0.Checked) 
			{
				cbxChannel.SelectedIndex = 0;
				cbxChannel.Enabled = false;
			}
			else
				cbxChannel.Enabled = true;
		}

		/// <summary>
		/// Only changes the checkboxes; nothing is written until btnApplyCh_Click.
		/// </summary>
		private void cbEnableAll_CheckedChanged(object sender, System.EventArgs e)
		{
			int i=0;
			if (cbEnableAll.Checked) 
			{
				for (i=0; i<m_iChTotal; i++)
					listViewChannel.Items[i].Checked = true;
			}
			else
			{
                for (i=0; i<m_iChTotal; i++)
					listViewChannel.Items[i].Checked = false;
			}
		}

		/// <summary>
		/// Builds each channel's range limits and unit name from m_byRange and opens the trend
		/// window modally; RefreshChannelValue feeds it while it is open.
		/// </summary>
		private void btnWaveScan_Click(object sender, System.EventArgs e)
		{
			timer1.Enabled = false;
			float[] floLows=new float[m_iChTotal];
			float[] floHighs=new float[m_iChTotal];
			string[] sUnits=new string[m_iChTotal];
			for (int i=0; i<m_iChTotal; i++)
			{
				AnalogInput.GetRangeHighLow(m_Adam5000Type, m_byRange[i], out floLows[i], out floHighs[i]);
				sUnits[i]=AnalogInput.GetUnitName(m_Adam5000Type, m_byRange[i]);
			}
			if (frmWaveScan!=null)
				frmWaveScan=null;
			// The trend window receives timer1 and the enable mask by reference.
			frmWaveScan = new FormWaveScan(m_Adam5000Type.ToString(), ref timer1, ref m_bChEnabled, m_iChTotal, ref floLows, ref floHighs, ref sUnits, m_iInterval);
			frmWaveScan.ShowDialog();
			frmWaveScan.Dispose();
			frmWaveScan=null;

			// The interval is restored after the window closes, since the window holds timer1 by
			// reference.
			timer1.Interval = m_iInterval;
			timer1.Enabled = true;
		}

        /// <summary>
        /// Asks the module for a slot's Modbus start and length with a text command; on a reply
        /// containing "&gt;" it parses the start from four hex digits and the length from the rest,
        /// both in hex.
        /// </summary>
        private bool ReadModAddr(int iSlot, ref int iFourDigits, ref int iLen, ref AdamSocket i_adamUDP)
		{
			string strCmd="", strResponse="", strTemp="";
			// Slot 3 sends "$01PN03FF" followed by a carriage return.
			strCmd = "$01PN"+iSlot.ToString("X02")+"FF\r";
			if(i_adamUDP.AdamTransaction(strCmd, out strResponse))
			{
				if(strResponse.IndexOf(">")!=-1)
				{
					// Characters 3 to 6 of the reply are the start, and everything from character
					// 7 is the length code.
					strTemp = strResponse.Substring(3,4);
					iFourDigits = int.Parse(strTemp, System.Globalization.NumberStyles.HexNumber);
                    strTemp = strResponse.Substring(7);
                    iLen = int.Parse(strTemp, System.Globalization.NumberStyles.HexNumber);
					return true;
				}
				return false;
			}
			return false;
		}

        /// <summary>
        /// Turns the length code into an end address: codes 1 to 7 give start plus 0, 1, 3, 7, 15,
        /// 31 or 63, so code 4 covers 8 registers. Other codes give 0 for both ends. Returns false
        /// only when the query fails.
        /// </summary>
        private bool GetModStartAndEndAddress(ref AdamSocket i_adamUDP, ref int i_StartAddr, ref int i_EndAddr)
		{
			int iSlot = m_iSlot;
			int ifourDigit=0, iLen=0;
			if(ReadModAddr(iSlot, ref ifourDigit, ref iLen, ref i_adamUDP))
			{
                // Zero for both ends is what the network constructor treats as an address error.
                if (iLen == 0)      //20230327, Added for detecting modbus address setting error
                {
                    i_StartAddr = 0;
                    i_EndAddr = 0;
                }
                else if (iLen == 1)
				{
					i_StartAddr = ifourDigit;
					i_EndAddr = ifourDigit;
				}
				else if (iLen == 2)
				{
					i_StartAddr = ifourDigit;
					i_EndAddr = ifourDigit + 1;
				}
				else if (iLen == 3)
				{
					i_StartAddr = ifourDigit;
					i_EndAddr = ifourDigit + 3;
				}
				else if (iLen == 4)
				{
					i_StartAddr = ifourDigit;
					i_EndAddr = ifourDigit + 7;
				}
				else if (iLen == 5)
				{
					i_StartAddr = ifourDigit;
					i_EndAddr = ifourDigit + 15;
				}
				else if (iLen == 6)
				{
					i_StartAddr = ifourDigit;
					i_EndAddr = ifourDigit + 31;
				}
				else if (iLen == 7)
				{
					i_StartAddr = ifourDigit;
					i_EndAddr = ifourDigit + 63;
				}
				else
				{
					i_StartAddr = 0;
					i_EndAddr = 0;
				}
				return true;
			}
			return false;
		}

        /// <summary>
        /// Saves the format combo index, each channel's range code and the enable mask as three
        /// one-row tables in an XML data set.
        /// </summary>
        private void btnSave_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog dlg =new SaveFileDialog();
			dlg.Filter = "xml files (*.xml)|*.xml";
			dlg.FilterIndex =2;
			dlg.RestoreDirectory =true;
			dlg.FileName = "CFG_"+m_Adam5000Type.ToString(); 
			if (dlg.ShowDialog() == DialogResult.OK)
			{						
				try
				{						
					// The data set name includes the model, and btnLoad_Click rejects files whose
					// name does not match.
					DataSet dSet = new DataSet("CFG_"+m_Adam5000Type.ToString());
					DataTable dTable;
					DataRow dRow;
					//info...........................................
					dTable =new DataTable("Module");
					dTable.Columns.Add("Dataformat");
					dRow = dTable.NewRow();
					dRow["Dataformat"]= cbxDataformat.SelectedIndex.ToString();
					dTable.Rows.Add(dRow);					
					dSet.Tables.Add(dTable);
					//channel analog input channel...
					dTable =new DataTable("AiRange");
					for(int i=0;i<m_iChTotal; i++)
						dTable.Columns.Add("Ch"+i.ToString());
					dRow = dTable.NewRow();
					// Range codes are saved as numbers, not as combo indexes, so they stay correct
					// if the list order differs.
					for(int i=0;i<dTable.Columns.Count;i++)
						dRow[i]= m_byRange[i].ToString();
					dTable.Rows.Add(dRow);					
					dSet.Tables.Add(dTable);
					dTable =new DataTable("AiMask");
					for(int i=0;i<m_iChTotal; i++)
						dTable.Columns.Add("Ch"+i.ToString());
					dRow = dTable.NewRow();
					// Mask entries are saved as "True"/"False" strings, which Convert.ToBoolean
					// reads back.
					for(int i=0;i<dTable.Columns.Count;i++)
						dRow[i]= m_bChEnabled[i].ToString();
					dTable.Rows.Add(dRow);					
					dSet.Tables.Add(dTable);
                    //info...........................................
                    Cursor.Current = Cursors.WaitCursor;
					ClassBasicFcn.SaveXmlDataset(dlg.FileName, ref dSet);
					Cursor.Current= Cursors.Default;
				}
				catch (Exception ex)
				{
					string message = ex.Message;							
					string caption = "Exception";					
					MessageBox.Show(message,caption,MessageBoxButtons.OK,MessageBoxIcon.Hand,MessageBoxDefaultButton.Button1);						
				}					
			}		  
		}

		/// <summary>
		/// Applies a saved configuration in order: data format, then each channel's range, then the
		/// enable mask. Each step is skipped if its table is missing, and any exception is shown in
		/// a message box.
		/// </summary>
		private void btnLoad_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog dlg =new OpenFileDialog();
			dlg.Filter = "xml files (*.xml)|*.xml";
			dlg.FilterIndex =0;
			dlg.RestoreDirectory =true ;
			if (dlg.ShowDialog() == DialogResult.OK)
			{						
				try
				{
					DataSet dSet;
					DataTable dTable;
					DataRow dRow;
					if(ClassBasicFcn.GetXmlDataset(dlg.FileName,out dSet))
					{	
						// A file saved for another model is refused before anything is written.
						if(dSet.DataSetName!="CFG_"+m_Adam5000Type.ToString())
						{
							MessageBox.Show("The file is illegal!\nPlease select the configuration file of "+
                                            m_Adam5000Type.ToString(), "Error", MessageBoxButtons.OK, 
                                            MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
							return;
						}
						//info...........................................						
						dTable = dSet.Tables["Module"];
						if(dTable!=null)	
							ApplyFormat(Convert.ToInt32(dTable.Rows[0]["Dataformat"].ToString()));						
						this.Update();	
						//channel analog input channel...
						dTable = dSet.Tables["AiRange"];
						if(dTable!=null)
						{
							dRow = dTable.Rows[0];
							Cursor.Current = Cursors.WaitCursor;
							for(int i=0;i<dTable.Columns.Count;i++)
							{
								// Only the last channel shows the "done" message; each call still
								// waits one second before reading back.
								if (i == dTable.Columns.Count-1)
									ApplyConfig(false, i, AnalogInput.GetRangeIndex(m_Adam5000Type, Convert.ToByte(dRow[i])), true);
								else
									ApplyConfig(false, i, AnalogInput.GetRangeIndex(m_Adam5000Type, Convert.ToByte(dRow[i])), false);
							}
							Cursor.Current = Cursors.Default;
						}
						this.Update();	
						dTable = dSet.Tables["AiMask"];
						if(dTable!=null)
						{
							// The mask length comes from the file's column count rather than
							// m_iChTotal.
							bool[] bChEnabled = new bool[dTable.Columns.Count];
							dRow = dTable.Rows[0];
							for(int i=0;i<dTable.Columns.Count;i++)
							{
								bChEnabled[i]= Convert.ToBoolean(dRow[i]);
							}
							ApplyCh(bChEnabled);
						}
						
						//info...........................................						
                    }
					
				}
				catch (Exception ex)
				{
					string message = ex.Message;							
					string caption = "Exception";					
					MessageBox.Show(message,caption,MessageBoxButtons.OK,MessageBoxIcon.Hand,MessageBoxDefaultButton.Button1);						
				}					
			}		  
		}

		/// <summary>
		/// Writes the burnout choice over the serial link (entry 0 is UpScale, anything else
		/// DownScale) and reads it back on success.
		/// </summary>
		private void btnApplyBurnout_Click(object sender, System.EventArgs e)
		{
			Adam5017UH_BurnoutMap status;
			if(cbxBurnout.SelectedIndex == 0)
				status = Adam5017UH_BurnoutMap.UpScale;
			else
				status = Adam5017UH_BurnoutMap.DownScale;
			if (adamCom.AnalogInput(m_iAddr).SetBurnoutMap(m_iSlot, status))
			{
				MessageBox.Show("Apply successfully!", "Information");
				RefreshBurnOut();
			}
			else
				MessageBox.Show("Failed to apply burnout status!", "Error", 
					MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
		}

		/// <summary>
		/// Writes integration value 0 for the first entry and 1 otherwise over the serial link,
		/// then reads it back on success.
		/// </summary>
		private void btnApplyIntegration_Click(object sender, System.EventArgs e)
		{
			byte iStatus;
			if(cbxIntegration.SelectedIndex == 0)
				iStatus = 0x00;
			else
				iStatus = 0x01;
			if (adamCom.AnalogInput(m_iAddr).SetIntegration(m_iSlot, iStatus))
			{
				MessageBox.Show("Apply successfully!", "Information");
				RefreshIntegration();
			}
			else
				MessageBox.Show("Failed to apply integration time!", "Error", 
					MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
		}
    }
}
