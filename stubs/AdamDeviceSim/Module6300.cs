// Stand-in for an I/O module: the settings of the 6300 (OPC UA) family that its window asks
// (FormOpcUa: the OPC UA port, the OPC UA security and Modbus server switches, the security
// policies as a bit mask). The OPC UA server itself is stubs/OpcUaServerSim, which
// run-with-sim.sh starts beside a 63xx at the module's address.
namespace AdamDeviceSim
{
    partial class Module
    {
        partial void FamilyDefault(string name, string[] args, ref string value)
        {
            if (Model.Number / 100 != 63)
                return;
            switch (name)
            {
                case "OpcuaConnectPort": value = "4840"; break;
                case "OpcUaSecurityStatus": value = "0"; break;
                case "ModbusServerEnable": value = "1"; break;
                case "OpcUaSecurityPolicy": value = "9"; break;   // None, Basic128Rsa15 sign and encrypt: the server stand-in's endpoints
            }
        }
    }
}
