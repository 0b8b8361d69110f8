using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Advantech.Graph;

namespace Advantech.AdamForm.Adam200.Adam250PN
{
    /// <summary>
    /// Overview of the ADAM-250PN channels: a lamp per channel with its mode, a Toggle button on
    /// DO channels, and the list of diagnostic messages. An alarmed lamp is drawn red.
    /// </summary>
    public class Overall : UserControl, IOverall
    {
        public delegate void EventHandler_ApplyToggleDoStatusClick(int channel);
        public event EventHandler_ApplyToggleDoStatusClick ApplyToggleDoStatusClick;

        private const int ChannelCount = 8;
        private readonly AdamLight[] m_lights = new AdamLight[ChannelCount];
        private readonly Label[] m_modes = new Label[ChannelCount];
        private readonly Button[] m_toggles = new Button[ChannelCount];
        private readonly ListBox listBoxDiagStatus;

        public Overall()
        {
            for (int ch = 0; ch < ChannelCount; ch++)
            {
                int channel = ch;
                int y = 8 + ch * 30;
                Controls.Add(new Label { Text = "Ch" + ch, Location = new Point(8, y + 4), AutoSize = true });
                m_lights[ch] = new AdamLight { Location = new Point(50, y + 2), Size = new Size(20, 20) };
                m_modes[ch] = new Label { Location = new Point(80, y + 4), Size = new Size(40, 20) };
                m_toggles[ch] = new Button { Text = "Toggle", Location = new Point(124, y), Width = 70, Visible = false };
                m_toggles[ch].Click += (s, e) => ApplyToggleDoStatusClick?.Invoke(channel);
                Controls.AddRange(new Control[] { m_lights[ch], m_modes[ch], m_toggles[ch] });
            }
            listBoxDiagStatus = new ListBox { Location = new Point(210, 8), Size = new Size(300, 236) };
            Controls.Add(listBoxDiagStatus);
            Dock = DockStyle.Fill;
        }

        public void RefreshDioMode(int[] dioMode)
        {
            for (int ch = 0; ch < dioMode.Length && ch < ChannelCount; ch++)
            {
                bool isDo = dioMode[ch] == (int)DioOperationMode.DoMode;
                m_modes[ch].Text = isDo ? "DO" : "DI";
                m_toggles[ch].Visible = isDo;
            }
        }

        public void RefreshDoValue(int channel, bool doValue, bool isErrorAlarm, bool isMaintainAlarm)
        {
            RefreshLight(channel, doValue, isErrorAlarm, isMaintainAlarm);
        }

        public void RefreshDiValue(int channel, bool diValue, bool isErrorAlarm, bool isMaintainAlarm)
        {
            RefreshLight(channel, diValue, isErrorAlarm, isMaintainAlarm);
        }

        private void RefreshLight(int channel, bool value, bool isErrorAlarm, bool isMaintainAlarm)
        {
            if (channel < 0 || channel >= ChannelCount)
                return;
            m_lights[channel].BackColor = isErrorAlarm ? Color.Red : (isMaintainAlarm ? Color.Yellow : SystemColors.Control);
            m_lights[channel].Value = value;
        }

        public void RefreshDiagnosticsStatus(List<string> status)
        {
            listBoxDiagStatus.Items.Clear();
            if (status != null && status.Count > 0)
            {
                foreach (string item in status)
                    listBoxDiagStatus.Items.Add(item);
            }
            else
            {
                listBoxDiagStatus.Items.Add("No Fault");
            }
        }
    }
}
