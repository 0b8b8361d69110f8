/*
 * Shared enumerations for the form layer: image indices for the tree and rule views, node kinds,
 * GCL rule-editor codes, search, display and network modes, firmware types and I/O status kinds.
 * Where members have no explicit value, their order sets their numbers, so inserting one shifts
 * every later member. Byte-backed and explicitly numbered enums carry fixed codes. Several enums
 * add alias members that share a value with an earlier member.
 */
using Advantech.Common;
using System.Net.NetworkInformation;

namespace Advantech.AdamForm
{
    public enum GroupConfigType
    {
        General,
        MqttHost
    }

    /// <summary>
    /// Values run implicitly from Bypass = 0 to Ctr = 15. Unknown sits at 12, not at the end, so
    /// adding a member before it changes its value.
    /// </summary>
    public enum GCL_ImageIdx_IO 
    {
        Bypass,         
        DI,
        DO,
        AI,
        AO,
        DiCtr,
        DiFrq,
        DoPls,
        Msg,
        Timer, 
        SendToNextRule,
        Thm,
        Unknown,
        AuxFlag,
        NoOperation,
        Ctr,
    }

    /// <summary>
    /// Block = 0 through GCL_DisBlock = 4.
    /// </summary>
    public enum GCL_ImageIdx_Rule
    {
        Block,
        BlockConnect,
        DisBlock,
        DisBlockConnect,
        GCL_DisBlock,   
    }

    /// <summary>
    /// Unknown is pinned at 0 and the rest follow in order: Enable is 1, Run is 12 and Program is
    /// 13.
    /// </summary>
    public enum GCL_ImageIdx
    {
        Unknown = 0,
        Enable,
        Disable,
        IPtable,
        Monitor,
        Upload,
        Download,
        Project,
        Run1,
        Run2,
        Run3,
        Run4,
        Run,
        Program,
    }

    /// <summary>
    /// Eight positions, from Input1 = 0 to NextRule = 7.
    /// </summary>
    public enum GCL_IdxLight
    {
        Input1,
        Input2,
        Input3,
        Condition,
        Output1,
        Output2,
        Output3,
        NextRule,
    }

    public enum MainNodeID
    {
        SerialNode,
        EthernetNode,
        FavoriteNode,
        Adam5510Node,
        Adam2000Node,
        CloudNode,
        EdgeHubNode
    }

    /// <summary>
    /// Values start at 1, so a SearchType of 0 names no member. EnumDescription supplies the
    /// display text.
    /// </summary>
    public enum SearchType
    {
        [EnumDescription("UDP Search")]
        UDPSearch = 1,

        [EnumDescription("Remote Search")]
        RemoteSearch = 2,

        [EnumDescription("Diag Anywhere Search")]
        DiagAnywhereSearch = 3,

        // Names the main window and the EdgeHub pages ask for the UDP search under.
        Local = UDPSearch,
        /// <summary>
        /// These aliases share value 1 with UDPSearch, so converting any of them to text can yield
        /// any of the four names.
        /// </summary>
        EthernetAPI = UDPSearch,
        Advantech = UDPSearch
    }

    /// <summary>
    /// Implicit indices start at Root_Serial = 0. Inserting an entry anywhere renumbers every entry
    /// after it, down to AMAX5000Sel.
    /// </summary>
    public enum ImageIdxMain
    {
        Root_Serial,
        Root_Ethernet,
        Root_Favorite,
        Root_ADAM5510,
        Root_Wireless,
        COMPort,
        COMPortSel,
        LocalLan,
        LocalLanSel,
        OtherLan,
        OtherLanSel,
        ADAM4000,
        ADAM4000Sel,
        ADAM4000Chk,
        ADAM4000ChkSel,
        ADAM4000Mod,
        ADAM4000ModSel,
        ADAM5000,
        ADAM5000Sel,
        ADAM5000Chk,
        ADAM5000ChkSel,
        ADAM5000Mod,
        ADAM5000ModSel,
        ADAM50XX,
        ADAM50XXSel,
        Ch,
        ChSel,
        AdamDevice,
        Group,
        GroupSel,
        AdamDeviceGray,
        AdamDeviceGrayOn,
        GCL,
        Apax5000,
        Apax5000Sel,
        Apax50XX,
        Apax50XXSel,
        ADAM6100EI,
        ADAM6100EISel,
        ADAM6100PN,
        ADAM6100PNSel,
        AdamUartCoordinator,
        AdamEndDeviceClose,
        AdamEndDeviceOpen,
        AdamEndDeviceModule,
        AdamRouterClose,
        AdamRouterOpen,
        AdamRouter,
        AdamTopology,
        AdamTopologySel,
        ADAM6200,
        ADAM6200Sel,
        ADAM5000TCP,
        ADAM6000,
        APAX5070,
        APAX5071,
        APAX5072,
        WISE4000L,
        WISE4000,
        ADAM3600,
        RFID,
        AMAX5070,
        AMAX5072,
        AMAX5074CmmErrMiddle,
        AMAX5074CmmErrHigh,
        AMAX5070GroupIdConflict,
        AMAX5074,
        AMAX5000IO,
        AMAX5000CmmErrMiddle,
        AMAX5000CmmErrHigh,
        AMAX5000Disconnected,
        AMAX5074Disconnected,
        AMAX5000CmmNormal,
        AMAX5074CmmNormal,
        AMAT6200,
        AMAT6200Sel,
        ADAM25Z1,
        ADAM25Z1Sel,
        CLOUD,
        EDGEHUB,
        ADAM6000Offline,
        AMAX5000NotConfig,
        ADAM500,
        ADAM500Sel,
        ADAM500Chk,
        ADAM500ChkSel,
        ADAM500Mod,
        ADAM500ModSel,
        ADAM500EMod,
        ADAM500EModSel,
        ADAM200Mod,
        ADAM200ModSel,
        ADAM6000ModSecu,
        ADAM6000ModSecuSel,
        AMAX5000Sel,
    }

