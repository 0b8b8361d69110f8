namespace Advantech.AdamForm.Adam200.Adam217PN
{
    partial class Form217pnSetting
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
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.panelLocateFunction = new System.Windows.Forms.Panel();
            this.label68 = new System.Windows.Forms.Label();
            this.btnEnableLocate = new System.Windows.Forms.Button();
            this.lblTitle = new System.Windows.Forms.Label();
            this.tabControlMain = new System.Windows.Forms.TabControl();
            this.tabPageAIO = new System.Windows.Forms.TabPage();
            this.tabPageOverAll = new System.Windows.Forms.TabPage();
            this.tabPageModbus = new System.Windows.Forms.TabPage();
            this.listViewModbus = new System.Windows.Forms.ListView();
            this.columnHeaderLocation = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderType = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderValDec = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderValHex = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderDescription = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeaderMode = new System.Windows.Forms.ColumnHeader();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.panelLocateFunction.SuspendLayout();
            this.tabControlMain.SuspendLayout();
            this.tabPageModbus.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.tabControlMain, 0, 1);
            this.tableLayoutPanel1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 45F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(648, 709);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 160F));
            this.tableLayoutPanel2.Controls.Add(this.panelLocateFunction, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.lblTitle, 0, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(642, 39);
            this.tableLayoutPanel2.TabIndex = 0;
            // 
            // panelLocateFunction
            // 
            this.panelLocateFunction.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.panelLocateFunction.Controls.Add(this.label68);
            this.panelLocateFunction.Controls.Add(this.btnEnableLocate);
            this.panelLocateFunction.Location = new System.Drawing.Point(485, 4);
            this.panelLocateFunction.Name = "panelLocateFunction";
            this.panelLocateFunction.Size = new System.Drawing.Size(154, 30);
            this.panelLocateFunction.TabIndex = 11;
            // 
            // label68
            // 
            this.label68.AutoSize = true;
            this.label68.Location = new System.Drawing.Point(14, 9);
            this.label68.Name = "label68";
            this.label68.Size = new System.Drawing.Size(40, 14);
            this.label68.TabIndex = 3;
            this.label68.Text = "Locate";
            // 
            // btnEnableLocate
            // 
            this.btnEnableLocate.Location = new System.Drawing.Point(67, 3);
            this.btnEnableLocate.Name = "btnEnableLocate";
            this.btnEnableLocate.Size = new System.Drawing.Size(72, 27);
            this.btnEnableLocate.TabIndex = 4;
            this.btnEnableLocate.Text = "Enable";
            this.btnEnableLocate.UseVisualStyleBackColor = true;
            this.btnEnableLocate.Click += new System.EventHandler(this.btnEnableLocate_Click);
            // 
            // lblTitle
            // 
            this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTitle.Location = new System.Drawing.Point(3, 9);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(476, 21);
            this.lblTitle.TabIndex = 10;
            this.lblTitle.Text = "ADAM-217PN setting";
            // 
            // tabControlMain
            // 
            this.tabControlMain.Controls.Add(this.tabPageAIO);
            this.tabControlMain.Controls.Add(this.tabPageOverAll);
            this.tabControlMain.Controls.Add(this.tabPageModbus);
            this.tabControlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlMain.Location = new System.Drawing.Point(3, 48);
            this.tabControlMain.Name = "tabControlMain";
            this.tabControlMain.SelectedIndex = 0;
            this.tabControlMain.Size = new System.Drawing.Size(642, 658);
            this.tabControlMain.TabIndex = 1;
            this.tabControlMain.SelectedIndexChanged += new System.EventHandler(this.tabControlMain_SelectedIndexChanged);
            // 
            // tabPageAIO
            // 
            this.tabPageAIO.Location = new System.Drawing.Point(4, 23);
            this.tabPageAIO.Name = "tabPageAIO";
            this.tabPageAIO.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageAIO.Size = new System.Drawing.Size(634, 631);
            this.tabPageAIO.TabIndex = 0;
            this.tabPageAIO.Text = "AIO";
            this.tabPageAIO.UseVisualStyleBackColor = true;
            // 
            // tabPageOverAll
            // 
            this.tabPageOverAll.Location = new System.Drawing.Point(4, 23);
            this.tabPageOverAll.Name = "tabPageOverAll";
            this.tabPageOverAll.Size = new System.Drawing.Size(634, 631);
            this.tabPageOverAll.TabIndex = 1;
            this.tabPageOverAll.Text = "OverAll";
            this.tabPageOverAll.UseVisualStyleBackColor = true;
            // 
            // tabPageModbus
            // 
            this.tabPageModbus.Controls.Add(this.listViewModbus);
            this.tabPageModbus.Location = new System.Drawing.Point(4, 23);
            this.tabPageModbus.Name = "tabPageModbus";
            this.tabPageModbus.Size = new System.Drawing.Size(634, 631);
            this.tabPageModbus.TabIndex = 2;
            this.tabPageModbus.Text = "Modbus";
            this.tabPageModbus.UseVisualStyleBackColor = true;
            // 
            // listViewModbus
            // 
            this.listViewModbus.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderLocation,
            this.columnHeaderType,
            this.columnHeaderValDec,
            this.columnHeaderValHex,
            this.columnHeaderDescription,
            this.ColumnHeaderMode});
            this.listViewModbus.HideSelection = false;
            this.listViewModbus.Location = new System.Drawing.Point(2, 3);
            this.listViewModbus.Name = "listViewModbus";
            this.listViewModbus.Size = new System.Drawing.Size(629, 625);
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
            this.columnHeaderValDec.Text = "Value [Dec] ";
            this.columnHeaderValDec.Width = 90;
            // 
            // columnHeaderValHex
            // 
            this.columnHeaderValHex.Text = "Value [Hex] ";
            this.columnHeaderValHex.Width = 90;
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
            // Form217pnSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(650, 712);
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "Form217pnSetting";
            this.Text = "Form1";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form217pnSetting_FormClosing);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.panelLocateFunction.ResumeLayout(false);
            this.panelLocateFunction.PerformLayout();
            this.tabControlMain.ResumeLayout(false);
            this.tabPageModbus.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Panel panelLocateFunction;
        private System.Windows.Forms.Label label68;
        private System.Windows.Forms.Button btnEnableLocate;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.TabControl tabControlMain;
        private System.Windows.Forms.TabPage tabPageAIO;
        private System.Windows.Forms.TabPage tabPageOverAll;
        private System.Windows.Forms.TabPage tabPageModbus;
        private System.Windows.Forms.ListView listViewModbus;
        private System.Windows.Forms.ColumnHeader columnHeaderLocation;
        private System.Windows.Forms.ColumnHeader columnHeaderType;
        private System.Windows.Forms.ColumnHeader columnHeaderValDec;
        private System.Windows.Forms.ColumnHeader columnHeaderDescription;
        private System.Windows.Forms.ColumnHeader ColumnHeaderMode;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.ColumnHeader columnHeaderValHex;
    }
}
