/*
 * Opens the ADAM-6060 window on a socket that is never connected and checks how its channel
 * buttons are laid out. Inputs take the first button slots and cannot be clicked, outputs follow
 * from slot 6 and can be, and the panel past the last output is hidden.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.AdamForm;
using Xunit;

namespace AdamNET.Tests.AdvantechAdamForm
{
    public class FormAdam60XXDIOTests
    {
        [Fact]
        public void Adam6060WindowShowsInputsThenOutputs()
        {
            StatusStrip status = new StatusStrip();
            status.Items.AddRange(new ToolStripItem[] { new ToolStripStatusLabel(), new ToolStripStatusLabel(), new ToolStripStatusLabel() });
            TreeView tree = new TreeView();
            ArrayList list = new ArrayList { new AdamInformation() };
            AdamSocket socket = new AdamSocket();
            using (FormAdam60XXDIO form = new FormAdam60XXDIO(ref status, ref tree, 0, ref list, ref socket, ref socket, Adam6000Type.Adam6060, new[] { 100, 100, 100, 60000 }, null))
            {
                form.Show();
                Func<int, Button> button = i => (Button)form.Controls.Find("btnCh" + i, true)[0];
                Assert.Equal("DI 5", button(5).Text);
                Assert.False(button(5).Enabled);
                Assert.Equal("DO 0", button(6).Text);
                Assert.True(button(6).Enabled);
                Assert.Equal("DO 5", button(11).Text);
                Assert.True(form.Controls.Find("panelCh11", true)[0].Visible);
                Assert.False(form.Controls.Find("panelCh12", true)[0].Visible);
            }
        }
    }
}
