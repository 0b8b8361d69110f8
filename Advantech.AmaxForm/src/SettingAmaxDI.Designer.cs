namespace Advantech.AmaxForm
{
    partial class SettingAmaxDI
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingAmaxDI));
            this.panelSetting = new System.Windows.Forms.Panel();
            this.panelSingleChOperation = new System.Windows.Forms.Panel();
            this.txtSelChannel = new System.Windows.Forms.TextBox();
            this.gbxModuleSetting = new System.Windows.Forms.GroupBox();
            this.gbxDigitalFilter = new System.Windows.Forms.GroupBox();
            this.cboFilterTime = new System.Windows.Forms.ComboBox();
            this.btnApplyFilterSetting = new System.Windows.Forms.Button();
            this.chkFilterEnable = new System.Windows.Forms.CheckBox();
            this.labChannel = new System.Windows.Forms.Label();
            this.btnCounterStart = new System.Windows.Forms.Button();
            this.gbxSelectedItem = new System.Windows.Forms.GroupBox();
            this.labDoMode = new System.Windows.Forms.Label();
            this.btnApplySelDiMode = new System.Windows.Forms.Button();
            this.cboDiMode = new System.Windows.Forms.ComboBox();
            this.chbxApplyAll = new System.Windows.Forms.CheckBox();
            this.tabCtlDiCntConfig = new System.Windows.Forms.TabControl();
            this.tabDiMode = new System.Windows.Forms.TabPage();
            this.adamLightDiStatus = new Advantech.Graph.AdamLight();
            this.label2 = new System.Windows.Forms.Label();
            this.tabCounterMode = new System.Windows.Forms.TabPage();
            this.pbxCounterRateTip = new System.Windows.Forms.PictureBox();
            this.label4 = new System.Windows.Forms.Label();
            this.btnApplyCntBoundary = new System.Windows.Forms.Button();
            this.labChMask = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtCntStartupValue = new System.Windows.Forms.TextBox();
            this.txtCntBoundary = new System.Windows.Forms.TextBox();
            this.tabLatchMode = new System.Windows.Forms.TabPage();
            this.adamLightLatchStatus = new Advantech.Graph.AdamLight();
            this.label3 = new System.Windows.Forms.Label();
            this.btnClear = new System.Windows.Forms.Button();
            this.printDialog1 = new System.Windows.Forms.PrintDialog();
            this.panelSetting.SuspendLayout();
            this.gbxModuleSetting.SuspendLayout();
            this.gbxDigitalFilter.SuspendLayout();
            this.gbxSelectedItem.SuspendLayout();
            this.tabCtlDiCntConfig.SuspendLayout();
            this.tabDiMode.SuspendLayout();
            this.tabCounterMode.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxCounterRateTip)).BeginInit();
            this.tabLatchMode.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelSetting
            // 
            this.panelSetting.BackColor = System.Drawing.Color.SkyBlue;
            this.panelSetting.Controls.Add(this.panelSingleChOperation);
            this.panelSetting.Controls.Add(this.txtSelChannel);
            this.panelSetting.Controls.Add(this.gbxModuleSetting);
            this.panelSetting.Controls.Add(this.labChannel);
            this.panelSetting.Controls.Add(this.btnCounterStart);
            this.panelSetting.Controls.Add(this.gbxSelectedItem);
            this.panelSetting.Controls.Add(this.btnClear);
            this.panelSetting.Location = new System.Drawing.Point(0, 0);
            this.panelSetting.Name = "panelSetting";
            this.panelSetting.Size = new System.Drawing.Size(664, 293);
            this.panelSetting.TabIndex = 0;
            // 
            // panelSingleChOperation
            // 
            this.panelSingleChOperation.BackColor = System.Drawing.SystemColors.Control;
            this.panelSingleChOperation.Location = new System.Drawing.Point(404, 0);
            this.panelSingleChOperation.Name = "panelSingleChOperation";
            this.panelSingleChOperation.Size = new System.Drawing.Size(10, 293);
            this.panelSingleChOperation.TabIndex = 1;
            // 
            // txtSelChannel
            // 
            this.txtSelChannel.Enabled = false;
            this.txtSelChannel.Location = new System.Drawing.Point(472, 5);
            this.txtSelChannel.Name = "txtSelChannel";
            this.txtSelChannel.ReadOnly = true;
            this.txtSelChannel.Size = new System.Drawing.Size(81, 20);
            this.txtSelChannel.TabIndex = 10;
            // 
            // gbxModuleSetting
            // 
            this.gbxModuleSetting.Controls.Add(this.gbxDigitalFilter);
            this.gbxModuleSetting.Location = new System.Drawing.Point(3, 170);
            this.gbxModuleSetting.Name = "gbxModuleSetting";
            this.gbxModuleSetting.Size = new System.Drawing.Size(395, 120);
            this.gbxModuleSetting.TabIndex = 5;
            this.gbxModuleSetting.TabStop = false;
            this.gbxModuleSetting.Text = "Module Setting";
            // 
            // gbxDigitalFilter
            // 
            this.gbxDigitalFilter.Controls.Add(this.cboFilterTime);
            this.gbxDigitalFilter.Controls.Add(this.btnApplyFilterSetting);
            this.gbxDigitalFilter.Controls.Add(this.chkFilterEnable);
            this.gbxDigitalFilter.Location = new System.Drawing.Point(6, 19);
            this.gbxDigitalFilter.Name = "gbxDigitalFilter";
            this.gbxDigitalFilter.Size = new System.Drawing.Size(378, 54);
            this.gbxDigitalFilter.TabIndex = 0;
            this.gbxDigitalFilter.TabStop = false;
            this.gbxDigitalFilter.Text = "Digital Filter";
            // 
            // cboFilterTime
            // 
            this.cboFilterTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFilterTime.FormattingEnabled = true;
            this.cboFilterTime.Location = new System.Drawing.Point(141, 21);
            this.cboFilterTime.Name = "cboFilterTime";
            this.cboFilterTime.Size = new System.Drawing.Size(154, 22);
            this.cboFilterTime.TabIndex = 3;
            // 
            // btnApplyFilterSetting
            // 
            this.btnApplyFilterSetting.BackColor = System.Drawing.SystemColors.Control;
            this.btnApplyFilterSetting.Location = new System.Drawing.Point(302, 18);
            this.btnApplyFilterSetting.Name = "btnApplyFilterSetting";
            this.btnApplyFilterSetting.Size = new System.Drawing.Size(66, 26);
            this.btnApplyFilterSetting.TabIndex = 2;
            this.btnApplyFilterSetting.Text = "Apply";
            this.btnApplyFilterSetting.UseVisualStyleBackColor = false;
            this.btnApplyFilterSetting.Click += new System.EventHandler(this.btnFilterSettingApply_Click);
            // 
            // chkFilterEnable
            // 
            this.chkFilterEnable.AutoSize = true;
            this.chkFilterEnable.Location = new System.Drawing.Point(16, 26);
            this.chkFilterEnable.Name = "chkFilterEnable";
            this.chkFilterEnable.Size = new System.Drawing.Size(58, 18);
            this.chkFilterEnable.TabIndex = 0;
            this.chkFilterEnable.Text = "Enable";
            this.chkFilterEnable.UseVisualStyleBackColor = true;
            // 
            // labChannel
            // 
            this.labChannel.AutoSize = true;
            this.labChannel.Location = new System.Drawing.Point(419, 8);
            this.labChannel.Name = "labChannel";
            this.labChannel.Size = new System.Drawing.Size(52, 14);
            this.labChannel.TabIndex = 9;
            this.labChannel.Text = "Channel :";
            // 
            // btnCounterStart
            // 
            this.btnCounterStart.BackColor = System.Drawing.SystemColors.Control;
            this.btnCounterStart.Location = new System.Drawing.Point(419, 41);
            this.btnCounterStart.Name = "btnCounterStart";
            this.btnCounterStart.Size = new System.Drawing.Size(65, 26);
            this.btnCounterStart.TabIndex = 31;
            this.btnCounterStart.Text = "Start";
            this.btnCounterStart.UseVisualStyleBackColor = false;
            this.btnCounterStart.Click += new System.EventHandler(this.btnStartCnt_Click);
            // 
            // gbxSelectedItem
            // 
            this.gbxSelectedItem.Controls.Add(this.labDoMode);
            this.gbxSelectedItem.Controls.Add(this.btnApplySelDiMode);
            this.gbxSelectedItem.Controls.Add(this.cboDiMode);
            this.gbxSelectedItem.Controls.Add(this.chbxApplyAll);
            this.gbxSelectedItem.Controls.Add(this.tabCtlDiCntConfig);
            this.gbxSelectedItem.Location = new System.Drawing.Point(3, 6);
            this.gbxSelectedItem.Name = "gbxSelectedItem";
            this.gbxSelectedItem.Size = new System.Drawing.Size(395, 163);
            this.gbxSelectedItem.TabIndex = 2;
            this.gbxSelectedItem.TabStop = false;
            this.gbxSelectedItem.Text = "SelectedItems";
            // 
            // labDoMode
            // 
            this.labDoMode.AutoSize = true;
            this.labDoMode.Location = new System.Drawing.Point(19, 42);
            this.labDoMode.Name = "labDoMode";
            this.labDoMode.Size = new System.Drawing.Size(51, 14);
            this.labDoMode.TabIndex = 33;
            this.labDoMode.Text = "DI Mode :";
            // 
            // btnApplySelDiMode
            // 
            this.btnApplySelDiMode.BackColor = System.Drawing.SystemColors.Control;
            this.btnApplySelDiMode.Location = new System.Drawing.Point(308, 36);
            this.btnApplySelDiMode.Name = "btnApplySelDiMode";
            this.btnApplySelDiMode.Size = new System.Drawing.Size(66, 26);
            this.btnApplySelDiMode.TabIndex = 35;
            this.btnApplySelDiMode.Text = "Apply";
            this.btnApplySelDiMode.UseVisualStyleBackColor = false;
            this.btnApplySelDiMode.Click += new System.EventHandler(this.btnApplySelDiMode_Click);
            // 
            // cboDiMode
            // 
            this.cboDiMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDiMode.FormattingEnabled = true;
            this.cboDiMode.Location = new System.Drawing.Point(147, 39);
            this.cboDiMode.Name = "cboDiMode";
            this.cboDiMode.Size = new System.Drawing.Size(154, 22);
            this.cboDiMode.TabIndex = 34;
            // 
            // chbxApplyAll
            // 
            this.chbxApplyAll.AutoSize = true;
            this.chbxApplyAll.Location = new System.Drawing.Point(8, 19);
            this.chbxApplyAll.Name = "chbxApplyAll";
            this.chbxApplyAll.Size = new System.Drawing.Size(128, 18);
            this.chbxApplyAll.TabIndex = 32;
            this.chbxApplyAll.Text = "Apply to All Channels";
            this.chbxApplyAll.UseVisualStyleBackColor = true;
            // 
            // tabCtlDiCntConfig
            // 
            this.tabCtlDiCntConfig.Controls.Add(this.tabDiMode);
            this.tabCtlDiCntConfig.Controls.Add(this.tabCounterMode);
            this.tabCtlDiCntConfig.Controls.Add(this.tabLatchMode);
            this.tabCtlDiCntConfig.Location = new System.Drawing.Point(6, 51);
            this.tabCtlDiCntConfig.Name = "tabCtlDiCntConfig";
            this.tabCtlDiCntConfig.SelectedIndex = 0;
            this.tabCtlDiCntConfig.Size = new System.Drawing.Size(383, 103);
            this.tabCtlDiCntConfig.TabIndex = 36;
            // 
            // tabDiMode
            // 
            this.tabDiMode.BackColor = System.Drawing.Color.SkyBlue;
            this.tabDiMode.Controls.Add(this.adamLightDiStatus);
            this.tabDiMode.Controls.Add(this.label2);
            this.tabDiMode.Location = new System.Drawing.Point(4, 23);
            this.tabDiMode.Name = "tabDiMode";
            this.tabDiMode.Padding = new System.Windows.Forms.Padding(3);
            this.tabDiMode.Size = new System.Drawing.Size(375, 76);
            this.tabDiMode.TabIndex = 0;
            this.tabDiMode.Text = "DI";
            // 
            // adamLightDiStatus
            // 
            this.adamLightDiStatus.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLightDiStatus.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLightDiStatus.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLightDiStatus.Location = new System.Drawing.Point(71, 9);
            this.adamLightDiStatus.Name = "adamLightDiStatus";
            this.adamLightDiStatus.Registration = "";
            this.adamLightDiStatus.Size = new System.Drawing.Size(24, 24);
            this.adamLightDiStatus.Style = default(Advantech.Graph.LightStyle);
            this.adamLightDiStatus.TabIndex = 34;
            this.adamLightDiStatus.Value = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 14);
            this.label2.TabIndex = 33;
            this.label2.Text = "DI Status :";
            // 
            // tabCounterMode
            // 
            this.tabCounterMode.BackColor = System.Drawing.Color.SkyBlue;
            this.tabCounterMode.Controls.Add(this.pbxCounterRateTip);
            this.tabCounterMode.Controls.Add(this.label4);
            this.tabCounterMode.Controls.Add(this.btnApplyCntBoundary);
            this.tabCounterMode.Controls.Add(this.labChMask);
            this.tabCounterMode.Controls.Add(this.label1);
            this.tabCounterMode.Controls.Add(this.txtCntStartupValue);
            this.tabCounterMode.Controls.Add(this.txtCntBoundary);
            this.tabCounterMode.Location = new System.Drawing.Point(4, 23);
            this.tabCounterMode.Name = "tabCounterMode";
            this.tabCounterMode.Padding = new System.Windows.Forms.Padding(3);
            this.tabCounterMode.Size = new System.Drawing.Size(375, 76);
            this.tabCounterMode.TabIndex = 1;
            this.tabCounterMode.Text = "Counter";
            // 
            // pbxCounterRateTip
            // 
            this.pbxCounterRateTip.Image = ((System.Drawing.Image)(resources.GetObject("pbxCounterRateTip.Image")));
            this.pbxCounterRateTip.Location = new System.Drawing.Point(137, 56);
            this.pbxCounterRateTip.Name = "pbxCounterRateTip";
            this.pbxCounterRateTip.Size = new System.Drawing.Size(22, 18);
            this.pbxCounterRateTip.TabIndex = 60;
            this.pbxCounterRateTip.TabStop = false;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(9, 34);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(75, 14);
            this.label4.TabIndex = 26;
            this.label4.Text = "Startup Value:";
            // 
            // btnApplyCntBoundary
            // 
            this.btnApplyCntBoundary.BackColor = System.Drawing.SystemColors.Control;
            this.btnApplyCntBoundary.Location = new System.Drawing.Point(298, 2);
            this.btnApplyCntBoundary.Name = "btnApplyCntBoundary";
            this.btnApplyCntBoundary.Size = new System.Drawing.Size(66, 26);
            this.btnApplyCntBoundary.TabIndex = 30;
            this.btnApplyCntBoundary.Text = "Apply";
            this.btnApplyCntBoundary.UseVisualStyleBackColor = false;
            this.btnApplyCntBoundary.Click += new System.EventHandler(this.btnApplyCntBoundary_Click);
            // 
            // labChMask
            // 
            this.labChMask.AutoSize = true;
            this.labChMask.Location = new System.Drawing.Point(9, 11);
            this.labChMask.Name = "labChMask";
            this.labChMask.Size = new System.Drawing.Size(98, 14);
            this.labChMask.TabIndex = 26;
            this.labChMask.Text = "Counter Boundary:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 58);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(124, 14);
            this.label1.TabIndex = 27;
            this.label1.Text = "(Range: 0~4294967295)";
            // 
            // txtCntStartupValue
            // 
            this.txtCntStartupValue.Location = new System.Drawing.Point(137, 33);
            this.txtCntStartupValue.MaxLength = 10;
            this.txtCntStartupValue.Name = "txtCntStartupValue";
            this.txtCntStartupValue.Size = new System.Drawing.Size(154, 20);
            this.txtCntStartupValue.TabIndex = 28;
            this.txtCntStartupValue.Text = "0";
            this.txtCntStartupValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txt_KeyPress);
            // 
            // txtCntBoundary
            // 
            this.txtCntBoundary.Location = new System.Drawing.Point(137, 6);
            this.txtCntBoundary.MaxLength = 10;
            this.txtCntBoundary.Name = "txtCntBoundary";
            this.txtCntBoundary.Size = new System.Drawing.Size(154, 20);
            this.txtCntBoundary.TabIndex = 28;
            this.txtCntBoundary.Text = "0";
            this.txtCntBoundary.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txt_KeyPress);
            // 
            // tabLatchMode
            // 
            this.tabLatchMode.BackColor = System.Drawing.Color.SkyBlue;
            this.tabLatchMode.Controls.Add(this.adamLightLatchStatus);
            this.tabLatchMode.Controls.Add(this.label3);
            this.tabLatchMode.Location = new System.Drawing.Point(4, 23);
            this.tabLatchMode.Name = "tabLatchMode";
            this.tabLatchMode.Size = new System.Drawing.Size(375, 76);
            this.tabLatchMode.TabIndex = 2;
            this.tabLatchMode.Text = "Latch";
            // 
            // adamLightLatchStatus
            // 
            this.adamLightLatchStatus.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLightLatchStatus.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLightLatchStatus.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLightLatchStatus.Location = new System.Drawing.Point(83, 9);
            this.adamLightLatchStatus.Name = "adamLightLatchStatus";
            this.adamLightLatchStatus.Registration = "";
            this.adamLightLatchStatus.Size = new System.Drawing.Size(24, 24);
            this.adamLightLatchStatus.Style = default(Advantech.Graph.LightStyle);
            this.adamLightLatchStatus.TabIndex = 36;
            this.adamLightLatchStatus.Value = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(9, 15);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(74, 14);
            this.label3.TabIndex = 35;
            this.label3.Text = "Latch Status :";
            // 
            // btnClear
            // 
            this.btnClear.BackColor = System.Drawing.SystemColors.Control;
            this.btnClear.Location = new System.Drawing.Point(490, 41);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(63, 26);
            this.btnClear.TabIndex = 30;
            this.btnClear.Text = "Clear";
            this.btnClear.UseVisualStyleBackColor = false;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // printDialog1
            // 
            this.printDialog1.UseEXDialog = true;
            // 
            // SettingAmaxDI
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.panelSetting);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "SettingAmaxDI";
            this.Size = new System.Drawing.Size(664, 293);
            this.panelSetting.ResumeLayout(false);
            this.panelSetting.PerformLayout();
            this.gbxModuleSetting.ResumeLayout(false);
            this.gbxDigitalFilter.ResumeLayout(false);
            this.gbxDigitalFilter.PerformLayout();
            this.gbxSelectedItem.ResumeLayout(false);
            this.gbxSelectedItem.PerformLayout();
            this.tabCtlDiCntConfig.ResumeLayout(false);
            this.tabDiMode.ResumeLayout(false);
            this.tabDiMode.PerformLayout();
            this.tabCounterMode.ResumeLayout(false);
            this.tabCounterMode.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxCounterRateTip)).EndInit();
            this.tabLatchMode.ResumeLayout(false);
            this.tabLatchMode.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelSetting;
        private System.Windows.Forms.GroupBox gbxModuleSetting;
        private System.Windows.Forms.GroupBox gbxDigitalFilter;
        private System.Windows.Forms.CheckBox chkFilterEnable;
        private System.Windows.Forms.ComboBox cboFilterTime;
        private System.Windows.Forms.Button btnApplyFilterSetting;
        private System.Windows.Forms.GroupBox gbxSelectedItem;
        private System.Windows.Forms.Button btnApplyCntBoundary;
        private System.Windows.Forms.TextBox txtCntBoundary;
        private System.Windows.Forms.Label labChMask;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chbxApplyAll;
        private System.Windows.Forms.TextBox txtSelChannel;
        private System.Windows.Forms.Label labChannel;
        private System.Windows.Forms.Label labDoMode;
        private System.Windows.Forms.Button btnApplySelDiMode;
        private System.Windows.Forms.ComboBox cboDiMode;
        private System.Windows.Forms.TabControl tabCtlDiCntConfig;
        private System.Windows.Forms.TabPage tabDiMode;
        private System.Windows.Forms.TabPage tabCounterMode;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TabPage tabLatchMode;
        private Advantech.Graph.AdamLight adamLightDiStatus;
        private System.Windows.Forms.Label label4;
        private Advantech.Graph.AdamLight adamLightLatchStatus;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtCntStartupValue;
        private System.Windows.Forms.PrintDialog printDialog1;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Button btnCounterStart;
        private System.Windows.Forms.Panel panelSingleChOperation;
        private System.Windows.Forms.PictureBox pbxCounterRateTip;
    }
}
