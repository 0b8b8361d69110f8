/*
 * A "forgot password" dialog that checks the typed email address, asks the EdgeHub library to send
 * a reset email, and on success opens the account verification dialog in reset-password mode.
 * Input checks happen locally before any request: an empty field or a string that MailAddress
 * rejects shows a warning and leaves the form open. When the request fails, the library's last
 * HTTP status and body give the error text. The dialog closes with DialogResult.OK after both a
 * sent email and a reported failure, but stays open when the user is not found.
 */
namespace Advantech.EdgeHub
{
    using Advantech.EdgeHub.Library;
    using Newtonsoft.Json.Linq;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Net;
    using System.Net.Mail;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    public class FormForgotPwd : Form
    {
        private IEdgeHubLib m_edgeHubLib;

        private string m_apiUrl;

        private IContainer components;

        private Button btnResetPassword;

        private Label label1;

        private TextBox txbEmailAddr;

        public FormForgotPwd(IEdgeHubLib edgeHubLib, string apiUrl)
        {
            m_edgeHubLib = edgeHubLib;
            m_apiUrl = apiUrl;
            InitializeComponent();
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
        }

        private void btnResetPassword_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txbEmailAddr.Text))
            {
                MessageBox.Show("Please input email address.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            try
            {
                // The instance is thrown away; only the FormatException the constructor throws for
                // a malformed address matters here.
                new MailAddress(txbEmailAddr.Text);
            }
            catch (FormatException)
            {
                MessageBox.Show("Invalid email address.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            if (m_edgeHubLib.HttpRequestPasswordResetEmail(m_apiUrl, txbEmailAddr.Text))
            {
                MessageBox.Show("Reset password email has been sent to your mailbox, please check it.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // The verification dialog gets the same library instance and URL. ShowDialog
                // blocks, so this form closes only after that dialog is dismissed.
                FormVerifyAccount frm = new FormVerifyAccount(m_edgeHubLib, txbEmailAddr.Text, m_apiUrl, VerifyAccountType.ResetPassword);
                frm.ShowDialog();
            }
            else
            {
                // A 404 returns at once, so the form stays open and the user can correct the
                // address.
                if (m_edgeHubLib.GetLastErrorStatus() == HttpStatusCode.NotFound)
                {
                    MessageBox.Show("User not found", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                string content = m_edgeHubLib.GetLastErrorContent();
                string errMsgToShow = "Failed to send reset password email.";
                try
                {
                    JToken token;

                    // A JSON body with a "message" field adds that value to the warning; a JSON
                    // object without it leaves the generic text alone.
                    if (JObject.Parse(content).TryGetValue("message", out token))
                    {
                        errMsgToShow += " More info: " + token;
                    }
                }
                catch (Exception)
                {
                    // Reached when the body is not a JSON object, for example an HTML error page;
                    // the page title, matched lazily and case-insensitively with a two-second
                    // regex timeout, is shown instead.
                    Regex regex = new Regex("<title>(.*?)</title>", RegexOptions.IgnoreCase, TimeSpan.FromSeconds(2.000));
                    Match match = regex.Match(content);
                    if (match.Success)
                    {
                        errMsgToShow += " More info: " + match.Groups[1].Value;
                    }
                }
                MessageBox.Show(errMsgToShow, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style layout for the label, email box and button; the button's Click is the
        /// only event wired up.
        /// </summary>
        private void InitializeComponent()
        {
            btnResetPassword = new Button();
            label1 = new Label();
            txbEmailAddr = new TextBox();
            SuspendLayout();
            // 
            // btnResetPassword
            // 
            btnResetPassword.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            btnResetPassword.Location = new Point(248, 88);
            btnResetPassword.Margin = new Padding(4);
            btnResetPassword.Name = "btnResetPassword";
            btnResetPassword.Size = new Size(112, 26);
            btnResetPassword.TabIndex = 3;
            btnResetPassword.Text = "Reset Password";
            btnResetPassword.UseVisualStyleBackColor = true;
            btnResetPassword.Click += new EventHandler(btnResetPassword_Click);
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label1.Location = new Point(20, 16);
            label1.Margin = new Padding(4, 0, 4, 0);
            label1.Name = "label1";
            label1.Size = new Size(213, 17);
            label1.TabIndex = 1;
            label1.Text = "Enter Email to Reset Password";
            // 
            // txbEmailAddr
            // 
            txbEmailAddr.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txbEmailAddr.Location = new Point(23, 49);
            txbEmailAddr.Name = "txbEmailAddr";
            txbEmailAddr.Size = new Size(337, 25);
            txbEmailAddr.TabIndex = 4;
            // 
            // FormForgotPwd
            // 
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(382, 125);
            Controls.Add(txbEmailAddr);
            Controls.Add(btnResetPassword);
            Controls.Add(label1);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Margin = new Padding(4);
            Name = "FormForgotPwd";
            Text = "Forget password";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
