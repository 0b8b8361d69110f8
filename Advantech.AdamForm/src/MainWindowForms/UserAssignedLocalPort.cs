using Advantech.IOUserCtl;

namespace Advantech.AdamForm
{
    /// <summary>
    /// The local UDP port the user may fix for device search (instead of a port the system
    /// picks), kept in the utility's registry key: whether the setting is shown, whether it is
    /// used, and the port. The Get methods leave the value as it is when the registry has none
    /// or it does not parse.
    /// </summary>
    public class UserAssignedLocalPort
    {
        public const string RegistryKey = "SOFTWARE\\Advantech\\Adam.NET Utility";
        public const string ShowItem = "ShowUserSpecifiedDeviceSearchLocalPortSetting";
        public const string EnableItem = "EnableUserSpecifiedDeviceSearchLocalPort";
        public const string PortItem = "UserSpecifiedDeviceSearchLocalPort";

        public bool enabled = false;
        public int port = 0;

        public static bool GetShowUserSpecifiedLocalPortRegistrySetting(ref bool show)
        {
            return GetBool(ShowItem, ref show);
        }

        public static bool GetEnableUserSpecifiedLocalPortRegistrySetting(ref bool enable)
        {
            return GetBool(EnableItem, ref enable);
        }

        public static bool GetUserSpecifiedLocalPortValueRegistrySetting(ref int value)
        {
            string text = string.Empty;
            int parsed;
            if (ClassBasicFcn.GetRegistryKeyContext(RegistryKey, PortItem, ref text) && int.TryParse(text.Trim(), out parsed) && parsed >= 0 && parsed <= 65535)
            {
                value = parsed;
                return true;
            }
            return false;
        }

        public static bool SetEnableUserSpecifiedLocalPortRegistrySetting(bool enable)
        {
            return ClassBasicFcn.SetRegistryKeyContext(RegistryKey, EnableItem, enable.ToString());
        }

        public static bool SetUserSpecifiedLocalPortValueRegistrySetting(int value)
        {
            return ClassBasicFcn.SetRegistryKeyContext(RegistryKey, PortItem, value.ToString());
        }

        private static bool GetBool(string item, ref bool value)
        {
            string text = string.Empty;
            bool parsed;
            if (ClassBasicFcn.GetRegistryKeyContext(RegistryKey, item, ref text) && bool.TryParse(text.Trim(), out parsed))
            {
                value = parsed;
                return true;
            }
            return false;
        }
    }
}
