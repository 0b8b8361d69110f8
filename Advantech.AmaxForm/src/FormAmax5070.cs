/*
 * Windows Forms page that configures one AMAX EtherCAT coupler device, which is picked by index
 * from a shared device list and driven through an EcatSystem object. Construction fills the
 * Information tab with firmware, supported-module and current-module details and wires that tab's
 * events. Load then removes the tabs that the device type or firmware does not support and runs
 * the warning checks. Selecting a tab reloads the Setting values on each visit and builds the
 * heavier pages only once. The Setting-tab buttons write network, cable-redundancy, fail-safe,
 * idle-timeout and restart settings. Each operation that makes the device rescan waits on
 * CheckTopologyScanFinished and then rebuilds the children of the selected tree node, changing the
 * caller's list, tree, node and status strip in place.
 */
using System;
using System.Net.Sockets;
using System.Windows.Forms;
using System.IO;
using System.Collections;
using System.Text;
using System.Drawing;
using System.ComponentModel;

using Advantech.Adam;
using Advantech.IOUserCtl;
using Advantech.AdamForm;
using Advantech.AmaxLib;
using Advantech.AmaxLib.Core;
using Advantech.AmaxLib.Modules;
using Aga.Controls.Tree;
using Advantech.AmaxForm.ConfigPages;
using System.Security.AccessControl;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using static Advantech.IOUserCtl.ClassBasicFcn;
using System.Linq;

namespace Advantech.AmaxForm
{
    public class FormAmax5070 : System.Windows.Forms.Form
    {
        #region Private Members
        /// <summary>
        /// The device record this form edits. It is the same object as m_adamList[m_iAdamIndex], so
        /// name, description and network changes written through it appear in the shared list.
        /// </summary>
        private Advantech.Adam.AdamInformation adamObject = null;
        /// <summary>
        /// List owned by the caller. After an IP change, ApplyNetwork walks every entry to rebuild
        /// the tree.
        /// </summary>
        private System.Collections.ArrayList m_adamList;
        /// <summary>
        /// Position of this device in m_adamList. btnApplyNetwork_Click reads the entry back at
        /// this index after a successful apply.
        /// </summary>
        private int m_iAdamIndex;
        /// <summary>
        /// True only for the AMAX-5070 device type. Every other type is treated as AMAX-5072, which
        /// decides the product name and which tabs Load removes.
        /// </summary>
        private bool m_isAmax5070;
        /// <summary>
        /// The caller's tree. Clearing selNode's children and then reselecting the node rebuilds
        /// the device's branch after rescans, restarts, redundancy changes and firmware updates.
        /// </summary>
        private System.Windows.Forms.TreeView m_TreeView;
        private System.Windows.Forms.TreeNode selNode;
        /// <summary>
        /// The caller's status strip. RefreshNetwork clears item 2, and the Alarm presenter
        /// receives the strip by ref.
        /// </summary>
        private System.Windows.Forms.StatusStrip m_statusBarMain;
        /// <summary>
        /// The IP mode in effect on the form. The radio handlers set it and RefreshNetwork sets it
        /// from the device. ApplyNetwork uses it to decide whether to validate and which mode byte
        /// to send.
        /// </summary>
        private EthernetMode m_EthernetMode;
        /// <summary>
        /// Set by the hidden unlock and never cleared in this form. ApplyNetwork parses and sends a
        /// new MAC only while it is true.
        /// </summary>
        private bool m_bCanChangeMac;
        /// <summary>
        /// Counts double-clicks on the MAC label and the switch ID label. It stops growing at 3.
        /// </summary>
        private int m_iMacDoubleClickCount;
        /// <summary>
        /// Sub-device names read once in the full constructor. Null means no list was returned, and
        /// the network-only constructor leaves it null.
        /// </summary>
        private string[] m_szSubDeviceInfo;

        /// <summary>
        /// The device connection. Every read and write in this form goes through it, and the lazily
        /// built pages receive the same instance.
        /// </summary>
        private EcatSystem m_ecatSys;

        /// <summary>
        /// Null until the EtherNet/IP tab is first shown. The tab handler's null test uses it as
        /// the flag that the page has been built.
        /// </summary>
        private EthernetIpMappingView m_ethernetIpMappingView;

        // Store form (catalog) theme so it can be applied to tabs created lazily when their first tab is activated.
        private AmaxFormTheme m_formTheme;

        /// <summary>
        /// Null until the Modbus Mapping tab is first shown, and tested the same way as the other
        /// lazy views.
        /// </summary>
        private Advantech.AmaxForm.ConfigPages.ModbusMapping.ModbusMapping m_modbusMappingView;

        #endregion
        public static string APAX_INFO_NAME = "APAX";
        public static string APAX_INFO_PRODUCT = "APAX-5000";
        /// <summary>
        /// Header texts for the three columns RefreshCurrentModules fills: the group/slot label,
        /// the module name and the description.
        /// </summary>
        private readonly string[] DescriptionColumnNames_Amax5000 = { "Group/Slot ID", "Module", "Description" };

        private enum emSerialComPortParameters : int
        {
            SwitchId_ = 0,
            ModuleName_ = 1,
            ComPort_ = 2,
            MapTcpPort_ = 3,
        }

        #region Constructures

        /// <summary>
        /// Raised after a successful network apply with a 6-byte MAC taken from the shared list
        /// entry.
        /// </summary>
        public delegate void EventHandler_NetworkSettingChanged(byte[] byMac);
        public event EventHandler_NetworkSettingChanged NetworkSettingChanged;

        /// <summary>
        /// Upper wait bound shared by system restart and cable-redundancy changes.
        /// </summary>
        private const int m_maxRebootWaitTime = 200000;

        /// <summary>
        /// Each presenter is created together with its view. The view field, null until built, is
        /// what tabControlMain_SelectedIndexChanged tests.
        /// </summary>
        private EthernetIpMappingPres m_ethernetIpMappingPres;
        private Advantech.AmaxForm.ConfigPages.CommDiagnostics.CommDiagView m_commDiagView;
        private Advantech.AmaxForm.ConfigPages.CommDiagnostics.CommDiagPres m_commDiagPres;
        private Advantech.AmaxForm.ConfigPages.TcpWatchDogFsv.TcpWatchDogFsvPres m_tcpWatchDogFsvPres;
        private Advantech.AmaxForm.ConfigPages.TcpWatchDogFsv.TcpWatchDogFsvView m_tcpWatchDogFsvView;
        private Advantech.AmaxForm.ConfigPages.PdoAssignmentSetting.PdoAssignmentView m_pdoAssignmentView;
        private Advantech.AmaxForm.ConfigPages.PdoAssignmentSetting.PdoAssignmentPres m_pdoAssignmentPres;
        private Advantech.AmaxForm.ConfigPages.Alarm.AlarmView m_alarmView;
        private Advantech.AmaxForm.ConfigPages.Alarm.AlarmPres m_alarmPres;
        private Advantech.AmaxForm.ConfigPages.AccessControl.AccessCtrlPres m_AccessCtrlPres;
        private Advantech.AmaxForm.ConfigPages.AccessControl.AccessCtrlView m_AccessCtrlView;

        /// <summary>
        /// Adds the diagnostics view to its tab and then creates the presenter with the device and
        /// this form's tree node. The theme and font sizing are applied once the view sits in the
        /// tab.
        /// </summary>
        private void InitAmaxCommDiagPage()
        {
            m_commDiagView = new ConfigPages.CommDiagnostics.CommDiagView();
            m_commDiagView.AutoSize = true;
            this.tabCommDiag.Controls.Add(m_commDiagView);
            m_commDiagPres = new ConfigPages.CommDiagnostics.CommDiagPres(m_commDiagView, m_ecatSys, selNode);
            ApplyThemeIfNeeded(m_commDiagView);
            Advantech.AdamForm.UtClass.CatchUpAutoFontSizeForLazyContent(m_commDiagView);
        }

        /// <summary>
        /// Builds the EtherNet/IP mapping view and its presenter. It is reached only on devices
        /// where Load kept the tab, which means non-5070 devices.
        /// </summary>
        private void InitAmaxEthernetIpMappingPage()
        {
            m_ethernetIpMappingView = new EthernetIpMappingView();
            m_ethernetIpMappingView.AutoSize = true;
            // A fixed starting size is set, with AutoSize also on.
            m_ethernetIpMappingView.Size = new System.Drawing.Size(594, 556);
            this.tabEthernetIp.Controls.Add(m_ethernetIpMappingView);
            m_ethernetIpMappingPres = new EthernetIpMappingPres(m_ethernetIpMappingView, m_ecatSys);
            ApplyThemeIfNeeded(m_ethernetIpMappingView);
            Advantech.AdamForm.UtClass.CatchUpAutoFontSizeForLazyContent(m_ethernetIpMappingView);
        }

        /// <summary>
        /// The Modbus mapping control takes the device and the theme directly and has no separate
        /// presenter.
        /// </summary>
        private void InitAmaxModbusMappingView()
        {
            m_modbusMappingView = new Advantech.AmaxForm.ConfigPages.ModbusMapping.ModbusMapping(this.m_ecatSys, m_formTheme);
            m_modbusMappingView.AutoSize = true;
            this.tabModbusAddressSetting.Controls.Add(m_modbusMappingView);
            ApplyThemeIfNeeded(m_modbusMappingView);
            Advantech.AdamForm.UtClass.CatchUpAutoFontSizeForLazyContent(m_modbusMappingView);
        }

        /// <summary>
        /// The status strip is handed to the presenter by ref. Starting the presenter's timer is
        /// left to the tab handler.
        /// </summary>
        private void InitAlarmPage(ref StatusStrip i_statusBarMain)
        {
            m_alarmView = new Advantech.AmaxForm.ConfigPages.Alarm.AlarmView();
            m_alarmView.AutoSize = true;
            this.tabAlarm.Controls.Add(m_alarmView);
            m_alarmPres = new Advantech.AmaxForm.ConfigPages.Alarm.AlarmPres(m_alarmView, m_ecatSys, ref i_statusBarMain);
            ApplyThemeIfNeeded(m_alarmView);
            Advantech.AdamForm.UtClass.CatchUpAutoFontSizeForLazyContent(m_alarmView);
        }

