/*
 * Shows and edits module information for one ADAM device in a tab, turning view events into REST
 * calls. The constructor stores the view, status strip and device list entry, derives the module
 * type and then wires the handlers. RefreshModuleInfo reads the firmware version from the sensor
 * profile, draws a QR code for the device IP and fills in the name, description and module row,
 * writing failures to status item 2. The apply and locate handlers serialize small anonymous
 * objects and send them through SetNetworkSettings. The copy handler puts the device identity on
 * the clipboard as indented JSON. Every path casts adamList[m_iIndex] to AdamInformation.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Advantech.Adam;
using Newtonsoft.Json;

namespace Advantech.AdamForm.AdamRestfulLib
{
    #region Main Class

    internal class TabModuleInfoPres : AdamPresenterBase
    {
        #region Private Members

        private TabModuleInfoView m_view;
        private StatusStrip m_statusBarMain;
        private int m_iIndex;
        private ArrayList adamList;
        /// <summary>
        /// Computed once in the constructor, with ADAM_6018 stored as ADAM_6018_P. Only the
        /// clipboard export reads it.
        /// </summary>
        private Adam6000Type m_adam6kType;
        #endregion

        #region CTOR
        public TabModuleInfoPres(
            TabModuleInfoView tabModuleInfoView,
            ref StatusStrip statusStripMain,
            int i_iIndex,
            ref ArrayList adamList,
            DeviceSessionManager sessionManager,
            string macAddress)
        {
            m_view = tabModuleInfoView;
            m_statusBarMain = statusStripMain;
            m_iIndex = i_iIndex;
            this.adamList = adamList;
            // Runs before InitializeView, which reads SessionManager and MacAddress.
            Initialize(sessionManager, macAddress);

            var info = (AdamInformation)adamList[m_iIndex];
            // DeviceID and HardwareType must each hold at least two bytes.
            m_adam6kType = UtClass.GetAdam6000Type(info.DeviceID[0], info.DeviceID[1], info.HardwareType[0], info.HardwareType[1]);
            if (m_adam6kType == Adam6000Type.ADAM_6018)
            {
                m_adam6kType = Adam6000Type.ADAM_6018_P;
            }
            InitializeView();
        }
        #endregion

        #region Private Methods

        private void InitializeView()
        {
            m_view.CopyInfoToClipboardClicked += view_CopyInfoToClipboardClicked;
            m_view.ApplyModuleInfoClicked += View_ApplyModuleInfoClicked;
            m_view.EnableLocateClicked += View_EnableLocateClicked;

            var session = this.SessionManager.GetSession(this.MacAddress);
            // Both admin controls are enabled only when a session exists for this MAC and its
            // level is Admin. A missing session disables both.
            m_view.ApplyModuleInfoEnabled = session != null && session.LevelType == AccountLevelType.Admin;
            m_view.LocateUiEnabled = session != null && session.LevelType == AccountLevelType.Admin;
        }

        private bool View_EnableLocateClicked(bool enable)
        {
            // For example, enable = true sends {"EnLocate":1}.
            var json = new { EnLocate = enable ? 1 : 0 };
            string sendSerializedJsonText = Newtonsoft.Json.JsonConvert.SerializeObject(json);

            var result = this.ExecuteApiSafe(client => client.NetworkSetting.SetNetworkSettings(sendSerializedJsonText));

            // An expired session returns false without showing a message.
            if (result.IsSessionExpired)
            {
                return false;
            }

            if (!result.Success)
            {
                m_view.ShowMessage(true, "Locate module failed!");
            }

            return result.Success;
        }

        private bool View_ApplyModuleInfoClicked(string deviceName, string description)
        {
            // The anonymous property names become the JSON keys, so ("Pump", "Line A") sends
            // {"devName":"Pump","devDesc":"Line A"}. The entry in adamList is not updated here.
            var json = new { devName = deviceName, devDesc = description };

            string sendSerializedJsonText = Newtonsoft.Json.JsonConvert.SerializeObject(json);

            var result = this.ExecuteApiSafe(client => client.NetworkSetting.SetNetworkSettings(sendSerializedJsonText));

            if (result.IsSessionExpired)
            {
                return false;
            }

            if (!result.Success)
            {
                m_view.ShowMessage(true, "Change module information failed!");
            }
            else
            {
                m_view.ShowMessage(false, "Change module information done!");
            }

            return result.Success;
        }
        #endregion

        #region Public Methods
        public void RefreshModuleInfo()
        {
            // Cleared first so failure texts appended below collect for this refresh only.
            m_statusBarMain.Items[2].Text = string.Empty;
            string str;
            string str2;
            string str3;
            var fwRest = this.ExecuteApiSafe(client =>
            {
                JsonProfile profile;
                // The lambda returns null when the profile read fails, so the check below must
                // test both Success and Data.
                if (client.Sensor.GetProfileSettings(out profile))
                {
                    return profile;
                }
                return null;
            });

            if (fwRest.IsSessionExpired)
            {
                return;
            }

            if (fwRest.Success && fwRest.Data != null)
            {
                m_view.FirmwareVersion = fwRest.Data.FwVer;
            }
            else
            {
                m_view.FirmwareVersion = "Unknown";
                m_statusBarMain.Items[2].Text += "GetFirmwareVer() failed;";
            }

            var info = (AdamInformation)adamList[m_iIndex];
            byte[] bIp = info.IP;
            str3 = string.Format("{0}.{1}.{2}.{3}", bIp[0], bIp[1], bIp[2], bIp[3]);
            int qrCodeWidth, qrCodeHeight;
            m_view.GetQrCodeSize(out qrCodeWidth, out qrCodeHeight);
            // The QR matrix is square, with both sides taken from the view's height value.
            Bitmap qrcodeImage = UtClass.ToQrBitmap(
                new com.google.zxing.MultiFormatWriter().encode("http://" + str3,
                com.google.zxing.BarcodeFormat.QR_CODE, qrCodeHeight, qrCodeHeight));
            m_view.QrCodeImage = qrcodeImage;

            m_view.DeviceName = info.DeviceName;
            m_view.DeviceDescription = info.Description;
            // Recomputed here without the 6018 substitution, so the status strip and list show the
            // type the device reports.
            Adam6000Type adam6kType = UtClass.GetAdam6000Type(info.DeviceID[0], info.DeviceID[1], info.HardwareType[0], info.HardwareType[1]);
            str = UtClass.GetAdam6000ModuleString(adam6kType);
            str2 = UtClass.GetAdam6000Description(adam6kType);
            m_statusBarMain.Items[0].Text = str;

            // Clearing first keeps repeated refreshes to a single row indexed "0".
            m_view.ClearModuleInfoList();
            m_view.AddModuleInfoToList("0", str, str2);
        }

        private bool view_CopyInfoToClipboardClicked()
        {
            var info = (AdamInformation)adamList[m_iIndex];
            byte[] mac = info.Mac;
            // Six MAC bytes as two-digit uppercase hex, e.g. 01 02 0A FF 10 0B gives
            // "01020AFF100B".
            string serialNum = $"{mac[0]:X02}{mac[1]:X02}{mac[2]:X02}{mac[3]:X02}{mac[4]:X02}{mac[5]:X02}";

            string typeStr;
            string adamType = UtClass.GetAdam6000ModuleString(m_adam6kType);
            // Any '+' in the module string becomes 'P' in the exported type.
            adamType = adamType.Replace('+', 'P');
            // A first DeviceID byte of 0x62 selects the ADAM-6200 prefix. Every other value is
            // labeled ADAM-6000.
            if (info.DeviceID[0] == 0x62)//ADAM-6200
            {
                typeStr = "ADAM-6200;" + adamType;
            }
            else
            {
                typeStr = "ADAM-6000;" + adamType;
            }

            Clipboard.SetDataObject(Newtonsoft.Json.JsonConvert.SerializeObject(new JsonObjDevInfo()
            {
                name = info.DeviceName,
                description = info.Description,
                mac = serialNum,
                type = typeStr
            }, Newtonsoft.Json.Formatting.Indented));
            // Returns true whenever the clipboard call completes.
            return true;
        }
        #endregion
    }
    #endregion

}
