namespace Advantech.AdamForm
{
    public partial class AdamTCPLocal2Cloud : System.Windows.Forms.UserControl
    {
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdamTCPLocal2Cloud));
            this.tabControlCloud = new System.Windows.Forms.TabControl();
            this.tabPageMqtt = new System.Windows.Forms.TabPage();
            this.lblLine = new System.Windows.Forms.Label();
            this.cboMqttClientIdx = new System.Windows.Forms.ComboBox();
            this.comboPubSubService = new System.Windows.Forms.ComboBox();
            this.label69 = new System.Windows.Forms.Label();
            this.btnDiagnosis = new System.Windows.Forms.Button();
            this.btnApplyMqtt = new System.Windows.Forms.Button();
            this.label28 = new System.Windows.Forms.Label();
            this.panelMqttSetting = new System.Windows.Forms.Panel();
            this.tabCtrlMqttConnSetting = new System.Windows.Forms.TabControl();
            this.tabMqttHostSetting = new System.Windows.Forms.TabPage();
            this.btnJalvaviaSetting = new System.Windows.Forms.Button();
            this.comboBoxMqttHost = new System.Windows.Forms.ComboBox();
            this.panelTlsCertificate = new System.Windows.Forms.Panel();
            this.chkboxMqttTLSUseCer = new System.Windows.Forms.CheckBox();
            this.chkboxMqttTLSVerfiyCerDate = new System.Windows.Forms.CheckBox();
            this.pbxTlsCipherSuites = new System.Windows.Forms.PictureBox();
            this.btnCredFromClipboard = new System.Windows.Forms.Button();
            this.label29 = new System.Windows.Forms.Label();
            this.txtMqttHostPort = new System.Windows.Forms.TextBox();
            this.txtMqttPassword = new System.Windows.Forms.TextBox();
            this.labelTLS = new System.Windows.Forms.Label();
            this.txtMqttUserName = new System.Windows.Forms.TextBox();
            this.chkboxMqttTLS = new System.Windows.Forms.CheckBox();
            this.label74 = new System.Windows.Forms.Label();
            this.labMqttHostPort = new System.Windows.Forms.Label();
            this.label75 = new System.Windows.Forms.Label();
            this.tabAzureConnSetting = new System.Windows.Forms.TabPage();
            this.label88 = new System.Windows.Forms.Label();
            this.txtConnectionString = new System.Windows.Forms.TextBox();
            this.txtDataThresHold = new System.Windows.Forms.TextBox();
            this.cbxPublishMode = new System.Windows.Forms.ComboBox();
            this.lblDataThresholdUnit = new System.Windows.Forms.Label();
            this.lblDataThreshold = new System.Windows.Forms.Label();
            this.lblPublishMode = new System.Windows.Forms.Label();
            this.pbxHeartBeatInfo = new System.Windows.Forms.PictureBox();
            this.pbxMqttWdtFsv = new System.Windows.Forms.PictureBox();
            this.pbxPublishIntervalInfo = new System.Windows.Forms.PictureBox();
            this.tabControlMqtt = new System.Windows.Forms.TabControl();
            this.tabPageMqttBasic = new System.Windows.Forms.TabPage();
            this.txtWillTopic = new System.Windows.Forms.TextBox();
            this.dgvSubscribeTopic = new System.Windows.Forms.DataGridView();
            this.BasicSubscribeTopic = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvPublishTopic = new System.Windows.Forms.DataGridView();
            this.Enable = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.PublishTopic = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ChannelType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label31 = new System.Windows.Forms.Label();
            this.label35 = new System.Windows.Forms.Label();
            this.label71 = new System.Windows.Forms.Label();
            this.cbxPublishQoS = new System.Windows.Forms.ComboBox();
            this.label72 = new System.Windows.Forms.Label();
            this.cbxSubscribeQoS = new System.Windows.Forms.ComboBox();
            this.label73 = new System.Windows.Forms.Label();
            this.chbEnableTimeStamp = new System.Windows.Forms.CheckBox();
            this.tabPageMqttAdv = new System.Windows.Forms.TabPage();
            this.labelMqttInterval2MilliSeconds = new System.Windows.Forms.Label();
            this.labelMqttDeadBand = new System.Windows.Forms.Label();
            this.txtMqttInterval2 = new System.Windows.Forms.TextBox();
            this.labelMqttInterval2 = new System.Windows.Forms.Label();
            this.txtMqttHeartBeat = new System.Windows.Forms.TextBox();
            this.cboMqttWdtFsv = new System.Windows.Forms.ComboBox();
            this.txtMqttDeadBand = new System.Windows.Forms.TextBox();
            this.lblMqttHeartBeatUnit = new System.Windows.Forms.Label();
            this.lblMqttWdtFsv = new System.Windows.Forms.Label();
            this.chkIoChangeTsEnable = new System.Windows.Forms.CheckBox();
            this.chkboxMqttRetain = new System.Windows.Forms.CheckBox();
            this.labelIoChangeTs = new System.Windows.Forms.Label();
            this.lblMqttHeartBeat = new System.Windows.Forms.Label();
            this.labelRetainMsg = new System.Windows.Forms.Label();
            this.labelMqttDeadBandMilliSeconds = new System.Windows.Forms.Label();
            this.tabPageSntp = new System.Windows.Forms.TabPage();
            this.btnSetTime = new System.Windows.Forms.Button();
            this.label83 = new System.Windows.Forms.Label();
            this.txtSntpNextTime = new System.Windows.Forms.TextBox();
            this.label82 = new System.Windows.Forms.Label();
            this.label80 = new System.Windows.Forms.Label();
            this.btnGetTime = new System.Windows.Forms.Button();
            this.btnApplySntp = new System.Windows.Forms.Button();
            this.label81 = new System.Windows.Forms.Label();
            this.numUdMin = new System.Windows.Forms.NumericUpDown();
            this.label79 = new System.Windows.Forms.Label();
            this.numUdHour = new System.Windows.Forms.NumericUpDown();
            this.label78 = new System.Windows.Forms.Label();
            this.numUdDay = new System.Windows.Forms.NumericUpDown();
            this.label77 = new System.Windows.Forms.Label();
            this.txtSntpServerAddr = new System.Windows.Forms.TextBox();
            this.label76 = new System.Windows.Forms.Label();
            this.tabControlCloud.SuspendLayout();
            this.tabPageMqtt.SuspendLayout();
            this.panelMqttSetting.SuspendLayout();
            this.tabCtrlMqttConnSetting.SuspendLayout();
            this.tabMqttHostSetting.SuspendLayout();
            this.panelTlsCertificate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxTlsCipherSuites)).BeginInit();
            this.tabAzureConnSetting.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxHeartBeatInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxMqttWdtFsv)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxPublishIntervalInfo)).BeginInit();
            this.tabControlMqtt.SuspendLayout();
            this.tabPageMqttBasic.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSubscribeTopic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPublishTopic)).BeginInit();
            this.tabPageSntp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUdMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUdHour)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUdDay)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControlCloud
            // 
            this.tabControlCloud.Controls.Add(this.tabPageMqtt);
            this.tabControlCloud.Controls.Add(this.tabPageSntp);
            this.tabControlCloud.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlCloud.Location = new System.Drawing.Point(0, 0);
            this.tabControlCloud.Name = "tabControlCloud";
            this.tabControlCloud.SelectedIndex = 0;
            this.tabControlCloud.Size = new System.Drawing.Size(653, 593);
            this.tabControlCloud.TabIndex = 1;
            this.tabControlCloud.SelectedIndexChanged += new System.EventHandler(this.tabControlCloud_SelectedIndexChanged);
            // 
            // tabPageMqtt
            // 
            this.tabPageMqtt.Controls.Add(this.lblLine);
            this.tabPageMqtt.Controls.Add(this.cboMqttClientIdx);
            this.tabPageMqtt.Controls.Add(this.comboPubSubService);
            this.tabPageMqtt.Controls.Add(this.label69);
            this.tabPageMqtt.Controls.Add(this.btnDiagnosis);
            this.tabPageMqtt.Controls.Add(this.btnApplyMqtt);
            this.tabPageMqtt.Controls.Add(this.label28);
            this.tabPageMqtt.Controls.Add(this.panelMqttSetting);
            this.tabPageMqtt.Location = new System.Drawing.Point(4, 22);
            this.tabPageMqtt.Name = "tabPageMqtt";
            this.tabPageMqtt.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageMqtt.Size = new System.Drawing.Size(645, 567);
            this.tabPageMqtt.TabIndex = 0;
            this.tabPageMqtt.Text = "IOT";
            this.tabPageMqtt.UseVisualStyleBackColor = true;
            // 
            // lblLine
            // 
            this.lblLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblLine.Location = new System.Drawing.Point(7, 30);
            this.lblLine.Name = "lblLine";
            this.lblLine.Size = new System.Drawing.Size(630, 2);
            this.lblLine.TabIndex = 59;
            // 
            // cboMqttClientIdx
            // 
            this.cboMqttClientIdx.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboMqttClientIdx.FormattingEnabled = true;
            this.cboMqttClientIdx.Location = new System.Drawing.Point(109, 6);
            this.cboMqttClientIdx.Name = "cboMqttClientIdx";
            this.cboMqttClientIdx.Size = new System.Drawing.Size(81, 20);
            this.cboMqttClientIdx.TabIndex = 56;
            this.cboMqttClientIdx.SelectedIndexChanged += new System.EventHandler(this.cboMqttClientIdx_SelectedIndexChanged);
            // 
            // comboPubSubService
            // 
            this.comboPubSubService.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboPubSubService.FormattingEnabled = true;
            this.comboPubSubService.Location = new System.Drawing.Point(109, 33);
            this.comboPubSubService.Name = "comboPubSubService";
            this.comboPubSubService.Size = new System.Drawing.Size(189, 20);
            this.comboPubSubService.TabIndex = 56;
            this.comboPubSubService.SelectedIndexChanged += new System.EventHandler(this.comboPubSubService_SelectedIndexChanged);
            // 
            // label69
            // 
            this.label69.Location = new System.Drawing.Point(10, 9);
            this.label69.Name = "label69";
            this.label69.Size = new System.Drawing.Size(104, 24);
            this.label69.TabIndex = 13;
            this.label69.Text = "MQTT Client Index:";
            // 
            // btnDiagnosis
            // 
            this.btnDiagnosis.Location = new System.Drawing.Point(534, 33);
            this.btnDiagnosis.Name = "btnDiagnosis";
            this.btnDiagnosis.Size = new System.Drawing.Size(72, 23);
            this.btnDiagnosis.TabIndex = 40;
            this.btnDiagnosis.Text = "Diagnose";
            this.btnDiagnosis.Click += new System.EventHandler(this.btnDiagnosis_Click);

            // 
            // btnApplyMqtt
            // 
            this.btnApplyMqtt.Location = new System.Drawing.Point(462, 33);
            this.btnApplyMqtt.Name = "btnApplyMqtt";
            this.btnApplyMqtt.Size = new System.Drawing.Size(71, 23);
            this.btnApplyMqtt.TabIndex = 40;
            this.btnApplyMqtt.Text = "Apply";
            this.btnApplyMqtt.Click += new System.EventHandler(this.btnApplyMqtt_Click);

            // 
            // label28
            // 
            this.label28.Location = new System.Drawing.Point(10, 36);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(104, 24);
            this.label28.TabIndex = 13;
            this.label28.Text = "Pub/Sub Service:";
            // 
            // panelMqttSetting
            // 
            this.panelMqttSetting.Controls.Add(this.tabCtrlMqttConnSetting);
            this.panelMqttSetting.Controls.Add(this.txtDataThresHold);
            this.panelMqttSetting.Controls.Add(this.cbxPublishMode);
            this.panelMqttSetting.Controls.Add(this.lblDataThresholdUnit);
            this.panelMqttSetting.Controls.Add(this.lblDataThreshold);
            this.panelMqttSetting.Controls.Add(this.lblPublishMode);
            this.panelMqttSetting.Controls.Add(this.pbxHeartBeatInfo);
            this.panelMqttSetting.Controls.Add(this.pbxMqttWdtFsv);
            this.panelMqttSetting.Controls.Add(this.pbxPublishIntervalInfo);
            this.panelMqttSetting.Controls.Add(this.tabControlMqtt);
            this.panelMqttSetting.Controls.Add(this.labelMqttInterval2MilliSeconds);
            this.panelMqttSetting.Controls.Add(this.labelMqttDeadBand);
            this.panelMqttSetting.Controls.Add(this.txtMqttInterval2);
            this.panelMqttSetting.Controls.Add(this.labelMqttInterval2);
            this.panelMqttSetting.Controls.Add(this.txtMqttHeartBeat);
            this.panelMqttSetting.Controls.Add(this.cboMqttWdtFsv);
            this.panelMqttSetting.Controls.Add(this.txtMqttDeadBand);
            this.panelMqttSetting.Controls.Add(this.lblMqttHeartBeatUnit);
            this.panelMqttSetting.Controls.Add(this.lblMqttWdtFsv);
            this.panelMqttSetting.Controls.Add(this.chkIoChangeTsEnable);
            this.panelMqttSetting.Controls.Add(this.chkboxMqttRetain);
            this.panelMqttSetting.Controls.Add(this.labelIoChangeTs);
            this.panelMqttSetting.Controls.Add(this.lblMqttHeartBeat);
            this.panelMqttSetting.Controls.Add(this.labelRetainMsg);
            this.panelMqttSetting.Controls.Add(this.labelMqttDeadBandMilliSeconds);
            this.panelMqttSetting.Location = new System.Drawing.Point(3, 56);
            this.panelMqttSetting.Name = "panelMqttSetting";
            this.panelMqttSetting.Size = new System.Drawing.Size(636, 476);
            this.panelMqttSetting.TabIndex = 58;
            // 
            // tabCtrlMqttConnSetting
            // 
            this.tabCtrlMqttConnSetting.Controls.Add(this.tabMqttHostSetting);
            this.tabCtrlMqttConnSetting.Controls.Add(this.tabAzureConnSetting);
            this.tabCtrlMqttConnSetting.Location = new System.Drawing.Point(-3, -11);
            this.tabCtrlMqttConnSetting.Name = "tabCtrlMqttConnSetting";
            this.tabCtrlMqttConnSetting.SelectedIndex = 0;
            this.tabCtrlMqttConnSetting.Size = new System.Drawing.Size(636, 113);
            this.tabCtrlMqttConnSetting.TabIndex = 58;
            // 
            // tabMqttHostSetting
            // 
            this.tabMqttHostSetting.Controls.Add(this.btnJalvaviaSetting);
            this.tabMqttHostSetting.Controls.Add(this.comboBoxMqttHost);
            this.tabMqttHostSetting.Controls.Add(this.panelTlsCertificate);
            this.tabMqttHostSetting.Controls.Add(this.pbxTlsCipherSuites);
            this.tabMqttHostSetting.Controls.Add(this.btnCredFromClipboard);
            this.tabMqttHostSetting.Controls.Add(this.label29);
            this.tabMqttHostSetting.Controls.Add(this.txtMqttHostPort);
            this.tabMqttHostSetting.Controls.Add(this.txtMqttPassword);
            this.tabMqttHostSetting.Controls.Add(this.labelTLS);
            this.tabMqttHostSetting.Controls.Add(this.txtMqttUserName);
            this.tabMqttHostSetting.Controls.Add(this.chkboxMqttTLS);
            this.tabMqttHostSetting.Controls.Add(this.label74);
            this.tabMqttHostSetting.Controls.Add(this.labMqttHostPort);
            this.tabMqttHostSetting.Controls.Add(this.label75);
            this.tabMqttHostSetting.Location = new System.Drawing.Point(4, 22);
            this.tabMqttHostSetting.Name = "tabMqttHostSetting";
            this.tabMqttHostSetting.Padding = new System.Windows.Forms.Padding(3);
            this.tabMqttHostSetting.Size = new System.Drawing.Size(628, 87);
            this.tabMqttHostSetting.TabIndex = 0;
            this.tabMqttHostSetting.Text = "Mqtt";
            this.tabMqttHostSetting.UseVisualStyleBackColor = true;
            // 
            // btnJalvaviaSetting
            // 
            this.btnJalvaviaSetting.Location = new System.Drawing.Point(458, 29);
            this.btnJalvaviaSetting.Name = "btnJalvaviaSetting";
            this.btnJalvaviaSetting.Size = new System.Drawing.Size(144, 23);
            this.btnJalvaviaSetting.TabIndex = 67;
            this.btnJalvaviaSetting.Text = "Jalvavia Setting ...";
            this.btnJalvaviaSetting.UseVisualStyleBackColor = true;
            this.btnJalvaviaSetting.Click += new System.EventHandler(this.btnJalvaviaSetting_Click);
            // 
            // comboBoxMqttHost
            // 
            this.comboBoxMqttHost.FormattingEnabled = true;
            this.comboBoxMqttHost.Items.AddRange(new object[] {
            "iot.eclipse.org",
            "test.mosquitto.org",
            "broker.mqttdashboard.com"});
            this.comboBoxMqttHost.Location = new System.Drawing.Point(105, 3);
            this.comboBoxMqttHost.MaxLength = 49;
            this.comboBoxMqttHost.Name = "comboBoxMqttHost";
            this.comboBoxMqttHost.Size = new System.Drawing.Size(189, 20);
            this.comboBoxMqttHost.TabIndex = 16;
            // 
            // panelTlsCertificate
            // 
            this.panelTlsCertificate.Controls.Add(this.chkboxMqttTLSUseCer);
            this.panelTlsCertificate.Controls.Add(this.chkboxMqttTLSVerfiyCerDate);
            this.panelTlsCertificate.Location = new System.Drawing.Point(168, 30);
            this.panelTlsCertificate.Name = "panelTlsCertificate";
            this.panelTlsCertificate.Size = new System.Drawing.Size(284, 24);
            this.panelTlsCertificate.TabIndex = 62;
            // 
            // chkboxMqttTLSUseCer
            // 
            this.chkboxMqttTLSUseCer.AutoSize = true;
            this.chkboxMqttTLSUseCer.Location = new System.Drawing.Point(15, 2);
            this.chkboxMqttTLSUseCer.Name = "chkboxMqttTLSUseCer";
            this.chkboxMqttTLSUseCer.Size = new System.Drawing.Size(115, 16);
            this.chkboxMqttTLSUseCer.TabIndex = 45;
            this.chkboxMqttTLSUseCer.Text = "Use TLS Certificate";
            this.chkboxMqttTLSUseCer.UseVisualStyleBackColor = true;
            this.chkboxMqttTLSUseCer.CheckedChanged += new System.EventHandler(this.chkboxMqttTLSUseCer_CheckedChanged);
            // 
            // chkboxMqttTLSVerfiyCerDate
            // 
            this.chkboxMqttTLSVerfiyCerDate.AutoSize = true;
            this.chkboxMqttTLSVerfiyCerDate.Location = new System.Drawing.Point(140, 2);
            this.chkboxMqttTLSVerfiyCerDate.Name = "chkboxMqttTLSVerfiyCerDate";
            this.chkboxMqttTLSVerfiyCerDate.Size = new System.Drawing.Size(127, 16);
            this.chkboxMqttTLSVerfiyCerDate.TabIndex = 45;
            this.chkboxMqttTLSVerfiyCerDate.Text = "Verify Certificate date";
            this.chkboxMqttTLSVerfiyCerDate.UseVisualStyleBackColor = true;
            this.chkboxMqttTLSVerfiyCerDate.CheckedChanged += new System.EventHandler(this.chkboxMqttTLSVerfiyCerDate_CheckedChanged);
            // 
            // pbxTlsCipherSuites
            // 
            this.pbxTlsCipherSuites.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pbxTlsCipherSuites.BackgroundImage")));
            this.pbxTlsCipherSuites.Location = new System.Drawing.Point(45, 31);
            this.pbxTlsCipherSuites.Name = "pbxTlsCipherSuites";
            this.pbxTlsCipherSuites.Size = new System.Drawing.Size(22, 18);
            this.pbxTlsCipherSuites.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbxTlsCipherSuites.TabIndex = 61;
            this.pbxTlsCipherSuites.TabStop = false;
            // 
            // btnCredFromClipboard
            // 
            this.btnCredFromClipboard.Location = new System.Drawing.Point(458, 2);
            this.btnCredFromClipboard.Name = "btnCredFromClipboard";
            this.btnCredFromClipboard.Size = new System.Drawing.Size(144, 23);
            this.btnCredFromClipboard.TabIndex = 57;
            this.btnCredFromClipboard.Text = "Cred from Clipboard";
            this.btnCredFromClipboard.UseVisualStyleBackColor = true;
            this.btnCredFromClipboard.Click += new System.EventHandler(this.btnCredFromClipboard_Click);
            // 
            // label29
            // 
            this.label29.Location = new System.Drawing.Point(10, 6);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(67, 24);
            this.label29.TabIndex = 15;
            this.label29.Text = "Host :";
            // 
            // txtMqttHostPort
            // 
            this.txtMqttHostPort.Enabled = false;
            this.txtMqttHostPort.Location = new System.Drawing.Point(384, 3);
            this.txtMqttHostPort.MaxLength = 30;
            this.txtMqttHostPort.Name = "txtMqttHostPort";
            this.txtMqttHostPort.Size = new System.Drawing.Size(55, 22);
            this.txtMqttHostPort.TabIndex = 18;
            this.txtMqttHostPort.Text = "1883";
            // 
            // txtMqttPassword
            // 
            this.txtMqttPassword.Location = new System.Drawing.Point(458, 57);
            this.txtMqttPassword.MaxLength = 99;
            this.txtMqttPassword.Name = "txtMqttPassword";
            this.txtMqttPassword.Size = new System.Drawing.Size(144, 22);
            this.txtMqttPassword.TabIndex = 18;
            // 
            // labelTLS
            // 
            this.labelTLS.AutoSize = true;
            this.labelTLS.Location = new System.Drawing.Point(10, 35);
            this.labelTLS.Name = "labelTLS";
            this.labelTLS.Size = new System.Drawing.Size(28, 12);
            this.labelTLS.TabIndex = 44;
            this.labelTLS.Text = "TLS:";
            // 
            // txtMqttUserName
            // 
            this.txtMqttUserName.Location = new System.Drawing.Point(105, 57);
            this.txtMqttUserName.MaxLength = 49;
            this.txtMqttUserName.Name = "txtMqttUserName";
            this.txtMqttUserName.Size = new System.Drawing.Size(189, 22);
            this.txtMqttUserName.TabIndex = 17;
            // 
            // chkboxMqttTLS
            // 
            this.chkboxMqttTLS.AutoSize = true;
            this.chkboxMqttTLS.Location = new System.Drawing.Point(105, 32);
            this.chkboxMqttTLS.Name = "chkboxMqttTLS";
            this.chkboxMqttTLS.Size = new System.Drawing.Size(56, 16);
            this.chkboxMqttTLS.TabIndex = 45;
            this.chkboxMqttTLS.Text = "Enable";
            this.chkboxMqttTLS.UseVisualStyleBackColor = true;
            this.chkboxMqttTLS.CheckedChanged += new System.EventHandler(this.chkboxMqttTLS_CheckedChanged);
            // 
            // label74
            // 
            this.label74.Location = new System.Drawing.Point(10, 61);
            this.label74.Name = "label74";
            this.label74.Size = new System.Drawing.Size(97, 24);
            this.label74.TabIndex = 41;
            this.label74.Text = "User Name :";
            // 
            // labMqttHostPort
            // 
            this.labMqttHostPort.AutoSize = true;
            this.labMqttHostPort.Location = new System.Drawing.Point(343, 6);
            this.labMqttHostPort.Name = "labMqttHostPort";
            this.labMqttHostPort.Size = new System.Drawing.Size(30, 12);
            this.labMqttHostPort.TabIndex = 50;
            this.labMqttHostPort.Text = "Port :";
            // 
            // label75
            // 
            this.label75.AutoSize = true;
            this.label75.Location = new System.Drawing.Point(343, 60);
            this.label75.Name = "label75";
            this.label75.Size = new System.Drawing.Size(54, 12);
            this.label75.TabIndex = 50;
            this.label75.Text = "Password :";
            // 
            // tabAzureConnSetting
            // 
            this.tabAzureConnSetting.Controls.Add(this.label88);
            this.tabAzureConnSetting.Controls.Add(this.txtConnectionString);
            this.tabAzureConnSetting.Location = new System.Drawing.Point(4, 22);
            this.tabAzureConnSetting.Name = "tabAzureConnSetting";
            this.tabAzureConnSetting.Padding = new System.Windows.Forms.Padding(3);
            this.tabAzureConnSetting.Size = new System.Drawing.Size(628, 87);
            this.tabAzureConnSetting.TabIndex = 1;
            this.tabAzureConnSetting.Text = MqttServiceAzure;
            this.tabAzureConnSetting.UseVisualStyleBackColor = true;
            // 
            // label88
            // 
            this.label88.AutoSize = true;
            this.label88.Location = new System.Drawing.Point(8, 3);
            this.label88.Name = "label88";
            this.label88.Size = new System.Drawing.Size(136, 12);
            this.label88.TabIndex = 75;
            this.label88.Text = "IoT Hub Connection String:";
            // 
            // txtConnectionString
            // 
            this.txtConnectionString.Location = new System.Drawing.Point(10, 18);
            this.txtConnectionString.Multiline = true;
            this.txtConnectionString.Name = "txtConnectionString";
            this.txtConnectionString.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtConnectionString.Size = new System.Drawing.Size(615, 51);
            this.txtConnectionString.TabIndex = 76;
            // 
            // txtDataThresHold
            // 
            this.txtDataThresHold.Location = new System.Drawing.Point(459, 172);
            this.txtDataThresHold.MaxLength = 2;
            this.txtDataThresHold.Name = "txtDataThresHold";
            this.txtDataThresHold.Size = new System.Drawing.Size(58, 22);
            this.txtDataThresHold.TabIndex = 66;
            // 
            // cbxPublishMode
            // 
            this.cbxPublishMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxPublishMode.FormattingEnabled = true;
            this.cbxPublishMode.Location = new System.Drawing.Point(459, 147);
            this.cbxPublishMode.Name = "cbxPublishMode";
            this.cbxPublishMode.Size = new System.Drawing.Size(121, 20);
            this.cbxPublishMode.TabIndex = 65;
            this.cbxPublishMode.SelectedIndexChanged += new System.EventHandler(this.cbxPublishMode_SelectedIndexChanged);
            // 
            // lblDataThresholdUnit
            // 
            this.lblDataThresholdUnit.AutoSize = true;
            this.lblDataThresholdUnit.Location = new System.Drawing.Point(517, 172);
            this.lblDataThresholdUnit.Name = "lblDataThresholdUnit";
            this.lblDataThresholdUnit.Size = new System.Drawing.Size(108, 12);
            this.lblDataThresholdUnit.TabIndex = 64;
            this.lblDataThresholdUnit.Text = "% of Full Scale Range";
            // 
            // lblDataThreshold
            // 
            this.lblDataThreshold.AutoSize = true;
            this.lblDataThreshold.Location = new System.Drawing.Point(344, 174);
            this.lblDataThreshold.Name = "lblDataThreshold";
            this.lblDataThreshold.Size = new System.Drawing.Size(94, 12);
            this.lblDataThreshold.TabIndex = 64;
            this.lblDataThreshold.Text = "AI Data Threshold:";
            // 
            // lblPublishMode
            // 
            this.lblPublishMode.AutoSize = true;
            this.lblPublishMode.Location = new System.Drawing.Point(344, 151);
            this.lblPublishMode.Name = "lblPublishMode";
            this.lblPublishMode.Size = new System.Drawing.Size(72, 12);
            this.lblPublishMode.TabIndex = 64;
            this.lblPublishMode.Text = "Publish Mode:";
            // 
            // pbxHeartBeatInfo
            // 
            this.pbxHeartBeatInfo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pbxHeartBeatInfo.BackgroundImage")));
            this.pbxHeartBeatInfo.Location = new System.Drawing.Point(77, 103);
            this.pbxHeartBeatInfo.Name = "pbxHeartBeatInfo";
            this.pbxHeartBeatInfo.Size = new System.Drawing.Size(22, 18);
            this.pbxHeartBeatInfo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbxHeartBeatInfo.TabIndex = 63;
            this.pbxHeartBeatInfo.TabStop = false;
            // 
            // pbxMqttWdtFsv
            // 
            this.pbxMqttWdtFsv.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pbxMqttWdtFsv.BackgroundImage")));
            this.pbxMqttWdtFsv.Location = new System.Drawing.Point(46, 148);
            this.pbxMqttWdtFsv.Name = "pbxMqttWdtFsv";
            this.pbxMqttWdtFsv.Size = new System.Drawing.Size(22, 18);
            this.pbxMqttWdtFsv.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbxMqttWdtFsv.TabIndex = 62;
            this.pbxMqttWdtFsv.TabStop = false;
            this.pbxMqttWdtFsv.Visible = false;
            // 
            // pbxPublishIntervalInfo
            // 
            this.pbxPublishIntervalInfo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pbxPublishIntervalInfo.BackgroundImage")));
            this.pbxPublishIntervalInfo.Location = new System.Drawing.Point(432, 102);
            this.pbxPublishIntervalInfo.Name = "pbxPublishIntervalInfo";
            this.pbxPublishIntervalInfo.Size = new System.Drawing.Size(22, 18);
            this.pbxPublishIntervalInfo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbxPublishIntervalInfo.TabIndex = 62;
            this.pbxPublishIntervalInfo.TabStop = false;
            this.pbxPublishIntervalInfo.Visible = false;
            // 
            // tabControlMqtt
            // 
            this.tabControlMqtt.Controls.Add(this.tabPageMqttBasic);
            this.tabControlMqtt.Controls.Add(this.tabPageMqttAdv);
            this.tabControlMqtt.Location = new System.Drawing.Point(4, 189);
            this.tabControlMqtt.Name = "tabControlMqtt";
            this.tabControlMqtt.SelectedIndex = 0;
            this.tabControlMqtt.Size = new System.Drawing.Size(629, 247);
            this.tabControlMqtt.TabIndex = 46;
            // 
            // tabPageMqttBasic
            // 
            this.tabPageMqttBasic.AutoScroll = true;
            this.tabPageMqttBasic.AutoScrollMargin = new System.Drawing.Size(0, 10);
            this.tabPageMqttBasic.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tabPageMqttBasic.Controls.Add(this.txtWillTopic);
            this.tabPageMqttBasic.Controls.Add(this.dgvSubscribeTopic);
            this.tabPageMqttBasic.Controls.Add(this.dgvPublishTopic);
            this.tabPageMqttBasic.Controls.Add(this.label31);
            this.tabPageMqttBasic.Controls.Add(this.label35);
            this.tabPageMqttBasic.Controls.Add(this.label71);
            this.tabPageMqttBasic.Controls.Add(this.cbxPublishQoS);
            this.tabPageMqttBasic.Controls.Add(this.label72);
            this.tabPageMqttBasic.Controls.Add(this.cbxSubscribeQoS);
            this.tabPageMqttBasic.Controls.Add(this.label73);
            this.tabPageMqttBasic.Controls.Add(this.chbEnableTimeStamp);
            this.tabPageMqttBasic.Location = new System.Drawing.Point(4, 22);
            this.tabPageMqttBasic.Name = "tabPageMqttBasic";
            this.tabPageMqttBasic.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageMqttBasic.Size = new System.Drawing.Size(621, 221);
            this.tabPageMqttBasic.TabIndex = 0;
            this.tabPageMqttBasic.Text = "Basic Settings";
            this.tabPageMqttBasic.UseVisualStyleBackColor = true;
            // 
            // txtWillTopic
            // 
            this.txtWillTopic.Location = new System.Drawing.Point(145, 3);
            this.txtWillTopic.MaxLength = 50;
            this.txtWillTopic.Name = "txtWillTopic";
            this.txtWillTopic.ReadOnly = true;
            this.txtWillTopic.Size = new System.Drawing.Size(391, 22);
            this.txtWillTopic.TabIndex = 68;
            // 
            // dgvSubscribeTopic
            // 
            this.dgvSubscribeTopic.AllowUserToAddRows = false;
            this.dgvSubscribeTopic.AllowUserToDeleteRows = false;
            this.dgvSubscribeTopic.AllowUserToResizeColumns = false;
            this.dgvSubscribeTopic.AllowUserToResizeRows = false;
            this.dgvSubscribeTopic.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvSubscribeTopic.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvSubscribeTopic.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.BasicSubscribeTopic});
            this.dgvSubscribeTopic.Location = new System.Drawing.Point(145, 191);
            this.dgvSubscribeTopic.Name = "dgvSubscribeTopic";
            this.dgvSubscribeTopic.RowHeadersVisible = false;
            this.dgvSubscribeTopic.RowHeadersWidth = 51;
            this.dgvSubscribeTopic.RowTemplate.Height = 24;
            this.dgvSubscribeTopic.Size = new System.Drawing.Size(393, 105);
            this.dgvSubscribeTopic.TabIndex = 67;
            // 
            // BasicSubscribeTopic
            // 
            this.BasicSubscribeTopic.HeaderText = "Subscribe Topic";
            this.BasicSubscribeTopic.MinimumWidth = 6;
            this.BasicSubscribeTopic.Name = "BasicSubscribeTopic";
            // 
            // dgvPublishTopic
            // 
            this.dgvPublishTopic.AllowUserToAddRows = false;
            this.dgvPublishTopic.AllowUserToDeleteRows = false;
            this.dgvPublishTopic.AllowUserToResizeRows = false;
            this.dgvPublishTopic.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvPublishTopic.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvPublishTopic.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Enable,
            this.PublishTopic,
            this.ChannelType});
            this.dgvPublishTopic.Location = new System.Drawing.Point(145, 55);
            this.dgvPublishTopic.Name = "dgvPublishTopic";
            this.dgvPublishTopic.RowHeadersVisible = false;
            this.dgvPublishTopic.RowHeadersWidth = 51;
            this.dgvPublishTopic.RowTemplate.Height = 24;
            this.dgvPublishTopic.Size = new System.Drawing.Size(440, 105);
            this.dgvPublishTopic.TabIndex = 66;
            // 
            // Enable
            // 
            this.Enable.FillWeight = 44.49752F;
            this.Enable.HeaderText = "Enable";
            this.Enable.MinimumWidth = 6;
            this.Enable.Name = "Enable";
            // 
            // PublishTopic
            // 
            this.PublishTopic.FillWeight = 243.0129F;
            this.PublishTopic.HeaderText = "Publish Topic";
            this.PublishTopic.MinimumWidth = 20;
            this.PublishTopic.Name = "PublishTopic";
            this.PublishTopic.ReadOnly = true;
            this.PublishTopic.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ChannelType
            // 
            this.ChannelType.FillWeight = 73.25106F;
            this.ChannelType.HeaderText = "Channel Type";
            this.ChannelType.MinimumWidth = 6;
            this.ChannelType.Name = "ChannelType";
            this.ChannelType.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // label31
            // 
            this.label31.BackColor = System.Drawing.Color.Transparent;
            this.label31.Location = new System.Drawing.Point(6, 3);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(130, 19);
            this.label31.TabIndex = 65;
            this.label31.Text = "Will Topic :";
            // 
            // label35
            // 
            this.label35.BackColor = System.Drawing.Color.Transparent;
            this.label35.Location = new System.Drawing.Point(6, 31);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(130, 23);
            this.label35.TabIndex = 60;
            this.label35.Text = "Publish QoS :";
            // 
            // label71
            // 
            this.label71.BackColor = System.Drawing.Color.Transparent;
            this.label71.Location = new System.Drawing.Point(9, 167);
            this.label71.Name = "label71";
            this.label71.Size = new System.Drawing.Size(130, 24);
            this.label71.TabIndex = 61;
            this.label71.Text = "Subscribe QoS :";
            // 
            // cbxPublishQoS
            // 
            this.cbxPublishQoS.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxPublishQoS.FormattingEnabled = true;
            this.cbxPublishQoS.Items.AddRange(new object[] {
            "0",
            "1",
            "2"});
            this.cbxPublishQoS.Location = new System.Drawing.Point(145, 28);
            this.cbxPublishQoS.Name = "cbxPublishQoS";
            this.cbxPublishQoS.Size = new System.Drawing.Size(54, 20);
            this.cbxPublishQoS.TabIndex = 59;
            // 
            // label72
            // 
            this.label72.BackColor = System.Drawing.Color.Transparent;
            this.label72.Location = new System.Drawing.Point(9, 192);
            this.label72.Name = "label72";
            this.label72.Size = new System.Drawing.Size(130, 24);
            this.label72.TabIndex = 64;
            this.label72.Text = "Subscribe Topic :";
            // 
            // cbxSubscribeQoS
            // 
            this.cbxSubscribeQoS.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxSubscribeQoS.FormattingEnabled = true;
            this.cbxSubscribeQoS.Items.AddRange(new object[] {
            "0",
            "1",
            "2"});
            this.cbxSubscribeQoS.Location = new System.Drawing.Point(145, 164);
            this.cbxSubscribeQoS.Name = "cbxSubscribeQoS";
            this.cbxSubscribeQoS.Size = new System.Drawing.Size(54, 20);
            this.cbxSubscribeQoS.TabIndex = 62;
            // 
            // label73
            // 
            this.label73.BackColor = System.Drawing.Color.Transparent;
            this.label73.Location = new System.Drawing.Point(6, 55);
            this.label73.Name = "label73";
            this.label73.Size = new System.Drawing.Size(130, 24);
            this.label73.TabIndex = 63;
            this.label73.Text = "Publish Topic :";
            // 
            // chbEnableTimeStamp
            // 
            this.chbEnableTimeStamp.AutoSize = true;
            this.chbEnableTimeStamp.Location = new System.Drawing.Point(375, 31);
            this.chbEnableTimeStamp.Name = "chbEnableTimeStamp";
            this.chbEnableTimeStamp.Size = new System.Drawing.Size(210, 16);
            this.chbEnableTimeStamp.TabIndex = 22;
            this.chbEnableTimeStamp.Text = "Enable Timestamp for All Data Message";
            this.chbEnableTimeStamp.UseVisualStyleBackColor = true;
            this.chbEnableTimeStamp.Visible = false;
            // 
            // tabPageMqttAdv
            // 
            this.tabPageMqttAdv.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tabPageMqttAdv.Location = new System.Drawing.Point(4, 22);
            this.tabPageMqttAdv.Name = "tabPageMqttAdv";
            this.tabPageMqttAdv.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageMqttAdv.Size = new System.Drawing.Size(621, 221);
            this.tabPageMqttAdv.TabIndex = 1;
            this.tabPageMqttAdv.Text = "Advanced Settings";
            this.tabPageMqttAdv.UseVisualStyleBackColor = true;
            // 
            // labelMqttInterval2MilliSeconds
            // 
            this.labelMqttInterval2MilliSeconds.AutoSize = true;
            this.labelMqttInterval2MilliSeconds.Location = new System.Drawing.Point(552, 106);
            this.labelMqttInterval2MilliSeconds.Name = "labelMqttInterval2MilliSeconds";
            this.labelMqttInterval2MilliSeconds.Size = new System.Drawing.Size(74, 12);
            this.labelMqttInterval2MilliSeconds.TabIndex = 54;
            this.labelMqttInterval2MilliSeconds.Text = "milli-second(s)";
            this.labelMqttInterval2MilliSeconds.Visible = false;
            // 
            // labelMqttDeadBand
            // 
            this.labelMqttDeadBand.Location = new System.Drawing.Point(344, 126);
            this.labelMqttDeadBand.Name = "labelMqttDeadBand";
            this.labelMqttDeadBand.Size = new System.Drawing.Size(70, 24);
            this.labelMqttDeadBand.TabIndex = 17;
            this.labelMqttDeadBand.Tag = "0";
            this.labelMqttDeadBand.Text = "Deadband :";
            // 
            // txtMqttInterval2
            // 
            this.txtMqttInterval2.Location = new System.Drawing.Point(459, 101);
            this.txtMqttInterval2.MaxLength = 10;
            this.txtMqttInterval2.Name = "txtMqttInterval2";
            this.txtMqttInterval2.Size = new System.Drawing.Size(89, 22);
            this.txtMqttInterval2.TabIndex = 53;
            // 
            // labelMqttInterval2
            // 
            this.labelMqttInterval2.AutoSize = true;
            this.labelMqttInterval2.Location = new System.Drawing.Point(344, 105);
            this.labelMqttInterval2.Name = "labelMqttInterval2";
            this.labelMqttInterval2.Size = new System.Drawing.Size(84, 12);
            this.labelMqttInterval2.TabIndex = 52;
            this.labelMqttInterval2.Text = "Publish Interval :";
            this.labelMqttInterval2.Visible = false;
            // 
            // txtMqttHeartBeat
            // 
            this.txtMqttHeartBeat.Location = new System.Drawing.Point(106, 102);
            this.txtMqttHeartBeat.MaxLength = 3;
            this.txtMqttHeartBeat.Name = "txtMqttHeartBeat";
            this.txtMqttHeartBeat.Size = new System.Drawing.Size(73, 22);
            this.txtMqttHeartBeat.TabIndex = 20;
            // 
            // cboMqttWdtFsv
            // 
            this.cboMqttWdtFsv.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboMqttWdtFsv.FormattingEnabled = true;
            this.cboMqttWdtFsv.Location = new System.Drawing.Point(106, 147);
            this.cboMqttWdtFsv.MaxLength = 49;
            this.cboMqttWdtFsv.Name = "cboMqttWdtFsv";
            this.cboMqttWdtFsv.Size = new System.Drawing.Size(189, 20);
            this.cboMqttWdtFsv.TabIndex = 16;
            // 
            // txtMqttDeadBand
            // 
            this.txtMqttDeadBand.Location = new System.Drawing.Point(459, 124);
            this.txtMqttDeadBand.MaxLength = 10;
            this.txtMqttDeadBand.Name = "txtMqttDeadBand";
            this.txtMqttDeadBand.Size = new System.Drawing.Size(89, 22);
            this.txtMqttDeadBand.TabIndex = 21;
            // 
            // lblMqttHeartBeatUnit
            // 
            this.lblMqttHeartBeatUnit.Location = new System.Drawing.Point(183, 104);
            this.lblMqttHeartBeatUnit.Name = "lblMqttHeartBeatUnit";
            this.lblMqttHeartBeatUnit.Size = new System.Drawing.Size(69, 25);
            this.lblMqttHeartBeatUnit.TabIndex = 23;
            this.lblMqttHeartBeatUnit.Text = "second(s)";
            // 
            // lblMqttWdtFsv
            // 
            this.lblMqttWdtFsv.AutoSize = true;
            this.lblMqttWdtFsv.Location = new System.Drawing.Point(11, 151);
            this.lblMqttWdtFsv.Name = "lblMqttWdtFsv";
            this.lblMqttWdtFsv.Size = new System.Drawing.Size(34, 12);
            this.lblMqttWdtFsv.TabIndex = 51;
            this.lblMqttWdtFsv.Text = "WDT:";
            // 
            // chkIoChangeTsEnable
            // 
            this.chkIoChangeTsEnable.AutoSize = true;
            this.chkIoChangeTsEnable.Location = new System.Drawing.Point(139, 172);
            this.chkIoChangeTsEnable.Name = "chkIoChangeTsEnable";
            this.chkIoChangeTsEnable.Size = new System.Drawing.Size(56, 16);
            this.chkIoChangeTsEnable.TabIndex = 22;
            this.chkIoChangeTsEnable.Text = "Enable";
            this.chkIoChangeTsEnable.UseVisualStyleBackColor = true;
            // 
            // chkboxMqttRetain
            // 
            this.chkboxMqttRetain.AutoSize = true;
            this.chkboxMqttRetain.Location = new System.Drawing.Point(106, 127);
            this.chkboxMqttRetain.Name = "chkboxMqttRetain";
            this.chkboxMqttRetain.Size = new System.Drawing.Size(56, 16);
            this.chkboxMqttRetain.TabIndex = 22;
            this.chkboxMqttRetain.Text = "Enable";
            this.chkboxMqttRetain.UseVisualStyleBackColor = true;
            // 
            // labelIoChangeTs
            // 
            this.labelIoChangeTs.Location = new System.Drawing.Point(11, 174);
            this.labelIoChangeTs.Name = "labelIoChangeTs";
            this.labelIoChangeTs.Size = new System.Drawing.Size(122, 18);
            this.labelIoChangeTs.TabIndex = 19;
            this.labelIoChangeTs.Text = "IO Change TimeStamp:";
            // 
            // lblMqttHeartBeat
            // 
            this.lblMqttHeartBeat.AutoSize = true;
            this.lblMqttHeartBeat.Location = new System.Drawing.Point(11, 104);
            this.lblMqttHeartBeat.Name = "lblMqttHeartBeat";
            this.lblMqttHeartBeat.Size = new System.Drawing.Size(55, 12);
            this.lblMqttHeartBeat.TabIndex = 51;
            this.lblMqttHeartBeat.Text = "Heartbeat :";
            // 
            // labelRetainMsg
            // 
            this.labelRetainMsg.Location = new System.Drawing.Point(11, 127);
            this.labelRetainMsg.Name = "labelRetainMsg";
            this.labelRetainMsg.Size = new System.Drawing.Size(88, 21);
            this.labelRetainMsg.TabIndex = 19;
            this.labelRetainMsg.Text = "Retain Message :";
            // 
            // labelMqttDeadBandMilliSeconds
            // 
            this.labelMqttDeadBandMilliSeconds.Location = new System.Drawing.Point(552, 126);
            this.labelMqttDeadBandMilliSeconds.Name = "labelMqttDeadBandMilliSeconds";
            this.labelMqttDeadBandMilliSeconds.Size = new System.Drawing.Size(78, 25);
            this.labelMqttDeadBandMilliSeconds.TabIndex = 24;
            this.labelMqttDeadBandMilliSeconds.Text = "milli-second(s)";
            // 
            // tabPageSntp
            // 
            this.tabPageSntp.Controls.Add(this.btnSetTime);
            this.tabPageSntp.Controls.Add(this.label83);
            this.tabPageSntp.Controls.Add(this.txtSntpNextTime);
            this.tabPageSntp.Controls.Add(this.label82);
            this.tabPageSntp.Controls.Add(this.label80);
            this.tabPageSntp.Controls.Add(this.btnGetTime);
            this.tabPageSntp.Controls.Add(this.btnApplySntp);
            this.tabPageSntp.Controls.Add(this.label81);
            this.tabPageSntp.Controls.Add(this.numUdMin);
            this.tabPageSntp.Controls.Add(this.label79);
            this.tabPageSntp.Controls.Add(this.numUdHour);
            this.tabPageSntp.Controls.Add(this.label78);
            this.tabPageSntp.Controls.Add(this.numUdDay);
            this.tabPageSntp.Controls.Add(this.label77);
            this.tabPageSntp.Controls.Add(this.txtSntpServerAddr);
            this.tabPageSntp.Controls.Add(this.label76);
            this.tabPageSntp.Location = new System.Drawing.Point(4, 22);
            this.tabPageSntp.Name = "tabPageSntp";
            this.tabPageSntp.Size = new System.Drawing.Size(645, 567);
            this.tabPageSntp.TabIndex = 1;
            this.tabPageSntp.Text = "SNTP";
            this.tabPageSntp.UseVisualStyleBackColor = true;
            // 
            // btnSetTime
            // 
            this.btnSetTime.Location = new System.Drawing.Point(548, 138);
            this.btnSetTime.Name = "btnSetTime";
            this.btnSetTime.Size = new System.Drawing.Size(88, 24);
            this.btnSetTime.TabIndex = 47;
            this.btnSetTime.Text = "Set Time";
            this.btnSetTime.Click += new System.EventHandler(this.btnSetTime_Click);
            // 
            // label83
            // 
            this.label83.Location = new System.Drawing.Point(372, 112);
            this.label83.Name = "label83";
            this.label83.Size = new System.Drawing.Size(130, 24);
            this.label83.TabIndex = 46;
            this.label83.Text = "(approximately)";
            // 
            // txtSntpNextTime
            // 
            this.txtSntpNextTime.Location = new System.Drawing.Point(146, 109);
            this.txtSntpNextTime.Name = "txtSntpNextTime";
            this.txtSntpNextTime.ReadOnly = true;
            this.txtSntpNextTime.Size = new System.Drawing.Size(220, 22);
            this.txtSntpNextTime.TabIndex = 45;
            // 
            // label82
            // 
            this.label82.Location = new System.Drawing.Point(10, 112);
            this.label82.Name = "label82";
            this.label82.Size = new System.Drawing.Size(130, 24);
            this.label82.TabIndex = 44;
            this.label82.Text = "Next Update Time :";
            // 
            // label80
            // 
            this.label80.Location = new System.Drawing.Point(372, 16);
            this.label80.Name = "label80";
            this.label80.Size = new System.Drawing.Size(130, 24);
            this.label80.TabIndex = 43;
            this.label80.Text = "(set blank to disable)";
            // 
            // btnGetTime
            // 
            this.btnGetTime.Location = new System.Drawing.Point(548, 106);
            this.btnGetTime.Name = "btnGetTime";
            this.btnGetTime.Size = new System.Drawing.Size(88, 24);
            this.btnGetTime.TabIndex = 42;
            this.btnGetTime.Text = "Get Time";
            this.btnGetTime.Click += new System.EventHandler(this.btnGetTime_Click);
            // 
            // btnApplySntp
            // 
            this.btnApplySntp.Location = new System.Drawing.Point(548, 10);
            this.btnApplySntp.Name = "btnApplySntp";
            this.btnApplySntp.Size = new System.Drawing.Size(88, 24);
            this.btnApplySntp.TabIndex = 41;
            this.btnApplySntp.Text = "Apply";
            this.btnApplySntp.Click += new System.EventHandler(this.btnApplySntp_Click);
            // 
            // label81
            // 
            this.label81.AutoSize = true;
            this.label81.Location = new System.Drawing.Point(367, 48);
            this.label81.Name = "label81";
            this.label81.Size = new System.Drawing.Size(37, 12);
            this.label81.TabIndex = 22;
            this.label81.Text = "minute";
            // 
            // numUdMin
            // 
            this.numUdMin.Location = new System.Drawing.Point(315, 46);
            this.numUdMin.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.numUdMin.Name = "numUdMin";
            this.numUdMin.Size = new System.Drawing.Size(46, 22);
            this.numUdMin.TabIndex = 21;
            // 
            // label79
            // 
            this.label79.AutoSize = true;
            this.label79.Location = new System.Drawing.Point(280, 48);
            this.label79.Name = "label79";
            this.label79.Size = new System.Drawing.Size(27, 12);
            this.label79.TabIndex = 20;
            this.label79.Text = "hour";
            // 
            // numUdHour
            // 
            this.numUdHour.Location = new System.Drawing.Point(228, 46);
            this.numUdHour.Maximum = new decimal(new int[] {
            23,
            0,
            0,
            0});
            this.numUdHour.Name = "numUdHour";
            this.numUdHour.Size = new System.Drawing.Size(46, 22);
            this.numUdHour.TabIndex = 19;
            // 
            // label78
            // 
            this.label78.AutoSize = true;
            this.label78.Location = new System.Drawing.Point(198, 48);
            this.label78.Name = "label78";
            this.label78.Size = new System.Drawing.Size(22, 12);
            this.label78.TabIndex = 18;
            this.label78.Text = "day";
            // 
            // numUdDay
            // 
            this.numUdDay.Location = new System.Drawing.Point(146, 46);
            this.numUdDay.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.numUdDay.Name = "numUdDay";
            this.numUdDay.Size = new System.Drawing.Size(46, 22);
            this.numUdDay.TabIndex = 17;
            // 
            // label77
            // 
            this.label77.Location = new System.Drawing.Point(10, 48);
            this.label77.Name = "label77";
            this.label77.Size = new System.Drawing.Size(130, 24);
            this.label77.TabIndex = 16;
            this.label77.Text = "Update Interval :";
            // 
            // txtSntpServerAddr
            // 
            this.txtSntpServerAddr.Location = new System.Drawing.Point(146, 13);
            this.txtSntpServerAddr.Name = "txtSntpServerAddr";
            this.txtSntpServerAddr.Size = new System.Drawing.Size(220, 22);
            this.txtSntpServerAddr.TabIndex = 15;
            // 
            // label76
            // 
            this.label76.Location = new System.Drawing.Point(10, 16);
            this.label76.Name = "label76";
            this.label76.Size = new System.Drawing.Size(130, 24);
            this.label76.TabIndex = 14;
            this.label76.Text = "Time Server :";
            // 
            // AdamTCPLocal2Cloud
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControlCloud);
            this.Name = "AdamTCPLocal2Cloud";
            this.Size = new System.Drawing.Size(653, 593);
            this.tabControlCloud.ResumeLayout(false);
            this.tabPageMqtt.ResumeLayout(false);
            this.panelMqttSetting.ResumeLayout(false);
            this.panelMqttSetting.PerformLayout();
            this.tabCtrlMqttConnSetting.ResumeLayout(false);
            this.tabMqttHostSetting.ResumeLayout(false);
            this.tabMqttHostSetting.PerformLayout();
            this.panelTlsCertificate.ResumeLayout(false);
            this.panelTlsCertificate.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxTlsCipherSuites)).EndInit();
            this.tabAzureConnSetting.ResumeLayout(false);
            this.tabAzureConnSetting.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxHeartBeatInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxMqttWdtFsv)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxPublishIntervalInfo)).EndInit();
            this.tabControlMqtt.ResumeLayout(false);
            this.tabPageMqttBasic.ResumeLayout(false);
            this.tabPageMqttBasic.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSubscribeTopic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPublishTopic)).EndInit();
            this.tabPageSntp.ResumeLayout(false);
            this.tabPageSntp.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUdMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUdHour)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUdDay)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
