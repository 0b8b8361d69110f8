namespace Advantech.EdgeHub
{
    partial class FormEdgeHubAssociateDevice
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.dgvDeviceInfo = new System.Windows.Forms.DataGridView();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.pnlMqtt = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.cbxMqttClientIdx = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.dgvDeviceInfo)).BeginInit();
            this.pnlMqtt.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvDeviceInfo
            // 
            this.dgvDeviceInfo.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvDeviceInfo.Location = new System.Drawing.Point(1, 0);
            this.dgvDeviceInfo.Name = "dgvDeviceInfo";
            this.dgvDeviceInfo.RowHeadersWidth = 51;
            this.dgvDeviceInfo.RowTemplate.Height = 24;
            this.dgvDeviceInfo.Size = new System.Drawing.Size(498, 201);
            this.dgvDeviceInfo.TabIndex = 1;
            // 
            // btnOk
            // 
            this.btnOk.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOk.Location = new System.Drawing.Point(311, 228);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "Associate";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnClose
            // 
            this.btnClose.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnClose.Location = new System.Drawing.Point(413, 228);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "Cancel";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // pnlMqtt
            // 
            this.pnlMqtt.Controls.Add(this.label1);
            this.pnlMqtt.Controls.Add(this.cbxMqttClientIdx);
            this.pnlMqtt.Location = new System.Drawing.Point(1, 207);
            this.pnlMqtt.Name = "pnlMqtt";
            this.pnlMqtt.Size = new System.Drawing.Size(261, 53);
            this.pnlMqtt.TabIndex = 19;
            this.pnlMqtt.Visible = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(3, 25);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(96, 14);
            this.label1.TabIndex = 8;
            this.label1.Text = "MQTT Client Index:";
            // 
            // cbxMqttClientIdx
            // 
            this.cbxMqttClientIdx.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxMqttClientIdx.Font = new System.Drawing.Font("Arial Narrow", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxMqttClientIdx.FormattingEnabled = true;
            this.cbxMqttClientIdx.Location = new System.Drawing.Point(101, 22);
            this.cbxMqttClientIdx.Name = "cbxMqttClientIdx";
            this.cbxMqttClientIdx.Size = new System.Drawing.Size(131, 23);
            this.cbxMqttClientIdx.TabIndex = 16;
            // 
            // FormEdgeHubAssociateDevice
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(500, 263);
            this.ControlBox = false;
            this.Controls.Add(this.pnlMqtt);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.dgvDeviceInfo);
            this.Name = "FormEdgeHubAssociateDevice";
            this.Text = "Device Search";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormEdgeHubAssociateDevice_FormClosing);
            this.Shown += new System.EventHandler(this.FormEdgeHubAssociateDevice_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.dgvDeviceInfo)).EndInit();
            this.pnlMqtt.ResumeLayout(false);
            this.pnlMqtt.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.DataGridView dgvDeviceInfo;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Panel pnlMqtt;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbxMqttClientIdx;
    }
}
