/*
 * Shows and changes the settings and live values of an ADAM-6022 module: analog inputs and
 * outputs, digital input and output lights, and two PID loops. Ranges, integration, channel mask,
 * startup values and access control travel over the UDP socket, while live registers, coils and
 * PID buffers use the Modbus socket. A constructor picks the mode and InitialConstructor sizes the
 * per-channel caches, which the Load handler or the save/load constructor then fill. timer1 polls
 * only the page in view, and each handler stops it around its own reads, writes or dialogs and
 * then restarts it. SaveConfig and LoadConfig move cached settings to and from an XML DataSet.
 */
using System;
using System.Net.Sockets;  
using System.Data;  
using System.Drawing;  
using System.Collections;  
using System.ComponentModel;  
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.Graph;
using Advantech.Common;
using Advantech.IOUserCtl;

/* Timeout         [0,1,2,3]
 * [0]Transation   m_adamList
 * [1]CommResp     m_adamList
 * [2]GeneralCmd   m_adamList
 * [3]SampleRate   numSampleRate.value
 */
namespace Advantech.AdamForm
{
    /// <summary>
    /// Summary description for FormAdam6022.
    /// </summary>
    public class FormAdam6022 : System.Windows.Forms.Form
    {
        #region Window Form Designer definition
        /// <summary>
        /// Top-level pages in the order Input, Output, PID, so SelectedIndex 0, 1 and 2 name those
        /// pages in timer1_Tick and in tabControlMain_SelectedIndexChanged.
        /// </summary>
        private System.Windows.Forms.TabControl tabControlMain;
        private System.Windows.Forms.TabPage tabPageInput;
        /// <summary>
        /// Input sub-pages: index 0 holds the channel boxes, enable check boxes and DI lights, and
        /// index 1 the raw register list. Both the tick and the tab handlers branch on this index.
        /// </summary>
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
        /// <summary>
        /// The six Ch-n check boxes and value boxes are reached by name, not in a loop, so
        /// RefreshAiChannelEnabled, RefreshAiChannelValue and btnApplyCh_Click each touch exactly
        /// channels 0 to 5.
        /// </summary>
        private System.Windows.Forms.CheckBox chkboxCh0;
        private System.Windows.Forms.TabPage tabPageModbus;
        /// <summary>
        /// One row per AI channel, added in InitialConstructor. RefreshModbusAiValue writes
        /// sub-item 2 (decimal), 3 (hex) and 4 (description) by index, so the five columns must
        /// keep this order.
        /// </summary>
        private System.Windows.Forms.ListView listViewModbusAI;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnSpanCalib;
        private System.Windows.Forms.Button btnZeroCalib;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnApplyIntegration;
        /// <summary>
        /// Its index is not a module code. GetIntegrationCode turns it into one for applying and
        /// saving, and GetIntegrationIndex maps a code read back into an index.
        /// </summary>
        private System.Windows.Forms.ComboBox cbxIntegration;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Button btnApplyAIConfig;
        /// <summary>
        /// Items are the strings "0" up to the last AI channel, so SelectedIndex doubles as the
        /// channel number passed to the range reads and writes.
        /// </summary>
        private System.Windows.Forms.ComboBox cbxAIChannel;
        /// <summary>
        /// Items follow the AI range table, so SelectedIndex is a table position that ApplyAIConfig
        /// converts to a code before writing.
        /// </summary>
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
        /// <summary>
        /// Holds the raw output count, not engineering units. trackBar1_ValueChanged converts it
        /// for the text box only, and RefreshOutputValue sets it from the module's register.
        /// </summary>
        private System.Windows.Forms.TrackBar trackBar1;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Button btnTrimZero;
        private System.Windows.Forms.Button btnTrimSpan;
        private System.Windows.Forms.Button btnApplyAOConfig;
        /// <summary>
        /// Filled in AO range-table order, so ApplyAOConfig turns the selected index into a range
        /// code with GetRangeCode.
        /// </summary>
        private System.Windows.Forms.ComboBox cbxOutputRange;
        private System.Windows.Forms.Label label5;
        /// <summary>
        /// Items are AO channel numbers starting at 0, so SelectedIndex is used directly as the
        /// channel and in the register address 11 + channel.
        /// </summary>
        private System.Windows.Forms.ComboBox cbxAOChannel;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtStartupValue;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtCurrentValue;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.ListView listViewModbusAO;
        private System.Windows.Forms.TabPage tabPagePID;
        /// <summary>
        /// The Y axis is fixed at 0..100 in the designer because RefreshPIDValue feeds every pen a
        /// percentage of its span.
        /// </summary>
        private Advantech.Graph.AdamTrend adamTrend1;
        private System.Windows.Forms.Panel panel10;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Button btnTuning;
        private System.Windows.Forms.Button btnSetting;
        private System.Windows.Forms.Panel panel7;
        private Advantech.Graph.AdamLight adamLightMV;
        private Advantech.Graph.AdamLight adamLightPV;
        private System.Windows.Forms.TextBox txtMVAlarm;
        private System.Windows.Forms.TextBox txtPVAlarm;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label lblSVHigh;
        private System.Windows.Forms.Label lblSVLow;
        private System.Windows.Forms.TextBox txtMV;
        private System.Windows.Forms.ProgressBar progressBarMV;
        private System.Windows.Forms.TextBox txtPV;
        private System.Windows.Forms.ProgressBar progressBarPV;
        /// <summary>
        /// Positions 0..20. RefreshPIDStatic maps the SV onto this scale, and a user move maps back
        /// to an SV between the current labels.
        /// </summary>
        private System.Windows.Forms.TrackBar trackBarSV;
        private System.Windows.Forms.TextBox txtSV;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox txtGraphLow;
        private System.Windows.Forms.TextBox txtGraphHigh;
        private System.Windows.Forms.TextBox txtPVSource;
        /// <summary>
        /// Items Free, Auto and Manual. The selected index is the CTR_Mode number written to and
        /// read from the module, so the item order must match those numbers.
        /// </summary>
        private System.Windows.Forms.ComboBox cbxControl;
        /// <summary>
        /// Items 0 and 1. The index is cast to PID_Loop, so the item order must match the loop
        /// numbering.
        /// </summary>
        private System.Windows.Forms.ComboBox cbxLoop;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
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

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.Windows.Forms.Label lblTitle;
        /// <summary>
        /// The form's only poller. Its interval comes from m_iTimeout[3], and it is passed by ref
        /// to the setting, tuning and wave-scan dialogs.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        private System.ComponentModel.IContainer components;

        #endregion

        /// <summary>
        /// Supplied by the caller and shared with it. This form writes items 0, 1 and 2, so the
        /// strip needs at least three items.
        /// </summary>
        private StatusStrip m_statusBarMain;
        private Adam6000Type m_Adam6000Type;
        /// <summary>
        /// The caller's timeout array, laid out as in the block comment above the namespace. In
        /// this form [2] is passed to SetAdamInformationEx and [3] sets the poll interval.
        /// </summary>
        private int[] m_iTimeout;
        /// <summary>
        /// Channel counts taken from the library for m_Adam6000Type in InitialConstructor. They
        /// size the per-channel caches, the combo items and the Modbus table rows.
        /// </summary>
        private int m_iAiTotal;
        private int m_iAoTotal;
        private int m_iDiTotal;
        private int m_iDoTotal;
        /// <summary>
        /// Consecutive failed ticks. A successful tick or a tab change resets it, and timer1_Tick
        /// compares it with the suspend limit.
        /// </summary>
        private int m_iFailCount;
        /// <summary>
        /// Successful ticks since the last reset. The count is shown in the status bar and spaces
        /// out the garbage collections at the end of each tick.
        /// </summary>
        private int m_iScanCount;
        /// <summary>
        /// Per-channel caches indexed by channel number. They hold the values from the last
        /// successful read, not live values.
        /// </summary>
        private bool[] m_bChEnabled;
        /// <summary>
        /// Cached range codes as the module reports them, not combo indices. The scaling, format
        /// and unit lookups all take these codes.
        /// </summary>
        private byte[] m_byAiRange;
        private byte[] m_byAoRange;
        private bool[] m_bDiLight;
        private bool[] m_bDoLight;
        private float[] m_dVals;
        private FormWaveScan frmWaveScan;
        /// <summary>
        /// Raw startup counts per AO channel as read from the module. SaveConfig writes them
        /// unscaled.
        /// </summary>
        private int[] m_iStartup;
        /// <summary>
        /// Entry i of m_SecurityState, m_SecurityMode and m_SecurityIP describes the same
        /// access-control slot i, which SaveConfig writes as column IPi.
        /// </summary>
        private bool[] m_SecurityState;
        private int[] m_SecurityMode;
        private byte[][] m_SecurityIP;
        /// <summary>
        /// True once the access-control settings have been read. SaveConfig reuses them until a
        /// load writes new settings.
        /// </summary>
        private bool m_bIsRefreshSecurity;
        private TreeView tcpTree;
        /// <summary>
        /// Search results shared with the tree, where m_iIndex selects this module's
        /// AdamInformation. It is null for the constructor without a list, and the network paths
        /// are then skipped.
        /// </summary>
        private ArrayList m_adamList;
        private int m_iIndex;
        /// <summary>
        /// True when m_adamList and tcpTree belong to this module. It gates saving and loading of
        /// the Network table.
        /// </summary>
        private bool m_bIsLocalLanModule;
        public AdamSocket adamUDP;
        /// <summary>
        /// Null in save/load mode, which is why timer1_Tick leaves that mode before any Modbus
        /// call.
        /// </summary>
        public AdamSocket adamModbus;
        /// <summary>
        /// Loop shown on the PID page. Convert.ToInt32 of it indexes the label arrays, so Loop0
        /// uses [0] and Loop1 uses [1].
        /// </summary>
        public PID_Loop m_loopBase;
        /// <summary>
        /// Scale labels per loop, [0] for Loop0 and [1] for Loop1. The poll may widen them beyond
        /// the values stored in the module.
        /// </summary>
        public float[] m_pv1LblHigh;
        public float[] m_pv1LblLow;
        public float[] m_pv2LblHigh;
        public float[] m_pv2LblLow;
        private System.Windows.Forms.Button btnWaveScan;
        private System.Windows.Forms.GroupBox gbxConfig;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnLoad;
        /// <summary>
        /// Last position RefreshPIDStatic gave trackBarSV.
        /// </summary>
        public int trackSVValue;
        /// <summary>
        /// True only for the save/load-only constructor; it stops polling.
        /// </summary>
        private bool m_bIsJustSaveLoad;
        /// <summary>
        /// False in save/load mode until the password has been validated. LoadConfig checks it
        /// before applying access-control settings.
        /// </summary>
        private bool m_bPwdPass;
        /// <summary>
        /// Form repainted during a load: this form, unless the save/load constructor supplied
        /// another.
        /// </summary>
        private Form m_UpdateForm;
        /// <summary>
        /// Cleared while RefreshPIDStatic moves trackBarSV, so the change handler does not write
        /// SV.
        /// </summary>
        private bool m_bCanChangeSV;
        /// <summary>
        /// Handed by ref to the password check in LoadConfig. The constructor without a list does
        /// not set it.
        /// </summary>
        private TlsServer m_tlsServer;

        /// <summary>
        /// Full form for a module from the network search. The tree and list entry let network
        /// settings be saved and loaded, and the password counts as passed.
        /// </summary>
        public FormAdam6022(ref StatusStrip statusBarMain, 
            ref TreeView tree, int i_iIndex, ref ArrayList adamList, 
            ref AdamSocket adamUDP, ref AdamSocket adamModbus, 
            Adam6000Type i_Adam6000Type, int[] i_iTimeout,TlsServer tlsServer)
        {
            // The cursor is reset at the end of FormAdam6022_Load.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            // The controls must exist before InitialConstructor fills their items and tables.
            InitializeComponent();

            this.m_statusBarMain = statusBarMain;

            this.adamUDP = adamUDP;
            this.adamModbus = adamModbus;
            this.m_Adam6000Type = i_Adam6000Type;
            this.m_iTimeout = i_iTimeout;
            this.m_tlsServer = tlsServer;

            this.tcpTree = tree;
            this.m_iIndex = i_iIndex;
            this.m_adamList = adamList;
            // The module came from the search list, so network settings may be saved and loaded
            // through m_adamList and tcpTree.
            this.m_bIsLocalLanModule = true;
            this.m_bIsJustSaveLoad = false;
            // The full form counts as already authorised, so LoadConfig applies access-control
            // settings without asking for the password.
            this.m_bPwdPass = true;
            this.m_UpdateForm = this;

            InitialConstructor();


        }

        /// <summary>
        /// Save/load-only form. It has no Modbus socket, polling switches off on the first tick,
        /// and the password is checked before access-control settings are loaded. The initial reads
        /// are done here over the UDP socket.
        /// </summary>
        public FormAdam6022(ref StatusStrip statusBarMain, 
            ref TreeView tree, int i_iIndex, ref ArrayList adamList, 
            ref AdamSocket adamUDP, Adam6000Type i_Adam6000Type,
            int[] i_iTimeout, Form i_UpdateForm,TlsServer tlsServer)
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            InitializeComponent();

            this.m_statusBarMain = statusBarMain;

            this.adamUDP = adamUDP;
            // No Modbus socket exists in this mode. Every read this constructor makes goes through
            // adamUDP.
            this.adamModbus = null;
            this.m_Adam6000Type = i_Adam6000Type;
            this.m_iTimeout = i_iTimeout;
            this.m_tlsServer = tlsServer;

            this.tcpTree = tree;
            this.m_iIndex = i_iIndex;
            this.m_adamList = adamList;
            this.m_bIsLocalLanModule = true;
            this.m_bIsJustSaveLoad = true;
            // LoadConfig checks the password before the first access-control load in this mode.
            this.m_bPwdPass = false;
            // LoadConfig repaints this supplied form during a load instead of this one.
            this.m_UpdateForm = i_UpdateForm;

            InitialConstructor();

            // Same -1-then-0 pattern as in FormAdam6022_Load. Both AO channels are cached without
            // touching the combo box.
            cbxAIChannel.SelectedIndex = -1;

            RefreshAiChannelRange(5, false);
            RefreshAiChannelRange(4, false);
            RefreshAiChannelRange(3, false);
            RefreshAiChannelRange(2, false);
            RefreshAiChannelRange(1, false);
            cbxAIChannel.SelectedIndex = 0;

            // Channel 1 and then channel 0 are read only into m_byAoRange, which SaveConfig writes
            // to the AoRange table.
            RefreshAoChannelRange(1, false);
            RefreshAoChannelRange(0, false);

            // Integration is read into cbxIntegration and the mask into m_bChEnabled and the check
            // boxes. SaveConfig takes both from there.
            RefreshIntegration();
            RefreshAiChannelEnabled();

            m_iFailCount = 0;
            m_iScanCount = 0;
            timer1.Interval = m_iTimeout[3];

            // Startup values are cached raw for SaveConfig. With refresh off, no text box changes.
            for (int i = 0; i < m_iAoTotal; i++)
            {
                RefreshStartup(i, false);
            }

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Form for a module without a search-list entry. Network settings are neither saved nor
        /// loaded, and no TLS server is kept.
        /// </summary>
        public FormAdam6022(ref StatusStrip statusBarMain, ref AdamSocket adamUDP, ref AdamSocket adamModbus,
            Adam6000Type i_Adam6000Type, int[] i_iTimeout)
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            InitializeComponent();

            this.m_statusBarMain = statusBarMain;

            this.adamUDP = adamUDP;
            this.adamModbus = adamModbus;
            this.m_Adam6000Type = i_Adam6000Type;
            this.m_iTimeout = i_iTimeout;

            // No tree or list. ApplyNetwork, which uses both, is reached only behind the
            // m_bIsLocalLanModule checks.
            this.tcpTree = null;
            this.m_iIndex = 0;
            this.m_adamList = null;
            this.m_bIsLocalLanModule = false;
            this.m_bIsJustSaveLoad = false;
            this.m_bPwdPass = true;
            this.m_UpdateForm = this;

