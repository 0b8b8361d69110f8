/*
 * Builds a test terminal for Adam network modules: the user picks a discovered device or types an
 * IP, connects one socket over TCP or UDP, then works in three tabs. The MODBUS tab polls a block
 * of coils, inputs or registers over adamTCP. The hexadecimal tab sends raw bytes and shows the
 * reply. The ASCII tab sends carriage-return-terminated commands, once or repeatedly. A single
 * timer1 drives both polling and repeated ASCII sends, and the current tab decides which one runs.
 * Button captions double as state flags, and each send path reconnects a dropped socket before
 * use.
 */
using Advantech.Adam;
using Advantech.Common;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net.Sockets;
using System;

namespace Advantech.AdamForm
{
	/// <summary>
	/// The form holds two sockets, but only one is connected at a time, chosen by the UDP/TCP radio
	/// buttons. MODBUS polling always goes through adamTCP. The captions "Connect"/"Disconnect",
	/// "Start"/"Stop" and "Send"/"Stop" are compared as exact strings to decide what a click does,
	/// so changing a caption changes behaviour.
	/// </summary>
	public class FormTCPCommander : Form
	{
		private Label label7;

		private Label label6;

		private Label label1;

		private Panel panelCom;

		/// <summary>
		/// The three timeouts and the scan interval are copied once from the constructor's
		/// i_iTimeout array. They are applied to every socket through SetTimeout, and the matching
		/// text boxes are read-only.
		/// </summary>
		private int m_iConnectTimeout;

		private int m_iSendTimeout;

		private int m_iRecvTimeout;

		private int m_iInterval;

		/// <summary>
		/// The MODBUS device ID is read from numUpdownID only when polling starts, so every poll
		/// and write in one run uses that value.
		/// </summary>
		private int m_iSlave;

		/// <summary>
		/// m_iAddr is only a display offset for list rows. m_iStart and m_iLen are the start
		/// address and count that are passed to the MODBUS reads.
		/// </summary>
		private int m_iAddr;

		private int m_iStart;

		private int m_iLen;

		/// <summary>
		/// Counts polls, including polls whose reconnect failed. m_iValid counts only reads that
		/// returned true, so m_iValid is never greater than m_iPoll.
		/// </summary>
		private int m_iPoll;

		private int m_iValid;

		/// <summary>
		/// Both sockets are created in the constructor and set to null when the form closes.
		/// </summary>
		private AdamSocket adamTCP;

		private AdamSocket adamUDP;

		private TextBox txtInterval;

		private Label label8;

		private Label label9;

		private TextBox txtSendTimeout;

		private TextBox txtConnectTimeout;

		private ComboBox cbxIP;

		private Button btnConnect;

		private Label label19;

		private TextBox txtTargetIP;

		private Button btnTest;

		private TabControl tabControl1;

		private TabPage tabPageASCII;

		private TabPage tabPageModbus;

		private Label label10;

		private Label label11;

		private TextBox txtCommand;

		private Label label12;

		private Button btnModbus;

		private ColumnHeader columnHeaderAddr;

		private ColumnHeader columnHeaderVal;

		private Button btnAscii;

		private TextBox txtResponse;

		private ListBox listBoxAscii;

		private Timer timer1;

		private CheckBox chkboxContinue;

		private Panel panelModbus;

		private ListView listViewModbus;

		private Label label16;

		private Label label15;

		private Label label14;

		private Label label13;

		private NumericUpDown numUpdownLen;

		private NumericUpDown numUpdownAddr;

		private ComboBox cbxModbusType;

		private NumericUpDown numUpdownID;

		private GroupBox gbxUDP_TCP;

		private RadioButton rbtnTCP;

		private RadioButton rbtnUDP;

		private GroupBox gbxAdamType;

		private RadioButton rbtn5k;

		private RadioButton rbtn6k;

		private TextBox txtRecvTimeout;
		private System.ComponentModel.IContainer components;

		private TextBox txtModbusError;

		private Label label2;

		private Label label3;

		private Label label4;

		private Label label5;

		private TextBox txtValidResponse;

		private TextBox txtNumberPoll;

		private Label label17;

		private Label label18;

		/// <summary>
		/// These ports are filled by VerifyPortNumber from the port boxes just before a connect,
		/// and the same values are reused for reconnects.
		/// </summary>
		private int m_UDP_Port;

		private int m_TCP_Port;

		private const int ADAM5KUDP_PORT = 6168;

		private const int ADAM6KUDP_PORT = 1025;

		private const int ADAMTCP_PORT = 502;

		internal const int ADAM_MAX_MSGLEN = 1200;

		/// <summary>
		/// m_iIndex is the position in the device list of the device that is selected when the form
		/// opens.
		/// </summary>
		private int m_iIndex;

		private RadioButton rbtn6200;

		private TabPage tabPageHexCmd;

		private Button btnHexData;

		private Label label20;

		private TextBox txtHexResponse;

		private TextBox txtHexCommand;

		private Label label21;

		private Label label22;

		private ListBox listBoxHexData;

		private TextBox txtUdpPort;

		private Label labTcpPort;

		private Label labUdpPort;

		private TextBox txtTcpPort;

		private FlowLayoutPanel flowLayoutPanelTimeParameters;

		private RadioButton rbtnApax5000;

		private RadioButton rbtnAmax5070;

		/// <summary>
		/// The same list object the caller passed, holding AdamInformation entries. Combo entry i +
		/// 1 corresponds to list entry i.
		/// </summary>
		private ArrayList m_adamList;

		private RadioButton rbtnWise4kSeries;

		private RadioButton rbtn6300;

		/// <summary>
		/// Fills the device combo, selects the starting device, copies the timeouts, creates both
		/// sockets, and preselects the module type and default ports. The combo selection runs
		/// cbxIP_SelectedIndexChanged during construction, because InitializeComponent has already
		/// wired it.
		/// </summary>
		public FormTCPCommander(ref ArrayList adamList, int i_iIndex, int[] i_iTimeout)
		{
			InitializeComponent();
			m_iIndex = i_iIndex;
			// m_adamList must be set before cbxIP.SelectedIndex below. Setting the index raises
			// cbxIP_SelectedIndexChanged, which reads m_adamList.
			m_adamList = adamList;
			cbxIP.Items.Add("<Use Target IP>");
			for (int i = 0; i < adamList.Count; i++)
			{
				AdamInformation adamInformation = (AdamInformation)adamList[i];
				byte[] ip = adamInformation.IP;
				// The dotted text built here is later passed directly to Connect as the host
				// address, through cbxIP.Text.
				cbxIP.Items.Add($"{ip[0]}.{ip[1]}.{ip[2]}.{ip[3]}");
			}
			if (adamList.Count > 0)
			{
				// Combo entry 0 is "<Use Target IP>", so device i sits at entry i + 1. i_iIndex
				// must be a valid index into adamList whenever the list is non-empty.
				cbxIP.SelectedIndex = i_iIndex + 1;
			}
			else
			{
				cbxIP.SelectedIndex = 0;
			}
			// i_iTimeout needs at least four entries, in order: connect, send and receive
			// timeouts, then the scan interval, all in milliseconds.
			m_iConnectTimeout = i_iTimeout[0];
			m_iSendTimeout = i_iTimeout[1];
			m_iRecvTimeout = i_iTimeout[2];
			m_iInterval = i_iTimeout[3];
			// The sockets are not connected here. A connection is made only in btnConnect_Click or
			// when a send path reconnects.
			adamTCP = new AdamSocket();
			adamUDP = new AdamSocket();
			m_UDP_Port = 1025;
			if (adamList != null && adamList.Count > 0)
			{
				// Here the list is indexed directly, with no +1 offset. This block does not test
				// for DeviceID 99. Load later calls cbxIP_SelectedIndexChanged, which does, and
				// re-selects the type.
				AdamInformation adamInformation2 = (AdamInformation)adamList[m_iIndex];
				// The first DeviceID byte, together with the first two HardwareType bytes when it
				// is 80, picks one radio button. These buttons share gbxAdamType, so checking one
				// clears the rest.
				if (adamInformation2.DeviceID[0] == 80)
				{
					if ((adamInformation2.HardwareType[0] == 1 && adamInformation2.HardwareType[1] == 1) || (adamInformation2.HardwareType[0] == 66 && adamInformation2.HardwareType[1] == 69))
					{
						rbtnApax5000.Checked = true;
					}
					else if (adamInformation2.HardwareType[0] == 77 && adamInformation2.HardwareType[1] == 88)
					{
						rbtnAmax5070.Checked = true;
					}
					else
					{
						rbtn5k.Checked = true;
					}
				}
				else if (adamInformation2.DeviceID[0] == 98)
				{
					rbtn6200.Checked = true;
				}
				else if (adamInformation2.DeviceID[0] == 106 || adamInformation2.DeviceID[0] == 107 || adamInformation2.DeviceID[0] == 108)
				{
					rbtnWise4kSeries.Checked = true;
				}
				else
				{
					rbtn6k.Checked = true;
				}
			}
			// The UDP default follows the chosen type: 6168 for Adam-5000, otherwise 1025. TCP
			// defaults to 502.
			if (rbtn5k.Checked)
			{
				txtUdpPort.Text = 6168.ToString();
			}
			else
			{
				txtUdpPort.Text = 1025.ToString();
			}
			txtTcpPort.Text = 502.ToString();
			m_UDP_Port = 1025;
			m_TCP_Port = 502;
		}

