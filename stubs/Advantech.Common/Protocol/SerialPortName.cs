// Stand-in for the serial-port naming of the outside utility library (Advantech.Protocol): the
// device name of COM port n - "COMn" on Windows, the matching /dev/ttyS device under Mono on Linux.
// The program imports this namespace (FormAdamTCPLocal2.PeerToPeer.cs) but calls nothing in it.
using System;

namespace Advantech.Protocol
{
    public static class SerialPortName
    {
        public static string FromNumber(int portNumber)
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix || Environment.OSVersion.Platform == PlatformID.MacOSX)
                return "/dev/ttyS" + (portNumber - 1);
            return "COM" + portNumber;
        }
    }
}