    public enum EthernetMode
    {
        Static,
        DHCP,
        AutoIP
    }

    /// <summary>
    /// DefaultSetting is 0, DisableDPIAware 1 and AutoFontSize 2. The aliases below all equal 2.
    /// </summary>
    public enum DisplayMode
    {
        DefaultSetting,  
        DisableDPIAware,
        AutoFontSize,
        // Names the main window reads the automatic font size mode under.
        SecureMode = AutoFontSize,
        Customized = AutoFontSize,
        NTPageLayout = AutoFontSize
    }

    /// <summary>
    /// Single-byte codes. Seven 62xx/60xx pairs share a value: 17, 18, 24, 50, 51, 60 and 66.
    /// Because of this, a received byte cannot tell the members of a pair apart, and its text form
    /// may give either name.
    /// </summary>
    public enum GCL_TargetID : byte
    {
        Adam6217 = 0x17,
        Adam6218 = 0x18,
        Adam6222 = 0x22,
        Adam6224 = 0x24,
        Adam6250 = 0x50,
        Adam6251 = 0x51,
        Adam6256 = 0x56,
        Adam6260 = 0x60,
        Adam6266 = 0x66,
        Adam6017 = 0x17,
        Adam6018 = 0x18,
        Adam6024 = 0x24,
        Adam6050 = 0x50,
        Adam6051 = 0x51,
        Adam6052 = 0x52,
        Adam6055 = 0x55,
        Adam6060 = 0x60,
        Adam6066 = 0x66,
        Unknown = 0,
    }

    /// <summary>
    /// A value means something only together with the kind of target. Value 1 is DO_High,
    /// Ctr_Start, Pls_Continue, TimerOnDelay, AuxFlag_True and AuxCtr_PET alike.
    /// </summary>
    public enum GCL_TargetRange : byte
    {
        DO_High = 1,
        DO_Low = 2,
        Ctr_Start = 1,
        Ctr_Stop = 2,
        Ctr_Reset = 10,
        Pls_Continue = 1,
        Pls_Stop = 2,
        Pls_Num = 3,
        TimerOnDelay = 1,
        TimerOffDelay = 2,
        AuxFlag_True = 1,
        AuxFlag_False = 2,
        AuxCtr_PET = 1,
        AuxCtr_Reset = 10,
        Unknown = 0,
    }

    /// <summary>
    /// A status byte where 0x00 means Disable, so Unknown uses 0x33 instead of 0.
    /// </summary>
    public enum GCL_LogicStatus : byte
    {
        Disable = 0x00,
        Enable = 0xFF,
        Finish_Download = 0x55,
        Enabled_Invalid = 0x11,
        Config_Invalid = 0x22,
        Run = 0x66,
        Stop = 0x77,
        Unknown = 0x33, 
    }

    /// <summary>
    /// Unknown = 999 keeps the fallback clear of the implicit members numbered from 0.
    /// </summary>
    public enum GCL_LogicType
    {
        AND,
        OR,
        Add,
        Subtract,
        NAND,
        NOR,
        Unknown = 999,
    }
    
    public enum GCL_OperationType
    {
        Bypass,
        ChannelValue,
        Deviation,
        Band,
        Unknown = 999,
    }

