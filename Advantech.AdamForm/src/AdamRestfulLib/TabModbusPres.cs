/*
 * Presents a device's user-defined Modbus address table. It reads the DIn, DOn, AIn and AOn counts
 * from the device profile to build a name-to-length map, pulls the name-to-address settings for
 * display, and pushes edited addresses back. Every device call goes through ExecuteApiSafe, and an
 * expired session ends the operation quietly with no message. The view's refresh and apply events
 * land in RefreshPage and View_OnApplySetting, and item lengths come only from the map built
 * during construction.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Advantech.Adam;

namespace Advantech.AdamForm.AdamRestfulLib
{
    public class TabModbusPres : AdamPresenterBase
    {
        private ITabModbuslView  m_view;
        private int              m_iIndex;
        private int[]            m_iTimeout;
         
        // ModusLength Config
        private Dictionary<string, int> m_modbusLengths;

        public TabModbusPres(ITabModbuslView tabModbusView, DeviceSessionManager sessionManager, string macAddress, int[] i_iTimeout)
        {
            m_view = tabModbusView;
            m_iTimeout = i_iTimeout;

            Initialize(sessionManager, macAddress);
            InitializeView();
        }

        private void InitializeView()
        {
            var profileResult = ExecuteApiSafe(client =>
            {
                if (!client.Sensor.GetProfileSettings(out JsonProfile profile))
                {
                    return null;
                }

                return profile;
            });

            // On an expired session the method returns before subscribing to the view's events, so
            // the refresh and apply buttons reach no handler here.
            if (profileResult.IsSessionExpired)
            {
                return;
            }

            m_view.TriggerRefreshSetting += View_OnTriggerRefreshSetting;
            m_view.ApplyModbusSetting += View_OnApplySetting;

            var session = SessionManager.GetSession(MacAddress);
            // Only an Admin session enables the Apply button; a missing session also leaves it
            // disabled.
            m_view.ApplyModbusAddrEnabled = (session != null && session.LevelType == AccountLevelType.Admin);

            // The events are already wired at this point, so after a failed profile read refresh
            // and apply still work, but every length resolves to 0.
            if (!profileResult.Success || profileResult.Data == null)
            {
                m_view.ShowMessage(true, "Failed to initialize: " + profileResult.ErrorMessage);
                return;
            }

            var profile = profileResult.Data;

            int iDIn = profile.DIn;
            int iDOn = profile.DOn;
            int iAIn = profile.AIn;
            int iAOn = profile.AOn;
            // UtClass builds the length map from the four profile counts.
            this.m_modbusLengths = UtClass.InitialModbusLengthDictionary(iDIn, iDOn, iAIn, iAOn);
        }


        private bool View_OnApplySetting(List<ModbusItem> list)
        {
            // Only names and addresses are sent; item lengths stay on the client side for display
            // and overlap checks.
            var obj_set = new Newtonsoft.Json.Linq.JObject();

            foreach (ModbusItem item in list)
            {
                // A repeated ItemName overwrites the earlier entry, so the last one in the list
                // wins.
                obj_set[item.ItemName] = item.Address;
            }

            var result = ExecuteApiSafe(client => client.UserDefModbus.SetUserDefModbusSettings(obj_set));

            if (result.IsSessionExpired)
            {
                return false;
            }

            if (!result.Success)
            {
                m_view.ShowMessage(true, "Failed to apply modbus setting!");
            }
            else
            {
                m_view.ShowMessage(false, "Apply modbus setting successfully!");
            }

            // Tells the view whether the device accepted the settings. An expired session also
            // returns false.
            return result.Success;
        }

        private bool View_OnTriggerRefreshSetting()
        {
            this.RefreshPage();
            return true;
        }

        public void RefreshPage()
        {
            // Unlike InitializeView, this is not run at construction. It runs when the view raises
            // TriggerRefreshSetting or when a caller invokes it directly.
            var result = ExecuteApiSafe(client =>
            {
                if (!client.UserDefModbus.GetUserDefModbusSettings(out Dictionary<string, string> dic))
                {
                    return null;
                }

                return dic;
            });

            if (result.IsSessionExpired)
            {
                return;
            }

            if (!result.Success || result.Data == null)
            {
                m_view.ShowMessage(true, "Failed to retrieve Modbus settings: " + result.ErrorMessage);
                return;
            }

            // Rows follow the dictionary's enumeration order, and the view splits them into its
            // two grids by name prefix.
            List<ModbusItem> itemList = new List<ModbusItem>();
            foreach (var kv in result.Data)
            {
                itemList.Add(new ModbusItem()
                {
                    ItemName = kv.Key,
                    Address = kv.Value,
                    Length = GetModbusItemLength(kv.Key)
                });
            }
            m_view.RefreshSetting(itemList);
        }

        /// <summary>
        /// Returns 0 when the map was never built or has no entry for the name.
        /// </summary>
        private int GetModbusItemLength(string itemName)
        {
            if (this.m_modbusLengths == null)
            {
                return 0;
            }

            if (this.m_modbusLengths.ContainsKey(itemName))
            {
                return ((int)this.m_modbusLengths[itemName]);
            }
            else
            {
                return 0;
            }
        }
    }
}
