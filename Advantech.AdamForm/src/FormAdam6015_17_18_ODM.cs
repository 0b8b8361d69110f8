/*
 * Hosts a Windows Forms page that configures and polls one analog-input module of type ADAM_6015,
 * ADAM_6017 or ADAM_6018 through two sockets. adamUDP carries configuration calls: ranges,
 * integration, channel and average masks, streaming and access control. adamModbus carries live
 * register reads and coil writes. A constructor fills the type-dependent controls through
 * InitialConstructor, and the Load handler copies device settings into the caches m_byRange,
 * m_bChEnabled and m_bAveEnabled. timer1 then polls whichever tab is selected and turns raw
 * registers into text using those caches. Handlers that talk to the device stop timer1 first and
 * restart it afterwards, and SaveConfig and LoadConfig move settings to and from an XML DataSet
 * named after the module type.
 */
using System;
using System.IO;
using System.Data;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.IO.Ports;
using System.Net.Sockets;
using Advantech.Adam;
using Advantech.Graph;
using Advantech.IOUserCtl;

namespace Advantech.AdamForm
{
    /// <summary>
    /// The three constructors differ in which sockets, tree and list they receive, and in three
    /// flags: m_bIsLocalLanModule, m_bIsJustSaveLoad and m_bPwdPass. Item 0 of the status strip
    /// shows the model, item 1 shows the polling state, and item 2 collects the failure notes that
    /// the Refresh methods append.
    /// </summary>
    public class FormAdam6015_17_18_ODM : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnApplyIntegration;
        private System.Windows.Forms.ComboBox cbxIntegration;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Button btnApplyConfig;
        private System.Windows.Forms.ComboBox cbxChannel;
        private System.Windows.Forms.ComboBox cbxInputRange;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TabControl tabControlChannel;
        private System.Windows.Forms.TabPage tabPageChannel;
        private System.Windows.Forms.Panel panelDO;
        private Advantech.Graph.AdamLight adamLightDO7;
        private Advantech.Graph.AdamLight adamLightDO6;
        private Advantech.Graph.AdamLight adamLightDO5;
        private Advantech.Graph.AdamLight adamLightDO4;
        private Advantech.Graph.AdamLight adamLightDO3;
        private Advantech.Graph.AdamLight adamLightDO2;
        private Advantech.Graph.AdamLight adamLightDO1;
        private Advantech.Graph.AdamLight adamLightDO0;
        private System.Windows.Forms.Button btnCh7;
        private System.Windows.Forms.Button btnCh6;
        private System.Windows.Forms.Button btnCh5;
        private System.Windows.Forms.Button btnCh4;
        private System.Windows.Forms.Button btnCh3;
        private System.Windows.Forms.Button btnCh2;
        private System.Windows.Forms.Button btnCh1;
        private System.Windows.Forms.Button btnCh0;
        private System.Windows.Forms.Button btnApplyCh;
        private System.Windows.Forms.TextBox txtCh7;
        private System.Windows.Forms.CheckBox chkboxCh7;
        private System.Windows.Forms.TextBox txtCh6;
        private System.Windows.Forms.CheckBox chkboxCh6;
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
        private System.Windows.Forms.TabPage tabPageAveSetting;
        private System.Windows.Forms.TextBox txtAve;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btnApplyAve;
        private System.Windows.Forms.TextBox txtAve7;
        private System.Windows.Forms.CheckBox chkboxAve7;
        private System.Windows.Forms.TextBox txtAve6;
        private System.Windows.Forms.CheckBox chkboxAve6;
        private System.Windows.Forms.TextBox txtAve5;
        private System.Windows.Forms.CheckBox chkboxAve5;
        private System.Windows.Forms.TextBox txtAve4;
        private System.Windows.Forms.CheckBox chkboxAve4;
        private System.Windows.Forms.TextBox txtAve3;
        private System.Windows.Forms.CheckBox chkboxAve3;
        private System.Windows.Forms.TextBox txtAve2;
        private System.Windows.Forms.CheckBox chkboxAve2;
        private System.Windows.Forms.TextBox txtAve1;
        private System.Windows.Forms.CheckBox chkboxAve1;
        private System.Windows.Forms.TextBox txtAve0;
        private System.Windows.Forms.CheckBox chkboxAve0;
        private System.Windows.Forms.TabPage tabPageModbusCur;
        private System.Windows.Forms.ListView listViewModbusCur;
        private System.Windows.Forms.TabPage tabPageModbusMax;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button btnMaxRstCh7;
        private System.Windows.Forms.Button btnMaxRstCh6;
        private System.Windows.Forms.Button btnMaxRstCh5;
        private System.Windows.Forms.Button btnMaxRstCh4;
        private System.Windows.Forms.Button btnMaxRstCh3;
        private System.Windows.Forms.Button btnMaxRstCh2;
        private System.Windows.Forms.Button btnMaxRstCh1;
        private System.Windows.Forms.Button btnMaxRstCh0;
        private System.Windows.Forms.ListView listViewModbusMax;
        private System.Windows.Forms.TabPage tabPageModbusMin;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Button btnMinRstCh7;
        private System.Windows.Forms.Button btnMinRstCh6;
        private System.Windows.Forms.Button btnMinRstCh5;
        private System.Windows.Forms.Button btnMinRstCh4;
        private System.Windows.Forms.Button btnMinRstCh3;
        private System.Windows.Forms.Button btnMinRstCh2;
        private System.Windows.Forms.Button btnMinRstCh1;
        private System.Windows.Forms.Button btnMinRstCh0;
        private System.Windows.Forms.ListView listViewModbusMin;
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
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ColumnHeader columnHeader7;
        private System.Windows.Forms.ColumnHeader columnHeader8;
        private System.Windows.Forms.ColumnHeader columnHeader9;
        private System.Windows.Forms.ColumnHeader columnHeader10;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnCJCCalib;
        private System.Windows.Forms.Button btnSpanCalib;
        private System.Windows.Forms.Button btnZeroCalib;
        private System.Windows.Forms.Label lblTitle;
        /// <summary>
        /// Drives polling through timer1_Tick. Its interval is always set from m_iTimeout[3].
        /// Nearly every device-facing handler turns it off on entry and back on at exit, even if
        /// polling had been suspended after repeated failures.
        /// </summary>
        private System.Windows.Forms.Timer timer1;

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Shared with the owning window and updated in place. InitialConstructor writes item 0,
        /// timer1_Tick rewrites item 1 on each tick, and the Refresh methods append to the text of
        /// item 2 without ever clearing it.
        /// </summary>
        private StatusStrip m_statusBarMain;
        /// <summary>
        /// Socket for configuration calls through AnalogInput() and Configuration(). ApplyNetwork
        /// reconnects it when a loaded configuration changes the module's IP.
        /// </summary>
        private AdamSocket adamUDP;
        /// <summary>
        /// Socket for Modbus register and coil access. It stays null when the save/load-only
        /// constructor is used, and timer1_Tick reconnects it over TCP when a poll fails and
        /// Connected is false.
        /// </summary>
        private AdamSocket adamModbus;
        private Adam6000Type m_Adam6000Type;
        /// <summary>
        /// Element 2 is passed as the timeout to UtClass.SetAdamInformationEx. Element 3 becomes
        /// the polling interval of timer1, both at load and after the trend-log dialog closes.
        /// </summary>
        private Int32[] m_iTimeout;

        /// <summary>
        /// Number of analog channels reported by AnalogInput.GetChannelTotal. It sizes every
        /// per-channel cache, and it is also the index of the "All" entry appended to cbxChannel,
        /// which is how the handlers tell a single channel from all of them.
        /// </summary>
        private Int32 m_iAiTotal;
        /// <summary>
        /// Number of digital outputs reported by DigitalOutput.GetChannelTotal. RefreshLight reads
        /// this many coils and skips the read entirely when the value is 0.
        /// </summary>
        private Int32 m_iDoTotal;
        /// <summary>
        /// Count of consecutive failed polls. A success or a tab change resets it to 0, and once it
        /// exceeds 5, timer1_Tick suspends polling.
        /// </summary>
        private Int32 m_iFailCount;
        /// <summary>
        /// Count of successful polls since load. It is shown in the status strip, and every time it
        /// reaches a multiple of 50, timer1_Tick forces a garbage collection.
        /// </summary>
        private Int32 m_iScanCount;
        /// <summary>
        /// Cached enable flags, one per channel, copied from the device by RefreshChannelEnabled.
        /// Disabled channels are skipped when values are displayed, and this array is what
        /// SaveConfig writes as AiMask.
        /// </summary>
        private bool[] m_bChEnabled;
        /// <summary>
        /// Cached range code per channel, written only by RefreshChannelRange. Every scaling,
        /// format, unit and range-name lookup in this class reads it, so it must be refreshed after
        /// any range change or displayed values use the old scale.
        /// </summary>
        private byte[] m_byRange;
        /// <summary>
        /// Cached average-set flags, one per channel, copied from the device by
        /// RefreshAverageSetting.
        /// </summary>
        private bool[] m_bAveEnabled;
        /// <summary>
        /// True when at least one channel belongs to the average set. RefreshAverageSetting
        /// computes it, and RefreshAverageValue and RefreshModbusValue use it to choose between a
        /// real value and placeholders.
        /// </summary>
        private bool m_bAverage;
        /// <summary>
        /// Range code the device reports for input index 8, which the average register is scaled
        /// with.
        /// </summary>
        private byte m_byAveRange;
        private Button btnWaveScan;
        /// <summary>
        /// Description shown for the average row, built in RefreshAverageSetting as "Ave[" plus the
        /// comma-separated member channels, then "] " and the range name.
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
        /// Non-null only while the trend-log dialog opened by btnWaveScan_Click is alive. While it
        /// is set, RefreshChannelValue forwards every set of scaled values to it.
        /// </summary>
        private FormWaveScan frmWaveScan;

        /// <summary>
        /// Data-streaming interval cached by RefreshStreamEvent for SaveConfig. InitialConstructor
        /// sets it to 50 until the device has been read.
        /// </summary>
        private Int32 m_StreamInterval;

        /// <summary>
        /// Streaming host IPs, one per slot, cached by RefreshStreamEvent for SaveConfig.
        /// </summary>
        private String[] m_StreamIP;

        /// <summary>
        /// Streaming enable mask, one per host slot, cached alongside m_StreamIP.
        /// </summary>
        private Boolean[] m_StreamMask;

        /// <summary>
        /// True once the stream cache holds device data. SaveConfig then reuses the cache instead
        /// of querying again, and a successful ApplyStreamEvent during load clears the flag so the
        /// next save reads fresh values.
        /// </summary>
        private Boolean m_bIsRefreshStreamEvent;

        /// <summary>
        /// Per-entry access-control state cached by RefreshSecurity for SaveConfig.
        /// </summary>
        private Boolean[] m_SecurityState;

        /// <summary>
        /// Per-entry access-control mode cached by RefreshSecurity.
        /// </summary>
        private Int32[] m_SecurityMode;

        /// <summary>
        /// Eight access-control address entries of six bytes each. InitialConstructor allocates
        /// them, and RefreshSecurity copies the device's bytes into them.
        /// </summary>
        private Byte[][] m_SecurityIP;

        /// <summary>
        /// Same caching rule as m_bIsRefreshStreamEvent, applied to the access-control arrays.
        /// </summary>
        private Boolean m_bIsRefreshSecurity;

        /// <summary>
        /// Device tree of the owning window. ApplyNetwork rebuilds it from m_adamList when a loaded
        /// configuration changes the module's IP.
        /// </summary>
        private TreeView tcpTree;

        /// <summary>
        /// List of AdamInformation entries shared with the owning window. Entry m_iIndex describes
        /// this module and supplies the network data read by SaveConfig and ApplyNetwork.
        /// </summary>
        private ArrayList m_adamList;

        private Int32 m_iIndex;
        /// <summary>
        /// False only when the remote-module constructor was used. It hides the network option in
        /// the save chooser and skips the Network table on load, since that path has no list entry
        /// to read or update.
        /// </summary>
        private Boolean m_bIsLocalLanModule;
        /// <summary>
        /// True only for the save/load-only constructor. timer1_Tick then disables the timer on its
        /// first tick, so that instance never polls.
        /// </summary>
        private Boolean m_bIsJustSaveLoad;
        /// <summary>
        /// Whether access-control data may be written during LoadConfig. The save/load-only
        /// constructor starts it as false, and it becomes true only after
        /// UtPasswordUtility.Tool_VerifyPassword accepts the module's password.
        /// </summary>
        Boolean m_bPwdPass;
        //for non local updating
        Form m_UpdateForm;

        /// <summary>
        /// Constructor for a module found on the local network. It keeps references to the owner's
        /// status strip, tree, list and both sockets. Device reads are deferred to the Load
        /// handler.
        /// </summary>
        public FormAdam6015_17_18_ODM(ref StatusStrip statusBarMain, ref TreeView tree, Int32 i_iIndex, ref ArrayList adamList, ref AdamSocket adamUDP, ref AdamSocket adamModbus, Adam6000Type i_Adam6000Type, Int32[] i_iTimeout)
        {
            // The wait cursor stays up until the Load handler has finished the initial device
            // reads and restores the default cursor.
            Cursor.Current = Cursors.WaitCursor;

            InitializeComponent();

            this.m_statusBarMain = statusBarMain;
            this.adamUDP = adamUDP;
            this.adamModbus = adamModbus;
            this.m_Adam6000Type = i_Adam6000Type;
            this.m_iTimeout = i_iTimeout;

            tcpTree = tree;
            m_iIndex = i_iIndex;
            m_adamList = adamList;
            // This instance polls, can save and load network settings, and may write access
            // control without a password prompt. Form repaints during LoadConfig target the form
            // itself.
            m_bIsLocalLanModule = true;
            m_bIsJustSaveLoad = false;
            m_bPwdPass = true;
            m_UpdateForm = this;

            // Must run after m_Adam6000Type and m_statusBarMain are assigned, because
            // InitialConstructor reads the type and writes status item 0.
            InitialConstructor();
        }

