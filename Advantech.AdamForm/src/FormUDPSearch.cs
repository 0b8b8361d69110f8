/*
 * Shows a small animated dialog that, on its first timer tick, broadcasts device-discovery
 * requests from each local network address, collects the replies into the caller's lists and
 * rebuilds the caller's tree under its Ethernet root node. The constructor stores the caller's
 * tree and lists, fills a static map of local IP to subnet mask from the tree's local IP nodes,
 * and starts the timer. The tick handler runs a secure-mode query pass and then a chain of raw UDP
 * commands for each local IP, sorts the results by IP and inserts tree nodes. GetAdamInformation
 * does one broadcast and receive window per command: the first command in the chain creates list
 * entries, and later commands find entries by MAC and fill in more fields. The static node helpers
 * pick a parent local IP node by two-way subnet reachability and an icon from device ID and
 * hardware type bytes, and they read the same subnet map.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Advantech.Adam;
using Advantech.AdamForm.AdamRestfulLib;
using Advantech.Library;

namespace Advantech.AdamForm
{
	public class FormUDPSearch : System.Windows.Forms.Form
	{
		// data member
		internal const int ADAMTCP_BUFSIZE = 1200;	// Buffer size of TCP port
		/// <summary>
		/// Destination UDP port of every broadcast request that GetAdamInformation sends.
		/// </summary>
		internal const int ADAMCONFIG_PORT = 5048;	// configuration port
		/// <summary>
		/// Compared with SocketException.ErrorCode when the bind fails, so the user is told that
		/// another program already holds the local source port.
		/// </summary>
		internal const int WSAEADDRINUSE = 10048;
		/// <summary>
		/// Static so the static InsertNode helpers can read it. Each constructor call clears it and
		/// refills it from the tree's local IP nodes, so it reflects the most recently constructed
		/// form.
		/// </summary>
		private static IpSubnetMap m_ipSubnetMap = new IpSubnetMap();
		/// <summary>
		/// Set when a new reply's device ID starts with 0x50, 0x00. It is never reset during a
		/// search, so once set it enables the command 48 query for every later local IP as well.
		/// </summary>
		private bool m_b5000Found;
		/// <summary>
		/// Set when a command 0 reply reports 0x02 as the second hardware type byte. Like the flag
		/// above, it stays set for the rest of the search and enables commands 64 and 65.
		/// </summary>
		private bool m_bWirelessFound;
		/// <summary>
		/// m_iCnt drives the animation frame. m_iRecvTimeout is the approximate send and receive
		/// window in milliseconds for each loop, and it is also passed to the secure-mode queries.
		/// </summary>
		private int m_iCnt, m_iRecvTimeout;
		/// <summary>
		/// Both lists belong to the caller. A new adamNetList entry is appended each time command
		/// 16 or 6 appends a new device to adamList.
		/// </summary>
		private ArrayList adamList, adamNetList;	// store scan results
		/// <summary>
		/// The caller's tree. The children of its Ethernet root node are local IP nodes, and
		/// discovered devices are inserted under them.
		/// </summary>
		private TreeView tcpTree;	// tcp search result treeview
		
		/// <summary>
		/// Only SearchType.UDPSearch makes the tick handler search. Any other value closes the form
		/// without touching the tree.
		/// </summary>
		private SearchType m_SearchType;		// different search type
		
		/// <summary>
		/// MAC to look for, copied only when the caller passes exactly six bytes. When it is null,
		/// MacNode is never set.
		/// </summary>
		private byte[] m_byMac;
		/// <summary>
		/// Node created for the device whose MAC equals m_byMac, read through MacNode after the
		/// search. It stays null when no inserted device matches.
		/// </summary>
		private TreeNode m_macNode;

		// Delcaration of search tcp node and result tcp node
		private TreeNode m_tcpNode;

		// Add for adamconfig
		private System.Windows.Forms.PictureBox pictureBox1;
		/// <summary>
		/// Animation frames. UpdateAnimate shows frames 0 through 8.
		/// </summary>
		private System.Windows.Forms.ImageList imageList1;
		/// <summary>
		/// Enabled at the end of the constructor. Its first tick disables it and runs the whole
		/// search, so the search starts only once the form's message loop handles that tick.
		/// </summary>
		private System.Windows.Forms.Timer timer1;
		private System.ComponentModel.IContainer components;

		// Add for specify UDP Source Port.
		private int m_iDevSearchSrcPort;
		/// <summary>
		/// Logs the start and end of each local IP broadcast and every parsed reply from commands
		/// 16 and 6.
		/// </summary>
		private IMyLogger m_logger;
		/// <summary>
		/// When not null, the known model name in device names is replaced by the customized one,
		/// and nodes are added only through InsertNodeAmaxOnly's filter.
		/// </summary>
		private Amax5070CustomizedSetting m_customizedSettings;
		/// <summary>
		/// Static, so local IPs given to one form stay in use for later forms whose constructor
		/// receives null. While it is null, the tick handler asks AdamSocket for the machine's
		/// local networks.
		/// </summary>
		private static  string[] m_szSpecificLocalIPs = null;
		// member function

		// Constructor
		public FormUDPSearch(ref TreeView tree, ref ArrayList adamList, ref ArrayList adamNetList, int i_iRecvTimeout, SearchType i_SearchType, byte[] i_byMac, int i_DevSearchSourcePort, Amax5070CustomizedSetting customizedSettings = null, string[] i_szSpecificLocalIPs = null)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			m_b5000Found = false;
			m_bWirelessFound = false;
			tcpTree = tree;

			m_logger = new NLogAdapter(typeof(FormUDPSearch));
			m_customizedSettings = customizedSettings;
			// User can specify the information if user has called "Connect" before
			if (i_szSpecificLocalIPs != null)
			{
				m_szSpecificLocalIPs = i_szSpecificLocalIPs;
			}


			// Fill m_ipSubnetMap
			m_ipSubnetMap.Clear();
			TreeNode tnEthernetDevicesJson = null;
			// Local IP nodes are found by the Ethernet root node's key. Each child node's text is
			// read below as a local IP address.
			if (tcpTree.Nodes.ContainsKey(MainNodeID.EthernetNode.ToString()))
			{
				tnEthernetDevicesJson = tcpTree.Nodes[MainNodeID.EthernetNode.ToString()];
			}
			m_logger.Info("Ip/Subnet List is as below");
			for (int i = 0; i < tnEthernetDevicesJson.Nodes.Count; i++)
			{
				// UtClass resolves the mask for each local IP. IPs without a mask are logged but
				// left out of the map, and InsertNode then falls back to the device's own mask for
				// them.
				string subnetOfIpAddr = UtClass.GetSubnetMaskAsString(tnEthernetDevicesJson.Nodes[i].Text);
				m_logger.Info($"Ip=[{tnEthernetDevicesJson.Nodes[i].Text}] Subnet=[{subnetOfIpAddr}]");
				if (subnetOfIpAddr != null)
				{
					m_ipSubnetMap.AddMapping(tnEthernetDevicesJson.Nodes[i].Text, subnetOfIpAddr);
				}
			}


			this.adamList = adamList;
			this.adamNetList = adamNetList;
			this.m_iRecvTimeout = i_iRecvTimeout;
			this.m_iCnt = 0;
			this.m_SearchType = i_SearchType;

			// Add for specify UDP Source Port.
			this.m_iDevSearchSrcPort = i_DevSearchSourcePort;

			// Any other length leaves m_byMac null, so no node is recorded in MacNode.
			if (i_byMac != null && i_byMac.Length == 6) {
				m_byMac = new byte[6];
				Array.Copy(i_byMac, m_byMac, 6);
			}
			try
			{
				// Runs arp.exe with -d, with no window, and waits at most three seconds. Any
				// failure to start it is swallowed, so construction continues regardless.
				using (var procArp = new Process())
				{
					procArp.StartInfo.UseShellExecute = false;
					procArp.StartInfo.FileName = "arp.exe";
					procArp.StartInfo.Arguments = "-d";
					procArp.StartInfo.CreateNoWindow = true;
					procArp.Start();
					procArp.WaitForExit(3000);
				}
			}
			catch { }

			// The search itself runs in timer1_Tick once this tick arrives.
			timer1.Enabled = true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components!=null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormUDPSearch));
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.Location = new System.Drawing.Point(144, 24);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(32, 32);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox1.TabIndex = 1;
			this.pictureBox1.TabStop = false;
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(181)))), ((int)(((byte)(222)))));
			this.imageList1.Images.SetKeyName(0, "");
			this.imageList1.Images.SetKeyName(1, "");
			this.imageList1.Images.SetKeyName(2, "");
			this.imageList1.Images.SetKeyName(3, "");
			this.imageList1.Images.SetKeyName(4, "");
			this.imageList1.Images.SetKeyName(5, "");
			this.imageList1.Images.SetKeyName(6, "");
			this.imageList1.Images.SetKeyName(7, "");
			this.imageList1.Images.SetKeyName(8, "");
			// 
			// timer1
			// 
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// FormUDPSearch
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(320, 94);
			this.ControlBox = false;
			this.Controls.Add(this.pictureBox1);
			this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormUDPSearch";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Searching the net...";
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
		
		public TreeNode MacNode {
			get { return m_macNode; }
		}
		
		/// <summary>
		/// Advances the spinner. On even counts it shows frame m_iCnt/2 and repaints, then wraps
		/// from 16 back to 0, so counts 0, 2, …, 16 show frames 0 through 8.
		/// </summary>
		private void UpdateAnimate()
		{
			if ( m_iCnt%2 == 0 ) {
				pictureBox1.Image = imageList1.Images[m_iCnt/2];
				this.Refresh();
			}

			if ( m_iCnt == 4*4 ) {
				m_iCnt = 0;
			}
			else {
				m_iCnt++;
			}
			// Together with the 30 ms sleep on an idle poll, this gives about 50 ms per idle loop
			// pass, which is the unit the send and receive loops multiply iLoopCnt by.
			System.Threading.Thread.Sleep(20);
		}
		
		/// <summary>
		/// Broadcasts one 60-byte request with command code i_iCmd from szLocalIP and parses
		/// replies until about m_iRecvTimeout ms of idle polling has passed. Returns true when at
		/// least one datagram was read, matched or not. Returns false when binding fails, when no
		/// full send happens within the window, or when nothing arrives.
		/// </summary>
		private bool GetAdamInformation(string szLocalIP, int i_iCmd, ref ArrayList adamList)
		{			
			int iRecvBytes;
			int i;
			Advantech.Adam.AdamInformation adamInformation;
			Advantech.Adam.AdamInformation existAdamInformation;
			AdamNetInfo adamNetInfo;
			// Variablea for search or config
			byte[] byBuffer = new byte[ADAMTCP_BUFSIZE];
			// Bytes not set below stay zero. Only the header bytes and the command code at offset
			// 53 are filled.
			byte[] byCmd = new byte[60];
						
			byCmd[0] = 77;	//M
			byCmd[1] = 65;	//A
			byCmd[2] = 68;	//D
			byCmd[3] = 65;	//A
			byCmd[4] = 0;
			byCmd[5] = 0;
			byCmd[6] = 0;
			byCmd[7] = 131;
			byCmd[8] = 1;
			byCmd[9] = 0;
			byCmd[10] = 0x50; //DC only
			byCmd[11] = 0;
			// Replies are matched on offsets 52 and 53 in the receive loop. For commands 6 and 5
			// the marker at 52 is 129, and offset 53 holds 16 and 0 instead of the code that was
			// sent.
			byCmd[53] = (byte)i_iCmd;
			
			IComparer adamComparer;

			// For backward compatibility
			Socket listener = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
			// Limited broadcast to the configuration port. The bind below fixes the source address
			// and port of the request.
			IPEndPoint ipepConfigServer = new IPEndPoint(IPAddress.Parse("255.255.255.255"), ADAMCONFIG_PORT);
			
			// Bind to UDP port, and receive data
			IPEndPoint localEndPoint;
			try
			{
				// The source port is the caller's m_iDevSearchSrcPort. Any bind failure returns
				// false, so the tick handler skips the rest of the chain for this local IP.
				localEndPoint = new IPEndPoint(IPAddress.Parse(szLocalIP), m_iDevSearchSrcPort);
				listener.Bind(localEndPoint);
			}
			catch (SocketException ex)
			{
				if (ex.ErrorCode == WSAEADDRINUSE)
				{
					MessageBox.Show(string.Format("Ip[{0}] complict using Local port[{1}], please close other application which use the same port number.", szLocalIP, m_iDevSearchSrcPort), "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);

				}
				return false;
			}

			// ReceiveFrom fills this with each reply's sender. For web-capable devices the sender
			// address is stored as the client IP.
			EndPoint localFrom = new IPEndPoint(IPAddress.Any, 0);

			// for adam information
			adamComparer = new AdamMacComparer();// to compare

			// Set socket option for receive broadcast packet
			listener.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, 1);
			// The Broadcast option above is needed for SendTo to a broadcast address.
			listener.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.DontRoute, 1);
			// A receive buffer of 280 KiB lets many simultaneous replies queue while the loop
			// sleeps between polls.
			listener.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveBuffer, 286720);
			// repeatSucceeded marks a complete send. repeatSucceededRecv becomes the return value.
			bool repeatSucceeded = false;
			bool repeatSucceededRecv = false;
			try
			{
				// Send config packet
				int iLoopCnt = 0;
				// The maximum waiting time is m_iRecvTimeout
				while (iLoopCnt * 50 < m_iRecvTimeout)
				{
					UpdateAnimate();
					// Poll waits 10 microseconds for writability. The loop stops at the first
					// SendTo that reports all 60 bytes sent, and only passes where the socket is
					// not writable count toward the timeout.
					if (listener.Poll(10, SelectMode.SelectWrite))
					{
						if (listener.SendTo(byCmd, SocketFlags.None, ipepConfigServer)== 60)
						{
							repeatSucceeded = true;
							break;
						}
					}
					else
					{
						System.Threading.Thread.Sleep(30);
						iLoopCnt++;
					}
				}
				// Reveive config packet
				if(repeatSucceeded)
				{
					// The counter restarts, so the receive window gets its own full
					// m_iRecvTimeout.
					repeatSucceeded = false;
					iLoopCnt = 0;
					// Only passes with nothing to read increment iLoopCnt. With a 1000 ms timeout
					// the loop ends after 20 idle passes in total (20 × 50 ms), and a steady
					// stream of replies keeps it running longer.
					while (iLoopCnt * 50 < m_iRecvTimeout) {
						UpdateAnimate();
						if (listener.Poll(10, SelectMode.SelectRead))
						{
							iRecvBytes = listener.ReceiveFrom(byBuffer, SocketFlags.None, ref localFrom);
							// After sending search command, the return command should be get search information
							if ((i_iCmd == 16 && byBuffer[52] == 128 && byBuffer[53] == 16)
								|| (i_iCmd == 6 && byBuffer[52] == 129 && byBuffer[53] == 16)) {
								// Shorter replies are not parsed, but they still set
								// repeatSucceededRecv.
								if (iRecvBytes>=92) {
									adamNetInfo = new AdamNetInfo();
									adamInformation = new Advantech.Adam.AdamInformation();
									// 452C Add localIP
									adamInformation.AddLocalIP(localEndPoint.Address.GetAddressBytes());
									adamInformation.SetDeviceID(byBuffer, 10);
									adamInformation.SetMac(byBuffer, 12);
									adamInformation.SetPassword(byBuffer, 20);
									adamInformation.SetEthernetMode(byBuffer, 66);
									adamInformation.SetHostIdle(byBuffer, 74);
									adamInformation.SetHostIdleTime(byBuffer, 74);
									adamInformation.SetAdamNetPacketSize(byBuffer, 54);
									// The millisecond part of the host idle time is read only when
									// the reported packet size is at least 38 and the device ID's
									// first byte is 0x60, 0x62 or 0x63.
									if (adamInformation.AdamNetPacketSize >= 38)
									{
										if (byBuffer[10] == 0x60 || byBuffer[10] == 0x62 || byBuffer[10] == 0x63)
										{
											adamInformation.SetHostIdleTimeSupportMs(true);
											adamInformation.SetHostIdleTimeMsPart(byBuffer, 92);
										}
									}
									adamInformation.SetWebHttp(byBuffer,76);
									// Protocol, port and client IP are set only for web-capable
									// devices. adamNetInfo.Mac is filled only here, so other
									// devices get a net info object without a MAC.
									if (adamInformation.SupportWebHttp == true)
									{
										adamInformation.SetNetConfigProtocol(byBuffer, 76);
										adamInformation.SetPortNumber(byBuffer, 78);
										byte[] byClientIP = (localFrom as IPEndPoint).Address.GetAddressBytes();
										adamInformation.SetClientIP(byClientIP, 0);
										adamNetInfo.Mac = adamInformation.Mac;
									}
									adamInformation.SetIP(byBuffer, 80);
									adamInformation.SetSubnet(byBuffer, 84);
									adamInformation.SetGateway(byBuffer, 88);
									IPAddress device_ip = new IPAddress(adamInformation.IP);
									IPAddress device_subnet = new IPAddress(adamInformation.Subnet);
									string devide_id = BitConverter.ToString(adamInformation.DeviceID).Replace("-", "");
									m_logger.Info("Got reply: device ip =" + device_ip.ToString() + ",subnet = " + device_subnet.ToString() + ",deviceId=" + devide_id);
									// to see if the searched one has existed in the adamList or not
									for (i = 0; i < adamList.Count; i++)
									{
										existAdamInformation = (Advantech.Adam.AdamInformation)adamList[i];
										if (adamInformation.Mac[0] == existAdamInformation.Mac[0] &&
											adamInformation.Mac[1] == existAdamInformation.Mac[1] &&
											adamInformation.Mac[2] == existAdamInformation.Mac[2] &&
											adamInformation.Mac[3] == existAdamInformation.Mac[3] &&
											adamInformation.Mac[4] == existAdamInformation.Mac[4] &&
											adamInformation.Mac[5] == existAdamInformation.Mac[5]) {
											// We keep this information 
											existAdamInformation.AddLocalIP(localEndPoint.Address.GetAddressBytes());

											IPAddress existDeviceIp = new IPAddress(existAdamInformation.IP);
											IPAddress localIpAddr = localEndPoint.Address;
											m_logger.Info("Keep LocalIpAddr To ExistedAdamObject, device ip =" + existDeviceIp.ToString() + ",local ip=" + localIpAddr.ToString());
											break;
										}
									}
									
									// new comer
									if (i == adamList.Count) {
										adamList.Add(adamInformation);
										adamNetList.Add(adamNetInfo);
										//存在5000模块，需要发送包进行搜索
										if(adamInformation.DeviceID[0] == 0x50 && adamInformation.DeviceID[1] == 0x00)
										{
											m_b5000Found = true;
										}
									}
									else {
										adamInformation = null;
									}
								}
							}
								// After sending search command, the return command should be get search information
							else if ((i_iCmd == 0 && byBuffer[52] == 128 && byBuffer[53] == 0 )
								|| (i_iCmd == 5 && byBuffer[52] == 129 && byBuffer[53] == 0)) {						
								// The fixed part of this reply needs 88 bytes. The name and
								// description that follow have variable length.
								if (iRecvBytes>=88) {
									adamInformation = new Advantech.Adam.AdamInformation();
									adamInformation.SetMac(byBuffer, 12);
									// The binary search by MAC relies on the list having been
									// sorted with the same comparer after the command 16 pass. A
									// device not in the list gives a negative index, and its reply
									// is ignored.
									i = adamList.BinarySearch(0, adamList.Count, adamInformation, adamComparer);

									if (i >= 0 && i != adamList.Count) {
										existAdamInformation = (Advantech.Adam.AdamInformation)adamList[i];
										existAdamInformation.SetHardwareType(byBuffer, 60);
										// A second hardware type byte of 0x02 turns on the
										// wireless commands 64 and 65 for the rest of the search.
										if (existAdamInformation.HardwareType[1] == 0x02)
											m_bWirelessFound = true;
										// The name length comes from offset 75 and the description
										// length from offset 83, and both are clamped to the bytes
										// received. Example: 100 bytes and a name length of 40
										// give min(40, 100 − 88) = 12, and the description then
										// starts at 100 with 0 bytes.
										int iDeviceName = ClampFieldLength(88, System.Convert.ToInt32(byBuffer[75]), iRecvBytes);
										int iDescription = ClampFieldLength(88+iDeviceName, System.Convert.ToInt32(byBuffer[83]), iRecvBytes);
										existAdamInformation.SetDeviceName(byBuffer, 88, iDeviceName);
										existAdamInformation.SetDescription(byBuffer, 88+iDeviceName, iDescription);
										existAdamInformation.SetModuleStatus(byBuffer, 70);
										existAdamInformation.SetFwVer(byBuffer,56);	// 6218
										// Bytes 8 and 9 form a big-endian version: 0x01, 0x01
										// gives 1×256+1 = 257 = 0x0101, which qualifies when at
										// least 282 bytes arrived. The extended password is read
										// only if its reported maximum length fits within the
										// received bytes.
										if ((byBuffer[8]&0xFF)*256 + byBuffer[9] >= 0x0101 && iRecvBytes >= 282)	//Protocol Version 1.1 
										{
											existAdamInformation.SetPasswordMaxLength(byBuffer, 280);
											if (282 + existAdamInformation.PasswordMaxLength <= iRecvBytes)
											{
												existAdamInformation.SetPasswordEx(byBuffer, 282, existAdamInformation.PasswordMaxLength);
											}
										}
									}
									adamInformation = null;
								}
							}
								// After sending search command, the return command should be get search information
							else if (i_iCmd == 32 && byBuffer[52] == 128 && byBuffer[53] == 32 && iRecvBytes >= 104) {
								adamInformation = new Advantech.Adam.AdamInformation();
								adamInformation.SetMac(byBuffer, 12);
								i = adamList.BinarySearch(0, adamList.Count, adamInformation, adamComparer);
								// BinarySearch returns a non-negative index only when the comparer
								// finds an exact MAC match.
								if (i >= 0) {
									existAdamInformation = (Advantech.Adam.AdamInformation)adamList[i];
									existAdamInformation.SetDatabits(byBuffer, 72);
									existAdamInformation.SetParity(byBuffer, 74);
									existAdamInformation.SetStopbits(byBuffer, 76);
									existAdamInformation.SetFlowControl(byBuffer, 78);
									existAdamInformation.SetBaudrate(byBuffer, 92);
								}
								adamInformation = null;
							}
								// After sending search command, the return command should be get search information
							else if (i_iCmd == 48 && byBuffer[52] == 128 && byBuffer[53] == 48 && iRecvBytes >= 96) {
								adamInformation = new Advantech.Adam.AdamInformation();
								adamInformation.SetMac(byBuffer, 12);
								i = adamList.BinarySearch(0, adamList.Count, adamInformation, adamComparer);
								if (i >= 0) {
									existAdamInformation = (Advantech.Adam.AdamInformation)adamList[i];
									existAdamInformation.SetFrameTimeout(byBuffer, 60);
								}
								adamInformation = null;
							}
								// After sending search command, the return command should be get search information
							else if (i_iCmd == 64 && byBuffer[52] == 128 && byBuffer[53] == 64 && iRecvBytes >= 420) {
								adamInformation = new Advantech.Adam.AdamInformation();
								adamInformation.SetMac(byBuffer, 12);
								i = adamList.BinarySearch(0, adamList.Count, adamInformation, adamComparer);
								if (i >= 0) {
									existAdamInformation = (Advantech.Adam.AdamInformation)adamList[i];
									existAdamInformation.SetHeaderReserved(byBuffer, 62);
									existAdamInformation.SetInitSSIDLength(byBuffer, 115);
									// The length byte at 115 is stored as received, but the copy
									// uses the clamped length, so an overstated length cannot make
									// the copy run past iRecvBytes.
									int iInitSSIDLength = ClampFieldLength(116, System.Convert.ToInt32(byBuffer[115]), iRecvBytes);
									existAdamInformation.SetInitSSID(byBuffer, 116, iInitSSIDLength);
									existAdamInformation.SetWirelessRegionFlag(byBuffer, 148);
									existAdamInformation.SetWirelessRegion(byBuffer, 152);
									existAdamInformation.SetWirelessModeFlag(byBuffer, 156);							
									existAdamInformation.SetWirelessMode(byBuffer, 163);
									existAdamInformation.SetWirelessChannel(byBuffer, 171);
									existAdamInformation.SetBasicRate(byBuffer, 174);
									existAdamInformation.SetSSIDLength(byBuffer, 259);	// !! little trick
									int iSSIDLength = ClampFieldLength(260, System.Convert.ToInt32(byBuffer[259]), iRecvBytes);
									existAdamInformation.SetSSID(byBuffer, 260, iSSIDLength);
									existAdamInformation.SetWEP(byBuffer, 367);
									existAdamInformation.SetWEPKeyIndex(byBuffer, 368);
									existAdamInformation.SetWEPKey64(byBuffer, 372);
									existAdamInformation.SetWEPKey64_2(byBuffer, 380);
									existAdamInformation.SetWEPKey64_3(byBuffer, 388);
									existAdamInformation.SetWEPKey64_4(byBuffer, 396);
								}
								adamInformation = null;
							}
								// After sending search command, the return command should be get search information
							else if (i_iCmd == 65 && byBuffer[52] == 128 && byBuffer[53] == 65 && iRecvBytes >= 292) {
								adamInformation = new Advantech.Adam.AdamInformation();
								adamInformation.SetMac(byBuffer, 12);
								i = adamList.BinarySearch(0, adamList.Count, adamInformation, adamComparer);
								if (i >= 0) {
									existAdamInformation = (Advantech.Adam.AdamInformation)adamList[i];
									existAdamInformation.SetWirelessMode(byBuffer, 56);
									existAdamInformation.WiseWirelessInformation.SetInfrastructureModeSSIDLength(byBuffer, 57);
									// Each variable field is a length byte followed by data at the
									// next offset, clamped the same way. The fields after them sit
									// at fixed offsets whatever the actual lengths are.
									int iInfrastructureModeSSIDLength = ClampFieldLength(58, System.Convert.ToInt32(byBuffer[57]), iRecvBytes);
									existAdamInformation.WiseWirelessInformation.SetInfrastructureModeSSID(byBuffer, 58, iInfrastructureModeSSIDLength);
									existAdamInformation.WiseWirelessInformation.SetInfrastructureModeSecurityType(byBuffer, 90);
									existAdamInformation.WiseWirelessInformation.SetInfrastructureModeSecurityKeyLength(byBuffer, 91);
									int iInfrastructureModeSecurityKeyLength = ClampFieldLength(92, System.Convert.ToInt32(byBuffer[91]), iRecvBytes);
									existAdamInformation.WiseWirelessInformation.SetInfrastructureModeSecurityKey(byBuffer, 92, iInfrastructureModeSecurityKeyLength);
									existAdamInformation.WiseWirelessInformation.SetInfrastructureModeIP(byBuffer, 156);
									existAdamInformation.WiseWirelessInformation.SetInfrastructureModeSubnet(byBuffer, 160);
									existAdamInformation.WiseWirelessInformation.SetInfrastructureModeGateway(byBuffer, 164);
									existAdamInformation.WiseWirelessInformation.SetInfrastructureModeDNS(byBuffer, 168);
									existAdamInformation.WiseWirelessInformation.SetApModeSSIDHiddenFlag(byBuffer, 172);
									existAdamInformation.WiseWirelessInformation.SetApModeSSIDLength(byBuffer, 173);
									int iApModeSSIDLength = ClampFieldLength(174, System.Convert.ToInt32(byBuffer[173]), iRecvBytes);
									existAdamInformation.WiseWirelessInformation.SetApModeSSID(byBuffer, 174, iApModeSSIDLength);
									existAdamInformation.WiseWirelessInformation.SetApModeSecurityType(byBuffer, 206);
									existAdamInformation.WiseWirelessInformation.SetApModeSecurityKeyLength(byBuffer, 207); 
									int iApModeSecurityKeyLength = ClampFieldLength(208, System.Convert.ToInt32(byBuffer[207]), iRecvBytes);
									existAdamInformation.WiseWirelessInformation.SetApModeSecurityKey(byBuffer, 208, iApModeSecurityKeyLength);
									existAdamInformation.SetWirelessRegion(byBuffer, 272);
									existAdamInformation.SetWirelessChannel(byBuffer, 276);
									existAdamInformation.WiseWirelessInformation.SetApModeIP(byBuffer, 280);
									existAdamInformation.WiseWirelessInformation.SetApModeSubnet(byBuffer, 284);
									existAdamInformation.WiseWirelessInformation.SetApModeGateway(byBuffer, 288);
								}
							}
							// Set for every datagram read, whether or not it matched the command.
							repeatSucceededRecv = true; 
						}// end of polling 
						else {
							System.Threading.Thread.Sleep(30);
							iLoopCnt++;
						}
					}
					// Check whether reply is get or not
					if (repeatSucceededRecv)
					{
						// Only the creating commands reorder the list, so it is sorted by MAC
						// before the later commands binary-search it.
						if (i_iCmd == 16||i_iCmd == 6) {
							adamList.Sort(adamComparer);
						}
					}
				}
			}
			catch { } 
			adamComparer=null;
			ipepConfigServer=null;
			// The socket is closed here even when an exception was swallowed above.
			listener.Close();
			listener=null;
			byCmd=null;
			return repeatSucceededRecv;
		}// END function GetAdamInformation

		/// <summary>
		/// Limits a field length to what the datagram holds after iOffset, never below zero. Offset
		/// 260, length 32 and 270 bytes received give min(32, 10) = 10; with 250 bytes received the
		/// result is max(0, −10) = 0.
		/// </summary>
		private static int ClampFieldLength(int iOffset, int iLength, int iRecvBytes)
		{
			return Math.Max(0, Math.Min(iLength, iRecvBytes - iOffset));
		}
		
		private void timer1_Tick(object sender, System.EventArgs e) {
			// Disabling the timer first means the search runs only once.
			timer1.Enabled=false;
			UpdateAnimate();

			if (m_SearchType == SearchType.UDPSearch) {// Do UDP Search
				tcpTree.BeginUpdate();
				// Removes the device nodes left from an earlier search but keeps the local IP
				// nodes.
				ClearNodes(ref tcpTree);
				tcpTree.EndUpdate();
				tcpTree.Refresh();
				bool b;
				int i;
				// UDP Search for specified IP address
				Advantech.Adam.AdamInformation adamInfo;

				////////////////////////for RESTful login token//////////////////////////////
				byte[] sharedKeyAes;
				byte[] randomAes;
				// New key material is generated once per search and shared by every local IP's
				// connection request and queries.
				AdamRestfulLib.SecureModeApi.RefreshAes(out sharedKeyAes, out randomAes);
				////////////////////////for RESTful////////////////////////////////////////

				
				string[] szLocalIPs;
				if (m_szSpecificLocalIPs == null)
				{
					AdamSocket.GetLocalNetwork(out szLocalIPs);
				}
				else // User has call "Connect" before, He wants to search His designated Ip/Subnet
				{
					szLocalIPs = m_szSpecificLocalIPs;
				}

				// For each local IP, the secure-mode queries run first, each only if the previous
				// one succeeded. The raw UDP chain then runs whatever their outcome.
				foreach(var szLocalIP in szLocalIPs) {

					b = AdamRestfulLib.SecureModeApi.SendConnectionRequest("255.255.255.255", m_iRecvTimeout, szLocalIP, sharedKeyAes);
					if (b)
					{
						////////////////////////for RESTful////////////////////////////////////////
						b = AdamRestfulLib.SecureModeApi.SendQueryInfoCommand(AdamInfoType.net,
							"255.255.255.255", m_iRecvTimeout, szLocalIP, ref adamList, randomAes);
						if (b)
							b = AdamRestfulLib.SecureModeApi.SendQueryInfoCommand(AdamInfoType.system,
							"255.255.255.255", m_iRecvTimeout, szLocalIP, ref adamList, randomAes);
						if (b)
							b = AdamRestfulLib.SecureModeApi.SendQueryInfoCommand(AdamInfoType.uart,
							"255.255.255.255", m_iRecvTimeout, szLocalIP, ref adamList, randomAes);
						////////////////////////for RESTful////////////////////////////////////////
					}
										// Do UDP search set subnet 255.255.255.255
					m_logger.Info("Local ip[" + szLocalIP.ToString() + "] broadcasting start--->");
					// Command 16 creates entries, and 0 then 32 each run only if the previous step
					// received something. 48, 64 and 65 also need b to be true after that, plus
					// the matching flag raised by any earlier reply.
					b = GetAdamInformation(szLocalIP, 16, ref adamList);
					m_logger.Info("Local ip[" + szLocalIP.ToString() + "] broadcasting stop.");
					if (b)		// GetNetInfo is OK
					{
						b = GetAdamInformation(szLocalIP, 0, ref adamList);
						if (b)	// GetSysInfo is OK
						{
							b = GetAdamInformation(szLocalIP, 32, ref adamList);
						}
						if (b && m_b5000Found ) 		// GetSysInfo is OK
						{
							GetAdamInformation(szLocalIP, 48, ref adamList);
						}
						if (b && m_bWirelessFound) {
							GetAdamInformation(szLocalIP, 64, ref adamList);
							GetAdamInformation(szLocalIP, 65, ref adamList);
						}

					}
				}

				// Sorting by IP replaces the MAC order, so node Tags hold indices into this
				// IP-sorted list.
				SortAdamListByIP(ref adamList);
				byte[] o_byOnlyIP = null;
				// With exactly one specified local IP, only devices that replied through that IP
				// get nodes.
				if (m_szSpecificLocalIPs != null && m_szSpecificLocalIPs.Count() == 1)
				{
					IPAddress ipSpecific = IPAddress.Parse(m_szSpecificLocalIPs[0]);
					 o_byOnlyIP = ipSpecific.GetAddressBytes();
				}

				tcpTree.BeginUpdate();
				for (i = 0; i < adamList.Count; i++ ) 
				{
					adamInfo = (Advantech.Adam.AdamInformation)adamList[i];
					if (o_byOnlyIP == null || IsAssociatedIpAddress(adamInfo, o_byOnlyIP))
					{
						adamInfo.DeviceName = UtClass.GetModuleDisplayName(adamInfo.DeviceName);
						if (m_customizedSettings != null) {
							adamInfo.DeviceName = adamInfo.DeviceName.Replace("AMAX-5070", m_customizedSettings.CustomAmax5070DeviceName);
						}
						TreeNode targetNode = null;
						if (m_customizedSettings != null)
						{
							targetNode = InsertNodeAmaxOnly(ref tcpTree, i, adamInfo);
						}
						else
						{
							targetNode = InsertNode(ref tcpTree, i, adamInfo);
						}

						// judge m_macNode
						if (m_byMac != null && adamInfo.Mac[0] == m_byMac[0] && adamInfo.Mac[1] == m_byMac[1] && adamInfo.Mac[2] == m_byMac[2]	// Mac address compare
								&& adamInfo.Mac[3] == m_byMac[3] && adamInfo.Mac[4] == m_byMac[4] && adamInfo.Mac[5] == m_byMac[5])
							m_macNode = targetNode;
					}


				}
				tcpTree.EndUpdate();
			}
			// For any search type other than UDPSearch, the form closes without touching the tree.
			Close();// post close request!
		}

		// UI design or just display differences	Field Design
		public static void ClearNodes(ref TreeView tcpTree) 
		{
			// Clears the children of every local IP node under the Ethernet root and expands the
			// root. The local IP nodes themselves remain.
			int i, iTotalADAMCount;
			TreeNode tnEthernet = null;
			if (tcpTree.Nodes.ContainsKey(MainNodeID.EthernetNode.ToString()))
			{
				tnEthernet = tcpTree.Nodes[MainNodeID.EthernetNode.ToString()];
			}

			iTotalADAMCount = tnEthernet.Nodes.Count;
			for (i = 0; i < iTotalADAMCount; i++) {
				tnEthernet.Nodes[i].Nodes.Clear();
			}
			tnEthernet.Expand();
		}

		/// <summary>
		/// Depth-first, pre-order search by exact node text, starting with tnParent itself. Returns
		/// the first match, or null.
		/// </summary>
		public static TreeNode FindNode(TreeNode tnParent, string strNodename)
		{
			if (tnParent == null) return null;
			if (tnParent.Text == strNodename) return tnParent;
			TreeNode tnRet = null;
			foreach (TreeNode tn in tnParent.Nodes) {
				tnRet = FindNode(tn, strNodename);
				if (tnRet != null) break;
			}
			return tnRet;
		}

		public static bool CanReachPeer(byte[] sourceIp, byte[] sourceSubnet, byte[] peerIp)
		{
			for (int i = 0; i < 4; ++i)
			{
				if ((sourceIp[i] & sourceSubnet[i]) != (peerIp[i] & sourceSubnet[i]))
				{
					return false;
				}
			}
			return true;
		}
		public static bool CanCommunicateDirectly(byte[] ip1,byte[] subnet1, byte[] ip2, byte[] subnet2)
		{
			return CanReachPeer(ip1, subnet1, ip2) && CanReachPeer(ip2, subnet2, ip1);
		}


		/// <summary>
		/// Adds a node labelled with the device's IP and name under the local IP node it belongs
		/// to. It chooses icons from the device ID and hardware type bytes, tags the node with the
		/// list index and returns it.
		/// </summary>
		public static TreeNode InsertNode(ref TreeView tcpTree, int i_iIndex, Advantech.Adam.AdamInformation adamObject) 
		{
			string szNodeText;
			byte[] deviceId = adamObject.DeviceID;
			byte[] deviceIp= adamObject.IP;
			byte[] deviceSubnet = adamObject.Subnet;
			szNodeText = string.Format("{0}.{1}.{2}.{3}", deviceIp[0], deviceIp[1], deviceIp[2], deviceIp[3]);
			byte[] byLocalSubnet, peerLocalIp;
			string ipLocalSubnet;
			int cEth, iLastOne;
			TreeNode tn, tnTemp;
			TreeNode tnTarget = null;
			if (tcpTree.Nodes.ContainsKey(MainNodeID.EthernetNode.ToString()))
			{
				tnTarget = tcpTree.Nodes[MainNodeID.EthernetNode.ToString()];
			}
			cEth = tnTarget.Nodes.Count;
			// Traverse local ips and subnets
			for (iLastOne = 0; iLastOne < cEth - 1; iLastOne++)
			{
				peerLocalIp = IPAddress.Parse(tnTarget.Nodes[iLastOne].Text).GetAddressBytes();
				 ipLocalSubnet = m_ipSubnetMap.GetSubnetMask(tnTarget.Nodes[iLastOne].Text);
				if (ipLocalSubnet != null)
				{
					 byLocalSubnet = IPAddress.Parse(ipLocalSubnet).GetAddressBytes();
				}
				else
				{
					// Without a stored mask, the local side is checked with the device's own mask.
					byLocalSubnet = deviceSubnet;
				}
				if (IsAssociatedIpAddress(adamObject, peerLocalIp) && 
					CanCommunicateDirectly(peerLocalIp, byLocalSubnet, deviceIp, deviceSubnet))
				{
					break;
				}
			}
			tn = tnTarget.Nodes[iLastOne];
			tnTemp = new TreeNode(szNodeText+"-["+adamObject.DeviceName+"]");

			// This hardware type gets image 53 and returns early, skipping all device ID cases
			// below.
			if (adamObject.HardwareType[0] == 0xF4 && adamObject.HardwareType[1] == 0x45) {
				tnTemp.ImageIndex = 53;
				tnTemp.SelectedImageIndex = 53;
				tnTemp.Tag = i_iIndex;
				tn.Nodes.Add(tnTemp);
				tn.Expand();
				return tnTemp;
			}

			// A branch that matches none of its inner cases leaves the node's image indices at
			// their defaults.
			if (deviceId[0] == 0x50) {// UPPERCASE P
				if (deviceId[1] != 0) {// UPPERCASE P + 0
					// BOX
					if ((adamObject.HardwareType[0] == 0x01 && adamObject.HardwareType[1] == 0x01) || (adamObject.HardwareType[0] == 0x42 && adamObject.HardwareType[1] == 0x45)) {
						if (deviceId[1] == 0x70)
						{
							tnTemp.ImageIndex = 54;
							tnTemp.SelectedImageIndex = 54;
						}
						else if (deviceId[1] == 0x71) {
							tnTemp.ImageIndex = 55;
							tnTemp.SelectedImageIndex = 55;
						}
						else if (deviceId[1] == 0x72) {
							tnTemp.ImageIndex = 56;
							tnTemp.SelectedImageIndex = 56;
						}
						//IO-on-line
					}
					else if (adamObject.HardwareType[0] == 0x4D && adamObject.HardwareType[1] == 0x58) {
						if (deviceId[1] == 0x70) {
							tnTemp.ImageIndex = 61;
							tnTemp.SelectedImageIndex = 61;
						}
						else {
							tnTemp.ImageIndex = 62;
							tnTemp.SelectedImageIndex = 62;
						}
					}
				}
				else 
				{// UPPERCASE P only
					if (deviceId[1] == 0x00)
					{
						tnTemp.ImageIndex = 52;
						tnTemp.SelectedImageIndex = 52;
					}

				}
			}
			else if (deviceId[0] == 0x61) {// 'a'
				if (adamObject.HardwareType[0] == 0x45 && adamObject.HardwareType[1] == 0x49) {
					tnTemp.ImageIndex = 37;
					tnTemp.SelectedImageIndex = 38;
				}
				else if (adamObject.HardwareType[0] == 0x50 && adamObject.HardwareType[1] == 0x4E) {
					tnTemp.ImageIndex = 39;
					tnTemp.SelectedImageIndex = 40;
				}
			}
			else if (deviceId[0] == 0x62) {
				if (adamObject.HardwareType[0] == 0x4D && adamObject.HardwareType[1] == 0x42) {
					tnTemp.ImageIndex = 50;
					tnTemp.SelectedImageIndex = 51;
				}
				else if (adamObject.HardwareType[0] != 0x4D && (adamObject.HardwareType[0] & 0x4D) == 0x4D && adamObject.HardwareType[1] == 0x42) {
					tnTemp.ImageIndex = 50;
					tnTemp.SelectedImageIndex = 51;
				}
				else if (adamObject.HardwareType[0] == 0x44 && adamObject.HardwareType[1] == 0x45) {
					tnTemp.ImageIndex = 50;
					tnTemp.SelectedImageIndex = 51;
				}
					// ADAM-3611
				else if ((adamObject.HardwareType[0] == 0xC4 && adamObject.HardwareType[1] == 0x45) ||
					(adamObject.HardwareType[0] == 0xC1 && adamObject.HardwareType[1] == 0x00)) {
					tnTemp.ImageIndex = 74;
					tnTemp.SelectedImageIndex = 75;
				}
					// ADAM-6150
				else if (adamObject.HardwareType[0] == 0xCC && adamObject.HardwareType[1] == 0x45) {
					tnTemp.ImageIndex = 50;
					tnTemp.SelectedImageIndex = 51;
				}
				else if (adamObject.HardwareType[0] == 0xCC && adamObject.HardwareType[1] == 0xC5) {
					tnTemp.ImageIndex = 50;
					tnTemp.SelectedImageIndex = 51;
				}
			}
			else if (deviceId[0] == 0x25) {
				// AMAX-5070, ASCII % Character
				if (adamObject.HardwareType[0] == 0xCC && adamObject.HardwareType[1] == 0x45) {
					tnTemp.ImageIndex = 76;
					tnTemp.SelectedImageIndex = 77;
				}
			}
			else if (deviceId[0] == 0x6a || deviceId[0] == 0x6b || deviceId[0] == 0x6c || deviceId[0] == 0x42) {
				// Module status bytes 0x00, 0x01 relabel the node with the reported client IP and
				// a (*) suffix. The node moves under a node named Others if one exists anywhere
				// below the Ethernet root; otherwise it stays under the chosen local IP node.
				if (adamObject.ModuleStatus[0] == 0x00 && adamObject.ModuleStatus[1] == 0x01) {
					TreeNode tnFind = null;
					tnFind = FindNode(tnTarget, "Others");
					

					byte[] byClientIP = adamObject.ClientIP;
					szNodeText = string.Format("{0}.{1}.{2}.{3}",
						byClientIP[0],
						byClientIP[1],
						byClientIP[2],
						byClientIP[3]);

					tnTemp = new TreeNode(szNodeText+"-["+adamObject.DeviceName+"](*)");

					if (tnFind != null)
						tn = tnFind;
				}
				if (deviceId[0] == 0x6a) {// lowercase j  Black
					tnTemp.ImageIndex = 57;
					tnTemp.SelectedImageIndex = 57;
				}
				else {//PPP
					tnTemp.ImageIndex = 58;
					tnTemp.SelectedImageIndex = 58;
				}
			}	
			else if (deviceId[0] == 0x36) {
				if (deviceId[1] == 0xA1) {
					tnTemp.ImageIndex = 59;
					tnTemp.SelectedImageIndex = 59;
				}
			}
			else if (deviceId[0] == 0x56) { //V
				if (deviceId[1] == 0x20) {
					tnTemp.ImageIndex = 54;
					tnTemp.SelectedImageIndex = 54;
				}
				else {
					tnTemp.ImageIndex = 52;
					tnTemp.SelectedImageIndex = 52;
				}
			}
			else if (deviceId[0] == 0x02 && deviceId[1] == 0x17) {
				tnTemp.ImageIndex = 90;
				tnTemp.SelectedImageIndex = 91;
			}
			else if (deviceId[0] == 0x02 && deviceId[1] == 0x50) {
				tnTemp.ImageIndex = 90;
				tnTemp.SelectedImageIndex = 91;
			}
			else if (deviceId[0] == 0x05) {
				tnTemp.ImageIndex = 88;
				tnTemp.SelectedImageIndex = 89;
			}
			else if ((adamObject.ModuleStatus[1] & 0x02) == 0x02) {
				tnTemp.ImageIndex = 92;
				tnTemp.SelectedImageIndex = 93;
			}
			else {// unknown type
				tnTemp.ImageIndex = 53;
				tnTemp.SelectedImageIndex = 53;
			}
			// Tag holds the device's index in adamList as sorted by the tick handler.
			tnTemp.Tag = i_iIndex;
			tn.Nodes.Add(tnTemp);
			tn.Expand();
			return tnTemp;
		}

		/// <summary>
		/// This function is only for AMAX needs!!!!!
		/// </summary>
		public static TreeNode InsertNodeAmaxOnly(ref TreeView tcpTree, int i_iIndex, Advantech.Adam.AdamInformation adamObject)
		{

			// Chooses the parent local IP node exactly as InsertNode does. It adds the node to the
			// tree only for device ID 0x50, 0x70 with hardware type 0x4D, 0x58; for other devices
			// the node is returned but never added.
			string strNodeText;
			byte[] deviceIp = adamObject.IP;
			byte[] deviceSubnet = adamObject.Subnet;
			strNodeText = string.Format("{0}.{1}.{2}.{3}", deviceIp[0], deviceIp[1], deviceIp[2], deviceIp[3]);
			byte[] byLocalSubnet, peerLocalIp;
			string ipLocalSubnet;
			int cEth, iLastOne;
			TreeNode tn, tnTemp;
			TreeNode tnTarget = null;
			if (tcpTree.Nodes.ContainsKey(MainNodeID.EthernetNode.ToString()))
			{
				tnTarget = tcpTree.Nodes[MainNodeID.EthernetNode.ToString()];
			}
			cEth = tnTarget.Nodes.Count;
			// Traverse local ips and subnets
			for (iLastOne = 0; iLastOne < cEth - 1; iLastOne++)
			{
				peerLocalIp = IPAddress.Parse(tnTarget.Nodes[iLastOne].Text).GetAddressBytes();
				ipLocalSubnet = m_ipSubnetMap.GetSubnetMask(tnTarget.Nodes[iLastOne].Text);
				if (ipLocalSubnet != null)
				{
					byLocalSubnet = IPAddress.Parse(ipLocalSubnet).GetAddressBytes();
				}
				else
				{
					byLocalSubnet = deviceSubnet;
				}
				if (IsAssociatedIpAddress(adamObject, peerLocalIp) &&
					CanCommunicateDirectly(peerLocalIp, byLocalSubnet, deviceIp, deviceSubnet))
				{
					break;
				}
			}
			tn = tnTarget.Nodes[iLastOne];
			tnTemp = new TreeNode(strNodeText + "-[" + adamObject.DeviceName + "]");

			////////////////////////for RESTfulAPI model selector////////////////////////////////////////
			byte[] pDataModelselect = adamObject.DeviceID;
			if (pDataModelselect[0] == 0x50 && pDataModelselect[1] != 0 &&
				adamObject.HardwareType[0] == 0x4D && adamObject.HardwareType[1] == 0x58)
			{
				if (pDataModelselect[1] == 0x70)
				{
					tnTemp.ImageIndex = 61;
					tnTemp.SelectedImageIndex = 61;
					tnTemp.Tag = i_iIndex;
					tn.Nodes.Add(tnTemp);
				}
			}
			// The parent is expanded even when no node was added.
			tn.Expand();
			////////////////////////for RESTfulAPI model selector////////////////////////////////////////

			return tnTemp;
		}

		/// <summary>
		/// True when the device's reply arrived through byLocalIP, as recorded by AddLocalIP while
		/// parsing command 16 or 6 replies.
		/// </summary>
		private static bool IsAssociatedIpAddress(Advantech.Adam.AdamInformation adamObject, byte[] byLocalIP)
		{
			return adamObject.ContainsLocalIP(byLocalIP);
		}

		/// <summary>
		/// Stable insertion sort of the list by IPv4 address in ascending order. Devices with equal
		/// IPs keep their previous relative order.
		/// </summary>
		private void SortAdamListByIP(ref ArrayList list) {
			int i, j;
			byte[] ip = new byte[4];
			if (list.Count > 1) {
				// make a copy of all Adam information because the ArrayList will be sorted
				ArrayList arrOldList = new ArrayList();
				for (i = 0;i < list.Count;i++) {
					arrOldList.Add((Advantech.Adam.AdamInformation)list[i]);
				}
				
				// transform IP bytes into number
				ulong[] ip_value = new ulong[list.Count];
				for (i = 0;i < list.Count;i++) {
					Advantech.Adam.AdamInformation adamInformation = (Advantech.Adam.AdamInformation)list[i];
					ip[0] = adamInformation.IP[3];
					ip[1] = adamInformation.IP[2];
					ip[2] = adamInformation.IP[1];
					ip[3] = adamInformation.IP[0];
					ip_value[i] = System.BitConverter.ToUInt32(ip, 0);
				}

				// newList holds indices into the original order. Each index is inserted before the
				// first held index with a larger IP: values 30, 10, 20 give [0], then [1,0], then
				// [1,2,0].
				ArrayList newList = new ArrayList();
				newList.Add(0);
				for (i = 1;i < list.Count;i++) {
					bool bInsert = false;
					for (j = 0;j < newList.Count;j++) {
						if (ip_value[i] < ip_value[(int)newList[j]]) {
							newList.Insert(j,i);
							bInsert = true;
							break;
						}
					}

					if (!bInsert) {
						newList.Add(i);
					}
				}

				// The list is rebuilt in place from the saved copy, so the caller's reference sees
				// the new order.
				list.Clear();
				for (i = 0;i < newList.Count;i++) {
					list.Add((Advantech.Adam.AdamInformation)arrOldList[(int)newList[i]]);
				}

				// release
				arrOldList.Clear();
				arrOldList = null;
			}
		}
	}
}
