using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Advantech.AdamForm;
using Advantech.EdgeHub.Library;

namespace Advantech.EdgeHub
{
    /// <summary>
    /// Root page of EdgeHub. Logged out, it logs in to an EdgeHub server (server and API
    /// address, user name, password); after a login the organisation list is read and
    /// EdgeHubDeviceTreeNodeChanged asks the main window to list the devices of the first
    /// organisation. Logged in, it shows the account and its server and logs out, which empties
    /// the main window's EdgeHub branch (EdgeHubDeviceTreeNodeChanged with no organisation).
    /// </summary>
    public class FormEdgeHubLogin : Form
    {
        public delegate void EventHandler_EdgeHubDeviceTreeNodeChanged(string org, bool expendTree);
        public event EventHandler_EdgeHubDeviceTreeNodeChanged EdgeHubDeviceTreeNodeChanged;

        private readonly IEdgeHubLib m_edgeHubLib;
        private readonly bool m_bDialog;
        private TextBox txtHost, txtApi, txtUser, txtPassword;
        private Button btnLogin, btnLogout;
        private Label lblAccount;

        public FormEdgeHubLogin(IEdgeHubLib edgeHubLib, bool i_bDialog, DisplayMode displayMode, float scaling)
        {
            m_edgeHubLib = edgeHubLib;
            m_bDialog = i_bDialog;
            Text = "EdgeHub Login";
            BackColor = SystemColors.Control;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(440, 200);
            int top = 12;
            txtHost = AddField("Server address", ref top);
            txtApi = AddField("API address", ref top);
            txtUser = AddField("User name", ref top);
            txtPassword = AddField("Password", ref top);
            txtPassword.UseSystemPasswordChar = true;
            btnLogin = new Button();
            btnLogin.SetBounds(156, top + 6, 100, 28);
            btnLogin.Text = "Login";
            btnLogin.Click += new EventHandler(btnLogin_Click);
            Controls.Add(btnLogin);
            AcceptButton = btnLogin;
            lblAccount = new Label();
            lblAccount.SetBounds(12, 15, 414, 40);
            btnLogout = new Button();
            btnLogout.SetBounds(12, 60, 100, 28);
            btnLogout.Text = "Logout";
            btnLogout.Click += new EventHandler(btnLogout_Click);
            Controls.AddRange(new Control[] { lblAccount, btnLogout });
            ShowLoginState();
        }

        /// <summary>Shows the login fields, or, logged in, the account and the Logout button.</summary>
        private void ShowLoginState()
        {
            bool login = m_edgeHubLib.IsLogin;
            foreach (Control control in Controls)
                control.Visible = (control == lblAccount || control == btnLogout) == login;
            lblAccount.Text = login ? "Logged in as " + m_edgeHubLib.UserName + Environment.NewLine + "Server: " + m_edgeHubLib.HostUrl : string.Empty;
        }

        private void btnLogout_Click(object sender, EventArgs e)
        {
            // the login fields keep the account just left, for logging in again
            txtHost.Text = m_edgeHubLib.HostUrl;
            txtApi.Text = m_edgeHubLib.ApiUrlBase;
            txtUser.Text = m_edgeHubLib.UserName;
            txtPassword.Text = string.Empty;
            m_edgeHubLib.Logout();
            if (EdgeHubDeviceTreeNodeChanged != null)
                EdgeHubDeviceTreeNodeChanged(null, false);
            ShowLoginState();
        }

        private TextBox AddField(string label, ref int top)
        {
            Label lbl = new Label();
            lbl.SetBounds(12, top + 3, 140, 20);
            lbl.Text = label;
            TextBox box = new TextBox();
            box.SetBounds(156, top, 270, 24);
            Controls.Add(lbl);
            Controls.Add(box);
            top += 30;
            return box;
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            if (txtHost.Text.Trim().Length == 0)
            {
                MessageBox.Show("Please enter the server address.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            string api = txtApi.Text.Trim().Length > 0 ? txtApi.Text.Trim() : txtHost.Text.Trim();
            Cursor = Cursors.WaitCursor;
            bool ok = m_edgeHubLib.HttpLogin(txtUser.Text.Trim(), txtPassword.Text, txtHost.Text.Trim(), api);
            // The organisations, devices and credentials belong to the selected tenant (the
            // account's first); the product list tells which modules can be bound.
            if (ok && !(m_edgeHubLib.HttpSetTenant(0) && m_edgeHubLib.HttpGetAdamSupportList()))
            {
                m_edgeHubLib.Logout();
                ok = false;
            }
            Cursor = Cursors.Default;
            if (!ok)
            {
                MessageBox.Show("Failed to login. " + m_edgeHubLib.GetLastErrorContent(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            List<string> orgs;
            m_edgeHubLib.GetOrgList(out orgs);
            if (EdgeHubDeviceTreeNodeChanged != null)
                EdgeHubDeviceTreeNodeChanged(orgs != null && orgs.Count > 0 ? orgs[0] : string.Empty, true);
            if (m_bDialog)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
            else
                ShowLoginState();
        }
    }
}
