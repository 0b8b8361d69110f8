// Stand-in for Advantech.IOUserCtl.ModuleInfoSetting of the outside user-control library: the
// "Module Information" page of an I/O module - what the module is, where it sits, its firmware,
// encoder firmware and EEPROM versions, and buttons to download each, reset the module, and save or
// load its configuration. The buttons only raise events; the form that hosts the page does the work.
using System.Drawing;
using System.Windows.Forms;

namespace Advantech.IOUserCtl
{
    public class ModuleInfoSetting : UserControl
    {
        public delegate void EventHandler_DownloadClick();
        public delegate void EventHandler_ADDownloadClick();
        public delegate void EventHandler_EepromDownloadClick();
        public delegate void EventHandler_LabelFWDoubleClick();
        public delegate void EventHandler_SetConfigSaveClick();
        public delegate void EventHandler_SetConfigLoadClick();
        public delegate void EventHandler_ResetModuleClick();

        /// <summary>Versions of the module's downloadable parts and which of them can be downloaded.</summary>
        public class DownloadInfo
        {
            public bool IsSupportFwDl;
            public string FwVer;
            public bool IsSupportEncoderFwDl;
            public string EncoderFwVer;
            public bool IsSupportEepromDl;
            public string EepromVer;
        }

        public event EventHandler_DownloadClick DownloadClick;
        public event EventHandler_ADDownloadClick ADDownloadClick;
        public event EventHandler_EepromDownloadClick EepromDownloadClick;
        public event EventHandler_LabelFWDoubleClick LabelFWDoubleClick;
        public event EventHandler_SetConfigSaveClick SetConfigSaveClick;
        public event EventHandler_SetConfigLoadClick SetConfigLoadClick;
        public event EventHandler_ResetModuleClick ResetModuleClick;

        private readonly Label m_lblModule = new Label();
        private readonly Label m_lblDescription = new Label();
        private readonly Label m_lblLocation = new Label();
        private readonly Label m_lblFw = new Label();
        private readonly Label m_lblEncoderFw = new Label();
        private readonly Label m_lblEeprom = new Label();
        private readonly Button m_btnFw = new Button();
        private readonly Button m_btnEncoderFw = new Button();
        private readonly Button m_btnEeprom = new Button();
        private readonly Button m_btnReset = new Button();
        private readonly Button m_btnSaveConfig = new Button();
        private readonly Button m_btnLoadConfig = new Button();
        private DownloadInfo m_downloadInfo = new DownloadInfo();

        public ModuleInfoSetting()
        {
            GroupBox gbxInfo = new GroupBox();
            gbxInfo.Text = "Module Information";
            gbxInfo.SetBounds(8, 8, 600, 96);
            m_lblModule.SetBounds(12, 20, 580, 20);
            m_lblDescription.SetBounds(12, 42, 580, 20);
            m_lblLocation.SetBounds(12, 64, 580, 20);
            gbxInfo.Controls.AddRange(new Control[] { m_lblModule, m_lblDescription, m_lblLocation });

            GroupBox gbxDownload = new GroupBox();
            gbxDownload.Text = "Download";
            gbxDownload.SetBounds(8, 112, 600, 112);
            AddRow(gbxDownload, m_lblFw, m_btnFw, 20, "Firmware Download");
            AddRow(gbxDownload, m_lblEncoderFw, m_btnEncoderFw, 48, "Encoder FW Download");
            AddRow(gbxDownload, m_lblEeprom, m_btnEeprom, 76, "EEPROM Download");

            GroupBox gbxConfig = new GroupBox();
            gbxConfig.Text = "Module Setting";
            gbxConfig.SetBounds(8, 232, 600, 56);
            m_btnReset.Text = "Reset Module";
            m_btnReset.SetBounds(12, 20, 140, 26);
            m_btnSaveConfig.Text = "Save Config";
            m_btnSaveConfig.SetBounds(160, 20, 140, 26);
            m_btnLoadConfig.Text = "Load Config";
            m_btnLoadConfig.SetBounds(308, 20, 140, 26);
            gbxConfig.Controls.AddRange(new Control[] { m_btnReset, m_btnSaveConfig, m_btnLoadConfig });

            Controls.AddRange(new Control[] { gbxInfo, gbxDownload, gbxConfig });

            m_btnFw.Click += (s, e) => { if (DownloadClick != null) DownloadClick(); };
            m_btnEncoderFw.Click += (s, e) => { if (ADDownloadClick != null) ADDownloadClick(); };
            m_btnEeprom.Click += (s, e) => { if (EepromDownloadClick != null) EepromDownloadClick(); };
            m_lblFw.DoubleClick += (s, e) => { if (LabelFWDoubleClick != null) LabelFWDoubleClick(); };
            m_btnReset.Click += (s, e) => { if (ResetModuleClick != null) ResetModuleClick(); };
            m_btnSaveConfig.Click += (s, e) => { if (SetConfigSaveClick != null) SetConfigSaveClick(); };
            m_btnLoadConfig.Click += (s, e) => { if (SetConfigLoadClick != null) SetConfigLoadClick(); };

            m_btnReset.Visible = false;
            ShowDownloadInfo();
        }

