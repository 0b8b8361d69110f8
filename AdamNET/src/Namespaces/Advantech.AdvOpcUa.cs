using System;

namespace Advantech.AdvOpcUa
{
    /// <summary>Groups of settings a device settings page offers, as bits of its capability header.</summary>
    [Flags]
    public enum UaStackServerDataAttributeType : uint
    {
        Cloud = 0x01,
        Device = 0x02,
        Mqtt = 0x04,
        OpcUa = 0x08,
        Rest = 0x10
    }
}
