/*
 * Presents a module's certificate settings and applies the user's certificate actions to the
 * module over a REST session. The constructor wires every view event to a handler. Each handler
 * makes one or more certificate calls through ExecuteApiSafe and returns quietly if the session
 * has expired. On failure it reports through the view; on success it reloads the lists or finishes
 * with RestartIfNeeded. The CerManage flags should be set before RefreshCertManagement runs,
 * because they decide which tabs, buttons and modes appear. RefreshCertManagement reads the
 * supported and current PKI modes, sets the buttons through UpdateButtons, then loads the trusted
 * and rejected certificate lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Advantech.AdamForm.AdamRestfulLib
{
    /// <summary>
    /// Presenter of the certificate page: reads the module's PKI mode and certificate lists through
    /// the REST session and carries out what the user asks for on the page.
    /// </summary>
    public class SettingCertificatePres : AdamPresenterBase
    {
        private readonly ISettingCertificateView m_view;

        public bool CerManageNeedAuth { get; set; }
        /// <summary>
        /// When true, RestartIfNeeded skips the module restart after a certificate or key is
        /// generated or imported, and only the done message is shown.
        /// </summary>
        public bool CerManageIgnoreRestart { get; set; }
        /// <summary>
        /// When false, the self-signed mode is left out of the mode list even if the module reports
        /// it as supported.
        /// </summary>
        public bool CerManageSelfSignSupported { get; set; }
        public bool CerManageLocalCertSupported { get; set; }
        /// <summary>
        /// Either this flag or CerManageCaCertSupported is enough to show the Add client
        /// certificate button.
        /// </summary>
        public bool CerManageLocalCertAddToTrustListSupported { get; set; }
        public bool CerManageCaCertSupported { get; set; }
        /// <summary>
        /// Shows the type selector with RSA_SHA256 preselected, and lets generation use
        /// GenerateNextKeyCertificate with the chosen type.
        /// </summary>
        public bool CerManageCertTypeSelectSupported { get; set; }

        public SettingCertificatePres(ISettingCertificateView view, DeviceSessionManager sessionManager, string macAddress)
        {
            // Runs before any handler is attached, so the session and MacAddress are ready for
            // every event, including View_GetDefaultCertInfo.
            Initialize(sessionManager, macAddress);
            m_view = view;
            // The client and CA events share one handler; the certType argument tells the view
            // which detail pane or list the action belongs to.
            m_view.ViewClientCertificate += View_ViewCertificate;
            m_view.ViewCaCertificate += View_ViewCertificate;
            m_view.TrustClientCertificate += View_TrustCertificate;
            m_view.DeleteClientCertificate += View_DeleteCertificate;
            m_view.DeleteCaCertificate += View_DeleteCertificate;
            m_view.AddClientCertificate += View_AddCertificate;
            m_view.AddCaCertificate += View_AddCertificate;
            m_view.GenerateNewDeviceCertificate += View_GenerateNewDeviceCertificate;
            m_view.AddPrivateKeyToModule += View_AddPrivateKeyToModule;
            m_view.AddDeviceCertificateToModule += View_AddDeviceCertificateToModule;
            m_view.ExportDeviceCertificate += View_ExportDeviceCertificate;
            m_view.ExportDevicePrivateKey += View_ExportDevicePrivateKey;
            m_view.CertificateModeChanged += View_CertificateModeChanged;
            m_view.RefreshRequested += RefreshCertManagement;
            m_view.GetDefaultCertInfo += View_GetDefaultCertInfo;
        }

        public bool SetAuthorization(string user, string password)
        {
            return ExecuteApiSafe(client => client.UserAccount.SetHttpAuthorization(user, password)).Success;
        }

        public void RefreshCertManagement()
        {
            // Tabs are set and all views are cleared before the module is queried, so a failed
            // query leaves empty views rather than stale data.
            m_view.ShowDeviceCertTab(true);
            m_view.ShowApplicationCertTab(true);
            m_view.ShowCaCertTab(CerManageCaCertSupported);
            m_view.ShowLocalCertTab(CerManageLocalCertSupported);
            m_view.ShowCertificateTypeSelector(CerManageCertTypeSelectSupported);
            m_view.ShowAddClientCertButton(CerManageLocalCertAddToTrustListSupported || CerManageCaCertSupported);
            m_view.ClearAllCertificateViews();

            var pki = ExecuteApiSafe(client =>
            {
                int supSer, mode;
                // The two out values are packed into one array: index 0 is the bitmask of
                // supported modes and index 1 is the current mode. Null is returned when
                // GetPKIInfo reports false.
                return client.Certificate.GetPKIInfo(out supSer, out mode) ? new int[] { supSer, mode } : null;
            });
            if (pki.IsSessionExpired)
            {
                return;
            }
            if (!pki.Success)
            {
                m_view.AppendMsgToStatusBar("GetPKIInfo failed;");
                return;
            }

            List<string> modes = new List<string>();
            // Each enum member is kept only if it shares a bit with the supported mask. For
            // example, with a mask of 5, members valued 1 and 4 are listed and a member valued 2
            // is not.
            foreach (CertificateModeBitMap mode in Enum.GetValues(typeof(CertificateModeBitMap)))
            {
                if ((pki.Data[0] & (int)mode) == 0)
                    continue;
                if (mode == CertificateModeBitMap.DevSelfSignedCertificate && !CerManageSelfSignSupported)
                    continue;
                modes.Add(mode.ToString());
            }
            // The current mode must equal a defined member exactly; otherwise it becomes the empty
            // string, and UpdateButtons then enables only the export certificate button.
            string currentMode = Enum.IsDefined(typeof(CertificateModeBitMap), pki.Data[1]) ? ((CertificateModeBitMap)pki.Data[1]).ToString() : "";
            m_view.UpdateCertificateModes(modes, currentMode);
            // The mode combo is locked when there is nothing to switch to.
            m_view.CertificateModeComboEnabled = modes.Count > 1;

            if (CerManageCertTypeSelectSupported)
            {
                m_view.UpdateCertificateTypes(new List<string>(CertificateTypeMapStrings.Value.Values));
                m_view.SelectCertificateType(CertificateTypeMapStrings.Value[CertificateType.RSA_SHA256]);
            }
            UpdateButtons(currentMode);
            RefreshCertificateLists();
        }

        private void UpdateButtons(string mode)
        {
            // Modes are compared by enum name because the view reports the selected mode as a
            // string. Self-signed mode allows generation and type choice. Import mode allows
            // adding a key and a certificate. Export-key mode allows generation, adding a
            // certificate and exporting the key. Every mode except None allows exporting the
            // certificate.
            bool selfSigned = mode == CertificateModeBitMap.DevSelfSignedCertificate.ToString();
            bool import = mode == CertificateModeBitMap.ImportDevCertAndKey.ToString();
            bool exportKey = mode == CertificateModeBitMap.ExportKeyPairsAndImportDevCert.ToString();
            m_view.GenerateNewCertButtonEnabled = selfSigned || exportKey;
            m_view.AddPrivateKeyButtonEnabled = import;
            m_view.AddDeviceCertButtonEnabled = import || exportKey;
            m_view.ExportCertificateButtonEnabled = mode != CertificateModeBitMap.None.ToString();
            m_view.ExportPrivateKeyButtonEnabled = exportKey;
            m_view.CertificateTypeComboEnabled = selfSigned;
        }

        private void RefreshCertificateLists()
        {
            var lists = ExecuteApiSafe(client =>
            {
                string[] trusted, rejected;
                // Both lists are fetched in one call. If the trusted query fails, the rejected
                // query is never made, and either failure fails the whole refresh.
                if (!client.Certificate.GetCertificationList(CertificationStatus.Trusted, out trusted) ||
                    !client.Certificate.GetCertificationList(CertificationStatus.Rejected, out rejected))
                    return null;
                return new string[][] { trusted, rejected };
            });
            if (lists.IsSessionExpired)
            {
                return;
            }
            if (!lists.Success)
            {
                m_view.AppendMsgToStatusBar("GetCertificationList failed;");
                return;
            }

            List<CertificateItem> client = new List<CertificateItem>();
            List<CertificateItem> ca = new List<CertificateItem>();
            // Each trusted name goes into both the client list and the CA list, and each list
            // keeps its own running index. Rejected names go only into the client list and
            // continue its numbering. For example, 2 trusted and 1 rejected give client indices 0,
            // 1, 2 and CA indices 0, 1.
            foreach (string name in lists.Data[0])
            {
                client.Add(new CertificateItem { Index = client.Count, Status = CertificationStatus.Trusted.ToString(), Name = name });
                ca.Add(new CertificateItem { Index = ca.Count, Status = CertificationStatus.Trusted.ToString(), Name = name });
            }
            foreach (string name in lists.Data[1])
            {
                client.Add(new CertificateItem { Index = client.Count, Status = CertificationStatus.Rejected.ToString(), Name = name });
            }
            m_view.UpdateClientCertificateList(client);
            if (CerManageCaCertSupported)
            {
                m_view.UpdateCaCertificateList(ca);
            }
            // Reached only after both lists were read successfully.
            m_view.RefreshLocalCertificateList();
        }

        private void View_ViewCertificate(string statusName, string certName, CertificateUsageType certType)
        {
            var result = ExecuteApiSafe(client =>
            {
                string detail;
                return client.Certificate.FetchCertificateDetails(statusName, certName, out detail) ? detail : null;
            });
            if (result.IsSessionExpired)
                return;
            if (!result.Success)
            {
                m_view.ShowMessage(true, "Get certificate detail failed!");
                return;
            }
            byte[] raw;
            try
            {
                // The detail text is trimmed and decoded as Base64. If it is not valid Base64, the
                // untrimmed text is passed on as ASCII bytes instead.
                raw = Convert.FromBase64String(result.Data.Trim());
            }
            catch (FormatException)
            {
                raw = Encoding.ASCII.GetBytes(result.Data);
            }
            m_view.ShowCertificateDetail(raw, certType);
        }

        private void View_TrustCertificate(string certName)
        {
            var result = ExecuteApiSafe(client => client.Certificate.TrustRejectedCertificate(certName));
            if (result.IsSessionExpired)
                return;
            if (!result.Success)
                m_view.ShowMessage(true, "Trust certificate failed!");
            // Lists are reloaded even after a failure, so the view matches what the module holds.
            RefreshCertificateLists();
        }

        private void View_DeleteCertificate(string statusName, string certName, CertificateUsageType certType)
        {
            // The delete runs only inside the dialog callback, and only for a Yes or OK answer;
            // any other answer leaves the module untouched.
            m_view.ShowConfirmDialog("Delete certificate " + certName + "?", answer =>
            {
                if (answer != DialogResult.Yes && answer != DialogResult.OK)
                    return;
                var result = ExecuteApiSafe(client => client.Certificate.DeleteCertFromModule(statusName, certName));
                if (result.IsSessionExpired)
                    return;
                if (!result.Success)
                    m_view.ShowMessage(true, "Delete certificate failed!");
                // The detail pane is cleared even when the delete failed, then the list is
                // reloaded from the module.
                m_view.ClearCertificateDetail(certType);
                RefreshCertificateLists();
            });
        }

        private void View_AddCertificate(string filePath, CertificateUsageType certType)
        {
            // The whole file is read and Base64-encoded before the request. A missing or
            // unreadable file throws here before anything is sent. Client and CA files go through
            // the same AddTrustCertificate call.
            string content = Convert.ToBase64String(File.ReadAllBytes(filePath));
            var result = ExecuteApiSafe(client => client.Certificate.AddTrustCertificate(content));
            if (result.IsSessionExpired)
                return;
            if (!result.Success)
                m_view.ShowMessage(true, "Add certificate failed!");
            RefreshCertificateLists();
        }

        private void View_GenerateNewDeviceCertificate(CertInfo certInfo, string certType)
        {
            var result = ExecuteApiSafe(client =>
            {
                // The certificate profile must be stored first; if that fails, no key or
                // certificate is generated and the call reports failure.
                if (!client.Certificate.SetCertificateProfile(certInfo))
                    return false;
                // The typed generator is used only when type selection is supported and the view
                // supplied a type; otherwise the untyped generator runs.
                return CerManageCertTypeSelectSupported && certType != null
                    ? client.Certificate.GenerateNextKeyCertificate(certType)
                    : client.Certificate.GenerateKeyCertificate();
            });
            if (result.IsSessionExpired)
                return;
            if (!result.Success)
            {
                m_view.ShowMessage(true, "Generate certificate failed!");
                return;
            }
            RestartIfNeeded("Generate certificate done!");
        }

        private void View_AddPrivateKeyToModule(string filePath)
        {
            // The key file is sent as its text content, not Base64-encoded as trust certificates
            // are.
            string content = File.ReadAllText(filePath);
            var result = ExecuteApiSafe(client => client.Certificate.SetDevicePrivateKey(content));
            if (result.IsSessionExpired)
                return;
            if (!result.Success)
            {
                m_view.ShowMessage(true, "Add private key failed!");
                return;
            }
            RestartIfNeeded("Add private key done!");
        }

        private void View_AddDeviceCertificateToModule(string filePath)
        {
            string content = File.ReadAllText(filePath);
            var result = ExecuteApiSafe(client => client.Certificate.SetDeviceCertificate(content));
            if (result.IsSessionExpired)
                return;
            if (!result.Success)
            {
                m_view.ShowMessage(true, "Add device certificate failed!");
                return;
            }
            RestartIfNeeded("Add device certificate done!");
        }

        private void RestartIfNeeded(string doneMessage)
        {
            // The restart is requested before the done message is shown, and is skipped when
            // CerManageIgnoreRestart is set.
            if (!CerManageIgnoreRestart)
            {
                m_view.InvokeRestartModule();
            }
            m_view.ShowMessage(false, doneMessage);
        }

        private void View_ExportDeviceCertificate(string certType, string savePath)
        {
            var result = ExecuteApiSafe(client =>
            {
                string cert;
                return client.Certificate.GetDeviceCertificate(certType, out cert) ? cert : null;
            });
            if (result.IsSessionExpired)
                return;
            if (!result.Success)
            {
                m_view.ShowMessage(true, "Export certificate failed!");
                return;
            }
            // The returned certificate text is written as is, replacing any existing file at
            // savePath. certType selects which device certificate the module returns.
            File.WriteAllText(savePath, result.Data);
        }

        private void View_ExportDevicePrivateKey(string savePath)
        {
            var result = ExecuteApiSafe(client =>
            {
                byte[] raw;
                return client.Certificate.GetDevicePrivateKey(out raw) ? raw : null;
            });
            if (result.IsSessionExpired)
                return;
            if (!result.Success)
            {
                m_view.ShowMessage(true, "Export private key failed!");
                return;
            }
            // The key bytes from the module are written unchanged.
            File.WriteAllBytes(savePath, result.Data);
        }

        private void View_CertificateModeChanged(bool isSendCmd, string modeValueStr, string certTypeStr)
        {
            if (isSendCmd)
            {
                // Enum.Parse throws if the name matches no member. When isSendCmd is false, the
                // module is not contacted and only the buttons and tab follow the given mode.
                CertificateModeBitMap mode = (CertificateModeBitMap)Enum.Parse(typeof(CertificateModeBitMap), modeValueStr);
                var result = ExecuteApiSafe(client => client.Certificate.SetPKIMode((int)mode));
                if (result.IsSessionExpired)
                    return;
                if (!result.Success)
                {
                    m_view.ShowMessage(true, "Change certificate mode failed!");
                    // A full refresh after a failed change puts the selector back to the mode the
                    // module actually reports.
                    RefreshCertManagement();
                    return;
                }
            }
            UpdateButtons(modeValueStr);
            m_view.SwitchToCertificateModeTab(modeValueStr);
        }

        private CertInfo View_GetDefaultCertInfo()
        {
            // The default common name is the module's MAC address from Initialize, with a validity
            // period of 365.
            return new CertInfo { szCommonName = MacAddress, szValidityPeriod = 365 };
        }
    }
}
