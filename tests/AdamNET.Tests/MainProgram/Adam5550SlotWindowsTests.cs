using System;
using System.Linq;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.Adam5550;
using Advantech.ApaxForm;
using Xunit;

namespace AdamNET.Tests.MainProgram
{
    public class Adam5550SlotWindowsTests
    {
        // The local controller's analog input slot (an ADAM-5017 in slot 0 of the backplane stand-in)
        // shows a channel's range and sets another; an apply with no range chosen sets none.
        [Fact]
        public void AnalogInputSlotReadsAndSetsAChannelsRange()
        {
            StatusStrip bar = new StatusStrip();
            try
            {
                Environment.SetEnvironmentVariable("ADAM_BACKPLANE", "5550");
                AdamControl control = new AdamControl(AdamType.Adam5550);
                Assert.True(control.OpenDevice());
                using (FormAdam5013_17_18_A5550 slot = new FormAdam5013_17_18_A5550(ref bar, ref control, 0, Adam5000Type.Adam5017, 60000))
                {
                    slot.Show();
                    ComboBox[] range = slot.Controls.OfType<Panel>().Single(p => p.Visible).Controls.OfType<ComboBox>().ToArray();
                    Assert.Equal("+/- 10 V", range[1].Text);
                    Assert.Equal("-7.778 V", slot.Controls.OfType<ListView>().Single().Items[0].SubItems[1].Text);
                    range[0].SelectedIndex = 5;
                    range[1].SelectedItem = "0~20 mA";
                    Button apply = slot.Controls.OfType<Panel>().Single(p => p.Visible).Controls.OfType<Button>().Single();
                    apply.PerformClick();
                    // with no range chosen nothing is written and the channel's range is read back
                    range[1].SelectedIndex = -1;
                    apply.PerformClick();
                    Assert.Equal("0~20 mA", range[1].Text);
                }
                byte code;
                AdamControl again = new AdamControl(AdamType.Adam5550);
                Assert.True(again.OpenDevice());
                Assert.True(again.GetInputRange(0, 5, out code));
                Assert.Equal(6, code);
            }
            finally
            {
                Environment.SetEnvironmentVariable("ADAM_BACKPLANE", null);
            }
        }
    }
}
