using System.Drawing;
using System.Windows.Forms;

namespace AdamNET
{
    /// <summary>
    /// A small "please wait" window shown over a control of the main window while long work runs
    /// on the UI thread. Show paints it at once; Close removes it. Both may be called again.
    /// </summary>
    public class WaitFormFunc
    {
        private Form m_frmWait;

        public void Show(Form owner, Control over)
        {
            Close();
            m_frmWait = new Form();
            m_frmWait.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            m_frmWait.ControlBox = false;
            m_frmWait.ShowInTaskbar = false;
            m_frmWait.StartPosition = FormStartPosition.Manual;
            m_frmWait.Text = "Waiting";
            m_frmWait.Size = new Size(260, 90);
            Label label = new Label();
            label.Dock = DockStyle.Fill;
            label.TextAlign = ContentAlignment.MiddleCenter;
            label.Text = "Please wait...";
            m_frmWait.Controls.Add(label);
            Rectangle area = over != null ? over.RectangleToScreen(over.ClientRectangle) : owner.Bounds;
            m_frmWait.Location = new Point(area.Left + (area.Width - m_frmWait.Width) / 2, area.Top + (area.Height - m_frmWait.Height) / 2);
            m_frmWait.Show(owner);
            m_frmWait.Refresh();
        }

        public void Close()
        {
            if (m_frmWait != null)
            {
                m_frmWait.Close();
                m_frmWait.Dispose();
                m_frmWait = null;
            }
        }
    }
}
