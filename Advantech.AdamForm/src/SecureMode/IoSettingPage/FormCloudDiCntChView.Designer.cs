namespace Advantech.AdamForm.SecureMode.IoSettingPage
{
    partial class FormCloudDiCntChView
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
            this.components = new System.ComponentModel.Container();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panelSetting = new System.Windows.Forms.Panel();
            this.cbxInvert = new System.Windows.Forms.CheckBox();
            this.panelCntSetting = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.txtCntHigh = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.txtCntLow = new System.Windows.Forms.TextBox();
            this.labelCntMin = new System.Windows.Forms.Label();
            this.cbxKeepLastStatus = new System.Windows.Forms.CheckBox();
            this.cbxFilter = new System.Windows.Forms.CheckBox();
            this.buttonApplyChange = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.panelDiMode = new System.Windows.Forms.Panel();
            this.btnApplyMode = new System.Windows.Forms.Button();
            this.cbxDiMode = new System.Windows.Forms.ComboBox();
            this.labelMode = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnApplyAll = new System.Windows.Forms.Button();
            this.panelLatchVal = new System.Windows.Forms.Panel();
            this.adamLightLatch = new Advantech.Graph.AdamLight();
            this.btnClearLatch = new System.Windows.Forms.Button();
            this.lblLatchStatus = new System.Windows.Forms.Label();
            this.panelFreqVal = new System.Windows.Forms.Panel();
            this.label9 = new System.Windows.Forms.Label();
            this.txtFreqVal = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.panelCntVal = new System.Windows.Forms.Panel();
            this.btnCounterClear = new System.Windows.Forms.Button();
            this.btnCounterStart = new System.Windows.Forms.Button();
            this.txtCntValue = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.panelDiVal = new System.Windows.Forms.Panel();
            this.adamLightDi = new Advantech.Graph.AdamLight();
            this.label2 = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.panel1.SuspendLayout();
            this.panelSetting.SuspendLayout();
            this.panelCntSetting.SuspendLayout();
            this.panelDiMode.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panelLatchVal.SuspendLayout();
            this.panelFreqVal.SuspendLayout();
            this.panelCntVal.SuspendLayout();
            this.panelDiVal.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panelSetting);
            this.panel1.Controls.Add(this.panelDiMode);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panel1.Location = new System.Drawing.Point(9, 41);
            this.panel1.Margin = new System.Windows.Forms.Padding(2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(563, 275);
            this.panel1.TabIndex = 20;
            // 
            // panelSetting
            // 
            this.panelSetting.Controls.Add(this.cbxInvert);
            this.panelSetting.Controls.Add(this.panelCntSetting);
            this.panelSetting.Controls.Add(this.buttonApplyChange);
            this.panelSetting.Controls.Add(this.label4);
            this.panelSetting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelSetting.Location = new System.Drawing.Point(0, 47);
            this.panelSetting.Margin = new System.Windows.Forms.Padding(2);
            this.panelSetting.Name = "panelSetting";
            this.panelSetting.Size = new System.Drawing.Size(445, 228);
            this.panelSetting.TabIndex = 12;
            this.panelSetting.Visible = false;
            // 
            // cbxInvert
            // 
            this.cbxInvert.Location = new System.Drawing.Point(100, 11);
            this.cbxInvert.Margin = new System.Windows.Forms.Padding(2);
            this.cbxInvert.Name = "cbxInvert";
            this.cbxInvert.Size = new System.Drawing.Size(160, 23);
            this.cbxInvert.TabIndex = 3;
            this.cbxInvert.Text = "Invert signal";
            // 
            // panelCntSetting
            // 
            this.panelCntSetting.BackColor = System.Drawing.Color.SkyBlue;
            this.panelCntSetting.Controls.Add(this.label5);
            this.panelCntSetting.Controls.Add(this.txtCntHigh);
            this.panelCntSetting.Controls.Add(this.label7);
            this.panelCntSetting.Controls.Add(this.label6);
            this.panelCntSetting.Controls.Add(this.txtCntLow);
            this.panelCntSetting.Controls.Add(this.labelCntMin);
            this.panelCntSetting.Controls.Add(this.cbxKeepLastStatus);
            this.panelCntSetting.Controls.Add(this.cbxFilter);
            this.panelCntSetting.Location = new System.Drawing.Point(92, 47);
            this.panelCntSetting.Margin = new System.Windows.Forms.Padding(2);
            this.panelCntSetting.Name = "panelCntSetting";
            this.panelCntSetting.Size = new System.Drawing.Size(344, 178);
            this.panelCntSetting.TabIndex = 0;
            this.panelCntSetting.Visible = false;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(281, 102);
            this.label5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(59, 24);
            this.label5.TabIndex = 1;
            this.label5.Text = "0.1 ms";
            // 
            // txtCntHigh
            // 
            this.txtCntHigh.Location = new System.Drawing.Point(191, 102);
            this.txtCntHigh.Margin = new System.Windows.Forms.Padding(2);
            this.txtCntHigh.MaxLength = 10;
            this.txtCntHigh.Name = "txtCntHigh";
            this.txtCntHigh.Size = new System.Drawing.Size(85, 20);
            this.txtCntHigh.TabIndex = 7;
            this.txtCntHigh.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtInt_KeyPress);
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(11, 102);
            this.label7.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(173, 24);
            this.label7.TabIndex = 3;
            this.label7.Text = "Minimum high signal width";
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(281, 70);
            this.label6.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(59, 23);
            this.label6.TabIndex = 4;
            this.label6.Text = "0.1 ms";
            // 
            // txtCntLow
            // 
            this.txtCntLow.Location = new System.Drawing.Point(191, 70);
            this.txtCntLow.Margin = new System.Windows.Forms.Padding(2);
            this.txtCntLow.MaxLength = 10;
            this.txtCntLow.Name = "txtCntLow";
            this.txtCntLow.Size = new System.Drawing.Size(85, 20);
            this.txtCntLow.TabIndex = 6;
            this.txtCntLow.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtInt_KeyPress);
            // 
            // labelCntMin
            // 
            this.labelCntMin.Location = new System.Drawing.Point(11, 70);
            this.labelCntMin.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelCntMin.Name = "labelCntMin";
            this.labelCntMin.Size = new System.Drawing.Size(173, 23);
            this.labelCntMin.TabIndex = 6;
            this.labelCntMin.Text = "Minimum low signal width";
            // 
            // cbxKeepLastStatus
            // 
            this.cbxKeepLastStatus.Location = new System.Drawing.Point(8, 12);
            this.cbxKeepLastStatus.Margin = new System.Windows.Forms.Padding(2);
            this.cbxKeepLastStatus.Name = "cbxKeepLastStatus";
            this.cbxKeepLastStatus.Size = new System.Drawing.Size(189, 24);
            this.cbxKeepLastStatus.TabIndex = 5;
            this.cbxKeepLastStatus.Text = "Keep Last Status";
            // 
            // cbxFilter
            // 
            this.cbxFilter.Location = new System.Drawing.Point(8, 41);
            this.cbxFilter.Margin = new System.Windows.Forms.Padding(2);
            this.cbxFilter.Name = "cbxFilter";
            this.cbxFilter.Size = new System.Drawing.Size(189, 24);
            this.cbxFilter.TabIndex = 5;
            this.cbxFilter.Text = "Enable digital filter";
            this.cbxFilter.CheckedChanged += new System.EventHandler(this.cbxFilter_CheckStateChanged);
            // 
            // buttonApplyChange
            // 
            this.buttonApplyChange.Location = new System.Drawing.Point(333, 8);
            this.buttonApplyChange.Margin = new System.Windows.Forms.Padding(2);
            this.buttonApplyChange.Name = "buttonApplyChange";
            this.buttonApplyChange.Size = new System.Drawing.Size(103, 31);
            this.buttonApplyChange.TabIndex = 9;
            this.buttonApplyChange.Text = "Apply change";
            this.buttonApplyChange.Click += new System.EventHandler(this.buttonApplyChange_Click);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(16, 16);
            this.label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(68, 23);
            this.label4.TabIndex = 3;
            this.label4.Text = "Setting:";
            // 
            // panelDiMode
            // 
            this.panelDiMode.BackColor = System.Drawing.Color.SkyBlue;
            this.panelDiMode.Controls.Add(this.btnApplyMode);
            this.panelDiMode.Controls.Add(this.cbxDiMode);
            this.panelDiMode.Controls.Add(this.labelMode);
            this.panelDiMode.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelDiMode.Location = new System.Drawing.Point(0, 0);
            this.panelDiMode.Margin = new System.Windows.Forms.Padding(2);
            this.panelDiMode.Name = "panelDiMode";
            this.panelDiMode.Size = new System.Drawing.Size(445, 47);
            this.panelDiMode.TabIndex = 10;
            // 
            // btnApplyMode
            // 
            this.btnApplyMode.BackColor = System.Drawing.SystemColors.Control;
            this.btnApplyMode.Location = new System.Drawing.Point(334, 8);
            this.btnApplyMode.Margin = new System.Windows.Forms.Padding(2);
            this.btnApplyMode.Name = "btnApplyMode";
            this.btnApplyMode.Size = new System.Drawing.Size(103, 31);
            this.btnApplyMode.TabIndex = 2;
            this.btnApplyMode.Text = "Apply mode";
            this.btnApplyMode.UseVisualStyleBackColor = false;
            this.btnApplyMode.Click += new System.EventHandler(this.btnApplyMode_Click);
            // 
            // cbxDiMode
            // 
            this.cbxDiMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxDiMode.Location = new System.Drawing.Point(100, 14);
            this.cbxDiMode.Margin = new System.Windows.Forms.Padding(2);
            this.cbxDiMode.Name = "cbxDiMode";
            this.cbxDiMode.Size = new System.Drawing.Size(144, 22);
            this.cbxDiMode.TabIndex = 1;
            this.cbxDiMode.SelectedIndexChanged += new System.EventHandler(this.cbxDiMode_SelectedIndexChanged);
            // 
            // labelMode
            // 
            this.labelMode.Location = new System.Drawing.Point(16, 16);
            this.labelMode.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelMode.Name = "labelMode";
            this.labelMode.Size = new System.Drawing.Size(78, 23);
            this.labelMode.TabIndex = 2;
            this.labelMode.Text = "DI mode:";
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.btnApplyAll);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel2.Location = new System.Drawing.Point(445, 0);
            this.panel2.Margin = new System.Windows.Forms.Padding(2);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(118, 275);
            this.panel2.TabIndex = 0;
            // 
            // btnApplyAll
            // 
            this.btnApplyAll.Location = new System.Drawing.Point(8, 8);
            this.btnApplyAll.Margin = new System.Windows.Forms.Padding(2);
            this.btnApplyAll.Name = "btnApplyAll";
            this.btnApplyAll.Size = new System.Drawing.Size(103, 31);
            this.btnApplyAll.TabIndex = 8;
            this.btnApplyAll.Text = "Apply to all";
            this.btnApplyAll.UseVisualStyleBackColor = true;
            this.btnApplyAll.Click += new System.EventHandler(this.btnApplyAll_Click);
            // 
            // panelLatchVal
            // 
            this.panelLatchVal.BackColor = System.Drawing.Color.SkyBlue;
            this.panelLatchVal.Controls.Add(this.adamLightLatch);
            this.panelLatchVal.Controls.Add(this.btnClearLatch);
            this.panelLatchVal.Controls.Add(this.lblLatchStatus);
            this.panelLatchVal.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelLatchVal.Location = new System.Drawing.Point(9, 440);
            this.panelLatchVal.Margin = new System.Windows.Forms.Padding(2);
            this.panelLatchVal.Name = "panelLatchVal";
            this.panelLatchVal.Size = new System.Drawing.Size(563, 55);
            this.panelLatchVal.TabIndex = 15;
            this.panelLatchVal.Visible = false;
            // 
            // adamLightLatch
            // 
            this.adamLightLatch.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLightLatch.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLightLatch.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLightLatch.Location = new System.Drawing.Point(124, 16);
            this.adamLightLatch.Margin = new System.Windows.Forms.Padding(2);
            this.adamLightLatch.Name = "adamLightLatch";
            this.adamLightLatch.Registration = "";
            this.adamLightLatch.Size = new System.Drawing.Size(26, 23);
            this.adamLightLatch.Style = default(Advantech.Graph.LightStyle);
            this.adamLightLatch.TabIndex = 0;
            this.adamLightLatch.Value = false;
            // 
            // btnClearLatch
            // 
            this.btnClearLatch.BackColor = System.Drawing.SystemColors.Control;
            this.btnClearLatch.Location = new System.Drawing.Point(334, 12);
            this.btnClearLatch.Margin = new System.Windows.Forms.Padding(2);
            this.btnClearLatch.Name = "btnClearLatch";
            this.btnClearLatch.Size = new System.Drawing.Size(103, 31);
            this.btnClearLatch.TabIndex = 10;
            this.btnClearLatch.Text = "Clear latch";
            this.btnClearLatch.UseVisualStyleBackColor = false;
            this.btnClearLatch.Click += new System.EventHandler(this.btnClearLatch_Click);
            // 
            // lblLatchStatus
            // 
            this.lblLatchStatus.Location = new System.Drawing.Point(16, 16);
            this.lblLatchStatus.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblLatchStatus.Name = "lblLatchStatus";
            this.lblLatchStatus.Size = new System.Drawing.Size(101, 23);
            this.lblLatchStatus.TabIndex = 2;
            this.lblLatchStatus.Text = "Latch status:";
            // 
            // panelFreqVal
            // 
            this.panelFreqVal.BackColor = System.Drawing.Color.SkyBlue;
            this.panelFreqVal.Controls.Add(this.label9);
            this.panelFreqVal.Controls.Add(this.txtFreqVal);
            this.panelFreqVal.Controls.Add(this.label8);
            this.panelFreqVal.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelFreqVal.Location = new System.Drawing.Point(9, 502);
            this.panelFreqVal.Margin = new System.Windows.Forms.Padding(2);
            this.panelFreqVal.Name = "panelFreqVal";
            this.panelFreqVal.Size = new System.Drawing.Size(563, 55);
            this.panelFreqVal.TabIndex = 16;
            this.panelFreqVal.Visible = false;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(268, 16);
            this.label9.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(34, 23);
            this.label9.TabIndex = 0;
            this.label9.Text = "Hz";
            // 
            // txtFreqVal
            // 
            this.txtFreqVal.Location = new System.Drawing.Point(152, 16);
            this.txtFreqVal.Margin = new System.Windows.Forms.Padding(2);
            this.txtFreqVal.Name = "txtFreqVal";
            this.txtFreqVal.ReadOnly = true;
            this.txtFreqVal.Size = new System.Drawing.Size(102, 20);
            this.txtFreqVal.TabIndex = 1;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(16, 16);
            this.label8.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(126, 23);
            this.label8.TabIndex = 2;
            this.label8.Text = "Frequency value:";
            // 
            // lblTitle
            // 
            this.lblTitle.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(9, 7);
            this.lblTitle.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(563, 23);
            this.lblTitle.TabIndex = 18;
            this.lblTitle.Text = "ADAM-60XX DI-X setting";
            // 
            // panelCntVal
            // 
            this.panelCntVal.BackColor = System.Drawing.Color.SkyBlue;
            this.panelCntVal.Controls.Add(this.btnCounterClear);
            this.panelCntVal.Controls.Add(this.btnCounterStart);
            this.panelCntVal.Controls.Add(this.txtCntValue);
            this.panelCntVal.Controls.Add(this.label3);
            this.panelCntVal.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelCntVal.Location = new System.Drawing.Point(9, 380);
            this.panelCntVal.Margin = new System.Windows.Forms.Padding(2);
            this.panelCntVal.Name = "panelCntVal";
            this.panelCntVal.Size = new System.Drawing.Size(563, 55);
            this.panelCntVal.TabIndex = 17;
            this.panelCntVal.Visible = false;
            // 
            // btnCounterClear
            // 
            this.btnCounterClear.BackColor = System.Drawing.SystemColors.Control;
            this.btnCounterClear.Location = new System.Drawing.Point(454, 12);
            this.btnCounterClear.Margin = new System.Windows.Forms.Padding(2);
            this.btnCounterClear.Name = "btnCounterClear";
            this.btnCounterClear.Size = new System.Drawing.Size(103, 31);
            this.btnCounterClear.TabIndex = 0;
            this.btnCounterClear.Text = "Clear";
            this.btnCounterClear.UseVisualStyleBackColor = false;
            this.btnCounterClear.Click += new System.EventHandler(this.btnCounterClear_Click);
            // 
            // btnCounterStart
            // 
            this.btnCounterStart.BackColor = System.Drawing.SystemColors.Control;
            this.btnCounterStart.Location = new System.Drawing.Point(334, 12);
            this.btnCounterStart.Margin = new System.Windows.Forms.Padding(2);
            this.btnCounterStart.Name = "btnCounterStart";
            this.btnCounterStart.Size = new System.Drawing.Size(103, 31);
            this.btnCounterStart.TabIndex = 1;
            this.btnCounterStart.Text = "Start";
            this.btnCounterStart.UseVisualStyleBackColor = false;
            this.btnCounterStart.Click += new System.EventHandler(this.btnCounterStart_Click);
            // 
            // txtCntValue
            // 
            this.txtCntValue.Location = new System.Drawing.Point(134, 16);
            this.txtCntValue.Margin = new System.Windows.Forms.Padding(2);
            this.txtCntValue.Name = "txtCntValue";
            this.txtCntValue.ReadOnly = true;
            this.txtCntValue.Size = new System.Drawing.Size(144, 20);
            this.txtCntValue.TabIndex = 2;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(16, 16);
            this.label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(110, 23);
            this.label3.TabIndex = 3;
            this.label3.Text = "Counter value:";
            // 
            // panelDiVal
            // 
            this.panelDiVal.BackColor = System.Drawing.Color.SkyBlue;
            this.panelDiVal.Controls.Add(this.adamLightDi);
            this.panelDiVal.Controls.Add(this.label2);
            this.panelDiVal.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelDiVal.Location = new System.Drawing.Point(9, 322);
            this.panelDiVal.Margin = new System.Windows.Forms.Padding(2);
            this.panelDiVal.Name = "panelDiVal";
            this.panelDiVal.Size = new System.Drawing.Size(563, 55);
            this.panelDiVal.TabIndex = 19;
            this.panelDiVal.Visible = false;
            // 
            // adamLightDi
            // 
            this.adamLightDi.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLightDi.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLightDi.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLightDi.Location = new System.Drawing.Point(118, 16);
            this.adamLightDi.Margin = new System.Windows.Forms.Padding(2);
            this.adamLightDi.Name = "adamLightDi";
            this.adamLightDi.Registration = "";
            this.adamLightDi.Size = new System.Drawing.Size(25, 23);
            this.adamLightDi.Style = default(Advantech.Graph.LightStyle);
            this.adamLightDi.TabIndex = 0;
            this.adamLightDi.Value = false;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(16, 16);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(84, 23);
            this.label2.TabIndex = 1;
            this.label2.Text = "DI status:";
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // FormCloudDiCntChView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(589, 575);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panelLatchVal);
            this.Controls.Add(this.panelFreqVal);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.panelCntVal);
            this.Controls.Add(this.panelDiVal);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "FormCloudDiCntChView";
            this.Text = "FormCloudDICounterSettingView";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormCloudDICntSettingView_FormClosing);
            this.Load += new System.EventHandler(this.FormCloudDICounterSettingView_Load);
            this.panel1.ResumeLayout(false);
            this.panelSetting.ResumeLayout(false);
            this.panelCntSetting.ResumeLayout(false);
            this.panelCntSetting.PerformLayout();
            this.panelDiMode.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panelLatchVal.ResumeLayout(false);
            this.panelFreqVal.ResumeLayout(false);
            this.panelFreqVal.PerformLayout();
            this.panelCntVal.ResumeLayout(false);
            this.panelCntVal.PerformLayout();
            this.panelDiVal.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panelSetting;
        private System.Windows.Forms.CheckBox cbxInvert;
        private System.Windows.Forms.Panel panelCntSetting;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtCntHigh;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtCntLow;
        private System.Windows.Forms.Label labelCntMin;
        private System.Windows.Forms.CheckBox cbxKeepLastStatus;
        private System.Windows.Forms.CheckBox cbxFilter;
        private System.Windows.Forms.Button buttonApplyChange;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel panelDiMode;
        private System.Windows.Forms.Button btnApplyMode;
        private System.Windows.Forms.ComboBox cbxDiMode;
        private System.Windows.Forms.Label labelMode;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnApplyAll;
        private System.Windows.Forms.Panel panelLatchVal;
        private Advantech.Graph.AdamLight adamLightLatch;
        private System.Windows.Forms.Button btnClearLatch;
        private System.Windows.Forms.Label lblLatchStatus;
        private System.Windows.Forms.Panel panelFreqVal;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txtFreqVal;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Panel panelCntVal;
        private System.Windows.Forms.Button btnCounterClear;
        private System.Windows.Forms.Button btnCounterStart;
        private System.Windows.Forms.TextBox txtCntValue;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panelDiVal;
        private Advantech.Graph.AdamLight adamLightDi;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Timer timer1;
    }
}
