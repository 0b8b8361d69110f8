// Stand-in for Advantech.IOUserCtl.ProgressBar of the outside user-control library: the download
// progress panel - a title, a line telling the current step, and a bar.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Advantech.IOUserCtl
{
    public class ProgressBar : UserControl
    {
        private readonly Label m_title = new Label();
        private readonly Label m_process = new Label();
        private readonly System.Windows.Forms.ProgressBar m_bar = new System.Windows.Forms.ProgressBar();

        public ProgressBar()
        {
            m_title.Dock = DockStyle.Top;
            m_title.Height = 24;
            m_title.Font = new Font(Font, FontStyle.Bold);
            m_process.Dock = DockStyle.Top;
            m_process.Height = 24;
            m_bar.Dock = DockStyle.Top;
            m_bar.Height = 22;
            // Docked to the top in reverse order: title, step line, bar.
            Controls.Add(m_bar);
            Controls.Add(m_process);
            Controls.Add(m_title);
        }

        public void UpdateTitle(string title)
        {
            m_title.Text = title;
        }

        public void UpdateProcessString(string processString)
        {
            m_process.Text = processString;
        }

        /// <summary>Shows value within min..max.</summary>
        public void UpdateValue(int value, int max, int min)
        {
            if (max < min) { int t = max; max = min; min = t; }
            m_bar.Minimum = min;
            m_bar.Maximum = max;
            m_bar.Value = Math.Max(min, Math.Min(max, value));
        }
    }
}
