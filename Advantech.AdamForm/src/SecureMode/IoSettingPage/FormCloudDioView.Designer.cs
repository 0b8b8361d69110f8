namespace Advantech.AdamForm.SecureMode.IoSettingPage
{
    partial class FormCloudDioView
    {
        private System.ComponentModel.IContainer components;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCloudDioView));
            this.panelCh4 = new System.Windows.Forms.Panel();
            this.adamLight4 = new Advantech.Graph.AdamLight();
            this.cbxWDT4 = new System.Windows.Forms.CheckBox();
            this.btnCh4 = new System.Windows.Forms.Button();
            this.cbxWDT5 = new System.Windows.Forms.CheckBox();
            this.btnCh5 = new System.Windows.Forms.Button();
            this.panelCh5 = new System.Windows.Forms.Panel();
            this.adamLight5 = new Advantech.Graph.AdamLight();
            this.cbxWDT6 = new System.Windows.Forms.CheckBox();
            this.btnCh6 = new System.Windows.Forms.Button();
            this.panelCh6 = new System.Windows.Forms.Panel();
            this.adamLight6 = new Advantech.Graph.AdamLight();
            this.cbxWDT7 = new System.Windows.Forms.CheckBox();
            this.btnCh7 = new System.Windows.Forms.Button();
            this.panelCh7 = new System.Windows.Forms.Panel();
            this.adamLight7 = new Advantech.Graph.AdamLight();
            this.cbxWDT10 = new System.Windows.Forms.CheckBox();
            this.btnCh10 = new System.Windows.Forms.Button();
            this.panelCh10 = new System.Windows.Forms.Panel();
            this.adamLight10 = new Advantech.Graph.AdamLight();
            this.cbxWDT8 = new System.Windows.Forms.CheckBox();
            this.btnCh8 = new System.Windows.Forms.Button();
            this.panelCh8 = new System.Windows.Forms.Panel();
            this.adamLight8 = new Advantech.Graph.AdamLight();
            this.panelCh9 = new System.Windows.Forms.Panel();
            this.adamLight9 = new Advantech.Graph.AdamLight();
            this.cbxWDT9 = new System.Windows.Forms.CheckBox();
            this.btnCh9 = new System.Windows.Forms.Button();
            this.labelPromptString = new System.Windows.Forms.Label();
            this.cbxWDT2 = new System.Windows.Forms.CheckBox();
            this.btnCh2 = new System.Windows.Forms.Button();
            this.cbxWDT0 = new System.Windows.Forms.CheckBox();
            this.btnCh0 = new System.Windows.Forms.Button();
            this.panelCh0 = new System.Windows.Forms.Panel();
            this.adamLight0 = new Advantech.Graph.AdamLight();
            this.cbxWDT1 = new System.Windows.Forms.CheckBox();
            this.btnCh1 = new System.Windows.Forms.Button();
            this.panelCh1 = new System.Windows.Forms.Panel();
            this.adamLight1 = new Advantech.Graph.AdamLight();
            this.cbxWDT3 = new System.Windows.Forms.CheckBox();
            this.btnCh3 = new System.Windows.Forms.Button();
            this.panelCh3 = new System.Windows.Forms.Panel();
            this.adamLight3 = new Advantech.Graph.AdamLight();
            this.panelCh2 = new System.Windows.Forms.Panel();
            this.adamLight2 = new Advantech.Graph.AdamLight();
            this.btnCh11 = new System.Windows.Forms.Button();
            this.cbxWDT16 = new System.Windows.Forms.CheckBox();
            this.btnCh16 = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.chbxCommWDT = new System.Windows.Forms.CheckBox();
            this.btnApplyWDT = new System.Windows.Forms.Button();
            this.cbxWDT17 = new System.Windows.Forms.CheckBox();
            this.btnCh17 = new System.Windows.Forms.Button();
            this.panelCh15 = new System.Windows.Forms.Panel();
            this.adamLight15 = new Advantech.Graph.AdamLight();
            this.cbxWDT15 = new System.Windows.Forms.CheckBox();
            this.btnCh15 = new System.Windows.Forms.Button();
            this.panelCh17 = new System.Windows.Forms.Panel();
            this.adamLight17 = new Advantech.Graph.AdamLight();
            this.panelCh16 = new System.Windows.Forms.Panel();
            this.adamLight16 = new Advantech.Graph.AdamLight();
            this.tabPageChannel = new System.Windows.Forms.TabPage();
            this.panelCh14 = new System.Windows.Forms.Panel();
            this.adamLight14 = new Advantech.Graph.AdamLight();
            this.cbxWDT14 = new System.Windows.Forms.CheckBox();
            this.btnCh14 = new System.Windows.Forms.Button();
            this.panelCh13 = new System.Windows.Forms.Panel();
            this.adamLight13 = new Advantech.Graph.AdamLight();
            this.cbxWDT13 = new System.Windows.Forms.CheckBox();
            this.btnCh13 = new System.Windows.Forms.Button();
            this.panelCh12 = new System.Windows.Forms.Panel();
            this.adamLight12 = new Advantech.Graph.AdamLight();
            this.cbxWDT12 = new System.Windows.Forms.CheckBox();
            this.btnCh12 = new System.Windows.Forms.Button();
            this.panelCnt1 = new System.Windows.Forms.Panel();
            this.txtCnt1 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.panelCnt0 = new System.Windows.Forms.Panel();
            this.txtCnt0 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panelCh11 = new System.Windows.Forms.Panel();
            this.adamLight11 = new Advantech.Graph.AdamLight();
            this.cbxWDT11 = new System.Windows.Forms.CheckBox();
            this.lblTitle = new System.Windows.Forms.Label();
            this.tabControlChannel = new System.Windows.Forms.TabControl();
            this.tabPageModbus = new System.Windows.Forms.TabPage();
            this.listViewModbus = new System.Windows.Forms.ListView();
            this.columnHeaderLocation = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderType = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderValDec = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderDescription = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeaderMode = new System.Windows.Forms.ColumnHeader();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.panelCh4.SuspendLayout();
            this.panelCh5.SuspendLayout();
            this.panelCh6.SuspendLayout();
            this.panelCh7.SuspendLayout();
            this.panelCh10.SuspendLayout();
            this.panelCh8.SuspendLayout();
            this.panelCh9.SuspendLayout();
            this.panelCh0.SuspendLayout();
            this.panelCh1.SuspendLayout();
            this.panelCh3.SuspendLayout();
            this.panelCh2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panelCh15.SuspendLayout();
            this.panelCh17.SuspendLayout();
            this.panelCh16.SuspendLayout();
            this.tabPageChannel.SuspendLayout();
            this.panelCh14.SuspendLayout();
            this.panelCh13.SuspendLayout();
            this.panelCh12.SuspendLayout();
            this.panelCnt1.SuspendLayout();
            this.panelCnt0.SuspendLayout();
            this.panelCh11.SuspendLayout();
            this.tabControlChannel.SuspendLayout();
            this.tabPageModbus.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelCh4
            // 
            this.panelCh4.BackColor = System.Drawing.Color.SkyBlue;
            this.panelCh4.Controls.Add(this.adamLight4);
            this.panelCh4.Controls.Add(this.cbxWDT4);
            this.panelCh4.Controls.Add(this.btnCh4);
            this.panelCh4.Location = new System.Drawing.Point(8, 210);
            this.panelCh4.Margin = new System.Windows.Forms.Padding(4);
            this.panelCh4.Name = "panelCh4";
            this.panelCh4.Size = new System.Drawing.Size(235, 50);
            this.panelCh4.TabIndex = 17;
            // 
            // adamLight4
            // 
            this.adamLight4.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLight4.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLight4.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLight4.Location = new System.Drawing.Point(95, 10);
            this.adamLight4.Margin = new System.Windows.Forms.Padding(4);
            this.adamLight4.Name = "adamLight4";
            this.adamLight4.Registration = "";
            this.adamLight4.Size = new System.Drawing.Size(32, 30);
            this.adamLight4.Style = default(Advantech.Graph.LightStyle);
            this.adamLight4.TabIndex = 24;
            this.adamLight4.Value = false;
            // 
            // cbxWDT4
            // 
            this.cbxWDT4.Location = new System.Drawing.Point(136, 10);
            this.cbxWDT4.Margin = new System.Windows.Forms.Padding(4);
            this.cbxWDT4.Name = "cbxWDT4";
            this.cbxWDT4.Size = new System.Drawing.Size(85, 30);
            this.cbxWDT4.TabIndex = 23;
            this.cbxWDT4.Text = "FSV";
            // 
            // btnCh4
            // 
            this.btnCh4.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh4.Location = new System.Drawing.Point(8, 10);
            this.btnCh4.Margin = new System.Windows.Forms.Padding(4);
            this.btnCh4.Name = "btnCh4";
            this.btnCh4.Size = new System.Drawing.Size(75, 30);
            this.btnCh4.TabIndex = 5;
            this.btnCh4.Text = "DIO";
            this.btnCh4.UseVisualStyleBackColor = false;
            this.btnCh4.Click += new System.EventHandler(this.btnCh_Click);
            // 
            // cbxWDT5
            // 
            this.cbxWDT5.Location = new System.Drawing.Point(136, 10);
            this.cbxWDT5.Margin = new System.Windows.Forms.Padding(4);
            this.cbxWDT5.Name = "cbxWDT5";
            this.cbxWDT5.Size = new System.Drawing.Size(85, 30);
            this.cbxWDT5.TabIndex = 24;
            this.cbxWDT5.Text = "FSV";
            // 
            // btnCh5
            // 
            this.btnCh5.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh5.Location = new System.Drawing.Point(8, 10);
            this.btnCh5.Margin = new System.Windows.Forms.Padding(4);
            this.btnCh5.Name = "btnCh5";
            this.btnCh5.Size = new System.Drawing.Size(75, 30);
            this.btnCh5.TabIndex = 6;
            this.btnCh5.Text = "DIO";
            this.btnCh5.UseVisualStyleBackColor = false;
            this.btnCh5.Click += new System.EventHandler(this.btnCh_Click);
            // 
            // panelCh5
            // 
            this.panelCh5.BackColor = System.Drawing.Color.SkyBlue;
            this.panelCh5.Controls.Add(this.adamLight5);
            this.panelCh5.Controls.Add(this.cbxWDT5);
            this.panelCh5.Controls.Add(this.btnCh5);
            this.panelCh5.Location = new System.Drawing.Point(8, 260);
            this.panelCh5.Margin = new System.Windows.Forms.Padding(4);
            this.panelCh5.Name = "panelCh5";
            this.panelCh5.Size = new System.Drawing.Size(235, 50);
            this.panelCh5.TabIndex = 16;
            // 
            // adamLight5
            // 
            this.adamLight5.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLight5.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLight5.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLight5.Location = new System.Drawing.Point(95, 10);
            this.adamLight5.Margin = new System.Windows.Forms.Padding(4);
            this.adamLight5.Name = "adamLight5";
            this.adamLight5.Registration = "";
            this.adamLight5.Size = new System.Drawing.Size(32, 30);
            this.adamLight5.Style = default(Advantech.Graph.LightStyle);
            this.adamLight5.TabIndex = 25;
            this.adamLight5.Value = false;
            // 
            // cbxWDT6
            // 
            this.cbxWDT6.Location = new System.Drawing.Point(136, 10);
            this.cbxWDT6.Margin = new System.Windows.Forms.Padding(4);
            this.cbxWDT6.Name = "cbxWDT6";
            this.cbxWDT6.Size = new System.Drawing.Size(85, 30);
            this.cbxWDT6.TabIndex = 25;
            this.cbxWDT6.Text = "FSV";
            // 
            // btnCh6
            // 
            this.btnCh6.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh6.Location = new System.Drawing.Point(8, 10);
            this.btnCh6.Margin = new System.Windows.Forms.Padding(4);
            this.btnCh6.Name = "btnCh6";
            this.btnCh6.Size = new System.Drawing.Size(75, 30);
            this.btnCh6.TabIndex = 7;
            this.btnCh6.Text = "DIO";
            this.btnCh6.UseVisualStyleBackColor = false;
            this.btnCh6.Click += new System.EventHandler(this.btnCh_Click);
            // 
            // panelCh6
            // 
            this.panelCh6.BackColor = System.Drawing.Color.SkyBlue;
            this.panelCh6.Controls.Add(this.adamLight6);
            this.panelCh6.Controls.Add(this.cbxWDT6);
            this.panelCh6.Controls.Add(this.btnCh6);
            this.panelCh6.Location = new System.Drawing.Point(243, 10);
            this.panelCh6.Margin = new System.Windows.Forms.Padding(4);
            this.panelCh6.Name = "panelCh6";
            this.panelCh6.Size = new System.Drawing.Size(235, 50);
            this.panelCh6.TabIndex = 15;
            // 
            // adamLight6
            // 
            this.adamLight6.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLight6.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLight6.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLight6.Location = new System.Drawing.Point(95, 10);
            this.adamLight6.Margin = new System.Windows.Forms.Padding(4);
            this.adamLight6.Name = "adamLight6";
            this.adamLight6.Registration = "";
            this.adamLight6.Size = new System.Drawing.Size(32, 30);
            this.adamLight6.Style = default(Advantech.Graph.LightStyle);
            this.adamLight6.TabIndex = 26;
            this.adamLight6.Value = false;
            // 
            // cbxWDT7
            // 
            this.cbxWDT7.Location = new System.Drawing.Point(136, 10);
            this.cbxWDT7.Margin = new System.Windows.Forms.Padding(4);
            this.cbxWDT7.Name = "cbxWDT7";
            this.cbxWDT7.Size = new System.Drawing.Size(85, 30);
            this.cbxWDT7.TabIndex = 26;
            this.cbxWDT7.Text = "FSV";
            // 
            // btnCh7
            // 
            this.btnCh7.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh7.Location = new System.Drawing.Point(8, 10);
            this.btnCh7.Margin = new System.Windows.Forms.Padding(4);
            this.btnCh7.Name = "btnCh7";
            this.btnCh7.Size = new System.Drawing.Size(75, 30);
            this.btnCh7.TabIndex = 8;
            this.btnCh7.Text = "DIO";
            this.btnCh7.UseVisualStyleBackColor = false;
            this.btnCh7.Click += new System.EventHandler(this.btnCh_Click);
            // 
            // panelCh7
            // 
            this.panelCh7.BackColor = System.Drawing.Color.SkyBlue;
            this.panelCh7.Controls.Add(this.adamLight7);
            this.panelCh7.Controls.Add(this.cbxWDT7);
            this.panelCh7.Controls.Add(this.btnCh7);
            this.panelCh7.Location = new System.Drawing.Point(243, 60);
            this.panelCh7.Margin = new System.Windows.Forms.Padding(4);
            this.panelCh7.Name = "panelCh7";
            this.panelCh7.Size = new System.Drawing.Size(235, 50);
            this.panelCh7.TabIndex = 14;
            // 
            // adamLight7
            // 
            this.adamLight7.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLight7.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLight7.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLight7.Location = new System.Drawing.Point(95, 10);
            this.adamLight7.Margin = new System.Windows.Forms.Padding(4);
            this.adamLight7.Name = "adamLight7";
            this.adamLight7.Registration = "";
            this.adamLight7.Size = new System.Drawing.Size(32, 30);
            this.adamLight7.Style = default(Advantech.Graph.LightStyle);
            this.adamLight7.TabIndex = 27;
            this.adamLight7.Value = false;
            // 
            // cbxWDT10
            // 
            this.cbxWDT10.Location = new System.Drawing.Point(136, 10);
            this.cbxWDT10.Margin = new System.Windows.Forms.Padding(4);
            this.cbxWDT10.Name = "cbxWDT10";
            this.cbxWDT10.Size = new System.Drawing.Size(85, 30);
            this.cbxWDT10.TabIndex = 29;
            this.cbxWDT10.Text = "FSV";
            // 
            // btnCh10
            // 
            this.btnCh10.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh10.Location = new System.Drawing.Point(8, 10);
            this.btnCh10.Margin = new System.Windows.Forms.Padding(4);
            this.btnCh10.Name = "btnCh10";
            this.btnCh10.Size = new System.Drawing.Size(75, 30);
            this.btnCh10.TabIndex = 11;
            this.btnCh10.Text = "DIO";
            this.btnCh10.UseVisualStyleBackColor = false;
            this.btnCh10.Click += new System.EventHandler(this.btnCh_Click);
            // 
            // panelCh10
            // 
            this.panelCh10.BackColor = System.Drawing.Color.SkyBlue;
            this.panelCh10.Controls.Add(this.adamLight10);
            this.panelCh10.Controls.Add(this.cbxWDT10);
            this.panelCh10.Controls.Add(this.btnCh10);
            this.panelCh10.Location = new System.Drawing.Point(243, 210);
            this.panelCh10.Margin = new System.Windows.Forms.Padding(4);
            this.panelCh10.Name = "panelCh10";
            this.panelCh10.Size = new System.Drawing.Size(235, 50);
            this.panelCh10.TabIndex = 13;
            // 
            // adamLight10
            // 
            this.adamLight10.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLight10.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLight10.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLight10.Location = new System.Drawing.Point(95, 10);
            this.adamLight10.Margin = new System.Windows.Forms.Padding(4);
            this.adamLight10.Name = "adamLight10";
            this.adamLight10.Registration = "";
            this.adamLight10.Size = new System.Drawing.Size(32, 30);
            this.adamLight10.Style = default(Advantech.Graph.LightStyle);
            this.adamLight10.TabIndex = 30;
            this.adamLight10.Value = false;
            // 
            // cbxWDT8
            // 
            this.cbxWDT8.Location = new System.Drawing.Point(136, 10);
            this.cbxWDT8.Margin = new System.Windows.Forms.Padding(4);
            this.cbxWDT8.Name = "cbxWDT8";
            this.cbxWDT8.Size = new System.Drawing.Size(85, 30);
            this.cbxWDT8.TabIndex = 27;
            this.cbxWDT8.Text = "FSV";
            // 
            // btnCh8
            // 
            this.btnCh8.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh8.Location = new System.Drawing.Point(8, 10);
            this.btnCh8.Margin = new System.Windows.Forms.Padding(4);
            this.btnCh8.Name = "btnCh8";
            this.btnCh8.Size = new System.Drawing.Size(75, 30);
            this.btnCh8.TabIndex = 9;
            this.btnCh8.Text = "DIO";
            this.btnCh8.UseVisualStyleBackColor = false;
            this.btnCh8.Click += new System.EventHandler(this.btnCh_Click);
            // 
            // panelCh8
            // 
            this.panelCh8.BackColor = System.Drawing.Color.SkyBlue;
            this.panelCh8.Controls.Add(this.adamLight8);
            this.panelCh8.Controls.Add(this.cbxWDT8);
            this.panelCh8.Controls.Add(this.btnCh8);
            this.panelCh8.Location = new System.Drawing.Point(243, 110);
            this.panelCh8.Margin = new System.Windows.Forms.Padding(4);
            this.panelCh8.Name = "panelCh8";
            this.panelCh8.Size = new System.Drawing.Size(235, 50);
            this.panelCh8.TabIndex = 12;
            // 
            // adamLight8
            // 
            this.adamLight8.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLight8.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLight8.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLight8.Location = new System.Drawing.Point(95, 10);
            this.adamLight8.Margin = new System.Windows.Forms.Padding(4);
            this.adamLight8.Name = "adamLight8";
            this.adamLight8.Registration = "";
            this.adamLight8.Size = new System.Drawing.Size(32, 30);
            this.adamLight8.Style = default(Advantech.Graph.LightStyle);
            this.adamLight8.TabIndex = 28;
            this.adamLight8.Value = false;
            // 
            // panelCh9
            // 
            this.panelCh9.BackColor = System.Drawing.Color.SkyBlue;
            this.panelCh9.Controls.Add(this.adamLight9);
            this.panelCh9.Controls.Add(this.cbxWDT9);
            this.panelCh9.Controls.Add(this.btnCh9);
            this.panelCh9.Location = new System.Drawing.Point(243, 160);
            this.panelCh9.Margin = new System.Windows.Forms.Padding(4);
            this.panelCh9.Name = "panelCh9";
            this.panelCh9.Size = new System.Drawing.Size(235, 50);
            this.panelCh9.TabIndex = 11;
            // 
            // adamLight9
            // 
            this.adamLight9.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLight9.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLight9.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLight9.Location = new System.Drawing.Point(95, 10);
            this.adamLight9.Margin = new System.Windows.Forms.Padding(4);
            this.adamLight9.Name = "adamLight9";
            this.adamLight9.Registration = "";
            this.adamLight9.Size = new System.Drawing.Size(32, 30);
            this.adamLight9.Style = default(Advantech.Graph.LightStyle);
            this.adamLight9.TabIndex = 29;
            this.adamLight9.Value = false;
            // 
            // cbxWDT9
            // 
            this.cbxWDT9.Location = new System.Drawing.Point(136, 10);
            this.cbxWDT9.Margin = new System.Windows.Forms.Padding(4);
            this.cbxWDT9.Name = "cbxWDT9";
            this.cbxWDT9.Size = new System.Drawing.Size(85, 30);
            this.cbxWDT9.TabIndex = 28;
            this.cbxWDT9.Text = "FSV";
            // 
            // btnCh9
            // 
            this.btnCh9.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh9.Location = new System.Drawing.Point(8, 10);
            this.btnCh9.Margin = new System.Windows.Forms.Padding(4);
            this.btnCh9.Name = "btnCh9";
            this.btnCh9.Size = new System.Drawing.Size(75, 30);
            this.btnCh9.TabIndex = 10;
            this.btnCh9.Text = "DIO";
            this.btnCh9.UseVisualStyleBackColor = false;
            this.btnCh9.Click += new System.EventHandler(this.btnCh_Click);
            // 
            // labelPromptString
            // 
            this.labelPromptString.AutoSize = true;
            this.labelPromptString.Location = new System.Drawing.Point(8, 315);
            this.labelPromptString.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelPromptString.Name = "labelPromptString";
            this.labelPromptString.Size = new System.Drawing.Size(406, 42);
            this.labelPromptString.TabIndex = 22;
            this.labelPromptString.Text = resources.GetString("labelPromptString.Text");
            this.labelPromptString.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbxWDT2
            // 
            this.cbxWDT2.Location = new System.Drawing.Point(136, 10);
            this.cbxWDT2.Margin = new System.Windows.Forms.Padding(4);
            this.cbxWDT2.Name = "cbxWDT2";
            this.cbxWDT2.Size = new System.Drawing.Size(85, 30);
            this.cbxWDT2.TabIndex = 21;
            this.cbxWDT2.Text = "FSV";
            // 
            // btnCh2
            // 
            this.btnCh2.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh2.Location = new System.Drawing.Point(8, 10);
            this.btnCh2.Margin = new System.Windows.Forms.Padding(4);
            this.btnCh2.Name = "btnCh2";
            this.btnCh2.Size = new System.Drawing.Size(75, 30);
            this.btnCh2.TabIndex = 3;
            this.btnCh2.Text = "DIO";
            this.btnCh2.UseVisualStyleBackColor = false;
            this.btnCh2.Click += new System.EventHandler(this.btnCh_Click);
            // 
            // cbxWDT0
            // 
            this.cbxWDT0.Location = new System.Drawing.Point(136, 10);
            this.cbxWDT0.Margin = new System.Windows.Forms.Padding(4);
            this.cbxWDT0.Name = "cbxWDT0";
            this.cbxWDT0.Size = new System.Drawing.Size(85, 30);
            this.cbxWDT0.TabIndex = 19;
            this.cbxWDT0.Text = "FSV";
            // 
            // btnCh0
            // 
            this.btnCh0.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh0.Location = new System.Drawing.Point(8, 10);
            this.btnCh0.Margin = new System.Windows.Forms.Padding(4);
            this.btnCh0.Name = "btnCh0";
            this.btnCh0.Size = new System.Drawing.Size(75, 30);
            this.btnCh0.TabIndex = 1;
            this.btnCh0.Text = "DIO";
            this.btnCh0.UseVisualStyleBackColor = false;
            this.btnCh0.Click += new System.EventHandler(this.btnCh_Click);
            // 
            // panelCh0
            // 
            this.panelCh0.BackColor = System.Drawing.Color.SkyBlue;
            this.panelCh0.Controls.Add(this.adamLight0);
            this.panelCh0.Controls.Add(this.cbxWDT0);
            this.panelCh0.Controls.Add(this.btnCh0);
            this.panelCh0.Location = new System.Drawing.Point(8, 10);
            this.panelCh0.Margin = new System.Windows.Forms.Padding(4);
            this.panelCh0.Name = "panelCh0";
            this.panelCh0.Size = new System.Drawing.Size(235, 50);
            this.panelCh0.TabIndex = 20;
            // 
            // adamLight0
            // 
            this.adamLight0.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLight0.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLight0.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLight0.Location = new System.Drawing.Point(95, 10);
            this.adamLight0.Margin = new System.Windows.Forms.Padding(4);
            this.adamLight0.Name = "adamLight0";
            this.adamLight0.Registration = "";
            this.adamLight0.Size = new System.Drawing.Size(32, 30);
            this.adamLight0.Style = default(Advantech.Graph.LightStyle);
            this.adamLight0.TabIndex = 20;
            this.adamLight0.Value = false;
            // 
            // cbxWDT1
            // 
            this.cbxWDT1.Location = new System.Drawing.Point(136, 10);
            this.cbxWDT1.Margin = new System.Windows.Forms.Padding(4);
            this.cbxWDT1.Name = "cbxWDT1";
            this.cbxWDT1.Size = new System.Drawing.Size(85, 30);
            this.cbxWDT1.TabIndex = 20;
            this.cbxWDT1.Text = "FSV";
            // 
            // btnCh1
            // 
            this.btnCh1.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh1.Location = new System.Drawing.Point(8, 10);
            this.btnCh1.Margin = new System.Windows.Forms.Padding(4);
            this.btnCh1.Name = "btnCh1";
            this.btnCh1.Size = new System.Drawing.Size(75, 30);
            this.btnCh1.TabIndex = 2;
            this.btnCh1.Text = "DIO";
            this.btnCh1.UseVisualStyleBackColor = false;
            this.btnCh1.Click += new System.EventHandler(this.btnCh_Click);
            // 
            // panelCh1
            // 
            this.panelCh1.BackColor = System.Drawing.Color.SkyBlue;
            this.panelCh1.Controls.Add(this.adamLight1);
            this.panelCh1.Controls.Add(this.cbxWDT1);
            this.panelCh1.Controls.Add(this.btnCh1);
            this.panelCh1.Location = new System.Drawing.Point(8, 60);
            this.panelCh1.Margin = new System.Windows.Forms.Padding(4);
            this.panelCh1.Name = "panelCh1";
            this.panelCh1.Size = new System.Drawing.Size(235, 50);
            this.panelCh1.TabIndex = 19;
            // 
            // adamLight1
            // 
            this.adamLight1.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLight1.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLight1.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLight1.Location = new System.Drawing.Point(95, 10);
            this.adamLight1.Margin = new System.Windows.Forms.Padding(4);
            this.adamLight1.Name = "adamLight1";
            this.adamLight1.Registration = "";
            this.adamLight1.Size = new System.Drawing.Size(32, 30);
            this.adamLight1.Style = default(Advantech.Graph.LightStyle);
            this.adamLight1.TabIndex = 21;
            this.adamLight1.Value = false;
            // 
            // cbxWDT3
            // 
            this.cbxWDT3.Location = new System.Drawing.Point(136, 10);
            this.cbxWDT3.Margin = new System.Windows.Forms.Padding(4);
            this.cbxWDT3.Name = "cbxWDT3";
            this.cbxWDT3.Size = new System.Drawing.Size(85, 30);
            this.cbxWDT3.TabIndex = 22;
            this.cbxWDT3.Text = "FSV";
            // 
            // btnCh3
            // 
            this.btnCh3.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh3.Location = new System.Drawing.Point(8, 10);
            this.btnCh3.Margin = new System.Windows.Forms.Padding(4);
            this.btnCh3.Name = "btnCh3";
            this.btnCh3.Size = new System.Drawing.Size(75, 30);
            this.btnCh3.TabIndex = 4;
            this.btnCh3.Text = "DIO";
            this.btnCh3.UseVisualStyleBackColor = false;
            this.btnCh3.Click += new System.EventHandler(this.btnCh_Click);
            // 
            // panelCh3
            // 
            this.panelCh3.BackColor = System.Drawing.Color.SkyBlue;
            this.panelCh3.Controls.Add(this.adamLight3);
            this.panelCh3.Controls.Add(this.cbxWDT3);
            this.panelCh3.Controls.Add(this.btnCh3);
            this.panelCh3.Location = new System.Drawing.Point(8, 160);
            this.panelCh3.Margin = new System.Windows.Forms.Padding(4);
            this.panelCh3.Name = "panelCh3";
            this.panelCh3.Size = new System.Drawing.Size(235, 50);
            this.panelCh3.TabIndex = 18;
            // 
            // adamLight3
            // 
            this.adamLight3.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLight3.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLight3.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLight3.Location = new System.Drawing.Point(95, 10);
            this.adamLight3.Margin = new System.Windows.Forms.Padding(4);
            this.adamLight3.Name = "adamLight3";
            this.adamLight3.Registration = "";
            this.adamLight3.Size = new System.Drawing.Size(32, 30);
            this.adamLight3.Style = default(Advantech.Graph.LightStyle);
            this.adamLight3.TabIndex = 23;
            this.adamLight3.Value = false;
            // 
            // panelCh2
            // 
            this.panelCh2.BackColor = System.Drawing.Color.SkyBlue;
            this.panelCh2.Controls.Add(this.adamLight2);
            this.panelCh2.Controls.Add(this.cbxWDT2);
            this.panelCh2.Controls.Add(this.btnCh2);
            this.panelCh2.Location = new System.Drawing.Point(8, 110);
            this.panelCh2.Margin = new System.Windows.Forms.Padding(4);
            this.panelCh2.Name = "panelCh2";
            this.panelCh2.Size = new System.Drawing.Size(235, 50);
            this.panelCh2.TabIndex = 21;
            // 
            // adamLight2
            // 
            this.adamLight2.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLight2.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLight2.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLight2.Location = new System.Drawing.Point(95, 10);
            this.adamLight2.Margin = new System.Windows.Forms.Padding(4);
            this.adamLight2.Name = "adamLight2";
            this.adamLight2.Registration = "";
            this.adamLight2.Size = new System.Drawing.Size(32, 30);
            this.adamLight2.Style = default(Advantech.Graph.LightStyle);
            this.adamLight2.TabIndex = 22;
            this.adamLight2.Value = false;
            // 
            // btnCh11
            // 
            this.btnCh11.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh11.Location = new System.Drawing.Point(8, 10);
            this.btnCh11.Margin = new System.Windows.Forms.Padding(4);
            this.btnCh11.Name = "btnCh11";
            this.btnCh11.Size = new System.Drawing.Size(75, 30);
            this.btnCh11.TabIndex = 12;
            this.btnCh11.Text = "DIO";
            this.btnCh11.UseVisualStyleBackColor = false;
            this.btnCh11.Click += new System.EventHandler(this.btnCh_Click);
            // 
            // cbxWDT16
            // 
            this.cbxWDT16.Location = new System.Drawing.Point(136, 10);
            this.cbxWDT16.Margin = new System.Windows.Forms.Padding(4);
            this.cbxWDT16.Name = "cbxWDT16";
            this.cbxWDT16.Size = new System.Drawing.Size(85, 30);
            this.cbxWDT16.TabIndex = 35;
            this.cbxWDT16.Text = "FSV";
            // 
            // btnCh16
            // 
            this.btnCh16.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh16.Location = new System.Drawing.Point(8, 10);
            this.btnCh16.Margin = new System.Windows.Forms.Padding(4);
            this.btnCh16.Name = "btnCh16";
            this.btnCh16.Size = new System.Drawing.Size(75, 30);
            this.btnCh16.TabIndex = 17;
            this.btnCh16.Text = "DIO";
            this.btnCh16.UseVisualStyleBackColor = false;
            this.btnCh16.Click += new System.EventHandler(this.btnCh_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tableLayoutPanel1);
            this.panel1.Location = new System.Drawing.Point(8, 365);
            this.panel1.Margin = new System.Windows.Forms.Padding(4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(707, 45);
            this.panel1.TabIndex = 42;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel1.Controls.Add(this.chbxCommWDT, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnApplyWDT, 3, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(4, 2);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(700, 34);
            this.tableLayoutPanel1.TabIndex = 41;
            // 
            // chbxCommWDT
            // 
            this.chbxCommWDT.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.chbxCommWDT.AutoSize = true;
            this.chbxCommWDT.Location = new System.Drawing.Point(4, 4);
            this.chbxCommWDT.Margin = new System.Windows.Forms.Padding(4);
            this.chbxCommWDT.Name = "chbxCommWDT";
            this.chbxCommWDT.Size = new System.Drawing.Size(124, 26);
            this.chbxCommWDT.TabIndex = 37;
            this.chbxCommWDT.Text = "Commnuication WDT";
            // 
            // btnApplyWDT
            // 
            this.btnApplyWDT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.btnApplyWDT.Location = new System.Drawing.Point(564, 4);
            this.btnApplyWDT.Margin = new System.Windows.Forms.Padding(4);
            this.btnApplyWDT.Name = "btnApplyWDT";
            this.btnApplyWDT.Size = new System.Drawing.Size(132, 26);
            this.btnApplyWDT.TabIndex = 38;
            this.btnApplyWDT.Text = "Apply";
            this.btnApplyWDT.Click += new System.EventHandler(this.btnApplyWDT_Click);
            // 
            // cbxWDT17
            // 
            this.cbxWDT17.Location = new System.Drawing.Point(136, 10);
            this.cbxWDT17.Margin = new System.Windows.Forms.Padding(4);
            this.cbxWDT17.Name = "cbxWDT17";
            this.cbxWDT17.Size = new System.Drawing.Size(85, 30);
            this.cbxWDT17.TabIndex = 36;
            this.cbxWDT17.Text = "FSV";
            // 
            // btnCh17
            // 
            this.btnCh17.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh17.Location = new System.Drawing.Point(8, 10);
            this.btnCh17.Margin = new System.Windows.Forms.Padding(4);
            this.btnCh17.Name = "btnCh17";
            this.btnCh17.Size = new System.Drawing.Size(75, 30);
            this.btnCh17.TabIndex = 18;
            this.btnCh17.Text = "DIO";
            this.btnCh17.UseVisualStyleBackColor = false;
            this.btnCh17.Click += new System.EventHandler(this.btnCh_Click);
            // 
            // panelCh15
            // 
            this.panelCh15.BackColor = System.Drawing.Color.SkyBlue;
            this.panelCh15.Controls.Add(this.adamLight15);
            this.panelCh15.Controls.Add(this.cbxWDT15);
            this.panelCh15.Controls.Add(this.btnCh15);
            this.panelCh15.Location = new System.Drawing.Point(477, 160);
            this.panelCh15.Margin = new System.Windows.Forms.Padding(4);
            this.panelCh15.Name = "panelCh15";
            this.panelCh15.Size = new System.Drawing.Size(235, 50);
            this.panelCh15.TabIndex = 2;
            // 
            // adamLight15
            // 
            this.adamLight15.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLight15.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLight15.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLight15.Location = new System.Drawing.Point(95, 10);
            this.adamLight15.Margin = new System.Windows.Forms.Padding(4);
            this.adamLight15.Name = "adamLight15";
            this.adamLight15.Registration = "";
            this.adamLight15.Size = new System.Drawing.Size(32, 30);
            this.adamLight15.Style = default(Advantech.Graph.LightStyle);
            this.adamLight15.TabIndex = 35;
            this.adamLight15.Value = false;
            // 
            // cbxWDT15
            // 
            this.cbxWDT15.Location = new System.Drawing.Point(136, 10);
            this.cbxWDT15.Margin = new System.Windows.Forms.Padding(4);
            this.cbxWDT15.Name = "cbxWDT15";
            this.cbxWDT15.Size = new System.Drawing.Size(85, 30);
            this.cbxWDT15.TabIndex = 34;
            this.cbxWDT15.Text = "FSV";
            // 
            // btnCh15
            // 
            this.btnCh15.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh15.Location = new System.Drawing.Point(8, 10);
            this.btnCh15.Margin = new System.Windows.Forms.Padding(4);
            this.btnCh15.Name = "btnCh15";
            this.btnCh15.Size = new System.Drawing.Size(75, 30);
            this.btnCh15.TabIndex = 16;
            this.btnCh15.Text = "DIO";
            this.btnCh15.UseVisualStyleBackColor = false;
            this.btnCh15.Click += new System.EventHandler(this.btnCh_Click);
            // 
            // panelCh17
            // 
            this.panelCh17.BackColor = System.Drawing.Color.SkyBlue;
            this.panelCh17.Controls.Add(this.adamLight17);
            this.panelCh17.Controls.Add(this.cbxWDT17);
            this.panelCh17.Controls.Add(this.btnCh17);
            this.panelCh17.Location = new System.Drawing.Point(477, 260);
            this.panelCh17.Margin = new System.Windows.Forms.Padding(4);
            this.panelCh17.Name = "panelCh17";
            this.panelCh17.Size = new System.Drawing.Size(235, 50);
            this.panelCh17.TabIndex = 0;
            // 
            // adamLight17
            // 
            this.adamLight17.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLight17.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLight17.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLight17.Location = new System.Drawing.Point(95, 10);
            this.adamLight17.Margin = new System.Windows.Forms.Padding(4);
            this.adamLight17.Name = "adamLight17";
            this.adamLight17.Registration = "";
            this.adamLight17.Size = new System.Drawing.Size(32, 30);
            this.adamLight17.Style = default(Advantech.Graph.LightStyle);
            this.adamLight17.TabIndex = 37;
            this.adamLight17.Value = false;
            // 
            // panelCh16
            // 
            this.panelCh16.BackColor = System.Drawing.Color.SkyBlue;
            this.panelCh16.Controls.Add(this.adamLight16);
            this.panelCh16.Controls.Add(this.cbxWDT16);
            this.panelCh16.Controls.Add(this.btnCh16);
            this.panelCh16.Location = new System.Drawing.Point(477, 210);
            this.panelCh16.Margin = new System.Windows.Forms.Padding(4);
            this.panelCh16.Name = "panelCh16";
            this.panelCh16.Size = new System.Drawing.Size(235, 50);
            this.panelCh16.TabIndex = 1;
            // 
            // adamLight16
            // 
            this.adamLight16.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLight16.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLight16.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLight16.Location = new System.Drawing.Point(95, 10);
            this.adamLight16.Margin = new System.Windows.Forms.Padding(4);
            this.adamLight16.Name = "adamLight16";
            this.adamLight16.Registration = "";
            this.adamLight16.Size = new System.Drawing.Size(32, 30);
            this.adamLight16.Style = default(Advantech.Graph.LightStyle);
            this.adamLight16.TabIndex = 36;
            this.adamLight16.Value = false;
            // 
            // tabPageChannel
            // 
            this.tabPageChannel.Controls.Add(this.panel1);
            this.tabPageChannel.Controls.Add(this.panelCh17);
            this.tabPageChannel.Controls.Add(this.panelCh16);
            this.tabPageChannel.Controls.Add(this.panelCh15);
            this.tabPageChannel.Controls.Add(this.panelCh14);
            this.tabPageChannel.Controls.Add(this.panelCh13);
            this.tabPageChannel.Controls.Add(this.panelCh12);
            this.tabPageChannel.Controls.Add(this.panelCnt1);
            this.tabPageChannel.Controls.Add(this.panelCnt0);
            this.tabPageChannel.Controls.Add(this.panelCh11);
            this.tabPageChannel.Controls.Add(this.panelCh9);
            this.tabPageChannel.Controls.Add(this.panelCh8);
            this.tabPageChannel.Controls.Add(this.panelCh10);
            this.tabPageChannel.Controls.Add(this.panelCh7);
            this.tabPageChannel.Controls.Add(this.panelCh6);
            this.tabPageChannel.Controls.Add(this.panelCh5);
            this.tabPageChannel.Controls.Add(this.panelCh4);
            this.tabPageChannel.Controls.Add(this.panelCh3);
            this.tabPageChannel.Controls.Add(this.panelCh1);
            this.tabPageChannel.Controls.Add(this.panelCh0);
            this.tabPageChannel.Controls.Add(this.panelCh2);
            this.tabPageChannel.Controls.Add(this.labelPromptString);
            this.tabPageChannel.Location = new System.Drawing.Point(4, 23);
            this.tabPageChannel.Margin = new System.Windows.Forms.Padding(4);
            this.tabPageChannel.Name = "tabPageChannel";
            this.tabPageChannel.Size = new System.Drawing.Size(728, 501);
            this.tabPageChannel.TabIndex = 0;
            this.tabPageChannel.Text = "Channel setting";
            // 
            // panelCh14
            // 
            this.panelCh14.BackColor = System.Drawing.Color.SkyBlue;
            this.panelCh14.Controls.Add(this.adamLight14);
            this.panelCh14.Controls.Add(this.cbxWDT14);
            this.panelCh14.Controls.Add(this.btnCh14);
            this.panelCh14.Location = new System.Drawing.Point(477, 110);
            this.panelCh14.Margin = new System.Windows.Forms.Padding(4);
            this.panelCh14.Name = "panelCh14";
            this.panelCh14.Size = new System.Drawing.Size(235, 50);
            this.panelCh14.TabIndex = 3;
            // 
            // adamLight14
            // 
            this.adamLight14.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLight14.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLight14.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLight14.Location = new System.Drawing.Point(95, 10);
            this.adamLight14.Margin = new System.Windows.Forms.Padding(4);
            this.adamLight14.Name = "adamLight14";
            this.adamLight14.Registration = "";
            this.adamLight14.Size = new System.Drawing.Size(32, 30);
            this.adamLight14.Style = default(Advantech.Graph.LightStyle);
            this.adamLight14.TabIndex = 34;
            this.adamLight14.Value = false;
            // 
            // cbxWDT14
            // 
            this.cbxWDT14.Location = new System.Drawing.Point(136, 10);
            this.cbxWDT14.Margin = new System.Windows.Forms.Padding(4);
            this.cbxWDT14.Name = "cbxWDT14";
            this.cbxWDT14.Size = new System.Drawing.Size(85, 30);
            this.cbxWDT14.TabIndex = 33;
            this.cbxWDT14.Text = "FSV";
            // 
            // btnCh14
            // 
            this.btnCh14.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh14.Location = new System.Drawing.Point(8, 10);
            this.btnCh14.Margin = new System.Windows.Forms.Padding(4);
            this.btnCh14.Name = "btnCh14";
            this.btnCh14.Size = new System.Drawing.Size(75, 30);
            this.btnCh14.TabIndex = 15;
            this.btnCh14.Text = "DIO";
            this.btnCh14.UseVisualStyleBackColor = false;
            this.btnCh14.Click += new System.EventHandler(this.btnCh_Click);
            // 
            // panelCh13
            // 
            this.panelCh13.BackColor = System.Drawing.Color.SkyBlue;
            this.panelCh13.Controls.Add(this.adamLight13);
            this.panelCh13.Controls.Add(this.cbxWDT13);
            this.panelCh13.Controls.Add(this.btnCh13);
            this.panelCh13.Location = new System.Drawing.Point(477, 60);
            this.panelCh13.Margin = new System.Windows.Forms.Padding(4);
            this.panelCh13.Name = "panelCh13";
            this.panelCh13.Size = new System.Drawing.Size(235, 50);
            this.panelCh13.TabIndex = 4;
            // 
            // adamLight13
            // 
            this.adamLight13.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLight13.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLight13.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLight13.Location = new System.Drawing.Point(95, 10);
            this.adamLight13.Margin = new System.Windows.Forms.Padding(4);
            this.adamLight13.Name = "adamLight13";
            this.adamLight13.Registration = "";
            this.adamLight13.Size = new System.Drawing.Size(32, 30);
            this.adamLight13.Style = default(Advantech.Graph.LightStyle);
            this.adamLight13.TabIndex = 33;
            this.adamLight13.Value = false;
            // 
            // cbxWDT13
            // 
            this.cbxWDT13.Location = new System.Drawing.Point(136, 10);
            this.cbxWDT13.Margin = new System.Windows.Forms.Padding(4);
            this.cbxWDT13.Name = "cbxWDT13";
            this.cbxWDT13.Size = new System.Drawing.Size(85, 30);
            this.cbxWDT13.TabIndex = 32;
            this.cbxWDT13.Text = "FSV";
            // 
            // btnCh13
            // 
            this.btnCh13.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh13.Location = new System.Drawing.Point(8, 10);
            this.btnCh13.Margin = new System.Windows.Forms.Padding(4);
            this.btnCh13.Name = "btnCh13";
            this.btnCh13.Size = new System.Drawing.Size(75, 30);
            this.btnCh13.TabIndex = 14;
            this.btnCh13.Text = "DIO";
            this.btnCh13.UseVisualStyleBackColor = false;
            this.btnCh13.Click += new System.EventHandler(this.btnCh_Click);
            // 
            // panelCh12
            // 
            this.panelCh12.BackColor = System.Drawing.Color.SkyBlue;
            this.panelCh12.Controls.Add(this.adamLight12);
            this.panelCh12.Controls.Add(this.cbxWDT12);
            this.panelCh12.Controls.Add(this.btnCh12);
            this.panelCh12.Location = new System.Drawing.Point(477, 10);
            this.panelCh12.Margin = new System.Windows.Forms.Padding(4);
            this.panelCh12.Name = "panelCh12";
            this.panelCh12.Size = new System.Drawing.Size(235, 50);
            this.panelCh12.TabIndex = 5;
            // 
            // adamLight12
            // 
            this.adamLight12.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLight12.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLight12.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLight12.Location = new System.Drawing.Point(95, 10);
            this.adamLight12.Margin = new System.Windows.Forms.Padding(4);
            this.adamLight12.Name = "adamLight12";
            this.adamLight12.Registration = "";
            this.adamLight12.Size = new System.Drawing.Size(32, 30);
            this.adamLight12.Style = default(Advantech.Graph.LightStyle);
            this.adamLight12.TabIndex = 32;
            this.adamLight12.Value = false;
            // 
            // cbxWDT12
            // 
            this.cbxWDT12.Location = new System.Drawing.Point(136, 10);
            this.cbxWDT12.Margin = new System.Windows.Forms.Padding(4);
            this.cbxWDT12.Name = "cbxWDT12";
            this.cbxWDT12.Size = new System.Drawing.Size(85, 30);
            this.cbxWDT12.TabIndex = 31;
            this.cbxWDT12.Text = "FSV";
            // 
            // btnCh12
            // 
            this.btnCh12.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh12.Location = new System.Drawing.Point(8, 10);
            this.btnCh12.Margin = new System.Windows.Forms.Padding(4);
            this.btnCh12.Name = "btnCh12";
            this.btnCh12.Size = new System.Drawing.Size(75, 30);
            this.btnCh12.TabIndex = 13;
            this.btnCh12.Text = "DIO";
            this.btnCh12.UseVisualStyleBackColor = false;
            this.btnCh12.Click += new System.EventHandler(this.btnCh_Click);
            // 
            // panelCnt1
            // 
            this.panelCnt1.BackColor = System.Drawing.Color.SkyBlue;
            this.panelCnt1.Controls.Add(this.txtCnt1);
            this.panelCnt1.Controls.Add(this.label2);
            this.panelCnt1.Location = new System.Drawing.Point(263, 410);
            this.panelCnt1.Margin = new System.Windows.Forms.Padding(4);
            this.panelCnt1.Name = "panelCnt1";
            this.panelCnt1.Size = new System.Drawing.Size(253, 40);
            this.panelCnt1.TabIndex = 8;
            this.panelCnt1.Visible = false;
            // 
            // txtCnt1
            // 
            this.txtCnt1.Location = new System.Drawing.Point(135, 6);
            this.txtCnt1.Margin = new System.Windows.Forms.Padding(4);
            this.txtCnt1.Name = "txtCnt1";
            this.txtCnt1.ReadOnly = true;
            this.txtCnt1.Size = new System.Drawing.Size(105, 20);
            this.txtCnt1.TabIndex = 40;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label2.Location = new System.Drawing.Point(4, 11);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(123, 30);
            this.label2.TabIndex = 1;
            this.label2.Text = "Counter-1:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelCnt0
            // 
            this.panelCnt0.BackColor = System.Drawing.Color.SkyBlue;
            this.panelCnt0.Controls.Add(this.txtCnt0);
            this.panelCnt0.Controls.Add(this.label1);
            this.panelCnt0.Location = new System.Drawing.Point(8, 410);
            this.panelCnt0.Margin = new System.Windows.Forms.Padding(4);
            this.panelCnt0.Name = "panelCnt0";
            this.panelCnt0.Size = new System.Drawing.Size(253, 40);
            this.panelCnt0.TabIndex = 9;
            this.panelCnt0.Visible = false;
            // 
            // txtCnt0
            // 
            this.txtCnt0.Location = new System.Drawing.Point(135, 6);
            this.txtCnt0.Margin = new System.Windows.Forms.Padding(4);
            this.txtCnt0.Name = "txtCnt0";
            this.txtCnt0.ReadOnly = true;
            this.txtCnt0.Size = new System.Drawing.Size(105, 20);
            this.txtCnt0.TabIndex = 39;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label1.Location = new System.Drawing.Point(4, 11);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(123, 30);
            this.label1.TabIndex = 1;
            this.label1.Text = "Counter-0:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelCh11
            // 
            this.panelCh11.BackColor = System.Drawing.Color.SkyBlue;
            this.panelCh11.Controls.Add(this.adamLight11);
            this.panelCh11.Controls.Add(this.cbxWDT11);
            this.panelCh11.Controls.Add(this.btnCh11);
            this.panelCh11.Location = new System.Drawing.Point(243, 260);
            this.panelCh11.Margin = new System.Windows.Forms.Padding(4);
            this.panelCh11.Name = "panelCh11";
            this.panelCh11.Size = new System.Drawing.Size(235, 50);
            this.panelCh11.TabIndex = 10;
            // 
            // adamLight11
            // 
            this.adamLight11.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLight11.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLight11.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLight11.Location = new System.Drawing.Point(95, 10);
            this.adamLight11.Margin = new System.Windows.Forms.Padding(4);
            this.adamLight11.Name = "adamLight11";
            this.adamLight11.Registration = "";
            this.adamLight11.Size = new System.Drawing.Size(32, 30);
            this.adamLight11.Style = default(Advantech.Graph.LightStyle);
            this.adamLight11.TabIndex = 31;
            this.adamLight11.Value = false;
            // 
            // cbxWDT11
            // 
            this.cbxWDT11.Location = new System.Drawing.Point(136, 10);
            this.cbxWDT11.Margin = new System.Windows.Forms.Padding(4);
            this.cbxWDT11.Name = "cbxWDT11";
            this.cbxWDT11.Size = new System.Drawing.Size(85, 30);
            this.cbxWDT11.TabIndex = 30;
            this.cbxWDT11.Text = "FSV";
            // 
            // lblTitle
            // 
            this.lblTitle.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(4, 4);
            this.lblTitle.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(736, 30);
            this.lblTitle.TabIndex = 4;
            this.lblTitle.Text = "ADAM-60XX (MODBUS)";
            // 
            // tabControlChannel
            // 
            this.tabControlChannel.Controls.Add(this.tabPageChannel);
            this.tabControlChannel.Controls.Add(this.tabPageModbus);
            this.tabControlChannel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabControlChannel.Location = new System.Drawing.Point(11, 34);
            this.tabControlChannel.Margin = new System.Windows.Forms.Padding(4);
            this.tabControlChannel.Name = "tabControlChannel";
            this.tabControlChannel.SelectedIndex = 0;
            this.tabControlChannel.Size = new System.Drawing.Size(736, 528);
            this.tabControlChannel.TabIndex = 3;
            // 
            // tabPageModbus
            // 
            this.tabPageModbus.Controls.Add(this.listViewModbus);
            this.tabPageModbus.Location = new System.Drawing.Point(4, 23);
            this.tabPageModbus.Name = "tabPageModbus";
            this.tabPageModbus.Size = new System.Drawing.Size(728, 501);
            this.tabPageModbus.TabIndex = 1;
            this.tabPageModbus.Text = "Modbus";
            // 
            // listViewModbus
            // 
            this.listViewModbus.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderLocation,
            this.columnHeaderType,
            this.columnHeaderValDec,
            this.columnHeaderDescription,
            this.ColumnHeaderMode});
            this.listViewModbus.HideSelection = false;
            this.listViewModbus.Location = new System.Drawing.Point(-5, 18);
            this.listViewModbus.Name = "listViewModbus";
            this.listViewModbus.Size = new System.Drawing.Size(739, 463);
            this.listViewModbus.TabIndex = 1;
            this.listViewModbus.UseCompatibleStateImageBehavior = false;
            this.listViewModbus.View = System.Windows.Forms.View.Details;
            // 
            // columnHeaderLocation
            // 
            this.columnHeaderLocation.Text = "Location";
            this.columnHeaderLocation.Width = 80;
            // 
            // columnHeaderType
            // 
            this.columnHeaderType.Text = "Type";
            // 
            // columnHeaderValDec
            // 
            this.columnHeaderValDec.Text = "Value";
            this.columnHeaderValDec.Width = 90;
            // 
            // columnHeaderDescription
            // 
            this.columnHeaderDescription.Text = "Description";
            this.columnHeaderDescription.Width = 120;
            // 
            // ColumnHeaderMode
            // 
            this.ColumnHeaderMode.Text = "Mode";
            this.ColumnHeaderMode.Width = 160;
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // FormCloudDioView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(759, 562);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.tabControlChannel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "FormCloudDioView";
            this.Text = "FormAdamDIO";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormCloudDioView_FormClosing);
            this.Load += new System.EventHandler(this.FormCloudDioView_Load);
            this.panelCh4.ResumeLayout(false);
            this.panelCh5.ResumeLayout(false);
            this.panelCh6.ResumeLayout(false);
            this.panelCh7.ResumeLayout(false);
            this.panelCh10.ResumeLayout(false);
            this.panelCh8.ResumeLayout(false);
            this.panelCh9.ResumeLayout(false);
            this.panelCh0.ResumeLayout(false);
            this.panelCh1.ResumeLayout(false);
            this.panelCh3.ResumeLayout(false);
            this.panelCh2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panelCh15.ResumeLayout(false);
            this.panelCh17.ResumeLayout(false);
            this.panelCh16.ResumeLayout(false);
            this.tabPageChannel.ResumeLayout(false);
            this.tabPageChannel.PerformLayout();
            this.panelCh14.ResumeLayout(false);
            this.panelCh13.ResumeLayout(false);
            this.panelCh12.ResumeLayout(false);
            this.panelCnt1.ResumeLayout(false);
            this.panelCnt1.PerformLayout();
            this.panelCnt0.ResumeLayout(false);
            this.panelCnt0.PerformLayout();
            this.panelCh11.ResumeLayout(false);
            this.tabControlChannel.ResumeLayout(false);
            this.tabPageModbus.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelCh4;
        private System.Windows.Forms.CheckBox cbxWDT4;
        private System.Windows.Forms.Button btnCh4;
        private System.Windows.Forms.CheckBox cbxWDT5;
        private System.Windows.Forms.Button btnCh5;
        private System.Windows.Forms.Panel panelCh5;
        private System.Windows.Forms.CheckBox cbxWDT6;
        private System.Windows.Forms.Button btnCh6;
        private System.Windows.Forms.Panel panelCh6;
        private System.Windows.Forms.CheckBox cbxWDT7;
        private System.Windows.Forms.Button btnCh7;
        private System.Windows.Forms.Panel panelCh7;
        private System.Windows.Forms.CheckBox cbxWDT10;
        private System.Windows.Forms.Button btnCh10;
        private System.Windows.Forms.Panel panelCh10;
        private System.Windows.Forms.CheckBox cbxWDT8;
        private System.Windows.Forms.Button btnCh8;
        private System.Windows.Forms.Panel panelCh8;
        private System.Windows.Forms.Panel panelCh9;
        private System.Windows.Forms.CheckBox cbxWDT9;
        private System.Windows.Forms.Button btnCh9;
        private System.Windows.Forms.Label labelPromptString;
        private System.Windows.Forms.CheckBox cbxWDT2;
        private System.Windows.Forms.Button btnCh2;
        private System.Windows.Forms.CheckBox cbxWDT0;
        private System.Windows.Forms.Button btnCh0;
        private System.Windows.Forms.Panel panelCh0;
        private System.Windows.Forms.CheckBox cbxWDT1;
        private System.Windows.Forms.Button btnCh1;
        private System.Windows.Forms.Panel panelCh1;
        private System.Windows.Forms.CheckBox cbxWDT3;
        private System.Windows.Forms.Button btnCh3;
        private System.Windows.Forms.Panel panelCh3;
        private System.Windows.Forms.Panel panelCh2;
        private System.Windows.Forms.Button btnCh11;
        private System.Windows.Forms.CheckBox cbxWDT16;
        private System.Windows.Forms.Button btnCh16;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.CheckBox chbxCommWDT;
        private System.Windows.Forms.Button btnApplyWDT;
        private System.Windows.Forms.CheckBox cbxWDT17;
        private System.Windows.Forms.Button btnCh17;
        private System.Windows.Forms.Panel panelCh15;
        private System.Windows.Forms.CheckBox cbxWDT15;
        private System.Windows.Forms.Button btnCh15;
        private System.Windows.Forms.Panel panelCh17;
        private System.Windows.Forms.Panel panelCh16;
        private System.Windows.Forms.TabPage tabPageChannel;
        private System.Windows.Forms.Panel panelCh14;
        private System.Windows.Forms.CheckBox cbxWDT14;
        private System.Windows.Forms.Button btnCh14;
        private System.Windows.Forms.Panel panelCh13;
        private System.Windows.Forms.CheckBox cbxWDT13;
        private System.Windows.Forms.Button btnCh13;
        private System.Windows.Forms.Panel panelCh12;
        private System.Windows.Forms.CheckBox cbxWDT12;
        private System.Windows.Forms.Button btnCh12;
        private System.Windows.Forms.Panel panelCnt1;
        private System.Windows.Forms.TextBox txtCnt1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panelCnt0;
        private System.Windows.Forms.TextBox txtCnt0;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panelCh11;
        private System.Windows.Forms.CheckBox cbxWDT11;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.TabControl tabControlChannel;
        private Advantech.Graph.AdamLight adamLight0;
        private Advantech.Graph.AdamLight adamLight1;
        private Advantech.Graph.AdamLight adamLight2;
        private Advantech.Graph.AdamLight adamLight3;
        private Advantech.Graph.AdamLight adamLight4;
        private Advantech.Graph.AdamLight adamLight5;
        private Advantech.Graph.AdamLight adamLight6;
        private Advantech.Graph.AdamLight adamLight7;
        private Advantech.Graph.AdamLight adamLight8;
        private Advantech.Graph.AdamLight adamLight9;
        private Advantech.Graph.AdamLight adamLight10;
        private Advantech.Graph.AdamLight adamLight11;
        private Advantech.Graph.AdamLight adamLight12;
        private Advantech.Graph.AdamLight adamLight13;
        private Advantech.Graph.AdamLight adamLight14;
        private Advantech.Graph.AdamLight adamLight15;
        private Advantech.Graph.AdamLight adamLight16;
        private Advantech.Graph.AdamLight adamLight17;
        private System.Windows.Forms.TabPage tabPageModbus;
        private System.Windows.Forms.ListView listViewModbus;
        private System.Windows.Forms.ColumnHeader columnHeaderLocation;
        private System.Windows.Forms.ColumnHeader columnHeaderType;
        private System.Windows.Forms.ColumnHeader columnHeaderValDec;
        private System.Windows.Forms.ColumnHeader columnHeaderDescription;
        private System.Windows.Forms.ColumnHeader ColumnHeaderMode;
        private System.Windows.Forms.Timer timer1;
    }
}
