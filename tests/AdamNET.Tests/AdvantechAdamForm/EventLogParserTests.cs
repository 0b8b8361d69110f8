/*
 * Checks the event log parser's record format, CRC and user-name lookup, and the event log
 * presenter's paging against a fake HTTP client. BuildRecord produces 16-byte records that the
 * parser accepts, with the CRC computed the way the parser checks it, so one flipped bit is enough
 * to make a record fail. The paging case serves 1050 numbered records and follows the presenter
 * from its first page of 1000 to the remaining 50.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Advantech.AdamForm.AdamRestfulLib;
using Advantech.AdamForm.SecureMode.TabEventLog;
using Xunit;

namespace AdamNET.Tests.AdvantechAdamForm
{
    public class EventLogParserTests
    {
        // A record as the device sends it: big-endian timestamp, event id, source byte (user in
        // the high nibble, result in bit 3), remark, then the CRC the parser checks.
        private static byte[] BuildRecord(ulong timestamp, byte eventId, byte source, byte[] remark)
        {
            // Bytes 0-7 hold the timestamp, 8 the event id, 9 the source, 10-13 the remark and
            // 14-15 the CRC.
            var record = new byte[16];
            for (int i = 0; i < 8; i++)
                record[i] = (byte)(timestamp >> (56 - 8 * i));
            record[8] = eventId;
            record[9] = source;
            Array.Copy(remark, 0, record, 10, 4);
            // The CRC input holds the timestamp in BitConverter's byte order, not the wire order
            // written above, followed by bytes 8 to 13; only its first 14 bytes are passed.
            var crcInput = new byte[16];
            Array.Copy(BitConverter.GetBytes(timestamp), 0, crcInput, 0, 8);
            Array.Copy(record, 8, crcInput, 8, 6);
            ushort crc = EventLogParser.CalculateCrc(crcInput, 14);
            // The CRC is stored high byte first.
            record[14] = (byte)(crc >> 8);
            record[15] = (byte)crc;
            return record;
        }

        /// <summary>
        /// A Windows file time counted in UTC, so the parsed value can be compared in universal
        /// time.
        /// </summary>
        private static readonly ulong Timestamp = (ulong)new DateTime(2024, 5, 1, 12, 0, 0, DateTimeKind.Utc).ToFileTimeUtc();

        [Fact]
        public void ParsesLoginRecordWithUserAndResult()
        {
            var accounts = new List<AccountLevel>
            {
                new AccountLevel { Level = "admin", Accounts = new List<AccountInfo> { new AccountInfo { UserId = 3, UserName = "alice" } } },
            };
            // Source 0x38 has 3 in the high nibble, the user id, and bit 3 (0x08) set, a
            // successful result.
            byte[] record = BuildRecord(Timestamp, (byte)EventLogParser.EventLogId.UserLogin, 0x38, new byte[4]);

            Assert.True(EventLogParser.TryParseRecord(record, accounts, out EventLogRecord parsed));
            Assert.Equal("USER_LOGIN", parsed.EventName);
            Assert.Equal(3, parsed.UserId);
            Assert.True(parsed.EventResult);
            Assert.Equal(Timestamp, parsed.TimestampRaw);
            // Converting the parsed local time back to UTC must give the same instant the raw
            // value was built from.
            Assert.Equal(new DateTimeOffset(2024, 5, 1, 12, 0, 0, TimeSpan.Zero), parsed.TimestampLocalTime.Value.ToUniversalTime());
        }

        [Fact]
        public void RejectsDamagedOrShortRecords()
        {
            byte[] record = BuildRecord(Timestamp, (byte)EventLogParser.EventLogId.LinkUp, 0x08, new byte[4]);
            // Flipping a remark bit leaves the stored CRC stale, so the record is refused and the
            // out value is null; a 15-byte buffer and null are refused as well.
            record[12] ^= 0x01;

            Assert.False(EventLogParser.TryParseRecord(record, null, out EventLogRecord damaged));
            Assert.Null(damaged);
            Assert.False(EventLogParser.TryParseRecord(new byte[15], null, out _));
            Assert.False(EventLogParser.TryParseRecord(null, null, out _));
        }

        [Fact]
        public void CrcIsTheModbusCrc()
        {
            // 01 03 00 00 00 01 is a Modbus read request; its CRC goes on the wire as 84 0A.
            Assert.Equal(0x0A84, EventLogParser.CalculateCrc(new byte[] { 0x01, 0x03, 0x00, 0x00, 0x00, 0x01 }, 6));
            // With no bytes the CRC stays at its start value 0xFFFF; a length past the end of the
            // buffer throws.
            Assert.Equal(0xFFFF, EventLogParser.CalculateCrc(new byte[2], 0));
            Assert.Throws<ArgumentOutOfRangeException>(() => EventLogParser.CalculateCrc(new byte[2], 3));
        }

        [Fact]
        public void UserNamesComeFromTheAccountList()
        {
            var accounts = new List<AccountLevel>
            {
                new AccountLevel { Level = "user", Accounts = new List<AccountInfo> { new AccountInfo { UserId = 2, UserName = "bob" } } },
            };

            // Id 0 is the system, a listed id gives its name, and an unknown id, with or without a
            // list, is shown as two hex digits marked deleted.
            Assert.Equal("System", EventLogParser.GetUserNameById(accounts, 0));
            Assert.Equal("bob", EventLogParser.GetUserNameById(accounts, 2));
            Assert.Equal("0x05(Deleted)", EventLogParser.GetUserNameById(accounts, 5));
            Assert.Equal("0x05(Deleted)", EventLogParser.GetUserNameById(null, 5));
        }

        [Fact]
        public void LoadPreviousAfterTheLatest1000FetchesTheRecordsBeforeThem()
        {
            // A module with 1050 records, newest first; record n has n in its remark.
            var http = new RecordingHttpClient
            {
                BodyFor = url =>
                {
                    // Any request other than the query gets an account list with no levels.
                    if (!url.Contains("/eventlog/query"))
                        return "{\"Levels\":[]}";
                    // The query reads "offset=X&limit=Y", so splitting on '=' gives X before the
                    // '&' and Y at the end.
                    int offset = int.Parse(url.Split('=')[1].Split('&')[0]), limit = int.Parse(url.Split('=')[2]);
                    // Serves at most 1050 - offset records; for offset 1000 and limit 50 that is
                    // 50 records, numbered 1000 to 1049 in their remarks.
                    var logs = Enumerable.Range(offset, Math.Min(limit, 1050 - offset)).Select(n =>
                        "\"" + BitConverter.ToString(BuildRecord(Timestamp, (byte)EventLogParser.EventLogId.LinkUp, 0x08, BitConverter.GetBytes(n))).Replace("-", "") + "\"");
                    return "{\"metadata\":{\"total\":1050},\"logs\":[" + string.Join(",", logs) + "]}";
                }
            };
            var view = new TabEventLogView();
            var pres = new TabEventLogPres(view, SecureIoPagesTests.Sessions(http), "00:D0:C9:00:00:01");
            // The second range choice is the latest 1000.
            EthernetModulePagesTests.Field<ComboBox>(view, "cbxRange").SelectedIndex = 1;   // Latest 1000
            foreach (string step in new[] { "RetrieveBySelectionAsync", "LoadPreviousAsync" })
            {
                MethodInfo method = typeof(TabEventLogPres).GetMethod(step, BindingFlags.Instance | BindingFlags.NonPublic);
                // The first step takes true as its argument and the second takes none.
                var task = (Task)method.Invoke(pres, step == "LoadPreviousAsync" ? new object[0] : new object[] { true });
                // Each step is awaited by pumping the message loop for up to ten seconds, so
                // continuations posted to the UI thread can run.
                for (DateTime end = DateTime.Now.AddSeconds(10); !task.IsCompleted && DateTime.Now < end; )
                    Application.DoEvents();
            }

            // After 1000 records the next page starts at offset 1000 and asks for the 50 left of
            // the 1050 total.
            Assert.EndsWith("/eventlog/query?offset=1000&limit=50", http.Requests.Last());
            var loaded = EthernetModulePagesTests.Field<List<EventLogRecord>>(pres, "m_loadedRecords");
            // Both pages end up in one list in order, records 0 to 1049.
            Assert.Equal(Enumerable.Range(0, 1050), loaded.Select(r => BitConverter.ToInt32(r.RemarkBytes, 0)));
        }
    }
}
