/*
 * Shows one analog channel as a small bordered panel: a slot label, the value to four decimals,
 * its unit, a status LED and an Output button. The owner pushes Channel, Mode, Value and Unit in
 * through the setters, and each setter updates its label or button at once. The Output button is
 * visible only when Mode is set to AoMode. A click on it is forwarded with the stored channel
 * number through EvtOverViewOutputClick. The LED is driven separately by IsErrorAlarm and
 * LightOnOff.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Advantech.Graph;

namespace Advantech.AdamForm.Adam200.Adam217PN
{ 
    public class ChannelOverview : UserControl
    {
        private Label labelSlot;
        private Label labelValue;
        private Label labelUnit;
        public delegate void DelegateOverViewOutputClick(int channel);
        /// <summary>
        /// This is a public delegate field, not an event, so owners assign handlers to it directly.
        /// It stays null until one is assigned, which btnOutput_Click checks before calling it.
        /// </summary>
        public DelegateOverViewOutputClick EvtOverViewOutputClick;
        private AioOperationMode m_mode;
        private int m_channel;
        private float m_value;
        private Button btnOutput;
        private IContainer components = null;

        public ChannelOverview()
        {
            InitializeComponent();
        }
         
        public ChannelOverview(int channel)
        {
            InitializeComponent();
            Channel = channel;
        }
        public int Channel
        {
            set
            {
                m_channel = value;
                // The label shows the number after an X, so channel 7 reads "X7".
                labelSlot.Text = "X" + value.ToString();
            }
            get
            {
                return m_channel;
            }
        }
        public AioOperationMode Mode
        {
            set
            {
                m_mode = value;
                // Only AoMode shows the Output button; every other mode hides it.
                btnOutput.Visible = (m_mode == AioOperationMode.AoMode) ? true : false;
            }
        }
        public float Value
        {
            set
            {
                m_value = value;
                // The value is always shown with four decimals, so 4.5 reads "4.5000". Until the
                // first set, the label keeps its initial "N/A".
                labelValue.Text = m_value.ToString("0.0000");
            }
            get
            {
                return m_value;
            }
        }
        public string Unit
        {
            set
            {
                labelUnit.Text = value;
            }
        }
        /// <summary>
        /// Either branch also switches the LED on. An alarm lights it red, and no alarm lights it
        /// yellow.
        /// </summary>
        public void IsErrorAlarm(bool is_alarm)
        {
            if (is_alarm)
            {
                this.adamLight.LightOnColor = Color.Red;
            }
            else 
            {
                this.adamLight.LightOnColor = Color.Yellow;
            }
            this.adamLight.Value = true;
        }

        public void LightOnOff(bool on_off)
        {
            this.adamLight.Value = on_off;
        }

        private void btnOutput_Click(object sender, EventArgs e)
        {
            if (EvtOverViewOutputClick != null)
            {
                EvtOverViewOutputClick(m_channel);
            }
        }

        private AdamLight adamLight;
        private TableLayoutPanel tableLayoutPanel1;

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
            this.labelSlot = new System.Windows.Forms.Label();
            this.labelValue = new System.Windows.Forms.Label();
            this.labelUnit = new System.Windows.Forms.Label();
            this.btnOutput = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.adamLight = new Advantech.Graph.AdamLight();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelSlot
            // 
            this.labelSlot.AutoSize = true;
            this.labelSlot.Location = new System.Drawing.Point(10, 6);
            this.labelSlot.Name = "labelSlot";
            this.labelSlot.Size = new System.Drawing.Size(14, 14);
            this.labelSlot.TabIndex = 1;
            this.labelSlot.Text = "X";
            // 
            // labelValue
            // 
            this.labelValue.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.labelValue.AutoSize = true;
            this.labelValue.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelValue.Location = new System.Drawing.Point(66, 1);
            this.labelValue.Margin = new System.Windows.Forms.Padding(0);
            this.labelValue.Name = "labelValue";
            this.labelValue.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.labelValue.Size = new System.Drawing.Size(34, 18);
            this.labelValue.TabIndex = 2;
            this.labelValue.Text = "N/A";
            // 
            // labelUnit
            // 
            this.labelUnit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelUnit.AutoSize = true;
            this.labelUnit.Location = new System.Drawing.Point(100, 6);
            this.labelUnit.Margin = new System.Windows.Forms.Padding(0);
            this.labelUnit.Name = "labelUnit";
            this.labelUnit.Size = new System.Drawing.Size(23, 14);
            this.labelUnit.TabIndex = 3;
            this.labelUnit.Text = "mA";
            // 
            // btnOutput
            // 
            this.btnOutput.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnOutput.Location = new System.Drawing.Point(42, 44);
            this.btnOutput.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnOutput.Name = "btnOutput";
            this.btnOutput.Size = new System.Drawing.Size(75, 25);
            this.btnOutput.TabIndex = 4;
            this.btnOutput.Text = "Output";
            this.btnOutput.UseVisualStyleBackColor = true;
            this.btnOutput.Visible = false;
            this.btnOutput.Click += new System.EventHandler(this.btnOutput_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 74.62687F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25.37313F));
            this.tableLayoutPanel1.Controls.Add(this.labelUnit, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelValue, 0, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(13, 23);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(134, 20);
            this.tableLayoutPanel1.TabIndex = 5;
            // 
            // adamLight
            // 
            this.adamLight.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLight.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLight.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLight.Location = new System.Drawing.Point(128, 4);
            this.adamLight.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.adamLight.Name = "adamLight";
            this.adamLight.Registration = "";
            this.adamLight.Size = new System.Drawing.Size(24, 24);
            this.adamLight.Style = Advantech.Graph.LightStyle.AdamLed;
            this.adamLight.TabIndex = 9;
            this.adamLight.Value = false;
            // 
            // ChannelOverview
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.SkyBlue;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.adamLight);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.btnOutput);
            this.Controls.Add(this.labelSlot);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "ChannelOverview";
            this.Size = new System.Drawing.Size(158, 73);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
