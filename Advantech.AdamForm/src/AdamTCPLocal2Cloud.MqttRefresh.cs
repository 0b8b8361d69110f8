/*
 * Fills the MQTT settings pages of this control from the connected module. Topic lists are built
 * from the module's MAC, the channel counts of its type, and a topic support list chosen by
 * firmware version. Advanced publish and subscribe values are read command by command into the
 * SettinqMqttAdvanced control. Each failed read leaves its field as it was and appends "<name>
 * failed;" to status bar item 2, so one refresh can report several failures.
 * RefreshMqttPubSubServiceAdamMqtt is the entry point: it sets which parts of the page are
 * visible, arranges the tabs, refreshes each basic setting, and then refreshes the advanced tab if
 * one exists.
 */
using System;
using System.Configuration;
using System.Windows.Forms;
using Advantech.Adam;
using NLog;

using System.Net.Http;
using System.Web;
using Advantech.IOUserCtl;
using ZXing;

namespace Advantech.AdamForm
{
    public partial class AdamTCPLocal2Cloud : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Builds the publish grid in a fixed order. The data topic comes first, then the optional
        /// profile and cloud IO rows, then AO, AI, DI and DO channel rows. When channel masks are
        /// supported, each channel's checkbox is taken from the module's hex mask for that channel
        /// type.
        /// </summary>
        private void RefreshMqttBasicPublishTopicList(string szMac, Adam6000Type a6000Type, AdamMqttTopics.AdamMqttSupportList adamMqttTopics)
        {
            string recv;
            string tmp = "";
            Boolean enable = false;

            // The grid is emptied first, so refreshing again replaces the rows instead of adding
            // to them.
            dgvPublishTopic.Rows.Clear();
            dgvPublishTopic.Refresh();

            // The Enable and ChannelType columns are shown only for modules with channel-mask
            // support. The rows still carry those values either way.
            if (m_SupMqttChannelMask)
            {
                dgvPublishTopic.Columns["Enable"].Visible = true;
                dgvPublishTopic.Columns["ChannelType"].Visible = true;
            }
            else
            {
                dgvPublishTopic.Columns["Enable"].Visible = false;
                dgvPublishTopic.Columns["ChannelType"].Visible = false;
            }

            string modStr;
            // With facility numbering, the data topic is built from the facility and door numbers.
            // For facility 12 and door 3 with DoorNbrInTopic set, it ends in "/12/3/DATA". Without
            // facility numbering, the topic is formed from the MAC.
            if (m_jalvaviaSetting != null && m_jalvaviaSetting.FacilityNumSupported)
            {
                modStr = string.Format("TOPIC/ADVANTECH/{0}", m_jalvaviaSetting.FacilityNum);
                if (m_jalvaviaSetting.DoorNbrInTopic)
                {
                    modStr += string.Format("/{0}", m_jalvaviaSetting.DoorNbr);
                }
                modStr += "/DATA";
            }
            else
            {
                modStr = "Advantech/" + szMac + "/data";
            }
            if (m_SupMqttChannelMask)
            {
                dgvPublishTopic.Rows.Add(true, modStr, "ALL");
            }
            else
            {
                dgvPublishTopic.Rows.Add(false, modStr, "ALL");
            }
            // The row just added is the last one, so it is made read-only. The data topic cannot
            // be edited in the grid.
            dgvPublishTopic.Rows[dgvPublishTopic.Rows.Count - 1].ReadOnly = true;

            if (adamMqttTopics.GetPublicTopics().Profile)
            {
                dgvPublishTopic.Rows.Add(true, "Advantech/" + szMac + "/cfg/sensor/profile", "ALL");
                dgvPublishTopic.Rows[dgvPublishTopic.Rows.Count - 1].ReadOnly = true;
            }

            if (adamMqttTopics.GetPublicTopics().CloudIo)
            {
                AddCloudIoPublicTopics(ref dgvPublishTopic, szMac);
            }

            int totalChannels;
            // AO
            totalChannels = AnalogOutput.GetChannelTotal(a6000Type);
            if (totalChannels > 0)
            {
                if (m_SupMqttChannelMask)
                {
                    if (m_adamMqttConfig.GetAoChannelAmount(out recv))
                    {
                        // Converts the hex mask text to a binary string. For example, "0B" is 11,
                        // which becomes "1011". The whole received string is parsed.
                        tmp = Convert.ToString(Convert.ToInt32(recv.Substring(0, recv.Length), 16), 2);
                    }
                    else
                    {
                        m_statusBarMain.Items[2].Text += "GETMQTTAOCH failed;";
                    }
                }
                if (adamMqttTopics.GetPublicTopics().AoGenConfig)
                {
                    dgvPublishTopic.Rows.Add(true, "Advantech/" + szMac + "/cfg/sensor/ao_genconfig", "ALL");
                }
            }
            // Channel i reads the i-th character from the right of the binary string. For "1011",
            // channels 1, 2 and 4 are enabled and channel 3 is not. Channels beyond the string's
            // length are disabled. When masks are unsupported, tmp stays empty and every row
            // starts unchecked.
            for (int i = 1; i <= totalChannels; i++)
            {
                if (tmp.Length >= i)
                {
                    enable = ((tmp.Substring(tmp.Length - i, 1) == "1") ? true : false);
                }
                else
                {
                    enable = false;
                }
                // Channel topic numbers are 1-based, so the first AO channel is "ao1".
                dgvPublishTopic.Rows.Add(enable, "Advantech/" + szMac + "/cfg/sensor/ao" + i.ToString(), "AO");
                if (adamMqttTopics.GetPublicTopics().AoChannelTopic)
                {
                    AddNewMqttChannelPublicTopics(ref dgvPublishTopic, "AO", szMac, i, enable);
                }
            }
            // AI
            totalChannels = AnalogInput.GetChannelTotal(a6000Type);
            if (totalChannels > 0)
            {
                if (m_SupMqttChannelMask)
                {
                    if (m_adamMqttConfig.GetAiChannelAmount(out recv))
                    {
                        tmp = Convert.ToString(Convert.ToInt32(recv.Substring(0, recv.Length), 16), 2);
                    }
                    else
                    {
                        m_statusBarMain.Items[2].Text += "GETMQTTAICH failed;";
                    }
                }
                if (adamMqttTopics.GetPublicTopics().AiGenConfig)
                {
                    dgvPublishTopic.Rows.Add(true, "Advantech/" + szMac + "/cfg/sensor/ai_genconfig", "ALL");
                }
            }
            for (int i = 1; i <= totalChannels; i++)
            {
                if (tmp.Length >= i)
                {
                    enable = ((tmp.Substring(tmp.Length - i, 1) == "1") ? true : false);
                }
                else
                {
                    enable = false;
                }
                dgvPublishTopic.Rows.Add(enable, "Advantech/" + szMac + "/cfg/sensor/ai" + i.ToString(), "AI");
                if (adamMqttTopics.GetPublicTopics().AiChannelTopic)
                {
                    AddNewMqttChannelPublicTopics(ref dgvPublishTopic, "AI", szMac, i, enable);
                }
            }

            // DI
            totalChannels = DigitalInput.GetChannelTotal(a6000Type);
            // Counter channels are added to the DI count, so they share the DI mask and continue
            // the di1..diN numbering after the digital inputs.
            totalChannels += Counter.GetChannelTotal(a6000Type);
            if (totalChannels > 0)
            {
                if (m_SupMqttChannelMask)
                {
                    if (m_adamMqttConfig.GetDiChannelAmount(out recv))
                    {
                        tmp = Convert.ToString(Convert.ToInt32(recv.Substring(0, recv.Length), 16), 2);
                    }
                    else
                    {
                        m_statusBarMain.Items[2].Text += "GETMQTTDICH failed;";
                    }
                }
            }
            for (int i = 1; i <= totalChannels; i++)
            {
                if (tmp.Length >= i)
                {
                    enable = ((tmp.Substring(tmp.Length - i, 1) == "1") ? true : false);
                }
                else
                {
                    enable = false;
                }
                dgvPublishTopic.Rows.Add(enable, "Advantech/" + szMac + "/cfg/sensor/di" + i.ToString(), "DI");
                if (adamMqttTopics.GetPublicTopics().DiChannelTopic)
                {
                    AddNewMqttChannelPublicTopics(ref dgvPublishTopic, "DI", szMac, i, enable);
                }
            }

            // DO
            totalChannels = DigitalOutput.GetChannelTotal(a6000Type);
            if (totalChannels > 0)
            {
                if (m_SupMqttChannelMask)
                {
                    if (m_adamMqttConfig.GetDoChannelAmount(out recv))
                    {
                        tmp = Convert.ToString(Convert.ToInt32(recv.Substring(0, recv.Length), 16), 2);
                    }
                    else
                    {
                        m_statusBarMain.Items[2].Text += "GETMQTTDOCH failed;";
                    }
                }
                if (adamMqttTopics.GetPublicTopics().DoGenConfig)
                {
                    dgvPublishTopic.Rows.Add(true, "Advantech/" + szMac + "/cfg/sensor/do_genconfig", "ALL");
                }
            }
            for (int i = 1; i <= totalChannels; i++)
            {
                if (tmp.Length >= i)
                {
                    enable = ((tmp.Substring(tmp.Length - i, 1) == "1") ? true : false);
                }
                else
                {
                    enable = false;
                }
                dgvPublishTopic.Rows.Add(enable, "Advantech/" + szMac + "/cfg/sensor/do" + i.ToString(), "DO");
                if (adamMqttTopics.GetPublicTopics().DoChannelTopic)
                {
                    AddNewMqttChannelPublicTopics(ref dgvPublishTopic, "DO", szMac, i, enable);
                }
            }
        }

