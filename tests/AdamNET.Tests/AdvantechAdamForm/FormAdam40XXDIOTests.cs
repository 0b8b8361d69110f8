using System;
using System.Reflection;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.AdamForm;
using Xunit;
using AnsweringCom = AdamNET.Tests.MainProgram.WsnAndRfidTests.AnsweringCom;

namespace AdamNET.Tests.AdvantechAdamForm
{
    public class FormAdam40XXDIOTests
    {
        // A module of the type on the firmware that answers its firmware version and nothing else.
        private static FormAdam40XXDIO Window(AnsweringCom answering, int address, Adam4000Type type, string firmware)
        {
            StatusStrip status = new StatusStrip();
            status.Items.AddRange(new ToolStripItem[] { new ToolStripStatusLabel(), new ToolStripStatusLabel(), new ToolStripStatusLabel() });
            TreeView tree = new TreeView();
            // The answer echoes the two-digit hex address after "!" and ends in a carriage return,
            // so "$01?FirmwareVer" gets "!01A3.10\r".
            answering.Answers["$" + address.ToString("X2") + "?FirmwareVer"] = "!" + address.ToString("X2") + firmware + "\r";
            AdamCom com = answering;
            return new FormAdam40XXDIO(ref status, ref tree, ref com, address, type, 1000);
        }

        private static object Call(FormAdam40XXDIO form, string method, params object[] args)
        {
            // Throws if no private instance method has that name.
            return typeof(FormAdam40XXDIO).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, args);
        }

        private static Control Field(FormAdam40XXDIO form, string name)
        {
            return (Control)typeof(FormAdam40XXDIO).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        private static Button FirmwareButtonAt(int address)
        {
            FormAdam40XXDIO form = Window(new AnsweringCom(), address, Adam4000Type.Adam4050, "A3.10");
            Call(form, "RefreshConfiguration");
            return (Button)Field(form, "btnFWUpdate");
        }

        // Whether the code made the control visible, whatever its (unshown) form's state.
        private static bool ShownByCode(Control control)
        {
            // Reads Control's private is_visible field, which keeps what Visible was set to even
            // while the control's form is hidden.
            return (bool)typeof(Control).GetField("is_visible", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(control);
        }

        [Fact]
        public void UpdateFirmwareShowsFromFirmware3AndTakesAClickOnlyAtAddress0()
        {
            // On firmware A3.10 the button shows at both addresses but is enabled only at address
            // 0, and it sits on a tab page.
            Button atAddress0 = FirmwareButtonAt(0), atAddress1 = FirmwareButtonAt(1);
            Assert.True(ShownByCode(atAddress0));
            Assert.True(atAddress0.Enabled);
            Assert.True(ShownByCode(atAddress1));
            Assert.False(atAddress1.Enabled);
            Assert.IsType<TabPage>(atAddress0.Parent);
        }

        [Fact]
        public void A4050OnFirmware1ShowsNoKeepLastValueInvertOrComSetting()
        {
            // On firmware A1.05 the 4050 setup leaves these four controls hidden.
            FormAdam40XXDIO form = Window(new AnsweringCom(), 1, Adam4000Type.Adam4050, "A1.05");
            Call(form, "InitAdam4050");
            foreach (string name in new[] { "btnApplyKLV", "cbxInvert0", "cbxInvert8", "cbxCOMSetting" })
                Assert.False(ShownByCode(Field(form, name)), name);
        }

        [Fact]
        public void Adam4150sFirstLocatePressLocatesTheModule()
        {
            AnsweringCom answering = new AnsweringCom();
            FormAdam40XXDIO form = Window(answering, 1, Adam4000Type.Adam4150, "A4.10");
            // The handler is called with a null sender.
            Call(form, "btnLocatModule_Click", null, EventArgs.Empty);
            // The first press sends the locate command with the value 1.
            Assert.Contains("$01=ModuleLocated,1", answering.Sent);
        }
    }
}
