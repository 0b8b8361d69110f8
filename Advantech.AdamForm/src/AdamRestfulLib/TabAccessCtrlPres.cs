/*
 * Presenter that connects an access-control tab view to the device's REST API for one device,
 * identified by MAC address. The constructor stores the session context, hooks the view's three
 * events and enables the apply controls only for an Admin session. Apply handlers build a JSON
 * object holding the control mode and, for one entry, its enable flag plus either an IP or a MAC,
 * then send it through ExecuteApiSafe. Refresh reads the settings back into the view. An expired
 * session makes each handler return without showing a message.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Advantech.AdamForm.AdamRestfulLib
{
    public class TabAccessCtrlPres : AdamPresenterBase
    {
        private ITabAccessCtrlView m_accessCtrlView;
        public TabAccessCtrlPres(ITabAccessCtrlView view
                                , DeviceSessionManager sessionManager
                                , string macAddress)
        {
            // Initialize must run before InitializeView, because InitializeView reads
            // SessionManager and MacAddress.
            this.Initialize(sessionManager, macAddress);
            m_accessCtrlView = view;
            this.InitializeView();
        }

        private void InitializeView()
        {
            m_accessCtrlView.ApplySecurityMode += View_ApplySecurityMode;
            m_accessCtrlView.ApplySecuritySetting += View_ApplySecuritySetting;
            m_accessCtrlView.TriggerRefreshSetting += View_TriggerRefreshSetting;

            var session = this.SessionManager.GetSession(MacAddress);
            // When no session is found, the user is treated as User level, so both apply controls
            // end up disabled.
            var levelType = session != null ? session.LevelType : AccountLevelType.User;

            m_accessCtrlView.ApplyIpMacEnabled = (levelType == AccountLevelType.Admin);
            m_accessCtrlView.ApplyAccessCtrlModeEnabled = (levelType == AccountLevelType.Admin);
        }

        private bool View_TriggerRefreshSetting()
        {
            this.RefreshPage();
            return true;
        }
        private bool View_ApplySecuritySetting(int mode, int index, bool enState, string ipMac)
        {
            var jsonData = new JObject();

            // Only the entry at index is written; for example, index 2 with enState true sets just
            // that entry's enable flag to 1.
            jsonData[JsonFieldDef.GetAccessCtrlEnableString(index)] = enState ? 1 : 0;
            jsonData[JsonFieldDef.CtlMd] = mode;

            // Mode 0 puts ipMac into the IP field for index; any other mode value puts it into the
            // MAC field.
            if (mode == 0)
            {
                // IP Mode.
                jsonData[JsonFieldDef.GetAccessCtrlIpString(index)] = ipMac;
            }
            else
            {
                // MAC Mode.
                jsonData[JsonFieldDef.GetAccessCtrlMacString(index)] = ipMac;
            }

            string jsonData_str = JsonConvert.SerializeObject(jsonData);
            var result = this.ExecuteApiSafe<bool>(client =>
                client.AccessControl.SetAccessControlSettings(jsonData_str)
            );

            // Returns false with no message when the session has expired.
            if (result.IsSessionExpired)
                return false;

            if (!result.Success)
            {
                m_accessCtrlView.ShowMessage(true, "Failed to apply access control setting!");
            }

            return result.Success;
        }
        private bool View_ApplySecurityMode(int mode)
        {
            var jsonData = new JObject();
            // Only the mode is sent; entry settings are left out of this payload.
            jsonData[JsonFieldDef.CtlMd] = mode;
            string jsonData_str = JsonConvert.SerializeObject(jsonData);

            var result = this.ExecuteApiSafe<bool>(client =>
                client.AccessControl.SetAccessControlSettings(jsonData_str)
            );

            if (result.IsSessionExpired)
                return false;

            if (!result.Success)
            {
                m_accessCtrlView.ShowMessage(true, "Failed to apply access control mode!");
            }

            return result.Success;
        }

        public void RefreshPage()
        {
            var result = this.ExecuteApiSafe<JsonAccessCtrlCfg>(client =>
            {
                // The lambda yields null when the getter reports failure.
                if (!client.AccessControl.GetAccessControlSettings(out JsonAccessCtrlCfg accessCfg))
                    return null;
                return accessCfg;
            });

            if (result.IsSessionExpired)
                return;

            if (result.Success)
            {
                JsonAccessCtrlCfg accessCfg = result.Data;
                // ControlledMode is set before RefreshSetting receives the full config.
                m_accessCtrlView.ControlledMode = accessCfg.CtlMd;
                m_accessCtrlView.RefreshSetting(accessCfg);
            }
            else
            {
                m_accessCtrlView.ShowMessage(true, "Failed to retrieve access control settings.");
            }
        }
    }
}
