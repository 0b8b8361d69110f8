/*
 * Shows and edits one sub-device of an EcatSystem in a borderless window. The constructor checks
 * the coupler group ID and reads nothing else from the device. RefreshConfiguration fills the
 * Module Information page and, when asked, builds one tab page per function bit the device
 * reports. Each built page is kept in m_AmaxPageBaseMap under its tab text, so tab switching,
 * timer polling and configuration load and save all reach the page objects by that key. Polling
 * runs on a Windows Forms timer, and its progress and errors go into items 1 and 2 of the host's
 * status strip. Buttons on the Module Information page start firmware and EEPROM downloads with
 * modal waits on device status, a module reset, and XML configuration files that pass through
 * every page in turn.
 */
namespace Advantech.AmaxForm
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Threading;
    using System.Windows.Forms;
    using Advantech.Adam;
    using Advantech.AdamForm;
    using Advantech.AmaxLib;
    using Advantech.AmaxLib.Core;
    using Advantech.AmaxLib.Modules.Interfaces;
    using Advantech.IOUserCtl;

    /// <summary>
    /// InitializeComponent lays out only the title panel and the Module Information tab; every I/O
    /// tab is added later from the device's function bits.
    /// </summary>
    public class FormAmax5070IOModule : Form
    {
        /// <summary>
        /// Host status strip shared with the caller: item 0 holds the module name, item 1 the
        /// polling state and item 2 appended error text, so it must have at least three items.
        /// </summary>
        private StatusStrip m_statusBarMain;
        /// <summary>
        /// Index of the sub-device this form shows; -1 selects the lead coupler in
        /// RefreshConfiguration, and the same value is passed to every page and every device call.
        /// </summary>
        private int m_subDeviceId;
        private AdamInformation adamObject;
        /// <summary>
        /// Consecutive failed polls; cleared by a successful tick and by every tab switch, and the
        /// timer stops once it passes 5.
        /// </summary>
        private int m_iFailCount;
        /// <summary>
        /// Successful polls since the last tab switch; shown in the status bar and also used to
        /// space out garbage collections.
        /// </summary>
        private int m_iScanCount;
        /// <summary>
        /// Set by double-clicking the firmware label; makes GetDownloadInfo append the vendor ID
        /// read through ReadVendorIDInOD.
        /// </summary>
        private bool m_showVendorIdInFwInfo;
        private AdamType m_adamType;
        /// <summary>
        /// Product type of the device, set by RefreshConfiguration; used as the title, the status
        /// bar label, the default save file name and the name a loaded configuration file must
        /// match.
        /// </summary>
        private string m_strModuleName;
        private const int ASCII_CMD_UDP_PORT = 0x401;
        private const string PowerModulePageText = "Power and Diagnosis";
        /// <summary>
        /// Every read, write and download for this form goes through this object, and each tab page
        /// gets the same reference.
        /// </summary>
        private EcatSystem m_ecatSys;
        private IContainer components;
        private Panel panelTitle;
        private Label labName;
        private TabControl tabControlMain;
        private TabPage tpModuleInfo;
        private ModuleInfoSetting moduleInfoSetting;
        /// <summary>
        /// Polling timer; its interval comes from scanInterval, the AI page also receives it, and
        /// Dispose frees it through components.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        /// <summary>
        /// Toggles the locate state; its text doubles as the record of that state.
        /// </summary>
        private Button btnEnableLocate;
        private Label lblLocate;

        /// <summary>
        /// The ref parameters are copied into fields, so later reassignment of the caller's
        /// variables is not seen here. RefreshConfiguration must run afterwards to fill the form
        /// from the device.
        /// </summary>
        public FormAmax5070IOModule(ref StatusStrip i_statusBarMain, ref AdamInformation adamObject, ref EcatSystem EcatSystem, int subDeviceId, ref DataSet i_dsInfo, AdamType i_adamType, int scanInterval, AmaxFormTheme theme = null)
        {
            // Holds "Others" until a refresh reads the device description.
            this.m_strDescription = "Others";
            // Filled by InitAmaxBaseTab with one entry per tab page, keyed by tab text.
            this.m_AmaxPageBaseMap = new Dictionary<string, TabAmaxPageBase>();
            // Creates the controls that the next line and the later field assignments touch.
            this.InitializeComponent();
            // Load and save stay hidden until InitialDataTabPages finds a page that supports them.
            this.moduleInfoSetting.VisibleConfigSetting(false);
            this.m_subDeviceId = subDeviceId;
            this.adamObject = adamObject;
            this.m_ecatSys = EcatSystem;
            this.m_statusBarMain = i_statusBarMain;
            // Interval is in milliseconds; Windows Forms throws ArgumentOutOfRangeException for a
            // value below 1, so scanInterval must be positive.
            this.timer1.Interval = scanInterval;
            // Supplies the images that AddPageToTabCtrl picks by index for each tab.
            this.tabControlMain.ImageList = CmpResource.Instance.imgListTpg;
            this.m_adamType = i_adamType;
            // flag marks a group conflict and flag2 an invalid group.
            bool flag = false, flag2 = false;
            // A negative sub-device ID skips all group checks. Group 0 counts as invalid; the lead
            // coupler's group, the reserved group, or a group already used by an earlier coupler
            // counts as a conflict.
            if (this.m_subDeviceId >= 0)
            {
                DeviceInfo devInfo = new DeviceInfo();
                // The return value is ignored; only what the call leaves in devInfo is used.
                this.m_ecatSys.GetDeviceInfo(this.m_subDeviceId, ref devInfo);
                if (devInfo.IsCoupler)
                {
                    if (devInfo.GroupId == 0)
                    {
                        flag2 = true;
                    }
                    else if (devInfo.GroupId == this.m_ecatSys.GroupIdOfLeadCoupler)
                    {
                        flag = true;
                    }
                    else if (devInfo.GroupId == EcatSystem.ReservedGroupId)
                    {
                        flag = true;
                    }
                    else
                    {
                        // A single DeviceInfo is reused for every earlier sub-device in the loop.
                        DeviceInfo info2 = new DeviceInfo();
                        // Only couplers at lower indexes are scanned, so of two couplers sharing a
                        // group ID only the later one is reported as a conflict.
                        for (int i = 0; i < this.m_subDeviceId; i++)
                        {
                            this.m_ecatSys.GetDeviceInfo(i, ref info2);
                            if (info2.IsCoupler && (info2.GroupId == devInfo.GroupId))
                            {
                                // The loop keeps going after a match, which changes nothing since
                                // the flag only ever turns true.
                                flag = true;
                            }
                        }
                    }
                }
            }
            // A failing check only disables the form and shows a warning; the form is still built
            // and themed.
            if (flag || flag2)
            {
                // A disabled form also disables all of its child controls, so the tabs and buttons
                // take no input.
                base.Enabled = false;
                if (flag)
                {
                    // GroupId 0 takes the first branch of the checks and never sets flag, so at
                    // most one of the two messages appears.
                    MessageBox.Show("Group ID is conflict!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                if (flag2)
                {
                    MessageBox.Show("Group ID is invalid!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
            // Only controls that exist now are passed; tab pages added later by
            // InitialDataTabPages are not part of this call.
            AmaxFormTheme.ApplyThemeToControls(this.Controls, theme);
            if (theme != null)
            {
                // The form's own background is set apart from its child controls, and only when a
                // theme is given.
                this.BackColor = theme.SurfaceBackground;
            }
        }

        /// <summary>
        /// Device description shown on Module Information and written into saved configuration
        /// files.
        /// </summary>
        private string m_strDescription;
        /// <summary>
        /// Page objects keyed by tab text; read by tab switching, polling, and configuration load
        /// and save.
        /// </summary>
        private Dictionary<string, TabAmaxPageBase> m_AmaxPageBaseMap;

        /// <summary>
        /// The timer itself belongs to components and is freed in Dispose.
        /// </summary>
        private void FormAmax5070IOModule_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stopping the timer here means no tick polls the device after closing has begun.
            this.timer1.Enabled = false;
        }

        /// <summary>
        /// Reads the device info and updates the Module Information page, the title, the status bar
        /// and the locate control. Pass true for bDoInitiPage only on the first call. Returns false
        /// when there is no EcatSystem or when anything throws; both cases show a message box.
        /// </summary>
        public bool RefreshConfiguration(bool bDoInitiPage)
        {
            // Display text for the module; starts as the product type and may get vendor, product
            // code and revision appended.
            string str = "";
            try
            {
                if (this.m_ecatSys != null)
                {
                    // Stays -1 unless the device is a coupler.
                    int no = -1;
                    // For a sub-device this is filled by GetDeviceInfo; for the lead coupler it is
                    // replaced by the returned info.
                    DeviceInfo devInfo = new DeviceInfo();
                    // -1 stands for the lead coupler itself. Only a real sub-device can offer
                    // Reset Module.
                    if (this.m_subDeviceId != -1)
                    {
                        // Return value ignored, as in the constructor.
                        this.m_ecatSys.GetDeviceInfo(this.m_subDeviceId, ref devInfo);
                        if (devInfo.IsCoupler)
                        {
                            no = devInfo.GroupId;
                        }
                        // The reset button is only made visible here; nothing in this method hides
                        // it again.
                        if (this.m_ecatSys.IsSupportResetModule)
                        {
                            this.moduleInfoSetting.VisibleResetModule(true);
                        }
                    }
                    else
                    {
                        // No IsCoupler check is made on this path, so the lead coupler's GroupId
                        // is always shown.
                        devInfo = this.m_ecatSys.GetLeadCouplerDeviceInfo();
                        no = devInfo.GroupId;
                    }
                    // Also the name a loaded configuration file must carry.
                    this.m_strModuleName = devInfo.ProductType;
                    str = this.m_strModuleName;
                    // Builds, for example, "Name(Vendor ID:5, Product Code:1000, Revision:2)" from
                    // vendor "0005", code 4096 and revision 2. Leading zeros of the vendor ID are
                    // dropped, and a vendor ID of "0" is left out.
                    if (devInfo.SubDeviceId != -1)
                    {
                        // The bracket opens before the vendor check, so it is present even without
                        // a vendor part: vendor "0", product code 1000 and revision 1 give "Name(
                        // Product Code:3E8, Revision:1)".
                        str = str + "(";
                        if (devInfo.VendorId != "0")
                        {
                            str += string.Format("Vendor ID:{0},", devInfo.VendorId.TrimStart(new char[] { '0' }));
                        }
                        str += string.Format(" Product Code:{0}, Revision:{1})", devInfo.ProductCode.ToString("X"), devInfo.Revision.ToString("X"));
                    }
                    // Replaces the "Others" placeholder set in the constructor.
                    this.m_strDescription = devInfo.Description;
                    // The download info is built before ReInitialAmaxForm so the page shows the
                    // versions and download options in one call.
                    Advantech.IOUserCtl.ModuleInfoSetting.DownloadInfo downloadInfo;
                    // Reads firmware and encoder versions from the device, so each refresh talks
                    // to the device here.
                    this.GetDownloadInfo(devInfo, out downloadInfo);
                    // no stays -1 for a sub-device that is not a coupler; the lead coupler's group
                    // is passed alongside it.
                    this.moduleInfoSetting.ReInitialAmaxForm(str, devInfo.SlotId, this.m_strDescription, no, this.m_ecatSys.GroupIdOfLeadCoupler, downloadInfo);
                    this.labName.Text = this.m_strModuleName;
                    // Item 0 of the strip shows, for example, "ABC:" for product type ABC.
                    this.m_statusBarMain.Items[0].Text = this.labName.Text + ":";
                    // The locate controls start hidden and appear only when the locate state can
                    // be read.
                    this.btnEnableLocate.Visible = false;
                    this.lblLocate.Visible = false;
                    // An unknown product gets no I/O tabs and no locate control.
                    if (devInfo.ProductType != "Unknown")
                    {
                        if (bDoInitiPage)
                        {
                            // Runs inside the try, so a failure while building pages lands in the
                            // catch and disables downloads.
                            this.InitialDataTabPages();
                        }
                        bool enable = false;
                        // Any error from the locate read, including the case of no function
                        // module, leaves both locate controls hidden.
                        if (this.GetLocateSetting(ref enable) == AmaxErr.AmaxSuccess)
                        {
                            this.btnEnableLocate.Visible = true;
                            this.lblLocate.Visible = true;
                            if (enable)
                            {
                                this.btnEnableLocate.Text = "Disable";
                            }
                            else
                            {
                                this.btnEnableLocate.Text = "Enable";
                            }
                        }
                    }
                    // Reached only when no exception was thrown; turns the download buttons back
                    // on after an earlier failure.
                    this.moduleInfoSetting.EnableDownload(true, true);
                }
                else
                {
                    // Returns false without touching the Module Information page.
                    MessageBox.Show("GetModuleConfig failed!", "Exception", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    return false;
                }
            }
            catch (Exception exception)
            {
                // Any exception disables the download buttons and makes the method return false.
                this.moduleInfoSetting.EnableDownload(false, false);
                MessageBox.Show(exception.Message, "Exception", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Fills the firmware, encoder firmware and EEPROM fields that the Module Information page
        /// shows and uses to enable its download buttons.
        /// </summary>
        private void GetDownloadInfo(DeviceInfo devInfo, out Advantech.IOUserCtl.ModuleInfoSetting.DownloadInfo downloadInfo)
        {
            // A new DownloadInfo each time, so EepromVer keeps its default unless EEPROM download
            // is supported.
            downloadInfo = new Advantech.IOUserCtl.ModuleInfoSetting.DownloadInfo();
            // The sub-device whose Sdo reads follow; all three reads go through it.
            EcatSubDevice subDevice = this.m_ecatSys.GetEcatSubDevice(this.m_subDeviceId);
            string str = null;
            string str2 = null;
            string str3 = null;
            // Only the out value is used; the call's result is not checked.
            subDevice.Sdo.ReadFwVersion(out str);
            if (str != null)
            {
                // new char[1] holds one '\0', so trailing NUL padding is trimmed from the version
                // string.
                str = str.TrimEnd(new char[1]);
            }
            if (this.m_showVendorIdInFwInfo)
            {
                subDevice.Sdo.ReadVendorIDInOD(out str3);
                // int.TryParse reads decimal text and fails on null or non-numeric text, which
                // takes the Unknown branch.
                if (int.TryParse(str3, out int vendorId))
                {
                    // The vendor ID is shown as four hex digits; for example, 1234 shows as
                    // "04D2".
                    str = str + $"(Vendor ID:{vendorId:X4})";
                }
                else
                {
                    // Unlike the success branch, this text starts with a space, so a version "1.0"
                    // becomes "1.0 (Vendor ID: Unknown)".
                    str = str + " (Vendor ID: Unknown)";
                }
            }
            subDevice.Sdo.ReadEncoderFwVersion(out str2);
            // The string checked here already carries the vendor ID suffix when
            // m_showVendorIdInFwInfo is set.
            bool isSupportFwDl = AmaxHelper.IsSupportFwDownload(devInfo.ProductType, str);
            bool isSupportEncoderFwDl = AmaxHelper.IsSupportEncoderFwDownload(devInfo.ProductType, str2);
            // EEPROM support depends on the product type alone, not on any version.
            bool isSupportEepromDl = AmaxHelper.IsSupportEepromDownload(devInfo.ProductType);
            // For an unknown product, firmware and EEPROM download stay enabled and the version
            // shows "Unknown".
            if (devInfo.ProductType == "Unknown")
            {
                isSupportFwDl = true;
                isSupportEepromDl = true;
                str = "Unknown";
            }
            downloadInfo.IsSupportFwDl = isSupportFwDl;
            // For an unknown product this is "Unknown" even if a version was read.
            downloadInfo.FwVer = str;
            downloadInfo.IsSupportEncoderFwDl = isSupportEncoderFwDl;
            // The encoder version is passed as read, with no trimming.
            downloadInfo.EncoderFwVer = str2;
            downloadInfo.IsSupportEepromDl = isSupportEepromDl;
            if (isSupportEepromDl)
            {
                // Four hex digits of the revision; for example, revision 0x12 shows as "0012".
                downloadInfo.EepromVer = devInfo.Revision.ToString("X4");
            }
        }

        /// <summary>
        /// Connects the page's three events to this form so a page can switch the polling timer,
        /// add text to status item 2 and show a message box, then registers the page under MapKey.
        /// </summary>
        private void InitAmaxBaseTab(TabAmaxPageBase tabAmaxPageBase, string MapKey)
        {
            tabAmaxPageBase.SetTimerEnable += new EventHandler_SetTimerEnable(this.SetTimerEnable);
            tabAmaxPageBase.AppendErrorMessage += new EventHandler_AppendErrorMessage(this.SendErrorMessage);
            tabAmaxPageBase.ShowErrorMessage += new EventHandler_ShowErrorMessage(this.ShowErrorMessage);
            // Dictionary.Add throws on a duplicate key, so the tab pages must be built only once
            // per form. This is why later refreshes pass false for bDoInitiPage.
            this.m_AmaxPageBaseMap.Add(MapKey, tabAmaxPageBase);
        }

        /// <summary>
        /// Wraps userControl in a new tab whose text equals MapKey, which ties the tab to its map
        /// entry; imageIndex refers to the image list set in the constructor.
        /// </summary>
        private void AddPageToTabCtrl(string MapKey, UserControl userControl, int imageIndex)
        {
            TabPage page = new TabPage();
            page.Text = MapKey;
            page.Controls.Add(userControl);
            page.ImageIndex = imageIndex;
            this.tabControlMain.TabPages.Add(page);
        }

        /// <summary>
        /// Builds the AI tab: the setting control is wrapped in an AmaxModuleInfoData control that
        /// becomes the tab content, and a page object that drives both is registered.
        /// isSupportLoadSaveConfig is only ORed, never cleared. The other tab builders below follow
        /// the same steps.
        /// </summary>
        private void InitAmaxAiTab(ref bool isSupportLoadSaveConfig, int amax5072MappingMode)
        {
            SettingAmaxAI setting = new SettingAmaxAI();
            AmaxModuleInfoData amaxInfo = new AmaxModuleInfoData(setting, this.m_ecatSys.AdamDeviceType, amax5072MappingMode);
            // The page receives the EcatSystem by ref and the sub-device ID, so it talks to the
            // same device as this form.
            TabAmaxAiPage tabAmaxPageBase = new TabAmaxAiPage(ref this.m_ecatSys, this.m_subDeviceId, amaxInfo, setting);
            // Only the AI page is given the form's timer, for trend logging.
            tabAmaxPageBase.SetTrendLogTimer(this.timer1);
            // The map key is the same string as the tab text; page selection and polling find the
            // page object by that text.
            this.InitAmaxBaseTab(tabAmaxPageBase, FunctionBitMap.AI.ToString());
            this.AddPageToTabCtrl(FunctionBitMap.AI.ToString(), amaxInfo, CmpResource.IDX_IMGTPG_AI);
            isSupportLoadSaveConfig |= tabAmaxPageBase.IsSupportLoadSaveConfig();
        }

        /// <summary>
        /// Builds the AO tab the same way as the AI tab, without the timer hand-off.
        /// </summary>
        private void InitAmaxAoTab(ref bool isSupportLoadSaveConfig, int amax5072MappingMode)
        {
            SettingAmaxAO setting = new SettingAmaxAO();
            AmaxModuleInfoData amaxInfo = new AmaxModuleInfoData(setting, this.m_ecatSys.AdamDeviceType, amax5072MappingMode);
            TabAmaxAoPage tabAmaxPageBase = new TabAmaxAoPage(ref this.m_ecatSys, this.m_subDeviceId, amaxInfo, setting);
            this.InitAmaxBaseTab(tabAmaxPageBase, FunctionBitMap.AO.ToString());
            this.AddPageToTabCtrl(FunctionBitMap.AO.ToString(), amaxInfo, CmpResource.IDX_IMGTPG_AO);
            isSupportLoadSaveConfig |= tabAmaxPageBase.IsSupportLoadSaveConfig();
        }

        /// <summary>
        /// Builds the DI tab the same way.
        /// </summary>
        private void InitAmaxDiTab(ref bool isSupportLoadSaveConfig, int amax5072MappingMode)
        {
            SettingAmaxDI setting = new SettingAmaxDI();
            AmaxModuleInfoData amaxInfo = new AmaxModuleInfoData(setting, this.m_ecatSys.AdamDeviceType, amax5072MappingMode);
            TabAmaxDiPage tabAmaxPageBase = new TabAmaxDiPage(ref this.m_ecatSys, this.m_subDeviceId, amaxInfo, setting);
            this.InitAmaxBaseTab(tabAmaxPageBase, FunctionBitMap.DI.ToString());
            this.AddPageToTabCtrl(FunctionBitMap.DI.ToString(), amaxInfo, CmpResource.IDX_IMGTPG_DI);
            isSupportLoadSaveConfig |= tabAmaxPageBase.IsSupportLoadSaveConfig();
        }

        /// <summary>
        /// Builds the DO tab the same way.
        /// </summary>
        private void InitAmaxDoTab(ref bool isSupportLoadSaveConfig, int amax5072MappingMode)
        {
            SettingAmaxDO setting = new SettingAmaxDO();
            AmaxModuleInfoData amaxInfo = new AmaxModuleInfoData(setting, this.m_ecatSys.AdamDeviceType, amax5072MappingMode);
            TabAmaxDoPage tabAmaxPageBase = new TabAmaxDoPage(ref this.m_ecatSys, this.m_subDeviceId, amaxInfo, setting);
            this.InitAmaxBaseTab(tabAmaxPageBase, FunctionBitMap.DO.ToString());
            this.AddPageToTabCtrl(FunctionBitMap.DO.ToString(), amaxInfo, CmpResource.IDX_IMGTPG_DO);
            isSupportLoadSaveConfig |= tabAmaxPageBase.IsSupportLoadSaveConfig();
        }

        /// <summary>
        /// Builds the counter tab the same way.
        /// </summary>
        private void InitAmaxCntTab(ref bool isSupportLoadSaveConfig, int amax5072MappingMode)
        {
            SettingAmaxCNT setting = new SettingAmaxCNT();
            AmaxModuleInfoData amaxInfo = new AmaxModuleInfoData(setting, this.m_ecatSys.AdamDeviceType, amax5072MappingMode);
            TabAmaxCntPage tabAmaxPageBase = new TabAmaxCntPage(ref this.m_ecatSys, this.m_subDeviceId, amaxInfo, setting);
            this.InitAmaxBaseTab(tabAmaxPageBase, FunctionBitMap.CNT.ToString());
            this.AddPageToTabCtrl(FunctionBitMap.CNT.ToString(), amaxInfo, CmpResource.IDX_IMGTPG_CNT);
            isSupportLoadSaveConfig |= tabAmaxPageBase.IsSupportLoadSaveConfig();
        }

        /// <summary>
        /// Builds the COM port tab; its page takes no AmaxModuleInfoData.
        /// </summary>
        private void InitAmaxComPortTab(ref bool isSupportLoadSaveConfig, int amax5072MappingMode)
        {
            SettingAmaxComPort setting = new SettingAmaxComPort();
            TabAmaxComPortPage tabAmaxPageBase = new TabAmaxComPortPage(ref this.m_ecatSys, this.m_subDeviceId, setting);
            this.InitAmaxBaseTab(tabAmaxPageBase, FunctionBitMap.COM.ToString());
            // This page uses the setting control itself as the tab content, without a module info
            // wrapper.
            this.AddPageToTabCtrl(FunctionBitMap.COM.ToString(), setting, CmpResource.IDX_IMGTPG_COMPORT);
            isSupportLoadSaveConfig |= tabAmaxPageBase.IsSupportLoadSaveConfig();
        }

        /// <summary>
        /// Builds the Power tab like the others; it shows the same tab image as DI.
        /// </summary>
        private void InitAmaxPwrTab(ref bool isSupportLoadSaveConfig, int amax5072MappingMode)
        {
            SettingAmaxPower setting = new SettingAmaxPower();
            AmaxModuleInfoData amaxInfo = new AmaxModuleInfoData(setting, this.m_ecatSys.AdamDeviceType, amax5072MappingMode);
            TabAmaxPowerPage tabAmaxPageBase = new TabAmaxPowerPage(ref this.m_ecatSys, this.m_subDeviceId, amaxInfo, setting);
            this.InitAmaxBaseTab(tabAmaxPageBase, FunctionBitMap.Power.ToString());
            this.AddPageToTabCtrl(FunctionBitMap.Power.ToString(), amaxInfo, CmpResource.IDX_IMGTPG_DI);
            isSupportLoadSaveConfig |= tabAmaxPageBase.IsSupportLoadSaveConfig();
        }

        /// <summary>
        /// Event target for pages. Turning the timer on here also works while Module Information is
        /// selected, where every tick counts as a failure.
        /// </summary>
        private void SetTimerEnable(bool enable)
        {
            this.timer1.Enabled = enable;
        }

        /// <summary>
        /// Target of each page's AppendErrorMessage event; same effect as AppendStatusBarMesage.
        /// </summary>
        private void SendErrorMessage(string errMsg)
        {
            // Messages are appended without a separator, and the text grows until the next page
            // switch clears it.
            this.m_statusBarMain.Items[2].Text = this.m_statusBarMain.Items[2].Text + errMsg;
        }

        /// <summary>
        /// Target of each page's ShowErrorMessage event: a Hand icon for errors, Asterisk
        /// otherwise.
        /// </summary>
        private void ShowErrorMessage(bool isError, string title, string errMsg)
        {
            MessageBoxIcon asterisk;
            if (isError)
            {
                asterisk = MessageBoxIcon.Hand;
            }
            else
            {
                asterisk = MessageBoxIcon.Asterisk;
            }
            MessageBox.Show(errMsg, title, MessageBoxButtons.OK, asterisk, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Adds one tab per function bit of this sub-device and shows load and save if any page
        /// supports them. Each call adds pages and map entries again, and it is called only from
        /// RefreshConfiguration with true.
        /// </summary>
        private void InitialDataTabPages()
        {
            // -1 tells the pages that no mapping mode applies.
            int amax5072MappingMode = -1;
            // The mapping mode is read only for this one device type; every other type passes -1
            // to the pages.
            if ((int)this.m_ecatSys.AdamDeviceType == 35072)
            {
                // The result is not checked; the value written is passed to every page built
                // below.
                this.m_ecatSys.Amax5072GetMappingMode(ref amax5072MappingMode);
            }
            // Redraw of the tab control stays suspended while pages are added and is released by
            // the call with 0 below.
            ClassBasicFcn.LockWindowUpdate(this.tabControlMain.Handle.ToInt32());
            // Function bits for this sub-device; each set bit adds one page below.
            FunctionBitMap functionBitMap = this.m_ecatSys.GetFunctionBitMap(this.m_subDeviceId);
            // Turned true by any page that supports load and save.
            bool isSupportLoadSaveConfig = false;
            // One tab is built per set function bit: 1 AI, 2 AO, 4 DI, 8 DO, 0x10 CNT, 0x20 Power,
            // 0x80 ComPortGpio. Tabs appear in this order; for example, 0x0D gives AI, DI and DO.
            // Bit 0x40 builds no tab.
            if (((int)functionBitMap & 1) == 1)
            {
                this.InitAmaxAiTab(ref isSupportLoadSaveConfig, amax5072MappingMode);
            }
            if (((int)functionBitMap & 2) == 2)
            {
                this.InitAmaxAoTab(ref isSupportLoadSaveConfig, amax5072MappingMode);
            }
            if (((int)functionBitMap & 4) == 4)
            {
                this.InitAmaxDiTab(ref isSupportLoadSaveConfig, amax5072MappingMode);
            }
            if (((int)functionBitMap & 8) == 8)
            {
                this.InitAmaxDoTab(ref isSupportLoadSaveConfig, amax5072MappingMode);
            }
            if (((int)functionBitMap & 0x10) == 0x10)
            {
                this.InitAmaxCntTab(ref isSupportLoadSaveConfig, amax5072MappingMode);
            }
            if (((int)functionBitMap & 0x20) == 0x20)
            {
                this.InitAmaxPwrTab(ref isSupportLoadSaveConfig, amax5072MappingMode);
            }
            if (((int)functionBitMap & 0x80) == 0x80)
            {
                this.InitAmaxComPortTab(ref isSupportLoadSaveConfig, amax5072MappingMode);
            }
            // The load and save buttons show if any one page supports load and save.
            this.moduleInfoSetting.VisibleConfigSetting(isSupportLoadSaveConfig);
            ClassBasicFcn.LockWindowUpdate(0);
        }

        /// <summary>
        /// Public counterpart of SendErrorMessage for the host.
        /// </summary>
        public void AppendStatusBarMesage(string szMsg)
        {
            this.m_statusBarMain.Items[2].Text = this.m_statusBarMain.Items[2].Text + szMsg;
        }

        /// <summary>
        /// Reads whether locate is on through the first function module of this sub-device. Returns
        /// that module's result, or AmaxInvalidParameter when there is none; RefreshConfiguration
        /// reads enable only after AmaxSuccess.
        /// </summary>
        private AmaxErr GetLocateSetting(ref bool enable)
        {
            FunctionBitMap functionBitMap = this.m_ecatSys.GetFunctionBitMap(this.m_subDeviceId);
            AmaxErr success = AmaxErr.AmaxCommandFailed;
            IAmaxModule module = null;
            // The first function module found, in AI, AO, DI, DO, CNT, Power, ComPortGpio order,
            // answers the locate request.
            module = this.m_ecatSys.GetModule(this.m_subDeviceId, FunctionBitMap.AI);
            if (module == null)
            {
                module = this.m_ecatSys.GetModule(this.m_subDeviceId, FunctionBitMap.AO);
                if (module == null)
                {
                    module = this.m_ecatSys.GetModule(this.m_subDeviceId, FunctionBitMap.DI);
                    if (module == null)
                    {
                        module = this.m_ecatSys.GetModule(this.m_subDeviceId, FunctionBitMap.DO);
                        if (module == null)
                        {
                            module = this.m_ecatSys.GetModule(this.m_subDeviceId, FunctionBitMap.CNT);
                            if (module == null)
                            {
                                module = this.m_ecatSys.GetModule(this.m_subDeviceId, FunctionBitMap.Power);
                                if (module == null)
                                {
                                    module = this.m_ecatSys.GetModule(this.m_subDeviceId, FunctionBitMap.COM);
                                }
                            }
                        }
                    }
                }
            }
            if (module != null)
            {
                // An explicit cast, so a module that does not implement IModuleConfiguration
                // throws InvalidCastException, which RefreshConfiguration's catch receives.
                success = ((IModuleConfiguration)module).GetLocateModuleEnable(ref enable);
            }
            else
            {
                // With no function module at all this error is returned, which keeps the locate
                // controls hidden.
                success = AmaxErr.AmaxInvalidParameter;
            }
            return success;
        }

        /// <summary>
        /// Turns locate on or off through the module GetLocateSetting would pick, returning its
        /// result or AmaxInvalidParameter when there is none.
        /// </summary>
        private AmaxErr EnableLocate(bool enable)
        {
            FunctionBitMap functionBitMap = this.m_ecatSys.GetFunctionBitMap(this.m_subDeviceId);
            AmaxErr success = AmaxErr.AmaxSuccess;
            IAmaxModule module = null;
            // Same search order as GetLocateSetting, so reading and writing the locate state go
            // through the same module.
            module = this.m_ecatSys.GetModule(this.m_subDeviceId, FunctionBitMap.AI);
            if (module == null)
            {
                module = this.m_ecatSys.GetModule(this.m_subDeviceId, FunctionBitMap.AO);
                if (module == null)
                {
                    module = this.m_ecatSys.GetModule(this.m_subDeviceId, FunctionBitMap.DI);
                    if (module == null)
                    {
                        module = this.m_ecatSys.GetModule(this.m_subDeviceId, FunctionBitMap.DO);
                        if (module == null)
                        {
                            module = this.m_ecatSys.GetModule(this.m_subDeviceId, FunctionBitMap.CNT);
                            if (module == null)
                            {
                                module = this.m_ecatSys.GetModule(this.m_subDeviceId, FunctionBitMap.Power);
                                if (module == null)
                                {
                                    module = this.m_ecatSys.GetModule(this.m_subDeviceId, FunctionBitMap.COM);
                                }
                            }
                        }
                    }
                }
            }
            if (module != null)
            {
                success = ((IModuleConfiguration)module).SetLocateModuleEnable(enable);
            }
            else
            {
                success = AmaxErr.AmaxInvalidParameter;
            }
            return success;
        }

        /// <summary>
        /// Flips the locate state shown by the button and reports any failure with a message built
        /// from the error code.
        /// </summary>
        private void btnEnableLocate_Click(object sender, EventArgs e)
        {
            AmaxErr err = AmaxErr.AmaxSuccess;
            // The button text holds the current state: "Disable" means locate is on. The text
            // changes only after the device accepts the change.
            if (this.btnEnableLocate.Text == "Disable")
            {
                err = this.EnableLocate(false);
                if (err == AmaxErr.AmaxSuccess)
                {
                    this.btnEnableLocate.Text = "Enable";
                }
            }
            else
            {
                err = this.EnableLocate(true);
                if (err == AmaxErr.AmaxSuccess)
                {
                    this.btnEnableLocate.Text = "Disable";
                }
            }
            // On failure the button text is left as it was, so pressing again sends the same
            // request.
            if (err != AmaxErr.AmaxSuccess)
            {
                // AmaxHelper builds the text from the action name and the error code.
                MessageBox.Show(AmaxHelper.BuildErrorMessage("Locate module", err), "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Clears the status bar, tells the newly selected page it was selected, and turns polling
        /// on for I/O tabs and off for Module Information.
        /// </summary>
        private void tabControlMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Status bar item 1 holds polling progress and item 2 holds error text, and both are
            // cleared on every page switch. The strip must hold at least three items.
            string text = this.tabControlMain.TabPages[this.tabControlMain.SelectedIndex].Text;
            this.m_statusBarMain.Items[1].BackColor = Color.White;
            this.m_statusBarMain.Items[1].Text = "";
            this.m_statusBarMain.Items[2].Text = "";
            // Module Information has no map entry, so it gets no selection call.
            if (text == "Module Information")
            {
                this.m_iScanCount = 0;
                this.m_iFailCount = 0;
            }
            else
            {
                // Same text as read above; pages were stored under it.
                string key = this.tabControlMain.TabPages[this.tabControlMain.SelectedIndex].Text;
                if (this.m_AmaxPageBaseMap.ContainsKey(key))
                {
                    // Tells the page it was selected; tabs with no map entry are skipped.
                    this.m_AmaxPageBaseMap[key].TabSelectedIndexChanged();
                }
            }
            // Polling runs on every page except Module Information, and each page switch starts
            // the success and fail counts from zero.
            if (this.tabControlMain.TabPages[this.tabControlMain.SelectedIndex] != this.tpModuleInfo)
            {
                this.m_iScanCount = 0;
                this.m_iFailCount = 0;
                this.timer1.Enabled = true;
            }
            else
            {
                this.timer1.Enabled = false;
            }
        }

        /// <summary>
        /// Polls the selected tab's page once and returns the page's own result. Module
        /// Information, a tab with no map entry, and any exception all return false, which the
        /// timer counts as a failure.
        /// </summary>
        private bool RefreshData()
        {
            try
            {
                // Module Information has nothing to poll.
                if (this.tabControlMain.TabPages[this.tabControlMain.SelectedIndex] == this.tpModuleInfo)
                {
                    return false;
                }
                string key = this.tabControlMain.TabPages[this.tabControlMain.SelectedIndex].Text;
                if (this.m_AmaxPageBaseMap.ContainsKey(key))
                {
                    // The page does its own device reads and UI updates.
                    return this.m_AmaxPageBaseMap[key].RefreshData();
                }
                return false;
            }
            catch
            {
                // The exception is dropped; only the failure count records it.
                return false;
            }
        }

        /// <summary>
        /// Shows progress in status item 1: green with the success count after a good poll, yellow
        /// with the failure count after a bad one. For example, with a 500 ms interval and a third
        /// success, item 1 reads "Polling (Interval=500ms): 3 times...".
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            // Resets the text color left white by an earlier suspension.
            this.m_statusBarMain.Items[1].ForeColor = Color.Black;
            // The prefix is rebuilt on each tick before a count is appended.
            this.m_statusBarMain.Items[1].Text = "Polling (Interval=" + this.timer1.Interval.ToString() + "ms): ";
            if (this.RefreshData())
            {
                this.m_iScanCount++;
                // A success only clears the fail count; the scan count keeps growing until the
                // next tab switch.
                this.m_iFailCount = 0;
                this.m_statusBarMain.Items[1].BackColor = Color.Lime;
                this.m_statusBarMain.Items[1].Text = this.m_statusBarMain.Items[1].Text + this.m_iScanCount.ToString() + " times...";
            }
            else
            {
                // A failure does not reset the scan count.
                this.m_iFailCount++;
                this.m_statusBarMain.Items[1].BackColor = Color.Yellow;
                this.m_statusBarMain.Items[1].Text = this.m_statusBarMain.Items[1].Text + this.m_iFailCount.ToString() + " failures...";
            }
            // Polling stops after six failed ticks in a row, because any success resets the fail
            // count. The timer is stopped before the modal box, since a Windows Forms timer keeps
            // ticking while a message box is open.
            if (this.m_iFailCount > 5)
            {
                // Stop sets Enabled to false; polling resumes only when a tab switch or a page
                // turns the timer back on.
                this.timer1.Stop();
                this.m_statusBarMain.Items[1].BackColor = Color.Red;
                this.m_statusBarMain.Items[1].ForeColor = Color.White;
                this.m_statusBarMain.Items[1].Text = this.m_statusBarMain.Items[1].Text + " polling suspended!!";
                // For example, six failed ticks give a fail count of 6, the first value above 5.
                MessageBox.Show("Failed more than 5 times! Please check the physical connection!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            // This also holds while the scan count is still 0, so a collection runs on every tick
            // until the first successful poll.
            if ((this.m_iScanCount % 50) == 0)
            {
                GC.Collect();
            }
        }

        /// <summary>
        /// Loads an XML configuration file and writes it to the device through every page. The file
        /// must parse and its Name must equal m_strModuleName; otherwise nothing is written.
        /// </summary>
        private void moduleInfoSetting_SetConfigLoadClick()
        {
            bool flag = false;
            // Time passed to the wait form along with a non-infinite flag.
            int num = 200;
            OpenFileDialog dialog = new OpenFileDialog();
            // Only .xml files are listed.
            dialog.Filter = "xml files (*.xml)|*.xml";
            dialog.FilterIndex = 0;
            // RestoreDirectory makes the dialog restore the current directory after it closes.
            dialog.RestoreDirectory = true;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // A file is accepted only when its Name matches this module's product type, as
                // written by the save handler.
                if (!ApaxModuleIOConfig.GetApaxIoModuleCfgInfo(out ModuleIOConfig config, dialog.FileName))
                {
                    // Shown when the helper returns false; no page is touched.
                    MessageBox.Show("Failed to load configuration file (*.xml)!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                else if (config.Name != this.m_strModuleName)
                {
                    // A file saved from a different product type is rejected here.
                    MessageBox.Show("The configuration file (*.xml) is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    // The wait form runs modal on its own thread so it can keep showing while this
                    // thread is busy writing to the device.
                    ThreadFormWait wait = new ThreadFormWait("Waiting", "Waiting refresh IO modules information", num, false);
                    Thread thread = new Thread(wait.InvockFormWait);
                    // This thread does not join the wait-form thread; the writes below start at
                    // once.
                    thread.Start();
                    // Tab redraw stays suspended for the whole write, so the pages do not repaint
                    // midway.
                    ClassBasicFcn.LockWindowUpdate(this.tabControlMain.Handle.ToInt32());
                    // Pages are written in map order, and the first page that fails stops the
                    // rest. An empty map leaves the flag false, which reports failure.
                    foreach (KeyValuePair<string, TabAmaxPageBase> pair in this.m_AmaxPageBaseMap)
                    {
                        // Each page takes the same config by ref and writes its own part to the
                        // device.
                        flag = pair.Value.SetConfigToDevice(ref config);
                        if (!flag)
                        {
                            break;
                        }
                    }
                    ClassBasicFcn.LockWindowUpdate(0);
                    if (flag)
                    {
                        // Reported only when every page returned true.
                        MessageBox.Show("Download configuration file (*.xml) done!", "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        MessageBox.Show("Failed to download configuration file (*.xml)!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                }
            }
        }

        /// <summary>
        /// Status callback for the firmware wait dialog, polled through FormWaitFoStatus.GetStatus.
        /// </summary>
        private AdamForm.FuncCheckStatus CheckFwDownloadFinished()
        {
            // Done maps to Success and Failed to Failed. A failed status query or any other state
            // maps to InProgress.
            AdamForm.FuncCheckStatus error = AdamForm.FuncCheckStatus.InProgress;
            // Start value only; status is read only after the query returns true.
            DeviceFwDownloadStatus status = DeviceFwDownloadStatus.DLsubDevFail;
            if (this.m_ecatSys.GetDeviceFwDownloadStatus(this.m_subDeviceId, ref status))
            {
                if (status == DeviceFwDownloadStatus.DLsubDevSuccess)
                {
                    return AdamForm.FuncCheckStatus.Finished;
                }
                if (status == DeviceFwDownloadStatus.DLsubDevFail)
                {
                    return AdamForm.FuncCheckStatus.Failed;
                }
            }
            return error;
        }

        /// <summary>
        /// Status callback for the EEPROM wait dialog; maps states the same way as
        /// CheckFwDownloadFinished, using the EEPROM status query.
        /// </summary>
        private AdamForm.FuncCheckStatus CheckEepromDownloadFinished()
        {
            AdamForm.FuncCheckStatus error = AdamForm.FuncCheckStatus.InProgress;
            DeviceFwDownloadStatus status = DeviceFwDownloadStatus.DLsubDevFail;
            if (this.m_ecatSys.GetDeviceEepromDownloadStatus(this.m_subDeviceId, ref status))
            {
                if (status == DeviceFwDownloadStatus.DLsubDevSuccess)
                {
                    return AdamForm.FuncCheckStatus.Finished;
                }
                if (status == DeviceFwDownloadStatus.DLsubDevFail)
                {
                    return AdamForm.FuncCheckStatus.Failed;
                }
            }
            return error;
        }

        /// <summary>
        /// Status callback for the reboot wait: InProgress until the sub-device's current state
        /// reads ErrorFree, then Finished.
        /// </summary>
        private AdamForm.FuncCheckStatus CheckFwDownloadDeviceToReboot()
        {
            AdamForm.FuncCheckStatus error = AdamForm.FuncCheckStatus.InProgress;
            // The error state is refreshed first so that the state checked next is current; only
            // NoErr counts as rebooted.
            this.m_ecatSys.GetEcatSubDevice(this.m_subDeviceId).RefreshModuleErrorState();
            if (this.m_ecatSys.GetEcatSubDevice(this.m_subDeviceId).GetDeviceInfo().CurrentState == ErrSubDeviceState.ErrorFree)
            {
                error = AdamForm.FuncCheckStatus.Finished;
            }
            return error;
        }

        /// <summary>
        /// Runs a firmware update: choose a .bin or .efw file, send it with FormAmaxDownload, start
        /// the update with the password, wait for completion, then wait for the reboot and refresh.
        /// Returns true only when the update wait finished. Cancelling the file dialog or the
        /// download dialog returns false with no message.
        /// </summary>
        private bool DownloadDeviceFw(string password)
        {
            bool successState = false;
            string szFilter = "bin Files (*.bin)|*.bin|efw Files (*.efw)|*.efw";
            string szFilename = "";
            // Anything other than FILE_ERROR_SUCCESS, such as a cancelled dialog, returns false.
            if (ClassBasicFcn.OpenFileProcessYN("", "", szFilter, out szFilename) == ClassBasicFcn.FILE_ERROR_SUCCESS)
            {
                FormAmaxDownload download = new FormAmaxDownload(this.m_ecatSys, szFilename, AmaxDlType.DeviceFw);
                // Scales the dialog's font to match tabControlMain.
                UtClass.ApplyAutoFontSizeToStandaloneDialog(download, tabControlMain);
                if (download.ShowDialog() == DialogResult.OK)
                {
                    if (download.m_lastErr == AmaxDlErr.Success)
                    {
                        // The file was already sent by the download dialog, so only its name
                        // without the folder is passed to start the update.
                        string str2 = Path.GetFileName(szFilename);
                        if (this.m_ecatSys.DeviceFwDownload(this.m_subDeviceId, str2, password))
                        {
                            // The wait dialog calls CheckFwDownloadFinished to learn the state;
                            // the code below acts on Timeout, Failed and Finished.
                            FormWaitFoStatus status = new FormWaitFoStatus(0, 100000, false);
                            status.SetTitle("Start upgrading firmware...");
                            status.GetStatus += new FormWaitFoStatus.EventHandler_GetStatus(this.CheckFwDownloadFinished);
                            status.ShowDialog();
                            TaskWaitingStatus waitingStatus = status.WaitingStatus;
                            status.Dispose();
                            // Any other waiting status shows no message and leaves the result
                            // false.
                            if (waitingStatus == TaskWaitingStatus.Timeout)
                            {
                                MessageBox.Show("Download process is timeout !", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                            }
                            else if (waitingStatus == TaskWaitingStatus.Failed)
                            {
                                MessageBox.Show("Download Failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                            }
                            else if (waitingStatus == TaskWaitingStatus.Finished)
                            {
                                // The result of the reboot wait is not checked; success is
                                // reported once the firmware task itself finished.
                                FormWaitFoStatus status2 = new FormWaitFoStatus(0x3e8, 0x2710, false);
                                status2.SetTitle("Wait for subDevice to reboot...");
                                status2.GetStatus += new FormWaitFoStatus.EventHandler_GetStatus(this.CheckFwDownloadDeviceToReboot);
                                status2.ShowDialog();
                                status2.Dispose();
                                // Set before the refresh, so a refresh that returns false still
                                // leaves this method returning true.
                                successState = true;
                                // false keeps the existing tabs, since building them again would
                                // add duplicate map keys.
                                this.RefreshConfiguration(false);
                                MessageBox.Show("Download Successfully,Please rescan the topology to reflash the information of firmware version of the device!", "Success", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                            }
                        }
                        else
                        {
                            // DeviceFwDownload returned false, so the update never started.
                            MessageBox.Show("Firmware Download Failed", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        }
                    }
                    else
                    {
                        // Error codes not listed below show an empty message.
                        string errorMsg = "";
                        switch (download.m_lastErr)
                        {
                            case AmaxDlErr.CreateRemoteFolderFailed:
                                errorMsg = "Create remote folder failed!";
                                break;

                            case AmaxDlErr.DisableFtpFailed:
                                errorMsg = "Disable Ftp failed!";
                                break;

                            case AmaxDlErr.EnableFtpFailed:
                                errorMsg = "Enable Ftp failed!";
                                break;

                            case AmaxDlErr.IncorrectCheckSum:
                                errorMsg = "The check sum of file is incorrect!";
                                break;

                            case AmaxDlErr.IncorrectFileFormat:
                                errorMsg = "The format of file is incorrect!";
                                break;

                            case AmaxDlErr.TransferFileToDeviceFailed:
                                errorMsg = "Transfer file to device failed!";
                                break;
                        }
                        MessageBox.Show(errorMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                }
            }
            return successState;
        }

        /// <summary>
        /// Runs an EEPROM update: choose a .bin file, check its product code, send it with
        /// FormAmaxDownload, start the update, wait, then renew the module object and refresh.
        /// Unlike firmware, no password is sent and there is no reboot wait. Returns true only when
        /// the wait finished.
        /// </summary>
        private bool DownloadEeprom()
        {
            bool successState = false;
            string szFilter = "bin files (*.bin)|*.bin";
            string szFilename = "";
            if (ClassBasicFcn.OpenFileProcessYN("", "", szFilter, out szFilename) == ClassBasicFcn.FILE_ERROR_SUCCESS)
            {
                // Device info is read again here for the product code check.
                DeviceInfo info = new DeviceInfo();
                this.m_ecatSys.GetDeviceInfo(this.m_subDeviceId, ref info);
                // The image is checked against the device's product code before anything is sent.
                if (!this.ValidateEepromFile(info.ProductCode, szFilename))
                {
                    MessageBox.Show("This file is not applicable for this device", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    return false;
                }
                // The file is sent only after passing the product code check.
                FormAmaxDownload download = new FormAmaxDownload(this.m_ecatSys, szFilename, AmaxDlType.DeviceEeprom);
                UtClass.ApplyAutoFontSizeToStandaloneDialog(download, tabControlMain);
                if (download.ShowDialog() == DialogResult.OK)
                {
                    if (download.m_lastErr == AmaxDlErr.Success)
                    {
                        string str2 = Path.GetFileName(szFilename);
                        // Only the file name is passed, as with firmware.
                        if (this.m_ecatSys.DeviceEepromDownload(this.m_subDeviceId, str2))
                        {
                            // The wait dialog polls CheckEepromDownloadFinished.
                            FormWaitFoStatus status = new FormWaitFoStatus(0x7d0, 0x9c40, false);
                            status.SetTitle("Start upgrading EEPROM...");
                            status.GetStatus += new FormWaitFoStatus.EventHandler_GetStatus(this.CheckEepromDownloadFinished);
                            status.ShowDialog();
                            TaskWaitingStatus waitingStatus = status.WaitingStatus;
                            status.Dispose();
                            if (waitingStatus == TaskWaitingStatus.Timeout)
                            {
                                MessageBox.Show("Download process is timeout !", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                            }
                            else if (waitingStatus == TaskWaitingStatus.Failed)
                            {
                                MessageBox.Show("Download Failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                            }
                            else if (waitingStatus == TaskWaitingStatus.Finished)
                            {
                                successState = true;
                                // The module object is renewed before the refresh reads device
                                // info again.
                                this.m_ecatSys.RenewEcatModule(this.m_subDeviceId);
                                this.RefreshConfiguration(false);
                                MessageBox.Show("Download Successfully,Please rescan the topology to reflash the information of revision number of the device!", "Success", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                            }
                        }
                        else
                        {
                            // Shown when DeviceEepromDownload returns false; the update never
                            // started.
                            MessageBox.Show("Firmware Download Failed", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        }
                    }
                    else
                    {
                        // Same error text table as the firmware path; codes not listed give an
                        // empty message.
                        string errorMsg = "";
                        switch (download.m_lastErr)
                        {
                            case AmaxDlErr.CreateRemoteFolderFailed:
                                errorMsg = "Create remote folder failed!";
                                break;

                            case AmaxDlErr.DisableFtpFailed:
                                errorMsg = "Disable Ftp failed!";
                                break;

                            case AmaxDlErr.EnableFtpFailed:
                                errorMsg = "Enable Ftp failed!";
                                break;

                            case AmaxDlErr.IncorrectCheckSum:
                                errorMsg = "The check sum of file is incorrect!";
                                break;

                            case AmaxDlErr.IncorrectFileFormat:
                                errorMsg = "The format of file is incorrect!";
                                break;

                            case AmaxDlErr.TransferFileToDeviceFailed:
                                errorMsg = "Transfer file to device failed!";
                                break;
                        }
                        MessageBox.Show(errorMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                }
            }
            return successState;
        }

        /// <summary>
        /// Compares a 32-bit value in the EEPROM image with productCode. Returns false for a file
        /// shorter than 24 bytes or for a mismatch.
        /// </summary>
        private bool ValidateEepromFile(uint productCode, string szFilename)
        {
            byte[] buffer = File.ReadAllBytes(szFilename);
            if (buffer.Length < 0x18)
            {
                return false;
            }
            // Reads four bytes at offset 20 in machine byte order, little-endian on Windows, so
            // the file must hold at least 24 bytes (offsets 20 to 23). For example, bytes 01 02 00
            // 00 there give 0x0201, which must equal the device's product code.
            uint num = BitConverter.ToUInt32(buffer, 20);
            if (productCode != num)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Handler for the page's DownloadClick event.
        /// </summary>
        private void moduleInfoSetting_DownloadClick()
        {
            // Main and AD firmware downloads differ only in the password string passed to the
            // device.
            string pwd = "55AA55AA";
            this.DownloadDeviceFw(pwd);
        }

        /// <summary>
        /// Asks the EcatSystem to reset this sub-device and reports the outcome; the page is not
        /// refreshed afterwards.
        /// </summary>
        private void moduleInfoSetting_ResetModuleClick()
        {
            if (!this.m_ecatSys.ResetModule(this.m_subDeviceId))
            {
                MessageBox.Show("Reset Module Fail", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                MessageBox.Show("Reset Module Success", "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Handler for ADDownloadClick; runs the same firmware flow with its own password.
        /// </summary>
        private void moduleInfoSetting_ADDownloadClick()
        {
            string pwd = "55AA5A5A";
            this.DownloadDeviceFw(pwd);
        }

        /// <summary>
        /// Handler for EepromDownloadClick.
        /// </summary>
        private void moduleInfoSetting_EepromDownloadClick()
        {
            this.DownloadEeprom();
        }

        /// <summary>
        /// Reads each page's configuration from the device into one ModuleIOConfig and writes it to
        /// an XML file the user picks.
        /// </summary>
        private void moduleInfoSetting_SetConfigSaveClick()
        {
            // Time passed to the wait form, as in the load handler.
            int num = 200;
            SaveFileDialog dialog = new SaveFileDialog();
            ModuleIOConfig config = new ModuleIOConfig();
            // Name and description go into the file first; loading later rejects a file whose name
            // differs.
            config.Name = this.m_strModuleName;
            config.Description = this.m_strDescription;
            dialog.Filter = "xml files (*.xml)|*.xml";
            dialog.FilterIndex = 2;
            dialog.RestoreDirectory = true;
            // The default file name is the product type plus "_CFG"; for example, "ABC" gives
            // "ABC_CFG".
            dialog.FileName = config.Name + "_CFG";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // Same wait form on its own thread as in the load handler; this thread goes on
                // without waiting for it.
                ThreadFormWait wait = new ThreadFormWait("Waiting", "Waiting refresh IO modules information", num, false);
                Thread thread = new Thread(wait.InvockFormWait);
                thread.Start();
                ClassBasicFcn.LockWindowUpdate(this.tabControlMain.Handle.ToInt32());
                // Each page adds its own part to the shared config object.
                foreach (KeyValuePair<string, TabAmaxPageBase> pair in this.m_AmaxPageBaseMap)
                {
                    // The reads return nothing to check; the file is written with whatever each
                    // page added.
                    pair.Value.GetConfigFromDevice(ref config);
                }
                ClassBasicFcn.LockWindowUpdate(0);
                // Reports success only when the helper wrote the file.
                if (ApaxModuleIOConfig.GenApaxIoModuleCfgFile(config, dialog.FileName))
                {
                    MessageBox.Show("Upload configuration file (*.xml) done!", "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    MessageBox.Show("Failed to upload configuration file (*.xml)!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
        }

        /// <summary>
        /// Handler for LabelFWDoubleClick; refreshes without rebuilding tabs so the firmware text
        /// picks up the vendor ID.
        /// </summary>
        private void moduleInfoSetting_LabelFWDoubleClick()
        {
            // The flag is never cleared, so once set the vendor ID stays in the firmware text for
            // this form.
            this.m_showVendorIdInFwInfo = true;
            this.RefreshConfiguration(false);
        }

        /// <summary>
        /// components holds timer1, so disposing it frees the timer with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the title panel, the tab control with only the Module Information page, and the
        /// polling timer, and wires every event handler of this form. The timer is created in
        /// components and is not enabled here; it first runs when a tab switch turns it on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelTitle = new System.Windows.Forms.Panel();
            this.lblLocate = new System.Windows.Forms.Label();
            this.btnEnableLocate = new System.Windows.Forms.Button();
            this.labName = new System.Windows.Forms.Label();
            this.tabControlMain = new System.Windows.Forms.TabControl();
            this.tpModuleInfo = new System.Windows.Forms.TabPage();
            this.moduleInfoSetting = new Advantech.IOUserCtl.ModuleInfoSetting();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.panelTitle.SuspendLayout();
            this.tabControlMain.SuspendLayout();
            this.tpModuleInfo.SuspendLayout();
            this.SuspendLayout();
            // panelTitle
            this.panelTitle.Controls.Add(this.lblLocate);
            this.panelTitle.Controls.Add(this.btnEnableLocate);
            this.panelTitle.Controls.Add(this.labName);
            this.panelTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTitle.Location = new System.Drawing.Point(0, 0);
            this.panelTitle.Name = "panelTitle";
            this.panelTitle.Size = new System.Drawing.Size(732, 34);
            this.panelTitle.TabIndex = 2;
            // lblLocate
            this.lblLocate.AutoSize = true;
            this.lblLocate.Location = new System.Drawing.Point(241, 10);
            this.lblLocate.Name = "lblLocate";
            this.lblLocate.Size = new System.Drawing.Size(40, 14);
            this.lblLocate.TabIndex = 4;
            this.lblLocate.Text = "Locate";
            // btnEnableLocate
            this.btnEnableLocate.Location = new System.Drawing.Point(293, 5);
            this.btnEnableLocate.Name = "btnEnableLocate";
            this.btnEnableLocate.Size = new System.Drawing.Size(75, 23);
            this.btnEnableLocate.TabIndex = 3;
            this.btnEnableLocate.Text = "Enable";
            this.btnEnableLocate.UseVisualStyleBackColor = true;
            this.btnEnableLocate.Click += new System.EventHandler(this.btnEnableLocate_Click);
            // labName
            this.labName.AutoSize = true;
            this.labName.Location = new System.Drawing.Point(9, 9);
            this.labName.Name = "labName";
            this.labName.Size = new System.Drawing.Size(68, 14);
            this.labName.TabIndex = 0;
            this.labName.Text = "AMAX-50XX";
            // tabControlMain
            this.tabControlMain.Controls.Add(this.tpModuleInfo);
            this.tabControlMain.Location = new System.Drawing.Point(0, 34);
            this.tabControlMain.Name = "tabControlMain";
            this.tabControlMain.SelectedIndex = 0;
            this.tabControlMain.Size = new System.Drawing.Size(643, 560);
            this.tabControlMain.TabIndex = 3;
            this.tabControlMain.SelectedIndexChanged += new System.EventHandler(this.tabControlMain_SelectedIndexChanged);
            // tpModuleInfo
            this.tpModuleInfo.Controls.Add(this.moduleInfoSetting);
            this.tpModuleInfo.Location = new System.Drawing.Point(4, 23);
            this.tpModuleInfo.Name = "tpModuleInfo";
            this.tpModuleInfo.Padding = new System.Windows.Forms.Padding(3);
            this.tpModuleInfo.Size = new System.Drawing.Size(635, 533);
            this.tpModuleInfo.TabIndex = 0;
            this.tpModuleInfo.Text = "Module Information";
            this.tpModuleInfo.UseVisualStyleBackColor = true;
            // moduleInfoSetting
            this.moduleInfoSetting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.moduleInfoSetting.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.moduleInfoSetting.Location = new System.Drawing.Point(3, 3);
            this.moduleInfoSetting.Margin = new System.Windows.Forms.Padding(4);
            this.moduleInfoSetting.Name = "moduleInfoSetting";
            this.moduleInfoSetting.Size = new System.Drawing.Size(629, 527);
            this.moduleInfoSetting.TabIndex = 0;
            this.moduleInfoSetting.DownloadClick += new Advantech.IOUserCtl.ModuleInfoSetting.EventHandler_DownloadClick(this.moduleInfoSetting_DownloadClick);
            this.moduleInfoSetting.ADDownloadClick += new Advantech.IOUserCtl.ModuleInfoSetting.EventHandler_ADDownloadClick(this.moduleInfoSetting_ADDownloadClick);
            this.moduleInfoSetting.EepromDownloadClick += new Advantech.IOUserCtl.ModuleInfoSetting.EventHandler_EepromDownloadClick(this.moduleInfoSetting_EepromDownloadClick);
            this.moduleInfoSetting.LabelFWDoubleClick += new Advantech.IOUserCtl.ModuleInfoSetting.EventHandler_LabelFWDoubleClick(this.moduleInfoSetting_LabelFWDoubleClick);
            this.moduleInfoSetting.SetConfigSaveClick += new Advantech.IOUserCtl.ModuleInfoSetting.EventHandler_SetConfigSaveClick(this.moduleInfoSetting_SetConfigSaveClick);
            this.moduleInfoSetting.SetConfigLoadClick += new Advantech.IOUserCtl.ModuleInfoSetting.EventHandler_SetConfigLoadClick(this.moduleInfoSetting_SetConfigLoadClick);
            this.moduleInfoSetting.ResetModuleClick += new Advantech.IOUserCtl.ModuleInfoSetting.EventHandler_ResetModuleClick(this.moduleInfoSetting_ResetModuleClick);
            // timer1
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // FormAmax5070IOModule
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(732, 600);
            this.Controls.Add(this.tabControlMain);
            this.Controls.Add(this.panelTitle);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FormAmax5070IOModule";
            this.ShowIcon = false;
            this.Text = "FormAmax5070IOModule";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormAmax5070IOModule_FormClosing);
            this.panelTitle.ResumeLayout(false);
            this.panelTitle.PerformLayout();
            this.tabControlMain.ResumeLayout(false);
            this.tpModuleInfo.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Shows a FormWait dialog on whichever thread calls InvockFormWait, either with no time
        /// limit or with the given time.
        /// </summary>
        private class ThreadFormWait
        {
            /// <summary>
            /// Title and caption for the wait form.
            /// </summary>
            private string m_szTitle;
            private string m_szCaption;
            /// <summary>
            /// Time handed to FormWait when m_infinite is false.
            /// </summary>
            private int m_uiTime;
            /// <summary>
            /// Chooses which FormWait constructor is used.
            /// </summary>
            private bool m_infinite;
            /// <summary>
            /// Set only while InvockFormWait is showing the form; null before and after.
            /// </summary>
            private FormWait m_frmWait;

            /// <summary>
            /// Stores settings only; no form is created until InvockFormWait runs.
            /// </summary>
            public ThreadFormWait(string szTitle, string szCaption, int uiTime, bool infiniteTimer)
            {
                this.m_szTitle = szTitle;
                this.m_szCaption = szCaption;
                this.m_uiTime = uiTime;
                this.m_infinite = infiniteTimer;
            }

            /// <summary>
            /// Runs as the thread body, so the form and its modal message loop live on the calling
            /// thread.
            /// </summary>
            public void InvockFormWait()
            {
                if (this.m_infinite)
                {
                    this.m_frmWait = new FormWait(this.m_szTitle, this.m_szCaption, this.m_infinite);
                }
                else
                {
                    this.m_frmWait = new FormWait(this.m_szTitle, this.m_szCaption, this.m_uiTime);
                }
                // ShowDialog blocks this thread until the wait form closes; the form is then
                // disposed and the reference cleared.
                this.m_frmWait.ShowDialog();
                this.m_frmWait.Dispose();
                this.m_frmWait = null;
            }

            /// <summary>
            /// Passes a stop request to the showing form through its StopFlag.
            /// </summary>
            public void SetStopFlag(bool stop)
            {
                // Does nothing when no wait form is showing.
                if (this.m_frmWait != null)
                {
                    this.m_frmWait.StopFlag = stop;
                }
            }
        }
    }
}
