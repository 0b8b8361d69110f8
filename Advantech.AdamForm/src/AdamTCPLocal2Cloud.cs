/*
 * Builds the cloud settings page for one module in the shared device list: it connects MQTT, TLS,
 * SNTP and diagnosis controls to the module, probes its features, and hides whatever the module or
 * its firmware cannot do. The constructor reads the device entry at the given index and fetches
 * the firmware version. It applies per-family rules that enable or hide controls and set feature
 * flags, then probes the module through AdamMqttConfig and removes tabs or hides controls when a
 * query fails. The firmware version must be stored before the family rules run, and
 * m_adamMqttConfig must exist before the Initialize* probes, which all use client index 0. Event
 * handlers keep dependent controls in step, and CheckCloudEnableStatus caches the active service.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;
using Advantech.Adam;

namespace Advantech.AdamForm
{
    /// <summary>
    /// Summary description for AdamTCPLocal2Cloud.
    /// </summary>
    public partial class AdamTCPLocal2Cloud : System.Windows.Forms.UserControl
    {
        #region [MQTT]
        /// <summary>
        /// Set to true in the constructor only when HardwareType matches the byte pair checked
        /// there, together with the IO-change timestamp and reconnect flags.
        /// </summary>
        private bool m_lowDeadBandSupported;
        /// <summary>
        /// Stays empty when GetFirmwareVer fails, and every UtClass firmware check then receives
        /// the empty string.
        /// </summary>
        private string m_moduleFwVersion = "";

        #endregion
        #region [SNTP]
        /// <summary>
        /// Status strip owned by the caller; a GetFirmwareVer failure appends text to Items[2], so
        /// the strip needs at least three items.
        /// </summary>
        private System.Windows.Forms.StatusStrip m_statusBarMain;
        #endregion
        /// <summary>
        /// Socket used for every module query; it is also handed to AdamMqttConfig and to the
        /// diagnosis form.
        /// </summary>
        private AdamSocket adamUDP;
        /// <summary>
        /// Shared device list; the constructor reads the entry at m_iIndex as an AdamInformation.
        /// </summary>
        private ArrayList adamList;
        private int m_iIndex;
        /// <summary>
        /// Stores the caller's array reference as given.
        /// </summary>
        private int[] m_iTimeout;

        #region [MQTT]
        /// <summary>
        /// Feature flags start false and are raised only by the family rules, by the hardware byte
        /// check in the constructor, or by a successful probe.
        /// </summary>
        bool m_edgeHubWdtSupported;
        bool m_SupportTimeStampWoRTC;
        bool m_mqttPublishModeSupported;
        bool m_mqttDataThresholdSupported;
        bool m_mqttWdtFsvSupported;
        bool m_mqttIoChangeTsSupported;
        bool m_mqttReconnectSupported;
        /// <summary>
        /// Created in the constructor after the family rules run; every Initialize* probe and the
        /// channel-amount checks go through it.
        /// </summary>
        AdamMqttConfig m_adamMqttConfig;
        /// <summary>
        /// Stays null unless InitializeMqttWalmOdm gets a successful door-number or equipment-id
        /// query; the settings button hands it to its form as it is.
        /// </summary>
        JalvaviaSetting m_jalvaviaSetting;
        /// <summary>
        /// Raised when any one of the four channel-amount queries succeeds.
        /// </summary>
        bool m_SupMqttChannelMask;
        #endregion
        /// <summary>
        /// Service names compared against the list from MqttGetCurrentService; only the ADAM MQTT,
        /// EdgeHub and Azure names are matched, so this value and any other text map to
        /// AllDisabled.
        /// </summary>
        private const string MqttServiceDisable = "Disabled";
        private const string MqttServiceAdamMqtt = "ADAM MQTT";
        private const string MqttServiceEdgeHub = "EdgeHub";
        private const string MqttServiceAzure = "Azure";

        private Adam6000Type m_adam6000Type;
        /// <summary>
        /// First two HardwareType bytes read with BitConverter in machine byte order; on a
        /// little-endian machine the bytes {0x01, 0x02} give 0x0201.
        /// </summary>
        private short m_iHardwareType;

        /// <summary>
        /// Filled only when the module reports publish-channel support, then passed to the advanced
        /// settings control; the DI count also includes counter channels.
        /// </summary>
        private int m_DoChannelAmount;
        private int m_DiChannelAmount;
        private int m_AiChannelAmount;
        private int m_AoChannelAmount;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl tabControlCloud;
        private System.Windows.Forms.TabPage tabPageMqtt;
        private System.Windows.Forms.Label lblLine;
        private System.Windows.Forms.ComboBox cboMqttClientIdx;
        private System.Windows.Forms.ComboBox comboPubSubService;
        private System.Windows.Forms.Label label69;
        private System.Windows.Forms.Button btnDiagnosis;
        private System.Windows.Forms.Button btnApplyMqtt;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Panel panelMqttSetting;
        private System.Windows.Forms.TextBox txtDataThresHold;
        private System.Windows.Forms.ComboBox cbxPublishMode;
        private System.Windows.Forms.Label lblDataThresholdUnit;
        private System.Windows.Forms.Label lblDataThreshold;
        private System.Windows.Forms.Label lblPublishMode;
        private System.Windows.Forms.PictureBox pbxHeartBeatInfo;
        private System.Windows.Forms.PictureBox pbxMqttWdtFsv;
        private System.Windows.Forms.PictureBox pbxPublishIntervalInfo;
        private System.Windows.Forms.TabControl tabControlMqtt;
        private System.Windows.Forms.TabPage tabPageMqttBasic;
        private System.Windows.Forms.TextBox txtWillTopic;
        private System.Windows.Forms.DataGridView dgvSubscribeTopic;
        private System.Windows.Forms.DataGridViewTextBoxColumn BasicSubscribeTopic;
        private System.Windows.Forms.DataGridView dgvPublishTopic;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Enable;
        private System.Windows.Forms.DataGridViewTextBoxColumn PublishTopic;
        private System.Windows.Forms.DataGridViewTextBoxColumn ChannelType;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.Label label71;
        private System.Windows.Forms.ComboBox cbxPublishQoS;
        private System.Windows.Forms.Label label72;
        private System.Windows.Forms.ComboBox cbxSubscribeQoS;
        private System.Windows.Forms.Label label73;
        private System.Windows.Forms.TabPage tabPageMqttAdv;
        private System.Windows.Forms.Label labelMqttInterval2MilliSeconds;
        private System.Windows.Forms.Label labelMqttDeadBand;
        private System.Windows.Forms.TextBox txtMqttInterval2;
        private System.Windows.Forms.Label labelMqttInterval2;
        private System.Windows.Forms.TextBox txtMqttHeartBeat;
        private System.Windows.Forms.ComboBox cboMqttWdtFsv;
        private System.Windows.Forms.TextBox txtMqttDeadBand;
        private System.Windows.Forms.Label lblMqttHeartBeatUnit;
        private System.Windows.Forms.Label lblMqttWdtFsv;
        private System.Windows.Forms.CheckBox chkIoChangeTsEnable;
        private System.Windows.Forms.CheckBox chkboxMqttRetain;
        private System.Windows.Forms.Label labelIoChangeTs;
        private System.Windows.Forms.Label lblMqttHeartBeat;
        private System.Windows.Forms.Label labelRetainMsg;
        private System.Windows.Forms.Label labelMqttDeadBandMilliSeconds;
        private System.Windows.Forms.TabControl tabCtrlMqttConnSetting;
        private System.Windows.Forms.TabPage tabMqttHostSetting;
        private System.Windows.Forms.Button btnJalvaviaSetting;
        private System.Windows.Forms.ComboBox comboBoxMqttHost;
        private System.Windows.Forms.Panel panelTlsCertificate;
        private System.Windows.Forms.CheckBox chkboxMqttTLSUseCer;
        private System.Windows.Forms.CheckBox chkboxMqttTLSVerfiyCerDate;
        private System.Windows.Forms.PictureBox pbxTlsCipherSuites;
        private System.Windows.Forms.Button btnCredFromClipboard;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.TextBox txtMqttHostPort;
        private System.Windows.Forms.TextBox txtMqttPassword;
        private System.Windows.Forms.Label labelTLS;
        private System.Windows.Forms.TextBox txtMqttUserName;
        private System.Windows.Forms.CheckBox chkboxMqttTLS;
        private System.Windows.Forms.Label label74;
        private System.Windows.Forms.Label labMqttHostPort;
        private System.Windows.Forms.Label label75;
        private System.Windows.Forms.TabPage tabAzureConnSetting;
        private System.Windows.Forms.Label label88;
        private System.Windows.Forms.TextBox txtConnectionString;
        private System.Windows.Forms.TabPage tabPageSntp;
        private System.Windows.Forms.Button btnSetTime;
        private System.Windows.Forms.Label label83;
        private System.Windows.Forms.TextBox txtSntpNextTime;
        private System.Windows.Forms.Label label82;
        private System.Windows.Forms.Label label80;
        private System.Windows.Forms.Button btnGetTime;
        private System.Windows.Forms.Button btnApplySntp;
        private System.Windows.Forms.Label label81;
        private System.Windows.Forms.NumericUpDown numUdMin;
        private System.Windows.Forms.Label label79;
        private System.Windows.Forms.NumericUpDown numUdHour;
        private System.Windows.Forms.Label label78;
        private System.Windows.Forms.NumericUpDown numUdDay;
        private System.Windows.Forms.Label label77;
        private System.Windows.Forms.TextBox txtSntpServerAddr;
        private System.Windows.Forms.Label label76;
        private System.Windows.Forms.CheckBox chbEnableTimeStamp;

        /// <summary>
        /// Result of CheckCloudEnableStatus; NotChecked means the module has not yet been asked
        /// which service runs.
        /// </summary>
        public enum CloudStatusCheckEnum
        {
            NotChecked,
            MqttEnabled,
            EdgeHubEnabled,
            AzureEnabled,
            AllDisabled
        }

        /// <summary>
        /// Cached service state; it is queried again only while it holds NotChecked.
        /// </summary>
        private CloudStatusCheckEnum m_CloudStatusCheck = CloudStatusCheckEnum.NotChecked;

        /// <summary>
        /// The setter lets a caller put the value back to NotChecked so the next
        /// CheckCloudEnableStatus queries the module again.
        /// </summary>
        public CloudStatusCheckEnum CloudStatusCheck
        {
            get
            {
                return m_CloudStatusCheck;
            }
            set
            {
                m_CloudStatusCheck = value;
            }
        }

        /// <summary>
        /// i_iIndex must be a valid index into adamList, and that entry must be an AdamInformation,
        /// or the cast below throws.
        /// </summary>
        public AdamTCPLocal2Cloud(AdamSocket adamUDP, Adam6000Type adam6000Type, ref System.Windows.Forms.StatusStrip statusBarMain, int i_iIndex, ref ArrayList adamList, int[] i_iTimeout)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            this.adamUDP = adamUDP;
            this.m_statusBarMain = statusBarMain;
            this.m_iIndex = i_iIndex;
            this.adamList = adamList;
            this.m_iTimeout = i_iTimeout;

            // Reads the device entry, then normalises its DeviceName through UtClass before
            // anything uses it.
            Advantech.Adam.AdamInformation tempDevNfo = (Advantech.Adam.AdamInformation)adamList[this.m_iIndex];
            tempDevNfo.DeviceName = UtClass.GetModuleDisplayName(tempDevNfo.DeviceName);
            m_iHardwareType = BitConverter.ToInt16(tempDevNfo.HardwareType, 0);
            m_adam6000Type = adam6000Type;

            // Advanced publish/subscribe control, built in code and placed into the advanced tab
            // when that tab is present.
            IOUserCtl.SettinqMqttAdvanced advSettings = new Advantech.IOUserCtl.SettinqMqttAdvanced();
            // IndexOfKey returns -1 when no tab has that name, so the advanced control is neither
            // added nor wired.
            var advTabIdx = tabControlMqtt.TabPages.IndexOfKey("tabPageMqttAdv");
            if (advTabIdx != -1)
            {
                // Controls.Add appends the control; the channel-amount setup further down reads
                // Controls[0], so that tab must have no other child.
                tabControlMqtt.TabPages[advTabIdx].Controls.Add(advSettings);
                advSettings.ApplyAdvPubSettingsClick += this.SettinqMqttAdvanced_ApplyAdvPubSettingsClick;
                advSettings.ApplyAdvSubSettingsClick += this.SettinqMqttAdvanced_ApplyAdvSubSettingsClick;
                // Widens the MQTT tab control to the advanced control's width plus a 15-pixel
                // margin.
                tabControlMqtt.Width = advSettings.Width + 15;
            }

            // Handlers that spread a topic's Enable tick to all rows of the same channel type and
            // commit checkbox edits at once.
            dgvPublishTopic.CellValueChanged += this.DgvOnCellValueChanged;
            dgvPublishTopic.CellMouseUp += this.DgvOnCellMouseUp;
            dgvPublishTopic.CellDoubleClick += this.DvgOnCellDoubleClick;

            string strModuleFwVersion = "";
            // On failure the message goes to the status strip and m_moduleFwVersion stays empty,
            // so every later firmware-gated feature is checked against the empty string.
            if (adamUDP.Configuration().GetFirmwareVer(out strModuleFwVersion) == false)
            {
                this.m_statusBarMain.Items[2].Text += "GetFirmwareVer() failed;";
            }
            else
            {
                this.m_moduleFwVersion = strModuleFwVersion;
            }

            string tQueryResult;
            bool bIsMqttLongInputLength = false;
            // The first DeviceID byte picks the rule set: 0x60 uses the 6000-family rules, any
            // other value uses the 6200-family rules. Both set the long-input flag and the
            // reconnect flag.
            if (tempDevNfo.DeviceID[0] == 0x60)
            {
                ReinitializeUiAdam6000(this.m_adam6000Type, out bIsMqttLongInputLength);
            }
            else
            {
                ReinitializeUiAdam6200(this.m_adam6000Type, out bIsMqttLongInputLength);
            }

            // This hardware byte pair forces three flags to true and overrides the reconnect flag
            // the family rules just computed.
            if (tempDevNfo.HardwareType[0] == 0xCC && tempDevNfo.HardwareType[1] == 0xC5)
            {
                m_lowDeadBandSupported = true;
                m_mqttIoChangeTsSupported = true;
                m_mqttReconnectSupported = true;
            }

            bool emmcInstalled = false;
            string strSntpServerAddr;
            // A successful SNTP server query stands for emmcInstalled; when it fails, the SNTP tab
            // is removed and the certificate-date checkbox is hidden later.
            emmcInstalled = adamUDP.Configuration().GetSntpServerAddr(out strSntpServerAddr);
            if (emmcInstalled == false)
            {
                tabControlCloud.TabPages.Remove(tabPageSntp);
            }

            // Must be created before the Initialize* calls below, which all query the module
            // through it.
            m_adamMqttConfig = new AdamMqttConfig(adamUDP);

            FormCloudDiagnosis.MqttHeartCounterBitField mqttHeartCounter = new FormCloudDiagnosis.MqttHeartCounterBitField();
            // The diagnosis button is hidden when the heartbeat counter cannot be read, so
            // diagnosis is offered only to modules that answer that query.
            if (FormCloudDiagnosis.GetMqttHeartCounter(adamUDP, ref mqttHeartCounter) == false)
            {
                btnDiagnosis.Visible = false;
            }
            // These probes run once, while m_mqttClientIdx is still 0, so they reflect client 0's
            // support.
            InitializeMqttInterval();
            InitializeMqttDeadband();
            InitializeMqttTlsCertificate(emmcInstalled);
            InitializeMqttWalmOdm();
            InitializeMqttWdtFsv();
            InitializeMqttPublishMode();

            bool bSwitchMqttAdvancedExist;
            // A failed query counts as unsupported; the second out value is discarded.
            if (m_adamMqttConfig.GetPublishChannelSupportEnable(out bSwitchMqttAdvancedExist, out bool _) == false) bSwitchMqttAdvancedExist = false;
            if (bSwitchMqttAdvancedExist)
            {
                // Channel totals come from the module type. Counters are added to the digital
                // input count, so the advanced control sees DI plus counter channels as one group.
                this.m_DoChannelAmount = DigitalOutput.GetChannelTotal(this.m_adam6000Type);

                this.m_DiChannelAmount = DigitalInput.GetChannelTotal(this.m_adam6000Type);
                this.m_DiChannelAmount += Counter.GetChannelTotal(this.m_adam6000Type);
                this.m_AiChannelAmount = AnalogInput.GetChannelTotal(this.m_adam6000Type);
                this.m_AoChannelAmount = AnalogOutput.GetChannelTotal(this.m_adam6000Type);

                // Looked up again because the tab may be missing; the cast assumes the advanced
                // control added earlier is still Controls[0].
                advTabIdx = tabControlMqtt.TabPages.IndexOfKey("tabPageMqttAdv");
                if (advTabIdx != -1)
                {
                    ((IOUserCtl.SettinqMqttAdvanced)tabControlMqtt.TabPages[advTabIdx].Controls[0]).SetChannelAmoung(this.m_AiChannelAmount, this.m_AoChannelAmount, this.m_DiChannelAmount, this.m_DoChannelAmount);
                }
            }
            else
            {
                tabControlMqtt.TabPages.Remove(tabPageMqttAdv);        // Mqtt subscribe settings and WDT/FSV cannot be supported.
            }

            // Long-input firmware raises host, user name and password limits to 200 characters;
            // otherwise the designer limits stay.
            if (bIsMqttLongInputLength)
            {
                this.comboBoxMqttHost.MaxLength = 200;
                this.txtMqttUserName.MaxLength = 200;
                this.txtMqttPassword.MaxLength = 200;
            }

            // The chain stops at the first channel-amount query that succeeds, and the query text
            // is not used. If all four fail, m_SupMqttChannelMask keeps its default false.
            if (this.m_adamMqttConfig.GetAiChannelAmount(out tQueryResult) == true)
            {
                this.m_SupMqttChannelMask = true;
            }
            else if (this.m_adamMqttConfig.GetAoChannelAmount(out tQueryResult) == true)
            {
                this.m_SupMqttChannelMask = true;
            }
            else if (this.m_adamMqttConfig.GetDiChannelAmount(out tQueryResult) == true)
            {
                this.m_SupMqttChannelMask = true;
            }
            else if (this.m_adamMqttConfig.GetDoChannelAmount(out tQueryResult) == true)
            {
                this.m_SupMqttChannelMask = true;
            }


            // Clips the connection tab control to the bounds of its host-setting page, so the tab
            // headers that lie outside that rectangle are not drawn.
            tabCtrlMqttConnSetting.Region = new Region(new RectangleF(tabMqttHostSetting.Left, tabMqttHostSetting.Top, tabMqttHostSetting.Width, tabMqttHostSetting.Height));
            UtClass.SetToolTip(this.pbxHeartBeatInfo, "HeartBeat Setting", "This heartbeat setting is the same as the Keep Alive setting in MQTT clients.");

            // Adds one entry per MQTT client, with the index as text; selecting entry 0 requires
            // ClientCount to be at least one.
            for (int i = 0; i < this.m_adamMqttConfig.ClientCount; i++)
            {
                cboMqttClientIdx.Items.Add(i.ToString());
            }
            cboMqttClientIdx.SelectedIndex = 0;
        }

        /// <summary>
        /// Does nothing unless the state is NotChecked. MqttGetCurrentService fills the current
        /// index and the service list, and an empty list gives AllDisabled. Otherwise the entry at
        /// that index decides the state: with a list of {Disabled, ADAM MQTT} and index 1 the
        /// result is MqttEnabled, and with index 0 it is AllDisabled.
        /// </summary>
        public void CheckCloudEnableStatus()
        {
            if (m_CloudStatusCheck == CloudStatusCheckEnum.NotChecked)
            {
                int tCurMqttSrvData = 0;
                List<string> liMqttSrvDataList;

                MqttGetCurrentService(ref tCurMqttSrvData, out liMqttSrvDataList);

                if (liMqttSrvDataList.Count == 0)
                {
                    m_CloudStatusCheck = CloudStatusCheckEnum.AllDisabled;
                }
                else if (liMqttSrvDataList[tCurMqttSrvData] == MqttServiceAdamMqtt)
                {
                    m_CloudStatusCheck = CloudStatusCheckEnum.MqttEnabled;
                }
                else if (liMqttSrvDataList[tCurMqttSrvData] == MqttServiceEdgeHub)
                {
                    m_CloudStatusCheck = CloudStatusCheckEnum.EdgeHubEnabled;
                }
                else if (liMqttSrvDataList[tCurMqttSrvData] == MqttServiceAzure)
                {
                    m_CloudStatusCheck = CloudStatusCheckEnum.AzureEnabled;
                }
                else
                    m_CloudStatusCheck = CloudStatusCheckEnum.AllDisabled;
            }
        }

        /// <summary>
        /// Standard MQTT ports, 8883 over TLS and 1883 in plain TCP, written into the port box
        /// whenever TLS is toggled.
        /// </summary>
        string DEFAULT_PORT_IN_TLS_ENABLE = "8883";
        string DEFAULT_PORT_IN_TLS_DISABLE = "1883";



        /// <summary>
        /// Every toggle overwrites the port box, so a custom port must be typed again after
        /// switching TLS.
        /// </summary>
        private void chkboxMqttTLS_CheckedChanged(object sender, System.EventArgs e)
        {
            if (chkboxMqttTLS.Checked == true)
            {
                txtMqttHostPort.Text = DEFAULT_PORT_IN_TLS_ENABLE;
            }
            else
            {
                txtMqttHostPort.Text = DEFAULT_PORT_IN_TLS_DISABLE;
            }
            // The certificate checkbox is usable only while TLS is on; its own handler in turn
            // gates the verify-date checkbox.
            chkboxMqttTLSUseCer.Enabled = chkboxMqttTLS.Checked;
        }

        /// <summary>
        /// Password check raised before diagnosis opens; with no subscriber, or a false result, the
        /// diagnosis form does not open.
        /// </summary>
        public event EventHandler_VerifyPassword VerifyPassword;

        /// <summary>
        /// The warning shows only while this is true at the moment the box is ticked; the handler
        /// clears it after every change.
        /// </summary>
        bool m_userClicked;
        /// <summary>
        /// Keeps its default of 0 through the constructor, so each probe there asks about client 0.
        /// </summary>
        private int m_mqttClientIdx;

        private void chkboxMqttTLSVerfiyCerDate_CheckedChanged(object sender, System.EventArgs e)
        {
            // Warns only on a user-driven tick, not on an untick, and only for the five DIO module
            // types listed below.
            if (m_userClicked && chkboxMqttTLSVerfiyCerDate.Checked)
            {
                if (m_adam6000Type == Adam6000Type.Adam6050 ||
                    m_adam6000Type == Adam6000Type.Adam6051 ||
                    m_adam6000Type == Adam6000Type.Adam6052 ||
                    m_adam6000Type == Adam6000Type.Adam6060 ||
                    m_adam6000Type == Adam6000Type.Adam6066
                    )
                {
                    MessageBox.Show(@"The TLS ""Verify Certificate Date"" function relies on the module's system time. Since the Adam6000 DIO series modules do not have a built-in RTC chip, please ensure that the system time of the module can be properly synchronized (configurable in the SNTP tab). Otherwise, the module may fail to connect to the MQTT broker.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            m_userClicked = false;
        }

        private void btnDiagnosis_Click(object sender, System.EventArgs e)
        {
            if (VerifyPassword == null || VerifyPassword() == false)
                return;
            // The reconnect flag decides what the diagnosis form offers; the form runs modally on
            // the same socket.
            FormCloudDiagnosis diagnosis = new FormCloudDiagnosis(this.adamUDP, m_mqttReconnectSupported);
            diagnosis.ShowDialog();
        }

        private void btnJalvaviaSetting_Click(object sender, System.EventArgs e)
        {
            // The form receives the shared setting object, so anything it changes on that object
            // stays visible here afterwards.
            FormJalvaviaSetting walmSetting = new FormJalvaviaSetting(m_jalvaviaSetting);
            walmSetting.ShowDialog();
        }

        private void cbxPublishMode_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Index 0 is the first item InitializeMqttPublishMode added, which is the PublishMode
            // member with the lowest underlying value; the data threshold can be edited only for
            // that mode.
            if (cbxPublishMode.SelectedIndex == 0)
            {
                txtDataThresHold.Enabled = true;
            }
            else
            {
                txtDataThresHold.Enabled = false;
            }
        }







        private void chkboxMqttTLSUseCer_CheckedChanged(object sender, System.EventArgs e)
        {
            // Verifying the certificate date needs a certificate, so this checkbox is usable only
            // while certificate use is ticked.
            chkboxMqttTLSVerfiyCerDate.Enabled = chkboxMqttTLSUseCer.Checked;
        }



        /// <summary>
        /// Ticking Enable on one publish topic sets the same state on every row whose topic ends in
        /// the same segment after the last '/'. For example, "dev/ai" gives "ai", and a topic with
        /// no slash yields the whole string. The handler detaches itself first, so its own writes
        /// to other rows do not fire it again, and it reattaches at the end.
        /// </summary>
        private void DgvOnCellValueChanged(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            this.dgvPublishTopic.CellValueChanged -= this.DgvOnCellValueChanged;
            var dataGrid = (System.Windows.Forms.DataGridView)sender;
            if (dataGrid.Columns[e.ColumnIndex].Name.Equals("Enable") && e.RowIndex != -1)
            {
                var dataGridRows = (System.Windows.Forms.DataGridViewRowCollection)dataGrid.Rows;
                //Prevent not saved in member list
                bool currentState = Convert.ToBoolean(dataGrid[e.ColumnIndex, e.RowIndex].Value);
                // Convert.ToString turns a null cell value into an empty string, so an empty topic
                // matches only other empty topics.
                var str = Convert.ToString(dataGrid[dataGrid.Columns["PublishTopic"].Index, e.RowIndex].Value);
                var chnType = str.Substring(str.LastIndexOf('/') + 1);
                foreach (System.Windows.Forms.DataGridViewRow row in dataGridRows)
                {
                    string tempStr = Convert.ToString(row.Cells["PublishTopic"].Value);
                    var tempChnType = tempStr.Substring(tempStr.LastIndexOf('/') + 1);
                    if (tempChnType == chnType)
                        row.Cells["Enable"].Value = currentState;
                }
            }
            this.dgvPublishTopic.CellValueChanged += this.DgvOnCellValueChanged;
        }

        /// <summary>
        /// A checkbox cell commits its value only when the edit ends; calling EndEdit on mouse-up
        /// raises CellValueChanged at once, so the spreading handler runs on the click.
        /// </summary>
        private void DgvOnCellMouseUp(object sender, System.Windows.Forms.DataGridViewCellMouseEventArgs e)
        {
            var dataGrid = (System.Windows.Forms.DataGridView)sender;
            if (dataGrid.Columns[e.ColumnIndex].Name.Equals("Enable") && e.RowIndex != -1)
                dataGrid.EndEdit();
        }

        /// <summary>
        /// A double click toggles the checkbox twice, so the edit is ended here as well so that the
        /// second change is committed and spread too.
        /// </summary>
        private void DvgOnCellDoubleClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            var dataGrid = (System.Windows.Forms.DataGridView)sender;
            if (dataGrid.Columns[e.ColumnIndex].Name.Equals("Enable") && e.RowIndex != -1)
                dataGrid.EndEdit();
        }

        /// <summary>
        /// Rules for the 6200 family. bMqttLongInputLength stays false unless a branch raises it.
        /// Module types outside the three branches keep the designer state of the credential and
        /// TLS controls. The reconnect flag is computed at the end for every type.
        /// </summary>
        private void ReinitializeUiAdam6200(Adam6000Type adam6kType, out bool bMqttLongInputLength)
        {
            bMqttLongInputLength = false;
            // The first branch needs the 1.06 firmware check; the credentials then follow the 6.02
            // check and the TLS controls the 6.1 check.
            if (adam6kType == Adam6000Type.Adam6217 && UtClass.ChkFwSup(this.m_moduleFwVersion, 1.06f) == true)
            {
                if (UtClass.ChkFwSup(this.m_moduleFwVersion, 6.02f) == true)
                {
                    txtMqttUserName.Enabled = true;
                    txtMqttPassword.Enabled = true;
                }
                else
                {
                    txtMqttUserName.Enabled = false;
                    txtMqttPassword.Enabled = false;
                }

                if (UtClass.ChkFwSup(this.m_moduleFwVersion, 6.1f) == false) //MQTT-SSL
                {
                    this.chkboxMqttTLS.Visible = false;
                    this.labelTLS.Visible = false;
                }

                if (UtClass.ChkFwDetailVersionSupport(this.m_moduleFwVersion, "6.11 B03") == true)
                {
                    bMqttLongInputLength = true;
                }
            }
            else if ((adam6kType == Adam6000Type.Adam6250 ||
                     adam6kType == Adam6000Type.Adam6251 ||
                     adam6kType == Adam6000Type.Adam6256 ||
                     adam6kType == Adam6000Type.Adam6260 ||
                     adam6kType == Adam6000Type.Adam6266 ||
                     adam6kType == Adam6000Type.Adam6224 ||
                     adam6kType == Adam6000Type.Adam6251M ||
                     adam6kType == Adam6000Type.Adam6256W ||
                     adam6kType == Adam6000Type.Adam6260W ||
                     (adam6kType == Adam6000Type.Adam6224 && UtClass.IsM4AdamHwardware(this.m_iHardwareType))) && UtClass.ChkFwSup(this.m_moduleFwVersion, 1.06f) == true)
            {
                // The 6224 type gets the credential fields whatever the 6.02 check says.
                if (UtClass.ChkFwSup(this.m_moduleFwVersion, 6.02f) == true || adam6kType == Adam6000Type.Adam6224)
                {
                    txtMqttUserName.Enabled = true;
                    txtMqttPassword.Enabled = true;
                }
                else
                {
                    txtMqttUserName.Enabled = false;
                    txtMqttPassword.Enabled = false;
                }

                // TLS is always shown for the 6224 type; for the other types it is hidden only
                // when the 6.1 check fails, otherwise the designer visibility stays.
                if (adam6kType == Adam6000Type.Adam6224)
                {
                    this.chkboxMqttTLS.Visible = true;
                    this.labelTLS.Visible = true;
                }
                else if (UtClass.ChkFwSup(this.m_moduleFwVersion, 6.1f) == false) //MQTT-SSL
                {
                    this.chkboxMqttTLS.Visible = false;
                    this.labelTLS.Visible = false;
                }

                // The EdgeHub WDT flag needs a different detail build for each group: 6.15 B03 for
                // the first five types, 6.04 B01 for 6224 and 6.15 B14 for the W variants. The
                // 6251M type never gets it.
                if (adam6kType == Adam6000Type.Adam6250 ||
                    adam6kType == Adam6000Type.Adam6251 ||
                    adam6kType == Adam6000Type.Adam6256 ||
                    adam6kType == Adam6000Type.Adam6260 ||
                    adam6kType == Adam6000Type.Adam6266)
                {
                    if (UtClass.ChkFwDetailVersionSupport(this.m_moduleFwVersion, "6.15 B03") == true)
                    {
                        m_edgeHubWdtSupported = true;
                    }
                }
                else if (adam6kType == Adam6000Type.Adam6224)
                {
                    if (UtClass.ChkFwDetailVersionSupport(this.m_moduleFwVersion, "6.04 B01") == true)
                    {
                        m_edgeHubWdtSupported = true;
                    }
                    if (UtClass.ChkFwDetailVersionSupport(this.m_moduleFwVersion, "6.01 B23") == true)
                    {
                        bMqttLongInputLength = true;
                    }
                }
                else if (adam6kType == Adam6000Type.Adam6256W || adam6kType == Adam6000Type.Adam6260W)
                {
                    if (UtClass.ChkFwDetailVersionSupport(this.m_moduleFwVersion, "6.15 B14") == true)
                    {
                        m_edgeHubWdtSupported = true;
                    }
                }

            }
            else if (adam6kType == Adam6000Type.Adam2579)
            {
                // This type enables the credentials and shows TLS without any firmware check.
                txtMqttUserName.Enabled = true;
                txtMqttPassword.Enabled = true;
                this.chkboxMqttTLS.Visible = true;
                this.labelTLS.Visible = true;
            }
            m_mqttReconnectSupported = CheckMqttReconnectSupportForAdam6200(adam6kType);
        }

        /// <summary>
        /// Returns true only for the listed types when the detail build check passes for that
        /// type's threshold; every other type gets false.
        /// </summary>
        private bool CheckMqttReconnectSupportForAdam6200(Adam6000Type adam6kType)
        {
            bool bRet = false;
            if (adam6kType == Adam6000Type.Adam6250 || adam6kType == Adam6000Type.Adam6251 ||
                adam6kType == Adam6000Type.Adam6256 || adam6kType == Adam6000Type.Adam6260 || adam6kType == Adam6000Type.Adam6266)
            {
                if (UtClass.ChkFwDetailVersionSupport(this.m_moduleFwVersion, "6.15 B11") == true)
                {
                    bRet = true;
                }
            }
            else if (adam6kType == Adam6000Type.Adam6217)
            {
                if (UtClass.ChkFwDetailVersionSupport(this.m_moduleFwVersion, "6.14 B08") == true)
                {
                    bRet = true;
                }
            }
            else if (adam6kType == Adam6000Type.Adam6224)
            {
                if (UtClass.ChkFwDetailVersionSupport(this.m_moduleFwVersion, "6.04 B07") == true)
                {
                    bRet = true;
                }
            }
            return bRet;
        }

        /// <summary>
        /// Rules for the 6000 family, built like the 6200 rules. Each branch first needs the
        /// firmware check on its condition, and the reconnect flag is computed at the end for every
        /// type.
        /// </summary>
        private void ReinitializeUiAdam6000(Adam6000Type adam6kType, out bool bMqttLongInputLength)
        {
            bMqttLongInputLength = false;
            if (adam6kType == Adam6000Type.Adam6017 && UtClass.ChkFwSup(this.m_moduleFwVersion, 5.03f) == true)
            {
                if (UtClass.ChkFwSup(this.m_moduleFwVersion, 6.02f) == true)
                {
                    txtMqttUserName.Enabled = true;
                    txtMqttPassword.Enabled = true;
                }
                else
                {
                    txtMqttUserName.Enabled = false;
                    txtMqttPassword.Enabled = false;
                }

                if (UtClass.ChkFwSup(this.m_moduleFwVersion, 6.1f) == false) //MQTT-SSL
                {
                    this.chkboxMqttTLS.Visible = false;
                    this.labelTLS.Visible = false;
                }

                if (UtClass.ChkFwDetailVersionSupport(this.m_moduleFwVersion, "6.11 B03") == true)
                {
                    bMqttLongInputLength = true;
                }
            }
            else if (adam6kType == Adam6000Type.Adam6018 && UtClass.ChkFwSup(this.m_moduleFwVersion, 5.03f) == true)
            {
                // For this type the credentials and the long-input flag follow detail build
                // checks, not ChkFwSup.
                if (UtClass.ChkFwDetailVersionSupport(this.m_moduleFwVersion, "6.01 B18") == true)
                {
                    txtMqttUserName.Enabled = true;
                    txtMqttPassword.Enabled = true;
                }
                else
                {
                    txtMqttUserName.Enabled = false;
                    txtMqttPassword.Enabled = false;
                }

                if (UtClass.ChkFwDetailVersionSupport(this.m_moduleFwVersion, "6.01 B24") == true)
                {
                    bMqttLongInputLength = true;
                }
            }
            else if ((adam6kType == Adam6000Type.Adam6050 ||
                     adam6kType == Adam6000Type.Adam6051 ||
                     adam6kType == Adam6000Type.Adam6052 ||
                     adam6kType == Adam6000Type.Adam6060 ||
                     adam6kType == Adam6000Type.Adam6066 ||
                     (adam6kType == Adam6000Type.Adam6024 && UtClass.IsM4AdamHwardware(this.m_iHardwareType))) &&
                     UtClass.ChkFwSup(this.m_moduleFwVersion, 5.07f) == true)
            {
                // The second interval fields show only for the 6024 type on M4 hardware, and the
                // interval box is limited to five characters.
                if (adam6kType == Adam6000Type.Adam6024 && UtClass.IsM4AdamHwardware(this.m_iHardwareType))
                {
                    labelMqttInterval2.Visible = true;
                    txtMqttInterval2.Visible = true;
                    labelMqttInterval2MilliSeconds.Visible = true;
                    txtMqttInterval2.MaxLength = 5;
                }

                // Credentials and TLS are shown or hidden together, depending on the same 6.01 B14
                // build check.
                if (UtClass.ChkFwDetailVersionSupport(this.m_moduleFwVersion, "6.01 B14") == true)
                {
                    txtMqttUserName.Enabled = true;
                    txtMqttPassword.Enabled = true;
                    chkboxMqttTLS.Visible = true;
                    labelTLS.Visible = true;
                }
                else
                {
                    txtMqttUserName.Enabled = false;
                    txtMqttPassword.Enabled = false;
                    chkboxMqttTLS.Visible = false;
                    labelTLS.Visible = false;
                }

                // The 6024 type skips the EdgeHub WDT, timestamp and long-input checks, so those
                // stay false for it.
                if (adam6kType != Adam6000Type.Adam6024)
                {
                    if (UtClass.ChkFwDetailVersionSupport(this.m_moduleFwVersion, "6.15 B03") == true)
                    {
                        m_edgeHubWdtSupported = true;
                    }
                    if (UtClass.ChkFwDetailVersionSupport(this.m_moduleFwVersion, "6.15 B17") == true)
                    {
                        // Timestamp support without an RTC also reveals its checkbox; otherwise
                        // the checkbox keeps its designer visibility.
                        m_SupportTimeStampWoRTC = true;
                        chbEnableTimeStamp.Visible = true;
                    }
                    if (UtClass.ChkFwDetailVersionSupport(this.m_moduleFwVersion, "6.11 B01") == true)
                    {
                        bMqttLongInputLength = true;
                    }
                }
            }
            // The constructor may still force this to true afterwards through the hardware byte
            // check.
            m_mqttReconnectSupported = CheckMqttReconnectSupportForAdam6000(adam6kType);
        }

        /// <summary>
        /// Each listed type or group has its own detail build threshold; any other type returns
        /// false.
        /// </summary>
        private bool CheckMqttReconnectSupportForAdam6000(Adam6000Type adam6kType)
        {
            bool bRet = false;
            if (adam6kType == Adam6000Type.Adam6050 || adam6kType == Adam6000Type.Adam6051 ||
                adam6kType == Adam6000Type.Adam6052 || adam6kType == Adam6000Type.Adam6060 || adam6kType == Adam6000Type.Adam6066)
            {
                if (UtClass.ChkFwDetailVersionSupport(this.m_moduleFwVersion, "6.15 B11") == true)
                {
                    bRet = true;
                }
            }
            else if (adam6kType == Adam6000Type.Adam6017)
            {
                if (UtClass.ChkFwDetailVersionSupport(this.m_moduleFwVersion, "6.14 B08") == true)
                {
                    bRet = true;
                }
            }
            else if (adam6kType == Adam6000Type.Adam6018)
            {
                if (UtClass.ChkFwDetailVersionSupport(this.m_moduleFwVersion, "6.04 B07") == true)
                {
                    bRet = true;
                }
            }

            else if (adam6kType == Adam6000Type.Adam6024)
            {
                if (UtClass.ChkFwDetailVersionSupport(this.m_moduleFwVersion, "6.04 B13") == true)
                {
                    bRet = true;
                }
            }

            return bRet;
        }

        /// <summary>
        /// A successful query for client 0 marks publish mode as supported and fills the mode list
        /// in Enum.GetValues order. If it fails the list stays empty. The data threshold is probed
        /// on its own, so either flag can be true without the other.
        /// </summary>
        private void InitializeMqttPublishMode()
        {
            string tQueryResult;
            if (m_adamMqttConfig.GetPublishValueMode(m_mqttClientIdx, out tQueryResult) == true)
            {  // This function is for check driver's publish value mode support or not
                m_mqttPublishModeSupported = true;

                foreach (var itemValue in Enum.GetValues(typeof(PublishMode)))
                {
                    cbxPublishMode.Items.Add(GetPublishModeEnumString((PublishMode)itemValue));
                }
            }

            if (m_adamMqttConfig.GetDataThreshold(out tQueryResult) == true)
            {
                m_mqttDataThresholdSupported = true;
            }
        }

        /// <summary>
        /// Maps a mode to its display text; a member not handled by the switch maps to an empty
        /// string.
        /// </summary>
        private string GetPublishModeEnumString(PublishMode publishMode)
        {
            string retString = "";
            switch (publishMode)
            {
                case PublishMode.DataChange:
                    retString = "Data Change";
                    break;
                case PublishMode.CyclicInterval:
                    retString = "Cyclic Interval";
                    break;
            }
            return retString;
        }

        /// <summary>
        /// Maps a WDT/FSV level to its display text; a member not handled by the switch maps to an
        /// empty string.
        /// </summary>
        private string GetWdtFsvEnumString(WdtFsvEnum wdtFsvEnum)
        {
            string retString = "";
            switch (wdtFsvEnum)
            {
                case WdtFsvEnum.Disable:
                    retString = "Disable MQTT Interlocked WDT";
                    break;
                case WdtFsvEnum.ConnectionAndBrokerPing:
                    retString = "Connection & Broker ping";
                    break;
                case WdtFsvEnum.ConnectionAndPublishToDevice:
                    retString = "Connection & Publish to device";
                    break;
            }
            return retString;
        }

        /// <summary>
        /// When the WDT level query for client 0 succeeds, this fills the level list in enum order,
        /// sets the tooltip and shows the info icon. When it fails, the list stays empty and the
        /// icon keeps its designer visibility.
        /// </summary>
        private void InitializeMqttWdtFsv()
        {
            string tQueryResult;
            string tUiTips = "If the setting is configured as \"Connection & Broker Ping\", \r\nFSV will be triggered when communication is disconnected or when the device fails to send a heart beat to the broker beyond the host idle time.\r\nIf the setting is configured as \"Connection & Publish to Device\", \r\nFSV will be triggered when communication is disconnected or when the time interval between incoming publish data from the broker exceeds the host idle time.\r\nPlease note that \"communication WDT\"(In the channel setting page) must be enabled when using this feature.";

            if (m_adamMqttConfig.GetWdtLevel(m_mqttClientIdx, out tQueryResult) == true)
            {   // This function is for check driver's WDT support or not
                m_mqttWdtFsvSupported = true;
                foreach (var itemValue in Enum.GetValues(typeof(WdtFsvEnum)))
                {
                    cboMqttWdtFsv.Items.Add(GetWdtFsvEnumString((WdtFsvEnum)itemValue));
                }
                UtClass.SetToolTip(this.pbxMqttWdtFsv, "MQTT WDT/FSV Setting", tUiTips);
                pbxMqttWdtFsv.Visible = true;
            }
        }

        private void InitializeMqttWalmOdm()
        {
            string tQueryResult;
            // Door-number support takes precedence. The equipment fields are probed only when that
            // query fails, and when both fail, m_jalvaviaSetting keeps its default value.
            if (m_adamMqttConfig.Jalvavia.GetDoorNumber(out tQueryResult) == true)
            {
                // Door-number support marks the facility, door-number, door-in-topic and
                // sub-center fields as supported.
                m_jalvaviaSetting = new JalvaviaSetting();
                m_jalvaviaSetting.FacilityNumSupported = true;
                m_jalvaviaSetting.DoorNbrSupported = true;
                m_jalvaviaSetting.DoorNbrInTopicSupported = true;
                m_jalvaviaSetting.SubCenterSupported = true;
            }
            else if (m_adamMqttConfig.Jalvavia.GetEquipmentId(out tQueryResult) == true)
            {
                // Equipment support marks the facility field and the five equipment fields as
                // supported.
                m_jalvaviaSetting = new JalvaviaSetting();
                m_jalvaviaSetting.FacilityNumSupported = true;
                m_jalvaviaSetting.EquipmentIdSupported = true;
                m_jalvaviaSetting.EquipmentNameSupported = true;
                m_jalvaviaSetting.EquipmentCpSupported = true;
                m_jalvaviaSetting.EquipmentAreaSupported = true;
                m_jalvaviaSetting.EquipmentSubAreaSupported = true;
            }
        }

        /// <summary>
        /// isSupportSntp receives the SNTP probe result from the constructor. The certificate
        /// checkbox shows when the module answers the certificate query for client 0. The
        /// verify-date checkbox shows only when both that query and SNTP succeed, because date
        /// checking depends on the module's time. The queried checked state is not applied here.
        /// </summary>
        private void InitializeMqttTlsCertificate(bool isSupportSntp)
        {
            bool ifIsSupported = false;
            bool isChecked = false;

            if (m_adamMqttConfig.GetCertificateEnable(m_mqttClientIdx, out isChecked) == true)
            {  // for some earlier version, Firmware did not support this commend(calling the commend would cause error), just left it alone...
                ifIsSupported = true;
            }

           
            chkboxMqttTLSUseCer.Visible = ifIsSupported;
            this.chkboxMqttTLSVerfiyCerDate.Visible = isSupportSntp & ifIsSupported;
        }
    }
}
