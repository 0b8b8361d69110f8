/*
 * Presenter for a network settings tab that fills the view from the device's current network
 * configuration and sends a DHCP or static-address JSON request when the view raises Apply. The
 * target device is the one named by the base class MAC address. RefreshSubPage caches the IP
 * address and IP mode it reads, and ApplyNetworkSetting compares the view's new values with that
 * cache to choose which event to raise. A successful apply updates the cache, blocks on a wait
 * dialog, then raises either the settings-changed event with the MAC as six bytes or the logout
 * event with the MAC string. Only administrator sessions get the Apply control enabled.
 */
using Advantech.AdamForm.AdamRestfulLib.Json;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Windows.Forms;

namespace Advantech.AdamForm.AdamRestfulLib
{
    public class TabNetworkPres : AdamPresenterBase
    {

        // ----- View -----
        private ITabNetworkView m_networkView;

        // ----- Members -----
        private int m_currentEthernetMode;
        /// <summary>
        /// Last IP address read from or applied to the device. Together with the cached mode it is
        /// the baseline for the reboot decision in ApplyNetworkSetting, and it stays null, with
        /// mode 0, until RefreshSubPage succeeds.
        /// </summary>
        private string m_currentIp;

        // ----- Events -----
        public event EventHandler_SwitchToLogoutState SubPageSwitchToLogoutState;
        /// <summary>
        /// Handlers receive the MAC address string exactly as the base class holds it.
        /// </summary>
        public delegate void EventHandler_SwitchToLogoutState(string macAddr);

        public event EventHandler_NetworkSettingChanged SubPageNetworkSettingChanged;
        /// <summary>
        /// Handlers receive the MAC as the six bytes produced by MacAddressStringToBytes.
        /// </summary>
        public delegate void EventHandler_NetworkSettingChanged(byte[] byMac);



        // ----- Constructor -----
        public TabNetworkPres(ITabNetworkView tabNetworkView, DeviceSessionManager sessionManager, string macAddress)
        {
            // Base members must be set first, because InitializeView reads SessionManager and
            // MacAddress.
            this.Initialize(sessionManager, macAddress); // Initialize Base Class Members

            this.m_networkView = tabNetworkView;
            this.InitializeView();
        }


        // ----- Implementation -----

        private void InitializeView()
        {
            // The handler returns true only when the device accepted the settings, and false on an
            // expired session or a failed request.
            m_networkView.Apply += new EventHandler_TabNetwork_Apply(this.ApplyNetworkSetting);

            DeviceSession currentSession = this.SessionManager.GetSession(this.MacAddress);
            // A missing session is treated as the User level, so the Apply control stays disabled.
            AccountLevelType levelType = (currentSession != null) ? currentSession.LevelType : AccountLevelType.User;
            this.m_networkView.ApplyNetworkEnabled = (levelType == AccountLevelType.Admin);
        }

