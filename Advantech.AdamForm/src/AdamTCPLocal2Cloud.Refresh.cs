/*
 * Loads settings from an ADAM module into the cloud and time pages of this control. Changing the
 * cloud tab clears status bar item 2, and RefreshCloudSetting then routes to the MQTT or SNTP
 * refresh. The MQTT path is routed again by the selected publish/subscribe service: it first
 * decides which fields are visible, then calls Refresh helpers that read the device only for the
 * fields that are visible. Most helpers ask m_adamMqttConfig or the UDP configuration for one
 * value, convert its hex or decimal text and write it to a control. On failure they append a short
 * tag to status item 2 and carry on. The Initialize methods set deadband and interval visibility,
 * so they must run before the matching Refresh methods, which test that visibility.
 */
using Advantech.Adam;
using Advantech.Common;
using Advantech.Graph;
using Advantech.IOUserCtl;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO.Ports;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Web;
using System.Web.Caching;
using System.Windows.Forms;

namespace Advantech.AdamForm
{
    public partial class AdamTCPLocal2Cloud : UserControl
    {
        #region Adam module to cloud GUI



        private void InitializeMqttDeadband()
        {
            // Used only as a throwaway out target; just the success of the call matters here.
            string szValue;
            bool supported = false;
            // Tries the long deadband query first and falls back to the short one; either success
            // counts as support, and the value read is discarded.
            if (m_adamMqttConfig.GetPublishDeadband(m_mqttClientIdx, out szValue))
            {
                supported = true;
            }
            else if (m_adamMqttConfig.GetPublishDeadbandShort(m_mqttClientIdx, out szValue))
            {
                supported = true;
            }
            // RefreshMqttDeadBand reads the device only while labelMqttDeadBand is visible, so
            // this visibility must be set before that refresh runs.
            txtMqttDeadBand.Visible = supported;
            labelMqttDeadBand.Visible = supported;
            labelMqttDeadBandMilliSeconds.Visible = supported;
        }

        private void InitializeMqttInterval()
        {
            // Receives the answer of GetPublishIntervalSupportDisable below; only whether that
            // call succeeds is used.
            string szValue;            
            bool supported = false;
            uint interval = 0;
            // Publish interval is preferred, and scan time is the fallback; the value itself is
            // ignored because only support decides visibility.
            if (m_adamMqttConfig.GetPublishInterval(m_mqttClientIdx, out interval))
            {
                supported = true;
            }
            else if (m_adamMqttConfig.GetScanTime(m_mqttClientIdx, out interval))
            {
                supported = true;
            }
            // RefreshMqttInterval checks labelMqttInterval2.Visible, so this assignment gates
            // whether the interval is ever read.
            txtMqttInterval2.Visible = supported;
            labelMqttInterval2.Visible = supported;
            labelMqttInterval2MilliSeconds.Visible = supported;

            // Hidden by default, so it stays hidden if the interval fields are unsupported or the
            // device cannot report disable support.
            pbxPublishIntervalInfo.Visible = false;
            if (supported && m_adamMqttConfig.GetPublishIntervalSupportDisable(out szValue))
            {
                UtClass.SetToolTip(pbxPublishIntervalInfo, "Publish Interval Setting", "The publish interval must be equal or greater than the deadband, or set to 0 to disable it.");
                pbxPublishIntervalInfo.Visible = true;
            }
            
        }

        private void tabControlCloud_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clears the accumulated failure tags so that the refresh below starts a fresh list in
            // status item 2.
            m_statusBarMain.Items[2].Text = string.Empty;

            RefreshCloudSetting();
        }

        /// <summary>
        /// Public entry point that refreshes only the currently selected cloud page.
        /// </summary>
        public void RefreshCloudSetting()
        {
            //Message
            if (tabControlCloud.SelectedTab.Text == "IOT")
            {
                RefreshMqtt();
                return;
            }

            //SNTP
            if (tabControlCloud.SelectedTab.Text == "SNTP")
            {
                RefreshSntp();
                return;
            }
        }

