// Stand-in for the module communication library: enumerations of I/O codes, statuses and IDs
// that the callers use. Byte-valued IDs are the bytes the search reply carries (device ID at 10).
namespace Advantech.Adam
{
    public enum ErrorCode
    {
        SOCKET_CONNECT_SUCCESSFULLY = 0,
        SOCKET_NOT_READY,
        SOCKET_SEND_ERROR,
        SOCKET_RECV_ERROR,
        SOCKET_TIMEOUT,
        INVALID_REPLY,
        MODBUS_EXCEPTION,
        COMMAND_FAILED,
    }

    public static class AdamTcpGv
    {
        public enum ErrorCode
        {
            SOCKET_CONNECT_SUCCESSFULLY = 0,
            SOCKET_NOT_READY,
            SOCKET_SEND_ERROR,
            SOCKET_RECV_ERROR,
        }
    }

    /// <summary>Control commands sent on the configuration port; the value is the command byte.</summary>
    public enum ModuleControlCmdType : byte
    {
    }

    public enum Adam_EventType
    {
        DI_Changed = 0,
        DI_OnOff,
        DI_COUNT_MATCH,
        DI_COUNT_MATCH_SAME_DO,
    }

    public enum Adam_Checksum : byte
    {
        Disable = 0,
        Enable = 1,
    }

    /// <summary>First (and second) byte of the device ID: series and model in BCD, 0x63 0x50 = 6350.</summary>
    public enum Adam6000PnPDeviceID : byte
    {
        AMAT_6268 = 0x62,
        Adam_6350 = 0x63,
        Adam_6541 = 0x65,
        AMAT_6268_DeviceID_2 = 0x68,
    }

    public enum Adam500PnPDeviceID : byte
    {
        Adam_500_TCP = 0x05,
    }

    /// <summary>First device ID byte of a 5000 main unit that is not a 5000/TCP (whose ID is 0x50
    /// 0x00, 'P'): the 5000/L, 'L' (the search reads ID bytes as letters too).</summary>
    public enum Adam5000PnPDeviceID : byte
    {
        ADAM_5000_L = 0x4C,
    }

    public enum ADAM_5000E
    {
        ADAM_5070_ETHERNET1 = 5070,
    }

    public enum DeviceType : ushort
    {
        Amax5070 = 35070,
        Amax5072 = 35072,
    }

    public enum AdamHwardwareType : short
    {
        ADAM_M4 = 4,
    }

    /// <summary>Board kind in AdamInformation.HardwareType[1].</summary>
    public enum HardwareType
    {
        HWT_GW = 0,
        HWT_FB1 = 1,
        HWT_FB2 = 2,
        HWT_FB3 = 3,
    }

    /// <summary>Index into AdamInformation.HardwareType.</summary>
    public enum AdamInfoIndex
    {
        Version = 1,
    }

    public enum FlowControl
    {
        None = 0,
        NONE = 0,
        NoFlowControl = 0,
    }

    public enum Adam5017UH_BurnoutMap
    {
        DownScale = 0,
        UpScale = 1,
    }

    public enum Adam5000_ChannelStatus
    {
        Normal = 0,
        Burnout,
        OverRange,
        UnderRange,
    }

    /// <summary>Status bits of an analog input channel.</summary>
    public enum AiStatus
    {
        BurnOut = 0x01,
        OverRange = 0x02,
        UnderRange = 0x04,
        AIValueFail = 0x08,
    }

    public enum AI_ChStatus
    {
        AI_RANGE = 0,
        AI_OVER_H = 1,
        AI_OVER_L = 2,
    }

    public enum DIMode : byte
    {
        DIMODE_DI = 0,
        DIMODE_COUNTER = 1,
        DIMODE_LOW_LATCH = 2,
        DIMODE_HIGH_LATCH = 3,
        DIMODE_FREQUENCY = 4,
    }

    /// <summary>The DI modes of a counter channel (the same values as DIMode).</summary>
    public enum CounterMode
    {
        Counter = 1,
        Frequency = 4,
    }

    public enum PID_Loop
    {
        Loop0 = 0,
        Loop1 = 1,
    }

    public enum AdamRegister : ushort
    {
        ADR_FIRMWARE_VERION = 213,   // a serial module's firmware, input register 213, as the program reads it itself
    }
}
