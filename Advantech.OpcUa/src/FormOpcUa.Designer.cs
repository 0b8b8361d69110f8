using System.Drawing;
using System.Windows.Forms;

namespace Advantech.OpcUa
{
    partial class FormOpcUa
    {
        private System.ComponentModel.IContainer components = null;

        private TabControl tabControlMain;
        private TabPage tabPageModuleInfo;
        private TabPage tabPageNetwork;
        private TabPage tabPageOpcUa;
        private TabPage tabPagePassword;
        private TabPage tabPageFirmware;
        private TabPage tabPageCert;
        private TabPage tabPageModbusTable;

        // Module information
        private ListView listView1;
        private Label label1;
        private TextBox txtFwVersion;
        private Label label2;
        private TextBox txtAioFwVersion;
        private Label label3;
        private TextBox txtRTC;
        private Label label4;
        private TextBox txtName;
        private Label label5;
        private TextBox txtDescription;
        private PictureBox picBoxQrCodeImg;
        private Label labelSupport5kModule;
        private RichTextBox rtbSupport5kModule;
        private Button btnEnableLocate;

        // Network
        private Label label6;
        private TextBox txtMacAddress;
        private RadioButton rdobtStatic;
        private RadioButton rdobtDhcp;
        private RadioButton rdobtApipa;
        private Label label7;
        private TextBox txtIPAddress;
        private Label label8;
        private TextBox txtSubnetAddress;
        private Label label9;
        private TextBox txtDefaultGateway;
        private Label label10;
        private TextBox txtHostIdle;
        private Label label12;
        private Button btnApplyNetwork;
        private GroupBox gpxAppNetworkSetting;
        private Panel panelSecurityConnect;
        private CheckBox cbxOpcEnableSec;
        private Panel panelEnableModbusServer;
        private CheckBox cbxEnableModbusSrv;
        private Panel panelSetOpcuaPort;
        private Label label11;
        private TextBox txtOpcuaPortNum;
        private GroupBox gbxOpcuaSecurityPolicy;
        private CheckBox chbxPolicyNone;
        private CheckBox chbxPolicyBasic128Rsa15_Sign;
        private CheckBox chbxPolicyBasic128Rsa15_Encrypt;
        private CheckBox chbxPolicyAes256Sha256RsaPss_Sign;
        private CheckBox chbxPolicyAes256Sha256RsaPss_Encrypt;

        // OPC UA
        private Label label13;
        private TextBox txtOpcUaServer;
        private CheckBox cbxUseSecurity;
        private PictureBox pbxSecurityModelInfo;
        private Button btnConnect;
        private Button btnDisConnect;
        private Button btnRefresh;
        private TreeView BrowseNodesTV;
        private ListView AttributesLV;
        private ListView MonitoredItemsLV;
        private RichTextBox rtBxStatus;

        // Password
        private Label label14;
        private TextBox txtOldPassword;
        private Label label15;
        private TextBox txtNewPassword;
        private Label label16;
        private TextBox txtVerifyPassword;
        private Button btnResetPassword;
        private Button btnApplyPassword;

        // Firmware
        private Label label17;
        private ComboBox cbxUploadType;
        private Label labelFirmwareFile;
        private TextBox txtFirmware;
        private Button btnLoadFirmware;
        private Button btnUpgrade;

