// Stand-in for the module communication library: the OPC UA and Modbus server settings of the
// 6300 series modules, through the generic ASCII exchange of ModuleObject.cs.
namespace Advantech.Adam
{
    public class Adam6300 : ModuleObject
    {
        internal Adam6300(AdamBase owner, int address) : base(owner, address)
        {
        }

        /// <summary>Restarts the module: "$AA=ModuleRestart".</summary>
        public bool ModuleRestart()
        {
            return Command("ModuleRestart");
        }

        public bool GetOpcUaSecurityStatus(out bool enable)
        {
            string[] f;
            bool ok = Query("OpcUaSecurityStatus", out f);
            enable = ok && ParseBool(f, 0);
            return ok;
        }

        public bool GetModbusServerEnable(out bool enable)
        {
            string[] f;
            bool ok = Query("ModbusServerEnable", out f);
            enable = ok && ParseBool(f, 0);
            return ok;
        }

        public bool GetOpcuaConnectPort(out int port)
        {
            string[] f;
            bool ok = Query("OpcuaConnectPort", out f);
            port = ok ? ParseInt(f, 0) : 0;
            return ok;
        }

        /// <summary>The security policies as a bit mask (bit 0: none, ...).</summary>
        public bool GetOpcUaSecurityPolicy(ref byte policy)
        {
            string[] f;
            if (!Query("OpcUaSecurityPolicy", out f))
                return false;
            policy = ParseByte(f, 0);
            return true;
        }
    }
}
