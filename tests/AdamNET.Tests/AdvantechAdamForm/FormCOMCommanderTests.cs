/*
 * Checks that the serial and Ethernet command terminals report a command that gets no answer and
 * stay usable for the next one. SendTwice sends the same command twice through the private send
 * method and expects four log entries, which shows the second send ran after the first failed. It
 * returns the response box text, which is compared with the link's error.
 */
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.AdamForm;
using Xunit;

namespace AdamNET.Tests.AdvantechAdamForm
{
    public class FormCOMCommanderTests
    {
        /// <summary>
        /// Reads a private instance field by name and casts it to T.
        /// </summary>
        private static T Field<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        // Sends an unanswered command twice: the terminal goes on; gives the response shown.
        private static string SendTwice(Form form)
        {
            MethodInfo send = form.GetType().GetMethod("SendASCIICommand", BindingFlags.Instance | BindingFlags.NonPublic);
            Field<TextBox>(form, "txtCommand").Text = "$01M";
            send.Invoke(form, null);
            send.Invoke(form, null);
            Assert.Equal(4, Field<ListBox>(form, "listBoxAscii").Items.Count);
            return Field<TextBox>(form, "txtResponse").Text;
        }

        [Fact]
        public void AnUnansweredCommandShowsTheErrorAndTheTerminalGoesOn()
        {
            AdamCom com = new AdamCom(9);       // never opened: no command gets an answer
            using (FormCOMCommander form = new FormCOMCommander(ref com, 1000))
            {
                string shown = SendTwice(form);
                // The response box shows the port's last error code as text.
                Assert.Equal(com.LastError.ToString(), shown);
            }
        }

        [Fact]
        public void AnUnansweredCommandOnEthernetShowsTheTimeOutAndTheTerminalGoesOn()
        {
            ArrayList modules = new ArrayList();
            // Binding a UDP socket on that address gives the commander a peer that receives but
            // never replies, so each send ends in a timeout.
            using (new UdpClient(new IPEndPoint(IPAddress.Parse("127.0.0.75"), 1025)))     // a module that answers nothing
            using (FormTCPCommander form = new FormTCPCommander(ref modules, 0, new[] { 500, 500, 300, 1000 }))
            {
                // The commander is switched to UDP, and its own UDP socket is connected to that
                // peer before sending.
                Field<RadioButton>(form, "rbtnUDP").Checked = true;
                AdamSocket udp = Field<AdamSocket>(form, "adamUDP");
                Assert.True(udp.Connect("127.0.0.75", ProtocolType.Udp, 1025));
                udp.SetTimeout(500, 500, 300);
                Assert.Equal(ErrorCode.SOCKET_TIMEOUT.ToString(), SendTwice(form));
            }
        }
    }
}