        /// <summary>
        /// Adds the four fixed control and OTA topics as single-column rows. They do not depend on
        /// channel counts.
        /// </summary>
        private void AddCloudIoSubscribeTopics(ref System.Windows.Forms.DataGridView dgv, String szMac)
        {
            dgv.Rows.Add("Advantech/" + szMac + "/ctl/NetworkSetting");
            dgv.Rows.Add("Advantech/" + szMac + "/ctl/AccessControl");
            dgv.Rows.Add("Advantech/" + szMac + "/ctl/UserDefMBAddr");
            dgv.Rows.Add("Advantech/" + szMac + "/ota");
        }

        private void AddNewMqttChannelSubscribeTopics(ref System.Windows.Forms.DataGridView dgv, String chType, String szMac, int chIdx)
        {
            // For chType "DO" and chIdx 2, this adds ".../ctl/sensor/do_value/do2" and
            // ".../ctl/sensor/do_config/do2". The type is lower-cased in both places.
            dgv.Rows.Add("Advantech/" + szMac + string.Format("/ctl/sensor/{0}_value/{1}{2}", chType.ToLower(), chType.ToLower(), chIdx));
            dgv.Rows.Add("Advantech/" + szMac + string.Format("/ctl/sensor/{0}_config/{1}{2}", chType.ToLower(), chType.ToLower(), chIdx));
        }

