/*
 * Runs a Windows Forms dialog that pushes one file or setting (firmware, configuration, HTML,
 * certificate, SNTP time, MQTT host) to many discovered I/O modules. The series and model combo
 * boxes filter the caller's shared m_adamList into dgViewModuleList, and each row's Tag keeps its
 * list index. Apply validates the file, queues checked row indices in m_ListSchedule and snapshots
 * the rows into m_ModuleConfigQueueArray. It then starts one of three engines: a 10 ms timer
 * driving UDP commands and FormDownload2, a second timer posting through HttpUploadFileHelper, or
 * a semaphore-limited async batch. Both timers work only on the head of the schedule, and worker
 * updates reach controls through Invoke-marshalling callbacks.
 */
using System;
using System.Windows.Forms;
using System.IO;
using Advantech.Adam;
using Advantech.Common;
using System.Threading;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Net.Security;
using System.Text;
using System.Net.Http;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using static System.Windows.Forms.DataGridView;
using System.Linq;

namespace Advantech.AdamForm
{
    /// <summary>
    /// Group Configuration and firmware update form
    /// </summary>
    public class FormGroupConfig : Form
    {
        /// <summary>
        /// Module Series Type
        /// </summary>
        protected class ComboItem
        {
            /// <summary>
            /// Holds the display name plus the series and model codes that the form's handlers read
            /// back through the getters. Only the fields that match the chosen constructor are
            /// meaningful; the rest stay at zero, Wise4000Type.Non or null.
            /// </summary>
            protected string m_Name;
            protected AdamType m_AdamType;
            protected Adam6000Type m_Adam6000Type;
            protected Wise4000Type m_Wise4000Type;
            protected Adam500Type m_Adam500Type;
            /// <summary>
            /// Byte offset in a main firmware image where a 4-byte little-endian pointer to a
            /// 20-byte marker is stored. VerifyAdam6000SeriesFwFile(true) reads it. It is zero for
            /// items that are not ADAM6000 models.
            /// </summary>
            protected UInt16 m_FwHideInfoOffset;
            /// <summary>
            /// Byte offset in an AIO firmware image where VerifyAdam6000SeriesFwFile(false) reads a
            /// 20-byte marker directly. It is zero when the model has no AIO offset.
            /// </summary>
            protected UInt16 m_AioFwHideInfoOffset;
            /// <summary>
            /// Two-byte hardware type that a discovered device's HardwareType must equal, byte for
            /// byte, before the reload methods list it. It is null unless a constructor taking
            /// hardwareType was used.
            /// </summary>
            protected byte[] m_hardwareType;

            /// <summary>
            /// Series-level item used in cbxModuleSeries. Only m_AdamType matters here; both
            /// offsets stay zero and m_hardwareType stays null.
            /// </summary>
            public ComboItem(string name, AdamType adamType)
            {
                m_Name = name;
                m_AdamType = adamType;
                m_Adam6000Type = 0x0;
                m_Wise4000Type = Wise4000Type.Non;
                m_Adam500Type = 0x0;
            }
            /// <summary>
            /// Model item with both firmware offsets but no hardware type, so m_hardwareType stays
            /// null. ReloadAdam6000SeriesModule2List indexes that array, so items handed to it must
            /// come from a constructor that sets it.
            /// </summary>
            public ComboItem(string name, AdamType adamType, Adam6000Type adam6000Type, UInt16 usFwHideInfoOffset, UInt16 usAioFwHideInfoOffset)
            {
                m_Name = name;
                m_AdamType = adamType;
                m_Adam6000Type = adam6000Type;
                m_FwHideInfoOffset = usFwHideInfoOffset;
                m_AioFwHideInfoOffset = usAioFwHideInfoOffset;
                m_Wise4000Type = Wise4000Type.Non;
                m_Adam500Type = 0x0;
            }

            /// <summary>
            /// Copies exactly the first two bytes of hardwareType into a fresh array, so the item
            /// keeps its own copy. A source shorter than two bytes makes Array.Copy throw, and any
            /// extra bytes are ignored.
            /// </summary>
            public ComboItem(string name, AdamType adamType, Adam6000Type adam6000Type, UInt16 usFwHideInfoOffset, UInt16 usAioFwHideInfoOffset, byte[] hardwareType)
            {
                m_Name = name;
                m_AdamType = adamType;
                m_Adam6000Type = adam6000Type;
                m_FwHideInfoOffset = usFwHideInfoOffset;
                m_AioFwHideInfoOffset = usAioFwHideInfoOffset;
                m_Wise4000Type = Wise4000Type.Non;
                m_Adam500Type = 0x0;
                m_hardwareType = new byte[2];
                Array.Copy(hardwareType, m_hardwareType, m_hardwareType.Length);
            }

            /// <summary>
            /// Sets only the main firmware offset; the AIO offset becomes zero. An AIO check on
            /// such an item therefore reads its marker from the start of the file.
            /// </summary>
            public ComboItem(string name, AdamType adamType, Adam6000Type adam6000Type, UInt16 usFwHideInfoOffset)
            {
                m_Name = name;
                m_AdamType = adamType;
                m_Adam6000Type = adam6000Type;
                m_FwHideInfoOffset = usFwHideInfoOffset;
                m_AioFwHideInfoOffset = 0;
                m_Wise4000Type = Wise4000Type.Non;
                m_Adam500Type = 0x0;
            }

            /// <summary>
            /// Works like the offset-only constructor but also keeps a private two-byte copy of the
            /// hardware type, which is used to filter discovered devices.
            /// </summary>
            public ComboItem(string name, AdamType adamType, Adam6000Type adam6000Type, UInt16 usFwHideInfoOffset, byte[] hardwareType)
            {
                m_Name = name;
                m_AdamType = adamType;
                m_Adam6000Type = adam6000Type;
                m_FwHideInfoOffset = usFwHideInfoOffset;
                m_AioFwHideInfoOffset = 0;
                m_Wise4000Type = Wise4000Type.Non;
                m_Adam500Type = 0x0;
                m_hardwareType = new byte[2];
                Array.Copy(hardwareType, m_hardwareType, m_hardwareType.Length);
            }

            /// <summary>
            /// Builds a WISE4000 model item. The Adam6000 and Adam500 codes are zeroed, the offsets
            /// stay zero and no hardware type is kept.
            /// </summary>
            public ComboItem(string name, AdamType adamType, Wise4000Type wise4000Type)
            {
                m_Name = name;
                m_AdamType = adamType;
                m_Wise4000Type = wise4000Type;
                m_Adam6000Type = 0x0;
                m_Adam500Type = 0x0;
            }

            /// <summary>
            /// Builds an ADAM500 model item. The other series codes are cleared, so their getters
            /// return zero or Non.
            /// </summary>
            public ComboItem(string name, AdamType adamType, Adam500Type adam500Type)
            {
                m_Name = name;
                m_AdamType = adamType;
                m_Adam500Type = adam500Type;
                m_Adam6000Type = 0x0;
                m_Wise4000Type = Wise4000Type.Non;
            }

            public AdamType GetAdamType()
            {
                return m_AdamType;
            }

            public Adam6000Type GetAdam6000Type()
            {
                return m_Adam6000Type;
            }

            /// <summary>
            /// Returns the stored array itself, not a copy, so a caller that writes into it changes
            /// the item.
            /// </summary>
            public byte[] GetAdam6000HardwareType()
            {
                return m_hardwareType;
            }

            public Wise4000Type GetWise4000Type()
            {
                return m_Wise4000Type;
            }

            public Adam500Type GetAdam500Type()
            {
                return m_Adam500Type;
            }

            public UInt16 GetFwHideInfoOffset()
            {
                return m_FwHideInfoOffset;
            }

            public UInt16 GetAioFwHideInfoOffset()
            {
                return m_AioFwHideInfoOffset;
            }
            /// <summary>
            /// The ComboBox shows items through ToString, so cbxModuleType.Text is this name.
            /// VerifyAdam6000SeriesFwFile later strips the "ADAM-" prefix from that text to get the
            /// model digits.
            /// </summary>
            public override string ToString()
            {
                return m_Name;
            }
        }

        /// <summary>
        /// Wise 4000 Types
        /// </summary>
        public enum Wise4000Type
        {
            /// <summary>
            /// Member values equal the integers GetWise4000Type switches on, built as (DeviceID[0]
            /// &lt;&lt; 8) | DeviceID[1]. Non is the fallback for any other device ID.
            /// </summary>
            Non = 0x0,
            WISE4010LAN = 0x6A10,
            WISE4050LAN = 0x6A50,
            WISE4060LAN = 0x6A60,
            WISE4012    = 0x6B12,
            WISE4012E   = 0x6C12,
            WISE4050    = 0x6B50,
            WISE4060    = 0x6B60,
        }

        /// <summary>
        /// Per-row snapshot taken by RefreshModuleItemArray when Apply starts. The timers read and
        /// update these entries by grid row index instead of reading the grid again.
        /// </summary>
        protected class ModuleItem
        {
            //for 6000 series
            public Adam6000Type adam6000Type;
            //for wise4000 series
            public Wise4000Type wise4000Type;
            //for 500 series
            public Adam500Type adam500Type;
            /// <summary>
            /// Index into m_adamList, copied from the row's Tag. It is used to fetch the discovered
            /// AdamInformation for password checks and for restoring network settings.
            /// </summary>
            public int adamInfoIndex;
            /// <summary>
            /// Attempt counter for the timer engines; zero means the first attempt. On a failure
            /// the timers end the task if the counter is already nonzero. Otherwise they increment
            /// it and leave the row at the head of m_ListSchedule, so each module gets at most two
            /// attempts.
            /// </summary>
            public int retryLimit;
            /// <summary>
            /// Join check-box value at snapshot time. Scheduling itself uses m_ListSchedule, which
            /// Apply fills from the same check boxes.
            /// </summary>
            public bool isJoin;
            /// <summary>
            /// Apply Config. IP check-box value, read only in Configuration mode. It chooses the
            /// configuration command and decides whether the original network settings are restored
            /// after the upload.
            /// </summary>
            public bool isApplyConfigIp;
            public string configStatus;
            /// <summary>
            /// MAC written as six uppercase hex pairs joined by '-', which matches the keys of
            /// m_dicRecMacPw.
            /// </summary>
            public string macAddr;
            /// <summary>
            /// Address, mask and gateway found at discovery. The timers use these to reach the
            /// module and to restore it when a temporary address was applied.
            /// </summary>
            public string oldIpAddr;
            public string oldSubnetAddr;
            public string oldGatewayAddr;
            /// <summary>
            /// These start equal to the old values. A timer overwrites them with a free local
            /// address when the module does not answer ping, or sets newIpAddr to empty when there
            /// is no local IPv4 address. Every later step compares old and new to tell whether a
            /// temporary address is in place.
            /// </summary>
            public string newIpAddr;
            public string newSubnetAddr;
            public string newGatewayAddr;
            /// <summary>
            /// Password typed in the grid, trimmed. The WISE4000 timer compares it locally with the
            /// discovered password, while the other engines send it to ValidatePassword. It is also
            /// the HTTP Basic credential.
            /// </summary>
            public string modulePassword;
            /// <summary>
            /// Event variable initialization for newly created file upload task
            /// </summary>
            /// <param name="adam6000Type">6000 Module Type</param>
            /// <param name="adamInfoIndex">Module Index in ADAM list</param>
            /// <param name="isJoin">In the middle of the queue or not</param>
            /// <param name="isApplyConfigIp">Apply Default IP</param>
            /// <param name="configStatus">Current status</param>
            /// <param name="macAddr">Mac Address</param>
            /// <param name="oldIpAddr">IP Address</param>
            /// <param name="oldSubnetAddr">SubnetMask</param>
            /// <param name="oldGatewayAddr">Default Gateway</param>
            /// <param name="newIpAddr">Assigned IP Address</param>
            /// <param name="newSubnetAddr">Assigned IP SubnetMask</param>
            /// <param name="newGatewayAddr">Assigned Default Gateway</param>
            /// <param name="modulePassword">Device Password</param>
            public ModuleItem(Adam6000Type adam6000Type, int adamInfoIndex, bool isJoin, bool isApplyConfigIp, string configStatus, string macAddr, string oldIpAddr, string oldSubnetAddr, string oldGatewayAddr, string newIpAddr, string newSubnetAddr, string newGatewayAddr, string modulePassword)
            {
                // retryLimit starts at zero, so the first failure of this module triggers one
                // retry. The wise4000Type and adam500Type fields stay at their default of zero.
                retryLimit = 0;
                this.adam6000Type = adam6000Type;
                this.adamInfoIndex = adamInfoIndex;
                this.isApplyConfigIp = isApplyConfigIp;
                this.isJoin = isJoin;
                this.configStatus = configStatus;
                this.macAddr = macAddr;
                this.oldIpAddr = oldIpAddr;
                this.oldSubnetAddr = oldSubnetAddr;
                this.oldGatewayAddr = oldGatewayAddr;
                this.newIpAddr = newIpAddr;
                this.newSubnetAddr = newSubnetAddr;
                this.newGatewayAddr = newGatewayAddr;
                this.modulePassword = modulePassword;
            }
            /// <summary>
            /// Event variable initialization for newly created file upload task
            /// </summary>
            /// <param name="wise4000Type">Wise4000 Module Type</param>
            /// <param name="adamInfoIndex">Module Index in ADAM list</param>
            /// <param name="isJoin">In the middle of the queue or not</param>
            /// <param name="isApplyConfigIp">Apply Default IP</param>
            /// <param name="configStatus">Current status</param>
            /// <param name="macAddr">Mac Address</param>
            /// <param name="oldIpAddr">IP Address</param>
            /// <param name="oldSubnetAddr">SubnetMask</param>
            /// <param name="oldGatewayAddr">Default Gateway</param>
            /// <param name="newIpAddr">Assigned IP Address</param>
            /// <param name="newSubnetAddr">Assigned IP SubnetMask</param>
            /// <param name="newGatewayAddr">Assigned Default Gateway</param>
            /// <param name="modulePassword">Device Password</param>
            public ModuleItem(Wise4000Type wise4000Type, int adamInfoIndex, bool isJoin, bool isApplyConfigIp, string configStatus, string macAddr, string oldIpAddr, string oldSubnetAddr, string oldGatewayAddr, string newIpAddr, string newSubnetAddr, string newGatewayAddr, string modulePassword)
            {
                // Same field layout as the Adam6000 constructor. Only wise4000Type identifies the
                // model, and the WISE4000 timer turns it into the status label text.
                retryLimit = 0;
                this.wise4000Type = wise4000Type;
                this.adamInfoIndex = adamInfoIndex;
                this.isApplyConfigIp = isApplyConfigIp;
                this.isJoin = isJoin;
                this.configStatus = configStatus;
                this.macAddr = macAddr;
                this.oldIpAddr = oldIpAddr;
                this.oldSubnetAddr = oldSubnetAddr;
                this.oldGatewayAddr = oldGatewayAddr;
                this.newIpAddr = newIpAddr;
                this.newSubnetAddr = newSubnetAddr;
                this.newGatewayAddr = newGatewayAddr;
                this.modulePassword = modulePassword;
            }
            /// <summary>
            /// Event variable initialization for newly created file upload task
            /// </summary>
            /// <param name="adam500Type">500 Module Type</param>
            /// <param name="adamInfoIndex">Module Index in ADAM list</param>
            /// <param name="isJoin">In the middle of the queue or not</param>
            /// <param name="isApplyConfigIp">Apply Default IP</param>
            /// <param name="configStatus">Current status</param>
            /// <param name="macAddr">Mac Address</param>
            /// <param name="oldIpAddr">IP Address</param>
            /// <param name="oldSubnetAddr">SubnetMask</param>
            /// <param name="oldGatewayAddr">Default Gateway</param>
            /// <param name="newIpAddr">Assigned IP Address</param>
            /// <param name="newSubnetAddr">Assigned IP SubnetMask</param>
            /// <param name="newGatewayAddr">Assigned Default Gateway</param>
            /// <param name="modulePassword">Device Password</param>
            public ModuleItem(Adam500Type adam500Type, int adamInfoIndex, bool isJoin, bool isApplyConfigIp, string configStatus, string macAddr, string oldIpAddr, string oldSubnetAddr, string oldGatewayAddr, string newIpAddr, string newSubnetAddr, string newGatewayAddr, string modulePassword)
            {
                // Same field layout again, keyed by adam500Type. The ADAM500 batch uses the
                // addresses, password and isApplyConfigIp but not the type.
                retryLimit = 0;
                this.adam500Type = adam500Type;
                this.adamInfoIndex = adamInfoIndex;
                this.isApplyConfigIp = isApplyConfigIp;
                this.isJoin = isJoin;
                this.configStatus = configStatus;
                this.macAddr = macAddr;
                this.oldIpAddr = oldIpAddr;
                this.oldSubnetAddr = oldSubnetAddr;
                this.oldGatewayAddr = oldGatewayAddr;
                this.newIpAddr = newIpAddr;
                this.newSubnetAddr = newSubnetAddr;
                this.newGatewayAddr = newGatewayAddr;
                this.modulePassword = modulePassword;
            }
        }
        /// <summary>
        /// Signature of ReSearch. btnRefresh_Click raises the event without a null check, so the
        /// owner must subscribe before Refresh is pressed or a Configuration run ends with its
        /// final refresh.
        /// </summary>
        public delegate void EventHandler_ReSearch();
        /// <summary>
        /// Private delegate types used to re-invoke each UI update method through Control.Invoke
        /// when it is called from a thread other than the UI thread.
        /// </summary>
        private delegate void SetProgressBarMaximumCallback(int iMax);
        private delegate void buttonTxtInfoCallback(string iVal);
        private delegate void dataGridViewFocusOnRowCallback(int iRow);
        private delegate void dataGridViewUpdateInfoCallback(int iRow, string iVal);
        private delegate void labPercentCallback(int iVal);
        private delegate void labelModuleInfoCallback(string iVal);
        private delegate void progressBarCallback(int iVal);
        public event EventHandler_ReSearch ReSearch;
        /// <summary>
        /// Recreated on every Browse click, using the filter in m_FileFilter.
        /// </summary>
        OpenFileDialog openFileDialog1;
        /// <summary>
        /// Delegate instances bound to the update methods in the constructor. The timer and async
        /// paths call through these, and each target marshals itself onto the UI thread.
        /// </summary>
        dataGridViewUpdateInfoCallback DataGridViewStatusUpdate;
        dataGridViewFocusOnRowCallback DataGridViewFocusOnRow;
        labelModuleInfoCallback LabelModuleInfoUpdate;
        buttonTxtInfoCallback ButtonTxtInfoUpdate;
        SetProgressBarMaximumCallback ProgressBarMaxValueSetting;
        progressBarCallback ProgressBarValueUpdate;
        labPercentCallback LabPercentInfoUpdate;
        /// <summary>
        /// File filter for the Browse dialog, overwritten by the option radio handlers. SNTP and
        /// MQTT leave it as it was because they need no file.
        /// </summary>
        private string m_FileFilter = "Firmware files (*.bin)|*.bin";
        /// <summary>
        /// Upload endpoint template. The WISE4000 timer replaces {0} with the module's current
        /// address, m_Ip.
        /// </summary>
        private string m_szHttpFileUploadURL = "http://{0}/file_xfer";
        /// <summary>
        /// The same ArrayList the caller passed by ref, holding AdamInformation objects. Grid rows
        /// and ModuleItem.adamInfoIndex store indices into it, so its order must not change while a
        /// run is in progress.
        /// </summary>
        private ArrayList m_adamList;
        /// <summary>
        /// Timeouts in milliseconds, filled in the constructor. Index 2 is used for
        /// SetAdamInformation and, together with index 1, for AdamSocket.SetTimeout.
        /// </summary>
        private int[] m_iTimeout;
        /// <summary>
        /// Grid row indices of the modules still to process, in grid order. The timer engines
        /// always work on element 0 and CurrentTaskEnd removes it; the ADAM500 batch receives the
        /// whole list at once.
        /// </summary>
        private List<int> m_ListSchedule;
        /// <summary>
        /// Datagridview current focus on row
        /// </summary>
        private int m_RowIndex;
        /// <summary>
        /// Analog input total numbers
        /// </summary>
        private int m_iAiTotal;
        /// <summary>
        /// Analog output total numbers
        /// </summary>
        private int m_iAoTotal;
        /// <summary>
        /// Minimum firmware support 6000
        /// </summary>
        private const int m_NewAdam6000FwVer = 5;
        /// <summary>
        /// System reset milli-second
        /// </summary>
        private const int m_resetMilliSecond = 8000;
        #region Column Index
        /// <summary>
        /// Cell positions that must match the order in which CreateModuleDgViewRow adds cells:
        /// join, status, model, MAC, name, IP, password.
        /// </summary>
        private const int m_ClmJoinIndex = 0;
        private const int m_ClmStatusIndex = 1;
        private const int m_ClmModelInfoIndex = 2;
        private const int m_ClmMacAddr = 3;
        private const int m_ClmDeviceName = 4;
        private const int m_ClmIpAddress = 5;
        private const int m_ClmPassword = 6;
        /// <summary>
        /// Index 7 is shared. RefreshDgViewColumn never shows the Apply Config. IP column together
        /// with the MQTT columns, so column 7 is whichever of them is present.
        /// </summary>
        private const int m_ClmApplyConfigIp = 7;
        private const int m_ClmMqttHost = 7;
        /// <summary>
        /// The MQTT user name and password follow at 8 and 9, in the order AddMqttHostColumn
        /// appends them.
        /// </summary>
        private const int m_ClmMqttUserName = 8;
        private const int m_ClmMqttPassword = 9;
        #endregion
        /// <summary>
        /// Retry limit
        /// </summary>
        private const int m_iRetryLimit = 5;
        /// <summary>
        /// Compare the validity of fw file of WISE 4000 series with this
        /// </summary>
        private const UInt16 m_EncapsulatedFwHtmlMsg_Length = 40;
        /// <summary>
        /// Here defines the header index. We can acquire the relative CRC info and the length of configuration data
        /// </summary>
        private const UInt16 m_ExternalHeaderMsg_Length = 128;
        /// <summary>
        /// Configuration files carry a CRC16 in bytes 0 and 1, computed over everything from byte 2
        /// to the end. The model code sits at bytes 13 and 14, and AdamType.WISE4000_E models add
        /// byte 15.
        /// </summary>
        private const UInt16 m_ExternalHeaderMsg_CRC = 0;
        private const UInt16 m_ExternalHeaderMsg_ModuleDeviceInfo = 13;
        /// <summary>
        /// Two locations of the 4-byte marker pointer in main firmware images. RefreshModuleCboBox
        /// gives the _DE offset to the suffixed models, ADAM-6018+ and ADAM-25Z1, and the other
        /// offset to the rest.
        /// </summary>
        private const UInt16 m_FwHideInfoOffset = 244;
        private const UInt16 m_FwHideInfoOffset_DE = 516;
        /// <summary>
        /// Direct marker offsets inside AIO firmware images for the three models that carry an AIO
        /// offset in the model list. The 6017 and 6217 models share a value.
        /// </summary>
        private const UInt16 m_AioFwHideInfoOffset_6017 = 54;
        private const UInt16 m_AioFwHideInfoOffset_6217 = 54;
        private const UInt16 m_AioFwHideInfoOffset_6224 = 184;
        /// <summary>
        /// Indicate the html file is an encapsulated file with html and binary format so we can't switch using CreateHtmlInfo() while initializing file upload
        /// </summary>
        private const string m_EncapsulatedEhfFormat = "EHF";
        /// <summary>
        /// Index in buffer for starting transferring
        /// </summary>
        private UInt16 m_usStartIndex;
        /// <summary>
        /// Device Command
        /// </summary>
        private GroupConfigCommand m_groupConfigCommand;
        /// <summary>
        /// 0->Firmware|1->Html|2->Config
        /// </summary>
        private int m_iCommandSet;
        /// <summary>
        /// True->Configuring|False->Non
        /// </summary>
        private bool m_configIsRunning;
        /// <summary>
        /// True->Configuration succee|False->Configuration fail
        /// </summary>
        private bool m_ConfigResult;
        /// <summary>
        /// Outcome of sending m_groupConfigCommand for the current ADAM6000-series task. It is read
        /// again later in the same tick to decide whether a temporary address must be reverted.
        /// </summary>
        private bool m_SendCmdOk;
        /// <summary>
        /// IP
        /// </summary>
        private string m_Ip;

        /// <summary>
        /// map mac address with password
        /// </summary>
        private Dictionary<string, string> m_dicRecMacPw;
        /// <summary>
        /// Store all ip address and use it as a container. It can be compared at any switch event.
        /// </summary>
        private Dictionary<string, string> m_idcRecIpAddrInfo;
        /// <summary>
        /// Reference to the current editing control in the datagridview used to update the ui according to the type of editing.
        /// </summary>
        private DataGridViewTextBoxEditingControl dgViewTxtBoxControl;
        /// <summary>
        /// Place for storing the firmware, configuration and html file.
        /// </summary>
        private FormDownload2 frmDownload2;
        /// <summary>
        /// Used for uploading file via http
        /// </summary>
        private HttpUploadFileHelper m_HttpUploadFileHelper;
        /// <summary>
        /// UDP socket for the current ADAM6000-series task. Each task and each MQTT read-back
        /// disconnects the previous socket and creates a new one.
        /// </summary>
        private AdamSocket m_adamUDP;
        /// <summary>
        /// Snapshot array indexed by grid row. RefreshModuleItemArray rebuilds it at each Apply so
        /// its indices match the entries of m_ListSchedule.
        /// </summary>
        private ModuleItem[] m_ModuleConfigQueueArray;
        /// <summary>
        /// Passed by ref to UtPasswordUtility.ValidatePassword on every password check.
        /// </summary>
        private TlsServer m_tlsServer = null;
        /// <summary>
        /// Serializes ValidatePassword calls from the concurrent ADAM500 tasks, which share
        /// m_tlsServer.
        /// </summary>
        private object m_tls_lock = new object();

