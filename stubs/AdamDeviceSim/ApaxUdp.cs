// Stand-in for an I/O module: the slots of an APAX-5071/5072 coupler or an ADAM EtherNet/IP or PROFINET
// device, asked on the search port, UDP 5048 (FormMain.ApaxAmaxPages.cs AfterSelect_APAXEiPnDevice/_APAXEiPnSlot,
// AfterSelect_ADAMEiPnDevice/_ADAMEiPnDeviceSub, and their FormApax5072 and FormApax5070IOModule).
// It is the coupler of Apax.cs (--type 5070) with the slot modules it keeps, found under another device ID
// and hardware type: --devid 5071 / 5072 (an APAX-5071/5072), --devid 6150 --hwtype 4549 ("EI", an ADAM
// EtherNet/IP device) or --hwtype 504E ("PN", PROFINET); --slots 5046,5017 picks its modules (of 5017,
// 5028, 5040, 5046). A datagram on 5048 that is not a search or setup packet is, for such a device:
//   an ASCII line ("$01?SlotInfo\r", "$01=RefreshIOInfo\r", "$01?DSPFWVer\r", "$01?Values,s,n\r",
//     "$01?InputRange,s,c\r"): answered as on the coupler's other ports, one datagram each way;
//   a Modbus/TCP frame (bytes 2-3 zero; the slot window's output, holding register s x 32 + c + 1):
//     applied to the kept registers and answered in one datagram.
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace AdamDeviceSim
{
    static partial class Program
    {
        /// <summary>Answers a slot request that came to UDP 5048; false when it is none (a module without slots).</summary>
        public static bool SlotRequest(Module module, Socket s, byte[] buf, int n, EndPoint from)
        {
            if (module.Slots == null || n < 4 || (buf[0] == 'M' && buf[1] == 'A' && buf[2] == 'D' && buf[3] == 'A'))
                return false;
            if (n > 7 && buf[2] == 0 && buf[3] == 0)
            {
                s.SendTo(ModbusFrame(module, buf.Take(n).ToArray(), "udp 5048 from " + from), from);
                return true;
            }
            string line = Latin1.GetString(buf, 0, n).TrimEnd('\r');
            string reply = module.Ascii(line);
            Log("udp 5048 from " + from + ": " + Show(line) + " -> " + Show(reply));
            if (reply != null)
                s.SendTo(Latin1.GetBytes(reply + "\r"), from);
            return true;
        }
    }
}