        /// <summary>
        /// Full constructor. The designer selects the Information tab first, so Setting values are
        /// read only when the user switches to that tab and tabControlMain_SelectedIndexChanged
        /// calls RefreshNetwork.
        /// </summary>
        public FormAmax5070(string m_sDSPFWVer, ref StatusStrip i_statusBarMain, ref ArrayList i_adamList, int iIndex, ref TreeNode e, ref TreeView tree, ref EcatSystem EcatSystem, AmaxFormTheme theme = null)
        {
            InitializeComponent();
            m_adamList = i_adamList;
            m_iAdamIndex = iIndex;
            // adamObject is the entry at iIndex in the shared device list. The tree is rebuilt
            // from that list after an IP change.
            adamObject = (Adam.AdamInformation)i_adamList[iIndex];
            m_ecatSys = (EcatSystem)EcatSystem;
            m_statusBarMain = i_statusBarMain;
            m_TreeView = tree;
            selNode = e;
            // Read once here. RefreshCurrentModules later pairs it, position by position, with a
            // fresh read.
            m_szSubDeviceInfo = EcatSystem.GetSubDeviceList();
            // Any device type other than AMAX-5070 gives false here.
            if ((Advantech.Adam.DeviceType)m_ecatSys.AdamDeviceType == DeviceType.Amax5070)
            {
                m_isAmax5070 = true;
            }
            else
            {
                m_isAmax5070 = false;
            }
            // The name and description come from the shared record, not from a device read.
            platformInfoSetting.GBXSetDeviceName(adamObject.DeviceName);
            platformInfoSetting.GBXSetDeviceDesc(adamObject.Description);
            platformInfoSetting.GBXVisibleDeviceInf(true);
            bool bIsFwupdateSupport = false;
            // Firmware download is offered only from firmware v1.2.6 on.
            if (m_ecatSys.CheckFwSupport("v1.2.6"))
            {
                bIsFwupdateSupport = true;
            }

            platformInfoSetting.GBXVisibleFWDL(bIsFwupdateSupport);

            // The supported-module list is always filled. The current-module list depends on the
            // sub-device list checked below.
            RefreshSupportModules();
            // Current modules are listed only when a sub-device list was returned.
            if (m_szSubDeviceInfo != null)
            {
                RefreshCurrentModules();
            }
            // Information panel events: the Apply button for name and description, a double-click
            // on the firmware label for the build string, and firmware download.
            platformInfoSetting.ApplyDeviceInfClick += new AmaxPlatformInfoSetting.EventHandler_ApplyDeviceInfClick(platformInfoSetting_ApplyDeviceInfClick);
            platformInfoSetting.LabelFwDoubleClick += new AmaxPlatformInfoSetting.EventHandler_LabelFwDoubleClick(platformInfoSetting_LabelFwDoubleClick);
            platformInfoSetting.DownloadClick += new AmaxPlatformInfoSetting.EventHandler_DownloadClick(platformInfoSetting_DownloadClick);


            // Shown next to the product name through SetInfoString.
            string strFwVer = m_ecatSys.GetFwVersion();

            string sProductName = AmaxLib.Core.EcatSystem.ProductNameOfAmax5070;

            if (!m_isAmax5070)
            {
                sProductName = "AMAX-5072";
            }

            // Shown here for supporting firmware, but RefreshNetwork hides it again while the
            // device does not answer.
            if (m_ecatSys.IsSupportHostIdleTime)
            {
                this.gpxHostIdleTimeout.Visible = true;
            }

            // Replaces the designer text. A non-5070 device shows "AMAX-5072 Switch ID:".
            this.lblSwitchId.Text = $"{sProductName} Switch ID:";

            platformInfoSetting.SetInfoString(sProductName, strFwVer);
            string sTip = $"The number reflects the setting of rotary switch on {sProductName}. \r\nSuggest to set this number to match the last number of IP address \r\nfor better identification on local network ";

            UtClass.SetToolTip(pbxSwitchIdTip, "Information", sTip);

            sTip = "Specifies how long the host can remain inactive before the system automatically disconnects the session.\r\nThis setting affects the TCP connection. Set to 0 to disable.";
            UtClass.SetToolTip(pbxHostIdleTimeout, "Information", sTip);

            // Stored last. It is read in Load and by the lazily built tab pages, not in this
            // constructor.
            m_formTheme = theme;
        }
        /// <summary>
        /// Runs a firmware image update after a yes/no confirmation and a file pick.
        /// ErasePreviousData comes from the Information panel and is passed through unchanged.
        /// </summary>
        private void platformInfoSetting_DownloadClick(bool ErasePreviousData)
        {
            // The picker offers only .bin files.
            string sFileFilter = "bin files (*.bin)|*.bin";
            string FileName;
            string sConfirmMsg = "Download firmware?";
            // Continues only when the user confirmed and picked a file.
            if (ClassBasicFcn.OpenFileProcessYN(sConfirmMsg, "Confirm", sFileFilter, out FileName) == ClassBasicFcn.FILE_ERROR_SUCCESS)
            {
                var imageUpdateService = new AmaxImageUpdateService(m_ecatSys);
                // CheckTopologyScanFinished is handed over so the update can wait for the rescan
                // that follows.
                AmaxImageUpdateResult result = imageUpdateService.RunImageUpdate(
                    FileName,
                    ErasePreviousData,
                    CheckTopologyScanFinished,
                    tabControlMain);

                // A failed update shows the service's own title, text and icon, and leaves the
                // tree as it was.
                if (!result.IsSuccess)
                {
                    System.Windows.Forms.MessageBox.Show(
                        result.Message,
                        result.Title,
                        MessageBoxButtons.OK,
                        result.Icon,
                        MessageBoxDefaultButton.Button1);
                    return;
                }

                // The tree is reloaded only when the wait ended with TaskFinished.
                if (result.WaitingStatus == TaskWaitingStatus.Finished)
                {
                    selNode.Nodes.Clear();
                    m_TreeView.SelectedNode = null;
                    // Setting SelectedNode to the node it already holds raises no selection event,
                    // so it is cleared to null first; reselecting it then rebuilds the device's
                    // children from scratch.
                    m_TreeView.SelectedNode = selNode;
                }
            }

        }





        /// <summary>
        /// Network-only constructor. Product name and idle-timeout visibility follow the same rules
        /// as the full constructor, and the Information panel events are not wired.
        /// </summary>
        public FormAmax5070(ref StatusStrip i_statusBarMain, ref ArrayList i_adamList, int iIndex, ref TreeNode e, ref TreeView tree, ref EcatSystem EcatSystem, AmaxFormTheme theme = null)
        {
            InitializeComponent();
            m_adamList = i_adamList;
            m_iAdamIndex = iIndex;
            adamObject = (Adam.AdamInformation)i_adamList[iIndex];
            m_ecatSys = (EcatSystem)EcatSystem;
            m_statusBarMain = i_statusBarMain;
            m_TreeView = tree;
            selNode = e;

            // This constructor keeps only the Setting tab and loads network values at once. It
            // sets no sub-device list, and the Information tab is never filled.
            tabControlMain.Controls.Clear();
            tabControlMain.Controls.Add(this.tabSetting);

            if ((Advantech.Adam.DeviceType)m_ecatSys.AdamDeviceType == DeviceType.Amax5070)
            {
                m_isAmax5070 = true;
            }
            else
            {
                m_isAmax5070 = false;
            }

            string sProductName = AmaxLib.Core.EcatSystem.ProductNameOfAmax5070;

            if (!m_isAmax5070)
            {
                sProductName = "AMAX-5072";
            }

            if (m_ecatSys.IsSupportHostIdleTime)
            {
                this.gpxHostIdleTimeout.Visible = true;
            }

            this.lblSwitchId.Text = $"{sProductName} Switch ID:";
            m_formTheme = theme;
            // Reads the device during construction, before the form is shown.
            RefreshNetwork();
        }
        #endregion

        #region functions


        /// <summary>
        /// Switching modes raises this handler and the DHCP one, once for the button being
        /// unchecked and once for the one being checked. The Checked test keeps the unchecked side
        /// from overwriting the mode.
        /// </summary>
        private void rdobtStatic_CheckedChanged(object sender, EventArgs e)
        {
            if (rdobtStatic.Checked)
            {
                m_EthernetMode = EthernetMode.Static;
            }
            ChangeIpConfigOption();
        }

        /// <summary>
        /// Both radio handlers end in ChangeIpConfigOption. Only the checked side writes the mode,
        /// so the panel's Enabled state follows the checked button.
        /// </summary>
        private void rdobtDhcp_CheckedChanged(object sender, EventArgs e)
        {
            if (rdobtDhcp.Checked)
            {
                m_EthernetMode = EthernetMode.DHCP;
            }
            ChangeIpConfigOption();
        }

        /// <summary>
        /// Only Static mode lets the user edit IP, subnet and gateway. DHCP and AutoIP lock the
        /// panel.
        /// </summary>
        private void ChangeIpConfigOption()
        {
            // Any mode value outside these three cases leaves the panel's Enabled state as it was.
            switch (m_EthernetMode)
            {
                case EthernetMode.Static:
                    panelNetworkSettingInfo.Enabled = true;
                    break;
                case EthernetMode.DHCP:
                    panelNetworkSettingInfo.Enabled = false;
                    break;
                case EthernetMode.AutoIP:
                    panelNetworkSettingInfo.Enabled = false;
                    break;

            }
        }

        /// <summary>
        /// Loads the Setting tab from the stored record and, when the device answers, from the
        /// device itself.
        /// </summary>
        private void RefreshNetwork()
        {
            Adam.AdamInformation AdamObj = adamObject;
            // Assumes the main status strip has at least three items. The third one is cleared on
            // each refresh.
            m_statusBarMain.Items[2].Text = string.Empty;

            byte[] ip = AdamObj.IP;
            // IP, subnet and gateway must each hold at least 4 bytes, and Mac at least 6.
            txtIPAddress.Text = string.Format("{0}.{1}.{2}.{3}", ip[0], ip[1], ip[2], ip[3]);

            ip = AdamObj.Subnet;
            txtSubnetAddress.Text = string.Format("{0}.{1}.{2}.{3}", ip[0], ip[1], ip[2], ip[3]);

            ip = AdamObj.Gateway;
            txtDefaultGateway.Text = string.Format("{0}.{1}.{2}.{3}", ip[0], ip[1], ip[2], ip[3]);

            // Each MAC byte is printed as two uppercase hex digits joined by '-', the same form
            // ApplyNetwork splits on '-' and parses back as hex.
            txtMacAddress.Text = string.Format("{0:X02}-{1:X02}-{2:X02}-{3:X02}-{4:X02}-{5:X02}",
                AdamObj.Mac[0], AdamObj.Mac[1], AdamObj.Mac[2], AdamObj.Mac[3], AdamObj.Mac[4], AdamObj.Mac[5]);

            // The raw byte is cast to EthernetMode. For AutoIP, or any value without a radio
            // button, the radio buttons keep their previous state, but ChangeIpConfigOption still
            // locks the panel.
            m_EthernetMode = (EthernetMode)AdamObj.EthernetMode;
            // Checking a button here fires its CheckedChanged handler, which writes the same mode
            // back and recomputes the panel.
            switch (m_EthernetMode)
            {
                case EthernetMode.Static:
                    rdobtStatic.Checked = true;
                    break;
                case EthernetMode.DHCP:
                    rdobtDhcp.Checked = true;
                    break;
            }

            // Called directly because assigning Checked to a radio button that is already checked
            // raises no CheckedChanged. Without this call the panel's Enabled state could stay out
            // of step with the mode just read.
            ChangeIpConfigOption();

            // Device-dependent groups are refreshed only while the device answers. Otherwise they
            // are all hidden, including host idle timeout even when it is supported, and shown
            // again once it answers.
            if (m_ecatSys != null && m_ecatSys.IsCommunicable == true)
            {
                // The groups are made visible before their values are read. RefreshTopologyStatus
                // shows an error box when its read fails, so an answering device whose topology
                // read fails shows that box on each visit to the tab.
                gbxResetConnection.Visible = true;
                gbxSystemRestart.Visible = true;
                gpxRedundant.Visible = true;
                panelSwitchID.Visible = true;
                RefreshCableRedundancySetting();
                RefreshTopologyStatus();
                RefreshCouplerSwitchId();

                // Tracks firmware support on each refresh, so the group can reappear after a
                // reconnect.
                gbxFsvSetting.Visible = m_ecatSys.IsSupportFsvWdt;
                if (m_ecatSys.IsSupportFsvWdt)
                {
                    RefreshFsvWdtSetting();
                }
                gpxHostIdleTimeout.Visible = m_ecatSys.IsSupportHostIdleTime;
                if (m_ecatSys.IsSupportHostIdleTime)
                {
                    RefreshHostIdleTimeout();
                }
            }
            else
            {
                gbxResetConnection.Visible = false;
                gbxSystemRestart.Visible = false;
                gbxFsvSetting.Visible = false;
                gpxRedundant.Visible = false;
                gpxHostIdleTimeout.Visible = false;
                panelSwitchID.Visible = false;
            }
        }

        /// <summary>
        /// Shows the rotary switch value read from the lead coupler.
        /// </summary>
        private void RefreshCouplerSwitchId()
        {
            // The coupler is returned through an out parameter and may be null. In that case the
            // switch ID box keeps whatever it showed before.
            m_ecatSys.GetLeadCouplerModule(out CouplerModule CouplerModule);

            if (CouplerModule != null)
            {
                int nSwitchId = 0;
                // A coupler that exists but whose read fails shows "Unknown", not a stale value.
                if (CouplerModule.GetCoupleSwitchId(ref nSwitchId))
                {
                    // Example: switch ID 26 is shown as "26 (0x1a)", with lowercase hex.
                    this.txbAmax5070SwitchId.Text = nSwitchId.ToString() + $" (0x{nSwitchId.ToString("x")})";
                }
                else
                {
                    this.txbAmax5070SwitchId.Text = $"Unknown";
                }
            }
        }

        //Refresh Cable-Redund Setting User interface
        private void RefreshCableRedundancySetting()
        {
            // Enable state and link state are read separately, so one can update while the other
            // keeps its old text.
            bool bEnable = false;
            // Controls change only when the read succeeds. A failed read leaves the previous
            // status text and radio selection.
            if (m_ecatSys.GetCableRedundancyStatus(ref bEnable))
            {
                txbCableRedundStatus.Text = bEnable ? "Enabled" : "Disabled";
                if (bEnable) rdoCableRedundEnable.Checked = true;
                else rdoCableRedundDisable.Checked = true;
            }
            bool bLinked = false;
            if (m_ecatSys.GetCableRedundancyLinkStatus(ref bLinked))
            {
                txbCableRedundLinkStatus.Text = bLinked ? "Linked" : "Unlinked";
            }
        }

        /// <summary>
        /// Affects only the network Apply button. Nothing in this form enables it again.
        /// </summary>
        public void DisableButtonsOnNetworkTab()
        {
            btnApplyNetwork.Enabled = false;
        }

