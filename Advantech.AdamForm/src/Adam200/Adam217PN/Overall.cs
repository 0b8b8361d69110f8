/*
 * A user control that shows eight channel tiles in two columns beside a diagnostics list, and
 * relays per-channel updates and output clicks. Callers push data through the Refresh methods,
 * which find the tile by channel number and ignore channels outside the tile list. A click on any
 * tile is passed on through EvtOverAllOutputClick with that tile's channel number.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Advantech.AdamForm.Adam200.Adam217PN
{
    public partial class Overall : UserControl, IOverall
    {
        public delegate void EventHandler_OverAllOutputClick(int channel);
        public event EventHandler_OverAllOutputClick EvtOverAllOutputClick;
        /// <summary>
        /// Tiles are stored in channel order, so the list index equals the channel number used by
        /// every Refresh method.
        /// </summary>
        List<ChannelOverview> m_chOverViewArray = new List<ChannelOverview>();
        public Overall()
        {
            InitializeComponent();
            // add controls
            int chCnt = 8;
            for (int ch = 0; ch < chCnt; ch++)
            {
                ChannelOverview newCntrl = new ChannelOverview(ch);
                newCntrl.EvtOverViewOutputClick += new ChannelOverview.DelegateOverViewOutputClick(OnOverViewOutputClick);
                m_chOverViewArray.Add(newCntrl);
                // Even channels (0, 2, 4, 6) go to the left panel and odd channels to the right,
                // so channel 3 lands second in the right column.
                if ((ch & 1) == 0)
                    flowLayoutPanel_left.Controls.Add(newCntrl);
                else
                    flowLayoutPanel_Right.Controls.Add(newCntrl);
            }
        }

        public void RefreshDiagnosticsStatus(List<string> status)
        {
            listBoxDiagStatus.Items.Clear();
            // A null or empty list shows the single line "No Fault" instead of an empty box.
            if (status != null && status.Count > 0)
            {
                foreach (string i in status)
                {
                    listBoxDiagStatus.Items.Add(i);
                }
            }
            else
                listBoxDiagStatus.Items.Add("No Fault");
        }

        public void RefreshAioMode(int[] adioMode)
        {
            // The loop stops at the shorter of the array and the tile list, so a 3-element array
            // updates channels 0–2 and leaves the rest unchanged.
            for (int i = 0; (i < adioMode.Length) && (i < this.m_chOverViewArray.Count); i++)
            {
                this.m_chOverViewArray[i].Mode = (AioOperationMode)adioMode[i];
            }
        }

        public void RefreshAoValue(int channel, float AoValue, string unit, bool isErrorAlarm, bool isMaintainAlarm)
        {
            if (channel >= 0 && channel < this.m_chOverViewArray.Count)
            {
                this.m_chOverViewArray[channel].IsErrorAlarm(isErrorAlarm);
                // The indicator is lit for any nonzero output and turned off only for exactly
                // 0.0f.
                this.m_chOverViewArray[channel].LightOnOff(!(AoValue == 0.0f));
                this.m_chOverViewArray[channel].Value = AoValue;
                this.m_chOverViewArray[channel].Unit = unit;
            }
        }

        public void RefreshAiValue(int channel, float AiValue, string unit, bool isErrorAlarm, bool isMaintainAlarm)
        {
            if (channel >= 0 && channel < this.m_chOverViewArray.Count)
            {
                this.m_chOverViewArray[channel].IsErrorAlarm(isErrorAlarm);
                this.m_chOverViewArray[channel].Value = AiValue;
                this.m_chOverViewArray[channel].Unit = unit;
            }
        }
        /// <summary>
        /// Forwards a tile's click with its channel number; nothing happens when no handler is
        /// subscribed.
        /// </summary>
        public void OnOverViewOutputClick(int channel)
        {
            this.EvtOverAllOutputClick?.Invoke(channel);
        }
    }
}
