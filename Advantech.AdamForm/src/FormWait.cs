using System;
using System.Drawing;
using System.Windows.Forms;

namespace Advantech.AdamForm
{
    /// <summary>
    /// Modal wait dialog: a caption and a progress bar that fills over the given time, then the
    /// dialog closes by itself. With the infinite form it stays until StopFlag is set, which may be
    /// done from another thread.
    /// </summary>
    public class FormWait : Form
    {
        private const int TickInterval = 100;

        private readonly Label lblCaption;
        private readonly ProgressBar progressBar;
        private readonly Timer timer;
        private readonly int m_totalMs;
        private readonly bool m_infinite;
        private int m_elapsedMs;
        private volatile bool m_stopFlag;

        /// <summary>
        /// Set to true to close the dialog at the next tick.
        /// </summary>
        public bool StopFlag
        {
            get { return m_stopFlag; }
            set { m_stopFlag = value; }
        }

        public FormWait(int i_iMilliSecond) : this("Waiting", "Please wait...", i_iMilliSecond)
        {
        }

        public FormWait(string i_szTitle, string i_szCaption, int i_iMilliSecond) : this(i_szTitle, i_szCaption, i_iMilliSecond, false)
        {
        }

        public FormWait(string i_szTitle, string i_szCaption, bool i_bInfinite) : this(i_szTitle, i_szCaption, 0, i_bInfinite)
        {
        }

        private FormWait(string title, string caption, int milliSecond, bool infinite)
        {
            m_totalMs = Math.Max(milliSecond, 0);
            m_infinite = infinite;

            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(320, 80);
            ShowInTaskbar = false;

            lblCaption = new Label { Text = caption, Location = new Point(12, 12), Size = new Size(296, 20) };
            progressBar = new ProgressBar
            {
                Location = new Point(12, 40),
                Size = new Size(296, 22),
                Maximum = infinite ? 100 : Math.Max(m_totalMs, 1),
                Style = infinite ? ProgressBarStyle.Marquee : ProgressBarStyle.Blocks,
            };
            Controls.Add(lblCaption);
            Controls.Add(progressBar);

            timer = new Timer { Interval = TickInterval };
            timer.Tick += timer_Tick;
            Load += (s, e) => timer.Start();
            FormClosed += (s, e) => timer.Stop();
        }

        public void SetTitle(string title)
        {
            Text = title;
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            if (m_stopFlag)
            {
                Close();
                return;
            }
            if (m_infinite)
            {
                return;
            }
            m_elapsedMs += TickInterval;
            progressBar.Value = Math.Min(m_elapsedMs, progressBar.Maximum);
            if (m_elapsedMs >= m_totalMs)
            {
                Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                timer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
