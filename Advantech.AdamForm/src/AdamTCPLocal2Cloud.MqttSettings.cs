/*
 * Validates and applies the MQTT settings of the device control, passing every change through the
 * shared m_adamMqttConfig object for the client slot held in m_mqttClientIdx. The Check methods
 * read the form's text boxes and return false after showing a message, so a caller can stop before
 * writing anything. The other methods send values to the device one setter at a time. Each setter
 * returns a bool, and the first false stops the sequence with a message. An Azure IoT Hub
 * connection string is split into host, device id and a generated SAS token. Advanced publish and
 * subscribe tables come from the SettinqMqttAdvanced page and are written per channel, using the
 * m_Di/Do/Ai/AoChannelAmount counts, before a single save call.
 */
using System;
using System.Windows.Forms;
using Advantech.IOUserCtl;
using Advantech.Adam;
using Advantech.Common;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using System.Web;
using NLog;
using Advantech.Graph;

namespace Advantech.AdamForm
{
    public partial class AdamTCPLocal2Cloud : UserControl
    {
        /// <summary>
        /// Finds the advanced page by its key "tabPageMqttAdv" and assumes its first child control
        /// is a SettinqMqttAdvanced. If the publish topic check fails, it warns and returns without
        /// checking the subscribe topic. The method only warns and changes no setting; being void,
        /// it never stops its caller.
        /// </summary>
        private void CheckMqttUserDefinedTopicFormat(string szDeviceId)
        {
            int iAdvTabIndex = this.tabControlMqtt.TabPages.IndexOfKey("tabPageMqttAdv");
            if (iAdvTabIndex != -1)
            {
                SettinqMqttAdvanced tabSettingAdv = (SettinqMqttAdvanced)this.tabControlMqtt.TabPages[iAdvTabIndex].Controls[0];
                if (!tabSettingAdv.VerifyAzurePublishTopicNameFormat(szDeviceId))
                {
                    MessageBox.Show("The Topic name in the Publish tab is not in the correct format. Use default Topic name!", "Information", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                if (!tabSettingAdv.VerifyAzureSubscribeTopicNameFormat())
                {
                    MessageBox.Show("The Topic name in the Subscribe tab is not in the correct format. Use default Topic name!", "Information", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Turns off each of the three cloud modes (plain MQTT, the Pmb mode and Azure IoT Hub)
        /// that reads back as enabled. A mode whose read fails is skipped rather than treated as an
        /// error. It returns true when nothing needed changing, and false at the first disable that
        /// fails, which leaves any later modes untouched.
        /// </summary>
        private bool DisableMqtt()
        {
            bool bRet = true;
            bool bExecuted = false;
            // The device entry is read here only for its HardwareType bytes in the final check.
            AdamInformation ai = (AdamInformation)adamList[m_iIndex];

            bool adamMqttEnable;
            bool b1 = m_adamMqttConfig.GetAdamMqttEnable(m_mqttClientIdx, out adamMqttEnable);
            if (b1 && adamMqttEnable == true)
            {
                // bExecuted records that at least one mode was actually switched off, which
                // decides whether the wait dialog is shown.
                bExecuted = true;
                bRet = m_adamMqttConfig.SetAdamMqttEnable(m_mqttClientIdx, false);
                if (!bRet)
                {
                    MessageBox.Show("Failed to disable Adam Mqtt.");
                    return bRet;
                }
            }

            bool wisepaaSMode;
            bool b2 = m_adamMqttConfig.GetWisePaaSPmbEnable(m_mqttClientIdx, out wisepaaSMode);
            if (b2 && wisepaaSMode == true)
            {
                bExecuted = true;
                bRet = m_adamMqttConfig.SetWisePaaSPmbEnable(m_mqttClientIdx, false);
                if (!bRet)
                {
                    MessageBox.Show("Failed to disable EdgeHub.");
                    return bRet;
                }
            }

            bool azureHubEnable;
            bool b3 = m_adamMqttConfig.GetAzureHubEnable(m_mqttClientIdx, out azureHubEnable);
            if (b3 && azureHubEnable == true)
            {
                bExecuted = true;
                bRet = m_adamMqttConfig.SetAzureHubEnable(m_mqttClientIdx, false);
                if (!bRet)
                {
                    MessageBox.Show("Failed to disable Azure IoT Hub.");
                    return bRet;
                }
            }
            // Only for this hardware type, and only if something was disabled, a modal wait dialog
            // built with 10000 blocks the UI before returning.
            if ((ai.HardwareType[0] == 0xCC) && (ai.HardwareType[1] == 0xC5))
            {
                if (bExecuted)
                {
                    FormWait wt = new FormWait(10000);
                    wt.SetTitle("Resetting MQTT Settings");
                    wt.ShowDialog();
                    wt.Dispose();
                }
            }
            return bRet;
        }

        /// <summary>
        /// Checks the deadband text box against a range that depends on device capabilities. The
        /// default range is 50..1000. It widens to 0xFFFFFFFE at the top when the device answers a
        /// deadband read, and to 5 at the bottom when m_lowDeadBandSupported is set.
        /// </summary>
        private bool CheckMqttDeadBandSetting()
        {
            string szExecuted;
            bool bRet = true;
            uint MaxDeadBand = 1000;
            uint MinDeadBand = 50;

            // Not visible, no need to verify
            if (txtMqttDeadBand.Visible == false)
            {
                return bRet;
            }

            if (m_adamMqttConfig.GetPublishDeadband(m_mqttClientIdx, out szExecuted))
            {
                // A successful GetPublishDeadband call is treated as a sign that the device takes
                // the wide range; the returned text itself is not used.
                MaxDeadBand = (0xFFFFFFFF - 1);
            }
            if (m_lowDeadBandSupported == true)
            {
                MinDeadBand = 5;
            }
            try
            {
                // Convert.ToUInt32 throws on non-numeric, negative or too-large text. The catch
                // below turns that into the same "The DeadBand :" message.
                uint DeadBand = Convert.ToUInt32(txtMqttDeadBand.Text);
                if ((DeadBand < MinDeadBand) || (DeadBand > MaxDeadBand))
                {
                    throw new Exception(string.Format("Must be between {0} to {1}.", MinDeadBand, MaxDeadBand));
                }
                if (txtMqttInterval2.Visible == true)
                {
                    uint Interval2 = Convert.ToUInt32(txtMqttInterval2.Text);
                    // The deadband may not exceed a non-zero interval. For example, deadband 200
                    // with interval 100 is rejected, while interval 0 passes whatever the deadband
                    // is.
                    if ((txtMqttInterval2.Visible == true) && (Interval2 < DeadBand) && (Interval2 != 0))
                    {
                        throw new Exception(string.Format("Must be equal or less then the Interval."));
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("The DeadBand : " + ex.Message);
                bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// Checks the interval text box. The default range is 50..60000; isEdgeHub raises the
        /// minimum to 60000, so only exactly 60000 passes unless the device widens the maximum. For
        /// example, with isEdgeHub and 30000 entered, the message reads "Must be between 60000 to
        /// 60000."
        /// </summary>
        private bool CheckMqttIntervalSetting(bool isEdgeHub)
        {
            string szExecuted;
            bool bRet = true;
            uint MaxInterval = 60000;
            uint MinInterval = 50;

            if (isEdgeHub == true)
            {
                MinInterval = 60000;
            }
            // bn becomes true when the device reports that a zero interval is allowed, which lets
            // 0 through below.
            bool bn = false;
            // Not visible, no need to verify
            if (txtMqttInterval2.Visible == false)
            {
                return bRet;
            }
            try
            {
                uint uiInterval;
                // A successful GetPublishInterval read lifts the upper bound to uint.MaxValue; the
                // value read is not used.
                if (m_adamMqttConfig.GetPublishInterval(m_mqttClientIdx, out uiInterval))
                {
                    MaxInterval = 0xFFFFFFFF;
                }

                if (m_adamMqttConfig.GetPublishIntervalSupportDisable(out szExecuted))
                {
                    bn = true;
                }
                uint Interval = Convert.ToUInt32(txtMqttInterval2.Text);
                if ((Interval < MinInterval) || (Interval > MaxInterval))
                {
                    // An out-of-range 0 is accepted only when the device reports zero as allowed;
                    // every other out-of-range value throws into the catch.
                    if ((Interval == 0) && (bn == true))
                    {
                    }
                    else
                    {
                        throw new Exception(string.Format("Must be between {0} to {1}.", MinInterval, MaxInterval));
                    }
                }
            }
            catch (Exception ex)
            {
                // The catch also covers failures from the two config calls above, so any exception
                // in the try shows up as an interval message.
                MessageBox.Show(string.Format("The Interval : " + ex.Message));
                bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// Checks that the heartbeat is an integer from 5 to 600 inclusive. Non-numeric text makes
        /// Convert.ToInt32 throw, and the catch reports it the same way as a range error.
        /// </summary>
        private bool CheckMqttHeartbeatSetting()
        {
            bool bRet = true;
            try
            {
                int iHeartbeat = Convert.ToInt32(txtMqttHeartBeat.Text);

                if ((iHeartbeat < 5) || (iHeartbeat > 600))
                {
                    throw new Exception("Must be between 5 to 600.");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("The Heartbeat : " + ex.Message);
                bRet = false;
            }
            return bRet;
        }
        // Creates a SharedAccessSignature with the following fields:
        //   se = expiration time (in seconds)
        //   sr = resource URI
        //   sig = signature
        static string createToken(string resourceUri, string keyName, string key)
        {
            // Set expiration in seconds
            var expiry = (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
            // The double seconds value is cut to int and one year (31,536,000 seconds) is added.
            // For example, 100.7 seconds gives the string "31536100".
            var expiration = Convert.ToString((int)expiry + 3600 * 24 * 365);

            // Generate the signed resource
            var encoded = HttpUtility.UrlEncode(resourceUri) + "\n" + expiration;
            // The key must be valid Base64, or FromBase64String throws. SetAzureConnectionString
            // relies on that exception to reject a bad connection string.
            var key_bytes = Convert.FromBase64String(key);
            var hmac = new System.Security.Cryptography.HMACSHA256(key_bytes);

            // The HMAC-SHA256 signature is computed over the URL-encoded URI, a newline and the
            // expiry. sr and se in the token must carry exactly those values.
            var signature = Convert.ToBase64String(hmac.ComputeHash(System.Text.Encoding.UTF8.GetBytes(encoded)));

            var token = string.Format(System.Globalization.CultureInfo.InvariantCulture, "SharedAccessSignature sr={0}&sig={1}&se={2}", HttpUtility.UrlEncode(resourceUri), HttpUtility.UrlEncode(signature), expiration);

            return token;
        }

        /// <summary>
        /// Parses the connection string and then writes it to the device in this order: the raw
        /// string, the host with port 8883, the SAS token as password, and the device id.
        /// szErrStatusMsg collects a short code for the step that failed. szDeviceId is updated
        /// only when every step succeeds, so on failure the caller keeps its old value.
        /// </summary>
        private bool SetAzureConnectionString(string szConnStr, out string szErrStatusMsg, bool isSupportUserDefinedDeviceId, ref string szDeviceId)
        {
            szErrStatusMsg = "";
            string AzureHubAddr;
            string Password;
            string DeviceId;
            bool bRet = true;
            if (szConnStr != "")
            {
                string ConnStr = szConnStr;
                try
                {
                    // DbConnectionStringBuilder parses "Key=Value;" pairs. Its indexer throws when
                    // HostName, DeviceId or SharedAccessKey is missing, and that lands in the
                    // catch below as "not valid".
                    System.Data.Common.DbConnectionStringBuilder CSTN = new System.Data.Common.DbConnectionStringBuilder();
                    CSTN.ConnectionString = ConnStr;
                    AzureHubAddr = (string)CSTN["HostName"];
                    DeviceId = (string)CSTN["DeviceId"];
                    string SharedAccessKey = (string)CSTN["SharedAccessKey"];
                    if ((AzureHubAddr.Length <= 0) || (DeviceId.Length <= 0) || (SharedAccessKey.Length <= 0))
                    {
                        MessageBox.Show("The IoT Hub Connect String is not valid.");
                        return false;
                    }
                    // The SAS token is built from the host as the resource and the shared access
                    // key as the secret. It is made before any write, so a malformed key is caught
                    // before the device is touched.
                    Password = createToken(AzureHubAddr, DeviceId, SharedAccessKey);
                }
                catch (Exception ex)
                {
                    string ss = ex.Message;
                    MessageBox.Show("The IoT Hub Connect String is not valid.");
                    return false;
                }
                // A failure at any later step returns at once. Values already written in earlier
                // steps are not rolled back.
                bRet = m_adamMqttConfig.SetAzureHubConnectionString(ConnStr);
                if (!bRet)
                {
                    szErrStatusMsg += "SETAHCS failed;";
                    MessageBox.Show("Failed to set Connect String.");
                    return bRet;
                }
                bRet = m_adamMqttConfig.SetAzureHubAddress(AzureHubAddr + ":8883");
                if (!bRet)
                {
                    szErrStatusMsg += "SETAHAD failed;";
                    MessageBox.Show("Failed to set Connect String Host.");
                    return bRet;
                }
                bRet = m_adamMqttConfig.SetAzureHubPassword(Password);
                if (!bRet)
                {
                    szErrStatusMsg += "SETAHPW failed;";
                    MessageBox.Show("Failed to set Connect String Password.");
                    return bRet;
                }
                bRet = m_adamMqttConfig.SetAzureHubDeviceId(DeviceId);
                if (!bRet)
                {
                    szErrStatusMsg += "SETAHID failed;";
                    MessageBox.Show("Failed to set Connect String DeviceId.");
                    return bRet;
                }
            }
            else
            {
                MessageBox.Show("The IoT Hub Connect String is not valid.");
                return false;
            }
            szDeviceId = DeviceId;
            return bRet;
        }
        /// <summary>
        /// URL-encodes whatever follows "/messages/events/" (matched case-insensitively) so that a
        /// property bag appended to the topic reaches the device encoded. For example,
        /// "devices/d1/messages/events/a=1&amp;b=2" becomes
        /// "devices/d1/messages/events/a%3d1%26b%3d2". Null comes back as null, and a topic without
        /// the marker or with nothing after it is returned unchanged.
        /// </summary>
        private string UrlEncodeMqttTopicPropertyBag(string szTopicName)
        {
            string szSearch = "/messages/events/";
            int i = (szTopicName == null) ? -1 : szTopicName.IndexOf(szSearch, StringComparison.OrdinalIgnoreCase);
            string res = "";
            string szRetTopicName = szTopicName;

            if (i != -1)
            {
                res = szTopicName.Substring(i + szSearch.Length);
                string encoded = HttpUtility.UrlEncode(res);
                if (res != "")
                {
                    // string.Replace swaps every occurrence of the suffix text in the whole topic,
                    // not only the one after the marker.
                    szRetTopicName = szTopicName.Replace(res, encoded);
                }
            }
            return szRetTopicName;
        }
        /// <summary>
        /// Writes the advanced publish table in a fixed order: enable flag, will topic and message,
        /// connect message, publish topic, then per-channel DI, DO, AI and AO entries, and finally
        /// one save. Any failed setter returns before SavePublishChannelSettings, so the save and
        /// the success message happen only when every step succeeded. Each message array must hold
        /// at least as many entries as the matching channel count, or indexing throws into the
        /// generic failure message.
        /// </summary>
        private void SettinqMqttAdvanced_ApplyAdvPubSettingsClick(SettinqMqttAdvanced.MqttAdvPubParam param)
        {
            try
            {
                if (!m_adamMqttConfig.SetPublishChannelEnable(param.UserPublishEnable))
                {
                    MessageBox.Show("Failed to set User defined MQTT.");
                    return;
                }
                // Topics go through UrlEncodeMqttTopicPropertyBag before Trim, so surrounding
                // spaces in a property-bag suffix get encoded rather than trimmed.
                param.UserWillName = UrlEncodeMqttTopicPropertyBag(param.UserWillName);
                if (!m_adamMqttConfig.SetPublishChannelWillTopic(param.UserWillName.Trim()))
                {
                    MessageBox.Show("Failed to set Will topic. The format of topic name is incorrect.");
                    return;
                }
                if (!m_adamMqttConfig.SetPublishChannelWillMessage(param.UserWillMsg.Trim()))
                {
                    MessageBox.Show("Failed to set Will Message.");
                    return;
                }
                if (!m_adamMqttConfig.SetPublishChannelConnectMessage(param.UserConnectMsg.Trim()))
                {
                    MessageBox.Show("Failed to set Connect Message.");
                    return;
                }
                param.UserPubTopName = UrlEncodeMqttTopicPropertyBag(param.UserPubTopName);

                if (!m_adamMqttConfig.SetPublishChannelPublishTopicName(param.UserPubTopName.Trim()))
                {
                    MessageBox.Show("Failed to set Publish Topic. The format of topic name is incorrect.");
                    return;
                }

                string szValue;
                for (int i = 0; i < m_DiChannelAmount; i++)
                {
                    szValue = param.DiPublishMsg[i];

                    // Null table entries are sent as empty strings so that Trim cannot throw.
                    if (szValue == null)
                    {
                        szValue = "";
                    }
                    if (!m_adamMqttConfig.SetPublishChannelPublishMaskDI(i, szValue.Trim()))
                    {
                        MessageBox.Show("Failed to set DI message. CH: " + i.ToString());
                        return;
                    }
                    // An empty status array means the page has no status column for this type, and
                    // the status setter is skipped for every channel.
                    if (param.DiPublishStatus.GetLength(0) > 0)
                    {
                        szValue = param.DiPublishStatus[i];
                        if (szValue == null)
                        {
                            szValue = "";
                        }
                        if (!m_adamMqttConfig.SetPublishChannelPublishStatusDI(i, szValue.Trim()))
                        {
                            MessageBox.Show("Failed to set DI status. CH: " + i.ToString());
                            return;
                        }
                    }
                }

                for (int i = 0; i < m_DoChannelAmount; i++)
                {
                    szValue = param.DoPublishMsg[i];
                    if (szValue == null)
                    {
                        szValue = "";
                    }
                    if (!m_adamMqttConfig.SetPublishChannelPublishMaskDO(i, szValue.Trim()))
                    {
                        MessageBox.Show("Failed to set DO message. CH: " + i.ToString());
                        return;
                    }
                    if (param.DoPublishStatus.GetLength(0) > 0)
                    {
                        szValue = param.DoPublishStatus[i];
                        if (szValue == null)
                        {
                            szValue = "";
                        }
                        if (!m_adamMqttConfig.SetPublishChannelPublishStatusDO(i, szValue.Trim()))
                        {
                            MessageBox.Show("Failed to set DO status. CH: " + i.ToString());
                            return;
                        }
                    }
                }

                // The AI type-code message is sent once, and only when the AI message array is
                // non-empty. It is not null-guarded, so a null value throws into the catch.
                if (param.AiPublishMsg.GetLength(0) > 0)
                {
                    szValue = param.UserAiTypeCodeMsg;
                    if (!m_adamMqttConfig.SetPublishChannelTypeCodeMessageAI(szValue.Trim()))
                    {
                        MessageBox.Show("Failed to set Publish Message of AI Type Code");
                        return;
                    }
                }
                for (int i = 0; i < m_AiChannelAmount; i++)
                {
                    szValue = param.AiPublishMsg[i];
                    if (szValue == null)
                    {
                        szValue = "";
                    }
                    if (!m_adamMqttConfig.SetPublishChannelPublishMaskAI(i, szValue.Trim()))
                    {
                        MessageBox.Show("Failed to set AI message. CH: " + i.ToString());
                        return;
                    }
                    if (param.AiPublishStatus.GetLength(0) > 0)
                    {
                        szValue = param.AiPublishStatus[i];
                        if (szValue == null)
                        {
                            szValue = "";
                        }
                        if (!m_adamMqttConfig.SetPublishChannelPublishStatusAI(i, szValue.Trim()))
                        {
                            MessageBox.Show("Failed to set AI status. CH: " + i.ToString());
                            return;
                        }
                    }
                    // The null check comes after encoding because UrlEncodeMqttTopicPropertyBag
                    // passes a null topic straight through.
                    szValue = UrlEncodeMqttTopicPropertyBag(param.AiPublishTopicTypeCode[i]);
                    if (szValue == null)
                    {
                        szValue = "";
                    }
                    if (!m_adamMqttConfig.SetPublishChannelTopicTypeCodeAI(i, szValue.Trim()))
                    {
                        MessageBox.Show("Failed to set Publish Topic of AI Type Code. CH: " + i.ToString());
                        return;
                    }
                }

                // Same pattern as AI: one AO type-code message, then per-channel mask, status and
                // type-code topic.
                if (param.AoPublishMsg.GetLength(0) > 0)
                {
                    szValue = param.UserAoTypeCodeMsg;
                    if (!m_adamMqttConfig.SetPublishChannelTypeCodeMessageAO(szValue.Trim()))
                    {
                        MessageBox.Show("Failed to set Publish Message of AO Type Code");
                        return;
                    }
                }
                for (int i = 0; i < m_AoChannelAmount; i++)
                {
                    szValue = param.AoPublishMsg[i];
                    if (szValue == null)
                    {
                        szValue = "";
                    }
                    if (!m_adamMqttConfig.SetPublishChannelPublishMaskAO(i, szValue.Trim()))
                    {
                        MessageBox.Show("Failed to set AO message. CH: " + i.ToString());
                        return;
                    }
                    if (param.AoPublishStatus.GetLength(0) > 0)
                    {
                        szValue = param.AoPublishStatus[i];
                        if (szValue == null)
                        {
                            szValue = "";
                        }
                        if (!m_adamMqttConfig.SetPublishChannelPublishStatusAO(i, szValue.Trim()))
                        {
                            MessageBox.Show("Failed to set AO status. CH: " + i.ToString());
                            return;
                        }
                    }
                    szValue = UrlEncodeMqttTopicPropertyBag(param.AoPublishTopicTypeCode[i]);
                    if (szValue == null)
                    {
                        szValue = "";
                    }
                    if (!m_adamMqttConfig.SetPublishChannelTopicTypeCodeAO(i, szValue.Trim()))
                    {
                        MessageBox.Show("Failed to set Publish Topic of AO Type Code. CH: " + i.ToString());
                        return;
                    }
                }

                if (!m_adamMqttConfig.SavePublishChannelSettings())
                {
                    MessageBox.Show("Failed to Save user define table in flash.");
                    return;
                }

                MessageBox.Show("Set Advanced MQTT done!", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception)
            {
                MessageBox.Show("Set Advanced MQTT Failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns true for null or "" only; a whitespace-only field counts as filled even though
        /// callers trim it to empty before sending.
        /// </summary>
        private bool IsMqttFieldEmpty(string mqttField)
        {
            if (mqttField == null || mqttField == "")
            {
                mqttField = "";
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes the subscribe table for the AI, DO and AO sections that the device has channels
        /// for, then decides the subscribe enable flag and saves. bMqttTextEntered is set when any
        /// written field is empty. In that case a requested enable is forced to false with a
        /// notice, and the success message is suppressed. Empty fields are still written and saved.
        /// </summary>
        private void SettinqMqttAdvanced_ApplyAdvSubSettingsClick(SettinqMqttAdvanced.MqttAdvSubParam param)
        {
            string szVale;
            bool bMqttTextEntered = false;
            bool bEnable = false;
            try
            {
                if (m_AiChannelAmount != 0)
                {
                    if (IsMqttFieldEmpty(param.SubMsgAITypeCode))
                    {
                        bMqttTextEntered = true;
                    }
                    // The ?? "" guard lets null fields reach the device as empty strings instead
                    // of throwing on Trim.
                    if (!m_adamMqttConfig.SetPublishChannelSubMConfigAI((param.SubMsgAITypeCode ?? "").Trim()))
                    {
                        MessageBox.Show("Failed to set the subscribe AI type message.");
                        return;
                    }
                    for (int i = 0; i < m_AiChannelAmount; i++)
                    {
                        szVale = param.SubscribeAiTypeCode[i];
                        if (IsMqttFieldEmpty(szVale))
                        {
                            bMqttTextEntered = true;
                        }
                        if (!m_adamMqttConfig.SetPublishChannelSubTypeConfigAI(i, (szVale ?? "").Trim()))
                        {
                            MessageBox.Show("Failed to set the subscribe AI type topic. CH: " + i.ToString());
                            return;
                        }
                    }
                }

                if (m_DoChannelAmount > 0)
                {
                    if (IsMqttFieldEmpty(param.DoMessageControl))
                    {
                        bMqttTextEntered = true;
                    }
                    if (!m_adamMqttConfig.SetPublishChannelSubMControlDO((param.DoMessageControl ?? "").Trim()))
                    {
                        MessageBox.Show("Failed to set the subscribe DO control message.");
                        return;
                    }
                    for (int i = 0; i < m_DoChannelAmount; i++)
                    {
                        szVale = param.SubscribeDoTopic[i];
                        if (IsMqttFieldEmpty(szVale))
                        {
                            bMqttTextEntered = true;
                        }
                        if (!m_adamMqttConfig.SetPublishChannelSubTopicControlDO(i, (szVale ?? "").Trim()))
                        {
                            MessageBox.Show("Failed to set Subscribe DO Control topic. CH: " + i.ToString() + ", The format of topic name is incorrect.");
                            return;
                        }
                    }
                }

                if (m_AoChannelAmount > 0)
                {
                    if (IsMqttFieldEmpty(param.AoMessageControl))
                    {
                        bMqttTextEntered = true;
                    }
                    if (!m_adamMqttConfig.SetPublishChannelSubMAoControlMsg((param.AoMessageControl ?? "").Trim()))
                    {
                        MessageBox.Show("Failed to set the subscribe AO control message.");
                        return;
                    }
                    if (IsMqttFieldEmpty(param.SubMsgAoTypeCode))
                    {
                        bMqttTextEntered = true;
                    }
                    if (!m_adamMqttConfig.SetPublishChannelSubMAoConfigMsg((param.SubMsgAoTypeCode ?? "").Trim()))
                    {
                        MessageBox.Show("Failed to set the subscribe AO type message.");
                        return;
                    }
                    // AO needs two per-channel lists, type-code topics and control topics, and
                    // both are indexed up to m_AoChannelAmount.
                    for (int i = 0; i < m_AoChannelAmount; i++)
                    {
                        szVale = param.SubscribeAoTypeCode[i];
                        if (IsMqttFieldEmpty(szVale))
                        {
                            bMqttTextEntered = true;
                        }
                        if (!m_adamMqttConfig.SetPublishChannelSubTypeAoConfig(i, (szVale ?? "").Trim()))
                        {
                            MessageBox.Show("Failed to set the subscribe AO type topic . CH: " + i.ToString());
                            return;
                        }
                    }
                    for (int i = 0; i < m_AoChannelAmount; i++)
                    {
                        szVale = param.SubscribeAoTopic[i];
                        if (IsMqttFieldEmpty(szVale))
                        {
                            bMqttTextEntered = true;
                        }
                        if (!m_adamMqttConfig.SetPublishChannelSubTopicAoControl(i, (szVale ?? "").Trim()))
                        {
                            MessageBox.Show("Failed to set Subscribe AO Control topic. CH: " + i.ToString() + ", The format of topic name is incorrect.");
                            return;
                        }
                    }
                }
                // Enable goes on only when the user asked for it and no field was empty; every
                // other case writes false.
                if (param.UserSubscribeEnable == true)
                {
                    if (bMqttTextEntered)
                    {
                        MessageBox.Show("Force User Defined MQTT disabled because there are empty fields.");
                        bEnable = false;
                    }
                    else
                    {
                        bEnable = true;
                    }
                }
                else
                {
                    bEnable = false;
                }

                // The enable flag is written after all topic fields so that it reflects the
                // empty-field check over the whole table.
                if (!m_adamMqttConfig.SetPublishChannelSupportEnable(bEnable))
                {
                    MessageBox.Show("Failed to set User defined MQTT.");
                    return;
                }

                if (!m_adamMqttConfig.SavePublishChannelSettings())
                {
                    MessageBox.Show("Failed to Save user defined settings.");
                    return;
                }
                if (!bMqttTextEntered)
                {
                    MessageBox.Show("Set Advanced MQTT done!", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Set Advanced MQTT Failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Runs even after a failure or an exception above. It reads the stored subscribe
            // enable back from the device so the checkbox on the advanced page shows the real
            // state, including a forced disable. A failed read only appends "GETMQTTEN failed;" to
            // status bar item 2.
            SettinqMqttAdvanced tabSettingAdv = null;
            int iAdvTabIndex = this.tabControlMqtt.TabPages.IndexOfKey("tabPageMqttAdv");
            if (iAdvTabIndex != -1)
            {
                tabSettingAdv = (SettinqMqttAdvanced)this.tabControlMqtt.TabPages[iAdvTabIndex].Controls[0];
                bool tabSettingAdvEnable;
                if (m_adamMqttConfig.GetPublishChannelSubscribeEnable(out tabSettingAdvEnable) == true)
                {
                    tabSettingAdv.SetMqttUserSubscribeEnable(tabSettingAdvEnable);
                }
                else
                {
                    m_statusBarMain.Items[2].Text += "GETMQTTEN failed;";
                }
            }
        }

        /// <summary>
        /// Switching the client slot clears the status text and reloads every MQTT field for the
        /// new m_mqttClientIdx through RefreshMqtt. The wait cursor is shown while it runs.
        /// </summary>
        private void cboMqttClientIdx_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.m_statusBarMain.Items[2].Text = string.Empty;
            m_mqttClientIdx = cboMqttClientIdx.SelectedIndex;
            Cursor.Current = Cursors.WaitCursor;
            RefreshMqtt();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Click fires for user clicks but not when code sets Checked, so m_userClicked tells a
        /// user change apart from one made while the form is being loaded.
        /// </summary>
        private void chkboxMqttTLSVerfiyCerDate_Click(object sender, EventArgs e)
        {
            m_userClicked = true;
        }
        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components holds designer-created components, and it is released only on an explicit
            // Dispose, not from the finalizer path.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
