namespace Advantech.EdgeHub.Library
{
    using System;

    /// <summary>
    /// The window timer that EdgeHubLib refreshes its login token with; interval in milliseconds.
    /// </summary>
    public class RefreshTimer : IRefreshTimer
    {
        private readonly System.Windows.Forms.Timer m_timer = new System.Windows.Forms.Timer();

        public RefreshTimer(double interval)
        {
            m_timer.Interval = (int)interval;
        }

        public bool Enabled
        {
            get { return m_timer.Enabled; }
            set { m_timer.Enabled = value; }
        }

        public event EventHandler Tick
        {
            add { m_timer.Tick += value; }
            remove { m_timer.Tick -= value; }
        }
    }
}