        private static void AddRow(GroupBox box, Label label, Button button, int y, string text)
        {
            label.SetBounds(12, y + 4, 400, 20);
            button.Text = text;
            button.SetBounds(420, y, 168, 26);
            box.Controls.Add(label);
            box.Controls.Add(button);
        }

        /// <summary>Shows what and where the module is and its download versions.</summary>
        public void ReInitialAmaxForm(string moduleInfo, int slotId, string description, int groupId, int groupIdOfLeadCoupler, DownloadInfo downloadInfo)
        {
            m_lblModule.Text = "Module: " + moduleInfo;
            m_lblDescription.Text = "Description: " + description;
            string location = string.Format("Group ID: {0}, Slot ID: {1}", groupId, slotId);
            if (groupId == groupIdOfLeadCoupler)
                location += " (group of the lead coupler)";
            m_lblLocation.Text = location;
            m_downloadInfo = downloadInfo ?? new DownloadInfo();
            ShowDownloadInfo();
        }

        private void ShowDownloadInfo()
        {
            m_lblFw.Text = "Firmware Version: " + (m_downloadInfo.FwVer ?? "");
            m_lblEncoderFw.Text = "Encoder Firmware Version: " + (m_downloadInfo.EncoderFwVer ?? "");
            m_lblEeprom.Text = "EEPROM Version: " + (m_downloadInfo.EepromVer ?? "");
            m_btnFw.Enabled = m_downloadInfo.IsSupportFwDl;
            m_btnEncoderFw.Enabled = m_downloadInfo.IsSupportEncoderFwDl;
            m_btnEeprom.Enabled = m_downloadInfo.IsSupportEepromDl;
        }

        /// <summary>
        /// enable false greys all download buttons; true enables those the module supports.
        /// visible shows or hides them.
        /// </summary>
        public void EnableDownload(bool enable, bool visible)
        {
            m_btnFw.Enabled = enable && m_downloadInfo.IsSupportFwDl;
            m_btnEncoderFw.Enabled = enable && m_downloadInfo.IsSupportEncoderFwDl;
            m_btnEeprom.Enabled = enable && m_downloadInfo.IsSupportEepromDl;
            m_btnFw.Visible = visible;
            m_btnEncoderFw.Visible = visible;
            m_btnEeprom.Visible = visible;
        }

        /// <summary>Shows or hides the save and load configuration buttons.</summary>
        public void VisibleConfigSetting(bool visible)
        {
            m_btnSaveConfig.Visible = visible;
            m_btnLoadConfig.Visible = visible;
        }

        public void VisibleResetModule(bool visible)
        {
            m_btnReset.Visible = visible;
        }
    }
}
