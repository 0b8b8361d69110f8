/*
 * Runs a modal countdown that polls a caller-supplied status handler and closes with the outcome
 * in WaitingStatus. A 100 ms timer adds to an elapsed count, fills the bar toward the time limit,
 * and once the start delay has passed calls the handler each time PollingInterval has built up.
 * The timer starts on Load, and End is the one place that stops it and records the outcome before
 * closing. SetTitle, SetTransmitParameters and the handler events are to be set before the dialog
 * is shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Advantech.AdamForm
{
    /// <summary>
    /// Modal dialog that waits for a task on a module: after the start delay it asks the
    /// GetStatus (or GetStatusWithParam) handler every PollingInterval ms until the handler
    /// reports Finished, Failed or Timeout, or until the time limit is over. WaitingStatus then
    /// tells how the wait ended.
    /// </summary>
    public class FormWaitFoStatus : Form
    {
        public delegate FuncCheckStatus EventHandler_GetStatus();
        public delegate FuncCheckStatus EventHandler_GetStatusWithParam(object parameter);

        public event EventHandler_GetStatus GetStatus;
        public event EventHandler_GetStatusWithParam GetStatusWithParam;

        private readonly int m_iStartDelayMs;
        private readonly int m_iTimeoutMs;
        private readonly Label lblTitle;
        private readonly ProgressBar progressBar;
        private readonly Timer timer;
        private object m_parameter;
        private int m_iElapsedMs;
        private int m_iSinceLastPollMs;

        public int PollingInterval { get; set; } = 500;

        /// <summary>
        /// Stays NoResponse if the form closes by any path other than End.
        /// </summary>
        public TaskWaitingStatus WaitingStatus { get; private set; } = TaskWaitingStatus.NoResponse;

        /// <param name="i_iStartDelayMs">Time before the first status query.</param>
        /// <param name="i_iTimeoutMs">Time after which the wait ends as Timeout.</param>
        /// <param name="i_bCancelable">True shows a Cancel button that ends the wait as StopWaiting.</param>
        public FormWaitFoStatus(int i_iStartDelayMs, int i_iTimeoutMs, bool i_bCancelable)
        {
            m_iStartDelayMs = i_iStartDelayMs;
            m_iTimeoutMs = i_iTimeoutMs;

            Text = "Waiting";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(340, i_bCancelable ? 110 : 80);
            ShowInTaskbar = false;

            lblTitle = new Label { Text = "Please wait...", Location = new Point(12, 12), Size = new Size(316, 20) };
            // The floor of 1 keeps a zero or negative time limit from giving the bar an empty or
            // invalid range.
            progressBar = new ProgressBar { Location = new Point(12, 40), Size = new Size(316, 22), Maximum = Math.Max(i_iTimeoutMs, 1) };
            Controls.Add(lblTitle);
            Controls.Add(progressBar);
            if (i_bCancelable)
            {
                Button btnCancel = new Button { Text = "Cancel", Location = new Point(253, 74), Width = 75 };
                btnCancel.Click += (s, e) => End(TaskWaitingStatus.StopWaiting);
                Controls.Add(btnCancel);
            }

            // Both the start delay and PollingInterval are measured in these 100 ms steps, so a
            // 250 ms PollingInterval polls every 300 ms.
            timer = new Timer { Interval = 100 };
            timer.Tick += timer_Tick;
            // Counting begins only once the dialog is loaded, so time spent before ShowDialog does
            // not count toward the limit.
            Load += (s, e) => timer.Start();
            FormClosed += (s, e) => timer.Stop();
        }

        public void SetTitle(string title)
        {
            lblTitle.Text = title;
        }

        /// <summary>
        /// The object passed to GetStatusWithParam on each query.
        /// </summary>
        public void SetTransmitParameters(object parameter)
        {
            m_parameter = parameter;
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            m_iElapsedMs += timer.Interval;
            m_iSinceLastPollMs += timer.Interval;
            // Clamped because the elapsed count can pass Maximum when the limit is not a multiple
            // of 100, and a value above Maximum throws.
            progressBar.Value = Math.Min(m_iElapsedMs, progressBar.Maximum);

            // With a 1000 ms delay and 500 ms interval, the pending count reaches 1000 at the
            // first poll and resets, so polls fall at 1000, 1500, 2000 ms.
            if (m_iElapsedMs >= m_iStartDelayMs && m_iSinceLastPollMs >= PollingInterval)
            {
                m_iSinceLastPollMs = 0;
                FuncCheckStatus status = FuncCheckStatus.InProgress;
                // GetStatus wins when both are attached; with neither, the status stays InProgress
                // and only the time limit ends the wait.
                if (GetStatus != null)
                    status = GetStatus();
                else if (GetStatusWithParam != null)
                    status = GetStatusWithParam(m_parameter);

                switch (status)
                {
                    case FuncCheckStatus.Finished:
                        End(TaskWaitingStatus.Finished);
                        return;
                    case FuncCheckStatus.Failed:
                        End(TaskWaitingStatus.Failed);
                        return;
                    case FuncCheckStatus.Timeout:
                        End(TaskWaitingStatus.Timeout);
                        return;
                }
            }
            // Checked after the poll, so a Finished reply on the last tick is reported rather than
            // Timeout.
            if (m_iElapsedMs >= m_iTimeoutMs)
            {
                End(TaskWaitingStatus.Timeout);
            }
        }

        private void End(TaskWaitingStatus status)
        {
            // Stopping first keeps a queued tick from running End again while the form closes.
            timer.Stop();
            WaitingStatus = status;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
