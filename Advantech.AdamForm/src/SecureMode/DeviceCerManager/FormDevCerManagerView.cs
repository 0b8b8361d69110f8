using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Advantech.AdamForm.SecureMode.DeviceCerManager
{
    /// <summary>
    /// Dialog listing the device certificates this computer trusts, with buttons to open or delete
    /// one and to open the store folder.
    /// </summary>
    public class FormDevCerManagerView : Form
    {
        public event EventHandler_FormDevCerManagerView_DeleteCert DeleteCert;
        public event EventHandler_FormDevCerManagerView_OpenCert OpenCert;
        public event EventHandler_FormDevCerManagerView_OpenCertFolder OpenCertFolder;

        private ListView lvCerts;
        private Button btnOpen, btnDelete, btnFolder, btnClose;

        public FormDevCerManagerView()
        {
            Text = "Manage Device Certificates";
            ClientSize = new Size(760, 330);
            StartPosition = FormStartPosition.CenterParent;

            lvCerts = new ListView
            {
                View = View.Details,
                FullRowSelect = true,
                MultiSelect = false,
                Location = new Point(12, 12),
                Size = new Size(736, 270),
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
            };
            foreach (string header in new[] { "Name", "Type", "Status", "Valid From", "Valid To", "Organization", "Unit", "Locality", "State", "Country", "Domain", "IP" })
            {
                lvCerts.Columns.Add(header, 80);
            }
            lvCerts.DoubleClick += (s, e) => RaiseOnSelected(OpenCert);

            btnOpen = MakeButton("Open", 12, (s, e) => RaiseOnSelected(OpenCert));
            btnDelete = MakeButton("Delete", 102, (s, e) =>
            {
                if (lvCerts.SelectedIndices.Count > 0 &&
                    MessageBox.Show("Delete the selected certificate?", "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    RaiseOnSelected(DeleteCert);
                }
            });
            btnFolder = MakeButton("Open Folder", 192, (s, e) => OpenCertFolder?.Invoke());
            btnClose = MakeButton("Close", 668, (s, e) => Close());
            btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            Controls.AddRange(new Control[] { lvCerts, btnOpen, btnDelete, btnFolder, btnClose });
        }

        private Button MakeButton(string text, int x, EventHandler onClick)
        {
            Button button = new Button { Text = text, Location = new Point(x, 292), Width = 80, Anchor = AnchorStyles.Bottom | AnchorStyles.Left };
            button.Click += onClick;
            return button;
        }

        private void RaiseOnSelected(Func<int, bool> handler)
        {
            if (handler != null && lvCerts.SelectedIndices.Count > 0)
            {
                handler(lvCerts.SelectedIndices[0]);
            }
        }

        private void RaiseOnSelected(EventHandler_FormDevCerManagerView_OpenCert handler)
        {
            RaiseOnSelected(handler == null ? null : new Func<int, bool>(handler));
        }

        private void RaiseOnSelected(EventHandler_FormDevCerManagerView_DeleteCert handler)
        {
            RaiseOnSelected(handler == null ? null : new Func<int, bool>(handler));
        }

        public void RefreshCert(List<CertificateItem> certificates)
        {
            lvCerts.Items.Clear();
            foreach (CertificateItem item in certificates)
            {
                lvCerts.Items.Add(new ListViewItem(new[] { item.Name, item.Type, item.Status, item.ValidFrom, item.ValidTo,
                    item.Organization, item.OrganizationUnit, item.Locality, item.State, item.Country, item.DomainName, item.IP }));
            }
        }

        public void ShowMessage(bool isError, string message)
        {
            MessageBox.Show(message, isError ? "Error" : "Information", MessageBoxButtons.OK,
                isError ? MessageBoxIcon.Error : MessageBoxIcon.Information);
        }
    }
}
