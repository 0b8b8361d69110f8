/*
 * Reads the SNTP and MQTT/cloud settings from this control and writes them to an ADAM device. The
 * SNTP button validates the fields, pushes them over the UDP configuration channel and reloads
 * them. The MQTT button runs three steps in order: ApplyMqttSetting validates the fields, turns
 * the service off and writes each setting for the chosen service; EnableMqtt switches that service
 * back on and may wait for the broker; RefreshMqtt rebuilds the service combo from what the device
 * reports. The methods share m_adamMqttConfig, the client slot m_mqttClientIdx and
 * m_CloudStatusCheck, which records which service was last turned on.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Windows.Forms;
using Advantech.APIWrapper.Mqtt;
using Advantech.Adam;
using Advantech.AzureConnString;
using System.Net.Sockets;
using Advantech.Common;
using Advantech.IOUserCtl;
using Advantech.RemoteIOWrapper.Mqtt;

namespace Advantech.AdamForm
{
    public partial class AdamTCPLocal2Cloud : UserControl
    {
        /// <summary>
        /// Validates the SNTP fields, then writes the server address and the poll interval in that
        /// order, stopping at the first failed write. It reloads the fields from the device only
        /// after both writes succeed.
        /// </summary>
        private void btnApplySntp_Click(object sender, EventArgs e)
        {
            // A blank server is allowed because it turns SNTP off, so the user must confirm it;
            // Cancel leaves the device untouched.
            if (this.txtSntpServerAddr.Text == string.Empty)
            {
                if (MessageBox.Show("The \'Time Server\' is blank. This will disable the SNTP function. Are you sure?",
                                "SNTP Setting", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                    return;
            }

            // The interval is in seconds, built from the day, hour and minute spinners. For
            // example, 1 day, 2 hours and 30 minutes gives 86400 + 7200 + 1800 = 95400.
            int int32_SntpPollInterval = Convert.ToInt32(this.numUdDay.Value) * 86400 + Convert.ToInt32(this.numUdHour.Value) * 3600 + Convert.ToInt32(this.numUdMin.Value) * 60;
            // An all-zero interval is rejected before any write, so a failed check never leaves
            // the address changed without the interval.
            if (int32_SntpPollInterval == 0)
            {
                MessageBox.Show("The \'Update interval\' cannot be 0.", "SNTP Setting", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (!this.adamUDP.Configuration().SetSntpServerAddr(txtSntpServerAddr.Text))
            {
                MessageBox.Show("SetSntpServerAddr() failed!", "SNTP Setting", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (!this.adamUDP.Configuration().SetSntpPollInterval(int32_SntpPollInterval))
            {
                MessageBox.Show("SetSntpPollInterval() failed!", "SNTP Setting", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            MessageBox.Show("Set SNTP done!", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);

            // Reloads the fields from the device so the form shows what was actually stored.
            RefreshSntp();
        }
        /// <summary>
        /// The order matters: every setting is written while the service is off, and only then is
        /// it turned back on. If either step fails the method returns early, so the refresh and the
        /// done message are skipped.
        /// </summary>
        private void btnApplyMqtt_Click(object sender, EventArgs e)
        {

            Cursor.Current = Cursors.WaitCursor;
            // Status bar item 2 collects Azure connection-string errors (see
            // ApplyPubSubServiceAzure), so it is cleared before each attempt.
            m_statusBarMain.Items[2].Text = "";

            if (!ApplyMqttSetting())
                return;

            // Runs only if every write succeeded. If a write fails, the service stays in the off
            // state that ApplyMqttSetting left it in.
            if (!EnableMqtt())
                return;

            RefreshMqtt();

            MessageBox.Show("Set IOT Setting done!", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Locks or unlocks every control that could change the cloud service. When SNMP is on, the
        /// apply button, the advanced-settings tab and the service combo are all disabled, and they
        /// are re-enabled when it is off.
        /// </summary>
        public void UpdateCloudSnmpButtonStatus(bool SnmpEnabled)
        {
            // The advanced tab may not be present; IndexOfKey returns -1 then, and the null check
            // below skips that control.
            int pageIndex = tabControlMqtt.TabPages.IndexOfKey("tabPageMqttAdv");
            SettinqMqttAdvanced settingMqttAdv = null;
            if (pageIndex != -1)
            {
                // The tab's first child control is assumed to be the SettinqMqttAdvanced panel;
                // the cast throws if some other control is placed there first.
                settingMqttAdv = (SettinqMqttAdvanced)tabControlMqtt.TabPages[pageIndex].Controls[0];
            }

            if (SnmpEnabled)
            {
                btnApplyMqtt.Enabled = false;
                if (null != settingMqttAdv)
                {
                    settingMqttAdv.SetSettingAppliable(false);
                }
                this.comboPubSubService.Enabled = false;
            }
            else
            {
                btnApplyMqtt.Enabled = true;
                if (null != settingMqttAdv)
                {
                    settingMqttAdv.SetSettingAppliable(true);
                }
                this.comboPubSubService.Enabled = true;
            }
        }

        private void RefreshMqtt()
        {
            RefreshMqttComboPubSubService();
        }

        /// <summary>
        /// The list is rebuilt from scratch on each call, so services the device stops reporting
        /// disappear and no entry appears twice.
        /// </summary>
        private void RefreshMqttComboPubSubService()
        {
            int currentServiceIndex = -1;
            comboPubSubService.Items.Clear();

            List<string> serviceList;
            MqttGetCurrentService(ref currentServiceIndex, out serviceList);

            comboPubSubService.Items.AddRange(serviceList.ToArray());
            // currentServiceIndex is never -1 at this point, because MqttGetCurrentService falls
            // back to the Disable entry.
            comboPubSubService.SelectedIndex = currentServiceIndex;
        }

        /// <summary>
        /// Builds the list of services the device supports and picks the enabled one. Disable is
        /// always first at index 0. A service is added only when its enable flag can be read, which
        /// is how support is detected. If several services report enabled, the last one checked
        /// wins, in the order AdamMqtt, EdgeHub, Azure.
        /// </summary>
        private void MqttGetCurrentService(ref int selectedIndex, out List<string> serviceList)
        {
            serviceList = new List<string>();
            serviceList.Add(MqttServiceDisable);

            bool enable;
            if (m_adamMqttConfig.GetAdamMqttEnable(m_mqttClientIdx, out enable))
            {
                serviceList.Add(MqttServiceAdamMqtt);
                if (enable)
                {
                    // IndexOf is used because the position depends on which earlier services were
                    // added. For example, if EdgeHub cannot be read, the list is Disable,
                    // AdamMqtt, Azure, and an enabled Azure gets index 2.
                    selectedIndex = serviceList.IndexOf(MqttServiceAdamMqtt);
                }
            }
            if (m_adamMqttConfig.GetWisePaaSPmbEnable(m_mqttClientIdx, out enable))
            {
                serviceList.Add(MqttServiceEdgeHub);
                if (enable)
                {
                    selectedIndex = serviceList.IndexOf(MqttServiceEdgeHub);
                }
            }
            if (m_adamMqttConfig.GetAzureHubEnable(m_mqttClientIdx, out enable))
            {
                serviceList.Add(MqttServiceAzure);
                if (enable)
                {
                    selectedIndex = serviceList.IndexOf(MqttServiceAzure);
                }
            }
            // If nothing reports enabled, or every read failed, the combo falls back to Disable
            // instead of showing no selection.
            if (selectedIndex == -1)
            {
                selectedIndex = serviceList.IndexOf(MqttServiceDisable);
            }
        }

        #region MQTT Service Setting

        #region Enable

        /// <summary>
        /// Turns on the service picked in the combo and records it in m_CloudStatusCheck. The
        /// one-second sleep comes first and gives the device a pause after the writes done by
        /// ApplyMqttSetting. For Disable nothing is enabled and enable stays true, so the result is
        /// AllDisabled.
        /// </summary>
        private bool EnableMqtt()
        {
            Thread.Sleep(1000);
            bool enable = true;
            string pubSubService = this.comboPubSubService.SelectedItem.ToString();
            switch (pubSubService)
            {
                case MqttServiceAdamMqtt: enable = EnableAdamMqtt(); break;
                case MqttServiceEdgeHub: enable = EnableEdgeHub(); break;
                case MqttServiceAzure: enable = EnableAzure(); break;
            }

            if (enable)
            {
                // This second switch also covers Disable, which the first switch skips. For the
                // other services it sets the same value their Enable helpers already set.
                switch (pubSubService)
                {
                    case MqttServiceDisable: m_CloudStatusCheck = CloudStatusCheckEnum.AllDisabled; break;
                    case MqttServiceAdamMqtt: m_CloudStatusCheck = CloudStatusCheckEnum.MqttEnabled; break;
                    case MqttServiceEdgeHub: m_CloudStatusCheck = CloudStatusCheckEnum.EdgeHubEnabled; break;
                    case MqttServiceAzure: m_CloudStatusCheck = CloudStatusCheckEnum.AzureEnabled; break;
                }
            }

            return enable;
        }

        /// <summary>
        /// On failure this returns false before m_CloudStatusCheck is touched, so the recorded
        /// state keeps its earlier value.
        /// </summary>
        private bool EnableAzure()
        {
            bool enable = m_adamMqttConfig.SetAzureHubEnable(m_mqttClientIdx, true);
            if (!enable)
            {
                MessageBox.Show("Failed to enable Azure IoT Hub.");
                return enable;
            }
            m_CloudStatusCheck = CloudStatusCheckEnum.AzureEnabled;

            return enable;
        }

        private bool EnableEdgeHub()
        {
            bool enable = true;

            enable = m_adamMqttConfig.SetWisePaaSPmbEnable(m_mqttClientIdx, true);
            if (!enable)
            {
                MessageBox.Show("Failed to enable EdgeHub.");
                return enable;
            }
            m_CloudStatusCheck = CloudStatusCheckEnum.EdgeHubEnabled;
            return enable;
        }

        /// <summary>
        /// Turns on the ADAM MQTT service, then on the matching hardware waits until the broker
        /// connection comes up. The wait only shows progress: its outcome does not change the
        /// returned value, which reflects only the enable write.
        /// </summary>
        private bool EnableAdamMqtt()
        {
            bool enable = true;

            enable = m_adamMqttConfig.SetAdamMqttEnable(m_mqttClientIdx, true);
            if (!enable)
            {
                MessageBox.Show("Failed to enable Publish/Subscribe.");
                return enable;
            }

            #region [to check Broker Connection establishment]
            int modbusPort = 0;
            AdamInformation ai = (AdamInformation)adamList[m_iIndex];
            // The broker-connection wait runs only for the hardware type whose first two bytes
            // match this pair; every other type returns right after the enable write.
            if (ai.HardwareType[0] == 204 && ai.HardwareType[1] == 197)
            {
                // To check connection establishment, we connect to ADAM's modbus TCP 
                // and read the mqtt heartbeat counter which will be changed whenever
                // the heart-beat is sent to the broker AND ONLY after the broker is connected to ADAM.
               
                bool modbusTcpIsEnable = false;
                adamUDP.Configuration().GetModbusTcpEnable(out modbusTcpIsEnable);
                if (modbusTcpIsEnable)
                {
                    // The heartbeat counter is read over Modbus TCP, so this path needs the port
                    // the device reports and a separate TCP socket to it.
                    adamUDP.Configuration().GetModbusTcpPort(out modbusPort);

                    var modbusTcpSocket = new AdamSocket();
                    // Uses the form's three stored timeouts, so each read during polling gives up
                    // on the same terms as the rest of the tool.
                    modbusTcpSocket.SetTimeout(m_iTimeout[0], m_iTimeout[1], m_iTimeout[2]);
                    modbusTcpSocket.Connect(adamUDP.GetIP(), ProtocolType.Tcp, modbusPort);

                    // The dialog calls CheckAdamMqttConnection with the socket once per polling
                    // interval until it returns Finished or the 20000 limit passed to the
                    // constructor is reached. ShowDialog blocks until then.
                    var fwConnectionCheck = new FormWaitFoStatus(0, 20000, false);
                    fwConnectionCheck.SetTitle("Waiting to establish connection with broker");
                    fwConnectionCheck.PollingInterval = 1000;                    
                    fwConnectionCheck.SetTransmitParameters(modbusTcpSocket);
                    fwConnectionCheck.GetStatusWithParam += CheckAdamMqttConnection;
                    fwConnectionCheck.ShowDialog();
                    fwConnectionCheck.Dispose();
                    // The socket is closed only after the dialog is gone, so no poll can run on a
                    // closed socket.
                    modbusTcpSocket.Disconnect();
                    modbusTcpSocket = null;

                }
                else
                {
                    // Wait for the broker connection establishment...
                    FormWait fw = new FormWait(20000);
                    // Without Modbus TCP the connection cannot be read, so a plain wait dialog is
                    // shown instead of a poll.
                    fw.ShowDialog();
                    fw.Dispose();
                }


            }
            #endregion
            return enable;
        }

        /// <summary>
        /// Polling callback for the wait dialog. It returns Finished only once the heartbeat
        /// counter reports the connected state; anything else, including a failed read, returns
        /// InProgress, so only the dialog's own limit ends the wait.
        /// </summary>
        private FuncCheckStatus CheckAdamMqttConnection(object parameter)
        {
            AdamSocket modbusTcpSocket = (AdamSocket)parameter;
            FormCloudDiagnosis.MqttHeartCounterBitField mqttHeartCounter = new FormCloudDiagnosis.MqttHeartCounterBitField();
            if (!FormCloudDiagnosis.GetMqttHeartCounter(modbusTcpSocket, ref mqttHeartCounter))
            {
                // Failed to read the mqtt heartbeat counter
                // but still possible that the response may be delayed even if connection established so continue trying...
                return FuncCheckStatus.InProgress;
            }
            if (mqttHeartCounter.ConnectionState == (int)FormCloudDiagnosis.ConnnectionStateEnum.connected)
            {
                return FuncCheckStatus.Finished;
            }
            else
            {
                return FuncCheckStatus.InProgress;
            }
        }

        #endregion

        #region Apply

        /// <summary>
        /// Runs the apply routine for the service chosen in the combo. The dual-broker conflict
        /// check runs first, so a conflict returns before anything, including DisableMqtt, reaches
        /// the device. A combo item that matches no case leaves isSuccess false.
        /// </summary>
        private bool ApplyMqttSetting()
        {
            bool isSuccess = false;
            string pubSubService = this.comboPubSubService.SelectedItem.ToString();

            if (IsServerConflictInDualBroker(pubSubService))
                return false;

            switch (pubSubService)
            {
                case MqttServiceDisable:
                    isSuccess = ApplyPubSubServiceDisable();
                    break;
                case MqttServiceAdamMqtt:
                    isSuccess = ApplyPubSubServiceAdamMqtt();
                    break;
                case MqttServiceEdgeHub:
                    isSuccess = ApplyPubSubServiceEdgeHub();
                    break;
                case MqttServiceAzure:
                    isSuccess = ApplyPubSubServiceAzure();
                    break;
            }
            return isSuccess;
        }

        private bool ApplyPubSubServiceDisable()
        {
            return DisableMqtt();
        }

        /// <summary>
        /// Returns true, after telling the user, when the chosen service is already on in another
        /// client slot. This only applies to devices that support two brokers. A failed read also
        /// counts as a conflict, so an unreadable slot blocks the apply. Choosing Disable never
        /// conflicts.
        /// </summary>
        private bool IsServerConflictInDualBroker(string mqttService)
        {
            if (mqttService == MqttServiceDisable)
                return false;

            if (m_adamMqttConfig.IsSupportDualBroker)
            {
                // Checks every slot except this form's own. For example, with ClientCount 2 and
                // m_mqttClientIdx 0, only slot 1 is read.
                for (int i = 0; i < m_adamMqttConfig.ClientCount; ++i)
                {
                    if (m_mqttClientIdx != i)
                    {
                        bool enable = false;
                        bool isSuccess = false;
                        switch (mqttService)
                        {
                            case MqttServiceAdamMqtt: isSuccess = m_adamMqttConfig.GetAdamMqttEnable(i, out enable); break;
                            case MqttServiceEdgeHub: isSuccess = m_adamMqttConfig.GetWisePaaSPmbEnable(i, out enable); break;
                            case MqttServiceAzure: isSuccess = m_adamMqttConfig.GetAzureHubEnable(i, out enable); break;
                        }
                        if (!isSuccess || enable)
                        {
                            MessageBox.Show(mqttService + " service is already enabled on another client.");
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Applies the ADAM MQTT service. Every input check runs before DisableMqtt, so a bad value
        /// is rejected while the current service keeps running. After DisableMqtt, a failed write
        /// returns false and btnApplyMqtt never reaches EnableMqtt, so the service stays off with
        /// the settings partly written.
        /// </summary>
        private bool ApplyPubSubServiceAdamMqtt()
        {
            if (!CheckMqttHostSetting())
                return false;

            if (!CheckMqttHostPortSetting())
                return false;

            if (!CheckMqttHeartbeatSetting())
                return false;

            // false is passed here, while the EdgeHub path passes true; the flag changes how the
            // interval field is validated.
            if (!CheckMqttIntervalSetting(false))
                return false;

            if (!CheckMqttDeadBandSetting())
                return false;

            if (!CheckMqttDataThresholdSetting())
                return false;

            if (!DisableMqtt())
                return false;

            if (!SetMqttHostSetting())
                return false;

            if (!SetMqttTlsSetting())
                return false;

            if (!SetMqttTlsCertificateSetting())
                return false;

            if (!SetMqttTlsCertificateDateVerifyingSetting())
                return false;

            if (!SetMqttUserName())
                return false;

            if (!SetMqttPassword())
                return false;

            if (!SetMqttHeartbeat())
                return false;

            if (!SetMqttDeadbandSetting())
                return false;

            if (!SetMqttIntervalSetting())
                return false;

            if (!SetMqttRetain())
                return false;

            if (!SetMqttQos())
                return false;

            if (!SetMqttChannelMask())
                return false;

            // The facility/equipment block is written only when a m_jalvaviaSetting object exists.
            // Each optional feature below is likewise written only when its support flag is set.
            if (m_jalvaviaSetting != null && !SetMqttEldebexOdm())
                return false;

            if (m_mqttWdtFsvSupported)
            {
                if (!SetMqttWdtFsv())
                    return false;
            }

            if (m_mqttIoChangeTsSupported)
            {
                if (!SetMqttIoChangeTsEnable())
                    return false;
            }

            if (m_mqttPublishModeSupported)
            {
                if (!SetMqttPublishMode())
                    return false;
            }

            if (m_SupportTimeStampWoRTC)
            {
                if (!SetMqttTimeStampWoRTC(this.chbEnableTimeStamp.Checked))
                    return false;
            }

            return true;
        }


        /// <summary>
        /// Writes the flag that controls MQTT timestamps on devices without a real-time clock. It
        /// returns true only when the write succeeds.
        /// </summary>
        private bool SetMqttTimeStampWoRTC(bool enable)
        {
            bool isSuccess = true;
            isSuccess = m_adamMqttConfig.SetMqttTimeStampWoRTC(enable);
            if (!isSuccess)
            {
                MessageBox.Show("Failed to set Mqtt Timestamp enable status.");
                return isSuccess;
            }
            return true;
        }

        /// <summary>
        /// The IO-change timestamp write takes no client index, so it applies to the device as a
        /// whole, not to one broker slot.
        /// </summary>
        private bool SetMqttIoChangeTsEnable()
        {
            bool isSuccess = m_adamMqttConfig.SetIoTTimestampEnable(chkIoChangeTsEnable.Checked);
            if (!isSuccess)
            {
                MessageBox.Show("Failed to set io change timestamp enable status.");
            }
            return isSuccess;
        }

        /// <summary>
        /// Writes each field of m_jalvaviaSetting whose matching Supported flag is set, in a fixed
        /// order. It stops and returns false at the first failed write, so later fields are not
        /// written. If no flag is set, it returns true without touching the device.
        /// </summary>
        private bool SetMqttEldebexOdm()
        {
            bool isSuccess = true;
            if (m_jalvaviaSetting.FacilityNumSupported)
            {

                // The facility number is cast to int because the device call takes an int.
                isSuccess = m_adamMqttConfig.Jalvavia.SetFacilityNumber((int)m_jalvaviaSetting.FacilityNum);
                if (!isSuccess)
                {
                    MessageBox.Show("Failed to set FacilityNum.");
                    return isSuccess;
                }
            }
            if (m_jalvaviaSetting.DoorNbrSupported)
            {
                isSuccess = m_adamMqttConfig.Jalvavia.SetDoorNumber((int)m_jalvaviaSetting.DoorNbr);
                if (!isSuccess)
                {
                    MessageBox.Show("Failed to set DoorNbr.");
                    return isSuccess;
                }
            }
            if (m_jalvaviaSetting.DoorNbrInTopicSupported)
            {
                isSuccess = m_adamMqttConfig.Jalvavia.SetDoorNumberEnable(m_jalvaviaSetting.DoorNbrInTopic);
                if (!isSuccess)
                {
                    MessageBox.Show("Failed to set wether Door number is referred in topics.");
                    return isSuccess;
                }
            }
            if (m_jalvaviaSetting.SubCenterSupported)
            {
                isSuccess = m_adamMqttConfig.Jalvavia.SetSubCenter(m_jalvaviaSetting.SubCenter);
                if (!isSuccess)
                {
                    MessageBox.Show("Failed to set SubCenter.");
                    return isSuccess;
                }
            }
            if (m_jalvaviaSetting.EquipmentIdSupported)
            {
                isSuccess = m_adamMqttConfig.Jalvavia.SetEquipmentId(m_jalvaviaSetting.EquipmentId);
                if (!isSuccess)
                {
                    MessageBox.Show("Failed to set EquipmentId.");
                    return isSuccess;
                }
            }
            if (m_jalvaviaSetting.EquipmentNameSupported)
            {
                isSuccess = m_adamMqttConfig.Jalvavia.SetEquipmentName(m_jalvaviaSetting.EquipmentName);
                if (!isSuccess)
                {
                    MessageBox.Show("Failed to set EquipmentName.");
                    return isSuccess;
                }
            }
            if (m_jalvaviaSetting.EquipmentCpSupported)
            {
                isSuccess = m_adamMqttConfig.Jalvavia.SetEquipmentCp(m_jalvaviaSetting.EquipmentCp);
                if (!isSuccess)
                {
                    MessageBox.Show("Failed to set Equipment Control pannel.");
                    return isSuccess;
                }
            }
            if (m_jalvaviaSetting.EquipmentAreaSupported)
            {
                isSuccess = m_adamMqttConfig.Jalvavia.SetEquipmentArea(m_jalvaviaSetting.EquipmentArea);
                if (!isSuccess)
                {
                    MessageBox.Show("Failed to set EquipmentArea.");
                    return isSuccess;
                }
            }
            if (m_jalvaviaSetting.EquipmentSubAreaSupported)
            {
                isSuccess = m_adamMqttConfig.Jalvavia.SetEquipmentSubArea(m_jalvaviaSetting.EquipmentSubArea);
                if (!isSuccess)
                {
                    MessageBox.Show("Failed to set EquitmentSubArea.");
                    return isSuccess;
                }
            }

            return isSuccess;
        }

        /// <summary>
        /// Builds a bit mask for each channel type (DI, DO, AI, AO) from the Enable column of the
        /// publish-topic grid and writes it as a four-digit hex string. Rows whose topic name
        /// contains "_value" or "_config" are skipped, so each type gets one bit per channel row.
        /// Rows of any other type are ignored.
        /// </summary>
        private bool SetMqttChannelMask()
        {
            bool isSuccess = true;

            string type = "";
            string strAiCheckMask = "";
            string strAoCheckMask = "";
            string strDiCheckMask = "";
            string strDoCheckMask = "";
            string strCheckMask = "";
            foreach (DataGridViewRow dgvrow in this.dgvPublishTopic.Rows)
            {
                // Convert.ToString returns an empty string for a null cell, so a row without a
                // type falls through every branch below.
                type = Convert.ToString(dgvrow.Cells["ChannelType"].Value);
                string topicName = dgvrow.Cells["PublishTopic"].Value.ToString();

                if ((topicName.Contains("_value") == false) && (topicName.Contains("_config") == false))
                {
                    if (type.Equals("DI"))
                    {
                        // Convert.ToBoolean of a null cell gives false, so an unset check box
                        // counts as a disabled channel.
                        strCheckMask = Convert.ToBoolean(dgvrow.Cells["Enable"].Value) == true ? "1" : "0";
                        strDiCheckMask = strDiCheckMask + strCheckMask;
                    }
                    else if (type.Equals("DO"))
                    {
                        strCheckMask = Convert.ToBoolean(dgvrow.Cells["Enable"].Value) == true ? "1" : "0";
                        strDoCheckMask = strDoCheckMask + strCheckMask;
                    }
                    else if (type.Equals("AI"))
                    {
                        strCheckMask = Convert.ToBoolean(dgvrow.Cells["Enable"].Value) == true ? "1" : "0";
                        strAiCheckMask = strAiCheckMask + strCheckMask;
                    }
                    else if (type.Equals("AO"))
                    {
                        strCheckMask = Convert.ToBoolean(dgvrow.Cells["Enable"].Value) == true ? "1" : "0";
                        strAoCheckMask = strAoCheckMask + strCheckMask;
                    }
                }
            }

            // When the Enable column is hidden, no mask is written and the method returns true;
            // the device keeps its current masks.
            if (dgvPublishTopic.Columns["Enable"].Visible)
            {
                if (strDiCheckMask.Length > 0)
                {
                    // The string is built with the first row on the left, so it is reversed to
                    // make the first row the lowest bit. For example, DI rows enabled, disabled,
                    // enabled, enabled give "1011", reversed to "1101", which is 13 and is sent as
                    // "000D".
                    strDiCheckMask = StrReverse(strDiCheckMask.ToString());
                    isSuccess = m_adamMqttConfig.SetDiChannelMask(Convert.ToInt32(strDiCheckMask.ToString(), 2).ToString("X04"));
                    if (!isSuccess)
                    {
                        MessageBox.Show("Failed to set DI Channel Mask.");
                        return isSuccess;
                    }
                }
                // A type with no rows in the grid leaves its string empty and skips its write, so
                // devices without that channel type get no call.
                if (strDoCheckMask.Length > 0)
                {
                    strDoCheckMask = StrReverse(strDoCheckMask.ToString());
                    isSuccess = m_adamMqttConfig.SetDoChannelMask(Convert.ToInt32(strDoCheckMask.ToString(), 2).ToString("X04"));
                    if (!isSuccess)
                    {
                        MessageBox.Show("Failed to set DO Channel Mask.");
                        return isSuccess;
                    }
                }
                if (strAiCheckMask.Length > 0)
                {
                    strAiCheckMask = StrReverse(strAiCheckMask.ToString());
                    isSuccess = m_adamMqttConfig.SetAiChannelMask(Convert.ToInt32(strAiCheckMask.ToString(), 2).ToString("X04"));
                    if (!isSuccess)
                    {
                        MessageBox.Show("Failed to set AI Channel Mask.");
                        return isSuccess;
                    }
                }
                if (strAoCheckMask.Length > 0)
                {
                    strAoCheckMask = StrReverse(strAoCheckMask.ToString());
                    isSuccess = m_adamMqttConfig.SetAoChannelMask(Convert.ToInt32(strAoCheckMask.ToString(), 2).ToString("X04"));
                    if (!isSuccess)
                    {
                        MessageBox.Show("Failed to set AO Channel Mask.");
                        return isSuccess;
                    }
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// Returns the characters of s in reverse order. SetMqttChannelMask uses it to put the
        /// first channel in the lowest bit.
        /// </summary>
        public static string StrReverse(string s)
        {
            char[] arr = s.ToCharArray();
            System.Array.Reverse(arr);
            return new string(arr);
        }

        /// <summary>
        /// The combo indexes are sent as QoS levels as they stand, so the item order in both QoS
        /// combos must match the device's levels. A failed publish write stops before the subscribe
        /// write.
        /// </summary>
        private bool SetMqttQos()
        {
            bool isSuccess = true;

            isSuccess = m_adamMqttConfig.SetPublishQos(m_mqttClientIdx, this.cbxPublishQoS.SelectedIndex);
            if (!isSuccess)
            {
                MessageBox.Show("Failed to set Publish QoS.");
                return isSuccess;
            }
            isSuccess = m_adamMqttConfig.SetSubscribeQos(m_mqttClientIdx, this.cbxSubscribeQoS.SelectedIndex);
            if (!isSuccess)
            {
                MessageBox.Show("Failed to set Subscribe QoS.");
                return isSuccess;
            }

            return isSuccess;
        }

        private bool SetMqttRetain()
        {
            bool isSuccess = m_adamMqttConfig.SetPublishRetain(m_mqttClientIdx, this.chkboxMqttRetain.Checked);
            if (!isSuccess)
            {
                MessageBox.Show("Failed to set Retain Message.");
            }
            return isSuccess;
        }

        /// <summary>
        /// Accepts only an integer from 1 to 65535. Text that is not a number hits the same catch
        /// as an out-of-range value. For example, "0" shows "The port:The port must be between 1 to
        /// 65535."
        /// </summary>
        private bool CheckMqttHostPortSetting()
        {
            int port;
            try
            {
                port = Convert.ToInt32(txtMqttHostPort.Text);
                if (port < 1 || port > 65535)
                {
                    throw new Exception("The port must be between 1 to 65535.");
                }
            }
            catch (Exception err)
            {
                MessageBox.Show("The port:" + err.Message);
                // Restores the cursor set by btnApplyMqtt, because a failed check returns before
                // that method resets it.
                Cursor.Current = Cursors.Default;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Applies the EdgeHub service. It follows the same pattern as ApplyPubSubServiceAdamMqtt:
        /// checks first, then DisableMqtt, then writes. It skips the port and heartbeat checks and
        /// the retain, QoS and channel-mask writes, and it always clears the user-defined
        /// publish/subscribe topics.
        /// </summary>
        private bool ApplyPubSubServiceEdgeHub()
        {
            if (!CheckMqttHostSetting())
                return false;

            if (!CheckMqttIntervalSetting(true))
                return false;

            if (!CheckMqttDeadBandSetting())
                return false;

            if (!CheckMqttDataThresholdSetting())
                return false;

            if (!DisableMqtt())
                return false;

            if (!SetMqttHostSetting())
                return false;

            if (!SetMqttTlsSetting())
                return false;

            if (!SetMqttTlsCertificateSetting())
                return false;

            if (!SetMqttTlsCertificateDateVerifyingSetting())
                return false;

            if (!SetMqttUserName())
                return false;

            if (!SetMqttPassword())
                return false;

            if (!SetMqttDeadbandSetting())
                return false;

            if (!SetMqttIntervalSetting())
                return false;

            if (!DisableUserDefinedMqttTopic())
                return false;

            // The watchdog level is gated by its own EdgeHub support flag, separate from the MQTT
            // one used in the ADAM MQTT path.
            if (m_edgeHubWdtSupported)
            {
                if (!SetMqttWdtFsv())
                    return false;
            }

            if (m_mqttPublishModeSupported)
            {
                if (!SetMqttPublishMode())
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Writes the publish mode from the combo index. The data threshold is written only when
        /// the feature is supported and mode index 0 is selected, the same mode in which
        /// CheckMqttDataThresholdSetting validates it.
        /// </summary>
        private bool SetMqttPublishMode()
        {
            bool isSuccess = true;

            isSuccess = m_adamMqttConfig.SetPublishValueMode(m_mqttClientIdx, cbxPublishMode.SelectedIndex);
            if (!isSuccess)
            {
                MessageBox.Show("Failed to set Mqtt Publish Mode.");
                return isSuccess;
            }

            if (m_mqttDataThresholdSupported)
            {
                if (cbxPublishMode.SelectedIndex == 0)
                {
                    if (!SetMqttDataThreshold())
                        return false;
                }
            }

            return isSuccess;
        }

        /// <summary>
        /// Parsing as uint rejects negative or non-numeric text before the value is cast to int for
        /// the device.
        /// </summary>
        private bool SetMqttDataThreshold()
        {
            uint a_uiMqttDataThreshold = 0;
            try
            {
                a_uiMqttDataThreshold = Convert.ToUInt32(txtDataThresHold.Text);
            }
            catch
            {
                MessageBox.Show("Failed to set Mqtt Data Threshold.");
                return false;
            }

            bool isSuccess = m_adamMqttConfig.SetDataThreshold((int)a_uiMqttDataThreshold);
            if (!isSuccess)
            {
                MessageBox.Show("Failed to set Mqtt Data Threshold.");
            }

            return isSuccess;
        }

        /// <summary>
        /// The watchdog/FSV level is the combo's index as it stands.
        /// </summary>
        private bool SetMqttWdtFsv()
        {
            bool isSuccess = m_adamMqttConfig.SetWdtLevel(m_mqttClientIdx, this.cboMqttWdtFsv.SelectedIndex);
            if (!isSuccess)
            {
                MessageBox.Show("Failed to set Mqtt Wdt/Fsv.");
            }

            return isSuccess;
        }

        /// <summary>
        /// A disabled password box is skipped and counts as success, so the stored password stays
        /// unchanged.
        /// </summary>
        private bool SetMqttPassword()
        {
            bool isSuccess = true;
            if (txtMqttPassword.Enabled)
            {
                isSuccess = m_adamMqttConfig.SetPassword(m_mqttClientIdx, txtMqttPassword.Text);
                if (!isSuccess)
                {
                    MessageBox.Show("Failed to set Password. Please try shorter Password.");
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// The date-verify flag is sent as 1 or 0. It is written only when its check box is
        /// visible, so hidden options are left as they are on the device.
        /// </summary>
        private bool SetMqttTlsCertificateDateVerifyingSetting()
        {
            bool isSuccess = true;
            if (this.chkboxMqttTLSVerfiyCerDate.Visible)
            {
                isSuccess = m_adamMqttConfig.SetVerifyDate(m_mqttClientIdx, chkboxMqttTLSVerfiyCerDate.Checked == true ? 1 : 0);
                if (!isSuccess)
                {
                    MessageBox.Show("Failed to set TLS Certificate date verifying setting.");
                }
            }

            return isSuccess;
        }

        private bool SetMqttUserName()
        {
            bool isSuccess = true;
            if (txtMqttUserName.Enabled)
            {
                isSuccess = m_adamMqttConfig.SetUserName(m_mqttClientIdx, this.txtMqttUserName.Text);
                if (!isSuccess)
                {
                    MessageBox.Show("Failed to set UserName. Please try shorter UserName.");
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// Same visibility rule as the date-verify setting: the certificate flag is sent as 1 or 0
        /// only when its check box is shown.
        /// </summary>
        private bool SetMqttTlsCertificateSetting()
        {
            bool isSuccess = true;
            if (this.chkboxMqttTLSUseCer.Visible)
            {
                isSuccess = m_adamMqttConfig.SetCertificateEnable(m_mqttClientIdx, this.chkboxMqttTLSUseCer.Checked == true ? 1 : 0);
                if (!isSuccess)
                {
                    MessageBox.Show("Failed to set TLS Certificate setting.");
                }
            }
            return isSuccess;
        }


        /// <summary>
        /// TLS is written only when its check box is visible; otherwise this returns true without a
        /// call.
        /// </summary>
        private bool SetMqttTlsSetting()
        {
            bool isSuccess = true;
            if (this.chkboxMqttTLS.Visible)
            {
                isSuccess = m_adamMqttConfig.SetTlsEnable(m_mqttClientIdx, this.chkboxMqttTLS.Checked);
                if (!isSuccess)
                {
                    MessageBox.Show("Failed to set TLS.");
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// Any port typed after a colon in the host box is dropped and replaced by the port box.
        /// For example, host "myhost:1883" with port "8883" is stored as "myhost:8883".
        /// </summary>
        private bool SetMqttHostSetting()
        {
            string[] hosttemp = comboBoxMqttHost.Text.Trim().Split(':');
            bool isSuccess = m_adamMqttConfig.SetDomainName(m_mqttClientIdx, string.Format("{0}:{1}", hosttemp[0], txtMqttHostPort.Text));
            if (!isSuccess)
            {
                MessageBox.Show("Failed to set Host. Please try shorter Host.");
            }
            return isSuccess;
        }

        /// <summary>
        /// Validates the data threshold only when its box is visible and publish mode index 0 is
        /// selected; in any other case it passes. Text that is not a number goes to the same catch
        /// as an out-of-range value.
        /// </summary>
        private bool CheckMqttDataThresholdSetting()
        {
            bool isSuccess = true;
            uint intbase = 99;
            uint intlow = 0;

            if (!this.txtDataThresHold.Visible)
            {
                return isSuccess;
            }

            try
            {
                if (this.cbxPublishMode.SelectedIndex == 0)
                {
                    uint temp1;
                    temp1 = Convert.ToUInt32(txtDataThresHold.Text);
                    // The accepted range is 0 to 99 inclusive.
                    if (temp1 < intlow || temp1 > intbase)
                    {
                        throw new Exception(string.Format("Data Threshold Must be between {0} to {1}.", intlow, intbase));
                    }
                }
            }
            catch (Exception err)
            {
                MessageBox.Show("The Data Threshold : " + err.Message);
                isSuccess = false;
            }

            return isSuccess;
        }

        /// <summary>
        /// Checks only the part before the first colon with Uri.CheckHostName. A blank host gives
        /// Unknown and is rejected, while any name or IP form it recognizes passes.
        /// </summary>
        private bool CheckMqttHostSetting()
        {
            string[] hosttemp = comboBoxMqttHost.Text.Trim().Split(':');

            if (hosttemp.Length > 0)
            {
                try
                {
                    if (Uri.CheckHostName(hosttemp[0]) == UriHostNameType.Unknown)
                    {
                        MessageBox.Show("The Host is not valid.");
                        Cursor.Current = Cursors.Default;
                        return false;
                    }
                }
                catch (Exception err)
                {
                    MessageBox.Show("The Host : " + err.Message);
                    Cursor.Current = Cursors.Default;
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Applies the Azure IoT Hub service. The connection string is parsed and written first,
        /// and any error text it returns is appended to status bar item 2. After that come the
        /// interval checks, DisableMqtt and the writes. Unlike the other two paths, this one does
        /// not check the host or port.
        /// </summary>
        private bool ApplyPubSubServiceAzure()
        {
            string connectionString = "";
            string hostName = "";
            string connString = txtConnectionString.Text.Trim();

            bool isSuccess = true;
            bool disablePublishChannel = false;
            bool disableSubscribeChannel = false;
            // When this firmware check returns 1, the publish channel is disabled through the
            // connection-string call, and the clearing of user-defined topics is skipped below.
            if (UtClass.ChkFwDetailVersionSupport(ref adamUDP, "6.11 B23") == 1)
            {
                disablePublishChannel = true;
                disableSubscribeChannel = true;
            }
            // On failure, connectionString carries the error text instead of a usable string. On
            // success, hostName is filled for use by CheckMqttUserDefinedTopicFormat.
            isSuccess = SetAzureConnectionString(connString, out connectionString, disablePublishChannel, ref hostName);
            if (!isSuccess)
            {
                //set connection string error
                m_statusBarMain.Items[2].Text += connectionString;
                return isSuccess;
            }

            if (!CheckMqttHeartbeatSetting())
                return false;

            if (!CheckMqttIntervalSetting(false))
                return false;

            if (!CheckMqttDeadBandSetting())
                return false;

            if (!DisableMqtt())
                return false;

            CheckMqttUserDefinedTopicFormat(hostName);

            if (!SetMqttHeartbeat())
                return false;

            if (!SetMqttDeadbandSetting())
                return false;

            if (!SetMqttIntervalSetting())
                return false;



            if (!disableSubscribeChannel)
            {
                if (!DisableUserDefinedMqttTopic())
                    return false;
            }


            // Sets the Azure state already here, before EnableMqtt runs; EnableAzure and
            // EnableMqtt set the same value again.
            m_CloudStatusCheck = CloudStatusCheckEnum.AzureEnabled;
            return true;
        }

        /// <summary>
        /// Turns off the user-defined publish and subscribe switches on the device when the
        /// advanced tab shows them on. It unticks the tab's own boxes only after the device write
        /// succeeds, so the tab keeps matching the device. Without the advanced tab it does nothing
        /// and returns true.
        /// </summary>
        private bool DisableUserDefinedMqttTopic()
        {
            bool isSuccess = true;
            SettinqMqttAdvanced settingMqttAdv = null;
            int pageIndex = tabControlMqtt.TabPages.IndexOfKey("tabPageMqttAdv");
            if (pageIndex != -1)
            {
                settingMqttAdv = (SettinqMqttAdvanced)tabControlMqtt.TabPages[pageIndex].Controls[0];
            }

            if (null != settingMqttAdv)
            {
                if (settingMqttAdv.GetMqttUserPublishEnable())
                {
                    isSuccess = m_adamMqttConfig.SetPublishChannelEnable(false);
                    if (!isSuccess)
                    {
                        MessageBox.Show("Failed to disable User defined MQTT publish");
                        return isSuccess;
                    }
                    settingMqttAdv.SetMqttUserPublishEnable(false);
                }

                if (settingMqttAdv.GetMqttUserSubscribeEnable())
                {
                    // The subscribe switch is cleared through SetPublishChannelSupportEnable, not
                    // a subscribe-named call.
                    isSuccess = m_adamMqttConfig.SetPublishChannelSupportEnable(false);
                    if (!isSuccess)
                    {
                        MessageBox.Show("Failed to disable User defined MQTT subscribe");
                        return isSuccess;
                    }
                    settingMqttAdv.SetMqttUserSubscribeEnable(false);
                }
            }

            return isSuccess;
        }

        /// <summary>
        /// Writes the publish interval when its box is visible. If the device rejects
        /// SetPublishInterval, the same value is sent through SetScanTime, and the error is shown
        /// only if both fail.
        /// </summary>
        private bool SetMqttIntervalSetting()
        {
            bool isSuccess = true;

            uint a_uiMqttInterval = 0;
            if (!txtMqttInterval2.Visible)
            {
                return isSuccess;
            }
            try
            {
                // Parsing as uint rejects negative or non-numeric text before the int cast used by
                // both device calls.
                a_uiMqttInterval = Convert.ToUInt32(txtMqttInterval2.Text);
            }
            catch
            {
                MessageBox.Show("Failed to set Interval.");
                isSuccess = false;
                return isSuccess;
            }

            isSuccess = m_adamMqttConfig.SetPublishInterval(m_mqttClientIdx, (int)a_uiMqttInterval);
            if (!isSuccess)
            {
                isSuccess = m_adamMqttConfig.SetScanTime(m_mqttClientIdx, (int)a_uiMqttInterval);
                if (!isSuccess)
                {
                    MessageBox.Show("Failed to set Interval.");
                }
            }

            return isSuccess;
        }

        /// <summary>
        /// Writes the deadband when its box is visible. Devices flagged for low deadbands get
        /// SetUserDeadband; others try SetPublishDeadband and then fall back to
        /// SetPublishDeadbandShort. One error message covers every failing path.
        /// </summary>
        private bool SetMqttDeadbandSetting()
        {
            bool isSuccess = true;
            uint mqttDeadBand = 0;

            if (!txtMqttDeadBand.Visible)
            {
                return isSuccess;
            }

            try
            {
                mqttDeadBand = Convert.ToUInt32(txtMqttDeadBand.Text);
            }
            catch
            {
                MessageBox.Show("Failed to set Deadband.");
                isSuccess = false;
                return isSuccess;
            }

            if (m_lowDeadBandSupported)
            {
                isSuccess = m_adamMqttConfig.SetUserDeadband(m_mqttClientIdx, (int)mqttDeadBand);
            }
            else
            {
                isSuccess = m_adamMqttConfig.SetPublishDeadband(m_mqttClientIdx, (int)mqttDeadBand);
                if (!isSuccess)
                {
                    isSuccess = m_adamMqttConfig.SetPublishDeadbandShort(m_mqttClientIdx, (int)mqttDeadBand);
                }
            }
            if (!isSuccess)
            {
                MessageBox.Show("Failed to set Deadband.");
            }
            return isSuccess;
        }

        /// <summary>
        /// Sends the heartbeat box as the keep-alive time for this client slot. Text that is not an
        /// integer fails before any device call.
        /// </summary>
        private bool SetMqttHeartbeat()
        {
            Int32 mqttKeepAliveTime = 0;
            try
            {
                mqttKeepAliveTime = Convert.ToInt32(txtMqttHeartBeat.Text);
            }
            catch
            {
                MessageBox.Show("Failed to set Heartbeat.");
                return false;
            }

            bool isSuccess = m_adamMqttConfig.SetKeepAliveTime(m_mqttClientIdx, mqttKeepAliveTime);
            if (!isSuccess)
            {
                MessageBox.Show("Failed to set Heartbeat.");
            }
            return isSuccess;
        }

        #endregion

        #endregion
    }
}
