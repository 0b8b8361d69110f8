using Advantech.Adam;

namespace Advantech.AdamForm
{
    /// <summary>
    /// Serial port settings of one COM port: line format, receive timeout in ms and the polling
    /// interval of the module windows in ms. New settings start at 9600 baud, 8 data bits, no
    /// parity, 1 stop bit.
    /// </summary>
    public class ComSetting
    {
        public Baudrate Baudrate = Baudrate.Baudrate9600;
        public Databits Databits = Databits.Eight;
        public Parity Parity = Parity.None;
        public Stopbits Stopbits = Stopbits.One;
        public int Timeout = 200;
        public int ScanInterval = 1000;
    }
}
