using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Advantech.Adam;

namespace Advantech.AdamForm
{
    /// <summary>
    /// Fields and layout of the older Ethernet module window (ADAM-5000/TCP and ADAM-6000):
    /// firmware download, password, event trigger mask and peer-to-peer pages.
    /// </summary>
    public partial class FormAdamTCPLocal
    {
        private readonly int m_Adam6000TCPSize = 258048;
        private readonly int m_Adam6000TCPHtmlLimit = 2040;
        private readonly int m_Adam6000TCPJarLimit = 32248;
        private readonly int m_Adam6000EVASize = 307200;
        private readonly int m_Adam6000WireMinSize = 262144;
        private readonly int m_Adam6000WireMaxSize = 327680;
        private readonly int m_Adam6000WireHtmlLimit = 16384;
        private readonly int m_Adam6000WireJarLimit = 131072;
        private readonly int m_Adam6000TCPSize_NewStyle = 240640;

        public bool b5000TCPmanual = false;

        private StatusStrip m_statusBarMain;
        private TreeView tcpTree;
        private ArrayList adamList;
        private AdamSocket adamUDP;
        private int m_iIndex;
        private int[] m_iTimeout;
        private byte m_byP2PMode;
        private AdamEnhancedPswd m_AdamEnhancedPswd;
        private bool m_bIsSupportEnhancedPswd = false;
        private bool m_bSupportGenericNetwork = false;
        private bool m_bIsRefreshStreamEvent = false;

        private TabControl tabControlMain;
        private TabPage tabPageNetwork, tabPageFirmware, tabPagePassword, tabPageStreamEvent, tabP2P;
        private OpenFileDialog openFileDialog1;

        // network
        private Label labModuleInfo;
        private CheckBox chkboxChecksum;
        private NetworkSettingsGroup networkSettings;

        // firmware
        private ComboBox cbxUploadType;
        private TextBox txtFirmware, txtFirmware2;
        private Button btnLoadFirmware, btnLoadFile, btnUpgrade;
        private Panel panelHtmlJar;
        private TextBox txtHtml, txtJar;
        private Button btnLoadHtml, btnEditHtml, btnLoadJar;
        private Panel panelBackDoor1, panelBackDoor2;

        // password
        private GroupBox gbxPwd, gbxEnhancedPswd;
        private TextBox txtOldPassword, txtNewPassword, txtVerifyPassword;
        private Button btnApplyPassword, btnResetPassword, btnApplyEnhancedPswd;
        private CheckBox chbxEnhancedPasswordEnable;
        private NumericUpDown nudMinPasswordLen, nudMinLowerCase, nudMinUpperCase, nudMinNumChar, nudMinSpecialChar;

        // stream / event
        private ComboBox cbxEventType;
        private TextBox txtEventMaskS0, txtEventMaskS1, txtEventMaskS2, txtEventMaskS3, txtEventMaskS4, txtEventMaskS5, txtEventMaskS6, txtEventMaskS7;
        private Button btnApplyEvent;

        // peer to peer
        private GroupBox gbxP2P_Mode, gbxP2P_Basic, gbxP2P_Advanced, gbxPeriodTimeInfo;
        private RadioButton rbtnDisableP2P, rbtnBasicP2P, rbtnAdvP2P;
        private Button btnApplyP2PMode, btnP2PApplyBasic, btnP2PApplyAdv, btnApplyUpperHalfValue;
        private Panel panelConfigP2P;
        private TextBox txtIPFromP2P_Basic, txtIPToP2P_Basic, txtIPFromP2P_Adv, txtIPToP2P_Adv, txtNameP2P_Adv;
        private NumericUpDown numUDPeriodP2P_Basic, numUDDevRateP2P_Basic, numUDPeriodP2P_Adv, numUDDevRateP2P_Adv;
        private CheckBox chbxStateP2P_Basic, chbxP2PBasicMask, chbxStateP2P_Adv, chbxEnableUpperHelfValue;
        private ListView listViewP2P_Basic, listViewP2P_Adv;
        private ComboBox cbxChFromP2P_Adv, cbxChToP2P_Adv, cbxNameP2P_Adv;
        private Label label16, label21, label59, label60;

