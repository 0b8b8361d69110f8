/*
 * Drives the cloud settings form against a UDP listener on a loopback address that plays the
 * module's ASCII command protocol. The listener reports a firmware version, answers GET commands
 * from a fixed table of kept settings and records each SET. The test checks the tabs and values
 * the form loads, then applies the MQTT tab twice through the form's private Apply method. The
 * first apply has an out-of-range keep-alive and must write nothing. The second has a valid
 * keep-alive and must write the settings in a fixed order and raise CloudNetworkSettingChanged,
 * while a WinForms timer dismisses the message boxes Apply shows.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Advantech.AdamMqttClientHelper;
using Advantech.Cloud;
using Xunit;

namespace AdamNET.Tests.Cloud
{
    public class CloudDeviceSettingTests
    {
        [Fact]
        public void SettingsPageShowsTheNamedOptionsAndTurnsTheServiceOnAfterWritingThem()
        {
            // These are the values the module returns for %01GET<key>; MQTTHB 003C is hex for 60,
            // the keep-alive the MQTT tab shows.
            var kept = new Dictionary<string, string> { { "MQTTEN", "00" }, { "WPMPEN", "01" }, { "AHEN", "00" }, { "MQTTAD", "10.77.0.2:1883" },
                { "MQTTUN", "user" }, { "MQTTPW", "pw" }, { "MQTTHB", "003C" }, { "MQTTPI", "0000EA60" } };
            var sets = new List<string>();
            using (var module = new UdpClient(new IPEndPoint(IPAddress.Parse("127.0.0.75"), 1025)))
            {
                // the module's ASCII commands: its firmware, and the cloud settings kept and set
                new Thread(() =>
                {
                    // Closing the client at the end makes Receive throw a SocketException, which
                    // ends the loop quietly.
                    try
                    {
                        while (true)
                        {
                            IPEndPoint from = null;
                            string cmd = Encoding.ASCII.GetString(module.Receive(ref from)).TrimEnd('\r'), value;
                            // The firmware query gets a fixed version, any SET gets >01, a GET of
                            // a kept key gets ! plus its value, and anything else gets ?01.
                            string reply = cmd == "$01?FirmwareVer" ? "!01D6.15B07" : cmd.StartsWith("%01SET") ? ">01"
                                : cmd.StartsWith("%01GET") && kept.TryGetValue(cmd.Substring(6), out value) ? "!" + value : "?01";
                            // Records the command without its %01 prefix, in the order received.
                            if (cmd.StartsWith("%01SET"))
                                sets.Add(cmd.Substring(3));
                            module.Send(Encoding.ASCII.GetBytes(reply + "\r"), reply.Length + 1, from);
                        }
                    }
                    catch (SocketException) { }
                }) { IsBackground = true }.Start();
                bool searchedAgain = false;
                // Apply shows modal message boxes. This timer's ticks still run inside their
                // message loop and close any open form that has a private msgbox_text field by
                // setting DialogResult to OK.
                var timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += delegate
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic) != null).ToList())
                        f.DialogResult = DialogResult.OK;
                };
                var info = new MqttDeviceInfo { IpAddress = "127.0.0.75", MacId = "0200004D0002", DeviceName = "ADAM-6050" };
                using (var page = new FormCloudDeviceSetting(info, 0x05, false, null))   // Cloud and MQTT
                {
                    page.CloudNetworkSettingChanged += () => searchedAgain = true;
                    TabControl tabs = page.Controls.OfType<TabControl>().Single();
                    Assert.Equal(new[] { "Cloud", "MQTT" }, tabs.TabPages.Cast<TabPage>().Select(p => p.Text));
                    // With the kept settings, the Cloud tab's only combo box comes up on EdgeHub.
                    Assert.Equal("EdgeHub", tabs.TabPages[0].Controls.OfType<ComboBox>().Single().SelectedItem);
                    NumericUpDown keepAlive = tabs.TabPages[1].Controls.OfType<NumericUpDown>().First();
                    Assert.Equal(60, keepAlive.Value);
                    keepAlive.Value = 30000;   // past the module Cloud tab's 5 to 600 s: refused, nothing written
                    // Apply runs with the MQTT tab selected.
                    tabs.SelectedIndex = 1;
                    timer.Start();
                    typeof(FormCloudDeviceSetting).GetMethod("Apply", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(page, null);
                    // The refused value wrote nothing at all, not even the settings that were left
                    // unchanged.
                    Assert.Empty(sets);
                    keepAlive.Value = 30;
                    typeof(FormCloudDeviceSetting).GetMethod("Apply", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(page, null);
                    timer.Stop();
                }
                module.Close();
                // The 30 s keep-alive goes out as hex 001E; the MQTT settings are written first
                // and the three enable flags last.
                Assert.Equal(new[] { "SETMQTTAD10.77.0.2:1883", "SETMQTTUNuser", "SETMQTTPWpw", "SETMQTTHB001E", "SETMQTTPI0000EA60", "SETMQTTEN00", "SETAHEN00", "SETWPMPEN01" }, sets);
                // The handler attached above sets this flag, showing that the form raised
                // CloudNetworkSettingChanged after applying.
                Assert.True(searchedAgain);
            }
        }
    }
}
