/*
 * Shows the CJC offset of the selected channel, or of the whole module, in a text box, reading it
 * through GetCJCSetting when the form is first shown and whenever another channel is picked. Apply
 * parses the box as an integer, sends it through ApplyCJCSetting and shows the value the handler
 * reads back. Reads and writes rest entirely on the subscribed handlers; without one, each action
 * just reports failure.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Advantech.AmaxForm
{
    /// <summary>
    /// Reads and writes the cold-junction compensation offset of an AI module, for the whole
    /// module (channel -1) or, when a channel list is given, for the chosen channel.
    /// </summary>
    public class FormAmaxCJCCalibration : Form
    {
        public delegate bool EventHandler_ApplyCJCSetting(int channel, int cjcOffset, ref int cjcOffsetReadBack);
        public delegate bool EventHandler_GetCJCSetting(int channel, ref int cjcOffsetReadBack);

        public event EventHandler_ApplyCJCSetting ApplyCJCSetting;
        public event EventHandler_GetCJCSetting GetCJCSetting;

        private readonly ComboBox cbxChannel = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 80 };
        private readonly TextBox txtOffset = new TextBox { Width = 80 };
        private readonly Label lblMessage = new Label { AutoSize = true };

        /// <summary>
        /// Without a channel list there is no channel box and every call uses channel -1.
        /// </summary>
        public FormAmaxCJCCalibration(string title) : this(title, null)
        {
        }

        public FormAmaxCJCCalibration(string title, List<string> channelIndexStringList)
        {
            Text = title;
            Size = new Size(340, 200);
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, Padding = new Padding(8) };
            if (channelIndexStringList != null)
            {
                panel.Controls.Add(new Label { Text = "Channel", AutoSize = true, Margin = new Padding(3, 7, 3, 3) });
                cbxChannel.Items.AddRange(channelIndexStringList.ToArray());
                // An empty list leaves nothing selected, and SelectedChannel then reports -1 as
                // for the whole module.
                if (cbxChannel.Items.Count > 0)
                    cbxChannel.SelectedIndex = 0;
                // Subscribed after the first selection, so setting index 0 does not trigger a read
                // during construction.
                cbxChannel.SelectedIndexChanged += (s, e) => ReadOffset();
                panel.Controls.Add(cbxChannel);
                panel.SetFlowBreak(cbxChannel, true);
            }
            panel.Controls.Add(new Label { Text = "CJC offset", AutoSize = true, Margin = new Padding(3, 7, 3, 3) });
            panel.Controls.Add(txtOffset);
            var btnApply = new Button { Text = "Apply" };
            btnApply.Click += btnApply_Click;
            panel.Controls.Add(btnApply);
            panel.SetFlowBreak(btnApply, true);
            panel.Controls.Add(lblMessage);
            Controls.Add(panel);
            // The first read waits for Shown, after the caller has had the chance to attach
            // GetCJCSetting.
            Shown += (s, e) => ReadOffset();
        }

        /// <summary>
        /// The channel sent is the position in the list, not the list text: with items "0", "2" and
        /// "5", picking "5" sends 2.
        /// </summary>
        private int SelectedChannel
        {
            get { return cbxChannel.Items.Count > 0 ? cbxChannel.SelectedIndex : -1; }
        }

        private void ReadOffset()
        {
            int offset = 0;
            if (GetCJCSetting != null && GetCJCSetting(SelectedChannel, ref offset))
            {
                txtOffset.Text = offset.ToString();
                lblMessage.Text = "";
            }
            else
            {
                lblMessage.Text = "Failed to read the CJC offset.";
            }
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            int offset;
            // Only whole numbers pass; "1.5" or an empty box shows a message and calls nothing.
            if (!int.TryParse(txtOffset.Text, out offset))
            {
                lblMessage.Text = "The offset must be a whole number.";
                return;
            }
            int readBack = 0;
            if (ApplyCJCSetting != null && ApplyCJCSetting(SelectedChannel, offset, ref readBack))
            {
                // Shows the value read back after writing, which may differ from what was typed.
                txtOffset.Text = readBack.ToString();
                lblMessage.Text = "Applied.";
            }
            else
            {
                lblMessage.Text = "Failed to apply the CJC offset.";
            }
        }
    }
}