		/// <summary>
		/// Disposing components also disposes timer1, because the timer was created with that
		/// container.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer-built layout. tabControl1 starts disabled until a connection succeeds. The tab
		/// order MODBUS, hexadecimal, ASCII gives the indexes 0, 1 and 2 that the handlers test,
		/// and the event wiring here means handlers fire as soon as properties are set.
		/// </summary>
		private void InitializeComponent()
		{
            components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormTCPCommander));
			panelCom = new System.Windows.Forms.Panel();
			flowLayoutPanelTimeParameters = new System.Windows.Forms.FlowLayoutPanel();
			label3 = new System.Windows.Forms.Label();
			txtConnectTimeout = new System.Windows.Forms.TextBox();
			label2 = new System.Windows.Forms.Label();
			label5 = new System.Windows.Forms.Label();
			txtSendTimeout = new System.Windows.Forms.TextBox();
			label4 = new System.Windows.Forms.Label();
			label6 = new System.Windows.Forms.Label();
			txtRecvTimeout = new System.Windows.Forms.TextBox();
			label8 = new System.Windows.Forms.Label();
			label7 = new System.Windows.Forms.Label();
			txtInterval = new System.Windows.Forms.TextBox();
			label9 = new System.Windows.Forms.Label();
			gbxUDP_TCP = new System.Windows.Forms.GroupBox();
			txtTcpPort = new System.Windows.Forms.TextBox();
			txtUdpPort = new System.Windows.Forms.TextBox();
			labTcpPort = new System.Windows.Forms.Label();
			labUdpPort = new System.Windows.Forms.Label();
			rbtnTCP = new System.Windows.Forms.RadioButton();
			rbtnUDP = new System.Windows.Forms.RadioButton();
			gbxAdamType = new System.Windows.Forms.GroupBox();
			rbtn6300 = new System.Windows.Forms.RadioButton();
			rbtnWise4kSeries = new System.Windows.Forms.RadioButton();
			rbtnAmax5070 = new System.Windows.Forms.RadioButton();
			rbtnApax5000 = new System.Windows.Forms.RadioButton();
			rbtn6200 = new System.Windows.Forms.RadioButton();
			rbtn6k = new System.Windows.Forms.RadioButton();
			rbtn5k = new System.Windows.Forms.RadioButton();
			txtTargetIP = new System.Windows.Forms.TextBox();
			btnConnect = new System.Windows.Forms.Button();
			cbxIP = new System.Windows.Forms.ComboBox();
			label1 = new System.Windows.Forms.Label();
			label19 = new System.Windows.Forms.Label();
			tabControl1 = new System.Windows.Forms.TabControl();
			tabPageModbus = new System.Windows.Forms.TabPage();
			btnModbus = new System.Windows.Forms.Button();
			listViewModbus = new System.Windows.Forms.ListView();
			columnHeaderAddr = new System.Windows.Forms.ColumnHeader();
			columnHeaderVal = new System.Windows.Forms.ColumnHeader();
			panelModbus = new System.Windows.Forms.Panel();
			txtModbusError = new System.Windows.Forms.TextBox();
			txtValidResponse = new System.Windows.Forms.TextBox();
			txtNumberPoll = new System.Windows.Forms.TextBox();
			label18 = new System.Windows.Forms.Label();
			label17 = new System.Windows.Forms.Label();
			numUpdownLen = new System.Windows.Forms.NumericUpDown();
			numUpdownAddr = new System.Windows.Forms.NumericUpDown();
			cbxModbusType = new System.Windows.Forms.ComboBox();
			numUpdownID = new System.Windows.Forms.NumericUpDown();
			label16 = new System.Windows.Forms.Label();
			label15 = new System.Windows.Forms.Label();
			label14 = new System.Windows.Forms.Label();
			label13 = new System.Windows.Forms.Label();
			tabPageHexCmd = new System.Windows.Forms.TabPage();
			listBoxHexData = new System.Windows.Forms.ListBox();
			btnHexData = new System.Windows.Forms.Button();
			label20 = new System.Windows.Forms.Label();
			txtHexResponse = new System.Windows.Forms.TextBox();
			txtHexCommand = new System.Windows.Forms.TextBox();
			label21 = new System.Windows.Forms.Label();
			label22 = new System.Windows.Forms.Label();
			tabPageASCII = new System.Windows.Forms.TabPage();
			btnTest = new System.Windows.Forms.Button();
			listBoxAscii = new System.Windows.Forms.ListBox();
			chkboxContinue = new System.Windows.Forms.CheckBox();
			btnAscii = new System.Windows.Forms.Button();
			label12 = new System.Windows.Forms.Label();
			txtResponse = new System.Windows.Forms.TextBox();
			txtCommand = new System.Windows.Forms.TextBox();
			label11 = new System.Windows.Forms.Label();
			label10 = new System.Windows.Forms.Label();
			timer1 = new System.Windows.Forms.Timer(components);
			panelCom.SuspendLayout();
			flowLayoutPanelTimeParameters.SuspendLayout();
			gbxUDP_TCP.SuspendLayout();
			gbxAdamType.SuspendLayout();
			tabControl1.SuspendLayout();
			tabPageModbus.SuspendLayout();
			panelModbus.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(numUpdownLen)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(numUpdownAddr)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(numUpdownID)).BeginInit();
			tabPageHexCmd.SuspendLayout();
			tabPageASCII.SuspendLayout();
			SuspendLayout();
			panelCom.Controls.Add(flowLayoutPanelTimeParameters);
			panelCom.Controls.Add(gbxUDP_TCP);
			panelCom.Controls.Add(gbxAdamType);
			panelCom.Controls.Add(txtTargetIP);
			panelCom.Controls.Add(btnConnect);
			panelCom.Controls.Add(cbxIP);
			panelCom.Controls.Add(label1);
			panelCom.Controls.Add(label19);
			panelCom.Location = new System.Drawing.Point(8, 8);
			panelCom.Name = "panelCom";
			panelCom.Size = new System.Drawing.Size(644, 187);
			panelCom.TabIndex = 0;
			flowLayoutPanelTimeParameters.Controls.Add(label3);
			flowLayoutPanelTimeParameters.Controls.Add(txtConnectTimeout);
			flowLayoutPanelTimeParameters.Controls.Add(label2);
			flowLayoutPanelTimeParameters.Controls.Add(label5);
			flowLayoutPanelTimeParameters.Controls.Add(txtSendTimeout);
			flowLayoutPanelTimeParameters.Controls.Add(label4);
			flowLayoutPanelTimeParameters.Controls.Add(label6);
			flowLayoutPanelTimeParameters.Controls.Add(txtRecvTimeout);
			flowLayoutPanelTimeParameters.Controls.Add(label8);
			flowLayoutPanelTimeParameters.Controls.Add(label7);
			flowLayoutPanelTimeParameters.Controls.Add(txtInterval);
			flowLayoutPanelTimeParameters.Controls.Add(label9);
			flowLayoutPanelTimeParameters.Location = new System.Drawing.Point(10, 40);
			flowLayoutPanelTimeParameters.Name = "flowLayoutPanelTimeParameters";
			flowLayoutPanelTimeParameters.Size = new System.Drawing.Size(222, 142);
			flowLayoutPanelTimeParameters.TabIndex = 61;
			label3.Location = new System.Drawing.Point(4, 6);
			label3.Margin = new System.Windows.Forms.Padding(4, 6, 4, 4);
			label3.Name = "label3";
			label3.Size = new System.Drawing.Size(88, 24);
			label3.TabIndex = 51;
			label3.Text = "Connect timeout:";
			txtConnectTimeout.Location = new System.Drawing.Point(99, 3);
			txtConnectTimeout.Name = "txtConnectTimeout";
			txtConnectTimeout.ReadOnly = true;
			txtConnectTimeout.Size = new System.Drawing.Size(71, 20);
			txtConnectTimeout.TabIndex = 4;
			label2.Location = new System.Drawing.Point(176, 6);
			label2.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(40, 24);
			label2.TabIndex = 53;
			label2.Text = "ms";
			label5.Location = new System.Drawing.Point(4, 40);
			label5.Margin = new System.Windows.Forms.Padding(4, 6, 4, 4);
			label5.Name = "label5";
			label5.Size = new System.Drawing.Size(88, 25);
			label5.TabIndex = 54;
			label5.Text = "Send timeout:";
			txtSendTimeout.Location = new System.Drawing.Point(99, 37);
			txtSendTimeout.Name = "txtSendTimeout";
			txtSendTimeout.ReadOnly = true;
			txtSendTimeout.Size = new System.Drawing.Size(71, 20);
			txtSendTimeout.TabIndex = 6;
			label4.Location = new System.Drawing.Point(176, 40);
			label4.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
			label4.Name = "label4";
			label4.Size = new System.Drawing.Size(40, 25);
			label4.TabIndex = 56;
			label4.Text = "ms";
			label6.Location = new System.Drawing.Point(4, 75);
			label6.Margin = new System.Windows.Forms.Padding(4, 6, 4, 4);
			label6.Name = "label6";
			label6.Size = new System.Drawing.Size(88, 24);
			label6.TabIndex = 35;
			label6.Text = "Receive timeout:";
			txtRecvTimeout.Location = new System.Drawing.Point(99, 72);
			txtRecvTimeout.Name = "txtRecvTimeout";
			txtRecvTimeout.ReadOnly = true;
			txtRecvTimeout.Size = new System.Drawing.Size(71, 20);
			txtRecvTimeout.TabIndex = 5;
			label8.Location = new System.Drawing.Point(176, 75);
			label8.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
			label8.Name = "label8";
			label8.Size = new System.Drawing.Size(40, 24);
			label8.TabIndex = 48;
			label8.Text = "ms";
			label7.Location = new System.Drawing.Point(4, 109);
			label7.Margin = new System.Windows.Forms.Padding(4, 6, 4, 4);
			label7.Name = "label7";
			label7.Size = new System.Drawing.Size(88, 24);
			label7.TabIndex = 34;
			label7.Text = "Scan interval:";
			txtInterval.Location = new System.Drawing.Point(99, 106);
			txtInterval.Name = "txtInterval";
			txtInterval.ReadOnly = true;
			txtInterval.Size = new System.Drawing.Size(71, 20);
			txtInterval.TabIndex = 7;
			label9.Location = new System.Drawing.Point(176, 109);
			label9.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
			label9.Name = "label9";
			label9.Size = new System.Drawing.Size(40, 24);
			label9.TabIndex = 49;
			label9.Text = "ms";
			gbxUDP_TCP.Controls.Add(txtTcpPort);
			gbxUDP_TCP.Controls.Add(txtUdpPort);
			gbxUDP_TCP.Controls.Add(labTcpPort);
			gbxUDP_TCP.Controls.Add(labUdpPort);
			gbxUDP_TCP.Controls.Add(rbtnTCP);
			gbxUDP_TCP.Controls.Add(rbtnUDP);
			gbxUDP_TCP.Location = new System.Drawing.Point(492, 40);
			gbxUDP_TCP.Name = "gbxUDP_TCP";
			gbxUDP_TCP.Size = new System.Drawing.Size(145, 78);
			gbxUDP_TCP.TabIndex = 59;
			gbxUDP_TCP.TabStop = false;
			gbxUDP_TCP.Text = "Send UDP/TCP";
			txtTcpPort.Location = new System.Drawing.Point(87, 49);
			txtTcpPort.MaxLength = 5;
			txtTcpPort.Name = "txtTcpPort";
			txtTcpPort.Size = new System.Drawing.Size(50, 20);
			txtTcpPort.TabIndex = 60;
			txtTcpPort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(txtTcpPort_KeyPress);
			txtUdpPort.Location = new System.Drawing.Point(87, 18);
			txtUdpPort.MaxLength = 5;
			txtUdpPort.Name = "txtUdpPort";
			txtUdpPort.Size = new System.Drawing.Size(50, 20);
			txtUdpPort.TabIndex = 20;
			txtUdpPort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(txtUdpPort_KeyPress);
			labTcpPort.AutoSize = true;
			labTcpPort.Location = new System.Drawing.Point(57, 53);
			labTcpPort.Name = "labTcpPort";
			labTcpPort.Size = new System.Drawing.Size(26, 14);
			labTcpPort.TabIndex = 19;
			labTcpPort.Text = "Port";
			labUdpPort.AutoSize = true;
			labUdpPort.Location = new System.Drawing.Point(57, 23);
			labUdpPort.Name = "labUdpPort";
			labUdpPort.Size = new System.Drawing.Size(26, 14);
			labUdpPort.TabIndex = 18;
			labUdpPort.Text = "Port";
			rbtnTCP.AutoSize = true;
			rbtnTCP.Checked = true;
			rbtnTCP.Location = new System.Drawing.Point(8, 51);
			rbtnTCP.Name = "rbtnTCP";
			rbtnTCP.Size = new System.Drawing.Size(44, 18);
			rbtnTCP.TabIndex = 17;
			rbtnTCP.TabStop = true;
			rbtnTCP.Text = "TCP";
			rbtnTCP.UseVisualStyleBackColor = true;
			rbtnUDP.AutoSize = true;
			rbtnUDP.Location = new System.Drawing.Point(6, 21);
			rbtnUDP.Name = "rbtnUDP";
			rbtnUDP.Size = new System.Drawing.Size(45, 18);
			rbtnUDP.TabIndex = 16;
			rbtnUDP.Text = "UDP";
			rbtnUDP.UseVisualStyleBackColor = true;
			gbxAdamType.Controls.Add(rbtn6300);
			gbxAdamType.Controls.Add(rbtnWise4kSeries);
			gbxAdamType.Controls.Add(rbtnAmax5070);
			gbxAdamType.Controls.Add(rbtnApax5000);
			gbxAdamType.Controls.Add(rbtn6200);
			gbxAdamType.Controls.Add(rbtn6k);
			gbxAdamType.Controls.Add(rbtn5k);
			gbxAdamType.Location = new System.Drawing.Point(250, 40);
			gbxAdamType.Name = "gbxAdamType";
			gbxAdamType.Size = new System.Drawing.Size(225, 132);
			gbxAdamType.TabIndex = 60;
			gbxAdamType.TabStop = false;
			gbxAdamType.Text = "Adam Type";
			rbtn6300.AutoSize = true;
			rbtn6300.Location = new System.Drawing.Point(6, 88);
			rbtn6300.Margin = new System.Windows.Forms.Padding(4);
			rbtn6300.Name = "rbtn6300";
			rbtn6300.Size = new System.Drawing.Size(81, 18);
			rbtn6300.TabIndex = 11;
			rbtn6300.Text = "Adam-6300";
			rbtn6300.UseVisualStyleBackColor = true;
			rbtnWise4kSeries.AutoSize = true;
			rbtnWise4kSeries.Location = new System.Drawing.Point(6, 110);
			rbtnWise4kSeries.Name = "rbtnWise4kSeries";
			rbtnWise4kSeries.Size = new System.Drawing.Size(77, 18);
			rbtnWise4kSeries.TabIndex = 12;
			rbtnWise4kSeries.TabStop = true;
			rbtnWise4kSeries.Text = "Wise-4000";
			rbtnWise4kSeries.UseVisualStyleBackColor = true;
			rbtnAmax5070.AutoSize = true;
			rbtnAmax5070.Location = new System.Drawing.Point(92, 43);
			rbtnAmax5070.Margin = new System.Windows.Forms.Padding(4);
			rbtnAmax5070.Name = "rbtnAmax5070";
			rbtnAmax5070.Size = new System.Drawing.Size(121, 18);
			rbtnAmax5070.TabIndex = 13;
			rbtnAmax5070.Text = "Amax-507X Coupler";
			rbtnAmax5070.UseVisualStyleBackColor = true;
			rbtnApax5000.AutoSize = true;
			rbtnApax5000.Location = new System.Drawing.Point(92, 21);
			rbtnApax5000.Margin = new System.Windows.Forms.Padding(4);
			rbtnApax5000.Name = "rbtnApax5000";
			rbtnApax5000.Size = new System.Drawing.Size(119, 18);
			rbtnApax5000.TabIndex = 13;
			rbtnApax5000.Text = "Apax-5000 Coupler";
			rbtnApax5000.UseVisualStyleBackColor = true;
			rbtn6200.AutoSize = true;
			rbtn6200.Location = new System.Drawing.Point(6, 65);
			rbtn6200.Margin = new System.Windows.Forms.Padding(4);
			rbtn6200.Name = "rbtn6200";
			rbtn6200.Size = new System.Drawing.Size(81, 18);
			rbtn6200.TabIndex = 10;
			rbtn6200.Text = "Adam-6200";
			rbtn6200.UseVisualStyleBackColor = true;
			rbtn6k.AutoSize = true;
			rbtn6k.Checked = true;
			rbtn6k.Location = new System.Drawing.Point(6, 43);
			rbtn6k.Margin = new System.Windows.Forms.Padding(4);
			rbtn6k.Name = "rbtn6k";
			rbtn6k.Size = new System.Drawing.Size(81, 18);
			rbtn6k.TabIndex = 9;
			rbtn6k.TabStop = true;
			rbtn6k.Text = "Adam-6000";
			rbtn6k.UseVisualStyleBackColor = true;
			rbtn5k.AutoSize = true;
			rbtn5k.Location = new System.Drawing.Point(6, 21);
			rbtn5k.Margin = new System.Windows.Forms.Padding(4);
			rbtn5k.Name = "rbtn5k";
			rbtn5k.Size = new System.Drawing.Size(81, 18);
			rbtn5k.TabIndex = 8;
			rbtn5k.Text = "Adam-5000";
			rbtn5k.UseVisualStyleBackColor = true;
			txtTargetIP.Location = new System.Drawing.Point(311, 10);
			txtTargetIP.Name = "txtTargetIP";
			txtTargetIP.Size = new System.Drawing.Size(120, 20);
			txtTargetIP.TabIndex = 2;
			btnConnect.Location = new System.Drawing.Point(492, 7);
			btnConnect.Name = "btnConnect";
			btnConnect.Size = new System.Drawing.Size(145, 22);
			btnConnect.TabIndex = 3;
			btnConnect.Text = "Connect";
			btnConnect.Click += new System.EventHandler(btnConnect_Click);
			cbxIP.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cbxIP.Location = new System.Drawing.Point(96, 10);
			cbxIP.Name = "cbxIP";
			cbxIP.Size = new System.Drawing.Size(136, 22);
			cbxIP.TabIndex = 1;
			cbxIP.SelectedIndexChanged += new System.EventHandler(cbxIP_SelectedIndexChanged);
			label1.Location = new System.Drawing.Point(13, 13);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(69, 24);
			label1.TabIndex = 40;
			label1.Text = "Device IP:";
			label19.Location = new System.Drawing.Point(248, 13);
			label19.Name = "label19";
			label19.Size = new System.Drawing.Size(72, 24);
			label19.TabIndex = 40;
			label19.Text = "Target IP:";
			tabControl1.Controls.Add(tabPageModbus);
			tabControl1.Controls.Add(tabPageHexCmd);
			tabControl1.Controls.Add(tabPageASCII);
			tabControl1.Enabled = false;
			tabControl1.Location = new System.Drawing.Point(8, 205);
			tabControl1.Name = "tabControl1";
			tabControl1.SelectedIndex = 0;
			tabControl1.Size = new System.Drawing.Size(644, 288);
			tabControl1.TabIndex = 10;
			tabControl1.SelectedIndexChanged += new System.EventHandler(tabControl1_SelectedIndexChanged);
			tabPageModbus.Controls.Add(btnModbus);
			tabPageModbus.Controls.Add(listViewModbus);
			tabPageModbus.Controls.Add(panelModbus);
			tabPageModbus.Location = new System.Drawing.Point(4, 23);
			tabPageModbus.Name = "tabPageModbus";
			tabPageModbus.Size = new System.Drawing.Size(636, 261);
			tabPageModbus.TabIndex = 1;
			tabPageModbus.Text = "MODBUS";
			tabPageModbus.UseVisualStyleBackColor = true;
			btnModbus.Location = new System.Drawing.Point(432, 232);
			btnModbus.Name = "btnModbus";
			btnModbus.Size = new System.Drawing.Size(112, 23);
			btnModbus.TabIndex = 27;
			btnModbus.Text = "Start";
			btnModbus.Click += new System.EventHandler(btnModbus_Click);
			listViewModbus.Columns.AddRange(new System.Windows.Forms.ColumnHeader[2] { columnHeaderAddr, columnHeaderVal });
			listViewModbus.Location = new System.Drawing.Point(216, 8);
			listViewModbus.MultiSelect = false;
			listViewModbus.Name = "listViewModbus";
			listViewModbus.Size = new System.Drawing.Size(328, 216);
			listViewModbus.TabIndex = 26;
			listViewModbus.UseCompatibleStateImageBehavior = false;
			listViewModbus.View = System.Windows.Forms.View.Details;
			listViewModbus.DoubleClick += new System.EventHandler(listViewModbus_DoubleClick);
			columnHeaderAddr.Text = "Address";
			columnHeaderAddr.Width = 100;
			columnHeaderVal.Text = "Value";
			columnHeaderVal.Width = 143;
			panelModbus.Controls.Add(txtModbusError);
			panelModbus.Controls.Add(txtValidResponse);
			panelModbus.Controls.Add(txtNumberPoll);
			panelModbus.Controls.Add(label18);
			panelModbus.Controls.Add(label17);
			panelModbus.Controls.Add(numUpdownLen);
			panelModbus.Controls.Add(numUpdownAddr);
			panelModbus.Controls.Add(cbxModbusType);
			panelModbus.Controls.Add(numUpdownID);
			panelModbus.Controls.Add(label16);
			panelModbus.Controls.Add(label15);
			panelModbus.Controls.Add(label14);
			panelModbus.Controls.Add(label13);
			panelModbus.Location = new System.Drawing.Point(8, 8);
			panelModbus.Name = "panelModbus";
			panelModbus.Size = new System.Drawing.Size(200, 248);
			panelModbus.TabIndex = 0;
			txtModbusError.Location = new System.Drawing.Point(8, 216);
			txtModbusError.Name = "txtModbusError";
			txtModbusError.ReadOnly = true;
			txtModbusError.Size = new System.Drawing.Size(184, 20);
			txtModbusError.TabIndex = 25;
			txtValidResponse.Location = new System.Drawing.Point(128, 184);
			txtValidResponse.Name = "txtValidResponse";
			txtValidResponse.ReadOnly = true;
			txtValidResponse.Size = new System.Drawing.Size(64, 20);
			txtValidResponse.TabIndex = 24;
			txtValidResponse.Text = "0";
			txtNumberPoll.Location = new System.Drawing.Point(128, 152);
			txtNumberPoll.Name = "txtNumberPoll";
			txtNumberPoll.ReadOnly = true;
			txtNumberPoll.Size = new System.Drawing.Size(64, 20);
			txtNumberPoll.TabIndex = 23;
			txtNumberPoll.Text = "0";
			label18.Location = new System.Drawing.Point(8, 184);
			label18.Name = "label18";
			label18.Size = new System.Drawing.Size(112, 23);
			label18.TabIndex = 9;
			label18.Text = "Valid response:";
			label17.Location = new System.Drawing.Point(8, 152);
			label17.Name = "label17";
			label17.Size = new System.Drawing.Size(112, 23);
			label17.TabIndex = 8;
			label17.Text = "Number of polls:";
			numUpdownLen.Location = new System.Drawing.Point(128, 120);
			numUpdownLen.Maximum = new decimal(new int[4] { 256, 0, 0, 0 });
			numUpdownLen.Minimum = new decimal(new int[4] { 1, 0, 0, 0 });
			numUpdownLen.Name = "numUpdownLen";
			numUpdownLen.Size = new System.Drawing.Size(64, 20);
			numUpdownLen.TabIndex = 22;
			numUpdownLen.Value = new decimal(new int[4] { 8, 0, 0, 0 });
			numUpdownLen.ValueChanged += new System.EventHandler(numUpdownLen_ValueChanged);
			numUpdownAddr.Location = new System.Drawing.Point(128, 88);
			numUpdownAddr.Maximum = new decimal(new int[4] { 9999, 0, 0, 0 });
			numUpdownAddr.Minimum = new decimal(new int[4] { 1, 0, 0, 0 });
			numUpdownAddr.Name = "numUpdownAddr";
			numUpdownAddr.Size = new System.Drawing.Size(64, 20);
			numUpdownAddr.TabIndex = 21;
			numUpdownAddr.Value = new decimal(new int[4] { 1, 0, 0, 0 });
			numUpdownAddr.ValueChanged += new System.EventHandler(numUpdownAddr_ValueChanged);
			cbxModbusType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cbxModbusType.Items.AddRange(new object[4] { "01: Coil status", "02: Input status", "03: Holding register", "04: Input register" });
			cbxModbusType.Location = new System.Drawing.Point(8, 56);
			cbxModbusType.Name = "cbxModbusType";
			cbxModbusType.Size = new System.Drawing.Size(184, 22);
			cbxModbusType.TabIndex = 20;
			cbxModbusType.SelectedIndexChanged += new System.EventHandler(cbxModbusType_SelectedIndexChanged);
			numUpdownID.Location = new System.Drawing.Point(128, 8);
			numUpdownID.Maximum = new decimal(new int[4] { 255, 0, 0, 0 });
			numUpdownID.Name = "numUpdownID";
			numUpdownID.Size = new System.Drawing.Size(64, 20);
			numUpdownID.TabIndex = 19;
			numUpdownID.Value = new decimal(new int[4] { 1, 0, 0, 0 });
			label16.Location = new System.Drawing.Point(8, 120);
			label16.Name = "label16";
			label16.Size = new System.Drawing.Size(112, 23);
			label16.TabIndex = 3;
			label16.Text = "Length:";
			label15.Location = new System.Drawing.Point(8, 88);
			label15.Name = "label15";
			label15.Size = new System.Drawing.Size(112, 23);
			label15.TabIndex = 2;
			label15.Text = "Address:";
			label14.Location = new System.Drawing.Point(8, 32);
			label14.Name = "label14";
			label14.Size = new System.Drawing.Size(100, 23);
			label14.TabIndex = 1;
			label14.Text = "MODBUS type:";
			label13.Location = new System.Drawing.Point(8, 8);
			label13.Name = "label13";
			label13.Size = new System.Drawing.Size(112, 23);
			label13.TabIndex = 0;
			label13.Text = "Device ID:";
			tabPageHexCmd.Controls.Add(listBoxHexData);
			tabPageHexCmd.Controls.Add(btnHexData);
			tabPageHexCmd.Controls.Add(label20);
			tabPageHexCmd.Controls.Add(txtHexResponse);
			tabPageHexCmd.Controls.Add(txtHexCommand);
			tabPageHexCmd.Controls.Add(label21);
			tabPageHexCmd.Controls.Add(label22);
			tabPageHexCmd.Location = new System.Drawing.Point(4, 23);
			tabPageHexCmd.Name = "tabPageHexCmd";
			tabPageHexCmd.Size = new System.Drawing.Size(636, 261);
			tabPageHexCmd.TabIndex = 2;
			tabPageHexCmd.Text = "Hexadecimal Data";
			tabPageHexCmd.UseVisualStyleBackColor = true;
			listBoxHexData.HorizontalScrollbar = true;
			listBoxHexData.ItemHeight = 14;
			listBoxHexData.Location = new System.Drawing.Point(92, 67);
			listBoxHexData.Name = "listBoxHexData";
			listBoxHexData.Size = new System.Drawing.Size(352, 172);
			listBoxHexData.TabIndex = 73;
			btnHexData.Location = new System.Drawing.Point(452, 43);
			btnHexData.Name = "btnHexData";
			btnHexData.Size = new System.Drawing.Size(104, 23);
			btnHexData.TabIndex = 74;
			btnHexData.Text = "Send";
			btnHexData.Click += new System.EventHandler(btnHexData_Click);
			label20.Location = new System.Drawing.Point(12, 73);
			label20.Name = "label20";
			label20.Size = new System.Drawing.Size(80, 37);
			label20.TabIndex = 70;
			label20.Text = "Modbus/TCP String:";
			txtHexResponse.Location = new System.Drawing.Point(92, 43);
			txtHexResponse.Name = "txtHexResponse";
			txtHexResponse.ReadOnly = true;
			txtHexResponse.Size = new System.Drawing.Size(352, 20);
			txtHexResponse.TabIndex = 72;
			txtHexCommand.AcceptsReturn = true;
			txtHexCommand.Location = new System.Drawing.Point(92, 11);
			txtHexCommand.Name = "txtHexCommand";
			txtHexCommand.Size = new System.Drawing.Size(352, 20);
			txtHexCommand.TabIndex = 71;
			label21.Location = new System.Drawing.Point(12, 44);
			label21.Name = "label21";
			label21.Size = new System.Drawing.Size(80, 23);
			label21.TabIndex = 69;
			label21.Text = "Response:";
			label22.Location = new System.Drawing.Point(12, 12);
			label22.Name = "label22";
			label22.Size = new System.Drawing.Size(80, 23);
			label22.TabIndex = 68;
			label22.Text = "Command:";
			tabPageASCII.Controls.Add(btnTest);
			tabPageASCII.Controls.Add(listBoxAscii);
			tabPageASCII.Controls.Add(chkboxContinue);
			tabPageASCII.Controls.Add(btnAscii);
			tabPageASCII.Controls.Add(label12);
			tabPageASCII.Controls.Add(txtResponse);
			tabPageASCII.Controls.Add(txtCommand);
			tabPageASCII.Controls.Add(label11);
			tabPageASCII.Controls.Add(label10);
			tabPageASCII.Location = new System.Drawing.Point(4, 23);
			tabPageASCII.Name = "tabPageASCII";
			tabPageASCII.Size = new System.Drawing.Size(636, 261);
			tabPageASCII.TabIndex = 0;
			tabPageASCII.Text = "Advantech ASCII";
			tabPageASCII.UseVisualStyleBackColor = true;
			btnTest.Location = new System.Drawing.Point(456, 232);
			btnTest.Name = "btnTest";
			btnTest.Size = new System.Drawing.Size(104, 24);
			btnTest.TabIndex = 18;
			btnTest.Text = "Test";
			btnTest.Visible = false;
			btnTest.Click += new System.EventHandler(btnTest_Click);
			listBoxAscii.ItemHeight = 14;
			listBoxAscii.Location = new System.Drawing.Point(75, 72);
			listBoxAscii.Name = "listBoxAscii";
			listBoxAscii.Size = new System.Drawing.Size(352, 172);
			listBoxAscii.TabIndex = 13;
			chkboxContinue.Location = new System.Drawing.Point(456, 16);
			chkboxContinue.Name = "chkboxContinue";
			chkboxContinue.Size = new System.Drawing.Size(104, 24);
			chkboxContinue.TabIndex = 14;
			chkboxContinue.Text = "Continuously";
			btnAscii.Location = new System.Drawing.Point(456, 48);
			btnAscii.Name = "btnAscii";
			btnAscii.Size = new System.Drawing.Size(104, 23);
			btnAscii.TabIndex = 15;
			btnAscii.Text = "Send";
			btnAscii.Click += new System.EventHandler(btnAscii_Click);
			label12.Location = new System.Drawing.Point(8, 80);
			label12.Name = "label12";
			label12.Size = new System.Drawing.Size(46, 23);
			label12.TabIndex = 5;
			label12.Text = "History:";
			txtResponse.Location = new System.Drawing.Point(75, 48);
			txtResponse.Name = "txtResponse";
			txtResponse.ReadOnly = true;
			txtResponse.Size = new System.Drawing.Size(352, 20);
			txtResponse.TabIndex = 12;
			txtCommand.AcceptsReturn = true;
			txtCommand.Location = new System.Drawing.Point(75, 16);
			txtCommand.Name = "txtCommand";
			txtCommand.Size = new System.Drawing.Size(352, 20);
			txtCommand.TabIndex = 11;
			txtCommand.KeyPress += new System.Windows.Forms.KeyPressEventHandler(txtCommand_KeyPress);
			label11.Location = new System.Drawing.Point(8, 48);
			label11.Name = "label11";
			label11.Size = new System.Drawing.Size(55, 23);
			label11.TabIndex = 1;
			label11.Text = "Response:";
			label10.Location = new System.Drawing.Point(8, 16);
			label10.Name = "label10";
			label10.Size = new System.Drawing.Size(58, 23);
			label10.TabIndex = 0;
			label10.Text = "Command:";
			timer1.Tick += new System.EventHandler(timer1_Tick);
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.AutoScroll = true;
			ClientSize = new System.Drawing.Size(789, 595);
			Controls.Add(tabControl1);
			Controls.Add(panelCom);
			Font = new System.Drawing.Font("Arial", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "FormTCPCommander";
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			Text = "Terminal for Command Testing";
			Closing += new System.ComponentModel.CancelEventHandler(FormCOMCommander_Closing);
			Load += new System.EventHandler(FormCOMCommander_Load);
			panelCom.ResumeLayout(false);
			panelCom.PerformLayout();
			flowLayoutPanelTimeParameters.ResumeLayout(false);
			flowLayoutPanelTimeParameters.PerformLayout();
			gbxUDP_TCP.ResumeLayout(false);
			gbxUDP_TCP.PerformLayout();
			gbxAdamType.ResumeLayout(false);
			gbxAdamType.PerformLayout();
			tabControl1.ResumeLayout(false);
			tabPageModbus.ResumeLayout(false);
			panelModbus.ResumeLayout(false);
			panelModbus.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(numUpdownLen)).EndInit();
			((System.ComponentModel.ISupportInitialize)(numUpdownAddr)).EndInit();
			((System.ComponentModel.ISupportInitialize)(numUpdownID)).EndInit();
			tabPageHexCmd.ResumeLayout(false);
			tabPageHexCmd.PerformLayout();
			tabPageASCII.ResumeLayout(false);
			tabPageASCII.PerformLayout();
			ResumeLayout(false);
		}

		/// <summary>
		/// Runs once, after the constructor, when the form is first shown. It makes the visible
		/// fields and the timer match the stored timeouts.
		/// </summary>
		private void FormCOMCommander_Load(object sender, EventArgs e)
		{
			txtConnectTimeout.Text = m_iConnectTimeout.ToString();
			txtSendTimeout.Text = m_iSendTimeout.ToString();
			txtRecvTimeout.Text = m_iRecvTimeout.ToString();
			txtInterval.Text = m_iInterval.ToString();
			// The scan interval drives both Modbus polling and repeated ASCII sends.
			timer1.Interval = m_iInterval;
			// Selecting a type raises cbxModbusType_SelectedIndexChanged, which fills the address
			// list before the first poll.
			cbxModbusType.SelectedIndex = 0;
			// The port boxes stay editable until a connection is made. btnConnect_Click locks them
			// on success.
			txtUdpPort.Enabled = true;
			txtTcpPort.Enabled = true;
			// The handler is called with null arguments to re-derive the module type and default
			// ports for the current selection.
			cbxIP_SelectedIndexChanged(null, null);
		}

		/// <summary>
		/// Releases both sockets when the form closes. Any code that reads adamTCP or adamUDP after
		/// this point finds them null.
		/// </summary>
		private void FormCOMCommander_Closing(object sender, CancelEventArgs e)
		{
			// The timer stops before the sockets are released, so a pending tick cannot use a null
			// socket.
			timer1.Enabled = false;
			if (adamTCP != null)
			{
				adamTCP.Disconnect();
				adamTCP = null;
			}
			if (adamUDP != null)
			{
				adamUDP.Disconnect();
				adamUDP = null;
			}
		}

		/// <summary>
		/// Parses both port boxes into m_UDP_Port and m_TCP_Port and returns true only when both
		/// are numbers from 0 to 65535. For example, "70000" parses, fails the range check and
		/// gives false. Non-numeric or empty text makes int.Parse throw, and that also gives false.
		/// </summary>
		private bool VerifyPortNumber(ref int int_UDP_Port, ref int int_TCP_Port)
		{
			bool result = true;
			if (txtUdpPort.Text.ToString().Trim() == string.Empty || txtUdpPort.Text.ToString().Trim() == string.Empty)
			{
				result = false;
			}
			try
			{
				// int.Parse throws on empty or non-numeric text, and the catch turns that into
				// false. The boxes take at most 5 digits, so values up to 99999 reach the range
				// check.
				m_UDP_Port = int.Parse(txtUdpPort.Text.ToString().Trim());
				m_TCP_Port = int.Parse(txtTcpPort.Text.ToString().Trim());
				if (m_UDP_Port < 0 || m_UDP_Port > 65535)
				{
					result = false;
				}
				if (m_TCP_Port < 0 || m_TCP_Port > 65535)
				{
					result = false;
				}
				// The fields are assigned before the range check, so they may already hold
				// rejected values when false is returned. The caller then shows an error and does
				// not connect.
				return result;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Toggles between connecting and disconnecting. On connect it validates the ports, picks
		/// the address from the combo or from the target box, opens only the socket for the chosen
		/// protocol, and locks the setup controls. On disconnect it stops the timer, closes both
		/// sockets and unlocks everything.
		/// </summary>
		private void btnConnect_Click(object sender, EventArgs e)
		{
			// Connect and disconnect share one button. The button text holds the state.
			if (btnConnect.Text == "Connect")
			{
				// Port validation runs first, so no socket is touched when a port box is invalid.
				if (!VerifyPortNumber(ref m_UDP_Port, ref m_TCP_Port))
				{
					MessageBox.Show("Please enter a valid port number!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					return;
				}
				// Index 0 means the typed target IP. Any other index connects to the address text
				// of the chosen list entry.
				if (cbxIP.SelectedIndex != 0)
				{
					bool connected = false;
					if (rbtnUDP.Checked)
					{
						connected = adamUDP.Connect(cbxIP.Text, ProtocolType.Udp, m_UDP_Port);
						// SetTimeout is called whether or not Connect succeeded.
						adamUDP.SetTimeout(m_iConnectTimeout, m_iSendTimeout, m_iRecvTimeout);
					}
					else
					{
						connected = adamTCP.Connect(cbxIP.Text, ProtocolType.Tcp, m_TCP_Port);
						adamTCP.SetTimeout(m_iConnectTimeout, m_iSendTimeout, m_iRecvTimeout);
					}
					if (connected)
					{
						cbxIP.Enabled = false;
						tabControl1.Enabled = true;
						btnConnect.Text = "Disconnect";
						// The module type is locked while connected so the type and port defaults
						// cannot change under an open socket.
						gbxAdamType.Enabled = false;
					}
					else
					{
						MessageBox.Show("Failed to connect module!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
						return;
					}
				}
				else
				{
					// Only the typed address is checked with UtClass.IsValidIP. Combo entries come
					// from the device list.
					if (!UtClass.IsValidIP(txtTargetIP.Text))
					{
						MessageBox.Show("IP is incorrect!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
						return;
					}
					bool connected = false;
					if (rbtnUDP.Checked)
					{
						connected = adamUDP.Connect(txtTargetIP.Text, ProtocolType.Udp, m_UDP_Port);
						adamUDP.SetTimeout(m_iConnectTimeout, m_iSendTimeout, m_iRecvTimeout);
					}
					else
					{
						connected = adamTCP.Connect(txtTargetIP.Text, ProtocolType.Tcp, m_TCP_Port);
						adamTCP.SetTimeout(m_iConnectTimeout, m_iSendTimeout, m_iRecvTimeout);
					}
					// The socket for the chosen protocol must connect to the typed address before
					// the tab pages are enabled.
					if (connected)
					{
						cbxIP.Enabled = false;
						tabControl1.Enabled = true;
						btnConnect.Text = "Disconnect";
						txtTargetIP.Enabled = false;
					}
					else
					{
						MessageBox.Show("Failed to connect module!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
						return;
					}
				}
				// Both success paths reach this point. Every failure path has already returned, so
				// the port boxes lock only after a working connection.
				txtUdpPort.Enabled = false;
				txtTcpPort.Enabled = false;
				return;
			}
			// The timer is stopped before the sockets close, so no tick runs against a closed
			// socket.
			timer1.Enabled = false;
			// Both sockets are disconnected, whichever one was in use.
			adamTCP.Disconnect();
			adamUDP.Disconnect();
			// The current tab's controls are reset here. Setting SelectedIndex to 0 below raises
			// SelectedIndexChanged only if the index actually changes.
			if (tabControl1.SelectedIndex == 0)
			{
				panelModbus.Enabled = true;
				btnModbus.Text = "Start";
				txtModbusError.Text = "Stopped";
			}
			else if (tabControl1.SelectedIndex == 2)
			{
				txtCommand.ReadOnly = false;
				chkboxContinue.Enabled = true;
				btnAscii.Text = "Send";
			}
			cbxIP.Enabled = true;
			tabControl1.Enabled = false;
			// The tab control always returns to the MODBUS tab, so the next connection starts
			// there.
			tabControl1.SelectedIndex = 0;
			btnConnect.Text = "Connect";
			// The target box is unlocked again only when the placeholder entry is selected.
			// Otherwise the combo supplies the address.
			if (cbxIP.SelectedIndex == 0)
			{
				txtTargetIP.Enabled = true;
			}
			gbxAdamType.Enabled = true;
			txtUdpPort.Enabled = true;
			txtTcpPort.Enabled = true;
		}

		/// <summary>
		/// Any tab switch stops the timer, so neither polling nor continuous ASCII sends carry over
		/// to another tab. The hexadecimal tab, index 1, has nothing to reset.
		/// </summary>
		private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
		{
			timer1.Enabled = false;
			if (tabControl1.SelectedIndex == 0)
			{
				// Opening the MODBUS tab resets the poll and valid-response counters.
				m_iPoll = 0;
				m_iValid = 0;
				txtNumberPoll.Text = m_iPoll.ToString();
				txtValidResponse.Text = m_iValid.ToString();
				panelModbus.Enabled = true;
				// Only Adam-6300 keeps its protocol choice when this tab opens. All other types
				// switch back to TCP.
				if (!rbtn6300.Checked)
				{
					rbtnTCP.Checked = true;
				}
				btnModbus.Text = "Start";
				txtModbusError.Text = "Stopped";
			}
			else if (tabControl1.SelectedIndex == 2)
			{
				txtCommand.ReadOnly = false;
				chkboxContinue.Enabled = true;
				btnAscii.Text = "Send";
			}
		}

		/// <summary>
		/// Sends a hex-text frame over whichever socket it is given, TCP or UDP, and returns the
		/// reply as hex text. It returns true only when the send succeeds and the receive returns
		/// at least one byte. Otherwise o_szLastError holds the name of the ErrorCode that matches
		/// the failed step.
		/// </summary>
		private bool AdamTCPTransactionHexCmd(AdamSocket i_adamTransCmdSocket, string i_szSendHexCmd, out string o_szRecv, out string o_szLastError)
		{
			o_szRecv = string.Empty;
			o_szLastError = string.Empty;
			if (i_adamTransCmdSocket != null)
			{
				Tool.HexStringToRTUArray(i_szSendHexCmd, out var o_bRTUArray);
				// Two hex characters make one byte, so "0103" sends 2 bytes. With an odd length
				// the last character is dropped.
				int iSendLen = i_szSendHexCmd.Length / 2;
				byte[] bySend = new byte[iSendLen];
				// Only the first iSendLen converted bytes are sent. For example, "01030000" gives
				// 4 bytes.
				Array.Copy(o_bRTUArray, 0, bySend, 0, iSendLen);
				int length = bySend.Length;
				if (i_adamTransCmdSocket.Send(bySend, length))
				{
					// The receive buffer is ADAM_MAX_MSGLEN bytes. Only the o_iRecvLen bytes
					// actually received are converted to text.
					byte[] byRecvBuffer = new byte[1200];
					if (i_adamTransCmdSocket.Receive(byRecvBuffer, out var o_iRecvLen) && o_iRecvLen > 0)
					{
						byte[] byRecv = new byte[o_iRecvLen];
						Array.Copy(byRecvBuffer, byRecv, o_iRecvLen);
						Tool.RTUArrayToHexString(byRecv, out o_szRecv);
						// On success the error string still carries a status code,
						// SOCKET_CONNECT_SUCCESSFULLY.
						o_szLastError = ErrorCode.SOCKET_CONNECT_SUCCESSFULLY.ToString();
						return true;
					}
					// A failed receive and a zero-byte receive both produce SOCKET_RECV_ERROR.
					o_szLastError = ErrorCode.SOCKET_RECV_ERROR.ToString();
				}
				else
				{
					o_szLastError = ErrorCode.SOCKET_SEND_ERROR.ToString();
				}
			}
			else
			{
				// A null socket is reported as SOCKET_NOT_READY, without any send being attempted.
				o_szLastError = ErrorCode.SOCKET_NOT_READY.ToString();
			}
			return false;
		}

		/// <summary>
		/// Ensures the chosen socket is connected, sends the trimmed hex text, and logs the sent
		/// and received lines to the response box and the history list. When a reconnect fails, a
		/// message box is shown and nothing is sent or logged.
		/// </summary>
		private void SendHexadecimal()
		{
			string o_szRecv = string.Empty;
			string o_szLastError = string.Empty;
			bool succeeded = false;
			if (rbtnUDP.Checked)
			{
				// A dropped socket is closed and reopened to the same address before sending. The
				// timeouts are applied again because they belong to the new connection.
				if (!adamUDP.Connected)
				{
					adamUDP.Disconnect();
					// Entry 0 is the placeholder, so the typed target IP is used. Any other entry
					// reconnects to the combo text.
					succeeded = ((cbxIP.SelectedIndex != 0) ?
						adamUDP.Connect(cbxIP.Text, ProtocolType.Udp, m_UDP_Port)
						: adamUDP.Connect(txtTargetIP.Text, ProtocolType.Udp, m_UDP_Port));
					if (succeeded)
					{
						adamUDP.SetTimeout(m_iConnectTimeout, m_iSendTimeout, m_iRecvTimeout);
					}
					else
					{
						MessageBox.Show("Failed to reconnect module! (UDP)", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
						return;
					}
				}
			}
			else if (!adamTCP.Connected)
			{
				adamTCP.Disconnect();
				succeeded = ((cbxIP.SelectedIndex != 0) ?
					adamTCP.Connect(cbxIP.Text, ProtocolType.Tcp, m_TCP_Port)
					: adamTCP.Connect(txtTargetIP.Text, ProtocolType.Tcp, m_TCP_Port));
				if (succeeded)
				{
					adamTCP.SetTimeout(m_iConnectTimeout, m_iSendTimeout, m_iRecvTimeout);
				}
				else
				{
					MessageBox.Show("Failed to reconnect module! (TCP)", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					return;
				}
			}
			string i_szSendHexCmd = txtHexCommand.Text.Trim();
			DateTime dtSend = DateTime.Now;
			// The UDP radio button picks adamUDP. Otherwise adamTCP is used.
			succeeded = ((!rbtnUDP.Checked) ? AdamTCPTransactionHexCmd(adamTCP, i_szSendHexCmd, out o_szRecv, out o_szLastError) : AdamTCPTransactionHexCmd(adamUDP, i_szSendHexCmd, out o_szRecv, out o_szLastError));
			if (succeeded)
			{
				DateTime dtRecv = DateTime.Now;
				txtHexResponse.Text = o_szRecv;
				// The time stamps use a 12-hour clock with no AM/PM marker.
				listBoxHexData.Items.Add(dtSend.ToString("hh:mm:ss") + "\t" + i_szSendHexCmd);
				listBoxHexData.Items.Add(dtRecv.ToString("hh:mm:ss") + "\t" + o_szRecv);
				// Selecting the last entry scrolls the history to the newest line.
				listBoxHexData.SelectedIndex = listBoxHexData.Items.Count - 1;
			}
			else
			{
				DateTime dtRecv = DateTime.Now;
				// On failure AdamTCPTransactionHexCmd leaves o_szRecv empty, so the error code
				// name is what is shown and logged.
				if (o_szRecv.Length > 0)
				{
					txtHexResponse.Text = o_szRecv;
				}
				else
				{
					txtHexResponse.Text = o_szLastError;
				}
				listBoxHexData.Items.Add(dtSend.ToString("hh:mm:ss") + "\t" + i_szSendHexCmd);
				if (o_szRecv.Length > 0)
				{
					listBoxHexData.Items.Add(dtRecv.ToString("hh:mm:ss") + "\t" + o_szRecv);
				}
				else
				{
					listBoxHexData.Items.Add(dtRecv.ToString("hh:mm:ss") + "\t" + o_szLastError);
				}
				listBoxHexData.SelectedIndex = listBoxHexData.Items.Count - 1;
			}
		}

		/// <summary>
		/// Same reconnect rule as SendHexadecimal, then one AdamTransaction with the command text.
		/// The reply, or the socket's LastError when there is no reply text, is shown and added to
		/// the ASCII history.
		/// </summary>
		private void SendASCIICommand()
		{
			string o_ustrResponse;
			bool succeeded = false;
			if (rbtnUDP.Checked)
			{
				if (!adamUDP.Connected)
				{
					adamUDP.Disconnect();
					succeeded = ((cbxIP.SelectedIndex != 0) ?
						adamUDP.Connect(cbxIP.Text, ProtocolType.Udp, m_UDP_Port)
						: adamUDP.Connect(txtTargetIP.Text, ProtocolType.Udp, m_UDP_Port));
					if (succeeded)
					{
						adamUDP.SetTimeout(m_iConnectTimeout, m_iSendTimeout, m_iRecvTimeout);
					}
					else
					{
						MessageBox.Show("Failed to reconnect module! (UDP)", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
						return;
					}
				}
			}
			else if (!adamTCP.Connected)
			{
				adamTCP.Disconnect();
				succeeded = ((cbxIP.SelectedIndex != 0) ?
					adamTCP.Connect(cbxIP.Text, ProtocolType.Tcp, m_TCP_Port)
					: adamTCP.Connect(txtTargetIP.Text, ProtocolType.Tcp, m_TCP_Port));
				if (succeeded)
				{
					adamTCP.SetTimeout(m_iConnectTimeout, m_iSendTimeout, m_iRecvTimeout);
				}
				else
				{
					MessageBox.Show("Failed to reconnect module! (TCP)", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					return;
				}
			}
			// A carriage return ends every ASCII command, and the log shows the command with it.
			string ustrCommand = txtCommand.Text + "\r";
			DateTime dtCommand = DateTime.Now;
			succeeded = ((!rbtnUDP.Checked) ? 
				adamTCP.AdamTransaction(ustrCommand, out o_ustrResponse) 
				: adamUDP.AdamTransaction(ustrCommand, out o_ustrResponse));
			if (succeeded)
			{
				DateTime dtResponse = DateTime.Now;
				txtResponse.Text = o_ustrResponse;
				listBoxAscii.Items.Add(dtCommand.ToString("hh:mm:ss") + "\t" + ustrCommand);
				listBoxAscii.Items.Add(dtResponse.ToString("hh:mm:ss") + "\t" + o_ustrResponse);
				listBoxAscii.SelectedIndex = listBoxAscii.Items.Count - 1;
			}
			else
			{
				DateTime dtResponse = DateTime.Now;
				// Text returned by a failed transaction is preferred over the socket's LastError,
				// both in the response box and in the history.
				if (o_ustrResponse.Length > 0)
				{
					txtResponse.Text = o_ustrResponse;
				}
				else if (rbtnUDP.Checked)
				{
					txtResponse.Text = adamUDP.LastError.ToString();
				}
				else
				{
					txtResponse.Text = adamTCP.LastError.ToString();
				}
				listBoxAscii.Items.Add(dtCommand.ToString("hh:mm:ss") + "\t" + ustrCommand);
				if (o_ustrResponse.Length > 0)
				{
					listBoxAscii.Items.Add(dtResponse.ToString("hh:mm:ss") + "\t" + o_ustrResponse);
				}
				else if (rbtnUDP.Checked)
				{
					listBoxAscii.Items.Add(dtResponse.ToString("hh:mm:ss") + "\t" + adamUDP.LastError.ToString());
				}
				else
				{
					listBoxAscii.Items.Add(dtResponse.ToString("hh:mm:ss") + "\t" + adamTCP.LastError.ToString());
				}
				listBoxAscii.SelectedIndex = listBoxAscii.Items.Count - 1;
			}
		}

		/// <summary>
		/// With "Continuously" unchecked, one command is sent immediately. With it checked, the
		/// button turns into Stop and the timer sends the command on every tick until Stop is
		/// pressed.
		/// </summary>
		private void btnAscii_Click(object sender, EventArgs e)
		{
			if (btnAscii.Text == "Send")
			{
				if (txtCommand.Text.Length == 0)
				{
					MessageBox.Show("Please input the ASCII command!", "Warnning");
					return;
				}
				// In continuous mode the command box is locked so that every tick sends the same
				// text.
				if (chkboxContinue.Checked)
				{
					txtCommand.ReadOnly = true;
					chkboxContinue.Enabled = false;
					btnAscii.Text = "Stop";
					// Nothing is sent at this point, so the first send comes one interval later.
					// With a 1000 ms scan interval it arrives after about one second.
					timer1.Enabled = true;
				}
				else
				{
					SendASCIICommand();
				}
			}
			else
			{
				timer1.Enabled = false;
				txtCommand.ReadOnly = false;
				chkboxContinue.Enabled = true;
				btnAscii.Text = "Send";
			}
		}

		/// <summary>
		/// The timer serves both the MODBUS and ASCII tabs. Because switching tabs stops it, a tick
		/// always belongs to the tab that started it.
		/// </summary>
		private void timer1_Tick(object sender, EventArgs e)
		{
			// Tab indexes follow the order of Controls.Add: 0 is MODBUS, 1 is hexadecimal, 2 is
			// ASCII. The hex tab has no timed send.
			if (tabControl1.SelectedIndex == 0)
			{
				// Modbus polling runs only over adamTCP, so the TCP option is forced on each tick.
				rbtnTCP.Checked = true;
				ScanModbus();
			}
			else if (tabControl1.SelectedIndex == 2)
			{
				SendASCIICommand();
			}
		}

		/// <summary>
		/// Rebuilds the address list from the type, start and length controls, and stores m_iAddr,
		/// m_iStart and m_iLen for ScanModbus. Every rebuild resets all values to "0" until the
		/// next successful poll.
		/// </summary>
		private void RefreshModbusList()
		{
			listViewModbus.Items.Clear();
			// Display addresses use the Modbus reference offsets: coils 0, input status 10000,
			// holding registers 40000, input registers 30000. For example, holding registers from
			// start 1 with length 3 list as 40001, 40002 and 40003.
			if (cbxModbusType.SelectedIndex == 0)
			{
				m_iAddr = 0;
			}
			else if (cbxModbusType.SelectedIndex == 1)
			{
				m_iAddr = 10000;
			}
			else if (cbxModbusType.SelectedIndex == 2)
			{
				m_iAddr = 40000;
			}
			else
			{
				m_iAddr = 30000;
			}
			m_iStart = Convert.ToInt32(numUpdownAddr.Value);
			m_iLen = Convert.ToInt32(numUpdownLen.Value);
			int iDisplayAddr = m_iAddr + m_iStart;
			for (int i = 0; i < m_iLen; i++)
			{
				// The "00000" format pads coil addresses, so start 1 shows as 00001.
				listViewModbus.Items.Add(iDisplayAddr.ToString("00000"));
				// Subitem 1 is the Value column, which ScanModbus and listViewModbus_DoubleClick
				// read and write by row index.
				listViewModbus.Items[i].SubItems.Add("0");
				iDisplayAddr++;
			}
		}

		/// <summary>
		/// Adjusts the allowed length for the new type and then rebuilds the list.
		/// </summary>
		private void cbxModbusType_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cbxModbusType.SelectedIndex == 0)
			{
				// Bit types allow up to 256 items and register types up to 127. Lowering Maximum
				// can clamp Value, which raises ValueChanged and rebuilds the list a second time.
				numUpdownLen.Maximum = new decimal(256);
			}
			else if (cbxModbusType.SelectedIndex == 1)
			{
				numUpdownLen.Maximum = new decimal(256);
			}
			else if (cbxModbusType.SelectedIndex == 2)
			{
				// Register reads are capped lower than bit reads. For example, a length of 200
				// with coils is clamped to 127 when switching to holding registers.
				numUpdownLen.Maximum = new decimal(127);
			}
			else
			{
				numUpdownLen.Maximum = new decimal(127);
			}
			RefreshModbusList();
		}

		/// <summary>
		/// Any change to the start address rebuilds every row.
		/// </summary>
		private void numUpdownAddr_ValueChanged(object sender, EventArgs e)
		{
			RefreshModbusList();
		}

		/// <summary>
		/// Any change to the length rebuilds every row, so the row count always equals m_iLen.
		/// </summary>
		private void numUpdownLen_ValueChanged(object sender, EventArgs e)
		{
			RefreshModbusList();
		}

		/// <summary>
		/// Start resets the counters, captures the device ID, locks the settings panel and starts
		/// the timer. Stop halts the timer and unlocks the panel.
		/// </summary>
		private void btnModbus_Click(object sender, EventArgs e)
		{
			if (btnModbus.Text == "Start")
			{
				// Pressing up then down makes the control commit any typed text and raise
				// ValueChanged, so m_iStart and m_iLen match what is shown before polling starts.
				// It is skipped at Minimum or Maximum, because there one of the two presses does
				// nothing and the value would move by one.
				if (numUpdownAddr.Value != numUpdownAddr.Minimum && numUpdownAddr.Value != numUpdownAddr.Maximum)
				{
					numUpdownAddr.UpButton();
					numUpdownAddr.DownButton();
				}
				if (numUpdownLen.Value != numUpdownLen.Minimum && numUpdownLen.Value != numUpdownLen.Maximum)
				{
					numUpdownLen.UpButton();
					numUpdownLen.DownButton();
				}
				// The reset counters are not displayed until the first poll, which comes one timer
				// interval after Start.
				m_iPoll = 0;
				m_iValid = 0;
				m_iSlave = Convert.ToInt32(numUpdownID.Value);
				panelModbus.Enabled = false;
				btnModbus.Text = "Stop";
				timer1.Enabled = true;
			}
			else
			{
				timer1.Enabled = false;
				panelModbus.Enabled = true;
				btnModbus.Text = "Start";
				txtModbusError.Text = "Stopped";
			}
		}

		/// <summary>
		/// Runs one MODBUS poll on each timer tick. It reconnects adamTCP if needed, reads m_iLen
		/// items from m_iStart for the selected type, and writes the values into the list on
		/// success. A failed read leaves the previous values in place and does not count as valid.
		/// </summary>
		private void ScanModbus()
		{
			// The poll count rises before the reconnect attempt. A failed reconnect counts as a
			// poll but returns before the counters are shown.
			m_iPoll++;
			if (!adamTCP.Connected)
			{
				adamTCP.Disconnect();
				// Modbus polling always connects on TCP port 502. The TCP port box is not used
				// here.
				var connect = (cbxIP.SelectedIndex != 0) ?
					adamTCP.Connect(cbxIP.Text, ProtocolType.Tcp, 502) : 
					adamTCP.Connect(txtTargetIP.Text, ProtocolType.Tcp, 502);
				if (connect)
				{
					// "Reconnect" appears only briefly, because the same poll overwrites the
					// status box with LastError before it returns.
					txtModbusError.Text = "Reconnect";
					adamTCP.SetTimeout(m_iConnectTimeout, m_iSendTimeout, m_iRecvTimeout);
				}
				else
				{
					// The timer keeps running after a failed reconnect, so the next tick tries
					// again.
					return;
				}
			}
			if (cbxModbusType.SelectedIndex == 0)
			{
				if (adamTCP.Modbus(m_iSlave).ReadCoilStatus(m_iStart, m_iLen, out var o_bCoilStatus))
				{
					m_iValid++;
					for (int i = 0; i < m_iLen; i++)
					{
						// Result index i maps to list row i. This holds only while the list has
						// m_iLen rows, which RefreshModbusList ensures. Disabling panelModbus
						// while polling stops m_iLen from changing.
						if (o_bCoilStatus[i])
						{
							listViewModbus.Items[i].SubItems[1].Text = "1";
						}
						else
						{
							listViewModbus.Items[i].SubItems[1].Text = "0";
						}
					}
				}
			}
			else if (cbxModbusType.SelectedIndex == 1)
			{
				if (adamTCP.Modbus(m_iSlave).ReadInputStatus(m_iStart, m_iLen, out var o_bInputStatus))
				{
					m_iValid++;
					for (int j = 0; j < m_iLen; j++)
					{
						if (o_bInputStatus[j])
						{
							listViewModbus.Items[j].SubItems[1].Text = "1";
						}
						else
						{
							listViewModbus.Items[j].SubItems[1].Text = "0";
						}
					}
				}
			}
			else if (cbxModbusType.SelectedIndex == 2)
			{
				// Register values are shown as decimal integers, the same text that
				// listViewModbus_DoubleClick later converts back.
				if (adamTCP.Modbus(m_iSlave).ReadHoldingRegs(m_iStart, m_iLen, out int[] o_iHoldingRegisters))
				{
					m_iValid++;
					for (int k = 0; k < m_iLen; k++)
					{
						listViewModbus.Items[k].SubItems[1].Text = o_iHoldingRegisters[k].ToString();
					}
				}
			}
			else if (adamTCP.Modbus(m_iSlave).ReadInputRegs(m_iStart, m_iLen, out int[] o_iInputRegisters))
			{
				m_iValid++;
				for (int l = 0; l < m_iLen; l++)
				{
					listViewModbus.Items[l].SubItems[1].Text = o_iInputRegisters[l].ToString();
				}
			}
			// The counters are refreshed only on polls that get past the reconnect step.
			txtNumberPoll.Text = m_iPoll.ToString();
			txtValidResponse.Text = m_iValid.ToString();
			// LastError is shown after every poll, including successful ones.
			txtModbusError.Text = adamTCP.Modbus(m_iSlave).LastError.ToString();
		}

		/// <summary>
		/// Opens FormModbusWrite as a modal dialog for the selected row, passing the type code, the
		/// device ID, the computed address and the current value. ShowDialog blocks this form until
		/// the dialog closes, and the dialog is disposed right after.
		/// </summary>
		private void listViewModbus_DoubleClick(object sender, EventArgs e)
		{
			// Writing is offered only while polling is running, and only for coils (type 0) and
			// holding registers (type 2). The row offset is added to the start address: start 5,
			// row 2 writes address 7.
			if (btnModbus.Text == "Stop" && listViewModbus.SelectedIndices.Count > 0)
			{
				int index = listViewModbus.SelectedIndices[0];
				// Value cells hold only "0", "1" or decimal register text written by this form, so
				// the conversion expects an integer.
				int i_iValue = Convert.ToInt32(listViewModbus.Items[index].SubItems[1].Text);
				if (cbxModbusType.SelectedIndex == 0)
				{
					FormModbusWrite formModbusWrite = new FormModbusWrite(ref timer1, ref adamTCP, 0, m_iSlave, m_iStart + index, i_iValue);
					formModbusWrite.ShowDialog();
					formModbusWrite.Dispose();
				}
				else if (cbxModbusType.SelectedIndex == 2)
				{
					FormModbusWrite formModbusWrite2 = new FormModbusWrite(ref timer1, ref adamTCP, 2, m_iSlave, m_iStart + index, i_iValue);
					formModbusWrite2.ShowDialog();
					formModbusWrite2.Dispose();
				}
			}
		}

		/// <summary>
		/// Only Enter is handled here. Other keys type normally into the command box.
		/// </summary>
		private void txtCommand_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
			{
				// Enter behaves like the Send/Stop button, with the same empty-command check.
				if (btnAscii.Text == "Send")
				{
					if (txtCommand.Text.Length == 0)
					{
						MessageBox.Show("Please input the ASCII command!", "Warnning");
						return;
					}
					if (chkboxContinue.Checked)
					{
						txtCommand.ReadOnly = true;
						chkboxContinue.Enabled = false;
						btnAscii.Text = "Stop";
						timer1.Enabled = true;
					}
					else
					{
						SendASCIICommand();
					}
				}
				else
				{
					timer1.Enabled = false;
					txtCommand.ReadOnly = false;
					chkboxContinue.Enabled = true;
					btnAscii.Text = "Send";
				}
			}
		}

		/// <summary>
		/// Runs when the combo selection changes, and is also called directly by
		/// FormCOMCommander_Load. It enables the target box only for the placeholder entry,
		/// otherwise selects the module type from the chosen device, and then resets both port
		/// boxes to the defaults for that type, replacing any typed port.
		/// </summary>
		private void cbxIP_SelectedIndexChanged(object sender, EventArgs e)
		{
			rbtnTCP.Enabled = true;
			if (cbxIP.SelectedIndex == 0)
			{
				txtTargetIP.Enabled = true;
			}
			else
			{
				txtTargetIP.Enabled = false;
				// The bounds check guards the -1 offset caused by the "<Use Target IP>" entry.
				if (cbxIP.SelectedIndex - 1 < m_adamList.Count)
				{
					AdamInformation adamInformation = (AdamInformation)m_adamList[cbxIP.SelectedIndex - 1];
					// This chain also maps DeviceID 99 to Adam-6300. Checking one radio button
					// clears the others in the same group.
					if (adamInformation.DeviceID[0] == 80)
					{
						if ((adamInformation.HardwareType[0] == 1 && adamInformation.HardwareType[1] == 1) || (adamInformation.HardwareType[0] == 66 && adamInformation.HardwareType[1] == 69))
						{
							rbtnApax5000.Checked = true;
						}
						else if (adamInformation.HardwareType[0] == 77 && adamInformation.HardwareType[1] == 88)
						{
							rbtnAmax5070.Checked = true;
						}
						else
						{
							rbtn5k.Checked = true;
						}
					}
					else if (adamInformation.DeviceID[0] == 98)
					{
						rbtn6200.Checked = true;
					}
					else if (adamInformation.DeviceID[0] == 99)
					{
						rbtn6300.Checked = true;
					}
					else if (adamInformation.DeviceID[0] == 106 || adamInformation.DeviceID[0] == 107 || adamInformation.DeviceID[0] == 108)
					{
						rbtnWise4kSeries.Checked = true;
					}
					else
					{
						rbtn6k.Checked = true;
					}
				}
			}
			// Adam-5000 uses UDP port 6168 and every other type uses 1025. TCP always defaults to
			// 502.
			if (rbtn5k.Checked)
			{
				txtUdpPort.Text = 6168.ToString();
			}
			else
			{
				txtUdpPort.Text = 1025.ToString();
			}
			txtTcpPort.Text = 502.ToString();
		}

		private void btnTest_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Only empty input is rejected here. The conversion of the hex text happens in
		/// AdamTCPTransactionHexCmd.
		/// </summary>
		private void btnHexData_Click(object sender, EventArgs e)
		{
			if (txtHexCommand.Text.Length == 0)
			{
				MessageBox.Show("Please input the Hexadecimal data!", "Warnning");
			}
			else
			{
				SendHexadecimal();
			}
		}

		private void txtTcpPort_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Control characters pass through so that backspace and Ctrl+V still work. Pasted text
			// is not filtered here, and the port check catches it.
			if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar))
			{
				e.Handled = true;
			}
		}

		/// <summary>
		/// Uses the same digit-and-control filter as txtTcpPort_KeyPress.
		/// </summary>
		private void txtUdpPort_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar))
			{
				e.Handled = true;
			}
		}
	}
}
