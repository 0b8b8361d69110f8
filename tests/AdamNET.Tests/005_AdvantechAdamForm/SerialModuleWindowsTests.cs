using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.AdamForm;
using Xunit;

namespace AdamNET.Tests.AdvantechAdamForm
{
    public class SerialModuleWindowsTests
    {
        // An ADAM-4017 at address 01 (9600 baud, no checksum, ranges +/- 10 V); the commands are kept.
        private class Adam4017 : AdamCom
        {
            public readonly List<string> Sent = new List<string>();

            public Adam4017() : base(9)
            {
            }

            public override bool AdamTransaction(string cmd, out string reply)
            {
                string aa = cmd.Substring(1, 2);
                Sent.Add(cmd.TrimEnd('\r'));
                reply = (cmd[0] == '#' ? ">+01.000" : "!" + aa + (cmd.Contains("?ModuleConfig") ? "1,9600,0,0" : cmd.Contains("?InputRange") ? "1" : "")) + "\r";
                return true;
            }
        }

        [Fact]
        public void Adam4017WindowChangesTheModulesSettingsAndAChannelsRange()
        {
            StatusStrip bar = new StatusStrip();
            TreeView tree = new TreeView();
            tree.SelectedNode = tree.Nodes.Add("4017(01h)");
            Adam4017 module = new Adam4017();
            AdamCom com = module;
            using (FormAdam4017_18 form = new FormAdam4017_18(ref bar, ref tree, ref com, 1, Adam4000Type.Adam4017, 60000))
            {
                form.Show();
                Control[][] panels = form.Controls.OfType<Panel>().Where(p => p.Visible).Select(p => p.Controls.Cast<Control>().Where(c => !(c is Label)).ToArray()).ToArray();
                Control[] settings = panels[0], range = panels[1];
                Assert.Equal("9600", settings[1].Text);
                ((NumericUpDown)settings[0]).Value = 26;
                ((ComboBox)settings[1]).SelectedItem = "19200";
                ((CheckBox)settings[2]).Checked = true;
                ((Button)settings[4]).PerformClick();
                ((ComboBox)range[0]).SelectedIndex = 2;
                ((ComboBox)range[1]).SelectedItem = "0~20 mA";
                ((Button)range[2]).PerformClick();
            }
            Assert.Contains("$01=ModuleConfig,26,19200,1,0", module.Sent);
            Assert.Equal("4017(1Ah)", tree.SelectedNode.Text);
            Assert.Contains("$1A=InputRange,2,6", module.Sent);
        }
    }
}