        private bool ApplyNetworkSetting()
        {
            string strNetworkSetting;
            // Snapshots are taken before a successful apply overwrites the cache, so the
            // comparison below uses the pre-apply values.
            string strCurrentIp = m_currentIp;
            int nCurrentEthMode = m_currentEthernetMode;

            // 依照網路模式產生所需的 JSON 字串
            if (m_networkView.IpMode == 1) // DHCP
            {
                JsonNetworkSettingCtlDhcp networkSettingCtlDhcp = new JsonNetworkSettingCtlDhcp();
                networkSettingCtlDhcp.hostIdle = m_networkView.HostIdle;
                networkSettingCtlDhcp.ipMd = m_networkView.IpMode;
                strNetworkSetting = JsonConvert.SerializeObject(networkSettingCtlDhcp);
            }
            else // STATIC
            {
                JsonNetworkSettingCtlStatic networkSettingCtlStatic = new JsonNetworkSettingCtlStatic();
                networkSettingCtlStatic.hostIdle = m_networkView.HostIdle;
                networkSettingCtlStatic.ipaddr = m_networkView.IpAddr;
                networkSettingCtlStatic.ipMd = m_networkView.IpMode;
                networkSettingCtlStatic.subnet = m_networkView.SubnetAddr;
                networkSettingCtlStatic.gateway = m_networkView.DefaultGateway;
                strNetworkSetting = JsonConvert.SerializeObject(networkSettingCtlStatic);
            }

            // 判斷是否做 重開機 / 導向登入頁面 動作
            bool reBoot = false;
            // DHCP always takes the settings-changed path, and so does any mode switch; for
            // example, cached mode 0 with view mode 1 sets reBoot.
            if (m_networkView.IpMode == 1 || nCurrentEthMode != m_networkView.IpMode)
            {
                reBoot = true;
            }
            else if (m_networkView.IpMode == 0 && strCurrentIp != m_networkView.IpAddr)
            {
                reBoot = true;
            }

            // 執行 SetNetworkSettings 並進行錯誤檢查
            var setResult = ExecuteApiSafe<bool>(client =>
                                        client.NetworkSetting.SetNetworkSettings(strNetworkSetting)
                                    );
            // An expired session returns false with no message and leaves the cache unchanged.
            if (setResult.IsSessionExpired)
                return false;
            if (!setResult.Success)
            {
                m_networkView.ShowMessage(true, "Failed to apply network settings.");
                return false;
            }

            // Apply 成功後處理
            m_networkView.ShowMessage(false, "Network settings applied successfully.");
            // The cache is updated only after the device accepted the request, so a failed apply
            // keeps the old baseline.
            m_currentIp = m_networkView.IpAddr;
            m_currentEthernetMode = m_networkView.IpMode;

            Cursor.Current = Cursors.WaitCursor;
            // The modal dialog blocks this thread until it closes, which holds back the events
            // raised below.
            FormWait dlg = new FormWait(8000);
            dlg.ShowDialog();
            dlg.Dispose();
            Cursor.Current = Cursors.Default;

            var getResult = ExecuteApiSafe<bool>(client =>
            {
                JsonNetworkSettingCfg cfg;
                bool ret = client.NetworkSetting.GetNetworkSettings(out cfg);
                return ret;
            });

            if (reBoot)
            {
                // 強制重開機 (refresh whole form)
                EventHandler_NetworkSettingChanged remark = SubPageNetworkSettingChanged;
                if (remark != null)
                {
                    // Throws FormatException if the stored MAC does not hold exactly twelve hex
                    // digits.
                    byte[] byMac = MacAddressStringToBytes(this.MacAddress);

                    remark(byMac);
                }
            }
            else // 導向登入頁面
            {
                // notify login form logout
                EventHandler_SwitchToLogoutState remark = SubPageSwitchToLogoutState;
                if (remark != null)
                {
                    remark(this.MacAddress);
                }
            }

            return true;
        }

        public void RefreshSubPage()
        {
            // The returned config is used only when Success is true; on failure the view keeps its
            // previous values.
            var getResult = ExecuteApiSafe<JsonNetworkSettingCfg>(client =>
            {
                JsonNetworkSettingCfg cfg;
                client.NetworkSetting.GetNetworkSettings(out cfg);
                return cfg;
            });
            if (getResult.IsSessionExpired)
                return;

            JsonNetworkSettingCfg resultNetworkSettingCfg = getResult.Data;

            if (getResult.Success)
            {
                // The chained assignments also refresh the baseline fields that
                // ApplyNetworkSetting compares against.
                this.m_networkView.IpAddr = m_currentIp = resultNetworkSettingCfg.ipaddr;
                this.m_networkView.SubnetAddr = resultNetworkSettingCfg.subnet;
                this.m_networkView.DefaultGateway = resultNetworkSettingCfg.gateway;
                // The MAC comes from the base class, not from the device response.
                this.m_networkView.MacAddr = this.MacAddress;
                this.m_networkView.HostIdle = resultNetworkSettingCfg.hostIdle;
                this.m_networkView.IpMode = m_currentEthernetMode = resultNetworkSettingCfg.ipMd;
            }
            else
            {
                m_networkView.ShowMessage(true, "Failed to retrieve network settings.");
            }
        }

        /// <summary>
        /// Converts a MAC string in any separator style to six bytes; for example
        /// "AA-BB-CC-01-02-03" filters to "AABBCC010203" and yields 0xAA, 0xBB, 0xCC, 0x01, 0x02,
        /// 0x03.
        /// </summary>
        private static byte[] MacAddressStringToBytes(string macAddress)
        {
            // 1) 先過濾掉所有非 Hex（0–9、A–F、a–f）的字元
            string clean = new string(
                macAddress
                    .Where(c => Uri.IsHexDigit(c))
                    .ToArray()
            );

            // 2) 長度檢查（必須剛好 12 個 Hex 字元）
            if (clean.Length != 12)
                throw new FormatException("MAC address 格式錯誤");

            // 3) 每兩個 Hex 字元轉成一個 Byte
            var bytes = new byte[6];
            for (int i = 0; i < 6; i++)
            {
                // Each iteration parses the two characters at offset i*2 in base 16, so i = 2
                // reads characters 4 and 5.
                bytes[i] = Convert.ToByte(
                    clean.Substring(i * 2, 2),
                    16
                );
            }

            return bytes;
        }
    }
}
