namespace Advantech.EdgeHub
{
    partial class FormEdgeHubCreateDevice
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormEdgeHubCreateDevice));
            this.btnSelectImage = new System.Windows.Forms.Button();
            this.txbImagePath = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtDeviceName = new System.Windows.Forms.TextBox();
            this.btnBind = new System.Windows.Forms.Button();
            this.gbxX509Enable = new System.Windows.Forms.GroupBox();
            this.rdoX509Disable = new System.Windows.Forms.RadioButton();
            this.rdoX509Enable = new System.Windows.Forms.RadioButton();
            this.cbxMqttClientIdx = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pbxImageInfo = new System.Windows.Forms.PictureBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pnlX509 = new System.Windows.Forms.Panel();
            this.pnlMqtt = new System.Windows.Forms.Panel();
            this.pnlDevicePhoto = new System.Windows.Forms.Panel();
            this.gbxX509Enable.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxImageInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.pnlX509.SuspendLayout();
            this.pnlMqtt.SuspendLayout();
            this.pnlDevicePhoto.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnSelectImage
            // 
            this.btnSelectImage.Location = new System.Drawing.Point(265, 23);
            this.btnSelectImage.Margin = new System.Windows.Forms.Padding(4);
            this.btnSelectImage.Name = "btnSelectImage";
            this.btnSelectImage.Size = new System.Drawing.Size(88, 29);
            this.btnSelectImage.TabIndex = 10;
            this.btnSelectImage.Text = "Select";
            this.btnSelectImage.UseVisualStyleBackColor = true;
            this.btnSelectImage.Click += new System.EventHandler(this.btnSelectImage_Click);
            // 
            // txbImagePath
            // 
            this.txbImagePath.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txbImagePath.Location = new System.Drawing.Point(54, 28);
            this.txbImagePath.Margin = new System.Windows.Forms.Padding(4);
            this.txbImagePath.Name = "txbImagePath";
            this.txbImagePath.ReadOnly = true;
            this.txbImagePath.Size = new System.Drawing.Size(194, 21);
            this.txbImagePath.TabIndex = 9;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label9.Location = new System.Drawing.Point(57, 11);
            this.label9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(134, 15);
            this.label9.TabIndex = 8;
            this.label9.Text = "Device Photo(optional):";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(60, 41);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(84, 15);
            this.label2.TabIndex = 0;
            this.label2.Text = "Device Name:";
            // 
            // txtDeviceName
            // 
            this.txtDeviceName.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDeviceName.Location = new System.Drawing.Point(55, 60);
            this.txtDeviceName.Margin = new System.Windows.Forms.Padding(4);
            this.txtDeviceName.MaxLength = 32;
            this.txtDeviceName.Name = "txtDeviceName";
            this.txtDeviceName.Size = new System.Drawing.Size(196, 21);
            this.txtDeviceName.TabIndex = 11;
            this.txtDeviceName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtDeviceName_KeyPress);
            // 
            // btnBind
            // 
            this.btnBind.Location = new System.Drawing.Point(268, 241);
            this.btnBind.Margin = new System.Windows.Forms.Padding(4);
            this.btnBind.Name = "btnBind";
            this.btnBind.Size = new System.Drawing.Size(88, 29);
            this.btnBind.TabIndex = 10;
            this.btnBind.Text = "Bind";
            this.btnBind.UseVisualStyleBackColor = true;
            this.btnBind.Click += new System.EventHandler(this.btnBind_Click);
            // 
            // gbxX509Enable
            // 
            this.gbxX509Enable.Controls.Add(this.rdoX509Disable);
            this.gbxX509Enable.Controls.Add(this.rdoX509Enable);
            this.gbxX509Enable.Location = new System.Drawing.Point(53, 7);
            this.gbxX509Enable.Name = "gbxX509Enable";
            this.gbxX509Enable.Size = new System.Drawing.Size(200, 36);
            this.gbxX509Enable.TabIndex = 14;
            this.gbxX509Enable.TabStop = false;
            this.gbxX509Enable.Text = "X509";
            // 
            // rdoX509Disable
            // 
            this.rdoX509Disable.AutoSize = true;
            this.rdoX509Disable.Checked = true;
            this.rdoX509Disable.Location = new System.Drawing.Point(94, 14);
            this.rdoX509Disable.Name = "rdoX509Disable";
            this.rdoX509Disable.Size = new System.Drawing.Size(68, 19);
            this.rdoX509Disable.TabIndex = 0;
            this.rdoX509Disable.TabStop = true;
            this.rdoX509Disable.Text = "Disable";
            this.rdoX509Disable.UseVisualStyleBackColor = true;
            // 
            // rdoX509Enable
            // 
            this.rdoX509Enable.AutoSize = true;
            this.rdoX509Enable.Location = new System.Drawing.Point(15, 14);
            this.rdoX509Enable.Name = "rdoX509Enable";
            this.rdoX509Enable.Size = new System.Drawing.Size(64, 19);
            this.rdoX509Enable.TabIndex = 0;
            this.rdoX509Enable.Text = "Enable";
            this.rdoX509Enable.UseVisualStyleBackColor = true;
            // 
            // cbxMqttClientIdx
            // 
            this.cbxMqttClientIdx.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxMqttClientIdx.FormattingEnabled = true;
            this.cbxMqttClientIdx.Location = new System.Drawing.Point(53, 25);
            this.cbxMqttClientIdx.Name = "cbxMqttClientIdx";
            this.cbxMqttClientIdx.Size = new System.Drawing.Size(194, 23);
            this.cbxMqttClientIdx.TabIndex = 16;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(56, 7);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(106, 15);
            this.label1.TabIndex = 8;
            this.label1.Text = "MQTT Client Index";
            // 
            // pictureBox4
            // 
            this.pictureBox4.Image = global::Advantech.Cloud.Properties.Resources.mqttClient;
            this.pictureBox4.Location = new System.Drawing.Point(9, 16);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(32, 32);
            this.pictureBox4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox4.TabIndex = 15;
            this.pictureBox4.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::Advantech.Cloud.Properties.Resources.x509;
            this.pictureBox1.Location = new System.Drawing.Point(9, 9);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(32, 32);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 15;
            this.pictureBox1.TabStop = false;
            // 
            // pbxImageInfo
            // 
            this.pbxImageInfo.Image = ((System.Drawing.Image)(resources.GetObject("pbxImageInfo.Image")));
            this.pbxImageInfo.Location = new System.Drawing.Point(226, 7);
            this.pbxImageInfo.Name = "pbxImageInfo";
            this.pbxImageInfo.Size = new System.Drawing.Size(22, 19);
            this.pbxImageInfo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbxImageInfo.TabIndex = 13;
            this.pbxImageInfo.TabStop = false;
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox3.Image")));
            this.pictureBox3.Location = new System.Drawing.Point(9, 20);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(32, 32);
            this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox3.TabIndex = 12;
            this.pictureBox3.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(12, 49);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(32, 32);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox2.TabIndex = 12;
            this.pictureBox2.TabStop = false;
            // 
            // pnlX509
            // 
            this.pnlX509.Controls.Add(this.pictureBox1);
            this.pnlX509.Controls.Add(this.gbxX509Enable);
            this.pnlX509.Location = new System.Drawing.Point(3, 159);
            this.pnlX509.Name = "pnlX509";
            this.pnlX509.Size = new System.Drawing.Size(262, 53);
            this.pnlX509.TabIndex = 17;
            // 
            // pnlMqtt
            // 
            this.pnlMqtt.Controls.Add(this.label1);
            this.pnlMqtt.Controls.Add(this.pictureBox4);
            this.pnlMqtt.Controls.Add(this.cbxMqttClientIdx);
            this.pnlMqtt.Location = new System.Drawing.Point(3, 218);
            this.pnlMqtt.Name = "pnlMqtt";
            this.pnlMqtt.Size = new System.Drawing.Size(262, 53);
            this.pnlMqtt.TabIndex = 18;
            // 
            // pnlDevicePhoto
            // 
            this.pnlDevicePhoto.Controls.Add(this.pbxImageInfo);
            this.pnlDevicePhoto.Controls.Add(this.pictureBox3);
            this.pnlDevicePhoto.Controls.Add(this.txbImagePath);
            this.pnlDevicePhoto.Controls.Add(this.label9);
            this.pnlDevicePhoto.Controls.Add(this.btnSelectImage);
            this.pnlDevicePhoto.Location = new System.Drawing.Point(3, 90);
            this.pnlDevicePhoto.Name = "pnlDevicePhoto";
            this.pnlDevicePhoto.Size = new System.Drawing.Size(364, 63);
            this.pnlDevicePhoto.TabIndex = 19;
            // 
            // FormEdgeHubCreateDevice
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(373, 278);
            this.Controls.Add(this.pnlDevicePhoto);
            this.Controls.Add(this.pnlMqtt);
            this.Controls.Add(this.pnlX509);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.txtDeviceName);
            this.Controls.Add(this.btnBind);
            this.Controls.Add(this.label2);
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "FormEdgeHubCreateDevice";
            this.Text = "Bind to EdgeHub";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormEdgeHubCreateDevice_FormClosed);
            this.gbxX509Enable.ResumeLayout(false);
            this.gbxX509Enable.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxImageInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.pnlX509.ResumeLayout(false);
            this.pnlMqtt.ResumeLayout(false);
            this.pnlMqtt.PerformLayout();
            this.pnlDevicePhoto.ResumeLayout(false);
            this.pnlDevicePhoto.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnSelectImage;
        private System.Windows.Forms.TextBox txbImagePath;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtDeviceName;
        private System.Windows.Forms.Button btnBind;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.PictureBox pbxImageInfo;
        private System.Windows.Forms.GroupBox gbxX509Enable;
        private System.Windows.Forms.RadioButton rdoX509Disable;
        private System.Windows.Forms.RadioButton rdoX509Enable;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.ComboBox cbxMqttClientIdx;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel pnlX509;
        private System.Windows.Forms.Panel pnlMqtt;
        private System.Windows.Forms.Panel pnlDevicePhoto;
    }
}