        private void RefreshSntp()
        {
            // The outer try catches anything the individual reads throw and reports it once in a
            // message box; failed reads that return false are instead tagged in the status bar.
            try
            {
                int interval;
                string szSntpServerAddr;
                int refIn;

                //IP
                if (adamUDP.Configuration().GetSntpServerAddr(out szSntpServerAddr))
                {
                    txtSntpServerAddr.Text = szSntpServerAddr;
                }
                else
                {
                    txtSntpServerAddr.Text = "";
                    m_statusBarMain.Items[2].Text += "GetSntpServerAddr() failed;";
                }


                //interval
                if (adamUDP.Configuration().GetSntpPollInterval(out interval))
                {
                    // The device value is in seconds, and UpdatePollInterval splits it into day,
                    // hour and minute spinners.
                    UpdatePollInterval(interval);
                }
                else
                {
                    // On failure the spinners are zeroed through the same path, so stale values
                    // from an earlier module do not remain.
                    UpdatePollInterval(0);
                    m_statusBarMain.Items[2].Text += "GetSntpPollInterval() failed;";
                }

                //Time next update
                string szTime;
                // Both the device time and the seconds until the next sync must be read; if either
                // fails, the next-update time cannot be computed and "???" is shown.
                if (adamUDP.Configuration().GetSntpTime(out szTime) && adamUDP.Configuration().GetSntpNextUpdate(out refIn))
                {
                    try
                    {
                        // Parses the device time string with the current culture's rules and then
                        // adds the remaining seconds, so the displayed next-sync time is device
                        // time plus refIn.
                        DateTime curDT = DateTime.Parse(szTime);
                        DateTime nextUpdateTime = curDT.AddSeconds(refIn);
                        txtSntpNextTime.Text = nextUpdateTime.ToString();

                    }
                    catch (Exception)
                    {
                        m_statusBarMain.Items[2].Text += "DateTimeParse() failed;";
                        txtSntpNextTime.Text = "???";
                    }
                }
                else
                {
                    m_statusBarMain.Items[2].Text += "GetSntpTime() failed;";
                    txtSntpNextTime.Text = "???";
                }
            }
            catch (Exception)
            {
                System.Windows.Forms.MessageBox.Show("Get SNTP setting failed!", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error,
                    MessageBoxDefaultButton.Button1);
            }

        }

        /// <summary>
        /// Splits a poll interval given in seconds into the day, hour and minute spinners; zero
        /// clears all three.
        /// </summary>
        private void UpdatePollInterval(int i_iInterval)
        {
            if (i_iInterval == 0)
            {
                numUdDay.Value = 0;
                numUdHour.Value = 0;
                numUdMin.Value = 0;
                return;
            }

            // Despite its name, minute holds seconds until the final division.
            int minute = i_iInterval;
            int days = minute / (86400);    //day
            // The day spinner is capped at 30, but the remainder below is still computed from the
            // full day count.
            if (days > 30)
            {
                numUdDay.Value = 30;
            }
            else
            {
                numUdDay.Value = days;
            }
            minute = minute - days * 86400;
            int hours = minute / 3600;      //hour
            numUdHour.Value = hours;
            minute = minute - hours * 3600;
            // Adding 59 before dividing rounds any leftover seconds up to a whole minute; for
            // example 90061 s gives 1 day, remainder 3661, 1 hour, remainder 61, and (61+59)/60 =
            // 2 minutes.
            int mins = (minute + 59) / 60;    //min
            numUdMin.Value = mins;

        }

        private void btnSetTime_Click(object sender, EventArgs e)
        {

            DialogResult result = MessageBox.Show("Are you sure to set current local time into ADAM?",
                "Set time", MessageBoxButtons.OKCancel,
                MessageBoxIcon.Question);
            if (result == DialogResult.OK)
            {
                string szResult;
                // Takes the PC's local time and sends it converted to UTC.
                DateTime dt = DateTime.Now;
                // The "s" sortable format gives yyyy-MM-ddTHH:mm:ss, and the appended Z marks it
                // as UTC.
                szResult = string.Format("{0}Z", dt.ToUniversalTime().ToString("s"));
                if (adamUDP.Configuration().SetSntpTime(szResult))
                {
                    MessageBox.Show("Set ADAM time to " + dt.ToString() + "!",
                    "Set time into ADAM",
                    MessageBoxButtons.OK, MessageBoxIcon.Information,
                    MessageBoxDefaultButton.Button1);

                    // Re-reads the SNTP page so the next-update time reflects the newly written
                    // clock.
                    RefreshSntp();
                }
                else
                {
                    MessageBox.Show("Set ADAM time failed!",
                           "Set time into ADAM",
                           MessageBoxButtons.OK, MessageBoxIcon.Error,
                           MessageBoxDefaultButton.Button1);
                }
            }
        }


        #endregion

