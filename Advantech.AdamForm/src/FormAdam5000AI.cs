/*
 * A Windows Forms page that shows and configures the analog-input module in one slot. The module
 * is reached either through the adamUDP and adamModbus sockets or through an AdamCom serial link,
 * and the serial link works through library calls or through raw Modbus registers when m_bModbus
 * is set. Each constructor probes the module and fills fields with the channel count, range codes,
 * config bits and Modbus address window, then fills the combo boxes and list views and sets
 * m_Initial. The Load handler reads the current settings and starts timer1, whose ticks poll
 * values and alarms until failures pile up. Apply, calibration, trend and save/load handlers stop
 * the timer while they talk to the module and restart it afterwards.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Net.Sockets;

using Advantech.Adam;
using Advantech.IOUserCtl;

namespace Advantech.AdamForm
{
	/// <summary>
	/// One form instance serves one slot, and the two constructors decide which transport is live:
	/// adamCom is null on the socket path and adamUDP and adamModbus are null on the serial path.
	/// Most methods branch on adamCom != null, so that null check is the transport switch.
	/// </summary>
	public class FormAdam5000AI : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.CheckBox cbRangeFollowCH0;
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
        private System.Windows.Forms.Button btnWaveScan;
        private System.Windows.Forms.CheckBox cbEnableAll;
        private System.Windows.Forms.ListView listViewChannel;
        private System.Windows.Forms.Button btnApplyCh;
        private System.Windows.Forms.TabPage tabPageModbus;
        private System.Windows.Forms.ListView listViewModbus;
        private System.Windows.Forms.ColumnHeader columnHeaderLocation;
        private System.Windows.Forms.ColumnHeader columnHeaderType;
        private System.Windows.Forms.ColumnHeader columnHeaderValDec;
        private System.Windows.Forms.ColumnHeader columnHeaderValHex;
        private System.Windows.Forms.ColumnHeader columnHeaderDescription;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnCjcCalib;
        private System.Windows.Forms.Button btnSpanCalib;
        private System.Windows.Forms.Button btnZeroCalib;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.GroupBox gbxCalibration;
        private System.Windows.Forms.GroupBox gbxConfig;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnLoad;
		private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Label lblTitle;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
        /// <summary>
        /// Items[0] holds the module name, Items[1] the polling counter and colour, and Items[2]
        /// gathers error messages. Many methods append to Items[2] with +=, so its text grows
        /// across calls.
        /// </summary>
        private StatusStrip m_statusBarMain;
        private AdamSocket adamUDP;
        private AdamSocket adamModbus;
        private AdamCom adamCom;

		/// <summary>
		/// The _35017 type takes its range list from the library's per-type table rather than from
		/// m_byRangeSupport, and ApplyConfig, RefreshConfiguration and the trend setup all follow
		/// that same split.
		/// </summary>
		private Adam5000Type m_Adam5000Type;

		private int m_iAddr;
		private int m_iSlot;
		private int m_iChTotal;
		private int m_iInterval;
		private int m_iFailCount;
		private int m_iScanCount;

		/// <summary>
		/// One flag per channel, length m_iChTotal. RefreshChannelValue and RefreshModbusValue
		/// print "*****" for a disabled channel instead of its value.
		/// </summary>
		private bool[] m_bChEnabled;

		/// <summary>
		/// Only the low two bits are used. RefreshChannelValue on the serial non-Modbus path reads
		/// values only for format 0 (engineering) or 2 (hex code); any other format returns false.
		/// </summary>
		private byte m_byFormat;
		/// <summary>
		/// Range code per channel, indexed by channel number. It is filled by GetUnknownModuleInfo,
		/// by RefreshConfiguration or, in serial Modbus mode, by unpacking holding registers.
		/// Values are formatted and scaled by this code.
		/// </summary>
		private byte[] m_byRange;
		private FormWaveScan frmWaveScan;    
		private byte m_byMask;
		/// <summary>
		/// Bits 0 to 3 mark which data formats the module offers, and bit 7 (0x80) shows the CJC
		/// calibration button.
		/// </summary>
		private byte m_byConfig;
		private string m_szModuleID;

		private bool m_Initial;
		private byte[] m_byRangeSupport;
		private string m_szModuleName;

		private bool m_bModbus;
		/// <summary>
		/// On the socket path this is a plain register number (slot*8+1 by default, or the flexible
		/// address read from the module). In serial Modbus mode it is the 4xxxx-style address from
		/// GetSatrtEndAddress, so readers take it modulo 10000.
		/// </summary>
		private int m_StarAddr;
		private int m_EndAddr;

		private string m_CalibrationZero;
		private string m_CalibrationSpan;
       
        private bool m_bIsFW_SupportModbus;               //是否支持flexible modbus
        private bool m_bIsFW_SupportDetectAiStatus;       //是否支持power on open check
        private Button btnUserOffsetCalib;
        /// <summary>
        /// Set when the flexible address query reports a zero-length window. Load then only starts
        /// the timer, whose first tick shows an error box and closes the form.
        /// </summary>
        private bool m_bIsModbusAddrError;
        /// <summary>
        /// Non-null only while the user-offset dialog is open. RefreshChannelValue uses it to push
        /// measured values and CJC temperatures into that dialog.
        /// </summary>
        private FormCJCCalibrationMultiCh5018 formCJCCalibrationMultiCh;
        private Label labelCalibration;

        /// <summary>
        /// Counts down on each click of the Calibration label; the CJC button appears when it
        /// reaches exactly zero.
        /// </summary>
        private int m_remain_click_count_before_show_cjc_button = 5;



		/// <summary>
		/// Socket-path constructor. Four module queries must succeed in order, and the first
		/// failure disables the panels, writes a status message, leaves m_Initial false and returns
		/// early. Load then closes the form because m_Initial is false. i_iTimeout[3] becomes the
		/// polling interval.
		/// </summary>
		public FormAdam5000AI(ref StatusStrip statusBarMain, ref AdamSocket adamUDP, ref AdamSocket adamModbus, int i_iSlot, Adam5000Type i_Adam5000Type, int[] i_iTimeout)
		{
			InitializeComponent();

            ControlExtensions.DoubleBuffering(listViewChannel, true);
            ControlExtensions.DoubleBuffering(listViewModbus , true);

			m_statusBarMain = statusBarMain; 

			this.adamUDP = adamUDP;
			this.adamModbus = adamModbus;
			this.adamCom = null;

			m_iSlot = i_iSlot;
			m_Adam5000Type = i_Adam5000Type;
			m_iInterval = i_iTimeout[3];
            m_bIsModbusAddrError = false;

			// Supplies the channel count, per-channel range codes, mask and config byte that every
			// later step relies on. Without them the list views cannot be sized.
			if (!this.adamUDP.AnalogInput().GetUnknownModuleInfo(                
				m_iSlot, 
				out m_iChTotal,
				out m_byRange,
				out m_byMask,
				out m_byConfig,
				out m_szModuleID))
			{
				this.tabControlChannel.Enabled = false;
				this.panel1.Enabled = false;
				this.panel2.Enabled = false;

				m_statusBarMain.Items[2].Text = "GetUnknownModuleInfo() failed!";

				m_Initial = false;
				return;
			}
            
            if (!this.adamUDP.AnalogInput().GetUnknownRangeSupport(           
				m_iSlot, 
				out m_byRangeSupport))
			{
				this.tabControlChannel.Enabled = false;
				this.panel1.Enabled = false;
				this.panel2.Enabled = false;

				m_statusBarMain.Items[2].Text = "GetUnknownRangeSupport() failed!";

				m_Initial = false;
				return;
			}
            
            if (!this.adamUDP.AnalogInput().GetUnknownModuleName(             
				m_iSlot, 
				out m_szModuleName))
			{
				this.tabControlChannel.Enabled = false;
				this.panel1.Enabled = false;
				this.panel2.Enabled = false;

				m_statusBarMain.Items[2].Text = "GetUnknownModuleName() failed!";

				m_Initial = false;
				return;
			}
            
            // A calibration read failure is not fatal: only the calibration panel is disabled, and
            // setup goes on with m_Initial set to true.
            if (!this.adamUDP.AnalogInput().GetCalibrationValues(             
				m_iSlot, 
				out m_CalibrationZero,
				out m_CalibrationSpan))
			{
				this.panel2.Enabled = false;

				m_statusBarMain.Items[2].Text = "GetCalibrationValues() failed!";
			}

			m_Initial = true;
            
			int i, j, c;

			// For _35017 the input-range combo is filled from the library table by index, so combo
			// index j corresponds to GetRangeCode(type, j). For other types, index j corresponds
			// to m_byRangeSupport[j]. ApplyConfig depends on this same mapping.
			if (m_Adam5000Type == Adam5000Type._35017)
			{
				this.cbxDataformat.Enabled = false;
				this.btnApplyFormat.Enabled = false;

				c = AnalogInput.GetRangeTotal(m_Adam5000Type);
				for (j = 0; j < c; j++)
				{	
					this.cbxInputRange.Items.Add(AnalogInput.GetRangeName(m_Adam5000Type, AnalogInput.GetRangeCode(m_Adam5000Type, j)));
				}
                // Config bit 7 set, for example m_byConfig = 0x83, makes the CJC calibration
                // button visible.
                if (Convert.ToByte(m_byConfig & 0x80) == 0x80)
                {
                    this.btnCjcCalib.Visible = true;
                }                                   
			}
            else
            {
                this.cbxDataformat.Enabled = false;
                this.btnApplyFormat.Enabled = false;

                c = m_byRangeSupport.Length;
                for (j = 0; j < c; j++)
                {
                    this.cbxInputRange.Items.Add(AnalogInput.GetRangeName(m_byRangeSupport[j]));
                }

                string strRefVer = "2.007 B31";
                // A return of 1 means the firmware meets the given detail version; the user-offset
                // button is then shown in place of the CJC button.
                if (UtClass.ChkFwDetailVersionSupport(ref adamUDP, strRefVer) == 1)
                {
                    this.btnUserOffsetCalib.Visible = true;
                }
                else if (Convert.ToByte(m_byConfig & 0x80) == 0x80) 
                {
                    this.btnCjcCalib.Visible = true;
                }
            }

			c = 4;
			for (j = 0; j < c; j++)
			{
				// Tests bit j of the config byte. With m_byConfig = 0x05, bits 0 and 2 are set, so
				// format names 0 and 2 are added in that order. RefreshFormat later uses the low
				// two bits of the format as the combo index.
				if (((m_byConfig >> j) % 2) == 1)
				{
					this.cbxDataformat.Items.Add(AnalogInput.GetDataFormatName(Convert.ToByte(j)));
				}
			}

            lblTitle.Text = m_szModuleName + " (MODBUS)";
			m_statusBarMain.Items[0].Text = m_szModuleName + ":";

            //Get flexible modbus address info
			m_StarAddr = 0;
			m_EndAddr = 0;
            m_bIsFW_SupportModbus = false;
            m_bIsFW_SupportDetectAiStatus = false;

            // Default register window of eight per slot. Slot 2 gives start 17 and end 25. These
            // values stay in place when the firmware check fails or reports no flexible
            // addressing.
            m_StarAddr = m_iSlot * 8 + 1;
            m_EndAddr = m_StarAddr + 8;

            
            // A result of -1 is treated as a failed firmware read and only noted in the status
            // bar. A result of 1 turns on flexible addressing. Any other value falls back to the
            // slot-based defaults.
            int iRet = UtClass.ChkFwSup_5kTCP(ref adamUDP
                    , 1.41f);			//Fw version > ver1.41
            if (iRet != -1)
            {
                try
                {
                    if (iRet == 1)
                    {
                        m_bIsFW_SupportModbus = true;
 #region Check FW version support "Detect AI module status" or not
                        // "Detect AI module status" = "Power on open check" + "DCS/Process alarm" +
                        //                             "IR current mode" + "DI continue mode filter Ex"
                        //Start
                        iRet = UtClass.ChkFwSup_5kTCP(ref adamUDP
                            , 1.43f);			//Fw version > ver1.43
                        if (iRet == 1)
                        {
                            m_bIsFW_SupportDetectAiStatus = true;
                        }
 #endregion               
                        // Overwrites the default start and end with the window the module reports.
                        // On failure the defaults stay and only a status message is added.
                        if (!GetModStartAndEndAddress(ref this.adamUDP
                            , ref m_StarAddr
                            , ref m_EndAddr))
                        {
                            m_statusBarMain.Items[2].Text += "GetModStartAndEndAddress() failed;";
                        }                        
                       

                        // GetModStartAndEndAddress sets both addresses to zero when the reported
                        // length code is 0 or above 7. That case is treated as a configuration
                        // error for the Load and timer handlers.
                        if (m_StarAddr == 0 && m_EndAddr == 0)
                        {
                            m_bIsModbusAddrError = true;
                        }
                    }
                    else
                    {
                        m_bIsFW_SupportModbus = false;
                        m_StarAddr = m_iSlot * 8 + 1;
                        m_EndAddr = m_StarAddr + 8;
                    }
                }
                catch
                {
                }
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GetFirmwareVer() failed;";
            }


            if (m_bIsFW_SupportModbus)
            {
                // The loop increments i before adding each row, so starting one below m_StarAddr
                // makes the first row show m_StarAddr itself. Start 17 gives rows 17, 18 and so
                // on.
                i = m_StarAddr - 1;
            }
            else
            {
                // Without flexible addressing the Location column shows 4xxxxx-style numbers. Slot
                // 1 gives rows 40009, 40010 and so on, because of the pre-increment.
                i = 40000 + m_iSlot * 8;
            }
			// Builds one channel-combo entry and one Modbus row per channel. Row j is addressed by
			// index later, so row order must match channel order.
			for (j = 0; j < m_iChTotal; j++)
			{
				this.cbxChannel.Items.Add(j.ToString());
												
				i = i + 1;
				this.listViewModbus.Items.Add(new ListViewItem(i.ToString()));
				this.listViewModbus.Items[j].SubItems.Add("Word");
				this.listViewModbus.Items[j].SubItems.Add("*****");
				this.listViewModbus.Items[j].SubItems.Add("****");
				this.listViewModbus.Items[j].SubItems.Add("----");
			}
			
			// Channel rows start with placeholder text; RefreshConfiguration, RefreshChannelValue
			// and RefreshAlarm later fill sub-items 2, 1 and 3.
			m_bChEnabled = new bool[m_iChTotal];
			for (j = 0; j < m_iChTotal; j++)
			{
				this.listViewChannel.Items.Add(new ListViewItem(j.ToString()));
				this.listViewChannel.Items[j].SubItems.Add("*****");
				this.listViewChannel.Items[j].SubItems.Add("*****");
				this.listViewChannel.Items[j].SubItems.Add("*****");
			}	

            this.labelDataFormat.Visible = true;
            this.cbxDataformat.Visible = true;
            this.btnApplyFormat.Visible = true;
		}

		/// <summary>
		/// Serial-path constructor. With i_bModbus false it probes the module through library calls
		/// like the socket constructor does. With i_bModbus true it reads the channel count and
		/// address window from Modbus registers and disables every editing control. The wait cursor
		/// set here is reset in the Load handler.
		/// </summary>
		public FormAdam5000AI(ref StatusStrip statusBarMain, ref AdamCom adamCom, int i_iAddr, int i_iSlot, Adam5000Type i_Adam5000Type, int i_iInterval, bool i_bModbus)
		{
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			InitializeComponent();

			m_statusBarMain = statusBarMain; 

			this.adamUDP = null;
			this.adamModbus = null;
			this.adamCom = adamCom;

			m_iAddr = i_iAddr;
			m_iSlot = i_iSlot;
			m_Adam5000Type = i_Adam5000Type;
			m_iInterval = i_iInterval;

			m_bModbus = i_bModbus;

            m_bIsModbusAddrError = false;
            // The four library probes run only in non-Modbus mode. In Modbus mode m_byRange and
            // m_bChEnabled are created further down instead.
            if (!m_bModbus)
			{
				if (!this.adamCom.AnalogInput(m_iAddr).GetUnknownModuleInfo(    
					m_iSlot, 
					out m_iChTotal,
					out m_byRange,
					out m_byMask,
					out m_byConfig,
					out m_szModuleID))
				{
					this.tabControlChannel.Enabled = false;
					this.panel1.Enabled = false;
					this.panel2.Enabled = false;

					m_statusBarMain.Items[2].Text = "GetUnknownModuleInfo() failed!";

					m_Initial = false;
					return;
				}
                
                if (!this.adamCom.AnalogInput(m_iAddr).GetUnknownRangeSupport(        
					m_iSlot, 
					out m_byRangeSupport))
				{
					this.tabControlChannel.Enabled = false;
					this.panel1.Enabled = false;
					this.panel2.Enabled = false;

					m_statusBarMain.Items[2].Text = "GetUnknownRangeSupport() failed!";

					m_Initial = false;
					return;
				}
                
                if (!this.adamCom.AnalogInput(m_iAddr).GetUnknownModuleName(      
					m_iSlot, 
					out m_szModuleName))
				{
					this.tabControlChannel.Enabled = false;
					this.panel1.Enabled = false;
					this.panel2.Enabled = false;

					m_statusBarMain.Items[2].Text = "GetUnknownModuleName() failed!";

					m_Initial = false;
					return;
				}
                
                if (!this.adamCom.AnalogInput(m_iAddr).GetCalibrationValues(      
					m_iSlot, 
					out m_CalibrationZero,
					out m_CalibrationSpan))
				{
					this.panel2.Enabled = false;

					m_statusBarMain.Items[2].Text = "GetCalibrationValues() failed!";
				}
			}

			// Set before the Modbus-mode channel-count read, which can still clear it again on
			// failure.
			m_Initial = true;

			m_bModbus = i_bModbus;
			m_StarAddr = 0;
			m_EndAddr = 0;

			int i, j;
			int c;

			if (!m_bModbus)
			{
				if (m_Adam5000Type == Adam5000Type._35017)
				{
					c = AnalogInput.GetRangeTotal(m_Adam5000Type);
					for (j = 0; j < c; j++)
					{	
						this.cbxInputRange.Items.Add(AnalogInput.GetRangeName(m_Adam5000Type, AnalogInput.GetRangeCode(m_Adam5000Type, j)));
					}
				}
				else
				{
					c = m_byRangeSupport.Length;
					for (j = 0; j < c; j++)
					{
						this.cbxInputRange.Items.Add(AnalogInput.GetRangeName(m_byRangeSupport[j]));
					}
				}

				c = 4;
				for (j = 0; j < c; j++)
				{
					if (((m_byConfig >> j) % 2) == 1)
					{
						this.cbxDataformat.Items.Add(AnalogInput.GetDataFormatName(Convert.ToByte(j)));
					}
				}

				this.lblTitle.Text = m_szModuleName;
				m_statusBarMain.Items[0].Text = m_szModuleName + ":";

				if (Convert.ToByte(m_byConfig & 0x80) == 0x80)
				{
                    this.btnCjcCalib.Visible = true;
				}

                labelDataFormat.Visible = true;
                cbxDataformat.Visible = true;
                btnApplyFormat.Visible = true;

				// In non-Modbus serial mode the Modbus tab is removed, so the tab index stays 0
				// and timer ticks never call RefreshModbusValue.
				this.tabControlChannel.Controls.Remove(this.tabPageModbus);

				for (j = 0; j < m_iChTotal; j++)
				{
					this.cbxChannel.Items.Add(j.ToString());
				}
				
				m_bChEnabled = new bool[m_iChTotal];
			}
			else
			{
				int[] ChTotal;

				// Register 10065+slot holds the slot's channel count. Slot 2 reads register 10067,
				// and its first value becomes m_iChTotal.
				if (!this.adamCom.Modbus(m_iAddr).ReadAdvantechRegs(10065 + m_iSlot, 1, out ChTotal))
				{
					this.tabControlChannel.Enabled = false;
					this.panel1.Enabled = false;
					this.panel2.Enabled = false;

					m_statusBarMain.Items[2].Text = "Modbus: ReadAdvantechRegs() failed!";

					m_Initial = false;
					return;
				}
				m_iChTotal = ChTotal[0];

				this.btnApplyConfig.Enabled = false;
				this.cbxDataformat.Enabled = false;
				this.btnApplyFormat.Enabled = false;
				this.label2.Enabled = false;
				this.labelDataFormat.Enabled = false;
				this.cbxInputRange.Enabled = false;

				this.btnApplyCh.Enabled = false;

				this.panel2.Enabled = false;
				this.cbRangeFollowCH0.Enabled = false;
				this.cbEnableAll.Enabled = false;
                // With check boxes off, the Checked state set in Load has no visible effect. The
                // enable flags are all forced to true just below.
                this.listViewChannel.CheckBoxes = false;

				c = AnalogInput.GetRangeTotal(m_Adam5000Type);
				for (j = 0; j < c; j++)
				{	
					this.cbxInputRange.Items.Add(AnalogInput.GetRangeName(m_Adam5000Type, AnalogInput.GetRangeCode(m_Adam5000Type, j)));
				}

				this.lblTitle.Text = m_Adam5000Type.ToString() + " (Modbus)";
				m_statusBarMain.Items[0].Text = m_Adam5000Type.ToString() + " (Modbus)";

				for (j = 0; j < m_iChTotal; j++)
				{
					this.cbxChannel.Items.Add(j.ToString());
				}

				// Modbus mode has no enable-flag read, so every channel is treated as enabled.
				// RefreshChannelValue's Modbus branch also prints every channel.
				m_bChEnabled = new bool[m_iChTotal];
				for (j = 0; j < m_iChTotal; j++)
				{
					m_bChEnabled[j] = true;
				}

				// Allocated empty here and filled by RefreshConfiguration from holding registers
				// during Load.
				m_byRange = new byte[m_iChTotal];

				// Fills m_StarAddr and m_EndAddr from registers. On failure both stay 0, so the
				// branch below starts the rows at 0.
				GetSatrtEndAddress();				
			
				// Maps the module's 4xxxx start to a six-digit display number. 40001 gives 1 +
				// 400000 = 400001. Starts below 10000 are shown as they are, and anything else
				// starts at 1. Here i is incremented after each add, so the first row shows i
				// unchanged.
				if ((m_StarAddr >= 40000) && (m_StarAddr < 50000))
				{
					i = m_StarAddr % 10000 + 400000;
				}
				else if (m_StarAddr < 10000)
				{
					i = m_StarAddr % 10000;
				}
				else
				{
					i = 1;
				}

				for (j = 0; j < m_iChTotal; j++)
				{
					this.listViewModbus.Items.Add(new ListViewItem(i.ToString()));
					this.listViewModbus.Items[j].SubItems.Add("Word");
					this.listViewModbus.Items[j].SubItems.Add("*****");
					this.listViewModbus.Items[j].SubItems.Add("****");
					this.listViewModbus.Items[j].SubItems.Add("----");

					i = i + 1;
				}
			}			
			
			// Channel rows are added for both serial modes. The Modbus-mode rows only ever receive
			// values and alarms, because range and enable editing is disabled.
			for (j = 0; j < m_iChTotal; j++)
			{
				this.listViewChannel.Items.Add(new ListViewItem(j.ToString()));
				this.listViewChannel.Items[j].SubItems.Add("*****");
				this.listViewChannel.Items[j].SubItems.Add("*****");
				this.listViewChannel.Items[j].SubItems.Add("*****");
			}	
		}

		#region 
        /// <summary>
        /// Turns on the Zero, Span, CJC and user-offset buttons as a group. The designer leaves the
        /// group disabled, and only the serial Modbus Load path calls this.
        /// </summary>
        public void EnableCalibration(bool bEnable)
        {
            this.gbxCalibration.Enabled = bEnable;            
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAdam5000AI));
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.panel1 = new System.Windows.Forms.Panel();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.cbRangeFollowCH0 = new System.Windows.Forms.CheckBox();
            this.btnApplyFormat = new System.Windows.Forms.Button();
            this.cbxDataformat = new System.Windows.Forms.ComboBox();
            this.labelDataFormat = new System.Windows.Forms.Label();
            this.btnApplyConfig = new System.Windows.Forms.Button();
            this.cbxChannel = new System.Windows.Forms.ComboBox();
            this.cbxInputRange = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tabControlChannel = new System.Windows.Forms.TabControl();
            this.tabPageChannel = new System.Windows.Forms.TabPage();
            this.btnWaveScan = new System.Windows.Forms.Button();
            this.cbEnableAll = new System.Windows.Forms.CheckBox();
            this.listViewChannel = new System.Windows.Forms.ListView();
            this.btnApplyCh = new System.Windows.Forms.Button();
            this.tabPageModbus = new System.Windows.Forms.TabPage();
            this.listViewModbus = new System.Windows.Forms.ListView();
            this.columnHeaderLocation = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderType = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderValDec = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderValHex = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderDescription = new System.Windows.Forms.ColumnHeader();
            this.panel2 = new System.Windows.Forms.Panel();
            this.gbxCalibration = new System.Windows.Forms.GroupBox();
            this.btnUserOffsetCalib = new System.Windows.Forms.Button();
            this.btnZeroCalib = new System.Windows.Forms.Button();
            this.btnCjcCalib = new System.Windows.Forms.Button();
            this.btnSpanCalib = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.lblTitle = new System.Windows.Forms.Label();
            this.gbxConfig = new System.Windows.Forms.GroupBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnLoad = new System.Windows.Forms.Button();
            this.labelCalibration = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.tabControlChannel.SuspendLayout();
            this.tabPageChannel.SuspendLayout();
            this.tabPageModbus.SuspendLayout();
            this.panel2.SuspendLayout();
            this.gbxCalibration.SuspendLayout();
            this.gbxConfig.SuspendLayout();
            this.SuspendLayout();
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
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.SkyBlue;
            this.panel1.Controls.Add(this.textBox1);
            this.panel1.Controls.Add(this.cbRangeFollowCH0);
            this.panel1.Controls.Add(this.btnApplyFormat);
            this.panel1.Controls.Add(this.cbxDataformat);
            this.panel1.Controls.Add(this.labelDataFormat);
            this.panel1.Controls.Add(this.btnApplyConfig);
            this.panel1.Controls.Add(this.cbxChannel);
            this.panel1.Controls.Add(this.cbxInputRange);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Location = new System.Drawing.Point(8, 32);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(352, 152);
            this.panel1.TabIndex = 9;
            // 
            // textBox1
            // 
            this.textBox1.Enabled = false;
            this.textBox1.Location = new System.Drawing.Point(136, 112);
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(96, 20);
            this.textBox1.TabIndex = 6;
            this.textBox1.Text = "50/60Hz Auto";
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
            // btnApplyFormat
            // 
            this.btnApplyFormat.BackColor = System.Drawing.SystemColors.Control;
            this.btnApplyFormat.Location = new System.Drawing.Point(256, 104);
            this.btnApplyFormat.Name = "btnApplyFormat";
            this.btnApplyFormat.Size = new System.Drawing.Size(88, 32);
            this.btnApplyFormat.TabIndex = 7;
            this.btnApplyFormat.Text = "Apply";
            this.btnApplyFormat.UseVisualStyleBackColor = false;
            this.btnApplyFormat.Visible = false;
            this.btnApplyFormat.Click += new System.EventHandler(this.btnApplyFormat_Click);
            // 
            // cbxDataformat
            // 
            this.cbxDataformat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxDataformat.Location = new System.Drawing.Point(16, 112);
            this.cbxDataformat.Name = "cbxDataformat";
            this.cbxDataformat.Size = new System.Drawing.Size(112, 22);
            this.cbxDataformat.TabIndex = 5;
            this.cbxDataformat.Visible = false;
            // 
            // labelDataFormat
            // 
            this.labelDataFormat.Location = new System.Drawing.Point(16, 80);
            this.labelDataFormat.Name = "labelDataFormat";
            this.labelDataFormat.Size = new System.Drawing.Size(72, 24);
            this.labelDataFormat.TabIndex = 2;
            this.labelDataFormat.Text = "Data format:";
            this.labelDataFormat.Visible = false;
            // 
            // btnApplyConfig
            // 
            this.btnApplyConfig.BackColor = System.Drawing.SystemColors.Control;
            this.btnApplyConfig.Location = new System.Drawing.Point(256, 40);
            this.btnApplyConfig.Name = "btnApplyConfig";
            this.btnApplyConfig.Size = new System.Drawing.Size(88, 32);
            this.btnApplyConfig.TabIndex = 4;
            this.btnApplyConfig.Text = "Apply";
            this.btnApplyConfig.UseVisualStyleBackColor = false;
            this.btnApplyConfig.Click += new System.EventHandler(this.btnApplyConfig_Click);
            // 
            // cbxChannel
            // 
            this.cbxChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxChannel.Location = new System.Drawing.Point(16, 48);
            this.cbxChannel.Name = "cbxChannel";
            this.cbxChannel.Size = new System.Drawing.Size(56, 22);
            this.cbxChannel.TabIndex = 2;
            this.cbxChannel.SelectedIndexChanged += new System.EventHandler(this.cbxChannel_SelectedIndexChanged);
            // 
            // cbxInputRange
            // 
            this.cbxInputRange.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxInputRange.Location = new System.Drawing.Point(80, 48);
            this.cbxInputRange.Name = "cbxInputRange";
            this.cbxInputRange.Size = new System.Drawing.Size(168, 22);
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
            this.label2.Location = new System.Drawing.Point(80, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(104, 24);
            this.label2.TabIndex = 7;
            this.label2.Text = "Input range:";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(136, 80);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(88, 24);
            this.label1.TabIndex = 7;
            this.label1.Text = "Integration time:";
            // 
            // tabControlChannel
            // 
            this.tabControlChannel.Controls.Add(this.tabPageChannel);
            this.tabControlChannel.Controls.Add(this.tabPageModbus);
            this.tabControlChannel.Location = new System.Drawing.Point(8, 192);
            this.tabControlChannel.Name = "tabControlChannel";
            this.tabControlChannel.SelectedIndex = 0;
            this.tabControlChannel.Size = new System.Drawing.Size(552, 224);
            this.tabControlChannel.TabIndex = 13;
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
            this.btnWaveScan.TabIndex = 17;
            this.btnWaveScan.Text = "Trend Log";
            this.btnWaveScan.Click += new System.EventHandler(this.btnWaveScan_Click);
            // 
            // cbEnableAll
            // 
            this.cbEnableAll.Location = new System.Drawing.Point(432, 56);
            this.cbEnableAll.Name = "cbEnableAll";
            this.cbEnableAll.Size = new System.Drawing.Size(112, 24);
            this.cbEnableAll.TabIndex = 16;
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
            this.listViewChannel.HideSelection = false;
            this.listViewChannel.Location = new System.Drawing.Point(8, 11);
            this.listViewChannel.Name = "listViewChannel";
            this.listViewChannel.Size = new System.Drawing.Size(416, 176);
            this.listViewChannel.TabIndex = 14;
            this.listViewChannel.UseCompatibleStateImageBehavior = false;
            this.listViewChannel.View = System.Windows.Forms.View.Details;
            // 
            // btnApplyCh
            // 
            this.btnApplyCh.Location = new System.Drawing.Point(432, 16);
            this.btnApplyCh.Name = "btnApplyCh";
            this.btnApplyCh.Size = new System.Drawing.Size(96, 32);
            this.btnApplyCh.TabIndex = 15;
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
            this.listViewModbus.HideSelection = false;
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
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.SkyBlue;
            this.panel2.Controls.Add(this.gbxCalibration);
            this.panel2.Location = new System.Drawing.Point(368, 95);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(192, 89);
            this.panel2.TabIndex = 8;
            // 
            // gbxCalibration
            // 
            this.gbxCalibration.Controls.Add(this.labelCalibration);
            this.gbxCalibration.Controls.Add(this.btnUserOffsetCalib);
            this.gbxCalibration.Controls.Add(this.btnZeroCalib);
            this.gbxCalibration.Controls.Add(this.btnCjcCalib);
            this.gbxCalibration.Controls.Add(this.btnSpanCalib);
            this.gbxCalibration.Enabled = false;
            this.gbxCalibration.Location = new System.Drawing.Point(3, 4);
            this.gbxCalibration.Name = "gbxCalibration";
            this.gbxCalibration.Size = new System.Drawing.Size(185, 82);
            this.gbxCalibration.TabIndex = 3;
            this.gbxCalibration.TabStop = false;
            // 
            // btnUserOffsetCalib
            // 
            this.btnUserOffsetCalib.BackColor = System.Drawing.SystemColors.Control;
            this.btnUserOffsetCalib.Location = new System.Drawing.Point(93, 49);
            this.btnUserOffsetCalib.Name = "btnUserOffsetCalib";
            this.btnUserOffsetCalib.Size = new System.Drawing.Size(82, 22);
            this.btnUserOffsetCalib.TabIndex = 13;
            this.btnUserOffsetCalib.Text = "User Offset";
            this.btnUserOffsetCalib.UseVisualStyleBackColor = false;
            this.btnUserOffsetCalib.Visible = false;
            this.btnUserOffsetCalib.Click += new System.EventHandler(this.btnUserOffsetCalib_Click);
            // 
            // btnZeroCalib
            // 
            this.btnZeroCalib.BackColor = System.Drawing.SystemColors.Control;
            this.btnZeroCalib.Location = new System.Drawing.Point(6, 21);
            this.btnZeroCalib.Name = "btnZeroCalib";
            this.btnZeroCalib.Size = new System.Drawing.Size(82, 22);
            this.btnZeroCalib.TabIndex = 10;
            this.btnZeroCalib.Text = "Zero";
            this.btnZeroCalib.UseVisualStyleBackColor = false;
            this.btnZeroCalib.Click += new System.EventHandler(this.btnZeroCalib_Click);
            // 
            // btnCjcCalib
            // 
            this.btnCjcCalib.BackColor = System.Drawing.SystemColors.Control;
            this.btnCjcCalib.Location = new System.Drawing.Point(6, 49);
            this.btnCjcCalib.Name = "btnCjcCalib";
            this.btnCjcCalib.Size = new System.Drawing.Size(82, 22);
            this.btnCjcCalib.TabIndex = 12;
            this.btnCjcCalib.Text = "CJC calibration";
            this.btnCjcCalib.UseVisualStyleBackColor = false;
            this.btnCjcCalib.Visible = false;
            this.btnCjcCalib.Click += new System.EventHandler(this.btnCjcCalib_Click);
            // 
            // btnSpanCalib
            // 
            this.btnSpanCalib.BackColor = System.Drawing.SystemColors.Control;
            this.btnSpanCalib.Location = new System.Drawing.Point(93, 21);
            this.btnSpanCalib.Name = "btnSpanCalib";
            this.btnSpanCalib.Size = new System.Drawing.Size(82, 22);
            this.btnSpanCalib.TabIndex = 11;
            this.btnSpanCalib.Text = "Span";
            this.btnSpanCalib.UseVisualStyleBackColor = false;
            this.btnSpanCalib.Click += new System.EventHandler(this.btnSpanCalib_Click);
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(8, 8);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(184, 24);
            this.lblTitle.TabIndex = 11;
            this.lblTitle.Text = "ADAM-50XX (MODBUS)";
            // 
            // gbxConfig
            // 
            this.gbxConfig.Controls.Add(this.btnSave);
            this.gbxConfig.Controls.Add(this.btnLoad);
            this.gbxConfig.Location = new System.Drawing.Point(366, 32);
            this.gbxConfig.Name = "gbxConfig";
            this.gbxConfig.Size = new System.Drawing.Size(194, 52);
            this.gbxConfig.TabIndex = 31;
            this.gbxConfig.TabStop = false;
            this.gbxConfig.Text = "Save/Load Configuration";
            // 
            // btnSave
            // 
            this.btnSave.BackColor = System.Drawing.SystemColors.Control;
            this.btnSave.Location = new System.Drawing.Point(11, 21);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(82, 22);
            this.btnSave.TabIndex = 8;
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
            this.btnLoad.TabIndex = 9;
            this.btnLoad.Text = "Load";
            this.btnLoad.UseVisualStyleBackColor = false;
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // labelCalibration
            // 
            this.labelCalibration.AutoSize = true;
            this.labelCalibration.Location = new System.Drawing.Point(7, 0);
            this.labelCalibration.Name = "labelCalibration";
            this.labelCalibration.Size = new System.Drawing.Size(57, 14);
            this.labelCalibration.TabIndex = 14;
            this.labelCalibration.Text = "Calibration";
            this.labelCalibration.Click += new System.EventHandler(this.labelCalibration_Click);
            // 
            // FormAdam5000AI
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(576, 430);
            this.Controls.Add(this.gbxConfig);
            this.Controls.Add(this.tabControlChannel);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lblTitle);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormAdam5000AI";
            this.Text = "FormAdam5000AI";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FormAdam5000AI_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tabControlChannel.ResumeLayout(false);
            this.tabPageChannel.ResumeLayout(false);
            this.tabPageModbus.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.gbxCalibration.ResumeLayout(false);
            this.gbxCalibration.PerformLayout();
            this.gbxConfig.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Runs once after construction and depends on the fields the constructor set. An address
		/// error defers to the timer so the message box appears after the form is shown, a failed
		/// probe closes the form, and otherwise settings are read and polling starts.
		/// </summary>
		private void FormAdam5000AI_Load(object sender, EventArgs e)
		{
            if (m_bIsModbusAddrError)
            {                
                // Starts the timer only so that its first tick shows the address-error message and
                // closes the form.
                this.timer1.Enabled = true; //用于MessageBox显示
                return;
            }
         	if (m_Initial)
			{
                // Serial Modbus mode: each RefreshConfiguration call re-reads all range registers
                // and updates one row's range text. Selecting channel 0 afterwards raises
                // SelectedIndexChanged, which syncs the range combo.
                if (m_bModbus && (adamCom != null))
                {
                    this.cbxChannel.SelectedIndex = -1;
                    for (int j = 0; j < m_iChTotal; j++)
                    {
                        RefreshConfiguration(j, false);
                    }
                    this.cbxChannel.SelectedIndex = 0;

                    for (int j = 0; j < m_iChTotal; j++)
                    {
                        this.listViewChannel.Items[j].Checked = true;
                    }

                    m_iFailCount = 0;
                    m_iScanCount = 0;

                    this.timer1.Interval = m_iInterval;
                    RefreshChannelValue();

                    // The calibration group is enabled only when ClassBasicFcn's key check returns
                    // true.
                    EnableCalibration(ClassBasicFcn.GetEnableCalibrationKey());
                  
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                    this.timer1.Enabled = true;
                }
                else                
                {    
					// The format must be read first because the first RefreshChannelValue on the
					// serial path chooses between value and hex-code reads from m_byFormat.
					this.RefreshFormat();
					this.cbxChannel.SelectedIndex = -1;
					for (int j = 0; j < m_iChTotal; j++)
					{
						this.RefreshConfiguration(j, false);
					}
					this.cbxChannel.SelectedIndex = 0;
					// Loads the module's enable flags into m_bChEnabled and the row check boxes
					// before the first value poll, so disabled channels print "*****".
					this.RefreshChannelEnabled();

					m_iFailCount = 0;
					m_iScanCount = 0;

					this.timer1.Interval = m_iInterval;
					this.RefreshChannelValue();

					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
					this.timer1.Enabled = true;
				}
			}		
            else
            {
                this.Close();
            }
		}

		private void FormAdam5000AI_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			this.timer1.Enabled = false;
			this.timer1 = null;
		}
		#endregion		

        #region 常用凼数

		/// <summary>
		/// Reads the module's data format into m_byFormat and selects the matching combo entry. The
		/// low two bits are used directly as the combo index.
		/// </summary>
		private void RefreshFormat()
		{
			bool bSucceed;

			if (this.adamCom != null)
			{
				bSucceed = adamCom.AnalogInput(m_iAddr).GetDataFormat(          
					m_iSlot, 
					out m_byFormat);
			}
			else
			{
				bSucceed = adamUDP.AnalogInput().GetDataFormat(                 
					m_iSlot, 
					out m_byFormat);
			}

			if (bSucceed)
			{
				// The masked value is always between 0 and 3, so in practice this only checks that
				// the combo has items. An index past the item count makes the SelectedIndex setter
				// throw, and the catch turns that into a status message.
				if ((Convert.ToInt32(m_byFormat & 0x3) < 4) && (this.cbxDataformat.Items.Count > 0))
				{
                    try
                    {
                        this.cbxDataformat.SelectedIndex = Convert.ToInt32(m_byFormat & 0x3);
                    }
                    catch
                    {
                        m_statusBarMain.Items[2].Text += "GetDataFormat() failed;";
                    }
				}
				else
				{
					m_statusBarMain.Items[2].Text += "GetDataFormat() failed;";
					return;
				}
			}
			else
			{
                m_statusBarMain.Items[2].Text += "GetDataFormat() failed;";
			}
		}
			
		/// <summary>
		/// Reads one channel's range code and shows its name in the row's range column. With
		/// i_bRefresh true it also selects that range in cbxInputRange. Every exception, including
		/// a bad channel index, is caught and reported only in the status bar.
		/// </summary>
		private void RefreshConfiguration(int i_iChannel, bool i_bRefresh)
		{
			byte bycode = 0;

			try
			{
				bool bSucceed;

				if (this.adamCom != null)
				{
					if (!m_bModbus)
					{
						bSucceed = this.adamCom.AnalogInput(m_iAddr).GetInputRange(  
							m_iSlot, i_iChannel, out bycode);
					}
					else
					{
						// Eight holding registers starting at 10201+slot*8 hold the range codes
						// for the whole slot, so every call refreshes all channels, not just
						// i_iChannel.
						int addr = 10201 + m_iSlot * 8;
						byte[] range;

						bSucceed = adamCom.Modbus(m_iAddr).ReadHoldingRegs(addr, 8, out range);

						// The bytes of each register pair come in swapped order. Channel 0 takes
						// byte 1 and channel 1 takes byte 0, channel 2 takes byte 3 and channel 3
						// takes byte 2, and so on.
						for (int i = 0; i < m_iChTotal; i++)
						{
							if ((i % 2) == 0)
							{
								m_byRange[i] = range[i + 1];
							}
							else
							{
								m_byRange[i] = range[i - 1];
							}
						}
					}
				}
				else
				{
					bSucceed = adamUDP.AnalogInput().GetInputRange(         
						m_iSlot, 
						i_iChannel, 
						out bycode);
				}

				// On the Modbus path bycode is still 0 at this point, so this remap only affects
				// codes read through the library, where code 6 is stored as 13.
				if (m_Adam5000Type == Adam5000Type._35017 && bycode == 6)
				{
					bycode = 13;
				}

				if (bSucceed)
				{
					if (!m_bModbus)
					{
						m_byRange[i_iChannel] = bycode;
					}
					else
					{
						// In Modbus mode the code for display comes from the array just unpacked,
						// not from bycode.
						bycode = m_byRange[i_iChannel];
					}

					string rangename;

					if (m_Adam5000Type == Adam5000Type._35017)
					{
						// For _35017, codes 6 and 13 share the name of code 13, and the combo
						// search below matches them the same way.
						if (bycode == 6 || bycode == 13)
						{
							rangename = AnalogInput.GetRangeName(m_Adam5000Type, 13);
						}
						else
						{
							rangename = AnalogInput.GetRangeName(bycode);
						}
					}
					else
					{
						rangename = AnalogInput.GetRangeName(bycode);
					}

					this.listViewChannel.Items[i_iChannel].SubItems[2].Text = rangename;
					
					if (i_bRefresh)
					{
						// Scans every combo item and selects the one whose text equals the
						// channel's range name. If no item matches, the selection stays unchanged.
						for (int i = 0; i < this.cbxInputRange.Items.Count; i++)
						{
							if (m_Adam5000Type == Adam5000Type._35017)
							{
								if (m_byRange[i_iChannel] == 6 || m_byRange[i_iChannel] == 13)
								{
									if (this.cbxInputRange.Items[i].ToString() == AnalogInput.GetRangeName(m_Adam5000Type, 13))
									{
										this.cbxInputRange.SelectedIndex = i;
									}
								}
								else
								{
									if (this.cbxInputRange.Items[i].ToString() == AnalogInput.GetRangeName(m_byRange[i_iChannel]))
									{
										this.cbxInputRange.SelectedIndex = i;
									}
								}
							}
							else
							{
								if (this.cbxInputRange.Items[i].ToString() == AnalogInput.GetRangeName(m_byRange[i_iChannel]))
								{
									this.cbxInputRange.SelectedIndex = i;
								}
							}
						}
					}
				}
				else
				{
					m_statusBarMain.Items[2].Text += "GetRangeCode() failed;";
				}
			}
			catch 
			{
				m_statusBarMain.Items[2].Text += "RefreshConfiguration() failed;";
			}
		}

		/// <summary>
		/// Reads the enable mask for all channels and mirrors it into m_bChEnabled and the row
		/// check boxes. A disabled channel's value column is blanked right away rather than on the
		/// next poll.
		/// </summary>
		private void RefreshChannelEnabled()
		{
			bool[] bEnabled;
			bool bSucceed;

			if (this.adamCom != null)
			{
				bSucceed = adamCom.AnalogInput(m_iAddr).GetChannelEnabled(
					m_iSlot, 
					m_iChTotal, 
					out bEnabled);
			}
			else
			{
				bSucceed = this.adamUDP.AnalogInput().GetChannelEnabled(            
					m_iSlot, 
					m_iChTotal, 
					out bEnabled);
			}

			if(bSucceed)
			{
				// Copies m_iChTotal entries, so the returned array must be at least that long.
				Array.Copy(bEnabled, 0, m_bChEnabled, 0, m_iChTotal);
				for (int i = 0; i < m_iChTotal; i++)
				{
					this.listViewChannel.Items[i].Checked = m_bChEnabled[i];
					if (!m_bChEnabled[i])
					{
						this.listViewChannel.Items[i].SubItems[1].Text = "*****";
					}
				}
			}
			else
			{
				m_statusBarMain.Items[2].Text += "GetChannelEnabled() failed;";
			}
		}

		/// <summary>
		/// Does one poll of channel values for the current transport and writes them into column 1
		/// of the channel list. It also feeds any open trend or multi-channel CJC dialog. It
		/// returns true only when the reads succeed, and the timer counts false as a failure.
		/// </summary>
		private bool RefreshChannelValue()
		{
			// Status registers start at 101, with sixteen per slot (two words per channel). Slot 1
			// starts at 117, and channel i's status word is at offset i*2.
			int startState = m_iSlot * 16 + 101;    //Addr 40101起是DCS状态

            int i;          
            int[] regContents;
			float[] value;
			float[] t;

			string s;
			string[] Temperature_s;

            // Zero-filled so that when status is not read on the socket path, the status lookups
            // below read zeros instead of failing.
            int[] regContents1 = new int[m_iChTotal * 2];

			bool bDetectAiStatus = false;   //是否需要侦测AI状态 ; e.g. "Power on open check"

			#region Detect TC8017 or TR8017H - start
			byte state_code    = 0xFF; //确认是否必需侦测AI状态(normal, open, shorted, out of range)

			bool bComplex_Tc   = false; //e.g. 8017H

			// Only these two module types carry per-channel status words. Status text is shown
			// only for channels whose range code equals state_code (7).
			if (m_Adam5000Type == Adam5000Type._35017)
            {
				bComplex_Tc  = true;
				state_code   = 7;
			}
			else if (m_Adam5000Type == Adam5000Type._15018)
            {
                bComplex_Tc  = true;
                state_code   = 7;
            }
			#endregion              

            if (this.adamCom != null)
			{
                if (!m_bModbus)
				{
					// Format 0 returns scaled floats plus a status per channel. A channel whose
					// status is not Normal shows the status name in place of its value.
					if (Convert.ToByte(this.m_byFormat & 0x3) == 0)  //Engineering
					{
                        Adam5000_ChannelStatus[] channelstatus;

                        //读AI实际值ByFormat=0
						if (adamCom.AnalogInput(m_iAddr).GetValues(   
							m_iSlot, 
							m_iChTotal, 
							out value, out channelstatus))
						{
							if (frmWaveScan != null)
							{
								double[] valuedouble = new double[value.Length];
								for (i = 0; i < (value.Length);  i++)
								{
									valuedouble[i] = value[i];
								}
								frmWaveScan.RefreshWaveScanGraph(valuedouble);
							}


							for (i = 0; i < m_iChTotal; i++)
							{
								if (this.m_bChEnabled[i])
								{
									s = AnalogInput.GetFloatFormat(m_byRange[i]);

                                    //输出value[i]对应通道取样值并对应通道的HighOn,LowOn和Normal状态
                                   if (channelstatus[i] == Adam5000_ChannelStatus.Normal)
									{
										this.listViewChannel.Items[i].SubItems[1].Text = value[i].ToString(s);
									}
									else
									{
										this.listViewChannel.Items[i].SubItems[1].Text = channelstatus[i].ToString();
									}
								}
								else
								{
									this.listViewChannel.Items[i].SubItems[1].Text = "*****";
								}
							}
                           
							return true;
						}
					}
					else
					{
                        //ByFormat=2
						if (Convert.ToByte(this.m_byFormat & 0x3) == 2)  //Format code
						{
							int[] code0;
                            //读AI实际值ByFormat=2
                            if (adamCom.AnalogInput(m_iAddr).GetValues(      
							m_iSlot, 
							m_iChTotal, 
							out code0))
						{
							if (frmWaveScan != null)
							{
								double[] code0double = new double[code0.Length];
								for (i = 0; i < (code0.Length);  i++)
								{
									code0double[i] = code0[i];
								}
								frmWaveScan.RefreshWaveScanGraph(code0double);
							}

							// Format 2 shows raw codes as four hex digits, so 4095 appears as
							// 0x0FFF. Formats 1 and 3 match neither branch, and the method returns
							// false.
							s = "X04";
							for (i = 0; i < m_iChTotal; i++)
							{
								if (this.m_bChEnabled[i])
								{
									this.listViewChannel.Items[i].SubItems[1].Text = "0x" + code0[i].ToString(s);								
								}
								else
								{
									this.listViewChannel.Items[i].SubItems[1].Text = "*****";
								}
							}
							return true;
						}
						}
					}
				}
				else
				{
					// The module's 4xxxx start becomes a register offset for ReadHoldingRegs, so
					// 40001 becomes 1.
					int startaddress1 = m_StarAddr % 10000;

					// Because of the short-circuit &&, the status block is read only when the
					// value read succeeds, and both must succeed for the row update.
					if (adamCom.Modbus(m_iAddr).ReadHoldingRegs(
						startaddress1, 
						m_iChTotal, 
						out regContents)
						&& adamCom.Modbus(m_iAddr).ReadHoldingRegs(
						startState, 
						m_iChTotal*2, 
						out regContents1))
					{
                        //读双字数据，包含AI状态位
						value = new float[m_iChTotal];
						Temperature_s = new string[m_iChTotal];

						if (frmWaveScan != null)
						{
							double[] vc = new double[this.m_iChTotal];
							for (i = 0; i < (this.m_iChTotal); i++)						
							{
								vc[i] = AnalogInput.GetScaledValue(m_Adam5000Type, this.m_byRange[i], regContents[i ]);
							}
							frmWaveScan.RefreshWaveScanGraph(vc);
						}

						for (i  = 0; i < m_iChTotal; i++)
						{
                            //value[i]是实际值
							value[i] = AnalogInput.GetScaledValue(m_Adam5000Type, this.m_byRange[i], regContents[i]);
							Temperature_s[i] = String.Empty;

							//[start] 尝试取得AI状态, 并显示AI状态
							if (bComplex_Tc && m_byRange[i] == state_code)
							{
								// A non-empty status string replaces the number in the display
								// loop below. An empty one lets the scaled value show.
								Temperature_s[i] = UtClass.GetAiStatusInfoString(regContents1[i * 2]);
							}
							//[End] 尝试取得AI状态, 并显示AI状态
						}

						for (i = 0; i < m_iChTotal; i++)
						{
							//寻找AI对应的数据格式
							s = AnalogInput.GetFloatFormat(this.m_byRange[i]);

							//需要侦测AI状态								
	                        if (bComplex_Tc && m_byRange[i] == state_code)
							{
								if (Temperature_s[i] == String.Empty)
								{
									this.listViewChannel.Items[i].SubItems[1].Text = value[i].ToString(s);
								}
								else
								{
									this.listViewChannel.Items[i].SubItems[1].Text = Temperature_s[i];
								}
							}
							else
							{
								this.listViewChannel.Items[i].SubItems[1].Text = value[i].ToString(s);
							}
						}
						// Adjust listview column
						ClassBasicFcn.AdjustListViewColumns(ref this.listViewChannel);

						return true;
					}
				}
			}
			else //for ADAM-5000 TCP
            {
                bool bSucceed = false;
                int addrInput1 = 0;

                // Flexible addressing uses the module-reported start, and status words are read
                // only when the firmware passed the version 1.43 check. Otherwise the default
                // slot*8+1 window is used without status.
                if (m_bIsFW_SupportModbus)
                {
                    addrInput1 = this.m_StarAddr % 10000;
                    bDetectAiStatus = m_bIsFW_SupportDetectAiStatus; //是否侦测状态                           
                }
                else 
                {
                    addrInput1 = m_iSlot * 8 + 1;
                    bDetectAiStatus = false; //是否侦测状态
                }

				if (bDetectAiStatus)
				{
					if (adamModbus.Modbus().ReadHoldingRegs(startState, m_iChTotal * 2, out regContents1))
					{
						bSucceed = true;
					}
					else
					{
						bSucceed = false;
					}
				}			
                else  //FW版本不支持侦测AI状态
				{
					// With no status read, this lets the value read alone decide success.
					bSucceed = true;
				}

                {
                    // The non-short-circuit & makes the value read happen even when the status
                    // read failed, but the rows are updated only when both succeeded.
                    if (adamModbus.Modbus().ReadHoldingRegs(addrInput1, m_iChTotal, out regContents) & bSucceed == true)
                    {
                        value = new float[m_iChTotal];
                        t = new float[m_iChTotal];
                        Temperature_s = new string[m_iChTotal];

                        for (i = 0; i < m_iChTotal; i++)
                        {
                            //value[i]是实际值
                            value[i] = AnalogInput.GetScaledValue(m_Adam5000Type, this.m_byRange[i], regContents[i]);
                            Temperature_s[i] = String.Empty;

                            //[start] 尝试取得AI状态, 并显示AI状态
                            if (bComplex_Tc && m_byRange[i] == state_code)
                            {
                                Temperature_s[i] = UtClass.GetAiStatusInfoString(regContents1[i * 2]);
                            }
                            //[End] 尝试取得AI状态, 并显示AI状态
                        }

                        // Scaled values are copied to doubles for the open dialogs. The CJC dialog
                        // also gets fresh CJC temperatures, but only when that extra read
                        // succeeds.
                        if (frmWaveScan != null || formCJCCalibrationMultiCh != null)
                        {
                            double[] vc = new double[this.m_iChTotal];
                            for (i = 0; i < (this.m_iChTotal); i++)
                            {
                                vc[i] = value[i];
                            }

                            if (frmWaveScan != null)
                            {
                                frmWaveScan.RefreshWaveScanGraph(vc);
                            }

                            if (formCJCCalibrationMultiCh != null)
                            {
                                formCJCCalibrationMultiCh.RefreshMeasuredValue(vc);

                                if (adamUDP.AnalogInput().GetCJCValue(m_iSlot, out t))
                                {
                                    formCJCCalibrationMultiCh.RefreshCjcTemperature(t);
                                }
                            }



                        }
                        //BeginUpdate()和EndUpdate()用来提高刷新时的效率,免除刷新时的闪烁
                        //可以参考该文章：
                        //http://social.msdn.microsoft.com/forums/zh-cn/winformschn/thread/bd455db0-7358-46fa-8eb6-cbc0d7beb3ae
                        this.listViewChannel.BeginUpdate();

                        // BeginUpdate, set just above, suspends repainting while every row is
                        // rewritten, and the matching EndUpdate below must always run to resume
                        // it.
                        for (i = 0; i < m_iChTotal; i++)
                        {
                            //寻找AI对应的数据格式
                            s = AnalogInput.GetFloatFormat(m_Adam5000Type, this.m_byRange[i]);


							if (m_bChEnabled[i])
							{
								//需要侦测AI状态								
								if (bComplex_Tc && m_byRange[i] == state_code)
								{
                                    if (Temperature_s[i] == String.Empty)
                                    {
                                        this.listViewChannel.Items[i].SubItems[1].Text = value[i].ToString(s);
                                    }
                                    else
                                    {
                                        this.listViewChannel.Items[i].SubItems[1].Text = Temperature_s[i];
                                    }
                                }
								else
								{
                                    this.listViewChannel.Items[i].SubItems[1].Text = value[i].ToString(s);
                                }
                            }
                            else
                            {
                                this.listViewChannel.Items[i].SubItems[1].Text = "*****";
                            }
                        }

                        this.listViewChannel.EndUpdate();

                        // Adjust listview column
                        ClassBasicFcn.AdjustListViewColumns(ref this.listViewChannel);

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Used while the Modbus tab is selected. It shows each channel's raw register in decimal
        /// and as four hex digits, with a "Ch-n : range" description. The serial path fills every
        /// row, while the socket path blanks disabled channels.
        /// </summary>
        private bool RefreshModbusValue()
        {
            int i;
			int value;
            string s;
            int[] regContents;

            if (this.adamCom != null)
            {
                int startaddress1 = m_StarAddr % 10000;

                if (this.adamCom.Modbus(m_iAddr).ReadHoldingRegs(
                    startaddress1,
                    m_iChTotal,
                    out regContents))
                {
					for (i = 0; i < m_iChTotal; i++) 
					{  
						s = AnalogInput.GetRangeName(m_Adam5000Type, this.m_byRange[i]);

                        value = regContents[i];

                        this.listViewModbus.Items[i].SubItems[2].Text = value.ToString();
                        this.listViewModbus.Items[i].SubItems[3].Text = value.ToString("X04");
                        this.listViewModbus.Items[i].SubItems[4].Text = "Ch-" + i.ToString() + " : " + s;
                    }
                    return true;
                }
            }
            else //for ADAM-5000 TCP
            {
                // Uses the same address choice as RefreshChannelValue, so both tabs read the same
                // registers.
                int addrInput = m_iSlot * 8 + 1;

                if (m_bIsFW_SupportModbus)
                {
                    addrInput = this.m_StarAddr % 10000;
                }

                if (this.adamModbus.Modbus().ReadHoldingRegs(addrInput, m_iChTotal, out regContents))
                {
					for (i = 0; i < m_iChTotal; i++)
					{
						s = AnalogInput.GetRangeName(m_Adam5000Type, this.m_byRange[i]);

						if (this.m_bChEnabled[i])
						{
							value = regContents[i];

							this.listViewModbus.Items[i].SubItems[2].Text = value.ToString();
							this.listViewModbus.Items[i].SubItems[3].Text = value.ToString("X04");
							this.listViewModbus.Items[i].SubItems[4].Text = "Ch-" + i.ToString() + " : " + s;
						}
						else
						{
                            this.listViewModbus.Items[i].SubItems[2].Text = "*****";
                            this.listViewModbus.Items[i].SubItems[3].Text = "****";
                            this.listViewModbus.Items[i].SubItems[4].Text = "Ch-" + i.ToString() + " : " + s;
                        }
                    }
                    return true;
                }
            }
            return false;
        }

		/// <summary>
		/// Called at the polling interval. Each tick polls values or registers for the visible tab,
		/// then alarms, and updates the status bar. After six failures in a row polling stops; a
		/// success resets the count.
		/// </summary>
		private void timer1_Tick(object sender, EventArgs e)
		{
			// This handles the address error deferred from Load: it stops polling, reports the
			// error and closes the form.
			if (m_bIsModbusAddrError)
            {
               
                this.timer1.Enabled = false;

                MessageBox.Show("Modbuss address setting error!\n" +
					"Please check flexible modbus address setting and NodeID 8.", "Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                this.Close();
                return;
            }
			m_statusBarMain.Items[1].ForeColor = Color.Black;
			this.m_statusBarMain.Items[1].Text = "Polling (Interval=" + this.timer1.Interval.ToString() + "ms): ";
			bool bRefreshChannelValueSucceed, bRefreshAlarmSucceed;

            if (this.tabControlChannel.SelectedIndex == 0)
            {
                bRefreshChannelValueSucceed = this.RefreshChannelValue();
            }
            else
            {
                bRefreshChannelValueSucceed = this.RefreshModbusValue();
            }

            // Alarms are polled on every tick whichever tab is showing, and both reads must
            // succeed for the tick to count as a success.
            bRefreshAlarmSucceed = this.RefreshAlarm();
          
			if (bRefreshChannelValueSucceed & bRefreshAlarmSucceed)
			{
				m_iScanCount++;
				m_iFailCount = 0;              
                m_statusBarMain.Items[1].BackColor = Color.Lime;
				m_statusBarMain.Items[1].Text += m_iScanCount.ToString() + " times...";
            }
			else
			{
				// Only the Modbus socket is reconnected, and only when it reports itself
				// disconnected. After a successful reconnect the tick returns without raising the
				// failure count.
				if (((this.adamModbus != null) && !this.adamModbus.Connected))
				{
					this.adamModbus.Disconnect();
                    if (this.adamModbus.Connect(AdamType.Adam5000TCP, this.adamModbus.GetIP(), ProtocolType.Tcp))
					{
						m_statusBarMain.Items[1].BackColor = Color.Lime;
						m_statusBarMain.Items[1].Text += "Reconnect() done.";
                        return;
					}
					else
					{
                        m_statusBarMain.Items[1].BackColor = Color.Yellow;
                        m_statusBarMain.Items[1].Text += "Reconnect() failed! ";
					}
				}

				m_iFailCount++;
				m_statusBarMain.Items[1].BackColor = System.Drawing.Color.Yellow;
				this.m_statusBarMain.Items[1].Text += m_iFailCount.ToString() + " failures...";

			}

			// The check is "> 5", so polling stops on the sixth failure in a row and stays off
			// until another handler re-enables the timer.
			if (m_iFailCount > 5)
			{
				this.timer1.Enabled = false;
             
                m_statusBarMain.Items[1].BackColor = System.Drawing.Color.Red;
                m_statusBarMain.Items[1].ForeColor = Color.White;
                this.m_statusBarMain.Items[1].Text += " polling suspended!!";

				MessageBox.Show("Failed more than 5 times! Please check the physical connection!", "Error", 
					MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
			}

            //启动GC(Garbage Collector)回收Timer中产生的垃圾
            if (m_iScanCount % 50 == 0)
            {
                // m_iScanCount is 0 until a tick succeeds, and 0 % 50 is 0, so a collection runs
                // on every tick during failure streaks as well as on every 50th success.
                System.GC.Collect();
            }

		}

		/// <summary>
		/// Converts the combo index into the module's format code through the library table, writes
		/// it, and on success re-reads it with RefreshFormat so the combo and m_byFormat match the
		/// module.
		/// </summary>
		private void ApplyFormat(int idxDataformat)
		{
			byte bycode = AnalogInput.GetDataFormatCode(m_Adam5000Type, idxDataformat);

			bool bSucceed;

			if (this.adamCom != null)
			{
				bSucceed = this.adamCom.AnalogInput(m_iAddr).SetDataFormat(         
					m_iSlot, 
					bycode);
			}
			else
			{
				bSucceed = this.adamUDP.AnalogInput().SetDataFormat(                  
					m_iSlot, 
					bycode);
			}

			if (bSucceed)
			{
				MessageBox.Show("Change data format done!", "Information");
				RefreshFormat();
			}
			else
			{
				MessageBox.Show("Change data format failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
			}
		}

		/// <summary>
		/// The timer is stopped so no poll interleaves with the write and the modal message box.
		/// </summary>
		private void btnApplyFormat_Click(object sender, EventArgs e)
		{
			this.timer1.Enabled = false;

			ApplyFormat(this.cbxDataformat.SelectedIndex);

			this.timer1.Enabled = true;
		}

		/// <summary>
		/// Writes input ranges. With bAllFollowCH0 every channel gets the range chosen for CH0;
		/// otherwise only idxChannel is written. A channel already at the target code is skipped
		/// and counts as a success. Afterwards the affected rows are re-read from the module.
		/// </summary>
		private void ApplyConfig(bool bAllFollowCH0, int idxChannel, int idxRange, bool bShowDone)
		{
			int i;
			byte r;
			bool bSucceed = false;
			
			if (bAllFollowCH0)
			{
				this.cbxChannel.SelectedIndex = 0;

				// Range codes come by combo box index from the list cbxInputRange was filled from.
				if (m_Adam5000Type == Adam5000Type._35017)
				{
					// idxRange is a cbxInputRange index, mapped to a code the same way the
					// constructor filled the combo.
					r = Convert.ToByte(AnalogInput.GetRangeCode(m_Adam5000Type, idxRange));
				}
				else
				{
					r = m_byRangeSupport[idxRange];
				}

				FormPrompt formPrompt = new FormPrompt();
				formPrompt.label1.Text = "Set InputRange.....";
				formPrompt.Show();
                formPrompt.IncreaseBar(5);
                formPrompt.Update();

				for (i = 0; i < m_iChTotal; i++)
				{
					// Skips the write when the cached code already matches, so m_byRange must be
					// current or a needed write can be skipped.
					if (r != m_byRange[i])
					{
						if (this.adamCom != null)
						{
							bSucceed = this.adamCom.AnalogInput(m_iAddr).SetInputRange(  
								m_iSlot, 
								i, 
								r);
						}
						else
						{
							bSucceed = this.adamUDP.AnalogInput().SetInputRange(      
								m_iSlot, 
								i, 
								r);
						}
					}
					else
					{
						bSucceed = true;
					}
					
					// Waits 500 ms after each channel, written or not. With 8 channels the bar
					// steps through 10 to 80 and then jumps to 100 on success.
					System.Threading.Thread.Sleep(500);	
				    formPrompt.IncreaseBar(10 + 10*i);
				    formPrompt.Update();

					// Stops at the first failed write. Channels before it keep their new range and
					// later ones are left untouched.
					if (!bSucceed)
					{
						break;
					}
				}

				if (bSucceed)
				{
					formPrompt.IncreaseBar(100);
					formPrompt.Update();
					formPrompt.Close();
					formPrompt = null;
				}
				else
				{
					formPrompt.Close();
					formPrompt = null;
				}

				if (bSucceed)
				{
					MessageBox.Show("Change slot configuration done!", "Information");
					// Waits a second before re-reading so the module reports the new codes; the
					// rows and m_byRange are then refreshed.
					System.Threading.Thread.Sleep(1000);
					for (i = 0; i < m_iChTotal; i++)
					{
						this.RefreshConfiguration(i, false);
					}
				}
				else
				{
					MessageBox.Show("Change slot configuration failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				}
			}
			else
			{
				i = idxChannel;
				if (m_Adam5000Type == Adam5000Type._35017)
				{
					r = Convert.ToByte(AnalogInput.GetRangeCode(m_Adam5000Type, idxRange));
				}
				else
				{
					r = m_byRangeSupport[idxRange];
				}

				if (r != m_byRange[i])
				{
					if (this.adamCom != null)
					{
						bSucceed = this.adamCom.AnalogInput(m_iAddr).SetInputRange(
							m_iSlot, 
							i, 
							r);
					}
					else
					{
						bSucceed = this.adamUDP.AnalogInput().SetInputRange(      
							m_iSlot, 
							i, 
							r);
					}
				}
				else
				{
					bSucceed = true;
				}

				if (bSucceed)
				{
					// btnLoad passes false for all but the last channel, so one load shows only a
					// single "done" box.
					if (bShowDone)
					{
						MessageBox.Show("Change slot configuration done!", "Information");
					}
					System.Threading.Thread.Sleep(1000);
					this.RefreshConfiguration(i, false);
				}
				else
				{
					MessageBox.Show("Change slot configuration failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				}
			}
		}

		private void btnApplyConfig_Click(object sender, EventArgs e)
		{
			this.timer1.Enabled = false;

			ApplyConfig(this.cbRangeFollowCH0.Checked, this.cbxChannel.SelectedIndex, this.cbxInputRange.SelectedIndex, true);

			this.timer1.Enabled = true;
		}

		/// <summary>
		/// Writes the whole enable mask and re-reads it on success, so the row check boxes reflect
		/// what the module accepted.
		/// </summary>
		private void ApplyCh(bool[] bChEnabled)
		{
			bool bSucceed;
			
			if (this.adamCom != null)
			{
				bSucceed = this.adamCom.AnalogInput(m_iAddr).SetChannelEnabled(       
					m_iSlot, 
					bChEnabled);
			}
			else
			{
				bSucceed = this.adamUDP.AnalogInput().SetChannelEnabled(              
					m_iSlot, 
					bChEnabled);
			}

			if (bSucceed)
			{
				MessageBox.Show("Change channel setting done!", "Information");
				RefreshChannelEnabled();
			}
			else
			{
				MessageBox.Show("Change channel setting failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
			}
		}

		private void btnApplyCh_Click(object sender, EventArgs e)
		{
			this.timer1.Enabled = false;

			// The mask comes from the row check boxes, not from m_bChEnabled, so unapplied ticks
			// are what gets sent.
			bool[] bChEnabled = new bool[m_iChTotal];
			for (int i = 0; i < m_iChTotal; i++)
			{
				bChEnabled[i] = this.listViewChannel.Items[i].Checked;
			}

			ApplyCh(bChEnabled);

			this.timer1.Enabled = true;
		}
        #endregion

        /// <summary>
        /// Switching tabs pauses polling and clears the failure count. Returning to the channel tab
        /// re-reads enable flags except in serial Modbus mode, which has no enable read.
        /// </summary>
        private void tabControlChannel_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.timer1.Enabled = false;

			if ((this.tabControlChannel.SelectedIndex == 0) && (!this.m_bModbus || this.adamCom == null))
			{
				this.RefreshChannelEnabled();
			}

			m_iFailCount = 0;

			this.timer1.Enabled = true;
		}

		/// <summary>
		/// Re-reads the calibration values so the dialog shows the module's current zero value,
		/// then opens a modal zero-calibration dialog on the active transport. Polling stays off
		/// until the dialog closes.
		/// </summary>
		private void btnZeroCalib_Click(object sender, EventArgs e)
		{
			string parameter;
			string oldvalue;

			FormAICalibration frmAICalibration;

			bool bGetCalibValue = false;

			timer1.Enabled = false;

			if (adamCom != null)
			{
				if (adamCom.AnalogInput(m_iAddr).GetCalibrationValues(
					m_iSlot, 
					out m_CalibrationZero, 
					out m_CalibrationSpan))
				{
					bGetCalibValue = true;
				}
				else
				{
					MessageBox.Show("Get calibration value failed!", 
						"Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				}
			}
			else
			{
				if (adamUDP.AnalogInput().GetCalibrationValues(
					m_iSlot, 
					out m_CalibrationZero, 
					out m_CalibrationSpan))
				{
					bGetCalibValue = true;
				}
				else
				{
					MessageBox.Show("Get calibration value failed!", 
						"Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				}
			}

			if (bGetCalibValue)
			{
				parameter = m_szModuleName + " zero calibration";
				oldvalue  = m_CalibrationZero;

				if (adamCom != null)
				{
					frmAICalibration = new FormAICalibration(
						ref adamCom,
						FormAICalibration.CaliType.Zero,
						m_iAddr,
						m_iSlot,
						parameter,
						oldvalue);
				}
				else
				{
					frmAICalibration = new FormAICalibration(
						ref adamUDP,
						FormAICalibration.CaliType.Zero,
						m_iSlot,
						parameter,
						oldvalue);
				}

				frmAICalibration.ShowDialog();
				frmAICalibration.Dispose();
				frmAICalibration = null;
			}

			timer1.Enabled = true;
		}

		/// <summary>
		/// Same flow as the zero handler, but passes the span value and the Span calibration type.
		/// </summary>
		private void btnSpanCalib_Click(object sender, EventArgs e)
		{
			string parameter;
			string oldvalue;

			FormAICalibration frmAICalibration;

			bool bGetCalibValue = false;

			timer1.Enabled = false;

			if (adamCom != null)
			{
				if (adamCom.AnalogInput(m_iAddr).GetCalibrationValues(
							m_iSlot, 
							out m_CalibrationZero, 
							out m_CalibrationSpan))
				{
					bGetCalibValue = true;
				}
				else
				{
					MessageBox.Show("Get calibration value failed!", 
						"Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				}
			}
			else
			{
				if (adamUDP.AnalogInput().GetCalibrationValues(
					m_iSlot, 
					out m_CalibrationZero, 
					out m_CalibrationSpan))
				{
					bGetCalibValue = true;
				}
				else
				{
					MessageBox.Show("Get calibration value failed!", 
						"Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				}
			}

			if (bGetCalibValue)
			{
				parameter = m_szModuleName + " Span calibration";
				oldvalue  = m_CalibrationSpan;

				if (adamCom != null)
				{
					frmAICalibration = new FormAICalibration(
						ref adamCom,
						FormAICalibration.CaliType.Span,
						m_iAddr,
						m_iSlot,
						parameter,
						oldvalue);
				}
				else
				{
					frmAICalibration = new FormAICalibration(
						ref adamUDP,
						FormAICalibration.CaliType.Span,
						m_iSlot,
						parameter,
						oldvalue);
				}

				frmAICalibration.ShowDialog();
				frmAICalibration.Dispose();
				frmAICalibration = null;
			}

			timer1.Enabled = true;
		}
        #region
		/// <summary>
		/// Syncs the input-range combo to the selected channel's range. The timer is stopped so no
		/// poll interleaves with the read.
		/// </summary>
		private void cbxChannel_SelectedIndexChanged(object sender, EventArgs e)
		{
			timer1.Enabled = false;

			RefreshConfiguration(this.cbxChannel.SelectedIndex, true); 

			timer1.Enabled = true;
		}
        #endregion

        /// <summary>
        /// Reads the slot's current CJC value for the dialog's "old value" field. If that read
        /// fails, no dialog opens.
        /// </summary>
        private void btnCjcCalib_Click(object sender, EventArgs e)
        {
            this.timer1.Enabled = false;

            string parameter;
            float  oldvalue;

            parameter = this.m_szModuleName + " CJC calibration";

            if (this.adamCom != null)
            {
                if (this.adamCom.AnalogInput(this.m_iAddr).GetCJCValue(
                        this.m_iSlot,
                        out oldvalue))
                {
                    FormCJCCalibration frm = new FormCJCCalibration(
                        ref this.adamCom,
                        this.m_iAddr,
                        this.m_iSlot,
                        parameter,
                        oldvalue.ToString());

                    frm.ShowDialog();
                    frm.Dispose();
                }
                else
                {
                    MessageBox.Show("Get CJC calibration value failed!",
                        "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
            }
            else
            {
                if (this.adamUDP.AnalogInput().GetCJCValue(
                        this.m_iSlot,
                        out oldvalue))
                {
                    FormCJCCalibration frm = new FormCJCCalibration(
                        ref this.adamUDP,
                        this.m_iSlot,
                        parameter,
                        oldvalue.ToString());

                    frm.ShowDialog();
                    frm.Dispose();
                }
                else
                {
                    MessageBox.Show("Get CJC calibration value failed!",
                        "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
            }

            this.timer1.Enabled = true;
        }

        #region Fucntions for 8000's Modules
		/// <summary>
		/// Reads the slot's Modbus start and end addresses from two registers at 10021+slot*2 (slot
		/// 1 gives 10023). Each register comes back as two bytes, high byte first.
		/// </summary>
		private void GetSatrtEndAddress()
		{
			byte[] reg;
			int address;
			int inputstart = 10021 + m_iSlot * 2;

			if (adamCom.Modbus(m_iAddr).ReadHoldingRegs(inputstart, 2, out reg) )
			{
				// Joins the two bytes as hex text and parses it. Bytes 0x9C and 0x41 become
				// "9C41", which is 40001.
				address = int.Parse(reg[0].ToString("X02") + reg[1].ToString("X02"), System.Globalization.NumberStyles.HexNumber);
				 m_StarAddr = address;

				address = int.Parse(reg[2].ToString("X02") + reg[3].ToString("X02"), System.Globalization.NumberStyles.HexNumber);
				m_EndAddr = address;
			}
			else
			{
				m_statusBarMain.Items[2].Text += "Modbus:GetAddressCondition() failed;";
			}
		}

		/// <summary>
		/// Fills the Alarm column and returns false when any read fails. Serial Modbus mode reads
		/// two bit-mask registers for the whole slot; every other mode asks the library once per
		/// channel.
		/// </summary>
		private bool RefreshAlarm()
		{
            int[] AlarmStatus;
			int h = 0, l = 0;
			bool bSucceed, Low, Hight;

			if (m_bModbus && adamCom != null)
			{
                // Two registers per slot starting at 10101, so slot 1 reads 10103 and 10104.
                int startaddress = 10101 + m_iSlot * 2;

				if (this.adamCom.Modbus(m_iAddr).ReadHoldingRegs(startaddress, 2, out AlarmStatus))
				{
					h = AlarmStatus[0];
					l = AlarmStatus[1];
                    
					for (int i = 0; i < this.m_iChTotal; i++)
					{
						// Bit i of the first register marks channel i as LowOn, and bit i of the
						// second as HighOn; when both are set, LowOn wins. With h = 5 (binary
						// 101), channels 0 and 2 show LowOn. Each pass shifts both masks right by
						// one.
						if ((h % 2) == 1)
						{
							this.listViewChannel.Items[i].SubItems[3].Text = "LowOn";
						}
						else if ((l % 2) == 1)
						{
							this.listViewChannel.Items[i].SubItems[3].Text = "HighOn";
						}
						else
						{
							this.listViewChannel.Items[i].SubItems[3].Text = "*****";
						}
						
						h = h >> 1;
						l = l >> 1;
					}

					return true;
				}
			}
			else
			{
                
				for (int i = 0; i < this.m_iChTotal; i++)
				{
					if (this.adamCom != null)
					{
						bSucceed = this.adamCom.Alarm(m_iAddr).GetStatus(    
							m_iSlot, 
							i, 
							out Hight, 
							out Low);
					}
					else
					{
						bSucceed = this.adamUDP.Alarm().GetStatus(           
							m_iSlot, 
							i, 
							out Hight, 
							out Low);
					}

					if (bSucceed)
					{
						if (Hight && !Low)
						{
							this.listViewChannel.Items[i].SubItems[3].Text = "HighOn";
						}
						else if (!Hight && Low)
						{
							this.listViewChannel.Items[i].SubItems[3].Text = "LowOn";
						}
						else if (Hight && Low)
						{
							this.listViewChannel.Items[i].SubItems[3].Text = "HighOn & LowOn";
						}
						else
						{
							this.listViewChannel.Items[i].SubItems[3].Text = "*****";
						}
					} 

					// Returns at the first failed channel, leaving later channels' alarm text as
					// it was.
					if (!bSucceed)
					{
						return false;
					}
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// While checked, the channel combo is pinned to 0, so Apply writes the CH0 choice to every
		/// channel through ApplyConfig.
		/// </summary>
		private void cbRangeFollowCH0_CheckedChanged(object sender, EventArgs e)
		{
			if (this.cbRangeFollowCH0.Checked)
			{
				this.cbxChannel.SelectedIndex = 0;
				this.cbxChannel.Enabled = false;
			}
			else
			{
				this.cbxChannel.Enabled = true;
			}			
		}
        #endregion

        /// <summary>
        /// Opens the multi-channel user-offset dialog and keeps it in formCJCCalibrationMultiCh
        /// while it is open. RefreshChannelValue pushes live values into it, so the dialog is
        /// handed timer1 and polling can run while it is shown.
        /// </summary>
        private void btnUserOffsetCalib_Click(object sender, EventArgs e)
        {
            this.timer1.Enabled = false;
            if (formCJCCalibrationMultiCh != null)
            {
                formCJCCalibrationMultiCh = null;
            }

            // The display format comes from CH0's range and is used for all channels in the
            // dialog.
            string floatformat = AnalogInput.GetFloatFormat(m_Adam5000Type, m_byRange[0]);

            if (adamCom != null)
            {
               
                formCJCCalibrationMultiCh = new FormCJCCalibrationMultiCh5018(adamCom
                    , m_iAddr
                    , this.timer1
                    , m_iChTotal
                    , floatformat
                    );                    
            }
            else
            {
               
                formCJCCalibrationMultiCh = new FormCJCCalibrationMultiCh5018(adamUDP
                    , m_iSlot
                    , this.timer1
                    , m_iChTotal
                    , floatformat
                    );

            } 

            // The field is cleared after the modal dialog closes so later polls stop feeding it.
            formCJCCalibrationMultiCh.ShowDialog();
            formCJCCalibrationMultiCh.Dispose();
            formCJCCalibrationMultiCh = null;
           
            this.timer1.Enabled = true;
            
        }

        private void labelCalibration_Click(object sender, EventArgs e)
        {
            //CJC button is invisible by default, when user force clicking the labelCalibration five time,
            //CJC button show up.
            m_remain_click_count_before_show_cjc_button--;
            // The check is "== 0", so only the fifth click reveals the button; further clicks
            // drive the counter negative with no effect.
            if (m_remain_click_count_before_show_cjc_button == 0)
            {
                btnCjcCalib.Visible = true;
            }
            
        }

        /// <summary>
        /// Only changes the row check boxes; nothing reaches the module until Apply sends them
        /// through btnApplyCh_Click.
        /// </summary>
        private void cbEnableAll_CheckedChanged(object sender, EventArgs e)
        {
            int i =0;
            if (this.cbEnableAll.Checked)
            {
                for (i = 0; i < this.m_iChTotal; i++)
                {
                    this.listViewChannel.Items[i].Checked = true;
                }
            }
            else
            {
                for (i = 0; i < this.m_iChTotal; i++)
                {
                    this.listViewChannel.Items[i].Checked = false;
                }
            }
        }

        #region Wave scan
         /// <summary>
         /// Builds each channel's range limits and unit name from m_byRange and opens the modal
         /// trend dialog. While it is open, RefreshChannelValue feeds it values on every tick.
         /// </summary>
         private void btnWaveScan_Click(object sender, EventArgs e)
        {
            this.timer1.Enabled = false;
    
			float[] rangehigh = new float[this.m_iChTotal];
			float[] rangelow = new float[this.m_iChTotal];
			string[] rangeconfig = new string[this.m_iChTotal];

            for (int i = 0; i < this.m_iChTotal; i++)
            {
				AnalogInput.GetRangeHighLow(this.m_byRange[i], out rangehigh[i], out rangelow[i]);
				if (m_Adam5000Type == Adam5000Type._35017)
				{
					rangeconfig[i] = AnalogInput.GetUnitName(m_Adam5000Type, m_byRange[i]);
				}
				else
				{
					rangeconfig[i] = AnalogInput.GetUnitName(m_byRange[i]);
				}
			}

            if (frmWaveScan != null)
            {
                frmWaveScan = null;
            }
            
			// The enable flags and timer are passed by ref, so the dialog shares this form's array
			// and timer.
			this.frmWaveScan = new FormWaveScan(
				m_Adam5000Type.ToString(),
				ref this.timer1,
				ref this.m_bChEnabled,
				this.m_iChTotal,
				ref rangehigh, 
				ref rangelow, 
				ref rangeconfig,
				m_iInterval);

			this.frmWaveScan.ShowDialog();
            this.frmWaveScan.Dispose();
            this.frmWaveScan = null;
            
            // The interval is reset from m_iInterval after the dialog returns, since the dialog
            // had access to the timer.
            this.timer1.Interval = this.m_iInterval;

            this.timer1.Enabled = true;
            
        }
        #endregion 

        /// <summary>
        /// Sends a query for the slot's Modbus address window over the given socket and parses the
        /// reply. It returns false when the transaction fails or the reply contains no '&gt;'.
        /// </summary>
        private bool ReadModAddr(int iSlot, ref int iFourDigits, ref int iLen, ref AdamSocket i_adamUDP)
        {
            //response value
            //Example: >7FFF000008(CR)
            //(CR) stands for the delimiter.
            //> : Delimiter (3EH).
            //7FFF : modbus starting address
            //00 : modbus address condition, ranges from 00 to 07.
            //00 : modbus address format
            //    00: timeout (auto restore default address when queried )
            //     01: permanent storage
            //     02: storage in I7000/I8000/ET7000
            //08 : offset of the address

            string szSendData = "";
            string szGetData = "";
            string szValue = "";

            szSendData = "$01PN" + iSlot.ToString("X02") + "FF" + "\r";
            if (i_adamUDP.AdamTransaction(szSendData, out szGetData))
            {
                if (szGetData.IndexOf(">") != -1)
                {
                    // Four hex characters from index 3 give the start address, and everything from
                    // index 7 is parsed as the hex length code that GetModStartAndEndAddress
                    // expands.
                    szValue = szGetData.Substring(3, 4);
                    iFourDigits = Int32.Parse(szValue, System.Globalization.NumberStyles.HexNumber);

                    szValue = szGetData.Substring(7);
                    iLen = Int32.Parse(szValue, System.Globalization.NumberStyles.HexNumber);
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Turns the length code n into a window end. For n from 1 to 7 the end is start + 2^(n-1)
        /// - 1; n = 4 gives start + 7, which is 8 registers. Code 0 or above 7 zeroes both
        /// addresses.
        /// </summary>
        private bool GetModStartAndEndAddress(ref AdamSocket i_adamUDP, ref int i_StartAddr, ref int i_EndAddr)
        {
            int len = 0;

            if (ReadModAddr(m_iSlot, ref i_StartAddr, ref len, ref i_adamUDP))
            {
                if (len == 0)
                {
                    i_StartAddr = 0;
                     i_EndAddr = 0;
                }
                else if (len == 1)
                {
                    i_EndAddr = i_StartAddr;
                }
                else if (len == 2)
                {
                    i_EndAddr = i_StartAddr + 1;
                }
                else if (len == 3)
                {
                    i_EndAddr = i_StartAddr + 3;
                }
                else if (len == 4)
                {
                    i_EndAddr = i_StartAddr + 7;
                }
                else if (len == 5)
                {
                    i_EndAddr = i_StartAddr + 15;
                }
                else if (len == 6)
                {
                    i_EndAddr = i_StartAddr + 31;
                }
                else if (len == 7)
                {
                    i_EndAddr = i_StartAddr + 63;
                }
                else
                {
                    i_StartAddr = 0;
                    i_EndAddr = 0;
                }
                // Returns true whenever the query succeeded, even when the addresses were zeroed;
                // callers detect that case by checking for zero.
                return true;
            }
            return false;
        }


        /// <summary>
        /// Saves the current settings as an XML DataSet named "CFG_" plus the module type. It holds
        /// three tables: Module (the format combo index), AiRange (one code per channel) and AiMask
        /// (one enable flag per channel). The values come from the cached fields and combo, not
        /// from a new read.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "xml files (*.xml)|*.xml";
            saveFileDialog.FilterIndex = 2;
            saveFileDialog.RestoreDirectory = true;
            saveFileDialog.FileName = "CFG_" + m_Adam5000Type.ToString();

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    //	Create schema
                    DataSet dataSet = new DataSet("CFG_" + m_Adam5000Type.ToString());

                    DataTable dataTable = new DataTable("Module");
                    dataTable.Columns.Add("Dataformat");

                    DataRow dataRow = dataTable.NewRow();
                    dataRow["Dataformat"] = cbxDataformat.SelectedIndex.ToString();

                    dataTable.Rows.Add(dataRow);
                    dataSet.Tables.Add(dataTable);

                    dataTable = new DataTable("AiRange");
                    for (int i = 0; i < m_iChTotal; i++)
                    {
                        dataTable.Columns.Add("Ch" + i.ToString());
                    }

                    dataRow = dataTable.NewRow();
                    for (int i = 0; i < dataTable.Columns.Count; i++)
                    {
                        // Columns are Ch0 to Ch(n-1), so column i holds channel i's cached range
                        // code.
                        dataRow[i] = m_byRange[i].ToString();
                    }

                    dataTable.Rows.Add(dataRow);
                    dataSet.Tables.Add(dataTable);

                    dataTable = new DataTable("AiMask");
                    for (int i = 0; i < m_iChTotal; i++)
                    {
                        dataTable.Columns.Add("Ch" + i.ToString());
                    }

                    dataRow = dataTable.NewRow();
                    for (int i = 0; i < dataTable.Columns.Count; i++)
                    {
                        dataRow[i] = m_bChEnabled[i].ToString();
                    }

                    dataTable.Rows.Add(dataRow);
                    dataSet.Tables.Add(dataTable);

                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                    ClassBasicFcn.SaveXmlDataset(saveFileDialog.FileName, ref dataSet);

                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
                catch (Exception exc)
                {
                    string m = exc.Message;
                    string c = "Exception";

                    MessageBox.Show(m, c, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }			
        }

        /// <summary>
        /// Loads a file written by btnSave_Click. The DataSet name must match this module type.
        /// Format, ranges and enable mask are then applied in that order, each through the same
        /// routine its Apply button uses, with a message box after each stage.
        /// </summary>
        private void btnLoad_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "xml files (*.xml)|*.xml";
            openFileDialog.FilterIndex = 0;
            openFileDialog.RestoreDirectory = true;

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    DataSet dataSet;

                    if (ClassBasicFcn.GetXmlDataset(openFileDialog.FileName, out dataSet))
                    {
                        // Set DataFormat and Applied
                        if (dataSet.DataSetName != "CFG_" + m_Adam5000Type.ToString())
                        {
                            MessageBox.Show("The file is illegal!\nPlease select the configuration file of " + m_Adam5000Type.ToString(),
                                "Error",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error,
                                MessageBoxDefaultButton.Button1);
                            return;
                        }

                        DataTable dataTable = dataSet.Tables["Module"];
                        if (dataTable != null)
                        {
                            // The stored value is a format combo index and is passed to
                            // ApplyFormat as one.
                            ApplyFormat(Convert.ToInt32(dataTable.Rows[0]["Dataformat"].ToString()));
                        }
                        this.Update();
                        // Set InputRange and Applied

                        dataTable = dataSet.Tables["AiRange"];
                        if (dataTable != null)
                        {
                            DataRow dataRow = dataTable.Rows[0];

                            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                            // Applies each stored range code channel by channel. GetRangeIndex
                            // turns the code into an index, which ApplyConfig maps back to a code.
                            // Only the last channel shows the "done" message.
                            for (int i = 0; i < dataTable.Columns.Count; i++)
                            {
                                if (i == (dataTable.Columns.Count - 1))
                                {
                                    ApplyConfig(false, i, AnalogInput.GetRangeIndex(m_Adam5000Type, Convert.ToByte(dataRow[i])), true);
                                }
                                else
                                {
                                    ApplyConfig(false, i, AnalogInput.GetRangeIndex(m_Adam5000Type, Convert.ToByte(dataRow[i])), false);
                                }
                            }

                            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                        }
                        this.Update();

                        // Set channel enable and Applied
                        dataTable = dataSet.Tables["AiMask"];
                        if (dataTable != null)
                        {
                            // The mask length comes from the file's column count, not from
                            // m_iChTotal, and is sent to the module as read.
                            bool[] bChEnabled = new bool[dataTable.Columns.Count];

                            DataRow dataRow = dataTable.Rows[0];
                            for (int i = 0; i < dataTable.Columns.Count; i++)
                            {
                                bChEnabled[i] = Convert.ToBoolean(dataRow[i]);
                            }
                            ApplyCh(bChEnabled);
                        }
                    }
                }
                catch (Exception exc)
                {
                    string m = exc.Message;
                    string c = "Exception";

                    MessageBox.Show(m, c, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }						
        }
    }

}
