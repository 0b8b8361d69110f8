namespace Advantech.AmaxForm.ConfigPages.ModbusMapping.FlexibleMode
{
    partial class FlexibleModeView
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.btnFlexibleModeAllGroup = new System.Windows.Forms.Button();
            this.txtFlexibleModeStatus = new System.Windows.Forms.TextBox();
            this.lblFlexibleStatus = new System.Windows.Forms.Label();
            this.cboFlexGroupId = new System.Windows.Forms.ComboBox();
            this.btnShowDevicesRecord = new System.Windows.Forms.Button();
            this.btnFlexibleModeExport = new System.Windows.Forms.Button();
            this.tabControlModbusTable = new System.Windows.Forms.TabControl();
            this.tabPage0x = new System.Windows.Forms.TabPage();
            this.panel0xModbusTable = new System.Windows.Forms.Panel();
            this.tabPage4x = new System.Windows.Forms.TabPage();
            this.panel4xModbusTable = new System.Windows.Forms.Panel();
            this.btnFlexApply = new System.Windows.Forms.Button();
            this.label15 = new System.Windows.Forms.Label();
            this.btnManualAddConfig = new System.Windows.Forms.Button();
            this.lblMappingMode = new System.Windows.Forms.Label();
            this.cboMappingMode = new System.Windows.Forms.ComboBox();
            this.btnSetConfigFiles = new System.Windows.Forms.Button();
            this.btnExportCfgFile = new System.Windows.Forms.Button();
            this.pbTopologyStatusInfo = new System.Windows.Forms.PictureBox();
            this.pbMappingMode = new System.Windows.Forms.PictureBox();
            this.tabControlModbusTable.SuspendLayout();
            this.tabPage0x.SuspendLayout();
            this.tabPage4x.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbTopologyStatusInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMappingMode)).BeginInit();
            this.SuspendLayout();
            // 
            // btnFlexibleModeAllGroup
            // 
            this.btnFlexibleModeAllGroup.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnFlexibleModeAllGroup.Location = new System.Drawing.Point(475, 35);
            this.btnFlexibleModeAllGroup.Name = "btnFlexibleModeAllGroup";
            this.btnFlexibleModeAllGroup.Size = new System.Drawing.Size(105, 23);
            this.btnFlexibleModeAllGroup.TabIndex = 21;
            this.btnFlexibleModeAllGroup.Text = "All Groups";
            this.btnFlexibleModeAllGroup.UseVisualStyleBackColor = true;
            this.btnFlexibleModeAllGroup.Click += new System.EventHandler(this.btnFlexibleModeAllGroup_Click);
            // 
            // txtFlexibleModeStatus
            // 
            this.txtFlexibleModeStatus.Enabled = false;
            this.txtFlexibleModeStatus.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtFlexibleModeStatus.Location = new System.Drawing.Point(223, 8);
            this.txtFlexibleModeStatus.Name = "txtFlexibleModeStatus";
            this.txtFlexibleModeStatus.Size = new System.Drawing.Size(118, 20);
            this.txtFlexibleModeStatus.TabIndex = 19;
            // 
            // lblFlexibleStatus
            // 
            this.lblFlexibleStatus.AutoSize = true;
            this.lblFlexibleStatus.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFlexibleStatus.Location = new System.Drawing.Point(136, 11);
            this.lblFlexibleStatus.Name = "lblFlexibleStatus";
            this.lblFlexibleStatus.Size = new System.Drawing.Size(87, 14);
            this.lblFlexibleStatus.TabIndex = 18;
            this.lblFlexibleStatus.Text = "Topology Status:";
            // 
            // cboFlexGroupId
            // 
            this.cboFlexGroupId.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFlexGroupId.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboFlexGroupId.FormattingEnabled = true;
            this.cboFlexGroupId.Location = new System.Drawing.Point(61, 7);
            this.cboFlexGroupId.Name = "cboFlexGroupId";
            this.cboFlexGroupId.Size = new System.Drawing.Size(65, 22);
            this.cboFlexGroupId.TabIndex = 12;
            this.cboFlexGroupId.SelectedIndexChanged += new System.EventHandler(this.cboFlexGroupId_SelectedIndexChanged);
            // 
            // btnShowDevicesRecord
            // 
            this.btnShowDevicesRecord.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnShowDevicesRecord.Location = new System.Drawing.Point(475, 7);
            this.btnShowDevicesRecord.Name = "btnShowDevicesRecord";
            this.btnShowDevicesRecord.Size = new System.Drawing.Size(105, 23);
            this.btnShowDevicesRecord.TabIndex = 17;
            this.btnShowDevicesRecord.Text = "Check Topology";
            this.btnShowDevicesRecord.UseVisualStyleBackColor = true;
            this.btnShowDevicesRecord.Click += new System.EventHandler(this.btnShowDevicesRecord_Click);
            // 
            // btnFlexibleModeExport
            // 
            this.btnFlexibleModeExport.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnFlexibleModeExport.Location = new System.Drawing.Point(479, 400);
            this.btnFlexibleModeExport.Name = "btnFlexibleModeExport";
            this.btnFlexibleModeExport.Size = new System.Drawing.Size(105, 23);
            this.btnFlexibleModeExport.TabIndex = 16;
            this.btnFlexibleModeExport.Text = "Export";
            this.btnFlexibleModeExport.UseVisualStyleBackColor = true;
            this.btnFlexibleModeExport.Click += new System.EventHandler(this.btnFlexibleModeExport_Click);
            // 
            // tabControlModbusTable
            // 
            this.tabControlModbusTable.Controls.Add(this.tabPage0x);
            this.tabControlModbusTable.Controls.Add(this.tabPage4x);
            this.tabControlModbusTable.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabControlModbusTable.Location = new System.Drawing.Point(8, 65);
            this.tabControlModbusTable.Name = "tabControlModbusTable";
            this.tabControlModbusTable.SelectedIndex = 0;
            this.tabControlModbusTable.Size = new System.Drawing.Size(576, 329);
            this.tabControlModbusTable.TabIndex = 15;
            this.tabControlModbusTable.SelectedIndexChanged += new System.EventHandler(this.tabControlModbusTable_SelectedIndexChanged);
            // 
            // tabPage0x
            // 
            this.tabPage0x.Controls.Add(this.panel0xModbusTable);
            this.tabPage0x.Location = new System.Drawing.Point(4, 23);
            this.tabPage0x.Name = "tabPage0x";
            this.tabPage0x.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage0x.Size = new System.Drawing.Size(568, 302);
            this.tabPage0x.TabIndex = 0;
            this.tabPage0x.Text = "0x";
            this.tabPage0x.UseVisualStyleBackColor = true;
            // 
            // panel0xModbusTable
            // 
            this.panel0xModbusTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel0xModbusTable.Location = new System.Drawing.Point(3, 3);
            this.panel0xModbusTable.Name = "panel0xModbusTable";
            this.panel0xModbusTable.Size = new System.Drawing.Size(562, 296);
            this.panel0xModbusTable.TabIndex = 4;
            // 
            // tabPage4x
            // 
            this.tabPage4x.Controls.Add(this.panel4xModbusTable);
            this.tabPage4x.Location = new System.Drawing.Point(4, 23);
            this.tabPage4x.Name = "tabPage4x";
            this.tabPage4x.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage4x.Size = new System.Drawing.Size(568, 302);
            this.tabPage4x.TabIndex = 1;
            this.tabPage4x.Text = "4x";
            this.tabPage4x.UseVisualStyleBackColor = true;
            // 
            // panel4xModbusTable
            // 
            this.panel4xModbusTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4xModbusTable.Location = new System.Drawing.Point(3, 3);
            this.panel4xModbusTable.Name = "panel4xModbusTable";
            this.panel4xModbusTable.Size = new System.Drawing.Size(562, 296);
            this.panel4xModbusTable.TabIndex = 0;
            // 
            // btnFlexApply
            // 
            this.btnFlexApply.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnFlexApply.Location = new System.Drawing.Point(368, 7);
            this.btnFlexApply.Name = "btnFlexApply";
            this.btnFlexApply.Size = new System.Drawing.Size(105, 23);
            this.btnFlexApply.TabIndex = 14;
            this.btnFlexApply.Text = "Update Topology";
            this.btnFlexApply.UseVisualStyleBackColor = true;
            this.btnFlexApply.Click += new System.EventHandler(this.btnFlexApply_Click);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label15.Location = new System.Drawing.Point(6, 11);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(52, 14);
            this.label15.TabIndex = 13;
            this.label15.Text = "Group ID:";
            // 
            // btnManualAddConfig
            // 
            this.btnManualAddConfig.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnManualAddConfig.Location = new System.Drawing.Point(10, 400);
            this.btnManualAddConfig.Name = "btnManualAddConfig";
            this.btnManualAddConfig.Size = new System.Drawing.Size(145, 23);
            this.btnManualAddConfig.TabIndex = 30;
            this.btnManualAddConfig.Text = "Add Config Item Manually";
            this.btnManualAddConfig.UseVisualStyleBackColor = true;
            this.btnManualAddConfig.Click += new System.EventHandler(this.btnManualAddConfig_Click);
            // 
            // lblMappingMode
            // 
            this.lblMappingMode.AutoSize = true;
            this.lblMappingMode.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMappingMode.Location = new System.Drawing.Point(6, 39);
            this.lblMappingMode.Name = "lblMappingMode";
            this.lblMappingMode.Size = new System.Drawing.Size(79, 14);
            this.lblMappingMode.TabIndex = 13;
            this.lblMappingMode.Text = "Mapping Mode:";
            this.lblMappingMode.Visible = false;
            // 
            // cboMappingMode
            // 
            this.cboMappingMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboMappingMode.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboMappingMode.FormattingEnabled = true;
            this.cboMappingMode.Items.AddRange(new object[] {
            "Adaptive (Single File)",
            "Auto-Select (Multi-File)"});
            this.cboMappingMode.Location = new System.Drawing.Point(86, 35);
            this.cboMappingMode.Name = "cboMappingMode";
            this.cboMappingMode.Size = new System.Drawing.Size(142, 22);
            this.cboMappingMode.TabIndex = 32;
            this.cboMappingMode.Visible = false;
            this.cboMappingMode.SelectedIndexChanged += new System.EventHandler(this.cboMappingMode_SelectedIndexChanged);
            // 
            // btnSetConfigFiles
            // 
            this.btnSetConfigFiles.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSetConfigFiles.Location = new System.Drawing.Point(368, 35);
            this.btnSetConfigFiles.Name = "btnSetConfigFiles";
            this.btnSetConfigFiles.Size = new System.Drawing.Size(105, 23);
            this.btnSetConfigFiles.TabIndex = 14;
            this.btnSetConfigFiles.Text = "Manage CFG Files";
            this.btnSetConfigFiles.UseVisualStyleBackColor = true;
            this.btnSetConfigFiles.Visible = false;
            this.btnSetConfigFiles.Click += new System.EventHandler(this.btnSetConfigFiles_Click);
            // 
            // btnExportCfgFile
            // 
            this.btnExportCfgFile.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnExportCfgFile.Location = new System.Drawing.Point(368, 35);
            this.btnExportCfgFile.Name = "btnExportCfgFile";
            this.btnExportCfgFile.Size = new System.Drawing.Size(105, 23);
            this.btnExportCfgFile.TabIndex = 21;
            this.btnExportCfgFile.Text = "Export CFG File";
            this.btnExportCfgFile.UseVisualStyleBackColor = true;
            this.btnExportCfgFile.Visible = false;
            this.btnExportCfgFile.Click += new System.EventHandler(this.btnExportCfgFile_Click);
            // 
            // pbTopologyStatusInfo
            // 
            this.pbTopologyStatusInfo.Image = global::Advantech.AmaxForm.Properties.Resources.info;
            this.pbTopologyStatusInfo.Location = new System.Drawing.Point(344, 8);
            this.pbTopologyStatusInfo.Name = "pbTopologyStatusInfo";
            this.pbTopologyStatusInfo.Size = new System.Drawing.Size(22, 21);
            this.pbTopologyStatusInfo.TabIndex = 20;
            this.pbTopologyStatusInfo.TabStop = false;
            // 
            // pbMappingMode
            // 
            this.pbMappingMode.Image = global::Advantech.AmaxForm.Properties.Resources.info;
            this.pbMappingMode.Location = new System.Drawing.Point(234, 36);
            this.pbMappingMode.Name = "pbMappingMode";
            this.pbMappingMode.Size = new System.Drawing.Size(22, 21);
            this.pbMappingMode.TabIndex = 33;
            this.pbMappingMode.TabStop = false;
            this.pbMappingMode.Visible = false;
            // 
            // FlexibleModeView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.pbMappingMode);
            this.Controls.Add(this.cboMappingMode);
            this.Controls.Add(this.btnManualAddConfig);
            this.Controls.Add(this.btnExportCfgFile);
            this.Controls.Add(this.btnFlexibleModeAllGroup);
            this.Controls.Add(this.txtFlexibleModeStatus);
            this.Controls.Add(this.lblFlexibleStatus);
            this.Controls.Add(this.cboFlexGroupId);
            this.Controls.Add(this.btnShowDevicesRecord);
            this.Controls.Add(this.btnFlexibleModeExport);
            this.Controls.Add(this.tabControlModbusTable);
            this.Controls.Add(this.btnSetConfigFiles);
            this.Controls.Add(this.btnFlexApply);
            this.Controls.Add(this.lblMappingMode);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.pbTopologyStatusInfo);
            this.Name = "FlexibleModeView";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.Size = new System.Drawing.Size(592, 487);
            this.Load += new System.EventHandler(this.FlexibleModeView_Load);
            this.tabControlModbusTable.ResumeLayout(false);
            this.tabPage0x.ResumeLayout(false);
            this.tabPage4x.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbTopologyStatusInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMappingMode)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnFlexibleModeAllGroup;
        private System.Windows.Forms.TextBox txtFlexibleModeStatus;
        private System.Windows.Forms.Label lblFlexibleStatus;
        private System.Windows.Forms.ComboBox cboFlexGroupId;
        private System.Windows.Forms.Button btnShowDevicesRecord;
        private System.Windows.Forms.Button btnFlexibleModeExport;
        private System.Windows.Forms.TabControl tabControlModbusTable;
        private System.Windows.Forms.TabPage tabPage0x;
        private System.Windows.Forms.Panel panel0xModbusTable;
        private System.Windows.Forms.TabPage tabPage4x;
        private System.Windows.Forms.Panel panel4xModbusTable;
        private System.Windows.Forms.Button btnFlexApply;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.PictureBox pbTopologyStatusInfo;
        private System.Windows.Forms.Button btnManualAddConfig;
        private System.Windows.Forms.Label lblMappingMode;
        private System.Windows.Forms.ComboBox cboMappingMode;
        private System.Windows.Forms.Button btnSetConfigFiles;
        private System.Windows.Forms.Button btnExportCfgFile;
        private System.Windows.Forms.PictureBox pbMappingMode;
    }
}
