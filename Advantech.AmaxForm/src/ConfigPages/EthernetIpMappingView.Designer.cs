namespace Advantech.AmaxForm.ConfigPages
{
    partial class EthernetIpMappingView
    {
        #region event handler

        /// <summary>
        /// Event GenerateEdsFile
        /// </summary>
        public event EventHandler_GenerateEdsFile GenerateEdsFile;
        public delegate void EventHandler_GenerateEdsFile();

        /// <summary>
        /// Event UpdateEthernetIpMapToDevice
        /// </summary>
        public event EventHandler_UpdateEthernetIpMapToDevice UpdateEthernetIpMapToDevice;
        public delegate void EventHandler_UpdateEthernetIpMapToDevice();

        public delegate void EventHandler_Mode_SelectedChanged(int mode);
        public delegate void EventHandler_CheckTopology();
        public delegate void EventHandler_ApplyMappingMode(int mode);
        #endregion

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
            this.panelFixedMode = new System.Windows.Forms.Panel();
            this.panelEthernetIpStatus = new System.Windows.Forms.Panel();
            this.txtFlexibleModeStatus = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btnUpdateJsonToDevice = new System.Windows.Forms.Button();
            this.btnCheckTopology = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.tabCtlMode = new System.Windows.Forms.TabControl();
            this.tabPageFixedMode = new System.Windows.Forms.TabPage();
            this.tabPageFlexibleMode = new System.Windows.Forms.TabPage();
            this.panelFlexibleMode = new System.Windows.Forms.Panel();
            this.rdoFixedMode = new System.Windows.Forms.RadioButton();
            this.rdoFlexibleMode = new System.Windows.Forms.RadioButton();
            this.btnModeApply = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnGenerateEds = new System.Windows.Forms.Button();
            this.panelEthernetIpStatus.SuspendLayout();
            this.tabCtlMode.SuspendLayout();
            this.tabPageFixedMode.SuspendLayout();
            this.tabPageFlexibleMode.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelFixedMode
            // 
            this.panelFixedMode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelFixedMode.Location = new System.Drawing.Point(3, 3);
            this.panelFixedMode.Name = "panelFixedMode";
            this.panelFixedMode.Size = new System.Drawing.Size(562, 330);
            this.panelFixedMode.TabIndex = 4;
            // 
            // panelEthernetIpStatus
            // 
            this.panelEthernetIpStatus.Controls.Add(this.txtFlexibleModeStatus);
            this.panelEthernetIpStatus.Controls.Add(this.label3);
            this.panelEthernetIpStatus.Controls.Add(this.btnUpdateJsonToDevice);
            this.panelEthernetIpStatus.Controls.Add(this.btnCheckTopology);
            this.panelEthernetIpStatus.Location = new System.Drawing.Point(6, 6);
            this.panelEthernetIpStatus.Name = "panelEthernetIpStatus";
            this.panelEthernetIpStatus.Size = new System.Drawing.Size(558, 44);
            this.panelEthernetIpStatus.TabIndex = 5;
            // 
            // txtFlexibleModeStatus
            // 
            this.txtFlexibleModeStatus.Enabled = false;
            this.txtFlexibleModeStatus.Location = new System.Drawing.Point(102, 10);
            this.txtFlexibleModeStatus.Name = "txtFlexibleModeStatus";
            this.txtFlexibleModeStatus.Size = new System.Drawing.Size(103, 22);
            this.txtFlexibleModeStatus.TabIndex = 13;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 15);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(84, 12);
            this.label3.TabIndex = 12;
            this.label3.Text = "Topology Status:";
            // 
            // btnUpdateJsonToDevice
            // 
            this.btnUpdateJsonToDevice.Location = new System.Drawing.Point(326, 10);
            this.btnUpdateJsonToDevice.Name = "btnUpdateJsonToDevice";
            this.btnUpdateJsonToDevice.Size = new System.Drawing.Size(105, 23);
            this.btnUpdateJsonToDevice.TabIndex = 11;
            this.btnUpdateJsonToDevice.Text = "Update Topology";
            this.btnUpdateJsonToDevice.UseVisualStyleBackColor = true;
            this.btnUpdateJsonToDevice.Click += new System.EventHandler(this.btnUpdateJsonToDevice_Click);
            // 
            // btnCheckTopology
            // 
            this.btnCheckTopology.Location = new System.Drawing.Point(448, 10);
            this.btnCheckTopology.Name = "btnCheckTopology";
            this.btnCheckTopology.Size = new System.Drawing.Size(93, 23);
            this.btnCheckTopology.TabIndex = 10;
            this.btnCheckTopology.Text = "Check Topology";
            this.btnCheckTopology.UseVisualStyleBackColor = true;
            this.btnCheckTopology.Click += new System.EventHandler(this.btnCheckTopology_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(11, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 12);
            this.label1.TabIndex = 6;
            this.label1.Text = "Mode:";
            // 
            // tabCtlMode
            // 
            this.tabCtlMode.Controls.Add(this.tabPageFixedMode);
            this.tabCtlMode.Controls.Add(this.tabPageFlexibleMode);
            this.tabCtlMode.Location = new System.Drawing.Point(10, 49);
            this.tabCtlMode.Name = "tabCtlMode";
            this.tabCtlMode.SelectedIndex = 0;
            this.tabCtlMode.Size = new System.Drawing.Size(576, 362);
            this.tabCtlMode.TabIndex = 8;
            this.tabCtlMode.SelectedIndexChanged += new System.EventHandler(this.tabCtlMode_SelectedIndexChanged);
            // 
            // tabPageFixedMode
            // 
            this.tabPageFixedMode.Controls.Add(this.panelFixedMode);
            this.tabPageFixedMode.Location = new System.Drawing.Point(4, 22);
            this.tabPageFixedMode.Name = "tabPageFixedMode";
            this.tabPageFixedMode.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageFixedMode.Size = new System.Drawing.Size(568, 336);
            this.tabPageFixedMode.TabIndex = 0;
            this.tabPageFixedMode.Text = "tabPageFixedMode";
            this.tabPageFixedMode.UseVisualStyleBackColor = true;
            // 
            // tabPageFlexibleMode
            // 
            this.tabPageFlexibleMode.Controls.Add(this.panelFlexibleMode);
            this.tabPageFlexibleMode.Controls.Add(this.panelEthernetIpStatus);
            this.tabPageFlexibleMode.Location = new System.Drawing.Point(4, 22);
            this.tabPageFlexibleMode.Name = "tabPageFlexibleMode";
            this.tabPageFlexibleMode.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageFlexibleMode.Size = new System.Drawing.Size(568, 336);
            this.tabPageFlexibleMode.TabIndex = 1;
            this.tabPageFlexibleMode.Text = "tabPageFlexibleMode";
            this.tabPageFlexibleMode.UseVisualStyleBackColor = true;
            // 
            // panelFlexibleMode
            // 
            this.panelFlexibleMode.Location = new System.Drawing.Point(6, 57);
            this.panelFlexibleMode.Name = "panelFlexibleMode";
            this.panelFlexibleMode.Size = new System.Drawing.Size(558, 273);
            this.panelFlexibleMode.TabIndex = 6;
            // 
            // rdoFixedMode
            // 
            this.rdoFixedMode.AutoSize = true;
            this.rdoFixedMode.Checked = true;
            this.rdoFixedMode.Location = new System.Drawing.Point(53, 18);
            this.rdoFixedMode.Name = "rdoFixedMode";
            this.rdoFixedMode.Size = new System.Drawing.Size(79, 16);
            this.rdoFixedMode.TabIndex = 9;
            this.rdoFixedMode.TabStop = true;
            this.rdoFixedMode.Text = FixedModeText;
            this.rdoFixedMode.UseVisualStyleBackColor = true;
            // 
            // rdoFlexibleMode
            // 
            this.rdoFlexibleMode.AutoSize = true;
            this.rdoFlexibleMode.Location = new System.Drawing.Point(144, 18);
            this.rdoFlexibleMode.Name = "rdoFlexibleMode";
            this.rdoFlexibleMode.Size = new System.Drawing.Size(90, 16);
            this.rdoFlexibleMode.TabIndex = 9;
            this.rdoFlexibleMode.Text = FlexibleModeText;
            this.rdoFlexibleMode.UseVisualStyleBackColor = true;
            // 
            // btnModeApply
            // 
            this.btnModeApply.Location = new System.Drawing.Point(476, 11);
            this.btnModeApply.Name = "btnModeApply";
            this.btnModeApply.Size = new System.Drawing.Size(75, 23);
            this.btnModeApply.TabIndex = 10;
            this.btnModeApply.Text = "Apply";
            this.btnModeApply.UseVisualStyleBackColor = true;
            this.btnModeApply.Click += new System.EventHandler(this.btnModeApply_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnModeApply);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.rdoFlexibleMode);
            this.groupBox1.Controls.Add(this.rdoFixedMode);
            this.groupBox1.Location = new System.Drawing.Point(10, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(572, 41);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Setting";
            // 
            // btnGenerateEds
            // 
            this.btnGenerateEds.Location = new System.Drawing.Point(486, 417);
            this.btnGenerateEds.Name = "btnGenerateEds";
            this.btnGenerateEds.Size = new System.Drawing.Size(93, 25);
            this.btnGenerateEds.TabIndex = 0;
            this.btnGenerateEds.Text = "Generate EDS";
            this.btnGenerateEds.UseVisualStyleBackColor = true;
            this.btnGenerateEds.Click += new System.EventHandler(this.btnGenerateEds_Click);
            // 
            // EthernetIpMappingView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.btnGenerateEds);
            this.Controls.Add(this.tabCtlMode);
            this.Controls.Add(this.groupBox1);
            this.Name = "EthernetIpMappingView";
            this.Size = new System.Drawing.Size(600, 453);
            this.Load += new System.EventHandler(this.EthernetIpMapping_Load);
            this.panelEthernetIpStatus.ResumeLayout(false);
            this.panelEthernetIpStatus.PerformLayout();
            this.tabCtlMode.ResumeLayout(false);
            this.tabPageFixedMode.ResumeLayout(false);
            this.tabPageFlexibleMode.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panelFixedMode;
        private System.Windows.Forms.Panel panelEthernetIpStatus;
        private System.Windows.Forms.TextBox txtFlexibleModeStatus;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnUpdateJsonToDevice;
        private System.Windows.Forms.Button btnCheckTopology;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TabControl tabCtlMode;
        private System.Windows.Forms.TabPage tabPageFixedMode;
        private System.Windows.Forms.TabPage tabPageFlexibleMode;
        private System.Windows.Forms.Panel panelFlexibleMode;
        private System.Windows.Forms.RadioButton rdoFixedMode;
        private System.Windows.Forms.RadioButton rdoFlexibleMode;
        private System.Windows.Forms.Button btnModeApply;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnGenerateEds;
    }
}
