// Stand-in for the module communication library: the base of every connection (UDP/TCP socket,
// serial port) and of the Modbus object. It carries the module address, the ASCII checksum
// switch and the last error, and the two exchanges all higher objects use:
//   ASCII: one command line ending in '\r' out, one reply line ending in '\r' back;
//   Modbus: one PDU (function code + data) out, one PDU back (the transport adds the framing).
using System;
using System.Text;

namespace Advantech.Adam
{
    public class AdamBase
    {
        protected int m_address = 1;

        public int Address { get { return m_address; } set { m_address = value; } }

        /// <summary>Adds and checks the two hex digit ASCII checksum before the '\r'.</summary>
        public bool Checksum { get; set; }

        public ErrorCode LastError { get; protected internal set; }

        /// <summary>Sends one ASCII command and reads one reply line, with its closing '\r' (">01\r").</summary>
        public virtual bool AdamTransaction(string cmd, out string reply)
        {
            reply = "";
            LastError = ErrorCode.SOCKET_NOT_READY;
            return false;
        }

        /// <summary>Sends one Modbus PDU to the unit and returns the reply PDU.</summary>
        internal virtual bool ModbusRequest(int unit, byte[] pdu, out byte[] reply)
        {
            reply = null;
            LastError = ErrorCode.SOCKET_NOT_READY;
            return false;
        }

        /// <summary>Sum of the characters modulo 256, as two hex digits.</summary>
        internal static string AsciiChecksum(string text)
        {
            int sum = 0;
            foreach (char c in text)
                sum += c;
            return (sum & 0xFF).ToString("X2");
        }

        /// <summary>The command as sent: with the checksum when it is on, and the '\r'.</summary>
        internal string FrameCommand(string cmd)
        {
            // Only the one closing '\r': a binary payload may itself end in 13.
            string body = cmd.EndsWith("\r") ? cmd.Substring(0, cmd.Length - 1) : cmd;
            return (Checksum ? body + AsciiChecksum(body) : body) + "\r";
        }

        /// <summary>The reply as the callers get it: the line (cut before its '\r') and its '\r', the checksum checked and removed when it is on.</summary>
        internal bool UnframeReply(string line, out string reply)
        {
            string text = line;
            reply = text + "\r";
            if (!Checksum)
                return true;
            if (text.Length < 3 || AsciiChecksum(text.Substring(0, text.Length - 2)) != text.Substring(text.Length - 2).ToUpperInvariant())
            {
                LastError = ErrorCode.INVALID_REPLY;
                return false;
            }
            reply = text.Substring(0, text.Length - 2) + "\r";
            return true;
        }

        /// <summary>ISO-8859-1: one byte a char, so the coupler's binary payloads pass whole.</summary>
        internal static readonly Encoding Latin1 = Encoding.GetEncoding("ISO-8859-1");

        internal static byte[] Ascii(string text)
        {
            return Latin1.GetBytes(text);
        }
    }
}
