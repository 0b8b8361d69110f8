/*
 * Holds one event log entry: its raw bytes plus fields for the timestamp, event and user IDs,
 * result, remark, CRC and display text. This class only stores these values and does not fill any
 * of them itself.
 */
using System;

namespace Advantech.AdamForm.AdamRestfulLib
{
    public class EventLogRecord
    {
        public byte[] Raw { get; set; }

        //Event Log Data Part
        public ulong TimestampRaw { get; set; }
        public DateTimeOffset? TimestampLocalTime { get; set; } //System Time Format
        public byte EventId { get; set; }
        public bool EventResult { get; set; }  //true: successful, false: rejected
        public byte UserId { get; set; }

        public byte[] RemarkBytes { get; set; }
        public uint Remark { get; set; }
        public uint RemarkUInt32LittleEndian { get; set; }

        public ushort Crc { get; set; }

        public string EventName { get; set; }
        public string EventDescription { get; set; }
        public string EventMessage { get; set; }

        /// <summary>
        /// Only code in the same assembly can set these two properties.
        /// </summary>
        public string EventCatalog { get; internal set; }
        public string EventType { get; internal set; }

        public override string ToString()
        {
            // Shows the local time if it is set. Otherwise the raw timestamp is printed as 16 hex
            // digits, for example 0x00000000000000FF, and the event and user IDs as two hex digits
            // each.
            string ts = TimestampLocalTime.HasValue ? TimestampLocalTime.Value.ToString() : $"0x{TimestampRaw:X16}";
            return $"{ts} Event=0x{EventId:X2}({EventName}) User=0x{UserId:X2} EventMessage={EventMessage}";
        }

    }
}
