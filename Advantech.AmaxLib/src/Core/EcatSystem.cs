/*
 * Drives an EtherCAT coupler system over a UDP ASCII command channel. It reads how many
 * sub-devices sit on the bus, identifies each one by product code and revision, and matches them
 * against loaded ESI device descriptions and an optional ENI configuration. The expected order is:
 * load ESI data, call Connect, which sizes the per-device arrays and builds the lead coupler
 * entry, then call RefreshSystem, which builds every sub-device and derives group ids and group
 * ranges. BuildFromVirtualDeviceList fills the same state offline. Most other public methods send
 * one command string, check the reply's first marker and parse fixed character positions after a
 * three-character header.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Advantech.Adam;
using Advantech.AmaxLib.Protocol;
using Advantech.AmaxLib.Env;
using EthercatTool.EtherCAT.ENI;
using System.Linq;
using EthercatTool.EtherCAT.ESI;
using Advantech.AmaxLib.Modules;
using System.Net.Sockets;

namespace Advantech.AmaxLib.Core
{
    /// <summary>
    /// Holds the socket, the per-sub-device arrays, group data and firmware capability flags. All
    /// of these are shared by the query methods below, so a rebuild through InitSystem,
    /// RefreshSystem or BuildFromVirtualDeviceList changes what every later call sees.
    /// </summary>
    public class EcatSystem
    {
        /// <summary>
        /// Index -1 stands for the lead coupler. It is used as its sub-device id, its slot id and
        /// its group's FirstSubDeviceId, and it is the coupler id given to virtual couplers built
        /// without an override group id. GetEcatSubDevice and GetFunctionBitMap both special-case
        /// it.
        /// </summary>
        public const int SlaveIdOfCoupler = -1;

        /// <summary>
        /// These firmware version thresholds are compared by AmaxHelper.CheckFwSupport against the
        /// version string read in RefreshFwVersion. FwVerSupportResetModule and FwVerSupportAlarm
        /// hold the same value.
        /// </summary>
        public const string FwVerGroupIdStartFrom1 = "v1.2.5_70.0.014";
        public const string FwVerSupportFsvWdt = "v1.2.9_70.1.020";
        public const string FwVerSupportResetModule = "v1.3.3_70.1.024";
        public const string FwVerSupportSoftDoPulseOut = "v1.3.3_70.1.025";
        public const string FwVerSupportAlarm = "v1.3.3_70.1.024";
        public const string FwVerSupportDisableOutputPdo = "v1.3.6_70.1.027";
        public const string FwVerSupportSoftDiCounter = "v1.3.6_70.1.028";
        public const string FwVerSupportFlexibleAdvancedMode = "v1.3.6_70.1.030";
        public const string FwVerSupportVendorId = "v1.3.9_70.1.033";

        public const string FwVerSupportAccessControl = "v1.4.1_70.1.034";

        /// <summary>
        /// ComputeFwCapabilityFlags assigns this value to GroupIdOfLeadCoupler when the firmware
        /// passes FwVerGroupIdStartFrom1, and BuildFromVirtualDeviceList assigns 1 directly.
        /// Otherwise the instance property keeps its default of 0.
        /// </summary>
        public const int GroupIdOfLeadCouplerForNewFw = 1;
        public int GroupIdOfLeadCoupler { get; internal set; }
        /// <summary>
        /// Both of these are static, so every EcatSystem instance shares them.
        /// ComputeFwCapabilityFlags changes InvalidGroupId to 0 and the constructor sets
        /// ReservedGroupId, so the most recent instance to run those steps decides the values.
        /// RefreshGroupInfo drops a group entry carrying either id.
        /// </summary>
        public static int InvalidGroupId { get; internal set; } = -2;
        public static int ReservedGroupId { get; internal set; } = 255;

        private AdamType m_adamType;

        public AdamType AdamDeviceType { get { return m_adamType; } internal set { m_adamType = value; } }

        /// <summary>
        /// This one socket is handed by ref to every EcatSubDevice built here, and to the device
        /// scanner, so replacing it in Connect affects how later-built modules communicate.
        /// </summary>
        private AdamSocket m_adamUdp = null;

        /// <summary>
        /// GetSubDeviceCount and GetSubDeviceList report this array rather than the module array.
        /// It therefore stays empty until ReflashSlaveNameList runs and becomes null again after
        /// Disconnect.
        /// </summary>
        private string[] m_slaveNameList = null;

        /// <summary>
        /// These three arrays are indexed by sub-device id and are always allocated together with
        /// the same length, in InitSystem or BuildFromVirtualDeviceList. Entries start null and are
        /// filled lazily by GetEcatSubDevice, GetModule and GetGeneralModule.
        /// </summary>
        private ModuleFactory[] m_slaveObjectList = null;

        private object[] m_slaveGeneralObjectList = null;

        private EcatSubDevice[] m_slaveEcatModuleList = null;

        private bool m_isCommunicable = false;

        /// <summary>
        /// Holds the three values passed to AdamSocket.SetTimeout, in that order. Connect
        /// overwrites them and RenewConnection reapplies them to the reconnected socket.
        /// </summary>
        private int[] m_communicationTimeout;

        /// <summary>
        /// ESI descriptions are searched in insertion order. In BuildEcatSubDevice the first file
        /// holding a matching product code and revision wins, so earlier-loaded files take
        /// precedence.
        /// </summary>
        private List<EthercatTool.EtherCAT.ESI.EtherCATInfo> m_etherCatInfoList = new List<EthercatTool.EtherCAT.ESI.EtherCATInfo>();

        /// <summary>
        /// These flags start false and are raised only by ComputeFwCapabilityFlags, which does so
        /// for the Amax5070 type only, or set by SetVirtualModbusFuncSupport and the two property
        /// setters. ComputeFwCapabilityFlags never lowers them.
        /// </summary>
        private bool m_isSupportFsvWdt = false;
        private bool m_isSupportSoftDiCounter = false;
        private bool m_isSupportHostIdleTime = false;
        private bool m_isSupportResetModule = false;
        private bool m_isSupportSoftDoPulseOut = false;
        private bool m_isSupportDisableOutputPdo = false;

        /// <summary>
        /// The lead coupler is not part of the sub-device arrays. InitSystem builds it from a fixed
        /// DeviceInfo with empty ESI data, and GetLeadCouplerModule caches its CouplerModule
        /// wrapper in m_leadCouplerObject.
        /// </summary>
        private EcatSubDevice m_leadCouplerEcatModule = null;
        private DeviceInfo m_leadCouplerDeviceInfo = new DeviceInfo();
        private object m_leadCouplerObject = null;

        private ModbusTableGenerator m_modbusTableGen;
        private EthernetIpTableGenerator m_ethernetIpTableGen;

        /// <summary>
        /// Set only by RefreshSystem. Once it exists, GetEcatSubDevice builds missing modules
        /// through it instead of through this class's own InitEcatModule path.
        /// </summary>
        private DeviceScanner m_deviceScanner;

        public static string ProductNameOfAmax5070 { get; set; } = "AMAX-5070";
        public static string ProductNameOfAmax5074 { get; set; } = "AMAX-5074";
        private const string productCodeOfAmax5070 = "5070";
        private const string productCodeOfAmax5072 = "5072";
        public const string ProductNameOfAmax5072 = "AMAX-5072";

        /// <summary>
        /// File names containing this prefix are treated as versions of one main ESI file.
        /// FilterRepeatedMainFile keeps only the highest version of them.
        /// </summary>
        private const string mainFileNamePrefix = "AMAX-5000_v";

        /// <summary>
        /// Any adam type other than Amax5070 reports the 5072 product name. InitSystem uses the
        /// result to build the lead coupler's description and product type.
        /// </summary>
        public string GetCouplerDeviceName()
        {
            if (m_adamType == AdamType.Amax5070)
            {
                return EcatSystem.ProductNameOfAmax5070;
            }
            else
            {
                return EcatSystem.ProductNameOfAmax5072;
            }
        }

        /// <summary>
        /// Sends the count query to address 01 and parses the payload as hexadecimal. It returns
        /// false, with slaveCount left at 0, when the transaction fails or the reply is too short
        /// to carry a payload.
        /// </summary>
        private bool GetSubDeviceCount(out int slaveCount)
        {
            bool hasError = false;
            const string command = "$01SN\r";
            string strRecv;
            slaveCount = 0;
            // A true result here is treated as a successful transaction, as the parsing branch
            // below shows, despite the variable's name.
            hasError = m_adamUdp.AdamTransaction(command, out strRecv);
            if (hasError == true)
            {
                if (strRecv.Length > 4)
                {
                    // The trailing character is dropped as well. For example, the reply "!010C\r"
                    // yields the payload "0C", which parses to 12 sub-devices.
                    string message = strRecv.Substring(3, strRecv.Length - 4);  // 3 = '!' + Address(2-byte)

                    slaveCount = int.Parse(message, System.Globalization.NumberStyles.HexNumber);
                    return true;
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

        /// <summary>
        /// Each name is read through GetEcatSubDevice, which builds any entry still null. Calling
        /// this can therefore issue device queries. It must run before RefreshGroupInfo, because
        /// GetSubDeviceCount counts this list.
        /// </summary>
        private bool ReflashSlaveNameList()
        {

            if (m_slaveEcatModuleList != null && m_slaveEcatModuleList.Length > 0)
            {
                int cnt = m_slaveEcatModuleList.Length;
                m_slaveNameList = new string[cnt];
                for (int i = 0; i < cnt; i++)
                {
                    EcatSubDevice ori_module = GetEcatSubDevice(i);
                    m_slaveNameList[i] = ori_module.GetDeviceInfo().ProductType;
                }
            }
            else
            {
                m_slaveNameList = null;
            }
            return true;
        }

        /// <summary>
        /// Queries one sub-device by its two-hex-digit index. It needs a reply containing "!" and
        /// at least 12 characters, so that the payload, after dropping the three-character header
        /// and the last character, has the 8 characters used below.
        /// </summary>
        private bool GetSlaveProductCode(int slaveId, ref string productCode)
        {
            string command = "";
            string strRecv = "";
            string sstrRecv = "";
            command = "$" + slaveId.ToString("X02") + "SM" + "\r";
            bool result = m_adamUdp.AdamTransaction(command, out strRecv);
            if (result == true)
            {
                if ((strRecv.IndexOf("!") != -1) && (strRecv.Length > 11))
                {
                    sstrRecv = strRecv.Substring(3, strRecv.Length - 4);
                    // The two 4-character halves of the payload are swapped. A payload beginning
                    // "ABCD1234" yields "1234ABCD", which is the form GetDeviceEtherCatInfo
                    // compares after adding "#x".
                    productCode = sstrRecv.Substring(4, 4) + sstrRecv.Substring(0, 4);
                    return true;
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

        /// <summary>
        /// Same framing and half-swap as GetSlaveProductCode, but for the revision query.
        /// InitEcatModule substitutes "0" when this returns false.
        /// </summary>
        private bool GetSlaveRevision(int slaveId, ref string revision)
        {
            string command = "";
            string strRecv = "";
            string sstrRecv = "";
            command = "$" + slaveId.ToString("X02") + "SR" + "\r";
            bool result = m_adamUdp.AdamTransaction(command, out strRecv);
            if (result == true)
            {
                if ((strRecv.IndexOf("!") != -1) && (strRecv.Length > 11))
                {
                    sstrRecv = strRecv.Substring(3, strRecv.Length - 4);
                    revision = sstrRecv.Substring(4, 4) + sstrRecv.Substring(0, 4);
                    return true;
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

        /// <summary>
        /// Walks the sub-devices in bus order, assigning each to the group of the nearest coupler
        /// before it. Modules get a running slot index that restarts at 0 after each coupler. A
        /// coupler whose group id was already seen, including the lead coupler's, marks itself and
        /// the modules after it as follow devices.
        /// </summary>
        private void ReflashGroupIdToDeviceInfo(int slaveCount, int groupIdOfCoupler)
        {
            int groudId = groupIdOfCoupler;
            int subDevIdx = 0;
            bool isFollowDevice = false;

            List<int> foundGroupList = new List<int>();
            foundGroupList.Add(groupIdOfCoupler);

            for (int i = 0; i < slaveCount; i++)
            {
                DeviceInfo eachDevInfo = m_slaveEcatModuleList[i].GetDeviceInfo();
                if (eachDevInfo.IsCoupler == true)
                {
                    subDevIdx = 0;
                    groudId = eachDevInfo.GroupId;
                    // Seeding foundGroupList with the lead coupler's id means a downstream coupler
                    // reporting that same id is flagged as a follow device rather than opening a
                    // new group.
                    if (foundGroupList.Contains(groudId))
                    {
                        isFollowDevice = true;
                    }
                    else
                    {
                        isFollowDevice = false;
                        foundGroupList.Add(groudId);
                    }
                    m_slaveEcatModuleList[i].SetSubDeviceGroupInfo(groudId, SlaveIdOfCoupler, isFollowDevice);
                }
                else
                {
                    // Example with lead group 1 and devices [module, module, coupler G2, module]:
                    // the results are (1,0,false), (1,1,false), (2,-1,false) and (2,0,false). If
                    // the coupler had reported G1 instead, its entry and the last module's entry
                    // would carry true.
                    m_slaveEcatModuleList[i].SetSubDeviceGroupInfo(groudId, subDevIdx, isFollowDevice);
                    subDevIdx++;
                }
            }

        }

        /// <summary>
        /// The loaded ENI is read by BuildEcatSubDevice and passed to the device scanner. It only
        /// affects sub-devices built after this call.
        /// </summary>
        public void SetEniFile(string fullPath)
        {
            m_masterEniConfig = EniUtilities.LoadEni(fullPath);
        }

        /// <summary>
        /// Rebuilds the list of contiguous sub-device ranges per group. The first entry is always
        /// the lead coupler's group, starting at -1. Each coupler closes the open range at the
        /// index just before itself and opens a new range at its own index. It relies on
        /// ReflashSlaveNameList having run, because the device count comes from the name list.
        /// </summary>
        private bool RefreshGroupInfo()
        {
            m_groupInfoList.Clear();
            GroupInfo lastGroupInfo;
            GroupInfo newGroupInfo = new GroupInfo();
            newGroupInfo.GroupId = GroupIdOfLeadCoupler;
            newGroupInfo.FirstSubDeviceId = SlaveIdOfCoupler;
            m_groupInfoList.Add(newGroupInfo);

            int subDeviceCount = GetSubDeviceCount();
            for (int i = 0; i < subDeviceCount; i++)
            {
                if (GetEcatSubDevice(i).GetDeviceInfo().IsCoupler)
                {
                    lastGroupInfo = m_groupInfoList[m_groupInfoList.Count - 1];
                    // The previous range is closed only while its LastSubDeviceId still holds -1,
                    // so a range already closed earlier is not moved.
                    if (lastGroupInfo.LastSubDeviceId == -1)
                    {
                        lastGroupInfo.LastSubDeviceId = i - 1;
                    }
                    int groupId = GetEcatSubDevice(i).GetDeviceInfo().GroupId;
                    // A coupler reporting group -1, for example when BuildEcatSubDevice could not
                    // read its Device_ID, still closes the previous range but opens none. The
                    // modules after it then fall into no group entry.
                    if (groupId != -1)
                    {
                        newGroupInfo = new GroupInfo();
                        newGroupInfo.GroupId = groupId;
                        newGroupInfo.FirstSubDeviceId = i;
                        m_groupInfoList.Add(newGroupInfo);
                    }
                }
            }

            // Example with 5 devices and a coupler of group 2 at index 3: the result is G1
            // covering -1..2 and G2 covering 3..4.
            lastGroupInfo = m_groupInfoList[m_groupInfoList.Count - 1];
            if (lastGroupInfo.LastSubDeviceId == -1)
            {
                lastGroupInfo.LastSubDeviceId = GetSubDeviceCount() - 1;
            }

            // Only the first entry whose id equals InvalidGroupId or ReservedGroupId is removed.
            // The break stops the scan at that point.
            for (int i = 0; i < m_groupInfoList.Count; i++)
            {
                GroupInfo eachGroupInfo = m_groupInfoList[i];
                if (eachGroupInfo.GroupId == InvalidGroupId || eachGroupInfo.GroupId == ReservedGroupId)
                {
                    m_groupInfoList.Remove(eachGroupInfo);
                    break;
                }
            }
            return true;
        }

        /// <summary>
        /// ReservedGroupId is static, so constructing an instance of one type changes the value
        /// every other instance sees. The timeout array must keep three slots because Connect
        /// copies exactly that many values into it.
        /// </summary>
        public EcatSystem(AdamType adamType)
        {
            m_adamType = adamType;
            if (m_adamType == AdamType.Amax5070)
            {
                ReservedGroupId = 255;
            }
            else
            {
                ReservedGroupId = 256;
            }
            m_communicationTimeout = new int[3] { 3000, 1000, 1000 };
        }

        /// <summary>
        /// Prefers the address saved by Connect or RenewConnection, falls back to the socket's own
        /// address, and returns an empty string when neither is available.
        /// </summary>
        public string IpAddress
        {
            get
            {
                if (!string.IsNullOrEmpty(m_ipAddress))
                {
                    return m_ipAddress;
                }
                if (m_adamUdp != null)
                {
                    return m_adamUdp.GetIP();
                }
                return "";
            }
        }

        /// <summary>
        /// Returns true whatever happens to the individual files. Callers needing per-file results
        /// should use the single-path overload.
        /// </summary>
        public bool AppendEsiFile(string[] esiFilePathList)
        {
            foreach (string filePath in esiFilePathList)
            {
                AppendEsiFile(filePath);
            }

            return true;
        }

        /// <summary>
        /// A file is added only when EsiUtilities.LoadEsi returns a non-null result. Any exception
        /// from the loader propagates to the caller here, unlike in AppendEsiFolder.
        /// </summary>
        public bool AppendEsiFile(string esiFilePath)
        {
            EthercatTool.EtherCAT.ESI.EtherCATInfo loadedEsi = EsiUtilities.LoadEsi(esiFilePath);
            if (loadedEsi != null)
            {
                m_etherCatInfoList.Add(loadedEsi);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Passes through every file whose path lacks the main-file prefix. Among prefixed files it
        /// keeps only the one whose name parses to the highest Version. A prefixed file whose
        /// version cannot be parsed is dropped entirely.
        /// </summary>
        private void FilterRepeatedMainFile(string[] files, out List<string> filteredList)
        {
            filteredList = new List<string>();
            List<string> latestFileList = new List<string>();
            foreach (var eachfile in files)
            {
                if (eachfile.Contains(mainFileNamePrefix))
                {
                    latestFileList.Add(eachfile);
                }
                else
                {
                    filteredList.Add(eachfile);
                }
            }
            List<string> remove = new List<string>();
            Dictionary<string, Version> collection = new Dictionary<string, Version>();

            foreach (var eachFile in latestFileList)
            {
                Version ver = GetXmlFileVersionNumbers(eachFile);
                if (ver != null)
                {
                    collection.Add(eachFile, ver);
                }
            }
            if (collection.Count > 0)
            {
                // The comparison is by Version, not by text. Names ending in prefix + "1.10" and
                // prefix + "1.2" parse to 1.10 and 1.2, so the 1.10 file is chosen even though it
                // sorts first as a string.
                string fileuse = collection.OrderByDescending(kv => kv.Value).First().Key;
                filteredList.Add(fileuse);
            }
        }

        /// <summary>
        /// Strips the directory, the extension and every occurrence of the prefix, then parses what
        /// remains. Any parse failure returns null, which FilterRepeatedMainFile treats as "skip
        /// this file".
        /// </summary>
        private System.Version GetXmlFileVersionNumbers(string filePath)
        {
            string ver = Path.GetFileNameWithoutExtension(filePath).Replace(mainFileNamePrefix, string.Empty);
            Version version = null;
            try
            {
                version = ParseVersion(ver);
            }
            catch (Exception)
            {
            }

            return version;
        }

        /// <summary>
        /// Always produces 12 uppercase hex characters from a 6-byte buffer that is zero-padded.
        /// Mode 0 copies at most 4 bytes; any other mode copies at most 6. A null input leaves all
        /// six bytes at zero.
        /// </summary>
        private string GetAccessControlValueString(int mode, byte[] ipMacValue)
        {
            byte[] valueBytes = new byte[6];
            if (ipMacValue != null)
            {
                if (mode == 0)
                {
                    Array.Copy(ipMacValue, valueBytes, Math.Min(4, ipMacValue.Length));
                }
                else
                {
                    Array.Copy(ipMacValue, valueBytes, Math.Min(valueBytes.Length, ipMacValue.Length));
                }
            }
            // For example, mode 0 with bytes {10, 0, 0, 5} gives "0A0000050000".
            return BitConverter.ToString(valueBytes).Replace("-", string.Empty);
        }

        /// <summary>
        /// Requires the reply to begin with "!" and to carry at least 107 payload characters. All
        /// outputs stay at their defaults (mode -1, null arrays) when it returns false.
        /// </summary>
        private bool ParseAccessControlConfig(string strRecv, out int mode, out int enableMask, out bool[] entryEnableList, out string[] entryValueList)
        {
            mode = -1;
            enableMask = 0;
            entryEnableList = null;
            entryValueList = null;

            if (string.IsNullOrEmpty(strRecv) || strRecv.IndexOf("!") != 0)
            {
                return false;
            }

            // This drops the three-character header and the final character, the same framing used
            // by the other replies.
            string message = strRecv.Substring(3, strRecv.Length - 4);
            // 1 (mode) + 2 (mask) + 8 * (1 (enable) + 12 (ipv4 or mac))
            int expectedLength = 107;
            if (message.Length < expectedLength)
            {
                return false;
            }

            mode = Convert.ToInt32(message.Substring(0, 1), 16);
            enableMask = Convert.ToInt32(message.Substring(1, 2), 16);
            entryEnableList = new bool[8];
            entryValueList = new string[8];
            for (int i = 0; i < 8; i++)
            {
                // Each entry takes 13 characters after the 3-character header: a one-digit enable
                // flag followed by 12 hex characters. Entry 2, for example, starts at offset 29
                // and its value occupies offsets 30 to 41.
                int offset = 3 + i * 13;
                entryEnableList[i] = Convert.ToInt32(message.Substring(offset, 1), 16) != 0;
                entryValueList[i] = message.Substring(offset + 1, 12);
            }
            return true;
        }

        /// <summary>
        /// Accepts two to four numeric dot-separated parts. Any other count throws
        /// ArgumentException, and a non-numeric part makes int.Parse throw.
        /// GetXmlFileVersionNumbers absorbs both.
        /// </summary>
        private static Version ParseVersion(string versionString)
        {
            // 分割字符串并转换为整数数组
            int[] versionParts = versionString.Split('.').Select(int.Parse).ToArray();

            // 创建 Version 对象，默认只支持到主版本、次版本、构建号和修订号
            if (versionParts.Length == 2)
            {
                return new Version(versionParts[0], versionParts[1]);
            }
            else if (versionParts.Length == 3)
            {
                return new Version(versionParts[0], versionParts[1], versionParts[2]);
            }
            else if (versionParts.Length == 4)
            {
                return new Version(versionParts[0], versionParts[1], versionParts[2], versionParts[3]);
            }
            else
            {
                throw new ArgumentException("Invalid version string format.");
            }
        }

        /// <summary>
        /// Scans only the top level of the folder and applies the main-file filter. It then loads
        /// files whose text after the last dot is exactly "xml", a case-sensitive match. Loader
        /// exceptions are swallowed per file. It returns true only if at least one file loaded.
        /// </summary>
        public bool AppendEsiFolder(string esiFileFolder)
        {
            int fileCount = 0;
            string[] files = Directory.GetFiles(esiFileFolder);
            List<string> filteredFiles;
            FilterRepeatedMainFile(files, out filteredFiles);
            for (int i = 0, cnt = filteredFiles.Count; i < cnt; i++)
            {
                string eachFile = filteredFiles[i];
                string[] file = eachFile.Split('.');
                if (file[file.Length - 1] == "xml")
                {
                    try
                    {
                        EthercatTool.EtherCAT.ESI.EtherCATInfo loadedEsi = EsiUtilities.LoadEsi(eachFile);
                        if (loadedEsi != null)
                        {
                            m_etherCatInfoList.Add(loadedEsi);
                            fileCount++;
                        }
                    }
                    catch
                    {
                    }
                }
            }
            if (fileCount > 0)
            {
                return true;
            }
            return false;
        }

        public bool AppendECatInfo(EthercatTool.EtherCAT.ESI.EtherCATInfo eCatInfo)
        {
            if (eCatInfo != null)
            {
                m_etherCatInfoList.Add(eCatInfo);
                return true;
            }
            else
            {
                return false;
            }
        }

        private List<GroupInfo> m_groupInfoList = new List<GroupInfo>();

        /// <summary>
        /// Returns the live list, not a copy. RefreshGroupInfo clears and refills this same
        /// instance, so a held reference sees each rebuild.
        /// </summary>
        public List<GroupInfo> GetGroupInfoList()
        {
            return m_groupInfoList;
        }

        /// <summary>
        /// Clearing the slot forces GetEcatSubDevice to rebuild the module, re-querying the device
        /// through the scanner if one exists. Wrappers already cached in m_slaveObjectList or
        /// m_slaveGeneralObjectList are not replaced.
        /// </summary>
        public void RenewEcatModule(int subDeviceId)
        {
            m_slaveEcatModuleList[subDeviceId] = null;
            GetEcatSubDevice(subDeviceId);
        }

        /// <summary>
        /// Returns null when no arrays exist yet or the id is past the end. Id -1 returns the lead
        /// coupler, but only after the list checks pass, so the coupler is unavailable until the
        /// arrays are allocated. Any other missing entry is built on first access and cached.
        /// </summary>
        public EcatSubDevice GetEcatSubDevice(int subDeviceId)
        {
            if (m_slaveEcatModuleList == null)
            {
                return null;
            }

            if (subDeviceId >= m_slaveEcatModuleList.Count())
            {
                return null;
            }
            if (subDeviceId == SlaveIdOfCoupler)
            {
                return m_leadCouplerEcatModule;
            }
            else if (m_slaveEcatModuleList[subDeviceId] == null)
            {
                // After RefreshSystem the scanner builds modules using the ENI data. Before that,
                // for example after Connect alone, the local path queries product code and
                // revision directly.
                if (m_deviceScanner != null)
                {
                    m_deviceScanner.InitEcatModule(out m_slaveEcatModuleList[subDeviceId], subDeviceId, m_adamUdp, m_masterEniConfig);
                }
                else
                {
                    InitEcatModule(out m_slaveEcatModuleList[subDeviceId], subDeviceId);
                }
            }

            return m_slaveEcatModuleList[subDeviceId];
        }

        /// <summary>
        /// Both table getters delegate to the generator created in InitSystem or
        /// BuildFromVirtualDeviceList. Calling them before either of those has run finds
        /// m_modbusTableGen unset.
        /// </summary>
        public void GetModbusTable4x(out List<SlaveModbusTable> modbusTable)
        {
            m_modbusTableGen.GenerateModbusAddressTable(this, out modbusTable, ModbusCommandType.HoldRegister);
        }

        public void GetModbusTable0x(out List<SlaveModbusTable> modbusTable)
        {
            m_modbusTableGen.GenerateModbusAddressTable(this, out modbusTable, ModbusCommandType.Coil);
        }

        /// <summary>
        /// The table stays null unless the soft DO pulse capability was raised by firmware
        /// detection or by SetVirtualModbusFuncSupport. The DI counter variant below follows the
        /// same rule with its own flag.
        /// </summary>
        public void GetModbusTableDoPulse4x(out List<SlaveModbusTable> modbusTable)
        {
            modbusTable = null;
            if (m_isSupportSoftDoPulseOut)
            {
                m_modbusTableGen.GenerateModbusAddressTableDoPulse4x(this, out modbusTable);
            }
        }

        public void GetModbusTableDiCounter4x(out List<SlaveModbusTable> modbusTable)
        {
            modbusTable = null;
            if (m_isSupportSoftDiCounter)
            {
                m_modbusTableGen.GenerateModbusAddressTableDiCounter4x(this, out modbusTable);
            }
        }

        public void ClearModbusTable()
        {
            m_modbusTableGen.ClearModbusAddressTables();
        }

        /// <summary>
        /// The EtherNet/IP generator is created only in InitSystem, so these tables need a prior
        /// successful Connect. BuildFromVirtualDeviceList alone does not create it.
        /// </summary>
        public void GetEthernetIpInputTable(out List<EthernetIpTable> eipTable)
        {
            m_ethernetIpTableGen.GenerateEipAddressTable(this, out eipTable, AmaxHelper.DataSourceType.PdoInput);
        }

        public void GetEthernetIpOutputTable(out List<EthernetIpTable> eipTable)
        {
            m_ethernetIpTableGen.GenerateEipAddressTable(this, out eipTable, AmaxHelper.DataSourceType.PdoOutput);
        }

        /// <summary>
        /// Identifies a real sub-device by querying its product code and revision. Each failed
        /// query falls back to "0", which normally matches no ESI entry and so yields an "Unknown"
        /// device.
        /// </summary>
        private void InitEcatModule(out EcatSubDevice EcatSlave, int subDeviceId)
        {
            EcatSlave = null;

            ECatModuleArg arg = new ECatModuleArg();
            arg.SlaveId = subDeviceId;
            if (!GetSlaveProductCode(subDeviceId, ref arg.ProductCode))
            {
                arg.ProductCode = "0";
            }
            if (GetSlaveRevision(subDeviceId, ref arg.Revision) == false)
            {
                arg.Revision = "0";
            }
            BuildEcatSubDevice(arg, false, out EcatSlave);
        }

        /// <summary>
        /// Resolves the ESI entry and an optional ENI slave for one sub-device, wraps them in an
        /// EcatSubDevice, and marks the device as a coupler when its product type contains the 5074
        /// product name. Virtual devices skip every bus read.
        /// </summary>
        private void BuildEcatSubDevice(ECatModuleArg ecatModuleArg, bool isVirtual, out EcatSubDevice EcatSlave)
        {
            EcatSlave = null;
            EtherCATInfoDescriptionsDevice deviceEtherCatInfo = null;
            EtherCATInfo etherCatInfo = null;
            string vendorId = string.Empty;
            // The vendor id and ESI file come from the first file that holds a matching device
            // entry. With no match, both stay empty or null and the device info is marked Unknown.
            foreach (var each in m_etherCatInfoList)
            {
                deviceEtherCatInfo = this.GetDeviceEtherCatInfo(each, ecatModuleArg.ProductCode, ecatModuleArg.Revision);
                if (deviceEtherCatInfo != null)
                {
                    vendorId = each.Vendor.Id;
                    etherCatInfo = each;
                    break;
                }
            }
            DeviceInfo deviceInfo = this.CreateDeviceInfoForSubDevice(deviceEtherCatInfo, ecatModuleArg);

            EtherCATConfigConfigSlave slaveUsedInENI = null;
            if (m_masterEniConfig != null)
            {
                // The ENI slave is matched by AutoIncAddr equal to the sub-device index. It is
                // discarded when its product code or revision differ from the identified device,
                // so a stale ENI entry is not applied to a different device.
                slaveUsedInENI = m_masterEniConfig.Config.Slave.FirstOrDefault(slave => slave.Info.AutoIncAddr == ecatModuleArg.SlaveId);
                if (slaveUsedInENI != null)
                {
                    if (slaveUsedInENI.Info.ProductCode != deviceInfo.ProductCode || slaveUsedInENI.Info.RevisionNo != deviceInfo.Revision)
                    {
                        slaveUsedInENI = null;
                    }
                }
            }
            ModuleEsiInfo moduleEsiInfo = new ModuleEsiInfo();
            moduleEsiInfo.EtherCatInfoRef = etherCatInfo;
            moduleEsiInfo.EtherCatDeviceInfoRef = deviceEtherCatInfo;
            moduleEsiInfo.EniSubDeviceCfg = slaveUsedInENI;
            EcatSlave = new EcatSubDevice(vendorId, moduleEsiInfo, ref m_adamUdp, deviceInfo, isVirtual);

            // The coupler group id is chosen in this order: an override from the caller, then -1
            // for virtual devices, then the Device_ID field read from the live input PDO. If that
            // read fails, the value is -1, a group that RefreshGroupInfo never opens.
            if (deviceInfo.ProductType.Contains(ProductNameOfAmax5074))
            {
                if (ecatModuleArg.OverrideCouplerGroupId != null)
                {
                    EcatSlave.SetModuleAsCoupler(ecatModuleArg.OverrideCouplerGroupId.Value);
                    return;
                }
                if (isVirtual == true)
                {
                    EcatSlave.SetModuleAsCoupler(SlaveIdOfCoupler);
                    return;
                }
                object data = null;
                if (EcatSlave.ReadInputPdoToBuffer() == AmaxErr.AmaxSuccess)
                {
                    EcatSlave.GetInputPdoField("Device_ID", out data);
                }
                else
                {
                    data = "-1";
                }
                EcatSlave.SetModuleAsCoupler(Convert.ToInt32(data));
            }
        }

        public const string UnknownDeviceType = "Unknown";

        /// <summary>
        /// Parses the hex product code and revision. The device counts as recognized only when an
        /// ESI entry was found and the supported-device list accepts its type and revision;
        /// otherwise both ProductType and Description become "Unknown". A matched entry requires
        /// m_supportedDeviceList to have been set beforehand.
        /// </summary>
        private DeviceInfo CreateDeviceInfoForSubDevice(EtherCATInfoDescriptionsDevice deviceEtherCatInfo, ECatModuleArg ecatModuleArg)
        {
            bool deviceRecognized = false;

            DeviceInfo deviceInfo = new DeviceInfo();
            // For example, "0" becomes 0, and a value such as "1A" becomes 26. Non-hex text makes
            // Convert.ToUInt32 throw.
            deviceInfo.ProductCode = Convert.ToUInt32(ecatModuleArg.ProductCode, 16);
            deviceInfo.Revision = Convert.ToUInt32(ecatModuleArg.Revision, 16);
            deviceInfo.SubDeviceId = ecatModuleArg.SlaveId;
            if (ecatModuleArg.OverrideOutPdoEnabled != null)
            {
                deviceInfo.OverrideOutPdoEnabled = ecatModuleArg.OverrideOutPdoEnabled;
            }

            if (deviceEtherCatInfo != null)
            {
                deviceInfo.ProductType = deviceEtherCatInfo.Type.Value;
                // The product type is assigned before this check, but it is overwritten with
                // "Unknown" below if the check fails.
                if (m_supportedDeviceList.IsDeviceSupported(deviceInfo.ProductType, (uint)deviceInfo.Revision))
                {
                    if (deviceEtherCatInfo.Name.Length > 0)
                    {
                        deviceInfo.Description = deviceEtherCatInfo.Name[0].Value;
                    }
                    deviceRecognized = true;
                }
            }

            if(deviceRecognized == false)
            {
                // device type NOT recognized, set this device as "Unknown"
                deviceInfo.ProductType = EcatSystem.UnknownDeviceType;
                deviceInfo.Description = EcatSystem.UnknownDeviceType;
            }
            return deviceInfo;
        }

        /// <summary>
        /// Fails without touching anything when no ESI data is loaded. Otherwise it sizes the
        /// sub-device arrays from the count query and always rebuilds the lead coupler entry and
        /// creates the table generators if they are missing.
        /// </summary>
        private bool InitSystem()
        {
            int cnt = m_etherCatInfoList.Count;
            if (cnt == 0)
            {
                return false;
            }

            // When the count query fails, the device is flagged not communicable and any arrays
            // from an earlier run are left as they were. The lead coupler below is still rebuilt.
            if (GetSubDeviceCount(out int slaveCnt) == false)
            {
                m_isCommunicable = false;
            }
            else
            {
                m_isCommunicable = true;
                m_slaveEcatModuleList = new EcatSubDevice[slaveCnt];
                m_slaveObjectList = new ModuleFactory[slaveCnt];
                m_slaveGeneralObjectList = new object[slaveCnt];
                m_leadCouplerObject = null;
            }

            //init lead coupler
            m_leadCouplerDeviceInfo = new DeviceInfo();
            m_leadCouplerDeviceInfo.IsCoupler = true;
            m_leadCouplerDeviceInfo.SubDeviceId = SlaveIdOfCoupler;
            m_leadCouplerDeviceInfo.SlotId = SlaveIdOfCoupler;
            m_leadCouplerDeviceInfo.GroupId = GroupIdOfLeadCoupler;
            m_leadCouplerDeviceInfo.Description = GetCouplerDeviceName() + " Modbus TCP Coupler";
            m_leadCouplerDeviceInfo.ProductType = GetCouplerDeviceName() + " Coupler";
            // With group 1, this gives the coupler's product type followed by "(G1)".
            m_leadCouplerDeviceInfo.UniqueDeviceName = string.Format("{0}(G{1})", m_leadCouplerDeviceInfo.ProductType, m_leadCouplerDeviceInfo.GroupId);
            ModuleEsiInfo moduleEsiInfo = new ModuleEsiInfo();
            m_leadCouplerEcatModule = new EcatSubDevice(null, moduleEsiInfo, ref m_adamUdp, m_leadCouplerDeviceInfo, false);

            // Generators are created only once and survive reconnects, so any state they keep
            // persists until ClearModbusTable is called.
            if (m_modbusTableGen == null)
            {
                m_modbusTableGen = new ModbusTableGenerator();
            }
            if (m_ethernetIpTableGen == null)
            {
                m_ethernetIpTableGen = new EthernetIpTableGenerator();
            }

            return true;
        }

        /// <summary>
        /// Adds the "#x" prefix used by ESI hex fields, then requires exact string equality for
        /// both product code and revision. Case and leading zeros must therefore match the ESI
        /// text. Returns null when no device entry matches.
        /// </summary>
        private EthercatTool.EtherCAT.ESI.EtherCATInfoDescriptionsDevice GetDeviceEtherCatInfo(EtherCATInfo etherCatInfo, string productCode, string revision)
        {
            int cnt = etherCatInfo.Descriptions.Devices.Length;
            productCode = "#x" + productCode;
            revision = "#x" + revision;
            for (int i = 0; i < cnt; i++)
            {
                EtherCATInfoDescriptionsDevice deviceInfo = etherCatInfo.Descriptions.Devices[i];
                if (deviceInfo.Type.ProductCode == productCode)
                {
                    if (deviceInfo.Type.RevisionNo == revision)
                    {
                        return deviceInfo;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Always replaces the socket with a new UDP one. On success it records the address,
        /// applies and stores the three timeouts, then runs InitSystem. Any exception, including a
        /// timeout array with fewer than three entries, is caught and reported as false.
        /// </summary>
        public bool Connect(string IpAddress, int[] timeout)
        {
            m_adamUdp = new AdamSocket(m_adamType);
            bool result = false;
            try
            {
                if (m_adamUdp.Connect(m_adamType, IpAddress, System.Net.Sockets.ProtocolType.Udp) == true)
                {
                    m_ipAddress = IpAddress;
                    m_adamUdp.SetTimeout(timeout[0], timeout[1], timeout[2]);
                    // Saving the timeouts lets RenewConnection restore them without the caller
                    // supplying them again.
                    Array.Copy(timeout, m_communicationTimeout, m_communicationTimeout.Length);
                    result = true;
                }

                if (result == true)
                {
                    result = InitSystem();
                }
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// Reuses the existing socket object and restores the saved timeouts. It does not rerun
        /// InitSystem, so the device lists are kept. Without a prior Connect, the null socket
        /// throws inside the try block and the method returns false.
        /// </summary>
        public bool RenewConnection(string ipAddress)
        {
            bool result = false;

            try
            {
                m_adamUdp.Disconnect();
                result = m_adamUdp.Connect(m_adamType, ipAddress, System.Net.Sockets.ProtocolType.Udp);
                if (result == true)
                {
                    m_ipAddress = ipAddress;
                    m_adamUdp.SetTimeout(m_communicationTimeout[0], m_communicationTimeout[1], m_communicationTimeout[2]);
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Sends the FTP command to address 01 with a single decimal digit, 1 or 0. Success means
        /// the transaction went through and the reply contains "!" anywhere.
        /// </summary>
        public bool SetFtpState(bool Enable)
        {
            string command = "";
            string strRecv = "";
            int enableValue = Enable ? (int)1 : (int)0;
            command = "%" + 1.ToString("X02") + "MFTP" + enableValue.ToString() + "\r";
            bool result = m_adamUdp.AdamTransaction(command, out strRecv);
            if (result == true)
            {
                if ((strRecv.IndexOf("!") != -1))
                {
                    return true;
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

        /// <summary>
        /// The group id is sent as two hex digits, so group 10 produces "$01GETMBCFG0A\r".
        /// fileNumber stays -1 unless the reply holds "!" and is longer than five characters.
        /// </summary>
        public bool GetModbusFlexibleCfgFileIndex(int groupId, out int fileNumber)
        {
            fileNumber = -1;
            string command = string.Format("$01GETMBCFG{0:X2}\r", groupId);
            string strRecv = string.Empty;
            if (m_adamUdp.AdamTransaction(command, out strRecv))
            {
                if (strRecv.IndexOf("!") != -1)
                {
                    if(strRecv.Length > 5)
                    {
                        // Reads the two characters after the header as hex, so a payload of "0F"
                        // gives 15.
                        fileNumber = Convert.ToInt32(strRecv.Substring(3, 2), 16);
                        return true;
                    }
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// SyncSystemMemory -> 'SYNC'Command
        /// </summary>
        /// <returns>Result</returns>
        public bool SyncSystemMemory()
        {
            string command = "";
            string strRecv = "";
            command = "$" + 1.ToString("X02") + "SYNC" + "\r";
            bool result = m_adamUdp.AdamTransaction(command, out strRecv);
            if (result == true)
            {
                // As in most setters here, any "!" in the reply counts as acceptance. No payload
                // is read.
                if ((strRecv.IndexOf("!") != -1))
                {
                    return true;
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

        /// <summary>
        /// Sends the timeout as at least four uppercase hex digits. For example, 300 becomes
        /// "012C". Values above 0xFFFF are not truncated; they simply produce more digits.
        /// </summary>
        public bool SetHostIdleTimeout(uint timeout)
        {
            string command = "";
            string strRecv = "";
            command = "%" + 1.ToString("X02") + "MBT" + timeout.ToString("X04") + "\r";
            bool result = m_adamUdp.AdamTransaction(command, out strRecv);
            if (result == true)
            {
                if ((strRecv.IndexOf("!") != -1))
                {
                    return true;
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

        /// <summary>
        /// Expects a reply marked with "&gt;" and at least seven characters, and reads the four hex
        /// digits after the header. Any exception during the exchange or the parse returns false,
        /// leaving timeout unchanged.
        /// </summary>
        public bool GetHostIdleTimeout(ref uint timeout)
        {
            string command = "";
            string strRecv = "";
            command = string.Format("%" + 1.ToString("X02") + "MBT\r");

            try
            {
                bool result = m_adamUdp.AdamTransaction(command, out strRecv);
                if (result == true)
                {
                    if ((strRecv.IndexOf(">") != -1) && (strRecv.Length > 6))
                    {
                        timeout = Convert.ToUInt32(strRecv.Substring(3, 4), 16);
                        return true;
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
            catch
            {
                return false;
            }
        }

        // USE CAREFULLY (may disable device connection)
        public bool SetAccessControl_Config(int i_iIndex, bool i_bState, int i_iMode, byte[] i_byIP_MAC)
        {
            // Mode 0 handles IPv4 entries and mode 1 handles MAC entries; any other mode is
            // rejected before anything is sent. Index 0xFF sends the clear-all command carrying
            // the mode digit. Single-entry writes instead accept indexes 0 to 7 only.
            if (i_iMode != 0 && i_iMode != 1)
            {
                return false;
            }

            string cmdString;

            // Clear all entries
            if (i_iIndex == 0xFF)
            {
                cmdString = string.Format("$01ACM{0:X1}\r", i_iMode);
            }
            // Modify single entry
            else
            {
                if (i_iIndex < 0 || i_iIndex > 7)
                {
                    return false;
                }

                // IPv4 at least 4 bytes
                if (i_iMode == 0)
                {
                    if (i_byIP_MAC != null && i_byIP_MAC.Length < 4)
                    {
                        return false;
                    }
                }
                // MAC at least 6 bytes
                else
                {
                    if (i_byIP_MAC != null && i_byIP_MAC.Length < 6)
                    {
                        return false;
                    }
                }

                // The mode only controls how many bytes GetAccessControlValueString copies and is
                // not sent in this form. For example, index 3, enabled, mode 0 and bytes {10, 0,
                // 0, 5} produce "$01ACL310A0000050000\r". A null byte array is allowed and sends
                // zeros.
                cmdString = string.Format("$01ACL{0:X1}{1}{2}\r", i_iIndex, i_bState ? "1" : "0", GetAccessControlValueString(i_iMode, i_byIP_MAC));
            }

            string recvString;
            // The && short-circuits, so the reply is only inspected when the transaction itself
            // succeeded.
            return m_adamUdp.AdamTransaction(cmdString, out recvString) && recvString.IndexOf("!") != -1;
        }

        /// <summary>
        /// Reads the whole eight-entry table on every call and then picks one entry. The device is
        /// queried even for an out-of-range index, which is rejected only after parsing. On a late
        /// failure o_iMode may already hold the parsed mode.
        /// </summary>
        public bool GetAccessControl_Config(int i_iIndex, out bool o_bState, out int o_iMode, out byte[] o_byIP_MAC)
        {
            o_bState = false;
            o_iMode = -1;
            o_byIP_MAC = null;

            string cmdStr = "$01ACG";

            cmdStr += '\r';

            string recvString = "";
            if (!m_adamUdp.AdamTransaction(cmdStr, out recvString))
            {
                return false;
            }

            int enableMask;
            bool[] entryEnableList;
            string[] entryValueList;
            // 1 (mod) + 2 (mask) + 8 * (1 (bEnable) + 12 (ipv4 or mac))
            if (!ParseAccessControlConfig(recvString, out o_iMode, out enableMask, out entryEnableList, out entryValueList))
            {
                return false;
            }

            if (i_iIndex < 0 || i_iIndex > 7)
            {
                return false;
            }

            o_bState = entryEnableList[i_iIndex];

            // Each output byte comes from two hex characters of the stored 12-character value. For
            // example, "0A00..." gives 10 and then 0. The stored width is always 12 characters,
            // but only 4 or 6 bytes are returned, depending on the mode.
            if (o_iMode == 0)   // IP address uses only the first 4 bytes
            {
                o_byIP_MAC = new byte[4];
                for (int i = 0; i < o_byIP_MAC.Length; ++i)
                {
                    o_byIP_MAC[i] = Convert.ToByte(entryValueList[i_iIndex].Substring(i * 2, 2), 16);
                }
            }
            else if (o_iMode == 1)  // MAC address uses all 6 bytes
            {
                o_byIP_MAC = new byte[6];
                for (int i = 0; i < o_byIP_MAC.Length; ++i)
                {
                    o_byIP_MAC[i] = Convert.ToByte(entryValueList[i_iIndex].Substring(i * 2, 2), 16);
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sends the value as at least five uppercase hex digits. For example, 1000 becomes
        /// "003E8". Acceptance is any "!" in the reply.
        /// </summary>
        public bool SetFsvWdtTimeoutValue(int value)
        {
            string command = "";
            string strRecv = "";
            command = "$" + 1.ToString("X02") + "WDT" + value.ToString("X05") + "\r";
            bool result = m_adamUdp.AdamTransaction(command, out strRecv);
            if (result == true)
            {
                if ((strRecv.IndexOf("!") != -1))
                {
                    return true;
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

        /// <summary>
        /// Reads the same five-digit hex field back and requires a "&gt;" reply with more than
        /// eight characters. For example, a payload of "003E8" yields 1000.
        /// </summary>
        public bool GetFsvWdtTimeoutValue(ref int value)
        {
            string command = "";
            string strRecv = "";
            command = string.Format("#" + 1.ToString("X02") + "WDT\r");
            bool result = m_adamUdp.AdamTransaction(command, out strRecv);
            if (result == true)
            {
                if ((strRecv.IndexOf(">") != -1) && (strRecv.Length > 8))
                {
                    value = Convert.ToInt32(strRecv.Substring(3, 5), 16);
                    return true;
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

        /// <summary>
        /// Sends a single hex digit, 1 or 0, after the enable command.
        /// </summary>
        public bool SetFsvWdtEnable(bool enable)
        {
            string command = "";
            string strRecv = "";
            int wdtEnable = enable ? (int)1 : (int)0;
            command = "$" + 1.ToString("X02") + "WDTEN" + wdtEnable.ToString("X01") + "\r";
            bool result = m_adamUdp.AdamTransaction(command, out strRecv);
            if (result == true)
            {
                if ((strRecv.IndexOf("!") != -1))
                {
                    return true;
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

        /// <summary>
        /// Reads one decimal character after the header. Only 1 sets enable to true; any other
        /// digit sets it to false.
        /// </summary>
        public bool GetFsvWdtEnable(ref bool enable)
        {
            string command = "";
            string strRecv = "";
            command = string.Format("#" + 1.ToString("X02") + "WDTEN\r");
            bool result = m_adamUdp.AdamTransaction(command, out strRecv);
            if (result == true)
            {
                if ((strRecv.IndexOf(">") != -1) && (strRecv.Length > 4))
                {
                    int isEnable = Convert.ToInt32(strRecv.Substring(3, 1));
                    enable = (isEnable == 1) ? true : false;
                    return true;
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

        /// <summary>
        /// Sends a trigger command with no arguments and reports only whether the reply contains
        /// "!".
        /// </summary>
        public bool LoadWdtConfiFile()
        {
            string command = "";
            string strRecv = "";
            command = "%" + 1.ToString("X02") + "MCHKFSV" + "\r";
            bool result = m_adamUdp.AdamTransaction(command, out strRecv);
            if (result == true)
            {
                if ((strRecv.IndexOf("!") != -1))
                {
                    return true;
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

        /// <summary>
        /// mode is preset to 1, so a failed query still leaves 1 in the output. The group id is
        /// sent as two hex digits, but the two-character reply payload is parsed as decimal.
        /// </summary>
        public bool Amax5070GetModbusFlexibleConfigMode(int groupId, out int mode)
        {
            mode = 1;
            string command = "";
            string strRecv = "";
            command = string.Format("$01MBFMG{0}\r", groupId.ToString("X2"));
            bool result = m_adamUdp.AdamTransaction(command, out strRecv);
            if (result == true)
            {
                if ((strRecv.IndexOf("!") != -1) && (strRecv.Length > 5))
                {
                    mode = Convert.ToInt32(strRecv.Substring(3, 2));
                    return true;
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

        /// <summary>
        /// Uses the same command as the getter, with the mode appended as two hex digits. The extra
        /// field is what distinguishes a set from a get.
        /// </summary>
        public bool Amax5070SetModbusFlexibleConfigMode(int groupId, int mode)
        {
            string command = "";
            string strRecv = "";
            command = string.Format("$01MBFMG{0}{1}\r", groupId.ToString("X2"), mode.ToString("X2"));
            bool result = m_adamUdp.AdamTransaction(command, out strRecv);
            if (result == true)
            {
                if (strRecv.IndexOf("!") != -1)
                {
                    return true;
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

        /// <summary>
        /// Sends the same command as Amax5070CheckFlexibleModeMappingBusy. Any two-digit decimal
        /// payload above zero counts as busy, and isBusy is left untouched when the call returns
        /// false.
        /// </summary>
        public bool Amax5072CheckFlexibleModeMappingBusy(ref bool isBusy)
        {
            string command = "";
            string strRecv = "";
            command = "#01CFCHK\r";
            bool result = m_adamUdp.AdamTransaction(command, out strRecv);
            if (result == true)
            {
                if ((strRecv.IndexOf(">") != -1) && (strRecv.Length > 5))
                {
                    if (Convert.ToInt32(strRecv.Substring(3, 2)) > 0)
                    {
                        isBusy = true;
                    }
                    else
                    {
                        isBusy = false;
                    }
                    return true;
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

        /// <summary>
        /// Starts a remap and reports only whether the command was accepted with "!". Callers can
        /// poll Amax5072CheckFlexibleModeMappingBusy or Amax5072GetFlexibleModeMapState to follow
        /// progress.
        /// </summary>
        public bool Amax5072ReMapFlexibleMode()
        {
            string command = "";
            string strRecv = "";
            command = "%"+ "01" + "MEIRMP" + "\r";
            bool result = m_adamUdp.AdamTransaction(command, out strRecv);
            if (result == true)
            {
                if (strRecv.IndexOf("!") != -1)
                {
                    return true;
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

        /// <summary>
        /// The two-digit payload is parsed as decimal and cast to FlexibleModeState without a range
        /// check. A number outside the enum therefore arrives as an unnamed value.
        /// </summary>
        public bool Amax5072GetFlexibleModeMapState(ref FlexibleModeState state)
        {
            string command = "";
            string strRecv = "";
            command = string.Format("%" + "01" + "MGEITS" + "\r");
            bool result = m_adamUdp.AdamTransaction(command, out strRecv);
            if (result == true)
            {
                if ((strRecv.IndexOf(">") != -1) && (strRecv.Length > 5))
                {
                    state = (FlexibleModeState)Convert.ToInt32(strRecv.Substring(3, 2));
                    return true;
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

        /// <summary>
        /// Returns the two-digit decimal payload as is. The setter below sends the mode as unpadded
        /// decimal text.
        /// </summary>
        public bool Amax5072GetMappingMode(ref int mode)
        {
            string command = "";
            string strRecv = "";
            command = string.Format("%" + "01" + "MGEICM" + "\r");
            bool result = m_adamUdp.AdamTransaction(command, out strRecv);
            if (result == true)
            {
                if ((strRecv.IndexOf(">") != -1) && (strRecv.Length > 5))
                {
                    mode = Convert.ToInt32(strRecv.Substring(3, 2));
                    return true;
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

        /// <summary>
        /// Unlike most setters in this class, acceptance is detected by a "&gt;" in the reply
        /// rather than "!".
        /// </summary>
        public bool Amax5072SetMappingMode(int mode)
        {
            string command = "";
            string strRecv = "";
            command = string.Format("%" + "01" + "MSEICM" + "{0}" + "\r", mode);
            bool result = m_adamUdp.AdamTransaction(command, out strRecv);
            if (result == true)
            {
                if ((strRecv.IndexOf(">") != -1))
                {
                    return true;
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


        public bool Amax5070CheckFlexibleModeMappingBusy(ref bool isBusy)
        {
            string command = "";
            string strRecv = "";
            command = "#01CFCHK\r";
            bool result = m_adamUdp.AdamTransaction(command, out strRecv);
            if (result == true)
            {
                if ((strRecv.IndexOf(">") != -1) && (strRecv.Length > 5))
                {
                    if (Convert.ToInt32(strRecv.Substring(3, 2)) > 0)
                    {
                        isBusy = true;
                    }
                    else
                    {
                        isBusy = false;
                    }
                    return true;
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

        /// <summary>
        /// The 5070 counterpart of Amax5072ReMapFlexibleMode. It uses a different command string
        /// and the same "!" check.
        /// </summary>
        public bool Amax5070ReMapFlexibleMode()
        {
            string command = "";
            string strRecv = "";
            command = "%" + "01" + "MCHKMB" + "\r";
            bool result = m_adamUdp.AdamTransaction(command, out strRecv);
            if (result == true)
            {
                if (strRecv.IndexOf("!") != -1)
                {
                    return true;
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

        /// <summary>
        /// Reads the state for one group, which is sent as two hex digits. The two-digit decimal
        /// reply is cast straight to FlexibleModeState.
        /// </summary>
        public bool Amax5070GetFlexibleModeMapState(int groupId, ref FlexibleModeState modbusMode)
        {
            string command = "";
            string strRecv = "";
            command = string.Format("%" + "01" + "MTG" + groupId.ToString("X2") + "\r");
            bool result = m_adamUdp.AdamTransaction(command, out strRecv);
            if (result == true)
            {
                if ((strRecv.IndexOf(">") != -1) && (strRecv.Length > 5))
                {
                    modbusMode = (FlexibleModeState)Convert.ToInt32(strRecv.Substring(3, 2));
                    return true;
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

        /// <summary>
        /// Returns the version cached by RefreshFwVersion. It is null before RefreshSystem has run
        /// and after a failed version query.
        /// </summary>
        public string GetFwVersion()
        {
            return m_fwVersion;
        }
        
        /// <summary>
        /// Takes everything between the three-character header and the last character. Only an
        /// exact "1" gives true, so a longer payload such as "01" reads as false.
        /// </summary>
        public bool GetCableRedundancyStatus(ref bool status)
        {
            string command = "";
            string strRecv = "";
            command = "#01RDCYS\r";
            bool result = m_adamUdp.AdamTransaction(command, out strRecv);
            if (result == true)
            {
                if ((strRecv.IndexOf(">") != -1) && (strRecv.Length > 4))
                {
                    int length = strRecv.Length - 4;
                    string message = strRecv.Substring(3, length);
                    if (message == "1")
                    {
                        status = true;
                    }
                    else
                    {
                        status = false;
                    }
                    return true;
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

        /// <summary>
        /// Delegates to the lead coupler module, which exists only after InitSystem has run.
        /// </summary>
        public bool GetTopologyStatus(ref TopologyStatus status)
        {
            return m_leadCouplerEcatModule.GetTopologyStatus(ref status);
        }

        /// <summary>
        /// Queries one sub-device by its two-hex-digit index and casts the two-digit decimal
        /// payload to the status enum. A non-numeric payload returns false and leaves status
        /// unchanged.
        /// </summary>
        public bool GetDeviceFwDownloadStatus(int slaveId, ref DeviceFwDownloadStatus status)
        {
            string command = "";
            string strRecv = "";
            int value;
            command = "#" + slaveId.ToString("X02") + "DSMS\r";
            bool result = m_adamUdp.AdamTransaction(command, out strRecv);
            if (result == true)
            {
                if ((strRecv.IndexOf(">") != -1) && (strRecv.Length > 5))
                {
                    if(int.TryParse(strRecv.Substring(3, 2), out value))
                    {
                        status = (DeviceFwDownloadStatus)value;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Same reply handling as GetDeviceFwDownloadStatus, but using the EEPROM status command.
        /// It reports through the same DeviceFwDownloadStatus enum.
        /// </summary>
        public bool GetDeviceEepromDownloadStatus(int slaveId, ref DeviceFwDownloadStatus status)
        {
            string command = "";
            string strRecv = "";
            int value;
            command = "#" + slaveId.ToString("X02") + "EUPS\r";
            bool result = m_adamUdp.AdamTransaction(command, out strRecv);
            if (result == true)
            {
                if ((strRecv.IndexOf(">") != -1) && (strRecv.Length > 5))
                {
                    if (int.TryParse(strRecv.Substring(3, 2), out value))
                    {
                        status = (DeviceFwDownloadStatus)value;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The password is inserted verbatim with no length field, followed by the file name length
        /// as at least two decimal digits and then the name itself. For example, "fw.bin" is sent
        /// as "06fw.bin".
        /// </summary>
        public bool DeviceFwDownload(int slaveId, string fileName, string password)
        {
            string command = "";
            string strRecv = "";
            int fileNameLength = fileName.Length;
            command = "$" + slaveId.ToString("X02") + "DSM" + password + fileNameLength.ToString("D2") + fileName + "\r";
            bool result = m_adamUdp.AdamTransaction(command, out strRecv);
            if (result == true)
            {
                if (strRecv.IndexOf("!") != -1)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// write_mode is fixed at 0, so both write-mode fields go out as "00". A file named "a.hex"
        /// produces "EUPEE00EE0005a.hex" after the two-hex-digit index.
        /// </summary>
        public bool DeviceEepromDownload(int slaveId, string fileName)
        {
            string command = "";
            string strRecv = "";
            int fileNameLength = fileName.Length;
            int write_mode = 0;
            command = "$" + slaveId.ToString("X02") + "EUP" + 
                "EE" + write_mode.ToString("X02") + 
                "EE" + write_mode.ToString("X02") + 
                fileNameLength.ToString("D2") + 
                fileName + "\r";
            bool result = m_adamUdp.AdamTransaction(command, out strRecv);
            if (result == true)
            {
                if (strRecv.IndexOf("!") != -1)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Addresses a single sub-device by its two-hex-digit index. The IsSupportResetModule flag
        /// is not checked here.
        /// </summary>
        public bool ResetModule(int slaveId)
        {
            string command = "";
            string strRecv = "";
            command = "$" + slaveId.ToString("X02") + "ESCRST" + "\r";
            bool result = m_adamUdp.AdamTransaction(command, out strRecv);
            if (result == true)
            {
                if ((strRecv.IndexOf("!") != -1))
                {
                    return true;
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
        
        /// <summary>
        /// Always addresses 01. Acceptance is any "!" in the reply.
        /// </summary>
        public bool ResetSystem()
        {
            string command = "";
            string strRecv = "";
            command = "$" + 1.ToString("X02") + "SRST" + "\r";
            bool result = m_adamUdp.AdamTransaction(command, out strRecv);
            if (result == true)
            {
                if ((strRecv.IndexOf("!") != -1))
                {
                    return true;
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

        /// <summary>
        /// Same parsing as GetCableRedundancyStatus, but using the link-status command.
        /// </summary>
        public bool GetCableRedundancyLinkStatus(ref bool status)
        {
            string command = "";
            string strRecv = "";
            command = "#01RDCYL\r";
            bool result = m_adamUdp.AdamTransaction(command, out strRecv);
            if (result == true)
            {
                if ((strRecv.IndexOf(">") != -1) && (strRecv.Length > 4))
                {
                    int length = strRecv.Length - 4;
                    string message = strRecv.Substring(3, length);
                    if (message == "1")
                    {
                        status = true;
                    }
                    else
                    {
                        status = false;
                    }
                    return true;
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

        /// <summary>
        /// The transaction's own result is ignored. The method reports failure only when the reply
        /// contains "?01", so any other reply, including an empty one, counts as success.
        /// </summary>
        public bool SetCableRedundancyEnable(bool enable)
        {
            string command = "";
            string strRecv = "";
            string value = enable ? "1" : "0";
            command = "$" + 1.ToString("X02") + "RDCY" + value + "\r";
            m_adamUdp.AdamTransaction(command, out strRecv);
            if (strRecv.IndexOf("?01") != -1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Clears only the socket and the name list, so GetSubDeviceCount returns 0 afterwards. The
        /// module arrays and group list stay in memory until the next InitSystem or build.
        /// </summary>
        public void Disconnect()
        {
            m_adamUdp.Disconnect();
            m_adamUdp = null;
            m_slaveNameList = null;
        }

        public string[] GetSubDeviceList()
        {
            return m_slaveNameList;
        }

        /// <summary>
        /// Counts names, not modules, so this is 0 until ReflashSlaveNameList has run, even when
        /// the module array is already allocated.
        /// </summary>
        public int GetSubDeviceCount()
        {
            if (m_slaveNameList != null)
            {
                return m_slaveNameList.Length;
            }
            return 0;
        }

        /// <summary>
        /// Index -1 reports Power without looking at the lead coupler module. Ids with no module,
        /// including out-of-range ones, report None.
        /// </summary>
        public FunctionBitMap GetFunctionBitMap(int slaveIndex)
        {
            EcatSubDevice moduleRef = null;
            if (slaveIndex == SlaveIdOfCoupler)
            {
                return FunctionBitMap.Power;
            }
            moduleRef = this.GetEcatSubDevice(slaveIndex);
            if (moduleRef != null)
            {
                return moduleRef.GetFunctionBitMap();
            }
            return FunctionBitMap.None;
        }

        /// <summary>
        /// The group id is re-copied on every call because GroupIdOfLeadCoupler can change in
        /// RefreshSystem after InitSystem has built this object.
        /// </summary>
        public DeviceInfo GetLeadCouplerDeviceInfo()
        {
            m_leadCouplerDeviceInfo.GroupId = GroupIdOfLeadCoupler;
            return m_leadCouplerDeviceInfo;
        }

        /// <summary>
        /// The CouplerModule wrapper is created once and reused. InitSystem discards it only when
        /// its device count query succeeds.
        /// </summary>
        public bool GetLeadCouplerModule(out CouplerModule module)
        {
            module = null;
            if (m_leadCouplerEcatModule == null)
            {
                return false;
            }
            if (m_leadCouplerObject == null)
            {
                m_leadCouplerObject = new CouplerModule(m_leadCouplerEcatModule);
            }
            module = (CouplerModule)m_leadCouplerObject;
            return true;
        }

        /// <summary>
        /// Returns null when the device is missing or its function bitmap has no bit in common with
        /// functionType. For index -1 the check uses the coupler module's own bitmap and then
        /// returns the shared coupler wrapper. Other indexes use a per-slot ModuleFactory that
        /// builds each function's wrapper once.
        /// </summary>
        public IAmaxModule GetModule(int slaveIndex, FunctionBitMap functionType)
        {
            IAmaxModule module;
            EcatSubDevice moduleRef = GetEcatSubDevice(slaveIndex);
            if (moduleRef == null)
            {
                return null;
            }
            if ((moduleRef.GetFunctionBitMap() & functionType) == 0)
            {
                return null;
            }
            if(slaveIndex == SlaveIdOfCoupler)
            {
                CouplerModule cpl = null;
                GetLeadCouplerModule(out cpl);
                return cpl;
            }
            if (m_slaveObjectList[slaveIndex] == null)
            {
                m_slaveObjectList[slaveIndex] = new ModuleFactory();
            }

            module = m_slaveObjectList[slaveIndex].GetModule(functionType);
            if (module == null)
            {
                m_slaveObjectList[slaveIndex].SetModule(moduleRef, functionType);
                module = m_slaveObjectList[slaveIndex].GetModule(functionType);
            }
            return module;
        }

        /// <summary>
        /// The lead group's range starts at -1, so there a slot id equals the sub-device id. For
        /// other groups the coupler's own index is skipped: with FirstSubDeviceId 3, slot 0 maps to
        /// 4. Returns -1 when no group matches.
        /// </summary>
        public int GetSubDeviceId(int groupId, int subSlotId)
        {
            int subDeviceId = -1;
            List<GroupInfo> groupInfoList = this.GetGroupInfoList();
            foreach (var eachGroupInfo in groupInfoList)
            {
                if (eachGroupInfo.GroupId == groupId)
                {
                    if (eachGroupInfo.FirstSubDeviceId == SlaveIdOfCoupler)
                    {
                        subDeviceId = subSlotId;
                    }
                    else
                    {
                        subDeviceId = eachGroupInfo.FirstSubDeviceId + subSlotId + 1;
                    }
                    break;
                }
            }
            return subDeviceId;
        }

        /// <summary>
        /// Caches one GeneralModule per slot and wraps the stored array entry, which
        /// GetEcatSubDevice has just ensured is built.
        /// </summary>
        public bool GetGeneralModule(int slaveIndex, out GeneralModule module)
        {
            module = null;
            EcatSubDevice moduleRef = GetEcatSubDevice(slaveIndex);
            if (moduleRef == null)
            {
                return false;
            }
            if ((moduleRef.GetFunctionBitMap() & FunctionBitMap.General) == 0)
            {
                return false;
            }
            if (m_slaveGeneralObjectList[slaveIndex] == null)
            {
                m_slaveGeneralObjectList[slaveIndex] = new GeneralModule(m_slaveEcatModuleList[slaveIndex]);
            }
            module = (GeneralModule)m_slaveGeneralObjectList[slaveIndex];
            return true;
        }

        /// <summary>
        /// Holds the best candidate found so far for one product type while GetSupportList scans
        /// the ESI files.
        /// </summary>
        struct AmaxSlaveInfo
        {
            public UInt32 Revision;
            public UInt32 ProductCode;
            public int DeviceIndexInESI;
            public String Description;
        };
        /// <summary>
        /// Lists every product type that the supported-device list accepts, each paired with the
        /// description of its highest accepted revision. Entries of an already-seen type are
        /// compared only when their product code equals the first one recorded; otherwise they are
        /// ignored.
        /// </summary>
        public void GetSupportList(out List<System.Collections.Generic.KeyValuePair<string, string>> descriptionList)
        {
            Dictionary<string, AmaxSlaveInfo> slaveInfoList = new Dictionary<string, AmaxSlaveInfo>();

            int eatCnt = m_etherCatInfoList.Count;
            for (int eai = 0; eai < eatCnt; eai++)
            {
                EtherCATInfo eai_esi = m_etherCatInfoList[eai];
                int devicesCnt = eai_esi.Descriptions.Devices.Length;
                string vendorName = eai_esi.Vendor.Id;
                for (int didx = 0; didx < devicesCnt; didx++)
                {
                    EtherCATInfoDescriptionsDevice thisDevice = eai_esi.Descriptions.Devices[didx];
                    string type = thisDevice.Type.Value;
                    UInt32 productCode = AmaxHelper.HexStringToUint(thisDevice.Type.ProductCode);
                    UInt32 revision = AmaxHelper.HexStringToUint(thisDevice.Type.RevisionNo);
                    string description = thisDevice.Name[0].Value;
                    if (m_supportedDeviceList.IsDeviceSupported(type, revision))
                    {
                        if (slaveInfoList.ContainsKey(type))
                        {
                            AmaxSlaveInfo asi = slaveInfoList[type];
                            if (productCode == asi.ProductCode)
                            {
                                // For example, revisions 1 and 3 of the same type and code leave
                                // revision 3, with its own ESI index and description.
                                if (revision > asi.Revision)
                                {
                                    asi.DeviceIndexInESI = didx;
                                    asi.Revision = revision;
                                    asi.Description = description;
                                }
                                slaveInfoList[type] = asi;
                            }
                        }
                        else
                        {
                            AmaxSlaveInfo asi;
                            asi.DeviceIndexInESI = didx;
                            asi.ProductCode = productCode;
                            asi.Revision = revision;
                            asi.Description = description;
                            slaveInfoList.Add(type, asi);
                        }
                    }
                }
            }

            descriptionList = new List<System.Collections.Generic.KeyValuePair<string, string>>();
            foreach (var each in slaveInfoList)
            {
                descriptionList.Add(new System.Collections.Generic.KeyValuePair<string, string>(each.Key, each.Value.Description));
            }
        }

        /// <summary>
        /// Hands back the DeviceInfo object held by the sub-device. The out-of-range and missing
        /// cases return false and leave deviceInfo unchanged.
        /// </summary>
        public bool GetDeviceInfo(int slaveIndex, ref DeviceInfo deviceInfo)
        {
            EcatSubDevice subDevice = GetEcatSubDevice(slaveIndex);
            if (subDevice != null)
            {
                deviceInfo = subDevice.GetDeviceInfo();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reflects only the outcome of the last count query made in InitSystem. It is not
        /// refreshed by RefreshSystem or by RenewConnection.
        /// </summary>
        public bool IsCommunicable
        {
            get
            {
                return m_isCommunicable;
            }
        }

        /// <summary>
        /// These two properties are read-only and set from firmware checks or from
        /// SetVirtualModbusFuncSupport. The next two properties also allow callers to override the
        /// flag directly.
        /// </summary>
        public bool IsSupportFsvWdt
        {
            get
            {
                return m_isSupportFsvWdt;
            }
        }

        public bool IsSupportHostIdleTime
        {
            get
            {
                return m_isSupportHostIdleTime;
            }
        }

        public bool IsSupportResetModule
        {
            get
            {
                return m_isSupportResetModule;
            }
            set
            {
                m_isSupportResetModule = value;
            }
        }

        public bool IsSupportDisableOutputPdo
        {
            get
            {
                return m_isSupportDisableOutputPdo;
            }
            set
            {
                m_isSupportDisableOutputPdo = value;
            }
        }

        private string m_fwVersion;
        private string m_ipAddress;
        private EtherCATConfig m_masterEniConfig;
        private SupportedDeviceList m_supportedDeviceList;
        /// <summary>
        /// Builds the list using whatever firmware version is cached at the time, which is null
        /// before RefreshSystem. Because EnsureFwVersionAndSupportedDeviceList only creates a list
        /// when none exists, a custom list set here survives later refreshes.
        /// </summary>
        public void SetCustomSupportList(List<string> SupportedDeviceList)
        {
            m_supportedDeviceList = new SupportedDeviceList(m_adamType, m_fwVersion);
            m_supportedDeviceList.Refresh(SupportedDeviceList);



        }

        /// <summary>
        /// Order matters here. The firmware version is read first because the supported list and
        /// the scanner depend on it. Every sub-device is then built into arrays that InitSystem has
        /// already sized. Capability flags must follow, since they set GroupIdOfLeadCoupler before
        /// the group ids are assigned, and the name list must exist before RefreshGroupInfo counts
        /// devices.
        /// </summary>
        public bool RefreshSystem()
        {
            int cnt = m_etherCatInfoList.Count;
            if (cnt == 0)
            {
                return false;
            }

            // Get FW version first
            this.EnsureFwVersionAndSupportedDeviceList();

            // The scanner receives whether the firmware supports vendor ids. Every later lazy
            // build in GetEcatSubDevice also goes through this scanner.
            m_deviceScanner = new DeviceScanner(m_etherCatInfoList, m_supportedDeviceList, this.CheckFwSupport(EcatSystem.FwVerSupportVendorId));
            int slaveCount = 0;
            if (!m_deviceScanner.GetSubDeviceCount(m_adamUdp, out slaveCount))
            {
                return false;
            }

            for (int i = 0; i < slaveCount; i++)
            {
                // Builds every module eagerly so that ReflashGroupIdToDeviceInfo can read each
                // coupler's group id. The scanner's count must not exceed the length InitSystem
                // allocated.
                m_deviceScanner.InitEcatModule(out m_slaveEcatModuleList[i], i, m_adamUdp, m_masterEniConfig);
            }

            ComputeFwCapabilityFlags();

            this.ReflashGroupIdToDeviceInfo(slaveCount, this.GroupIdOfLeadCoupler);
            this.ReflashSlaveNameList();
            this.RefreshGroupInfo();
            return true;
        }

        /// <summary>
        /// The version is always re-read. The default support list is created only when none
        /// exists, so a list built earlier keeps its firmware version.
        /// </summary>
        private void EnsureFwVersionAndSupportedDeviceList()
        {
            this.RefreshFwVersion();
            if (m_supportedDeviceList == null)
            {
                m_supportedDeviceList = new SupportedDeviceList(m_adamType, m_fwVersion);
                m_supportedDeviceList.Refresh(null);
            }
        }

        /// <summary>
        /// The group-id change applies to every adam type, while the other capabilities are raised
        /// only for Amax5070. The soft DI counter threshold also enables the host idle timeout.
        /// Firmware below every threshold leaves GroupIdOfLeadCoupler at 0 and InvalidGroupId at
        /// -2.
        /// </summary>
        private void ComputeFwCapabilityFlags()
        {
            if (this.CheckFwSupport(EcatSystem.FwVerGroupIdStartFrom1) == true)
            {
                this.GroupIdOfLeadCoupler = EcatSystem.GroupIdOfLeadCouplerForNewFw;
                InvalidGroupId = 0;
            }

            if (m_adamType == AdamType.Amax5070)
            {
                if (this.CheckFwSupport(EcatSystem.FwVerSupportFsvWdt) == true)
                {
                    m_isSupportFsvWdt = true;
                }

                if (this.CheckFwSupport(EcatSystem.FwVerSupportResetModule))
                {
                    m_isSupportResetModule = true;
                }

                if (this.CheckFwSupport(EcatSystem.FwVerSupportSoftDoPulseOut))
                {
                    m_isSupportSoftDoPulseOut = true;
                }

                if(this.CheckFwSupport(EcatSystem.FwVerSupportDisableOutputPdo))
                {
                    m_isSupportDisableOutputPdo = true;
                }

                if (this.CheckFwSupport(EcatSystem.FwVerSupportSoftDiCounter) == true)
                {
                    m_isSupportSoftDiCounter = true;
                    m_isSupportHostIdleTime = true;
                }
            }
        }

        /// <summary>
        /// Builds the same state as RefreshSystem from caller-chosen product codes and revisions
        /// without contacting the bus. Each selection's SlaveId is set to its list position, and
        /// couplers get their group from OverrideCouplerGroupId or -1.
        /// </summary>
        public bool BuildFromVirtualDeviceList(List<ECatModuleArg> selections)
        {
            int cnt = m_etherCatInfoList.Count;
            if (cnt == 0)
            {
                return false;
            }

            if (m_supportedDeviceList == null)
            {
                m_supportedDeviceList = new SupportedDeviceList(m_adamType, null);
                m_supportedDeviceList.Refresh(null);
            }

            int slaveCount = selections.Count;
            m_slaveEcatModuleList = new EcatSubDevice[slaveCount];
            m_slaveObjectList = new ModuleFactory[slaveCount];
            m_slaveGeneralObjectList = new object[slaveCount];

            for (int i = 0; i < slaveCount; i++)
            {
                var eachSelection = selections[i];
                eachSelection.SlaveId = i;
                BuildEcatSubDevice(eachSelection, true, out m_slaveEcatModuleList[i]);
            }

            // The lead group is fixed at 1 because no firmware version is available to decide it.
            // The same three refresh steps then run in the order RefreshSystem uses.
            this.GroupIdOfLeadCoupler = 1;
            this.ReflashGroupIdToDeviceInfo(slaveCount, this.GroupIdOfLeadCoupler);
            this.ReflashSlaveNameList();
            this.RefreshGroupInfo();

            // A fresh Modbus generator is created each time, dropping any tables from earlier
            // builds. No EtherNet/IP generator is created here.
            m_modbusTableGen = new ModbusTableGenerator();
            return true;
        }

        /// <summary>
        /// Mirrors ComputeFwCapabilityFlags for offline use. Host idle time follows the DI counter
        /// setting in the same way.
        /// </summary>
        public void SetVirtualModbusFuncSupport(bool supportDiCounter, bool supportDoPulseOut, bool supportDisableOutputPdo)
        {
            m_isSupportSoftDiCounter = supportDiCounter;
            m_isSupportHostIdleTime = supportDiCounter;
            m_isSupportSoftDoPulseOut = supportDoPulseOut;
            m_isSupportDisableOutputPdo = supportDisableOutputPdo;
        }

        /// <summary>
        /// Returns an empty list until a supported-device list exists. Otherwise it lists every ESI
        /// entry whose type matches exactly and whose revision is accepted. The "#x" prefix is
        /// stripped so that the values can go back through BuildEcatSubDevice, where
        /// GetDeviceEtherCatInfo adds it again.
        /// </summary>
        public List<ECatModuleArg> GetSupportedDeviceVersions(string productType)
        {
            List<ECatModuleArg> results = new List<ECatModuleArg>();

            if (m_supportedDeviceList == null)
            {
                return results;
            }

            int eatCnt = m_etherCatInfoList.Count;
            for (int eai = 0; eai < eatCnt; eai++)
            {
                EtherCATInfo eai_esi = m_etherCatInfoList[eai];
                string vendorName = eai_esi.Vendor.Id;
                int devicesCnt = eai_esi.Descriptions.Devices.Length;
                for (int didx = 0; didx < devicesCnt; didx++)
                {
                    EtherCATInfoDescriptionsDevice thisDevice = eai_esi.Descriptions.Devices[didx];
                    if(thisDevice.Type.Value != productType)
                    {
                        continue;
                    }
                    UInt32 revision = AmaxHelper.HexStringToUint(thisDevice.Type.RevisionNo);
                    if (m_supportedDeviceList.IsDeviceSupported(productType, revision))
                    {
                        results.Add(new ECatModuleArg()
                        {                      
                            VendorId = vendorName,
                            ProductCode = thisDevice.Type.ProductCode.Replace("#x", ""),
                            Revision = thisDevice.Type.RevisionNo.Replace("#x", "")
                        });
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Compares against the cached firmware version, which is null until RefreshFwVersion has
        /// succeeded.
        /// </summary>
        public bool CheckFwSupport(string supportedFwVersion)
        {
            return AmaxHelper.CheckFwSupport(m_fwVersion, supportedFwVersion);
        }

        /// <summary>
        /// Sends a single decimal digit, 1 when previous data should be erased and 0 otherwise.
        /// </summary>
        public bool ImageFwUpdate(bool erasePreviousData)
        {
            string command = "";
            string strRecv = "";
            int eraseFlag = erasePreviousData ? (int)1 : (int)0;
            command = "%" + 1.ToString("X02") + "MIMGU" + eraseFlag.ToString() + "\r";
            bool result = m_adamUdp.AdamTransaction(command, out strRecv);
            if (result == true)
            {
                if (strRecv.IndexOf("!") != -1)
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Clears the cached version before querying, so a failed query leaves null rather than a
        /// stale version. The stored text is the whole payload between the header and the last
        /// character.
        /// </summary>
        private bool RefreshFwVersion()
        {
            string command = "";
            string strRecv = "";
            m_fwVersion = null;
            command = "$" + 1.ToString("X02") + "FIMG" + "\r";
            bool result = m_adamUdp.AdamTransaction(command, out strRecv);
            if (result == true)
            {
                if ((strRecv.IndexOf("!") != -1) && (strRecv.Length > 4))
                {
                    int length = strRecv.Length - 4;
                    m_fwVersion = strRecv.Substring(3, length);
                    return true;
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

        /// <summary>
        /// Appends one flag per payload character to the caller's list without clearing it first.
        /// Only "1" counts as raised. For example, "!01101\r" appends true, false, true. A null
        /// list makes Add throw, which is caught and returned as false.
        /// </summary>
        public bool GetAlarmStatus(ref List<bool> statusList)
        {
            string strRecv = "";
            string command = "$01ALAGS\r";
            if (m_adamUdp.AdamTransaction(command, out strRecv) && strRecv.IndexOf("!") != -1)
            {
                try
                {
                    for (int i = 3; i < strRecv.Length - 1; i++)
                    {
                        bool alarmStatus = strRecv[i].ToString() == "1";
                        statusList.Add(alarmStatus);
                    }
                }
                catch (Exception)
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        public bool ResetSingleAlarmStatus(int alarmIndex)
        {
            string strRecv = "";
            string index_s = alarmIndex.ToString();

            // Left-pads the decimal index to three digits, so 7 becomes "007" and 42 becomes
            // "042". Indexes of three or more digits are sent unchanged.
            for (int i = index_s.Length; i < 3; i++)
            {
                index_s = "0" + index_s;
            }

            string command = $"$01ALACLR{index_s}\r";
            // Unlike most methods here, this requires the reply to equal "!01\r" exactly. A reply
            // with any extra characters counts as failure.
            if (m_adamUdp.AdamTransaction(command, out strRecv) && strRecv == "!01\r")
            {
                return true;
            }
            return false;
        }

        public bool NotifyCheckAlarmConfig()
        {
            string strRecv = "";
            // Uses the same exact-reply check as ResetSingleAlarmStatus.
            string command = "%01MCHKAL\r";
            if (m_adamUdp.AdamTransaction(command, out strRecv) && strRecv == "!01\r")
            {
                return true;
            }
            return false;
        }
    }
}
