/*
 * Part of the main window class. It turns the model code at the start of a device's display name
 * into the library's model enums, and it holds the window's state. The three Get…Type helpers each
 * cut the model code off the name at a delimiter and match it against fixed strings. Each returns
 * the enum's zero value when nothing matches. The fields hold the open connections, the ArrayLists
 * of devices and groups, the tree node names, the settings for one controller family and a
 * reference for each child configuration window, nearly all starting as null. Two Win32 functions
 * and a few message and style constants are imported so the window can call the operating system
 * directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Runtime.InteropServices; 
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.AdamForm;
using Advantech.AdamForm.AdamRestfulLib;
using Advantech.AdamForm.Adam200.Adam217PN;
using Advantech.Adam5550;
using Advantech.ApaxForm;
using Advantech.AmaxForm;
using Advantech.AmaxLib;
using Advantech.AmaxLib.Core;
using Advantech.WsnForm;
using Advantech.RFID;
using Advantech.Cloud;
using Advantech.EdgeHub;
using Advantech.EdgeHub.Library;
using Advantech.IOUserCtl;
using Advantech.Wise;

namespace AdamNET
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Tool windows and RFID reader state. Each reference starts as null, by initialiser or by
        /// the default for reference fields, until the matching window or reader object is created.
        /// </summary>
        private FormHtmlFilesPackager frmHtmlFilesPackager = null;
        private FormCheckUpToDate frmUtilityCheckUpToDate = null;
        private FormAdamTCPLocalSecure formAdamTCPLocalSecure = null;
        private RFIDReaderObj m_RfidReader;
        private FormRfidDesc frmRfidDesc;
        private FormCFRU5202 frmCfRu5202 = null;
        private FormRfidModuleNotSupport frmRfidNotSupport = null;
        private FormAdamIO frmRfidAdam41XX = null;
        /// <summary>
        /// A typed list of RFID tags. It stays null until a list is assigned, so code that reads it
        /// before a tag search has to allow for null.
        /// </summary>
        private List<RFIDTagObj> lstTagList = null;
        private FormRfidBatch frmRfidBatch = null;
        private FormCloudMqttSetting frmCloudMqttSetting = null;
        private FormCloudDeviceSetting frmCloudDeviceSetting = null;
        private FormEdgeHubLogin frmEdgeHubLogin = null;
        private FormDeviceStatusInOrg formDeviceStatusInOrg = null;
        /// <summary>
        /// Declared as the IEdgeHubLib interface, so any implementation can be assigned. It is null
        /// until one is.
        /// </summary>
        private IEdgeHubLib m_edgeHubLib = null;
        /// <summary>
        /// These node names are plain strings. Any code that finds a tree node by comparing its
        /// text must use exactly the same text, including case and spaces.
        /// </summary>
        private const string EdgeHubTreeNodeName = "EdgeHub";
        private const string EthernetTreeNodeName = "Ethernet";
        private const string UserCloudTreeNodeName = "User Cloud";
        /// <summary>
        /// An untyped ArrayList, so every element comes back as object and has to be cast to its
        /// real type when read.
        /// </summary>
        private ArrayList m_edgeHubDeviceInfoList = null;

        /// <summary>
        /// These values match the Win32 constants of the same names. CS_DROPSHADOW and CS_DBLCLKS
        /// are window-class styles, WM_NCLBUTTONDOWN is a message and HT_CAPTION is a hit-test
        /// code.
        /// </summary>
        private const int CS_DROPSHADOW = 131072;
        /// <summary>
        /// WS_MINIMIZEBOX has the same value as CS_DROPSHADOW (131072), but it is a window style,
        /// not a class style. The number alone doesn't say which flag is meant, and putting one in
        /// the other's style set turns on a different feature.
        /// </summary>
        private const int WS_MINIMIZEBOX = 131072;
        private const int CS_DBLCLKS = 8;
        /// <summary>
        /// Sent together, WM_NCLBUTTONDOWN with wParam HT_CAPTION tells a window that the left
        /// button went down on its caption. Windows then handles the drag as if the title bar had
        /// been pressed.
        /// </summary>
        public const int WM_NCLBUTTONDOWN = 161;
        public const int HT_CAPTION = 2;

        /// <summary>
        /// Imports the Win32 SendMessage, which returns only after the target window has processed
        /// the message. Message, wParam, lParam and the result are all declared as 32-bit int here.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);
        /// <summary>
        /// Imports the Win32 ReleaseCapture, which releases mouse capture from the window in the
        /// current thread that holds it. It returns false if the call fails.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "ReleaseCapture")]
        public static extern bool ReleaseCapture();

        private ToolStripMenuItem aMAX5070ModbusTableBuilderToolStripMenuItem;
        private PictureBox pictureBoxLogo;

        /// <summary>
        /// Maps a 4000-series display name to an Adam4000Type. The model code is everything before
        /// the first "(", so "4017+(…)" gives "4017+" and then Adam4017P. The optional version
        /// string is used only for the 4115, to choose between its two enum values. A null name
        /// throws NullReferenceException at the IndexOf call.
        /// </summary>
        protected Adam4000Type GetAdam4000Type(string i_szName, string i_szVer = null)
        {
            int iIndex;
            string szType;

            // The name is used only when "(" is found at index 1 or later. A name with no "("
            // gives -1, and one that starts with "(" gives 0, and both fall through to the zero
            // return.
            iIndex = i_szName.IndexOf("(");
            if (iIndex > 0)
            {
                // Substring(0, iIndex) keeps exactly the characters before the bracket. Matching
                // is an exact, case-sensitive string compare, so "4017 " with a trailing space, or
                // "4017p", matches no case.
                szType = i_szName.Substring(0, iIndex);
                switch (szType)
                {
                    case "4011":
                        return Adam4000Type.Adam4011;
                    case "4011D":
                        return Adam4000Type.Adam4011D;
                    case "4012":
                        return Adam4000Type.Adam4012;
                    case "4013":
                        return Adam4000Type.Adam4013;
                    case "4015":
                        return Adam4000Type.Adam4015;
                    case "4015T":
                        return Adam4000Type.Adam4015T;
                    case "4016":
                        return Adam4000Type.Adam4016;
                    case "4017":
                        return Adam4000Type.Adam4017;
                    // Two spellings of the same model share one result: "4017P" and "4017+" both
                    // give Adam4017P. The same holds for the 4019 pair below.
                    case "4017P":
                    case "4017+":
                        return Adam4000Type.Adam4017P;
                    case "4018":
                        return Adam4000Type.Adam4018;
                    case "4018P":
                        return Adam4000Type.Adam4018P;
                    case "4018M":
                        return Adam4000Type.Adam4018M;
                    case "4019":
                        return Adam4000Type.Adam4019;
                    case "4019P":
                    case "4019+":
                        return Adam4000Type.Adam4019P;
                    case "4021":
                        return Adam4000Type.Adam4021;
                    case "4022T":
                        return Adam4000Type.Adam4022T;
                    case "4024":
                        return Adam4000Type.Adam4024;
                    case "4050":
                        return Adam4000Type.Adam4050;
                    case "4051":
                        return Adam4000Type.Adam4051;
                    case "4052":
                        return Adam4000Type.Adam4052;
                    case "4053":
                        return Adam4000Type.Adam4053;
                    case "4055":
                        return Adam4000Type.Adam4055;
                    case "4056S":
                        return Adam4000Type.Adam4056S;
                    case "4056SO":
                        return Adam4000Type.Adam4056SO;
                    case "4060":
                        return Adam4000Type.Adam4060;
                    case "4068":
                        return Adam4000Type.Adam4068;
                    case "4069":
                        return Adam4000Type.Adam4069;
                    case "4062":
                        return Adam4000Type.Adam4062;
                    case "4064":
                        return Adam4000Type.Adam4064;
                    case "4080":
                        return Adam4000Type.Adam4080;
                    case "4080D":
                        return Adam4000Type.Adam4080D;
                    case "4115":
                        // The 4115 splits on the version string. If it starts with "D", for
                        // example "D1", the result is Adam4115D. A null version, or one starting
                        // with anything else, gives Adam4115.
                        if(i_szVer != null && i_szVer.StartsWith("D"))
                        {
                            return Adam4000Type.Adam4115D;
                        }
                        else
                        {
                            return Adam4000Type.Adam4115;
                        }
                    case "4117":
                        return Adam4000Type.Adam4117;
                    case "4118":
                        return Adam4000Type.Adam4118;
                    case "4150":
                        return Adam4000Type.Adam4150;
                    case "4168":
                        return Adam4000Type.Adam4168;
                    case "4521":
                        return Adam4000Type.Adam4521;
                    // Unknown model codes return the enum's zero value, the same value returned
                    // when the name has no bracket. Callers can't tell those two cases apart.
                    default:
                        return 0;
                }
            }
            else
                return 0;
        }

        /// <summary>
        /// Maps a 5000-series display name to an Adam5000Type. The cut point is the two-character
        /// marker "(S", not a lone "(". So "5017H(S2)" gives "5017H" and then Adam5017H, while
        /// "5017H(2)" gives the zero value. As in the 4000 version, a null name throws.
        /// </summary>
        protected Adam5000Type GetAdam5000Type(string i_szName)
        {
            int iIndex;
            string szType;

            // IndexOf finds the first "(S". The name must have at least one character before it
            // for the code to be looked up.
            iIndex = i_szName.IndexOf("(S");
            if (iIndex > 0)
            {
                szType = i_szName.Substring(0, iIndex);
                switch (szType)
                {
                    case "5013":
                        return Adam5000Type.Adam5013;
                    case "5017":
                        return Adam5000Type.Adam5017;
                    case "5017H":
                        return Adam5000Type.Adam5017H;
                    case "5017UH":
                        return Adam5000Type.Adam5017UH;
                        
                    case "5018":
                        return Adam5000Type.Adam5018;
                        
                    case "5017+":
                    case "5017P":
                    // Besides the bare code and the "+" form, the full "ADAM-5017P" prefix form is
                    // accepted too. "ADAM-5018P" works the same way below. No other model is
                    // listed with the prefix, so "ADAM-5017(S0)" does not match.
                    case "ADAM-5017P":
                        return Adam5000Type.Adam5017P;
                        
                    case "5018+":
                    case "5018P":
                    case "ADAM-5018P":
                        return Adam5000Type.Adam5018P;
                        
                    case "5024":
                        return Adam5000Type.Adam5024;
                    case "5050":
                        return Adam5000Type.Adam5050;
                    case "5051":
                        return Adam5000Type.Adam5051;
                    case "5052":
                        return Adam5000Type.Adam5052;
                    case "5053":
                        return Adam5000Type.Adam5053;
                    case "5055":
                        return Adam5000Type.Adam5055;
                    case "5056":
                        return Adam5000Type.Adam5056;
                    case "5060":
                        return Adam5000Type.Adam5060;
                    case "5068":
                        return Adam5000Type.Adam5068;
                    case "5069":
                        return Adam5000Type.Adam5069;
                    case "5080":
                        return Adam5000Type.Adam5080;
                    case "5081":
                        return Adam5000Type.Adam5081;
                    // Anything not listed, including a code with different case or extra spaces,
                    // returns the enum's zero value.
                    default:
                        return 0;
                }
            }
            else
                return 0;
        }

        /// <summary>
        /// This is built when the field initializers run, before the constructor body. Code in
        /// the constructor can use it without a null check.
        /// </summary>
        Amax5070CustomizedSetting m_customizedSettings = new Amax5070CustomizedSetting();
        /// <summary>
        /// Null until a customized setting file gives a theme: the coupler and slot windows then
        /// keep their designer colours (a theme with no colours drew their tab and group captions
        /// in transparent ink).
        /// </summary>
        AmaxFormTheme m_formTheme;
        /// <summary>
        /// The leading "./" makes this a relative path. .NET resolves it against the process's
        /// current working directory, which need not be the folder the program is in.
        /// </summary>
        string AmaxCustomizedSettingFilePath = "./Amax5070CustomizedSetting.xml";
        /// <summary>
        /// Maps a 500-series name to Adam500Type. It recognises one model under four spellings and
        /// returns the zero value for every other name.
        /// </summary>
        private Adam500Type GetAdam500Type(string i_szName)
        {
            int iIndex;
            string szType;
            Adam500Type type5000 = 0;

            // Unlike the other two helpers, a name without "(" is not rejected. The whole name is
            // used instead, so both "0518E" and "0518E(1)" lead to Adam518.
            iIndex = i_szName.IndexOf("(");
            if (iIndex > 0)
            {
                szType = i_szName.Substring(0, iIndex);
            }
            else
            {
                // This branch also covers a "(" at index 0. In that case the whole name, bracket
                // included, is compared and matches none of the four spellings.
                szType = i_szName;
            }

            // The four accepted spellings are "518" and "518E", each with or without a leading
            // zero. The compare is exact and case-sensitive, so "518e" is not accepted.
            if (szType == "518" || szType == "0518" || szType == "518E" || szType == "0518E")
            {
                type5000 = Adam500Type.Adam518;
            }
            else
            {
                // Any other code leaves the result at the zero value. The same value was already
                // assigned when the local was declared.
                type5000 = 0;
            }

            return type5000;
        }

        /// <summary>
        /// The scaling factor starts at 1f. Any other value comes from code that assigns it later.
        /// </summary>
        private float m_Scaling = 1f;

        private DisplayMode m_DisplayMode;
        private ScalingDPI m_ScalingDPI;

        /// <summary>
        /// DataSet fields are null until a DataSet is built or loaded into them.
        /// </summary>
        private DataSet dsUserDfd;
        private UtClass m_UTC;
        const string m_DataSetTitle = "AdvAdamNETUtility";
        const int m_NewAdam6000FwVer = 5;

        private bool m_bDataSetChanged;
        private bool m_bIsSwitchAccessCtlTab;
        /// <summary>
        /// A one-element string array. Its single slot is null until a value is written to it.
        /// </summary>
        private string[] m_szSuperPwd = new string[1];
        private AdamControl adamCtl;
        /// <summary>
        /// The int arrays in these fields are null until allocated, so their lengths are fixed by
        /// whatever code creates them.
        /// </summary>
        private int[] m_ScanTime_LocalSys;
        private DataSet m_dsInfoLocalSys;
        private bool m_bIsApax;    
        private bool m_bIsLocalSystemAdam;

        /// <summary>
        /// Lower and upper bounds, in pixels, for the main tool strip's height. The minimum (38) is
        /// kept below the maximum (60).
        /// </summary>
        private const int mainToolStripMinHeigh = 38;
        private const int mainToolStripMaxHeigh = 60;

        // WSN 
        private ArrayList CoorList = null;
        /// <summary>
        /// The WSN flags start as false, and the coordinator slave ID starts at -1 until code gives
        /// it a value.
        /// </summary>
        private bool m_bLeftMouseClickOnCoordinator = false;
        private bool m_bWsnUnderInitialMode = false;
        private int m_iCoordinatorSlaveId_Auto = -1;

        /// <summary>
        /// One ComSetting per array slot. The array is null until it is allocated.
        /// </summary>
        private ComSetting[] comSet;
        private AdamCom m_adamCom;
        private AdamSocket m_adamUDP;
        private AdamSocket m_adamModbusSocket;		
        
        /// <summary>
        /// Device lists and their group counterparts are untyped ArrayLists. They start as null,
        /// and every element read from them has to be cast back to its real type.
        /// </summary>
        private ArrayList m_adamList;
        private ArrayList m_adamList_Group;

        private ArrayList m_adamNetList;
        private ArrayList m_adamNetList_Group;

        private ArrayList m_adamCloudList;
        private AdamInformation m_adamObject_Group;
        private string m_szAdapters;
        private int[] m_iTimeout;
        private int[] m_iFavoriteTimeout;
        private string m_szLastModbusIP;
        private string m_szLastModbusXml;
        private ulong m_ReceiveUlongId;
        /// <summary>
        /// Like m_customizedSettings, this object is built by its field initialiser before the
        /// constructor body runs, so it is never null at the start of the constructor.
        /// </summary>
        private UserAssignedLocalPort m_userAssignedPort = new UserAssignedLocalPort();
        /// <summary>
        /// The session manager and the EtherCAT system list start as null until assigned.
        /// </summary>
        private DeviceSessionManager m_sessionManager;
        private List<EcatSystem> m_ecatSysList;

        private Form m_frmActive = null;
        /// <summary>
        /// Connection and terminal windows, each created on demand and held here. The explicit null
        /// is the same as the default for a reference field.
        /// </summary>
        private FormComPort frmCom = null;
        private FormTCPIP frmTCP = null;
        private FormAdamTCPLocal frmAdamTCPLocal = null;
        private FormAdamTCPLocal2 frmAdamTCPLocal2 = null;
        private FormAdamTCPLocalSimple formAdamTCPLocalSimple = null;
        private FormAdamTCPOther frmAdamTCPOther = null;
        private FormAdamTCPOther2 frmAdamTCPOther2 = null;
        private FormCOMCommander frmCOMCommander = null;
        private FormTCPCommander frmTCPCommander = null;

        #region "WebUtilityCheck"

        private ImageList imageList1;
        public System.Windows.Forms.ImageList imageList2;
        private TreeView treeView1;
        private Panel panelActive;
        private ContextMenuStrip ctxMenuDevice;
        private ToolStripMenuItem modifyTheDeviceToolStripMenuItem;
        private ToolStripMenuItem deleteTheDeviceToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem sortUpToolStripMenuItem;
        private ToolStripMenuItem sortDownToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem diagnoseToolStripMenuItem;
        private ContextMenuStrip ctxMenuGroupRoot;
        private ToolStripMenuItem addNewGroupToolStripMenuItem;
        private ToolStripMenuItem deleteAllGroupsToolStripMenuItem;
        private ContextMenuStrip ctxMenuGroup;
        private ToolStripMenuItem addNewDeviceToolStripMenuItem;
        private ToolStripMenuItem modifyTheGroupToolStripMenuItem;
        private ToolStripMenuItem deleteTheGroupToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripMenuItem diagnoseConnectionToolStripMenuItem;
        private ContextMenuStrip ctxMenuComLan;
        private ToolStripMenuItem searchDeviceToolStripMenuItem;
        private ToolStripMenuItem addDevicesToGroupToolStripMenuItem;
        private ToolStripMenuItem deleteTheCOMPortToolStripMenuItem;
        private ContextMenuStrip ctxMenuMainRoot;
        private ToolStripMenuItem searchDeviceToolStripMenuItem1;
        private ToolStripMenuItem refreshSubnodesToolStripMenuItem;
        private ContextMenuStrip ctxMenuWsn;
        private ToolStripMenuItem autoConfigDeviceSlaveIDToolStripMenuItem;
        private MenuStrip menuStripMain;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem openFavoriteGroupToolStripMenuItem;
        private ToolStripMenuItem saveFavoriteGroupToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem4;
        private ToolStripMenuItem autoInitialGroupToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;

        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripMenuItem toolsToolStripMenuItem;
        private ToolStripMenuItem searchDeviceToolStripMenuItem2;
        private ToolStripMenuItem addDevicesToGroupToolStripMenuItem1;
        private ToolStripSeparator toolStripMenuItem5;
        private ToolStripMenuItem terminalForCommandTestingToolStripMenuItem;
        private ToolStripMenuItem printScreenToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem6;
        private ToolStripMenuItem monitorStreamEventDataToolStripMenuItem;
        private ToolStripMenuItem monitorPeerToPeerToolStripMenuItem;
        private ToolStripMenuItem monitorGCLIODataMessageToolStripMenuItem;
        private ToolStripMenuItem monitorAPAXToolStripMenuItem;
        private ToolStripMenuItem setupToolStripMenuItem;
        private ToolStripMenuItem favoriteGroupToolStripMenuItem;
        private ToolStripMenuItem newToolStripMenuItem;
        private ToolStripMenuItem modifyToolStripMenuItem;
        private ToolStripMenuItem deleteToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem7;
        private ToolStripMenuItem deviceSortUpToolStripMenuItem;
        private ToolStripMenuItem deviceSortDownToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem8;
        private ToolStripMenuItem diagnoseToolStripMenuItem1;
        private ToolStripMenuItem refreshSerialAndEthernetToolStripMenuItem;
        private ToolStripMenuItem addCOMPortsToolStripMenuItem1;
        private ToolStripSeparator toolStripMenuItem9;
        private ToolStripMenuItem showTreeViewToolStripMenuItem;
        private ToolStripMenuItem allowCalibrationToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem checkUpToDateOnTheWebToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem10;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private StatusStrip statusStripMain;
        private ToolStripStatusLabel toolStripStatusLabelAct;
        private ToolStripStatusLabel toolStripStatusLabelMsg;       
        private ToolStripMenuItem groupConfigurationToolStripMenuItem;
        private ToolStripMenuItem groupConfigurationToolStripMenuItem1;
        private ToolStripMenuItem groupConfigurationToolStripMenuItem2;
        private ToolStripStatusLabel toolStripStatusLabelMod;
        private ToolStripMenuItem htmlFilesPackagerToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem12;        
        private ToolStripMenuItem wISEToolStripMenuItem;
        private ToolStripMenuItem aPConfigurationToolStripMenuItem;        
        private ToolStripMenuItem networkMonitoringToolStripMenuItem;
        private ToolStripMenuItem mQTTToolStripMenuItem;

        private ToolStripMenuItem searchRfidReaderToolStripMenuItem;
        private ToolStripMenuItem searchTagsToolStripMenuItem;
        private ToolStripButton toolBarButtonOpen;
        private ToolStripButton toolBarButtonSave;
        private ToolStripButton toolBarButtonSearch;
        private ToolStripButton toolBarButtonAddDvzToGroup;
        private ToolStripButton toolBarButtonTerminal;
        private ToolStripButton toolBarButtonGroupConfig;
        private ToolStripButton toolBarButtonDataStream;
        private ToolStripButton toolBarButtonPrintScreen;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton toolBarButtonApaxMonitor;
        private ToolStrip mainToolStrip;
        
        private ToolStripButton toolStripButtonAdjSize;
        private ToolStripButton toolStripButtonNTP;

        private Panel panelHeader;
        private Splitter splitter1;
        private TableLayoutPanel tableLayoutPanel1;
        private Button btnWndClose;
        private Button btnWndMax;
        private Button btnWndMin;
        private Label lblHeaderText;
        private ToolStripMenuItem FontAdjustToolStripMenuItem;
        private ToolStripMenuItem TextSize100toolStripMenuItem;
        private ToolStripMenuItem TextSize120toolStripMenuItem;
        private ToolStripMenuItem autoFontSizeToolStripMenuItem;
        private ToolStripMenuItem showDeviceSearchLocalPortToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem CloudIoFileServerPortSettingToolStripMenuItem;
        private ToolStripMenuItem bindToEdgehubToolStripMenuItem;
        private ToolStripButton toolStripButtonBindToEdgeHub;
        private ToolStripMenuItem removeFromEdgeHubToolStripMenuItem;
        private ToolStripMenuItem associateDeviceToolStripMenuItem;
        private ToolStripMenuItem manageCertificateToolStripMenuItem;
        private ToolStripMenuItem comPortgroupConfigurationToolStripMenuItem;
        private ToolStripMenuItem addCOMPortsToolStripMenuItem;

        /// <summary>
        /// One reference per 4000-series and 518 model window, plus their Mod variants. Each starts
        /// as null until that window is created.
        /// </summary>
        private FormAdam4011_12_13 frmAdam4011_12_13 = null;
        private FormAdam4015_15T frmAdam4015_15T = null;
        private FormAdam4016 frmAdam4016 = null;
        private FormAdam4017_18 frmAdam4017_18 = null;
        private FormAdam4017P_18P frmAdam4017P_18P = null;
        private FormAdam518 frmAdam518 = null;
        private FormAdam4018M frmAdam4018M = null;
        private FormAdam4019 frmAdam4019 = null;
        private FormAdam4019P frmAdam4019P = null;
        private FormAdam4021 frmAdam4021 = null;
        private FormAdam4021Mod frmAdam4021Mod = null;
        private FormAdam4022T frmAdam4022T = null;
        private FormAdam4024 frmAdam4024 = null;
        private FormAdam40XXDIO frmAdam40XXDIO = null;
        private FormAdam4080 frmAdam4080 = null;
        private FormAdam4080D frmAdam4080D = null;
        private FormAdam4115 frmAdam4115 = null;
        private FormAdam4521 frmAdam4521 = null;
        private FormAdam4015_15TMod frmAdam4015_15TMod = null;
        private FormAdam518Mod frmAdam518Mod = null;
        private FormAdam4017P_18P_19PMod frmAdam4017P_18P_19PMod = null;
        private FormAdam4022TMod frmAdam4022TMod = null;
        private FormAdam4024Mod frmAdam4024Mod = null;
        private FormAdam40XXDIOMod frmAdam40XXDIOMod = null;
        private FormAdam4080Mod frmAdam4080Mod = null;
        private FormAdam4115Mod frmAdam4115Mod = null;
        /// <summary>
        /// Setting windows for AI, DO, DI counter and alarm configuration. The first three are set
        /// to null explicitly. Form217pnSetting onward have no initialiser but still start as null,
        /// the default for reference fields.
        /// </summary>
        private Form60XXAIDOSetting frm60XXAIDOSetting = null;
        private Form518EAISetting frm518EAISetting = null;
        private Form217AISetting form217AISetting = null;
        private Form217pnSetting frm217pnSetting;
        private Form250pnSetting frm250pnSetting;
        private Form62XXAISetting frmAdam62XXAISetting;
        private Form62XXDICounterSetting frm62XXDICounterSetting;
        private Form62XXDOSetting frm62XXDOSetting;
        private Form62XXAODISetting frmAdam62XXAODISetting;
        private FormAlarmSetting frmAlarmSetting = null;
        private FormAdam41XXAlarmSetting frm41XXAlarmSetting = null;
        private Form62XXAlarmSetting frm62XXAlarmSetting;
        private FormDICounterSetting frmDICounterSetting = null;       
        /// <summary>
        /// Written with its full namespace, so the FormDOSetting in Advantech.AdamForm is meant,
        /// whichever other imported namespaces might also contain a type with that name.
        /// </summary>
        private Advantech.AdamForm.FormDOSetting frmDOSetting = null;

        /// <summary>
        /// Windows for data streams, DO alarms and GCL settings, each null until opened.
        /// </summary>
        private FormDataStream frmDataStream = null;
        private FormDOAlarmSetting frmDOAlarmSetting = null;
        private FormGCL frmGCL = null;
        private FormAdam5000TCP_GCL frmAdam5000TCP_GCL = null;

        /// <summary>
        /// APAX and AMAX controller and I/O module windows, each starting as null.
        /// </summary>
        private FormApax5000 frmApax5000 = null;
        private FormApaxIOModule frmApaxIOModule = null;
        private FormApax5070 frmApax5070 = null;
        private FormApax5070IOModule frmApax5070IOModule = null;
        private FormApax5072 frmApax5072 = null;

        private FormAmax5070 frmAmax5070 = null;        
        private FormAmax5070IOModule frmAmax5070IOModule = null;

        /// <summary>
        /// Created by its field initialiser together with the form, so it exists before any method
        /// runs. The 4k5k, information and 6000-series windows below start as null.
        /// </summary>
        private WaitFormFunc waitFormFunc = new WaitFormFunc();
        private Form4k5k frm4k5k = null;
        private FormAdam41XX_DL frmAdam41XX_DL = null;
        private FormInformation frmInformation = null;
        private FormAdam6015_17_18 frmAdam6015_17_18 = null;
        private FormAdam6022 frmAdam6022 = null;
        private FormAdam6024 frmAdam6024 = null;
        private FormAdam60XXDIO frmAdam60XXDIO = null;
        private FormAdam62XXDIO frmAdam62XXDIO = null;
        private FormAdam62XXDIO_Extended frmAdam62XXDIO_Extended = null;
        

        #endregion
        /// <summary>
        /// 5000-series windows: one set for the base controller and one set for the 5550. Each is
        /// held separately and starts as null.
        /// </summary>
        private FormAdam5000 frmAdam5000 = null;
        private FormAdam5013_17_18 frmAdam5013_17_18 = null;
        private FormAdam5017H_17UH_18P frmAdam5017H_17UH_18P = null;
        private FormAdam5024 frmAdam5024 = null;
        private FormAdam50XXDIO frmAdam50XXDIO = null;
        private FormAdam5080 frmAdam5080 = null;
        private FormAdam5081 frmAdam5081 = null;

        private FormAdam5000AI frmAdam5000AI = null;
        private FormAdam5550 frmAdam5550 = null;
        private FormAdam5013_17_18_A5550 frmAdam5013_17_18_A5550 = null;
        private FormAdam5017H_17UH_18P_A5550 frmAdam5017H_17UH_18P_A5550 = null;
        private FormAdam5024_A5550 frmAdam5024_A5550 = null;
        private FormAdam50XXDIO_A5550 frmAdam50XXDIO_A5550 = null;
        private FormAdam5081_A5550 frmAdam5081_A5550 = null;

        /// <summary>
        /// Written with the Advantech.OpcUa namespace, so these 63XX window types come from that
        /// namespace and not from any other imported one.
        /// </summary>
        private Advantech.OpcUa.FormAdam63XXDIO frmAdam63XXDIO = null;
        private Advantech.OpcUa.Form63XXAlarmSetting frm63XXAlarmSetting = null;

        /// <summary>
        /// The embedded-HTML RESTful window, null until created.
        /// </summary>
        private FormAdamRESTfulEmbedHtml frmAdamRESTfulEmbedHtml = null;

        // Wise
        private FormWiseUDPOther frmWiseUDPOther = null;

        // WSN 
         private FormAdamCoordinator frmAdamCoordinator = null;
         /// <summary>
         /// WSN windows for coordinator, group, end device, topology, group info and slave-ID
         /// auto-configuration, each starting as null. The TLS server reference is also null until
         /// a server is assigned.
         /// </summary>
         private FormGroupModule frmGroupModule = null;   
         private FormAdamEndDevice frmAdamEndDevice = null;
         private FormAdamTopology frmAdamTopology = null;
         private FormGroupInfo frmGroupInfo = null;
         private FormAutoConfigSlaveId frmAutoConfigSlaveId = null;
         private TlsServer m_tlsServer = null;
        private System.ComponentModel.IContainer components;      

    }
}
