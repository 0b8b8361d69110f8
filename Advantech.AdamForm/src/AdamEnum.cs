/*
 * Shared enumerations for UDP device search command codes, Wi-Fi mode, file transfer mode and the
 * TLS password exchange: its commands, result codes and security mode byte.
 */
namespace Advantech.AdamForm
{
    public enum UdpSearchCommandType
    {
        ClientDeviceInfoQuery = 0x00,
        GetNetworkConfiguration = 0x10,
        GetPortConfiguration = 0x20,
        ClientDeviceConfigQuery = 0x30,
        GetAdamWirelessConfiguration = 0x40,
        GetWiseWirelessConfiguration = 0x41,
    }

    public enum WifiOperationModeType : int
    {
        /// <summary>
        /// Values are written as byte casts and skip 1, but the enum's own type is int.
        /// </summary>
        Infrastructure_Mode = (byte)0,
        Ap_Mode = (byte)2,
    }

    public enum TransferMode
    {
        FileStream = 1,
        ByteArray = 2,
    }

    public enum TlsCmd : int
    {
        CmdTlsConnect = 0x00,
        CmdGetPassword = 0x01,
        CmdSetPassword = 0x02,
        CmdResult = 0xFF,
    }

    public enum TlsPasswordOperation
    {
        VerifyPassword,
        SetPassword,
    }

    public enum TlsPasswordResult
    {
        PasswordOK,
        PasswordInvalid,
        ConectFail,
        PasswordCancel,
        ReachedMaxConnections,
    }


    /// <summary>
    /// NoDefined uses 0xFF, the same number as TlsCmd.CmdResult, while successful processing is 0.
    /// </summary>
    public enum TlsTransationResult : int
    {
        ProcessSuccess = 0x00,
        PasswordNotMatch = 0x01,
        NewPasswordInvalid = 0x02,
        PacketInvalid = 0x03,
        NoDefined = 0xFF,
    }

    /// <summary>
    /// The aliases share the value 0 with Disable, so converting 0 back to a name may give any of
    /// the three.
    /// </summary>
    public enum TlsSecurityMode : byte
    {
        Disable = 0x00,
        Enable = 0x01,
        SecurityPasswordNotSetYet = 0xFF,
        // Names the main window uses for the disabled mode.
        TlsSecurityModeNone = Disable,
        TlsSecurityModeDisable = Disable
    }

    public enum TlsCmdResponserType
    {
        CmdCheckPasswordResponser = 0x01,
        CmdSetPasswordResponser = 0x02,
    }
}
