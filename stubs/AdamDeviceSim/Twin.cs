// Stand-in for a second module set to the same IP address as the first (--twin 6050, its model):
// it has a MAC of its own (the first module's with the last byte one higher) and answers the search
// on UDP 5048 with its own information and the first module's address, as two modules given one
// address on the same network do. It keeps its own settings (ConfigService: a setup for its MAC);
// commands sent to the address itself (ASCII, Modbus) reach the first module.
namespace AdamDeviceSim
{
    static partial class Program
    {
        private static void StartTwin(Module first, string type)
        {
            Module twin = new Module(Model.Of(type), false, first.Firmware);
            twin.Ip = (byte[])first.Ip.Clone();
            twin.Mac = (byte[])first.Mac.Clone();
            twin.Mac[5]++;
            twin.Name = twin.ModelName = type.ToUpperInvariant();
            Log("ethernet: twin ADAM-" + twin.Model.Number + " at the same ip, mac " + System.BitConverter.ToString(twin.Mac) + "; udp 5048");
            Start("udp 5048 twin", new ConfigService(twin).Run);
        }
    }
}