        /// <summary>
        /// Each supported module becomes a row, with its key in the first column and its value in
        /// the second. Always returns true.
        /// </summary>
        private bool RefreshSupportModules()
        {
            List<KeyValuePair<string, string>> spMuduleInfo;
            m_ecatSys.GetSupportList(out spMuduleInfo);
            // GetSupportList must return a list. An empty list gives an empty support view.
            ListViewItem[] lvSuppoortmodule = new ListViewItem[spMuduleInfo.Count];

            for (int i = 0; i < lvSuppoortmodule.Length; i++)
            {
                lvSuppoortmodule[i] = new ListViewItem(spMuduleInfo[i].Key);
                lvSuppoortmodule[i].SubItems.Add(spMuduleInfo[i].Value);
            }

            platformInfoDescription.SetSupportModuleListView(lvSuppoortmodule);

            return true;
        }

        /// <summary>
        /// Index i is used for both m_szSubDeviceInfo (read at construction) and subDeviceInfo
        /// (read now), so the two lists must line up. Null entries mark empty positions and are
        /// skipped. Any exception is shown in a message box and the method returns false.
        /// </summary>
        private bool RefreshCurrentModules()
        {
            // Module names are read now, while the positions that count come from the list taken
            // at construction.
            string[] subDeviceInfo = m_ecatSys.GetSubDeviceList();

            List<ListViewItem> lviewSubdevice = new List<ListViewItem>();
            try
            {
                for (int i = 0; i < m_szSubDeviceInfo.Length; i++)
                {
                    if (m_szSubDeviceInfo[i] != null)
                    {
                        AmaxLib.DeviceInfo info = new AmaxLib.DeviceInfo();
                        // Fills info for sub-device index i. Its coupler flag picks the label
                        // format below.
                        m_ecatSys.GetDeviceInfo(i, ref info);

                        ListViewItem itemSubdevice;
                        if (info.IsCoupler)
                        {
                            // Couplers are labelled by group only, e.g. "(G1)". Modules add their
                            // slot, e.g. "(G1)(S3)". The three subitems match
                            // DescriptionColumnNames_Amax5000.
                            itemSubdevice = new ListViewItem(String.Format("(G{0})", info.GroupId));
                        }
                        else
                        {
                            itemSubdevice = new ListViewItem(String.Format("(G{0})(S{1})", info.GroupId, info.SlotId));
                        }

                        itemSubdevice.SubItems.Add(subDeviceInfo[i]);
                        itemSubdevice.SubItems.Add(info.Description);
                        lviewSubdevice.Add(itemSubdevice);
                    }
                }

                // Columns are set before rows, so the three subitems of each row line up with
                // them.
                platformInfoDescription.SetColumnsOfDescriptionListView(DescriptionColumnNames_Amax5000);
                platformInfoDescription.SetDescriptionListView(lviewSubdevice.ToArray());
                return true;
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                string cap = "Exception";
                MessageBox.Show(msg, cap, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                return false;
            }
        }

        /// <summary>
        /// Writes the name and description into the shared record before sending them. The record
        /// keeps the new text even if the send times out.
        /// </summary>
        private void platformInfoSetting_ApplyDeviceInfClick()
        {
            adamObject.DeviceName = platformInfoSetting.GBXGetDeviceName();
            adamObject.Description = platformInfoSetting.GBXGetDeviceDesc();

            // Requires the selected tree node to have a parent. Its text is passed to
            // SetAdamInformation along with a 1000 timeout.
            if (AdamSocket.SetAdamInformation(AdamInfoType.NullPing, 1000, adamObject, m_TreeView.SelectedNode.Parent.Text))
            {
                MessageBox.Show("Device description change success!", "Device Description Setting", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // The IP parts are already strings, so X2 leaves them as they are. The node reads
                // as the four decimal bytes joined by dots, then "-[", the device name and "]".
                selNode.Text = string.Format("{0:X2}.{1:X2}.{2:X2}.{3:X2}", adamObject.IP[0].ToString(), adamObject.IP[1].ToString(), adamObject.IP[2].ToString(), adamObject.IP[3].ToString()) + "-[" + adamObject.DeviceName + "]";
            }
            else
            {
                MessageBox.Show("Set device information timeout!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Validates the typed settings, writes them, resets the device, and on success copies them
        /// back into the shared record. Returns false on a validation failure, a declined yes/no
        /// question or a failed write.
        /// </summary>
        private bool ApplyNetwork(string strIP, string strSubnet, string strGateway)
        {
            Adam.AdamInformation info = adamObject;
            Adam.AdamInformation infoNew = new Adam.AdamInformation();

            // Split here but parsed only when the MAC unlock is active.
            string[] strMacArray = txtMacAddress.Text.Split('-');

            // The IP text exactly as typed, used to reopen the connection when the address
            // changes.
            string strDesIP = strIP;

            bool bValied = true;

            // infoNew is filled from the current record through CopyTo before any field changes.
            // The validators receive it by ref.
            info.CopyTo(ref infoNew);

            // In DHCP mode the typed addresses are not validated.
            if (m_EthernetMode == EthernetMode.Static)
            {
                // Checks run in order and each one only if the previous passed, so only the first
                // problem is reported.
                if (!UtClass.IsValidIP(strIP, ref infoNew))
                {
                    MessageBox.Show("The IP address is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    bValied = false;
                }
                if (bValied && !UtClass.IsValidSubnet(strSubnet, ref infoNew))
                {
                    MessageBox.Show("The subnet address is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    bValied = false;
                }

                if (bValied)
                {
                    // Asks the user a yes/no question. Answering no stops the apply with no
                    // further message.
                    if (!ClassBasicFcn.IsValidIPClassWithYesNoQuestion(
                            strIP,
                            strSubnet))
                    {
                        bValied = false;
                    }
                }

                if (bValied && !UtClass.IsValidGateway(strGateway, ref infoNew))
                {
                    MessageBox.Show("The default gateway is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    bValied = false;
                }
            }

            // Only Static and DHCP set the mode byte. Any other mode keeps the byte that came with
            // CopyTo.
            switch (m_EthernetMode)
            {
                case EthernetMode.Static:
                    infoNew.EthernetMode = (byte)EthernetMode.Static;
                    break;
                case EthernetMode.DHCP:
                    infoNew.EthernetMode = (byte)EthernetMode.DHCP;
                    break;
            }

            // The MAC is parsed only after the hidden unlock. The text must be six '-'-separated
            // hex pairs such as "00-D0-C9-12-34-56". Fewer parts leave the trailing bytes zero.
            // Non-hex text makes Convert.ToByte throw FormatException, and more than six parts run
            // past the 6-byte array.
            if (m_bCanChangeMac)
            {
                byte[] byMAC = new byte[6];
                for (int i = 0; i < strMacArray.Length; i++)
                {
                    byMAC[i] = System.Convert.ToByte(strMacArray[i], 16);
                }
                infoNew.NewMac = byMAC;
            }

            // A failed validation skips the write and returns false. The reason was already shown
            // above.
            if (bValied)
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                // The network settings are written first, and only on success is a Reset sent to
                // apply them. The Reset call's result is not examined, and the wait dialog runs
                // either way.
                bValied = UtClass.SetAdamInformationEx(AdamInfoType.NetworkSetting, 1000, infoNew);

                if (bValied)
                {
                    UtClass.SetAdamInformationEx(AdamInfoType.Reset, 1000, infoNew);

                    FormWait f2 = new FormWait(9000);
                    f2.ShowDialog();
                    f2.Dispose();

                    MessageBox.Show("Change network done!", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);

                    // A changed IP makes the device tree be rebuilt from m_adamList and the
                    // connection be reopened at the address text the user entered. An unchanged IP
                    // only copies the new settings back.
                    if (infoNew.IP[0] != info.IP[0] || infoNew.IP[1] != info.IP[1] || infoNew.IP[2] != info.IP[2] || infoNew.IP[3] != info.IP[3])
                    {
                        infoNew.CopyTo(ref info);
                        // BeginUpdate and EndUpdate keep the tree from redrawing while every node
                        // is removed and reinserted by its list index.
                        m_TreeView.BeginUpdate();
                        FormUDPSearch.ClearNodes(ref m_TreeView);
                        for (int i = 0; i < m_adamList.Count; i++)
                        {
                            Adam.AdamInformation AdamObj = (Adam.AdamInformation)m_adamList[i];
                            FormUDPSearch.InsertNode(ref m_TreeView, i, AdamObj);
                        }
                        m_TreeView.EndUpdate();

                        m_ecatSys.RenewConnection(strDesIP);
                    }
                    else
                        infoNew.CopyTo(ref info);

                    bValied = true;
                }
                else
                {
                    bValied = false;
                    MessageBox.Show("Change network failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }

                // The cursor is restored after both the success path and the failure path.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }

            infoNew = null;
            return bValied;
        }

        private void btnApplyNetwork_Click(object sender, EventArgs e)
        {
            bool bResult = ApplyNetwork(txtIPAddress.Text, txtSubnetAddress.Text, txtDefaultGateway.Text);

            if (bResult)
            {
                // Read back from the shared list, where ApplyNetwork left the applied settings.
                AdamInformation m_adamInformation = (AdamInformation)m_adamList[m_iAdamIndex];

                byte[] byMac = new byte[6];
                Array.Copy(m_adamInformation.Mac, byMac, 6);
                // The event is raised without a null check, so a handler must be attached before
                // Apply can succeed. Handlers get a 6-byte copy of the MAC, not the stored array.
                NetworkSettingChanged(byMac);
            }

            Adam.AdamInformation info = new Adam.AdamInformation();
            adamObject.CopyTo(ref info);
        }

        private void platformInfoSetting_LabelFwDoubleClick()
        {
            // Build string from two firmware bytes, e.g. FwVer[2]=0x1 and FwVer[3]=0x2A give
            // "12A". X1 widens if the byte exceeds 15.
            platformInfoSetting.AddBuildString(adamObject.FwVer[2].ToString("X1") + adamObject.FwVer[3].ToString("X2"));
        }

        /// <summary>
        /// Hidden unlock for MAC editing. The count is checked before it is incremented, so the
        /// first three double-clicks only count and the fourth unlocks the field. lblSwitchId is
        /// wired to this handler too, so both labels share one counter.
        /// </summary>
        private void label4_DoubleClick(object sender, EventArgs e)
        {
            if (m_iMacDoubleClickCount == 3)
            {
                m_bCanChangeMac = true;
                txtMacAddress.ReadOnly = false;
            }
            else
            {
                m_iMacDoubleClickCount++;
            }
        }

        /// <summary>
        /// Right-click shows the sender's context menu. The cast requires the sender to be a
        /// TreeViewAdv with a ContextMenuStrip set.
        /// </summary>
        private void treeViewModbus_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            TreeViewAdv tree = (TreeViewAdv)sender;
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                tree.ContextMenuStrip.Show();
            }
        }

        /// <summary>
        /// Protocol, diagnostics, mapping and alarm pages are built on the first visit to their tab
        /// and reused after that. The Setting tab reloads device values on every visit.
        /// </summary>
        private void tabControlMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Devices changed elsewhere show their new values when the user returns to this tab.
            if (tabControlMain.SelectedTab == tabSetting)
            {
                RefreshNetwork();
            }
            else if (tabControlMain.SelectedTab == tabModbusAddressSetting)
            {
                if (m_modbusMappingView == null) InitAmaxModbusMappingView();
            }
            else if (tabControlMain.SelectedTab == tabEthernetIp)
            {
                if (m_ethernetIpMappingView == null) InitAmaxEthernetIpMappingPage();
            }
            else if (tabControlMain.SelectedTab == tabCommDiag)
            {
                if (m_commDiagView == null) InitAmaxCommDiagPage();
            }
            else if (tabControlMain.SelectedTab == tabEcatMapping)
            {
                if (m_pdoAssignmentView == null) InitPdoAssignmentPage();
            }
            else if (tabControlMain.SelectedTab == tabAlarm)
            {
                if (m_alarmView == null) InitAlarmPage(ref m_statusBarMain);
                // The alarm timer is switched on every time the tab is shown, not only on first
                // creation.
                m_alarmPres.TimerStatus = true;
            }
            else if (tabControlMain.SelectedTab == this.tabAccessControl)
            {
                // The Access Control page is built inline on the first visit, using the same null
                // test as the other pages.
                if (m_AccessCtrlView == null)
                {
                    m_AccessCtrlView = new ConfigPages.AccessControl.AccessCtrlView();
                    m_AccessCtrlView.AutoSize = true;
                    this.tabAccessControl.Controls.Add(m_AccessCtrlView);
                    m_AccessCtrlPres = new ConfigPages.AccessControl.AccessCtrlPres(m_AccessCtrlView, m_ecatSys);
                }
            }

            // Any other tab stops the alarm polling, so it runs only while the Alarm tab is
            // visible.
            if (m_alarmPres != null && tabControlMain.SelectedTab != tabAlarm)
            {
                m_alarmPres.TimerStatus = false;
            }
        }

        /// <summary>
        /// The mapping page's RescanSubDevices event runs this form's RescanSubDevices, which
        /// rescans without the Modbus table clear done by the Rescan button.
        /// </summary>
        private void InitPdoAssignmentPage()
        {
            m_pdoAssignmentView = new ConfigPages.PdoAssignmentSetting.PdoAssignmentView();
            m_pdoAssignmentView.AutoSize = true;
            this.tabEcatMapping.Controls.Add(m_pdoAssignmentView);
            m_pdoAssignmentPres = new ConfigPages.PdoAssignmentSetting.PdoAssignmentPres(m_pdoAssignmentView, m_ecatSys);

            m_pdoAssignmentPres.RescanSubDevices += new ConfigPages.PdoAssignmentSetting.PdoAssignmentPres.EventHandler_RescanSubdevices(RescanSubDevices);
            ApplyThemeIfNeeded(m_pdoAssignmentView);
            Advantech.AdamForm.UtClass.CatchUpAutoFontSizeForLazyContent(m_pdoAssignmentView);
        }

        /// <summary>
        /// Without a theme, controls keep their designer colours.
        /// </summary>
        private void ApplyThemeIfNeeded(Control ctrl)
        {
            if (m_formTheme == null || ctrl == null) return;
            ctrl.BackColor = m_formTheme.SurfaceBackground;
            AmaxFormTheme.ApplyThemeToControls(ctrl.Controls, m_formTheme);
        }

        private void timer_Tick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// On an AMAX-5070 the EtherNet/IP tab is dropped, and the mapping and port-conflict checks
        /// run, each able to show a warning at load. Other devices lose the Modbus and EtherCAT
        /// mapping tabs. The Alarm tab needs firmware v1.3.3_70.1.024 or later, the Access Control
        /// tab v1.4.1_70.1.034 or later.
        /// </summary>
        private void FormAmax5070_Load(object sender, EventArgs e)
        {
            // Tabs removed here are gone before the user can select them, so the tab handler never
            // builds their pages.
            if (m_isAmax5070 == true)
            {
                tabControlMain.TabPages.Remove(tabEthernetIp);
                // The PDO check runs before the port check. If both find problems, the mapping
                // warning appears first.
                CheckPdoAssignment();
                CheckComModuleModbusTcpPortConflict();
            }
            else
            {
                tabControlMain.TabPages.Remove(tabModbusAddressSetting);
                tabControlMain.TabPages.Remove(tabEcatMapping);
            }

            // Version strings go to CheckFwSupport as written. The Access Control minimum is taken
            // from EcatSystem.FwVerSupportAccessControl.
            if (m_ecatSys.CheckFwSupport("v1.3.3_70.1.024") == false)
            {
                tabControlMain.TabPages.Remove(tabAlarm);
            }
            if (m_ecatSys.CheckFwSupport(EcatSystem.FwVerSupportAccessControl) == false)
            {
                tabControlMain.TabPages.Remove(this.tabAccessControl);
            }

            // If dialog was opened with a theme from the Catalog, apply it to this form and all child tabs
            if (m_formTheme != null)
            {
                this.BackColor = m_formTheme.SurfaceBackground;
                AmaxFormTheme.ApplyThemeToControls(this.Controls, m_formTheme);
            }
        }

        /// <summary>
        /// Finds sub-devices whose COM module reports the same port number. Only sub-devices in
        /// state ERR_NONE with a COM module and a successful port read count. The first user of a
        /// port is recorded with its sub-device index. Each later user adds its own name, and the
        /// first user's name is added once. Example: A, B and C all on one port give the list A, B,
        /// C.
        /// </summary>
        private void CheckComModuleModbusTcpPortConflict()
        {
            // Pairs each port with the index of the first sub-device using it, searched linearly
            // for every module.
            List<Tuple<ushort, int>> modbusTcpPorts = new List<Tuple<ushort, int>>();
            List<string> modulesWithConflictedPorts = new List<string>();

            for (int i = 0, n = m_ecatSys.GetSubDeviceCount(); i < n; ++i)
            {
                var subDevice = m_ecatSys.GetEcatSubDevice(i);
                if (subDevice.GetDeviceInfo().CurrentState != ErrSubDeviceState.ErrorFree)
                    continue;

                // GetModule gives the COM function module of sub-device i, and null when it has
                // none.
                var communicationModule = (CommunicationModule)m_ecatSys.GetModule(i, FunctionBitMap.COM);
                if (communicationModule == null)
                    continue;

                ushort port = 0;
                // A failed port read skips the module, so it can neither conflict nor be recorded
                // as a port's first user.
                if (communicationModule.GetModbusRtuPort(ref port) != AmaxErr.AmaxSuccess)
                    continue;


                Tuple<ushort, int> foundPort = modbusTcpPorts.FirstOrDefault(p => p.Item1 == port);
                if (foundPort != null)
                {
                    var previousSubDevice = m_ecatSys.GetEcatSubDevice(foundPort.Item2);
                    string prevDeviceName = previousSubDevice.GetDeviceInfo().UniqueDeviceName;
                    string currentDeviceName = subDevice.GetDeviceInfo().UniqueDeviceName;
                    // Keeps the first owner from being listed again when a third or later module
                    // shares its port.
                    if (!modulesWithConflictedPorts.Contains(prevDeviceName))
                        modulesWithConflictedPorts.Add(prevDeviceName);
                    modulesWithConflictedPorts.Add(currentDeviceName);
                }
                else
                {
                    modbusTcpPorts.Add(Tuple.Create(port, i));
                }
            }

            // Nothing is shown when no port is shared. Otherwise one warning lists each name on
            // its own line.
            if (modulesWithConflictedPorts.Count > 0)
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.Append("The Modbus TCP port setting of the following COM modules is conflicted:\n");
                foreach (string deviceName in modulesWithConflictedPorts)
                {
                    sb.Append(deviceName);
                    sb.Append('\n');
                }
                MessageBox.Show(sb.ToString(), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
        }



        /// <summary>
        /// Stops at the first sub-device in ERR_NONE state that supports predefined or slot PDO
        /// assignment but has none assigned. Product types containing "Unknown" never trigger the
        /// warning.
        /// </summary>
        private void CheckPdoAssignment()
        {
            // Stays true unless one sub-device fails either assignment check.
            bool bEcatMappingOk = true;
            int nSubdeviceCount = m_ecatSys.GetSubDeviceCount();
            for (int i = 0; i < nSubdeviceCount; i++)
            {
                DeviceInfo devInfo = m_ecatSys.GetEcatSubDevice(i).GetDeviceInfo();
                if (devInfo.CurrentState == ErrSubDeviceState.ErrorFree)
                {
                    if (devInfo.IsPreDefineSupported &&
                        !devInfo.IsPredefinePdoAssigned &&
                        !devInfo.ProductType.Contains("Unknown"))
                    {
                        bEcatMappingOk = false;
                        break;
                    }

                    // The slot check is reached only when the predefined check did not already
                    // stop the loop.
                    if (devInfo.IsSlotsSupported &&
                        !devInfo.ProductType.Contains("Unknown") &&
                        !devInfo.IsSlotsPdoAssigned)
                    {
                        bEcatMappingOk = false;
                        break;
                    }
                }
            }

            if (!bEcatMappingOk)
            {
                MessageBox.Show("The EtherCAT Mapping of some devices has not been configured (marked with an exclamation mark). Please update it in the EtherCAT Mapping tab before using the devices.",
                    "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// The Modbus table is cleared before the rescan.
        /// </summary>
        private void btnRescanConnection_Click(object sender, EventArgs e)
        {
            m_ecatSys.ClearModbusTable();
            RescanSubDevices();
        }

        /// <summary>
        /// Also raised by the EtherCAT Mapping page after PDO changes. Without a lead coupler it
        /// reports an error and does nothing.
        /// </summary>
        private void RescanSubDevices()
        {
            m_ecatSys.GetLeadCouplerModule(out CouplerModule CouplerModule);
            if (CouplerModule is null)
            {
                MessageBox.Show("The coupler is not initialized correctly.", "Rescan setting", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return;
            }

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            // The rescan call's result is not examined. Completion is judged only by the polled
            // topology status.
            CouplerModule.Rescan();

            // The dialog polls CheckTopologyScanFinished until it succeeds or the wait bound
            // passes.
            var formWaitFoStatus = new FormWaitFoStatus(5000, 180000, true);
            formWaitFoStatus.GetStatus += CheckTopologyScanFinished;
            formWaitFoStatus.ShowDialog();
            TaskWaitingStatus waitResult = formWaitFoStatus.WaitingStatus;
            formWaitFoStatus.Dispose();

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

            // A result that is neither Timeout nor Finished leaves the tree unchanged, with no
            // message.
            if (waitResult == TaskWaitingStatus.Timeout)
            {
                MessageBox.Show("Device rescan is timeout !", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return;
            }
            else if (waitResult == TaskWaitingStatus.Finished)
            {
                selNode.Nodes.Clear();
                m_TreeView.SelectedNode = null;
                m_TreeView.SelectedNode = selNode;
            }
        }

        /// <summary>
        /// Status probe polled by the wait dialogs. It returns Success only when the topology
        /// status can be read and ScanBusy is 0. A failed read and a scan still in progress both
        /// give InProgress, so the dialog polls on.
        /// </summary>
        private FuncCheckStatus CheckTopologyScanFinished()
        {
            FuncCheckStatus checkResult = FuncCheckStatus.InProgress;
            Advantech.AmaxLib.TopologyStatus topologyStatus = default(Advantech.AmaxLib.TopologyStatus);
            if (m_ecatSys.GetTopologyStatus(ref topologyStatus) && topologyStatus.ScanBusy == 0)
            {
                checkResult = FuncCheckStatus.Finished;
            }
            return checkResult;
        }

        /// <summary>
        /// Restarts the device and waits, bounded by m_maxRebootWaitTime, until the topology scan
        /// reports idle, then rebuilds the node's children.
        /// </summary>
        private void btnSystemReset_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            // Starts as Timeout and changes only if the reset call succeeds and the dialog runs.
            TaskWaitingStatus waitResult = TaskWaitingStatus.Timeout;
            if (m_ecatSys.ResetSystem())
            {
                var formWaitFoStatus = new FormWaitFoStatus(0, m_maxRebootWaitTime, true);
                formWaitFoStatus.GetStatus += CheckTopologyScanFinished;
                formWaitFoStatus.ShowDialog();
                waitResult = formWaitFoStatus.WaitingStatus;
                formWaitFoStatus.Dispose();
            }
            else
            {
                // The restart request failed, so no wait dialog is shown.
                MessageBox.Show("System restart failed !", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return;
            }

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

            if (waitResult == TaskWaitingStatus.Timeout)
            {
                MessageBox.Show("System restart is timeout !", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return;
            }
            else if (waitResult == TaskWaitingStatus.Finished)
            {
                selNode.Nodes.Clear();
                m_TreeView.SelectedNode = null;
                m_TreeView.SelectedNode = selNode;
            }
        }

        //Application of Cable Redundancy Setting
        private void btnCableRedundApply_Click(object sender, EventArgs e)
        {
            // The wanted state comes from the Enable radio. Disable, or neither checked, means
            // false.
            bool bApplyEnable = rdoCableRedundEnable.Checked;
            bool bCurrenEnable = false;
            string deviceName = m_ecatSys.GetCouplerDeviceName();
            // The current state is read first so that a write is made only when it differs.
            if (!m_ecatSys.GetCableRedundancyStatus(ref bCurrenEnable))
            {
                MessageBox.Show("Communication Failed with " + deviceName + ".",
                    "Cable-Redundancy Setting",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error,
                    MessageBoxDefaultButton.Button1);
                return;
            }

            if (bCurrenEnable == bApplyEnable)
            {
                MessageBox.Show("Cable Redundancy is already " + (bApplyEnable ? "Enabled" : "Disabled"),
                    "Cable-Redundancy Setting",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information,
                    MessageBoxDefaultButton.Button1);
                return;
            }

            // The cabling instruction is shown before the write is sent.
            if (bApplyEnable)
            {
                MessageBox.Show($"Please connect the redundancy cable from Ethernet port2 of {deviceName} to the last AMAX etherCat device",
                    "Cable-Redundancy Setting",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information,
                    MessageBoxDefaultButton.Button1);
            }
            else
            {
                MessageBox.Show("Please Remove the redundancy cable from Ethernet port2 of " + deviceName,
                    "Cable-Redundancy Setting",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information,
                    MessageBoxDefaultButton.Button1);
            }

            if (!m_ecatSys.SetCableRedundancyEnable(bApplyEnable))
            {
                MessageBox.Show("Setting up cable redundancy setup failed !", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return;
            }

            MessageBox.Show("Setting up cable redundancy setup succeeded. It takes about 50 seconds to reset " + deviceName,
                "Cable-Redundancy Setting",
                MessageBoxButtons.OK,
                MessageBoxIcon.Information,
                MessageBoxDefaultButton.Button1);

            // Polls the topology scan until the coupler comes back after the change or the wait
            // bound passes.
            var formWaitFoStatus = new FormWaitFoStatus(0, m_maxRebootWaitTime, true);
            formWaitFoStatus.GetStatus += CheckTopologyScanFinished;
            formWaitFoStatus.ShowDialog();
            TaskWaitingStatus waitResult = formWaitFoStatus.WaitingStatus;
            formWaitFoStatus.Dispose();

            if (waitResult == TaskWaitingStatus.Timeout)
            {
                MessageBox.Show("Setting up cable redundancy setup is timeout !", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return;
            }
            else if (waitResult == TaskWaitingStatus.Finished)
            {
                selNode.Nodes.Clear();
                m_TreeView.SelectedNode = null;
                m_TreeView.SelectedNode = selNode;
            }
        }

        /// <summary>
        /// Lets digits, '.', ',' and backspace (char 8) through, and drops every other typed
        /// character.
        /// </summary>
        private void txt_KeyPress(object sender, KeyPressEventArgs e)
        {
            // In this form the filter is attached only to txtFsvTimeout. txtHostIdleTimeout
            // accepts any text and relies on the parse in btnApplyHostIdleTime_Click.
            if (e.KeyChar.CompareTo('0') >= 0 && e.KeyChar.CompareTo('9') <= 0)
            {
                e.Handled = false;
            }
            else if (e.KeyChar.CompareTo('.') == 0 || e.KeyChar.CompareTo(',') == 0)
            {
                e.Handled = false;
            }
            else if (e.KeyChar == 8)
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }

        private void btnRefreshTopologyStatus_Click(object sender, EventArgs e)
        {
            RefreshTopologyStatus();
        }

        private void RefreshTopologyStatus()
        {
            // Counts are shown as read. A ScanBusy of 0 is the value CheckTopologyScanFinished
            // treats as done.
            TopologyStatus topologyStatus = default;
            if (m_ecatSys.GetTopologyStatus(ref topologyStatus))
            {
                this.txbTotalSlaveCnt.Text = topologyStatus.TotalSlaveCount.ToString();
                this.txbRing0SlaveCnt.Text = topologyStatus.Ring0SlaveCcount.ToString();
                this.txbRing1SlaveCnt.Text = topologyStatus.Ring1SlaveCcount.ToString();
                this.txbTopologyScanBusy.Text = topologyStatus.ScanBusy.ToString();
            }
            else
            {
                MessageBox.Show("Refresh Topology Status Failed!",
                    "Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error,
                    MessageBoxDefaultButton.Button1);
            }
        }

        private void btnRefreshCableRedundancyLinkStatus_Click(object sender, EventArgs e)
        {
            // While the device does not answer, the button does nothing and shows no message.
            if (m_ecatSys.IsCommunicable)
            {
                bool bLinked = false;
                if (m_ecatSys.GetCableRedundancyLinkStatus(ref bLinked))
                {
                    txbCableRedundLinkStatus.Text = bLinked ? "Linked" : "Unlinked";
                }
                else
                {
                    MessageBox.Show("Refresh Cable Redundancy Link Status Failed!",
                        "Error",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error,
                        MessageBoxDefaultButton.Button1);
                }
            }
        }

        /// <summary>
        /// Subitems are drawn in the item's fore color, vertically centred, over the default
        /// background.
        /// </summary>
        private void ListView_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            // Only the text is drawn, with no background or focus drawing for the subitem.
            Color col = e.Item.ForeColor;

            TextRenderer.DrawText(e.Graphics,
            e.SubItem.Text,
            e.SubItem.Font,
            e.Bounds,
            col,
            TextFormatFlags.VerticalCenter);
        }

        private void ListView_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            // With a theme every header uses PrimaryBlue. Without one, column 1 gets a second blue
            // so it stands apart. Text is always white and centred.
            Color col = m_formTheme != null ? m_formTheme.PrimaryBlue : Color.FromArgb(101, 153, 255);
            if (e.ColumnIndex == 1 && m_formTheme == null)
            {
                col = Color.FromArgb(101, 105, 224);
            }

            // The brush is disposed right after the header rectangle is filled.
            using (Brush b = new SolidBrush(col))
            {
                e.Graphics.FillRectangle(b, e.Bounds);
            }

            TextRenderer.DrawText(e.Graphics,
                        e.Header.Text,
                        e.Font,
                        e.Bounds,
                        Color.White,
                        TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }

        /// <summary>
        /// A new view and presenter are built for each click and shown modally.
        /// </summary>
        private void btnTcpFsvSetting_Click(object sender, EventArgs e)
        {
            // Each click replaces the stored view and presenter, so the form keeps a reference
            // only to the latest pair.
            m_tcpWatchDogFsvView = new ConfigPages.TcpWatchDogFsv.TcpWatchDogFsvView();
            m_tcpWatchDogFsvPres = new ConfigPages.TcpWatchDogFsv.TcpWatchDogFsvPres(m_tcpWatchDogFsvView, m_ecatSys);
            // Font sizing is matched to tabControlMain before the dialog opens.
            Advantech.AdamForm.UtClass.ApplyAutoFontSizeToStandaloneDialog(m_tcpWatchDogFsvView, tabControlMain);
            m_tcpWatchDogFsvView.ShowDialog();
        }

        /// <summary>
        /// Watchdog timeout must parse as an integer from 1 to 65535. Any parse failure, including
        /// text with '.' or ',' that the key filter lets through, ends in the range message.
        /// </summary>
        private void btnApplyFsv_Click(object sender, EventArgs e)
        {
            bool bResult;
            bool isChecked = chbxEnableFsv.Checked;
            int nValue = 1;

            int wdtMinTimeOut = 1;
            int wdtMaxTimeOut = 0xffff;

            bool bValied = true;
            try
            {
                // "30", the designer default, passes. "0" and "70000" fail the range, and "3.5"
                // fails to parse.
                nValue = Convert.ToInt32(txtFsvTimeout.Text);
                if (nValue < wdtMinTimeOut || nValue > wdtMaxTimeOut)
                {
                    bValied = false;
                }
            }
            catch (Exception)
            {
                bValied = false;
            }

            if (!bValied)
            {
                MessageBox.Show("The timeout value should be between " + wdtMinTimeOut.ToString() + " and " + wdtMaxTimeOut.ToString() + "!",
                       "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return;
            }

            // The timeout is written before the enable flag. The enable write is still attempted
            // if the timeout write failed. The success message and the refresh depend only on the
            // enable result.
            bResult = m_ecatSys.SetFsvWdtTimeoutValue(nValue);
            // A failed timeout write is reported but does not stop the enable write below.
            if (!bResult) MessageBox.Show("Set FSV timeout value failed!",
                        "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);

            bResult = m_ecatSys.SetFsvWdtEnable(isChecked);
            if (!bResult) MessageBox.Show("Set FSV enable failed!",
                        "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);

            if (bResult)
            {
                MessageBox.Show("Set FSV setting successfully!", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                RefreshFsvWdtSetting();
            }
        }

        /// <summary>
        /// Each read failure gets its own message box. A failed read leaves that control's previous
        /// value.
        /// </summary>
        private void RefreshFsvWdtSetting()
        {
            bool isChecked = false;
            int nValue = 0;

            if (m_ecatSys.GetFsvWdtEnable(ref isChecked))
            {
                chbxEnableFsv.Checked = isChecked;
            }
            else
            {
                MessageBox.Show("Get FSV enable failed!",
                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }

            if (m_ecatSys.GetFsvWdtTimeoutValue(ref nValue))
            {
                txtFsvTimeout.Text = nValue.ToString();
            }
            else
            {
                MessageBox.Show("Get FSV timeout value failed!",
                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }

        private void RefreshHostIdleTimeout()
        {
            // Shown as an unsigned decimal. A failed read keeps the box's previous text.
            uint nValue = 0;

            if (m_ecatSys.GetHostIdleTimeout(ref nValue))
            {
                txtHostIdleTimeout.Text = nValue.ToString();
            }
            else
            {
                MessageBox.Show("Get Host Idle timeout value failed!",
                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Host idle timeout, 0 to 65535 seconds, where 0 disables it. Since nValue is unsigned,
        /// the lower-bound test cannot trip. A negative entry is rejected because Convert.ToUInt32
        /// throws on it.
        /// </summary>
        private void btnApplyHostIdleTime_Click(object sender, EventArgs e)
        {
            uint nValue = 0;

            var minValue = 0;
            var maxValue = 0xffff;

            bool bValied = true;

            try
            {
                // "0" passes and disables the timeout. "65536" fails the upper bound, and "-1"
                // throws, which ends in the range message.
                nValue = Convert.ToUInt32(txtHostIdleTimeout.Text);
                if (nValue < minValue || nValue > maxValue)
                {
                    bValied = false;
                }
            }
            catch (Exception)
            {
                bValied = false;
            }

            if (!bValied)
            {
                MessageBox.Show("The timeout value should be between " + minValue.ToString() + " and " + maxValue.ToString() + "!",
                       "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
            else
            {
                // After a successful write the value is read back, so the box shows what the
                // device holds.
                var result = m_ecatSys.SetHostIdleTimeout(nValue);

                if (result)
                {
                    MessageBox.Show("Set Host Idle timeout value successfully!", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                    RefreshHostIdleTimeout();
                }
                else
                {
                    MessageBox.Show("Set Host Idle timeout value failed!",
                              "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
            }
        }
        #endregion

        #region Form Designer
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components holds the designer's Timer. The child controls are disposed by
            // base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            global::System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAmax5070));
            this.tabControlMain = new System.Windows.Forms.TabControl();
            this.tabInfomation = new System.Windows.Forms.TabPage();
            this.platformInfoDescription = new Advantech.IOUserCtl.PlatformInfoDescription();
            this.platformInfoSetting = new AmaxPlatformInfoSetting();
            this.tabSetting = new System.Windows.Forms.TabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.gpxHostIdleTimeout = new System.Windows.Forms.GroupBox();
            this.pbxHostIdleTimeout = new System.Windows.Forms.PictureBox();
            this.btnApplyHostIdleTime = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.txtHostIdleTimeout = new System.Windows.Forms.TextBox();
            this.gbxFsvSetting = new System.Windows.Forms.GroupBox();
            this.txtFsvTimeout = new System.Windows.Forms.TextBox();
            this.btnTcpFsvSetting = new System.Windows.Forms.Button();
            this.btnApplyFsv = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.chbxEnableFsv = new System.Windows.Forms.CheckBox();
            this.gbxSystemRestart = new System.Windows.Forms.GroupBox();
            this.btnSystemReset = new System.Windows.Forms.Button();
            this.gpxRedundant = new System.Windows.Forms.GroupBox();
            this.btnRefreshCableRedundancyStatus = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnRefreshTopologyStatus = new System.Windows.Forms.Button();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.txbRing1SlaveCnt = new System.Windows.Forms.TextBox();
            this.txbRing0SlaveCnt = new System.Windows.Forms.TextBox();
            this.txbTopologyScanBusy = new System.Windows.Forms.TextBox();
            this.txbTotalSlaveCnt = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.btnCableRedundApply = new System.Windows.Forms.Button();
            this.txbCableRedundStatus = new System.Windows.Forms.TextBox();
            this.txbCableRedundLinkStatus = new System.Windows.Forms.TextBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.rdoCableRedundDisable = new System.Windows.Forms.RadioButton();
            this.rdoCableRedundEnable = new System.Windows.Forms.RadioButton();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.gbxResetConnection = new System.Windows.Forms.GroupBox();
            this.btnResetConnection = new System.Windows.Forms.Button();
            this.gbxNetwork = new System.Windows.Forms.GroupBox();
            this.gbxIpMode = new System.Windows.Forms.GroupBox();
            this.rdobtStatic = new System.Windows.Forms.RadioButton();
            this.rdobtDhcp = new System.Windows.Forms.RadioButton();
            this.panelSwitchID = new System.Windows.Forms.Panel();
            this.txbAmax5070SwitchId = new System.Windows.Forms.TextBox();
            this.pbxSwitchIdTip = new System.Windows.Forms.PictureBox();
            this.lblSwitchId = new System.Windows.Forms.Label();
            this.panelNetworkSettingInfo = new System.Windows.Forms.Panel();
            this.txtDefaultGateway = new System.Windows.Forms.TextBox();
            this.txtIPAddress = new System.Windows.Forms.TextBox();
            this.txtSubnetAddress = new System.Windows.Forms.TextBox();
            this.txtMacAddress = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.btnApplyNetwork = new System.Windows.Forms.Button();
            this.tabModbusAddressSetting = new System.Windows.Forms.TabPage();
            this.tabEthernetIp = new System.Windows.Forms.TabPage();
            this.tabAlarm = new System.Windows.Forms.TabPage();
            this.tabEcatMapping = new System.Windows.Forms.TabPage();
            this.tabAccessControl = new System.Windows.Forms.TabPage();
            this.tabCommDiag = new System.Windows.Forms.TabPage();
            this.button1 = new System.Windows.Forms.Button();
            this.timerCableRedundancyLinkStatus = new System.Windows.Forms.Timer(this.components);
            this.tabControlMain.SuspendLayout();
            this.tabInfomation.SuspendLayout();
            this.tabSetting.SuspendLayout();
            this.panel1.SuspendLayout();
            this.gpxHostIdleTimeout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxHostIdleTimeout)).BeginInit();
            this.gbxFsvSetting.SuspendLayout();
            this.gbxSystemRestart.SuspendLayout();
            this.gpxRedundant.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.panel2.SuspendLayout();
            this.gbxResetConnection.SuspendLayout();
            this.gbxNetwork.SuspendLayout();
            this.gbxIpMode.SuspendLayout();
            this.panelSwitchID.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxSwitchIdTip)).BeginInit();
            this.panelNetworkSettingInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControlMain
            // 
            this.tabControlMain.Controls.Add(this.tabInfomation);
            this.tabControlMain.Controls.Add(this.tabSetting);
            this.tabControlMain.Controls.Add(this.tabModbusAddressSetting);
            this.tabControlMain.Controls.Add(this.tabEthernetIp);
            this.tabControlMain.Controls.Add(this.tabAlarm);
            this.tabControlMain.Controls.Add(this.tabEcatMapping);
            this.tabControlMain.Controls.Add(this.tabAccessControl);
            this.tabControlMain.Controls.Add(this.tabCommDiag);
            this.tabControlMain.Location = new System.Drawing.Point(16, 16);
            this.tabControlMain.Name = "tabControlMain";
            this.tabControlMain.SelectedIndex = 0;
            this.tabControlMain.Size = new System.Drawing.Size(598, 553);
            this.tabControlMain.TabIndex = 0;
            this.tabControlMain.SelectedIndexChanged += new System.EventHandler(this.tabControlMain_SelectedIndexChanged);
            // 
            // tabInfomation
            // 
            this.tabInfomation.Controls.Add(this.platformInfoDescription);
            this.tabInfomation.Controls.Add(this.platformInfoSetting);
            this.tabInfomation.Location = new System.Drawing.Point(4, 23);
            this.tabInfomation.Name = "tabInfomation";
            this.tabInfomation.Padding = new System.Windows.Forms.Padding(3);
            this.tabInfomation.Size = new System.Drawing.Size(590, 526);
            this.tabInfomation.TabIndex = 0;
            this.tabInfomation.Text = "Information";
            this.tabInfomation.UseVisualStyleBackColor = true;
            // 
            // platformInfoDescription
            // 
            this.platformInfoDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this.platformInfoDescription.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.platformInfoDescription.Location = new System.Drawing.Point(3, 262);
            this.platformInfoDescription.Name = "platformInfoDescription";
            this.platformInfoDescription.Size = new System.Drawing.Size(584, 261);
            this.platformInfoDescription.TabIndex = 1;
            // 
            // platformInfoSetting
            // 
            this.platformInfoSetting.Dock = System.Windows.Forms.DockStyle.Top;
            this.platformInfoSetting.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.platformInfoSetting.Location = new System.Drawing.Point(3, 3);
            this.platformInfoSetting.Name = "platformInfoSetting";
            this.platformInfoSetting.Size = new System.Drawing.Size(584, 259);
            this.platformInfoSetting.TabIndex = 2;
            // 
            // tabSetting
            // 
            this.tabSetting.Controls.Add(this.panel1);
            this.tabSetting.Location = new System.Drawing.Point(4, 23);
            this.tabSetting.Name = "tabSetting";
            this.tabSetting.Padding = new System.Windows.Forms.Padding(3);
            this.tabSetting.Size = new System.Drawing.Size(590, 526);
            this.tabSetting.TabIndex = 1;
            this.tabSetting.Text = "Setting";
            this.tabSetting.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.gpxHostIdleTimeout);
            this.panel1.Controls.Add(this.gbxFsvSetting);
            this.panel1.Controls.Add(this.gbxSystemRestart);
            this.panel1.Controls.Add(this.gpxRedundant);
            this.panel1.Controls.Add(this.gbxResetConnection);
            this.panel1.Controls.Add(this.gbxNetwork);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(584, 520);
            this.panel1.TabIndex = 21;
            // 
            // gpxHostIdleTimeout
            // 
            this.gpxHostIdleTimeout.Controls.Add(this.pbxHostIdleTimeout);
            this.gpxHostIdleTimeout.Controls.Add(this.btnApplyHostIdleTime);
            this.gpxHostIdleTimeout.Controls.Add(this.label2);
            this.gpxHostIdleTimeout.Controls.Add(this.txtHostIdleTimeout);
            this.gpxHostIdleTimeout.Location = new System.Drawing.Point(3, 147);
            this.gpxHostIdleTimeout.Name = "gpxHostIdleTimeout";
            this.gpxHostIdleTimeout.Size = new System.Drawing.Size(283, 61);
            this.gpxHostIdleTimeout.TabIndex = 30;
            this.gpxHostIdleTimeout.TabStop = false;
            this.gpxHostIdleTimeout.Text = "Host Idle TImeout";
            this.gpxHostIdleTimeout.Visible = false;
            // 
            // pbxHostIdleTimeout
            // 
            this.pbxHostIdleTimeout.Image = ((System.Drawing.Image)(resources.GetObject("pbxHostIdleTimeout.Image")));
            this.pbxHostIdleTimeout.Location = new System.Drawing.Point(149, 23);
            this.pbxHostIdleTimeout.Name = "pbxHostIdleTimeout";
            this.pbxHostIdleTimeout.Size = new System.Drawing.Size(22, 18);
            this.pbxHostIdleTimeout.TabIndex = 60;
            this.pbxHostIdleTimeout.TabStop = false;
            // 
            // btnApplyHostIdleTime
            // 
            this.btnApplyHostIdleTime.Location = new System.Drawing.Point(177, 19);
            this.btnApplyHostIdleTime.Name = "btnApplyHostIdleTime";
            this.btnApplyHostIdleTime.Size = new System.Drawing.Size(100, 29);
            this.btnApplyHostIdleTime.TabIndex = 0;
            this.btnApplyHostIdleTime.Text = "Apply";
            this.btnApplyHostIdleTime.UseVisualStyleBackColor = true;
            this.btnApplyHostIdleTime.Click += new System.EventHandler(this.btnApplyHostIdleTime_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(91, 25);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(57, 14);
            this.label2.TabIndex = 1;
            this.label2.Text = "second(s)";
            // 
            // txtHostIdleTimeout
            // 
            this.txtHostIdleTimeout.Location = new System.Drawing.Point(8, 22);
            this.txtHostIdleTimeout.Name = "txtHostIdleTimeout";
            this.txtHostIdleTimeout.Size = new System.Drawing.Size(79, 20);
            this.txtHostIdleTimeout.TabIndex = 0;
            // 
            // gbxFsvSetting
            // 
            this.gbxFsvSetting.Controls.Add(this.txtFsvTimeout);
            this.gbxFsvSetting.Controls.Add(this.btnTcpFsvSetting);
            this.gbxFsvSetting.Controls.Add(this.btnApplyFsv);
            this.gbxFsvSetting.Controls.Add(this.label1);
            this.gbxFsvSetting.Controls.Add(this.chbxEnableFsv);
            this.gbxFsvSetting.Location = new System.Drawing.Point(3, 215);
            this.gbxFsvSetting.Name = "gbxFsvSetting";
            this.gbxFsvSetting.Size = new System.Drawing.Size(578, 69);
            this.gbxFsvSetting.TabIndex = 29;
            this.gbxFsvSetting.TabStop = false;
            this.gbxFsvSetting.Text = "Fail Safe Value Setting";
            // 
            // txtFsvTimeout
            // 
            this.txtFsvTimeout.Location = new System.Drawing.Point(149, 39);
            this.txtFsvTimeout.Name = "txtFsvTimeout";
            this.txtFsvTimeout.Size = new System.Drawing.Size(128, 20);
            this.txtFsvTimeout.TabIndex = 4;
            this.txtFsvTimeout.Text = "30";
            this.txtFsvTimeout.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txt_KeyPress);
            // 
            // btnTcpFsvSetting
            // 
            this.btnTcpFsvSetting.Location = new System.Drawing.Point(467, 30);
            this.btnTcpFsvSetting.Name = "btnTcpFsvSetting";
            this.btnTcpFsvSetting.Size = new System.Drawing.Size(100, 29);
            this.btnTcpFsvSetting.TabIndex = 3;
            this.btnTcpFsvSetting.Text = "Setting";
            this.btnTcpFsvSetting.UseVisualStyleBackColor = true;
            this.btnTcpFsvSetting.Click += new System.EventHandler(this.btnTcpFsvSetting_Click);
            // 
            // btnApplyFsv
            // 
            this.btnApplyFsv.Location = new System.Drawing.Point(331, 30);
            this.btnApplyFsv.Name = "btnApplyFsv";
            this.btnApplyFsv.Size = new System.Drawing.Size(100, 29);
            this.btnApplyFsv.TabIndex = 3;
            this.btnApplyFsv.Text = "Apply";
            this.btnApplyFsv.UseVisualStyleBackColor = true;
            this.btnApplyFsv.Click += new System.EventHandler(this.btnApplyFsv_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(14, 45);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(73, 14);
            this.label1.TabIndex = 1;
            this.label1.Text = "Timeout (sec)";
            // 
            // chbxEnableFsv
            // 
            this.chbxEnableFsv.AutoSize = true;
            this.chbxEnableFsv.Location = new System.Drawing.Point(14, 20);
            this.chbxEnableFsv.Name = "chbxEnableFsv";
            this.chbxEnableFsv.Size = new System.Drawing.Size(157, 18);
            this.chbxEnableFsv.TabIndex = 0;
            this.chbxEnableFsv.Text = "Enable Communication FSV";
            this.chbxEnableFsv.UseVisualStyleBackColor = true;
            // 
            // gbxSystemRestart
            // 
            this.gbxSystemRestart.Controls.Add(this.btnSystemReset);
            this.gbxSystemRestart.Location = new System.Drawing.Point(452, 147);
            this.gbxSystemRestart.Name = "gbxSystemRestart";
            this.gbxSystemRestart.Size = new System.Drawing.Size(129, 61);
            this.gbxSystemRestart.TabIndex = 28;
            this.gbxSystemRestart.TabStop = false;
            this.gbxSystemRestart.Text = "System Restart";
            // 
            // btnSystemReset
            // 
            this.btnSystemReset.Location = new System.Drawing.Point(18, 19);
            this.btnSystemReset.Name = "btnSystemReset";
            this.btnSystemReset.Size = new System.Drawing.Size(100, 29);
            this.btnSystemReset.TabIndex = 0;
            this.btnSystemReset.Text = "Apply";
            this.btnSystemReset.UseVisualStyleBackColor = true;
            this.btnSystemReset.Click += new System.EventHandler(this.btnSystemReset_Click);
            // 
            // gpxRedundant
            // 
            this.gpxRedundant.Controls.Add(this.btnRefreshCableRedundancyStatus);
            this.gpxRedundant.Controls.Add(this.groupBox2);
            this.gpxRedundant.Controls.Add(this.btnCableRedundApply);
            this.gpxRedundant.Controls.Add(this.txbCableRedundStatus);
            this.gpxRedundant.Controls.Add(this.txbCableRedundLinkStatus);
            this.gpxRedundant.Controls.Add(this.panel2);
            this.gpxRedundant.Controls.Add(this.label9);
            this.gpxRedundant.Controls.Add(this.label10);
            this.gpxRedundant.Controls.Add(this.label8);
            this.gpxRedundant.Location = new System.Drawing.Point(3, 290);
            this.gpxRedundant.Name = "gpxRedundant";
            this.gpxRedundant.Size = new System.Drawing.Size(578, 224);
            this.gpxRedundant.TabIndex = 27;
            this.gpxRedundant.TabStop = false;
            this.gpxRedundant.Text = "Cable-Redundancy Setting";
            // 
            // btnRefreshCableRedundancyStatus
            // 
            this.btnRefreshCableRedundancyStatus.Location = new System.Drawing.Point(332, 51);
            this.btnRefreshCableRedundancyStatus.Name = "btnRefreshCableRedundancyStatus";
            this.btnRefreshCableRedundancyStatus.Size = new System.Drawing.Size(100, 29);
            this.btnRefreshCableRedundancyStatus.TabIndex = 0;
            this.btnRefreshCableRedundancyStatus.Text = "Refresh";
            this.btnRefreshCableRedundancyStatus.UseVisualStyleBackColor = true;
            this.btnRefreshCableRedundancyStatus.Click += new System.EventHandler(this.btnRefreshCableRedundancyLinkStatus_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnRefreshTopologyStatus);
            this.groupBox2.Controls.Add(this.label13);
            this.groupBox2.Controls.Add(this.label12);
            this.groupBox2.Controls.Add(this.label14);
            this.groupBox2.Controls.Add(this.txbRing1SlaveCnt);
            this.groupBox2.Controls.Add(this.txbRing0SlaveCnt);
            this.groupBox2.Controls.Add(this.txbTopologyScanBusy);
            this.groupBox2.Controls.Add(this.txbTotalSlaveCnt);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Location = new System.Drawing.Point(6, 130);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(566, 88);
            this.groupBox2.TabIndex = 27;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Topology Status";
            // 
            // btnRefreshTopologyStatus
            // 
            this.btnRefreshTopologyStatus.Location = new System.Drawing.Point(461, 47);
            this.btnRefreshTopologyStatus.Name = "btnRefreshTopologyStatus";
            this.btnRefreshTopologyStatus.Size = new System.Drawing.Size(100, 29);
            this.btnRefreshTopologyStatus.TabIndex = 0;
            this.btnRefreshTopologyStatus.Text = "Refresh";
            this.btnRefreshTopologyStatus.UseVisualStyleBackColor = true;
            this.btnRefreshTopologyStatus.Click += new System.EventHandler(this.btnRefreshTopologyStatus_Click);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(230, 62);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(123, 14);
            this.label13.TabIndex = 0;
            this.label13.Text = "Ring1 SubDevice Count:";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(230, 28);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(123, 14);
            this.label12.TabIndex = 0;
            this.label12.Text = "Ring0 SubDevice Count:";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(14, 62);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(63, 14);
            this.label14.TabIndex = 0;
            this.label14.Text = "Scan Busy:";
            // 
            // txbRing1SlaveCnt
            // 
            this.txbRing1SlaveCnt.Enabled = false;
            this.txbRing1SlaveCnt.Location = new System.Drawing.Point(358, 56);
            this.txbRing1SlaveCnt.Name = "txbRing1SlaveCnt";
            this.txbRing1SlaveCnt.Size = new System.Drawing.Size(78, 20);
            this.txbRing1SlaveCnt.TabIndex = 2;
            // 
            // txbRing0SlaveCnt
            // 
            this.txbRing0SlaveCnt.Enabled = false;
            this.txbRing0SlaveCnt.Location = new System.Drawing.Point(358, 22);
            this.txbRing0SlaveCnt.Name = "txbRing0SlaveCnt";
            this.txbRing0SlaveCnt.Size = new System.Drawing.Size(78, 20);
            this.txbRing0SlaveCnt.TabIndex = 2;
            // 
            // txbTopologyScanBusy
            // 
            this.txbTopologyScanBusy.Enabled = false;
            this.txbTopologyScanBusy.Location = new System.Drawing.Point(134, 56);
            this.txbTopologyScanBusy.Name = "txbTopologyScanBusy";
            this.txbTopologyScanBusy.Size = new System.Drawing.Size(78, 20);
            this.txbTopologyScanBusy.TabIndex = 2;
            // 
            // txbTotalSlaveCnt
            // 
            this.txbTotalSlaveCnt.Enabled = false;
            this.txbTotalSlaveCnt.Location = new System.Drawing.Point(134, 22);
            this.txbTotalSlaveCnt.Name = "txbTotalSlaveCnt";
            this.txbTotalSlaveCnt.Size = new System.Drawing.Size(78, 20);
            this.txbTotalSlaveCnt.TabIndex = 2;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(14, 28);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(118, 14);
            this.label11.TabIndex = 0;
            this.label11.Text = "Total SubDevice Count:";
            // 
            // btnCableRedundApply
            // 
            this.btnCableRedundApply.Location = new System.Drawing.Point(332, 92);
            this.btnCableRedundApply.Name = "btnCableRedundApply";
            this.btnCableRedundApply.Size = new System.Drawing.Size(100, 29);
            this.btnCableRedundApply.TabIndex = 3;
            this.btnCableRedundApply.Text = "Apply";
            this.btnCableRedundApply.UseVisualStyleBackColor = true;
            this.btnCableRedundApply.Click += new System.EventHandler(this.btnCableRedundApply_Click);
            // 
            // txbCableRedundStatus
            // 
            this.txbCableRedundStatus.Enabled = false;
            this.txbCableRedundStatus.Location = new System.Drawing.Point(149, 21);
            this.txbCableRedundStatus.Name = "txbCableRedundStatus";
            this.txbCableRedundStatus.Size = new System.Drawing.Size(128, 20);
            this.txbCableRedundStatus.TabIndex = 2;
            // 
            // txbCableRedundLinkStatus
            // 
            this.txbCableRedundLinkStatus.Enabled = false;
            this.txbCableRedundLinkStatus.Location = new System.Drawing.Point(149, 56);
            this.txbCableRedundLinkStatus.Name = "txbCableRedundLinkStatus";
            this.txbCableRedundLinkStatus.Size = new System.Drawing.Size(128, 20);
            this.txbCableRedundLinkStatus.TabIndex = 2;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.rdoCableRedundDisable);
            this.panel2.Controls.Add(this.rdoCableRedundEnable);
            this.panel2.Location = new System.Drawing.Point(143, 92);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(180, 32);
            this.panel2.TabIndex = 1;
            // 
            // rdoCableRedundDisable
            // 
            this.rdoCableRedundDisable.AutoSize = true;
            this.rdoCableRedundDisable.Location = new System.Drawing.Point(102, 2);
            this.rdoCableRedundDisable.Name = "rdoCableRedundDisable";
            this.rdoCableRedundDisable.Size = new System.Drawing.Size(60, 18);
            this.rdoCableRedundDisable.TabIndex = 0;
            this.rdoCableRedundDisable.TabStop = true;
            this.rdoCableRedundDisable.Text = "Disable";
            this.rdoCableRedundDisable.UseVisualStyleBackColor = true;
            // 
            // rdoCableRedundEnable
            // 
            this.rdoCableRedundEnable.AutoSize = true;
            this.rdoCableRedundEnable.Location = new System.Drawing.Point(6, 2);
            this.rdoCableRedundEnable.Name = "rdoCableRedundEnable";
            this.rdoCableRedundEnable.Size = new System.Drawing.Size(57, 18);
            this.rdoCableRedundEnable.TabIndex = 0;
            this.rdoCableRedundEnable.TabStop = true;
            this.rdoCableRedundEnable.Text = "Enable";
            this.rdoCableRedundEnable.UseVisualStyleBackColor = true;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(14, 58);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(93, 14);
            this.label9.TabIndex = 0;
            this.label9.Text = "Cable Link Status:";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(14, 92);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(43, 14);
            this.label10.TabIndex = 0;
            this.label10.Text = "Setting:";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(14, 24);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(80, 14);
            this.label8.TabIndex = 0;
            this.label8.Text = "Current Status:";
            // 
            // gbxResetConnection
            // 
            this.gbxResetConnection.Controls.Add(this.btnResetConnection);
            this.gbxResetConnection.Location = new System.Drawing.Point(292, 147);
            this.gbxResetConnection.Name = "gbxResetConnection";
            this.gbxResetConnection.Size = new System.Drawing.Size(154, 61);
            this.gbxResetConnection.TabIndex = 25;
            this.gbxResetConnection.TabStop = false;
            this.gbxResetConnection.Text = "Device Topology Rescan ";
            // 
            // btnResetConnection
            // 
            this.btnResetConnection.Location = new System.Drawing.Point(42, 19);
            this.btnResetConnection.Name = "btnResetConnection";
            this.btnResetConnection.Size = new System.Drawing.Size(100, 29);
            this.btnResetConnection.TabIndex = 0;
            this.btnResetConnection.Text = "Apply";
            this.btnResetConnection.UseVisualStyleBackColor = true;
            this.btnResetConnection.Click += new System.EventHandler(this.btnRescanConnection_Click);
            // 
            // gbxNetwork
            // 
            this.gbxNetwork.Controls.Add(this.gbxIpMode);
            this.gbxNetwork.Controls.Add(this.panelSwitchID);
            this.gbxNetwork.Controls.Add(this.panelNetworkSettingInfo);
            this.gbxNetwork.Controls.Add(this.btnApplyNetwork);
            this.gbxNetwork.Location = new System.Drawing.Point(3, 3);
            this.gbxNetwork.Name = "gbxNetwork";
            this.gbxNetwork.Size = new System.Drawing.Size(578, 138);
            this.gbxNetwork.TabIndex = 20;
            this.gbxNetwork.TabStop = false;
            this.gbxNetwork.Text = "Network";
            // 
            // gbxIpMode
            // 
            this.gbxIpMode.Controls.Add(this.rdobtStatic);
            this.gbxIpMode.Controls.Add(this.rdobtDhcp);
            this.gbxIpMode.Location = new System.Drawing.Point(331, 47);
            this.gbxIpMode.Name = "gbxIpMode";
            this.gbxIpMode.Size = new System.Drawing.Size(236, 49);
            this.gbxIpMode.TabIndex = 28;
            this.gbxIpMode.TabStop = false;
            this.gbxIpMode.Text = "IP Mode";
            // 
            // rdobtStatic
            // 
            this.rdobtStatic.AutoSize = true;
            this.rdobtStatic.Checked = true;
            this.rdobtStatic.Location = new System.Drawing.Point(7, 19);
            this.rdobtStatic.Name = "rdobtStatic";
            this.rdobtStatic.Size = new System.Drawing.Size(52, 18);
            this.rdobtStatic.TabIndex = 0;
            this.rdobtStatic.TabStop = true;
            this.rdobtStatic.Text = "Static";
            this.rdobtStatic.UseVisualStyleBackColor = true;
            this.rdobtStatic.CheckedChanged += new System.EventHandler(this.rdobtStatic_CheckedChanged);
            // 
            // rdobtDhcp
            // 
            this.rdobtDhcp.AutoSize = true;
            this.rdobtDhcp.Location = new System.Drawing.Point(65, 19);
            this.rdobtDhcp.Name = "rdobtDhcp";
            this.rdobtDhcp.Size = new System.Drawing.Size(52, 18);
            this.rdobtDhcp.TabIndex = 1;
            this.rdobtDhcp.Text = "DHCP";
            this.rdobtDhcp.UseVisualStyleBackColor = true;
            this.rdobtDhcp.CheckedChanged += new System.EventHandler(this.rdobtDhcp_CheckedChanged);
            // 
            // panelSwitchID
            // 
            this.panelSwitchID.Controls.Add(this.txbAmax5070SwitchId);
            this.panelSwitchID.Controls.Add(this.pbxSwitchIdTip);
            this.panelSwitchID.Controls.Add(this.lblSwitchId);
            this.panelSwitchID.Location = new System.Drawing.Point(331, 106);
            this.panelSwitchID.Name = "panelSwitchID";
            this.panelSwitchID.Size = new System.Drawing.Size(241, 27);
            this.panelSwitchID.TabIndex = 60;
            // 
            // txbAmax5070SwitchId
            // 
            this.txbAmax5070SwitchId.Enabled = false;
            this.txbAmax5070SwitchId.Location = new System.Drawing.Point(135, 3);
            this.txbAmax5070SwitchId.Name = "txbAmax5070SwitchId";
            this.txbAmax5070SwitchId.Size = new System.Drawing.Size(74, 20);
            this.txbAmax5070SwitchId.TabIndex = 58;
            // 
            // pbxSwitchIdTip
            // 
            this.pbxSwitchIdTip.Image = ((System.Drawing.Image)(resources.GetObject("pbxSwitchIdTip.Image")));
            this.pbxSwitchIdTip.Location = new System.Drawing.Point(213, 5);
            this.pbxSwitchIdTip.Name = "pbxSwitchIdTip";
            this.pbxSwitchIdTip.Size = new System.Drawing.Size(22, 18);
            this.pbxSwitchIdTip.TabIndex = 59;
            this.pbxSwitchIdTip.TabStop = false;
            // 
            // lblSwitchId
            // 
            this.lblSwitchId.AutoSize = true;
            this.lblSwitchId.Location = new System.Drawing.Point(4, 5);
            this.lblSwitchId.Name = "lblSwitchId";
            this.lblSwitchId.Size = new System.Drawing.Size(118, 14);
            this.lblSwitchId.TabIndex = 56;
            this.lblSwitchId.Text = "AMAX-5070 Switch ID:";
            this.lblSwitchId.DoubleClick += new System.EventHandler(this.label4_DoubleClick);
            // 
            // panelNetworkSettingInfo
            // 
            this.panelNetworkSettingInfo.Controls.Add(this.txtDefaultGateway);
            this.panelNetworkSettingInfo.Controls.Add(this.txtIPAddress);
            this.panelNetworkSettingInfo.Controls.Add(this.txtSubnetAddress);
            this.panelNetworkSettingInfo.Controls.Add(this.txtMacAddress);
            this.panelNetworkSettingInfo.Controls.Add(this.label7);
            this.panelNetworkSettingInfo.Controls.Add(this.label6);
            this.panelNetworkSettingInfo.Controls.Add(this.label5);
            this.panelNetworkSettingInfo.Controls.Add(this.label4);
            this.panelNetworkSettingInfo.Location = new System.Drawing.Point(6, 16);
            this.panelNetworkSettingInfo.Name = "panelNetworkSettingInfo";
            this.panelNetworkSettingInfo.Size = new System.Drawing.Size(320, 119);
            this.panelNetworkSettingInfo.TabIndex = 57;
            // 
            // txtDefaultGateway
            // 
            this.txtDefaultGateway.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDefaultGateway.Location = new System.Drawing.Point(143, 92);
            this.txtDefaultGateway.Name = "txtDefaultGateway";
            this.txtDefaultGateway.Size = new System.Drawing.Size(128, 20);
            this.txtDefaultGateway.TabIndex = 59;
            // 
            // txtIPAddress
            // 
            this.txtIPAddress.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtIPAddress.Location = new System.Drawing.Point(143, 31);
            this.txtIPAddress.Name = "txtIPAddress";
            this.txtIPAddress.Size = new System.Drawing.Size(128, 20);
            this.txtIPAddress.TabIndex = 57;
            // 
            // txtSubnetAddress
            // 
            this.txtSubnetAddress.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSubnetAddress.Location = new System.Drawing.Point(143, 61);
            this.txtSubnetAddress.Name = "txtSubnetAddress";
            this.txtSubnetAddress.Size = new System.Drawing.Size(128, 20);
            this.txtSubnetAddress.TabIndex = 58;
            // 
            // txtMacAddress
            // 
            this.txtMacAddress.Location = new System.Drawing.Point(143, 4);
            this.txtMacAddress.Name = "txtMacAddress";
            this.txtMacAddress.ReadOnly = true;
            this.txtMacAddress.Size = new System.Drawing.Size(128, 20);
            this.txtMacAddress.TabIndex = 0;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(7, 96);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(89, 14);
            this.label7.TabIndex = 53;
            this.label7.Text = "Default Gateway";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(7, 67);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(69, 14);
            this.label6.TabIndex = 54;
            this.label6.Text = "Subnet Mask";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(7, 38);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(59, 14);
            this.label5.TabIndex = 55;
            this.label5.Text = "IP Address";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(7, 9);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(74, 14);
            this.label4.TabIndex = 56;
            this.label4.Text = "MAC Address";
            this.label4.DoubleClick += new System.EventHandler(this.label4_DoubleClick);
            // 
            // btnApplyNetwork
            // 
            this.btnApplyNetwork.Location = new System.Drawing.Point(467, 14);
            this.btnApplyNetwork.Name = "btnApplyNetwork";
            this.btnApplyNetwork.Size = new System.Drawing.Size(100, 29);
            this.btnApplyNetwork.TabIndex = 5;
            this.btnApplyNetwork.Text = "Apply";
            this.btnApplyNetwork.Click += new System.EventHandler(this.btnApplyNetwork_Click);
            // 
            // tabModbusAddressSetting
            // 
            this.tabModbusAddressSetting.Location = new System.Drawing.Point(4, 23);
            this.tabModbusAddressSetting.Name = "tabModbusAddressSetting";
            this.tabModbusAddressSetting.Padding = new System.Windows.Forms.Padding(3);
            this.tabModbusAddressSetting.Size = new System.Drawing.Size(590, 526);
            this.tabModbusAddressSetting.TabIndex = 2;
            this.tabModbusAddressSetting.Text = "Modbus Mapping";
            this.tabModbusAddressSetting.UseVisualStyleBackColor = true;
            // 
            // tabEthernetIp
            // 
            this.tabEthernetIp.Location = new System.Drawing.Point(4, 23);
            this.tabEthernetIp.Name = "tabEthernetIp";
            this.tabEthernetIp.Size = new System.Drawing.Size(590, 526);
            this.tabEthernetIp.TabIndex = 4;
            this.tabEthernetIp.Text = "EtherNet/IP Mapping";
            this.tabEthernetIp.UseVisualStyleBackColor = true;
            // 
            // tabAlarm
            // 
            this.tabAlarm.Location = new System.Drawing.Point(4, 23);
            this.tabAlarm.Name = "tabAlarm";
            this.tabAlarm.Size = new System.Drawing.Size(590, 526);
            this.tabAlarm.TabIndex = 6;
            this.tabAlarm.Text = "Alarm";
            this.tabAlarm.UseVisualStyleBackColor = true;
            // 
            // tabEcatMapping
            // 
            this.tabEcatMapping.Location = new System.Drawing.Point(4, 23);
            this.tabEcatMapping.Name = "tabEcatMapping";
            this.tabEcatMapping.Size = new System.Drawing.Size(590, 526);
            this.tabEcatMapping.TabIndex = 5;
            this.tabEcatMapping.Text = "EtherCAT Mapping";
            this.tabEcatMapping.UseVisualStyleBackColor = true;
            // 
            // tabAccessControl
            // 
            this.tabAccessControl.Location = new System.Drawing.Point(4, 23);
            this.tabAccessControl.Name = "tabAccessControl";
            this.tabAccessControl.Size = new System.Drawing.Size(590, 526);
            this.tabAccessControl.TabIndex = 7;
            this.tabAccessControl.Text = "Access Control";
            this.tabAccessControl.UseVisualStyleBackColor = true;
            // 
            // tabCommDiag
            // 
            this.tabCommDiag.Location = new System.Drawing.Point(4, 23);
            this.tabCommDiag.Name = "tabCommDiag";
            this.tabCommDiag.Size = new System.Drawing.Size(590, 526);
            this.tabCommDiag.TabIndex = 3;
            this.tabCommDiag.Text = "Communication Diagnostics";
            this.tabCommDiag.UseVisualStyleBackColor = true;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(161, 103);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 0;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // timerCableRedundancyLinkStatus
            // 
            this.timerCableRedundancyLinkStatus.Interval = 1000;
            this.timerCableRedundancyLinkStatus.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // FormAmax5070
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(627, 581);
            this.Controls.Add(this.tabControlMain);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FormAmax5070";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FormAmax5070_Load);
            this.tabControlMain.ResumeLayout(false);
            this.tabInfomation.ResumeLayout(false);
            this.tabSetting.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.gpxHostIdleTimeout.ResumeLayout(false);
            this.gpxHostIdleTimeout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxHostIdleTimeout)).EndInit();
            this.gbxFsvSetting.ResumeLayout(false);
            this.gbxFsvSetting.PerformLayout();
            this.gbxSystemRestart.ResumeLayout(false);
            this.gpxRedundant.ResumeLayout(false);
            this.gpxRedundant.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.gbxResetConnection.ResumeLayout(false);
            this.gbxNetwork.ResumeLayout(false);
            this.gbxIpMode.ResumeLayout(false);
            this.gbxIpMode.PerformLayout();
            this.panelSwitchID.ResumeLayout(false);
            this.panelSwitchID.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxSwitchIdTip)).EndInit();
            this.panelNetworkSettingInfo.ResumeLayout(false);
            this.panelNetworkSettingInfo.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
        /// <summary>
        /// Designer order is Information, Setting, Modbus Mapping, EtherNet/IP Mapping, Alarm,
        /// EtherCAT Mapping, Access Control and Communication Diagnostics. Load removes some of
        /// these, and the network-only constructor keeps only Setting.
        /// </summary>
        private System.Windows.Forms.TabControl tabControlMain;
        /// <summary>
        /// Selected at start because SelectedIndex is 0.
        /// </summary>
        private System.Windows.Forms.TabPage tabInfomation;
        /// <summary>
        /// Hosts the network, host idle timeout, fail-safe, restart, rescan and cable-redundancy
        /// groups on panel1.
        /// </summary>
        private System.Windows.Forms.TabPage tabSetting;
        private System.Windows.Forms.Button button1;
        /// <summary>
        /// Holds the supported-module list and the current-module list filled by the full
        /// constructor.
        /// </summary>
        private Advantech.IOUserCtl.PlatformInfoDescription platformInfoDescription;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox gbxNetwork;
        /// <summary>
        /// Its double-clicks count toward the MAC unlock, shared with lblSwitchId.
        /// </summary>
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        /// <summary>
        /// ReadOnly in the designer until the unlock clears it.
        /// </summary>
        private System.Windows.Forms.TextBox txtMacAddress;
        private System.Windows.Forms.Button btnApplyNetwork;
        /// <summary>
        /// Kept only for AMAX-5070. Its page is built on the first visit.
        /// </summary>
        private System.Windows.Forms.TabPage tabModbusAddressSetting;
        /// <summary>
        /// The designer sets Interval 1000 and wires Tick to timer_Tick.
        /// </summary>
        private System.Windows.Forms.Timer timerCableRedundancyLinkStatus;
        private System.Windows.Forms.GroupBox gbxResetConnection;
        private System.Windows.Forms.Button btnResetConnection;
        private System.Windows.Forms.RadioButton rdobtStatic;
        private System.Windows.Forms.RadioButton rdobtDhcp;
        /// <summary>
        /// Enabled only in Static mode, by ChangeIpConfigOption.
        /// </summary>
        private System.Windows.Forms.Panel panelNetworkSettingInfo;
        private System.Windows.Forms.TextBox txtDefaultGateway;
        private System.Windows.Forms.TextBox txtIPAddress;
        private System.Windows.Forms.TextBox txtSubnetAddress;
        private System.Windows.Forms.TabPage tabCommDiag;
        /// <summary>
        /// Disabled display box whose text comes from RefreshCouplerSwitchId.
        /// </summary>
        private System.Windows.Forms.TextBox txbAmax5070SwitchId;
        /// <summary>
        /// The constructors replace its designer text with the product name. Double-clicking it
        /// also counts toward the MAC unlock.
        /// </summary>
        private System.Windows.Forms.Label lblSwitchId;
        private System.Windows.Forms.GroupBox gpxRedundant;
        private System.Windows.Forms.TextBox txbCableRedundLinkStatus;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.RadioButton rdoCableRedundDisable;
        private System.Windows.Forms.RadioButton rdoCableRedundEnable;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button btnCableRedundApply;
        private System.Windows.Forms.TextBox txbCableRedundStatus;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.PictureBox pbxSwitchIdTip;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox txbRing0SlaveCnt;
        private System.Windows.Forms.TextBox txbTopologyScanBusy;
        private System.Windows.Forms.TextBox txbTotalSlaveCnt;
        private System.Windows.Forms.TextBox txbRing1SlaveCnt;
        private System.Windows.Forms.Button btnRefreshTopologyStatus;
        private System.Windows.Forms.GroupBox gbxSystemRestart;
        private System.Windows.Forms.Button btnSystemReset;
        private System.Windows.Forms.Button btnRefreshCableRedundancyStatus;
        /// <summary>
        /// Removed in Load on AMAX-5070.
        /// </summary>
        private System.Windows.Forms.TabPage tabEthernetIp;
        /// <summary>
        /// Information panel whose events are wired only by the full constructor.
        /// </summary>
        private AmaxPlatformInfoSetting platformInfoSetting;
        private System.Windows.Forms.GroupBox gbxFsvSetting;
        /// <summary>
        /// Starts at "30" and is key-filtered by txt_KeyPress.
        /// </summary>
        private System.Windows.Forms.TextBox txtFsvTimeout;
        private System.Windows.Forms.Button btnTcpFsvSetting;
        private System.Windows.Forms.Button btnApplyFsv;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chbxEnableFsv;
        /// <summary>
        /// Kept only for AMAX-5070. The PDO assignment page is built on the first visit.
        /// </summary>
        private System.Windows.Forms.TabPage tabEcatMapping;
        /// <summary>
        /// Removed in Load when the firmware is older than v1.3.3_70.1.024.
        /// </summary>
        private System.Windows.Forms.TabPage tabAlarm;
        /// <summary>
        /// Hidden in the designer. It is shown only for firmware that supports host idle time.
        /// </summary>
        private GroupBox gpxHostIdleTimeout;
        private Label label2;
        private TextBox txtHostIdleTimeout;
        private Button btnApplyHostIdleTime;
        private PictureBox pbxHostIdleTimeout;
        /// <summary>
        /// Hidden by RefreshNetwork while the device does not answer.
        /// </summary>
        private Panel panelSwitchID;
        private GroupBox gbxIpMode;
        /// <summary>
        /// Built on the first visit. Removed in Load when the firmware lacks access control
        /// support.
        /// </summary>
        private TabPage tabAccessControl;
        #endregion
    }
}