            InitialConstructor();
            
        }
        /// <summary>
        /// Fills the range lists and Modbus tables and sizes every per-channel array from the
        /// channel counts of m_Adam6000Type. It must run before any Refresh method indexes those
        /// arrays.
        /// </summary>
        private void InitialConstructor()
		{
			int iCount, i;

            // The total number of input ranges for this module type. Each table position yields a
            // code, and each code a display name.
            iCount = AnalogInput.GetRangeTotal(m_Adam6000Type);
            // Combo items follow the range table order. A combo index converts to a code with
            // GetRangeCode, and a code back to an index with GetRangeIndex.
            for (i = 0; i < iCount; i++)
            {
                byte byRange = AnalogInput.GetRangeCode(m_Adam6000Type, i);
                string typeRange = AnalogInput.GetRangeName(m_Adam6000Type, byRange);
                cbxInputRange.Items.Add(typeRange);
            }

            // The output combo is filled the same way from the AO range table.
            iCount = AnalogOutput.GetRangeTotal(m_Adam6000Type);
            for (i = 0; i < iCount; i++)
            {
                byte byRange = AnalogOutput.GetRangeCode(m_Adam6000Type, i);
                string typeRange = AnalogOutput.GetRangeName(m_Adam6000Type, byRange);
                cbxOutputRange.Items.Add(typeRange);
            }
            
            lblTitle.Text = "ADAM-6022 (MODBUS)";
            // Status item 0 names the model. The strip belongs to the caller, so this text
            // replaces whatever it showed before.
            m_statusBarMain.Items[0].Text = "ADAM-6022:";
            // These counts must be known before the rows and arrays below are sized.
            m_iAiTotal = AnalogInput.GetChannelTotal(m_Adam6000Type);
            m_iDiTotal = DigitalInput.GetChannelTotal(m_Adam6000Type);
            m_iAoTotal = AnalogOutput.GetChannelTotal(m_Adam6000Type);
            m_iDoTotal = DigitalOutput.GetChannelTotal(m_Adam6000Type);

            // The address is incremented before use, so input rows read 40001, 40002, and so on,
            // and output rows start at 40011. These match the register offsets 1 and 11 that the
            // polls read.
            int iAddress = 40000;
            for (i = 0; i < m_iAiTotal; i++)
            {
                cbxAIChannel.Items.Add(i.ToString());
                iAddress++;
                listViewModbusAI.Items.Add(new ListViewItem(iAddress.ToString()));
                // After the address come four sub-items in column order: Type, Value[Dec],
                // Value[Hex] and Description. The stars stay until the first poll of the Modbus
                // page.
                listViewModbusAI.Items[i].SubItems.Add("Word");
                listViewModbusAI.Items[i].SubItems.Add("*****");
                listViewModbusAI.Items[i].SubItems.Add("****");
                listViewModbusAI.Items[i].SubItems.Add("----");
            }

            iAddress = 40010;
            for (i = 0; i < m_iAoTotal; i++)
            {
                cbxAOChannel.Items.Add(i.ToString());
                iAddress++;
                listViewModbusAO.Items.Add(new ListViewItem(iAddress.ToString()));
                listViewModbusAO.Items[i].SubItems.Add("Word");
                listViewModbusAO.Items[i].SubItems.Add("*****");
                listViewModbusAO.Items[i].SubItems.Add("****");
                listViewModbusAO.Items[i].SubItems.Add("----");
            }

            // m_bChEnabled starts all false, so every AI channel counts as disabled until
            // RefreshAiChannelEnabled succeeds.
            m_bDiLight = new bool[m_iDiTotal];
            m_bDoLight = new bool[m_iDoTotal];
            m_bChEnabled = new bool[m_iAiTotal];
     
            m_byAiRange = new byte[m_iAiTotal];
            m_byAoRange = new byte[m_iAoTotal];
            // One slot per trend pen: SV, PV, MV.
            m_dVals = new float[3];

            // One raw startup count per AO channel.
            m_iStartup = new int[m_iAoTotal];
            // Eight access-control entries of six bytes each. SaveConfig writes all six bytes of
            // every entry.
            m_SecurityIP = new byte[8][];
            for (i=0;i<m_SecurityIP.Length;i++)
                m_SecurityIP[i] = new byte[6];
            m_SecurityState = new bool[8];
            m_SecurityMode = new int[8];
            m_bIsRefreshSecurity = false;
		}
        /// <summary>
        /// panel2 holds the AI calibration buttons and panel5 the AO trim buttons; the designer
        /// starts both disabled.
        /// </summary>
        public void EnableCalibration(bool bEnable)
        {
            panel2.Enabled = bEnable;
            panel5.Enabled = bEnable;
        }
        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposing components also disposes timer1, which InitializeComponent created inside
            // that container.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAdam6022));
            this.tabControlMain = new System.Windows.Forms.TabControl();
            this.tabPageInput = new System.Windows.Forms.TabPage();
            this.tabControlInput = new System.Windows.Forms.TabControl();
            this.tabPageChannel = new System.Windows.Forms.TabPage();
            this.btnWaveScan = new System.Windows.Forms.Button();
            this.panelDO = new System.Windows.Forms.Panel();
            this.adamLightDI1 = new Advantech.Graph.AdamLight();
            this.adamLightDI0 = new Advantech.Graph.AdamLight();
            this.btnCh1 = new System.Windows.Forms.Button();
            this.btnCh0 = new System.Windows.Forms.Button();
            this.btnApplyCh = new System.Windows.Forms.Button();
            this.txtCh5 = new System.Windows.Forms.TextBox();
            this.chkboxCh5 = new System.Windows.Forms.CheckBox();
            this.txtCh4 = new System.Windows.Forms.TextBox();
            this.chkboxCh4 = new System.Windows.Forms.CheckBox();
            this.txtCh3 = new System.Windows.Forms.TextBox();
            this.chkboxCh3 = new System.Windows.Forms.CheckBox();
            this.txtCh2 = new System.Windows.Forms.TextBox();
            this.chkboxCh2 = new System.Windows.Forms.CheckBox();
            this.txtCh1 = new System.Windows.Forms.TextBox();
            this.chkboxCh1 = new System.Windows.Forms.CheckBox();
            this.txtCh0 = new System.Windows.Forms.TextBox();
            this.chkboxCh0 = new System.Windows.Forms.CheckBox();
            this.tabPageModbus = new System.Windows.Forms.TabPage();
            this.listViewModbusAI = new System.Windows.Forms.ListView();
            this.columnHeaderLocation = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderType = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderValDec = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderValHex = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderDescription = new System.Windows.Forms.ColumnHeader();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnSpanCalib = new System.Windows.Forms.Button();
            this.btnZeroCalib = new System.Windows.Forms.Button();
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
            this.gbxConfig = new System.Windows.Forms.GroupBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnLoad = new System.Windows.Forms.Button();
            this.tabPageOutput = new System.Windows.Forms.TabPage();
            this.tabControlOutput = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.panel6 = new System.Windows.Forms.Panel();
            this.adamLightDO1 = new Advantech.Graph.AdamLight();
            this.adamLightDO0 = new Advantech.Graph.AdamLight();
            this.btnDOCh1 = new System.Windows.Forms.Button();
            this.btnDOCh0 = new System.Windows.Forms.Button();
            this.panelOutput = new System.Windows.Forms.Panel();
            this.btnSetAsStartup = new System.Windows.Forms.Button();
            this.btnApplyOutput = new System.Windows.Forms.Button();
            this.txtOutputValue = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.lblHigh = new System.Windows.Forms.Label();
            this.lblLow = new System.Windows.Forms.Label();
            this.trackBar1 = new System.Windows.Forms.TrackBar();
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
            this.tabPagePID = new System.Windows.Forms.TabPage();
            this.adamTrend1 = new Advantech.Graph.AdamTrend();
            this.panel10 = new System.Windows.Forms.Panel();
            this.label16 = new System.Windows.Forms.Label();
            this.panel9 = new System.Windows.Forms.Panel();
            this.label15 = new System.Windows.Forms.Label();
            this.panel8 = new System.Windows.Forms.Panel();
            this.label14 = new System.Windows.Forms.Label();
            this.btnTuning = new System.Windows.Forms.Button();
            this.btnSetting = new System.Windows.Forms.Button();
            this.panel7 = new System.Windows.Forms.Panel();
            this.adamLightMV = new Advantech.Graph.AdamLight();
            this.adamLightPV = new Advantech.Graph.AdamLight();
            this.txtMVAlarm = new System.Windows.Forms.TextBox();
            this.txtPVAlarm = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.label20 = new System.Windows.Forms.Label();
            this.lblSVHigh = new System.Windows.Forms.Label();
            this.lblSVLow = new System.Windows.Forms.Label();
            this.txtMV = new System.Windows.Forms.TextBox();
            this.progressBarMV = new System.Windows.Forms.ProgressBar();
            this.txtPV = new System.Windows.Forms.TextBox();
            this.progressBarPV = new System.Windows.Forms.ProgressBar();
            this.trackBarSV = new System.Windows.Forms.TrackBar();
            this.txtSV = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.txtGraphLow = new System.Windows.Forms.TextBox();
            this.txtGraphHigh = new System.Windows.Forms.TextBox();
            this.txtPVSource = new System.Windows.Forms.TextBox();
            this.cbxControl = new System.Windows.Forms.ComboBox();
            this.cbxLoop = new System.Windows.Forms.ComboBox();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.tabControlMain.SuspendLayout();
            this.tabPageInput.SuspendLayout();
            this.tabControlInput.SuspendLayout();
            this.tabPageChannel.SuspendLayout();
            this.panelDO.SuspendLayout();
            this.tabPageModbus.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.gbxConfig.SuspendLayout();
            this.tabPageOutput.SuspendLayout();
            this.tabControlOutput.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panelOutput.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
            this.panel5.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPagePID.SuspendLayout();
            this.panel7.SuspendLayout();
            this.panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarSV)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControlMain
            // 
            this.tabControlMain.Controls.Add(this.tabPageInput);
            this.tabControlMain.Controls.Add(this.tabPageOutput);
            this.tabControlMain.Controls.Add(this.tabPagePID);
            this.tabControlMain.Location = new System.Drawing.Point(8, 32);
            this.tabControlMain.Name = "tabControlMain";
            this.tabControlMain.SelectedIndex = 0;
            this.tabControlMain.Size = new System.Drawing.Size(552, 400);
            this.tabControlMain.TabIndex = 0;
            this.tabControlMain.SelectedIndexChanged += new System.EventHandler(this.tabControlMain_SelectedIndexChanged);
            // 
            // tabPageInput
            // 
            this.tabPageInput.Controls.Add(this.tabControlInput);
            this.tabPageInput.Controls.Add(this.panel2);
            this.tabPageInput.Controls.Add(this.panel1);
            this.tabPageInput.Controls.Add(this.panel3);
            this.tabPageInput.Controls.Add(this.gbxConfig);
            this.tabPageInput.Location = new System.Drawing.Point(4, 23);
            this.tabPageInput.Name = "tabPageInput";
            this.tabPageInput.Size = new System.Drawing.Size(544, 373);
            this.tabPageInput.TabIndex = 0;
            this.tabPageInput.Text = "Input";
            // 
            // tabControlInput
            // 
            this.tabControlInput.Controls.Add(this.tabPageChannel);
            this.tabControlInput.Controls.Add(this.tabPageModbus);
            this.tabControlInput.Location = new System.Drawing.Point(8, 168);
            this.tabControlInput.Name = "tabControlInput";
            this.tabControlInput.SelectedIndex = 0;
            this.tabControlInput.Size = new System.Drawing.Size(528, 184);
            this.tabControlInput.TabIndex = 0;
            this.tabControlInput.SelectedIndexChanged += new System.EventHandler(this.tabControlInput_SelectedIndexChanged);
            // 
            // tabPageChannel
            // 
            this.tabPageChannel.Controls.Add(this.btnWaveScan);
            this.tabPageChannel.Controls.Add(this.panelDO);
            this.tabPageChannel.Controls.Add(this.btnApplyCh);
            this.tabPageChannel.Controls.Add(this.txtCh5);
            this.tabPageChannel.Controls.Add(this.chkboxCh5);
            this.tabPageChannel.Controls.Add(this.txtCh4);
            this.tabPageChannel.Controls.Add(this.chkboxCh4);
            this.tabPageChannel.Controls.Add(this.txtCh3);
            this.tabPageChannel.Controls.Add(this.chkboxCh3);
            this.tabPageChannel.Controls.Add(this.txtCh2);
            this.tabPageChannel.Controls.Add(this.chkboxCh2);
            this.tabPageChannel.Controls.Add(this.txtCh1);
            this.tabPageChannel.Controls.Add(this.chkboxCh1);
            this.tabPageChannel.Controls.Add(this.txtCh0);
            this.tabPageChannel.Controls.Add(this.chkboxCh0);
            this.tabPageChannel.Location = new System.Drawing.Point(4, 23);
            this.tabPageChannel.Name = "tabPageChannel";
            this.tabPageChannel.Size = new System.Drawing.Size(520, 157);
            this.tabPageChannel.TabIndex = 0;
            this.tabPageChannel.Text = "Channel setting";
            // 
            // btnWaveScan
            // 
            this.btnWaveScan.Location = new System.Drawing.Point(80, 112);
            this.btnWaveScan.Name = "btnWaveScan";
            this.btnWaveScan.Size = new System.Drawing.Size(96, 32);
            this.btnWaveScan.TabIndex = 16;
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
            this.panelDO.Location = new System.Drawing.Point(360, 16);
            this.panelDO.Name = "panelDO";
            this.panelDO.Size = new System.Drawing.Size(152, 128);
            this.panelDO.TabIndex = 0;
            // 
            // adamLightDI1
            // 
            this.adamLightDI1.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLightDI1.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLightDI1.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLightDI1.Location = new System.Drawing.Point(96, 56);
            this.adamLightDI1.Name = "adamLightDI1";
            this.adamLightDI1.Registration = "";
            this.adamLightDI1.Size = new System.Drawing.Size(24, 24);
            this.adamLightDI1.Style = Advantech.Graph.LightStyle.Circle;
            this.adamLightDI1.TabIndex = 0;
            this.adamLightDI1.Value = false;
            // 
            // adamLightDI0
            // 
            this.adamLightDI0.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLightDI0.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLightDI0.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLightDI0.Location = new System.Drawing.Point(96, 16);
            this.adamLightDI0.Name = "adamLightDI0";
            this.adamLightDI0.Registration = "";
            this.adamLightDI0.Size = new System.Drawing.Size(24, 24);
            this.adamLightDI0.Style = Advantech.Graph.LightStyle.Circle;
            this.adamLightDI0.TabIndex = 1;
            this.adamLightDI0.Value = false;
            // 
            // btnCh1
            // 
            this.btnCh1.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh1.Enabled = false;
            this.btnCh1.Location = new System.Drawing.Point(40, 56);
            this.btnCh1.Name = "btnCh1";
            this.btnCh1.Size = new System.Drawing.Size(48, 24);
            this.btnCh1.TabIndex = 19;
            this.btnCh1.Text = "DI 1";
            this.btnCh1.UseVisualStyleBackColor = false;
            // 
            // btnCh0
            // 
            this.btnCh0.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh0.Enabled = false;
            this.btnCh0.Location = new System.Drawing.Point(40, 16);
            this.btnCh0.Name = "btnCh0";
            this.btnCh0.Size = new System.Drawing.Size(48, 24);
            this.btnCh0.TabIndex = 18;
            this.btnCh0.Text = "DI 0";
            this.btnCh0.UseVisualStyleBackColor = false;
            // 
            // btnApplyCh
            // 
            this.btnApplyCh.Location = new System.Drawing.Point(248, 112);
            this.btnApplyCh.Name = "btnApplyCh";
            this.btnApplyCh.Size = new System.Drawing.Size(96, 32);
            this.btnApplyCh.TabIndex = 17;
            this.btnApplyCh.Text = "Apply";
            this.btnApplyCh.Click += new System.EventHandler(this.btnApplyCh_Click);
            // 
            // txtCh5
            // 
            this.txtCh5.Location = new System.Drawing.Point(248, 80);
            this.txtCh5.Name = "txtCh5";
            this.txtCh5.ReadOnly = true;
            this.txtCh5.Size = new System.Drawing.Size(96, 20);
            this.txtCh5.TabIndex = 2;
            this.txtCh5.TabStop = false;
            // 
            // chkboxCh5
            // 
            this.chkboxCh5.Location = new System.Drawing.Point(184, 80);
            this.chkboxCh5.Name = "chkboxCh5";
            this.chkboxCh5.Size = new System.Drawing.Size(56, 24);
            this.chkboxCh5.TabIndex = 15;
            this.chkboxCh5.Text = "Ch-5";
            // 
            // txtCh4
            // 
            this.txtCh4.Location = new System.Drawing.Point(248, 48);
            this.txtCh4.Name = "txtCh4";
            this.txtCh4.ReadOnly = true;
            this.txtCh4.Size = new System.Drawing.Size(96, 20);
            this.txtCh4.TabIndex = 4;
            this.txtCh4.TabStop = false;
            // 
            // chkboxCh4
            // 
            this.chkboxCh4.Location = new System.Drawing.Point(184, 48);
            this.chkboxCh4.Name = "chkboxCh4";
            this.chkboxCh4.Size = new System.Drawing.Size(56, 24);
            this.chkboxCh4.TabIndex = 14;
            this.chkboxCh4.Text = "Ch-4";
            // 
            // txtCh3
            // 
            this.txtCh3.Location = new System.Drawing.Point(248, 16);
            this.txtCh3.Name = "txtCh3";
            this.txtCh3.ReadOnly = true;
            this.txtCh3.Size = new System.Drawing.Size(96, 20);
            this.txtCh3.TabIndex = 6;
            this.txtCh3.TabStop = false;
            // 
            // chkboxCh3
            // 
            this.chkboxCh3.Location = new System.Drawing.Point(184, 16);
            this.chkboxCh3.Name = "chkboxCh3";
            this.chkboxCh3.Size = new System.Drawing.Size(56, 24);
            this.chkboxCh3.TabIndex = 13;
            this.chkboxCh3.Text = "Ch-3";
            // 
            // txtCh2
            // 
            this.txtCh2.Location = new System.Drawing.Point(80, 78);
            this.txtCh2.Name = "txtCh2";
            this.txtCh2.ReadOnly = true;
            this.txtCh2.Size = new System.Drawing.Size(96, 20);
            this.txtCh2.TabIndex = 8;
            this.txtCh2.TabStop = false;
            // 
            // chkboxCh2
            // 
            this.chkboxCh2.Location = new System.Drawing.Point(16, 78);
            this.chkboxCh2.Name = "chkboxCh2";
            this.chkboxCh2.Size = new System.Drawing.Size(56, 24);
            this.chkboxCh2.TabIndex = 12;
            this.chkboxCh2.Text = "Ch-2";
            // 
            // txtCh1
            // 
            this.txtCh1.Location = new System.Drawing.Point(80, 46);
            this.txtCh1.Name = "txtCh1";
            this.txtCh1.ReadOnly = true;
            this.txtCh1.Size = new System.Drawing.Size(96, 20);
            this.txtCh1.TabIndex = 10;
            this.txtCh1.TabStop = false;
            // 
            // chkboxCh1
            // 
            this.chkboxCh1.Location = new System.Drawing.Point(16, 46);
            this.chkboxCh1.Name = "chkboxCh1";
            this.chkboxCh1.Size = new System.Drawing.Size(56, 24);
            this.chkboxCh1.TabIndex = 11;
            this.chkboxCh1.Text = "Ch-1";
            // 
            // txtCh0
            // 
            this.txtCh0.Location = new System.Drawing.Point(80, 14);
            this.txtCh0.Name = "txtCh0";
            this.txtCh0.ReadOnly = true;
            this.txtCh0.Size = new System.Drawing.Size(96, 20);
            this.txtCh0.TabIndex = 12;
            this.txtCh0.TabStop = false;
            // 
            // chkboxCh0
            // 
            this.chkboxCh0.Location = new System.Drawing.Point(16, 14);
            this.chkboxCh0.Name = "chkboxCh0";
            this.chkboxCh0.Size = new System.Drawing.Size(56, 24);
            this.chkboxCh0.TabIndex = 10;
            this.chkboxCh0.Text = "Ch-0";
            // 
            // tabPageModbus
            // 
            this.tabPageModbus.Controls.Add(this.listViewModbusAI);
            this.tabPageModbus.Location = new System.Drawing.Point(4, 23);
            this.tabPageModbus.Name = "tabPageModbus";
            this.tabPageModbus.Size = new System.Drawing.Size(520, 157);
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
            this.listViewModbusAI.Location = new System.Drawing.Point(8, 8);
            this.listViewModbusAI.Name = "listViewModbusAI";
            this.listViewModbusAI.Size = new System.Drawing.Size(504, 144);
            this.listViewModbusAI.TabIndex = 0;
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
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.SkyBlue;
            this.panel2.Controls.Add(this.btnSpanCalib);
            this.panel2.Controls.Add(this.btnZeroCalib);
            this.panel2.Enabled = false;
            this.panel2.Location = new System.Drawing.Point(359, 8);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(182, 152);
            this.panel2.TabIndex = 1;
            // 
            // btnSpanCalib
            // 
            this.btnSpanCalib.BackColor = System.Drawing.SystemColors.Control;
            this.btnSpanCalib.Location = new System.Drawing.Point(8, 46);
            this.btnSpanCalib.Name = "btnSpanCalib";
            this.btnSpanCalib.Size = new System.Drawing.Size(161, 28);
            this.btnSpanCalib.TabIndex = 9;
            this.btnSpanCalib.Text = "Span calibration";
            this.btnSpanCalib.UseVisualStyleBackColor = false;
            this.btnSpanCalib.Click += new System.EventHandler(this.btnSpanCalib_Click);
            // 
            // btnZeroCalib
            // 
            this.btnZeroCalib.BackColor = System.Drawing.SystemColors.Control;
            this.btnZeroCalib.Location = new System.Drawing.Point(8, 11);
            this.btnZeroCalib.Name = "btnZeroCalib";
            this.btnZeroCalib.Size = new System.Drawing.Size(161, 28);
            this.btnZeroCalib.TabIndex = 8;
            this.btnZeroCalib.Text = "Zero calibration";
            this.btnZeroCalib.UseVisualStyleBackColor = false;
            this.btnZeroCalib.Click += new System.EventHandler(this.btnZeroCalib_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.SkyBlue;
            this.panel1.Controls.Add(this.btnApplyIntegration);
            this.panel1.Controls.Add(this.cbxIntegration);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Location = new System.Drawing.Point(8, 111);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(344, 49);
            this.panel1.TabIndex = 2;
            // 
            // btnApplyIntegration
            // 
            this.btnApplyIntegration.BackColor = System.Drawing.SystemColors.Control;
            this.btnApplyIntegration.Location = new System.Drawing.Point(252, 12);
            this.btnApplyIntegration.Name = "btnApplyIntegration";
            this.btnApplyIntegration.Size = new System.Drawing.Size(80, 24);
            this.btnApplyIntegration.TabIndex = 5;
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
            this.cbxIntegration.Location = new System.Drawing.Point(118, 12);
            this.cbxIntegration.Name = "cbxIntegration";
            this.cbxIntegration.Size = new System.Drawing.Size(112, 22);
            this.cbxIntegration.TabIndex = 4;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(16, 16);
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
            this.panel3.Size = new System.Drawing.Size(344, 97);
            this.panel3.TabIndex = 3;
            // 
            // btnApplyAIConfig
            // 
            this.btnApplyAIConfig.BackColor = System.Drawing.SystemColors.Control;
            this.btnApplyAIConfig.Location = new System.Drawing.Point(252, 9);
            this.btnApplyAIConfig.Name = "btnApplyAIConfig";
            this.btnApplyAIConfig.Size = new System.Drawing.Size(80, 24);
            this.btnApplyAIConfig.TabIndex = 3;
            this.btnApplyAIConfig.Text = "Apply";
            this.btnApplyAIConfig.UseVisualStyleBackColor = false;
            this.btnApplyAIConfig.Click += new System.EventHandler(this.btnApplyAIConfig_Click);
            // 
            // cbxAIChannel
            // 
            this.cbxAIChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxAIChannel.Location = new System.Drawing.Point(114, 13);
            this.cbxAIChannel.Name = "cbxAIChannel";
            this.cbxAIChannel.Size = new System.Drawing.Size(130, 22);
            this.cbxAIChannel.TabIndex = 1;
            this.cbxAIChannel.SelectedIndexChanged += new System.EventHandler(this.cbxAIChannel_SelectedIndexChanged);
            // 
            // cbxInputRange
            // 
            this.cbxInputRange.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxInputRange.Location = new System.Drawing.Point(114, 53);
            this.cbxInputRange.Name = "cbxInputRange";
            this.cbxInputRange.Size = new System.Drawing.Size(218, 22);
            this.cbxInputRange.TabIndex = 2;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(16, 16);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(112, 24);
            this.label3.TabIndex = 3;
            this.label3.Text = "Channel index:";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(16, 56);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(104, 24);
            this.label1.TabIndex = 4;
            this.label1.Text = "Input range:";
            // 
            // gbxConfig
            // 
            this.gbxConfig.Controls.Add(this.btnSave);
            this.gbxConfig.Controls.Add(this.btnLoad);
            this.gbxConfig.Location = new System.Drawing.Point(358, 8);
            this.gbxConfig.Name = "gbxConfig";
            this.gbxConfig.Size = new System.Drawing.Size(180, 56);
            this.gbxConfig.TabIndex = 5;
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
            // tabPageOutput
            // 
            this.tabPageOutput.Controls.Add(this.tabControlOutput);
            this.tabPageOutput.Location = new System.Drawing.Point(4, 23);
            this.tabPageOutput.Name = "tabPageOutput";
            this.tabPageOutput.Size = new System.Drawing.Size(544, 373);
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
            this.tabControlOutput.Size = new System.Drawing.Size(528, 336);
            this.tabControlOutput.TabIndex = 20;
            this.tabControlOutput.SelectedIndexChanged += new System.EventHandler(this.tabControlOutput_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.panel6);
            this.tabPage1.Controls.Add(this.panelOutput);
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
            this.tabPage1.Size = new System.Drawing.Size(520, 309);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Channel setting";
            // 
            // panel6
            // 
            this.panel6.BackColor = System.Drawing.Color.SkyBlue;
            this.panel6.Controls.Add(this.adamLightDO1);
            this.panel6.Controls.Add(this.adamLightDO0);
            this.panel6.Controls.Add(this.btnDOCh1);
            this.panel6.Controls.Add(this.btnDOCh0);
            this.panel6.Location = new System.Drawing.Point(376, 8);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(136, 128);
            this.panel6.TabIndex = 0;
            // 
            // adamLightDO1
            // 
            this.adamLightDO1.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLightDO1.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLightDO1.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLightDO1.Location = new System.Drawing.Point(88, 56);
            this.adamLightDO1.Name = "adamLightDO1";
            this.adamLightDO1.Registration = "";
            this.adamLightDO1.Size = new System.Drawing.Size(24, 24);
            this.adamLightDO1.Style = Advantech.Graph.LightStyle.Circle;
            this.adamLightDO1.TabIndex = 0;
            this.adamLightDO1.Value = false;
            // 
            // adamLightDO0
            // 
            this.adamLightDO0.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLightDO0.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLightDO0.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLightDO0.Location = new System.Drawing.Point(88, 16);
            this.adamLightDO0.Name = "adamLightDO0";
            this.adamLightDO0.Registration = "";
            this.adamLightDO0.Size = new System.Drawing.Size(24, 24);
            this.adamLightDO0.Style = Advantech.Graph.LightStyle.Circle;
            this.adamLightDO0.TabIndex = 1;
            this.adamLightDO0.Value = false;
            // 
            // btnDOCh1
            // 
            this.btnDOCh1.BackColor = System.Drawing.SystemColors.Control;
            this.btnDOCh1.Location = new System.Drawing.Point(32, 56);
            this.btnDOCh1.Name = "btnDOCh1";
            this.btnDOCh1.Size = new System.Drawing.Size(48, 24);
            this.btnDOCh1.TabIndex = 25;
            this.btnDOCh1.Text = "DO 1";
            this.btnDOCh1.UseVisualStyleBackColor = false;
            this.btnDOCh1.Click += new System.EventHandler(this.btnDOCh1_Click);
            // 
            // btnDOCh0
            // 
            this.btnDOCh0.BackColor = System.Drawing.SystemColors.Control;
            this.btnDOCh0.Location = new System.Drawing.Point(32, 16);
            this.btnDOCh0.Name = "btnDOCh0";
            this.btnDOCh0.Size = new System.Drawing.Size(48, 24);
            this.btnDOCh0.TabIndex = 24;
            this.btnDOCh0.Text = "DO 0";
            this.btnDOCh0.UseVisualStyleBackColor = false;
            this.btnDOCh0.Click += new System.EventHandler(this.btnDOCh0_Click);
            // 
            // panelOutput
            // 
            this.panelOutput.BackColor = System.Drawing.Color.SkyBlue;
            this.panelOutput.Controls.Add(this.btnSetAsStartup);
            this.panelOutput.Controls.Add(this.btnApplyOutput);
            this.panelOutput.Controls.Add(this.txtOutputValue);
            this.panelOutput.Controls.Add(this.label4);
            this.panelOutput.Controls.Add(this.lblHigh);
            this.panelOutput.Controls.Add(this.lblLow);
            this.panelOutput.Controls.Add(this.trackBar1);
            this.panelOutput.Location = new System.Drawing.Point(8, 144);
            this.panelOutput.Name = "panelOutput";
            this.panelOutput.Size = new System.Drawing.Size(360, 152);
            this.panelOutput.TabIndex = 1;
            // 
            // btnSetAsStartup
            // 
            this.btnSetAsStartup.BackColor = System.Drawing.SystemColors.Control;
            this.btnSetAsStartup.Location = new System.Drawing.Point(240, 112);
            this.btnSetAsStartup.Name = "btnSetAsStartup";
            this.btnSetAsStartup.Size = new System.Drawing.Size(112, 32);
            this.btnSetAsStartup.TabIndex = 30;
            this.btnSetAsStartup.Text = "Set as startup";
            this.btnSetAsStartup.UseVisualStyleBackColor = false;
            this.btnSetAsStartup.Click += new System.EventHandler(this.btnSetAsStartup_Click);
            // 
            // btnApplyOutput
            // 
            this.btnApplyOutput.BackColor = System.Drawing.SystemColors.Control;
            this.btnApplyOutput.Location = new System.Drawing.Point(240, 72);
            this.btnApplyOutput.Name = "btnApplyOutput";
            this.btnApplyOutput.Size = new System.Drawing.Size(112, 32);
            this.btnApplyOutput.TabIndex = 29;
            this.btnApplyOutput.Text = "Apply output";
            this.btnApplyOutput.UseVisualStyleBackColor = false;
            this.btnApplyOutput.Click += new System.EventHandler(this.btnApplyOutput_Click);
            // 
            // txtOutputValue
            // 
            this.txtOutputValue.Location = new System.Drawing.Point(120, 88);
            this.txtOutputValue.Name = "txtOutputValue";
            this.txtOutputValue.ReadOnly = true;
            this.txtOutputValue.Size = new System.Drawing.Size(112, 20);
            this.txtOutputValue.TabIndex = 2;
            this.txtOutputValue.TabStop = false;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(8, 88);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(104, 24);
            this.label4.TabIndex = 3;
            this.label4.Text = "Value to output:";
            // 
            // lblHigh
            // 
            this.lblHigh.Location = new System.Drawing.Point(296, 48);
            this.lblHigh.Name = "lblHigh";
            this.lblHigh.Size = new System.Drawing.Size(56, 24);
            this.lblHigh.TabIndex = 4;
            this.lblHigh.Text = "high";
            this.lblHigh.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblLow
            // 
            this.lblLow.Location = new System.Drawing.Point(8, 48);
            this.lblLow.Name = "lblLow";
            this.lblLow.Size = new System.Drawing.Size(56, 24);
            this.lblLow.TabIndex = 5;
            this.lblLow.Text = "low";
            this.lblLow.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // trackBar1
            // 
            this.trackBar1.LargeChange = 16;
            this.trackBar1.Location = new System.Drawing.Point(24, 16);
            this.trackBar1.Maximum = 4096;
            this.trackBar1.Name = "trackBar1";
            this.trackBar1.Size = new System.Drawing.Size(312, 45);
            this.trackBar1.TabIndex = 28;
            this.trackBar1.TickFrequency = 256;
            this.trackBar1.ValueChanged += new System.EventHandler(this.trackBar1_ValueChanged);
            // 
            // panel5
            // 
            this.panel5.BackColor = System.Drawing.Color.SkyBlue;
            this.panel5.Controls.Add(this.btnTrimZero);
            this.panel5.Controls.Add(this.btnTrimSpan);
            this.panel5.Enabled = false;
            this.panel5.Location = new System.Drawing.Point(376, 144);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(136, 152);
            this.panel5.TabIndex = 2;
            // 
            // btnTrimZero
            // 
            this.btnTrimZero.BackColor = System.Drawing.SystemColors.Control;
            this.btnTrimZero.Location = new System.Drawing.Point(8, 8);
            this.btnTrimZero.Name = "btnTrimZero";
            this.btnTrimZero.Size = new System.Drawing.Size(120, 32);
            this.btnTrimZero.TabIndex = 26;
            this.btnTrimZero.Text = "Trim for 4 mA";
            this.btnTrimZero.UseVisualStyleBackColor = false;
            this.btnTrimZero.Click += new System.EventHandler(this.btnTrimZero_Click);
            // 
            // btnTrimSpan
            // 
            this.btnTrimSpan.BackColor = System.Drawing.SystemColors.Control;
            this.btnTrimSpan.Location = new System.Drawing.Point(8, 48);
            this.btnTrimSpan.Name = "btnTrimSpan";
            this.btnTrimSpan.Size = new System.Drawing.Size(120, 32);
            this.btnTrimSpan.TabIndex = 27;
            this.btnTrimSpan.Text = "Trim for 20 mA";
            this.btnTrimSpan.UseVisualStyleBackColor = false;
            this.btnTrimSpan.Click += new System.EventHandler(this.btnTrimSpan_Click);
            // 
            // btnApplyAOConfig
            // 
            this.btnApplyAOConfig.Location = new System.Drawing.Point(256, 48);
            this.btnApplyAOConfig.Name = "btnApplyAOConfig";
            this.btnApplyAOConfig.Size = new System.Drawing.Size(112, 24);
            this.btnApplyAOConfig.TabIndex = 23;
            this.btnApplyAOConfig.Text = "Apply";
            this.btnApplyAOConfig.Click += new System.EventHandler(this.btnApplyAOConfig_Click);
            // 
            // cbxOutputRange
            // 
            this.cbxOutputRange.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxOutputRange.Location = new System.Drawing.Point(128, 48);
            this.cbxOutputRange.Name = "cbxOutputRange";
            this.cbxOutputRange.Size = new System.Drawing.Size(112, 22);
            this.cbxOutputRange.TabIndex = 22;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(16, 48);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(104, 24);
            this.label5.TabIndex = 5;
            this.label5.Text = "Output range:";
            // 
            // cbxAOChannel
            // 
            this.cbxAOChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxAOChannel.Location = new System.Drawing.Point(128, 16);
            this.cbxAOChannel.Name = "cbxAOChannel";
            this.cbxAOChannel.Size = new System.Drawing.Size(112, 22);
            this.cbxAOChannel.TabIndex = 21;
            this.cbxAOChannel.SelectedIndexChanged += new System.EventHandler(this.cbxAOChannel_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(16, 16);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(104, 24);
            this.label6.TabIndex = 7;
            this.label6.Text = "Channel index:";
            // 
            // txtStartupValue
            // 
            this.txtStartupValue.Location = new System.Drawing.Point(128, 112);
            this.txtStartupValue.Name = "txtStartupValue";
            this.txtStartupValue.ReadOnly = true;
            this.txtStartupValue.Size = new System.Drawing.Size(112, 20);
            this.txtStartupValue.TabIndex = 8;
            this.txtStartupValue.TabStop = false;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(16, 112);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(104, 24);
            this.label8.TabIndex = 9;
            this.label8.Text = "Startup value:";
            // 
            // txtCurrentValue
            // 
            this.txtCurrentValue.Location = new System.Drawing.Point(128, 80);
            this.txtCurrentValue.Name = "txtCurrentValue";
            this.txtCurrentValue.ReadOnly = true;
            this.txtCurrentValue.Size = new System.Drawing.Size(112, 20);
            this.txtCurrentValue.TabIndex = 10;
            this.txtCurrentValue.TabStop = false;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(16, 80);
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
            this.tabPage2.Size = new System.Drawing.Size(520, 310);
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
            this.listViewModbusAO.Location = new System.Drawing.Point(8, 16);
            this.listViewModbusAO.Name = "listViewModbusAO";
            this.listViewModbusAO.Size = new System.Drawing.Size(504, 176);
            this.listViewModbusAO.TabIndex = 0;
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
            // tabPagePID
            // 
            this.tabPagePID.Controls.Add(this.adamTrend1);
            this.tabPagePID.Controls.Add(this.panel10);
            this.tabPagePID.Controls.Add(this.label16);
            this.tabPagePID.Controls.Add(this.panel9);
            this.tabPagePID.Controls.Add(this.label15);
            this.tabPagePID.Controls.Add(this.panel8);
            this.tabPagePID.Controls.Add(this.label14);
            this.tabPagePID.Controls.Add(this.btnTuning);
            this.tabPagePID.Controls.Add(this.btnSetting);
            this.tabPagePID.Controls.Add(this.panel7);
            this.tabPagePID.Controls.Add(this.panel4);
            this.tabPagePID.Controls.Add(this.txtGraphLow);
            this.tabPagePID.Controls.Add(this.txtGraphHigh);
            this.tabPagePID.Controls.Add(this.txtPVSource);
            this.tabPagePID.Controls.Add(this.cbxControl);
            this.tabPagePID.Controls.Add(this.cbxLoop);
            this.tabPagePID.Controls.Add(this.label11);
            this.tabPagePID.Controls.Add(this.label10);
            this.tabPagePID.Controls.Add(this.label9);
            this.tabPagePID.Location = new System.Drawing.Point(4, 23);
            this.tabPagePID.Name = "tabPagePID";
            this.tabPagePID.Size = new System.Drawing.Size(544, 373);
            this.tabPagePID.TabIndex = 2;
            this.tabPagePID.Text = "PID";
            this.tabPagePID.Visible = false;
            // 
            // adamTrend1
            // 
            this.adamTrend1.DrawType = Advantech.Graph.DrawType.Total;
            this.adamTrend1.GridBackColor = System.Drawing.Color.Black;
            this.adamTrend1.GridColor = System.Drawing.Color.DarkGreen;
            this.adamTrend1.HorLabOrientation = Advantech.Graph.enumHorLabOrientation.hloHorizontal;
            this.adamTrend1.HorLabType = Advantech.Graph.enumHorLabType.hltValue;
            this.adamTrend1.Location = new System.Drawing.Point(80, 184);
            this.adamTrend1.MaximumY = 100F;
            this.adamTrend1.MinimumY = 0F;
            this.adamTrend1.Name = "adamTrend1";
            this.adamTrend1.Pen0Color = System.Drawing.Color.Blue;
            this.adamTrend1.Pen1Color = System.Drawing.Color.Yellow;
            this.adamTrend1.Pen2Color = System.Drawing.Color.Red;
            this.adamTrend1.Pen3Color = System.Drawing.Color.Green;
            this.adamTrend1.Pen4Color = System.Drawing.Color.Blue;
            this.adamTrend1.Pen5Color = System.Drawing.Color.Plum;
            this.adamTrend1.Pen6Color = System.Drawing.Color.Gray;
            this.adamTrend1.Pen7Color = System.Drawing.Color.White;
            this.adamTrend1.Registration = "E3W39BFSFOFSCGF4";
            this.adamTrend1.Size = new System.Drawing.Size(456, 160);
            this.adamTrend1.TabIndex = 0;
            this.adamTrend1.Text = "adamTrend1";
            this.adamTrend1.VerLabOrientation = Advantech.Graph.enumVerLabOrientation.vloVertical;
            this.adamTrend1.VerLabUnit = "";
            // 
            // panel10
            // 
            this.panel10.BackColor = System.Drawing.Color.Red;
            this.panel10.Location = new System.Drawing.Point(432, 352);
            this.panel10.Name = "panel10";
            this.panel10.Size = new System.Drawing.Size(48, 16);
            this.panel10.TabIndex = 1;
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(392, 352);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(32, 16);
            this.label16.TabIndex = 2;
            this.label16.Text = "MV";
            // 
            // panel9
            // 
            this.panel9.BackColor = System.Drawing.Color.Yellow;
            this.panel9.Location = new System.Drawing.Point(280, 352);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(48, 16);
            this.panel9.TabIndex = 3;
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(240, 352);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(32, 16);
            this.label15.TabIndex = 4;
            this.label15.Text = "PV";
            // 
            // panel8
            // 
            this.panel8.BackColor = System.Drawing.Color.Blue;
            this.panel8.Location = new System.Drawing.Point(128, 352);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(48, 16);
            this.panel8.TabIndex = 5;
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(88, 352);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(32, 16);
            this.label14.TabIndex = 6;
            this.label14.Text = "SV";
            // 
            // btnTuning
            // 
            this.btnTuning.Location = new System.Drawing.Point(464, 8);
            this.btnTuning.Name = "btnTuning";
            this.btnTuning.Size = new System.Drawing.Size(72, 32);
            this.btnTuning.TabIndex = 42;
            this.btnTuning.Text = "Tuning";
            this.btnTuning.Click += new System.EventHandler(this.btnTuning_Click);
            // 
            // btnSetting
            // 
            this.btnSetting.Location = new System.Drawing.Point(384, 8);
            this.btnSetting.Name = "btnSetting";
            this.btnSetting.Size = new System.Drawing.Size(72, 32);
            this.btnSetting.TabIndex = 41;
            this.btnSetting.Text = "Setting";
            this.btnSetting.Click += new System.EventHandler(this.btnSetting_Click);
            // 
            // panel7
            // 
            this.panel7.BackColor = System.Drawing.Color.SkyBlue;
            this.panel7.Controls.Add(this.adamLightMV);
            this.panel7.Controls.Add(this.adamLightPV);
            this.panel7.Controls.Add(this.txtMVAlarm);
            this.panel7.Controls.Add(this.txtPVAlarm);
            this.panel7.Controls.Add(this.label13);
            this.panel7.Controls.Add(this.label12);
            this.panel7.Location = new System.Drawing.Point(384, 48);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(152, 120);
            this.panel7.TabIndex = 9;
            // 
            // adamLightMV
            // 
            this.adamLightMV.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLightMV.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLightMV.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLightMV.Location = new System.Drawing.Point(8, 88);
            this.adamLightMV.Name = "adamLightMV";
            this.adamLightMV.Registration = "";
            this.adamLightMV.Size = new System.Drawing.Size(24, 24);
            this.adamLightMV.Style = Advantech.Graph.LightStyle.Circle;
            this.adamLightMV.TabIndex = 0;
            this.adamLightMV.Value = false;
            // 
            // adamLightPV
            // 
            this.adamLightPV.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLightPV.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLightPV.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLightPV.Location = new System.Drawing.Point(8, 32);
            this.adamLightPV.Name = "adamLightPV";
            this.adamLightPV.Registration = "";
            this.adamLightPV.Size = new System.Drawing.Size(24, 24);
            this.adamLightPV.Style = Advantech.Graph.LightStyle.Circle;
            this.adamLightPV.TabIndex = 1;
            this.adamLightPV.Value = false;
            // 
            // txtMVAlarm
            // 
            this.txtMVAlarm.Location = new System.Drawing.Point(40, 88);
            this.txtMVAlarm.Name = "txtMVAlarm";
            this.txtMVAlarm.ReadOnly = true;
            this.txtMVAlarm.Size = new System.Drawing.Size(104, 20);
            this.txtMVAlarm.TabIndex = 2;
            this.txtMVAlarm.TabStop = false;
            // 
            // txtPVAlarm
            // 
            this.txtPVAlarm.Location = new System.Drawing.Point(40, 32);
            this.txtPVAlarm.Name = "txtPVAlarm";
            this.txtPVAlarm.ReadOnly = true;
            this.txtPVAlarm.Size = new System.Drawing.Size(104, 20);
            this.txtPVAlarm.TabIndex = 3;
            this.txtPVAlarm.TabStop = false;
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(8, 64);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(136, 24);
            this.label13.TabIndex = 4;
            this.label13.Text = "MV alarm:";
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(8, 8);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(136, 24);
            this.label12.TabIndex = 5;
            this.label12.Text = "PV alarm:";
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.SkyBlue;
            this.panel4.Controls.Add(this.label20);
            this.panel4.Controls.Add(this.lblSVHigh);
            this.panel4.Controls.Add(this.lblSVLow);
            this.panel4.Controls.Add(this.txtMV);
            this.panel4.Controls.Add(this.progressBarMV);
            this.panel4.Controls.Add(this.txtPV);
            this.panel4.Controls.Add(this.progressBarPV);
            this.panel4.Controls.Add(this.trackBarSV);
            this.panel4.Controls.Add(this.txtSV);
            this.panel4.Controls.Add(this.label19);
            this.panel4.Controls.Add(this.label18);
            this.panel4.Controls.Add(this.label17);
            this.panel4.Location = new System.Drawing.Point(120, 8);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(256, 160);
            this.panel4.TabIndex = 10;
            // 
            // label20
            // 
            this.label20.Location = new System.Drawing.Point(232, 120);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(16, 24);
            this.label20.TabIndex = 0;
            this.label20.Text = "%";
            // 
            // lblSVHigh
            // 
            this.lblSVHigh.ForeColor = System.Drawing.Color.Blue;
            this.lblSVHigh.Location = new System.Drawing.Point(144, 48);
            this.lblSVHigh.Name = "lblSVHigh";
            this.lblSVHigh.Size = new System.Drawing.Size(48, 24);
            this.lblSVHigh.TabIndex = 1;
            this.lblSVHigh.Text = "100";
            this.lblSVHigh.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblSVLow
            // 
            this.lblSVLow.ForeColor = System.Drawing.Color.Blue;
            this.lblSVLow.Location = new System.Drawing.Point(36, 48);
            this.lblSVLow.Name = "lblSVLow";
            this.lblSVLow.Size = new System.Drawing.Size(48, 24);
            this.lblSVLow.TabIndex = 2;
            this.lblSVLow.Text = "0";
            this.lblSVLow.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // txtMV
            // 
            this.txtMV.Location = new System.Drawing.Point(176, 120);
            this.txtMV.Name = "txtMV";
            this.txtMV.Size = new System.Drawing.Size(56, 20);
            this.txtMV.TabIndex = 40;
            this.txtMV.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtMV_KeyPress);
            this.txtMV.Leave += new System.EventHandler(this.txtStatic_LostFocus);
            // 
            // progressBarMV
            // 
            this.progressBarMV.Location = new System.Drawing.Point(56, 120);
            this.progressBarMV.Name = "progressBarMV";
            this.progressBarMV.Size = new System.Drawing.Size(112, 24);
            this.progressBarMV.TabIndex = 39;
            // 
            // txtPV
            // 
            this.txtPV.Location = new System.Drawing.Point(176, 72);
            this.txtPV.Name = "txtPV";
            this.txtPV.ReadOnly = true;
            this.txtPV.Size = new System.Drawing.Size(56, 20);
            this.txtPV.TabIndex = 5;
            this.txtPV.TabStop = false;
            // 
            // progressBarPV
            // 
            this.progressBarPV.Location = new System.Drawing.Point(56, 72);
            this.progressBarPV.Name = "progressBarPV";
            this.progressBarPV.Size = new System.Drawing.Size(112, 24);
            this.progressBarPV.TabIndex = 38;
            // 
            // trackBarSV
            // 
            this.trackBarSV.LargeChange = 2;
            this.trackBarSV.Location = new System.Drawing.Point(48, 16);
            this.trackBarSV.Maximum = 20;
            this.trackBarSV.Name = "trackBarSV";
            this.trackBarSV.Size = new System.Drawing.Size(128, 45);
            this.trackBarSV.TabIndex = 36;
            this.trackBarSV.ValueChanged += new System.EventHandler(this.trackBarSV_ValueChanged);
            // 
            // txtSV
            // 
            this.txtSV.Location = new System.Drawing.Point(176, 16);
            this.txtSV.Name = "txtSV";
            this.txtSV.Size = new System.Drawing.Size(56, 20);
            this.txtSV.TabIndex = 37;
            this.txtSV.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSV_KeyPress);
            this.txtSV.Leave += new System.EventHandler(this.txtStatic_LostFocus);
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(8, 120);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(32, 16);
            this.label19.TabIndex = 9;
            this.label19.Text = "MV";
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point(8, 72);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(32, 16);
            this.label18.TabIndex = 10;
            this.label18.Text = "PV";
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(8, 16);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(32, 16);
            this.label17.TabIndex = 11;
            this.label17.Text = "SV";
            // 
            // txtGraphLow
            // 
            this.txtGraphLow.Location = new System.Drawing.Point(8, 320);
            this.txtGraphLow.Name = "txtGraphLow";
            this.txtGraphLow.Size = new System.Drawing.Size(64, 20);
            this.txtGraphLow.TabIndex = 35;
            this.txtGraphLow.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtGraphLow_KeyPress);
            this.txtGraphLow.Leave += new System.EventHandler(this.txtStatic_LostFocus);
            // 
            // txtGraphHigh
            // 
            this.txtGraphHigh.Location = new System.Drawing.Point(8, 184);
            this.txtGraphHigh.Name = "txtGraphHigh";
            this.txtGraphHigh.Size = new System.Drawing.Size(64, 20);
            this.txtGraphHigh.TabIndex = 34;
            this.txtGraphHigh.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtGraphHigh_KeyPress);
            this.txtGraphHigh.Leave += new System.EventHandler(this.txtStatic_LostFocus);
            // 
            // txtPVSource
            // 
            this.txtPVSource.Location = new System.Drawing.Point(8, 144);
            this.txtPVSource.Name = "txtPVSource";
            this.txtPVSource.ReadOnly = true;
            this.txtPVSource.Size = new System.Drawing.Size(104, 20);
            this.txtPVSource.TabIndex = 33;
            // 
            // cbxControl
            // 
            this.cbxControl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxControl.Items.AddRange(new object[] {
            "Free",
            "Auto",
            "Manual"});
            this.cbxControl.Location = new System.Drawing.Point(8, 88);
            this.cbxControl.Name = "cbxControl";
            this.cbxControl.Size = new System.Drawing.Size(104, 22);
            this.cbxControl.TabIndex = 32;
            this.cbxControl.SelectedIndexChanged += new System.EventHandler(this.cbxControl_SelectedIndexChanged);
            // 
            // cbxLoop
            // 
            this.cbxLoop.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxLoop.Items.AddRange(new object[] {
            "0",
            "1"});
            this.cbxLoop.Location = new System.Drawing.Point(8, 32);
            this.cbxLoop.Name = "cbxLoop";
            this.cbxLoop.Size = new System.Drawing.Size(104, 22);
            this.cbxLoop.TabIndex = 31;
            this.cbxLoop.SelectedIndexChanged += new System.EventHandler(this.cbxLoop_SelectedIndexChanged);
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(8, 120);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(104, 24);
            this.label11.TabIndex = 16;
            this.label11.Text = "PV source:";
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(8, 64);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(104, 24);
            this.label10.TabIndex = 17;
            this.label10.Text = "Control mode:";
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(8, 8);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(104, 24);
            this.label9.TabIndex = 18;
            this.label9.Text = "Loop:";
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(8, 8);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(184, 24);
            this.lblTitle.TabIndex = 3;
            this.lblTitle.Text = "ADAM-6022 (MODBUS)";
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // FormAdam6022
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(576, 440);
            this.Controls.Add(this.tabControlMain);
            this.Controls.Add(this.lblTitle);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormAdam6022";
            this.Text = "FormAdam6022";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormAdam6022_Closing);
            this.Load += new System.EventHandler(this.FormAdam6022_Load);
            this.tabControlMain.ResumeLayout(false);
            this.tabPageInput.ResumeLayout(false);
            this.tabControlInput.ResumeLayout(false);
            this.tabPageChannel.ResumeLayout(false);
            this.tabPageChannel.PerformLayout();
            this.panelDO.ResumeLayout(false);
            this.tabPageModbus.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.gbxConfig.ResumeLayout(false);
            this.tabPageOutput.ResumeLayout(false);
            this.tabControlOutput.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.panel6.ResumeLayout(false);
            this.panelOutput.ResumeLayout(false);
            this.panelOutput.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
            this.panel5.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPagePID.ResumeLayout(false);
            this.tabPagePID.PerformLayout();
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarSV)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Performs the first full read of the module for the live form. Ranges are cached before
        /// any value is scaled, and the PID label arrays are created before RefreshPIDStatic reads
        /// them.
        /// </summary>
        private void FormAdam6022_Load(object sender, System.EventArgs e)
        {
            // Passing through -1 makes the later assignment of 0 a real change.
            // cbxAIChannel_SelectedIndexChanged then runs and loads channel 0 into the combo box.
            // Channels 5..1 are only cached here.
            cbxAIChannel.SelectedIndex = -1;

            RefreshAiChannelRange(5, false);
            RefreshAiChannelRange(4, false);
            RefreshAiChannelRange(3, false);
            RefreshAiChannelRange(2, false);
            RefreshAiChannelRange(1, false);
            cbxAIChannel.SelectedIndex = 0;

            // The same pattern applies to outputs. Channel 1 is cached, and the change to 0 runs
            // cbxAOChannel_SelectedIndexChanged, which loads channel 0's range, value, startup and
            // output value.
            cbxAOChannel.SelectedIndex = -1;
            RefreshAoChannelRange(1, false);
            cbxAOChannel.SelectedIndex = 0;

            // The mask must be in m_bChEnabled before RefreshAiChannelValue below runs. Otherwise
            // every channel box is skipped as disabled.
            RefreshIntegration();
            RefreshAiChannelEnabled();

            // The loop must be set before RefreshPIDStatic, which moves cbxLoop to match it.
            m_loopBase = PID_Loop.Loop0;
            // Both loop buffers are read up front so the label arrays hold values for either loop
            // before one is chosen.
            m_pv1LblHigh = new float[2];
            m_pv1LblLow = new float[2];
            m_pv2LblHigh = new float[2];
            m_pv2LblLow = new float[2];
            // If either read fails, the four arrays stay all zero. RefreshPIDStatic is then
            // skipped, and RefreshPIDValue returns false on its equal-label check until the labels
            // change.
            if(adamModbus.Pid().ModbusRefreshBuffer(PID_Loop.Loop0) && 
                adamModbus.Pid().ModbusRefreshBuffer(PID_Loop.Loop1))
            {

                // The label arrays are indexed by loop: [0] holds Loop0 and [1] holds Loop1.
                m_pv1LblHigh[0] = adamModbus.Pid().GetBufferFloat(PID_Loop.Loop0, PID_Addr.PV1_HighLabel);
                m_pv1LblHigh[1] = adamModbus.Pid().GetBufferFloat(PID_Loop.Loop1, PID_Addr.PV1_HighLabel);
                m_pv1LblLow[0]  = adamModbus.Pid().GetBufferFloat(PID_Loop.Loop0, PID_Addr.PV1_LowLabel);
                m_pv1LblLow[1]  = adamModbus.Pid().GetBufferFloat(PID_Loop.Loop1, PID_Addr.PV1_LowLabel);

                m_pv2LblHigh[0] = adamModbus.Pid().GetBufferFloat(PID_Loop.Loop0, PID_Addr.PV2_HighLabel);
                m_pv2LblHigh[1] = adamModbus.Pid().GetBufferFloat(PID_Loop.Loop1, PID_Addr.PV2_HighLabel);
                m_pv2LblLow[0]  = adamModbus.Pid().GetBufferFloat(PID_Loop.Loop0, PID_Addr.PV2_LowLabel);
                m_pv2LblLow[1]  = adamModbus.Pid().GetBufferFloat(PID_Loop.Loop1, PID_Addr.PV2_LowLabel);

                // Fills the loop, mode, source, SV and label controls for Loop0 from the buffer
                // just read.
                RefreshPIDStatic();
            }

            // The counters start at zero, and the interval comes from the caller's timeout array
            // before the first tick.
            m_iFailCount = 0;
            m_iScanCount = 0;
            timer1.Interval = m_iTimeout[3];
            // A single read fills the channel boxes before the first tick. Its result is not
            // checked.
            RefreshAiChannelValue();

            // Startup values are cached for every AO channel. Channel 0's text was already set by
            // the AO combo handler.
            for (int i = 0; i < m_iAoTotal; i++)
			{
				RefreshStartup (i, false);
			}
            // The calibration panels stay disabled unless ClassBasicFcn.GetEnableCalibrationKey
            // returns true.
            EnableCalibration(ClassBasicFcn.GetEnableCalibrationKey());
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            // Polling starts only after all initial reads have completed.
            timer1.Enabled = true;
        }

        /// <summary>
        /// Stops polling so no tick runs against a closing form.
        /// </summary>
        private void FormAdam6022_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            timer1.Enabled = false;
        }

        /// <summary>
        /// Reloads the settings of the page just shown, then restarts polling.
        /// </summary>
        private void tabControlMain_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Polling is stopped while the page's data is reloaded. Re-enabling it at the end also
            // resumes polling that timer1_Tick suspended after repeated failures.
            timer1.Enabled = false;

            int iChannel;
            if(tabControlMain.SelectedIndex == 0)
			{
                // The current combo selection picks which channel's range is read again and shown.
                iChannel = cbxAIChannel.SelectedIndex;
                RefreshAiChannelRange(iChannel, true);
                RefreshIntegration();
                if(tabControlInput.SelectedIndex == 0)
                {
                    RefreshAiChannelEnabled();
                }
            }
            else
            {            
                // The else covers the PID tab as well as the Output tab. Choosing PID therefore
                // also reloads the selected AO channel when output sub-tab 0 is current.
                if(tabControlOutput.SelectedIndex == 0)
                {
                    // The range comes first because the value, startup and output reads scale with
                    // the cached range.
                    iChannel = cbxAOChannel.SelectedIndex;
                    RefreshAoChannelRange(iChannel, true);
                    RefreshAoChannelValue(iChannel);
                    RefreshStartup (iChannel, true);
                    RefreshOutputValue(iChannel);
                }
            }
            // A tab switch starts a fresh failure count, so failures on the previous page do not
            // count toward the suspend limit.
            m_iFailCount = 0;

            timer1.Enabled = true;
        }

        /// <summary>
        /// Shows the range of the newly chosen AI channel. Polling is off while the read runs, so
        /// no tick interleaves with it.
        /// </summary>
        private void cbxAIChannel_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            timer1.Enabled = false;

            // With refresh set, cbxInputRange is switched to the selected channel's range.
            RefreshAiChannelRange(cbxAIChannel.SelectedIndex, true);     

            timer1.Enabled = true;
        }

        private void cbxAOChannel_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The index is taken before polling stops. All four reads use it, and the range comes
            // first so the scaling reads see the new channel's code.
            int iChannel = cbxAOChannel.SelectedIndex;
            timer1.Enabled = false;

            RefreshAoChannelRange(iChannel, true);
            RefreshAoChannelValue(iChannel);
            RefreshStartup (iChannel, true);
            RefreshOutputValue(iChannel);

            timer1.Enabled = true;
        }

        /// <summary>
        /// Returning to the channel page reloads the mask, so the check boxes and cleared boxes
        /// match the module.
        /// </summary>
        private void tabControlInput_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            timer1.Enabled = false;
  
            if(tabControlInput.SelectedIndex == 0)
            {
                RefreshAiChannelEnabled();
            }
            m_iFailCount = 0;

            timer1.Enabled = true;
        }

        /// <summary>
        /// Only the channel-setting sub-page reloads here. The register list is filled by the next
        /// tick.
        /// </summary>
        private void tabControlOutput_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            int iChannel = cbxAOChannel.SelectedIndex;
            timer1.Enabled = false;
            
            if(tabControlOutput.SelectedIndex == 0)
            {
                RefreshAoChannelRange(iChannel, true);
                RefreshAoChannelValue(iChannel);
                RefreshStartup(iChannel, true);
                RefreshOutputValue(iChannel);
            }
            m_iFailCount = 0;

            timer1.Enabled = true;
        }

        /// <summary>
        /// Caches one channel's input range code; with i_bRefresh set it also selects that range in
        /// cbxInputRange. On failure the cache keeps its old code.
        /// </summary>
        private void RefreshAiChannelRange(int i_iChannel, bool i_bRefresh)
        {
            // The read goes over UDP. The code is cached only on success; a failure appends a note
            // to status item 2, and the combo keeps its selection.
            if(adamUDP.AnalogInput().GetInputRange(i_iChannel, out byte byRange))
            {
                m_byAiRange[i_iChannel] = byRange;
                if(i_bRefresh)
                {
                    // The module's code is mapped back to its position in the range table, which
                    // is the combo's item order.
                    cbxInputRange.SelectedIndex = 
                        AnalogInput.GetRangeIndex(m_Adam6000Type, byRange);
                }
            }
            else
            {
				m_statusBarMain.Items[2].Text += "GetInputRange() failed;";
			}   
        }

        /// <summary>
        /// Caches the output range code that the scaling in RefreshStartup, RefreshAoChannelValue
        /// and RefreshOutputValue relies on. The handlers therefore read the range first.
        /// </summary>
        private void RefreshAoChannelRange(int i_iChannel, bool i_bRefresh)
        {
            // Same pattern as the input range: on failure both the cache and cbxOutputRange keep
            // their previous state.
            if(adamUDP.AnalogOutput().GetConfiguration(i_iChannel, out byte byRange))
            {
                m_byAoRange[i_iChannel] = byRange;
                if(i_bRefresh)
                {
                    cbxOutputRange.SelectedIndex = AnalogOutput.GetRangeIndex(m_Adam6000Type, byRange);
                }
            }
            else
            {
				m_statusBarMain.Items[2].Text += "GetConfiguration() failed;";
			}    
        }

        /// <summary>
        /// Uses the GVAdam6000 type, the same one used when applying and saving, so the integration
        /// codes round-trip.
        /// </summary>
        private void RefreshIntegration()
        {
            if(adamUDP.AnalogInput().GetIntegration(out byte byIntegration))
            {
                // GetIntegrationIndex maps the module's code to the 50Hz/60Hz item index.
                cbxIntegration.SelectedIndex = AnalogInput.GetIntegrationIndex(AdamType.GVAdam6000, byIntegration);
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GetIntegration() failed;";
            }  
        }

        /// <summary>
        /// The startup value is cached raw in m_iStartup, which is what SaveConfig writes. The text
        /// is scaled with the channel's cached output range.
        /// </summary>
        private void RefreshStartup(int i_iChannel, bool i_bRefresh)
        {
            float fTemp;
            string typeFormat;
            // The startup value is a raw count. It is cached even when no text is shown.
            if(adamUDP.AnalogOutput().GetStartupValue(i_iChannel, out int iStartup))
            {
                m_iStartup[i_iChannel] = iStartup;
                if(i_bRefresh)
                {
                    // Scaling uses m_byAoRange, so the channel's range must be cached first, or
                    // the text reflects an older range.
                    fTemp = AnalogOutput.GetScaledValue(m_Adam6000Type, 
                        m_byAoRange[i_iChannel], iStartup);
                    typeFormat = AnalogOutput.GetFloatFormat(m_Adam6000Type, m_byAoRange[i_iChannel]);
                    txtStartupValue.Text = fTemp.ToString(typeFormat) +  " " + 
                        AnalogOutput.GetUnitName(m_Adam6000Type, m_byAoRange[i_iChannel]);
                }
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GetStartupValue() failed;";
            }  
        }

        /// <summary>
        /// Sets trackBar1 and the trim button captions from the module's current output register.
        /// Example: 4..20 mA reading 12 mA gives (12 - 4) * 4096 / 16 = 2048. Any range other than
        /// the two mA ranges is shown as 0..10 V.
        /// </summary>
        private void RefreshOutputValue(int i_iChannel)
        {
            // Register 11 + channel holds the current AO count. For example, channel 1 reads
            // register 12.
            int startAddress = 11 + i_iChannel;
            // SelectedIndex is -1 while the AO combo is being reset. The check skips the read in
            // that case, and the else branch notes a failure.
            if(i_iChannel >= 0 &&
                adamModbus.Modbus().ReadInputRegs(startAddress, 1, out int[] piData))
            {
                float currentValue = AnalogOutput.GetScaledValue(
                    m_Adam6000Type, m_byAoRange[i_iChannel], piData[0]);
                string typeFormat = AnalogOutput.GetFloatFormat(
                    m_Adam6000Type, m_byAoRange[i_iChannel]);
                // The cached code is cast to the model's range enum to choose the labels and the
                // trackbar scaling.
                Adam6022_OutputRange range = (Adam6022_OutputRange)m_byAoRange[i_iChannel];
                btnTrimZero.Text = "Trim for " + AnalogOutput.GetZeroCalibrationName(
                    m_Adam6000Type, m_byAoRange[i_iChannel]);
                btnTrimSpan.Text = "Trim for " + AnalogOutput.GetSpanCalibrationName(
                    m_Adam6000Type, m_byAoRange[i_iChannel]);
                if (range == Adam6022_OutputRange.AO_020mA)
                {
                    lblLow.Text = "0 mA";
                    lblHigh.Text = "20 mA";
                    // Example: 0..20 mA reading 10 mA gives 10 * 4096 / 20 = 2048.
                    trackBar1.Value = System.Convert.ToInt32(currentValue * trackBar1.Maximum / 20);
                }
                else if (range == Adam6022_OutputRange.AO_420mA)
                {
                    lblLow.Text = "4 mA";
                    lblHigh.Text = "20 mA";
                    trackBar1.Value = System.Convert.ToInt32((currentValue - 4) * trackBar1.Maximum / 16);
                }
                else
                {
                    lblLow.Text = "0 V";
                    lblHigh.Text = "10 V";
                    // Example: a reading of 2.5 V gives 2.5 * 4096 / 10 = 1024.
                    trackBar1.Value = System.Convert.ToInt32(currentValue * trackBar1.Maximum / 10);
                }
                // The format comes from the range, so the number of digits shown follows the
                // library's choice for that range.
                txtOutputValue.Text = currentValue.ToString(typeFormat);
            }
            else
            {
				m_statusBarMain.Items[2].Text += "ReadInputRegs() failed;";
			}   
        }

        /// <summary>
        /// Assumes at least six AI channels, one per check box. Disabled channels have their value
        /// box cleared, and RefreshSingleAiChannel leaves those boxes untouched afterwards.
        /// </summary>
        private void RefreshAiChannelEnabled()
        {
            // The count tells the call how many flags to return. The returned array must hold at
            // least m_iAiTotal entries for the copy below.
            if(adamUDP.AnalogInput().GetChannelEnabled(m_iAiTotal, out bool[] bChEnabled))
            {
                Array.Copy(bChEnabled, 0, m_bChEnabled, 0, m_iAiTotal);
				// The check boxes follow the module's mask, replacing any clicks the user has not
				// applied.
				chkboxCh0.Checked = m_bChEnabled[0];
				chkboxCh1.Checked = m_bChEnabled[1];
				chkboxCh2.Checked = m_bChEnabled[2];
				chkboxCh3.Checked = m_bChEnabled[3];
				chkboxCh4.Checked = m_bChEnabled[4];
				chkboxCh5.Checked = m_bChEnabled[5];
                if(!m_bChEnabled[0])
                    txtCh0.Text = "";
                if(!m_bChEnabled[1])
                    txtCh1.Text = "";
                if(!m_bChEnabled[2])
                    txtCh2.Text = "";
                if(!m_bChEnabled[3])
                    txtCh3.Text = "";
                if(!m_bChEnabled[4])
                    txtCh4.Text = "";
                if(!m_bChEnabled[5])
                    txtCh5.Text = "";
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GetChannelEnabled() failed;";
            }
        }

        /// <summary>
        /// Reads the DI states from coils starting at 1. Only changed states are written to the
        /// lights. m_bDiLight starts all false, matching the lights' designer value, so the first
        /// read only switches on lights whose input is on. Only channels 0 and 1 have lights.
        /// </summary>
        private bool RefreshDiLight()
        {
            // DI states come from coils 1 onward, one per DI channel.
            int startAddress = 1;
            bool[] pbResponse;
            if(adamModbus.Modbus().ReadCoilStatus(startAddress, m_iDiTotal, out pbResponse))
            {
                for(int i=0; i<m_iDiTotal; i++)
                {
                    // The previous cached state is compared with the new one, so an unchanged
                    // light is not repainted.
                    bool iLast = m_bDiLight[i];
                    m_bDiLight[i] = pbResponse[i];
                    if(iLast != m_bDiLight[i])
                    {   
                        if(i == 0)
                        {
                            adamLightDI0.Value = m_bDiLight[0];
                        }
                        else if(i == 1)
                        {
                            adamLightDI1.Value = m_bDiLight[1];
                        }
                    }
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// DO states come from coils starting at 17, the same base that btnCh_Click writes to.
        /// </summary>
        private bool RefreshDoLight()
        {
            int startAddress = 17;
            bool[] pbResponse;
            if(adamModbus.Modbus().ReadCoilStatus(startAddress, m_iDoTotal, out pbResponse))
            {
                for(int i=0; i<m_iDoTotal; i++)
                {
                    bool iLast = m_bDoLight[i];
                    m_bDoLight[i] = pbResponse[i];
                    if(iLast != m_bDoLight[i])
                    {   
                        if(i == 0)
                        {
                            adamLightDO0.Value = m_bDoLight[0];
                        }
                        else if(i == 1)
                        {
                            adamLightDO1.Value = m_bDoLight[1];
                        }
                    }
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Disabled channels are skipped. Status AI_RANGE shows the value with its unit; the other
        /// statuses show a fixed text.
        /// </summary>
        private void RefreshSingleAiChannel(int i_iIndex, ref TextBox txtCh, float fValue, int i_iStatus)
		{
			if(m_bChEnabled[i_iIndex])
            {
				// The status word comes from the status registers read together with the values.
				// AI_RANGE marks a value that is shown with its unit.
				if(i_iStatus == (int)AI_ChStatus.AI_RANGE)
				{
					string typeFormat = AnalogInput.GetFloatFormat(
                        m_Adam6000Type, m_byAiRange[i_iIndex]);
					txtCh.Text = fValue.ToString(typeFormat) + " " + 
						AnalogInput.GetUnitName(m_Adam6000Type, m_byAiRange[i_iIndex]);
				}
				else if(i_iStatus == (int)AI_ChStatus.AI_OVER_H)
				{					
					txtCh.Text = "Over(H)";
				}
				else if(i_iStatus == (int)AI_ChStatus.AI_OVER_L)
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
        /// Values and status words must both be read. Because of &amp;&amp;, the status read is
        /// skipped when the value read fails. The wave-scan graph is fed only while its dialog is
        /// open, since frmWaveScan is set only for that time.
        /// </summary>
        private bool RefreshAiChannelValue()
		{
			int startAddress = 1;     // index 0~5
            int inputAddress = 21;	// 16bits, 1=Over High, 2=Over Low, 3=Invalid Reading
			int i;
            int[] piData;
			// pfData receives the scaled engineering values, one per channel. chStatus is replaced
			// by the status read below.
			float[] pfData = new float[m_iAiTotal];
            int[] chStatus = new int[m_iAiTotal];
			int loops = 0;
			if(adamModbus.Modbus().ReadInputRegs(startAddress, m_iAiTotal, out piData) && 
				adamModbus.Modbus().ReadInputRegs(inputAddress, m_iAiTotal, out chStatus) )
            {	
                for(i=0; i<m_iAiTotal; i++)
				{
					// Each raw count is scaled with that channel's cached range code from
					// RefreshAiChannelRange.
					pfData[i] = AnalogInput.GetScaledValue(m_Adam6000Type, 
                        m_byAiRange[i], piData[i]);                
				}

				if (frmWaveScan != null) 
				{
					// The graph takes doubles, so the floats are copied into a new array of the
					// same length.
					double [] dArray = new double [pfData.Length];
					for( loops = 0;loops< pfData.Length;loops++)
                    {
						dArray[loops] = pfData[loops];
                    }
					frmWaveScan.RefreshWaveScanGraph(dArray);
				}
                
                // Fixed calls for channels 0..5 match the six named value boxes.
                RefreshSingleAiChannel(0, ref txtCh0, pfData[0], chStatus[0]);
                RefreshSingleAiChannel(1, ref txtCh1, pfData[1], chStatus[1]);
                RefreshSingleAiChannel(2, ref txtCh2, pfData[2], chStatus[2]);
                RefreshSingleAiChannel(3, ref txtCh3, pfData[3], chStatus[3]);
                RefreshSingleAiChannel(4, ref txtCh4, pfData[4], chStatus[4]);
                RefreshSingleAiChannel(5, ref txtCh5, pfData[5], chStatus[5]);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Shows the register value scaled with the cached range, not the trackbar position.
        /// </summary>
        private bool RefreshAoChannelValue(int i_iChannel)
		{
			// This is the same register RefreshOutputValue reads. A channel of -1 skips the read
			// and reports failure to the tick.
			int startAddress = 11 + i_iChannel;
			if(i_iChannel >= 0 &&
                adamModbus.Modbus().ReadInputRegs(startAddress, 1, out int[] piData))
			{
				float currentValue = AnalogOutput.GetScaledValue(
                    m_Adam6000Type, m_byAoRange[i_iChannel], piData[0]);
				string typeFormat = AnalogOutput.GetFloatFormat(
                    m_Adam6000Type, m_byAoRange[i_iChannel]);
				txtCurrentValue.Text = currentValue.ToString(typeFormat) + " " + 
					AnalogOutput.GetUnitName(m_Adam6000Type, m_byAoRange[i_iChannel]);
                return true;
			}
			else
			{
				return false;
			}
		}
		/// <summary>
		/// Fills the input register list on the Modbus sub-page with raw counts from registers 1
		/// onward. Each row's description follows its cached range.
		/// </summary>
		private bool RefreshModbusAiValue()
		{
			int startAddress = 1;
			int i, index;
			string szType;
            int[] piData;
			if(adamModbus.Modbus().ReadInputRegs(startAddress, m_iAiTotal, out piData) )
			{

				for(index = 0; index < m_iAiTotal; index++)
				{
					// The range name is looked up for every row, so disabled rows still show their
					// configured range.
					szType = AnalogInput.GetRangeName(m_Adam6000Type, m_byAiRange[index]);
					// Disabled channels show the same placeholder stars as the initial rows.
					if(m_bChEnabled[index])
					{
						i = piData[index];
						listViewModbusAI.Items[index].SubItems[2].Text = i.ToString();
						// "X04" gives four hex digits, for example 2748 becomes 0ABC.
						listViewModbusAI.Items[index].SubItems[3].Text = i.ToString("X04");
                        listViewModbusAI.Items[index].SubItems[4].Text = "Ch-" + index.ToString() + " : " + szType;
					}
					else
					{
						listViewModbusAI.Items[index].SubItems[2].Text = "*****";
						listViewModbusAI.Items[index].SubItems[3].Text = "****";
                        listViewModbusAI.Items[index].SubItems[4].Text = "Ch-" + index.ToString() + " : " + szType;
					}
				}
                return true;
			}
			else
			{
				return false;
			}
		}
        /// <summary>
        /// Fills the output register list with raw counts from registers 11 onward. This list has
        /// no disabled state, so every row shows its count.
        /// </summary>
        private bool RefreshModbusAoValue()
		{
			int startAddress = 11;
			int i, index;
			string szType;
            int[] piData;
            if(adamModbus.Modbus().ReadInputRegs(startAddress, m_iAoTotal, out piData) )
			{
				for(index = 0; index < m_iAoTotal; index++)
				{
					szType = AnalogOutput.GetRangeName(m_Adam6000Type, m_byAoRange[index]);
					i = piData[index];
					listViewModbusAO.Items[index].SubItems[2].Text = i.ToString();
					listViewModbusAO.Items[index].SubItems[3].Text = i.ToString("X04");
                    listViewModbusAO.Items[index].SubItems[4].Text = "Ch-" + index.ToString() + " : " + szType;
				}
                return true;
			}
			else
			{
				return false;
			}
		}  
        /// <summary>
        /// Polls the selected loop's buffer and redraws PV, MV, their alarms and the trend. It
        /// returns false when the buffer read fails or a span is zero, and true otherwise.
        /// </summary>
        private bool RefreshPIDValue()
        {
            // Only the selected loop's buffer is refreshed on each tick. All Get/SetBuffer calls
            // below work on that buffer, not on the module.
            if(adamModbus.Pid().ModbusRefreshBuffer(m_loopBase))
            {
                // A zero-width span would divide by zero in the percentages below. This covers
                // either PV label pair and the MV limits, which are compared as integers here. In
                // that case the tick reports failure, which counts toward the suspend limit in
                // timer1_Tick. The label arrays are indexed by the loop's numeric value, the same
                // number cbxLoop shows.
                if((m_pv1LblHigh[Convert.ToInt32(m_loopBase)] == m_pv1LblLow[Convert.ToInt32(m_loopBase)]) ||
                    (m_pv2LblHigh[Convert.ToInt32(m_loopBase)] == m_pv2LblLow[Convert.ToInt32(m_loopBase)]) ||
                    (adamModbus.Pid().GetBufferInt(m_loopBase, PID_Addr.MV1_HighLimit) == 
                    adamModbus.Pid().GetBufferInt(m_loopBase, PID_Addr.MV1_LowLimit)) )
                        return false;

                // iTemp ends up holding the SV percentage, and iPV and iMV the PV and MV
                // percentages plotted on the trend.
                int iTemp;
                int iPV, iMV;
                float fTemp;
                int iStatusPV ,iStatusMV;

                // PV_Source 0 selects the PV1/SP1 registers and the m_pv1 label arrays. Any other
                // value uses the PV2/SP2 set and the m_pv2 arrays.
                if(adamModbus.Pid().GetBufferInt(m_loopBase, PID_Addr.PV_Source) == 0)
                {
                    // A PV above the high label widens the label to PV + 1, capped at
                    // PV1_HighLimit, so the bar and trend keep the reading on the scale. Example:
                    // label 100, PV 120 and limit 150 give 121; with limit 120.5 the result is
                    // 120.5.
                    if(adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.PV1_Input) > 
                        m_pv1LblHigh[Convert.ToInt32(m_loopBase)])
                    {
                        if(adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.PV1_Input) + 1 <
                            adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.PV1_HighLimit))
                            m_pv1LblHigh[Convert.ToInt32(m_loopBase)] = adamModbus.Pid().GetBufferFloat(
                                m_loopBase, PID_Addr.PV1_Input) + 1;
                        else
                            m_pv1LblHigh[Convert.ToInt32(m_loopBase)] = adamModbus.Pid().GetBufferFloat(
                                m_loopBase, PID_Addr.PV1_HighLimit);
                        // The labels changed, so the SV bar, graph limits and SV text are redrawn
                        // against the new span.
                        RefreshPIDStatic();
                    }
                    else if(adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.PV1_Input) < 
                        m_pv1LblLow[Convert.ToInt32(m_loopBase)])
                    {
                        // This mirrors the high case: the label becomes PV - 1, floored at
                        // PV1_LowLimit.
                        if(adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.PV1_Input) >
                            adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.PV1_LowLimit) - 1)
                            m_pv1LblLow[Convert.ToInt32(m_loopBase)] = adamModbus.Pid().GetBufferFloat(
                                m_loopBase, PID_Addr.PV1_Input) - 1;
                        else
                            m_pv1LblLow[Convert.ToInt32(m_loopBase)] = adamModbus.Pid().GetBufferFloat(
                                m_loopBase, PID_Addr.PV1_LowLimit);
                        RefreshPIDStatic();
                    }
                    // SV as a percentage of the label span, for the trend's first pen. Example: SV
                    // 50 with labels 0..200 gives 25.
                    iTemp = Convert.ToInt32(
						(adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.SP1_Value)
						- m_pv1LblLow[Convert.ToInt32(m_loopBase)]) * 100 /
						(m_pv1LblHigh[Convert.ToInt32(m_loopBase)] - 
                                m_pv1LblLow[Convert.ToInt32(m_loopBase)]) );
                    // PV1_Status 0 shows the reading with three decimals. Any other status shows
                    // stars, while the bar below still uses the buffered input.
                    if(adamModbus.Pid().GetBufferInt(m_loopBase,  PID_Addr.PV1_Status) == 0)
                    {
                        fTemp = adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.PV1_Input);
                        txtPV.Text = fTemp.ToString("#0.000");
                    }
                    else
                    {
                        txtPV.Text = "*****";
                    }

                    // PV as a percentage for the bar and the second pen. The widening above
                    // normally keeps it within 0..100, which ProgressBar.Value requires; values
                    // outside that range throw ArgumentOutOfRangeException.
                    iPV = Convert.ToInt32(
						(adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.PV1_Input) -
						m_pv1LblLow[Convert.ToInt32(m_loopBase)]) * 100 /
						(m_pv1LblHigh[Convert.ToInt32(m_loopBase)] - 
                                    m_pv1LblLow[Convert.ToInt32(m_loopBase)]) );
                    progressBarPV.Value = iPV;

                    // MV as a percentage of its limits. Example: MV 40 with limits 20..70 gives
                    // (40 - 20) * 100 / 50 = 40.
                    fTemp = (adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.MV1_Value) -
                        adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.MV1_LowLimit)) * 100 /						
                        (adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.MV1_HighLimit) - 
                        adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.MV1_LowLimit));
					iMV = Convert.ToInt32(fTemp);
                    // The poll leaves this box alone while the user is typing an MV into it.
                    if(!txtMV.Focused)
                        txtMV.Text = fTemp.ToString("#0.000");
                    progressBarMV.Value = iMV;

                    // PV1 uses PV_Status here, while the PV2 branch reads PV2_AlarmStatus. Both
                    // are decoded with the same codes.
                    iStatusPV = adamModbus.Pid().GetBufferInt(m_loopBase, PID_Addr.PV_Status);
                    // PV status codes: 0 is normal, 1 H-High, 2 High, 3 Low, and any other value
                    // L-Low.
                    if(iStatusPV == 0)
                    {
                        adamLightPV.Value = false;
                        txtPVAlarm.Text = "Normal";
                    }
                    else if(iStatusPV == 1)
                    {
                        adamLightPV.Value = true;
                        txtPVAlarm.Text = "H-High alarm";
                    }
                    else if(iStatusPV == 2)
                    {
                        adamLightPV.Value = true;
                        txtPVAlarm.Text = "High alarm";
                    }
                    else if(iStatusPV == 3)
                    {
                        adamLightPV.Value = true;
                        txtPVAlarm.Text = "Low alarm";
                    }
                    else
                    {
                        adamLightPV.Value = true;
                        txtPVAlarm.Text = "L-Low alarm";
                    }

                    iStatusMV = adamModbus.Pid().GetBufferInt(m_loopBase, PID_Addr.MV_Status);
                    // MV status codes: 0 is normal, 1 high, and any other value low.
                    if(iStatusMV == 0)
                    {
                        adamLightMV.Value = false;
                        txtMVAlarm.Text = "Normal";
                    }
                    else if(iStatusMV == 1)
                    {
                        adamLightMV.Value = true;
                        txtMVAlarm.Text = "High alarm";
                    }
                    else
                    {
                        adamLightMV.Value = true;
                        txtMVAlarm.Text = "Low alarm";
                    }
                }
                else
                {
                    // Mirrors the PV1 branch with the PV2 input, limits, labels and SP2. The MV
                    // lines still use the MV1 registers.
                    if(adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.PV2_Input) > 
                        m_pv2LblHigh[Convert.ToInt32(m_loopBase)])
                    {
                        if(adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.PV2_Input) + 1 <
                            adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.PV2_HighLimit))
                            m_pv2LblHigh[Convert.ToInt32(m_loopBase)] = adamModbus.Pid().GetBufferFloat(
                            	m_loopBase, PID_Addr.PV2_Input) + 1;
                        else
                            m_pv2LblHigh[Convert.ToInt32(m_loopBase)] = adamModbus.Pid().GetBufferFloat(
                            	m_loopBase, PID_Addr.PV2_HighLimit);
                        RefreshPIDStatic();
                    }
                    else if(adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.PV2_Input) < 
                        m_pv2LblLow[Convert.ToInt32(m_loopBase)])
                    {
                        if(adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.PV2_Input) >
                            adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.PV2_LowLimit) - 1)
                            m_pv2LblLow[Convert.ToInt32(m_loopBase)] = adamModbus.Pid().GetBufferFloat(
                            	m_loopBase, PID_Addr.PV2_Input) - 1;
                        else
                            m_pv2LblLow[Convert.ToInt32(m_loopBase)] = adamModbus.Pid().GetBufferFloat(
                            	m_loopBase, PID_Addr.PV2_LowLimit);
                        RefreshPIDStatic();
                    }
                    // The same SV percentage formula, applied against the PV2 labels.
                    iTemp = Convert.ToInt32(
						(adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.SP2_Value)
						- m_pv2LblLow[Convert.ToInt32(m_loopBase)]) * 100 /
						(m_pv2LblHigh[Convert.ToInt32(m_loopBase)] - 
                                m_pv2LblLow[Convert.ToInt32(m_loopBase)]) );
                    if(adamModbus.Pid().GetBufferInt(m_loopBase,  PID_Addr.PV2_Status) == 0)
                    {
                        fTemp = adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.PV2_Input);
                        txtPV.Text = fTemp.ToString("#0.000");
                    }
                    else
                    {
                        txtPV.Text = "*****";
                    }

                    iPV = Convert.ToInt32(
						(adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.PV2_Input) -
						m_pv2LblLow[Convert.ToInt32(m_loopBase)]) * 100 /
						(m_pv2LblHigh[Convert.ToInt32(m_loopBase)] - 
                                    m_pv2LblLow[Convert.ToInt32(m_loopBase)]) );
                    progressBarPV.Value = iPV;

                    // The MV percentage uses the same MV1-based formula as the PV1 branch.
                    fTemp = (adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.MV1_Value) -
                        adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.MV1_LowLimit)) * 100 /						
                        (adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.MV1_HighLimit) - 
                                adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.MV1_LowLimit));
					iMV = Convert.ToInt32(fTemp);
                    if(!txtMV.Focused)
                        txtMV.Text = fTemp.ToString("#0.000");
                    progressBarMV.Value = iMV;

                    // Decoded with the same 0..3 codes as PV_Status above.
                    iStatusPV = adamModbus.Pid().GetBufferInt(m_loopBase, PID_Addr.PV2_AlarmStatus);
                    if(iStatusPV == 0)
                    {
                        adamLightPV.Value = false;
                        txtPVAlarm.Text = "Normal";
                    }
                    else if(iStatusPV == 1)
                    {
                        adamLightPV.Value = true;
                        txtPVAlarm.Text = "H-High alarm";
                    }
                    else if(iStatusPV == 2)
                    {
                        adamLightPV.Value = true;
                        txtPVAlarm.Text = "High alarm";
                    }
                    else if(iStatusPV == 3)
                    {
                        adamLightPV.Value = true;
                        txtPVAlarm.Text = "Low alarm";
                    }
                    else
                    {
                        adamLightPV.Value = true;
                        txtPVAlarm.Text = "L-Low alarm";
                    }

                    iStatusMV = adamModbus.Pid().GetBufferInt(m_loopBase, PID_Addr.MV_Status);
                    if(iStatusMV == 0)
                    {
                        adamLightMV.Value = false;
                        txtMVAlarm.Text = "Normal";
                    }
                    else if(iStatusMV == 1)
                    {
                        adamLightMV.Value = true;
                        txtMVAlarm.Text = "High alarm";
                    }
                    else
                    {
                        adamLightMV.Value = true;
                        txtMVAlarm.Text = "Low alarm";
                    }
                }

                // Pens 0, 1 and 2 carry SV, PV and MV in percent. Their colours (blue, yellow,
                // red) match the legend panels under the trend.
                m_dVals[0] = Convert.ToSingle(iTemp);
                m_dVals[1] = Convert.ToSingle(iPV);
                m_dVals[2] = Convert.ToSingle(iMV);
                // UpdateGraph takes all three pens at once, adding one point per successful tick.
                adamTrend1.UpdateGraph(m_dVals);

                return true;
            }
            else
            {
                return false;
            }
        }   

        /// <summary>
        /// Redraws the loop's slow-changing controls from the PID buffer and the label arrays: loop
        /// and mode combos, PV source, MV editability, graph labels, SV text and SV bar. It reads
        /// nothing from the module itself, and it returns false without changing anything when a
        /// label pair has zero width.
        /// </summary>
        private bool RefreshPIDStatic()
        {
            // Equal high and low labels would make the span zero in the trackbar scaling below.
            // The method stops before touching any control and reports false.
            if((m_pv1LblHigh[Convert.ToInt32(m_loopBase)] == m_pv1LblLow[Convert.ToInt32(m_loopBase)]) ||
                (m_pv2LblHigh[Convert.ToInt32(m_loopBase)] == m_pv2LblLow[Convert.ToInt32(m_loopBase)]))
                    return false;

            // When the index really changes, cbxLoop_SelectedIndexChanged runs, clears the trend
            // and calls this method again.
            cbxLoop.SelectedIndex = Convert.ToInt32(m_loopBase);                

            // Likewise, a changed index runs cbxControl_SelectedIndexChanged, which writes the
            // mode just read back to the module.
            cbxControl.SelectedIndex = adamModbus.Pid().GetBufferInt(m_loopBase, PID_Addr.CTR_Mode);
            // The shown number combines source and loop. Example: loop 1 with PV_Source 1 gives 1
            // + 1 * 3 = 4.
            int iPvSource = adamModbus.Pid().GetBufferInt(m_loopBase, PID_Addr.PV_Source) + 
                Convert.ToInt32(m_loopBase) * 3;
            txtPVSource.Text = iPvSource.ToString();
            // Mode 1 is the second cbxControl entry. In that mode the MV box is read-only; in the
            // other modes the user may type an MV.
            if(adamModbus.Pid().GetBufferInt(m_loopBase, PID_Addr.CTR_Mode) == 1)
                txtMV.ReadOnly = true;
            else
                txtMV.ReadOnly = false;
            // The source picks which label pair and which SP register drive the graph labels and
            // the SV bar.
            if(adamModbus.Pid().GetBufferInt(m_loopBase, PID_Addr.PV_Source) == 0)
            {
                txtGraphHigh.Text = m_pv1LblHigh[Convert.ToInt32(m_loopBase)].ToString("#0.000");
                txtGraphLow.Text = m_pv1LblLow[Convert.ToInt32(m_loopBase)].ToString("#0.000");
                float fSV1 = adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.SP1_Value);
                txtSV.Text = fSV1.ToString("#0.000");
                m_bCanChangeSV = false;
                // m_bCanChangeSV is cleared around this assignment so trackBarSV_ValueChanged
                // ignores the move. Example: SV 50 with labels 0..200 gives (50 - 0) * 20 / 200 =
                // 5.
                trackBarSV.Value = Convert.ToInt32(
					(adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.SP1_Value) - 
					m_pv1LblLow[Convert.ToInt32(m_loopBase)]) * trackBarSV.Maximum / 
					( m_pv1LblHigh[Convert.ToInt32(m_loopBase)] - m_pv1LblLow[Convert.ToInt32(m_loopBase)]) );
                m_bCanChangeSV = true;
            }
            else
            {
                txtGraphHigh.Text = m_pv2LblHigh[Convert.ToInt32(m_loopBase)].ToString("#0.000");
                txtGraphLow.Text = m_pv2LblLow[Convert.ToInt32(m_loopBase)].ToString("#0.000");
                float fSV2 = adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.SP2_Value);
                txtSV.Text = fSV2.ToString("#0.000");
                m_bCanChangeSV = false;
                trackBarSV.Value = Convert.ToInt32(
					(adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.SP2_Value) - 
					m_pv2LblLow[Convert.ToInt32(m_loopBase)]) * trackBarSV.Maximum / 
					( m_pv2LblHigh[Convert.ToInt32(m_loopBase)] - m_pv2LblLow[Convert.ToInt32(m_loopBase)]) );
                m_bCanChangeSV = true;
            }
            // Recording the position lets trackBarSV_ValueChanged tell a user drag from the value
            // set here.
            trackSVValue = trackBarSV.Value;
            // The SV scale labels copy the graph label texts written just above.
            lblSVHigh.Text = txtGraphHigh.Text;
            lblSVLow.Text = txtGraphLow.Text;  
            
            return true;
        }

        /// <summary>
        /// Only the display text changes here. Nothing reaches the module until "Apply output" or
        /// "Set as startup" is pressed. Example: 4..20 mA at position 2048 gives 4 + 2048 * 16 /
        /// 4096 = 12.000.
        /// </summary>
        private void trackBar1_ValueChanged(object sender, System.EventArgs e)
        {
            timer1.Enabled = false;

            // The channel's cached range code picks which of the three scalings applies.
            int iChannel = cbxAOChannel.SelectedIndex;
            float fValue = Convert.ToSingle(trackBar1.Value);
            Adam6022_OutputRange range = (Adam6022_OutputRange)m_byAoRange[iChannel];
            if (range == Adam6022_OutputRange.AO_020mA)
            {
                // Example: 0..20 mA at position 1024 gives 1024 * 20 / 4096 = 5.000.
                fValue = fValue * (20) / trackBar1.Maximum;
            }
            else if (range == Adam6022_OutputRange.AO_420mA)
            {
                fValue = 4 + fValue * (16) / trackBar1.Maximum;
            }
            else
            {
                // Every other range uses 0..10 V, so position 4096 shows 10.000.
                fValue = fValue * (10) / trackBar1.Maximum;
            }
            // A fixed 0.000 format is used here, not the range's own format used by the other
            // value boxes.
            txtOutputValue.Text = fValue.ToString("0.000");

            timer1.Enabled = true;
        }

        /// <summary>
        /// Performs one poll of the page in view. It builds the status text, counts successes and
        /// failures, tries a reconnect on a dropped link, suspends after too many failures and runs
        /// a garbage collection at intervals.
        /// </summary>
        private void timer1_Tick(object sender, System.EventArgs e)
        {
            // The save/load-only form has no Modbus socket, so the first tick switches polling
            // off.
            if (m_bIsJustSaveLoad) 
            {                
                timer1.Enabled = false;
                return;
            }
            // Status item 1 is rebuilt on every tick. Item 2 collects the "... failed;" notes,
            // which the Refresh methods append rather than replace.
            m_statusBarMain.Items[1].ForeColor = System.Drawing.Color.Black;
            m_statusBarMain.Items[1].Text = "Polling (Interval=" + timer1.Interval.ToString() + "ms): ";
            bool bAns;
            // Tab index 0 is Input and 1 is Output. Each page chooses its sub-page's refresh.
            if(tabControlMain.SelectedIndex == 0)
			{
				if(tabControlInput.SelectedIndex == 0)
				{
                    // The non-short-circuit & runs both reads on every tick, even when the first
                    // one fails.
                    bAns = RefreshAiChannelValue() & RefreshDiLight(); 
				}
				else
				{
					// The register page reads raw counts only, with no status words or lights.
					bAns = RefreshModbusAiValue();
				}
            }
            else if(tabControlMain.SelectedIndex == 1)
            {
                if(tabControlOutput.SelectedIndex == 0)
                {
                    // The channel comes from the combo. A value of -1 makes RefreshAoChannelValue
                    // fail, which counts as a failed tick.
                    int iChannel = cbxAOChannel.SelectedIndex;
                    // As above, & makes both the AO value and the DO lights refresh on every tick.
                    bAns = RefreshAoChannelValue(iChannel) & RefreshDoLight();
                }
                else
                {
                    bAns = RefreshModbusAoValue();
                }
            }
            else
            {
                // The PID tab is the only remaining page.
                bAns = RefreshPIDValue();
            }

            // A success ends the failure run and shows the running scan count on a green
            // background.
            if(bAns)
            {
                m_iScanCount++;
                m_iFailCount = 0;
                m_statusBarMain.Items[1].BackColor = System.Drawing.Color.Lime;
                m_statusBarMain.Items[1].Text += m_iScanCount.ToString() + " times...";
            }
            else
            {
                // A failed tick on a dropped TCP link tries one reconnect. On success the method
                // returns at once, without counting a failure and without the suspend check below.
                if (adamModbus != null && !adamModbus.Connected)
                {
                    // The old socket is closed before reconnecting to the IP and port it held.
                    adamModbus.Disconnect();
                    if (adamModbus.Connect(adamModbus.GetIP(), ProtocolType.Tcp, adamModbus.GetPort()))
                    {
                        m_statusBarMain.Items[1].BackColor = System.Drawing.Color.Lime;
                        m_statusBarMain.Items[1].Text += "Reconnect() done.";
                        return;
                    }
                    else
                    {
                        m_statusBarMain.Items[1].BackColor = System.Drawing.Color.Yellow;
                        m_statusBarMain.Items[1].Text += "Reconnect() failed!";
                    }
                }
                // A failed reconnect still counts as a failure, so the suspend check below can
                // trigger.
                m_iFailCount++;
                m_statusBarMain.Items[1].BackColor = System.Drawing.Color.Yellow;
                m_statusBarMain.Items[1].Text += m_iFailCount.ToString() + " failures...";                        
            }
            // The count resets on each success, so six failures in a row (m_iFailCount > 5)
            // suspend polling. Any handler that sets timer1.Enabled resumes polling, but only the
            // tab handlers also reset the count.
            if(m_iFailCount > 5)
            {
                timer1.Enabled = false;
                m_statusBarMain.Items[1].BackColor = System.Drawing.Color.Red;
                m_statusBarMain.Items[1].ForeColor = System.Drawing.Color.White;
                m_statusBarMain.Items[1].Text += " polling suspended!!";
                MessageBox.Show("Failed more than 5 times! " + 
                    "Please check the physical connection!", "Error", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }

			// This is also true while m_iScanCount is 0, so every tick before the first success
			// collects.
			if((m_iScanCount % 50) == 0)
			{
				System.GC.Collect();
			}
        }

        /// <summary>
        /// ApplyAIConfig shows message boxes, and their message loop would deliver Tick events.
        /// Polling is therefore off around the call. The same holds for the other handlers that
        /// open dialogs.
        /// </summary>
        private void btnApplyAIConfig_Click(object sender, System.EventArgs e)
        {
            timer1.Enabled = false;
            ApplyAIConfig(cbxAIChannel.SelectedIndex, cbxInputRange.SelectedIndex, true);
            timer1.Enabled = true;
        }

        /// <summary>
        /// The combo index is converted to a range code with GetRangeCode. The cache is then
        /// refreshed without touching the combo box.
        /// </summary>
        private void ApplyAIConfig(int idxChannel, int idxRange, bool bShowDone)
        {
            int iChannel = idxChannel;
            // idxRange is a table position, and GetRangeCode gives the code the module expects.
            // LoadConfig passes a position derived from a stored code.
            byte byCode = AnalogInput.GetRangeCode(m_Adam6000Type, idxRange);
            if(adamUDP.AnalogInput().SetInputRange(iChannel, byCode))
            {
                if(bShowDone)
                {
                    MessageBox.Show("Change range configuration done!", "Information");
                }
                // Refreshing with false updates only m_byAiRange, so cbxInputRange keeps the
                // user's choice.
                RefreshAiChannelRange(iChannel, false);
            }
            else
            {
                MessageBox.Show("Change range configuration failed!", "Error", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// The combo index is turned into an integration code with the same GVAdam6000 type used
        /// for reading.
        /// </summary>
        private void btnApplyIntegration_Click(object sender, System.EventArgs e)
        {
            timer1.Enabled = false;
            byte byIntegration = AnalogInput.GetIntegrationCode(AdamType.GVAdam6000, cbxIntegration.SelectedIndex);
            ApplyIntegration(byIntegration, true);
            timer1.Enabled = true;
        }
        /// <summary>
        /// Writes an integration code over UDP. On success the combo is read back from the module;
        /// on failure an error box is shown, whatever IsShowDone says.
        /// </summary>
        private void ApplyIntegration(byte byIntegration, bool IsShowDone)
        {
            if(adamUDP.AnalogInput().SetIntegration(byIntegration))
            {
                if(IsShowDone)
                {
                    MessageBox.Show("Change integration done!", "Information");
                }
                RefreshIntegration();
            }
            else
            {
                MessageBox.Show("Change integration failed!", "Error", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// The calibration name comes from channel 0's range.
        /// </summary>
        private void btnZeroCalib_Click(object sender, System.EventArgs e)
        {
            timer1.Enabled = false;
            string szTypeCalib = AnalogInput.GetZeroCalibrationName(m_Adam6000Type, m_byAiRange[0]);
            string szDialogBoxTitle = "ADAM-6022 zero calibration";

            // The modal dialog receives the UDP socket by ref together with the title and the
            // calibration name.
            FormAICalibration frmCalib = new FormAICalibration(
                ref adamUDP, FormAICalibration.CaliType.Zero, -1, szDialogBoxTitle, szTypeCalib);
            frmCalib.ShowDialog();
            // Dispose runs once ShowDialog returns, and polling restarts only after that.
            frmCalib.Dispose();
            timer1.Enabled = true;
        }

        private void btnSpanCalib_Click(object sender, System.EventArgs e)
        {
            timer1.Enabled = false;
            string szTypeCalib = AnalogInput.GetSpanCalibrationName(m_Adam6000Type, m_byAiRange[0]);
            string szDialogBoxTitle = "ADAM-6022 Span calibration";

            FormAICalibration frmCalib = new FormAICalibration(
                ref adamUDP, FormAICalibration.CaliType.Span, -1, szDialogBoxTitle, szTypeCalib);
            frmCalib.ShowDialog();
            frmCalib.Dispose();
            timer1.Enabled = true;
        }

        /// <summary>
        /// Writes the check-box states as the new enable mask.
        /// </summary>
        private void btnApplyCh_Click(object sender, System.EventArgs e)
        {
            timer1.Enabled = false;

            // The array is sized by the channel count but filled from the six fixed check boxes.
            bool[] bChEnabled = new bool[m_iAiTotal];
            bChEnabled[0] = chkboxCh0.Checked;
            bChEnabled[1] = chkboxCh1.Checked;
            bChEnabled[2] = chkboxCh2.Checked;
            bChEnabled[3] = chkboxCh3.Checked;
            bChEnabled[4] = chkboxCh4.Checked;
            bChEnabled[5] = chkboxCh5.Checked;

            ApplyCh(bChEnabled, true);

            timer1.Enabled = true;
        }

        /// <summary>
        /// After success, RefreshAiChannelEnabled rereads the mask into m_bChEnabled. LoadConfig
        /// relies on this when it applies ranges.
        /// </summary>
        private void ApplyCh(bool[] bChEnabled, bool bShowDone)
        {
            if(adamUDP.AnalogInput().SetChannelEnabled(bChEnabled))
            {
                if(bShowDone)
                {
                    MessageBox.Show("Change channel setting done!", "Information");
                }
                RefreshAiChannelEnabled();
            }
            else
            {
                MessageBox.Show("Change channel setting failed!", "Error", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }

        private void btnApplyAOConfig_Click(object sender, System.EventArgs e)
        {
            timer1.Enabled = false;
            ApplyAOConfig(cbxAOChannel.SelectedIndex, cbxOutputRange.SelectedIndex, true);
            timer1.Enabled = true;
        }

        /// <summary>
        /// The cache and controls refresh only when bShowDone is true. Silent calls from LoadConfig
        /// leave m_byAoRange at its previous code.
        /// </summary>
        private void ApplyAOConfig(int idxChannel, int idxRange, bool bShowDone)
        {
            int iChannel = idxChannel;
            byte byCode = AnalogOutput.GetRangeCode(m_Adam6000Type, idxRange);
            if(adamUDP.AnalogOutput().SetConfiguration(iChannel, byCode))
            {
                if(bShowDone)
                {
                    MessageBox.Show("Change output range done!", "Information");
                    // Order matters here: the range comes first so the value, startup and output
                    // reads below scale with the new code.
                    RefreshAoChannelRange(iChannel, true);
                    RefreshAoChannelValue(iChannel);
                    RefreshStartup (iChannel, true);
                    RefreshOutputValue(iChannel);
                }
            }
            else
            {
                MessageBox.Show("Change output range failed!", "Error", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }
        /// <summary>
        /// Writes the raw trackbar position to holding register 11 + channel. The bar goes up to
        /// 4096, one past the largest value written, so the top position is clamped to 4095.
        /// </summary>
        private void OutputAO()
        {
            int iChannel = cbxAOChannel.SelectedIndex;
            // Holding register 11 + channel, the same number RefreshOutputValue reads as an input
            // register.
            int startAddress = 11 + iChannel;

            timer1.Enabled = false;
            int iValue = trackBar1.Value;
            if (iValue > 4095) iValue = 4095;
            if(adamModbus.Modbus().PresetSingleReg(startAddress, iValue))
            {
                // The UI thread blocks for 500 ms before the read-back.
                System.Threading.Thread.Sleep(500);
                // After the wait, both value boxes and the trackbar are read again from the
                // module, so they show what the module holds.
                RefreshAoChannelValue(iChannel);                
                RefreshOutputValue(iChannel);
            }
            else
            {
                MessageBox.Show("Change current value failed!", "Error", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
            timer1.Enabled = true;
        }
        /// <summary>
        /// OutputAO stops and restarts polling itself.
        /// </summary>
        private void btnApplyOutput_Click(object sender, System.EventArgs e)
        {
            OutputAO();
        }

        private void btnSetAsStartup_Click(object sender, System.EventArgs e)
        {
            timer1.Enabled = false;
            // The raw trackbar position is written, not the text shown in txtOutputValue.
            SetAsStartup(cbxAOChannel.SelectedIndex, trackBar1.Value, true);
            timer1.Enabled = true;
        }

        /// <summary>
        /// Applies the same 4095 clamp as OutputAO and stores the value raw. LoadConfig calls this
        /// with values from the file.
        /// </summary>
        private void SetAsStartup(int idxChannel,int iSatrtUpValue, bool bShowDone)
        {            
            int iChannel = idxChannel;
            int iValue = iSatrtUpValue;
            if (iValue > 4095) 
                iValue = 4095; 
            // The startup value travels over UDP. On success RefreshStartup reads it back and
            // shows the text, even in silent calls.
            if(adamUDP.AnalogOutput().SetStartupValue(iChannel, iValue))
            {
                if(bShowDone)
                {
                    MessageBox.Show("Set to startup value done!", "Information");
                }
                RefreshStartup (iChannel, true);
            }
            else
            {
                MessageBox.Show("Set to startup value failed!", "Error", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }
        /// <summary>
        /// Toggles from the last polled state, so a change since the last poll is not seen before
        /// the write. Uses coil 17 + channel, the base RefreshDoLight reads.
        /// </summary>
        private void btnCh_Click(int i_iCh)
        {
            int status;
            int startAddress = 17 + i_iCh;

            timer1.Enabled = false;
            // The new state is the opposite of the cached light: a lit output writes 0, a dark one
            // writes 1.
            if(m_bDoLight[i_iCh])
            {
                status = 0;
            }
            else
            {
                status = 1;
            }
            if(adamModbus.Modbus().ForceSingleCoil(startAddress, status) )
            {
                // The lights are read again from the module after the write.
                RefreshDoLight();
            }
            else
            {
                MessageBox.Show("Set digital output failed!", "Error", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
            timer1.Enabled = true;
        }
        /// <summary>
        /// DO 0 maps to coil 17 and DO 1 to coil 18.
        /// </summary>
        private void btnDOCh0_Click(object sender, EventArgs e)
        {
            btnCh_Click(0);
        }

        private void btnDOCh1_Click(object sender, EventArgs e)
        {
            btnCh_Click(1);
        }

        /// <summary>
        /// After the dialog closes, the current trackbar value is output again; OutputAO restarts
        /// the timer itself.
        /// </summary>
        private void btnTrimZero_Click(object sender, System.EventArgs e)
        {
            timer1.Enabled = false;
            int iChannel = cbxAOChannel.SelectedIndex;
            string szTypeCalib = AnalogOutput.GetZeroCalibrationName(
                m_Adam6000Type, m_byAoRange[iChannel]);
            // The title and the calibration name both follow the channel's cached range code.
            string szDialogBoxTitle = "ADAM-6022 trim for " + szTypeCalib;

            FormAOCalibration frmCalib = new FormAOCalibration(
                ref adamUDP, (int)AOCalibrationType.Zero,  -1,
                iChannel, szDialogBoxTitle, szTypeCalib);
            frmCalib.ShowDialog();
            frmCalib.Dispose();
            OutputAO();
            timer1.Enabled = true;
        }

        private void btnTrimSpan_Click(object sender, System.EventArgs e)
        {
            timer1.Enabled = false;
            int iChannel = cbxAOChannel.SelectedIndex;
            string szTypeCalib = AnalogOutput.GetSpanCalibrationName(
                m_Adam6000Type, m_byAoRange[iChannel]);
            string szDialogBoxTitle = "ADAM-6022 trim for " + szTypeCalib;

            FormAOCalibration frmCalib = new FormAOCalibration(
                ref adamUDP, (int)AOCalibrationType.Span,  -1,
                iChannel, szDialogBoxTitle, szTypeCalib);
            frmCalib.ShowDialog();
            frmCalib.Dispose();
            OutputAO();
            timer1.Enabled = true;
        }

        /// <summary>
        /// Switches the PID page to the other loop.
        /// </summary>
        private void cbxLoop_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            timer1.Enabled = false;

            // The trend is cleared because its pens now belong to the other loop.
            m_loopBase = (PID_Loop)Convert.ToByte(cbxLoop.SelectedIndex);
            adamTrend1.ClearGraph();
            // The newly chosen loop's buffer is not read again here. RefreshPIDStatic uses
            // whatever it holds from the Load-time read or from later polls.
            if(!RefreshPIDStatic())
            {
                MessageBox.Show("Hi-Lo range Setting is invalid!", "Error", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
            timer1.Enabled = true;
        }

        /// <summary>
        /// Writes the chosen control mode to the module, then redraws the static controls.
        /// </summary>
        private void cbxControl_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            timer1.Enabled = false;

            int iTemp = cbxControl.SelectedIndex;
            // The buffer changes only after the module accepted the mode. On failure,
            // RefreshPIDStatic sets the combo back to the buffered mode.
            if(adamModbus.Pid().ModbusSetValue(m_loopBase, PID_Addr.CTR_Mode, iTemp))
            {
                adamModbus.Pid().SetBufferInt(m_loopBase, PID_Addr.CTR_Mode, iTemp);
            }
            else
            {
                MessageBox.Show("Failed to change data!", "Error", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
            if(!RefreshPIDStatic())
            {
                MessageBox.Show("Hi-Lo range Setting is invalid!", "Error", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
            timer1.Enabled = true;
        }

        /// <summary>
        /// Turns a user move of the SV bar into a new SV written to the module.
        /// </summary>
        private void trackBarSV_ValueChanged(object sender, System.EventArgs e)
        {
            // Programmatic moves must never write SV back to the module. RefreshPIDStatic clears
            // m_bCanChangeSV while it positions the bar, then stores that position in
            // trackSVValue. The out-of-range revert below also sets the bar to trackSVValue. Both
            // kinds of re-entry therefore return here without a write.
            if(trackSVValue == trackBarSV.Value)
                return;
            if(!m_bCanChangeSV)
                return;

            timer1.Enabled = false;

            float fSVValue;
            float fSVHigh;
            float fSVLow;
            string szTemp;
            // The PV source decides whether SP1 or SP2 is written and which label pair scales the
            // bar.
            if(adamModbus.Pid().GetBufferInt(m_loopBase, PID_Addr.PV_Source) == 0)
            {
                // Each of the 20 steps is one twentieth of the current label span. Example: labels
                // 0..200 and step 7 give 0 + 200 * 7 / 20 = 70. The literal 20 has to match
                // trackBarSV.Maximum set in the designer.
                fSVValue = m_pv1LblLow[Convert.ToInt32(m_loopBase)] + 
                    (m_pv1LblHigh[Convert.ToInt32(m_loopBase)] - 
                    m_pv1LblLow[Convert.ToInt32(m_loopBase)]) * 
                    trackBarSV.Value / 20;
                // The allowed bounds are the label values held in the module buffer. They are not
                // m_pv1LblHigh/m_pv1LblLow, which the poll may have widened locally.
                fSVHigh = adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.PV1_HighLabel);
                fSVLow = adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.PV1_LowLabel);
                // Bounds are inclusive. Example: with buffered labels 0..200 but a locally widened
                // span of 0..240, step 20 gives 240, which exceeds 200 and is rejected.
                if ((fSVValue >= fSVLow) && (fSVValue <= fSVHigh))
                {
                    if (adamModbus.Pid().ModbusSetValue(m_loopBase, PID_Addr.SP1_Value, fSVValue))
                    {
                        // The local buffer changes only after the module accepted the write. A
                        // failed write leaves the buffered SV as it was, and RefreshPIDStatic
                        // shows that value again.
                        adamModbus.Pid().SetBufferFloat(m_loopBase, PID_Addr.SP1_Value, fSVValue);
                    }
                    else
                    {
                        MessageBox.Show("Failed to set data!", "Error", 
                            MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    }
                }
                else
                {
                    // Putting the bar back fires this handler again, and the equality check at the
                    // top returns at once.
                    trackBarSV.Value = trackSVValue;
                    szTemp = " (MUST: " + fSVLow.ToString() + " <= value <= " + fSVHigh.ToString() + ")";
                    MessageBox.Show("SV value is out of range!" + szTemp, "Error", 
                        MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
            }
            else
            {
                fSVValue = m_pv2LblLow[Convert.ToInt32(m_loopBase)] + 
                    (m_pv2LblHigh[Convert.ToInt32(m_loopBase)] - 
                    m_pv2LblLow[Convert.ToInt32(m_loopBase)]) * 
                    trackBarSV.Value / 20;
                fSVHigh = adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.PV2_HighLabel);
                fSVLow = adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.PV2_LowLabel);

                if((fSVValue >= fSVLow) && (fSVValue <= fSVHigh))
                {
                    if(adamModbus.Pid().ModbusSetValue(m_loopBase, PID_Addr.SP2_Value, fSVValue))
                    {
                        adamModbus.Pid().SetBufferFloat(m_loopBase, PID_Addr.SP2_Value, fSVValue);
                    }
                    else
                    {
                        MessageBox.Show("Failed to set data!", "Error", 
                            MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    }
                }
                else
                {
                    trackBarSV.Value = trackSVValue;
                    szTemp = " (MUST: " + fSVLow.ToString() + " <= value <= " + fSVHigh.ToString() + ")";
                    MessageBox.Show("SV value is out of range!" + szTemp, "Error", 
                        MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
            }
            // The controls are redrawn from the buffer whichever path ran, so a rejected or failed
            // move shows the stored SV again.
            if(!RefreshPIDStatic())
            {
                MessageBox.Show("Hi-Lo range Setting is invalid!", "Error", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
            timer1.Enabled = true;
        }

        /// <summary>
        /// Digits, backspace, '.', ',', '+' and '-' pass through, Enter commits, and every other
        /// key is swallowed. Both separators pass because Convert.ToSingle parses with the current
        /// culture.
        /// </summary>
        private void txtSV_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if(e.KeyChar >= '0' && e.KeyChar <= '9' )
            {
                e.Handled = false;
            }
            else if(e.KeyChar == 0x08 || e.KeyChar == '.' || e.KeyChar == ',' ||
                e.KeyChar == '+' || e.KeyChar == '-')
            {
                e.Handled = false;
            }
            else
            {
                // Every key other than Enter is swallowed here. Enter commits the text.
                if(e.KeyChar == '\r')
                {
                    if(txtSV.Text.Length > 0 )
                    {
                        timer1.Enabled = false;
                        float fValue;
                        // float.TryParse uses the current culture. Text it cannot parse writes
                        // nothing and leaves the box as typed.
                        if(!float.TryParse(txtSV.Text, out fValue))
                        {
                            timer1.Enabled = true;
                            return;
                        }
                        float fHigh;
                        float fLow;
                        string szTemp;
                        if(adamModbus.Pid().GetBufferInt(m_loopBase, PID_Addr.PV_Source) == 0)
                        {
                            // Entering the value already buffered writes nothing.
                            if(fValue != adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.SP1_Value))
                            {
                                fHigh = adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.PV1_HighLabel);
                                fLow = adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.PV1_LowLabel);
                                // The bounds are the buffered label values, inclusive at both
                                // ends, as for the SV bar.
                                if ((fValue >= fLow) && (fValue <= fHigh))
                                {
                                    if (adamModbus.Pid().ModbusSetValue(m_loopBase, PID_Addr.SP1_Value, fValue))
                                    {
                                        adamModbus.Pid().SetBufferFloat(m_loopBase, PID_Addr.SP1_Value, fValue);
                                    }
                                    else
                                    {
                                        MessageBox.Show("Failed to set data!", "Error", 
                                            MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                                    }
                                }
                                else
                                {
                                    szTemp = " (MUST: " + fLow.ToString() + " <= value <= " + fHigh.ToString() + ")";
                                    MessageBox.Show("SV value is out of range!" + szTemp, "Error", 
                                        MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                                }
                            }
                        }
                        else
                        {
                            if(fValue != adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.SP2_Value))
                            {
                                fHigh = adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.PV2_HighLabel);
                                fLow = adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.PV2_LowLabel);

                                if ((fValue >= fLow) && (fValue <= fHigh))
                                {
                                    if (adamModbus.Pid().ModbusSetValue(m_loopBase, PID_Addr.SP2_Value, fValue))
                                    {
                                        adamModbus.Pid().SetBufferFloat(m_loopBase, PID_Addr.SP2_Value, fValue);
                                    }
                                    else
                                    {
                                        MessageBox.Show("Failed to set data!", "Error", 
                                            MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                                    }
                                }
                                else
                                {
                                    szTemp = " (MUST: " + fLow.ToString() + " <= value <= " + fHigh.ToString() + ")";
                                    MessageBox.Show("SV value is out of range!" + szTemp, "Error", 
                                        MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                                }
                            }
                        }
                        // The refresh rewrites txtSV from the buffer, so a rejected value is
                        // replaced by the current SV.
                        if(!RefreshPIDStatic())
                        {
                            MessageBox.Show("Hi-Lo range Setting is invalid!", "Error", 
                                MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                        }
                        timer1.Enabled = true;
                    }
                    // Enter is not marked handled, so the text box still receives it.
                    e.Handled = false;
                }
                else
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Input is a percentage from 0 to 100, converted to a value between the MV1 limits.
        /// Example: 40 % with limits 20..70 gives 20 + 50 * 40 / 100 = 40. That value is then
        /// checked against MV_LowLimit/MV_HighLimit.
        /// </summary>
        private void txtMV_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if(e.KeyChar >= '0' && e.KeyChar <= '9' )
            {
                e.Handled = false;
            }
            else if(e.KeyChar == 0x08 || e.KeyChar == '.' || e.KeyChar == ',' ||
                e.KeyChar == '+' || e.KeyChar == '-')
            {
                e.Handled = false;
            }
            else
            {
                if(e.KeyChar == '\r')
                {
                    if(txtMV.Text.Length > 0 )
                    {
                        timer1.Enabled = false;
                        float fMVValue;
                        if(!float.TryParse(txtMV.Text, out fMVValue))
                        {
                            timer1.Enabled = true;
                            return;
                        }
                        // The percentage must lie in 0..100 before any conversion.
                        if(fMVValue >= 0.000f && fMVValue <= 100.0000f)
                        {
                            float fValue;
                            float fHigh;
                            float fLow;
                            string szTemp;
                            fValue = adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.MV1_LowLimit) +
                                (adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.MV1_HighLimit) - 
                                adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.MV1_LowLimit)) * 
                                fMVValue / 100.0000f;
                            if(fValue != adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.MV1_Value))
                            {
                                // The check uses MV_HighLimit/MV_LowLimit, while the conversion
                                // above used the MV1 limits.
                                fHigh = adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.MV_HighLimit);
                                fLow = adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.MV_LowLimit);
                                if ((fValue >= fLow) && (fValue <= fHigh))
                                {
                                    if (adamModbus.Pid().ModbusSetValue(m_loopBase, PID_Addr.MV1_Value, fValue))
                                    {
                                        adamModbus.Pid().SetBufferFloat(m_loopBase, PID_Addr.MV1_Value, fValue);
                                        // Moving focus away lets the poll update txtMV again,
                                        // since it is skipped while focused.
                                        txtSV.Focus();
                                    }
                                    else
                                    {
                                        MessageBox.Show("Failed to set data!", "Error", 
                                            MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                                    }
                                }
                                else
                                {
                                    szTemp = " (MUST: " + fLow.ToString() + " <= value <= " + fHigh.ToString() + ")";
                                    MessageBox.Show("MV value is out of limit!" + szTemp, "Error", 
                                        MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                                }
                            }
                        }
                        else
                        {
                            MessageBox.Show("MV value is out of range! (0.0~100.0)", "Error", 
                                MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                        }
                        timer1.Enabled = true;
                    }
                    e.Handled = false;
                }
                else
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Changes only the local high label, not the module. The new high must be at least the SV
        /// and the current PV, and at most the PV high limit.
        /// </summary>
        private void txtGraphHigh_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if(e.KeyChar >= '0' && e.KeyChar <= '9' )
            {
                e.Handled = false;
            }
            else if(e.KeyChar == 0x08 || e.KeyChar == '.' || e.KeyChar == ',' ||
                e.KeyChar == '+' || e.KeyChar == '-')
            {
                e.Handled = false;
            }
            else
            {
                if(e.KeyChar == '\r')
                {
                    if(txtGraphHigh.Text.Length > 0 )
                    {
                        timer1.Enabled = false;
                        float fValue;
                        if(!float.TryParse(txtGraphHigh.Text, out fValue))
                        {
                            timer1.Enabled = true;
                            return;
                        }
                        float fHigh;
                        float fLow;
                        float fSV;
                        string szTemp;
                        if(adamModbus.Pid().GetBufferInt(m_loopBase, PID_Addr.PV_Source) == 0)
                        {
                            // Entering the current label changes nothing.
                            if(fValue != m_pv1LblHigh[Convert.ToInt32(m_loopBase)])
                            {
                                fHigh = adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.PV1_HighLimit);
                                // Here fLow holds the current PV input, not a limit.
                                fLow = adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.PV1_Input);
                                fSV = adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.SP1_Value);
                                // Example: SV 50, PV 60, limit 150. Entering 55 fails because it
                                // is below the PV, and the message shows 60 <= value <= 150 since
                                // the SV is smaller than the PV.
                                if ((fValue <= fHigh) && (fValue >= fSV) && (fValue >= fLow))
                                {
                                    m_pv1LblHigh[Convert.ToInt32(m_loopBase)] = fValue;
                                }
                                else
                                {
                                    if(fSV >= fLow)
                                        szTemp = " (MUST: " + fSV.ToString() + " <= value < " + fHigh.ToString() + ")";
                                    else
                                        szTemp = " (MUST: " + fLow.ToString() + " <= value <= " + fHigh.ToString() + ")";
                                    MessageBox.Show("Value is out of range!" + szTemp, "Error", 
                                        MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                                }
                            }
                        }
                        else
                        {
                            if(fValue != m_pv2LblHigh[Convert.ToInt32(m_loopBase)])
                            {
                                fHigh = adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.PV2_HighLimit);
                                fLow = adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.PV2_Input);
                                fSV = adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.SP2_Value);
                                if ((fValue <= fHigh) && (fValue >= fSV) && (fValue >= fLow))
                                {
                                    m_pv2LblHigh[Convert.ToInt32(m_loopBase)] = fValue;
                                }
                                else
                                {
                                    if(fSV >= fLow)
                                        szTemp = " (MUST: " + fSV.ToString() + " <= value < " + fHigh.ToString() + ")";
                                    else
                                        szTemp = " (MUST: " + fLow.ToString() + " <= value <= " + fHigh.ToString() + ")";
                                    MessageBox.Show("Value is out of range!" + szTemp, "Error", 
                                        MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                                }
                            }
                        }
                        // Redraws with the new label, or restores the old text if the value was
                        // rejected.
                        if(!RefreshPIDStatic())
                        {
                            MessageBox.Show("Hi-Lo range Setting is invalid!", "Error", 
                                MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                        }
                        timer1.Enabled = true;
                    }
                    e.Handled = false;
                }
                else
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Changes only the local low label. The new low must be at least the PV low limit, and at
        /// most the SV and the current PV.
        /// </summary>
        private void txtGraphLow_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if(e.KeyChar >= '0' && e.KeyChar <= '9' )
            {
                e.Handled = false;
            }
            else if(e.KeyChar == 0x08 || e.KeyChar == '.' || e.KeyChar == ',' ||
                e.KeyChar == '+' || e.KeyChar == '-')
            {
                e.Handled = false;
            }
            else
            {
                if(e.KeyChar == '\r')
                {
                    if(txtGraphLow.Text.Length > 0 )
                    {
                        timer1.Enabled = false;
                        float fValue;
                        if(!float.TryParse(txtGraphLow.Text, out fValue))
                        {
                            timer1.Enabled = true;
                            return;
                        }
                        float fHigh;
                        float fLow;
                        float fSV;
                        string szTemp;
                        if(adamModbus.Pid().GetBufferInt(m_loopBase, PID_Addr.PV_Source) == 0)
                        {
                            if(fValue != m_pv1LblLow[Convert.ToInt32(m_loopBase)])
                            {
                                // Here fHigh holds the current PV input.
                                fHigh = adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.PV1_Input);
                                fLow = adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.PV1_LowLimit);
                                fSV = adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.SP1_Value);
                                // Example: low limit 0, SV 50, PV 40. Entering 45 fails because it
                                // exceeds the PV, and the message shows 0 <= value < 40 since the
                                // SV is at least the PV.
                                if ((fValue >= fLow) && (fValue <= fSV) && (fValue <= fHigh))
                                {
                                    m_pv1LblLow[Convert.ToInt32(m_loopBase)] = fValue;
                                }
                                else
                                {
                                    if(fSV >= fHigh)
                                        szTemp = " (MUST: " + fLow.ToString() + " <= value < " + fHigh.ToString() + ")";
                                    else
                                        szTemp = " (MUST: " + fLow.ToString() + " <= value <= " + fSV.ToString() + ")";
                                    MessageBox.Show("Value is out of range!" + szTemp, "Error", 
                                        MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                                }
                            }
                        }
                        else
                        {
                            if(fValue != m_pv2LblLow[Convert.ToInt32(m_loopBase)])
                            {
                                fHigh = adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.PV2_Input);
                                fLow = adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.PV2_LowLimit);
                                fSV = adamModbus.Pid().GetBufferFloat(m_loopBase, PID_Addr.SP2_Value);
                                if ((fValue >= fLow) && (fValue <= fSV) && (fValue <= fHigh))
                                {
                                    m_pv2LblLow[Convert.ToInt32(m_loopBase)] = fValue;
                                }
                                else
                                {
                                    if(fSV >= fHigh)
                                        szTemp = " (MUST: " + fLow.ToString() + " <= value < " + fHigh.ToString() + ")";
                                    else
                                        szTemp = " (MUST: " + fLow.ToString() + " <= value <= " + fSV.ToString() + ")";
                                    MessageBox.Show("Value is out of range!" + szTemp, "Error", 
                                        MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                                }
                            }
                        }
                        if(!RefreshPIDStatic())
                        {
                            MessageBox.Show("Hi-Lo range Setting is invalid!", "Error", 
                                MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                        }
                        timer1.Enabled = true;
                    }
                    e.Handled = false;
                }
                else
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// RefreshPIDStatic rewrites txtSV, txtGraphHigh and txtGraphLow, so text not confirmed
        /// with Enter is discarded. txtMV is rewritten by the next poll.
        /// </summary>
        private void txtStatic_LostFocus(object sender, System.EventArgs e)
        {
            RefreshPIDStatic();
        }

        private void btnSetting_Click(object sender, System.EventArgs e)
        {
            // timer1 is handed to the dialog. After the dialog closes, the static PID display is
            // reloaded from the buffer.
            FormAdam6022Set frmSet = new FormAdam6022Set(ref timer1, ref adamModbus, m_loopBase);
            frmSet.ShowDialog();
            frmSet.Dispose();

            // Polling is off while the static controls are redrawn after the dialog closes.
            timer1.Enabled = false;
            RefreshPIDStatic();
            timer1.Enabled = true;
        }

        private void btnTuning_Click(object sender, System.EventArgs e)
        {
            // The label arrays are passed by ref, so the dialog may change or replace them.
            // RefreshPIDStatic then uses the result.
            FormAdam6022Tune frmTune = new FormAdam6022Tune(ref trackSVValue, 
				ref m_pv1LblHigh, ref m_pv1LblLow,
                ref m_pv2LblHigh, ref m_pv2LblLow, ref timer1, 
				ref adamModbus, m_loopBase);
            frmTune.ShowDialog();
            frmTune.Dispose();

            timer1.Enabled = false;
            RefreshPIDStatic();
            timer1.Enabled = true;
        }

        /// <summary>
        /// While the dialog is open, each tick's RefreshAiChannelValue also feeds frmWaveScan.
        /// Because the dialog receives timer1, the interval is reset to the configured rate
        /// afterwards.
        /// </summary>
        private void btnWaveScan_Click(object sender, System.EventArgs e)
        {
            timer1.Enabled = false;
            // The high, low and unit for each channel come from its cached range code and are
            // passed by ref to the dialog.
            float[] fHigh = new float[m_iAiTotal];
            float[] fLow = new float[m_iAiTotal];
            string[] szUnitName = new string[m_iAiTotal];
            for(int iTemp=0; iTemp<m_iAiTotal; iTemp++)
            {
                AnalogInput.GetRangeHighLow(m_Adam6000Type, m_byAiRange[iTemp], 
                    out fHigh[iTemp], out fLow[iTemp]);
                szUnitName[iTemp] = AnalogInput.GetUnitName(m_Adam6000Type, m_byAiRange[iTemp]);
            }
            // Any earlier dialog reference is dropped before a new one is made.
            if (frmWaveScan != null) 
			{
                frmWaveScan = null;
			}
			frmWaveScan = new FormWaveScan(m_Adam6000Type.ToString(), ref timer1, 
                ref m_bChEnabled, m_iAiTotal, ref fHigh, ref fLow, 
                ref szUnitName, m_iTimeout[3]);
            frmWaveScan.ShowDialog();
            frmWaveScan.Dispose();
			// Cleared after the dialog so that RefreshAiChannelValue stops feeding the graph.
			frmWaveScan = null;
            
            timer1.Interval = m_iTimeout[3];
            timer1.Enabled = true;
        }

        /// <summary>
        /// Reads the eight access-control entries. It stops at the first failure and reports false,
        /// with earlier entries already overwritten. Each byIP must be at most six bytes to fit its
        /// slot.
        /// </summary>
        private bool RefreshSecurity()
        {
            bool bState;
            int iMode;
            byte[] byIP;
            bool ret = false;
            for (int i = 0; i < 8; i++)
            {
                if (adamUDP.Configuration().GetAccessControl_Config(i, out bState, out iMode, out byIP))
                {
                    // Only byIP.Length bytes are copied. The rest of the six-byte slot keeps its
                    // old contents.
                    Array.Copy(byIP, 0, m_SecurityIP[i], 0, byIP.Length);
                    m_SecurityState[i] = bState;
                    m_SecurityMode[i] = iMode;
                    ret = true;
                }
                else
                {
                    ret = false;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Each array needs at least eight entries. There is a 100 ms pause before each write, and
        /// the loop stops after the first failure has been reported.
        /// </summary>
        private bool ApplySecurity(bool[] bState, int[] iMode, byte[][] byIP_MAC)
        {
            bool ret = false;
            // Any null argument returns false before any write.
            if (bState == null || iMode == null || byIP_MAC == null)
                return ret;

            for (int i = 0; i < 8; i++)
            {
                System.Threading.Thread.Sleep(100);
                if (adamUDP.Configuration().SetAccessControl_Config(i, bState[i], iMode[i], byIP_MAC[i]))
                {
                    ret = true;
                }
                else
                {
                    MessageBox.Show("SetAccessControl_Config() failed!", "Error", 
                        MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    ret = false;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// All four fields are checked, so each invalid one gets its own message. Changes go to a
        /// copy, and the list entry is updated only after the module accepts them. Returns true
        /// whenever the input was valid, even if the write itself failed.
        /// </summary>
        private bool ApplyNetwork(string strIP, string strSubnet, string strGateway, string strHostIdle)
        {
            bool bAccepted = true;
            AdamInformation tempOrgInfo = (AdamInformation)m_adamList[m_iIndex];

            AdamInformation adamObject = new AdamInformation();
            // The validators write into this copy, so the list entry stays untouched until the
            // module accepts the change.
            tempOrgInfo.CopyTo(ref adamObject);

            if(!IsValidIP(strIP, ref adamObject))
            {
                MessageBox.Show("The IP address is invalid!", "Error", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                bAccepted = false;
            }
            if(!IsValidSubnet(strSubnet, ref adamObject))
            {
                MessageBox.Show("The subnet address is invalid!", "Error", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                bAccepted = false;
            }
            if(!IsValidGateway(strGateway, ref adamObject))
            {
                MessageBox.Show("The default gateway is invalid!", "Error", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                bAccepted = false;
            }
            if(!IsValidIdle(strHostIdle, ref adamObject))
            {
                // Only the message depends on the version byte. IsValidIdle decides which values
                // pass.
                if(adamObject.HardwareType[(int)AdamInfoIndex.Version] == 0x02)
                {
                    MessageBox.Show("The host idle time must be between 10~255!", "Error", 
                        MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    MessageBox.Show("The host idle time must be between 5~4095!", "Error", 
                        MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
                bAccepted = false;
            }

            if(bAccepted)
            {
                // Network settings are sent first, and a Save command follows only if that
                // succeeded. The Save result is not checked.
                if(UtClass.SetAdamInformationEx(AdamInfoType.Network, m_iTimeout[2], adamObject))
                {
                    UtClass.SetAdamInformationEx(AdamInfoType.Save, m_iTimeout[2], adamObject);
                    FormWait frmWait = new FormWait(8000);
                    frmWait.ShowDialog();
                    frmWait.Dispose();
                    MessageBox.Show("Change network done!", "Information");
                    // For a new IP, the tree is rebuilt from the list and both sockets reconnect
                    // to the new address. Polling is not re-enabled in this branch.
                    if((adamObject.IP[0] != tempOrgInfo.IP[0]) || 
                        (adamObject.IP[1] != tempOrgInfo.IP[1]) || 
                        (adamObject.IP[2] != tempOrgInfo.IP[2]) || 
                        (adamObject.IP[3] != tempOrgInfo.IP[3]) )
                    {
                        adamObject.CopyTo(ref tempOrgInfo);
                        tcpTree.BeginUpdate();
                        FormUDPSearch.ClearNodes(ref tcpTree);
                        for(int i=0; i<m_adamList.Count; i++)
                        {
                            AdamInformation tempInfo = (AdamInformation)m_adamList[i];
                            FormUDPSearch.InsertNode(ref tcpTree, i, tempInfo);
                        }
                        tcpTree.EndUpdate();
                        // The series type is kept from the UDP socket, so both sockets reconnect
                        // as the same module type.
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
                        // Same IP: the list entry is updated and polling resumes.
                        adamObject.CopyTo(ref tempOrgInfo);
                        timer1.Enabled = true;
                    }
                }
                else
                {
                    MessageBox.Show("Change network failed!", "Error", 
                        MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
            }
            return bAccepted;
        }
        /// <summary>
        /// Requires four dot-separated parts of 1..3 characters, each 0..255, and rejects 0.0.0.0.
        /// Bytes are written to adamObject as they are parsed, so a false result leaves the copy
        /// partly changed. Non-digit text makes Convert.ToInt32 throw.
        /// </summary>
        private bool IsValidIP(string i_szIP, ref AdamInformation adamObject)
        {
            int i, iBuffer;
            string[] temp = i_szIP.Split(new char[]{'.'});
            if(temp.Length == 4)
            {
                for(i=0; i<4; i++)
                {
                    if((temp[i].Length > 0) && (temp[i].Length <= 3))
                    {
                        iBuffer = Convert.ToInt32(temp[i]);
                        if(iBuffer >= 0 && iBuffer <= 255)
                        {
                            adamObject.IP[i] = Convert.ToByte(iBuffer);
                        }
                        else
                            return false;
                    }
                    else
                        return false;
                }
                if((adamObject.IP[0] == 0x0) && (adamObject.IP[1] == 0x0) && 
                    (adamObject.IP[2] == 0x0) && (adamObject.IP[3] == 0x0) )
                {
                    return false;
                }
            }
            else
                return false;

            return true;
        }
        private bool IsValidSubnet(string i_szSubnet, ref AdamInformation adamObject)
        {
            int i, j, iBuffer;
            bool bShift1=false;
            string[] temp;
            temp = i_szSubnet.Split(new char[]{'.'});
            if(temp.Length == 4)
            {
                for(i=0; i<4; i++)
                {
                    if((temp[i].Length > 0) && (temp[i].Length <= 3))
                    {
                        iBuffer = Convert.ToInt32(temp[i]);
                        if(iBuffer >= 0 && iBuffer <= 255)
                        {
                            if((i==3) && (iBuffer == 255))
                                return false;
                            adamObject.Subnet[i] = Convert.ToByte(iBuffer);
                            for (j=0;j<8;j++)
                            {
                                // bShift1 becomes true at the first zero bit and stays true across
                                // octets, so any later one bit fails.
                                if ((iBuffer >> (7-j) & 0x01) > 0)
                                {
                                    if(bShift1)
                                        return false;
                                }
                                else
                                {
                                    bShift1 = true;
                                }
                            }
                        }
                        else
                            return false;
                    }
                    else
                        return false;
                }
            }
            else
                return false;

            return true;
        }
        private bool IsValidGateway(string i_szGateway, ref AdamInformation adamObject)
        {
            int i, iBuffer;
            string[] temp;
            temp = i_szGateway.Split(new char[]{'.'});
            if(temp.Length == 4)
            {
                for(i=0; i<4; i++)
                {
                    if((temp[i].Length > 0) && (temp[i].Length <= 3))
                    {
                        iBuffer = Convert.ToInt32(temp[i]);
                        if(iBuffer >= 0 && iBuffer <= 255)
                        {
                            adamObject.Gateway[i] = Convert.ToByte(iBuffer);
                        }
                        else
                            return false;
                    }
                    else
                        return false;
                }
            }
            else
                return false;

            return true;
        }
        /// <summary>
        /// Version byte 0x01 allows 5..4095, 0x02 allows 10..255, and 0x64 allows 5..4095 or 0. Any
        /// other version, or an empty string, fails.
        /// </summary>
        private bool IsValidIdle(string i_szIdleTime, ref AdamInformation adamObject)
        {
            int iBuffer;
            if(i_szIdleTime.Length > 0)
            {
                // Convert.ToInt32 throws on non-numeric text, and the exception reaches the
                // caller.
                iBuffer = Convert.ToInt32(i_szIdleTime);
                if(adamObject.HardwareType[(int)AdamInfoIndex.Version] == 0x01)
                {
                    if(iBuffer >= 5 && iBuffer <= 4095)
                    {
                        adamObject.HostIdleTime = iBuffer;
                        return true;
                    }
                }
                else if(adamObject.HardwareType[(int)AdamInfoIndex.Version] == 0x02)
                {
                    if(iBuffer >= 10 && iBuffer <= 255)
                    {
                        adamObject.HostIdleTime = iBuffer;
                        return true;
                    }
                }
                else if(adamObject.HardwareType[(int)AdamInfoIndex.Version] == 0x64)
                {
                    if(iBuffer >= 5 && iBuffer <= 4095)
                    {
                        adamObject.HostIdleTime = iBuffer;
                        return true;
                    }
                    if(iBuffer == 0)
                    {
                        adamObject.HostIdleTime = iBuffer;
                        return true;
                    }
                }
            }
            return false;
        }
        private void btnSave_Click(object sender, System.EventArgs e)
        {
            SaveConfig();
        }
        /// <summary>
        /// The DataSet name CFG_&lt;type&gt; is the tag LoadConfig checks. Each table has one row
        /// with columns Ch0, Ch1, and so on. Values come from the caches, not from fresh reads.
        /// </summary>
        public void SaveConfig()
        {
            timer1.Enabled = false;
            bool bIOConfiguration = true;
            bool bNetwork = false;
            bool bAccessCtl = false;
            bool bStream = false;
            // The dialog returns which groups to save. Cancelling it restarts polling and saves
            // nothing.
            FormChoose6kSaveConfig dlg = new FormChoose6kSaveConfig(m_Adam6000Type, m_bIsLocalLanModule);
            //have to select config first
            if(dlg.ShowDialog() == DialogResult.OK)
            {
                bIOConfiguration = dlg.bIOConfiguration;
                bNetwork = dlg.bNetwork;
                bAccessCtl = dlg.bAccessCtl;
                bStream = dlg.bStream;
                dlg.Dispose();
                dlg = null;
            }
            else
            {
                dlg.Dispose();
                dlg = null;
                timer1.Enabled = true;
                return;
            }

            SaveFileDialog saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            saveFileDialog1.Filter = "xml files (*.xml)|*.xml";
            saveFileDialog1.FilterIndex = 2 ;
            saveFileDialog1.RestoreDirectory = true ;
            // The default file name matches the DataSet name: CFG_ followed by the module type.
            saveFileDialog1.FileName = "CFG_" + m_Adam6000Type.ToString();

            if(saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                try
                {                        
                    DataSet tempDataSet = new DataSet("CFG_" + m_Adam6000Type.ToString());
                    DataTable tempTable;
                    DataRow tempRow;

                    if(bIOConfiguration)
                    {
                        tempTable = new DataTable("Module");
                        tempTable.Columns.Add("IntegrationTime");
                        tempRow = tempTable.NewRow();
                        // The code is computed from the combo index with the same GVAdam6000 type
                        // used when reading and applying.
                        tempRow["IntegrationTime"] = AnalogInput.GetIntegrationCode(AdamType.GVAdam6000, cbxIntegration.SelectedIndex).ToString();
                        tempTable.Rows.Add(tempRow);
                        tempDataSet.Tables.Add(tempTable);
                        
                        tempTable = new DataTable("AiRange");
                        for(int i=0; i<m_iAiTotal; i++)
                        {
                            tempTable.Columns.Add("Ch" + i.ToString());
                        }
                        tempRow = tempTable.NewRow();
                        // Columns Ch0..Chn were added one per channel, so column i receives
                        // channel i's cached code.
                        for(int i=0; i<tempTable.Columns.Count; i++)
                        {
                            tempRow[i] = m_byAiRange[i].ToString();
                        }
                        tempTable.Rows.Add(tempRow);
                        tempDataSet.Tables.Add(tempTable);

                        tempTable = new DataTable("AiMask");
                        for(int i=0; i<m_iAiTotal; i++)
                        {
                            tempTable.Columns.Add("Ch" + i.ToString());
                        }
                        tempRow = tempTable.NewRow();
                        for(int i=0; i<tempTable.Columns.Count; i++)
                        {
                            // Booleans are written as True or False, which Convert.ToBoolean reads
                            // back in LoadConfig.
                            tempRow[i] = m_bChEnabled[i].ToString();
                        }
                        tempTable.Rows.Add(tempRow);
                        tempDataSet.Tables.Add(tempTable);

                        tempTable = new DataTable("AoRange");
                        for(int i=0; i<m_iAoTotal; i++)
                        {
                            tempTable.Columns.Add("Ch" + i.ToString());
                        }
                        tempRow = tempTable.NewRow();
                        for(int i=0; i<tempTable.Columns.Count; i++)
                        {
                            tempRow[i] = m_byAoRange[i].ToString();
                        }
                        tempTable.Rows.Add(tempRow);
                        tempDataSet.Tables.Add(tempTable);

                        tempTable = new DataTable("AoStartup");
                        for(int i=0; i<m_iAoTotal; i++)
                        {
                            tempTable.Columns.Add("Ch" + i.ToString());
                        }
                        tempRow = tempTable.NewRow();
                        for(int i=0; i<tempTable.Columns.Count; i++)
                        {
                            // Startup values are saved raw, the same counts SetAsStartup writes on
                            // load.
                            tempRow[i] = m_iStartup[i].ToString();
                        }
                        tempTable.Rows.Add(tempRow);
                        tempDataSet.Tables.Add(tempTable);
                    }

                    if (bAccessCtl)
                    { 
                        // Access-control settings are read once, retried once on failure, then
                        // kept for later saves.
                        if(!this.m_bIsRefreshSecurity)
                        {
                            this.m_bIsRefreshSecurity = RefreshSecurity();                               
                            if(!m_bIsRefreshSecurity)
                                m_bIsRefreshSecurity = RefreshSecurity();//try again
                        }

                        if (m_bIsRefreshSecurity)
                        {
                            // SecurityState and SecurityMode each have one column per entry,
                            // IP0..IP7.
                            tempTable = new DataTable("SecurityState");
                            for (int i = 0; i < m_SecurityState.Length; i++)
                            {
                                tempTable.Columns.Add("IP"+i.ToString());
                            }
                            tempRow = tempTable.NewRow();
                            for (int i = 0; i < tempTable.Columns.Count; i++)
                            {
                                tempRow[i] = m_SecurityState[i].ToString();
                            }
                            tempTable.Rows.Add(tempRow);
                            tempDataSet.Tables.Add(tempTable);
                            
                            tempTable = new DataTable("SecurityMode");
                            for (int i = 0; i < m_SecurityMode.Length; i++)
                            {
                                tempTable.Columns.Add("IP" + i.ToString());
                            }
                            tempRow = tempTable.NewRow();
                            for (int i = 0; i < tempTable.Columns.Count; i++)
                            {
                                tempRow[i] = m_SecurityMode[i].ToString();
                            }
                            tempTable.Rows.Add(tempRow);
                            tempDataSet.Tables.Add(tempTable);

                            // Each entry gets its own table, SecurityIP0..SecurityIP7, with one
                            // column per byte of the six-byte slot.
                            for (int j = 0; j < 8; j++)
                            {
                                tempTable = new DataTable("SecurityIP" + j.ToString());
                                for (int i = 0; i < m_SecurityIP[j].Length; i++)
                                {
                                    tempTable.Columns.Add("IP" + i.ToString());
                                }
                                tempRow = tempTable.NewRow();
                                for (int i = 0; i < tempTable.Columns.Count; i++)
                                {
                                    tempRow[i] = m_SecurityIP[j][i].ToString();
                                }
                                tempTable.Rows.Add(tempRow);
                                tempDataSet.Tables.Add(tempTable);
                            }
                        }
                        else
                            MessageBox.Show("RefreshSecurity() failed! Support firmware : after V3.01.", "Error", 
                                MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    }
                    // Only modules from the search list have an m_adamList entry to save.
                    if(bNetwork && m_bIsLocalLanModule)
                    {
                        // The network values come from the search list entry, not from the module.
                        AdamInformation adamInfoTemp = (AdamInformation)m_adamList[m_iIndex];
                        tempTable = new DataTable("Network");
                        tempTable.Columns.Add("IP");
                        tempTable.Columns.Add("Subnet");
                        tempTable.Columns.Add("Gateway");
                        tempTable.Columns.Add("HostIdle");
                        tempRow = tempTable.NewRow();
                        tempRow["IP"] = string.Format("{0}.{1}.{2}.{3}",   
                            adamInfoTemp.IP[0],
                            adamInfoTemp.IP[1],
                            adamInfoTemp.IP[2],
                            adamInfoTemp.IP[3] );
                        tempRow["Subnet"] = string.Format("{0}.{1}.{2}.{3}",   
                            adamInfoTemp.Subnet[0],
                            adamInfoTemp.Subnet[1],
                            adamInfoTemp.Subnet[2],
                            adamInfoTemp.Subnet[3] );
                        tempRow["Gateway"] = string.Format("{0}.{1}.{2}.{3}",   
                            adamInfoTemp.Gateway[0],
                            adamInfoTemp.Gateway[1],
                            adamInfoTemp.Gateway[2],
                            adamInfoTemp.Gateway[3] );
                        tempRow["HostIdle"] = adamInfoTemp.HostIdleTime.ToString();
                        tempTable.Rows.Add(tempRow);
                        tempDataSet.Tables.Add(tempTable);
                    }
                    
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    // The file is written once, after all chosen tables are built. A failure
                    // anywhere in the try lands in the catch below.
                    ClassBasicFcn.SaveXmlDataset(saveFileDialog1.FileName, ref tempDataSet);
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
                catch(Exception exce)
                {
                    // Any exception shows its message, and polling is still restarted below.
                    string szErr = exce.Message;
                    string szTitle = "Exception";
                    MessageBox.Show(szErr, szTitle, 
                        MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
            }
            timer1.Enabled = true;
        }

        private void btnLoad_Click(object sender, System.EventArgs e)
        {
            LoadConfig();
        }
        /// <summary>
        /// Settings are applied in this order: integration, mask, AI ranges, AO ranges, startup
        /// values, access control, and network last. Missing tables are skipped.
        /// </summary>
        public void LoadConfig()
        {
            timer1.Enabled = false;

            // The prompt tracks progress with IncreaseBar as each group is applied.
            FormPrompt frmPrompt = new FormPrompt();
            frmPrompt.label1.Text = "Loading configuration.....";

            OpenFileDialog openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            openFileDialog1.Filter = "xml files (*.xml)|*.xml";
            openFileDialog1.FilterIndex = 0 ;
            openFileDialog1.RestoreDirectory = true;

            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                try
                {                    
                    m_UpdateForm.Update();
                    frmPrompt.Show();
                    frmPrompt.IncreaseBar(10);
                    frmPrompt.Update();

                    DataSet loadDataset;
                    // A false result applies nothing from the file.
                    if(ClassBasicFcn.GetXmlDataset(openFileDialog1.FileName, out loadDataset))
                    {
                        // The file must have been saved for the same module type.
                        if(loadDataset.DataSetName != "CFG_" + m_Adam6000Type.ToString())
                        {
                            MessageBox.Show("The file is illegal!\nPlease select the configuration file of " + 
                                m_Adam6000Type.ToString(), "Error", MessageBoxButtons.OK, 
                                MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                            if (frmPrompt != null)
                            {
                                frmPrompt.Close();
                                frmPrompt = null;
                            }
                            return;
                        }
                        m_UpdateForm.Update();
                        frmPrompt.IncreaseBar(20);
                        frmPrompt.Update();
                        DataTable tempTable;
                        DataRow tempRow;

                        tempTable = (DataTable)loadDataset.Tables["Module"];
                        if(tempTable != null)
                        {
                            // The stored code is applied silently, and ApplyIntegration then reads
                            // the combo back from the module.
                            ApplyIntegration(Convert.ToByte(tempTable.Rows[0]["IntegrationTime"].ToString()), false);
                        }
                        m_UpdateForm.Update();
                        frmPrompt.IncreaseBar(30);
                        frmPrompt.Update();
                        // The mask goes before the ranges because the range loop reads
                        // m_bChEnabled, which ApplyCh refreshes from the module. Ranges of
                        // disabled channels are not applied.
                        tempTable = (DataTable)loadDataset.Tables["AiMask"];
                        if(tempTable != null)
                        {
                            // The array length follows the file's column count, not m_iAiTotal.
                            bool[] bChEnabled = new bool[tempTable.Columns.Count];
                            tempRow = tempTable.Rows[0];
                            for(int i=0; i<tempTable.Columns.Count; i++)
                            {
                                bChEnabled[i] = Convert.ToBoolean(tempRow[i]);
                            }
                            ApplyCh(bChEnabled, false);
                        }
                        m_UpdateForm.Update();
                        frmPrompt.IncreaseBar(40);
                        frmPrompt.Update();
                        tempTable = (DataTable)loadDataset.Tables["AiRange"];
                        if(tempTable != null)
                        {
                            tempRow = tempTable.Rows[0];
                            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                            for(int i=0; i<tempTable.Columns.Count; i++)
                            {
                                if(m_bChEnabled[i])
                                {
                                    if(i == (tempTable.Columns.Count - 1))
                                    {
                                        // The stored code becomes a table position through
                                        // GetRangeIndex, and ApplyAIConfig turns it back into a
                                        // code before writing.
                                        ApplyAIConfig(i, 
                                            AnalogInput.GetRangeIndex(m_Adam6000Type, Convert.ToByte(tempRow[i])), 
                                            false);
                                    }
                                    else
                                    {
                                        ApplyAIConfig(i,
                                            AnalogInput.GetRangeIndex(m_Adam6000Type, Convert.ToByte(tempRow[i])), 
                                            false);
                                    }                                    
                                }
                            }
                            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                        }
                        m_UpdateForm.Update();
                        frmPrompt.IncreaseBar(50);
                        frmPrompt.Update();
                        // Silent ApplyAOConfig calls leave the cached AO ranges as they were.
                        tempTable = (DataTable)loadDataset.Tables["AoRange"];
                        if(tempTable != null)
                        {
                            tempRow = tempTable.Rows[0];
                            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                            for(int i=0; i<tempTable.Columns.Count; i++)
                            {
                                if(i == (tempTable.Columns.Count - 1))
                                {
                                    // The same code-to-position round trip is used for the output
                                    // ranges.
                                    ApplyAOConfig(i, 
                                        AnalogOutput.GetRangeIndex(m_Adam6000Type, Convert.ToByte(tempRow[i])), 
                                        false);

                                }
                                else
                                {
                                    ApplyAOConfig(i, 
                                        AnalogOutput.GetRangeIndex(m_Adam6000Type, Convert.ToByte(tempRow[i])), 
                                        false);
                                }
                            }
                            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                        }
                        m_UpdateForm.Update();
                        frmPrompt.IncreaseBar(60);
                        frmPrompt.Update();
                        tempTable = (DataTable)loadDataset.Tables["AoStartup"];
                        if(tempTable != null)
                        {
                            tempRow = tempTable.Rows[0];
                            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                            for(int i=0; i<tempTable.Columns.Count; i++)
                            {
                                if(i == (tempTable.Columns.Count - 1))
                                {
                                    // File values are raw counts. SetAsStartup clamps anything
                                    // above 4095.
                                    SetAsStartup(i, Convert.ToInt32(tempRow[i]), false);
                                }
                                else
                                {
                                    SetAsStartup(i, Convert.ToInt32(tempRow[i]), false);
                                }
                            }
                            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                        }

                        frmPrompt.IncreaseBar(80);
                        frmPrompt.Update();
                        // All three kinds of table must be present.
                        if (loadDataset.Tables["SecurityState"] != null && loadDataset.Tables["SecurityMode"] != null && loadDataset.Tables["SecurityIP0"] != null)
                        {
                            bool[] bState = null;
                            tempTable = (DataTable)loadDataset.Tables["SecurityState"];
                            if (tempTable != null)
                            {
                                bState = new bool[tempTable.Columns.Count];
                                tempRow = tempTable.Rows[0];
                                for (int i = 0; i < tempTable.Columns.Count; i++)
                                {
                                    bState[i] = Convert.ToBoolean(tempRow[i]);
                                }
                            }

                            int[] iMode = null;
                            tempTable = (DataTable)loadDataset.Tables["SecurityMode"];
                            if (tempTable != null)
                            {
                                iMode = new int[tempTable.Columns.Count];
                                tempRow = tempTable.Rows[0];
                                for (int i = 0; i < tempTable.Columns.Count; i++)
                                {
                                    iMode[i] = Convert.ToInt32(tempRow[i]);
                                }
                            }
                            // Slots whose SecurityIPn table is missing stay null and are passed to
                            // ApplySecurity as they are.
                            byte[][] byIP_MACS = new byte[8][];
                            for (int i = 0; i < 8; i++)
                            {
                                tempTable = (DataTable)loadDataset.Tables["SecurityIP" + i.ToString()];
                                if (tempTable != null)
                                {
                                    byIP_MACS[i] = new byte[tempTable.Columns.Count];
                                    tempRow = tempTable.Rows[0];
                                    for (int j = 0; j < tempTable.Columns.Count; j++)
                                    {
                                        byIP_MACS[i][j] = Convert.ToByte(tempRow[j]);
                                    }
                                }
                            }
                            // The password is checked only in save/load mode and only until it has
                            // passed once. If the TLS mode cannot be read, it falls back to
                            // Disable.
                            if (this.m_bIsJustSaveLoad && this.m_bPwdPass == false)
                            {
                                TlsSecurityMode tlsSecurityMode;
                                if (!UtPasswordUtility.GetTlsSecurityModeEnable(ref adamUDP, out tlsSecurityMode))
                                {
                                    tlsSecurityMode = TlsSecurityMode.Disable;
                                }
                                AdamInformation adamInfo = (AdamInformation)m_adamList[this.m_iIndex];
                                // The result is kept in m_bPwdPass, so after a pass a later load
                                // in this form does not ask again.
                                this.m_bPwdPass = UtPasswordUtility.ValidatePasswordWithPreSetValue(ref m_tlsServer, adamUDP.GetIP(), AdamType.GVAdam6000, ref adamInfo, tlsSecurityMode, null);
                                frmPrompt.Update();
                                m_UpdateForm.Update();
                            }

                            if (this.m_bPwdPass)
                            {
                                // Success clears the cached read so the next save reads the
                                // settings anew.
                                if (ApplySecurity(bState, iMode, byIP_MACS) == true)
                                    this.m_bIsRefreshSecurity = false;
                                else
                                    MessageBox.Show("ApplySecurity() failed!  Support firmware : after V3.01.", "Error", 
                                        MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                            }
                            else
                            {
                                MessageBox.Show("Password is incorrect. ApplySecurity() failed!", "Error",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                            }
                            m_UpdateForm.Update();
                        }
                        frmPrompt.IncreaseBar(100);
                        frmPrompt.Update();
                        System.Threading.Thread.Sleep(100);
                        frmPrompt.Close();
                        frmPrompt = null;
                        // Network comes last because it may reconnect the sockets to a new IP.
                        // Success returns before the final timer restart.
                        if (m_bIsLocalLanModule)
                        {
                            tempTable = (DataTable)loadDataset.Tables["Network"];
                            if(tempTable != null)
                            {
                                string szIP = tempTable.Rows[0]["IP"].ToString();
                                string szSubnet = tempTable.Rows[0]["Subnet"].ToString();
                                string szGateway = tempTable.Rows[0]["Gateway"].ToString();
                                string szHostIdle = tempTable.Rows[0]["HostIdle"].ToString();
                                // Because of that, the failure box below appears only for invalid
                                // fields.
                                if (ApplyNetwork(szIP, szSubnet, szGateway, szHostIdle))
                                {
                                    return;
                                }
                                MessageBox.Show("ApplyNetwork() failed!", "Error", MessageBoxButtons.OK, 
                                    MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                            }
                        }
                    }
                }
                catch(Exception exce)
                {
                    // Any exception, such as a bad value in a table or a failed conversion, ends
                    // the load and leaves the groups already applied in place.
                    string szErr = exce.Message;
                    string szTitle = "Exception";
                    MessageBox.Show(szErr, szTitle, MessageBoxButtons.OK, 
                        MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    // The prompt is closed on exceptions as well.
                    if (frmPrompt != null)
                    {
                        frmPrompt.Close();
                        frmPrompt = null;
                    }
                }
            }
            // The early returns above skip this restart.
            timer1.Enabled = true;
        }
    }
}
