/*
 * Gathers stateless static checks and formatters used across the library. These are device-type
 * gates for firmware and EEPROM download, number parsing and display formats for value ranges, and
 * error text for each error code. Firmware comparison runs in two steps: GetVersionNumbers splits
 * a version string into integers, and CheckFwSupport compares two such arrays part by part. The
 * DataSourceType enum declared here selects input or output in the PDO list generator.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;

namespace Advantech.AmaxLib
{
    /// <summary>
    ///  The helper class for functions.
    /// </summary>
    public class AmaxHelper
    {
        /// <summary>
        /// Returns false when no firmware version is known or when deviceType exactly matches
        /// either of the two listed types. Otherwise it returns true.
        /// </summary>
        public static bool IsSupportFwDownload(string deviceType, string fwVersion)
        {
            var isSupported = true;
            if (fwVersion == null || deviceType == "AMAX-5074" || deviceType == "AMAX-5001")
                isSupported = false;
            return isSupported;
        }

        /// <summary>
        /// The answer depends only on whether a firmware version string is present.
        /// </summary>
        public static bool IsSupportEncoderFwDownload(string deviceType, string fwVersion)
        {
            var isSupported = true;
            if (fwVersion == null)
                isSupported = false;

            return isSupported;
        }

        /// <summary>
        /// Uses an exact, case-sensitive match against the fixed list. A null or unlisted type
        /// gives false.
        /// </summary>
        public static bool IsSupportEepromDownload(string deviceType)
        {
            var isSupported = true;
            if (deviceType == "AMAX-5051" ||
                    deviceType == "AMAX-5052" ||
                    deviceType == "AMAX-5056" ||
                    deviceType == "AMAX-5056SO" ||
                    deviceType == "AMAX-5057" ||
                    deviceType == "AMAX-5057SO" ||
                    deviceType == "AMAX-5060" ||
                    deviceType == "AMAX-5017H" ||
                    deviceType == "AMAX-5090" ||

                    deviceType == "ECYR-IOS074" ||
                    deviceType == "ECYR-IOS001" ||
                    deviceType == "ECYR-IOS081" ||

                    deviceType == "ECYR-IOS051" ||
                    deviceType == "ECYR-IOS052" ||
                    deviceType == "ECYR-IOS056" ||
                    deviceType == "ECYR-IOS056SO" ||
                    deviceType == "ECYR-IOS057" ||
                    deviceType == "ECYR-IOS057SO" ||
                    deviceType == "ECYR-IOS060" ||
                    deviceType == "ECYR-IOS017H" ||
                    deviceType == "ECYR-IOS090" ||

                    deviceType == "CPX-R-EC" ||
                    deviceType == "CPX-R-PS-4DI" ||
                    deviceType == "CPX-R-8DI" ||
                    deviceType == "CPX-R-16DI" ||
                    deviceType == "CPX-R-8DO-NPN" ||
                    deviceType == "CPX-R-16DO-NPN" ||
                    deviceType == "CPX-R-8DO" ||
                    deviceType == "CPX-R-16DO" ||
                    deviceType == "CPX-R-4DOR-2DI") isSupported = true;
            else isSupported = false;
            return isSupported;
        }

        /// <summary>
        /// A string starting with '#' is read as hex after dropping its first two characters, so
        /// "#x1A" yields 26. Any other string is parsed as decimal. An empty string fails on the
        /// index check.
        /// </summary>
        public static uint HexStringToUint(string s)
        {
            if (s[0] == '#') return Convert.ToUInt32(s.Substring(2, (s.Length - 2)), 16);
            else return Convert.ToUInt32(s);
        }

        public enum DataSourceType
        {
            PdoInput = 0, PdoOutput = 1, Sdo = 2, ModbusFixedModeTable = 3
        }

        /// <summary>
        /// Returns a numeric format string for values in the given range code. Unrecognized codes
        /// get "0.00".
        /// </summary>
        public static string GetValueFormatByRange(int rangeCode)
        {
            string format = "0.00";
            // Every code from 0x0300 up to 0xA000 returns "0.0" here and never reaches the enum
            // switch below.
            if (rangeCode >= 0x0300)
            {
                if (rangeCode < 0xA001)
                {
                    format = "0.0";
                    return format;
                }
            }

            switch ((AmaxValueRange)rangeCode)
            {
                case AmaxValueRange.V_0To10:
                case AmaxValueRange.V_Neg10To10:
                case AmaxValueRange.mV_Neg50To50:
                case AmaxValueRange.mA_4To20:
                case AmaxValueRange.mA_Neg20To20:
                case AmaxValueRange.mA_0To20:
                case AmaxValueRange.V_0To30:
                    format = "0.000";
                    break;
                case AmaxValueRange.V_0To1:
                case AmaxValueRange.V_Neg1To1:
                case AmaxValueRange.V_Neg2pt5To2pt5:
                case AmaxValueRange.V_Neg5To5:
                case AmaxValueRange.V_0To5:
                case AmaxValueRange.A_0To3:
                    format = "0.0000";
                    break;
                case AmaxValueRange.mV_Neg100To100:
                case AmaxValueRange.mV_Neg150To150:
                case AmaxValueRange.mV_Neg500To500:
                case AmaxValueRange.mV_0To150:
                case AmaxValueRange.mV_0To500:
                    format = "0.00";
                    break;
            }
            return format;
        }

        /// <summary>
        /// Each message starts with the function name. Error codes not listed here get a generic
        /// unknown-reason text.
        /// </summary>
        public static string BuildErrorMessage(string functionName, AmaxErr errCode)
        {
            string message = "";
            switch (errCode)
            {
                case AmaxErr.AmaxCommandFailed:
                    message = functionName + " Failed,Command can't be sent. Please refresh the device nodes by clicking Amax5070 main node and try again.";
                    break;
                case AmaxErr.AmaxEsiInfoNotMatch:
                    message = functionName + " Failed,Esi info is not matched.";
                    break;
                case AmaxErr.AmaxScanBusy:
                    message = functionName + " Failed,The system is busy for reconfiguring the topology. Please refresh the device nodes by clicking Amax5070 main node and try again.";
                    break;
                case AmaxErr.AmaxFunctionNotSupported:
                    message = functionName + " Failed,The function is not supported by this device.";
                    break;
                case AmaxErr.AmaxParameterNotSupported:
                    message = functionName + " Failed,The parameter is not supported.";
                    break;
                default:
                    message = functionName + " Failed,The reason is unknown";
                    break;
            }
            return message;
        }

        /// <summary>
        /// Returns null instead of throwing on any parse failure. Callers must check for null.
        /// </summary>
        private static int[] GetVersionNumbers(string version)
        {
            int[] numbers = null;
            try
            {
                // Limits the regex to two seconds. A timeout exception is caught below like any
                // other failure.
                var rxStr = TimeSpan.FromSeconds(2);
                // Removes every lowercase "v" anywhere in the string, then splits on '.' and '_'.
                // For example, "v1.2_3" becomes [1, 2, 3].
                string[] s = Regex.Replace(version, "v", string.Empty, System.Text.RegularExpressions.RegexOptions.None, rxStr)
                                  .Split(new[] { '.', '_' });
                // Keeps only the first six parts, so any parts beyond six never affect a
                // comparison.
                if (s.Length > 6)
                {
                    s = s.Take(6).ToArray();
                }

                // An empty part, as in "1..2", or a non-digit part makes int.Parse throw. The
                // result then stays null.
                numbers = s.Select(int.Parse).ToArray();
            }
            catch (Exception)
            {
                // Unable to convert the version number.
            }

            return numbers;
        }

        /// <summary>
        /// Returns true when the current version is equal to or newer than the supported one. An
        /// unparsable current version gives false.
        /// </summary>
        public static bool CheckFwSupport(string currentFwVersion, string supportedFwVersion)
        {
            var currentFwNums = GetVersionNumbers(currentFwVersion);
            var supportedFwNums = GetVersionNumbers(supportedFwVersion);

            if (currentFwNums == null)
                return false;
            // The first differing part decides the result. For example, 1.4 against 1.3.9 returns
            // true at the second part.
            for (var i = 0; i < Math.Min(currentFwNums.Length, supportedFwNums.Length); i++)
            {
                if (currentFwNums[i] > supportedFwNums[i])
                    return true;
                else if (currentFwNums[i] < supportedFwNums[i])
                    return false;
            }

            // When one version is a prefix of the other, the shorter current version counts as
            // older. So 1.3 against 1.3.0 is false, while 1.3.0 against 1.3 is true.
            if (currentFwNums.Length < supportedFwNums.Length)
                return false;

            return true;
        }
    }
}
