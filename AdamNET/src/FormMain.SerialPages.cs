/*
 * Routes selections in the device tree to the configuration page for serial modules, 5000-series
 * slots and channels, and LAN devices, and re-runs device searches after network changes. Each
 * AfterSelect method picks a page form by module type and builds it with the shared status strip,
 * tree view and communication object m_adamCom. It then hands the page to SetActiveForm, which
 * replaces the page currently shown. Some handlers first ask the device for slot or channel data
 * and rebuild the child nodes; each node's Tag holds a slot or channel index, and DO channels are
 * offset by 100, which the channel handlers read back. The ASCII and Modbus variants mostly differ
 * in the mode flag passed to the page, and the ASCII 500-series variant also fixes the baud rate
 * at 9600. The callbacks at the end clear the shared device lists, refill them through a search
 * dialog, choose the node to reselect, and refresh the menu and toolbar.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using System.Xml.Serialization;
using System.Reflection;
using System.Net.NetworkInformation;           // NetAddress
using System.Net.Sockets;                      // Socket

using Advantech.Adam;

using Advantech.Common;

using Advantech.ApaxForm;

using Advantech.WsnForm;

using Advantech.AmaxForm;

using Advantech.Cloud;

using Advantech.AdamForm;

using Advantech.IOUserCtl;

namespace AdamNET
{
	public partial class FormMain : System.Windows.Forms.Form
    {
		#region Page control function
		#region 4000 modules
		/// <summary>
		/// Opens the page for a 4000-series module reached over Modbus. Each branch passes the
		/// status strip, the tree, m_adamCom, the address, the type, the baud rate and the scan
		/// interval to the page, so a changed signature must be changed in every branch. If no type
		/// matches and the node text does not start with "0000HB", no page is built and the node is
		/// simply left without children.
		/// </summary>
		private void AfterSelect_ADAM4000DeviceMODBUS(Advantech.Adam.Adam4000Type a4type, TreeNode selectedNode, int iPort, int iAddr, int iScanInterval, int iBaudrate)
		{
			// Children are removed first because only the DIO branches add nodes back; without
			// this, selecting the same device again would stack a second set of counter channel
			// nodes.
			selectedNode.Nodes.Clear();
			
			if (a4type == Advantech.Adam.Adam4000Type.Adam_4015 || a4type == Advantech.Adam.Adam4000Type.Adam_4015T_MTCP)
			{
				frmAdam4015_15TMod = new Advantech.AdamForm.FormAdam4015_15TMod(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a4type, iBaudrate, iScanInterval);
                SetActiveForm(frmAdam4015_15TMod);
			}
			else if (a4type == Advantech.Adam.Adam4000Type.Adam_4017P_MTCP || a4type == Advantech.Adam.Adam4000Type.Adam_4018P_MTCP || a4type == Advantech.Adam.Adam4000Type.Adam_4019P_MTCP)
			{
				// One page class serves the 4017P, 4018P and 4019P, and also the 4117 and 4118
				// branches further down; the type argument is what differs between them.
				frmAdam4017P_18P_19PMod = new Advantech.AdamForm.FormAdam4017P_18P_19PMod(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a4type, iBaudrate, iScanInterval);
                SetActiveForm(frmAdam4017P_18P_19PMod);
			}
			else if(a4type == Advantech.Adam.Adam4000Type.Adam_4022T_MTCP)
			{
				frmAdam4022TMod = new Advantech.AdamForm.FormAdam4022TMod(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a4type, iBaudrate, iScanInterval);
                SetActiveForm(frmAdam4022TMod);
			}
			else if(a4type == Advantech.Adam.Adam4000Type.Adam_4024)
			{
				// The same 4024 page is also opened by the "0000HB" fallback at the end of this
				// method, with the type forced to Adam_4024.
				frmAdam4024Mod = new Advantech.AdamForm.FormAdam4024Mod(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a4type, iBaudrate, iScanInterval);
                SetActiveForm(frmAdam4024Mod);
			}
			else if(a4type == Advantech.Adam.Adam4000Type.Adam_4050 || 
					a4type == Advantech.Adam.Adam4000Type.Adam_4051 ||
					a4type == Advantech.Adam.Adam4000Type.Adam_4053 ||
					a4type == Advantech.Adam.Adam4000Type.Adam_4055 ||
					a4type == Advantech.Adam.Adam4000Type.Adam_4056S ||
					a4type == Advantech.Adam.Adam4000Type.Adam_4056SO ||
					a4type == Advantech.Adam.Adam4000Type.Adam_4060 ||
					a4type == Advantech.Adam.Adam4000Type.Adam_4068 ||
					a4type == Advantech.Adam.Adam4000Type.Adam_4069 ||
					a4type == Advantech.Adam.Adam4000Type.Adam_4062 ||
					a4type == Advantech.Adam.Adam4000Type.Adam_4064)
			{
				//20140821, for 4055, only FW version > 4.01, can create DI Couner sub-nodes.
				if (a4type == Advantech.Adam.Adam4000Type.Adam_4055 && Advantech.AdamForm.UtClass.ModbusChkFwSup(ref m_adamCom, iAddr, 4.01f) == 1)//20150120: for adam-4055
				{
					// For the 4055, counter channel nodes are added only when ModbusChkFwSup
					// returns exactly 1 for the 4.01 threshold; any other return still opens the
					// DIO page, but the node gets no children.
					CreateDIOCounterChannelNodes(a4type, selectedNode);
				}

				frmAdam40XXDIOMod = new Advantech.AdamForm.FormAdam40XXDIOMod(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a4type, iBaudrate, iScanInterval);
                SetActiveForm(frmAdam40XXDIOMod);
			}
			else if(a4type == Advantech.Adam.Adam4000Type.Adam_4080 || a4type == Advantech.Adam.Adam4000Type.Adam_4080_ESSP4)	//20140211, for Adam-4080
			{
				// Both 4080 variants share one page; the type passed in is the only difference.
				frmAdam4080Mod = new Advantech.AdamForm.FormAdam4080Mod(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a4type, iBaudrate, iScanInterval);
                SetActiveForm(frmAdam4080Mod);
			}
			else if(a4type == Advantech.Adam.Adam4000Type.Adam_4150 || a4type == Advantech.Adam.Adam4000Type.Adam_4168)
			{
				//20140821, for 4150
				CreateDIOCounterChannelNodes(a4type, selectedNode);
				// Only the 4150 and 4168 get the constructor with the extra true argument, and
				// they always get counter channel nodes, unlike the other DIO types above.
				frmAdam40XXDIOMod = new Advantech.AdamForm.FormAdam40XXDIOMod(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a4type, iBaudrate, iScanInterval, true);
                SetActiveForm(frmAdam40XXDIOMod);
			}
			else if(a4type == Advantech.Adam.Adam4000Type.Adam_4115 || a4type == Advantech.Adam.Adam4000Type.Adam_5115_MTCP)
			{
				// Adam_5115_MTCP is a member of the 4000 type enum and shares the 4115 page.
				frmAdam4115Mod = new Advantech.AdamForm.FormAdam4115Mod(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a4type, iBaudrate, iScanInterval);
                SetActiveForm(frmAdam4115Mod);
			}
			else if(a4type == Advantech.Adam.Adam4000Type.Adam_4117)
			{
				// The 4117 and the 4118 below both reuse the 4017P/18P/19P page and differ only in
				// the type passed.
				frmAdam4017P_18P_19PMod = new Advantech.AdamForm.FormAdam4017P_18P_19PMod(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a4type, iBaudrate, iScanInterval);
                SetActiveForm(frmAdam4017P_18P_19PMod);
			}
			else if (a4type == Advantech.Adam.Adam4000Type.Adam_4118)
			{
				frmAdam4017P_18P_19PMod = new Advantech.AdamForm.FormAdam4017P_18P_19PMod(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a4type, iBaudrate, iScanInterval);
                SetActiveForm(frmAdam4017P_18P_19PMod);

			}
			else if (a4type == Advantech.Adam.Adam4000Type.Adam_4021)
			{
				// The 4021 has its own page, built with the same argument list as the others.
				frmAdam4021Mod = new Advantech.AdamForm.FormAdam4021Mod(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a4type, iBaudrate, iScanInterval);
                SetActiveForm(frmAdam4021Mod);
			}
			else if (selectedNode.Text.StartsWith("0000HB"))
			{
				// This fallback tests the node label instead of the type and runs only when no
				// type branch matched. A label starting with "0000HB" opens the 4024 page with the
				// type forced to Adam_4024, and ModuleName is then set to that prefix after
				// construction.
				frmAdam4024Mod = new Advantech.AdamForm.FormAdam4024Mod(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, Advantech.Adam.Adam4000Type.Adam_4024, iBaudrate, iScanInterval);
				frmAdam4024Mod.ModuleName = "0000HB";
                SetActiveForm(frmAdam4024Mod);
			}
		}
		#endregion
		#region 500 devices
		/// <summary>
		/// Opens the page for a 500-series module over Modbus, using the baud rate the caller
		/// supplies. iPort is not read. A type that matches no branch shows nothing, unlike the
		/// ASCII dispatch further down, which shows a not-supported message.
		/// </summary>
		private void AfterSelect_ADAM500DeviceMODBUS(Advantech.Adam.Adam500Type a500type, TreeNode selectedNode, int iPort, int iAddr, int iScanInterval, int iBaudrate)
		{
			// Children are cleared first, and no branch in this method adds any back, so a
			// 500-series node never keeps child nodes after it is selected.
			selectedNode.Nodes.Clear();
			if(a500type == Advantech.Adam.Adam500Type.Adam_4500 ||
				a500type == Advantech.Adam.Adam500Type.Adam_4510 ||
				a500type == Advantech.Adam.Adam500Type.ADAM_4520 ||
				a500type == Advantech.Adam.Adam500Type.ADAM_4521)
			{
				// Four types share FormAdam418P. The "this." qualifier used in some branches
				// refers to the same fields as the unqualified names.
				this.frmAdam418P = new Advantech.AdamForm.FormAdam418P(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a500type, iBaudrate, iScanInterval);
                this.SetActiveForm(this.frmAdam418P);
			}
            else if (a500type == Advantech.Adam.Adam500Type.Adam_4560 ||
                a500type == Advantech.Adam.Adam500Type.Adam_4561 ||
                   a500type == Advantech.Adam.Adam500Type.Adam_4530_120)
            {
                // The 4560, 4561 and 4530_120 share the FormAdam418PW page.
                this.frmAdam418PW = new Advantech.AdamForm.FormAdam418PW(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a500type, iBaudrate, iScanInterval);
                this.SetActiveForm(this.frmAdam418PW);
            }
			else if(a500type == Advantech.Adam.Adam500Type.Adam_P4550_120)  //20160304
			{
				// Adam_P4550_120 has its own branch but builds the same FormAdam418PW page as the
				// three types above, stored in the same field.
				this.frmAdam418PW = new Advantech.AdamForm.FormAdam418PW(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a500type, iBaudrate, iScanInterval);
                this.SetActiveForm(this.frmAdam418PW);
			}
			else if(a500type == Advantech.Adam.Adam500Type.Adam_4530)
			{
				frmAdam4530 = new Advantech.AdamForm.FormAdam4530(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a500type, iBaudrate, iScanInterval);
                SetActiveForm(frmAdam4530);
			}
			else if(a500type == Advantech.Adam.Adam500Type.Adam_4552)
			{
				frmAdam4552 = new Advantech.AdamForm.FormAdam4552(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a500type, iBaudrate, iScanInterval);
                SetActiveForm(frmAdam4552);
			}
			else if(a500type == Advantech.Adam.Adam500Type.Adam_4570)
			{
				frmAdam4570 = new Advantech.AdamForm.FormAdam4570(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a500type, iBaudrate, iScanInterval);
                SetActiveForm(frmAdam4570);
			}
			else if(a500type == Advantech.Adam.Adam500Type.Adam_4572)
			{
				frmAdam4572 = new Advantech.AdamForm.FormAdam4572(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a500type, iBaudrate, iScanInterval);
                SetActiveForm(frmAdam4572);
			}
			else if(a500type == Advantech.Adam.Adam500Type.Adam_4574)
			{
				frmAdam4574 = new Advantech.AdamForm.FormAdam4574(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a500type, iBaudrate, iScanInterval);
                SetActiveForm(frmAdam4574);
			}
			else if(a500type == Advantech.Adam.Adam500Type.Adam_4520I)
			{
				frmAdam4502I = new Advantech.AdamForm.FormAdam4502I(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a500type, iBaudrate, iScanInterval);
                SetActiveForm(frmAdam4502I);
			}
			else if(a500type == Advantech.Adam.Adam500Type.Adam_5511
				 || a500type == Advantech.Adam.Adam500Type.Adam_5510)
			{
				// The 5511 and 5510 share one page, and the type argument tells them apart.
				frmAdam5511_10 = new Advantech.AdamForm.FormAdam5511_5510(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a500type, iBaudrate, iScanInterval);
                SetActiveForm(frmAdam5511_10);
			}
			else if(a500type == Advantech.Adam.Adam500Type.Adam_4513)
			{
				frmAdam4513 = new Advantech.AdamForm.FormAdam4513(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a500type, iBaudrate, iScanInterval);
                SetActiveForm(frmAdam4513);
			}
			else if(a500type == Advantech.Adam.Adam500Type.Adam_5512
				 || a500type == Advantech.Adam.Adam500Type.Adam_5513)
			{
				frmAdam5512_13 = new Advantech.AdamForm.FormAdam5512_5513(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a500type, iBaudrate, iScanInterval);
                SetActiveForm(frmAdam5512_13);
			}
			else if(a500type == Advantech.Adam.Adam500Type.Adam_4513_034)
			{
				frmAdam4513_034 = new Advantech.AdamForm.FormAdam4513_034(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a500type, iBaudrate, iScanInterval);
                SetActiveForm(frmAdam4513_034);
			}
			else if(a500type == Advantech.Adam.Adam500Type.Adam_5514
				 || a500type == Advantech.Adam.Adam500Type.Adam_5520
				 || a500type == Advantech.Adam.Adam500Type.Adam_5520M
				 || a500type == Advantech.Adam.Adam500Type.Adam_5521
                 || a500type == Advantech.Adam.Adam500Type.Adam_5521M
                 || a500type == Advantech.Adam.Adam500Type.Adam_5540 
                 || a500type == Advantech.Adam.Adam500Type.Adam_5541
                 || a500type == Advantech.Adam.Adam500Type.Adam_5542)
			{
				// Eight types share this page. The ASCII dispatch further down lists the same
				// eight types, so both lists must be changed together.
				frmAdam5514_20 = new Advantech.AdamForm.FormAdam5514_5520_40(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a500type, iBaudrate, iScanInterval);
                SetActiveForm(frmAdam5514_20);
			}
			else if(a500type == Advantech.Adam.Adam500Type.Adam_4521I)
			{
				frmAdam4521I = new Advantech.AdamForm.FormAdam4521I(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a500type, iBaudrate, iScanInterval);
                SetActiveForm(frmAdam4521I);
			}
			else if(a500type == Advantech.Adam.Adam500Type.Adam_4541)
			{
				frmAdam4541 = new Advantech.AdamForm.FormAdam4541(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a500type, iBaudrate, iScanInterval);
                SetActiveForm(frmAdam4541);
			}
			else if(a500type == Advantech.Adam.Adam500Type.Adam_4542
				 || a500type == Advantech.Adam.Adam500Type.Adam_4542_R)	//20140903, add 'Adam-4542-R'
			{
				// The 4542 page takes a flag between the address and the type: false for the plain
				// 4542 and true for the -R variant. Every other argument is the same.
				if(a500type == Advantech.Adam.Adam500Type.Adam_4542)
					frmAdam4542 = new Advantech.AdamForm.FormAdam4542(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, false, a500type, iBaudrate, iScanInterval);
				else
					frmAdam4542 = new Advantech.AdamForm.FormAdam4542(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, true, a500type, iBaudrate, iScanInterval);
                SetActiveForm(frmAdam4542);
			}
			else if(a500type == Advantech.Adam.Adam500Type.Adam_4543)
			{
				frmAdam4543 = new Advantech.AdamForm.FormAdam4543(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a500type, iBaudrate, iScanInterval);
                SetActiveForm(frmAdam4543);
			}
			else if(a500type == Advantech.Adam.Adam500Type.Adam_4544)
			{
				frmAdam4544 = new Advantech.AdamForm.FormAdam4544(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a500type, iBaudrate, iScanInterval);
                SetActiveForm(frmAdam4544);
			}
			else if(a500type == Advantech.Adam.Adam500Type.Adam_4550)
			{
				this.frmAdam550 = new Advantech.AdamForm.FormAdam550(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a500type, iBaudrate, iScanInterval);
                this.SetActiveForm(this.frmAdam550);
			}
            else if (a500type == Advantech.Adam.Adam500Type.Adam_4573)
            {
                this.frmAdam573 = new Advantech.AdamForm.FormAdam573(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a500type, iBaudrate, iScanInterval);
                this.SetActiveForm(this.frmAdam573);
            }
			else if(a500type == Advantech.Adam.Adam500Type.Adam_4550_232 ||
					a500type == Advantech.Adam.Adam500Type.Adam_4550_485 ||
					a500type == Advantech.Adam.Adam500Type.Adam_4520_I232 ||
					a500type == Advantech.Adam.Adam500Type.Adam_4520_I485)
			{
				// Two 4550 and two 4520 interface variants share one page.
				frmAdam4550_I232 = new Advantech.AdamForm.FormAdam4550_I232(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a500type, iBaudrate, iScanInterval);
                SetActiveForm(frmAdam4550_I232);
			}
			else if(a500type == Advantech.Adam.Adam500Type.Adam_5510EX)
			{
				frmAdam5510EX = new Advantech.AdamForm.FormAdam5510EX(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a500type, iBaudrate, iScanInterval);
                SetActiveForm(frmAdam5510EX);
			}
			else if(a500type == Advantech.Adam.Adam500Type.Adam_518 ||
					a500type == Advantech.Adam.Adam500Type.Adam_515)//20150803, add 'Adam-515'
			{
				// Adam_515 shares the 518 Modbus page. In the ASCII dispatch only Adam_518 is
				// matched, and it uses a different form class.
				frmAdam518Mod = new Advantech.AdamForm.FormAdam518Mod(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a500type, iBaudrate, iScanInterval);
                SetActiveForm(frmAdam518Mod);
			}
		}
		#endregion
		#region 5000 devices
		/// <summary>
		/// Builds slot nodes for a 5000 backplane over ASCII and then opens the base-unit page.
		/// GetSlotInfo gives one string per slot, and an empty string produces no node. The loop
		/// index still counts every slot, so labels keep the physical slot numbers:
		/// {"5017","","5051"} yields "5017(S0)" and "5051(S2)". If GetSlotInfo fails, only an error
		/// box is shown and the node stays empty.
		/// </summary>
		private void AfterSelect_ADAM5000DeviceASCII(TreeNode selectedNode, int iAddr)
		{
			selectedNode.Nodes.Clear();
			string[] strSlots;
			if(m_adamCom.Configuration(iAddr).GetSlotInfo(out strSlots))
			{
				// Updates are batched so the tree repaints once, after all slot nodes are added
				// and the node is expanded.
				this.treeView1.BeginUpdate();
				for(int i = 0; i < strSlots.Length; i++)
				{
					if(strSlots[i].Length > 0)
					{
						// For unrecognized module, use m_adamCom.AnalogInput(iAddr).GetUnknownModuleName() to get module name (ex: AI-xxxx, AO-xxxx, DI-xxxx, DO-xxxx)
						if (strSlots[i] == "5000AI" || strSlots[i] == "5000AO" || strSlots[i] == "5000DI" || strSlots[i] == "5000DO")
						{
							m_adamCom.AnalogInput(iAddr).GetUnknownModuleName(i, out strSlots[i]);
							strSlots[i] = ChangeUnknownNameForTree(strSlots[i]);
						}

						TreeNode ti = new TreeNode(strSlots[i] + "(S" + i.ToString() + ")");
						ti.ImageIndex = (int)ImageIndex.Module;
						ti.SelectedImageIndex = (int)ImageIndex.Module;
						// Tag keeps the slot index as an int, separate from the label, so the
						// number is available without parsing text such as "(S2)".
						ti.Tag = i;
						selectedNode.Nodes.Add(ti);
					}
				}
				selectedNode.Expand();
				this.treeView1.EndUpdate();

				Advantech.Adam.Adam5000Type a5type = Advantech.Adam.Adam5000Type.ADAM_5000;
				// The slot count alone sets the base type: exactly 4 entries gives ADAM_5000, and
				// any other count, for example 8, gives ADAM_5000P.
				if (strSlots.Length == 4)
				{
					a5type = Advantech.Adam.Adam5000Type.ADAM_5000;
				}
				else
				{
					a5type = Advantech.Adam.Adam5000Type.ADAM_5000P;
				}
				// The final false puts the page in ASCII mode; the Modbus variant below passes
				// true.
				frmAdam5000 = new Advantech.AdamForm.FormAdam5000(ref statusStripMain, ref m_adamCom, iAddr, a5type, false);
				
                SetActiveForm(frmAdam5000);
			}
			else
			{
				MessageBox.Show("Get slot information failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}
		/// <summary>
		/// Builds slot nodes over Modbus. It reads one type byte per slot from holding registers at
		/// 10005 (count 4), maps each known code to a model label, and adds nodes as the ASCII
		/// variant does. It then reads two bytes at 10001 to choose ADAM_5000 or ADAM_5000P. If the
		/// first read fails, an error box is shown and the timeouts are left untouched.
		/// </summary>
		private void AfterSelect_ADAM5000DeviceMODBUS(TreeNode selectedNode, int iAddr)
		{
			byte[] bytes;
			string model_id = "";
			selectedNode.Nodes.Clear();
			if(this.m_adamCom.Modbus(iAddr).ReadHoldingRegs(10005, 4, out bytes))
			{
                /* 
                   20160831
                   To Modify timeout for reading id code through advantech protocol
                   Set ST = 1200 WT = 1200 DT = 0 RT = 1200 ET=0 
                 */
                int iOrigST, iOrigWT, iOrigDT, iOrigRT, iOrigET;
                // The five current timeout values are saved before shorter fixed ones are applied
                // for the per-slot name reads. They are restored only at the end of this success
                // branch, after the page has been built.
                m_adamCom.GetComPortTimeout(out iOrigST, out iOrigWT, out iOrigDT, out iOrigRT, out iOrigET);
                m_adamCom.SetComPortTimeout(1200, 1200, 0, 1200, 0);    

				// The array length follows the number of bytes returned, not the register count,
				// so every returned byte is treated as one slot.
				string[] strSlots = new string[bytes.Length];
				for(int i = 0; i < bytes.Length; i++)
				{
					// Each listed code maps to a fixed label; for example, byte 16 becomes "5050".
					// An unlisted code becomes an empty string, so that slot gets no node. Code 56
					// is the only case that asks the device for the module name.
					switch(bytes[i])
					{
						case 4:
                            strSlots[i] = "5017";
							break;
						case 5:
							strSlots[i] = "5018";
							break;
						case 56:
							byte[] bytes2;
							// Get module name
							if(m_adamCom.Modbus(iAddr).ReadAdvantechRegs(10001+(4*i), 4, out bytes2))
							{
								strSlots[i] = Encoding.ASCII.GetString(bytes2);
								// remove null string
								if(strSlots[i].IndexOf('\r') == -1)
									continue;
								strSlots[i] = strSlots[i].Substring(0, strSlots[i].IndexOf('\r'));
							}
							else
							{
								// A failed name read leaves the slot blank, so no node is created
								// for it.
								strSlots[i] = "";
							}
							break;
						case 24:
							strSlots[i] = "5024";
							break;
						case 16:
							strSlots[i] = "5050";
							break;
						case 17:
							strSlots[i] = "5051";
							break;
						case 21:
							strSlots[i] = "5055";
							break;
						case 18:
							strSlots[i] = "5056";
							break;
						case 19:
							strSlots[i] = "5068";
							break;
                        case 105:
                            strSlots[i] = "5069";
                            break;
						case 20:
							strSlots[i] = "5060";
							break;
						case 15:
							strSlots[i] = "5052";
							break;
						case 12:
                            strSlots[i] = "5017H";
							break;
						case 6:
                            strSlots[i] = "5080";
							break;
                        case 129:
                            strSlots[i] = "5081";
                            break;
						case 9:
                            strSlots[i] = "5013";//20140514, for 5013, the doc is wrong
							break;
						case 23:
                            strSlots[i] = "5017UH";
							break;
						default:
							strSlots[i] = "";
							break;
					}
				}
				// The node-building pass runs after all codes are mapped, so the tree is repainted
				// once.
				this.treeView1.BeginUpdate();
				for(int i = 0; i < strSlots.Length; i++)
				{
					if(strSlots[i].Length > 0)
					{
						// Labels use the array index, so the third byte produces "(S2)" even when
						// earlier slots were skipped.
						TreeNode ti = new TreeNode(strSlots[i]+"(S"+i.ToString()+")");
						ti.ImageIndex = (int)ImageIndex.Module;
						ti.SelectedImageIndex = (int)ImageIndex.Module;
						ti.Tag = i;
						selectedNode.Nodes.Add(ti);
					}
				}
				selectedNode.Expand();
				this.treeView1.EndUpdate();

				// The bytes array is reused for this second read. model_id becomes four uppercase
				// hex digits from its first two bytes: 0x54 and 0x85 give "5485", the only value
				// mapped to ADAM_5000. If the read fails, model_id stays empty and the base is
				// treated as ADAM_5000P.
				if(this.m_adamCom.Modbus(iAddr).ReadHoldingRegs(10001, 2, out bytes))
				{
					model_id = bytes[0].ToString("X02") + bytes[1].ToString("X02");
				}

				Advantech.Adam.Adam5000Type a5type;
				if(model_id == "5485")
					a5type = Advantech.Adam.Adam5000Type.ADAM_5000;
				else
					a5type = Advantech.Adam.Adam5000Type.ADAM_5000P;
				// The true argument puts the base page in Modbus mode.
				frmAdam5000 = new Advantech.AdamForm.FormAdam5000(ref statusStripMain, ref m_adamCom, iAddr, a5type, true);
				SetActiveForm(frmAdam5000);

                //20160831
                //To restore timeout which was spoiled by reading id code through advantech protocol
                m_adamCom.SetComPortTimeout(iOrigST, iOrigWT, iOrigDT, iOrigRT, iOrigET);
            }
			else
			{
				// This branch runs before any timeout is changed, so there is nothing to restore.
				MessageBox.Show("Get slot information failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}
		/// <summary>
		/// Opens the page for one 5000 slot over ASCII. Analog input, 5080 and 5081 slots first get
		/// channel child nodes whose Tag is the channel index. The 5024, DIO and 5069 slots get no
		/// channel nodes. Where a page takes a mode flag, it receives false for ASCII.
		/// </summary>
		private void AfterSelect_ADAM5000SlotASCII(Advantech.Adam.Adam5000Type a5type, TreeNode selectedNode, int iAddr, int iSlot, int iScanInterval)
		{
			selectedNode.Nodes.Clear();
			if(a5type == Advantech.Adam.Adam5000Type.Adam_5013 || a5type == Advantech.Adam.Adam5000Type.Adam_5017 || a5type == Advantech.Adam.Adam5000Type.Adam_5018)
			{
				// The node count comes from GetChannelTotal for the exact type, so adding a type
				// to this branch only needs the library to know its channel total.
				int iTotalCh = Advantech.Adam.AnalogInput.GetChannelTotal(a5type);
				this.treeView1.BeginUpdate();
				for(int i = 0; i < iTotalCh; i++)
				{
					TreeNode ti = new TreeNode("Ch-"+i.ToString());
					ti.ImageIndex = (int)ImageIndex.Channel;
					ti.SelectedImageIndex = (int)ImageIndex.Channel;
					ti.Tag = i;
					selectedNode.Nodes.Add(ti);
				}
				this.treeView1.EndUpdate();

				frmAdam5013_17_18 = new Advantech.AdamForm.FormAdam5013_17_18(ref statusStripMain, ref m_adamCom, iAddr, iSlot, a5type, iScanInterval, false);
                SetActiveForm(frmAdam5013_17_18);
			}
			else if(a5type == Advantech.Adam.Adam5000Type.Adam_5017P || a5type == Advantech.Adam.Adam5000Type.Adam_5017UH)
			{
				// The 5017P and 5017UH build the same "Ch-n" nodes as the branch above, but open a
				// different page.
				int iTotalCh = Advantech.Adam.AnalogInput.GetChannelTotal(a5type);
				this.treeView1.BeginUpdate();
				for(int i = 0; i < iTotalCh; i++)
				{
					TreeNode ti = new TreeNode("Ch-"+i.ToString());
					ti.ImageIndex = (int)ImageIndex.Channel;
					ti.SelectedImageIndex = (int)ImageIndex.Channel;
					ti.Tag = i;
					selectedNode.Nodes.Add(ti);
				}
				this.treeView1.EndUpdate();
			
				frmAdam5017H_17UH_18P = new Advantech.AdamForm.FormAdam5017H_17UH_18P(ref statusStripMain, ref m_adamCom, iAddr, iSlot, a5type, iScanInterval, false);
                SetActiveForm(frmAdam5017H_17UH_18P);
			}
			else if(a5type == Advantech.Adam.Adam5000Type.Adam_5024)
			{
				// The 5024 slot gets no channel nodes, so none of its channels can be selected in
				// the tree.
				frmAdam5024 = new Advantech.AdamForm.FormAdam5024(ref statusStripMain, ref m_adamCom, iAddr, iSlot, a5type, iScanInterval, false);
                SetActiveForm(frmAdam5024);
			}
			else if(a5type == Advantech.Adam.Adam5000Type.Adam_5050
				 || a5type == Advantech.Adam.Adam5000Type.Adam_5051
                 || a5type == Advantech.Adam.Adam5000Type.Adam_5052
				 || a5type == Advantech.Adam.Adam5000Type.Adam_5053
				 || a5type == Advantech.Adam.Adam5000Type.Adam_5055
				 || a5type == Advantech.Adam.Adam5000Type.Adam_5056
				 || a5type == Advantech.Adam.Adam5000Type.Adam_5060
				 || a5type == Advantech.Adam.Adam5000Type.Adam_5068)
			{
				frmAdam50XXDIO = new Advantech.AdamForm.FormAdam50XXDIO(ref statusStripMain, ref m_adamCom, iAddr, iSlot, a5type, iScanInterval, false);
                SetActiveForm(frmAdam50XXDIO);
			}
            else if (a5type == Advantech.Adam.Adam5000Type.Adam_5069)  // RFID
            {
                // The 5069 page here is built without a mode flag, while the Modbus slot handler
                // passes true to it.
                frm5069 = new Advantech.AdamForm.Form5069(ref statusStripMain, ref m_adamCom, iAddr, iSlot, a5type, iScanInterval);
                SetActiveForm(frm5069);
            }
            else if(a5type == Advantech.Adam.Adam5000Type.Adam_5080)
			{
				// The counter channel total for the 5080 comes from Counter, not AnalogInput.
				int iTotalCh = Advantech.Adam.Counter.GetChannelTotal(a5type);
				this.treeView1.BeginUpdate();
				for(int i = 0; i < iTotalCh; i++)
				{
					TreeNode ti = new TreeNode("Ch-"+i.ToString());
					ti.ImageIndex = (int)ImageIndex.Channel;
					ti.SelectedImageIndex = (int)ImageIndex.Channel;
					ti.Tag = i;
					selectedNode.Nodes.Add(ti);
				}
				this.treeView1.EndUpdate();
			
                frmAdam5080 = new Advantech.AdamForm.FormAdam5080(ref statusStripMain, ref m_adamCom, iAddr, iSlot, a5type, iScanInterval, false);
                SetActiveForm(frmAdam5080);
			}
			else if(a5type == Advantech.Adam.Adam5000Type.Adam_5081)
			{
				// For the 5081, the channel total from GetChannelTotal is replaced by the
				// addressing mode the device reports: 4 input nodes in the new mode and 8 in the
				// reserved mode. Four DO nodes always follow. If the mode query fails, no nodes
				// and no page are created.
				int iTotalCh = Advantech.Adam.Counter.GetChannelTotal(a5type);
				bool pAddressMode;

				if(this.m_adamCom.Configuration(iAddr).GetModbusAddressMode(out pAddressMode))
				{
					if(pAddressMode)	// New Addressing Mode
					{
						iTotalCh = 4;	// 4 DI only
					}
					else			// Reserved Addressing Mode
					{
						iTotalCh = 8;	//20110919, fixed
					}
					this.treeView1.BeginUpdate();
					for(int i = 0; i < iTotalCh; i++)
					{
						TreeNode ti = new TreeNode("Ch-"+i.ToString());
						ti.ImageIndex = (int)ImageIndex.Channel;
						ti.SelectedImageIndex = (int)ImageIndex.Channel;
						ti.Tag = i;
						selectedNode.Nodes.Add(ti);
					}

					// iTotalCh is reused as the DO channel count, which is always 4 whatever the
					// addressing mode.
					iTotalCh = 4;
					for(int i = 0; i < iTotalCh; i++)
					{
						TreeNode ti = new TreeNode("DO-"+i.ToString());
						ti.ImageIndex = (int)ImageIndex.Channel;
						ti.SelectedImageIndex = (int)ImageIndex.Channel;
						// DO tags are 100 to 103, which the channel handler recognises by the
						// 100–199 range; a tag of 102 there becomes DO channel 2.
						ti.Tag = 100+i;
						selectedNode.Nodes.Add(ti);
					}
					this.treeView1.EndUpdate();
				
					frmAdam5081 = new Advantech.AdamForm.FormAdam5081(ref statusStripMain, ref m_adamCom, iAddr, iSlot, a5type, iScanInterval, false);
                    SetActiveForm(frmAdam5081);
				}
			}
			else if(a5type == Advantech.Adam.Adam5000Type.Adam_5018P
				 || a5type == Advantech.Adam.Adam5000Type.Adam_5000P_017)
			{
				// The 5018P and 5000P_017 get channel nodes and open the generic 5000 analog input
				// page.
				int iTotalCh = Advantech.Adam.AnalogInput.GetChannelTotal(a5type);
				this.treeView1.BeginUpdate();
				for(int i = 0; i < iTotalCh; i++)
				{
					TreeNode ti = new TreeNode("Ch-"+i.ToString());
					ti.ImageIndex = (int)ImageIndex.Channel;
					ti.SelectedImageIndex = (int)ImageIndex.Channel;
					ti.Tag = i;
					selectedNode.Nodes.Add(ti);
				}
				this.treeView1.EndUpdate();

				frmAdam5000AI = new Advantech.AdamForm.FormAdam5000AI(ref statusStripMain, ref m_adamCom, iAddr, iSlot, a5type, iScanInterval, false);
                SetActiveForm(frmAdam5000AI);
			}
		}
		/// <summary>
		/// Same type dispatch as the ASCII slot handler, but every page gets true for Modbus mode
		/// and no channel nodes are built. Because children are still cleared, a slot selected over
		/// Modbus never has child nodes.
		/// </summary>
		private void AfterSelect_ADAM5000SlotMODBUS(Advantech.Adam.Adam5000Type a5type, TreeNode selectedNode, int iAddr, int iSlot, int iScanInterval)
		{
			selectedNode.Nodes.Clear();
			if(a5type == Advantech.Adam.Adam5000Type.Adam_5013 || a5type == Advantech.Adam.Adam5000Type.Adam_5017 || a5type == Advantech.Adam.Adam5000Type.Adam_5018)
			{
				frmAdam5013_17_18 = new Advantech.AdamForm.FormAdam5013_17_18(ref statusStripMain, ref m_adamCom, iAddr, iSlot, a5type, iScanInterval, true);
                SetActiveForm(frmAdam5013_17_18);
			}
			else if(a5type == Advantech.Adam.Adam5000Type.Adam_5017P || a5type == Advantech.Adam.Adam5000Type.Adam_5017UH)
			{
				frmAdam5017H_17UH_18P = new Advantech.AdamForm.FormAdam5017H_17UH_18P(ref statusStripMain, ref m_adamCom, iAddr, iSlot, a5type, iScanInterval, true);
                SetActiveForm(frmAdam5017H_17UH_18P);
			}
			else if(a5type == Advantech.Adam.Adam5000Type.Adam_5024)
			{
				frmAdam5024 = new Advantech.AdamForm.FormAdam5024(ref statusStripMain, ref m_adamCom, iAddr, iSlot, a5type, iScanInterval, true);
                SetActiveForm(frmAdam5024);
			}
			else if(a5type == Advantech.Adam.Adam5000Type.Adam_5050
				 || a5type == Advantech.Adam.Adam5000Type.Adam_5051
                 || a5type == Advantech.Adam.Adam5000Type.Adam_5052
				 || a5type == Advantech.Adam.Adam5000Type.Adam_5053
				 || a5type == Advantech.Adam.Adam5000Type.Adam_5055
				 || a5type == Advantech.Adam.Adam5000Type.Adam_5056
				 || a5type == Advantech.Adam.Adam5000Type.Adam_5060
				 || a5type == Advantech.Adam.Adam5000Type.Adam_5068)
			{
				frmAdam50XXDIO = new Advantech.AdamForm.FormAdam50XXDIO(ref statusStripMain, ref m_adamCom, iAddr, iSlot, a5type, iScanInterval, true);
                SetActiveForm(frmAdam50XXDIO);
			}
            else if (a5type == Advantech.Adam.Adam5000Type.Adam_5069)  // RFID
            {
                frm5069 = new Advantech.AdamForm.Form5069(ref statusStripMain, ref m_adamCom, iAddr, iSlot, a5type, iScanInterval, true);
                SetActiveForm(frm5069);
            }
            else if(a5type == Advantech.Adam.Adam5000Type.Adam_5080)
			{
                frmAdam5080 = new Advantech.AdamForm.FormAdam5080(ref statusStripMain, ref m_adamCom, iAddr, iSlot, a5type, iScanInterval, true);
                SetActiveForm(frmAdam5080);
			}
			else if(a5type == Advantech.Adam.Adam5000Type.Adam_5081)
			{
				frmAdam5081 = new Advantech.AdamForm.FormAdam5081(ref statusStripMain, ref m_adamCom, iAddr, iSlot, a5type, iScanInterval, true);
                SetActiveForm(frmAdam5081);
			}
			else if(a5type == Advantech.Adam.Adam5000Type.Adam_5018P
				 || a5type == Advantech.Adam.Adam5000Type.Adam_5000P_017)
			{
				frmAdam5000AI = new Advantech.AdamForm.FormAdam5000AI(ref statusStripMain, ref m_adamCom, iAddr, iSlot, a5type, iScanInterval, true);
				SetActiveForm(frmAdam5000AI);
			}
		}
		/// <summary>
		/// Opens an alarm page for one 5000 channel. Analog input types and the 5080 open
		/// FormAdamAlarmSetting with the channel index unchanged. For the 5081, iCh 100–199 marks a
		/// DO node: iCh 102 opens the DO alarm page for DO channel 2, and any other value opens the
		/// ordinary alarm page. Other types open nothing.
		/// </summary>
		private void AfterSelect_ADAM5000ChannelASCII(Advantech.Adam.Adam5000Type a5type, int iAddr, int iSlot, int iCh, int iScanInterval)
		{
			if(a5type == Advantech.Adam.Adam5000Type.Adam_5013 || a5type == Advantech.Adam.Adam5000Type.Adam_5017 ||
				a5type == Advantech.Adam.Adam5000Type.Adam_5017P || a5type == Advantech.Adam.Adam5000Type.Adam_5017UH || 
				a5type == Advantech.Adam.Adam5000Type.Adam_5018 || a5type == Advantech.Adam.Adam5000Type.Adam_5018P
				|| a5type == Advantech.Adam.Adam5000Type.Adam_5080
				 || a5type == Advantech.Adam.Adam5000Type.Adam_5000P_017)
			{
				frmAlarmSetting = new Advantech.AdamForm.FormAlarmSetting(ref statusStripMain, ref m_adamCom, iAddr, iSlot, iCh, a5type, iScanInterval);
                SetActiveForm(frmAlarmSetting);
			}
			else if(a5type == Advantech.Adam.Adam5000Type.Adam_5081)
			{
				if(iCh >= 100 && iCh < 200)    //20110919: Reserved Addressing Mode only DO channel
				{
					// Subtracting 100 turns the DO tag offset back into the DO channel number the
					// page expects.
					frmDOAlarmSetting = new Advantech.AdamForm.FormDOAlarmSetting(ref statusStripMain, ref m_adamCom, iAddr, iSlot, iCh - 100, a5type, iScanInterval);
                    SetActiveForm(frmDOAlarmSetting);
				}
				else
				{
					frmAlarmSetting = new Advantech.AdamForm.FormAlarmSetting(ref statusStripMain, ref m_adamCom, iAddr, iSlot, iCh, a5type, iScanInterval);
                    SetActiveForm(frmAlarmSetting);
				}
			}
			
		}
		/// <summary>
		/// For the 4150, 4168 and 4055, the node's Tag decides between DO and DI rather than iCh: a
		/// tag of 100–199 opens the DO setting page, and any other value opens the DI counter page.
		/// A null Tag converts to 0 and goes to the DI page. iCh is passed on as received. The 4117
		/// and 4118 open the alarm page, which also receives m_szLastModbusXml.
		/// </summary>
		private void AfterSelect_ADAM4000_4100_ChannelASCII(Advantech.Adam.Adam4000Type a4type, TreeNode selectedNode, int iAddr, int iCh, int iScanInterval)
		{
			if(a4type == Advantech.Adam.Adam4000Type.Adam_4150 || a4type == Advantech.Adam.Adam4000Type.Adam_4168 ||
				a4type == Advantech.Adam.Adam4000Type.Adam_4055)
			{       /* 2014.05.13
                       For Adam-4168, when you click channel node, the app automatically shows you 4055 frame 
                       although you clicked on 4168. Revise code to fix this bug.
                    */
                if (Convert.ToInt32(selectedNode.Tag) >= 100 && Convert.ToInt32(selectedNode.Tag) < 200)
                {
                    // DO
                    frmDOSetting = new Advantech.AdamForm.FormDOSetting(ref statusStripMain, ref this.m_adamCom, iAddr, iCh, a4type, iScanInterval, false);
                    // The final false puts the DO page in ASCII mode.
                    this.SetActiveForm(this.frmDOSetting);
                }
                else
                {
                    // DI    
                    frmDICounterSetting = new Advantech.AdamForm.FormDICounterSetting(ref statusStripMain, ref m_adamCom, iAddr, iCh, a4type, iScanInterval, false);
                    this.SetActiveForm(this.frmDICounterSetting);
                }
			}
			else if (a4type == Advantech.Adam.Adam4000Type.Adam_4117 || a4type == Advantech.Adam.Adam4000Type.Adam_4118)
			{
				frm41XXAlarmSetting = new Advantech.AdamForm.FormAdam41XXAlarmSetting(ref statusStripMain, ref m_adamCom,
																									iAddr, iCh, a4type, iScanInterval, m_szLastModbusXml);
                // Other 4000 types have no channel page here, so selecting their channel nodes
                // leaves the current page in place.
                SetActiveForm(frm41XXAlarmSetting);
			}
		}

		//20140821, for 4055/4068/4150/4168
		private void AfterSelect_ADAM4000_4100_ChannelMODBUS(Advantech.Adam.Adam4000Type a4type, TreeNode selectedNode, int iAddr, int iCh, int iScanInterval)
		{
			if(a4type == Advantech.Adam.Adam4000Type.Adam_4150 || a4type == Advantech.Adam.Adam4000Type.Adam_4168 ||
				a4type == Advantech.Adam.Adam4000Type.Adam_4055)
			{
				if(Convert.ToInt32(selectedNode.Tag) >= 100 && Convert.ToInt32(selectedNode.Tag) < 200)
				{
					frmDOSetting = new Advantech.AdamForm.FormDOSetting(ref statusStripMain, ref m_adamCom, iAddr, iCh, a4type, iScanInterval, true);
                    SetActiveForm(frmDOSetting);
				}
				else
				{
					frmDICounterSetting = new Advantech.AdamForm.FormDICounterSetting(ref statusStripMain, ref m_adamCom, iAddr, iCh, a4type, iScanInterval, true);
                    SetActiveForm(frmDICounterSetting);
				}
			}
        }

        #endregion
        #region 500 series
        /// <summary>
        /// Opens the page for a 500-series module over ASCII. Every page gets a fixed 9600 baud,
        /// except FormAdam518, which takes no baud rate. A label containing "5XX" falls back to the
        /// data-logger page. Anything else unmatched shows a not-supported message.
        /// </summary>
        private void AfterSelect_ADAM500DeviceASCII(Advantech.Adam.Adam500Type a500type, TreeNode selectedNode, int iPort, int iAddr, int iScanInterval)
		{
			selectedNode.Nodes.Clear();
			if(a500type == Advantech.Adam.Adam500Type.Adam_4500 ||
				a500type == Advantech.Adam.Adam500Type.Adam_4510 ||
				a500type == Advantech.Adam.Adam500Type.ADAM_4520 ||
				a500type == Advantech.Adam.Adam500Type.ADAM_4521)
			{
				// The literal 9600 stands in for the caller's baud rate used by the Modbus
				// variant; this method has no baud parameter.
				frmAdam418P = new Advantech.AdamForm.FormAdam418P(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a500type, 9600, iScanInterval);
                SetActiveForm(frmAdam418P);
			}
			else if(a500type == Advantech.Adam.Adam500Type.Adam_4530)
			{
				frmAdam4530 = new Advantech.AdamForm.FormAdam4530(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a500type, 9600, iScanInterval);
                SetActiveForm(frmAdam4530);
			}
			else if(a500type == Advantech.Adam.Adam500Type.Adam_4552)
			{
				frmAdam4552 = new Advantech.AdamForm.FormAdam4552(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a500type, 9600, iScanInterval);
                SetActiveForm(frmAdam4552);
			}
			else if(a500type == Advantech.Adam.Adam500Type.Adam_4570)
			{
				frmAdam4570 = new Advantech.AdamForm.FormAdam4570(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a500type, 9600, iScanInterval);
                SetActiveForm(frmAdam4570);
			}
			else if(a500type == Advantech.Adam.Adam500Type.Adam_4572)
			{
				frmAdam4572 = new Advantech.AdamForm.FormAdam4572(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a500type, 9600, iScanInterval);
                SetActiveForm(frmAdam4572);
			}
			else if(a500type == Advantech.Adam.Adam500Type.Adam_4574)
			{
				frmAdam4574 = new Advantech.AdamForm.FormAdam4574(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a500type, 9600, iScanInterval);
                SetActiveForm(frmAdam4574);
			}
			else if(a500type == Advantech.Adam.Adam500Type.Adam_4520I)
			{
				frmAdam4502I = new Advantech.AdamForm.FormAdam4502I(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a500type, 9600, iScanInterval);
                SetActiveForm(frmAdam4502I);
			}
			else if(a500type == Advantech.Adam.Adam500Type.Adam_5511
				 || a500type == Advantech.Adam.Adam500Type.Adam_5510)
			{
				frmAdam5511_10 = new Advantech.AdamForm.FormAdam5511_5510(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a500type, 9600, iScanInterval);
                SetActiveForm(frmAdam5511_10);
			}
			else if(a500type == Advantech.Adam.Adam500Type.Adam_4513)
			{
				frmAdam4513 = new Advantech.AdamForm.FormAdam4513(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a500type, 9600, iScanInterval);
                SetActiveForm(frmAdam4513);
			}
			else if(a500type == Advantech.Adam.Adam500Type.Adam_5512
				 || a500type == Advantech.Adam.Adam500Type.Adam_5513)
			{
				frmAdam5512_13 = new Advantech.AdamForm.FormAdam5512_5513(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a500type, 9600, iScanInterval);
                SetActiveForm(frmAdam5512_13);
			}
			else if(a500type == Advantech.Adam.Adam500Type.Adam_4513_034)
			{
				frmAdam4513_034 = new Advantech.AdamForm.FormAdam4513_034(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a500type, 9600, iScanInterval);
                SetActiveForm(frmAdam4513_034);
			}
			else if(a500type == Advantech.Adam.Adam500Type.Adam_5514
				 || a500type == Advantech.Adam.Adam500Type.Adam_5520
				 || a500type == Advantech.Adam.Adam500Type.Adam_5520M
				 || a500type == Advantech.Adam.Adam500Type.Adam_5521
                 || a500type == Advantech.Adam.Adam500Type.Adam_5521M
                 || a500type == Advantech.Adam.Adam500Type.Adam_5540
                 || a500type == Advantech.Adam.Adam500Type.Adam_5541
                 || a500type == Advantech.Adam.Adam500Type.Adam_5542)
			{
				frmAdam5514_20 = new Advantech.AdamForm.FormAdam5514_5520_40(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a500type, 9600, iScanInterval);
                SetActiveForm(frmAdam5514_20);
			}
			else if(a500type == Advantech.Adam.Adam500Type.Adam_4521I)
			{
				frmAdam4521I = new Advantech.AdamForm.FormAdam4521I(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a500type, 9600, iScanInterval);
                SetActiveForm(frmAdam4521I);
			}
			else if(a500type == Advantech.Adam.Adam500Type.Adam_4541)
			{
				frmAdam4541 = new Advantech.AdamForm.FormAdam4541(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a500type, 9600, iScanInterval);
                SetActiveForm(frmAdam4541);
			}
			else if(a500type == Advantech.Adam.Adam500Type.Adam_4542
                 || a500type == Advantech.Adam.Adam500Type.Adam_4542_R)			//20140904, add 'Adam-4542-R'
			{
				if(a500type == Advantech.Adam.Adam500Type.Adam_4542)
					frmAdam4542 = new Advantech.AdamForm.FormAdam4542(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, false, a500type, 9600, iScanInterval);
				else
					frmAdam4542 = new Advantech.AdamForm.FormAdam4542(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, true, a500type, 9600, iScanInterval);
                SetActiveForm(frmAdam4542);
			}
			else if(a500type == Advantech.Adam.Adam500Type.Adam_4543)
			{
				frmAdam4543 = new Advantech.AdamForm.FormAdam4543(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a500type, 9600, iScanInterval);
                SetActiveForm(frmAdam4543);
			}
			else if(a500type == Advantech.Adam.Adam500Type.Adam_4544)
			{
				frmAdam4544 = new Advantech.AdamForm.FormAdam4544(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a500type, 9600, iScanInterval);
                SetActiveForm(frmAdam4544);
			}
			else if(a500type == Advantech.Adam.Adam500Type.Adam_4550)
			{
				this.frmAdam550 = new Advantech.AdamForm.FormAdam550(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a500type, 9600, iScanInterval);
                this.SetActiveForm(this.frmAdam550);
			}
            else if (a500type == Advantech.Adam.Adam500Type.Adam_4573)
            {
                this.frmAdam573 = new Advantech.AdamForm.FormAdam573(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a500type, 9600, iScanInterval);
                this.SetActiveForm(this.frmAdam573);
            }
			else if(a500type == Advantech.Adam.Adam500Type.Adam_4550_232 ||
					a500type == Advantech.Adam.Adam500Type.Adam_4550_485 ||
					a500type == Advantech.Adam.Adam500Type.Adam_4520_I232 ||
					a500type == Advantech.Adam.Adam500Type.Adam_4520_I485)
			{
				frmAdam4550_I232 = new Advantech.AdamForm.FormAdam4550_I232(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a500type, 9600, iScanInterval);
                SetActiveForm(frmAdam4550_I232);
			}
			else if(a500type == Advantech.Adam.Adam500Type.Adam_5510EX)
			{
				frmAdam5510EX = new Advantech.AdamForm.FormAdam5510EX(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a500type, 9600, iScanInterval);
                SetActiveForm(frmAdam5510EX);
			}
			else if(a500type == Advantech.Adam.Adam500Type.Adam_518)
			{
				// Only Adam_518 is matched here, and its ASCII page class takes the scan interval
				// without a baud rate.
				frmAdam518 = new Advantech.AdamForm.FormAdam518(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr, a500type, iScanInterval);
                SetActiveForm(frmAdam518);
			}
			//20120903:If the Adam-4100P doesn't support Modbus protocol just treat it as Adam-4100
			else if(selectedNode.Text.IndexOf("5XX") != -1)
			{
				// This fallback runs only after every type test has failed. Its page gets the
				// status strip, the tree, m_adamCom and the address, but no type or scan interval.
				frmAdam41XX_DL = new Advantech.AdamForm.FormAdam41XX_DL(ref statusStripMain, ref treeView1, ref m_adamCom, iAddr);
                SetActiveForm(frmAdam41XX_DL);
			}
            else
            {
                // Reached only when neither a type nor the "5XX" label matched; the previous page
                // stays active.
                MessageBox.Show("The module is not supported!.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
		}
		#endregion
		#endregion
		#region Search For Automation Modules
		/// <summary>
		/// Shows the update dialog only when updates are reported. After the modal dialog closes, a
		/// completed download with a non-empty save path is started as a process, and then the
		/// dialog is disposed. A cancelled or incomplete download starts nothing.
		/// </summary>
		private void CallBack_ReturnRevisionInfoSafe(ClassAutomaticUpdateChecker.CommonRevisionInfo commonRevisionInfo)
        {
            if (commonRevisionInfo.bUpdatesAvailable)
            {
                FormCheckUpToDate formCheckUpToDate = new FormCheckUpToDate(commonRevisionInfo);
                formCheckUpToDate.ShowDialog();
                if (formCheckUpToDate.m_bDownloadComplete && formCheckUpToDate.m_sRevisionSavePath != System.String.Empty)
                {
                    System.Diagnostics.Process p = new System.Diagnostics.Process();
                    p.StartInfo.FileName = formCheckUpToDate.m_sRevisionSavePath;
                    p.Start();                 
                }
                // The dialog is disposed whether or not a download was launched, because its
                // fields were already read above.
                formCheckUpToDate.Dispose();
                formCheckUpToDate = null;
            }
        }
		/// <summary>
		/// Runs when a device page reports changed network settings. It closes the active page,
		/// moves the selection up one level, and empties both device lists. It then re-runs a local
		/// UDP search filtered by byMac with the user's assigned port, which is 0 when not enabled.
		/// The node to select is the one the search found for that MAC, otherwise the TCP local
		/// root if it exists.
		/// </summary>
		void CallBack_AdamTCPLocal2_NetworkSettingChanged(byte[] byMac)
		{
			//NOTE: No longer pass by ref.
			//      1. Get the adam portion
			int assignedPort = (m_userAssignedPort.enabled) ? m_userAssignedPort.port : 0;
			//2. Segment for UI thread locate areas
			//   2a. Close active pages within the control
            this.SetActiveForm(null);
			//   2b. Clear out nodes under selected node: select the device's adapter first, since the
			//       search removes the device nodes and one left selected would read the emptied list
			//       (a page that rebuilt the tree itself may have left a root selected: it stays).
			if (treeView1.SelectedNode.Parent != null)
				treeView1.SelectedNode = treeView1.SelectedNode.Parent;
			// Both lists are emptied before the search because FormUDPSearch refills these same
			// list objects through its ref parameters; without this, old entries would remain
			// beside the new ones.
			m_adamList.Clear();
			m_adamNetList.Clear();//20130130, add net-adams also
			//    2b. ReSearch and reload
			FormUDPSearch frmSearch = new FormUDPSearch(ref treeView1, ref m_adamList, ref m_adamNetList, m_iTimeout[(int)TimeoutType.Search], SearchType.Local, byMac, assignedPort, m_customizedSettings, null);
			// ShowDialog blocks until the search form closes, so the lists and the tree are
			// complete when the checks below run.
			frmSearch.ShowDialog();							//20120329: 5070 customized setting
            // When neither list has entries, only the message is shown, and the selection stays on
            // the node chosen before the search.
            if (m_adamList.Count == 0 && m_adamNetList.Count == 0) //20130130, m_adamList.Count-->m_adamList.Count + m_adamNetList.Count
			{
				// Do NOT change this, "Update GUI from thead default response"
				MessageBox.Show("No module was found! Please check your personal firewall setting!!", "Information");
			}
            else if (frmSearch.MacNode != null)        // 20130130, If change MAC, show the dest IP line, else select the original IP.
			{
				// The node the search marked for the MAC is preferred over the root, so the user
				// lands on the device that was just changed.
				treeView1.SelectedNode = frmSearch.MacNode;
			}
            else if (treeView1.Nodes.ContainsKey(MainNodeID.MainNodeID_TCPLocal.ToString()))  //20130130, try findout TCPLocalAdams and NetAdams
			{
				// The root is looked up by its key name, not by position, and the ContainsKey test
				// above guards the lookup.
				TreeNode TCPLocalAdams = treeView1.Nodes[MainNodeID.MainNodeID_TCPLocal.ToString()];
				
				if (TCPLocalAdams != null)
					treeView1.SelectedNode = TCPLocalAdams;	//Re-select, see below to enter handler.
			}
			frmSearch.Dispose();
			frmSearch = null;
			// Menu and toolbar follow whichever node ended up selected, including an unchanged one
			// when no branch picked a node.
			RefreshMenuAndToolbar(this.treeView1.SelectedNode);
		}

		/// <summary>
		/// Cloud counterpart of the callback above. It clears only the cloud list and searches with
		/// FormCloudSearch. When the search gives no MacNode, it selects the root found at
		/// TreeIndex.UserCloud, by position rather than by key.
		/// </summary>
		void CallBack_AdamCloud_NetworkSettingChanged()
		{
			//NOTE: No longer pass by ref.
			//2. Segment for UI thread locate areas
			//   2a. Close active pages within the control
			this.SetActiveForm(null);
			//   2b. Clear out nodes under selected node: as above, the device's root is selected first.
			treeView1.SelectedNode = treeView1.SelectedNode.Parent;
			m_adamCloudList.Clear();
			//    2b. ReSearch and reload
			FormCloudSearch frmSearch = new FormCloudSearch(ref treeView1, ref m_adamCloudList, m_iTimeout[(int)TimeoutType.Search]);
			frmSearch.ShowDialog();              
			if (m_adamCloudList.Count == 0)
			{
				// Do NOT change this, "Update GUI from thead default response"
				MessageBox.Show("No module was found! Please check your mqtt client setting!!", "Information");
			}
			else if (frmSearch.MacNode != null)        // 20130130, If change MAC, show the dest IP line, else select the original IP.
			{
				treeView1.SelectedNode = frmSearch.MacNode;
			}
			else
			{
				treeView1.SelectedNode = treeView1.Nodes[TreeIndex.UserCloud]; // the User Cloud root
			}

			frmSearch.Dispose();
			frmSearch = null;
			RefreshMenuAndToolbar(this.treeView1.SelectedNode);
		}

		/// <summary>
		/// Re-runs the local UDP search with no MAC filter and no customized settings. Unlike the
		/// network-change callback, it does not close the active page or move the selection first.
		/// The empty-result message depends on m_adamList alone.
		/// </summary>
		void CallBack_GroupConfig_ReSearch()
		{
			//NOTE: No longer pass by ref.
			//2. Segment for UI thread locate areas
			//2a. Clear out nodes under selected node.

			//20130223:Add assigned port
			int assignedPort = (m_userAssignedPort.enabled) ? m_userAssignedPort.port : 0;

			m_adamList.Clear();
			m_adamNetList.Clear();
			//2b. ReSearch and reload
            FormUDPSearch frmSearch = new FormUDPSearch(ref treeView1, ref m_adamList, ref m_adamNetList, m_iTimeout[(int)TimeoutType.Search], SearchType.Local, null, assignedPort, null, null);
			frmSearch.ShowDialog();              
			// Disposing the dialog here leaves the results intact, because they are held in the
			// form's own lists passed by ref.
			frmSearch.Dispose();
			if (m_adamList.Count == 0)
			{
				// Do NOT change this, "Update GUI from thead default response"
				MessageBox.Show("No module was found! Please check your personal firewall setting!!", "Information");
			}
			RefreshMenuAndToolbar(this.treeView1.SelectedNode);
		}

		/// <summary>
		/// Cloud group re-search: it clears the cloud list, refills it through the search dialog,
		/// and reports when nothing was found, without changing the selection.
		/// </summary>
		void CallBack_CloudGroupConfig_ReSearch()
		{
			//NOTE: No longer pass by ref.
			//2. Segment for UI thread locate areas
			//2a. Clear out nodes under selected node.
			m_adamCloudList.Clear();
			FormCloudSearch frmSearch = new FormCloudSearch(ref treeView1, ref m_adamCloudList, m_iTimeout[(int)TimeoutType.Search]);
			frmSearch.ShowDialog();
			if (m_adamCloudList.Count == 0)
			{
				// Do NOT change this, "Update GUI from thead default response"
				MessageBox.Show("No module was found! Please check your mqtt client setting!!", "Information");
			}
			frmSearch.Dispose();
			RefreshMenuAndToolbar(this.treeView1.SelectedNode);
		}

        /// <summary>
        /// Clears the edge-hub list and rebuilds it through RefreshEdgeHubDeviceInfoList without
        /// any dialog, then refreshes the menu and toolbar for the current node.
        /// </summary>
        void CallBack_EdgeHubGroupConfig_ReSearch()
        {
			m_edgeHubDeviceInfoList.Clear();
			RefreshEdgeHubDeviceInfoList();
			RefreshMenuAndToolbar(this.treeView1.SelectedNode);
		}
		#endregion
		#region For Web-page  20120307
		/// <summary>
		/// Opens the embedded web page for the device at iIndex. The lists are passed by ref so the
		/// page works on the caller's lists. Its NetworkSettingChanged event is connected to the
		/// local re-search callback, and the shared TLS server is handed over before the page
		/// becomes active.
		/// </summary>
		private void AfterSelect_LoadDeviceWebPage(ref ArrayList i_adamList, ref ArrayList i_adamNetList, int iIndex, bool bUnderFavoriteGroup)
		{
			frmAdamRESTfulEmbedHtml = new Advantech.AdamForm.FormAdamRESTfulEmbedHtml(ref statusStripMain, ref treeView1, ref i_adamList, ref i_adamNetList, iIndex, bUnderFavoriteGroup);
			frmAdamRESTfulEmbedHtml.NetworkSettingChanged += new Advantech.AdamForm.FormAdamRESTfulEmbedHtml.EventHandler_NetworkSettingChanged(CallBack_AdamTCPLocal2_NetworkSettingChanged);	//For adding group(s)
			frmAdamRESTfulEmbedHtml.SetTlsServer(ref m_tlsServer);
            SetActiveForm(frmAdamRESTfulEmbedHtml);
		}
		#endregion
		#region Remote adams
		private void AfterSelect_OtherLanDevice(TreeNode selectedNode)
		{
			// The node's Tag is the device's index in m_adamList.
			int TCPListIndex    = Convert.ToInt32(selectedNode.Tag);
            frmAdamTCPOther = new Advantech.AdamForm.FormAdamTCPOther();
			// This page is set up through ReInitialize after construction and gets no TLS server
			// or network-change handler.
			frmAdamTCPOther.ReInitialize(ref statusStripMain, ref this.treeView1, TCPListIndex, ref m_adamList, ref m_adamUDP, m_iTimeout);
            SetActiveForm(frmAdamTCPOther);
		}
		/// <summary>
		/// The node's Tag indexes m_adamList, and a value outside the list makes the indexer throw.
		/// The entry's Type picks one of three pages. The Apax page and the generic page get the
		/// network-change callback and the TLS server before ReInitialize, so a settings change
		/// there triggers the local re-search. The RFID page gets neither.
		/// </summary>
		private void AfterSelect_SecureOtherLanDevice(TreeNode selectedNode)
		{
			int TCPListIndex = Convert.ToInt32(selectedNode.Tag);
			AdamInformation info = (AdamInformation)m_adamList[TCPListIndex];

            if (info.Type == AdamType.Apax)
            {
                frmAdamTCPOther3 = new Advantech.AdamForm.FormAdamTCPOther3();
                // The handler is attached before ReInitialize and before the page is activated.
                frmAdamTCPOther3.NetworkSettingChanged += new Advantech.AdamForm.FormAdamTCPOther3.EventHandler_NetworkSettingChanged(CallBack_AdamTCPLocal2_NetworkSettingChanged);    //for Change Network Settings
                frmAdamTCPOther3.SetTlsServer(ref m_tlsServer);
                frmAdamTCPOther3.ReInitialize(ref statusStripMain, ref treeView1, TCPListIndex, ref m_adamList, ref m_adamUDP, m_iTimeout);
                SetActiveForm(frmAdamTCPOther3);
            }
            else if (info.Type == AdamType.AmaxRFID)   // RFID
            {
                // The RFID page is built with everything in its constructor and has no separate
                // ReInitialize step.
                frm5169 = new Advantech.AdamForm.Form5169(ref statusStripMain, ref treeView1, TCPListIndex, ref m_adamList, ref m_adamUDP, m_iTimeout);
                SetActiveForm(frm5169);
            }
            else
            {
                // Every other device type uses this page, wired the same way as the Apax branch.
                frmAdamTCPOther2 = new Advantech.AdamForm.FormAdamTCPOther2();
                frmAdamTCPOther2.NetworkSettingChanged += new Advantech.AdamForm.FormAdamTCPOther2.EventHandler_NetworkSettingChanged(CallBack_AdamTCPLocal2_NetworkSettingChanged);    //for Change Network Settings
                frmAdamTCPOther2.SetTlsServer(ref m_tlsServer);
                frmAdamTCPOther2.ReInitialize(ref statusStripMain, ref treeView1, TCPListIndex, ref m_adamList, ref m_adamUDP, m_iTimeout);
                SetActiveForm(frmAdamTCPOther2);
            }
		}
		#endregion
	}

}