        /// <summary>
        /// Stores the reference to the caller's list, so later changes to that list object are
        /// visible here. tlsServer is shared with every password validation.
        /// </summary>
        public FormGroupConfig(ref ArrayList adamList, TlsServer tlsServer)
        {
            InitializeComponent();
            m_ListSchedule = new List<int>();
            m_adamList = adamList;
            m_tlsServer = tlsServer;
            this.timerAdam6000Series.Enabled = false;
            m_configIsRunning = false;
            m_ConfigResult = false;
            // Millisecond timeouts. The UDP socket gets (m_iTimeout[2], m_iTimeout[1],
            // m_iTimeout[2]), which is 1000, 2000 and 1000, and SetAdamInformation waits
            // m_iTimeout[2] on each attempt.
            m_iTimeout = new int[4];
            m_iTimeout[0] = 3000;
            m_iTimeout[1] = 2000;
            m_iTimeout[2] = 1000;
            m_iTimeout[3] = 1000;

            // Binds each update callback once so workers can call them directly. The targets check
            // InvokeRequired themselves.
            DataGridViewStatusUpdate = new dataGridViewUpdateInfoCallback(dataGridViewStatusUpdate);
            DataGridViewFocusOnRow = new dataGridViewFocusOnRowCallback(dataGridViewFocusOnIndexRow);
            LabelModuleInfoUpdate = new labelModuleInfoCallback(labelModuleInfoStringUpdate);
            ButtonTxtInfoUpdate = new buttonTxtInfoCallback(buttonTxtInfoStringUpdate);
            ProgressBarMaxValueSetting = new SetProgressBarMaximumCallback(SetProgressBarMaximum_ThreadUpdate);
            ProgressBarValueUpdate = new progressBarCallback(progressBarUpdate);
            LabPercentInfoUpdate = new labPercentCallback(labPercentUpdate);
            m_dicRecMacPw = new Dictionary<string, string>();
            m_ModuleConfigQueueArray = new ModuleItem[1];
            // Placeholder so the array is never empty before the first Apply. An adamInfoIndex of
            // -1 marks that it refers to no module.
            m_ModuleConfigQueueArray[0] = new ModuleItem(default(Adam6000Type), -1, false, false, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
            // Runs after InitializeComponent because it adjusts the designer's seven grid columns.
            // Columns added later are not touched.
            InitModuleDgView();
            cbxModuleSeries.Items.Clear();
            cbxModuleSeries.Items.Add(new ComboItem("ADAM-6000 Series", (AdamType)AdamType.ADAM6000));
            cbxModuleSeries.Items.Add(new ComboItem("WISE-4000 Series", (AdamType)AdamType.WISE4000));
            cbxModuleSeries.Items.Add(new ComboItem("ADAM-500 Series", (AdamType)AdamType.ADAM500));
            // Setting the index raises cbxModuleSeries_SelectedIndexChanged. That fills
            // cbxModuleType and selects its first model, which in turn records passwords and
            // rebuilds the grid from m_adamList. This is why the list, password dictionary and
            // queue are assigned earlier.
            cbxModuleSeries.SelectedIndex = 0;
            // Raises the process-wide limit on concurrent HTTP connections per host to 200.
            ServicePointManager.DefaultConnectionLimit = 200;
        }

        /// <summary>
        /// Disables sorting, greys and locks columns 1 to 5, and sets widths. With sorting off,
        /// rows stay in the order they were added, which the index-based schedule and snapshot
        /// array rely on.
        /// </summary>
        private void InitModuleDgView()
        {
            for (int index = 0; index < dgViewModuleList.ColumnCount; ++index)
            {
                dgViewModuleList.Columns[index].SortMode = DataGridViewColumnSortMode.NotSortable;

                //readonly
                if (index > 0 && index < 6)
                {
                    dgViewModuleList.Columns[index].ReadOnly = true;
                    dgViewModuleList.Columns[index].DefaultCellStyle.BackColor = Color.LightGray;
                }

                if (index > 0)
                {
                    dgViewModuleList.Columns[index].Width = 110;
                    if (index == m_ClmStatusIndex)
                        dgViewModuleList.Columns[index].Width = 130;
                    if (index == m_ClmModelInfoIndex || index == m_ClmDeviceName || index == m_ClmIpAddress)
                        dgViewModuleList.Columns[index].Width = 90;
                    if (index == m_ClmPassword)
                        dgViewModuleList.Columns[index].Width = 80;
                }
                else
                {
                    dgViewModuleList.Columns[index].Width = 30;

                }
            }
        }

        /// <summary>
        /// Rebuilds the model list for one series. ADAM6000 items pair an Adam6000Type with
        /// firmware offsets and a two-byte hardware type, so two entries can share a type code and
        /// differ only in image layout and hardware. Selecting index 0 at the end raises
        /// cbxModuleType_SelectedIndexChanged, which rebuilds the grid.
        /// </summary>
        private void RefreshModuleCboBox(AdamType i_adamType)
        {
            cbxModuleType.Items.Clear();
            if (i_adamType == AdamType.ADAM6000)
            {
                cbxModuleType.Items.Add(new ComboItem("ADAM-6017", (AdamType)AdamType.ADAM6000, (Adam6000Type)Adam6000Type.ADAM6017, m_FwHideInfoOffset, m_AioFwHideInfoOffset_6017, new byte[2] {0x4D, 0x42}));
                cbxModuleType.Items.Add(new ComboItem("ADAM-6017-D", (AdamType)AdamType.ADAM6000, (Adam6000Type)Adam6000Type.ADAM6017, m_FwHideInfoOffset_DE, m_AioFwHideInfoOffset_6017, new byte[2] {0x44, 0x45}));
                cbxModuleType.Items.Add(new ComboItem("ADAM-6018+", (AdamType)AdamType.ADAM6000, (Adam6000Type)Adam6000Type.ADAM6018, m_FwHideInfoOffset_DE, new byte[2] {0x44, 0x45}));
                cbxModuleType.Items.Add(new ComboItem("ADAM-6050", (AdamType)AdamType.ADAM6000, (Adam6000Type)Adam6000Type.ADAM6050, m_FwHideInfoOffset, new byte[2] {0x4D, 0x42}));
                cbxModuleType.Items.Add(new ComboItem("ADAM-6050-D", (AdamType)AdamType.ADAM6000, (Adam6000Type)Adam6000Type.ADAM6050, m_FwHideInfoOffset_DE, new byte[2] {0x44, 0x45}));
                cbxModuleType.Items.Add(new ComboItem("ADAM-6051", (AdamType)AdamType.ADAM6000, (Adam6000Type)Adam6000Type.ADAM6051, m_FwHideInfoOffset, new byte[2] {0x4D, 0x42}));
                cbxModuleType.Items.Add(new ComboItem("ADAM-6051-D", (AdamType)AdamType.ADAM6000, (Adam6000Type)Adam6000Type.ADAM6051, m_FwHideInfoOffset_DE, new byte[2] {0x44, 0x45}));
                cbxModuleType.Items.Add(new ComboItem("ADAM-6052", (AdamType)AdamType.ADAM6000, (Adam6000Type)Adam6000Type.ADAM6052, m_FwHideInfoOffset, new byte[2] {0x4D, 0x42}));
                cbxModuleType.Items.Add(new ComboItem("ADAM-6052-D", (AdamType)AdamType.ADAM6000, (Adam6000Type)Adam6000Type.ADAM6052, m_FwHideInfoOffset_DE, new byte[2] {0x44, 0x45}));
                cbxModuleType.Items.Add(new ComboItem("ADAM-6060", (AdamType)AdamType.ADAM6000, (Adam6000Type)Adam6000Type.ADAM6060, m_FwHideInfoOffset, new byte[2] {0x4D, 0x42}));
                cbxModuleType.Items.Add(new ComboItem("ADAM-6060-D", (AdamType)AdamType.ADAM6000, (Adam6000Type)Adam6000Type.ADAM6060, m_FwHideInfoOffset_DE, new byte[2] {0x44, 0x45}));
                cbxModuleType.Items.Add(new ComboItem("ADAM-6066", (AdamType)AdamType.ADAM6000, (Adam6000Type)Adam6000Type.ADAM6066, m_FwHideInfoOffset, new byte[2] {0x4D, 0x42}));
                cbxModuleType.Items.Add(new ComboItem("ADAM-6066-D", (AdamType)AdamType.ADAM6000, (Adam6000Type)Adam6000Type.ADAM6066, m_FwHideInfoOffset_DE, new byte[2] {0x44, 0x45}));
                // The 62xx items carry AdamType.ADAM6200. Every branch decides the series from
                // cbxModuleSeries instead, so these still go through the ADAM6000 reload,
                // verification and timer path.
                cbxModuleType.Items.Add(new ComboItem("ADAM-6217", (AdamType)AdamType.ADAM6200, (Adam6000Type)Adam6000Type.ADAM6217, m_FwHideInfoOffset, m_AioFwHideInfoOffset_6217, new byte[2] {0x4D, 0x42}));
                cbxModuleType.Items.Add(new ComboItem("ADAM-6217-B", (AdamType)AdamType.ADAM6200, (Adam6000Type)Adam6000Type.ADAM6217, m_FwHideInfoOffset_DE, m_AioFwHideInfoOffset_6217, new byte[2] {0x44, 0x45}));
                cbxModuleType.Items.Add(new ComboItem("ADAM-6224", (AdamType)AdamType.ADAM6200, (Adam6000Type)Adam6000Type.ADAM6224, m_FwHideInfoOffset, m_AioFwHideInfoOffset_6224, new byte[2] {0x4D, 0x42}));
                cbxModuleType.Items.Add(new ComboItem("ADAM-6224-B", (AdamType)AdamType.ADAM6200, (Adam6000Type)Adam6000Type.ADAM6224, m_FwHideInfoOffset_DE, m_AioFwHideInfoOffset_6224, new byte[2] {0x44, 0x45}));
                cbxModuleType.Items.Add(new ComboItem("ADAM-6250", (AdamType)AdamType.ADAM6200, (Adam6000Type)Adam6000Type.ADAM6250, m_FwHideInfoOffset, new byte[2] {0x4D, 0x42}));
                cbxModuleType.Items.Add(new ComboItem("ADAM-6250-B", (AdamType)AdamType.ADAM6200, (Adam6000Type)Adam6000Type.ADAM6250, m_FwHideInfoOffset_DE, new byte[2] {0x44, 0x45}));
                cbxModuleType.Items.Add(new ComboItem("ADAM-6251", (AdamType)AdamType.ADAM6200, (Adam6000Type)Adam6000Type.ADAM6251, m_FwHideInfoOffset, new byte[2] {0x4D, 0x42}));
                cbxModuleType.Items.Add(new ComboItem("ADAM-6251-B", (AdamType)AdamType.ADAM6200, (Adam6000Type)Adam6000Type.ADAM6251, m_FwHideInfoOffset_DE, new byte[2] {0x44, 0x45}));
                cbxModuleType.Items.Add(new ComboItem("ADAM-6256", (AdamType)AdamType.ADAM6200, (Adam6000Type)Adam6000Type.ADAM6256, m_FwHideInfoOffset, new byte[2] {0x4D, 0x42}));
                cbxModuleType.Items.Add(new ComboItem("ADAM-6256-B", (AdamType)AdamType.ADAM6200, (Adam6000Type)Adam6000Type.ADAM6256, m_FwHideInfoOffset_DE, new byte[2] {0x44, 0x45}));
                cbxModuleType.Items.Add(new ComboItem("ADAM-6260", (AdamType)AdamType.ADAM6200, (Adam6000Type)Adam6000Type.ADAM6260, m_FwHideInfoOffset, new byte[2] {0x4D, 0x42}));
                cbxModuleType.Items.Add(new ComboItem("ADAM-6260-B", (AdamType)AdamType.ADAM6200, (Adam6000Type)Adam6000Type.ADAM6260, m_FwHideInfoOffset_DE, new byte[2] {0x44, 0x45}));
                cbxModuleType.Items.Add(new ComboItem("ADAM-6266", (AdamType)AdamType.ADAM6200, (Adam6000Type)Adam6000Type.ADAM6266, m_FwHideInfoOffset, new byte[2] {0x4D, 0x42}));
                cbxModuleType.Items.Add(new ComboItem("ADAM-6266-B", (AdamType)AdamType.ADAM6200, (Adam6000Type)Adam6000Type.ADAM6266, m_FwHideInfoOffset_DE, new byte[2] {0x44, 0x45}));
                // Listed as ADAM-25Z1 but coded ADAM25F1. cbxModuleType_SelectedIndexChanged sends
                // this type to ReloadAdam25Z1List, and VerifyAdam6000SeriesFwFile gives it its own
                // marker test.
                cbxModuleType.Items.Add(new ComboItem("ADAM-25Z1", (AdamType)AdamType.ADAM6000, (Adam6000Type)Adam6000Type.ADAM25F1, m_FwHideInfoOffset_DE, new byte[2] { 0xCC, 0x45 }));
            }
            else if (i_adamType == AdamType.ADAM500)
            {
                cbxModuleType.Items.Add(new ComboItem("ADAM-518", (AdamType)AdamType.ADAM500, Adam500Type.ADAM518));
            }
            else
            {
                // WISE4000 items carry no offsets or hardware type; devices are matched only by
                // Wise4000Type.
                cbxModuleType.Items.Add(new ComboItem("WISE-4012", AdamType.WISE4000, Wise4000Type.WISE4012));
                // The only item with AdamType.WISE4000_E. VerifyWise4000SeriesConfigFile reads
                // that type to take a third model byte from the configuration header.
                cbxModuleType.Items.Add(new ComboItem("WISE-4012E", AdamType.WISE4000_E, Wise4000Type.WISE4012E));
                cbxModuleType.Items.Add(new ComboItem("WISE-4050", AdamType.WISE4000, Wise4000Type.WISE4050));
                cbxModuleType.Items.Add(new ComboItem("WISE-4060", AdamType.WISE4000, Wise4000Type.WISE4060));
            }
            cbxModuleType.SelectedIndex = 0;
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Raises ReSearch, then rebuilds the grid from m_adamList by calling the model handler
        /// directly. That handler first records typed passwords, so they reappear in the new rows.
        /// The two bulk check boxes are then reset.
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            ReSearch();
            cbxModuleType_SelectedIndexChanged(this, null);
            cbxSelectAllModule.Checked = false;
            cbxAllConfigIp.Checked = false;
        }

        private void FormGroupConfig_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Saves every row's password, keyed by its MAC text, so CreateModuleDgViewRow can restore
        /// it after the grid is rebuilt. A null password cell makes ToString throw; this is caught
        /// and stored as empty, replacing any earlier entry. If two rows share a MAC, the later row
        /// wins.
        /// </summary>
        private void recordModulePasswordInfo(ref Dictionary<string, string> dicItem)
        {
            for (int i = 0; i < dgViewModuleList.Rows.Count; ++i)
            {
                string szMacAddr = string.Empty;
                // CreateModuleDgViewRow always fills the MAC cell, so this ToString does not meet
                // a null value.
                szMacAddr = dgViewModuleList.Rows[i].Cells[m_ClmMacAddr].Value.ToString();
                string szPassword = string.Empty;
                try
                {
                    szPassword = dgViewModuleList.Rows[i].Cells[m_ClmPassword].Value.ToString();
                }
                catch
                {
                    szPassword = string.Empty;
                }
                if (dicItem.ContainsKey(szMacAddr) == true)
                    dicItem[szMacAddr] = szPassword;
                else
                    dicItem.Add(szMacAddr, szPassword);
            }
        }

        /// <summary>
        /// A series change only repopulates cbxModuleType; the model selection change that follows
        /// rebuilds the grid.
        /// </summary>
        private void cbxModuleSeries_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboItem cbItem = (ComboItem)cbxModuleSeries.SelectedItem;
            RefreshModuleCboBox(cbItem.GetAdamType());
        }

        /// <summary>
        /// Lists devices for the ADAM25F1 model, hiding the HTML and AIO options. If the checked
        /// option is now hidden, Firmware is checked and the method returns. Checking it raises
        /// rdoBtnFirmware_CheckedChanged, which calls the model handler again and re-enters here
        /// with a valid option.
        /// </summary>
        private void ReloadAdam25Z1List(Adam6000Type i_adam6000Type, byte[] hardwareType)
        {
            rdoBtnAioFirmware.Visible = false;
            rdoBtnHtmlFile.Visible = false;       //main board no mcu
            rdoBtnFirmware.Visible = true;
            rdoBtnConfig.Visible = true;
            rdoBtnX509Ca.Visible = true;
            rdoBtnMqttHost.Visible = true;
            rdoBtnSntpSetTime.Visible = true;

            if (rdoBtnFirmware.Checked == false && rdoBtnConfig.Checked == false && rdoBtnX509Ca.Checked == false && rdoBtnMqttHost.Checked == false && rdoBtnSntpSetTime.Checked == false)
            {
                rdoBtnFirmware.Checked = true;
                return;
            }

            // A device is listed when three things hold. Its two DeviceID bytes, as four uppercase
            // hex digits, must map to the selected type, and its HardwareType must match both
            // bytes. When the first byte formats as "60", FwVer[1] must also be at least
            // m_NewAdam6000FwVer (5). Example: DeviceID {0x60, 0x50} gives "6050" and ADAM6050.
            for (int i = 0; i < m_adamList.Count; ++i)
            {
                bool isSelect = true;
                AdamInformation adamInfo;
                adamInfo = (AdamInformation)m_adamList[i];
                string ipStr = string.Empty;
                Adam6000Type checkAdam6000Type = GetAdam6000Type(adamInfo.DeviceID[0].ToString("X02") + adamInfo.DeviceID[1].ToString("X02"));
                //check
                if (adamInfo.DeviceID[0].ToString("X02") == "60")
                {
                    if (adamInfo.FwVer[1] < m_NewAdam6000FwVer)
                        isSelect = false;
                }
                //HardwareType
                if (hardwareType[0] != adamInfo.HardwareType[0] || hardwareType[1] != adamInfo.HardwareType[1])
                    isSelect = false;
                if (checkAdam6000Type == i_adam6000Type && isSelect == true)
                {
                    ipStr = UtClass.GetAdam6000ModuleString(i_adam6000Type);
                    dgViewModuleList.Rows.Add(CreateModuleDgViewRow(i, ipStr));
                }
            }
            if (dgViewModuleList.Rows.Count > 0)   //The count of devices found is large 
                cbxSelectAllModule.Visible = true;
            else
                cbxSelectAllModule.Visible = false;
            // Reruns the click logic so the apply-to-all buttons and the config-IP check box match
            // the new row count.
            this.dgViewModuleList_Click(this, null);
            cbxSelectAllModule.Checked = false;
            cbxAllConfigIp.Checked = false;
        }

        /// <summary>
        /// Applies the same listing rules as ReloadAdam25Z1List to regular ADAM6000 and 62xx
        /// models. It also stores the model's AI and AO channel totals and shows AIO Firmware only
        /// when at least one of them is nonzero.
        /// </summary>
        private void ReloadAdam6000SeriesModule2List(Adam6000Type i_adam6000Type, byte[] hardwareType)
        {
            m_iAiTotal = AnalogInput.GetChannelTotal(i_adam6000Type);
            m_iAoTotal = AnalogOutput.GetChannelTotal(i_adam6000Type);
            rdoBtnFirmware.Visible = true;
            rdoBtnConfig.Visible = true;
            rdoBtnHtmlFile.Visible = true;
            rdoBtnX509Ca.Visible = true;
            rdoBtnMqttHost.Visible = true;
            rdoBtnSntpSetTime.Visible = true;
            if (m_iAiTotal == 0 && m_iAoTotal == 0)
                rdoBtnAioFirmware.Visible = false;
            else
                rdoBtnAioFirmware.Visible = true;

            // Resets to Firmware only when AIO is hidden and no other option is checked, which
            // means AIO was checked for a model without analog channels. The check raises
            // rdoBtnFirmware_CheckedChanged, which re-enters this method.
            if ((rdoBtnAioFirmware.Visible == false) &&
                (rdoBtnFirmware.Checked == false) &&
                (rdoBtnConfig.Checked == false) &&
                (rdoBtnHtmlFile.Checked == false) &&
                (rdoBtnX509Ca.Checked == false) &&
                (rdoBtnMqttHost.Checked == false) &&
                (rdoBtnSntpSetTime.Checked == false))
            {
                rdoBtnFirmware.Checked = true;
                return;
            }

            for (int i = 0; i < m_adamList.Count; ++i)
            {
                bool isSelect = true;
                AdamInformation adamInfo;
                adamInfo = (AdamInformation)m_adamList[i];
                string ipStr = string.Empty;
                Adam6000Type checkAdam6000Type = GetAdam6000Type(adamInfo.DeviceID[0].ToString("X02") + adamInfo.DeviceID[1].ToString("X02"));
                //check
                if (adamInfo.DeviceID[0].ToString("X02") == "60")
                {
                    if (adamInfo.FwVer[1] < m_NewAdam6000FwVer)
                        isSelect = false;
                }
                //HardwareType
                if (hardwareType[0] != adamInfo.HardwareType[0] || hardwareType[1] != adamInfo.HardwareType[1])
                    isSelect = false;
                if (checkAdam6000Type == i_adam6000Type && isSelect == true)
                {
                    ipStr = UtClass.GetAdam6000ModuleString(i_adam6000Type);
                    dgViewModuleList.Rows.Add(CreateModuleDgViewRow(i, ipStr));
                }
            }
            if (dgViewModuleList.Rows.Count > 0)   //The count of devices found is large 
                cbxSelectAllModule.Visible = true;
            else
                cbxSelectAllModule.Visible = false;
            this.dgViewModuleList_Click(this, null);
            cbxSelectAllModule.Checked = false;
            cbxAllConfigIp.Checked = false;
        }

        //Here also get the module whether conflict in ip address, in order to guarantee exact result to quere.
        private void ReloadWise4000SeriesModule2List(Wise4000Type i_wise4000Type)
        {
            rdoBtnAioFirmware.Visible = false;//AIO mcu no supporting
            rdoBtnHtmlFile.Visible = false;
            rdoBtnX509Ca.Visible = false;
            rdoBtnMqttHost.Visible = false;
            rdoBtnSntpSetTime.Visible = false;
            // HTML is always hidden here, so the test reduces to neither Firmware nor
            // Configuration being checked. Checking Firmware re-enters this method through its
            // CheckedChanged handler.
            if ((rdoBtnAioFirmware.Visible == false) && (rdoBtnFirmware.Checked == false) && (rdoBtnConfig.Checked == false) && (rdoBtnHtmlFile.Visible == false))
            {
                rdoBtnFirmware.Checked = true;
                return;
            }

            for (int i = 0; i < m_adamList.Count; ++i)
            {
                AdamInformation adamInfo;
                adamInfo = (AdamInformation)m_adamList[i];
                string ipStr = string.Empty;
                Wise4000Type wise4000Type = GetWise4000Type(adamInfo.DeviceID[1] | (adamInfo.DeviceID[0] << 8));

                if (wise4000Type == i_wise4000Type)
                {
                    ipStr = GetWise4000ModuleString(wise4000Type);
                    dgViewModuleList.Rows.Add(CreateModuleDgViewRow(i, ipStr));
                }
            }

            if (dgViewModuleList.Rows.Count > 0)
            {
                // First pass: the first occurrence of each IP goes into m_idcRecIpAddrInfo, and
                // any later occurrence adds that IP once to compareContainer. Example: rows with
                // IPs A, B, A give compareContainer {A}.
                m_idcRecIpAddrInfo = new Dictionary<string, string>();
                List<string> compareContainer = new List<string>();
                cbxSelectAllModule.Visible = true;
                string szModuleIp = string.Empty;
                //Compare
                for (int index = 0; index < dgViewModuleList.Rows.Count; ++index)
                {
                    szModuleIp = dgViewModuleList.Rows[index].Cells[m_ClmIpAddress].Value.ToString().Trim();

                    if (!m_idcRecIpAddrInfo.ContainsKey(szModuleIp))
                    {
                        m_idcRecIpAddrInfo.Add(szModuleIp, szModuleIp);
                    }
                    else
                    {
                        if (!compareContainer.Contains(szModuleIp))
                            compareContainer.Add(szModuleIp);
                    }
                }

                //Mark the repeat module as unavailable
                for (int index = 0; index < compareContainer.Count; ++index)
                {
                    for(int innerIndex=0;innerIndex < dgViewModuleList.Rows.Count; ++innerIndex)
                    {
                        szModuleIp = dgViewModuleList.Rows[innerIndex].Cells[m_ClmIpAddress].Value.ToString().Trim();
                        if (compareContainer[index] == szModuleIp)
                        {
                            DataGridViewCheckBoxCell cell = dgViewModuleList.Rows[innerIndex].Cells[m_ClmJoinIndex] as DataGridViewCheckBoxCell;
                            dgViewModuleList.Rows[innerIndex].Cells[m_ClmJoinIndex].Value = false;
                            cell.FlatStyle = FlatStyle.Flat;
                            cell.Style.ForeColor = Color.DarkCyan;
                            cell.ReadOnly = true;
                            DataGridViewCell cellStatus = dgViewModuleList.Rows[innerIndex].Cells[1];
                            cellStatus.Style.BackColor = Color.Red;
                            cellStatus.Value = "Duplicate IP Address";
                        }
                    }
                }
            }
            else
            {
                cbxSelectAllModule.Visible = false;
            }
            this.dgViewModuleList_Click(this, null);
            cbxSelectAllModule.Checked = false;
            cbxAllConfigIp.Checked = false;
        }
        /// <summary>
        /// Reload 500 series list
        /// </summary>
        /// <param name="i_adam500Type"></param>
        private void ReloadAdam500SeriesModuleList(Adam500Type i_adam500Type)
        {
            rdoBtnAioFirmware.Visible = false;
            rdoBtnConfig.Visible = true;
            rdoBtnHtmlFile.Visible = false;
            rdoBtnX509Ca.Visible = false;
            rdoBtnMqttHost.Visible = false;
            rdoBtnSntpSetTime.Visible = false;

            for (int i = 0; i < m_adamList.Count; ++i)
            {
                AdamInformation adamInfo;
                adamInfo = (AdamInformation)m_adamList[i];
                string ipStr = string.Empty;
                Adam500Type checkAdam500Type = GetAdam500Type(adamInfo.DeviceID[0].ToString("X02") + adamInfo.DeviceID[1].ToString("X02"));
                if (checkAdam500Type == i_adam500Type)
                {
                    ipStr = GetAdam500ModuleString(i_adam500Type);
                    dgViewModuleList.Rows.Add(CreateModuleDgViewRow(i, ipStr));
                }
            }
            if (dgViewModuleList.Rows.Count > 0)        //The count of devices found is large 
                cbxSelectAllModule.Visible = true;
            else
                cbxSelectAllModule.Visible = false;
            this.dgViewModuleList_Click(this, null);
            cbxSelectAllModule.Checked = false;
            cbxAllConfigIp.Checked = false;
        }