        private void comboPubSubService_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Shows a wait cursor while the form is rebuilt for the chosen service, because the
            // refresh makes several device round trips.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            RefreshMqttFormByService();
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }
        /// <summary>
        /// Configures the MQTT page for the edge hub service: the host tab is shown, the heartbeat
        /// and watchdog fields appear only when m_edgeHubWdtSupported, and the basic/advanced tab
        /// control is hidden.
        /// </summary>
        private void RefreshMqttPubSubServiceEdgeHub()
        {
            panelMqttSetting.Visible = true;

            tabCtrlMqttConnSetting.SelectedTab = tabMqttHostSetting;
            SetMqttRetainMsgVisible(false);
            {
                // The heartbeat is shown read-only: the second argument disables editing.
                SetMqttHeartBeatVisible(m_edgeHubWdtSupported, false);
            }            
            btnJalvaviaSetting.Visible = false;
            SetMqttIoChangeTsVisable(false);
            SetMqttWdtFsvVisible(m_edgeHubWdtSupported);
            SetMqttPublishModeVisible(m_mqttPublishModeSupported, m_mqttDataThresholdSupported);
            tabControlMqtt.Visible = false;
            panelTlsCertificate.Visible = false;

            if (m_edgeHubWdtSupported)
            {
                // A fixed 180 is displayed rather than a value read from the device.
                txtMqttHeartBeat.Text = 180.ToString();
                RefreshMqttWdtFsv();
            }

            // Passing false keeps the port box disabled and fills it with the TLS or non-TLS
            // default instead of the port stored on the device.
            RefrechMqttHostTls(false);
            RefreshMqttUserName();
            RefreshMqttPassword();
            RefreshMqttDeadBand();
            RefreshMqttInterval();
            RefreshMqttPublishMode();
        }

        /// <summary>
        /// Shows the Azure hub connection string read from the device; on failure the text box
        /// keeps its previous contents.
        /// </summary>
        private void RefreshMqttAzureConnectStr()
        {
            string connectStr;
            if (m_adamMqttConfig.GetAzureHubConnectionString(out connectStr))
            {
                txtConnectionString.Text = connectStr;
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GETAHCS failed;";
            }
        }

        private void btnCredFromClipboard_Click(object sender, EventArgs e)
        {
            IDataObject iData = Clipboard.GetDataObject();
            if (iData != null && iData.GetDataPresent(DataFormats.Text))   // Mono gives null for an empty clipboard
            {
                // The clipboard text is expected to be JSON with protocols.mqtt host, port, ssl,
                // username and password; any deserialization error or missing nested object lands
                // in the catch below.
                string jsonData = (string)iData.GetData(DataFormats.Text);
                try
                {
                    JsonObjCredentialKey j = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonObjCredentialKey>(jsonData);

                    string szBrokerHost = j.protocols.mqtt.host + ":" + j.protocols.mqtt.port.ToString();
                    if (szBrokerHost != "")
                    {
                        // Adds the host:port entry only if it is not already listed, so repeated
                        // pastes do not create duplicates, then selects it.
                        if (!comboBoxMqttHost.Items.Contains(szBrokerHost))
                        {
                            comboBoxMqttHost.Items.Add(szBrokerHost);
                        }
                        comboBoxMqttHost.SelectedIndex = comboBoxMqttHost.Items.IndexOf(szBrokerHost);       
                    }
                                     
                    // TLS, user name and password are copied straight from the JSON; nothing is
                    // written to the device here.
                    chkboxMqttTLS.Checked = j.protocols.mqtt.ssl;
                    txtMqttUserName.Text = j.protocols.mqtt.username;
                    txtMqttPassword.Text = j.protocols.mqtt.password;
                }
                catch
                {
                    MessageBox.Show("The data format in clipboard is incorrect!", "Information");
                }
            }
            else
            {
                MessageBox.Show("Could not retrieve data off the clipboard.", "Information");
            }
        }

        /// <summary>
        /// Configures the MQTT page for the Azure service: the Azure connection tab and an editable
        /// heartbeat are shown, while retain, watchdog and publish mode fields are hidden.
        /// </summary>
        private void RefreshMqttPubSubServiceAzure()
        {
            panelMqttSetting.Visible = true;

            tabCtrlMqttConnSetting.SelectedTab = tabAzureConnSetting;
            SetMqttRetainMsgVisible(false);
            SetMqttHeartBeatVisible(true , true);

            btnJalvaviaSetting.Visible = false;
            SetMqttIoChangeTsVisable(false);
            SetMqttWdtFsvVisible(false);
            SetMqttPublishModeVisible(false, false);
            // Setting Parent to null removes the basic tab from the tab control; the control is
            // shown only if any pages are left. As the ADAM MQTT path does, the control is hidden
            // and the page that stays is put back around the move, or Mono leaves it blank.
            tabControlMqtt.Visible = false;
            tabPageMqttBasic.Parent = null;
            // The advanced page is re-parented only if it is already in the control; otherwise it
            // stays out.
            if (tabControlMqtt.TabPages.IndexOf(tabPageMqttAdv) != -1)
            {
                tabPageMqttAdv.Parent = null;
                tabPageMqttAdv.Parent = tabControlMqtt;
            }

            tabControlMqtt.Visible = tabControlMqtt.TabPages.Count > 0;

            // Reads heartbeat, deadband, interval and connection string; deadband and interval are
            // read only if their labels were made visible earlier.
            RefreshMqttHeartbeat();
            RefreshMqttDeadBand();
            RefreshMqttInterval();
            RefreshMqttAzureConnectStr();

            SettinqMqttAdvanced MqttAdvSetting = null;
            // IndexOfKey looks the page up by its Name, and the page's first child control is
            // expected to be the advanced settings control.
            int advIndex = tabControlMqtt.TabPages.IndexOfKey("tabPageMqttAdv");
            if (advIndex != -1)
            {
                MqttAdvSetting = (SettinqMqttAdvanced)tabControlMqtt.TabPages[advIndex].Controls[0];
                RefreshAdvancedMqtt(ref MqttAdvSetting);
                RefreshAdvancedSubscribe(ref MqttAdvSetting);
                MqttAdvSetting.SetAnnotationText(true);                
                // The advanced settings can be applied only when the cloud status check reports
                // Azure as enabled; in every other state they are view-only.
                bool isAzureAllowEditView = m_CloudStatusCheck == CloudStatusCheckEnum.AzureEnabled;
                MqttAdvSetting.SetSettingAppliable(isAzureAllowEditView);
            }
        }

        /// <summary>
        /// Dispatches on the selected item's text against the service name constants; text that
        /// matches none leaves the form unchanged.
        /// </summary>
        private void RefreshMqttFormByService()
        {
            string service = comboPubSubService.SelectedItem.ToString();
            if (service == MqttServiceDisable)
            {
                RefreshMqttPubSubServiceDisable();
            }
            else if (service == MqttServiceAdamMqtt)
            {
                RefreshMqttPubSubServiceAdamMqtt();
            }
            else if (service == MqttServiceEdgeHub)
            {
                RefreshMqttPubSubServiceEdgeHub();
            }
            else if (service == MqttServiceAzure)
            {
                RefreshMqttPubSubServiceAzure();
            }
        }

        private void SetMqttRetainMsgVisible(bool isVisiable)
        {
            labelRetainMsg.Visible = isVisiable;
            chkboxMqttRetain.Visible = isVisiable;
        }

        private void SetMqttHeartBeatVisible(bool isVisiable, bool isEditable)
        {
            lblMqttHeartBeat.Visible = isVisiable;
            lblMqttHeartBeatUnit.Visible = isVisiable;
            pbxHeartBeatInfo.Visible = isVisiable;
            txtMqttHeartBeat.Visible = isVisiable;
            // Visibility and editability are set separately, so a heartbeat can be shown but
            // locked, as on the edge hub page.
            txtMqttHeartBeat.Enabled = isEditable;
        }

        private void SetMqttIoChangeTsVisable(bool isVisiable)
        {
            labelIoChangeTs.Visible = isVisiable;
            chkIoChangeTsEnable.Visible = isVisiable;
        }

        private void SetMqttWdtFsvVisible(bool isVisiable)
        {
            if (isVisiable)
            {
                lblMqttWdtFsv.Visible = true;
                pbxMqttWdtFsv.Visible = true;
                cboMqttWdtFsv.Visible = true;
            }
            else
            {
                lblMqttWdtFsv.Visible = false;
                pbxMqttWdtFsv.Visible = false;
                cboMqttWdtFsv.Visible = false;
            }

        }

        /// <summary>
        /// Truncates the value to 16 bits and casts it to TlsCipherSuites; an enum ToString returns
        /// the member name, or the plain number when no member matches.
        /// </summary>
        private string GetCipherSuiteName(int value)
        {
			var realValue = (ushort)value;
            return ((TlsCipherSuites)realValue).ToString();
        }
        
        /// <summary>
        /// Builds a tooltip listing the cipher suites the device reports; the info icon stays
        /// hidden unless the reply is long enough to hold them.
        /// </summary>
        void ShowCipherSuitesInfo()
        {            
            pbxTlsCipherSuites.Visible = false;
            string szValue;

            if ( m_adamMqttConfig.GetTlsSupportedCipherSuites(out szValue))
            {
                // The first two characters are parsed as a decimal count of suites, and each suite
                // then takes four hex characters.
                int data = Convert.ToInt32(szValue.Substring(0, 2));
                int index = 2; // skip 2 byts, currently this value is always 01
                // The length check guards the reads: with a count of 2, the text must be at least
                // 2*4+2 = 10 characters long.
                if (szValue.Length >= (data * 4 + 2))// 4 means 2 bytes ,every 2 bytes for one item
                {
                    List<String> cipherSuites = new List<String>();
                    // The loop runs to the end of the string rather than stopping after the count,
                    // reading four characters at positions 2, 6, 10 and so on; a do-while always
                    // reads at least one entry.
                    do
                    {
                        var cipherId = Convert.ToInt32(szValue.Substring(index, 4) , 16);
                        var szCipherName = GetCipherSuiteName(cipherId);
                        cipherSuites.Add(szCipherName); // 4 means 2 bytes ,every 2 bytes for one item
                        index += 4;
                    } while (index < szValue.Length);

                    string supportedCipherSuites = string.Join("\r\n", cipherSuites);

                    UtClass.SetToolTip(pbxTlsCipherSuites, "Supported Cipher Suites", supportedCipherSuites);

                    pbxTlsCipherSuites.Visible = true;
                }
            }           
        }

        /// <summary>
        /// Syncs the two certificate checkboxes with the device; each one is enabled only when the
        /// checkbox above it in the chain is checked.
        /// </summary>
        private void RefreshMqttTlsCertificate()
        {
            bool isTrue = false;
            bool ret;

            // Enabled from the TLS checkbox's current state, so the TLS state must already be
            // loaded before this runs.
            chkboxMqttTLSUseCer.Enabled = chkboxMqttTLS.Checked;
            ret = m_adamMqttConfig.GetCertificateEnable(m_mqttClientIdx, out isTrue);
            if (!ret)
            {
                m_statusBarMain.Items[2].Text += "GETMQTTCER failed;";
            }
            // The checkbox takes whatever the call returns through its out parameter, even when
            // the call reports failure.
            chkboxMqttTLSUseCer.Checked = isTrue;

            // This must follow the Checked assignment above so that date verification is enabled
            // only when certificate use is on.
            chkboxMqttTLSVerfiyCerDate.Enabled = chkboxMqttTLSUseCer.Checked;
            ret = m_adamMqttConfig.GetVerifyDate(m_mqttClientIdx, out isTrue);
            if (!ret)
            {
                m_statusBarMain.Items[2].Text += "GETMQTTVD failed;";
            }
            chkboxMqttTLSVerfiyCerDate.Checked = isTrue;
        }

        /// <summary>
        /// Loads the broker host and TLS settings, then picks the port: the device's port when
        /// allowAssignPort is true and one is present, otherwise the TLS or non-TLS default.
        /// </summary>
        private void RefrechMqttHostTls(bool allowAssignPort)
        {
            string szValue;

            string portValue = "";
            string[] strs;
            if (m_adamMqttConfig.GetDomainName(m_mqttClientIdx, out szValue))
            {
                // Splits a "host:port" address; for example "broker:8883" gives host "broker" and
                // port "8883", and a bare host gives no port.
                strs = szValue.Trim().Split(':');
                if (strs.Length > 0)
                {
                    comboBoxMqttHost.Text = strs[0];
                }
                if (strs.Length > 1)
                {
                    portValue = strs[1];
                }
                    
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GETMQTTAD failed;";
            }

            // Stays false when the TLS checkbox is hidden, so the non-TLS default port is chosen
            // in that case.
            bool isTrue = false;
            if (chkboxMqttTLS.Visible)
            {
                if (!m_adamMqttConfig.GetTlsEnable(m_mqttClientIdx, out isTrue))
                {
                    m_statusBarMain.Items[2].Text += "GETMQTTEN failed;";
                }
                chkboxMqttTLS.Checked = isTrue;

                // Called only when TLS is shown, so the cipher suite tooltip is tied to TLS
                // support.
                ShowCipherSuitesInfo();
                //TLS
                if (chkboxMqttTLSUseCer.Visible)
                {
                    RefreshMqttTlsCertificate();
                }
            }

            if (allowAssignPort && portValue != "")
            {
                txtMqttHostPort.Text = portValue;
            }
            else if (isTrue)
            {
                txtMqttHostPort.Text = DEFAULT_PORT_IN_TLS_ENABLE;
            }
            else
            {
                txtMqttHostPort.Text = DEFAULT_PORT_IN_TLS_DISABLE;
            }
            // The port box is editable only when the caller allows assigning the port.
            txtMqttHostPort.Enabled = allowAssignPort;
        }

        private void SetMqttPublishModeVisible(bool publishModeSupported, bool dataThresholdSupported)
        {
            // These visibilities gate RefreshMqttPublishMode, which reads each setting only while
            // its label is visible.
            lblPublishMode.Visible = publishModeSupported;
            cbxPublishMode.Visible = publishModeSupported;

            lblDataThreshold.Visible = dataThresholdSupported;
            txtDataThresHold.Visible = dataThresholdSupported;
            lblDataThresholdUnit.Visible = dataThresholdSupported;

        }

        private void RefreshMqttUserName()
        {
            string szValue;
            if (m_adamMqttConfig.GetUserName(m_mqttClientIdx, out szValue))
            {
                txtMqttUserName.Text = szValue;
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GETMQTTUN failed;";
            }
        }

        private void RefreshMqttPassword()
        {
            string szValue;
            if (m_adamMqttConfig.GetPassword(m_mqttClientIdx, out szValue))
            {
                txtMqttPassword.Text = szValue;
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GETMQTTPW failed;";
            }
        }

        private void RefreshMqttHeartbeat()
        {
            int value;
            string szValue;
            if (m_adamMqttConfig.GetKeepAliveTime(m_mqttClientIdx, out szValue))
            {
                // The keep-alive time arrives as hex text; for example "B4" is shown as 180.
                value = Convert.ToInt32(szValue, 16);
                txtMqttHeartBeat.Text = value.ToString();
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GETMQTTHB failed;";
            }
        }

        private void RefreshMqttDeadBand()
        {
            uint value;
            string szValue;
            bool supported = false;
            // The read is skipped entirely when InitializeMqttDeadband hid the field.
            if (labelMqttDeadBand.Visible)
            {
                // With low deadband support only the user deadband query is tried, with no
                // fallback to the publish deadband queries below.
                if (m_lowDeadBandSupported)
                {
                    if (m_adamMqttConfig.GetUserDeadband(m_mqttClientIdx, out szValue))
                    {
                        supported = true;
                    }
                }
                else if (m_adamMqttConfig.GetPublishDeadband(m_mqttClientIdx, out szValue))
                {
                    supported = true;
                }
                else if (m_adamMqttConfig.GetPublishDeadbandShort(m_mqttClientIdx, out szValue))
                {
                    supported = true;
                }

                if (supported)
                {
                    // The device returns hex text; for example "1F4" is displayed as 500 in the
                    // milliseconds field.
                    value = Convert.ToUInt32(szValue, 16);
                    txtMqttDeadBand.Text = value.ToString();
                }
                else
                {
                    m_statusBarMain.Items[2].Text += "GETMQTTDB or GETMQTTST failed;";
                }
            }
        }

        private void RefreshMqttInterval()
        {
            bool supported = false;
            // Does nothing when InitializeMqttInterval hid the field, so no failure tag is added
            // for an unsupported module.
            if (labelMqttInterval2.Visible)
            {
                uint interval = 0;
                if (m_adamMqttConfig.GetPublishInterval(m_mqttClientIdx, out interval))
                {
                    var value = interval.ToString("X");
                    supported = true;
                }
                else if (m_adamMqttConfig.GetScanTime(m_mqttClientIdx, out interval))
                {
                    var value = interval.ToString("X");
                    supported = true;
                }

                if (supported)
                {
                    // The interval arrives as a number and is shown in decimal; it comes from
                    // whichever of the two queries succeeded.
                    txtMqttInterval2.Text = interval.ToString();
                }
                else
                {
                    m_statusBarMain.Items[2].Text += "GETMQTTPI or GETMQTTST failed;";
                }
            }
        }

        private void RefreshMqttRetain()
        {
            string szValue;
            if (m_adamMqttConfig.GetPublishRetain(m_mqttClientIdx, out szValue))
            {
                // Only the exact text "01" counts as retain on; any other reply unchecks the box.
                chkboxMqttRetain.Checked = (szValue == "01");
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GETMQTTPR failed;";
            }
        }

        /// <summary>
        /// Copies each optional field from the device into m_jalvaviaSetting, reading a field only
        /// when its Supported flag is set; a failed read leaves that field unchanged and adds a
        /// tag.
        /// </summary>
        private void RefreshMqttWalmOdm()
        {
            uint u32Val;
            string strVal;
            if (m_jalvaviaSetting.FacilityNumSupported)
            {
                if (m_adamMqttConfig.Jalvavia.GetFacilityNumber(out strVal))
                {
                    // Facility and door numbers are hex text; the other fields are stored as the
                    // strings received.
                    u32Val = Convert.ToUInt32(strVal, 16);
                    m_jalvaviaSetting.FacilityNum = u32Val;
                }
                else
                {
                    m_statusBarMain.Items[2].Text += "GETWMTFAC failed;";
                }
            }
            

            if (m_jalvaviaSetting.DoorNbrSupported)
            {
                if (m_adamMqttConfig.Jalvavia.GetDoorNumber(out strVal))
                {
                    u32Val = Convert.ToUInt32(strVal, 16);
                    m_jalvaviaSetting.DoorNbr = u32Val;
                }
                else
                {
                    m_statusBarMain.Items[2].Text += "GETWMTDR failed;";
                }
            }

            if (m_jalvaviaSetting.DoorNbrInTopicSupported)
            {
                bool bEnable;
                if (m_adamMqttConfig.Jalvavia.GetDoorNumberEnable(out bEnable))
                {
                    m_jalvaviaSetting.DoorNbrInTopic = bEnable;
                }
                else
                {
                    m_statusBarMain.Items[2].Text += "GETWMTDNEN failed;";
                }                 
            }

            if (m_jalvaviaSetting.SubCenterSupported)
            {
                if (m_adamMqttConfig.Jalvavia.GetSubCenter(out strVal))
                {
                    m_jalvaviaSetting.SubCenter = strVal;
                }
                else
                {
                    m_statusBarMain.Items[2].Text += "GETWMTSC failed;";
                }
            }

            if (m_jalvaviaSetting.EquipmentIdSupported)
            {
                if (m_adamMqttConfig.Jalvavia.GetEquipmentId(out strVal))
                {
                    m_jalvaviaSetting.EquipmentId = strVal;
                }
                else
                {
                    m_statusBarMain.Items[2].Text += "GETWMTEID failed;";
                }
            }

            if (m_jalvaviaSetting.EquipmentNameSupported)
            {
                if (m_adamMqttConfig.Jalvavia.GetEquipmentName(out strVal))
                {
                    m_jalvaviaSetting.EquipmentName = strVal;
                }
                else
                {
                    m_statusBarMain.Items[2].Text += "GETWMTENM failed;";
                }
            }

            if (m_jalvaviaSetting.EquipmentCpSupported)
            {
                if (m_adamMqttConfig.Jalvavia.GetEquipmentCp(out strVal))
                {
                    m_jalvaviaSetting.EquipmentCp = strVal;
                }
                else
                {
                    m_statusBarMain.Items[2].Text += "GETWMTCP failed;";
                }
            }

            if (m_jalvaviaSetting.EquipmentAreaSupported)
            {
                if (m_adamMqttConfig.Jalvavia.GetEquipmentArea(out strVal))
                {
                    m_jalvaviaSetting.EquipmentArea = strVal;
                }
                else
                {
                    m_statusBarMain.Items[2].Text += "GETWMTAREA failed;";
                }
            }

            if (m_jalvaviaSetting.EquipmentSubAreaSupported)
            {
                if (m_adamMqttConfig.Jalvavia.GetEquipmentSubArea(out strVal))
                {
                    m_jalvaviaSetting.EquipmentSubArea = strVal;
                }
                else
                {
                    m_statusBarMain.Items[2].Text += "GETWMTSUBA failed;";
                }
            }
        }


        private void RefreshMqttIoChangeTs()
        {
            string szValue;
            if (m_adamMqttConfig.GetIoTTimestampEnable(out szValue))
            {
                // Only "01" enables the IO change timestamp checkbox.
                chkIoChangeTsEnable.Checked = (szValue == "01");
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GETMQTTIOTS failed;";
            }
        }

        private void RefreshMqttWdtFsv()
        {
            string szValue;
            bool supported = false;
            if (lblMqttWdtFsv.Visible)
            {
                if (m_adamMqttConfig.GetWdtLevel(m_mqttClientIdx, out szValue))
                {
                    supported = true;
                }
                if (supported)
                {
                    // The device reply is parsed as a decimal combo index; a number outside the
                    // item range throws from SelectedIndex.
                    cboMqttWdtFsv.SelectedIndex = Convert.ToInt32(szValue);
                }
                else
                {
                    m_statusBarMain.Items[2].Text += "GETMQTTWDT failed;";
                }
            }
        }

        private void RefreshMqttPublishMode()
        {
            string szValue;
            bool supported = false;
            if (lblPublishMode.Visible)
            {
                if (m_adamMqttConfig.GetPublishValueMode(m_mqttClientIdx, out szValue))
                {
                    supported = true;
                }
                if (supported)
                {
                     // The mode number is used directly as the combo index, so the combo's item
                     // order must match the device's mode numbering.
                     cbxPublishMode.SelectedIndex = Convert.ToInt32(szValue);

                    // The data threshold can be edited only in mode 0.
                    if (cbxPublishMode.SelectedIndex == 0)
                    {
                        txtDataThresHold.Enabled = true;
                    }
                    else
                    {
                        txtDataThresHold.Enabled = false;
                    }
                }
                else
                {
                    m_statusBarMain.Items[2].Text += "GETMQTTPV failed;";
                }
            }

            if (lblDataThreshold.Visible)
            {
                // Reset because supported still holds the publish mode result from above.
                supported = false;
                if (m_adamMqttConfig.GetDataThreshold(out szValue))
                {
                    supported = true;
                }
                if (supported)
                {
                    // The threshold is hex text shown in decimal; this read is independent of the
                    // publish mode and runs whenever its label is visible.
                    txtDataThresHold.Text = Convert.ToInt32(szValue, 16).ToString();
                }
                else
                {
                    m_statusBarMain.Items[2].Text += "GETMQTTTH failed;";
                }
            }
        }

        private void RefreshMqttBasicPublishQos()
        {
            int qosLevel = 0;
            if (m_adamMqttConfig.GetPublishQos(m_mqttClientIdx, out qosLevel))
            {
                // The QoS level is used as the combo index, so items must be listed in level order
                // 0, 1, 2.
                cbxPublishQoS.SelectedIndex = qosLevel;
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GETMQTTPQ failed;";
            }
        }

        private void RefreshMqttBasicSubscribeQos()
        {
            int qosLevel = 0;
            if (m_adamMqttConfig.GetSubscribeQos(m_mqttClientIdx, out qosLevel))
            {
                cbxSubscribeQoS.SelectedIndex = qosLevel;
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GETMQTTSQ failed;";
            }
        }

        /// <summary>
        /// Maps the module type to the MQTT topic support list built for that firmware version;
        /// types that share a list share hardware-family support, and any unlisted type gets
        /// AdamMqttNotSupport.
        /// </summary>
        private Advantech.AdamForm.AdamMqttTopics.AdamMqttSupportList GetEdgeHubTopicSupportList(Adam6000Type a6000Type, string szModuleVersion)
        {
            switch (a6000Type)
            {
                case Adam6000Type.Adam6024:
                case Adam6000Type.Adam6024_18:
                    return new Advantech.AdamForm.AdamMqttTopics.Adam6024AdamMqttSupportList(szModuleVersion);

                case Adam6000Type.Adam6224:
                    return new Advantech.AdamForm.AdamMqttTopics.Adam6224AdamMqttSupportList(szModuleVersion);
                
                case Adam6000Type.Adam6017:
                case Adam6000Type.Adam6217:
                    return new Advantech.AdamForm.AdamMqttTopics.Adam6017AdamMqttSupportList(szModuleVersion);

                case Adam6000Type.Adam6018_18:
                    return new Advantech.AdamForm.AdamMqttTopics.Adam6018pAdamMqttSupportList(szModuleVersion);

                case Adam6000Type.Adam6050:
                case Adam6000Type.Adam6051:
                case Adam6000Type.Adam6052:
                case Adam6000Type.Adam6060:
                case Adam6000Type.Adam6066:
                case Adam6000Type.Adam6250:
                case Adam6000Type.Adam6266:
                case Adam6000Type.Adam6250_18:
                    return new Advantech.AdamForm.AdamMqttTopics.AdamCommonDioAdamMqttSupportList(szModuleVersion);

                case Adam6000Type.Adam6256:
                case Adam6000Type.Adam6260:
                    return new Advantech.AdamForm.AdamMqttTopics.AdamCommonDoAmaxMqttSupportList(szModuleVersion);

                case Adam6000Type.Adam6251:
                case Adam6000Type.Adam6251_18:
                    return new Advantech.AdamForm.AdamMqttTopics.AdamCommonDiAdamMqttSupportList(szModuleVersion);

                default:
                    return new Advantech.AdamForm.AdamMqttTopics.AdamMqttNotSupport();
            }
        }         

        /// <summary>
        /// Appends eight fixed rows, one cfg topic paired with one ack topic for network, access
        /// control, Modbus address and OTA, each enabled, under channel "All" and locked against
        /// editing.
        /// </summary>
        private void AddCloudIoPublicTopics(ref DataGridView dgv, string szMac)
        {
            //public topic in dataGridPublicTopic
            //Read only tags
            dgv.Rows.Add(true, "Advantech/" + szMac + "/cfg/NetworkSetting", "All");
            // Each row is locked right after it is added, by addressing the last row of the grid.
            dgv.Rows[dgv.Rows.Count - 1].ReadOnly = true;

            dgv.Rows.Add(true, "Advantech/" + szMac + "/ack/ctl/NetworkSetting", "All");
            dgv.Rows[dgv.Rows.Count - 1].ReadOnly = true;

            dgv.Rows.Add(true, "Advantech/" + szMac + "/cfg/AccessControl", "All");
            dgv.Rows[dgv.Rows.Count - 1].ReadOnly = true;

            dgv.Rows.Add(true, "Advantech/" + szMac + "/ack/ctl/AccessControl", "All");
            dgv.Rows[dgv.Rows.Count - 1].ReadOnly = true;

            dgv.Rows.Add(true, "Advantech/" + szMac + "/cfg/UserDefMBAddr", "All");
            dgv.Rows[dgv.Rows.Count - 1].ReadOnly = true;

            dgv.Rows.Add(true, "Advantech/" + szMac + "/ack/ctl/UserDefMBAddr", "All");
            dgv.Rows[dgv.Rows.Count - 1].ReadOnly = true;

            dgv.Rows.Add(true, "Advantech/" + szMac + "/cfg/ota", "All");
            dgv.Rows[dgv.Rows.Count - 1].ReadOnly = true;

            dgv.Rows.Add(true, "Advantech/" + szMac + "/ack/ota", "All");
            dgv.Rows[dgv.Rows.Count - 1].ReadOnly = true;
        }      
        
        /// <summary>
        /// Adds a value topic and a config topic for one channel; for example chType "AI" with
        /// index 0 gives ".../cfg/sensor/ai_value/ai0" and ".../cfg/sensor/ai_config/ai0". These
        /// rows stay editable and take their checkbox state from enabledState.
        /// </summary>
        private void AddNewMqttChannelPublicTopics(ref DataGridView dgv, string chType, string szMac, int chIdx, bool enabledState)
        {
            dgv.Rows.Add(enabledState, "Advantech/" + szMac + string.Format("/cfg/sensor/{0}_value/{1}{2}", chType.ToLower(), chType.ToLower(), chIdx), chType);
            dgv.Rows.Add(enabledState, "Advantech/" + szMac + string.Format("/cfg/sensor/{0}_config/{1}{2}", chType.ToLower(), chType.ToLower(), chIdx), chType);
        }        
    }
}
