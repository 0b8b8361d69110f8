using System;
using System.Reflection;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.AdamForm;
using Xunit;

namespace AdamNET.Tests.AdvantechAdamForm
{
    public class FormAdam40XXDIOTests
    {
        // A 4050 on firmware A3.10 that answers its firmware version and refuses the rest.
        private class Adam4050OnFirmware3 : AdamCom
        {
            public Adam4050OnFirmware3() : base(9)
            {
            }

            public override bool AdamTransaction(string cmd, out string reply)
            {
                string aa = cmd.Substring(1, 2);
                reply = (cmd.Contains("?FirmwareVer") ? "!" + aa + "A3.10" : "?" + aa) + "\r";
                return true;
            }
        }

        private static Button FirmwareButtonAt(int address)
        {
            StatusStrip status = new StatusStrip();
            status.Items.AddRange(new ToolStripItem[] { new ToolStripStatusLabel(), new ToolStripStatusLabel(), new ToolStripStatusLabel() });
            TreeView tree = new TreeView();
            AdamCom com = new Adam4050OnFirmware3();
            FormAdam40XXDIO form = new FormAdam40XXDIO(ref status, ref tree, ref com, address, Adam4000Type.Adam4050, 1000);
            typeof(FormAdam40XXDIO).GetMethod("RefreshConfiguration", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
            return (Button)typeof(FormAdam40XXDIO).GetField("btnFWUpdate", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        // Whether the code made the control visible, whatever its (unshown) form's state.
        private static bool ShownByCode(Control control)
        {
            return (bool)typeof(Control).GetField("is_visible", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(control);
        }

        [Fact]
        public void UpdateFirmwareShowsFromFirmware3AndTakesAClickOnlyAtAddress0()
        {
            Button atAddress0 = FirmwareButtonAt(0), atAddress1 = FirmwareButtonAt(1);
            Assert.True(ShownByCode(atAddress0));
            Assert.True(atAddress0.Enabled);
            Assert.True(ShownByCode(atAddress1));
            Assert.False(atAddress1.Enabled);
            Assert.IsType<TabPage>(atAddress0.Parent);
        }
    }
}
