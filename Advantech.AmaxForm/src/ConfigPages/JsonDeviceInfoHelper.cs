/*
 * Reads and writes JSON descriptions of the devices in an EcatSystem, using Newtonsoft JObject,
 * and compares device lists. A group file holds GID, TotalIOAmount, TableVersion and
 * DeviceList/AMAX, with one Dev#n object per device giving product code, revision, name and, when
 * present, the predefined PDO map. An alarm file holds TableVersion, AlarmIONum and
 * DeviceList/AMAX, with one Group<id> object per group, each holding its Dev#n objects.
 * GetCurrentDeviceList builds a list from the live system so that VerifyDeviceListMatchHelper can
 * compare it, position by position, with a list read from a file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using System.IO;
using Advantech.AmaxLib;
using Advantech.AmaxLib.Core;

namespace Advantech.AmaxForm.ConfigPages
{
    public class JsonDeviceInfoHelper
    {
        /// <summary>
        /// Node names shared by the readers and writers; the writers build Dev# and Group names by
        /// appending a number, and the readers strip these prefixes with Replace and parse the
        /// rest.
        /// </summary>
        const string jsonDeviceListNodeName = "DeviceList";
        const string jsonDeviceListAmaxNodeName = "AMAX";
        const string jsonDeviceGroupName = "Group";
        const string jsonDeviceGroupId = "GID";
        const string jsonDeviceNodeName = "Dev#";
        const string jsonDeviceNodeProductCode = "product_code";
        const string jsonDeviceNodeRevisionNum = "revision_number";
        const string jsonDeviceNodeDeviceName = "device_name";
        const string jsonDeviceNodePredefinPdoMap = "predefine_PDOmap";

        public const string jsonTableVersion = "TableVersion";
        /// <summary>
        /// Version written by both writers; the readers shown here do not check it.
        /// </summary>
        private const string defaultTableVersion = "1.0.0.0";

        /// <summary>
        /// groupId starts at -1 and the list starts empty. Any exception, such as one from a
        /// missing DeviceList node, a non-numeric Dev# suffix or product code, or an unreadable
        /// file, is caught and leaves whatever had been read so far. Devices are appended in the
        /// file's property order, not by their Dev# number.
        /// </summary>
        public static void ReadDeviceListFromConfigFile(string fileName, out int groupId, out List<FmDeviceInfo> deviceListInFile)
        {
            groupId = -1;
            deviceListInFile = new List<FmDeviceInfo>();
            try
            {
                JObject ejsoObject = JObject.Parse(File.ReadAllText(fileName));
                JObject ejsonObjList = ejsoObject.GetValue(JsonDeviceInfoHelper.jsonDeviceListNodeName).ToObject<JObject>();
                groupId = (int)ejsoObject.GetValue(JsonDeviceInfoHelper.jsonDeviceGroupId);
                if (ejsonObjList != null)
                {
                    JObject ejsonObjListAmax = ejsonObjList.GetValue(JsonDeviceInfoHelper.jsonDeviceListAmaxNodeName).ToObject<JObject>();
                    if (ejsonObjListAmax != null)
                    {
                        foreach (JProperty property in ejsonObjListAmax.Properties())
                        {
                            int deviceNumber = Convert.ToInt32(property.Name.Replace(JsonDeviceInfoHelper.jsonDeviceNodeName, ""));
                            var ejSubToken = property.Value;
                            string revisionString = (string)ejSubToken[JsonDeviceInfoHelper.jsonDeviceNodeRevisionNum];
                            string productCodeString = (string)ejSubToken[JsonDeviceInfoHelper.jsonDeviceNodeProductCode];
                            // Devices with this product code are left out of the list.
                            if (Convert.ToUInt32(productCodeString) == 0x13D0)
                            {
                                continue;
                            }
                            string deviceNameString = (string)ejSubToken[JsonDeviceInfoHelper.jsonDeviceNodeDeviceName];

                            FmDeviceInfo devInfo = new FmDeviceInfo();
                            devInfo.productCode = Convert.ToUInt32(productCodeString);
                            devInfo.revisionNumber = Convert.ToUInt32(revisionString);
                            devInfo.deviceName = deviceNameString;
                            // The PDO map may be an array of numbers, turned into upper-case hex
                            // strings so that [5632, 6656] gives "#x1600,#x1A00", or a string,
                            // which is taken as it is.
                            if (ejSubToken[JsonDeviceInfoHelper.jsonDeviceNodePredefinPdoMap] != null)
                            {
                                var val = ejSubToken[JsonDeviceInfoHelper.jsonDeviceNodePredefinPdoMap];
                                if (val is JArray)
                                {
                                    var pdoAssignValArray = ((JArray)val).ToObject<List<int>>();
                                    List<string> pdoAssignValStr = new List<string>();
                                    foreach (int pdo in pdoAssignValArray)
                                    {
                                        pdoAssignValStr.Add("#x" + pdo.ToString("X"));
                                    }
                                    devInfo.pdoAssign = string.Join(",", pdoAssignValStr.ToArray());
                                }
                                else
                                {
                                    devInfo.pdoAssign = (string)ejSubToken[JsonDeviceInfoHelper.jsonDeviceNodePredefinPdoMap];
                                }
                            }
                            deviceListInFile.Add(devInfo);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var str = ex.Message;
            }
        }
        /// <summary>
        /// Reads every Group&lt;n&gt; object under DeviceList/AMAX and returns the devices of all
        /// groups in file order. Each device is tagged with the group id parsed from its group name
        /// and a slot id from DeviceNumberToSlotId, so Group2/Dev#3 gives groupID 2 and slotID 2.
        /// The PDO map is not read here. Exceptions are caught and leave the list as read so far.
        /// </summary>
        public static void ReadAlarmDeviceListFromConfigFile(string fileName, out List<FmDeviceInfo> deviceListInFile)
        {
            deviceListInFile = new List<FmDeviceInfo>();
            try
            {
                JObject ejsonObjectTop = JObject.Parse(File.ReadAllText(fileName));
                JObject ejsoObject = ejsonObjectTop.GetValue(JsonDeviceInfoHelper.jsonDeviceListNodeName).ToObject<JObject>();
                if (ejsoObject != null)
                {
                    JObject ejsonObjList = ejsoObject.GetValue(JsonDeviceInfoHelper.jsonDeviceListAmaxNodeName).ToObject<JObject>();
                    if (ejsonObjList != null)
                    {
                        foreach (JProperty groupProperty in ejsonObjList.Properties())
                        {
                            int groupIdStr = Convert.ToInt32(groupProperty.Name.Replace(JsonDeviceInfoHelper.jsonDeviceGroupName, ""));
                            JToken tokenGroup = ejsonObjList.GetValue(groupProperty.Name);
                            JObject ejsonObjListAmax = tokenGroup.ToObject<JObject>();
                            if (ejsonObjListAmax != null)
                            {
                                foreach (JProperty property in ejsonObjListAmax.Properties())
                                {
                                    int deviceNumber = Convert.ToInt32(property.Name.Replace(JsonDeviceInfoHelper.jsonDeviceNodeName, ""));
                                    var ejSubToken = property.Value;
                                    string revisionString = (string)ejSubToken[JsonDeviceInfoHelper.jsonDeviceNodeRevisionNum];
                                    string productCodeString = (string)ejSubToken[JsonDeviceInfoHelper.jsonDeviceNodeProductCode];
                                    string deviceNameString = (string)ejSubToken[JsonDeviceInfoHelper.jsonDeviceNodeDeviceName];

                                    FmDeviceInfo devInfo = new FmDeviceInfo();
                                    devInfo.productCode = Convert.ToUInt32(productCodeString);
                                    devInfo.revisionNumber = Convert.ToUInt32(revisionString);
                                    devInfo.deviceName = deviceNameString;
                                    devInfo.groupID = groupIdStr;
                                    devInfo.slotID = DeviceNumberToSlotId(groupIdStr, deviceNumber);
                                    deviceListInFile.Add(devInfo);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var str = ex.Message;
            }
        }
        /// <summary>
        /// Lists match only when their counts are equal and, at each index, the revision, product
        /// code and PDO assignment are equal; device names are ignored. PDO strings are compared
        /// after upper-casing, with null treated as empty, so "#x1a00" equals "#x1A00" and null
        /// equals an empty string.
        /// </summary>
        public static bool VerifyDeviceListMatchHelper(List<FmDeviceInfo> deviceInfoNow, List<FmDeviceInfo> deviceInfoInFile)
        {
            bool isMatched = true;
            if (deviceInfoInFile.Count != deviceInfoNow.Count)
            {
                isMatched = false;
                return isMatched;
            }
            for (int i = 0; i < deviceInfoNow.Count; i++)
            {
                string strPdoInfileUpper = deviceInfoInFile[i].pdoAssign?.ToUpper() ?? string.Empty;
                string strPdoNowUpper = deviceInfoNow[i].pdoAssign?.ToUpper() ?? string.Empty;
                if ((deviceInfoInFile[i].revisionNumber != deviceInfoNow[i].revisionNumber) ||
                    (deviceInfoInFile[i].productCode != deviceInfoNow[i].productCode) ||
                    (strPdoInfileUpper != strPdoNowUpper))
                {
                    isMatched = false;
                    break;
                }
            }
            return isMatched;
        }

        /// <summary>
        /// Adds the group's device list to json and returns how many devices it wrote. Only
        /// error-free devices with no group-id conflict and the given GroupId are written, numbered
        /// Dev#0, Dev#1 and so on in sub-device order, with no gaps for skipped ones. With no
        /// sub-devices at all it returns 0 and leaves json untouched; otherwise json must not
        /// already hold GID, TotalIOAmount, TableVersion or DeviceList, because JObject.Add throws
        /// on a duplicate name.
        /// </summary>
        public static int GenerateDeviceJsonObject(int groupId, EcatSystem EcatSystem, JObject json)
        {
            int tempDeviceNumber = 0;
            int subDeviceCount = EcatSystem.GetSubDeviceCount();
            if (subDeviceCount == 0)
                return tempDeviceNumber;

            var jsonDevGroupSubObj = new JObject();
            var jsonDevGroupObj = new JObject();
            for (int i = 0; i < subDeviceCount; i++)
            {
                EcatSubDevice ecatSubDevice = EcatSystem.GetEcatSubDevice(i);
                DeviceInfo devInfo = ecatSubDevice.GetDeviceInfo();
                if ((devInfo.CurrentState == ErrSubDeviceState.ErrorFree) && !devInfo.IsGroupIdComplict && (devInfo.GroupId == groupId))
                {
                    var jsonDevSubObj = new JObject()
                    {
                        { jsonDeviceNodeProductCode, devInfo.ProductCode },
                        { jsonDeviceNodeRevisionNum, devInfo.Revision },
                        { jsonDeviceNodeDeviceName, devInfo.ProductType },
                    };
                    // Written as an array of integers, the form ReadDeviceListFromConfigFile turns
                    // into #x hex strings.
                    if (devInfo.IsPreDefineSupported || devInfo.IsSlotsSupported)
                    {
                        var pdoAssignArray = new JArray(ecatSubDevice.GetPdoAssignmentInt());
                        jsonDevSubObj[jsonDeviceNodePredefinPdoMap] = pdoAssignArray;
                    }

                    jsonDevGroupSubObj.Add(string.Format("{0}{1}", jsonDeviceNodeName, tempDeviceNumber), jsonDevSubObj);
                    tempDeviceNumber++;
                }
            }
            json.Add(JsonDeviceInfoHelper.jsonDeviceGroupId, groupId);
            json.Add("TotalIOAmount", tempDeviceNumber);
            json.Add(JsonDeviceInfoHelper.jsonTableVersion, defaultTableVersion);

            jsonDevGroupObj.Add(jsonDeviceListAmaxNodeName, jsonDevGroupSubObj);
            json.Add(jsonDeviceListNodeName, jsonDevGroupObj);
            return tempDeviceNumber;
        }

        /// <summary>
        /// Writes the device lists of all groups, one Group&lt;id&gt; object per distinct group id,
        /// in the order first seen. Unlike GenerateDeviceJsonObject, this includes devices whatever
        /// their error state and leaves out only group-id conflicts; it writes no PDO map, GID or
        /// total. Dev# numbering restarts at 0 in each group, and a group with no matching devices
        /// still gets an empty object.
        /// </summary>
        public static void AlarmJsonObject(int alarmNum, EcatSystem EcatSystem, JObject json)
        {
            int tempDeviceNumber;
            int subDeviceCount = EcatSystem.GetSubDeviceCount();
            var jsonDevGroupObj = new JObject();
            List<int> groupList = new List<int>();
            foreach (var group in EcatSystem.GetGroupInfoList())
            {
                if (!groupList.Contains(group.GroupId))
                {
                    groupList.Add(group.GroupId);
                }
            }
            foreach (var intKey in groupList)
            {
                var jsonDevGroupSubObj = new JObject();
                tempDeviceNumber = 0;
                for (int i = 0; i < subDeviceCount; i++)
                {
                    DeviceInfo devInfo = EcatSystem.GetEcatSubDevice(i).GetDeviceInfo();
                    if (!devInfo.IsGroupIdComplict && (devInfo.GroupId == intKey))
                    {
                        var jsonDevSubObj = new JObject()
                        {
                            { jsonDeviceNodeProductCode, devInfo.ProductCode },
                            { jsonDeviceNodeRevisionNum, devInfo.Revision },
                            { jsonDeviceNodeDeviceName, devInfo.ProductType },
                        };
                        jsonDevGroupSubObj.Add(string.Format("{0}{1}", jsonDeviceNodeName, tempDeviceNumber), jsonDevSubObj);
                        tempDeviceNumber++;
                    }
                }
                jsonDevGroupObj.Add(string.Format("{0}{1}", jsonDeviceGroupName, intKey), jsonDevGroupSubObj);
            }
            {
                json.Add(JsonDeviceInfoHelper.jsonTableVersion, defaultTableVersion);
                json.Add("AlarmIONum", alarmNum);
            }
            var jsonDevGroupSubObj2 = new JObject();
            jsonDevGroupSubObj2.Add(jsonDeviceListAmaxNodeName, jsonDevGroupObj);
            json.Add(jsonDeviceListNodeName, jsonDevGroupSubObj2);
        }

        /// <summary>
        /// Builds the live list to compare with a file: every sub-device without a group-id
        /// conflict, or only those of groupId when specifyGroup is true; groupId is ignored
        /// otherwise. Unlike GenerateDeviceJsonObject it does not filter on error state. The PDO
        /// assignment is read as a string, and only for devices that support predefined PDOs or
        /// slots.
        /// </summary>
        public static List<FmDeviceInfo> GetCurrentDeviceList(EcatSystem EcatSystem, bool specifyGroup, int groupId = 0)
        {
            int subDeviceCount = EcatSystem.GetSubDeviceCount();
            List<FmDeviceInfo> tempDeviceList = new List<FmDeviceInfo>();
            for (int i = 0; i < subDeviceCount; i++)
            {
                EcatSubDevice ecatSubDevice = EcatSystem.GetEcatSubDevice(i);
                DeviceInfo devInfo = ecatSubDevice.GetDeviceInfo();
                if (!devInfo.IsGroupIdComplict)
                {
                    if (!specifyGroup || devInfo.GroupId == groupId)
                    {
                        FmDeviceInfo subDevice = new FmDeviceInfo()
                        {
                            productCode = devInfo.ProductCode,
                            revisionNumber = devInfo.Revision,
                            deviceName = devInfo.ProductType,
                        };

                        if (devInfo.IsPreDefineSupported || devInfo.IsSlotsSupported)
                        {
                            subDevice.pdoAssign = ecatSubDevice.Pdo.GetPdoAssignment();
                        }
                        tempDeviceList.Add(subDevice);
                    }
                }
            }
            return tempDeviceList;
        }
        /// <summary>
        /// Group 1 uses slot ids as device numbers, while other groups shift by one, so group 3,
        /// slot 0 is device 1; DeviceNumberToSlotId is the inverse.
        /// </summary>
        public static int SlotIdToDeviceNumber(int groupId, int slotId)
        {
            if (groupId == 1)
                return slotId;
            return slotId + 1;
        }
        /// <summary>
        /// Inverse of SlotIdToDeviceNumber: group 1 is unchanged and other groups subtract one, so
        /// device 1 is slot 0.
        /// </summary>
        public static int DeviceNumberToSlotId(int groupId, int deviceNumber)
        {
            if (groupId == 1)
                return deviceNumber;
            return deviceNumber - 1;
        }
    }
}
