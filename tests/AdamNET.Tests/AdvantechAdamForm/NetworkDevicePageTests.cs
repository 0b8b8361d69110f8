/*
 * Runs a full network-settings change from another device's page. The page is filled from one
 * module record, its IP and gateway boxes are edited, and Apply is invoked twice. A TCP listener
 * on the device's address answers the password check, a UDP socket on the search port takes and
 * answers the setup, and a UI timer answers each dialog the page opens. The first Apply gets a
 * wrong password and then Cancel, and sends nothing. The second gets the right password, so the
 * setup bytes, the message and the MAC handed on for a new search can be checked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.AdamForm;
using Xunit;

namespace AdamNET.Tests.AdvantechAdamForm
{
    public class NetworkDevicePageTests
    {
        [Fact]
        public void NetworkSettingsAppliedOnAnotherDevicesPageWithItsPasswordReachTheDeviceAndAskForANewSearch()
        {
            AdamInformation info = new AdamInformation();
            info.Mac = new byte[] { 0x02, 0x00, 0x00, 0x7F, 0x00, 0x02 };
            info.IP = new byte[] { 127, 0, 0, 76 };
            info.Subnet = new byte[] { 255, 255, 255, 0 };
            info.Password = "00000000";
            ArrayList adamList = new ArrayList { info };
            TreeView tree = new TreeView();
            StatusStrip status = null;
            byte[] setup = null, searchFor = null;
            string shown = null;
            // the password dialog's answers: a wrong one (then Cancel), then the module's
            Queue<string> passwords = new Queue<string>(new[] { "11111111", null, "00000000" });
            TcpListener ascii = new TcpListener(IPAddress.Parse("127.0.0.76"), 502);
            ascii.Start();
            // The request's second comma-separated field is the password, answered "!01" when it
            // matches and "?01" otherwise. IsBackground keeps the endless accept loop from holding
            // the process open.
            Thread check = new Thread(() =>
            {
                // the module's password check ($01=IsValidPasswordEx,password,length), one connection each
                while (true)
                    using (Socket client = ascii.AcceptSocket())
                    {
                        byte[] line = new byte[256];
                        int n = client.Receive(line);
                        client.Send(System.Text.Encoding.ASCII.GetBytes(System.Text.Encoding.ASCII.GetString(line, 0, n).Split(',')[1] == "00000000" ? "!01\r" : "?01\r"));
                    }
            });
            check.IsBackground = true;
            check.Start();

            // the device: takes the setup on the search port and answers it as done
            using (UdpClient device = new UdpClient(new IPEndPoint(IPAddress.Broadcast, 5048)))
            using (FormAdamTCPOther2 page = new FormAdamTCPOther2())
            {
                // Answers at most two datagrams and keeps only the first as the setup. Each answer
                // is the request's first 60 bytes with byte 52 changed.
                Thread answer = new Thread(() =>
                {
                    for (int i = 0; i < 2; i++)
                    {
                        IPEndPoint from = null;
                        byte[] request = device.Receive(ref from);
                        setup = setup ?? request;
                        byte[] reply = request.Take(60).ToArray();
                        reply[52] = 0x80;
                        device.Send(reply, reply.Length, from);
                    }
                });
                answer.IsBackground = true;
                answer.Start();
                page.NetworkSettingChanged += mac => searchFor = mac;
                page.ReInitialize(ref status, ref tree, 0, ref adamList, new[] { 1000, 1000, 1000, 250 });
                NetworkSettingsGroup settings = page.Controls.OfType<NetworkSettingsGroup>().Single();
                TextBox[] boxes = settings.Controls.OfType<TextBox>().ToArray();
                Assert.Equal("127.0.0.76", boxes[0].Text);
                KeyPressEventArgs letter = new KeyPressEventArgs('a');
                // OnKeyPress is protected, so it is reached by reflection; Handled set to true
                // means the gateway box rejected the letter.
                typeof(Control).GetMethod("OnKeyPress", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(boxes[2], new object[] { letter });
                Assert.True(letter.Handled);    // the box takes no letter
                boxes[0].Text = "10.77.0.9";
                boxes[2].Text = "10.77.0.254";

                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
                // ShowDialog runs its own message loop, so this UI timer keeps ticking while the
                // page waits on a dialog, and can answer it.
                timer.Tick += delegate
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                    {
                        // A DialogResult still at None means the dialog has not been answered yet,
                        // so one password is taken per dialog rather than per tick.
                        if (f is FormPassword && f.Visible && f.DialogResult == DialogResult.None)
                        {
                            string password = passwords.Dequeue();
                            if (password == null)
                                f.DialogResult = DialogResult.Cancel;
                            else
                            {
                                f.Controls.OfType<TextBox>().Single().Text = password;
                                f.AcceptButton.PerformClick();
                            }
                        }
                        if (f is FormWait)
                            ((FormWait)f).StopFlag = true;
                        // Any form with a msgbox_text field is treated as the page's message box:
                        // its text is saved and it is closed with OK.
                        FieldInfo message = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                        if (message != null)
                        {
                            shown = (string)message.GetValue(f);
                            f.DialogResult = DialogResult.OK;
                        }
                    }
                };
                timer.Start();
                MethodInfo apply = typeof(NetworkSettingsGroup).GetMethod("btnApplyNetwork_Click", BindingFlags.Instance | BindingFlags.NonPublic);
                apply.Invoke(settings, new object[] { null, EventArgs.Empty });
                // The wrong password was refused and the dialog asked again was cancelled, so no
                // setup datagram was sent and no message appeared.
                Assert.Null(setup);     // a wrong password, cancelled: nothing sent
                Assert.Null(shown);
                apply.Invoke(settings, new object[] { null, EventArgs.Empty });
                timer.Stop();
            }
            ascii.Stop();

            Assert.Equal("Network settings updated!", shown);
            // The setup carries the network info type at byte 53 and the password as 8 ASCII bytes
            // from byte 20. From byte 80 come the new IP, the kept mask and the new gateway, 4
            // bytes each.
            Assert.Equal((byte)AdamInfoType.Network, setup[53]);
            Assert.Equal("00000000", System.Text.Encoding.ASCII.GetString(setup, 20, 8));
            Assert.Equal(0, setup[66]);     // static
            Assert.Equal(new byte[] { 10, 77, 0, 9, 255, 255, 255, 0, 10, 77, 0, 254 }, setup.Skip(80).Take(12));
            Assert.Equal(info.Mac, searchFor);
            // An empty queue shows that exactly three password dialogs opened over the two
            // applies.
            Assert.Empty(passwords);
            Assert.Equal(new byte[] { 127, 0, 0, 76 }, info.IP);   // the search, not the page, brings the new address
        }
    }
}
