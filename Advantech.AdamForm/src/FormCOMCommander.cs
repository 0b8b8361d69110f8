/*
 * Drives an already open AdamCom serial connection from a small dialog. It shows the port settings
 * read from the connection, sends ASCII commands once or repeatedly, and polls a MODBUS range of
 * coils, inputs or registers. One timer runs both repeat modes, and button captions serve as
 * run-state flags. RefreshModbusList sets the type base, start and length fields, which ScanModbus
 * and the double-click write path then read. Changing tabs or closing the form turns the timer
 * off. Double-clicking a coil or holding register row during polling opens FormModbusWrite with
 * the same timer and connection.
 */
using Advantech.Adam;
using Advantech.Common;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Advantech.AdamForm
{
    /// <summary>
    /// Load queries adamCom straight away, so the constructor must receive a connection that is not
    /// null or the form fails while loading.
    /// </summary>
    public class FormCOMCommander : Form
    {
        private Label label7;
        private Label label6;
        private Label label5;
        private Label label4;
        private Label label3;
        private Label label2;
        private Label label1;
        private TextBox txtComPort;
        private Panel panelCom;
        private TextBox txtStopbits;
        private TextBox txtDatabits;
        private TextBox txtParity;
        private TextBox txtBaudrate;
        private TextBox txtTimeout;
        private TextBox txtInterval;
        private Label label8;
        private Label label9;
        private TabControl tabControl1;
        private TabPage tabPageASCII;
        private TabPage tabPageModbus;
        private Label label10;
        private Label label11;
        private TextBox txtCommand;
        private CheckBox chkboxChecksum;
        private Label label12;
        private Button btnAscii;
        /// <summary>
        /// In this form, Enabled is set to true only when a button caption changes to "Stop".
        /// Pressing Stop, switching tabs or closing the form clears it.
        /// </summary>
        private Timer timer1;
        private IContainer components;
        /// <summary>
        /// Passed by ref to FormModbusWrite together with timer1, so the write dialog works on this
        /// same connection.
        /// </summary>
        private AdamCom adamCom;
        private TextBox txtResponse;
        private ListBox listBoxAscii;
        private CheckBox chkboxContinue;
        private Panel panelModbus;
        private Label label13;
        private Label label14;
        private Label label15;
        private Label label16;
        private NumericUpDown numUpdownID;
        private ComboBox cbxModbusType;
        private NumericUpDown numUpdownAddr;
        private NumericUpDown numUpdownLen;
        private Button btnModbus;
        private ListView listViewModbus;
        private ColumnHeader columnHeaderAddr;
        private ColumnHeader columnHeaderVal;
        private int m_iInterval;
        /// <summary>
        /// Device ID captured when polling starts. The spinner cannot change during polling because
        /// panelModbus is disabled.
        /// </summary>
        private int m_iSlave;
        /// <summary>
        /// Display base for the selected type: 0, 10000, 40000 or 30000. It is used only to build
        /// row labels and is never sent to the device.
        /// </summary>
        private int m_iAddr;
        /// <summary>
        /// 1-based start taken from the address spinner (1 to 2048) and sent unchanged in each read
        /// request.
        /// </summary>
        private int m_iStart;
        /// <summary>
        /// Sets both the number of list rows and the read length, so rows and read results line up
        /// by index.
        /// </summary>
        private int m_iLen;
        /// <summary>
        /// Counts every poll since the last Start or tab switch. m_iValid counts only the
        /// successful ones.
        /// </summary>
        private int m_iPoll;
        private int m_iValid;
        private Label label17;
        private Label label18;
        private TextBox txtNumberPoll;
        private TextBox txtModbusError;
        private TextBox txtValidResponse;

        /// <summary>
        /// The form uses the caller's open connection and never closes it. The interval is in
        /// milliseconds and becomes the timer period.
        /// </summary>
        public FormCOMCommander(ref AdamCom adamCom, int i_iInterval)
        {
            InitializeComponent();
            this.adamCom = adamCom;
            m_iInterval = i_iInterval;
        }

        /// <summary>
        /// The designer container owns timer1, because the timer is created with that container.
        /// Disposing the container therefore disposes the timer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout that also subscribes every handler below. The spinner ranges are set
        /// here: ID 1 to 255, address 1 to 2048, and length 1 to 256 with 8 as default. Combo items
        /// are added in the index order 0 to 3 that the type checks rely on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormCOMCommander));
            this.panelCom = new Panel();
            this.label9 = new Label();
            this.label8 = new Label();
            this.txtInterval = new TextBox();
            this.txtTimeout = new TextBox();
            this.txtBaudrate = new TextBox();
            this.txtStopbits = new TextBox();
            this.txtDatabits = new TextBox();
            this.txtParity = new TextBox();
            this.txtComPort = new TextBox();
            this.label7 = new Label();
            this.label6 = new Label();
            this.label5 = new Label();
            this.label4 = new Label();
            this.label3 = new Label();
            this.label2 = new Label();
            this.label1 = new Label();
            this.tabControl1 = new TabControl();
            this.tabPageASCII = new TabPage();
            this.listBoxAscii = new ListBox();
            this.chkboxContinue = new CheckBox();
            this.btnAscii = new Button();
            this.label12 = new Label();
            this.txtResponse = new TextBox();
            this.chkboxChecksum = new CheckBox();
            this.txtCommand = new TextBox();
            this.label11 = new Label();
            this.label10 = new Label();
            this.tabPageModbus = new TabPage();
            this.btnModbus = new Button();
            this.listViewModbus = new ListView();
            this.columnHeaderAddr = new ColumnHeader();
            this.columnHeaderVal = new ColumnHeader();
            this.panelModbus = new Panel();
            this.txtModbusError = new TextBox();
            this.txtValidResponse = new TextBox();
            this.txtNumberPoll = new TextBox();
            this.label18 = new Label();
            this.label17 = new Label();
            this.numUpdownLen = new NumericUpDown();
            this.numUpdownAddr = new NumericUpDown();
            this.cbxModbusType = new ComboBox();
            this.numUpdownID = new NumericUpDown();
            this.label16 = new Label();
            this.label15 = new Label();
            this.label14 = new Label();
            this.label13 = new Label();
            this.timer1 = new Timer(this.components);
            this.panelCom.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPageASCII.SuspendLayout();
            this.tabPageModbus.SuspendLayout();
            this.panelModbus.SuspendLayout();
            this.numUpdownLen.BeginInit();
            this.numUpdownAddr.BeginInit();
            this.numUpdownID.BeginInit();
            this.SuspendLayout();
            this.panelCom.Controls.Add(this.label9);
            this.panelCom.Controls.Add(this.label8);
            this.panelCom.Controls.Add(this.txtInterval);
            this.panelCom.Controls.Add(this.txtTimeout);
            this.panelCom.Controls.Add(this.txtBaudrate);
            this.panelCom.Controls.Add(this.txtStopbits);
            this.panelCom.Controls.Add(this.txtDatabits);
            this.panelCom.Controls.Add(this.txtParity);
            this.panelCom.Controls.Add(this.txtComPort);
            this.panelCom.Controls.Add(this.label7);
            this.panelCom.Controls.Add(this.label6);
            this.panelCom.Controls.Add(this.label5);
            this.panelCom.Controls.Add(this.label4);
            this.panelCom.Controls.Add(this.label3);
            this.panelCom.Controls.Add(this.label2);
            this.panelCom.Controls.Add(this.label1);
            this.panelCom.Location = new Point(8, 8);
            this.panelCom.Name = "panelCom";
            this.panelCom.Size = new Size(552, 104);
            this.panelCom.TabIndex = 0;
            this.label9.Location = new Point(504, 72);
            this.label9.Name = "label9";
            this.label9.Size = new Size(40, 24);
            this.label9.TabIndex = 49;
            this.label9.Text = "ms";
            this.label8.Location = new Point(504, 40);
            this.label8.Name = "label8";
            this.label8.Size = new Size(40, 24);
            this.label8.TabIndex = 48;
            this.label8.Text = "ms";
            this.txtInterval.Location = new Point(440, 72);
            this.txtInterval.Name = "txtInterval";
            this.txtInterval.ReadOnly = true;
            this.txtInterval.Size = new Size(56, 20);
            this.txtInterval.TabIndex = 7;
            this.txtTimeout.Location = new Point(440, 40);
            this.txtTimeout.Name = "txtTimeout";
            this.txtTimeout.ReadOnly = true;
            this.txtTimeout.Size = new Size(56, 20);
            this.txtTimeout.TabIndex = 6;
            this.txtBaudrate.Location = new Point(88, 40);
            this.txtBaudrate.Name = "txtBaudrate";
            this.txtBaudrate.ReadOnly = true;
            this.txtBaudrate.Size = new Size(96, 20);
            this.txtBaudrate.TabIndex = 2;
            this.txtStopbits.Location = new Point(272, 72);
            this.txtStopbits.Name = "txtStopbits";
            this.txtStopbits.ReadOnly = true;
            this.txtStopbits.Size = new Size(56, 20);
            this.txtStopbits.TabIndex = 5;
            this.txtDatabits.Location = new Point(272, 40);
            this.txtDatabits.Name = "txtDatabits";
            this.txtDatabits.ReadOnly = true;
            this.txtDatabits.Size = new Size(56, 20);
            this.txtDatabits.TabIndex = 4;
            this.txtParity.Location = new Point(88, 72);
            this.txtParity.Name = "txtParity";
            this.txtParity.ReadOnly = true;
            this.txtParity.Size = new Size(96, 20);
            this.txtParity.TabIndex = 3;
            this.txtComPort.Location = new Point(88, 8);
            this.txtComPort.Name = "txtComPort";
            this.txtComPort.ReadOnly = true;
            this.txtComPort.Size = new Size(96, 20);
            this.txtComPort.TabIndex = 1;
            this.label7.Location = new Point(352, 72);
            this.label7.Name = "label7";
            this.label7.Size = new Size(80, 24);
            this.label7.TabIndex = 34;
            this.label7.Text = "Scan interval:";
            this.label6.Location = new Point(352, 40);
            this.label6.Name = "label6";
            this.label6.Size = new Size(80, 24);
            this.label6.TabIndex = 35;
            this.label6.Text = "Timeout:";
            this.label5.Location = new Point(200, 72);
            this.label5.Name = "label5";
            this.label5.Size = new Size(80, 24);
            this.label5.TabIndex = 36;
            this.label5.Text = "Stopbits:";
            this.label4.Location = new Point(200, 40);
            this.label4.Name = "label4";
            this.label4.Size = new Size(80, 24);
            this.label4.TabIndex = 37;
            this.label4.Text = "Databits:";
            this.label3.Location = new Point(8, 72);
            this.label3.Name = "label3";
            this.label3.Size = new Size(80, 24);
            this.label3.TabIndex = 38;
            this.label3.Text = "Parity:";
            this.label2.Location = new Point(8, 40);
            this.label2.Name = "label2";
            this.label2.Size = new Size(80, 24);
            this.label2.TabIndex = 39;
            this.label2.Text = "Baudrate:";
            this.label1.Location = new Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new Size(80, 24);
            this.label1.TabIndex = 40;
            this.label1.Text = "Port:";
            this.tabControl1.Controls.Add(this.tabPageASCII);
            this.tabControl1.Controls.Add(this.tabPageModbus);
            this.tabControl1.Location = new Point(8, 120);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new Size(544, 308);
            this.tabControl1.TabIndex = 8;
            this.tabControl1.SelectedIndexChanged += new EventHandler(this.tabControl1_SelectedIndexChanged);
            this.tabPageASCII.Controls.Add(this.listBoxAscii);
            this.tabPageASCII.Controls.Add(this.chkboxContinue);
            this.tabPageASCII.Controls.Add(this.btnAscii);
            this.tabPageASCII.Controls.Add(this.label12);
            this.tabPageASCII.Controls.Add(this.txtResponse);
            this.tabPageASCII.Controls.Add(this.chkboxChecksum);
            this.tabPageASCII.Controls.Add(this.txtCommand);
            this.tabPageASCII.Controls.Add(this.label11);
            this.tabPageASCII.Controls.Add(this.label10);
            this.tabPageASCII.Location = new Point(4, 23);
            this.tabPageASCII.Name = "tabPageASCII";
            this.tabPageASCII.Size = new Size(536, 281);
            this.tabPageASCII.TabIndex = 0;
            this.tabPageASCII.Text = "Advantech ASCII";
            this.listBoxAscii.ItemHeight = 14;
            this.listBoxAscii.Location = new Point(96, 80);
            this.listBoxAscii.Name = "listBoxAscii";
            this.listBoxAscii.Size = new Size(312, 172);
            this.listBoxAscii.TabIndex = 13;
            this.chkboxContinue.Location = new Point(416, 48);
            this.chkboxContinue.Name = "chkboxContinue";
            this.chkboxContinue.Size = new Size(104, 24);
            this.chkboxContinue.TabIndex = 12;
            this.chkboxContinue.Text = "Continuously";
            this.btnAscii.Location = new Point(416, 80);
            this.btnAscii.Name = "btnAscii";
            this.btnAscii.Size = new Size(104, 23);
            this.btnAscii.TabIndex = 14;
            this.btnAscii.Text = "Send";
            this.btnAscii.Click += new EventHandler(this.btnAscii_Click);
            this.label12.Location = new Point(16, 80);
            this.label12.Name = "label12";
            this.label12.Size = new Size(80, 23);
            this.label12.TabIndex = 5;
            this.label12.Text = "History:";
            this.txtResponse.Location = new Point(96, 48);
            this.txtResponse.Name = "txtResponse";
            this.txtResponse.ReadOnly = true;
            this.txtResponse.Size = new Size(312, 20);
            this.txtResponse.TabIndex = 10;
            this.chkboxChecksum.Location = new Point(416, 16);
            this.chkboxChecksum.Name = "chkboxChecksum";
            this.chkboxChecksum.Size = new Size(104, 24);
            this.chkboxChecksum.TabIndex = 11;
            this.chkboxChecksum.Text = "Checksum";
            this.txtCommand.Location = new Point(96, 16);
            this.txtCommand.Name = "txtCommand";
            this.txtCommand.Size = new Size(312, 20);
            this.txtCommand.TabIndex = 9;
            this.txtCommand.KeyPress += new KeyPressEventHandler(this.txtCommand_KeyPress);
            this.label11.Location = new Point(16, 48);
            this.label11.Name = "label11";
            this.label11.Size = new Size(80, 23);
            this.label11.TabIndex = 1;
            this.label11.Text = "Response:";
            this.label10.Location = new Point(16, 16);
            this.label10.Name = "label10";
            this.label10.Size = new Size(80, 23);
            this.label10.TabIndex = 0;
            this.label10.Text = "Command:";
            this.tabPageModbus.Controls.Add(this.btnModbus);
            this.tabPageModbus.Controls.Add(this.listViewModbus);
            this.tabPageModbus.Controls.Add(this.panelModbus);
            this.tabPageModbus.Location = new Point(4, 23);
            this.tabPageModbus.Name = "tabPageModbus";
            this.tabPageModbus.Size = new Size(536, 281);
            this.tabPageModbus.TabIndex = 1;
            this.tabPageModbus.Text = "MODBUS";
            this.btnModbus.Location = new Point(416, 232);
            this.btnModbus.Name = "btnModbus";
            this.btnModbus.Size = new Size(104, 23);
            this.btnModbus.TabIndex = 23;
            this.btnModbus.Text = "Start";
            this.btnModbus.Click += new EventHandler(this.btnModbus_Click);
            this.listViewModbus.Columns.AddRange(new ColumnHeader[2]
            {
        this.columnHeaderAddr,
        this.columnHeaderVal
            });
            this.listViewModbus.Location = new Point(216, 8);
            this.listViewModbus.MultiSelect = false;
            this.listViewModbus.Name = "listViewModbus";
            this.listViewModbus.Size = new Size(304, 216);
            this.listViewModbus.TabIndex = 22;
            this.listViewModbus.UseCompatibleStateImageBehavior = false;
            this.listViewModbus.View = View.Details;
            this.listViewModbus.DoubleClick += new EventHandler(this.listViewModbus_DoubleClick);
            this.columnHeaderAddr.Text = "Address";
            this.columnHeaderAddr.Width = 143;
            this.columnHeaderVal.Text = "Value";
            this.columnHeaderVal.Width = 66;
            this.panelModbus.Controls.Add(this.txtModbusError);
            this.panelModbus.Controls.Add(this.txtValidResponse);
            this.panelModbus.Controls.Add(this.txtNumberPoll);
            this.panelModbus.Controls.Add(this.label18);
            this.panelModbus.Controls.Add(this.label17);
            this.panelModbus.Controls.Add(this.numUpdownLen);
            this.panelModbus.Controls.Add(this.numUpdownAddr);
            this.panelModbus.Controls.Add(this.cbxModbusType);
            this.panelModbus.Controls.Add(this.numUpdownID);
            this.panelModbus.Controls.Add(this.label16);
            this.panelModbus.Controls.Add(this.label15);
            this.panelModbus.Controls.Add(this.label14);
            this.panelModbus.Controls.Add(this.label13);
            this.panelModbus.Location = new Point(8, 8);
            this.panelModbus.Name = "panelModbus";
            this.panelModbus.Size = new Size(200, 248);
            this.panelModbus.TabIndex = 0;
            this.txtModbusError.Location = new Point(8, 216);
            this.txtModbusError.Name = "txtModbusError";
            this.txtModbusError.ReadOnly = true;
            this.txtModbusError.Size = new Size(184, 20);
            this.txtModbusError.TabIndex = 21;
            this.txtValidResponse.Location = new Point(128, 184);
            this.txtValidResponse.Name = "txtValidResponse";
            this.txtValidResponse.ReadOnly = true;
            this.txtValidResponse.Size = new Size(64, 20);
            this.txtValidResponse.TabIndex = 20;
            this.txtValidResponse.Text = "0";
            this.txtNumberPoll.Location = new Point(128, 152);
            this.txtNumberPoll.Name = "txtNumberPoll";
            this.txtNumberPoll.ReadOnly = true;
            this.txtNumberPoll.Size = new Size(64, 20);
            this.txtNumberPoll.TabIndex = 19;
            this.txtNumberPoll.Text = "0";
            this.label18.Location = new Point(8, 184);
            this.label18.Name = "label18";
            this.label18.Size = new Size(112, 23);
            this.label18.TabIndex = 9;
            this.label18.Text = "Valid response:";
            this.label17.Location = new Point(8, 152);
            this.label17.Name = "label17";
            this.label17.Size = new Size(112, 23);
            this.label17.TabIndex = 8;
            this.label17.Text = "Number of polls:";
            this.numUpdownLen.Location = new Point(128, 120);
            this.numUpdownLen.Maximum = new Decimal(new int[4]
            {
        256,
        0,
        0,
        0
            });
            this.numUpdownLen.Minimum = new Decimal(new int[4]
            {
        1,
        0,
        0,
        0
            });
            this.numUpdownLen.Name = "numUpdownLen";
            this.numUpdownLen.Size = new Size(64, 20);
            this.numUpdownLen.TabIndex = 18;
            this.numUpdownLen.Value = new Decimal(new int[4]
            {
        8,
        0,
        0,
        0
            });
            this.numUpdownLen.ValueChanged += new EventHandler(this.numUpdownLen_ValueChanged);
            this.numUpdownAddr.Location = new Point(128, 88);
            this.numUpdownAddr.Maximum = new Decimal(new int[4]
            {
        2048,
        0,
        0,
        0
            });
            this.numUpdownAddr.Minimum = new Decimal(new int[4]
            {
        1,
        0,
        0,
        0
            });
            this.numUpdownAddr.Name = "numUpdownAddr";
            this.numUpdownAddr.Size = new Size(64, 20);
            this.numUpdownAddr.TabIndex = 17;
            this.numUpdownAddr.Value = new Decimal(new int[4]
            {
        1,
        0,
        0,
        0
            });
            this.numUpdownAddr.ValueChanged += new EventHandler(this.numUpdownAddr_ValueChanged);
            this.cbxModbusType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxModbusType.Items.AddRange(new object[4]
            {
        "01: Coil status",
        "02: Input status",
        "03: Holding register",
        "04: Input register"
            });
            this.cbxModbusType.Location = new Point(8, 56);
            this.cbxModbusType.Name = "cbxModbusType";
            this.cbxModbusType.Size = new Size(184, 22);
            this.cbxModbusType.TabIndex = 16;
            this.cbxModbusType.SelectedIndexChanged += new EventHandler(this.cbxModbusType_SelectedIndexChanged);
            this.numUpdownID.Location = new Point(128, 8);
            this.numUpdownID.Maximum = new Decimal(new int[4]
            {
        byte.MaxValue,
        0,
        0,
        0
            });
            this.numUpdownID.Minimum = new Decimal(new int[4]
            {
        1,
        0,
        0,
        0
            });
            this.numUpdownID.Name = "numUpdownID";
            this.numUpdownID.Size = new Size(64, 20);
            this.numUpdownID.TabIndex = 15;
            this.numUpdownID.Value = new Decimal(new int[4]
            {
        1,
        0,
        0,
        0
            });
            this.label16.Location = new Point(8, 120);
            this.label16.Name = "label16";
            this.label16.Size = new Size(112, 23);
            this.label16.TabIndex = 3;
            this.label16.Text = "Length:";
            this.label15.Location = new Point(8, 88);
            this.label15.Name = "label15";
            this.label15.Size = new Size(112, 23);
            this.label15.TabIndex = 2;
            this.label15.Text = "Address:";
            this.label14.Location = new Point(8, 32);
            this.label14.Name = "label14";
            this.label14.Size = new Size(100, 23);
            this.label14.TabIndex = 1;
            this.label14.Text = "MODBUS type:";
            this.label13.Location = new Point(8, 8);
            this.label13.Name = "label13";
            this.label13.Size = new Size(112, 23);
            this.label13.TabIndex = 0;
            this.label13.Text = "Device ID:";
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            this.AutoScaleBaseSize = new Size(5, 13);
            this.AutoScroll = true;
            this.ClientSize = new Size(593, 443);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.panelCom);
            this.Font = new Font("Arial", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormCOMCommander";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Adam Commander";
            this.Closing += new CancelEventHandler(this.FormCOMCommander_Closing);
            this.Load += new EventHandler(this.FormCOMCommander_Load);
            this.panelCom.ResumeLayout(false);
            this.panelCom.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPageASCII.ResumeLayout(false);
            this.tabPageASCII.PerformLayout();
            this.tabPageModbus.ResumeLayout(false);
            this.panelModbus.ResumeLayout(false);
            this.panelModbus.PerformLayout();
            this.numUpdownLen.EndInit();
            this.numUpdownAddr.EndInit();
            this.numUpdownID.EndInit();
            this.ResumeLayout(false);
        }

        private void FormCOMCommander_Load(object sender, EventArgs e)
        {
            // The port number gets a "COM" prefix, so port 3 shows as COM3.
            txtComPort.Text = "COM" + adamCom.GetPortNum().ToString();
            Baudrate curBaudrate;
            Databits curDatabits;
            Parity curParity;
            Stopbits curStopbits;
            // Each setting comes back through out parameters and is displayed only. This form
            // never writes anything back to the port.
            adamCom.GetComPortState(out curBaudrate, out curDatabits, out curParity, out curStopbits);
            int interCharTimeout;
            int totalTimeout;
            int writeTimeoutConstant;
            int writeTimeoutMultiplier;
            int adjustment;
            adamCom.GetComPortTimeout(out interCharTimeout, out totalTimeout, out writeTimeoutConstant, out writeTimeoutMultiplier, out adjustment);
            txtBaudrate.Text = curBaudrate.ToString();
            txtParity.Text = curParity.ToString();
            txtDatabits.Text = curDatabits.ToString();
            txtStopbits.Text = curStopbits.ToString();
            // Only the inter-character timeout is shown. The other timeout values read here go
            // unused.
            txtTimeout.Text = interCharTimeout.ToString();
            txtInterval.Text = m_iInterval.ToString();
            // Timer1 ticks at the scan interval passed in by the caller, and both the ASCII repeat
            // and MODBUS polling use that interval.
            timer1.Interval = m_iInterval;
            // Setting the type here fires its change handler, which sets the length limit and
            // fills the address list before first display.
            cbxModbusType.SelectedIndex = 0;
        }

        /// <summary>
        /// Stops the timer so no tick runs against the connection once the form starts closing.
        /// </summary>
        private void FormCOMCommander_Closing(object sender, CancelEventArgs e)
        {
            timer1.Enabled = false;
        }

        /// <summary>
        /// Switching tabs always stops polling and restores the controls of the tab just entered.
        /// The MODBUS counters are reset here, but the ASCII history is kept.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            timer1.Enabled = false;
            if (tabControl1.SelectedIndex == 0)
            {
                // Undoes the lock set by continuous ASCII sending, in case the user left the tab
                // while it was running.
                txtCommand.ReadOnly = false;
                chkboxChecksum.Enabled = true;
                chkboxContinue.Enabled = true;
                btnAscii.Text = "Send";
            }
            else
            {
                m_iPoll = 0;
                m_iValid = 0;
                txtNumberPoll.Text = m_iPoll.ToString();
                txtValidResponse.Text = m_iValid.ToString();
                // Re-enables the settings panel in case the user left the MODBUS tab while
                // polling.
                panelModbus.Enabled = true;
                btnModbus.Text = "Start";
                txtModbusError.Text = "Stopped";
            }
        }

        private void SendASCIICommand()
        {
            // A carriage return ends each command. The history logs it with that terminator
            // included.
            string szCmd = txtCommand.Text + '\r';
            // Filled by AdamTransaction on both success and failure. The failure branch reads its
            // Length.
            string szRes;
            // Taken before the transaction so the history shows when the command was sent, not
            // when the reply arrived.
            DateTime dtCmd = DateTime.Now;
            if (adamCom.AdamTransaction(szCmd, out szRes))
            {
                DateTime dtRes = DateTime.Now;
                txtResponse.Text = szRes;
                // Each transaction adds two history lines, command then reply, and selecting the
                // last one scrolls the list to it. "hh" is a 12-hour clock with no AM/PM marker,
                // so 13:05:09 logs as 01:05:09.
                listBoxAscii.Items.Add(dtCmd.ToString("hh:mm:ss") + "\t" + szCmd);
                listBoxAscii.Items.Add(dtRes.ToString("hh:mm:ss") + "\t" + szRes);
                listBoxAscii.SelectedIndex = listBoxAscii.Items.Count - 1;
            }
            else
            {
                DateTime dtRes = DateTime.Now;
                // A failed transaction may still return text from the device. That text is shown
                // in preference to the error code, while the history always records the error
                // code.
                if (szRes.Length > 0)
                    txtResponse.Text = szRes;
                else
                    txtResponse.Text = adamCom.LastError.ToString();
                listBoxAscii.Items.Add(dtCmd.ToString("hh:mm:ss") + "\t" + szCmd);
                listBoxAscii.Items.Add(dtRes.ToString("hh:mm:ss") + "\t" + adamCom.LastError.ToString());
                listBoxAscii.SelectedIndex = listBoxAscii.Items.Count - 1;
            }
        }

        private void btnAscii_Click(object sender, EventArgs e)
        {
            // The button caption doubles as the run state: "Send" means idle and "Stop" means
            // repeated sending is active.
            if (btnAscii.Text == "Send")
            {
                if (txtCommand.Text.Length == 0)
                {
                    MessageBox.Show("Please input the ASCII command!", "Warnning");
                }
                else
                {
                    // Checksum is a property of the shared connection and is set on every Send
                    // press. During continuous sending the checkbox is disabled, so the setting
                    // cannot change mid-run.
                    adamCom.Checksum = chkboxChecksum.Checked;
                    // Continuous mode locks the command text and options, so every tick sends the
                    // same command. The first send happens on the first tick, one interval after
                    // the click, not right away.
                    if (chkboxContinue.Checked)
                    {
                        txtCommand.ReadOnly = true;
                        chkboxChecksum.Enabled = false;
                        chkboxContinue.Enabled = false;
                        btnAscii.Text = "Stop";
                        timer1.Enabled = true;
                    }
                    else
                        SendASCIICommand();
                }
            }
            else
            {
                timer1.Enabled = false;
                txtCommand.ReadOnly = false;
                chkboxChecksum.Enabled = true;
                chkboxContinue.Enabled = true;
                btnAscii.Text = "Send";
            }
        }

        /// <summary>
        /// Both tabs share one timer, so the selected tab decides which protocol runs on each tick.
        /// Changing tabs turns the timer off so neither loop carries over.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (tabControl1.SelectedIndex == 0)
                SendASCIICommand();
            else
                ScanModbus();
        }

        /// <summary>
        /// Rebuilds one row per polled item with the value reset to "0". ScanModbus writes into
        /// these rows by index, so the row count must stay equal to m_iLen while polling.
        /// </summary>
        private void RefreshModbusList()
        {
            listViewModbus.Items.Clear();
            // Index 2 (holding registers) maps to the 40000 base and index 3 (input registers) to
            // 30000, matching the text of the combo items.
            if (cbxModbusType.SelectedIndex == 0)
                m_iAddr = 0;
            else if (cbxModbusType.SelectedIndex == 1)
                m_iAddr = 10000;
            else if (cbxModbusType.SelectedIndex == 2)
                m_iAddr = 40000;
            else
                m_iAddr = 30000;
            m_iStart = Convert.ToInt32(numUpdownAddr.Value);
            m_iLen = Convert.ToInt32(numUpdownLen.Value);
            // Displayed addresses are the type's base plus the 1-based start, so coil start 1
            // shows as 00001 and holding register start 5 shows as 40005, while the device request
            // uses m_iStart alone.
            int iDisplayAddr = m_iAddr + m_iStart;
            // Example: input status, start 10, length 3 gives rows 10010, 10011 and 10012, each
            // with value 0.
            for (int index = 0; index < m_iLen; ++index)
            {
                listViewModbus.Items.Add(iDisplayAddr.ToString("00000"));
                // Subitem 1 is the value column that ScanModbus writes and the double-click
                // handler reads.
                listViewModbus.Items[index].SubItems.Add("0");
                ++iDisplayAddr;
            }
        }

        private void cbxModbusType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Selecting a type clamps the length spinner to its maximum, which fires ValueChanged
            // and rebuilds the list, and then RefreshModbusList runs once more below. Coils and
            // inputs allow 256 items, registers only 127.
            if (cbxModbusType.SelectedIndex == 0)
                numUpdownLen.Maximum = new Decimal(256);
            else if (cbxModbusType.SelectedIndex == 1)
                numUpdownLen.Maximum = new Decimal(256);
            else if (cbxModbusType.SelectedIndex == 2)
                numUpdownLen.Maximum = new Decimal(127);
            else
                numUpdownLen.Maximum = new Decimal(127);
            RefreshModbusList();
        }

        /// <summary>
        /// The Start button's spinner nudges also fire this. Each Start therefore rebuilds the rows
        /// and resets every displayed value to 0.
        /// </summary>
        private void numUpdownAddr_ValueChanged(object sender, EventArgs e)
        {
            RefreshModbusList();
        }

        private void numUpdownLen_ValueChanged(object sender, EventArgs e)
        {
            RefreshModbusList();
        }

        private void btnModbus_Click(object sender, EventArgs e)
        {
            if (btnModbus.Text == "Start")
            {
                // Nudging each spinner up then down forces it to commit any typed but unvalidated
                // text before the values are read, which fires ValueChanged and rebuilds the list.
                // At the maximum, UpButton does nothing and DownButton lowers the value by one, so
                // Length 256 becomes 255.
                numUpdownAddr.UpButton();
                numUpdownAddr.DownButton();
                numUpdownLen.UpButton();
                numUpdownLen.DownButton();
                m_iPoll = 0;
                m_iValid = 0;
                // The slave ID is read once here. The nudges above have already refreshed m_iStart
                // and m_iLen through the change handlers.
                m_iSlave = Convert.ToInt32(numUpdownID.Value);
                panelModbus.Enabled = false;
                btnModbus.Text = "Stop";
                // As with ASCII repeat, the first poll runs one timer interval after Start.
                timer1.Enabled = true;
            }
            else
            {
                // Stopping leaves the last values and counters on screen. They reset on the next
                // Start or tab switch.
                timer1.Enabled = false;
                panelModbus.Enabled = true;
                btnModbus.Text = "Start";
                txtModbusError.Text = "Stopped";
            }
        }

        private void ScanModbus()
        {
            // Every tick counts as a poll, and only a successful read counts as valid, so the two
            // counters drift apart as reads fail.
            ++m_iPoll;
            // The type index is read on every tick, but it cannot change during polling because
            // its panel is disabled.
            if (cbxModbusType.SelectedIndex == 0)
            {
                bool[] szVal;
                // A failed read leaves every row with its previous value. Only the counters and
                // the error box change on that tick.
                if (adamCom.Modbus(m_iSlave).ReadCoilStatus(m_iStart, m_iLen, out szVal))
                {
                    ++m_iValid;
                    // Assumes the read returned at least m_iLen values, because the rows were
                    // sized from the same length.
                    for (int index = 0; index < m_iLen; ++index)
                    {
                        if (szVal[index])
                            listViewModbus.Items[index].SubItems[1].Text = "1";
                        else
                            listViewModbus.Items[index].SubItems[1].Text = "0";
                    }
                }
            }
            else if (cbxModbusType.SelectedIndex == 1)
            {
                bool[] szVal;
                if (adamCom.Modbus(m_iSlave).ReadInputStatus(m_iStart, m_iLen, out szVal))
                {
                    ++m_iValid;
                    for (int index = 0; index < m_iLen; ++index)
                    {
                        if (szVal[index])
                            listViewModbus.Items[index].SubItems[1].Text = "1";
                        else
                            listViewModbus.Items[index].SubItems[1].Text = "0";
                    }
                }
            }
            else if (cbxModbusType.SelectedIndex == 2)
            {
                // Register values are shown as plain decimal integers, which the double-click
                // handler later parses back.
                int[] szVal;
                if (adamCom.Modbus(m_iSlave).ReadHoldingRegs(m_iStart, m_iLen, out szVal))
                {
                    ++m_iValid;
                    for (int index = 0; index < m_iLen; ++index)
                        listViewModbus.Items[index].SubItems[1].Text = szVal[index].ToString();
                }
            }
            else
            {
                int[] szVal;
                if (adamCom.Modbus(m_iSlave).ReadInputRegs(m_iStart, m_iLen, out szVal))
                {
                    ++m_iValid;
                    for (int index = 0; index < m_iLen; ++index)
                        listViewModbus.Items[index].SubItems[1].Text = szVal[index].ToString();
                }
            }
            txtNumberPoll.Text = m_iPoll.ToString();
            txtValidResponse.Text = m_iValid.ToString();
            // Shows the last error even after a successful read, so this box reflects the result
            // of every poll, not only failures.
            txtModbusError.Text = adamCom.Modbus(m_iSlave).LastError.ToString();
        }

        private void listViewModbus_DoubleClick(object sender, EventArgs e)
        {
            // Writes are offered only while polling runs, so the list rows match the current start
            // and length.
            if (!(btnModbus.Text == "Stop") || listViewModbus.SelectedIndices.Count <= 0)
                return;
            // MultiSelect is off, so at most one row is selected and index 0 is that row.
            int index = listViewModbus.SelectedIndices[0];
            // The current displayed value seeds the dialog. Rows hold only "0" or integer text, so
            // the conversion succeeds.
            int i_iVal = Convert.ToInt32(listViewModbus.Items[index].SubItems[1].Text);
            // Only coils (type 0) and holding registers (type 2) open the write dialog. Input
            // types return without action.
            if (cbxModbusType.SelectedIndex == 0)
            {
                // The dialog receives the shared timer, so it can act on polling while it is open.
                // The address is the 1-based start plus the row offset.
                FormModbusWrite formModbusWrite = new FormModbusWrite(ref timer1, ref adamCom, 0, m_iSlave, m_iStart + index, i_iVal);
                // ShowDialog blocks this form until the write dialog closes. The value column
                // changes only when a later poll succeeds.
                formModbusWrite.ShowDialog();
                formModbusWrite.Dispose();
            }
            else
            {
                if (cbxModbusType.SelectedIndex != 2)
                    return;
                // Type code 2 matches the combo index for holding registers, the same numbering
                // used for coils above.
                FormModbusWrite formModbusWrite = new FormModbusWrite(ref timer1, ref adamCom, 2, m_iSlave, m_iStart + index, i_iVal);
                formModbusWrite.ShowDialog();
                formModbusWrite.Dispose();
            }
        }

        /// <summary>
        /// Enter in the command box repeats the Send/Stop logic of btnAscii_Click. Keep the two
        /// handlers in step.
        /// </summary>
        private void txtCommand_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only Enter triggers the Send/Stop logic. Other keys reach the text box as usual.
            if (e.KeyChar != '\r')
                return;
            // If continuous sending is running, Enter stops it, just as pressing Stop does.
            if (btnAscii.Text == "Send")
            {
                if (txtCommand.Text.Length == 0)
                {
                    MessageBox.Show("Please input the ASCII command!", "Warnning");
                }
                else
                {
                    adamCom.Checksum = chkboxChecksum.Checked;
                    if (chkboxContinue.Checked)
                    {
                        // Same lock as in btnAscii_Click, so the repeated command and options stay
                        // fixed until Stop.
                        txtCommand.ReadOnly = true;
                        chkboxChecksum.Enabled = false;
                        chkboxContinue.Enabled = false;
                        btnAscii.Text = "Stop";
                        timer1.Enabled = true;
                    }
                    else
                        SendASCIICommand();
                }
            }
            else
            {
                timer1.Enabled = false;
                txtCommand.ReadOnly = false;
                chkboxChecksum.Enabled = true;
                chkboxContinue.Enabled = true;
                btnAscii.Text = "Send";
            }
        }
    }
}
