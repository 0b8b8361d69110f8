/*
 * Validates dotted-quad strings and an idle time, writing each accepted value into an
 * AdamInformation object as it parses. It also sends settings or control commands by trying every
 * local network address in turn. It holds a hex decoder matching AsciiCmdLib's and a module
 * display-name mapping too. The validators return false for malformed input, but a non-numeric
 * field makes Convert.ToInt32 throw instead.
 */
using Advantech.Adam;
using System;

namespace Advantech.Library
{
    public class CommonLib
    {
        /// <summary>
        /// Removes spaces and turns each pair of hex digits into one byte; an odd digit count
        /// throws.
        /// </summary>
        public static byte[] HexStringToByteArray(string s)
        {
            s = s.Replace(" ", "");
            byte[] array = new byte[s.Length / 2];
            for (int i = 0; i < s.Length; i += 2)
            {
                array[i / 2] = Convert.ToByte(s.Substring(i, 2), 16);
            }
            return array;
        }

        public static bool IsValidIP(string i_szIP, ref AdamInformation adamObject)
        {
            string[] array = i_szIP.Split('.');
            if (array.Length == 4)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (array[i].Length <= 0 || array[i].Length > 3)
                    {
                        return false;
                    }
                    int num = Convert.ToInt32(array[i]);
                    if (num >= 0 && num <= 255)
                    {
                        adamObject.IP[i] = Convert.ToByte(num);
                        continue;
                    }
                    return false;
                }
                if (adamObject.IP[0] == 0 && adamObject.IP[1] == 0 && adamObject.IP[2] == 0 && adamObject.IP[3] == 0)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
            return true;
        }

        public static bool IsValidSubnet(string i_szSubnet, ref AdamInformation adamObject)
        {
            string[] array = i_szSubnet.Split('.');
            bool flag = false;
            if (array.Length == 4)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (array[i].Length <= 0 || array[i].Length > 3)
                    {
                        return false;
                    }
                    int num = Convert.ToInt32(array[i]);
                    if (num >= 0 && num <= 255)
                    {
                        if (i == 3 && num == 255)
                        {
                            return false;
                        }
                        adamObject.Subnet[i] = Convert.ToByte(num);
                        for (int j = 0; j < 8; j++)
                        {
                            if (((num >> (7 - j)) & 1) > 0)
                            {
                                if (flag)
                                {
                                    return false;
                                }
                                continue;
                            }
                            flag = true;
                        }
                        continue;
                    }
                    return false;
                }
            }
            else
            {
                return false;
            }
            return true;
        }

        public static bool IsValidGateway(string i_szGateway, ref AdamInformation adamObject)
        {
            string[] array = i_szGateway.Split('.');
            if (array.Length == 4)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (array[i].Length <= 0 || array[i].Length > 3)
                    {
                        return false;
                    }
                    int num = Convert.ToInt32(array[i]);
                    if (num >= 0 && num <= 255)
                    {
                        adamObject.Gateway[i] = Convert.ToByte(num);
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Accepts 2 to 4095 inclusive; an empty string returns false.
        /// </summary>
        public static bool IsValidIdle(string i_szIdleTime, ref AdamInformation adamObject)
        {
            if (i_szIdleTime.Length > 0)
            {
                int num = Convert.ToInt32(i_szIdleTime);
                if (num >= 2 && num <= 4095)
                {
                    adamObject.HostIdleTime = num;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Tries each local network address in the order returned and stops at the first success.
        /// Returns false when none are found or every attempt fails.
        /// </summary>
        public static bool SetAdamInformationEx(AdamInfoType i_infoType, int i_iTimeout, AdamInformation i_adamObject)
        {
            bool result = false;
            if (AdamSocket.GetLocalNetwork(out string[] array))
            {
                string[] array2 = array;
                foreach (string localNetworkIp in array2)
                {
                    if (AdamSocket.SetAdamInformation(i_infoType, i_iTimeout, i_adamObject, localNetworkIp))
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Same first-success loop as SetAdamInformationEx, but sends a control command.
        /// </summary>
        public static bool SendModuleControlCmdEx(ModuleControlCmdType i_cmdType, int i_iTimeout, AdamInformation i_adamObject)
        {
            bool result = false;
            if (AdamSocket.GetLocalNetwork(out string[] array))
            {
                string[] array2 = array;
                foreach (string localNetworkIp in array2)
                {
                    if (AdamSocket.SendModuleControlCmd(i_cmdType, i_iTimeout, i_adamObject, localNetworkIp))
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Only "6018P" changes, to "6018+"; any other name comes back as given.
        /// </summary>
        public static string GetModuleDisplayName(string szModule)
        {
            string text = szModule;
            if (szModule == "6018P")
            {
                text = szModule.Substring(0, szModule.Length - 1) + "+";
            }
            return text;
        }
    }
}
