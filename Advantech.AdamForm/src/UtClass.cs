/*
 * Provides static helpers for a Windows Forms utility that configures I/O modules. It compares
 * firmware version strings against required versions; the strings are read over UDP sockets,
 * serial links or Modbus registers. It validates network and idle-time values typed by the user
 * and writes them into an AdamInformation object. It also maps module names or ID bytes to
 * Adam6000Type codes, labels and descriptions. A second group rescales control trees, either by
 * recursive proportional passes or, for lazily added content and standalone dialogs, by a scale
 * measured against an 8.25 pt baseline or the primary monitor DPI. Instance members are only the
 * title strings, their builders and two version values; all other helpers are static and share the
 * return codes, one ToolTip and the reflection handles used for font checks.
 */
using ADAMForm.Common;
using ADAMForm.Cryptography;
using Advantech.Adam;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;


namespace Advantech.AdamForm
{
    /// <summary>
    /// Holds the identification strings used to build window and help titles; every other member is
    /// static and needs no instance.
    /// </summary>
    public class UtClass
    {
        public string Company, UtName, Version, Build;
        public string Product;
        public string UpdateTime, Hyperlink, Plantform;

        /// <summary>
        /// Version thresholds kept as double; passing one to ChkFwSup(ref AdamSocket, double)
        /// narrows it to float, the same precision at which the module version is parsed.
        /// </summary>
        public double dVer_P2P = 3.01;

        public double dVer_GCL = 4.01;

        /// <summary>
        /// Return codes shared by the firmware checks: 1 when the module version meets the
        /// requirement, 2 when it is lower (or, in several overloads, unparseable), -1 when no
        /// version string could be read. Some serial, Modbus and TCP checks return 3 or 999 instead
        /// when parsing throws, so callers must not assume only three values.
        /// </summary>
        private const int _Support = 1;
        private const int _NotSupport = 2;
        private const int _NoVersion = -1;

        /// <summary>
        /// Default Windows Forms font size; the catch-up and reference-based dialog passes compute
        /// scale as a current font size divided by this value, so a form at exactly 8.25 pt gets
        /// scale 1 and is left as it is.
        /// </summary>
        private const float BaselineFormFontSize = 8.25f;

        /// <summary>
        /// Only sets the identification strings; nothing else is initialised per instance.
        /// </summary>
        public UtClass()
        {
            //Utility Identification
            Version = "Version 2.7.08";
            UpdateTime = "2026/11/02";
            // An empty Build means the three title builders append no parenthesised suffix.
            Build = "";
            Company = "Northwind";
            Product = "ADAM";
            UtName = "I/O Module Utility";
            Hyperlink = "http://www.northwind.example/";
            Plantform = "(Win32)";

        }

        /// <summary>
        /// Joins company, utility name, platform and version with single spaces, adding " (Build)"
        /// only when Build is not empty.
        /// </summary>
        public string GetUtilityTitle()
        {
            string title = Company + " " + UtName + " " + Plantform + " " + Version;
            if (Build != "") { title += " (" + Build + ")"; }
            return title;
        }
        /// <summary>
        /// Same shape as GetUtilityTitle but the caller's name replaces both Company and UtName,
        /// e.g. "X (Win32) Version 2.7.08" for companyName "X" with an empty Build.
        /// </summary>
        public string GetCustomizedUtilityTitle(string companyName)
        {
            string title = companyName + " " + Plantform + " " + Version;
            if (Build != "") { title += " (" + Build + ")"; }
            return title;
        }
        /// <summary>
        /// Omits the company, giving "I/O Module Utility (Win32) Version 2.7.08" with the
        /// constructor values and an empty Build.
        /// </summary>
        public string GetHelpTitle()
        {
            string title = UtName + " " + Plantform + " " + Version;
            if (Build != "") { title += " (" + Build + ")"; }
            return title;
        }

        public static int ChkFwSup(ref AdamSocket adamUDP, double fVer)
        {
            // The explicit float cast makes overload resolution pick the float socket overload
            // instead of calling this double overload again.
            return ChkFwSup(ref adamUDP, (float)fVer);
        }

        /// <summary>
        /// Turns an AI status bit mask into a label. The tests form an else-if chain, so only the
        /// first set flag in the order value fail, over range, under range, burnout is reported. A
        /// status of 0, or a mask with none of these four flags, returns an empty string.
        /// </summary>
        public static string GetAiStatusInfoString(int i_iAiStatus)
        {
            string szStatusInfo = string.Empty;
            string szConnect = " , ";

            if (i_iAiStatus == 0)
            {
                szStatusInfo = string.Empty;
            }
            else if ((i_iAiStatus & (int)AiStatus.AIValueFail) == (int)AiStatus.AIValueFail)
            {
                szStatusInfo = (szStatusInfo == string.Empty) ? "AI Value Fail" : szStatusInfo + szConnect + "AI Value Fail";
            }
            else if ((i_iAiStatus & (int)AiStatus.OverRange) == (int)AiStatus.OverRange)
            {
                szStatusInfo = (szStatusInfo == string.Empty) ? "Over Range" : szStatusInfo + szConnect + "Over Range";
            }
            else if ((i_iAiStatus & (int)AiStatus.UnderRange) == (int)AiStatus.UnderRange)
            {
                szStatusInfo = (szStatusInfo == string.Empty) ? "Under Range" : szStatusInfo + szConnect + "Under Range";
            }
            else if ((i_iAiStatus & (int)AiStatus.BurnOut) == (int)AiStatus.BurnOut)
            {
                szStatusInfo = (szStatusInfo == string.Empty) ? "Open Circuit (Burnout)" : szStatusInfo + szConnect + "Open Circuit (Burnout)";
            }

            return (szStatusInfo);
        }

        /// <summary>
        /// Loads the XML and selects every /Modbus/&lt;table&gt; element. For the first one whose
        /// first child's text equals the item name, it parses the second child (Length query) or
        /// the third child (any other query type) as Int32 into the out value and returns true.
        /// Returns false with 0 when nothing matches; malformed XML throws from LoadXml, which is
        /// outside the try.
        /// </summary>
        public static bool GetFlexibleModbusAddressInfo(string i_szXml, string i_szTableName, string i_szItemName, FlexibleModbusAddr_QueryType i_emQueryType, out Int32 i_intReturnInfo)
        {
            bool bRetVal = false;

            i_intReturnInfo = 0;

            String szModbusAddr = "/Modbus/";
            szModbusAddr = szModbusAddr + i_szTableName;

            XmlDocument xml = new XmlDocument();
            xml.LoadXml(i_szXml);
            XmlNodeList configData = xml.SelectNodes(szModbusAddr);

            foreach (XmlNode data in configData)
            {

                // A matching node with missing children or non-numeric text throws here; the catch
                // returns false at once without looking at later nodes, and the out value is still
                // 0.
                try
                {
                    if (data.FirstChild.InnerText == i_szItemName)
                    {
                        if (i_emQueryType == FlexibleModbusAddr_QueryType.Length)
                        {
                            i_intReturnInfo = Int32.Parse(data.ChildNodes[1].InnerText);
                        }
                        else
                        {
                            i_intReturnInfo = Int32.Parse(data.ChildNodes[2].InnerText);
                        }
                        bRetVal = true;
                        break;
                    }
                }

                catch
                {
                    bRetVal = false;
                    return bRetVal;
                }

            }

            return bRetVal;
        }

        /// <summary>
        /// Reads the firmware string from a UDP socket and tries three windows until one parses to
        /// a non-zero en-US float: five characters from index 1, four from index 1, then four from
        /// index 2. E.g. "A1.23": Substring(1,5) runs past the end and throws, so Substring(1,4)
        /// gives 1.23. That value is compared with fVer to return 1 or 2; a failed read returns -1.
        /// </summary>
        public static int ChkFwSupEx(ref AdamSocket adamUDP, float fVer)
        {
            // The en-US format makes '.' the decimal separator whatever the user's regional
            // settings are.
            NumberFormatInfo culture = new CultureInfo("en-US", false).NumberFormat;

            string szModuleVersion;
            if (adamUDP.Configuration().GetFirmwareVer(out szModuleVersion))
            {
                float fSupportVersion;
                try
                {
                    fSupportVersion = Convert.ToSingle(szModuleVersion.Substring(1, 5), culture);
                }
                catch
                {
                    fSupportVersion = 0;
                }

                // A zero from either a failed parse or a value that really parses to 0 moves on to
                // the next window; the two cases are not told apart.
                if (fSupportVersion == 0)
                {
                    try { fSupportVersion = Convert.ToSingle(szModuleVersion.Substring(1, 4), culture); }
                    catch { fSupportVersion = 0; }
                    if (fSupportVersion == 0)
                    {
                        try { fSupportVersion = Convert.ToSingle(szModuleVersion.Substring(2, 4), culture); }
                        catch { fSupportVersion = 0; }
                    }
                }
                // If every window fails, fSupportVersion stays 0, so any positive fVer yields
                // _NotSupport.
                if (fSupportVersion >= fVer) { return _Support; } //1
                return (_NotSupport); //2
            }
            return (_NoVersion);
        }

