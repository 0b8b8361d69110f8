namespace Advantech.AdamForm
{
    // Definitions of the ROM monitor ("EVA MON") firmware download protocol used by momcom and
    // momcom2. A packet is the 7-byte "EVA MON" header, a 2-byte control word, a 2-byte command,
    // a 2-byte payload length and up to 2048 payload bytes (see EVA_ROMMON_CTX2).

    public enum AdvRomMonProtocol
    {
        ADVROMMON_PROTOCOL_HEADER_LENGTH = 7,
        ADVROMMON_PROTOCOL_CONTROL_LENGTH = 2,
        ADVROMMON_PROTOCOL_COMMAND_LENGTH = 2,
        ADVROMMON_PROTOCOL_LENGTH_LENGTH = 2,
        ADVROMMON_PROTOCOL_MAX_MSG_LENGTH = 2048,
    }

    /// <summary>
    /// 0 is success; the failures are negative and kept apart from the literal -2 (send failed),
    /// -5 (bad header) and -6 (unknown command) the functions also return.
    /// </summary>
    public enum AdvRomMonErr
    {
        ADVROMMON_ERR_OK = 0,
        ADVROMMON_ERR_DONE = 1,
        ADVROMMON_ERR_TIMEOUT = -10,
        ADVROMMON_ERR_RECV = -11,
        ADVROMMON_ERR_PROTOCOL = -12,
        ADVROMMON_ERR_CHECKSUM = -13,
        ADVROMMON_ERR_IMAGE_SIZE = -14,
        ADVROMMON_ERR_BUSY = -15,
    }

    /// <summary>
    /// Receive states in the order a packet's parts arrive, then the answer.
    /// </summary>
    public enum AdvRomMonState
    {
        ADVROMMON_STATUS_IDLE = 0,
        ADVROMMON_STATUS_RECV_HEADER = 1,
        ADVROMMON_STATUS_RECV_CONTROL = 2,
        ADVROMMON_STATUS_RECV_COMMAND = 3,
        ADVROMMON_STATUS_RECV_LENGTH = 4,
        ADVROMMON_STATUS_RECV_MSG = 5,
        ADVROMMON_STATUS_SEND_RESPONSE = 6,
    }

    public enum AdvRomMonControl
    {
        ADVROMMON_CONTROL_REQUEST = 0,
        ADVROMMON_CONTROL_RESPONSE = 1,
    }

    public enum AdvRomMonCmd : ushort
    {
        ADVROMMON_CMD_HELLO_A = 0x0001,
        ADVROMMON_CMD_HELLO_B = 0x0002,
        ADVROMMON_CMD_ACK = 0x0003,
        ADVROMMON_CMD_NACK = 0x0004,
        ADVROMMON_CMD_BUSY = 0x0005,
        ADVROMMON_CMD_REBOOT = 0x0006,
        ADVROMMON_CMD_ACTIVE_PARTITION = 0x0007,
        ADVROMMON_CMD_DOWNLOAD_INIT = 0x0008,
        ADVROMMON_CMD_DOWNLOAD_UPDATE = 0x0009,
        ADVROMMON_CMD_DOWNLOAD_FINAL = 0x000A,
        ADVROMMON_CMD_OFFLINE = 0x000B,
        ADVROMMON_CMD_UNKNOWN = 0xFFFF,
    }

    /// <summary>
    /// The same commands under the names the static momcom functions use.
    /// </summary>
    public enum EVA_ROMMON_CMD : ushort
    {
        EVA_ROMMON_CMD_HELLO_A = AdvRomMonCmd.ADVROMMON_CMD_HELLO_A,
        EVA_ROMMON_CMD_HELLO_B = AdvRomMonCmd.ADVROMMON_CMD_HELLO_B,
        EVA_ROMMON_CMD_ACK = AdvRomMonCmd.ADVROMMON_CMD_ACK,
        EVA_ROMMON_CMD_NACK = AdvRomMonCmd.ADVROMMON_CMD_NACK,
        EVA_ROMMON_CMD_REBOOT = AdvRomMonCmd.ADVROMMON_CMD_REBOOT,
        EVA_ROMMON_CMD_PARTITION = AdvRomMonCmd.ADVROMMON_CMD_ACTIVE_PARTITION,
        EVA_ROMMON_CMD_DOWNLOAD_INIT = AdvRomMonCmd.ADVROMMON_CMD_DOWNLOAD_INIT,
        EVA_ROMMON_CMD_DOWNLOAD_UPDATE = AdvRomMonCmd.ADVROMMON_CMD_DOWNLOAD_UPDATE,
        EVA_ROMMON_CMD_DOWNLOAD_FINAL = AdvRomMonCmd.ADVROMMON_CMD_DOWNLOAD_FINAL,
        EVA_ROMMON_CMD_OFFLINE = AdvRomMonCmd.ADVROMMON_CMD_OFFLINE,
    }
}
