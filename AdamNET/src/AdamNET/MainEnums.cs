namespace AdamNET
{
    /// <summary>Index of each timeout kept in FormMain.m_iTimeout: connect, send, search (receive) and scan interval.</summary>
    internal enum TimeoutType
    {
        Connect = 0,
        Send = 1,
        Search = 2,
        ScanInterval = 3
    }

    /// <summary>Positions of the root nodes the designer adds to the device tree.</summary>
    internal static class TreeIndex
    {
        public const int Local = 0;
        public const int Ethernet = 1;
        public const int Favorite = 2;
        public const int Wireless = 3;
        public const int Wsn = 4;
        public const int UserCloud = 5;
        public const int EdgeHub = 6;
    }

    /// <summary>
    /// Root nodes of the device tree by position, under the names the main window gives them at
    /// start (their member names become the nodes' Name keys). Serial, Moxa and Virtual are the
    /// roots that hold COM ports (serial, ADAM-4500/5510 series, wireless sensor networks).
    /// </summary>
    internal enum MainNodeID
    {
        _NET_RT_IP_LOOKUP_TYPE4 = 0,
        _NET_RT_IP_LOOKUP_TYPE6 = 1,
        _NET_RT_HIERARCHY = 2,
        _NET_RT_LINK = 3,
        _NET_RT_IN_ADDR_NETMASK = 4,
        _NET_RT_IN6_ADDR_LINK = 5,
        _NET_RT_IN6_ADDR_PREFIX = 6,
        Serial = 0,
        Moxa = 3,
        Virtual = 4,
        MainNodeID_TCPLocal = 7,
        Modbus_TCPIP_RTU_Root = 8
    }

    /// <summary>Positions in imageList2 of the icons of an ADAM-5000 slot module node and of a channel node.</summary>
    internal enum ImageIndex
    {
        Module = 23,
        Channel = 25
    }

    /// <summary>Positions in imageList2 of the device icons, "IDnnn" being position nn.</summary>
    internal enum IconOrder
    {
        ID011 = 11, ID012 = 12, ID013 = 13, ID014 = 14, ID015 = 15, ID016 = 16,
        ID017 = 17, ID018 = 18, ID019 = 19, ID020 = 20, ID021 = 21, ID022 = 22,
        ID050 = 50, ID051 = 51, ID052 = 52, ID053 = 53, ID054 = 54,
        ID057 = 57, ID058 = 58, ID059 = 59
    }

    /// <summary>
    /// Positions in imageList2 of the icons of the favourite group's device nodes. Where a
    /// selected icon exists, it is the next position.
    /// </summary>
    internal enum s_2Dicons
    {
        Image_COM_AUTO = 13,
        Image_COM_ADVANTECH = 11,
        Image_COM_MODBUS = 15,
        Image_Adam5000_COM_AUTO = 19,
        Image_Adam5000_COM_ADVANTECH = 17,
        Image_Adam5000_COM_MODBUS = 21,
        Image_ADAM4000L_ICO = 37,
        Image_ADAM6200I = 50,
        Image_ADAM6200O = 51,
        Image_LAN_ADAM6051 = 53,
        Image_ADAM6100 = 53,
        Image_APAX5070 = 54,
        Image_ADAM3600_ICO = 59,
        Image_AMAX5070 = 61,
        Image_AMAX5070_5072 = 62,
        Image_ADAM6200I_ADAM6200 = 74,
        Image_Adam500_Com_Auto = 84,
        Image_Adam500_Com_Auto_1 = 85,
        Image_Adam500_Com_Adv = 82,
        Image_Adam500_Com_Adv_1 = 83,
        Image_Adam500_Com_Modbus = 86,
        Image_Adam500_Com_Modbus_1 = 87,
        Image_Adam500_Lan = 88,
        Image_Adam500_Lan_1 = 89
    }

    /// <summary>Names and Win32 codes the main window uses about itself.</summary>
    internal static class NativeMethods
    {
        /// <summary>Executable names the browser emulation registry value is written for.</summary>
        public const string ApplicationImageFileDescriptionName = "AdamNET.exe";
        public const string ApplicationImageFileDescriptionDebuggerName = "AdamNET.vshost.exe";

        public enum ErrorCode
        {
            ERROR_ACCESS_DENIED = 5
        }
    }
}
