namespace Advantech.AmaxForm.ConfigPages.ModbusMapping
{
    partial class FormSettingMultiCfgFile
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
            this.btnCloseForm = new System.Windows.Forms.Button();
            this.gpxConfig0 = new System.Windows.Forms.GroupBox();
            this.btnCheckTp0 = new System.Windows.Forms.Button();
            this.btnExport0 = new System.Windows.Forms.Button();
            this.btnUpdateCfg0 = new System.Windows.Forms.Button();
            this.txtStatus0 = new System.Windows.Forms.TextBox();
            this.labelCfg0 = new System.Windows.Forms.Label();
            this.gpxConfig1 = new System.Windows.Forms.GroupBox();
            this.btnCheckTp1 = new System.Windows.Forms.Button();
            this.btnExport1 = new System.Windows.Forms.Button();
            this.btnUpdateCfg1 = new System.Windows.Forms.Button();
            this.txtStatus1 = new System.Windows.Forms.TextBox();
            this.labelCfg1 = new System.Windows.Forms.Label();
            this.gpxConfig2 = new System.Windows.Forms.GroupBox();
            this.btnCheckTp2 = new System.Windows.Forms.Button();
            this.btnExport2 = new System.Windows.Forms.Button();
            this.btnUpdateCfg2 = new System.Windows.Forms.Button();
            this.txtStatus2 = new System.Windows.Forms.TextBox();
            this.labelCfg2 = new System.Windows.Forms.Label();
            this.gpxConfig3 = new System.Windows.Forms.GroupBox();
            this.btnCheckTp3 = new System.Windows.Forms.Button();
            this.btnExport3 = new System.Windows.Forms.Button();
            this.btnUpdateCfg3 = new System.Windows.Forms.Button();
            this.txtStatus3 = new System.Windows.Forms.TextBox();
            this.labelCfg3 = new System.Windows.Forms.Label();
            this.gpxConfig4 = new System.Windows.Forms.GroupBox();
            this.btnCheckTp4 = new System.Windows.Forms.Button();
            this.btnExport4 = new System.Windows.Forms.Button();
            this.btnUpdateCfg4 = new System.Windows.Forms.Button();
            this.txtStatus4 = new System.Windows.Forms.TextBox();
            this.labelCfg4 = new System.Windows.Forms.Label();
            this.gpxConfig5 = new System.Windows.Forms.GroupBox();
            this.btnCheckTp5 = new System.Windows.Forms.Button();
            this.btnExport5 = new System.Windows.Forms.Button();
            this.btnUpdateCfg5 = new System.Windows.Forms.Button();
            this.txtStatus5 = new System.Windows.Forms.TextBox();
            this.labelCfg5 = new System.Windows.Forms.Label();
            this.gpxConfig6 = new System.Windows.Forms.GroupBox();
            this.btnCheckTp6 = new System.Windows.Forms.Button();
            this.btnExport6 = new System.Windows.Forms.Button();
            this.btnUpdateCfg6 = new System.Windows.Forms.Button();
            this.txtStatus6 = new System.Windows.Forms.TextBox();
            this.labelCfg6 = new System.Windows.Forms.Label();
            this.labelTip = new System.Windows.Forms.Label();
            this.btnUpdateTopology = new System.Windows.Forms.Button();
            this.gpxConfig0.SuspendLayout();
            this.gpxConfig1.SuspendLayout();
            this.gpxConfig2.SuspendLayout();
            this.gpxConfig3.SuspendLayout();
            this.gpxConfig4.SuspendLayout();
            this.gpxConfig5.SuspendLayout();
            this.gpxConfig6.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCloseForm
            // 
            this.btnCloseForm.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCloseForm.Location = new System.Drawing.Point(411, 511);
            this.btnCloseForm.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnCloseForm.Name = "btnCloseForm";
            this.btnCloseForm.Size = new System.Drawing.Size(75, 27);
            this.btnCloseForm.TabIndex = 33;
            this.btnCloseForm.Text = "Close";
            this.btnCloseForm.UseVisualStyleBackColor = true;
            this.btnCloseForm.Click += new System.EventHandler(this.btnCloseForm_Click);
            // 
            // gpxConfig0
            // 
            this.gpxConfig0.Controls.Add(this.btnCheckTp0);
            this.gpxConfig0.Controls.Add(this.btnExport0);
            this.gpxConfig0.Controls.Add(this.btnUpdateCfg0);
            this.gpxConfig0.Controls.Add(this.txtStatus0);
            this.gpxConfig0.Controls.Add(this.labelCfg0);
            this.gpxConfig0.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gpxConfig0.Location = new System.Drawing.Point(12, 14);
            this.gpxConfig0.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.gpxConfig0.Name = "gpxConfig0";
            this.gpxConfig0.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.gpxConfig0.Size = new System.Drawing.Size(485, 63);
            this.gpxConfig0.TabIndex = 34;
            this.gpxConfig0.TabStop = false;
            this.gpxConfig0.Text = "Config #0";
            // 
            // btnCheckTp0
            // 
            this.btnCheckTp0.Location = new System.Drawing.Point(206, 20);
            this.btnCheckTp0.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnCheckTp0.Name = "btnCheckTp0";
            this.btnCheckTp0.Size = new System.Drawing.Size(106, 27);
            this.btnCheckTp0.TabIndex = 2;
            this.btnCheckTp0.Text = "Check Topology";
            this.btnCheckTp0.UseVisualStyleBackColor = true;
            this.btnCheckTp0.Click += new System.EventHandler(this.btnCheckTp_Click);
            // 
            // btnExport0
            // 
            this.btnExport0.Location = new System.Drawing.Point(399, 20);
            this.btnExport0.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnExport0.Name = "btnExport0";
            this.btnExport0.Size = new System.Drawing.Size(75, 27);
            this.btnExport0.TabIndex = 2;
            this.btnExport0.Text = "Export";
            this.btnExport0.UseVisualStyleBackColor = true;
            this.btnExport0.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnUpdateCfg0
            // 
            this.btnUpdateCfg0.Location = new System.Drawing.Point(318, 20);
            this.btnUpdateCfg0.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnUpdateCfg0.Name = "btnUpdateCfg0";
            this.btnUpdateCfg0.Size = new System.Drawing.Size(75, 27);
            this.btnUpdateCfg0.TabIndex = 2;
            this.btnUpdateCfg0.Text = "Update";
            this.btnUpdateCfg0.UseVisualStyleBackColor = true;
            this.btnUpdateCfg0.Click += new System.EventHandler(this.btnUpdateCfg_Click);
            // 
            // txtStatus0
            // 
            this.txtStatus0.Location = new System.Drawing.Point(59, 20);
            this.txtStatus0.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtStatus0.Name = "txtStatus0";
            this.txtStatus0.ReadOnly = true;
            this.txtStatus0.Size = new System.Drawing.Size(141, 20);
            this.txtStatus0.TabIndex = 1;
            // 
            // labelCfg0
            // 
            this.labelCfg0.AutoSize = true;
            this.labelCfg0.Location = new System.Drawing.Point(18, 26);
            this.labelCfg0.Name = "labelCfg0";
            this.labelCfg0.Size = new System.Drawing.Size(41, 14);
            this.labelCfg0.TabIndex = 0;
            this.labelCfg0.Text = "Status:";
            // 
            // gpxConfig1
            // 
            this.gpxConfig1.Controls.Add(this.btnCheckTp1);
            this.gpxConfig1.Controls.Add(this.btnExport1);
            this.gpxConfig1.Controls.Add(this.btnUpdateCfg1);
            this.gpxConfig1.Controls.Add(this.txtStatus1);
            this.gpxConfig1.Controls.Add(this.labelCfg1);
            this.gpxConfig1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gpxConfig1.Location = new System.Drawing.Point(12, 84);
            this.gpxConfig1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.gpxConfig1.Name = "gpxConfig1";
            this.gpxConfig1.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.gpxConfig1.Size = new System.Drawing.Size(485, 63);
            this.gpxConfig1.TabIndex = 34;
            this.gpxConfig1.TabStop = false;
            this.gpxConfig1.Text = "Config #1";
            // 
            // btnCheckTp1
            // 
            this.btnCheckTp1.Location = new System.Drawing.Point(206, 20);
            this.btnCheckTp1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnCheckTp1.Name = "btnCheckTp1";
            this.btnCheckTp1.Size = new System.Drawing.Size(106, 27);
            this.btnCheckTp1.TabIndex = 2;
            this.btnCheckTp1.Text = "Check Topology";
            this.btnCheckTp1.UseVisualStyleBackColor = true;
            this.btnCheckTp1.Click += new System.EventHandler(this.btnCheckTp_Click);
            // 
            // btnExport1
            // 
            this.btnExport1.Location = new System.Drawing.Point(399, 20);
            this.btnExport1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnExport1.Name = "btnExport1";
            this.btnExport1.Size = new System.Drawing.Size(75, 27);
            this.btnExport1.TabIndex = 2;
            this.btnExport1.Text = "Export";
            this.btnExport1.UseVisualStyleBackColor = true;
            this.btnExport1.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnUpdateCfg1
            // 
            this.btnUpdateCfg1.Location = new System.Drawing.Point(318, 20);
            this.btnUpdateCfg1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnUpdateCfg1.Name = "btnUpdateCfg1";
            this.btnUpdateCfg1.Size = new System.Drawing.Size(75, 27);
            this.btnUpdateCfg1.TabIndex = 2;
            this.btnUpdateCfg1.Text = "Update";
            this.btnUpdateCfg1.UseVisualStyleBackColor = true;
            this.btnUpdateCfg1.Click += new System.EventHandler(this.btnUpdateCfg_Click);
            // 
            // txtStatus1
            // 
            this.txtStatus1.Location = new System.Drawing.Point(59, 20);
            this.txtStatus1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtStatus1.Name = "txtStatus1";
            this.txtStatus1.ReadOnly = true;
            this.txtStatus1.Size = new System.Drawing.Size(141, 20);
            this.txtStatus1.TabIndex = 1;
            // 
            // labelCfg1
            // 
            this.labelCfg1.AutoSize = true;
            this.labelCfg1.Location = new System.Drawing.Point(18, 26);
            this.labelCfg1.Name = "labelCfg1";
            this.labelCfg1.Size = new System.Drawing.Size(41, 14);
            this.labelCfg1.TabIndex = 0;
            this.labelCfg1.Text = "Status:";
            // 
            // gpxConfig2
            // 
            this.gpxConfig2.Controls.Add(this.btnCheckTp2);
            this.gpxConfig2.Controls.Add(this.btnExport2);
            this.gpxConfig2.Controls.Add(this.btnUpdateCfg2);
            this.gpxConfig2.Controls.Add(this.txtStatus2);
            this.gpxConfig2.Controls.Add(this.labelCfg2);
            this.gpxConfig2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gpxConfig2.Location = new System.Drawing.Point(12, 154);
            this.gpxConfig2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.gpxConfig2.Name = "gpxConfig2";
            this.gpxConfig2.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.gpxConfig2.Size = new System.Drawing.Size(485, 63);
            this.gpxConfig2.TabIndex = 34;
            this.gpxConfig2.TabStop = false;
            this.gpxConfig2.Text = "Config #2";
            // 
            // btnCheckTp2
            // 
            this.btnCheckTp2.Location = new System.Drawing.Point(206, 20);
            this.btnCheckTp2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnCheckTp2.Name = "btnCheckTp2";
            this.btnCheckTp2.Size = new System.Drawing.Size(106, 27);
            this.btnCheckTp2.TabIndex = 2;
            this.btnCheckTp2.Text = "Check Topology";
            this.btnCheckTp2.UseVisualStyleBackColor = true;
            this.btnCheckTp2.Click += new System.EventHandler(this.btnCheckTp_Click);
            // 
            // btnExport2
            // 
            this.btnExport2.Location = new System.Drawing.Point(399, 20);
            this.btnExport2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnExport2.Name = "btnExport2";
            this.btnExport2.Size = new System.Drawing.Size(75, 27);
            this.btnExport2.TabIndex = 2;
            this.btnExport2.Text = "Export";
            this.btnExport2.UseVisualStyleBackColor = true;
            this.btnExport2.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnUpdateCfg2
            // 
            this.btnUpdateCfg2.Location = new System.Drawing.Point(318, 20);
            this.btnUpdateCfg2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnUpdateCfg2.Name = "btnUpdateCfg2";
            this.btnUpdateCfg2.Size = new System.Drawing.Size(75, 27);
            this.btnUpdateCfg2.TabIndex = 2;
            this.btnUpdateCfg2.Text = "Update";
            this.btnUpdateCfg2.UseVisualStyleBackColor = true;
            this.btnUpdateCfg2.Click += new System.EventHandler(this.btnUpdateCfg_Click);
            // 
            // txtStatus2
            // 
            this.txtStatus2.Location = new System.Drawing.Point(59, 20);
            this.txtStatus2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtStatus2.Name = "txtStatus2";
            this.txtStatus2.ReadOnly = true;
            this.txtStatus2.Size = new System.Drawing.Size(141, 20);
            this.txtStatus2.TabIndex = 1;
            // 
            // labelCfg2
            // 
            this.labelCfg2.AutoSize = true;
            this.labelCfg2.Location = new System.Drawing.Point(18, 26);
            this.labelCfg2.Name = "labelCfg2";
            this.labelCfg2.Size = new System.Drawing.Size(41, 14);
            this.labelCfg2.TabIndex = 0;
            this.labelCfg2.Text = "Status:";
            // 
            // gpxConfig3
            // 
            this.gpxConfig3.Controls.Add(this.btnCheckTp3);
            this.gpxConfig3.Controls.Add(this.btnExport3);
            this.gpxConfig3.Controls.Add(this.btnUpdateCfg3);
            this.gpxConfig3.Controls.Add(this.txtStatus3);
            this.gpxConfig3.Controls.Add(this.labelCfg3);
            this.gpxConfig3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gpxConfig3.Location = new System.Drawing.Point(12, 224);
            this.gpxConfig3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.gpxConfig3.Name = "gpxConfig3";
            this.gpxConfig3.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.gpxConfig3.Size = new System.Drawing.Size(485, 63);
            this.gpxConfig3.TabIndex = 34;
            this.gpxConfig3.TabStop = false;
            this.gpxConfig3.Text = "Config #3";
            // 
            // btnCheckTp3
            // 
            this.btnCheckTp3.Location = new System.Drawing.Point(206, 20);
            this.btnCheckTp3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnCheckTp3.Name = "btnCheckTp3";
            this.btnCheckTp3.Size = new System.Drawing.Size(106, 27);
            this.btnCheckTp3.TabIndex = 2;
            this.btnCheckTp3.Text = "Check Topology";
            this.btnCheckTp3.UseVisualStyleBackColor = true;
            this.btnCheckTp3.Click += new System.EventHandler(this.btnCheckTp_Click);
            // 
            // btnExport3
            // 
            this.btnExport3.Location = new System.Drawing.Point(399, 20);
            this.btnExport3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnExport3.Name = "btnExport3";
            this.btnExport3.Size = new System.Drawing.Size(75, 27);
            this.btnExport3.TabIndex = 2;
            this.btnExport3.Text = "Export";
            this.btnExport3.UseVisualStyleBackColor = true;
            this.btnExport3.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnUpdateCfg3
            // 
            this.btnUpdateCfg3.Location = new System.Drawing.Point(318, 20);
            this.btnUpdateCfg3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnUpdateCfg3.Name = "btnUpdateCfg3";
            this.btnUpdateCfg3.Size = new System.Drawing.Size(75, 27);
            this.btnUpdateCfg3.TabIndex = 2;
            this.btnUpdateCfg3.Text = "Update";
            this.btnUpdateCfg3.UseVisualStyleBackColor = true;
            this.btnUpdateCfg3.Click += new System.EventHandler(this.btnUpdateCfg_Click);
            // 
            // txtStatus3
            // 
            this.txtStatus3.Location = new System.Drawing.Point(59, 20);
            this.txtStatus3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtStatus3.Name = "txtStatus3";
            this.txtStatus3.ReadOnly = true;
            this.txtStatus3.Size = new System.Drawing.Size(141, 20);
            this.txtStatus3.TabIndex = 1;
            // 
            // labelCfg3
            // 
            this.labelCfg3.AutoSize = true;
            this.labelCfg3.Location = new System.Drawing.Point(18, 26);
            this.labelCfg3.Name = "labelCfg3";
            this.labelCfg3.Size = new System.Drawing.Size(41, 14);
            this.labelCfg3.TabIndex = 0;
            this.labelCfg3.Text = "Status:";
            // 
            // gpxConfig4
            // 
            this.gpxConfig4.Controls.Add(this.btnCheckTp4);
            this.gpxConfig4.Controls.Add(this.btnExport4);
            this.gpxConfig4.Controls.Add(this.btnUpdateCfg4);
            this.gpxConfig4.Controls.Add(this.txtStatus4);
            this.gpxConfig4.Controls.Add(this.labelCfg4);
            this.gpxConfig4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gpxConfig4.Location = new System.Drawing.Point(12, 294);
            this.gpxConfig4.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.gpxConfig4.Name = "gpxConfig4";
            this.gpxConfig4.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.gpxConfig4.Size = new System.Drawing.Size(485, 63);
            this.gpxConfig4.TabIndex = 34;
            this.gpxConfig4.TabStop = false;
            this.gpxConfig4.Text = "Config #4";
            // 
            // btnCheckTp4
            // 
            this.btnCheckTp4.Location = new System.Drawing.Point(206, 20);
            this.btnCheckTp4.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnCheckTp4.Name = "btnCheckTp4";
            this.btnCheckTp4.Size = new System.Drawing.Size(106, 27);
            this.btnCheckTp4.TabIndex = 2;
            this.btnCheckTp4.Text = "Check Topology";
            this.btnCheckTp4.UseVisualStyleBackColor = true;
            this.btnCheckTp4.Click += new System.EventHandler(this.btnCheckTp_Click);
            // 
            // btnExport4
            // 
            this.btnExport4.Location = new System.Drawing.Point(399, 20);
            this.btnExport4.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnExport4.Name = "btnExport4";
            this.btnExport4.Size = new System.Drawing.Size(75, 27);
            this.btnExport4.TabIndex = 2;
            this.btnExport4.Text = "Export";
            this.btnExport4.UseVisualStyleBackColor = true;
            this.btnExport4.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnUpdateCfg4
            // 
            this.btnUpdateCfg4.Location = new System.Drawing.Point(318, 20);
            this.btnUpdateCfg4.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnUpdateCfg4.Name = "btnUpdateCfg4";
            this.btnUpdateCfg4.Size = new System.Drawing.Size(75, 27);
            this.btnUpdateCfg4.TabIndex = 2;
            this.btnUpdateCfg4.Text = "Update";
            this.btnUpdateCfg4.UseVisualStyleBackColor = true;
            this.btnUpdateCfg4.Click += new System.EventHandler(this.btnUpdateCfg_Click);
            // 
            // txtStatus4
            // 
            this.txtStatus4.Location = new System.Drawing.Point(59, 20);
            this.txtStatus4.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtStatus4.Name = "txtStatus4";
            this.txtStatus4.ReadOnly = true;
            this.txtStatus4.Size = new System.Drawing.Size(141, 20);
            this.txtStatus4.TabIndex = 1;
            // 
            // labelCfg4
            // 
            this.labelCfg4.AutoSize = true;
            this.labelCfg4.Location = new System.Drawing.Point(18, 26);
            this.labelCfg4.Name = "labelCfg4";
            this.labelCfg4.Size = new System.Drawing.Size(41, 14);
            this.labelCfg4.TabIndex = 0;
            this.labelCfg4.Text = "Status:";
            // 
            // gpxConfig5
            // 
            this.gpxConfig5.Controls.Add(this.btnCheckTp5);
            this.gpxConfig5.Controls.Add(this.btnExport5);
            this.gpxConfig5.Controls.Add(this.btnUpdateCfg5);
            this.gpxConfig5.Controls.Add(this.txtStatus5);
            this.gpxConfig5.Controls.Add(this.labelCfg5);
            this.gpxConfig5.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gpxConfig5.Location = new System.Drawing.Point(12, 364);
            this.gpxConfig5.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.gpxConfig5.Name = "gpxConfig5";
            this.gpxConfig5.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.gpxConfig5.Size = new System.Drawing.Size(485, 63);
            this.gpxConfig5.TabIndex = 34;
            this.gpxConfig5.TabStop = false;
            this.gpxConfig5.Text = "Config #5";
            // 
            // btnCheckTp5
            // 
            this.btnCheckTp5.Location = new System.Drawing.Point(206, 20);
            this.btnCheckTp5.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnCheckTp5.Name = "btnCheckTp5";
            this.btnCheckTp5.Size = new System.Drawing.Size(106, 27);
            this.btnCheckTp5.TabIndex = 2;
            this.btnCheckTp5.Text = "Check Topology";
            this.btnCheckTp5.UseVisualStyleBackColor = true;
            this.btnCheckTp5.Click += new System.EventHandler(this.btnCheckTp_Click);
            // 
            // btnExport5
            // 
            this.btnExport5.Location = new System.Drawing.Point(399, 20);
            this.btnExport5.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnExport5.Name = "btnExport5";
            this.btnExport5.Size = new System.Drawing.Size(75, 27);
            this.btnExport5.TabIndex = 2;
            this.btnExport5.Text = "Export";
            this.btnExport5.UseVisualStyleBackColor = true;
            this.btnExport5.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnUpdateCfg5
            // 
            this.btnUpdateCfg5.Location = new System.Drawing.Point(318, 20);
            this.btnUpdateCfg5.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnUpdateCfg5.Name = "btnUpdateCfg5";
            this.btnUpdateCfg5.Size = new System.Drawing.Size(75, 27);
            this.btnUpdateCfg5.TabIndex = 2;
            this.btnUpdateCfg5.Text = "Update";
            this.btnUpdateCfg5.UseVisualStyleBackColor = true;
            this.btnUpdateCfg5.Click += new System.EventHandler(this.btnUpdateCfg_Click);
            // 
            // txtStatus5
            // 
            this.txtStatus5.Location = new System.Drawing.Point(59, 20);
            this.txtStatus5.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtStatus5.Name = "txtStatus5";
            this.txtStatus5.ReadOnly = true;
            this.txtStatus5.Size = new System.Drawing.Size(141, 20);
            this.txtStatus5.TabIndex = 1;
            // 
            // labelCfg5
            // 
            this.labelCfg5.AutoSize = true;
            this.labelCfg5.Location = new System.Drawing.Point(18, 26);
            this.labelCfg5.Name = "labelCfg5";
            this.labelCfg5.Size = new System.Drawing.Size(41, 14);
            this.labelCfg5.TabIndex = 0;
            this.labelCfg5.Text = "Status:";
            // 
            // gpxConfig6
            // 
            this.gpxConfig6.Controls.Add(this.btnCheckTp6);
            this.gpxConfig6.Controls.Add(this.btnExport6);
            this.gpxConfig6.Controls.Add(this.btnUpdateCfg6);
            this.gpxConfig6.Controls.Add(this.txtStatus6);
            this.gpxConfig6.Controls.Add(this.labelCfg6);
            this.gpxConfig6.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gpxConfig6.Location = new System.Drawing.Point(12, 434);
            this.gpxConfig6.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.gpxConfig6.Name = "gpxConfig6";
            this.gpxConfig6.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.gpxConfig6.Size = new System.Drawing.Size(485, 63);
            this.gpxConfig6.TabIndex = 34;
            this.gpxConfig6.TabStop = false;
            this.gpxConfig6.Text = "Config #6";
            // 
            // btnCheckTp6
            // 
            this.btnCheckTp6.Location = new System.Drawing.Point(206, 20);
            this.btnCheckTp6.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnCheckTp6.Name = "btnCheckTp6";
            this.btnCheckTp6.Size = new System.Drawing.Size(106, 27);
            this.btnCheckTp6.TabIndex = 2;
            this.btnCheckTp6.Text = "Check Topology";
            this.btnCheckTp6.UseVisualStyleBackColor = true;
            this.btnCheckTp6.Click += new System.EventHandler(this.btnCheckTp_Click);
            // 
            // btnExport6
            // 
            this.btnExport6.Location = new System.Drawing.Point(399, 20);
            this.btnExport6.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnExport6.Name = "btnExport6";
            this.btnExport6.Size = new System.Drawing.Size(75, 27);
            this.btnExport6.TabIndex = 2;
            this.btnExport6.Text = "Export";
            this.btnExport6.UseVisualStyleBackColor = true;
            this.btnExport6.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnUpdateCfg6
            // 
            this.btnUpdateCfg6.Location = new System.Drawing.Point(318, 20);
            this.btnUpdateCfg6.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnUpdateCfg6.Name = "btnUpdateCfg6";
            this.btnUpdateCfg6.Size = new System.Drawing.Size(75, 27);
            this.btnUpdateCfg6.TabIndex = 2;
            this.btnUpdateCfg6.Text = "Update";
            this.btnUpdateCfg6.UseVisualStyleBackColor = true;
            this.btnUpdateCfg6.Click += new System.EventHandler(this.btnUpdateCfg_Click);
            // 
            // txtStatus6
            // 
            this.txtStatus6.Location = new System.Drawing.Point(59, 20);
            this.txtStatus6.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtStatus6.Name = "txtStatus6";
            this.txtStatus6.ReadOnly = true;
            this.txtStatus6.Size = new System.Drawing.Size(141, 20);
            this.txtStatus6.TabIndex = 1;
            // 
            // labelCfg6
            // 
            this.labelCfg6.AutoSize = true;
            this.labelCfg6.Location = new System.Drawing.Point(18, 26);
            this.labelCfg6.Name = "labelCfg6";
            this.labelCfg6.Size = new System.Drawing.Size(41, 14);
            this.labelCfg6.TabIndex = 0;
            this.labelCfg6.Text = "Status:";
            // 
            // labelTip
            // 
            this.labelTip.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTip.Location = new System.Drawing.Point(12, 510);
            this.labelTip.Name = "labelTip";
            this.labelTip.Size = new System.Drawing.Size(281, 44);
            this.labelTip.TabIndex = 35;
            this.labelTip.Text = "After clicking \"Update Topology\", the first matching configuration will be marked as \"In Effect\".";
            // 
            // btnUpdateTopology
            // 
            this.btnUpdateTopology.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnUpdateTopology.Location = new System.Drawing.Point(299, 511);
            this.btnUpdateTopology.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnUpdateTopology.Name = "btnUpdateTopology";
            this.btnUpdateTopology.Size = new System.Drawing.Size(106, 27);
            this.btnUpdateTopology.TabIndex = 2;
            this.btnUpdateTopology.Text = "Update Topology";
            this.btnUpdateTopology.UseVisualStyleBackColor = true;
            this.btnUpdateTopology.Click += new System.EventHandler(this.btnUpdateTopology_Click);
            // 
            // FormSettingMultiCfgFile
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(509, 555);
            this.Controls.Add(this.btnUpdateTopology);
            this.Controls.Add(this.labelTip);
            this.Controls.Add(this.gpxConfig6);
            this.Controls.Add(this.gpxConfig5);
            this.Controls.Add(this.gpxConfig2);
            this.Controls.Add(this.gpxConfig4);
            this.Controls.Add(this.gpxConfig1);
            this.Controls.Add(this.gpxConfig3);
            this.Controls.Add(this.gpxConfig0);
            this.Controls.Add(this.btnCloseForm);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "FormSettingMultiCfgFile";
            this.Text = "Config File Management";
            this.Load += new System.EventHandler(this.FormSettingMultiCfgFile_Load);
            this.gpxConfig0.ResumeLayout(false);
            this.gpxConfig0.PerformLayout();
            this.gpxConfig1.ResumeLayout(false);
            this.gpxConfig1.PerformLayout();
            this.gpxConfig2.ResumeLayout(false);
            this.gpxConfig2.PerformLayout();
            this.gpxConfig3.ResumeLayout(false);
            this.gpxConfig3.PerformLayout();
            this.gpxConfig4.ResumeLayout(false);
            this.gpxConfig4.PerformLayout();
            this.gpxConfig5.ResumeLayout(false);
            this.gpxConfig5.PerformLayout();
            this.gpxConfig6.ResumeLayout(false);
            this.gpxConfig6.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnCloseForm;
        private System.Windows.Forms.GroupBox gpxConfig0;
        private System.Windows.Forms.Button btnCheckTp0;
        private System.Windows.Forms.Button btnUpdateCfg0;
        private System.Windows.Forms.TextBox txtStatus0;
        private System.Windows.Forms.Label labelCfg0;
        private System.Windows.Forms.Button btnExport0;
        private System.Windows.Forms.GroupBox gpxConfig1;
        private System.Windows.Forms.Button btnCheckTp1;
        private System.Windows.Forms.Button btnExport1;
        private System.Windows.Forms.Button btnUpdateCfg1;
        private System.Windows.Forms.TextBox txtStatus1;
        private System.Windows.Forms.Label labelCfg1;
        private System.Windows.Forms.GroupBox gpxConfig2;
        private System.Windows.Forms.Button btnCheckTp2;
        private System.Windows.Forms.Button btnExport2;
        private System.Windows.Forms.Button btnUpdateCfg2;
        private System.Windows.Forms.TextBox txtStatus2;
        private System.Windows.Forms.Label labelCfg2;
        private System.Windows.Forms.GroupBox gpxConfig3;
        private System.Windows.Forms.Button btnCheckTp3;
        private System.Windows.Forms.Button btnExport3;
        private System.Windows.Forms.Button btnUpdateCfg3;
        private System.Windows.Forms.TextBox txtStatus3;
        private System.Windows.Forms.Label labelCfg3;
        private System.Windows.Forms.GroupBox gpxConfig4;
        private System.Windows.Forms.Button btnCheckTp4;
        private System.Windows.Forms.Button btnExport4;
        private System.Windows.Forms.Button btnUpdateCfg4;
        private System.Windows.Forms.TextBox txtStatus4;
        private System.Windows.Forms.Label labelCfg4;
        private System.Windows.Forms.GroupBox gpxConfig5;
        private System.Windows.Forms.Button btnCheckTp5;
        private System.Windows.Forms.Button btnExport5;
        private System.Windows.Forms.Button btnUpdateCfg5;
        private System.Windows.Forms.TextBox txtStatus5;
        private System.Windows.Forms.Label labelCfg5;
        private System.Windows.Forms.GroupBox gpxConfig6;
        private System.Windows.Forms.Button btnCheckTp6;
        private System.Windows.Forms.Button btnExport6;
        private System.Windows.Forms.Button btnUpdateCfg6;
        private System.Windows.Forms.TextBox txtStatus6;
        private System.Windows.Forms.Label labelCfg6;
        private System.Windows.Forms.Label labelTip;
        private System.Windows.Forms.Button btnUpdateTopology;
    }
}
