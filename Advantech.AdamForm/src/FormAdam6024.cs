/*
 * Configures and polls an Adam6000-family module with analog inputs, analog outputs and digital
 * I/O. It uses two shared sockets: adamUDP for configuration calls (ranges, integration, enable
 * masks, startup and safety values, WDT, streaming, access control) and adamModbus for live
 * register and coil reads and writes. The constructors store the sockets and status bar and, for
 * the ADAM6024D type, resolve flexible Modbus base addresses; InitialConstructor then fills the
 * controls, turns on firmware-dependent features and allocates the per-channel caches. Load reads
 * the module's settings into those caches and starts timer1, whose Tick polls only the page on
 * screen. Handlers that talk to the module pause timer1 around their calls, and SaveConfig and
 * LoadConfig round-trip the cached settings through an XML DataSet in a fixed order.
 */
using System;//20221020
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using Advantech.Adam;
using Advantech.Graph;

namespace Advantech.AdamForm
{
    /// <summary>
    /// Summary description for FormAdam6024.
    /// </summary>
    public class FormAdam6024 : System.Windows.Forms.Form
    {
        private System.Windows.Forms.TabControl tabControlMain;
        private System.Windows.Forms.TabPage tabPageInput;
        private System.Windows.Forms.TabControl tabControlInput;
        private System.Windows.Forms.TabPage tabPageChannel;
        private System.Windows.Forms.Panel panelDO;
        private Advantech.Graph.AdamLight adamLightDI1;
        private Advantech.Graph.AdamLight adamLightDI0;
        private System.Windows.Forms.Button btnCh1;
        private System.Windows.Forms.Button btnCh0;
        private System.Windows.Forms.Button btnApplyCh;
        private System.Windows.Forms.TextBox txtCh5;
        private System.Windows.Forms.CheckBox chkboxCh5;
        private System.Windows.Forms.TextBox txtCh4;
        private System.Windows.Forms.CheckBox chkboxCh4;
        private System.Windows.Forms.TextBox txtCh3;
        private System.Windows.Forms.CheckBox chkboxCh3;
        private System.Windows.Forms.TextBox txtCh2;
        private System.Windows.Forms.CheckBox chkboxCh2;
        private System.Windows.Forms.TextBox txtCh1;
        private System.Windows.Forms.CheckBox chkboxCh1;
        private System.Windows.Forms.TextBox txtCh0;
        private System.Windows.Forms.CheckBox chkboxCh0;
        private System.Windows.Forms.TabPage tabPageModbus;
        private System.Windows.Forms.ListView listViewModbusAI;

        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnSpanCalib;
        private System.Windows.Forms.Button btnZeroCalib;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnApplyIntegration;
        private System.Windows.Forms.ComboBox cbxIntegration;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Button btnApplyAIConfig;
        private System.Windows.Forms.ComboBox cbxAIChannel;
        private System.Windows.Forms.ComboBox cbxInputRange;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TabPage tabPageOutput;
        private System.Windows.Forms.TabControl tabControlOutput;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.Panel panel6;
        private Advantech.Graph.AdamLight adamLightDO1;
        private Advantech.Graph.AdamLight adamLightDO0;
        private System.Windows.Forms.Button btnDOCh1;
        private System.Windows.Forms.Button btnDOCh0;
        private System.Windows.Forms.Panel panelOutput;
        private System.Windows.Forms.Button btnSetAsStartup;
        private System.Windows.Forms.Button btnApplyOutput;
        private System.Windows.Forms.TextBox txtOutputValue;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lblHigh;
        private System.Windows.Forms.Label lblLow;
        private System.Windows.Forms.TrackBar trackBar1;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Button btnTrimZero;
        private System.Windows.Forms.Button btnTrimSpan;
        private System.Windows.Forms.Button btnApplyAOConfig;
        private System.Windows.Forms.ComboBox cbxOutputRange;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cbxAOChannel;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtStartupValue;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtCurrentValue;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.ListView listViewModbusAO;
        private System.Windows.Forms.ColumnHeader columnHeaderLocation;
        private System.Windows.Forms.ColumnHeader columnHeaderType;
        private System.Windows.Forms.ColumnHeader columnHeaderValDec;
        private System.Windows.Forms.ColumnHeader columnHeaderValHex;
        private System.Windows.Forms.ColumnHeader columnHeaderDescription;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Timer timer1;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.StatusStrip m_statusBarMain;
        /// <summary>
        /// Socket for configuration calls through AnalogInput(), AnalogOutput(), DigitalOutput()
        /// and Configuration(). It is passed in by reference and also handed to
        /// m_userCtlAoDiSetting, so both share one connection.
        /// </summary>
        private AdamSocket adamUDP;
        /// <summary>
        /// Socket for Modbus register and coil traffic used by polling and by output writes. The
        /// save/load-only constructor sets it to null, and timer1_Tick only tries to reconnect it
        /// when it is not null.
        /// </summary>
        private AdamSocket adamModbus;
        /// <summary>
        /// Module type. It selects fixed or flexible Modbus addresses, range tables, labels and
        /// which firmware checks run.
        /// </summary>
        private Adam6000Type m_Adam6000Type;
        /// <summary>
        /// Timeout settings from the caller. Entry 3 is the polling period of timer1 and the trend
        /// window in milliseconds. Entry 2 is passed to UtClass.SetAdamInformationEx when network
        /// settings are written.
        /// </summary>
        private int[] m_iTimeout;
        /// <summary>
        /// Channel totals from the library for this module type. They size the cache arrays, the
        /// combo lists and the Modbus list rows, and they bound most per-channel loops.
        /// </summary>
        private int m_iAiTotal;
        private int m_iAoTotal;
        private int m_iDiTotal;
        private int m_iDoTotal;
        /// <summary>
        /// Consecutive failed polls. Any successful poll and each tab switch reset it, and
        /// timer1_Tick stops polling once it passes 5.
        /// </summary>
        private int m_iFailCount;
        /// <summary>
        /// Successful polls since load, shown on the status bar. timer1_Tick also calls GC.Collect
        /// whenever this count is a multiple of 50.
        /// </summary>
        private int m_iScanCount;
        /// <summary>
        /// Per-channel AI enable flags cached by RefreshAiChannelEnabled. They decide whether a
        /// reading is shown, whether the Modbus list shows a value or asterisks, and which channels
        /// LoadConfig re-applies a range to.
        /// </summary>
        private bool[] m_bChEnabled;
        /// <summary>
        /// Cached AI range codes, one per channel, refreshed by RefreshAiChannelRange. Every AI
        /// scaling, unit, format and calibration name is taken from these.
        /// </summary>
        private byte[] m_byAiRange;
        /// <summary>
        /// Cached AO range codes. All AO scaling, track-bar mapping, trim-button text and mapper
        /// limits come from here, so a channel's range must be read before its values are shown.
        /// </summary>
        private byte[] m_byAoRange;
        private Button btnWaveScan;
        private GroupBox groupBox1;
        private GroupBox gbxConfig;
        private Button btnSave;
        private Button btnLoad;
        /// <summary>
        /// The open trend window, or null. While it is non-null, RefreshAiChannelValue forwards
        /// every set of scaled AI values to it.
        /// </summary>
        private FormWaveScan frmWaveScan;

        /// <summary>
        /// Raw startup values per AO channel as last read by RefreshStartup. SaveConfig writes them
        /// unchanged to the AoStartup table.
        /// </summary>
        private int[] m_iStartup;
        /// <summary>
        /// Raw 16-bit safety values per AO channel as last read by RefreshSafety. They are filled
        /// only when the safety controls are visible.
        /// </summary>
        private int[] m_iSafety;
        // Stream events
        private int m_StreamInterval;
        /// <summary>
        /// Eight streaming target addresses cached by RefreshStreamEvent for SaveConfig.
        /// </summary>
        private string[] m_StreamIP;
        /// <summary>
        /// Eight streaming enable flags, filled together with m_StreamIP.
        /// </summary>
        private bool[] m_StreamMask;
        /// <summary>
        /// True once the streaming settings have been read successfully. SaveConfig reads them only
        /// while this is false, and LoadConfig clears it after writing new ones so the next save
        /// reads them back from the module.
        /// </summary>
        private bool m_bIsRefreshStreamEvent;
        // Security
        private bool[] m_SecurityState;
        /// <summary>
        /// Access-control mode per entry, cached by RefreshSecurity.
        /// </summary>
        private int[] m_SecurityMode;
        /// <summary>
        /// Eight access-control entries of six bytes each, allocated in InitialConstructor and
        /// filled by RefreshSecurity.
        /// </summary>
        private byte[][] m_SecurityIP;
        /// <summary>
        /// Same lazy-read flag as m_bIsRefreshStreamEvent, for access control.
        /// </summary>
        private bool m_bIsRefreshSecurity;
        /// <summary>
        /// The caller's device tree. ApplyNetwork rebuilds it when a loaded configuration changes
        /// the IP address. It is null for the constructor without a tree.
        /// </summary>
        private TreeView tcpTree;
        /// <summary>
        /// The caller's list of AdamInformation entries. m_iIndex selects this module's entry,
        /// which SaveConfig reads and ApplyNetwork updates.
        /// </summary>
        private ArrayList m_adamList;
        private int m_iIndex;
        /// <summary>
        /// True for a module on the local LAN. Only then does SaveConfig write, and LoadConfig
        /// apply, the Network table.
        /// </summary>
        private bool m_bIsLocalLanModule;
        /// <summary>
        /// Set by the save/load-only constructor. timer1_Tick then switches itself off on its first
        /// tick, and LoadConfig checks the password before writing access control.
        /// </summary>
        private bool m_bIsJustSaveLoad;
        /// <summary>
        /// Whether the password check has passed. It starts false only on the save/load-only page
        /// and becomes true after one successful check in LoadConfig.
        /// </summary>
        private bool m_bPwdPass;
        /// <summary>
        /// Form that LoadConfig repaints with Update() between steps. This is the page itself, or
        /// the caller's form in save/load-only mode.
        /// </summary>
        private Form m_UpdateForm;
        // For AO 16-bit
        private bool m_support16Bit;
        // For new flexible Modbus mapping
        private string m_szXmlContent;
        /// <summary>
        /// Base addresses read from the flexible map. For the ADAM6024 type they stay 0, and each
        /// method uses its own fixed addresses instead.
        /// </summary>
        private int m_iAiValueStart;
        private int m_iAoValueStart;
        private int m_iAoStatus;
        /// <summary>
        /// Base of the 16-bit AO value registers. It is looked up only when the firmware check
        /// enables 16-bit support.
        /// </summary>
        private int m_iAoValueStart16Bit;
        private int m_iAiStatus;
        private int m_iDiStart;
        private int m_iDoStart;
        private int m_iAoStartUpStart;
        /// <summary>
        /// Startup behaviour of an AO channel. InitialConstructor lists the Description texts in
        /// declaration order, so a combo index equals the enum value and also the 0/1 flag cached
        /// in m_bStartupMode.
        /// </summary>
        private enum StartupMode
        {
            [System.ComponentModel.Description("Load Startup Value")]
            LoadStartupValue = 0,
            [System.ComponentModel.Description("Keep Last Value")]
            KeepLastValue = 1
        };
        private Button btnApplyStartupMode;
        private ComboBox cbxStartupMode;
        private Label lblStartupMode;
        /// <summary>
        /// TLS server handed to the password check in LoadConfig.
        /// </summary>
        TlsServer m_tlsServer;
        /// <summary>
        /// Set when reading channel 0's keep-last-value flag succeeds. It gates the startup-mode
        /// panel, RefreshAoStartupMode calls, and the AoStartupMode table in save and load.
        /// </summary>
        private bool m_isSupportKeepLastValueEanbled;
        /// <summary>
        /// Cleared for ADAM6024D and set again only when the B11 firmware check passes. It gates
        /// the AI-to-AO mapper group and its refreshes.
        /// </summary>
        private bool m_isSupportAiToAoMapper;
        private Panel panelStartupMode;
        private Button btnApplyAiAoMapper;
        private Label label9;
        private TabControl tabControlAoMode;
        private TabPage tabPageNormal;
        private TabPage tabPageMapper;
        private Button btnApplyMapperBoundry;
        private TextBox txbMapperAoMin;
        private TextBox txbMapperAoMax;
        private TextBox txbMapperAiMin;
        private TextBox txbMapperAiMax;
        private Label label13;
        private Label label10;
        private Label label11;
        private Label label12;
        private ComboBox cbxMapperAiCh;
        private CheckBox chbxAiAoMapper;
        private GroupBox gbxAoMode;
        private Button btnApplyWDT;
        private CheckBox cbxWDT1;
        private CheckBox cbxWDT0;
        /// <summary>
        /// Startup mode per AO channel as 0 (load startup value) or 1 (keep last value), cached by
        /// RefreshAoStartupMode and saved by SaveConfig.
        /// </summary>
        private byte[] m_bStartupMode;
        /// <summary>
        /// Eight-entry copy of the WDT mask, filled by RefreshWDT when the read returns exactly
        /// eight entries.
        /// </summary>
        private bool[] m_bWDT;
        private TextBox txbSafetyValue;
        private Label lblSafetyValue;
        private Button btnSetAsSafety;
        private Label labelDiEventStatus;
        /// <summary>
        /// DI settings control. It is placed in its own tab only when the B11 firmware check
        /// passes, and timer1_Tick polls it through RefreshDiModbusValue when that tab is selected.
        /// </summary>
        private UserCtl_AODISetting m_userCtlAoDiSetting;

        /// <summary>
        /// Builds the full interactive page for a module found on the local LAN. It keeps the tree
        /// and device list, marks the password as passed, and for ADAM6024D resolves the flexible
        /// Modbus bases before InitialConstructor builds the address lists from them.
        /// </summary>
        public FormAdam6024(
            ref System.Windows.Forms.StatusStrip statusBarMain,
            ref TreeView tree,
            int i_iIndex,
            ref ArrayList adamList,
            ref AdamSocket adamUDP,
            ref AdamSocket adamModbus,
            Adam6000Type i_Adam6000Type,
            int[] i_iTimeout,
            string i_szXmlContent,
            TlsServer tlsServer)
        {
            // The wait cursor stays on until FormAdam6024_Load finishes its first reads and resets
            // it.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            m_statusBarMain = statusBarMain;
            this.adamUDP = adamUDP;
            this.adamModbus = adamModbus;
            m_Adam6000Type = i_Adam6000Type;
            m_iTimeout = i_iTimeout;
            m_tlsServer = tlsServer;

            // for Firmware update
            tcpTree = tree;
            m_iIndex = i_iIndex;
            m_adamList = adamList;
            // Local LAN and already-passed password: saving and loading include the Network table,
            // and access control is written without a prompt.
            m_bIsLocalLanModule = true;
            m_bIsJustSaveLoad = false;
            m_bPwdPass = true;
            m_UpdateForm = this;

            // AO mode 
            this.tabControlAoMode.Region = new Region(new RectangleF(this.tabPageNormal.Left, this.tabPageNormal.Top,
                this.tabPageNormal.Width, this.tabPageNormal.Height));

            // Only ADAM6024D reads the XML map. The base is the register number that the AI, AO
            // and DI/DO methods add a channel index to.
            if (this.m_Adam6000Type == Adam6000Type.ADAM6024D)
            {
                m_szXmlContent = i_szXmlContent;
                // For new flexible Modbus mapping
                UtClass.GetFlexibleModbusAddressInfo(m_szXmlContent, "ref4x", "AI value", FlexibleModbusAddr_QueryType.Base, out m_iAiValueStart);
                UtClass.GetFlexibleModbusAddressInfo(m_szXmlContent, "ref4x", "AI status", FlexibleModbusAddr_QueryType.Base, out m_iAiStatus);

                UtClass.GetFlexibleModbusAddressInfo(m_szXmlContent, "ref4x", "AO value", FlexibleModbusAddr_QueryType.Base, out m_iAoValueStart);
                UtClass.GetFlexibleModbusAddressInfo(m_szXmlContent, "ref4x", "AO startup value", FlexibleModbusAddr_QueryType.Base, out m_iAoStartUpStart);
                UtClass.GetFlexibleModbusAddressInfo(m_szXmlContent, "ref4x", "AO status", FlexibleModbusAddr_QueryType.Base, out m_iAoStatus);

                // DI and DO bases come from the coil (ref0x) section of the map, unlike the
                // register bases above, which come from ref4x.
                UtClass.GetFlexibleModbusAddressInfo(m_szXmlContent, "ref0x", "DI status", FlexibleModbusAddr_QueryType.Base, out m_iDiStart);
                UtClass.GetFlexibleModbusAddressInfo(m_szXmlContent, "ref0x", "DO status", FlexibleModbusAddr_QueryType.Base, out m_iDoStart);

                // Replaces the looked-up AO status base with the fixed address 101.
                // RefreshAoChannelValue reads the per-channel status pairs from this address.
                m_iAoStatus = 101;
            }

            // The DI control receives the DI base resolved above, the same sockets and status bar,
            // and timer1, so it shares the polling timer with this page.
            m_userCtlAoDiSetting = new UserCtl_AODISetting(this.m_Adam6000Type, m_iDiStart, ref this.m_statusBarMain,
                ref adamUDP, ref adamModbus, this.timer1);
            // Must run after the addresses and m_userCtlAoDiSetting exist, because it builds the
            // Modbus list rows from the bases and may put the DI control into a new tab.
            InitialConstructor();
        }

