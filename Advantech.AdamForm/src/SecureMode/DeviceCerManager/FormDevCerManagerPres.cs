/*
 * Manages a folder of device certificate files for a certificate-manager view. It picks a writable
 * base folder, lists every .cer file found there as a CertificateItem, and handles the view's
 * delete, open and open-folder requests. The constructor sets _storePath, subscribes the three
 * handlers and fills _currentList before any event can fire. The view addresses certificates by
 * their row index in _currentList, so each change made here to the folder is followed by
 * RefreshCert, which keeps the view's rows and the list in the same order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Diagnostics;

namespace Advantech.AdamForm.SecureMode.DeviceCerManager
{
    public class FormDevCerManagerPres
    {
        FormDevCerManagerView view;
        String _storePath;
        /// <summary>
        /// Rebuilt as a new list on each RefreshCert. Its order matches the rows last pushed to the
        /// view, and the delete and open handlers treat the view's index as a position in this
        /// list.
        /// </summary>
        List<CertificateItem> _currentList;

        public FormDevCerManagerPres(FormDevCerManagerView view)
        {
            this.view = view;

            // Prefer Common AppData, but fallback to Local AppData if access is denied
            string baseCertPath;
            // CommonApplicationData is used only if a probe file can be written there. Otherwise
            // the per-user LocalApplicationData folder is used, so the store location can differ
            // between users on the same machine.
            if (CheckWritePermission(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)))
            {
                baseCertPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            }
            else
            {
                baseCertPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            }

            _storePath = System.IO.Path.Combine(baseCertPath, "Advantech\\CertificateStores\\Device");
            // CreateDirectory also creates missing parent folders, so the intermediate Advantech
            // and CertificateStores levels appear on first run.
            if (!System.IO.Directory.Exists(_storePath))
            {
                System.IO.Directory.CreateDirectory(_storePath);
            }

            view.DeleteCert += new EventHandler_FormDevCerManagerView_DeleteCert(View_DeleteCert);
            view.OpenCert += new EventHandler_FormDevCerManagerView_OpenCert(View_OpenCert);
            view.OpenCertFolder += new EventHandler_FormDevCerManagerView_OpenCertFolder(View_OpenCertFolder);

            RefreshCert();
        }

        private void View_OpenCertFolder()
        {
            try
            {
                // If the folder has been removed since construction, nothing is opened and no
                // message is shown.
                if (Directory.Exists(_storePath))
                {
                    Tool.OpenPage(_storePath);
                }
            }
            catch (Exception ex)
            {
                view.ShowMessage(true, "Failed to open certificate folder: " + ex.Message);
            }
        }

        private bool View_DeleteCert(int index)
        {
            // An out-of-range index or a file that no longer exists falls through to false with no
            // message. Only an exception thrown while reading or deleting is reported to the user.
            if (_currentList != null && index >= 0 && index < _currentList.Count)
            {
                try
                {
                    string fileName = _currentList[index].FileName;
                    if (File.Exists(fileName))
                    {
                        File.Delete(fileName);
                        // Reloading after a delete shifts every later item up by one. The view
                        // redraws from the new list before any old index could be used again.
                        RefreshCert();
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    view.ShowMessage(true, "Failed to delete certificate: " + ex.Message);
                }
            }
            return false;
        }

        private bool View_OpenCert(int index)
        {
            if (_currentList != null && index >= 0 && index < _currentList.Count)
            {
                try
                {
                    string fileName = _currentList[index].FileName;
                    if (File.Exists(fileName))
                    {
                        // The result is true once OpenPage returns, whatever it launched for that
                        // path.
                        Tool.OpenPage(fileName);
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    view.ShowMessage(true, "Failed to open certificate: " + ex.Message);
                }
            }
            return false;
        }

        private static bool CheckWritePermission(string directoryPath)
        {
            try
            {
                // A fresh GUID file name avoids clashing with an existing file. Any exception
                // while writing or deleting the probe counts as no write permission.
                string testFilePath = System.IO.Path.Combine(directoryPath, Guid.NewGuid().ToString() + ".tmp");
                System.IO.File.WriteAllText(testFilePath, "test");
                System.IO.File.Delete(testFilePath);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public void RefreshCert()
        {
            // Only *.cer files directly in the store folder are listed; subfolders are not
            // searched.
            String[] files = System.IO.Directory.GetFiles(_storePath, "*.cer");

            _currentList = new List<CertificateItem>();

            foreach(String f in files)
            {
                try {
                    // A file that cannot be loaded as a certificate throws here and is dropped by
                    // the catch below. The list can therefore be shorter than the number of files.
                    X509Certificate2 x509 = new X509Certificate2(f);
                    
                    CertificateItem item = new CertificateItem();
                    item.Name = x509.GetNameInfo(X509NameType.SimpleName, false);
                    // Type and Status are the same fixed strings for every listed file; they are
                    // not read from the certificate.
                    item.Type = "Device";
                    item.Status = "Trusted";

                    // Basic Fields
                    item.ValidFrom = x509.NotBefore.ToString();
                    item.ValidTo = x509.NotAfter.ToString();
                    
                    // Subject Parsing
                    string subject = x509.Subject;
                    item.Organization = GetSubjectField(subject, "O");
                    item.OrganizationUnit = GetSubjectField(subject, "OU");
                    item.Locality = GetSubjectField(subject, "L");
                    item.State = GetSubjectField(subject, "S");
                    // Subjects can spell the state attribute as ST rather than S, so ST is tried
                    // when S yields nothing.
                    if (string.IsNullOrEmpty(item.State))
                    {
                        item.State = GetSubjectField(subject, "ST");
                    }
                    item.Country = GetSubjectField(subject, "C");
                    
                    X509Extension subjectAltExt = x509.Extensions["2.5.29.17"];
                    if (subjectAltExt != null)
                    {
                         string sanText = subjectAltExt.Format(false);
                         item.DomainName = ParseSanField(sanText, "DNS Name");
                         item.IP = ParseSanField(sanText, "IP Address");
                    }

                    // The delete and open handlers later use this full path to find the file
                    // again.
                    item.FileName = f; // Set Hidden Data
                    _currentList.Add(item);
                }
                catch (Exception)
                {
                     // Skip invalid certificates
                }
            }

            view.RefreshCert(_currentList);
        }

        /// <summary>
        /// Splits the subject on commas, splits each part at its first '=', and returns the trimmed
        /// value of the first part whose key matches case-insensitively, or an empty string.
        /// Example: subject "CN=dev01, O=Example Org, C=TW" with key "O" splits into "CN=dev01", "
        /// O=Example Org" and " C=TW"; the second part trims to key "O" and value "Example Org",
        /// which is returned.
        /// </summary>
        private string GetSubjectField(string subject, string key)
        {
            if (string.IsNullOrEmpty(subject)) return "";
            var parts = subject.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var part in parts)
            {
                var kv = part.Trim().Split(new char[] { '=' }, 2);
                if (kv.Length == 2 && kv[0].Trim().Equals(key, StringComparison.OrdinalIgnoreCase))
                {
                    return kv[1].Trim();
                }
            }
            return "";
        }

        /// <summary>
        /// Returns the trimmed text after the first '=' or ':' of the first comma-separated part
        /// that starts with the prefix followed by '=' or ':'. Returns an empty string if no part
        /// matches. Example: "DNS Name=dev01, DNS Name=dev02" with prefix "DNS Name" returns
        /// "dev01"; later entries of the same kind are ignored.
        /// </summary>
        private string ParseSanField(string sanText, string prefix)
        {
            if (string.IsNullOrEmpty(sanText)) return "";
            var parts = sanText.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var part in parts)
            {
                var trimmed = part.Trim();
                if (trimmed.StartsWith(prefix + "=", StringComparison.OrdinalIgnoreCase) ||
                    trimmed.StartsWith(prefix + ":", StringComparison.OrdinalIgnoreCase))
                {
                    int idx = trimmed.IndexOfAny(new char[] { '=', ':' });
                    if (idx > 0)
                    {
                        return trimmed.Substring(idx + 1).Trim();
                    }
                }
            }
            return "";
        }
    }
}