        /// <summary>
        /// Socket variant that leaves the string comparison to ChkFwSup(string, float); -1 comes
        /// only from GetFirmwareVer reporting failure.
        /// </summary>
        public static int ChkFwSup(ref AdamSocket adamUDP, float fVer)
        {
            NumberFormatInfo culture = new CultureInfo("en-US", false).NumberFormat;
            string szModuleVersion;
            if (adamUDP.Configuration().GetFirmwareVer(out szModuleVersion))
            {

                if (ChkFwSup(szModuleVersion, fVer))
                {
                    return _Support;
                }
                return (_NotSupport);
            }
            return (_NoVersion);
        }


        /// <summary>
        /// Parses four characters from index 1, then four from index 2 if that gave 0, as an en-US
        /// float, and tests it against fVer. E.g. "A2.01" gives 2.01, so fVer 2.0 returns true and
        /// 2.05 returns false. An unparseable or null string throws inside the tries, which leaves
        /// 0 and returns false for any positive fVer.
        /// </summary>
        public static bool ChkFwSup(string szModuleVersion, float fVer)
        {
            float fSupportVersion;
            NumberFormatInfo culture = new CultureInfo("en-US", false).NumberFormat;
            try
            {
                fSupportVersion = Convert.ToSingle(szModuleVersion.Substring(1, 4), culture);
            }
            catch { fSupportVersion = 0; }
            if (fSupportVersion == 0)
            {
                try { fSupportVersion = Convert.ToSingle(szModuleVersion.Substring(2, 4), culture); }
                catch { fSupportVersion = 0; }
            }
            if (fSupportVersion >= fVer) { return true; }
            return false;
        }

        /// <summary>
        /// Socket wrapper around the string overload; any exception, including one thrown while
        /// reading the firmware, maps to -1 instead of propagating.
        /// </summary>
        public static int ChkFwDetailVersionSupport(ref AdamSocket adamUDP, string szCheckVersion)
        {
            NumberFormatInfo culture = new CultureInfo("en-US", false).NumberFormat;
            try
            {
                string szModuleVersion;
                if (adamUDP.Configuration().GetFirmwareVer(out szModuleVersion))
                {


                    if (ChkFwDetailVersionSupport(szModuleVersion, szCheckVersion))
                    {
                        return _Support;
                    }
                    return (_NotSupport);
                }
                return (_NoVersion);
            }
            catch (Exception)
            {
                return (_NoVersion);
            }
        }

        /// <summary>
        /// Removes spaces and 'B' from the required version, and spaces plus 'B', 'D', '+' and '-'
        /// from the module version, then compares both as en-US floats. E.g. module "D 1.05"
        /// against "1.02" gives 1.05 &gt;= 1.02, so true. If either remainder is not a number,
        /// false is returned.
        /// </summary>
        public static bool ChkFwDetailVersionSupport(string szModuleVersion, string szCheckVersion)
        {
            float myCheckVersion, myModuleVersion;

            NumberFormatInfo culture = new CultureInfo("en-US", false).NumberFormat;
            try
            {
                myCheckVersion = Convert.ToSingle(szCheckVersion.Replace(" ", "").Replace("B", ""), culture);
                myModuleVersion = Convert.ToSingle(szModuleVersion.Replace(" ", "").Replace("B", "").Replace("D", "").Replace("+", "").Replace("-", ""), culture);
            }
            catch { return false; }

            if (myModuleVersion >= myCheckVersion) { return true; }
            return false;
        }


        /// <summary>
        /// Accepts only module versions whose first non-blank character is 'D'; any other start, or
        /// a parse failure, gives 2. After every 'D', space and 'B' is removed, e.g. "D1.10"
        /// becomes 1.10, it is compared with the required version. Returns -1 only when the
        /// firmware read fails.
        /// </summary>
        public static int ChkFwODMVersionSupport(ref AdamSocket adamUDP, string szCheckVersion)
        {
            float myCheckVersion, myModuleVersion;
            NumberFormatInfo culture = new CultureInfo("en-US", false).NumberFormat;
            string szModuleVersion;
            if (adamUDP.Configuration().GetFirmwareVer(out szModuleVersion))
            {
                try
                {
                    szModuleVersion = szModuleVersion.TrimStart();
                    if (!szModuleVersion.StartsWith("D")) { return _NotSupport; } //2

                    szModuleVersion = szModuleVersion.Replace("D", "");

                    myCheckVersion = Convert.ToSingle(szCheckVersion.Replace(" ", "").Replace("B", ""), culture);
                    myModuleVersion = Convert.ToSingle(szModuleVersion.Replace(" ", "").Replace("B", ""), culture);
                }
                catch { return _NotSupport; }

                if (myModuleVersion >= myCheckVersion) { return _Support; }   //1
                return _NotSupport;
            }


            return (_NoVersion);
        }

        /// <summary>
        /// Serial variant for the module at iAddr: compares the four characters from index 1 with
        /// fVer. Returns 3 when the substring or the parse throws, e.g. for a reply shorter than
        /// five characters.
        /// </summary>
        public static int ChkFwSup(ref AdamCom adamCom, int iAddr, float fVer)
        {
            //BKxxVxxxBK
            //123456

            NumberFormatInfo culture = new CultureInfo("en-US", false).NumberFormat;
            string szVer;
            if (adamCom.Configuration(iAddr).GetFirmwareVer(out szVer))
            {
                try
                {
                    if (Convert.ToSingle(szVer.Substring(1, 4), culture) >= fVer)
                    { return _Support; }
                    return _NotSupport;
                }
                catch { return 3; }
            }
            return (_NoVersion);
        }

        public static int ModbusChkFwSup(ref AdamCom adamCom, int iAddr, float fVer)
        {
            string szVer = "";
            //BKxxVxxxBK
            //123456

            byte[] newValue;
            if (adamCom.Modbus(iAddr).ReadInputRegs((ushort)AdamRegister.ADR_FIRMWARE_VERION, 1, out newValue))
            {

                // Formats the first byte in hex without padding and the second as two hex digits.
                // E.g. bytes 0x01,0x23 give "1.23", which is under five characters, so the method
                // returns -1 just as for a failed read. Longer strings have four characters from
                // index 1 parsed, and a parse error gives 3.
                szVer = newValue[0].ToString("X") + "." + newValue[1].ToString("X02");
                if (szVer.Length >= 5)
                {

                    NumberFormatInfo culture = new CultureInfo("en-US", false).NumberFormat;
                    try
                    {
                        if (Convert.ToSingle(szVer.Substring(1, 4), culture) >= fVer)
                        { return _Support; }
                        return _NotSupport;
                    }
                    catch { return 3; }

                }
            }
            return (_NoVersion);

        }

        public static int ChkFwSup(ref AdamCom adamCom, int iAddr, string i_szVer)
        {
            string szVer;
            if (adamCom.Configuration(iAddr).GetFirmwareVer(out szVer))
            {
                try
                {
                    // An exact prefix match, not a numeric comparison: the module string from
                    // index 1, for as many characters as i_szVer has, must equal i_szVer. A module
                    // string too short for that throws and returns 999.
                    if (szVer.Substring(1, i_szVer.Length) == i_szVer)
                    { return _Support; }
                    return _NotSupport;
                }
                catch { return 999; }
            }
            return (_NoVersion);
        }

        /// <summary>
        /// Same pattern as the serial check but parses five characters from index 1, returning 3 if
        /// that fails.
        /// </summary>
        public static int ChkFwSup_5kTCP(ref AdamSocket adamUDP, float fVer)
        {
            string szVer;
            NumberFormatInfo culture = new CultureInfo("en-US", false).NumberFormat;
            if (adamUDP.Configuration().GetFirmwareVer(out szVer))
            {
                try
                {
                    if (Convert.ToSingle(szVer.Substring(1, 5), culture) >= fVer)
                    { return _Support; }
                    return _NotSupport;
                }
                catch { return 3; }
            }
            return (_NoVersion);
        }

        /// <summary>
        /// Compares the AIO firmware version. Both strings first lose a leading uppercase letter
        /// through GetIoFwPrefix, and a missing letter counts as 'A'. A module letter later in the
        /// alphabet than the required one counts as supported whatever the numbers are, e.g. module
        /// "C1.05" against "B1.20". Otherwise the numbers decide; any exception, including a failed
        /// read, returns -1.
        /// </summary>
        public static int ChkIoFwDetailVersionSupport(ref AdamSocket adamUDP, string szCheckVersion)
        {
            NumberFormatInfo culture = new CultureInfo("en-US", false).NumberFormat;
            try
            {
                string szModuleVersion;
                if (adamUDP.Configuration().GetAIOFirmwareVer(out szModuleVersion))
                {
                    float myCheckVersion, myModuleVersion;
                    char cFwPreChar = GetIoFwPrefix(ref szCheckVersion);
                    char cModPreChar = GetIoFwPrefix(ref szModuleVersion);

                    try
                    {
                        // Parsing runs before the letter test, so an unparseable number returns 2
                        // even when the module letter is higher.
                        myCheckVersion = Convert.ToSingle(szCheckVersion.Replace(" ", "").Replace("B", ""), culture);
                        myModuleVersion = Convert.ToSingle(szModuleVersion.Replace(" ", "").Replace("B", ""), culture);
                    }
                    catch { return _NotSupport; }

                    //for 6018B v1.20 with F1.48,2008/6/19
                    if (cModPreChar > cFwPreChar) { return _Support; }
                    if (myModuleVersion >= myCheckVersion) { return _Support; }
                    return _NotSupport;
                }
                return (_NoVersion);
            }
            catch (Exception)
            {
                return (_NoVersion);
            }
        }

