/*
 * Shows and edits one digital output channel of an ADAM module. It works over a serial link, using
 * either ASCII commands or Modbus registers, or over a network pair of a UDP socket and a
 * Modbus/TCP socket. A constructor stores the link, the channel and the model, fills the mode list
 * and sizes the per-channel caches. Load then reads the mode into m_byMode, shows the matching
 * panels, loads widths and delays, and starts a polling timer. Each button handler stops the
 * timer, writes to the module, rereads the module when the mode changed, and restarts the timer.
 * m_byMode, m_byConfig, the width and delay caches and m_bHighSpeedMode are shared by all of these
 * methods.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net.Sockets;
using Advantech.Adam;


namespace Advantech.AdamForm
{
	/// <summary>
	/// Settings screen for one digital output channel. It works through one of three links: the UDP
	/// plus Modbus/TCP socket pair for ADAM-6000 modules, the serial ADAM ASCII command set, or
	/// serial Modbus for ADAM-4000 modules. Which link is used is decided by which of adamCom,
	/// adamUDP and adamModbus are set, and every handler branches on that.
	/// </summary>
	public class FormDOSetting : System.Windows.Forms.Form
	{	
		private System.Windows.Forms.Panel panelPulseVal;
		private System.Windows.Forms.Button btnPulseStop;
		private System.Windows.Forms.RadioButton radbtnFixed;
		private System.Windows.Forms.RadioButton radbtnContinue;
		private System.Windows.Forms.Button btnPulseStart;
		private System.Windows.Forms.TextBox txtPulseValue;
		private System.Windows.Forms.Label labelPulseOutput;
		private System.Windows.Forms.Panel panelDoVal;
		private System.Windows.Forms.Button btnDo;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Panel panelSetting;
		private System.Windows.Forms.Panel panelDelaySetting;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.TextBox txtDelayTime;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Panel panelPulseSetting;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtPulseDuty;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox txtPulseFreq;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label lblPulseHighTimeUnit;
		private System.Windows.Forms.TextBox txtPulseHigh;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label lblPulseLowTimeUnit;
		private System.Windows.Forms.TextBox txtPulseLow;
		private System.Windows.Forms.Label labelCntMin;
		private System.Windows.Forms.Button buttonApplyChange;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Panel panelDoMode;
		private System.Windows.Forms.Button btnApplyMode;
		private System.Windows.Forms.ComboBox cbxDoMode;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Timer timer1;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.StatusStrip m_statusBarMain;
		/// <summary>
		/// UDP socket, set only by the two ADAM-6000 constructors. On the network path it carries
		/// IO config reads and writes, width and delay reads, keep-last-value masks and the
		/// firmware checks. For some models it also carries width and delay writes.
		/// </summary>
		private Advantech.Adam.AdamSocket	adamUDP;
		/// <summary>
		/// Modbus/TCP socket, set only by the ADAM-6000 constructors. It reads DO coils and
		/// pulse-count registers and writes coils and pulse totals. Some models also send width and
		/// delay writes through it. The timer reconnects it when it reports itself disconnected.
		/// </summary>
		private Advantech.Adam.AdamSocket   adamModbus;
        /// <summary>
        /// Model on the network path. It selects the channel start and channel total, the title
        /// name, and whether widths go through UDP.
        /// </summary>
        private Advantech.Adam.Adam6000Type m_Adam6000Type;
        /// <summary>
        /// Register map text, kept only by the XML constructor and used there to look up the two
        /// base addresses below.
        /// </summary>
        private string m_szXmlContent;
        /// <summary>
        /// First DO coil address from the map's "DO status" entry. When m_NewAdam6000 is set,
        /// RefreshDOValue reads from it and btnDo_Click writes to it, each adding m_iCh.
        /// </summary>
        private int m_iDoStart;
        /// <summary>
        /// First holding register of the absolute pulse totals from the map. Channel n uses this
        /// address plus n * 2, for two registers, in polling, start and stop.
        /// </summary>
        private int m_iPulseOutputStart;

        /// <summary>
        /// Zero-based channel shown on this page. It indexes every per-channel array and is added
        /// to every base address, so it must stay below m_iDoTotal.
        /// </summary>
        private int	m_iCh;
		/// <summary>
		/// Mode of this channel as last read from the module: 0 DO, 1 pulse, 2 low-to-high delay, 3
		/// high-to-low delay, 4 high-speed pulse. Panels, polling and every apply handler branch on
		/// it, so it is reread after each mode write rather than taken from the combo box.
		/// </summary>
		private byte m_byMode;
		/// <summary>
		/// Whole IO config array as returned by GetIOConfig on the ASCII and UDP paths. Mode writes
		/// change this channel's byte and send the full array back. The serial Modbus path never
		/// fills it.
		/// </summary>
		private byte[] m_byConfig;
		/// <summary>
		/// Four caches, for high and low pulse width and high and low delay, are indexed by channel
		/// and sized to m_iDoTotal. They start at 0 and hold the last value read or successfully
		/// written for each channel.
		/// </summary>
		private long[] m_lPulseHigh;
		private long[] m_lPulseLow;
		private long[] m_lDelayHigh;
		private long[] m_lDelayLow;
		/// <summary>
		/// DO channel count of the model. It sizes the caches and bounds the loops in
		/// RefreshSetting, the apply-to-all handler and ApplyAllMode.
		/// </summary>
		private int  m_iDoTotal;
		/// <summary>
		/// Consecutive failed polls. Any successful poll sets it back to 0, and a value above 5
		/// stops the timer.
		/// </summary>
		private int	m_iFailCount;
		/// <summary>
		/// Successful polls since Load. It only grows and is shown in status item 1.
		/// </summary>
		private int m_iScanCount;
		/// <summary>
		/// Serial link, set only by the ADAM-4000 constructor. Every handler first tests it for
		/// null: when set, the serial branch runs, and otherwise the socket branch runs.
		/// </summary>
		private Advantech.Adam.AdamCom	adamCom;
		/// <summary>
		/// Serial model. It selects the Modbus base addresses, the channel start and counts, and
		/// which keep-last-value firmware check applies.
		/// </summary>
		private Advantech.Adam.Adam4000Type m_Adam4000Type;
		/// <summary>
		/// Polling interval in milliseconds, given to the timer in Load.
		/// </summary>
		private int m_iScanInterval;
		/// <summary>
		/// On the serial link, true selects Modbus register access and false selects the ASCII
		/// command calls on DigitalOutput and DigitalInput.
		/// </summary>
		private bool m_bModbus;
        /// <summary>
        /// True only when the XML constructor ran. It switches DO coil and pulse-total addresses
        /// from the fixed legacy formulas to m_iDoStart and m_iPulseOutputStart.
        /// </summary>
        private bool m_NewAdam6000;
		/// <summary>
		/// Set only for ADAM-4055, by the read in its constructor. It stays false for every other
		/// model and never changes afterwards.
		/// </summary>
		private bool m_bHighSpeedMode;
		/// <summary>
		/// Module address passed to every DigitalOutput, DigitalInput and Modbus call on the serial
		/// link.
		/// </summary>
		private int m_iAddr;
        /// <summary>
        /// Keep-last-value flags of every channel, as last read or successfully written. It stays
        /// null until RefreshPanel reads it in DO mode on a model that supports it.
        /// </summary>
        private bool[] m_bKlvEnabled;
        private System.Windows.Forms.Button buttonApplyToAllSetting;
        private System.Windows.Forms.TextBox txtPulseCount;
        private System.Windows.Forms.Label labelPulseOutputRemain;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnApplyKLV;
        private System.Windows.Forms.CheckBox chbxDoKlv;
        private System.Windows.Forms.GroupBox gbxDoKLV;
        private System.Windows.Forms.Button btnApplyKLVAll;
        private System.Windows.Forms.Panel panelApplyToAll;
        /// <summary>
        /// Light showing the polled output state. btnDo_Click inverts its current value to choose
        /// the level it writes.
        /// </summary>
        private Graph.AdamLight adamLight0;

		/// <summary>
		/// Serial Modbus base addresses, filled by InitAdam4kModbusAddress. Each stays 0 on the
		/// ASCII and network paths, which do not use them.
		/// </summary>
		private int DoModeBase = 0;
		private int PulseOutputLowLevelIncreBase = 0;        
		private int PulseOutputHighLevelIncreBase = 0;       
		private int DoLowDelayWidthBase= 0;                  
		private int DoHighDelayWidthBase= 0;                 
		protected int DoSignalBase = 17;   // the first DO coil: an ADAM-6000's without an XML map, or a 4000's (InitAdam4kModbusAddress); a derived page sets its module's
        /// <summary>
        /// Base of the two-register pulse totals on the serial Modbus path. Start writes the total,
        /// stop writes 1, and polling reads the remainder here.
        /// </summary>
        private int DoAbsPulseCountBase = 0;

        private Label lblHighSpeedModeNote;
        /// <summary>
        /// Base of the coils that report whether a channel pulses continuously. RefreshChannelValue
        /// reads them on the serial Modbus path.
        /// </summary>
        private int DoPulseOutContinueModeBase = 0;

        public FormDOSetting(	ref StatusStrip statusBarMain,
								ref Advantech.Adam.AdamSocket adamUDP, 
								ref Advantech.Adam.AdamSocket adamModbus,
								int i_iTag, 
								Advantech.Adam.Adam6000Type	i_Adam6000Type,
								int	i_iScanInterval)
		{
			// The wait cursor stays until Load sets the default cursor, after the first reads from
			// the module.
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Status item 0 receives the title, item 1 the polling state each tick, and item 2
			// collects error text that is appended and never cleared.
			m_statusBarMain = statusBarMain;
			this.adamUDP = adamUDP;
			this.adamModbus = adamModbus;
			
			// Callers pass the channel as a tag offset by 100, so tag 103 selects channel 3.
			m_iCh = i_iTag - 100;			
			m_Adam6000Type = i_Adam6000Type;
			m_iScanInterval = i_iScanInterval;
            // False keeps the legacy address formulas: coils from DoSignalBase, and pulse totals
            // after the width and delay registers.
            m_NewAdam6000 = false;

            // The model name comes first. The channel suffix is added after the mode list, and the
            // full title is copied to status item 0.
            lblTitle.Text = GetModuleName(i_Adam6000Type);
            // ADAM-6000 pages always get the four-item list, so the combo index equals the mode
            // byte. There is no high-speed item here.
            SetModeItem();
          

			lblTitle.Text += " DO[" + m_iCh.ToString() + "] setting:";

			//status bar
			m_statusBarMain.Items[0].Text = lblTitle.Text;
			
			// variables setting
			m_iDoTotal = DigitalOutput.GetChannelTotal(m_Adam6000Type);
			// These per-channel caches are sized to every DO channel, not only m_iCh. The serial
			// and UDP write calls send pulse widths and delays together, so the values of the
			// other channels are needed later.
			m_lPulseHigh = new long[m_iDoTotal];
			m_lPulseLow = new long[m_iDoTotal];
			m_lDelayHigh = new long[m_iDoTotal];
			m_lDelayLow = new long[m_iDoTotal];
		}

        /// <summary>
        /// Constructor for ADAM-6000 modules that describe their register map in XML. The DO status
        /// and absolute pulse base addresses are looked up here instead of using fixed offsets.
        /// </summary>
        public FormDOSetting(ref StatusStrip statusBarMain,
								    ref Advantech.Adam.AdamSocket adamUDP,
								    ref Advantech.Adam.AdamSocket adamModbus,
								    int i_iTag,
								    Advantech.Adam.Adam6000Type i_Adam6000Type,
								    int i_iScanInterval,
                                    string	i_szXmlContent)
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            m_statusBarMain = statusBarMain;
            this.adamUDP = adamUDP;
            this.adamModbus = adamModbus;

            m_iCh = i_iTag - 100;
            m_Adam6000Type = i_Adam6000Type;
            m_iScanInterval = i_iScanInterval;
            // This flag makes later address calculations use m_iDoStart and m_iPulseOutputStart
            // instead of the fixed legacy layout.
            m_NewAdam6000 = true;

            // Same title and mode list steps as the legacy constructor. Only the address source
            // differs, chosen by m_NewAdam6000 above.
            lblTitle.Text = GetModuleName(i_Adam6000Type);
            SetModeItem();	

            lblTitle.Text += " DO[" + m_iCh.ToString() + "] setting:";

            //status bar
            m_statusBarMain.Items[0].Text = lblTitle.Text;

            // variables setting
            m_iDoTotal = DigitalOutput.GetChannelTotal(m_Adam6000Type);
            m_lPulseHigh = new long[m_iDoTotal];
            m_lPulseLow = new long[m_iDoTotal];
            m_lDelayHigh = new long[m_iDoTotal];
            m_lDelayLow = new long[m_iDoTotal];

            m_szXmlContent = i_szXmlContent;
            // Both lookups use the Base query type, so each yields the first address of its block.
            // The channel offset is added later, where the address is used.
            UtClass.GetFlexibleModbusAddressInfo(m_szXmlContent, "ref0x", "DO status", FlexibleModbusAddr_QueryType.Base, out m_iDoStart);
            UtClass.GetFlexibleModbusAddressInfo(m_szXmlContent, "ref4x", "Set absolute pulse", FlexibleModbusAddr_QueryType.Base, out m_iPulseOutputStart);
        }

        /// <summary>
        /// Constructor for serial ADAM-4000 modules. When i_bModbus is true, all reads and writes
        /// go through Modbus registers whose bases are set in InitAdam4kModbusAddress.
        /// </summary>
        public FormDOSetting(ref StatusStrip statusBarMain,
								ref Advantech.Adam.AdamCom adamCom,
								int i_iAddr,
                                int i_iTag,
                                Advantech.Adam.Adam4000Type i_Adam4000Type,
                                int i_iScanInterval,
							    bool i_bModbus)
        {
            // As in the ADAM-6000 constructors, the cursor is reset by Load after the first reads.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            m_statusBarMain = statusBarMain;
            // Only adamCom is set here. adamUDP and adamModbus stay null, so the adamCom != null
            // test in every handler always selects the serial branch.
            this.adamCom = adamCom;

            m_iCh = i_iTag - 100;
            m_Adam4000Type = i_Adam4000Type;
            m_iScanInterval = i_iScanInterval;
            // This must be set before the ADAM-4055 high-speed read below, which branches on
            // i_bModbus, and before InitAdam4kModbusAddress is chosen at the end.
            m_bModbus = i_bModbus;
            // Serial module address. Every call on this link passes it, so it must match the
            // module behind adamCom.
            m_iAddr = i_iAddr;
            m_NewAdam6000 = false;

            //Title
            if (i_Adam4000Type == Adam4000Type.Adam4150)
            {
                // ADAM-4150 and ADAM-4168 get the four-item list directly. High-speed mode is
                // never checked for them, so m_bHighSpeedMode stays false.
                lblTitle.Text = "ADAM-4150";
                SetModeItem();
            }
            else if (i_Adam4000Type == Adam4000Type.Adam4168)
            {
                lblTitle.Text = "ADAM-4168";
                SetModeItem();
            }
            else if (i_Adam4000Type == Adam4000Type.Adam4055)
            {
                lblTitle.Text = "ADAM-4055";

                // On ADAM-4055, high-speed mode is a module-wide state read once here. It changes
                // the mode list, the units, and how start and stop work for the whole life of the
                // form.
                bool bMode = false;
                // On the ASCII link the module is asked for its operation mode. A failed call or a
                // false answer leaves m_bHighSpeedMode false.
                if (false == i_bModbus)
                {
                    if (adamCom.DigitalOutput(i_iAddr).GetDoOperationMode(out bMode))
                    {
                        if (bMode)
                        {
                            m_bHighSpeedMode = true;
                        }
                    }
                }
                else
                {
                    byte[] byBuffer;
                    // The Modbus branch reads one register at 161 through ReadInputRegs. byBuffer
                    // is then compared byte by byte.
                    int iRegAddr = 161;
                    if (adamCom.Modbus(m_iAddr).ReadInputRegs(iRegAddr, 1, out byBuffer))
                    {
                        // Holding register 161 is read as bytes, and only the second byte is
                        // compared with 1. Any other value, or a failed read, leaves high-speed
                        // mode off.
                        m_bHighSpeedMode = (byBuffer[1] == 1) ? true : false;
                    }
                }

                // In high-speed mode the combo box gets exactly one item, so index 0 stands for
                // mode 4. RefreshMode, ModeNotChanged and GetModeByteFromIndex all depend on this
                // mapping.
                if (m_bHighSpeedMode)
                    cbxDoMode.Items.Add("High-Speed Pulse Output");
                else
                    SetModeItem();
            }


            // For a serial model other than the three above, the title keeps its designer text and
            // no mode items are added before the suffix.
            lblTitle.Text += " DO[" + m_iCh.ToString() + "] setting:";

            //status bar
            m_statusBarMain.Items[0].Text = lblTitle.Text;

            // variables setting
            m_iDoTotal = DigitalOutput.GetChannelTotal(m_Adam4000Type);
            m_lPulseHigh = new long[m_iDoTotal];
            m_lPulseLow = new long[m_iDoTotal];
            m_lDelayHigh = new long[m_iDoTotal];
            m_lDelayLow = new long[m_iDoTotal];

            // The Modbus base addresses stay 0 unless this runs, so it must follow setting
            // m_Adam4000Type and m_bModbus.
            if (m_bModbus)
                InitAdam4kModbusAddress();
        }

        /// <summary>
        /// Per-model Modbus base addresses for ADAM-4000 modules. Mode and coil addresses are base
        /// + channel. Pulse widths, delays and pulse counts use two registers per channel, at base
        /// + channel * 2. On ADAM-4168, DoAbsPulseCountBase and DoPulseOutContinueModeBase are both
        /// 33, but one is read as holding registers and the other as coils. Unknown models keep
        /// every base at 0.
        /// </summary>
        private void InitAdam4kModbusAddress()
		{
			if (m_Adam4000Type == Adam4000Type.Adam4150)
			{
				// ADAM-4150, channel 3: mode register 86 + 3 = 89. Low width is at 15 + 6 = 21 and
				// 22, high width at 31 + 6 = 37 and 38, and the pulse total at 47 + 6 = 53 and 54.
				DoModeBase = 86;
				PulseOutputLowLevelIncreBase = 15;        
				PulseOutputHighLevelIncreBase = 31;       
				DoLowDelayWidthBase = 122;                  
				DoHighDelayWidthBase= 138;                 
				DoAbsPulseCountBase = 47;                  
				DoSignalBase= 17;
                DoPulseOutContinueModeBase = 61;
			}
			else if (m_Adam4000Type == Adam4000Type.Adam4168)
			{
				// ADAM-4168, channel 2: mode register 67. Low width is at 5 and 6, high width at
				// 21 and 22, low delay at 77 and 78, and high delay at 93 and 94.
				DoModeBase = 65;
				PulseOutputLowLevelIncreBase = 1;        
				PulseOutputHighLevelIncreBase = 17;       
				DoLowDelayWidthBase = 73;
				DoHighDelayWidthBase = 89;
				DoAbsPulseCountBase = 33;
				DoSignalBase = 17;
                DoPulseOutContinueModeBase = 33;
            }
			else if (m_Adam4000Type == Adam4000Type.Adam4055)
			{
				// ADAM-4055, channel 1: mode register 90 and continuous coil 66. The pulse total
				// is at 51 and 52, and the low delay at 131 and 132.
				DoModeBase = 89;
				PulseOutputLowLevelIncreBase = 17;        
				PulseOutputHighLevelIncreBase = 33;       
				DoLowDelayWidthBase = 129;                  
				DoHighDelayWidthBase= 145;                 
				DoAbsPulseCountBase = 49;                  
				DoSignalBase= 17;
                DoPulseOutContinueModeBase = 65;
            }
        }

        /// <summary>
        /// The order of the items matters. The item index is written to the module as the mode byte
        /// (0 DO, 1 pulse, 2 low-to-high delay, 3 high-to-low delay).
        /// </summary>
        protected void SetModeItem()
		{
			// Items are appended. A second call would add another set after index 3 and leave
			// indexes 0 to 3 unchanged.
			cbxDoMode.Items.Add("DO");				
			cbxDoMode.Items.Add("Pulse output");
			cbxDoMode.Items.Add("Low to high delay");
			cbxDoMode.Items.Add("High to low delay");
		}
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			// timer1 was created with components as its container, so disposing components here
			// also disposes the timer.
			if( disposing )
			{
				if (components != null) 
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDOSetting));
			this.panelPulseVal = new System.Windows.Forms.Panel();
			this.labelPulseOutputRemain = new System.Windows.Forms.Label();
			this.txtPulseCount = new System.Windows.Forms.TextBox();
			this.btnPulseStop = new System.Windows.Forms.Button();
			this.radbtnFixed = new System.Windows.Forms.RadioButton();
			this.radbtnContinue = new System.Windows.Forms.RadioButton();
			this.btnPulseStart = new System.Windows.Forms.Button();
			this.txtPulseValue = new System.Windows.Forms.TextBox();
			this.labelPulseOutput = new System.Windows.Forms.Label();
			this.panelDoVal = new System.Windows.Forms.Panel();
			this.gbxDoKLV = new System.Windows.Forms.GroupBox();
			this.btnApplyKLVAll = new System.Windows.Forms.Button();
			this.chbxDoKlv = new System.Windows.Forms.CheckBox();
			this.btnApplyKLV = new System.Windows.Forms.Button();
			this.adamLight0 = new Advantech.Graph.AdamLight();
			this.btnDo = new System.Windows.Forms.Button();
			this.label12 = new System.Windows.Forms.Label();
			this.panelSetting = new System.Windows.Forms.Panel();
			this.panelDelaySetting = new System.Windows.Forms.Panel();
			this.label10 = new System.Windows.Forms.Label();
			this.txtDelayTime = new System.Windows.Forms.TextBox();
			this.label11 = new System.Windows.Forms.Label();
			this.panelPulseSetting = new System.Windows.Forms.Panel();
			this.lblHighSpeedModeNote = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.txtPulseDuty = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.txtPulseFreq = new System.Windows.Forms.TextBox();
			this.label9 = new System.Windows.Forms.Label();
			this.lblPulseHighTimeUnit = new System.Windows.Forms.Label();
			this.txtPulseHigh = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.lblPulseLowTimeUnit = new System.Windows.Forms.Label();
			this.txtPulseLow = new System.Windows.Forms.TextBox();
			this.labelCntMin = new System.Windows.Forms.Label();
			this.buttonApplyChange = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this.buttonApplyToAllSetting = new System.Windows.Forms.Button();
			this.panelDoMode = new System.Windows.Forms.Panel();
			this.btnApplyMode = new System.Windows.Forms.Button();
			this.cbxDoMode = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.lblTitle = new System.Windows.Forms.Label();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.panel1 = new System.Windows.Forms.Panel();
			this.panelApplyToAll = new System.Windows.Forms.Panel();
			this.panelPulseVal.SuspendLayout();
			this.panelDoVal.SuspendLayout();
			this.gbxDoKLV.SuspendLayout();
			this.panelSetting.SuspendLayout();
			this.panelDelaySetting.SuspendLayout();
			this.panelPulseSetting.SuspendLayout();
			this.panelDoMode.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panelApplyToAll.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelPulseVal
			// 
			this.panelPulseVal.BackColor = System.Drawing.Color.SkyBlue;
			this.panelPulseVal.Controls.Add(this.labelPulseOutputRemain);
			this.panelPulseVal.Controls.Add(this.txtPulseCount);
			this.panelPulseVal.Controls.Add(this.btnPulseStop);
			this.panelPulseVal.Controls.Add(this.radbtnFixed);
			this.panelPulseVal.Controls.Add(this.radbtnContinue);
			this.panelPulseVal.Controls.Add(this.btnPulseStart);
			this.panelPulseVal.Controls.Add(this.txtPulseValue);
			this.panelPulseVal.Controls.Add(this.labelPulseOutput);
			this.panelPulseVal.Location = new System.Drawing.Point(8, 393);
			this.panelPulseVal.Name = "panelPulseVal";
			this.panelPulseVal.Size = new System.Drawing.Size(536, 56);
			this.panelPulseVal.TabIndex = 5;
			this.panelPulseVal.Visible = false;
			// 
			// labelPulseOutputRemain
			// 
			this.labelPulseOutputRemain.AutoSize = true;
			this.labelPulseOutputRemain.Location = new System.Drawing.Point(141, 41);
			this.labelPulseOutputRemain.Name = "labelPulseOutputRemain";
			this.labelPulseOutputRemain.Size = new System.Drawing.Size(47, 14);
			this.labelPulseOutputRemain.TabIndex = 10;
			this.labelPulseOutputRemain.Text = "(remain)";
			// 
			// txtPulseCount
			// 
			this.txtPulseCount.Location = new System.Drawing.Point(126, 16);
			this.txtPulseCount.MaxLength = 10;
			this.txtPulseCount.Name = "txtPulseCount";
			this.txtPulseCount.ReadOnly = true;
			this.txtPulseCount.Size = new System.Drawing.Size(72, 20);
			this.txtPulseCount.TabIndex = 17;
			this.txtPulseCount.Text = "0";
			// 
			// btnPulseStop
			// 
			this.btnPulseStop.BackColor = System.Drawing.SystemColors.Control;
			this.btnPulseStop.Location = new System.Drawing.Point(462, 12);
			this.btnPulseStop.Name = "btnPulseStop";
			this.btnPulseStop.Size = new System.Drawing.Size(64, 32);
			this.btnPulseStop.TabIndex = 16;
			this.btnPulseStop.Text = "Stop";
			this.btnPulseStop.UseVisualStyleBackColor = false;
			this.btnPulseStop.Click += new System.EventHandler(this.btnPulseStop_Click);
			// 
			// radbtnFixed
			// 
			this.radbtnFixed.Checked = true;
			this.radbtnFixed.Location = new System.Drawing.Point(218, 29);
			this.radbtnFixed.Name = "radbtnFixed";
			this.radbtnFixed.Size = new System.Drawing.Size(88, 24);
			this.radbtnFixed.TabIndex = 13;
			this.radbtnFixed.TabStop = true;
			this.radbtnFixed.Text = "Fixed total";
			// 
			// radbtnContinue
			// 
			this.radbtnContinue.Location = new System.Drawing.Point(218, 3);
			this.radbtnContinue.Name = "radbtnContinue";
			this.radbtnContinue.Size = new System.Drawing.Size(88, 24);
			this.radbtnContinue.TabIndex = 12;
			this.radbtnContinue.Text = "Continue";
			this.radbtnContinue.CheckedChanged += new System.EventHandler(this.radbtnContinue_CheckedChanged);
			// 
			// btnPulseStart
			// 
			this.btnPulseStart.BackColor = System.Drawing.SystemColors.Control;
			this.btnPulseStart.Location = new System.Drawing.Point(392, 12);
			this.btnPulseStart.Name = "btnPulseStart";
			this.btnPulseStart.Size = new System.Drawing.Size(64, 32);
			this.btnPulseStart.TabIndex = 15;
			this.btnPulseStart.Text = "Start";
			this.btnPulseStart.UseVisualStyleBackColor = false;
			this.btnPulseStart.Click += new System.EventHandler(this.btnPulseStart_Click);
			// 
			// txtPulseValue
			// 
			this.txtPulseValue.Location = new System.Drawing.Point(312, 16);
			this.txtPulseValue.MaxLength = 10;
			this.txtPulseValue.Name = "txtPulseValue";
			this.txtPulseValue.Size = new System.Drawing.Size(72, 20);
			this.txtPulseValue.TabIndex = 14;
			this.txtPulseValue.Text = "100";
			this.txtPulseValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtInt_KeyPress);
			// 
			// labelPulseOutput
			// 
			this.labelPulseOutput.Location = new System.Drawing.Point(16, 16);
			this.labelPulseOutput.Name = "labelPulseOutput";
			this.labelPulseOutput.Size = new System.Drawing.Size(89, 24);
			this.labelPulseOutput.TabIndex = 5;
			this.labelPulseOutput.Text = "Pulse output:";
			// 
			// panelDoVal
			// 
			this.panelDoVal.BackColor = System.Drawing.Color.SkyBlue;
			this.panelDoVal.Controls.Add(this.gbxDoKLV);
			this.panelDoVal.Controls.Add(this.adamLight0);
			this.panelDoVal.Controls.Add(this.btnDo);
			this.panelDoVal.Controls.Add(this.label12);
			this.panelDoVal.Location = new System.Drawing.Point(8, 328);
			this.panelDoVal.Name = "panelDoVal";
			this.panelDoVal.Size = new System.Drawing.Size(536, 56);
			this.panelDoVal.TabIndex = 6;
			this.panelDoVal.Visible = false;
			// 
			// gbxDoKLV
			// 
			this.gbxDoKLV.Controls.Add(this.btnApplyKLVAll);
			this.gbxDoKLV.Controls.Add(this.chbxDoKlv);
			this.gbxDoKLV.Controls.Add(this.btnApplyKLV);
			this.gbxDoKLV.Location = new System.Drawing.Point(254, 5);
			this.gbxDoKLV.Name = "gbxDoKLV";
			this.gbxDoKLV.Size = new System.Drawing.Size(272, 48);
			this.gbxDoKLV.TabIndex = 43;
			this.gbxDoKLV.TabStop = false;
			this.gbxDoKLV.Text = "Keep Last DO value";
			// 
			// btnApplyKLVAll
			// 
			this.btnApplyKLVAll.Location = new System.Drawing.Point(155, 17);
			this.btnApplyKLVAll.Name = "btnApplyKLVAll";
			this.btnApplyKLVAll.Size = new System.Drawing.Size(99, 20);
			this.btnApplyKLVAll.TabIndex = 43;
			this.btnApplyKLVAll.Text = "Apply to all";
			this.btnApplyKLVAll.UseVisualStyleBackColor = true;
			this.btnApplyKLVAll.Click += new System.EventHandler(this.btnApplyKLVAll_Click);
			// 
			// chbxDoKlv
			// 
			this.chbxDoKlv.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.chbxDoKlv.AutoSize = true;
			this.chbxDoKlv.Location = new System.Drawing.Point(5, 20);
			this.chbxDoKlv.Name = "chbxDoKlv";
			this.chbxDoKlv.Size = new System.Drawing.Size(58, 18);
			this.chbxDoKlv.TabIndex = 41;
			this.chbxDoKlv.Text = "Enable";
			this.chbxDoKlv.UseVisualStyleBackColor = true;
			// 
			// btnApplyKLV
			// 
			this.btnApplyKLV.Location = new System.Drawing.Point(80, 17);
			this.btnApplyKLV.Name = "btnApplyKLV";
			this.btnApplyKLV.Size = new System.Drawing.Size(62, 20);
			this.btnApplyKLV.TabIndex = 42;
			this.btnApplyKLV.Text = "Apply";
			this.btnApplyKLV.UseVisualStyleBackColor = true;
			this.btnApplyKLV.Click += new System.EventHandler(this.btnApplyKLV_Click);
			// 
			// adamLight0
			// 
			this.adamLight0.BackColor = System.Drawing.Color.SkyBlue;
			this.adamLight0.LightOffColor = System.Drawing.Color.LightGray;
			this.adamLight0.LightOnColor = System.Drawing.Color.Yellow;
			this.adamLight0.Location = new System.Drawing.Point(104, 16);
			this.adamLight0.Name = "adamLight0";
			this.adamLight0.Registration = "";
			this.adamLight0.Size = new System.Drawing.Size(24, 24);
			this.adamLight0.Style = Advantech.Graph.LightStyle.RoundRedGreen;
			this.adamLight0.TabIndex = 0;
			this.adamLight0.Value = false;
			// 
			// btnDo
			// 
			this.btnDo.BackColor = System.Drawing.SystemColors.Control;
			this.btnDo.Location = new System.Drawing.Point(144, 12);
			this.btnDo.Name = "btnDo";
			this.btnDo.Size = new System.Drawing.Size(56, 32);
			this.btnDo.TabIndex = 11;
			this.btnDo.Text = "DO";
			this.btnDo.UseVisualStyleBackColor = false;
			this.btnDo.Click += new System.EventHandler(this.btnDo_Click);
			// 
			// label12
			// 
			this.label12.Location = new System.Drawing.Point(16, 16);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(80, 24);
			this.label12.TabIndex = 2;
			this.label12.Text = "DO status:";
			// 
			// panelSetting
			// 
			this.panelSetting.Controls.Add(this.panelDelaySetting);
			this.panelSetting.Controls.Add(this.panelPulseSetting);
			this.panelSetting.Controls.Add(this.buttonApplyChange);
			this.panelSetting.Controls.Add(this.label4);
			this.panelSetting.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelSetting.Location = new System.Drawing.Point(0, 48);
			this.panelSetting.Name = "panelSetting";
			this.panelSetting.Size = new System.Drawing.Size(424, 232);
			this.panelSetting.TabIndex = 7;
			this.panelSetting.Visible = false;
			// 
			// panelDelaySetting
			// 
			this.panelDelaySetting.BackColor = System.Drawing.Color.SkyBlue;
			this.panelDelaySetting.Controls.Add(this.label10);
			this.panelDelaySetting.Controls.Add(this.txtDelayTime);
			this.panelDelaySetting.Controls.Add(this.label11);
			this.panelDelaySetting.Location = new System.Drawing.Point(73, 8);
			this.panelDelaySetting.Name = "panelDelaySetting";
			this.panelDelaySetting.Size = new System.Drawing.Size(241, 40);
			this.panelDelaySetting.TabIndex = 0;
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(178, 10);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(45, 24);
			this.label10.TabIndex = 0;
			this.label10.Text = "0.1 ms";
			// 
			// txtDelayTime
			// 
			this.txtDelayTime.Location = new System.Drawing.Point(92, 8);
			this.txtDelayTime.MaxLength = 10;
			this.txtDelayTime.Name = "txtDelayTime";
			this.txtDelayTime.Size = new System.Drawing.Size(80, 20);
			this.txtDelayTime.TabIndex = 4;
			this.txtDelayTime.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtInt_KeyPress);
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point(8, 10);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(78, 24);
			this.label11.TabIndex = 2;
			this.label11.Text = "Delay time";
			// 
			// panelPulseSetting
			// 
			this.panelPulseSetting.BackColor = System.Drawing.Color.SkyBlue;
			this.panelPulseSetting.Controls.Add(this.lblHighSpeedModeNote);
			this.panelPulseSetting.Controls.Add(this.label2);
			this.panelPulseSetting.Controls.Add(this.txtPulseDuty);
			this.panelPulseSetting.Controls.Add(this.label3);
			this.panelPulseSetting.Controls.Add(this.label8);
			this.panelPulseSetting.Controls.Add(this.txtPulseFreq);
			this.panelPulseSetting.Controls.Add(this.label9);
			this.panelPulseSetting.Controls.Add(this.lblPulseHighTimeUnit);
			this.panelPulseSetting.Controls.Add(this.txtPulseHigh);
			this.panelPulseSetting.Controls.Add(this.label7);
			this.panelPulseSetting.Controls.Add(this.lblPulseLowTimeUnit);
			this.panelPulseSetting.Controls.Add(this.txtPulseLow);
			this.panelPulseSetting.Controls.Add(this.labelCntMin);
			this.panelPulseSetting.Location = new System.Drawing.Point(73, 48);
			this.panelPulseSetting.Name = "panelPulseSetting";
			this.panelPulseSetting.Size = new System.Drawing.Size(343, 181);
			this.panelPulseSetting.TabIndex = 1;
			// 
			// lblHighSpeedModeNote
			// 
			this.lblHighSpeedModeNote.AutoSize = true;
			this.lblHighSpeedModeNote.Location = new System.Drawing.Point(8, 160);
			this.lblHighSpeedModeNote.Name = "lblHighSpeedModeNote";
			this.lblHighSpeedModeNote.Size = new System.Drawing.Size(245, 14);
			this.lblHighSpeedModeNote.TabIndex = 12;
			this.lblHighSpeedModeNote.Text = "*Ch0~3 will share the same Signal Width settings.";
			this.lblHighSpeedModeNote.Visible = false;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(232, 132);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 24);
			this.label2.TabIndex = 0;
			this.label2.Text = "%";
			// 
			// txtPulseDuty
			// 
			this.txtPulseDuty.Location = new System.Drawing.Point(129, 130);
			this.txtPulseDuty.MaxLength = 10;
			this.txtPulseDuty.Name = "txtPulseDuty";
			this.txtPulseDuty.ReadOnly = true;
			this.txtPulseDuty.Size = new System.Drawing.Size(80, 20);
			this.txtPulseDuty.TabIndex = 8;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 132);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(116, 24);
			this.label3.TabIndex = 2;
			this.label3.Text = "Duty cycle";
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(232, 94);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(56, 24);
			this.label8.TabIndex = 3;
			this.label8.Text = "Hz";
			// 
			// txtPulseFreq
			// 
			this.txtPulseFreq.Location = new System.Drawing.Point(129, 92);
			this.txtPulseFreq.MaxLength = 10;
			this.txtPulseFreq.Name = "txtPulseFreq";
			this.txtPulseFreq.ReadOnly = true;
			this.txtPulseFreq.Size = new System.Drawing.Size(80, 20);
			this.txtPulseFreq.TabIndex = 7;
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(8, 94);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(116, 24);
			this.label9.TabIndex = 5;
			this.label9.Text = "Output frequency";
			// 
			// lblPulseHighTimeUnit
			// 
			this.lblPulseHighTimeUnit.Location = new System.Drawing.Point(232, 56);
			this.lblPulseHighTimeUnit.Name = "lblPulseHighTimeUnit";
			this.lblPulseHighTimeUnit.Size = new System.Drawing.Size(56, 24);
			this.lblPulseHighTimeUnit.TabIndex = 6;
			this.lblPulseHighTimeUnit.Text = "0.1 ms";
			// 
			// txtPulseHigh
			// 
			this.txtPulseHigh.Location = new System.Drawing.Point(129, 54);
			this.txtPulseHigh.MaxLength = 10;
			this.txtPulseHigh.Name = "txtPulseHigh";
			this.txtPulseHigh.Size = new System.Drawing.Size(80, 20);
			this.txtPulseHigh.TabIndex = 6;
			this.txtPulseHigh.TextChanged += new System.EventHandler(this.txtPulse_TextChanged);
			this.txtPulseHigh.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtInt_KeyPress);
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(8, 56);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(116, 24);
			this.label7.TabIndex = 8;
			this.label7.Text = "High signal width";
			// 
			// lblPulseLowTimeUnit
			// 
			this.lblPulseLowTimeUnit.Location = new System.Drawing.Point(232, 18);
			this.lblPulseLowTimeUnit.Name = "lblPulseLowTimeUnit";
			this.lblPulseLowTimeUnit.Size = new System.Drawing.Size(56, 24);
			this.lblPulseLowTimeUnit.TabIndex = 9;
			this.lblPulseLowTimeUnit.Text = "0.1 ms";
			// 
			// txtPulseLow
			// 
			this.txtPulseLow.Location = new System.Drawing.Point(129, 16);
			this.txtPulseLow.MaxLength = 10;
			this.txtPulseLow.Name = "txtPulseLow";
			this.txtPulseLow.Size = new System.Drawing.Size(80, 20);
			this.txtPulseLow.TabIndex = 5;
			this.txtPulseLow.TextChanged += new System.EventHandler(this.txtPulse_TextChanged);
			this.txtPulseLow.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtInt_KeyPress);
			// 
			// labelCntMin
			// 
			this.labelCntMin.Location = new System.Drawing.Point(8, 18);
			this.labelCntMin.Name = "labelCntMin";
			this.labelCntMin.Size = new System.Drawing.Size(116, 24);
			this.labelCntMin.TabIndex = 11;
			this.labelCntMin.Text = "Low signal width";
			// 
			// buttonApplyChange
			// 
			this.buttonApplyChange.Location = new System.Drawing.Point(317, 8);
			this.buttonApplyChange.Name = "buttonApplyChange";
			this.buttonApplyChange.Size = new System.Drawing.Size(98, 32);
			this.buttonApplyChange.TabIndex = 9;
			this.buttonApplyChange.Text = "Apply change";
			this.buttonApplyChange.Click += new System.EventHandler(this.buttonApplyChange_Click);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(16, 16);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(64, 24);
			this.label4.TabIndex = 3;
			this.label4.Text = "Setting:";
			// 
			// buttonApplyToAllSetting
			// 
			this.buttonApplyToAllSetting.Location = new System.Drawing.Point(7, 8);
			this.buttonApplyToAllSetting.Name = "buttonApplyToAllSetting";
			this.buttonApplyToAllSetting.Size = new System.Drawing.Size(98, 32);
			this.buttonApplyToAllSetting.TabIndex = 10;
			this.buttonApplyToAllSetting.Text = "Apply to all";
			this.buttonApplyToAllSetting.Click += new System.EventHandler(this.buttonApplyToAllSetting_Click);
			// 
			// panelDoMode
			// 
			this.panelDoMode.BackColor = System.Drawing.Color.SkyBlue;
			this.panelDoMode.Controls.Add(this.btnApplyMode);
			this.panelDoMode.Controls.Add(this.cbxDoMode);
			this.panelDoMode.Controls.Add(this.label1);
			this.panelDoMode.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelDoMode.Location = new System.Drawing.Point(0, 0);
			this.panelDoMode.Name = "panelDoMode";
			this.panelDoMode.Size = new System.Drawing.Size(424, 48);
			this.panelDoMode.TabIndex = 8;
			// 
			// btnApplyMode
			// 
			this.btnApplyMode.BackColor = System.Drawing.SystemColors.Control;
			this.btnApplyMode.Location = new System.Drawing.Point(318, 8);
			this.btnApplyMode.Name = "btnApplyMode";
			this.btnApplyMode.Size = new System.Drawing.Size(98, 32);
			this.btnApplyMode.TabIndex = 3;
			this.btnApplyMode.Text = "Apply mode";
			this.btnApplyMode.UseVisualStyleBackColor = false;
			this.btnApplyMode.Click += new System.EventHandler(this.btnApplyMode_Click);
			// 
			// cbxDoMode
			// 
			this.cbxDoMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxDoMode.Location = new System.Drawing.Point(96, 14);
			this.cbxDoMode.Name = "cbxDoMode";
			this.cbxDoMode.Size = new System.Drawing.Size(173, 22);
			this.cbxDoMode.TabIndex = 1;
			this.cbxDoMode.SelectedIndexChanged += new System.EventHandler(this.cbxDoMode_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(80, 24);
			this.label1.TabIndex = 2;
			this.label1.Text = "DO mode:";
			// 
			// lblTitle
			// 
			this.lblTitle.Location = new System.Drawing.Point(8, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(536, 24);
			this.lblTitle.TabIndex = 9;
			this.lblTitle.Text = "ADAM-60XX DO-X setting";
			// 
			// timer1
			// 
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.panelSetting);
			this.panel1.Controls.Add(this.panelDoMode);
			this.panel1.Controls.Add(this.panelApplyToAll);
			this.panel1.Location = new System.Drawing.Point(8, 42);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(536, 280);
			this.panel1.TabIndex = 10;
			// 
			// panelApplyToAll
			// 
			this.panelApplyToAll.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelApplyToAll.Controls.Add(this.buttonApplyToAllSetting);
			this.panelApplyToAll.Dock = System.Windows.Forms.DockStyle.Right;
			this.panelApplyToAll.Location = new System.Drawing.Point(424, 0);
			this.panelApplyToAll.Name = "panelApplyToAll";
			this.panelApplyToAll.Size = new System.Drawing.Size(112, 280);
			this.panelApplyToAll.TabIndex = 0;
			// 
			// FormDOSetting
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(564, 461);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.panelPulseVal);
			this.Controls.Add(this.panelDoVal);
			this.Controls.Add(this.lblTitle);
			this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FormDOSetting";
			this.Text = "FormDOSetting";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FormDOSetting_Closing);
			this.Load += new System.EventHandler(this.FormDOSetting_Load);
			this.panelPulseVal.ResumeLayout(false);
			this.panelPulseVal.PerformLayout();
			this.panelDoVal.ResumeLayout(false);
			this.gbxDoKLV.ResumeLayout(false);
			this.gbxDoKLV.PerformLayout();
			this.panelSetting.ResumeLayout(false);
			this.panelDelaySetting.ResumeLayout(false);
			this.panelDelaySetting.PerformLayout();
			this.panelPulseSetting.ResumeLayout(false);
			this.panelPulseSetting.PerformLayout();
			this.panelDoMode.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panelApplyToAll.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Order matters here. RefreshConfiguration loads m_byMode, and the panel, mode and setting
		/// refreshes all read it. The first channel read runs before the timer starts, so the
		/// display is filled before the first tick.
		/// </summary>
		private void FormDOSetting_Load(object sender, System.EventArgs e)
		{	
			// On the serial Modbus path this reads the mode register. On the other paths it reads
			// the whole config array into m_byConfig, which later mode writes need.
			RefreshConfiguration(); 

			// The pulse panel sits in the same place as the DO panel. RefreshPanel makes at most
			// one of them visible.
			panelPulseVal.Location = panelDoVal.Location;
			
			RefreshPanel();
			RefreshMode();
			RefreshSetting();

			// Both counters start at zero each time the page loads, so the status text counts from
			// this page's first tick.
			m_iFailCount = 0;
			m_iScanCount = 0;

			// The scan interval is in milliseconds, as the polling text in the status bar shows.
			timer1.Interval = m_iScanInterval;
			// The result of this first read is ignored, so a failure here neither counts toward
			// the suspend limit nor shows in item 1.
			RefreshChannelValue();

			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			// The timer is enabled last, after the cursor is reset, so no tick can run while the
			// initial reads are still in progress.
			timer1.Enabled = true;
		}

		private void FormDOSetting_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Stopping the timer on close keeps later ticks from using the links or the shared
			// status bar after the page goes away.
			timer1.Enabled = false;
		}

		/// <summary>
		/// Allows only the digits 0 to 9 and backspace, so the integer fields cannot be typed with
		/// signs or decimals. Text pasted in is not filtered by this handler.
		/// </summary>
		private void txtInt_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Digits and backspace pass through. Minus signs, dots, spaces and letters are
			// dropped, so only non-negative whole numbers can be typed.
			if (e.KeyChar >= '0' && e.KeyChar <= '9') //0-9
				e.Handled = false;
			else if (e.KeyChar == (char)(Keys.Back)) //backspace
				e.Handled = false;
			else
				e.Handled = true;
		}

		/// <summary>
		/// Maps a module type to the name shown in the title. Types not listed show as "Unknown".
		/// </summary>
		private string GetModuleName(Adam6000Type	i_Adam6000Type)
		{
			// Only the two ADAM-6000 constructors call this. The ADAM-4000 constructor writes its
			// titles directly.
			string _szModuleName = "Unknown";

            if (i_Adam6000Type == Adam6000Type.Adam6050)
                _szModuleName = "ADAM-6050";
            else if (i_Adam6000Type == Adam6000Type.Adam6051)
                _szModuleName = "ADAM-6051";
            else if (i_Adam6000Type == Adam6000Type.Adam6052)
                _szModuleName = "ADAM-6052";
            else if (i_Adam6000Type == Adam6000Type.Adam6060)
                _szModuleName = "ADAM-6060";
            else if (i_Adam6000Type == Adam6000Type.Adam6066)
                _szModuleName = "ADAM-6066";
            else if (i_Adam6000Type == Adam6000Type.Adam6050W)
                _szModuleName = "ADAM-6050W";
            else if (i_Adam6000Type == Adam6000Type.Adam6051W)
                _szModuleName = "ADAM-6051W";
            else if (i_Adam6000Type == Adam6000Type.Adam6060W)
                _szModuleName = "ADAM-6060W";

			return _szModuleName;
		}

		/// <summary>
		/// Reads the current mode of this channel into m_byMode. On the ASCII and UDP paths, the
		/// full IO config byte array is also kept in m_byConfig, because mode changes write the
		/// whole array back. On failure, m_byMode keeps its previous value (0 on first load) and
		/// the error is appended to status bar item 2.
		/// </summary>
		private void RefreshConfiguration()
		{
			// Index of the model's first DO byte within the config array. It is needed because the
			// array also covers the other channels.
			int ichannelStart;
			// The serial branch is chosen when adamCom is set. The network branch uses adamUDP,
			// which the ADAM-6000 constructors provide.
			if (adamCom != null)
			{
				if (!m_bModbus)
				{
					if (adamCom.DigitalOutput(m_iAddr).GetIOConfig(out m_byConfig) == true)
					{
						ichannelStart = DigitalOutput.GetChannelStart(m_Adam4000Type);
						// The config array covers all channels. The DO channels begin at the
						// model's channel start, so this channel's byte is at start + m_iCh.
						DigitalOutput.ParseIOConfig(m_byConfig[ichannelStart + m_iCh], out m_byMode);
					}
					else
					{
						m_statusBarMain.Items[2].Text += "GetIOConfig() failed;";
					}
				}
				else
				{
					// The mode register holds the mode number directly, so no ParseIOConfig step
					// is needed. For example, ADAM-4168 channel 2 reads register 65 + 2 = 67.
					int StartAddress = DoModeBase + m_iCh;
					int[] Value;
					if (adamCom.Modbus(m_iAddr).ReadHoldingRegs(StartAddress, 1, out Value))
					{
						// Convert.ToByte throws OverflowException for register values above 255,
						// so the register is expected to hold a small mode number.
						m_byMode = System.Convert.ToByte(Value[0]);
					}
					else
					{
						m_statusBarMain.Items[2].Text += "ReadHoldingRegs(DO Mode) failed;";
					}
				}
			}
			else
			{
				// Config is always read over UDP here, even for models whose width and delay
				// writes go over the Modbus/TCP socket.
				if (adamUDP.DigitalOutput().GetIOConfig(out m_byConfig) == true)
				{
					ichannelStart = DigitalOutput.GetChannelStart(m_Adam6000Type);
					DigitalOutput.ParseIOConfig(m_byConfig[ichannelStart + m_iCh], out m_byMode);
				}
				else
				{
					m_statusBarMain.Items[2].Text += "GetIOConfig() failed;";
				}
			}
		}

		/// <summary>
		/// Syncs the combo box with the mode on the device. Mode values outside 0 to 4 leave the
		/// selection unchanged.
		/// </summary>
		private void RefreshMode()
		{
			// Setting SelectedIndex raises cbxDoMode_SelectedIndexChanged only when the index
			// actually changes, so the button states are set again below in every case.
			if (m_byMode == 0) // DO
			{	
				cbxDoMode.SelectedIndex = 0;
			}
			else if (m_byMode == 1) //pulse output
			{		
				cbxDoMode.SelectedIndex = 1;
			}	
			else if (m_byMode == 2) //low to high delay
			{		
				cbxDoMode.SelectedIndex = 2;
			}
			else if (m_byMode == 3) //high to low delay
			{		
				cbxDoMode.SelectedIndex = 3;
			}
			else if (m_byMode == 4)	//High-Speed Pulse Output
			{
				// Mode 4 is index 0 when the single high-speed item is listed. Otherwise it would
				// need a fifth item, and SetModeItem adds only four.
				cbxDoMode.SelectedIndex = (m_bHighSpeedMode == true) ? 0 : 4;
			}
            // The Apply buttons are enabled only while the combo box matches the device mode. The
            // fields on screen belong to the current mode, so they must not be written under a
            // mode that has not been applied yet.
            buttonApplyToAllSetting.Enabled = ModeNotChanged();
            buttonApplyChange.Enabled = ModeNotChanged();
        }

		/// <summary>
		/// Shows the controls for the current mode. Everything optional is hidden first, so a mode
		/// change never leaves panels from the previous mode visible.
		/// </summary>
		private void RefreshPanel()
		{
			panelDoVal.Visible = false;
			panelPulseVal.Visible = false;
            gbxDoKLV.Visible = false;
            lblHighSpeedModeNote.Visible = false;
            if (m_byMode == 0) // DO
			{
				// DO mode has no widths or delays, so the settings panel is hidden. That also
				// hides the Apply change button inside it.
				panelSetting.Visible = false;
				panelDoVal.Visible = true;

                // The serial branch picks the keep-last-value rule by model. Any serial model not
                // listed below never shows the group, and m_bKlvEnabled stays null.
                if (null != adamCom)
                {
                    if (m_Adam4000Type == Adam4000Type.Adam4150)
                    {
                        // Keep-last-value is offered on ADAM-4150 only when the firmware check for
                        // 4.08 returns 1. ADAM-4168 uses 4.04. ADAM-4055 offers it only on the
                        // ASCII link.
                        if (UtClass.ChkFwSup(ref adamCom, m_iAddr, 4.08f) == 1)
                        {
                            gbxDoKLV.Visible = true;

                            // The mask covers every DO channel and is indexed by m_iCh. It stays
                            // null if never read, and the KLV buttons then do nothing.
                            if (adamCom.DigitalOutput(m_iAddr).GetKLVMask(m_iDoTotal, out  m_bKlvEnabled))
                            {
                                // The mask is indexed by m_iCh, so the read must return at least
                                // m_iCh + 1 flags.
                                chbxDoKlv.Checked = m_bKlvEnabled[m_iCh];
                            }
                            else
                            {
                                m_statusBarMain.Items[2].Text += "GetKLVMask() failed;";
                            }

                        }

                    }
                    else if (m_Adam4000Type == Adam4000Type.Adam4168)
                    {
                        if (UtClass.ChkFwSup(ref adamCom, m_iAddr, 4.04f) == 1)
                        {
                            gbxDoKLV.Visible = true;

                            if (adamCom.DigitalOutput(m_iAddr).GetKLVMask(m_iDoTotal, out  m_bKlvEnabled))
                            {
                                chbxDoKlv.Checked = m_bKlvEnabled[m_iCh];
                            }
                            else
                            {
                                m_statusBarMain.Items[2].Text += "GetKLVMask() failed;";
                            }

                        }
                    }

                    else if (m_Adam4000Type == Adam4000Type.Adam4055)
                    {
                        // Over serial Modbus the ADAM-4055 group stays hidden and the mask is
                        // never read, so m_bKlvEnabled stays null.
                        if (m_bModbus == false)
                        {
                            gbxDoKLV.Visible = true;

                            if (adamCom.DigitalOutput(m_iAddr).GetKLVMask(m_iDoTotal, out  m_bKlvEnabled))
                            {
                                chbxDoKlv.Checked = m_bKlvEnabled[m_iCh];
                            }
                            else
                            {
                                m_statusBarMain.Items[2].Text += "GetKLVMask() failed;";
                            }
                        }
                    }
                }
                else
                {
                    // On ADAM-6000 modules, keep-last-value depends on the detailed firmware
                    // version check returning 1.
                    if (UtClass.ChkFwDetailVersionSupport(ref adamUDP, "6.11 B09") == 1)
                    {
                        gbxDoKLV.Visible = true;

                        // The UDP call takes no channel count, unlike the serial calls above. It
                        // fills m_bKlvEnabled with the module's flags.
                        if (adamUDP.DigitalOutput().GetKLVMask(out  m_bKlvEnabled))
                        {
                            chbxDoKlv.Checked = m_bKlvEnabled[m_iCh];
                        }
                        else
                        {
                            m_statusBarMain.Items[2].Text += "GetKLVMask() failed;";
                        }

                    }
                }


            }
			else if (m_byMode == 1) //pulse output
			{
				// Pulse mode hides the DO panel. The pulse value panel takes its place, at the
				// location Load copied from panelDoVal.
				panelSetting.Visible = true;
				panelDelaySetting.Visible = false;

				panelPulseSetting.Visible = true;
				panelPulseVal.Visible = true;

				// Units are set back here because mode 4 changes the same labels, and a later
				// switch back to mode 1 must restore them.
				lblPulseHighTimeUnit.Text = "0.1 ms";
				lblPulseLowTimeUnit.Text = "0.1 ms";
			}
			else if (m_byMode == 4)	//High-Speed Pulse Output
			{
				// Mode 4 uses the same panels as mode 1. Only the units, the note and the channel
				// 4+ lock differ.
				panelSetting.Visible = true;
				panelDelaySetting.Visible = false;

				panelPulseSetting.Visible = true;
				panelPulseVal.Visible = true;

				// High-speed widths are counted in 0.01 us, while normal pulse widths are counted
				// in 0.1 ms. txtPulse_TextChanged uses the matching scale.
				lblPulseHighTimeUnit.Text = "0.01 us";
				lblPulseLowTimeUnit.Text = "0.01 us";
				lblHighSpeedModeNote.Visible = true;
				// Channels from 4 up share a width setting with channels 4 to 7 instead of 0 to 3,
				// so the note text is adjusted to match.
				if (m_iCh >= 4)
					lblHighSpeedModeNote.Text = lblHighSpeedModeNote.Text.Replace("Ch0~3", "Ch4~7");
				if (m_iCh >= 4)
				{
					// In high-speed mode, channels 4 and up are limited to continuous output, so
					// the fixed-total option is locked off.
					radbtnContinue.Checked = true;
					radbtnFixed.Enabled = false;
				}
			}
			else if (m_byMode == 2 || //low to high delay
					m_byMode == 3) //high to low delay
			{
				// Delay modes show only the single delay field. The DO panel stays visible so the
				// output light keeps updating while the delay runs.
				panelSetting.Visible = true;
				panelDelaySetting.Visible = true;
				panelPulseSetting.Visible = false;			
				panelDoVal.Visible = true;	// Use DO value as "current delay signal output"	
			}
		}

		/// <summary>
		/// Loads pulse widths and delay times into the caches and into the fields for the current
		/// mode. The ASCII and UDP paths read every channel, because later writes send all four
		/// values of a channel and take the unchanged ones from these caches. The Modbus path reads
		/// only the registers this channel's mode uses.
		/// </summary>
		private void RefreshSetting()
		{
			// These receive one channel's four values per call. They are copied into the caches
			// only when the call succeeds.
			long lPulseHigh, lPulseLow, lDelayHigh, lDelayLow;
			if (adamCom != null)
			{
				if (!m_bModbus)
				{
					// The fields are cleared first, so a failed read shows empty text instead of a
					// stale value from another mode.
					txtPulseLow.Text = "";
					txtPulseHigh.Text = "";
					txtDelayTime.Text = "";
					// Each channel costs one command, so this makes m_iDoTotal round trips every
					// time the mode is applied or the page loads.
					for (int i=0; i<m_iDoTotal; i++)
					{
						if (adamCom.DigitalOutput(m_iAddr).GetPulseOutputWidthAndDelayTime	(i, out lPulseHigh, out lPulseLow, out lDelayHigh, out lDelayLow) == true)
						{
							m_lPulseHigh[i] = lPulseHigh;
							m_lPulseLow[i] = lPulseLow;
							m_lDelayHigh[i] = lDelayHigh;
							m_lDelayLow[i] = lDelayLow;

							// Only this page's channel fills the text boxes: the widths in modes 1
							// and 4, the low delay in mode 2 and the high delay in mode 3.
							if (i == m_iCh)
							{
								if (m_byMode == 1 || m_byMode == 4)
								{
									txtPulseLow.Text = m_lPulseLow[m_iCh].ToString();
									txtPulseHigh.Text = m_lPulseHigh[m_iCh].ToString();
								}
								else if (m_byMode == 2)
								{
									txtDelayTime.Text = m_lDelayLow[m_iCh].ToString();
								}
								else if (m_byMode == 3)
								{
									txtDelayTime.Text = m_lDelayHigh[m_iCh].ToString();
								}
							}
						}
						else
						{
							m_statusBarMain.Items[2].Text += "GetPulseOutputWidthAndDelayTime(" + i + ") failed;";
						}
					}

				}
				else
				{
					// The value 1 is only a starting value. Each mode branch sets the real address
					// before reading, and mode 0 reads nothing on this path.
					int iStartAddress = 1;
					int[] iValue;
					if (m_byMode == 1 || m_byMode == 4)
					{
						// ADAM-4055, channel 1: the low width is read from registers 17 + 2 = 19
						// and 20.
						iStartAddress = PulseOutputLowLevelIncreBase + (m_iCh * 2);
						txtPulseLow.Text = "";

						if (adamCom.Modbus(m_iAddr).ReadHoldingRegs(iStartAddress, 2, out iValue))
						{
							m_lPulseLow[m_iCh] = (long)iValue[1];
							// Each 32-bit value spans two registers, low word first. For example,
							// registers {34464, 1} give 1 * 65536 + 34464 = 100000.
							m_lPulseLow[m_iCh] = m_lPulseLow[m_iCh] * 65536 + iValue[0];
							txtPulseLow.Text = m_lPulseLow[m_iCh].ToString();
						}
						else
						{
							m_statusBarMain.Items[2].Text += "ReadHoldingRegs(PulseLow) failed;";
						}

						// ADAM-4055, channel 1: the high width is read from registers 33 + 2 = 35
						// and 36.
						iStartAddress = PulseOutputHighLevelIncreBase + (m_iCh * 2);
						txtPulseHigh.Text = "";
						if (adamCom.Modbus(m_iAddr).ReadHoldingRegs(iStartAddress, 2, out iValue))
						{
							m_lPulseHigh[m_iCh] = (long)iValue[1];
							m_lPulseHigh[m_iCh] = m_lPulseHigh[m_iCh] * 65536 + iValue[0];
							txtPulseHigh.Text = m_lPulseHigh[m_iCh].ToString();
						}
						else
						{
							m_statusBarMain.Items[2].Text += "ReadHoldingRegs(PulseHigh) failed;";
						}
					}
					else if (m_byMode == 2)
					{
						// ADAM-4150, channel 2: the low delay is read from registers 122 + 4 = 126
						// and 127.
						iStartAddress = DoLowDelayWidthBase + (m_iCh * 2);
						txtDelayTime.Text = "";
						if (adamCom.Modbus(m_iAddr).ReadHoldingRegs(iStartAddress, 2, out iValue))
						{
							m_lDelayLow[m_iCh] = (long)iValue[1];
							m_lDelayLow[m_iCh] = m_lDelayLow[m_iCh] * 65536 + iValue[0];
							txtDelayTime.Text = m_lDelayLow[m_iCh].ToString();
						}
						else
						{
							m_statusBarMain.Items[2].Text += "ReadHoldingRegs(DelayLow) failed;";
						}
					}
					else if (m_byMode == 3)
					{
						// ADAM-4150, channel 2: the high delay is read from registers 138 + 4 =
						// 142 and 143.
						iStartAddress = DoHighDelayWidthBase + (m_iCh * 2);
						txtDelayTime.Text = "";
						if (adamCom.Modbus(m_iAddr).ReadHoldingRegs(iStartAddress, 2, out iValue))
						{
							m_lDelayHigh[m_iCh] = (long)iValue[1];
							m_lDelayHigh[m_iCh] = m_lDelayHigh[m_iCh] * 65536 + iValue[0];
							txtDelayTime.Text = m_lDelayHigh[m_iCh].ToString();
						}
						else
						{
							m_statusBarMain.Items[2].Text += "ReadHoldingRegs(DelayHigh) failed;";
						}
					}
				}
			}
			else
			{
				txtPulseLow.Text = "";
				txtPulseHigh.Text = "";
				txtDelayTime.Text = "";
				// A channel whose read fails keeps its earlier cached values, which are 0 on first
				// load. Later writes that send all four values reuse them for that channel.
				for (int i=0; i<m_iDoTotal; i++)
				{
					if (adamUDP.DigitalOutput().GetPulseOutputWidthAndDelayTime(	i, out lPulseHigh, out lPulseLow, out lDelayHigh, out lDelayLow) == true)
					{
						m_lPulseHigh[i] = lPulseHigh;
						m_lPulseLow[i] = lPulseLow;
						m_lDelayHigh[i] = lDelayHigh;
						m_lDelayLow[i] = lDelayLow;

						if (i == m_iCh)
						{
							// The UDP path fills the pulse fields only for mode 1. Mode 4 exists
							// only on the serial high-speed path.
							if (m_byMode == 1)
							{
								txtPulseLow.Text = m_lPulseLow[m_iCh].ToString();
								txtPulseHigh.Text = m_lPulseHigh[m_iCh].ToString();
							}
							else if (m_byMode == 2)
							{
								txtDelayTime.Text = m_lDelayLow[m_iCh].ToString();
							}
							else if (m_byMode == 3)
							{
								txtDelayTime.Text = m_lDelayHigh[m_iCh].ToString();
							}
						}
					}
					else
					{
						m_statusBarMain.Items[2].Text += "GetPulseOutputWidthAndDelayTime(" + i + ") failed;";
					}
				}
			}
		}

		/// <summary>
		/// Reads the live on/off state of this channel into the light. It returns false only when
		/// the read fails, which counts as a polling failure.
		/// </summary>
		private bool RefreshDOValue()
		{
			// Receives the DO states from whichever read is chosen. On the Modbus reads it holds
			// only the requested coil, at index 0.
			bool[] bVal;
			if (adamCom != null)
			{
				if (!m_bModbus)
				{
					bool[] bDiVal;
					// The DI count of the model tells the reply parser where the DO states start.
					int iDiTotal = DigitalInput.GetChannelTotal(m_Adam4000Type);
					// The ASCII read returns DI and DO states together, so the DI channel count is
					// passed as well to split the reply.
					if (adamCom.DigitalInput(m_iAddr).GetValues(iDiTotal, m_iDoTotal, out bDiVal, out bVal))
					{
						adamLight0.Value = bVal[m_iCh];
						return true;
					}
				}
				else
				{
					// ADAM-4150, channel 5: coil 17 + 5 = 22 is read.
					int StartAddress = DoSignalBase + m_iCh;
					if (adamCom.Modbus(m_iAddr).ReadCoilStatus(StartAddress, 1, out bVal))
					{
						adamLight0.Value = bVal[0];
						return true;
					}
				}
			}
			else
			{
                // ADAM-6000 modules without an XML map have DO coils from DoSignalBase, where the
                // output button writes them. With an XML map, the address comes from it.
                int StartAddress = DoSignalBase;
                // For example, on a legacy module channel 2 reads coil 17 + 2 = 19. With a map,
                // the address is m_iDoStart + 2.
                if (m_NewAdam6000)
                {
                    StartAddress = m_iDoStart;
                }

				if (adamModbus.Modbus().ReadCoilStatus(m_iCh + StartAddress, 1, out bVal))
				{
					adamLight0.Value = bVal[0];
					return true;
				}
			}
			// Reached only when the selected read failed. The tick then counts a failure.
			return false;
		}

		/// <summary>
		/// Polls the value that fits the current mode. For DO and delay modes this is the output
		/// state. For pulse modes it is the remaining pulse count. Any other combination, such as
		/// mode 4 on a UDP module, returns true without reading, so polling does not count it as a
		/// failure.
		/// </summary>
		private bool RefreshChannelValue()
		{
			// False by default, so a failing pulse-count read is reported to the timer as a
			// polling failure.
			bool bresult = false;

			if (m_byMode == 0 || //DO
				m_byMode == 2 ||//low to high delay 
				m_byMode == 3) //high to low delay
			{
				bresult = RefreshDOValue();
			}
			else if ((m_byMode == 1 || m_byMode == 4) && adamCom != null) //pulse output
			{
				// lTotal starts at -1 and is overwritten only by a successful read, so -1 is never
				// displayed.
				bool bContinue = false;
				long lTotal = -1;
				if (!m_bModbus)
				{
					// One ASCII call returns both the continuous flag and the remaining count for
					// the channel.
					bresult = adamCom.DigitalOutput(m_iAddr).GetPulseOutputCount(m_iCh, out bContinue, out lTotal);
					if (bresult == true)
					{
						if (bContinue == true)
							txtPulseCount.Text = "continue...";
						else if (m_bHighSpeedMode)
						{
							// In high-speed mode the count is not shown as a number. Any nonzero
							// remainder shows as "Generating...".
							if (lTotal != 0)
								txtPulseCount.Text = "Generating...";
							else
								txtPulseCount.Text = "0";
						}
						else
							txtPulseCount.Text = lTotal.ToString();
					}
					else
					{
						txtPulseCount.Text = "???";
						m_statusBarMain.Items[2].Text += "GetPulseOutputCount() failed;";
					}
				}
				else
				{
					bool[] bVal;
					// The continuous-mode flag is a coil. The remaining count is read only when
					// that flag is off.
					int iStartAddress = DoPulseOutContinueModeBase + m_iCh;
					// ADAM-4150, channel 1: continuous coil 61 + 1 = 62. On ADAM-4168 channel 1 it
					// is coil 34.
					bresult = adamCom.Modbus(m_iAddr).ReadCoilStatus(iStartAddress, 1, out bVal);
					if (bresult)
					{
						bContinue = bVal[0];
						if (bContinue == true)
						{
							txtPulseCount.Text = "continue...";
						}
						else
						{
							int[] iValue;
							// ADAM-4150, channel 1: the remaining total is read from registers 47
							// + 2 = 49 and 50.
							iStartAddress = DoAbsPulseCountBase + (m_iCh * 2);
							bresult = adamCom.Modbus(m_iAddr).ReadHoldingRegs(iStartAddress, 2, out iValue);
							if (bresult)
							{
								lTotal = (long)iValue[1];
								lTotal = lTotal * 65536 + iValue[0];
								if (m_bHighSpeedMode)
								{
									if (lTotal != 0)
										txtPulseCount.Text = "Generating...";
									else
										txtPulseCount.Text = "0";
								}
								else
									txtPulseCount.Text = lTotal.ToString();
							}
							else
							{
								txtPulseCount.Text = "???";
								m_statusBarMain.Items[2].Text += "ReadHoldingRegs() failed;";
							}
						}
					}
					else
					{
						txtPulseCount.Text = "???";
						m_statusBarMain.Items[2].Text += "ReadCoilStatus() failed;";
					}
				}
			}
			else if (m_byMode == 1 && adamModbus != null)
			{
				// The value 1 is overwritten by both branches below before use.
				int iStartAddress = 1;
				if (m_NewAdam6000)
				{
					// Map base plus two registers per channel. For example, channel 3 reads
					// m_iPulseOutputStart + 6 and the register after it.
					iStartAddress = m_iPulseOutputStart + m_iCh * 2;
				}
				else
				{
					// Legacy ADAM-6000 layout without an XML map. For example, with channel start
					// 0, 6 DO channels and channel 2, the address is 1 + 0 + 12 + 12 + 4 = 29. The
					// same formula must stay identical in start and stop.
					iStartAddress = 1 + DigitalOutput.GetChannelStart(m_Adam6000Type)*2 + m_iDoTotal*2 +
					m_iDoTotal*2 + m_iCh*2;	
				}
				int[] iValue;
				long lTotal = -1;
				// The two registers are combined low word first, so {5, 0} shows 5 pulses
				// remaining.
				bresult = adamModbus.Modbus().ReadHoldingRegs(iStartAddress, 2, out iValue);
				if (bresult == true)
				{
					lTotal = (long)iValue[1];
					lTotal = lTotal * 65536 + iValue[0];
					txtPulseCount.Text = lTotal.ToString();
				}
				else
				{
					txtPulseCount.Text = "???";
					m_statusBarMain.Items[2].Text += "ReadHoldingRegs() failed;";
				}
			}
			else
			{
				// No value applies to this mode and link, so success is reported without any read.
				bresult = true;
			}

			return bresult;
		}

		/// <summary>
		/// Polls once per interval. The fail count is reset by any success, so it counts
		/// consecutive failures only.
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// Black text is restored each tick, undoing the white used when polling was suspended.
			m_statusBarMain.Items[1].ForeColor = System.Drawing.Color.Black;
			m_statusBarMain.Items[1].Text = "Polling (Interval=" + timer1.Interval.ToString() + "ms): ";

			// A success counts a scan and clears the consecutive failure count. A failure may
			// first try a reconnect.
			if (RefreshChannelValue() == true)
			{
				m_iScanCount++;				
				
				m_iFailCount = 0;
				m_statusBarMain.Items[1].BackColor = System.Drawing.Color.Lime;
				m_statusBarMain.Items[1].Text += m_iScanCount.ToString() + " times...";
			}
			else
			{
				// reconnect
				if(adamModbus != null)
				{
					// A reconnect is tried only for the TCP socket, and only when it reports
					// itself disconnected. A successful reconnect returns early and does not count
					// as a failure.
					if(adamModbus.Connected == false)
					{
						// The socket is closed first, then reopened with the IP and port it
						// already holds, over TCP.
						adamModbus.Disconnect();
						if(adamModbus.Connect(adamModbus.GetIP(), ProtocolType.Tcp, adamModbus.GetPort()) == true)
						{
							m_statusBarMain.Items[1].BackColor = System.Drawing.Color.Lime;
							m_statusBarMain.Items[1].Text += "Reconnect() done.";
							// This return skips both the failure count and the suspend check, so
							// m_iFailCount keeps its previous value.
							return;
						}
						else
						{
							m_statusBarMain.Items[1].BackColor = System.Drawing.Color.Yellow;
							m_statusBarMain.Items[1].Text += "Reconnect() failed!";
						}
					}
				}
				// The serial link and a still-connected socket never reconnect. Their failures are
				// counted here directly.
				m_iFailCount++;
				m_statusBarMain.Items[1].BackColor = System.Drawing.Color.Yellow;
				m_statusBarMain.Items[1].Text += m_iFailCount.ToString() + " failures...";
			}

			// display warning
			if (m_iFailCount > 5)
			{
				// The timer stops before the modal box. Otherwise ticks would keep firing while
				// the message waits and could raise more boxes. m_iFailCount is left as it is, and
				// the apply handlers turn the timer back on when they finish.
				timer1.Enabled = false;
				m_statusBarMain.Items[1].BackColor = System.Drawing.Color.Red;
				m_statusBarMain.Items[1].ForeColor = System.Drawing.Color.White;
				m_statusBarMain.Items[1].Text += " polling suspended!!";
				MessageBox.Show("Failed more than 5 times! Please check the physical connection!", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Shows frequency and duty cycle from the two widths. For example, in mode 1, high 5 and
		/// low 5 (0.1 ms units) give 10000 / 10 = 1000 Hz at 50 %. In mode 4, 50 + 50 in 0.01 us
		/// units give 1e8 / 100 = 1,000,000 Hz.
		/// </summary>
		private void txtPulse_TextChanged(object sender, System.EventArgs e)
		{
			// Empty fields or a zero sum clear the results instead of dividing. The Apply handlers
			// then treat an empty frequency field as invalid widths.
			if (txtPulseLow.Text.Length <= 0 || txtPulseHigh.Text.Length <= 0)
			{
				txtPulseFreq.Text = "";
				txtPulseDuty.Text = "";
				return;
			}
			
			double dHigh = Convert.ToDouble(txtPulseHigh.Text);
			double dLow = Convert.ToDouble(txtPulseLow.Text);
			if (dHigh + dLow <= 0)
			{
				txtPulseFreq.Text = "";
				txtPulseDuty.Text = "";
				return;
			}

            // In modes other than 1 and 4 the frequency stays 0 and shows as "0.00 Hz".
            double dFreq = 0;
            if (m_byMode == 1) //pulse output
                dFreq = (1000d * 10) / (dHigh + dLow);	// unit: 0.1 ms (10000 Hz)
            else if (m_byMode == 4)	//High-Speed Pulse Output
                dFreq = 100000000 / (dHigh + dLow);	// unit: 0.01 us (100000000 Hz)

			// Duty is the high share of the period. For example, high 3 and low 7 give 300 / 10 =
			// 30 %.
			double dDuty = ((double)(100 * dHigh)) / (dHigh + dLow);
			// The "#0.00" format always shows two decimals, so 1000 Hz shows as "1000.00 Hz".
			txtPulseFreq.Text = dFreq.ToString("#0.00") + " Hz";
			txtPulseDuty.Text = dDuty.ToString("#0.00") + " %";
		}
		
		/// <summary>
		/// In continuous mode no total is sent, so the field is emptied and locked. Leaving
		/// continuous mode restores the default total of 100.
		/// </summary>
		private void radbtnContinue_CheckedChanged(object sender, System.EventArgs e)
		{
			// RefreshPanel also checks Continue for high-speed channels 4 and up, and that runs
			// this handler too, which empties and locks the total field.
			txtPulseValue.ReadOnly = radbtnContinue.Checked;

			if (radbtnContinue.Checked)
				txtPulseValue.Text = "";
			else										
				txtPulseValue.Text = "100";
		}

		/// <summary>
		/// Writes the selected mode for this channel only. Polling is paused so the timer cannot
		/// use the link in the middle of the change. The follow-up refreshes must run after
		/// RefreshConfiguration, because they read the new m_byMode.
		/// </summary>
		private void btnApplyMode_Click(object sender, System.EventArgs e)
		{
			// Polling stops before any write. Every exit path below, both success and failure,
			// turns it back on.
			timer1.Enabled = false;
			int ichannelStart;
			byte byNewMode;
			byte byOldMode;
			// In high-speed mode this is always 4. Otherwise it is the selected index, 0 to 3.
			byte byMode = GetModeByteFromIndex(cbxDoMode.SelectedIndex);

			if (adamCom != null)
			{
				if (!m_bModbus)
				{
					// FormIOConfig turns the mode into the config byte stored in this channel's
					// slot of m_byConfig.
					DigitalOutput.FormIOConfig(byMode, out byNewMode);
					ichannelStart = DigitalOutput.GetChannelStart(m_Adam4000Type);

					// The old byte is saved so m_byConfig can be restored if the write fails,
					// keeping the cache equal to the device.
					byOldMode = m_byConfig[ichannelStart + m_iCh];
					m_byConfig[ichannelStart + m_iCh] = byNewMode;
					// The whole array is sent, so every other channel's byte is written back
					// exactly as cached in m_byConfig.
					if (adamCom.DigitalOutput(m_iAddr).SetIOConfig(m_byConfig) == true)
					{
						// The mode is reread from the module instead of taken from byMode, so
						// m_byMode reflects what the module accepted.
						RefreshConfiguration();

						RefreshPanel();
						RefreshMode();
						RefreshSetting();
					}
					else
					{
						m_byConfig[ichannelStart + m_iCh] = byOldMode;
						MessageBox.Show("Change DO mode failed!", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
						timer1.Enabled = true;
						return;
					}
				}
				else
				{
					// Modbus writes the mode number itself to one register. For example, ADAM-4055
					// channel 2 writes register 89 + 2 = 91.
					int StartAddress = DoModeBase + m_iCh;
					byte ByData = GetModeByteFromIndex(cbxDoMode.SelectedIndex);
					// This path keeps no config cache, so a failed write has nothing to restore.
					if (adamCom.Modbus(m_iAddr).PresetSingleReg(StartAddress, ByData))
					{
						RefreshConfiguration();
						RefreshPanel();
						RefreshMode();
						RefreshSetting();
					}
					else
					{
						m_statusBarMain.Items[2].Text += "PresetSingleReg(DO Mode) failed;";
						MessageBox.Show("Change DO mode failed!", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
						timer1.Enabled = true;
						return;
					}
				}
			}
			else
			{
				// On the network path the config is written over UDP, like the read in
				// RefreshConfiguration.
				DigitalOutput.FormIOConfig(byMode, out byNewMode);
				ichannelStart = DigitalOutput.GetChannelStart(m_Adam6000Type);

				byOldMode = m_byConfig[ichannelStart + m_iCh];
				m_byConfig[ichannelStart + m_iCh] = byNewMode;
				if (adamUDP.DigitalOutput().SetIOConfig(m_byConfig) == true)
				{
					RefreshConfiguration();

					RefreshPanel();
					RefreshMode();
					RefreshSetting();
				}
				else
				{
					m_byConfig[ichannelStart + m_iCh] = byOldMode;
					MessageBox.Show("Change DO mode failed!", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
					timer1.Enabled = true;
					return;
				}
			}

            // Reached only after a successful write and the four refreshes.
            MessageBox.Show("Change setting done!", "Information");
            timer1.Enabled = true;
		}

		/// <summary>
		/// Writes the field values for the current mode to this channel. Every early return turns
		/// polling back on. The caches are updated only after a successful write.
		/// </summary>
		private void buttonApplyChange_Click(object sender, System.EventArgs e)
		{
            // On the network path, this chooses whether the write goes through UDP (true) or the
            // Modbus/TCP socket (false).
            bool isAdam6256 = false;
			// ConvertTextToUInt32 fills these by ref. Only the values for the current mode are
			// parsed; the rest stay 0 and are not sent.
			long lPulseHigh = 0, lPulseLow = 0, lDelayHigh = 0, lDelayLow = 0;
			int[] iValue = new int[2];
			timer1.Enabled = false;
			if (adamCom != null)
			{
				if (!m_bModbus)
				{
                    // mode = pulse output/high speed pulse output
					if (m_byMode == 1 || m_byMode == 4) 
					{
						// txtPulseFreq is empty when a width is empty or both sum to 0, so those
						// cases are rejected here before any parsing.
						if (txtPulseFreq.Text.Length == 0)
						{
							MessageBox.Show("The pulse signal width is invalid!", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
							timer1.Enabled = true;
							return;
						}
						if (UtClass.ConvertTextToUInt32(txtPulseLow.Text, ref lPulseLow) == false)
						{
							MessageBox.Show("The low signal width is invalid!", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
							timer1.Enabled = true;
							return;
						}
						if (UtClass.ConvertTextToUInt32(txtPulseHigh.Text, ref lPulseHigh) == false)
						{
							MessageBox.Show("The high signal width is invalid!", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
							timer1.Enabled = true;
							return;
						}
						// This call always sets all four values of the channel. The values not
						// being edited come from the caches, so RefreshSetting must have filled
						// them first.
						if (adamCom.DigitalOutput(m_iAddr).SetPulseOutputWidthAndDelayTime(	m_iCh, lPulseHigh, lPulseLow, m_lDelayHigh[m_iCh], m_lDelayLow[m_iCh]) == false)
						{
							MessageBox.Show("Change pulse signal width failed!", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
							timer1.Enabled = true;
							return;
						}
						// The caches change only after the write succeeds, so a failed write
						// leaves them equal to the last known module values.
						m_lPulseHigh[m_iCh] = lPulseHigh;
						m_lPulseLow[m_iCh] = lPulseLow;
					}
					else if (m_byMode == 2)
					{
						// Mode 2 edits only the low delay. The pulse widths and the high delay are
						// sent back from the caches.
						if (UtClass.ConvertTextToUInt32(txtDelayTime.Text, ref lDelayLow) == false)
						{
							MessageBox.Show("The delay time is invalid!", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
							timer1.Enabled = true;
							return;
						}
						if (adamCom.DigitalOutput(m_iAddr).SetPulseOutputWidthAndDelayTime(	m_iCh, m_lPulseHigh[m_iCh], m_lPulseLow[m_iCh], m_lDelayHigh[m_iCh], lDelayLow) == false)
						{
							MessageBox.Show("Change low to high delay time failed!", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
							timer1.Enabled = true;
							return;
						}
						m_lDelayLow[m_iCh] = lDelayLow;
					}
					else if (m_byMode == 3)
					{
						if (UtClass.ConvertTextToUInt32(txtDelayTime.Text, ref lDelayHigh) == false)
						{
							MessageBox.Show("The delay time is invalid!", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
							timer1.Enabled = true;
							return;
						}
						if (adamCom.DigitalOutput(m_iAddr).SetPulseOutputWidthAndDelayTime(	m_iCh, m_lPulseHigh[m_iCh], m_lPulseLow[m_iCh], lDelayHigh, m_lDelayLow[m_iCh]) == false)
						{
							MessageBox.Show("Change high to low delay time failed!", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
							timer1.Enabled = true;
							return;
						}
						m_lDelayHigh[m_iCh] = lDelayHigh;
					}
				}
				else
				{
					// The value 1 is overwritten in each mode branch before use. Mode 0 writes
					// nothing and goes straight to the success message.
					int StartAddress = 1;
					// mode = pulse output/high speed pulse output
                    if (m_byMode == 1 || m_byMode == 4)
					{

						if (txtPulseFreq.Text.Length == 0)
						{
							MessageBox.Show("The pulse signal width is invalid!", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
							timer1.Enabled = true;
							return;
						}
						if (UtClass.ConvertTextToUInt32(txtPulseLow.Text, ref lPulseLow) == false)
						{
							MessageBox.Show("The low signal width is invalid!", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
							timer1.Enabled = true;
							return;
						}
						if (UtClass.ConvertTextToUInt32(txtPulseHigh.Text, ref lPulseHigh) == false)
						{
							MessageBox.Show("The high signal width is invalid!", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
							timer1.Enabled = true;
							return;
						}
						// ADAM-4150, channel 2: the low width goes to registers 19 and 20, and the
						// high width to 35 and 36.
						StartAddress = PulseOutputLowLevelIncreBase + (m_iCh * 2);
						int StartAddress2 = PulseOutputHighLevelIncreBase + (m_iCh * 2);
						// Splits a 32-bit value into two registers, low word first. For example,
						// 100000 becomes {34464, 1}.
						iValue[0] = (int)(lPulseLow % 65536);
						iValue[1] = (int)(lPulseLow / 65536);
						if (adamCom.Modbus(m_iAddr).PresetMultiRegs(StartAddress, iValue) == false)
						{
							MessageBox.Show("Change low signal width failed!", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
							timer1.Enabled = true;
							return;
						}
						// The low width is cached before the high write. If the high write fails,
						// the module and cache keep the new low width with the old high width.
						m_lPulseLow[m_iCh] = lPulseLow;
						iValue[0] = (int)(lPulseHigh % 65536);
						iValue[1] = (int)(lPulseHigh / 65536);
						if (adamCom.Modbus(m_iAddr).PresetMultiRegs(StartAddress2, iValue) == false)
						{
							MessageBox.Show("Change high signal width failed!", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
							timer1.Enabled = true;
							return;
						}
						m_lPulseHigh[m_iCh] = lPulseHigh;
					}
					else if (m_byMode == 2)
					{
						
						if (UtClass.ConvertTextToUInt32(txtDelayTime.Text, ref lDelayLow) == false)
						{
							MessageBox.Show("The delay time is invalid!", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
							timer1.Enabled = true;
							return;
						}
						// ADAM-4168, channel 2: the low delay goes to registers 73 + 4 = 77 and
						// 78.
						StartAddress = DoLowDelayWidthBase + (m_iCh * 2);
						iValue[0] = (int)(lDelayLow % 65536);
						iValue[1] = (int)(lDelayLow / 65536);
						if (adamCom.Modbus(m_iAddr).PresetMultiRegs(StartAddress, iValue) == false)
						{
							MessageBox.Show("Change low to high delay time failed!", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
							timer1.Enabled = true;
							return;
						}
						m_lDelayLow[m_iCh] = lDelayLow;
					}
					else if (m_byMode == 3)
					{						
						if (UtClass.ConvertTextToUInt32(txtDelayTime.Text, ref lDelayHigh) == false)
						{
							MessageBox.Show("The delay time is invalid!", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
							timer1.Enabled = true;
							return;
						}
						// ADAM-4168, channel 2: the high delay goes to registers 89 + 4 = 93 and
						// 94.
						StartAddress = DoHighDelayWidthBase + (m_iCh * 2);
						iValue[0] = (int)(lDelayHigh % 65536);
						iValue[1] = (int)(lDelayHigh / 65536);
						if (adamCom.Modbus(m_iAddr).PresetMultiRegs(StartAddress, iValue) == false)
						{
							MessageBox.Show("Change high to low delay time failed!", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
							timer1.Enabled = true;
							return;
						}
						m_lDelayHigh[m_iCh] = lDelayHigh;
					}
				}
			}
			else
			{
				// The network path handles only pulse mode 1 and the two delay modes. Mode 4 is a
				// serial ADAM-4055 mode.
				if (m_byMode == 1) //pulse output
				{
					if (txtPulseFreq.Text.Length == 0)
					{
						MessageBox.Show("The pulse signal width is invalid!", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
						timer1.Enabled = true;
						return;
					}
					if (UtClass.ConvertTextToUInt32(txtPulseLow.Text, ref lPulseLow) == false)
					{
						MessageBox.Show("The low signal width is invalid!", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
						timer1.Enabled = true;
						return;
					}
					if (UtClass.ConvertTextToUInt32(txtPulseHigh.Text, ref lPulseHigh) == false)
					{
						MessageBox.Show("The high signal width is invalid!", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
						timer1.Enabled = true;
						return;
					}

					// This relies on the order of the enum values: every type from Adam6250
					// through Adam6266 takes the UDP path. Other types use the UDP path only when
					// the firmware check for 2.04 returns 1, and use the Modbus socket otherwise.
					if (m_Adam6000Type >= Adam6000Type.Adam6250 && m_Adam6000Type <= Adam6000Type.Adam6266)
						isAdam6256 = true;
					else
						isAdam6256 = (UtClass.ChkFwSup(ref adamUDP, 2.04f) == 1);

					if (isAdam6256)
					{
						if (adamUDP.DigitalOutput().SetPulseOutputWidthAndDelayTime(m_iCh, lPulseHigh, lPulseLow, m_lDelayHigh[m_iCh], m_lDelayLow[m_iCh]) == false)
						{
							MessageBox.Show("Change pulse signal width failed!", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
							timer1.Enabled = true;
							return;
						}
					}
					else
					{
						// This sends the same four-value write through the Modbus/TCP socket's
						// DigitalOutput object.
						if (adamModbus.DigitalOutput().SetPulseOutputWidthAndDelayTime(m_iCh, lPulseHigh, lPulseLow, m_lDelayHigh[m_iCh], m_lDelayLow[m_iCh]) == false)
						{
							MessageBox.Show("Change pulse signal width failed!", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
							timer1.Enabled = true;
							return;
						}
					}
					m_lPulseHigh[m_iCh] = lPulseHigh;
					m_lPulseLow[m_iCh] = lPulseLow;
				}
				else if (m_byMode == 2)
				{	
					if (UtClass.ConvertTextToUInt32(txtDelayTime.Text, ref lDelayLow) == false)
					{
						MessageBox.Show("The delay time is invalid!", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
						timer1.Enabled = true;
						return;
					}

					// The UDP-or-Modbus choice is made again in each mode branch. For types
					// outside the range it costs one firmware query per click.
					if (m_Adam6000Type >= Adam6000Type.Adam6250 && m_Adam6000Type <= Adam6000Type.Adam6266)
						isAdam6256 = true;
					else
						isAdam6256 = (UtClass.ChkFwSup(ref adamUDP, 2.04f) == 1);

					if (isAdam6256)
					{
						if (adamUDP.DigitalOutput().SetPulseOutputWidthAndDelayTime(m_iCh, m_lPulseHigh[m_iCh], m_lPulseLow[m_iCh], m_lDelayHigh[m_iCh], lDelayLow) == false)
						{
							MessageBox.Show("Change low to high delay time failed!", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
							timer1.Enabled = true;
							return;
						}
					}
					else
					{
						if (adamModbus.DigitalOutput().SetPulseOutputWidthAndDelayTime( m_iCh, m_lPulseHigh[m_iCh], m_lPulseLow[m_iCh], m_lDelayHigh[m_iCh], lDelayLow) == false)
						{
							MessageBox.Show("Change low to high delay time failed!", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
							timer1.Enabled = true;
							return;
						}
					}
					m_lDelayLow[m_iCh] = lDelayLow;
				}
				else if (m_byMode == 3)
				{
					if (UtClass.ConvertTextToUInt32(txtDelayTime.Text, ref lDelayHigh) == false)
					{
						MessageBox.Show("The delay time is invalid!", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
						timer1.Enabled = true;
						return;
					}

					if (m_Adam6000Type >= Adam6000Type.Adam6250 && m_Adam6000Type <= Adam6000Type.Adam6266)
						isAdam6256 = true;
					else
						isAdam6256 = (UtClass.ChkFwSup(ref adamUDP, 2.04f) == 1);

					if (isAdam6256)
					{
						if (adamUDP.DigitalOutput().SetPulseOutputWidthAndDelayTime(	m_iCh, m_lPulseHigh[m_iCh], m_lPulseLow[m_iCh], lDelayHigh, m_lDelayLow[m_iCh]) == false)
						{	
							MessageBox.Show("Change high to low delay time failed!", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
							timer1.Enabled = true;
							return;
						}
					}
					else
					{
						if (adamModbus.DigitalOutput().SetPulseOutputWidthAndDelayTime(	m_iCh, m_lPulseHigh[m_iCh], m_lPulseLow[m_iCh], lDelayHigh, m_lDelayLow[m_iCh]) == false)
						{	
							MessageBox.Show("Change high to low delay time failed!", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
							timer1.Enabled = true;
							return;
						}
					}
					m_lDelayHigh[m_iCh] = lDelayHigh;
				}
			}

			// Reached after any successful write, and also when the mode has no settings to write.
			MessageBox.Show("Change setting done!", "Information");
            timer1.Enabled = true;
		}

		/// <summary>
		/// Toggles the output based on the last polled light value, so it depends on polling being
		/// current.
		/// </summary>
		private void btnDo_Click(object sender, System.EventArgs e)
		{
            // Value is the coil level written on the Modbus paths. StartAddress is the coil it is
            // written to.
            int Value, StartAddress;
			// The coil address is worked out for every link, but the ASCII path addresses the
			// output by channel and does not use it.
			if (m_NewAdam6000)
			{
				// A mapped module writes coil m_iDoStart + m_iCh, the same coil RefreshDOValue
				// reads.
				StartAddress = m_iDoStart + m_iCh;
			}
			else
			{
				// Legacy network modules and serial Modbus use 17 + channel, so channel 4 writes
				// coil 21.
				StartAddress = DoSignalBase + m_iCh;
			}

			// Polling stops so no tick reads the light between choosing the level and writing it.
			timer1.Enabled = false;	
			if (adamCom != null)
			{
				if (!m_bModbus)
				{
					bool bVal;
					// The new level is the opposite of the last polled value, which can be up to
					// one polling interval old.
					if (adamLight0.Value==true)
						bVal = false;
					else
						bVal = true;

					if (adamCom.DigitalOutput(m_iAddr).SetValue(m_iCh, bVal) == true)
					{
						// The value is read back at once, so the light shows the result without
						// waiting for the next tick.
						RefreshChannelValue();
					}
					else
					{
						MessageBox.Show("Set digital output failed!", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
					}
				}
				else
				{
					if (adamLight0.Value == true)
					{
						Value = 0;
					}
					else
					{
						Value = 1;
					}

					// A value of 1 turns the coil on and 0 turns it off.
					if (adamCom.Modbus(m_iAddr).ForceSingleCoil(StartAddress, Value))
					{
						RefreshChannelValue();
					}
					else
					{
						MessageBox.Show("Set digital output failed!", "Error", MessageBoxButtons.OK,MessageBoxIcon.Error);
					}
				}
			}
			else
			{					
				if (adamLight0.Value == true)
				{
					Value = 0;
				}
				else
				{
					Value = 1;				
				}

				if (adamModbus.Modbus().ForceSingleCoil(StartAddress, Value))
				{
					RefreshChannelValue();
				}
				else
				{
					MessageBox.Show("Set digital output failed!", "Error", MessageBoxButtons.OK,MessageBoxIcon.Error);
				}
			}			
            // Polling resumes whether the write succeeded or failed.
            timer1.Enabled = true;
        }

        /// <summary>
        /// Sets keep-last-value for this channel and keeps the other channels as cached. Nothing is
        /// sent if the mask was never read.
        /// </summary>
        private void btnApplyKLV_Click(object sender, System.EventArgs e)
        {
            bool[] bVals;
            bool bResult;
            timer1.Enabled = false;
            // The mask stays null when RefreshPanel never read it. Then the click only stops and
            // restarts polling.
            if(null != m_bKlvEnabled)
            {
                // A working copy leaves the cache unchanged until the module accepts the write.
                bVals = new bool[m_bKlvEnabled.Length];
                Array.Copy(m_bKlvEnabled, bVals, m_bKlvEnabled.Length);
                bVals[m_iCh] = chbxDoKlv.Checked;
                // This starts false and is set by exactly one of the two writes below.
                bResult = false;
               
                if(null != adamCom)
                {
                    // The serial path always sends exactly eight flags, taken from the cached
                    // mask.
                    bVals = new bool[8];
                    // This copy needs at least eight cached flags. Flags beyond the eighth are not
                    // sent on the serial link.
                    Array.Copy(m_bKlvEnabled, bVals, 8);
                    bVals[m_iCh] = chbxDoKlv.Checked;

                    bResult = adamCom.DigitalOutput(m_iAddr).SetKLVMask(bVals);
                }
                else
                {
                    // UDP sends the full copy, with the cached length and this channel's flag
                    // replaced.
                    bResult = adamUDP.DigitalOutput().SetKLVMask(bVals);
                }
                if (bResult)
                {
                    // Only this channel's cached flag is updated, and only after the module
                    // accepts the write.
                    m_bKlvEnabled[m_iCh] = bVals[m_iCh];
                    MessageBox.Show("Set Keep Last Value done!", "Information");
                }
                else
                {
                    MessageBox.Show("Set Keep Last Value failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            // Polling resumes in every case, including when nothing was sent.
            timer1.Enabled = true;
        }

        /// <summary>
        /// Sets every channel's keep-last-value flag to the checkbox state. The cache is
        /// overwritten only after the write succeeds.
        /// </summary>
        private void btnApplyKLVAll_Click(object sender, System.EventArgs e)
        {
            bool[] bVals;
            bool bResult;
            timer1.Enabled = false;
            if (null != m_bKlvEnabled)
            {
                // Every flag gets the checkbox state, with one entry per cached channel.
                bVals = new bool[m_bKlvEnabled.Length];
                for(int i = 0;i < m_bKlvEnabled.Length;i++)
                    bVals[i] = chbxDoKlv.Checked;

                bResult = false;

                if (null != adamCom)
                {
                    // Unlike the single-channel handler, the serial link here sends the cache's
                    // full length, not a fixed eight.
                    bResult = adamCom.DigitalOutput(m_iAddr).SetKLVMask(bVals);
                }
                else
                {
                    bResult = adamUDP.DigitalOutput().SetKLVMask(bVals);
                }
                if (bResult)
                {
                    // The cache is replaced only after success, so it keeps matching the module.
                    Array.Copy(bVals, m_bKlvEnabled, m_bKlvEnabled.Length);
                    MessageBox.Show("Set All Keep Last Value done!", "Information");
                }
                else
                {
                    MessageBox.Show("Set All Keep Last Value failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            // Polling resumes whether the mask was sent or not.
            timer1.Enabled = true;
        }

        /// <summary>
        /// Starts pulses on this channel. Continuous mode writes a total of 0 on the Modbus paths.
        /// Fixed mode writes the entered total, split into two registers, low word first.
        /// </summary>
        private void btnPulseStart_Click(object sender, System.EventArgs e)
		{
			// Two-register buffer for a 32-bit total, low word first.
			int[] iValue = new int[2];
			int iStartAddress = 1;
			long lTotal = 0;
			// Polling stops so no tick reads the pulse count while a new total is being written.
			timer1.Enabled = false;
			if (adamCom != null)
			{
				if (!m_bModbus)
				{
					bool bresult = true;
					if (radbtnContinue.Checked == true)
					{
						// Continuous output sets the continue flag with a count of 0. Polling then
						// shows "continue...".
						if (adamCom.DigitalOutput(m_iAddr).SetPulseOutputCount(m_iCh, true, 0) == false)
						{
							MessageBox.Show("Set pulse output failed!", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
							bresult = false;
						}
					}
					else
					{
						// The total must parse as an unsigned 32-bit value. Otherwise only a
						// message is shown.
						if (UtClass.ConvertTextToUInt32(txtPulseValue.Text, ref lTotal) == true)
						{
							if (adamCom.DigitalOutput(m_iAddr).SetPulseOutputCount(m_iCh, false, lTotal) == false)
							{
								MessageBox.Show("Set pulse output failed!", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
								bresult = false;
							}
						}
						else
						{
							MessageBox.Show("The fixed total is invalid!", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
						}					
					}
					// The high-speed enable is sent only after the count was written successfully.
					// An invalid total leaves bresult true, so the enable is still sent.
					if (m_bHighSpeedMode == true && bresult == true)
					{
						if (adamCom.DigitalOutput(m_iAddr).SetHighSpeedPulseOutputChannelEnable(m_iCh, true) == false)
							MessageBox.Show("Set high speed pulse output failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
				else
				{
					bool bresult = true;
					// ADAM-4055, channel 3: the total goes to registers 49 + 6 = 55 and 56.
					iStartAddress = DoAbsPulseCountBase + (m_iCh * 2);
					if (radbtnContinue.Checked == true)
					{
						// On the Modbus paths, a total of 0 is the continuous request. Polling
						// then reports continuous output.
						iValue[0] = 0;
						iValue[1] = 0;
						if (adamCom.Modbus(m_iAddr).PresetMultiRegs(iStartAddress, iValue) == false)
						{
							MessageBox.Show("Set pulse output failed!", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
							bresult = false;
						}
					}
					else
					{
						if (UtClass.ConvertTextToUInt32(txtPulseValue.Text, ref lTotal) == true)
						{
							// A split example: 70000 becomes {70000 % 65536, 70000 / 65536} =
							// {4464, 1}.
							iValue[0] = (int)(lTotal % 65536);
							iValue[1] = (int)(lTotal / 65536);
							if (adamCom.Modbus(m_iAddr).PresetMultiRegs(iStartAddress, iValue) == false)
							{
								MessageBox.Show("Set pulse output failed!", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
								bresult = false;
							}
						}
						else
						{
							MessageBox.Show("The fixed total is invalid!", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
						}
					}
					if (m_bHighSpeedMode == true && bresult == true)
					{
						// High-speed enable coils start at 73, one per channel. Stop writes false
						// to the same coil.
						iStartAddress = 73 + m_iCh;
						if (adamCom.Modbus(m_iAddr).ForceSingleCoil(iStartAddress, true) == false)
							MessageBox.Show("Set high speed pulse output failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
			else
			{							
				// The address rule is the same as in RefreshChannelValue, so polling reads back
				// the total written here.
				if (m_NewAdam6000)
				{
					iStartAddress = m_iPulseOutputStart + m_iCh * 2;
				}
				else
				{
					iStartAddress = 1 + DigitalOutput.GetChannelStart(m_Adam6000Type)*2 + m_iDoTotal*2 +
					m_iDoTotal*2 + m_iCh*2;	
				}
				// The network path has no high-speed enable step. Only the total is written.
				if (radbtnContinue.Checked == true)
				{
					iValue[0] = 0;
					iValue[1] = 0;
					if (adamModbus.Modbus().PresetMultiRegs(iStartAddress, iValue) == false)
					{
						MessageBox.Show("Set pulse output failed!", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
					}
				}
				else
				{
					if (UtClass.ConvertTextToUInt32(txtPulseValue.Text, ref lTotal) == true)
					{
						iValue[0] = (int)(lTotal % 65536);
						iValue[1] = (int)(lTotal / 65536);
						if (adamModbus.Modbus().PresetMultiRegs(iStartAddress, iValue) == false)
						{
							MessageBox.Show("Set pulse output failed!", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
						}
					}
					else
					{
						MessageBox.Show("The fixed total is invalid!", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
					}
				}
			}

            // Polling resumes in every case, so the next tick shows the new remaining count.
            timer1.Enabled = true;
        }

		/// <summary>
		/// Stops pulses by writing a fixed total of 1. In high-speed mode it clears the channel's
		/// high-speed enable instead.
		/// </summary>
		private void btnPulseStop_Click(object sender, System.EventArgs e)
		{
			int[] iValue = new int[2];
			int iStartAddress = 1;
            // Polling stops while the stop request is written.
            timer1.Enabled = false;
			if (adamCom != null)
			{
				if (!m_bModbus)
				{
					// In high-speed mode, stop only clears the enable. The pulse total is left as
					// it is.
					if (m_bHighSpeedMode == true)
					{
						if (adamCom.DigitalOutput(m_iAddr).SetHighSpeedPulseOutputChannelEnable(m_iCh, false) == false) 
							MessageBox.Show("Set high speed pulse output failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					else
					{
						// A fixed total of 1 replaces any running count, including continuous
						// output.
						if (adamCom.DigitalOutput(m_iAddr).SetPulseOutputCount(m_iCh, false, 1) == false)
						{
							MessageBox.Show("Set pulse output failed!", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
						}
					}					
				}
				else
				{
					if (m_bHighSpeedMode == true)
					{
						// High-speed enable coil for channel 2 is 73 + 2 = 75, the same coil start
						// sets true.
						iStartAddress = 73 + m_iCh;
						if (adamCom.Modbus(m_iAddr).ForceSingleCoil(iStartAddress, false) == false)
							MessageBox.Show("Set high speed pulse output failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					else
					{
						// ADAM-4150, channel 1: the stop value goes to registers 49 and 50.
						iStartAddress = DoAbsPulseCountBase + (m_iCh * 2);					
						iValue[0] = 1;
						iValue[1] = 0;
						if (adamCom.Modbus(m_iAddr).PresetMultiRegs(iStartAddress, iValue) == false)
						{
							MessageBox.Show("Set pulse output failed!", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
						}
					}
				}
			}
			else
			{		
				// The same address rule as start and polling, so stop overwrites the running
				// total.
				if (m_NewAdam6000)
				{
					iStartAddress = m_iPulseOutputStart + m_iCh * 2;
				}
				else
				{
					iStartAddress = 1 + DigitalOutput.GetChannelStart(m_Adam6000Type)*2 + m_iDoTotal*2 +
						m_iDoTotal*2 + m_iCh*2;	
				}
                // 1 value = stop
				iValue[0] = 1;
				iValue[1] = 0;
				if (adamModbus.Modbus().PresetMultiRegs(iStartAddress, iValue) == false)
				{
					MessageBox.Show("Set pulse output failed!", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
				}
			}

            // Polling resumes, so the next tick shows the remaining count after the stop.
            timer1.Enabled = true;
        }

        /// <summary>
        /// Writes the current field values to every DO channel, then applies the selected mode to
        /// all channels. A failure on any channel stops at that channel, so the lower channels stay
        /// changed and the mode is not applied.
        /// </summary>
        private void buttonApplyToAllSetting_Click(object sender, System.EventArgs e)
        {
            // On the network path this chooses UDP or the Modbus/TCP socket for every channel's
            // write.
            bool isAdam6256 = false;
            long lPulseHigh = 0, lPulseLow = 0, lDelayHigh = 0, lDelayLow = 0;
            // Two-register buffers, low word first. The same split values are sent to every
            // channel.
            int[] iValue = new int[2], iHigh = new int[2], iLow = new int[2];
            timer1.Enabled = false;

            // Declared outside the loops so each error message can name the failing channel.
            int Ch = 0;
            if (adamCom != null)
            {
                if (!m_bModbus)
                {
                    // mode = pulse output/high speed pulse output
                    if (m_byMode == 1 || m_byMode == 4)
                    {
                        if (txtPulseFreq.Text.Length == 0)
                        {
                            MessageBox.Show("The pulse signal width is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            timer1.Enabled = true;
                            return;
                        }
                        if (UtClass.ConvertTextToUInt32(txtPulseLow.Text, ref lPulseLow) == false)
                        {
                            MessageBox.Show("The low signal width is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            timer1.Enabled = true;
                            return;
                        }
                        if (UtClass.ConvertTextToUInt32(txtPulseHigh.Text, ref lPulseHigh) == false)
                        {
                            MessageBox.Show("The high signal width is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            timer1.Enabled = true;
                            return;
                        }

                        // Channels are written in order from 0. Each gets the new widths but keeps
                        // its own cached delays.
                        for (Ch = 0; Ch < m_iDoTotal; Ch++)
                        {
                            if (adamCom.DigitalOutput(m_iAddr).SetPulseOutputWidthAndDelayTime(Ch, lPulseHigh, lPulseLow, m_lDelayHigh[Ch], m_lDelayLow[Ch]) == false)
                            {
                                MessageBox.Show("Change pulse signal width failed! (Ch" + Ch + ")", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                timer1.Enabled = true;
                                return;
                            }
                            m_lPulseHigh[Ch] = lPulseHigh;
                            m_lPulseLow[Ch] = lPulseLow;
                        }
                    }
                    else if (m_byMode == 2) //Delay: Low to High
                    {
                        if (UtClass.ConvertTextToUInt32(txtDelayTime.Text, ref lDelayLow) == false)
                        {
                            MessageBox.Show("The delay time is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            timer1.Enabled = true;
                            return;
                        }
                        // Each channel keeps its cached widths and high delay. Only the low delay
                        // becomes the entered value.
                        for (Ch = 0; Ch < m_iDoTotal; Ch++)
                        {
                            if (adamCom.DigitalOutput(m_iAddr).SetPulseOutputWidthAndDelayTime(Ch, m_lPulseHigh[Ch], m_lPulseLow[Ch], m_lDelayHigh[Ch], lDelayLow) == false)
                            {
                                MessageBox.Show("Change low to high delay time failed! (Ch" + Ch + ")", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                timer1.Enabled = true;
                                return;
                            }
                            m_lDelayLow[Ch] = lDelayLow;
                        }
                    }
                    else if (m_byMode == 3) //Delay: High to Low
                    {
                        if (UtClass.ConvertTextToUInt32(txtDelayTime.Text, ref lDelayHigh) == false)
                        {
                            MessageBox.Show("The delay time is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            timer1.Enabled = true;
                            return;
                        }
                        // Each channel keeps its cached widths and low delay. Only the high delay
                        // becomes the entered value.
                        for (Ch = 0; Ch < m_iDoTotal; Ch++)
                        {
                            if (adamCom.DigitalOutput(m_iAddr).SetPulseOutputWidthAndDelayTime(Ch, m_lPulseHigh[Ch], m_lPulseLow[Ch], lDelayHigh, m_lDelayLow[Ch]) == false)
                            {
                                MessageBox.Show("Change high to low delay time failed! (Ch" + Ch + ")", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                timer1.Enabled = true;
                                return;
                            }
                            m_lDelayHigh[Ch] = lDelayHigh;
                        }
                    }
                }
                else
                {
                    int iStartAddress = 1;
                    // mode = pulse output/high speed pulse output
                    if (m_byMode == 1 || m_byMode == 4)
                    {
                        if (txtPulseFreq.Text.Length == 0)
                        {
                            MessageBox.Show("The pulse signal width is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            timer1.Enabled = true;
                            return;
                        }
                        if (UtClass.ConvertTextToUInt32(txtPulseLow.Text, ref lPulseLow) == false)
                        {
                            MessageBox.Show("The low signal width is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            timer1.Enabled = true;
                            return;
                        }
                        if (UtClass.ConvertTextToUInt32(txtPulseHigh.Text, ref lPulseHigh) == false)
                        {
                            MessageBox.Show("The high signal width is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            timer1.Enabled = true;
                            return;
                        }
                        // These start at channel 0. Each channel adds Ch * 2, so the per-channel
                        // two-register layout must match InitAdam4kModbusAddress.
                        iStartAddress = PulseOutputLowLevelIncreBase;
                        int iStartAddress2 = PulseOutputHighLevelIncreBase;
                        iValue[0] = (int)(lPulseLow % 65536);
                        iValue[1] = (int)(lPulseLow / 65536);

                        iHigh[0] = (int)(lPulseHigh % 65536);
                        iHigh[1] = (int)(lPulseHigh / 65536);

                        // ADAM-4168, channel 3: the low width goes to registers 1 + 6 = 7 and 8,
                        // and the high width to 17 + 6 = 23 and 24.
                        for (Ch = 0; Ch < m_iDoTotal; Ch++)
                        {
                            if (adamCom.Modbus(m_iAddr).PresetMultiRegs(iStartAddress + (Ch * 2), iValue) == false)
                            {
                                MessageBox.Show("Change low signal width failed! (Ch" + Ch + ")", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                timer1.Enabled = true;
                                return;
                            }
                            m_lPulseLow[Ch] = lPulseLow;
                            // If this high write fails, the channel keeps its new low width. Lower
                            // channels keep both new widths.
                            if (adamCom.Modbus(m_iAddr).PresetMultiRegs(iStartAddress2 + (Ch * 2), iHigh) == false)
                            {
                                MessageBox.Show("Change high signal width failed! (Ch" + Ch + ")", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                timer1.Enabled = true;
                                return;
                            }
                            m_lPulseHigh[Ch] = lPulseHigh;
                        }
                    }
                    else if (m_byMode == 2) //Delay: Low to High
                    {
                        if (UtClass.ConvertTextToUInt32(txtDelayTime.Text, ref lDelayLow) == false)
                        {
                            MessageBox.Show("The delay time is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            timer1.Enabled = true;
                            return;
                        }
                        int iStartAddress3 = DoLowDelayWidthBase;
                        iLow[0] = (int)(lDelayLow % 65536);
                        iLow[1] = (int)(lDelayLow / 65536);

                        // For example, on ADAM-4150 channel 1 writes registers 124 and 125, and
                        // channel 2 writes 126 and 127.
                        for (Ch = 0; Ch < m_iDoTotal; Ch++)
                        {
                            if (adamCom.Modbus(m_iAddr).PresetMultiRegs(iStartAddress3 + (Ch * 2), iLow) == false)
                            {
                                MessageBox.Show("Change low to high delay time failed! (Ch" + Ch + ")", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                timer1.Enabled = true;
                                return;
                            }
                            m_lDelayLow[Ch] = lDelayLow;
                        }
                    }
                    else if (m_byMode == 3) //Delay: High to Low
                    {
                        if (UtClass.ConvertTextToUInt32(txtDelayTime.Text, ref lDelayHigh) == false)
                        {
                            MessageBox.Show("The delay time is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            timer1.Enabled = true;
                            return;
                        }
                        int iStartAddress4 = DoHighDelayWidthBase;

                        for (Ch = 0; Ch < m_iDoTotal; Ch++)
                        {
                            // These values are recomputed on each pass but are the same for every
                            // channel.
                            iHigh[0] = (int)(lDelayHigh % 65536);
                            iHigh[1] = (int)(lDelayHigh / 65536);
                            if (adamCom.Modbus(m_iAddr).PresetMultiRegs(iStartAddress4 + (Ch * 2), iHigh) == false)
                            {
                                MessageBox.Show("Change high to low delay time failed! (Ch" + Ch + ")", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                timer1.Enabled = true;
                                return;
                            }
                            m_lDelayHigh[Ch] = lDelayHigh;
                        }
                    }
                }
            }
            else
            {
                if (m_byMode == 1) //pulse output
                {
                    if (txtPulseFreq.Text.Length == 0)
                    {
                        MessageBox.Show("The pulse signal width is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        timer1.Enabled = true;
                        return;
                    }
                    if (UtClass.ConvertTextToUInt32(txtPulseLow.Text, ref lPulseLow) == false)
                    {
                        MessageBox.Show("The low signal width is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        timer1.Enabled = true;
                        return;
                    }
                    if (UtClass.ConvertTextToUInt32(txtPulseHigh.Text, ref lPulseHigh) == false)
                    {
                        MessageBox.Show("The high signal width is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        timer1.Enabled = true;
                        return;
                    }

                    // Same type and firmware rule as buttonApplyChange, checked once per click.
                    if (m_Adam6000Type >= Adam6000Type.Adam6250 && m_Adam6000Type <= Adam6000Type.Adam6266)
                        isAdam6256 = true;
                    else
                        isAdam6256 = (UtClass.ChkFwSup(ref adamUDP, 2.04f) == 1);

                    // If one channel fails, every lower channel is already changed, in both the
                    // module and the cache.
                    if (isAdam6256)
                    {
                        for (Ch = 0; Ch < m_iDoTotal; Ch++)
                        {
                            if (adamUDP.DigitalOutput().SetPulseOutputWidthAndDelayTime(Ch, lPulseHigh, lPulseLow, m_lDelayHigh[Ch], m_lDelayLow[Ch]) == false)
                            {
                                MessageBox.Show("Change pulse signal width failed! (Ch" + Ch + ")", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                timer1.Enabled = true;
                                return;
                            }
                            m_lPulseHigh[Ch] = lPulseHigh;
                            m_lPulseLow[Ch] = lPulseLow;
                        }

                    }
                    else
                    {
                        for (Ch = 0; Ch < m_iDoTotal; Ch++)
                        {
                            if (adamModbus.DigitalOutput().SetPulseOutputWidthAndDelayTime(Ch, lPulseHigh, lPulseLow, m_lDelayHigh[Ch], m_lDelayLow[Ch]) == false)
                            {
                                MessageBox.Show("Change pulse signal width failed! (Ch" + Ch + ")", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                timer1.Enabled = true;
                                return;
                            }
                            m_lPulseHigh[Ch] = lPulseHigh;
                            m_lPulseLow[Ch] = lPulseLow;
                        }
                    }
                }
                else if (m_byMode == 2) //Low to High delay
                {
                    if (UtClass.ConvertTextToUInt32(txtDelayTime.Text, ref lDelayLow) == false)
                    {
                        MessageBox.Show("The delay time is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        timer1.Enabled = true;
                        return;
                    }

                    if (m_Adam6000Type >= Adam6000Type.Adam6250 && m_Adam6000Type <= Adam6000Type.Adam6266)
                        isAdam6256 = true;
                    else
                        isAdam6256 = (UtClass.ChkFwSup(ref adamUDP, 2.04f) == 1);

                    if (isAdam6256)
                    {
                        for (Ch = 0; Ch < m_iDoTotal; Ch++)
                        {
                            if (adamUDP.DigitalOutput().SetPulseOutputWidthAndDelayTime(Ch, m_lPulseHigh[Ch], m_lPulseLow[Ch], m_lDelayHigh[Ch], lDelayLow) == false)
                            {
                                MessageBox.Show("Change low to high delay time failed! (Ch" + Ch + ")", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                timer1.Enabled = true;
                                return;
                            }
                            m_lDelayLow[Ch] = lDelayLow;
                        }
                    }
                    else
                    {
                        for (Ch = 0; Ch < m_iDoTotal; Ch++)
                        {
                            if (adamModbus.DigitalOutput().SetPulseOutputWidthAndDelayTime(Ch, m_lPulseHigh[Ch], m_lPulseLow[Ch], m_lDelayHigh[Ch], lDelayLow) == false)
                            {
                                MessageBox.Show("Change low to high delay time failed! (Ch" + Ch + ")", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                timer1.Enabled = true;
                                return;
                            }
                            m_lDelayLow[Ch] = lDelayLow;
                        }
                    }
                }
                else if (m_byMode == 3) //High to Low delay
                {
                    if (UtClass.ConvertTextToUInt32(txtDelayTime.Text, ref lDelayHigh) == false)
                    {
                        MessageBox.Show("The delay time is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        timer1.Enabled = true;
                        return;
                    }
                    if (m_Adam6000Type >= Adam6000Type.Adam6250 && m_Adam6000Type <= Adam6000Type.Adam6266)
                        isAdam6256 = true;
                    else
                        isAdam6256 = (UtClass.ChkFwSup(ref adamUDP, 2.04f) == 1);

                    if (isAdam6256)
                    {
                        for (Ch = 0; Ch < m_iDoTotal; Ch++)
                        {
                            if (adamUDP.DigitalOutput().SetPulseOutputWidthAndDelayTime(Ch, m_lPulseHigh[Ch], m_lPulseLow[Ch], lDelayHigh, m_lDelayLow[Ch]) == false)
                            {
                                MessageBox.Show("Change high to low delay time failed! (Ch" + Ch + ")", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                timer1.Enabled = true;
                                return;
                            }
                            m_lDelayHigh[Ch] = lDelayHigh;
                        }
                    }
                    else
                    {
                        for (Ch = 0; Ch < m_iDoTotal; Ch++)
                        {
                            if (adamModbus.DigitalOutput().SetPulseOutputWidthAndDelayTime(Ch, m_lPulseHigh[Ch], m_lPulseLow[Ch], lDelayHigh, m_lDelayLow[Ch]) == false)
                            {
                                MessageBox.Show("Change high to low delay time failed! (Ch" + Ch + ")", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                timer1.Enabled = true;
                                return;
                            }
                            m_lDelayHigh[Ch] = lDelayHigh;
                        }
                    }
                }
            }
            // mode
            if (ApplyAllMode() == true)
            {
                // Reached only after both the settings and the mode for all channels succeed.
                // ApplyAllMode shows its own error otherwise.
                MessageBox.Show("Change setting done!", "Information");
            }
            // Polling resumes after success or after ApplyAllMode failed.
            timer1.Enabled = true;
        }

        /// <summary>
        /// Writes the selected mode to every DO channel at once. On the ASCII and UDP paths, all
        /// the DO bytes of m_byConfig are replaced and restored from byOldMode if the write fails.
        /// The Modbus path writes one register per channel starting at DoModeBase.
        /// </summary>
        private bool ApplyAllMode()
        {
            int ichannelStart;
            byte byNewMode;
            // One saved byte per DO channel, used to restore m_byConfig if the write fails.
            byte[] byOldMode = new byte[m_iDoTotal];
            byte byMode = GetModeByteFromIndex(cbxDoMode.SelectedIndex);
            // Converted once, so every channel gets the same config byte.
            DigitalOutput.FormIOConfig(byMode, out byNewMode);

            int[] ModeApply;
            int iCh = 0;
            if (adamCom != null)
            {
                if (!m_bModbus)
                {
                    ichannelStart = DigitalOutput.GetChannelStart(m_Adam4000Type);

                    // DO bytes occupy ichannelStart through ichannelStart + m_iDoTotal - 1. Bytes
                    // of other channel types are not touched.
                    for (iCh = 0; iCh < m_iDoTotal; iCh++)
                    {
                        byOldMode[iCh] = m_byConfig[ichannelStart + iCh];
                        m_byConfig[ichannelStart + iCh] = byNewMode;
                    }


                    // The four refreshes run only after the write succeeds, and they read the new
                    // mode back from the module.
                    if (adamCom.DigitalOutput(m_iAddr).SetIOConfig(m_byConfig) == true)
                    {
                        RefreshConfiguration();
                        RefreshPanel();
                        RefreshMode();
                        RefreshSetting();
                    }
                    else
                    {
                        for (iCh = 0; iCh < m_iDoTotal; iCh++)
                        {
                            m_byConfig[ichannelStart + iCh] = byOldMode[iCh];
                        }
                        MessageBox.Show("Change DO mode failed!", "Error",MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }
                else
                {
                    int StartAddress = DoModeBase;
                    // One register per channel, written consecutively from DoModeBase. On
                    // ADAM-4150, channel 0 is 86 and channel 2 is 88.
                    ModeApply = new int[m_iDoTotal];

                    for (iCh = 0; iCh < m_iDoTotal; iCh++)
                    {
                        ModeApply[iCh] = byNewMode;
                    }

                    // The whole block goes in one request. Failure leaves no cache to restore,
                    // because this path keeps none.
                    if (adamCom.Modbus(m_iAddr).PresetMultiRegs(StartAddress, ModeApply))
                    {
                        RefreshConfiguration();
                        RefreshPanel();
                        RefreshMode();
                        RefreshSetting();
                    }
                    else
                    {
                        MessageBox.Show("Change DO mode failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }
            }
            else
            {
                // Network path: the same replace-and-restore step, but written over UDP.
                ichannelStart = DigitalOutput.GetChannelStart(m_Adam6000Type);

                for (iCh = 0; iCh < m_iDoTotal; iCh++)
                {
                    byOldMode[iCh] = m_byConfig[ichannelStart + iCh];
                    m_byConfig[ichannelStart + iCh] = byNewMode;
                }

                if (adamUDP.DigitalOutput().SetIOConfig(m_byConfig) == true)
                {
                    RefreshConfiguration();

                    RefreshPanel();
                    RefreshMode();
                    RefreshSetting();
                }
                else
                {
                    for (iCh = 0; iCh < m_iDoTotal; iCh++)
                    {
                        m_byConfig[ichannelStart + iCh] = byOldMode[iCh];
                    }
                    MessageBox.Show("Change DO mode failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }

            // Reached after any successful write and refresh. The caller shows the success
            // message.
            return true;
        }

        /// <summary>
        /// The Apply buttons are enabled again only when the selection matches the device mode. See
        /// RefreshMode.
        /// </summary>
        private void cbxDoMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing the selection writes nothing. It only enables the Apply buttons when the
            // selection matches the module's mode.
            buttonApplyToAllSetting.Enabled = ModeNotChanged();
            buttonApplyChange.Enabled = ModeNotChanged();
        }

        /// <summary>
        /// In high-speed mode the only item stands for mode 4, so the index cannot be compared with
        /// m_byMode directly.
        /// </summary>
        private bool ModeNotChanged()
        {
            // In high-speed mode only index 0 exists, so the answer depends only on whether the
            // module's mode is 4.
            if (m_bHighSpeedMode)
                return (m_byMode == 4) ? true : false;
            else
                return (cbxDoMode.SelectedIndex == m_byMode) ? true : false;
        }

        /// <summary>
        /// Turns a combo box index into the mode byte written to the module. In high-speed mode the
        /// result is always 4. Otherwise the index is the mode, as set by SetModeItem.
        /// </summary>
        private Byte GetModeByteFromIndex(int selectedIndex)
        {
            // The value 0 is overwritten by both branches.
            byte _byte = 0;
            if (m_bHighSpeedMode == true)
            {
                _byte = 0x04;
            }
            else
            {
                // The index is the mode byte, so index 2 gives 2, which means low-to-high delay.
                _byte = Convert.ToByte(selectedIndex);
            }
            return _byte;
        }
    }
}
