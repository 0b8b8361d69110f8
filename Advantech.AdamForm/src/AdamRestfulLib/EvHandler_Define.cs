/*
 * Declares the delegate types for view events in this namespace, and the view interfaces below
 * declare their events with many of them. The delegates that return bool let a handler tell the
 * raising form whether the action succeeded. The void ones are one-way notifications.
 * EventHandler_GetDefaultCertInfo is the only one that hands data back, returning a CertInfo to
 * the raiser.
 */
using System.Collections.Generic;

namespace Advantech.AdamForm.AdamRestfulLib
{
    /// <summary>For Tab Network
    ///
    /// </summary>
    /// <returns></returns>
    public delegate bool EventHandler_TabNetwork_Apply();

    /// <summary>For Tab Access Controller
    ///
    /// </summary>
    /// <param name="mode"></param>
    /// <returns></returns>
    public delegate bool EventHandler_TabAccessCtrl_ApplySecurityMode(int mode);

    /// <summary>
    /// Carries a single entry's index, enable state and IP/MAC text along with the mode, so a
    /// handler applies one entry per call.
    /// </summary>
    public delegate bool EventHandler_TabAccessCtrl_ApplySecuritySetting(int mode, int index, bool enState, string ipMac);

    public delegate bool EventHandler_TabAccessCtrl_TriggerRefreshSetting();

    /// <summary>For Tab Modbus
    ///
    /// </summary>
    /// <returns></returns>
    public delegate bool EventHandler_TabModbus_TriggerRefreshSetting();

    /// <summary>
    /// Passes the whole ModbusItem list in one call, so the handler receives every entry together.
    /// </summary>
    public delegate bool EventHandler_TabModbus_ApplyModbusSetting(List<ModbusItem> list);

    // Delegate definitions for certificate functionality
    public delegate void EventHandler_ViewCertificate(string statusName, string certName, CertificateUsageType certType);

    public delegate void EventHandler_TrustCertificate(string certName);

    public delegate void EventHandler_DeleteCertificate(string statusName, string certName, CertificateUsageType certType);

    public delegate void EventHandler_AddCertificate(string filePath, CertificateUsageType certType);

    /// <summary>
    /// Takes the certificate type as a string, as ExportCertificate and CertificateTypeChanged do.
    /// View, delete and add use CertificateUsageType instead.
    /// </summary>
    public delegate void EventHandler_GenerateNewCertificate(CertInfo certInfo, string certType);

    public delegate void EventHandler_AddPrivateKey(string filePath);

    public delegate void EventHandler_AddDeviceCertificate(string filePath);

    public delegate void EventHandler_ExportCertificate(string certType, string savePath);

    public delegate void EventHandler_ExportPrivateKey(string savePath);

    /// <summary>
    /// isSendCmd travels with the mode and type strings, so one handler can serve a change that
    /// should issue a command and one that should not.
    /// </summary>
    public delegate void EventHandler_CertificateModeChanged(bool isSendCmd, string modeValueStr, string certTypeStr);

    public delegate void EventHandler_CertificateTypeChanged(string certType);

    public delegate void EventHandler_TabChanged(CertificateUsageType certUsageType);

    public delegate CertInfo EventHandler_GetDefaultCertInfo();

    public delegate void EventHandler_RefreshCertificate();

    public delegate bool EventHandler_RestartModule();

    public delegate bool EventHandler_ApplyModuleInfoClicked(string deviceName, string description);

    public delegate bool EventHandler_EnableLocateClicked(bool enable);

    public delegate bool EventHandler_CopyInfoToClipboardClicked();
}