        /// <summary>
        /// Trims the caller's string in place through ref. If it starts with an uppercase A–Z
        /// letter, that letter is removed and returned, e.g. " B1.20" becomes "1.20" and 'B' is
        /// returned. Otherwise 'A' is returned and only the trim applies.
        /// </summary>
        private static char GetIoFwPrefix(ref string szVersion)
        {
            char[] arVer;
            char cRet = 'A';

            szVersion = szVersion.Trim();
            if (szVersion.Length > 0)
            {
                arVer = szVersion.ToCharArray();
                if (arVer[0] >= 'A' && arVer[0] <= 'Z')
                {
                    cRet = arVer[0];
                    szVersion = szVersion.Substring(1);
                }
            }

            return (cRet);
        }

        /// <summary>
        /// Accepts exactly four dot-separated parts of one to three characters each, every part in
        /// 0–255; writes nothing. A non-numeric part makes Convert.ToInt32 throw, and this method
        /// does not catch it.
        /// </summary>
        public static bool IsValidIP(string i_szIP)
        {
            int i;
            int iTemp;
            string[] arTemp = i_szIP.Split(new Char[] { '.' });
            if (arTemp.Length == 4)
            {
                for (i = 0; i < 4; i++)
                {
                    if (arTemp[i].Length > 0 && arTemp[i].Length <= 3)
                    {
                        iTemp = Convert.ToInt32(arTemp[i]);
                        if (iTemp < 0 || iTemp > 255)
                        {
                            return false;
                        }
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
        /// Same checks as IsValidIP(string), but stores each octet in adamObject.IP as it passes
        /// and also rejects 0.0.0.0. Octets stored before a failing part stay written.
        /// </summary>
        public static bool IsValidIP(string i_szIP, ref AdamInformation adamObject)
        {
            int i;
            int iTemp;
            string[] arTemp = i_szIP.Split(new Char[] { '.' });
            if (arTemp.Length == 4)
            {
                for (i = 0; i < 4; i++)
                {
                    if (arTemp[i].Length > 0 && arTemp[i].Length <= 3)
                    {
                        iTemp = Convert.ToInt32(arTemp[i]);
                        if (iTemp >= 0 && iTemp <= 255)
                        {
                            adamObject.IP[i] = Convert.ToByte(iTemp);
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }

                if (adamObject.IP[0] == 0x00 &&
                    adamObject.IP[1] == 0x00 &&
                    adamObject.IP[2] == 0x00 &&
                    adamObject.IP[3] == 0x00)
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
            int i;
            int j;
            int iTemp;
            string[] arTemp;
            // This flag persists across octets, which makes the contiguity test span the whole
            // mask instead of each byte alone.
            bool bZeroExist = false;
            arTemp = i_szSubnet.Split(new Char[] { '.' });
            if (arTemp.Length == 4)
            {
                for (i = 0; i < 4; i++)
                {
                    if (arTemp[i].Length > 0 && arTemp[i].Length <= 3)
                    {
                        iTemp = Convert.ToInt32(arTemp[i]);
                        if (iTemp >= 0 && iTemp <= 255)
                        {
                            if (i == 3 && iTemp == 255)
                            {
                                return false;
                            }
                            adamObject.Subnet[i] = Convert.ToByte(iTemp);
                            for (j = 0; j < 8; j++)
                            {
                                if (((iTemp >> (7 - j)) & 0x01) > 0)
                                {
                                    if (bZeroExist)
                                    {
                                        return false;
                                    }
                                }
                                else
                                {
                                    bZeroExist = true;
                                }
                            }
                        }
                        else
                        {
                            return false;
                        }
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

        public static bool IsValidGateway(string i_szGateway, ref AdamInformation adamObject)
        {
            int i;
            int iTemp;
            string[] arTemp = i_szGateway.Split(new Char[] { '.' });
            if (arTemp.Length == 4)
            {
                for (i = 0; i < 4; i++)
                {
                    if (arTemp[i].Length > 0 && arTemp[i].Length <= 3)
                    {
                        iTemp = Convert.ToInt32(arTemp[i]);
                        if (iTemp >= 0 && iTemp <= 255)
                        {
                            adamObject.Gateway[i] = Convert.ToByte(iTemp);
                        }
                        else
                        {
                            return false;
                        }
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
        /// Whole seconds only: empty text or a value outside 1–4095 returns false without touching
        /// the object, and non-integer text throws from Convert.ToInt32.
        /// </summary>
        public static bool IsValidIdle(string i_szIdleTime, ref AdamInformation adamObject)
        {
            int iTemp;
            if (i_szIdleTime.Length > 0)
            {
                iTemp = Convert.ToInt32(i_szIdleTime);
                if (iTemp >= 1 && iTemp <= 4095)
                {
                    adamObject.HostIdleTime = iTemp;
                    return true;
                }
            }
            return false;
        }

        public static bool IsM4AdamHwardware(Int16 iHardwareType)
        {
            if (iHardwareType == (Int16)AdamHwardwareType.ADAM_M4)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Parses in en-US format. Null or empty input returns 0 silently, while unparseable text
        /// shows a message box and also returns 0, so a caller cannot tell a real 0 from a failure.
        /// </summary>
        public static float ConvertUSSingle(string i_szSingle)
        {
            NumberFormatInfo culture = new CultureInfo("en-US", false).NumberFormat;
            float fRet = 0;
            if (i_szSingle != null && i_szSingle.Length > 0)
            {
                try
                {
                    fRet = Convert.ToSingle(i_szSingle, culture);
                }
                catch
                {
                    MessageBox.Show("Invalid value: " + i_szSingle);
                }
            }
            return (fRet);
        }

        /// <summary>
        /// Tries each local network address from GetLocalNetwork in turn and stops at the first on
        /// which SetAdamInformation succeeds. Returns false if none succeeds or the list cannot be
        /// obtained.
        /// </summary>
        public static bool SetAdamInformationEx(AdamInfoType i_infoType, int i_iTimeout, AdamInformation i_adamObject)
        {
            string[] temp;
            bool bRetVal = false;
            if (AdamSocket.GetLocalNetwork(out temp))
            {
                foreach (string t in temp)
                {
                    if (AdamSocket.SetAdamInformation(i_infoType, i_iTimeout, i_adamObject, t))
                    {
                        bRetVal = true;
                        break;
                    }
                }
            }
            return bRetVal;
        }

        /// <summary>
        /// Same first-success loop over local network addresses as SetAdamInformationEx, sending a
        /// module control command instead.
        /// </summary>
        public static bool SendModuleControlCmdEx(ModuleControlCmdType i_cmdType, int i_iTimeout, AdamInformation i_adamObject)
        {
            string[] temp;
            bool bRetVal = false;
            if (AdamSocket.GetLocalNetwork(out temp))
            {
                foreach (string t in temp)
                {
                    if (AdamSocket.SendModuleControlCmd(i_cmdType, i_iTimeout, i_adamObject, t))
                    {
                        bRetVal = true;
                        break;
                    }
                }
            }
            return bRetVal;
        }


        /// <summary>
        /// Writes o_lNum only on success, after checking that the value does not exceed 0xFFFFFFFF.
        /// Null or empty text returns false, and non-numeric text throws from Convert.ToInt64.
        /// </summary>
        public static bool ConvertTextToUInt32(string i_szNum, ref long o_lNum)
        {
            if (i_szNum != null && i_szNum.Length > 0)
            {
                long lNum = Convert.ToInt64(i_szNum);
                if (lNum <= 0xffffffff)
                {
                    o_lNum = lNum;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Maps a model name to its Adam6000Type code. Plain models use their number. Variants get
        /// separate codes, e.g. "6018P" or "6018+" give 16018, "6024-D" 16024, "6050W" 26050,
        /// "6360D" 16360 and "25Z1" 2501. "6066CD" shares 6066's code and "6265AMAT" uses 6265; any
        /// other name gives 0.
        /// </summary>
        public static Adam6000Type GetAdam6000Type(string i_szName)
        {
            Adam6000Type type;

            if (i_szName == "6015")
            {
                type = (Adam6000Type)6015;
            }
            else if (i_szName == "6017")
            {
                type = (Adam6000Type)6017;
            }
            else if (i_szName == "6018")
            {
                type = (Adam6000Type)6018;
            }
            else if (i_szName == "6018P" || i_szName == "6018+")
            {
                type = (Adam6000Type)16018;
            }
            else if (i_szName == "6022")
            {
                type = (Adam6000Type)6022;
            }
            else if (i_szName == "6024")
            {
                type = (Adam6000Type)6024;
            }
            else if (i_szName == "6024-D")
            {
                type = (Adam6000Type)16024;
            }
            else if (i_szName == "6050")
            {
                type = (Adam6000Type)6050;
            }
            else if (i_szName == "6051")
            {
                type = (Adam6000Type)6051;
            }
            else if (i_szName == "6052")
            {
                type = (Adam6000Type)6052;
            }
            else if (i_szName == "6055")
            {
                type = (Adam6000Type)6055;
            }
            else if (i_szName == "6060")
            {
                type = (Adam6000Type)6060;
            }
            else if (i_szName == "6066")
            {
                type = (Adam6000Type)6066;
            }
            else if (i_szName == "6066CD")
            {
                type = (Adam6000Type)6066;
            }
            else if (i_szName == "6050W")
            {
                type = (Adam6000Type)26050;
            }
            else if (i_szName == "6051W")
            {
                type = (Adam6000Type)26051;
            }
            else if (i_szName == "6060W")
            {
                type = (Adam6000Type)26060;
            }
            else if (i_szName == "6217")
            {
                type = (Adam6000Type)6217;
            }
            else if (i_szName == "6218")
            {
                type = (Adam6000Type)6218;
            }
            else if (i_szName == "6222")
            {
                type = (Adam6000Type)6222;
            }
            else if (i_szName == "6224")
            {
                type = (Adam6000Type)6224;
            }
            else if (i_szName == "6250")
            {
                type = (Adam6000Type)6250;
            }
            else if (i_szName == "6251")
            {
                type = (Adam6000Type)6251;
            }
            else if (i_szName == "6256")
            {
                type = (Adam6000Type)6256;
            }
            else if (i_szName == "6260")
            {
                type = (Adam6000Type)6260;
            }
            else if (i_szName == "6265AMAT" || i_szName == "6265-AMAT")
            {
                type = (Adam6000Type)6265;
            }
            else if (i_szName == "6266")
            {
                type = (Adam6000Type)6266;
            }
            else if (i_szName == "6268")
            {
                type = (Adam6000Type)16268;
            }
            else if (i_szName == "6315")
            {
                type = (Adam6000Type)6315;
            }
            else if (i_szName == "6317")
            {
                type = (Adam6000Type)6317;
            }
            else if (i_szName == "6350")
            {
                type = (Adam6000Type)6350;
            }
            else if (i_szName == "6360D")
            {
                type = (Adam6000Type)16360;
            }
            else if (i_szName == "6366")
            {
                type = (Adam6000Type)6366;
            }
            else if (i_szName == "25Z1")
            {
                type = (Adam6000Type)2501;
            }
            else
            {
                type = 0;
            }

            return type;
        }

        /// <summary>
        /// Reverse lookup for display labels. Codes without a case here fall to "Non"; these
        /// include 6265, 6315, 16266, 16268 and 16360, which GetAdam6000Type can still produce.
        /// </summary>
        public static string GetAdam6000ModuleString(Adam6000Type adam6000Type)
        {
            string szRetVal;
            switch (adam6000Type)
            {
                case (Adam6000Type)6015:
                    szRetVal = "ADAM-6015";
                    break;

                case (Adam6000Type)6017:
                    szRetVal = "ADAM-6017";
                    break;

                case (Adam6000Type)6018:
                    szRetVal = "ADAM-6018";
                    break;

                case (Adam6000Type)16018:
                    szRetVal = "ADAM-6018+";
                    break;

                case (Adam6000Type)6022:
                    szRetVal = "ADAM-6022";
                    break;

                case (Adam6000Type)6024:
                    szRetVal = "ADAM-6024";
                    break;

                case (Adam6000Type)16024:
                    szRetVal = "ADAM-6024-D";
                    break;

                case (Adam6000Type)6050:
                    szRetVal = "ADAM-6050";
                    break;

                case (Adam6000Type)6051:
                    szRetVal = "ADAM-6051";
                    break;

                case (Adam6000Type)6052:
                    szRetVal = "ADAM-6052";
                    break;

                case (Adam6000Type)6055:
                    szRetVal = "ADAM-6055";
                    break;

                case (Adam6000Type)6060:
                    szRetVal = "ADAM-6060";
                    break;

                case (Adam6000Type)6066:
                    szRetVal = "ADAM-6066";
                    break;

                case (Adam6000Type)26050:
                    szRetVal = "ADAM-6050W";
                    break;

                case (Adam6000Type)26051:
                    szRetVal = "ADAM-6051W";
                    break;

                case (Adam6000Type)26060:
                    szRetVal = "ADAM-6060W";
                    break;

                case (Adam6000Type)6217:
                    szRetVal = "ADAM-6217";
                    break;

                case (Adam6000Type)6218:
                    szRetVal = "ADAM-6218";
                    break;

                case (Adam6000Type)6222:
                    szRetVal = "ADAM-6222";
                    break;

                case (Adam6000Type)6224:
                    szRetVal = "ADAM-6224";
                    break;

                case (Adam6000Type)6250:
                    szRetVal = "ADAM-6250";
                    break;

                case (Adam6000Type)6251:
                    szRetVal = "ADAM-6251";
                    break;

                case (Adam6000Type)6256:
                    szRetVal = "ADAM-6256";
                    break;

                case (Adam6000Type)6260:
                    szRetVal = "ADAM-6260";
                    break;

                case (Adam6000Type)6266:
                    szRetVal = "ADAM-6266";
                    break;

                case (Adam6000Type)2501:
                    szRetVal = "ADAM-25Z1";
                    break;
                default:
                    szRetVal = "Non";
                    break;
            }
            return szRetVal;

        }

        /// <summary>
        /// Descriptions per code, with "Others" for anything unlisted; 16266 returns the same text
        /// as 6266.
        /// </summary>
        public static string GetAdam6000Description(Adam6000Type a6Type)
        {
            string description = "";
            if (a6Type == (Adam6000Type)6015)
            {
                description = "ADAM-6015 7-ch RTD module";
            }
            else if (a6Type == (Adam6000Type)6017)
            {
                description = "ADAM-6017 8-ch analog input w/DO module";
            }
            else if (a6Type == (Adam6000Type)6018)
            {
                description = "ADAM-6018 8-ch thermocouple input w/DO module";
            }

            else if (a6Type == (Adam6000Type)16018)
            {
                description = "ADAM-6018+ 8-ch thermocouple input";
            }
            else if (a6Type == (Adam6000Type)6022)
            {
                description = "ADAM-6022 2 Loops PID Control";
            }
            else if (a6Type == (Adam6000Type)6024)
            {
                description = "ADAM-6024 6-AI, 2-AO w/DIO module";
            }
            else if (a6Type == (Adam6000Type)16024)
            {
                description = "ADAM-6024-D 6-AI, 2-AO w/DIO module";
            }
            else if (a6Type == (Adam6000Type)6050)
            {
                description = "ADAM-6050 18-ch isolated digital I/O module";
            }
            else if (a6Type == (Adam6000Type)6051)
            {
                description = "ADAM-6051 16-ch isolated digital I/O w/counter module";
            }
            else if (a6Type == (Adam6000Type)6052)
            {
                description = "ADAM-6052 16-ch source type DIO module";
            }
            else if (a6Type == (Adam6000Type)6055)
            {
                description = "ADAM-6055 18-ch DI module";
            }
            else if (a6Type == (Adam6000Type)6060)
            {
                description = "ADAM-6060 6 DI / 6 relay module";
            }
            else if (a6Type == (Adam6000Type)6066)
            {
                description = "ADAM-6066 6 DI / 6 power relay module";
            }
            else if (a6Type == (Adam6000Type)26050)
            {
                description = "ADAM-6050W 18-ch isolated digital I/O module";
            }
            else if (a6Type == (Adam6000Type)26051)
            {
                description = "ADAM-6051W 16-ch isolated digital I/O w/counter module";
            }
            else if (a6Type == (Adam6000Type)26060)
            {
                description = "ADAM-6060W 6 DI / 6 relay module";
            }
            else if (a6Type == (Adam6000Type)6217)
            {
                description = "ADAM-6217 8-ch analog input module";
            }
            else if (a6Type == (Adam6000Type)6218)
            {
                description = "ADAM-6218 6-ch thermocouple input module";
            }
            else if (a6Type == (Adam6000Type)6222)
            {
                description = "ADAM-6222 to be defined";
            }
            else if (a6Type == (Adam6000Type)6224)
            {
                description = "ADAM-6224 4-ch AO / 4-ch DI module";
            }
            else if (a6Type == (Adam6000Type)6250)
            {
                description = "ADAM-6250 15-ch isolated digital I/O module";
            }
            else if (a6Type == (Adam6000Type)6251)
            {
                description = "ADAM-6251 16-ch isolated digital input module";
            }
            else if (a6Type == (Adam6000Type)6256)
            {
                description = "ADAM-6256 16-ch isolated digital output module";
            }
            else if (a6Type == (Adam6000Type)6260)
            {
                description = "ADAM-6260 6-ch relay output module";
            }
            else if (a6Type == (Adam6000Type)6266)
            {
                description = "ADAM-6266 4 isolated DI / 4 relay output module";
            }
            else if (a6Type == (Adam6000Type)16266)
            {
                description = "ADAM-6266 4 isolated DI / 4 relay output module";
            }
            else if (a6Type == (Adam6000Type)16268)
            {
                description = "AMAT-6266 18 isolated DI / 18 relay output module";
            }
            else if (a6Type == (Adam6000Type)6265)
            {
                description = "AMAT-6265 6 isolated DI / 6 relay output module";
            }
            else if (a6Type == (Adam6000Type)2501)
            {
                description = "ADAM-25Z1 9-ch isolated digital input module";
            }
            else
            {
                description = "Others";
            }

            return description;

        }


        /// <summary>
        /// Reads the two device ID bytes as hex digit pairs, e.g. 0x60 0x15 gives 6015 and 0x62
        /// 0x17 gives 6217. For some 0x62 models the hardware-type bytes pick a variant: 0x62 0x51
        /// with 0xCC 0x45 gives 16251, with 0xCC 0xC5 gives 26251, and otherwise 6251. 0x25 0xF1
        /// gives 2501 and 0x05 0x18 gives 518; unmatched IDs give 0.
        /// </summary>
        public static Adam6000Type GetAdam6000Type(byte i_byDevID_0, byte i_byDevID_1, byte i_byHwType_0, byte i_byHwType_1)
        {
            Adam6000Type type = 0;

            if (i_byDevID_0 == 0x60)
            {
                if (i_byDevID_1 == 0x15)
                {
                    type = (Adam6000Type)6015;
                }
                else if (i_byDevID_1 == 0x17)
                {
                    type = (Adam6000Type)6017;
                }
                else if (i_byDevID_1 == 0x18)
                {
                    type = (Adam6000Type)6018;
                }
                else if (i_byDevID_1 == 0x22)
                {
                    type = (Adam6000Type)6022;
                }
                else if (i_byDevID_1 == 0x24)
                {
                    type = (Adam6000Type)6024;
                }
                else if (i_byDevID_1 == 0x50)
                {
                    type = (Adam6000Type)6050;
                }
                else if (i_byDevID_1 == 0x51)
                {
                    type = (Adam6000Type)6051;
                }
                else if (i_byDevID_1 == 0x52)
                {
                    type = (Adam6000Type)6052;
                }
                else if (i_byDevID_1 == 0x55)
                {
                    type = (Adam6000Type)6055;
                }
                else if (i_byDevID_1 == 0x60)
                {
                    type = (Adam6000Type)6060;
                }
                else if (i_byDevID_1 == 0x66)
                {
                    type = (Adam6000Type)6066;
                }
            }
            else if (i_byDevID_0 == 0x62)
            {
                if (i_byDevID_1 == 0x17)
                {
                    type = (Adam6000Type)6217;
                }
                else if (i_byDevID_1 == 0x18)
                {
                    type = (Adam6000Type)6218;
                }
                else if (i_byDevID_1 == 0x22)
                {
                    type = (Adam6000Type)6222;
                }
                else if (i_byDevID_1 == 0x24)
                {
                    type = (Adam6000Type)6224;
                }
                else if (i_byDevID_1 == 0x50)
                {
                    if (i_byHwType_0 == 0xCC && i_byHwType_1 == 0xc5)
                    {
                        type = (Adam6000Type)16250;
                    }
                    else
                    {
                        type = (Adam6000Type)6250;
                    }
                }
                else if (i_byDevID_1 == 0x51)
                {
                    if (i_byHwType_0 == 0xCC && i_byHwType_1 == 0x45)
                    {
                        type = (Adam6000Type)16251;
                    }
                    else if (i_byHwType_0 == 0xCC && i_byHwType_1 == 0xc5)
                    {
                        type = (Adam6000Type)26251;
                    }
                    else
                    {
                        type = (Adam6000Type)6251;
                    }
                }
                else if (i_byDevID_1 == 0x56)
                {
                    type = (Adam6000Type)6256;
                }
                else if (i_byDevID_1 == 0x60)
                {
                    type = (Adam6000Type)6260;
                }
                else if (i_byDevID_1 == 0x65)
                {
                    type = (Adam6000Type)6265;
                }
                else if (i_byDevID_1 == 0x66)
                {
                    if (i_byHwType_0 == 0xC4 && i_byHwType_1 == 0x45)
                    {
                        type = (Adam6000Type)16266;
                    }
                    else
                    {
                        type = (Adam6000Type)6266;
                    }
                }
                else if (i_byDevID_1 == 0x68)
                {
                    type = (Adam6000Type)16268;
                }
            }
            else if (i_byDevID_0 == 0x25)
            {
                if (i_byDevID_1 == 0xf1)
                { type = (Adam6000Type)2501; }
            }
            else if (i_byDevID_0 == 0x05 && i_byDevID_1 == 0x18)
            {
                type = (Adam6000Type)518;
            }


            return type;
        }

        /// <summary>
        /// Rewrites only "6018P" to "6018+" and "6360" to "6360D"; every other name comes back
        /// unchanged.
        /// </summary>
        public static string GetModuleDisplayName(string szModule)
        {
            string szDisplay = szModule;

            if (szModule == "6018P")
            {
                szDisplay = szModule.Substring(0, szModule.Length - 1) + "+";
            }
            else if (szModule == "6360")
            {
                szDisplay = szModule + "D";
            }
            return szDisplay;
        }

        //Resize all windows to the needed display size
        public static void ResizeFont(Control.ControlCollection coll, float scaleFactor)
        {
            // Each top-level control is scaled by scaleFactor. A control with children passes its
            // new absolute size, not the factor, to ResizeChilFont, so every descendant gets
            // exactly that size. E.g. a 9 pt panel with factor 1.2 becomes 10.8 pt, and so does
            // everything nested in it. Controls named "panelHeader" are skipped together with
            // their children.
            float size = 0f;

            foreach (Control c in coll)
            {
                //Allow header panel control keep original font source
                if (c.Name == "panelHeader")
                {
                    continue;
                }
                if (c.HasChildren)
                {
                    size = c.Font.Size * scaleFactor;
                    c.Font = new Font(c.Font.FontFamily.Name, size);
                    ResizeChilFont(c.Controls, size);
                }
                else
                {
                    c.Font = new Font(c.Font.FontFamily.Name, c.Font.Size * scaleFactor);
                }
            }
        }

        /// <summary>
        /// Depth-first: a control's children are resized before the control itself, and a
        /// DataGridView gets the size through ResizeDataGridViewFont instead of the plain font
        /// assignment.
        /// </summary>
        private static void ResizeChilFont(Control.ControlCollection coll, float chilSize)
        {
            foreach (Control c in coll)
            {
                if (c.HasChildren) { ResizeChilFont(c.Controls, chilSize); }
                //Enlarge Datagridview font size
                DataGridView dgv = c as DataGridView;
                if (dgv != null)
                {
                    ResizeDataGridViewFont(dgv, chilSize);
                    continue;
                }


                c.Font = new Font(c.Font.FontFamily.Name, chilSize);
            }
        }
        /// <summary>
        /// Sets the grid font, the row template style, the column header style and every existing
        /// row's and column's default style to the same size, so rows added later also take it from
        /// RowTemplate.
        /// </summary>
        private static void ResizeDataGridViewFont(DataGridView dgv, float chilSize)
        {
            dgv.Font = new Font(dgv.Font.FontFamily.Name, chilSize);
            dgv.RowTemplate.DefaultCellStyle.Font = new Font(dgv.Font.FontFamily.Name, chilSize);
            dgv.ColumnHeadersDefaultCellStyle.Font = new Font(dgv.Font.FontFamily.Name, chilSize);


            foreach (DataGridViewRow row in dgv.Rows)
            {
                row.DefaultCellStyle.Font = new Font(dgv.Font.FontFamily.Name, chilSize);
            }
            foreach (DataGridViewColumn col in dgv.Columns)
            {
                col.DefaultCellStyle.Font = new Font(dgv.Font.FontFamily.Name, chilSize);
            }
        }

        /// <summary>
        /// Called when lazily-constructed UI content (UserControl tab pages, popup
        /// dialogs) is added to a form AFTER the last AutoFontSize pass already ran.
        /// Inspects the subtree's current font size and applies a single proportional
        /// scale factor to its explicit-font controls + DataGridView cell styles so
        /// the new content matches the rest of the form.
        ///
        /// When the subtree is at the 8.25 pt baseline (scale = 1.0), this is a no-op.
        /// </summary>
        public static void CatchUpAutoFontSizeForLazyContent(System.Windows.Forms.Control lazilyAddedControl)
        {
            // The added control's current font, inherited from where it was attached, is the
            // target; e.g. 11 pt gives scale 11 / 8.25 ≈ 1.333.
            float parentFontSize = lazilyAddedControl.Font.Size;
            // Sizes within 0.01 of 8.25 count as baseline, which absorbs float rounding in
            // inherited font sizes.
            if (System.Math.Abs(parentFontSize - BaselineFormFontSize) > 0.01f)
            {
                float scaleFactor = parentFontSize / BaselineFormFontSize;
                ScaleExplicitFontsOnlyRecursive(lazilyAddedControl, scaleFactor);
            }
        }

        /// <summary>
        /// Reflection handles to Control's internal PropFont key and property store, resolved once.
        /// If the framework lacks these members they are null, and HasExplicitFont then returns
        /// false through its catch.
        /// </summary>
        private static readonly System.Reflection.FieldInfo s_fiPropFont =
            typeof(System.Windows.Forms.Control).GetField("PropFont", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);

        private static readonly System.Reflection.PropertyInfo s_piControlProperties =
            typeof(System.Windows.Forms.Control).GetProperty("Properties", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

        /// <summary>
        /// Heuristic test for "this control has its own SetFont() value, distinct from
        /// something inherited from an ancestor". Uses the internal PropFont key
        /// to query the control's property store directly.
        /// </summary>
        private static bool HasExplicitFont(System.Windows.Forms.Control c)
        {
            // Reads this control's own font entry from its property store; a non-null object means
            // the font was set on this control, not inherited. Any reflection failure counts as
            // not explicit, so such controls are left unscaled.
            try
            {
                var props = s_piControlProperties.GetValue(c, null);
                var keyMember = s_fiPropFont.GetValue(null);
                var valueGetter = props.GetType().GetMethod("GetObject", new[] { typeof(int) });
                return valueGetter.Invoke(props, new object[] { keyMember }) != null;
            }
            catch { return false; }
        }

        /// <summary>
        /// A DataGridView without its own font inherits the already scaled parent font, so its font
        /// is divided by scale, e.g. 11 / 1.333 = 8.25, while cell styles that carry a font are
        /// multiplied by scale. Other controls are scaled only if they have an explicit font, since
        /// inherited fonts already follow the parent. The recursion also descends into grid
        /// children.
        /// </summary>
        private static void ScaleExplicitFontsOnlyRecursive(System.Windows.Forms.Control ctl, float scale)
        {
            if (ctl is System.Windows.Forms.DataGridView dgv)
            {
                if (!HasExplicitFont(dgv))
                {
                    float inv = 1f / scale;
                    dgv.Font = new System.Drawing.Font(
                        dgv.Font.FontFamily.Name, dgv.Font.Size * inv, dgv.Font.Style);
                }
                ScaleExplicitCellStyleFont(dgv.DefaultCellStyle, scale);
                ScaleExplicitCellStyleFont(dgv.ColumnHeadersDefaultCellStyle, scale);
                ScaleExplicitCellStyleFont(dgv.RowHeadersDefaultCellStyle, scale);
                ScaleExplicitCellStyleFont(dgv.RowTemplate.DefaultCellStyle, scale);
                foreach (System.Windows.Forms.DataGridViewColumn col in dgv.Columns)
                    ScaleExplicitCellStyleFont(col.DefaultCellStyle, scale);
                foreach (System.Windows.Forms.DataGridViewRow row in dgv.Rows)
                    ScaleExplicitCellStyleFont(row.DefaultCellStyle, scale);
            }
            else if (HasExplicitFont(ctl))
            {
                // AutoSize controls keep their original size after the font change.
                bool wasAutoSize = ctl.AutoSize;
                System.Drawing.Size savedSize = ctl.Size;
                ctl.Font = new System.Drawing.Font(
                    ctl.Font.FontFamily.Name, ctl.Font.Size * scale, ctl.Font.Style);
                if (wasAutoSize) ctl.Size = savedSize;
            }
            foreach (System.Windows.Forms.Control child in ctl.Controls)
                ScaleExplicitFontsOnlyRecursive(child, scale);
        }

        /// <summary>
        /// Call site for any standalone Form (ShowDialog modal, Show non-modal,
        /// helpers, etc.) that lives outside the main form subtree and therefore
        /// escapes the main form's recursive font pass.
        ///
        /// When the reference control's font differs from the 8.25 pt baseline,
        /// the dialog's controls get a unified font size, DataGridView rows with
        /// checkbox columns get their heights adjusted, and every control is put
        /// back at its captured bounds.
        /// </summary>
        public static void ApplyAutoFontSizeToStandaloneDialog(
            System.Windows.Forms.Form dialog,
            System.Windows.Forms.Control knownCorrectReference)
        {
            // E.g. an 11 pt reference gives scale 1.333, and the core pass sets an 8.25 pt
            // dialog's controls to 11 pt; a reference within 0.01 of 8.25 changes nothing.
            float targetFontSize = knownCorrectReference.Font.Size;
            if (System.Math.Abs(targetFontSize - BaselineFormFontSize) > 0.01f)
            {
                float scale = targetFontSize / BaselineFormFontSize;
                ApplyAutoFontSizeToStandaloneDialogCore(dialog, scale);
            }
        }

        /// <summary>
        /// Overload for dialogs where the scale is derived from the primary monitor's
        /// DPI rather than from a specific reference control.
        ///
        /// Only applies in DPI-scaling mode; in Fixed Font Size mode the scale is 1.0
        /// and nothing changes.
        /// </summary>
        public static void ApplyAutoFontSizeToStandaloneDialog(System.Windows.Forms.Form dialog)
        {
            // The scale here is 96 divided by the DPI, never above 1. A 144 DPI monitor gives
            // about 0.667 and shrinks fonts; 96 DPI, unlisted DPIs or Fixed mode give 1 and skip
            // the pass.
            float scale = GetAutoFontSizeScaleForPrimaryMonitor();
            if (System.Math.Abs(scale - 1.0f) > 0.01f)
            {
                ApplyAutoFontSizeToStandaloneDialogCore(dialog, scale);
            }
        }

        /// <summary>
        /// Computes the DPI scale factor for the primary monitor when the
        /// font-size mode is DpiScaling; returns 1.0 otherwise or for
        /// unrecognised DPI values.
        /// </summary>
        private static float GetAutoFontSizeScaleForPrimaryMonitor()
        {
            if (!IsAutoFontSizeModeActive()) { return 1.0f; }

            // Graphics.FromHwnd with a zero handle yields a screen graphics object whose DpiX is
            // read; only the five listed DPI steps produce a factor other than 1.
            using (var g = System.Drawing.Graphics.FromHwnd(System.IntPtr.Zero))
            {
                float dpiX = g.DpiX;
                if (dpiX == 96.0f) { return 1.0f; }
                if (dpiX == 120.0f) { return 96.0f / 120.0f; }
                if (dpiX == 144.0f) { return 96.0f / 144.0f; }
                if (dpiX == 168.0f) { return 96.0f / 168.0f; }
                if (dpiX == 192.0f) { return 96.0f / 192.0f; }
                return 1.0f;
            }
        }

        /// <summary>
        /// Reads the persisted font-size mode from the DisplayMode registry value
        /// (1 = Fixed, 2 = DpiScaling). Returns true only for DpiScaling
        /// (registry value 2). Defaults to true when the key/value is missing or
        /// unreadable.
        /// </summary>
        private static bool IsAutoFontSizeModeActive()
        {
            try
            {
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser
                    .OpenSubKey("SOFTWARE\\Advantech\\Adam.NET Utility"))
                {
                    // A missing key makes key null, so ?. yields null and the mode defaults to
                    // active; text that is not an integer and any registry exception also default
                    // to active.
                    object value = key?.GetValue("DisplayMode");
                    if (value == null) { return true; }
                    int mode;
                    if (!int.TryParse(value.ToString(), out mode)) { return true; }
                    return mode == 2;
                }
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// Order matters: bounds are captured before fonts change, because assigning fonts can
        /// resize AutoSize controls and shift layouts. Restoring afterwards puts every control,
        /// including the dialog itself, back at its captured bounds.
        /// </summary>
        private static void ApplyAutoFontSizeToStandaloneDialogCore(System.Windows.Forms.Form dialog, float scale)
        {
            //   1. Snapshot every descendant's original bounds.
            //   2. Assign the unified font size to every non-DGV descendant;
            //      DataGridViews only get their row heights adjusted.
            //   3. Write bounds back to the snapshot.
            float targetFontSize = dialog.Font.Size * scale;

            // Keyed by control reference; the tree is walked once, so each control has one entry.
            var savedBounds = new Dictionary<System.Windows.Forms.Control, System.Drawing.Rectangle>();
            CaptureBoundsRecursive(dialog, savedBounds);

            AssignFixedFontSizeExceptDataGridViewRecursive(dialog, targetFontSize, scale);

            // Restore each original bounds, but scale the Size of
            // CheckBox / RadioButton whose displayed Text is empty.
            RestoreBoundsRecursive(dialog, savedBounds, scale);
        }

        /// <summary>
        /// 用設計器原始尺寸覆寫 BOUNDS.
        ///
        /// Default behaviour: full Bounds restore.
        /// For CheckBox / RadioButton whose displayed text is empty, the Size is
        /// scaled by 1/scale around the original center. For CheckBox / RadioButton
        /// with visible text only Location is restored.
        /// </summary>
        private static void RestoreBoundsRecursive(
            System.Windows.Forms.Control ctl,
            System.Collections.Generic.Dictionary<System.Windows.Forms.Control, System.Drawing.Rectangle> bounds,
            float scale)
        {
            // Controls with no captured entry keep whatever bounds the font pass gave them.
            // Empty-caption example: a 20×20 box at (10,10) with scale 0.667 (inverse 1.5) becomes
            // 30×30 at (5,5); the half-differences use integer division.
            if (bounds.TryGetValue(ctl, out var rect))
            {
                bool isEmptyCaptionGlyph =
                    (ctl is System.Windows.Forms.CheckBox || ctl is System.Windows.Forms.RadioButton)
                    && string.IsNullOrEmpty(ctl.Text);
                bool isVisibleCaptionGlyph =
                    (ctl is System.Windows.Forms.CheckBox || ctl is System.Windows.Forms.RadioButton)
                    && !string.IsNullOrEmpty(ctl.Text);

                if (isEmptyCaptionGlyph)
                {
                    // Scale only Size, keeping the original center.
                    float inverseScale = 1f / scale;
                    int newWidth  = (int)System.Math.Round(rect.Width  * inverseScale);
                    int newHeight = (int)System.Math.Round(rect.Height * inverseScale);
                    int dw = (newWidth  - rect.Width )  / 2;
                    int dh = (newHeight - rect.Height) / 2;
                    ctl.Bounds = new System.Drawing.Rectangle(
                        rect.X - dw, rect.Y - dh, newWidth, newHeight);
                }
                else if (isVisibleCaptionGlyph)
                {
                    // Text-bearing RadioButton / CheckBox: keep Location fixed,
                    // Size follows the font.
                    ctl.Location = rect.Location;
                }
                else
                {
                    ctl.Bounds = rect;
                }
            }
            foreach (System.Windows.Forms.Control child in ctl.Controls)
                RestoreBoundsRecursive(child, bounds, scale);
        }

        /// <summary>
        /// Records Bounds for the root and each descendant in pre-order.
        /// </summary>
        private static void CaptureBoundsRecursive(
            System.Windows.Forms.Control ctl,
            System.Collections.Generic.Dictionary<System.Windows.Forms.Control, System.Drawing.Rectangle> bounds)
        {
            bounds[ctl] = ctl.Bounds;
            foreach (System.Windows.Forms.Control child in ctl.Controls)
                CaptureBoundsRecursive(child, bounds);
        }

        /// <summary>
        /// For the standalone-dialog size pass: assign every control's Font to
        /// the unified targetFontSize EXCEPT DataGridView, whose fonts are left
        /// alone and whose row heights are adjusted when it has checkbox columns.
        /// </summary>
        private static void AssignFixedFontSizeExceptDataGridViewRecursive(
            System.Windows.Forms.Control ctl,
            float targetFontSize,
            float scale)
        {
            // Grids keep their fonts in this pass and only their row heights may change; their
            // child controls still receive the target font through the recursion below.
            if (ctl is System.Windows.Forms.DataGridView dgv)
            {
                GrowRowHeightForCheckBoxColumns(dgv, scale);
            }
            else
            {
                ctl.Font = new System.Drawing.Font(
                    ctl.Font.FontFamily.Name, targetFontSize, ctl.Font.Style);
            }
            foreach (System.Windows.Forms.Control child in ctl.Controls)
                AssignFixedFontSizeExceptDataGridViewRecursive(child, targetFontSize, scale);
        }

        /// <summary>
        /// If the DataGridView has any CheckBox column, the row template height
        /// and every existing row height are multiplied by 1/scale.
        /// Reference:
        /// - https://social.msdn.microsoft.com/Forums/en-US/c30d2a86-2bad-49ec-ad47-71db7c2f7307/dgv-checkbox-column-checkbox-height-and-dgv-row-height
        /// - https://stackoverflow.com/questions/15348321
        /// </summary>
        private static void GrowRowHeightForCheckBoxColumns(System.Windows.Forms.DataGridView dgv, float scale)
        {
            // Row heights are touched only when at least one column is a
            // DataGridViewCheckBoxColumn.
            bool hasCheckBoxColumn = false;
            foreach (System.Windows.Forms.DataGridViewColumn col in dgv.Columns)
            {
                if (col is System.Windows.Forms.DataGridViewCheckBoxColumn)
                {
                    hasCheckBoxColumn = true;
                    break;
                }
            }
            if (!hasCheckBoxColumn) { return; }

            // Dividing by scale makes heights grow when scale is below 1 and shrink when it is
            // above 1; e.g. a 22 px row with scale 0.5 becomes 44 px.
            float inverseScale = 1f / scale;

            // RowTemplate.Height drives the initial value for every NEW row added.
            dgv.RowTemplate.Height = (int)System.Math.Round(dgv.RowTemplate.Height * inverseScale);

            // Existing rows' Height is decoupled from RowTemplate after AddRange,
            // so re-scale every pre-existing row explicitly.
            foreach (System.Windows.Forms.DataGridViewRow row in dgv.Rows)
            {
                row.Height = (int)System.Math.Round(row.Height * inverseScale);
            }
        }

        /// <summary>
        /// Scale ONLY the font of cell styles that already carry an explicit
        /// Font. Cell styles that are still null are left null so they continue
        /// to inherit from their DataGridView parent at render time.
        /// </summary>
        private static void ScaleExplicitCellStyleFont(System.Windows.Forms.DataGridViewCellStyle style, float scale)
        {
            if (style.Font != null)
            {
                style.Font = new System.Drawing.Font(
                    style.Font.FontFamily.Name, style.Font.Size * scale, style.Font.Style);
            }
        }

        /// <summary>
        /// Sets the title on the one shared ToolTip, so the title most recently set is shown for
        /// every control registered through this method.
        /// </summary>
        public static void SetToolTip(Control ctl, string title, string content)
        {
            toolTip.ToolTipTitle = title;
            toolTip.SetToolTip(ctl, content);
        }
        /// <summary>
        /// One static ToolTip shared by all callers; 32767 is Int16.MaxValue, used here as the
        /// auto-pop delay in milliseconds.
        /// </summary>
        private static ToolTip toolTip = new ToolTip()
        {
            ToolTipIcon = ToolTipIcon.Info,
            ForeColor = Color.Blue,
            BackColor = Color.Gray,
            ShowAlways = true,
            AutoPopDelay = 32767,
        };

        public static string EngineeringModeKey = "AdvantechAdam";

        /// <summary>
        /// Resolves the local IPv4 subnet mask for a given local IPv4 address by
        /// enumerating the host's network interfaces. Returns null if targetIp is
        /// not assigned to any IPv4 unicast address on this host.
        /// </summary>
        public static string GetSubnetMaskAsString(string targetIp)
        {
            // Returns the mask of the first IPv4 unicast entry, across all interfaces, whose text
            // equals targetIp. The comparison is plain string equality, so leading zeros or
            // surrounding spaces in targetIp prevent a match.
            foreach (System.Net.NetworkInformation.NetworkInterface networkInterface
                     in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
            {
                foreach (System.Net.NetworkInformation.UnicastIPAddressInformation entry
                         in networkInterface.GetIPProperties().UnicastAddresses)
                {
                    if (entry.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork
                        && entry.Address.ToString() == targetIp)
                    {
                        return entry.IPv4Mask.ToString();
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Returns the DescriptionAttribute text of the enum member, or the member name when it has
        /// none.
        /// </summary>
        public static string GetDescription(System.Enum value)
        {
            return (value.GetType().GetField(value.ToString())
                .GetCustomAttribute(typeof(System.ComponentModel.DescriptionAttribute))
                as DescriptionAttribute)?.Description ?? value.ToString();
        }
        /// <summary>
        /// Builds a bitmap with one pixel per matrix cell: cells whose value is not -1 get the
        /// first color and all others the second. Each cell is a separate SetPixel call, so cost
        /// grows with width × height.
        /// </summary>
        public static System.Drawing.Bitmap ToQrBitmap(com.google.zxing.common.ByteMatrix matrix)
        {
            int w = matrix.Width;
            int h = matrix.Height;
            Bitmap bmap = new Bitmap(w, h, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            for (int x = 0; x < w; x++)
            {
                for (int y = 0; y < h; y++)
                {
                    bmap.SetPixel(x, y, matrix.get_Renamed(x, y) != -1 ? System.Drawing.ColorTranslator.FromHtml("0xFF000000") : System.Drawing.ColorTranslator.FromHtml("0xFFFFFFFF"));
                }
            }
            return bmap;
        }
        /// <summary>
        /// Returns register counts keyed by item name. Per-channel items scale with the matching
        /// channel count, two-register items double it, and the rest are fixed; e.g. with 8 DI
        /// channels "4x_CntFreqVal" is 16 while "4x_DIStatus" stays 1.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, int> InitialModbusLengthDictionary(int diChCount, int doChCount, int aiChCount, int aoChCount)
        {

            return new System.Collections.Generic.Dictionary<string, int>
            {
                { "0x_DIStatus", diChCount },
                { "0x_StartCnt", diChCount },
                { "0x_ClrCnt", diChCount },
                { "0x_ClrOverflow", diChCount },
                { "0x_DILatch", diChCount },
                { "0x_DOStatus", doChCount },
                { "4x_CntFreqVal", diChCount * 2 },
                { "4x_DIevt", diChCount },
                { "4x_DIStatus", 1 },
                { "4x_PulsL", doChCount * 2 },
                { "4x_PulsH", doChCount * 2 },
                { "4x_IncPuls", doChCount * 2 },
                { "4x_AbsPuls", doChCount * 2 },
                { "4x_DOStatus", 1 },
                { "0x_RstHi", aiChCount },
                { "0x_RstHiAvg", 1 },
                { "0x_RstLo", aiChCount },
                { "0x_RstLoAvg", 1 },
                { "0x_Burnout", aiChCount },
                { "0x_HiAS", aiChCount },
                { "0x_HiASAvg", 1 },
                { "0x_LoAS", aiChCount },
                { "0x_LoASAvg", 1 },
                { "4x_AIVal", aiChCount },
                { "4x_AIValAvg", 1 },
                { "4x_HiVal", aiChCount },
                { "4x_HiValAvg", 1 },
                { "4x_LoVal", aiChCount },
                { "4x_LoValAvg", 1 },
                { "4x_AIEgF", aiChCount * 2 },
                { "4x_AIEgFAvg", 2 },
                { "4x_HiEgF", aiChCount * 2 },
                { "4x_HiEgFAvg", 2 },
                { "4x_LoEgF", aiChCount * 2 },
                { "4x_LoEgFAvg", 2 },
                { "4x_AIStatus", aiChCount * 2 },
                { "4x_AIRng", aiChCount },
                { "4x_AIRngAvg", 1 },
                { "4x_AIEn", 1 },
                { "4x_AOVal", aoChCount },
                { "4x_SR", aoChCount },
                { "4x_AOStatus", aoChCount * 2 },
                { "4x_AORng", aoChCount },
                { "4x_SupVal", aoChCount * 2 },
                { "4x_SftVal", aoChCount * 2 },
                { "0x_GCL_ClrCnt", 8 },
                { "4x_ModName", 2 },
                { "4x_GCL_Flag", 1 },
                { "4x_GCL_Cnt", 16 }
            };
        }

        /// <summary>
        /// Groups the host idle time helpers; ApplyHostIdleTimeWithDecimal is the entry point and
        /// calls conversion, range check, truncation and the split into seconds and milliseconds in
        /// that order.
        /// </summary>
        public class HostIdleTimeHelper
        {
            /// <summary>
            /// Validates whether the input string has a decimal precision that exceeds
            /// the protocol limit of two decimal places (0.01 seconds) for Host Idle Time.
            /// If the input is valid, the original string is kept.
            /// If the input exceeds the limit, a warning is displayed and hostIdleTime
            /// is set to the value truncated to two decimal places.
            /// </summary>
            public static void ValidateDecimalPrecision(ref string hostIdleTime)
            {
                string originalValue = hostIdleTime;  // Preserve the original input value.

                // decimal.TryParse uses the current culture here, unlike the en-US parsing used by
                // the version checks.
                if (decimal.TryParse(originalValue, out decimal decimalValue))
                {
                    // Truncate the input value to two decimal places.
                    decimal truncatedValue = System.Math.Floor(decimalValue * 100) / 100;

                    // E.g. "1.239" truncates to 1.23, which differs from the input, so the warning
                    // is shown and "1.23" is stored; "1.2" equals its truncation and is kept as
                    // typed.
                    if (decimalValue != truncatedValue)
                    {
                        // Inform the user that the value has been truncated.
                        MessageBox.Show($"Host Idle Time only supports up to two decimal places. The value {decimalValue} exceeds this limit " +
                                        $"and will be truncated to {truncatedValue}.",
                                        "Precision Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                        // Set hostIdleTime to the truncated value represented as a string.
                        hostIdleTime = truncatedValue.ToString("F2");
                    }
                    else
                    {
                        // If precision is valid, set hostIdleTime to the original value.
                        hostIdleTime = originalValue;
                    }
                }
                else
                {
                    // If the input is not a valid decimal, set hostIdleTime to the original value.
                    hostIdleTime = originalValue;
                }
            }

            /// <summary>
            /// Inclusive at both ends: 0.2 and 4095.99 pass, while 0.19 or 4096 show an error box
            /// and return false.
            /// </summary>
            private static bool ValidateHostIdleTimeWithDecimal(double idleTime)
            {

                if (idleTime < 0.2 || idleTime > 4095.99)
                {
                    MessageBox.Show($"The host idle time must be between 0.2 and 4095.99 seconds.",
                        "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                    return false;
                }

                return true;
            }

            /// <summary>
            /// bRet is only ever set to false here, never true, so the caller must start it at true
            /// and check it afterwards. Empty text, a non-number or an out-of-range value each show
            /// one message and leave adamNew untouched. E.g. "12.5" sets HostIdleTime 12 and
            /// HostIdleTimeMsPart 500.
            /// </summary>
            public static void ApplyHostIdleTimeWithDecimal(string strHostIdle, ref AdamInformation adamNew, ref bool bRet)
            {
                if (strHostIdle.Length > 0)
                {
                    if (TryConvertHostIdleTimeWithDecimal(strHostIdle, out var idleTime))
                    {
                        if (ValidateHostIdleTimeWithDecimal(idleTime))
                        {
                            // Runs after the range check, so the range test sees the untruncated
                            // value; e.g. 4095.999 is rejected, not truncated to 4095.99.
                            ValidateDecimalPrecision(ref strHostIdle);

                            int integerPart = 0;
                            int decimalPart = 0;

                            ParseDecimalString(strHostIdle, ref integerPart, ref decimalPart);

                            adamNew.HostIdleTime = integerPart;
                            adamNew.HostIdleTimeMsPart = decimalPart;
                        }
                        else
                        {
                            bRet = false;
                        }
                    }
                    else
                    {
                        bRet = false;
                    }
                }
                else
                {
                    MessageBox.Show($"The host idle time must be between 0.2 and 4095.99 seconds.",
                        "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    bRet = false;
                }
            }

            /// <summary>
            /// Splits on '.' and reads the fraction as milliseconds by padding or cutting it to
            /// three digits: "3.5" gives 3 and 500, "3.05" gives 3 and 50, "3" gives 3 and 0. A
            /// non-numeric integer part or fraction becomes 0.
            /// </summary>
            public static void ParseDecimalString(string input, ref int integerPart, ref int decimalPart)
            {
                var parts = input.Split('.');
                integerPart = int.TryParse(parts[0], out int tempInteger) ? tempInteger : 0;
                if (parts.Length > 1)
                {
                    string paddedDecimalPart = parts[1].PadRight(3, '0').Substring(0, 3);
                    decimalPart = int.TryParse(paddedDecimalPart, out int tempDecimal) ? tempDecimal : 0;
                }
                else
                {
                    decimalPart = 0;
                }
            }

            private static bool TryConvertHostIdleTimeWithDecimal(string strHostIdle, out double idleTime)
            {
                try
                {
                    idleTime = Convert.ToDouble(strHostIdle);
                    return true;
                }
                catch (FormatException)
                {
                    MessageBox.Show("Invalid input for Host Idle Time. Please enter a valid number.",
                        "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                catch (Exception)
                {
                    MessageBox.Show("An error occurred while converting Host Idle Time.",
                        "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                idleTime = 0;
                return false;
            }


            /// <summary>
            /// Caps the scan interval at half the idle time in milliseconds and never raises it.
            /// With millisecond support, 3 s plus 500 ms gives (3 + 0.5) × 1000 / 2 = 1750. Without
            /// it, 3 s gives 1500, and the cap applies only when HostIdleTime is positive.
            /// </summary>
            public static void AdjustScanIntervalByHostIdleTime(AdamInformation adamObject, ref int iScanInterval)
            {
                if (adamObject.SupportHostIdleTimeMs)
                {
                    int newScanInterval = (int)((adamObject.HostIdleTime + (adamObject.HostIdleTimeMsPart / 1000.0)) * 1000 / 2);
                    if (iScanInterval > newScanInterval)
                    {
                        iScanInterval = newScanInterval;
                    }
                }
                else
                {
                    int newScanInterval = (adamObject.HostIdleTime * 1000) / 2;
                    if (adamObject.HostIdleTime > 0 && iScanInterval > newScanInterval)
                    {
                        iScanInterval = newScanInterval;
                    }
                }
            }
        }


    }

}
