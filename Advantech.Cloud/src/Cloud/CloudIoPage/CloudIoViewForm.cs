using System;
using System.Windows.Forms;

namespace Advantech.Cloud.CloudIoPage
{
    /// <summary>
    /// What the cloud I/O page views share: the message box and the hop to the window's thread.
    /// </summary>
    public class CloudIoViewForm : Form
    {
        public void ShowMessage(bool isError, string message)
        {
            MessageBox.Show(message, isError ? "Error" : "Information", MessageBoxButtons.OK, isError ? MessageBoxIcon.Error : MessageBoxIcon.Information);
        }

        /// <summary>
        /// The presenter reports from the MQTT receive thread.
        /// </summary>
        protected void OnUi(Action action)
        {
            if (InvokeRequired)
            {
                BeginInvoke(action);
            }
            else
            {
                action();
            }
        }
    }
}
