/*
 * Provides the certificate settings page as a WinForms view that does no device or file work
 * itself. Every button, tab change and combo selection only raises one of its events, and the
 * listener does the work and pushes results back through the Update, Refresh, Select, Show and
 * Clear methods and the write-only Enabled and Visible properties. The shared flag m_updatingCombo
 * is set while those methods fill or select the combos, so a change made by code is not reported
 * back as a user choice. Only the local certificate list is filled by the page itself, by scanning
 * a folder on this computer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Advantech.AdamForm.AdamRestfulLib;

namespace Advantech.AdamForm
{
    /// <summary>
    /// Certificate page: the module's own certificate (mode, type, generate, import, export), the
    /// client certificates the module trusts or rejected, its CA certificates and, where a store
    /// folder is given, the certificates kept on this computer.
    /// </summary>
    public class SettingCertificate : UserControl, ISettingCertificateView
    {
        /// <summary>
        /// Delegates for these events are not declared here; handlers receive plain strings such as
        /// the status and name cells of a list row, and a CertificateUsageType tells the client and
        /// CA tabs apart.
        /// </summary>
        public event EventHandler_ViewCertificate ViewClientCertificate;
        public event EventHandler_ViewCertificate ViewCaCertificate;
        public event EventHandler_TrustCertificate TrustClientCertificate;
        public event EventHandler_DeleteCertificate DeleteClientCertificate;
        public event EventHandler_DeleteCertificate DeleteCaCertificate;
        public event EventHandler_AddCertificate AddClientCertificate;
        public event EventHandler_AddCertificate AddCaCertificate;
        public event EventHandler_GenerateNewCertificate GenerateNewDeviceCertificate;
        public event EventHandler_AddPrivateKey AddPrivateKeyToModule;
        public event EventHandler_AddDeviceCertificate AddDeviceCertificateToModule;
        public event EventHandler_ExportCertificate ExportDeviceCertificate;
        public event EventHandler_ExportPrivateKey ExportDevicePrivateKey;
        public event EventHandler_CertificateModeChanged CertificateModeChanged;
        public event EventHandler_CertificateTypeChanged CertificateTypeChanged;
        public event EventHandler_TabChanged TabSelectionChanged;
        public event EventHandler_RefreshCertificate RefreshRequested;
        public event EventHandler_RestartModule RestartModule;
        public event EventHandler_GetDefaultCertInfo GetDefaultCertInfo;

        /// <summary>
        /// Root folder scanned recursively for the Local tab; when it is null, empty or missing,
        /// that list stays empty.
        /// </summary>
        private readonly string m_storePathBase;
        /// <summary>
        /// May be null; only its third item (index 2) is ever written.
        /// </summary>
        private readonly StatusStrip m_statusBar;
        /// <summary>
        /// While true, the SelectedIndexChanged handlers of cbxMode and cbxType raise nothing, so
        /// filling or selecting by code never fires CertificateModeChanged or
        /// CertificateTypeChanged.
        /// </summary>
        private bool m_updatingCombo;

        private TabControl tabControl;
        private TabPage tabDevice, tabApplication, tabCa, tabLocal;
        private ComboBox cbxMode, cbxType;
        private Label lblType;
        private Button btnGenerate, btnAddKey, btnAddDevCert, btnExportCert, btnExportKey, btnRefresh;
        private ListView lvClient, lvCa, lvLocal;
        private Button btnView, btnTrust, btnDelete, btnAddClient, btnViewCa, btnDeleteCa, btnAddCa;
        private TextBox txtDetail;

        public SettingCertificate(string storePathBase, StatusStrip statusBar)
        {
            m_storePathBase = storePathBase;
            m_statusBar = statusBar;
            InitializeComponent();
        }

        /// <summary>
        /// Changing tabs raises TabSelectionChanged for the Device, Client and CA tabs but never
        /// for the Local tab. The mode combo reports true with the new mode and the currently
        /// selected type. Generate asks GetDefaultCertInfo for subject data and uses an empty
        /// CertInfo when no handler answers. The file buttons raise their events only when the
        /// dialog returns OK, and the View, Trust and Delete buttons only when a row is selected.
        /// </summary>
        private void InitializeComponent()
        {
            tabControl = new TabControl { Dock = DockStyle.Fill };
            tabDevice = new TabPage("Device Certificate");
            tabApplication = new TabPage("Client Certificate");
            tabCa = new TabPage("CA Certificate");
            tabLocal = new TabPage("Local Certificate");
            tabControl.TabPages.AddRange(new[] { tabDevice, tabApplication, tabCa, tabLocal });
            tabControl.SelectedIndexChanged += (s, e) =>
            {
                if (tabControl.SelectedTab == tabApplication) TabSelectionChanged?.Invoke(CertificateUsageType.Application);
                else if (tabControl.SelectedTab == tabCa) TabSelectionChanged?.Invoke(CertificateUsageType.CA);
                else if (tabControl.SelectedTab == tabDevice) TabSelectionChanged?.Invoke(CertificateUsageType.Device);
            };

            // Device certificate
            cbxMode = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(120, 12), Width = 260 };
            cbxMode.SelectedIndexChanged += (s, e) =>
            {
                if (!m_updatingCombo && cbxMode.SelectedItem != null)
                    CertificateModeChanged?.Invoke(true, cbxMode.SelectedItem.ToString(), cbxType.SelectedItem?.ToString());
            };
            lblType = new Label { Text = "Certificate type", Location = new Point(12, 45), AutoSize = true };
            cbxType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(120, 42), Width = 260 };
            cbxType.SelectedIndexChanged += (s, e) =>
            {
                if (!m_updatingCombo && cbxType.SelectedItem != null)
                    CertificateTypeChanged?.Invoke(cbxType.SelectedItem.ToString());
            };
            btnGenerate = MakeButton("Generate", 12, 80, (s, e) =>
            {
                CertInfo info = GetDefaultCertInfo?.Invoke() ?? new CertInfo();
                GenerateNewDeviceCertificate?.Invoke(info, cbxType.SelectedItem?.ToString());
            });
            btnAddKey = MakeButton("Add private key", 120, 80, (s, e) =>
            {
                if (OpenFileDialog("Key files (*.key;*.pem)|*.key;*.pem|All files (*.*)|*.*", "Private key", out string path))
                    AddPrivateKeyToModule?.Invoke(path);
            });
            btnAddDevCert = MakeButton("Add certificate", 228, 80, (s, e) =>
            {
                if (OpenFileDialog("Certificate files (*.crt;*.cer;*.pem)|*.crt;*.cer;*.pem|All files (*.*)|*.*", "Device certificate", out string path))
                    AddDeviceCertificateToModule?.Invoke(path);
            });
            btnExportCert = MakeButton("Export certificate", 12, 112, (s, e) =>
            {
                if (SaveFileDialog("Certificate files (*.crt)|*.crt", "Export certificate", out string path))
                    ExportDeviceCertificate?.Invoke(cbxType.SelectedItem?.ToString(), path);
            });
            btnExportKey = MakeButton("Export private key", 120, 112, (s, e) =>
            {
                if (SaveFileDialog("Key files (*.key)|*.key", "Export private key", out string path))
                    ExportDevicePrivateKey?.Invoke(path);
            });
            btnRefresh = MakeButton("Refresh", 228, 112, (s, e) => RefreshRequested?.Invoke());
            tabDevice.Controls.AddRange(new Control[] { new Label { Text = "Certificate mode", Location = new Point(12, 15), AutoSize = true },
                cbxMode, lblType, cbxType, btnGenerate, btnAddKey, btnAddDevCert, btnExportCert, btnExportKey, btnRefresh });

            // Client certificates
            lvClient = MakeList();
            btnView = MakeButton("View", 12, 230, (s, e) => RaiseOnSelected(lvClient, (st, n) => ViewClientCertificate?.Invoke(st, n, CertificateUsageType.Application)));
            btnTrust = MakeButton("Trust", 120, 230, (s, e) => RaiseOnSelected(lvClient, (st, n) => TrustClientCertificate?.Invoke(n)));
            btnDelete = MakeButton("Delete", 228, 230, (s, e) => RaiseOnSelected(lvClient, (st, n) => DeleteClientCertificate?.Invoke(st, n, CertificateUsageType.Application)));
            btnAddClient = MakeButton("Add", 336, 230, (s, e) =>
            {
                if (OpenFileDialog("Certificate files (*.der;*.cer;*.crt)|*.der;*.cer;*.crt|All files (*.*)|*.*", "Client certificate", out string path))
                    AddClientCertificate?.Invoke(path, CertificateUsageType.Application);
            });
            tabApplication.Controls.AddRange(new Control[] { lvClient, btnView, btnTrust, btnDelete, btnAddClient });

            // CA certificates
            lvCa = MakeList();
            btnViewCa = MakeButton("View", 12, 230, (s, e) => RaiseOnSelected(lvCa, (st, n) => ViewCaCertificate?.Invoke(st, n, CertificateUsageType.CA)));
            btnDeleteCa = MakeButton("Delete", 120, 230, (s, e) => RaiseOnSelected(lvCa, (st, n) => DeleteCaCertificate?.Invoke(st, n, CertificateUsageType.CA)));
            btnAddCa = MakeButton("Add", 228, 230, (s, e) =>
            {
                if (OpenFileDialog("Certificate files (*.der;*.cer;*.crt)|*.der;*.cer;*.crt|All files (*.*)|*.*", "CA certificate", out string path))
                    AddCaCertificate?.Invoke(path, CertificateUsageType.CA);
            });
            tabCa.Controls.AddRange(new Control[] { lvCa, btnViewCa, btnDeleteCa, btnAddCa });

            // Local certificates
            lvLocal = MakeList();
            tabLocal.Controls.Add(lvLocal);

            txtDetail = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Bottom, Height = 140 };
            Controls.Add(tabControl);
            Controls.Add(txtDetail);
            Size = new Size(640, 440);
        }

        /// <summary>
        /// Buttons are 104 pixels wide; the callers place them at x = 12, 120, 228 and 336, which
        /// leaves a 4 pixel gap between them.
        /// </summary>
        private static Button MakeButton(string text, int x, int y, EventHandler onClick)
        {
            Button button = new Button { Text = text, Location = new Point(x, y), Width = 104 };
            button.Click += onClick;
            return button;
        }

        /// <summary>
        /// Column order is relied on: RaiseOnSelected reads the Status and Name cells as sub-items
        /// 1 and 2.
        /// </summary>
        private static ListView MakeList()
        {
            ListView list = new ListView { View = View.Details, FullRowSelect = true, MultiSelect = false, Location = new Point(12, 12), Size = new Size(560, 210) };
            list.Columns.Add("Index", 50);
            list.Columns.Add("Status", 90);
            list.Columns.Add("Name", 400);
            return list;
        }

        /// <summary>
        /// MultiSelect is off, so at most one row is selected; with none selected the click does
        /// nothing. The handler gets the Status text first and then the Name text, and
        /// TrustClientCertificate uses only the name.
        /// </summary>
        private static void RaiseOnSelected(ListView list, Action<string, string> raise)
        {
            if (list.SelectedItems.Count > 0)
            {
                ListViewItem item = list.SelectedItems[0];
                raise(item.SubItems[1].Text, item.SubItems[2].Text);
            }
        }

        private static void FillList(ListView list, List<CertificateItem> certificates)
        {
            // The list is rebuilt from scratch on every update and keeps the order of the given
            // certificates.
            list.Items.Clear();
            foreach (CertificateItem cert in certificates)
            {
                list.Items.Add(new ListViewItem(new[] { cert.Index.ToString(), cert.Status, cert.Name }));
            }
        }

        /// <summary>
        /// Clears every list and detail so that a refresh starts from an empty page.
        /// </summary>
        public void InitializeCertificateViews()
        {
            // ClearAllCertificateViews leaves lvLocal alone, so the local folder is rescanned
            // separately.
            ClearAllCertificateViews();
            RefreshLocalCertificateList();
        }

        /// <summary>
        /// These properties are write-only; the listener decides which actions the current mode
        /// allows.
        /// </summary>
        public bool TrustClientCertButtonEnabled { set { btnTrust.Enabled = value; } }
        public bool DeleteClientCertButtonEnabled { set { btnDelete.Enabled = value; } }
        public bool AddClientCertButtonEnabled { set { btnAddClient.Enabled = value; } }
        public bool GenerateNewCertButtonEnabled { set { btnGenerate.Enabled = value; } }
        public bool AddPrivateKeyButtonEnabled { set { btnAddKey.Enabled = value; } }
        public bool AddDeviceCertButtonEnabled { set { btnAddDevCert.Enabled = value; } }
        public bool ExportCertificateButtonEnabled { set { btnExportCert.Enabled = value; } }
        public bool ExportPrivateKeyButtonEnabled { set { btnExportKey.Enabled = value; } }
        public bool AddCaCertButtonEnabled { set { btnAddCa.Enabled = value; } }
        public bool DeleteCaCertButtonEnabled { set { btnDeleteCa.Enabled = value; } }
        public bool CertificateModeComboEnabled { set { cbxMode.Enabled = value; } }
        public bool CertificateTypeComboEnabled { set { cbxType.Enabled = value; } }
        /// <summary>
        /// The type caption label is hidden together with the combo.
        /// </summary>
        public bool CertificateTypeVisible { set { cbxType.Visible = value; lblType.Visible = value; } }
        public bool CertificateModeVisible { set { cbxMode.Visible = value; } }

        public void ShowCertificateDetail(byte[] rawData, CertificateUsageType certType)
        {
            try
            {
                // Shows a parsed summary when the bytes are a certificate X509Certificate2 can
                // read.
                X509Certificate2 cert = new X509Certificate2(rawData);
                txtDetail.Text = "Subject: " + cert.Subject + "\r\nIssuer: " + cert.Issuer +
                    "\r\nValid from: " + cert.NotBefore + "\r\nValid to: " + cert.NotAfter +
                    "\r\nThumbprint: " + cert.Thumbprint;
            }
            catch (Exception)
            {
                // Anything that fails to parse, such as a key file, is shown as raw ASCII text
                // instead.
                txtDetail.Text = System.Text.Encoding.ASCII.GetString(rawData);
            }
        }

        public void UpdateClientCertificateList(List<CertificateItem> certificates)
        {
            FillList(lvClient, certificates);
        }

        public void UpdateCaCertificateList(List<CertificateItem> certificates)
        {
            FillList(lvCa, certificates);
        }

        public void RefreshLocalCertificateList()
        {
            // The list is cleared first, so a missing folder leaves it empty rather than stale.
            lvLocal.Items.Clear();
            if (string.IsNullOrEmpty(m_storePathBase) || !Directory.Exists(m_storePathBase))
            {
                return;
            }
            int index = 0;
            // Searches all subfolders. For base\trusted\a.crt as the first match, the row is Index
            // 0, Status "trusted" (its folder's name) and Name "a.crt".
            foreach (string file in Directory.GetFiles(m_storePathBase, "*.*", SearchOption.AllDirectories))
            {
                // The extension is lower-cased, so ".CRT" matches as well; index counts only the
                // files that match.
                string ext = Path.GetExtension(file).ToLower();
                if (ext == ".der" || ext == ".cer" || ext == ".crt" || ext == ".pem")
                {
                    lvLocal.Items.Add(new ListViewItem(new[] { (index++).ToString(), Path.GetFileName(Path.GetDirectoryName(file)), Path.GetFileName(file) }));
                }
            }
        }

        public void UpdateCertificateModes(List<string> supportedModes, string currentMode)
        {
            // The flag covers Items.Clear too, since clearing the items also resets the selection.
            m_updatingCombo = true;
            cbxMode.Items.Clear();
            foreach (string mode in supportedModes)
            {
                cbxMode.Items.Add(mode);
            }
            // The flag is reset before SelectCertificateMode, which sets and resets it again
            // around its own change.
            m_updatingCombo = false;
            SelectCertificateMode(currentMode);
        }

        public void SelectCertificateMode(string mode)
        {
            m_updatingCombo = true;
            cbxMode.SelectedItem = mode;
            m_updatingCombo = false;
        }

        public void UpdateCertificateTypes(List<string> types)
        {
            m_updatingCombo = true;
            // No item is selected afterwards; the listener picks one through
            // SelectCertificateType.
            cbxType.Items.Clear();
            foreach (string type in types)
            {
                cbxType.Items.Add(type);
            }
            m_updatingCombo = false;
        }

        public void SelectCertificateType(string type)
        {
            m_updatingCombo = true;
            cbxType.SelectedItem = type;
            m_updatingCombo = false;
        }

        public void SwitchToCertificateModeTab(string mode)
        {
            // Always selects the Device tab, whatever mode is given.
            tabControl.SelectedTab = tabDevice;
        }

        public void ShowMessage(bool isError, string message)
        {
            // Modal: the call returns only after the user closes the box.
            MessageBox.Show(message, isError ? "Error" : "Information", MessageBoxButtons.OK,
                isError ? MessageBoxIcon.Error : MessageBoxIcon.Information);
        }

        public void ShowConfirmDialog(string message, Action<DialogResult> callback)
        {
            // Synchronous: the callback runs before this method returns, with Yes or No.
            callback(MessageBox.Show(message, "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question));
        }

        public bool OpenFileDialog(string filter, string title, out string filePath)
        {
            // On cancel the method returns false and filePath stays null.
            filePath = null;
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = filter, Title = title })
            {
                if (dialog.ShowDialog() != DialogResult.OK) return false;
                filePath = dialog.FileName;
                return true;
            }
        }

        public bool SaveFileDialog(string filter, string title, out string filePath)
        {
            filePath = null;
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = filter, Title = title })
            {
                if (dialog.ShowDialog() != DialogResult.OK) return false;
                filePath = dialog.FileName;
                return true;
            }
        }

        public void AppendMsgToStatusBar(string msg)
        {
            // The status bar needs at least three items; otherwise the message is dropped. The
            // text is appended and never replaced.
            if (m_statusBar != null && m_statusBar.Items.Count > 2)
                m_statusBar.Items[2].Text += msg;
        }

        public void AppendMsgToStatusBar(string msg, Color foreColor, Color backColor)
        {
            if (m_statusBar != null && m_statusBar.Items.Count > 2)
            {
                m_statusBar.Items[2].Text += msg;
                // The colors stay set, so later plain appends keep them.
                m_statusBar.Items[2].ForeColor = foreColor;
                m_statusBar.Items[2].BackColor = backColor;
            }
        }

        public void ClearAllCertificateViews()
        {
            // Local certificates are not cleared here; see InitializeCertificateViews.
            lvClient.Items.Clear();
            lvCa.Items.Clear();
            txtDetail.Text = "";
        }

        public void ClearCertificateDetail(CertificateUsageType certType)
        {
            txtDetail.Text = "";
        }

        public bool InvokeRestartModule()
        {
            // Returns false when nothing is subscribed; with several subscribers, C# returns the
            // last handler's result.
            return RestartModule != null && RestartModule();
        }

        public void ShowDeviceCertTab(bool show) { ShowTab(tabDevice, show); }
        public void ShowLocalCertTab(bool show) { ShowTab(tabLocal, show); }
        public void ShowApplicationCertTab(bool show) { ShowTab(tabApplication, show); }
        public void ShowCaCertTab(bool show) { ShowTab(tabCa, show); }

        private void ShowTab(TabPage page, bool show)
        {
            // A page added again goes to the end, so hiding and then showing a tab can change the
            // tab order.
            if (show && !tabControl.TabPages.Contains(page)) tabControl.TabPages.Add(page);
            else if (!show && tabControl.TabPages.Contains(page)) tabControl.TabPages.Remove(page);
        }

        public void ShowCertificateTypeSelector(bool show)
        {
            CertificateTypeVisible = show;
        }

        public void ShowAddClientCertButton(bool show)
        {
            // Hides only the Add button of the client tab; View, Trust and Delete stay visible.
            btnAddClient.Visible = show;
        }
    }
}
