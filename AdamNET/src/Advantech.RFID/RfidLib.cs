using System;
using System.Collections.Generic;
using System.Text;
using Advantech.Adam;

namespace Advantech.RFID
{
    /// <summary>An RFID reader on a COM port: the port, the reader's address, and the open port (portHandler 0 = closed).</summary>
    public class RFIDReaderObj
    {
        public int comPort = 1;
        public int comAddress = 0;
        public int baudrate = 57600;
        public int portHandler = 0;
    }

    /// <summary>A tag found by the reader: its EPC, the I/O module it is attached to and whether that module answers.</summary>
    public class RFIDTagObj
    {
        public string epc = "";
        public string moduleId = "";
        public bool bIsOnLineMode = false;
    }

    /// <summary>
    /// The serial link to the RFID reader, through the module library's COM port. Commands for a
    /// tagged module are written to the reader as ASCII lines prefixed by the tag's EPC
    /// ("EPC:command\r") and the reader answers with the module's reply line. Return codes: 0 done, 1 port cannot be opened, 2 port not
    /// open, 3 no answer, 4 wrong answer.
    /// </summary>
    public static class RFIDReaderLib
    {
        public const int RET_OK = 0, RET_OPEN_FAILED = 1, RET_NOT_OPEN = 2, RET_TIMEOUT = 3, RET_BAD_ANSWER = 4;

        private static readonly Dictionary<int, ComPort> s_ports = new Dictionary<int, ComPort>();
        private static int s_nextHandle = 1;

        public static int OpenRfidComPort(ref RFIDReaderObj reader)
        {
            ComPort port = new ComPort(reader.comPort);
            if (!port.OpenComPort())
                return RET_OPEN_FAILED;
            port.SetComPortState((Baudrate)reader.baudrate, Databits.Eight, Parity.None, Stopbits.One);
            lock (s_ports)
            {
                reader.portHandler = s_nextHandle++;
                s_ports[reader.portHandler] = port;
            }
            return RET_OK;
        }

        public static void CloseRfidComPort(ref RFIDReaderObj reader)
        {
            ComPort port;
            lock (s_ports)
            {
                if (s_ports.TryGetValue(reader.portHandler, out port))
                    s_ports.Remove(reader.portHandler);
            }
            if (port != null)
                port.CloseComPort();
            reader.portHandler = 0;
        }

        public static int rfid_writeAsciiCommand(int portHandler, int comAddress, ref RFIDTagObj tag, string command, ref string response)
        {
            ComPort port;
            lock (s_ports)
            {
                if (!s_ports.TryGetValue(portHandler, out port))
                    return RET_NOT_OPEN;
            }
            string line;
            if (!port.AdamTransaction(tag.epc + ":" + command, out line))
                return RET_TIMEOUT;
            line = line.TrimEnd('\r');
            if (line.Length == 0 || (line[0] != '!' && line[0] != '>'))
                return RET_BAD_ANSWER;
            response = line;
            return RET_OK;
        }

        /// <summary>The ADAM-4100 type of a module id such as "4117"; 0 for an unknown id.</summary>
        public static Adam4000Type GetAdam4100Type(string moduleId)
        {
            Adam4000Type type;
            if (moduleId != null && Enum.TryParse("Adam" + moduleId.Trim(), true, out type))
                return type;
            return 0;
        }

        public static string GetErrorDesc(int ret, int retVal)
        {
            switch (ret)
            {
                case RET_OK: return "No error.";
                case RET_OPEN_FAILED: return "The COM port cannot be opened.";
                case RET_NOT_OPEN: return "The COM port is not open.";
                case RET_TIMEOUT: return "The reader does not answer.";
                case RET_BAD_ANSWER: return "The reader's answer is not valid.";
            }
            return "Error " + ret.ToString() + " (" + retVal.ToString() + ").";
        }
    }
}
