namespace Advantech.AdamForm
{
    partial class UserCtl_AODISetting
    {
        private System.ComponentModel.IContainer components = null;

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
            this.chbxHideDiSettingPanel = new System.Windows.Forms.CheckBox();
            this.flyDiPanelInfo = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel8 = new System.Windows.Forms.FlowLayoutPanel();
            this.label6 = new System.Windows.Forms.Label();
            this.cbxDiChannel = new System.Windows.Forms.ComboBox();
            this.gbxDiChannelSetting = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.chbxInvertSignal = new System.Windows.Forms.CheckBox();
            this.chbxEnableDigitalFilter = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.numCntLow = new System.Windows.Forms.NumericUpDown();
            this.numCntHigh = new System.Windows.Forms.NumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.btnApplyDIsetting = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cmbxDiOperationMode = new System.Windows.Forms.ComboBox();
            this.btnApplyDIConfig = new System.Windows.Forms.Button();
            this.gpBoxDiStatus = new System.Windows.Forms.GroupBox();
            this.adamLightLatch = new Advantech.Graph.AdamLight();
            this.label11 = new System.Windows.Forms.Label();
            this.gpBoxSafetyFunTxt = new System.Windows.Forms.GroupBox();
            this.label13 = new System.Windows.Forms.Label();
            this.gbxDiChannelInfo = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.gbxDiConfigSetting = new System.Windows.Forms.GroupBox();
            this.dgViewDiChannelInfo = new System.Windows.Forms.DataGridView();
            this.ColumnDiInfoLocation = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnDiInfoType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnDiInfoChNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnDiInfoModeValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnDiInfoChValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnDiInfoDiModeType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.flyDiPanelInfo.SuspendLayout();
            this.flowLayoutPanel8.SuspendLayout();
            this.gbxDiChannelSetting.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numCntLow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numCntHigh)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.gpBoxDiStatus.SuspendLayout();
            this.gpBoxSafetyFunTxt.SuspendLayout();
            this.gbxDiChannelInfo.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.gbxDiConfigSetting.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgViewDiChannelInfo)).BeginInit();
            this.SuspendLayout();
            // 
            // chbxHideDiSettingPanel
            // 
            this.chbxHideDiSettingPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.chbxHideDiSettingPanel.AutoSize = true;
            this.chbxHideDiSettingPanel.Location = new System.Drawing.Point(7, 7);
            this.chbxHideDiSettingPanel.Name = "chbxHideDiSettingPanel";
            this.chbxHideDiSettingPanel.Size = new System.Drawing.Size(109, 16);
            this.chbxHideDiSettingPanel.TabIndex = 3;
            this.chbxHideDiSettingPanel.Text = "Hide Setting Panel";
            this.chbxHideDiSettingPanel.UseVisualStyleBackColor = true;
            this.chbxHideDiSettingPanel.CheckedChanged += new System.EventHandler(this.chbxHideDiSettingPanel_CheckedChanged);
            // 
            // flyDiPanelInfo
            // 
            this.flyDiPanelInfo.Controls.Add(this.gbxDiConfigSetting);
            this.flyDiPanelInfo.Controls.Add(this.gbxDiChannelInfo);
            this.flyDiPanelInfo.Location = new System.Drawing.Point(7, 30);
            this.flyDiPanelInfo.Name = "flyDiPanelInfo";
            this.flyDiPanelInfo.Size = new System.Drawing.Size(638, 351);
            this.flyDiPanelInfo.TabIndex = 4;
            // 
            // flowLayoutPanel8
            // 
            this.flowLayoutPanel8.Controls.Add(this.label6);
            this.flowLayoutPanel8.Controls.Add(this.cbxDiChannel);
            this.flowLayoutPanel8.Location = new System.Drawing.Point(6, 12);
            this.flowLayoutPanel8.Name = "flowLayoutPanel8";
            this.flowLayoutPanel8.Size = new System.Drawing.Size(242, 31);
            this.flowLayoutPanel8.TabIndex = 0;
            // 
            // label6
            // 
            this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(3, 7);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(53, 12);
            this.label6.TabIndex = 0;
            this.label6.Text = "Channel : ";
            // 
            // cbxDiChannel
            // 
            this.cbxDiChannel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxDiChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxDiChannel.FormattingEnabled = true;
            this.cbxDiChannel.Location = new System.Drawing.Point(62, 3);
            this.cbxDiChannel.Name = "cbxDiChannel";
            this.cbxDiChannel.Size = new System.Drawing.Size(120, 20);
            this.cbxDiChannel.TabIndex = 2;
            this.cbxDiChannel.SelectedIndexChanged += new System.EventHandler(this.cbxDiChannel_SelectedIndexChanged);
            // 
            // gbxDiChannelSetting
            // 
            this.gbxDiChannelSetting.Controls.Add(this.btnApplyDIsetting);
            this.gbxDiChannelSetting.Controls.Add(this.groupBox2);
            this.gbxDiChannelSetting.Controls.Add(this.groupBox3);
            this.gbxDiChannelSetting.Location = new System.Drawing.Point(254, 42);
            this.gbxDiChannelSetting.Name = "gbxDiChannelSetting";
            this.gbxDiChannelSetting.Size = new System.Drawing.Size(368, 161);
            this.gbxDiChannelSetting.TabIndex = 2;
            this.gbxDiChannelSetting.TabStop = false;
            this.gbxDiChannelSetting.Text = "Setting";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.chbxInvertSignal);
            this.groupBox2.Location = new System.Drawing.Point(6, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(295, 41);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            // 
            // chbxInvertSignal
            // 
            this.chbxInvertSignal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.chbxInvertSignal.AutoSize = true;
            this.chbxInvertSignal.Location = new System.Drawing.Point(6, 13);
            this.chbxInvertSignal.Name = "chbxInvertSignal";
            this.chbxInvertSignal.Size = new System.Drawing.Size(82, 16);
            this.chbxInvertSignal.TabIndex = 0;
            this.chbxInvertSignal.Text = "Invert signal";
            this.chbxInvertSignal.UseVisualStyleBackColor = true;
            // 
            // chbxEnableDigitalFilter
            // 
            this.chbxEnableDigitalFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.chbxEnableDigitalFilter.AutoSize = true;
            this.chbxEnableDigitalFilter.Location = new System.Drawing.Point(6, 19);
            this.chbxEnableDigitalFilter.Name = "chbxEnableDigitalFilter";
            this.chbxEnableDigitalFilter.Size = new System.Drawing.Size(113, 16);
            this.chbxEnableDigitalFilter.TabIndex = 2;
            this.chbxEnableDigitalFilter.Text = "Enable digital filter";
            this.chbxEnableDigitalFilter.UseVisualStyleBackColor = true;
            this.chbxEnableDigitalFilter.CheckedChanged += new System.EventHandler(this.chbxEnableDigitalFilter_CheckedChanged);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(4, 44);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(130, 12);
            this.label1.TabIndex = 3;
            this.label1.Text = "Minimum low signal width";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label7
            // 
            this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(4, 71);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(134, 12);
            this.label7.TabIndex = 4;
            this.label7.Text = "Minimum high signal width";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numCntLow
            // 
            this.numCntLow.Enabled = false;
            this.numCntLow.Location = new System.Drawing.Point(159, 46);
            this.numCntLow.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.numCntLow.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numCntLow.Name = "numCntLow";
            this.numCntLow.Size = new System.Drawing.Size(80, 22);
            this.numCntLow.TabIndex = 9;
            this.numCntLow.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // numCntHigh
            // 
            this.numCntHigh.Enabled = false;
            this.numCntHigh.Location = new System.Drawing.Point(159, 74);
            this.numCntHigh.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.numCntHigh.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numCntHigh.Name = "numCntHigh";
            this.numCntHigh.Size = new System.Drawing.Size(80, 22);
            this.numCntHigh.TabIndex = 10;
            this.numCntHigh.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // label9
            // 
            this.label9.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.label9.Location = new System.Drawing.Point(245, 36);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(41, 29);
            this.label9.TabIndex = 12;
            this.label9.Text = "0.1 ms";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label8
            // 
            this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.label8.Location = new System.Drawing.Point(245, 70);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(41, 24);
            this.label8.TabIndex = 11;
            this.label8.Text = "0.1 ms";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label12
            // 
            this.label12.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(157, 19);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(67, 12);
            this.label12.TabIndex = 13;
            this.label12.Text = "( 1 ~ 65535 )";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnApplyDIsetting
            // 
            this.btnApplyDIsetting.Location = new System.Drawing.Point(306, 127);
            this.btnApplyDIsetting.Name = "btnApplyDIsetting";
            this.btnApplyDIsetting.Size = new System.Drawing.Size(57, 27);
            this.btnApplyDIsetting.TabIndex = 1;
            this.btnApplyDIsetting.Text = "Apply";
            this.btnApplyDIsetting.UseVisualStyleBackColor = true;
            this.btnApplyDIsetting.Click += new System.EventHandler(this.btnApplyDIsetting_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cmbxDiOperationMode);
            this.groupBox1.Controls.Add(this.btnApplyDIConfig);
            this.groupBox1.Location = new System.Drawing.Point(6, 45);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(242, 50);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "DI Mode";
            // 
            // cmbxDiOperationMode
            // 
            this.cmbxDiOperationMode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbxDiOperationMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxDiOperationMode.FormattingEnabled = true;
            this.cmbxDiOperationMode.Location = new System.Drawing.Point(6, 18);
            this.cmbxDiOperationMode.Name = "cmbxDiOperationMode";
            this.cmbxDiOperationMode.Size = new System.Drawing.Size(176, 20);
            this.cmbxDiOperationMode.TabIndex = 1;
            this.cmbxDiOperationMode.SelectedIndexChanged += new System.EventHandler(this.cmbxDiOperationMode_SelectedIndexChanged);
            // 
            // btnApplyDIConfig
            // 
            this.btnApplyDIConfig.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.btnApplyDIConfig.Location = new System.Drawing.Point(188, 14);
            this.btnApplyDIConfig.Name = "btnApplyDIConfig";
            this.btnApplyDIConfig.Size = new System.Drawing.Size(48, 27);
            this.btnApplyDIConfig.TabIndex = 2;
            this.btnApplyDIConfig.Text = "Apply";
            this.btnApplyDIConfig.UseVisualStyleBackColor = true;
            this.btnApplyDIConfig.Click += new System.EventHandler(this.btnApplyDIConfig_Click);
            // 
            // gpBoxDiStatus
            // 
            this.gpBoxDiStatus.Controls.Add(this.adamLightLatch);
            this.gpBoxDiStatus.Controls.Add(this.label11);
            this.gpBoxDiStatus.Location = new System.Drawing.Point(6, 92);
            this.gpBoxDiStatus.Name = "gpBoxDiStatus";
            this.gpBoxDiStatus.Size = new System.Drawing.Size(242, 53);
            this.gpBoxDiStatus.TabIndex = 2;
            this.gpBoxDiStatus.TabStop = false;
            // 
            // adamLightLatch
            // 
            this.adamLightLatch.BackColor = System.Drawing.SystemColors.Control;
            this.adamLightLatch.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLightLatch.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLightLatch.Location = new System.Drawing.Point(64, 16);
            this.adamLightLatch.Name = "adamLightLatch";
            this.adamLightLatch.Registration = "";
            this.adamLightLatch.Size = new System.Drawing.Size(33, 32);
            this.adamLightLatch.Style = Advantech.Graph.LightStyle.Circle;
            this.adamLightLatch.TabIndex = 1;
            this.adamLightLatch.Value = false;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(6, 26);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(54, 12);
            this.label11.TabIndex = 0;
            this.label11.Text = "DI status : ";
            // 
            // gpBoxSafetyFunTxt
            // 
            this.gpBoxSafetyFunTxt.Controls.Add(this.label13);
            this.gpBoxSafetyFunTxt.Location = new System.Drawing.Point(6, 146);
            this.gpBoxSafetyFunTxt.Name = "gpBoxSafetyFunTxt";
            this.gpBoxSafetyFunTxt.Size = new System.Drawing.Size(242, 51);
            this.gpBoxSafetyFunTxt.TabIndex = 3;
            this.gpBoxSafetyFunTxt.TabStop = false;
            this.gpBoxSafetyFunTxt.Visible = false;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label13.Location = new System.Drawing.Point(3, 18);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(209, 24);
            this.label13.TabIndex = 0;
            this.label13.Text = "Please notice to enable Safety Function\r\nin AO menu before you apply this function.";
            // 
            // gbxDiChannelInfo
            // 
            this.gbxDiChannelInfo.Controls.Add(this.dgViewDiChannelInfo);
            this.gbxDiChannelInfo.Location = new System.Drawing.Point(3, 218);
            this.gbxDiChannelInfo.Name = "gbxDiChannelInfo";
            this.gbxDiChannelInfo.Size = new System.Drawing.Size(630, 124);
            this.gbxDiChannelInfo.TabIndex = 1;
            this.gbxDiChannelInfo.TabStop = false;
            this.gbxDiChannelInfo.Text = "Channel Information";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.chbxEnableDigitalFilter);
            this.groupBox3.Controls.Add(this.label12);
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.numCntHigh);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.numCntLow);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Controls.Add(this.label9);
            this.groupBox3.Location = new System.Drawing.Point(6, 51);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(295, 104);
            this.groupBox3.TabIndex = 1;
            this.groupBox3.TabStop = false;
            // 
            // gbxDiConfigSetting
            // 
            this.gbxDiConfigSetting.Controls.Add(this.flowLayoutPanel8);
            this.gbxDiConfigSetting.Controls.Add(this.groupBox1);
            this.gbxDiConfigSetting.Controls.Add(this.gpBoxDiStatus);
            this.gbxDiConfigSetting.Controls.Add(this.gpBoxSafetyFunTxt);
            this.gbxDiConfigSetting.Controls.Add(this.gbxDiChannelSetting);
            this.gbxDiConfigSetting.Location = new System.Drawing.Point(3, 3);
            this.gbxDiConfigSetting.Name = "gbxDiConfigSetting";
            this.gbxDiConfigSetting.Size = new System.Drawing.Size(630, 209);
            this.gbxDiConfigSetting.TabIndex = 0;
            this.gbxDiConfigSetting.TabStop = false;
            // 
            // dgViewDiChannelInfo
            // 
            this.dgViewDiChannelInfo.AllowUserToAddRows = false;
            this.dgViewDiChannelInfo.AllowUserToDeleteRows = false;
            this.dgViewDiChannelInfo.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgViewDiChannelInfo.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgViewDiChannelInfo.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnDiInfoLocation,
            this.ColumnDiInfoType,
            this.ColumnDiInfoChNo,
            this.ColumnDiInfoModeValue,
            this.ColumnDiInfoChValue,
            this.ColumnDiInfoDiModeType});
            this.dgViewDiChannelInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgViewDiChannelInfo.Location = new System.Drawing.Point(3, 18);
            this.dgViewDiChannelInfo.MultiSelect = false;
            this.dgViewDiChannelInfo.Name = "dgViewDiChannelInfo";
            this.dgViewDiChannelInfo.RowTemplate.Height = 24;
            this.dgViewDiChannelInfo.Size = new System.Drawing.Size(624, 103);
            this.dgViewDiChannelInfo.TabIndex = 2;
            // 
            // ColumnDiInfoLocation
            // 
            this.ColumnDiInfoLocation.HeaderText = "Address";
            this.ColumnDiInfoLocation.Name = "ColumnDiInfoLocation";
            this.ColumnDiInfoLocation.ReadOnly = true;
            // 
            // ColumnDiInfoType
            // 
            this.ColumnDiInfoType.HeaderText = "Type";
            this.ColumnDiInfoType.Name = "ColumnDiInfoType";
            this.ColumnDiInfoType.ReadOnly = true;
            // 
            // ColumnDiInfoChNo
            // 
            this.ColumnDiInfoChNo.HeaderText = "Channel";
            this.ColumnDiInfoChNo.Name = "ColumnDiInfoChNo";
            this.ColumnDiInfoChNo.ReadOnly = true;
            // 
            // ColumnDiInfoModeValue
            // 
            this.ColumnDiInfoModeValue.HeaderText = "Mode";
            this.ColumnDiInfoModeValue.Name = "ColumnDiInfoModeValue";
            this.ColumnDiInfoModeValue.ReadOnly = true;
            // 
            // ColumnDiInfoChValue
            // 
            this.ColumnDiInfoChValue.HeaderText = "Value";
            this.ColumnDiInfoChValue.Name = "ColumnDiInfoChValue";
            this.ColumnDiInfoChValue.ReadOnly = true;
            // 
            // ColumnDiInfoDiModeType
            // 
            this.ColumnDiInfoDiModeType.HeaderText = "DI Mode";
            this.ColumnDiInfoDiModeType.Name = "ColumnDiInfoDiModeType";
            this.ColumnDiInfoDiModeType.ReadOnly = true;
            // 
            // UserCtl_AODISetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chbxHideDiSettingPanel);
            this.Controls.Add(this.flyDiPanelInfo);
            this.Name = "UserCtl_AODISetting";
            this.Size = new System.Drawing.Size(650, 387);
            this.flyDiPanelInfo.ResumeLayout(false);
            this.flowLayoutPanel8.ResumeLayout(false);
            this.flowLayoutPanel8.PerformLayout();
            this.gbxDiChannelSetting.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numCntLow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numCntHigh)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.gpBoxDiStatus.ResumeLayout(false);
            this.gpBoxDiStatus.PerformLayout();
            this.gpBoxSafetyFunTxt.ResumeLayout(false);
            this.gpBoxSafetyFunTxt.PerformLayout();
            this.gbxDiChannelInfo.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.gbxDiConfigSetting.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgViewDiChannelInfo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.CheckBox chbxHideDiSettingPanel;
        private System.Windows.Forms.FlowLayoutPanel flyDiPanelInfo;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel8;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cbxDiChannel;
        private System.Windows.Forms.GroupBox gbxDiChannelSetting;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox chbxInvertSignal;
        private System.Windows.Forms.CheckBox chbxEnableDigitalFilter;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.NumericUpDown numCntLow;
        private System.Windows.Forms.NumericUpDown numCntHigh;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Button btnApplyDIsetting;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox cmbxDiOperationMode;
        private System.Windows.Forms.Button btnApplyDIConfig;
        private System.Windows.Forms.GroupBox gpBoxDiStatus;
        private Advantech.Graph.AdamLight adamLightLatch;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.GroupBox gpBoxSafetyFunTxt;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.GroupBox gbxDiChannelInfo;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.GroupBox gbxDiConfigSetting;
        private System.Windows.Forms.DataGridView dgViewDiChannelInfo;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnDiInfoLocation;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnDiInfoType;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnDiInfoChNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnDiInfoModeValue;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnDiInfoChValue;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnDiInfoDiModeType;
    }
}
