/*
 * Defines the contract a certificate settings form implements. The form raises an event for each
 * user action: view, trust, delete, add, generate, export, mode, type or tab change, refresh and
 * restart. Subscribed code then drives the form back through write-only properties and methods.
 * Button and combo states have setters only, so their state is pushed in from outside and cannot
 * be read back through this interface. The dialog methods let handling code ask the user for paths
 * or a confirmation without touching WinForms controls. Results come back as a bool with an out
 * path, or as a DialogResult callback.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Advantech.AdamForm.AdamRestfulLib
{
    public interface ISettingCertificateView
    {
        // Click actions
        event EventHandler_ViewCertificate ViewClientCertificate;

        /// <summary>
        /// The client and CA views share one delegate type, and the statusName, certName and
        /// certType arguments identify which certificate is meant.
        /// </summary>
        event EventHandler_ViewCertificate ViewCaCertificate;
        event EventHandler_TrustCertificate TrustClientCertificate;
        event EventHandler_DeleteCertificate DeleteClientCertificate;
        event EventHandler_DeleteCertificate DeleteCaCertificate;
        event EventHandler_AddCertificate AddClientCertificate;
        event EventHandler_AddCertificate AddCaCertificate;
        event EventHandler_GenerateNewCertificate GenerateNewDeviceCertificate;
        event EventHandler_AddPrivateKey AddPrivateKeyToModule;
        event EventHandler_AddDeviceCertificate AddDeviceCertificateToModule;
        event EventHandler_ExportCertificate ExportDeviceCertificate;
        event EventHandler_ExportPrivateKey ExportDevicePrivateKey;
        event EventHandler_CertificateModeChanged CertificateModeChanged;
        event EventHandler_CertificateTypeChanged CertificateTypeChanged;
        event EventHandler_TabChanged TabSelectionChanged;

        event EventHandler_RefreshCertificate RefreshRequested;
        event EventHandler_RestartModule RestartModule;
        /// <summary>
        /// Runs in the opposite direction from the other events: the form raises it to pull a
        /// CertInfo from the subscriber.
        /// </summary>
        event EventHandler_GetDefaultCertInfo GetDefaultCertInfo;

        // Button states
        bool TrustClientCertButtonEnabled { set; }

        bool DeleteClientCertButtonEnabled { set; }
        bool AddClientCertButtonEnabled { set; }
        bool GenerateNewCertButtonEnabled { set; }
        bool AddPrivateKeyButtonEnabled { set; }
        bool AddDeviceCertButtonEnabled { set; }
        bool ExportCertificateButtonEnabled { set; }
        bool ExportPrivateKeyButtonEnabled { set; }
        bool AddCaCertButtonEnabled { set; }
        bool DeleteCaCertButtonEnabled { set; }

        // For update certificate mode dropdown
        bool CertificateModeComboEnabled { set; }

        // For update certificate type dropdown
        bool CertificateTypeComboEnabled { set; }

        // Control visibility of UI elements
        bool CertificateTypeVisible { set; }

        bool CertificateModeVisible { set; }

        // For display certificate detail information
        void ShowCertificateDetail(byte[] rawData, CertificateUsageType certType);

        // Update certificate lists
        void UpdateClientCertificateList(List<CertificateItem> certificates);

        void UpdateCaCertificateList(List<CertificateItem> certificates);

        void RefreshLocalCertificateList();

        // Set available options
        void UpdateCertificateModes(List<string> supportedModes, string currentMode);

        void SelectCertificateMode(string mode);
        void UpdateCertificateTypes(List<string> types);
        void SelectCertificateType(string type);

        // For tab change
        void SwitchToCertificateModeTab(string mode);

        // For dialog
        void ShowMessage(bool isError, string message);

        /// <summary>
        /// The answer arrives through the callback rather than a return value, so code that must
        /// run after the user responds belongs inside the callback.
        /// </summary>
        void ShowConfirmDialog(string message, Action<DialogResult> callback);
        /// <summary>
        /// Both file dialogs return a bool and give the path through filePath, so a caller checks
        /// the bool before using the path.
        /// </summary>
        bool OpenFileDialog(string filter, string title, out string filePath);
        bool SaveFileDialog(string filter, string title, out string filePath);

        // For status bar
        void AppendMsgToStatusBar(string msg);

        /// <summary>
        /// This overload adds foreground and background colours, so a status message can stand out,
        /// for example for an error.
        /// </summary>
        void AppendMsgToStatusBar(string msg, Color foreColor, Color backColor);

        // For clear the display
        void ClearAllCertificateViews(); // Trigger form to clear certificate views

        void ClearCertificateDetail(CertificateUsageType certType);

        /// <summary>
        /// Unlike the RestartModule event, this is a method the form implements, so outside code
        /// can ask the form to run its restart path and get a bool back.
        /// </summary>
        bool InvokeRestartModule();

        // Display tab control
        void ShowDeviceCertTab(bool show);

        void ShowLocalCertTab(bool show);

        void ShowApplicationCertTab(bool show);

        void ShowCaCertTab(bool show);

        void ShowCertificateTypeSelector(bool show);

        void ShowAddClientCertButton(bool show);
    }
}