        /// <summary>
        /// Builds the subscribe grid in this order: cloud IO topics, DI, DO, AO, AI, and finally a
        /// second AO pass. DI channels add rows only when per-channel DI topics are supported. The
        /// other types always add their base per-channel row and, when supported, a genconfig row
        /// and the per-channel value and config topics.
        /// </summary>
        private void RefreshMqttBasicSubscribeTopicList(string szMac, Adam6000Type a6000Type, byte[] deviceID, AdamMqttTopics.AdamMqttSupportList adamMqttTopics)
        {
            dgvSubscribeTopic.Rows.Clear();
            dgvSubscribeTopic.Refresh();

            //Set ReadOnly
            dgvSubscribeTopic.Columns["BasicSubscribeTopic"].ReadOnly = true;

            if (adamMqttTopics.GetSubscribeTopics().CloudIo)
            {
                AddCloudIoSubscribeTopics(ref dgvSubscribeTopic, szMac);
            }

            // DI
            int totalChannels = DigitalInput.GetChannelTotal(a6000Type);
            if (totalChannels > 0)
            {
                for (int i = 1; i <= totalChannels; i++)
                {
                    if (adamMqttTopics.GetSubscribeTopics().DiChannelTopic)
                    {
                        AddNewMqttChannelSubscribeTopics(ref dgvSubscribeTopic, "DI", szMac, i);
                    }
                }
            }

            // DO
            totalChannels = DigitalOutput.GetChannelTotal(a6000Type);
            // For this device ID on this hardware type the DO count is forced to zero. That
            // suppresses both the DO genconfig row and every DO row below.
            if (deviceID[0] == 0x60 && deviceID[1] == 24 && UtClass.IsM4AdamHwardware(m_iHardwareType))
                totalChannels = 0;  // A6051 has no channel DO set topic

            // A genconfig row is added only when the module has channels of that type and the
            // support list allows it.
            if (totalChannels > 0 && adamMqttTopics.GetSubscribeTopics().DoGenConfig)
            {
                dgvSubscribeTopic.Rows.Add("Advantech/" + szMac + "/ctl/sensor/do_genconfig");
            }

            for (int i = 1; i <= totalChannels; i++)
            {
                dgvSubscribeTopic.Rows.Add("Advantech/" + szMac + "/ctl/do" + i.ToString());
                if (adamMqttTopics.GetSubscribeTopics().DoChannelTopic)
                {
                    AddNewMqttChannelSubscribeTopics(ref dgvSubscribeTopic, "DO", szMac, i);
                }
            }

            // AO
            totalChannels = AnalogOutput.GetChannelTotal(a6000Type);
            if (totalChannels > 0 && adamMqttTopics.GetSubscribeTopics().AoGenConfig)
            {
                dgvSubscribeTopic.Rows.Add("Advantech/" + szMac + "/ctl/sensor/ao_genconfig");
            }
            for (int i = 1; i <= totalChannels; i++)
            {
                dgvSubscribeTopic.Rows.Add("Advantech/" + szMac + "/ctl/ao" + i.ToString());
                if (adamMqttTopics.GetSubscribeTopics().AoChannelTopic)
                {
                    AddNewMqttChannelSubscribeTopics(ref dgvSubscribeTopic, "AO", szMac, i);
                }
            }


            // AI
            totalChannels = AnalogInput.GetChannelTotal(a6000Type);
            if (totalChannels > 0 && adamMqttTopics.GetSubscribeTopics().AiGenConfig)
            {
                dgvSubscribeTopic.Rows.Add("Advantech/" + szMac + "/ctl/sensor/ai_genconfig");
            }
            for (int i = 1; i <= totalChannels; i++)
            {
                // AI rows use the "/set/sensor/" path, unlike the "/ctl/" path used for DO and AO.
                dgvSubscribeTopic.Rows.Add("Advantech/" + szMac + "/set/sensor/ai" + i.ToString());
                if (adamMqttTopics.GetSubscribeTopics().AiChannelTopic)
                {
                    AddNewMqttChannelSubscribeTopics(ref dgvSubscribeTopic, "AI", szMac, i);
                }
            }


            // AO
            totalChannels = AnalogOutput.GetChannelTotal(a6000Type);
            // This second AO pass appends one "/set/sensor/ao" row per channel after all the AI
            // rows.
            for (int i = 1; i <= totalChannels; i++)
            {
                dgvSubscribeTopic.Rows.Add("Advantech/" + szMac + "/set/sensor/ao" + i.ToString());
            }
        }