        /// <summary>
        /// Builds one grid row for m_adamList[iIdx]. The cells must be added in the m_Clm* order,
        /// and the row Tag keeps iIdx for RefreshModuleItemArray. An eighth check-box cell is added
        /// only when Configuration is selected, matching the column RefreshDgViewColumn adds in
        /// that mode.
        /// </summary>
        private DataGridViewRow CreateModuleDgViewRow(int iIdx, string i_ModuleInfo)
        {
            AdamInformation adamInfo;
            adamInfo = (AdamInformation)m_adamList[iIdx];
            byte[] byMacAry, byIpAry;
            string macStr = string.Empty;
            string szPwd = string.Empty;
            string ipStr = string.Empty;
            DataGridViewRow dgViewRow = new DataGridViewRow();
            dgViewRow.Tag = iIdx;
            //check box item
            DataGridViewCell cell = new DataGridViewCheckBoxCell();
            cell.Value = false;
            dgViewRow.Cells.Add(cell);
            //status item
            cell = new DataGridViewTextBoxCell();
            cell.Value = "";
            dgViewRow.Cells.Add(cell);
            //Mode info
            cell = new DataGridViewTextBoxCell();
            cell.Value = i_ModuleInfo;
            dgViewRow.Cells.Add(cell);
            //MAC Address
            cell = new DataGridViewTextBoxCell();
            byMacAry = adamInfo.Mac;
            // Uppercase hex pairs joined by '-' give the same text RefreshModuleItemArray builds,
            // and that text is the key into m_dicRecMacPw.
            cell.Value = byMacAry[0].ToString("X02") + "-" + byMacAry[1].ToString("X02") + "-" +
                        byMacAry[2].ToString("X02") + "-" + byMacAry[3].ToString("X02") + "-" +
                        byMacAry[4].ToString("X02") + "-" + byMacAry[5].ToString("X02");
            macStr = cell.Value.ToString();
            dgViewRow.Cells.Add(cell);
            //Modul device name
            cell = new DataGridViewTextBoxCell();
            cell.Value = adamInfo.DeviceName;
            dgViewRow.Cells.Add(cell);
            //IP address
            cell = new DataGridViewTextBoxCell();
            byIpAry = adamInfo.IP;
            cell.Value = string.Format("{0}.{1}.{2}.{3}", byIpAry[0], byIpAry[1], byIpAry[2], byIpAry[3]);
            dgViewRow.Cells.Add(cell);
            //Password
            cell = new DataGridViewTextBoxCell();
            // A MAC with no saved password makes the indexer throw KeyNotFoundException, which is
            // caught here and treated as an empty password.
            try
            {
                szPwd = m_dicRecMacPw[macStr].ToString();
            }
            catch
            {
                szPwd = string.Empty;
            }
            if (szPwd != string.Empty)
                cell.Value = szPwd;
            else
                cell.Value = string.Empty;
            dgViewRow.Cells.Add(cell);

            // Added only in Configuration mode. The radio handlers call RefreshDgViewColumn before
            // rebuilding rows, so the column exists before these cells arrive.
            if (rdoBtnConfig.Checked)
            {
                cell = new DataGridViewCheckBoxCell();
                cell.Value = false;
                dgViewRow.Cells.Add(cell);
            }

            return dgViewRow;
        }

        /// <summary>
        /// Sends "%01" + szCommand + CR over m_adamUDP and accepts a reply of at least two
        /// characters that starts with '!'. szData gets the text between the first and the last
        /// character: '!' followed by "abc" and one trailing character yields "abc". A
        /// two-character reply succeeds with empty data.
        /// </summary>
        bool QueryMqtt(string szCommand, out string szData)
        {
            szData = "";

            string data = "%01" + szCommand + "\r" ;
            string szRecv;
            if (m_adamUDP.AdamTransaction(data, out szRecv) == false)
                return false;
            if (szRecv.Length < 2)
                return false;
            if (szRecv.Substring(0, 1) != "!")
                return false;

            if (szRecv.Length > 2)
                szData = szRecv.Substring(1, szRecv.Length - 2);

            return true;
        }

        /// <summary>
        /// Central rebuild point, called by both combo boxes, every option radio and Refresh. It
        /// saves passwords before clearing rows, then dispatches on the series combo's type.
        /// ADAM25F1 goes to its own list, other ADAM6000 models go with their hardware type,
        /// ADAM500 has its own list, and anything else is WISE4000.
        /// </summary>
        private void cbxModuleType_SelectedIndexChanged(object sender, EventArgs e)
        {
            //record
            recordModulePasswordInfo(ref m_dicRecMacPw);
            dgViewModuleList.Rows.Clear();
            ComboItem cbItem;
            //search module
            if (((ComboItem)cbxModuleSeries.SelectedItem).GetAdamType() == AdamType.ADAM6000)
            {
                cbItem = (ComboItem)cbxModuleType.SelectedItem;
                if (cbItem.GetAdam6000Type() == Adam6000Type.ADAM25F1)
                    ReloadAdam25Z1List(cbItem.GetAdam6000Type(), cbItem.GetAdam6000HardwareType());
                else
                    ReloadAdam6000SeriesModule2List(cbItem.GetAdam6000Type(), cbItem.GetAdam6000HardwareType());
            }
            else if (((ComboItem)cbxModuleSeries.SelectedItem).GetAdamType() == AdamType.ADAM500)
                ReloadAdam500SeriesModuleList(((ComboItem)cbxModuleType.SelectedItem).GetAdam500Type());
            else
                ReloadWise4000SeriesModule2List(((ComboItem)cbxModuleType.SelectedItem).GetWise4000Type());
            

            // Read Back MQTT Host fills the MQTT columns, which exist only in MQTT mode, so the
            // button's visibility follows that option.
            if(rdoBtnMqttHost.Checked == true)
            {
                btnReadBackMqttHost.Visible = true;
            }
            else
            {
                btnReadBackMqttHost.Visible = false;
            }
        }
        /// <summary>
        /// Display text for status labels and model cells; any unlisted value, Non included, gives
        /// "Non".
        /// </summary>
        protected string GetWise4000ModuleString(Wise4000Type wise4000Type)
        {
            string szWise4000Info;
            switch (wise4000Type)
            {
                case Wise4000Type.WISE4012:
                    szWise4000Info = "WISE-4012";
                    break;
                case Wise4000Type.WISE4050:
                    szWise4000Info = "WISE-4050";
                    break;
                case Wise4000Type.WISE4060:
                    szWise4000Info = "WISE-4060";
                    break;
                case Wise4000Type.WISE4012E:
                    szWise4000Info = "WISE-4012E";
                    break;
                case Wise4000Type.WISE4010LAN:
                    szWise4000Info = "WISE-4010/LAN";
                    break;
                case Wise4000Type.WISE4050LAN:
                    szWise4000Info = "WISE-4050/LAN";
                    break;
                case Wise4000Type.WISE4060LAN:
                    szWise4000Info = "WISE-4060/LAN";
                    break;                    
                default:
                    szWise4000Info = "Non";
                    break;
            }
            return szWise4000Info;
        }
        /// <summary>
        /// Only ADAM518 has a display name; every other value gives "Non".
        /// </summary>
        protected string GetAdam500ModuleString(Adam500Type adam500Type)
        {
            string szAdam500Info;
            switch (adam500Type)
            {
                case Adam500Type.ADAM518:
                    szAdam500Info = "ADAM-518";
                    break;
                default:
                    szAdam500Info = "Non";
                    break;
            }
            return szAdam500Info;
        }

        /// <summary>
        /// Maps the combined device ID to Wise4000Type. Callers build i_iName as (DeviceID[0]
        /// &lt;&lt; 8) | DeviceID[1], so bytes 0x6B and 0x50 give 0x6B50 and WISE4050. Unknown IDs
        /// give Non, which matches no selectable model.
        /// </summary>
        protected Wise4000Type GetWise4000Type(int i_iName)
        {
            Wise4000Type wise4000Type;
            switch (i_iName)
            {
                case 0x6B12:
                    wise4000Type = Wise4000Type.WISE4012;
                    break;
                case 0x6B50:
                    wise4000Type = Wise4000Type.WISE4050;
                    break;
                case 0x6B60:
                    wise4000Type = Wise4000Type.WISE4060;
                    break;
                case 0x6C12:
                    wise4000Type = Wise4000Type.WISE4012E;
                    break;
                case 0x6A10:
                    wise4000Type = Wise4000Type.WISE4010LAN;
                    break;
                case 0x6A50:
                    wise4000Type = Wise4000Type.WISE4050LAN;
                    break;
                case 0x6A60:
                    wise4000Type = Wise4000Type.WISE4060LAN;
                    break;
                default:
                    wise4000Type = Wise4000Type.Non;
                    break;
            }
            return wise4000Type;
        }

        /// <summary>
        /// Maps a four-character model code to Adam6000Type, returning NA for anything unlisted.
        /// Callers format two bytes with "X02", so the codes are uppercase hex; the configuration
        /// check builds them the same way from header bytes 13 and 14.
        /// </summary>
        protected Adam6000Type GetAdam6000Type(string i_szName)
        {
            Adam6000Type adam6000Type;
            switch (i_szName)
            {
                case "6015":
                    adam6000Type = Adam6000Type.ADAM6015;
                    break;
                case "6017":
                    adam6000Type = Adam6000Type.ADAM6017;
                    break;
                case "6018":
                    adam6000Type = Adam6000Type.ADAM6018;
                    break;
                case "6022":
                    adam6000Type = Adam6000Type.ADAM6022;
                    break;
                case "6024":
                    adam6000Type = Adam6000Type.ADAM6024;
                    break;
                case "6050":
                    adam6000Type = Adam6000Type.ADAM6050;
                    break;
                case "6051":
                    adam6000Type = Adam6000Type.ADAM6051;
                    break;
                case "6052":
                    adam6000Type = Adam6000Type.ADAM6052;
                    break;
                case "6055":
                    adam6000Type = Adam6000Type.ADAM6055;
                    break;
                case "6060":
                    adam6000Type = Adam6000Type.ADAM6060;
                    break;
                case "6066":
                    adam6000Type = Adam6000Type.ADAM6066;
                    break;
                case "6050W":
                    adam6000Type = Adam6000Type.ADAM6050W;
                    break;
                case "6051W":
                    adam6000Type = Adam6000Type.ADAM6051W;
                    break;
                case "6060W":
                    adam6000Type = Adam6000Type.ADAM6060W;
                    break;
                case "6217":
                    adam6000Type = Adam6000Type.ADAM6217;
                    break;
                case "6218":
                    adam6000Type = Adam6000Type.ADAM6218;
                    break;
                case "6222":
                    adam6000Type = Adam6000Type.ADAM6222;
                    break;
                case "6224":
                    adam6000Type = Adam6000Type.ADAM6224;
                    break;
                case "6250":
                    adam6000Type = Adam6000Type.ADAM6250;
                    break;
                case "6251":
                    adam6000Type = Adam6000Type.ADAM6251;
                    break;
                case "6256":
                    adam6000Type = Adam6000Type.ADAM6256;
                    break;
                case "6260":
                    adam6000Type = Adam6000Type.ADAM6260;
                    break;
                case "6266":
                    adam6000Type = Adam6000Type.ADAM6266;
                    break;
                case "25F1":
                    adam6000Type = Adam6000Type.ADAM25F1;
                    break;
                default:
                    adam6000Type = Adam6000Type.NA;
                    break;
            }
            return adam6000Type;
        }
        /// <summary>
        /// Same scheme for the ADAM500 series: "0518" is ADAM518 and every other code is ADAM500NA.
        /// </summary>
        private Adam500Type GetAdam500Type(string i_szName)
        {
            Adam500Type adam500Type;
            switch (i_szName)
            {
                case "0518":
                    adam500Type = Adam500Type.ADAM518;
                    break;
                default:
                    adam500Type = Adam500Type.ADAM500NA;
                    break;
            }
            return adam500Type;
        }


        /// <summary>
        /// CheckedChanged fires for the radio losing its check as well as the one gaining it, so
        /// each handler acts only when its own button is checked. Setting the filter and columns
        /// first and rebuilding rows afterwards keeps the row cells matching the column set.
        /// </summary>
        private void rdoBtnFirmware_CheckedChanged(object sender, EventArgs e)
        {
            if (rdoBtnFirmware.Checked == true)
            {
                this.gpBoxSource.Visible = true;
                m_FileFilter = "Firmware files (*.bin)|*.bin";
                m_iCommandSet = 0;
                RefreshDgViewColumn();
                cbxModuleType_SelectedIndexChanged(this, null);
            }

        }

        /// <summary>
        /// X509 CA uploads use the file path of the ADAM6000 timer with their own command from
        /// InitCommandSet. Apply does not test the extension of these files.
        /// </summary>
        private void rdoBtnX509Ca_CheckedChanged(object sender, EventArgs e)
        {
            if (rdoBtnX509Ca.Checked == true)
            {
                this.gpBoxSource.Visible = true;
                m_FileFilter = "TLS certificate files (*.crt;*.pem;*.der)|*.crt;*.pem;*.der";
                RefreshDgViewColumn();
                cbxModuleType_SelectedIndexChanged(this, null);
            }
        }

        /// <summary>
        /// AIO option; VerifyAdam6000SeriesFwFile(false) checks the selected file when Apply is
        /// pressed.
        /// </summary>
        private void rdoBtnAioFirmware_CheckedChanged(object sender, EventArgs e)
        {
            if (rdoBtnAioFirmware.Checked == true)
            {
                this.gpBoxSource.Visible = true;
                m_FileFilter = "AIO Firmware files (*.bin)|*.bin";
                RefreshDgViewColumn();
                cbxModuleType_SelectedIndexChanged(this, null);
            }
        }

        /// <summary>
        /// Only ADAM6000-series runs check the .htm/.html extension at Apply.
        /// </summary>
        private void rdoBtnHtmlFile_CheckedChanged(object sender, EventArgs e)
        {
            if (rdoBtnHtmlFile.Checked == true)
            {
                this.gpBoxSource.Visible = true;
                m_FileFilter = "Html files (*.htm;*.html)|*.htm;*.html";
                m_iCommandSet = 2;
                RefreshDgViewColumn();
                cbxModuleType_SelectedIndexChanged(this, null);
            }
        }

        /// <summary>
        /// SNTP needs no file, so the Source group is hidden and Apply skips the path check.
        /// InitCommandSet builds a time command instead.
        /// </summary>
        private void rdoBtnSntpSetTime_CheckedChanged(object sender, EventArgs e)
        {
            if (rdoBtnSntpSetTime.Checked == true)
            {
                this.gpBoxSource.Visible = false;
                RefreshDgViewColumn();
                cbxModuleType_SelectedIndexChanged(this, null);
            }
        }

        /// <summary>
        /// MQTT needs no file. The RefreshDgViewColumn call adds the three MQTT columns that serve
        /// as per-row input.
        /// </summary>
        private void rdoBtnMqttHost_CheckedChanged(object sender, EventArgs e)
        {
            if (rdoBtnMqttHost.Checked == true)
            {
                this.gpBoxSource.Visible = false;
                RefreshDgViewColumn();
                cbxModuleType_SelectedIndexChanged(this, null);
            }
        }

        /// <summary>
        /// Configuration files are transferred from buffer index 128 on the ADAM6000 path. The
        /// extra Apply Config. IP column is added before the rows are rebuilt.
        /// </summary>
        private void rdoBtnConfig_CheckedChanged(object sender, EventArgs e)
        {
            if (rdoBtnConfig.Checked == true)
            {
                this.gpBoxSource.Visible = true;
                m_FileFilter = "Configuration files (*.cfg)|*.cfg";
                m_iCommandSet = 4;
                RefreshDgViewColumn();
                cbxModuleType_SelectedIndexChanged(this, null);
            }
        }

        /// <summary>
        /// Keeps the column set consistent with the option. Firmware-like options and SNTP show
        /// neither extra column, Configuration shows Apply Config. IP at index 7, and MQTT shows
        /// the three MQTT columns at 7 to 9. Each branch removes the other kind, so index 7 never
        /// holds both.
        /// </summary>
        private void RefreshDgViewColumn()
        {
            if (rdoBtnFirmware.Checked == true || rdoBtnAioFirmware.Checked == true || rdoBtnHtmlFile.Checked == true || rdoBtnX509Ca.Checked == true || rdoBtnSntpSetTime.Checked == true)
            {
                if(dgViewModuleList.Columns.Contains("clmApplyConfigIp"))
                    dgViewModuleList.Columns.Remove("clmApplyConfigIp");
                RemoveMqttHostColumn();
            }
            else if (rdoBtnConfig.Checked == true)
            {
                if (dgViewModuleList.Columns.Contains("clmApplyConfigIp") == false)
                {
                    DataGridViewCheckBoxColumn columnApplyConfigIp = new DataGridViewCheckBoxColumn();
                    columnApplyConfigIp.HeaderText = "Apply Config. IP";
                    columnApplyConfigIp.Name = "clmApplyConfigIp";
                    dgViewModuleList.Columns.Add(columnApplyConfigIp);
                }
                RemoveMqttHostColumn();
            }
            else if (rdoBtnMqttHost.Checked == true)
            {
                AddMqttHostColumn();
                if (dgViewModuleList.Columns.Contains("clmApplyConfigIp"))
                    dgViewModuleList.Columns.Remove("clmApplyConfigIp");
            }
        }

        /// <summary>
        /// Column names used to look up, add and remove the MQTT columns. dgViewModuleList_Click
        /// and CellEndEdit compare against MqttHostIPColumnName to detect MQTT mode.
        /// </summary>
        private const string MqttHostIPColumnName = "clmMqttHost";
        private const string MqttHostUserNameColumnName = "clmMqttHostUserName";
        private const string MqttHostPasswordColumnName = "clmMqttHostPassword";

        /// <summary>
        /// Appends the host, user name and password columns. They land at indices 7, 8 and 9 only
        /// because the config-IP column was removed first. The guard tests only the host column, so
        /// the three are always added and removed together.
        /// </summary>
        private void AddMqttHostColumn()
        {
            if (dgViewModuleList.Columns.Contains(MqttHostIPColumnName) == false)
            {
                DataGridViewTextBoxColumn columnApplyConfigIp = new DataGridViewTextBoxColumn();
                columnApplyConfigIp.HeaderText = "MQTT Host";
                columnApplyConfigIp.Name = MqttHostIPColumnName;
                columnApplyConfigIp.MaxInputLength = 21;
                dgViewModuleList.Columns.Add(columnApplyConfigIp);

                columnApplyConfigIp = new DataGridViewTextBoxColumn();
                columnApplyConfigIp.HeaderText = "MQTT UserName";
                columnApplyConfigIp.Name = MqttHostUserNameColumnName;
                columnApplyConfigIp.MaxInputLength = 21;
                dgViewModuleList.Columns.Add(columnApplyConfigIp);

                columnApplyConfigIp = new DataGridViewTextBoxColumn();
                columnApplyConfigIp.HeaderText = "MQTT Password";
                columnApplyConfigIp.Name = MqttHostPasswordColumnName;
                columnApplyConfigIp.MaxInputLength = 21;
                dgViewModuleList.Columns.Add(columnApplyConfigIp);
            }
        }

        /// <summary>
        /// Each removal is guarded, so calling this when the columns are absent does nothing.
        /// </summary>
        private void RemoveMqttHostColumn()
        {
            if (dgViewModuleList.Columns.Contains(MqttHostIPColumnName))
                dgViewModuleList.Columns.Remove(MqttHostIPColumnName);

            if (dgViewModuleList.Columns.Contains(MqttHostUserNameColumnName))
                dgViewModuleList.Columns.Remove(MqttHostUserNameColumnName);

            if (dgViewModuleList.Columns.Contains(MqttHostPasswordColumnName))
                dgViewModuleList.Columns.Remove(MqttHostPasswordColumnName);
        }

        /// <summary>
        /// Clears status text and colour in column 1 (m_ClmStatusIndex) before a run. The join
        /// cells of duplicate-IP rows stay read-only.
        /// </summary>
        private void RefreshDgViewContent()
        {
            for (int i = 0; i < dgViewModuleList.Rows.Count; ++i)
            {
                dgViewModuleList.Rows[i].Cells[1].Value = "";
                dgViewModuleList.Rows[i].Cells[1].Style.BackColor = Color.White;
            }
        }

        /// <summary>
        /// Rebuilds the snapshot array with one ModuleItem per grid row, so index i matches grid
        /// row i and the entries of m_ListSchedule. Old and new network fields start identical.
        /// With no rows, the array passed in is left unchanged.
        /// </summary>
        private void RefreshModuleItemArray(ref ModuleItem[] i_ModuleConfigQueueArray)
        {
            Adam6000Type adam6000 = 0x0;
            Wise4000Type wise4000 = Wise4000Type.Non;
            Adam500Type adam500 = 0x0;
            if (dgViewModuleList.Rows.Count > 0)
            {
                if (((ComboItem)cbxModuleSeries.SelectedItem).GetAdamType() == AdamType.ADAM6000)
                    adam6000 = ((ComboItem)cbxModuleType.SelectedItem).GetAdam6000Type();
                else if (((ComboItem)cbxModuleSeries.SelectedItem).GetAdamType() == AdamType.ADAM500)
                    adam500 = ((ComboItem)cbxModuleType.SelectedItem).GetAdam500Type();
                else
                    wise4000 = ((ComboItem)cbxModuleType.SelectedItem).GetWise4000Type();
                i_ModuleConfigQueueArray = new ModuleItem[dgViewModuleList.Rows.Count];
                //set latest module queue
                for (int i = 0; i < dgViewModuleList.Rows.Count; ++i)
                {
                    int iTag = (int)dgViewModuleList.Rows[i].Tag;
                    AdamInformation adamInfo = (AdamInformation)m_adamList[iTag];
                    bool bIsSelect = false;
                    // Cell values are compared by their text: a bool true becomes "True" and
                    // matches after ToLower.
                    if ("true" == dgViewModuleList.Rows[i].Cells[m_ClmJoinIndex].Value.ToString().ToLower())
                        bIsSelect = true;
                    else
                        bIsSelect = false;
                    bool bIsApplyIp = false;
                    // The config-IP cell at index 7 exists only in Configuration mode; in MQTT
                    // mode column 7 holds the host text.
                    if (rdoBtnConfig.Checked == true)
                    {
                        if ("true" == dgViewModuleList.Rows[i].Cells[m_ClmApplyConfigIp].Value.ToString().ToLower())
                            bIsApplyIp = true;
                        else
                            bIsApplyIp = false;
                    }
                    string statusStr = dgViewModuleList.Rows[i].Cells[m_ClmStatusIndex].Value.ToString().Trim();
                    string passwordStr = dgViewModuleList.Rows[i].Cells[m_ClmPassword].Value.ToString().Trim();
                    byte[] bytes;
                    bytes = adamInfo.Mac;
                    string macStr = bytes[0].ToString("X02") + "-" + bytes[1].ToString("X02") + "-" +
                        bytes[2].ToString("X02") + "-" + bytes[3].ToString("X02") + "-" +
                        bytes[4].ToString("X02") + "-" + bytes[5].ToString("X02");
                    bytes = adamInfo.IP;
                    string ipStr = string.Format("{0}.{1}.{2}.{3}", bytes[0], bytes[1], bytes[2], bytes[3]);
                    bytes = adamInfo.Subnet;
                    string subnetStr = string.Format("{0}.{1}.{2}.{3}", bytes[0], bytes[1], bytes[2], bytes[3]);
                    bytes = adamInfo.Gateway;
                    string gatewayStr = string.Format("{0}.{1}.{2}.{3}", bytes[0], bytes[1], bytes[2], bytes[3]);
                    // The series is re-read from cbxModuleSeries for each row. Only the type
                    // variable set above for that series is non-default.
                    if (((ComboItem)cbxModuleSeries.SelectedItem).GetAdamType() == AdamType.ADAM6000)
                        i_ModuleConfigQueueArray[i] = new ModuleItem(adam6000, iTag, bIsSelect, bIsApplyIp, statusStr, macStr, ipStr, subnetStr, gatewayStr, ipStr, subnetStr, gatewayStr, passwordStr);
                    else if (((ComboItem)cbxModuleSeries.SelectedItem).GetAdamType() == AdamType.ADAM500)
                        i_ModuleConfigQueueArray[i] = new ModuleItem(adam500, iTag, bIsSelect, bIsApplyIp, statusStr, macStr, ipStr, subnetStr, gatewayStr, ipStr, subnetStr, gatewayStr, passwordStr);
                    else
                        i_ModuleConfigQueueArray[i] = new ModuleItem(wise4000, iTag, bIsSelect, bIsApplyIp, statusStr, macStr, ipStr, subnetStr, gatewayStr, ipStr, subnetStr, gatewayStr, passwordStr);
                }
            }
        }

