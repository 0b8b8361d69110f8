/*
 * Decodes fixed 16-byte audit event records into EventLogRecord objects with readable names,
 * categories and messages. TryParseRecord splits each record into fields: a big-endian FILETIME
 * timestamp in bytes 0-7, the event id in byte 8, a packed user and result byte in byte 9, four
 * remark bytes in 10-13 and a big-endian CRC in 14-15. The record is rejected unless CalculateCrc
 * over the rebuilt first 14 bytes matches the stored CRC. The event id then drives the EventIdMap
 * lookup for name and description, the per-event switch in GetEventMessage that interprets the
 * remark bytes, and a range test that picks the category and type. User ids become names through
 * the caller's AccountLevel list via GetUserNameById.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Advantech.AdamForm.AdamRestfulLib
{
    public static class EventLogParser
    {
        /// <summary>
        /// Each value is the raw id byte found at record offset 8. The high nibble groups related
        /// events, and GetEventCatalogAndType relies on that grouping: for example, every 0x4x id
        /// is a configuration change.
        /// </summary>
        public enum EventLogId : byte
        {
            UserCreate = 0x01,
            UserDelete = 0x02,
            UserLogin = 0x03,
            UserLogout = 0x04,
            PasswordChange = 0x05,

            UnauthorizedRequest = 0x10,
            InvalidRequest = 0x11,

            SystemStart = 0x20,
            LinkUp = 0x21,
            LinkDown = 0x22,

            ConfigImport = 0x30,
            ConfigExport = 0x31,

            IpConfChange = 0x40,
            SubnetConfChange = 0x41,
            GatewayConfChange = 0x42,
            SecurityModeChange = 0x43,
            FeatureEnable = 0x44,
            ResetToFactoryDefault = 0x45,

            AuditLogClear = 0x50,
            AuditLogOverwrite = 0x51
        }

        /// <summary>
        /// Keyed by the raw byte rather than the enum so a lookup works directly on record byte 8.
        /// An id with no entry gets "UNKNOWN" as its name and an empty description.
        /// </summary>
        private static readonly Dictionary<byte, (string Name, string Description)> EventIdMap =
            new Dictionary<byte, (string Name, string Description)>
            {
                { (byte)EventLogId.UserCreate, ("USER_CREATE", "New user created") },
                { (byte)EventLogId.UserDelete, ("USER_DELETE", "User removed") },
                { (byte)EventLogId.UserLogin, ("USER_LOGIN", "User login") },
                { (byte)EventLogId.UserLogout, ("USER_LOGOUT", "User logout") },
                { (byte)EventLogId.PasswordChange, ("PASSWORD_CHANGE", "User password changed") },

                { (byte)EventLogId.UnauthorizedRequest, ("UNAUTHORIZED_REQUEST", "Unauthorized request") },
                { (byte)EventLogId.InvalidRequest, ("INVALID_REQUEST", "Invalid request") },

                { (byte)EventLogId.SystemStart, ("SYSTEM_START", "System startup") },
                { (byte)EventLogId.LinkUp, ("LINK_UP", "Network link up") },
                { (byte)EventLogId.LinkDown, ("LINK_DOWN", "Network link down") },

                { (byte)EventLogId.ConfigImport, ("CONFIG_IMPORT", "Configuration imported") },
                { (byte)EventLogId.ConfigExport, ("CONFIG_EXPORT", "Configuration exported") },

                { (byte)EventLogId.IpConfChange, ("IP_CONF_CHANGE", "IP changed") },
                { (byte)EventLogId.SubnetConfChange, ("SUBNET_CONF_CHANGE", "Subnet mask changed") },
                { (byte)EventLogId.GatewayConfChange, ("GATEWAY_CONF_CHANGE", "Gateway changed") },
                { (byte)EventLogId.SecurityModeChange, ("SECURITY_MODE_CHANGE", "Security mode changed") },
                { (byte)EventLogId.FeatureEnable, ("FEATURE_ENABLE", "Feature enabled/disabled") },
                { (byte)EventLogId.ResetToFactoryDefault, ("RESET_TO_FACTORY_DEFAULT", "Factory default reset") },

                { (byte)EventLogId.AuditLogClear, ("AUDIT_LOG_CLEAR", "Audit log cleared") },
                { (byte)EventLogId.AuditLogOverwrite, ("AUDIT_LOG_OVERWRITE", "Audit log overwritten") },
            };

        // 常當使用者建立事件內容
        private static readonly Dictionary<byte, string> UserCreatePermissionMap = new Dictionary<byte, string>
        {
            { 1, "admin" },
            { 2, "user" }
        };

        // ==== 事件發生時的服務請求來源 ====
        private static readonly Dictionary<byte, string> ServiceReasonCodeMap = new Dictionary<byte, string>
        {
            { 1, "Modbus" },
            { 2, "SNMP v1" },
            { 3, "GCL" },
            { 4, "ADAM MQTT" },
            { 5, "Edgehub" }
        };

        private static readonly DateTimeOffset TimestampMin = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);
        private static readonly DateTimeOffset TimestampMax = new DateTimeOffset(2100, 1, 1, 0, 0, 0, TimeSpan.Zero);
        /// <summary>
        /// Every record passed to TryParseRecord must be exactly this long. Shorter or longer
        /// arrays are rejected before any byte is read.
        /// </summary>
        public const int RecordLengthBytes = 16;


        /// <summary>
        /// Returns false, with parsed left null, for a null or wrong-length record, a CRC mismatch,
        /// or any exception thrown while decoding. The account list is used only to turn user ids
        /// into names, and a null list is accepted.
        /// </summary>
        public static bool TryParseRecord(byte[] record, List<AccountLevel> accountLevelList, out EventLogRecord parsed)
        {
            parsed = null;
            if (record == null || record.Length != RecordLengthBytes)
            {
                return false;
            }
            try
            {
                // Decoding reads from a clone, and the remark array stored in the result is a
                // further four-byte copy. Later changes to the caller's array therefore do not
                // reach the parsed record.
                var copyRecord = (byte[])record.Clone();
                // Bytes 0-7 give the raw timestamp and its local-time conversion. The conversion
                // can throw, and the catch below turns that into false.
                GetTimeStampInfo(copyRecord, out var tsRaw, out var tsLocal);
                byte eventId = copyRecord[8];
                var sourceInfo = copyRecord[9];
                // The user id decoded here is stored on the record, but the messages below take
                // their subject user from remark byte 0 instead.
                bool eventResult = GetUserAndEventResult(sourceInfo, out var userId);

                var remark = new byte[4];
                Array.Copy(copyRecord, 10, remark, 0, 4);

                // The stored CRC is big-endian: bytes 0x4B then 0x37 read as 0x4B37.
                ushort crc = ReadUInt16BigEndian(copyRecord, 14);

                // The whole of byte 9 is passed, not just the user nibble, so both the user id and
                // the result flag are covered by the check.
                var crcResult = CheckCrc(tsRaw, eventId, sourceInfo, remark, crc);
                if (crcResult == false)
                    return false;

                // An id missing from the maps still parses. It yields "UNKNOWN", an empty
                // description and an empty message, and gets a category from its id range.
                string eventName = GetEventName(eventId);
                string eventDescription = GetEventDescription(eventId);
                string eventMessage = GetEventMessage(eventId, eventResult, accountLevelList, remark);
                string catalog = GetEventCatalogAndType(eventId, out var type);

                parsed = new EventLogRecord
                {
                    TimestampRaw = tsRaw,
                    TimestampLocalTime = tsLocal,
                    EventId = eventId,
                    EventResult = eventResult,
                    UserId = userId,
                    RemarkBytes = remark,
                    Crc = crc,
                    EventName = eventName,
                    EventDescription = eventDescription,
                    EventMessage = eventMessage,
                    EventCatalog = catalog,
                    EventType = type,
                };
                return true;
            }
            catch (Exception)
            {
                // Any exception during decoding is reported as an unparsable record rather than
                // propagated to the caller.
                return false;
            }
        }

        /// <summary>
        /// userId is the high nibble, so only 0-15 fit, and 0 later maps to "System". Bit 3 (0x08)
        /// is the result flag, and bits 0-2 are ignored. Example: 0xA8 gives userId 10 and true,
        /// while 0xA0 gives 10 and false.
        /// </summary>
        private static bool GetUserAndEventResult(byte sourceInfo, out byte userId)
        {
            userId = (byte)(sourceInfo >> 4);
            return (sourceInfo & 0x08) != 0;
        }

        /// <summary>
        /// Id 0 always means "System". Otherwise each level's Accounts are scanned and the first
        /// match's name is returned, or an empty string if that name is null. With no match or a
        /// null list the id is shown in hex, so id 5 becomes "0x05(Deleted)".
        /// </summary>
        public static string GetUserNameById(List<AccountLevel> accountLevelList, byte userId)
        {
            string userName = string.Empty;
            if (userId == 0)
            {
                userName = "System";
                return userName;
            }

            if (accountLevelList != null)
            {
                foreach (var account in accountLevelList)
                {
                    foreach (var userInfo in account.Accounts)
                    {
                        if (userInfo.UserId == userId)
                            return userInfo.UserName ?? string.Empty;
                    }
                }
            }

            if (userName == string.Empty)
                userName = $"0x{userId:X2}(Deleted)";

            return userName;
        }

        /// <summary>
        /// Rebuilds the 14 covered bytes from their decoded parts and compares their CRC-16 with
        /// crc. The userId argument is written unchanged as byte 9. BitConverter writes tsRaw in
        /// the machine's byte order, so on a little-endian host the eight timestamp bytes enter the
        /// CRC least significant first. Callers must pass values exactly as TryParseRecord does to
        /// get the same result.
        /// </summary>
        public static bool CheckCrc(ulong tsRaw, byte eventId, byte userId, byte[] remarkBytes, ushort crc)
        {
            byte[] eventLog = new byte[16];
            var tsRawBytes = BitConverter.GetBytes(tsRaw);
            Array.Copy(tsRawBytes, 0, eventLog, 0, 8);
            eventLog[8] = eventId;
            eventLog[9] = userId;
            // remarkBytes needs at least four bytes, or Array.Copy throws.
            Array.Copy(remarkBytes, 0, eventLog, 10, 4);

            if (eventLog == null || eventLog.Length < 3)
            {
                return false;
            }

            // Only bytes 0-13 are covered; bytes 14 and 15 would hold the CRC itself and are left
            // zero here.
            ushort calculatedCrc = CalculateCrc(eventLog, 14);
            return calculatedCrc == crc;
        }

        /// <summary>
        /// This is CRC-16 in the Modbus RTU form: initial value 0xFFFF, reflected polynomial
        /// 0xA001, bits taken least significant first, and no final XOR. Over the ASCII text
        /// "123456789" it gives 0x4B37. Only the first length bytes are used, and a length of zero
        /// or less returns 0xFFFF unchanged.
        /// </summary>
        public static ushort CalculateCrc(byte[] data, int length)
        {
            if (data == null)
                throw new ArgumentNullException("data");
            if (length > data.Length)
                throw new ArgumentOutOfRangeException("length", "長度不可大於陣列實際大小");

            ushort crc = 0xFFFF; // 初始值

            for (int i = 0; i < length; i++)
            {
                // Each byte is XORed into the low eight bits and then shifted out one bit at a
                // time. Whenever the bit falling off is 1, the polynomial is XORed in.
                crc ^= data[i];
                for (int j = 0; j < 8; j++)
                {
                    if ((crc & 0x0001) != 0)
                        crc = (ushort)((crc >> 1) ^ 0xA001);
                    else
                        crc >>= 1;
                }
            }

            return crc;
        }

        /// <summary>
        /// Ids absent from EventIdMap yield "UNKNOWN" rather than throwing.
        /// </summary>
        private static string GetEventName(byte eventId)
        {
            if (EventIdMap.TryGetValue(eventId, out var eventInfo))
                return eventInfo.Name;
            return "UNKNOWN";
        }

        /// <summary>
        /// Unlike GetEventName, an unknown id gives an empty string here.
        /// </summary>
        private static string GetEventDescription(byte eventId)
        {
            if (EventIdMap.TryGetValue(eventId, out var eventInfo))
                return eventInfo.Description;
            return string.Empty;
        }

        /// <summary>
        /// Serves user-creation events. Remark byte 0 is the new user's id and remark byte 1 the
        /// granted level: 1 maps to "admin", 2 to "user", and any other value to "unknown".
        /// </summary>
        private static void GetUserInfo(List<AccountLevel> accountLevelList, byte[] remarkBytes, out string userName, out string Perm)
        {
            byte userid = remarkBytes[0];
            userName = GetUserNameById(accountLevelList, userid);

            byte userLevel = remarkBytes[1];
            Perm = UserCreatePermissionMap.TryGetValue(userLevel, out var level) ? level : "unknown";
        }

        /// <summary>
        /// The meaning of the remark bytes depends on the event, so each case reads them its own
        /// way and returns directly. Ids outside the enum fall to the default empty string. The
        /// address cases read all four remark bytes.
        /// </summary>
        private static string GetEventMessage(byte eventId, bool eventResult, List<AccountLevel> accountLevelList, byte[] remarkBytes)
        {
            string eventMsg = "";
            switch ((EventLogId)eventId)
            {
                case EventLogId.UserCreate:
                    string userName = "";
                    string perm = "";
                    GetUserInfo(accountLevelList, remarkBytes, out userName, out perm);
                    if (eventResult)
                        eventMsg = "User " + userName + " was created and granted " + perm + " access.";
                    else
                        eventMsg = "User " + userName + " creation failed.";
                    return eventMsg;

                case EventLogId.UserDelete:
                    // As in the other user events, the subject user comes from remark byte 0, not
                    // from the user id in record byte 9.
                    byte userid = remarkBytes[0];
                    string user = GetUserNameById(accountLevelList, userid);
                    if (eventResult)
                        eventMsg = "User " + user + " was deleted.";
                    else
                        eventMsg = "User " + user + " deletion failed.";
                    return eventMsg;

                case EventLogId.UserLogin:
                    string userNameLogin = GetUserNameById(accountLevelList, remarkBytes[0]);
                    eventMsg = "User " + userNameLogin + " login" + (eventResult ? " succeeded" : " failed");
                    return eventMsg;

                case EventLogId.UserLogout:
                    string userNameLogout = GetUserNameById(accountLevelList, remarkBytes[0]);
                    eventMsg = "User " + userNameLogout + " logout" + (eventResult ? " succeeded" : " failed");
                    return eventMsg;

                case EventLogId.PasswordChange:
                    string userNamePasswordChange = GetUserNameById(accountLevelList, remarkBytes[0]);
                    eventMsg = "User " + userNamePasswordChange + " password change" + (eventResult ? " succeeded" : " failed");
                    return eventMsg;

                case EventLogId.UnauthorizedRequest:
                    // The remark byte is printed as raw hex with no table applied, so 0x1F prints
                    // "code=0x1F".
                    eventMsg = $"Unauthorized request, code=0x{remarkBytes[0]:X2}";
                    return eventMsg;

                case EventLogId.InvalidRequest:
                    eventMsg = $"Invalid request, code=0x{remarkBytes[0]:X2}";
                    return eventMsg;

                case EventLogId.SystemStart:
                    eventMsg = "System started";
                    return eventMsg;

                case EventLogId.LinkUp:
                    eventMsg = "Network link up";
                    return eventMsg;

                case EventLogId.LinkDown:
                    eventMsg = "Network link down";
                    return eventMsg;

                case EventLogId.ConfigImport:
                    eventMsg = "Configuration import" + (eventResult ? " succeeded" : " failed");
                    return eventMsg;

                case EventLogId.ConfigExport:
                    eventMsg = "Configuration export" + (eventResult ? " succeeded" : " failed");
                    return eventMsg;

                case EventLogId.IpConfChange:
                    string IpConf = $"{remarkBytes[0]}.{remarkBytes[1]}.{remarkBytes[2]}.{remarkBytes[3]}";
                    eventMsg = "Updating the IP to " + IpConf + (eventResult ? " succeeded" : " failed");
                    return eventMsg;

                case EventLogId.SubnetConfChange:
                    // Uses the same four-byte address layout as the IP case.
                    string SubnetConf = $"{remarkBytes[0]}.{remarkBytes[1]}.{remarkBytes[2]}.{remarkBytes[3]}";
                    eventMsg = "Updating the Subnet to " + SubnetConf + (eventResult ? " succeeded" : " failed");
                    return eventMsg;

                case EventLogId.GatewayConfChange:
                    string gatewayConf = $"{remarkBytes[0]}.{remarkBytes[1]}.{remarkBytes[2]}.{remarkBytes[3]}";
                    eventMsg = "Updating the Gateway to " + gatewayConf + (eventResult ? " succeeded" : " failed");
                    return eventMsg;

                case EventLogId.SecurityModeChange:
                    // A remark byte 0 equal to 1 reads as enabled; any other value reads as
                    // disabled.
                    eventMsg = "Changing the security mode to" + (remarkBytes[0] == 1 ? "enabled" : "disabled") + (eventResult ? " succeeded" : " failed");
                    return eventMsg;

                case EventLogId.FeatureEnable:
                    // Only feature code 1 has a name, and other codes print as hex, so 0x07
                    // becomes "Unknown(0x07)". A remark byte 1 equal to 1 means enabling; any
                    // other value means disabling.
                    var feature = remarkBytes[0] == 1 ? "FeatureX" : $"Unknown(0x{remarkBytes[0]:X2})";
                    eventMsg = (remarkBytes[1] == 1 ? "Enabling" : "Disabling") + " " + feature + (eventResult ? " succeeded" : " failed");
                    return eventMsg;

                case EventLogId.ResetToFactoryDefault:
                    eventMsg = "Reset to factory default" + (eventResult ? " succeeded" : " failed");
                    return eventMsg;

                case EventLogId.AuditLogClear:
                    eventMsg = "Audit log cleared" + (eventResult ? " succeeded" : " failed");
                    return eventMsg;

                case EventLogId.AuditLogOverwrite:
                    eventMsg = "Audit log overwritten" + (eventResult ? " succeeded" : " failed");
                    return eventMsg;

                default:
                    return "";
            }
        }

        /// <summary>
        /// Writes each byte as two uppercase hex digits with no separator, using the invariant
        /// culture: {0x0A, 0xFF} gives "0AFF". Null or empty input gives an empty string.
        /// </summary>
        private static string ToHex(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0)
            {
                return string.Empty;
            }
            return string.Concat(bytes.Select(b => b.ToString("X2", CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Reads two bytes, most significant first: 0x12 at offset and 0x34 after it give 0x1234.
        /// </summary>
        private static ushort ReadUInt16BigEndian(byte[] data, int offset)
        {
            return (ushort)((data[offset] << 8) | data[offset + 1]);
        }
        /// <summary>
        /// Reads four bytes, most significant first: 01 02 03 04 give 0x01020304.
        /// </summary>
        private static uint ReadUInt32BigEndian(byte[] data, int offset)
        {
            return ((uint)data[offset] << 24) | ((uint)data[offset + 1] << 16) |
                   ((uint)data[offset + 2] << 8) | data[offset + 3];
        }

        /// <summary>
        /// The raw value is assembled big-endian from bytes 0-7 and treated as a Windows FILETIME,
        /// a count of 100-nanosecond ticks from the FILETIME epoch. FromFileTime throws for values
        /// it cannot represent. That includes any raw value above long.MaxValue, which the cast
        /// turns negative.
        /// </summary>
        private static void GetTimeStampInfo(byte[] data, out ulong timeStampRaw, out DateTimeOffset timeStampLocal)
        {
            if (data == null || data.Length < 8)
                throw new ArgumentException("Input data must be at least 8 bytes.", nameof(data));

            timeStampRaw = ((ulong)data[0] << 56) | ((ulong)data[1] << 48) | ((ulong)data[2] << 40) | ((ulong)data[3] << 32) |
                               ((ulong)data[4] << 24) | ((ulong)data[5] << 16) | ((ulong)data[6] << 8) | data[7];

            // ToLocalTime converts to the machine's local zone, so the same record shows different
            // clock times on hosts in different zones. TimestampRaw keeps the zone-free value.
            timeStampLocal = DateTimeOffset.FromFileTime((long)timeStampRaw).ToLocalTime();
        }

        /// <summary>
        /// Category and type come only from the id's high nibble, so they are set even for ids
        /// missing from EventIdMap. For example, 0x0A gives "Access Control"/"Authentication" and
        /// 0x43 gives "Configuration Changes"/"Configuration Update". Anything from 0x60 up gives
        /// "Unknown Category"/"Unknown".
        /// </summary>
        internal static string GetEventCatalogAndType(byte eventId, out string eventType)
        {
            eventType = "";
            if (eventId >= 0x00 && eventId <= 0x0F)
            {
                eventType = "Authentication";
                return "Access Control";
            }
            else if (eventId >= 0x10 && eventId <= 0x1F)
            {
                eventType = "Request Handling";
                return "Request Errors";
            }
            else if (eventId >= 0x20 && eventId <= 0x2F)
            {
                eventType = "System State Change";
                return "Control System Events";
            }
            else if (eventId >= 0x30 && eventId <= 0x3F)
            {
                eventType = "Backup/Restore Operation";
                return "Backup and Restore Events";
            }
            else if (eventId >= 0x40 && eventId <= 0x4F)
            {
                eventType = "Configuration Update";
                return "Configuration Changes";
            }
            else if (eventId >= 0x50 && eventId <= 0x5F)
            {
                eventType = "Audit Log Management";
                return "Audit Log Events";
            }
            else
            {
                eventType = "Unknown";
                return "Unknown Category";
            }
        }
    }
}
