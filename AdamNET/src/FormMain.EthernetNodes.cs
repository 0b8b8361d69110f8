/*
 * Handles tree view selections for Ethernet-connected ADAM modules in the main window. A device
 * handler clears the selected node's children and asks the module for its name over the shared UDP
 * link in m_adamUDP. It then adds one or two child nodes whose ImageIndex and first-child text
 * steer the sub-node handlers, and builds a settings form that SetActiveForm shows. Sub-node
 * handlers read the device index back from the parent node's Tag, open Modbus TCP on
 * m_adamModbusSocket and open a device, GCL or channel page. Secure-mode handlers look up a
 * RESTful DeviceSession by MAC and IP instead, and drop it from m_sessionManager when it is
 * missing or invalid.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using Advantech.Adam;
using Advantech.AdamForm;
using Advantech.AdamForm.Adam200.Adam217PN;
using Advantech.AdamForm.AdamRestfulLib;
using Advantech.AdamForm.SecureMode.IoSettingPage;
using Advantech.Cloud;
using Advantech.Common;
using Advantech.RFID;
using Advantech.Wise;
using Dio = Advantech.AdamForm.SecureMode.IoSettingPage.Dio;

namespace AdamNET
{
	public partial class FormMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Builds the children of a selected ADAM-6200 series device and opens FormAdamTCPLocal2
		/// for it. The module name read over UDP becomes a child with Tag 0 and image 50. A GCL
		/// child with Tag 1 and image 32 is added when the series type is ADAM_26200 and the two
		/// HardwareType bytes match one of the two listed pairs. iIndex must be a valid index into
		/// i_adamList, or the ArrayList indexer throws.
		/// </summary>
		private void AfterSelect_ADAM6200Device(TreeNode selectedNode, ref System.Collections.ArrayList i_adamList, int iIndex, bool bShowOther, 
			int[] iTimeOutParameters)
		{
			string szModule;
			AdamInformation tmpAdamInfo = null;
			
			// The ArrayList entry is cast to AdamInformation; an entry of any other type throws
			// InvalidCastException.
			tmpAdamInfo = (AdamInformation)(i_adamList[iIndex]);
			// Old children are removed first so that selecting the same device again does not
			// stack duplicate nodes.
			selectedNode.Nodes.Clear();
			
			// GetModuleName doubles as the reachability check: a false result means the module did
			// not answer, and the error branch below runs instead.
			if (m_adamUDP.Configuration().GetModuleName(out szModule)) 
			{
				// BeginUpdate and EndUpdate bracket the node changes so the tree repaints once;
				// both calls sit inside this branch and must stay paired.
				this.treeView1.BeginUpdate();
				TreeNode configNode = new TreeNode(szModule);
                configNode.ImageIndex = 50;
                configNode.SelectedImageIndex = 51;
				configNode.Tag = 0;
				// This name node must stay the first child:
				// AfterSelect_Adam6200FamilySubDeviceNode recovers the module type from
				// Parent.Nodes[0].Text and routes on its image 50.
				selectedNode.Nodes.Add(configNode);
				
				// GCL by MODBUSTCP
				if ((int)m_adamUDP.Configuration().AdamSeriesType == (int)AdamType.ADAM_26200)
				{
					// ADAM-6260/66
					if ( (tmpAdamInfo.HardwareType[0] == 0x4d && tmpAdamInfo.HardwareType[1] == 0x42) || 
						(tmpAdamInfo.HardwareType[0] == 0x44 && tmpAdamInfo.HardwareType[1] == 0x45) )
					{
						configNode = new TreeNode(szModule + " GCL");
						// Image 32 is what AfterSelect_Adam6200FamilySubDeviceNode matches to
						// route a selection to AfterSelect_ADAM6200GCL.
						configNode.ImageIndex = configNode.SelectedImageIndex = 32;
						configNode.Tag = 1;
						selectedNode.Nodes.Add(configNode);
					}
				}
				selectedNode.Expand();
				this.treeView1.EndUpdate();
			
				// A new form is built on each selection. Its network-setting event goes to
				// CallBack_AdamTCPLocal2_NetworkSettingChanged, the same callback the other device
				// forms in this class use.
				frmAdamTCPLocal2 = new FormAdamTCPLocal2();
				frmAdamTCPLocal2.NetworkSettingChanged += new FormAdamTCPLocal2.EventHandler_NetworkSettingChanged(CallBack_AdamTCPLocal2_NetworkSettingChanged);
				
				frmAdamTCPLocal2.ReInitialize(ref this.statusStripMain, 
										ref this.treeView1, 
										iIndex, 
										ref i_adamList, 
										ref m_adamUDP, 
										iTimeOutParameters
									);
				
				// m_tlsServer is passed by reference, so the form works on the same field the main
				// window holds.
				frmAdamTCPLocal2.SetTlsServer(ref m_tlsServer);
				
				// When CheckAccessControl fails, the page is still shown, but it is switched to
				// limited mode.
				if (!CheckAccessControl())
				{
					frmAdamTCPLocal2.SetAsLimitedFunctionPage();
				}

				// With bShowOther false, the buttons on the form's network tab are disabled.
				if (!bShowOther) 
				{
					frmAdamTCPLocal2.DisableButtonsOnNetworkTab();
				}
				
				SetActiveForm(frmAdamTCPLocal2);
			}
			else 
			{
				// On a failed name read, the error box comes first. FormAdamTCPOther is built and
				// activated only when bShowOther is set; otherwise no form is activated here.
				System.Windows.Forms.MessageBox.Show("Connect module failed! Please check subnet mask or IP address.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				if (bShowOther) 
				{
					frmAdamTCPOther = new FormAdamTCPOther();
					frmAdamTCPOther.ReInitialize(ref this.statusStripMain, 
											ref this.treeView1, 
											iIndex, 
											ref i_adamList, 
											ref m_adamUDP, 
											iTimeOutParameters
										);
					SetActiveForm(frmAdamTCPOther);
				}
			}
		}
		
		/// <summary>
		/// Same flow as AfterSelect_ADAM6200Device but with FormAdamTCPLocal and image 53. The GCL
		/// child depends on firmware support and DeviceID instead of series and hardware type. This
		/// path has no TLS server and no CheckAccessControl step, but it honours the
		/// m_bIsSwitchAccessCtlTab request.
		/// </summary>
		private void AfterSelect_ADAM6000Device(TreeNode selectedNode, ref System.Collections.ArrayList i_adamList, int iIndex, bool bShowOther,
														int[] iTimeOutParameters)
		{
			string szModule;
			AdamInformation tmpAdamInfo = null;

			tmpAdamInfo = (AdamInformation)(i_adamList[iIndex]);
			selectedNode.Nodes.Clear();
			
			if (m_adamUDP.Configuration().GetModuleName(out szModule)) 
			{
				this.treeView1.BeginUpdate();
				// Trailing '\r', '\n' and '\0' are trimmed from the reply; for example "X\r\n\0"
				// becomes "X", so the node text carries no control characters.
				szModule = szModule.TrimEnd(new char[]{'\r', '\n', '\0'});
				TreeNode configNode = new TreeNode(szModule);
				configNode.ImageIndex = 53;
				configNode.SelectedImageIndex = 53;
				configNode.Tag = 0;
				selectedNode.Nodes.Add(configNode);
				
				// GCL by MODBUSTCP
				if (UtClass.ChkFwSup(ref m_adamUDP, 4.01f) == 1)
				{
					// The GCL child needs both a ChkFwSup result of exactly 1 for version 4.01 and
					// a DeviceID whose first byte is 0x60 with one of the eight listed second
					// bytes; for example, 0x60 0x50 qualifies and 0x60 0x53 does not.
					if ((tmpAdamInfo.DeviceID[0] == 0x60 && tmpAdamInfo.DeviceID[1] == 0x50) ||
							(tmpAdamInfo.DeviceID[0] == 0x60 && tmpAdamInfo.DeviceID[1] == 0x51) ||
							(tmpAdamInfo.DeviceID[0] == 0x60 && tmpAdamInfo.DeviceID[1] == 0x52) ||
							(tmpAdamInfo.DeviceID[0] == 0x60 && tmpAdamInfo.DeviceID[1] == 0x60) ||
							(tmpAdamInfo.DeviceID[0] == 0x60 && tmpAdamInfo.DeviceID[1] == 0x66) ||
							(tmpAdamInfo.DeviceID[0] == 0x60 && tmpAdamInfo.DeviceID[1] == 0x15) ||
							(tmpAdamInfo.DeviceID[0] == 0x60 && tmpAdamInfo.DeviceID[1] == 0x17) ||
							(tmpAdamInfo.DeviceID[0] == 0x60 && tmpAdamInfo.DeviceID[1] == 0x18))
					{
						configNode = new TreeNode(szModule + " GCL");
						configNode.ImageIndex = configNode.SelectedImageIndex = 32;
						configNode.Tag = 1;
						selectedNode.Nodes.Add(configNode);
					}
				}
				selectedNode.Expand();
				this.treeView1.EndUpdate();

				frmAdamTCPLocal = new FormAdamTCPLocal();
				// FormAdamTCPLocal's event is typed by the NetworkDeviceForm delegate, yet it goes
				// to the same callback as the other forms.
				frmAdamTCPLocal.NetworkSettingChanged += new NetworkDeviceForm.EventHandler_NetworkSettingChanged(CallBack_AdamTCPLocal2_NetworkSettingChanged);
				frmAdamTCPLocal.ReInitialize(ref this.statusStripMain, 
										ref this.treeView1, 
										iIndex, 
										ref i_adamList, 
										ref m_adamUDP, 
										iTimeOutParameters
									);
				
				// m_bIsSwitchAccessCtlTab is a one-shot request: the form jumps to its access
				// control tab and the flag is cleared, so later selections do not switch tabs
				// again.
				if (m_bIsSwitchAccessCtlTab) 
				{
					frmAdamTCPLocal.SetAccessControlTabPage();
					m_bIsSwitchAccessCtlTab = false;
				}

				if (!bShowOther) 
				{
					frmAdamTCPLocal.DisableButtonsOnNetworkTab();
				}
				
				SetActiveForm(frmAdamTCPLocal);
			}
			else 
			{
				System.Windows.Forms.MessageBox.Show("Connect module failed! Please check subnet mask or IP address.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				if (bShowOther) 
				{
					frmAdamTCPOther = new FormAdamTCPOther();
					frmAdamTCPOther.ReInitialize(ref this.statusStripMain, 
											ref this.treeView1, 
											iIndex, 
											ref i_adamList, 
											ref m_adamUDP, 
											iTimeOutParameters
										);
					SetActiveForm(frmAdamTCPOther);
				}
			}
		}
		
        /// <summary>
        /// Handles ADAM-6000 devices served by FormAdamTCPLocal2, with two special cases. A
        /// DeviceID first byte of 0x63 goes to the OPC UA form and returns early. The HardwareType
        /// pair 0xF4/0x45 gets no child nodes and skips the access-control limit. Other devices
        /// follow the same name-node and GCL rules as AfterSelect_ADAM6000Device.
        /// </summary>
        private void AfterSelect_ADAM6000Device2(TreeNode selectedNode, ref System.Collections.ArrayList i_adamList, int iIndex, bool bShowOther,
														int[] iTimeOutParameters)
        {
			string szModule;
			AdamInformation tmpAdamInfo = null;

            tmpAdamInfo = (AdamInformation)(i_adamList[iIndex]);
            selectedNode.Nodes.Clear();

			// ADAM-6600 OPC UA Server
			if (tmpAdamInfo.DeviceID[0] == 0x63)
			{
				// In the OPC UA branch, a failed name read only skips the child node: there is no
				// error box, and the OPC UA form is still created.
				if (m_adamUDP.Configuration().GetModuleName(out szModule))
				{
					this.treeView1.BeginUpdate();
					szModule = szModule.TrimEnd(new char[] { '\r', '\n', '\0' });
					szModule = UtClass.GetModuleDisplayName(szModule);
					TreeNode configNode = new TreeNode(szModule);
					configNode.ImageIndex = 53;
					configNode.SelectedImageIndex = 53;
					configNode.Tag = 0;
					selectedNode.Nodes.Add(configNode);
					selectedNode.Expand();
					this.treeView1.EndUpdate();
				}

				Advantech.OpcUa.FormOpcUa frmOpcUa = new Advantech.OpcUa.FormOpcUa();
				// The OPC UA form is wired and activated only when IsKeyContainerPathWritable is
				// true; otherwise nothing is activated and the method still returns.
				if (frmOpcUa.IsKeyContainerPathWritable)
				{
					frmOpcUa.NetworkSettingChanged += new Advantech.OpcUa.FormOpcUa.EventHandler_NetworkSettingChanged(CallBack_AdamTCPLocal2_NetworkSettingChanged);

					frmOpcUa.ReInitialize(ref this.statusStripMain,
										ref this.treeView1,
										iIndex,
										ref i_adamList,
										ref m_adamUDP,
										iTimeOutParameters
									);

					if (!bShowOther)
					{
						frmOpcUa.DisableButtonsOnNetworkTab();
					}

					SetActiveForm(frmOpcUa);
				}

				// Returning here keeps OPC UA devices out of the FormAdamTCPLocal2 setup below.
				return;
			}


			if (m_adamUDP.Configuration().GetModuleName(out szModule))
			{
				bool b517 = false;
				if ((tmpAdamInfo.HardwareType[0] == 0xF4) && (tmpAdamInfo.HardwareType[1] == 0x45)) // ADAM-6517E
                {
					b517 = true;
				}

				// For the 6517E, the node stays without children because they were cleared above,
				// so no sub-node can be selected under it.
				if (!b517)
				{
					this.treeView1.BeginUpdate();
					szModule = szModule.TrimEnd(new char[] { '\r', '\n', '\0' });
					// GetModuleDisplayName turns the trimmed name into the text shown on the node;
					// the sub-node handler later reads this text back to find the module type.
					szModule = UtClass.GetModuleDisplayName(szModule);
					TreeNode configNode = new TreeNode(szModule);
					configNode.ImageIndex = 53;
					configNode.SelectedImageIndex = 53;
					configNode.Tag = 0;
					selectedNode.Nodes.Add(configNode);

					// GCL by MODBUSTCP
					if (UtClass.ChkFwSup(ref m_adamUDP, 4.01f) == 1)
					{
						if ((tmpAdamInfo.DeviceID[0] == 0x60 && tmpAdamInfo.DeviceID[1] == 0x50) ||
								(tmpAdamInfo.DeviceID[0] == 0x60 && tmpAdamInfo.DeviceID[1] == 0x51) ||
								(tmpAdamInfo.DeviceID[0] == 0x60 && tmpAdamInfo.DeviceID[1] == 0x52) ||
								(tmpAdamInfo.DeviceID[0] == 0x60 && tmpAdamInfo.DeviceID[1] == 0x60) ||
								(tmpAdamInfo.DeviceID[0] == 0x60 && tmpAdamInfo.DeviceID[1] == 0x66) ||
								(tmpAdamInfo.DeviceID[0] == 0x60 && tmpAdamInfo.DeviceID[1] == 0x15) ||
								(tmpAdamInfo.DeviceID[0] == 0x60 && tmpAdamInfo.DeviceID[1] == 0x17) ||
								(tmpAdamInfo.DeviceID[0] == 0x60 && tmpAdamInfo.DeviceID[1] == 0x18))
						{
							configNode = new TreeNode(szModule + " GCL");
							configNode.ImageIndex = configNode.SelectedImageIndex = 32;
							configNode.Tag = 1;
							selectedNode.Nodes.Add(configNode);
						}
					}
					selectedNode.Expand();
					this.treeView1.EndUpdate();
				}

				// Both the 6517E and the other modules reach this form; only node building and the
				// access-control check differ between them.
				frmAdamTCPLocal2 = new FormAdamTCPLocal2();
				frmAdamTCPLocal2.NetworkSettingChanged += new FormAdamTCPLocal2.EventHandler_NetworkSettingChanged(CallBack_AdamTCPLocal2_NetworkSettingChanged);
				
				frmAdamTCPLocal2.ReInitialize(ref this.statusStripMain, 
										ref this.treeView1, 
										iIndex, 
										ref i_adamList, 
										ref m_adamUDP, 
										iTimeOutParameters
									);
				frmAdamTCPLocal2.SetTlsServer(ref m_tlsServer);

				//--- Add security checking with 6517
				if (!b517)
                {
					// CheckAccessControl is not called for the 6517E, so this method does not put
					// that module's page in limited mode.
					if (!CheckAccessControl())
					{
						frmAdamTCPLocal2.SetAsLimitedFunctionPage();
					}
				}

				if (!bShowOther) 
				{
					frmAdamTCPLocal2.DisableButtonsOnNetworkTab();
				}
				
				SetActiveForm(frmAdamTCPLocal2);
			}
			else 
			{
				System.Windows.Forms.MessageBox.Show("Connect module failed! Please check subnet mask or IP address.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				if (bShowOther) 
				{
					frmAdamTCPOther = new FormAdamTCPOther();
					frmAdamTCPOther.ReInitialize(ref this.statusStripMain, 
											ref this.treeView1, 
											iIndex, 
											ref i_adamList, 
											ref m_adamUDP, 
											iTimeOutParameters
										);
					SetActiveForm(frmAdamTCPOther);
				}
			}
		}
		
		/// <summary>
		/// Handles a device in secure mode, which is reached through a RESTful session instead of
		/// UDP. The display name comes from the DeviceID and HardwareType bytes rather than from
		/// the module. A single child with image 92 is added, which
		/// AfterSelect_Adam6000SecureSubDeviceNode routes on. FormAdamTCPLocalSecure is then
		/// opened, bound to m_sessionManager and the MAC string.
		/// </summary>
		private void AfterSelect_ADAM6000SecureDevice(TreeNode selectedNode, ref System.Collections.ArrayList i_adamList, int iIndex, bool bShowOther,
														int[] iTimeOutParameters)
		{
			string szModule;
			AdamInformation tmpAdamInfo = (AdamInformation)m_adamList[iIndex];
			selectedNode.Nodes.Clear();

			// Get mac address & IP
			string szMacAddress = BitConverter.ToString(tmpAdamInfo.Mac).Replace("-", ":");
			// The MAC bytes above become two-digit upper-case hex pairs joined by colons, and the
			// four IP bytes are joined in dotted form. The MAC string is the key for session
			// lookup and removal.
			string szIpAddress = string.Format("{0}.{1}.{2}.{3}", tmpAdamInfo.IP[0], tmpAdamInfo.IP[1], tmpAdamInfo.IP[2], tmpAdamInfo.IP[3]);

			// Check session state
			DeviceSession sessionInfo = SecureModeGetDeviceSession(szMacAddress, szIpAddress);
			// A missing or invalid session leaves the node without children and opens no form; the
			// entry is removed from m_sessionManager by MAC.
			if (sessionInfo != null && sessionInfo.IsValid)
			{
				this.treeView1.BeginUpdate();		
				Advantech.Adam.Adam6000Type a6000Type = Advantech.AdamForm.UtClass.GetAdam6000Type(tmpAdamInfo.DeviceID[0], tmpAdamInfo.DeviceID[1], tmpAdamInfo.HardwareType[0], tmpAdamInfo.HardwareType[1]);
                // The "ADAM-" prefix is removed. This node text is what
                // AfterSelect_Adam6000SecureSubDeviceNode later passes to GetAdam6000Type to
                // recover the type.
                szModule = Advantech.AdamForm.UtClass.GetAdam6000ModuleString(a6000Type).Replace("ADAM-", "");

				TreeNode configNode = new TreeNode(szModule);
				configNode.ImageIndex = 92;
				configNode.SelectedImageIndex = 92;
				configNode.Tag = 0;
				selectedNode.Nodes.Add(configNode);
				selectedNode.Expand();
				this.treeView1.EndUpdate();

				formAdamTCPLocalSecure = new FormAdamTCPLocalSecure(ref this.statusStripMain, ref this.treeView1, iIndex, ref i_adamList, iTimeOutParameters, m_sessionManager, szMacAddress);
				formAdamTCPLocalSecure.NetworkSettingChanged += new Advantech.AdamForm.AdamRestfulLib.FormAdamTCPLocalSecure.EventHandler_NetworkSettingChanged(CallBack_AdamTCPLocal2_NetworkSettingChanged);
				// SwitchToLogoutState lets the form send the main window back through
				// CallBack_SecureModeSwitchToLogoutState, which reruns the selection for this
				// device's node.
				formAdamTCPLocalSecure.SwitchToLogoutState += new FormAdamTCPLocalSecure.EventHandler_SwitchToLogoutState(CallBack_SecureModeSwitchToLogoutState);
				SetActiveForm(formAdamTCPLocalSecure);
			}
			else
			{
				m_sessionManager.RemoveSession(szMacAddress);
			}
		}
		
		/// <summary>
		/// Opens the AI settings page for a sub node under an ADAM-6217 device. The parent node's
		/// Tag holds the index into m_adamList; a null Tag converts to 0 and selects the first
		/// entry. The module type is fixed to ADAM_6217 rather than read from the device.
		/// </summary>
		private void AfterSelect_ADAM217SubDeviceNode(TreeViewEventArgs e, string szIP, int[] timeOutTemp)
		{
			int iIndex = Convert.ToInt32(e.Node.Parent.Tag);
			AdamInformation tmpAdamInfo = (AdamInformation)m_adamList[iIndex];

			// The shared UDP object is reconnected to this IP for the ADAM_26200 series before the
			// Modbus socket, which is also a shared field used by other handlers here.
			m_adamUDP.Connect(AdamType.ADAM_26200, szIP, System.Net.Sockets.ProtocolType.Udp);
			
			Adam6000Type a6Type;
			// Port 502 is fixed here, unlike AfterSelect_ADAM250SubDeviceNode, which asks the
			// module for its port first.
			int iPort = 502;
			m_adamModbusSocket.AdamSeriesType = AdamType.ADAM_26200;
			m_adamModbusSocket.Connect(szIP, System.Net.Sockets.ProtocolType.Tcp, iPort);
			a6Type = Adam6000Type.ADAM_6217;

			form217AISetting = new Form217AISetting(ref this.statusStripMain, ref this.treeView1, iIndex, ref m_adamList, ref m_adamUDP, ref m_adamModbusSocket, a6Type, timeOutTemp, m_szLastModbusXml);
			SetActiveForm(form217AISetting);
		}

		/// <summary>
		/// Same as the 217 handler but for the ADAM_200 series, with the type fixed to ADAM_217PN
		/// and Form217pnSetting as the page.
		/// </summary>
		private void AfterSelect_ADAM217pnSubDeviceNode(TreeViewEventArgs e, string szIP, int[] timeOutTemp)
		{
			int iIndex = Convert.ToInt32(e.Node.Parent.Tag);
			AdamInformation tmpAdamInfo = (AdamInformation)m_adamList[iIndex];

			m_adamUDP.Connect(AdamType.ADAM_200, szIP, System.Net.Sockets.ProtocolType.Udp);
			
			Adam200Type a200Type;
			int iPort = 502;
			m_adamModbusSocket.AdamSeriesType = AdamType.ADAM_200;
			m_adamModbusSocket.Connect(szIP, System.Net.Sockets.ProtocolType.Tcp, iPort);
			a200Type = Adam200Type.ADAM_217PN;

			frm217pnSetting = new Form217pnSetting(ref this.statusStripMain, ref this.treeView1, iIndex, ref m_adamList, ref m_adamUDP, ref m_adamModbusSocket, a200Type, 
				timeOutTemp, m_szLastModbusXml);
			SetActiveForm(frm217pnSetting);
		}

		/// <summary>
		/// Like the 217PN handler, but the Modbus TCP port is read from the module over UDP first,
		/// and the page is Form250pnSetting for ADAM_250PN.
		/// </summary>
		private void AfterSelect_ADAM250SubDeviceNode(TreeViewEventArgs e, string szIP, int[] timeOutTemp)
		{
			int iIndex = Convert.ToInt32(e.Node.Parent.Tag);
			AdamInformation tmpAdamInfo = (AdamInformation)m_adamList[iIndex];

			m_adamUDP.Connect(AdamType.ADAM_200, szIP, System.Net.Sockets.ProtocolType.Udp);
			
			Adam200Type a200Type;
			int iPort = 0;
			// When GetModbusTcpPort returns false, its out value is discarded and 502 is used; for
			// example, a failed read connects on 502.
			if (!m_adamUDP.Configuration().GetModbusTcpPort(out iPort))
			{
				iPort = 502;
			}
			m_adamModbusSocket.AdamSeriesType = AdamType.ADAM_200;
			m_adamModbusSocket.Connect(szIP, System.Net.Sockets.ProtocolType.Tcp, iPort);
			a200Type = Adam200Type.ADAM_250PN;

			frm250pnSetting = new Form250pnSetting(ref this.statusStripMain, ref this.treeView1, iIndex, ref m_adamList, ref m_adamUDP, ref m_adamModbusSocket, a200Type, 
				timeOutTemp, m_szLastModbusXml);
			SetActiveForm(frm250pnSetting);
		}

		/// <summary>
		/// Builds the children for the device families checked below and opens
		/// FormAdamTCPLocalSimple. A DeviceID first byte of 5 adds children only for the
		/// HardwareType pair 0x41/0x00, with a GCL child when ChkFwSupEx reports 3.002 support.
		/// DeviceID 0x02/0x50 or 0x02/0x17 adds one name child. Other IDs get no children but still
		/// open the form.
		/// </summary>
		private void AfterSelect_ADAM500_ADAM200Device(TreeNode selectedNode, ref System.Collections.ArrayList i_adamList, int iIndex, bool bShowOther,
														int[] iTimeOutParameters)
		{
			string szModule;
			AdamInformation tmpAdamInfo = null;

			tmpAdamInfo = (AdamInformation)(i_adamList[iIndex]);
			selectedNode.Nodes.Clear();
			
			if (m_adamUDP.Configuration().GetModuleName(out szModule)) 
			{
				if ((tmpAdamInfo.DeviceID[0] == 5))
				{
					if (((tmpAdamInfo.HardwareType[0] == 0x41 && tmpAdamInfo.HardwareType[1] == 0x00)))//ADAM-2017Z
					{
						this.treeView1.BeginUpdate();
						// Leading '0' characters are stripped before the trailing CR, LF and NUL;
						// for example "00X\r\0" becomes "X" before the display-name lookup.
						szModule = szModule.TrimStart(new char[] { '0' });
						szModule = szModule.TrimEnd(new char[] { '\r', '\n', '\0' });
						szModule = UtClass.GetModuleDisplayName(szModule);
						TreeNode configNode = new TreeNode(szModule);
						configNode.ImageIndex = 88;
						configNode.SelectedImageIndex = 89;
						configNode.Tag = 0;
						selectedNode.Nodes.Add(configNode);
						// ChkFwSupEx must return exactly 1 for the GCL child to appear.
						if (UtClass.ChkFwSupEx(ref m_adamUDP, 3.002f) == 1)
						{
							configNode = new TreeNode(szModule + " GCL");
							configNode.ImageIndex = configNode.SelectedImageIndex = 32;
							configNode.Tag = 1;
							selectedNode.Nodes.Add(configNode);
						}
						
						selectedNode.Expand();
						this.treeView1.EndUpdate();
					}
				}
				else if ((tmpAdamInfo.DeviceID[0] == 0x02 && tmpAdamInfo.DeviceID[1] == 0x50) || (tmpAdamInfo.DeviceID[0] == 0x02 && tmpAdamInfo.DeviceID[1] == 0x17))
				{
					this.treeView1.BeginUpdate();
					szModule = szModule.TrimStart(new char[] { '0' });
					szModule = szModule.TrimEnd(new char[] { '\r', '\n', '\0' });
					szModule = UtClass.GetModuleDisplayName(szModule);
					TreeNode configNode = new TreeNode(szModule);
					configNode.ImageIndex = 90;
					configNode.SelectedImageIndex = 91;
					configNode.Tag = 0;
					selectedNode.Nodes.Add(configNode);
					
					selectedNode.Expand();
					this.treeView1.EndUpdate();
				}
			
				formAdamTCPLocalSimple = new FormAdamTCPLocalSimple();
				formAdamTCPLocalSimple.NetworkSettingChanged += new FormAdamTCPLocalSimple.EventHandler_NetworkSettingChanged(CallBack_AdamTCPLocal2_NetworkSettingChanged);
				// Here SetTlsServer runs before ReInitialize, while FormAdamTCPLocal2 gets it
				// afterwards. This success path has no CheckAccessControl or bShowOther handling.
				formAdamTCPLocalSimple.SetTlsServer(ref m_tlsServer);
			
				formAdamTCPLocalSimple.ReInitialize(ref this.statusStripMain, 
					ref this.treeView1, 
					iIndex, 
					ref i_adamList, 
					ref m_adamUDP, 
					iTimeOutParameters
					);
			
				SetActiveForm(formAdamTCPLocalSimple);
			}
			else 
			{
				System.Windows.Forms.MessageBox.Show("Connect module failed! Please check subnet mask or IP address.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				if (bShowOther) 
				{
					frmAdamTCPOther = new FormAdamTCPOther();
					frmAdamTCPOther.ReInitialize(ref this.statusStripMain, 
						ref this.treeView1, 
						iIndex, 
						ref i_adamList, 
						ref m_adamUDP, 
						iTimeOutParameters
						);
					SetActiveForm(frmAdamTCPOther);
				}
			}
		}

		/// <summary>
		/// Runs when a child of an ADAM-6200 family device is selected. Three checks must pass in
		/// order before Modbus is touched: the TLS password validation, CheckAccessControl and
		/// RefreshModbusTable; the first failure returns without opening a form. The method then
		/// connects Modbus TCP and dispatches on the child's ImageIndex. Images other than 50 and
		/// 32 fall through with the socket connected but nothing shown.
		/// </summary>
		private void AfterSelect_Adam6200FamilySubDeviceNode(TreeViewEventArgs e, string szIP, int[] timeOutTemp)
		{
			int iIndex = Convert.ToInt32(e.Node.Parent.Tag);
			AdamInformation tmpAdamInfo = null;
			tmpAdamInfo = (AdamInformation)(m_adamList[iIndex]);

			// check validation                
			Advantech.AdamForm.TlsSecurityMode tlsSettingMode = TlsSecurityMode.TlsSecurityModeDisable;
			// When the TLS mode cannot be read from the module, validation proceeds as if TLS were
			// disabled.
			if (!UtPasswordUtility.GetTlsSecurityModeEnable(ref m_adamUDP, out tlsSettingMode))
			{
				tlsSettingMode = TlsSecurityMode.TlsSecurityModeDisable; // set defalut value as TlsSecuirtyModeDisable
			}
			// m_szSuperPwd is passed as the preset password. tmpAdamInfo is passed by ref, so any
			// reassignment by the validator changes this local only, not the ArrayList slot.
			if (!UtPasswordUtility.ValidatePasswordWithPreSetValue(ref m_tlsServer, szIP, m_adamUDP.AdamSeriesType, ref tmpAdamInfo,
																	tlsSettingMode, 
																	m_szSuperPwd))
			{
				System.Windows.Forms.MessageBox.Show(UtPasswordUtility.GetLastErrorMessage(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			
			if (!CheckAccessControl())
			{
				return;
			}
			
			// When RefreshModbusTable fails, the method stops before any Modbus connection is
			// made.
			if (!RefreshModbusTable())
			{
				return;
			}

			// Connect to Modbus port
			int iPort = 0;
			// Same port fallback as the 250 handler: a failed read uses 502.
			if (!m_adamUDP.Configuration().GetModbusTcpPort(out iPort))
			{
				iPort = 502;
			}
			m_adamModbusSocket.AdamSeriesType = AdamType.ADAM_26200;
			m_adamModbusSocket.Connect(szIP, System.Net.Sockets.ProtocolType.Tcp, iPort);
			
			// The module type is recovered from the text of the parent's first child, the name
			// node built by the device handler. When the parent's image is 74, a numeric value of
			// 6266 is promoted to ADAM_16266.
			Adam6000Type a6Type = Advantech.AdamForm.UtClass.GetAdam6000Type(e.Node.Parent.Nodes[0].Text);
			if ((int)a6Type == 6266 && e.Node.Parent.ImageIndex == 74)//ADAM-6266P
			{
				a6Type = Adam6000Type.ADAM_16266;
			}
			// Image 50 marks the name node from AfterSelect_ADAM6200Device and image 32 its GCL
			// node; each branch hands the resolved a6Type to its page builder.
			if (e.Node.ImageIndex == 50)
			{
				AfterSelect_ADAM6200DeviceSub(a6Type, e.Node, ref m_adamList, iIndex, timeOutTemp);
				return;
			}
			else if (e.Node.ImageIndex == 32)
			{
				AfterSelect_ADAM6200GCL(a6Type, e.Node, ref m_adamList, iIndex, timeOutTemp);
				return;
			}
		}

		/// <summary>
		/// Secure-mode counterpart of the 6200 sub-node handler. It recovers the type the same way,
		/// checks the session, reads the profile settings once over REST and passes them on when
		/// the child has image 92. A failed profile read stops with an error box; an invalid
		/// session removes the session entry instead.
		/// </summary>
		private void AfterSelect_Adam6000SecureSubDeviceNode(TreeViewEventArgs e, string szIP, int[] timeOutTemp)
		{
			int iIndex = Convert.ToInt32(e.Node.Parent.Tag);
			AdamInformation tmpAdamInfo = null;
			tmpAdamInfo = (AdamInformation)(m_adamList[iIndex]);
			Adam6000Type a6Type = Advantech.AdamForm.UtClass.GetAdam6000Type(e.Node.Parent.Nodes[0].Text);
			if ((int)a6Type == 6266 && e.Node.Parent.ImageIndex == 74)//ADAM-6266P
			{
				a6Type = Adam6000Type.ADAM_16266;
			}

			// Get mac address & IP
			string szMacAddress = BitConverter.ToString(tmpAdamInfo.Mac).Replace("-", ":");
			string szIpAddress = string.Format("{0}.{1}.{2}.{3}", tmpAdamInfo.IP[0], tmpAdamInfo.IP[1], tmpAdamInfo.IP[2], tmpAdamInfo.IP[3]);

			// Get session info
			DeviceSession sessionInfo = SecureModeGetDeviceSession(szMacAddress, szIpAddress);
			if (sessionInfo != null && sessionInfo.IsValid)
			{
				JsonProfile profileSetting = null;
				// Profile settings are read here through the session's RestfulClient and handed to
				// AfterSelect_ADAM6000SecureDeviceSub as an argument.
				if (!sessionInfo.RestfulClient.Sensor.GetProfileSettings(out profileSetting))
				{
					System.Windows.Forms.MessageBox.Show("Get Profile Settings failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				// Image 92 is the name node built by AfterSelect_ADAM6000SecureDevice; other
				// images do nothing.
				if (e.Node.ImageIndex == 92)
				{
					AfterSelect_ADAM6000SecureDeviceSub(szMacAddress, a6Type, e.Node, ref m_adamList, iIndex, timeOutTemp, profileSetting);
					return;
				}
			}
			else
			{
				m_sessionManager.RemoveSession(szMacAddress);
			}
		}

		/// <summary>
		/// Reruns the tree selection handler for the device node that has this MAC, so the page is
		/// rebuilt for the current session state. The handler is called directly, which does not
		/// change the tree's SelectedNode; nothing happens when no node matches.
		/// </summary>
		void CallBack_SecureModeSwitchToLogoutState(string macAddress)
		{
			TreeNode selectedNode = FindDeviceNodeByMacAddress(macAddress);
			if (selectedNode != null)
			{
				treeView1_AfterSelect(this.treeView1, new TreeViewEventArgs(selectedNode));
			}
		}
		
		/// <summary>
		/// Opens the settings page for one channel of an ADAM-6000 module. The analog types get
		/// FormAlarmSetting, the listed digital types split on the channel number, and unlisted
		/// types open nothing.
		/// </summary>
		private void AfterSelect_ADAM6000Channel(Adam6000Type a6type, int iCh, int iScanInterval)
		{
			switch (a6type) 
			{
				case (Adam6000Type.ADAM_6015):
				case (Adam6000Type.ADAM_6017):
				case (Adam6000Type.ADAM_6018):
				case (Adam6000Type.ADAM_16018):
					frmAlarmSetting = new FormAlarmSetting(ref this.statusStripMain,
															ref this.m_adamUDP,
															ref this.m_adamModbusSocket,
															iCh,
															a6type,
															iScanInterval);
					SetActiveForm(frmAlarmSetting);
					break;
				case (Adam6000Type.ADAM_6050):
				case (Adam6000Type.ADAM_6051):
				case (Adam6000Type.ADAM_6052):
				case (Adam6000Type.ADAM_6055):
				case (Adam6000Type.ADAM_6060):
				case (Adam6000Type.ADAM_6066):
				case (Adam6000Type.ADAM_26050):
				case (Adam6000Type.ADAM_26051):
				case (Adam6000Type.ADAM_26060):
					// Channel numbers 100 to 199 are treated as DO channels and the rest as DI or
					// counter channels; for example, iCh 105 opens FormDOSetting, while 12 or 200
					// open FormDICounterSetting.
					if (iCh < 100 || iCh >= 200) 
					{
						frmDICounterSetting = new FormDICounterSetting(ref this.statusStripMain, 
																		ref this.m_adamUDP,
																		ref this.m_adamModbusSocket,
																		iCh,
																		a6type, 
																		iScanInterval);
						SetActiveForm(frmDICounterSetting);
					}
					else
					{
						frmDOSetting = new FormDOSetting(ref this.statusStripMain, 
															ref this.m_adamUDP,
															ref this.m_adamModbusSocket,
															iCh,
															a6type, 
															iScanInterval);
						SetActiveForm(frmDOSetting);
					}
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Same dispatch as AfterSelect_ADAM6000Channel, but each form also gets m_szLastModbusXml,
		/// and the analog types use Form62XXAlarmSetting. ADAM_6055 and the 26xxx types are not
		/// listed, so they open nothing here.
		/// </summary>
		private void AfterSelect_ADAM6000Channel2(Adam6000Type a6type, int iCh, int iScanInterval)
		{
			switch (a6type)
			{
				case (Adam6000Type.ADAM_6015):
				case (Adam6000Type.ADAM_6017):
				case (Adam6000Type.ADAM_6018):
				case (Adam6000Type.ADAM_16018):
				    frm62XXAlarmSetting = new Form62XXAlarmSetting(ref this.statusStripMain,
															ref this.m_adamUDP,
															ref this.m_adamModbusSocket,
															iCh,
															a6type,
															iScanInterval, m_szLastModbusXml);
					SetActiveForm(frm62XXAlarmSetting);
					break;
				case (Adam6000Type.ADAM_6050):
				case (Adam6000Type.ADAM_6051):
				case (Adam6000Type.ADAM_6052):
				case (Adam6000Type.ADAM_6060):
				case (Adam6000Type.ADAM_6066):
					if (iCh < 100 || iCh >= 200)
					{
						frmDICounterSetting = new FormDICounterSetting(ref this.statusStripMain,
																		ref this.m_adamUDP,
																		ref this.m_adamModbusSocket,
																		iCh,
																		a6type,
																		iScanInterval, m_szLastModbusXml);
						SetActiveForm(frmDICounterSetting);
					}
					else
					{
						frmDOSetting = new FormDOSetting(ref this.statusStripMain,
															ref this.m_adamUDP,
															ref this.m_adamModbusSocket,
															iCh,
															a6type,
															iScanInterval, m_szLastModbusXml);
						SetActiveForm(frmDOSetting);
					}
					break;
				default:
					break;
			}
		}
		
		/// <summary>
		/// Channel dispatch for the ADAM-6200 family. The listed digital types use the 62XX
		/// DI/counter and DO forms with the same 100-199 DO band, and ADAM_6217 and ADAM_6218 open
		/// the 62XX alarm page.
		/// </summary>
		private void AfterSelect_ADAM6200Channel(Adam6000Type a6type, int iCh, int iScanInterval)
		{
			switch (a6type)
			{
				case (Adam6000Type.ADAM_6250):
				case (Adam6000Type.ADAM_6251):
				case (Adam6000Type.ADAM_6256):
				case (Adam6000Type.ADAM_6260):
				case (Adam6000Type.ADAM_6265):
				case (Adam6000Type.ADAM_16266):
				case (Adam6000Type.ADAM_16268):
				case (Adam6000Type.ADAM_6266):
				case (Adam6000Type.ADAM_2501):
					if (iCh < 100 || iCh >= 200)
					{
						frm62XXDICounterSetting = new Form62XXDICounterSetting(ref this.statusStripMain,
																		ref this.m_adamUDP,
																		ref this.m_adamModbusSocket,
																		iCh,
																		a6type,
																		iScanInterval,m_szLastModbusXml);
						SetActiveForm(frm62XXDICounterSetting);
					}
					else
					{
						frm62XXDOSetting = new Form62XXDOSetting(ref this.statusStripMain,
															ref this.m_adamUDP,
															ref this.m_adamModbusSocket,
															iCh,
															a6type,
															iScanInterval, m_szLastModbusXml);
						SetActiveForm(frm62XXDOSetting);
					}
					break;
				case (Adam6000Type.ADAM_6217):
				case (Adam6000Type.ADAM_6218):
					frm62XXAlarmSetting = new Form62XXAlarmSetting(ref this.statusStripMain,
															ref this.m_adamUDP,
															ref this.m_adamModbusSocket,
															iCh,
															a6type,
															iScanInterval, m_szLastModbusXml);
					SetActiveForm(frm62XXAlarmSetting);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Secure-mode channel dispatch. It finds the session from the device record at iIndex and
		/// reads the profile settings. For the listed digital types, it then creates a view plus a
		/// presenter that holds the session manager, MAC, profile and channel. The analog cases
		/// break without opening a page.
		/// </summary>
		private void AfterSelect_ADAM6000SecureChannel(Adam6000Type a6type, int iCh, int iScanInterval, int iIndex)
		{
			AdamInformation adamInfo = (AdamInformation)m_adamList[iIndex];

			// Get mac address & IP
			string szMacAddress = BitConverter.ToString(adamInfo.Mac).Replace("-", ":");
			string szIpAddress = string.Format("{0}.{1}.{2}.{3}", adamInfo.IP[0], adamInfo.IP[1], adamInfo.IP[2], adamInfo.IP[3]);

			// Get session info
			DeviceSession sessionInfo = SecureModeGetDeviceSession(szMacAddress, szIpAddress);
			if (sessionInfo != null && sessionInfo.IsValid)
			{
				JsonProfile profileSetting = null;
				if (!sessionInfo.RestfulClient.Sensor.GetProfileSettings(out profileSetting))
				{
					System.Windows.Forms.MessageBox.Show("Get Profile Settings failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				switch (a6type)
				{
					case (Adam6000Type.ADAM_6015):
					case (Adam6000Type.ADAM_6017):
					case (Adam6000Type.ADAM_6018):
					case (Adam6000Type.ADAM_16018):
                        break;
					
					case (Adam6000Type.ADAM_6050):
					case (Adam6000Type.ADAM_6051):
					case (Adam6000Type.ADAM_6052):
					case (Adam6000Type.ADAM_6060):
					case (Adam6000Type.ADAM_6066):
						// Same band as the non-secure pages: iCh 100 to 199 goes to the DO view
						// and any other value to the DI/counter view.
						if (iCh < 100 || iCh >= 200)
						{
							FormCloudDiCntChView formCloudDiCntChView = new FormCloudDiCntChView(a6type, ref this.statusStripMain, iCh, iScanInterval);
							SecureDiCntChPres secureDiCntChPres = new SecureDiCntChPres(a6type, formCloudDiCntChView, m_sessionManager, szMacAddress, profileSetting, iCh);
							// The presenter is reachable through the view's Tag, while the view
							// itself is what SetActiveForm receives.
							formCloudDiCntChView.Tag = secureDiCntChPres;
							SetActiveForm(formCloudDiCntChView);
						}
						else
						{
							FormCloudDoChView formCloudDoChView = new FormCloudDoChView(a6type, ref this.statusStripMain, iCh, iScanInterval);
							Dio.SecureDoChPres secureDoChPres = new Dio.SecureDoChPres(a6type, formCloudDoChView, m_sessionManager, szMacAddress, profileSetting, iCh);
							formCloudDoChView.Tag = secureDoChPres;
							SetActiveForm(formCloudDoChView);
						}
						break;
					default:
						break;
				}
			}
			else
			{
				// As in the other secure handlers, a missing or invalid session opens nothing and
				// removes the entry for this MAC.
				m_sessionManager.RemoveSession(szMacAddress);
			}
		}
	}	// public class FormMain : System.Windows.Forms.Form
}	// namespace AdamNET
