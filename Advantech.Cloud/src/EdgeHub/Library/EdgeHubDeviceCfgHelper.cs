/*
 * Writes an EdgeHub MQTT setup to one client slot of a device through AdamMqttConfig and reports
 * each failed write with a message box. MqttClientIdx selects the slot and must be set before any
 * call, since every per-slot get and set reads it. SetupMqttSettingToDevice is the main entry: it
 * first turns off all three MQTT agents on the slot, then writes host, interval, TLS, credentials
 * and certificate settings, and finally turns EdgeHub back on. Each step returns false on failure
 * and the sequence stops there, leaving earlier writes in place. IsServerConflictInDualBroker and
 * IsMqttEnabled read state without writing.
 */
namespace Advantech.EdgeHub.Library
{
    using Advantech.AdamForm;
    using Advantech.Common;
    using System.Windows.Forms;

    public class EdgeHubDeviceCfgHelper
    {
        private AdamMqttConfig m_adamMqttConfig;

        /// <summary>
        /// Zero-based client slot. It defaults to 0 and is compared against 0..ClientCount-1 in the
        /// conflict check.
        /// </summary>
        public int MqttClientIdx { get; set; }

        public EdgeHubDeviceCfgHelper(AdamMqttConfig adamMqttConfig)
        {
            m_adamMqttConfig = adamMqttConfig;
        }

