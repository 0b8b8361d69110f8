using System.Drawing;
using System.Windows.Forms;

namespace Advantech.AdamForm
{
    /// <summary>
    /// Modeless progress prompt: a text line and a bar that the caller moves on with IncreaseBar.
    /// With a company and screen name it serves as the start screen.
    /// </summary>
    public class FormPrompt : Form
    {
        public Label label1;
        public ProgressBar progressBar1;

        public FormPrompt() : this(null, null)
        {
        }

        public FormPrompt(string companyName, string screenName)
        {
            Text = string.IsNullOrEmpty(screenName) ? "Please wait" : screenName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(320, 80);
            ShowInTaskbar = false;
            label1 = new Label { Text = string.IsNullOrEmpty(companyName) ? "Loading....." : companyName, Location = new Point(12, 12), Size = new Size(296, 20) };
            progressBar1 = new ProgressBar { Location = new Point(12, 40), Size = new Size(296, 22), Maximum = 100 };
            Controls.Add(label1);
            Controls.Add(progressBar1);
        }

        /// <summary>
        /// Moves the bar up to the given position (callers pass 0, 20, ... 100), kept within the
        /// bar's range.
        /// </summary>
        public void IncreaseBar(int i_iValue)
        {
            progressBar1.Value = i_iValue > progressBar1.Maximum ? progressBar1.Maximum : (i_iValue < progressBar1.Minimum ? progressBar1.Minimum : i_iValue);
        }
    }
}
