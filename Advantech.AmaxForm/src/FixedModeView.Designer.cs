namespace Advantech.AmaxForm
{
    partial class FixedModeView
    {
        /// <summary> 
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置受控資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 元件設計工具產生的程式碼

        /// <summary> 
        /// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.gbxAddress = new System.Windows.Forms.GroupBox();
            this.tabControlFixModeModbus = new System.Windows.Forms.TabControl();
            this.tabPageFixCoil = new System.Windows.Forms.TabPage();
            this.tabPageFixReg = new System.Windows.Forms.TabPage();
            this.gbxSettings = new System.Windows.Forms.GroupBox();
            this.btnSaveConfig = new System.Windows.Forms.Button();
            this.gbxAddress.SuspendLayout();
            this.tabControlFixModeModbus.SuspendLayout();
            this.gbxSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbxAddress
            // 
            this.gbxAddress.AutoSize = true;
            this.gbxAddress.Controls.Add(this.tabControlFixModeModbus);
            this.gbxAddress.Location = new System.Drawing.Point(3, 3);
            this.gbxAddress.Name = "gbxAddress";
            this.gbxAddress.Size = new System.Drawing.Size(565, 376);
            this.gbxAddress.TabIndex = 3;
            this.gbxAddress.TabStop = false;
            this.gbxAddress.Text = "Address";
            // 
            // tabControlFixModeModbus
            // 
            this.tabControlFixModeModbus.Controls.Add(this.tabPageFixCoil);
            this.tabControlFixModeModbus.Controls.Add(this.tabPageFixReg);
            this.tabControlFixModeModbus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlFixModeModbus.Location = new System.Drawing.Point(3, 18);
            this.tabControlFixModeModbus.Name = "tabControlFixModeModbus";
            this.tabControlFixModeModbus.SelectedIndex = 0;
            this.tabControlFixModeModbus.Size = new System.Drawing.Size(559, 355);
            this.tabControlFixModeModbus.TabIndex = 5;
            //
            // tabPageFixCoil
            // 
            this.tabPageFixCoil.Location = new System.Drawing.Point(4, 22);
            this.tabPageFixCoil.Name = "tabPageFixCoil";
            this.tabPageFixCoil.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageFixCoil.Size = new System.Drawing.Size(551, 329);
            this.tabPageFixCoil.TabIndex = 0;
            this.tabPageFixCoil.Text = "0x";
            this.tabPageFixCoil.UseVisualStyleBackColor = true;
            //
            // tabPageFixReg
            // 
            this.tabPageFixReg.Location = new System.Drawing.Point(4, 22);
            this.tabPageFixReg.Name = "tabPageFixReg";
            this.tabPageFixReg.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageFixReg.Size = new System.Drawing.Size(551, 329);
            this.tabPageFixReg.TabIndex = 1;
            this.tabPageFixReg.Text = "4x";
            this.tabPageFixReg.UseVisualStyleBackColor = true;
            // 
            // gbxSettings
            // 
            this.gbxSettings.Controls.Add(this.btnSaveConfig);
            this.gbxSettings.Location = new System.Drawing.Point(3, 378);
            this.gbxSettings.Name = "gbxSettings";
            this.gbxSettings.Size = new System.Drawing.Size(565, 38);
            this.gbxSettings.TabIndex = 4;
            this.gbxSettings.TabStop = false;
            this.gbxSettings.Text = "Setting";
            // 
            // btnSaveConfig
            // 
            this.btnSaveConfig.Location = new System.Drawing.Point(436, 10);
            this.btnSaveConfig.Name = "btnSaveConfig";
            this.btnSaveConfig.Size = new System.Drawing.Size(104, 23);
            this.btnSaveConfig.TabIndex = 0;
            this.btnSaveConfig.Text = "Export";
            this.btnSaveConfig.UseVisualStyleBackColor = true;
            this.btnSaveConfig.Click += new System.EventHandler(this.btnExportCsv_Click);
            // 
            // FixedModeView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoSize = true;
            this.Controls.Add(this.gbxSettings);
            this.Controls.Add(this.gbxAddress);
            this.Name = "FixedModeView";
            this.Size = new System.Drawing.Size(594, 424);
            this.Load += new System.EventHandler(this.AmaxModbusAddressSetting_Load);
            this.gbxAddress.ResumeLayout(false);
            this.tabControlFixModeModbus.ResumeLayout(false);
            this.gbxSettings.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox gbxAddress;
        private System.Windows.Forms.GroupBox gbxSettings;
        private System.Windows.Forms.Button btnSaveConfig;
        private System.Windows.Forms.TabControl tabControlFixModeModbus;
        private System.Windows.Forms.TabPage tabPageFixCoil;
        private System.Windows.Forms.TabPage tabPageFixReg;
    }
}
