/*
 * Hosts the tab pages for the device named by macAddress, pairing each filled page with a view
 * control and a presenter that share one DeviceSessionManager. The constructor builds the view and
 * presenter pairs, places each view in its tab page, and then refreshes whichever page is
 * selected. Each later tab switch refreshes the newly selected page through the same dispatcher.
 * Logout requests from the user account and network presenters, and network-setting changes from
 * the network presenter, are raised again as this form's own events for the code that owns the
 * form.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Advantech.AdamForm.AdamRestfulLib
{
    /// <summary>
    /// Has no border and is filled by a docked tab control; the caller supplies the shared status
    /// strip, device list and timeouts through the constructor.
    /// </summary>
    public class FormAdamTCPLocalSecure : Form
    {
        #region tab
        private TabModuleInfoView m_tabModuleInfo;
        private TabModuleInfoPres m_tabModuleInfoPres;
        private TabUserAccountPres m_tabUserAccountPres;
        private TabUserAccountView m_tabUserAccountView;

        private SettingCertificate m_settingCertificate;
        private SettingCertificatePres m_settingCertificatePres;

        private TabNetworkView    m_tabNetworkView;
        private TabNetworkPres    m_tabNetworkPres;

        private TabAccessCtrlView m_tabAccessCtrlView;
        private TabAccessCtrlPres m_tabAccessCtrlPres;

        private TabModbusView m_tabModbusView;
        private TabModbusPres m_tabModbusPres;

        private Advantech.AdamForm.SecureMode.TabEventLog.TabEventLogView m_tabEventLogView;
        private Advantech.AdamForm.SecureMode.TabEventLog.TabEventLogPres m_tabEventLogPres;
        #endregion
        private StatusStrip m_statusBarMain;
        private TreeView m_tree;
        private int m_iIndex;
        private ArrayList m_adamList;

        private AdamRestfulClient m_adamRestfulClient;
        /// <summary>
        /// Handed unchanged to the Modbus presenter only.
        /// </summary>
        private int[] m_iTimeout;
        private DeviceSessionManager m_deviceSessionManager;
        private string m_szLocalNicIP;

        private IContainer components = null;
        private TabControl tabControl1;
        private TabPage tabPageUserAccount;
        private TabPage tabPageModuleInfo;
        private TabPage tabPageCertificate;
        private TabPage tabPageNetwork;
        private TabPage tabPageFirmware;
        private TabPage tabPageAccessCtrl;
        private TabPage tabPageModbusAddr;
        private TabPage tabPageEventLog;

        public delegate void EventHandler_SwitchToLogoutState(string macAddr);
        /// <summary>
        /// Raised with the MAC string whenever a sub-page presenter asks for the logout state;
        /// SubPageSwitchToLogoutState forwards it here.
        /// </summary>
        public event EventHandler_SwitchToLogoutState SwitchToLogoutState;
        public delegate void EventHandler_NetworkSettingChanged(byte[] byMac);
        public event EventHandler_NetworkSettingChanged NetworkSettingChanged;
        
        /// <summary>
        /// InitializeComponent must run first because the tab pages it creates receive the views
        /// below. Every presenter that RefreshSubPage can reach is created before that call, so the
        /// dispatcher never dereferences a null presenter.
        /// </summary>
        public FormAdamTCPLocalSecure(ref StatusStrip statusStripMain, ref TreeView tree, int i_iIndex, ref ArrayList adamList, int[] i_iTimeout, DeviceSessionManager deviceSessionManager, string macAddress)
        {
            InitializeComponent();
            m_statusBarMain = statusStripMain;
            m_tree = tree;
            m_iIndex = i_iIndex;
            m_adamList = adamList;
            m_adamRestfulClient = null;
            m_deviceSessionManager = deviceSessionManager;
            m_iTimeout = i_iTimeout;

            m_tabModuleInfo = new TabModuleInfoView();
            // The ref arguments pass the form's own fields, which already hold the status strip
            // and device list the caller handed in.
            m_tabModuleInfoPres = new TabModuleInfoPres(m_tabModuleInfo, ref m_statusBarMain, m_iIndex, ref m_adamList, m_deviceSessionManager, macAddress);
            tabPageModuleInfo.Controls.Add(m_tabModuleInfo);
            m_tabModuleInfo.Dock = DockStyle.Fill;

            m_tabUserAccountView = new TabUserAccountView();
            m_tabUserAccountPres = new TabUserAccountPres(m_tabUserAccountView, ref m_statusBarMain, m_deviceSessionManager, macAddress);
            m_tabUserAccountPres.SubPageSwitchToLogoutState += SubPageSwitchToLogoutState;
            tabPageUserAccount.Controls.Add(m_tabUserAccountView);

            m_tabNetworkView = new TabNetworkView();
            m_tabNetworkPres = new TabNetworkPres(m_tabNetworkView, m_deviceSessionManager, macAddress);
            tabPageNetwork.Controls.Add(m_tabNetworkView);
            m_tabNetworkPres.SubPageSwitchToLogoutState += SubPageSwitchToLogoutState;
            m_tabNetworkPres.SubPageNetworkSettingChanged += SubNetworkSettingChanged;

            m_tabAccessCtrlView = new TabAccessCtrlView();
            m_tabAccessCtrlPres = new TabAccessCtrlPres(m_tabAccessCtrlView, m_deviceSessionManager, macAddress);
            tabPageAccessCtrl.Controls.Add(m_tabAccessCtrlView);

            m_tabModbusView = new TabModbusView();
            m_tabModbusPres = new TabModbusPres(m_tabModbusView, m_deviceSessionManager, macAddress, m_iTimeout);
            tabPageModbusAddr.Controls.Add(m_tabModbusView);
            m_tabModbusView.Dock = DockStyle.Fill;

            m_tabEventLogView = new SecureMode.TabEventLog.TabEventLogView();
            m_tabEventLogPres = new SecureMode.TabEventLog.TabEventLogPres(m_tabEventLogView, m_deviceSessionManager, macAddress);
            tabPageEventLog.Controls.Add(m_tabEventLogView);

            // Certificate setup runs its own refresh, so the certificate page is loaded during
            // construction even though it is not the selected page.
            SetupCertificateManagement(macAddress);

            // SelectedIndex is 0 at this point, which is the Information page, so only module info
            // is refreshed here.
            RefreshSubPage();
        }

        private void SetupCertificateManagement(string macAddress)
        {
            m_settingCertificate = new SettingCertificate("", m_statusBarMain); //Giving an empty string "" as package name since we do not need any authentication for getting cert management.
            tabPageCertificate.Controls.Add(m_settingCertificate);
            m_settingCertificate.Dock = DockStyle.Fill;
            m_settingCertificatePres = new SettingCertificatePres(m_settingCertificate, m_deviceSessionManager, macAddress);
            // These flags are set before the RefreshCertManagement call below, so that first
            // refresh already runs with them in place.
            m_settingCertificatePres.CerManageNeedAuth = false;
            m_settingCertificatePres.CerManageIgnoreRestart = true;
            m_settingCertificatePres.CerManageSelfSignSupported = true;
            m_settingCertificatePres.CerManageLocalCertSupported = false;
            m_settingCertificatePres.CerManageLocalCertAddToTrustListSupported = false;
            m_settingCertificatePres.CerManageCaCertSupported = true;

            m_settingCertificatePres.RefreshCertManagement();
        }

        /// <summary>
        /// Matches the selected page by reference against each field and calls the one matching
        /// presenter. The Firmware page and a null selection match no branch, so nothing is
        /// refreshed for them.
        /// </summary>
        private void RefreshSubPage()
        {
            TabPage activePage = tabControl1.SelectedTab;
            if (activePage == tabPageModuleInfo)
            {
                m_tabModuleInfoPres.RefreshModuleInfo();
            }
            else if (activePage == tabPageUserAccount)
            {
                m_tabUserAccountPres.RefreshUserAccount();
            }
            else if (activePage == tabPageCertificate)
            {
                m_settingCertificatePres.RefreshCertManagement();
            }
            else if (activePage == tabPageNetwork)
            {
                m_tabNetworkPres.RefreshSubPage();
            }
            else if (activePage == tabPageAccessCtrl)
            {
                m_tabAccessCtrlPres.RefreshPage();
            }
            else if (activePage == tabPageModbusAddr)
            {
                m_tabModbusPres.RefreshPage();
            }
            else if (activePage == tabPageEventLog)
            {
                m_tabEventLogPres.RefreshPage();
            }
        }

        /// <summary>
        /// Handles SubPageSwitchToLogoutState from both the user account and network presenters.
        /// The null check skips raising the event when nobody has subscribed, because invoking a
        /// null delegate throws.
        /// </summary>
        public void SubPageSwitchToLogoutState(string macAddr)
        {
            if (SwitchToLogoutState != null)
            {
                SwitchToLogoutState(macAddr);
            }
        }

        /// <summary>
        /// Forwards the network presenter's MAC bytes unchanged, skipping the call when the event
        /// has no subscribers.
        /// </summary>
        public void SubNetworkSettingChanged(byte[] byMac)
        {
            if (NetworkSettingChanged != null)
            {
                NetworkSettingChanged(byMac);
            }
        }

        /// <summary>
        /// Each switch refreshes the page through its presenter again, even when the user returns
        /// to a page that was already shown.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshSubPage();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // base.Dispose also disposes the controls in the Controls collection, which include
            // the tab control and the views placed in its pages.
            base.Dispose(disposing);
        }

        /// <summary>
        /// The tab strip shows pages in the order of the Controls.Add calls, not by TabIndex.
        /// Information is therefore index 0 and the default selection, and User Account sits second
        /// to last.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl1 = new TabControl();
            this.tabPageModuleInfo = new TabPage();
            this.tabPageNetwork = new TabPage();
            this.tabPageFirmware = new TabPage();
            this.tabPageUserAccount = new TabPage();
            this.tabPageCertificate = new TabPage();
            this.tabPageAccessCtrl = new TabPage();
            this.tabPageModbusAddr = new TabPage();
            this.tabPageEventLog = new TabPage();
            this.tabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPageModuleInfo);
            this.tabControl1.Controls.Add(this.tabPageNetwork);
            this.tabControl1.Controls.Add(this.tabPageFirmware);
            this.tabControl1.Controls.Add(this.tabPageAccessCtrl);
            this.tabControl1.Controls.Add(this.tabPageModbusAddr);
            this.tabControl1.Controls.Add(this.tabPageCertificate);
            this.tabControl1.Controls.Add(this.tabPageUserAccount);
            this.tabControl1.Controls.Add(this.tabPageEventLog);
            this.tabControl1.Location = new Point(1, 1);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new Size(677, 567);
            this.tabControl1.Dock = DockStyle.Fill;
            this.tabControl1.TabIndex = 0;
            this.tabControl1.SelectedIndexChanged += new EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPageModuleInfo
            // 
            this.tabPageModuleInfo.Location = new Point(4, 22);
            this.tabPageModuleInfo.Name = "tabPageModuleInfo";
            this.tabPageModuleInfo.Padding = new Padding(3);
            this.tabPageModuleInfo.Size = new Size(669, 541);
            this.tabPageModuleInfo.TabIndex = 1;
            this.tabPageModuleInfo.Text = "Information";
            this.tabPageModuleInfo.UseVisualStyleBackColor = true;
            // 
            // tabPageNetwork
            // 
            this.tabPageNetwork.Location = new Point(4, 22);
            this.tabPageNetwork.Name = "tabPageNetwork";
            this.tabPageNetwork.Size = new Size(669, 541);
            this.tabPageNetwork.TabIndex = 3;
            this.tabPageNetwork.Text = "Network";
            this.tabPageNetwork.UseVisualStyleBackColor = true;
            // 
            // tabPageFirmware
            // 
            this.tabPageFirmware.Location = new Point(4, 22);
            this.tabPageFirmware.Name = "tabPageFirmware";
            this.tabPageFirmware.Size = new Size(669, 541);
            this.tabPageFirmware.TabIndex = 4;
            this.tabPageFirmware.Text = "Firmware";
            this.tabPageFirmware.UseVisualStyleBackColor = true;
            // 
            // tabPageUserAccount
            // 
            this.tabPageUserAccount.Location = new Point(4, 22);
            this.tabPageUserAccount.Name = "tabPageUserAccount";
            this.tabPageUserAccount.Padding = new Padding(3);
            this.tabPageUserAccount.Size = new Size(669, 541);
            this.tabPageUserAccount.TabIndex = 0;
            this.tabPageUserAccount.Text = "User Account";
            this.tabPageUserAccount.UseVisualStyleBackColor = true;
            // 
            // tabPageCertificate
            // 
            this.tabPageCertificate.Location = new Point(4, 22);
            this.tabPageCertificate.Name = "tabPageCertificate";
            this.tabPageCertificate.Size = new Size(669, 541);
            this.tabPageCertificate.TabIndex = 2;
            this.tabPageCertificate.Text = "Certificate";
            this.tabPageCertificate.UseVisualStyleBackColor = true;
            // 
            // tabPageAccessCtrl
            // 
            this.tabPageAccessCtrl.Location = new Point(4, 22);
            this.tabPageAccessCtrl.Name = "tabPageAccessCtrl";
            this.tabPageAccessCtrl.Size = new Size(669, 541);
            this.tabPageAccessCtrl.TabIndex = 5;
            this.tabPageAccessCtrl.Text = "Access Control";
            this.tabPageAccessCtrl.UseVisualStyleBackColor = true;
            // 
            // tabPageModbusAddr
            // 
            this.tabPageModbusAddr.Location = new Point(4, 22);
            this.tabPageModbusAddr.Name = "tabPageModbusAddr";
            this.tabPageModbusAddr.Size = new Size(669, 541);
            this.tabPageModbusAddr.TabIndex = 6;
            this.tabPageModbusAddr.Text = "Modbus Address";
            this.tabPageModbusAddr.UseVisualStyleBackColor = true;
            // 
            // tabPageEventLog
            // 
            this.tabPageEventLog.Location = new Point(4, 22);
            this.tabPageEventLog.Name = "tabPageEventLog";
            this.tabPageEventLog.Size = new Size(669, 541);
            this.tabPageEventLog.TabIndex = 7;
            this.tabPageEventLog.Text = "Event Log";
            this.tabPageEventLog.UseVisualStyleBackColor = true;
            // 
            // FormAdamTCPLocalSecure
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.ClientSize = new Size(691, 573);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "FormAdamTCPLocalSecure";
            this.Text = "FormAdamTCPLocalSecure";
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
