// Stand-in for the IP helpers of the outside utility library (DeviceServices.IpSearcher): the class
// (A, B or C) of an IPv4 address and the length of that class's own subnet mask.
using System.Net;

namespace DeviceServices.IpSearcher
{
    public static class IpAddressClass
    {
        /// <summary>'A', 'B' or 'C', or '\0' for an address of no usable class (0, 127, D, E).</summary>
        public static char Of(IPAddress address)
        {
            int first = address.GetAddressBytes()[0];
            if (first >= 1 && first <= 126) return 'A';
            if (first >= 128 && first <= 191) return 'B';
            if (first >= 192 && first <= 223) return 'C';
            return '\0';
        }

        /// <summary>Mask length of the class: 8, 16 or 24 bits.</summary>
        public static int MaskBits(char addressClass)
        {
            return addressClass == 'A' ? 8 : addressClass == 'B' ? 16 : 24;
        }

        /// <summary>Number of set bits of a subnet mask.</summary>
        public static int CountMaskBits(IPAddress mask)
        {
            int bits = 0;
            foreach (byte b in mask.GetAddressBytes())
                for (int bit = 7; bit >= 0; bit--)
                    if ((b & (1 << bit)) != 0) bits++;
            return bits;
        }
    }
}
