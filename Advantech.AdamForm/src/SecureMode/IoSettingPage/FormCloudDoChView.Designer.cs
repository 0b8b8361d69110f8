namespace Advantech.AdamForm.SecureMode.IoSettingPage
{
    partial class FormCloudDoChView
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panelSetting;
        private System.Windows.Forms.Panel panelDelaySetting;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox txtDelayTime;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Panel panelPulseSetting;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtPulseDuty;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtPulseFreq;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtPulseHigh;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtPulseLow;
        private System.Windows.Forms.Label labelCntMin;
        private System.Windows.Forms.Button buttonApplyChange;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel panelDoMode;
        private System.Windows.Forms.Button btnApplyMode;
        private System.Windows.Forms.ComboBox cbxDoMode;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button buttonApplyToAllSetting;
        private System.Windows.Forms.Panel panelPulseVal;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox txtPulseCount;
        private System.Windows.Forms.Button btnPulseStop;
        private System.Windows.Forms.RadioButton radbtnFixed;
        private System.Windows.Forms.RadioButton radbtnContinue;
        private System.Windows.Forms.Button btnPulseStart;
        private System.Windows.Forms.TextBox txtPulseValue;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Panel panelDoVal;
        private System.Windows.Forms.GroupBox gbxDoKLV;
        private System.Windows.Forms.Button btnApplyKLVAll;
        private System.Windows.Forms.CheckBox chbxDoKlv;
        private System.Windows.Forms.Button btnApplyKLV;
        private Advantech.Graph.AdamLight adamLight0;
        private System.Windows.Forms.Button btnDo;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label lblTitle;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            this.panelDelaySetting = new System.Windows.Forms.Panel();
            this.label10 = new System.Windows.Forms.Label();
            this.txtDelayTime = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.panelPulseSetting = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.txtPulseDuty = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.txtPulseFreq = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.txtPulseHigh = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.txtPulseLow = new System.Windows.Forms.TextBox();
            this.labelCntMin = new System.Windows.Forms.Label();
            this.buttonApplyChange = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.panelDoMode = new System.Windows.Forms.Panel();
            this.btnApplyMode = new System.Windows.Forms.Button();
            this.cbxDoMode = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.buttonApplyToAllSetting = new System.Windows.Forms.Button();
            this.panelPulseVal = new System.Windows.Forms.Panel();
            this.label14 = new System.Windows.Forms.Label();
            this.txtPulseCount = new System.Windows.Forms.TextBox();
            this.btnPulseStop = new System.Windows.Forms.Button();
            this.radbtnFixed = new System.Windows.Forms.RadioButton();
            this.radbtnContinue = new System.Windows.Forms.RadioButton();
            this.btnPulseStart = new System.Windows.Forms.Button();
            this.txtPulseValue = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.panelDoVal = new System.Windows.Forms.Panel();
            this.gbxDoKLV = new System.Windows.Forms.GroupBox();
            this.btnApplyKLVAll = new System.Windows.Forms.Button();
            this.chbxDoKlv = new System.Windows.Forms.CheckBox();
            this.btnApplyKLV = new System.Windows.Forms.Button();
            this.adamLight0 = new Advantech.Graph.AdamLight();
            this.btnDo = new System.Windows.Forms.Button();
            this.label12 = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.panel1.SuspendLayout();
            this.panelSetting.SuspendLayout();
            this.panelDelaySetting.SuspendLayout();
            this.panelPulseSetting.SuspendLayout();
            this.panelDoMode.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panelPulseVal.SuspendLayout();
            this.panelDoVal.SuspendLayout();
            this.gbxDoKLV.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panelSetting);
            this.panel1.Controls.Add(this.panelDoMode);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.panel1.Location = new System.Drawing.Point(1, 41);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(536, 280);
            this.panel1.TabIndex = 13;
            // 
            // panelSetting
            // 
            this.panelSetting.Controls.Add(this.panelDelaySetting);
            this.panelSetting.Controls.Add(this.panelPulseSetting);
            this.panelSetting.Controls.Add(this.buttonApplyChange);
            this.panelSetting.Controls.Add(this.label4);
            this.panelSetting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelSetting.Location = new System.Drawing.Point(0, 48);
            this.panelSetting.Name = "panelSetting";
            this.panelSetting.Size = new System.Drawing.Size(424, 232);
            this.panelSetting.TabIndex = 7;
            this.panelSetting.Visible = false;
            // 
            // panelDelaySetting
            // 
            this.panelDelaySetting.BackColor = System.Drawing.Color.SkyBlue;
            this.panelDelaySetting.Controls.Add(this.label10);
            this.panelDelaySetting.Controls.Add(this.txtDelayTime);
            this.panelDelaySetting.Controls.Add(this.label11);
            this.panelDelaySetting.Location = new System.Drawing.Point(73, 8);
            this.panelDelaySetting.Name = "panelDelaySetting";
            this.panelDelaySetting.Size = new System.Drawing.Size(241, 40);
            this.panelDelaySetting.TabIndex = 0;
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(178, 10);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(45, 24);
            this.label10.TabIndex = 0;
            this.label10.Text = "0.1 ms";
            // 
            // txtDelayTime
            // 
            this.txtDelayTime.Location = new System.Drawing.Point(92, 8);
            this.txtDelayTime.MaxLength = 10;
            this.txtDelayTime.Name = "txtDelayTime";
            this.txtDelayTime.Size = new System.Drawing.Size(80, 20);
            this.txtDelayTime.TabIndex = 4;
            this.txtDelayTime.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtInt_KeyPress);
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(8, 10);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(78, 24);
            this.label11.TabIndex = 2;
            this.label11.Text = "Delay time";
            // 
            // panelPulseSetting
            // 
            this.panelPulseSetting.BackColor = System.Drawing.Color.SkyBlue;
            this.panelPulseSetting.Controls.Add(this.label2);
            this.panelPulseSetting.Controls.Add(this.txtPulseDuty);
            this.panelPulseSetting.Controls.Add(this.label3);
            this.panelPulseSetting.Controls.Add(this.label8);
            this.panelPulseSetting.Controls.Add(this.txtPulseFreq);
            this.panelPulseSetting.Controls.Add(this.label9);
            this.panelPulseSetting.Controls.Add(this.label5);
            this.panelPulseSetting.Controls.Add(this.txtPulseHigh);
            this.panelPulseSetting.Controls.Add(this.label7);
            this.panelPulseSetting.Controls.Add(this.label6);
            this.panelPulseSetting.Controls.Add(this.txtPulseLow);
            this.panelPulseSetting.Controls.Add(this.labelCntMin);
            this.panelPulseSetting.Location = new System.Drawing.Point(73, 48);
            this.panelPulseSetting.Name = "panelPulseSetting";
            this.panelPulseSetting.Size = new System.Drawing.Size(343, 168);
            this.panelPulseSetting.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(232, 132);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 24);
            this.label2.TabIndex = 0;
            this.label2.Text = "%";
            // 
            // txtPulseDuty
            // 
            this.txtPulseDuty.Location = new System.Drawing.Point(129, 130);
            this.txtPulseDuty.MaxLength = 10;
            this.txtPulseDuty.Name = "txtPulseDuty";
            this.txtPulseDuty.ReadOnly = true;
            this.txtPulseDuty.Size = new System.Drawing.Size(80, 20);
            this.txtPulseDuty.TabIndex = 8;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 132);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(116, 24);
            this.label3.TabIndex = 2;
            this.label3.Text = "Duty cycle";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(232, 92);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(56, 24);
            this.label8.TabIndex = 3;
            this.label8.Text = "Hz";
            // 
            // txtPulseFreq
            // 
            this.txtPulseFreq.Location = new System.Drawing.Point(129, 90);
            this.txtPulseFreq.MaxLength = 10;
            this.txtPulseFreq.Name = "txtPulseFreq";
            this.txtPulseFreq.ReadOnly = true;
            this.txtPulseFreq.Size = new System.Drawing.Size(80, 20);
            this.txtPulseFreq.TabIndex = 7;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(8, 92);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(116, 24);
            this.label9.TabIndex = 5;
            this.label9.Text = "Output frequency";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(232, 52);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(56, 24);
            this.label5.TabIndex = 6;
            this.label5.Text = "0.1 ms";
            // 
            // txtPulseHigh
            // 
            this.txtPulseHigh.Location = new System.Drawing.Point(129, 50);
            this.txtPulseHigh.MaxLength = 10;
            this.txtPulseHigh.Name = "txtPulseHigh";
            this.txtPulseHigh.Size = new System.Drawing.Size(80, 20);
            this.txtPulseHigh.TabIndex = 6;
            this.txtPulseHigh.TextChanged += new System.EventHandler(this.txtPulse_TextChanged);
            this.txtPulseHigh.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtInt_KeyPress);
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(8, 52);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(116, 24);
            this.label7.TabIndex = 8;
            this.label7.Text = "High signal width";
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(232, 12);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(56, 24);
            this.label6.TabIndex = 9;
            this.label6.Text = "0.1 ms";
            // 
            // txtPulseLow
            // 
            this.txtPulseLow.Location = new System.Drawing.Point(129, 10);
            this.txtPulseLow.MaxLength = 10;
            this.txtPulseLow.Name = "txtPulseLow";
            this.txtPulseLow.Size = new System.Drawing.Size(80, 20);
            this.txtPulseLow.TabIndex = 5;
            this.txtPulseLow.TextChanged += new System.EventHandler(this.txtPulse_TextChanged);
            this.txtPulseLow.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtInt_KeyPress);
            // 
            // labelCntMin
            // 
            this.labelCntMin.Location = new System.Drawing.Point(8, 12);
            this.labelCntMin.Name = "labelCntMin";
            this.labelCntMin.Size = new System.Drawing.Size(116, 24);
            this.labelCntMin.TabIndex = 11;
            this.labelCntMin.Text = "Low signal width";
            // 
            // buttonApplyChange
            // 
            this.buttonApplyChange.Location = new System.Drawing.Point(317, 8);
            this.buttonApplyChange.Name = "buttonApplyChange";
            this.buttonApplyChange.Size = new System.Drawing.Size(98, 32);
            this.buttonApplyChange.TabIndex = 9;
            this.buttonApplyChange.Text = "Apply change";
            this.buttonApplyChange.Click += new System.EventHandler(this.buttonApplyChange_Click);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(16, 16);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(64, 24);
            this.label4.TabIndex = 3;
            this.label4.Text = "Setting:";
            // 
            // panelDoMode
            // 
            this.panelDoMode.BackColor = System.Drawing.Color.SkyBlue;
            this.panelDoMode.Controls.Add(this.btnApplyMode);
            this.panelDoMode.Controls.Add(this.cbxDoMode);
            this.panelDoMode.Controls.Add(this.label1);
            this.panelDoMode.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelDoMode.Location = new System.Drawing.Point(0, 0);
            this.panelDoMode.Name = "panelDoMode";
            this.panelDoMode.Size = new System.Drawing.Size(424, 48);
            this.panelDoMode.TabIndex = 8;
            // 
            // btnApplyMode
            // 
            this.btnApplyMode.BackColor = System.Drawing.SystemColors.Control;
            this.btnApplyMode.Location = new System.Drawing.Point(318, 8);
            this.btnApplyMode.Name = "btnApplyMode";
            this.btnApplyMode.Size = new System.Drawing.Size(98, 32);
            this.btnApplyMode.TabIndex = 3;
            this.btnApplyMode.Text = "Apply mode";
            this.btnApplyMode.UseVisualStyleBackColor = false;
            this.btnApplyMode.Click += new System.EventHandler(this.btnApplyMode_Click);
            // 
            // cbxDoMode
            // 
            this.cbxDoMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxDoMode.Location = new System.Drawing.Point(96, 14);
            this.cbxDoMode.Name = "cbxDoMode";
            this.cbxDoMode.Size = new System.Drawing.Size(136, 22);
            this.cbxDoMode.TabIndex = 1;
            this.cbxDoMode.SelectedIndexChanged += new System.EventHandler(this.cbxDoMode_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(16, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 24);
            this.label1.TabIndex = 2;
            this.label1.Text = "DO mode:";
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.buttonApplyToAllSetting);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel2.Location = new System.Drawing.Point(424, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(112, 280);
            this.panel2.TabIndex = 0;
            // 
            // buttonApplyToAllSetting
            // 
            this.buttonApplyToAllSetting.Location = new System.Drawing.Point(7, 8);
            this.buttonApplyToAllSetting.Name = "buttonApplyToAllSetting";
            this.buttonApplyToAllSetting.Size = new System.Drawing.Size(98, 32);
            this.buttonApplyToAllSetting.TabIndex = 10;
            this.buttonApplyToAllSetting.Text = "Apply to all";
            this.buttonApplyToAllSetting.Click += new System.EventHandler(this.buttonApplyToAllSetting_Click);
            // 
            // panelPulseVal
            // 
            this.panelPulseVal.BackColor = System.Drawing.Color.SkyBlue;
            this.panelPulseVal.Controls.Add(this.label14);
            this.panelPulseVal.Controls.Add(this.txtPulseCount);
            this.panelPulseVal.Controls.Add(this.btnPulseStop);
            this.panelPulseVal.Controls.Add(this.radbtnFixed);
            this.panelPulseVal.Controls.Add(this.radbtnContinue);
            this.panelPulseVal.Controls.Add(this.btnPulseStart);
            this.panelPulseVal.Controls.Add(this.txtPulseValue);
            this.panelPulseVal.Controls.Add(this.label13);
            this.panelPulseVal.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.panelPulseVal.Location = new System.Drawing.Point(1, 392);
            this.panelPulseVal.Name = "panelPulseVal";
            this.panelPulseVal.Size = new System.Drawing.Size(536, 56);
            this.panelPulseVal.TabIndex = 11;
            this.panelPulseVal.Visible = false;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(141, 41);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(47, 14);
            this.label14.TabIndex = 10;
            this.label14.Text = "(remain)";
            // 
            // txtPulseCount
            // 
            this.txtPulseCount.Location = new System.Drawing.Point(126, 16);
            this.txtPulseCount.MaxLength = 10;
            this.txtPulseCount.Name = "txtPulseCount";
            this.txtPulseCount.ReadOnly = true;
            this.txtPulseCount.Size = new System.Drawing.Size(72, 20);
            this.txtPulseCount.TabIndex = 17;
            this.txtPulseCount.Text = "0";
            // 
            // btnPulseStop
            // 
            this.btnPulseStop.BackColor = System.Drawing.SystemColors.Control;
            this.btnPulseStop.Location = new System.Drawing.Point(462, 12);
            this.btnPulseStop.Name = "btnPulseStop";
            this.btnPulseStop.Size = new System.Drawing.Size(64, 32);
            this.btnPulseStop.TabIndex = 16;
            this.btnPulseStop.Text = "Stop";
            this.btnPulseStop.UseVisualStyleBackColor = false;
            this.btnPulseStop.Click += new System.EventHandler(this.btnPulseStop_Click);
            // 
            // radbtnFixed
            // 
            this.radbtnFixed.Checked = true;
            this.radbtnFixed.Location = new System.Drawing.Point(218, 29);
            this.radbtnFixed.Name = "radbtnFixed";
            this.radbtnFixed.Size = new System.Drawing.Size(88, 24);
            this.radbtnFixed.TabIndex = 13;
            this.radbtnFixed.TabStop = true;
            this.radbtnFixed.Text = "Fixed total";
            // 
            // radbtnContinue
            // 
            this.radbtnContinue.Location = new System.Drawing.Point(218, 3);
            this.radbtnContinue.Name = "radbtnContinue";
            this.radbtnContinue.Size = new System.Drawing.Size(88, 24);
            this.radbtnContinue.TabIndex = 12;
            this.radbtnContinue.Text = "Continue";
            this.radbtnContinue.CheckedChanged += new System.EventHandler(this.radbtnContinue_CheckedChanged);
            // 
            // btnPulseStart
            // 
            this.btnPulseStart.BackColor = System.Drawing.SystemColors.Control;
            this.btnPulseStart.Location = new System.Drawing.Point(392, 12);
            this.btnPulseStart.Name = "btnPulseStart";
            this.btnPulseStart.Size = new System.Drawing.Size(64, 32);
            this.btnPulseStart.TabIndex = 15;
            this.btnPulseStart.Text = "Start";
            this.btnPulseStart.UseVisualStyleBackColor = false;
            this.btnPulseStart.Click += new System.EventHandler(this.btnPulseStart_Click);
            // 
            // txtPulseValue
            // 
            this.txtPulseValue.Location = new System.Drawing.Point(312, 16);
            this.txtPulseValue.MaxLength = 10;
            this.txtPulseValue.Name = "txtPulseValue";
            this.txtPulseValue.Size = new System.Drawing.Size(72, 20);
            this.txtPulseValue.TabIndex = 14;
            this.txtPulseValue.Text = "100";
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(16, 16);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(89, 24);
            this.label13.TabIndex = 5;
            this.label13.Text = "Pulse output:";
            // 
            // panelDoVal
            // 
            this.panelDoVal.BackColor = System.Drawing.Color.SkyBlue;
            this.panelDoVal.Controls.Add(this.gbxDoKLV);
            this.panelDoVal.Controls.Add(this.adamLight0);
            this.panelDoVal.Controls.Add(this.btnDo);
            this.panelDoVal.Controls.Add(this.label12);
            this.panelDoVal.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.panelDoVal.Location = new System.Drawing.Point(1, 327);
            this.panelDoVal.Name = "panelDoVal";
            this.panelDoVal.Size = new System.Drawing.Size(536, 56);
            this.panelDoVal.TabIndex = 12;
            this.panelDoVal.Visible = false;
            // 
            // gbxDoKLV
            // 
            this.gbxDoKLV.Controls.Add(this.btnApplyKLVAll);
            this.gbxDoKLV.Controls.Add(this.chbxDoKlv);
            this.gbxDoKLV.Controls.Add(this.btnApplyKLV);
            this.gbxDoKLV.Location = new System.Drawing.Point(254, 5);
            this.gbxDoKLV.Name = "gbxDoKLV";
            this.gbxDoKLV.Size = new System.Drawing.Size(272, 48);
            this.gbxDoKLV.TabIndex = 43;
            this.gbxDoKLV.TabStop = false;
            this.gbxDoKLV.Text = "Keep Last DO value";
            // 
            // btnApplyKLVAll
            // 
            this.btnApplyKLVAll.Location = new System.Drawing.Point(155, 17);
            this.btnApplyKLVAll.Name = "btnApplyKLVAll";
            this.btnApplyKLVAll.Size = new System.Drawing.Size(99, 20);
            this.btnApplyKLVAll.TabIndex = 43;
            this.btnApplyKLVAll.Text = "Apply to all";
            this.btnApplyKLVAll.UseVisualStyleBackColor = true;
            this.btnApplyKLVAll.Click += new System.EventHandler(this.btnApplyKLVAll_Click);
            // 
            // chbxDoKlv
            // 
            this.chbxDoKlv.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.chbxDoKlv.AutoSize = true;
            this.chbxDoKlv.Location = new System.Drawing.Point(5, 20);
            this.chbxDoKlv.Name = "chbxDoKlv";
            this.chbxDoKlv.Size = new System.Drawing.Size(58, 18);
            this.chbxDoKlv.TabIndex = 41;
            this.chbxDoKlv.Text = "Enable";
            this.chbxDoKlv.UseVisualStyleBackColor = true;
            // 
            // btnApplyKLV
            // 
            this.btnApplyKLV.Location = new System.Drawing.Point(80, 17);
            this.btnApplyKLV.Name = "btnApplyKLV";
            this.btnApplyKLV.Size = new System.Drawing.Size(62, 20);
            this.btnApplyKLV.TabIndex = 42;
            this.btnApplyKLV.Text = "Apply";
            this.btnApplyKLV.UseVisualStyleBackColor = true;
            this.btnApplyKLV.Click += new System.EventHandler(this.btnApplyKLV_Click);
            // 
            // adamLight0
            // 
            this.adamLight0.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLight0.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLight0.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLight0.Location = new System.Drawing.Point(104, 16);
            this.adamLight0.Name = "adamLight0";
            this.adamLight0.Registration = "";
            this.adamLight0.Size = new System.Drawing.Size(24, 24);
            this.adamLight0.Style = default(Advantech.Graph.LightStyle);
            this.adamLight0.TabIndex = 0;
            this.adamLight0.Value = false;
            // 
            // btnDo
            // 
            this.btnDo.BackColor = System.Drawing.SystemColors.Control;
            this.btnDo.Location = new System.Drawing.Point(144, 12);
            this.btnDo.Name = "btnDo";
            this.btnDo.Size = new System.Drawing.Size(56, 32);
            this.btnDo.TabIndex = 11;
            this.btnDo.Text = "DO";
            this.btnDo.UseVisualStyleBackColor = false;
            this.btnDo.Click += new System.EventHandler(this.btnDo_Click);
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(16, 16);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(80, 24);
            this.label12.TabIndex = 2;
            this.label12.Text = "DO status:";
            // 
            // lblTitle
            // 
            this.lblTitle.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblTitle.Location = new System.Drawing.Point(1, 9);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(536, 24);
            this.lblTitle.TabIndex = 14;
            this.lblTitle.Text = "ADAM-60XX DO-X setting";
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // FormCloudDoChView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(635, 470);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panelPulseVal);
            this.Controls.Add(this.panelDoVal);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FormCloudDoChView";
            this.Text = "FormCloudDOSettingView";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormCloudDOSettingView_FormClosing);
            this.Load += new System.EventHandler(this.FormCloudDOSettingView_Load);
            this.panel1.ResumeLayout(false);
            this.panelSetting.ResumeLayout(false);
            this.panelDelaySetting.ResumeLayout(false);
            this.panelDelaySetting.PerformLayout();
            this.panelPulseSetting.ResumeLayout(false);
            this.panelPulseSetting.PerformLayout();
            this.panelDoMode.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panelPulseVal.ResumeLayout(false);
            this.panelPulseVal.PerformLayout();
            this.panelDoVal.ResumeLayout(false);
            this.gbxDoKLV.ResumeLayout(false);
            this.gbxDoKLV.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
