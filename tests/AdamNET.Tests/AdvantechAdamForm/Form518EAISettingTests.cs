/*
 * Opens the ADAM-518E input window on a simulated module over loopback and sets channel 2's range
 * by typing the range's name. A name the window does not list is refused before any command goes
 * out. A listed name sends its code, and the channel's value is then shown again in that range's
 * unit.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.AdamForm;
using Xunit;

namespace AdamNET.Tests.AdvantechAdamForm
{
    /// <summary>The ADAM-518E window: its inputs in their range's unit and the range it sets.</summary>
    public class Form518EAISettingTests
    {
        [Fact]
        public void TakesOneOfItsRangesByNameAndRefusesAnother()
        {
            // No Modbus table on the ADAM-500 path: the inputs from register 1; every channel on J (code 10) until set.
            ushort[] regs = new ushort[64];
            // Channel 2 at half scale.
            regs[2] = 32768;
            string range = "10";
            List<string> sets = new List<string>();
            StatusStrip status = new StatusStrip();
            status.Items.AddRange(new ToolStripItem[] { new ToolStripStatusLabel(), new ToolStripStatusLabel(), new ToolStripStatusLabel() });
            TreeView tree = new TreeView();
            ArrayList list = new ArrayList { new AdamInformation() };
            // Range-set commands for channel 2 are recorded and change the range the module
            // reports from then on; every other query gets 10.
            AdamSocket socket = Adam200WindowsTests.ModuleOnLoopback(regs, new bool[64], line =>
            {
                line = line.Trim();
                if (line.StartsWith("$01=InputRange,2,"))
                {
                    sets.Add(line);
                    // Cutting the 17-character prefix "$01=InputRange,2," leaves only the range
                    // code.
                    range = line.Substring(17);
                }
                return "!01" + (line == "$01?InputRange,2" ? range : "10");
            });
            using (Form form = new Form518EAISetting(ref status, ref tree, 0, ref list, ref socket, ref socket, Adam500Type.Adam518, new[] { 100, 100, 100, 60000 }, null))
            {
                form.Show();
                Panel panel = form.Controls.OfType<Panel>().First();
                panel.Controls.OfType<ComboBox>().Single().SelectedItem = "Ch2";
                TextBox value = panel.Controls.OfType<TextBox>().Single();
                Assert.Equal("Thermocouple J 0~760 C", value.Text);
                // This is not one of the window's ranges, so no command is sent and the third
                // status label reports the failure.
                value.Text = "0~20 mA";
                panel.Controls.OfType<Button>().Single().PerformClick();
                Assert.Empty(sets);
                Assert.Equal("Set Ch2 failed", status.Items[2].Text);

                value.Text = "Thermocouple K 0~1370 C";
                panel.Controls.OfType<Button>().Single().PerformClick();
                // K is code 11; half scale on 0~1370 C, 32768 of 65536, shows as 685.0 C.
                Assert.Equal(new[] { "$01=InputRange,2,11" }, sets);
                Assert.Equal("685.0 C", form.Controls.OfType<ListView>().Single().Items[2].SubItems[1].Text);
            }
            socket.Disconnect();
        }
    }
}
