/*
 * Plots a rolling trend of a module's analog channel values. The constructor builds the check
 * boxes, graph and value label, and hands the owner's timer an interval; the timer is switched on
 * only when the form loads. Each RefreshWaveScanGraph call stores a copy of the values, trims the
 * history and refreshes the label, then requests a repaint. The paint handler reads that shared
 * history and the window's own copy of the enabled flags. It places each sample by its index
 * across the width and by its position within the channel's range up the height.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Advantech.AdamForm
{
    /// <summary>
    /// Trend window of a module's analog channels. The owner keeps polling with its own timer and
    /// passes each new set of values to RefreshWaveScanGraph; the check boxes (at first the channels
    /// enabled in the owner's array) choose which channels are drawn, and leave that array as it
    /// is. Each channel is drawn within its own range.
    /// </summary>
    public class FormWaveScan : Form
    {
        /// <summary>
        /// Also fixes the horizontal spacing: the paint step divides the width by 199, so the lines
        /// reach the right edge only once 200 samples are held.
        /// </summary>
        private const int MaxSamples = 200;

        /// <summary>
        /// Picked by channel modulo 16, so channel 16 reuses the first colour; the check box text
        /// and the plotted line share the colour.
        /// </summary>
        private static readonly Color[] ChannelColors =
        {
            Color.Red, Color.Blue, Color.Green, Color.Orange, Color.Purple, Color.Brown, Color.Magenta, Color.Teal,
            Color.Olive, Color.Navy, Color.Maroon, Color.DarkCyan, Color.Gray, Color.Black, Color.DeepPink, Color.SeaGreen,
        };

        /// <summary>
        /// The owner's timer; this form sets only its Interval and Enabled, and never stops it.
        /// </summary>
        private readonly Timer m_timer;
        /// <summary>
        /// Null means every channel counts as enabled; see IsEnabled.
        /// </summary>
        private readonly bool[] m_bChEnabled;
        private readonly int m_iChTotal;
        /// <summary>
        /// Together with m_fHigh this always satisfies low &lt;= high, whatever order the caller
        /// used.
        /// </summary>
        private readonly float[] m_fLow;
        private readonly float[] m_fHigh;
        private readonly string[] m_szUnit;
        /// <summary>
        /// Oldest first; each entry is a copy of one call's array, and entries may differ in
        /// length.
        /// </summary>
        private readonly List<double[]> m_samples = new List<double[]>();
        private readonly Panel pnlGraph;
        private readonly Label lblValues;

        public FormWaveScan(string i_szModuleName, ref Timer i_timer, ref bool[] i_bChEnabled, int i_iChTotal,
            ref float[] i_fRange1, ref float[] i_fRange2, ref string[] i_szUnit, int i_iInterval)
        {
            m_timer = i_timer;
            // The clone is what the check boxes change, so the caller's array is never written.
            m_bChEnabled = i_bChEnabled == null ? null : (bool[])i_bChEnabled.Clone();
            m_iChTotal = i_iChTotal;
            m_szUnit = i_szUnit;
            // Both range arrays must hold at least i_iChTotal entries, or the loop below throws.
            m_fLow = new float[i_iChTotal];
            m_fHigh = new float[i_iChTotal];
            for (int ch = 0; ch < i_iChTotal; ch++)
            {
                // Callers pass the two limits in either order.
                m_fLow[ch] = Math.Min(i_fRange1[ch], i_fRange2[ch]);
                m_fHigh[ch] = Math.Max(i_fRange1[ch], i_fRange2[ch]);
            }

            Text = i_szModuleName + " Wave Scan";
            ClientSize = new Size(760, 460);
            StartPosition = FormStartPosition.CenterParent;

            FlowLayoutPanel pnlChannels = new FlowLayoutPanel { Dock = DockStyle.Right, Width = 150, FlowDirection = FlowDirection.TopDown, AutoScroll = true };
            for (int ch = 0; ch < i_iChTotal; ch++)
            {
                // A for-loop variable is shared by every closure, so each handler needs its own
                // copy to write the right flag.
                int channel = ch;
                CheckBox box = new CheckBox
                {
                    Text = "Ch" + ch,
                    ForeColor = ChannelColors[ch % ChannelColors.Length],
                    Checked = m_bChEnabled != null && ch < m_bChEnabled.Length && m_bChEnabled[ch],
                    AutoSize = true,
                };
                box.CheckedChanged += (s, e) =>
                {
                    if (m_bChEnabled != null && channel < m_bChEnabled.Length)
                        m_bChEnabled[channel] = ((CheckBox)s).Checked;
                    // pnlGraph is assigned later in the constructor, but it is read only when the
                    // box changes, so it is set by then.
                    pnlGraph.Invalidate();
                };
                pnlChannels.Controls.Add(box);
            }
            lblValues = new Label { Dock = DockStyle.Bottom, Height = 40 };
            // DoubleBuffered is protected on Control, which is why a subclass is used; it keeps
            // the frequent invalidations from flickering.
            pnlGraph = new DoubleBufferedPanel { Dock = DockStyle.Fill, BackColor = Color.White };
            pnlGraph.Paint += pnlGraph_Paint;
            // Docked controls are laid out from the last added, so the label and channel list take
            // their edges first and the graph fills what remains.
            Controls.Add(pnlGraph);
            Controls.Add(pnlChannels);
            Controls.Add(lblValues);

            if (m_timer != null)
            {
                // A zero or negative interval leaves the timer's own setting.
                if (i_iInterval > 0)
                    m_timer.Interval = i_iInterval;
                Load += (s, e) => m_timer.Enabled = true;
            }
        }

        private class DoubleBufferedPanel : Panel
        {
            public DoubleBufferedPanel()
            {
                DoubleBuffered = true;
            }
        }

        /// <summary>
        /// Adds one sample per channel and redraws; the graph keeps the last 200 samples.
        /// </summary>
        public void RefreshWaveScanGraph(double[] i_dValues)
        {
            // A null set is ignored entirely: no sample is added and the label keeps its text.
            if (i_dValues == null)
                return;
            // Copying means a caller that reuses one buffer cannot rewrite past samples.
            m_samples.Add((double[])i_dValues.Clone());
            // One sample is added per call, so dropping one keeps the history at 200 at most.
            if (m_samples.Count > MaxSamples)
                m_samples.RemoveAt(0);

            string text = "";
            // Values past m_iChTotal are kept in the sample but never shown or drawn.
            for (int ch = 0; ch < Math.Min(i_dValues.Length, m_iChTotal); ch++)
            {
                if (IsEnabled(ch))
                    text += string.Format("Ch{0}: {1:0.###} {2}   ", ch, i_dValues[ch], m_szUnit != null && ch < m_szUnit.Length ? m_szUnit[ch] : "");
            }
            lblValues.Text = text;
            pnlGraph.Invalidate();
        }

        private bool IsEnabled(int ch)
        {
            // A channel past the end of the flag array, or any channel when there is no array,
            // counts as enabled.
            return m_bChEnabled == null || ch >= m_bChEnabled.Length || m_bChEnabled[ch];
        }

        private void pnlGraph_Paint(object sender, PaintEventArgs e)
        {
            Rectangle area = pnlGraph.ClientRectangle;
            area.Inflate(-10, -10);
            e.Graphics.DrawRectangle(Pens.Gray, area);
            // At least two samples are needed for a line, and a panel of 20 pixels or less leaves
            // no plot area.
            if (m_samples.Count < 2 || area.Width <= 0 || area.Height <= 0)
                return;
            // For example, an area 500 wide gives 500 / 199 ≈ 2.51 pixels between samples.
            float step = (float)area.Width / (MaxSamples - 1);
            for (int ch = 0; ch < m_iChTotal; ch++)
            {
                if (!IsEnabled(ch))
                    continue;
                float span = m_fHigh[ch] - m_fLow[ch];
                // Equal limits would divide by zero, so a span of 1 is used instead.
                if (span <= 0)
                    span = 1;
                List<PointF> points = new List<PointF>();
                for (int i = 0; i < m_samples.Count; i++)
                {
                    // A short sample is skipped, but later points keep their own index for x, so
                    // the line bridges the gap.
                    if (ch >= m_samples[i].Length)
                        continue;
                    // For example, low 0, high 10 and value 2.5 give ratio 0.25, a point a quarter
                    // of the way up; values outside the range are clamped to the edge.
                    double ratio = (m_samples[i][ch] - m_fLow[ch]) / span;
                    ratio = Math.Max(0, Math.Min(1, ratio));
                    points.Add(new PointF(area.Left + i * step, (float)(area.Bottom - ratio * area.Height)));
                }
                // DrawLines needs at least two points.
                if (points.Count > 1)
                {
                    using (Pen pen = new Pen(ChannelColors[ch % ChannelColors.Length]))
                        e.Graphics.DrawLines(pen, points.ToArray());
                }
            }
        }
    }
}