    public enum GCL_PostOperationType
    {
        Bypass,
        Bigger,
        Smaller,
        Equal,
        High,
        Low,
        /// <summary>
        /// Inside and Outside alias High (4) and Low (5), so they compare equal to those members.
        /// </summary>
        Inside = GCL_PostOperationType.High,
        Outside = GCL_PostOperationType.Low,
        Unknown = 999
    }

    /// <summary>
    /// Starting at 1 gives RepeatTimes 2, Bigger 3, Smaller 4 and SendToNextRule 5.
    /// </summary>
    public enum GCL_ConditionType
    {
        Execution_Period = 1,
        RepeatTimes,
        Bigger,
        Smaller,
        SendToNextRule,
        Unknown = 999
    }

    /// <summary>
    /// Runs from NoOperation 0 to AO 11, with DO at 8.
    /// </summary>
    public enum GCL_InputType
    {
        NoOperation,
        DI,
        DI_Counter,
        DI_Frequency,
        AI,
        ConstantValue,
        PreRuleResult,
        Timer,
        DO,
        AuxFlag,
        Counter,
        AO,
        Unknown = 999
    }
    /// <summary>
    /// DO and AO are 1 and 2 here but 8 and 11 in GCL_InputType, so a value cannot be cast from one
    /// enum to the other.
    /// </summary>
    public enum GCL_OutputType
    {
        NoOperation,
        DO,
        AO,
        DI_Counter,
        DO_Pulse,
        RemoteMessage,
        Timer,
        AuxFlag,
        Counter,
        Unknown = 999
    }


    /// <summary>
    /// noChange is 0, the nine ICO_ pairs take 1 through 9, and ICO_Rule is 10.
    /// </summary>
    public enum GCL_StatusChangeType
    {
        noChange,
        ICO_II,ICO_IC,ICO_IO,
        ICO_CI,ICO_CC,ICO_CO,
        ICO_OI,ICO_OC,ICO_OO,
        ICO_Rule,
        Unknown = 999
    }


    public enum GCL_StatusLight
    {
        All_On,
        All_Off,
        I_On,
        C_On,
        O_On
    }


    public enum HttpRequestMethod
    {
        GET,
        PATCH,
        POST,
        DELETE,
    }
    public enum CloudStatusCheckEnum
    {
        NotChecked = 1,
        AllDisabled = 2,
        MqttEnabled = 3,
        EdgeHubEnabled = 4,
        AzureEnabled = 5 
    }

    public enum DownloadType
    {
        Firmware = 1,
        BootMode_Firmware=2,
        ConfigurationFile=3
    }

    /// <summary>
    /// Besides the six aliases of earlier codes, AUTO_DETECT through STARTUP continue the numbering
    /// at 0x08 to 0x0B, and Unknown is 0xFF.
    /// </summary>
    public enum Adam_FirmwareType : byte
    {
        //Adam 4000
        Firm8051 = 0x00,
        //Adam 5000
        ADAM5000 = 0x01,
        //Adam 6000
        ARM6000 = 0x02,
        EVA6000 = 0x03,
        Firm6000W = 0x04,
        Html6000W = 0x05,
        Java6000W = 0x06,
        ADAM5000485 = 0x07,
        // Names the Ethernet module windows pass to FormDownload.
        AdamFwType_6000 = ARM6000,
        Firmware = ARM6000,
        ADAM6000EVA = EVA6000,
        WIRE_OS = Firm6000W,
        WIRE_HTML = Html6000W,
        WIRE_JAVA = Java6000W,
        AUTO_DETECT = 0x08,
        ADAM6060 = 0x09,
        BASE = 0x0A,
        STARTUP = 0x0B,
        Unknown = 0xFF
    }

    /// <summary>
    /// Fail is -1, so a negative result separates failure from the positive outcomes.
    /// </summary>
    public enum ChkFwSup_ReturnType
    {
        Fail = -1,
        Support = 1,
        NotSupport = 2,
        Catch_ODM = 3,
        Unknown = 999,
    }            
  
    public enum DoStatusType
    {
        StreamingNormal = 1,
        DoChange = 2
    }

    public enum DiStatusType
    {
        StreamingNormal = 1,
        DiChange =2
    }

    /// <summary>
    /// ChannelDisable is 0 here, whereas the DI and DO status enums start at 1.
    /// </summary>
    public enum AiStatusType
    {
        ChannelDisable,
        StreamingNormal,
        HighLatch,
        HighMomentary,
        LowLatch,
        LowMomentary
    }

    public enum AoStatusType
    {
        StreamingNormal,
    }

}