        // Modbus table
        private Label label18;
        private DataGridView dataGridView0X;
        private Label label19;
        private DataGridView dataGridView4X;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tabControlMain = new TabControl();
            this.tabPageModuleInfo = new TabPage();
            this.tabPageNetwork = new TabPage();
            this.tabPageOpcUa = new TabPage();
            this.tabPagePassword = new TabPage();
            this.tabPageFirmware = new TabPage();
            this.tabPageCert = new TabPage();
            this.tabPageModbusTable = new TabPage();
            this.listView1 = new ListView();
            this.label1 = new Label();
            this.txtFwVersion = new TextBox();
            this.label2 = new Label();
            this.txtAioFwVersion = new TextBox();
            this.label3 = new Label();
            this.txtRTC = new TextBox();
            this.label4 = new Label();
            this.txtName = new TextBox();
            this.label5 = new Label();
            this.txtDescription = new TextBox();
            this.picBoxQrCodeImg = new PictureBox();
            this.labelSupport5kModule = new Label();
            this.rtbSupport5kModule = new RichTextBox();
            this.btnEnableLocate = new Button();
            this.label6 = new Label();
            this.txtMacAddress = new TextBox();
            this.rdobtStatic = new RadioButton();
            this.rdobtDhcp = new RadioButton();
            this.rdobtApipa = new RadioButton();
            this.label7 = new Label();
            this.txtIPAddress = new TextBox();
            this.label8 = new Label();
            this.txtSubnetAddress = new TextBox();
            this.label9 = new Label();
            this.txtDefaultGateway = new TextBox();
            this.label10 = new Label();
            this.txtHostIdle = new TextBox();
            this.label12 = new Label();
            this.btnApplyNetwork = new Button();
            this.gpxAppNetworkSetting = new GroupBox();
            this.panelSecurityConnect = new Panel();
            this.cbxOpcEnableSec = new CheckBox();
            this.panelEnableModbusServer = new Panel();
            this.cbxEnableModbusSrv = new CheckBox();
            this.panelSetOpcuaPort = new Panel();
            this.label11 = new Label();
            this.txtOpcuaPortNum = new TextBox();
            this.gbxOpcuaSecurityPolicy = new GroupBox();
            this.chbxPolicyNone = new CheckBox();
            this.chbxPolicyBasic128Rsa15_Sign = new CheckBox();
            this.chbxPolicyBasic128Rsa15_Encrypt = new CheckBox();
            this.chbxPolicyAes256Sha256RsaPss_Sign = new CheckBox();
            this.chbxPolicyAes256Sha256RsaPss_Encrypt = new CheckBox();
            this.label13 = new Label();
            this.txtOpcUaServer = new TextBox();
            this.cbxUseSecurity = new CheckBox();
            this.pbxSecurityModelInfo = new PictureBox();
            this.btnConnect = new Button();
            this.btnDisConnect = new Button();
            this.btnRefresh = new Button();
            this.BrowseNodesTV = new TreeView();
            this.AttributesLV = new ListView();
            this.MonitoredItemsLV = new ListView();
            this.rtBxStatus = new RichTextBox();
            this.label14 = new Label();
            this.txtOldPassword = new TextBox();
            this.label15 = new Label();
            this.txtNewPassword = new TextBox();
            this.label16 = new Label();
            this.txtVerifyPassword = new TextBox();
            this.btnResetPassword = new Button();
            this.btnApplyPassword = new Button();
            this.label17 = new Label();
            this.cbxUploadType = new ComboBox();
            this.labelFirmwareFile = new Label();
            this.txtFirmware = new TextBox();
            this.btnLoadFirmware = new Button();
            this.btnUpgrade = new Button();
            this.label18 = new Label();
            this.dataGridView0X = new DataGridView();
            this.label19 = new Label();
            this.dataGridView4X = new DataGridView();
            this.SuspendLayout();
            //
            // tabControlMain
            //
            this.tabControlMain.Controls.Add(this.tabPageModuleInfo);
            this.tabControlMain.Controls.Add(this.tabPageNetwork);
            this.tabControlMain.Controls.Add(this.tabPageOpcUa);
            this.tabControlMain.Controls.Add(this.tabPagePassword);
            this.tabControlMain.Controls.Add(this.tabPageFirmware);
            this.tabControlMain.Controls.Add(this.tabPageCert);
            this.tabControlMain.Controls.Add(this.tabPageModbusTable);
            this.tabControlMain.Dock = DockStyle.Fill;
            this.tabControlMain.Name = "tabControlMain";
            this.tabControlMain.SelectedIndexChanged += new System.EventHandler(this.tabControlMain_SelectedIndexChanged);
            this.tabPageModuleInfo.Text = "Module Information";
            this.tabPageNetwork.Text = "Network";
            this.tabPageOpcUa.Text = "OPC UA";
            this.tabPagePassword.Text = "Password";
            this.tabPageFirmware.Text = "Firmware";
            this.tabPageCert.Text = "Certificate";
            this.tabPageModbusTable.Text = "Modbus Table";
            //
            // tabPageModuleInfo
            //
            this.listView1.Columns.Add("", 20);
            this.listView1.Columns.Add("Module", 120);
            this.listView1.Columns.Add("Description", 480);
            this.listView1.View = View.Details;
            this.listView1.Location = new Point(10, 10);
            this.listView1.Size = new Size(730, 50);
            this.label1.Text = "Firmware version:";
            this.label1.Location = new Point(10, 75);
            this.label1.AutoSize = true;
            this.txtFwVersion.Location = new Point(160, 72);
            this.txtFwVersion.Size = new Size(250, 20);
            this.txtFwVersion.ReadOnly = true;
            this.label2.Text = "IO firmware version:";
            this.label2.Location = new Point(10, 102);
            this.label2.AutoSize = true;
            this.txtAioFwVersion.Location = new Point(160, 99);
            this.txtAioFwVersion.Size = new Size(250, 20);
            this.txtAioFwVersion.ReadOnly = true;
            this.label3.Text = "RTC:";
            this.label3.Location = new Point(10, 129);
            this.label3.AutoSize = true;
            this.txtRTC.Location = new Point(160, 126);
            this.txtRTC.Size = new Size(250, 20);
            this.txtRTC.ReadOnly = true;
            this.label4.Text = "Device name:";
            this.label4.Location = new Point(10, 156);
            this.label4.AutoSize = true;
            this.txtName.Location = new Point(160, 153);
            this.txtName.Size = new Size(250, 20);
            this.label5.Text = "Description:";
            this.label5.Location = new Point(10, 183);
            this.label5.AutoSize = true;
            this.txtDescription.Location = new Point(160, 180);
            this.txtDescription.Size = new Size(250, 20);
            this.picBoxQrCodeImg.Location = new Point(590, 72);
            this.picBoxQrCodeImg.Size = new Size(150, 150);
            this.picBoxQrCodeImg.SizeMode = PictureBoxSizeMode.Zoom;
            this.btnEnableLocate.Text = "Enable";
            this.btnEnableLocate.Location = new Point(160, 210);
            this.btnEnableLocate.Size = new Size(80, 24);
            this.btnEnableLocate.Click += new System.EventHandler(this.btnEnableLocate_Click);
            this.labelSupport5kModule.Text = "Supported modules:";
            this.labelSupport5kModule.Location = new Point(10, 245);
            this.labelSupport5kModule.AutoSize = true;
            this.rtbSupport5kModule.Location = new Point(160, 245);
            this.rtbSupport5kModule.Size = new Size(490, 80);
            this.rtbSupport5kModule.ReadOnly = true;
            this.tabPageModuleInfo.Controls.AddRange(new Control[] {
                this.listView1, this.label1, this.txtFwVersion, this.label2, this.txtAioFwVersion,
                this.label3, this.txtRTC, this.label4, this.txtName, this.label5, this.txtDescription,
                this.picBoxQrCodeImg, this.btnEnableLocate, this.labelSupport5kModule, this.rtbSupport5kModule });
            //
            // tabPageNetwork
            //
            this.label6.Text = "MAC address:";
            this.label6.Location = new Point(10, 13);
            this.label6.AutoSize = true;
            this.txtMacAddress.Location = new Point(160, 10);
            this.txtMacAddress.Size = new Size(200, 20);
            this.txtMacAddress.ReadOnly = true;
            this.rdobtStatic.Text = "Static IP";
            this.rdobtStatic.Location = new Point(160, 38);
            this.rdobtStatic.AutoSize = true;
            this.rdobtStatic.CheckedChanged += new System.EventHandler(this.rdobtEthernetMode_CheckedChanged);
            this.rdobtDhcp.Text = "DHCP";
            this.rdobtDhcp.Location = new Point(260, 38);
            this.rdobtDhcp.AutoSize = true;
            this.rdobtDhcp.CheckedChanged += new System.EventHandler(this.rdobtEthernetMode_CheckedChanged);
            this.rdobtApipa.Text = "AutoIP";
            this.rdobtApipa.Location = new Point(340, 38);
            this.rdobtApipa.AutoSize = true;
            this.rdobtApipa.CheckedChanged += new System.EventHandler(this.rdobtEthernetMode_CheckedChanged);
            this.label7.Text = "IP address:";
            this.label7.Location = new Point(10, 68);
            this.label7.AutoSize = true;
            this.txtIPAddress.Location = new Point(160, 65);
            this.txtIPAddress.Size = new Size(200, 20);
            this.label8.Text = "Subnet address:";
            this.label8.Location = new Point(10, 95);
            this.label8.AutoSize = true;
            this.txtSubnetAddress.Location = new Point(160, 92);
            this.txtSubnetAddress.Size = new Size(200, 20);
            this.label9.Text = "Default gateway:";
            this.label9.Location = new Point(10, 122);
            this.label9.AutoSize = true;
            this.txtDefaultGateway.Location = new Point(160, 119);
            this.txtDefaultGateway.Size = new Size(200, 20);
            this.label10.Text = "Host idle (timeout):";
            this.label10.Location = new Point(10, 149);
            this.label10.AutoSize = true;
            this.label10.Visible = false;
            this.txtHostIdle.Location = new Point(160, 146);
            this.txtHostIdle.Size = new Size(100, 20);
            this.txtHostIdle.ReadOnly = true;
            this.txtHostIdle.Visible = false;
            this.label12.Text = "sec";
            this.label12.Location = new Point(265, 149);
            this.label12.AutoSize = true;
            this.label12.Visible = false;
            this.btnApplyNetwork.Text = "Apply";
            this.btnApplyNetwork.Location = new Point(160, 176);
            this.btnApplyNetwork.Size = new Size(80, 24);
            this.btnApplyNetwork.Click += new System.EventHandler(this.btnApplyNetwork_Click);
            this.cbxOpcEnableSec.Text = "Enable OPC UA secure connection";
            this.cbxOpcEnableSec.AutoSize = true;
            this.cbxOpcEnableSec.Location = new Point(5, 3);
            this.panelSecurityConnect.Controls.Add(this.cbxOpcEnableSec);
            this.panelSecurityConnect.Location = new Point(10, 20);
            this.panelSecurityConnect.Size = new Size(300, 25);
            this.cbxEnableModbusSrv.Text = "Enable Modbus server";
            this.cbxEnableModbusSrv.AutoSize = true;
            this.cbxEnableModbusSrv.Location = new Point(5, 3);
            this.panelEnableModbusServer.Controls.Add(this.cbxEnableModbusSrv);
            this.panelEnableModbusServer.Location = new Point(10, 47);
            this.panelEnableModbusServer.Size = new Size(300, 25);
            this.label11.Text = "OPC UA port:";
            this.label11.AutoSize = true;
            this.label11.Location = new Point(5, 6);
            this.txtOpcuaPortNum.Location = new Point(100, 3);
            this.txtOpcuaPortNum.Size = new Size(80, 20);
            this.panelSetOpcuaPort.Controls.Add(this.label11);
            this.panelSetOpcuaPort.Controls.Add(this.txtOpcuaPortNum);
            this.panelSetOpcuaPort.Location = new Point(10, 74);
            this.panelSetOpcuaPort.Size = new Size(300, 28);
            this.gpxAppNetworkSetting.Text = "Application settings";
            this.gpxAppNetworkSetting.Controls.Add(this.panelSecurityConnect);
            this.gpxAppNetworkSetting.Controls.Add(this.panelEnableModbusServer);
            this.gpxAppNetworkSetting.Controls.Add(this.panelSetOpcuaPort);
            this.gpxAppNetworkSetting.Location = new Point(400, 10);
            this.gpxAppNetworkSetting.Size = new Size(320, 110);
            this.chbxPolicyNone.Text = "None";
            this.chbxPolicyNone.AutoSize = true;
            this.chbxPolicyNone.Location = new Point(10, 20);
            this.chbxPolicyBasic128Rsa15_Sign.Text = "Basic128Rsa15 - Sign";
            this.chbxPolicyBasic128Rsa15_Sign.AutoSize = true;
            this.chbxPolicyBasic128Rsa15_Sign.Location = new Point(10, 43);
            this.chbxPolicyBasic128Rsa15_Encrypt.Text = "Basic128Rsa15 - Sign & Encrypt";
            this.chbxPolicyBasic128Rsa15_Encrypt.AutoSize = true;
            this.chbxPolicyBasic128Rsa15_Encrypt.Location = new Point(10, 66);
            this.chbxPolicyAes256Sha256RsaPss_Sign.Text = "Aes256Sha256RsaPss - Sign";
            this.chbxPolicyAes256Sha256RsaPss_Sign.AutoSize = true;
            this.chbxPolicyAes256Sha256RsaPss_Sign.Location = new Point(10, 89);
            this.chbxPolicyAes256Sha256RsaPss_Encrypt.Text = "Aes256Sha256RsaPss - Sign & Encrypt";
            this.chbxPolicyAes256Sha256RsaPss_Encrypt.AutoSize = true;
            this.chbxPolicyAes256Sha256RsaPss_Encrypt.Location = new Point(10, 112);
            this.gbxOpcuaSecurityPolicy.Text = "OPC UA security policy";
            this.gbxOpcuaSecurityPolicy.Controls.AddRange(new Control[] {
                this.chbxPolicyNone, this.chbxPolicyBasic128Rsa15_Sign, this.chbxPolicyBasic128Rsa15_Encrypt,
                this.chbxPolicyAes256Sha256RsaPss_Sign, this.chbxPolicyAes256Sha256RsaPss_Encrypt });
            this.gbxOpcuaSecurityPolicy.Location = new Point(400, 130);
            this.gbxOpcuaSecurityPolicy.Size = new Size(320, 140);
            this.gbxOpcuaSecurityPolicy.Visible = false;
            this.tabPageNetwork.Controls.AddRange(new Control[] {
                this.label6, this.txtMacAddress, this.rdobtStatic, this.rdobtDhcp, this.rdobtApipa,
                this.label7, this.txtIPAddress, this.label8, this.txtSubnetAddress, this.label9,
                this.txtDefaultGateway, this.label10, this.txtHostIdle, this.label12, this.btnApplyNetwork,
                this.gpxAppNetworkSetting, this.gbxOpcuaSecurityPolicy });
            //
            // tabPageOpcUa
            //
            this.label13.Text = "Server:";
            this.label13.AutoSize = true;
            this.label13.Location = new Point(10, 13);
            this.txtOpcUaServer.Location = new Point(60, 10);
            this.txtOpcUaServer.Size = new Size(300, 20);
            this.cbxUseSecurity.Text = "Use security";
            this.cbxUseSecurity.AutoSize = true;
            this.cbxUseSecurity.Location = new Point(370, 11);
            this.pbxSecurityModelInfo.Image = SystemIcons.Information.ToBitmap();
            this.pbxSecurityModelInfo.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pbxSecurityModelInfo.Location = new Point(465, 11);
            this.pbxSecurityModelInfo.Size = new Size(18, 18);
            this.btnConnect.Text = "Connect";
            this.btnConnect.Location = new Point(495, 8);
            this.btnConnect.Size = new Size(80, 24);
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            this.btnDisConnect.Text = "Disconnect";
            this.btnDisConnect.Location = new Point(580, 8);
            this.btnDisConnect.Size = new Size(80, 24);
            this.btnDisConnect.Click += new System.EventHandler(this.btnDisConnect_Click);
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.Location = new Point(665, 8);
            this.btnRefresh.Size = new Size(80, 24);
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            this.BrowseNodesTV.Location = new Point(10, 40);
            this.BrowseNodesTV.Size = new Size(280, 260);
            this.BrowseNodesTV.HideSelection = false;
            this.BrowseNodesTV.BeforeExpand += new TreeViewCancelEventHandler(this.BrowseNodesTV_BeforeExpand);
            this.BrowseNodesTV.AfterSelect += new TreeViewEventHandler(this.BrowseNodesTV_AfterSelect);
            this.AttributesLV.View = View.Details;
            this.AttributesLV.FullRowSelect = true;
            this.AttributesLV.Columns.Add("Attribute", 120);
            this.AttributesLV.Columns.Add("Value", 320);
            this.AttributesLV.Location = new Point(300, 40);
            this.AttributesLV.Size = new Size(445, 260);
            this.MonitoredItemsLV.View = View.Details;
            this.MonitoredItemsLV.FullRowSelect = true;
            this.MonitoredItemsLV.Columns.Add("Name", 120);
            this.MonitoredItemsLV.Columns.Add("Node", 200);
            this.MonitoredItemsLV.Columns.Add("Value", 120);
            this.MonitoredItemsLV.Columns.Add("Status", 120);
            this.MonitoredItemsLV.Columns.Add("Source time", 150);
            this.MonitoredItemsLV.Location = new Point(10, 308);
            this.MonitoredItemsLV.Size = new Size(735, 150);
            this.rtBxStatus.Location = new Point(10, 466);
            this.rtBxStatus.Size = new Size(735, 70);
            this.rtBxStatus.ReadOnly = true;
            this.rtBxStatus.TextChanged += new System.EventHandler(this.rtBxStatus_TextChanged);
            this.tabPageOpcUa.Controls.AddRange(new Control[] {
                this.label13, this.txtOpcUaServer, this.cbxUseSecurity, this.pbxSecurityModelInfo,
                this.btnConnect, this.btnDisConnect, this.btnRefresh, this.BrowseNodesTV, this.AttributesLV,
                this.MonitoredItemsLV, this.rtBxStatus });
            //
            // tabPagePassword
            //
            this.label14.Text = "Old password:";
            this.label14.AutoSize = true;
            this.label14.Location = new Point(10, 13);
            this.txtOldPassword.Location = new Point(160, 10);
            this.txtOldPassword.Size = new Size(200, 20);
            this.txtOldPassword.PasswordChar = '*';
            this.label15.Text = "New password:";
            this.label15.AutoSize = true;
            this.label15.Location = new Point(10, 40);
            this.txtNewPassword.Location = new Point(160, 37);
            this.txtNewPassword.Size = new Size(200, 20);
            this.txtNewPassword.PasswordChar = '*';
            this.label16.Text = "Verify password:";
            this.label16.AutoSize = true;
            this.label16.Location = new Point(10, 67);
            this.txtVerifyPassword.Location = new Point(160, 64);
            this.txtVerifyPassword.Size = new Size(200, 20);
            this.txtVerifyPassword.PasswordChar = '*';
            this.btnApplyPassword.Text = "Apply";
            this.btnApplyPassword.Location = new Point(160, 94);
            this.btnApplyPassword.Size = new Size(80, 24);
            this.btnApplyPassword.Click += new System.EventHandler(this.btnApplyPassword_Click);
            this.btnResetPassword.Text = "Reset password";
            this.btnResetPassword.Location = new Point(250, 94);
            this.btnResetPassword.Size = new Size(120, 24);
            this.btnResetPassword.Click += new System.EventHandler(this.btnResetPassword_Click);
            this.tabPagePassword.Controls.AddRange(new Control[] {
                this.label14, this.txtOldPassword, this.label15, this.txtNewPassword,
                this.label16, this.txtVerifyPassword, this.btnApplyPassword, this.btnResetPassword });
            //
            // tabPageFirmware
            //
            this.label17.Text = "Upload type:";
            this.label17.AutoSize = true;
            this.label17.Location = new Point(10, 13);
            this.cbxUploadType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxUploadType.Location = new Point(160, 10);
            this.cbxUploadType.Size = new Size(250, 21);
            this.labelFirmwareFile.Text = "File:";
            this.labelFirmwareFile.AutoSize = true;
            this.labelFirmwareFile.Location = new Point(10, 43);
            this.txtFirmware.Location = new Point(160, 40);
            this.txtFirmware.Size = new Size(250, 20);
            this.txtFirmware.ReadOnly = true;
            this.btnLoadFirmware.Text = "Browse...";
            this.btnLoadFirmware.Location = new Point(420, 38);
            this.btnLoadFirmware.Size = new Size(80, 24);
            this.btnLoadFirmware.Click += new System.EventHandler(this.btnLoadFirmware_Click);
            this.btnUpgrade.Text = "Upload";
            this.btnUpgrade.Location = new Point(160, 70);
            this.btnUpgrade.Size = new Size(80, 24);
            this.btnUpgrade.Click += new System.EventHandler(this.btnUpgrade_Click);
            this.tabPageFirmware.Controls.AddRange(new Control[] { this.label17, this.cbxUploadType, this.labelFirmwareFile, this.txtFirmware,
                this.btnLoadFirmware, this.btnUpgrade });
            //
            // tabPageModbusTable
            //
            this.label18.Text = "0X (coils)";
            this.label18.AutoSize = true;
            this.label18.Location = new Point(10, 8);
            this.dataGridView0X.Location = new Point(10, 26);
            this.dataGridView0X.Size = new Size(360, 500);
            this.label19.Text = "4X (holding registers)";
            this.label19.AutoSize = true;
            this.label19.Location = new Point(385, 8);
            this.dataGridView4X.Location = new Point(385, 26);
            this.dataGridView4X.Size = new Size(360, 500);
            this.tabPageModbusTable.Controls.AddRange(new Control[] { this.label18, this.dataGridView0X, this.label19, this.dataGridView4X });
            //
            // FormOpcUa
            //
            this.ClientSize = new Size(780, 590);
            this.Controls.Add(this.tabControlMain);
            this.Name = "FormOpcUa";
            this.Text = "OPC UA";
            this.FormClosing += new FormClosingEventHandler(this.Form1_FormClosing);
            this.ResumeLayout(false);
        }
    }
}
