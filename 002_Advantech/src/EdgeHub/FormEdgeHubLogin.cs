using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Advantech.AdamForm;
using Advantech.EdgeHub.Library;

namespace Advantech.EdgeHub
{
    /// <summary>
    /// Logs in to an EdgeHub server (server and API address, user name, password). After a
    /// login the organisation list is read and EdgeHubDeviceTreeNodeChanged asks the main
    /// window to list the devices of the first organisation.
    /// </summary>
    public class FormEdgeHubLogin : Form
    {
        public delegate void EventHandler_EdgeHubDeviceTreeNodeChanged(string org, bool expendTree);
        public event EventHandler_EdgeHubDeviceTreeNodeChanged EdgeHubDeviceTreeNodeChanged;

        private readonly IEdgeHubLib m_edgeHubLib;
        private readonly bool m_bDialog;
        private TextBox txtHost, txtApi, txtUser, txtPassword;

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
            Button btnLogin = new Button();
            btnLogin.SetBounds(156, top + 6, 100, 28);
            btnLogin.Text = "Login";
            btnLogin.Click += new EventHandler(btnLogin_Click);
            Controls.Add(btnLogin);
            AcceptButton = btnLogin;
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
        }
    }
}