        /// <summary>
        /// Reads the MAC and device ID of the module selected by m_iIndex in adamList. Refreshes
        /// both QoS settings, then fetches the firmware version, which selects the topic support
        /// list passed to both list builders. Finally it sets the will topic.
        /// </summary>
        private void RefreshMqttBasicTopicSetting()
        {
            AdamInformation laList = (AdamInformation)adamList[m_iIndex];
            byte[] deviceID;
            byte[] mac;
            string szMac = null;
            deviceID = laList.DeviceID;
            mac = laList.Mac;
            // Six bytes become twelve uppercase hex digits with no separators. For example, 01 02
            // 0A FF 10 20 becomes "01020AFF1020".
            szMac = mac[0].ToString("X02") + mac[1].ToString("X02") + mac[2].ToString("X02") + mac[3].ToString("X02") + mac[4].ToString("X02") + mac[5].ToString("X02");
            RefreshMqttBasicPublishQos();
            RefreshMqttBasicSubscribeQos();
            string fwVer = "";
            adamUDP.Configuration().GetFirmwareVer(out fwVer);
            AdamMqttTopics.AdamMqttSupportList adamMqttTopics = GetEdgeHubTopicSupportList(m_adam6000Type, fwVer);

            RefreshMqttBasicPublishTopicList(szMac, m_adam6000Type, adamMqttTopics);
            RefreshMqttBasicSubscribeTopicList(szMac, m_adam6000Type, deviceID, adamMqttTopics);

            // Enable time stamp without RTC
            if (m_SupportTimeStampWoRTC)
            {
                RefreshMqttBasicEnableTimeStampWoRTC();
            }

            if (m_jalvaviaSetting != null && m_jalvaviaSetting.FacilityNumSupported)
            {
                //TOPIC/ADVANTECH/<Facility Number>/<Door Number>/HEARTBEAT
                string topic = string.Format("TOPIC/ADVANTECH/{0}", m_jalvaviaSetting.FacilityNum);
                if (m_jalvaviaSetting.DoorNbrInTopic)
                {
                    topic += string.Format("/{0}", m_jalvaviaSetting.DoorNbr);
                }
                topic += "/HEARTBEAT";
                // The will topic follows the same form as the data topic: the facility and door
                // path ending in "/HEARTBEAT", or the MAC path ending in "Device_Status".
                txtWillTopic.Text = topic;
            }
            else
            {
                txtWillTopic.Text = "Advantech/" + szMac + "/Device_Status";
            }
        }

        /// <summary>
        /// A failed read leaves the checkbox as it was and only logs the failure.
        /// </summary>
        private void RefreshMqttBasicEnableTimeStampWoRTC()
        {
            Boolean enable;

            if (m_adamMqttConfig.GetMqttBasicEnableTimeStampWoRTC(out enable))
            {
                chbEnableTimeStamp.Checked = enable;
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GETMQTTMSGTS failed;";
            }
        }

        /// <summary>
        /// URL-decodes only the part after "/messages/events/", which is matched without regard to
        /// case. For example, "x/messages/events/a%3Db" becomes "x/messages/events/a=b". Text
        /// before the marker keeps its encoding. A topic without the marker is returned unchanged.
        /// </summary>
        private string UrlDeCodeMqttTopicPropertyBag(string szTopicName)
        {
            string strMsgTag = "/messages/events/";

            string strTemp = szTopicName;
            //Find the ID of messages/events/
            int begin = szTopicName.IndexOf(strMsgTag, StringComparison.OrdinalIgnoreCase);
            //find the UrlEncode String
            string strUrlString = "";

            if (begin != -1)
            {
                //get the urlencode string
                strUrlString = (szTopicName.Substring(begin + strMsgTag.Length));
                //urlDecode string
                string strUrlDec = HttpUtility.UrlDecode(strUrlString);
                //get the new topic
                strTemp = (szTopicName.Substring(0, begin + strMsgTag.Length) + strUrlDec);
            }
            return strTemp;
        }