        //
        // Constructor of Without SaveConfig and LoadConfig and Network
        //
        public FormAdam6015_17_18_ODM(ref StatusStrip statusBarMain, ref TreeView tree, Int32 i_iIndex, ref ArrayList adamList, ref AdamSocket adamUDP, Adam6000Type i_Adam6000Type, Int32[] i_iTimeout, Form i_UpdateForm)
        {
            // This instance is only for save and load. It gets no Modbus socket, stops polling on
            // its first tick, and asks for the password before writing access control.
            Cursor.Current = Cursors.WaitCursor;

            InitializeComponent();

            this.m_statusBarMain = statusBarMain;
            // adamModbus is not assigned here and stays null. ApplyNetwork checks for that before
            // reconnecting it.
            this.adamUDP = adamUDP;
            this.m_Adam6000Type = i_Adam6000Type;
            this.m_iTimeout = i_iTimeout;
            tcpTree = tree;
            m_iIndex = i_iIndex;
            m_adamList = adamList;
            m_bIsLocalLanModule = true;
            m_bIsJustSaveLoad = true;
            m_bPwdPass = false;
            // LoadConfig repaints this window between steps, so the caller's form stays responsive
            // while the configuration is applied.
            m_UpdateForm = i_UpdateForm;
            InitialConstructor();

            #region contructor

            // Performs the same device reads as the Load handler, apart from channel values and
            // the calibration switch. This fills the caches that SaveConfig and LoadConfig depend
            // on during construction.
            this.cbxChannel.SelectedIndex = -1;
            if (this.m_Adam6000Type == Adam6000Type.ADAM_6017 || this.m_Adam6000Type == Adam6000Type.ADAM_6018)
            {
                // Channel 7 is read only for ADAM_6017 and ADAM_6018, the types whose channel-7
                // controls stay visible. Reading from 7 down to 1 without touching the combo
                // leaves channel 0 for the selection change below.
                this.RefreshChannelRange(7, false);
            }
            this.RefreshChannelRange(6, false);
            this.RefreshChannelRange(5, false);
            this.RefreshChannelRange(4, false);
            this.RefreshChannelRange(3, false);
            this.RefreshChannelRange(2, false);
            this.RefreshChannelRange(1, false);
            // Setting index 0 fires cbxChannel_SelectedIndexChanged. That handler reads channel 0
            // with combo refresh enabled, then turns timer1 on. The first tick switches the timer
            // off again because m_bIsJustSaveLoad is true.
            this.cbxChannel.SelectedIndex = 0;

            this.RefreshIntegration();
            this.RefreshChannelEnabled();
            this.m_iFailCount = 0;
            this.m_iScanCount = 0;
            // Element 3 of the caller's timeout array is the polling period.
            this.timer1.Interval = this.m_iTimeout[3];

            this.RefreshAverageSetting();

            #endregion

            // Restores the cursor here, because this constructor's instance may never raise Load.
            Cursor.Current = Cursors.Default;
        }

        //
        // Constructor of Remote LAN Module
        //
        public FormAdam6015_17_18_ODM(ref StatusStrip statusBarMain, ref AdamSocket adamUDP, ref AdamSocket adamModbus, Adam6000Type i_Adam6000Type, Int32[] i_iTimeout)
        {
            // Constructor for a module reached outside the local list. There is no tree, list or
            // list index, so m_bIsLocalLanModule is false, and network data is neither offered for
            // saving nor applied on load.
            Cursor.Current = Cursors.WaitCursor;

            InitializeComponent();

            this.m_statusBarMain = statusBarMain;
            this.adamUDP = adamUDP;
            this.adamModbus = adamModbus;
            this.m_Adam6000Type = i_Adam6000Type;
            this.m_iTimeout = i_iTimeout;

            // tcpTree and m_adamList are null here. Any code path that uses them is guarded by
            // m_bIsLocalLanModule.
            tcpTree = null;
            m_iIndex = 0;
            m_adamList = null;
            m_bIsLocalLanModule = false;
            m_bIsJustSaveLoad = false;
            m_bPwdPass = true;
            m_UpdateForm = this;

            InitialConstructor();
        }

        // Check ODM firmware version for ADAM-6015/6017/6018
        private Boolean CheckODMVersion(String szODMVersion) {
            String szFW;
            // Queries the firmware string over adamUDP and compares only its first five characters
            // with the argument. A failed query returns false, and a longer string whose first
            // five characters equal the argument counts as a match.
            if (adamUDP.Configuration().GetFirmwareVer(out szFW)) {
                if (szFW.Substring(0, 5) == szODMVersion) {
                    return true;
                }
            }
            return false;
        }

        // for bug of inconsistence between compare function and enable zero/span calibration interface.
        public void EnableCalibration(Boolean bEnable)
        {
            // Called from the Load handler with ClassBasicFcn.GetEnableCalibrationKey(). The Zero,
            // Span and CJC buttons all sit inside gbxCalibration, so this switches all three
            // together.
            gbxCalibration.Enabled = bEnable;
        }

        /// <summary>
        /// Builds every control whose content depends on the module type, and allocates the
        /// per-channel caches with m_iAiTotal elements. All three constructors call it right after
        /// InitializeComponent.
        /// </summary>
        private void InitialConstructor()
        {
            Int32 i, iModbusAddr;
            // The range combo is filled in range-index order, so cbxInputRange.SelectedIndex is a
            // range index. AnalogInput.GetRangeCode turns it into a device code, and GetRangeIndex
            // turns a code back into an index.
            Int32 iRangeTotal = AnalogInput.GetRangeTotal(m_Adam6000Type);
            for (i = 0; i < iRangeTotal; i++)
            {
                String szText;
                Byte byIndex = AnalogInput.GetRangeCode(m_Adam6000Type, i);
                szText = AnalogInput.GetRangeName(m_Adam6000Type, byIndex);
                this.cbxInputRange.Items.Add(szText);
            }

            // ADAM_6015 hides its channel-7 analog and average controls, the channel-7 max/min
            // reset buttons, the whole digital-output panel and the CJC button.
            if (m_Adam6000Type == Adam6000Type.ADAM_6015)
            {
                this.lblTitle.Text = "ADAM-6015 (MODBUS)";
                this.chkboxCh7.Visible = false;
                this.txtCh7.Visible = false;
                this.panelDO.Visible = false;
                this.btnCJCCalib.Visible = false;
                this.chkboxAve7.Visible = false;
                this.txtAve7.Visible = false;
                this.btnMaxRstCh7.Visible = false;
                this.btnMinRstCh7.Visible = false;
                this.m_statusBarMain.Items[0].Text = "ADAM-6015:";
            }
            else if (m_Adam6000Type == Adam6000Type.ADAM_6017)
            {
                // ADAM_6017 keeps only digital outputs 0 and 1 and hides the CJC button. ADAM_6018
                // hides nothing.
                this.lblTitle.Text = "ADAM-6017 (MODBUS)";
                this.btnCh2.Visible = false;
                this.adamLightDO2.Visible = false;
                this.btnCh3.Visible = false;
                this.adamLightDO3.Visible = false;
                this.btnCh4.Visible = false;
                this.adamLightDO4.Visible = false;
                this.btnCh5.Visible = false;
                this.adamLightDO5.Visible = false;
                this.btnCh6.Visible = false;
                this.adamLightDO6.Visible = false;
                this.btnCh7.Visible = false;
                this.adamLightDO7.Visible = false;
                this.btnCJCCalib.Visible = false;
                this.m_statusBarMain.Items[0].Text = "ADAM-6017:";
            }
            else
            {
                this.lblTitle.Text = "ADAM-6018 (MODBUS)";
                this.m_statusBarMain.Items[0].Text = "ADAM-6018:";
            }

            // Both totals come from the library for the chosen type, and everything sized per
            // channel below depends on them.
            m_iAiTotal = AnalogInput.GetChannelTotal(m_Adam6000Type);
            m_iDoTotal = DigitalOutput.GetChannelTotal(m_Adam6000Type);

            // One "Current" row is created per channel, labelled 40001 upward. If m_iAiTotal is 7,
            // the rows are 40001 to 40007. Numeric columns start as placeholder asterisks until
            // the first poll of that tab.
            iModbusAddr = 40000;
            for (i = 0; i < m_iAiTotal; i++)
            {
                this.cbxChannel.Items.Add(i.ToString());
                iModbusAddr++;
                this.listViewModbusCur.Items.Add(new ListViewItem(iModbusAddr.ToString()));
                this.listViewModbusCur.Items[i].SubItems.Add("Word");
                this.listViewModbusCur.Items[i].SubItems.Add("*****");
                this.listViewModbusCur.Items[i].SubItems.Add("****");
                this.listViewModbusCur.Items[i].SubItems.Add("******");
                this.listViewModbusCur.Items[i].SubItems.Add("----");
            }
            // "All" is appended last, so its index always equals m_iAiTotal. The handlers compare
            // against that index to detect the all-channels case.
            this.cbxChannel.Items.Add("All");

            // The average row is always labelled 40009 and lands at row index m_iAiTotal, because
            // i equals m_iAiTotal after the loop. RefreshModbusValue writes that row only when
            // polling starts at register 1.
            iModbusAddr = 40009;
            this.listViewModbusCur.Items.Add(new ListViewItem(iModbusAddr.ToString()));
            this.listViewModbusCur.Items[i].SubItems.Add("Word");
            this.listViewModbusCur.Items[i].SubItems.Add("*****");
            this.listViewModbusCur.Items[i].SubItems.Add("****");
            this.listViewModbusCur.Items[i].SubItems.Add("******");
            this.listViewModbusCur.Items[i].SubItems.Add("----");

            // Max rows are labelled 40011 upward and min rows 40021 upward. These labels match the
            // start registers 11 and 21 that timer1_Tick passes to RefreshModbusValue.
            iModbusAddr = 40010;
            for (i = 0; i < m_iAiTotal; i++)
            {
                iModbusAddr++;
                this.listViewModbusMax.Items.Add(new ListViewItem(iModbusAddr.ToString()));
                this.listViewModbusMax.Items[i].SubItems.Add("Word");
                this.listViewModbusMax.Items[i].SubItems.Add("*****");
                this.listViewModbusMax.Items[i].SubItems.Add("****");
                this.listViewModbusMax.Items[i].SubItems.Add("******");
                this.listViewModbusMax.Items[i].SubItems.Add("----");
            }

            iModbusAddr = 40020;
            for (i = 0; i < m_iAiTotal; i++)
            {
                iModbusAddr++;
                this.listViewModbusMin.Items.Add(new ListViewItem(iModbusAddr.ToString()));
                this.listViewModbusMin.Items[i].SubItems.Add("Word");
                this.listViewModbusMin.Items[i].SubItems.Add("*****");
                this.listViewModbusMin.Items[i].SubItems.Add("****");
                this.listViewModbusMin.Items[i].SubItems.Add("******");
                this.listViewModbusMin.Items[i].SubItems.Add("----");
            }


            // All three caches have exactly m_iAiTotal elements. Code that indexes them by fixed
            // channel numbers relies on the type checks that hide channel 7.
            this.m_bChEnabled = new Boolean[m_iAiTotal];
            this.m_bAveEnabled = new Boolean[m_iAiTotal];
            this.m_byRange = new Byte[m_iAiTotal];

            // Stream and access-control caches are allocated for eight entries each. The Refresh
            // and Apply methods loop over exactly eight, and SaveConfig writes one column per
            // element.
            m_StreamInterval = 50;
            m_StreamIP = new String[8];
            m_StreamMask = new Boolean[8];
            m_bIsRefreshStreamEvent = false;

            m_SecurityIP = new Byte[8][];
            for (i = 0; i < m_SecurityIP.Length; ++i)
            {
                m_SecurityIP[i] = new Byte[6];
            }
            m_SecurityState = new Boolean[8];
            m_SecurityMode = new Int32[8];
            m_bIsRefreshSecurity = false;
        }

