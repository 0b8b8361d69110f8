/*
 * Tests two small services of the utility's pages over loopback. The NTP window must answer a
 * client request with the computer's clock and log who asked. The Super password applied on the
 * Ethernet page must be the one the password check sends, so a simulated module accepts it without
 * a prompt being shown.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.AdamForm;
using AdamNET;
using Xunit;

namespace AdamNET.Tests.MainProgram
{
    public class NtpServerAndEthernetPageTests
    {
        [Fact]
        public void NtpServerAnswersATimeRequestWithThisComputersClockAndListsWhoAsked()
        {
            // The window serves NTP on the given address, and the client reaches it on the
            // standard port 123.
            using (FormNtpServer form = new FormNtpServer("127.0.0.1"))
            using (UdpClient client = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                form.Show();
                byte[] request = new byte[48];
                request[0] = 0x23;      // version 4, mode 3 (client)
                request[40] = 0xAB;     // the client's transmit time, echoed as the originate time
                request[47] = 0xCD;
                client.Client.ReceiveTimeout = 2000;
                client.Send(request, request.Length, new IPEndPoint(IPAddress.Loopback, 123));
                IPEndPoint from = null;
                byte[] reply = client.Receive(ref from);

                Assert.Equal(48, reply.Length);
                Assert.Equal(0x24, reply[0]);     // version 4, mode 4 (server)
                // The reply's originate timestamp, bytes 24-31, must equal the request's transmit
                // timestamp, bytes 40-47.
                Assert.Equal(request.Skip(40).Take(8), reply.Skip(24).Take(8));
                // Integer seconds of the reply's transmit timestamp, big-endian, counted from the
                // start of 1900 in UTC.
                ulong seconds = ((ulong)reply[40] << 24) | ((ulong)reply[41] << 16) | ((ulong)reply[42] << 8) | reply[43];
                DateTime given = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(seconds);
                // Allows one second before and two after, covering the dropped fraction and the
                // time the exchange took.
                Assert.InRange((DateTime.UtcNow - given).TotalSeconds, -1, 2);

                ListBox requests = form.Controls.OfType<ListBox>().Single();
                // The log entry may appear later, so messages are pumped for up to about two
                // seconds (100 × 20 ms).
                for (int i = 0; i < 100 && requests.Items.Count == 0; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }
                Assert.StartsWith(client.Client.LocalEndPoint + " asked", (string)requests.Items[0]);
                form.Close();
            }
        }

        // The Super password applied on the Ethernet page is the one the password check then tries:
        // a module (a 5000/TCP, its ASCII commands on port 502) taking it opens with no prompt.
        [Fact]
        public void SuperPasswordAppliedOnTheEthernetPageOpensAModuleWithNoPrompt()
        {
            int[] timeout = { 1000, 1000, 1000, 250 };
            string[] superPwd = { string.Empty };
            // superPwd is a one-element array passed by ref; applying the page stores the new
            // password in it for the check below.
            using (FormTCPIP page = new FormTCPIP("10.77.0.1", true, ref timeout, ref superPwd, null))
            {
                page.Controls.OfType<TextBox>().Single().Text = "12345678";
                // The Apply handler is private, so it is invoked with a null sender.
                typeof(FormTCPIP).GetMethod("btnApply_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(page, new object[] { null, EventArgs.Empty });
            }
            // Port 502 on a loopback address of its own, because Tool_VerifyPassword is given only
            // the IP.
            TcpListener module = new TcpListener(IPAddress.Parse("127.0.0.76"), 502);
            module.Start();
            new Thread(() =>
            {
                try
                {
                    using (TcpClient client = module.AcceptTcpClient())
                    {
                        NetworkStream stream = client.GetStream();
                        string cmd = "";
                        // Reads one command up to the carriage return or the end of the stream.
                        for (int b; (b = stream.ReadByte()) > 0 && b != '\r';)
                            cmd += (char)b;
                        // Only a password check that carries the applied password gets the success
                        // reply.
                        byte[] reply = Encoding.ASCII.GetBytes(cmd.StartsWith("$01=IsValidPasswordEx,12345678,") ? "!01\r" : "?01\r");
                        stream.Write(reply, 0, reply.Length);
                    }
                }
                catch (SocketException) { }
            }) { IsBackground = true }.Start();
            AdamInformation adam = new AdamInformation { PasswordMaxLength = 8 };
            using (var cancel = new System.Windows.Forms.Timer { Interval = 50 })
            {
                // a prompt would mean the Super password was not tried: it is cancelled
                cancel.Tick += delegate { foreach (FormPassword prompt in Application.OpenForms.OfType<FormPassword>().ToList()) prompt.DialogResult = DialogResult.Cancel; };
                cancel.Start();
                Assert.True(UtPasswordUtility.Tool_VerifyPassword(AdamType.Adam5000Tcp, "127.0.0.76", ref adam, superPwd));
            }
            module.Stop();
            // The password that passed the check is cached on the module's information.
            Assert.Equal("12345678", adam.PasswordCache);
        }
    }
}