        /// <summary>
        /// Reads the advanced publish settings into the given control: the general fields first,
        /// then each DI, DO, AI and AO channel. It starts by clearing status item 2, which also
        /// removes failures logged earlier in the same refresh. Each later failure is appended.
        /// </summary>
        private void RefreshAdvancedMqtt(ref SettinqMqttAdvanced settinqMqttAdvanced)
        {
            string pszBuf;
            //setting advanced page default status.
            m_statusBarMain.Items[2].Text = "";

            #region publish advanced setting

            //read advanced paramerter from module
            bool tempEnable;
            if (m_adamMqttConfig.GetPublishChannelEnable(out tempEnable))
            {
                settinqMqttAdvanced.SetMqttUserPublishEnable(tempEnable);
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GETMQTPCEN failed;";
            }
            if (m_adamMqttConfig.GetPublishChannelWdt(out pszBuf))
            {
                // Topic names that can carry URL-encoded text after "/messages/events/" are
                // decoded before display. This applies to the will topic, the DI topic and the
                // per-channel AI and AO topic type codes.
                pszBuf = UrlDeCodeMqttTopicPropertyBag(pszBuf);
                settinqMqttAdvanced.SetMqttUserWillName(pszBuf);
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GETMQTPCWT failed;";
            }
            if (m_adamMqttConfig.GetPublishChannelWdtMask(out pszBuf))
            {
                settinqMqttAdvanced.SetMqttUserWillMsg(pszBuf);
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GETMQTPCWM failed;";
            }
            if (m_adamMqttConfig.GetPublishChannelCommMask(out pszBuf))
            {
                settinqMqttAdvanced.SetMqttUserConnectMsg(pszBuf);
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GETMQTPCCM failed;";
            }
            if (m_adamMqttConfig.GetPublishChannelPublishTypeDI(out pszBuf))
            {
                pszBuf = UrlDeCodeMqttTopicPropertyBag(pszBuf);
                settinqMqttAdvanced.SetMqttUserPubTopName(pszBuf);
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GETMQTPCPTD failed;";
            }
            for (int i = 0; i < m_DiChannelAmount; i++)
            {
                if (m_adamMqttConfig.GetPublishChannelPublishMaskDI(i, out pszBuf))
                {
                    settinqMqttAdvanced.SetMqttDiPublishMsg(i, pszBuf);
                }
                else
                {
                    // The channel index is written as two hex digits, so channel 10 is logged as
                    // "0A".
                    m_statusBarMain.Items[2].Text += "GETMQTPCPMDI" + i.ToString("X02") + " failed;";
                }
                // Support for the status sub-type is probed on the first channel whose read
                // happens while support is SupportUnknown. Success marks it IsSupported and stores
                // the value. Failure marks it NotSupported, and from then on no channel reads it
                // or logs a failure. Only under IsSupported are later failures logged. DO, AI and
                // AO follow the same pattern with their own flags.
                if (settinqMqttAdvanced.IsMqttDiPublishStatusSupported() == Advantech.IOUserCtl.MqttFieldSupported.SupportUnknown)
                {
                    if (m_adamMqttConfig.GetPublishChannelPublishSubTypeDI(i, out pszBuf))
                    {
                        settinqMqttAdvanced.SetMqttDiPublishStatusSupport(Advantech.IOUserCtl.MqttFieldSupported.IsSupported);
                        settinqMqttAdvanced.SetMqttDiPublishStatus(i, pszBuf);
                    }
                    else
                    {
                        settinqMqttAdvanced.SetMqttDiPublishStatusSupport(Advantech.IOUserCtl.MqttFieldSupported.NotSupported);
                    }
                }
                else if (settinqMqttAdvanced.IsMqttDiPublishStatusSupported() == Advantech.IOUserCtl.MqttFieldSupported.IsSupported)
                {
                    if (m_adamMqttConfig.GetPublishChannelPublishSubTypeDI(i, out pszBuf))
                    {
                        settinqMqttAdvanced.SetMqttDiPublishStatus(i, pszBuf);
                    }
                    else
                    {
                        m_statusBarMain.Items[2].Text += "GETMQTPCPMSTDI" + i.ToString("X02") + " failed;";
                    }
                }
            }
            for (int i = 0; i < m_DoChannelAmount; i++)
            {
                if (m_adamMqttConfig.GetPublishChannelPublishMaskDO(i, out pszBuf))
                {
                    settinqMqttAdvanced.SetMqttDoPublishMsg(i, pszBuf);
                }
                else
                {
                    m_statusBarMain.Items[2].Text += "GETMQTPCPMDO" + i.ToString("X02") + " failed;";
                }
                if (settinqMqttAdvanced.IsMqttDoPublishStatusSupported() == Advantech.IOUserCtl.MqttFieldSupported.SupportUnknown)
                {
                    if (m_adamMqttConfig.GetPublishChannelPublishSubTypeDO(i, out pszBuf))
                    {
                        settinqMqttAdvanced.SetMqttDoPublishStatusSupport(Advantech.IOUserCtl.MqttFieldSupported.IsSupported);
                        settinqMqttAdvanced.SetMqttDoPublishStatus(i, pszBuf);
                    }
                    else
                    {
                        settinqMqttAdvanced.SetMqttDoPublishStatusSupport(Advantech.IOUserCtl.MqttFieldSupported.NotSupported);
                    }
                }
                else if (settinqMqttAdvanced.IsMqttDoPublishStatusSupported() == Advantech.IOUserCtl.MqttFieldSupported.IsSupported)
                {
                    if (m_adamMqttConfig.GetPublishChannelPublishSubTypeDO(i, out pszBuf))
                    {
                        settinqMqttAdvanced.SetMqttDoPublishStatus(i, pszBuf);
                    }
                    else
                    {
                        m_statusBarMain.Items[2].Text += "GETMQTPCPMSTDO" + i.ToString("X02") + " failed;";
                    }
                }
            }
            // The AI type-code message is read once, and only when the module has AI channels. The
            // loop below uses the indexed overload to read each channel's topic.
            if (m_AiChannelAmount > 0)
            {
                if (m_adamMqttConfig.GetPublishChannelPublishTypeT(out pszBuf))
                {
                    settinqMqttAdvanced.SetMqttUserAITypeCodeMsg(pszBuf);
                }
                else
                {
                    m_statusBarMain.Items[2].Text += "GETMQTPCPMT failed;";
                }
            }
            for (int i = 0; i < m_AiChannelAmount; i++)
            {
                if (m_adamMqttConfig.GetPublishChannelPublishMaskAI(i, out pszBuf))
                {
                    settinqMqttAdvanced.SetMqttAiPublishMsg(i, pszBuf);
                }
                else
                {
                    m_statusBarMain.Items[2].Text += "GETMQTPCPMAI" + i.ToString("X02") + " failed;";
                }
                if (settinqMqttAdvanced.IsMqttAiPublishStatusSupported() == Advantech.IOUserCtl.MqttFieldSupported.SupportUnknown)
                {
                    if (m_adamMqttConfig.GetPublishChannelPublishSubTypeAI(i, out pszBuf))
                    {
                        settinqMqttAdvanced.SetMqttAiPublishStatusSupport(Advantech.IOUserCtl.MqttFieldSupported.IsSupported);
                        settinqMqttAdvanced.SetMqttAiPublishStatus(i, pszBuf);
                    }
                    else
                    {
                        settinqMqttAdvanced.SetMqttAiPublishStatusSupport(Advantech.IOUserCtl.MqttFieldSupported.NotSupported);
                    }
                }
                else if (settinqMqttAdvanced.IsMqttAiPublishStatusSupported() == Advantech.IOUserCtl.MqttFieldSupported.IsSupported)
                {
                    if (m_adamMqttConfig.GetPublishChannelPublishSubTypeAI(i, out pszBuf))
                    {
                        settinqMqttAdvanced.SetMqttAiPublishStatus(i, pszBuf);
                    }
                    else
                    {
                        m_statusBarMain.Items[2].Text += "GETMQTPCPMSTAI" + i.ToString("X02") + " failed;";
                    }
                }
                if (m_adamMqttConfig.GetPublishChannelPublishTypeT(i, out pszBuf))
                {
                    pszBuf = UrlDeCodeMqttTopicPropertyBag(pszBuf);
                    settinqMqttAdvanced.SetMqttAiPublishTopicTypeCode(i, pszBuf);
                }
                else
                {
                    m_statusBarMain.Items[2].Text += "GETMQTPCPTT" + i.ToString("X02") + " failed;";
                }
            }
            // Same as the AI block: one AO type-code read when AO channels exist, then per-channel
            // reads below.
            if (m_AoChannelAmount > 0)
            {
                if (m_adamMqttConfig.GetPublishChannelPublishAOMaskType(out pszBuf))
                {
                    settinqMqttAdvanced.SetMqttUserAoTypeCodeMsg(pszBuf);
                }
                else
                {
                    m_statusBarMain.Items[2].Text += "GETMQTPCPMTAO failed;";
                }
            }
            for (int i = 0; i < m_AoChannelAmount; i++)
            {
                if (m_adamMqttConfig.GetPublishChannelPublishMaskAO(i, out pszBuf))
                {
                    settinqMqttAdvanced.SetMqttAoPublishMsg(i, pszBuf);
                }
                else
                {
                    m_statusBarMain.Items[2].Text += "GETMQTPCPMAO" + i.ToString("X02") + " failed;";
                }
                if (settinqMqttAdvanced.IsMqttAoPublishStatusSupported() == Advantech.IOUserCtl.MqttFieldSupported.SupportUnknown)
                {
                    if (m_adamMqttConfig.GetPublishChannelPublishSubTypeAO(i, out pszBuf))
                    {
                        settinqMqttAdvanced.SetMqttAoPublishStatusSupport(Advantech.IOUserCtl.MqttFieldSupported.IsSupported);
                        settinqMqttAdvanced.SetMqttAoPublishStatus(i, pszBuf);
                    }
                    else
                    {
                        settinqMqttAdvanced.SetMqttAoPublishStatusSupport(Advantech.IOUserCtl.MqttFieldSupported.NotSupported);
                    }
                }
                else if (settinqMqttAdvanced.IsMqttAoPublishStatusSupported() == Advantech.IOUserCtl.MqttFieldSupported.IsSupported)
                {
                    if (m_adamMqttConfig.GetPublishChannelPublishSubTypeAO(i, out pszBuf))
                    {
                        settinqMqttAdvanced.SetMqttAoPublishStatus(i, pszBuf);
                    }
                    else
                    {
                        m_statusBarMain.Items[2].Text += "GETMQTPCPMSTAO" + i.ToString("X02") + " failed;";
                    }
                }
                if (m_adamMqttConfig.GetPublishChannelPublishAOTypeT(i, out pszBuf))
                {
                    pszBuf = UrlDeCodeMqttTopicPropertyBag(pszBuf);
                    settinqMqttAdvanced.SetMqttAoPublishTopicTypeCode(i, pszBuf);
                }
                else
                {
                    m_statusBarMain.Items[2].Text += "GETMQTPCPAOTT" + i.ToString("X02") + " failed;";
                }
            }
            #endregion
        }

