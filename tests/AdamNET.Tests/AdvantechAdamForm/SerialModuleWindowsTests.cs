/*
 * Tests the 4017, 40XX Modbus, 4024 and 5024 serial windows against SerialModule, an AdamCom fake
 * that records each command and answers from a small fixed table. Controls are found by position:
 * visible panels in order, then the non-label controls inside each. Reordering controls in a
 * form's layout therefore breaks these tests. The sent commands are checked after each form is
 * disposed.
 */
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
        // A module at address 01 (9600 baud, no checksum, input ranges +/- 10 V, output ranges 0~10 V,
        // values 1.000); the commands are kept.
        private class SerialModule : AdamCom
        {
            /// <summary>
            /// Commands as sent, with the trailing carriage return trimmed off.
            /// </summary>
            public readonly List<string> Sent = new List<string>();

            public SerialModule() : base(9)
            {
            }

            public override bool AdamTransaction(string cmd, out string reply)
            {
                // Characters 1 and 2 hold the address. For example, "$1A=InputRange,2,6" gives
                // "1A", which is echoed after "!" in the reply.
                string aa = cmd.Substring(1, 2);
                Sent.Add(cmd.TrimEnd('\r'));
                // Commands starting with # get a value reply. Other commands get "!" plus the
                // address plus the first matching body: ModuleConfig, then ?InputRange, then
                // ?Configuration, then 6C. A set command such as "=InputRange" matches none of
                // these, so its reply is just "!aa".
                reply = (cmd[0] == '#' ? ">+01.000" : "!" + aa + (cmd.Contains("?ModuleConfig") ? "1,9600,0,0" : cmd.Contains("?InputRange") ? "1" : cmd.Contains("?Configuration") ? "22" : cmd.Contains("6C") ? "+01.000" : "")) + "\r";
                // Every transaction succeeds.
                return true;
            }
        }

        [Fact]
        public void Adam4017WindowChangesTheModulesSettingsAndAChannelsRange()
        {
            StatusStrip bar = new StatusStrip();
            TreeView tree = new TreeView();
            // The selected node carries the address as 01h, so the window can rename it when the
            // address changes.
            tree.SelectedNode = tree.Nodes.Add("4017(01h)");
            SerialModule module = new SerialModule();
            AdamCom com = module;
            using (FormAdam4017_18 form = new FormAdam4017_18(ref bar, ref tree, ref com, 1, Adam4000Type.Adam4017, 60000))
            {
                form.Show();
                // Each entry holds one visible panel's non-label controls. panels[0] is the module
                // settings and panels[1] is the channel range.
                Control[][] panels = form.Controls.OfType<Panel>().Where(p => p.Visible).Select(p => p.Controls.Cast<Control>().Where(c => !(c is Label)).ToArray()).ToArray();
                Control[] settings = panels[0], range = panels[1];
                // 9600 comes from the ModuleConfig reply "1,9600,0,0".
                Assert.Equal("9600", settings[1].Text);
                Assert.Equal("1.000 V", form.Controls.OfType<ListView>().Single().Items[0].SubItems[1].Text);
                ((NumericUpDown)settings[0]).Value = 26;
                ((ComboBox)settings[1]).SelectedItem = "19200";
                ((CheckBox)settings[2]).Checked = true;
                ((Button)settings[4]).PerformClick();
                ((ComboBox)range[0]).SelectedIndex = 2;
                ((ComboBox)range[1]).SelectedItem = "0~20 mA";
                ((Button)range[2]).PerformClick();
            }
            // The new address is sent as decimal 26, while the tree shows the same address in hex
            // as 1Ah.
            Assert.Contains("$01=ModuleConfig,26,19200,1,0", module.Sent);
            Assert.Equal("4017(1Ah)", tree.SelectedNode.Text);
            // The range command already goes to the new address 1A. Channel index 2 with 0~20 mA
            // is sent as range code 6.
            Assert.Contains("$1A=InputRange,2,6", module.Sent);
        }

        [Fact]
        public void Adam40XXModbusWindowListsTheModelsInputsAndOutputsAndOffersOnlyTheOutputs()
        {
            StatusStrip bar = new StatusStrip();
            TreeView tree = new TreeView();
            AdamCom com = new SerialModule();
            using (FormAdam40XXDIOMod form4150 = new FormAdam40XXDIOMod(ref bar, ref tree, ref com, 1, Adam4000Type.Adam4150, 9600, 60000, true))
            using (FormAdam40XXDIOMod form4053 = new FormAdam40XXDIOMod(ref bar, ref tree, ref com, 1, Adam4000Type.Adam4053, 9600, 60000))
            {
                // The 4150 lists 7 inputs and 8 outputs, and its panel combo offers only the 8
                // outputs.
                Assert.Equal("DI0 DI1 DI2 DI3 DI4 DI5 DI6 DO0 DO1 DO2 DO3 DO4 DO5 DO6 DO7", string.Join(" ", form4150.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>().Select(i => i.Text)));
                Assert.Equal(8, form4150.Controls.OfType<Panel>().Single().Controls.OfType<ComboBox>().Single().Items.Count);
                Assert.Equal(16, form4053.Controls.OfType<ListView>().Single().Items.Count);
                // The 4053's list holds 16 items, yet its output combo is empty.
                Assert.Empty(form4053.Controls.OfType<Panel>().Single().Controls.OfType<ComboBox>().Single().Items);
            }
        }

        [Fact]
        public void Adam4024WindowSetsAChannelsOutputRange()
        {
            StatusStrip bar = new StatusStrip();
            TreeView tree = new TreeView();
            SerialModule module = new SerialModule();
            AdamCom com = module;
            using (FormAdam4024 form = new FormAdam4024(ref bar, ref tree, ref com, 1, Adam4000Type.Adam4024, 60000))
            {
                form.Show();
                Control[] range = form.Controls.OfType<Panel>().Last().Controls.Cast<Control>().Where(c => !(c is Label)).ToArray();
                // The shown range comes from the module's Configuration reply.
                Assert.Equal("0~10 V", range[1].Text);
                ((ComboBox)range[0]).SelectedIndex = 2;
                ((ComboBox)range[1]).SelectedItem = "4~20 mA";
                ((Button)range[2]).PerformClick();
            }
            // Channel 2 with 4~20 mA is sent as code 21 to address 01.
            Assert.Contains("$01=Configuration,2,21", module.Sent);
        }

        [Fact]
        public void Adam5024SlotWindowSetsAChannelsOutputRange()
        {
            StatusStrip bar = new StatusStrip();
            SerialModule module = new SerialModule();
            AdamCom com = module;
            using (FormAdam5024 form = new FormAdam5024(ref bar, ref com, 1, 1, Adam5000Type.Adam5024, 60000, false))
            {
                form.Show();
                ComboBox[] range = form.Controls.OfType<Panel>().Last().Controls.OfType<ComboBox>().ToArray();
                Assert.Equal("0~10 V", range[1].Text);
                range[0].SelectedIndex = 2;
                range[1].SelectedItem = "+/- 10 V";
                form.Controls.OfType<Panel>().Last().Controls.OfType<Button>().Single().PerformClick();
            }
            // The 5024 command puts slot 1 before channel 2. "+/- 10 V" is sent as code 23.
            Assert.Contains("$01=Configuration,1,2,23", module.Sent);
        }
    }
}
