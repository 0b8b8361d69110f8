using System;
using System.Reflection;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.AdamForm;
using Xunit;
using AnsweringCom = AdamNET.Tests.Part004.WsnAndRfidTests.AnsweringCom;

namespace AdamNET.Tests.AdvantechAdamForm
{
    public class FormAdam40XXDIOTests
    {
        private static Button FirmwareButtonAt(int address)
        {
            StatusStrip status = new StatusStrip();
            status.Items.AddRange(new ToolStripItem[] { new ToolStripStatusLabel(), new ToolStripStatusLabel(), new ToolStripStatusLabel() });
            TreeView tree = new TreeView();
            // a 4050 on firmware A3.10 that answers its firmware version and nothing else
            AnsweringCom answering = new AnsweringCom();
            answering.Answers["$" + address.ToString("X2") + "?FirmwareVer"] = "!" + address.ToString("X2") + "A3.10\r";
            AdamCom com = answering;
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