        /// <summary>
        /// Fills one slot per DO channel. A failed read stores "" and logs nothing, so the array
        /// always has iAmount entries and each position matches its channel index.
        /// </summary>
        private void InitMqttAdvDataDoSubscribe(int iAmount, ref SettinqMqttAdvanced setting)
        {
            string recv;
            string[] doSubCtlMask = new string[iAmount];
            for (int i = 0; i < iAmount; i++)
            {
                if (m_adamMqttConfig.GetPublishChannelControlStatus(i, out recv))
                {
                    doSubCtlMask[i] = recv;
                }
                else
                {
                    doSubCtlMask[i] = "";
                }
            }

            setting.initMqttAdvDoSubscribe(ref doSubCtlMask);
        }

        /// <summary>
        /// Same pattern as the DO version, using the per-channel AI config read. Failed channels
        /// become empty strings.
        /// </summary>
        private void InitMqttAdvDataAiSubcribe(int iAmount, ref SettinqMqttAdvanced setting)
        {
            string recv;
            string[] aiSubCtlMask = new string[iAmount];
            for (int i = 0; i < iAmount; i++)
            {
                if (m_adamMqttConfig.GetPublishChannelConfig(i, out recv))
                {
                    aiSubCtlMask[i] = recv;
                }
                else
                {
                    aiSubCtlMask[i] = "";
                }
            }

            setting.InitMqttAdvAiSubscribe(ref aiSubCtlMask);
        }

