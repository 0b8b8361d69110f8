/*
 * Configures and monitors one ADAM-5000 analog input slot of type 5013, 5017 or 5018 over one of
 * three paths: ASCII commands on a serial AdamCom, Modbus on serial, or a network pair where
 * adamUDP carries configuration and adamModbus carries the register reads. Each constructor fills
 * the combo lists from the AnalogInput tables, hides the channel controls the type lacks, and
 * settles the Modbus start address used for reads and for numbering the listing rows. Load reads
 * the range and the channel mask and then starts timer1. Each tick sends the poll to the per-type
 * channel refresh or to the Modbus listing, depending on the selected tab, counts successes and
 * failures, and stops polling after repeated failures. The button handlers stop the timer, write
 * settings or run a modal calibration, trend or file dialog, and then restart it. m_byRange,
 * m_bChEnabled and the address fields are shared state that every refresh reads, so they must be
 * filled before polling starts.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using System.Data;

using Advantech.Adam;
using Advantech.IOUserCtl;

namespace Advantech.AdamForm
{
	/// <summary>
	/// Summary description for FormAdam5013_17_18.
	/// </summary>
	public class FormAdam5013_17_18 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Holds the calibration group box. The Modbus-on-serial constructor disables this panel,
        /// and a disabled container also disables its children, so its buttons stay unusable there
        /// whatever EnableCalibration sets.
        /// </summary>
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnUserOffsetCalib;
        private System.Windows.Forms.Button btnSpanCalib;
        private System.Windows.Forms.Button btnZeroCalib;
        /// <summary>
        /// Holds the integration, range and data format combos and their Apply button. The
        /// Modbus-on-serial constructor disables the whole panel, so that mode can read the range
        /// but cannot write configuration.
        /// </summary>
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// Filled and made visible only by the ASCII serial constructor. On the other paths it
        /// stays empty and hidden, so its SelectedIndex is -1 when Apply or Save reads it.
        /// </summary>
        private System.Windows.Forms.ComboBox cbxDataformat;
        private System.Windows.Forms.Label labelDataFormat;
        private System.Windows.Forms.Button btnApplyConfig;
        /// <summary>
        /// Item order follows the integration code table for the transport in use, so a position
        /// here maps back to a device code through GetIntegrationCode.
        /// </summary>
        private System.Windows.Forms.ComboBox cbxIntegration;
        /// <summary>
        /// Each item i is the name of GetRangeCode(type, i). RefreshConfiguration selects items
        /// through GetRangeIndex, and ApplyConfig turns a position back into a code, so both depend
        /// on this order.
        /// </summary>
        private System.Windows.Forms.ComboBox cbxInputRange;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Index 0 is the channel page and index 1 is the Modbus listing. The tick reads
        /// SelectedIndex on every pass to choose between RefreshChannelValue and
        /// RefreshModbusValue.
        /// </summary>
        private System.Windows.Forms.TabControl tabControlChannel;
        private System.Windows.Forms.TabPage tabPageChannel;
        private System.Windows.Forms.Button btnApplyCh;
        /// <summary>
        /// The eight channel text boxes are read-only displays. The refresh methods write them,
        /// RefreshChannelEnabled clears the disabled ones, and RefreshAlarm colours their
        /// background in Modbus-on-serial mode.
        /// </summary>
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
        private System.Windows.Forms.TabPage tabPageModbus;
        /// <summary>
        /// Has one row per channel, created by the constructors in channel order.
        /// RefreshModbusValue writes sub-items 2 to 4 by row index, so the rows must exist before
        /// the first tick reaches the Modbus tab.
        /// </summary>
        private System.Windows.Forms.ListView listViewModbus;
        private System.Windows.Forms.ColumnHeader columnHeaderLocation;
        private System.Windows.Forms.ColumnHeader columnHeaderType;
        private System.Windows.Forms.ColumnHeader columnHeaderValDec;
        private System.Windows.Forms.ColumnHeader columnHeaderValHex;
        private System.Windows.Forms.ColumnHeader columnHeaderDescription;
        private System.Windows.Forms.Label lblTitle;
        /// <summary>
        /// Drives all polling. It is also handed to the trend and multi-channel offset dialogs, so
        /// those dialogs hold the same timer instance that this form starts and stops.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
        /// <summary>
        /// The caller's status strip. Item 0 names the module, item 1 shows the polling state, and
        /// item 2 gathers error notes that are appended with += and never cleared here.
        /// </summary>
        private StatusStrip m_statusBarMain;
        /// <summary>
        /// Exactly one transport is set. adamCom is set by the serial constructor, and
        /// adamUDP/adamModbus by the network one. The test adamCom != null selects the path
        /// throughout.
        /// </summary>
        private AdamCom adamCom;
        /// <summary>
        /// On the network path this carries every configuration read and write, the firmware
        /// checks, the address query, calibration and the CJC reading.
        /// </summary>
        private AdamSocket adamUDP;
        /// <summary>
        /// On the network path this carries every holding register read for channel values and for
        /// the listing. The tick reconnects it when a poll fails and the socket reports it is
        /// disconnected.
        /// </summary>
        private AdamSocket adamModbus;
        /// <summary>
        /// Chooses the refresh method, the visible channels, the title, the range tables and the
        /// name the save file is checked against.
        /// </summary>
        private Adam5000Type m_Adam5000Type;
        /// <summary>
        /// The module address for serial calls. The network constructor never sets it, and the
        /// network calls do not pass it.
        /// </summary>
        private int m_iAddr;
        /// <summary>
        /// The slot index. It enters every register address formula here and every library call
        /// that takes a slot.
        /// </summary>
        private int m_iSlot;
        /// <summary>
        /// Taken from AnalogInput.GetChannelTotal. It sizes the value, range and mask arrays, the
        /// listing rows and most register counts.
        /// </summary>
        private int m_iChTotal;
        /// <summary>
        /// The polling period in milliseconds. It is applied in Load and restored after the trend
        /// dialog closes.
        /// </summary>
        private int m_iInterval;
        /// <summary>
        /// Consecutive failed ticks. A successful tick resets it, as do Load and any tab click. Six
        /// in a row suspend polling.
        /// </summary>
        private int m_iFailCount;
        /// <summary>
        /// Successful ticks since Load, shown in the status bar. It also drives the periodic
        /// garbage collection check in the tick.
        /// </summary>
        private int m_iScanCount;
        /// <summary>
        /// This holds 8 entries in the ASCII and network modes and m_iChTotal entries in
        /// Modbus-on-serial mode. Refresh code indexes it by channel up to 7.
        /// </summary>
        private bool[] m_bChEnabled;
        /// <summary>
        /// The slot's range code. It stays 0xFF until RefreshConfiguration succeeds, and it drives
        /// scaling, the number format, the unit, the calibration names and the trend limits.
        /// </summary>
        private byte m_byRange;
        /// <summary>
        /// The data format code, read only on the ASCII serial path. There the value 3 makes the
        /// 5013 refresh show raw readings with " ohms".
        /// </summary>
        private byte m_byFormat;

        /// <summary>
        /// The start address may be in 4xxxx form. Reads use it modulo 10000.
        /// </summary>
        private int m_StarAddr;
        /// <summary>
        /// The end of the Modbus block for this slot. It pairs with m_StarAddr in the 0/0 test that
        /// flags an address error.
        /// </summary>
        private int m_EndAddr;
        private System.Windows.Forms.Button btnWaveScan;
        /// <summary>
        /// This is always true for the network constructor. On serial it selects Modbus instead of
        /// ASCII commands.
        /// </summary>
        private bool m_bModbus;
        /// <summary>
        /// Set only while the trend dialog is open. Each channel refresh checks it and, when it is
        /// set, pushes the latest values to the graph.
        /// </summary>
        private FormWaveScan frmWaveScan;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.GroupBox gbxCalibration;
        private System.Windows.Forms.GroupBox gbxConfig;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnLoad;
        /// <summary>
        /// Set only while the multi-channel user offset dialog is open. The 5018 network refresh
        /// sends it the measured values and the CJC temperature.
        /// </summary>
        private FormCJCCalibrationMultiCh5018 formCJCCalibrationMultiCh;
        /// <summary>
        /// Set by the network constructor when the firmware passes the 1.41 check. It makes the
        /// network reads and the listing use m_StarAddr instead of the slot default address.
        /// </summary>
        private bool m_bIsFW_SupportModbus;
        /// <summary>
        /// Set by the network constructor when the firmware passes the 1.43 check as well. The 5017
        /// network refresh reads the status block only when this is set.
        /// </summary>
        private bool m_bIsFW_SupportDetectAiStatus;
        /// <summary>
        /// Hidden in the designer. It is shown by the network constructor for a 5018 whose firmware
        /// fails the offset check, or by the fifth click on the calibration label.
        /// </summary>
        private System.Windows.Forms.Button btnCjcOffset;
        private System.Windows.Forms.Label labelCalibration;
        /// <summary>
        /// This is set only by the network constructor when the module reports a 0/0 address block.
        /// </summary>
        private bool m_bIsModbusAddrError;
        /// <summary>
        /// This counts down on each click on the calibration label, and the CJC button appears when
        /// it reaches zero.
        /// </summary>
        private int m_remain_click_count_before_show_cjc_button = 5;

		/// <summary>
		/// This is the network constructor. It reads the configuration over adamUDP, polls values
		/// over adamModbus, and always shows the Modbus page.
		/// </summary>
		public FormAdam5013_17_18(ref StatusStrip statusBarMain, ref AdamSocket adamUDP, ref AdamSocket adamModbus, int i_iSlot, Adam5000Type i_Adam5000Type, int[] i_iTimeout)
		{
			//
			// Required for Windows Form Designer support
            //
            Cursor.Current = Cursors.WaitCursor;

            // Must run before anything else in the constructor, because every later line touches
            // controls that it creates.
            InitializeComponent();

            // Settings
            m_statusBarMain = statusBarMain;
            // Clearing adamCom here makes every adamCom != null test in the form take the network
            // branch.
            this.adamCom = null;
            this.adamUDP = adamUDP;
            this.adamModbus = adamModbus;
            m_iSlot = i_iSlot;
            m_Adam5000Type = i_Adam5000Type;
            // The fourth entry of the timeout array is used as the polling interval.
            m_iInterval = i_iTimeout[3];
            // With m_bModbus true but adamCom null, Load still takes its general branch and the
            // tick never calls RefreshAlarm, because both of those tests also require a serial
            // AdamCom.
            m_bModbus = true;
            m_bIsModbusAddrError = false;

            // IntegrationTime
            for (int idx = 0; idx < AnalogInput.GetIntegrationTotal(AdamType.Adam5000Tcp); idx++)
            {
                // Uses the Adam5000Tcp integration tables, the same ones that RefreshConfiguration
                // and ApplyConfig use on this path to map between index and code.
                this.cbxIntegration.Items.Add(AnalogInput.GetIntegrationName(AdamType.Adam5000Tcp, AnalogInput.GetIntegrationCode(AdamType.Adam5000Tcp, idx)));
            }

            int range_total;
            // The firmware threshold passed to the detail version check that decides which range
            // count is used.
            string version_5k_tcp = "2.007 B28";
            // A return of 1 selects the extended range count. Each combo item i is added from
            // GetRangeCode(type, i), so ApplyConfig's mapping from index back to code depends on
            // this list keeping the same order.
            if (UtClass.ChkFwDetailVersionSupport(ref adamUDP, version_5k_tcp) == 1)
            {
                range_total = AnalogInput.GetRangeTotalEx(this.m_Adam5000Type);
            }
            else
            {
                range_total = AnalogInput.GetRangeTotal(this.m_Adam5000Type);
            }
            // InputRange
            for (int idx = 0; idx < range_total; idx++)
            {
                this.cbxInputRange.Items.Add(AnalogInput.GetRangeName(this.m_Adam5000Type, AnalogInput.GetRangeCode(this.m_Adam5000Type, idx)));
            }

            // ADAM-5013
            if (this.m_Adam5000Type == Adam5000Type.Adam5013)
            {
                // A 5013 has three channels, so only channels 0 to 2 stay visible.
                this.lblTitle.Text = "ADAM-5013 (MODBUS)";
                chkboxCh3.Visible = false;
                txtCh3.Visible = false;
                chkboxCh4.Visible = false;
                txtCh4.Visible = false;
                chkboxCh5.Visible = false;
                txtCh5.Visible = false;
                chkboxCh6.Visible = false;
                txtCh6.Visible = false;
                chkboxCh7.Visible = false;
                txtCh7.Visible = false;
                // Status item 0 labels the module type for the polling and error text shown next
                // to it.
                m_statusBarMain.Items[0].Text = "ADAM-5013:";
            }
            // ADAM-5017
            else if (m_Adam5000Type == Adam5000Type.Adam5017)
            {
                this.lblTitle.Text = "ADAM-5017 (MODBUS)";
                // StatusBar
                m_statusBarMain.Items[0].Text = "ADAM-5017:";
            }
            // ADAM-5018
            else
            {
                this.lblTitle.Text = "ADAM-5018 (MODBUS)";
                // A 5018 keeps channels 0 to 6 visible, so only channel 7 is hidden.
                chkboxCh7.Visible = false;
                txtCh7.Visible = false;

                m_statusBarMain.Items[0].Text = "ADAM-5018:";

                // The second firmware threshold, used only for the 5018 offset button choice
                // below.
                String version_5k_cjc = "2.007 B26";
                // On a 5018, firmware that passes the version check shows the user offset button.
                // Otherwise the CJC button is shown.
                if (UtClass.ChkFwDetailVersionSupport(ref adamUDP, version_5k_cjc) == 1)
                {
                    this.btnUserOffsetCalib.Visible = true;
                }
                else
                {
                    this.btnCjcOffset.Visible = true;
                }
            }
            // ChannelTotal
            m_iChTotal = AnalogInput.GetChannelTotal(m_Adam5000Type);

            m_StarAddr = 0;
            m_EndAddr = 0;            

            // Both flags start false, so a firmware read that fails leaves slot-default addressing
            // in place and no status block reads.
            m_bIsFW_SupportModbus = false;
            m_bIsFW_SupportDetectAiStatus = false;
            
            // This is the default block: 8 registers per slot, counted from 1. Slot 2 gives start
            // 17 and end 25. It is overwritten when the firmware reports a flexible address.
            m_StarAddr = (m_iSlot) * 8 + 1;
            m_EndAddr = m_StarAddr + 8;
            
            // A return of -1 means the firmware version could not be read, 1 means supported, and
            // any other value means not supported. The 1.43 check for AI status detection is made
            // only when 1.41 is supported.
            int nRet = UtClass.ChkFwSup_5kTCP(ref adamUDP, 1.41f);
            if(nRet != -1)
            {
                // An exception from the address query, for example an unparsable reply, is
                // swallowed here. The flags set so far stay as they are, and m_StarAddr keeps
                // whatever value it had reached.
                try
                {
                    // Only the 1.41 result is tested here. nRet is then reused for the 1.43 check.
                    if (nRet == 1) //Support
                    {
                        m_bIsFW_SupportModbus = true;

                        // The 1.43 check is made only once 1.41 has passed, so status detection is
                        // never enabled without flexible addressing.
                        nRet = UtClass.ChkFwSup_5kTCP(ref adamUDP, 1.43f);
                        if (nRet == 1)
                        {
                            m_bIsFW_SupportDetectAiStatus = true;
                        }

                        // A failed query leaves the slot default addresses in place and only notes
                        // the failure in the status bar.
                        if (GetModStartAndEndAddress(ref this.adamUDP, ref m_StarAddr, ref m_EndAddr) == false)
                        {
                            // Appended to the error notes in status item 2, after any text already
                            // there.
                            m_statusBarMain.Items[2].Text += "GetModStartAndEndAddress() failed;";
                        }

                        // A 0/0 block means the module reports no usable flexible address for this
                        // slot. The form still opens, and the first timer tick reports the error
                        // and closes it.
                        if (m_StarAddr == 0 && m_EndAddr == 0)
                        {
                            m_bIsModbusAddrError = true;
                        }
                    }
                    else
                    {
                        // Firmware that answered but is older uses the fixed per-slot layout, so
                        // the defaults are set again.
                        m_bIsFW_SupportModbus = false;

                        m_StarAddr = (m_iSlot) * 8 + 1;
                        m_EndAddr = m_StarAddr + 8;
                    }
                }
                catch
                { }
            }
            else
            {
                // The flags stay false, so the reads and the listing use the slot default address.
                m_statusBarMain.Items[2].Text += "GetFirmwareVer() failed;";
            }

            // Modbus
            int iStAddr;
            if(m_bIsFW_SupportModbus == true)
            {
                // The loop increments before adding a row, so the first row shows m_StarAddr
                // itself.
                iStAddr= m_StarAddr-1;
            }
            else
            {
                // The fixed layout is used without flexible addressing. The pre-increment makes
                // slot 2's first row 40017.
                iStAddr = 40000 + (m_iSlot) * 8;
            }
            
            // Row idx is channel idx, which matches ValueArray[idx] in RefreshModbusValue. With
            // flexible start 40017 and 8 channels, the rows read 40017 to 40024.
            for (int idx = 0; idx < m_iChTotal; idx++)
            {
                iStAddr++;

                listViewModbus.Items.Add(new ListViewItem(iStAddr.ToString()));
                listViewModbus.Items[idx].SubItems.Add("Word");
                // These placeholders stay until the first tick that runs on the Modbus tab.
                listViewModbus.Items[idx].SubItems.Add("*****");
                listViewModbus.Items[idx].SubItems.Add("****");
                listViewModbus.Items[idx].SubItems.Add("----");
            }

            // Channel_setting
            m_bChEnabled = new bool[8];
            // These are overwritten by RefreshConfiguration when Load runs.
            m_byRange = 0xFF;
            m_byFormat = 0xFF;
		}

        /// <summary>
        /// This is the serial constructor. i_bModbus selects between ASCII commands, with full
        /// configuration, and a read-only Modbus view.
        /// </summary>
        public FormAdam5013_17_18(ref StatusStrip statusBarMain, ref AdamCom adamCom, int i_iAddr, int i_iSlot, Adam5000Type i_Adam5000Type, int i_iInterval, bool i_bModbus)
		{
			//
			// Required for Windows Form Designer support
            //
            Cursor.Current = Cursors.WaitCursor;

            InitializeComponent();

            // Settings
            m_statusBarMain = statusBarMain;
            // The serial constructor leaves both sockets null, so the tick's reconnect branch,
            // which needs adamModbus, never runs on this path.
            this.adamCom = adamCom;
            this.adamUDP = null;
            this.adamModbus = null;
            m_iAddr = i_iAddr;
            m_iSlot = i_iSlot;
            m_Adam5000Type = i_Adam5000Type;
            m_iInterval = i_iInterval;
            // Chooses between the ASCII branch below and the read-only Modbus branch. The choice
            // holds for the life of the form.
            m_bModbus = i_bModbus;
            // Both start at zero. Only the Modbus branch fills them, through GetSatrtEndAddress.
            m_StarAddr = 0;
            m_EndAddr = 0;
            m_bIsModbusAddrError = false;

            if (m_bModbus == false)
            {
                // IntegrationTime
                for (int idx = 0; idx < 2; idx++)
                {
                    cbxIntegration.Items.Add(AnalogInput.GetIntegrationName(AdamType.Adam5000, AnalogInput.GetIntegrationCode(AdamType.Adam5000, idx)));
                }

                // InputRange
                int iTotal = AnalogInput.GetRangeTotal(m_Adam5000Type);
                for (int idx = 0; idx < iTotal; idx++)
                {
                    cbxInputRange.Items.Add(AnalogInput.GetRangeName(m_Adam5000Type, AnalogInput.GetRangeCode(m_Adam5000Type, idx)));
                }

                // DataFormat
                iTotal = AnalogInput.GetDataFormatTotal(m_Adam5000Type);
                for (int idx = 0; idx < iTotal; idx++)
                {
                    cbxDataformat.Items.Add(AnalogInput.GetDataFormatName(m_Adam5000Type, AnalogInput.GetDataFormatCode(m_Adam5000Type, idx)));
                }

                // ADAM-5013
                if (m_Adam5000Type == Adam5000Type.Adam5013)
                {
                    this.lblTitle.Text = "ADAM-5013";
                    chkboxCh3.Visible = false;
                    txtCh3.Visible = false;
                    chkboxCh4.Visible = false;
                    txtCh4.Visible = false;
                    chkboxCh5.Visible = false;
                    txtCh5.Visible = false;
                    chkboxCh6.Visible = false;
                    txtCh6.Visible = false;
                    chkboxCh7.Visible = false;
                    txtCh7.Visible = false;
                    // StatusBar
                    m_statusBarMain.Items[0].Text = "ADAM-5013:";
                }
                // ADAM-5017
                else if (m_Adam5000Type == Adam5000Type.Adam5017)
                {
                    this.lblTitle.Text = "ADAM-5017";
                    // StatusBar
                    m_statusBarMain.Items[0].Text = "ADAM-5017:";
                }
                // ADAM-5018
                else
                {
                    this.lblTitle.Text = "ADAM-5018";
                    chkboxCh7.Visible = false;
                    txtCh7.Visible = false;
                    // StatusBar
                    m_statusBarMain.Items[0].Text = "ADAM-5018:";
                }

                // DataFormat
                labelDataFormat.Visible = true;
                cbxDataformat.Visible = true;
                // Mod_Tab
                tabControlChannel.Controls.Remove(tabPageModbus);

                // ChannelTotal
                m_iChTotal = AnalogInput.GetChannelTotal(m_Adam5000Type);

                // Channel_setting
                m_bChEnabled = new bool[8];

                m_byRange = 0xFF;
                m_byFormat = 0xFF;
            }
            else            // 如果是 Modbus 通訊
            {
                // Config
                panel1.Enabled = false;

                // Calibration
                panel2.Enabled = false;

                // Ch-Apply
                btnApplyCh.Enabled = false;

                // Checkbox-Ch
                chkboxCh0.Enabled = false;
                chkboxCh1.Enabled = false;
                chkboxCh2.Enabled = false;
                chkboxCh3.Enabled = false;
                chkboxCh4.Enabled = false;
                chkboxCh5.Enabled = false;
                chkboxCh6.Enabled = false;
                chkboxCh7.Enabled = false;

                // InputRange
                int iTotal = AnalogInput.GetRangeTotal(m_Adam5000Type);
                for (int idx = 0; idx < iTotal; idx++)
                {
                    cbxInputRange.Items.Add(AnalogInput.GetRangeName(m_Adam5000Type, AnalogInput.GetRangeCode(m_Adam5000Type, idx)));
                }

                // ADAM-5013
                if (m_Adam5000Type == Adam5000Type.Adam5013)
                {
                    this.lblTitle.Text = "ADAM-5013 (Modbus)";
                    chkboxCh3.Visible = false;
                    txtCh3.Visible = false;
                    chkboxCh4.Visible = false;
                    txtCh4.Visible = false;
                    chkboxCh5.Visible = false;
                    txtCh5.Visible = false;
                    chkboxCh6.Visible = false;
                    txtCh6.Visible = false;
                    chkboxCh7.Visible = false;
                    txtCh7.Visible = false;
                    // StatusBar
                    m_statusBarMain.Items[0].Text = "ADAM-5013 (Modbus):";
                }
                // ADAM-5017
                else if (m_Adam5000Type == Adam5000Type.Adam5017)
                {
                    this.lblTitle.Text = "ADAM-5017 (Modbus)";
                    // StatusBar
                    m_statusBarMain.Items[0].Text = "ADAM-5017 (Modbus):";
                }
                // ADAM-5018
                else
                {
                    this.lblTitle.Text = "ADAM-5018 (Modbus)";
                    chkboxCh7.Visible = false;
                    txtCh7.Visible = false;
                    // StatusBar
                    m_statusBarMain.Items[0].Text = "ADAM-5018 (Modbus):";
                }

                // ChannelTotal
                m_iChTotal = AnalogInput.GetChannelTotal(m_Adam5000Type);

                // Channel_setting
                m_bChEnabled = new bool[m_iChTotal];
                for (int idx = 0; idx < m_iChTotal; idx++)
                {
                    m_bChEnabled[idx] = true;
                }

                m_byRange = 0xFF;
                m_byFormat = 0xFF;

                // This must run before the address listing, which is numbered from m_StarAddr.
                GetSatrtEndAddress();

                int iStAddr;
                // A start address in 40000..49999 is shown as a six-digit location, so 40009 shows
                // as 400009. Below 10000 the address is shown as is, and anything else falls back
                // to 1.
                if (m_StarAddr >= 40000 && m_StarAddr < 50000)
                {
                    iStAddr = (m_StarAddr % 10000) + 400000;
                }
                else if (m_StarAddr < 10000)
                {
                    iStAddr = (m_StarAddr % 10000);
                }
                else
                {
                    iStAddr = 1;
                }

                // Modbus
                for (int idx = 0; idx < m_iChTotal; idx++)
                {
                    // Rows are numbered upwards from iStAddr, with the increment after each row. A
                    // 5013 with start 40009 shows 400009, 400010 and 400011.
                    listViewModbus.Items.Add(new ListViewItem(iStAddr.ToString()));
                    listViewModbus.Items[idx].SubItems.Add("Word");
                    listViewModbus.Items[idx].SubItems.Add("*****");
                    listViewModbus.Items[idx].SubItems.Add("****");
                    listViewModbus.Items[idx].SubItems.Add("----");

                    iStAddr++;
                }
            }
		}

        /// <summary>
        /// The calibration group starts disabled in the designer and is switched on here.
        /// </summary>
        public void EnableCalibration(bool bEnable)
        {
            // Only the group box changes here. While panel2 is disabled, enabling the group still
            // leaves its buttons unusable.
            gbxCalibration.Enabled = bEnable;
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// The timer was created inside components, so disposing components also disposes timer1.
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

		/// <summary>
		/// Designer code. Besides building the layout, it wires the tab control's Click event, the
		/// timer's Tick event, and the form's Load and Closing events to the handlers below.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAdam5013_17_18));
            this.panel2 = new System.Windows.Forms.Panel();
            this.gbxCalibration = new System.Windows.Forms.GroupBox();
            this.labelCalibration = new System.Windows.Forms.Label();
            this.btnZeroCalib = new System.Windows.Forms.Button();
            this.btnCjcOffset = new System.Windows.Forms.Button();
            this.btnUserOffsetCalib = new System.Windows.Forms.Button();
            this.btnSpanCalib = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cbxDataformat = new System.Windows.Forms.ComboBox();
            this.labelDataFormat = new System.Windows.Forms.Label();
            this.btnApplyConfig = new System.Windows.Forms.Button();
            this.cbxIntegration = new System.Windows.Forms.ComboBox();
            this.cbxInputRange = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tabControlChannel = new System.Windows.Forms.TabControl();
            this.tabPageChannel = new System.Windows.Forms.TabPage();
            this.btnWaveScan = new System.Windows.Forms.Button();
            this.btnApplyCh = new System.Windows.Forms.Button();
            this.txtCh7 = new System.Windows.Forms.TextBox();
            this.chkboxCh7 = new System.Windows.Forms.CheckBox();
            this.txtCh6 = new System.Windows.Forms.TextBox();
            this.chkboxCh6 = new System.Windows.Forms.CheckBox();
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
            this.listViewModbus = new System.Windows.Forms.ListView();
            this.columnHeaderLocation = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeaderType = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeaderValDec = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeaderValHex = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeaderDescription = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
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
            this.panel2.Location = new System.Drawing.Point(368, 59);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(192, 93);
            this.panel2.TabIndex = 4;
            // 
            // gbxCalibration
            // 
            this.gbxCalibration.Controls.Add(this.labelCalibration);
            this.gbxCalibration.Controls.Add(this.btnZeroCalib);
            this.gbxCalibration.Controls.Add(this.btnCjcOffset);
            this.gbxCalibration.Controls.Add(this.btnUserOffsetCalib);
            this.gbxCalibration.Controls.Add(this.btnSpanCalib);
            this.gbxCalibration.Enabled = false;
            this.gbxCalibration.Location = new System.Drawing.Point(3, 3);
            this.gbxCalibration.Name = "gbxCalibration";
            this.gbxCalibration.Size = new System.Drawing.Size(183, 88);
            this.gbxCalibration.TabIndex = 3;
            this.gbxCalibration.TabStop = false;
            // 
            // labelCalibration
            // 
            this.labelCalibration.AutoSize = true;
            this.labelCalibration.Location = new System.Drawing.Point(7, 0);
            this.labelCalibration.Name = "labelCalibration";
            this.labelCalibration.Size = new System.Drawing.Size(57, 14);
            this.labelCalibration.TabIndex = 10;
            this.labelCalibration.Text = "Calibration";
            this.labelCalibration.Click += new System.EventHandler(this.labelCalibration_Click);
            // 
            // btnZeroCalib
            // 
            this.btnZeroCalib.BackColor = System.Drawing.SystemColors.Control;
            this.btnZeroCalib.Location = new System.Drawing.Point(6, 21);
            this.btnZeroCalib.Name = "btnZeroCalib";
            this.btnZeroCalib.Size = new System.Drawing.Size(82, 22);
            this.btnZeroCalib.TabIndex = 7;
            this.btnZeroCalib.Text = "Zero";
            this.btnZeroCalib.UseVisualStyleBackColor = false;
            this.btnZeroCalib.Click += new System.EventHandler(this.btnZeroCalib_Click);
            // 
            // btnCjcOffset
            // 
            this.btnCjcOffset.BackColor = System.Drawing.SystemColors.Control;
            this.btnCjcOffset.Location = new System.Drawing.Point(6, 50);
            this.btnCjcOffset.Name = "btnCjcOffset";
            this.btnCjcOffset.Size = new System.Drawing.Size(82, 22);
            this.btnCjcOffset.TabIndex = 9;
            this.btnCjcOffset.Text = "CJC";
            this.btnCjcOffset.UseVisualStyleBackColor = false;
            this.btnCjcOffset.Visible = false;
            this.btnCjcOffset.Click += new System.EventHandler(this.btnCjcCalib_Click);
            // 
            // btnUserOffsetCalib
            // 
            this.btnUserOffsetCalib.BackColor = System.Drawing.SystemColors.Control;
            this.btnUserOffsetCalib.Location = new System.Drawing.Point(95, 50);
            this.btnUserOffsetCalib.Name = "btnUserOffsetCalib";
            this.btnUserOffsetCalib.Size = new System.Drawing.Size(82, 22);
            this.btnUserOffsetCalib.TabIndex = 9;
            this.btnUserOffsetCalib.Text = "User Offset";
            this.btnUserOffsetCalib.UseVisualStyleBackColor = false;
            this.btnUserOffsetCalib.Visible = false;
            this.btnUserOffsetCalib.Click += new System.EventHandler(this.btnUserOffset_Click);
            // 
            // btnSpanCalib
            // 
            this.btnSpanCalib.BackColor = System.Drawing.SystemColors.Control;
            this.btnSpanCalib.Location = new System.Drawing.Point(93, 21);
            this.btnSpanCalib.Name = "btnSpanCalib";
            this.btnSpanCalib.Size = new System.Drawing.Size(82, 22);
            this.btnSpanCalib.TabIndex = 8;
            this.btnSpanCalib.Text = "Span";
            this.btnSpanCalib.UseVisualStyleBackColor = false;
            this.btnSpanCalib.Click += new System.EventHandler(this.btnSpanCalib_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.SkyBlue;
            this.panel1.Controls.Add(this.cbxDataformat);
            this.panel1.Controls.Add(this.labelDataFormat);
            this.panel1.Controls.Add(this.btnApplyConfig);
            this.panel1.Controls.Add(this.cbxIntegration);
            this.panel1.Controls.Add(this.cbxInputRange);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Location = new System.Drawing.Point(8, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(352, 152);
            this.panel1.TabIndex = 5;
            // 
            // cbxDataformat
            // 
            this.cbxDataformat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxDataformat.Location = new System.Drawing.Point(16, 112);
            this.cbxDataformat.Name = "cbxDataformat";
            this.cbxDataformat.Size = new System.Drawing.Size(200, 22);
            this.cbxDataformat.TabIndex = 3;
            this.cbxDataformat.Visible = false;
            // 
            // labelDataFormat
            // 
            this.labelDataFormat.Location = new System.Drawing.Point(16, 80);
            this.labelDataFormat.Name = "labelDataFormat";
            this.labelDataFormat.Size = new System.Drawing.Size(112, 24);
            this.labelDataFormat.TabIndex = 1;
            this.labelDataFormat.Text = "Data format:";
            this.labelDataFormat.Visible = false;
            // 
            // btnApplyConfig
            // 
            this.btnApplyConfig.BackColor = System.Drawing.SystemColors.Control;
            this.btnApplyConfig.Location = new System.Drawing.Point(232, 104);
            this.btnApplyConfig.Name = "btnApplyConfig";
            this.btnApplyConfig.Size = new System.Drawing.Size(112, 32);
            this.btnApplyConfig.TabIndex = 4;
            this.btnApplyConfig.Text = "Apply";
            this.btnApplyConfig.UseVisualStyleBackColor = false;
            this.btnApplyConfig.Click += new System.EventHandler(this.btnApplyConfig_Click);
            // 
            // cbxIntegration
            // 
            this.cbxIntegration.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxIntegration.Location = new System.Drawing.Point(16, 48);
            this.cbxIntegration.Name = "cbxIntegration";
            this.cbxIntegration.Size = new System.Drawing.Size(112, 22);
            this.cbxIntegration.TabIndex = 1;
            // 
            // cbxInputRange
            // 
            this.cbxInputRange.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxInputRange.Location = new System.Drawing.Point(136, 48);
            this.cbxInputRange.Name = "cbxInputRange";
            this.cbxInputRange.Size = new System.Drawing.Size(208, 22);
            this.cbxInputRange.TabIndex = 2;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(16, 16);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(112, 24);
            this.label3.TabIndex = 5;
            this.label3.Text = "Integration time:";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(136, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(104, 24);
            this.label2.TabIndex = 6;
            this.label2.Text = "Input range:";
            // 
            // tabControlChannel
            // 
            this.tabControlChannel.Controls.Add(this.tabPageChannel);
            this.tabControlChannel.Controls.Add(this.tabPageModbus);
            this.tabControlChannel.Location = new System.Drawing.Point(8, 159);
            this.tabControlChannel.Name = "tabControlChannel";
            this.tabControlChannel.SelectedIndex = 0;
            this.tabControlChannel.Size = new System.Drawing.Size(552, 224);
            this.tabControlChannel.TabIndex = 20;
            this.tabControlChannel.Click += new System.EventHandler(this.tabControlChannel_SelectedIndexChanged);
            // 
            // tabPageChannel
            // 
            this.tabPageChannel.Controls.Add(this.btnWaveScan);
            this.tabPageChannel.Controls.Add(this.btnApplyCh);
            this.tabPageChannel.Controls.Add(this.txtCh7);
            this.tabPageChannel.Controls.Add(this.chkboxCh7);
            this.tabPageChannel.Controls.Add(this.txtCh6);
            this.tabPageChannel.Controls.Add(this.chkboxCh6);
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
            this.tabPageChannel.Size = new System.Drawing.Size(544, 197);
            this.tabPageChannel.TabIndex = 0;
            this.tabPageChannel.Text = "Channel setting";
            // 
            // btnWaveScan
            // 
            this.btnWaveScan.Location = new System.Drawing.Point(435, 104);
            this.btnWaveScan.Name = "btnWaveScan";
            this.btnWaveScan.Size = new System.Drawing.Size(96, 32);
            this.btnWaveScan.TabIndex = 19;
            this.btnWaveScan.Text = "Trend Log";
            this.btnWaveScan.Click += new System.EventHandler(this.btnWaveScan_Click);
            // 
            // btnApplyCh
            // 
            this.btnApplyCh.Location = new System.Drawing.Point(435, 16);
            this.btnApplyCh.Name = "btnApplyCh";
            this.btnApplyCh.Size = new System.Drawing.Size(96, 32);
            this.btnApplyCh.TabIndex = 18;
            this.btnApplyCh.Text = "Apply";
            this.btnApplyCh.Click += new System.EventHandler(this.btnApplyCh_Click);
            // 
            // txtCh7
            // 
            this.txtCh7.Location = new System.Drawing.Point(291, 112);
            this.txtCh7.Name = "txtCh7";
            this.txtCh7.ReadOnly = true;
            this.txtCh7.Size = new System.Drawing.Size(123, 20);
            this.txtCh7.TabIndex = 1;
            this.txtCh7.TabStop = false;
            // 
            // chkboxCh7
            // 
            this.chkboxCh7.Location = new System.Drawing.Point(227, 112);
            this.chkboxCh7.Name = "chkboxCh7";
            this.chkboxCh7.Size = new System.Drawing.Size(56, 24);
            this.chkboxCh7.TabIndex = 17;
            this.chkboxCh7.Text = "Ch-7";
            // 
            // txtCh6
            // 
            this.txtCh6.Location = new System.Drawing.Point(291, 80);
            this.txtCh6.Name = "txtCh6";
            this.txtCh6.ReadOnly = true;
            this.txtCh6.Size = new System.Drawing.Size(123, 20);
            this.txtCh6.TabIndex = 3;
            this.txtCh6.TabStop = false;
            // 
            // chkboxCh6
            // 
            this.chkboxCh6.Location = new System.Drawing.Point(227, 80);
            this.chkboxCh6.Name = "chkboxCh6";
            this.chkboxCh6.Size = new System.Drawing.Size(56, 24);
            this.chkboxCh6.TabIndex = 16;
            this.chkboxCh6.Text = "Ch-6";
            // 
            // txtCh5
            // 
            this.txtCh5.Location = new System.Drawing.Point(291, 48);
            this.txtCh5.Name = "txtCh5";
            this.txtCh5.ReadOnly = true;
            this.txtCh5.Size = new System.Drawing.Size(123, 20);
            this.txtCh5.TabIndex = 5;
            this.txtCh5.TabStop = false;
            // 
            // chkboxCh5
            // 
            this.chkboxCh5.Location = new System.Drawing.Point(227, 48);
            this.chkboxCh5.Name = "chkboxCh5";
            this.chkboxCh5.Size = new System.Drawing.Size(56, 24);
            this.chkboxCh5.TabIndex = 15;
            this.chkboxCh5.Text = "Ch-5";
            // 
            // txtCh4
            // 
            this.txtCh4.Location = new System.Drawing.Point(291, 16);
            this.txtCh4.Name = "txtCh4";
            this.txtCh4.ReadOnly = true;
            this.txtCh4.Size = new System.Drawing.Size(123, 20);
            this.txtCh4.TabIndex = 7;
            this.txtCh4.TabStop = false;
            // 
            // chkboxCh4
            // 
            this.chkboxCh4.Location = new System.Drawing.Point(227, 16);
            this.chkboxCh4.Name = "chkboxCh4";
            this.chkboxCh4.Size = new System.Drawing.Size(56, 24);
            this.chkboxCh4.TabIndex = 14;
            this.chkboxCh4.Text = "Ch-4";
            // 
            // txtCh3
            // 
            this.txtCh3.Location = new System.Drawing.Point(76, 112);
            this.txtCh3.Name = "txtCh3";
            this.txtCh3.ReadOnly = true;
            this.txtCh3.Size = new System.Drawing.Size(123, 20);
            this.txtCh3.TabIndex = 9;
            this.txtCh3.TabStop = false;
            // 
            // chkboxCh3
            // 
            this.chkboxCh3.Location = new System.Drawing.Point(12, 112);
            this.chkboxCh3.Name = "chkboxCh3";
            this.chkboxCh3.Size = new System.Drawing.Size(56, 24);
            this.chkboxCh3.TabIndex = 13;
            this.chkboxCh3.Text = "Ch-3";
            // 
            // txtCh2
            // 
            this.txtCh2.Location = new System.Drawing.Point(76, 80);
            this.txtCh2.Name = "txtCh2";
            this.txtCh2.ReadOnly = true;
            this.txtCh2.Size = new System.Drawing.Size(123, 20);
            this.txtCh2.TabIndex = 11;
            this.txtCh2.TabStop = false;
            // 
            // chkboxCh2
            // 
            this.chkboxCh2.Location = new System.Drawing.Point(12, 80);
            this.chkboxCh2.Name = "chkboxCh2";
            this.chkboxCh2.Size = new System.Drawing.Size(56, 24);
            this.chkboxCh2.TabIndex = 12;
            this.chkboxCh2.Text = "Ch-2";
            // 
            // txtCh1
            // 
            this.txtCh1.Location = new System.Drawing.Point(76, 48);
            this.txtCh1.Name = "txtCh1";
            this.txtCh1.ReadOnly = true;
            this.txtCh1.Size = new System.Drawing.Size(123, 20);
            this.txtCh1.TabIndex = 13;
            this.txtCh1.TabStop = false;
            // 
            // chkboxCh1
            // 
            this.chkboxCh1.Location = new System.Drawing.Point(12, 48);
            this.chkboxCh1.Name = "chkboxCh1";
            this.chkboxCh1.Size = new System.Drawing.Size(56, 24);
            this.chkboxCh1.TabIndex = 11;
            this.chkboxCh1.Text = "Ch-1";
            // 
            // txtCh0
            // 
            this.txtCh0.Location = new System.Drawing.Point(76, 16);
            this.txtCh0.Name = "txtCh0";
            this.txtCh0.ReadOnly = true;
            this.txtCh0.Size = new System.Drawing.Size(123, 20);
            this.txtCh0.TabIndex = 15;
            this.txtCh0.TabStop = false;
            // 
            // chkboxCh0
            // 
            this.chkboxCh0.Location = new System.Drawing.Point(12, 16);
            this.chkboxCh0.Name = "chkboxCh0";
            this.chkboxCh0.Size = new System.Drawing.Size(56, 24);
            this.chkboxCh0.TabIndex = 10;
            this.chkboxCh0.Text = "Ch-0";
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
            this.gbxConfig.Location = new System.Drawing.Point(366, 4);
            this.gbxConfig.Name = "gbxConfig";
            this.gbxConfig.Size = new System.Drawing.Size(194, 52);
            this.gbxConfig.TabIndex = 29;
            this.gbxConfig.TabStop = false;
            this.gbxConfig.Text = "Save/Load Configuration";
            // 
            // btnSave
            // 
            this.btnSave.BackColor = System.Drawing.SystemColors.Control;
            this.btnSave.Location = new System.Drawing.Point(11, 21);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(82, 22);
            this.btnSave.TabIndex = 5;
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
            this.btnLoad.TabIndex = 6;
            this.btnLoad.Text = "Load";
            this.btnLoad.UseVisualStyleBackColor = false;
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // FormAdam5013_17_18
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(576, 430);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.lblTitle);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormAdam5013_17_18";
            this.Text = "FormAdam5013_17_18";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormAdam5013_17_18_Closing);
            this.Load += new System.EventHandler(this.FormAdam5013_17_18_Load);
            this.panel2.ResumeLayout(false);
            this.gbxCalibration.ResumeLayout(false);
            this.gbxCalibration.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.tabControlChannel.ResumeLayout(false);
            this.tabPageChannel.ResumeLayout(false);
            this.tabPageChannel.PerformLayout();
            this.tabPageModbus.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.gbxConfig.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// An address error skips all device reads and only starts the timer so the first tick can
        /// report it.
        /// </summary>
        private void FormAdam5013_17_18_Load(object sender, System.EventArgs e)
        {
            if(m_bIsModbusAddrError == true)
            {                
                // m_iInterval is not applied on this path, so the first tick, which reports the
                // error and closes the form, arrives after the timer's default interval.
                timer1.Enabled = true;
                return;
            }

            // Modbus on serial: all checkboxes are ticked for display, and calibration is enabled
            // according to the key from ClassBasicFcn.
            if (m_bModbus == true && adamCom != null)
            {
                // Runs before the first value refresh because scaling, format and unit all depend
                // on m_byRange, which is 0xFF until this succeeds.
                RefreshConfiguration();

                // The boxes are ticked to match the all-true mask from the constructor, although
                // the Modbus constructor has disabled them.
                chkboxCh0.Checked = true;
                chkboxCh1.Checked = true;
                chkboxCh2.Checked = true;
                chkboxCh3.Checked = true;
                chkboxCh4.Checked = true;
                chkboxCh5.Checked = true;
                chkboxCh6.Checked = true;
                chkboxCh7.Checked = true;

                // Diagnosis
                m_iFailCount = 0;
                m_iScanCount = 0;

                // The interval is set before the timer is enabled, so the first tick already uses
                // the requested period.
                timer1.Interval = m_iInterval;
                // One refresh is made straight away so values appear without waiting a whole
                // interval. Its result is not counted as a success or a failure.
                RefreshChannelValue();

                bool bEnable = ClassBasicFcn.GetEnableCalibrationKey();
                EnableCalibration(bEnable);

                // Restores the wait cursor that the constructor set.
                Cursor.Current = Cursors.Default;
                timer1.Enabled = true;
            }
            else
            {
                // The ASCII and network paths read the real channel enable state before the first
                // value refresh.
                RefreshConfiguration();
                // Must come before RefreshChannelValue. These paths skip channels whose
                // m_bChEnabled entry is false, and the array starts all false, so without this
                // read no value would be shown.
                RefreshChannelEnabled();

                // Diagnosis
                m_iFailCount = 0;
                m_iScanCount = 0;

                timer1.Interval = m_iInterval;
                // The first refresh runs with the mask just read. A failure here is not counted,
                // and the tick starts from zero failures.
                RefreshChannelValue();

                Cursor.Current = Cursors.Default;
                timer1.Enabled = true;
            }
        }

        /// <summary>
        /// Stops polling so no tick runs against a closing form.
        /// </summary>
        private void FormAdam5013_17_18_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            timer1.Enabled = false;
        }

        /// <summary>
        /// Reads the slot's range, together with integration and data format where the transport
        /// provides them, into the fields and selects the matching combo items. Load, ApplyConfig
        /// and Apply reach it. A failure adds a note to status item 2 and leaves the combo
        /// selections as they were.
        /// </summary>
        private void RefreshConfiguration()
        {
            // On the ASCII and network calls the integration code comes back through this out
            // argument. It starts at 0 so the Modbus branch, which never sets it, still compiles.
            byte StatusCode = 0;
            bool bResult;

            if (adamCom != null)
            {
                if (m_bModbus == false)
                {
                    // The integration code comes back through the StatusCode out argument.
                    bResult = adamCom.AnalogInput(m_iAddr).GetRangeIntegrationDataFormat(m_iSlot, out m_byRange, out StatusCode, out m_byFormat);
                }
                // Modbus Adam-5013/5017/5018
                else
                {
                    // The range code is read from register 10201 + slot * 8. Slot 2 reads 10217.
                    int iMod_StartAddr = 10201 + (m_iSlot) * 8;

                    byte[] byValues;
                    // Reads one register as bytes, and the first byte is taken as the range code.
                    // m_byRange changes only when the read succeeds.
                    bResult = adamCom.Modbus(m_iAddr).ReadHoldingRegs(iMod_StartAddr, 1, out byValues);
                    if (bResult == true)
                    {
                        m_byRange = byValues[0];
                    }
                }
            }
            else
            {
                // The network path reads the configuration over adamUDP, even though values are
                // polled over adamModbus.
                bResult = this.adamUDP.AnalogInput().GetRangeIntegration(m_iSlot, out m_byRange, out StatusCode);
            }

            // On success the combos are brought into line with the module. Selecting an index does
            // not write anything back to the device.
            if (bResult == true)
            {
                // InputRange
                cbxInputRange.SelectedIndex = AnalogInput.GetRangeIndex(m_Adam5000Type, m_byRange);

                if (adamCom != null)
                {
                    if (m_bModbus == false)
                    {
                        // IntegrationTime
                        cbxIntegration.SelectedIndex = AnalogInput.GetIntegrationIndex(AdamType.Adam5000, StatusCode);

                        // DataFormat
                        cbxDataformat.SelectedIndex = AnalogInput.GetDataFormatIndex(m_Adam5000Type, m_byFormat);
                    }
                }
                else
                {
                    // IntegrationTime
                    cbxIntegration.SelectedIndex = AnalogInput.GetIntegrationIndex(AdamType.Adam5000Tcp, StatusCode);
                }

                // Show|Hide
                if (m_Adam5000Type == Adam5000Type.Adam5018)
                {
                    // The user offset and CJC buttons are enabled only for 5018 ranges whose unit
                    // is not V, mV or mA.
                    String unit = AnalogInput.GetUnitName(m_Adam5000Type, m_byRange);
                    if ("V" != unit && "mV" != unit && "mA" != unit)
                    {
                        this.btnUserOffsetCalib.Enabled = true;
                        this.btnCjcOffset.Enabled = true;
                    }
                    else
                    {
                        this.btnUserOffsetCalib.Enabled = false;
                        this.btnCjcOffset.Enabled = false;
                    }
                }
            }
            else
            {
                if (adamCom != null)
                {
                    if (m_bModbus == false)
                    {
                        // Each branch appends a note naming the call that failed. The notes
                        // accumulate in status item 2.
                        m_statusBarMain.Items[2].Text += "GetRangeIntegrationDataFormat() failed;";
                    }
                    else
                    {
                        m_statusBarMain.Items[2].Text += "GetRangeIndex() failed;";
                    }
                }
                else
                {
                    m_statusBarMain.Items[2].Text += "GetRangeIntegration() failed;";
                }
            }
        }

        /// <summary>
        /// Reads the per-channel enable mask from the module into m_bChEnabled and mirrors it in
        /// the checkboxes. Load, ApplyCh and the tab handler call it. It is never called in
        /// Modbus-on-serial mode, where the mask stays all true.
        /// </summary>
        private void RefreshChannelEnabled()
        {
            bool[] bEnabled;
            bool bResult;

            if (adamCom != null)
            {
                // Asks for m_iChTotal entries, which is 3, 7 or 8 by type according to the Apply
                // handler's arrays.
                bResult = adamCom.AnalogInput(m_iAddr).GetChannelEnabled(m_iSlot, m_iChTotal, out bEnabled);
            }
            else
            {
                bResult = this.adamUDP.AnalogInput().GetChannelEnabled(m_iSlot, m_iChTotal, out bEnabled);
            }

            if (bResult == true)
            {
                // Only m_iChTotal entries are copied. m_bChEnabled holds 8 entries on the ASCII
                // and network paths, so any unused tail entries keep their previous values.
                Array.Copy(bEnabled, 0, m_bChEnabled, 0, m_iChTotal);

                // Only the three 5013 checkboxes are updated, because the others are hidden for
                // that type.
                if (m_Adam5000Type == Adam5000Type.Adam5013)
                {
                    chkboxCh0.Checked = m_bChEnabled[0];
                    chkboxCh1.Checked = m_bChEnabled[1];
                    chkboxCh2.Checked = m_bChEnabled[2];

                    // A disabled channel's box is cleared here because the value refresh skips
                    // disabled channels and would otherwise leave a stale reading.
                    if (!m_bChEnabled[0]) txtCh0.Text = "";
                    if (!m_bChEnabled[1]) txtCh1.Text = "";
                    if (!m_bChEnabled[2]) txtCh2.Text = "";
                }
                else if (m_Adam5000Type == Adam5000Type.Adam5017)
                {
                    chkboxCh0.Checked = m_bChEnabled[0];
                    chkboxCh1.Checked = m_bChEnabled[1];
                    chkboxCh2.Checked = m_bChEnabled[2];
                    chkboxCh3.Checked = m_bChEnabled[3];
                    chkboxCh4.Checked = m_bChEnabled[4];
                    chkboxCh5.Checked = m_bChEnabled[5];
                    chkboxCh6.Checked = m_bChEnabled[6];
                    chkboxCh7.Checked = m_bChEnabled[7];
                    if (!m_bChEnabled[0]) txtCh0.Text = "";
                    if (!m_bChEnabled[1]) txtCh1.Text = "";
                    if (!m_bChEnabled[2]) txtCh2.Text = "";
                    if (!m_bChEnabled[3]) txtCh3.Text = "";
                    if (!m_bChEnabled[4]) txtCh4.Text = "";
                    if (!m_bChEnabled[5]) txtCh5.Text = "";
                    if (!m_bChEnabled[6]) txtCh6.Text = "";
                    if (!m_bChEnabled[7]) txtCh7.Text = "";
                }
                else
                {
                    // For a 5018 chkboxCh7 is not touched, because its channel does not exist and
                    // the control is hidden.
                    chkboxCh0.Checked = m_bChEnabled[0];
                    chkboxCh1.Checked = m_bChEnabled[1];
                    chkboxCh2.Checked = m_bChEnabled[2];
                    chkboxCh3.Checked = m_bChEnabled[3];
                    chkboxCh4.Checked = m_bChEnabled[4];
                    chkboxCh5.Checked = m_bChEnabled[5];
                    chkboxCh6.Checked = m_bChEnabled[6];
                    if (!m_bChEnabled[0]) txtCh0.Text = "";
                    if (!m_bChEnabled[1]) txtCh1.Text = "";
                    if (!m_bChEnabled[2]) txtCh2.Text = "";
                    if (!m_bChEnabled[3]) txtCh3.Text = "";
                    if (!m_bChEnabled[4]) txtCh4.Text = "";
                    if (!m_bChEnabled[5]) txtCh5.Text = "";
                    if (!m_bChEnabled[6]) txtCh6.Text = "";
                }
            }
            else
            {
                // On failure the checkboxes and the mask keep their previous state.
                m_statusBarMain.Items[2].Text += "GetChannelEnabled() failed;";
            }
        }

        /// <summary>
        /// 用UDP或COM协议来抓取 Module值
        /// </summary>
        /// <returns></returns>
        private bool RefreshAdam5013ChannelValue()
        {
            // The slot default register for the network read. Slot 2 gives 17. It is replaced by
            // the flexible start when the firmware supports it.
            int modAddr = (m_iSlot) * 8 + 1;

            // ValueFormat
            String strValueFormat;

            float[] fValues;
            float fValue;
            bool bResult;
            int[] ValueArray;

            // UI
            String strUnit;
            // The index is shared by the wave-scan copy loops in every branch.
            int ix = 0;

            if (adamCom != null)
            {
                if (m_bModbus == false)       // 如果是 UDP/COM 通訊
                {
                    // 抓取UDP的值， 不设定encoding 因为会自动TRANS
                    bResult = adamCom.AnalogInput(m_iAddr).GetValues(m_iSlot, m_iChTotal, out fValues);

                    if (bResult == true)
                    {
                        // WaveScan
                        if (frmWaveScan != null)
                        {
                            // The graph receives every channel, including disabled ones. Only the
                            // text boxes honour the mask.
                            double[] dValues = new double[fValues.Length];

                            for (ix = 0; ix < fValues.Length; ix++)
                            {
                                dValues[ix] = fValues[ix];
                            }

                            frmWaveScan.RefreshWaveScanGraph(dValues);
                        }

                        // Data format code 3 shows the raw value with " ohms" instead of the
                        // range's format and unit.
                        if (m_byFormat == 3) // Resistor
                        {
                            // 若TC是回傳Resistor, 顯示原 Resistor值(不顯示單位)
                            if (m_bChEnabled[0]) txtCh0.Text = fValues[0].ToString() + " ohms";
                            if (m_bChEnabled[1]) txtCh1.Text = fValues[1].ToString() + " ohms";
                            if (m_bChEnabled[2]) txtCh2.Text = fValues[2].ToString() + " ohms";
                        }
                        else
                        {
                            // The format string and unit are looked up from the current range on
                            // every tick, so a range change shows up on the next poll after
                            // RefreshConfiguration.
                            strValueFormat = AnalogInput.GetFloatFormat(m_Adam5000Type, m_byRange);
                            strUnit = AnalogInput.GetUnitName(m_Adam5000Type, m_byRange);
                            if (m_bChEnabled[0]) txtCh0.Text = fValues[0].ToString(strValueFormat) + " " + strUnit;
                            if (m_bChEnabled[1]) txtCh1.Text = fValues[1].ToString(strValueFormat) + " " + strUnit;
                            if (m_bChEnabled[2]) txtCh2.Text = fValues[2].ToString(strValueFormat) + " " + strUnit;
                        }
                        // Returns true even when some channels are disabled and their boxes were
                        // left unchanged.
                        return true;
                    }
                }
                else            // 如果是 Modbus
                {
                    // % 10000 drops the leading 4 of a 4xxxx address, so 40009 is read at offset
                    // 9.
                    int iMod_StartAddr = m_StarAddr % 10000;
                    // Reads exactly three registers, the 5013 channel count, as raw integers that
                    // are scaled below with the current range.
                    bResult = adamCom.Modbus(m_iAddr).ReadHoldingRegs(iMod_StartAddr, 3, out ValueArray);

                    if (bResult == true)
                    {
                        // Scales the first m_iChTotal raw registers. ValueArray has three entries,
                        // one per 5013 channel.
                        fValues = new float[m_iChTotal];

                        for (ix = 0; ix < m_iChTotal; ix++)
                        {
                            fValues[ix] = AnalogInput.GetScaledValue(m_Adam5000Type, m_byRange, ValueArray[ix]);
                        }

                        // WaveScan
                        if (frmWaveScan != null)
                        {
                            double[] dValues = new double[fValues.Length];

                            for (ix = 0; ix < fValues.Length; ix++)
                            {
                                dValues[ix] = fValues[ix];
                            }

                            frmWaveScan.RefreshWaveScanGraph(dValues);
                        }

                        strValueFormat = AnalogInput.GetFloatFormat(m_Adam5000Type, m_byRange);
                        strUnit = AnalogInput.GetUnitName(m_Adam5000Type, m_byRange);
                        // All three boxes are written here without a mask check, because this mode
                        // keeps every channel enabled.
                        txtCh0.Text = fValues[0].ToString(strValueFormat) + " " + strUnit;
                        txtCh1.Text = fValues[1].ToString(strValueFormat) + " " + strUnit;
                        txtCh2.Text = fValues[2].ToString(strValueFormat) + " " + strUnit;

                        return true;
                    }
                }
            }
            else
            {
                // On the network path a flexible start such as 40017 becomes offset 17, the same
                // value the slot default gives for slot 2.
                if (m_bIsFW_SupportModbus == true)
                {
                    modAddr = m_StarAddr % 10000;
                }

                // 如果是 Modbus
                bResult = this.adamModbus.Modbus().ReadHoldingRegs(modAddr, m_iChTotal, out ValueArray);
                if (bResult == true)
                {
                    // ValueFormat
                    strValueFormat = AnalogInput.GetFloatFormat(m_Adam5000Type, m_byRange);
                    strUnit = AnalogInput.GetUnitName(m_Adam5000Type, m_byRange);

                    #region TC Value/Unit

                    if (m_bChEnabled[0])
                    {
                        fValue = AnalogInput.GetScaledValue(m_Adam5000Type, m_byRange, ValueArray[0]);
                        txtCh0.Text = fValue.ToString(strValueFormat) + " " + strUnit;
                    }
                    if (m_bChEnabled[1])
                    {
                        fValue = AnalogInput.GetScaledValue(m_Adam5000Type, m_byRange, ValueArray[1]);
                        txtCh1.Text = fValue.ToString(strValueFormat) + " " + strUnit;
                    }
                    if (m_bChEnabled[2])
                    {
                        fValue = AnalogInput.GetScaledValue(m_Adam5000Type, m_byRange, ValueArray[2]);
                        txtCh2.Text = fValue.ToString(strValueFormat) + " " + strUnit;
                    }
                    #endregion
                    
                    // WaveScan
                    if (frmWaveScan != null)
                    {
                        // The graph values are scaled again from the raw registers for every
                        // channel, whatever the mask says.
                        double[] dValues = new double[m_iChTotal];

                        for (ix = 0; ix < m_iChTotal; ix++)
                        {
                            dValues[ix] = AnalogInput.GetScaledValue(m_Adam5000Type, m_byRange, ValueArray[ix]);
                        }

                        frmWaveScan.RefreshWaveScanGraph(dValues);
                    }
                    return true;
                }
            }
            // Reached when the read on the selected transport fails. The tick then counts a
            // failure.
            return false;
        }

        /// <summary>
        /// Refreshes the 5017 channel boxes. On Modbus paths it may replace a reading with the
        /// status text from the channel's status register. The block below uses bForAdam5017 and
        /// byCheckAiStatusMode, which also lets it run for other types without showing status.
        /// </summary>
        private bool RefreshAdam5017ChannelValue()
        {
            int modAddr = (m_iSlot) * 8 + 1;
            // The status block uses two registers per channel, starting at 101 + slot * 16. Slot 1
            // starts at 117. Channel n's status sits at index 2n, which is why only even indices
            // are read below.
            int modAddrWithStatus = (m_iSlot) * 16 + 101; //TC AI Status

            // ValueFormat
            String strValueFormat;

            float[] fValues;
            float fValue;
            bool bResult = false;
            int[] ValueArray;
            // This is preallocated at two entries per channel, so the indices up to 14 used below
            // are in range even when no status read replaces the array.
            int[] ValueArrayWithStatus = new int[m_iChTotal * 2]; //status

            ///////////////////////////////////
            //UI
            String strUnit;
            int ix = 0;

            ////////////
            bool bGetAiStatus = false;
            // This stays false unless the type is 5017, so the status branches below always fall
            // back to plain values for other types.
            bool bForAdam5017 = false;
            // For types other than 5017 this stays 0xFF and bForAdam5017 stays false, so the
            // status text is shown only for a 5017 whose range code equals 0x07.
            byte byCheckAiStatusMode = (byte)0xFF;

            if (m_Adam5000Type == Adam5000Type.Adam5017)
            {
                bForAdam5017 = true;
                byCheckAiStatusMode = (byte)0x07;
            }

            if (adamCom != null)
            {
                if (m_bModbus == false)       // 如果是 UDP/COM 通訊
                {
                    // 抓取UDP的值， 不设定encoding 因为会自动TRANS
                    bResult = adamCom.AnalogInput(m_iAddr).GetValues(m_iSlot, m_iChTotal, out fValues);

                    if (bResult == true)
                    {
                        // WaveScan
                        if (frmWaveScan != null)
                        {
                            double[] dValues = new double[fValues.Length];

                            for (ix = 0; ix < fValues.Length; ix++)
                            {
                                dValues[ix] = fValues[ix];
                            }

                            frmWaveScan.RefreshWaveScanGraph(dValues);
                        }
                        
                        strValueFormat = AnalogInput.GetFloatFormat(m_Adam5000Type, m_byRange);
                        strUnit = AnalogInput.GetUnitName(m_Adam5000Type, m_byRange);
                        // Each box is written only when its channel is enabled. Disabled boxes
                        // were already cleared by RefreshChannelEnabled.
                        if (m_bChEnabled[0])
                        {
                            txtCh0.Text = fValues[0].ToString(strValueFormat) + " " + strUnit;
                        }
                        if (m_bChEnabled[1])
                        {
                            txtCh1.Text = fValues[1].ToString(strValueFormat) + " " + strUnit;
                        }
                        if (m_bChEnabled[2])
                        {
                            txtCh2.Text = fValues[2].ToString(strValueFormat) + " " + strUnit;
                        }
                        if (m_bChEnabled[3])
                        {
                            txtCh3.Text = fValues[3].ToString(strValueFormat) + " " + strUnit;
                        }
                        if(m_bChEnabled[4])
                        {
                            txtCh4.Text = fValues[4].ToString(strValueFormat) + " " + strUnit;
                        }
                        if (m_bChEnabled[5])
                        {
                            txtCh5.Text = fValues[5].ToString(strValueFormat) + " " + strUnit;
                        }
                        if (m_bChEnabled[6])
                        {
                            txtCh6.Text = fValues[6].ToString(strValueFormat) + " " + strUnit;
                        }
                        if (m_bChEnabled[7])
                        {
                            txtCh7.Text = fValues[7].ToString(strValueFormat) + " " + strUnit;
                        }

                        return true;
                    }
                }
                else            // 如果是 Modbus
                {
                    int iMod_StartAddr = m_StarAddr % 10000;
                    // Reads m_iChTotal value registers from the offset of the start address. A
                    // failure skips the status read and returns false.
                    bResult = adamCom.Modbus(m_iAddr).ReadHoldingRegs(iMod_StartAddr, m_iChTotal, out ValueArray);
                    // The && means the status block is read only after the value read has
                    // succeeded.
                    bool bHadResultWithStamus = bResult && adamCom.Modbus(m_iAddr).ReadHoldingRegs(modAddrWithStatus, m_iChTotal * 2, out ValueArrayWithStatus);
                    // Both reads must succeed, so a failed status read fails the whole tick even
                    // though the values were read.
                    if (bResult == true && bHadResultWithStamus == true)
                    {
                        fValues = new float[m_iChTotal];

                        for (ix = 0; ix < m_iChTotal; ix++)
                        {
                            fValues[ix] = AnalogInput.GetScaledValue(m_Adam5000Type, m_byRange, ValueArray[ix]);
                        }

                        // WaveScan
                        if (frmWaveScan != null)
                        {
                            double[] dValues = new double[fValues.Length];

                            for (ix = 0; ix < fValues.Length; ix++)
                            {
                                dValues[ix] = fValues[ix];
                            }

                            frmWaveScan.RefreshWaveScanGraph(dValues);
                        }

                        strValueFormat = AnalogInput.GetFloatFormat(m_Adam5000Type, m_byRange);
                        strUnit = AnalogInput.GetUnitName(m_Adam5000Type, m_byRange);

                        // Both arrays are fresh here. Channel n's status comes from
                        // ValueArrayWithStatus[2n], so channel 3 uses index 6.
                        if (bForAdam5017 == true
                            && m_byRange == byCheckAiStatusMode)
                        {
                            #region TC Value/Unit with AI Status - Adam-5017 with Modbus
                            // An empty status string means the plain scaled value is shown.
                            // Otherwise the status text replaces the reading for that channel.
                            if (UtClass.GetAiStatusInfoString(ValueArrayWithStatus[0]) == string.Empty)
                            {
                                txtCh0.Text = fValues[0].ToString(strValueFormat) + " " + strUnit;
                            }
                            else
                            {
                                txtCh0.Text = UtClass.GetAiStatusInfoString(ValueArrayWithStatus[0]);
                            }

                            if (UtClass.GetAiStatusInfoString(ValueArrayWithStatus[2]) == string.Empty)
                            {
                                txtCh1.Text = fValues[1].ToString(strValueFormat) + " " + strUnit;
                            }
                            else
                            {
                                txtCh1.Text = UtClass.GetAiStatusInfoString(ValueArrayWithStatus[2]);
                            }

                            if (UtClass.GetAiStatusInfoString(ValueArrayWithStatus[4]) == string.Empty)
                            {
                                txtCh2.Text = fValues[2].ToString(strValueFormat) + " " + strUnit;
                            }
                            else
                            {
                                txtCh2.Text = UtClass.GetAiStatusInfoString(ValueArrayWithStatus[4]);
                            }

                            if (UtClass.GetAiStatusInfoString(ValueArrayWithStatus[6]) == string.Empty)
                            {
                                txtCh3.Text = fValues[3].ToString(strValueFormat) + " " + strUnit;
                            }
                            else
                            {
                                txtCh3.Text = UtClass.GetAiStatusInfoString(ValueArrayWithStatus[6]);
                            }

                            if (UtClass.GetAiStatusInfoString(ValueArrayWithStatus[8]) == string.Empty)
                            {
                                txtCh4.Text = fValues[4].ToString(strValueFormat) + " " + strUnit;
                            }
                            else
                            {
                                txtCh4.Text = UtClass.GetAiStatusInfoString(ValueArrayWithStatus[8]);
                            }

                            if (UtClass.GetAiStatusInfoString(ValueArrayWithStatus[10]) == string.Empty)
                            {
                                txtCh5.Text = fValues[5].ToString(strValueFormat) + " " + strUnit;
                            }
                            else
                            {
                                txtCh5.Text = UtClass.GetAiStatusInfoString(ValueArrayWithStatus[10]);
                            }

                            if (UtClass.GetAiStatusInfoString(ValueArrayWithStatus[12]) == string.Empty)
                            {
                                txtCh6.Text = fValues[6].ToString(strValueFormat) + " " + strUnit;
                            }
                            else
                            {
                                txtCh6.Text = UtClass.GetAiStatusInfoString(ValueArrayWithStatus[12]);
                            }

                            if (UtClass.GetAiStatusInfoString(ValueArrayWithStatus[14]) == string.Empty)
                            {
                                txtCh7.Text = fValues[7].ToString(strValueFormat) + " " + strUnit;
                            }
                            else
                            {
                                txtCh7.Text = UtClass.GetAiStatusInfoString(ValueArrayWithStatus[14]);
                            }
                            #endregion
                        }
                        else
                        {
                            #region TC Value/Unit - Modbus
                            // Outside the status range every box shows its scaled value, without a
                            // mask check, because this mode keeps every channel enabled.
                            txtCh0.Text = fValues[0].ToString(strValueFormat) + " " + strUnit;
                            txtCh1.Text = fValues[1].ToString(strValueFormat) + " " + strUnit;
                            txtCh2.Text = fValues[2].ToString(strValueFormat) + " " + strUnit;
                            txtCh3.Text = fValues[3].ToString(strValueFormat) + " " + strUnit;
                            txtCh4.Text = fValues[4].ToString(strValueFormat) + " " + strUnit;
                            txtCh5.Text = fValues[5].ToString(strValueFormat) + " " + strUnit;
                            txtCh6.Text = fValues[6].ToString(strValueFormat) + " " + strUnit;
                            txtCh7.Text = fValues[7].ToString(strValueFormat) + " " + strUnit;
                            #endregion
                        }

                        // Returns true only after both reads, in line with the && test above.
                        return true;
                    }
                }
            }
            else         // 如果是 Firmware support Modbus
            {
                // 如果是 UDP
                if (m_bIsFW_SupportModbus == true)
                {
                    // Flexible addressing changes only the value read. The status block address
                    // stays at 101 + slot * 16.
                    modAddr = m_StarAddr % 10000;
                }

                // When the firmware cannot report status, bGetAiStatus is set true so the value
                // read alone decides the result, and ValueArrayWithStatus stays the preallocated
                // array of zeros.
                if (m_bIsFW_SupportDetectAiStatus == true)
                {
                    // With status support, a failed status read makes bGetAiStatus false, and the
                    // whole refresh then returns false.
                    bool bHadResultWithStamus = this.adamModbus.Modbus().ReadHoldingRegs(modAddrWithStatus, m_iChTotal * 2, out ValueArrayWithStatus);
                    if (bHadResultWithStamus == true)
                    {
                        bGetAiStatus = true;
                    }
                    else
                    {
                        bGetAiStatus = false;
                    }
                }
                else
                {
                    bGetAiStatus = true;
                }

                // 如果是 Modbus
                if (this.adamModbus.Modbus().ReadHoldingRegs(modAddr, m_iChTotal, out ValueArray) & bGetAiStatus == true)
                {
                    // ValueFormat
                    strValueFormat = AnalogInput.GetFloatFormat(m_Adam5000Type, m_byRange);
                    strUnit = AnalogInput.GetUnitName(m_Adam5000Type, m_byRange);

                    #region TC Value/Unit with AI Status - Firmware support Modbus
                    // Each channel is scaled and shown only if enabled. For a 5017 on range 0x07 a
                    // non-empty status string takes the place of the number.
                    if (m_bChEnabled[0])
                    {
                        fValue = AnalogInput.GetScaledValue(m_Adam5000Type, m_byRange, ValueArray[0]);

                        if (bForAdam5017 == true
                            && m_byRange == byCheckAiStatusMode)
                        {
                            if (UtClass.GetAiStatusInfoString(ValueArrayWithStatus[0]) == string.Empty)
                            {
                                txtCh0.Text = fValue.ToString(strValueFormat) + " " + strUnit;
                            }
                            else
                            {
                                txtCh0.Text = UtClass.GetAiStatusInfoString(ValueArrayWithStatus[0]);
                            }
                        }
                        else
                        {
                            txtCh0.Text = fValue.ToString(strValueFormat) + " " + strUnit;
                        }
                    }

                    if (m_bChEnabled[1])
                    {
                        fValue = AnalogInput.GetScaledValue(m_Adam5000Type, m_byRange, ValueArray[1]);

                        if (bForAdam5017 == true
                            && m_byRange == byCheckAiStatusMode)
                        {
                            if (UtClass.GetAiStatusInfoString(ValueArrayWithStatus[2]) == string.Empty)
                            {
                                txtCh1.Text = fValue.ToString(strValueFormat) + " " + strUnit;
                            }
                            else
                            {
                                txtCh1.Text = UtClass.GetAiStatusInfoString(ValueArrayWithStatus[2]);
                            }
                        }
                        else
                        {
                            txtCh1.Text = fValue.ToString(strValueFormat) + " " + strUnit;
                        }
                    }

                    if (m_bChEnabled[2])
                    {
                        fValue = AnalogInput.GetScaledValue(m_Adam5000Type, m_byRange, ValueArray[2]);

                        if (bForAdam5017 == true
                            && m_byRange == byCheckAiStatusMode)
                        {
                            if (UtClass.GetAiStatusInfoString(ValueArrayWithStatus[4]) == string.Empty)
                            {
                                txtCh2.Text = fValue.ToString(strValueFormat) + " " + strUnit;
                            }
                            else
                            {
                                txtCh2.Text = UtClass.GetAiStatusInfoString(ValueArrayWithStatus[4]);
                            }
                        }
                        else
                        {
                            txtCh2.Text = fValue.ToString(strValueFormat) + " " + strUnit;
                        }
                    }

                    if (m_bChEnabled[3])
                    {
                        fValue = AnalogInput.GetScaledValue(m_Adam5000Type, m_byRange, ValueArray[3]);

                        if (bForAdam5017 == true
                            && m_byRange == byCheckAiStatusMode)
                        {
                            if (UtClass.GetAiStatusInfoString(ValueArrayWithStatus[6]) == string.Empty)
                            {
                                txtCh3.Text = fValue.ToString(strValueFormat) + " " + strUnit;
                            }
                            else
                            {
                                txtCh3.Text = UtClass.GetAiStatusInfoString(ValueArrayWithStatus[6]);
                            }
                        }
                        else
                        {
                            txtCh3.Text = fValue.ToString(strValueFormat) + " " + strUnit;
                        }
                    }

                    if (m_bChEnabled[4])
                    {
                        fValue = AnalogInput.GetScaledValue(m_Adam5000Type, m_byRange, ValueArray[4]);

                        if (bForAdam5017 == true
                            && m_byRange == byCheckAiStatusMode)
                        {
                            if (UtClass.GetAiStatusInfoString(ValueArrayWithStatus[8]) == string.Empty)
                            {
                                txtCh4.Text = fValue.ToString(strValueFormat) + " " + strUnit;
                            }
                            else
                            {
                                txtCh4.Text = UtClass.GetAiStatusInfoString(ValueArrayWithStatus[8]);
                            }
                        }
                        else
                        {
                            txtCh4.Text = fValue.ToString(strValueFormat) + " " + strUnit;
                        }
                    }

                    if (m_bChEnabled[5])
                    {
                        fValue = AnalogInput.GetScaledValue(m_Adam5000Type, m_byRange, ValueArray[5]);

                        if (bForAdam5017 == true
                            && m_byRange == byCheckAiStatusMode)
                        {
                            if (UtClass.GetAiStatusInfoString(ValueArrayWithStatus[10]) == string.Empty)
                            {
                                txtCh5.Text = fValue.ToString(strValueFormat) + " " + strUnit;
                            }
                            else
                            {
                                txtCh5.Text = UtClass.GetAiStatusInfoString(ValueArrayWithStatus[10]);
                            }
                        }
                        else
                        {
                            txtCh5.Text = fValue.ToString(strValueFormat) + " " + strUnit;
                        }
                    }

                    if (m_bChEnabled[6])
                    {
                        fValue = AnalogInput.GetScaledValue(m_Adam5000Type, m_byRange, ValueArray[6]);

                        if (bForAdam5017 == true
                            && m_byRange == byCheckAiStatusMode)
                        {
                            if (UtClass.GetAiStatusInfoString(ValueArrayWithStatus[12]) == string.Empty)
                            {
                                txtCh6.Text = fValue.ToString(strValueFormat) + " " + strUnit;
                            }
                            else
                            {
                                txtCh6.Text = UtClass.GetAiStatusInfoString(ValueArrayWithStatus[12]);
                            }
                        }
                        else
                        {
                            txtCh6.Text = fValue.ToString(strValueFormat) + " " + strUnit;
                        }
                    }

                    if (m_bChEnabled[7])
                    {
                        fValue = AnalogInput.GetScaledValue(m_Adam5000Type, m_byRange, ValueArray[7]);

                        if (bForAdam5017 == true
                            && m_byRange == byCheckAiStatusMode)
                        {
                            if (UtClass.GetAiStatusInfoString(ValueArrayWithStatus[14]) == string.Empty)
                            {
                                txtCh7.Text = fValue.ToString(strValueFormat) + " " + strUnit;
                            }
                            else
                            {
                                txtCh7.Text = UtClass.GetAiStatusInfoString(ValueArrayWithStatus[14]);
                            }
                        }
                        else
                        {
                            txtCh7.Text = fValue.ToString(strValueFormat) + " " + strUnit;
                        }
                    }
                    #endregion

                    // WaveScan
                    if (frmWaveScan != null)
                    {
                        // The graph gets scaled values for every channel from the raw registers,
                        // including channels whose box shows a status string.
                        double[] dValues = new double[m_iChTotal];

                        for (ix = 0; ix < m_iChTotal; ix++)
                        {
                            dValues[ix] = AnalogInput.GetScaledValue(m_Adam5000Type, m_byRange, ValueArray[ix]);
                        }

                        frmWaveScan.RefreshWaveScanGraph(dValues);
                    }

                    return true;
                }
            }
            // Reached when the value read fails, or when the status read it depends on fails.
            return false;
        }

        /// <summary>
        /// Refreshes the 5018 channel boxes. On the network path it also feeds the multi-channel
        /// offset dialog with measured values and the CJC temperature while that dialog is open.
        /// </summary>
        private bool RefreshAdam5018ChannelValue()
        {
            int modAddr = (m_iSlot) * 8 + 1;

            // ValueFormat
            String strValueFormat;

            float[] fValues;
            float fValue;
            bool bResult;
            int[] ValueArray;

            // UI
            String strUnit;
            int ix = 0;

            if (adamCom != null)
            {
                if (m_bModbus == false)       // 如果是 UDP/COM 通訊
                {
                    // 抓取UDP的值， 不设定encoding 因为会自动TRANS
                    bResult = adamCom.AnalogInput(m_iAddr).GetValues(m_iSlot, m_iChTotal, out fValues);
                    
                    if (bResult == true)
                    {
                        // WaveScan
                        if (frmWaveScan != null)
                        {
                            double[] dValues = new double[fValues.Length];

                            for (ix = 0; ix < fValues.Length; ix++)
                            {
                                dValues[ix] = fValues[ix];
                            }

                            frmWaveScan.RefreshWaveScanGraph(dValues);
                        }

                        strValueFormat = AnalogInput.GetFloatFormat(m_Adam5000Type, m_byRange);
                        strUnit = AnalogInput.GetUnitName(m_Adam5000Type, m_byRange);
                        if (m_bChEnabled[0])
                        {
                            txtCh0.Text = fValues[0].ToString(strValueFormat) + " " + strUnit;
                        }
                        if (m_bChEnabled[1])
                        {
                            txtCh1.Text = fValues[1].ToString(strValueFormat) + " " + strUnit;
                        }
                        if (m_bChEnabled[2])
                        {
                            txtCh2.Text = fValues[2].ToString(strValueFormat) + " " + strUnit;
                        }
                        if (m_bChEnabled[3])
                        {
                            txtCh3.Text = fValues[3].ToString(strValueFormat) + " " + strUnit;
                        }
                        if(m_bChEnabled[4])
                        {
                            txtCh4.Text = fValues[4].ToString(strValueFormat) + " " + strUnit;
                        }
                        if (m_bChEnabled[5])
                        {
                            txtCh5.Text = fValues[5].ToString(strValueFormat) + " " + strUnit;
                        }
                        if (m_bChEnabled[6])
                        {
                            txtCh6.Text = fValues[6].ToString(strValueFormat) + " " + strUnit;
                        }
                        
                        return true;
                    }
                }
                else            // 如果是 Modbus
                {
                    int modAddrOffset = m_StarAddr % 10000;
                    // Eight registers are requested, but only the first m_iChTotal are scaled and
                    // shown.
                    bResult = adamCom.Modbus(m_iAddr).ReadHoldingRegs(modAddrOffset, 8, out ValueArray);
                    if (bResult == true)
                    {
                        fValues = new float[m_iChTotal];

                        for (ix = 0; ix < m_iChTotal; ix++)
                        {
                            fValues[ix] = AnalogInput.GetScaledValue(m_Adam5000Type, m_byRange, ValueArray[ix]);
                        }

                        // WaveScan
                        if (frmWaveScan != null)
                        {
                            double[] dValues = new double[fValues.Length];

                            for (ix = 0; ix < fValues.Length; ix++)
                            {
                                dValues[ix] = fValues[ix];
                            }

                            frmWaveScan.RefreshWaveScanGraph(dValues);
                        }

                        strValueFormat = AnalogInput.GetFloatFormat(m_Adam5000Type, m_byRange);
                        strUnit = AnalogInput.GetUnitName(m_Adam5000Type, m_byRange);

                        #region TC Value/Unit - Modbus
                        // Channel 7 is not written, because a 5018 has no such channel and its box
                        // is hidden.
                        txtCh0.Text = fValues[0].ToString(strValueFormat) + " " + strUnit;
                        txtCh1.Text = fValues[1].ToString(strValueFormat) + " " + strUnit;
                        txtCh2.Text = fValues[2].ToString(strValueFormat) + " " + strUnit;
                        txtCh3.Text = fValues[3].ToString(strValueFormat) + " " + strUnit;
                        txtCh4.Text = fValues[4].ToString(strValueFormat) + " " + strUnit;
                        txtCh5.Text = fValues[5].ToString(strValueFormat) + " " + strUnit;
                        txtCh6.Text = fValues[6].ToString(strValueFormat) + " " + strUnit;
                        #endregion

                        return true;
                    }
                }
            }
            else
            {
                // 如果是 UDP
                if (m_bIsFW_SupportModbus == true)
                {
                    modAddr = m_StarAddr % 10000;
                }

                // 如果是 Modbus
                bResult = this.adamModbus.Modbus().ReadHoldingRegs(modAddr, m_iChTotal, out ValueArray);
                if (bResult == true)
                {
                    // ValueFormat
                    strValueFormat = AnalogInput.GetFloatFormat(m_Adam5000Type, m_byRange);
                    strUnit = AnalogInput.GetUnitName(m_Adam5000Type, m_byRange);

                    #region TC Value/Unit
                    if (m_bChEnabled[0])
                    {
                        fValue = AnalogInput.GetScaledValue(m_Adam5000Type, m_byRange, ValueArray[0]);
                        txtCh0.Text = fValue.ToString(strValueFormat) + " " + strUnit;
                    }

                    if (m_bChEnabled[1])
                    {
                        fValue = AnalogInput.GetScaledValue(m_Adam5000Type, m_byRange, ValueArray[1]);
                        txtCh1.Text = fValue.ToString(strValueFormat) + " " + strUnit;
                    }

                    if (m_bChEnabled[2])
                    {
                        fValue = AnalogInput.GetScaledValue(m_Adam5000Type, m_byRange, ValueArray[2]);
                        txtCh2.Text = fValue.ToString(strValueFormat) + " " + strUnit;
                    }

                    if (m_bChEnabled[3])
                    {
                        fValue = AnalogInput.GetScaledValue(m_Adam5000Type, m_byRange, ValueArray[3]);
                        txtCh3.Text = fValue.ToString(strValueFormat) + " " + strUnit;
                    }

                    if (m_bChEnabled[4])
                    {
                        fValue = AnalogInput.GetScaledValue(m_Adam5000Type, m_byRange, ValueArray[4]);
                        txtCh4.Text = fValue.ToString(strValueFormat) + " " + strUnit;
                    }

                    if (m_bChEnabled[5])
                    {
                        fValue = AnalogInput.GetScaledValue(m_Adam5000Type, m_byRange, ValueArray[5]);
                        txtCh5.Text = fValue.ToString(strValueFormat) + " " + strUnit;
                    }

                    if (m_bChEnabled[6])
                    {
                        fValue = AnalogInput.GetScaledValue(m_Adam5000Type, m_byRange, ValueArray[6]);
                        txtCh6.Text = fValue.ToString(strValueFormat) + " " + strUnit;
                    }
                    #endregion

                    // WaveScan
                    if (frmWaveScan != null || formCJCCalibrationMultiCh != null)
                    {
                        // The values are scaled once and shared when either dialog is open, so the
                        // trend graph and the offset dialog see the same sample.
                        double[] dValues = new double[m_iChTotal];

                        for (ix = 0; ix < m_iChTotal; ix++)
                        {
                            dValues[ix] = AnalogInput.GetScaledValue(m_Adam5000Type, m_byRange, ValueArray[ix]);
                        }

                        if (frmWaveScan != null)
                        {
                            frmWaveScan.RefreshWaveScanGraph(dValues);
                        }

                        if (formCJCCalibrationMultiCh != null)
                        {
                            // The offset dialog receives the measured values before the CJC
                            // reading for the same tick.
                            formCJCCalibrationMultiCh.RefreshMeasuredValue(dValues);
                        }

                        if (formCJCCalibrationMultiCh != null)
                        {
                            float fTmp;

                            // The CJC temperature is passed on only if this read succeeds. A
                            // failure does not change the method's result.
                            bool bRet = this.adamUDP.AnalogInput().GetCJCValue(m_iSlot, out fTmp);
                            if (bRet == true)
                            {
                                formCJCCalibrationMultiCh.RefreshCjcTemperature(fTmp);
                            }
                        }
                    }

                    // Returns true on a successful value read even if the CJC read failed.
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Any type other than 5013 or 5017 is handled as a 5018.
        /// </summary>
        private bool RefreshChannelValue()
        {
            if (m_Adam5000Type == Adam5000Type.Adam5013)
            {
                return RefreshAdam5013ChannelValue();
            }
            else if (m_Adam5000Type == Adam5000Type.Adam5017)
            {
                return RefreshAdam5017ChannelValue();
            }
            else
            {
                return RefreshAdam5018ChannelValue();
            }
        }

        /// <summary>
        /// Fills the Modbus listing with the raw register values of every channel in decimal and
        /// hex, next to the range name. The tick calls it when the Modbus tab is selected, and the
        /// ASCII serial path never reaches it because that tab is removed.
        /// </summary>
        private bool RefreshModbusValue()
        {
            // This is the slot default, replaced by the flexible start address when the firmware
            // supports it.
            int modAddr = (m_iSlot) * 8 + 1;
            // Recomputed from the type, so it equals m_iChTotal and matches the number of rows the
            // constructor built.
            int chTotal = AnalogInput.GetChannelTotal(m_Adam5000Type);

            // Value
            int iDecVal;
            String strRangeTwoValue;

            int[] ValueArray;

            if (adamCom != null)
            {
                int iMod_StartAddr = m_StarAddr % 10000;    // 20210205:目的是忽略 400001， 所以会把对应到 400XXX 的起始位置做转换到 0 开始的位置读取
                // Reads m_iChTotal registers from the offset of the start address. A failed read
                // leaves the rows as they were and returns false.
                if (adamCom.Modbus(m_iAddr).ReadHoldingRegs(iMod_StartAddr, m_iChTotal, out ValueArray))
                {
                    // The range is slot-wide, so every row carries the same range name in its
                    // description.
                    strRangeTwoValue = AnalogInput.GetRangeName(m_Adam5000Type, m_byRange);

                    // Writes every row without a mask check. In this mode the mask is all true
                    // anyway.
                    for (int idx = 0; idx < chTotal; idx++)
                    {
                        iDecVal = ValueArray[idx];

                        listViewModbus.Items[idx].SubItems[2].Text = iDecVal.ToString();
                        // "X04" gives four uppercase hex digits, so 1234 shows as "04D2".
                        listViewModbus.Items[idx].SubItems[3].Text = iDecVal.ToString("X04");
                        // For example, row 2 on a 0 to 10 V range reads as "Ch-2 : " followed by
                        // that range's name.
                        listViewModbus.Items[idx].SubItems[4].Text = "Ch-" + idx.ToString() + " : " + strRangeTwoValue;
                    }

                    return true;
                }
            }
            else
            {
                if (m_bIsFW_SupportModbus == true)
                {
                    modAddr = m_StarAddr % 10000;
                }

                // 如果是 UDP
                if (this.adamModbus.Modbus().ReadHoldingRegs(modAddr, chTotal, out ValueArray))
                {
                    // ValueFormat
                    strRangeTwoValue = AnalogInput.GetRangeName(m_Adam5000Type, m_byRange);

                    for (int idx = 0; idx < chTotal; idx++)
                    {                        
                        // The network listing masks disabled channels with asterisks. The serial
                        // path above writes every channel.
                        if (m_bChEnabled[idx])
                        {
                            iDecVal = ValueArray[idx];

                            listViewModbus.Items[idx].SubItems[2].Text = iDecVal.ToString();
                            listViewModbus.Items[idx].SubItems[3].Text = iDecVal.ToString("X04");
                            listViewModbus.Items[idx].SubItems[4].Text = "Ch-" + idx.ToString() + " : " + strRangeTwoValue;
                        }
                        else
                        {
                            listViewModbus.Items[idx].SubItems[2].Text = "*****";
                            listViewModbus.Items[idx].SubItems[3].Text = "****";
                            listViewModbus.Items[idx].SubItems[4].Text = "Ch-" + idx.ToString() + " : " + strRangeTwoValue;
                        }
                    }

                    return true;
                }
            }
            // Returned when the serial or network read fails, and the tick then counts a failure.
            return false;
        }

        /// <summary>
        /// Runs one poll per interval. It checks the address error flag, refreshes the current tab,
        /// adds the alarm colours in Modbus-on-serial mode, updates the status bar and the
        /// counters, attempts a reconnect on the network path, and suspends polling after repeated
        /// failures.
        /// </summary>
        private void timer1_Tick(object sender, System.EventArgs e)
        {
            // The address error is shown from the first tick, after Load has returned and the form
            // is up, rather than from the constructor. Polling is stopped first so the message box
            // is not raised again by later ticks.
            if (m_bIsModbusAddrError == true)
            {
                timer1.Enabled = false;
                MessageBox.Show("Modbuss address setting error!" + "\n" + "Please check flexible modbus address setting and NodeID 8.", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                this.Close();
                return;
            }

            // The colours are reset on every tick, which clears the white-on-red of a suspension
            // once polling has been re-enabled.
            m_statusBarMain.Items[1].ForeColor = Color.Black;
            // The text is rebuilt from scratch each tick and then extended, for example "Polling
            // (Interval=1000ms): 12 times...".
            m_statusBarMain.Items[1].Text = "Polling (Interval=" + timer1.Interval.ToString() + "ms): ";
            bool status;

            // 進行 抓取最新值到Graph
            if (tabControlChannel.SelectedIndex == 0)    // Channel
            {
                status = RefreshChannelValue();
            }
            else        // Modbus
            {
                status = RefreshModbusValue();
            }

            // 進行 抓取最多受干擾信息 並上色到 TextBox
            if (m_bModbus == true && adamCom != null)       // 進行 抓取最多受干擾信息 並上色到 TextBox
            {
                if (status == true)
                {
                    status = RefreshAlarm();
                }
            }

            if (status == true)
            {
                // A success clears the run of failures, so only consecutive failures move towards
                // suspension.
                m_iScanCount++;
                m_iFailCount = 0;
                m_statusBarMain.Items[1].BackColor = Color.Lime;
                m_statusBarMain.Items[1].Text += m_iScanCount.ToString() + " times...";
            }
            else                // 出錯時 statusBar顯示 期間
            {
                // Reconnecting is attempted only on the network path, and only when the socket
                // reports it is disconnected. A successful reconnect returns early, so that tick
                // neither counts a failure nor reaches the GC check.
                if (adamModbus != null && adamModbus.Connected == false)
                {
                    adamModbus.Disconnect();
                    // Reconnects with the socket's own IP over TCP, after the Disconnect call has
                    // released the old connection.
                    if (adamModbus.Connect(AdamType.Adam5000Tcp, adamModbus.GetIP(), System.Net.Sockets.ProtocolType.Tcp))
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

                // Reached when the refresh fails and either there is no socket to reconnect, the
                // socket still reports connected, or the reconnect failed.
                m_iFailCount++;
                m_statusBarMain.Items[1].BackColor = Color.Yellow;
                m_statusBarMain.Items[1].Text += m_iFailCount.ToString() + " failures...";
            }

            // The count is reset by every success, so this fires on the sixth consecutive failure.
            // The timer stays off until a handler that re-enables it runs, such as a tab click or
            // an Apply.
            if (m_iFailCount > 5)
            {
                timer1.Enabled = false;
                m_statusBarMain.Items[1].BackColor = Color.Red;
                m_statusBarMain.Items[1].ForeColor = Color.White;
                m_statusBarMain.Items[1].Text += " polling suspended!!";
                MessageBox.Show("Failed more than 5 times! Please check the physical connection!", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }

            // This forces a collection every 50 successful scans. While m_iScanCount is still 0,
            // for example before the first success, it runs on every tick.
            if (m_iScanCount % 50 == 0)    // triger monitor
            {
                GC.Collect();
            }
        }

        /// <summary>
        /// Converts combo positions to device codes with the tables for the active transport,
        /// writes them to the slot, and re-reads the configuration on success. btnApplyConfig_Click
        /// and btnLoad_Click call it with either the live selections or the indices stored in a
        /// file.
        /// </summary>
        private void ApplyConfig(int idxIntegration, int idxRange, int idxDataformat)
        {
            byte Range;
            byte Integration;
            byte Dataformat;
            bool bResult;

            // UDP/COM
            if (adamCom != null)
            {
                // The serial path writes the range, integration and data format together. The
                // network path below has no data format, so idxDataformat is ignored there.
                Range = AnalogInput.GetRangeCode(m_Adam5000Type, idxRange);
                Integration = AnalogInput.GetIntegrationCode(AdamType.Adam5000, idxIntegration);
                Dataformat = AnalogInput.GetDataFormatCode(m_Adam5000Type, idxDataformat);
                // A single call writes range, integration and data format together, so a failure
                // changes none of the three.
                bResult = adamCom.AnalogInput(m_iAddr).SetRangeIntegrationDataFormat(m_iSlot, Range, Integration, Dataformat);
            }
            else        // on UDP or Modbus
            {
                Range = AnalogInput.GetRangeCode(m_Adam5000Type, idxRange);
                Integration = AnalogInput.GetIntegrationCode(AdamType.Adam5000Tcp, idxIntegration);
                // Sent over adamUDP. idxDataformat is not used on this path, so a -1 from an empty
                // combo does no harm here.
                bResult = this.adamUDP.AnalogInput().SetRangeIntegration(m_iSlot, Range, Integration);
            }

            if (bResult == true)
            {
                // The message box is shown before the pause and the re-read, so the new values
                // appear only after the user closes it.
                MessageBox.Show("Change slot configuration done!", "Information");
                // The configuration is re-read 500 ms after a successful write. The sleep runs on
                // the UI thread, so the form does not respond during it.
                Thread.Sleep(500);
                // The re-read brings m_byRange and the combos into line with what the module
                // reports, and updates the 5018 offset and CJC button states for the new range.
                RefreshConfiguration();
            }
            else
            {
                MessageBox.Show("Change slot configuration failed!", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
        }

        private void btnApplyConfig_Click(object sender, System.EventArgs e)
        {
            // A Windows Forms timer keeps ticking while a MessageBox or modal dialog pumps
            // messages. Polling is therefore stopped so no reads interleave with the configuration
            // write.
            timer1.Enabled = false;
            // Passes the live selections. An empty combo gives -1, which reaches the code lookups
            // as an index.
            ApplyConfig(cbxIntegration.SelectedIndex, cbxInputRange.SelectedIndex, cbxDataformat.SelectedIndex);
            // This is re-enabled unconditionally, which also resumes polling after a suspension
            // caused by six failures.
            timer1.Enabled = true;
        }

        /// <summary>
        /// Writes an enable mask to the slot and, on success, reads the mask back so that
        /// m_bChEnabled and the checkboxes show what the module holds. btnApplyCh_Click and
        /// btnLoad_Click call it.
        /// </summary>
        private void ApplyCh(bool[] bChEnabled)
        {
            bool bResult;

            if (adamCom != null)
            {
                // The array length passed here sets how many channels are written. The callers
                // size it to the type's channel count.
                bResult = adamCom.AnalogInput(m_iAddr).SetChannelEnabled(m_iSlot, bChEnabled);
            }
            else
            {
                bResult = this.adamUDP.AnalogInput().SetChannelEnabled(m_iSlot, bChEnabled);
            }

            if (bResult == true)
            {
                MessageBox.Show("Change channel setting done!", "Information");
                // Reads the mask back instead of copying bChEnabled, so the display reflects what
                // the module accepted.
                RefreshChannelEnabled();
            }
            else
            {
                MessageBox.Show("Change channel setting failed!", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
        }

        private void btnApplyCh_Click(object sender, System.EventArgs e)
        {
            // Polling is stopped while the mask is written and while the message boxes are up.
            timer1.Enabled = false;

            bool[] bEnabled;

            // The array length matches the channel count of each type: 3, 8 or 7.
            if (m_Adam5000Type == Adam5000Type.Adam5013)
            {
                bEnabled = new bool[3];
                bEnabled[0] = chkboxCh0.Checked;
                bEnabled[1] = chkboxCh1.Checked;
                bEnabled[2] = chkboxCh2.Checked;
            }
            else if (m_Adam5000Type == Adam5000Type.Adam5017)
            {
                bEnabled = new bool[8];
                bEnabled[0] = chkboxCh0.Checked;
                bEnabled[1] = chkboxCh1.Checked;
                bEnabled[2] = chkboxCh2.Checked;
                bEnabled[3] = chkboxCh3.Checked;
                bEnabled[4] = chkboxCh4.Checked;
                bEnabled[5] = chkboxCh5.Checked;
                bEnabled[6] = chkboxCh6.Checked;
                bEnabled[7] = chkboxCh7.Checked;
            }
            else
            {
                bEnabled = new bool[7];
                bEnabled[0] = chkboxCh0.Checked;
                bEnabled[1] = chkboxCh1.Checked;
                bEnabled[2] = chkboxCh2.Checked;
                bEnabled[3] = chkboxCh3.Checked;
                bEnabled[4] = chkboxCh4.Checked;
                bEnabled[5] = chkboxCh5.Checked;
                bEnabled[6] = chkboxCh6.Checked;
            }

            ApplyCh(bEnabled);

            // Restarting here also resumes polling that six failures had suspended.
            timer1.Enabled = true;
        }

        /// <summary>
        /// This is wired to the tab control's Click event, so it also runs when the current tab is
        /// clicked again. It clears the failure count and restarts polling.
        /// </summary>
        private void tabControlChannel_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Stopped first so that no tick runs while the mask is re-read.
            timer1.Enabled = false;

            // The mask is refreshed only when arriving on the channel page, because the Modbus
            // listing masks rows with the stored m_bChEnabled.
            if (tabControlChannel.SelectedIndex == 0)     // 進入到 [Module]
            {
                // The enabled state is re-read from the module except in Modbus-on-serial mode,
                // where every channel stays enabled.
                if (m_bModbus == false || adamCom == null)      // 如是 UDP/COM
                {
                    RefreshChannelEnabled();
                }
            }

            // Diagnosis
            m_iFailCount = 0;

            // Polling resumes even if it had been suspended after repeated failures.
            timer1.Enabled = true;
        }

        /// <summary>
        /// Opens the modal zero calibration dialog for the current range with polling stopped, and
        /// passes the transport that is in use.
        /// </summary>
        private void btnZeroCalib_Click(object sender, System.EventArgs e)
        {
            timer1.Enabled = false;

            String strTitle;
            // The calibration text depends on the current range code, so a range change must be
            // read back before calibrating.
            String strRangeTow = AnalogInput.GetZeroCalibrationName(m_Adam5000Type, m_byRange);
            // The title names the module type. Any type other than 5013 or 5017 is labelled as a
            // 5018.
            if (m_Adam5000Type == Adam5000Type.Adam5013)
            {
                strTitle = "ADAM-5013 zero calibration";
            }
            else if (m_Adam5000Type == Adam5000Type.Adam5017)
            {
                strTitle = "ADAM-5017 zero calibration";
            }
            else
            {
                strTitle = "ADAM-5018 zero calibration";
            }
            
            FormAICalibration frmCalibration;
            if (adamCom != null)
            {
                // The serial dialog gets the module address and the slot. The network one gets
                // only the slot and the UDP socket.
                frmCalibration = new FormAICalibration(ref adamCom, FormAICalibration.CaliType.Zero, m_iAddr, m_iSlot, strTitle, strRangeTow);
            }
            else
            {
                frmCalibration = new FormAICalibration(ref this.adamUDP, FormAICalibration.CaliType.Zero, m_iSlot, strTitle, strRangeTow);
            }
            // Polling stays off while the modal calibration dialog is open.
            frmCalibration.ShowDialog();
            // The modal form is disposed explicitly, because ShowDialog does not dispose it on
            // close.
            frmCalibration.Dispose();
            frmCalibration = null;

            timer1.Enabled = true;
        }

        /// <summary>
        /// Same flow as zero calibration, with the span name for the current range.
        /// </summary>
        private void btnSpanCalib_Click(object sender, System.EventArgs e)
        {
            timer1.Enabled = false;

            String strTitle;
            // The span description depends on m_byRange, so it reflects the range last read from
            // the module.
            String strRangeTow = AnalogInput.GetSpanCalibrationName(m_Adam5000Type, m_byRange);
            if (m_Adam5000Type == Adam5000Type.Adam5013)
            {
                strTitle = "ADAM-5013 Span calibration";
            }
            else if (m_Adam5000Type == Adam5000Type.Adam5017)
            {
                strTitle = "ADAM-5017 Span calibration";
            }
            else
            {
                strTitle = "ADAM-5018 Span calibration";
            }
            
            FormAICalibration frmCalibration;
            if (adamCom != null)
            {
                frmCalibration = new FormAICalibration(ref adamCom, FormAICalibration.CaliType.Span, m_iAddr, m_iSlot, strTitle, strRangeTow);
            }
            else
            {
                frmCalibration = new FormAICalibration(ref this.adamUDP, FormAICalibration.CaliType.Span, m_iSlot, strTitle, strRangeTow);
            }
            frmCalibration.ShowDialog();
            frmCalibration.Dispose();
            frmCalibration = null;

            timer1.Enabled = true;
        }

        /// <summary>
        /// Reads the slot's CJC value first and opens the CJC calibration dialog only when that
        /// read succeeds, passing the value as text.
        /// </summary>
        private void btnCjcCalib_Click(object sender, System.EventArgs e)
        {
            timer1.Enabled = false;

            String strTitle = "ADAM-5018 CJC calibration";
            String strFmt = AnalogInput.GetFloatFormat(m_Adam5000Type, m_byRange);
            float fCJC;

            if (adamCom != null)
            {
                // The serial read uses the module address and the slot. A failure shows an error
                // and skips the dialog.
                if (this.adamCom.AnalogInput(m_iAddr).GetCJCValue(m_iSlot, out fCJC))
                {
                    // fCJC is passed through ToString() with the default format, so the dialog
                    // receives the full value.
                    FormCJCCalibration frmCalibration = new FormCJCCalibration(ref adamCom, m_iAddr, m_iSlot, strTitle, fCJC.ToString());
                    frmCalibration.ShowDialog();
                    frmCalibration.Dispose();
                }
                else
                {
                    MessageBox.Show("Get CJC calibration value failed!", "Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
            else if(adamUDP.AnalogInput().GetCJCValue(m_iSlot,out fCJC))
            {
                    // The network dialog gets the UDP socket and the slot, and no module address.
                    FormCJCCalibration frmCalibration = new FormCJCCalibration(ref this.adamUDP, m_iSlot, strTitle, fCJC.ToString());
                    frmCalibration.ShowDialog();
                    frmCalibration.Dispose();
            }
            else
            {
                MessageBox.Show("Get CJC calibration value failed!", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }

            // Polling restarts whether or not the dialog was shown.
            timer1.Enabled = true;
        }

        /// <summary>
        /// Used by the Modbus-on-serial constructor to fill m_StarAddr and m_EndAddr from the
        /// module before the listing rows are numbered and any value is read.
        /// </summary>
        private void GetSatrtEndAddress()
        {
            byte[] values;
            int iDecimalTmp = 0;
            // The start-address registers are two per slot from 10021. Slot 3 reads 10027.
            int StartAddr = 10021 + (m_iSlot * 2);

            // Two registers come back as four bytes. Bytes 0 and 1 form the start address and
            // bytes 2 and 3 the end address.
            if (adamCom.Modbus(m_iAddr).ReadHoldingRegs(StartAddr, 2, out values))
            {
                // The first two bytes are joined as hex digit pairs into one 16-bit value. Bytes
                // 0x9C and 0x41 give "9C41", which is 40001. Bytes 2 and 3 give the end address
                // the same way.
                iDecimalTmp = int.Parse(values[0].ToString("X02") + values[1].ToString("X02"), System.Globalization.NumberStyles.HexNumber);
                m_StarAddr = iDecimalTmp;
                iDecimalTmp = int.Parse(values[2].ToString("X02") + values[3].ToString("X02"), System.Globalization.NumberStyles.HexNumber);
                m_EndAddr = iDecimalTmp;
            }
            else
            {
                // On failure m_StarAddr stays 0 from the constructor. The listing then starts at
                // location 0, and the reads use offset 0.
                m_statusBarMain.Items[2].Text += "Modbus:GetAddressCondition() failed;";
            }
            
        }

        /// <summary>
        /// Opens the multi-channel user offset dialog with polling stopped. The 5018 refresh feeds
        /// it while formCJCCalibrationMultiCh is set.
        /// </summary>
        private void btnUserOffset_Click(object sender, System.EventArgs e)
        {
            timer1.Enabled = false;

            // This drops any previous dialog reference before a new one is created.
            if (formCJCCalibrationMultiCh != null)
            {
                formCJCCalibrationMultiCh = null;
            }

            // The number format for the current range is passed, so the dialog formats values in
            // the same way as the channel boxes.
            string strFmt = AnalogInput.GetFloatFormat(m_Adam5000Type, m_byRange);
            if (adamCom != null)
            {
                // The multi-channel dialog is handed timer1. The field is set before ShowDialog so
                // that ticks during the dialog can push values to it.
                formCJCCalibrationMultiCh = new FormCJCCalibrationMultiCh5018(adamCom, m_iAddr, timer1, m_iChTotal, strFmt);
            }
            else
            {
                // The network dialog takes the UDP socket and the slot. The serial call above
                // passes the module address.
                formCJCCalibrationMultiCh = new FormCJCCalibrationMultiCh5018(adamUDP, m_iSlot, timer1, m_iChTotal, strFmt);
            }

            // Shown modally. Ticks that run while it is open reach it through the
            // formCJCCalibrationMultiCh field.
            formCJCCalibrationMultiCh.ShowDialog();
            formCJCCalibrationMultiCh.Dispose();
            // Cleared after disposal so that later refreshes stop sending values to a closed
            // dialog.
            formCJCCalibrationMultiCh = null;

            // Restarts polling after the dialog, whatever state it left the shared timer in.
            timer1.Enabled = true;
        }

        /// <summary>
        /// The CJC button is revealed on the fifth click on the calibration label. The counter
        /// keeps decreasing afterwards, so only that click matches, and the button then stays
        /// visible.
        /// </summary>
        private void labelCalibration_Click(object sender, EventArgs e)
        {
            m_remain_click_count_before_show_cjc_button--;
            if (m_remain_click_count_before_show_cjc_button == 0)
            {
                this.btnCjcOffset.Visible = true;
            }
        }

        /// <summary>
        /// Reads the two alarm registers for the slot and colours each channel box. Only the tick
        /// calls it, and only in Modbus-on-serial mode after a successful value read. A failed read
        /// returns false, and the tick counts that as a failure.
        /// </summary>
        private bool RefreshAlarm()
        {
            int[] alarmArray;
            int alarmValue_8_15 = 0;
            int alarmValue_0_7 = 0;
            // One colour per channel, filled in bit order by the loop below.
            System.Drawing.Color[] alarmColor = new Color[m_iChTotal];

            // Two alarm registers sit at 10101 + slot * 2. Bit i of each register belongs to
            // channel i. A set bit in the first register (light blue) takes precedence over the
            // second (red). For example, first = 0x0004 and second = 0x0001 colour channel 2 light
            // blue and channel 0 red.
            int StartAddr = 10101 + (m_iSlot << 1);
            // Reads two registers as integers. The first goes into alarmValue_8_15 and the second
            // into alarmValue_0_7.
            if (adamCom.Modbus(m_iAddr).ReadHoldingRegs(StartAddr, 2, out alarmArray))
            {
                alarmValue_8_15 = alarmArray[0];
                alarmValue_0_7 = alarmArray[1];
                for (int i = 0; i < m_iChTotal; i++)
                {
                    if ((alarmValue_8_15 % 2) == 1)
                    {
                        alarmColor[i] = Color.LightBlue;
                    }
                    else
                    {
                        if ((alarmValue_0_7 % 2) == 1)
                        {
                            alarmColor[i] = Color.Red;
                        }
                        else
                        {
                            alarmColor[i] = System.Drawing.SystemColors.Control;
                        }
                    }
                    // Shifting right moves the next channel's bit into position 0 for the % 2
                    // test.
                    alarmValue_8_15 >>= 1;
                    alarmValue_0_7 >>= 1;
                }
                // The first three boxes are always coloured, because every type has at least three
                // channels.
                txtCh0.BackColor = alarmColor[0];
                txtCh1.BackColor = alarmColor[1];
                txtCh2.BackColor = alarmColor[2];
                // Only text boxes for channels the module has are coloured. That is 3 channels, 7
                // channels (7 is not > 7, so channel 7 is skipped), or 8 channels.
                if (m_iChTotal > 3)
                {
                    txtCh3.BackColor = alarmColor[3];
                    txtCh4.BackColor = alarmColor[4];
                    txtCh5.BackColor = alarmColor[5];
                    txtCh6.BackColor = alarmColor[6];
                    if (m_iChTotal > 7)
                    {
                        txtCh7.BackColor = alarmColor[7];
                    }
                }
                // Returns true once the colours are applied. The boxes keep these colours until a
                // later successful read changes them.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds per-channel range limits and units from the current range and opens the trend
        /// dialog modally. The channel refresh methods feed its graph while frmWaveScan is set.
        /// </summary>
        private void btnWaveScan_Click(object sender, System.EventArgs e)
        {
            // Stopped while the arrays are built and the dialog is created. The dialog receives
            // the timer itself.
            timer1.Enabled = false;

            // RangeLow
            float[] fRangeLow = new float[m_iChTotal];
            // RangeHigh
            float[] fRangeHigh = new float[m_iChTotal];
            // Unit
            string[] strUnit = new string[m_iChTotal];

            for (int idx = 0; idx < m_iChTotal; idx++)
            {
                // The range is slot-wide, so every channel gets the same limits and unit.
                AnalogInput.GetRangeHighLow(m_Adam5000Type, m_byRange, out fRangeLow[idx], out fRangeHigh[idx]);
                strUnit[idx] = AnalogInput.GetUnitName(m_Adam5000Type, m_byRange);
            }
            // This drops any previous form reference before a new one is created.
            if (frmWaveScan != null)
            {
                frmWaveScan = null;
            }
            // The wave form receives the timer and the enable array by reference. frmWaveScan is
            // set before ShowDialog so that ticks during the dialog feed its graph through
            // RefreshChannelValue.
            frmWaveScan = new FormWaveScan(m_Adam5000Type.ToString(), ref timer1, ref m_bChEnabled, m_iChTotal, ref fRangeLow, ref fRangeHigh, ref strUnit, m_iInterval);
            // Modal. The ticks that run meanwhile reach the dialog through the frmWaveScan field.
            frmWaveScan.ShowDialog();
            frmWaveScan.Dispose();
            // Cleared after disposal so the refresh methods stop calling the closed graph.
            frmWaveScan = null;

            // The interval is restored in case the wave form changed the shared timer.
            timer1.Interval = m_iInterval;
            timer1.Enabled = true;
        }

        /// <summary>
        /// Sends the address query for one slot over the given socket, and parses the hex start
        /// address and the length code from the reply into the ref arguments. It returns true only
        /// when the transaction succeeds and the reply contains '&gt;'.
        /// </summary>
        private bool ReadModAddr(int iSlot, ref int iFourDigits, ref int iLen, ref AdamSocket i_adamUDP)
        {
            string strCmd = "";
            string strResp = "";
            string strTmp = "";

            // Builds the address query for one slot: "$01PN", the slot as two hex digits, "FF" and
            // a carriage return. Slot 3 gives "$01PN03FF\r".
            strCmd = "$01" + "PN" + iSlot.ToString("X02") + "FF" + "\r";
            // A failed transaction returns false and leaves both ref values as the caller passed
            // them.
            if (i_adamUDP.AdamTransaction(strCmd, out strResp) == true)
            {
                // Only a response containing '>' is parsed. Characters 3 to 6 are read as the hex
                // start address, and everything from character 7 on as the hex length code.
                // Non-hex text makes int.Parse throw, and the caller must handle that.
                if (strResp.IndexOf(">") != -1)
                {
                    // A reply shorter than seven characters makes Substring throw. The network
                    // constructor's catch absorbs that, as it does a parse error.
                    strTmp = strResp.Substring(3, 4);
                    // The start is written before the length is parsed. If the length parse then
                    // throws, the caller's start address already holds the new value.
                    iFourDigits = int.Parse(strTmp, System.Globalization.NumberStyles.HexNumber);

                    strTmp = strResp.Substring(7);
                    // The rest of the reply is the length code. For example, start text "0011" and
                    // length "4" give start 17 and code 4.
                    iLen = int.Parse(strTmp, System.Globalization.NumberStyles.HexNumber);

                    return true;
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

        /// <summary>
        /// This returns false only when the query fails. A 0/0 result with true means the module
        /// answered with an unusable length code.
        /// </summary>
        private bool GetModStartAndEndAddress(ref AdamSocket i_adamUDP, ref int i_StartAddr, ref int i_EndAddr)
        {
            // The length code starts at 0, but ReadModAddr replaces it on success, so the switch
            // always sees the module's value.
            int iLen = 0;

            // i_StartAddr is written by ReadModAddr, and the switch derives the end address from
            // it.
            if (ReadModAddr(m_iSlot, ref i_StartAddr, ref iLen, ref i_adamUDP) == true)
            {
                // The length code selects a block of 2^(code-1) registers, and the end address is
                // the last one in the block. For example, start 40001 with code 4 gives 8
                // registers, ending at 40008. Code 0 or any code above 7 gives 0/0, which the
                // network constructor treats as an address error.
                switch (iLen)
                {
                    case 0:
                        i_StartAddr = 0;
                        i_EndAddr = 0;
                        break;
                    case 1:
                        // Code 1 is a block of one register, so the end equals the start.
                        i_EndAddr = i_StartAddr;
                        break;
                    case 2:
                        i_EndAddr = i_StartAddr + 1;
                        break;
                    case 3:
                        i_EndAddr = i_StartAddr + 3;
                        break;
                    case 4:
                        i_EndAddr = i_StartAddr + 7;
                        break;
                    case 5:
                        i_EndAddr = i_StartAddr + 15;
                        break;
                    case 6:
                        i_EndAddr = i_StartAddr + 31;
                        break;
                    case 7:
                        i_EndAddr = i_StartAddr + 63;
                        break;
                    // Unknown codes are treated like code 0, and the network constructor then
                    // flags the slot with an address error.
                    default:
                        i_StartAddr = 0;
                        i_EndAddr = 0;
                        break;
                }

                // True means that the module answered, even when the block came out as 0/0.
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// 保存設定
        /// </summary>
        private void btnSave_Click(object sender, System.EventArgs e)
        {
            // 选择对话框
            SaveFileDialog fileDlg = new SaveFileDialog();
            // Only XML files are offered. The file is written through the DataSet helper.
            fileDlg.Filter = "xml files (*.xml)|*.xml";
            fileDlg.FilterIndex = 2;
            fileDlg.RestoreDirectory = true;
            // The default name matches the DataSet name that Load checks.
            fileDlg.FileName = "CFG_" + m_Adam5000Type.ToString();
            // A cancelled dialog writes nothing.
            if (fileDlg.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // Load rejects a file unless its DataSet name is "CFG_" followed by this
                    // module type.
                    DataSet dataSet = new DataSet("CFG_" + m_Adam5000Type.ToString());
                    DataTable dataTable;
                    DataRow row;
                                        
                    // The "Module" table holds one row with the three combo positions, stored as
                    // strings.
                    dataTable = new DataTable("Module");
                    dataTable.Columns.Add("IntegrationTime");
                    dataTable.Columns.Add("InputRange");
                    dataTable.Columns.Add("Dataformat");

                    row = dataTable.NewRow();
                    // The file stores combo indices, not device codes. ApplyConfig maps them back
                    // through the same lists, so a file applies correctly only if those lists have
                    // the same order when it is loaded.
                    row["IntegrationTime"] = cbxIntegration.SelectedIndex.ToString();
                    row["InputRange"] = cbxInputRange.SelectedIndex.ToString();
                    // An empty data format combo, as on the network path, saves -1. The network
                    // ApplyConfig ignores that value.
                    row["Dataformat"] = cbxDataformat.SelectedIndex.ToString();
                    
                    dataTable.Rows.Add(row);
                    dataSet.Tables.Add(dataTable);

                    // The "AiMask" table holds one column per channel, named Ch0, Ch1 and so on,
                    // in a single row.
                    dataTable = new DataTable("AiMask");
                    for (int idx = 0; idx < m_iChTotal; idx++)
                    {
                        dataTable.Columns.Add("Ch" + idx.ToString());
                    }

                    row = dataTable.NewRow();
                    // There is one column per channel, so the file's mask length follows
                    // m_iChTotal.
                    for (int idx = 0; idx < dataTable.Columns.Count; idx++)
                    {
                        // bool.ToString gives "True" or "False", which Convert.ToBoolean in Load
                        // reads back.
                        row[idx] = m_bChEnabled[idx].ToString();
                    }

                    dataTable.Rows.Add(row);
                    dataSet.Tables.Add(dataTable);
                    

                    Cursor.Current = Cursors.WaitCursor;
                    // The wait cursor covers only the write. An exception skips the reset, and the
                    // catch reports the message.
                    ClassBasicFcn.SaveXmlDataset(fileDlg.FileName, ref dataSet);
                    Cursor.Current = Cursors.Default;

                }
                catch (Exception ex)
                {
                    // Any failure while building or writing the file is reported in a message box,
                    // and nothing is retried.
                    string msg = ex.Message;
                    string title = "Exception";
                    MessageBox.Show(msg, title, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
            }
        }

        /// <summary>
        /// 加载设定
        /// </summary>
        private void btnLoad_Click(object sender, System.EventArgs e)
        {
            // Loads a saved configuration, checks that the DataSet name matches this module type,
            // and then applies the stored combo positions and the channel mask to the device in
            // that order.
            OpenFileDialog fileDlg = new OpenFileDialog();
            fileDlg.Filter = "xml files (*.xml)|*.xml";
            fileDlg.FilterIndex = 0;
            fileDlg.RestoreDirectory = true;

            if (fileDlg.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    DataSet dataSet;
                    // If the helper returns false, nothing is shown or applied.
                    if (ClassBasicFcn.GetXmlDataset(fileDlg.FileName, out dataSet))
                    {
                        // A file for another module type is refused before anything is written to
                        // the device.
                        if (dataSet.DataSetName != "CFG_" + m_Adam5000Type.ToString())
                        {
                            MessageBox.Show("The file is illegal!\nPlease select the configuration file of " + m_Adam5000Type.ToString(),
                                "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                            return;
                        }
                        DataTable dataTable;
                        DataRow row;

                        // A file without the "Module" table skips the configuration write and
                        // still applies the mask.
                        dataTable = dataSet.Tables["Module"];
                        if (dataTable != null)
                        {
                            // A "Module" table with no rows or a non-numeric cell throws. The
                            // catch below reports it, and the channel mask is then not applied.
                            ApplyConfig(Convert.ToInt32(dataTable.Rows[0]["IntegrationTime"].ToString()), Convert.ToInt32(dataTable.Rows[0]["InputRange"].ToString()), Convert.ToInt32(dataTable.Rows[0]["Dataformat"].ToString()));
                        }
                        // The form is repainted after the configuration message box and before the
                        // channel write.
                        this.Update();

                        dataTable = dataSet.Tables["AiMask"];
                        if (dataTable != null)
                        {
                            // The mask length follows the file's column count. The name check
                            // above makes it a file for this type, whose column count Save set to
                            // m_iChTotal.
                            bool[] bChannelEnabled = new bool[dataTable.Columns.Count];
                            row = dataTable.Rows[0];
                            for (int idx = 0; idx < dataTable.Columns.Count; idx++)
                            {
                                // The values are the "True"/"False" strings written by Save.
                                bChannelEnabled[idx] = Convert.ToBoolean(row[idx]);
                            }
                            // Writes the stored mask and reads it back through ApplyCh, which also
                            // updates the checkboxes.
                            ApplyCh(bChannelEnabled);    
                        }                        
                    }

                }
                catch (Exception ex)
                {
                    // A parse failure or a missing row lands here. Any write made before the
                    // exception stays on the device.
                    string msg = ex.Message;
                    string title = "Exception";
                    MessageBox.Show(msg, title, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
            }
        }

    }
}
