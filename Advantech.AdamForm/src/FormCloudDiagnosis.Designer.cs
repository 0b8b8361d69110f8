namespace Advantech.AdamForm
{
    partial class FormCloudDiagnosis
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
            this.components = new System.ComponentModel.Container();
            this.btnReconnectMqtt = new System.Windows.Forms.Button();
            this.numMqttDiagInterval = new System.Windows.Forms.NumericUpDown();
            this.dvgMqttDiagInfo = new System.Windows.Forms.DataGridView();
            this.btnMqttDiagExport = new System.Windows.Forms.Button();
            this.btnMqttDiagClearTable = new System.Windows.Forms.Button();
            this.btnMqttDiagnosisStart = new System.Windows.Forms.Button();
            this.label90 = new System.Windows.Forms.Label();
            this.label89 = new System.Windows.Forms.Label();
            this.txtHeartCount = new System.Windows.Forms.TextBox();
            this.label30 = new System.Windows.Forms.Label();
            this.txtMqttDiagPollingCnt = new System.Windows.Forms.TextBox();
            this.label84 = new System.Windows.Forms.Label();
            this.txtConnState = new System.Windows.Forms.TextBox();
            this.label33 = new System.Windows.Forms.Label();
            this.label34 = new System.Windows.Forms.Label();
            this.timerCloudDiagnosis = new System.Windows.Forms.Timer(this.components);
            this.MqttInfoIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewCheckBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.numMqttDiagInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dvgMqttDiagInfo)).BeginInit();
            this.SuspendLayout();
            // 
            // btnReconnectMqtt
            // 
            this.btnReconnectMqtt.Enabled = false;
            this.btnReconnectMqtt.Location = new System.Drawing.Point(238, 18);
            this.btnReconnectMqtt.Name = "btnReconnectMqtt";
            this.btnReconnectMqtt.Size = new System.Drawing.Size(75, 23);
            this.btnReconnectMqtt.TabIndex = 84;
            this.btnReconnectMqtt.Text = "Reconnect";
            this.btnReconnectMqtt.UseVisualStyleBackColor = true;
            this.btnReconnectMqtt.Visible = false;
            this.btnReconnectMqtt.Click += new System.EventHandler(this.btnReconnectMqtt_Click);
            // 
            // numMqttDiagInterval
            // 
            this.numMqttDiagInterval.Location = new System.Drawing.Point(810, 20);
            this.numMqttDiagInterval.Maximum = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
            this.numMqttDiagInterval.Minimum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.numMqttDiagInterval.Name = "numMqttDiagInterval";
            this.numMqttDiagInterval.Size = new System.Drawing.Size(100, 22);
            this.numMqttDiagInterval.TabIndex = 83;
            this.numMqttDiagInterval.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            // 
            // dvgMqttDiagInfo
            // 
            this.dvgMqttDiagInfo.AllowUserToAddRows = false;
            this.dvgMqttDiagInfo.AllowUserToDeleteRows = false;
            this.dvgMqttDiagInfo.AllowUserToResizeRows = false;
            this.dvgMqttDiagInfo.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dvgMqttDiagInfo.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dvgMqttDiagInfo.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.MqttInfoIndex,
            this.dataGridViewCheckBoxColumn1,
            this.dataGridViewTextBoxColumn1});
            this.dvgMqttDiagInfo.Location = new System.Drawing.Point(4, 108);
            this.dvgMqttDiagInfo.Name = "dvgMqttDiagInfo";
            this.dvgMqttDiagInfo.RowHeadersVisible = false;
            this.dvgMqttDiagInfo.RowHeadersWidth = 51;
            this.dvgMqttDiagInfo.RowTemplate.Height = 24;
            this.dvgMqttDiagInfo.Size = new System.Drawing.Size(1021, 273);
            this.dvgMqttDiagInfo.TabIndex = 82;
            // 
            // btnMqttDiagExport
            // 
            this.btnMqttDiagExport.Location = new System.Drawing.Point(946, 387);
            this.btnMqttDiagExport.Name = "btnMqttDiagExport";
            this.btnMqttDiagExport.Size = new System.Drawing.Size(75, 23);
            this.btnMqttDiagExport.TabIndex = 79;
            this.btnMqttDiagExport.Text = "Export to file";
            this.btnMqttDiagExport.UseVisualStyleBackColor = true;
            this.btnMqttDiagExport.Click += new System.EventHandler(this.btnMqttDiagExport_Click);
            // 
            // btnMqttDiagClearTable
            // 
            this.btnMqttDiagClearTable.Location = new System.Drawing.Point(856, 387);
            this.btnMqttDiagClearTable.Name = "btnMqttDiagClearTable";
            this.btnMqttDiagClearTable.Size = new System.Drawing.Size(75, 23);
            this.btnMqttDiagClearTable.TabIndex = 80;
            this.btnMqttDiagClearTable.Text = "Clear Table";
            this.btnMqttDiagClearTable.UseVisualStyleBackColor = true;
            this.btnMqttDiagClearTable.Click += new System.EventHandler(this.btnMqttDiagClearTable_Click);
            // 
            // btnMqttDiagnosisStart
            // 
            this.btnMqttDiagnosisStart.Location = new System.Drawing.Point(946, 18);
            this.btnMqttDiagnosisStart.Name = "btnMqttDiagnosisStart";
            this.btnMqttDiagnosisStart.Size = new System.Drawing.Size(75, 23);
            this.btnMqttDiagnosisStart.TabIndex = 81;
            this.btnMqttDiagnosisStart.Text = "Start";
            this.btnMqttDiagnosisStart.UseVisualStyleBackColor = true;
            this.btnMqttDiagnosisStart.Click += new System.EventHandler(this.btnMqttDiagnosisStart_Click);
            // 
            // label90
            // 
            this.label90.AutoSize = true;
            this.label90.Location = new System.Drawing.Point(916, 23);
            this.label90.Name = "label90";
            this.label90.Size = new System.Drawing.Size(18, 12);
            this.label90.TabIndex = 70;
            this.label90.Text = "ms";
            // 
            // label89
            // 
            this.label89.AutoSize = true;
            this.label89.Location = new System.Drawing.Point(726, 23);
            this.label89.Name = "label89";
            this.label89.Size = new System.Drawing.Size(79, 12);
            this.label89.TabIndex = 71;
            this.label89.Text = "Polling interval:";
            // 
            // txtHeartCount
            // 
            this.txtHeartCount.Location = new System.Drawing.Point(132, 56);
            this.txtHeartCount.Name = "txtHeartCount";
            this.txtHeartCount.ReadOnly = true;
            this.txtHeartCount.Size = new System.Drawing.Size(100, 22);
            this.txtHeartCount.TabIndex = 76;
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Location = new System.Drawing.Point(5, 59);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(100, 12);
            this.label30.TabIndex = 72;
            this.label30.Text = "MQTT Heart Count:";
            // 
            // txtMqttDiagPollingCnt
            // 
            this.txtMqttDiagPollingCnt.Location = new System.Drawing.Point(89, 416);
            this.txtMqttDiagPollingCnt.Name = "txtMqttDiagPollingCnt";
            this.txtMqttDiagPollingCnt.ReadOnly = true;
            this.txtMqttDiagPollingCnt.Size = new System.Drawing.Size(932, 22);
            this.txtMqttDiagPollingCnt.TabIndex = 77;
            this.txtMqttDiagPollingCnt.Text = "1 times";
            // 
            // label84
            // 
            this.label84.AutoSize = true;
            this.label84.Location = new System.Drawing.Point(5, 419);
            this.label84.Name = "label84";
            this.label84.Size = new System.Drawing.Size(73, 12);
            this.label84.TabIndex = 73;
            this.label84.Text = "Polling Count:";
            // 
            // txtConnState
            // 
            this.txtConnState.Location = new System.Drawing.Point(132, 20);
            this.txtConnState.Name = "txtConnState";
            this.txtConnState.ReadOnly = true;
            this.txtConnState.Size = new System.Drawing.Size(100, 22);
            this.txtConnState.TabIndex = 78;
            // 
            // label33
            // 
            this.label33.AutoSize = true;
            this.label33.Location = new System.Drawing.Point(4, 23);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(122, 12);
            this.label33.TabIndex = 74;
            this.label33.Text = "MQTT Connection State:";
            // 
            // label34
            // 
            this.label34.AutoSize = true;
            this.label34.Location = new System.Drawing.Point(4, 91);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(151, 12);
            this.label34.TabIndex = 75;
            this.label34.Text = "MQTT Diagnostic Information:";
            // 
            // timerCloudDiagnosis
            // 
            this.timerCloudDiagnosis.Interval = 1000;
            this.timerCloudDiagnosis.Tick += new System.EventHandler(this.timerCloudDiagnosis_Tick);
            // 
            // MqttInfoIndex
            // 
            this.MqttInfoIndex.FillWeight = 16.16133F;
            this.MqttInfoIndex.HeaderText = "Index";
            this.MqttInfoIndex.MinimumWidth = 6;
            this.MqttInfoIndex.Name = "MqttInfoIndex";
            // 
            // dataGridViewCheckBoxColumn1
            // 
            this.dataGridViewCheckBoxColumn1.FillWeight = 51.14351F;
            this.dataGridViewCheckBoxColumn1.HeaderText = "Time";
            this.dataGridViewCheckBoxColumn1.MinimumWidth = 6;
            this.dataGridViewCheckBoxColumn1.Name = "dataGridViewCheckBoxColumn1";
            this.dataGridViewCheckBoxColumn1.ReadOnly = true;
            this.dataGridViewCheckBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewCheckBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.FillWeight = 320.2056F;
            this.dataGridViewTextBoxColumn1.HeaderText = "Information";
            this.dataGridViewTextBoxColumn1.MinimumWidth = 20;
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // FormCloudDiagnosis
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1029, 453);
            this.Controls.Add(this.btnReconnectMqtt);
            this.Controls.Add(this.numMqttDiagInterval);
            this.Controls.Add(this.dvgMqttDiagInfo);
            this.Controls.Add(this.btnMqttDiagExport);
            this.Controls.Add(this.btnMqttDiagClearTable);
            this.Controls.Add(this.btnMqttDiagnosisStart);
            this.Controls.Add(this.label90);
            this.Controls.Add(this.label89);
            this.Controls.Add(this.txtHeartCount);
            this.Controls.Add(this.label30);
            this.Controls.Add(this.txtMqttDiagPollingCnt);
            this.Controls.Add(this.label84);
            this.Controls.Add(this.txtConnState);
            this.Controls.Add(this.label33);
            this.Controls.Add(this.label34);
            this.Name = "FormCloudDiagnosis";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Diagnosis";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormCloudDiagnosis_FormClosing);
            this.Load += new System.EventHandler(this.FormCloudDiagnosis_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numMqttDiagInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dvgMqttDiagInfo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Button btnReconnectMqtt;
        private System.Windows.Forms.NumericUpDown numMqttDiagInterval;
        private System.Windows.Forms.DataGridView dvgMqttDiagInfo;
        private System.Windows.Forms.Button btnMqttDiagExport;
        private System.Windows.Forms.Button btnMqttDiagClearTable;
        private System.Windows.Forms.Button btnMqttDiagnosisStart;
        private System.Windows.Forms.Label label90;
        private System.Windows.Forms.Label label89;
        private System.Windows.Forms.TextBox txtHeartCount;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.TextBox txtMqttDiagPollingCnt;
        private System.Windows.Forms.Label label84;
        private System.Windows.Forms.TextBox txtConnState;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.Timer timerCloudDiagnosis;
        private System.Windows.Forms.DataGridViewTextBoxColumn MqttInfoIndex;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewCheckBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
    }
}