        /// <summary>
        /// Makes two passes, first over the config values and then over the control values. Both
        /// arrays are iAmount long, with "" for any failed read, and both are handed to the control
        /// together.
        /// </summary>
        private void InitMqttAdvDataAoSubcribe(int iAmount, ref SettinqMqttAdvanced setting)
        {
            string recv;
            string[] aoSubCfgMask = new string[iAmount];
            string[] aoSubCtlMask = new string[iAmount];
            for (int i = 0; i < iAmount; i++)
            {
                if (m_adamMqttConfig.GetPublishChannelAoConfig(i, out recv))
                {
                    aoSubCfgMask[i] = recv;
                }
                else
                {
                    aoSubCfgMask[i] = "";
                }
            }

            for (int i = 0; i < iAmount; i++)
            {
                if (m_adamMqttConfig.GetPublishChannelAoControl(i, out recv))
                {
                    aoSubCtlMask[i] = recv;
                }
                else
                {
                    aoSubCtlMask[i] = "";
                }
            }

            setting.InitMqttAdvAoSubscribe(ref aoSubCfgMask, ref aoSubCtlMask);//設定頁面初始值
        }

        /// <summary>
        /// Reads the subscribe side of the advanced page. AI data is read when AI channels exist,
        /// AO config and control data when AO channels exist, then the subscribe enable state, then
        /// DO control data when DO channels exist. Unlike RefreshAdvancedMqtt, it appends to the
        /// status text without clearing it.
        /// </summary>
        public void RefreshAdvancedSubscribe(ref SettinqMqttAdvanced settinqMqttAdvanced)
        {
            string pszBuf;

            #region Subscriber setting

            if (m_AiChannelAmount > 0)
            {
                InitMqttAdvDataAiSubcribe(m_AiChannelAmount, ref settinqMqttAdvanced);
                if (m_adamMqttConfig.GetPublishChannelSubMConfig(out pszBuf))
                {
                    settinqMqttAdvanced.SetSubMsgAITypeCode(pszBuf);
                }
                else
                {
                    m_statusBarMain.Items[2].Text += "GETMQTPCSMCFG failed;";
                }
            }
            if (m_AoChannelAmount > 0)
            {
                InitMqttAdvDataAoSubcribe(m_AoChannelAmount, ref settinqMqttAdvanced);
                if (m_adamMqttConfig.GetPublishChannelSubMAoConfig(out pszBuf))
                {
                    settinqMqttAdvanced.SetSubMsgAoTypeCode(pszBuf);
                }
                else
                {
                    m_statusBarMain.Items[2].Text += "GETMQTPCSMAOCFG failed;";
                }

                if (m_adamMqttConfig.GetPublishChannelSubMAoControl(out pszBuf))
                {
                    settinqMqttAdvanced.SetMqttAoMessageControl(pszBuf);
                }
                else
                {
                    m_statusBarMain.Items[2].Text += "GETMQTPCSMAOCTL failed;";
                }
            }
            bool tempEnable;
            bool bSupportEnable;
            // The second out value is the one passed to the control as the subscribe enable state.
            if (m_adamMqttConfig.GetPublishChannelSupportEnable(out tempEnable, out bSupportEnable))
            {
                settinqMqttAdvanced.SetMqttUserSubscribeEnable(bSupportEnable);
            }
            else
            {
                m_statusBarMain.Items[2].Text += "GETMQTTEN failed;";
            }
            if (m_DoChannelAmount > 0)
            {
                if (m_adamMqttConfig.GetPublishChannelSubMControl(out pszBuf))
                {
                    settinqMqttAdvanced.SetMqttDoMessageControl(pszBuf);
                }
                else
                {
                    m_statusBarMain.Items[2].Text += "GETMQTPCSMCTL failed;";
                }
                InitMqttAdvDataDoSubscribe(m_DoChannelAmount, ref settinqMqttAdvanced);
            }
            #endregion
        }

