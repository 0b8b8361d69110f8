/*
 * Shows the digital I/O channels of one Adam6000Type module as up to 18 channel panels plus a
 * Modbus table, and reports user actions and timer ticks back through events. The constructor
 * fills the status bar, builds the ordered light and checkbox lists and the Modbus rows. The Load
 * handler then labels or hides each panel for the module type, so panel n, btnCh n,
 * m_adamLights[n] and m_cbxWDTs[n] all share index n. Outside code pushes device state in through
 * the public Update and Refresh methods, which marshal onto the UI thread with BeginInvoke when
 * needed; RefreshModbusAddressHelper runs on the calling thread. DO button clicks, the Apply
 * button and timer ticks are raised as events, with DO channel numbers worked out from the
 * profile's DIn count.
 */
using Advantech.Adam;
using Advantech.Graph;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace Advantech.AdamForm.SecureMode.IoSettingPage
{
    public partial class FormCloudDioView : Form, IFormAdamDioView
    {
        #region Members

        /// <summary>
        /// Status strip owned by the caller and shared with it. This class writes item 0 (module
        /// label), item 1 (polling text and colours) and item 2 (appended messages), so the strip
        /// needs at least three items or those writes throw.
        /// </summary>
        private StatusStrip m_statusBarMain;
        /// <summary>
        /// True only for Adam6051, where it makes the two counter panels visible.
        /// </summary>
        private bool m_bShowCounter;
        /// <summary>
        /// Its DIn and DOn counts drive the mapping between panel positions and DO channel numbers.
        /// DOn also sets the length of the fail-safe array built in btnApplyWDT_Click.
        /// </summary>
        private JsonProfile m_deviceProfile;
        /// <summary>
        /// Module type fixed at construction. It picks the panel layout in the Load handler and
        /// enables the Adam6051-only index offsets.
        /// </summary>
        private Adam6000Type m_a6type;
        /// <summary>
        /// Channel count from DigitalOutput.GetChannelTotal for the module type. It sizes only the
        /// DO rows of the Modbus list and is separate from m_deviceProfile.DOn.
        /// </summary>
        private int m_iDoTotal;
        /// <summary>
        /// Channel count from DigitalInput.GetChannelTotal. It sets how many DI rows come first in
        /// the Modbus list, so DO rows start at this index.
        /// </summary>
        private int m_iDiTotal;
        private int m_iCntTotal;
        /// <summary>
        /// Offset applied only for Adam6051 when mapping between panel index and DO channel number,
        /// in both btnCh_Click and UpdateDoStatusCore.
        /// </summary>
        private const int ADAM6051_Counter_Count = 2;
        /// <summary>
        /// Kept only by the second constructor, which reads its fourth element as the polling
        /// interval.
        /// </summary>
        private int[] m_iTimeout;
        /// <summary>
        /// Set only by the constructor that takes a timeout array. While false, EnableTimer does
        /// nothing and Load leaves timer1 stopped.
        /// </summary>
        private bool m_isUseTimer = false;
        /// <summary>
        /// Indicator lights in panel order 0..17, filled in InitialUI, so a list index equals the
        /// panel and button number.
        /// </summary>
        private List<AdamLight> m_adamLights = new List<AdamLight>();
        /// <summary>
        /// Per-panel FSV checkboxes in the same 0..17 order as m_adamLights. They are read by
        /// btnApplyWDT_Click and set by UpdateDoChFsv.
        /// </summary>
        private List<CheckBox> m_cbxWDTs = new List<CheckBox>();

        #endregion

        #region Construction

        /// <summary>
        /// Builds a view without polling: m_isUseTimer stays false, so timer1 never starts from
        /// Load or EnableTimer.
        /// </summary>
        public FormCloudDioView(ref StatusStrip statusBarMain, ref TreeView tree, Adam6000Type a6type, JsonProfile deviceProfile)
        {
            InitializeCommon(ref statusBarMain, a6type, deviceProfile);
        }

        /// <summary>
        /// Builds a polling view. InitializeCommon runs first so timer1 exists before its Interval
        /// is set.
        /// </summary>
        public FormCloudDioView(ref StatusStrip statusBarMain, ref TreeView tree, Adam6000Type a6type, JsonProfile deviceProfile, int[] i_iTimeout)
        {
            InitializeCommon(ref statusBarMain, a6type, deviceProfile);
            m_iTimeout = i_iTimeout;
            // Needs an array of at least four elements. WinForms Timer.Interval throws
            // ArgumentOutOfRangeException for values below 1.
            timer1.Interval = m_iTimeout[3];
            m_isUseTimer = true;
        }

        #endregion

        #region Common functions

        /// <summary>
        /// Raised by btnCh_Click with the DO channel number and the requested new state, which is
        /// the opposite of what the light currently shows.
        /// </summary>
        public event DioView_ClickDoChannel ClickDoChannelEvent;
        /// <summary>
        /// Its handler returns a bool. A false return stops the per-channel loop in
        /// btnApplyWDT_Click and suppresses the success message.
        /// </summary>
        public event DioView_ApplyDoChannelFsv ApplyDoChannelFsvEvent;
        /// <summary>
        /// Its bool result is checked before any per-channel fail-safe is sent. False aborts the
        /// whole apply.
        /// </summary>
        public event DioView_ApplyCommWdt ApplyCommWdtEvent;
        /// <summary>
        /// Raised on every timer1 tick, after the polling text in status item 1 has been reset.
        /// </summary>
        public event DioView_OnTimer OnTimerEvent;

        /// <summary>
        /// 開始掛上計時器排程
        /// </summary>
        public void EnableTimer(bool enable)
        {
            // The request is ignored when the form was built without a timeout array, so the timer
            // can only run in polling mode.
            if (m_isUseTimer)
            {
                if (enable)
                {
                    this.timer1.Enabled = true;
                }
                else
                {
                    this.timer1.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Appends to item 2 rather than replacing it, so repeated calls build up text. Off the UI
        /// thread the append is queued with BeginInvoke and the method returns before it happens.
        /// </summary>
        public void AppendMsgToStatusBar2(string msg)
        {
            if (m_statusBarMain.InvokeRequired)
            {
                m_statusBarMain.BeginInvoke(new Action(() =>
                {
                    m_statusBarMain.Items[2].Text += msg;
                }));
            }
            else
            {
                m_statusBarMain.Items[2].Text += msg;
            }
        }
        /// <summary>
        /// Appends to item 1 and recolours it. timer1_Tick overwrites item 1's text and foreground
        /// on each tick, so appended text lasts only until the next poll.
        /// </summary>
        public void AppendMsgToStatusBar1(string msg, Color foreColor, Color backColor)
        {
            if (m_statusBarMain.InvokeRequired)
            {
                m_statusBarMain.BeginInvoke(new Action(() =>
                {
                    m_statusBarMain.Items[1].Text += msg;
                    m_statusBarMain.Items[1].ForeColor = foreColor;
                    m_statusBarMain.Items[1].BackColor = backColor;
                }));
            }
            else
            {
                m_statusBarMain.Items[1].Text += msg;
                m_statusBarMain.Items[1].ForeColor = foreColor;
                m_statusBarMain.Items[1].BackColor = backColor;
            }
        }
        /// <summary>
        /// 強制做GC
        /// </summary>
        public void GC_Collect()
        {
            // Forces a full, blocking collection of all generations on the calling thread.
            System.GC.Collect();
        }

        /// <summary>
        /// Shows a modal box that blocks the calling thread until dismissed. Only the title and
        /// icon differ between error and information.
        /// </summary>
        public void ShowMessage(bool isError, string message)
        {
            if (isError)
            {
                MessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
            else
            {
                MessageBox.Show(message, "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        #endregion

        #region Private functions

        /// <summary>
        /// Shared body of both constructors. It stores the caller's status strip, type and profile,
        /// looks up the channel totals, then prepares the UI.
        /// </summary>
        private void InitializeCommon(ref StatusStrip statusBarMain, Adam6000Type a6type, JsonProfile deviceProfile)
        {
            // Must run first, because every later step touches designer-created controls such as
            // lblTitle, the panels and listViewModbus.
            InitializeComponent();
            this.m_statusBarMain = statusBarMain;
            m_a6type = a6type;
            m_deviceProfile = deviceProfile;
            // The totals must be set before InitialUI, because InitModbusList uses them to decide
            // how many rows to create.
            m_iDiTotal = DigitalInput.GetChannelTotal(m_a6type);
            m_iDoTotal = DigitalOutput.GetChannelTotal(m_a6type);
            m_iCntTotal = Counter.GetChannelTotal(m_a6type);
            // Runs inside the constructor, before Load. Panel labelling and hiding happen later,
            // in FormCloudDioView_Load.
            InitialUI();
        }

        /// <summary>
        /// Creates one row per DI channel, then one per DO channel, in that order. Location and
        /// Mode start as "----" and Value as "*" until the refresh methods fill them. Example: 12
        /// DI and 6 DO give rows 0..11 named "DI 0".."DI 11" and rows 12..17 named "DO 0".."DO 5".
        /// </summary>
        private void InitModbusList()
        {
            int index = 0, count = 0;
            // Add DI channels
            for (index = 0; index < m_iDiTotal; index++)
            {
                // Set up the new items.
                listViewModbus.Items.Add(new ListViewItem("----"));
                // Items[index] is the row just added only because the list starts empty and rows
                // are appended in order; a non-empty list would make these writes land on older
                // rows.
                listViewModbus.Items[index].SubItems.Add("Bit");
                listViewModbus.Items[index].SubItems.Add("*");
                listViewModbus.Items[index].SubItems.Add("DI " + count.ToString());
                listViewModbus.Items[index].SubItems.Add("----");
                count++;
            }
            // Add DO channels
            count = 0;
            // index continues from m_iDiTotal, so DO rows sit directly after the DI rows while
            // count restarts at 0 for the "DO n" labels.
            for (index = m_iDiTotal; index < m_iDoTotal + m_iDiTotal; index++)
            {
                // Set up the new items.
                listViewModbus.Items.Add(new ListViewItem("----"));
                listViewModbus.Items[index].SubItems.Add("Bit");
                listViewModbus.Items[index].SubItems.Add("*");
                listViewModbus.Items[index].SubItems.Add("DO " + count.ToString());
                listViewModbus.Items[index].SubItems.Add("----");
                count++;
            }
        }
        /// <summary>
        /// Rewrites column 0 of every DI and DO row with consecutive five-digit addresses. Each
        /// group counts up from a start read out of the dictionary.
        /// </summary>
        public void RefreshModbusAddressHelper(Dictionary<string, string> jsonObject)
        {
            const string diStatus = "0x_DIStatus";
            const string doStatus = "0x_DOStatus";
            try
            {
                int doStart = 0, diStart = 0;
                if (jsonObject.ContainsKey(diStatus))
                {
                    // Drops the first two characters, parses the rest as a decimal integer and
                    // adds 10000. Example: "0x0017" becomes "0017", then 17, then 10017. A missing
                    // key leaves the start at 0, so the rows read "00000", "00001" and so on.
                    diStart = 10000 + Convert.ToInt32(jsonObject[diStatus].Remove(0, 2));
                }
                if (jsonObject.ContainsKey(doStatus))
                {
                    // Same transform as for DI, so both groups are based on the same 10000 offset.
                    doStart = 10000 + Convert.ToInt32(jsonObject[doStatus].Remove(0, 2));
                }
                // Set up the new items.
                int diOrg = diStart;
                // The "00000" format pads to at least five digits. Example: start 10017 writes
                // "10017", "10018" and so on down the DI rows.
                for (int index = 0; index < m_iDiTotal; index++)
                {
                    listViewModbus.Items[index].SubItems[0].Text = diOrg.ToString("00000");
                    diOrg++;
                }
                int dOOrg = doStart;
                // DO addresses are numbered independently of the DI ones, starting from the row
                // right after the last DI row.
                for (int index = m_iDiTotal; index < m_iDoTotal + m_iDiTotal; index++)
                {
                    listViewModbus.Items[index].SubItems[0].Text = dOOrg.ToString("00000");
                    dOOrg++;
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as a value shorter than two characters, non-numeric text or
                // a missing row, is caught here and the message discarded. Rows written before the
                // failure keep their new addresses.
                string error = ex.Message;
            }
        }

        /// <summary>
        /// Sets the Mode column text for one list row chosen directly by channel. type 0 means DI;
        /// any other value is handled as DO.
        /// </summary>
        public void RefreshMode(int channel, int type, byte mode, Adam6000Type a6kType)
        {
            Action update = new Action(() =>
                {
                    string desc = "";
                    if (type == 0)
                    {//DI
                        if (mode == 0)
                            desc = "DI";
                        else if (mode == 1)
                            desc = "Counter";
                        else if (mode == 2)
                            desc = "Low to High Latch";
                        else if (mode == 3)
                            desc = "High to Low Latch";
                        else if (mode == 4)
                            desc = "Frequency";
                    }
                    else
                    {//DO
                        // Non-DI rows get a description only on Adam6051: mode 1 is "Counter" and
                        // every other mode is "Frequency". On other modules desc stays empty and
                        // the Mode cell is cleared.
                        if (a6kType == Adam6000Type.Adam6051)
                        {
                            if (mode == 1)
                                desc = "Counter";
                            else
                                desc = "Frequency";
                        }
                    }
                    // Unlike UpdateDiModeDesc, an unknown mode here writes the empty string, so it
                    // clears whatever was shown before.
                    this.listViewModbus.Items[channel].SubItems[4].Text = desc;
                });
            // BeginInvoke only queues the update, so the method can return before the cell
            // changes. Queued updates still run in the order they were posted.
            if (this.InvokeRequired)
                this.BeginInvoke(update);
            else
                update();
        }

        /// <summary>
        /// Refresh the Modbus addresses shown in the list.
        /// </summary>
        public void RefreshModbusAddress(Dictionary<string, string> jsonObject)
        {
            // Thread-safe entry point that runs RefreshModbusAddressHelper on the UI thread,
            // queued when called from another thread.
            if (this.InvokeRequired)
                this.BeginInvoke(new Action(() =>
                {
                    RefreshModbusAddressHelper(jsonObject);
                }));
            else
                RefreshModbusAddressHelper(jsonObject);
        }
        /// <summary>
        /// Update DI indicator lights on screen.
        /// Caution : The list starts from channel 0.
        /// </summary>
        public void UpdateDiStatus(int channel, int mode, bool diValue)
        {
            // The channel is used unchanged as both the light index and the list row, which fits
            // because DI panels and DI rows both start at 0.
            if (this.InvokeRequired)
                this.BeginInvoke(new Action(() =>
                {
                    UpdateDiStatusCore(channel, mode, diValue);
                }));
            else
                UpdateDiStatusCore(channel, mode, diValue);
        }

        /// <summary>
        /// Updates the light, the Value column (column 2) and the Mode column (column 4) for one DI
        /// channel. All three must be done on the UI thread.
        /// </summary>
        private void UpdateDiStatusCore(int channel, int mode, bool diValue)
        {
            this.m_adamLights[channel].Value = diValue;
            if (diValue)
                this.listViewModbus.Items[channel].SubItems[2].Text = "1"; // Modbus address value is 1.
            else
                this.listViewModbus.Items[channel].SubItems[2].Text = "0"; // Modbus address value is 0.
            // Runs on every status update, so the Mode text follows the latest mode the caller
            // reports.
            UpdateDiModeDesc(channel, mode);
        }

        /// <summary>
        /// Update Counter in text box.
        /// </summary>
        public void UpdateCounterStatus(int channel, string value)
        {
            if (this.InvokeRequired)
                this.BeginInvoke(new Action(() =>
                {
                    UpdateCounterStatusCore(channel, value);
                }));
            else
                UpdateCounterStatusCore(channel, value);
        }
        /// <summary>
        /// Only two counter boxes exist. Channel 0 goes to txtCnt0 and every other channel number
        /// goes to txtCnt1.
        /// </summary>
        private void UpdateCounterStatusCore(int channel, string value)
        {
            if (channel == 0)
                this.txtCnt0.Text = value;
            else
                this.txtCnt1.Text = value;
        }
        /// <summary>
        /// Update DO status on screen indicator lights 
        /// Caution : The list starts from channel 0.
        /// </summary>
        public void UpdateDoStatus(int doChannelIdx, int mode, bool value)
        {
            if (this.InvokeRequired)
                this.BeginInvoke(new Action(() =>
                {
                    UpdateDoStatusCore(doChannelIdx, mode, value);
                }));
            else
                UpdateDoStatusCore(doChannelIdx, mode, value);
        }

        /// <summary>
        /// Turns a DO channel number into a panel and list index by placing it after the DIn input
        /// panels. Adam6051 then shifts it back by two.
        /// </summary>
        private void UpdateDoStatusCore(int doChannelIdx, int mode, bool value)
        {
            // Example: with DIn of 12, DO channel 0 maps to index 12, the first DO panel in
            // InitAdam6050.
            int DoIndex = m_deviceProfile.DIn + doChannelIdx;
            if (m_a6type == Adam6000Type.Adam6051)
            {
                // Example: with DIn of 14, channel 0 maps to 14 - 2 = 12, matching InitAdam6051,
                // which puts "DO 0" on panel 12. This is the inverse of the subtraction in
                // btnCh_Click.
                DoIndex = DoIndex - ADAM6051_Counter_Count;
            }

            // The same index addresses both the light and the list row, so panel order and row
            // order must stay aligned for this to hit the matching row.
            this.m_adamLights[DoIndex].Value = value;
            if (value)
                this.listViewModbus.Items[DoIndex].SubItems[2].Text = "1"; // Modbus address value is 1.
            else
                this.listViewModbus.Items[DoIndex].SubItems[2].Text = "0"; // Modbus address value is 0.
            UpdateDoModeDesc(DoIndex, mode);
        }

        /// <summary>
        /// Writes the DO mode text for modes 0 to 3. Any other mode returns without touching the
        /// cell, so the previous text stays.
        /// </summary>
        private void UpdateDoModeDesc(int index, int mode)
        {
            if (mode == 0)
            {
                this.listViewModbus.Items[index].SubItems[4].Text = "DO";
                return;
            }
            if (mode == 1)
            {
                this.listViewModbus.Items[index].SubItems[4].Text = "Pulse output";
                return;
            }
            if (mode == 2)
            {
                this.listViewModbus.Items[index].SubItems[4].Text = "Low->High delay";
                return;
            }
            if (mode == 3)
            {
                this.listViewModbus.Items[index].SubItems[4].Text = "High->Low delay";
                return;
            }
        }

        /// <summary>
        /// Writes the DI mode text for modes 0 to 4. Any other mode leaves the cell unchanged. Its
        /// labels differ in wording and case from the ones RefreshMode writes for the same modes.
        /// </summary>
        private void UpdateDiModeDesc(int index, int mode)
        {
            if (mode == 0)
            {
                this.listViewModbus.Items[index].SubItems[4].Text = "DI";
                return;
            }
            if (mode == 1)
            {
                this.listViewModbus.Items[index].SubItems[4].Text = "Counter";
                return;
            }
            if (mode == 2)
            {
                this.listViewModbus.Items[index].SubItems[4].Text = "Low->High latch";
                return;
            }
            if (mode == 3)
            {
                this.listViewModbus.Items[index].SubItems[4].Text = "High->Low latch";
                return;
            }
            if (mode == 4)
            {
                this.listViewModbus.Items[index].SubItems[4].Text = "Frequency";
                return;
            }
        }

        /// <summary>
        /// Ticks the FSV checkbox of the panel found by adding the profile's DIn to the DO channel
        /// number.
        /// </summary>
        public void UpdateDoChFsv(int channel, bool failSafetyValueEnable)
        {
            if (this.InvokeRequired)
                this.BeginInvoke(new Action(() =>
                {
                    // Example: DIn 12 and channel 3 tick cbxWDT15. An index past 17 throws inside
                    // the queued delegate, on the UI thread.
                    m_cbxWDTs[m_deviceProfile.DIn + channel].Checked = failSafetyValueEnable;
                }));
            else
                m_cbxWDTs[m_deviceProfile.DIn + channel].Checked = failSafetyValueEnable;
        }

        /// <summary>
        /// Only reflects the device state in the checkbox; nothing is sent until the user presses
        /// Apply.
        /// </summary>
        public void UpdateDoCommFsv(bool communicationWdtEnable)
        {
            if (this.InvokeRequired)
                this.BeginInvoke(new Action(() =>
                {
                    this.chbxCommWDT.Checked = communicationWdtEnable;
                }));
            else
                this.chbxCommWDT.Checked = communicationWdtEnable;
        }


        /// <summary>
        /// Sets the title, the module label and the visibility of the counter and WDT controls,
        /// then fills the ordered control lists and the Modbus rows.
        /// </summary>
        private void InitialUI()
        {
            // Cursor.Current is reset to Default at the end; an exception in between would leave
            // the wait cursor showing.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            lblTitle.Text = UtClass.GetAdam6000Description(m_a6type);
            m_statusBarMain.Items[0].Text = UtClass.GetAdam6000ModuleString(m_a6type) + ":";
            this.m_bShowCounter = false;
			// The counter panels are hidden in the designer and are turned on only for this type.
			if (m_a6type == Adam6000Type.Adam6051)           //Adam6051 Counter Mode
				m_bShowCounter = true;
            // For Adam6251 the prompt label under the channel grid is hidden; every other type
            // keeps it.
            if (m_a6type == Adam6000Type.Adam6251)       // Adam6251, description string visible = false
                this.labelPromptString.Visible = false;


            this.panelCnt0.Visible = m_bShowCounter;
            this.panelCnt1.Visible = m_bShowCounter;

            // A profile with no DO channels has nothing to apply, so the communication WDT
            // checkbox and the Apply button are hidden.
            if (m_deviceProfile.DOn == 0)
            {
                btnApplyWDT.Visible = false;
                chbxCommWDT.Visible = false;
            }
            // Order matters: index n must be adamLight n, because btnCh_Click and the status
            // updates look lights up by panel number.
            m_adamLights.AddRange(new AdamLight[] { adamLight0, adamLight1, adamLight2, adamLight3, adamLight4, adamLight5, adamLight6, adamLight7, adamLight8, adamLight9, adamLight10, adamLight11, adamLight12, adamLight13, adamLight14, adamLight15, adamLight16, adamLight17 });
            m_cbxWDTs.AddRange(new CheckBox[] { cbxWDT0, cbxWDT1, cbxWDT2, cbxWDT3, cbxWDT4, cbxWDT5, cbxWDT6, cbxWDT7, cbxWDT8, cbxWDT9, cbxWDT10, cbxWDT11, cbxWDT12, cbxWDT13, cbxWDT14, cbxWDT15, cbxWDT16, cbxWDT17 });
            //init view list columns
            InitModbusList();
            // InitModbusList runs just before this and sizes the rows from m_iDiTotal and
            // m_iDoTotal, which InitializeCommon set earlier.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        #endregion

        /// <summary>
        /// Sets up one channel panel. A visible DI panel gets the label "DI n", a disabled button
        /// and a hidden FSV checkbox. A visible DO panel gets "DO n" and stays clickable. The ref
        /// counters number DI and DO panels separately, and hidden panels do not use up a number.
        /// </summary>
        protected void InitChannelItems(bool i_bVisable, bool i_bIsDI, ref int i_iDI, ref int i_iDO,
            ref Panel panelCh, ref Button btnCh, ref CheckBox cbxWDT)
        {
            if (i_bVisable)
            {
                panelCh.Visible = true;
                if (i_bIsDI)
                {
                    // Example: in InitAdam6250, panels 0..7 become "DI 0".."DI 7" and panel 8
                    // becomes "DO 0", because iDO has not moved yet.
                    btnCh.Text = "DI " + i_iDI.ToString();
                    btnCh.Enabled = false;
                    i_iDI = i_iDI + 1;
                    // Hiding the DI checkbox keeps it from being offered, but btnApplyWDT_Click
                    // still reads only the boxes at index DIn and above.
                    cbxWDT.Visible = false;
                }
                else
                {
                    btnCh.Text = "DO " + i_iDO.ToString();
                    i_iDO = i_iDO + 1;
                }
            }
            else
            {
                // Hidden panels keep their designer text "DIO", and the counters are not advanced.
                panelCh.Visible = false;
            }
        }

        /// <summary>
        /// Turns a DO button click into a toggle request and leaves the light alone. The light
        /// changes only when the owner later calls UpdateDoStatus.
        /// </summary>
        private void btnCh_Click(object sender, EventArgs e)
        {
            // The number comes from the control name, so renaming a button away from the "btnCh" +
            // number pattern makes ToInt32 throw. Example: "btnCh12" gives 12.
            Int32 channel = System.Convert.ToInt32(((Button)sender).Name.Substring("btnCh".Length));
            // Read before the channel is remapped, since m_adamLights uses panel numbers.
            Boolean lightsOn = m_adamLights[channel].Value;
            if (m_a6type == Adam6000Type.Adam6051)
            {
                // Example: with DIn of 14, panel 12 becomes 12 - (14 - 2) = 0, which is "DO 0" in
                // the Adam6051 layout.
                channel -= (m_deviceProfile.DIn - ADAM6051_Counter_Count);
            }
            else
            {
                // Example: with DIn of 12, panel 12 becomes DO channel 0.
                channel -= m_deviceProfile.DIn;
            }
            // Sends the opposite of the displayed state, so a lit light asks for off and an unlit
            // one asks for on.
            if (this.ClickDoChannelEvent != null) this.ClickDoChannelEvent(channel, !lightsOn);
        }

        /// <summary>
        /// Collects the FSV checkboxes of the DO panels. It applies the communication WDT first,
        /// then each channel's fail-safe flag in order, and shows a message only when every step
        /// succeeds.
        /// </summary>
        private void btnApplyWDT_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            int count;
            // One slot per DO channel from the profile. With DOn of 0 the array is empty and only
            // the communication WDT would be sent.
            bool[] iWDT = new bool[m_deviceProfile.DOn];
            count = 0;
            // All 18 boxes are visited. GetChannelsFsvSetting keeps only those at index DIn or
            // above and stops filling once DOn slots are used.
            for (int i = 0; i < m_cbxWDTs.Count; i++)
                GetChannelsFsvSetting(i, ref count, m_cbxWDTs[i], ref iWDT);

            bool isSucess = true;
            // If either apply handler is unsubscribed nothing is sent. With several subscribers, a
            // C# multicast delegate returns only the last handler's result.
            if (this.ApplyDoChannelFsvEvent == null || this.ApplyCommWdtEvent == null) isSucess = false;
            else if (this.ApplyCommWdtEvent(this.chbxCommWDT.Checked) == false) isSucess = false;
            else
                for (int i = 0; i < iWDT.Count(); i++)
                    if (this.ApplyDoChannelFsvEvent(i, iWDT[i]) == false)
                    { isSucess = false; break; }
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            // A failure shows no message here; the loop simply stops at the first channel whose
            // handler returned false.
            if (isSucess)
                MessageBox.Show("Set WDT mask done!", "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Copies one checkbox into the next free slot when its panel index is at or past DIn and
        /// slots remain. Example: DIn 12, DOn 6 copies cbxWDT12..cbxWDT17 into slots 0..5.
        /// </summary>
        private void GetChannelsFsvSetting(int i_iCh, ref int i_iCount, CheckBox cbxWDT, ref bool[] i_bWDT)
        {
            // setting DO channels WDT mask
            if (m_deviceProfile.DIn < (i_iCh + 1) && i_iCount < m_deviceProfile.DOn)
            {
                // i_iCount is passed by ref, so the caller's counter advances across calls and
                // sets the slot order.
                i_bWDT[i_iCount] = cbxWDT.Checked;
                i_iCount = i_iCount + 1;
            }
        }

        /// <summary>
        /// Runs after the constructor, when the control lists and Modbus rows already exist, and
        /// labels the panels for the module type.
        /// </summary>
        private void FormCloudDioView_Load(object sender, EventArgs e)
        {
            // Types without a case here keep the designer layout: all 18 panels visible, every
            // button reading "DIO" and every FSV checkbox shown.
            switch (m_a6type)
            {
                case Adam6000Type.Adam6050:
                    InitAdam6050();
                    break;
                case Adam6000Type.Adam6051:
                    InitAdam6051();
                    break;
                case Adam6000Type.Adam6052:
                    InitAdam6052();
                    break;
                case Adam6000Type.Adam6055:
                    InitAdam6055();
                    break;
                case Adam6000Type.Adam6060:
                    InitAdam6060();
                    break;
                case Adam6000Type.Adam6066:
                    InitAdam6066();
                    break;
                case Adam6000Type.Adam6250:
                    InitAdam6250();
                    break;
                case Adam6000Type.Adam6251:
                    InitAdam6251();
                    break;
                case Adam6000Type.Adam6256:
                    InitAdam6256();
                    break;
                case Adam6000Type.Adam6260:
                    InitAdam6260();
                    break;
                case Adam6000Type.Adam6266:
                    InitAdam6266();
                    break;
            }
            // Polling starts as soon as the form loads in timer mode, without waiting for an
            // EnableTimer call.
            if (m_isUseTimer)
                this.timer1.Enabled = true;
        }

        /// <summary>
        /// 8 DI panels (0..7), 7 DO panels (8..14), panels 15..17 hidden.
        /// </summary>
        protected void InitAdam6250()
        {
            int iDI = 0, iDO = 0;
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh0, ref btnCh0, ref cbxWDT0);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh1, ref btnCh1, ref cbxWDT1);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh2, ref btnCh2, ref cbxWDT2);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh3, ref btnCh3, ref cbxWDT3);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh4, ref btnCh4, ref cbxWDT4);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh5, ref btnCh5, ref cbxWDT5);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh6, ref btnCh6, ref cbxWDT6);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh7, ref btnCh7, ref cbxWDT7);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh8, ref btnCh8, ref cbxWDT8);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh9, ref btnCh9, ref cbxWDT9);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh10, ref btnCh10, ref cbxWDT10);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh11, ref btnCh11, ref cbxWDT11);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh12, ref btnCh12, ref cbxWDT12);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh13, ref btnCh13, ref cbxWDT13);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh14, ref btnCh14, ref cbxWDT14);
            InitChannelItems(false, true, ref iDI, ref iDO, ref panelCh15, ref btnCh15, ref cbxWDT15);
            InitChannelItems(false, true, ref iDI, ref iDO, ref panelCh16, ref btnCh16, ref cbxWDT16);
            InitChannelItems(false, true, ref iDI, ref iDO, ref panelCh17, ref btnCh17, ref cbxWDT17);
        }

        /// <summary>
        /// 16 DI panels (0..15), no DO panels, panels 16..17 hidden.
        /// </summary>
        protected void InitAdam6251()
        {
            int iDI = 0, iDO = 0;
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh0, ref btnCh0, ref cbxWDT0);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh1, ref btnCh1, ref cbxWDT1);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh2, ref btnCh2, ref cbxWDT2);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh3, ref btnCh3, ref cbxWDT3);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh4, ref btnCh4, ref cbxWDT4);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh5, ref btnCh5, ref cbxWDT5);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh6, ref btnCh6, ref cbxWDT6);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh7, ref btnCh7, ref cbxWDT7);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh8, ref btnCh8, ref cbxWDT8);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh9, ref btnCh9, ref cbxWDT9);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh10, ref btnCh10, ref cbxWDT10);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh11, ref btnCh11, ref cbxWDT11);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh12, ref btnCh12, ref cbxWDT12);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh13, ref btnCh13, ref cbxWDT13);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh14, ref btnCh14, ref cbxWDT14);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh15, ref btnCh15, ref cbxWDT15);
            InitChannelItems(false, true, ref iDI, ref iDO, ref panelCh16, ref btnCh16, ref cbxWDT16);
            InitChannelItems(false, true, ref iDI, ref iDO, ref panelCh17, ref btnCh17, ref cbxWDT17);
        }

        /// <summary>
        /// 16 DO panels (0..15), no DI panels. Because the first panel is DO, btnCh_Click's mapping
        /// only matches if the profile's DIn is 0.
        /// </summary>
        protected void InitAdam6256()
        {
            int iDI = 0, iDO = 0;
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh0, ref btnCh0, ref cbxWDT0);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh1, ref btnCh1, ref cbxWDT1);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh2, ref btnCh2, ref cbxWDT2);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh3, ref btnCh3, ref cbxWDT3);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh4, ref btnCh4, ref cbxWDT4);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh5, ref btnCh5, ref cbxWDT5);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh6, ref btnCh6, ref cbxWDT6);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh7, ref btnCh7, ref cbxWDT7);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh8, ref btnCh8, ref cbxWDT8);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh9, ref btnCh9, ref cbxWDT9);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh10, ref btnCh10, ref cbxWDT10);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh11, ref btnCh11, ref cbxWDT11);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh12, ref btnCh12, ref cbxWDT12);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh13, ref btnCh13, ref cbxWDT13);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh14, ref btnCh14, ref cbxWDT14);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh15, ref btnCh15, ref cbxWDT15);
            InitChannelItems(false, true, ref iDI, ref iDO, ref panelCh16, ref btnCh16, ref cbxWDT16);
            InitChannelItems(false, true, ref iDI, ref iDO, ref panelCh17, ref btnCh17, ref cbxWDT17);
        }

        /// <summary>
        /// 6 DO panels (0..5), everything from panel 6 on hidden.
        /// </summary>
        protected void InitAdam6260()
        {
            int iDI = 0, iDO = 0;
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh0, ref btnCh0, ref cbxWDT0);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh1, ref btnCh1, ref cbxWDT1);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh2, ref btnCh2, ref cbxWDT2);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh3, ref btnCh3, ref cbxWDT3);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh4, ref btnCh4, ref cbxWDT4);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh5, ref btnCh5, ref cbxWDT5);
            InitChannelItems(false, true, ref iDI, ref iDO, ref panelCh6, ref btnCh6, ref cbxWDT6);
            InitChannelItems(false, true, ref iDI, ref iDO, ref panelCh7, ref btnCh7, ref cbxWDT7);
            InitChannelItems(false, true, ref iDI, ref iDO, ref panelCh8, ref btnCh8, ref cbxWDT8);
            InitChannelItems(false, true, ref iDI, ref iDO, ref panelCh9, ref btnCh9, ref cbxWDT9);
            InitChannelItems(false, true, ref iDI, ref iDO, ref panelCh10, ref btnCh10, ref cbxWDT10);
            InitChannelItems(false, true, ref iDI, ref iDO, ref panelCh11, ref btnCh11, ref cbxWDT11);
            InitChannelItems(false, true, ref iDI, ref iDO, ref panelCh12, ref btnCh12, ref cbxWDT12);
            InitChannelItems(false, true, ref iDI, ref iDO, ref panelCh13, ref btnCh13, ref cbxWDT13);
            InitChannelItems(false, true, ref iDI, ref iDO, ref panelCh14, ref btnCh14, ref cbxWDT14);
            InitChannelItems(false, true, ref iDI, ref iDO, ref panelCh15, ref btnCh15, ref cbxWDT15);
            InitChannelItems(false, true, ref iDI, ref iDO, ref panelCh16, ref btnCh16, ref cbxWDT16);
            InitChannelItems(false, true, ref iDI, ref iDO, ref panelCh17, ref btnCh17, ref cbxWDT17);
        }

        /// <summary>
        /// 4 DI panels (0..3), 4 DO panels (4..7), panels 8..17 hidden.
        /// </summary>
        protected void InitAdam6266()
        {
            int iDI = 0, iDO = 0;
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh0, ref btnCh0, ref cbxWDT0);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh1, ref btnCh1, ref cbxWDT1);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh2, ref btnCh2, ref cbxWDT2);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh3, ref btnCh3, ref cbxWDT3);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh4, ref btnCh4, ref cbxWDT4);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh5, ref btnCh5, ref cbxWDT5);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh6, ref btnCh6, ref cbxWDT6);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh7, ref btnCh7, ref cbxWDT7);
            InitChannelItems(false, true, ref iDI, ref iDO, ref panelCh8, ref btnCh8, ref cbxWDT8);
            InitChannelItems(false, true, ref iDI, ref iDO, ref panelCh9, ref btnCh9, ref cbxWDT9);
            InitChannelItems(false, true, ref iDI, ref iDO, ref panelCh10, ref btnCh10, ref cbxWDT10);
            InitChannelItems(false, true, ref iDI, ref iDO, ref panelCh11, ref btnCh11, ref cbxWDT11);
            InitChannelItems(false, true, ref iDI, ref iDO, ref panelCh12, ref btnCh12, ref cbxWDT12);
            InitChannelItems(false, true, ref iDI, ref iDO, ref panelCh13, ref btnCh13, ref cbxWDT13);
            InitChannelItems(false, true, ref iDI, ref iDO, ref panelCh14, ref btnCh14, ref cbxWDT14);
            InitChannelItems(false, true, ref iDI, ref iDO, ref panelCh15, ref btnCh15, ref cbxWDT15);
            InitChannelItems(false, true, ref iDI, ref iDO, ref panelCh16, ref btnCh16, ref cbxWDT16);
            InitChannelItems(false, true, ref iDI, ref iDO, ref panelCh17, ref btnCh17, ref cbxWDT17);
        }

        /// <summary>
        /// 12 DI panels (0..11) followed by 6 DO panels (12..17), using all 18 slots.
        /// </summary>
        protected void InitAdam6050()
        {
            int iDI = 0, iDO = 0;
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh0, ref btnCh0, ref cbxWDT0);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh1, ref btnCh1, ref cbxWDT1);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh2, ref btnCh2, ref cbxWDT2);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh3, ref btnCh3, ref cbxWDT3);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh4, ref btnCh4, ref cbxWDT4);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh5, ref btnCh5, ref cbxWDT5);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh6, ref btnCh6, ref cbxWDT6);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh7, ref btnCh7, ref cbxWDT7);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh8, ref btnCh8, ref cbxWDT8);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh9, ref btnCh9, ref cbxWDT9);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh10, ref btnCh10, ref cbxWDT10);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh11, ref btnCh11, ref cbxWDT11);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh12, ref btnCh12, ref cbxWDT12);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh13, ref btnCh13, ref cbxWDT13);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh14, ref btnCh14, ref cbxWDT14);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh15, ref btnCh15, ref cbxWDT15);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh16, ref btnCh16, ref cbxWDT16);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh17, ref btnCh17, ref cbxWDT17);
        }

        /// <summary>
        /// 12 DI panels (0..11) and 2 DO panels (12..13), panels 14..17 hidden. The DO panels start
        /// at 12, which is why Adam6051 index mapping subtracts ADAM6051_Counter_Count.
        /// </summary>
        protected void InitAdam6051()
        {
			int iDI = 0, iDO = 0;
			InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh0, ref btnCh0, ref cbxWDT0);
			InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh1, ref btnCh1, ref cbxWDT1);
			InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh2, ref btnCh2, ref cbxWDT2);
			InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh3, ref btnCh3, ref cbxWDT3);
			InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh4, ref btnCh4, ref cbxWDT4);
			InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh5, ref btnCh5, ref cbxWDT5);
			InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh6, ref btnCh6, ref cbxWDT6);
			InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh7, ref btnCh7, ref cbxWDT7);
			InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh8, ref btnCh8, ref cbxWDT8);
			InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh9, ref btnCh9, ref cbxWDT9);
			InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh10, ref btnCh10, ref cbxWDT10);
			InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh11, ref btnCh11, ref cbxWDT11);
			InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh12, ref btnCh12, ref cbxWDT12);
			InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh13, ref btnCh13, ref cbxWDT13);
			InitChannelItems(false, true, ref iDI, ref iDO, ref panelCh14, ref btnCh14, ref cbxWDT14);
			InitChannelItems(false, true, ref iDI, ref iDO, ref panelCh15, ref btnCh15, ref cbxWDT15);
			InitChannelItems(false, true, ref iDI, ref iDO, ref panelCh16, ref btnCh16, ref cbxWDT16);
			InitChannelItems(false, true, ref iDI, ref iDO, ref panelCh17, ref btnCh17, ref cbxWDT17);

        }

        /// <summary>
        /// 8 DI panels (0..7), 8 DO panels (8..15), panels 16..17 hidden.
        /// </summary>
        protected void InitAdam6052()
        {
            int iDI = 0, iDO = 0;
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh0, ref btnCh0, ref cbxWDT0);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh1, ref btnCh1, ref cbxWDT1);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh2, ref btnCh2, ref cbxWDT2);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh3, ref btnCh3, ref cbxWDT3);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh4, ref btnCh4, ref cbxWDT4);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh5, ref btnCh5, ref cbxWDT5);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh6, ref btnCh6, ref cbxWDT6);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh7, ref btnCh7, ref cbxWDT7);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh8, ref btnCh8, ref cbxWDT8);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh9, ref btnCh9, ref cbxWDT9);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh10, ref btnCh10, ref cbxWDT10);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh11, ref btnCh11, ref cbxWDT11);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh12, ref btnCh12, ref cbxWDT12);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh13, ref btnCh13, ref cbxWDT13);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh14, ref btnCh14, ref cbxWDT14);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh15, ref btnCh15, ref cbxWDT15);
            InitChannelItems(false, true, ref iDI, ref iDO, ref panelCh16, ref btnCh16, ref cbxWDT16);
            InitChannelItems(false, true, ref iDI, ref iDO, ref panelCh17, ref btnCh17, ref cbxWDT17);
        }

        /// <summary>
        /// All 18 panels are DI, so every button is disabled and no FSV checkbox is shown.
        /// </summary>
        protected void InitAdam6055()
        {
            int iDI = 0, iDO = 0;
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh0, ref btnCh0, ref cbxWDT0);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh1, ref btnCh1, ref cbxWDT1);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh2, ref btnCh2, ref cbxWDT2);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh3, ref btnCh3, ref cbxWDT3);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh4, ref btnCh4, ref cbxWDT4);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh5, ref btnCh5, ref cbxWDT5);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh6, ref btnCh6, ref cbxWDT6);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh7, ref btnCh7, ref cbxWDT7);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh8, ref btnCh8, ref cbxWDT8);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh9, ref btnCh9, ref cbxWDT9);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh10, ref btnCh10, ref cbxWDT10);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh11, ref btnCh11, ref cbxWDT11);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh12, ref btnCh12, ref cbxWDT12);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh13, ref btnCh13, ref cbxWDT13);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh14, ref btnCh14, ref cbxWDT14);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh15, ref btnCh15, ref cbxWDT15);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh16, ref btnCh16, ref cbxWDT16);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh17, ref btnCh17, ref cbxWDT17);
        }

        /// <summary>
        /// 6 DI panels (0..5), 6 DO panels (6..11), panels 12..17 hidden.
        /// </summary>
        protected void InitAdam6060()
        {
            int iDI = 0, iDO = 0;
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh0, ref btnCh0, ref cbxWDT0);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh1, ref btnCh1, ref cbxWDT1);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh2, ref btnCh2, ref cbxWDT2);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh3, ref btnCh3, ref cbxWDT3);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh4, ref btnCh4, ref cbxWDT4);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh5, ref btnCh5, ref cbxWDT5);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh6, ref btnCh6, ref cbxWDT6);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh7, ref btnCh7, ref cbxWDT7);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh8, ref btnCh8, ref cbxWDT8);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh9, ref btnCh9, ref cbxWDT9);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh10, ref btnCh10, ref cbxWDT10);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh11, ref btnCh11, ref cbxWDT11);
            InitChannelItems(false, true, ref iDI, ref iDO, ref panelCh12, ref btnCh12, ref cbxWDT12);
            InitChannelItems(false, true, ref iDI, ref iDO, ref panelCh13, ref btnCh13, ref cbxWDT13);
            InitChannelItems(false, true, ref iDI, ref iDO, ref panelCh14, ref btnCh14, ref cbxWDT14);
            InitChannelItems(false, true, ref iDI, ref iDO, ref panelCh15, ref btnCh15, ref cbxWDT15);
            InitChannelItems(false, true, ref iDI, ref iDO, ref panelCh16, ref btnCh16, ref cbxWDT16);
            InitChannelItems(false, true, ref iDI, ref iDO, ref panelCh17, ref btnCh17, ref cbxWDT17);
        }

		/// <summary>
		/// A WinForms Timer raises Tick on the UI thread, so OnTimerEvent handlers run there and
		/// block the form while they work.
		/// </summary>
		private void timer1_Tick(object sender, EventArgs e)
		{
			this.m_statusBarMain.Items[1].ForeColor = System.Drawing.Color.Black;
			// Replaces item 1's text on each tick, clearing anything AppendMsgToStatusBar1 added
			// during the previous poll.
			this.m_statusBarMain.Items[1].Text = "Polling (Interval=" + timer1.Interval.ToString() + "ms): ";
			// Skipped silently when nobody subscribed, so the timer then only refreshes the status
			// text.
			if (this.OnTimerEvent != null) this.OnTimerEvent();
		}
        /// <summary>
        /// Same layout as InitAdam6060: 6 DI panels (0..5), 6 DO panels (6..11), panels 12..17
        /// hidden.
        /// </summary>
        protected void InitAdam6066()
        {
            int iDI = 0, iDO = 0;
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh0, ref btnCh0, ref cbxWDT0);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh1, ref btnCh1, ref cbxWDT1);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh2, ref btnCh2, ref cbxWDT2);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh3, ref btnCh3, ref cbxWDT3);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh4, ref btnCh4, ref cbxWDT4);
            InitChannelItems(true, true, ref iDI, ref iDO, ref panelCh5, ref btnCh5, ref cbxWDT5);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh6, ref btnCh6, ref cbxWDT6);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh7, ref btnCh7, ref cbxWDT7);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh8, ref btnCh8, ref cbxWDT8);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh9, ref btnCh9, ref cbxWDT9);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh10, ref btnCh10, ref cbxWDT10);
            InitChannelItems(true, false, ref iDI, ref iDO, ref panelCh11, ref btnCh11, ref cbxWDT11);
            InitChannelItems(false, true, ref iDI, ref iDO, ref panelCh12, ref btnCh12, ref cbxWDT12);
            InitChannelItems(false, true, ref iDI, ref iDO, ref panelCh13, ref btnCh13, ref cbxWDT13);
            InitChannelItems(false, true, ref iDI, ref iDO, ref panelCh14, ref btnCh14, ref cbxWDT14);
            InitChannelItems(false, true, ref iDI, ref iDO, ref panelCh15, ref btnCh15, ref cbxWDT15);
            InitChannelItems(false, true, ref iDI, ref iDO, ref panelCh16, ref btnCh16, ref cbxWDT16);
            InitChannelItems(false, true, ref iDI, ref iDO, ref panelCh17, ref btnCh17, ref cbxWDT17);
        }

        /// <summary>
        /// Stops polling before disposing whatever object the owner stored in Tag.
        /// </summary>
        private void FormCloudDioView_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Turned off first so no further tick raises OnTimerEvent while the form is shutting
            // down.
            this.timer1.Enabled = false;
            // Tag is only disposed if it implements IDisposable; any other object is left alone.
            IDisposable disposable = this.Tag as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
                // Clearing Tag keeps a second FormClosing from disposing the same object again.
                this.Tag = null;
            }
        }

        /// <summary>
        /// Standard designer dispose pattern. Managed components are released only when disposing
        /// is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // timer1 was created with this container in InitializeComponent, so disposing the
                // container also disposes the timer.
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
