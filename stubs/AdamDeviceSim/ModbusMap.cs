// Stand-in for an I/O module: the Modbus address table a module keeps. The module keeps each kind of
// I/O where its own table puts it (OwnModbusXml in Program.cs); once a table is downloaded (the
// Modbus address page, TCP 5050), each of its rows is served at that row's base: an address inside
// a row reads and writes the same place of the row of that name in the module's own table. Addresses
// in no row of the downloaded table stay where they are.
using System.Linq;
using System.Text.RegularExpressions;

namespace AdamDeviceSim
{
    partial class Module
    {
        private static readonly Regex s_row = new Regex(@"<(ref\dx)><Name>([^<]*)</Name><Length>(\d+)</Length><Base>(\d+)</Base>");

        /// <summary>Where the 0-based wire address of a coil (bit) or register is kept.</summary>
        private int Mapped(bool bit, int address)
        {
            if (ModbusTable == null)
                return address;
            string[] kinds = bit ? new[] { "ref0x", "ref1x" } : new[] { "ref4x", "ref3x" };
            foreach (Match row in s_row.Matches(ModbusTable))
            {
                int first = int.Parse(row.Groups[4].Value) - 1;
                if (!kinds.Contains(row.Groups[1].Value) || address < first || address >= first + int.Parse(row.Groups[3].Value))
                    continue;
                Match own = s_row.Matches(OwnModbusXml()).Cast<Match>().FirstOrDefault(m => m.Groups[2].Value == row.Groups[2].Value);
                return own == null ? address : int.Parse(own.Groups[4].Value) - 1 + address - first;
            }
            return address;
        }
    }
}
