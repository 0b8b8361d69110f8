/*
 * Exercises pages and configuration classes that a module window offers only for modules with a
 * given feature. They run against a fake module on a loopback UDP socket whose replies come from a
 * per-test table. Commands missing from the table are refused with "?01", except SET commands,
 * which are accepted with ">01". A test therefore lists only the replies it depends on, and can
 * change one mid-test to flip a result. Private members are reached by reflection: fields through
 * EthernetModulePagesTests.Field and methods through Call. Each test disconnects the socket inside
 * its using block, before the UdpClient is disposed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.AdamForm;
using Xunit;

namespace AdamNET.Tests.AdvantechAdamForm
{
    /// <summary>The pages a module window shows only for a module with the feature: SNTP, enhanced
    /// password, MQTT advanced, SNMP, a 6024 on M4 hardware, DNS, Azure, two brokers.</summary>
    public class ModuleFeaturePagesTests
    {
        // A module on a loopback UDP port answering from the given replies (the rest refused), with every command kept.
        private static AdamSocket Module(UdpClient device, List<string> sent, Dictionary<string, string> replies)
        {
            return EthernetModulePagesTests.Module(device, cmd =>
            {
                string reply;
                // Every command is recorded, answered or not, so tests can check what was sent
                // even when the reply was a refusal.
                lock (sent)
                    sent.Add(cmd);
                return replies.TryGetValue(cmd, out reply) ? reply : cmd.StartsWith("%01SET") ? ">01" : "?01";
            });
        }

        private static object Call(object target, string method, params object[] args)
        {
            // GetMethod by name alone throws AmbiguousMatchException if the method is overloaded,
            // and returns null (so Invoke throws) if it does not exist. Arguments are passed
            // positionally.
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
        }

        /// <summary>
        /// Builds the cloud page for a 6060 module with a one-entry module list at index 0. The
        /// constructor takes the status strip and the list by ref.
        /// </summary>
        private static AdamTCPLocal2Cloud CloudPage(AdamSocket udp)
        {
            StatusStrip status = EthernetModulePagesTests.NewStatusStrip();
            AdamInformation info = new AdamInformation { DeviceName = "6060" };
            info.DeviceID = new byte[] { 0x60, 0x60 };
            ArrayList list = new ArrayList { info };
            return new AdamTCPLocal2Cloud(udp, Adam6000Type.Adam6060, ref status, 0, ref list, new[] { 100, 100, 100, 1000 });
        }

        [Fact]
        public void SntpTabShowsTheIntervalInDaysHoursMinutesAndTheNextSyncFromTheModulesClock()
        {
            using (UdpClient device = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                AdamSocket udp = Module(device, new List<string>(), new Dictionary<string, string>
                {
                    { "$01?SntpServerAddr", "!01ntp.lan" }, { "$01?SntpPollInterval", "!0190061" },
                    { "$01?SntpTime", "!012026-01-02T03:04:05Z" }, { "$01?SntpNextUpdate", "!0160" },
                });
                using (AdamTCPLocal2Cloud page = CloudPage(udp))
                {
                    // The SNTP tab being among the tab control's pages shows that the page offered
                    // it for this module.
                    Assert.Contains(EthernetModulePagesTests.Field<TabPage>(page, "tabPageSntp"), EthernetModulePagesTests.Field<TabControl>(page, "tabControlCloud").TabPages.Cast<TabPage>());
                    Call(page, "RefreshSntp");
                    Assert.Equal("ntp.lan", EthernetModulePagesTests.Field<TextBox>(page, "txtSntpServerAddr").Text);
                    // 90061 s: 1 day, 1 hour and 61 s, rounded up to 2 minutes
                    Assert.Equal(new decimal[] { 1, 1, 2 }, new[] { "numUdDay", "numUdHour", "numUdMin" }.Select(n => EthernetModulePagesTests.Field<NumericUpDown>(page, n).Value));
                    // The expected next sync is the module's clock, parsed to local time, plus the
                    // "!0160" reply of 60 seconds. It is formatted with the default DateTime
                    // format of the current culture.
                    Assert.Equal(DateTime.Parse("2026-01-02T03:04:05Z").AddSeconds(60).ToString(), EthernetModulePagesTests.Field<TextBox>(page, "txtSntpNextTime").Text);
                }
                udp.Disconnect();
            }
        }

        [Fact]
        public void EnhancedPasswordSendsEachCharacterMaskedAfterItsLengthAndReadsTheFormat()
        {
            using (UdpClient device = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                // "12" -> 02 0E0D, "Ab1" -> 03 7E5D0E (each character XOR 0x3F)
                AdamSocket udp = Module(device, new List<string>(), new Dictionary<string, string>
                {
                    { "$01PWE", "!01PWE1" }, { "$01PWF", "!01PWF1001020304" }, { "$01PW3020E0D037E5D0E", "!01" },
                });
                AdamEnhancedPswd enhanced = new AdamEnhancedPswd(udp);
                bool on;
                PasswordFormat format;
                // The trailing 1 in the PWE reply reads as enabled.
                Assert.True(enhanced.GetEnhancedPswdEnabled(out on) && on);
                Assert.True(enhanced.GetPasswordFormat(out format));
                // The PWF reply's digits "1001020304" are read as two-digit fields in order. 10,
                // 01, 02, 03 and 04 give a minimum length of 10, then 1 upper-case letter, 2
                // lower-case letters, 3 digits and 4 special characters.
                Assert.Equal(new PasswordFormat { MinLength = 10, MinUpperCase = 1, MinLowerCase = 2, MinDigits = 3, MinSpecialChars = 4 }, format);
                // ChangePassword succeeds only because this exact encoded command is in the table;
                // any other encoding would get "?01".
                Assert.True(enhanced.ChangePassword("12", "Ab1"));
                // No verify command is in the table, so the module refuses it and VerifyPassword
                // returns false.
                Assert.False(enhanced.VerifyPassword("12"));
                udp.Disconnect();
            }
        }

        [Fact]
        public void MqttAdvancedPageIsOfferedOnlyWhenTheSubscribeSwitchAnswersOnOrOff()
        {
            using (UdpClient device = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                Dictionary<string, string> replies = new Dictionary<string, string> { { "%01GETMQTPCSEN", "!00" } };
                AdamSocket udp = Module(device, new List<string>(), replies);
                AdamMqttConfig config = new AdamMqttConfig(udp);
                bool supported, enabled;
                // With "!00" the call succeeds and reports the feature supported but switched off.
                Assert.True(config.GetPublishChannelSupportEnable(out supported, out enabled) && supported && !enabled);
                replies["%01GETMQTPCSEN"] = "!02";
                // With "!02", which is neither on nor off, the call fails and reports the feature
                // unsupported, so the advanced page is not offered.
                Assert.False(config.GetPublishChannelSupportEnable(out supported, out enabled) || supported);
                udp.Disconnect();
            }
        }

        [Fact]
        public void TwoBrokerFirmwareNamesTheBrokerInTheEdgeHubAndAzureSwitches()
        {
            using (UdpClient device = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                List<string> sent = new List<string>();
                Dictionary<string, string> replies = new Dictionary<string, string>
                {
                    { "$01?ModuleName", "!016060" }, { "$01?FirmwareVer", "!01D6.16B02" }, { "%01GETWPMPENB1", "!01" },
                };
                AdamSocket udp = Module(device, sent, replies);
                AdamMqttConfig config = new AdamMqttConfig(udp);
                bool enabled;
                // Dual-broker support follows from the model and firmware replies. D6.16B02 turns
                // it on; D6.16B01, checked below on a fresh config, does not.
                Assert.True(config.IsSupportDualBroker);
                // Broker 1's PMB switch reads as enabled from a bare "!01" acknowledgement.
                Assert.True(config.GetWisePaaSPmbEnable(1, out enabled) && enabled);
                Assert.True(config.SetAzureHubEnable(0, true));
                // The broker number appears in the Azure command, and the SET is accepted through
                // the fake's default ">01".
                Assert.Contains("%01SETAHB0EN01", sent);
                replies["$01?FirmwareVer"] = "!01D6.16B01";
                // A fresh config is created so the changed firmware reply is read.
                Assert.False(new AdamMqttConfig(udp).IsSupportDualBroker);
                udp.Disconnect();
            }
        }

        [Fact]
        public void AzureConnectionStringIsSentWithTheHubAddressTokenAndDeviceItNames()
        {
            using (UdpClient device = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                List<string> sent = new List<string>();
                AdamSocket udp = Module(device, sent, new Dictionary<string, string>());
                using (AdamTCPLocal2Cloud page = CloudPage(udp))
                {
                    string connection = "HostName=hub.example.net;DeviceId=dev1;SharedAccessKey=c2VjcmV0";
                    // Invoke writes by-ref and out results back into this array, so args[3] holds
                    // the device ID after the call.
                    object[] args = { connection, null, false, "" };
                    Assert.True((bool)typeof(AdamTCPLocal2Cloud).GetMethod("SetAzureConnectionString", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(page, args));
                    Assert.Equal("dev1", args[3]);
                    // No replies are configured, so every SET succeeds through the fake's default
                    // and all four commands reach the list.
                    Assert.Contains("%01SETAHCS" + connection, sent);
                    // The address command is the HostName value with port 8883 appended, and the
                    // ID command is the DeviceId value; both are parsed from the connection
                    // string.
                    Assert.Contains("%01SETAHADhub.example.net:8883", sent);
                    Assert.Contains("%01SETAHIDdev1", sent);
                    // The password is a generated shared access signature for the hub. Only its
                    // fixed start is compared, because the signature is computed.
                    Assert.Contains(sent, c => c.StartsWith("%01SETAHPWSharedAccessSignature sr=hub.example.net&sig="));
                }
                udp.Disconnect();
            }
        }

        [Fact]
        public void MqttAdvancedPageShowsAWillTopicEndingWithTheEventsPath()
        {
            using (UdpClient device = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                // This reply has no address after the "!", unlike most replies here, and the whole
                // remainder becomes the will topic.
                AdamSocket udp = Module(device, new List<string>(), new Dictionary<string, string> { { "%01GETMQTPCWT", "!devices/dev1/messages/events/" } });
                using (AdamTCPLocal2Cloud page = CloudPage(udp))
                {
                    // The advanced MQTT control is the first control on its tab page, and it is
                    // passed to RefreshAdvancedMqtt as the argument.
                    Advantech.IOUserCtl.SettinqMqttAdvanced advanced = (Advantech.IOUserCtl.SettinqMqttAdvanced)EthernetModulePagesTests.Field<TabPage>(page, "tabPageMqttAdv").Controls[0];
                    Call(page, "RefreshAdvancedMqtt", advanced);
                    Assert.Equal("devices/dev1/messages/events/", EthernetModulePagesTests.Field<TextBox>(advanced, "m_txtWillName").Text);
                }
                udp.Disconnect();
            }
        }

        private static FormAdamTCPLocal2 NetworkPage(AdamSocket udp, AdamInformation info)
        {
            FormAdamTCPLocal2 form = new FormAdamTCPLocal2();
            // Builds the network form without its usual initialization by setting the private
            // status bar, module list and UDP socket fields directly. Each name must match a
            // field, or GetField returns null and SetValue throws.
            Action<string, object> set = (name, value) => typeof(FormAdamTCPLocal2).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, value);
            set("m_statusBarMain", EthernetModulePagesTests.NewStatusStrip());
            set("adamList", new ArrayList { info });
            set("adamUDP", udp);
            return form;
        }

        [Fact]
        public void SnmpPageShowsTheSwitchAndCommunitiesAndLocksACommunityTheModuleDoesNotGive()
        {
            using (UdpClient device = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                AdamSocket udp = Module(device, new List<string>(), new Dictionary<string, string>
                {
                    { "$01?VerifyAccessControl", "!011" }, { "%01GETSNMPEN", "!01" }, { "$01?SnmpTrapDeadband", "!01250" },
                    { "%01GETSNMPCOM", "!plantread" }, { "%01GETSNMPTPCOM", "!planttrap" },
                });
                AdamInformation info = new AdamInformation();
                info.DeviceID = new byte[] { 0x60, 0x60 };
                using (FormAdamTCPLocal2 form = NetworkPage(udp, info))
                {
                    EthernetModulePagesTests.Field<TabControl>(form, "tabControlStream").SelectedIndex = 1;
                    Call(form, "RefreshStreamTrapData");
                    CheckBox snmp = EthernetModulePagesTests.Field<CheckBox>(form, "checkBoxSnmpEnable");
                    // A bare "!01" to the SNMP enable query reads as on.
                    Assert.True(snmp.Checked && snmp.Enabled);
                    Assert.Equal("plantread", EthernetModulePagesTests.Field<TextBox>(form, "txtReadCommunityStr").Text);
                    Assert.Equal("planttrap", EthernetModulePagesTests.Field<TextBox>(form, "txtTrapCommunityStr").Text);
                    TextBox write = EthernetModulePagesTests.Field<TextBox>(form, "txtWriteCommunityStr");
                    // No write-community reply is in the table, so that query is refused. The box
                    // keeps "private" and is disabled.
                    Assert.True(write.Text == "private" && !write.Enabled);
                }
                udp.Disconnect();
            }
        }

        [Fact]
        public void Adam6024AccessControlOffersMacModeOnlyOnM4Hardware()
        {
            using (UdpClient device = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                // This module answers every unlisted query with "!011" instead of refusing it, and
                // gives fixed firmware and access-control replies.
                AdamSocket udp = EthernetModulePagesTests.Module(device, cmd =>
                    cmd.StartsWith("$01?AccessControl_Config") ? "!010,0,000000000000" : cmd == "$01?FirmwareVer" ? "!01A6.04 B10" : "!011");
                AdamInformation info = new AdamInformation();
                info.DeviceID = new byte[] { 0x60, 0x24 };
                using (FormAdamTCPLocal2 form = NetworkPage(udp, info))
                {
                    FieldInfo hardware = typeof(FormAdamTCPLocal2).GetField("m_iHardwareType", BindingFlags.Instance | BindingFlags.NonPublic);
                    // The hardware type is set before the security tab is first shown.
                    hardware.SetValue(form, (short)AdamHwardwareType.ADAM_M4);
                    // Show is needed because a control's Visible reads false while its form is not
                    // shown.
                    form.Show();
                    EthernetModulePagesTests.Field<TabControl>(form, "tabControlMain").SelectedTab = EthernetModulePagesTests.Field<TabPage>(form, "tabSecurity");
                    Assert.True(EthernetModulePagesTests.Field<RadioButton>(form, "rbtnSecMAC").Visible);
                    hardware.SetValue(form, BitConverter.ToInt16(new byte[] { 0x4D, 0x42 }, 0));   // "MB"
                    // Under the non-M4 value, RefreshSecurity has to hide the MAC option again.
                    Call(form, "RefreshSecurity");
                    Assert.False(EthernetModulePagesTests.Field<RadioButton>(form, "rbtnSecMAC").Visible);
                }
                udp.Disconnect();
            }
        }

        [Fact]
        public void DnsSettingsShowTheModulesServersAndOfferAutomaticDnsOnlyWithDhcp()
        {
            using (UdpClient device = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                AdamSocket udp = Module(device, new List<string>(), new Dictionary<string, string>
                {
                    { "$01?AutoDns", "!011" }, { "$01?DnsIP", "!0110.77.0.53" }, { "$01?DnsSecondaryIP", "!0110.77.0.54" },
                });
                using (FormAdamTCPLocal2 form = NetworkPage(udp, new AdamInformation()))
                {
                    // The "!011" auto-DNS reply checks the automatic option; the module
                    // information here is left at its defaults.
                    Call(form, "RefreshDnsSettings");
                    RadioButton auto = EthernetModulePagesTests.Field<RadioButton>(form, "rdbObtainDnsAuto");
                    Assert.True(auto.Checked && !auto.Enabled);   // static IP: automatic DNS cannot be chosen
                    // With automatic DNS checked, the group for assigned servers is disabled even
                    // though it shows the module's addresses.
                    Assert.False(EthernetModulePagesTests.Field<GroupBox>(form, "gbxUseAssignedDnsServer").Enabled);
                    Assert.Equal("10.77.0.53", EthernetModulePagesTests.Field<TextBox>(form, "tbxPreferredDnsServer").Text);
                    Assert.Equal("10.77.0.54", EthernetModulePagesTests.Field<TextBox>(form, "tbxAlternateDnsServer").Text);
                }
                udp.Disconnect();
            }
        }
    }
}