        public FormAdamTCPLocal()
        {
            InitializeComponent();
        }

        private static T Put<T>(Control i_parent, T i_ctl, int x, int y, int w, int h, string i_strText) where T : Control
        {
            i_ctl.Location = new Point(x, y);
            i_ctl.Size = new Size(w, h);
            if (i_strText != null)
                i_ctl.Text = i_strText;
            i_parent.Controls.Add(i_ctl);
            return i_ctl;
        }

        private static Label Caption(Control i_parent, int x, int y, int w, string i_strText)
        {
            return Put(i_parent, new Label(), x, y + 3, w, 18, i_strText);
        }

        private static NumericUpDown Number(Control i_parent, int x, int y, int i_iMax)
        {
            NumericUpDown num = Put(i_parent, new NumericUpDown(), x, y, 70, 22, null);
            num.Maximum = i_iMax;
            return num;
        }

        private void InitializeComponent()
        {
            int i;
            this.SuspendLayout();
            openFileDialog1 = new OpenFileDialog();
            tabControlMain = new TabControl();
            tabControlMain.Dock = DockStyle.Fill;
            tabPageNetwork = new TabPage("Network");
            tabPageFirmware = new TabPage("Firmware");
            tabPagePassword = new TabPage("Password");
            tabPageStreamEvent = new TabPage("Stream/Event");
            tabP2P = new TabPage("Peer to Peer/Event");
            tabControlMain.TabPages.AddRange(new TabPage[] { tabPageNetwork, tabPageFirmware, tabPagePassword, tabPageStreamEvent, tabP2P });

            // ---- Network
            labModuleInfo = Put(tabPageNetwork, new Label(), 16, 16, 500, 110, "");
            chkboxChecksum = Put(tabPageNetwork, new CheckBox(), 16, 136, 300, 22, "RS-485 RTU checksum enabled");
            chkboxChecksum.Enabled = false;   // shows what the module reports; this page does not set it
            networkSettings = Put(tabPageNetwork, new NetworkSettingsGroup(), 16, 170, 480, 140, null);

            // ---- Firmware
            Caption(tabPageFirmware, 16, 16, 110, "Download type:");
            cbxUploadType = Put(tabPageFirmware, new ComboBox(), 130, 16, 240, 22, null);
            cbxUploadType.DropDownStyle = ComboBoxStyle.DropDownList;
            Caption(tabPageFirmware, 16, 48, 110, "Firmware file:");
            txtFirmware = Put(tabPageFirmware, new TextBox(), 130, 48, 380, 22, null);
            btnLoadFirmware = Put(tabPageFirmware, new Button(), 516, 47, 80, 24, "Browse...");
            Caption(tabPageFirmware, 16, 80, 110, "Download file:");
            txtFirmware2 = Put(tabPageFirmware, new TextBox(), 130, 80, 380, 22, null);
            btnLoadFile = Put(tabPageFirmware, new Button(), 516, 79, 80, 24, "Browse...");
            panelHtmlJar = Put(tabPageFirmware, new Panel(), 8, 110, 600, 70, null);
            Caption(panelHtmlJar, 8, 4, 110, "HTML file:");
            txtHtml = Put(panelHtmlJar, new TextBox(), 122, 4, 380, 22, null);
            btnLoadHtml = Put(panelHtmlJar, new Button(), 508, 3, 80, 24, "Browse...");
            btnEditHtml = Put(panelHtmlJar, new Button(), 508, 36, 80, 24, "Edit HTML");
            Caption(panelHtmlJar, 8, 36, 110, "JAR file:");
            txtJar = Put(panelHtmlJar, new TextBox(), 122, 36, 300, 22, null);
            btnLoadJar = Put(panelHtmlJar, new Button(), 428, 35, 76, 24, "Browse...");
            btnUpgrade = Put(tabPageFirmware, new Button(), 516, 190, 80, 28, "Update");
            panelBackDoor1 = Put(tabPageFirmware, new Panel(), 4, 230, 8, 8, null);
            panelBackDoor2 = Put(tabPageFirmware, new Panel(), 600, 230, 8, 8, null);

            // ---- Password
            gbxPwd = Put(tabPagePassword, new GroupBox(), 8, 8, 340, 170, "Change Password");
            Caption(gbxPwd, 12, 24, 120, "Old password:");
            txtOldPassword = Put(gbxPwd, new TextBox(), 140, 24, 180, 22, null);
            Caption(gbxPwd, 12, 54, 120, "New password:");
            txtNewPassword = Put(gbxPwd, new TextBox(), 140, 54, 180, 22, null);
            Caption(gbxPwd, 12, 84, 120, "Verify password:");
            txtVerifyPassword = Put(gbxPwd, new TextBox(), 140, 84, 180, 22, null);
            txtOldPassword.PasswordChar = txtNewPassword.PasswordChar = txtVerifyPassword.PasswordChar = '*';
            btnApplyPassword = Put(gbxPwd, new Button(), 140, 124, 84, 26, "Apply");
            btnResetPassword = Put(gbxPwd, new Button(), 236, 124, 84, 26, "Reset");
            gbxEnhancedPswd = Put(tabPagePassword, new GroupBox(), 360, 8, 300, 250, "Enhanced Password");
            chbxEnhancedPasswordEnable = Put(gbxEnhancedPswd, new CheckBox(), 12, 22, 260, 22, "Enable enhanced password");
            string[] strRules = { "Min. length:", "Min. lower case:", "Min. upper case:", "Min. digits:", "Min. special chars:" };
            NumericUpDown[] nudRules = new NumericUpDown[5];
            for (i = 0; i < 5; i++)
            {
                Caption(gbxEnhancedPswd, 12, 52 + i * 30, 140, strRules[i]);
                nudRules[i] = Number(gbxEnhancedPswd, 160, 52 + i * 30, 16);
            }
            nudMinPasswordLen = nudRules[0];
            nudMinLowerCase = nudRules[1];
            nudMinUpperCase = nudRules[2];
            nudMinNumChar = nudRules[3];
            nudMinSpecialChar = nudRules[4];
            btnApplyEnhancedPswd = Put(gbxEnhancedPswd, new Button(), 160, 210, 84, 26, "Apply");

            // ---- Stream / event
            Caption(tabPageStreamEvent, 16, 16, 100, "Event type:");
            cbxEventType = Put(tabPageStreamEvent, new ComboBox(), 120, 16, 220, 22, null);
            cbxEventType.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxEventType.Items.AddRange(new object[] { "DI changed", "DI on/off", "DI counter match", "DI counter match (same DO)" });
            Caption(tabPageStreamEvent, 16, 52, 100, "Trigger mask:");
            TextBox[] txtMasks = new TextBox[8];
            for (i = 0; i < 8; i++)
            {
                txtMasks[i] = Put(tabPageStreamEvent, new TextBox(), 120 + i * 56, 52, 50, 22, null);
                txtMasks[i].MaxLength = 4;
            }
            txtEventMaskS0 = txtMasks[0]; txtEventMaskS1 = txtMasks[1]; txtEventMaskS2 = txtMasks[2]; txtEventMaskS3 = txtMasks[3];
            txtEventMaskS4 = txtMasks[4]; txtEventMaskS5 = txtMasks[5]; txtEventMaskS6 = txtMasks[6]; txtEventMaskS7 = txtMasks[7];
            btnApplyEvent = Put(tabPageStreamEvent, new Button(), 120, 88, 84, 26, "Apply");

            // ---- Peer to peer
            gbxP2P_Mode = Put(tabP2P, new GroupBox(), 8, 4, 660, 48, "Mode");
            rbtnDisableP2P = Put(gbxP2P_Mode, new RadioButton(), 12, 18, 170, 22, "Disable / Event");
            rbtnBasicP2P = Put(gbxP2P_Mode, new RadioButton(), 190, 18, 120, 22, "Basic");
            rbtnAdvP2P = Put(gbxP2P_Mode, new RadioButton(), 320, 18, 120, 22, "Advanced");
            btnApplyP2PMode = Put(gbxP2P_Mode, new Button(), 560, 16, 84, 26, "Apply");
            panelConfigP2P = Put(tabP2P, new Panel(), 8, 56, 660, 330, null);
            gbxPeriodTimeInfo = Put(tabP2P, new GroupBox(), 8, 390, 420, 44, "Period time");
            Caption(gbxPeriodTimeInfo, 8, 16, 400, "The period time of the module is disabled.");
            gbxPeriodTimeInfo.Visible = false;   // RefreshP2PInfo shows it where the module's period time is off
            chbxEnableUpperHelfValue = Put(tabP2P, new CheckBox(), 440, 396, 140, 22, "Upper half value");
            btnApplyUpperHalfValue = Put(tabP2P, new Button(), 584, 394, 84, 26, "Apply");
            chbxEnableUpperHelfValue.Visible = btnApplyUpperHalfValue.Visible = false;   // RefreshP2PInfo shows them where supported

            gbxP2P_Basic = Put(panelConfigP2P, new GroupBox(), 0, 0, 660, 330, "Basic");
            Caption(gbxP2P_Basic, 12, 22, 90, "From IP:");
            txtIPFromP2P_Basic = Put(gbxP2P_Basic, new TextBox(), 110, 22, 130, 22, null);
            txtIPFromP2P_Basic.ReadOnly = true;
            Caption(gbxP2P_Basic, 12, 52, 90, "To IP:");
            txtIPToP2P_Basic = Put(gbxP2P_Basic, new TextBox(), 110, 52, 130, 22, null);
            Caption(gbxP2P_Basic, 12, 82, 90, "Period (ms):");
            numUDPeriodP2P_Basic = Number(gbxP2P_Basic, 110, 82, 65535);
            chbxStateP2P_Basic = Put(gbxP2P_Basic, new CheckBox(), 12, 112, 220, 22, "Deviation enable");
            label21 = Caption(gbxP2P_Basic, 12, 142, 96, "Deviation (%):");
            numUDDevRateP2P_Basic = Number(gbxP2P_Basic, 110, 142, 100);
            chbxP2PBasicMask = Put(gbxP2P_Basic, new CheckBox(), 12, 172, 220, 22, "Channel mask");
            btnP2PApplyBasic = Put(gbxP2P_Basic, new Button(), 12, 290, 84, 26, "Apply");
            listViewP2P_Basic = Put(gbxP2P_Basic, new ListView(), 260, 20, 388, 298, null);
            listViewP2P_Basic.View = View.Details;
            listViewP2P_Basic.CheckBoxes = true;
            listViewP2P_Basic.FullRowSelect = true;
            listViewP2P_Basic.Enabled = false;
            listViewP2P_Basic.Columns.Add("Channel", 80);
            listViewP2P_Basic.Columns.Add("Enabled", 80);

            gbxP2P_Advanced = Put(panelConfigP2P, new GroupBox(), 0, 0, 660, 330, "Advanced");
            Caption(gbxP2P_Advanced, 12, 22, 70, "From IP:");
            txtIPFromP2P_Adv = Put(gbxP2P_Advanced, new TextBox(), 84, 22, 120, 22, null);
            txtIPFromP2P_Adv.ReadOnly = true;
            txtNameP2P_Adv = Put(gbxP2P_Advanced, new TextBox(), 210, 22, 110, 22, null);
            txtNameP2P_Adv.ReadOnly = true;
            Caption(gbxP2P_Advanced, 330, 22, 70, "Channel:");
            cbxChFromP2P_Adv = Put(gbxP2P_Advanced, new ComboBox(), 400, 22, 60, 22, null);
            cbxChFromP2P_Adv.DropDownStyle = ComboBoxStyle.DropDownList;
            Caption(gbxP2P_Advanced, 12, 52, 70, "To IP:");
            txtIPToP2P_Adv = Put(gbxP2P_Advanced, new TextBox(), 84, 52, 120, 22, null);
            cbxNameP2P_Adv = Put(gbxP2P_Advanced, new ComboBox(), 210, 52, 110, 22, null);
            cbxNameP2P_Adv.DropDownStyle = ComboBoxStyle.DropDownList;
            Caption(gbxP2P_Advanced, 330, 52, 70, "Channel:");
            cbxChToP2P_Adv = Put(gbxP2P_Advanced, new ComboBox(), 400, 52, 60, 22, null);
            Caption(gbxP2P_Advanced, 12, 82, 70, "Period (ms):");
            numUDPeriodP2P_Adv = Number(gbxP2P_Advanced, 84, 82, 65535);
            chbxStateP2P_Adv = Put(gbxP2P_Advanced, new CheckBox(), 170, 82, 200, 22, "Deviation enable");
            label16 = Caption(gbxP2P_Advanced, 12, 110, 260, "Deviation Value:");
            label59 = Caption(gbxP2P_Advanced, 280, 110, 70, "Deviation:");
            numUDDevRateP2P_Adv = Number(gbxP2P_Advanced, 350, 110, 100);
            label60 = Caption(gbxP2P_Advanced, 424, 110, 20, "%");
            btnP2PApplyAdv = Put(gbxP2P_Advanced, new Button(), 560, 80, 84, 26, "Apply");
            listViewP2P_Adv = Put(gbxP2P_Advanced, new ListView(), 12, 140, 636, 178, null);
            listViewP2P_Adv.View = View.Details;
            listViewP2P_Adv.FullRowSelect = true;
            foreach (string strCol in new string[] { "Channel", "Enabled", "Period", "To IP", "To channel", "To module", "Deviation" })
                listViewP2P_Adv.Columns.Add(strCol, 88);
            gbxP2P_Basic.BringToFront();

            // events
            tabControlMain.SelectedIndexChanged += new System.EventHandler(tabControlMain_SelectedIndexChanged);
            btnApplyEnhancedPswd.Click += new System.EventHandler(btnApplyEnhancedPswd_Click);
            btnApplyEvent.Click += new System.EventHandler(btnApplyEvent_Click);
            btnApplyP2PMode.Click += new System.EventHandler(btnApplyP2PMode_Click);
            btnApplyPassword.Click += new System.EventHandler(btnApplyPassword_Click);
            btnApplyUpperHalfValue.Click += new System.EventHandler(btnApplyUpperHalfValue_Click);
            btnEditHtml.Click += new System.EventHandler(btnEditHtml_Click);
            btnLoadFirmware.Click += new System.EventHandler(btnLoadFirmware_Click);
            btnLoadFile.Click += new System.EventHandler(btnLoadFile_Click);
            btnLoadHtml.Click += new System.EventHandler(btnLoadHtml_Click);
            btnLoadJar.Click += new System.EventHandler(btnLoadJar_Click);
            btnP2PApplyAdv.Click += new System.EventHandler(btnP2PApplyAdv_Click);
            btnP2PApplyBasic.Click += new System.EventHandler(btnP2PApplyBasic_Click);
            btnResetPassword.Click += new System.EventHandler(btnResetPassword_Click);
            btnUpgrade.Click += new System.EventHandler(btnUpgrade_Click);
            cbxEventType.SelectedIndexChanged += new System.EventHandler(cbxEventType_SelectedIndexChanged);
            chbxEnhancedPasswordEnable.CheckedChanged += new System.EventHandler(chbxEnhancedPasswordEnable_CheckedChanged);
            chbxP2PBasicMask.CheckedChanged += new System.EventHandler(chbxP2PBasicMask_CheckedChanged);

            this.ClientSize = new Size(690, 480);
            this.Controls.Add(tabControlMain);
            this.Name = "FormAdamTCPLocal";
            this.Text = "Ethernet module";
            this.ResumeLayout(false);
        }
    }
}