        /// <summary>
        /// Builds a save/load-only page: no Modbus socket, m_bIsJustSaveLoad set and the password
        /// not yet checked. It also reads the AI and AO ranges, integration and channel enables
        /// itself, filling the caches that SaveConfig writes out.
        /// </summary>
        public FormAdam6024(
            ref System.Windows.Forms.StatusStrip statusBarMain,
            ref TreeView tree,
            int i_iIndex,
            ref ArrayList adamList,
            ref AdamSocket adamUDP,
            Adam6000Type i_Adam6000Type,
            int[] i_iTimeout,
            Form i_UpdateForm,
            TlsServer tlsServer
            )
        {

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            m_statusBarMain = statusBarMain;
            this.adamUDP = adamUDP;
            // With no Modbus socket, none of the Modbus polling methods can be used here.
            // timer1_Tick returns before reaching them because m_bIsJustSaveLoad is set.
            this.adamModbus = null;
            m_Adam6000Type = i_Adam6000Type;
            m_iTimeout = i_iTimeout;
            m_tlsServer = tlsServer;

            // for Firmware update
            tcpTree = tree;
            m_iIndex = i_iIndex;
            m_adamList = adamList;
            m_bIsLocalLanModule = true;
            m_bIsJustSaveLoad = true;
            m_bPwdPass = false;
            // LoadConfig repaints the caller's form instead of this page.
            m_UpdateForm = i_UpdateForm;

            m_userCtlAoDiSetting = new UserCtl_AODISetting(this.m_Adam6000Type, m_iDiStart, ref this.m_statusBarMain,
                ref adamUDP, ref this.adamModbus, this.timer1);
            InitialConstructor();

            // Setting -1 before 0 makes the second assignment raise SelectedIndexChanged. That
            // handler refreshes channel 0 with its combo update and turns timer1 on. Channels 5 to
            // 1 are cached silently in between.
            cbxAIChannel.SelectedIndex = -1;
            RefreshAiChannelRange(5, false);
            RefreshAiChannelRange(4, false);
            RefreshAiChannelRange(3, false);
            RefreshAiChannelRange(2, false);
            RefreshAiChannelRange(1, false);
            cbxAIChannel.SelectedIndex = 0;

            // Both AO ranges are cached without touching cbxOutputRange. The AO channel combo is
            // left unselected on this page.
            RefreshAoChannelRange(1, false);
            RefreshAoChannelRange(0, false);

            RefreshIntegration();

            RefreshAiChannelEnabled();

            m_iFailCount = 0;
            m_iScanCount = 0;
            // The interval is set even though the first tick switches the timer off in this mode.
            timer1.Interval = m_iTimeout[3];

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Builds an interactive page for a module that is not on the local LAN. There is no tree
        /// or device list, so SaveConfig and LoadConfig skip the Network table. The password counts
        /// as passed, so m_adamList is never indexed on the load path.
        /// </summary>
        public FormAdam6024(
            ref System.Windows.Forms.StatusStrip statusBarMain,
            ref AdamSocket adamUDP,
            ref AdamSocket adamModbus,
            Adam6000Type i_Adam6000Type,
            int[] i_iTimeout,
            TlsServer tlsServer)
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            m_statusBarMain = statusBarMain;
            this.adamUDP = adamUDP;
            this.adamModbus = adamModbus;
            m_Adam6000Type = i_Adam6000Type;
            m_iTimeout = i_iTimeout;
            m_tlsServer = tlsServer;

            // for Firmware update
            tcpTree = null;
            m_iIndex = 0;
            m_adamList = null;
            m_bIsLocalLanModule = false;
            m_bIsJustSaveLoad = false;
            m_bPwdPass = true;
            m_UpdateForm = this;

            m_userCtlAoDiSetting = new UserCtl_AODISetting(this.m_Adam6000Type, m_iDiStart, ref this.m_statusBarMain,
                ref adamUDP, ref adamModbus, this.timer1);
            InitialConstructor();
        }
        /// <summary>
        /// panel2 holds the AI zero/span calibration buttons and panel5 the AO trim buttons. Both
        /// start disabled in InitializeComponent and change only through this method.
        /// </summary>
        public void EnableCalibration(bool bEnable)
        {
            this.panel2.Enabled = bEnable;
            this.panel5.Enabled = bEnable;
        }
        /// <summary>
        /// Fills the range combos, title and status bar, enables firmware-dependent features,
        /// builds the Modbus list rows and channel combos, probes optional AO features and
        /// allocates every cache array. Arrays are sized from the library's channel totals, so all
        /// later per-channel indexing depends on these sizes.
        /// </summary>
        private void InitialConstructor()
        {
            // The event label starts empty. It becomes visible only when the B12 firmware check
            // passes.
            labelDiEventStatus.Text = ""; //shown event info

            int i;
            int iTotal;

            // Add Input Range
            iTotal = AnalogInput.GetRangeTotal(m_Adam6000Type);
            // Combo item i is the library's range index i. This is why GetRangeIndex and
            // GetRangeCode can convert between the combo selection and the device code.
            for (i = 0; i < iTotal; i++)
            {
                byte byRangeCode = AnalogInput.GetRangeCode(m_Adam6000Type, i);
                string szRange = AnalogInput.GetRangeName(m_Adam6000Type, byRangeCode);
                this.cbxInputRange.Items.Add(szRange);
            }

            // Add Output Range
            iTotal = AnalogOutput.GetRangeTotal(m_Adam6000Type);
            // Same index-to-code pairing for the output range combo.
            for (i = 0; i < iTotal; i++)
            {
                byte byRangeCode = AnalogOutput.GetRangeCode(m_Adam6000Type, i);
                string szRange = AnalogOutput.GetRangeName(m_Adam6000Type, byRangeCode);
                this.cbxOutputRange.Items.Add(szRange);
            }

            // ADAM6024 keeps only the two 10SPS items set in InitializeComponent. The other branch
            // appends more integration choices and runs the firmware checks.
            if (m_Adam6000Type == Adam6000Type.ADAM6024)
            {
                this.lblTitle.Text = "ADAM-6024 (MODBUS)";
                m_statusBarMain.Items[0].Text = "ADAM-6024:";
            }
            else
            {
                this.lblTitle.Text = "ADAM-6024-D (MODBUS)";
                m_statusBarMain.Items[0].Text = "ADAM-6024-D:";
                cbxIntegration.Items.AddRange(new object[] { "10SPS (50/60Hz rejection)", "100SPS" });
                m_support16Bit = false;
                m_isSupportAiToAoMapper = false;
                // A return value of 1 from the B11 check unlocks several features: WDT checkboxes,
                // a 250SPS item, a DI tab holding m_userCtlAoDiSetting, the safety-value controls,
                // 16-bit AO values and the AI-to-AO mapper. The DI panel on the AI page is hidden
                // because DI moves to its own tab.
                if (UtClass.ChkFwDetailVersionSupport(ref this.adamUDP, "6.04 B11") == 1)
                {
                    this.cbxWDT0.Visible = true;
                    this.cbxWDT1.Visible = true;
                    this.btnApplyWDT.Visible = true;
                    // Dual Input
                    cbxIntegration.Items.Add("250SPS");

                    System.Windows.Forms.TabPage tabPageDI = new TabPage();
                    tabPageDI.Text = "DI";
                    tabPageDI.Name = "tabPageDI";
                    tabPageDI.Controls.Add(m_userCtlAoDiSetting);
                    this.m_userCtlAoDiSetting.Dock = DockStyle.Fill;
                    // This third main tab is what FormAdam6024_Load detects with Controls.Count >
                    // 2 before initialising the DI control.
                    tabControlMain.TabPages.Add(tabPageDI);

                    // The tabs are renamed only on this firmware, where DI and DO settings are
                    // split across the pages differently.
                    this.tabPageInput.Text = "AI";
                    this.tabPageOutput.Text = "AO/DO";

                    this.panelDO.Visible = false;

                    this.lblSafetyValue.Visible = true;
                    this.txbSafetyValue.Visible = true;
                    this.btnSetAsSafety.Visible = true;

                    this.m_support16Bit = true;
                    // With maximum 65535, every track-bar mapping produces 16-bit raw values;
                    // TickFrequency only spaces the marks. Example: 20 mA on 0–20 mA maps to
                    // position 65535.
                    this.trackBar1.Maximum = 65535;
                    this.trackBar1.TickFrequency = 2048;

                    // For new flexible Modbus mapping
                    UtClass.GetFlexibleModbusAddressInfo(m_szXmlContent, "ref4x", "AO value 16bits", FlexibleModbusAddr_QueryType.Base, out m_iAoValueStart16Bit);

                    this.m_isSupportAiToAoMapper = true;
                }
                // The B12 check only reveals labelDiEventStatus. Its visibility then decides
                // whether RefreshAoChannelValue also reads the AO status registers.
                if (UtClass.ChkFwDetailVersionSupport(ref this.adamUDP, "6.04 B12") == 1)
                {
                    labelDiEventStatus.Visible = true;
                }
            }

            // The totals come from the library for this type. The fixed text boxes, lamps and
            // checkboxes below assume six AI, two AO, and two DI and two DO channels.
            m_iAiTotal = AnalogInput.GetChannelTotal(m_Adam6000Type);
            m_iDiTotal = DigitalInput.GetChannelTotal(m_Adam6000Type);
            m_iAoTotal = AnalogOutput.GetChannelTotal(m_Adam6000Type);
            m_iDoTotal = DigitalOutput.GetChannelTotal(m_Adam6000Type);

            // I. Init AI section
            int iValue;
            // List rows show Modbus 4xxxx references. The counter starts one below the first
            // address and is incremented before each row. For ADAM6024, rows read 40001, 40002 and
            // so on. For ADAM6024D with m_iAiValueStart 5, the counter starts at 40004 and the
            // first row is 40005.
            if (Adam6000Type.ADAM6024 == m_Adam6000Type)
            {
                iValue = 40000;
            }
            else
            {
                iValue = 40000 + m_iAiValueStart - 1;
            }
            // AI-Modbus
            ListViewItem item;
            i = 0;
            for (; i < m_iAiTotal; i++)
            {
                // The AI channel combo gets one entry per channel here, so index i always means
                // channel i.
                cbxAIChannel.Items.Add(i.ToString());
                iValue++;
                item = listViewModbusAI.Items.Add(iValue.ToString());
                item.SubItems.Add("Word");
                item.SubItems.Add("*****");
                item.SubItems.Add("****");
                item.SubItems.Add("----");
            }

            // II. Init AO section
            // AO-Modbus
            if (Adam6000Type.ADAM6024 == m_Adam6000Type)
            {
                // With the same counter rule, ADAM6024 AO rows begin at 40011. ADAM6024D rows
                // begin at 40000 plus m_iAoValueStart.
                iValue = 40010;
            }
            else
            {
                iValue = 40000 + m_iAoValueStart - 1;
            }
            i = 0;
            for (; i < m_iAoTotal; i++)
            {
                cbxAOChannel.Items.Add(i.ToString());
                iValue++;
                item = listViewModbusAO.Items.Add(iValue.ToString());
                item.SubItems.Add("Word");
                item.SubItems.Add("*****");
                item.SubItems.Add("****");
                item.SubItems.Add("----");
            }
            // 16-bit firmware adds a second block of rows after the regular ones.
            // RefreshModbusAoValue writes that block at index i + m_iAoTotal, so regular rows must
            // stay first.
            if (this.m_support16Bit)
            {
                iValue = 40000 + m_iAoValueStart16Bit - 1;
                i = 0;
                for (; i < m_iAoTotal; i++)
                {
                    iValue++;
                    item = listViewModbusAO.Items.Add(iValue.ToString());
                    item.SubItems.Add("Word");
                    item.SubItems.Add("*****");
                    item.SubItems.Add("****");
                    item.SubItems.Add("----");
                }
            }

            // Each StartupMode value is listed by its Description attribute, or by its name if it
            // has none. Enum order becomes combo order.
            foreach (StartupMode name in (StartupMode[])Enum.GetValues(typeof(StartupMode)))
            {
                var attributes =
                    (DescriptionAttribute[])name.GetType().GetField(name.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
                string description = attributes.Length > 0 ? attributes[0].Description : name.ToString();
                this.cbxStartupMode.Items.Add(description);
            }
            bool enabled = false;
            // Reading channel 0's keep-last flag is used as a feature probe. Success shows the
            // startup-mode panel and enables the related refreshes and save/load tables. Failure
            // hides the panel.
            if (this.adamUDP.AnalogOutput().GetChannelKeepLastValueEnabled(0, ref enabled))
            {
                this.m_isSupportKeepLastValueEanbled = this.panelStartupMode.Visible = true;
            }
            else
            {
                this.m_isSupportKeepLastValueEanbled = this.panelStartupMode.Visible = false;
            }

            // The mapper group appears only when the firmware check set the flag. Its AI channel
            // combo lists every AI channel and starts at channel 0.
            if (m_isSupportAiToAoMapper)
            {
                m_isSupportAiToAoMapper = this.gbxAoMode.Visible = true;
                cbxMapperAiCh.Items.Clear();
                for (i = 0; i < m_iAiTotal; i++)
                {
                    cbxMapperAiCh.Items.Add(i.ToString());
                }
                cbxMapperAiCh.SelectedIndex = 0;
            }

            // All per-channel caches are allocated here, after the totals are known and before
            // Load reads values into them.
            m_bChEnabled = new bool[m_iAiTotal];
            m_byAiRange = new byte[m_iAiTotal];
            m_byAoRange = new byte[m_iAoTotal];
            m_iStartup = new int[m_iAoTotal];
            m_iSafety = new int[m_iAoTotal];
            m_bStartupMode = new byte[m_iAoTotal];

            // for Stream events
            m_bWDT = new bool[8];
            // Default streaming interval. RefreshStreamEvent replaces it when the module answers.
            m_StreamInterval = 50;
            m_StreamIP = new string[8];
            m_StreamMask = new bool[8];
            m_bIsRefreshStreamEvent = false;

            // for Security
            m_SecurityIP = new byte[8][];
            for (i = 0; i < m_SecurityIP.Length; i++)
            {
                // Each access-control entry holds six bytes. RefreshSecurity copies the module's
                // bytes into it.
                m_SecurityIP[i] = new byte[6];
            }
            m_SecurityState = new bool[8];
            m_SecurityMode = new int[8];
            m_bIsRefreshSecurity = false;
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // timer1 was created inside components, so disposing the container also disposes the
            // timer. base.Dispose releases the controls.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAdam6024));
            this.tabControlMain = new System.Windows.Forms.TabControl();
            this.tabPageInput = new System.Windows.Forms.TabPage();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnSpanCalib = new System.Windows.Forms.Button();
            this.btnZeroCalib = new System.Windows.Forms.Button();
            this.gbxConfig = new System.Windows.Forms.GroupBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnLoad = new System.Windows.Forms.Button();
            this.tabControlInput = new System.Windows.Forms.TabControl();
            this.tabPageChannel = new System.Windows.Forms.TabPage();
            this.btnWaveScan = new System.Windows.Forms.Button();
            this.panelDO = new System.Windows.Forms.Panel();
            this.adamLightDI1 = new Advantech.Graph.AdamLight();
            this.adamLightDI0 = new Advantech.Graph.AdamLight();
            this.btnCh1 = new System.Windows.Forms.Button();
            this.btnCh0 = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkboxCh0 = new System.Windows.Forms.CheckBox();
            this.txtCh4 = new System.Windows.Forms.TextBox();
            this.chkboxCh4 = new System.Windows.Forms.CheckBox();
            this.txtCh3 = new System.Windows.Forms.TextBox();
            this.chkboxCh5 = new System.Windows.Forms.CheckBox();
            this.chkboxCh3 = new System.Windows.Forms.CheckBox();
            this.txtCh2 = new System.Windows.Forms.TextBox();
            this.chkboxCh2 = new System.Windows.Forms.CheckBox();
            this.txtCh1 = new System.Windows.Forms.TextBox();
            this.chkboxCh1 = new System.Windows.Forms.CheckBox();
            this.btnApplyCh = new System.Windows.Forms.Button();
            this.txtCh5 = new System.Windows.Forms.TextBox();
            this.txtCh0 = new System.Windows.Forms.TextBox();
            this.tabPageModbus = new System.Windows.Forms.TabPage();
            this.listViewModbusAI = new System.Windows.Forms.ListView();
            this.columnHeaderLocation = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderType = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderValDec = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderValHex = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderDescription = new System.Windows.Forms.ColumnHeader();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnApplyIntegration = new System.Windows.Forms.Button();
            this.cbxIntegration = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.btnApplyAIConfig = new System.Windows.Forms.Button();
            this.cbxAIChannel = new System.Windows.Forms.ComboBox();
            this.cbxInputRange = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tabPageOutput = new System.Windows.Forms.TabPage();
            this.tabControlOutput = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.gbxAoMode = new System.Windows.Forms.GroupBox();
            this.cbxMapperAiCh = new System.Windows.Forms.ComboBox();
            this.btnApplyAiAoMapper = new System.Windows.Forms.Button();
            this.chbxAiAoMapper = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.tabControlAoMode = new System.Windows.Forms.TabControl();
            this.tabPageNormal = new System.Windows.Forms.TabPage();
            this.panelOutput = new System.Windows.Forms.Panel();
            this.btnSetAsSafety = new System.Windows.Forms.Button();
            this.btnSetAsStartup = new System.Windows.Forms.Button();
            this.btnApplyOutput = new System.Windows.Forms.Button();
            this.txtOutputValue = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.lblHigh = new System.Windows.Forms.Label();
            this.lblLow = new System.Windows.Forms.Label();
            this.trackBar1 = new System.Windows.Forms.TrackBar();
            this.tabPageMapper = new System.Windows.Forms.TabPage();
            this.btnApplyMapperBoundry = new System.Windows.Forms.Button();
            this.txbMapperAoMin = new System.Windows.Forms.TextBox();
            this.txbMapperAoMax = new System.Windows.Forms.TextBox();
            this.txbMapperAiMin = new System.Windows.Forms.TextBox();
            this.txbMapperAiMax = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.txbSafetyValue = new System.Windows.Forms.TextBox();
            this.lblSafetyValue = new System.Windows.Forms.Label();
            this.panelStartupMode = new System.Windows.Forms.Panel();
            this.btnApplyStartupMode = new System.Windows.Forms.Button();
            this.lblStartupMode = new System.Windows.Forms.Label();
            this.cbxStartupMode = new System.Windows.Forms.ComboBox();
            this.panel6 = new System.Windows.Forms.Panel();
            this.btnApplyWDT = new System.Windows.Forms.Button();
            this.cbxWDT1 = new System.Windows.Forms.CheckBox();
            this.cbxWDT0 = new System.Windows.Forms.CheckBox();
            this.adamLightDO1 = new Advantech.Graph.AdamLight();
            this.adamLightDO0 = new Advantech.Graph.AdamLight();
            this.btnDOCh1 = new System.Windows.Forms.Button();
            this.btnDOCh0 = new System.Windows.Forms.Button();
            this.panel5 = new System.Windows.Forms.Panel();
            this.btnTrimZero = new System.Windows.Forms.Button();
            this.btnTrimSpan = new System.Windows.Forms.Button();
            this.btnApplyAOConfig = new System.Windows.Forms.Button();
            this.cbxOutputRange = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cbxAOChannel = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtStartupValue = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtCurrentValue = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.listViewModbusAO = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.lblTitle = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.labelDiEventStatus = new System.Windows.Forms.Label();
            this.tabControlMain.SuspendLayout();
            this.tabPageInput.SuspendLayout();
            this.panel2.SuspendLayout();
            this.gbxConfig.SuspendLayout();
            this.tabControlInput.SuspendLayout();
            this.tabPageChannel.SuspendLayout();
            this.panelDO.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabPageModbus.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.tabPageOutput.SuspendLayout();
            this.tabControlOutput.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.gbxAoMode.SuspendLayout();
            this.tabControlAoMode.SuspendLayout();
            this.tabPageNormal.SuspendLayout();
            this.panelOutput.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
            this.tabPageMapper.SuspendLayout();
            this.panelStartupMode.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel5.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControlMain
            // 
            this.tabControlMain.Controls.Add(this.tabPageInput);
            this.tabControlMain.Controls.Add(this.tabPageOutput);
            this.tabControlMain.Location = new System.Drawing.Point(8, 32);
            this.tabControlMain.Name = "tabControlMain";
            this.tabControlMain.SelectedIndex = 0;
            this.tabControlMain.Size = new System.Drawing.Size(658, 461);
            this.tabControlMain.TabIndex = 0;
            this.tabControlMain.SelectedIndexChanged += new System.EventHandler(this.tabControlMain_SelectedIndexChanged);
            // 
            // tabPageInput
            // 
            this.tabPageInput.Controls.Add(this.panel2);
            this.tabPageInput.Controls.Add(this.gbxConfig);
            this.tabPageInput.Controls.Add(this.tabControlInput);
            this.tabPageInput.Controls.Add(this.panel1);
            this.tabPageInput.Controls.Add(this.panel3);
            this.tabPageInput.Location = new System.Drawing.Point(4, 23);
            this.tabPageInput.Name = "tabPageInput";
            this.tabPageInput.Size = new System.Drawing.Size(650, 434);
            this.tabPageInput.TabIndex = 0;
            this.tabPageInput.Text = "Input";
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.SkyBlue;
            this.panel2.Controls.Add(this.btnSpanCalib);
            this.panel2.Controls.Add(this.btnZeroCalib);
            this.panel2.Enabled = false;
            this.panel2.Location = new System.Drawing.Point(356, 8);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(180, 144);
            this.panel2.TabIndex = 1;
            // 
            // btnSpanCalib
            // 
            this.btnSpanCalib.BackColor = System.Drawing.SystemColors.Control;
            this.btnSpanCalib.Location = new System.Drawing.Point(8, 46);
            this.btnSpanCalib.Name = "btnSpanCalib";
            this.btnSpanCalib.Size = new System.Drawing.Size(162, 32);
            this.btnSpanCalib.TabIndex = 9;
            this.btnSpanCalib.Text = "Span calibration";
            this.btnSpanCalib.UseVisualStyleBackColor = false;
            this.btnSpanCalib.Click += new System.EventHandler(this.btnSpanCalib_Click);
            // 
            // btnZeroCalib
            // 
            this.btnZeroCalib.BackColor = System.Drawing.SystemColors.Control;
            this.btnZeroCalib.Location = new System.Drawing.Point(8, 7);
            this.btnZeroCalib.Name = "btnZeroCalib";
            this.btnZeroCalib.Size = new System.Drawing.Size(162, 32);
            this.btnZeroCalib.TabIndex = 8;
            this.btnZeroCalib.Text = "Zero calibration";
            this.btnZeroCalib.UseVisualStyleBackColor = false;
            this.btnZeroCalib.Click += new System.EventHandler(this.btnZeroCalib_Click);
            // 
            // gbxConfig
            // 
            this.gbxConfig.Controls.Add(this.btnSave);
            this.gbxConfig.Controls.Add(this.btnLoad);
            this.gbxConfig.Location = new System.Drawing.Point(356, 7);
            this.gbxConfig.Name = "gbxConfig";
            this.gbxConfig.Size = new System.Drawing.Size(180, 56);
            this.gbxConfig.TabIndex = 4;
            this.gbxConfig.TabStop = false;
            this.gbxConfig.Text = "Save/Load Configuration";
            this.gbxConfig.Visible = false;
            // 
            // btnSave
            // 
            this.btnSave.BackColor = System.Drawing.SystemColors.Control;
            this.btnSave.Location = new System.Drawing.Point(10, 19);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(72, 24);
            this.btnSave.TabIndex = 6;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnLoad
            // 
            this.btnLoad.BackColor = System.Drawing.SystemColors.Control;
            this.btnLoad.Location = new System.Drawing.Point(98, 19);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(72, 24);
            this.btnLoad.TabIndex = 7;
            this.btnLoad.Text = "Load";
            this.btnLoad.UseVisualStyleBackColor = false;
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // tabControlInput
            // 
            this.tabControlInput.Controls.Add(this.tabPageChannel);
            this.tabControlInput.Controls.Add(this.tabPageModbus);
            this.tabControlInput.Location = new System.Drawing.Point(8, 160);
            this.tabControlInput.Name = "tabControlInput";
            this.tabControlInput.SelectedIndex = 0;
            this.tabControlInput.Size = new System.Drawing.Size(528, 192);
            this.tabControlInput.TabIndex = 10;
            this.tabControlInput.SelectedIndexChanged += new System.EventHandler(this.cbxAIChannel_SelectedIndexChanged);
            // 
            // tabPageChannel
            // 
            this.tabPageChannel.Controls.Add(this.btnWaveScan);
            this.tabPageChannel.Controls.Add(this.panelDO);
            this.tabPageChannel.Controls.Add(this.groupBox1);
            this.tabPageChannel.Location = new System.Drawing.Point(4, 23);
            this.tabPageChannel.Name = "tabPageChannel";
            this.tabPageChannel.Size = new System.Drawing.Size(520, 165);
            this.tabPageChannel.TabIndex = 0;
            this.tabPageChannel.Text = "Channel setting";
            // 
            // btnWaveScan
            // 
            this.btnWaveScan.Location = new System.Drawing.Point(400, 16);
            this.btnWaveScan.Name = "btnWaveScan";
            this.btnWaveScan.Size = new System.Drawing.Size(112, 32);
            this.btnWaveScan.TabIndex = 18;
            this.btnWaveScan.Text = "Trend Log";
            this.btnWaveScan.Click += new System.EventHandler(this.btnWaveScan_Click);
            // 
            // panelDO
            // 
            this.panelDO.BackColor = System.Drawing.Color.SkyBlue;
            this.panelDO.Controls.Add(this.adamLightDI1);
            this.panelDO.Controls.Add(this.adamLightDI0);
            this.panelDO.Controls.Add(this.btnCh1);
            this.panelDO.Controls.Add(this.btnCh0);
            this.panelDO.Location = new System.Drawing.Point(400, 72);
            this.panelDO.Name = "panelDO";
            this.panelDO.Size = new System.Drawing.Size(112, 88);
            this.panelDO.TabIndex = 0;
            // 
            // adamLightDI1
            // 
            this.adamLightDI1.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLightDI1.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLightDI1.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLightDI1.Location = new System.Drawing.Point(80, 48);
            this.adamLightDI1.Name = "adamLightDI1";
            this.adamLightDI1.Registration = "";
            this.adamLightDI1.Size = new System.Drawing.Size(24, 24);
            this.adamLightDI1.Style = Advantech.Graph.LightStyle.Rectanle;
            this.adamLightDI1.TabIndex = 0;
            this.adamLightDI1.Value = false;
            // 
            // adamLightDI0
            // 
            this.adamLightDI0.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLightDI0.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLightDI0.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLightDI0.Location = new System.Drawing.Point(80, 16);
            this.adamLightDI0.Name = "adamLightDI0";
            this.adamLightDI0.Registration = "";
            this.adamLightDI0.Size = new System.Drawing.Size(24, 24);
            this.adamLightDI0.Style = Advantech.Graph.LightStyle.Rectanle;
            this.adamLightDI0.TabIndex = 1;
            this.adamLightDI0.Value = false;
            // 
            // btnCh1
            // 
            this.btnCh1.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh1.Enabled = false;
            this.btnCh1.Location = new System.Drawing.Point(16, 48);
            this.btnCh1.Name = "btnCh1";
            this.btnCh1.Size = new System.Drawing.Size(48, 24);
            this.btnCh1.TabIndex = 20;
            this.btnCh1.Text = "DI 1";
            this.btnCh1.UseVisualStyleBackColor = false;
            // 
            // btnCh0
            // 
            this.btnCh0.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh0.Enabled = false;
            this.btnCh0.Location = new System.Drawing.Point(16, 16);
            this.btnCh0.Name = "btnCh0";
            this.btnCh0.Size = new System.Drawing.Size(48, 24);
            this.btnCh0.TabIndex = 19;
            this.btnCh0.Text = "DI 0";
            this.btnCh0.UseVisualStyleBackColor = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkboxCh0);
            this.groupBox1.Controls.Add(this.txtCh4);
            this.groupBox1.Controls.Add(this.chkboxCh4);
            this.groupBox1.Controls.Add(this.txtCh3);
            this.groupBox1.Controls.Add(this.chkboxCh5);
            this.groupBox1.Controls.Add(this.chkboxCh3);
            this.groupBox1.Controls.Add(this.txtCh2);
            this.groupBox1.Controls.Add(this.chkboxCh2);
            this.groupBox1.Controls.Add(this.txtCh1);
            this.groupBox1.Controls.Add(this.chkboxCh1);
            this.groupBox1.Controls.Add(this.btnApplyCh);
            this.groupBox1.Controls.Add(this.txtCh5);
            this.groupBox1.Controls.Add(this.txtCh0);
            this.groupBox1.Location = new System.Drawing.Point(8, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(368, 152);
            this.groupBox1.TabIndex = 28;
            this.groupBox1.TabStop = false;
            // 
            // chkboxCh0
            // 
            this.chkboxCh0.Location = new System.Drawing.Point(8, 24);
            this.chkboxCh0.Name = "chkboxCh0";
            this.chkboxCh0.Size = new System.Drawing.Size(56, 24);
            this.chkboxCh0.TabIndex = 11;
            this.chkboxCh0.Text = "Ch-0";
            // 
            // txtCh4
            // 
            this.txtCh4.Location = new System.Drawing.Point(248, 56);
            this.txtCh4.Name = "txtCh4";
            this.txtCh4.ReadOnly = true;
            this.txtCh4.Size = new System.Drawing.Size(96, 20);
            this.txtCh4.TabIndex = 4;
            // 
            // chkboxCh4
            // 
            this.chkboxCh4.Location = new System.Drawing.Point(184, 56);
            this.chkboxCh4.Name = "chkboxCh4";
            this.chkboxCh4.Size = new System.Drawing.Size(56, 24);
            this.chkboxCh4.TabIndex = 15;
            this.chkboxCh4.Text = "Ch-4";
            // 
            // txtCh3
            // 
            this.txtCh3.Location = new System.Drawing.Point(248, 24);
            this.txtCh3.Name = "txtCh3";
            this.txtCh3.ReadOnly = true;
            this.txtCh3.Size = new System.Drawing.Size(96, 20);
            this.txtCh3.TabIndex = 6;
            // 
            // chkboxCh5
            // 
            this.chkboxCh5.Location = new System.Drawing.Point(184, 88);
            this.chkboxCh5.Name = "chkboxCh5";
            this.chkboxCh5.Size = new System.Drawing.Size(56, 24);
            this.chkboxCh5.TabIndex = 16;
            this.chkboxCh5.Text = "Ch-5";
            // 
            // chkboxCh3
            // 
            this.chkboxCh3.Location = new System.Drawing.Point(184, 24);
            this.chkboxCh3.Name = "chkboxCh3";
            this.chkboxCh3.Size = new System.Drawing.Size(56, 24);
            this.chkboxCh3.TabIndex = 14;
            this.chkboxCh3.Text = "Ch-3";
            // 
            // txtCh2
            // 
            this.txtCh2.Location = new System.Drawing.Point(72, 88);
            this.txtCh2.Name = "txtCh2";
            this.txtCh2.ReadOnly = true;
            this.txtCh2.Size = new System.Drawing.Size(96, 20);
            this.txtCh2.TabIndex = 8;
            // 
            // chkboxCh2
            // 
            this.chkboxCh2.Location = new System.Drawing.Point(8, 88);
            this.chkboxCh2.Name = "chkboxCh2";
            this.chkboxCh2.Size = new System.Drawing.Size(56, 24);
            this.chkboxCh2.TabIndex = 13;
            this.chkboxCh2.Text = "Ch-2";
            // 
            // txtCh1
            // 
            this.txtCh1.Location = new System.Drawing.Point(72, 56);
            this.txtCh1.Name = "txtCh1";
            this.txtCh1.ReadOnly = true;
            this.txtCh1.Size = new System.Drawing.Size(96, 20);
            this.txtCh1.TabIndex = 10;
            // 
            // chkboxCh1
            // 
            this.chkboxCh1.Location = new System.Drawing.Point(8, 56);
            this.chkboxCh1.Name = "chkboxCh1";
            this.chkboxCh1.Size = new System.Drawing.Size(56, 24);
            this.chkboxCh1.TabIndex = 12;
            this.chkboxCh1.Text = "Ch-1";
            // 
            // btnApplyCh
            // 
            this.btnApplyCh.Location = new System.Drawing.Point(248, 120);
            this.btnApplyCh.Name = "btnApplyCh";
            this.btnApplyCh.Size = new System.Drawing.Size(96, 22);
            this.btnApplyCh.TabIndex = 17;
            this.btnApplyCh.Text = "Apply";
            this.btnApplyCh.Click += new System.EventHandler(this.btnApplyCh_Click);
            // 
            // txtCh5
            // 
            this.txtCh5.Location = new System.Drawing.Point(248, 88);
            this.txtCh5.Name = "txtCh5";
            this.txtCh5.ReadOnly = true;
            this.txtCh5.Size = new System.Drawing.Size(96, 20);
            this.txtCh5.TabIndex = 2;
            // 
            // txtCh0
            // 
            this.txtCh0.Location = new System.Drawing.Point(72, 24);
            this.txtCh0.Name = "txtCh0";
            this.txtCh0.ReadOnly = true;
            this.txtCh0.Size = new System.Drawing.Size(96, 20);
            this.txtCh0.TabIndex = 12;
            // 
            // tabPageModbus
            // 
            this.tabPageModbus.Controls.Add(this.listViewModbusAI);
            this.tabPageModbus.Location = new System.Drawing.Point(4, 22);
            this.tabPageModbus.Name = "tabPageModbus";
            this.tabPageModbus.Size = new System.Drawing.Size(520, 166);
            this.tabPageModbus.TabIndex = 1;
            this.tabPageModbus.Text = "Modbus";
            this.tabPageModbus.Visible = false;
            // 
            // listViewModbusAI
            // 
            this.listViewModbusAI.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderLocation,
            this.columnHeaderType,
            this.columnHeaderValDec,
            this.columnHeaderValHex,
            this.columnHeaderDescription});
            this.listViewModbusAI.HideSelection = false;
            this.listViewModbusAI.Location = new System.Drawing.Point(8, 8);
            this.listViewModbusAI.Name = "listViewModbusAI";
            this.listViewModbusAI.Size = new System.Drawing.Size(504, 144);
            this.listViewModbusAI.TabIndex = 21;
            this.listViewModbusAI.UseCompatibleStateImageBehavior = false;
            this.listViewModbusAI.View = System.Windows.Forms.View.Details;
            // 
            // columnHeaderLocation
            // 
            this.columnHeaderLocation.Text = "Location";
            this.columnHeaderLocation.Width = 70;
            // 
            // columnHeaderType
            // 
            this.columnHeaderType.Text = "Type";
            this.columnHeaderType.Width = 50;
            // 
            // columnHeaderValDec
            // 
            this.columnHeaderValDec.Text = "Value[Dec]";
            this.columnHeaderValDec.Width = 80;
            // 
            // columnHeaderValHex
            // 
            this.columnHeaderValHex.Text = "Value[Hex]";
            this.columnHeaderValHex.Width = 80;
            // 
            // columnHeaderDescription
            // 
            this.columnHeaderDescription.Text = "Description";
            this.columnHeaderDescription.Width = 220;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.SkyBlue;
            this.panel1.Controls.Add(this.btnApplyIntegration);
            this.panel1.Controls.Add(this.cbxIntegration);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Location = new System.Drawing.Point(8, 104);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(342, 48);
            this.panel1.TabIndex = 2;
            // 
            // btnApplyIntegration
            // 
            this.btnApplyIntegration.BackColor = System.Drawing.SystemColors.Control;
            this.btnApplyIntegration.Location = new System.Drawing.Point(254, 16);
            this.btnApplyIntegration.Name = "btnApplyIntegration";
            this.btnApplyIntegration.Size = new System.Drawing.Size(72, 24);
            this.btnApplyIntegration.TabIndex = 5;
            this.btnApplyIntegration.Text = "Apply";
            this.btnApplyIntegration.UseVisualStyleBackColor = false;
            this.btnApplyIntegration.Click += new System.EventHandler(this.btnApplyIntegration_Click);
            // 
            // cbxIntegration
            // 
            this.cbxIntegration.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxIntegration.Items.AddRange(new object[] {
            "10SPS (50Hz rejection)",
            "10SPS (60Hz rejection)"});
            this.cbxIntegration.Location = new System.Drawing.Point(97, 16);
            this.cbxIntegration.Name = "cbxIntegration";
            this.cbxIntegration.Size = new System.Drawing.Size(151, 22);
            this.cbxIntegration.TabIndex = 4;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(112, 24);
            this.label2.TabIndex = 2;
            this.label2.Text = "Integration time:";
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.SkyBlue;
            this.panel3.Controls.Add(this.btnApplyAIConfig);
            this.panel3.Controls.Add(this.cbxAIChannel);
            this.panel3.Controls.Add(this.cbxInputRange);
            this.panel3.Controls.Add(this.label3);
            this.panel3.Controls.Add(this.label1);
            this.panel3.Location = new System.Drawing.Point(8, 8);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(342, 88);
            this.panel3.TabIndex = 3;
            // 
            // btnApplyAIConfig
            // 
            this.btnApplyAIConfig.BackColor = System.Drawing.SystemColors.Control;
            this.btnApplyAIConfig.Location = new System.Drawing.Point(254, 16);
            this.btnApplyAIConfig.Name = "btnApplyAIConfig";
            this.btnApplyAIConfig.Size = new System.Drawing.Size(72, 24);
            this.btnApplyAIConfig.TabIndex = 3;
            this.btnApplyAIConfig.Text = "Apply";
            this.btnApplyAIConfig.UseVisualStyleBackColor = false;
            this.btnApplyAIConfig.Click += new System.EventHandler(this.btnApplyAIConfig_Click);
            // 
            // cbxAIChannel
            // 
            this.cbxAIChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxAIChannel.Location = new System.Drawing.Point(97, 16);
            this.cbxAIChannel.Name = "cbxAIChannel";
            this.cbxAIChannel.Size = new System.Drawing.Size(151, 22);
            this.cbxAIChannel.TabIndex = 1;
            this.cbxAIChannel.SelectedIndexChanged += new System.EventHandler(this.cbxAIChannel_SelectedIndexChanged);
            // 
            // cbxInputRange
            // 
            this.cbxInputRange.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxInputRange.Location = new System.Drawing.Point(97, 48);
            this.cbxInputRange.Name = "cbxInputRange";
            this.cbxInputRange.Size = new System.Drawing.Size(229, 22);
            this.cbxInputRange.TabIndex = 2;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 16);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(112, 24);
            this.label3.TabIndex = 3;
            this.label3.Text = "Channel index:";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 48);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(104, 24);
            this.label1.TabIndex = 4;
            this.label1.Text = "Input range:";
            // 
            // tabPageOutput
            // 
            this.tabPageOutput.Controls.Add(this.tabControlOutput);
            this.tabPageOutput.Location = new System.Drawing.Point(4, 23);
            this.tabPageOutput.Name = "tabPageOutput";
            this.tabPageOutput.Size = new System.Drawing.Size(650, 434);
            this.tabPageOutput.TabIndex = 1;
            this.tabPageOutput.Text = "Output";
            this.tabPageOutput.Visible = false;
            // 
            // tabControlOutput
            // 
            this.tabControlOutput.Controls.Add(this.tabPage1);
            this.tabControlOutput.Controls.Add(this.tabPage2);
            this.tabControlOutput.Location = new System.Drawing.Point(8, 8);
            this.tabControlOutput.Name = "tabControlOutput";
            this.tabControlOutput.SelectedIndex = 0;
            this.tabControlOutput.Size = new System.Drawing.Size(528, 378);
            this.tabControlOutput.TabIndex = 1;
            this.tabControlOutput.SelectedIndexChanged += new System.EventHandler(this.tabControlOutput_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.gbxAoMode);
            this.tabPage1.Controls.Add(this.tabControlAoMode);
            this.tabPage1.Controls.Add(this.txbSafetyValue);
            this.tabPage1.Controls.Add(this.lblSafetyValue);
            this.tabPage1.Controls.Add(this.panelStartupMode);
            this.tabPage1.Controls.Add(this.panel6);
            this.tabPage1.Controls.Add(this.panel5);
            this.tabPage1.Controls.Add(this.btnApplyAOConfig);
            this.tabPage1.Controls.Add(this.cbxOutputRange);
            this.tabPage1.Controls.Add(this.label5);
            this.tabPage1.Controls.Add(this.cbxAOChannel);
            this.tabPage1.Controls.Add(this.label6);
            this.tabPage1.Controls.Add(this.txtStartupValue);
            this.tabPage1.Controls.Add(this.label8);
            this.tabPage1.Controls.Add(this.txtCurrentValue);
            this.tabPage1.Controls.Add(this.label7);
            this.tabPage1.Location = new System.Drawing.Point(4, 23);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(520, 351);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Channel setting";
            // 
            // gbxAoMode
            // 
            this.gbxAoMode.Controls.Add(this.cbxMapperAiCh);
            this.gbxAoMode.Controls.Add(this.btnApplyAiAoMapper);
            this.gbxAoMode.Controls.Add(this.chbxAiAoMapper);
            this.gbxAoMode.Controls.Add(this.label9);
            this.gbxAoMode.Location = new System.Drawing.Point(10, 160);
            this.gbxAoMode.Name = "gbxAoMode";
            this.gbxAoMode.Size = new System.Drawing.Size(342, 44);
            this.gbxAoMode.TabIndex = 4;
            this.gbxAoMode.TabStop = false;
            this.gbxAoMode.Text = "AI to AO Mapper";
            this.gbxAoMode.Visible = false;
            // 
            // cbxMapperAiCh
            // 
            this.cbxMapperAiCh.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxMapperAiCh.FormattingEnabled = true;
            this.cbxMapperAiCh.Location = new System.Drawing.Point(145, 16);
            this.cbxMapperAiCh.Name = "cbxMapperAiCh";
            this.cbxMapperAiCh.Size = new System.Drawing.Size(99, 22);
            this.cbxMapperAiCh.TabIndex = 14;
            // 
            // btnApplyAiAoMapper
            // 
            this.btnApplyAiAoMapper.Location = new System.Drawing.Point(261, 16);
            this.btnApplyAiAoMapper.Name = "btnApplyAiAoMapper";
            this.btnApplyAiAoMapper.Size = new System.Drawing.Size(75, 24);
            this.btnApplyAiAoMapper.TabIndex = 14;
            this.btnApplyAiAoMapper.Text = "Apply";
            this.btnApplyAiAoMapper.UseVisualStyleBackColor = true;
            this.btnApplyAiAoMapper.Click += new System.EventHandler(this.btnApplyAiAoMapper_Click);
            // 
            // chbxAiAoMapper
            // 
            this.chbxAiAoMapper.AutoSize = true;
            this.chbxAiAoMapper.Location = new System.Drawing.Point(12, 18);
            this.chbxAiAoMapper.Name = "chbxAiAoMapper";
            this.chbxAiAoMapper.Size = new System.Drawing.Size(58, 18);
            this.chbxAiAoMapper.TabIndex = 17;
            this.chbxAiAoMapper.Text = "Enable";
            this.chbxAiAoMapper.UseVisualStyleBackColor = true;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(103, 18);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(46, 24);
            this.label9.TabIndex = 9;
            this.label9.Text = "AI Ch:";
            // 
            // tabControlAoMode
            // 
            this.tabControlAoMode.Controls.Add(this.tabPageNormal);
            this.tabControlAoMode.Controls.Add(this.tabPageMapper);
            this.tabControlAoMode.Location = new System.Drawing.Point(3, 193);
            this.tabControlAoMode.Name = "tabControlAoMode";
            this.tabControlAoMode.SelectedIndex = 0;
            this.tabControlAoMode.Size = new System.Drawing.Size(356, 155);
            this.tabControlAoMode.TabIndex = 14;
            // 
            // tabPageNormal
            // 
            this.tabPageNormal.Controls.Add(this.panelOutput);
            this.tabPageNormal.Location = new System.Drawing.Point(4, 23);
            this.tabPageNormal.Name = "tabPageNormal";
            this.tabPageNormal.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageNormal.Size = new System.Drawing.Size(348, 128);
            this.tabPageNormal.TabIndex = 0;
            this.tabPageNormal.Text = "Normal";
            this.tabPageNormal.UseVisualStyleBackColor = true;
            // 
            // panelOutput
            // 
            this.panelOutput.BackColor = System.Drawing.Color.SkyBlue;
            this.panelOutput.Controls.Add(this.labelDiEventStatus);
            this.panelOutput.Controls.Add(this.btnSetAsSafety);
            this.panelOutput.Controls.Add(this.btnSetAsStartup);
            this.panelOutput.Controls.Add(this.btnApplyOutput);
            this.panelOutput.Controls.Add(this.txtOutputValue);
            this.panelOutput.Controls.Add(this.label4);
            this.panelOutput.Controls.Add(this.lblHigh);
            this.panelOutput.Controls.Add(this.lblLow);
            this.panelOutput.Controls.Add(this.trackBar1);
            this.panelOutput.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelOutput.Location = new System.Drawing.Point(3, 3);
            this.panelOutput.Name = "panelOutput";
            this.panelOutput.Size = new System.Drawing.Size(342, 122);
            this.panelOutput.TabIndex = 1;
            // 
            // btnSetAsSafety
            // 
            this.btnSetAsSafety.BackColor = System.Drawing.SystemColors.Control;
            this.btnSetAsSafety.Location = new System.Drawing.Point(238, 97);
            this.btnSetAsSafety.Name = "btnSetAsSafety";
            this.btnSetAsSafety.Size = new System.Drawing.Size(96, 24);
            this.btnSetAsSafety.TabIndex = 14;
            this.btnSetAsSafety.Text = "Set as safety";
            this.btnSetAsSafety.UseVisualStyleBackColor = false;
            this.btnSetAsSafety.Visible = false;
            this.btnSetAsSafety.Click += new System.EventHandler(this.btnSetAsSafety_Click);
            // 
            // btnSetAsStartup
            // 
            this.btnSetAsStartup.BackColor = System.Drawing.SystemColors.Control;
            this.btnSetAsStartup.Location = new System.Drawing.Point(238, 72);
            this.btnSetAsStartup.Name = "btnSetAsStartup";
            this.btnSetAsStartup.Size = new System.Drawing.Size(96, 24);
            this.btnSetAsStartup.TabIndex = 14;
            this.btnSetAsStartup.Text = "Set as startup";
            this.btnSetAsStartup.UseVisualStyleBackColor = false;
            this.btnSetAsStartup.Click += new System.EventHandler(this.btnSetAsStartup_Click);
            // 
            // btnApplyOutput
            // 
            this.btnApplyOutput.BackColor = System.Drawing.SystemColors.Control;
            this.btnApplyOutput.Location = new System.Drawing.Point(238, 47);
            this.btnApplyOutput.Name = "btnApplyOutput";
            this.btnApplyOutput.Size = new System.Drawing.Size(96, 24);
            this.btnApplyOutput.TabIndex = 13;
            this.btnApplyOutput.Text = "Apply output";
            this.btnApplyOutput.UseVisualStyleBackColor = false;
            this.btnApplyOutput.Click += new System.EventHandler(this.btnApplyOutput_Click);
            // 
            // txtOutputValue
            // 
            this.txtOutputValue.Location = new System.Drawing.Point(100, 49);
            this.txtOutputValue.Name = "txtOutputValue";
            this.txtOutputValue.Size = new System.Drawing.Size(112, 20);
            this.txtOutputValue.TabIndex = 12;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(8, 49);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(104, 24);
            this.label4.TabIndex = 3;
            this.label4.Text = "Value to output:";
            // 
            // lblHigh
            // 
            this.lblHigh.Location = new System.Drawing.Point(278, 22);
            this.lblHigh.Name = "lblHigh";
            this.lblHigh.Size = new System.Drawing.Size(56, 24);
            this.lblHigh.TabIndex = 4;
            this.lblHigh.Text = "high";
            this.lblHigh.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblLow
            // 
            this.lblLow.Location = new System.Drawing.Point(8, 22);
            this.lblLow.Name = "lblLow";
            this.lblLow.Size = new System.Drawing.Size(56, 24);
            this.lblLow.TabIndex = 5;
            this.lblLow.Text = "low";
            this.lblLow.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // trackBar1
            // 
            this.trackBar1.LargeChange = 16;
            this.trackBar1.Location = new System.Drawing.Point(24, 2);
            this.trackBar1.Maximum = 4095;
            this.trackBar1.Name = "trackBar1";
            this.trackBar1.Size = new System.Drawing.Size(289, 45);
            this.trackBar1.TabIndex = 11;
            this.trackBar1.TickFrequency = 256;
            this.trackBar1.ValueChanged += new System.EventHandler(this.trackBar1_ValueChanged);
            this.trackBar1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trackBar1_MouseUp);
            // 
            // tabPageMapper
            // 
            this.tabPageMapper.Controls.Add(this.btnApplyMapperBoundry);
            this.tabPageMapper.Controls.Add(this.txbMapperAoMin);
            this.tabPageMapper.Controls.Add(this.txbMapperAoMax);
            this.tabPageMapper.Controls.Add(this.txbMapperAiMin);
            this.tabPageMapper.Controls.Add(this.txbMapperAiMax);
            this.tabPageMapper.Controls.Add(this.label13);
            this.tabPageMapper.Controls.Add(this.label10);
            this.tabPageMapper.Controls.Add(this.label11);
            this.tabPageMapper.Controls.Add(this.label12);
            this.tabPageMapper.Location = new System.Drawing.Point(4, 22);
            this.tabPageMapper.Name = "tabPageMapper";
            this.tabPageMapper.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageMapper.Size = new System.Drawing.Size(348, 129);
            this.tabPageMapper.TabIndex = 1;
            this.tabPageMapper.Text = "Mapper";
            this.tabPageMapper.UseVisualStyleBackColor = true;
            // 
            // btnApplyMapperBoundry
            // 
            this.btnApplyMapperBoundry.Location = new System.Drawing.Point(244, 82);
            this.btnApplyMapperBoundry.Name = "btnApplyMapperBoundry";
            this.btnApplyMapperBoundry.Size = new System.Drawing.Size(96, 23);
            this.btnApplyMapperBoundry.TabIndex = 13;
            this.btnApplyMapperBoundry.Text = "Apply";
            this.btnApplyMapperBoundry.UseVisualStyleBackColor = true;
            this.btnApplyMapperBoundry.Click += new System.EventHandler(this.btnApplyMapperBoundry_Click);
            // 
            // txbMapperAoMin
            // 
            this.txbMapperAoMin.Location = new System.Drawing.Point(252, 25);
            this.txbMapperAoMin.Name = "txbMapperAoMin";
            this.txbMapperAoMin.Size = new System.Drawing.Size(84, 20);
            this.txbMapperAoMin.TabIndex = 12;
            // 
            // txbMapperAoMax
            // 
            this.txbMapperAoMax.Location = new System.Drawing.Point(252, 54);
            this.txbMapperAoMax.Name = "txbMapperAoMax";
            this.txbMapperAoMax.Size = new System.Drawing.Size(84, 20);
            this.txbMapperAoMax.TabIndex = 12;
            // 
            // txbMapperAiMin
            // 
            this.txbMapperAiMin.Location = new System.Drawing.Point(76, 25);
            this.txbMapperAiMin.Name = "txbMapperAiMin";
            this.txbMapperAiMin.Size = new System.Drawing.Size(84, 20);
            this.txbMapperAiMin.TabIndex = 12;
            // 
            // txbMapperAiMax
            // 
            this.txbMapperAiMax.Location = new System.Drawing.Point(76, 54);
            this.txbMapperAiMax.Name = "txbMapperAiMax";
            this.txbMapperAiMax.Size = new System.Drawing.Size(84, 20);
            this.txbMapperAiMax.TabIndex = 12;
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(6, 25);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(72, 24);
            this.label13.TabIndex = 5;
            this.label13.Text = "AI Minimum:";
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(171, 54);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(81, 24);
            this.label10.TabIndex = 11;
            this.label10.Text = "AO Maximum:";
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(171, 25);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(72, 22);
            this.label11.TabIndex = 9;
            this.label11.Text = "AO Minimum:";
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(6, 54);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(72, 24);
            this.label12.TabIndex = 7;
            this.label12.Text = "AI Maximun:";
            // 
            // txbSafetyValue
            // 
            this.txbSafetyValue.Location = new System.Drawing.Point(116, 139);
            this.txbSafetyValue.Name = "txbSafetyValue";
            this.txbSafetyValue.ReadOnly = true;
            this.txbSafetyValue.Size = new System.Drawing.Size(138, 20);
            this.txbSafetyValue.TabIndex = 5;
            this.txbSafetyValue.Visible = false;
            // 
            // lblSafetyValue
            // 
            this.lblSafetyValue.Location = new System.Drawing.Point(16, 139);
            this.lblSafetyValue.Name = "lblSafetyValue";
            this.lblSafetyValue.Size = new System.Drawing.Size(96, 24);
            this.lblSafetyValue.TabIndex = 9;
            this.lblSafetyValue.Text = "Safety value:";
            this.lblSafetyValue.Visible = false;
            // 
            // panelStartupMode
            // 
            this.panelStartupMode.Controls.Add(this.btnApplyStartupMode);
            this.panelStartupMode.Controls.Add(this.lblStartupMode);
            this.panelStartupMode.Controls.Add(this.cbxStartupMode);
            this.panelStartupMode.Location = new System.Drawing.Point(10, 104);
            this.panelStartupMode.Name = "panelStartupMode";
            this.panelStartupMode.Size = new System.Drawing.Size(342, 33);
            this.panelStartupMode.TabIndex = 16;
            // 
            // btnApplyStartupMode
            // 
            this.btnApplyStartupMode.Location = new System.Drawing.Point(261, 6);
            this.btnApplyStartupMode.Name = "btnApplyStartupMode";
            this.btnApplyStartupMode.Size = new System.Drawing.Size(75, 24);
            this.btnApplyStartupMode.TabIndex = 6;
            this.btnApplyStartupMode.Text = "Apply";
            this.btnApplyStartupMode.Click += new System.EventHandler(this.btnApplyStartupMode_Click);
            // 
            // lblStartupMode
            // 
            this.lblStartupMode.Location = new System.Drawing.Point(6, 8);
            this.lblStartupMode.Name = "lblStartupMode";
            this.lblStartupMode.Size = new System.Drawing.Size(81, 24);
            this.lblStartupMode.TabIndex = 5;
            this.lblStartupMode.Text = "Startup Mode:";
            // 
            // cbxStartupMode
            // 
            this.cbxStartupMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxStartupMode.Location = new System.Drawing.Point(106, 7);
            this.cbxStartupMode.Name = "cbxStartupMode";
            this.cbxStartupMode.Size = new System.Drawing.Size(138, 22);
            this.cbxStartupMode.TabIndex = 3;
            // 
            // panel6
            // 
            this.panel6.BackColor = System.Drawing.Color.SkyBlue;
            this.panel6.Controls.Add(this.btnApplyWDT);
            this.panel6.Controls.Add(this.cbxWDT1);
            this.panel6.Controls.Add(this.cbxWDT0);
            this.panel6.Controls.Add(this.adamLightDO1);
            this.panel6.Controls.Add(this.adamLightDO0);
            this.panel6.Controls.Add(this.btnDOCh1);
            this.panel6.Controls.Add(this.btnDOCh0);
            this.panel6.Location = new System.Drawing.Point(358, 8);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(154, 196);
            this.panel6.TabIndex = 0;
            // 
            // btnApplyWDT
            // 
            this.btnApplyWDT.Location = new System.Drawing.Point(56, 103);
            this.btnApplyWDT.Name = "btnApplyWDT";
            this.btnApplyWDT.Size = new System.Drawing.Size(75, 24);
            this.btnApplyWDT.TabIndex = 40;
            this.btnApplyWDT.Text = "Apply";
            this.btnApplyWDT.UseVisualStyleBackColor = true;
            this.btnApplyWDT.Visible = false;
            this.btnApplyWDT.Click += new System.EventHandler(this.btnApplyWDT_Click);
            // 
            // cbxWDT1
            // 
            this.cbxWDT1.Location = new System.Drawing.Point(84, 55);
            this.cbxWDT1.Name = "cbxWDT1";
            this.cbxWDT1.Size = new System.Drawing.Size(49, 29);
            this.cbxWDT1.TabIndex = 41;
            this.cbxWDT1.Text = "FSV";
            this.cbxWDT1.Visible = false;
            // 
            // cbxWDT0
            // 
            this.cbxWDT0.Location = new System.Drawing.Point(84, 17);
            this.cbxWDT0.Name = "cbxWDT0";
            this.cbxWDT0.Size = new System.Drawing.Size(49, 29);
            this.cbxWDT0.TabIndex = 42;
            this.cbxWDT0.Text = "FSV";
            this.cbxWDT0.Visible = false;
            // 
            // adamLightDO1
            // 
            this.adamLightDO1.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLightDO1.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLightDO1.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLightDO1.Location = new System.Drawing.Point(56, 56);
            this.adamLightDO1.Name = "adamLightDO1";
            this.adamLightDO1.Registration = "";
            this.adamLightDO1.Size = new System.Drawing.Size(24, 24);
            this.adamLightDO1.Style = Advantech.Graph.LightStyle.Rectanle;
            this.adamLightDO1.TabIndex = 0;
            this.adamLightDO1.Value = false;
            // 
            // adamLightDO0
            // 
            this.adamLightDO0.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLightDO0.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLightDO0.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLightDO0.Location = new System.Drawing.Point(56, 16);
            this.adamLightDO0.Name = "adamLightDO0";
            this.adamLightDO0.Registration = "";
            this.adamLightDO0.Size = new System.Drawing.Size(24, 24);
            this.adamLightDO0.Style = Advantech.Graph.LightStyle.Rectanle;
            this.adamLightDO0.TabIndex = 1;
            this.adamLightDO0.Value = false;
            // 
            // btnDOCh1
            // 
            this.btnDOCh1.BackColor = System.Drawing.SystemColors.Control;
            this.btnDOCh1.Location = new System.Drawing.Point(6, 56);
            this.btnDOCh1.Name = "btnDOCh1";
            this.btnDOCh1.Size = new System.Drawing.Size(48, 24);
            this.btnDOCh1.TabIndex = 8;
            this.btnDOCh1.Text = "DO 1";
            this.btnDOCh1.UseVisualStyleBackColor = false;
            this.btnDOCh1.Click += new System.EventHandler(this.btnDOCh1_Click);
            // 
            // btnDOCh0
            // 
            this.btnDOCh0.BackColor = System.Drawing.SystemColors.Control;
            this.btnDOCh0.Location = new System.Drawing.Point(6, 16);
            this.btnDOCh0.Name = "btnDOCh0";
            this.btnDOCh0.Size = new System.Drawing.Size(48, 24);
            this.btnDOCh0.TabIndex = 7;
            this.btnDOCh0.Text = "DO 0";
            this.btnDOCh0.UseVisualStyleBackColor = false;
            this.btnDOCh0.Click += new System.EventHandler(this.btnDOCh0_Click);
            // 
            // panel5
            // 
            this.panel5.BackColor = System.Drawing.Color.SkyBlue;
            this.panel5.Controls.Add(this.btnTrimZero);
            this.panel5.Controls.Add(this.btnTrimSpan);
            this.panel5.Enabled = false;
            this.panel5.Location = new System.Drawing.Point(358, 219);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(154, 122);
            this.panel5.TabIndex = 2;
            // 
            // btnTrimZero
            // 
            this.btnTrimZero.BackColor = System.Drawing.SystemColors.Control;
            this.btnTrimZero.Location = new System.Drawing.Point(16, 18);
            this.btnTrimZero.Name = "btnTrimZero";
            this.btnTrimZero.Size = new System.Drawing.Size(104, 32);
            this.btnTrimZero.TabIndex = 9;
            this.btnTrimZero.Text = "Trim for 4 mA";
            this.btnTrimZero.UseVisualStyleBackColor = false;
            this.btnTrimZero.Click += new System.EventHandler(this.btnTrimZero_Click);
            // 
            // btnTrimSpan
            // 
            this.btnTrimSpan.BackColor = System.Drawing.SystemColors.Control;
            this.btnTrimSpan.Location = new System.Drawing.Point(16, 58);
            this.btnTrimSpan.Name = "btnTrimSpan";
            this.btnTrimSpan.Size = new System.Drawing.Size(104, 32);
            this.btnTrimSpan.TabIndex = 0;
            this.btnTrimSpan.Text = "Trim for 20 mA";
            this.btnTrimSpan.UseVisualStyleBackColor = false;
            this.btnTrimSpan.Click += new System.EventHandler(this.btnTrimSpan_Click);
            // 
            // btnApplyAOConfig
            // 
            this.btnApplyAOConfig.Location = new System.Drawing.Point(271, 31);
            this.btnApplyAOConfig.Name = "btnApplyAOConfig";
            this.btnApplyAOConfig.Size = new System.Drawing.Size(75, 24);
            this.btnApplyAOConfig.TabIndex = 6;
            this.btnApplyAOConfig.Text = "Apply";
            this.btnApplyAOConfig.Click += new System.EventHandler(this.btnApplyAOConfig_Click);
            // 
            // cbxOutputRange
            // 
            this.cbxOutputRange.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxOutputRange.Location = new System.Drawing.Point(116, 31);
            this.cbxOutputRange.Name = "cbxOutputRange";
            this.cbxOutputRange.Size = new System.Drawing.Size(138, 22);
            this.cbxOutputRange.TabIndex = 3;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(16, 31);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(104, 24);
            this.label5.TabIndex = 5;
            this.label5.Text = "Output range:";
            // 
            // cbxAOChannel
            // 
            this.cbxAOChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxAOChannel.Location = new System.Drawing.Point(116, 4);
            this.cbxAOChannel.Name = "cbxAOChannel";
            this.cbxAOChannel.Size = new System.Drawing.Size(138, 22);
            this.cbxAOChannel.TabIndex = 2;
            this.cbxAOChannel.SelectedIndexChanged += new System.EventHandler(this.cbxAOChannel_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(16, 4);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(104, 24);
            this.label6.TabIndex = 7;
            this.label6.Text = "Channel index:";
            // 
            // txtStartupValue
            // 
            this.txtStartupValue.Location = new System.Drawing.Point(116, 83);
            this.txtStartupValue.Name = "txtStartupValue";
            this.txtStartupValue.ReadOnly = true;
            this.txtStartupValue.Size = new System.Drawing.Size(138, 20);
            this.txtStartupValue.TabIndex = 5;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(16, 83);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(94, 24);
            this.label8.TabIndex = 9;
            this.label8.Text = "Startup value:";
            // 
            // txtCurrentValue
            // 
            this.txtCurrentValue.Location = new System.Drawing.Point(116, 58);
            this.txtCurrentValue.Name = "txtCurrentValue";
            this.txtCurrentValue.ReadOnly = true;
            this.txtCurrentValue.Size = new System.Drawing.Size(138, 20);
            this.txtCurrentValue.TabIndex = 4;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(16, 58);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(96, 24);
            this.label7.TabIndex = 11;
            this.label7.Text = "Current value:";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.listViewModbusAO);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(520, 352);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Modbus";
            this.tabPage2.Visible = false;
            // 
            // listViewModbusAO
            // 
            this.listViewModbusAO.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5});
            this.listViewModbusAO.HideSelection = false;
            this.listViewModbusAO.Location = new System.Drawing.Point(8, 16);
            this.listViewModbusAO.Name = "listViewModbusAO";
            this.listViewModbusAO.Size = new System.Drawing.Size(504, 314);
            this.listViewModbusAO.TabIndex = 15;
            this.listViewModbusAO.UseCompatibleStateImageBehavior = false;
            this.listViewModbusAO.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Location";
            this.columnHeader1.Width = 80;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Type";
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Value[Dec]";
            this.columnHeader3.Width = 90;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Value[Hex]";
            this.columnHeader4.Width = 90;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Description";
            this.columnHeader5.Width = 180;
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(8, 8);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(184, 24);
            this.lblTitle.TabIndex = 3;
            this.lblTitle.Text = "ADAM-6024 (MODBUS)";
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // labelDiEventStatus
            // 
            this.labelDiEventStatus.AutoSize = true;
            this.labelDiEventStatus.Location = new System.Drawing.Point(9, 101);
            this.labelDiEventStatus.Name = "labelDiEventStatus";
            this.labelDiEventStatus.Size = new System.Drawing.Size(79, 14);
            this.labelDiEventStatus.TabIndex = 15;
            this.labelDiEventStatus.Text = "DI event status";
            this.labelDiEventStatus.Visible = false;
            // 
            // FormAdam6024
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(667, 494);
            this.Controls.Add(this.tabControlMain);
            this.Controls.Add(this.lblTitle);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormAdam6024";
            this.Text = "FormAdam6024";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormAdam6024_Closing);
            this.Load += new System.EventHandler(this.FormAdam6024_Load);
            this.tabControlMain.ResumeLayout(false);
            this.tabPageInput.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.gbxConfig.ResumeLayout(false);
            this.tabControlInput.ResumeLayout(false);
            this.tabPageChannel.ResumeLayout(false);
            this.panelDO.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabPageModbus.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.tabPageOutput.ResumeLayout(false);
            this.tabControlOutput.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.gbxAoMode.ResumeLayout(false);
            this.gbxAoMode.PerformLayout();
            this.tabControlAoMode.ResumeLayout(false);
            this.tabPageNormal.ResumeLayout(false);
            this.panelOutput.ResumeLayout(false);
            this.panelOutput.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
            this.tabPageMapper.ResumeLayout(false);
            this.tabPageMapper.PerformLayout();
            this.panelStartupMode.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region Event Handler
        /// <summary>
        /// Reads the module's current configuration into the caches and controls, fills the first
        /// AI and AO views, then starts polling. Setting a combo to -1 first guarantees that
        /// choosing index 0 raises SelectedIndexChanged. That handler refreshes channel 0 including
        /// its combo, while the other channels are cached without UI changes.
        /// </summary>
        private void FormAdam6024_Load(object sender, System.EventArgs e)
        {
            // Refresh existing setting
            cbxAIChannel.SelectedIndex = -1;
            // Channels 5 to 1 are cached silently. Channel 0 is handled by the
            // SelectedIndexChanged event raised below.
            RefreshAiChannelRange(5, false);
            RefreshAiChannelRange(4, false);
            RefreshAiChannelRange(3, false);
            RefreshAiChannelRange(2, false);
            RefreshAiChannelRange(1, false);
            cbxAIChannel.SelectedIndex = 0;

            // Only AO channel 1 is read here. Channel 0 is read by
            // cbxAOChannel_SelectedIndexChanged when the index becomes 0, together with its value,
            // startup, output, safety, mode and mapper.
            cbxAOChannel.SelectedIndex = -1;
            RefreshAoChannelRange(1, false);
            cbxAOChannel.SelectedIndex = 0;

            // Integration and enable flags are module-wide, so they are read once rather than per
            // channel.
            RefreshIntegration();

            RefreshAiChannelEnabled();

            m_iFailCount = 0;
            m_iScanCount = 0;
            // Polling period in milliseconds from the caller's settings.
            timer1.Interval = m_iTimeout[3];

            // Refresh Input Value on new screen
            RefreshAiChannelValue();

            // Re-reads the mapper for the AO channel now selected (channel 0), since the channel
            // handler above already ran once.
            if (m_isSupportAiToAoMapper)
            {
                RefreshAiToAoMapper();
            }

            // Refresh Output Value on new screen
            for (int i = 0; i < m_iAoTotal; i++)
            {
                // Startup values of every AO channel are cached without display, so SaveConfig can
                // write all channels even if the user only views one.
                RefreshStartup(i, false);
            }

            for (int i = 0; i < m_iAoTotal; i++)
            {
                // RefreshSafety returns at once when the safety controls are hidden, so this loop
                // costs nothing on older firmware.
                RefreshSafety(i, false);
            }

            // The calibration panels are enabled only when ClassBasicFcn.GetEnableCalibrationKey
            // returns true.
            this.EnableCalibration(Advantech.IOUserCtl.ClassBasicFcn.GetEnableCalibrationKey());

            RefreshWDT();

            // More than two main tabs means InitialConstructor added the DI tab, so the DI control
            // needs its own initial read.
            if (this.tabControlMain.Controls.Count > 2)
            {
                this.m_userCtlAoDiSetting.InitUserControl();
            }

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            // Polling starts last, after every initial read. It keeps running until a handler
            // pauses it or repeated failures suspend it.
            timer1.Enabled = true;
        }
        /// <summary>
        /// Reads the WDT mask and ticks the two FSV checkboxes from its first two entries. Modules
        /// without DO hide the apply button instead. A mask of any length other than 8 counts as a
        /// failure and only adds a note to the status bar.
        /// </summary>
        private void RefreshWDT()
        {
            if (this.m_iDoTotal == 0)
            {
                this.btnApplyWDT.Visible = false;
                return;
            }
            int i;
            bool bEnabled, bIsFsv;
            bool[] bWDT;
            if (this.adamUDP.DigitalOutput().GetWDTMask(out bEnabled, out bIsFsv, out bWDT) && bWDT.Length == 8)
            {
                // The full mask is kept in m_bWDT; only the first two entries reach the
                // checkboxes.
                Array.Copy(bWDT, 0, this.m_bWDT, 0, bWDT.Length);
                i = 0;
                // i is a running index shared by both calls, so checkbox 0 gets entry 0 and
                // checkbox 1 gets entry 1. The calls must stay in channel order.
                this.RefreshWDTCheck(0, ref i, ref this.cbxWDT0, ref bWDT);
                this.RefreshWDTCheck(1, ref i, ref this.cbxWDT1, ref bWDT);
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GetWDTMask() failed;";
            }
        }
        /// <summary>
        /// Copies entry i_iCount into the checkbox and advances the counter, stopping once 8
        /// entries have been used. The entry is picked by the counter, not by the channel argument.
        /// </summary>
        private void RefreshWDTCheck(int i_iCh, ref int i_iCount, ref CheckBox cbxWDT, ref bool[] i_bWDT)
        {
            if (i_iCount < 8)
            {
                cbxWDT.Checked = i_bWDT[i_iCount];
                i_iCount++;
            }
        }
        /// <summary>
        /// Reads which AI channel drives the selected AO channel. The value 255 means no mapping:
        /// Enable is cleared and the Normal page shown. Any other value ticks Enable, selects that
        /// AI channel, shows the Mapper page and reads its limits. The constructor clips
        /// tabControlAoMode's Region to the Normal page, so its headers are never drawn and only
        /// these SelectedIndex writes switch pages.
        /// </summary>
        private void RefreshAiToAoMapper()
        {
            int i = this.cbxAOChannel.SelectedIndex;
            int aiChMapper = 0;

            if (adamUDP.AnalogOutput().GetAIToAOMapperChannel(i, out aiChMapper))
            {
                if (aiChMapper == 255)
                {
                    this.chbxAiAoMapper.Checked = false;
                    this.tabControlAoMode.SelectedIndex = 0;
                    return;
                }
                this.chbxAiAoMapper.Checked = true;
                this.tabControlAoMode.SelectedIndex = 1;
                // The returned channel is used directly as the combo index. This works because the
                // combo lists channels 0 to m_iAiTotal - 1 in order.
                this.cbxMapperAiCh.SelectedIndex = aiChMapper;
                RefreshMapperBoundry();
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GetAIToAOMapperChannel() failed;";
            }

        }
        /// <summary>
        /// Fills the four mapper boxes for the selected AO channel. If the AI limits cannot be
        /// read, it returns early and the AO boxes keep their old text.
        /// </summary>
        private void RefreshMapperBoundry()
        {
            int aoCh = this.cbxAOChannel.SelectedIndex;
            float min, max;
            if (adamUDP.AnalogOutput().GetAIToAOMapperAIBoundry(aoCh, out min, out max))
            {
                txbMapperAiMin.Text = min.ToString();
                txbMapperAiMax.Text = max.ToString();
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GetAIToAOMapperAIBoundry() failed;";
                return;
            }
            if (adamUDP.AnalogOutput().GetAIToAOMapperAOBoundry(aoCh, out min, out max))
            {
                txbMapperAoMin.Text = min.ToString();
                txbMapperAoMax.Text = max.ToString();
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GetAIToAOMapperAOBoundry() failed;";
            }

        }
        /// <summary>
        /// Stopping the timer here keeps a tick from polling once the form starts closing.
        /// </summary>
        private void FormAdam6024_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Stop refresh
            timer1.Enabled = false;
        }
        /// <summary>
        /// Re-reads settings for the page that became visible while polling is paused. Index 0 is
        /// the AI page. Every other main tab, including the DI tab when present, runs the AO branch
        /// whenever the output sub-tab is on its channel page. The failure count is cleared so
        /// failures on the old page do not count toward suspension.
        /// </summary>
        private void tabControlMain_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Stop walking timer
            timer1.Enabled = false;
            int iChannel;
            // Refresh new screen
            if (tabControlMain.SelectedIndex == 0)
            {
                iChannel = cbxAIChannel.SelectedIndex;
                // The AI range is read with combo update, so the range box matches the channel
                // shown.
                RefreshAiChannelRange(iChannel, true);
                RefreshIntegration();
                if (tabControlInput.SelectedIndex == 0)
                {
                    RefreshAiChannelEnabled();
                }
            }
            else if (tabControlOutput.SelectedIndex == 0)
            {
                // The range is read first because the value, startup, output and safety refreshes
                // that follow all scale with m_byAoRange.
                iChannel = cbxAOChannel.SelectedIndex;
                RefreshAoChannelRange(iChannel, true);
                RefreshAoChannelValue(iChannel); // Get and RefreshStartup() and RefreshCurrentValue()
                RefreshStartup(iChannel, true);
                RefreshOutputValue(iChannel);
                RefreshSafety(iChannel, true);
                if (this.m_isSupportKeepLastValueEanbled)
                {
                    RefreshAoStartupMode(iChannel);
                }
                if (this.m_isSupportAiToAoMapper)
                {
                    RefreshAiToAoMapper();
                }
            }
            m_iFailCount = 0;

            // Restart Walking timer
            timer1.Enabled = true;
        }
        /// <summary>
        /// InitializeComponent also wires this handler to tabControlInput.SelectedIndexChanged, so
        /// switching AI sub-tabs re-reads the selected channel's range as well.
        /// </summary>
        private void cbxAIChannel_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Stop walking timer
            timer1.Enabled = false;

            // Refresh new channel attributes
            RefreshAiChannelRange(cbxAIChannel.SelectedIndex, true);
            // Restart Walking timer
            timer1.Enabled = true;
        }
        /// <summary>
        /// Refreshes everything shown for the newly selected AO channel. The range comes first
        /// because it drives all scaling, then the current value, startup value, bar and text,
        /// safety value, and, where supported, startup mode and mapper.
        /// </summary>
        private void cbxAOChannel_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Stop walking timer
            timer1.Enabled = false;
            int iChannel = cbxAOChannel.SelectedIndex;
            // Refresh new channel attributes
            RefreshAoChannelRange(iChannel, true);
            RefreshAoChannelValue(iChannel); // Get and RefreshStartup() and RefreshCurrentValue()
            RefreshStartup(iChannel, true);
            RefreshOutputValue(iChannel);
            RefreshSafety(iChannel, true);
            if (this.m_isSupportKeepLastValueEanbled)
            {
                RefreshAoStartupMode(iChannel);
            }
            if (this.m_isSupportAiToAoMapper)
            {
                RefreshAiToAoMapper();
            }
            // Restart Walking timer
            timer1.Enabled = true;
        }
        /// <summary>
        /// Refreshes the enable checkboxes when the AI channel page is shown, and clears the
        /// failure count.
        /// </summary>
        private void tabControlInput_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Stop walking timer
            timer1.Enabled = false;

            // Refresh new screen
            if (tabControlInput.SelectedIndex == 0)
            {
                RefreshAiChannelEnabled();
            }
            m_iFailCount = 0;

            // Restart Walking timer
            timer1.Enabled = true;
        }
        /// <summary>
        /// Uses the same refresh order as the AO channel handler when the output channel page is
        /// shown, without the mapper refresh.
        /// </summary>
        private void tabControlOutput_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            int iChannel = cbxAOChannel.SelectedIndex;
            // Stop walking timer
            timer1.Enabled = false;

            // Refresh new screen
            if (tabControlOutput.SelectedIndex == 0)
            {
                RefreshAoChannelRange(iChannel, true);
                RefreshAoChannelValue(iChannel); // Get and RefreshStartup() and RefreshCurrentValue()
                RefreshStartup(iChannel, true);
                RefreshOutputValue(iChannel);
                if (this.m_isSupportKeepLastValueEanbled)
                {
                    RefreshAoStartupMode(iChannel);
                }
                RefreshSafety(iChannel, true);
            }
            m_iFailCount = 0;
            // Restart Walking timer
            timer1.Enabled = true;
        }
        /// <summary>
        /// Reads one AI channel's range code into m_byAiRange. With i_bRefresh the range combo also
        /// moves to the matching index. On failure the cache keeps its previous code and the status
        /// bar gets a note.
        /// </summary>
        private void RefreshAiChannelRange(int i_iChannel, bool i_bRefresh)
        {
            byte byRangeCode;
            if (adamUDP.AnalogInput().GetInputRange(i_iChannel, out byRangeCode))
            {
                m_byAiRange[i_iChannel] = byRangeCode;
                if (i_bRefresh)
                {
                    cbxInputRange.SelectedIndex = AnalogInput.GetRangeIndex(m_Adam6000Type, byRangeCode);
                }
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GetRangeCode() failed;";
            }
        }
        /// <summary>
        /// AO counterpart: GetConfiguration returns the range code, which is cached in m_byAoRange
        /// and optionally shown in cbxOutputRange.
        /// </summary>
        private void RefreshAoChannelRange(int i_iChannel, bool i_bRefresh)
        {
            byte byRangeCode;
            if (adamUDP.AnalogOutput().GetConfiguration(i_iChannel, out byRangeCode))
            {
                m_byAoRange[i_iChannel] = byRangeCode;
                if (i_bRefresh)
                {
                    cbxOutputRange.SelectedIndex = AnalogOutput.GetRangeIndex(m_Adam6000Type, byRangeCode);
                }
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GetRangeCode() failed;";
            }
        }
        /// <summary>
        /// Reads the module's integration code and selects the matching item. The index comes from
        /// GetIntegrationIndex, so the combo items must line up with the library's index order for
        /// this family.
        /// </summary>
        private void RefreshIntegration()
        {
            byte byIntegration;
            if (adamUDP.AnalogInput().GetIntegration(out byIntegration))
            {
                cbxIntegration.SelectedIndex = AnalogInput.GetIntegrationIndex(AdamType.Adam6000, byIntegration);
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GetRangeCode() failed;";
            }
        }
        /// <summary>
        /// Reads one AO channel's startup value in raw units, as 16-bit or regular according to
        /// m_support16Bit, and caches it. With i_bRefresh it shows the value scaled with the
        /// range's format and unit. The display relies on m_byAoRange already holding this
        /// channel's range.
        /// </summary>
        private void RefreshStartup(int i_iChannel, bool i_bRefresh)
        {
            float fScaledValue;
            string szUnit;
            int iRawValue;
            bool bRet = false;
            if (this.m_support16Bit)
            {
                bRet = this.adamUDP.AnalogOutput().GetStartupValue16Bit(i_iChannel, out iRawValue);
            }
            else
            {
                bRet = this.adamUDP.AnalogOutput().GetStartupValue(i_iChannel, out iRawValue);
            }
            if (bRet)
            {
                // The raw value is cached even without display, which is what SaveConfig writes
                // out.
                m_iStartup[i_iChannel] = iRawValue;
                if (i_bRefresh)
                {
                    if (this.m_support16Bit)
                    {
                        fScaledValue = AnalogOutput.GetScaledValue16Bit(m_Adam6000Type, m_byAoRange[i_iChannel], iRawValue);
                    }
                    else
                    {
                        fScaledValue = AnalogOutput.GetScaledValue(m_Adam6000Type, m_byAoRange[i_iChannel], iRawValue);
                    }
                    szUnit = AnalogOutput.GetFloatFormat(m_Adam6000Type, m_byAoRange[i_iChannel]);
                    txtStartupValue.Text = fScaledValue.ToString(szUnit) + ' ' +
                        AnalogOutput.GetUnitName(m_Adam6000Type, m_byAoRange[i_iChannel]);
                }
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GetStartupValue() failed;";
            }
        }
        /// <summary>
        /// Safety values exist only on firmware that made txbSafetyValue visible; otherwise this
        /// returns without a device call. The value is always read and scaled in its 16-bit form.
        /// </summary>
        private void RefreshSafety(int i_iChannel, bool i_bRefresh)
        {
            if (!this.txbSafetyValue.Visible)
            {
                return;
            }
            float fScaledValue;
            string szUnit;
            int iRawValue;
            if (adamUDP.AnalogOutput().GetSafetyValue16Bit(i_iChannel, out iRawValue))
            {
                m_iSafety[i_iChannel] = iRawValue;
                if (i_bRefresh)
                {
                    fScaledValue = AnalogOutput.GetScaledValue16Bit(m_Adam6000Type, m_byAoRange[i_iChannel], iRawValue);
                    szUnit = AnalogOutput.GetFloatFormat(m_Adam6000Type, m_byAoRange[i_iChannel]);
                    this.txbSafetyValue.Text = fScaledValue.ToString(szUnit) + ' ' +
                        AnalogOutput.GetUnitName(m_Adam6000Type, m_byAoRange[i_iChannel]);
                }
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GetSafetyValue() failed;";
            }
        }
        /// <summary>
        /// Reads the live AO register and moves the track bar and text box to it, also relabelling
        /// the trim buttons for the current range. For ADAM6024 the address is 11 plus the channel,
        /// so channel 1 reads 12. For ADAM6024D it is the 16-bit or regular flexible base plus the
        /// channel.
        /// </summary>
        private void RefreshOutputValue(int i_iChannel)
        {
            int iLocationId = 11 + i_iChannel;
            if (m_Adam6000Type == Adam6000Type.ADAM6024D)
            {
                // For new flexible Modbus mapping
                if (this.m_support16Bit)
                {
                    iLocationId = this.m_iAoValueStart16Bit + i_iChannel;
                }
                else
                {
                    iLocationId = this.m_iAoValueStart + i_iChannel;
                }
            }
            int[] iRawRet;
            // One input register is read, and its raw value goes to UpdateOutTrackBarAndTextBox.
            if (adamModbus.Modbus().ReadInputRegs(iLocationId, 1, out iRawRet))
            {
                btnTrimZero.Text = "Trim for " + AnalogOutput.GetZeroCalibrationName(m_Adam6000Type, m_byAoRange[i_iChannel]);
                btnTrimSpan.Text = "Trim for " + AnalogOutput.GetSpanCalibrationName(m_Adam6000Type, m_byAoRange[i_iChannel]);
                UpdateOutTrackBarAndTextBox(i_iChannel, iRawRet[0]);
            }
            else
            {
                m_statusBarMain.Items[2].Text += "ReadInputRegs() failed;";
            }
        }
        /// <summary>
        /// Converts a raw AO value to engineering units and places the track bar proportionally
        /// within the range: 0–20 mA, 4–20 mA, and any other code as 0–10 V. The bar is only a view
        /// of the value. Positions outside 0..Maximum make TrackBar throw, and the catch turns that
        /// into a status note without updating the text box.
        /// </summary>
        private void UpdateOutTrackBarAndTextBox(int i_iChannel, int iData)
        {
            Adam6024_OutputRange enRange = (Adam6024_OutputRange)m_byAoRange[i_iChannel];
            float fScaledValue = 0;
            if (this.m_support16Bit)
            {
                fScaledValue = AnalogOutput.GetScaledValue16Bit(m_Adam6000Type, m_byAoRange[i_iChannel], iData);
            }
            else
            {
                fScaledValue = AnalogOutput.GetScaledValue(m_Adam6000Type, m_byAoRange[i_iChannel], iData);
            }

            string szFormat = AnalogOutput.GetFloatFormat(m_Adam6000Type, m_byAoRange[i_iChannel]);

            // Setting the bar raises trackBar1_ValueChanged, which writes a bar-derived text and
            // turns timer1 on. The text line below then overwrites it with the exact scaled value.
            try
            {
                // Update Output track bar
                if (enRange == Adam6024_OutputRange.V0_20mA)
                {
                    lblLow.Text = "0 mA";
                    lblHigh.Text = "20 mA";
                    // Example at maximum 4095: 10 mA gives 10 x 4095 / 20 = 2047.5, rounded to 2048.
                    trackBar1.Value = Convert.ToInt32((fScaledValue * trackBar1.Maximum / 20));
                }
                else if (enRange == Adam6024_OutputRange.V4_20mA)
                {
                    lblLow.Text = "4 mA";
                    lblHigh.Text = "20 mA";
                    // Example at maximum 4095: 12 mA gives (12 - 4) x 4095 / 16 = 2047.5, rounded to 2048; values
                    // below 4 mA give a negative position.
                    trackBar1.Value = Convert.ToInt32((((double)fScaledValue - 4) * trackBar1.Maximum / 16));
                }
                else
                {
                    lblLow.Text = "0 V";
                    lblHigh.Text = "10 V";
                    // Example at maximum 65535: 5 V gives 5 x 65535 / 10 = 32767.5.
                    // Convert.ToInt32 rounds halves to the even neighbour, giving 32768.
                    trackBar1.Value = Convert.ToInt32(fScaledValue * trackBar1.Maximum / 10);
                }

                // Update Output text box
                txtOutputValue.Text = fScaledValue.ToString(szFormat);
            }
            catch
            {
                m_statusBarMain.Items[2].Text += "GetCurrentValue() failed;";
            }
        }
        /// <summary>
        /// Reads the keep-last flag into m_bStartupMode as 0 or 1 and selects the same combo index.
        /// With keep-last on, the Set as startup button is disabled.
        /// </summary>
        private void RefreshAoStartupMode(int channel)
        {
            bool enabled = false;
            if (this.adamUDP.AnalogOutput().GetChannelKeepLastValueEnabled(channel, ref enabled))
            {
                m_bStartupMode[channel] = (byte)(enabled ? 1 : 0);
                this.cbxStartupMode.SelectedIndex = m_bStartupMode[channel];
                bool state = (m_bStartupMode[channel] == 1);
                this.btnSetAsStartup.Enabled = !state;
            }
            else
            {
                m_statusBarMain.Items[2].Text += "Get Startup Mode failed;";
            }
        }
        /// <summary>
        /// Reads all AI enable flags, copies them into m_bChEnabled and the six checkboxes, and
        /// blanks the reading of each disabled channel so no stale value stays visible.
        /// </summary>
        private void RefreshAiChannelEnabled()
        {
            bool[] bChEnabled;
            if (adamUDP.AnalogInput().GetChannelEnabled(m_iAiTotal, out bChEnabled))
            {
                Array.Copy(bChEnabled, 0, m_bChEnabled, 0, m_iAiTotal);
                chkboxCh0.Checked = m_bChEnabled[0];
                chkboxCh1.Checked = m_bChEnabled[1];
                chkboxCh2.Checked = m_bChEnabled[2];
                chkboxCh3.Checked = m_bChEnabled[3];
                chkboxCh4.Checked = m_bChEnabled[4];
                chkboxCh5.Checked = m_bChEnabled[5];
                if (!m_bChEnabled[0]) txtCh0.Text = "";
                if (!m_bChEnabled[1]) txtCh1.Text = "";
                if (!m_bChEnabled[2]) txtCh2.Text = "";
                if (!m_bChEnabled[3]) txtCh3.Text = "";
                if (!m_bChEnabled[4]) txtCh4.Text = "";
                if (!m_bChEnabled[5]) txtCh5.Text = "";
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GetChannelEnabled() failed;";
            }
        }
        /// <summary>
        /// Polls the DI coils and lights the two DI lamps from the first two entries. It returns
        /// false when the read fails, so timer1_Tick counts a failure. ADAM6024 reads from coil 1
        /// and ADAM6024D from m_iDiStart.
        /// </summary>
        private bool RefreshDiLight()
        {
            int iLocationId = 1;
            if (m_Adam6000Type == Adam6000Type.ADAM6024D)
            {
                // For new flexible Modbus mapping
                iLocationId = this.m_iDiStart;
            }
            bool[] bDiStatus;//only bit
            if (adamModbus.Modbus().ReadCoilStatus(iLocationId, this.m_iDiTotal, out bDiStatus))
            {
                adamLightDI0.Value = bDiStatus[0];
                adamLightDI1.Value = bDiStatus[1];
                return true;
            }
            return false;
        }
        /// <summary>
        /// DO counterpart: ADAM6024 reads from coil 17 and ADAM6024D from m_iDoStart. btnCh_Click
        /// uses the lamp values as the current output state.
        /// </summary>
        private bool RefreshDoLight()
        {
            int iLocationId = 17;
            if (m_Adam6000Type == Adam6000Type.ADAM6024D)
            {
                // For new flexible Modbus mapping
                iLocationId = this.m_iDoStart;
            }
            bool[] bDoStatus;//only bit
            if (adamModbus.Modbus().ReadCoilStatus(iLocationId, this.m_iDoTotal, out bDoStatus))
            {
                adamLightDO0.Value = bDoStatus[0];
                adamLightDO1.Value = bDoStatus[1];
                return true;
            }
            return false;
        }
        /// <summary>
        /// Writes one AI reading into its text box, but only for enabled channels; disabled ones
        /// keep the blank set by RefreshAiChannelEnabled. Status 0 shows the value and unit in the
        /// range's format, 1 and 2 show over-range high and low, and any other status shows an
        /// invalid marker.
        /// </summary>
        private void RefreshSingleAiChannel(int i_iIndex, ref TextBox txtCh, float fValue, int i_iStatus)
        {
            if (m_bChEnabled[i_iIndex])
            {
                if (i_iStatus == 0) // u_AI_NORMAL
                {
                    string szFormat = AnalogInput.GetFloatFormat(m_Adam6000Type, m_byAiRange[i_iIndex]);
                    txtCh.Text = fValue.ToString(szFormat) + ' '
                        + AnalogInput.GetUnitName(m_Adam6000Type, m_byAiRange[i_iIndex]);
                }
                else if (i_iStatus == 1) // u_AI_OVER
                {
                    txtCh.Text = "Over(H)";
                }
                else if (i_iStatus == 2) // u_AI_UNDER
                {
                    txtCh.Text = "Over(L)";
                }
                else
                {
                    txtCh.Text = "Invalid(R)";
                }
            }
        }
        /// <summary>
        /// Reads all AI raw values and their status words with two input-register reads. It scales
        /// the values with each channel's cached range, feeds the trend window when one is open,
        /// and updates the six text boxes. Both reads must succeed, otherwise nothing is updated
        /// and it returns false. ADAM6024 reads values at 1 and status at 21; ADAM6024D uses the
        /// flexible bases.
        /// </summary>
        private bool RefreshAiChannelValue()
        {
            int iLocationId0 = 1;
            int iLocationId1 = 21;
            if (m_Adam6000Type == Adam6000Type.ADAM6024D)
            {
                // For new flexible Modbus mapping
                iLocationId0 = this.m_iAiValueStart;
                iLocationId1 = this.m_iAiStatus;
            }
            int i;
            int[] iRawValue;
            float[] fScaledValue = new float[m_iAiTotal];
            int[] iDiStatus = new int[m_iAiTotal];
            if (adamModbus.Modbus().ReadInputRegs(iLocationId0, m_iAiTotal, out iRawValue)
                && adamModbus.Modbus().ReadInputRegs(iLocationId1, m_iAiTotal, out iDiStatus))
            {
                for (i = 0; i < m_iAiTotal; i++)
                {
                    // Scaling needs the cached range code of each channel, so a range change only
                    // shows correctly after RefreshAiChannelRange has run.
                    fScaledValue[i] = AnalogInput.GetScaledValue(m_Adam6000Type, m_byAiRange[i], iRawValue[i]);
                }
                if (frmWaveScan != null)
                {
                    // The trend window takes doubles, so the floats are copied one by one.
                    double[] dbValue = new double[fScaledValue.Length];
                    i = 0;
                    for (; i < fScaledValue.Length; i++)
                    {
                        dbValue[i] = fScaledValue[i];
                    }
                    frmWaveScan.RefreshWaveScanGraph(dbValue);
                }
                RefreshSingleAiChannel(0, ref txtCh0, fScaledValue[0], iDiStatus[0]);
                RefreshSingleAiChannel(1, ref txtCh1, fScaledValue[1], iDiStatus[1]);
                RefreshSingleAiChannel(2, ref txtCh2, fScaledValue[2], iDiStatus[2]);
                RefreshSingleAiChannel(3, ref txtCh3, fScaledValue[3], iDiStatus[3]);
                RefreshSingleAiChannel(4, ref txtCh4, fScaledValue[4], iDiStatus[4]);
                RefreshSingleAiChannel(5, ref txtCh5, fScaledValue[5], iDiStatus[5]);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Reads the selected AO channel's register and shows it scaled in the current-value box.
        /// When the DI event label is visible it also reads two holding registers per AO channel
        /// from m_iAoStatus and passes this channel's pair to RefreshAoSingleChannel. In that case
        /// the result is true only if both reads succeed.
        /// </summary>
        private bool RefreshAoChannelValue(int i_iChannel)
        {
            int iLocationId0 = 11 + i_iChannel;
            int[] iAoBufferedValue, iRawStatus;

            if (m_Adam6000Type == Adam6000Type.ADAM6024D)
            {
                // For new flexible Modbus mapping
                if (this.m_support16Bit)
                {
                    iLocationId0 = this.m_iAoValueStart16Bit + i_iChannel;
                }
                else
                {
                    iLocationId0 = this.m_iAoValueStart + i_iChannel;
                }
            }
            float fScaledValue;
            string szFormat;
            bool bRet = false;
            // The address rule matches RefreshOutputValue, so both boxes show the same register.
            if (adamModbus.Modbus().ReadInputRegs(iLocationId0, 1, out iAoBufferedValue))
            {
                if (this.m_support16Bit)
                {
                    fScaledValue = AnalogOutput.GetScaledValue16Bit(m_Adam6000Type, m_byAoRange[i_iChannel], iAoBufferedValue[0]);
                }
                else
                {
                    fScaledValue = AnalogOutput.GetScaledValue(m_Adam6000Type, m_byAoRange[i_iChannel], iAoBufferedValue[0]);

                }
                szFormat = AnalogOutput.GetFloatFormat(m_Adam6000Type, m_byAoRange[i_iChannel]);
                txtCurrentValue.Text = fScaledValue.ToString(szFormat) + ' '
                    + AnalogOutput.GetUnitName(m_Adam6000Type, m_byAoRange[i_iChannel]);
                bRet = true;
            }
            if (labelDiEventStatus.Visible)
            {
                if (bRet)
                {
                    bRet = false;
                    // The status block covers all AO channels at once, m_iAoTotal x 2 registers,
                    // even though only one channel's pair is used.
                    if (adamModbus.Modbus().ReadHoldingRegs(this.m_iAoStatus, this.m_iAoTotal * 2, out iRawStatus))
                    {
                        // Each channel takes two status registers: entry ch*2 is the low word and
                        // ch*2+1 the high word. For channel 1 these are entries 2 and 3.
                        RefreshAoSingleChannel((ushort)iRawStatus[i_iChannel * 2 + 1], (ushort)iRawStatus[i_iChannel * 2]);
                        return true;
                    }
                }
            }
            return bRet;
        }
        /// <summary>
        /// EN: 1. unsigned High <br />
        /// TC: 1. 無符號 高
        /// </summary>
        /// <param name="i_iAoHighAddrStatus">unsigned High</param>
        /// <param name="i_iAoLowAddrStatus">unsigned Low</param>
        private void RefreshAoSingleChannel(ushort i_iAoHighAddrStatus, ushort i_iAoLowAddrStatus)
        {
            // Turns one AO channel's status words into a single message, and the first matching
            // bit wins. With a zero low word, only high-word bits 0, 1 and 2 are checked (DI to
            // safety, DI to startup, AO to fail-safe). Otherwise low-word bits 0, 3 and 9 come
            // first. Example: low 0x0008 with high 0x0001 gives the no-output-current message; low
            // 0 with high 0x0003 gives DI to safety.
            string szInfo = "";
            if (i_iAoLowAddrStatus == 0)
            {
                if ((i_iAoHighAddrStatus & (1 << 0)) != 0)
                {
                    szInfo = "Di Triggered to Safety Value";
                }
                else if ((i_iAoHighAddrStatus & (1 << 1)) != 0)
                {
                    szInfo = "Di Triggered to Startup Value";
                }
                else if ((i_iAoHighAddrStatus & (1 << 2)) != 0)
                {
                    szInfo = "Ao Triggered to Fail Safety Value";
                }
            }
            else
            {
                if ((i_iAoLowAddrStatus & (1 << 0)) != 0)
                {
                    szInfo = "Fail to provide AO value (UART timeout)";
                }
                else if ((i_iAoLowAddrStatus & (1 << 3)) != 0)
                {
                    szInfo = "No Output Current (Current Broken)";
                }
                else if ((i_iAoLowAddrStatus & (1 << 9)) != 0)
                {
                    szInfo = "Zero/Span Calibration Error";
                }
                else if ((i_iAoHighAddrStatus & (1 << 0)) != 0)
                {
                    szInfo = "Di Triggered to Safety Value";
                }
                else if ((i_iAoHighAddrStatus & (1 << 1)) != 0)
                {
                    szInfo = "Di Triggered to Startup Value";
                }
                else if ((i_iAoHighAddrStatus & (1 << 2)) != 0)
                {
                    szInfo = "Ao Triggered to Fail Safety Value";
                }
            }
            // The prefix is added only to a non-empty message, so an all-clear status empties the
            // label.
            if (szInfo != "")
            {
                szInfo = "Info: " + szInfo;
            }
            // The label is rewritten only when the text actually changes.
            if (this.labelDiEventStatus.Text != szInfo)
            {
                this.labelDiEventStatus.Text = szInfo;
            }
        }
        /// <summary>
        /// Fills the AI Modbus list. Enabled channels show the raw value in decimal and as
        /// four-digit hex (raw 4660 shows 1234); disabled channels show asterisks. Every row's
        /// description names the channel and its range.
        /// </summary>
        private bool RefreshModbusAiValue()
        {
            int iLocationId = 1;
            if (m_Adam6000Type == Adam6000Type.ADAM6024D)
            {
                // For new flexible Modbus mapping
                iLocationId = this.m_iAiValueStart;
            }
            int i, iDecRet;
            string szFormat;
            int[] iRawValue;
            // One read covers all AI channels, so row i always matches register base + i.
            if (adamModbus.Modbus().ReadInputRegs(iLocationId, m_iAiTotal, out iRawValue))
            {
                for (i = 0; i < m_iAiTotal; i++)
                {
                    szFormat = AnalogInput.GetRangeName(m_Adam6000Type, m_byAiRange[i]);
                    if (m_bChEnabled[i])
                    {
                        iDecRet = iRawValue[i];
                        listViewModbusAI.Items[i].SubItems[2].Text = iDecRet.ToString();
                        listViewModbusAI.Items[i].SubItems[3].Text = iDecRet.ToString("X04");
                        listViewModbusAI.Items[i].SubItems[4].Text
                            = "Ch-" + i.ToString() + " : " + szFormat;
                    }
                    else
                    {
                        listViewModbusAI.Items[i].SubItems[2].Text = "*****";
                        listViewModbusAI.Items[i].SubItems[3].Text = "****";
                        listViewModbusAI.Items[i].SubItems[4].Text
                            = "Ch-" + i.ToString() + " : " + szFormat;
                    }
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Fills the AO Modbus list from the regular AO registers (fixed base 11 for ADAM6024).
        /// With 16-bit support it also fills the second row block from the 16-bit registers. It
        /// returns true only if every read attempted succeeds.
        /// </summary>
        private bool RefreshModbusAoValue()
        {
            int iLocationId = 11;
            if (m_Adam6000Type == Adam6000Type.ADAM6024D)
            {
                // For new flexible Modbus mapping
                iLocationId = this.m_iAoValueStart;
            }
            int i, iDecRet;
            string szFormat;
            int[] iAoBufferedValue;
            bool bRet = false;
            if (adamModbus.Modbus().ReadInputRegs(iLocationId, m_iAoTotal, out iAoBufferedValue))
            {
                for (i = 0; i < m_iAoTotal; i++)
                {
                    szFormat = AnalogOutput.GetRangeName(m_Adam6000Type, m_byAoRange[i]);
                    iDecRet = iAoBufferedValue[i];
                    listViewModbusAO.Items[i].SubItems[2].Text = iDecRet.ToString();
                    listViewModbusAO.Items[i].SubItems[3].Text = iDecRet.ToString("X04");
                    listViewModbusAO.Items[i].SubItems[4].Text = "Ch-" + i.ToString() + " : " + szFormat;
                }
                bRet = true;
            }
            // The 16-bit block is read only after the regular block succeeded; a failure there
            // turns the result back to false.
            if (bRet)
            {
                if (this.m_support16Bit)
                {
                    bRet = false;
                    iLocationId = this.m_iAoValueStart16Bit;
                    if (adamModbus.Modbus().ReadInputRegs(iLocationId, m_iAoTotal, out iAoBufferedValue))
                    {
                        for (i = 0; i < m_iAoTotal; i++)
                        {
                            szFormat = AnalogOutput.GetRangeName(m_Adam6000Type, m_byAoRange[i]);
                            iDecRet = iAoBufferedValue[i];
                            // Rows after the first m_iAoTotal belong to the 16-bit block that
                            // InitialConstructor appended.
                            listViewModbusAO.Items[i + m_iAoTotal].SubItems[2].Text = iDecRet.ToString();
                            listViewModbusAO.Items[i + m_iAoTotal].SubItems[3].Text = iDecRet.ToString("X04");
                            listViewModbusAO.Items[i + m_iAoTotal].SubItems[4].Text = "Ch-" + i.ToString() + " : " + szFormat + " (16-bit)";
                        }
                        bRet = true;
                    }
                }
            }
            return bRet;
        }
        /// <summary>
        /// Converts the bar position back to engineering units for the text box. The same handler
        /// fires when code sets the bar, so those writes also rewrite the text and turn timer1 back
        /// on.
        /// </summary>
        private void trackBar1_ValueChanged(object sender, System.EventArgs e)
        {
            timer1.Enabled = false;
            int i = cbxAOChannel.SelectedIndex;
            float value = Convert.ToSingle(this.trackBar1.Value);
            Adam6024_OutputRange enRange = (Adam6024_OutputRange)m_byAoRange[i];
            if (enRange == Adam6024_OutputRange.V0_20mA)
            {
                // Example at maximum 65535: position 32768 gives 32768 x 20 / 65535 = 10.0002 mA,
                // shown as 10.000.
                value = value * 20 / trackBar1.Maximum;
            }
            else if (enRange == Adam6024_OutputRange.V4_20mA)
            {
                // Example at maximum 4095: position 2048 gives 4 + 2048 x 16 / 4095 = 12.002 mA.
                value = 4 + value * 16 / trackBar1.Maximum;
            }
            else
            {
                // Any range other than the two current ranges is treated as 0–10 V. At maximum
                // 4095, position 4095 gives 10.000.
                value = value * 10 / trackBar1.Maximum;
            }
            // Three decimals are always shown here, regardless of the range's own float format.
            txtOutputValue.Text = value.ToString("0.000");
            timer1.Enabled = true;
        }
        /// <summary>
        /// Polls the data for the page on screen. On the input tab it reads AI values (plus DI
        /// lamps while panelDO is visible) or the AI Modbus list. On the output tab it reads the AO
        /// value and DO lamps or the AO Modbus list, and on any other tab the DI control. Success
        /// counts a scan and clears failures. Failure may reconnect the Modbus socket, and
        /// otherwise counts up until polling is suspended.
        /// </summary>
        private void timer1_Tick(object sender, System.EventArgs e)
        {
            // A save/load-only page never polls: its first tick switches the timer off.
            if (m_bIsJustSaveLoad)
            {
                timer1.Enabled = false;
                return;
            }
            m_statusBarMain.Items[1].ForeColor = Color.Black;
            // The status text is rebuilt each tick, and each branch below appends its result to
            // it.
            m_statusBarMain.Items[1].Text = "Polling (Interval=" + timer1.Interval.ToString() + "ms): ";
            bool bRet;
            if (this.tabControlMain.SelectedTab == this.tabPageInput)
            {
                if (this.tabControlInput.SelectedIndex == 0)
                {
                    bRet = RefreshAiChannelValue();
                    if (this.panelDO.Visible)
                    {
                        bRet &= RefreshDiLight();
                    }
                }
                else
                {
                    bRet = RefreshModbusAiValue();
                }
            }
            else if (this.tabControlMain.SelectedTab == this.tabPageOutput)
            {
                if (this.tabControlOutput.SelectedIndex == 0)
                {
                    // The non-short-circuit & runs both reads every tick, even when the first
                    // fails.
                    bRet = RefreshAoChannelValue(this.cbxAOChannel.SelectedIndex) & RefreshDoLight();
                }
                else
                {
                    bRet = RefreshModbusAoValue();
                }
            }
            else
            {
                // The DI tab's control does its own Modbus read and reports success the same way.
                bRet = this.m_userCtlAoDiSetting.RefreshDiModbusValue();
            }

            if (bRet)
            {
                m_iScanCount++;
                m_iFailCount = 0;
                m_statusBarMain.Items[1].BackColor = Color.Lime;
                m_statusBarMain.Items[1].Text += m_iScanCount.ToString() + " times...";
            }
            else
            {
                // Only a socket that reports itself disconnected is reconnected. A successful
                // reconnect returns before the failure counter and the suspension check, so that
                // tick counts as neither success nor failure.
                if (this.adamModbus != null && !this.adamModbus.Connected)
                {
                    this.adamModbus.Disconnect();
                    if (this.adamModbus.Connect(this.adamModbus.GetIP(),
                        System.Net.Sockets.ProtocolType.Tcp, this.adamModbus.GetPort()))
                    {
                        m_statusBarMain.Items[1].BackColor = Color.Lime;
                        m_statusBarMain.Items[1].Text += "Reconnect() done.";
                        return;
                    }
                    else
                    {
                        m_statusBarMain.Items[1].BackColor = Color.Yellow;
                        m_statusBarMain.Items[1].Text += "Reconnect() failed!";
                    }
                }
                // A failed reconnect still falls through here and counts as a failure.
                m_iFailCount++;
                m_statusBarMain.Items[1].BackColor = Color.Yellow;
                m_statusBarMain.Items[1].Text += m_iFailCount.ToString() + " failures...";
            }
            // With the threshold above 5, the sixth consecutive failure suspends polling. It
            // restarts only when a handler turns timer1 on again.
            if (m_iFailCount > 5)
            {
                timer1.Enabled = false;
                m_statusBarMain.Items[1].BackColor = Color.Red;
                m_statusBarMain.Items[1].ForeColor = Color.White;
                m_statusBarMain.Items[1].Text += " polling suspended!!";
                System.Windows.Forms.MessageBox.Show(
                    "Failed more than 5 times! Please check the physical connection!",
                    "Error",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Hand,
                    System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }
            // m_iScanCount stays 0 until the first success, so this also collects on every tick
            // before then. Later it runs on each 50th success and on every failing tick while the
            // count sits on a multiple of 50.
            if (m_iScanCount % 50 == 0)
            {
                GC.Collect();
            }
        }
        /// <summary>
        /// Applies the range chosen in the combo to the selected AI channel and shows a
        /// confirmation.
        /// </summary>
        private void btnApplyAIConfig_Click(object sender, System.EventArgs e)
        {
            timer1.Enabled = false;
            ApplyAIConfig(cbxAIChannel.SelectedIndex, cbxInputRange.SelectedIndex, true);
            timer1.Enabled = true;
        }
        /// <summary>
        /// Converts the combo index to a range code, writes it, and on success re-caches the range
        /// without touching the combo. A failure always shows an error box, even when bShowDone is
        /// false.
        /// </summary>
        private void ApplyAIConfig(int idxChannel, int idxRange, bool bShowDone)
        {
            int iChannel = idxChannel;
            byte byRangeCode = AnalogInput.GetRangeCode(m_Adam6000Type, idxRange);
            if (adamUDP.AnalogInput().SetInputRange(iChannel, byRangeCode))
            {
                if (bShowDone) System.Windows.Forms.MessageBox.Show("Change range configuration done!", "Information");
                RefreshAiChannelRange(iChannel, false);
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Change range configuration failed!", "Error",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Hand,
                    System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }
        }
        /// <summary>
        /// The combo index is converted to a device code before writing, matching what SaveConfig
        /// stores.
        /// </summary>
        private void btnApplyIntegration_Click(object sender, System.EventArgs e)
        {
            timer1.Enabled = false;
            ApplyIntegration(AnalogInput.GetIntegrationCode(AdamType.Adam6000, cbxIntegration.SelectedIndex), true);
            timer1.Enabled = true;
        }
        /// <summary>
        /// After a successful write the code is read back, so the combo shows what the module
        /// accepted.
        /// </summary>
        private void ApplyIntegration(byte byIntegration, bool bShowDone)
        {
            if (adamUDP.AnalogInput().SetIntegration(byIntegration))
            {
                if (bShowDone) System.Windows.Forms.MessageBox.Show("Change integration done!", "Information");
                RefreshIntegration();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Change integration failed!", "Error",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Hand,
                    System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }
        }
        /// <summary>
        /// Opens the AI zero-calibration dialog with polling paused. Firmware that passes the 6.03
        /// check gets a per-channel item list built from all cached AI ranges. Older firmware gets
        /// a single calibration name based on channel 0's range.
        /// </summary>
        private void btnZeroCalib_Click(object sender, System.EventArgs e)
        {
            string szTitle, szCalibName;
            FormAICalibration frmCalibration;
            FormAICalibration.CaliType enCaliType = FormAICalibration.CaliType.Zero;
            timer1.Enabled = false;
            szTitle = "ADAM-6024 zero calibration";

            if (UtClass.ChkFwSup(ref this.adamUDP, (float)6.03) == 1)
            {
                // The byte ranges are boxed into an object array because BuildCalibItemList takes
                // objects.
                object[] ranges = new object[this.m_byAiRange.Length];
                for (int i = 0; i < this.m_byAiRange.Length; i++)
                {
                    ranges[i] = this.m_byAiRange[i];
                }
                List<CalibrationItem> items = FormAICalibration.BuildCalibItemList(ranges, this.m_Adam6000Type, enCaliType);
                frmCalibration = new FormAICalibration(ref adamUDP, enCaliType, -1, szTitle, items);
            }
            else
            {
                szCalibName = AnalogInput.GetZeroCalibrationName(m_Adam6000Type, m_byAiRange[0]);
                frmCalibration = new FormAICalibration(ref adamUDP, enCaliType, -1, szTitle, szCalibName);
            }
            frmCalibration.ShowDialog();
            // The dialog is disposed right after it closes, and polling resumes.
            frmCalibration.Dispose();
            frmCalibration = null;
            timer1.Enabled = true;
        }
        /// <summary>
        /// Span version of btnZeroCalib_Click, with the same firmware split and channel-0 fallback.
        /// </summary>
        private void btnSpanCalib_Click(object sender, System.EventArgs e)
        {
            string szTitle, szCalibName;
            FormAICalibration frmCalibration;
            FormAICalibration.CaliType enCaliType = FormAICalibration.CaliType.Span;
            timer1.Enabled = false;
            szTitle = "ADAM-6024 Span calibration";

            if (UtClass.ChkFwSup(ref this.adamUDP, (float)6.03) == 1)
            {
                object[] ranges = new object[this.m_byAiRange.Length];
                for (int i = 0; i < this.m_byAiRange.Length; i++)
                {
                    ranges[i] = this.m_byAiRange[i];
                }
                List<CalibrationItem> items = FormAICalibration.BuildCalibItemList(ranges, this.m_Adam6000Type, enCaliType);
                frmCalibration = new FormAICalibration(ref adamUDP, enCaliType, -1, szTitle, items);
            }
            else
            {
                szCalibName = AnalogInput.GetSpanCalibrationName(m_Adam6000Type, m_byAiRange[0]);
                frmCalibration = new FormAICalibration(ref adamUDP, enCaliType, -1, szTitle, szCalibName);
            }
            frmCalibration.ShowDialog();
            frmCalibration.Dispose();
            frmCalibration = null;
            timer1.Enabled = true;
        }
        /// <summary>
        /// Sends the six checkbox states as the enable mask, then re-caches every channel's range
        /// without touching the range combo.
        /// </summary>
        private void btnApplyCh_Click(object sender, System.EventArgs e)
        {
            timer1.Enabled = false;
            bool[] bChEnabled = new bool[m_iAiTotal];
            bChEnabled[0] = chkboxCh0.Checked;
            bChEnabled[1] = chkboxCh1.Checked;
            bChEnabled[2] = chkboxCh2.Checked;
            bChEnabled[3] = chkboxCh3.Checked;
            bChEnabled[4] = chkboxCh4.Checked;
            bChEnabled[5] = chkboxCh5.Checked;
            ApplyCh(bChEnabled, true);
            RefreshAiChannelRange(5, false);
            RefreshAiChannelRange(4, false);
            RefreshAiChannelRange(3, false);
            RefreshAiChannelRange(2, false);
            RefreshAiChannelRange(1, false);
            RefreshAiChannelRange(0, false);
            timer1.Enabled = true;
        }
        /// <summary>
        /// On success RefreshAiChannelEnabled reloads m_bChEnabled from the module. LoadConfig
        /// relies on this before it applies AI ranges.
        /// </summary>
        private void ApplyCh(bool[] bChEnabled, bool bShowDone)
        {
            if (adamUDP.AnalogInput().SetChannelEnabled(bChEnabled))
            {
                if (bShowDone) System.Windows.Forms.MessageBox.Show("Change channel setting done!", "Information");
                RefreshAiChannelEnabled();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Change channel setting failed!", "Error",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Hand,
                    System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }
        }
        /// <summary>
        /// Applies the selected output range with confirmation, which also refreshes every display
        /// of that channel.
        /// </summary>
        private void btnApplyAOConfig_Click(object sender, System.EventArgs e)
        {
            timer1.Enabled = false;
            ApplyAOConfig(cbxAOChannel.SelectedIndex, cbxOutputRange.SelectedIndex, true);
            timer1.Enabled = true;
        }
        /// <summary>
        /// Writes an AO range code. Only with bShowDone does it re-read the range and refresh the
        /// channel's value, startup, output, mapper and safety displays; a silent call from
        /// LoadConfig leaves m_byAoRange unchanged.
        /// </summary>
        private void ApplyAOConfig(int idxChannel, int idxRange, bool bShowDone)
        {
            int iChannel = idxChannel;
            byte byRangeCode = AnalogOutput.GetRangeCode(m_Adam6000Type, idxRange);
            if (adamUDP.AnalogOutput().SetConfiguration(iChannel, byRangeCode))
            {
                if (bShowDone)
                {
                    System.Windows.Forms.MessageBox.Show("Change output range done!", "Information");
                    RefreshAoChannelRange(iChannel, true);
                    RefreshAoChannelValue(iChannel); // Get and RefreshStartup() and RefreshCurrentValue()
                    RefreshStartup(iChannel, true);
                    RefreshOutputValue(iChannel);
                    if (this.m_isSupportAiToAoMapper)
                    {
                        RefreshAiToAoMapper();
                    }
                    RefreshSafety(iChannel, true);
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Change output range failed!", "Error",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Hand,
                    System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }
        }
        private void btnApplyOutput_Click(object sender, System.EventArgs e)
        {
            ApplyOutput();
        }
        /// <summary>
        /// Writes the typed value to the selected AO channel through Modbus.
        /// UpdateOutTraceBarFromTxtValue clamps the text and maps it onto the track bar, and the
        /// bar position is the raw register value sent. After a pause the value and bar are read
        /// back from the module.
        /// </summary>
        private void ApplyOutput()
        {
            int i = cbxAOChannel.SelectedIndex;
            // The address rule matches RefreshOutputValue, so the write and the read-back hit the
            // same register.
            int iLocationId = 11 + i;
            if (m_Adam6000Type == Adam6000Type.ADAM6024D)
            {
                // For new flexible Modbus mapping
                if (this.m_support16Bit)
                {
                    iLocationId = this.m_iAoValueStart16Bit + i;
                }
                else
                {
                    iLocationId = this.m_iAoValueStart + i;
                }
            }
            timer1.Enabled = false;
            // Invalid text shows an error and resumes polling without writing anything.
            if(!this.UpdateOutTraceBarFromTxtValue(i))
            {
                System.Windows.Forms.MessageBox.Show("The value is invalid!", "Error",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Hand,
                    System.Windows.Forms.MessageBoxDefaultButton.Button1);
                timer1.Enabled = true;
                return;
            }
            // The raw value sent is the bar position. At maximum 4095, 12 mA on 4–20 mA becomes
            // 2047.5, stored in the bar as 2047.
            int iData = trackBar1.Value;
            if (adamModbus.Modbus().PresetSingleReg(iLocationId, iData))
            {
                System.Threading.Thread.Sleep(500);// for FW issue
                RefreshAoChannelValue(i);
                RefreshOutputValue(i);
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Change current value failed!", "Error",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Hand,
                    System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }
            timer1.Enabled = true;
        }
        /// <summary>
        /// Parses the text, clamps it to the channel's range, scales it to 0..Maximum and moves the
        /// bar there. Any exception from parsing or from the bar assignment returns false.
        /// </summary>
        private bool UpdateOutTraceBarFromTxtValue(int iChannel)
        {
            try
            {
                float fValue = UtClass.ConvertUSSingle(txtOutputValue.Text);
                Adam6024_OutputRange enRange = (Adam6024_OutputRange)m_byAoRange[iChannel];
                if (enRange == Adam6024_OutputRange.V0_20mA)
                {
                    if (fValue > 20) fValue = 20;
                    else if (fValue < (float)0.0) fValue = (float)0.0;
                    fValue = fValue * trackBar1.Maximum / 20;
                }
                else if (enRange == Adam6024_OutputRange.V4_20mA)
                {
                    if (fValue > 20) fValue = 20;
                    else if (fValue < 4) fValue = 4;
                    // Example at maximum 4095: 25 mA is clamped to 20 and lands on 4095; 2 mA is
                    // clamped to 4 and lands on 0.
                    fValue = (fValue - 4) * trackBar1.Maximum / 16;
                }
                else
                {
                    if (fValue > 10) fValue = 10;
                    else if (fValue < (float)0.0) fValue = (float)0.0;
                    // Example at maximum 65535: 2.5 V gives 16383.75, which the cast below stores
                    // as 16383.
                    fValue = fValue * trackBar1.Maximum / 10;
                }
                // The cast truncates: 12.001 mA at maximum 4095 gives 2047.76, stored as 2047.
                trackBar1.Value = (int)fValue;
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Stores the typed value as the selected channel's startup value. The text is first turned
        /// into a raw value through the track bar.
        /// </summary>
        private void btnSetAsStartup_Click(object sender, EventArgs e)
        {
            timer1.Enabled = false;
            if (!this.UpdateOutTraceBarFromTxtValue(cbxAOChannel.SelectedIndex))
            {
                System.Windows.Forms.MessageBox.Show("The value is invalid!", "Error",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Hand,
                    System.Windows.Forms.MessageBoxDefaultButton.Button1);
                timer1.Enabled = true;
                return;
            }
            SetAsStartup(cbxAOChannel.SelectedIndex, trackBar1.Value, true);
            timer1.Enabled = true;
        }
        /// <summary>
        /// Writes the startup value in 16-bit or regular form to match m_support16Bit, then shows
        /// the new startup value and moves the output bar and text to it. Those two controls now
        /// show the startup value, not the live output.
        /// </summary>
        private void SetAsStartup(int idxChannel, int iSatrtUpValue, bool bShowDone)
        {
            int i = idxChannel;
            int iData = iSatrtUpValue;
            bool bSuccess;
            if (this.m_support16Bit)
            {
                bSuccess = this.adamUDP.AnalogOutput().SetStartupValue16Bit(i, iData);
            }
            else
            {
                bSuccess = this.adamUDP.AnalogOutput().SetStartupValue(i, iData);
            }
            if (bSuccess)
            {
                if (bShowDone) System.Windows.Forms.MessageBox.Show("Set to startup value done!", "Information");
                RefreshStartup(i, true);
                UpdateOutTrackBarAndTextBox(i, iData);
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Set to startup value failed!", "Error",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Hand,
                    System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }
        }
        /// <summary>
        /// Safety counterpart of SetAsStartup: it always writes the 16-bit form, then refreshes the
        /// safety display and moves the bar and text to the new value.
        /// </summary>
        private void SetAsSafety(int idxChannel, int iSafetyUpValue, bool bShowDone)
        {
            int i = idxChannel;
            int iData = iSafetyUpValue;
            bool bSuccess = this.adamUDP.AnalogOutput().SetSafetyValue16Bit(i, iData);

            if (bSuccess)
            {
                if (bShowDone) System.Windows.Forms.MessageBox.Show("Set to safety value done!", "Information");
                RefreshSafety(i, true);
                UpdateOutTrackBarAndTextBox(i, iData);
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Set to safety value failed!", "Error",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Hand,
                    System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }
        }
        /// <summary>
        /// Toggles one digital output: it writes 0 if the lamp is lit and 1 otherwise, so the new
        /// state depends on the last polled lamp value. ADAM6024 coils start at 17, ADAM6024D coils
        /// at m_iDoStart.
        /// </summary>
        private void btnCh_Click(int i_iCh, AdamLight light)
        {
            int iLocationId = 17 + i_iCh;
            if (m_Adam6000Type == Adam6000Type.ADAM6024D)
            {
                // For new flexible Modbus mapping
                iLocationId = this.m_iDoStart + i_iCh;
            }
            timer1.Enabled = false;
            int iData;
            if (light.Value == true) iData = 0; else iData = 1;
            if (adamModbus.Modbus().ForceSingleCoil(iLocationId, iData))
            {
                // Re-reading the lamps right away shows the new output state without waiting for
                // the next tick.
                RefreshDoLight();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Set digital output failed!", "Error",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Hand,
                    System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }
            timer1.Enabled = true;
        }
        private void btnDOCh0_Click(object sender, EventArgs e)
        {
            btnCh_Click(0, adamLightDO0);
        }
        private void btnDOCh1_Click(object sender, EventArgs e)
        {
            btnCh_Click(1, adamLightDO1);
        }
        /// <summary>
        /// Opens the AO zero-trim dialog for the selected channel, named after the current range's
        /// zero calibration point.
        /// </summary>
        private void btnTrimZero_Click(object sender, System.EventArgs e)
        {
            timer1.Enabled = false;
            int i = cbxAOChannel.SelectedIndex;
            string szTitle, szCalibName;
            szCalibName = AnalogOutput.GetZeroCalibrationName(m_Adam6000Type, m_byAoRange[i]);
            szTitle = "ADAM-6024 trim for " + szCalibName;
            FormAOCalibration frmCalibration = new FormAOCalibration(ref adamUDP, (int)FormAOCalibration.CaliType.Zero, -1, i, szTitle, szCalibName);
            frmCalibration.ShowDialog();
            frmCalibration.Dispose();
            timer1.Enabled = true;
        }
        /// <summary>
        /// Span version of btnTrimZero_Click, named after the current range's span calibration
        /// point.
        /// </summary>
        private void btnTrimSpan_Click(object sender, System.EventArgs e)
        {
            timer1.Enabled = false;
            int i = cbxAOChannel.SelectedIndex;
            string szTitle, szCalibName;
            szCalibName = AnalogOutput.GetSpanCalibrationName(m_Adam6000Type, m_byAoRange[i]);
            szTitle = "ADAM-6024 trim for " + szCalibName;
            FormAOCalibration frmCalibration = new FormAOCalibration(ref adamUDP, (int)FormAOCalibration.CaliType.Span, -1, i, szTitle, szCalibName);
            frmCalibration.ShowDialog();
            frmCalibration.Dispose();
            timer1.Enabled = true;
        }

        //WaveScan
        private void btnWaveScan_Click(object sender, EventArgs e)
        {
            // Stop walking timer
            timer1.Enabled = false;

            // Get setting 
            float[] fValueHigh = new float[m_iAiTotal];
            // Collects each AI channel's range limits and unit for the trend window, which
            // receives timer1, the enable flags and the polling interval. While it is open, each
            // successful AI poll forwards values to it because frmWaveScan is non-null.
            float[] fValueLow = new float[m_iAiTotal];
            string[] szUnit = new string[m_iAiTotal];
            for (int i = 0; i<m_iAiTotal; i++)
            {
                AnalogInput.GetRangeHighLow(m_Adam6000Type, m_byAiRange[i], out fValueHigh[i], out fValueLow[i]);
                szUnit[i] = AnalogInput.GetUnitName(m_Adam6000Type, m_byAiRange[i]);
            }

            if (frmWaveScan != null)
            {
                frmWaveScan = null;
            }
            frmWaveScan = new FormWaveScan(m_Adam6000Type.ToString(),
                ref timer1, ref m_bChEnabled, m_iAiTotal, ref fValueHigh, ref fValueLow, ref szUnit, m_iTimeout[3]);
            frmWaveScan.ShowDialog();
            frmWaveScan.Dispose();
            // Clearing the field stops RefreshAiChannelValue from forwarding values once the
            // window is gone.
            frmWaveScan = null;

            // Restart Walking timer
            timer1.Interval = m_iTimeout[3];
            timer1.Enabled = true;
        }
        private void trackBar1_MouseUp(object sender, MouseEventArgs e)
        {
        }
        private void btnSave_Click(object sender, EventArgs e)
        {
            SaveConfig();
        }
        private void btnLoad_Click(object sender, EventArgs e)
        {
            LoadConfig();
        }
        #endregion
        #region Common function
        /// <summary>
        /// Asks which sections to save, then for a file name, and writes the chosen cached settings
        /// as tables of a DataSet named CFG_ plus the module type; LoadConfig checks that name. The
        /// IO section comes from the caches and the integration combo. Stream and access-control
        /// settings are read from the module on first use, with one retry. Any exception shows its
        /// message, and polling resumes at the end.
        /// </summary>
        public void SaveConfig()
        {
            // Stop refresh
            timer1.Enabled = false;
            bool bChkIO = true, bChkNetwork = false, bChkAccessCtl = false, bChkStream = false;
            FormChoose6kSaveConfig frmChoose = new FormChoose6kSaveConfig(m_Adam6000Type, m_bIsLocalLanModule);
            // Cancelling the section chooser disposes it and restarts polling without saving.
            if (frmChoose.ShowDialog() == DialogResult.OK)
            {
                bChkIO = frmChoose.bIOConfiguration;
                bChkNetwork = frmChoose.bNetwork;
                bChkAccessCtl = frmChoose.bAccessCtl;
                bChkStream = frmChoose.bStream;
                frmChoose.Dispose();
                frmChoose = null;
            }
            else
            {
                frmChoose.Dispose();
                frmChoose = null;
                timer1.Enabled = true;
                return;
            }

            // open a file
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "xml files (*.xml)|*.xml";
            dialog.FilterIndex = 2;
            dialog.RestoreDirectory = true;
            // Default name CFG_ plus the module type, the same text LoadConfig expects as the
            // DataSet name.
            dialog.FileName = "CFG_" + m_Adam6000Type.ToString();

            // output I/O configuration
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    DataSet dataSet = new DataSet("CFG_" + m_Adam6000Type.ToString()); ;
                    DataTable table;
                    DataRow row;

                    // MODULE
                    if (bChkIO)
                    {
                        table = new DataTable("Module");
                        table.Columns.Add("IntegrationTime");
                        row = table.NewRow();
                        // Integration is stored as the device code converted from the combo index,
                        // the form ApplyIntegration takes directly.
                        row["IntegrationTime"] = AnalogInput.GetIntegrationCode(AdamType.Adam6000, cbxIntegration.SelectedIndex).ToString();
                        table.Rows.Add(row);
                        dataSet.Tables.Add(table);

                        // AI ranges
                        table = new DataTable("AiRange");
                        for (int i = 0; i < m_iAiTotal; i++)
                        {
                            table.Columns.Add("Ch" + i.ToString());
                        }
                        row = table.NewRow();
                        // Each per-channel table has one row with one column per channel, named
                        // Ch0, Ch1 and so on. Range codes are stored as text.
                        for (int i = 0; i < table.Columns.Count; i++)
                        {
                            row[i] = m_byAiRange[i].ToString();
                        }
                        table.Rows.Add(row);
                        dataSet.Tables.Add(table);

                        // AI channel mask
                        table = new DataTable("AiMask");
                        for (int i = 0; i < m_iAiTotal; i++)
                        {
                            table.Columns.Add("Ch" + i.ToString());
                        }
                        row = table.NewRow();
                        for (int i = 0; i < table.Columns.Count; i++)
                        {
                            // Enable flags are stored as True/False text, which LoadConfig reads
                            // back with Convert.ToBoolean.
                            row[i] = m_bChEnabled[i].ToString();
                        }
                        table.Rows.Add(row);
                        dataSet.Tables.Add(table);

                        // AO ranges
                        table = new DataTable("AoRange");
                        for (int i = 0; i < m_iAoTotal; i++)
                        {
                            table.Columns.Add("Ch" + i.ToString());
                        }
                        row = table.NewRow();
                        for (int i = 0; i < table.Columns.Count; i++)
                        {
                            row[i] = m_byAoRange[i].ToString();
                        }
                        table.Rows.Add(row);
                        dataSet.Tables.Add(table);

                        // AO startup value
                        table = new DataTable("AoStartup");
                        for (int i = 0; i < m_iAoTotal; i++)
                        {
                            table.Columns.Add("Ch" + i.ToString());
                        }
                        row = table.NewRow();
                        for (int i = 0; i < table.Columns.Count; i++)
                        {
                            // Startup values are saved raw, so reloading them only gives the same
                            // output with the same AO range and bit width.
                            row[i] = m_iStartup[i].ToString();
                        }
                        table.Rows.Add(row);
                        dataSet.Tables.Add(table);

                        // The startup-mode table is written only when the keep-last probe
                        // succeeded, and LoadConfig applies it under the same condition.
                        if (this.m_isSupportKeepLastValueEanbled)
                        {
                            // AO startup mode
                            table = new DataTable("AoStartupMode");
                            for (int i = 0; i < m_iAoTotal; i++)
                            {
                                table.Columns.Add("Ch" + i.ToString());
                            }
                            row = table.NewRow();
                            for (int i = 0; i < table.Columns.Count; i++)
                            {
                                row[i] = this.m_bStartupMode[i].ToString();
                            }
                            table.Rows.Add(row);
                            dataSet.Tables.Add(table);
                        }
                    }

                    // STREAM
                    if (bChkStream)
                    {
                        // Stream settings are read at most once while the cache flag stays set,
                        // retrying once on failure.
                        if (!m_bIsRefreshStreamEvent)
                        {
                            m_bIsRefreshStreamEvent = RefreshStreamEvent();
                            if (!m_bIsRefreshStreamEvent) m_bIsRefreshStreamEvent = RefreshStreamEvent();
                        }

                        if (m_bIsRefreshStreamEvent)
                        {
                            // Stream - Interval
                            table = new DataTable("Stream");
                            table.Columns.Add("Interval");
                            row = table.NewRow();
                            row["Interval"] = m_StreamInterval.ToString();
                            table.Rows.Add(row);
                            dataSet.Tables.Add(table);

                            //  Stream - IP
                            table = new DataTable("StreamIP");
                            for (int i = 0; i < m_StreamIP.Length; i++)
                            {
                                table.Columns.Add("IP" + i.ToString());
                            }
                            row = table.NewRow();
                            for (int i = 0; i < table.Columns.Count; i++)
                            {
                                row[i] = m_StreamIP[i].ToString();
                            }
                            table.Rows.Add(row);
                            dataSet.Tables.Add(table);

                            //  Stream - Mask
                            table = new DataTable("StreamMask");
                            for (int i = 0; i < m_StreamMask.Length; i++)
                            {
                                table.Columns.Add("IP" + i.ToString());
                            }
                            row = table.NewRow();
                            for (int i = 0; i < table.Columns.Count; i++)
                            {
                                row[i] = m_StreamMask[i].ToString();
                            }
                            table.Rows.Add(row);
                            dataSet.Tables.Add(table);
                        }
                        else
                        {
                            // A failed stream read aborts the whole save: nothing is written to
                            // disk, and polling restarts.
                            System.Windows.Forms.MessageBox.Show(
                                "RefreshStreamEvent() failed!",
                                "Error",
                                System.Windows.Forms.MessageBoxButtons.OK,
                                System.Windows.Forms.MessageBoxIcon.Hand,
                                System.Windows.Forms.MessageBoxDefaultButton.Button1);
                            timer1.Enabled = true;
                            return;
                        }
                    }

                    // SECURITY
                    if (bChkAccessCtl)
                    {
                        // Access control uses the same lazy read with one retry, but a failure
                        // only warns and the save continues without the security tables.
                        if (!m_bIsRefreshSecurity)
                        {
                            m_bIsRefreshSecurity = RefreshSecurity();
                            if (!m_bIsRefreshSecurity) m_bIsRefreshSecurity = RefreshSecurity();
                        }

                        if (m_bIsRefreshSecurity)
                        {
                            // Security - State
                            table = new DataTable("SecurityState");
                            for (int i = 0; i < m_SecurityState.Length; i++)
                            {
                                table.Columns.Add("IP" + i.ToString());
                            }
                            row = table.NewRow();
                            for (int i = 0; i < table.Columns.Count; i++)
                            {
                                row[i] = m_SecurityState[i].ToString();
                            }
                            table.Rows.Add(row);
                            dataSet.Tables.Add(table);

                            // Security - Mode
                            table = new DataTable("SecurityMode");
                            for (int i = 0; i < m_SecurityMode.Length; i++)
                            {
                                table.Columns.Add("IP" + i.ToString());
                            }
                            row = table.NewRow();
                            for (int i = 0; i < table.Columns.Count; i++)
                            {
                                row[i] = m_SecurityMode[i].ToString();
                            }
                            table.Rows.Add(row);
                            dataSet.Tables.Add(table);

                            // Eight tables, SecurityIP0 to SecurityIP7, each with one row of six
                            // byte columns.
                            for (int i = 0; i < 8; i++)
                            {
                                // Security - IPCheck-IP-X
                                table = new DataTable("SecurityIP" + i.ToString());
                                for (int j = 0; j < m_SecurityIP[i].Length; j++)
                                {
                                    table.Columns.Add("IP" + j.ToString());
                                }
                                row = table.NewRow();
                                for (int j = 0; j < table.Columns.Count; j++)
                                {
                                    row[j] = m_SecurityIP[i][j].ToString();
                                }
                                table.Rows.Add(row);
                                dataSet.Tables.Add(table);
                            }
                        }
                        else
                        {
                            System.Windows.Forms.MessageBox.Show(
                                "RefreshSecurity() failed! Support firmware : after V3.01.",
                                "Error",
                                System.Windows.Forms.MessageBoxButtons.OK,
                                System.Windows.Forms.MessageBoxIcon.Hand,
                                System.Windows.Forms.MessageBoxDefaultButton.Button1);
                        }
                    }

                    // NETWORK
                    if (bChkNetwork && m_bIsLocalLanModule)
                    {
                        // Network values come from the caller's device-list entry, formatted as
                        // dotted quads, not read from the module.
                        AdamInformation adamObject = (AdamInformation)m_adamList[m_iIndex];
                        table = new DataTable("Network");
                        table.Columns.Add("IP");
                        table.Columns.Add("Subnet");
                        table.Columns.Add("Gateway");
                        table.Columns.Add("HostIdle");
                        row = table.NewRow();
                        row["IP"] = string.Format("{0}.{1}.{2}.{3}", adamObject.IP[0], adamObject.IP[1], adamObject.IP[2], adamObject.IP[3]);
                        row["Subnet"] = string.Format("{0}.{1}.{2}.{3}", adamObject.Subnet[0], adamObject.Subnet[1], adamObject.Subnet[2], adamObject.Subnet[3]);
                        row["Gateway"] = string.Format("{0}.{1}.{2}.{3}", adamObject.Gateway[0], adamObject.Gateway[1], adamObject.Gateway[2], adamObject.Gateway[3]);
                        row["HostIdle"] = adamObject.HostIdleTime.ToString();
                        table.Rows.Add(row);
                        dataSet.Tables.Add(table);
                    }

                    // Save xml
                    Cursor.Current = Cursors.WaitCursor;
                    // All chosen tables go to the file in one write, after every section has been
                    // built.
                    Advantech.IOUserCtl.ClassBasicFcn.SaveXmlDataset(dialog.FileName, ref dataSet);
                    Cursor.Current = Cursors.Default;
                }
                catch (Exception ee)
                {
                    string szTips = ee.Message;
                    string title = "Exception";
                    System.Windows.Forms.MessageBox.Show(
                        szTips,
                        title,
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Hand,
                        System.Windows.Forms.MessageBoxDefaultButton.Button1);
                }
            }
            timer1.Enabled = true;
        }
        /// <summary>
        /// Applies a saved configuration to the module in a fixed order: integration, AI enable
        /// mask, AI ranges, AO ranges, AO startup values and modes, streaming, access control, and
        /// finally network. Missing tables are skipped. A progress window stays up during the
        /// steps, and an exception at any step shows its message and stops the rest.
        /// </summary>
        public void LoadConfig()
        {
            // Stop refresh
            timer1.Enabled = false;
            FormPrompt frmPrompt = new FormPrompt();
            frmPrompt.label1.Text = "Loading configuration.....";

            // open a file
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "xml files (*.xml)|*.xml";
            dialog.FilterIndex = 0;
            dialog.RestoreDirectory = true;

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    frmPrompt.Show();
                    frmPrompt.IncreaseBar(20);
                    frmPrompt.Update();

                    // Load xml
                    DataSet dataSet;
                    if (Advantech.IOUserCtl.ClassBasicFcn.GetXmlDataset(dialog.FileName, out dataSet))
                    {
                        // Check dataSet name
                        if (dataSet.DataSetName != ("CFG_" + m_Adam6000Type))
                        {
                            System.Windows.Forms.MessageBox.Show(
                                "The file is illegal!\nPlease select the configuration file of " + m_Adam6000Type,
                                "Error",
                                System.Windows.Forms.MessageBoxButtons.OK,
                                System.Windows.Forms.MessageBoxIcon.Hand,
                                System.Windows.Forms.MessageBoxDefaultButton.Button1);
                            if (frmPrompt != null)
                            {
                                frmPrompt.Close();
                                frmPrompt = null;
                            }
                            return;
                        }

                        // Table of module
                        DataTable table = dataSet.Tables["Module"];
                        if (table != null)
                        {
                            // The saved value is already a device code, so it goes straight to
                            // ApplyIntegration without the combo.
                            ApplyIntegration(Convert.ToByte(table.Rows[0]["IntegrationTime"].ToString()), false);
                        }
                        m_UpdateForm.Update();

                        // Apply AI channel mask
                        table = dataSet.Tables["AiMask"];
                        // The mask is applied before the ranges because ApplyCh refreshes
                        // m_bChEnabled, which the range loop below uses to skip disabled channels.
                        if (table != null)
                        {
                            // The mask length follows the file's column count, not m_iAiTotal.
                            bool[] bChEnabled = new bool[table.Columns.Count];
                            DataRow row = (DataRow)table.Rows[0];
                            for (int i = 0; i < table.Columns.Count; i++)
                            {
                                bChEnabled[i] = Convert.ToBoolean(row[i]);
                            }
                            ApplyCh(bChEnabled, false);
                        }
                        m_UpdateForm.Update();

                        frmPrompt.IncreaseBar(30);
                        frmPrompt.Update();

                        // Apply AI ranges
                        table = dataSet.Tables["AiRange"];
                        if (table != null)
                        {
                            DataRow row = (DataRow)table.Rows[0];
                            Cursor.Current = Cursors.WaitCursor;
                            // Ranges go only to channels enabled after the mask step. Each saved
                            // code becomes a combo index, which ApplyAIConfig turns back into a
                            // code.
                            for (int i = 0; i < table.Columns.Count; i++)
                            {
                                if (m_bChEnabled[i])
                                {
                                    if (i == table.Columns.Count - 1)
                                    {
                                        ApplyAIConfig(i, AnalogInput.GetRangeIndex(m_Adam6000Type, Convert.ToByte(row[i])), false);
                                    }
                                    else
                                    {
                                        ApplyAIConfig(i, AnalogInput.GetRangeIndex(m_Adam6000Type, Convert.ToByte(row[i])), false);
                                    }
                                }
                            }
                            Cursor.Current = Cursors.Default;
                        }
                        m_UpdateForm.Update();

                        frmPrompt.IncreaseBar(40);
                        frmPrompt.Update();

                        // Apply AO ranges
                        table = dataSet.Tables["AoRange"];
                        if (table != null)
                        {
                            DataRow row = (DataRow)table.Rows[0];
                            Cursor.Current = Cursors.WaitCursor;
                            // Every AO channel gets its range silently, so no AO display is
                            // refreshed here.
                            for (int i = 0; i < table.Columns.Count; i++)
                            {
                                if (i == table.Columns.Count - 1)
                                {
                                    ApplyAOConfig(i, AnalogOutput.GetRangeIndex(m_Adam6000Type, Convert.ToByte(row[i])), false);
                                }
                                else
                                {
                                    ApplyAOConfig(i, AnalogOutput.GetRangeIndex(m_Adam6000Type, Convert.ToByte(row[i])), false);
                                }
                            }
                            Cursor.Current = Cursors.Default;
                        }
                        m_UpdateForm.Update();

                        frmPrompt.IncreaseBar(50);
                        frmPrompt.Update();

                        // Apply AO startup value
                        table = dataSet.Tables["AoStartup"];
                        if (table != null)
                        {
                            DataRow row = (DataRow)table.Rows[0];

                            Cursor.Current = Cursors.WaitCursor;
                            // Raw startup values go through SetAsStartup, which writes the 16-bit
                            // or regular form according to this module's firmware, not the file.
                            for (int i = 0; i < table.Columns.Count; i++)
                            {
                                if (i == table.Columns.Count - 1)
                                {
                                    SetAsStartup(i, Convert.ToInt32(row[i]), false);
                                }
                                else
                                {
                                    SetAsStartup(i, Convert.ToInt32(row[i]), false);
                                }
                            }
                            Cursor.Current = Cursors.Default;
                        }
                        // Startup modes are applied only where the keep-last probe succeeded. Each
                        // saved 0 or 1 is compared with StartupMode.KeepLastValue.
                        if (this.m_isSupportKeepLastValueEanbled)
                        {
                            // Apply AO startup mode
                            table = dataSet.Tables["AoStartupMode"];
                            if (table != null)
                            {
                                DataRow row = (DataRow)table.Rows[0];

                                Cursor.Current = Cursors.WaitCursor;
                                for (int i = 0; i < table.Columns.Count; i++)
                                {
                                    if (i == table.Columns.Count - 1)
                                    {
                                        this.ApplyAoStartupMode(i, Convert.ToByte(row[i]), false);
                                    }
                                    else
                                    {
                                        this.ApplyAoStartupMode(i, Convert.ToByte(row[i]), false);
                                    }
                                }
                                Cursor.Current = Cursors.Default;
                            }
                        }
                        frmPrompt.IncreaseBar(60);
                        frmPrompt.Update();

                        // Apply Stream
                        if (dataSet.Tables["Stream"] != null
                            && dataSet.Tables["StreamIP"] != null
                            && dataSet.Tables["StreamMask"] != null)
                        {
                            // Streaming is applied only when all three stream tables exist, and
                            // these defaults are then replaced from them.
                            int iStreamInterval = 50;
                            string[] StreamIP = null;
                            bool[] StreamMask = null;

                            // Stream - Interval
                            table = dataSet.Tables["Stream"];
                            if (table != null)
                            {
                                iStreamInterval = Convert.ToInt32(table.Rows[0]["Interval"].ToString());
                            }

                            // Stream - IP
                            table = dataSet.Tables["StreamIP"];
                            if (table != null)
                            {
                                StreamIP = new string[table.Columns.Count];
                                DataRow row = (DataRow)table.Rows[0];
                                for (int i = 0; i < table.Columns.Count; i++)
                                {
                                    StreamIP[i] = row[i].ToString();
                                }
                            }
                            // Stream - Mask
                            table = dataSet.Tables["StreamMask"];
                            if (table != null)
                            {
                                StreamMask = new bool[table.Columns.Count];
                                DataRow row = (DataRow)table.Rows[0];
                                for (int i = 0; i < table.Columns.Count; i++)
                                {
                                    StreamMask[i] = Convert.ToBoolean(row[i]);
                                }
                            }
                            // ApplyStreamEvent needs at least eight entries in each array; a
                            // shorter table throws and ends the load through the catch below.
                            if (ApplyStreamEvent(iStreamInterval, StreamMask, StreamIP))
                            {
                                // Clearing the cache flag makes the next save read the new
                                // settings back from the module.
                                m_bIsRefreshStreamEvent = false;
                            }
                            else
                            {
                                System.Windows.Forms.MessageBox.Show(
                                    "ApplyStreamEvent() failed!",
                                    "Error",
                                    System.Windows.Forms.MessageBoxButtons.OK,
                                    System.Windows.Forms.MessageBoxIcon.Hand,
                                    System.Windows.Forms.MessageBoxDefaultButton.Button1);
                            }
                            m_UpdateForm.Update();
                        }

                        frmPrompt.IncreaseBar(80);
                        frmPrompt.Update();

                        // Apply Security
                        if (dataSet.Tables["SecurityState"] != null
                            && dataSet.Tables["SecurityMode"] != null
                            && dataSet.Tables["SecurityIP0"] != null)
                        {

                            // Security - State
                            bool[] bState = null;
                            table = dataSet.Tables["SecurityState"];
                            if (table != null)
                            {
                                bState = new bool[table.Columns.Count];
                                DataRow row = (DataRow)table.Rows[0];
                                for (int i = 0; i < table.Columns.Count; i++)
                                {
                                    bState[i] = Convert.ToBoolean(row[i]);
                                }
                            }

                            // Security - Mode
                            int[] iMode = null;
                            table = dataSet.Tables["SecurityMode"];
                            if (table != null)
                            {
                                iMode = new int[table.Columns.Count];
                                DataRow row = (DataRow)table.Rows[0];
                                for (int i = 0; i < table.Columns.Count; i++)
                                {
                                    iMode[i] = Convert.ToInt32(row[i]);
                                }
                            }

                            // Security - IPCheck-IP-X
                            byte[][] IP = new byte[8][];
                            // Missing SecurityIPn tables leave their slot null, which
                            // SetAccessControl_Config then receives for that entry.
                            for (int i = 0; i < 8; i++)
                            {
                                table = dataSet.Tables["SecurityIP" + i.ToString()];
                                if (table != null)
                                {
                                    IP[i] = new byte[table.Columns.Count];
                                    DataRow row = (DataRow)table.Rows[0];
                                    for (int j = 0; j < table.Columns.Count; j++)
                                    {
                                        IP[i][j] = Convert.ToByte(row[j]);
                                    }
                                }
                            }

                            // Apply
                            if (m_bIsJustSaveLoad && m_bPwdPass == false)
                            {
                                // On the save/load-only page the password is checked once before
                                // access control is written. The TLS mode falls back to Disable if
                                // it cannot be read, and a passing check sets m_bPwdPass so later
                                // loads skip the prompt.
                                TlsSecurityMode enTlsSecurityModeEnable;
                                if (!UtPasswordUtility.GetTlsSecurityModeEnable(ref adamUDP, out enTlsSecurityModeEnable)) enTlsSecurityModeEnable = TlsSecurityMode.Disable;
                                AdamInformation adaminfo = (AdamInformation)m_adamList[m_iIndex];
                                m_bPwdPass = UtPasswordUtility.ValidatePasswordWithPreSetValue(ref m_tlsServer, adamUDP.GetIP(), AdamType.Adam6000, ref adaminfo, enTlsSecurityModeEnable, null);
                                frmPrompt.Update();
                                m_UpdateForm.Update();
                            }
                            if (m_bPwdPass)
                            {
                                if (ApplySecurity(bState, iMode, IP))
                                {
                                    m_bIsRefreshSecurity = false;
                                }
                                else
                                {
                                    System.Windows.Forms.MessageBox.Show(
                                        "ApplySecurity() failed!  Support firmware : after V3.01.",
                                        "Error",
                                        System.Windows.Forms.MessageBoxButtons.OK,
                                        System.Windows.Forms.MessageBoxIcon.Hand,
                                        System.Windows.Forms.MessageBoxDefaultButton.Button1);
                                }
                            }
                            else
                            {
                                System.Windows.Forms.MessageBox.Show(
                                    "Password is incorrect. ApplySecurity() failed!",
                                    "Error",
                                    System.Windows.Forms.MessageBoxButtons.OK,
                                    System.Windows.Forms.MessageBoxIcon.Hand,
                                    System.Windows.Forms.MessageBoxDefaultButton.Button1);
                            }
                            m_UpdateForm.Update();
                        }

                        frmPrompt.IncreaseBar(100);
                        frmPrompt.Update();

                        // A short pause keeps the full progress bar visible before the window
                        // closes.
                        System.Threading.Thread.Sleep(100);

                        frmPrompt.Close();
                        frmPrompt = null;

                        // Apply Network
                        if (m_bIsLocalLanModule)
                        {
                            // Network comes last because a changed IP reconnects both sockets. A
                            // successful ApplyNetwork returns at once, which skips the timer
                            // restart at the end. ApplyNetwork itself restarts the timer only when
                            // the IP stays the same.
                            table = dataSet.Tables["Network"];
                            if (table != null)
                            {
                                string strIP = table.Rows[0]["IP"].ToString();
                                string strSubnet = table.Rows[0]["Subnet"].ToString();
                                string strGateway = table.Rows[0]["Gateway"].ToString();
                                string strHostIdle = table.Rows[0]["HostIdle"].ToString();
                                if (ApplyNetwork(strIP, strSubnet, strGateway, strHostIdle)) return;
                                System.Windows.Forms.MessageBox.Show(
                                    "ApplyNetwork() failed!",
                                    "Error",
                                    System.Windows.Forms.MessageBoxButtons.OK,
                                    System.Windows.Forms.MessageBoxIcon.Hand,
                                    System.Windows.Forms.MessageBoxDefaultButton.Button1);
                                if (frmPrompt != null)
                                {
                                    frmPrompt.Close();
                                    frmPrompt = null;
                                }
                            }
                        }
                    }
                }
                catch (Exception ee)
                {
                    string szTips = ee.Message;
                    string title = "Exception";
                    System.Windows.Forms.MessageBox.Show(
                        szTips,
                        title,
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Hand,
                        System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    // The progress window is closed on any exception so it does not stay on
                    // screen.
                    if (frmPrompt != null)
                    {
                        frmPrompt.Close();
                        frmPrompt = null;
                    }
                }
            }
            timer1.Enabled = true;
        }
        #region Stream
        /// <summary>
        /// Reads the streaming interval, then the mask and target address of all eight entries into
        /// the caches. A failed read returns false, with earlier entries already updated.
        /// </summary>
        private bool RefreshStreamEvent()
        {
            bool bRet = false;
            int iValue;
            if (adamUDP.Configuration().GetDataStreamingInterval(out iValue))
            {
                m_StreamInterval = iValue;
                bRet = true;
            }
            if (bRet)
            {
                int i;
                bool bMask;
                string szIP;
                for (i = 0; i < 8; i++)
                {
                    if (adamUDP.Configuration().GetDataStreamingMask(i, out bMask)
                        && adamUDP.Configuration().GetDataStreamingIP(i, out szIP))
                    {
                        m_StreamMask[i] = bMask;
                        m_StreamIP[i] = szIP;
                    }
                    else
                    {
                        bRet = false;
                        break;
                    }
                }
            }
            return bRet;
        }
        /// <summary>
        /// Writes the interval, then each entry's mask and address. Both arrays must hold at least
        /// 8 elements. It stops and returns false at the first failed write, after an error box.
        /// </summary>
        private bool ApplyStreamEvent(int iInterval, bool[] StreamMask, string[] StreamIP)
        {
            bool bRet = false;
            if (StreamMask == null || StreamIP == null) return false;
            if (adamUDP.Configuration().SetDataStreamingInterval(iInterval))
            {
                bRet = true;
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(
                    "Change interval failed!",
                    "Error",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Hand,
                    System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }

            if (bRet)
            {
                int i;
                for (i = 0; i < 8; i++)
                {
                    if (!adamUDP.Configuration().SetDataStreamingMask(i, StreamMask[i])
                        || !adamUDP.Configuration().SetDataStreamingIP(i, StreamIP[i]))
                    {
                        System.Windows.Forms.MessageBox.Show(
                            "Change Host information failed!",
                            "Error",
                            System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Hand,
                            System.Windows.Forms.MessageBoxDefaultButton.Button1);
                        bRet = false;
                        break;
                    }
                }
            }
            return bRet;
        }
        #endregion
        #region Security
        /// <summary>
        /// Reads the eight access-control entries into the caches. A failure on any entry returns
        /// false, with earlier entries already copied.
        /// </summary>
        private bool RefreshSecurity()
        {
            bool bRet = false;
            bool bState = false;
            int iMode = -1;
            byte[] byIP_MAC = null;
            for (int i = 0; i < 8; i++)
            {
                if (adamUDP.Configuration().GetAccessControl_Config(i, out bState, out iMode, out byIP_MAC))
                {
                    // The copy length is the returned array's length, which must fit the six-byte
                    // slot allocated in InitialConstructor.
                    Array.Copy(byIP_MAC, 0, m_SecurityIP[i], 0, byIP_MAC.Length);
                    m_SecurityState[i] = bState;
                    m_SecurityMode[i] = iMode;
                    bRet = true;
                }
                else
                {
                    bRet = false;
                    break;
                }
            }
            return bRet;
        }
        /// <summary>
        /// Writes eight access-control entries with a 100 ms pause before each. All three arrays
        /// must hold eight entries. The first failure shows an error and returns false.
        /// </summary>
        private bool ApplySecurity(bool[] bState, int[] iMode, byte[][] byIP_MAC)
        {
            bool bRet = false;
            if (bState == null || iMode == null || byIP_MAC == null) return bRet;
            for (int i = 0; i < 8; i++)
            {
                System.Threading.Thread.Sleep(100);
                if (adamUDP.Configuration().SetAccessControl_Config(i, bState[i], iMode[i], byIP_MAC[i]))
                {
                    bRet = true;
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show(
                        "SetAccessControl_Config() failed!",
                        "Error",
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Hand,
                        System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    bRet = false;
                    break;
                }
            }
            return bRet;
        }
        #endregion
        #region Network
        /// <summary>
        /// Validates the four strings into a copy of this module's entry, showing a message for
        /// each invalid field. Only if all four pass does it write and save the settings, wait, and
        /// update the caller's list. When the IP changed it rebuilds the tree and reconnects both
        /// sockets to the new address; otherwise it copies the entry back and restarts polling.
        /// </summary>
        private bool ApplyNetwork(
            string strIP,
            string strSubnet,
            string strGateway,
            string strHostIdle)
        {
            bool bReturn = true;
            int i;
            AdamInformation adamObject = (AdamInformation)m_adamList[m_iIndex];
            AdamInformation adamTemp = new AdamInformation();
            // The validators write into adamTemp, so the caller's entry changes only after the
            // module accepts the new settings.
            adamObject.CopyTo(ref adamTemp);

            if (!IsValidIP(strIP, ref adamTemp))
            {
                System.Windows.Forms.MessageBox.Show(
                    "The IP address is invalid!",
                    "Error",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Hand,
                    System.Windows.Forms.MessageBoxDefaultButton.Button1);
                bReturn = false;
            }
            if (!IsValidSubnet(strSubnet, ref adamTemp))
            {
                System.Windows.Forms.MessageBox.Show(
                    "The subnet address is invalid!",
                    "Error",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Hand,
                    System.Windows.Forms.MessageBoxDefaultButton.Button1);
                bReturn = false;
            }
            if (!IsValidGateway(strGateway, ref adamTemp))
            {
                System.Windows.Forms.MessageBox.Show(
                    "The default gateway is invalid!",
                    "Error",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Hand,
                    System.Windows.Forms.MessageBoxDefaultButton.Button1);
                bReturn = false;
            }
            if (!IsValidIdle(strHostIdle, ref adamTemp))
            {
                // The message shows 10–255 for HWT_FB3 modules and 5–4095 for others, matching
                // IsValidIdle.
                if (adamTemp.HardwareType[1] == (int)HardwareType.HWT_FB3)
                {
                    System.Windows.Forms.MessageBox.Show(
                        "The host idle time must be between 10~255!",
                        "Error",
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Hand,
                        System.Windows.Forms.MessageBoxDefaultButton.Button1);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show(
                        "The host idle time must be between 5~4095!",
                        "Error",
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Hand,
                        System.Windows.Forms.MessageBoxDefaultButton.Button1);
                }
                bReturn = false;
            }

            if (bReturn)
            {
                // The IP information is written first and saved with a second call, both with the
                // caller's timeout entry 2.
                if (UtClass.SetAdamInformationEx(AdamInfoType.IPAddress, m_iTimeout[2], adamTemp))
                {
                    UtClass.SetAdamInformationEx(AdamInfoType.Save, m_iTimeout[2], adamTemp);
                    // Waiting apply
                    FormWait frmWait = new FormWait(8000);
                    frmWait.ShowDialog();
                    frmWait.Dispose();
                    System.Windows.Forms.MessageBox.Show(
                        "Change network done!", "Information");

                    // Only an IP change rebuilds the tree and reconnects. Subnet, gateway and idle
                    // changes are just copied back.
                    if (adamTemp.IP[0] != adamObject.IP[0]
                        || adamTemp.IP[1] != adamObject.IP[1]
                        || adamTemp.IP[2] != adamObject.IP[2]
                        || adamTemp.IP[3] != adamObject.IP[3])
                    {
                        adamTemp.CopyTo(ref adamObject);
                        // The tree is cleared and refilled from the whole device list inside
                        // BeginUpdate/EndUpdate, so it redraws once.
                        tcpTree.BeginUpdate();
                        FormUDPSearch.ClearNodes(ref tcpTree);
                        for (i = 0; i < m_adamList.Count; i++) // Adam
                        {
                            AdamInformation adamObjectTemp = (AdamInformation)m_adamList[i];
                            FormUDPSearch.InsertNode(ref tcpTree, i, adamObjectTemp);
                        }
                        tcpTree.EndUpdate();
                        AdamType ModuleType = adamUDP.AdamSeriesType;
                        adamUDP.Disconnect();
                        // UDP and, when present, Modbus TCP sockets reconnect to the new address
                        // with the same series type.
                        adamUDP.Connect(ModuleType, strIP, System.Net.Sockets.ProtocolType.Udp);
                        if (adamModbus != null)
                        {
                            adamModbus.Disconnect();
                            adamModbus.Connect(ModuleType, strIP, System.Net.Sockets.ProtocolType.Tcp);
                        }
                    }
                    else
                    {
                        adamTemp.CopyTo(ref adamObject);
                        timer1.Enabled = true;
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show(
                        "Change network failed!",
                        "Error",
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Hand,
                        System.Windows.Forms.MessageBoxDefaultButton.Button1);
                }
            }
            return bReturn;
        }
        #endregion
        /// <summary>
        /// Turns keep-last-value on only when the chosen index equals StartupMode.KeepLastValue. It
        /// then re-reads the mode, so the combo and the Set as startup button follow the module.
        /// </summary>
        private void ApplyAoStartupMode(int idxChannel, int idxStartupMode, bool bShowDone)
        {
            int i;
            bool bKeepLastValue = false;
            i = idxChannel;
            if (idxStartupMode == (int)StartupMode.KeepLastValue)
            {
                bKeepLastValue = true;
            }
            if (this.adamUDP.AnalogOutput().SetChannelKeepLastValueEnabled(
                i, bKeepLastValue))
            {
                System.Threading.Thread.Sleep(50);// for FW issue
                if (bShowDone)
                {
                    System.Windows.Forms.MessageBox.Show(
                        "Set AO Startup Mode done!", "Information");
                }
                RefreshAoStartupMode(i);
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(
                    "Set AO Startup Mode failed!", "Error",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Hand,
                    System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }
        }
        private void btnApplyStartupMode_Click(object sender, EventArgs e)
        {
            timer1.Enabled = false;
            this.ApplyAoStartupMode(this.cbxAOChannel.SelectedIndex, cbxStartupMode.SelectedIndex, true);
            timer1.Enabled = true;
        }
        private void btnApplyAiAoMapper_Click(object sender, EventArgs e)
        {
            timer1.Enabled = false;
            this.ApplyAiAoMapper(this.cbxAOChannel.SelectedIndex, this.cbxMapperAiCh);
            timer1.Enabled = true;

        }
        /// <summary>
        /// Links the selected AO channel to the chosen AI channel, or sends 255 to unlink when
        /// Enable is unticked, then refreshes the mapper view, which switches to the matching page.
        /// </summary>
        private void ApplyAiAoMapper(int selectedIndex, ComboBox cbxMapperAiCh)
        {
            int i = selectedIndex; // AO Ch
            int v = 255;
            if (this.chbxAiAoMapper.Checked == true)
            {
                v = cbxMapperAiCh.SelectedIndex;
            }
            if (adamUDP.AnalogOutput().SetAIToAOMapperChannel(i, v))
            {
                System.Windows.Forms.MessageBox.Show(
                        "Set AO Mapper done!", "Information");
                RefreshAiToAoMapper();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(
                        "Set AO Mapper failed!", "Error",
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Hand,
                        System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }
        }

        private void btnApplyMapperBoundry_Click(object sender, EventArgs e)
        {
            this.timer1.Enabled = false;
            this.ApplyMapperBoundry(this.cbxAOChannel.SelectedIndex);
            this.timer1.Enabled = true;
        }
        /// <summary>
        /// Checks that the four limit boxes are numbers, then checks them against the ranges of the
        /// mapped AI channel and of this AO channel. It writes the AO limits before the AI limits.
        /// Example: with AI range limits 0 and 10, an AI minimum of -1 is rejected and the valid
        /// limits are shown. If the AI write fails after the AO write, the AO limits stay written.
        /// </summary>
        private void ApplyMapperBoundry(int iAoCh)
        {
            float aoMin;
            try
            {
                aoMin = Convert.ToSingle(this.txbMapperAoMin.Text);
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show(
                       "Invalid AO Minimum value!", "Error",
                       System.Windows.Forms.MessageBoxButtons.OK,
                       System.Windows.Forms.MessageBoxIcon.Hand);
                return;
            }
            float aoMax;
            try
            {
                aoMax = Convert.ToSingle(this.txbMapperAoMax.Text);
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show(
                       "Invalid AO Maximum value!", "Error",
                       System.Windows.Forms.MessageBoxButtons.OK,
                       System.Windows.Forms.MessageBoxIcon.Hand);
                return;
            }
            float aiMin;
            try
            {
                aiMin = Convert.ToSingle(this.txbMapperAiMin.Text);
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show(
                       "Invalid AI Minimum value!", "Error",
                       System.Windows.Forms.MessageBoxButtons.OK,
                       System.Windows.Forms.MessageBoxIcon.Hand);
                return;
            }
            float aiMax;
            try
            {
                aiMax = Convert.ToSingle(this.txbMapperAiMax.Text);
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show(
                       "Invalid AI Maximum value!", "Error",
                       System.Windows.Forms.MessageBoxButtons.OK,
                       System.Windows.Forms.MessageBoxIcon.Hand);
                return;
            }
            int aiCh = 0;
            // Only a successful read returning 255 (no mapping) rejects. If the read fails, aiCh
            // stays 0 and channel 0's range is used for the check.
            if (adamUDP.AnalogOutput().GetAIToAOMapperChannel(iAoCh, out aiCh) && aiCh == 255)
            {
                System.Windows.Forms.MessageBox.Show(
                   "Invalid AI Channel!", "Error",
                   System.Windows.Forms.MessageBoxButtons.OK,
                   System.Windows.Forms.MessageBoxIcon.Hand);
                return;
            }
            float aiHigh, aiLow, aoHigh, aoLow;
            AnalogInput.GetRangeHighLow(m_Adam6000Type, m_byAiRange[aiCh], out aiHigh, out aiLow);
            if (aiMin < aiLow || aiMax > aiHigh)
            {
                System.Windows.Forms.MessageBox.Show(
                       "AI Range is not match with AI Channel! The valid range is " + aiLow + " to " + aiHigh + ".", "Error",
                       System.Windows.Forms.MessageBoxButtons.OK,
                       System.Windows.Forms.MessageBoxIcon.Hand);
                return;
            }
            AnalogOutput.GetRangeHighLow(m_Adam6000Type, m_byAoRange[iAoCh], out aoHigh, out aoLow);
            if (aoMin < aoLow || aoMax > aoHigh)
            {
                System.Windows.Forms.MessageBox.Show(
                       "AO Range is not match with AO Channel! The valid range is " + aoLow + " to " + aoHigh + ".", "Error",
                       System.Windows.Forms.MessageBoxButtons.OK,
                       System.Windows.Forms.MessageBoxIcon.Hand);
                return;
            }
            if (!this.adamUDP.AnalogOutput().SetAIToAOMapperAOBoundry(iAoCh, aoMin, aoMax))
            {
                System.Windows.Forms.MessageBox.Show(
                       "Set AO Mapper Boundry failed!", "Error",
                       System.Windows.Forms.MessageBoxButtons.OK,
                       System.Windows.Forms.MessageBoxIcon.Hand);
                return;
            }
            if (this.adamUDP.AnalogOutput().SetAIToAOMapperAIBoundry(iAoCh, aiMin, aiMax))
            {
                System.Windows.Forms.MessageBox.Show(
                    "Set Mapper Boundry done!", "Information");
                RefreshAiToAoMapper();
                return;
            }
            System.Windows.Forms.MessageBox.Show(
                   "Set AI Mapper Boundry failed!", "Error",
                   System.Windows.Forms.MessageBoxButtons.OK,
                   System.Windows.Forms.MessageBoxIcon.Hand);
        }
        /// <summary>
        /// Builds the mask from the two FSV checkboxes, one entry per DO channel, and applies it
        /// with confirmation.
        /// </summary>
        private void btnApplyWDT_Click(object sender, EventArgs e)
        {
            this.timer1.Enabled = false;
            int i;
            bool[] bWDT = new bool[m_iDoTotal];
            i = 0;
            this.ApplyWDT(0, ref i, ref this.cbxWDT0, ref bWDT);
            this.ApplyWDT(1, ref i, ref this.cbxWDT1, ref bWDT);
            this.ApplyWDT_Click(bWDT, true);
            this.timer1.Enabled = true;
        }
        /// <summary>
        /// Same running-counter pattern as RefreshWDTCheck, bounded by m_iDoTotal. The slot is
        /// picked by the counter, not the channel argument.
        /// </summary>
        private void ApplyWDT(int i_iCh, ref int i_iCount, ref CheckBox cbxWDT, ref bool[] i_bWDT)
        {
            if (i_iCount < m_iDoTotal)
            {
                i_bWDT[i_iCount] = cbxWDT.Checked;
                i_iCount++;
            }
        }
        /// <summary>
        /// Reads the current enable and FSV flags first, so the write changes only the mask. The
        /// mask sent has m_iDoTotal entries, and success re-reads the checkboxes from the module.
        /// </summary>
        private void ApplyWDT_Click(bool[] bWDT, bool bShowOk)
        {
            bool[] aWDT;
            bool bEnabled = false, bIsFsv = false;
            if (!adamUDP.DigitalOutput().GetWDTMask(out bEnabled, out bIsFsv, out aWDT))
            {
                System.Windows.Forms.MessageBox.Show(
                    "Readback WDT failed!", "Error",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Hand,
                    System.Windows.Forms.MessageBoxDefaultButton.Button1);
                return;
            }
            if (adamUDP.DigitalOutput().SetWDTMask(bEnabled, bIsFsv, bWDT))
            {
                if (bShowOk) System.Windows.Forms.MessageBox.Show("Set WDT mask done!", "Information");
                RefreshWDT();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Set WDT mask failed!", "Error",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Hand,
                    System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }
        }
        /// <summary>
        /// Turns the typed value into a raw 16-bit value through the track bar and stores it as the
        /// selected channel's safety value.
        /// </summary>
        private void btnSetAsSafety_Click(object sender, EventArgs e)
        {
            this.timer1.Enabled = false;
            if (!this.UpdateOutTraceBarFromTxtValue(cbxAOChannel.SelectedIndex))
            {
                System.Windows.Forms.MessageBox.Show("The value is invalid!", "Error",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Hand,
                    System.Windows.Forms.MessageBoxDefaultButton.Button1);
                timer1.Enabled = true;
                return;
            }
            SetAsSafety(cbxAOChannel.SelectedIndex, trackBar1.Value, true);
            timer1.Enabled = true;
        }

        #region Common check function
        /// <summary>
        /// Accepts exactly four dot-separated parts of one to three characters, each 0–255, and
        /// rejects 0.0.0.0. Bytes go into adamObject.IP as they are parsed, so a rejected string
        /// may leave earlier bytes changed. A non-numeric part makes Convert.ToInt32 throw, and
        /// that exception reaches LoadConfig's catch.
        /// </summary>
        private bool IsValidIP(string i_szIP, ref AdamInformation adamObject)
        {
            int i, iValue;
            string[] szTemp;
            szTemp = i_szIP.Split('.');
            if (szTemp.Length == 4)
            {
                for (i = 0; i < 4; i++)
                {
                    if (szTemp[i].Length > 0 && szTemp[i].Length <= 3)
                    {
                        iValue = Convert.ToInt32(szTemp[i]);
                        if (iValue >= 0 && iValue <= 255)
                        {
                            adamObject.IP[i] = Convert.ToByte(iValue);
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                if (adamObject.IP[0] == 0 &&
                    adamObject.IP[1] == 0 &&
                    adamObject.IP[2] == 0 &&
                    adamObject.IP[3] == 0)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
            return true;
        }
        private bool IsValidSubnet(string i_szSubnet, ref AdamInformation adamObject)
        {
            int i, iValue;
            string[] szTemp;
            bool bConti = false;

            szTemp = i_szSubnet.Split('.');
            if (szTemp.Length == 4)
            {
                for (i = 0; i < 4; i++)
                {
                    if (szTemp[i].Length > 0 && szTemp[i].Length <= 3)
                    {
                        iValue = Convert.ToInt32(szTemp[i]);
                        if (iValue >= 0 && iValue <= 255)
                        {
                            if (i == 3 && iValue == 255) return false;
                            adamObject.Subnet[i] = Convert.ToByte(iValue);
                            // Bits are scanned from most to least significant, and bConti carries
                            // across octets, so the mask is checked as one 32-bit run.
                            for (int j = 0; j < 8; j++)
                            {
                                if (((iValue >> (7 - j)) & 1) > 0)
                                {
                                    if (bConti) return false;
                                }
                                else
                                {
                                    bConti = true;
                                }
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Four parts of one to three digits, each 0–255. Any such gateway is accepted, including
        /// 0.0.0.0.
        /// </summary>
        private bool IsValidGateway(string i_szGateway, ref AdamInformation adamObject)
        {
            int i, iValue;
            string[] szTemp;

            szTemp = i_szGateway.Split('.');
            if (szTemp.Length == 4)
            {
                for (i = 0; i < 4; i++)
                {
                    if (szTemp[i].Length > 0 && szTemp[i].Length <= 3)
                    {
                        iValue = Convert.ToInt32(szTemp[i]);
                        if (iValue >= 0 && iValue <= 255)
                        {
                            adamObject.Gateway[i] = Convert.ToByte(iValue);
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Accepts the idle time by hardware type: HWT_FB1 5–4095, HWT_FB3 10–255, HWT_GW 5–4095 or
        /// exactly 0. Other types, values outside these ranges, and empty text fail. Example: 0 is
        /// accepted only for HWT_GW.
        /// </summary>
        private bool IsValidIdle(string i_szIdleTime, ref AdamInformation adamObject)
        {
            if (i_szIdleTime.Length > 0)
            {
                int iIdleTime = Convert.ToInt32(i_szIdleTime);
                if (adamObject.HardwareType[1] == (int)HardwareType.HWT_FB1
                    && iIdleTime >= 5 && iIdleTime <= 4095)
                {
                    adamObject.HostIdleTime = iIdleTime;
                    return true;
                }
                else if (adamObject.HardwareType[1] == (int)HardwareType.HWT_FB3
                    && iIdleTime >= 10 && iIdleTime <= 255)
                {
                    adamObject.HostIdleTime = iIdleTime;
                    return true;
                }
                else if (adamObject.HardwareType[1] == (int)HardwareType.HWT_GW
                    && iIdleTime >= 5 && iIdleTime <= 4095)
                {
                    adamObject.HostIdleTime = iIdleTime;
                    return true;
                }
                else if (adamObject.HardwareType[1] == (int)HardwareType.HWT_GW
                    && iIdleTime == 0)
                {
                    adamObject.HostIdleTime = iIdleTime;
                    return true;
                }
            }
            return false;
        }
        #endregion

        #endregion
    }
}