        /// <summary>
        /// Entry point for the MQTT pub/sub service. It shows the settings panel and the optional
        /// parts the module supports, then puts the tabs in order. Next it refreshes the host, TLS,
        /// credentials, timing, retain and publish settings, then the topic lists, and finally the
        /// advanced tab if it is present.
        /// </summary>
        private void RefreshMqttPubSubServiceAdamMqtt()
        {
            panelMqttSetting.Visible = true;
            tabCtrlMqttConnSetting.SelectedTab = tabMqttHostSetting;
            SetMqttRetainMsgVisible(true);
            SetMqttHeartBeatVisible(true, true);
            btnJalvaviaSetting.Visible = m_jalvaviaSetting != null;
            SetMqttIoChangeTsVisable(m_mqttIoChangeTsSupported);
            SetMqttWdtFsvVisible(m_mqttWdtFsvSupported);
            SetMqttPublishModeVisible(m_mqttPublishModeSupported, m_mqttDataThresholdSupported);
            panelTlsCertificate.Visible = true;

            // Detaching both pages and attaching them again puts Basic before Adv, because setting
            // Parent appends a page to the end of TabPages. The tab control is hidden while the
            // pages move.
            if (tabControlMqtt.TabPages.IndexOf(tabPageMqttAdv) != -1)
            {
                tabControlMqtt.Visible = false;
                tabPageMqttBasic.Parent = null;
                tabPageMqttAdv.Parent = null;
                tabPageMqttBasic.Parent = tabControlMqtt;
                tabPageMqttAdv.Parent = tabControlMqtt;
                tabControlMqtt.Visible = true;
            }
            else
            {
                tabControlMqtt.Visible = false;
                tabPageMqttBasic.Parent = tabControlMqtt;
                tabControlMqtt.Visible = true;
            }
            tabControlMqtt.Visible = true;
            RefrechMqttHostTls(true);
            RefreshMqttUserName();
            RefreshMqttPassword();
            RefreshMqttHeartbeat();
            RefreshMqttDeadBand();
            RefreshMqttInterval();
            RefreshMqttRetain();
            if (m_jalvaviaSetting != null)
            {
                // The facility-specific settings are refreshed only when m_jalvaviaSetting exists,
                // matching the button visibility set above.
                RefreshMqttWalmOdm();
            }
            if (m_mqttIoChangeTsSupported)
            {
                RefreshMqttIoChangeTs();
            }
            RefreshMqttWdtFsv();
            RefreshMqttPublishMode();
            RefreshMqttBasicTopicSetting();
            SettinqMqttAdvanced settinqMqttAdvanced = null;

            // The page is found by its Name key. Its first child control is cast to
            // SettinqMqttAdvanced, so the cast throws if another control is first.
            int iSel = tabControlMqtt.TabPages.IndexOfKey("tabPageMqttAdv");
            if (iSel != -1)
            {
                settinqMqttAdvanced = (SettinqMqttAdvanced)tabControlMqtt.TabPages[iSel].Controls[0];
                RefreshAdvancedMqtt(ref settinqMqttAdvanced);
                RefreshAdvancedSubscribe(ref settinqMqttAdvanced);
                settinqMqttAdvanced.SetAnnotationText(false);
                // Advanced settings can be applied only while the cloud status is MqttEnabled.
                bool isEnabled = (m_CloudStatusCheck == CloudStatusCheckEnum.MqttEnabled);
                settinqMqttAdvanced.SetSettingAppliable(isEnabled);
            }

        }
        /// <summary>
        /// Only hides the panel. The values and grids in it are left as they are.
        /// </summary>
        private void RefreshMqttPubSubServiceDisable()
        {
            panelMqttSetting.Visible = false;
        }

        /// <summary>
        /// Reads the module's SNTP time and shows it. A failed read reports the failing call. Text
        /// that DateTime.Parse cannot read under the current culture reports an invalid format
        /// instead.
        /// </summary>
        private void btnGetTime_Click(object sender, EventArgs e)
        {
            string szRecv;
            if (adamUDP.Configuration().GetSntpTime(out szRecv))
            {
                try
                {
                    DateTime myDate = DateTime.Parse(szRecv);
                    System.Windows.Forms.MessageBox.Show("The time in module is " + myDate.ToString() + " (local time)", "Get time from ADAM", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                }
                catch
                {
                    System.Windows.Forms.MessageBox.Show("The data format is invalid!", "Get time from ADAM", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("GetSntpTime() failed!", "Get time from ADAM", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
    }
}