        /*
         * return hasConflictsServer:
         * true -> has conflicts in dual broker
         * false -> no conflicts
         **/
        public bool IsServerConflictInDualBroker()
        {
            // Devices without dual broker support never report a conflict. Otherwise every slot
            // other than MqttClientIdx is checked, and a slot whose state cannot be read counts as
            // a conflict just like one with EdgeHub enabled. Example: ClientCount 2, MqttClientIdx
            // 0, slot 1 enabled gives true.
            if (m_adamMqttConfig.IsSupportDualBroker)
            {
                for (int i = 0; i < m_adamMqttConfig.ClientCount; ++i)
                {
                    if (MqttClientIdx != i)
                    {
                        bool enable = false;
                        if (!m_adamMqttConfig.GetWisePaaSPmbEnable(i, out enable) || enable)
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Turns off Adam MQTT, EdgeHub and Azure IoT Hub on the selected slot, in that order. An
        /// agent is written only if its read succeeds and shows it enabled, so unreadable or
        /// already-off agents are skipped. The first failed write stops the method.
        /// </summary>
        private bool DisableMqtt()
        {
            bool status = true;
            bool enable = false;
            //Adam
            if (m_adamMqttConfig.GetAdamMqttEnable(MqttClientIdx, out enable) && enable)
            {
                status = m_adamMqttConfig.SetAdamMqttEnable(MqttClientIdx, false);
                if (!status)
                {
                    MessageBox.Show("Failed to disable Adam Mqtt.");
                    return status;
                }
            }
            //Edge Side
            if (m_adamMqttConfig.GetWisePaaSPmbEnable(MqttClientIdx, out enable) && enable)
            {
                status = m_adamMqttConfig.SetWisePaaSPmbEnable(MqttClientIdx, false);
                if (!status)
                {
                    MessageBox.Show("Failed to disable EdgeHub.");
                    return status;
                }
            }
            //Azure
            if (m_adamMqttConfig.GetAzureHubEnable(MqttClientIdx, out enable) && enable)
            {
                status = m_adamMqttConfig.SetAzureHubEnable(MqttClientIdx, false);
                if (!status)
                {
                    MessageBox.Show("Failed to disable Azure IoT Hub.");
                    return status;
                }
            }
            return status;
        }

        private bool SetMqttIntervalSetting()
        {
            bool status = true;
            uint interval = 0;
            // Any non-zero interval under one minute is raised to 60000, and zero is kept
            // unchanged. Examples: 30000 becomes 60000, and 120000 stays 120000.
            uint minimumInterval = 1000 * 60; //1min
            m_adamMqttConfig.GetPublishInterval(MqttClientIdx, out interval);
            if (interval != 0 && interval < minimumInterval)
            {
                interval = minimumInterval;
            }
            // If the device rejects SetPublishInterval, the same value is tried through
            // SetScanTime. The message box appears only when both writes fail.
            status = m_adamMqttConfig.SetPublishInterval(MqttClientIdx, (int)interval);
            if (!status)
            {
                status = m_adamMqttConfig.SetScanTime(MqttClientIdx, (int)interval);
                if (!status)
                {
                    MessageBox.Show("Failed to set Interval.");
                }
            }
            return status;
        }

        /// <summary>
        /// Returns true as soon as any of the three agents reads as enabled. A failed read is
        /// treated as disabled.
        /// </summary>
        public bool IsMqttEnabled()
        {
            bool retVal = false;
            bool enable = false;
            if (m_adamMqttConfig.GetAdamMqttEnable(MqttClientIdx, out enable))
            {
                if (enable)
                    return true;
            }
            if (m_adamMqttConfig.GetWisePaaSPmbEnable(MqttClientIdx, out enable))
            {
                if (enable)
                    return true;
            }
            if (m_adamMqttConfig.GetAzureHubEnable(MqttClientIdx, out enable))
            {
                if (enable)
                    return true;
            }
            return retVal;
        }

        /// <summary>
        /// The order matters: every agent is disabled before any write, and EdgeHub is enabled only
        /// after all other settings are stored.
        /// </summary>
        public bool SetupMqttSettingToDevice(EdgeHubCredential credential)
        {
            //Disable All MQTT Agent
            if (!DisableMqtt())
                return false;

            //HostName
            if (!SetMqttHostSetting(credential.Protocols.Mqtt.Host, credential.Protocols.Mqtt.Port))
                return false;

            if (!SetMqttIntervalSetting())
                return false;

            //Tls
            if (!SetMqttTlsSetting(credential.Protocols.Mqtt.Ssl))
                return false;
            //username
            if (!SetMqttUserName(credential.Protocols.Mqtt.Username))
                return false;
            //password
            if (!SetMqttPassword(credential.Protocols.Mqtt.Password))
                return false;
            //disable mqtt publish, subscribe
            if (!DisableUserDefinedMqttTopic())
                return false;
            //TLS Certificate
            if (!SetMqttTlsCertificateSetting(credential.X509.Status != 0))
                return false;

            //Enable Wise PaaS PMB
            if (!EnableEdgeHub())
                return false;
            
            return true;
        }

        private bool SetMqttTlsCertificateSetting(bool enable)
        {
            // The device API takes the flag as 1 or 0, not as a bool.
            bool status = m_adamMqttConfig.SetCertificateEnable(MqttClientIdx, enable ? 1 : 0);

            if (!status)
            {
                MessageBox.Show("Failed to set TLS Certificate setting.");
            }
            return status;
        }

        private bool SetMqttHostSetting(string host, int port)
        {
            // Host and port are written as one "host:port" string, for example "broker:8883". The
            // failure text points to a length limit on the device.
            bool status = m_adamMqttConfig.SetDomainName(MqttClientIdx, host + ":" + port);
            if (!status)
            {
                MessageBox.Show("Failed to set Host. Please try shorter Host.");
            }
            return status;
        }
        private bool SetMqttUserName(string userName)
        {
            bool status = m_adamMqttConfig.SetUserName(MqttClientIdx, userName);
            if (!status)
            {
                MessageBox.Show("Failed to set UserName. Please try shorter UserName.");
            }
            return status;
        }
        private bool SetMqttPassword(string password)
        {
            bool status = m_adamMqttConfig.SetPassword(MqttClientIdx, password);
            if (!status)
            {
                MessageBox.Show("Failed to set Password. Please try shorter Password.");
            }
            return status;
        }
        private bool SetMqttTlsSetting(bool tlsEnabled)
        {
            bool status = m_adamMqttConfig.SetTlsEnable(MqttClientIdx, tlsEnabled);
            if (!status)
            {
                MessageBox.Show("Failed to set TLS.");
            }
            return status;
        }

        /// <summary>
        /// These two calls take no slot index, unlike the other setters.
        /// </summary>
        private bool DisableUserDefinedMqttTopic()
        {
            bool status = true;
            status = m_adamMqttConfig.SetPublishChannelEnable(false);
            if (!status)
            {
                MessageBox.Show("Failed to disable User defined MQTT publish");
                return status;
            }
            status = m_adamMqttConfig.SetPublishChannelSupportEnable(false);
            if (!status)
            {
                MessageBox.Show("Failed to disable User defined MQTT subscribe");
                return status;
            }
            return status;
        }

        private bool EnableEdgeHub()
        {
            bool status = true;
            // Sets the same EdgeHub flag that DisableMqtt cleared and IsServerConflictInDualBroker
            // checks on the other slots.
            status = m_adamMqttConfig.SetWisePaaSPmbEnable(MqttClientIdx, true);
            if (!status)
            {
                MessageBox.Show("Failed to enable EdgeHub.");
                return status;
            }
            return status;
        }
    }
}
