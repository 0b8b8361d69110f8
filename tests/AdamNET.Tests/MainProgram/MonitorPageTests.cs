/*
 * Checks that the data stream window, once listening, turns each UDP message from a known module
 * into one row per channel. Each row is labelled with the sender's address and device name, and a
 * message too short to show is skipped.
 */
using System;
using System.Collections;
using System.Linq;
using System.Net.Sockets;
using System.Windows.Forms;
using Advantech.Adam;
using AdamNET;
using Xunit;

namespace AdamNET.Tests.MainProgram
{
    public class MonitorPageTests
    {
        [Fact]
        public void DataStreamShowsEachModulesStreamedValuesByChannel()
        {
            TreeView tree = new TreeView();
            ArrayList modules = new ArrayList { new AdamInformation { IP = new byte[] { 127, 0, 0, 1 }, DeviceName = "6024" } };
            using (FormDataStream form = new FormDataStream(ref tree, ref modules, false))
            using (UdpClient module = new UdpClient())
            {
                form.Show();
                // Listen has to be clicked before the module sends, or its messages find no
                // receiver.
                form.Controls.OfType<Button>().First(b => b.Text == "Listen").PerformClick();
                ListView list = form.Controls.OfType<ListView>().Single();
                module.Send(new byte[] { 0, 2, 0, 1 }, 4, "127.0.0.1", 5168);   // cut short: not shown
                // DI 0-1, then AI 0: the module's message as its stream page sets it to send
                module.Send(new byte[] { 0, 2, 0, 1, 0, 0, 2, 1, 0x7F, 0xFF }, 10, "127.0.0.1", 5168);
                // Pumps window messages for up to five seconds until three rows appear, so the
                // received data can reach the list.
                for (DateTime end = DateTime.Now.AddSeconds(5); list.Items.Count < 3 && DateTime.Now < end; )
                    Application.DoEvents();
                // Rows are labelled with the sender's address and the DeviceName of the module
                // entry with that IP; 0x7FFF shows as 32767.
                Assert.Equal(new[] { "127.0.0.1-[6024] DI 0 1", "127.0.0.1-[6024] DI 1 0", "127.0.0.1-[6024] AI 0 32767" },
                    list.Items.Cast<ListViewItem>().Select(i => i.Text + " " + i.SubItems[1].Text + " " + i.SubItems[2].Text));
            }
        }
    }
}
