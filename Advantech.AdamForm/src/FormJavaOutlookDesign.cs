using System.Drawing;
using System.Windows.Forms;
using Advantech.Adam;

namespace Advantech.AdamForm
{
    /// <summary>
    /// Editor for the web page of a 6000 wireless module: shows the page the module served, lets
    /// the user change it, and on OK hands the changed page back through GetModifiedHTML.
    /// </summary>
    public class FormJavaOutlookDesign : Form
    {
        private readonly TextBox txtHtml;
        private readonly Button btnOK;
        private readonly Button btnCancel;

        public FormJavaOutlookDesign(Adam6000Type i_type, string i_strHTML)
        {
            Text = i_type + " web page design";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(640, 480);

            txtHtml = new TextBox
            {
                Multiline = true,
                ScrollBars = ScrollBars.Both,
                WordWrap = false,
                AcceptsReturn = true,
                AcceptsTab = true,
                Font = new Font(FontFamily.GenericMonospace, 9F),
                Location = new Point(12, 12),
                Size = new Size(616, 424),
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                Text = i_strHTML.Replace("\r\n", "\n").Replace("\n", "\r\n")
            };
            btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(472, 446), Size = new Size(75, 25), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(553, 446), Size = new Size(75, 25), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { txtHtml, btnOK, btnCancel });
        }

        /// <summary>
        /// The page as edited, lines ending in "\n" as the module served them.
        /// </summary>
        public string GetModifiedHTML()
        {
            return txtHtml.Text.Replace("\r\n", "\n");
        }
    }
}
