// Stand-in for a second module set to the same IP address as the first (--twin 6050, its model):
// it has a MAC of its own (the first module's with the last byte one higher) and answers the search
// on UDP 5048 with its own information and the first module's address, as two modules given one
// address on the same network do. It keeps its own settings (ConfigService: a setup for its MAC);
// commands sent to the address itself (ASCII, Modbus) reach the first module. Once a network page
// moves one of the two to an address of its own, each answers the commands sent to its address
// itself, from its own state and address (UDP 1025, TCP 502).
namespace AdamDeviceSim
{
    static partial class Program
    {
        private static void StartTwin(Module first, string type, ConfigService firstConfig)
        {
            Module twin = new Module(Model.Of(type), false, first.Firmware);
            twin.Ip = (byte[])first.Ip.Clone();
            twin.Mac = (byte[])first.Mac.Clone();
            twin.Mac[5]++;
            twin.Name = twin.ModelName = type.ToUpperInvariant();
            Log("ethernet: twin ADAM-" + twin.Model.Number + " at the same ip, mac " + System.BitConverter.ToString(twin.Mac) + "; udp 5048");
            ConfigService config = new ConfigService(twin);
            config.Moved = () => AnswerAtOwnAddress(twin);
            firstConfig.Moved = () => { AnswerAtOwnAddress(first); AnswerAtOwnAddress(twin); };   // the twin stays at the first address
            Start("udp 5048 twin", config.Run);
        }

        private static void AnswerAtOwnAddress(Module m)
        {
            System.Net.IPAddress at = new System.Net.IPAddress(m.Ip);
            Log("ethernet: mac " + System.BitConverter.ToString(m.Mac) + " answers at " + at + " itself, its own udp 1025, tcp 502 there");
            Start("udp 1025 " + at, () => AsciiUdp(m.Ascii, m, at));
            Start("tcp 502 " + at, () => ModbusTcp(m, at));
        }
    }
}
