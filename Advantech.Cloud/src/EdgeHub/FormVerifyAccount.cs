/*
 * Takes the code mailed to one address and sends it, with the API URL and address, through the
 * library: activation sends the code alone, a reset also sends a new password typed twice. The
 * verify type fixed at construction decides the layout, the button text and which pair of library
 * calls the two buttons make. A success closes the dialog with OK; a failure shows the library's
 * last error and leaves the dialog open for another try.
 */
namespace Advantech.EdgeHub
{
    using Advantech.EdgeHub.Library;
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// What the code mailed to the user verifies.
    /// </summary>
    public enum VerifyAccountType
    {
        ActivateAccount,
        ResetPassword,
    }

    /// <summary>
    /// Dialog that takes the code mailed to an address and activates that account, or, for a
    /// password reset, sets the new password with it. The code can be mailed again.
    /// </summary>
    public class FormVerifyAccount : Form
    {
        private IEdgeHubLib m_edgeHubLib;
        private string m_emailAddress;
        private string m_apiUrl;
        private VerifyAccountType m_verifyType;

        private TextBox txbCode;
        private TextBox txbNewPassword;
        private TextBox txbConfirmPassword;
        private Button btnVerify;
        private Button btnResend;

        public FormVerifyAccount(IEdgeHubLib edgeHubLib, string emailAddress, string apiUrl, VerifyAccountType verifyType)
        {
            m_edgeHubLib = edgeHubLib;
            m_emailAddress = emailAddress;
            m_apiUrl = apiUrl;
            m_verifyType = verifyType;
            // Must come after the field assignments, because the layout reads m_verifyType and
            // m_emailAddress.
            InitializeComponent();
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
        }

        /// <summary>
        /// Reset mode adds the two password boxes, so its client area is taller (190 against 120).
        /// </summary>
        private void InitializeComponent()
        {
            bool isReset = m_verifyType == VerifyAccountType.ResetPassword;
            Text = isReset ? "Reset Password" : "Activate Account";
            ClientSize = new Size(360, isReset ? 190 : 120);
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, Padding = new Padding(10) };
            txbCode = new TextBox { Width = 320 };
            txbNewPassword = new TextBox { Width = 320, UseSystemPasswordChar = true };
            txbConfirmPassword = new TextBox { Width = 320, UseSystemPasswordChar = true };
            btnVerify = new Button { Text = isReset ? "Reset password" : "Activate", AutoSize = true };
            btnVerify.Click += btnVerify_Click;
            btnResend = new Button { Text = "Send the code again", AutoSize = true };
            btnResend.Click += btnResend_Click;

            panel.Controls.Add(new Label { Text = "Verification code sent to " + m_emailAddress + ":", AutoSize = true });
            panel.Controls.Add(txbCode);
            if (isReset)
            {
                panel.Controls.Add(new Label { Text = "New password / confirm:", AutoSize = true });
                panel.Controls.Add(txbNewPassword);
                panel.Controls.Add(txbConfirmPassword);
            }
            FlowLayoutPanel buttons = new FlowLayoutPanel { AutoSize = true };
            buttons.Controls.Add(btnVerify);
            buttons.Controls.Add(btnResend);
            panel.Controls.Add(buttons);
            Controls.Add(panel);
        }

        private void btnVerify_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txbCode.Text))
            {
                MessageBox.Show("Please input the verification code.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            bool result;
            if (m_verifyType == VerifyAccountType.ResetPassword)
            {
                // Only reset mode checks the passwords; both boxes must hold the same non-empty
                // text before any request is sent.
                if (string.IsNullOrEmpty(txbNewPassword.Text) || txbNewPassword.Text != txbConfirmPassword.Text)
                {
                    MessageBox.Show("The passwords are empty or do not match.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                result = m_edgeHubLib.HttpResetPassword(m_apiUrl, m_emailAddress, txbCode.Text, txbNewPassword.Text);
            }
            else
            {
                result = m_edgeHubLib.HttpActivateUserAccount(m_apiUrl, m_emailAddress, txbCode.Text);
            }

            if (result)
            {
                MessageBox.Show(m_verifyType == VerifyAccountType.ResetPassword ? "The password has been reset." : "The account has been activated.",
                    "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                // The dialog stays open, so the user can correct the code or ask for it again.
                MessageBox.Show("Verification failed. " + m_edgeHubLib.GetLastErrorContent(), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void btnResend_Click(object sender, EventArgs e)
        {
            // The resend request matches the mode, and either result only shows a message without
            // closing the dialog.
            bool result = m_verifyType == VerifyAccountType.ResetPassword
                ? m_edgeHubLib.HttpRequestPasswordResetEmail(m_apiUrl, m_emailAddress)
                : m_edgeHubLib.HttpSendActivationCodeToUserEmail(m_apiUrl, m_emailAddress);
            MessageBox.Show(result ? "The code has been sent again." : "Failed to send the code.", "Information", MessageBoxButtons.OK,
                result ? MessageBoxIcon.Asterisk : MessageBoxIcon.Exclamation);
        }
    }
}
