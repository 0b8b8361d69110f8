// Stand-in for an RFID reader on the serial line (--serial-type RFID), in the protocol of the
// program's reader link (AdamNET/src/Advantech.RFID/RfidLib.cs): one line each way, ending in '\r'.
//   ":INV"           the tags in range: "!EPC,module;EPC,module"
//   "EPC:command"    an ASCII command for the module the tag is attached to, answered by that module
//                    ("E200...01:$01M" -> "!014117"); an unknown tag gets no answer.
// The reader holds three tags: one on an ADAM-4117 (8 analog inputs), one on an ADAM-4150 (digital I/O)
// and one on an ADAM-4051 (16 DI), a type without an I/O page in the program's RFID node, each module at address 01.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace AdamDeviceSim
{
    static partial class Program
    {
        private static void RfidReader(string path)
        {
            Dictionary<string, Module> tags = new Dictionary<string, Module>
            {
                { "E20034120000000000000001", Tagged(new Model { Number = 4117, Ai = 8, Range = 1 }) },
                { "E20034120000000000000002", Tagged(new Model { Number = 4150, Di = 7, Do = 8 }) },
                { "E20034120000000000000003", Tagged(new Model { Number = 4051, Di = 16 }) },
            };
            Log("serial " + path + ": RFID reader with the tags " + string.Join(", ", tags.Select(t => t.Key + " (" + t.Value.Model.Number + ")")));
            using (FileStream input = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1))
            using (FileStream output = new FileStream(path, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1))
            {
                StringBuilder line = new StringBuilder();
                int b;
                while ((b = input.ReadByte()) >= 0)
                {
                    if (b != '\r')
                    {
                        line.Append((char)b);
                        continue;
                    }
                    string request = line.ToString(), reply = null;
                    line.Clear();
                    int colon = request.IndexOf(':');
                    Module module;
                    if (request == ":INV")
                        reply = "!" + string.Join(";", tags.Select(t => t.Key + "," + t.Value.Model.Number));
                    else if (colon > 0 && tags.TryGetValue(request.Substring(0, colon), out module))
                        reply = module.Ascii(request.Substring(colon + 1));
                    Log("serial: rfid " + request + " -> " + Show(reply));
                    if (reply != null)
                    {
                        byte[] bytes = Encoding.ASCII.GetBytes(reply + "\r");
                        output.Write(bytes, 0, bytes.Length);
                        output.Flush();
                    }
                }
            }
        }

        private static Module Tagged(Model model)
        {
            Module module = new Module(model, true, "1.00");
            module.Address = 1;
            return module;
        }
    }
}
