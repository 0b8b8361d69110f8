/*
 * Shows and edits one digital-input or counter channel of an ADAM module: either an Ethernet
 * module, reached through a UDP socket and a Modbus socket, or a serial module reached through
 * adamCom using ASCII commands or Modbus. The constructor that runs decides the path. A non-null
 * adamCom selects the serial branches in every method, and m_NewAdam6000 selects Modbus addresses
 * read from an XML map instead of the fixed coil and register layout. On load the form reads the
 * per-channel configuration bytes into m_byConfig, shows the panels that fit the channel's mode,
 * fills the mode and setting controls, then starts timer1 to poll the live value for that mode.
 * The apply and counter buttons stop the timer, write to the module, roll the cached arrays back
 * when a write fails, and restart the timer.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Text;
using Advantech.Graph;
using Advantech.Adam;

using static Advantech.AdamForm.Form62XXDICounterSetting;

namespace Advantech.AdamForm
{
	/// <summary>
	/// FormDICounterSetting 的摘要描述。
	/// </summary>
	public class FormDICounterSetting : System.Windows.Forms.Form
	{
		/// <summary>
		/// Enum.GetValues returns the members in value order, so the combo that
		/// SetStartUpStatusItem fills has index 0 for keep last value and index 1 for load startup
		/// value. RefreshSetting and both apply handlers rely on that mapping when they convert
		/// between the combo index and m_bRecordLast.
		/// </summary>
		private enum StartupStatus
		{
			[Description("Keep last value when power off")]
			KeepLastStatus = 0,
			[Description("Load startup value")]
			LoadStartUpValue = 1,
		};

		private System.Windows.Forms.Panel panelLatchVal;
		private Advantech.Graph.AdamLight adamLightLatch;
		private System.Windows.Forms.Button btnClearLatch;
		private System.Windows.Forms.Label lblLatchStatus;
		private System.Windows.Forms.Panel panelFreqVal;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox txtFreqVal;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Panel panelCntVal;
		private System.Windows.Forms.Button btnCounterClear;
		private System.Windows.Forms.Button btnCounterStart;
		private System.Windows.Forms.TextBox txtCntValue;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Panel panelDiMode;
		private System.Windows.Forms.Button btnApplyMode;
		private System.Windows.Forms.ComboBox cbxDiMode;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Panel panelSetting;
		private System.Windows.Forms.Panel panelCntSetting;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox txtCntHigh;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox txtCntLow;
		private System.Windows.Forms.Label labelCntMin;
		private System.Windows.Forms.CheckBox cbxFilter;
		private System.Windows.Forms.Button buttonApplyChange;
		private System.Windows.Forms.CheckBox cbxInvert;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Panel panelDiVal;
		private Advantech.Graph.AdamLight adamLightDi;
		private System.Windows.Forms.Label label2;
		/// <summary>
		/// Polls the channel value at m_iScanInterval milliseconds. Every handler that writes to
		/// the module disables it first, so a tick cannot interleave its reads with the write, and
		/// enables it again on each exit path.
		/// </summary>
		private System.Windows.Forms.Timer timer1;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Shared with the caller: item 0 takes the title, item 1 the polling state, and item 2
		/// collects error text, which this form only ever appends to.
		/// </summary>
		private StatusStrip m_statusBarMain;
		/// <summary>
		/// For Ethernet modules, adamUDP carries configuration reads and writes. adamModbus carries
		/// live coil and register reads and takes configuration writes when the firmware check for
		/// 2.04 fails.
		/// </summary>
		private AdamSocket adamUDP;
		private AdamSocket adamModbus;
		private Adam6000Type m_Adam6000Type;
		private string m_szXmlContent;
		/// <summary>
		/// Index within the channel's own type. For a counter it is offset by
		/// Counter.GetChannelStart wherever it addresses m_byConfig, m_lHigh, m_lLow or an Ethernet
		/// Modbus map.
		/// </summary>
		private int m_iCh;
		private int m_iType; //0:DI, 1:Counter
		/// <summary>
		/// Mode code parsed from the channel's configuration byte: 0 DI, 1 counter, 2 and 3 latch,
		/// 4 frequency. Every Refresh method and the apply handlers branch on this value.
		/// </summary>
		private byte m_byMode;
		/// <summary>
		/// Whole-module configuration, one byte per channel, as read by RefreshConfiguration. The
		/// apply handlers change one or more bytes, write the whole array (or one register on
		/// serial Modbus), and restore the old bytes if the write fails.
		/// </summary>
		private byte[] m_byConfig;
		/// <summary>
		/// Record-last, filter and invert flags are the other three fields packed into the same
		/// configuration byte as m_byMode; ParseIOConfig and FormIOConfig convert between the byte
		/// and these four values.
		/// </summary>
		private bool m_bRecordLast;
		private bool m_bDigitalFilter;
		private bool m_bInvert;
		/// <summary>
		/// Set only by the XML constructor's probe; when false, panelStartupValue is never shown
		/// and the startup value is neither read nor written.
		/// </summary>
		private bool m_bIsSupportStartupValueSetting = false;
		//reload to startup
		private Int64[] m_lStartupValue;
		private bool[] m_bReloadToStartup;
		/// <summary>
		/// Last run state read from the start/stop coil. btnCounterStart writes its opposite, and
		/// the refresh code relabels the button only when the state read differs from the previous
		/// one.
		/// </summary>
		private bool m_bStartCount;
		/// <summary>
		/// Minimum high and low signal widths per channel, in the 0.1 ms units shown beside the
		/// text boxes. On Ethernet modules the whole arrays are written at once, so they must hold
		/// the module's current values for the channels this form does not edit.
		/// </summary>
		private long[] m_lHigh;
		private long[] m_lLow;
		private int	m_iScanInterval;
		/// <summary>
		/// m_iFailCount counts consecutive failed polls and is reset by each success. m_iScanCount
		/// counts successful polls since load.
		/// </summary>
		private int m_iFailCount;
		private int m_iScanCount;
		/// <summary>
		/// Per-channel scale for frequency values, 0.1 or 0.01, filled by RefreshFrequencyPrecise.
		/// It stays null for serial modules.
		/// </summary>
		private double[] m_fFrequencyPrecise;
		/// <summary>
		/// Non-null only after the serial constructor; each method tests it first to choose the
		/// serial path.
		/// </summary>
		private AdamCom adamCom;
		private Adam4000Type m_Adam4000Type;
		/// <summary>
		/// Consulted only on serial paths, where it selects Modbus over the ASCII command set. The
		/// Ethernet constructors set it to true and never read it.
		/// </summary>
		private bool m_bModbus;
		/// <summary>
		/// True only for the XML constructor. It makes the refresh and button methods compute
		/// addresses from m_iDiStart, m_iCounterSwStart and m_iCounterFreqStart instead of the
		/// fixed layout.
		/// </summary>
		private bool m_NewAdam6000 = false;
		private int m_iAddr;
		private byte[] m_6051DefaultConfig;
		private byte[] m_6050DefaultConfig;
		private byte[] m_6060DefaultConfig;
		private System.Windows.Forms.Button btnApplyAll;
		/// <summary>
		/// Channel count of the channel's own type: the DI count for a DI, the counter count for a
		/// counter. The apply-to-all loops and ApplyCntStartupSetting use it as their bound.
		/// </summary>
		private int m_iDiTotal;
		/// <summary>
		/// Modbus base addresses read from the XML map by the XML constructor; they are left at
		/// zero otherwise.
		/// </summary>
		private int m_iDiStart, m_iCounterSwStart, m_iCounterFreqStart;
		/// <summary>
		/// Fixed layout (no XML map): a counter's start/stop and clear coils, CounterCoilStep apart
		/// from one channel to the next, and its count and frequency, two input registers a channel:
		/// an ADAM-6000's four-coil block from 33; a derived page sets its module's.
		/// </summary>
		protected int CounterStartCoil = 33, CounterClearCoil = 34, CounterCoilStep = 4, CounterValueReg = 1, FrequencyValueReg = 1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panelApplyToAll;

		/// <summary>
		/// Modbus base addresses for serial modules, set only by InitAdam4kModbusAddress.
		/// Per-channel addresses add a channel-based step to each base.
		/// </summary>
		private int DiFilterLowWidthBase, DiFilterHighWidthBase, DICounterModeStatusBase;
		private int DiInputStatusBase;
		private int CounterModeBase;
		private int CounterOrFreqValueBase;
		private int CounterLatchStatusBase, CounterClearCounterBase;
		private System.Windows.Forms.ComboBox cboKeepLastValue;
		private System.Windows.Forms.TextBox txbStartupValue;
		private System.Windows.Forms.Label labelStartupValue;
		private System.Windows.Forms.CheckBox cbxReloadToStartUp;
		private System.Windows.Forms.Panel panelStartupMode;
		private System.Windows.Forms.Panel panelStartupValue;

		/// <summary>
		/// Fixed-layout Ethernet constructor. A tag below 100 selects DI channel tag; any other tag
		/// selects counter channel tag minus 200, so 203 opens counter 3. m_NewAdam6000 stays
		/// false, so Modbus addresses come from CounterStartCoil and the related fields.
		/// </summary>
		public FormDICounterSetting(ref StatusStrip statusBarMain, ref AdamSocket adamUDP, ref AdamSocket adamModbus, 
			int i_iTag, Adam6000Type i_Adam6000Type, int i_iScanInterval)
		{
			// The wait cursor stays on until FormDICounterSetting_Load resets it after the first
			// read.
			Cursor.Current = Cursors.WaitCursor;
			InitializeComponent();
			m_statusBarMain = statusBarMain;
			this.adamUDP = adamUDP;
			this.adamModbus = adamModbus;
			// m_iType must be known before SetModeItem runs, since it decides which mode list the
			// combo gets.
			if (i_iTag < 100){
				m_iCh = i_iTag;
				m_iType = 0;
			}else{
				m_iCh = i_iTag-200;
				m_iType = 1;
			}
			m_Adam6000Type = i_Adam6000Type;
			m_iScanInterval = i_iScanInterval;
			m_NewAdam6000 = false;
			lblTitle.Text = GetModuleName(i_Adam6000Type);
			SetModeItem();
			SetStartUpStatusItem();
			if (m_iType == 0){
				lblTitle.Text += " DI[" + m_iCh.ToString() + "] setting:";				
			}else{
				lblTitle.Text += " Counter[" + m_iCh.ToString() + "] setting:";
				label1.Text = "Counter mode:";
			}
			// Mirrors the title into item 0 of the shared status strip.
			m_statusBarMain.Items[0].Text = lblTitle.Text;			

			m_bModbus = true;

			// Fallback configurations that RefreshConfiguration writes to a W-variant module after
			// one specific error code. Every byte is zero except the slots marked as counters.
			m_6051DefaultConfig = new byte[16];
			m_6051DefaultConfig[12] = 1;//Rising edge counter
			m_6051DefaultConfig[13] = 1;//Rising edge counter

			m_6050DefaultConfig = new byte[18];
			m_6050DefaultConfig[12] = 1;//Rising edge counter
			m_6050DefaultConfig[13] = 1;//Rising edge counter
			m_6050DefaultConfig[14] = 1;//Rising edge counter
			m_6050DefaultConfig[15] = 1;//Rising edge counter
			m_6050DefaultConfig[16] = 1;//Rising edge counter
			m_6050DefaultConfig[17] = 1;//Rising edge counter

			m_6060DefaultConfig = new byte[12];
			m_6060DefaultConfig[6] = 1;//Rising edge counter
			m_6060DefaultConfig[7] = 1;//Rising edge counter
			m_6060DefaultConfig[8] = 1;//Rising edge counter
			m_6060DefaultConfig[9] = 1;//Rising edge counter
			m_6060DefaultConfig[10] = 1;//Rising edge counter
			m_6060DefaultConfig[11] = 1;//Rising edge counter

			// The DI count and the counter count are swapped between the branches. The array size
			// is their sum either way, so m_lHigh, m_lLow and m_fFrequencyPrecise hold one slot
			// for every channel, with counter slots from Counter.GetChannelStart.
			int cntNum;
			if (m_iType == 0){
				m_iDiTotal = DigitalInput.GetChannelTotal(m_Adam6000Type);
				cntNum = Counter.GetChannelTotal(m_Adam6000Type);			
			}else{
				m_iDiTotal = Counter.GetChannelTotal(m_Adam6000Type);
				cntNum = DigitalInput.GetChannelTotal(m_Adam6000Type);
			}
			m_lHigh = new long[m_iDiTotal+cntNum];
			m_lLow = new long[m_iDiTotal+cntNum];
			m_fFrequencyPrecise = new double[m_iDiTotal+cntNum];
		}

		/// <summary>
		/// XML-map Ethernet constructor. The setup is the same as the fixed-layout one, but
		/// m_NewAdam6000 is true, startup-value support is probed, and three Modbus base addresses
		/// are read from the XML content.
		/// </summary>
		public FormDICounterSetting(ref StatusStrip statusBarMain, ref AdamSocket adamUDP, ref AdamSocket adamModbus, 
			int i_iTag, Adam6000Type i_Adam6000Type, int i_iScanInterval, string i_szXmlContent)
		{
			Cursor.Current = Cursors.WaitCursor;
			InitializeComponent();
			m_statusBarMain = statusBarMain;
			this.adamUDP = adamUDP;
			this.adamModbus = adamModbus;
			if (i_iTag < 100){
				m_iCh = i_iTag;
				m_iType = 0;
			}else{
				m_iCh = i_iTag-200;
				m_iType = 1;
			}
			m_Adam6000Type = i_Adam6000Type;
			m_iScanInterval = i_iScanInterval;
			m_NewAdam6000 = true;
			lblTitle.Text = GetModuleName(i_Adam6000Type);
			SetModeItem();
			SetStartUpStatusItem();
			// The probe goes through adamUDP, so it must come after the socket fields are
			// assigned.
			m_bIsSupportStartupValueSetting = CheckStartUpValueSupported(m_iType);
			if (m_iType == 0){
				lblTitle.Text += " DI[" + m_iCh.ToString() + "] setting:";				
			}else{
				lblTitle.Text += " Counter[" + m_iCh.ToString() + "] setting:";
				label1.Text = "Counter mode:";
			}
			m_statusBarMain.Items[0].Text = lblTitle.Text;			

			m_bModbus = true;

			m_6051DefaultConfig = new byte[16];
			m_6051DefaultConfig[12] = 1;//Rising edge counter
			m_6051DefaultConfig[13] = 1;//Rising edge counter

			m_6050DefaultConfig = new byte[18];
			m_6050DefaultConfig[12] = 1;//Rising edge counter
			m_6050DefaultConfig[13] = 1;//Rising edge counter
			m_6050DefaultConfig[14] = 1;//Rising edge counter
			m_6050DefaultConfig[15] = 1;//Rising edge counter
			m_6050DefaultConfig[16] = 1;//Rising edge counter
			m_6050DefaultConfig[17] = 1;//Rising edge counter

			m_6060DefaultConfig = new byte[12];
			m_6060DefaultConfig[6] = 1;//Rising edge counter
			m_6060DefaultConfig[7] = 1;//Rising edge counter
			m_6060DefaultConfig[8] = 1;//Rising edge counter
			m_6060DefaultConfig[9] = 1;//Rising edge counter
			m_6060DefaultConfig[10] = 1;//Rising edge counter
			m_6060DefaultConfig[11] = 1;//Rising edge counter

			int cntNum;
			if (m_iType == 0){
				m_iDiTotal = DigitalInput.GetChannelTotal(m_Adam6000Type);
				cntNum = Counter.GetChannelTotal(m_Adam6000Type);			
			}else{
				m_iDiTotal = Counter.GetChannelTotal(m_Adam6000Type);
				cntNum = DigitalInput.GetChannelTotal(m_Adam6000Type);
			}
			m_lHigh = new long[m_iDiTotal+cntNum];
			m_lLow = new long[m_iDiTotal+cntNum];
			m_fFrequencyPrecise = new double[m_iDiTotal+cntNum];
			m_szXmlContent = i_szXmlContent;
			// These bases replace the fixed layout. The handlers treat the counter switch base as
			// a four-coil block per channel: start/stop at offset 0, clear at offset 1 and latch
			// at offset 3. Values take two registers per channel from the frequency base.
			UtClass.GetFlexibleModbusAddressInfo(m_szXmlContent, "ref0x", "DI status", FlexibleModbusAddr_QueryType.Base,
													out m_iDiStart);
			UtClass.GetFlexibleModbusAddressInfo(m_szXmlContent, "ref0x", "Counter switch", FlexibleModbusAddr_QueryType.Base,
													out m_iCounterSwStart);
			UtClass.GetFlexibleModbusAddressInfo(m_szXmlContent, "ref4x", "Counter frequency", FlexibleModbusAddr_QueryType.Base,
													out m_iCounterFreqStart);
		}

		/// <summary>
		/// Serial-module constructor. The channel is always treated as DI (a counter node's tag,
		/// 200 + n, opens DI n), and only ADAM-4150 and ADAM-4055 get a title and combo items. m_fFrequencyPrecise is left null, which
		/// RefreshFrequencyPrecise checks for.
		/// </summary>
		public FormDICounterSetting(ref StatusStrip statusBarMain, ref AdamCom adamCom, int i_iAddr, 
			int i_iTag, Adam4000Type i_Adam4000Type, int i_iScanInterval, bool i_bModbus)
		{
			Cursor.Current = Cursors.WaitCursor;
			InitializeComponent();
			m_statusBarMain = statusBarMain;
			this.adamCom = adamCom;
			m_Adam4000Type = i_Adam4000Type;
			m_iScanInterval = i_iScanInterval;
			m_bModbus = i_bModbus;
			m_iAddr = i_iAddr;
			m_NewAdam6000 = false;
			m_iCh = i_iTag < 100 ? i_iTag : i_iTag - 200;
			m_iType = 0;
			m_bIsSupportStartupValueSetting = false;
			if (m_Adam4000Type == Adam4000Type.Adam4150){
				lblTitle.Text = "ADAM-4150";		
				SetModeItem();
				SetStartUpStatusItem();
	
			}else if (m_Adam4000Type == Adam4000Type.Adam4055){
				lblTitle.Text = "ADAM-4055";
				SetModeItem();
				SetStartUpStatusItem();
			}
			lblTitle.Text += " DI[" + m_iCh.ToString() + "] setting:";
			m_statusBarMain.Items[0].Text = lblTitle.Text;

			// Without Modbus the latch readout is hidden. With Modbus the address table must be
			// filled before the first read in Load.
			if (!m_bModbus){
				lblLatchStatus.Visible = false;
				adamLightLatch.Visible = false;
			}else{
				InitAdam4kModbusAddress();
			}

			// Serial paths index only the channel's own slot, so the arrays need just m_iDiTotal
			// entries.
			m_iDiTotal = DigitalInput.GetChannelTotal(m_Adam4000Type);
			m_lHigh = new long[m_iDiTotal];
			m_lLow = new long[m_iDiTotal];
		}		

		/// <summary>
		/// Only ADAM-4150 and ADAM-4055 get addresses; any other type leaves every base at zero.
		/// Widths take two holding registers per channel and the mode one register per channel.
		/// Counter coils step by four per channel, so ADAM-4150 channel 1 uses start/stop coil 37,
		/// clear coils 38 and 39, and latch coil 40.
		/// </summary>
		private void InitAdam4kModbusAddress()
		{
			//For ADAM-4150:
			if (m_Adam4000Type == Adam4000Type.Adam4150){
				DICounterModeStatusBase = 79; //ref0x[79-82]
				DiFilterLowWidthBase = 94; //ref4x[94-107]
				DiFilterHighWidthBase = 108; //ref4x[108-121]
				CounterOrFreqValueBase = 1;// ref4x[1-64]
				DiInputStatusBase = 1;// ref0x[1-7]
				CounterModeBase = 33; //ref0x[33-37]
				CounterClearCounterBase = 34; //ref0x[34,35]
				CounterLatchStatusBase = 36; //ref0x[36,37]
			}else if (m_Adam4000Type == Adam4000Type.Adam4055){
				DICounterModeStatusBase = 81; //ref0x[81-84]
				DiFilterLowWidthBase = 97; //ref4x[97-112]
				DiFilterHighWidthBase = 113; //ref4x[113-128]
				CounterOrFreqValueBase = 1;// ref4x[1-96]
				DiInputStatusBase = 1;// ref0x[1-9]
				CounterModeBase = 33; //ref0x[33-39]
				CounterClearCounterBase = 34; //ref0x[34,35]
				CounterLatchStatusBase = 36; //ref0x[36,37]
			}
		}

		/// <summary>
		/// Looks up the enum member's field by name and returns its first DescriptionAttribute
		/// text. A member without one falls back to its name.
		/// </summary>
		public static string GetEnumDescription(Enum value)
		{
			DescriptionAttribute[] attributes = (DescriptionAttribute[])value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
			if (attributes.Length == 0)
				return value.ToString();
			else
				return attributes[0].Description;
		}

		/// <summary>
		/// For a DI, item n stands for mode n, which RefreshMode, btnApplyMode and ModeNotChanged
		/// rely on. For a counter, item 0 stands for mode 1 and item 1 for mode 4.
		/// </summary>
		protected void SetModeItem()
		{
			if (m_iType == 0){
				cbxDiMode.Items.Add("DI");
				cbxDiMode.Items.Add("Counter");
				cbxDiMode.Items.Add("Low to high latch");
				cbxDiMode.Items.Add("High to low latch");
				cbxDiMode.Items.Add("Frequency");
			}else{
				cbxDiMode.Items.Add("Counter");
				cbxDiMode.Items.Add("Frequency");
			}
		}

		/// <summary>
		/// Fills the startup combo with each StartupStatus description, so the combo index equals
		/// the enum value.
		/// </summary>
		protected void SetStartUpStatusItem()
		{
			foreach (StartupStatus startupStatus in Enum.GetValues(typeof(StartupStatus)))
			{
				cboKeepLastValue.Items.Add(GetEnumDescription(startupStatus));
			}
		}
		/// <summary>
		/// Maps each listed Ethernet type to its display name, with the Adam26xxx types taking the
		/// W names; any other type gets "Unknown".
		/// </summary>
		private string GetModuleName(Adam6000Type i_Adam6000Type)
		{
			string szName = "Unknown";
			if (i_Adam6000Type == Adam6000Type.Adam6050){
				szName = "ADAM-6050";
			}else if (i_Adam6000Type == Adam6000Type.Adam6051){
				szName = "ADAM-6051";
			}else if (i_Adam6000Type == Adam6000Type.Adam6052){
				szName = "ADAM-6052";
			}else if (i_Adam6000Type == Adam6000Type.Adam6060){
				szName = "ADAM-6060";
			}else if (i_Adam6000Type == Adam6000Type.Adam6066){
				szName = "ADAM-6066";
			}else if (i_Adam6000Type == Adam6000Type.Adam26050){
				szName = "ADAM-6050W";
			}else if (i_Adam6000Type == Adam6000Type.Adam26051){
				szName = "ADAM-6051W";
			}else if (i_Adam6000Type == Adam6000Type.Adam26060){
				szName = "ADAM-6060W";
			}
			return szName;
		}


		/// <summary>
		/// 清除任何使用中的資源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form 設計工具產生的程式碼
		/// <summary>
		/// 此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器修改此方法的內容。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDICounterSetting));
			this.panelLatchVal = new System.Windows.Forms.Panel();
			this.adamLightLatch = new Advantech.Graph.AdamLight();
			this.btnClearLatch = new System.Windows.Forms.Button();
			this.lblLatchStatus = new System.Windows.Forms.Label();
			this.panelFreqVal = new System.Windows.Forms.Panel();
			this.label9 = new System.Windows.Forms.Label();
			this.txtFreqVal = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.panelCntVal = new System.Windows.Forms.Panel();
			this.btnCounterClear = new System.Windows.Forms.Button();
			this.btnCounterStart = new System.Windows.Forms.Button();
			this.txtCntValue = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.panelDiMode = new System.Windows.Forms.Panel();
			this.btnApplyMode = new System.Windows.Forms.Button();
			this.cbxDiMode = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.lblTitle = new System.Windows.Forms.Label();
			this.panelSetting = new System.Windows.Forms.Panel();
			this.cbxInvert = new System.Windows.Forms.CheckBox();
			this.panelCntSetting = new System.Windows.Forms.Panel();
			this.panelStartupMode = new System.Windows.Forms.Panel();
			this.panelStartupValue = new System.Windows.Forms.Panel();
			this.labelStartupValue = new System.Windows.Forms.Label();
			this.cbxReloadToStartUp = new System.Windows.Forms.CheckBox();
			this.txbStartupValue = new System.Windows.Forms.TextBox();
			this.cboKeepLastValue = new System.Windows.Forms.ComboBox();
			this.label5 = new System.Windows.Forms.Label();
			this.txtCntHigh = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.txtCntLow = new System.Windows.Forms.TextBox();
			this.labelCntMin = new System.Windows.Forms.Label();
			this.cbxFilter = new System.Windows.Forms.CheckBox();
			this.buttonApplyChange = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this.btnApplyAll = new System.Windows.Forms.Button();
			this.panelDiVal = new System.Windows.Forms.Panel();
			this.adamLightDi = new Advantech.Graph.AdamLight();
			this.label2 = new System.Windows.Forms.Label();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.panel1 = new System.Windows.Forms.Panel();
			this.panelApplyToAll = new System.Windows.Forms.Panel();
			this.panelLatchVal.SuspendLayout();
			this.panelFreqVal.SuspendLayout();
			this.panelCntVal.SuspendLayout();
			this.panelDiMode.SuspendLayout();
			this.panelSetting.SuspendLayout();
			this.panelCntSetting.SuspendLayout();
			this.panelStartupMode.SuspendLayout();
			this.panelStartupValue.SuspendLayout();
			this.panelDiVal.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panelApplyToAll.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelLatchVal
			// 
			this.panelLatchVal.BackColor = System.Drawing.Color.SkyBlue;
			this.panelLatchVal.Controls.Add(this.adamLightLatch);
			this.panelLatchVal.Controls.Add(this.btnClearLatch);
			this.panelLatchVal.Controls.Add(this.lblLatchStatus);
			this.panelLatchVal.Location = new System.Drawing.Point(8, 448);
			this.panelLatchVal.Name = "panelLatchVal";
			this.panelLatchVal.Size = new System.Drawing.Size(536, 56);
			this.panelLatchVal.TabIndex = 7;
			this.panelLatchVal.Visible = false;
			// 
			// adamLightLatch
			// 
			this.adamLightLatch.BackColor = System.Drawing.Color.SkyBlue;
			this.adamLightLatch.LightOffColor = System.Drawing.Color.LightGray;
			this.adamLightLatch.LightOnColor = System.Drawing.Color.Yellow;
			this.adamLightLatch.Location = new System.Drawing.Point(118, 16);
			this.adamLightLatch.Name = "adamLightLatch";
			this.adamLightLatch.Registration = "";
			this.adamLightLatch.Size = new System.Drawing.Size(24, 24);
			this.adamLightLatch.Style = Advantech.Graph.LightStyle.Round;
			this.adamLightLatch.TabIndex = 0;
			this.adamLightLatch.Value = false;
			// 
			// btnClearLatch
			// 
			this.btnClearLatch.BackColor = System.Drawing.SystemColors.Control;
			this.btnClearLatch.Location = new System.Drawing.Point(318, 12);
			this.btnClearLatch.Name = "btnClearLatch";
			this.btnClearLatch.Size = new System.Drawing.Size(98, 32);
			this.btnClearLatch.TabIndex = 10;
			this.btnClearLatch.Text = "Clear latch";
			this.btnClearLatch.UseVisualStyleBackColor = false;
			this.btnClearLatch.Click += new System.EventHandler(this.btnClearLatch_Click);
			// 
			// lblLatchStatus
			// 
			this.lblLatchStatus.Location = new System.Drawing.Point(16, 16);
			this.lblLatchStatus.Name = "lblLatchStatus";
			this.lblLatchStatus.Size = new System.Drawing.Size(96, 24);
			this.lblLatchStatus.TabIndex = 2;
			this.lblLatchStatus.Text = "Latch status:";
			// 
			// panelFreqVal
			// 
			this.panelFreqVal.BackColor = System.Drawing.Color.SkyBlue;
			this.panelFreqVal.Controls.Add(this.label9);
			this.panelFreqVal.Controls.Add(this.txtFreqVal);
			this.panelFreqVal.Controls.Add(this.label8);
			this.panelFreqVal.Location = new System.Drawing.Point(8, 510);
			this.panelFreqVal.Name = "panelFreqVal";
			this.panelFreqVal.Size = new System.Drawing.Size(536, 56);
			this.panelFreqVal.TabIndex = 8;
			this.panelFreqVal.Visible = false;
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(256, 16);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(32, 24);
			this.label9.TabIndex = 0;
			this.label9.Text = "Hz";
			// 
			// txtFreqVal
			// 
			this.txtFreqVal.Location = new System.Drawing.Point(144, 16);
			this.txtFreqVal.Name = "txtFreqVal";
			this.txtFreqVal.ReadOnly = true;
			this.txtFreqVal.Size = new System.Drawing.Size(96, 20);
			this.txtFreqVal.TabIndex = 1;
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(16, 16);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(120, 24);
			this.label8.TabIndex = 2;
			this.label8.Text = "Frequency value:";
			// 
			// panelCntVal
			// 
			this.panelCntVal.BackColor = System.Drawing.Color.SkyBlue;
			this.panelCntVal.Controls.Add(this.btnCounterClear);
			this.panelCntVal.Controls.Add(this.btnCounterStart);
			this.panelCntVal.Controls.Add(this.txtCntValue);
			this.panelCntVal.Controls.Add(this.label3);
			this.panelCntVal.Location = new System.Drawing.Point(8, 387);
			this.panelCntVal.Name = "panelCntVal";
			this.panelCntVal.Size = new System.Drawing.Size(536, 56);
			this.panelCntVal.TabIndex = 9;
			this.panelCntVal.Visible = false;
			// 
			// btnCounterClear
			// 
			this.btnCounterClear.BackColor = System.Drawing.SystemColors.Control;
			this.btnCounterClear.Location = new System.Drawing.Point(432, 12);
			this.btnCounterClear.Name = "btnCounterClear";
			this.btnCounterClear.Size = new System.Drawing.Size(98, 32);
			this.btnCounterClear.TabIndex = 0;
			this.btnCounterClear.Text = "Clear";
			this.btnCounterClear.UseVisualStyleBackColor = false;
			this.btnCounterClear.Click += new System.EventHandler(this.btnCounterClear_Click);
			// 
			// btnCounterStart
			// 
			this.btnCounterStart.BackColor = System.Drawing.SystemColors.Control;
			this.btnCounterStart.Location = new System.Drawing.Point(318, 12);
			this.btnCounterStart.Name = "btnCounterStart";
			this.btnCounterStart.Size = new System.Drawing.Size(98, 32);
			this.btnCounterStart.TabIndex = 1;
			this.btnCounterStart.Text = "Start";
			this.btnCounterStart.UseVisualStyleBackColor = false;
			this.btnCounterStart.Click += new System.EventHandler(this.btnCounterStart_Click);
			// 
			// txtCntValue
			// 
			this.txtCntValue.Location = new System.Drawing.Point(128, 16);
			this.txtCntValue.Name = "txtCntValue";
			this.txtCntValue.ReadOnly = true;
			this.txtCntValue.Size = new System.Drawing.Size(136, 20);
			this.txtCntValue.TabIndex = 2;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(16, 16);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(104, 24);
			this.label3.TabIndex = 3;
			this.label3.Text = "Counter value:";
			// 
			// panelDiMode
			// 
			this.panelDiMode.BackColor = System.Drawing.Color.SkyBlue;
			this.panelDiMode.Controls.Add(this.btnApplyMode);
			this.panelDiMode.Controls.Add(this.cbxDiMode);
			this.panelDiMode.Controls.Add(this.label1);
			this.panelDiMode.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelDiMode.Location = new System.Drawing.Point(0, 0);
			this.panelDiMode.Name = "panelDiMode";
			this.panelDiMode.Size = new System.Drawing.Size(425, 48);
			this.panelDiMode.TabIndex = 10;
			// 
			// btnApplyMode
			// 
			this.btnApplyMode.BackColor = System.Drawing.SystemColors.Control;
			this.btnApplyMode.Location = new System.Drawing.Point(318, 8);
			this.btnApplyMode.Name = "btnApplyMode";
			this.btnApplyMode.Size = new System.Drawing.Size(98, 32);
			this.btnApplyMode.TabIndex = 2;
			this.btnApplyMode.Text = "Apply mode";
			this.btnApplyMode.UseVisualStyleBackColor = false;
			this.btnApplyMode.Click += new System.EventHandler(this.btnApplyMode_Click);
			// 
			// cbxDiMode
			// 
			this.cbxDiMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxDiMode.Location = new System.Drawing.Point(96, 14);
			this.cbxDiMode.Name = "cbxDiMode";
			this.cbxDiMode.Size = new System.Drawing.Size(136, 22);
			this.cbxDiMode.TabIndex = 1;
			this.cbxDiMode.SelectedIndexChanged += new System.EventHandler(this.cbxDiMode_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(74, 24);
			this.label1.TabIndex = 2;
			this.label1.Text = "DI mode:";
			// 
			// lblTitle
			// 
			this.lblTitle.Location = new System.Drawing.Point(8, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(536, 24);
			this.lblTitle.TabIndex = 11;
			this.lblTitle.Text = "ADAM-60XX DI-X setting";
			// 
			// panelSetting
			// 
			this.panelSetting.Controls.Add(this.cbxInvert);
			this.panelSetting.Controls.Add(this.panelCntSetting);
			this.panelSetting.Controls.Add(this.buttonApplyChange);
			this.panelSetting.Controls.Add(this.label4);
			this.panelSetting.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelSetting.Location = new System.Drawing.Point(0, 48);
			this.panelSetting.Name = "panelSetting";
			this.panelSetting.Size = new System.Drawing.Size(425, 232);
			this.panelSetting.TabIndex = 12;
			this.panelSetting.Visible = false;
			// 
			// cbxInvert
			// 
			this.cbxInvert.Location = new System.Drawing.Point(96, 11);
			this.cbxInvert.Name = "cbxInvert";
			this.cbxInvert.Size = new System.Drawing.Size(152, 24);
			this.cbxInvert.TabIndex = 3;
			this.cbxInvert.Text = "Invert signal";
			// 
			// panelCntSetting
			// 
			this.panelCntSetting.BackColor = System.Drawing.Color.SkyBlue;
			this.panelCntSetting.Controls.Add(this.panelStartupMode);
			this.panelCntSetting.Controls.Add(this.label5);
			this.panelCntSetting.Controls.Add(this.txtCntHigh);
			this.panelCntSetting.Controls.Add(this.label7);
			this.panelCntSetting.Controls.Add(this.label6);
			this.panelCntSetting.Controls.Add(this.txtCntLow);
			this.panelCntSetting.Controls.Add(this.labelCntMin);
			this.panelCntSetting.Controls.Add(this.cbxFilter);
			this.panelCntSetting.Location = new System.Drawing.Point(88, 48);
			this.panelCntSetting.Name = "panelCntSetting";
			this.panelCntSetting.Size = new System.Drawing.Size(328, 181);
			this.panelCntSetting.TabIndex = 0;
			this.panelCntSetting.Visible = false;
			// 
			// panelStartupMode
			// 
			this.panelStartupMode.Controls.Add(this.panelStartupValue);
			this.panelStartupMode.Controls.Add(this.cboKeepLastValue);
			this.panelStartupMode.Location = new System.Drawing.Point(0, 3);
			this.panelStartupMode.Name = "panelStartupMode";
			this.panelStartupMode.Size = new System.Drawing.Size(324, 90);
			this.panelStartupMode.TabIndex = 8;
			// 
			// panelStartupValue
			// 
			this.panelStartupValue.Controls.Add(this.labelStartupValue);
			this.panelStartupValue.Controls.Add(this.cbxReloadToStartUp);
			this.panelStartupValue.Controls.Add(this.txbStartupValue);
			this.panelStartupValue.Location = new System.Drawing.Point(4, 28);
			this.panelStartupValue.Name = "panelStartupValue";
			this.panelStartupValue.Size = new System.Drawing.Size(307, 59);
			this.panelStartupValue.TabIndex = 15;
			this.panelStartupValue.Visible = false;
			// 
			// labelStartupValue
			// 
			this.labelStartupValue.Location = new System.Drawing.Point(7, 10);
			this.labelStartupValue.Name = "labelStartupValue";
			this.labelStartupValue.Size = new System.Drawing.Size(165, 22);
			this.labelStartupValue.TabIndex = 6;
			this.labelStartupValue.Text = "Startup Value (0~4294967295)";
			// 
			// cbxReloadToStartUp
			// 
			this.cbxReloadToStartUp.Location = new System.Drawing.Point(4, 33);
			this.cbxReloadToStartUp.Name = "cbxReloadToStartUp";
			this.cbxReloadToStartUp.Size = new System.Drawing.Size(180, 24);
			this.cbxReloadToStartUp.TabIndex = 5;
			this.cbxReloadToStartUp.Text = "Reload To Startup";
			// 
			// txbStartupValue
			// 
			this.txbStartupValue.Location = new System.Drawing.Point(178, 7);
			this.txbStartupValue.MaxLength = 10;
			this.txbStartupValue.Name = "txbStartupValue";
			this.txbStartupValue.Size = new System.Drawing.Size(121, 20);
			this.txbStartupValue.TabIndex = 6;
			this.txbStartupValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtInt_KeyPress);
			// 
			// cboKeepLastValue
			// 
			this.cboKeepLastValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboKeepLastValue.Location = new System.Drawing.Point(8, 3);
			this.cboKeepLastValue.Name = "cboKeepLastValue";
			this.cboKeepLastValue.Size = new System.Drawing.Size(210, 22);
			this.cboKeepLastValue.TabIndex = 1;
			this.cboKeepLastValue.SelectedIndexChanged += new System.EventHandler(this.cbxDiMode_SelectedIndexChanged);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(268, 153);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(56, 24);
			this.label5.TabIndex = 1;
			this.label5.Text = "0.1 ms";
			// 
			// txtCntHigh
			// 
			this.txtCntHigh.Location = new System.Drawing.Point(182, 153);
			this.txtCntHigh.MaxLength = 10;
			this.txtCntHigh.Name = "txtCntHigh";
			this.txtCntHigh.Size = new System.Drawing.Size(80, 20);
			this.txtCntHigh.TabIndex = 7;
			this.txtCntHigh.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtInt_KeyPress);
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(11, 153);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(165, 24);
			this.label7.TabIndex = 3;
			this.label7.Text = "Minimum high signal width";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(268, 120);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(56, 24);
			this.label6.TabIndex = 4;
			this.label6.Text = "0.1 ms";
			// 
			// txtCntLow
			// 
			this.txtCntLow.Location = new System.Drawing.Point(182, 120);
			this.txtCntLow.MaxLength = 10;
			this.txtCntLow.Name = "txtCntLow";
			this.txtCntLow.Size = new System.Drawing.Size(80, 20);
			this.txtCntLow.TabIndex = 6;
			this.txtCntLow.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtInt_KeyPress);
			// 
			// labelCntMin
			// 
			this.labelCntMin.Location = new System.Drawing.Point(11, 120);
			this.labelCntMin.Name = "labelCntMin";
			this.labelCntMin.Size = new System.Drawing.Size(165, 24);
			this.labelCntMin.TabIndex = 6;
			this.labelCntMin.Text = "Minimum low signal width";
			// 
			// cbxFilter
			// 
			this.cbxFilter.Location = new System.Drawing.Point(8, 91);
			this.cbxFilter.Name = "cbxFilter";
			this.cbxFilter.Size = new System.Drawing.Size(180, 24);
			this.cbxFilter.TabIndex = 5;
			this.cbxFilter.Text = "Enable digital filter";
			this.cbxFilter.CheckStateChanged += new System.EventHandler(this.cbxFilter_CheckStateChanged);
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
			// btnApplyAll
			// 
			this.btnApplyAll.Location = new System.Drawing.Point(7, 8);
			this.btnApplyAll.Name = "btnApplyAll";
			this.btnApplyAll.Size = new System.Drawing.Size(98, 32);
			this.btnApplyAll.TabIndex = 8;
			this.btnApplyAll.Text = "Apply to all";
			this.btnApplyAll.UseVisualStyleBackColor = true;
			this.btnApplyAll.Click += new System.EventHandler(this.btnApplyAll_Click);
			// 
			// panelDiVal
			// 
			this.panelDiVal.BackColor = System.Drawing.Color.SkyBlue;
			this.panelDiVal.Controls.Add(this.adamLightDi);
			this.panelDiVal.Controls.Add(this.label2);
			this.panelDiVal.Location = new System.Drawing.Point(8, 328);
			this.panelDiVal.Name = "panelDiVal";
			this.panelDiVal.Size = new System.Drawing.Size(536, 56);
			this.panelDiVal.TabIndex = 13;
			this.panelDiVal.Visible = false;
			// 
			// adamLightDi
			// 
			this.adamLightDi.BackColor = System.Drawing.Color.SkyBlue;
			this.adamLightDi.LightOffColor = System.Drawing.Color.LightGray;
			this.adamLightDi.LightOnColor = System.Drawing.Color.Yellow;
			this.adamLightDi.Location = new System.Drawing.Point(112, 16);
			this.adamLightDi.Name = "adamLightDi";
			this.adamLightDi.Registration = "";
			this.adamLightDi.Size = new System.Drawing.Size(24, 24);
			this.adamLightDi.Style = Advantech.Graph.LightStyle.Round;
			this.adamLightDi.TabIndex = 0;
			this.adamLightDi.Value = false;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 16);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(80, 24);
			this.label2.TabIndex = 1;
			this.label2.Text = "DI status:";
			// 
			// timer1
			// 
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.panelSetting);
			this.panel1.Controls.Add(this.panelDiMode);
			this.panel1.Controls.Add(this.panelApplyToAll);
			this.panel1.Location = new System.Drawing.Point(8, 42);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(536, 280);
			this.panel1.TabIndex = 14;
			// 
			// panelApplyToAll
			// 
			this.panelApplyToAll.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelApplyToAll.Controls.Add(this.btnApplyAll);
			this.panelApplyToAll.Dock = System.Windows.Forms.DockStyle.Right;
			this.panelApplyToAll.Location = new System.Drawing.Point(425, 0);
			this.panelApplyToAll.Name = "panel2";
			this.panelApplyToAll.Size = new System.Drawing.Size(111, 280);
			this.panelApplyToAll.TabIndex = 0;
			// 
			// FormDICounterSetting
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(957, 580);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.panelLatchVal);
			this.Controls.Add(this.panelFreqVal);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.panelCntVal);
			this.Controls.Add(this.panelDiVal);
			this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FormDICounterSetting";
			this.Text = "FormDICounterSetting";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FormDICounterSetting_Closing);
			this.Load += new System.EventHandler(this.FormDICounterSetting_Load);
			this.panelLatchVal.ResumeLayout(false);
			this.panelFreqVal.ResumeLayout(false);
			this.panelFreqVal.PerformLayout();
			this.panelCntVal.ResumeLayout(false);
			this.panelCntVal.PerformLayout();
			this.panelDiMode.ResumeLayout(false);
			this.panelSetting.ResumeLayout(false);
			this.panelCntSetting.ResumeLayout(false);
			this.panelCntSetting.PerformLayout();
			this.panelStartupMode.ResumeLayout(false);
			this.panelStartupValue.ResumeLayout(false);
			this.panelStartupValue.PerformLayout();
			this.panelDiVal.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panelApplyToAll.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion



		/// <summary>
		/// The order matters. RefreshPanel needs m_byMode from RefreshConfiguration, and
		/// RefreshSetting reads the panel visibility that RefreshPanel sets. The first value read
		/// happens before the timer starts, so the panel is filled at once.
		/// </summary>
		private void FormDICounterSetting_Load(object sender, System.EventArgs e)
		{
			RefreshConfiguration();
			// The four value panels share one slot; RefreshPanel then shows only the one that fits
			// the mode.
			panelCntVal.Location = panelDiVal.Location;
			panelFreqVal.Location = panelDiVal.Location;
			panelLatchVal.Location = panelDiVal.Location;
			RefreshPanel();
			RefreshMode();
			RefreshSetting();
			m_iFailCount = 0;
			m_iScanCount = 0;
			timer1.Interval = m_iScanInterval;
			RefreshChannelValue();
			RefreshFrequencyPrecise();
			Cursor.Current = Cursors.Default;
			timer1.Enabled = true;
		}
		/// <summary>
		/// Sets every channel's frequency scale to 0.1, then asks the module over UDP which
		/// channels use 0.01. The null check returns early for serial modules, which never set
		/// adamUDP.
		/// </summary>
		private void RefreshFrequencyPrecise()
		{
			if (m_fFrequencyPrecise == null)
				return;
			for (int i = 0; i < m_fFrequencyPrecise.Length; i++)
				m_fFrequencyPrecise[i] = 0.1;
			string szCmd, szRes;
			szCmd = "$01CFPX\x0d";
			// Only a reply that starts with "!01" is parsed; on any other reply every channel
			// keeps 0.1.
			if (adamUDP.AdamTransaction(szCmd, out szRes) && szRes.Substring(0,3) == "!01"){
				string szState;
				// Drops the three-character prefix and the final character, leaving one character
				// per channel, as in the example.
				szState = szRes.Substring(3, szRes.Length - 4);//00000011
				byte[] bState = Encoding.ASCII.GetBytes(szState);
				for (int i = 0; i < bState.Length; i++)
				{
					// A '1' at position i gives channel slot i a 0.01 scale; any other character
					// gives 0.1.
					if (bState[i] == Convert.ToByte('1'))
						m_fFrequencyPrecise[i] = 0.01;
					else
						m_fFrequencyPrecise[i] = 0.1;
				}
			}
		}

		/// <summary>
		/// Stops polling so no tick reads the module while the form closes.
		/// </summary>
		private void FormDICounterSetting_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			timer1.Enabled = false;
		}

		/// <summary>
		/// Lets only the digits 0 to 9 and Backspace through, so the width and startup boxes take
		/// unsigned integers. The apply handlers still validate the text with ConvertTextToUInt32.
		/// </summary>
		private void txtInt_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (((e.KeyChar.CompareTo('0') >= 0) && (e.KeyChar.CompareTo('9') <= 0))
				|| (e.KeyChar == (char)Keys.Back)) {				
				e.Handled = false;
			} else {				
				e.Handled = true;
			}
		}

		/// <summary>
		/// Reads the module's configuration into m_byConfig and parses this channel's byte into
		/// m_byMode and the three flags. A failure appends to status item 2 and leaves the fields
		/// as they were.
		/// </summary>
		private void RefreshConfiguration()
		{
			int cntStart;
			if (adamCom != null){
				if (!m_bModbus){
					// The ASCII command returns the whole configuration array; only this channel's
					// byte is parsed.
					if (adamCom.DigitalInput(m_iAddr).GetIOConfig(out m_byConfig)){
						DigitalInput.ParseIOConfig(m_byConfig[m_iCh], out m_byMode, out m_bRecordLast, out m_bDigitalFilter, out m_bInvert);
					}else{
						m_statusBarMain.Items[2].Text += "GetIOConfig() failed;";
					}
				}else{
					m_byConfig = null;
					byte[] data;
					// Reads one holding register per channel from the mode base. The configuration
					// byte is the second byte of each register's byte pair: for channel 2 that is
					// data[5].
					if (adamCom.Modbus(m_iAddr).ReadHoldingRegs(DICounterModeStatusBase, m_iDiTotal, out data)){
						m_byConfig = new byte[m_iDiTotal];
						for	(int i=0; i<m_iDiTotal; i++){
							m_byConfig[i] = data[i * 2 + 1];
						}
						DigitalInput.ParseIOConfig(m_byConfig[m_iCh], out m_byMode, out m_bRecordLast, out m_bDigitalFilter, out m_bInvert);
					}else{
						m_statusBarMain.Items[2].Text += "ReadHoldingRegs(Di Mode) failed;";
					}
				}
			}else{
				if (adamUDP.DigitalInput().GetIOConfig(out m_byConfig)){
					if (m_iType == 0){//DI
						DigitalInput.ParseIOConfig(m_byConfig[m_iCh], out m_byMode, out m_bRecordLast, out m_bDigitalFilter, out m_bInvert);
					}else{//counter
						// Counter configuration is parsed only for the 6051 types. The counter's
						// byte sits after the DI bytes, at Counter.GetChannelStart plus the
						// channel.
						if (m_Adam6000Type == Adam6000Type.Adam6051 || 
							m_Adam6000Type == Adam6000Type.Adam26051){
							cntStart = Counter.GetChannelStart(m_Adam6000Type);
							Counter.ParseIOConfig(m_byConfig[cntStart+m_iCh], out m_byMode, 
												out m_bRecordLast, out m_bDigitalFilter, out m_bInvert);
						}
					}			
				}else{
					m_statusBarMain.Items[2].Text += "GetIOConfig() failed;";
					// For this one error code the W variants get their default configuration
					// written back, so the next read finds one.
					if ((UInt32)adamUDP.LastError == 0x40080004){
						m_statusBarMain.Items[2].Text += "Initialize configuration";
						if (m_Adam6000Type == Adam6000Type.Adam26050){
							m_byConfig = new byte[m_6050DefaultConfig.Length];
							Array.Copy(m_6050DefaultConfig, 0, m_byConfig, 0, m_byConfig.Length);
							if (!adamUDP.Counter().SetIOConfig(m_byConfig)){
								MessageBox.Show("Initialize configuration failed");
							}
						}else if (m_Adam6000Type == Adam6000Type.Adam26051){
							m_byConfig = new byte[m_6051DefaultConfig.Length];
							Array.Copy(m_6051DefaultConfig, 0, m_byConfig, 0, m_byConfig.Length);
							if (!adamUDP.Counter().SetIOConfig(m_byConfig)){
								MessageBox.Show("Initialize configuration failed");
							}
						}else if (m_Adam6000Type == Adam6000Type.Adam26060){
							m_byConfig = new byte[m_6060DefaultConfig.Length];
							Array.Copy(m_6060DefaultConfig, 0, m_byConfig, 0, m_byConfig.Length);
							if (!adamUDP.Counter().SetIOConfig(m_byConfig)){
								MessageBox.Show("Initialize configuration failed");
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Selects the combo item for the current mode. Setting SelectedIndex raises
		/// cbxDiMode_SelectedIndexChanged, which finds the mode unchanged. A counter on a module
		/// other than the 6051 types selects nothing.
		/// </summary>
		private void RefreshMode()
		{
			if (m_iType == 0){
				if (m_byMode == 0x00){//di
					cbxDiMode.SelectedIndex = 0;
				}else if (m_byMode == 0x01){//counter
					cbxDiMode.SelectedIndex = 1;
				}else if (m_byMode == 0x02){//latch raising edge
					cbxDiMode.SelectedIndex = 2;
				}else if (m_byMode == 0x03){//latch falling edge
					cbxDiMode.SelectedIndex = 3;
				}else if (m_byMode == 0x04){//low freq meter
					cbxDiMode.SelectedIndex = 4;
				}
			}else if (m_Adam6000Type == Adam6000Type.Adam6051 || 
						m_Adam6000Type == Adam6000Type.Adam26051){
				if (m_byMode == 0x01){//counter
					cbxDiMode.SelectedIndex = 0;
				}else{//low freq meter
					cbxDiMode.SelectedIndex = 1;
				}
			}
			// Both apply buttons start enabled because the combo now matches the mode on the
			// module.
			btnApplyAll.Enabled = true;
			buttonApplyChange.Enabled = true;
		}

		/// <summary>
		/// Hides all value panels, then shows the setting and value panels for the channel's type
		/// and mode. The visibility set here later decides what RefreshSetting reads and what the
		/// apply handlers write.
		/// </summary>
		private void RefreshPanel()
		{
			bool bFwVerChk = false;
			panelDiVal.Visible = false;
			panelCntVal.Visible = false;
			panelFreqVal.Visible = false;
			panelLatchVal.Visible = false;
			if (m_iType == 0){//DI
				if (m_byMode == 0x00){//DI				
					// Ethernet DI mode always offers settings. A serial DI offers them only on
					// firmware 1.22 or later.
					if (adamCom == null){
						panelSetting.Visible = true;						
					}else{
						if (!m_bModbus){
							bFwVerChk = UtClass.ChkFwSup(ref adamCom, m_iAddr, 1.22f) == 1;
						}else{
							//FW version: ref04 (0xD5)
							byte[] data;
							NumberFormatInfo dotNumFmt = new CultureInfo("en-US", false).NumberFormat;
							// Reads the version register, formats it as hex and parses characters
							// 1 to 4. For example, bytes 0xA1 and 0x22 give "A1.22", then "1.22",
							// which passes. A shorter string or a failed parse throws, is caught,
							// and leaves the panel hidden.
							if (adamCom.Modbus(m_iAddr).ReadInputRegs(213, 1, out data)){
								string szVerNum = data[0].ToString("X")+"."+data[1].ToString("X02");
								try{
									if (float.Parse(szVerNum.Substring(1, 4), dotNumFmt) >= 1.22f)
										bFwVerChk = true;
								}catch{
								}
							}else{
								m_statusBarMain.Items[2].Text += "ReadInputRegs() failed;";
							}
						}
						panelSetting.Visible = bFwVerChk;
					}
					// In DI mode the filter panel follows the setting panel, while the startup
					// choice, which only counters use, stays hidden.
					panelCntSetting.Visible = panelSetting.Visible;
					panelStartupMode.Visible = false;
					panelDiVal.Visible = true;
				}else if (m_byMode == 0x01){//counter					
					panelSetting.Visible = true;
					panelCntSetting.Visible = true;
					panelStartupMode.Visible = true;
					panelCntVal.Visible = true;
				}else if (m_byMode == 0x02 || m_byMode == 0x03){//latch
					panelSetting.Visible = true;
					panelCntSetting.Visible = false;
					panelStartupMode.Visible = false;
					panelLatchVal.Visible = true;
				}else if (m_byMode == 0x04){//frequency
					panelSetting.Visible = false;
					panelCntSetting.Visible = false;
					panelStartupMode.Visible = false;
					panelFreqVal.Visible = true;
				}
			}else{//Counter
				// Only the 6051 types have a counter layout here; for other modules the panels all
				// stay hidden.
				if (m_Adam6000Type == Adam6000Type.Adam6051 ||
					m_Adam6000Type == Adam6000Type.Adam26051){
					if (m_byMode == 0x01){//counter
						panelSetting.Visible = true;
						panelCntSetting.Visible = true;
						panelStartupMode.Visible = true;
						panelCntVal.Visible = true;
					}else if (m_byMode == 0x04){//frequency
						panelSetting.Visible = false;
						panelCntSetting.Visible = false;
						panelStartupMode.Visible = false;
						panelFreqVal.Visible = true;
					}
				}
			}

			//Is support
			if (panelStartupMode.Visible && m_bIsSupportStartupValueSetting == true)
			{
				// The startup value editor appears only beside the startup choice and only when
				// the probe succeeded.
				panelStartupValue.Visible = true;
			}
		}

		/// <summary>
		/// Probes support by reading channel 0's startup value through the DI or counter interface;
		/// a successful read counts as supported.
		/// </summary>
		private bool CheckStartUpValueSupported(int channelType)
		{			
			Int64 lTempValue = 0;
			bool isSupportStartupValue = false;
			if (channelType == 0)
			{
				if (adamUDP.DigitalInput().GetStartupValue(0, out lTempValue))
				{
					isSupportStartupValue = true;
				}
			}
			else
			{
				if (adamUDP.Counter().GetStartupValue(0, out lTempValue))
				{
					isSupportStartupValue = true;
				}
			}
			return isSupportStartupValue;
		}

		/// <summary>
		/// Fills the setting controls from the cached flags and reads the startup values and filter
		/// widths that the visible panels need. Each failed read appends to status item 2 and
		/// leaves the affected control or array as it was.
		/// </summary>
		private void RefreshSetting()
		{
			bool bFwVerChk = false;
			bool bSuccess = false;
			int i;
			long status, value;
			long[] lHigh, lLow;
			int cntStart, configIdx;
			cbxInvert.Checked = m_bInvert;
			// Index 0 means keep last value, matching the StartupStatus order.
			if (panelStartupMode.Visible){
				cboKeepLastValue.SelectedIndex = (m_bRecordLast ? 0 : 1);
				if (m_bIsSupportStartupValueSetting == true)
				{
					// Counter channels are looked up at Counter.GetChannelStart plus the channel
					// in the module-wide startup arrays.
					int index = m_iCh;
					if (m_iType != 0 && Counter.GetChannelTotal(m_Adam6000Type) > 0)
						index = index + Counter.GetChannelStart(m_Adam6000Type);
					//Startup value
					bSuccess = adamUDP.DigitalInput().GetStartupValue(out m_lStartupValue);
					// The index is checked against the returned length before use, so a short
					// reply leaves the text box unchanged.
					if (bSuccess && index < m_lStartupValue.Length)
					{
						txbStartupValue.Text = Convert.ToString(m_lStartupValue[index]);
					}
					else
					{
						m_statusBarMain.Items[2].Text += "GetStartupValue failed;";
					}

					//reload To Startup
					bSuccess = adamUDP.DigitalInput().GetCntTypeConfiguration(out m_bReloadToStartup);
					// The reload flags come from the same module-wide array layout as the startup
					// values.
					if (bSuccess && index < m_bReloadToStartup.Length)
					{
						cbxReloadToStartUp.Checked = m_bReloadToStartup[index];
					}
					else
					{
						m_statusBarMain.Items[2].Text += "GetCntTypeConfiguration  failed;";
					}
				}
			}
			if (m_iType == 0){//DI
				if (adamCom != null){					
					if (panelCntSetting.Visible){
						if (!m_bModbus){
							// The ASCII command reads one channel at a time, so every DI channel's
							// widths are read, not only this one.
							for (i=0; i<m_iDiTotal; i++){
								if (adamCom.DigitalInput(m_iAddr).GetDigitalFilterMiniSignalWidth(i, out status, out value)){
									m_lHigh[i] = status;
									m_lLow[i] = value;
								}else{
									m_statusBarMain.Items[2].Text += "GetDigitalFilterMiniSignalWidth(" + i.ToString() + ") failed;";
								}
							}
						}else{
							configIdx=1;
							// Each width spans two holding registers, with the low word first. For
							// ADAM-4150 channel 2 the low width sits in registers 98 and 99.
							configIdx = DiFilterLowWidthBase + m_iCh*2;
							int[] data;
							if (adamCom.Modbus(m_iAddr).ReadHoldingRegs(configIdx, 2, out data)){
								m_lLow[m_iCh] = data[1];
								// Combines the words as high * 65536 + low: data[0] = 5 and
								// data[1] = 1 give 65541.
								m_lLow[m_iCh] = (m_lLow[m_iCh]*65536) + data[0];
							}else{
								m_statusBarMain.Items[2].Text += "ReadHoldingRegs(LowWidth) failed;";
							}
							configIdx = DiFilterHighWidthBase + m_iCh*2;
							if (adamCom.Modbus(m_iAddr).ReadHoldingRegs(configIdx, 2, out data)){
								m_lHigh[m_iCh] = data[1];
								m_lHigh[m_iCh] = (m_lHigh[m_iCh]*65536) + data[0];
							}else{
								m_statusBarMain.Items[2].Text += "ReadHoldingRegs(HighWidth) failed;";
							}
						}
					}
				}else if (m_byMode == 0x00 || m_byMode == 0x01){
					if (m_Adam6000Type == Adam6000Type.Adam6055){
						//FW version: no function: ref07 (0xD8)
						bFwVerChk = true;
					}else{
						bFwVerChk = UtClass.ChkFwSup(ref adamUDP, 2.04f) == 1;
					}
					if (bFwVerChk){
						bSuccess = adamUDP.DigitalInput().GetDigitalFilterMiniSignalWidth(out lHigh, out lLow);
					}else{
						bSuccess = adamModbus.DigitalInput().GetDigitalFilterMiniSignalWidth(out lHigh, out lLow);
					}
					if (bSuccess){
						// Copies the reply only when it covers every local slot; a shorter reply
						// leaves the previous widths, which start at zero.
						if (lHigh.Length >= m_lHigh.Length)
							Array.Copy(lHigh, m_lHigh, m_lHigh.Length);
						if (lLow.Length >= m_lLow.Length)
							Array.Copy(lLow, m_lLow, m_lLow.Length);
					}else{
						m_statusBarMain.Items[2].Text += "GetDigitalFilterMiniSignalWidth() failed;";
					}
				}
			}else{
				// Counter widths exist only for the 6051 types in counter mode. The copy fills the
				// arrays from index 0, so this counter's entry lands at Counter.GetChannelStart
				// plus the channel.
				if (m_Adam6000Type == Adam6000Type.Adam6051 ||
					m_Adam6000Type == Adam6000Type.Adam26051){
					if (m_byMode == 0x01){//counter
						cntStart = Counter.GetChannelStart(m_Adam6000Type);
						bFwVerChk = UtClass.ChkFwSup(ref adamUDP, 2.04f) == 1;
						if (bFwVerChk){
							bSuccess = adamUDP.Counter().GetDigitalFilterMiniSignalWidth(out lHigh, out lLow);
						}else{
							bSuccess = adamModbus.Counter().GetDigitalFilterMiniSignalWidth(out lHigh, out lLow);
						}
						if (bSuccess){
							if (lHigh.Length >= m_lHigh.Length)
								Array.Copy(lHigh, m_lHigh, m_lHigh.Length);
							if (lLow.Length >= m_lLow.Length)
								Array.Copy(lLow, m_lLow, m_lLow.Length);
						}else{
							m_statusBarMain.Items[2].Text += "GetDigitalFilterMiniSignalWidth() failed;";
						}
					}
				}
			}
			// The handler is called here, not left to CheckStateChanged (which Mono does not raise
			// when code sets Checked), so the width boxes are always refilled from the freshly read arrays.
			cbxFilter.Checked = m_bDigitalFilter;
			cbxFilter_CheckStateChanged(cbxFilter, EventArgs.Empty);
		}

		/// <summary>
		/// Reads the DI state into adamLightDi and returns whether the read succeeded.
		/// </summary>
		private bool RefreshDIValue()
		{
			if (adamCom != null){
				bool[] rising, falling;
				if (!m_bModbus){
					int ccTotal = DigitalOutput.GetChannelTotal(m_Adam4000Type);
					// The ASCII read needs the DI and DO totals and returns two arrays; the light
					// takes this channel's entry from the first.
					if (adamCom.DigitalInput(m_iAddr).GetValues(m_iDiTotal, ccTotal, out rising, out falling)){
						adamLightDi.Value = rising[m_iCh];
						return true;
					}
				}else{
					bool[] res;
					// Serial Modbus reads the single DI coil at DiInputStatusBase plus the
					// channel.
					if (adamCom.Modbus(m_iAddr).ReadCoilStatus(DiInputStatusBase + m_iCh, 1, out res)){
						adamLightDi.Value = res[0];
						return true;
					}
				}
			}else{
				bool[] res;
				int configIdx = 1;//board, normal counter
				// The fixed layout starts DI coils at 1, so DI 3 is coil 4; the XML map supplies
				// its own base.
				if (m_NewAdam6000){
					configIdx = m_iDiStart;//board, normal counter
				}
				if (adamModbus.Modbus().ReadCoilStatus(m_iCh+configIdx, 1, out res)){
					adamLightDi.Value = res[0];
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Reads the count and the run state, writes the count text, and relabels the start button
		/// when the run state changes.
		/// </summary>
		private bool RefreshCounterValue()
		{
			int cntStart, HBound, LBound;
			int[] data;
			double dataD;
			// Keeps the previous state so the button text is rewritten only on a change.
			bool oldCount = m_bStartCount;
			bool[] count;
			if (adamCom != null){
				if (!m_bModbus){
					Int64 value;
					if (adamCom.Counter(m_iAddr).GetValue(m_iCh, out value) && adamCom.Counter(m_iAddr).GetStatus(m_iCh, out m_bStartCount)){
						txtCntValue.Text = Convert.ToUInt32(value).ToString() + " times";
						if (oldCount != m_bStartCount){
							if (m_bStartCount){
								btnCounterStart.Text = "Stop";
							}else{
								btnCounterStart.Text = "Start";
							}
						}
						return true;
					}
				}else{
					int dIdx=1;
					int cntIdx=1;
					// The start/stop coil steps four per channel from CounterModeBase, and the
					// count takes two holding registers per channel from CounterOrFreqValueBase.
					dIdx=CounterModeBase+m_iCh*4;//modbus coil status, including clear counter and latch status
					cntIdx = CounterOrFreqValueBase + m_iCh*2;
					bool[] res;
					if (adamCom.Modbus(m_iAddr).ReadCoilStatus(dIdx, 1, out res) && 
						adamCom.Modbus(m_iAddr).ReadHoldingRegs(cntIdx, 2, out data)){
						m_bStartCount = res[0];
						// The low word comes first: data[0] = 10 and data[1] = 2 give 2 * 65536 +
						// 10 = 131082.
						UInt32 counterValue = (Convert.ToUInt32(data[0])) + ( Convert.ToUInt32(data[1]) * 65536);
						txtCntValue.Text = counterValue.ToString();
						if (oldCount != m_bStartCount){
							if (m_bStartCount){
								btnCounterStart.Text = "Stop";
							}else{
								btnCounterStart.Text = "Start";
							}
						}
					}
					return true;
				}
			}else{
				int addr, configIdx;
				// A DI in counter mode addresses its own channel. A counter channel below adds
				// Counter.GetChannelStart to the channel before stepping through the same kind of
				// map.
				if (m_iType == 0){
					if (m_NewAdam6000){
						addr = m_iCh*2+m_iCounterFreqStart;
						configIdx = m_iCh*4+m_iCounterSwStart;
					}else{
						// Fixed layout: two input registers per channel from CounterValueReg, and
						// the start/stop coil CounterCoilStep apart from CounterStartCoil. For
						// channel 2 of an ADAM-6000 that means register 5 and coil 41.
						addr = m_iCh*2+CounterValueReg;
						configIdx = CounterStartCoil+m_iCh*CounterCoilStep;
					}
					if (adamModbus.Modbus().ReadInputRegs(addr, 2, out data) && 
						adamModbus.Modbus().ReadCoilStatus(configIdx, 1, out count)){
						LBound = data[0];
						HBound = data[1];
						// Register 0 is the low word and register 1 the high word; the library
						// scales the pair into the displayed count.
						dataD = DigitalInput.GetCounterScaledValue(HBound, LBound);						
						txtCntValue.Text = dataD.ToString() + " times";
						m_bStartCount = count[0];
						if (oldCount != m_bStartCount){
							if (m_bStartCount){
								btnCounterStart.Text = "Stop";
							}else{
								btnCounterStart.Text = "Start";
							}
						}
						return true;
					}
				}else{
					// Counter channels are scaled, formatted and given a unit by the library
					// according to module type and mode.
					cntStart = Counter.GetChannelStart(m_Adam6000Type);
					if (m_NewAdam6000){
						addr = m_iCounterFreqStart+(cntStart+m_iCh)*2;
						configIdx = m_iCounterSwStart+(cntStart+m_iCh)*4;
					}else{
						addr = (cntStart+m_iCh)*2+CounterValueReg;
						configIdx = CounterStartCoil+(cntStart+m_iCh)*CounterCoilStep;
					}
					if (adamModbus.Modbus().ReadInputRegs(addr, 2, out data) && 
						adamModbus.Modbus().ReadCoilStatus(configIdx, 1, out count)){
						LBound = data[0];
						HBound = data[1];
						dataD = Counter.GetScaledValue(m_Adam6000Type, m_byMode, HBound, LBound);
						txtCntValue.Text = dataD.ToString(Counter.GetFormat(m_Adam6000Type, m_byMode)) + " " + 
											Counter.GetUnitName(m_Adam6000Type, m_byMode);
						m_bStartCount = count[0];
						if (oldCount != m_bStartCount){
							if (m_bStartCount){
								btnCounterStart.Text = "Stop";
							}else{
								btnCounterStart.Text = "Start";
							}
						}
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Reads the latch coil into adamLightLatch.
		/// </summary>
		private bool RefreshLatchValue()
		{
			if (adamCom != null){
				if (!m_bModbus){
					return true;//ADAM4150/4LC has no latch mode.
				}else{
					bool[] res;
					if (adamCom.Modbus(m_iAddr).ReadCoilStatus(CounterLatchStatusBase+m_iCh*4, 1, out res)){
						adamLightLatch.Value = res[0];
						return true;
					}else{
						return true;//ADAM4117/4150/4150AT don't support latch mode
					}
				}
			}else{
				int configIdx;
				bool[] data;
				if (m_NewAdam6000){
					// The latch is the fourth coil of the channel's four-coil block in the XML
					// map.
					configIdx = m_iCh*4+m_iCounterSwStart+3;
				}else{
					// Fixed layout: 35 + ch * 4 + 1 gives 36 for channel 0 and 40 for channel 1,
					// the same coil that btnClearLatch writes.
					configIdx = 35+m_iCh*4+1;
				}
				if (adamModbus.Modbus().ReadCoilStatus(configIdx, 1, out data)){
					adamLightLatch.Value = data[0];
					return true;
				}
			}
			return false;
		}


		/// <summary>
		/// Reads the frequency value and writes it with its unit to txtFreqVal.
		/// </summary>
		private bool RefreshFrequencyValue()
		{
			int cntStart, LBound, HBound, addr;
			int[] data;
			double dataD;
			if (adamCom != null){
				if (!m_bModbus){
					Int64 value;
					if (adamCom.Counter(m_iAddr).GetValue(m_iCh, out value)){
						// The ASCII value is in tenths of a hertz: 1234 shows as "123.40 Hz".
						dataD = Convert.ToDouble(value) / 10;
						txtFreqVal.Text = dataD.ToString("0.00") + " Hz";
						return true;
					}
					return true;
				}else{
					addr = CounterOrFreqValueBase+m_iCh*2;
					if (adamCom.Modbus(m_iAddr).ReadHoldingRegs(addr, 2, out data)){						
						LBound = data[0];
						HBound = data[1];
						// The serial Modbus path scales without a per-channel precision;
						// m_fFrequencyPrecise is null there.
						dataD = DigitalInput.GetFrequencyScaledValue(HBound, LBound);
						txtFreqVal.Text = dataD.ToString("0.00") + " Hz";
						return true;
					}
				}
			}else{
				if (m_iType == 0){
					if (m_NewAdam6000){
						addr = m_iCh*2+m_iCounterFreqStart;
					}else{
						addr = m_iCh*2+FrequencyValueReg;
					}
					if (adamModbus.Modbus().ReadInputRegs(addr, 2, out data)){
						LBound = data[0];
						HBound = data[1];
						// The Ethernet DI path scales by this channel's 0.1 or 0.01 factor from
						// RefreshFrequencyPrecise.
						dataD = DigitalInput.GetFrequencyScaledValue(HBound, LBound, 
											m_fFrequencyPrecise[m_iCh]);
						txtFreqVal.Text = dataD.ToString("0.00") + " Hz";
						return true;
					}
				}else{
					cntStart = Counter.GetChannelStart(m_Adam6000Type);
					// Counter frequency takes two registers per channel from FrequencyValueReg,
					// with the counter offset added before doubling, and uses the matching
					// precision slot.
					addr = (cntStart+m_iCh)*2+FrequencyValueReg;
					if (adamModbus.Modbus().ReadInputRegs(addr, 2, out data)){
						LBound = data[0];
						HBound = data[1];
						dataD = Counter.GetFrequencyScaledValue(m_Adam6000Type, HBound, LBound,
											m_fFrequencyPrecise[cntStart+m_iCh]);
						txtFreqVal.Text = dataD.ToString() + " " + Counter.GetUnitName(m_Adam6000Type, m_byMode);
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Dispatches on type and mode to the one reader that fits the visible value panel. Any
		/// other combination leaves bRes false, which the timer counts as a failed poll.
		/// </summary>
		private bool RefreshChannelValue()
		{
			bool bRes = false;
			if (m_iType == 0){//DI
				if (m_byMode == 0x00){//DI
					bRes = RefreshDIValue();					
				}else if (m_byMode == 0x01){//counter
					bRes = RefreshCounterValue();
				}else if (m_byMode == 0x02 || m_byMode == 0x03){//latch on/off
					bRes = RefreshLatchValue();
				}else if (m_byMode == 0x04){//frequency
					bRes = RefreshFrequencyValue();
				}
			}else{//Counter
				if (m_Adam6000Type == Adam6000Type.Adam6051 ||
					m_Adam6000Type == Adam6000Type.Adam26051){
					if (m_byMode == 0x01){//counter
						bRes = RefreshCounterValue();						
					}else if (m_byMode == 0x04){//frequency
						bRes = RefreshFrequencyValue();
					}
				}
			}
			return bRes;
		}
		
		/// <summary>
		/// Polls once and reports the result in status item 1.
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			m_statusBarMain.Items[1].ForeColor = Color.Black;
			m_statusBarMain.Items[1].Text = "Polling (Interval=" + timer1.Interval.ToString() + "ms): ";
			if (RefreshChannelValue()){
				m_iScanCount++;
				// A success clears the failure run, so only consecutive failures move toward the
				// limit.
				m_iFailCount = 0;
				m_statusBarMain.Items[1].BackColor = Color.Lime;				
				m_statusBarMain.Items[1].Text += m_iScanCount.ToString() + " times...";
			}else{
				m_iFailCount++;
				m_statusBarMain.Items[1].BackColor = Color.Yellow;
				m_statusBarMain.Items[1].Text += m_iFailCount.ToString() + " failures...";
			}
			// After the sixth consecutive failure, polling stops until the form is loaded again;
			// no code here re-enables the timer after this point.
			if (m_iFailCount > 5){
				timer1.Enabled = false;
				m_statusBarMain.Items[1].BackColor = Color.Red;
				m_statusBarMain.Items[1].ForeColor = Color.White;
				m_statusBarMain.Items[1].Text += " polling suspended!!";
				MessageBox.Show("Failed more than 5 times! Please check the physical connection!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
			}
		}

		/// <summary>
		/// Makes the width boxes editable and fills them from the cached arrays when the filter is
		/// on; otherwise it clears them and makes them read-only. RefreshSetting calls it directly
		/// after reading the widths.
		/// </summary>
		private void cbxFilter_CheckStateChanged(object sender, System.EventArgs e)
		{
			int tempIdx;
			if (cbxFilter.Checked){
				txtCntLow.ReadOnly = false;
				txtCntHigh.ReadOnly = false;
				if (adamCom != null){
					txtCntLow.Text = m_lLow[m_iCh].ToString();
					txtCntHigh.Text = m_lHigh[m_iCh].ToString();
				}else{
					if (m_iType == 0){
						txtCntLow.Text = m_lLow[m_iCh].ToString();
						txtCntHigh.Text = m_lHigh[m_iCh].ToString();
					}else{
						// Counter widths are cached at Counter.GetChannelStart plus the channel.
						tempIdx = Counter.GetChannelStart(m_Adam6000Type);
						txtCntLow.Text = m_lLow[tempIdx+m_iCh].ToString();
						txtCntHigh.Text = m_lHigh[tempIdx+m_iCh].ToString();
					}
				}
			}else{
				txtCntLow.ReadOnly = true;
				txtCntHigh.ReadOnly = true;
				txtCntLow.Text = "";
				txtCntHigh.Text = "";
			}
		}

		/// <summary>
		/// Writes the mode chosen in the combo into this channel's configuration byte, keeping its
		/// record-last, filter and invert flags. On success it rereads everything in the same order
		/// as Load; on failure it restores the old byte.
		/// </summary>
		private void btnApplyMode_Click(object sender, System.EventArgs e)
		{
			int address = 1;
			byte iSelect;

			// Without a configuration read there is no byte to modify, so the handler returns
			// before touching the timer.
			if (m_byConfig == null){
				MessageBox.Show("No configuration information!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				return;
			}

			timer1.Enabled = false;

			try{
				if (adamCom != null){
					byte oldmode = m_byConfig[m_iCh];
					// For a DI the combo index is the mode code itself.
					byte modeToSet = Convert.ToByte(cbxDiMode.SelectedIndex);
					byte tol, newMode;
					bool rec, filF, Inv;
					DigitalInput.ParseIOConfig(m_byConfig[m_iCh], out tol, out rec, out filF, out Inv);
					DigitalInput.FormIOConfig(modeToSet, rec, filF, Inv, out newMode);
					m_byConfig[m_iCh] = newMode;
					if (!m_bModbus){
						if (adamCom.DigitalInput(m_iAddr).SetIOConfig(m_byConfig)){
							MessageBox.Show("Apply mode setting successfully!", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
							// The rereads repeat Load's order because the panels depend on the new
							// mode and the settings depend on the panels.
							RefreshConfiguration();
							RefreshPanel();
							RefreshMode();
							RefreshSetting();
						}else{
							m_byConfig[m_iCh] = oldmode;
							MessageBox.Show("Change DI mode failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
						}					
					}else{//modbus
						// Serial Modbus writes only this channel's mode register. The value is the
						// whole configuration byte, which RefreshConfiguration reads back from
						// that register's second byte.
						address = DICounterModeStatusBase+m_iCh;
						if (adamCom.Modbus(m_iAddr).PresetSingleReg(address, m_byConfig[m_iCh])){
							MessageBox.Show("Apply mode setting successfully!", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
							RefreshConfiguration();
							RefreshPanel();
							RefreshMode();
							RefreshSetting();
						}else{
							m_byConfig[m_iCh] = oldmode;
							MessageBox.Show("Change DI mode failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
						}					
					}
				}else{//Adam6000 (UDP and Modbus)
					if (m_iType == 0){//DI
						byte oldmode = m_byConfig[m_iCh];
						byte modeToSet = Convert.ToByte(cbxDiMode.SelectedIndex);
						byte tol, newMode;
						bool rec, filF, Inv;
						DigitalInput.ParseIOConfig(m_byConfig[m_iCh], out tol, out rec, out filF, out Inv);
						DigitalInput.FormIOConfig(modeToSet, rec, filF, Inv, out newMode);
						m_byConfig[m_iCh] = newMode;
						if (adamUDP.DigitalInput().SetIOConfig(m_byConfig)){
							MessageBox.Show("Apply mode setting successfully!", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
							RefreshConfiguration();
							RefreshPanel();
							RefreshMode();
							RefreshSetting();
						}else{
							m_byConfig[m_iCh] = oldmode;
							MessageBox.Show("Change DI mode failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
						}					
					}else{//Counter
						if (m_Adam6000Type == Adam6000Type.Adam6051 || 
							m_Adam6000Type == Adam6000Type.Adam26051){
							// Maps counter item 0 to mode 1 and item 1 to mode 4.
							if (cbxDiMode.SelectedIndex == 0){//counter
								iSelect = 1;
							}else{//frequency
								iSelect = 4;
							}
							int cntStart = Counter.GetChannelStart(m_Adam6000Type);
							byte oldmode = m_byConfig[cntStart+m_iCh];
							byte tol, newMode;
							bool rec, filF, Inv;
							Counter.ParseIOConfig(m_byConfig[cntStart+m_iCh], out tol, out rec, out filF, out Inv);
							Counter.FormIOConfig(iSelect, rec, filF, Inv, out newMode);
							m_byConfig[cntStart+m_iCh] = newMode;
							if (adamUDP.Counter().SetIOConfig(m_byConfig)){
								MessageBox.Show("Apply mode setting successfully!", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
								RefreshConfiguration();
								RefreshPanel();
								RefreshMode();
								RefreshSetting();
							}else{
								m_byConfig[cntStart+m_iCh] = oldmode;
								MessageBox.Show("Change counter mode failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
							}					
						}
					}
				}
			}catch (Exception ex){
				MessageBox.Show("Change counter mode failed Message:!" + ex.Message, 
					"Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
			}

			// Reached after success, failure or an exception, so polling always resumes.
			timer1.Enabled = true;
		}

		/// <summary>
		/// Applies this channel's settings in three steps: the startup value and reload flag, then
		/// the filter widths, then the configuration byte with the flags. Each step can stop the
		/// handler. Steps already written stay written, and the cached array entries for a failed
		/// step are restored.
		/// </summary>
		private void buttonApplyChange_Click(object sender, System.EventArgs e)
		{
			bool bInvert, bDigFil, bRec, bFailed;
			bool bFwVerChk = false;
			byte newMode, oldMode;
			long lHighWidth = 0, lLowWidth = 0;
			long OldHighWidth, OldLowWidth;
			int configAddr, tempIdx;
			int[] data = new int[2];
			if (m_byConfig == null){
				MessageBox.Show("No configuration information!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				return;
			}

			timer1.Enabled = false;

			// Invert always comes from the check box. Record-last and filter keep their current
			// values unless their controls are visible.
			bInvert = cbxInvert.Checked;
			bRec = m_bRecordLast;
			bDigFil = m_bDigitalFilter;
			if (panelCntSetting.Visible){//counter							
				if (panelStartupMode.Visible)
				{
					bRec = (cboKeepLastValue.SelectedIndex == 0);

				
					// The startup value is written first; an invalid value or failed write stops
					// the handler before any other setting is sent.
					if (panelStartupValue.Visible)
					{
						if (ApplyCntStartupSetting(false) == false)
						{
							timer1.Enabled = true;
							return; 
						}
					}
				
				
				}
					
				
				bDigFil = cbxFilter.Checked;
				if (bDigFil){					
					// Both widths must parse as unsigned 32-bit values before anything is sent.
					if (!UtClass.ConvertTextToUInt32(txtCntLow.Text, ref lLowWidth)){
						MessageBox.Show("The minimum low signal width is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
						timer1.Enabled = true;
						return;
					}
					if (!UtClass.ConvertTextToUInt32(txtCntHigh.Text, ref lHighWidth)){
						MessageBox.Show("The minimum high signal width is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
						timer1.Enabled = true;
						return;
					}
					if (adamCom != null){
						if (!m_bModbus){
							if (!adamCom.DigitalInput(m_iAddr).SetDigitalFilterMiniSignalWidth(m_iCh, lHighWidth, lLowWidth)){
								MessageBox.Show("Change minimum signal width failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
								timer1.Enabled = true;
								return;
							}
							m_lHigh[m_iCh] = lHighWidth;
							m_lLow[m_iCh] = lLowWidth;
						}else{
							configAddr = DiFilterLowWidthBase+m_iCh*2;
							// The width is split into low and high words: 70000 gives 4464 and 1.
							data[0] = (int)(lLowWidth % 65536);
							data[1] = (int)(lLowWidth / 65536);
							if (!adamCom.Modbus(m_iAddr).PresetMultiRegs(configAddr, data)){
								MessageBox.Show("Change minimum low signal width failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
								timer1.Enabled = true;
								return;
							}
							m_lLow[m_iCh] = lLowWidth;
							configAddr = DiFilterHighWidthBase+m_iCh*2;
							data[0] = (int)(lHighWidth % 65536);
							data[1] = (int)(lHighWidth / 65536);
							if (!adamCom.Modbus(m_iAddr).PresetMultiRegs(configAddr, data)){
								MessageBox.Show("Change minimum high signal width failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
								timer1.Enabled = true;
								return;
							}
							m_lHigh[m_iCh] = lHighWidth;
						}
					}else{//Adam6000
						// Same firmware rule as RefreshSetting: an ADAM-6055 or firmware 2.04 or
						// later uses UDP, otherwise Modbus.
						if (m_Adam6000Type == Adam6000Type.Adam6055){
							//FW version: ref07 (0xD8)
							bFwVerChk = true;
						}else{
							bFwVerChk = UtClass.ChkFwSup(ref adamUDP, 2.04f) == 1;
						}
						if (m_iType == 0){//DI						
							// The Ethernet commands take the whole arrays, so only this channel's
							// entries change, and the old values are kept to restore them if the
							// write fails.
							OldHighWidth = m_lHigh[m_iCh];
							OldLowWidth = m_lLow[m_iCh];
							m_lHigh[m_iCh] = lHighWidth;
							m_lLow[m_iCh] = lLowWidth;
							if (bFwVerChk){
								if (!adamUDP.DigitalInput().SetDigitalFilterMiniSignalWidth(m_lHigh, m_lLow)){
									m_lHigh[m_iCh] = OldHighWidth;
									m_lLow[m_iCh] = OldLowWidth;
									MessageBox.Show("Change minimum signal width failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
									timer1.Enabled = true;
									return;
								}
							}else{
								if (!adamModbus.DigitalInput().SetDigitalFilterMiniSignalWidth(m_lHigh, m_lLow)){
									m_lHigh[m_iCh] = OldHighWidth;
									m_lLow[m_iCh] = OldLowWidth;
									MessageBox.Show("Change minimum signal width failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
									timer1.Enabled = true;							
									return;
								}
							}
						}else{
							tempIdx = Counter.GetChannelStart(m_Adam6000Type);
							OldHighWidth = m_lHigh[tempIdx+m_iCh];
							OldLowWidth = m_lLow[tempIdx+m_iCh];
							m_lHigh[tempIdx+m_iCh] = lHighWidth;
							m_lLow[tempIdx+m_iCh] = lLowWidth;
							if (bFwVerChk){
								if (!adamUDP.Counter().SetDigitalFilterMiniSignalWidth(m_lHigh, m_lLow)){
									m_lHigh[tempIdx+m_iCh] = OldHighWidth;
									m_lLow[tempIdx+m_iCh] = OldLowWidth;
									MessageBox.Show("Change minimum signal width failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
									timer1.Enabled = true;
									return;
								}
							}else{
								if (!adamModbus.Counter().SetDigitalFilterMiniSignalWidth(m_lHigh, m_lLow)){
									m_lHigh[tempIdx+m_iCh] = OldHighWidth;
									m_lLow[tempIdx+m_iCh] = OldLowWidth;
									MessageBox.Show("Change minimum signal width failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
									timer1.Enabled = true;
									return;
								}
							}
						}
					}
				}
			}
			newMode = new byte();
			// The mode stays as the module reports it; only the three flags come from the form.
			DigitalInput.FormIOConfig(m_byMode, bRec, bDigFil, bInvert, out newMode);
			if (adamCom != null){
				oldMode = m_byConfig[m_iCh];
				m_byConfig[m_iCh] = newMode;
				if (!m_bModbus){
					if (!adamCom.DigitalInput(m_iAddr).SetIOConfig(m_byConfig)){
						m_byConfig[m_iCh] = oldMode;
						MessageBox.Show("Change setting failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
						timer1.Enabled = true;					
						return;
					}
				}else{
					configAddr = DICounterModeStatusBase+m_iCh;
					if (!adamCom.Modbus(m_iAddr).PresetSingleReg(configAddr, m_byConfig[m_iCh])){
						m_byConfig[m_iCh] = oldMode;
						MessageBox.Show("Change setting failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
						timer1.Enabled = true;					
						return;
					}
				}
			}else{//Adam6000
				if (m_Adam6000Type == Adam6000Type.Adam6055){
					//FW version: ref07 (0xD8)
					bFwVerChk = true;
				}else{
					bFwVerChk = UtClass.ChkFwSup(ref adamUDP, 2.04f) == 1;
				}
				if (m_iType == 0){//DI
					oldMode = m_byConfig[m_iCh];
					m_byConfig[m_iCh] = newMode;
					if (bFwVerChk){
						bFailed = !adamUDP.DigitalInput().SetIOConfig(m_byConfig);
					}else{
						bFailed = !adamModbus.DigitalInput().SetIOConfig(m_byConfig);
					}
					if (bFailed){
						m_byConfig[m_iCh] = oldMode;
						MessageBox.Show("Change setting failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
						timer1.Enabled = true;					
						return;
					}
				}else{
					tempIdx = Counter.GetChannelStart(m_Adam6000Type);
					oldMode = m_byConfig[tempIdx+m_iCh];
					m_byConfig[tempIdx+m_iCh] = newMode;
					if (bFwVerChk){
						bFailed = !adamUDP.Counter().SetIOConfig(m_byConfig);
					}else{
						bFailed = !adamModbus.Counter().SetIOConfig(m_byConfig);
					}
					if (bFailed){
						m_byConfig[tempIdx+m_iCh] = oldMode;
						MessageBox.Show("Change setting failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
						timer1.Enabled = true;					
						return;
					}
				}
			}
			// Reparses the byte that was sent so the cached mode and flags match the module.
			DigitalInput.ParseIOConfig(newMode, out m_byMode, out m_bRecordLast, out m_bDigitalFilter, out m_bInvert);
			MessageBox.Show("Change setting done!", "Information");
			timer1.Enabled = true;
		}

		/// <summary>
		/// Validates the startup text and passes this channel's index, the counter offset and the
		/// channel total to ApplyCntStartupValueSetting. It returns false on invalid input or when
		/// that call fails.
		/// </summary>
		private bool ApplyCntStartupSetting(bool ApplyToAll)
		{
			Int64 tempValue = 0;
			int  applyTotal;
			int cntStart;

			// For a counter, m_iDiTotal holds the counter count, so the apply-to-all range covers
			// only channels of the same type.
			applyTotal = m_iDiTotal;
			cntStart = 0;
			if (m_iType != 0 && Counter.GetChannelTotal(m_Adam6000Type) > 0)
				cntStart = Counter.GetChannelStart(m_Adam6000Type);

			bool isReloadToStartup = cbxReloadToStartUp.Checked;
			// Accepts any value that fits an unsigned 32-bit integer, matching the range in the
			// label.
			if (!UtClass.ConvertTextToUInt32(txbStartupValue.Text, ref tempValue))
			{
				MessageBox.Show("The Startup Value is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				return false;
			}
			// Counters index the module-wide startup arrays from Counter.GetChannelStart.
			int index = m_iCh + cntStart;
			if (!ApplyCntStartupValueSetting(adamUDP, ApplyToAll, m_iType, index, ref m_lStartupValue, ref m_bReloadToStartup,
				tempValue, isReloadToStartup, cntStart, applyTotal)) return false;
			return true;
		}

		/// <summary>
		/// Toggles counting by writing the opposite of the last state read, then reads back so the
		/// button label follows the module.
		/// </summary>
		private void btnCounterStart_Click(object sender, System.EventArgs e)
		{
			timer1.Enabled = false;
			int address, cntStart;
			if (adamCom != null){
				if (!m_bModbus){
					bool config;
					if (m_bStartCount){
						config = false;
					}else{
						config = true;
					}
					if (adamCom.Counter(m_iAddr).SetStatus(m_iCh, config)){
						RefreshCounterValue();
					}else{
						m_statusBarMain.Items[2].Text += "SetStatus() failed;";
					}
				}else{
					int value;
					if (m_bStartCount){
						value = 0;
					}else{
						value = 1;
					}
					// Serial Modbus: the start/stop coil steps four per channel from
					// CounterModeBase.
					address = CounterModeBase+(m_iCh*4);
					if (adamCom.Modbus(m_iAddr).ForceSingleCoil(address, value)){
						RefreshCounterValue();
					}else{
						m_statusBarMain.Items[2].Text += "ForceSingleCoil() failed;";
					}
				}
			}else{
				int value;
				if (m_bStartCount){
					value = 0;
				}else{
					value = 1;
				}
				if (m_iType == 0){
					if (m_NewAdam6000){
						address = m_iCh*4+m_iCounterSwStart;
					}else{
						// In the fixed layout the start/stop coil is CounterStartCoil + channel *
						// CounterCoilStep (an ADAM-6000's first of the four-coil block at 33 + channel * 4).
						address = CounterStartCoil+m_iCh*CounterCoilStep;
					}
				}else{
					cntStart = Counter.GetChannelStart(m_Adam6000Type);
					if (m_NewAdam6000){
						// Counter channels add Counter.GetChannelStart before stepping four coils
						// per channel.
						address = m_iCounterSwStart+(cntStart+m_iCh)*4;
					}else{
						address = CounterStartCoil+(cntStart+m_iCh)*CounterCoilStep;
					}
				}
				if (adamModbus.Modbus().ForceSingleCoil(address, value)){
					RefreshCounterValue();
				}else{
					m_statusBarMain.Items[2].Text += "ForceSingleCoil() failed;";
				}
			}
			timer1.Enabled = true;
		}

		/// <summary>
		/// Clears the channel's count and reads it back.
		/// </summary>
		private void btnCounterClear_Click(object sender, System.EventArgs e)
		{
			timer1.Enabled = false;
			int address, cntStart;
			if (adamCom != null){
				if (!m_bModbus){
					if (adamCom.Counter(m_iAddr).SetClear(m_iCh)){
						RefreshCounterValue();
					}else{
						m_statusBarMain.Items[2].Text += "SetClear() failed;";
					}
				}else{
					int value;
					value = 1;
					// Writes 1 to two adjacent coils, for ADAM-4150 channel 0 coils 34 and 35. The
					// && skips the second write when the first fails.
					address = CounterClearCounterBase+(m_iCh*4);
					if (adamCom.Modbus(m_iAddr).ForceSingleCoil(address, value) &&
						adamCom.Modbus(m_iAddr).ForceSingleCoil(address+1, value)){
						RefreshCounterValue();
					}else{
						m_statusBarMain.Items[2].Text += "ForceSingleCoil() failed;";
					}
				}
			}else{
				int value;
				value = 1;
				if (m_iType == 0){
					if (m_NewAdam6000){
						// The clear coil is the second coil of the channel's block in the XML map.
						address = m_iCh*4+m_iCounterSwStart+1;
					}else{
						address = CounterClearCoil+m_iCh*CounterCoilStep;
					}
				}else{
					cntStart = Counter.GetChannelStart(m_Adam6000Type);
					if (m_NewAdam6000){
						address = m_iCounterSwStart+(cntStart+m_iCh)*4+1;
					}else{
						address = CounterClearCoil+(cntStart+m_iCh)*CounterCoilStep;
					}
				}
				if (adamModbus.Modbus().ForceSingleCoil(address, value)){
					RefreshCounterValue();
				}else{
					m_statusBarMain.Items[2].Text += "ForceSingleCoil() failed;";
				}
			}
			timer1.Enabled = true;
		}

		/// <summary>
		/// Clears the latch by writing 0 to its coil, then refreshes through RefreshCounterValue.
		/// </summary>
		private void btnClearLatch_Click(object sender, System.EventArgs e)
		{
			timer1.Enabled = false;
			int address, cntStart;
			if (adamCom != null){
				if (!m_bModbus){
					if (adamCom.Alarm(m_iAddr).SetLatchClear(m_iCh)){
						RefreshCounterValue();
					}else{
						m_statusBarMain.Items[2].Text += "SetLatchClear() failed;";
					}
				}else{
					int value;
					value = 0;
					address = CounterLatchStatusBase+(m_iCh*4);
					if (adamCom.Modbus(m_iAddr).ForceSingleCoil(address, value)){
						RefreshCounterValue();
					}else{
						m_statusBarMain.Items[2].Text += "ForceSingleCoil() failed;";
					}
				}
			}else{
				int value;
				value = 0;
				if (m_iType == 0){
					if (m_NewAdam6000){
						address = m_iCh*4+m_iCounterSwStart+3;
					}else{
						// 32 + ch * 4 + 4 equals 36 + ch * 4, the coil RefreshLatchValue reads in
						// the fixed layout.
						address = 32+m_iCh*4+4;
					}
				}else{
					cntStart = Counter.GetChannelStart(m_Adam6000Type);
					address = 32+(cntStart+m_iCh)*4+4;
				}
				if (adamModbus.Modbus().ForceSingleCoil(address, value)){
					RefreshCounterValue();
				}else{
					m_statusBarMain.Items[2].Text += "ForceSingleCoil() failed;";
				}
			}
			timer1.Enabled = true;
		}

		/// <summary>
		/// Applies this channel's mode and flags, and its widths when the filter is on, to every
		/// channel of the same type. Every channel therefore gets this channel's mode code as well
		/// as the flags. Failures stop the handler in the same way as buttonApplyChange.
		/// </summary>
		private void btnApplyAll_Click(object sender, System.EventArgs e)
		{
			bool bInvert, bDigFil, bRec, bFailed, bFwVerChk = false;
			byte[] newConfig;
			byte i, newMode;
			long lHighWidth = 0, lLowWidth = 0;
			long[] oldHigh, oldLow;
			int cntStart;
			int[] newData;
			if (m_byConfig == null){
				MessageBox.Show("No configuration information!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				return;
			}

			timer1.Enabled = false;

			// Without a visible setting panel the current flags are reused unchanged.
			bInvert = m_bInvert;
			bRec = m_bRecordLast;
			bDigFil = m_bDigitalFilter;
			if (panelSetting.Visible){
				bInvert = cbxInvert.Checked;
				if (panelCntSetting.Visible){//counter								
					if (panelStartupMode.Visible)
					{
						bRec = (cboKeepLastValue.SelectedIndex == 0);
					}
					if (panelStartupValue.Visible)
					{
						if (ApplyCntStartupSetting(true) == false)
						{
							timer1.Enabled = true;
							return; 
						}
					}
					bDigFil = cbxFilter.Checked;
					if (bDigFil){						
						if (!UtClass.ConvertTextToUInt32(txtCntLow.Text, ref lLowWidth)){
							MessageBox.Show("The minimum low signal width is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
							timer1.Enabled = true;
							return;
						}
						if (!UtClass.ConvertTextToUInt32(txtCntHigh.Text, ref lHighWidth)){
							MessageBox.Show("The minimum high signal width is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
							timer1.Enabled = true;
							return;
						}
						if (adamCom != null){
							if (!m_bModbus){
								// ASCII writes channel by channel and stops at the first failure;
								// the channels written before it keep the new widths.
								for (i=0; i<m_iDiTotal; i++){
									if (!adamCom.DigitalInput(m_iAddr).SetDigitalFilterMiniSignalWidth(i, lHighWidth, lLowWidth)){
										MessageBox.Show("Change minimum signal width failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
										timer1.Enabled = true;
										return;
									}
									m_lHigh[i] = lHighWidth;
									m_lLow[i] = lLowWidth;
								}
							}else{
								// One write covers all channels: two registers per channel, with
								// the low word first.
								newData = new int[m_iDiTotal*2];
								int configAddr = DiFilterLowWidthBase;
								int lowWidthLo = (int)(lLowWidth % 65536);
								int lowWidthHi = (int)(lLowWidth / 65536);
								for (i=0; i<m_iDiTotal; i++){
									newData[i*2] = lowWidthLo;
									newData[i*2+1] = lowWidthHi;
								}
								if (!adamCom.Modbus(m_iAddr).PresetMultiRegs(configAddr, newData)){
									MessageBox.Show("Change minimum low signal width failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
									timer1.Enabled = true;
									return;
								}
								for	(i=0; i<m_iDiTotal; i++){
									m_lLow[i] = lLowWidth;
								}
								configAddr = DiFilterHighWidthBase;
								int highWidthLo = (int)(lHighWidth % 65536);
								int highWidthHi = (int)(lHighWidth / 65536);
								for (i=0; i<m_iDiTotal; i++){
									newData[i*2] = highWidthLo;
									newData[i*2+1] = highWidthHi;
								}
								if (!adamCom.Modbus(m_iAddr).PresetMultiRegs(configAddr, newData)){
									MessageBox.Show("Change minimum high signal width failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
									timer1.Enabled = true;
									return;
								}
								for	(i=0; i<m_iDiTotal; i++){
									m_lHigh[i] = lHighWidth;
								}
							}
						}else{//Adam6000
							if (m_Adam6000Type == Adam6000Type.Adam6055){
								//FW version: no function: ref07 (0xD8)
								bFwVerChk = true;
							}else{
								bFwVerChk = UtClass.ChkFwSup(ref adamUDP, 2.04f) == 1;
							}
							// Snapshots the old widths so a failed bulk write can restore every
							// slot.
							oldHigh = new long[m_iDiTotal];
							oldLow = new long[m_iDiTotal];
							if (m_iType == 0){//DI						
								for (i=0; i<m_iDiTotal; i++){
									oldHigh[i] = m_lHigh[i];
									oldLow[i] = m_lLow[i];
									m_lHigh[i] = lHighWidth;
									m_lLow[i] = lLowWidth;
								}
								if (bFwVerChk){
									bFailed = !adamUDP.DigitalInput().SetDigitalFilterMiniSignalWidth(m_lHigh, m_lLow);
								}else{
									bFailed = !adamModbus.DigitalInput().SetDigitalFilterMiniSignalWidth(m_lHigh, m_lLow);
								}
								if (bFailed){
									for (i=0; i<m_iDiTotal; i++){
										m_lHigh[i] = oldHigh[i];
										m_lLow[i] = oldLow[i];
									}
									MessageBox.Show("Change minimum signal width failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
									timer1.Enabled = true;								
									return;
								}
							}else{
								cntStart = Counter.GetChannelStart(m_Adam6000Type);
								// Counter slots start at Counter.GetChannelStart within the
								// module-wide arrays.
								for (i=0; i<m_iDiTotal; i++){
									oldHigh[i] = m_lHigh[cntStart+i];
									oldLow[i] = m_lLow[cntStart+i];
									m_lHigh[cntStart+i] = lHighWidth;
									m_lLow[cntStart+i] = lLowWidth;
								}
								if (bFwVerChk){
									bFailed = !adamUDP.Counter().SetDigitalFilterMiniSignalWidth(m_lHigh, m_lLow);
								}else{
									bFailed = !adamModbus.Counter().SetDigitalFilterMiniSignalWidth(m_lHigh, m_lLow);
								}
								if (bFailed){
									for (i=0; i<m_iDiTotal; i++){
										m_lHigh[cntStart+i] = oldHigh[i];
										m_lLow[cntStart+i] = oldLow[i];
									}
									MessageBox.Show("Change minimum signal width failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
									timer1.Enabled = true;							
									return;
								}
							}
						}
					}
				}
			}
			// On the non-Modbus paths, newConfig holds the old bytes for rollback.
			newConfig = new byte[m_iDiTotal];
			newMode = new byte();
			DigitalInput.FormIOConfig(m_byMode, bRec, bDigFil, bInvert, out newMode);
			if (adamCom != null){
				if (m_bModbus){
					// Writes one mode register per channel from the base in a single request, and
					// updates the cache only after it succeeds.
					int configAddr = DICounterModeStatusBase;
					newData = new int[m_iDiTotal];
					int modeToSet = newMode;
					for (i=0; i<m_iDiTotal; i++){
						newData[i] = modeToSet;
					}
					if (!adamCom.Modbus(m_iAddr).PresetMultiRegs(configAddr, newData)){
						MessageBox.Show("Change setting failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
						timer1.Enabled = true;
						return;
					}
					for (i=0; i<m_iDiTotal; i++){
						m_byConfig[i] = newMode;
					}
				}else{
					for (i=0; i<m_iDiTotal; i++){
						newConfig[i] = m_byConfig[i];
						m_byConfig[i] = newMode;
					}
					if (!adamCom.DigitalInput(m_iAddr).SetIOConfig(m_byConfig)){
						for (i=0; i<m_iDiTotal; i++){
							m_byConfig[i] = newConfig[i];
						}
						MessageBox.Show("Change setting failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
						timer1.Enabled = true;
						return;
					}
				}
			}else{//Adam6000
				if (m_Adam6000Type == Adam6000Type.Adam6055){
					//FW version: no function: ref07 (0xD8)
					bFwVerChk = true;
				}else{
					bFwVerChk = UtClass.ChkFwSup(ref adamUDP, 2.04f) == 1;
				}
				if (m_iType == 0){//DI
					for (i=0; i<m_iDiTotal; i++){
						newConfig[i] = m_byConfig[i];
						m_byConfig[i] = newMode;
					}
					if (bFwVerChk){
						bFailed = !adamUDP.DigitalInput().SetIOConfig(m_byConfig);
					}else{
						bFailed = !adamModbus.DigitalInput().SetIOConfig(m_byConfig);
					}
					if (bFailed){
						for	(i=0; i<m_iDiTotal; i++){
							m_byConfig[i] = newConfig[i];
						}
						MessageBox.Show("Change setting failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
						timer1.Enabled = true;					
						return;
					}
				}else{
					cntStart = Counter.GetChannelStart(m_Adam6000Type);
					for (i=0; i<m_iDiTotal; i++){
						newConfig[i] = m_byConfig[cntStart+i];
						m_byConfig[cntStart+i] = newMode;
					}
					if (bFwVerChk){
						bFailed = !adamUDP.Counter().SetIOConfig(m_byConfig);
					}else{
						bFailed = !adamModbus.Counter().SetIOConfig(m_byConfig);
					}
					if (bFailed){
						for	(i=0; i<m_iDiTotal; i++){
							m_byConfig[cntStart+i] = newConfig[i];
						}
						MessageBox.Show("Change setting failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
						timer1.Enabled = true;					
						return;
					}
				}
			}
			// Reparses the byte that was sent so the cached mode and flags match what every
			// channel now holds.
			DigitalInput.ParseIOConfig(newMode, out m_byMode, out m_bRecordLast, out m_bDigitalFilter, out m_bInvert);
			MessageBox.Show("Change setting done!", "Information");
			timer1.Enabled = true;
		}

		/// <summary>
		/// Enables both apply buttons only while the combo still shows the mode on the module, so
		/// settings are never sent for a mode that has not been applied. The startup combo also
		/// raises this handler.
		/// </summary>
		private void cbxDiMode_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			btnApplyAll.Enabled = ModeNotChanged();
			buttonApplyChange.Enabled = ModeNotChanged();
		}

		/// <summary>
		/// For a DI the combo index must equal the mode code. For a counter, item 0 must pair with
		/// mode 1 or item 1 with mode 4; any other pairing counts as changed.
		/// </summary>
		private bool ModeNotChanged()
		{
			if (m_iType == 0){//DI
				return (cbxDiMode.SelectedIndex == m_byMode);
			}else{//Counter
				if (m_byMode == 0x01 && (cbxDiMode.SelectedIndex ==0x00) ||
					m_byMode == 0x04 && (cbxDiMode.SelectedIndex ==0x01)){
					return true;
				}else{
					return false;
				}
			}
		}
	}
}
