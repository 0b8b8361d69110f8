namespace Advantech.AmaxForm
{
    partial class SettingAmaxAO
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
            this.panelSetting = new System.Windows.Forms.Panel();
            this.gbxSelItems = new System.Windows.Forms.GroupBox();
            this.gbxOutUnder4mA = new System.Windows.Forms.GroupBox();
            this.btnApplyOutUnder4mA = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.chbOutUnder4mAEnable = new System.Windows.Forms.CheckBox();
            this.txtOutUnder4mA = new System.Windows.Forms.TextBox();
            this.gbxSafety = new System.Windows.Forms.GroupBox();
            this.btnSetSafetyValue = new System.Windows.Forms.Button();
            this.chbxEnableSafety = new System.Windows.Forms.CheckBox();
            this.labSafetyValue = new System.Windows.Forms.Label();
            this.txtSafetyValue = new System.Windows.Forms.TextBox();
            this.gpxSlewRate = new System.Windows.Forms.GroupBox();
            this.cbxSlewRate = new System.Windows.Forms.ComboBox();
            this.chbSlewRate = new System.Windows.Forms.CheckBox();
            this.labSlewRate = new System.Windows.Forms.Label();
            this.btnApplySlewRate = new System.Windows.Forms.Button();
            this.chbxApplyAll = new System.Windows.Forms.CheckBox();
            this.labRange = new System.Windows.Forms.Label();
            this.btnApplySelRange = new System.Windows.Forms.Button();
            this.cbxRange = new System.Windows.Forms.ComboBox();
            this.panelOutputValue = new System.Windows.Forms.Panel();
            this.txtSelChannel = new System.Windows.Forms.TextBox();
            this.labHigh = new System.Windows.Forms.Label();
            this.labOutputVal = new System.Windows.Forms.Label();
            this.txtOutputVal = new System.Windows.Forms.TextBox();
            this.labLow = new System.Windows.Forms.Label();
            this.btnSetAsSafety = new System.Windows.Forms.Button();
            this.btnApplyOutput = new System.Windows.Forms.Button();
            this.tBarOutputVal = new System.Windows.Forms.TrackBar();
            this.labChannel = new System.Windows.Forms.Label();
            this.cbxChannel = new System.Windows.Forms.ComboBox();
            this.panelSetting.SuspendLayout();
            this.gbxSelItems.SuspendLayout();
            this.gbxOutUnder4mA.SuspendLayout();
            this.gbxSafety.SuspendLayout();
            this.gpxSlewRate.SuspendLayout();
            this.panelOutputValue.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tBarOutputVal)).BeginInit();
            this.SuspendLayout();
            // 
            // panelSetting
            // 
            this.panelSetting.BackColor = System.Drawing.Color.SkyBlue;
            this.panelSetting.Controls.Add(this.gbxSelItems);
            this.panelSetting.Location = new System.Drawing.Point(3, 3);
            this.panelSetting.Name = "panelSetting";
            this.panelSetting.Size = new System.Drawing.Size(352, 258);
            this.panelSetting.TabIndex = 1;
            // 
            // gbxSelItems
            // 
            this.gbxSelItems.Controls.Add(this.gbxOutUnder4mA);
            this.gbxSelItems.Controls.Add(this.gbxSafety);
            this.gbxSelItems.Controls.Add(this.gpxSlewRate);
            this.gbxSelItems.Controls.Add(this.chbxApplyAll);
            this.gbxSelItems.Controls.Add(this.labRange);
            this.gbxSelItems.Controls.Add(this.btnApplySelRange);
            this.gbxSelItems.Controls.Add(this.cbxRange);
            this.gbxSelItems.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbxSelItems.Location = new System.Drawing.Point(0, 0);
            this.gbxSelItems.Name = "gbxSelItems";
            this.gbxSelItems.Size = new System.Drawing.Size(352, 256);
            this.gbxSelItems.TabIndex = 4;
            this.gbxSelItems.TabStop = false;
            this.gbxSelItems.Text = "Selected Items";
            // 
            // gbxOutUnder4mA
            // 
            this.gbxOutUnder4mA.Controls.Add(this.btnApplyOutUnder4mA);
            this.gbxOutUnder4mA.Controls.Add(this.label1);
            this.gbxOutUnder4mA.Controls.Add(this.chbOutUnder4mAEnable);
            this.gbxOutUnder4mA.Controls.Add(this.txtOutUnder4mA);
            this.gbxOutUnder4mA.Location = new System.Drawing.Point(7, 195);
            this.gbxOutUnder4mA.Name = "gbxOutUnder4mA";
            this.gbxOutUnder4mA.Size = new System.Drawing.Size(339, 56);
            this.gbxOutUnder4mA.TabIndex = 6;
            this.gbxOutUnder4mA.TabStop = false;
            this.gbxOutUnder4mA.Text = "Output Current Under 4mA";
            this.gbxOutUnder4mA.Visible = false;
            // 
            // btnApplyOutUnder4mA
            // 
            this.btnApplyOutUnder4mA.BackColor = System.Drawing.SystemColors.Control;
            this.btnApplyOutUnder4mA.Location = new System.Drawing.Point(238, 19);
            this.btnApplyOutUnder4mA.Name = "btnApplyOutUnder4mA";
            this.btnApplyOutUnder4mA.Size = new System.Drawing.Size(81, 27);
            this.btnApplyOutUnder4mA.TabIndex = 2;
            this.btnApplyOutUnder4mA.Text = "Apply";
            this.btnApplyOutUnder4mA.UseVisualStyleBackColor = false;
            this.btnApplyOutUnder4mA.Click += new System.EventHandler(this.btnApplyOutUnder4maSetting_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(87, 26);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(49, 14);
            this.label1.TabIndex = 0;
            this.label1.Text = "Current :";
            // 
            // chbOutUnder4mAEnable
            // 
            this.chbOutUnder4mAEnable.AutoSize = true;
            this.chbOutUnder4mAEnable.Location = new System.Drawing.Point(12, 25);
            this.chbOutUnder4mAEnable.Name = "chbOutUnder4mAEnable";
            this.chbOutUnder4mAEnable.Size = new System.Drawing.Size(58, 18);
            this.chbOutUnder4mAEnable.TabIndex = 0;
            this.chbOutUnder4mAEnable.Text = "Enable";
            this.chbOutUnder4mAEnable.UseVisualStyleBackColor = true;
            // 
            // txtOutUnder4mA
            // 
            this.txtOutUnder4mA.Location = new System.Drawing.Point(151, 23);
            this.txtOutUnder4mA.Name = "txtOutUnder4mA";
            this.txtOutUnder4mA.Size = new System.Drawing.Size(81, 20);
            this.txtOutUnder4mA.TabIndex = 3;
            this.txtOutUnder4mA.Text = "0";
            this.txtOutUnder4mA.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtOutputVal_KeyPress);
            this.txtOutUnder4mA.MouseDown += new System.Windows.Forms.MouseEventHandler(this.txtOutputVal_MouseDown);
            // 
            // gbxSafety
            // 
            this.gbxSafety.Controls.Add(this.btnSetSafetyValue);
            this.gbxSafety.Controls.Add(this.chbxEnableSafety);
            this.gbxSafety.Controls.Add(this.labSafetyValue);
            this.gbxSafety.Controls.Add(this.txtSafetyValue);
            this.gbxSafety.Location = new System.Drawing.Point(6, 136);
            this.gbxSafety.Name = "gbxSafety";
            this.gbxSafety.Size = new System.Drawing.Size(340, 52);
            this.gbxSafety.TabIndex = 1;
            this.gbxSafety.TabStop = false;
            this.gbxSafety.Text = "Safety Function";
            // 
            // btnSetSafetyValue
            // 
            this.btnSetSafetyValue.BackColor = System.Drawing.SystemColors.Control;
            this.btnSetSafetyValue.Location = new System.Drawing.Point(239, 18);
            this.btnSetSafetyValue.Name = "btnSetSafetyValue";
            this.btnSetSafetyValue.Size = new System.Drawing.Size(81, 27);
            this.btnSetSafetyValue.TabIndex = 2;
            this.btnSetSafetyValue.Text = "Apply";
            this.btnSetSafetyValue.UseVisualStyleBackColor = false;
            this.btnSetSafetyValue.Click += new System.EventHandler(this.btnApplySafetySetting_Click);
            // 
            // chbxEnableSafety
            // 
            this.chbxEnableSafety.AutoSize = true;
            this.chbxEnableSafety.Location = new System.Drawing.Point(13, 24);
            this.chbxEnableSafety.Name = "chbxEnableSafety";
            this.chbxEnableSafety.Size = new System.Drawing.Size(58, 18);
            this.chbxEnableSafety.TabIndex = 0;
            this.chbxEnableSafety.Text = "Enable";
            this.chbxEnableSafety.UseVisualStyleBackColor = true;
            // 
            // labSafetyValue
            // 
            this.labSafetyValue.AutoSize = true;
            this.labSafetyValue.Location = new System.Drawing.Point(97, 25);
            this.labSafetyValue.Name = "labSafetyValue";
            this.labSafetyValue.Size = new System.Drawing.Size(40, 14);
            this.labSafetyValue.TabIndex = 0;
            this.labSafetyValue.Text = "Value :";
            // 
            // txtSafetyValue
            // 
            this.txtSafetyValue.Location = new System.Drawing.Point(152, 21);
            this.txtSafetyValue.Name = "txtSafetyValue";
            this.txtSafetyValue.Size = new System.Drawing.Size(81, 20);
            this.txtSafetyValue.TabIndex = 3;
            this.txtSafetyValue.Text = "0";
            this.txtSafetyValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtOutputVal_KeyPress);
            this.txtSafetyValue.MouseDown += new System.Windows.Forms.MouseEventHandler(this.txtOutputVal_MouseDown);
            // 
            // gpxSlewRate
            // 
            this.gpxSlewRate.Controls.Add(this.cbxSlewRate);
            this.gpxSlewRate.Controls.Add(this.chbSlewRate);
            this.gpxSlewRate.Controls.Add(this.labSlewRate);
            this.gpxSlewRate.Controls.Add(this.btnApplySlewRate);
            this.gpxSlewRate.Location = new System.Drawing.Point(6, 66);
            this.gpxSlewRate.Name = "gpxSlewRate";
            this.gpxSlewRate.Size = new System.Drawing.Size(340, 64);
            this.gpxSlewRate.TabIndex = 5;
            this.gpxSlewRate.TabStop = false;
            this.gpxSlewRate.Text = "SlewRate";
            // 
            // cbxSlewRate
            // 
            this.cbxSlewRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxSlewRate.FormattingEnabled = true;
            this.cbxSlewRate.Location = new System.Drawing.Point(76, 33);
            this.cbxSlewRate.Name = "cbxSlewRate";
            this.cbxSlewRate.Size = new System.Drawing.Size(157, 22);
            this.cbxSlewRate.TabIndex = 1;
            this.cbxSlewRate.Visible = false;
            // 
            // chbSlewRate
            // 
            this.chbSlewRate.AutoSize = true;
            this.chbSlewRate.Location = new System.Drawing.Point(13, 19);
            this.chbSlewRate.Name = "chbSlewRate";
            this.chbSlewRate.Size = new System.Drawing.Size(58, 18);
            this.chbSlewRate.TabIndex = 0;
            this.chbSlewRate.Text = "Enable";
            this.chbSlewRate.UseVisualStyleBackColor = true;
            // 
            // labSlewRate
            // 
            this.labSlewRate.AutoSize = true;
            this.labSlewRate.Location = new System.Drawing.Point(6, 40);
            this.labSlewRate.Name = "labSlewRate";
            this.labSlewRate.Size = new System.Drawing.Size(32, 14);
            this.labSlewRate.TabIndex = 3;
            this.labSlewRate.Text = "Rate:";
            this.labSlewRate.Visible = false;
            // 
            // btnApplySlewRate
            // 
            this.btnApplySlewRate.BackColor = System.Drawing.SystemColors.Control;
            this.btnApplySlewRate.Location = new System.Drawing.Point(239, 31);
            this.btnApplySlewRate.Name = "btnApplySlewRate";
            this.btnApplySlewRate.Size = new System.Drawing.Size(81, 27);
            this.btnApplySlewRate.TabIndex = 0;
            this.btnApplySlewRate.Text = "Apply";
            this.btnApplySlewRate.UseVisualStyleBackColor = false;
            this.btnApplySlewRate.Visible = false;
            this.btnApplySlewRate.Click += new System.EventHandler(this.btnApplySlewRate_Click);
            // 
            // chbxApplyAll
            // 
            this.chbxApplyAll.AutoSize = true;
            this.chbxApplyAll.Location = new System.Drawing.Point(6, 19);
            this.chbxApplyAll.Name = "chbxApplyAll";
            this.chbxApplyAll.Size = new System.Drawing.Size(128, 18);
            this.chbxApplyAll.TabIndex = 4;
            this.chbxApplyAll.Text = "Apply to All Channels";
            this.chbxApplyAll.UseVisualStyleBackColor = true;
            // 
            // labRange
            // 
            this.labRange.AutoSize = true;
            this.labRange.Location = new System.Drawing.Point(6, 42);
            this.labRange.Name = "labRange";
            this.labRange.Size = new System.Drawing.Size(44, 14);
            this.labRange.TabIndex = 0;
            this.labRange.Text = "Range :";
            // 
            // btnApplySelRange
            // 
            this.btnApplySelRange.BackColor = System.Drawing.SystemColors.Control;
            this.btnApplySelRange.Location = new System.Drawing.Point(245, 36);
            this.btnApplySelRange.Name = "btnApplySelRange";
            this.btnApplySelRange.Size = new System.Drawing.Size(81, 27);
            this.btnApplySelRange.TabIndex = 2;
            this.btnApplySelRange.Text = "Apply";
            this.btnApplySelRange.UseVisualStyleBackColor = false;
            this.btnApplySelRange.Click += new System.EventHandler(this.btnApplySelRange_Click);
            // 
            // cbxRange
            // 
            this.cbxRange.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxRange.FormattingEnabled = true;
            this.cbxRange.Location = new System.Drawing.Point(82, 39);
            this.cbxRange.Name = "cbxRange";
            this.cbxRange.Size = new System.Drawing.Size(157, 22);
            this.cbxRange.TabIndex = 1;
            // 
            // panelOutputValue
            // 
            this.panelOutputValue.BackColor = System.Drawing.Color.SkyBlue;
            this.panelOutputValue.Controls.Add(this.txtSelChannel);
            this.panelOutputValue.Controls.Add(this.labHigh);
            this.panelOutputValue.Controls.Add(this.labOutputVal);
            this.panelOutputValue.Controls.Add(this.txtOutputVal);
            this.panelOutputValue.Controls.Add(this.labLow);
            this.panelOutputValue.Controls.Add(this.btnSetAsSafety);
            this.panelOutputValue.Controls.Add(this.btnApplyOutput);
            this.panelOutputValue.Controls.Add(this.tBarOutputVal);
            this.panelOutputValue.Controls.Add(this.labChannel);
            this.panelOutputValue.Controls.Add(this.cbxChannel);
            this.panelOutputValue.Location = new System.Drawing.Point(361, 3);
            this.panelOutputValue.Name = "panelOutputValue";
            this.panelOutputValue.Size = new System.Drawing.Size(242, 258);
            this.panelOutputValue.TabIndex = 3;
            // 
            // txtSelChannel
            // 
            this.txtSelChannel.Enabled = false;
            this.txtSelChannel.Location = new System.Drawing.Point(65, 14);
            this.txtSelChannel.Name = "txtSelChannel";
            this.txtSelChannel.ReadOnly = true;
            this.txtSelChannel.Size = new System.Drawing.Size(81, 20);
            this.txtSelChannel.TabIndex = 6;
            // 
            // labHigh
            // 
            this.labHigh.AutoSize = true;
            this.labHigh.Location = new System.Drawing.Point(198, 114);
            this.labHigh.Name = "labHigh";
            this.labHigh.Size = new System.Drawing.Size(28, 14);
            this.labHigh.TabIndex = 5;
            this.labHigh.Text = "High";
            // 
            // labOutputVal
            // 
            this.labOutputVal.AutoSize = true;
            this.labOutputVal.Location = new System.Drawing.Point(8, 49);
            this.labOutputVal.Name = "labOutputVal";
            this.labOutputVal.Size = new System.Drawing.Size(40, 14);
            this.labOutputVal.TabIndex = 0;
            this.labOutputVal.Text = "Value :";
            // 
            // txtOutputVal
            // 
            this.txtOutputVal.Location = new System.Drawing.Point(65, 47);
            this.txtOutputVal.Name = "txtOutputVal";
            this.txtOutputVal.Size = new System.Drawing.Size(81, 20);
            this.txtOutputVal.TabIndex = 3;
            this.txtOutputVal.Text = "0";
            this.txtOutputVal.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtOutputVal_KeyPress);
            this.txtOutputVal.MouseDown += new System.Windows.Forms.MouseEventHandler(this.txtOutputVal_MouseDown);
            // 
            // labLow
            // 
            this.labLow.AutoSize = true;
            this.labLow.Location = new System.Drawing.Point(15, 114);
            this.labLow.Name = "labLow";
            this.labLow.Size = new System.Drawing.Size(29, 14);
            this.labLow.TabIndex = 4;
            this.labLow.Text = "Low";
            // 
            // btnSetAsSafety
            // 
            this.btnSetAsSafety.BackColor = System.Drawing.SystemColors.Control;
            this.btnSetAsSafety.Location = new System.Drawing.Point(65, 151);
            this.btnSetAsSafety.Name = "btnSetAsSafety";
            this.btnSetAsSafety.Size = new System.Drawing.Size(81, 27);
            this.btnSetAsSafety.TabIndex = 1;
            this.btnSetAsSafety.Text = "Set Safety";
            this.btnSetAsSafety.UseVisualStyleBackColor = false;
            this.btnSetAsSafety.Click += new System.EventHandler(this.btnSetAsSafety_Click);
            // 
            // btnApplyOutput
            // 
            this.btnApplyOutput.BackColor = System.Drawing.SystemColors.Control;
            this.btnApplyOutput.Location = new System.Drawing.Point(152, 44);
            this.btnApplyOutput.Name = "btnApplyOutput";
            this.btnApplyOutput.Size = new System.Drawing.Size(81, 27);
            this.btnApplyOutput.TabIndex = 0;
            this.btnApplyOutput.Text = "Output";
            this.btnApplyOutput.UseVisualStyleBackColor = false;
            this.btnApplyOutput.Click += new System.EventHandler(this.btnApplyOutput_Click);
            // 
            // tBarOutputVal
            // 
            this.tBarOutputVal.LargeChange = 16;
            this.tBarOutputVal.Location = new System.Drawing.Point(10, 79);
            this.tBarOutputVal.Maximum = 4095;
            this.tBarOutputVal.Name = "tBarOutputVal";
            this.tBarOutputVal.Size = new System.Drawing.Size(212, 45);
            this.tBarOutputVal.TabIndex = 2;
            this.tBarOutputVal.TickFrequency = 256;
            this.tBarOutputVal.ValueChanged += new System.EventHandler(this.tBarOutputVal_ValueChanged);
            this.tBarOutputVal.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tBarOutputVal_MouseDown);
            this.tBarOutputVal.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tBarOutputVal_MouseUp);
            // 
            // labChannel
            // 
            this.labChannel.AutoSize = true;
            this.labChannel.Location = new System.Drawing.Point(8, 20);
            this.labChannel.Name = "labChannel";
            this.labChannel.Size = new System.Drawing.Size(52, 14);
            this.labChannel.TabIndex = 0;
            this.labChannel.Text = "Channel :";
            // 
            // cbxChannel
            // 
            this.cbxChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxChannel.FormattingEnabled = true;
            this.cbxChannel.Location = new System.Drawing.Point(65, 14);
            this.cbxChannel.Name = "cbxChannel";
            this.cbxChannel.Size = new System.Drawing.Size(81, 22);
            this.cbxChannel.TabIndex = 1;
            this.cbxChannel.Visible = false;
            // 
            // SettingAmaxAO
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.panelOutputValue);
            this.Controls.Add(this.panelSetting);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "SettingAmaxAO";
            this.Size = new System.Drawing.Size(609, 264);
            this.panelSetting.ResumeLayout(false);
            this.gbxSelItems.ResumeLayout(false);
            this.gbxSelItems.PerformLayout();
            this.gbxOutUnder4mA.ResumeLayout(false);
            this.gbxOutUnder4mA.PerformLayout();
            this.gbxSafety.ResumeLayout(false);
            this.gbxSafety.PerformLayout();
            this.gpxSlewRate.ResumeLayout(false);
            this.gpxSlewRate.PerformLayout();
            this.panelOutputValue.ResumeLayout(false);
            this.panelOutputValue.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tBarOutputVal)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel panelSetting;
        private System.Windows.Forms.Panel panelOutputValue;
        private System.Windows.Forms.Label labChannel;
        private System.Windows.Forms.TrackBar tBarOutputVal;
        private System.Windows.Forms.Label labOutputVal;
        private System.Windows.Forms.Button btnApplyOutput;
        private System.Windows.Forms.TextBox txtOutputVal;
        private System.Windows.Forms.Label labLow;
        private System.Windows.Forms.Label labHigh;
        public System.Windows.Forms.ComboBox cbxChannel;
        private System.Windows.Forms.TextBox txtSelChannel;
        private System.Windows.Forms.Button btnSetAsSafety;
        private System.Windows.Forms.GroupBox gbxSafety;
        private System.Windows.Forms.Button btnSetSafetyValue;
        private System.Windows.Forms.CheckBox chbxEnableSafety;
        private System.Windows.Forms.GroupBox gbxSelItems;
        private System.Windows.Forms.CheckBox chbxApplyAll;
        private System.Windows.Forms.Label labSlewRate;
        private System.Windows.Forms.Button btnApplySlewRate;
        private System.Windows.Forms.ComboBox cbxSlewRate;
        private System.Windows.Forms.Label labRange;
        private System.Windows.Forms.Button btnApplySelRange;
        public System.Windows.Forms.ComboBox cbxRange;
        private System.Windows.Forms.GroupBox gpxSlewRate;
        private System.Windows.Forms.CheckBox chbSlewRate;
        private System.Windows.Forms.Label labSafetyValue;
        private System.Windows.Forms.TextBox txtSafetyValue;
        private System.Windows.Forms.CheckBox chbOutUnder4mAEnable;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtOutUnder4mA;
        private System.Windows.Forms.Button btnApplyOutUnder4mA;
        private System.Windows.Forms.GroupBox gbxOutUnder4mA;
    }
}
