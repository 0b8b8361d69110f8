/*
 * Opens the ADAM-6022 window on a simulated module whose two PID loops have PV high labels of 100
 * and a set point of 50, then enters set points through the private KeyPress handler. A value
 * above the high label is refused with a message box, which a timer closes and counts, and the
 * register keeps the old set point. A value within range is written as a float and shown back with
 * three decimals. An entry that is not a number is dropped, with no box and polling left on.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.AdamForm;
using Xunit;

namespace AdamNET.Tests.AdvantechAdamForm
{
    /// <summary>The ADAM-6022 window's PID page: the set point it writes into a loop's registers.</summary>
    public class FormAdam6022Tests
    {
        // Loop n's items from register 5001 + 100 x n, two registers each, high word first (index = register - 1).
        private static void SetFloat(ushort[] regs, int loop, PID_Addr item, float value)
        {
            // The float's bit pattern is split, high 16 bits at the first register and low bits at
            // the next; loop 1, item k lands at indexes 5100 + 2k and 5101 + 2k.
            int bits = BitConverter.ToInt32(BitConverter.GetBytes(value), 0);
            regs[5000 + 100 * loop + 2 * (int)item] = (ushort)(bits >> 16);
            regs[5001 + 100 * loop + 2 * (int)item] = (ushort)bits;
        }

        private static float GetFloat(ushort[] regs, PID_Addr item)
        {
            // Reads loop 0 only, joining the high and low words back into the float's bits.
            return BitConverter.ToSingle(BitConverter.GetBytes(regs[5000 + 2 * (int)item] << 16 | regs[5001 + 2 * (int)item]), 0);
        }

        [Fact]
        public void SetPointOutsideThePvLabelsIsRefusedAndOneWithinIsWritten()
        {
            ushort[] regs = new ushort[6000];
            for (int loop = 0; loop < 2; loop++)
            {
                SetFloat(regs, loop, PID_Addr.PV1_HighLabel, 100f);
                SetFloat(regs, loop, PID_Addr.PV2_HighLabel, 100f);
                SetFloat(regs, loop, PID_Addr.SP1_Value, 50f);
            }
            StatusStrip status = new StatusStrip();
            status.Items.AddRange(new ToolStripItem[] { new ToolStripStatusLabel(), new ToolStripStatusLabel(), new ToolStripStatusLabel() });
            AdamSocket socket = Adam200WindowsTests.ModuleOnLoopback(regs, new bool[64],
                line => "!01" + (line.Contains("?Configuration") ? "22" : line.Contains("?ChannelEnabled") ? "111111" : "1"));
            using (FormAdam6022 form = new FormAdam6022(ref status, ref socket, ref socket, Adam6000Type.Adam6022, new[] { 100, 100, 100, 60000 }))
            {
                form.Show();
                TextBox sv = (TextBox)form.Controls.Find("txtSV", true)[0];
                Assert.Equal("50.000", sv.Text);
                MethodInfo enter = typeof(FormAdam6022).GetMethod("txtSV_KeyPress", BindingFlags.Instance | BindingFlags.NonPublic);
                int boxes = 0;
                // The refusal box is modal, so Invoke does not return until this timer, ticking
                // inside the box's message loop, closes every open form other than the window.
                Timer closer = new Timer { Interval = 100 };
                closer.Tick += (s, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f != form).ToArray())
                    {
                        boxes++;
                        box.Close();
                    }
                };
                closer.Start();
                // 150 is above the PV high labels of 100.
                sv.Text = "150";
                enter.Invoke(form, new object[] { sv, new KeyPressEventArgs('\r') });
                Assert.Equal(1, boxes);
                Assert.Equal(50f, GetFloat(regs, PID_Addr.SP1_Value));

                sv.Text = "70";
                enter.Invoke(form, new object[] { sv, new KeyPressEventArgs('\r') });
                Assert.Equal(1, boxes);
                Assert.Equal(70f, GetFloat(regs, PID_Addr.SP1_Value));
                // The box is reformatted to three decimals after the write.
                Assert.Equal("70.000", sv.Text);

                // A lone minus sign is no number: Enter leaves the set point as it was and polling on.
                sv.Text = "-";
                enter.Invoke(form, new object[] { sv, new KeyPressEventArgs('\r') });
                Assert.Equal(1, boxes);
                Assert.Equal(70f, GetFloat(regs, PID_Addr.SP1_Value));
                // The window's polling timer is still running.
                Assert.True(((Timer)typeof(FormAdam6022).GetField("timer1", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form)).Enabled);
                closer.Stop();
            }
            socket.Disconnect();
        }
    }
}