        /// <summary>
        /// Checks that the file in txtSourcePath belongs to the selected model. With isVeifyFwFile
        /// true it checks a main firmware image through a pointer at the model's offset. With false
        /// it checks an AIO image by reading a marker at the AIO offset. Read errors, including
        /// files over int.MaxValue bytes, return false.
        /// </summary>
        private bool VerifyAdam6000SeriesFwFile(bool isVeifyFwFile)
        {
            string str;
            string verStr = string.Empty;
            string hideInfoStr=string.Empty;
            UInt16 usFwHideInfoOffset = 0x0;
            int filtLen;
            bool bRet = false;
            byte[] bytes = null;
            byte[] byBuf = new byte[20];
            //get file length
            try
            {
                str = txtSourcePath.Text.ToString().Trim();
                FileInfo info = new FileInfo(str);
                filtLen = Convert.ToInt32(info.Length);
                FileStream fsm = new FileStream(str, FileMode.Open, FileAccess.Read);
                BinaryReader br = new BinaryReader(fsm);
                bytes = br.ReadBytes(filtLen);
                br.Close();
                fsm.Close();
            }
            catch
            {
                return bRet;
            }
            // Channel totals are refreshed from the selected model so the marker test below
            // matches it.
            if (isVeifyFwFile)
            {
                Adam6000Type checkType = ((ComboItem)cbxModuleType.SelectedItem).GetAdam6000Type();
                m_iAiTotal = AnalogInput.GetChannelTotal(checkType);
                m_iAoTotal = AnalogOutput.GetChannelTotal(checkType);
                // verStr is the first two characters left after removing "ADAM-". "ADAM-6050-D"
                // gives "60", the 62xx models give "62", and ADAM-25Z1 gives "25".
                str = cbxModuleType.Text.Replace(@"ADAM-", "");
                verStr = str.Substring(0, 2);
                usFwHideInfoOffset = ((ComboItem)cbxModuleType.SelectedItem).GetFwHideInfoOffset();
                // The image must be longer than the offset plus 20 bytes before the pointer is
                // read.
                if (bytes.Length > usFwHideInfoOffset + 20)
                {
                    // The four bytes at the offset form a little-endian address. For example,
                    // bytes 00 10 00 00 give 0x1000, so the 20-byte marker is read from bytes 4096
                    // to 4115. An address whose 20 bytes run past the end makes Array.Copy throw
                    // an ArgumentException, which btnApply_Click catches and reports.
                    uint addr = 0;
                    try
                    {
                        addr += bytes[usFwHideInfoOffset];
                        addr += Convert.ToUInt32(bytes[usFwHideInfoOffset + 1] << 8);
                        addr += Convert.ToUInt32(bytes[usFwHideInfoOffset + 2] << 16);
                        addr += Convert.ToUInt32(bytes[usFwHideInfoOffset + 3] << 24);
                    }
                    catch
                    {
                        return bRet;
                    }
                    Array.Copy(bytes, (int)addr, byBuf, 0, byBuf.Length);
                    hideInfoStr = System.Text.Encoding.ASCII.GetString(byBuf);
                    // ADAM25F1 images must come from a model with no analog channels and must
                    // carry "6000WD" in the marker.
                    if (checkType == Adam6000Type.ADAM25F1)
                    {
                        if (m_iAiTotal == 0 && m_iAoTotal == 0)
                        {
                            if (hideInfoStr.Contains("6000WD") == false)
                                return bRet;
                        }
                        else
                            return bRet;
                    }
                    else
                    {
                        // Models whose code starts with "60" pass the marker straight to
                        // VerifyFwFileAdam6000.
                        if (verStr == "60")
                        {
                            bRet = VerifyFwFileAdam6000(hideInfoStr, m_iAiTotal, m_iAoTotal);
                            return bRet;
                        }
                        else if (verStr == "62")
                        {
                            // 62xx images also carry an 8-byte version text at pointer + 21.
                            // ParseVer must yield a main version of at least 1.02 before the
                            // marker is tested; otherwise the result stays false.
                            byte[] devInfo = new byte[8];
                            Array.Copy(bytes, (int)addr + 21, devInfo, 0, devInfo.Length);
                            string devStr = Encoding.ASCII.GetString(devInfo);
                            string str1 = "";
                            float f = 0;
                            int iBuildNum = 0;
                            ParseVer(ref devStr, out str1, out f, out iBuildNum);
                            if (f >= 1.02f)
                                bRet = VerifyFwFileAdam6000(hideInfoStr, m_iAiTotal, m_iAoTotal);
                            return bRet;
                        }
                        else
                            return bRet;
                    }
                }
                else
                    return bRet;
            }
            else
            {
                // AIO branch: the first four characters of the model text without "ADAM-" must
                // appear in the 20 bytes at the AIO offset. For example, "ADAM-6224-B" gives
                // "6224", read at offset 184.
                str = cbxModuleType.Text.Replace(@"ADAM-", "").Substring(0, 4);
                usFwHideInfoOffset = ((ComboItem)cbxModuleType.SelectedItem).GetAioFwHideInfoOffset();
                if (bytes.Length > usFwHideInfoOffset + 20)
                {
                    Array.Copy(bytes, (int)usFwHideInfoOffset, byBuf, 0, byBuf.Length);
                    hideInfoStr = System.Text.Encoding.ASCII.GetString(byBuf);
                    if (!hideInfoStr.Contains(str))
                        return bRet;
                }
                else
                    return bRet;
            }
            bRet = true;
            return bRet;
        }
        /// <param name="strHideInfo">Hide information in bin files</param>
        /// <param name="iAiTotal">Number of AI</param>
        /// <param name="iAoTotal">Number of AO</param>
        private bool VerifyFwFileAdam6000(string strHideInfo, int iAiTotal, int iAoTotal)
        {
            if (iAiTotal == 0 && iAoTotal == 0)
            {
                if (strHideInfo.Contains("6000D"))
                    return true;
            }
            else
            {
                if (strHideInfo.Contains("6000A"))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Parses a fixed-layout version text: character 0 is the prefix, characters 1-4 the main
        /// version and characters 6-7 the build number. Example: "1.02" at 1-4 and "15" at 6-7 give
        /// 1.02f and 15. The en-US format keeps '.' as the decimal separator in any user culture.
        /// Failures are swallowed, keeping outputs already set and zeros for the rest.
        /// </summary>
        private void ParseVer(ref string i_szVer, out string o_szPrefix, out float o_fMainVer, out int o_iBuildNum)
        {
            NumberFormatInfo nfi = new CultureInfo("en-US", false).NumberFormat;
            o_szPrefix = "";
            o_fMainVer = 0;
            o_iBuildNum = 0;
            try
            {
                o_szPrefix = i_szVer.Substring(0, 1);
                o_fMainVer = Convert.ToSingle(i_szVer.Substring(1, 4), nfi);
                o_iBuildNum = Convert.ToInt32(i_szVer.Substring(6, 2));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Checks a WISE4000 firmware image. Files of 40 bytes or fewer fail, and the first three
        /// bytes must contain "EHF". A 16-bit little-endian length at bytes 4-5 gives fwDataLen.
        /// The sum of bytes 0 to fwDataLen-1 must equal the four bytes after them, and the sum of
        /// everything after the second 4-byte field must equal that second field.
        /// </summary>
        private bool VerifyWise4000SeriesFwFile()
        {
            string szTran = string.Empty;
            int EncapsulatedEhfFormat_LessLen, EncapsulatedFwHtmlMsg_Len, EncapsulatedFwHtmlMsg_ChksumLen, filtLen;
            EncapsulatedEhfFormat_LessLen = 3;
            EncapsulatedFwHtmlMsg_Len = 2;
            EncapsulatedFwHtmlMsg_ChksumLen = 4;
            bool bRet = false;
            byte[] bytes = null;
            byte[] byBuf = new byte[EncapsulatedEhfFormat_LessLen];
            //get file length
            try
            {
                szTran = txtSourcePath.Text.ToString().Trim();
                FileInfo info = new FileInfo(szTran);
                filtLen = Convert.ToInt32(info.Length);
                FileStream fsm = new FileStream(szTran, FileMode.Open, FileAccess.Read);
                BinaryReader br = new BinaryReader(fsm);
                bytes = br.ReadBytes(filtLen);
                br.Close();
                fsm.Close();
            }
            catch
            {
                return bRet;
            }
            if (bytes.Length > m_EncapsulatedFwHtmlMsg_Length)
            {
                int offset = 0;
                //get ehf format file
                Array.Copy(bytes, offset, byBuf, 0, byBuf.Length);
                if (System.Text.Encoding.ASCII.GetString(byBuf).Contains(m_EncapsulatedEhfFormat))
                {
                    //get fw data length
                    byte[] chksum = null;
                    byte[] byEncapsulatedFwHtmlMsg_ChksumLen = new byte[EncapsulatedFwHtmlMsg_ChksumLen];
                    byBuf = new byte[EncapsulatedFwHtmlMsg_Len];
                    offset = offset + EncapsulatedEhfFormat_LessLen + 1;
                    Array.Copy(bytes, offset, byBuf, 0, byBuf.Length);
                    // Little-endian: bytes 4 and 5 equal to 0x00 and 0x02 give fwDataLen 0x0200,
                    // which is 512.
                    int fwDataLen = Convert.ToInt32(byBuf[1] << 8 | byBuf[0]);
                    //get pdf data
                    byBuf = new byte[fwDataLen];
                    offset = 0;
                    // The first checksum covers the image from byte 0, header included. With
                    // fwDataLen 512, the stored sum sits at bytes 512-515.
                    Array.Copy(bytes, offset, byBuf, 0, byBuf.Length);
                    //calculate chksum
                    GetChecksum(byBuf, out chksum);
                    Array.Copy(bytes, fwDataLen, byEncapsulatedFwHtmlMsg_ChksumLen, 0, byEncapsulatedFwHtmlMsg_ChksumLen.Length);
                    if (ByAryEquality(chksum, byEncapsulatedFwHtmlMsg_ChksumLen))//first chksum is valid
                    {
                        // In that example the second stored sum sits at bytes 516-519 and covers
                        // bytes 520 to the end.
                        Array.Copy(bytes, fwDataLen + byEncapsulatedFwHtmlMsg_ChksumLen.Length, byEncapsulatedFwHtmlMsg_ChksumLen, 0, byEncapsulatedFwHtmlMsg_ChksumLen.Length);
                        byBuf = new byte[bytes.Length - (fwDataLen + (byEncapsulatedFwHtmlMsg_ChksumLen.Length * 2))];
                        Array.Copy(bytes, fwDataLen + (byEncapsulatedFwHtmlMsg_ChksumLen.Length * 2), byBuf, 0, byBuf.Length);
                        GetChecksum(byBuf, out chksum);
                        if (!ByAryEquality(chksum, byEncapsulatedFwHtmlMsg_ChksumLen))//second chksum is invalid
                            return bRet;
                    }
                    else
                        return bRet;
                }
                else
                    return bRet;
            }
            else
                return bRet;
            bRet = true;
            return bRet;
        }

        /// <summary>
        /// True only when both arrays have the same length and every byte matches. Two empty arrays
        /// count as equal, and a null argument throws.
        /// </summary>
        public bool ByAryEquality(byte[] byAry1, byte[] byAry2)
        {
            if (byAry1.Length == byAry2.Length)
            {
                int index = 0;
                while (index < byAry1.Length && byAry1[index] == byAry2[index])
                    index++;
                if (index == byAry1.Length)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Adds all bytes into an int and returns its four bytes from BitConverter, which uses the
        /// machine byte order (little-endian on x86 and x64). Example: {0x01, 0xFF} sums to 256 and
        /// gives {0x00, 0x01, 0x00, 0x00}. The sum is unchecked, so very large inputs wrap around.
        /// </summary>
        private void GetChecksum(byte[] byData, out byte[] byChecksum)
        {
            int iSum = 0;
            byChecksum = new byte[4];
            for (int i = 0; i < byData.Length; ++i)
                iSum += byData[i];
            byChecksum = BitConverter.GetBytes(iSum);
        }
        /// <summary>
        /// Check content in file that selected in txtSourcePath agaisnt to currently selected adampe/wise module name.
        /// This may not complete check. Since the user can rename the file, we may do some security check to double check the configuration
        /// file is correct. 2013.12.02
        /// </summary>
        /// <param name="adam6000Type">Adam-6000 type</param>
        /// <returns>true -> Did not violate any checking rule.| false- Will raise error when checking some format.</returns>
        private bool VerifyAdam6000SeriesConfigFile(Adam6000Type adam6000Type)
        {
            string szTran = string.Empty;
            int filtLen;
            bool bRet = false;
            byte[] bytes = null, bytesChkSum = null;
            //get file length
            try
            {
                szTran = txtSourcePath.Text.ToString().Trim();
                FileInfo info = new FileInfo(szTran);
                filtLen = Convert.ToInt32(info.Length);
                FileStream fsm = new FileStream(szTran, FileMode.Open, FileAccess.Read);
                BinaryReader br = new BinaryReader(fsm);
                bytes = br.ReadBytes(filtLen);
                br.Close();
                fsm.Close();
            }
            catch
            {
                return bRet;
            }
            if (bytes != null && bytes.Length > m_ExternalHeaderMsg_Length)
            {
                if (GetAdam6000Type(bytes[m_ExternalHeaderMsg_ModuleDeviceInfo].ToString("X02") + bytes[m_ExternalHeaderMsg_ModuleDeviceInfo + 1].ToString("X02")) != adam6000Type)
                    return bRet;
                byte[] byMsg = new byte[bytes.Length - 2];
                Array.Copy(bytes, 2, byMsg, 0, byMsg.Length);
                Tool.CRC16(byMsg, byMsg.Length, out bytesChkSum);
                if (bytesChkSum[0] != bytes[m_ExternalHeaderMsg_CRC] || bytesChkSum[1] != bytes[m_ExternalHeaderMsg_CRC + 1])
                    return bRet;
            }
            else
                return bRet;
            bRet = true;
            return bRet;
        }
        /// <summary>
        /// Verify config file of Adam 500 series
        /// </summary>
        /// <param name="adam500Type"></param>
        /// <returns></returns>
        private bool VerifyAdam500SeriesConfigFile(Adam500Type adam500Type)
        {
            string szTran = string.Empty;
            int filtLen;
            bool bRet = false;
            byte[] bytes = null, bytesChkSum = null;
            //get file length
            try
            {
                szTran = txtSourcePath.Text.ToString().Trim();
                FileInfo info = new FileInfo(szTran);
                filtLen = Convert.ToInt32(info.Length);
                FileStream fsm = new FileStream(szTran, FileMode.Open, FileAccess.Read);
                BinaryReader br = new BinaryReader(fsm);
                bytes = br.ReadBytes(filtLen);
                br.Close();
                fsm.Close();
            }
            catch
            {
                return bRet;
            }
            if (bytes != null && bytes.Length > m_ExternalHeaderMsg_Length)
            {
                if (GetAdam500Type(bytes[m_ExternalHeaderMsg_ModuleDeviceInfo].ToString("X02") + bytes[m_ExternalHeaderMsg_ModuleDeviceInfo + 1].ToString("X02")) != adam500Type)
                    return bRet;
                byte[] byMsg = new byte[bytes.Length - 2];
                Array.Copy(bytes, 2, byMsg, 0, byMsg.Length);
                Tool.CRC16(byMsg, byMsg.Length, out bytesChkSum);
                if (bytesChkSum[0] != bytes[m_ExternalHeaderMsg_CRC] || bytesChkSum[1] != bytes[m_ExternalHeaderMsg_CRC + 1])
                    return bRet;
            }
            else
                return bRet;
            bRet = true;
            return bRet;
        }

        /// <summary>
        /// Checks a WISE4000 configuration file. The model code from bytes 13-14 must appear inside
        /// the Wise4000Type name; for AdamType.WISE4000_E, byte 15 is turned into the character
        /// with that code and appended. The CRC over bytes 2 to the end is compared with bytes 1
        /// and 0, the reverse order of the ADAM configuration checks.
        /// </summary>
        private bool VerifyWise4000SeriesConfigFile(AdamType adamType, Wise4000Type wise4000Type)
        {
            string hideStr = string.Empty;
            string szModuleName = string.Empty;
            int filtLen;
            bool bRet = false;
            byte[] bytes = null, bytesChkSum = null;
            //get file length
            try
            {
                szModuleName = txtSourcePath.Text.ToString().Trim();
                FileInfo info = new FileInfo(szModuleName);
                filtLen = Convert.ToInt32(info.Length);
                FileStream fsm = new FileStream(szModuleName, FileMode.Open, FileAccess.Read);
                BinaryReader br = new BinaryReader(fsm);
                bytes = br.ReadBytes(filtLen);
                br.Close();
                fsm.Close();
            }
            catch
            {
                return bRet;
            }
            if (bytes != null && bytes.Length > m_ExternalHeaderMsg_Length)
            {
                hideStr = bytes[m_ExternalHeaderMsg_ModuleDeviceInfo].ToString("X02") + bytes[m_ExternalHeaderMsg_ModuleDeviceInfo + 1].ToString("X02");
                // Formatting byte 15 as hex and parsing it back in base 16 gives the byte value,
                // which becomes one character. The combined text must then match inside the enum
                // name, such as WISE4012E.
                if (adamType == AdamType.WISE4000_E)
                    hideStr += System.Convert.ToChar(System.Convert.ToInt32(bytes[m_ExternalHeaderMsg_ModuleDeviceInfo + 2].ToString("X02").Substring(0, 2), 16)).ToString();
                //comapre one character is enough
                if (!wise4000Type.ToString().Contains(hideStr))
                    return bRet;
                byte[] byMsg = new byte[bytes.Length - 2];   //we should not read any bytes from CRC
                Array.Copy(bytes, m_ExternalHeaderMsg_CRC + 2, byMsg, 0, byMsg.Length);
                Tool.CRC16(byMsg, byMsg.Length, out bytesChkSum);
                if (bytesChkSum[0] != bytes[1] || bytesChkSum[1] != bytes[0])
                    return bRet;
            }
            else
                return bRet;
            bRet = true;
            return bRet;
        }

        /// <summary>
        /// Start and stop share one button. The text "Apply" starts a run; anything else, namely
        /// the "Stop" set on start, stops it. Starting validates the source file for the option and
        /// series and requires a password on every checked row. It then snapshots the rows and
        /// starts the engine for the series.
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            bool isCheckSourcePath = true;
            if (btnApply.Text == "Apply")
            {
                // A fresh schedule and a null command ensure nothing from an earlier run is
                // reused.
                m_ListSchedule = new List<int>();
                m_groupConfigCommand = null;
                RefreshDgViewContent();     //clear status
                // SNTP and MQTT send values rather than a file, so no path is required.
                if (rdoBtnSntpSetTime.Checked == true || rdoBtnMqttHost.Checked == true)
                    isCheckSourcePath = false;
                if (isCheckSourcePath == true && txtSourcePath.Text.Length == 0)
                {
                    MessageBox.Show("Please select a file to setting!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                try
                {
                    // FileInfo throws ArgumentException for malformed paths, and the catch below
                    // turns that into an error message. ADAM6000 firmware accepts .bin or .hex and
                    // its content is checked. ADAM500 accepts .bin without further checks.
                    // WISE4000 accepts .bin and checks the content of main firmware.
                    if (rdoBtnFirmware.Checked == true || rdoBtnAioFirmware.Checked == true)
                    {
                        FileInfo fileInfo = new FileInfo(txtSourcePath.Text);
                        if (((ComboItem)cbxModuleSeries.SelectedItem).GetAdamType() == AdamType.ADAM6000)
                        {
                            if (fileInfo.Extension.ToLower() != ".bin" && fileInfo.Extension.ToLower() != ".hex")
                            {
                                MessageBox.Show("Please select a firmware file (*.bin | *.hex) to setting!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }
                            //verify fw file
                            if (rdoBtnFirmware.Checked == true)
                            {
                                if (VerifyAdam6000SeriesFwFile(true) == false)
                                {
                                    MessageBox.Show("The firmware file is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return;
                                }
                            }
                            if (rdoBtnAioFirmware.Checked == true)
                            {
                                if (VerifyAdam6000SeriesFwFile(false) == false)
                                {
                                    MessageBox.Show("The AIO firmware file is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return;
                                }
                            }
                        }
                        else if (((ComboItem)cbxModuleSeries.SelectedItem).GetAdamType() == AdamType.ADAM500)
                        {
                            if (fileInfo.Extension.ToLower() != ".bin") //bin only.
                            {
                                MessageBox.Show("Please select a firmware file (*.bin) to setting!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }
                        }
                        else
                        {
                            if (fileInfo.Extension.ToLower() != ".bin") //bin only.
                            {
                                MessageBox.Show("Please select a firmware file (*.bin) to setting!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }
                            //verify fw file
                            if (rdoBtnFirmware.Checked == true)
                            {
                                if (VerifyWise4000SeriesFwFile() == false)
                                {
                                    MessageBox.Show("The firmware file is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return;
                                }
                            }
                        }
                    }
                    else if (rdoBtnHtmlFile.Checked == true)
                    {
                        // Only ADAM6000-series runs check the HTML extension.
                        FileInfo fileInfo = new FileInfo(txtSourcePath.Text);
                        if (((ComboItem)cbxModuleSeries.SelectedItem).GetAdamType() == AdamType.ADAM6000 && (fileInfo.Extension.ToLower() != ".htm" && fileInfo.Extension.ToLower() != ".html"))
                        {
                            MessageBox.Show("Please select a html file (*.htm;*.html) to setting!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                    else if (rdoBtnConfig.Checked == true)
                    {
                        // Every series requires .cfg; the series' own verifier then checks the
                        // header model code and the CRC.
                        FileInfo fileInfo = new FileInfo(txtSourcePath.Text);
                        if (fileInfo.Extension.ToLower() != ".cfg")
                        {
                            MessageBox.Show("Please select a configuration file (*cfg) to setting!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                        if (((ComboItem)cbxModuleSeries.SelectedItem).GetAdamType() == AdamType.ADAM6000)
                        {
                            if (VerifyAdam6000SeriesConfigFile(((ComboItem)cbxModuleType.SelectedItem).GetAdam6000Type()) == false)
                            {
                                MessageBox.Show("The configuration file is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }
                        }
                        else if (((ComboItem)cbxModuleSeries.SelectedItem).GetAdamType() == AdamType.ADAM500)
                        {
                            if (VerifyAdam500SeriesConfigFile(((ComboItem)cbxModuleType.SelectedItem).GetAdam500Type()) == false)
                            {
                                MessageBox.Show("The configuration file is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }
                        }
                        else
                        {
                            if (VerifyWise4000SeriesConfigFile(((ComboItem)cbxModuleType.SelectedItem).GetAdamType(), ((ComboItem)cbxModuleType.SelectedItem).GetWise4000Type()) == false)
                            {
                                MessageBox.Show("The configuration file is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }
                        }
                    }
                }
                catch (System.ArgumentException)
                {
                    MessageBox.Show("Invalid file path!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                //check whether any device has been selected
                for (int i = 0; i < dgViewModuleList.Rows.Count; ++i)
                {
                    if ("true" == dgViewModuleList.Rows[i].Cells[0].Value.ToString().ToLower())
                    {
                        string pwd = string.Empty;
                        try
                        {
                            pwd = dgViewModuleList.Rows[i].Cells[m_ClmPassword].Value.ToString();
                        }
                        catch
                        {
                            pwd = string.Empty;
                        }
                        if (pwd == string.Empty)
                        {
                            MessageBox.Show("Please input the password before pressing 'Apply'!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                        m_ListSchedule.Add(i);
                    }
                }
                if (m_ListSchedule.Count > 0)
                {
                    // m_configIsRunning set to false makes the first tick start a new task rather
                    // than poll one.
                    m_configIsRunning = false;
                    ButtonTxtInfoUpdate("Stop");
                    SwitchUIvisible(false);
                    // The snapshot is taken after validation, so the queue reflects the final
                    // check boxes, passwords and config-IP choices.
                    RefreshModuleItemArray(ref m_ModuleConfigQueueArray);
                    if (((ComboItem)cbxModuleSeries.SelectedItem).GetAdamType() == AdamType.ADAM6000)
                    {
                        // A socket left over from an earlier run or an MQTT read-back is closed
                        // before the timer opens new ones.
                        if(m_adamUDP != null)
                            m_adamUDP.Disconnect();
                        timerAdam6000Series.Enabled = true;
                    }
                    else if (((ComboItem)cbxModuleSeries.SelectedItem).GetAdamType() == AdamType.ADAM500)
                    {
                        if (m_adamUDP != null)
                            m_adamUDP.Disconnect();
                        // This method is async void, so the call returns at its first await and
                        // this handler ends while the batch runs. The UI is restored when the
                        // batch completes.
                        ApplyGroupConfigure500Series();
                    }
                    else
                        timerWise4000Series.Enabled = true;
                }
                else
                    MessageBox.Show("Please select module device to configuration!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                // Stop empties the schedule and halts both timers. The button, controls and status
                // panel are restored at once. A modal FormWait then waits m_resetMilliSecond (8000
                // ms), followed by a refresh in Configuration mode.
                m_ListSchedule = new List<int>();
                m_configIsRunning = false;
                timerAdam6000Series.Enabled = false;
                timerWise4000Series.Enabled = false;
                ButtonTxtInfoUpdate("Apply");
                SwitchUIvisible(true);
                tblyPanelStatus.Visible = false;    //Hide status panel
                FormWait frmWait = new FormWait(m_resetMilliSecond);
                frmWait.ShowDialog();
                frmWait.Dispose();
                if (rdoBtnConfig.Checked == true)
                    btnRefresh_Click(this, null);    //Refresh module list
            }
        }
        /// <summary>
        /// Splits "host:port" at ':' and checks only the part before the first ':' with
        /// Uri.CheckHostName. An Unknown result or an exception shows a message and returns false.
        /// </summary>
        private bool CheckMqttHostSetting(string MqttHost)
        {
            string[] MqttHostSplit = MqttHost.Trim().Split(':');
            if(MqttHostSplit.Length != 0)
            {
                try
                {
                    if(Uri.CheckHostName(MqttHostSplit[0]) == UriHostNameType.Unknown)
                    {
                        MessageBox.Show("The Host is not valid.");
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("The Host : " + ex.Message);
                    return false;
                }
            }
            else
            {
                MessageBox.Show("The Host is not valid.");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Find the local IPv4 address
        /// </summary>
        /// <returns></returns>
        private IPAddress GetLocalIPAddress()
        {
            IPHostEntry host;
            host = Dns.GetHostEntry(Dns.GetHostName());
            foreach (IPAddress ip in host.AddressList)
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                    return ip;
            }
            return IPAddress.None;
        }

        /// <summary>
        /// Finds the IPv4 mask of the interface that holds address, or returns IPAddress.None when
        /// no interface has it.
        /// </summary>
        private IPAddress GetSubnetMask(IPAddress address)
        {
            NetworkInterface[] nets = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface net in nets)
            {
                foreach (UnicastIPAddressInformation uinfo in net.GetIPProperties().UnicastAddresses)
                {
                    if (uinfo.Address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        if (address.Equals(uinfo.Address))
                            return uinfo.IPv4Mask;
                    }
                }
            }
            return IPAddress.None;
        }
        private IPAddress GetGatewayAddress()
        {
            NetworkInterface[] nets = NetworkInterface.GetAllNetworkInterfaces();
            //take the first interface
            foreach (NetworkInterface net in nets)
            {
                foreach (GatewayIPAddressInformation uinfo in net.GetIPProperties().GatewayAddresses)
                {
                    if (uinfo.Address.ToString() == "0.0.0.0")
                        continue;
                    return uinfo.Address;
                }
            }
            IPAddress ip = new IPAddress(new byte[4]);
            return ip;
        }
        /// <summary>
        /// Find free ip address
        /// </summary>
        /// <param name="szLocalIP">Local IP address</param>
        /// <returns></returns>
        private string getFreeIpAddr(string szLocalIP)
        {
            PingReply reply;
            string[] szTempAry;
            string freeAddr = string.Empty;
            szTempAry = szLocalIP.Split('.');
            bool isFound = false;
            int iLocalIDAsk = int.Parse(szTempAry[3]);
            int idx = iLocalIDAsk;
            while(!isFound)
            {
                DataGridViewStatusUpdate(m_RowIndex, "Network setting");
                string szIP = "";
                idx += 1;
                if (idx >= 255)
                    idx = 1;
                if (idx == iLocalIDAsk) //Cannot find ip arrdess
                    break;
                szIP = String.Format("{0}.{1}.{2}.{3}", szTempAry[0], szTempAry[1], szTempAry[2], idx);
                Ping pingSender = new Ping();
                reply = pingSender.Send(szIP);
                // Unknown, and any other status except TimedOut (Success included), moves on to
                // the next number.
                if (reply.Status == IPStatus.Unknown)
                    continue;
                else if (reply.Status == IPStatus.TimedOut)
                {
                    freeAddr = szIP;
                    isFound = true;
                    break;
                }
            }
            return freeAddr;
        }

        private bool IsValidIP(string i_szIP, ref AdamInformation adamObject)
        {
            int i, iVal;
            string[] strAry = i_szIP.Split('.');
            if (strAry.Length == 4)
            {
                for (i = 0; i < 4; ++i)
                {
                    if (strAry[i].Length > 0 && strAry[i].Length <= 3)
                    {
                        iVal = Convert.ToInt32(strAry[i]);
                        if (iVal >= 0 && iVal <= 255)
                            adamObject.IP[i] = Convert.ToByte(iVal);
                        else
                            return false;
                    }
                    else
                        return false;
                }
                //addr format ok, but still not knowing whether
                //the obtained address is valid (not broadcast etc).
                if (adamObject.IP[0] == 0 && adamObject.IP[1] == 0 && adamObject.IP[2] == 0 && adamObject.IP[3] == 0)
                    return false;
            }
            else
                return false;
            return true;
        }

        private bool IsValidSubnet(string i_szSubnet, ref AdamInformation adamObject)
        {
            //storing the new set value
            int i, iVal;
            string[] strAry;
            bool bZeroPresent = false;
            strAry = i_szSubnet.Split('.');
            if (strAry.Length == 4)
            {
                for (i = 0; i < 4; ++i)
                {
                    if (strAry[i].Length > 0 && strAry[i].Length <= 3)
                    {
                        iVal = Convert.ToInt32(strAry[i]);
                        if (iVal >= 0 && iVal <= 255)
                        {
                            if (i == 3 && iVal == 255)
                                return false;
                            adamObject.Subnet[i] = Convert.ToByte(iVal);
                            for (int j = 0; j < 8; ++j)
                            {
                                if (((iVal >> (7 - j)) & 1) > 0)
                                {
                                    if (bZeroPresent == true)
                                        return false;
                                }
                                else
                                    bZeroPresent = true;
                            }
                        }
                        else
                            return false;
                    }
                    else
                        return false;
                }
            }
            else
                return false;
            return true;
        }

        private bool IsValidGateway(string i_szGateway, ref AdamInformation adamObject)
        {
            //storing the new set value
            int i, iVal;
            string[] strAry;
            strAry = i_szGateway.Split('.');
            if (strAry.Length == 4)
            {
                for (i = 0; i < 4; ++i)
                {
                    if (strAry[i].Length > 0 && strAry[i].Length <= 3)
                    {
                        iVal = Convert.ToInt32(strAry[i]);
                        if (iVal >= 0 && iVal <= 255)
                            adamObject.Gateway[i] = Convert.ToByte(iVal);
                        else
                            return false;
                    }
                    else
                        return false;
                }
            }
            else
                return false;
            return true;
        }

        /// <summary>
        /// Pushes adamObject's network settings over UDP, with up to five tries one second apart.
        /// Once the IP write succeeds, an Update write follows and then a three-second wait, so a
        /// success costs at least three seconds. EthernetMode 1 goes through
        /// AdamSocket.SetAdamInformation; other modes go through UtClass.SetAdamInformationEx.
        /// </summary>
        private bool SetAdamInformation(AdamInformation adamObject, bool isShowStatusInfo)
        {
            bool result = false;
            if (adamObject.EthernetMode == 1)    //DHCP is on,ADAM cannot be seen after this,so using update to discover module
            {
                for (int i = 0; i < 5; ++i)
                {
                    if (AdamSocket.SetAdamInformation(AdamInfoType.IP, m_iTimeout[2], adamObject))
                    {
                        //Update information in dhcp or static
                        AdamSocket.SetAdamInformation(AdamInfoType.Update, m_iTimeout[2], adamObject);
                        if(isShowStatusInfo==true)
                            DataGridViewStatusUpdate(m_RowIndex, "Network setting");
                        //ADAM will proceed soft-reset after sending this commad,need some time to reboot,reset or power
                        Thread.Sleep(3000);
                        result = true;
                        break;
                    }
                    Thread.Sleep(1000);
                }
            }
            else
            {
                for (int i = 0; i < 5; ++i)
                {
                    if (UtClass.SetAdamInformationEx(AdamInfoType.IP, m_iTimeout[2], adamObject))
                    {
                        //To update all other information
                        UtClass.SetAdamInformationEx(AdamInfoType.Update, m_iTimeout[2], adamObject);
                        if (isShowStatusInfo == true)
                            DataGridViewStatusUpdate(m_RowIndex, "Network setting");
                        Thread.Sleep(3000);
                        result = true;
                        break;
                    }
                    Thread.Sleep(1000);
                }
            }
            return result;
        }

        /// <summary>
        /// Maps FormDownload2 result codes to status text: -1 is a send failure, -2 a receive
        /// failure and -4 a connect failure. Every other value reads as an upload failure.
        /// </summary>
        private string GetErrorMsg(int errorId)
        {
            if (errorId == -1)
                return "Send data failed!";
            else if (errorId == -2)
                return "Receive data failed!";
            if (errorId == -4)
                return "Connect module failed!";
            return "Upload data failed!";
        }

        /// <summary>
        /// Enables or disables the input groups and Exit, marshalling to the UI thread when needed.
        /// Apply stays enabled because it doubles as Stop.
        /// </summary>
        private void SwitchUIvisible(bool onoff)
        {
            if(this.InvokeRequired)
            {
                Invoke(new Action<bool>(SwitchUIvisible), new object[] { onoff });
            }
            else
            {
                gpBoxSelectSeries.Enabled = onoff;
                gpBoxConfigOption.Enabled = onoff;
                gpBoxSelectModule.Enabled = onoff;
                gpBoxSource.Enabled = onoff;
                gpBoxModuleOnline.Enabled = onoff;
                btnExit.Enabled = onoff;
            }
        }

        /// <summary>
        /// State machine for WISE4000 runs, one step per 10 ms tick. The timer is disabled on entry
        /// and re-enabled at the end of every branch except the one that ends the run.
        /// SendHttpRequest calls Application.DoEvents, which could otherwise let a tick run inside
        /// a step. Not running: start the head task. Running: wait for the upload, then finish,
        /// fail or retry.
        /// </summary>
        private void timerWise4000Series_Tick(object sender, EventArgs e)
        {
            timerWise4000Series.Enabled = false;
            if (m_ListSchedule.Count > 0)
            {
                //Prepare to start to configure or just finish one communication and will continue to do the next communication
                if (m_configIsRunning == false)
                {
                    // Clears any FormDownload2 left over from an earlier ADAM6000-series run.
                    if (frmDownload2 != null)
                        frmDownload2.Clear();
                    m_RowIndex = m_ListSchedule[0];
                    DataGridViewFocusOnRow(m_RowIndex);
                    //check ip valid
                    DataGridViewStatusUpdate(m_RowIndex, "Prepare");
                    m_Ip = m_ModuleConfigQueueArray[m_RowIndex].oldIpAddr;
                    string szPassword = m_ModuleConfigQueueArray[m_RowIndex].modulePassword;
                    m_usStartIndex = 0;
                    // The HTTP form type is 4 for configuration with Apply Config. IP, 10 for
                    // configuration without it, and 0 for every other option. This replaces
                    // whatever the radio handlers set.
                    if (rdoBtnConfig.Checked == true)
                    {
                        if (m_ModuleConfigQueueArray[m_RowIndex].isApplyConfigIp == true)
                            m_iCommandSet = 4;
                        else
                            m_iCommandSet = 10;
                    }
                    else
                        m_iCommandSet = 0;
                    // Pings up to five times, one second apart, before falling back to a temporary
                    // address.
                    Ping pingObject = new Ping();
                    PingReply pingReply = pingObject.Send(m_Ip);
                    if (pingReply.Status != IPStatus.Success)   //Microsoft Ipv6 protocol have a bug in this!
                    {
                        for (int i = 1; i < 5; ++i)
                        {
                            pingReply = pingObject.Send(m_Ip);
                            if (pingReply.Status == IPStatus.Success)
                                break;
                            Thread.Sleep(1000);
                        }
                    }
                    // For an unreachable module, the ARP cache is cleared with arp -d and a free
                    // address in the local range is picked. The module is moved there over UDP,
                    // keeping the local mask and gateway. If that fails, the new fields are reset
                    // to the old ones and the original settings are pushed again. A fixed
                    // three-second pause follows either way.
                    if (pingReply.Status != IPStatus.Success)
                    {
                        try
                        {
                            Process proc = new Process();
                            proc.StartInfo.FileName = "arp.exe";
                            proc.StartInfo.Arguments = "-d";
                            proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                            proc.Start();
                        }
                        catch
                        {
                        }
                        IPAddress localAddr = GetLocalIPAddress();
                        if (localAddr != IPAddress.None)
                        {
                            string szFreeIpAddr = string.Empty;
                            IPAddress subnetAddr = GetSubnetMask(localAddr);
                            IPAddress gatewayAddr = GetGatewayAddress();
                            szFreeIpAddr = getFreeIpAddr(localAddr.ToString());
                            m_ModuleConfigQueueArray[m_RowIndex].newIpAddr = szFreeIpAddr;
                            m_ModuleConfigQueueArray[m_RowIndex].newSubnetAddr = subnetAddr.ToString();
                            m_ModuleConfigQueueArray[m_RowIndex].newGatewayAddr = gatewayAddr.ToString();
                            AdamInformation adamInfoCur = (AdamInformation)m_adamList[m_ModuleConfigQueueArray[m_RowIndex].adamInfoIndex];
                            AdamInformation adamInfoNew = new AdamInformation();
                            adamInfoCur.CopyTo(ref adamInfoNew);
                            // EthernetMode 0 makes SetAdamInformation take the
                            // UtClass.SetAdamInformationEx path for the temporary static address.
                            adamInfoNew.EthernetMode = 0;
                            IsValidIP(szFreeIpAddr, ref adamInfoNew);
                            IsValidSubnet(subnetAddr.ToString(), ref adamInfoNew);
                            IsValidGateway(gatewayAddr.ToString(), ref adamInfoNew);
                            //udp set information
                            if (SetAdamInformation(adamInfoNew, true) == false)//revert
                            {
                                m_ModuleConfigQueueArray[m_RowIndex].newIpAddr = m_ModuleConfigQueueArray[m_RowIndex].oldIpAddr;
                                m_ModuleConfigQueueArray[m_RowIndex].newSubnetAddr = m_ModuleConfigQueueArray[m_RowIndex].oldSubnetAddr;
                                m_ModuleConfigQueueArray[m_RowIndex].newGatewayAddr = m_ModuleConfigQueueArray[m_RowIndex].oldGatewayAddr;
                                SetAdamInformation(adamInfoCur, true);
                            }
                            Thread.Sleep(3000);
                        }
                        else
                        {
                            // With no local IPv4 address, an empty newIpAddr tells every later
                            // step that no temporary address was applied.
                            m_ModuleConfigQueueArray[m_RowIndex].newIpAddr = string.Empty;
                        }
                    }
                    // From here on, m_Ip is the address actually used, which is the temporary one
                    // if the module was moved.
                    if (m_ModuleConfigQueueArray[m_RowIndex].newIpAddr != string.Empty && m_ModuleConfigQueueArray[m_RowIndex].oldIpAddr != m_ModuleConfigQueueArray[m_RowIndex].newIpAddr)
                        m_Ip = m_ModuleConfigQueueArray[m_RowIndex].newIpAddr;
                    m_ConfigResult = false;
                    PasswordResult passResult = PasswordResult.PasswordInvalid;
                    // The password is checked locally against the one recorded at discovery,
                    // without asking the module.
                    if (((AdamInformation)m_adamList[m_ModuleConfigQueueArray[m_RowIndex].adamInfoIndex]).Password.Trim() == szPassword.Trim())
                        passResult = PasswordResult.PasswordOK;

                    if (passResult == PasswordResult.PasswordOK)
                    {
                        // The task is marked running before the upload so the next tick polls
                        // instead of starting again. StartUploadFile runs synchronously and always
                        // ends with EndFileUploadProcedure true, so that poll sees the result at
                        // once.
                        m_configIsRunning = true;
                        string szFileUploadURL = string.Format(m_szHttpFileUploadURL, m_Ip);
                        if (m_HttpUploadFileHelper != null)
                            m_HttpUploadFileHelper.Clear();
                        // Basic authentication uses the fixed user name "root" and the row's
                        // password.
                        m_HttpUploadFileHelper = new HttpUploadFileHelper(szFileUploadURL, txtSourcePath.Text.ToString().Trim(), m_iCommandSet, "root", szPassword);
                        m_HttpUploadFileHelper.SetExternalProgressBarMaximumUpdate = SetProgressBarMaximum_ThreadUpdate;
                        m_HttpUploadFileHelper.UpdateExternalProgressBar = progressBarUpdate;
                        m_HttpUploadFileHelper.UpdateExternalLabPercent = labPercentUpdate;
                        tblyPanelStatus.Visible = true;//Show this unit task status
                        LabelModuleInfoUpdate(GetWise4000ModuleString(m_ModuleConfigQueueArray[m_RowIndex].wise4000Type) + " : " + m_ModuleConfigQueueArray[m_RowIndex].oldIpAddr + "");
                        DataGridViewStatusUpdate(m_RowIndex, "File downloading");
                        m_HttpUploadFileHelper.StartUploadFile();
                    }
                    else
                    {
                        // A password mismatch ends the task without a retry and moves a relocated
                        // module back to its discovered settings.
                        m_configIsRunning = false;
                        tblyPanelStatus.Visible = false;
                        DataGridViewStatusUpdate(m_RowIndex, "Failed : Password Invalid");
                        CurrentTaskEnd();
                        if (m_ModuleConfigQueueArray[m_RowIndex].newIpAddr != string.Empty && m_ModuleConfigQueueArray[m_RowIndex].oldIpAddr != m_ModuleConfigQueueArray[m_RowIndex].newIpAddr)
                        {
                            //if revert network information fail, just set focus listvdiew and pick this unit for setting network information
                            AdamInformation adamInfo = (AdamInformation)m_adamList[m_ModuleConfigQueueArray[m_RowIndex].adamInfoIndex];
                            SetAdamInformation(adamInfo, false);
                        }
                    }
                    timerWise4000Series.Enabled = true;
                }
                else
                {
                    try
                    {
                        if (m_HttpUploadFileHelper.EndFileUploadProcedure == true)
                        {
                            // Settings are restored only for a row that was moved to a temporary
                            // address.
                            if (m_ModuleConfigQueueArray[m_RowIndex].newIpAddr != string.Empty &&
                                m_ModuleConfigQueueArray[m_RowIndex].oldIpAddr != m_ModuleConfigQueueArray[m_RowIndex].newIpAddr)
                            {
                                if (m_ModuleConfigQueueArray[m_RowIndex].isApplyConfigIp == false)//restore
                                {
                                    //isApplyIp=false means maybe user configure ip setting in configure file, it should keep the setting in that file.
                                    //or user disable the 'apply configuration ip'
                                    AdamInformation adamInfo = (AdamInformation)m_adamList[m_ModuleConfigQueueArray[m_RowIndex].adamInfoIndex];
                                    SetAdamInformation(adamInfo, true);
                                }
                            }
                            // Success needs both UploadResult and an HTTP_Response_Ok status. A
                            // first failure shows "Try Again", bumps retryLimit and leaves the row
                            // at the head for another attempt. A second failure ends the task and
                            // shows the status name with underscores turned into spaces.
                            if (m_HttpUploadFileHelper.UploadResult == true && m_HttpUploadFileHelper.UploadStatus == HttpUploadFileHelper.FileUploadStatus.HTTP_Response_Ok)
                            {
                                DataGridViewStatusUpdate(m_RowIndex, "Finish");
                                CurrentTaskEnd();
                            }
                            else if (m_ModuleConfigQueueArray[m_RowIndex].retryLimit != 0)
                            {
                                //Post fail message and delete this already post task
                                DataGridViewStatusUpdate(m_RowIndex, "Failed : " + m_HttpUploadFileHelper.UploadStatus.ToString().Replace("_", " "));
                                CurrentTaskEnd();
                            }
                            else
                            {
                                DataGridViewStatusUpdate(m_RowIndex, "Failed : " + m_HttpUploadFileHelper.UploadStatus.ToString().Replace("_", " "));
                                Thread.Sleep(500);
                                DataGridViewStatusUpdate(m_RowIndex, "Try Again");
                                Thread.Sleep(500);
                                //post a message and rerty again, and then add retry variable
                                m_ModuleConfigQueueArray[m_RowIndex].retryLimit = m_ModuleConfigQueueArray[m_RowIndex].retryLimit + 1;
                            }
                            m_configIsRunning = false;
                            tblyPanelStatus.Visible = false;    //Hide status panel
                        }
                    }
                    catch
                    {
                        // Any exception while polling counts as one failed attempt under the same
                        // retry rule.
                        m_configIsRunning = false;
                        tblyPanelStatus.Visible = false;    //Hide status panel
                        if (m_ModuleConfigQueueArray[m_RowIndex].retryLimit != 0)
                        {
                            DataGridViewStatusUpdate(m_RowIndex, "Failed : " + m_HttpUploadFileHelper.UploadStatus.ToString().Replace("_", " "));
                            CurrentTaskEnd();
                        }
                        else
                        {
                            DataGridViewStatusUpdate(m_RowIndex, "Failed : " + m_HttpUploadFileHelper.UploadStatus.ToString().Replace("_", " "));
                            Thread.Sleep(500);
                            DataGridViewStatusUpdate(m_RowIndex, "Try Again");
                            Thread.Sleep(500);
                            m_ModuleConfigQueueArray[m_RowIndex].retryLimit = m_ModuleConfigQueueArray[m_RowIndex].retryLimit + 1;
                        }
                    }
                    timerWise4000Series.Enabled = true;
                }
            }
            else
            {
                // With the schedule empty and nothing running, the run is over. The UI is
                // restored, the helper is released, and FormWait holds for m_resetMilliSecond
                // before a refresh in Configuration mode.
                if (m_configIsRunning == false)
                {
                    timerWise4000Series.Enabled = false;
                    ButtonTxtInfoUpdate("Apply");
                    SwitchUIvisible(true);
                    tblyPanelStatus.Visible = false;    //Hide status panel
                    if (m_HttpUploadFileHelper != null)
                    {
                        m_HttpUploadFileHelper.Clear();
                        m_HttpUploadFileHelper = null;
                    }
                    FormWait frmWait = new FormWait(m_resetMilliSecond);
                    frmWait.ShowDialog();
                    frmWait.Dispose();
                    if (rdoBtnConfig.Checked == true)
                        btnRefresh_Click(this, null);     //Refresh module list
                }
                else
                {
                    if (m_HttpUploadFileHelper.EndFileUploadProcedure == true)
                    {
                        if (m_ModuleConfigQueueArray[m_RowIndex].newIpAddr != string.Empty && m_ModuleConfigQueueArray[m_RowIndex].oldIpAddr != m_ModuleConfigQueueArray[m_RowIndex].newIpAddr)
                        {
                            if (m_ModuleConfigQueueArray[m_RowIndex].isApplyConfigIp == false)//restore
                            {
                                //isApplyIp=false means maybe user configure ip setting in configure file, it should keep the setting in that file.
                                //or user disable the 'apply configuration ip'
                                AdamInformation adamInfo = (AdamInformation)m_adamList[m_ModuleConfigQueueArray[m_RowIndex].adamInfoIndex];
                                SetAdamInformation(adamInfo, true);
                            }
                        }
                        CurrentTaskEnd();
                        if (m_HttpUploadFileHelper.UploadResult == true && m_HttpUploadFileHelper.UploadStatus == HttpUploadFileHelper.FileUploadStatus.HTTP_Response_Ok)
                            DataGridViewStatusUpdate(m_RowIndex, "Finish");
                        else
                            DataGridViewStatusUpdate(m_RowIndex, "Failed : " + m_HttpUploadFileHelper.UploadStatus.ToString().Replace("_", " "));
                        m_configIsRunning = false;
                        tblyPanelStatus.Visible = false;    //Hide status panel
                    }
                    timerWise4000Series.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Removes the finished head from m_ListSchedule. On the ADAM6000 path it also clears
        /// m_groupConfigCommand so InitCommandSet builds the next row's command. The list must not
        /// be empty, because RemoveAt(0) would throw.
        /// </summary>
        private void CurrentTaskEnd()
        {
            m_ListSchedule.RemoveAt(0);
            if (((ComboItem)cbxModuleSeries.SelectedItem).GetAdamType() == AdamType.ADAM6000)
                m_groupConfigCommand = null;
        }

        /// <summary>
        /// MQTT commands write the domain, user name and password on channel 0 through
        /// AdamMqttConfig, stopping at the first failing setter. Every other command sends
        /// CommandStr in one AdamTransaction. command must not be null.
        /// </summary>
        private bool ExecuteTaskCommand(AdamSocket adamUDP, GroupConfigCommand command)
        {
            bool bRet = false;
            if (command.Type == GroupConfigType.MqttHost)
            {
                string szHostIpPort = command.Parameters["domain"];
                string szUserName = command.Parameters["username"];
                string szPassword = command.Parameters["password"];
                AdamMqttConfig mqttConfig = new AdamMqttConfig(adamUDP);
                bRet = mqttConfig.SetDomainName(0, szHostIpPort);
                if (bRet == true)
                    bRet = mqttConfig.SetUserName(0, szUserName);
                if (bRet == true)
                    bRet = mqttConfig.SetPassword(0, szPassword);
            }
            else
            {
                string message;
                bRet = adamUDP.AdamTransaction(command.CommandStr, out message);
            }
            return bRet;
        }

        /// <summary>
        /// Decides whether bin_file suits the connected ADAM500 module and how it must be flashed.
        /// The second character of the module's firmware version, lower-cased, selects the layout.
        /// For "2", the last 16 bytes must end with ADAM518EAP (normal) or ADAM518EB2 (boot mode).
        /// Otherwise the last 64 bytes must share that second character and, after 10 skipped
        /// characters, start with one of those names.
        /// </summary>
        private bool VerifyAdam500FirmFile(ref AdamSocket adam_udp, byte[] bin_file, out DownloadType file_download_type)
        {
            file_download_type = DownloadType.Firmware;
            string model_name, tmp;
            if (adam_udp.Configuration().GetFirmwareVer(out model_name))
            {
                model_name = model_name.Substring(1, 1);
                model_name = model_name.ToLower();
            }
            else
                return false;
            int file_size = bin_file.Length;
            string file_model_name = string.Empty;
            if (model_name == "2") // 518B
            {
                int len = 16;
                byte[] file_model_name_ary = new byte[len];
                if(file_size > len)
                {
                    Array.Copy(bin_file, file_size - len, file_model_name_ary, 0, len);
                    file_model_name = System.Text.Encoding.ASCII.GetString(file_model_name_ary);
                    if (file_model_name.EndsWith("ADAM518EAP"))
                    {
                        file_download_type = DownloadType.Firmware;
                        return true;
                    }
                    else if (file_model_name.EndsWith("ADAM518EB2"))
                    {
                        file_download_type = DownloadType.BootMode_Firmware;
                        return true;
                    }
                }
            }
            else
            {
                int len = 64;
                byte[] file_model_name_ary = new byte[len];
                if (file_size > len)
                {
                    Array.Copy(bin_file, file_size - len, file_model_name_ary, 0, len);
                    file_model_name = System.Text.Encoding.ASCII.GetString(file_model_name_ary);
                    tmp = file_model_name.Substring(1, 1);
                    if(tmp.ToLower() != model_name)//A B C D E F
                        return false;

                    // "xxxxxxxxxx".Length is 10, so the name is expected from the 11th character
                    // of the 64-byte tail. Files no longer than the tail fail before this point.
                    file_model_name = file_model_name.Substring("xxxxxxxxxx".Length);
                    if (file_model_name.StartsWith("ADAM518EAP"))
                    {
                        file_download_type = DownloadType.Firmware;
                        return true;
                    }
                    else if (file_model_name.StartsWith("ADAM518EB2"))
                    {
                        file_download_type = DownloadType.BootMode_Firmware;
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// this method is not completed and will no call it from app now
        /// </summary>
        /// <returns></returns>
        private bool VerifyAdam500ConfigFile()
        {
            return true;
        }

        /// <summary>
        /// Upgrades one ADAM500 module. A semaphore slot is taken before any work and released in
        /// the outer finally, even on failure, and the blocking work runs on a pool thread through
        /// Task.Run. It pings, connects over UDP and verifies the file per module, which may switch
        /// to boot mode. It then validates the password, sends the download command, streams
        /// bin_file and counts down. Exceptions escape to Adam500FwUpgradeWrapAsync.
        /// </summary>
        private async Task Adam500FwUpgradeAsync(int row_idx, byte[] bin_file, DownloadType download_type, SemaphoreSlim semaphore, CancellationToken ct = default)
        {
            // ct only cancels the wait for a slot; once a slot is held, the upgrade runs to the
            // end.
            await semaphore.WaitAsync(ct).ConfigureAwait(false); // Wait and reserve slot
            try
            {
                await Task.Run(async () =>
                {
                    AdamSocket adam_udp = null;
                    try
                    {
                        DataGridViewStatusUpdate(row_idx, "Prepare");
                        ModuleItem info = m_ModuleConfigQueueArray[row_idx];
                        string ip = info.oldIpAddr;
                        string password = info.modulePassword;
                        PingReply pingReply;
                        using (Ping pingObject = new Ping())
                        {
                            pingReply = pingObject.Send(ip);
                            if (pingReply.Status != IPStatus.Success)   //Microsoft Ipv6 protocol have a bug in this!
                            {
                                for (int i = 1; i < 5; ++i)
                                {
                                    pingReply = pingObject.Send(ip);
                                    if (pingReply.Status == IPStatus.Success)
                                        break;
                                    Thread.Sleep(1000);
                                }
                            }
                        }
                        // An unreachable ADAM500 module fails at once; unlike the timer paths, no
                        // temporary address is tried.
                        if (pingReply.Status != IPStatus.Success)
                        {
                            DataGridViewStatusUpdate(row_idx, "Failed : Connect Failed");
                            return;
                        }
                        // Each task opens its own socket, so parallel tasks never share one.
                        adam_udp = new AdamSocket();
                        adam_udp.SetTimeout(m_iTimeout[2], m_iTimeout[1], m_iTimeout[2]);
                        adam_udp.Connect(AdamType.ADAM500, ip, ProtocolType.Udp);
                        if (DownloadType.Firmware == download_type || DownloadType.BootMode_Firmware == download_type)
                        {
                            // download_type is an out argument here, so each module can end up
                            // with its own command.
                            if (VerifyAdam500FirmFile(ref adam_udp, bin_file, out download_type) == false)
                            {
                                DataGridViewStatusUpdate(row_idx, "Failed : Invalid File");
                                return;
                            }
                        }
                        TlsSecurityMode method;
                        if (UtPasswordUtility.GetTlsSecurityModeEnable(ref adam_udp, out method) == false)
                            method = TlsSecurityMode.Disable;
                        AdamInformation adamInfo = (AdamInformation)m_adamList[info.adamInfoIndex];
                        bool result = false;
                        for (int i = 0; i < 5; ++i)
                        {
                            // ValidatePassword uses the shared m_tlsServer, so calls are
                            // serialized with m_tls_lock. There are up to five tries, one second
                            // apart.
                            lock (m_tls_lock)
                            {
                                result = UtPasswordUtility.ValidatePassword(ref m_tlsServer, adam_udp.GetIP(), adam_udp.AdamSeriesType, method, ref password, adamInfo.PasswordMaxLength, false);
                            }
                            if (result) 
                                break;
                            Thread.Sleep(1000);
                        }
                        if (result == true)
                        {
                            // Normal firmware, boot-mode firmware and configuration each get their
                            // own command, and the configuration command also encodes
                            // isApplyConfigIp.
                            string cmd = string.Empty;
                            if (DownloadType.Firmware == download_type)
                                cmd = "$01DC\r";
                            else if (DownloadType.BootMode_Firmware == download_type)
                                cmd = "$01DB2\r";
                            else if (DownloadType.ConfigurationFile == download_type)
                            {
                                if (info.isApplyConfigIp == true)
                                    cmd = "$01DGC1\r";
                                else
                                    cmd = "$01DGC0\r";
                            }

                            string message;
                            if (adam_udp.AdamTransaction(cmd, out message))
                            {
                                // After the command is accepted, a one-second pause comes before
                                // the transfer.
                                Thread.Sleep(1000);
                                using (FormDownload2 downloader = new FormDownload2(bin_file, ip, true))
                                {
                                    // The percentage is iVal × 100 divided by the file size in
                                    // whole KiB (integer division). With iVal 256 and a
                                    // 524288-byte file, that is 25600 / 512 = 50.00 %. A file
                                    // under 1024 bytes divides by zero in float, giving infinity,
                                    // which the clamp turns into 100.
                                    downloader.UpdateExternalLabPercent = (iVal) =>
                                    {
                                        float fPer = ((float)(iVal * 100)) / ((float)(bin_file.Length / 1024));
                                        fPer = fPer > 100 ? 100 : fPer;
                                        string szPer = "Processing " + fPer.ToString("#0.00") + " %";
                                        DataGridViewStatusUpdate(row_idx, szPer);
                                    };
                                    DataGridViewStatusUpdate(row_idx, "Processing");
                                    // This local only shares the field's name; these tasks never
                                    // touch the field m_ConfigResult that the ADAM6000 timer uses.
                                    bool m_ConfigResult = false;
                                    // ByteArray mode sends the shared in-memory file instead of
                                    // reopening it for each module.
                                    downloader.UpgradeInfoToDevice(ref m_ConfigResult, TransferMode.ByteArray);
                                    if (m_ConfigResult == true)
                                    {
                                        // Counts down twenty seconds in the status cell before
                                        // reporting Finish.
                                        for (int i = 20; i > 0; --i)
                                        {
                                            DataGridViewStatusUpdate(row_idx, string.Format("Upgrading & Restarting ({0}s)", i));
                                            Thread.Sleep(1000);
                                        }
                                        DataGridViewStatusUpdate(row_idx, "Finish");
                                    }
                                    else
                                    {
                                        DataGridViewStatusUpdate(row_idx, "Failed : " + GetErrorMsg(downloader.m_Result));
                                    }
                                }
                            }
                            else
                            {
                                tblyPanelStatus.Visible = false;
                                DataGridViewStatusUpdate(row_idx, "Failed : send cmd");
                            }
                        }
                        else
                        {
                            string strLastErrorMessage = UtPasswordUtility.GetLastErrorMessage();
                            DataGridViewStatusUpdate(row_idx, "Failed : " + strLastErrorMessage);
                        }
                    }
                    finally
                    {
                        // The socket is always closed, whichever step returned early.
                        if (adam_udp != null && adam_udp.Connected)
                            adam_udp.Disconnect();
                        adam_udp = null;
                    }
                });
            }
            finally
            {
                semaphore.Release(); // Free slot
            }
        }

        /// <summary>
        /// Turns an exception into a (row, error) result so Task.WhenAll completes for every row
        /// instead of faulting on the first failure.
        /// </summary>
        private async Task<(int row_idx, Exception error)> Adam500FwUpgradeWrapAsync(int row_idx, byte[] bin_file, DownloadType download_type, SemaphoreSlim semaphore, CancellationToken ct = default)
        {
            try
            {
                await Adam500FwUpgradeAsync(row_idx, bin_file, download_type, semaphore, ct);
                return (row_idx, null);
            }
            catch (System.Exception ex) // Catch all exceptions from DownloadAsync
            {
                return (row_idx, ex); // Return the exception along with the counter
            }
        }

        /// <summary>
        /// Runs the ADAM500 batch. It reads the file once and shares the byte array with every
        /// task, starts one task per row index, and lets the semaphore cap concurrency at 10. A
        /// read failure marks every listed row as failed and returns. Errors returned by the
        /// wrapper are written to their rows after all tasks end.
        /// </summary>
        public async Task Adam500GroupConfigureAsync(DownloadType download_type, List<int> rows_idx, string file_name, CancellationToken ct = default)
        {
            // The semaphore is disposed only after WhenAll has completed, so every task has
            // already released its slot.
            using (var semaphore = new SemaphoreSlim(10, 10))
            {
                byte[] bin_file;
                try
                {
                    bin_file = System.IO.File.ReadAllBytes(file_name);
                }
                catch (System.Exception ex)
                {
                    foreach (int idx in rows_idx)
                        DataGridViewStatusUpdate(idx, "Failed : " + ex.Message);
                    return;
                }
                // Select starts one task per row right away; the semaphore inside each task limits
                // how many proceed at once.
                var results = await Task.WhenAll(rows_idx.Select(idx =>
                    Adam500FwUpgradeWrapAsync(idx, bin_file, download_type, semaphore, ct)));
                foreach (var result in results)
                {
                    if (result.error != null)
                        DataGridViewStatusUpdate(result.row_idx, "Failed : " + result.error.Message);
                }
            }
        }

        /// <summary>
        /// Async void entry point for the ADAM500 path: Configuration maps to ConfigurationFile and
        /// every other option to Firmware. No ConfigureAwait(false) is used here, so the await
        /// resumes on the UI thread and the controls below can be updated directly.
        /// </summary>
        private async void ApplyGroupConfigure500Series()
        {
            DownloadType download_type = DownloadType.Firmware;

            if (rdoBtnConfig.Checked == true)
                download_type = DownloadType.ConfigurationFile;
            
            if (m_ListSchedule.Count > 0)
            {
                await Adam500GroupConfigureAsync(download_type, m_ListSchedule, txtSourcePath.Text.ToString().Trim());
                ButtonTxtInfoUpdate("Apply");
                SwitchUIvisible(true);                
                tblyPanelStatus.Visible = false;    //Hide status panel
                //Refresh module list
                if (rdoBtnConfig.Checked == true)
                        btnRefresh_Click(this, null);
            }
        }

        /// <summary>
        /// State machine for ADAM6000-series runs, one step per 10 ms tick, disabled on entry. A
        /// task start builds the command, ensures the module is reachable, opens a UDP socket,
        /// validates the password with the module and sends the command. SNTP and MQTT then finish
        /// at once; other options start FormDownload2. Polling treats a nonzero m_Result as the
        /// end; failures retry once.
        /// </summary>
        private void timerAdam6000Series_Tick(object sender, EventArgs e)
        {
            timerAdam6000Series.Enabled = false;
            string szPassword;
            AdamInformation adamInfo;
            if (m_ListSchedule.Count > 0)
            {
                //Prepare to start to configure or just finish one communication and will continue to do the next communication
                if (m_configIsRunning == false)
                {
                    if (frmDownload2 != null)
                        frmDownload2.Clear();
                    m_RowIndex = m_ListSchedule[0];
                    DataGridViewFocusOnRow(m_RowIndex);
                    //check ip valid
                    DataGridViewStatusUpdate(m_RowIndex, "Prepare");
                    m_Ip = m_ModuleConfigQueueArray[m_RowIndex].oldIpAddr;
                    szPassword = m_ModuleConfigQueueArray[m_RowIndex].modulePassword;
                    //Initial start
                    InitCommandSet();
                    Ping pingObject = new Ping();
                    PingReply pingReply = pingObject.Send(m_Ip);
                    if (pingReply.Status != IPStatus.Success)   //Microsoft Ipv6 protocol have a bug in this!
                    {
                        for (int i = 1; i < 5; ++i)
                        {
                            pingReply = pingObject.Send(m_Ip);
                            if (pingReply.Status == IPStatus.Success)
                                break;
                            Thread.Sleep(1000);
                        }
                    }
                    if (pingReply.Status != IPStatus.Success)
                    {
                        try
                        {
                            Process proc = new Process();
                            proc.StartInfo.FileName = "arp.exe";
                            proc.StartInfo.Arguments = "-d";
                            proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                            proc.Start();
                        }
                        catch
                        {
                        }
                        IPAddress localAddr = GetLocalIPAddress();
                        if (localAddr != IPAddress.None)
                        {
                            string szFreeIpAddr = string.Empty;
                            IPAddress subnetAddr = GetSubnetMask(localAddr);
                            IPAddress gatewayAddr = GetGatewayAddress();
                            szFreeIpAddr = getFreeIpAddr(localAddr.ToString());
                            m_ModuleConfigQueueArray[m_RowIndex].newIpAddr = szFreeIpAddr;
                            m_ModuleConfigQueueArray[m_RowIndex].newSubnetAddr = subnetAddr.ToString();
                            m_ModuleConfigQueueArray[m_RowIndex].newGatewayAddr = gatewayAddr.ToString();
                            adamInfo = (AdamInformation)m_adamList[m_ModuleConfigQueueArray[m_RowIndex].adamInfoIndex];
                            AdamInformation adamInfoNew = new AdamInformation();
                            adamInfo.CopyTo(ref adamInfoNew);
                            adamInfoNew.EthernetMode = 0;
                            IsValidIP(szFreeIpAddr, ref adamInfoNew);
                            IsValidSubnet(subnetAddr.ToString(), ref adamInfoNew);
                            IsValidGateway(gatewayAddr.ToString(), ref adamInfoNew);
                            //udp set information
                            if (SetAdamInformation(adamInfoNew, true) == false)//revert
                            {
                                m_ModuleConfigQueueArray[m_RowIndex].newIpAddr = m_ModuleConfigQueueArray[m_RowIndex].oldIpAddr;
                                m_ModuleConfigQueueArray[m_RowIndex].newSubnetAddr = m_ModuleConfigQueueArray[m_RowIndex].oldSubnetAddr;
                                m_ModuleConfigQueueArray[m_RowIndex].newGatewayAddr = m_ModuleConfigQueueArray[m_RowIndex].oldGatewayAddr;
                                SetAdamInformation(adamInfo, true);
                            }
                            Thread.Sleep(3000);
                        }
                        else
                        {
                            m_ModuleConfigQueueArray[m_RowIndex].newIpAddr = string.Empty;
                        }
                    }
                    // Each task gets a new socket with timeouts of 1000, 2000 and 1000 ms,
                    // connected to the temporary address when one was applied.
                    if (m_adamUDP != null)
                        m_adamUDP.Disconnect();
                    m_adamUDP = new AdamSocket();
                    m_adamUDP.SetTimeout(m_iTimeout[2], m_iTimeout[1], m_iTimeout[2]);
                    if (m_ModuleConfigQueueArray[m_RowIndex].newIpAddr != string.Empty && m_ModuleConfigQueueArray[m_RowIndex].oldIpAddr != m_ModuleConfigQueueArray[m_RowIndex].newIpAddr)
                        m_Ip = m_ModuleConfigQueueArray[m_RowIndex].newIpAddr;
                    // Every model on this path, the 60xx ones included, is opened as
                    // AdamType.ADAM6200.
                    m_adamUDP.Connect(AdamType.ADAM6200, m_Ip, ProtocolType.Udp);
                    m_ConfigResult = false;
                    TlsSecurityMode method;
                    // If the TLS mode cannot be read, validation proceeds as if TLS were disabled.
                    if (UtPasswordUtility.GetTlsSecurityModeEnable(ref m_adamUDP, out method) == false)
                        method = TlsSecurityMode.Disable;
                    adamInfo = (AdamInformation)m_adamList[m_ModuleConfigQueueArray[m_RowIndex].adamInfoIndex];
                    bool result = false;
                    for (int i = 0; i < 5; ++i)
                    {
                        // Unlike the WISE4000 path, the password is validated with the module
                        // itself, up to five tries one second apart.
                        result = UtPasswordUtility.ValidatePassword(ref m_tlsServer, m_adamUDP.GetIP(), m_adamUDP.AdamSeriesType, method, ref szPassword, adamInfo.PasswordMaxLength, false);
                        if (result) break;
                        Thread.Sleep(1000);
                    }
                    if (result == true)
                    {
                        m_SendCmdOk = false;
                        // The command is sent up to five times, one second apart; m_SendCmdOk ends
                        // true only if one send succeeds.
                        for (int iSendTime = 0; iSendTime < 5; ++iSendTime)
                        {
                            if (ExecuteTaskCommand(m_adamUDP, m_groupConfigCommand) == true)
                            {
                                m_SendCmdOk = true;
                                break;
                            }
                            else
                            {
                                if (iSendTime == 4)
                                    m_SendCmdOk = false;
                                else
                                    Thread.Sleep(1000);
                            }
                        }
                        if (m_SendCmdOk == true)
                        {
                            //If MQTT mode handle not in download process, else download handle binary file.
                            if (!rdoBtnSntpSetTime.Checked && !rdoBtnMqttHost.Checked)
                            {
                                m_configIsRunning = true;
                                if (frmDownload2 != null)
                                    frmDownload2.Clear();
                                // m_usStartIndex, the buffer index the transfer starts from, is
                                // 128 for configuration files and 0 otherwise; 128 is the length
                                // of the header verified at Apply.
                                frmDownload2 = new FormDownload2(m_Ip, true, txtSourcePath.Text.ToString().Trim(), m_usStartIndex);
                                frmDownload2.SetExternalProgressBarMaximumUpdate = SetProgressBarMaximum_ThreadUpdate;
                                frmDownload2.UpdateExternalProgressBar = progressBarUpdate;
                                frmDownload2.UpdateExternalLabPercent = labPercentUpdate;
                                tblyPanelStatus.Visible = true;//Show this unit task status
                                LabelModuleInfoUpdate(UtClass.GetAdam6000ModuleString(m_ModuleConfigQueueArray[m_RowIndex].adam6000Type) + " : " + m_ModuleConfigQueueArray[m_RowIndex].oldIpAddr + "");
                                DataGridViewStatusUpdate(m_RowIndex, "Processing");
                                // m_ConfigResult is passed by ref, and later ticks read it once
                                // m_Result turns nonzero.
                                frmDownload2.UpgradeInfoToDevice(ref m_ConfigResult, TransferMode.FileStream);
                            }
                            else
                            {
                                m_configIsRunning = false;
                                DataGridViewStatusUpdate(m_RowIndex, "Finish");
                                CurrentTaskEnd();
                            }
                        }
                        else
                        {
                            m_configIsRunning = false;
                            tblyPanelStatus.Visible = false;
                            // On a command failure the first time, only retryLimit is bumped,
                            // leaving the row at the head so the next tick starts it again.
                            if (m_ModuleConfigQueueArray[m_RowIndex].retryLimit != 0)
                            {
                                DataGridViewStatusUpdate(m_RowIndex, "Failed : send cmd");
                                CurrentTaskEnd();
                            }
                            else
                            {
                                m_ModuleConfigQueueArray[m_RowIndex].retryLimit = m_ModuleConfigQueueArray[m_RowIndex].retryLimit + 1;
                            }
                        }
                    }
                    else
                    {
                        m_configIsRunning = false;
                        tblyPanelStatus.Visible = false;    //Hide status panel
                        if (m_ModuleConfigQueueArray[m_RowIndex].retryLimit != 0)
                        {
                            string strLastErrorMessage = UtPasswordUtility.GetLastErrorMessage();
                            DataGridViewStatusUpdate(m_RowIndex, "Failed : " + strLastErrorMessage);
                            CurrentTaskEnd();
                        }
                        else
                        {
                            m_ModuleConfigQueueArray[m_RowIndex].retryLimit = m_ModuleConfigQueueArray[m_RowIndex].retryLimit + 1;
                        }
                    }
                    // A module moved to a temporary address is moved back when the password check
                    // or the command failed. result is tested first, so a stale m_SendCmdOk from
                    // an earlier task does not matter when validation failed.
                    if ((result == false || m_SendCmdOk == false) && m_ModuleConfigQueueArray[m_RowIndex].newIpAddr != string.Empty && m_ModuleConfigQueueArray[m_RowIndex].oldIpAddr != m_ModuleConfigQueueArray[m_RowIndex].newIpAddr)
                    {
                        //if revert network information fail, just set focus listvdiew and pick this unit for setting network information
                        adamInfo = (AdamInformation)m_adamList[m_ModuleConfigQueueArray[m_RowIndex].adamInfoIndex];
                        SetAdamInformation(adamInfo, false);
                    }
                    timerAdam6000Series.Enabled = true;
                }
                else
                {
                    try
                    {
                        if (frmDownload2.m_Result != 0)//We use return value != 0 to check upgrade procedure finish
                        {
                            if (m_ModuleConfigQueueArray[m_RowIndex].newIpAddr != string.Empty &&
                                m_ModuleConfigQueueArray[m_RowIndex].oldIpAddr != m_ModuleConfigQueueArray[m_RowIndex].newIpAddr)
                            {
                                if (m_ModuleConfigQueueArray[m_RowIndex].isApplyConfigIp == false)    //restore
                                {
                                    //isApplyIp=false means maybe user configure ip setting in configure file, it should keep the setting in that file.
                                    //or user disable the 'apply configuration ip'
                                    adamInfo = (AdamInformation)m_adamList[m_ModuleConfigQueueArray[m_RowIndex].adamInfoIndex];
                                    SetAdamInformation(adamInfo, true);
                                }
                            }
                            // On success, the progress bar counts 60 steps of 100 ms, six seconds
                            // in all, while the status shows Reseting, then Finish.
                            if (m_ConfigResult == true)
                            {
                                //Wait for reset~~~
                                DataGridViewStatusUpdate(m_RowIndex, "Reseting");
                                SetProgressBarMaximum_ThreadUpdate(60);
                                for (int i = 1; i <= 60; i++)
                                {
                                    Thread.Sleep(100);
                                    progressBarUpdate(i);
                                    labPercentUpdate(i);
                                }
                                DataGridViewStatusUpdate(m_RowIndex, "Finish");
                                CurrentTaskEnd();
                            }
                            else if (m_ModuleConfigQueueArray[m_RowIndex].retryLimit != 0)
                            {
                                //Post fail message and delete this already post task
                                DataGridViewStatusUpdate(m_RowIndex, "Failed : " + GetErrorMsg(frmDownload2.m_Result));
                                CurrentTaskEnd();
                            }
                            else
                            {//post a message and rerty again, and then add retry variable
                                m_ModuleConfigQueueArray[m_RowIndex].retryLimit = m_ModuleConfigQueueArray[m_RowIndex].retryLimit + 1;
                            }
                            m_configIsRunning = false;
                            tblyPanelStatus.Visible = false;    //Hide status panel
                        }
                    }
                    catch
                    {
                        // Any exception while polling is reported on the second failure as a
                        // connection error (-4).
                        m_configIsRunning = false;
                        tblyPanelStatus.Visible = false;    //Hide status panel
                        if (m_ModuleConfigQueueArray[m_RowIndex].retryLimit != 0)
                        {
                            DataGridViewStatusUpdate(m_RowIndex, "Failed : " + GetErrorMsg(-4));    //connection failed
                            CurrentTaskEnd();
                        }
                        else
                        {
                            m_ModuleConfigQueueArray[m_RowIndex].retryLimit = m_ModuleConfigQueueArray[m_RowIndex].retryLimit + 1;
                        }
                    }
                    timerAdam6000Series.Enabled = true;
                }
            }
            else
            {
                // The run is finished. The UI is restored, the socket and FormDownload2 are
                // released, FormWait holds for m_resetMilliSecond, and Configuration runs refresh
                // the module list.
                if (m_configIsRunning == false)
                {
                    timerAdam6000Series.Enabled = false;
                    ButtonTxtInfoUpdate("Apply");
                    SwitchUIvisible(true);
                    tblyPanelStatus.Visible = false;    //Hide status panel
                    if (m_adamUDP != null)
                        m_adamUDP.Disconnect();
                    if (frmDownload2 != null)
                    {
                        frmDownload2.Clear();
                        frmDownload2.Dispose();
                        frmDownload2 = null;
                    }
                    FormWait frmWait = new FormWait(m_resetMilliSecond);
                    frmWait.ShowDialog();
                    frmWait.Dispose();
                    if (rdoBtnConfig.Checked == true)
                        btnRefresh_Click(this, null);     //Refresh module list
                }
                else
                {
                    if (frmDownload2.m_Result != 0)
                    {
                        m_configIsRunning = false;
                        tblyPanelStatus.Visible = false;    //Hide status panel
                        if (m_ModuleConfigQueueArray[m_RowIndex].newIpAddr != string.Empty &&
                            m_ModuleConfigQueueArray[m_RowIndex].oldIpAddr != m_ModuleConfigQueueArray[m_RowIndex].newIpAddr)
                        {
                            if (m_ModuleConfigQueueArray[m_RowIndex].isApplyConfigIp == false)    //restore
                            {
                                //isApplyIp=false means maybe user configure ip setting in configure file, it should keep the setting in that file.
                                //or user disable the 'apply configuration ip'
                                adamInfo = (AdamInformation)m_adamList[m_ModuleConfigQueueArray[m_RowIndex].adamInfoIndex];
                                SetAdamInformation(adamInfo, true);
                            }
                        }
                        if (m_ConfigResult == true)
                            DataGridViewStatusUpdate(m_RowIndex, "Finish");
                        else
                            DataGridViewStatusUpdate(m_RowIndex, "Failed : " + GetErrorMsg(frmDownload2.m_Result));
                    }
                    timerAdam6000Series.Enabled = true;
                }
            }
        }
        /// <summary>
        /// Builds m_groupConfigCommand for the head row from the checked option and resets
        /// m_usStartIndex to 0. Configuration is the exception: it starts at 128 and sends a
        /// command chosen by the row's isApplyConfigIp.
        /// </summary>
        private void InitCommandSet()
        {
            m_usStartIndex = 0;
            if (rdoBtnFirmware.Checked == true)
                m_groupConfigCommand = new GroupConfigCommand()
                {
                    Type = GroupConfigType.General,
                    CommandStr = "$01D\r"
                };
            else if (rdoBtnX509Ca.Checked == true)
                m_groupConfigCommand = new GroupConfigCommand()
                {
                    Type = GroupConfigType.General,
                    CommandStr = "$01DX\r"
                };
            else if (rdoBtnAioFirmware.Checked == true)
                m_groupConfigCommand = new GroupConfigCommand()
                {
                    Type = GroupConfigType.General,
                    CommandStr = "$01DA\r"
                };
            else if (rdoBtnHtmlFile.Checked == true)
                m_groupConfigCommand = new GroupConfigCommand()
                {
                    Type = GroupConfigType.General,
                    CommandStr = "$01D2\r"
                };
            else if (rdoBtnConfig.Checked == true)
            {
                //Offset index 128
                m_usStartIndex = 128;
                if (m_ModuleConfigQueueArray[m_RowIndex].isApplyConfigIp == true)
                    //Apply Factory Default IP:Enable
                    m_groupConfigCommand = new GroupConfigCommand()
                    {
                        Type = GroupConfigType.General,
                        CommandStr = "$01DGC1\r"
                    };
                else
                    //Apply Factory Default IP:Disable
                    m_groupConfigCommand = new GroupConfigCommand()
                    {
                        Type = GroupConfigType.General,
                        CommandStr = "$01DGC0\r"
                    };
            }
            else if (rdoBtnSntpSetTime.Checked == true)
            {
                // SNTP sends the current time in UTC in "s" format (yyyy-MM-ddTHH:mm:ss) followed
                // by Z, after the #01TM prefix.
                string szDateTimeFormat;
                DateTime timeInfo = DateTime.Now;
                szDateTimeFormat = string.Format("{0}Z", timeInfo.ToUniversalTime().ToString("s"));
                m_groupConfigCommand = new GroupConfigCommand()
                {
                    Type = GroupConfigType.General,
                    CommandStr = "#01TM" + szDateTimeFormat + "\r"
                };
            }
            else if (rdoBtnMqttHost.Checked == true)
            {
                m_groupConfigCommand = new GroupConfigCommand();
                m_groupConfigCommand.Type = GroupConfigType.MqttHost;
                // MQTT values come from the live grid row, not the snapshot. The grid cannot be
                // edited during a run because its group box is disabled.
                string szHostIpPort = Convert.ToString(dgViewModuleList.Rows[m_RowIndex].Cells[m_ClmMqttHost].Value);
                string szUserName = Convert.ToString(dgViewModuleList.Rows[m_RowIndex].Cells[m_ClmMqttUserName].Value);
                string szPassword = Convert.ToString(dgViewModuleList.Rows[m_RowIndex].Cells[m_ClmMqttPassword].Value);
                m_groupConfigCommand = new GroupConfigCommand()
                {
                    Type = GroupConfigType.MqttHost,
                    Parameters = new Dictionary<string, string>()
                    {
                        ["domain"] = szHostIpPort,
                        ["username"] = szUserName,
                        ["password"] = szPassword
                    }
                };
            }
        }

        /// <summary>
        /// Resets the bar value to 0, the minimum to 0 and the label to "0%" before taking the new
        /// maximum. Calls from other threads are re-invoked on the bar's thread.
        /// </summary>
        private void SetProgressBarMaximum_ThreadUpdate(int iMax)
        {
            if (this.progressBar1.InvokeRequired)
                this.progressBar1.Invoke(
                    new SetProgressBarMaximumCallback(SetProgressBarMaximum_ThreadUpdate),
                    new object[] { iMax });
            else
            {
                this.labelPercent.Text = "0%";
                this.progressBar1.Value = 0;
                this.progressBar1.Minimum = 0;
                this.progressBar1.Maximum = iMax;
            }
        }

        /// <summary>
        /// Clamps values above Maximum. The HTTP helper reports bytes sent, and the ADAM6000 timer
        /// reports 1 to 60.
        /// </summary>
        private void progressBarUpdate(int iVal)
        {
            if (this.progressBar1.InvokeRequired)
                this.progressBar1.Invoke(
                    new progressBarCallback(progressBarUpdate),
                    new object[] { iVal });
            else
            {
                if (iVal > this.progressBar1.Maximum)
                    this.progressBar1.Value = this.progressBar1.Maximum;
                else
                    this.progressBar1.Value = iVal;
            }
        }

        /// <summary>
        /// Shows iVal as a percentage of the bar's Maximum: 512 out of 2048 shows 25.00 %. iVal *
        /// 100 is an int product, so values above about 21.4 million wrap before the division. A
        /// Maximum of 0 gives infinity or NaN rather than an exception because the division is in
        /// float.
        /// </summary>
        private void labPercentUpdate(int iVal)
        {
            if (this.labelPercent.InvokeRequired)
                this.labelPercent.Invoke(
                    new labPercentCallback(labPercentUpdate),
                    new object[] { iVal });
            else
            {
                float fPer = ((float)(iVal * 100)) / ((float)progressBar1.Maximum);
                labelPercent.Text = fPer.ToString("#0.00") + " %";
                labelPercent.Update();
            }
        }

        /// <summary>
        /// Writes status text to column 1 and colours the cell by substring, tested in order:
        /// Processing is yellow, any failed or error text is red, Finish is green, and anything
        /// else is yellow. Invoke is synchronous, so worker threads wait until the UI thread has
        /// applied the change.
        /// </summary>
        private void dataGridViewStatusUpdate(int iRow, string iVal)
        {
            if (this.dgViewModuleList.InvokeRequired)
                this.dgViewModuleList.Invoke(
                    new dataGridViewUpdateInfoCallback(dataGridViewStatusUpdate),
                    new object[] { iRow, iVal });
            else
            {
                this.dgViewModuleList.Rows[iRow].Cells[1].Value = iVal;
                if (iVal.Contains("Processing"))
                    dgViewModuleList.Rows[iRow].Cells[1].Style.BackColor = Color.Yellow;
                else if (iVal.Contains("Failed") || iVal.Contains("failed") || iVal.Contains("Error") || iVal.Contains("error"))
                    dgViewModuleList.Rows[iRow].Cells[1].Style.BackColor = Color.Red;
                else if (iVal.Contains("Finish"))
                    dgViewModuleList.Rows[iRow].Cells[1].Style.BackColor = Color.LightGreen;
                else
                    dgViewModuleList.Rows[iRow].Cells[1].Style.BackColor = Color.Yellow;
                this.dgViewModuleList.Update();
            }
        }

        /// <summary>
        /// Setting CurrentCell brings the row into view and can raise SelectionChanged, which
        /// reruns the click logic.
        /// </summary>
        private void dataGridViewFocusOnIndexRow(int iRow)
        {
            if (this.dgViewModuleList.InvokeRequired)
                this.dgViewModuleList.Invoke(
                    new dataGridViewFocusOnRowCallback(dataGridViewFocusOnIndexRow),
                    new object[] { iRow });
            else
            {
                this.dgViewModuleList.CurrentCell = dgViewModuleList.Rows[iRow].Cells[0];
                this.dgViewModuleList.Update();
            }
        }

        private void labelModuleInfoStringUpdate(string iVal)
        {
            if (this.labelModuleInfo.InvokeRequired)
                this.labelModuleInfo.Invoke(
                    new labelModuleInfoCallback(labelModuleInfoStringUpdate),
                    new object[] { iVal });
            else
            {
                labelModuleInfo.Text = iVal;
                labelModuleInfo.Update();
            }
        }

        private void buttonTxtInfoStringUpdate(string iVal)
        {
            if (this.btnApply.InvokeRequired)
                this.btnApply.Invoke(
                    new buttonTxtInfoCallback(buttonTxtInfoStringUpdate),
                    new object[] { iVal });
            else
            {
                btnApply.Text = iVal;
                btnApply.Update();
            }

        }

        /// <summary>
        /// The filter comes from the option selected last; the chosen path is only checked when
        /// Apply is pressed.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Filter = m_FileFilter;
            openFileDialog1.FilterIndex = 1;
            openFileDialog1.RestoreDirectory = true;
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
                txtSourcePath.Text = openFileDialog1.FileName;
        }

        /// <summary>
        /// Masks the password column for display only; the cell Value keeps the real text used for
        /// validation and upload.
        /// </summary>
        private void dgViewModuleList_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            //Hide password with *
            if (e.ColumnIndex != -1 && dgViewModuleList.Columns[e.ColumnIndex].Name == "clmPwd")
            {
                if (e.Value != null)
                {
                    string dispStr = new string('*', e.Value.ToString().Length);
                    e.Value = dispStr;
                }
            }
        }

        /// <summary>
        /// Keeps a reference to the text editing control and hooks KeyPress so per-column length
        /// limits apply. The same control serves all text columns, so PasswordChar is set for index
        /// 6 (password) and cleared for the others.
        /// </summary>
        private void dgViewModuleList_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (e.Control.GetType() == typeof(DataGridViewTextBoxEditingControl))
            {
                dgViewTxtBoxControl = e.Control as DataGridViewTextBoxEditingControl;
                if (dgViewTxtBoxControl != null)
                    dgViewTxtBoxControl.KeyPress += new KeyPressEventHandler(TextBoxCellEditControlKeyPress);
                //private setting of password
                int iCellIndex = dgViewModuleList.CurrentCell.ColumnIndex;
                int iRowIndex = dgViewModuleList.CurrentCell.RowIndex;
                TextBox tb = (TextBox)e.Control;
                if (iCellIndex == 6)
                    tb.PasswordChar = '*';
                else
                    tb.PasswordChar = '\0';
            }
        }

        /// <summary>
        /// Sets the editing box's MaxLength per column (password 8, MQTT host 22, user 80, MQTT
        /// password 30). It shows the matching apply-to-all button when there is more than one row.
        /// Index 7 reaches the host branch only in MQTT mode, because the config-IP column at 7
        /// uses a check box, not this text control.
        /// </summary>
        private void TextBoxCellEditControlKeyPress(object sender, KeyPressEventArgs e)
        {
            int iCellIndex = dgViewModuleList.CurrentCell.ColumnIndex;
            if(iCellIndex == m_ClmPassword)     // Password
            {
                dgViewTxtBoxControl.MaxLength = 8;
                if (dgViewModuleList.Rows.Count > 1)
                {
                    btnApplyPwAll.Visible = true;
                }
                else
                {
                    btnApplyPwAll.Visible = false;
                }
            }
            else if (iCellIndex == m_ClmMqttHost)      // host ip port
            {
                dgViewTxtBoxControl.MaxLength = 22;
                if (dgViewModuleList.Rows.Count > 1)
                {
                    btnApplyMqttHostAll.Visible = true;
                }
                else
                {
                    btnApplyMqttHostAll.Visible = false;
                }
            }
            else if (iCellIndex == m_ClmMqttUserName)      // host user name
            {
                dgViewTxtBoxControl.MaxLength = 80;
                if (dgViewModuleList.Rows.Count > 1)
                {
                    btnApplyMqttHostAll.Visible = true;
                }
                else
                {
                    btnApplyMqttHostAll.Visible = false;
                }
            }
            else if (iCellIndex == m_ClmMqttPassword)      // host user password
            {
                dgViewTxtBoxControl.MaxLength = 30;
                if (dgViewModuleList.Rows.Count > 1)
                {
                    btnApplyMqttHostAll.Visible = true;
                }
                else
                {
                    btnApplyMqttHostAll.Visible = false;
                }
            }
        }

        /// <summary>
        /// After an edit, shows Apply password to all when the edited password is non-empty, and
        /// Apply MQTT Host to all when any MQTT field of the current row has text. With a single
        /// row, all bulk controls are hidden.
        /// </summary>
        private void dgViewModuleList_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (dgViewModuleList.Rows.Count > 1)
            {
                if (e.ColumnIndex != -1)
                {
                    if (dgViewModuleList.Columns[e.ColumnIndex].Name == "clmPwd")        // Password
                    {
                        if (dgViewModuleList.Rows[e.RowIndex].Cells[e.ColumnIndex].Value != null && dgViewModuleList.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString().Trim() != string.Empty)
                        {
                            btnApplyPwAll.Visible = true;
                        }
                        else
                        {
                            btnApplyPwAll.Visible = false;
                        }
                    }
                    else if (dgViewModuleList.Columns[e.ColumnIndex].Name == MqttHostIPColumnName)   // host ip port
                    {
                        if (isCellValueEmpty(m_ClmMqttHost) && isCellValueEmpty(m_ClmMqttUserName) && isCellValueEmpty(m_ClmMqttPassword))
                        {
                            btnApplyMqttHostAll.Visible = false;
                        }
                        else
                        {
                            btnApplyMqttHostAll.Visible = true;
                        }
                    }
                }
                if (rdoBtnConfig.Checked == true)
                    cbxAllConfigIp.Visible = true;
                else
                    cbxAllConfigIp.Visible = false;
            }
            else
            {
                btnApplyPwAll.Visible = false;
                cbxAllConfigIp.Visible = false;
                btnApplyMqttHostAll.Visible = false;
            }
        }

        /// <summary>
        /// Returns true when the current row's cell is null or only whitespace; there must be a
        /// current row.
        /// </summary>
        private bool isCellValueEmpty(int columnIndex)
        {
            if (dgViewModuleList.CurrentRow.Cells[columnIndex].Value != null && dgViewModuleList.CurrentRow.Cells[columnIndex].Value.ToString().Trim() != string.Empty)
            {
                return false;
            }
            else
            {
                return true;
            }
        }


        /// <summary>
        /// Recomputes which bulk controls are visible for the current row, only when there are two
        /// or more rows. Cells.Count &gt; 7 is tested before column 7's name is read, so that
        /// column is known to exist.
        /// </summary>
        private void dgViewModuleList_Click(object sender, EventArgs e)
        {
            if (dgViewModuleList.Rows.Count > 1)
            {
                //Check password case
                if (dgViewModuleList.CurrentRow.Cells[m_ClmPassword].Value != null && dgViewModuleList.CurrentRow.Cells[m_ClmPassword].Value.ToString().Trim() != string.Empty)
                {
                    btnApplyPwAll.Visible = true;
                }
                else
                {
                    btnApplyPwAll.Visible = false;
                }

                //Check host IP Port
                if (dgViewModuleList.CurrentRow.Cells.Count > 7 && dgViewModuleList.Columns[m_ClmMqttHost].Name == MqttHostIPColumnName)
                {
                    if (isCellValueEmpty(m_ClmMqttHost) && isCellValueEmpty(m_ClmMqttUserName) && isCellValueEmpty(m_ClmMqttPassword))
                    {
                        btnApplyMqttHostAll.Visible = false;
                    }
                    else
                    {
                        btnApplyMqttHostAll.Visible = true;
                    }
                }
                if (rdoBtnConfig.Checked == true)
                    cbxAllConfigIp.Visible = true;
                else
                    cbxAllConfigIp.Visible = false;
            }
            else
            {
                btnApplyPwAll.Visible = false;
                cbxAllConfigIp.Visible = false;
                btnApplyMqttHostAll.Visible = false;
            }
        }

        private void btnApplyPwAll_Click(object sender, EventArgs e)
        {
            ApplyColumnDataToAllRow(m_ClmPassword);
        }

        private void btnApplyAllConfigIp_Click(object sender, EventArgs e)
        {
            for (int i=0; i<dgViewModuleList.Rows.Count;++i)
                dgViewModuleList.Rows[i].Cells[m_ClmApplyConfigIp].Value = true;
        }

        private void btnClearAllConfigIp_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < dgViewModuleList.Rows.Count; ++i)
                dgViewModuleList.Rows[i].Cells[m_ClmApplyConfigIp].Value = false;
        }

        /// <summary>
        /// Keeps the bulk controls in step with keyboard selection as well as clicks.
        /// </summary>
        private void dgViewModuleList_SelectionChanged(object sender, EventArgs e)
        {
            dgViewModuleList_Click(this, null);
        }

        /// <summary>
        /// Writes the check state into column 7 of every row. ColumnCount &gt;= 8 ensures the
        /// column exists, and the box is shown only in Configuration mode.
        /// </summary>
        private void cbxAllConfigIp_CheckedChanged(object sender, EventArgs e)
        {
            if (dgViewModuleList.ColumnCount >= 8)
            {
                for (int i = 0; i < dgViewModuleList.Rows.Count; ++i)
                    dgViewModuleList.Rows[i].Cells[m_ClmApplyConfigIp].Value = cbxAllConfigIp.Checked;
            }
        }

        /// <summary>
        /// Read-only join cells, which belong to duplicate-IP rows, keep their unchecked state.
        /// </summary>
        private void cbxSelectAllModule_CheckedChanged(object sender, EventArgs e)
        {
            DataGridViewCell cell;
            for (int i = 0; i < dgViewModuleList.Rows.Count; ++i)
            {
                cell = dgViewModuleList.Rows[i].Cells[0];
                if ((cell as DataGridViewCheckBoxCell).ReadOnly == false)
                    cell.Value = cbxSelectAllModule.Checked;
            }
        }

        /// <summary>
        /// Each of the three fields is copied only when the current row's value is non-empty, so an
        /// empty field leaves the other rows as they were.
        /// </summary>
        private void btnApplyMqttHostAll_Click(object sender, EventArgs e)
        {
            ApplyColumnDataToAllRow(m_ClmMqttHost);
            ApplyColumnDataToAllRow(m_ClmMqttUserName);
            ApplyColumnDataToAllRow(m_ClmMqttPassword);
        }
        /// <summary>
        /// Apply the specify column data to all rows
        /// </summary>
        /// <param name="iColumnIndex"></param>
        private void ApplyColumnDataToAllRow(int iColumnIndex)
        {
            if (dgViewModuleList.CurrentRow.Cells[iColumnIndex].Value != null && dgViewModuleList.CurrentRow.Cells[iColumnIndex].Value.ToString().Trim() != string.Empty)
            {
                for (int i = 0; i < dgViewModuleList.Rows.Count; ++i)
                {
                    dgViewModuleList.Rows[i].Cells[iColumnIndex].Value = dgViewModuleList.CurrentRow.Cells[iColumnIndex].Value.ToString();
                }
            }
        }

        /// <summary>
        /// Clears all MQTT cells first, then reads each module's settings through its IP cell, in
        /// row order. The first failure shows a 1-based row number and stops, leaving later rows
        /// empty.
        /// </summary>
        private void btnReadBackMqttHost_Click(object sender, EventArgs e)
        {
            int iRowCount = dgViewModuleList.RowCount;
            string szIPv4Address = string.Empty;
            string szHostIpPort;
            string szUserName;
            string szPassword;

            for (int i = 0; i < iRowCount; i++)
            {
                dgViewModuleList.Rows[i].Cells[m_ClmMqttHost].Value = string.Empty;
                dgViewModuleList.Rows[i].Cells[m_ClmMqttUserName].Value = string.Empty;
                dgViewModuleList.Rows[i].Cells[m_ClmMqttPassword].Value = string.Empty;
            }

            for (int i = 0; i < iRowCount; i++)
            {
                szIPv4Address = dgViewModuleList.Rows[i].Cells[m_ClmIpAddress].Value.ToString();
                if (ReadBackMqttHostInfo(szIPv4Address, out szHostIpPort, out szUserName, out szPassword))
                {
                    dgViewModuleList.Rows[i].Cells[m_ClmMqttHost].Value = szHostIpPort;
                    dgViewModuleList.Rows[i].Cells[m_ClmMqttUserName].Value = szUserName;
                    dgViewModuleList.Rows[i].Cells[m_ClmMqttPassword].Value = szPassword;
                }
                else
                {
                    MessageBox.Show("Read back mqtt host infomation failed at row " + (i + 1).ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
        }

        /// <summary>
        /// Opens a fresh UDP socket to szIpAddr and reads the domain, user name and password from
        /// MQTT channel 0, stopping at the first failure. It then disconnects and sets m_adamUDP to
        /// null so the next user creates its own socket.
        /// </summary>
        private bool ReadBackMqttHostInfo(string szIpAddr, out string szHostIpPort, out string szUserName, out string szPassword)
        {
            bool bRet = true;
            szHostIpPort = string.Empty;
            szUserName = string.Empty;
            szPassword = string.Empty;

            if (m_adamUDP != null)
                m_adamUDP.Disconnect();
            m_adamUDP = new AdamSocket();
            m_adamUDP.SetTimeout(m_iTimeout[2], m_iTimeout[1], m_iTimeout[2]);
            if (m_adamUDP.Connect(AdamType.ADAM6200, szIpAddr, ProtocolType.Udp))
            {
                AdamMqttConfig mqttConfig = new AdamMqttConfig(m_adamUDP);
                if (mqttConfig.GetDomainName(0, out szHostIpPort) == false)
                    bRet = false;
                else if (mqttConfig.GetUserName(0, out szUserName) == false)
                    bRet = false;
                else if (mqttConfig.GetPassword(0, out szPassword) == false)
                    bRet = false;
                m_adamUDP.Disconnect();
            }
            m_adamUDP = null;

            return bRet;
        }

        /// <summary>
        /// Releases the FormDownload2 instance, the HTTP helper and the UDP socket when the dialog
        /// closes.
        /// </summary>
        private void FormGroupConfig_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (frmDownload2 != null)
            {
                frmDownload2.Clear();
                frmDownload2.Dispose();
                frmDownload2 = null;
            }

            if (m_HttpUploadFileHelper != null)
            {
                m_HttpUploadFileHelper.Clear();
                m_HttpUploadFileHelper = null;
            }

            if (m_adamUDP != null)
            {
                m_adamUDP.Disconnect();
                m_adamUDP = null;
            }
        }

        /// <summary>
        /// Standard designer disposal: components, which include both timers, are disposed before
        /// the base Form cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Designer-built layout. The grid's seven columns are added in the order the m_Clm*
        /// constants assume, and both timers use a 10 ms interval. Each event hook is attached
        /// after that control's initial values, so rdoBtnFirmware.Checked = true does not raise its
        /// handler here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormGroupConfig));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.gpBoxModuleOnline = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel7 = new System.Windows.Forms.TableLayoutPanel();
            this.dgViewModuleList = new System.Windows.Forms.DataGridView();
            this.clmJoin = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.clmStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmModel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmMacAddr = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmDeviceName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmIpAddr = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmPwd = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.fwLyBtnPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.cbxSelectAllModule = new System.Windows.Forms.CheckBox();
            this.cbxAllConfigIp = new System.Windows.Forms.CheckBox();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.btnApplyPwAll = new System.Windows.Forms.Button();
            this.btnApplyMqttHostAll = new System.Windows.Forms.Button();
            this.btnReadBackMqttHost = new System.Windows.Forms.Button();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            this.gpBoxSelectModule = new System.Windows.Forms.GroupBox();
            this.cbxModuleType = new System.Windows.Forms.ComboBox();
            this.gpBoxSource = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel6 = new System.Windows.Forms.TableLayoutPanel();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.txtSourcePath = new System.Windows.Forms.TextBox();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.gpBoxSelectSeries = new System.Windows.Forms.GroupBox();
            this.cbxModuleSeries = new System.Windows.Forms.ComboBox();
            this.gpBoxConfigOption = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.rdoBtnFirmware = new System.Windows.Forms.RadioButton();
            this.rdoBtnAioFirmware = new System.Windows.Forms.RadioButton();
            this.rdoBtnConfig = new System.Windows.Forms.RadioButton();
            this.rdoBtnHtmlFile = new System.Windows.Forms.RadioButton();
            this.rdoBtnX509Ca = new System.Windows.Forms.RadioButton();
            this.rdoBtnSntpSetTime = new System.Windows.Forms.RadioButton();
            this.rdoBtnMqttHost = new System.Windows.Forms.RadioButton();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.btnApply = new System.Windows.Forms.Button();
            this.btnExit = new System.Windows.Forms.Button();
            this.tblyPanelStatus = new System.Windows.Forms.TableLayoutPanel();
            this.labelPercent = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.labelModuleInfo = new System.Windows.Forms.Label();
            this.timerAdam6000Series = new System.Windows.Forms.Timer(this.components);
            this.timerWise4000Series = new System.Windows.Forms.Timer(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            this.gpBoxModuleOnline.SuspendLayout();
            this.tableLayoutPanel7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgViewModuleList)).BeginInit();
            this.fwLyBtnPanel.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.tableLayoutPanel5.SuspendLayout();
            this.gpBoxSelectModule.SuspendLayout();
            this.gpBoxSource.SuspendLayout();
            this.tableLayoutPanel6.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.gpBoxSelectSeries.SuspendLayout();
            this.gpBoxConfigOption.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.tblyPanelStatus.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.gpBoxModuleOnline, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel4, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel3, 0, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 140F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 47F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 6F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(784, 474);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // gpBoxModuleOnline
            // 
            this.gpBoxModuleOnline.Controls.Add(this.tableLayoutPanel7);
            this.gpBoxModuleOnline.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gpBoxModuleOnline.Location = new System.Drawing.Point(3, 143);
            this.gpBoxModuleOnline.Name = "gpBoxModuleOnline";
            this.gpBoxModuleOnline.Size = new System.Drawing.Size(778, 275);
            this.gpBoxModuleOnline.TabIndex = 2;
            this.gpBoxModuleOnline.TabStop = false;
            this.gpBoxModuleOnline.Text = "Module Online :";
            // 
            // tableLayoutPanel7
            // 
            this.tableLayoutPanel7.ColumnCount = 1;
            this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel7.Controls.Add(this.dgViewModuleList, 0, 0);
            this.tableLayoutPanel7.Controls.Add(this.fwLyBtnPanel, 0, 1);
            this.tableLayoutPanel7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel7.Location = new System.Drawing.Point(3, 16);
            this.tableLayoutPanel7.Name = "tableLayoutPanel7";
            this.tableLayoutPanel7.RowCount = 2;
            this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 47F));
            this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel7.Size = new System.Drawing.Size(772, 256);
            this.tableLayoutPanel7.TabIndex = 1;
            // 
            // dgViewModuleList
            // 
            this.dgViewModuleList.AllowUserToAddRows = false;
            this.dgViewModuleList.AllowUserToDeleteRows = false;
            this.dgViewModuleList.AllowUserToResizeRows = false;
            this.dgViewModuleList.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgViewModuleList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgViewModuleList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clmJoin,
            this.clmStatus,
            this.clmModel,
            this.clmMacAddr,
            this.clmDeviceName,
            this.clmIpAddr,
            this.clmPwd});
            this.dgViewModuleList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgViewModuleList.Location = new System.Drawing.Point(3, 3);
            this.dgViewModuleList.Name = "dgViewModuleList";
            this.dgViewModuleList.RowTemplate.Height = 24;
            this.dgViewModuleList.Size = new System.Drawing.Size(766, 203);
            this.dgViewModuleList.TabIndex = 0;
            this.dgViewModuleList.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgViewModuleList_CellEndEdit);
            this.dgViewModuleList.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgViewModuleList_CellFormatting);
            this.dgViewModuleList.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dgViewModuleList_EditingControlShowing);
            this.dgViewModuleList.SelectionChanged += new System.EventHandler(this.dgViewModuleList_SelectionChanged);
            this.dgViewModuleList.Click += new System.EventHandler(this.dgViewModuleList_Click);
            // 
            // clmJoin
            // 
            this.clmJoin.FillWeight = 40F;
            this.clmJoin.HeaderText = "";
            this.clmJoin.Name = "clmJoin";
            // 
            // clmStatus
            // 
            this.clmStatus.FillWeight = 55F;
            this.clmStatus.HeaderText = "Status";
            this.clmStatus.Name = "clmStatus";
            this.clmStatus.ReadOnly = true;
            // 
            // clmModel
            // 
            this.clmModel.FillWeight = 80F;
            this.clmModel.HeaderText = "Model";
            this.clmModel.Name = "clmModel";
            this.clmModel.ReadOnly = true;
            // 
            // clmMacAddr
            // 
            this.clmMacAddr.HeaderText = "MAC Address";
            this.clmMacAddr.Name = "clmMacAddr";
            this.clmMacAddr.ReadOnly = true;
            // 
            // clmDeviceName
            // 
            this.clmDeviceName.HeaderText = "Device Name";
            this.clmDeviceName.Name = "clmDeviceName";
            this.clmDeviceName.ReadOnly = true;
            // 
            // clmIpAddr
            // 
            this.clmIpAddr.HeaderText = "IP Address";
            this.clmIpAddr.Name = "clmIpAddr";
            this.clmIpAddr.ReadOnly = true;
            // 
            // clmPwd
            // 
            this.clmPwd.HeaderText = "Password";
            this.clmPwd.MaxInputLength = 8;
            this.clmPwd.Name = "clmPwd";
            // 
            // fwLyBtnPanel
            // 
            this.fwLyBtnPanel.Controls.Add(this.cbxSelectAllModule);
            this.fwLyBtnPanel.Controls.Add(this.cbxAllConfigIp);
            this.fwLyBtnPanel.Controls.Add(this.btnRefresh);
            this.fwLyBtnPanel.Controls.Add(this.btnApplyPwAll);
            this.fwLyBtnPanel.Controls.Add(this.btnApplyMqttHostAll);
            this.fwLyBtnPanel.Controls.Add(this.btnReadBackMqttHost);
            this.fwLyBtnPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fwLyBtnPanel.Location = new System.Drawing.Point(3, 212);
            this.fwLyBtnPanel.Name = "fwLyBtnPanel";
            this.fwLyBtnPanel.Size = new System.Drawing.Size(766, 41);
            this.fwLyBtnPanel.TabIndex = 1;
            // 
            // cbxSelectAllModule
            // 
            this.cbxSelectAllModule.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxSelectAllModule.AutoSize = true;
            this.cbxSelectAllModule.Location = new System.Drawing.Point(3, 10);
            this.cbxSelectAllModule.Name = "cbxSelectAllModule";
            this.cbxSelectAllModule.Size = new System.Drawing.Size(106, 18);
            this.cbxSelectAllModule.TabIndex = 7;
            this.cbxSelectAllModule.Text = "Select all module";
            this.cbxSelectAllModule.UseVisualStyleBackColor = true;
            this.cbxSelectAllModule.CheckedChanged += new System.EventHandler(this.cbxSelectAllModule_CheckedChanged);
            // 
            // cbxAllConfigIp
            // 
            this.cbxAllConfigIp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxAllConfigIp.AutoSize = true;
            this.cbxAllConfigIp.Location = new System.Drawing.Point(115, 10);
            this.cbxAllConfigIp.Name = "cbxAllConfigIp";
            this.cbxAllConfigIp.Size = new System.Drawing.Size(115, 18);
            this.cbxAllConfigIp.TabIndex = 6;
            this.cbxAllConfigIp.Text = "Enable all config IP";
            this.cbxAllConfigIp.UseVisualStyleBackColor = true;
            this.cbxAllConfigIp.Visible = false;
            this.cbxAllConfigIp.CheckedChanged += new System.EventHandler(this.cbxAllConfigIp_CheckedChanged);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Location = new System.Drawing.Point(236, 3);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(74, 33);
            this.btnRefresh.TabIndex = 2;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // btnApplyPwAll
            // 
            this.btnApplyPwAll.Location = new System.Drawing.Point(316, 3);
            this.btnApplyPwAll.Name = "btnApplyPwAll";
            this.btnApplyPwAll.Size = new System.Drawing.Size(130, 33);
            this.btnApplyPwAll.TabIndex = 3;
            this.btnApplyPwAll.Text = "Apply password to all";
            this.btnApplyPwAll.UseVisualStyleBackColor = true;
            this.btnApplyPwAll.Visible = false;
            this.btnApplyPwAll.Click += new System.EventHandler(this.btnApplyPwAll_Click);
            // 
            // btnApplyMqttHostAll
            // 
            this.btnApplyMqttHostAll.Location = new System.Drawing.Point(452, 3);
            this.btnApplyMqttHostAll.Name = "btnApplyMqttHostAll";
            this.btnApplyMqttHostAll.Size = new System.Drawing.Size(130, 33);
            this.btnApplyMqttHostAll.TabIndex = 3;
            this.btnApplyMqttHostAll.Text = "Apply MQTT Host to all";
            this.btnApplyMqttHostAll.UseVisualStyleBackColor = true;
            this.btnApplyMqttHostAll.Visible = false;
            this.btnApplyMqttHostAll.Click += new System.EventHandler(this.btnApplyMqttHostAll_Click);
            // 
            // btnReadBackMqttHost
            // 
            this.btnReadBackMqttHost.Location = new System.Drawing.Point(588, 3);
            this.btnReadBackMqttHost.Name = "btnReadBackMqttHost";
            this.btnReadBackMqttHost.Size = new System.Drawing.Size(127, 33);
            this.btnReadBackMqttHost.TabIndex = 8;
            this.btnReadBackMqttHost.Text = "Read Back MQTT Host";
            this.btnReadBackMqttHost.UseVisualStyleBackColor = true;
            this.btnReadBackMqttHost.Click += new System.EventHandler(this.btnReadBackMqttHost_Click);
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.ColumnCount = 1;
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel4.Controls.Add(this.tableLayoutPanel5, 0, 1);
            this.tableLayoutPanel4.Controls.Add(this.flowLayoutPanel2, 0, 0);
            this.tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel4.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 2;
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 64F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 70F));
            this.tableLayoutPanel4.Size = new System.Drawing.Size(778, 134);
            this.tableLayoutPanel4.TabIndex = 3;
            // 
            // tableLayoutPanel5
            // 
            this.tableLayoutPanel5.ColumnCount = 2;
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 140F));
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel5.Controls.Add(this.gpBoxSelectModule, 0, 0);
            this.tableLayoutPanel5.Controls.Add(this.gpBoxSource, 1, 0);
            this.tableLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel5.Location = new System.Drawing.Point(3, 67);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            this.tableLayoutPanel5.RowCount = 1;
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel5.Size = new System.Drawing.Size(772, 64);
            this.tableLayoutPanel5.TabIndex = 1;
            // 
            // gpBoxSelectModule
            // 
            this.gpBoxSelectModule.Controls.Add(this.cbxModuleType);
            this.gpBoxSelectModule.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gpBoxSelectModule.Location = new System.Drawing.Point(3, 3);
            this.gpBoxSelectModule.Name = "gpBoxSelectModule";
            this.gpBoxSelectModule.Size = new System.Drawing.Size(134, 58);
            this.gpBoxSelectModule.TabIndex = 0;
            this.gpBoxSelectModule.TabStop = false;
            this.gpBoxSelectModule.Text = "Select I/O module";
            // 
            // cbxModuleType
            // 
            this.cbxModuleType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbxModuleType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxModuleType.FormattingEnabled = true;
            this.cbxModuleType.Location = new System.Drawing.Point(3, 16);
            this.cbxModuleType.Name = "cbxModuleType";
            this.cbxModuleType.Size = new System.Drawing.Size(128, 22);
            this.cbxModuleType.TabIndex = 0;
            this.cbxModuleType.SelectedIndexChanged += new System.EventHandler(this.cbxModuleType_SelectedIndexChanged);
            // 
            // gpBoxSource
            // 
            this.gpBoxSource.Controls.Add(this.tableLayoutPanel6);
            this.gpBoxSource.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gpBoxSource.Location = new System.Drawing.Point(143, 3);
            this.gpBoxSource.Name = "gpBoxSource";
            this.gpBoxSource.Size = new System.Drawing.Size(626, 58);
            this.gpBoxSource.TabIndex = 1;
            this.gpBoxSource.TabStop = false;
            this.gpBoxSource.Text = "Source";
            // 
            // tableLayoutPanel6
            // 
            this.tableLayoutPanel6.ColumnCount = 2;
            this.tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel6.Controls.Add(this.btnBrowse, 0, 0);
            this.tableLayoutPanel6.Controls.Add(this.txtSourcePath, 1, 0);
            this.tableLayoutPanel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel6.Location = new System.Drawing.Point(3, 16);
            this.tableLayoutPanel6.Name = "tableLayoutPanel6";
            this.tableLayoutPanel6.RowCount = 1;
            this.tableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel6.Size = new System.Drawing.Size(620, 39);
            this.tableLayoutPanel6.TabIndex = 0;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(3, 3);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(74, 24);
            this.btnBrowse.TabIndex = 0;
            this.btnBrowse.Text = "Browse...";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // txtSourcePath
            // 
            this.txtSourcePath.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtSourcePath.Location = new System.Drawing.Point(83, 3);
            this.txtSourcePath.Name = "txtSourcePath";
            this.txtSourcePath.Size = new System.Drawing.Size(534, 20);
            this.txtSourcePath.TabIndex = 1;
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Controls.Add(this.gpBoxSelectSeries);
            this.flowLayoutPanel2.Controls.Add(this.gpBoxConfigOption);
            this.flowLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel2.Location = new System.Drawing.Point(3, 3);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(772, 58);
            this.flowLayoutPanel2.TabIndex = 2;
            // 
            // gpBoxSelectSeries
            // 
            this.gpBoxSelectSeries.Controls.Add(this.cbxModuleSeries);
            this.gpBoxSelectSeries.Location = new System.Drawing.Point(3, 3);
            this.gpBoxSelectSeries.Name = "gpBoxSelectSeries";
            this.gpBoxSelectSeries.Size = new System.Drawing.Size(134, 44);
            this.gpBoxSelectSeries.TabIndex = 0;
            this.gpBoxSelectSeries.TabStop = false;
            this.gpBoxSelectSeries.Text = "Module Type Option";
            // 
            // cbxModuleSeries
            // 
            this.cbxModuleSeries.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbxModuleSeries.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxModuleSeries.FormattingEnabled = true;
            this.cbxModuleSeries.Location = new System.Drawing.Point(3, 16);
            this.cbxModuleSeries.Name = "cbxModuleSeries";
            this.cbxModuleSeries.Size = new System.Drawing.Size(128, 22);
            this.cbxModuleSeries.TabIndex = 0;
            this.cbxModuleSeries.SelectedIndexChanged += new System.EventHandler(this.cbxModuleSeries_SelectedIndexChanged);
            // 
            // gpBoxConfigOption
            // 
            this.gpBoxConfigOption.Controls.Add(this.flowLayoutPanel1);
            this.gpBoxConfigOption.Location = new System.Drawing.Point(143, 3);
            this.gpBoxConfigOption.Name = "gpBoxConfigOption";
            this.gpBoxConfigOption.Size = new System.Drawing.Size(623, 51);
            this.gpBoxConfigOption.TabIndex = 0;
            this.gpBoxConfigOption.TabStop = false;
            this.gpBoxConfigOption.Text = "Configuration Option";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.flowLayoutPanel1.Controls.Add(this.rdoBtnFirmware);
            this.flowLayoutPanel1.Controls.Add(this.rdoBtnAioFirmware);
            this.flowLayoutPanel1.Controls.Add(this.rdoBtnConfig);
            this.flowLayoutPanel1.Controls.Add(this.rdoBtnHtmlFile);
            this.flowLayoutPanel1.Controls.Add(this.rdoBtnX509Ca);
            this.flowLayoutPanel1.Controls.Add(this.rdoBtnSntpSetTime);
            this.flowLayoutPanel1.Controls.Add(this.rdoBtnMqttHost);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(5, 14);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(612, 33);
            this.flowLayoutPanel1.TabIndex = 3;
            // 
            // rdoBtnFirmware
            // 
            this.rdoBtnFirmware.AutoSize = true;
            this.rdoBtnFirmware.Checked = true;
            this.rdoBtnFirmware.Location = new System.Drawing.Point(3, 3);
            this.rdoBtnFirmware.Name = "rdoBtnFirmware";
            this.rdoBtnFirmware.Size = new System.Drawing.Size(71, 18);
            this.rdoBtnFirmware.TabIndex = 0;
            this.rdoBtnFirmware.TabStop = true;
            this.rdoBtnFirmware.Text = "Firmware";
            this.rdoBtnFirmware.UseVisualStyleBackColor = true;
            this.rdoBtnFirmware.CheckedChanged += new System.EventHandler(this.rdoBtnFirmware_CheckedChanged);
            // 
            // rdoBtnAioFirmware
            // 
            this.rdoBtnAioFirmware.AutoSize = true;
            this.rdoBtnAioFirmware.Location = new System.Drawing.Point(80, 3);
            this.rdoBtnAioFirmware.Name = "rdoBtnAioFirmware";
            this.rdoBtnAioFirmware.Size = new System.Drawing.Size(92, 18);
            this.rdoBtnAioFirmware.TabIndex = 2;
            this.rdoBtnAioFirmware.Text = "AIO Firmware";
            this.rdoBtnAioFirmware.UseVisualStyleBackColor = true;
            this.rdoBtnAioFirmware.CheckedChanged += new System.EventHandler(this.rdoBtnAioFirmware_CheckedChanged);
            // 
            // rdoBtnConfig
            // 
            this.rdoBtnConfig.AutoSize = true;
            this.rdoBtnConfig.Location = new System.Drawing.Point(178, 3);
            this.rdoBtnConfig.Name = "rdoBtnConfig";
            this.rdoBtnConfig.Size = new System.Drawing.Size(89, 18);
            this.rdoBtnConfig.TabIndex = 1;
            this.rdoBtnConfig.Text = "Configuration";
            this.rdoBtnConfig.UseVisualStyleBackColor = true;
            this.rdoBtnConfig.CheckedChanged += new System.EventHandler(this.rdoBtnConfig_CheckedChanged);
            // 
            // rdoBtnHtmlFile
            // 
            this.rdoBtnHtmlFile.AutoSize = true;
            this.rdoBtnHtmlFile.Location = new System.Drawing.Point(273, 3);
            this.rdoBtnHtmlFile.Name = "rdoBtnHtmlFile";
            this.rdoBtnHtmlFile.Size = new System.Drawing.Size(71, 18);
            this.rdoBtnHtmlFile.TabIndex = 3;
            this.rdoBtnHtmlFile.TabStop = true;
            this.rdoBtnHtmlFile.Text = "HTML File";
            this.rdoBtnHtmlFile.UseVisualStyleBackColor = true;
            this.rdoBtnHtmlFile.CheckedChanged += new System.EventHandler(this.rdoBtnHtmlFile_CheckedChanged);
            // 
            // rdoBtnX509Ca
            // 
            this.rdoBtnX509Ca.AutoSize = true;
            this.rdoBtnX509Ca.Location = new System.Drawing.Point(350, 3);
            this.rdoBtnX509Ca.Name = "rdoBtnX509Ca";
            this.rdoBtnX509Ca.Size = new System.Drawing.Size(68, 18);
            this.rdoBtnX509Ca.TabIndex = 4;
            this.rdoBtnX509Ca.TabStop = true;
            this.rdoBtnX509Ca.Text = "X509 CA";
            this.rdoBtnX509Ca.UseVisualStyleBackColor = true;
            this.rdoBtnX509Ca.CheckedChanged += new System.EventHandler(this.rdoBtnX509Ca_CheckedChanged);
            // 
            // rdoBtnSntpSetTime
            // 
            this.rdoBtnSntpSetTime.AutoSize = true;
            this.rdoBtnSntpSetTime.Location = new System.Drawing.Point(424, 3);
            this.rdoBtnSntpSetTime.Name = "rdoBtnSntpSetTime";
            this.rdoBtnSntpSetTime.Size = new System.Drawing.Size(95, 18);
            this.rdoBtnSntpSetTime.TabIndex = 4;
            this.rdoBtnSntpSetTime.TabStop = true;
            this.rdoBtnSntpSetTime.Text = "SNTP Set Time";
            this.rdoBtnSntpSetTime.UseVisualStyleBackColor = true;
            this.rdoBtnSntpSetTime.CheckedChanged += new System.EventHandler(this.rdoBtnSntpSetTime_CheckedChanged);
            // 
            // rdoBtnMqttHost
            // 
            this.rdoBtnMqttHost.AutoSize = true;
            this.rdoBtnMqttHost.Location = new System.Drawing.Point(525, 3);
            this.rdoBtnMqttHost.Name = "rdoBtnMqttHost";
            this.rdoBtnMqttHost.Size = new System.Drawing.Size(78, 18);
            this.rdoBtnMqttHost.TabIndex = 4;
            this.rdoBtnMqttHost.TabStop = true;
            this.rdoBtnMqttHost.Text = "MQTT Host";
            this.rdoBtnMqttHost.UseVisualStyleBackColor = true;
            this.rdoBtnMqttHost.CheckedChanged += new System.EventHandler(this.rdoBtnMqttHost_CheckedChanged);
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 4;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel3.Controls.Add(this.btnApply, 2, 0);
            this.tableLayoutPanel3.Controls.Add(this.btnExit, 3, 0);
            this.tableLayoutPanel3.Controls.Add(this.tblyPanelStatus, 0, 0);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(3, 424);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 1;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(778, 41);
            this.tableLayoutPanel3.TabIndex = 1;
            // 
            // btnApply
            // 
            this.btnApply.Location = new System.Drawing.Point(621, 3);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(74, 27);
            this.btnApply.TabIndex = 0;
            this.btnApply.Text = "Apply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnExit
            // 
            this.btnExit.Location = new System.Drawing.Point(701, 3);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(74, 27);
            this.btnExit.TabIndex = 1;
            this.btnExit.Text = "Exit";
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // tblyPanelStatus
            // 
            this.tblyPanelStatus.ColumnCount = 3;
            this.tblyPanelStatus.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 160F));
            this.tblyPanelStatus.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblyPanelStatus.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 65F));
            this.tblyPanelStatus.Controls.Add(this.labelPercent, 2, 0);
            this.tblyPanelStatus.Controls.Add(this.progressBar1, 1, 0);
            this.tblyPanelStatus.Controls.Add(this.labelModuleInfo, 0, 0);
            this.tblyPanelStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblyPanelStatus.Location = new System.Drawing.Point(3, 3);
            this.tblyPanelStatus.Name = "tblyPanelStatus";
            this.tblyPanelStatus.RowCount = 1;
            this.tblyPanelStatus.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblyPanelStatus.Size = new System.Drawing.Size(602, 35);
            this.tblyPanelStatus.TabIndex = 2;
            this.tblyPanelStatus.Visible = false;
            // 
            // labelPercent
            // 
            this.labelPercent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelPercent.Location = new System.Drawing.Point(540, 4);
            this.labelPercent.Name = "labelPercent";
            this.labelPercent.Size = new System.Drawing.Size(59, 27);
            this.labelPercent.TabIndex = 2;
            this.labelPercent.Tag = "";
            this.labelPercent.Text = "0 %";
            this.labelPercent.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar1.Location = new System.Drawing.Point(163, 4);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(371, 26);
            this.progressBar1.TabIndex = 3;
            // 
            // labelModuleInfo
            // 
            this.labelModuleInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelModuleInfo.AutoSize = true;
            this.labelModuleInfo.Location = new System.Drawing.Point(3, 10);
            this.labelModuleInfo.Name = "labelModuleInfo";
            this.labelModuleInfo.Size = new System.Drawing.Size(154, 14);
            this.labelModuleInfo.TabIndex = 4;
            this.labelModuleInfo.Text = "ADAM : ";
            // 
            // timerAdam6000Series
            // 
            this.timerAdam6000Series.Interval = 10;
            this.timerAdam6000Series.Tick += new System.EventHandler(this.timerAdam6000Series_Tick);
            // 
            // timerWise4000Series
            // 
            this.timerWise4000Series.Interval = 10;
            this.timerWise4000Series.Tick += new System.EventHandler(this.timerWise4000Series_Tick);
            // 
            // FormGroupConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(784, 474);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormGroupConfig";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Group Configuration";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormGroupConfig_FormClosing);
            this.Load += new System.EventHandler(this.FormGroupConfig_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.gpBoxModuleOnline.ResumeLayout(false);
            this.tableLayoutPanel7.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgViewModuleList)).EndInit();
            this.fwLyBtnPanel.ResumeLayout(false);
            this.fwLyBtnPanel.PerformLayout();
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel5.ResumeLayout(false);
            this.gpBoxSelectModule.ResumeLayout(false);
            this.gpBoxSource.ResumeLayout(false);
            this.tableLayoutPanel6.ResumeLayout(false);
            this.tableLayoutPanel6.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.gpBoxSelectSeries.ResumeLayout(false);
            this.gpBoxConfigOption.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tblyPanelStatus.ResumeLayout(false);
            this.tblyPanelStatus.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.GroupBox gpBoxModuleOnline;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.GroupBox gpBoxConfigOption;
        private System.Windows.Forms.RadioButton rdoBtnConfig;
        private System.Windows.Forms.RadioButton rdoBtnFirmware;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
        private System.Windows.Forms.GroupBox gpBoxSelectModule;
        private System.Windows.Forms.GroupBox gpBoxSource;
        private System.Windows.Forms.ComboBox cbxModuleType;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel6;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.TextBox txtSourcePath;
        private System.Windows.Forms.DataGridView dgViewModuleList;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel7;
        private System.Windows.Forms.Label labelPercent;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label labelModuleInfo;
        private System.Windows.Forms.Timer timerAdam6000Series;
        private System.Windows.Forms.TableLayoutPanel tblyPanelStatus;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.Button btnApplyPwAll;
        private System.Windows.Forms.FlowLayoutPanel fwLyBtnPanel;
        private System.Windows.Forms.CheckBox cbxAllConfigIp;
        private System.Windows.Forms.CheckBox cbxSelectAllModule;
        private System.Windows.Forms.DataGridViewCheckBoxColumn clmJoin;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmStatus;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmModel;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmMacAddr;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmDeviceName;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmIpAddr;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmPwd;
        private System.Windows.Forms.RadioButton rdoBtnAioFirmware;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.RadioButton rdoBtnHtmlFile;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.GroupBox gpBoxSelectSeries;
        private System.Windows.Forms.ComboBox cbxModuleSeries;
        private System.Windows.Forms.Timer timerWise4000Series;
        private System.Windows.Forms.RadioButton rdoBtnMqttHost;
        private System.Windows.Forms.RadioButton rdoBtnX509Ca;
        private System.Windows.Forms.RadioButton rdoBtnSntpSetTime;
        private System.Windows.Forms.Button btnApplyMqttHostAll;
        private System.Windows.Forms.Button btnReadBackMqttHost;

        #region UploadFileHelper
        /// <summary>
        /// http file upload HelperClass
        /// Note:When you need to use from the outside to ui instanced through the non-control set assembly progress bar maximum delegate function when the maximum value to fill the incoming, in order to draw progress bar through draw
        /// </summary>
        public class HttpUploadFileHelper
        {
            #region Public Enum & delegates
            /// <summary>
            /// Phase values set by HttpUploadFileHelper. Each of Initial, Request and Response is
            /// set on entry and then replaced by its _Ok or _Failed result. The WISE4000 timer
            /// shows the final name with underscores replaced by spaces.
            /// </summary>
            public enum FileUploadStatus : byte
            {
                Non = 0,
                NewCreate = 1,
                HTTP_Initial = 2,
                HTTP_Initial_Ok = 3,
                HTTP_Initial_Failed = 4,
                HTTP_Request = 5,
                HTTP_Request_Ok = 6,
                HTTP_Request_Failed = 7,
                HTTP_Response = 8,
                HTTP_Response_Ok = 9,
                HTTP_Response_Failed = 10,
            }
            /// <summary>
            /// The owner must assign these callbacks before StartUploadFile. They are invoked
            /// without null checks, inside the try blocks, so a missing callback turns into the
            /// failed status of that phase.
            /// </summary>
            public delegate void SetProgressBarMaximumCallback(int iMax);
            public SetProgressBarMaximumCallback SetExternalProgressBarMaximumUpdate;
            public delegate void progressBarCallback(int iVal);
            public progressBarCallback UpdateExternalProgressBar;
            public delegate void labPercentCallback(int iVal);
            public labPercentCallback UpdateExternalLabPercent;
            #endregion

            #region Private Class Member Variables
            /// <summary>
            /// Request built by InitialHttpWebRequest and reused by SendHttpRequest and
            /// GetHttpResponse; Clear drops it.
            /// </summary>
            private HttpWebRequest httpReq;
            private HttpWebResponse httpResponse;
            #endregion

            #region Public Class Member Variables
            /// <summary>
            /// Last phase reached. Success means UploadResult is true together with
            /// HTTP_Response_Ok.
            /// </summary>
            public FileUploadStatus UploadStatus;
            /// <summary>
            /// Starts true, and any failing phase sets it to false.
            /// </summary>
            public bool UploadResult;
            /// <summary>
            /// Set when the procedure stops, by success or failure; StartUploadFile always leaves
            /// it true.
            /// </summary>
            public bool EndFileUploadProcedure;
            #endregion

            #region Private Class Member Variables

            /// <summary>
            /// Multipart boundary built from the current tick count in hex, so each request gets
            /// its own.
            /// </summary>
            private string szBoundary;              //分開的定界符
            private string szFormdataTemplate;      //xml 的格式模板
            private string szURL;
            private string szFilePath;
            private string szUserId;
            private string szPw;
            /// <summary>
            /// Sent verbatim as the "type" form field; the WISE4000 timer passes 0, 4 or 10.
            /// </summary>
            private int iFileType;                  //0->Firmware|1->Configuration|2->Html
            /// <summary>
            /// UTF-8 form fields and the file part header that come before the file bytes.
            /// </summary>
            private byte[] postHeaderBytes;
            /// <summary>
            /// File length, used for the length field, the progress maximum and the Content-Length
            /// sum.
            /// </summary>
            private long lFileSize;

            #endregion

            /// <summary>
            /// Only stores settings; nothing is read or sent until StartUploadFile. UploadResult
            /// starts true, so a run in which no phase fails reports success.
            /// </summary>
            public HttpUploadFileHelper(string i_szURL, string i_szFilePath, int i_iFileType, string i_szUserId, string i_szPw)
            {
                UploadStatus = FileUploadStatus.NewCreate;
                szURL = i_szURL;
                szFilePath = i_szFilePath;
                szUserId = i_szUserId;
                szPw = i_szPw;
                iFileType = i_iFileType;
                UploadResult = true;
                EndFileUploadProcedure = false;
            }
            /// <summary>
            /// Start to Upload File 
            /// </summary>
            public void StartUploadFile()
            {
                //Initial to create a http web request
                InitialHttpWebRequest();
                // Each phase runs only if the previous one reached its _Ok state, and a fixed
                // 1.5-second pause separates sending from reading the response. Everything runs on
                // the calling thread, which for the WISE4000 timer is the UI thread.
                if (UploadStatus == FileUploadStatus.HTTP_Initial_Ok && EndFileUploadProcedure == false)
                {
                    SendHttpRequest();
                }
                else
                    EndFileUploadProcedure = true;
                //Read back reply information of module
                Thread.Sleep(1500);
                if (UploadStatus == FileUploadStatus.HTTP_Request_Ok && EndFileUploadProcedure == false)
                {
                    GetHttpResponse();
                }
                else
                    EndFileUploadProcedure = true;
                if (UploadStatus != FileUploadStatus.HTTP_Response_Ok && EndFileUploadProcedure == false)
                    EndFileUploadProcedure = true;
            }

            #region Private Class Sub Functions

            /// <summary>
            /// Builds the multipart preamble: a boundary line, a length field with the file size, a
            /// type field, then a file part header without a file name. Write buffering is turned
            /// off, which requires an exact ContentLength: preamble bytes plus file size plus
            /// closing-boundary bytes. The Basic header is built by hand as base64 of ASCII
            /// user:password.
            /// </summary>
            public void InitialHttpWebRequest()
            {
                //Initial to create a http web request
                UploadStatus = FileUploadStatus.HTTP_Initial;
                try
                {
                    //create random part boundary
                    szBoundary = "---------------------------" + System.DateTime.Now.Ticks.ToString("x");
                    //set xml template
                    szFormdataTemplate = "Content-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}";
                    //file info
                    FileInfo info = new FileInfo(szFilePath);
                    lFileSize = info.Length;
                    //value stored by xml
                    StringBuilder sb = new StringBuilder();
                    sb.Append("\r\n--" + szBoundary + "\r\n");
                    sb.Append(string.Format(szFormdataTemplate, "length", lFileSize.ToString()));
                    sb.Append("\r\n--" + szBoundary + "\r\n");
                    sb.Append(string.Format(szFormdataTemplate, "type", iFileType.ToString()));
                    sb.Append("\r\n--" + szBoundary + "\r\n");
                    sb.Append("Content-Disposition: form-data; name=\"file\";\r\nContent-Type: application/octet-stream\r\n\r\n");
                    //encode xml data
                    postHeaderBytes = Encoding.UTF8.GetBytes(sb.ToString());
                    //initial external progress Bar Update
                    SetExternalProgressBarMaximumUpdate((int)lFileSize);
                    //Initial HttpReq
                    httpReq = (HttpWebRequest)WebRequest.Create(szURL);
                    httpReq.ContentType = "multipart/form-data; boundary=" + szBoundary;
                    httpReq.Method = "POST";
                    httpReq.KeepAlive = true;
                    httpReq.Credentials = CredentialCache.DefaultCredentials;
                    //add user & password
                    httpReq.Headers.Add("Authorization", "Basic " + System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(szUserId + ":" + szPw)));
                    //if file too large,it will fill memory of system
                    httpReq.AllowWriteStreamBuffering = false;
                    //Count the http request length
                    httpReq.ContentLength = postHeaderBytes.Length + lFileSize + System.Text.Encoding.ASCII.GetBytes("\r\n--" + szBoundary + "--\r\n").Length;
                    UploadStatus = FileUploadStatus.HTTP_Initial_Ok;
                }
                catch
                {
                    UploadResult = false;
                    UploadStatus = FileUploadStatus.HTTP_Initial_Failed;
                }
            }

            /// <summary>
            /// Writes the preamble, then sends the file in 1024-byte chunks, reporting the running
            /// byte count after each and pumping UI messages with Application.DoEvents. It then
            /// writes the closing boundary and closes the stream. Any exception marks the request
            /// as failed.
            /// </summary>
            public void SendHttpRequest()
            {
                UploadStatus = FileUploadStatus.HTTP_Request;
                //Send request
                try
                {
                    //send request stream
                    Stream postStream = httpReq.GetRequestStream();
                    postStream.Write(postHeaderBytes, 0, postHeaderBytes.Length);
                    //send the file data
                    FileStream fileStream = new FileStream(szFilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                    byte[] buffer = new Byte[1024];
                    int bytesRead = 0;
                    long lRead = 0;
                    while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) != 0)
                    {
                        postStream.Write(buffer, 0, bytesRead);
                        lRead += bytesRead;
                        UpdateExternalProgressBar((int)lRead);
                        UpdateExternalLabPercent((int)lRead);
                        Application.DoEvents();
                    }
                    fileStream.Close();
                    //Add the end of the request.  Start with a newline
                    byte[] postEnd = Encoding.ASCII.GetBytes("\r\n--" + szBoundary + "--\r\n");
                    postStream.Write(postEnd, 0, postEnd.Length);
                    //Close request stream
                    postStream.Close();
                    UploadStatus = FileUploadStatus.HTTP_Request_Ok;
                }
                catch
                {
                    UploadResult = false;
                    UploadStatus = FileUploadStatus.HTTP_Request_Failed;
                }
            }

            /// <summary>
            /// Any result other than 200 fails the phase. HttpWebRequest throws WebException for
            /// error status codes, and that exception is caught the same way.
            /// </summary>
            public void GetHttpResponse()
            {
                UploadStatus = FileUploadStatus.HTTP_Response;
                try
                {
                    httpResponse = (HttpWebResponse)httpReq.GetResponse();
                    if (httpResponse.StatusCode == HttpStatusCode.OK)
                    {
                        UploadResult = true;
                        EndFileUploadProcedure = true;
                        UploadStatus = FileUploadStatus.HTTP_Response_Ok;
                    }
                    else
                    {
                        UploadResult = false;
                        UploadStatus = FileUploadStatus.HTTP_Response_Failed;
                    }
                }
                catch
                {
                    UploadResult = false;
                    UploadStatus = FileUploadStatus.HTTP_Response_Failed;
                }
            }

            /// <summary>
            /// Drops the request reference and closes a received response; calling it again finds
            /// both null and does nothing.
            /// </summary>
            public void Clear()
            {
                httpReq = null;
                if (httpResponse != null)
                    httpResponse.Close();
                httpResponse = null;
            }


            #endregion
        }
        #endregion
    }
}