        /// <summary>
        /// Disposes the designer container, which owns timer1, then lets the base Form dispose its
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. It creates the controls and wires the Click, SelectedIndexChanged,
        /// Tick, Load and Closing handlers used below. gbxConfig starts hidden and nothing below
        /// makes it visible, so saving and loading are reached through the public SaveConfig and
        /// LoadConfig.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAdam6015_17_18_ODM));
            this.panel1 = new System.Windows.Forms.Panel();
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
            this.columnHeaderLocation = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderType = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderValDec = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderValHex = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderValEng = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderDescription = new System.Windows.Forms.ColumnHeader();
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
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader11 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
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
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader12 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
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
            this.panel1.Controls.Add(this.btnApplyIntegration);
            this.panel1.Controls.Add(this.cbxIntegration);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Location = new System.Drawing.Point(8, 88);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(348, 56);
            this.panel1.TabIndex = 5;
            // 
            // btnApplyIntegration
            // 
            this.btnApplyIntegration.BackColor = System.Drawing.SystemColors.Control;
            this.btnApplyIntegration.Location = new System.Drawing.Point(256, 18);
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
            this.cbxIntegration.Location = new System.Drawing.Point(104, 16);
            this.cbxIntegration.Name = "cbxIntegration";
            this.cbxIntegration.Size = new System.Drawing.Size(140, 22);
            this.cbxIntegration.TabIndex = 3;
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
            this.adamLightDO7.Style = Advantech.Graph.LightStyle.Circular;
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
            this.adamLightDO6.Style = Advantech.Graph.LightStyle.Circular;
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
            this.adamLightDO5.Style = Advantech.Graph.LightStyle.Circular;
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
            this.adamLightDO4.Style = Advantech.Graph.LightStyle.Circular;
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
            this.adamLightDO3.Style = Advantech.Graph.LightStyle.Circular;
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
            this.adamLightDO2.Style = Advantech.Graph.LightStyle.Circular;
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
            this.adamLightDO1.Style = Advantech.Graph.LightStyle.Circular;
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
            this.adamLightDO0.Style = Advantech.Graph.LightStyle.Circular;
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
            this.tabPageAveSetting.Location = new System.Drawing.Point(4, 22);
            this.tabPageAveSetting.Name = "tabPageAveSetting";
            this.tabPageAveSetting.Size = new System.Drawing.Size(552, 222);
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
            this.tabPageModbusCur.Location = new System.Drawing.Point(4, 22);
            this.tabPageModbusCur.Name = "tabPageModbusCur";
            this.tabPageModbusCur.Size = new System.Drawing.Size(552, 222);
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
            this.tabPageModbusMax.Location = new System.Drawing.Point(4, 22);
            this.tabPageModbusMax.Name = "tabPageModbusMax";
            this.tabPageModbusMax.Size = new System.Drawing.Size(552, 222);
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
            this.tabPageModbusMin.Location = new System.Drawing.Point(4, 22);
            this.tabPageModbusMin.Name = "tabPageModbusMin";
            this.tabPageModbusMin.Size = new System.Drawing.Size(552, 222);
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
            // FormAdam6015_17_18_ODM
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(576, 430);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.lblTitle);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormAdam6015_17_18_ODM";
            this.Text = "FormAdam6015_17_18_ODM";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormAdam6015_17_18_Closing);
            this.Load += new System.EventHandler(this.FormAdam6015_17_18_Load);
            this.panel1.ResumeLayout(false);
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

        }

        /// <summary>
        /// First device exchange for a polling instance. It reads ranges, integration, channel
        /// mask, current values and the average setup, applies the calibration switch, and only
        /// then starts timer1.
        /// </summary>
        private void FormAdam6015_17_18_Load(object sender, System.EventArgs e)
        {
            // Channels 7 (where present) down to 1 are read without touching the combo. Setting
            // SelectedIndex to 0 then fires the change handler, which reads channel 0 and shows
            // its range in cbxInputRange.
            this.cbxChannel.SelectedIndex = -1;
            if (this.m_Adam6000Type == Adam6000Type.ADAM_6017 || this.m_Adam6000Type == Adam6000Type.ADAM_6018)
            {
                this.RefreshChannelRange(7, false);
            }
            this.RefreshChannelRange(6, false);
            this.RefreshChannelRange(5, false);
            this.RefreshChannelRange(4, false);
            this.RefreshChannelRange(3, false);
            this.RefreshChannelRange(2, false);
            this.RefreshChannelRange(1, false);
            this.cbxChannel.SelectedIndex = 0;

            this.RefreshIntegration();
            this.RefreshChannelEnabled();
            this.m_iFailCount = 0;
            this.m_iScanCount = 0;
            // The interval is set before the timer is enabled at the end of this method.
            this.timer1.Interval = this.m_iTimeout[3];

            // A first read of the values fills the text boxes before the timer's first tick. Its
            // result is ignored here.
            this.RefreshChannelValue();
            // Must follow the range reads, because this fills the average tab's text boxes from
            // m_byRange.
            this.RefreshAverageSetting();

            this.EnableCalibration(ClassBasicFcn.GetEnableCalibrationKey());

            Cursor.Current = Cursors.Default;
            // Polling starts only after all caches are filled, since each tick scales raw values
            // with them.
            this.timer1.Enabled = true;
        }

        /// <summary>
        /// Stopping the timer keeps a tick from running against the sockets while the form closes.
        /// </summary>
        private void FormAdam6015_17_18_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.timer1.Enabled = false;
        }

        /// <summary>
        /// For a real channel it reads that channel's range from the device and selects it in
        /// cbxInputRange. The "All" entry, index m_iAiTotal, has no single range to show and leaves
        /// the combo unchanged. The timer is always re-enabled here.
        /// </summary>
        private void cbxChannel_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.cbxChannel.SelectedIndex != this.m_iAiTotal)
            {
                this.timer1.Enabled = false;
                this.RefreshChannelRange(this.cbxChannel.SelectedIndex, true);
                this.timer1.Enabled = true;
            }
        }

        /// <summary>
        /// Re-reads device settings for the page being opened: page 0 needs the channel mask, page
        /// 1 needs the average setup. The Modbus pages rely on caches already loaded. Resetting
        /// m_iFailCount and enabling the timer also restarts polling that had been suspended after
        /// failures.
        /// </summary>
        private void tabControlChannel_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.timer1.Enabled = false;
            if (this.tabControlChannel.SelectedIndex == 0)
            {
                this.RefreshChannelEnabled();
            }
            else if (this.tabControlChannel.SelectedIndex == 1)
            {
                this.RefreshAverageSetting();
            }
            this.m_iFailCount = 0;
            this.timer1.Enabled = true;
        }

        /// <summary>
        /// Reads the range code of one channel into m_byRange. When i_bRefresh is true, it also
        /// moves cbxInputRange to the matching index, unless the firmware's first five characters
        /// equal the given prefix. A failed read leaves the cache unchanged and appends a note to
        /// status item 2.
        /// </summary>
        private void RefreshChannelRange(Int32 i_iChannel, Boolean i_bRefresh)
        {
            byte byIndex;

            if (adamUDP.AnalogInput().GetInputRange(i_iChannel, out byIndex))
            {
                // Updating the cache first keeps scaling correct even when the combo is left
                // alone.
                this.m_byRange[i_iChannel] = byIndex;
                // for ADAM-6018ODM and ADAM-6015ODM and ADAM-6017ODM
                if (i_bRefresh && !CheckODMVersion("D4.12")) this.cbxInputRange.SelectedIndex = AnalogInput.GetRangeIndex(m_Adam6000Type, byIndex);
            }
            else
            {
                // Notes on status item 2 are appended and never cleared, so repeated failures
                // lengthen that text.
                this.m_statusBarMain.Items[2].Text += "GetRangeCode() failed;";
            }
        }

        /// <summary>
        /// Reads the integration code and maps it back to a cbxIntegration index with
        /// GetIntegrationIndex, the inverse of the GetIntegrationCode call used when applying.
        /// </summary>
        private void RefreshIntegration()
        {
            byte byIndex;
            if (adamUDP.AnalogInput().GetIntegration(out byIndex))
            {
                this.cbxIntegration.SelectedIndex = AnalogInput.GetIntegrationIndex(AdamType.Adam6000, byIndex);
            }
            else
            {
                this.m_statusBarMain.Items[2].Text += "GetRangeCode() failed;";
            }
        }

        /// <summary>
        /// Reads the enable mask for m_iAiTotal channels, copies it into m_bChEnabled, and mirrors
        /// it onto the checkboxes.
        /// </summary>
        private void RefreshChannelEnabled()
        {
            bool[] bArray;
            if (adamUDP.AnalogInput().GetChannelEnabled(this.m_iAiTotal, out bArray))
            {
                // Only the first m_iAiTotal entries are copied, so the cache keeps its fixed
                // length whatever the library returns.
                Array.Copy(bArray, 0, m_bChEnabled, 0, m_iAiTotal);
                this.chkboxCh0.Checked = this.m_bChEnabled[0];
                this.chkboxCh1.Checked = this.m_bChEnabled[1];
                this.chkboxCh2.Checked = this.m_bChEnabled[2];
                this.chkboxCh3.Checked = this.m_bChEnabled[3];
                this.chkboxCh4.Checked = this.m_bChEnabled[4];
                this.chkboxCh5.Checked = this.m_bChEnabled[5];
                this.chkboxCh6.Checked = this.m_bChEnabled[6];
                // Text of a disabled channel is blanked here, because RefreshSingleChannel and
                // RefreshSingleChannelBurn skip disabled channels and would otherwise leave its
                // last value on screen.
                if (!this.m_bChEnabled[0])
                {
                    this.txtCh0.Text = "";
                }
                if (!this.m_bChEnabled[1])
                {
                    this.txtCh1.Text = "";
                }
                if (!this.m_bChEnabled[2])
                {
                    this.txtCh2.Text = "";
                }
                if (!this.m_bChEnabled[3])
                {
                    this.txtCh3.Text = "";
                }
                if (!this.m_bChEnabled[4])
                {
                    this.txtCh4.Text = "";
                }
                if (!this.m_bChEnabled[5])
                {
                    this.txtCh5.Text = "";
                }
                if (!this.m_bChEnabled[6])
                {
                    this.txtCh6.Text = "";
                }
                // Index 7 is touched only for types whose channel-7 controls are visible.
                if (this.m_Adam6000Type == Adam6000Type.ADAM_6017 || this.m_Adam6000Type == Adam6000Type.ADAM_6018)
                {
                    this.chkboxCh7.Checked = this.m_bChEnabled[7];
                    if (!this.m_bChEnabled[7])
                    {
                        this.txtCh7.Text = "";
                    }
                }
            }
            else
            {
                this.m_statusBarMain.Items[2].Text += "GetChannelEnabled() failed;";
            }
        }

        /// <summary>
        /// Reads the digital-output coils starting at address 17 and copies each state into its
        /// indicator. With no outputs it reports success without any Modbus call, so a tick on page
        /// 0 is not marked as failed.
        /// </summary>
        private Boolean RefreshLight()
        {
            int iModbusAddr = 17;
            if (this.m_iDoTotal == 0)
            {
                return true;
            }

            int i;
            Boolean[] bValue;
            // A single read covers all outputs, starting at coil 17. btnCh_Click writes output n
            // at 17 + n, so the two must stay in step.
            if (adamModbus.Modbus().ReadCoilStatus(iModbusAddr, this.m_iDoTotal, out bValue))
            {
                // Indices 0 to 7 each map to one indicator, and any index above 7 is ignored.
                for (i = 0; i < this.m_iDoTotal; i++)
                {
                    if (i == 0)
                    {
                        this.adamLightDO0.Value = bValue[0];
                    }
                    else if (i == 1)
                    {
                        this.adamLightDO1.Value = bValue[1];
                    }
                    else if (i == 2)
                    {
                        this.adamLightDO2.Value = bValue[2];
                    }
                    else if (i == 3)
                    {
                        this.adamLightDO3.Value = bValue[3];
                    }
                    else if (i == 4)
                    {
                        this.adamLightDO4.Value = bValue[4];
                    }
                    else if (i == 5)
                    {
                        this.adamLightDO5.Value = bValue[5];
                    }
                    else if (i == 6)
                    {
                        this.adamLightDO6.Value = bValue[6];
                    }
                    else if (i == 7)
                    {
                        this.adamLightDO7.Value = bValue[7];
                    }
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Formats one channel as the scaled value, a space and the unit name, using the float
        /// format and unit for that channel's cached range code. Disabled channels are left
        /// untouched.
        /// </summary>
        private void RefreshSingleChannel(Int32 i_iIndex, ref TextBox txtCh, Single fValue)
        {
            if (this.m_bChEnabled[i_iIndex] == true)
            {
                String szFloatFormat;
                szFloatFormat = AnalogInput.GetFloatFormat(this.m_Adam6000Type, this.m_byRange[i_iIndex]);
                txtCh.Text = fValue.ToString(szFloatFormat) + " " + AnalogInput.GetUnitName(this.m_Adam6000Type, this.m_byRange[i_iIndex]);
            }
        }

        /// <summary>
        /// Same as RefreshSingleChannel, except that a set burn-out flag replaces the value with
        /// the text "Burn out".
        /// </summary>
        private void RefreshSingleChannelBurn(Int32 i_iIndex, ref TextBox i_txtCh, Single i_fValue, Boolean i_bBurn)
        {
            if (this.m_bChEnabled[i_iIndex] == true)
            {
                if (i_bBurn)
                {
                    i_txtCh.Text = "Burn out";
                }
                else
                {
                    String szFloatFormat;
                    szFloatFormat = AnalogInput.GetFloatFormat(this.m_Adam6000Type, this.m_byRange[i_iIndex]);
                    i_txtCh.Text = i_fValue.ToString(szFloatFormat) + " " + AnalogInput.GetUnitName(this.m_Adam6000Type, this.m_byRange[i_iIndex]);
                }
            }
        }

        /// <summary>
        /// Reads all raw input registers from address 1, scales each with its channel's cached
        /// range, forwards the values to an open trend log, then updates the text boxes. It returns
        /// true only if every Modbus read it needed succeeded.
        /// </summary>
        private Boolean RefreshChannelValue()
        {
            int iModbusAddr = 1;
            int iModbusAddrBurn = 121;
            int i;
            int[] iValue;
            // Both arrays are sized by m_iAiTotal, while the text-box calls below use fixed
            // indices. The type checks choose which indices are reached.
            Single[] fValue = new Single[m_iAiTotal];
            Boolean[] bValue = new Boolean[m_iAiTotal];
            int k = 0;
            if (adamModbus.Modbus().ReadInputRegs(iModbusAddr, m_iAiTotal, out iValue))
            {
                for (i = 0; i < m_iAiTotal; i++)
                {
                    // Scaling depends on m_byRange. A register read just after a range change but
                    // before RefreshChannelRange is scaled with the old code.
                    fValue[i] = AnalogInput.GetScaledValue(m_Adam6000Type, m_byRange[i], iValue[i]);
                }

                //Refresh Wave Scan Form
                if (frmWaveScan != null)
                {
                    // The trend log receives every channel, including disabled ones, converted
                    // from Single to Double.
                    Double[] dataTemp = new Double[fValue.Length];
                    for (k = 0; k < fValue.Length; k++)
                        dataTemp[k] = fValue[k];
                    frmWaveScan.RefreshWaveScanGraph(dataTemp);
                }

                // ADAM_6015 and ADAM_6018 also read burn-out flags from coil 121, one per channel.
                // A failed flag read drops through to return false, so the tick counts as a
                // failure even though the registers were read.
                if (this.m_Adam6000Type == Adam6000Type.ADAM_6015 || this.m_Adam6000Type == Adam6000Type.ADAM_6018)
                {
                    if (adamModbus.Modbus().ReadCoilStatus(iModbusAddrBurn, m_iAiTotal, out bValue))
                    {
                        this.RefreshSingleChannelBurn(0, ref this.txtCh0, fValue[0], bValue[0]);
                        this.RefreshSingleChannelBurn(1, ref this.txtCh1, fValue[1], bValue[1]);
                        this.RefreshSingleChannelBurn(2, ref this.txtCh2, fValue[2], bValue[2]);
                        this.RefreshSingleChannelBurn(3, ref this.txtCh3, fValue[3], bValue[3]);
                        this.RefreshSingleChannelBurn(4, ref this.txtCh4, fValue[4], bValue[4]);
                        this.RefreshSingleChannelBurn(5, ref this.txtCh5, fValue[5], bValue[5]);
                        this.RefreshSingleChannelBurn(6, ref this.txtCh6, fValue[6], bValue[6]);
                        // Channel 7 is shown only for ADAM_6018, because ADAM_6015 hides its
                        // channel-7 box.
                        if (this.m_Adam6000Type == Adam6000Type.ADAM_6018)
                        {
                            this.RefreshSingleChannelBurn(7, ref this.txtCh7, fValue[7], bValue[7]);
                        }
                        return true;
                    }
                }
                else
                {
                    // Only ADAM_6017 reaches this branch. It has no burn-out read and shows
                    // channels 0 through 7.
                    this.RefreshSingleChannel(0, ref this.txtCh0, fValue[0]);
                    this.RefreshSingleChannel(1, ref this.txtCh1, fValue[1]);
                    this.RefreshSingleChannel(2, ref this.txtCh2, fValue[2]);
                    this.RefreshSingleChannel(3, ref this.txtCh3, fValue[3]);
                    this.RefreshSingleChannel(4, ref this.txtCh4, fValue[4]);
                    this.RefreshSingleChannel(5, ref this.txtCh5, fValue[5]);
                    this.RefreshSingleChannel(6, ref this.txtCh6, fValue[6]);
                    this.RefreshSingleChannel(7, ref this.txtCh7, fValue[7]);
                    return true;
                }
            }
            // Reached when the register read fails, or when the burn-out read fails on the types
            // that need it.
            return false;
        }

        /// <summary>
        /// Shows the averaged value from input register 9, scaled with the average's own range
        /// code. When no channel is averaged it shows asterisks and reports success without
        /// reading.
        /// </summary>
        private Boolean RefreshAverageValue()
        {
            int iModbusAddr = 9;
            int[] iValue;
            String szFloatFormat;

            Single fValue = 0;
            if (this.m_bAverage)
            {
                if (adamModbus.Modbus().ReadInputRegs(iModbusAddr, 1, out iValue))
                {
                    fValue = AnalogInput.GetScaledValue(this.m_Adam6000Type, this.m_byAveRange, iValue[0]);
                    szFloatFormat = AnalogInput.GetFloatFormat(this.m_Adam6000Type, this.m_byAveRange);
                    this.txtAve.Text = fValue.ToString(szFloatFormat) + " " + AnalogInput.GetUnitName(this.m_Adam6000Type, this.m_byAveRange);
                    return true;
                }
            }
            else
            {
                // No Modbus call is made here, so a disabled average never counts as a polling
                // failure.
                this.txtAve.Text = "*****";
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads the average's range code (input index 8) and the average membership flags. It
        /// fills the average tab and rebuilds m_bAverage and m_szAveChannel. If either read fails,
        /// nothing is updated and a note is appended to status item 2.
        /// </summary>
        private void RefreshAverageSetting()
        {
            Boolean[] bArray;
            // Both reads must succeed. The && stops the second call if the first one fails.
            if (adamUDP.AnalogInput().GetInputRange(8, out this.m_byAveRange) &&
                adamUDP.AnalogInput().GetAverageChannelEnabled(this.m_iAiTotal, out bArray))
            {
                Array.Copy(bArray, 0, this.m_bAveEnabled, 0, m_iAiTotal);
                this.chkboxAve0.Checked = this.m_bAveEnabled[0];
                this.chkboxAve1.Checked = this.m_bAveEnabled[1];
                this.chkboxAve2.Checked = this.m_bAveEnabled[2];
                this.chkboxAve3.Checked = this.m_bAveEnabled[3];
                this.chkboxAve4.Checked = this.m_bAveEnabled[4];
                this.chkboxAve5.Checked = this.m_bAveEnabled[5];
                this.chkboxAve6.Checked = this.m_bAveEnabled[6];
                // These boxes show each channel's range name from the m_byRange cache, not from a
                // fresh device read. btnApplyAve_Click requires all averaged channels to share one
                // range.
                this.txtAve0.Text = AnalogInput.GetRangeName(m_Adam6000Type, m_byRange[0]);
                this.txtAve1.Text = AnalogInput.GetRangeName(m_Adam6000Type, m_byRange[1]);
                this.txtAve2.Text = AnalogInput.GetRangeName(m_Adam6000Type, m_byRange[2]);
                this.txtAve3.Text = AnalogInput.GetRangeName(m_Adam6000Type, m_byRange[3]);
                this.txtAve4.Text = AnalogInput.GetRangeName(m_Adam6000Type, m_byRange[4]);
                this.txtAve5.Text = AnalogInput.GetRangeName(m_Adam6000Type, m_byRange[5]);
                this.txtAve6.Text = AnalogInput.GetRangeName(m_Adam6000Type, m_byRange[6]);
                if (this.m_Adam6000Type == Adam6000Type.ADAM_6017 || this.m_Adam6000Type == Adam6000Type.ADAM_6018)
                {
                    this.chkboxAve7.Checked = this.m_bAveEnabled[7];
                    this.txtAve7.Text = AnalogInput.GetRangeName(this.m_Adam6000Type, this.m_byRange[7]);
                }

                // Example: with channels 0, 2 and 3 flagged, the loop yields "Ave[0,2,3" and the
                // line after it appends "] " and the average range name. m_bAverage ends true.
                // With no channel flagged, the text is "Ave[] " plus the name and m_bAverage stays
                // false.
                this.m_bAverage = false;
                this.m_szAveChannel = "Ave[";
                for (int i = 0; i < this.m_iAiTotal; i++)
                {
                    if (this.m_bAveEnabled[i])
                    {
                        // A comma goes in only when an earlier channel has already set m_bAverage,
                        // so the list never starts with one.
                        if (this.m_bAverage)
                        {
                            this.m_szAveChannel = this.m_szAveChannel + ",";
                        }
                        this.m_szAveChannel = this.m_szAveChannel + i.ToString();
                        this.m_bAverage = true;
                    }
                }
                this.m_szAveChannel = this.m_szAveChannel + "] " + AnalogInput.GetRangeName(this.m_Adam6000Type, this.m_byAveRange);

            }
            else
            {
                this.m_statusBarMain.Items[2].Text += "GetAverageChannelEnabled() failed;";
            }
        }

        /// <summary>
        /// Fills one Modbus list view from nine input registers starting at i_iStart. Timer ticks
        /// pass 1, 11 or 21 for the Current, Max and Min views. Disabled channels show asterisks
        /// but keep their description, and when the start is 1 the ninth register fills the average
        /// row.
        /// </summary>
        private Boolean RefreshModbusValue(Int32 i_iStart, ref ListView listViewModbus)
        {
            int i;
            int iValue;
            String szName;
            int[] iArray;
            Single fValue = 0;

            // Nine registers are always requested, whatever the channel count, because the average
            // sits at offset 8 when the start is 1.
            if (adamModbus.Modbus().ReadInputRegs(i_iStart, 9, out iArray))
            {
                for (i = 0; i < this.m_iAiTotal; i++)
                {
                    szName = AnalogInput.GetRangeName(this.m_Adam6000Type, this.m_byRange[i]);
                    // Each enabled row shows the raw word in decimal, in four-digit hexadecimal,
                    // and scaled with its range. For example, raw 1234 gives "1234" and "04D2".
                    if (this.m_bChEnabled[i])
                    {
                        iValue = iArray[i];
                        listViewModbus.Items[i].SubItems[2].Text = iValue.ToString();
                        listViewModbus.Items[i].SubItems[3].Text = iValue.ToString("X04");
                        fValue = AnalogInput.GetScaledValue(this.m_Adam6000Type, this.m_byRange[i], iValue);
                        String szFloatFormat;
                        szFloatFormat = AnalogInput.GetFloatFormat(this.m_Adam6000Type, this.m_byRange[i]);
                        listViewModbus.Items[i].SubItems[4].Text = fValue.ToString(szFloatFormat) + " " + AnalogInput.GetUnitName(this.m_Adam6000Type, this.m_byRange[i]);
                        listViewModbus.Items[i].SubItems[5].Text = "Ch-" + i.ToString() + " : " + szName;
                    }
                    else
                    {
                        listViewModbus.Items[i].SubItems[2].Text = "*****";
                        listViewModbus.Items[i].SubItems[3].Text = "****";
                        listViewModbus.Items[i].SubItems[4].Text = "*****";
                        listViewModbus.Items[i].SubItems[5].Text = "Ch-" + i.ToString() + " : " + szName;
                    }
                }
                // Only the Current view has an average row. At this point i equals m_iAiTotal,
                // which is the row InitialConstructor created for the value labelled 40009.
                if (i_iStart == 1)
                {
                    // add average data
                    szName = AnalogInput.GetRangeName(this.m_Adam6000Type, this.m_byAveRange);
                    if (this.m_bAverage)
                    {
                        // Register offset 8 from start 1 holds the average, and it is scaled with
                        // m_byAveRange rather than any one channel's range.
                        iValue = iArray[8];
                        listViewModbus.Items[i].SubItems[2].Text = iValue.ToString();
                        listViewModbus.Items[i].SubItems[3].Text = iValue.ToString("X04");
                        fValue = AnalogInput.GetScaledValue(this.m_Adam6000Type, this.m_byAveRange, iValue);
                        String szFloatFormat;
                        szFloatFormat = AnalogInput.GetFloatFormat(this.m_Adam6000Type, this.m_byAveRange);
                        listViewModbus.Items[i].SubItems[4].Text = fValue.ToString(szFloatFormat) + " " + AnalogInput.GetUnitName(this.m_Adam6000Type, this.m_byAveRange);
                        listViewModbus.Items[i].SubItems[5].Text = this.m_szAveChannel;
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
        }

        /// <summary>
        /// One polling cycle. It reads only the data shown on the selected tab, records success or
        /// failure in status item 1, and tries a single TCP reconnect when a failed poll finds the
        /// Modbus socket disconnected. The sixth consecutive failure suspends polling.
        /// </summary>
        private void timer1_Tick(object sender, System.EventArgs e)
        {
            Boolean bFinal;

            // SaveLoad locks this interface, just simply deal with this tuning.
            if (m_bIsJustSaveLoad)
            {
                // A save/load-only instance has no Modbus socket, so its timer is switched off on
                // the first tick and nothing is read.
                this.timer1.Enabled = false;
                return;
            }

            this.m_statusBarMain.Items[1].ForeColor = Color.Black;
            // Item 1 is rewritten on every tick, and the outcome below is appended to it.
            this.m_statusBarMain.Items[1].Text = "Polling (Interval=" + this.timer1.Interval.ToString() + "ms): ";
            // Check tabIndex
            if (this.tabControlChannel.SelectedIndex == 0)
            {
                // Page 0 succeeds only if both the analog values and the digital lights were read,
                // because &= combines the two results.
                bFinal = this.RefreshChannelValue();
                bFinal &= this.RefreshLight();
            }
            else if (this.tabControlChannel.SelectedIndex == 1)
            {
                bFinal = this.RefreshAverageValue();
            }
            else if (this.tabControlChannel.SelectedIndex == 2)
            {
                // Page index 2 reads from register 1, index 3 from 11, and any other index from
                // 21. The list view passed must be the one InitialConstructor labelled for that
                // start.
                bFinal = this.RefreshModbusValue(1, ref this.listViewModbusCur);
            }
            else if (this.tabControlChannel.SelectedIndex == 3)
            {
                bFinal = this.RefreshModbusValue(11, ref this.listViewModbusMax);
            }
            else
            {
                bFinal = this.RefreshModbusValue(21, ref this.listViewModbusMin);
            }
            if (bFinal)
            {
                // A success resets the consecutive-failure count, so only an unbroken run of
                // failures can suspend polling.
                this.m_iScanCount++;
                this.m_iFailCount = 0;
                this.m_statusBarMain.Items[1].BackColor = Color.Lime;
                this.m_statusBarMain.Items[1].Text += this.m_iScanCount.ToString() + " times...";
            }
            else
            {
                // Reconnection is tried only when the socket itself reports it is no longer
                // connected. A failed read on a connected socket goes straight to the failure
                // count.
                if (adamModbus != null && !adamModbus.Connected)
                {
                    adamModbus.Disconnect();
                    if (adamModbus.Connect(Advantech.Adam.AdamType.Modbus, adamModbus.GetIP(), ProtocolType.Tcp))
                    {
                        this.m_statusBarMain.Items[1].BackColor = Color.Lime;
                        this.m_statusBarMain.Items[1].Text += "Reconnect() done.";
                        // A successful reconnect ends the tick without counting a failure and
                        // without the garbage-collection check, and the next tick polls over the
                        // new connection.
                        return;
                    }
                    else
                    {
                        this.m_statusBarMain.Items[1].BackColor = Color.Yellow;
                        this.m_statusBarMain.Items[1].Text += "Reconnect() failed!";
                    }
                }
                this.m_iFailCount++;
                this.m_statusBarMain.Items[1].BackColor = Color.Yellow;
                this.m_statusBarMain.Items[1].Text += this.m_iFailCount.ToString() + " failures...";
            }

            // m_iFailCount has to reach 6, so five failures in a row still keep polling. The timer
            // is stopped before the modal message box, so no tick runs while it is open.
            if (this.m_iFailCount > 5)
            {
                this.timer1.Enabled = false;
                this.m_statusBarMain.Items[1].BackColor = Color.Red;
                this.m_statusBarMain.Items[1].ForeColor = Color.White;
                this.m_statusBarMain.Items[1].Text += " polling suspended!!";
                MessageBox.Show("Failed more than 5 times! Please check the physical connection!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            // Runs whenever the success count is a multiple of 50, which includes 0.
            if (this.m_iScanCount % 50 == 0)
            {
                GC.Collect();
            }
        }        

        /// <summary>
        /// Applies the selected channel-and-range pair with a confirmation message. Timer1 is
        /// stopped for the whole exchange.
        /// </summary>
        private void btnApplyConfig_Click(object sender, System.EventArgs e)
        {
            this.timer1.Enabled = false;
            this.ApplyConfig(this.cbxChannel.SelectedIndex, this.cbxInputRange.SelectedIndex, true);
            this.timer1.Enabled = true;
        }

        /// <summary>
        /// Writes an input range for one channel, or for all of them when idxChannel equals
        /// m_iAiTotal. It refuses any channel that is in the device's current average set. The
        /// single-channel path gets its code from GetRangeCode_PELNOTIA, while the all-channels
        /// path uses GetRangeCode for idxRange directly. After a write, the ranges are read back
        /// into m_byRange.
        /// </summary>
        private void ApplyConfig(Int32 idxChannel, Int32 idxRange, Boolean bShowDone)
        {
            int i;
            bool[] bArrayAve;

            // Starts at 0. When GetRangeCode_PELNOTIA does not recognise the channel index, it
            // leaves this value as it is.
            byte byRangeCode = 0;       
            bool channelUsedForAve = false;

            // 1. get which channel is used for average
            if (!adamUDP.AnalogInput().GetAverageChannelEnabled(this.m_iAiTotal, out bArrayAve))
            {
                this.m_statusBarMain.Items[2].Text += "GetAverageChannelEnabled() failed;";
            }

            // Any index other than m_iAiTotal is handled as a single channel.
            if (idxChannel != this.m_iAiTotal)
            {
                i = idxChannel;

                // The average flags come from a fresh device read rather than the m_bAveEnabled
                // cache. If that read fails and the array is null, the channel counts as not
                // averaged.
                if (bArrayAve != null && i < bArrayAve.Length)
                    if (bArrayAve[i] == true)
                    {
                        channelUsedForAve = true;
                    }

                // The code written depends on the channel and on whether idxRange is 0, as mapped
                // by GetRangeCode_PELNOTIA. For example, channel 5 with idxRange 0 gets code 7.
                // For channels 0 to 2, idxRange is ignored.
                if (channelUsedForAve == false)
                {                    
                    // special slot range definition
                    GetRangeCode_PELNOTIA(idxChannel, idxRange, ref byRangeCode);

                    if (adamUDP.AnalogInput().SetInputRange(i, byRangeCode))
                    {
                        // Short pause between the write and the read-back of the new range.
                        Thread.Sleep(50);
                        if (bShowDone)
                        {
                            MessageBox.Show("Change range configuration done!", "Information");
                        }
                        // The cache is refreshed without moving the combo. The average tab is
                        // redrawn only when it is visible, because it shows range names.
                        this.RefreshChannelRange(i, false);
                        if (this.tabControlChannel.SelectedIndex == 1)
                        {
                            this.RefreshAverageSetting();
                        }
                    }
                    else
                    {
                        MessageBox.Show("Change range configuration failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
                else
                {
                    MessageBox.Show("This channel is used for average!\nIf you want to change the input range, the average channel has to be set disable.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            else
            {
                channelUsedForAve = false;

                // Only channels whose range would actually change are checked against the average
                // set. An averaged channel already on the target code does not block the change.
                for (i = 0; i < m_iAiTotal; i++)
                {
                    if (m_byRange[i] != AnalogInput.GetRangeCode(m_Adam6000Type, idxRange))
                    {
                        if (bArrayAve != null && i < bArrayAve.Length && bArrayAve[i] == true)
                        {
                            channelUsedForAve = true;
                            break;
                        }
                    }
                }

                if (channelUsedForAve == false)
                {
                    Boolean PassFlag = true;

                    // The same code goes to every channel, with no per-channel mapping.
                    byRangeCode = AnalogInput.GetRangeCode(m_Adam6000Type, idxRange);

                    // A progress window stays up while the channels are written one by one.
                    FormPrompt fBar = new FormPrompt();
                    fBar.label1.Text = "Set InputRange.....";
                    fBar.Show();
                    fBar.IncreaseBar(0);
                    fBar.Update();

                    for (i = 0; i < m_iAiTotal; i++)
                    {
                        if (byRangeCode != m_byRange[i])
                        {
                            PassFlag = adamUDP.AnalogInput().SetInputRange(i, byRangeCode);
                            Thread.Sleep(100);
                        }

                        // Progress is Maximum * i / m_iAiTotal, taken before the division. For
                        // example, with Maximum 100 and eight channels, channel 4 shows 50. The
                        // final step is set to 100 separately once the loop ends.
                        fBar.IncreaseBar((fBar.progressBar1.Maximum * i) / m_iAiTotal);
                        fBar.Update();

                    }

                    if (PassFlag)
                    {
                        fBar.IncreaseBar(100);
                        fBar.Update();
                        fBar.Close();
                        fBar = null;
                    }
                    else
                    {
                        fBar.Close();
                        fBar = null;
                    }

                    if (PassFlag)
                    {
                        if (bShowDone)
                        {
                            MessageBox.Show("Change range configuration done!", "Information");
                        }
                        // After a 500 ms pause, each channel's range is read back, so m_byRange
                        // matches what the device accepted.
                        Thread.Sleep(500);
                        for (i = 0; i < m_iAiTotal; i++)
                        {
                            this.RefreshChannelRange(i, false);
                        }
                        if (this.tabControlChannel.SelectedIndex == 1)
                        {
                            this.RefreshAverageSetting();
                        }
                    }
                    else
                    {
                        MessageBox.Show("Change range configuration failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
                else
                {
                    MessageBox.Show("Some channel is used for average!\nIf you want to change the input range, the average channel has to be set disable.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Converts the combo index to a device integration code, then applies it with a
        /// confirmation message.
        /// </summary>
        private void btnApplyIntegration_Click(object sender, System.EventArgs e)
        {
            this.timer1.Enabled = false;
            this.ApplyIntegration(AnalogInput.GetIntegrationCode(AdamType.Adam6000, this.cbxIntegration.SelectedIndex), true);
            this.timer1.Enabled = true;
        }
        /// <summary>
        /// Writes the integration code and reads it back to resync cbxIntegration. LoadConfig calls
        /// this with bShowDone false, but a failure still shows its error box.
        /// </summary>
        private void ApplyIntegration(byte byIntegration, Boolean bShowDone)
        {
            if (adamUDP.AnalogInput().SetIntegration(byIntegration))
            {
                if (bShowDone)
                    MessageBox.Show("Change integration done!", "Information");
                this.RefreshIntegration();
            }
            else
            {
                MessageBox.Show("Change integration failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void btnZeroCalib_Click(object sender, System.EventArgs e)
        {

            this.timer1.Enabled = false;
            String szTitle, szName;
            // The calibration name is looked up from channel 0's cached range code only.
            szName = AnalogInput.GetZeroCalibrationName(this.m_Adam6000Type, this.m_byRange[0]);
            if (this.m_Adam6000Type == Adam6000Type.ADAM_6015)            
                szTitle = "ADAM-6015 zero calibration";
            else if (this.m_Adam6000Type == Adam6000Type.ADAM_6017)
                szTitle = "ADAM-6017 zero calibration";
            else
                szTitle = "ADAM-6018 zero calibration";
            // The modal calibration dialog drives the procedure over adamUDP. The timer stays off
            // until it closes and is disposed.
            FormAICalibration frmNew = new FormAICalibration(ref adamUDP, FormAICalibration.CaliType.Zero, -1, szTitle, szName);
            frmNew.ShowDialog();
            frmNew.Dispose();

            this.timer1.Enabled = true;
        }
        private void btnSpanCalib_Click(object sender, System.EventArgs e)
        {

            this.timer1.Enabled = false;
            String szTitle, szName;
            szName = AnalogInput.GetSpanCalibrationName(this.m_Adam6000Type, this.m_byRange[0]);
            if (this.m_Adam6000Type == Adam6000Type.ADAM_6015)
                szTitle = "ADAM-6015 Span calibration";
            else if (this.m_Adam6000Type == Adam6000Type.ADAM_6017)
                szTitle = "ADAM-6017 Span calibration";
            else
                szTitle = "ADAM-6018 Span calibration";
            FormAICalibration frmNew = new FormAICalibration(ref adamUDP, FormAICalibration.CaliType.Span, -1, szTitle, szName);
            frmNew.ShowDialog();
            frmNew.Dispose();

            this.timer1.Enabled = true;
        }

        /// <summary>
        /// Reads the current CJC value and opens the CJC calibration dialog with it. The button is
        /// hidden on ADAM_6015 and ADAM_6017, so the fixed title matches the only type that can
        /// reach this handler.
        /// </summary>
        private void btnCJCCalib_Click(object sender, System.EventArgs e)
        {
            this.timer1.Enabled = false;
            String szTitle;
            Single fValue;
            szTitle = "ADAM-6018 CJC calibration";

            if (adamUDP.AnalogInput().GetCJCValue(out fValue))
            {
                FormCJCCalibration frmNew = new FormCJCCalibration(ref adamUDP, -1, szTitle, fValue.ToString());
                frmNew.ShowDialog();
                frmNew.Dispose();
            }
            else
            {
                MessageBox.Show("Get CJC calibration value failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            this.timer1.Enabled = true;
        }

        /// <summary>
        /// Collects the checkbox states into a new mask and applies it. Entries the type has no
        /// checkbox for stay false.
        /// </summary>
        private void btnApplyCh_Click(object sender, System.EventArgs e)
        {
            this.timer1.Enabled = false;
            Boolean[] bChEnabled = new Boolean[this.m_iAiTotal];
            bChEnabled[0] = this.chkboxCh0.Checked;
            bChEnabled[1] = this.chkboxCh1.Checked;
            bChEnabled[2] = this.chkboxCh2.Checked;
            bChEnabled[3] = this.chkboxCh3.Checked;
            bChEnabled[4] = this.chkboxCh4.Checked;
            bChEnabled[5] = this.chkboxCh5.Checked;
            bChEnabled[6] = this.chkboxCh6.Checked;
            // Index 7 is written only for the types with eight visible channel checkboxes.
            if (this.m_Adam6000Type == Adam6000Type.ADAM_6017 || this.m_Adam6000Type == Adam6000Type.ADAM_6018)
            {
                bChEnabled[7] = this.chkboxCh7.Checked;
            }
            this.ApplyCh(bChEnabled, true);

            this.timer1.Enabled = true;
        }

        /// <summary>
        /// Writes the enable mask, then re-reads it, so the checkboxes and m_bChEnabled show what
        /// the device accepted.
        /// </summary>
        private void ApplyCh(Boolean[] bChEnabled, Boolean bShowDone)
        {
            if (adamUDP.AnalogInput().SetChannelEnabled(bChEnabled))
            {
                if (bShowDone)
                    MessageBox.Show("Change channel setting done!", "Information");
                this.RefreshChannelEnabled();
            }
            else
            {
                MessageBox.Show("Change channel setting failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Toggles one digital output by forcing coil 17 + i_iCh to the opposite of the light's
        /// last-polled state, then re-reads all lights. A stale light therefore decides the written
        /// value.
        /// </summary>
        private void btnCh_Click(Int32 i_iCh, ref AdamLight light)
        {
            int iOnOff;
            int iModbusAddr = 17 + i_iCh;
            this.timer1.Enabled = false;
            // For example, a lit output 3 forces coil 20 to 0.
            if (light.Value)
            {
                iOnOff = 0;
            }
            else
            {
                iOnOff = 1;
            }
            if (adamModbus.Modbus().ForceSingleCoil(iModbusAddr, iOnOff))
            {
                this.RefreshLight();
            }
            else
            {
                MessageBox.Show("Set digital output failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            this.timer1.Enabled = true;
        }

        /// <summary>
        /// Each DO button passes its own index and indicator to btnCh_Click.
        /// </summary>
        private void btnCh0_Click(object sender, EventArgs e)
        {
            this.btnCh_Click(0, ref this.adamLightDO0);
        }

        private void btnCh1_Click(object sender, EventArgs e)
        {
            this.btnCh_Click(1, ref this.adamLightDO1);
        }

        private void btnCh2_Click(object sender, EventArgs e)
        {
            this.btnCh_Click(2, ref this.adamLightDO2);
        }

        private void btnCh3_Click(object sender, EventArgs e)
        {
            this.btnCh_Click(3, ref this.adamLightDO3);
        }

        private void btnCh4_Click(object sender, EventArgs e)
        {
            this.btnCh_Click(4, ref this.adamLightDO4);
        }

        private void btnCh5_Click(object sender, EventArgs e)
        {
            this.btnCh_Click(5, ref this.adamLightDO5);
        }

        private void btnCh6_Click(object sender, EventArgs e)
        {
            this.btnCh_Click(6, ref this.adamLightDO6);
        }

        private void btnCh7_Click(object sender, EventArgs e)
        {
            this.btnCh_Click(7, ref this.adamLightDO7);
        }


        /// <summary>
        /// Updates the average set. The device's set is first written as all false. The new
        /// selection is then written only if every checked channel shares the range of the
        /// lowest-index checked channel. For example, channels 1 and 4 on the same code are
        /// accepted, while a different code on channel 4 is refused with a message.
        /// </summary>
        private void btnApplyAve_Click(object sender, EventArgs e)
        {
            Boolean bFinal = true;
            Boolean bStatus;
            Boolean[] bArray;
            int i = 0;
            byte byTemp = 0;
            this.timer1.Enabled = false;
            bArray = new Boolean[this.m_iAiTotal];
            // A new Boolean array is all false, so this write clears every channel from the
            // average set before the checks run.
            bStatus = adamUDP.AnalogInput().SetAverageChannelEnabled(bArray);
            if (bStatus)
            {
                bArray[0] = this.chkboxAve0.Checked;
                bArray[1] = this.chkboxAve1.Checked;
                bArray[2] = this.chkboxAve2.Checked;
                bArray[3] = this.chkboxAve3.Checked;
                bArray[4] = this.chkboxAve4.Checked;
                bArray[5] = this.chkboxAve5.Checked;
                bArray[6] = this.chkboxAve6.Checked;
                if (this.m_Adam6000Type == Adam6000Type.ADAM_6017 || this.m_Adam6000Type == Adam6000Type.ADAM_6018)
                {
                    bArray[7] = this.chkboxAve7.Checked;
                }
                // byTemp takes the cached range of the first checked channel. With none checked it
                // stays 0, the second loop finds nothing, and the empty set is written.
                for (i = 0; i < this.m_iAiTotal; i++)
                {
                    if (bArray[i])
                    {
                        byTemp = this.m_byRange[i];
                        break;
                    }
                }
                for (i = 0; i < this.m_iAiTotal; i++)
                {
                    if (bArray[i] && byTemp != this.m_byRange[i])
                    {
                        bFinal = false;
                        break;
                    }
                }
            }
            if (bFinal)
            {
                if (bStatus)
                {
                    // The second write happens only if the clearing write succeeded and the ranges
                    // matched.
                    bStatus = adamUDP.AnalogInput().SetAverageChannelEnabled(bArray);
                }
                if (bStatus)
                {
                    MessageBox.Show("Change average channel setting done!", "Information");
                    this.RefreshAverageSetting();
                }
                else
                {
                    MessageBox.Show("Change average channel setting failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            else
            {
                MessageBox.Show("The input range of slected channels for average must be the same!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            this.timer1.Enabled = true;
        }

        /// <summary>
        /// Resets one channel's stored maximum by forcing coil 101 + i_iCh to 1. The Max view is
        /// redrawn immediately from register 11, without waiting for the next tick.
        /// </summary>
        private void btnMaxRstCh_Click(Int32 i_iCh)
        {
            int iModbusAddr = 101 + i_iCh;
            this.timer1.Enabled = false;
            if (adamModbus.Modbus().ForceSingleCoil(iModbusAddr, 0x01))
            {
                this.RefreshModbusValue(11, ref this.listViewModbusMax);
            }
            else
            {
                MessageBox.Show("Reset maximum value failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            this.timer1.Enabled = true;
        }

        /// <summary>
        /// Each Max reset button passes its channel index to btnMaxRstCh_Click.
        /// </summary>
        private void btnMaxRstCh0_Click(object sender, EventArgs e)
        {
            this.btnMaxRstCh_Click(0);
        }

        private void btnMaxRstCh1_Click(object sender, EventArgs e)
        {
            this.btnMaxRstCh_Click(1);
        }

        private void btnMaxRstCh2_Click(object sender, EventArgs e)
        {
            this.btnMaxRstCh_Click(2);
        }

        private void btnMaxRstCh3_Click(object sender, EventArgs e)
        {
            this.btnMaxRstCh_Click(3);
        }

        private void btnMaxRstCh4_Click(object sender, EventArgs e)
        {
            this.btnMaxRstCh_Click(4);
        }

        private void btnMaxRstCh5_Click(object sender, EventArgs e)
        {
            this.btnMaxRstCh_Click(5);
        }

        private void btnMaxRstCh6_Click(object sender, EventArgs e)
        {
            this.btnMaxRstCh_Click(6);
        }

        private void btnMaxRstCh7_Click(object sender, EventArgs e)
        {
            this.btnMaxRstCh_Click(7);
        }


        /// <summary>
        /// Resets one channel's stored minimum through coil 111 + i_iCh, then redraws the Min view
        /// from register 21.
        /// </summary>
        private void btnMinRstCh_Click(Int32 i_iCh)
        {
            int iModbusAddr = 111 + i_iCh;
            this.timer1.Enabled = false;
            if (adamModbus.Modbus().ForceSingleCoil(iModbusAddr, 0x01))
            {
                this.RefreshModbusValue(21, ref this.listViewModbusMin);
            }
            else
            {
                MessageBox.Show("Reset maximum value failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            this.timer1.Enabled = true;
        }

        /// <summary>
        /// Each Min reset button passes its channel index to btnMinRstCh_Click.
        /// </summary>
        private void btnMinRstCh0_Click(object sender, EventArgs e)
        {
            this.btnMinRstCh_Click(0);
        }

        private void btnMinRstCh1_Click(object sender, EventArgs e)
        {
            this.btnMinRstCh_Click(1);
        }

        private void btnMinRstCh2_Click(object sender, EventArgs e)
        {
            this.btnMinRstCh_Click(2);
        }

        private void btnMinRstCh3_Click(object sender, EventArgs e)
        {
            this.btnMinRstCh_Click(3);
        }

        private void btnMinRstCh4_Click(object sender, EventArgs e)
        {
            this.btnMinRstCh_Click(4);
        }

        private void btnMinRstCh5_Click(object sender, EventArgs e)
        {
            this.btnMinRstCh_Click(5);
        }

        private void btnMinRstCh6_Click(object sender, EventArgs e)
        {
            this.btnMinRstCh_Click(6);
        }

        private void btnMinRstCh7_Click(object sender, EventArgs e)
        {
            this.btnMinRstCh_Click(7);
        }

        /// <summary>
        /// Opens the trend-log dialog, passing each channel's scale limits and unit taken from its
        /// cached range code. While it is open, RefreshChannelValue feeds it data. The dialog
        /// receives timer1 and m_bChEnabled by reference.
        /// </summary>
        private void btnWaveScan_Click(object sender, EventArgs e)
        {
            this.timer1.Enabled = false;

            Single[] fMax = new Single[this.m_iAiTotal];
            Single[] fMin = new Single[this.m_iAiTotal];
            String[] szArray = new String[this.m_iAiTotal];
            for (int i = 0; i < this.m_iAiTotal; i++)
            {
                // The limits are fixed when the dialog opens. A range change made while it is open
                // is not reflected in its scale.
                AnalogInput.GetRangeHighLow(this.m_Adam6000Type, this.m_byRange[i], out fMax[i], out fMin[i]);
                szArray[i] = AnalogInput.GetUnitName(this.m_Adam6000Type, this.m_byRange[i]);
            }
            if (this.frmWaveScan != null)
            {
                this.frmWaveScan = null;
            }
            // m_iTimeout[3] is passed as the dialog's interval, and the timer is shared by
            // reference.
            this.frmWaveScan = new FormWaveScan(this.m_Adam6000Type.ToString(), ref this.timer1, ref this.m_bChEnabled, this.m_iAiTotal, ref fMax, ref fMin, ref szArray, this.m_iTimeout[3]);
            this.frmWaveScan.ShowDialog();
            this.frmWaveScan.Dispose();
            this.frmWaveScan = null;
            // The dialog may change the shared timer's interval, so after it closes the interval
            // is restored to m_iTimeout[3] before polling resumes.
            this.timer1.Interval = this.m_iTimeout[3];

            this.timer1.Enabled = true;
        }

        /// <summary>
        /// Discards unsaved checkbox edits on the average tab by reloading the device's average
        /// setup.
        /// </summary>
        private void btnResetAve_Click(object sender, EventArgs e)
        {
            this.RefreshAverageSetting();
        }

        //for save and load
        private Boolean RefreshStreamEvent()
        {
            // Reads the streaming interval, then the mask and IP of each of the eight host slots,
            // into the caches. It stops at the first failed pair and returns false, and slots read
            // before the failure keep their new values.
            Boolean bSuccess = false;

            int iInterval;

            if (adamUDP.Configuration().GetDataStreamingInterval(out iInterval))
            {
                this.m_StreamInterval = iInterval;
                bSuccess = true;
            }

            if (bSuccess)
            {
                Boolean bMask;
                String szIP;
                for (int i = 0; i < 8; i++)
                {
                    if (adamUDP.Configuration().GetDataStreamingMask(i, out bMask) && adamUDP.Configuration().GetDataStreamingIP(i, out szIP))
                    {
                        this.m_StreamMask[i] = bMask;
                        this.m_StreamIP[i] = szIP;
                    }
                    else
                    {
                        bSuccess = false;
                        break;
                    }
                }
            }

            return bSuccess;
        }

        /// <summary>
        /// Writes the streaming interval, then each slot's mask and IP. It stops with an error box
        /// at the first failure. Both arrays need at least eight entries, which SaveConfig always
        /// writes.
        /// </summary>
        private Boolean ApplyStreamEvent(Int32 iInterval, Boolean[] StreamMask, String[] StreamIP)
        {
            Boolean bSuccess = false;

            // A file missing either table yields a null array. That case returns false with no
            // device writes.
            if ((StreamMask == null) || (StreamIP == null))
            {
                return false;
            }

            if (adamUDP.Configuration().SetDataStreamingInterval(iInterval))
            {
                bSuccess = true;
            }
            else
            {
                MessageBox.Show("Change interval failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            if (bSuccess)
            {
                for (int i = 0; i < 8; i++)
                {
                    if (!adamUDP.Configuration().SetDataStreamingMask(i, StreamMask[i]) || !adamUDP.Configuration().SetDataStreamingIP(i, StreamIP[i]))
                    {
                        MessageBox.Show("Change Host information failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        bSuccess = false;
                        break;
                    }
                }
            }
            return bSuccess;
        }

        /// <summary>
        /// Reads all eight access-control entries into the cache. The result is true only if every
        /// read succeeded, and a failure stops the loop with the earlier entries already copied.
        /// </summary>
        private Boolean RefreshSecurity()
        {
            Boolean bSuccess = false;
            Boolean bState = false;
            int iMode = -1;
            Byte[] byTemp = null;
            for (int i = 0; i < 8; i++)
            {
                if (adamUDP.Configuration().GetAccessControl_Config(i, out bState, out iMode, out byTemp))
                {
                    // The returned bytes are copied into the six-byte entry allocated by
                    // InitialConstructor.
                    Array.Copy(byTemp, 0, this.m_SecurityIP[i], 0, byTemp.Length);
                    this.m_SecurityState[i] = bState;
                    this.m_SecurityMode[i] = iMode;
                    bSuccess = true;
                }
                else
                {
                    bSuccess = false;
                    break;
                }
            }

            return bSuccess;
        }

        /// <summary>
        /// Writes the eight access-control entries in order, pausing 100 ms before each one. It
        /// stops with an error box at the first refusal. A null argument returns false before
        /// anything is sent.
        /// </summary>
        private Boolean ApplySecurity(Boolean[] bState, Int32[] iMode, Byte[][] byIP_MAC)
        {
            Boolean bSuccess = false;
            if (bState == null || iMode == null || byIP_MAC == null)
            {
                return bSuccess;
            }

            for (int i = 0; i < 8; i++)
            {
                Thread.Sleep(100);
                if (adamUDP.Configuration().SetAccessControl_Config(i, bState[i], iMode[i], byIP_MAC[i]))
                {
                    bSuccess = true;
                }
                else
                {
                    MessageBox.Show("SetAccessControl_Config() failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    bSuccess = false; ;
                    break;
                }
            }

            return bSuccess;
        }

        //Used by Load configuration
        private Boolean ApplyNetwork(String strIP, String strSubnet, String strGateway, String strHostIdle)
        {
            // Applies the network settings from a loaded file to a copy of this module's list
            // entry. All four fields are checked, so every invalid one gets its own message. It
            // writes only when all pass, then reboots the module and waits in a modal FormWait. If
            // the IP changed, it rebuilds the tree and reconnects both sockets to the new address.
            Boolean bSucess = true;

            // The list entry is only overwritten after the device accepts the network write, so a
            // rejected file leaves the shared list untouched.
            AdamInformation adamObjLocal = (AdamInformation)m_adamList[m_iIndex];
            AdamInformation adamObjTemp = new AdamInformation();
            adamObjLocal.CopyTo(ref adamObjTemp);

            if (!IsValidIP(strIP, ref adamObjTemp))
            {
                MessageBox.Show("The IP address is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                bSucess = false;
            }
            if (!IsValidSubnet(strSubnet, ref adamObjTemp))
            {
                MessageBox.Show("The subnet address is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                bSucess = false;
            }
            if (!IsValidGateway(strGateway, ref adamObjTemp))
            {
                MessageBox.Show("The default gateway is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                bSucess = false;
            }
            if (!IsValidIdle(strHostIdle, ref adamObjTemp))
            {
                // The message names the idle range that IsValidIdle accepts for that hardware
                // value.
                if (adamObjTemp.HardwareType[1] == 2)
                {
                    MessageBox.Show("The host idle time must be between 10~255!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                else
                {
                    MessageBox.Show("The host idle time must be between 5~4095!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                bSucess = false;
            }
            if (bSucess)
            {
                if (UtClass.SetAdamInformationEx(AdamInfoType.Network, this.m_iTimeout[2], adamObjTemp))
                {
                    // The reboot call's result is not checked. The fixed wait that follows gives
                    // the module time to come back before any reconnect.
                    UtClass.SetAdamInformationEx(AdamInfoType.Reboot, this.m_iTimeout[2], adamObjTemp);
                    FormWait fw = new FormWait(8000);
                    fw.ShowDialog();
                    fw.Dispose();
                    MessageBox.Show("Change network done!", "Information");
                    // The four IP bytes are compared one by one. Only a changed address needs the
                    // tree rebuilt and the sockets moved.
                    if (adamObjTemp.IP[0] != adamObjLocal.IP[0] || adamObjTemp.IP[1] != adamObjLocal.IP[1] || adamObjTemp.IP[2] != adamObjLocal.IP[2] || adamObjTemp.IP[3] != adamObjLocal.IP[3])
                    {
                        //Update IP to adam object
                        adamObjTemp.CopyTo(ref adamObjLocal);

                        // The whole tree is cleared and rebuilt from m_adamList, inside
                        // BeginUpdate and EndUpdate so it repaints once.
                        tcpTree.BeginUpdate();
                        FormUDPSearch.ClearNodes(ref tcpTree);
                        for (int i = 0; i < m_adamList.Count; i++)
                        {
                            AdamInformation treeNodeAdamInfo = (AdamInformation)m_adamList[i];
                            FormUDPSearch.InsertNode(ref tcpTree, i, treeNodeAdamInfo);
                        }
                        tcpTree.EndUpdate();

                        //Reconnect server side
                        AdamType sendAdamSeriesType = adamUDP.AdamSeriesType;
                        // The UDP socket reconnects with its previous series type at the new IP.
                        // The Modbus socket uses that same series type over TCP, unlike the Modbus
                        // type used for reconnects in timer1_Tick.
                        adamUDP.Disconnect();
                        adamUDP.Connect(sendAdamSeriesType, strIP, ProtocolType.Udp);
                        if (adamModbus != null)
                        {
                            adamModbus.Disconnect();
                            adamModbus.Connect(sendAdamSeriesType, strIP, ProtocolType.Tcp);
                        }
                    }
                    else
                    {
                        //Update IP to adam object
                        adamObjTemp.CopyTo(ref adamObjLocal);
                        // Polling is resumed here only on the unchanged-address path.
                        this.timer1.Enabled = true;
                    }
                }
                else
                {
                    MessageBox.Show("Change network failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }

            return bSucess;
        }

        /// <summary>
        /// Parses a dotted string into adamObject.IP. Each of exactly four parts must have 1 to 3
        /// characters and a value from 0 to 255, and all four zero is rejected. Bytes are written
        /// as they are parsed, so a later failure leaves earlier octets already changed in the
        /// copy.
        /// </summary>
        private Boolean IsValidIP(String i_szIP, ref AdamInformation adamObject)
        {
            int i, iTemp;
            String[] Arry;
            Arry = i_szIP.Split(new Char[] { '.' });
            if (Arry.Length == 4)
            {
                for (i = 0; i < 4; i++)
                {
                    if (Arry[i].Length > 0 && Arry[i].Length <= 3)
                    {
                        // Convert.ToInt32 throws on non-numeric text. LoadConfig's catch block
                        // reports that as an exception message.
                        iTemp = Convert.ToInt32(Arry[i]);
                        if (iTemp >= 0 && iTemp <= 255)
                        {
                            adamObject.IP[i] = Convert.ToByte(iTemp);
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
                if (adamObject.IP[0] == 0 && adamObject.IP[1] == 0 && adamObject.IP[2] == 0 && adamObject.IP[3] == 0)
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

        /// <summary>
        /// Parses a subnet mask into adamObject.Subnet and requires its set bits to be contiguous
        /// from the left. bBit turns true at the first zero bit, and any set bit after that fails.
        /// For example, octets 255, 255, 240 and 0 pass, while 255, 0, 255 and 0 fail at the third
        /// octet.
        /// </summary>
        private Boolean IsValidSubnet(String i_szSubnet, ref AdamInformation adamObject)
        {
            int i, j, iTemp;
            String[] Arry;
            Boolean bBit = false;
            Arry = i_szSubnet.Split(new Char[] { '.' });
            if (Arry.Length == 4)
            {
                for (i = 0; i < 4; i++)
                {
                    if (Arry[i].Length > 0 && Arry[i].Length <= 3)
                    {
                        iTemp = Convert.ToInt32(Arry[i]);
                        if (iTemp >= 0 && iTemp <= 255)
                        {
                            // A last octet of 255 is refused before the bit scan. All-zero octets
                            // pass, since they contain no set bit.
                            if (i == 3 && iTemp == 255)
                            {
                                return false;
                            }
                            adamObject.Subnet[i] = Convert.ToByte(iTemp);
                            for (j = 0; j < 8; j++)
                            {
                                // Bits are scanned from the most significant (7 - j with j = 0) to
                                // the least. bBit carries over between octets, so contiguity is
                                // checked across the whole mask.
                                if (((iTemp >> (7 - j)) & 0x01) > 0)
                                {
                                    if (bBit)
                                    {
                                        return false;
                                    }
                                }
                                else
                                {
                                    bBit = true;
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
        /// Same part and range rules as IsValidIP, written into adamObject.Gateway, with no
        /// all-zero check.
        /// </summary>
        private Boolean IsValidGateway(String i_szGateway, ref AdamInformation adamObject)
        {
            int i, iTemp;
            String[] Arry;
            Arry = i_szGateway.Split(new Char[] { '.' });
            if (Arry.Length == 4)
            {
                for (i = 0; i < 4; i++)
                {
                    if (Arry[i].Length > 0 && Arry[i].Length <= 3)
                    {
                        iTemp = Convert.ToInt32(Arry[i]);
                        if (iTemp >= 0 && iTemp <= 255)
                        {
                            adamObject.Gateway[i] = Convert.ToByte(iTemp);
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
        /// Accepts the idle time according to HardwareType[1]. A value of 1 allows 5 to 4095, 2
        /// allows 10 to 255, and 100 allows 5 to 4095 or exactly 0. Any other hardware value, or
        /// empty text, is rejected.
        /// </summary>
        private Boolean IsValidIdle(String i_szIdleTime, ref AdamInformation adamObject)
        {
            if (i_szIdleTime.Length > 0)
            {
                int iTemp = Convert.ToInt32(i_szIdleTime);
                if (adamObject.HardwareType[1] == 1 && iTemp >= 5 && iTemp <= 4095)
                {
                    adamObject.HostIdleTime = iTemp;
                    return true;
                }
                else if (adamObject.HardwareType[1] == 2 && iTemp >= 10 && iTemp <= 255)
                {
                    adamObject.HostIdleTime = iTemp;
                    return true;
                }
                else if (adamObject.HardwareType[1] == 100 && iTemp >= 5 && iTemp <= 4095)
                {
                    adamObject.HostIdleTime = iTemp;
                    return true;
                }
                else if (adamObject.HardwareType[1] == 100 && iTemp == 0)
                {
                    // 0 is accepted only when HardwareType[1] is 100.
                    adamObject.HostIdleTime = iTemp;
                    return true;
                }
            }
            return false;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            //
            //Write all Data from the Files
            //
            this.SaveConfig();
        }

        /// <summary>
        /// Saves the selected groups of settings to an XML file. A chooser picks which groups to
        /// include, each group is read from the caches or the device, and the result goes into a
        /// DataSet named "CFG_" plus the type name. LoadConfig checks that name before applying
        /// anything.
        /// </summary>
        public void SaveConfig()
        {
            timer1.Enabled = false;
            //
            //Choose the important parameters you wanna save under the page of Module!
            //
            Boolean bConfig = true;
            Boolean bNetwork = false;
            Boolean bAccessCtl = false;
            Boolean bStream = false;
            // The chooser is given the type and the local-module flag. Cancelling it ends the
            // method and turns polling back on.
            FormChoose6kSaveConfig frmNew = new FormChoose6kSaveConfig(this.m_Adam6000Type, this.m_bIsLocalLanModule);
            if (frmNew.ShowDialog() == DialogResult.OK)
            {
                bConfig = frmNew.bIOConfiguration;
                bNetwork = frmNew.bNetwork;
                bAccessCtl = frmNew.bAccessCtl;
                bStream = frmNew.bStream;
                frmNew.Dispose();
                frmNew = null;
            }
            else
            {
                frmNew.Dispose();
                frmNew = null;
                this.timer1.Enabled = true;
                return;
            }

            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Filter = "xml files (*.xml)|*.xml";
            saveFileDialog1.FilterIndex = 2;
            saveFileDialog1.RestoreDirectory = true;
            // The default name matches the DataSet name, for example "CFG_ADAM_6018".
            saveFileDialog1.FileName = "CFG_" + this.m_Adam6000Type.ToString();
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                //
                //BEGIN TO SAVE ALL FROM DIFFERENT PAGES! with xml
                //
                try
                {
                    // The DataSet name is what LoadConfig compares, so a file saved for another
                    // type is rejected on load.
                    System.Data.DataSet pDataSet = new DataSet("CFG_" + this.m_Adam6000Type.ToString());
                    System.Data.DataTable pDataTable;
                    System.Data.DataRow myDataRow;
                    //Module
                    if (bConfig)
                    {
                        pDataTable = new DataTable("Module");
                        pDataTable.Columns.Add("IntegrationTime");
                        myDataRow = pDataTable.NewRow();
                        // The integration code is taken from the combo's current index, not
                        // re-read from the device.
                        myDataRow["IntegrationTime"] = AnalogInput.GetIntegrationCode(AdamType.Adam6000, this.cbxIntegration.SelectedIndex).ToString();
                        pDataTable.Rows.Add(myDataRow);
                        pDataSet.Tables.Add(pDataTable);
                        //AiRange
                        pDataTable = new DataTable("AiRange");
                        // The AiRange table holds one column per channel (Ch0 upward) with the
                        // cached range codes. LoadConfig maps each one back with GetRangeIndex.
                        for (int i = 0; i < this.m_iAiTotal; i++)
                        {
                            pDataTable.Columns.Add("Ch" + i.ToString());
                        }
                        myDataRow = pDataTable.NewRow();
                        for (int i = 0; i < pDataTable.Columns.Count; i++)
                        {
                            myDataRow[i] = this.m_byRange[i].ToString();
                        }
                        pDataTable.Rows.Add(myDataRow);
                        pDataSet.Tables.Add(pDataTable);
                        //AiMask
                        pDataTable = new DataTable("AiMask");
                        for (int i = 0; i < this.m_iAiTotal; i++)
                        {
                            pDataTable.Columns.Add("Ch" + i.ToString());
                        }
                        myDataRow = pDataTable.NewRow();
                        for (int i = 0; i < pDataTable.Columns.Count; i++)
                        {
                            myDataRow[i] = this.m_bChEnabled[i].ToString();
                        }
                        pDataTable.Rows.Add(myDataRow);
                        pDataSet.Tables.Add(pDataTable);
                    }

                    //Stream
                    if (bStream)
                    {
                        // The device is read only if no earlier read or apply left valid data, and
                        // one failed read is retried once.
                        if (!m_bIsRefreshStreamEvent)
                        {
                            m_bIsRefreshStreamEvent = RefreshStreamEvent();
                            if (!m_bIsRefreshStreamEvent)
                            {
                                m_bIsRefreshStreamEvent = RefreshStreamEvent();
                            }
                        }

                        if (m_bIsRefreshStreamEvent)
                        {
                            pDataTable = new DataTable("Stream");
                            pDataTable.Columns.Add("Interval");
                            myDataRow = pDataTable.NewRow();
                            myDataRow["Interval"] = this.m_StreamInterval.ToString();
                            pDataTable.Rows.Add(myDataRow);
                            pDataSet.Tables.Add(pDataTable);
                            //Stream
                            pDataTable = new DataTable("StreamIP");
                            for (int i = 0; i < this.m_StreamIP.Length; i++)
                            {
                                pDataTable.Columns.Add("IP" + i.ToString());
                            }
                            myDataRow = pDataTable.NewRow();
                            for (int i = 0; i < pDataTable.Columns.Count; i++)
                            {
                                myDataRow[i] = this.m_StreamIP[i].ToString();
                            }
                            pDataTable.Rows.Add(myDataRow);
                            pDataSet.Tables.Add(pDataTable);
                            //Stream
                            pDataTable = new DataTable("StreamMask");
                            for (int i = 0; i < this.m_StreamMask.Length; i++)
                            {
                                pDataTable.Columns.Add("IP" + i.ToString());
                            }
                            myDataRow = pDataTable.NewRow();
                            for (int i = 0; i < pDataTable.Columns.Count; i++)
                            {
                                myDataRow[i] = this.m_StreamMask[i].ToString();
                            }
                            pDataTable.Rows.Add(myDataRow);
                            pDataSet.Tables.Add(pDataTable);
                        }
                        else
                        {
                            // A stream read failure aborts the whole save before any file is
                            // written.
                            MessageBox.Show("RefreshStreamEvent() failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            timer1.Enabled = true;
                            return;
                        }
                    }

                    //Security
                    if (bAccessCtl)
                    {
                        // Same cache-or-read-twice logic as the stream block.
                        if (!m_bIsRefreshSecurity)
                        {
                            m_bIsRefreshSecurity = RefreshSecurity();
                            if (!m_bIsRefreshSecurity)
                            {
                                m_bIsRefreshSecurity = RefreshSecurity();
                            }
                        }

                        if (m_bIsRefreshSecurity)
                        {
                            pDataTable = new DataTable("SecurityState");
                            for (int i = 0; i < this.m_SecurityState.Length; i++)
                            {
                                pDataTable.Columns.Add("IP" + i.ToString());
                            }
                            myDataRow = pDataTable.NewRow();
                            for (int i = 0; i < pDataTable.Columns.Count; i++)
                            {
                                myDataRow[i] = this.m_SecurityState[i].ToString();
                            }
                            pDataTable.Rows.Add(myDataRow);
                            pDataSet.Tables.Add(pDataTable);
                            //
                            pDataTable = new DataTable("SecurityMode");
                            for (int i = 0; i < this.m_SecurityMode.Length; i++)
                            {
                                pDataTable.Columns.Add("IP" + i.ToString());
                            }
                            myDataRow = pDataTable.NewRow();
                            for (int i = 0; i < pDataTable.Columns.Count; i++)
                            {
                                myDataRow[i] = this.m_SecurityMode[i].ToString();
                            }
                            pDataTable.Rows.Add(myDataRow);
                            pDataSet.Tables.Add(pDataTable);
                            //
                            for (int i = 0; i < 8; i++)
                            {
                                // Each address entry becomes its own table, SecurityIP0 to
                                // SecurityIP7, with one column per byte.
                                pDataTable = new DataTable("SecurityIP" + i.ToString());
                                for (int j = 0; j < this.m_SecurityIP[i].Length; j++)
                                {
                                    pDataTable.Columns.Add("IP" + j.ToString());
                                }
                                myDataRow = pDataTable.NewRow();
                                for (int j = 0; j < pDataTable.Columns.Count; j++)
                                {
                                    myDataRow[j] = this.m_SecurityIP[i][j].ToString();
                                }
                                pDataTable.Rows.Add(myDataRow);
                                pDataSet.Tables.Add(pDataTable);
                            }
                        }
                        else
                        {
                            // Unlike the stream block, a failed security read only warns. The
                            // other selected groups are still saved without the security tables.
                            MessageBox.Show("RefreshSecurity() failed! Support firmware : after V3.01.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                    }

                    //Network
                    if (bNetwork && this.m_bIsLocalLanModule)
                    {
                        // Network data comes from this module's list entry, formatted as dotted
                        // decimal. This block runs only for a local module, since the remote
                        // constructor leaves the list null.
                        AdamInformation adamObject = (AdamInformation)m_adamList[m_iIndex];
                        pDataTable = new DataTable("Network");
                        pDataTable.Columns.Add("IP");
                        pDataTable.Columns.Add("Subnet");
                        pDataTable.Columns.Add("Gateway");
                        pDataTable.Columns.Add("HostIdle");
                        myDataRow = pDataTable.NewRow();
                        myDataRow["IP"] = String.Format("{0}.{1}.{2}.{3}", adamObject.IP[0], adamObject.IP[1], adamObject.IP[2], adamObject.IP[3]);
                        myDataRow["Subnet"] = String.Format("{0}.{1}.{2}.{3}", adamObject.Subnet[0], adamObject.Subnet[1], adamObject.Subnet[2], adamObject.Subnet[3]);
                        myDataRow["Gateway"] = String.Format("{0}.{1}.{2}.{3}", adamObject.Gateway[0], adamObject.Gateway[1], adamObject.Gateway[2], adamObject.Gateway[3]);
                        myDataRow["HostIdle"] = adamObject.HostIdleTime.ToString();
                        pDataTable.Rows.Add(myDataRow);
                        pDataSet.Tables.Add(pDataTable);
                    }

                    Cursor.Current = Cursors.WaitCursor;
                    // Writing the file is delegated to ClassBasicFcn.SaveXmlDataset. Any exception
                    // from building or writing ends up in the catch below.
                    ClassBasicFcn.SaveXmlDataset(saveFileDialog1.FileName, ref pDataSet);
                    Cursor.Current = Cursors.Default;
                }

                catch (Exception ex)
                {
                    // The exception text is shown, and polling is re-enabled by the statement
                    // after the if block.
                    String errHead = ex.Message;
                    String errInfo = "Exception";
                    MessageBox.Show(errHead, errInfo, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            timer1.Enabled = true;
        }

        private void btnLoad_Click(object sender, EventArgs e)
        {
            //
            //Load Data from the Files
            //
            this.LoadConfig();
        }

        /// <summary>
        /// Applies a saved configuration in a fixed order: integration, ranges, channel mask,
        /// streaming, access control, then network. Each step runs only if its tables exist, and a
        /// progress window advances after each. Access control needs m_bPwdPass, and network is
        /// applied only for local modules. Failures inside a step show messages, but later steps
        /// still run.
        /// </summary>
        public void LoadConfig()
        {
            timer1.Enabled = false;
            // The progress window is created now but shown only after a file is chosen.
            FormPrompt fBar = new FormPrompt();
            fBar.label1.Text = "Loading configuration.....";

            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Filter = "xml files (*.xml)|*.xml";
            openFileDialog1.FilterIndex = 0;
            openFileDialog1.RestoreDirectory = true;
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // Short pause after the file dialog closes and before the progress window is
                // shown.
                Thread.Sleep(50);
                //
                //Apply All Data
                //
                try
                {
                    fBar.Show();
                    fBar.IncreaseBar(20);
                    fBar.Update();

                    //get the XmLfILE
                    System.Data.DataSet pDataSet;
                    // Nothing below runs unless the file parses into a DataSet.
                    if (ClassBasicFcn.GetXmlDataset(openFileDialog1.FileName, out pDataSet))
                    {
                        // The DataSet name must be "CFG_" plus this form's type. A file saved for
                        // another type is refused before any write.
                        if (pDataSet.DataSetName != "CFG_" + this.m_Adam6000Type.ToString())
                        {
                            MessageBox.Show("The file is illegal!\nPlease select the configuration file of " + this.m_Adam6000Type.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            if (fBar != null)
                            {
                                fBar.Close();
                                fBar = null;
                            }
                            return;
                        }
                        else
                        {
                            //
                            System.Data.DataRow myDataRow;
                            // Each table is looked up by the name SaveConfig gave it, and a
                            // missing table skips that step.
                            System.Data.DataTable pDataTable = pDataSet.Tables["Module"];
                            if (pDataTable != null)
                            {
                                // The stored value is an integration code, not a combo index, so
                                // it goes straight to ApplyIntegration.
                                this.ApplyIntegration(Convert.ToByte(pDataTable.Rows[0]["IntegrationTime"].ToString()), false);
                            }
                            // Repaints the window given at construction, which may belong to
                            // another form, so it redraws while the device work blocks the UI
                            // thread.
                            m_UpdateForm.Update();
                            fBar.IncreaseBar(30);
                            fBar.Update();

                            pDataTable = pDataSet.Tables["AiRange"];
                            if (pDataTable != null)
                            {
                                myDataRow = pDataTable.Rows[0];
                                Cursor.Current = Cursors.WaitCursor;
                                // Each stored code is turned back into a combo index and applied
                                // one channel at a time through ApplyConfig. It therefore passes
                                // through GetRangeCode_PELNOTIA, and the code written can differ
                                // from the code in the file. A channel in the device's current
                                // average set is refused with its own message box.
                                for (int i = 0; i < pDataTable.Columns.Count; i++)
                                {
                                    if (i == pDataTable.Columns.Count - 1)
                                    {
                                        this.ApplyConfig(i, AnalogInput.GetRangeIndex(this.m_Adam6000Type, Convert.ToByte(myDataRow[i])), false);
                                    }
                                    else
                                    {
                                        this.ApplyConfig(i, AnalogInput.GetRangeIndex(this.m_Adam6000Type, Convert.ToByte(myDataRow[i])), false);
                                    }
                                }
                                Cursor.Current = Cursors.Default;
                            }
                            m_UpdateForm.Update();
                            fBar.IncreaseBar(40);
                            fBar.Update();

                            pDataTable = pDataSet.Tables["AiMask"];
                            if (pDataTable != null)
                            {
                                // The mask array is sized by the file's column count, so the
                                // device receives as many flags as the file holds.
                                bool[] bChEnabled = new bool[pDataTable.Columns.Count];
                                myDataRow = pDataTable.Rows[0];
                                for (int i = 0; i < pDataTable.Columns.Count; i++)
                                {
                                    bChEnabled[i] = Convert.ToBoolean(myDataRow[i]);
                                }
                                this.ApplyCh(bChEnabled, false);
                            }
                            fBar.IncreaseBar(60);
                            fBar.Update();

                            //Stream Event
                            if ((pDataSet.Tables["Stream"] != null) && (pDataSet.Tables["StreamIP"] != null) && (pDataSet.Tables["StreamMask"] != null))
                            {
                                // All three stream tables must be present before anything is sent.
                                // The default of 50 matches the value InitialConstructor sets.
                                int iInterval = 50;
                                pDataTable = pDataSet.Tables["Stream"];
                                if (pDataTable != null)
                                {
                                    iInterval = Convert.ToInt32(pDataTable.Rows[0]["Interval"].ToString());
                                }

                                String[] StreamIP = null;
                                pDataTable = pDataSet.Tables["StreamIP"];
                                if (pDataTable != null)
                                {
                                    StreamIP = new String[pDataTable.Columns.Count];
                                    myDataRow = pDataTable.Rows[0];
                                    for (int i = 0; i < pDataTable.Columns.Count; i++)
                                    {
                                        StreamIP[i] = myDataRow[i].ToString();
                                    }
                                }

                                Boolean[] StreamMask = null;
                                pDataTable = pDataSet.Tables["StreamMask"];
                                if (pDataTable != null)
                                {
                                    StreamMask = new Boolean[pDataTable.Columns.Count];
                                    myDataRow = pDataTable.Rows[0];
                                    for (int i = 0; i < pDataTable.Columns.Count; i++)
                                    {
                                        StreamMask[i] = Convert.ToBoolean(myDataRow[i]);
                                    }
                                }

                                if (ApplyStreamEvent(iInterval, StreamMask, StreamIP))
                                {
                                    // Clearing the flag forces the next SaveConfig to read the
                                    // device again instead of saving the pre-load cache.
                                    m_bIsRefreshStreamEvent = false;
                                }
                                else
                                {
                                    MessageBox.Show("ApplyStreamEvent() failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                };
                                m_UpdateForm.Update();
                            }
                            fBar.IncreaseBar(80);
                            fBar.Update();

                            //Security
                            if ((pDataSet.Tables["SecurityState"] != null) && (pDataSet.Tables["SecurityMode"] != null) && (pDataSet.Tables["SecurityIP0"] != null))
                            {
                                // All three arrays follow the table layout written by SaveConfig,
                                // one column per entry or byte.
                                Boolean[] bState = null;
                                pDataTable = pDataSet.Tables["SecurityState"];
                                if (pDataTable != null)
                                {
                                    bState = new Boolean[pDataTable.Columns.Count];
                                    myDataRow = pDataTable.Rows[0];
                                    for (int i = 0; i < pDataTable.Columns.Count; i++)
                                    {
                                        bState[i] = Convert.ToBoolean(myDataRow[i]);
                                    }
                                }

                                Int32[] iMode = null;
                                pDataTable = pDataSet.Tables["SecurityMode"];
                                if (pDataTable != null)
                                {
                                    iMode = new Int32[pDataTable.Columns.Count];
                                    myDataRow = pDataTable.Rows[0];
                                    for (int i = 0; i < pDataTable.Columns.Count; i++)
                                    {
                                        iMode[i] = Convert.ToInt32(myDataRow[i]);
                                    }
                                }

                                // Tables SecurityIP0 to SecurityIP7 fill the eight entries. A
                                // missing table leaves its entry null.
                                Byte[][] byIP_MAC = new Byte[8][];
                                for (int j = 0; j < 8; j++)
                                {
                                    pDataTable = pDataSet.Tables["SecurityIP" + j.ToString()];
                                    if (pDataTable != null)
                                    {
                                        byIP_MAC[j] = new Byte[pDataTable.Columns.Count];
                                        myDataRow = pDataTable.Rows[0];
                                        for (int i = 0; i < pDataTable.Columns.Count; i++)
                                        {
                                            byIP_MAC[j][i] = Convert.ToByte(myDataRow[i]);
                                        }
                                    }
                                }

                                //Password check for File
                                if (m_bIsJustSaveLoad && !m_bPwdPass)
                                {
                                    //Instrument item information
                                    AdamInformation adamObject = (AdamInformation)m_adamList[m_iIndex];
                                    String errorMessage = "";
                                    // Only the save/load-only instance prompts for the password,
                                    // and only until it has passed once. The result is kept in
                                    // m_bPwdPass for later loads on the same instance.
                                    m_bPwdPass = UtPasswordUtility.Tool_VerifyPassword(AdamType.Adam6000, adamUDP.GetIP(), ref errorMessage);
                                    fBar.Update();
                                    m_UpdateForm.Update();
                                }

                                if (m_bPwdPass)
                                {
                                    m_UpdateForm.Update();
                                    if (this.ApplySecurity(bState, iMode, byIP_MAC))
                                    {
                                        // As with streaming, a successful write clears the cache
                                        // flag so the next save re-reads access control from the
                                        // device.
                                        m_bIsRefreshSecurity = false;
                                    }
                                    else
                                    {
                                        MessageBox.Show("ApplySecurity() failed!  Support firmware : after V3.01.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                    }
                                }
                                else
                                {
                                    MessageBox.Show("Password is incorrect. ApplySecurity() failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                }
                                m_UpdateForm.Update();
                            }
                            // The progress window is closed before the network step, because
                            // ApplyNetwork shows its own modal wait and messages.
                            fBar.IncreaseBar(100);
                            fBar.Update();
                            Thread.Sleep(100);
                            fBar.Close();
                            fBar = null;

                            if (this.m_bIsLocalLanModule)
                            {
                                pDataTable = pDataSet.Tables["Network"];
                                if (pDataTable != null)
                                {
                                    String strIP = pDataTable.Rows[0]["IP"].ToString();
                                    String strSubnet = pDataTable.Rows[0]["Subnet"].ToString();
                                    String strGateway = pDataTable.Rows[0]["Gateway"].ToString();
                                    String strHostIdle = pDataTable.Rows[0]["HostIdle"].ToString();
                                    // A successful network change returns immediately, after
                                    // ApplyNetwork has rebooted the module and possibly
                                    // reconnected the sockets.
                                    if (ApplyNetwork(strIP, strSubnet, strGateway, strHostIdle))
                                    {
                                        return;
                                    }
                                    else
                                    {
                                        MessageBox.Show("ApplyNetwork() failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Parse and conversion errors from the file land here, and the progress window
                    // is closed if it is still open.
                    String errHead = ex.Message;
                    String errInfo = "Exception";
                    MessageBox.Show(errHead, errInfo, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    if (fBar != null)
                    {
                        fBar.Close();
                        fBar = null;
                    }
                }
            }
            // Reached after a normal load, a cancelled dialog, or a caught exception.
            timer1.Enabled = true;
        }

        /// <summary>
        /// Maps a channel index and a combo index to the range code that ApplyConfig writes for one
        /// channel. The combo index matters only as 0 versus any other value. It returns true and
        /// sets i_rangeCode for channels 0 to 6, and returns false with i_rangeCode unchanged for
        /// any other index.
        /// </summary>
        Boolean GetRangeCode_PELNOTIA(Int32 soltIdx, Int32 comboBoxSelIdx, ref byte i_rangeCode)
        {
            switch (soltIdx)
            {
                case 0:
                case 1:
                case 2:
                    // Channels 0, 1 and 2 always get code 42, whatever range was selected.
                    i_rangeCode = (byte)42;
                    return true;
                case 3:
                case 4:
                case 6:
                    // Channels 3, 4 and 6 get code 0 when the first combo entry is chosen, and
                    // code 11 for any other entry.
                    if (comboBoxSelIdx == 0)
                    {
                        i_rangeCode = (byte)0;
                    }
                    else
                    {
                        i_rangeCode = (byte)11;
                    }
                    return true;
                case 5:
                    // Channel 5 gets code 7 for the first combo entry, and code 13 for any other.
                    if (comboBoxSelIdx == 0)
                    {
                        i_rangeCode = (byte)7;
                    }
                    else
                    {
                        i_rangeCode = (byte)13;
                    }
                    return true;
                // Any other index, including channel 7, leaves the caller's code as it was.
                // ApplyConfig starts that code at 0 and ignores the return value.
                default:
                    return false;
            }
        }
    }
}
