// Stand-in for the shared serial helpers of the outside utility library (namespace PrivateSharedLib):
// the checksum of an RS-485 ASCII command - the sum of its characters modulo 256, written as two
// hex digits before the carriage return. The program imports this namespace (FormAdam40XXDIO.RefreshAndApply.cs)
// but calls nothing in it.
namespace PrivateSharedLib
{
    public static class AsciiChecksum
    {
        /// <summary>Two upper-case hex digits of the character sum of command, modulo 256.</summary>
        public static string Of(string command)
        {
            int sum = 0;
            foreach (char c in command)
                sum += c;
            return (sum & 0xFF).ToString("X2");
        }
    }
}
