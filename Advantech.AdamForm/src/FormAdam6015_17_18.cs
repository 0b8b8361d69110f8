/*
 * Configuration and polling panel for an ADAM-6015, ADAM-6017 or ADAM-6018 analog input module.
 * Settings such as ranges, the channel mask, integration, averaging, burn-out detection, streaming
 * and access control go through the adamUDP socket, while values, lights and reset coils go over
 * Modbus through adamModbus. A constructor stores the sockets and model, and InitialConstructor
 * builds the model-specific controls, list rows and per-channel caches. The Load handler, or the
 * save/load constructor, then fills those caches from the device before timer1 starts. Each tick
 * polls only the selected tab, counts consecutive failures, and either reconnects the Modbus
 * socket or suspends polling after six failures. SaveConfig and LoadConfig move I/O, stream,
 * access-control and network settings to and from an XML DataSet whose name must match the model.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using Advantech.Adam;
using Advantech.IOUserCtl;
using System.Net.Sockets;
using System.Data;

namespace Advantech.AdamForm
{
    /// <summary>
    /// Form for one ADAM-6015, ADAM-6017 or ADAM-6018 module. Its three constructors differ in
    /// which sockets, list and tree they receive. The flags they set decide whether polling runs,
    /// whether the network section can be saved and loaded, and whether a password check guards
    /// access-control writes.
    /// </summary>
    public class FormAdam6015_17_18 : Form
    {
        private Panel panel1;
        private Button btnApplyIntegration;
        /// <summary>
        /// Holds the two designer entries, 50Hz and 60Hz. Its index is converted to and from a
        /// device code with GetIntegrationCode and GetIntegrationIndex.
        /// </summary>
        private ComboBox cbxIntegration;
        private Label label2;
        private Panel panel3;
        private Button btnApplyConfig;
        /// <summary>
        /// Holds channel numbers followed by "All", so its index is either a channel number or
        /// m_iAiTotal.
        /// </summary>
        private ComboBox cbxChannel;
        /// <summary>
        /// Holds range names in range-index order, filled by InitialConstructor.
        /// </summary>
        private ComboBox cbxInputRange;
        private Label label3;
        private Label label1;
        /// <summary>
        /// Five tabs in the order channel, average, current, maximum and minimum. The selected
        /// index decides what each tick polls and what a tab change refreshes.
        /// </summary>
        private TabControl tabControlChannel;
        private TabPage tabPageChannel;
        private Panel panelDO;
        /// <summary>
        /// Eight output lights for DO 0 to DO 7. RefreshLight sets their Value from the coils, and
        /// btnCh_Click reads that Value to choose the new state.
        /// </summary>
        private Advantech.Graph.AdamLight adamLightDO7;
        private Advantech.Graph.AdamLight adamLightDO6;
        private Advantech.Graph.AdamLight adamLightDO5;
        private Advantech.Graph.AdamLight adamLightDO4;
        private Advantech.Graph.AdamLight adamLightDO3;
        private Advantech.Graph.AdamLight adamLightDO2;
        private Advantech.Graph.AdamLight adamLightDO1;
        private Advantech.Graph.AdamLight adamLightDO0;
        /// <summary>
        /// DO toggle buttons. Each handler passes its index and light to btnCh_Click. ADAM-6017
        /// hides DO 2 to DO 7, and ADAM-6015 hides the whole panel.
        /// </summary>
        private Button btnCh7;
        private Button btnCh6;
        private Button btnCh5;
        private Button btnCh4;
        private Button btnCh3;
        private Button btnCh2;
        private Button btnCh1;
        private Button btnCh0;
        private Button btnApplyCh;
        /// <summary>
        /// A value box and an enable check box per channel. btnApplyCh_Click reads the check boxes,
        /// and RefreshSingleChannel or RefreshSingleChannelBurn writes the boxes.
        /// </summary>
        private TextBox txtCh7;
        private CheckBox chkboxCh7;
        private TextBox txtCh6;
        private CheckBox chkboxCh6;
        private TextBox txtCh5;
        private CheckBox chkboxCh5;
        private TextBox txtCh4;
        private CheckBox chkboxCh4;
        private TextBox txtCh3;
        private CheckBox chkboxCh3;
        private TextBox txtCh2;
        private CheckBox chkboxCh2;
        private TextBox txtCh1;
        private CheckBox chkboxCh1;
        private TextBox txtCh0;
        private CheckBox chkboxCh0;
        private TabPage tabPageAveSetting;
        /// <summary>
        /// Average value box, written by RefreshAverageValue on the average tab.
        /// </summary>
        private TextBox txtAve;
        private Label label4;
        private Button btnApplyAve;
        /// <summary>
        /// Per-channel average check boxes, each beside a read-only box showing that channel's
        /// range name.
        /// </summary>
        private TextBox txtAve7;
        private CheckBox chkboxAve7;
        private TextBox txtAve6;
        private CheckBox chkboxAve6;
        private TextBox txtAve5;
        private CheckBox chkboxAve5;
        private TextBox txtAve4;
        private CheckBox chkboxAve4;
        private TextBox txtAve3;
        private CheckBox chkboxAve3;
        private TextBox txtAve2;
        private CheckBox chkboxAve2;
        private TextBox txtAve1;
        private CheckBox chkboxAve1;
        private TextBox txtAve0;
        private CheckBox chkboxAve0;
        private TabPage tabPageModbusCur;
        /// <summary>
        /// Current-value register list with one row per channel plus an average row.
        /// </summary>
        private ListView listViewModbusCur;
        private TabPage tabPageModbusMax;
        private Label label6;
        /// <summary>
        /// Reset buttons for the maximum registers; each one passes its channel to
        /// btnMaxRstCh_Click.
        /// </summary>
        private Button btnMaxRstCh7;
        private Button btnMaxRstCh6;
        private Button btnMaxRstCh5;
        private Button btnMaxRstCh4;
        private Button btnMaxRstCh3;
        private Button btnMaxRstCh2;
        private Button btnMaxRstCh1;
        private Button btnMaxRstCh0;
        private ListView listViewModbusMax;
        private TabPage tabPageModbusMin;
        private Label label7;
        /// <summary>
        /// Reset buttons for the minimum registers; each one passes its channel to
        /// btnMinRstCh_Click.
        /// </summary>
        private Button btnMinRstCh7;
        private Button btnMinRstCh6;
        private Button btnMinRstCh5;
        private Button btnMinRstCh4;
        private Button btnMinRstCh3;
        private Button btnMinRstCh2;
        private Button btnMinRstCh1;
        private Button btnMinRstCh0;
        private ListView listViewModbusMin;
        private ColumnHeader columnHeaderLocation;
        private ColumnHeader columnHeaderType;
        private ColumnHeader columnHeaderValDec;
        private ColumnHeader columnHeaderValHex;
        private ColumnHeader columnHeaderDescription;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader4;
        private ColumnHeader columnHeader5;
        private ColumnHeader columnHeader6;
        private ColumnHeader columnHeader7;
        private ColumnHeader columnHeader8;
        private ColumnHeader columnHeader9;
        private ColumnHeader columnHeader10;
        private Panel panel2;
        private Button btnCJCCalib;
        private Button btnSpanCalib;
        private Button btnZeroCalib;
        private Label lblTitle;
        /// <summary>
        /// Polling timer. It ticks on the UI thread, and its handler reads whichever tab is
        /// selected.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        private IContainer components;
        /// <summary>
        /// Status strip shared with the caller. Item 0 names the model, item 1 shows the polling
        /// state, and item 2 collects read errors.
        /// </summary>
        private System.Windows.Forms.StatusStrip m_statusBarMain;
        /// <summary>
        /// Socket used for configuration calls through AnalogInput() and Configuration().
        /// ApplyNetwork reconnects it when the module's IP changes.
        /// </summary>
        private AdamSocket adamUDP;
        /// <summary>
        /// Socket used for Modbus register and coil reads and for coil writes. The save/load
        /// constructor leaves it unset, and timer1_Tick tests it for null before reconnecting.
        /// </summary>
        private AdamSocket adamModbus;
        /// <summary>
        /// Model selector. It decides which controls are visible, how channel 7 is handled, whether
        /// burn-out is supported, and every range and scaling lookup passed to AnalogInput.
        /// </summary>
        private Adam6000Type m_Adam6000Type;
        /// <summary>
        /// m_iTimeout[3] is the polling interval in milliseconds; m_iTimeout[2] is passed to
        /// SetAdamInformationEx.
        /// </summary>
        private int[] m_iTimeout;
        /// <summary>
        /// Status words from the ADAM-6018 status registers, two per channel; null until the first
        /// ADAM-6018 poll.
        /// </summary>
        private int[] m_iAiStatus;
        /// <summary>
        /// Analog channel count from AnalogInput.GetChannelTotal. It sizes the caches, the list
        /// rows and the Modbus value read, and it is the index of the "All" entry in cbxChannel.
        /// </summary>
        private int m_iAiTotal;
        /// <summary>
        /// Digital output count. RefreshLight reads this many coils and returns at once when it is
        /// zero.
        /// </summary>
        private int m_iDoTotal;
        /// <summary>
        /// Number of consecutive failed ticks; polling is suspended once it passes 5.
        /// </summary>
        private int m_iFailCount;
        /// <summary>
        /// Number of successful ticks, shown in the status bar and used to decide when GC.Collect
        /// runs.
        /// </summary>
        private int m_iScanCount;
        /// <summary>
        /// Cached enable mask per channel, copied from the device by RefreshChannelEnabled. Value
        /// display, the Modbus lists and the trend dialog skip channels that are false here.
        /// </summary>
        private bool[] m_bChEnabled;
        /// <summary>
        /// Cached range code per channel. Scaling, units and the average checks all read it, so it
        /// must be refreshed after any range change.
        /// </summary>
        private byte[] m_byRange;
        /// <summary>
        /// Cached average mask per channel, copied from the device by RefreshAverageSetting.
        /// </summary>
        private bool[] m_bAveEnabled;
        /// <summary>
        /// True when at least one channel is in the average set.
        /// </summary>
        private bool m_bAverage;
        /// <summary>
        /// Range code of the averaged value, read as channel index 8.
        /// </summary>
        private byte m_byAveRange;
        private Button btnWaveScan;
        /// <summary>
        /// Text such as "Avg [0,2] " plus the range name, shown on the average row.
        /// </summary>
        private string m_szAveChannel;
        private Panel panel4;
        private GroupBox gbxAnalog;
        private GroupBox groupBox1;
        private Button btnResetAve;
        private ColumnHeader columnHeaderValEng;
        private ColumnHeader columnHeader11;
        private ColumnHeader columnHeader12;
        private GroupBox gbxCalibration;
        private GroupBox gbxConfig;
        private Button btnSave;
        private Button btnLoad;
        /// <summary>
        /// The trend dialog while it is open. RefreshChannelValue sends new values to it whenever
        /// it is not null.
        /// </summary>
        private FormWaveScan frmWaveScan;
        /// <summary>
        /// Stream cache filled by RefreshStreamEvent and written by SaveConfig: the interval plus
        /// eight host IPs and eight mask flags.
        /// </summary>
        private int m_StreamInterval;
        private string[] m_StreamIP;
        private bool[] m_StreamMask;
        /// <summary>
        /// True while the stream cache holds device values; cleared after a load writes new stream
        /// settings.
        /// </summary>
        private bool m_bIsRefreshStreamEvent;
        /// <summary>
        /// Access-control cache filled by RefreshSecurity: eight enable flags, eight modes and
        /// eight six-byte address slots.
        /// </summary>
        private bool[] m_SecurityState;
        private int[] m_SecurityMode;
        private byte[][] m_SecurityIP;
        /// <summary>
        /// True while the access-control cache holds device values; cleared after a load writes new
        /// settings.
        /// </summary>
        private bool m_bIsRefreshSecurity;
        /// <summary>
        /// Device tree, rebuilt by ApplyNetwork after an IP change. It is null when the third
        /// constructor is used.
        /// </summary>
        private TreeView tcpTree;
        /// <summary>
        /// Module list. The entry at m_iIndex is this module's AdamInformation, which is read for
        /// network saves and the password check and overwritten by ApplyNetwork.
        /// </summary>
        private ArrayList m_adamList;
        private int m_iIndex;
        /// <summary>
        /// True when the module list and tree were supplied, which the network section of save and
        /// load needs.
        /// </summary>
        private bool m_bIsLocalLanModule;
        /// <summary>
        /// Set only by the save/load constructor. When it is true, timer1_Tick stops polling on its
        /// first tick.
        /// </summary>
        private bool m_bIsJustSaveLoad;
        /// <summary>
        /// Whether LoadConfig may write access-control settings. It starts false only in the
        /// save/load constructor.
        /// </summary>
        private bool m_bPwdPass;
        private Label labelBurnOut;
        private ComboBox cbxBurnOut;
        private Button btnApplyBurnOut;
        /// <summary>
        /// Form whose Update is called between LoadConfig steps, so it repaints during a long load.
        /// </summary>
        private Form m_UpdateForm;
        /// <summary>
        /// Whether ADAM-6018 status words replace the shown values. RefreshBurnOutStatus sets it
        /// from the device.
        /// </summary>
        private bool m_bIsBurnOutDetectEnable;
        /// <summary>
        /// TLS server handed to the password check in LoadConfig.
        /// </summary>
        private TlsServer m_tlsServer;
        // First AI value register and first DO coil: the fixed map, or the module's Modbus address table's (Form60XXAIDOSetting)
        protected int m_iAiValueStart = 1, m_iDoStart = 0x11;

        /// <summary>
        /// Main constructor: a full panel with both sockets, the module list and the tree, so
        /// network settings can be saved and loaded. Device reads happen later in the Load handler.
        /// </summary>
        public FormAdam6015_17_18(ref StatusStrip statusBarMain, ref TreeView tree, int i_iIndex, ref ArrayList adamList, ref AdamSocket adamUDP, ref AdamSocket adamModbus, Adam6000Type i_Adam6000Type, int[] i_iTimeout, TlsServer tlsServer)
		{
            // The wait cursor covers construction, and the Load handler sets it back to the
            // default.
            Cursor.Current = Cursors.WaitCursor;
            InitializeComponent();

			// The status strip belongs to the caller. InitialConstructor writes the model name
			// into its first item.
			m_statusBarMain = statusBarMain;
            this.adamUDP = adamUDP;
            this.adamModbus = adamModbus;
            m_Adam6000Type = i_Adam6000Type;
            m_iTimeout = i_iTimeout;
            m_tlsServer = tlsServer;
            tcpTree = tree;
            m_iIndex = i_iIndex;
            m_adamList = adamList;

            m_bIsLocalLanModule = true;
            // False, so timer1_Tick keeps polling for this instance.
            m_bIsJustSaveLoad = false;
            // True, so LoadConfig writes access-control settings without asking for a password.
            m_bPwdPass = true;
            // The panel repaints itself between LoadConfig steps.
            m_UpdateForm = this;

//' Initialize properties
            InitialConstructor();
        } // end of FormAdam6015_17_18

        /// <summary>
        /// Save/load-only instance. No Modbus socket is kept, timer1_Tick stops polling on its
        /// first tick, and access-control settings need a password check before LoadConfig writes
        /// them. Ranges, channel mask, integration and average state are read here so SaveConfig
        /// finds current caches.
        /// </summary>
        public FormAdam6015_17_18(ref StatusStrip statusBarMain, ref TreeView tree, int i_iIndex, ref ArrayList adamList, ref AdamSocket adamUDP, Adam6000Type i_Adam6000Type, int[] i_iTimeout, Form i_UpdateForm, TlsServer tlsServer)
        {
            Cursor.Current = Cursors.WaitCursor;

            InitializeComponent();

            m_statusBarMain = statusBarMain;
            this.adamUDP = adamUDP;
            m_Adam6000Type = i_Adam6000Type;
            m_iTimeout = i_iTimeout;
            m_tlsServer = tlsServer;
            tcpTree = tree;
            m_iIndex = i_iIndex;
            m_adamList = adamList;

            m_bIsLocalLanModule = true;
            m_bIsJustSaveLoad = true;
            // False forces the password check in LoadConfig before access-control settings are
            // written.
            m_bPwdPass = false;
            // LoadConfig repaints this form between steps, so the caller's form is repainted while
            // loading.
            m_UpdateForm = i_UpdateForm;

            //' Initialize properties
            InitialConstructor();

            // Refresh
            cbxChannel.SelectedIndex = -1;
            // Channel 7 exists only on ADAM-6017 and ADAM-6018, so its range is read only for
            // those models.
            if ((m_Adam6000Type == Adam6000Type.Adam6017) || (m_Adam6000Type == Adam6000Type.Adam6018))
            {
                RefreshChannelRange(7, false);
            }
            // Ranges are read with i_bRefresh false, so cbxInputRange is not moved for channels
            // other than the selected one.
            RefreshChannelRange(6, false);
            RefreshChannelRange(5, false);
            RefreshChannelRange(4, false);
            RefreshChannelRange(3, false);
            RefreshChannelRange(2, false);
            RefreshChannelRange(1, false);

            // As in the Load handler, moving from -1 to 0 raises SelectedIndexChanged, which fills
            // channel 0 and shows its range; the explicit calls above only cover channels 1 and
            // up.
            cbxChannel.SelectedIndex = 0;

            // Refresh UI
            RefreshIntegration();
            // Reads the channel mask into m_bChEnabled, which SaveConfig writes as the AiMask
            // table.
            RefreshChannelEnabled();

            // Timer setting
            m_iFailCount = 0;
            m_iScanCount = 0;
            timer1.Interval = m_iTimeout[3];

            // Refresh
            RefreshAverageSetting();
            Cursor.Current = Cursors.Default;
        } // end of FormAdam6015_17_18

        /// <summary>
        /// No module list or tree is given, so m_bIsLocalLanModule is false and SaveConfig and
        /// LoadConfig skip the network section.
        /// </summary>
        public FormAdam6015_17_18(ref StatusStrip statusBarMain, ref AdamSocket adamUDP, ref AdamSocket adamModbus, Adam6000Type i_Adam6000Type, int[] i_iTimeout)
        {
            Cursor.Current = Cursors.WaitCursor;
            InitializeComponent();

            m_statusBarMain = statusBarMain;
            this.adamUDP = adamUDP;
            this.adamModbus = adamModbus;
            m_Adam6000Type = i_Adam6000Type;
            m_iTimeout = i_iTimeout;
            // No tree or list is given, so m_iIndex stays 0. With m_bIsLocalLanModule false,
            // SaveConfig and LoadConfig never reach the network code that would use them.
            tcpTree = null;
            m_iIndex = 0;
            m_adamList = null;

            m_bIsLocalLanModule = false;
            m_bIsJustSaveLoad = false;
            m_bPwdPass = true;
            // Loads started from this instance repaint this panel.
            m_UpdateForm = this;

            InitialConstructor();
        } // end of FormAdam6015_17_18

        /// <summary>
        /// Compares the first five characters of the firmware version with szODMVersion, and
        /// returns false when the version cannot be read. A version string shorter than five
        /// characters makes Substring throw.
        /// </summary>
        private bool CheckODMVersion(string szODMVersion)
        {
            string firmwareVer;
            if (adamUDP.Configuration().GetFirmwareVer(out firmwareVer))
                {
                if (firmwareVer.Substring(0, 5) == szODMVersion)
                    return true;
                else
                    return false;
                }
            else
                return false;
        }

        /// <summary>
        /// Switches the whole calibration group box, so the Zero, Span and CJC buttons follow it
        /// together. The Load handler passes the result of ClassBasicFcn.GetEnableCalibrationKey.
        /// </summary>
        public void EnableCalibration(bool bEnable)
        {
            gbxCalibration.Enabled = bEnable;
        }

        /// <summary>
        /// Must run after InitializeComponent and after m_Adam6000Type and m_statusBarMain are set.
        /// It fills the combo boxes and list rows, hides controls the model lacks, and sizes the
        /// per-channel caches from the model's channel count.
        /// </summary>
        private void InitialConstructor()
        {
            int i, j, nCount;

            // Entries are added in range-index order. That makes cbxInputRange.SelectedIndex a
            // range index, which GetRangeCode and GetRangeIndex convert to and from a device code.
            nCount = AnalogInput.GetRangeTotal(m_Adam6000Type);
            for (j = 0; j < nCount; j++)
            {
                string strVal;
                // The range index j is turned into a device code, and that code into its display
                // name.
                byte byVal = AnalogInput.GetRangeCode(m_Adam6000Type, j);
                strVal = AnalogInput.GetRangeName(m_Adam6000Type, byVal);
                cbxInputRange.Items.Add(strVal);
            }

            // Channel 7 and the DO panel are hidden for ADAM-6015. Code elsewhere touches channel
            // 7 only for ADAM-6017 and ADAM-6018.
            if (m_Adam6000Type == Adam6000Type.Adam6015)
            {
                lblTitle.Text = "ADAM-6015 (MODBUS)";
                chkboxCh7.Visible = false;
                txtCh7.Visible = false;
                // Hiding panelDO hides every DO button and light in one step.
                panelDO.Visible = false;
                btnCJCCalib.Visible = false;
                chkboxAve7.Visible = false;
                txtAve7.Visible = false;
                btnMaxRstCh7.Visible = false;
                btnMinRstCh7.Visible = false;
                m_statusBarMain.Items[0].Text = "ADAM-6015:";
            }
            else if (m_Adam6000Type == Adam6000Type.Adam6017)
            {
                // Only DO 0 and DO 1 remain visible for ADAM-6017.
                lblTitle.Text = "ADAM-6017 (MODBUS)";
                btnCh2.Visible = false;
                adamLightDO2.Visible = false;
                btnCh3.Visible = false;
                adamLightDO3.Visible = false;
                btnCh4.Visible = false;
                adamLightDO4.Visible = false;
                btnCh5.Visible = false;
                adamLightDO5.Visible = false;
                btnCh6.Visible = false;
                adamLightDO6.Visible = false;
                btnCh7.Visible = false;
                adamLightDO7.Visible = false;
                btnCJCCalib.Visible = false;
                m_statusBarMain.Items[0].Text = "ADAM-6017:";
            }
            else
            {
                // Burn-out controls are shown only for ADAM-6018. The item order below makes index
                // 1 mean enabled.
                lblTitle.Text = "ADAM-6018 (MODBUS)";
                m_statusBarMain.Items[0].Text = "ADAM-6018:";
                labelBurnOut.Visible = true;
                cbxBurnOut.Visible = true;
                btnApplyBurnOut.Visible = true;
                cbxBurnOut.Items.AddRange(new object[] { "Disable", "Enable" });
                // Disable is preselected until the Load handler reads the real state through
                // RefreshBurnOutStatus.
                cbxBurnOut.SelectedIndex = 0;
            }

            //' For modbus
            m_iAiTotal = AnalogInput.GetChannelTotal(m_Adam6000Type);
            // The digital output count comes from the library for this model. RefreshLight and the
            // DO lights rely on it.
            m_iDoTotal = DigitalOutput.GetChannelTotal(m_Adam6000Type);
            // The counter starts one below the first label and is incremented before each row is
            // created.
            int nRegNo = 40000;
            for (i = 0; i < m_iAiTotal; i++)
            {
                // Channel entries are added in order, so a cbxChannel index equals a channel
                // number; for example, index 3 is channel 3.
                cbxChannel.Items.Add(i.ToString());

                // Location labels count up from 40001: channel 0 shows 40001 and channel 7 shows
                // 40008.
                nRegNo = nRegNo + 1;
                // Each row gets five subitems after the location: type, decimal, hex, engineering
                // value and description. These match SubItems[1] to [5] in RefreshModbusValue. The
                // asterisk and dash texts stay until the first poll.
                listViewModbusCur.Items.Add(
                    new ListViewItem(nRegNo.ToString()));
                listViewModbusCur.Items[i].SubItems.Add("Word");
                listViewModbusCur.Items[i].SubItems.Add("*****");
                listViewModbusCur.Items[i].SubItems.Add("****");
                listViewModbusCur.Items[i].SubItems.Add("******");
                listViewModbusCur.Items[i].SubItems.Add("----");
            }
            // "All" must stay the last entry. Its index equals m_iAiTotal, and both
            // cbxChannel_SelectedIndexChanged and ApplyConfig test for that value.
            cbxChannel.Items.Add("All"); //' M_AI_TOT

            // The average row gets index m_iAiTotal because the loop above leaves i at m_iAiTotal.
            // RefreshModbusValue writes the average into that same index. The label is fixed at
            // 40009 whatever the channel count, so a seven-channel module has no 40008 row.
            nRegNo = 40009;
            listViewModbusCur.Items.Add(
                new ListViewItem(nRegNo.ToString()));
            listViewModbusCur.Items[i].SubItems.Add("Word");
            listViewModbusCur.Items[i].SubItems.Add("*****");
            listViewModbusCur.Items[i].SubItems.Add("****");
            listViewModbusCur.Items[i].SubItems.Add("******");
            listViewModbusCur.Items[i].SubItems.Add("----");

            // Maximum rows start at 40011 and minimum rows start at 40021. These match the start
            // addresses 11 and 21 that timer1_Tick passes to RefreshModbusValue.
            nRegNo = 40010;
            // The maximum and minimum lists have no average row, so the row-count test in
            // RefreshModbusValue skips the average for them.
            for (i = 0; i < m_iAiTotal; i++)
            {
                nRegNo = nRegNo + 1;
                listViewModbusMax.Items.Add(
                    new ListViewItem(nRegNo.ToString()));
                listViewModbusMax.Items[i].SubItems.Add("Word");
                listViewModbusMax.Items[i].SubItems.Add("*****");
                listViewModbusMax.Items[i].SubItems.Add("****");
                listViewModbusMax.Items[i].SubItems.Add("******");
                listViewModbusMax.Items[i].SubItems.Add("----");
            }

            nRegNo = 40020;
            for (i = 0; i < m_iAiTotal; i++)
            {
                nRegNo = nRegNo + 1;
                listViewModbusMin.Items.Add(
                    new ListViewItem(nRegNo.ToString()));
                listViewModbusMin.Items[i].SubItems.Add("Word");
                listViewModbusMin.Items[i].SubItems.Add("*****");
                listViewModbusMin.Items[i].SubItems.Add("****");
                listViewModbusMin.Items[i].SubItems.Add("******");
                listViewModbusMin.Items[i].SubItems.Add("----");
            }

            // These caches are indexed by channel, with length equal to the model's channel count.
            // The UI code assumes that count is 7 or 8.
            m_bChEnabled = new bool[m_iAiTotal];
            // Sized to the model. RefreshAverageSetting and btnApplyAve_Click index it up to
            // channel 6 or 7.
            m_bAveEnabled = new bool[m_iAiTotal];
            m_byRange = new byte[m_iAiTotal];

            // Stream
            m_StreamInterval = 50;
            // Stream and access-control settings always have eight entries.
            m_StreamIP = new string[8];
            m_StreamMask = new bool[8];
            // False means the stream cache has not been read yet, so the first SaveConfig with
            // streaming selected reads it from the device.
            m_bIsRefreshStreamEvent = false;

            // Security
            m_SecurityIP = new byte[8][];       // 8 groups of IP or MAC
            for (i = 0; i < m_SecurityIP.Length; i++)
            {
                // Six bytes per entry so a MAC address fits as well as an IP address.
                m_SecurityIP[i] = new byte[6];
            }
            m_SecurityState = new bool[8];
            m_SecurityMode = new int[8];
            // False makes the first SaveConfig with access control selected read those settings
            // from the device.
            m_bIsRefreshSecurity = false;
        } // End InitialConstructor()

        /// <summary>
        /// Disposing components also disposes timer1, which InitializeComponent created inside that
        /// container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		} // End Dispose()

		/// <summary>
		/// Builds the layout and wires the handlers for the buttons, the cbxChannel and
		/// tabControlChannel index changes, timer1.Tick, and the form's Load and Closing. The tab
		/// pages are added in the order that gives indexes 0 to 4 their meaning. The burn-out
		/// controls start hidden, and gbxCalibration starts disabled.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAdam6015_17_18));
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnApplyBurnOut = new System.Windows.Forms.Button();
            this.cbxBurnOut = new System.Windows.Forms.ComboBox();
            this.labelBurnOut = new System.Windows.Forms.Label();
            this.btnApplyIntegration = new System.Windows.Forms.Button();
            this.cbxIntegration = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.btnApplyConfig = new System.Windows.Forms.Button();
            this.cbxChannel = new System.Windows.Forms.ComboBox();
            this.cbxInputRange = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tabControlChannel = new System.Windows.Forms.TabControl();
            this.tabPageChannel = new System.Windows.Forms.TabPage();
            this.gbxAnalog = new System.Windows.Forms.GroupBox();
            this.chkboxCh0 = new System.Windows.Forms.CheckBox();
            this.txtCh1 = new System.Windows.Forms.TextBox();
            this.txtCh7 = new System.Windows.Forms.TextBox();
            this.chkboxCh7 = new System.Windows.Forms.CheckBox();
            this.txtCh6 = new System.Windows.Forms.TextBox();
            this.chkboxCh6 = new System.Windows.Forms.CheckBox();
            this.txtCh5 = new System.Windows.Forms.TextBox();
            this.chkboxCh5 = new System.Windows.Forms.CheckBox();
            this.txtCh4 = new System.Windows.Forms.TextBox();
            this.chkboxCh4 = new System.Windows.Forms.CheckBox();
            this.txtCh3 = new System.Windows.Forms.TextBox();
            this.txtCh0 = new System.Windows.Forms.TextBox();
            this.chkboxCh3 = new System.Windows.Forms.CheckBox();
            this.txtCh2 = new System.Windows.Forms.TextBox();
            this.chkboxCh1 = new System.Windows.Forms.CheckBox();
            this.chkboxCh2 = new System.Windows.Forms.CheckBox();
            this.btnApplyCh = new System.Windows.Forms.Button();
            this.btnWaveScan = new System.Windows.Forms.Button();
            this.panelDO = new System.Windows.Forms.Panel();
            this.adamLightDO7 = new Advantech.Graph.AdamLight();
            this.adamLightDO6 = new Advantech.Graph.AdamLight();
            this.adamLightDO5 = new Advantech.Graph.AdamLight();
            this.adamLightDO4 = new Advantech.Graph.AdamLight();
            this.adamLightDO3 = new Advantech.Graph.AdamLight();
            this.adamLightDO2 = new Advantech.Graph.AdamLight();
            this.adamLightDO1 = new Advantech.Graph.AdamLight();
            this.adamLightDO0 = new Advantech.Graph.AdamLight();
            this.btnCh7 = new System.Windows.Forms.Button();
            this.btnCh6 = new System.Windows.Forms.Button();
            this.btnCh5 = new System.Windows.Forms.Button();
            this.btnCh4 = new System.Windows.Forms.Button();
            this.btnCh3 = new System.Windows.Forms.Button();
            this.btnCh2 = new System.Windows.Forms.Button();
            this.btnCh1 = new System.Windows.Forms.Button();
            this.btnCh0 = new System.Windows.Forms.Button();
            this.tabPageAveSetting = new System.Windows.Forms.TabPage();
            this.txtAve = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnApplyAve = new System.Windows.Forms.Button();
            this.txtAve7 = new System.Windows.Forms.TextBox();
            this.chkboxAve7 = new System.Windows.Forms.CheckBox();
            this.txtAve6 = new System.Windows.Forms.TextBox();
            this.chkboxAve6 = new System.Windows.Forms.CheckBox();
            this.txtAve5 = new System.Windows.Forms.TextBox();
            this.chkboxAve5 = new System.Windows.Forms.CheckBox();
            this.txtAve4 = new System.Windows.Forms.TextBox();
            this.chkboxAve4 = new System.Windows.Forms.CheckBox();
            this.txtAve3 = new System.Windows.Forms.TextBox();
            this.chkboxAve3 = new System.Windows.Forms.CheckBox();
            this.txtAve2 = new System.Windows.Forms.TextBox();
            this.chkboxAve2 = new System.Windows.Forms.CheckBox();
            this.txtAve1 = new System.Windows.Forms.TextBox();
            this.chkboxAve1 = new System.Windows.Forms.CheckBox();
            this.txtAve0 = new System.Windows.Forms.TextBox();
            this.chkboxAve0 = new System.Windows.Forms.CheckBox();
            this.btnResetAve = new System.Windows.Forms.Button();
            this.tabPageModbusCur = new System.Windows.Forms.TabPage();
            this.listViewModbusCur = new System.Windows.Forms.ListView();
            this.columnHeaderLocation = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeaderType = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeaderValDec = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeaderValHex = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeaderValEng = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeaderDescription = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.tabPageModbusMax = new System.Windows.Forms.TabPage();
            this.label6 = new System.Windows.Forms.Label();
            this.btnMaxRstCh7 = new System.Windows.Forms.Button();
            this.btnMaxRstCh6 = new System.Windows.Forms.Button();
            this.btnMaxRstCh5 = new System.Windows.Forms.Button();
            this.btnMaxRstCh4 = new System.Windows.Forms.Button();
            this.btnMaxRstCh3 = new System.Windows.Forms.Button();
            this.btnMaxRstCh2 = new System.Windows.Forms.Button();
            this.btnMaxRstCh1 = new System.Windows.Forms.Button();
            this.btnMaxRstCh0 = new System.Windows.Forms.Button();
            this.listViewModbusMax = new System.Windows.Forms.ListView();
            this.columnHeader1 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader2 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader3 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader4 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader11 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader5 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.tabPageModbusMin = new System.Windows.Forms.TabPage();
            this.label7 = new System.Windows.Forms.Label();
            this.btnMinRstCh7 = new System.Windows.Forms.Button();
            this.btnMinRstCh6 = new System.Windows.Forms.Button();
            this.btnMinRstCh5 = new System.Windows.Forms.Button();
            this.btnMinRstCh4 = new System.Windows.Forms.Button();
            this.btnMinRstCh3 = new System.Windows.Forms.Button();
            this.btnMinRstCh2 = new System.Windows.Forms.Button();
            this.btnMinRstCh1 = new System.Windows.Forms.Button();
            this.btnMinRstCh0 = new System.Windows.Forms.Button();
            this.listViewModbusMin = new System.Windows.Forms.ListView();
            this.columnHeader6 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader7 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader8 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader9 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader12 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader10 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.panel2 = new System.Windows.Forms.Panel();
            this.gbxCalibration = new System.Windows.Forms.GroupBox();
            this.btnZeroCalib = new System.Windows.Forms.Button();
            this.btnCJCCalib = new System.Windows.Forms.Button();
            this.btnSpanCalib = new System.Windows.Forms.Button();
            this.lblTitle = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.panel4 = new System.Windows.Forms.Panel();
            this.gbxConfig = new System.Windows.Forms.GroupBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnLoad = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.tabControlChannel.SuspendLayout();
            this.tabPageChannel.SuspendLayout();
            this.gbxAnalog.SuspendLayout();
            this.panelDO.SuspendLayout();
            this.tabPageAveSetting.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabPageModbusCur.SuspendLayout();
            this.tabPageModbusMax.SuspendLayout();
            this.tabPageModbusMin.SuspendLayout();
            this.panel2.SuspendLayout();
            this.gbxCalibration.SuspendLayout();
            this.panel4.SuspendLayout();
            this.gbxConfig.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.SkyBlue;
            this.panel1.Controls.Add(this.btnApplyBurnOut);
            this.panel1.Controls.Add(this.cbxBurnOut);
            this.panel1.Controls.Add(this.labelBurnOut);
            this.panel1.Controls.Add(this.btnApplyIntegration);
            this.panel1.Controls.Add(this.cbxIntegration);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Location = new System.Drawing.Point(8, 88);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(348, 56);
            this.panel1.TabIndex = 5;
            // 
            // btnApplyBurnOut
            // 
            this.btnApplyBurnOut.BackColor = System.Drawing.SystemColors.Control;
            this.btnApplyBurnOut.Location = new System.Drawing.Point(256, 31);
            this.btnApplyBurnOut.Name = "btnApplyBurnOut";
            this.btnApplyBurnOut.Size = new System.Drawing.Size(81, 21);
            this.btnApplyBurnOut.TabIndex = 7;
            this.btnApplyBurnOut.Text = "Apply";
            this.btnApplyBurnOut.UseVisualStyleBackColor = false;
            this.btnApplyBurnOut.Visible = false;
            this.btnApplyBurnOut.Click += new System.EventHandler(this.btnApplyBurnOut_Click);
            // 
            // cbxBurnOut
            // 
            this.cbxBurnOut.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxBurnOut.FormattingEnabled = true;
            this.cbxBurnOut.Location = new System.Drawing.Point(104, 32);
            this.cbxBurnOut.Name = "cbxBurnOut";
            this.cbxBurnOut.Size = new System.Drawing.Size(139, 22);
            this.cbxBurnOut.TabIndex = 6;
            this.cbxBurnOut.Visible = false;
            // 
            // labelBurnOut
            // 
            this.labelBurnOut.AutoSize = true;
            this.labelBurnOut.Location = new System.Drawing.Point(10, 32);
            this.labelBurnOut.Name = "labelBurnOut";
            this.labelBurnOut.Size = new System.Drawing.Size(88, 14);
            this.labelBurnOut.TabIndex = 5;
            this.labelBurnOut.Text = "Burn-Out Detect:";
            this.labelBurnOut.Visible = false;
            // 
            // btnApplyIntegration
            // 
            this.btnApplyIntegration.BackColor = System.Drawing.SystemColors.Control;
            this.btnApplyIntegration.Location = new System.Drawing.Point(256, 3);
            this.btnApplyIntegration.Name = "btnApplyIntegration";
            this.btnApplyIntegration.Size = new System.Drawing.Size(81, 23);
            this.btnApplyIntegration.TabIndex = 4;
            this.btnApplyIntegration.Text = "Apply";
            this.btnApplyIntegration.UseVisualStyleBackColor = false;
            this.btnApplyIntegration.Click += new System.EventHandler(this.btnApplyIntegration_Click);
            // 
            // cbxIntegration
            // 
            this.cbxIntegration.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxIntegration.Items.AddRange(new object[] {
            "50Hz",
            "60Hz"});
            this.cbxIntegration.Location = new System.Drawing.Point(104, 5);
            this.cbxIntegration.Name = "cbxIntegration";
            this.cbxIntegration.Size = new System.Drawing.Size(140, 22);
            this.cbxIntegration.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 10);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(112, 24);
            this.label2.TabIndex = 2;
            this.label2.Text = "Integration time:";
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.SkyBlue;
            this.panel3.Controls.Add(this.btnApplyConfig);
            this.panel3.Controls.Add(this.cbxChannel);
            this.panel3.Controls.Add(this.cbxInputRange);
            this.panel3.Controls.Add(this.label3);
            this.panel3.Controls.Add(this.label1);
            this.panel3.Location = new System.Drawing.Point(8, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(348, 80);
            this.panel3.TabIndex = 6;
            // 
            // btnApplyConfig
            // 
            this.btnApplyConfig.BackColor = System.Drawing.SystemColors.Control;
            this.btnApplyConfig.Location = new System.Drawing.Point(256, 15);
            this.btnApplyConfig.Name = "btnApplyConfig";
            this.btnApplyConfig.Size = new System.Drawing.Size(81, 23);
            this.btnApplyConfig.TabIndex = 2;
            this.btnApplyConfig.Text = "Apply";
            this.btnApplyConfig.UseVisualStyleBackColor = false;
            this.btnApplyConfig.Click += new System.EventHandler(this.btnApplyConfig_Click);
            // 
            // cbxChannel
            // 
            this.cbxChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxChannel.Location = new System.Drawing.Point(104, 16);
            this.cbxChannel.MaxDropDownItems = 9;
            this.cbxChannel.Name = "cbxChannel";
            this.cbxChannel.Size = new System.Drawing.Size(140, 22);
            this.cbxChannel.TabIndex = 0;
            this.cbxChannel.SelectedIndexChanged += new System.EventHandler(this.cbxChannel_SelectedIndexChanged);
            // 
            // cbxInputRange
            // 
            this.cbxInputRange.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxInputRange.Location = new System.Drawing.Point(104, 48);
            this.cbxInputRange.Name = "cbxInputRange";
            this.cbxInputRange.Size = new System.Drawing.Size(228, 22);
            this.cbxInputRange.TabIndex = 1;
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
            // tabControlChannel
            // 
            this.tabControlChannel.Controls.Add(this.tabPageChannel);
            this.tabControlChannel.Controls.Add(this.tabPageAveSetting);
            this.tabControlChannel.Controls.Add(this.tabPageModbusCur);
            this.tabControlChannel.Controls.Add(this.tabPageModbusMax);
            this.tabControlChannel.Controls.Add(this.tabPageModbusMin);
            this.tabControlChannel.Location = new System.Drawing.Point(8, 152);
            this.tabControlChannel.Name = "tabControlChannel";
            this.tabControlChannel.SelectedIndex = 0;
            this.tabControlChannel.Size = new System.Drawing.Size(560, 248);
            this.tabControlChannel.TabIndex = 28;
            this.tabControlChannel.SelectedIndexChanged += new System.EventHandler(this.tabControlChannel_SelectedIndexChanged);
            // 
            // tabPageChannel
            // 
            this.tabPageChannel.Controls.Add(this.gbxAnalog);
            this.tabPageChannel.Controls.Add(this.panelDO);
            this.tabPageChannel.Location = new System.Drawing.Point(4, 23);
            this.tabPageChannel.Name = "tabPageChannel";
            this.tabPageChannel.Size = new System.Drawing.Size(552, 221);
            this.tabPageChannel.TabIndex = 0;
            this.tabPageChannel.Text = "Channel setting";
            // 
            // gbxAnalog
            // 
            this.gbxAnalog.Controls.Add(this.chkboxCh0);
            this.gbxAnalog.Controls.Add(this.txtCh1);
            this.gbxAnalog.Controls.Add(this.txtCh7);
            this.gbxAnalog.Controls.Add(this.chkboxCh7);
            this.gbxAnalog.Controls.Add(this.txtCh6);
            this.gbxAnalog.Controls.Add(this.chkboxCh6);
            this.gbxAnalog.Controls.Add(this.txtCh5);
            this.gbxAnalog.Controls.Add(this.chkboxCh5);
            this.gbxAnalog.Controls.Add(this.txtCh4);
            this.gbxAnalog.Controls.Add(this.chkboxCh4);
            this.gbxAnalog.Controls.Add(this.txtCh3);
            this.gbxAnalog.Controls.Add(this.txtCh0);
            this.gbxAnalog.Controls.Add(this.chkboxCh3);
            this.gbxAnalog.Controls.Add(this.txtCh2);
            this.gbxAnalog.Controls.Add(this.chkboxCh1);
            this.gbxAnalog.Controls.Add(this.chkboxCh2);
            this.gbxAnalog.Controls.Add(this.btnApplyCh);
            this.gbxAnalog.Controls.Add(this.btnWaveScan);
            this.gbxAnalog.Location = new System.Drawing.Point(8, 8);
            this.gbxAnalog.Name = "gbxAnalog";
            this.gbxAnalog.Size = new System.Drawing.Size(344, 208);
            this.gbxAnalog.TabIndex = 27;
            this.gbxAnalog.TabStop = false;
            this.gbxAnalog.Text = "Analog";
            // 
            // chkboxCh0
            // 
            this.chkboxCh0.Location = new System.Drawing.Point(8, 16);
            this.chkboxCh0.Name = "chkboxCh0";
            this.chkboxCh0.Size = new System.Drawing.Size(56, 24);
            this.chkboxCh0.TabIndex = 10;
            this.chkboxCh0.Text = "Ch-0";
            // 
            // txtCh1
            // 
            this.txtCh1.Location = new System.Drawing.Point(72, 56);
            this.txtCh1.Name = "txtCh1";
            this.txtCh1.ReadOnly = true;
            this.txtCh1.Size = new System.Drawing.Size(96, 20);
            this.txtCh1.TabIndex = 14;
            this.txtCh1.TabStop = false;
            // 
            // txtCh7
            // 
            this.txtCh7.Location = new System.Drawing.Point(240, 136);
            this.txtCh7.Name = "txtCh7";
            this.txtCh7.ReadOnly = true;
            this.txtCh7.Size = new System.Drawing.Size(96, 20);
            this.txtCh7.TabIndex = 2;
            this.txtCh7.TabStop = false;
            // 
            // chkboxCh7
            // 
            this.chkboxCh7.Location = new System.Drawing.Point(176, 136);
            this.chkboxCh7.Name = "chkboxCh7";
            this.chkboxCh7.Size = new System.Drawing.Size(56, 24);
            this.chkboxCh7.TabIndex = 17;
            this.chkboxCh7.Text = "Ch-7";
            // 
            // txtCh6
            // 
            this.txtCh6.Location = new System.Drawing.Point(240, 96);
            this.txtCh6.Name = "txtCh6";
            this.txtCh6.ReadOnly = true;
            this.txtCh6.Size = new System.Drawing.Size(96, 20);
            this.txtCh6.TabIndex = 4;
            this.txtCh6.TabStop = false;
            // 
            // chkboxCh6
            // 
            this.chkboxCh6.Location = new System.Drawing.Point(176, 96);
            this.chkboxCh6.Name = "chkboxCh6";
            this.chkboxCh6.Size = new System.Drawing.Size(56, 24);
            this.chkboxCh6.TabIndex = 16;
            this.chkboxCh6.Text = "Ch-6";
            // 
            // txtCh5
            // 
            this.txtCh5.Location = new System.Drawing.Point(240, 56);
            this.txtCh5.Name = "txtCh5";
            this.txtCh5.ReadOnly = true;
            this.txtCh5.Size = new System.Drawing.Size(96, 20);
            this.txtCh5.TabIndex = 6;
            this.txtCh5.TabStop = false;
            // 
            // chkboxCh5
            // 
            this.chkboxCh5.Location = new System.Drawing.Point(176, 56);
            this.chkboxCh5.Name = "chkboxCh5";
            this.chkboxCh5.Size = new System.Drawing.Size(56, 24);
            this.chkboxCh5.TabIndex = 15;
            this.chkboxCh5.Text = "Ch-5";
            // 
            // txtCh4
            // 
            this.txtCh4.Location = new System.Drawing.Point(240, 16);
            this.txtCh4.Name = "txtCh4";
            this.txtCh4.ReadOnly = true;
            this.txtCh4.Size = new System.Drawing.Size(96, 20);
            this.txtCh4.TabIndex = 8;
            this.txtCh4.TabStop = false;
            // 
            // chkboxCh4
            // 
            this.chkboxCh4.Location = new System.Drawing.Point(176, 16);
            this.chkboxCh4.Name = "chkboxCh4";
            this.chkboxCh4.Size = new System.Drawing.Size(56, 24);
            this.chkboxCh4.TabIndex = 14;
            this.chkboxCh4.Text = "Ch-4";
            // 
            // txtCh3
            // 
            this.txtCh3.Location = new System.Drawing.Point(72, 136);
            this.txtCh3.Name = "txtCh3";
            this.txtCh3.ReadOnly = true;
            this.txtCh3.Size = new System.Drawing.Size(96, 20);
            this.txtCh3.TabIndex = 10;
            this.txtCh3.TabStop = false;
            // 
            // txtCh0
            // 
            this.txtCh0.Location = new System.Drawing.Point(72, 16);
            this.txtCh0.Name = "txtCh0";
            this.txtCh0.ReadOnly = true;
            this.txtCh0.Size = new System.Drawing.Size(96, 20);
            this.txtCh0.TabIndex = 16;
            this.txtCh0.TabStop = false;
            // 
            // chkboxCh3
            // 
            this.chkboxCh3.Location = new System.Drawing.Point(8, 136);
            this.chkboxCh3.Name = "chkboxCh3";
            this.chkboxCh3.Size = new System.Drawing.Size(56, 24);
            this.chkboxCh3.TabIndex = 13;
            this.chkboxCh3.Text = "Ch-3";
            // 
            // txtCh2
            // 
            this.txtCh2.Location = new System.Drawing.Point(72, 96);
            this.txtCh2.Name = "txtCh2";
            this.txtCh2.ReadOnly = true;
            this.txtCh2.Size = new System.Drawing.Size(96, 20);
            this.txtCh2.TabIndex = 12;
            this.txtCh2.TabStop = false;
            // 
            // chkboxCh1
            // 
            this.chkboxCh1.Location = new System.Drawing.Point(8, 56);
            this.chkboxCh1.Name = "chkboxCh1";
            this.chkboxCh1.Size = new System.Drawing.Size(56, 24);
            this.chkboxCh1.TabIndex = 11;
            this.chkboxCh1.Text = "Ch-1";
            // 
            // chkboxCh2
            // 
            this.chkboxCh2.Location = new System.Drawing.Point(8, 96);
            this.chkboxCh2.Name = "chkboxCh2";
            this.chkboxCh2.Size = new System.Drawing.Size(56, 24);
            this.chkboxCh2.TabIndex = 12;
            this.chkboxCh2.Text = "Ch-2";
            // 
            // btnApplyCh
            // 
            this.btnApplyCh.Location = new System.Drawing.Point(244, 168);
            this.btnApplyCh.Name = "btnApplyCh";
            this.btnApplyCh.Size = new System.Drawing.Size(81, 23);
            this.btnApplyCh.TabIndex = 19;
            this.btnApplyCh.Text = "Apply";
            this.btnApplyCh.Click += new System.EventHandler(this.btnApplyCh_Click);
            // 
            // btnWaveScan
            // 
            this.btnWaveScan.Location = new System.Drawing.Point(87, 168);
            this.btnWaveScan.Name = "btnWaveScan";
            this.btnWaveScan.Size = new System.Drawing.Size(81, 23);
            this.btnWaveScan.TabIndex = 18;
            this.btnWaveScan.Text = "Trend Log";
            this.btnWaveScan.Click += new System.EventHandler(this.btnWaveScan_Click);
            // 
            // panelDO
            // 
            this.panelDO.BackColor = System.Drawing.Color.SkyBlue;
            this.panelDO.Controls.Add(this.adamLightDO7);
            this.panelDO.Controls.Add(this.adamLightDO6);
            this.panelDO.Controls.Add(this.adamLightDO5);
            this.panelDO.Controls.Add(this.adamLightDO4);
            this.panelDO.Controls.Add(this.adamLightDO3);
            this.panelDO.Controls.Add(this.adamLightDO2);
            this.panelDO.Controls.Add(this.adamLightDO1);
            this.panelDO.Controls.Add(this.adamLightDO0);
            this.panelDO.Controls.Add(this.btnCh7);
            this.panelDO.Controls.Add(this.btnCh6);
            this.panelDO.Controls.Add(this.btnCh5);
            this.panelDO.Controls.Add(this.btnCh4);
            this.panelDO.Controls.Add(this.btnCh3);
            this.panelDO.Controls.Add(this.btnCh2);
            this.panelDO.Controls.Add(this.btnCh1);
            this.panelDO.Controls.Add(this.btnCh0);
            this.panelDO.Location = new System.Drawing.Point(360, 16);
            this.panelDO.Name = "panelDO";
            this.panelDO.Size = new System.Drawing.Size(184, 160);
            this.panelDO.TabIndex = 0;
            // 
            // adamLightDO7
            // 
            this.adamLightDO7.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLightDO7.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLightDO7.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLightDO7.Location = new System.Drawing.Point(152, 128);
            this.adamLightDO7.Name = "adamLightDO7";
            this.adamLightDO7.Registration = "";
            this.adamLightDO7.Size = new System.Drawing.Size(24, 24);
            this.adamLightDO7.Style = Advantech.Graph.LightStyle.Rounded;
            this.adamLightDO7.TabIndex = 0;
            this.adamLightDO7.Value = false;
            // 
            // adamLightDO6
            // 
            this.adamLightDO6.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLightDO6.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLightDO6.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLightDO6.Location = new System.Drawing.Point(152, 88);
            this.adamLightDO6.Name = "adamLightDO6";
            this.adamLightDO6.Registration = "";
            this.adamLightDO6.Size = new System.Drawing.Size(24, 24);
            this.adamLightDO6.Style = Advantech.Graph.LightStyle.Rounded;
            this.adamLightDO6.TabIndex = 1;
            this.adamLightDO6.Value = false;
            // 
            // adamLightDO5
            // 
            this.adamLightDO5.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLightDO5.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLightDO5.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLightDO5.Location = new System.Drawing.Point(152, 48);
            this.adamLightDO5.Name = "adamLightDO5";
            this.adamLightDO5.Registration = "";
            this.adamLightDO5.Size = new System.Drawing.Size(24, 24);
            this.adamLightDO5.Style = Advantech.Graph.LightStyle.Rounded;
            this.adamLightDO5.TabIndex = 2;
            this.adamLightDO5.Value = false;
            // 
            // adamLightDO4
            // 
            this.adamLightDO4.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLightDO4.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLightDO4.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLightDO4.Location = new System.Drawing.Point(152, 8);
            this.adamLightDO4.Name = "adamLightDO4";
            this.adamLightDO4.Registration = "";
            this.adamLightDO4.Size = new System.Drawing.Size(24, 24);
            this.adamLightDO4.Style = Advantech.Graph.LightStyle.Rounded;
            this.adamLightDO4.TabIndex = 3;
            this.adamLightDO4.Value = false;
            // 
            // adamLightDO3
            // 
            this.adamLightDO3.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLightDO3.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLightDO3.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLightDO3.Location = new System.Drawing.Point(64, 128);
            this.adamLightDO3.Name = "adamLightDO3";
            this.adamLightDO3.Registration = "";
            this.adamLightDO3.Size = new System.Drawing.Size(24, 24);
            this.adamLightDO3.Style = Advantech.Graph.LightStyle.Rounded;
            this.adamLightDO3.TabIndex = 4;
            this.adamLightDO3.Value = false;
            // 
            // adamLightDO2
            // 
            this.adamLightDO2.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLightDO2.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLightDO2.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLightDO2.Location = new System.Drawing.Point(64, 88);
            this.adamLightDO2.Name = "adamLightDO2";
            this.adamLightDO2.Registration = "";
            this.adamLightDO2.Size = new System.Drawing.Size(24, 24);
            this.adamLightDO2.Style = Advantech.Graph.LightStyle.Rounded;
            this.adamLightDO2.TabIndex = 5;
            this.adamLightDO2.Value = false;
            // 
            // adamLightDO1
            // 
            this.adamLightDO1.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLightDO1.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLightDO1.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLightDO1.Location = new System.Drawing.Point(64, 48);
            this.adamLightDO1.Name = "adamLightDO1";
            this.adamLightDO1.Registration = "";
            this.adamLightDO1.Size = new System.Drawing.Size(24, 24);
            this.adamLightDO1.Style = Advantech.Graph.LightStyle.Rounded;
            this.adamLightDO1.TabIndex = 6;
            this.adamLightDO1.Value = false;
            // 
            // adamLightDO0
            // 
            this.adamLightDO0.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLightDO0.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLightDO0.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLightDO0.Location = new System.Drawing.Point(64, 8);
            this.adamLightDO0.Name = "adamLightDO0";
            this.adamLightDO0.Registration = "";
            this.adamLightDO0.Size = new System.Drawing.Size(24, 24);
            this.adamLightDO0.Style = Advantech.Graph.LightStyle.Rounded;
            this.adamLightDO0.TabIndex = 7;
            this.adamLightDO0.Value = false;
            // 
            // btnCh7
            // 
            this.btnCh7.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh7.Location = new System.Drawing.Point(96, 128);
            this.btnCh7.Name = "btnCh7";
            this.btnCh7.Size = new System.Drawing.Size(48, 24);
            this.btnCh7.TabIndex = 27;
            this.btnCh7.Text = "DO 7";
            this.btnCh7.UseVisualStyleBackColor = false;
            this.btnCh7.Click += new System.EventHandler(this.btnCh7_Click);
            // 
            // btnCh6
            // 
            this.btnCh6.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh6.Location = new System.Drawing.Point(96, 88);
            this.btnCh6.Name = "btnCh6";
            this.btnCh6.Size = new System.Drawing.Size(48, 24);
            this.btnCh6.TabIndex = 26;
            this.btnCh6.Text = "DO 6";
            this.btnCh6.UseVisualStyleBackColor = false;
            this.btnCh6.Click += new System.EventHandler(this.btnCh6_Click);
            // 
            // btnCh5
            // 
            this.btnCh5.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh5.Location = new System.Drawing.Point(96, 48);
            this.btnCh5.Name = "btnCh5";
            this.btnCh5.Size = new System.Drawing.Size(48, 24);
            this.btnCh5.TabIndex = 25;
            this.btnCh5.Text = "DO 5";
            this.btnCh5.UseVisualStyleBackColor = false;
            this.btnCh5.Click += new System.EventHandler(this.btnCh5_Click);
            // 
            // btnCh4
            // 
            this.btnCh4.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh4.Location = new System.Drawing.Point(96, 8);
            this.btnCh4.Name = "btnCh4";
            this.btnCh4.Size = new System.Drawing.Size(48, 24);
            this.btnCh4.TabIndex = 24;
            this.btnCh4.Text = "DO 4";
            this.btnCh4.UseVisualStyleBackColor = false;
            this.btnCh4.Click += new System.EventHandler(this.btnCh4_Click);
            // 
            // btnCh3
            // 
            this.btnCh3.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh3.Location = new System.Drawing.Point(8, 128);
            this.btnCh3.Name = "btnCh3";
            this.btnCh3.Size = new System.Drawing.Size(48, 24);
            this.btnCh3.TabIndex = 23;
            this.btnCh3.Text = "DO 3";
            this.btnCh3.UseVisualStyleBackColor = false;
            this.btnCh3.Click += new System.EventHandler(this.btnCh3_Click);
            // 
            // btnCh2
            // 
            this.btnCh2.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh2.Location = new System.Drawing.Point(8, 88);
            this.btnCh2.Name = "btnCh2";
            this.btnCh2.Size = new System.Drawing.Size(48, 24);
            this.btnCh2.TabIndex = 22;
            this.btnCh2.Text = "DO 2";
            this.btnCh2.UseVisualStyleBackColor = false;
            this.btnCh2.Click += new System.EventHandler(this.btnCh2_Click);
            // 
            // btnCh1
            // 
            this.btnCh1.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh1.Location = new System.Drawing.Point(8, 48);
            this.btnCh1.Name = "btnCh1";
            this.btnCh1.Size = new System.Drawing.Size(48, 24);
            this.btnCh1.TabIndex = 21;
            this.btnCh1.Text = "DO 1";
            this.btnCh1.UseVisualStyleBackColor = false;
            this.btnCh1.Click += new System.EventHandler(this.btnCh1_Click);
            // 
            // btnCh0
            // 
            this.btnCh0.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh0.Location = new System.Drawing.Point(8, 8);
            this.btnCh0.Name = "btnCh0";
            this.btnCh0.Size = new System.Drawing.Size(48, 24);
            this.btnCh0.TabIndex = 20;
            this.btnCh0.Text = "DO 0";
            this.btnCh0.UseVisualStyleBackColor = false;
            this.btnCh0.Click += new System.EventHandler(this.btnCh0_Click);
            // 
            // tabPageAveSetting
            // 
            this.tabPageAveSetting.Controls.Add(this.txtAve);
            this.tabPageAveSetting.Controls.Add(this.label4);
            this.tabPageAveSetting.Controls.Add(this.groupBox1);
            this.tabPageAveSetting.Location = new System.Drawing.Point(4, 23);
            this.tabPageAveSetting.Name = "tabPageAveSetting";
            this.tabPageAveSetting.Size = new System.Drawing.Size(552, 221);
            this.tabPageAveSetting.TabIndex = 1;
            this.tabPageAveSetting.Text = "Average setting";
            this.tabPageAveSetting.Visible = false;
            // 
            // txtAve
            // 
            this.txtAve.Location = new System.Drawing.Point(80, 16);
            this.txtAve.Name = "txtAve";
            this.txtAve.ReadOnly = true;
            this.txtAve.Size = new System.Drawing.Size(136, 20);
            this.txtAve.TabIndex = 0;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(16, 16);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(64, 24);
            this.label4.TabIndex = 1;
            this.label4.Text = "Average:";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnApplyAve);
            this.groupBox1.Controls.Add(this.txtAve7);
            this.groupBox1.Controls.Add(this.chkboxAve7);
            this.groupBox1.Controls.Add(this.txtAve6);
            this.groupBox1.Controls.Add(this.chkboxAve6);
            this.groupBox1.Controls.Add(this.txtAve5);
            this.groupBox1.Controls.Add(this.chkboxAve5);
            this.groupBox1.Controls.Add(this.txtAve4);
            this.groupBox1.Controls.Add(this.chkboxAve4);
            this.groupBox1.Controls.Add(this.txtAve3);
            this.groupBox1.Controls.Add(this.chkboxAve3);
            this.groupBox1.Controls.Add(this.txtAve2);
            this.groupBox1.Controls.Add(this.chkboxAve2);
            this.groupBox1.Controls.Add(this.txtAve1);
            this.groupBox1.Controls.Add(this.chkboxAve1);
            this.groupBox1.Controls.Add(this.txtAve0);
            this.groupBox1.Controls.Add(this.chkboxAve0);
            this.groupBox1.Controls.Add(this.btnResetAve);
            this.groupBox1.Location = new System.Drawing.Point(8, 48);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(528, 168);
            this.groupBox1.TabIndex = 21;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Average channel setting";
            // 
            // btnApplyAve
            // 
            this.btnApplyAve.Location = new System.Drawing.Point(440, 120);
            this.btnApplyAve.Name = "btnApplyAve";
            this.btnApplyAve.Size = new System.Drawing.Size(80, 32);
            this.btnApplyAve.TabIndex = 38;
            this.btnApplyAve.Text = "Apply";
            this.btnApplyAve.Click += new System.EventHandler(this.btnApplyAve_Click);
            // 
            // txtAve7
            // 
            this.txtAve7.Location = new System.Drawing.Point(288, 128);
            this.txtAve7.Name = "txtAve7";
            this.txtAve7.ReadOnly = true;
            this.txtAve7.Size = new System.Drawing.Size(136, 20);
            this.txtAve7.TabIndex = 5;
            this.txtAve7.TabStop = false;
            // 
            // chkboxAve7
            // 
            this.chkboxAve7.Location = new System.Drawing.Point(224, 128);
            this.chkboxAve7.Name = "chkboxAve7";
            this.chkboxAve7.Size = new System.Drawing.Size(56, 24);
            this.chkboxAve7.TabIndex = 36;
            this.chkboxAve7.Text = "Ch-7";
            // 
            // txtAve6
            // 
            this.txtAve6.Location = new System.Drawing.Point(288, 96);
            this.txtAve6.Name = "txtAve6";
            this.txtAve6.ReadOnly = true;
            this.txtAve6.Size = new System.Drawing.Size(136, 20);
            this.txtAve6.TabIndex = 7;
            this.txtAve6.TabStop = false;
            // 
            // chkboxAve6
            // 
            this.chkboxAve6.Location = new System.Drawing.Point(224, 96);
            this.chkboxAve6.Name = "chkboxAve6";
            this.chkboxAve6.Size = new System.Drawing.Size(56, 24);
            this.chkboxAve6.TabIndex = 35;
            this.chkboxAve6.Text = "Ch-6";
            // 
            // txtAve5
            // 
            this.txtAve5.Location = new System.Drawing.Point(288, 64);
            this.txtAve5.Name = "txtAve5";
            this.txtAve5.ReadOnly = true;
            this.txtAve5.Size = new System.Drawing.Size(136, 20);
            this.txtAve5.TabIndex = 9;
            this.txtAve5.TabStop = false;
            // 
            // chkboxAve5
            // 
            this.chkboxAve5.Location = new System.Drawing.Point(224, 64);
            this.chkboxAve5.Name = "chkboxAve5";
            this.chkboxAve5.Size = new System.Drawing.Size(56, 24);
            this.chkboxAve5.TabIndex = 34;
            this.chkboxAve5.Text = "Ch-5";
            // 
            // txtAve4
            // 
            this.txtAve4.Location = new System.Drawing.Point(288, 32);
            this.txtAve4.Name = "txtAve4";
            this.txtAve4.ReadOnly = true;
            this.txtAve4.Size = new System.Drawing.Size(136, 20);
            this.txtAve4.TabIndex = 11;
            this.txtAve4.TabStop = false;
            // 
            // chkboxAve4
            // 
            this.chkboxAve4.Location = new System.Drawing.Point(224, 32);
            this.chkboxAve4.Name = "chkboxAve4";
            this.chkboxAve4.Size = new System.Drawing.Size(56, 24);
            this.chkboxAve4.TabIndex = 33;
            this.chkboxAve4.Text = "Ch-4";
            // 
            // txtAve3
            // 
            this.txtAve3.Location = new System.Drawing.Point(80, 128);
            this.txtAve3.Name = "txtAve3";
            this.txtAve3.ReadOnly = true;
            this.txtAve3.Size = new System.Drawing.Size(136, 20);
            this.txtAve3.TabIndex = 13;
            this.txtAve3.TabStop = false;
            // 
            // chkboxAve3
            // 
            this.chkboxAve3.Location = new System.Drawing.Point(16, 128);
            this.chkboxAve3.Name = "chkboxAve3";
            this.chkboxAve3.Size = new System.Drawing.Size(56, 24);
            this.chkboxAve3.TabIndex = 32;
            this.chkboxAve3.Text = "Ch-3";
            // 
            // txtAve2
            // 
            this.txtAve2.Location = new System.Drawing.Point(80, 96);
            this.txtAve2.Name = "txtAve2";
            this.txtAve2.ReadOnly = true;
            this.txtAve2.Size = new System.Drawing.Size(136, 20);
            this.txtAve2.TabIndex = 15;
            this.txtAve2.TabStop = false;
            // 
            // chkboxAve2
            // 
            this.chkboxAve2.Location = new System.Drawing.Point(16, 96);
            this.chkboxAve2.Name = "chkboxAve2";
            this.chkboxAve2.Size = new System.Drawing.Size(56, 24);
            this.chkboxAve2.TabIndex = 31;
            this.chkboxAve2.Text = "Ch-2";
            // 
            // txtAve1
            // 
            this.txtAve1.Location = new System.Drawing.Point(80, 64);
            this.txtAve1.Name = "txtAve1";
            this.txtAve1.ReadOnly = true;
            this.txtAve1.Size = new System.Drawing.Size(136, 20);
            this.txtAve1.TabIndex = 17;
            this.txtAve1.TabStop = false;
            // 
            // chkboxAve1
            // 
            this.chkboxAve1.Location = new System.Drawing.Point(16, 64);
            this.chkboxAve1.Name = "chkboxAve1";
            this.chkboxAve1.Size = new System.Drawing.Size(56, 24);
            this.chkboxAve1.TabIndex = 30;
            this.chkboxAve1.Text = "Ch-1";
            // 
            // txtAve0
            // 
            this.txtAve0.Location = new System.Drawing.Point(80, 32);
            this.txtAve0.Name = "txtAve0";
            this.txtAve0.ReadOnly = true;
            this.txtAve0.Size = new System.Drawing.Size(136, 20);
            this.txtAve0.TabIndex = 19;
            this.txtAve0.TabStop = false;
            // 
            // chkboxAve0
            // 
            this.chkboxAve0.Location = new System.Drawing.Point(16, 32);
            this.chkboxAve0.Name = "chkboxAve0";
            this.chkboxAve0.Size = new System.Drawing.Size(56, 24);
            this.chkboxAve0.TabIndex = 29;
            this.chkboxAve0.Text = "Ch-0";
            // 
            // btnResetAve
            // 
            this.btnResetAve.Location = new System.Drawing.Point(440, 80);
            this.btnResetAve.Name = "btnResetAve";
            this.btnResetAve.Size = new System.Drawing.Size(80, 32);
            this.btnResetAve.TabIndex = 37;
            this.btnResetAve.Text = "Reset";
            this.btnResetAve.Click += new System.EventHandler(this.btnResetAve_Click);
            // 
            // tabPageModbusCur
            // 
            this.tabPageModbusCur.Controls.Add(this.listViewModbusCur);
            this.tabPageModbusCur.Location = new System.Drawing.Point(4, 23);
            this.tabPageModbusCur.Name = "tabPageModbusCur";
            this.tabPageModbusCur.Size = new System.Drawing.Size(552, 221);
            this.tabPageModbusCur.TabIndex = 2;
            this.tabPageModbusCur.Text = "Modbus (Current)";
            this.tabPageModbusCur.Visible = false;
            // 
            // listViewModbusCur
            // 
            this.listViewModbusCur.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderLocation,
            this.columnHeaderType,
            this.columnHeaderValDec,
            this.columnHeaderValHex,
            this.columnHeaderValEng,
            this.columnHeaderDescription});
            this.listViewModbusCur.Location = new System.Drawing.Point(8, 8);
            this.listViewModbusCur.Name = "listViewModbusCur";
            this.listViewModbusCur.Size = new System.Drawing.Size(528, 208);
            this.listViewModbusCur.TabIndex = 0;
            this.listViewModbusCur.UseCompatibleStateImageBehavior = false;
            this.listViewModbusCur.View = System.Windows.Forms.View.Details;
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
            // columnHeaderValEng
            // 
            this.columnHeaderValEng.Text = "Value[Eng]";
            this.columnHeaderValEng.Width = 80;
            // 
            // columnHeaderDescription
            // 
            this.columnHeaderDescription.Text = "Description";
            this.columnHeaderDescription.Width = 240;
            // 
            // tabPageModbusMax
            // 
            this.tabPageModbusMax.Controls.Add(this.label6);
            this.tabPageModbusMax.Controls.Add(this.btnMaxRstCh7);
            this.tabPageModbusMax.Controls.Add(this.btnMaxRstCh6);
            this.tabPageModbusMax.Controls.Add(this.btnMaxRstCh5);
            this.tabPageModbusMax.Controls.Add(this.btnMaxRstCh4);
            this.tabPageModbusMax.Controls.Add(this.btnMaxRstCh3);
            this.tabPageModbusMax.Controls.Add(this.btnMaxRstCh2);
            this.tabPageModbusMax.Controls.Add(this.btnMaxRstCh1);
            this.tabPageModbusMax.Controls.Add(this.btnMaxRstCh0);
            this.tabPageModbusMax.Controls.Add(this.listViewModbusMax);
            this.tabPageModbusMax.Location = new System.Drawing.Point(4, 23);
            this.tabPageModbusMax.Name = "tabPageModbusMax";
            this.tabPageModbusMax.Size = new System.Drawing.Size(552, 221);
            this.tabPageModbusMax.TabIndex = 3;
            this.tabPageModbusMax.Text = "Modbus (Max)";
            this.tabPageModbusMax.Visible = false;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(488, 8);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(48, 16);
            this.label6.TabIndex = 0;
            this.label6.Text = "Reset";
            // 
            // btnMaxRstCh7
            // 
            this.btnMaxRstCh7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnMaxRstCh7.Location = new System.Drawing.Point(488, 192);
            this.btnMaxRstCh7.Name = "btnMaxRstCh7";
            this.btnMaxRstCh7.Size = new System.Drawing.Size(48, 24);
            this.btnMaxRstCh7.TabIndex = 47;
            this.btnMaxRstCh7.Text = "Ch-7";
            this.btnMaxRstCh7.Click += new System.EventHandler(this.btnMaxRstCh7_Click);
            // 
            // btnMaxRstCh6
            // 
            this.btnMaxRstCh6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnMaxRstCh6.Location = new System.Drawing.Point(488, 168);
            this.btnMaxRstCh6.Name = "btnMaxRstCh6";
            this.btnMaxRstCh6.Size = new System.Drawing.Size(48, 24);
            this.btnMaxRstCh6.TabIndex = 46;
            this.btnMaxRstCh6.Text = "Ch-6";
            this.btnMaxRstCh6.Click += new System.EventHandler(this.btnMaxRstCh6_Click);
            // 
            // btnMaxRstCh5
            // 
            this.btnMaxRstCh5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnMaxRstCh5.Location = new System.Drawing.Point(488, 144);
            this.btnMaxRstCh5.Name = "btnMaxRstCh5";
            this.btnMaxRstCh5.Size = new System.Drawing.Size(48, 24);
            this.btnMaxRstCh5.TabIndex = 45;
            this.btnMaxRstCh5.Text = "Ch-5";
            this.btnMaxRstCh5.Click += new System.EventHandler(this.btnMaxRstCh5_Click);
            // 
            // btnMaxRstCh4
            // 
            this.btnMaxRstCh4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnMaxRstCh4.Location = new System.Drawing.Point(488, 120);
            this.btnMaxRstCh4.Name = "btnMaxRstCh4";
            this.btnMaxRstCh4.Size = new System.Drawing.Size(48, 24);
            this.btnMaxRstCh4.TabIndex = 44;
            this.btnMaxRstCh4.Text = "Ch-4";
            this.btnMaxRstCh4.Click += new System.EventHandler(this.btnMaxRstCh4_Click);
            // 
            // btnMaxRstCh3
            // 
            this.btnMaxRstCh3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnMaxRstCh3.Location = new System.Drawing.Point(488, 96);
            this.btnMaxRstCh3.Name = "btnMaxRstCh3";
            this.btnMaxRstCh3.Size = new System.Drawing.Size(48, 24);
            this.btnMaxRstCh3.TabIndex = 43;
            this.btnMaxRstCh3.Text = "Ch-3";
            this.btnMaxRstCh3.Click += new System.EventHandler(this.btnMaxRstCh3_Click);
            // 
            // btnMaxRstCh2
            // 
            this.btnMaxRstCh2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnMaxRstCh2.Location = new System.Drawing.Point(488, 72);
            this.btnMaxRstCh2.Name = "btnMaxRstCh2";
            this.btnMaxRstCh2.Size = new System.Drawing.Size(48, 24);
            this.btnMaxRstCh2.TabIndex = 42;
            this.btnMaxRstCh2.Text = "Ch-2";
            this.btnMaxRstCh2.Click += new System.EventHandler(this.btnMaxRstCh2_Click);
            // 
            // btnMaxRstCh1
            // 
            this.btnMaxRstCh1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnMaxRstCh1.Location = new System.Drawing.Point(488, 48);
            this.btnMaxRstCh1.Name = "btnMaxRstCh1";
            this.btnMaxRstCh1.Size = new System.Drawing.Size(48, 24);
            this.btnMaxRstCh1.TabIndex = 41;
            this.btnMaxRstCh1.Text = "Ch-1";
            this.btnMaxRstCh1.Click += new System.EventHandler(this.btnMaxRstCh1_Click);
            // 
            // btnMaxRstCh0
            // 
            this.btnMaxRstCh0.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnMaxRstCh0.Location = new System.Drawing.Point(488, 24);
            this.btnMaxRstCh0.Name = "btnMaxRstCh0";
            this.btnMaxRstCh0.Size = new System.Drawing.Size(48, 24);
            this.btnMaxRstCh0.TabIndex = 40;
            this.btnMaxRstCh0.Text = "Ch-0";
            this.btnMaxRstCh0.Click += new System.EventHandler(this.btnMaxRstCh0_Click);
            // 
            // listViewModbusMax
            // 
            this.listViewModbusMax.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader11,
            this.columnHeader5});
            this.listViewModbusMax.Location = new System.Drawing.Point(8, 8);
            this.listViewModbusMax.Name = "listViewModbusMax";
            this.listViewModbusMax.Size = new System.Drawing.Size(472, 208);
            this.listViewModbusMax.TabIndex = 39;
            this.listViewModbusMax.UseCompatibleStateImageBehavior = false;
            this.listViewModbusMax.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Location";
            this.columnHeader1.Width = 70;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Type";
            this.columnHeader2.Width = 50;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Value[Dec]";
            this.columnHeader3.Width = 80;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Value[Hex]";
            this.columnHeader4.Width = 80;
            // 
            // columnHeader11
            // 
            this.columnHeader11.Text = "Value[Eng]";
            this.columnHeader11.Width = 80;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Description";
            this.columnHeader5.Width = 180;
            // 
            // tabPageModbusMin
            // 
            this.tabPageModbusMin.Controls.Add(this.label7);
            this.tabPageModbusMin.Controls.Add(this.btnMinRstCh7);
            this.tabPageModbusMin.Controls.Add(this.btnMinRstCh6);
            this.tabPageModbusMin.Controls.Add(this.btnMinRstCh5);
            this.tabPageModbusMin.Controls.Add(this.btnMinRstCh4);
            this.tabPageModbusMin.Controls.Add(this.btnMinRstCh3);
            this.tabPageModbusMin.Controls.Add(this.btnMinRstCh2);
            this.tabPageModbusMin.Controls.Add(this.btnMinRstCh1);
            this.tabPageModbusMin.Controls.Add(this.btnMinRstCh0);
            this.tabPageModbusMin.Controls.Add(this.listViewModbusMin);
            this.tabPageModbusMin.Location = new System.Drawing.Point(4, 23);
            this.tabPageModbusMin.Name = "tabPageModbusMin";
            this.tabPageModbusMin.Size = new System.Drawing.Size(552, 221);
            this.tabPageModbusMin.TabIndex = 4;
            this.tabPageModbusMin.Text = "Modbus (Min)";
            this.tabPageModbusMin.Visible = false;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(488, 8);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(48, 16);
            this.label7.TabIndex = 0;
            this.label7.Text = "Reset";
            // 
            // btnMinRstCh7
            // 
            this.btnMinRstCh7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnMinRstCh7.Location = new System.Drawing.Point(488, 192);
            this.btnMinRstCh7.Name = "btnMinRstCh7";
            this.btnMinRstCh7.Size = new System.Drawing.Size(48, 24);
            this.btnMinRstCh7.TabIndex = 56;
            this.btnMinRstCh7.Text = "Ch-7";
            this.btnMinRstCh7.Click += new System.EventHandler(this.btnMinRstCh7_Click);
            // 
            // btnMinRstCh6
            // 
            this.btnMinRstCh6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnMinRstCh6.Location = new System.Drawing.Point(488, 168);
            this.btnMinRstCh6.Name = "btnMinRstCh6";
            this.btnMinRstCh6.Size = new System.Drawing.Size(48, 24);
            this.btnMinRstCh6.TabIndex = 55;
            this.btnMinRstCh6.Text = "Ch-6";
            this.btnMinRstCh6.Click += new System.EventHandler(this.btnMinRstCh6_Click);
            // 
            // btnMinRstCh5
            // 
            this.btnMinRstCh5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnMinRstCh5.Location = new System.Drawing.Point(488, 144);
            this.btnMinRstCh5.Name = "btnMinRstCh5";
            this.btnMinRstCh5.Size = new System.Drawing.Size(48, 24);
            this.btnMinRstCh5.TabIndex = 54;
            this.btnMinRstCh5.Text = "Ch-5";
            this.btnMinRstCh5.Click += new System.EventHandler(this.btnMinRstCh5_Click);
            // 
            // btnMinRstCh4
            // 
            this.btnMinRstCh4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnMinRstCh4.Location = new System.Drawing.Point(488, 120);
            this.btnMinRstCh4.Name = "btnMinRstCh4";
            this.btnMinRstCh4.Size = new System.Drawing.Size(48, 24);
            this.btnMinRstCh4.TabIndex = 53;
            this.btnMinRstCh4.Text = "Ch-4";
            this.btnMinRstCh4.Click += new System.EventHandler(this.btnMinRstCh4_Click);
            // 
            // btnMinRstCh3
            // 
            this.btnMinRstCh3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnMinRstCh3.Location = new System.Drawing.Point(488, 96);
            this.btnMinRstCh3.Name = "btnMinRstCh3";
            this.btnMinRstCh3.Size = new System.Drawing.Size(48, 24);
            this.btnMinRstCh3.TabIndex = 52;
            this.btnMinRstCh3.Text = "Ch-3";
            this.btnMinRstCh3.Click += new System.EventHandler(this.btnMinRstCh3_Click);
            // 
            // btnMinRstCh2
            // 
            this.btnMinRstCh2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnMinRstCh2.Location = new System.Drawing.Point(488, 72);
            this.btnMinRstCh2.Name = "btnMinRstCh2";
            this.btnMinRstCh2.Size = new System.Drawing.Size(48, 24);
            this.btnMinRstCh2.TabIndex = 51;
            this.btnMinRstCh2.Text = "Ch-2";
            this.btnMinRstCh2.Click += new System.EventHandler(this.btnMinRstCh2_Click);
            // 
            // btnMinRstCh1
            // 
            this.btnMinRstCh1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnMinRstCh1.Location = new System.Drawing.Point(488, 48);
            this.btnMinRstCh1.Name = "btnMinRstCh1";
            this.btnMinRstCh1.Size = new System.Drawing.Size(48, 24);
            this.btnMinRstCh1.TabIndex = 50;
            this.btnMinRstCh1.Text = "Ch-1";
            this.btnMinRstCh1.Click += new System.EventHandler(this.btnMinRstCh1_Click);
            // 
            // btnMinRstCh0
            // 
            this.btnMinRstCh0.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnMinRstCh0.Location = new System.Drawing.Point(488, 24);
            this.btnMinRstCh0.Name = "btnMinRstCh0";
            this.btnMinRstCh0.Size = new System.Drawing.Size(48, 24);
            this.btnMinRstCh0.TabIndex = 49;
            this.btnMinRstCh0.Text = "Ch-0";
            this.btnMinRstCh0.Click += new System.EventHandler(this.btnMinRstCh0_Click);
            // 
            // listViewModbusMin
            // 
            this.listViewModbusMin.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader6,
            this.columnHeader7,
            this.columnHeader8,
            this.columnHeader9,
            this.columnHeader12,
            this.columnHeader10});
            this.listViewModbusMin.Location = new System.Drawing.Point(8, 8);
            this.listViewModbusMin.Name = "listViewModbusMin";
            this.listViewModbusMin.Size = new System.Drawing.Size(472, 208);
            this.listViewModbusMin.TabIndex = 48;
            this.listViewModbusMin.UseCompatibleStateImageBehavior = false;
            this.listViewModbusMin.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "Location";
            this.columnHeader6.Width = 70;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "Type";
            this.columnHeader7.Width = 50;
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "Value[Dec]";
            this.columnHeader8.Width = 80;
            // 
            // columnHeader9
            // 
            this.columnHeader9.Text = "Value[Hex]";
            this.columnHeader9.Width = 80;
            // 
            // columnHeader12
            // 
            this.columnHeader12.Text = "Value[Eng]";
            this.columnHeader12.Width = 80;
            // 
            // columnHeader10
            // 
            this.columnHeader10.Text = "Description";
            this.columnHeader10.Width = 180;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.SkyBlue;
            this.panel2.Controls.Add(this.gbxCalibration);
            this.panel2.Location = new System.Drawing.Point(362, 2);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(211, 80);
            this.panel2.TabIndex = 8;
            // 
            // gbxCalibration
            // 
            this.gbxCalibration.Controls.Add(this.btnZeroCalib);
            this.gbxCalibration.Controls.Add(this.btnCJCCalib);
            this.gbxCalibration.Controls.Add(this.btnSpanCalib);
            this.gbxCalibration.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbxCalibration.Enabled = false;
            this.gbxCalibration.Location = new System.Drawing.Point(0, 0);
            this.gbxCalibration.Name = "gbxCalibration";
            this.gbxCalibration.Size = new System.Drawing.Size(211, 80);
            this.gbxCalibration.TabIndex = 3;
            this.gbxCalibration.TabStop = false;
            this.gbxCalibration.Text = "Calibration";
            // 
            // btnZeroCalib
            // 
            this.btnZeroCalib.BackColor = System.Drawing.SystemColors.Control;
            this.btnZeroCalib.Location = new System.Drawing.Point(11, 19);
            this.btnZeroCalib.Name = "btnZeroCalib";
            this.btnZeroCalib.Size = new System.Drawing.Size(81, 24);
            this.btnZeroCalib.TabIndex = 7;
            this.btnZeroCalib.Text = "Zero";
            this.btnZeroCalib.UseVisualStyleBackColor = false;
            this.btnZeroCalib.Click += new System.EventHandler(this.btnZeroCalib_Click);
            // 
            // btnCJCCalib
            // 
            this.btnCJCCalib.BackColor = System.Drawing.SystemColors.Control;
            this.btnCJCCalib.Location = new System.Drawing.Point(11, 48);
            this.btnCJCCalib.Name = "btnCJCCalib";
            this.btnCJCCalib.Size = new System.Drawing.Size(169, 24);
            this.btnCJCCalib.TabIndex = 9;
            this.btnCJCCalib.Text = "CJC";
            this.btnCJCCalib.UseVisualStyleBackColor = false;
            this.btnCJCCalib.Click += new System.EventHandler(this.btnCJCCalib_Click);
            // 
            // btnSpanCalib
            // 
            this.btnSpanCalib.BackColor = System.Drawing.SystemColors.Control;
            this.btnSpanCalib.Location = new System.Drawing.Point(99, 19);
            this.btnSpanCalib.Name = "btnSpanCalib";
            this.btnSpanCalib.Size = new System.Drawing.Size(81, 24);
            this.btnSpanCalib.TabIndex = 8;
            this.btnSpanCalib.Text = "Span";
            this.btnSpanCalib.UseVisualStyleBackColor = false;
            this.btnSpanCalib.Click += new System.EventHandler(this.btnSpanCalib_Click);
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(8, 8);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(184, 24);
            this.lblTitle.TabIndex = 9;
            this.lblTitle.Text = "ADAM-60XX (MODBUS)";
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.panel3);
            this.panel4.Controls.Add(this.tabControlChannel);
            this.panel4.Controls.Add(this.panel1);
            this.panel4.Controls.Add(this.panel2);
            this.panel4.Controls.Add(this.gbxConfig);
            this.panel4.Location = new System.Drawing.Point(0, 24);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(576, 400);
            this.panel4.TabIndex = 10;
            // 
            // gbxConfig
            // 
            this.gbxConfig.Controls.Add(this.btnSave);
            this.gbxConfig.Controls.Add(this.btnLoad);
            this.gbxConfig.Location = new System.Drawing.Point(362, 89);
            this.gbxConfig.Name = "gbxConfig";
            this.gbxConfig.Size = new System.Drawing.Size(202, 56);
            this.gbxConfig.TabIndex = 3;
            this.gbxConfig.TabStop = false;
            this.gbxConfig.Text = "Save/Load Configuration";
            this.gbxConfig.Visible = false;
            // 
            // btnSave
            // 
            this.btnSave.BackColor = System.Drawing.SystemColors.Control;
            this.btnSave.Location = new System.Drawing.Point(12, 19);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(81, 23);
            this.btnSave.TabIndex = 5;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnLoad
            // 
            this.btnLoad.BackColor = System.Drawing.SystemColors.Control;
            this.btnLoad.Location = new System.Drawing.Point(100, 19);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(81, 23);
            this.btnLoad.TabIndex = 6;
            this.btnLoad.Text = "Load";
            this.btnLoad.UseVisualStyleBackColor = false;
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // FormAdam6015_17_18
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(618, 472);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.lblTitle);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormAdam6015_17_18";
            this.Text = "FormAdam6015_17_18";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormAdam6015_17_18_Closing);
            this.Load += new System.EventHandler(this.FormAdam6015_17_18_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.tabControlChannel.ResumeLayout(false);
            this.tabPageChannel.ResumeLayout(false);
            this.gbxAnalog.ResumeLayout(false);
            this.gbxAnalog.PerformLayout();
            this.panelDO.ResumeLayout(false);
            this.tabPageAveSetting.ResumeLayout(false);
            this.tabPageAveSetting.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabPageModbusCur.ResumeLayout(false);
            this.tabPageModbusMax.ResumeLayout(false);
            this.tabPageModbusMin.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.gbxCalibration.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.gbxConfig.ResumeLayout(false);
            this.ResumeLayout(false);

        } // End InitializeComponent()

        /// <summary>
        /// Runs when the form is first shown. It fills the range, integration, mask, burn-out and
        /// average caches from the device, relabels the current-value rows, enables calibration if
        /// allowed, and starts polling.
        /// </summary>
        private void FormAdam6015_17_18_Load(object sender, EventArgs e)
        {
            //Refresh
            cbxChannel.SelectedIndex = -1;
            if ((m_Adam6000Type == Adam6000Type.Adam6017) || (m_Adam6000Type == Adam6000Type.Adam6018))
            {
                RefreshChannelRange(7, false);
            }
            // Ranges go straight into m_byRange without moving cbxInputRange.
            RefreshChannelRange(6, false);
            RefreshChannelRange(5, false);
            RefreshChannelRange(4, false);
            RefreshChannelRange(3, false);
            RefreshChannelRange(2, false);
            RefreshChannelRange(1, false);

            // This raises SelectedIndexChanged, which refreshes channel 0 with i_bRefresh true and
            // also selects its range in cbxInputRange. That is why the calls above stop at channel
            // 1. The -1 assignment above makes this a real change, so the event fires.
            cbxChannel.SelectedIndex = 0;

            // Refresh UI
            RefreshIntegration();
            // The mask must be read before the first value refresh, which writes only enabled
            // channels.
            RefreshChannelEnabled();
            if (m_Adam6000Type == Adam6000Type.Adam6018)
            {
                // The flag is preset to true. If RefreshBurnOutStatus cannot read the device, it
                // stays true and status strings keep being shown.
                m_bIsBurnOutDetectEnable = true;
                RefreshBurnOutStatus(); //must after RefreshChannelEnabled() due to UI,  RefreshBurnOutStatus will use m_bChEnabled[]
            }

            // Timer setting
            m_iFailCount = 0;
            m_iScanCount = 0;
            // The polling interval comes from the caller's timeout array, and btnWaveScan_Click
            // restores it from the same slot.
            timer1.Interval = m_iTimeout[3];
            // One value refresh runs before the timer starts, so the boxes show readings without
            // waiting one interval. Its result is ignored.
            RefreshChannelValue();
            // The average state is read after every range is known, because the average tab and
            // the description text take range names from m_byRange.
            RefreshAverageSetting();
            // The current rows name the registers read from the AI value base, which the module's table
            // may move (Form60XXAIDOSetting sets it after InitialConstructor made the rows): the average is the ninth.
            for (int i = 0; i < listViewModbusCur.Items.Count; i++)
                listViewModbusCur.Items[i].Text = (40000 + m_iAiValueStart + (i < m_iAiTotal ? i : 8)).ToString();
            // The calibration box starts disabled in the designer and is enabled only when
            // ClassBasicFcn reports the key.
            EnableCalibration(ClassBasicFcn.GetEnableCalibrationKey());
            Cursor.Current = Cursors.Default;
            // Polling starts only after the caches above are filled, since every tick scales
            // values with m_byRange and m_bChEnabled.
            timer1.Enabled = true;
        } // End FormAdam6015_17_18_Load()

        private void FormAdam6015_17_18_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Polling stops before the form goes away so that no tick runs after it closes.
            timer1.Enabled = false;
        } // End FormAdam6015_17_18_Closing()

        /// <summary>
        /// Also reached when the Load handler or the save/load constructor moves the selection to
        /// index 0, as well as when the operator picks a channel.
        /// </summary>
        private void cbxChannel_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index m_iAiTotal is the "All" entry appended after the channel numbers, e.g. index 8
            // on an eight-channel module. It has no single range to show, so nothing is read for
            // it.
            if (cbxChannel.SelectedIndex != m_iAiTotal)     //if << All >>
            {
                // Timer setting
                timer1.Enabled = false;
                // i_bRefresh is true here because the range shown in cbxInputRange must follow the
                // selected channel.
                RefreshChannelRange(cbxChannel.SelectedIndex, true);
                // Setting Enabled here also restarts polling on a panel whose timer had been
                // suspended after failures.
                timer1.Enabled = true;
            }
        } // End cbxChannel_SelectedIndexChanged()

        /// <summary>
        /// Tab indexes: 0 channels, 1 average, 2 current, 3 maximum and 4 minimum registers, the
        /// same mapping timer1_Tick uses. Switching tabs refreshes the settings the new tab shows
        /// and clears the failure count.
        /// </summary>
        private void tabControlChannel_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Timer setting
            timer1.Enabled = false;
            if (tabControlChannel.SelectedIndex == 0)
            {
                // The channel tab shows the enable mask, so the mask is read from the device again
                // when the tab opens.
                RefreshChannelEnabled();
            }
            else if (tabControlChannel.SelectedIndex == 1)
            {
                // The average tab shows the average mask and the range names, so both are read
                // again when the tab opens.
                RefreshAverageSetting();
            }
            // Clearing the count gives the new tab six fresh tries before polling is suspended.
            m_iFailCount = 0;
            // This also resumes polling if it had been suspended on the previous tab.
            timer1.Enabled = true;
        } // tabCtlChannel_Selected

        /// <summary>
        /// i_iChannel must be below m_iAiTotal because it indexes m_byRange. On failure the cached
        /// code keeps its old value and a note is appended to the status bar. i_bRefresh moves
        /// cbxInputRange, so it only suits the channel shown in cbxChannel.
        /// </summary>
        private void RefreshChannelRange(int i_iChannel, bool i_bRefresh)
        {
            byte byCode;
            // The range is read through adamUDP, not over Modbus.
            if (adamUDP.AnalogInput().GetInputRange(i_iChannel, out byCode))
            {
                m_byRange[i_iChannel] = byCode;
                if (i_bRefresh)
                {
                    // cbxInputRange was filled by walking range indexes 0 to GetRangeTotal - 1, so
                    // an index from GetRangeIndex selects the matching name.
                    cbxInputRange.SelectedIndex = AnalogInput.GetRangeIndex(m_Adam6000Type, byCode);
                }
            }
            else
            {
                // This form only appends to status item 2, so error messages pile up there.
                m_statusBarMain.Items[2].Text += "GetRangeCode() failed;";
            }
        } // RefreshChannelRange()

        /// <summary>
        /// Keeps cbxBurnOut and m_bIsBurnOutDetectEnable in step with the device. Index 1 is
        /// "Enable", as added in InitialConstructor. On a failed read, both keep their previous
        /// values and false is returned.
        /// </summary>
        private bool RefreshBurnOutStatus()
        {
            bool bEnable;

            // Called by the Load handler only for ADAM-6018, and again after a successful burn-out
            // change.
            if (adamUDP.AnalogInput().GetBurnoutDetect6018(out bEnable))
            {
                if (bEnable)
                {
                    cbxBurnOut.SelectedIndex = 1;
                    m_bIsBurnOutDetectEnable = true;
                }
                else
                {
                    cbxBurnOut.SelectedIndex = 0;
                    m_bIsBurnOutDetectEnable = false;
                }
                return true;        //ok
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GetBurnoutDetect6018() failed;";
            }
            return false;   //failed
        } // RefreshBurnOutStatus()

        /// <summary>
        /// Reads the integration code and selects the matching combo entry. GetIntegrationIndex
        /// maps the code to an index into the two designer entries, 50Hz and 60Hz.
        /// </summary>
        private void RefreshIntegration()
        {
            byte byCode;
            if (adamUDP.AnalogInput().GetIntegration(out byCode))
            {
                cbxIntegration.SelectedIndex = AnalogInput.GetIntegrationIndex(AdamType.Adam6000, byCode);
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GetRangeCode() failed;";
            }
        }// End RefreshIntegration()

        /// <summary>
        /// Indexes 0 to 6 are read unconditionally, so m_iAiTotal must be at least 7; channel 7 is
        /// touched only on ADAM-6017 and ADAM-6018. Unchecked channels get their value box blanked
        /// because the poll stops writing to them.
        /// </summary>
        private void RefreshChannelEnabled()
        {
            bool[] bChEnabled;
            // If this read fails, the cache and the check boxes keep their previous state.
            if (adamUDP.AnalogInput().GetChannelEnabled(m_iAiTotal, out bChEnabled))
            {
                // The values are copied into the existing array rather than replacing it. The
                // trend dialog holds m_bChEnabled by reference, so it sees the same array.
                Array.Copy(bChEnabled, 0, m_bChEnabled, 0, m_iAiTotal);

                chkboxCh0.Checked = m_bChEnabled[0];
                chkboxCh1.Checked = m_bChEnabled[1];
                chkboxCh2.Checked = m_bChEnabled[2];
                chkboxCh3.Checked = m_bChEnabled[3];
                chkboxCh4.Checked = m_bChEnabled[4];
                chkboxCh5.Checked = m_bChEnabled[5];
                chkboxCh6.Checked = m_bChEnabled[6];
                // Only disabled channels have their value box cleared. Enabled channels keep their
                // last reading until the next poll.
                if (m_bChEnabled[0] == false)
                    txtCh0.Text = "";
                if (m_bChEnabled[1] == false)
                    txtCh1.Text = "";
                if (m_bChEnabled[2] == false)
                    txtCh2.Text = "";
                if (m_bChEnabled[3] == false)
                    txtCh3.Text = "";
                if (m_bChEnabled[4] == false)
                    txtCh4.Text = "";
                if (m_bChEnabled[5] == false)
                    txtCh5.Text = "";
                if (m_bChEnabled[6] == false)
                    txtCh6.Text = "";
                if ((m_Adam6000Type == Adam6000Type.Adam6017) || (m_Adam6000Type == Adam6000Type.Adam6018))
                {
                    chkboxCh7.Checked = m_bChEnabled[7];
                    if (m_bChEnabled[7] == false)
                        txtCh7.Text = "";
                }
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GetChannelEnabled() failed;";
            }
        } // End RefreshChannelEnabled()

        /// <summary>
        /// Reads the digital-output coils over Modbus and sets the lights. It returns false only
        /// when the coil read fails.
        /// </summary>
        private bool RefreshLight()
        {
            // Digital-output coils start here, so DO 0 is coil 0x11 and DO 7 is coil 0x18.
            int nLoc = m_iDoStart;    //Hex. M_DO_START + M_DO_ADDENALED
            // Modules without digital outputs report success here, so the & in timer1_Tick does
            // not mark every tick on them as failed.
            if (m_iDoTotal == 0)
                return true;

            bool[] bStatus;
            // A single read covers all outputs, starting at m_iDoStart.
            if (adamModbus.Modbus().ReadCoilStatus(nLoc, m_iDoTotal, out bStatus))
            {
                // Only the first eight outputs have a light. Any index past 7 is read but not
                // shown.
                for (int i = 0; i < m_iDoTotal; i++)
                {
                    // A light is set only when its index is reached, so a model with two outputs
                    // updates only DO 0 and DO 1.
                    if (i == 0) adamLightDO0.Value = bStatus[0];
                    if (i == 1) adamLightDO1.Value = bStatus[1];
                    if (i == 2) adamLightDO2.Value = bStatus[2];
                    if (i == 3) adamLightDO3.Value = bStatus[3];
                    if (i == 4) adamLightDO4.Value = bStatus[4];
                    if (i == 5) adamLightDO5.Value = bStatus[5];
                    if (i == 6) adamLightDO6.Value = bStatus[6];
                    if (i == 7) adamLightDO7.Value = bStatus[7];
                }
                return true;
            }
            return false;
        } // End RefreshLight()

        /// <summary>
        /// Formats one reading with the channel's cached range: GetFloatFormat gives the number
        /// format, and GetUnitName gives the unit appended after a space.
        /// </summary>
        private void RefreshSingleChannel(int i_iIndex, ref TextBox txtCh, float fValue)
        {
            // A disabled channel's box is left untouched here. RefreshChannelEnabled blanks it
            // when the mask is read.
            if (m_bChEnabled[i_iIndex])
            {
                string strFormat = AnalogInput.GetFloatFormat(m_Adam6000Type, m_byRange[i_iIndex]);
                txtCh.Text = fValue.ToString(strFormat) + " " + AnalogInput.GetUnitName(m_Adam6000Type, m_byRange[i_iIndex]);
            }
        } // End RefreshSingleChannel()

        /// <summary>
        /// Precedence: a disabled channel keeps its current text; a set burn-out coil shows "Burn
        /// out"; otherwise the scaled value is shown. On ADAM-6018 with detection enabled, a
        /// non-empty status string replaces the value.
        /// </summary>
        private void RefreshSingleChannelBurn(int i_iIndex, ref TextBox i_txtCh, float i_fValue, bool i_bBurn)
        {
            string strFormat;

            if (m_bChEnabled[i_iIndex])
            {
                if (i_bBurn)
                {
                    i_txtCh.Text = "Burn out";
                    // Returning here keeps the status-word check below from overwriting the
                    // burn-out text.
                    return;
                }
                strFormat = AnalogInput.GetFloatFormat(m_Adam6000Type, m_byRange[i_iIndex]);
                i_txtCh.Text =  i_fValue.ToString(strFormat) + " " +
                                AnalogInput.GetUnitName(m_Adam6000Type, m_byRange[i_iIndex]);
                // m_iAiStatus holds two words per channel and was filled by RefreshChannelValue
                // just before this call. For example, channel 3 reads index 6.
                if ((m_Adam6000Type == Adam6000Type.Adam6018) && 
                    m_bIsBurnOutDetectEnable && 
                    (UtClass.GetAiStatusInfoString(m_iAiStatus[i_iIndex * 2]) != string.Empty))
                {
                    i_txtCh.Text = UtClass.GetAiStatusInfoString(m_iAiStatus[i_iIndex * 2]);
                }
            }
        } // End RefreshSingleChannelBurn()

        /// <summary>
        /// Reads all channel values in one Modbus input-register read, scales them, sends them to
        /// the trend dialog, and then writes each channel's box. It returns true only when every
        /// read it needed succeeded.
        /// </summary>
        private bool RefreshChannelValue()
        {
            int nLoc = m_iAiValueStart;             //Hex. M_AI_START + M_AI_ADDREGVALUE
            // Burn-out flags are coils starting at 0x79, one per channel.
            int nLocStatus = 0x79;    //Hex. M_AI_START + M_AI_ADDREGSTATUS
            // This block is read as m_iAiTotal * 2 holding registers, e.g. 16 for eight channels.
            // RefreshSingleChannelBurn looks only at the first word of each pair.
            int nLoc6018Status = 0x65;  //Hex. M_AI_START + M_AI_ADDREG6018STATUS, Holding registers FC=3
     
            int i;
            int[] iAiValues;
            // Each raw register value in iAiValues is scaled with that channel's cached range code
            // from m_byRange.
            float[] fValues = new float[m_iAiTotal];
            // On ADAM-6015 and ADAM-6018 this array is replaced by the ReadCoilStatus output. On
            // ADAM-6017 it stays all false and is not read.
            bool[] bBurn = new bool[m_iAiTotal];    //ADAM-6015/6018 burn out true=out
            int j = 0;

            // One register per channel is read from m_iAiValueStart; for example, eight registers
            // for eight channels.
            if (adamModbus.Modbus().ReadInputRegs(nLoc, m_iAiTotal, out iAiValues))
            {
                for (i = 0; i < m_iAiTotal; i++)
                {
                    // Scaling uses m_byRange as last read. This poll does not update that cache;
                    // RefreshChannelRange does.
                    fValues[i] = AnalogInput.GetScaledValue(this.m_Adam6000Type, m_byRange[i], iAiValues[i]);
                }
                // The trend dialog is fed only while btnWaveScan_Click has it open. That handler
                // sets frmWaveScan back to null after disposing it.
                if (frmWaveScan != null)
                {
                    // The dialog takes doubles, so the floats are copied into a new array on each
                    // tick.
                    double[] vals = new double[fValues.Length];
                    for (j = 0; j < fValues.Length; j++)
                    {
                        vals[j] = fValues[j];
                    }
                    frmWaveScan.RefreshWaveScanGraph(vals);
                }

                // ADAM-6015 and ADAM-6018 both read the burn-out coils. If that coil read fails,
                // no text box is updated and the method returns false.
                if ((m_Adam6000Type == Adam6000Type.Adam6015) || (m_Adam6000Type == Adam6000Type.Adam6018))
                {
                    if (adamModbus.Modbus().ReadCoilStatus(nLocStatus, m_iAiTotal, out bBurn))
                    {
                        // Only ADAM-6018 also needs the status words. If reading them fails, the
                        // method returns before any text box changes this tick.
                        if ((m_Adam6000Type == Adam6000Type.Adam6018) && 
                            !adamModbus.Modbus().ReadHoldingRegs(nLoc6018Status, m_iAiTotal * 2, out m_iAiStatus))
                        {
                            return false;       //failed
                        }
                        //' 6015/6018
                        RefreshSingleChannelBurn(0, ref txtCh0, fValues[0], bBurn[0]);
                        RefreshSingleChannelBurn(1, ref txtCh1, fValues[1], bBurn[1]);
                        RefreshSingleChannelBurn(2, ref txtCh2, fValues[2], bBurn[2]);
                        RefreshSingleChannelBurn(3, ref txtCh3, fValues[3], bBurn[3]);
                        RefreshSingleChannelBurn(4, ref txtCh4, fValues[4], bBurn[4]);
                        RefreshSingleChannelBurn(5, ref txtCh5, fValues[5], bBurn[5]);
                        RefreshSingleChannelBurn(6, ref txtCh6, fValues[6], bBurn[6]);
                        // ADAM-6015 has no channel 7 in this code, so channel 7 is refreshed only
                        // on ADAM-6018.
                        if (m_Adam6000Type == Adam6000Type.Adam6018)
                        {
                            RefreshSingleChannelBurn(7, ref txtCh7, fValues[7], bBurn[7]);
                        }
                        return true;       //ok
                    }
                }
                else
                {
	                //ADAM-6017
                    RefreshSingleChannel(0, ref txtCh0, fValues[0]);
                    RefreshSingleChannel(1, ref txtCh1, fValues[1]);
                    RefreshSingleChannel(2, ref txtCh2, fValues[2]);
                    RefreshSingleChannel(3, ref txtCh3, fValues[3]);
                    RefreshSingleChannel(4, ref txtCh4, fValues[4]);
                    RefreshSingleChannel(5, ref txtCh5, fValues[5]);
                    RefreshSingleChannel(6, ref txtCh6, fValues[6]);
                    // This branch writes channel 7 without checking the model, so it relies on
                    // m_iAiTotal being 8 for ADAM-6017.
                    RefreshSingleChannel(7, ref txtCh7, fValues[7]);
                    return true;       //ok
                }
            }
            // Reached when the value read fails, or when the burn-out coil read fails on ADAM-6015
            // or ADAM-6018.
            return false;       //failed
        }// End RefreshChannelValue()

        /// <summary>
        /// Register 9 holds the average. When averaging is off, the box shows asterisks and the
        /// tick counts as successful without any read.
        /// </summary>
        private bool RefreshAverageValue()
        {
            if (m_bAverage)
            {
                // The average register is read on its own at fixed address 9. The current-value
                // list reaches it as the ninth word from m_iAiValueStart, which with the default
                // start of 1 is also register 9.
                int nLoc = 9;
                int[] iAiValues;
                if (adamModbus.Modbus().ReadInputRegs(nLoc, 1, out iAiValues))
                {
                    // Scaled with the average's own range code, m_byAveRange, rather than with any
                    // channel's range.
                    float fAveValue = AnalogInput.GetScaledValue(m_Adam6000Type, m_byAveRange, iAiValues[0]);
                    string strFormat = AnalogInput.GetFloatFormat(m_Adam6000Type, m_byAveRange);
                    txtAve.Text = fAveValue.ToString(strFormat) + " " + AnalogInput.GetUnitName(m_Adam6000Type, m_byAveRange);
                    return true;       //ok
                }
            }
            else
            {
                txtAve.Text = "*****";
                return true;       //ok
            }
            // Reached only when averaging is on and the read fails.
            return false;       //failed
        } // End RefreshAverageValue()

        /// <summary>
        /// Reads the average's range, fetched as channel index 8, and the average mask, then
        /// rebuilds m_bAverage and m_szAveChannel. The per-channel range names come from m_byRange,
        /// so those ranges must already be current. If either read fails, the previous average
        /// state is kept.
        /// </summary>
        private void RefreshAverageSetting()
        {
            bool[] bAveEnabled;
            // The && skips the mask read when the range read fails.
            if (adamUDP.AnalogInput().GetInputRange(8, out m_byAveRange) &&
                adamUDP.AnalogInput().GetAverageChannelEnabled(m_iAiTotal, out bAveEnabled))
            {
                // Copied into the existing array, so its length stays m_iAiTotal.
                Array.Copy(bAveEnabled, 0, m_bAveEnabled, 0, m_iAiTotal);

                //' Refesh UI
                chkboxAve0.Checked = m_bAveEnabled[0];
                chkboxAve1.Checked = m_bAveEnabled[1];
                chkboxAve2.Checked = m_bAveEnabled[2];
                chkboxAve3.Checked = m_bAveEnabled[3];
                chkboxAve4.Checked = m_bAveEnabled[4];
                chkboxAve5.Checked = m_bAveEnabled[5];
                chkboxAve6.Checked = m_bAveEnabled[6];
                // The range names beside the check boxes come from the cached channel ranges, not
                // from a fresh read.
                txtAve0.Text = AnalogInput.GetRangeName(m_Adam6000Type, m_byRange[0]);
                txtAve1.Text = AnalogInput.GetRangeName(m_Adam6000Type, m_byRange[1]);
                txtAve2.Text = AnalogInput.GetRangeName(m_Adam6000Type, m_byRange[2]);
                txtAve3.Text = AnalogInput.GetRangeName(m_Adam6000Type, m_byRange[3]);
                txtAve4.Text = AnalogInput.GetRangeName(m_Adam6000Type, m_byRange[4]);
                txtAve5.Text = AnalogInput.GetRangeName(m_Adam6000Type, m_byRange[5]);
                txtAve6.Text = AnalogInput.GetRangeName(m_Adam6000Type, m_byRange[6]);

                if ((m_Adam6000Type == Adam6000Type.Adam6017) || (m_Adam6000Type == Adam6000Type.Adam6018))
                {
                    chkboxAve7.Checked = m_bAveEnabled[7];
                    txtAve7.Text = AnalogInput.GetRangeName(m_Adam6000Type, m_byRange[7]);
                }

	            //' Refesh UI avg ch & range
                m_bAverage = false;
                // m_bAverage also records whether a channel was already listed, which decides when
                // to insert a comma. With channels 0, 2 and 5 enabled, the result is "Avg [0,2,5]
                // " followed by the average range name. With no channel enabled, m_bAverage stays
                // false.
                m_szAveChannel = "Avg [";
                for (int i = 0; i < m_iAiTotal; i++)
                {
                    if (m_bAveEnabled[i] == true)
                    {
                        if (m_bAverage == true)
                        {
                            m_szAveChannel += ",";
                        }
                        m_szAveChannel = m_szAveChannel + i;
                        m_bAverage = true;
                    }
                }
                // The average range name is appended even when no channel is enabled, giving "Avg
                // [] " plus the name. In that case RefreshModbusValue shows "Average disabled"
                // instead.
                m_szAveChannel += "] " + AnalogInput.GetRangeName(m_Adam6000Type, m_byAveRange);
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GetAverageChannelEnabled() failed;";
            }
        } // End RefreshAverageSetting()

        /// <summary>
        /// Fills one register list from nine input registers starting at i_iStart. Each channel row
        /// gets decimal, hex and scaled values from its cached range, or asterisks when the channel
        /// is disabled. It returns false only when the read fails, and the list is then left as it
        /// was.
        /// </summary>
        private bool RefreshModbusValue(int i_iStart, ref ListView listViewModbus)
        {
            int a, i;
            string strRange;
            int[] iAiValues;
            // Always reads nine registers from i_iStart, whatever m_iAiTotal is: 1..9 for the
            // current tab and 11..19 for the maximum tab. Index 8 is treated as the average only
            // in the list that has an average row.
            if (adamModbus.Modbus().ReadInputRegs(i_iStart, 9, out iAiValues))
            {
                for (i = 0; i < m_iAiTotal; i++)
                {
                    // The description shows the range name even for disabled channels.
                    strRange = AnalogInput.GetRangeName(m_Adam6000Type, m_byRange[i]);
                    if (m_bChEnabled[i])
                    {
                        a = iAiValues[i];
                        listViewModbus.Items[i].SubItems[2].Text = a.ToString();
                        // X04 pads the value to four hex digits, e.g. 1234 shows as 04D2.
                        listViewModbus.Items[i].SubItems[3].Text = a.ToString("X04");
                        // The engineering column uses the same scaling and format as the channel
                        // tab.
                        float fEngValue = AnalogInput.GetScaledValue(m_Adam6000Type, m_byRange[i], a);
                        string strFormat = AnalogInput.GetFloatFormat(m_Adam6000Type, m_byRange[i]);
                        listViewModbus.Items[i].SubItems[4].Text = fEngValue.ToString(strFormat) + " " + AnalogInput.GetUnitName(m_Adam6000Type, m_byRange[i]);
                        listViewModbus.Items[i].SubItems[5].Text = "Ch-" + i + " : " + strRange;
                    }
                    else
                    {
                        listViewModbus.Items[i].SubItems[2].Text = "*****";
                        listViewModbus.Items[i].SubItems[3].Text = "****";
                        listViewModbus.Items[i].SubItems[4].Text = "*****";
                        listViewModbus.Items[i].SubItems[5].Text = "Ch-" + i + " : " + strRange;
                    }
                }
                // Only the current-value block has an average row. Here i equals m_iAiTotal, which
                // is the row InitialConstructor added for 40009 (the ninth register from the AI value base).
                if (i < listViewModbus.Items.Count)
                {
                    strRange = AnalogInput.GetRangeName(m_Adam6000Type, m_byAveRange);
                    if (m_bAverage)
                    {
                        // Word 8, the ninth register read, holds the average.
                        a = iAiValues[8];
                        listViewModbus.Items[i].SubItems[2].Text = a.ToString();
                        listViewModbus.Items[i].SubItems[3].Text = a.ToString("X04");
                        float fEngValue = AnalogInput.GetScaledValue(m_Adam6000Type, m_byAveRange, a);
                        string strFormat = AnalogInput.GetFloatFormat(m_Adam6000Type, m_byAveRange);
                        listViewModbus.Items[i].SubItems[4].Text = fEngValue.ToString(strFormat) + " " + AnalogInput.GetUnitName(m_Adam6000Type, m_byAveRange);
                        listViewModbus.Items[i].SubItems[5].Text = m_szAveChannel;
                    }
                    else
                    {
                        listViewModbus.Items[i].SubItems[2].Text = "*****";
                        listViewModbus.Items[i].SubItems[3].Text = "****";
                        listViewModbus.Items[i].SubItems[4].Text = "*****";
                        listViewModbus.Items[i].SubItems[5].Text = "Average disabled";
                    }
                }
                return true;
            }
            return false;
        }// End RefreshModbusValue()

        /// <summary>
        /// Polls only the tab that is currently selected. Tab 0 reads channel values and lights,
        /// tab 1 the average, and tabs 2 to 4 the current, maximum and minimum register blocks.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (m_bIsJustSaveLoad)
            {
                timer1.Enabled = false;
                return;
            }
            // Module status
            m_statusBarMain.Items[1].ForeColor = Color.Black;   //initial
            // The status text is rebuilt on every tick, and the outcome below is appended to it.
            m_statusBarMain.Items[1].Text = "Polling (Interval=" + timer1.Interval + "ms): ";

            bool bStatus;

        	//Get current values
            if(tabControlChannel.SelectedIndex == 0)
            {
                // The single & evaluates both sides, so the digital-output lights are read even
                // when the analog read fails. A failure in either one marks the whole tick as
                // failed.
                bStatus = RefreshChannelValue() & RefreshLight();   //it can fail when interval is too fast during search first time
            }
            else if(tabControlChannel.SelectedIndex == 1)
            {
                bStatus = RefreshAverageValue();
            }
            else if(tabControlChannel.SelectedIndex == 2)
            {
                //' Modbus current
                bStatus = RefreshModbusValue(m_iAiValueStart, ref listViewModbusCur);
            }
            else if(tabControlChannel.SelectedIndex == 3)
            {
                //' Modbus maximum
                bStatus = RefreshModbusValue(11, ref listViewModbusMax);
            }
            else
            {
                //' Modbus minimum
                bStatus = RefreshModbusValue(21, ref listViewModbusMin);
            }

            if(bStatus)
            {
                // The count grows only on success. It is reset only by the Load handler and the
                // save/load constructor.
                m_iScanCount++;
                m_iFailCount = 0;
                m_statusBarMain.Items[1].BackColor = Color.Lime;
                m_statusBarMain.Items[1].Text += m_iScanCount.ToString() + " times...";
            }
            else
            {
                // A reconnect is tried only when the Modbus socket reports itself disconnected. A
                // successful reconnect returns at once, so no failure is counted and the suspend
                // and collection steps below are skipped.
                if ((adamModbus != null) && (!adamModbus.Connected))
                {
                    // The socket is closed first, then reconnected over TCP to the IP it reports.
                    adamModbus.Disconnect();
                    if (adamModbus.Connect(AdamType.Adam6000, adamModbus.GetIP(), ProtocolType.Tcp))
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

                // A failed reconnect still counts as a failure.
                m_iFailCount++;
                m_statusBarMain.Items[1].BackColor = Color.Yellow;
                m_statusBarMain.Items[1].Text += m_iFailCount.ToString() + " failures...";
            }

            // Six consecutive failed ticks stop polling. m_iFailCount is reset on every success
            // and on every tab change. The timer stays off until some other handler enables it
            // again.
            if(m_iFailCount > 5)
            {
                timer1.Enabled = false;
                m_statusBarMain.Items[1].BackColor = Color.Red;
                m_statusBarMain.Items[1].ForeColor = Color.White;
                m_statusBarMain.Items[1].Text += " polling suspended!!";
                // The message box pumps messages, but the timer is already off, so no tick runs
                // while the box is open.
                MessageBox.Show("Failed more than 5 times! Please check the physical connection!",
                    "Error", MessageBoxButtons.OK, 
                    MessageBoxIcon.Error,MessageBoxDefaultButton.Button1);
            }

            // This runs when m_iScanCount is a multiple of 50, e.g. after the 50th and 100th
            // successful poll. Failed ticks do not change the count, so while it sits at 0 or at a
            // multiple of 50, every failing tick also collects.
            if(m_iScanCount % 50 == 0)
            {
                GC.Collect();
            }
        } // End timer1_Tick()

        private void btnApplyConfig_Click(object sender, System.EventArgs e)
        {
            // System.Windows.Forms.Timer ticks on the UI thread, but the message boxes and dialogs
            // opened during device operations pump messages. A running timer could therefore poll
            // in the middle of a write, so every device operation in this form is bracketed by
            // disabling and re-enabling timer1.
            timer1.Enabled = false;

            // idxRange is cbxInputRange's index and is passed on unchanged, including -1 when
            // nothing is selected.
            ApplyConfig(cbxChannel.SelectedIndex,
            cbxInputRange.SelectedIndex, true);

            timer1.Enabled = true;
        } // End btnApplyConfig_Click()

        //' bShowDone is show change done msgBox
        private void ApplyConfig(int idxChannel, int idxRange, bool bShowDone)
        {
	        // Changes the input range of one channel, or of every channel when idxChannel equals
	        // m_iAiTotal. idxRange is a cbxInputRange index, not a device code. A channel in the
	        // average set is never changed on its own. For "All", the change is refused only if an
	        // averaged channel would get a different range, since averaged channels must share one
	        // range. Errors are always shown; bShowDone only controls the success box.
	        int   i;
	        byte  byVal;
	        bool[] bAveEnabled;
	        bool  bUsed = false;

            // If the mask cannot be read, bAveEnabled stays null and the range change goes ahead
            // as if no channel were averaged.
            if (!adamUDP.AnalogInput().GetAverageChannelEnabled(m_iAiTotal, out bAveEnabled))
            {
                // This message goes to status item 1, which the next tick overwrites.
                m_statusBarMain.Items[1].Text += "GetAverageChannelEnabled() failed;";
            }

            //if << All >> is selected
            if (idxChannel != m_iAiTotal)
            {
                i = idxChannel;
                // The bounds check keeps a short mask from throwing for a high channel index.
                if ((bAveEnabled != null) && (i < bAveEnabled.Length) && bAveEnabled[i])
                    bUsed = true;
                if (!bUsed)
                {
	                // The combo index is mapped back to a device code with the same table that
	                // filled cbxInputRange.
	                byVal = AnalogInput.GetRangeCode(m_Adam6000Type, idxRange);
                    if (adamUDP.AnalogInput().SetInputRange(i, byVal))
                    {
                        // Waits 50 ms after the write before the range is read back below.
                        Thread.Sleep(50);
                        if (bShowDone)
                        {
                            MessageBox.Show("Change range configuration done!", "Information");
                        }
                        // The cache is refreshed with i_bRefresh false, so cbxInputRange keeps the
                        // operator's choice.
                        RefreshChannelRange(i, false);
                        // The average tab shows range names from m_byRange, so it is redrawn only
                        // when visible. Other tabs pick up the new cache on their next tick.
                        if (tabControlChannel.SelectedIndex == 1)
                            RefreshAverageSetting();
                    }
                    else
                    {
                        MessageBox.Show("Change range configuration failed!", "Error", MessageBoxButtons.OK,
                            MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    }
                }
                else
                {
                    MessageBox.Show("This channel is used for average!\nIf you want to change the input range, the average channel has to be set disable.",
                        "Error", MessageBoxButtons.OK,
                        MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
            }
            else
            {
                bUsed = false;
                for (i = 0; i < m_iAiTotal; i++)
                {
                    // For example, if channels 0 and 1 are averaged at one code and All asks for a
                    // different code, the loop stops at channel 0 and the change is refused.
                    // Asking for their current code passes.
                    if ((m_byRange[i] != AnalogInput.GetRangeCode(m_Adam6000Type, idxRange)) &&
                        (bAveEnabled != null) && (i < bAveEnabled.Length) && (bAveEnabled[i]))
                    {
                        bUsed = true;
                        break;
                    }
                }

	            //' If there is no range need to be set then don't set it
                if (!bUsed)
                {
                    // Starts true, so a call in which every channel already has the target code
                    // reports success.
                    bool bStatus = true;
                    byVal = AnalogInput.GetRangeCode(m_Adam6000Type, idxRange);
                    // A progress prompt stays open during the per-channel writes, each of which is
                    // followed by a 100 ms pause.
                    FormPrompt frmPrompt = new FormPrompt();
                    frmPrompt.label1.Text = "Set InputRange.....";
                    frmPrompt.Show();
                    frmPrompt.IncreaseBar(0);
                    frmPrompt.Update();
                    for (i = 0; i < m_iAiTotal; i++)
                    {
                        // Channels already at the target code are skipped, so reapplying the same
                        // range sends no writes.
                        if (byVal != m_byRange[i])
                        {
                            bStatus = adamUDP.AnalogInput().SetInputRange(i, byVal);
                            Thread.Sleep(100);
                        }
                        // Progress is Maximum * i / m_iAiTotal. For example, with Maximum 100,
                        // eight channels and i = 3, it shows 37. The bar reaches 100 only after
                        // the loop succeeds.
                        frmPrompt.IncreaseBar((frmPrompt.progressBar1.Maximum * i) / m_iAiTotal);
                        frmPrompt.Update();
                    }
                    if (bStatus)
                    {
                        frmPrompt.IncreaseBar(100);
                        frmPrompt.Update();
                        frmPrompt.Close();
                        frmPrompt = null;
                    }
                    else
                    {
                        frmPrompt.Close();
                        frmPrompt = null;
                    }

                    if (bStatus)
                    {
                        if (bShowDone)
                        {
                            MessageBox.Show("Change range configuration done!", "Information");
                        }
                        // Waits half a second after the success box before the ranges are read
                        // back.
                        Thread.Sleep(500);      //' For UI refresh
                        // Every channel's code is read back so m_byRange matches the device after
                        // the writes.
                        for (i = 0; i < m_iAiTotal; i++)
                        {
                            // Each read uses i_bRefresh false, so cbxInputRange keeps the selected
                            // range.
                            RefreshChannelRange(i, false);
                        }
                        if (tabControlChannel.SelectedIndex == 1)
                            RefreshAverageSetting();
                    }
                    else
                    {
                        MessageBox.Show("Change range configuration failed!", "Error", MessageBoxButtons.OK,
                            MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    }
                }
                else
                {
                    MessageBox.Show("Some channel is used for average!\nIf you want to change the input range, the average channel has to be set disable.",
                        "Error", MessageBoxButtons.OK,
                        MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
            }
        } // End ApplyConfig()

        private void btnApplyIntegration_Click(object sender, EventArgs e)
        {
            timer1.Enabled = false;

            ApplyIntegration(
                AnalogInput.GetIntegrationCode(AdamType.Adam6000, cbxIntegration.SelectedIndex),
                true);

            timer1.Enabled = true;
        } // End btnApplyIntegration_Click()

        //' bShowDone is show change done msgBox
        private void ApplyIntegration(byte byIntegration, bool bShowDone)
        {
            // byIntegration is a device code. btnApplyIntegration_Click converts the combo index
            // with GetIntegrationCode, and LoadConfig passes the code stored in the file.
            if (adamUDP.AnalogInput().SetIntegration(byIntegration))
            {
                if (bShowDone)
                {
                    MessageBox.Show("Change integration done!", "Information");
                }
                // Reading back makes cbxIntegration show what the module now reports.
                RefreshIntegration();
            }
            else
            {
                MessageBox.Show("Change integration failed!", "Error", MessageBoxButtons.OK,
                    MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        } // End ApplyIntegration()

        private void btnApplyBurnOut_Click(object sender, EventArgs e)
        {
            bool bEnable;
            // Index 1 is "Enable" and index 0 is "Disable", as added in InitialConstructor. These
            // controls are visible only on ADAM-6018.
            if (cbxBurnOut.SelectedIndex == 1)
            {
                bEnable = true;
            }
            else
            {
                bEnable = false;
            }
            // The write goes through adamUDP. On success, the combo box and the display flag are
            // read back from the module.
            if (adamUDP.AnalogInput().SetBurnoutDetect6018(bEnable))
            {
                MessageBox.Show("Change Burn-Out Status done!", "Information");
                RefreshBurnOutStatus();
            }
            else
            {
                MessageBox.Show("Change Burn-Out Status failed!", "Error", MessageBoxButtons.OK,
                    MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        } // End btnApplyBurnOut_Click()

        //' Zero calibration
        private void btnZeroCalib_Click(object sender, System.EventArgs e)
        {
            timer1.Enabled = false;
            string caption;
            // The calibration label is derived from channel 0's cached range.
            string label = AnalogInput.GetZeroCalibrationName(m_Adam6000Type, m_byRange[0]);
            // Only the caption depends on the model. The dialog receives the adamUDP socket and a
            // channel of -1.
            if (m_Adam6000Type == Adam6000Type.Adam6015)
            {
                caption = "ADAM-6015 zero calibration";
            }
            else if(m_Adam6000Type == Adam6000Type.Adam6017)
            {
                caption = "ADAM-6017 zero calibration";
            }
            else
            {
                caption = "ADAM-6018 zero calibration";
            }

            FormAICalibration frmCali = new FormAICalibration(ref adamUDP, FormAICalibration.CaliType.Zero, -1, caption, label);
            // The dialog is modal, so polling stays off until it closes and is disposed.
            frmCali.ShowDialog();
            frmCali.Dispose();
            timer1.Enabled = true;
        } // End btnZeroCalib_Click()

        //' Span calibration
        private void btnSpanCalib_Click(object sender, System.EventArgs e)
        {
            timer1.Enabled = false;
            string caption;
            // As for zero calibration, the label is taken from channel 0's cached range.
            string label = AnalogInput.GetSpanCalibrationName(m_Adam6000Type, m_byRange[0]);
            if (m_Adam6000Type == Adam6000Type.Adam6015)
            {
                caption = "ADAM-6015 Span calibration";
            }
            else if(m_Adam6000Type == Adam6000Type.Adam6017)
            {
                caption = "ADAM-6017 Span calibration";
            }
            else
            {
                caption = "ADAM-6018 Span calibration";
            }

            // The same calibration dialog as for zero, opened in Span mode.
            FormAICalibration frmCali = new FormAICalibration(ref adamUDP, FormAICalibration.CaliType.Span, -1, caption, label);
            frmCali.ShowDialog();
            frmCali.Dispose();
            timer1.Enabled = true;
        } // End btnSpanCalib_Click()

        //' CJC calibration
        private void btnCJCCalib_Click(object sender, System.EventArgs e)
        {
            timer1.Enabled = false;
            // InitialConstructor hides the CJC button on ADAM-6015 and ADAM-6017, so this handler
            // is reached only on ADAM-6018.
            string label = "ADAM-6018 CJC calibration";
            float fValue;

            // The dialog opens only with a current CJC reading. If the read fails, an error is
            // shown and polling restarts.
            if (adamUDP.AnalogInput().GetCJCValue(out fValue))
            {
                // The current CJC reading is passed to the dialog as a string.
                FormCJCCalibration frmCali = new FormCJCCalibration(ref adamUDP, -1, label, fValue.ToString());
                frmCali.ShowDialog();
                frmCali.Dispose();
            }
            else
            {
                MessageBox.Show("Get CJC calibration value failed!", "Error", MessageBoxButtons.OK,
                    MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
            timer1.Enabled = true;
        } // End btnCJCCalib_Click()

        private void btnApplyCh_Click(object sender, System.EventArgs e)
        {
            timer1.Enabled = false;

            // The array length follows m_iAiTotal, so index 7 is set only on models that have that
            // channel.
            bool[] bChEnabled = new bool[m_iAiTotal];
            bChEnabled[0] = chkboxCh0.Checked;
            bChEnabled[1] = chkboxCh1.Checked;
            bChEnabled[2] = chkboxCh2.Checked;
            bChEnabled[3] = chkboxCh3.Checked;
            bChEnabled[4] = chkboxCh4.Checked;
            bChEnabled[5] = chkboxCh5.Checked;
            bChEnabled[6] = chkboxCh6.Checked;
            if ((m_Adam6000Type == Adam6000Type.Adam6017) || (m_Adam6000Type == Adam6000Type.Adam6018))
            {
                bChEnabled[7] = chkboxCh7.Checked;
            }

            // bShowDone is true, so this manual apply shows the success box.
            ApplyCh(bChEnabled, true);

            timer1.Enabled = true;
        } // End btnApplyCh_Click()

        /// <summary>
        /// bChEnabled carries one flag per channel; LoadConfig passes one per AiMask column. The
        /// mask is read back afterwards so m_bChEnabled reflects the device.
        /// </summary>
        private void ApplyCh(bool[] bChEnabled, bool bShowDone)
        {
            // The whole mask is written in one call. On failure, the cache is left as it was and
            // the check boxes keep the operator's unapplied choices.
            if (adamUDP.AnalogInput().SetChannelEnabled(bChEnabled))
            {
                if (bShowDone)
                {
                    MessageBox.Show("Change channel setting done!", "Information");
                }
                RefreshChannelEnabled();
            }
            else
            {
                MessageBox.Show("Change channel setting failed!", "Error", MessageBoxButtons.OK,
                    MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        } // End ApplyCh()

        /// <summary>
        /// Toggles one digital output by writing its coil over Modbus, then reads all the lights
        /// again.
        /// </summary>
        private void btnCh_Click(int i_iCh, ref Advantech.Graph.AdamLight light)
        {
	        int  nLoc, nValue;
	        // For example, DO 3 is coil 0x14.
	        nLoc = m_iDoStart + i_iCh;
            timer1.Enabled = false;

            // The new state is the inverse of the light as last polled, not of a fresh read.
            // RefreshLight then shows whatever the module reports back.
            if (light.Value)  nValue = 0; else  nValue = 1;
            // ForceSingleCoil receives 1 to switch the output on and 0 to switch it off.
            if (adamModbus.Modbus().ForceSingleCoil(nLoc, nValue))
            {
                // The RefreshLight result is not checked; a failed read leaves the lights as they
                // were.
                RefreshLight();
            }
            else
            {
                MessageBox.Show("Set digital output failed!", "Error", MessageBoxButtons.OK,
                    MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
            timer1.Enabled = true;
        } // End btnCh_Click()

        private void btnCh0_Click(object sender, System.EventArgs e)
        {
            // The light is passed so that btnCh_Click can read its current Value.
            btnCh_Click(0, ref adamLightDO0);
        } // End btnCh0_Click()

        private void btnCh1_Click(object sender, System.EventArgs e)
        {
            btnCh_Click(1, ref adamLightDO1);
        } // End btnCh1_Click()

        private void btnCh2_Click(object sender, System.EventArgs e)
        {
            btnCh_Click(2, ref adamLightDO2);
        } // End btnCh2_Click()

        private void btnCh3_Click(object sender, System.EventArgs e)
        {
            btnCh_Click(3, ref adamLightDO3);
        } // End btnCh3_Click()

        private void btnCh4_Click(object sender, System.EventArgs e)
        {
            btnCh_Click(4, ref adamLightDO4);
        } // End btnCh4_Click()

        private void btnCh5_Click(object sender, System.EventArgs e)
        {
            btnCh_Click(5, ref adamLightDO5);
        } // End btnCh5_Click()

        private void btnCh6_Click(object sender, System.EventArgs e)
        {
            btnCh_Click(6, ref adamLightDO6);
        } // End btnCh6_Click()

        private void btnCh7_Click(object sender, System.EventArgs e)
        {
            btnCh_Click(7, ref adamLightDO7);
        } // End btnCh7_Click()

        /// <summary>
        /// An all-false mask is written to the device first. The requested mask is written only
        /// after every checked channel is found to share one range.
        /// </summary>
        private void btnApplyAve_Click(object sender, System.EventArgs e)
        {
            // Stays true unless the range check below finds a mismatch.
            bool bStatus = true;
            bool bSuccessful;
            bool[] bAveEnabled;
	 
	        int i;
	        byte byVal = 0;
            timer1.Enabled = false;

            bAveEnabled = new bool[m_iAiTotal];
            // The all-false mask is written before any check. Averaging on the module therefore
            // stays off unless the final write below succeeds.
            bSuccessful = adamUDP.AnalogInput().SetAverageChannelEnabled(bAveEnabled);
            // If clearing fails, the checks are skipped and bStatus stays true, so the failure box
            // below reports it.
            if(bSuccessful)
            {
                bAveEnabled[0] = chkboxAve0.Checked;
                bAveEnabled[1] = chkboxAve1.Checked;
                bAveEnabled[2] = chkboxAve2.Checked;
                bAveEnabled[3] = chkboxAve3.Checked;
                bAveEnabled[4] = chkboxAve4.Checked;
                bAveEnabled[5] = chkboxAve5.Checked;
                bAveEnabled[6] = chkboxAve6.Checked;
                if ((m_Adam6000Type == Adam6000Type.Adam6017) || (m_Adam6000Type == Adam6000Type.Adam6018))
                {
                    bAveEnabled[7] = chkboxAve7.Checked;
                }

                // The first checked channel sets the reference range. With nothing checked, byVal
                // stays 0, the check below passes trivially, and the all-false mask is written
                // again.
                for (i = 0; i < m_iAiTotal; i++)
                {
                    if (bAveEnabled[i])
                    {
                        byVal = m_byRange[i];
                        break;
                    }
                }

                // For example, if channels 0 and 2 are checked with different range codes, the
                // check fails here and the range-mismatch message is shown.
                for (i = 0; i < m_iAiTotal; i++)
                {
                    if (bAveEnabled[i] && (byVal != m_byRange[i]))
                    {
                        bStatus = false;	//' Checked all enabled channel have same range
                        break;
                    }
                }
            }

            if (bStatus)
            {
                if (bSuccessful)
                {
                    // The requested mask is written only when clearing succeeded.
                    bSuccessful = adamUDP.AnalogInput().SetAverageChannelEnabled(bAveEnabled);
                }
                if(bSuccessful)
                {
                    MessageBox.Show("Change average channel setting done!", "Information");
                    // Reading back updates m_bAverage and m_szAveChannel, which the average and
                    // current-value tabs use.
                    RefreshAverageSetting();
                }
                else
                {
                    MessageBox.Show("Change average channel setting failed!", "Error", MessageBoxButtons.OK, 
                        MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
            }
            else
            {
                MessageBox.Show("The input range of slected channels for average must be the same!", "Error", MessageBoxButtons.OK, 
                    MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }

            timer1.Enabled = true;
        } // End btnApplyAve_Click()

        private void btnMaxRstCh_Click(int i_iCh)
        {
	        int nLoc;

	        // Maximum-reset coils start at 0x65, e.g. channel 2 is 0x67. The same number is used
	        // as a holding-register start in RefreshChannelValue, but Modbus keeps coils and
	        // holding registers in separate tables.
	        nLoc = 0x65 + i_iCh;
            timer1.Enabled = false;

            // Writes 1 to the channel's reset coil, then reads the maximum list again straight
            // away.
            if (adamModbus.Modbus().ForceSingleCoil(nLoc, 1))
            {
                RefreshModbusValue(11, ref listViewModbusMax);
            }
            else
            {
                MessageBox.Show("Reset maximum value failed!", "Error", MessageBoxButtons.OK, 
                    MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
            timer1.Enabled = true;
        } // End btnMaxRstCh_Click()

        private void btnMaxRstCh0_Click(object sender, System.EventArgs e)
        {
            btnMaxRstCh_Click(0);
        } // End btnMaxRstCh0_Click()

        private void btnMaxRstCh1_Click(object sender, System.EventArgs e)
        {
            btnMaxRstCh_Click(1);
        } // End btnMaxRstCh1_Click()

        private void btnMaxRstCh2_Click(object sender, System.EventArgs e)
        {
            btnMaxRstCh_Click(2);
        } // End btnMaxRstCh2_Click()

        private void btnMaxRstCh3_Click(object sender, System.EventArgs e)
        {
            btnMaxRstCh_Click(3);
        } // End btnMaxRstCh3_Click()

        private void btnMaxRstCh4_Click(object sender, System.EventArgs e)
        {
            btnMaxRstCh_Click(4);
        } // End btnMaxRstCh4_Click()

        private void btnMaxRstCh5_Click(object sender, System.EventArgs e)
        {
            btnMaxRstCh_Click(5);
        } // End btnMaxRstCh5_Click()

        private void btnMaxRstCh6_Click(object sender, System.EventArgs e)
        {
            btnMaxRstCh_Click(6);
        } // End btnMaxRstCh6_Click()

        private void btnMaxRstCh7_Click(object sender, System.EventArgs e)
        {
            btnMaxRstCh_Click(7);
        } // End btnMaxRstCh7_Click()


        private void btnMinRstCh_Click(int i_iCh)
        {
	        int nLoc;

	        // Minimum-reset coils start at 0x6F, so channel 0 is 0x6F and channel 7 is 0x76.
	        nLoc = 0x6F + i_iCh;
            timer1.Enabled = false;

            // Writes 1 to the channel's reset coil, then reads the minimum list again from
            // register 21.
            if (adamModbus.Modbus().ForceSingleCoil(nLoc, 1))
            {
                RefreshModbusValue(21, ref listViewModbusMin);
            }
            else
            {
                MessageBox.Show("Reset minimum value failed!", "Error", MessageBoxButtons.OK, 
                    MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
            timer1.Enabled = true;
        } // End btnMinRstCh_Click()

        private void btnMinRstCh0_Click(object sender, System.EventArgs e)
        {
            btnMinRstCh_Click(0);
        } // End btnMinRstCh0_Click()

        private void btnMinRstCh1_Click(object sender, System.EventArgs e)
        {
            btnMinRstCh_Click(1);
        } // End btnMinRstCh1_Click()

        private void btnMinRstCh2_Click(object sender, System.EventArgs e)
        {
            btnMinRstCh_Click(2);
        } // End btnMinRstCh2_Click()

        private void btnMinRstCh3_Click(object sender, System.EventArgs e)
        {
            btnMinRstCh_Click(3);
        } // End btnMinRstCh3_Click()

        private void btnMinRstCh4_Click(object sender, System.EventArgs e)
        {
            btnMinRstCh_Click(4);
        } // End btnMinRstCh4_Click()

        private void btnMinRstCh5_Click(object sender, System.EventArgs e)
        {
            btnMinRstCh_Click(5);
        } // End btnMinRstCh5_Click()

        private void btnMinRstCh6_Click(object sender, System.EventArgs e)
        {
            btnMinRstCh_Click(6);
        } // End btnMinRstCh6_Click()

        private void btnMinRstCh7_Click(object sender, System.EventArgs e)
        {
            btnMinRstCh_Click(7);
        } // End btnMinRstCh7_Click()

        private void btnWaveScan_Click(object sender, EventArgs e)
        {
            timer1.Enabled = false;
            // Per-channel scale limits and units are taken from the cached ranges at the moment
            // the dialog opens.
            float[] WaveHigh = new float[m_iAiTotal];
            float[] WaveLow = new float[m_iAiTotal];
            string[] WaveUnit = new string[m_iAiTotal];
            for (int i = 0; i < m_iAiTotal; i++)
            {
                AnalogInput.GetRangeHighLow(m_Adam6000Type, m_byRange[i], out WaveHigh[i], out WaveLow[i]);
                WaveUnit[i] = AnalogInput.GetUnitName(m_Adam6000Type, m_byRange[i]);
            }
            // A reference left over from an earlier dialog is dropped before a new dialog is
            // created.
            if (frmWaveScan != null)
            {   // System.ObjectDisposedException
                frmWaveScan = null;
            }
            // The dialog receives the model name, timer1 and the enable mask by reference, the
            // channel count, the limits, the units and the polling interval.
            frmWaveScan = new FormWaveScan(m_Adam6000Type.ToString(), ref timer1,
                ref m_bChEnabled, m_iAiTotal,
                ref WaveHigh, ref WaveLow, ref WaveUnit, m_iTimeout[3]);
            // frmWaveScan stays set while the modal dialog runs, so any RefreshChannelValue call
            // during that time sends values to it.
            frmWaveScan.ShowDialog();
            frmWaveScan.Dispose();
            // Cleared after disposal, so later polls stop sending values to the dialog.
            frmWaveScan = null;
            // The dialog receives timer1 by reference, so the polling interval is set back to
            // m_iTimeout[3] afterwards.
            timer1.Interval = m_iTimeout[3];
            timer1.Enabled = true;
        } // End btnWaveScan_Click()

        /// <summary>
        /// Discards unapplied check-box changes on the average tab by reading the mask and ranges
        /// from the module again. Nothing is written.
        /// </summary>
        private void btnResetAve_Click(object sender, EventArgs e)
        {
            RefreshAverageSetting();
        } // btnResetAve_Click()

        /// <summary>
        /// Fills the stream cache: the interval first, then mask and IP for all eight entries. It
        /// returns false at the first failed read, leaving entries already read updated.
        /// </summary>
        private bool RefreshStreamEvent()
        {
            bool bStatus = false;

            // The interval is read first. If that read fails, the entries are not read.
            if (adamUDP.Configuration().GetDataStreamingInterval(out int iValue))
            {
                m_StreamInterval = iValue;
                bStatus = true;
            }
            if (bStatus)
            {
                for (int i = 0; i < 8; i++)
                {
                    // Mask and IP are read as a pair; the && skips the IP read when the mask read
                    // fails.
                    if (adamUDP.Configuration().GetDataStreamingMask(i, out bool bMask) &&
                        adamUDP.Configuration().GetDataStreamingIP(i, out string strIP))
                    {
                        m_StreamMask[i] = bMask;
                        m_StreamIP[i] = strIP;
                    }
                    else
                    {
                        bStatus = false;
                        break;
                    }
                }
            }
            return bStatus;
        } // RefreshStreamEvent()

        /// <summary>
        /// StreamMask and StreamIP need at least eight entries; LoadConfig sizes them from the
        /// file's column counts. Writing stops at the first failed entry, so earlier entries stay
        /// written.
        /// </summary>
        private bool ApplyStreamEvent(int iInterval, bool[] StreamMask, string[] StreamIP)
        {
            bool bStatus = false;

            if (StreamMask == null || StreamIP == null)
            {
                return false;
            }
            // The interval is written first, and a failure here skips every entry.
            if (adamUDP.Configuration().SetDataStreamingInterval(iInterval))
            {
                bStatus = true;
            }
            else
            {
                MessageBox.Show("Change interval failed!", "Error", MessageBoxButtons.OK,
                    MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }

            if (bStatus)
            {
                for (int i = 0; i < 8; i++)
                {
                    // The mask and IP of each entry are written together, in entry order from 0 to
                    // 7.
                    if (!adamUDP.Configuration().SetDataStreamingMask(i, StreamMask[i]) ||
                        !adamUDP.Configuration().SetDataStreamingIP(i, StreamIP[i]))
                    {
                        MessageBox.Show("Change Host information failed!", "Error", MessageBoxButtons.OK,
                            MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                        bStatus = false;
                        break;
                    }
                }
            }

            return bStatus;
        } // ApplyStreamEvent()

        /// <summary>
        /// Reads all eight access-control entries. Each byIP is copied into a six-byte slot, so an
        /// array longer than six bytes would throw. Returns true only if every entry was read.
        /// </summary>
        private bool RefreshSecurity()
        {
            bool bStatus = false;
            bool bState = false;
            int iMode = -1;
            byte[] byIP = null;

            for (int i = 0; i < 8; i++)
            {
                if (adamUDP.Configuration().GetAccessControl_Config(i, out bState, out iMode, out byIP))
                {
                    // Bytes past byIP.Length in the six-byte slot keep their earlier values; for
                    // example, a four-byte IP leaves bytes 4 and 5 unchanged.
                    Array.Copy(byIP, 0, m_SecurityIP[i], 0, byIP.Length);
                    m_SecurityState[i] = bState;
                    m_SecurityMode[i] = iMode;
                    bStatus = true;
                }
                else
                {
                    bStatus = false;
                    break;
                }
            }
            return bStatus;
        } // RefreshSecurity()

        /// <summary>
        /// Each array needs eight entries. Writing stops at the first failure, and entries written
        /// before it stay on the device.
        /// </summary>
        private bool ApplySecurity(bool[] bState, int[] iMode, byte[][] byIP_MAC)
        {
            bool bStatus = false;

            if (bState == null || iMode == null || byIP_MAC == null)
            {
                return bStatus;
            }
            for (int i = 0; i < 8; i++)
            {
                // A 100 ms pause comes before each entry write, so eight entries take at least 0.8
                // seconds.
                Thread.Sleep(100);
                if (adamUDP.Configuration().SetAccessControl_Config(i, bState[i], iMode[i], byIP_MAC[i]))
                {
                    bStatus = true;
                }
                else
                {
                    MessageBox.Show("SetAccessControl_Config() failed!", "Error", MessageBoxButtons.OK,
                        MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    bStatus = false;
                    break;
                }
            }
            return bStatus;
        } // ApplySecurity()

        /// <summary>
        /// All four checks run, so every invalid field gets its own message. They write into a copy
        /// of the list entry, so rejected input leaves m_adamList untouched. The copy replaces the
        /// original only after the module accepts the network change.
        /// </summary>
        private bool ApplyNetwork(string strIP, string strSubnet, string strGateway, string strHostIdle)
        {
            bool bStatus = true;	// Checked data format
            int  i;
            // The list entry is cast to AdamInformation, so m_adamList and m_iIndex must point at
            // this module.
            AdamInformation adamInformationObj_Org = (AdamInformation)m_adamList[m_iIndex];
            AdamInformation adamInformationObj = new AdamInformation();

            // The copy first receives the original values, so any field not validated below keeps
            // the module's current setting.
            adamInformationObj_Org.CopyTo(ref adamInformationObj);
            if (!IsValidIP(strIP, ref adamInformationObj)) {
                MessageBox.Show("The IP address is invalid!", "Error", MessageBoxButtons.OK,
                    MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
	            bStatus = false;
            }
            if (!IsValidSubnet(strSubnet, ref adamInformationObj))
            {
                MessageBox.Show("The subnet address is invalid!", "Error", MessageBoxButtons.OK,
                    MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                bStatus = false;
            }
            if (!IsValidGateway(strGateway, ref adamInformationObj)) {
                MessageBox.Show("The default gateway is invalid!", "Error", MessageBoxButtons.OK,
                    MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
	            bStatus = false;
            }
            if (!IsValidIdle(strHostIdle, ref adamInformationObj)) {
                // The message matches IsValidIdle: HardwareType[1] value 2 accepts 10 to 255, and
                // values 1 and 100 accept 5 to 4095, with 100 also accepting 0.
                if(adamInformationObj.HardwareType[1] == 2)
                {
                    MessageBox.Show("The host idle time must be between 10~255!", "Error", MessageBoxButtons.OK,
                        MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    MessageBox.Show("The host idle time must be between 5~4095!", "Error", MessageBoxButtons.OK,
                        MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
                bStatus = false;
            }

            if (bStatus)
            {
                // The network settings are sent first, and a Save request follows only if that
                // succeeds.
                if (UtClass.SetAdamInformationEx(AdamInfoType.Network, m_iTimeout[2], adamInformationObj))
                {
                    UtClass.SetAdamInformationEx(AdamInfoType.Save, m_iTimeout[2], adamInformationObj);
                    //' Wait the module reboot
                    FormWait frmWait = new FormWait(8 * 1000);    //8 seconds
                    frmWait.ShowDialog();
                    frmWait.Dispose();

                    MessageBox.Show("Change network done!", "Information");

                    //' Refresh other module setting ip
                    if ((adamInformationObj.IP[0] != adamInformationObj_Org.IP[0]) ||
                        (adamInformationObj.IP[1] != adamInformationObj_Org.IP[1]) ||
                        (adamInformationObj.IP[2] != adamInformationObj_Org.IP[2]) ||
                        (adamInformationObj.IP[3] != adamInformationObj_Org.IP[3]))
                    {
                        // The IP changed. The tree is rebuilt from m_adamList, which now holds the
                        // new address, and both sockets are reconnected to strIP. The timer is not
                        // restarted in this branch.
                        adamInformationObj.CopyTo(ref adamInformationObj_Org);
                        // BeginUpdate and EndUpdate bracket the rebuild, so the tree is redrawn
                        // once.
                        tcpTree.BeginUpdate();
                        FormUDPSearch.ClearNodes(ref tcpTree);
                        // Every node is inserted again from the list in order, so node positions
                        // follow list indexes.
                        for (i = 0; i < m_adamList.Count; i++)
                        {
                            AdamInformation ai = (AdamInformation)m_adamList[i];
                            FormUDPSearch.InsertNode(ref tcpTree, i, ai);
                        }
                        tcpTree.EndUpdate();

                        // The series type is read before Disconnect, so both sockets reconnect as
                        // the same type.
                        AdamType adamType = adamUDP.AdamSeriesType;
                        adamUDP.Disconnect();
                        adamUDP.Connect(adamType, strIP, ProtocolType.Udp);
                        if (adamModbus != null)
                        {
                            adamModbus.Disconnect();
                            adamModbus.Connect(adamType, strIP, ProtocolType.Tcp);
                        }
                    }
                    else
                    {
                        // The IP is unchanged, so the existing connections stay valid and polling
                        // resumes here.
                        adamInformationObj.CopyTo(ref adamInformationObj_Org);
                        timer1.Enabled = true;
                    }
                }
                else
                {
                    MessageBox.Show("Change network failed!", "Error", MessageBoxButtons.OK,
                        MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
            }
            // bStatus reflects only validation, so true is also returned after the module refuses
            // the write.
            return bStatus;
        } // ApplyNetwork()

        private bool IsValidIP(string i_szIP, ref AdamInformation adamObject)
        {
            int i, nValue;
            string[] szTemp;
            // Octets are written into adamObject as they pass the check, so a failed check can
            // leave the copy partly updated. A non-numeric octet of one to three characters makes
            // Convert.ToInt32 throw FormatException instead of returning false. An all-zero
            // address is rejected below.
            szTemp = i_szIP.Split('.');	//' Correct IP address format is "w.x.y.z"
            // Splitting on dots must give exactly four parts; for example, "192.168.1" has three
            // parts and fails.
            if(szTemp.Length == 4)  
            {
                for(i=0; i<4; i++)  
                {
                    if(szTemp[i].Length > 0 && szTemp[i].Length <=3) 
                    {
                        nValue = System.Convert.ToInt32(szTemp[i]);
                        // Values are range-checked before the byte conversion, so 300 fails
                        // instead of overflowing.
                        if(nValue >= 0 && nValue <= 255)  
                        {
                            adamObject.IP[i] = System.Convert.ToByte(nValue);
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
                if((adamObject.IP[0] == 0)&&
                    (adamObject.IP[1] == 0)&&
                    (adamObject.IP[2] == 0)&&
                    (adamObject.IP[3] == 0))
                {
                    return false;		//' "0.0.0.0" is inValid IP address
                }
            } 
            else 
            {
	            return false;
            }
            return true;
        } // IsValidIP()

        private bool IsValidSubnet(string i_szSubnet, ref AdamInformation adamObject)
        {
            int     i, j, nValue;
            string[]  szTemp;
            bool    bCheckValid=false;	//' Check valid subnet address via binary value is "1+0+"
	
            szTemp = i_szSubnet.Split('.');		// Correct IP address format is "w.x.y.z"
	        if(szTemp.Length == 4)
	        {
		        for(i=0; i<4; i++)
		        {
		            if(szTemp[i].Length > 0 && szTemp[i].Length <=3) 
		            {
		                nValue = System.Convert.ToInt32(szTemp[i]);
		                if(nValue >= 0 && nValue <= 255) 
		                {
                            // A last octet of 255 is refused outright, so a mask with every bit
                            // set never passes.
                            if((i==3) && (nValue==255))	    //' "?.?.?.255" is inValid subnet address
			                {
				                return false;
			                }
			                adamObject.Subnet[i] = System.Convert.ToByte(nValue);
			
			                // bCheckValid persists across octets, so once any 0 bit is seen, a 1
			                // bit in the same or a later octet fails. For example, octet 240
			                // (11110000) passes, 250 (11111010) fails, and any nonzero octet after
			                // a zero octet fails. A mask of all zeros passes.
			                for(j=0; j<8; j++)
			                {
                                // Bits are tested from the most significant (j = 0 shifts by 7)
                                // down to the least significant.
                                if( ((nValue >> (7 - j) ) & 0x01) > 0)
				                {
					                if(bCheckValid)
					                {
						                return false;	//' Value is 1+0+, value is 0+1+ is invalid
					                }
				                }
				                else
				                {
                                    // The first 0 bit seen sets the flag for the rest of the mask.
                                    bCheckValid = true;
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
        } // IsValidSubnet()

        /// <summary>
        /// Only the format and octet range are checked. Unlike IsValidIP, an all-zero value is
        /// accepted here.
        /// </summary>
        private bool IsValidGateway(string i_szGateway, ref AdamInformation adamObject)
        {
	        int	 i,nValue;
            string[] szTemp;
	 
	        // Uses the same split and octet checks as IsValidIP, but writes into Gateway instead
	        // of IP.
	        szTemp = i_szGateway.Split('.');  //' Correct IP address format is "w.x.y.z"
	        if(szTemp.Length == 4)  
	        {
		        for(i=0;i<4;i++) 
		        {
                    if (szTemp[i].Length > 0 && szTemp[i].Length<=3) 
		            {
                        nValue = System.Convert.ToInt32(szTemp[i]);
		                if(nValue >= 0 && nValue <= 255) 
		                {
			                adamObject.Gateway[i] = System.Convert.ToByte(nValue);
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
        } // IsValidGateway()

        /// <summary>
        /// Accepted values by HardwareType[1]: 1 gives 5 to 4095, 2 gives 10 to 255, and 100 gives
        /// 0 or 5 to 4095. Any other type, or an empty string, returns false. Non-numeric text
        /// throws FormatException from Convert.ToInt32.
        /// </summary>
        private bool IsValidIdle(string i_szIdleTime, ref AdamInformation adamObject)
        {
	        int	nValue;

	        // An empty string skips parsing and falls through to false.
	        if( i_szIdleTime.Length > 0 ) {
                nValue = System.Convert.ToInt32(i_szIdleTime);
                // For example, 3000 passes for type 1 and fails for type 2, whose upper limit is
                // 255.
                if ((adamObject.HardwareType[1] == 1) && (nValue >= 5) && (nValue <= 4095)) 
		        {
	                adamObject.HostIdleTime = nValue;
			        return true;
		        }
		        else if (( adamObject.HardwareType[1] == 2 ) && (nValue >= 10) && (nValue <= 255))
		        {
	                adamObject.HostIdleTime = nValue;
			        return true;
		        }
                else if ((adamObject.HardwareType[1] == 100) && (nValue >= 5) && (nValue <= 4095))
		        {
	                adamObject.HostIdleTime = nValue;
			        return true;
		        }
                else if ((adamObject.HardwareType[1] == 100) && (nValue == 0))
                {
                    adamObject.HostIdleTime = nValue;
                    return true;
                }
	        }
	        return false;
        } // IsValidIdle()

        private void btnSave_Click(object sender, EventArgs e)
        {
            SaveConfig();
        } // End btnSave_Click()

        /// <summary>
        /// Writes a DataSet named "CFG_" plus the model, and LoadConfig refuses any file whose name
        /// does not match. Each table holds a single row: Module, AiRange, AiMask, Stream,
        /// StreamIP, StreamMask, SecurityState, SecurityMode, SecurityIP0 to SecurityIP7 and
        /// Network, depending on the sections chosen. I/O values come from cached fields and combo
        /// boxes rather than fresh device reads.
        /// </summary>
        public void SaveConfig()
        {
            // Polling is off from here on, and every exit path below turns it back on, including
            // cancel, a stream failure and a caught exception.
            timer1.Enabled = false;
            // true / false by FormChoose6kSaveConfig
            bool bIOConfiguration = true;
            bool bNetwork = false;
            bool bAccessCtl = false;
            bool bStream = false;

            // The chooser receives the model and whether the network section is available.
            FormChoose6kSaveConfig frmChoose6kSaveConfig = new FormChoose6kSaveConfig(m_Adam6000Type, m_bIsLocalLanModule);
            if (frmChoose6kSaveConfig.ShowDialog() == DialogResult.OK)
            {
                bIOConfiguration = frmChoose6kSaveConfig.bIOConfiguration;
                bNetwork = frmChoose6kSaveConfig.bNetwork;
                bAccessCtl = frmChoose6kSaveConfig.bAccessCtl;
                bStream = frmChoose6kSaveConfig.bStream;
                frmChoose6kSaveConfig.Dispose();
                frmChoose6kSaveConfig = null;
            }
            else
            {
                frmChoose6kSaveConfig.Dispose();
                frmChoose6kSaveConfig = null;
                timer1.Enabled = true;
                return;
            }

            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Filter = "xml files (*.xml)|*.xml";
            saveFileDialog1.FilterIndex = 2 ;
            saveFileDialog1.RestoreDirectory = true;
            // The suggested file name matches the DataSet name, for example CFG_Adam6017.
            saveFileDialog1.FileName = "CFG_" + m_Adam6000Type.ToString();
            if (saveFileDialog1.ShowDialog() == DialogResult.OK )
            {
                // Exceptions from building the tables or writing the file are shown in a message
                // box instead of propagating.
                try
                {
                    DataSet ds = new DataSet("CFG_" + m_Adam6000Type.ToString());
                    DataTable dt;
                    DataRow dr;

                    if (bIOConfiguration)
                    {
                        dt = new DataTable("Module");
                        { // Add DataColumn
                            dt.Columns.Add("IntegrationTime");
                        }
                        { // Add DataRow
                            dr = dt.NewRow();
                            // Saves the code for the integration selected in the combo box, which
                            // can differ from the device if it was never applied.
                            dr["IntegrationTime"] = AnalogInput.GetIntegrationCode(AdamType.Adam6000, cbxIntegration.SelectedIndex).ToString();
                            dt.Rows.Add(dr);
                        }
                        ds.Tables.Add(dt);

                        dt = new DataTable("AiRange");
                        { // Add DataColumn
                            // One column per channel, named Ch0 upward.
                            for (int i = 0; i < m_iAiTotal; i++)
                            {
                                dt.Columns.Add("Ch" + i.ToString());
                            }
                        }
                        { // Add DataRow
                            dr = dt.NewRow();
                            // Values are written by column position. LoadConfig also reads them by
                            // position, so the column names are not used on load.
                            for (int i = 0; i < dt.Columns.Count; i++)
                            {
                                // Range codes are saved as the decimal text of the byte.
                                dr[i] = m_byRange[i].ToString();
                            }
                            dt.Rows.Add(dr);
                        }
                        ds.Tables.Add(dt);

                        dt = new DataTable("AiMask");
                        { // Add DataColumn
                            for (int i = 0; i < m_iAiTotal; i++)
                            {
                                dt.Columns.Add("Ch" + i.ToString());
                            }
                        }
                        { // Add DataRow
                            dr = dt.NewRow();
                            for (int i = 0; i < dt.Columns.Count; i++)
                            {
                                dr[i] = m_bChEnabled[i].ToString(); // true or False
                            }
                            dt.Rows.Add(dr);
                        }
                        ds.Tables.Add(dt);
                    }

                    if (bStream)
                    {
                        // Stream settings are read from the device once, with one retry, and
                        // reused by later saves. The cache is dropped only after a load applies
                        // new stream settings.
                        if (!m_bIsRefreshStreamEvent)
                        {
                            m_bIsRefreshStreamEvent = RefreshStreamEvent();
                            if (!m_bIsRefreshStreamEvent)
                            {
                                m_bIsRefreshStreamEvent = RefreshStreamEvent();     //2nd try
                            }
                        }
                        if (m_bIsRefreshStreamEvent)
                        {
                            dt = new DataTable("Stream");
                            {
                                // Add DataColumn
                                dt.Columns.Add("Interval");
                            }
                            {
                                // Add DataRow
                                dr = dt.NewRow();
                                dr["Interval"] = m_StreamInterval.ToString();
                                dt.Rows.Add(dr);
                            }
                            ds.Tables.Add(dt);

                            dt = new DataTable("StreamIP");
                            {
                                // Add DataColumn
                                for (int i = 0; i < m_StreamIP.Length; i++)
                                {
                                    dt.Columns.Add("IP" + i.ToString());
                                }
                            }
                            {
                                // Add DataRow
                                dr = dt.NewRow();
                                for (int i = 0; i < dt.Columns.Count; i++)
                                {
                                    // Host IPs are stored as the strings read from the device.
                                    dr[i] = m_StreamIP[i].ToString();
                                }
                                dt.Rows.Add(dr);
                            }
                            ds.Tables.Add(dt);

                            dt = new DataTable("StreamMask");
                            {
                                // Add DataColumn
                                for (int i = 0; i < m_StreamMask.Length; i++)
                                {
                                    // StreamMask columns reuse the names IP0 to IP7. LoadConfig
                                    // reads them by position.
                                    dt.Columns.Add("IP" + i.ToString());
                                }
                            }
                            {
                                // Add DataRow
                                dr = dt.NewRow();
                                for (int i = 0; i < dt.Columns.Count; i++)
                                {
                                    dr[i] = m_StreamMask[i].ToString();
                                }
                                dt.Rows.Add(dr);
                            }
                            ds.Tables.Add(dt);
                        }
                        else
                        {
                            // A stream read failure abandons the whole save and writes no file. A
                            // security read failure below only leaves the security tables out.
                            MessageBox.Show("RefreshStreamEvent() failed!", "Error", MessageBoxButtons.OK,
                                MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                            timer1.Enabled = true;
                            return;
                        }
                    }

                    if (bAccessCtl)
                    {
                        if (!m_bIsRefreshSecurity)
                        {
                            m_bIsRefreshSecurity = RefreshSecurity();
                            if (!m_bIsRefreshSecurity)
                            {
                                m_bIsRefreshSecurity = RefreshSecurity();       //2nd try;
                            }
                        }
                        if (m_bIsRefreshSecurity)
                        {
                            dt = new DataTable("SecurityState");
                            {
                                // Add DataColumn
                                for (int i = 0; i < m_SecurityState.Length; i++)
                                {
                                    dt.Columns.Add("IP" + i.ToString());
                                }
                            }
                            {
                                // Add DataRow
                                dr = dt.NewRow();
                                for (int i = 0; i < dt.Columns.Count; i++)
                                {
                                    dr[i] = m_SecurityState[i].ToString();
                                }
                                dt.Rows.Add(dr);
                            }
                            ds.Tables.Add(dt);

                            dt = new DataTable("SecurityMode");
                            {
                                // Add DataColumn
                                for (int i = 0; i < m_SecurityMode.Length; i++)
                                {
                                    dt.Columns.Add("IP" + i.ToString());
                                }
                            }
                            {
                                // Add DataRow
                                dr = dt.NewRow();
                                for (int i = 0; i < dt.Columns.Count; i++)
                                {
                                    dr[i] = m_SecurityMode[i].ToString();
                                }
                                dt.Rows.Add(dr);
                            }
                            ds.Tables.Add(dt);

                            // Each address slot gets its own table, SecurityIP0 to SecurityIP7,
                            // with six columns IP0 to IP5 taken from the six-byte slot.
                            for (int i = 0; i < 8; i++)
                            {
                                dt = new DataTable("SecurityIP" + i.ToString());
                                {
                                    // Add DataColumn
                                    for (int j = 0; j < m_SecurityIP[i].Length; j++)
                                    {
                                        dt.Columns.Add("IP" + j.ToString());
                                    }
                                }
                                {
                                    // Add DataRow
                                    dr = dt.NewRow();
                                    for (int j = 0; j < dt.Columns.Count; j++)
                                    {
                                        dr[j] = m_SecurityIP[i][j].ToString();
                                    }
                                    dt.Rows.Add(dr);
                                }
                                ds.Tables.Add(dt);
                            }
                        }
                        else
                        {
                            MessageBox.Show("RefreshSecurity() failed! Support firmware : after V3.01.", "Error", MessageBoxButtons.OK,
                                MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                        }
                    }

                    // Network values come from this module's list entry, not from the device. They
                    // are saved only when that list was supplied.
                    if (bNetwork && m_bIsLocalLanModule)
                    {
                        // This is the in-memory list entry, which ApplyNetwork updates after a
                        // successful change.
                        AdamInformation adamInformationObj = (AdamInformation)m_adamList[m_iIndex];
                        dt = new DataTable("Network");
                        {// Add DataColumn
                            dt.Columns.Add("IP");
                            dt.Columns.Add("Subnet");
                            dt.Columns.Add("Gateway");
                            dt.Columns.Add("HostIdle");
                        }
                        {// Add DataRow
                            dr = dt.NewRow();
                            // Addresses are written in dotted form, which IsValidIP and the other
                            // checks parse on load.
                            dr["IP"] = string.Format("{0}.{1}.{2}.{3}", adamInformationObj.IP[0],
                                adamInformationObj.IP[1], adamInformationObj.IP[2], adamInformationObj.IP[3]);
                            dr["Subnet"] = string.Format("{0}.{1}.{2}.{3}", adamInformationObj.Subnet[0],
                                adamInformationObj.Subnet[1], adamInformationObj.Subnet[2], adamInformationObj.Subnet[3]);
                            dr["Gateway"] = string.Format("{0}.{1}.{2}.{3}", adamInformationObj.Gateway[0],
                                adamInformationObj.Gateway[1], adamInformationObj.Gateway[2], adamInformationObj.Gateway[3]);
                            dr["HostIdle"] = adamInformationObj.HostIdleTime.ToString();
                            dt.Rows.Add(dr);
                        }
                        ds.Tables.Add(dt);
                    }

                    System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                    // The whole DataSet is written at once, and only after every chosen table has
                    // been built.
                    ClassBasicFcn.SaveXmlDataset(saveFileDialog1.FileName, ref ds);
                    System.Windows.Forms.Cursor.Current = Cursors.Default;
                }
                catch (Exception E)
                {
                    string szMessage = E.Message;	//' Error message
                    string strCaption = "Exception";
                    MessageBox.Show(szMessage, strCaption, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
            }
            timer1.Enabled = true;
        } // SaveConfig()

        private void btnLoad_Click(object sender, EventArgs e)
        {
            LoadConfig();
        } // btnLoad_Click()

        /// <summary>
        /// Applies sections in this order: integration, ranges, channel mask, stream, security,
        /// then network. Network goes last because a changed IP reconnects both sockets. A section
        /// whose table is missing leaves that device setting as it is.
        /// </summary>
        public void LoadConfig()
        {
            // Polling stays off while settings are written to the module.
            timer1.Enabled = false;
            // The prompt is created before the file dialog but shown only after a file is chosen.
            FormPrompt frmPrompt = new FormPrompt();
            frmPrompt.label1.Text = "Loading configuration.....";
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Filter = "xml files (*.xml)|*.xml";
            openFileDialog1.FilterIndex = 0;
            openFileDialog1.RestoreDirectory = true;

            if ( openFileDialog1.ShowDialog() == DialogResult.OK )
            {
                Thread.Sleep(50);	//' For UI refresh
                try
                {
                    frmPrompt.Show();

                    frmPrompt.IncreaseBar(20);
                    frmPrompt.Update();

                    DataSet ds;
                    // If the file cannot be read into a DataSet, nothing is applied and control
                    // goes to the timer restart at the end.
                    if (ClassBasicFcn.GetXmlDataset(openFileDialog1.FileName, out ds))
                    {
                        // Files for another model are refused before anything is written. This
                        // keeps the channel tables at one column per channel of this model, as
                        // SaveConfig writes them.
                        if (ds.DataSetName != "CFG_" + m_Adam6000Type.ToString() )
                        {
                            MessageBox.Show("The file is illegal!\nPlease select the configuration file of " + m_Adam6000Type.ToString(),
                                "Error", MessageBoxButtons.OK,
                                MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                            if (frmPrompt != null)
                            {
                                frmPrompt.Close();
                                frmPrompt = null;
                            }
                            timer1.Enabled = true;
                            return;
                        }

                        DataTable dt = ds.Tables["Module"];
                        // A missing table is skipped, so a file saved with only some sections
                        // applies only those sections.
                        if (dt != null)
                        {
                            // The stored value is a device code, so it goes to ApplyIntegration
                            // without combo conversion. bShowDone false suppresses the success
                            // box.
                            ApplyIntegration(Convert.ToByte(dt.Rows[0]["IntegrationTime"].ToString()), false);
                        }
                        m_UpdateForm.Update();      //for FormAdam6000 soft redraw
                        
                        frmPrompt.IncreaseBar(30);
                        frmPrompt.Update();

                        dt = ds.Tables["AiRange"];
                        DataRow dr;
                        if (dt != null)
                        {
                            dr = dt.Rows[0];
                            Cursor.Current = Cursors.WaitCursor;
                            // Each channel is applied on its own, so i never equals m_iAiTotal and
                            // the "All" path is not used. ApplyConfig re-reads the average mask
                            // for every channel, and refuses an averaged channel with an error box
                            // even though bShowDone is false.
                            for (int i = 0; i < dt.Columns.Count; i++)
                            {
                                if (i == dt.Columns.Count - 1)
                                {
                                    // The saved code is turned into a combo index because
                                    // ApplyConfig converts the index back to a code.
                                    ApplyConfig(i, AnalogInput.GetRangeIndex(m_Adam6000Type, Convert.ToByte(dr[i])), false);
                                }
                                else
                                {
                                    ApplyConfig(i, AnalogInput.GetRangeIndex(m_Adam6000Type, Convert.ToByte(dr[i])), false);
                                }
                            }
                            Cursor.Current = Cursors.Default;
                        }
                        m_UpdateForm.Update();      //for FormAdam6000 soft redraw

                        frmPrompt.IncreaseBar(40);
                        frmPrompt.Update();

                        dt = ds.Tables["AiMask"];
                        if (dt != null)
                        {
                            // bool.ToString wrote "True" or "False", which Convert.ToBoolean reads
                            // back.
                            bool[] bChEnabled = new bool[dt.Columns.Count];
                            dr = dt.Rows[0];
                            for (int i = 0; i < dt.Columns.Count; i++)
                            {
                                bChEnabled[i] = Convert.ToBoolean(dr[i]);
                            }

                            ApplyCh(bChEnabled, false);
                        }

                        frmPrompt.IncreaseBar(60);
                        frmPrompt.Update();
                        
                        if((ds.Tables["Stream"] != null) &&
                           (ds.Tables["StreamIP"] != null) &&
                           (ds.Tables["StreamMask"] != null))
                        {
                            int iInterval = 50;
                            dt = ds.Tables["Stream"];
                            if (dt != null)
                            {
                                iInterval = Convert.ToInt32(dt.Rows[0]["Interval"].ToString());
                            }

                            string[] strIP = null;
                            dt = ds.Tables["StreamIP"];
                            if (dt != null)
                            {
                                strIP = new string[dt.Columns.Count];
                                dr = dt.Rows[0];
                                for (int i = 0; i < dt.Columns.Count; i++)
                                {
                                    strIP[i] = dr[i].ToString();
                                }
                            }

                            bool[] bMask = null;
                            dt = ds.Tables["StreamMask"];
                            if (dt != null)
                            {
                                bMask = new bool[dt.Columns.Count];
                                dr = dt.Rows[0];
                                for (int i = 0; i < dt.Columns.Count; i++)
                                {
                                    bMask[i] = Convert.ToBoolean(dr[i]);
                                }
                            }

                            if (ApplyStreamEvent(iInterval, bMask, strIP))
                            {
                                // Cleared so the next save re-reads stream settings from the
                                // device instead of reusing the old cache.
                                m_bIsRefreshStreamEvent = false;
                            }
                            else
                            {
                                MessageBox.Show("ApplyStreamEvent() failed!", "Error", MessageBoxButtons.OK,
                                    MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                            }
                            m_UpdateForm.Update();      //for FormAdam6000 soft redraw
                        }

                        frmPrompt.IncreaseBar(80);
                        frmPrompt.Update();

                        // SecurityIP1 to SecurityIP7 are optional. An entry whose table is missing
                        // stays null in byIP_MAC and is passed on as null.
                        if((ds.Tables["SecurityState"] != null) &&
                           (ds.Tables["SecurityMode"] != null) &&
                           (ds.Tables["SecurityIP0"] != null))
                        {
                            bool[] bState = null;
                            dt = ds.Tables["SecurityState"];
                            if (dt != null)
                            {
                                bState = new bool[dt.Columns.Count];
                                dr = dt.Rows[0];
                                for (int i = 0; i < dt.Columns.Count; i++)
                                {
                                    bState[i] = Convert.ToBoolean(dr[i]);
                                }
                            }

                            int[] iMode = null;
                            dt = ds.Tables["SecurityMode"];
                            if (dt != null)
                            {
                                iMode = new int[dt.Columns.Count];
                                dr = dt.Rows[0];
                                for (int i = 0; i < dt.Columns.Count; i++)
                                {
                                    iMode[i] = Convert.ToInt32(dr[i]);
                                }
                            }

                            // Eight slots are allocated whatever the file holds, and each table
                            // present sizes its slot by its column count.
                            byte[][] byIP_MAC = new byte[8][];
                            for (int i = 0; i < 8; i++)
                            {
                                dt = ds.Tables["SecurityIP" + i.ToString()];
                                if (dt != null)
                                {
                                    byIP_MAC[i] = new byte[dt.Columns.Count];
                                    dr = dt.Rows[0];
                                    for (int j = 0; j < dt.Columns.Count; j++)
                                    {
                                        byIP_MAC[i][j] = Convert.ToByte(dr[j]);
                                    }
                                }
                            }

                            //' Password
                            if (m_bIsJustSaveLoad && (!m_bPwdPass))
                            {
                                // Only the save/load constructor starts with m_bPwdPass false.
                                // Once the password passes, later loads in this instance skip the
                                // check. If the security mode cannot be read, TLS is treated as
                                // disabled.
                                TlsSecurityMode adamSecurityMode;
                                if (!UtPasswordUtility.GetTlsSecurityModeEnable(ref adamUDP, out adamSecurityMode))
                                {
                                    adamSecurityMode = TlsSecurityMode.Disable;
                                }
                                // The module's list entry is passed by reference to the password
                                // check.
                                AdamInformation adamInformationObj = (AdamInformation)m_adamList[m_iIndex];
                                m_bPwdPass = UtPasswordUtility.ValidatePasswordWithPreSetValue(ref m_tlsServer, adamUDP.GetIP(),
                                    AdamType.Adam6000, ref adamInformationObj,
                                    adamSecurityMode, null);
                                frmPrompt.Update();
                                m_UpdateForm.Update();      //for FormAdam6000 soft redraw
                            }

                            if (m_bPwdPass)
                            {
                                m_UpdateForm.Update();      //for FormAdam6000 soft redraw
                                if (ApplySecurity(bState, iMode, byIP_MAC))
                                {
                                    // Clearing the flag makes the next save read access control
                                    // from the device again.
                                    m_bIsRefreshSecurity = false;
                                }
                                else
                                {
                                    MessageBox.Show("ApplySecurity() failed!  Support firmware : after V3.01.", "Error", MessageBoxButtons.OK,
                                        MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                                }
                            }
                            else
                            {
                                MessageBox.Show("Password is incorrect. ApplySecurity() failed!", "Error", MessageBoxButtons.OK,
                                    MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                            }
                            m_UpdateForm.Update();      //for FormAdam6000 soft redraw
                        }

                        frmPrompt.IncreaseBar(100);
                        frmPrompt.Update();

                        Thread.Sleep(100);      // give enough time to let software catch up
                        // The prompt is closed before the network step, which shows its own wait
                        // dialog and message boxes.
                        frmPrompt.Close();
                        frmPrompt = null;

                        if (m_bIsLocalLanModule)
                        {
                            dt = ds.Tables["Network"];
                            if (dt != null)
                            {
                                string szIP, szSubnet, szGateway, szHostIdle;
                                // All four values are read as text. ApplyNetwork validates them
                                // before anything is sent.
                                szIP = dt.Rows[0]["IP"].ToString();
                                szSubnet = dt.Rows[0]["Subnet"].ToString();
                                szGateway = dt.Rows[0]["Gateway"].ToString();
                                szHostIdle = dt.Rows[0]["HostIdle"].ToString();
                                if (ApplyNetwork(szIP, szSubnet, szGateway, szHostIdle))
                                {
                                    // This returns before the timer restart at the end.
                                    // ApplyNetwork restarts polling itself only when the IP did
                                    // not change.
                                    return;
                                }
                                else
                                {
                                    // When validation fails, this box follows the error boxes from
                                    // ApplyNetwork, and polling restarts below.
                                    MessageBox.Show("ApplyNetwork() failed!", "Error", MessageBoxButtons.OK,
                                        MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                                }
                            }
                        }

                    }
                }
                catch (Exception E)
                {
                    // Parse errors from file values and from the validators end up here. Sections
                    // applied before the exception stay applied on the device.
                    string szMessage = E.Message;	//' Error message
                    string strCaption = "Exception";
                    MessageBox.Show(szMessage, strCaption, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    if (frmPrompt != null)
                    {
                        frmPrompt.Close();
                        frmPrompt = null;
                    }
                }
            }
            // Reached after a cancel, an unreadable file, a caught exception, or a load that did
            // not end in a successful ApplyNetwork.
            timer1.Enabled = true;
        } // LoadConfig()

    } // class FormAdam6015_17_18
} // namespace Advantech.AdamForm
