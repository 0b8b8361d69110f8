/*
 * Turns a click in the device tree into an open connection and a matching view. The single
 * AfterSelect handler finds the root the node lies under, how deep the node is and which device
 * family its image index marks. It then opens the right serial port, UDP socket or Modbus/TCP
 * socket and hands off to an AfterSelect_* helper, or builds a form and makes it active. The
 * connection objects live in the shared fields m_adamCom, m_adamUDP and m_adamModbusSocket, which
 * are rebuilt on each selection, so the helpers always work with the connection for the node just
 * clicked. Node Tags carry the addressing (COM port, module address, slot, channel, or an index
 * into a device list), while Favorite nodes read their connection data from rows of dsUserDfd.
 * Every path that does not return early ends with a menu and toolbar refresh for the selected
 * node.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.Threading;
using System.Reflection;

using Advantech.Adam;
using Advantech.AdamForm;
using AdamNetInfo = Advantech.Library.AdamNetInfo;
using AdamNetUserType = Advantech.Library.AdamNetUserType;
using Advantech.AdamMqttClientHelper;
using Advantech.AdvOpcUa;
using Advantech.Common;
using Advantech.RFID;
using Advantech.Cloud;
using Advantech.WsnForm;
using Advantech.ApaxForm;
using Advantech.AmaxForm;
using Advantech.AmaxLib;
using Advantech.EdgeHub;
using Advantech.EdgeHub.Library;
using Microsoft.Win32;

namespace AdamNET
{
    public partial class FormMain : System.Windows.Forms.Form
    {
        /// <summary>
        /// Routes a tree selection to the matching view. The branch is chosen by the root label the
        /// node's full path starts with, then by node depth (Level), then by ImageIndex, which
        /// doubles as the device-family code. Renaming a root node or reordering the image list
        /// silently changes which branch runs.
        /// </summary>
        private void treeView1_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            // These scratch variables are reused across branches with different meanings. In the
            // serial branches i is always the COM port and j the module address. k and l hold the
            // slot and the channel and swap roles between level 3 and level 4. In the Ethernet
            // branches i is the device's position in m_adamList. nInterval holds the scan interval
            // after any host idle-time adjustment.
            int i, j, k, l, nInterval;
            // Dotted-quad address text. It is built from the four bytes of a discovered device's
            // IP, or taken as is from the IP column of a favourite row.
            String szIP;
            // Raw address bytes copied from AdamInformation.IP. Only indexes 0 to 3 are read, so
            // the array must hold at least four bytes or the String.Format calls throw.
            Byte[] IP;
            // The favourite's DataRow. Each Favorite case looks it up again before use, so no
            // value carries over from an earlier selection.
            DataRow row;

            // Starts as null and is assigned only in the Ethernet branches and in some Favorite
            // branches. Branches that never assign it also never read it.
            AdamInformation adamInfo = null;
            // Used only by favourite web-page devices. There it bundles the saved MAC, account
            // type and password into the one-entry list passed to the page loader.
            AdamNetInfo adamNetInfo = null;

            // 切換節點的時候，先關閉其它子視窗
            SetActiveForm(null);

            #region Node Serial.
            // The IndexOf(...) == 0 tests are prefix matches on FullPath, so root labels must not
            // share a prefix. Serial is tested before the other roots, so a root whose label also
            // begins with "Serial" would land here.
            if (e.Node.FullPath.IndexOf("Serial") == 0)
            {
                // Level counts from the root at 0. Each deeper level takes its addressing from one
                // more ancestor's Tag: the port at level 1, the address at level 2, and the slot
                // or channel below that. A level outside 0 to 4 matches no case, so only the final
                // menu refresh runs.
                switch (e.Node.Level)
                {
                    // 4000M/5000 LAN port.
                    // Default.
                    case 0:
                        // Level 0 is the serial root itself. It only shows the general 4000/5000
                        // settings form and opens no port.
                        frm4k5k = new Advantech.AdamForm.Form4k5k();
                        SetActiveForm(frm4k5k);
                        break;

                    // 4000M/5000 COM port.
                    case 1:
                        // At level 1 the Tag holds the COM port number boxed as int. A direct cast
                        // is used here, so a Tag stored as another type (for example a string)
                        // throws instead of converting.
                        i = (int)e.Node.Tag;
                        // m_adamCom is replaced on every selection. From here on, every serial
                        // branch works with the port opened for the node just selected.
                        m_adamCom = new AdamCom(i);
                        // Opening can fail while another program holds the port. Every serial
                        // branch checks this result before it touches comSet or the device, and
                        // each takes the same failure path when it fails.
                        if (m_adamCom.OpenComPort() == true)
                        {
                            // comSet[i] is passed by ref, so edits made in the COM port form
                            // change the shared per-port settings. Later module selections on this
                            // port read those settings.
                            frmCom = new Advantech.AdamForm.FormComPort(i, ref comSet[i]);
                            SetActiveForm(frmCom);
                        }
                        else
                        {
                            // The field is cleared on failure so later code never holds a port
                            // object that did not open.
                            m_adamCom = null;
                            // The message names the COM number taken from the Tag; for example, a
                            // Tag of 3 gives "Open COM3 failed!". No new view is set after the
                            // SetActiveForm(null) call at the top.
                            MessageBox.Show("Open COM" + i.ToString() + " failed!" + "\nPlease make sure no other applicaiton using the port!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        break;

                    // ADAM module.
                    case 2:
                        // At level 2 the parent's Tag is the COM port and the node's Tag is the
                        // module address. Convert.ToInt32 accepts either a boxed int or a numeric
                        // string.
                        i = Convert.ToInt32(e.Node.Parent.Tag);
                        // j is the module address sent with every command at this level. Only the
                        // node's own image index is tested below; the parent port node's image is
                        // never checked.
                        j = Convert.ToInt32(e.Node.Tag);
                        // A fresh AdamCom is built for the same port even if level 1 has just
                        // opened one. The object held in m_adamCom until now is simply overwritten
                        // by this assignment.
                        m_adamCom = new AdamCom(i);
                        if (m_adamCom.OpenComPort() == true)
                        {
                            // The port must be configured from comSet before any module command is
                            // sent. A freshly opened port does not carry the baud rate, framing or
                            // timeouts the module expects.
                            m_adamCom.SetComPortState(comSet[i].Baudrate, comSet[i].Databits, comSet[i].Parity, comSet[i].Stopbits, FlowControl.NoFlowControl);
                            // The same Timeout value is applied to three of the timeout slots, and
                            // the two zero arguments leave the remaining ones unset.
                            m_adamCom.SetComPortTimeout(comSet[i].Timeout, comSet[i].Timeout, 0, comSet[i].Timeout, 0);

                            // ADAM4000 Device
                            if (e.Node.ImageIndex == 13)
                            {
                                // Images 13 and 11 reach the same handler and differ only in this
                                // flag. The node's image index alone therefore decides whether
                                // ASCII commands carry a checksum.
                                m_adamCom.Checksum = true;
                                String szTemp;
                                // The firmware string helps pick the exact model type, because one
                                // display name can map to different types depending on firmware.
                                m_adamCom.Configuration(j).GetFirmwareVer(out szTemp);

                                Adam4000Type adam4000;
                                adam4000 = GetAdam4000Type(e.Node.Text, szTemp);
                                // The scan interval for 4000 modules comes from the port's comSet
                                // entry, so every module on one COM port polls at the rate set for
                                // that port.
                                AfterSelect_ADAM4000DeviceASCII(adam4000, e.Node, i, j, comSet[i].ScanInterval);
                            }
                            else if (e.Node.ImageIndex == 11)
                            {
                                // Identical to the image-13 path except that ASCII commands are
                                // sent without a checksum.
                                m_adamCom.Checksum = false;
                                String szTemp;
                                m_adamCom.Configuration(j).GetFirmwareVer(out szTemp);

                                Adam4000Type adam4000;
                                adam4000 = GetAdam4000Type(e.Node.Text, szTemp);
                                AfterSelect_ADAM4000DeviceASCII(adam4000, e.Node, i, j, comSet[i].ScanInterval);
                            }
                            else if (e.Node.ImageIndex == 15)
                            {
                                // Image 15 is the Modbus variant. This first call's result is
                                // discarded; the next line issues the actual register read.
                                m_adamCom.Modbus(j);
                                byte[] Data;
                                // This reads one input register at address 213. The code treats
                                // its two bytes as the firmware major and minor numbers.
                                m_adamCom.Modbus(j).ReadInputRegs(213, 1, out Data);
                                String FwVer;
                                // Both bytes are formatted as hex, the minor one zero-padded to
                                // two digits. For example bytes 0x01 and 0x05 give "1.05". Data
                                // must hold at least two bytes, or indexing throws.
                                FwVer = Data[0].ToString("X") + "." + Data[1].ToString("X02");

                                Adam4000Type adam4000;
                                adam4000 = GetAdam4000Type(e.Node.Text, FwVer);
                                // Unlike the ASCII handlers, the Modbus handlers also receive the
                                // port's baud rate, cast from the Baudrate value to int.
                                AfterSelect_ADAM4000DeviceMODBUS(adam4000, e.Node, i, j, comSet[i].ScanInterval, (int)comSet[i].Baudrate);
                            }

                            // ADAM5000 Device
                            else if (e.Node.ImageIndex == 19)
                            {
                                m_adamCom.Checksum = true;
                                // At device level the 5000-series handlers get only the node and
                                // the address. No firmware read, port number or scan interval is
                                // passed.
                                AfterSelect_ADAM5000DeviceASCII(e.Node, j);
                            }
                            else if (e.Node.ImageIndex == 17)
                            {
                                m_adamCom.Checksum = false;
                                AfterSelect_ADAM5000DeviceASCII(e.Node, j);
                            }
                            else if (e.Node.ImageIndex == 21)
                            {
                                // Image 21 sets no Checksum value before the call, unlike the two
                                // ASCII images.
                                AfterSelect_ADAM5000DeviceMODBUS(e.Node, j);
                            }

                            // ADAM500/200 SERIES.
                            else if (e.Node.ImageIndex == 84)
                            {
                                m_adamCom.Checksum = true;
                                // 500/200-series modules are typed from the node text alone. No
                                // firmware read is made, unlike the 4000 path.
                                Adam500Type adam500 = GetAdam500Type(e.Node.Text);
                                AfterSelect_ADAM500DeviceASCII(adam500, e.Node, i, j, comSet[i].ScanInterval);
                            }
                            else if (e.Node.ImageIndex == 82)
                            {
                                m_adamCom.Checksum = false;
                                Adam500Type adam500 = GetAdam500Type(e.Node.Text);
                                AfterSelect_ADAM500DeviceASCII(adam500, e.Node, i, j, comSet[i].ScanInterval);
                            }
                            else if (e.Node.ImageIndex == 86)
                            {
                                Adam500Type adam500 = GetAdam500Type(e.Node.Text);
                                AfterSelect_ADAM500DeviceMODBUS(adam500, e.Node, i, j, comSet[i].ScanInterval, (int)comSet[i].Baudrate);
                            }
                        }
                        else
                        {
                            m_adamCom = null;
                            MessageBox.Show("Open COM" + i.ToString() + " failed!" + "\nPlease make sure no other applicaiton using the port!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        break;

                    // ADAM5000 module slot with ASCII.
                    case 3:
                        // Level 3 lies one step deeper, so the COM port now comes from the
                        // grandparent and the module address from the parent.
                        i = Convert.ToInt32(e.Node.Parent.Parent.Tag);
                        j = Convert.ToInt32(e.Node.Parent.Tag);
                        m_adamCom = new AdamCom(i);
                        if (m_adamCom.OpenComPort() == true)
                        {
                            // Each level applies the comSet settings again because each selection
                            // opens a new AdamCom. The new object has none of the settings applied
                            // at another level.
                            m_adamCom.SetComPortState(comSet[i].Baudrate, comSet[i].Databits, comSet[i].Parity, comSet[i].Stopbits, FlowControl.NoFlowControl);
                            m_adamCom.SetComPortTimeout(comSet[i].Timeout, comSet[i].Timeout, 0, comSet[i].Timeout, 0);

                            // ADAM-4000/4100.
                            if (e.Node.Parent.ImageIndex == 13)
                            {
                                m_adamCom.Checksum = true;
                                // Convert.ToInt32 turns a null Tag into 0, so a channel node with
                                // no Tag is treated as channel 0. Non-numeric text in the Tag
                                // throws instead.
                                k = Convert.ToInt32(e.Node.Tag);

                                Adam4000Type adam4000;
                                // Passing null for the firmware string makes the type lookup rely
                                // on the parent's text alone.
                                adam4000 = GetAdam4000Type(e.Node.Parent.Text, null);
                                // For 4000/4100 devices the node's Tag (k) is the channel number.
                                AfterSelect_ADAM4000_4100_ChannelASCII(adam4000, e.Node, j, k, comSet[i].ScanInterval);
                            }
                            else if (e.Node.Parent.ImageIndex == 11)
                            {
                                m_adamCom.Checksum = false;
                                k = Convert.ToInt32(e.Node.Tag);

                                Adam4000Type adam4000;
                                adam4000 = GetAdam4000Type(e.Node.Parent.Text, null);
                                AfterSelect_ADAM4000_4100_ChannelASCII(adam4000, e.Node, j, k, comSet[i].ScanInterval);
                            }
                            else if (e.Node.Parent.ImageIndex == 15)
                            {
                                k = Convert.ToInt32(e.Node.Tag);

                                Adam4000Type adam4000;
                                adam4000 = GetAdam4000Type(e.Node.Parent.Text, null);
                                // The Modbus channel handler gets no Checksum setting, the same as
                                // the device-level Modbus branch.
                                AfterSelect_ADAM4000_4100_ChannelMODBUS(adam4000, e.Node, j, k, comSet[i].ScanInterval);
                            }

                            // ADAM-5000.
                            else if (e.Node.Parent.ImageIndex == 19)
                            {
                                m_adamCom.Checksum = true;
                                // For 5000 devices the node's Tag (l) is the slot number, and the
                                // slot type is read from the slot node's own text.
                                l = Convert.ToInt32(e.Node.Tag);

                                Adam5000Type adam5000;
                                // The slot type comes from the slot node here. At level 4 it comes
                                // from the channel's parent, which is that same slot node, so both
                                // levels agree on the type.
                                adam5000 = GetAdam5000Type(e.Node.Text);
                                // j (the address) and l (the slot) together locate the card. The
                                // COM port number is not passed, because m_adamCom already holds
                                // the port opened above.
                                AfterSelect_ADAM5000SlotASCII(adam5000, e.Node, j, l, comSet[i].ScanInterval);
                            }
                            else if (e.Node.Parent.ImageIndex == 17)
                            {
                                m_adamCom.Checksum = false;
                                l = Convert.ToInt32(e.Node.Tag);

                                Adam5000Type adam5000;
                                adam5000 = GetAdam5000Type(e.Node.Text);
                                AfterSelect_ADAM5000SlotASCII(adam5000, e.Node, j, l, comSet[i].ScanInterval);
                            }
                            else if (e.Node.Parent.ImageIndex == 21)
                            {
                                l = Convert.ToInt32(e.Node.Tag);

                                Adam5000Type adam5000;
                                adam5000 = GetAdam5000Type(e.Node.Text);
                                AfterSelect_ADAM5000SlotMODBUS(adam5000, e.Node, j, l, comSet[i].ScanInterval);
                            }
                        }
                        else
                        {
                            m_adamCom = null;
                            MessageBox.Show("Open COM" + i.ToString() + " failed!" + "\nPlease make sure no other applicaiton using the port!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        break;

                    // ADAM5000 module input/output channel.
                    case 4:
                        // Level 4 is a 5000-series channel. The tags from grandparent up to the
                        // node are, in order: COM port, address, slot, channel.
                        i = Convert.ToInt32(e.Node.Parent.Parent.Parent.Tag);
                        j = Convert.ToInt32(e.Node.Parent.Parent.Tag);
                        k = Convert.ToInt32(e.Node.Parent.Tag);
                        l = Convert.ToInt32(e.Node.Tag);
                        m_adamCom = new AdamCom(i);
                        if (m_adamCom.OpenComPort() == true)
                        {
                            m_adamCom.SetComPortState(comSet[i].Baudrate, comSet[i].Databits, comSet[i].Parity, comSet[i].Stopbits, FlowControl.NoFlowControl);
                            m_adamCom.SetComPortTimeout(comSet[i].Timeout, comSet[i].Timeout, 0, comSet[i].Timeout, 0);

                            // Only the ASCII variants (19 and 17) are handled at this depth. A
                            // Modbus 5000 (21) channel node opens the port but shows no view.
                            if (e.Node.Parent.Parent.ImageIndex == 19)
                            {
                                m_adamCom.Checksum = true;

                                Adam5000Type adam5000;
                                // Taking the type from the parent slot node gives the same
                                // Adam5000Type as selecting that slot directly at level 3.
                                adam5000 = GetAdam5000Type(e.Node.Parent.Text);
                                // Here k is the slot and l the channel, the reverse of level 3,
                                // where l was the slot. The handler receives address, slot and
                                // channel in that order.
                                AfterSelect_ADAM5000ChannelASCII(adam5000, j, k, l, comSet[i].ScanInterval);
                            }
                            else if (e.Node.Parent.Parent.ImageIndex == 17)
                            {
                                m_adamCom.Checksum = false;

                                Adam5000Type adam5000;
                                adam5000 = GetAdam5000Type(e.Node.Parent.Text);
                                AfterSelect_ADAM5000ChannelASCII(adam5000, j, k, l, comSet[i].ScanInterval);
                            }
                        }
                        else
                        {
                            m_adamCom = null;
                            MessageBox.Show("Open COM" + i.ToString() + " failed!" + "\nPlease make sure no other applicaiton using the port!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        break;
                }
            }
            #endregion Node Serial.
            #region Node Ethernet.
            else if (e.Node.FullPath.IndexOf(EthernetTreeNodeName) == 0)
            {
                // Level 0 is the Ethernet root, level 1 a local adapter, level 2 a discovered
                // device, level 3 a module, slot or sub-item under it, and level 4 a channel.
                switch (e.Node.Level)
                {
                    // Ethernet folder.
                    case 0:
                        // At the Ethernet root the form gets the whole adapter list. m_iTimeout
                        // and m_szSuperPwd go by ref, so changes made in the form update the
                        // fields that later connections use.
                        frmTCP = new Advantech.AdamForm.FormTCPIP(m_szAdapters, true, ref m_iTimeout, ref m_szSuperPwd, m_userAssignedPort);
                        // m_customizedSettings is optional. When it is null, CustomRtbInfoText is
                        // never assigned for this form.
                        if (null != m_customizedSettings)
                        { 
                            frmTCP.CustomRtbInfoText = m_customizedSettings.CustomEthernetSupportInfo;
                        }     
                        // The menu item's checked state is read once, when the form is built, and
                        // decides whether the local-port registry setting is shown on it.
                        frmTCP.ShowUserSpecifiedLocalPortRegistrySetting(showDeviceSearchLocalPortToolStripMenuItem.Checked);
                        SetActiveForm(frmTCP);
                        break;

                    // Local
                    case 1:
                        // At level 1 the node text names the single local adapter, and false marks
                        // it as a single adapter rather than the whole list.
                        frmTCP = new Advantech.AdamForm.FormTCPIP(e.Node.Text, false, ref m_iTimeout, ref m_szSuperPwd, m_userAssignedPort);
                        if (null != m_customizedSettings)
                        {
                            frmTCP.CustomRtbInfoText = m_customizedSettings.CustomEthernetSupportInfo;
                        }
                        frmTCP.ShowUserSpecifiedLocalPortRegistrySetting(showDeviceSearchLocalPortToolStripMenuItem.Checked);
                        SetActiveForm(frmTCP);
                        break;

                    // Remote.
                    case 2:
                        // At level 2 the Tag is this device's position in m_adamList. It must stay
                        // in step with the list: if the list is rebuilt but the tree is not, the
                        // index points at another device or past the end.
                        i = Convert.ToInt32(e.Node.Tag);
                        adamInfo = (AdamInformation)m_adamList[i];
                        IP = adamInfo.IP;
                        szIP = String.Format("{0}.{1}.{2}.{3}", IP[0], IP[1], IP[2], IP[3]);

                        // A new UDP socket is made for each selection, so a connection left from
                        // an earlier node is never reused here.
                        m_adamUDP = new AdamSocket();
                        // The first three m_iTimeout entries are the socket timeouts. The fourth,
                        // m_iTimeout[3], is used as the scan interval at levels 3 and 4.
                        m_adamUDP.SetTimeout(m_iTimeout[0], m_iTimeout[1], m_iTimeout[2]);

                        #region Native ADAM device
                        // Parent image 7 groups devices the utility supports natively, and parent
                        // image 9 (below) groups third-party devices.
                        if (e.Node.Parent.ImageIndex == 7)
                        {
                            // When another device on the same adapter reports this IP, only a
                            // minimal view is opened and an error is shown. Full configuration
                            // over an ambiguous address is not attempted.
                            if (IsDuplicateDeviceIpAddress(e.Node.Parent, szIP, i)) //duplicate ip
                            {
                                // Inside the duplicate-IP block the image tests run in order and
                                // only the first match acts. The error message below appears
                                // whatever matched.
                                if (e.Node.ImageIndex == 52)
                                {
                                    m_adamUDP.Connect(AdamType.Adam5000Tcp, szIP, System.Net.Sockets.ProtocolType.Udp);
                                    AfterSelect_OtherLanDevice(e.Node);
                                }
                                else if (e.Node.ImageIndex == 53 && adamInfo.FwVer[1] < 5)
                                {
                                    m_adamUDP.Connect(AdamType.Adam6000, szIP, System.Net.Sockets.ProtocolType.Udp);
                                    AfterSelect_OtherLanDevice(e.Node);
                                }
                                else if (e.Node.ImageIndex == 53 && adamInfo.FwVer[1] >= 5)
                                {
                                    m_adamUDP.Connect(AdamType.Adam6000, szIP, System.Net.Sockets.ProtocolType.Udp);
                                    AfterSelect_OtherLanDevice2(e.Node);
                                }
                                else if (e.Node.ImageIndex == 57 || e.Node.ImageIndex == 58 || e.Node.ImageIndex == 59)
                                {
                                    // Images 57, 58 and 59 open the second minimal view here with
                                    // no UDP Connect at all.
                                    AfterSelect_OtherLanDevice2(e.Node);
                                }
                                else if (e.Node.ImageIndex == 50)
                                {
                                    // Images 50, 74 and 76 all connect as Adam6200 under a
                                    // duplicate IP. This includes 74, which can use Amat6200 in
                                    // the non-duplicate path.
                                    m_adamUDP.Connect(AdamType.Adam6200, szIP, System.Net.Sockets.ProtocolType.Udp);
                                    AfterSelect_OtherLanDevice2(e.Node);
                                }
                                else if (e.Node.ImageIndex == 74)
                                {
                                    m_adamUDP.Connect(AdamType.Adam6200, szIP, System.Net.Sockets.ProtocolType.Udp);
                                    AfterSelect_OtherLanDevice2(e.Node);
                                }
                                else if (e.Node.ImageIndex == 76)
                                {
                                    m_adamUDP.Connect(AdamType.Adam6200, szIP, System.Net.Sockets.ProtocolType.Udp);
                                    AfterSelect_OtherLanDevice2(e.Node);
                                }
                                else if (e.Node.ImageIndex == 54)
                                {
                                    // APAX-5070 under a duplicate IP uses no Modbus socket. The
                                    // form gets the node and tree by ref so it can update them
                                    // itself.
                                    this.m_adamModbusSocket = null;
                                    // A local copy of e.Node is needed because C# cannot pass a
                                    // property by ref.
                                    TreeNode node = e.Node;
                                    frmApax5070 = new FormApax5070(ref statusStripMain, ref adamInfo, ref node, ref treeView1);
                                    // ModuleSlotInfo is cleared, so the form starts with no slot
                                    // data for a device whose address is ambiguous.
                                    frmApax5070.ModuleSlotInfo = null;
                                    SetActiveForm(frmApax5070);
                                }
                                else if (e.Node.ImageIndex == 55)
                                {
                                    // For images 55 and 56 the Modbus socket is created with its
                                    // type and timeouts but is not connected in this method.
                                    this.m_adamModbusSocket = new AdamSocket(AdamType.Apax5071);
                                    this.m_adamModbusSocket.SetTimeout(m_iTimeout[0], m_iTimeout[1], m_iTimeout[2]);
                                    // m_adamList goes by ref together with i, so the handler reads
                                    // the same entry that supplied szIP.
                                    AfterSelect_APAXEiPnDevice(szIP, e.Node, ref m_adamList, i);
                                }
                                else if (e.Node.ImageIndex == 56)
                                {
                                    this.m_adamModbusSocket = new AdamSocket(AdamType.Apax5072);
                                    this.m_adamModbusSocket.SetTimeout(m_iTimeout[0], m_iTimeout[1], m_iTimeout[2]);
                                    AfterSelect_APAXEiPnDevice(szIP, e.Node, ref m_adamList, i);
                                }
                                else if (e.Node.ImageIndex == 37 || e.Node.ImageIndex == 39) // Adam-4571C-4571EC
                                {
                                    // The 4571C/4571EC (images 37 and 39) reuse the Apax5072
                                    // socket type and go to the EiPn handler.
                                    m_adamModbusSocket = new AdamSocket(AdamType.Apax5072);
                                    this.m_adamModbusSocket.SetTimeout(m_iTimeout[0], m_iTimeout[1], m_iTimeout[2]);
                                    AfterSelect_ADAMEiPnDevice(szIP, e.Node, ref m_adamList, i);
                                }
                                else if (e.Node.ImageIndex == 61 || e.Node.ImageIndex == 62)
                                {
                                    m_adamUDP.Connect(AdamType.Amax5070, szIP, System.Net.Sockets.ProtocolType.Udp);
                                    // Under a duplicate IP, AMAX nodes still get the full device
                                    // handler rather than a minimal view, and the error message
                                    // follows it.
                                    AfterSelect_AMAX5070Device(szIP, e.Node, ref m_adamList, i, true, m_iTimeout);
                                }
                                // This message appears after whichever view was opened above. It
                                // also shows when none of the image cases matched.
                                MessageBox.Show("Duplicate IP address assignments on the same network ,\nPlease reconfigure a different IP address .", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            else
                            {
                                // The ADAM-5000/L is identified by its PnP device ID, not its
                                // image. It is tested before the generic image-52 case so that it
                                // gets the web page instead.
                                if ((e.Node.ImageIndex == 52) && (adamInfo.DeviceID[0] == (byte)Adam5000PnPDeviceID.ADAM_5000_L))
                                {
                                    // Use web page.
                                    AfterSelect_LoadDeviceWebPage(ref m_adamList, ref m_adamNetList, i, false);
                                }
                                else if (e.Node.ImageIndex == 52)
                                {
                                    // A 5000/TCP device view gets only UDP here. Its Modbus/TCP
                                    // socket is connected later, when a slot at level 3 is
                                    // selected.
                                    m_adamUDP.Connect(AdamType.Adam5000Tcp, szIP, System.Net.Sockets.ProtocolType.Udp);
                                    // true and m_iTimeout mark a discovered device that uses the
                                    // live timeouts. The favourite path calls the same handler
                                    // with false and m_iFavoriteTimeout.
                                    AfterSelect_ADAM5000TcpDevice(e.Node, ref m_adamList, i, true, m_iTimeout);
                                }
                                else if ((e.Node.ImageIndex == 53) && (adamInfo.DeviceID[0] == (byte)Adam6000PnPDeviceID.Adam_6541))
                                {
                                    // Use web page.
                                    AfterSelect_LoadDeviceWebPage(ref m_adamList, ref m_adamNetList, i, false);
                                }
                                else if ((e.Node.ImageIndex == 53) && (adamInfo.DeviceID[0] == (byte)Adam6000PnPDeviceID.Adam_6350))
                                {
                                    // The 6350 shares image 53 with the other 6000 devices. Its
                                    // device-ID test must therefore come before the
                                    // firmware-version tests below, which would otherwise take it.
                                    m_adamUDP.Connect(AdamType.Adam6300, szIP, System.Net.Sockets.ProtocolType.Udp);
                                    // The 6350 always uses the second 6000 handler, whatever its
                                    // firmware version.
                                    AfterSelect_ADAM6000Device2(e.Node, ref m_adamList, i, true, m_iTimeout);
                                }
                                else if ((((e.Node.ImageIndex == 88) && (adamInfo.DeviceID[0] == (byte)Adam500PnPDeviceID.Adam_500_TCP) && ((adamInfo.DeviceID[1] == 0)))) ||
                                          ((e.Node.ImageIndex == 88) && (adamInfo.DeviceID[0] == (byte)Adam500PnPDeviceID.Adam_500_TCP) && ((adamInfo.DeviceID[1] == 24))))
                                {
                                    // Both halves of the condition need image 88 and the
                                    // Adam_500_TCP ID, and they differ only in DeviceID[1]. For
                                    // image 88 only second-byte values 0 and 24 open a view
                                    // through this test.
                                    m_adamUDP.Connect(AdamType.Adam500, szIP, System.Net.Sockets.ProtocolType.Udp);
                                    AfterSelect_ADAM500_ADAM200Device(e.Node, ref m_adamList, i, true, m_iTimeout);
                                }
                                else if ((e.Node.ImageIndex == 90))
                                {
                                    // Image 90 goes to the same handler as the 500 devices but
                                    // connects with the Adam6000 protocol type.
                                    m_adamUDP.Connect(AdamType.Adam6000, szIP, System.Net.Sockets.ProtocolType.Udp);
                                    AfterSelect_ADAM500_ADAM200Device(e.Node, ref m_adamList, i, true, m_iTimeout);
                                }
                                else if ((e.Node.ImageIndex == 53) && (adamInfo.FwVer[1] < 5))
                                {
                                    // Original 6000 firmware series.
                                    m_adamUDP.Connect(AdamType.Adam6000, szIP, System.Net.Sockets.ProtocolType.Udp);
                                    AfterSelect_ADAM6000Device(e.Node, ref m_adamList, i, true, m_iTimeout);
                                }
                                else if ((e.Node.ImageIndex == 53) && (adamInfo.FwVer[1] >= 5))
                                {
                                    // Advance 6000 firmware series.
                                    m_adamUDP.Connect(AdamType.Adam6000, szIP, System.Net.Sockets.ProtocolType.Udp);
                                    AfterSelect_ADAM6000Device2(e.Node, ref m_adamList, i, true, m_iTimeout);
                                }                               
                                else if (e.Node.ImageIndex == 92)//advSecureDevice list -> go to AfterSelect_ADAM6000SecureDevice
                                {
                                    // Image 92 devices are handed to their handler with no UDP
                                    // Connect in this method.
                                    AfterSelect_ADAM6000SecureDevice(e.Node, ref m_adamList, i, true, m_iTimeout);
                                }
                                else if (e.Node.ImageIndex == 50) //adamlist 2nd layer module name -> go to AfterSelect_ADAM6200Device
                                {
                                    m_adamUDP.Connect(AdamType.Adam6200, szIP, System.Net.Sockets.ProtocolType.Udp);
                                    AfterSelect_ADAM6200Device(e.Node, ref m_adamList, i, true, m_iTimeout);
                                }
                                else if (e.Node.ImageIndex == 74) //advalist 2nd layer module name -> go to AfterSelect_ADAM6200Device
                                {
                                    // An AMAT-6268 under image 74 is told apart by both ID bytes
                                    // and needs the Amat6200 protocol type. All other image-74
                                    // devices use Adam6200.
                                    if (adamInfo.DeviceID[0] == (byte)Adam6000PnPDeviceID.AMAT_6268 && adamInfo.DeviceID[1] == (byte)Adam6000PnPDeviceID.AMAT_6268_DeviceID_2)
                                    {
                                        m_adamUDP.Connect(AdamType.Amat6200, szIP, System.Net.Sockets.ProtocolType.Udp);
                                    }
                                    else
                                    {
                                        m_adamUDP.Connect(AdamType.Adam6200, szIP, System.Net.Sockets.ProtocolType.Udp);
                                    }
                                    // Both protocol choices lead to the same 6200 handler; only
                                    // the socket type set just above differs.
                                    AfterSelect_ADAM6200Device(e.Node, ref m_adamList, i, true, m_iTimeout);
                                }
                                else if (e.Node.ImageIndex == 76) //amalist 2nd layer module name -> go to AfterSelect_ADAM6200Device
                                {
                                    m_adamUDP.Connect(AdamType.Adam6200, szIP, System.Net.Sockets.ProtocolType.Udp);
                                    AfterSelect_ADAM6200Device(e.Node, ref m_adamList, i, true, m_iTimeout);
                                }
                                else if (e.Node.ImageIndex == 57 || e.Node.ImageIndex == 58 || e.Node.ImageIndex == 59) // WISE-4000
                                {
                                    // WISE devices are shown through their web page. false means
                                    // the credentials do not come from a favourite row, unlike the
                                    // true passed in the favourite path.
                                    AfterSelect_LoadDeviceWebPage(ref m_adamList, ref m_adamNetList, i, false);
                                }
                                else if (e.Node.ImageIndex == 54)
                                {
                                    // A native APAX-5070 gets a Modbus socket with its type and
                                    // timeouts but no connect here. The true flag marks it as a
                                    // discovered device.
                                    m_adamModbusSocket = new AdamSocket(AdamType.Apax5070);
                                    m_adamModbusSocket.SetTimeout(m_iTimeout[0], m_iTimeout[1], m_iTimeout[2]);
                                    AfterSelect_APAX5070Device(szIP, e.Node, ref m_adamList, i, true);
                                }
                                else if (e.Node.ImageIndex == 55)
                                {
                                    m_adamModbusSocket = new AdamSocket(AdamType.Apax5071);
                                    m_adamModbusSocket.SetTimeout(m_iTimeout[0], m_iTimeout[1], m_iTimeout[2]);
                                    AfterSelect_APAXEiPnDevice(szIP, e.Node, ref m_adamList, i);
                                }
                                else if (e.Node.ImageIndex == 56)
                                {
                                    m_adamModbusSocket = new AdamSocket(AdamType.Apax5072);
                                    m_adamModbusSocket.SetTimeout(m_iTimeout[0], m_iTimeout[1], m_iTimeout[2]);
                                    AfterSelect_APAXEiPnDevice(szIP, e.Node, ref m_adamList, i);
                                }
                                else if (e.Node.ImageIndex == 37 || e.Node.ImageIndex == 39) // Adam-4571C.4571EC
                                {
                                    m_adamModbusSocket = new AdamSocket(AdamType.Apax5072);
                                    m_adamModbusSocket.SetTimeout(m_iTimeout[0], m_iTimeout[1], m_iTimeout[2]);
                                    AfterSelect_ADAMEiPnDevice(szIP, e.Node, ref m_adamList, i);
                                }
                                // .Net Based device.
                                else if (e.Node.ImageIndex == 61 || e.Node.ImageIndex == 62)
                                {
                                    // In the native branch AMAX goes straight to its handler
                                    // without a UDP Connect, unlike the duplicate-IP and
                                    // third-party paths.
                                    AfterSelect_AMAX5070Device(szIP, e.Node, ref m_adamList, i, true, m_iTimeout);
                                }
                            }
                        }
                        #endregion Native ADAM device 
                        #region 3rd-party ADAM device
                        else if (e.Node.Parent.ImageIndex == 9)
                        {
                            // Third-party devices under parent image 9 mostly open only the
                            // minimal views, after a UDP Connect with the matching protocol type.
                            if (e.Node.ImageIndex == 52)
                            {
                                m_adamUDP.Connect(AdamType.Adam5000Tcp, szIP, System.Net.Sockets.ProtocolType.Udp);
                                AfterSelect_OtherLanDevice(e.Node);
                            }
                            else if ((e.Node.ImageIndex == 53) && (adamInfo.DeviceID[0] == (byte)Adam6000PnPDeviceID.Adam_6541))
                            {
                                // Here the 6541 connects over UDP and opens the second minimal
                                // view. In the native branch it gets the web page instead.
                                m_adamUDP.Connect(AdamType.Adam6000, szIP, System.Net.Sockets.ProtocolType.Udp);
                                AfterSelect_OtherLanDevice2(e.Node);
                            }
                            else if ((e.Node.ImageIndex == 53) && (adamInfo.FwVer[1] < 5))
                            {
                                m_adamUDP.Connect(AdamType.Adam6000, szIP, System.Net.Sockets.ProtocolType.Udp);
                                AfterSelect_OtherLanDevice(e.Node);
                            }
                            else if ((e.Node.ImageIndex == 53) && (adamInfo.FwVer[1] >= 5))
                            {
                                m_adamUDP.Connect(AdamType.Adam6000, szIP, System.Net.Sockets.ProtocolType.Udp);
                                AfterSelect_OtherLanDevice2(e.Node);
                            }
                            else if (e.Node.ImageIndex == 92)
                            {
                                m_adamUDP.Connect(AdamType.Adam6000, szIP, System.Net.Sockets.ProtocolType.Udp);
                                // Secure image-92 devices use their own minimal view and connect
                                // as Adam6000.
                                AfterSelect_SecureOtherLanDevice(e.Node);
                            }
                            else if (e.Node.ImageIndex == 57 || e.Node.ImageIndex == 58 || e.Node.ImageIndex == 59)
                            {
                                AfterSelect_OtherLanDevice2(e.Node);
                            }
                            else if (e.Node.ImageIndex == 50)
                            {
                                m_adamUDP.Connect(AdamType.Adam6200, szIP, System.Net.Sockets.ProtocolType.Udp);
                                AfterSelect_OtherLanDevice2(e.Node);
                            }
                            else if (e.Node.ImageIndex == 88)
                            {
                                m_adamUDP.Connect(AdamType.Adam6200, szIP, System.Net.Sockets.ProtocolType.Udp);
                                AfterSelect_OtherLanDevice2(e.Node);
                            }
                            else if (e.Node.ImageIndex == 74)
                            {
                                m_adamUDP.Connect(AdamType.Adam6200, szIP, System.Net.Sockets.ProtocolType.Udp);
                                AfterSelect_OtherLanDevice2(e.Node);
                            }
                            else if (e.Node.ImageIndex == 76)
                            {
                                m_adamUDP.Connect(AdamType.Adam6200, szIP, System.Net.Sockets.ProtocolType.Udp);
                                AfterSelect_OtherLanDevice2(e.Node);
                            }
                            else if (e.Node.ImageIndex == 54)
                            {
                                m_adamModbusSocket = new AdamSocket(AdamType.Apax5070);
                                m_adamModbusSocket.SetTimeout(m_iTimeout[0], m_iTimeout[1], m_iTimeout[2]);
                                // The third-party APAX-5070 path matches the native one, including
                                // the true flag.
                                AfterSelect_APAX5070Device(szIP, e.Node, ref m_adamList, i, true);
                            }
                            else if (e.Node.ImageIndex == 55)
                            {
                                m_adamModbusSocket = new AdamSocket(AdamType.Apax5071);
                                m_adamModbusSocket.SetTimeout(m_iTimeout[0], m_iTimeout[1], m_iTimeout[2]);
                                AfterSelect_APAXEiPnDevice(szIP, e.Node, ref m_adamList, i);
                            }
                            else if (e.Node.ImageIndex == 56)
                            {
                                m_adamModbusSocket = new AdamSocket(AdamType.Apax5072);
                                m_adamModbusSocket.SetTimeout(m_iTimeout[0], m_iTimeout[1], m_iTimeout[2]);
                                AfterSelect_APAXEiPnDevice(szIP, e.Node, ref m_adamList, i);
                            }
                            else if (e.Node.ImageIndex == 37 || e.Node.ImageIndex == 39) // Adam-4571C.4571EC
                            {
                                m_adamModbusSocket = new AdamSocket(AdamType.Apax5072);
                                m_adamModbusSocket.SetTimeout(m_iTimeout[0], m_iTimeout[1], m_iTimeout[2]);
                                AfterSelect_ADAMEiPnDevice(szIP, e.Node, ref m_adamList, i);
                            }
                            else if (e.Node.ImageIndex == 61 || e.Node.ImageIndex == 62)
                            {
                                m_adamUDP.Connect(AdamType.Amax5070, szIP, System.Net.Sockets.ProtocolType.Udp);
                                AfterSelect_AMAX5070Device(szIP, e.Node, ref m_adamList, i, true, m_iTimeout);
                            }
                            else if (e.Node.ImageIndex == 88 && adamInfo.DeviceID[0] == (byte)Adam500PnPDeviceID.Adam_500_TCP
                                && adamInfo.DeviceID[1] == 0
                                || e.Node.ImageIndex == 88 && adamInfo.DeviceID[0] == (byte)Adam500PnPDeviceID.Adam_500_TCP
                                && adamInfo.DeviceID[1] == 24) 
                            {
                                m_adamUDP.Connect(AdamType.Adam6000, szIP, System.Net.Sockets.ProtocolType.Udp);
                                AfterSelect_OtherLanDevice2(e.Node);                                     
                            }
                        }
                        #endregion 3rd-party ADAM device
                        break;

                    // ADAM module or slot.
                    case 3:
                        #region case 3
                        {

                            // 找出這個模組所屬的網卡，及其完整位址。
                            i = Convert.ToInt32(e.Node.Parent.Tag);
                            // At level 3 the parent's Tag indexes m_adamList. Both sockets are
                            // recreated here, and each branch decides which of them it connects.
                            adamInfo = (AdamInformation)m_adamList[i];
                            IP = adamInfo.IP;
                            szIP = String.Format("{0}.{1}.{2}.{3}", IP[0], IP[1], IP[2], IP[3]);

                            // 初始化網路類別。
                            m_adamUDP = new AdamSocket();
                            m_adamUDP.SetTimeout(m_iTimeout[0], m_iTimeout[1], m_iTimeout[2]);
                            m_adamModbusSocket = new AdamSocket();
                            m_adamModbusSocket.SetTimeout(m_iTimeout[0], m_iTimeout[1], m_iTimeout[2]);

                            // ADAM-6300.
                            if (adamInfo.DeviceID[0] == (byte)Adam6000PnPDeviceID.Adam_6350)
                            {
                                // Ask password.
                                if (UtPasswordUtility.Tool_VerifyPassword(AdamType.Adam6300, szIP, ref adamInfo, m_szSuperPwd) == false)
                                {
                                    MessageBox.Show(UtPasswordUtility.GetLastErrorMessage(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    // This break leaves the whole switch. The final
                                    // RefreshMenuAndToolbar call still runs, but no view is
                                    // opened.
                                    break;
                                }

                                // This branch is chosen by device ID, not by parent image, so it
                                // runs for a 6350 under any device image. The UDP connect comes
                                // after the password check, so a refused password connects
                                // nothing.
                                m_adamUDP.Connect(AdamType.Adam6300, szIP, System.Net.Sockets.ProtocolType.Udp);
                                // The model comes from the first child of the device node, which
                                // holds the model name.
                                Adam6000Type type = UtClass.GetAdam6000Type(e.Node.Parent.Nodes[0].Text);

                                // 6350 not support modbus tcp before version 1.10B01.
                                if (type == Adam6000Type.ADAM_6350)
                                {
                                    // For the 6350, Modbus/TCP is connected only when the firmware
                                    // check returns 1. Otherwise the sub-view runs with an
                                    // unconnected Modbus socket.
                                    if (1 == UtClass.ChkFwDetailVersionSupport(ref m_adamUDP, "1.10 B01"))
                                    {
                                        m_adamModbusSocket.Connect(AdamType.Adam6000, szIP, System.Net.Sockets.ProtocolType.Tcp);
                                    }
                                }
                                else
                                {
                                    // Model types other than ADAM_6350 under the 6350 ID connect
                                    // Modbus/TCP with no firmware check.
                                    m_adamModbusSocket.Connect(AdamType.Adam6000, szIP, System.Net.Sockets.ProtocolType.Tcp);
                                }

                                // The sub-view reaches both sockets through the shared fields. It
                                // gets m_adamList and i, so it reads the entry whose password was
                                // just verified.
                                AfterSelect_ADAM6000DeviceSub(type, e.Node, ref m_adamList, i, m_iTimeout);
                            }

                            // ADAM-5000/TCP.
                            else if (e.Node.Parent.ImageIndex == 52)
                            {
                                // Ask password.
                                if (UtPasswordUtility.Tool_VerifyPassword(AdamType.Adam5000Tcp,
                                                                            szIP, ref adamInfo, m_szSuperPwd) == false)
                                {
                                    // For 5000/TCP no message is shown here when the password
                                    // check fails. It is left to the verify call itself.
                                    break;
                                }

                                // UDP must be connected before the firmware check below, because
                                // ChkFwDetailVersionSupport works through m_adamUDP.
                                m_adamUDP.Connect(AdamType.Adam5000Tcp, szIP, System.Net.Sockets.ProtocolType.Udp);

                                // 如果小於 2.007 B17 版，需要先輸入密碼才能設定
                                if (1 == (UtClass.ChkFwDetailVersionSupport(ref m_adamUDP, "2.007 B17")))
                                {
                                    // A refused access check returns at once and skips the final
                                    // RefreshMenuAndToolbar. A failed password, by contrast, uses
                                    // break and still reaches the refresh.
                                    if (false == CheckAccessControl())
                                    {
                                        return;
                                    }
                                }

                                // Modbus/TCP socket connect.
                                m_adamModbusSocket.Connect(AdamType.Adam5000Tcp, szIP, System.Net.Sockets.ProtocolType.Tcp);
                                // k is the slot number. Only the module branch uses it; the
                                // group-list branch ignores it.
                                k = Convert.ToInt32(e.Node.Tag);

                                Adam5000Type adam5000;
                                adam5000 = GetAdam5000Type(e.Node.Text);

                                // Under a 5000/TCP device, image 23 is a module slot and image 32
                                // the group control list. Any other image opens nothing, even
                                // though both sockets are already connected.
                                if (e.Node.ImageIndex == 23)
                                {
                                    // Module.
                                    AfterSelect_ADAM5000TcpSlot(adam5000, e.Node, k, m_iTimeout);
                                }
                                else if (e.Node.ImageIndex == 32)
                                {
                                    // Group Control List.
                                    AfterSelect_ADAM5000TCP_GCL(ref m_adamList, i, m_iTimeout);
                                }
                            }
                            // ADAM-500.
                            else if (e.Node.Parent.ImageIndex == 88 && adamInfo.DeviceID[0] == (byte)Adam500PnPDeviceID.Adam_500_TCP)
                            {
                                m_adamUDP.Connect(AdamType.Adam500, szIP, System.Net.Sockets.ProtocolType.Udp);

                                // ADAM-500 always uses Modbus port 502 here, with no lookup from
                                // the device. AdamSeriesType must be set before Connect, because
                                // this overload takes no type.
                                int modbusPort = 502;
                                m_adamModbusSocket.AdamSeriesType = AdamType.Adam500;
                                m_adamModbusSocket.Connect(szIP, System.Net.Sockets.ProtocolType.Tcp, modbusPort);

                                // The model comes from the text of the device's first child node,
                                // as in the 6000 path.
                                Adam500Type adam500 = GetAdam500Type(e.Node.Parent.Nodes[0].Text);
                                // At this depth image 88 is the device's own sub-item and image 32
                                // its group control list.
                                if (e.Node.ImageIndex == 88)
                                {
                                    AfterSelect_ADAM500DeviceSub(adam500, e.Node, ref m_adamList, i, m_iTimeout);
                                }
                                else if (e.Node.ImageIndex == 32)
                                {
                                    AfterSelect_ADAM500GCL(adam500, e.Node, ref m_adamList, i, m_iTimeout);
                                }
                            }
                            // ADAM-200 series.
                            else if (e.Node.Parent.ImageIndex == 90)
                            {
                                // ADAM-200 subtypes are told apart by the raw device-ID pairs (2,
                                // 23) and (2, 80).
                                if (adamInfo.DeviceID[0] == 2 && adamInfo.DeviceID[1] == 23)
                                {
                                    // ADAM-200 sub-nodes connect neither socket in this method.
                                    // Their handlers receive the event args, the IP and the
                                    // timeouts.
                                    AfterSelect_ADAM217pnSubDeviceNode(e, szIP, m_iTimeout);
                                }
                                else if (adamInfo.DeviceID[0] == 2 && adamInfo.DeviceID[1] == 80)
                                {
                                    AfterSelect_ADAM250SubDeviceNode(e, szIP, m_iTimeout);
                                }
                            }
                            // ADAM-6000.
                            else if (e.Node.Parent.ImageIndex == 53)
                            {
                                // UDP is connected first because the TLS mode query below reads
                                // through m_adamUDP.
                                m_adamUDP.Connect(AdamType.Adam6000, szIP, System.Net.Sockets.ProtocolType.Udp);

                                // Ask password.
                                TlsSecurityMode mode = TlsSecurityMode.TlsSecurityModeNone;
                                // If the mode cannot be read, the code does not fail. Validation
                                // goes ahead as if TLS were off.
                                if (false == UtPasswordUtility.GetTlsSecurityModeEnable(ref m_adamUDP, out mode))
                                {
                                    mode = TlsSecurityMode.TlsSecurityModeNone;
                                }
                                // m_tlsServer goes by ref, so validation may replace the TLS
                                // server object kept in the field.
                                if (UtPasswordUtility.ValidatePasswordWithPreSetValue(ref m_tlsServer, szIP, AdamType.Adam6000, ref adamInfo, mode, m_szSuperPwd) == false)
                                {
                                    MessageBox.Show(UtPasswordUtility.GetLastErrorMessage(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    break;
                                }

                                // On firmware that passes the 3.01 check, an access-control prompt
                                // follows the password. A refusal returns without the menu
                                // refresh.
                                if (1 == UtClass.ChkFwSup(ref m_adamUDP, 3.01f))
                                {
                                    // ChkFwSup returns an int, and only the value 1 counts as
                                    // supported here, as with ChkFwDetailVersionSupport elsewhere.
                                    if (false == CheckAccessControl())
                                    {
                                        return;
                                    }
                                }

                                // 5.x.x.x FW.X adam 6000 support modbus/tcp
                                if (((AdamInformation)m_adamList[i]).FwVer[1] >= 5 && RefreshModbusTable() == false)
                                {
                                    // The && short-circuits, so RefreshModbusTable runs only for
                                    // firmware 5 and later. For older firmware the table is not
                                    // refreshed and the flow continues. A failed refresh returns
                                    // and skips the menu refresh.
                                    return;
                                }

                                // The 0 is only a starting value. The out call always overwrites
                                // it, and a false result then replaces it with 502.
                                int modbusPort = 0;
                                // The Modbus/TCP port is read from the device. When the read fails
                                // it falls back to the standard 502.
                                if (m_adamUDP.Configuration().GetModbusTcpPort(out modbusPort) == false)
                                {
                                    modbusPort = 502;
                                }

                                m_adamModbusSocket.AdamSeriesType = AdamType.Adam6000;
                                m_adamModbusSocket.Connect(szIP, System.Net.Sockets.ProtocolType.Tcp, modbusPort);

                                Adam6000Type type = UtClass.GetAdam6000Type(e.Node.Parent.Nodes[0].Text);
                                // Image 53 at this depth is the device sub-item and image 32 the
                                // group control list, the same pairing used for 5000/TCP and 500.
                                if (e.Node.ImageIndex == 53)
                                {
                                    AfterSelect_ADAM6000DeviceSub(type, e.Node, ref m_adamList, i, m_iTimeout);
                                }
                                else if (e.Node.ImageIndex == 32)
                                {
                                    // Group Control List.
                                    AfterSelect_ADAM6000GCL(type, e.Node, ref m_adamList, i, m_iTimeout);
                                }
                            }
                            // ADAM-6200 or Amat6268, 6268-18
                            else if (e.Node.Parent.ImageIndex == 50 || e.Node.Parent.ImageIndex == 74 || e.Node.Parent.ImageIndex == 76)
                            {
                                // Only the UDP protocol type depends on the AMAT ID. Both paths
                                // pass the same arguments to the 6200-family handler, and neither
                                // connects the Modbus socket in this method.
                                if (adamInfo.DeviceID[0] == (byte)Adam6000PnPDeviceID.AMAT_6268 && adamInfo.DeviceID[1] == (byte)Adam6000PnPDeviceID.AMAT_6268_DeviceID_2)
                                {
                                    m_adamUDP.Connect(AdamType.Amat6200, szIP, System.Net.Sockets.ProtocolType.Udp);
                                    AfterSelect_Adam6200FamilySubDeviceNode(e, szIP, m_iTimeout);
                                }
                                else
                                {
                                    m_adamUDP.Connect(AdamType.Adam6200, szIP, System.Net.Sockets.ProtocolType.Udp);
                                    AfterSelect_Adam6200FamilySubDeviceNode(e, szIP, m_iTimeout);
                                }
                            }
                            else if (e.Node.Parent.ImageIndex == 92)
                            {
                                // Secure 6000 sub-nodes connect neither socket in this method.
                                AfterSelect_Adam6000SecureSubDeviceNode(e, szIP, m_iTimeout);
                            }
                            else if (e.Node.Parent.ImageIndex == 37 || e.Node.Parent.ImageIndex == 39)
                            {
                                // The 4571C/4571EC drop the generic Modbus socket made above and
                                // use an Apax5072-typed one instead.
                                m_adamModbusSocket = new AdamSocket(AdamType.Apax5072);
                                m_adamModbusSocket.SetTimeout(m_iTimeout[0], m_iTimeout[1], m_iTimeout[2]);
                                AfterSelect_ADAMEiPnDeviceSub(AdamType.Adam6100, szIP, m_iTimeout, ref m_adamList, i);
                            }
                            // APAX-5070.
                            else if (e.Node.Parent.ImageIndex == 54)
                            {
                                // Ask password.
                                if (UtPasswordUtility.Tool_VerifyPassword(AdamType.Apax5070, szIP, ref adamInfo, m_szSuperPwd) == false)
                                {
                                    // A failed APAX-5070 password ends the switch. This method
                                    // shows no message, and the Modbus socket is not rebuilt with
                                    // the APAX type.
                                    break;
                                }

                                // k is the slot index from the node's Tag. It goes to the slot
                                // handler along with the device's list entry.
                                k = Convert.ToInt32(e.Node.Tag);
                                m_adamModbusSocket = new AdamSocket(AdamType.Apax5070);
                                m_adamModbusSocket.SetTimeout(m_iTimeout[0], m_iTimeout[1], m_iTimeout[2]);
                                AfterSelect_APAX5000Slot(szIP, k, m_iTimeout, ref m_adamList, i);
                            }
                            // APAX-5071.
                            else if (e.Node.Parent.ImageIndex == 55)
                            {
                                k = Convert.ToInt32(e.Node.Tag);
                                m_adamModbusSocket = new AdamSocket(AdamType.Apax5071);
                                m_adamModbusSocket.SetTimeout(m_iTimeout[0], m_iTimeout[1], m_iTimeout[2]);
                                // The 5071 and 5072 share one slot handler and are told apart only
                                // by the AdamType passed in.
                                AfterSelect_APAXEiPnSlot(AdamType.Apax5071, szIP, k, m_iTimeout, ref m_adamList, i);
                            }
                            // APAX-5072.
                            else if (e.Node.Parent.ImageIndex == 56)
                            {
                                k = Convert.ToInt32(e.Node.Tag);
                                m_adamModbusSocket = new AdamSocket(AdamType.Apax5072);
                                m_adamModbusSocket.SetTimeout(m_iTimeout[0], m_iTimeout[1], m_iTimeout[2]);
                                AfterSelect_APAXEiPnSlot(AdamType.Apax5072, szIP, k, m_iTimeout, ref m_adamList, i);
                            }
                            else if (e.Node.Parent.ImageIndex >= 61 && e.Node.Parent.ImageIndex <= 73)
                            {
                                // Parent images 61 through 73 inclusive all count as AMAX here, a
                                // wider range than the 61 and 62 tested at device level.
                                m_adamUDP.Connect(AdamType.Amax5070, szIP, System.Net.Sockets.ProtocolType.Udp);
                                int index = Convert.ToInt32(e.Node.Tag);
                                // Here m_iTimeout[3], the scan-interval entry, is passed on its
                                // own instead of the whole timeout array, and with no idle-time
                                // adjustment.
                                AfterSelect_AMAX5000SubDevice(szIP, index, m_iTimeout[3], ref m_adamList, i);
                            }
                        }
                        #endregion 
                        break;

                    // ADAM-5000/TCP, ADAM-6000 module channels.
                    case 4:
                        // Level 4 channels hang under a module under a device, so the
                        // grandparent's Tag indexes m_adamList.
                        i = Convert.ToInt32(e.Node.Parent.Parent.Tag);
                        adamInfo = (AdamInformation)m_adamList[i];
                        IP = adamInfo.IP;
                        szIP = String.Format("{0}.{1}.{2}.{3}", IP[0], IP[1], IP[2], IP[3]);

                        // 初始化網路類別。
                        m_adamUDP = new AdamSocket();
                        m_adamUDP.SetTimeout(m_iTimeout[0], m_iTimeout[1], m_iTimeout[2]);
                        m_adamModbusSocket = new AdamSocket();
                        m_adamModbusSocket.SetTimeout(m_iTimeout[0], m_iTimeout[1], m_iTimeout[2]);

                        // m_iTimeout[3] is the base scan interval. It may be stretched according
                        // to host idle time before use.
                        nInterval = m_iTimeout[3];
                        UtClass.HostIdleTimeHelper.AdjustScanIntervalByHostIdleTime(adamInfo, ref nInterval);

                        // ADAM-5000/TCP.
                        if (e.Node.Parent.Parent.ImageIndex == 52)
                        {
                            // The UDP connect result is not checked, but the channel view opens
                            // only if the Modbus/TCP connect below succeeds.
                            m_adamUDP.Connect(AdamType.Adam5000Tcp, szIP, System.Net.Sockets.ProtocolType.Udp);

                            if (m_adamModbusSocket.Connect(AdamType.Adam5000Tcp, szIP, System.Net.Sockets.ProtocolType.Tcp) == true)
                            {
                                // j is the slot from the parent module node and k the channel from
                                // this node.
                                j = Convert.ToInt32(e.Node.Parent.Tag);
                                k = Convert.ToInt32(e.Node.Tag);

                                Adam5000Type adam5000;
                                // The 5000 type is taken from the parent slot's text.
                                adam5000 = GetAdam5000Type(e.Node.Parent.Text);

                                AfterSelect_ADAM5000TcpChannel(adam5000, j, k, nInterval);
                            }
                            else
                            {
                                MessageBox.Show("Connect module failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }

                        // ADAM-6300.
                        else if (adamInfo.DeviceID[0] == (byte)Adam6000PnPDeviceID.Adam_6350)
                        {
                            // For the 6350 only the UDP connect is checked. No Modbus/TCP socket
                            // is connected at this level.
                            if (m_adamUDP.Connect(AdamType.Adam6300, szIP, System.Net.Sockets.ProtocolType.Udp) == true)
                            {
                                k = Convert.ToInt32(e.Node.Tag);

                                Adam6000Type adam6000;
                                adam6000 = UtClass.GetAdam6000Type(e.Node.Parent.Text);

                                // The 6300 channel view also receives the node, unlike the other
                                // channel handlers.
                                AfterSelect_ADAM6300Channel(adam6000, k, nInterval, e.Node);
                            }
                            else
                            {
                                MessageBox.Show("Connect module failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }

                        // ADAM-6000.
                        else if (e.Node.Parent.Parent.ImageIndex == 53)
                        {
                            m_adamUDP.Connect(AdamType.Adam6000, szIP, System.Net.Sockets.ProtocolType.Udp);

                            // 5.x.x.x FW.X adam 6000 support modbus/tcp
                            if (adamInfo.FwVer[1] >= 5 && RefreshModbusTable() == false)
                            {
                                // For firmware 5 and later a failed table refresh returns here,
                                // before any Modbus connect, and the menu refresh is skipped.
                                return;
                            }

                            int modbusPort = 0;
                            if (m_adamUDP.Configuration().GetModbusTcpPort(out modbusPort) == false)
                            {
                                modbusPort = 502;
                            }

                            // always to daq socket -> correct setting for connecting.
                            m_adamModbusSocket.AdamSeriesType =  AdamType.Adam6000;
                            if (m_adamModbusSocket.Connect(szIP, System.Net.Sockets.ProtocolType.Tcp, modbusPort) == true)
                            {
                                k = Convert.ToInt32(e.Node.Tag);

                                Adam6000Type adam6000;
                                adam6000 = UtClass.GetAdam6000Type(e.Node.Parent.Text);

                                // The same firmware split as at device level picks the channel
                                // view: below 5 the first variant, otherwise the second.
                                if (adamInfo.FwVer[1] < 5)
                                {
                                    AfterSelect_ADAM6000Channel(adam6000, k, nInterval);
                                }
                                else
                                {
                                    AfterSelect_ADAM6000Channel2(adam6000, k, nInterval);
                                }
                            }
                            else
                            {
                                MessageBox.Show("Connect module failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                        // ADAM-6200 or Amat6268, 6268-18
                        else if (e.Node.Parent.Parent.ImageIndex == 50 || e.Node.Parent.Parent.ImageIndex == 74 || e.Node.Parent.Parent.ImageIndex == 76)
                        {
                            // An image-74 grandparent always connects as Amat6200 at this depth,
                            // with no check of the device ID.
                            if (e.Node.Parent.Parent.ImageIndex == 74)
                            {
                                m_adamUDP.Connect(AdamType.Amat6200, szIP, System.Net.Sockets.ProtocolType.Udp);
                            }
                            else
                            {
                                m_adamUDP.Connect(AdamType.Adam6200, szIP, System.Net.Sockets.ProtocolType.Udp);
                            }

                            // Unlike the 6000 branch, 6200-family channels always refresh the
                            // Modbus table, with no firmware condition.
                            if (RefreshModbusTable() == false)
                            {
                                return;
                            }

                            int modbusPort = 0;
                            if (m_adamUDP.Configuration().GetModbusTcpPort(out modbusPort) == false)
                            {
                                modbusPort = 502;
                            }

                            m_adamModbusSocket.AdamSeriesType = AdamType.Adam6200;

                            if (m_adamModbusSocket.Connect(szIP, System.Net.Sockets.ProtocolType.Tcp, modbusPort) == true)
                            {
                                k = Convert.ToInt32(e.Node.Tag);

                                Adam6000Type adam6000;
                                adam6000 = UtClass.GetAdam6000Type(e.Node.Parent.Text);

                                // The ADAM-6266 model name is shared. Under image 74 it is
                                // remapped to the -18 variant so the channel form uses that
                                // variant's layout.
                                if (adam6000 == Adam6000Type.ADAM_6266)
                                {
                                    if (e.Node.Parent.Parent.ImageIndex == 74)
                                    {
                                        adam6000 = Adam6000Type.ADAM_6266_18;
                                    }
                                }
                                AfterSelect_ADAM6200Channel(adam6000, k, nInterval);
                            }
                            else
                            {
                                MessageBox.Show("Connect module failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                        else if (e.Node.Parent.Parent.ImageIndex == 92)
                        {
                            // Secure 6000 channels connect neither socket in this method. The
                            // handler also gets i, the device's position in m_adamList.
                            k = Convert.ToInt32(e.Node.Tag);

                            Adam6000Type adam6000;
                            adam6000 = UtClass.GetAdam6000Type(e.Node.Parent.Text);
                            AfterSelect_ADAM6000SecureChannel(adam6000, k, nInterval, i);
                        }
                        else if (e.Node.Parent.ImageIndex >= 61 && e.Node.Parent.ImageIndex <= 73)
                        {
                            m_adamUDP.Connect(AdamType.Amax5070, szIP, System.Net.Sockets.ProtocolType.Udp);
                            j = Convert.ToInt32(e.Node.Tag);
                            // AMAX channels get nInterval after the idle-time adjustment, whereas
                            // the level-3 AMAX path passes m_iTimeout[3] unchanged.
                            AfterSelect_AMAX5000SubDevice(szIP, j, nInterval, ref m_adamList, i);
                        }
                        break;
                }
            }
            #endregion Node Ethernet
            #region Node Favorite.
            else if (e.Node.FullPath.IndexOf("Favorite") == 0)
            {
                // Favorite nodes below level 1 each map to a row of the DataSet table named after
                // the group node. The row index is the device node's position within its group.
                if (e.Node.Level > 1)
                {
                    // Level 2 is a device under a group, level 3 a slot or sub-item under a
                    // device, and level 4 or deeper a channel. Each climbs to the group node for
                    // the table name and to the device node for the row index.
                    if (e.Node.Level == 2)
                    {
                        // The table is looked up by the group node's text. DataTableCollection
                        // returns null for an unknown name, so a group whose text matches no table
                        // makes the Rows access throw.
                        row = dsUserDfd.Tables[e.Node.Parent.Text].Rows[e.Node.Index];
                    }
                    else if (e.Node.Level == 3)
                    {
                        row = dsUserDfd.Tables[e.Node.Parent.Parent.Text].Rows[e.Node.Parent.Index];
                    }
                    else
                    {
                        // This else covers level 4 and any deeper level, treating all of them as
                        // channels.
                        row = dsUserDfd.Tables[e.Node.Parent.Parent.Parent.Text].Rows[e.Node.Parent.Parent.Index];
                    }

                    // Save the timeout.
                    if (row["Protocol"].ToString() == "TCP")
                    {
                        // Only TCP rows fill m_iFavoriteTimeout. int.Parse throws on a blank or
                        // non-numeric cell. For rows of any other protocol the array keeps
                        // whatever it held before.
                        m_iFavoriteTimeout[0] = int.Parse(row["Timeout0"].ToString());
                        m_iFavoriteTimeout[1] = int.Parse(row["Timeout1"].ToString());
                        m_iFavoriteTimeout[2] = int.Parse(row["Timeout2"].ToString());
                        m_iFavoriteTimeout[3] = int.Parse(row["Timeout3"].ToString());
                    }
                }

                // Level 0, the Favorite root, has no case, so selecting it only refreshes the
                // menus.
                switch (e.Node.Level)
                {
                    // Group
                    // Feature for ADAM.NET Green Edition
                    // Show Device Information Form.
                    case 1:
                        AfterSelect_FavoriteGroupsGroup(e.Node);
                        break;

                    // ADAM Module.
                    // Feature for ADAM.NET Green Edition
                    // Show I/O Form.
                    case 2:
                        #region case 2 
                        //i/o control form
                        {
                            String nodeName = e.Node.Parent.Text;
                            // The device row is looked up again here. This repeats the lookup done
                            // above for level 2.
                            row = dsUserDfd.Tables[nodeName].Rows[e.Node.Index];
                            // AdamType is compared as exact, case-sensitive text, so the stored
                            // values must match these literals. Any other value ends in the "not
                            // supported" message.
                            String ownerType = row["AdamType"].ToString();
                            if (ownerType == "Adam4000" || ownerType == "Adam5000")
                            {
                                // ComPort and Address come from the row rather than from node
                                // Tags.
                                i = System.Convert.ToInt32(row["ComPort"].ToString());
                                j = System.Convert.ToInt32(row["Address"].ToString());

                                m_adamCom = new AdamCom(i);
                                if (m_adamCom.OpenComPort() == true)
                                {
                                    int timeout;
                                    int scanInterval;
                                    Baudrate baudrate;
                                    Databits databits;
                                    Parity parity;
                                    Stopbits stopbits;
                                    // Serial settings come from the saved row, not from the live
                                    // comSet array, so a favourite replays the saved
                                    // configuration.
                                    GetCOMsetting(out timeout, out scanInterval, out baudrate, out databits, out parity, out stopbits, row);

                                    // The settings that GetCOMsetting unpacked from the row are
                                    // applied in the same order as in the serial branch: port
                                    // state first, then timeouts.
                                    m_adamCom.SetComPortState(baudrate, databits, parity, stopbits, FlowControl.NoFlowControl);
                                    m_adamCom.SetComPortTimeout(timeout, timeout, 0, timeout, 0);

                                    // ADAM4000 Device
                                    if (e.Node.ImageIndex == 13)
                                    {
                                        m_adamCom.Checksum = true;
                                        string typeName = row["ModuleType"].ToString();
                                        // The module type comes from the saved ModuleType column.
                                        // No firmware read is made, unlike the device query in the
                                        // live serial path.
                                        Adam4000Type adam4000 = Get4000ModuleType_Group(typeName);
                                        AfterSelect_ADAM4000DeviceASCII(adam4000, e.Node, i, j, scanInterval);
                                    }
                                    else if (e.Node.ImageIndex == 11)
                                    {
                                        m_adamCom.Checksum = false;
                                        string typeName = row["ModuleType"].ToString();
                                        Adam4000Type adam4000 = Get4000ModuleType_Group(typeName);
                                        AfterSelect_ADAM4000DeviceASCII(adam4000, e.Node, i, j, scanInterval);
                                    }
                                    else if (e.Node.ImageIndex == 15)
                                    {
                                        string typeName = row["ModuleType"].ToString();
                                        Adam4000Type adam4000 = Get4000ModuleType_Group(typeName);
                                        AfterSelect_ADAM4000DeviceMODBUS(adam4000, e.Node, i, j, scanInterval, (int)baudrate);
                                    }

                                    // ADAM5000 Device
                                    else if (e.Node.ImageIndex == 19)
                                    {
                                        m_adamCom.Checksum = true;
                                        AfterSelect_ADAM5000DeviceASCII(e.Node, j);
                                    }
                                    else if (e.Node.ImageIndex == 17)
                                    {
                                        m_adamCom.Checksum = false;
                                        AfterSelect_ADAM5000DeviceASCII(e.Node, j);
                                    }
                                    else if (e.Node.ImageIndex == 21)
                                    {
                                        AfterSelect_ADAM5000DeviceMODBUS(e.Node, j);
                                    }
                                }
                                else
                                {
                                    m_adamCom = null;
                                    MessageBox.Show("Open COM" + i.ToString() + " failed!" + "\nPlease make sure no other applicaiton using the port!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                            else if (ownerType == "Adam5000Tcp" || ownerType == "Adam6000")
                            {
                                szIP = row["IP"].ToString();

                                m_adamUDP = new AdamSocket();
                                // The three socket timeouts come straight from the row's Timeout0
                                // to Timeout2 columns. The handler receives m_iFavoriteTimeout,
                                // which was filled from the same columns when the row's Protocol
                                // is TCP.
                                m_adamUDP.SetTimeout(Convert.ToInt32(row["Timeout0"].ToString()), Convert.ToInt32(row["Timeout1"].ToString()), Convert.ToInt32(row["Timeout2"].ToString()));
                                // ADAM-5000/TCP.
                                if (e.Node.ImageIndex == 52)
                                {
                                    m_adamUDP.Connect(AdamType.Adam5000Tcp, szIP, System.Net.Sockets.ProtocolType.Udp);

                                    // Favourites do no discovery, so the device list is fetched
                                    // directly by IP with a 2000 ms timeout. The single result
                                    // becomes index 0 of m_adamList_Group.
                                    if (AdamSocket.GetAdamDeviceList(szIP, 2000, out m_adamList_Group))
                                    {
                                        // Index 0 and false tell the handler to use the one-entry
                                        // group list and to treat the device as a favourite.
                                        AfterSelect_ADAM5000TcpDevice(e.Node, ref m_adamList_Group, 0, false, m_iFavoriteTimeout);
                                    }
                                    else
                                    {
                                        MessageBox.Show("Get module information failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                }

                                // ADAM-6000.
                                else if (e.Node.ImageIndex == 53)
                                {
                                    m_adamUDP.Connect(AdamType.Adam6000, szIP, System.Net.Sockets.ProtocolType.Udp);

                                    if (AdamSocket.GetAdamDeviceList(szIP, 2000, out m_adamList_Group))
                                    {
                                        // Old ADAM-6000
                                        if (((AdamInformation)m_adamList_Group[0]).FwVer[1] < 5)
                                        {
                                            // The firmware split reads the freshly fetched entry,
                                            // not the saved row. A device whose firmware changed
                                            // since it was saved therefore gets the matching view.
                                            AfterSelect_ADAM6000Device(e.Node, ref m_adamList_Group, 0, false, m_iFavoriteTimeout);
                                        }
                                        // Advance ADAM-6000.
                                        else
                                        {
                                            AfterSelect_ADAM6000Device2(e.Node, ref m_adamList_Group, 0, false, m_iFavoriteTimeout);
                                        }
                                    }
                                    else
                                    {
                                        MessageBox.Show("Get module information failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                }
                            }
                            else if (ownerType == "Adam6200" || ownerType == "Amat6200")
                            {
                                szIP = row["IP"].ToString();

                                m_adamUDP = new AdamSocket();
                                m_adamUDP.SetTimeout(Convert.ToInt32(row["Timeout0"].ToString()), Convert.ToInt32(row["Timeout1"].ToString()), Convert.ToInt32(row["Timeout2"].ToString()));

                                if (e.Node.ImageIndex == 50)
                                {
                                    m_adamUDP.Connect(AdamType.Adam6200, szIP, System.Net.Sockets.ProtocolType.Udp);

                                    if (AdamSocket.GetAdamDeviceList(szIP, 2000, out m_adamList_Group))
                                    {
                                        AfterSelect_ADAM6200Device(e.Node, ref m_adamList_Group, 0, false, m_iFavoriteTimeout);
                                    }
                                    else
                                    {
                                        MessageBox.Show("Get module information failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                }
                                else if (e.Node.ImageIndex == 74) //amat
                                {
                                    // Image-74 favourites always connect as Amat6200 here, with no
                                    // device-ID check.
                                    m_adamUDP.Connect(AdamType.Amat6200, szIP, System.Net.Sockets.ProtocolType.Udp);

                                    if (AdamSocket.GetAdamDeviceList(szIP, 2000, out m_adamList_Group))
                                    {
                                        AfterSelect_ADAM6200Device(e.Node, ref m_adamList_Group, 0, false, m_iFavoriteTimeout);
                                    }
                                    else
                                    {
                                        MessageBox.Show("Get module information failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                }
                                else
                                {
                                    // Any other image under a 6200 or AMAT row is refused with a
                                    // message.
                                    MessageBox.Show("Module is not supported for Favorite!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                            else if (ownerType == "Adam6300") 
                            {
                                szIP = row["IP"].ToString();

                                // Unlike the other favourite paths, no timeout is set before this
                                // connect. It connects with the Adam6200 type even though the row
                                // is Adam6300.
                                m_adamUDP = new AdamSocket();

                                // ADAM-6000.
                                if (e.Node.ImageIndex == 53)
                                {
                                    m_adamUDP.Connect(AdamType.Adam6200, szIP, System.Net.Sockets.ProtocolType.Udp);

                                    if (AdamSocket.GetAdamDeviceList(szIP, 2000, out m_adamList_Group))
                                    {
                                        AfterSelect_ADAM6000Device2(e.Node, ref m_adamList_Group, 0, false, m_iFavoriteTimeout); // Advance ADAM-6000.
                                    }
                                    else
                                    {
                                        MessageBox.Show("Get module information failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                }
                                else
                                {
                                    MessageBox.Show("Module is not supported for Favorite!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                            // WISE, APAX, AMAX devices.
                            else if (ownerType == "Wise4000L" || ownerType == "Wise4000" || ownerType == "Wise4000E" || ownerType == "Adam3600")
                            {
                                if (e.Node.ImageIndex == 57 || e.Node.ImageIndex == 58 || e.Node.ImageIndex == 59) // WISE-4000
                                {
                                    szIP = row["IP"].ToString();

                                    // No UDP socket is created for web-page favourites. The
                                    // device-list fetch supplies the MAC used below.
                                    if (AdamSocket.GetAdamDeviceList(szIP, 2000, out m_adamList_Group))
                                    {
                                        // For web-page devices the saved MAC, account type and
                                        // password are packed into one entry. The true flag passes
                                        // these stored credentials to the page loader.
                                        m_adamNetList_Group = new ArrayList();
                                        adamNetInfo = new AdamNetInfo();
                                        adamNetInfo.Mac = ((AdamInformation)m_adamList_Group[0]).Mac;
                                        // The stored AccountType must be the integer value of
                                        // AdamNetUserType, or int.Parse throws.
                                        adamNetInfo.UserType = (AdamNetUserType)int.Parse(row["AccountType"].ToString());
                                        adamNetInfo.Password = row["Password"].ToString();
                                        // The net list has exactly one entry, matching index 0 of
                                        // m_adamList_Group, so the loader reads both lists at the
                                        // same index.
                                        m_adamNetList_Group.Add(adamNetInfo);
                                        AfterSelect_LoadDeviceWebPage(ref m_adamList_Group, ref m_adamNetList_Group, 0, true);
                                    }
                                    else
                                    {
                                        MessageBox.Show("Get module information failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                }
                                else
                                {
                                    MessageBox.Show("Module is not supported for Favorite!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                            else if (ownerType == "Apax5070")
                            {
                                szIP = row["IP"].ToString();
                                if (e.Node.ImageIndex == 54)
                                {
                                    if (AdamSocket.GetAdamDeviceList(szIP, 2000, out m_adamList_Group))
                                    {
                                        m_adamModbusSocket = new AdamSocket(AdamType.Apax5070);
                                        // Only the Modbus socket is prepared for APAX favourites,
                                        // with the row's timeouts. No UDP socket is created.
                                        m_adamModbusSocket.SetTimeout(Convert.ToInt32(row["Timeout0"].ToString()), Convert.ToInt32(row["Timeout1"].ToString()), Convert.ToInt32(row["Timeout2"].ToString()));
                                        // false marks a favourite, the counterpart of the true
                                        // passed for discovered APAX devices.
                                        AfterSelect_APAX5070Device(szIP, e.Node, ref m_adamList_Group, 0, false);
                                    }
                                    else
                                    {
                                        MessageBox.Show("Get module information failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                }
                                else
                                {
                                    MessageBox.Show("Module is not supported for Favorite!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                            else if(ownerType == "Amax5070" || "Amax5072" == ownerType)
                            {
                                szIP = row["IP"].ToString();
                                if (e.Node.ImageIndex == 61 || e.Node.ImageIndex == 62)
                                {
                                    if (AdamSocket.GetAdamDeviceList(szIP, 2000, out m_adamList_Group))
                                    {
                                        m_adamModbusSocket = new AdamSocket(AdamType.Amax5070);
                                        m_adamModbusSocket.SetTimeout(Convert.ToInt32(row["Timeout0"].ToString()), Convert.ToInt32(row["Timeout1"].ToString()), Convert.ToInt32(row["Timeout2"].ToString()));
                                        // This call passes the live m_iTimeout rather than
                                        // m_iFavoriteTimeout, unlike the other favourite paths.
                                        AfterSelect_AMAX5070Device(szIP, e.Node, ref m_adamList_Group, 0, false, m_iTimeout);
                                    }
                                    else
                                    {
                                        MessageBox.Show("Get module information failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                }
                                else
                                {
                                    MessageBox.Show("Module is not supported for Favorite!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                            else if (ownerType == "Adam5630" || ownerType == "Adam6700")
                            {
                                szIP = row["IP"].ToString();
                                // Adam5630 and Adam6700 rows open the web page with no image
                                // check, unlike the WISE branch.
                                if (AdamSocket.GetAdamDeviceList(szIP, 2000, out m_adamList_Group))
                                {
                                    m_adamNetList_Group = new ArrayList();
                                    adamNetInfo = new AdamNetInfo();
                                    adamNetInfo.Mac = ((AdamInformation)m_adamList_Group[0]).Mac;
                                    adamNetInfo.UserType = (AdamNetUserType)int.Parse(row["AccountType"].ToString());
                                    adamNetInfo.Password = row["Password"].ToString();
                                    m_adamNetList_Group.Add(adamNetInfo);
                                    AfterSelect_LoadDeviceWebPage(ref m_adamList_Group, ref m_adamNetList_Group, 0, true);
                                }
                                else
                                {
                                    MessageBox.Show("Get module information failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                            else if (ownerType == "Adam500")
                            {
                                // An Adam500 row covers both the TCP model (image 88) and the
                                // serial ones (images 82, 84 and 86), so the image decides between
                                // a socket and a COM port.
                                if (e.Node.ImageIndex == 88)
                                {
                                    szIP = row["IP"].ToString();

                                    m_adamUDP = new AdamSocket();
                                    m_adamUDP.SetTimeout(Convert.ToInt32(row["Timeout0"].ToString()), Convert.ToInt32(row["Timeout1"].ToString()), Convert.ToInt32(row["Timeout2"].ToString()));
                                    m_adamUDP.Connect(AdamType.Adam500, szIP, System.Net.Sockets.ProtocolType.Udp);

                                    if (AdamSocket.GetAdamDeviceList(szIP, 2000, out m_adamList_Group))
                                    {
                                        AfterSelect_ADAM500_ADAM200Device(e.Node, ref m_adamList_Group, 0, false, m_iFavoriteTimeout);
                                    }
                                    else
                                    {
                                        MessageBox.Show("Get module information failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                }
                                else if ((e.Node.ImageIndex == 86) || (e.Node.ImageIndex == 82) || e.Node.ImageIndex == 84)
                                {
                                    // Serial 500 favourites read their port and address from the
                                    // row, like the 4000 and 5000 rows.
                                    i = System.Convert.ToInt32(row["ComPort"].ToString());
                                    j = System.Convert.ToInt32(row["Address"].ToString());

                                    m_adamCom = new AdamCom(i);

                                    if (m_adamCom.OpenComPort())
                                    {
                                        int timeout;
                                        int scanInterval;
                                        Baudrate baudrate;
                                        Databits databits;
                                        Parity parity;
                                        Stopbits stopbits;
                                        GetCOMsetting(out timeout, out scanInterval, out baudrate, out databits, out parity, out stopbits, row);

                                        m_adamCom.SetComPortState(baudrate, databits, parity, stopbits, FlowControl.NoFlowControl);
                                        m_adamCom.SetComPortTimeout(timeout, timeout, 0, timeout, 0);
                                        Adam500Type adam500;
                                        adam500 = Get500ModuleType_Group(row["ModuleType"].ToString());

                                        if (e.Node.ImageIndex == 84)
                                        {
                                            m_adamCom.Checksum = true;
                                            AfterSelect_ADAM500DeviceASCII(adam500, e.Node, i, j, scanInterval);
                                        }
                                        else if (e.Node.ImageIndex == 82)
                                        {
                                            m_adamCom.Checksum = false;
                                            AfterSelect_ADAM500DeviceASCII(adam500, e.Node, i, j, scanInterval);
                                        }
                                        else if (e.Node.ImageIndex == 86)
                                        {
                                            // Unlike the live serial path, which sets no Checksum
                                            // for Modbus, this favourite path clears it before
                                            // calling the Modbus handler.
                                            m_adamCom.Checksum = false;
                                            AfterSelect_ADAM500DeviceMODBUS(adam500, e.Node, i, j, scanInterval, (int)baudrate);
                                        }
                                    }

                                    else
                                    {
                                        m_adamCom = null;
                                        MessageBox.Show("Open COM" + i.ToString() + " failed!" + "\nPlease make sure no other applicaiton using the port!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                }
                            }
                            else
                            {
                                // Module is not supported.
                                MessageBox.Show("Module is not supported for Favorite!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                        #endregion 
                        break;

                    // ADAM device sub item such as slore.
                    // Feature for ADAM.NET Green Edition
                    // Show Device Information or Control Form at this level.
                    case 3:
                        #region case 3
                        {
                            string nodeName = e.Node.Parent.Parent.Text;
                            // A level-3 favourite node is a slot or channel, so the row index
                            // comes from its parent device node.
                            row = dsUserDfd.Tables[nodeName].Rows[e.Node.Parent.Index];
                            String ownerType = row["AdamType"].ToString();
                            if (ownerType == "Adam4000" || ownerType == "Adam5000")
                            {
                                i = System.Convert.ToInt32(row["ComPort"].ToString());
                                j = System.Convert.ToInt32(row["Address"].ToString());

                                m_adamCom = new AdamCom(i);

                                if (m_adamCom.OpenComPort() == true)
                                {
                                    int Timeout;
                                    int ScanInterval;
                                    Baudrate Baudrate;
                                    Databits Databits;
                                    Parity Parity;
                                    Stopbits Stopbits;
                                    GetCOMsetting(out Timeout, out ScanInterval, out Baudrate, out Databits, out Parity, out Stopbits, row);

                                    m_adamCom.SetComPortState(Baudrate, Databits, Parity, Stopbits, FlowControl.NoFlowControl);
                                    m_adamCom.SetComPortTimeout(Timeout, Timeout, 0, Timeout, 0);
                                    // ADAM-4000.
                                    if (e.Node.Parent.ImageIndex == 13)
                                    {
                                        m_adamCom.Checksum = true;
                                        k = Convert.ToInt32(e.Node.Tag);

                                        Adam4000Type adam4000;
                                        string typeName = row["ModuleType"].ToString();
                                        adam4000 = Get4000ModuleType_Group(typeName);
                                        // The channel handler gets ScanInterval from the row
                                        // instead of from comSet.
                                        AfterSelect_ADAM4000_4100_ChannelASCII(adam4000, e.Node, j, k, ScanInterval);
                                    }
                                    else if (e.Node.Parent.ImageIndex == 11)
                                    {
                                        m_adamCom.Checksum = false;
                                        k = Convert.ToInt32(e.Node.Tag);

                                        Adam4000Type adam4000;
                                        string typeName = row["ModuleType"].ToString();
                                        adam4000 = Get4000ModuleType_Group(typeName);
                                        AfterSelect_ADAM4000_4100_ChannelASCII(adam4000, e.Node, j, k, ScanInterval);
                                    }
                                    else if (e.Node.Parent.ImageIndex == 15)
                                    {
                                        k = Convert.ToInt32(e.Node.Tag);

                                        Adam4000Type adam4000;
                                        string typeName = row["ModuleType"].ToString();
                                        adam4000 = Get4000ModuleType_Group(typeName);
                                        AfterSelect_ADAM4000_4100_ChannelMODBUS(adam4000, e.Node, j, k, ScanInterval);
                                    }

                                    // ADAM-5000.
                                    else if (e.Node.Parent.ImageIndex == 19)
                                    {
                                        m_adamCom.Checksum = true;
                                        l = Convert.ToInt32(e.Node.Tag);

                                        Adam5000Type adam5000;
                                        // The slot type comes from the slot node's text, not from
                                        // the row.
                                        adam5000 = GetAdam5000Type(e.Node.Text);
                                        AfterSelect_ADAM5000SlotASCII(adam5000, e.Node, j, l, ScanInterval);
                                    }
                                    else if (e.Node.Parent.ImageIndex == 17)
                                    {
                                        m_adamCom.Checksum = false;
                                        l = Convert.ToInt32(e.Node.Tag);

                                        Adam5000Type adam5000;
                                        adam5000 = GetAdam5000Type(e.Node.Text);
                                        AfterSelect_ADAM5000SlotASCII(adam5000, e.Node, j, l, ScanInterval);
                                    }
                                    else if (e.Node.Parent.ImageIndex == 21)
                                    {
                                        l = Convert.ToInt32(e.Node.Tag);

                                        Adam5000Type adam5000;
                                        adam5000 = GetAdam5000Type(e.Node.Text);
                                        AfterSelect_ADAM5000SlotMODBUS(adam5000, e.Node, j, l, ScanInterval);
                                    }
                                }
                                else
                                {
                                    m_adamCom = null;
                                    MessageBox.Show("Open COM" + i.ToString() + " failed!" + "\nPlease make sure no other applicaiton using the port!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                            else if (ownerType == "Adam5000Tcp" || ownerType == "Adam6000")
                            {
                                szIP = row["IP"].ToString();

                                // 初始化網路類別。
                                m_adamUDP = new AdamSocket();
                                // Level-3 network favourites take their socket timeouts from
                                // m_iFavoriteTimeout, which was filled from this row's columns at
                                // the top of the Favorite block.
                                m_adamUDP.SetTimeout(m_iFavoriteTimeout[0], m_iFavoriteTimeout[1], m_iFavoriteTimeout[2]);
                                m_adamModbusSocket = new AdamSocket();
                                m_adamModbusSocket.SetTimeout(m_iFavoriteTimeout[0], m_iFavoriteTimeout[1], m_iFavoriteTimeout[2]);

                                // ADAM-5000/TCP.
                                if (e.Node.Parent.ImageIndex == 52)
                                {
                                    // Ask password.
                                    string szTemp = row["Password"].ToString();
                                    // The saved password is offered first. After a successful
                                    // check the value, which may have been corrected, is written
                                    // back to the row so the next visit reuses it.
                                    if (UtPasswordUtility.Tool_VerifyPassword(AdamType.Adam5000Tcp, szIP, ref szTemp) == false)
                                    {
                                        MessageBox.Show(UtPasswordUtility.GetLastErrorMessage(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        // This break leaves the Favorite switch, so
                                        // RefreshMenuAndToolbar still runs.
                                        break;
                                    }
                                    row["Password"] = szTemp;

                                    // Get module information.
                                    if (AdamSocket.GetAdamDeviceList(szIP, 2000, out m_adamList_Group))
                                    {
                                        // ADAM-5000/TCP needs the UDP connection first.
                                        m_adamUDP.Connect(AdamType.Adam5000Tcp, szIP, System.Net.Sockets.ProtocolType.Udp);

                                        // Modbus/TCP socket connect.
                                        if (m_adamModbusSocket.Connect(AdamType.Adam5000Tcp, szIP, System.Net.Sockets.ProtocolType.Tcp) == true)
                                        {
                                            // Show group control list.
                                            if (e.Node.ImageIndex == 32)
                                            {
                                                // The group control list reads entry 0 of the
                                                // freshly fetched list.
                                                AfterSelect_ADAM5000TCP_GCL(ref m_adamList_Group, 0, m_iFavoriteTimeout);
                                            }
                                            else
                                            {
                                                k = Convert.ToInt32(e.Node.Tag);

                                                Adam5000Type adam5000;
                                                adam5000 = GetAdam5000Type(e.Node.Text);

                                                AfterSelect_ADAM5000TcpSlot(adam5000, e.Node, k, m_iFavoriteTimeout);
                                            }
                                        }
                                        else
                                        {
                                            MessageBox.Show("Connect module failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        }
                                    }
                                    else
                                    {
                                        MessageBox.Show("Get module information failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                }
                                // ADAM-6000.
                                else if (e.Node.Parent.ImageIndex == 53)
                                {
                                    m_adamUDP.Connect(AdamType.Adam6000, szIP, System.Net.Sockets.ProtocolType.Udp);

                                    // Ask if device is protected.
                                    string szTemp = row["Password"].ToString();
                                    TlsSecurityMode mode = TlsSecurityMode.TlsSecurityModeNone;
                                    if (false == UtPasswordUtility.GetTlsSecurityModeEnable(ref m_adamUDP, out mode))
                                    {
                                        mode = TlsSecurityMode.TlsSecurityModeNone;
                                    }

                                    // Verify password.
                                    int nMaxLength;
                                    // GetPasswordMaxLength reads over the UDP connection made
                                    // above, so it must come after that Connect.
                                    if (false == m_adamUDP.Configuration().GetPasswordMaxLength(out nMaxLength))
                                    {
                                        // When the device does not report a password length, the
                                        // maximum defaults to 8.
                                        nMaxLength = 8;  // If failed, use default IDCH/ICR password length.
                                    }
                                    // The saved password is offered by ref together with the
                                    // length limit. A rejection shows the last error and ends the
                                    // switch.
                                    if (UtPasswordUtility.ValidatePassword(ref m_tlsServer, szIP, AdamType.Adam6000, mode, ref szTemp, nMaxLength, true) == false)
                                    {
                                        MessageBox.Show(UtPasswordUtility.GetLastErrorMessage(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        break;
                                    }
                                    row["Password"] = szTemp;

                                    // Get module information.
                                    if (AdamSocket.GetAdamDeviceList(szIP, 2000, out m_adamList_Group))
                                    {
                                        // An empty device list ends the selection here, before
                                        // index 0 is read below.
                                        if (m_adamList_Group.Count <= 0)
                                        {
                                            return;
                                        }

                                        // 5.x.x.x FW.X adam 6000 support modbus/tcp
                                        if (((AdamInformation)m_adamList_Group[0]).FwVer[1] >= 5 && RefreshModbusTable() == false)
                                        {
                                            // Firmware 5 and later must refresh the Modbus table
                                            // before connecting. A failure returns and skips the
                                            // menu refresh.
                                            return;
                                        }

                                        // Modbus port.
                                        int modbusPort = 0;
                                        if (m_adamUDP.Configuration().GetModbusTcpPort(out modbusPort) == false)
                                        {
                                            modbusPort = 502;
                                        }

                                        // Modbus/TCP socket connect.
                                        m_adamModbusSocket.AdamSeriesType = AdamType.Adam6000;
                                        if (m_adamModbusSocket.Connect(szIP, System.Net.Sockets.ProtocolType.Tcp, modbusPort) == true)
                                        {
                                            Adam6000Type type = UtClass.GetAdam6000Type(e.Node.Parent.Nodes[0].Text);
                                            if (e.Node.ImageIndex == 53)
                                            {
                                                AfterSelect_ADAM6000DeviceSub(type, e.Node, ref m_adamList_Group, 0, m_iFavoriteTimeout);
                                            }
                                            // Show group control list.
                                            else if (e.Node.ImageIndex == 32)
                                            {
                                                AfterSelect_ADAM6000GCL(type, e.Node, ref m_adamList_Group, 0, m_iFavoriteTimeout);
                                            }
                                        }
                                        else
                                        {
                                            MessageBox.Show("Connect module failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        }
                                    }
                                    else
                                    {
                                        MessageBox.Show("Get module information failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                }
                            }
                            else if (ownerType == "Adam6200" || ownerType == "Amat6200")
                            {
                                szIP = row["IP"].ToString();

                                m_adamUDP = new AdamSocket();
                                m_adamUDP.SetTimeout(m_iFavoriteTimeout[0], m_iFavoriteTimeout[1], m_iFavoriteTimeout[2]);
                                m_adamModbusSocket = new AdamSocket();
                                m_adamModbusSocket.SetTimeout(m_iFavoriteTimeout[0], m_iFavoriteTimeout[1], m_iFavoriteTimeout[2]);

                                // Only parent images 50 and 74 are handled for 6200 and AMAT
                                // favourites at this level. Any other parent image opens nothing.
                                if (e.Node.Parent.ImageIndex == 50 || e.Node.Parent.ImageIndex == 74)
                                {
                                    if (e.Node.Parent.ImageIndex == 50)
                                    {
                                        m_adamUDP.Connect(AdamType.Adam6200, szIP, System.Net.Sockets.ProtocolType.Udp);
                                    }
                                    else if (e.Node.Parent.ImageIndex == 74)
                                    {
                                        m_adamUDP.Connect(AdamType.Amat6200, szIP, System.Net.Sockets.ProtocolType.Udp);
                                    }

                                    // Ask if device is protected.
                                    string szTemp = row["Password"].ToString();
                                    TlsSecurityMode mode = TlsSecurityMode.TlsSecurityModeNone;
                                    if (false == UtPasswordUtility.GetTlsSecurityModeEnable(ref m_adamUDP, out mode))
                                    {
                                        mode = TlsSecurityMode.TlsSecurityModeNone;
                                    }

                                    // Verify password.
                                    int nMaxLength;
                                    if (false == m_adamUDP.Configuration().GetPasswordMaxLength(out nMaxLength))
                                    {
                                        nMaxLength = 8;  // If failed, use default IDCH/ICR password length.
                                    }
                                    if (UtPasswordUtility.ValidatePassword(ref m_tlsServer, szIP, AdamType.Adam6200, mode, ref szTemp, nMaxLength, true) == false)
                                    {
                                        MessageBox.Show(UtPasswordUtility.GetLastErrorMessage(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        break;
                                    }
                                    row["Password"] = szTemp;

                                    // Get module information.
                                    if (AdamSocket.GetAdamDeviceList(szIP, 2000, out m_adamList_Group))
                                    {
                                        // This table refresh runs for every 6200-family favourite,
                                        // with no firmware condition.
                                        if (false == RefreshModbusTable())
                                        {
                                            return; // Unable to update modbus table.
                                        }

                                        // Modbus port.
                                        int modbusPort = 0;
                                        if (m_adamUDP.Configuration().GetModbusTcpPort(out modbusPort) == false)
                                        {
                                            modbusPort = 502;
                                        }

                                        m_adamModbusSocket.AdamSeriesType = AdamType.Adam6200;
                                        if (m_adamModbusSocket.Connect(szIP, System.Net.Sockets.ProtocolType.Tcp, modbusPort) == true)
                                        {
                                            Adam6000Type type = UtClass.GetAdam6000Type(e.Node.Parent.Nodes[0].Text);
                                            // The AMAT type from the saved ModuleType overrides
                                            // the name read from the tree node.
                                            type = GetAdamTypeForAmatModule(type, row["ModuleType"].ToString());

                                            if (e.Node.ImageIndex == 50)
                                            {
                                                AfterSelect_ADAM6200DeviceSub(type, e.Node, ref m_adamList_Group, 0, m_iFavoriteTimeout);
                                            }
                                            // Show group control list.
                                            else if (e.Node.ImageIndex == 32)
                                            {
                                                AfterSelect_ADAM6200GCL(type, e.Node, ref m_adamList_Group, 0, m_iFavoriteTimeout);
                                            }
                                        }
                                        else
                                        {
                                            MessageBox.Show("Connect module failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        }  
                                    }
                                    else
                                    {
                                        MessageBox.Show("Get module information failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                }
                            }
                            else if (ownerType == "Adam6300")
                            {
                                szIP = row["IP"].ToString();

                                m_adamUDP = new AdamSocket();
                                m_adamUDP.SetTimeout(m_iFavoriteTimeout[0], m_iFavoriteTimeout[1], m_iFavoriteTimeout[2]);
                                m_adamModbusSocket = new AdamSocket();
                                m_adamModbusSocket.SetTimeout(m_iFavoriteTimeout[0], m_iFavoriteTimeout[1], m_iFavoriteTimeout[2]);

                                if (e.Node.Parent.ImageIndex == 53)
                                {
                                    // Ask password.
                                    string szTemp = row["Password"].ToString();
                                    if (UtPasswordUtility.Tool_VerifyPassword(AdamType.Adam6300, szIP, ref szTemp) == false)
                                    {
                                        MessageBox.Show(UtPasswordUtility.GetLastErrorMessage(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        break;
                                    }
                                    row["Password"] = szTemp;

                                    // Get module information.
                                    if (AdamSocket.GetAdamDeviceList(szIP, 2000, out m_adamList_Group))
                                    {
                                        // Here the device-list fetch comes before the UDP connect,
                                        // the reverse of the order in the 6000 branch.
                                        if (m_adamUDP.Connect(AdamType.Adam6300, szIP, System.Net.Sockets.ProtocolType.Udp) == true)
                                        {
                                            Adam6000Type type = UtClass.GetAdam6000Type(e.Node.Parent.Nodes[0].Text);

                                            // 6350 not support modbus tcp before version 1.10B01.
                                            if (type != Adam6000Type.ADAM_6350 || 1 == UtClass.ChkFwDetailVersionSupport(ref m_adamUDP, "1.10 B01"))
                                            {
                                                // The condition folds the device-level 6350 rule
                                                // into one test: any other model connects at once,
                                                // and a 6350 connects only when the firmware check
                                                // returns 1.
                                                m_adamModbusSocket.Connect(AdamType.Adam6000, szIP, System.Net.Sockets.ProtocolType.Tcp);
                                            }

                                            AfterSelect_ADAM6000DeviceSub(type, e.Node, ref m_adamList_Group, 0, m_iFavoriteTimeout);
                                        }
                                        else
                                        {
                                            MessageBox.Show("Connect module failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        }
                                    }
                                    else
                                    {
                                        MessageBox.Show("Get module information failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                }
                            }
                            else if (ownerType == "Apax5070")
                            {
                                szIP = row["IP"].ToString();

                                // Ask password.
                                if (e.Node.Parent.ImageIndex == 54)
                                {
                                    string szTemp = row["Password"].ToString();
                                    if (UtPasswordUtility.Tool_VerifyPassword(AdamType.Apax5070, szIP, ref szTemp) == false)
                                    {
                                        MessageBox.Show(UtPasswordUtility.GetLastErrorMessage(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        break;
                                    }

                                    // Get module information.
                                    if (AdamSocket.GetAdamDeviceList(szIP, 2000, out m_adamList_Group))
                                    {
                                        // For APAX the password is saved only after the device
                                        // list fetch succeeds, unlike the other branches, which
                                        // save it straight after validation.
                                        row["Password"] = szTemp;

                                        k = Convert.ToInt32(e.Node.Tag);
                                        m_adamModbusSocket = new AdamSocket(AdamType.Apax5070);
                                        m_adamModbusSocket.SetTimeout(m_iFavoriteTimeout[0], m_iFavoriteTimeout[1], m_iFavoriteTimeout[2]);
                                        // Entry 0 of the fetched list and the favourite timeouts
                                        // go to the same slot handler the live tree uses.
                                        AfterSelect_APAX5000Slot(szIP, k, m_iFavoriteTimeout, ref m_adamList_Group, 0);
                                    }
                                    else
                                    {
                                        MessageBox.Show("Get module information failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                }
                            }
                            else if (ownerType == "Adam500")
                            {
                                szIP = row["IP"].ToString();

                                // Prepare the network object and it's parameter
                                m_adamUDP = new AdamSocket();
                                m_adamUDP.SetTimeout(m_iFavoriteTimeout[0], m_iFavoriteTimeout[1], m_iFavoriteTimeout[2]);
                                m_adamModbusSocket = new AdamSocket();
                                m_adamModbusSocket.SetTimeout(m_iFavoriteTimeout[0], m_iFavoriteTimeout[1], m_iFavoriteTimeout[2]);

                                // ADAM-500 needs the UDP connection first.
                                m_adamUDP.Connect(AdamType.Adam500, szIP, System.Net.Sockets.ProtocolType.Udp);

                                // Get Modbus Information via UDP
                                if (AdamSocket.GetAdamDeviceList(szIP, 2000, out m_adamList_Group))
                                {
                                    // Modbus port.
                                    int modbusPort = 0;
                                    // Unlike the live 500 path, which always uses 502, the
                                    // favourite path first asks the device for its Modbus port.
                                    if (m_adamUDP.Configuration().GetModbusTcpPort(out modbusPort) == false)
                                    {
                                        modbusPort = 502;
                                    }

                                    m_adamModbusSocket.AdamSeriesType = AdamType.Adam500;
                                    if (m_adamModbusSocket.Connect(szIP, System.Net.Sockets.ProtocolType.Tcp, modbusPort) == true)
                                    {
                                        Adam500Type type = GetAdam500Type(e.Node.Parent.Nodes[0].Text);

                                        if (e.Node.ImageIndex == 88)
                                        {
                                            AfterSelect_ADAM500DeviceSub(type, e.Node, ref m_adamList_Group, 0, m_iFavoriteTimeout);
                                        }
                                        else if (e.Node.ImageIndex == 32)
                                        {
                                            AfterSelect_ADAM500GCL(type, e.Node, ref m_adamList_Group, 0, m_iFavoriteTimeout);
                                        }
                                    }
                                    else
                                    {
                                        MessageBox.Show("Connect module failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                }
                                else
                                {
                                    MessageBox.Show("Get module information failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                        }
                        #endregion
                        break;

                    // ADAM device sub item such as channel.
                    // Feature for ADAM.NET Green Edition
                    // Show I/O Form.
                    case 4:
                        #region case 4

                        // A level-4 favourite is a channel. Its device row is reached through the
                        // great-grandparent group node and the grandparent's index.
                        string nodeNameL2 = e.Node.Parent.Parent.Parent.Text;
                        row = dsUserDfd.Tables[nodeNameL2].Rows[e.Node.Parent.Parent.Index];
                        String ownerTyepL2 = row["AdamType"].ToString();
                        // Only Adam5000 serial rows are handled at this level; Adam4000 rows have
                        // no case here.
                        if (ownerTyepL2 == "Adam5000")
                        {
                            i = System.Convert.ToInt32(row["ComPort"].ToString());
                            j = System.Convert.ToInt32(row["Address"].ToString());
                            // k comes from the parent slot's Tag and l from this node's Tag, in
                            // the same slot-then-channel order as the live level-4 serial branch.
                            k = Convert.ToInt32(e.Node.Parent.Tag);
                            l = Convert.ToInt32(e.Node.Tag);

                            m_adamCom = new AdamCom(i);

                            if (m_adamCom.OpenComPort() == true)
                            {
                                int Timeout;
                                int ScanInterval;
                                Baudrate Baudrate;
                                Databits Databits;
                                Parity Parity;
                                Stopbits Stopbits;
                                GetCOMsetting(out Timeout, out ScanInterval, out Baudrate, out Databits, out Parity, out Stopbits, row);

                                m_adamCom.SetComPortState(Baudrate, Databits, Parity, Stopbits, FlowControl.NoFlowControl);
                                m_adamCom.SetComPortTimeout(Timeout, Timeout, 0, Timeout, 0);

                                if (e.Node.Parent.Parent.ImageIndex == 19)
                                {
                                    m_adamCom.Checksum = true;

                                    Adam5000Type adam5000;
                                    adam5000 = GetAdam5000Type(e.Node.Parent.Text);
                                    AfterSelect_ADAM5000ChannelASCII(adam5000, j, k, l, ScanInterval);
                                }
                                else if (e.Node.Parent.Parent.ImageIndex == 17)
                                {
                                    m_adamCom.Checksum = false;

                                    Adam5000Type adam5000;
                                    adam5000 = GetAdam5000Type(e.Node.Parent.Text);
                                    AfterSelect_ADAM5000ChannelASCII(adam5000, j, k, l, ScanInterval);
                                }
                            }
                            else
                            {
                                m_adamCom = null;
                                MessageBox.Show("Open COM" + i.ToString() + " failed!" + "\nPlease make sure no other applicaiton using the port!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                        else if (ownerTyepL2 == "Adam5000Tcp" || ownerTyepL2 == "Adam6000")
                        {
                            l = Convert.ToInt32(e.Node.Parent.Parent.Tag);
                            szIP = row["IP"].ToString();

                            // Prepare the network object and it's parameter
                            nInterval = m_iFavoriteTimeout[3];

                            // 5000/TCP channels use nInterval without any idle-time adjustment,
                            // because that branch fetches no device information.
                            m_adamUDP = new AdamSocket();
                            m_adamUDP.SetTimeout(m_iFavoriteTimeout[0], m_iFavoriteTimeout[1], m_iFavoriteTimeout[2]);
                            m_adamModbusSocket = new AdamSocket();
                            m_adamModbusSocket.SetTimeout(m_iFavoriteTimeout[0], m_iFavoriteTimeout[1], m_iFavoriteTimeout[2]);

                            // ADAM-5000/TCP.
                            if (e.Node.Parent.Parent.ImageIndex == 52)
                            {
                                m_adamUDP.Connect(AdamType.Adam5000Tcp, szIP, System.Net.Sockets.ProtocolType.Udp);

                                // Modbus/TCP socket connect.
                                if (m_adamModbusSocket.Connect(AdamType.Adam5000Tcp, szIP, System.Net.Sockets.ProtocolType.Tcp) == true)
                                {
                                    j = Convert.ToInt32(e.Node.Parent.Tag);
                                    k = Convert.ToInt32(e.Node.Tag);

                                    Adam5000Type adam5000;
                                    adam5000 = GetAdam5000Type(e.Node.Parent.Text);

                                    AfterSelect_ADAM5000TcpChannel(adam5000, j, k, nInterval);
                                }
                                else
                                {
                                    MessageBox.Show("Connect module failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                            else if (e.Node.Parent.Parent.ImageIndex == 53)
                            {
                                // For 6000 channels the Modbus port is read and connected before
                                // the device list is fetched. The list is then used only for the
                                // interval adjustment and the firmware split.
                                m_adamUDP.Connect(AdamType.Adam6000, szIP, System.Net.Sockets.ProtocolType.Udp);

                                int modbusPort = 0;
                                if (m_adamUDP.Configuration().GetModbusTcpPort(out modbusPort) == false)
                                {
                                    modbusPort = 502;
                                }

                                // Modbus/TCP socket connect.
                                m_adamModbusSocket.AdamSeriesType = AdamType.Adam6000;
                                if (m_adamModbusSocket.Connect(szIP, System.Net.Sockets.ProtocolType.Tcp, modbusPort) == true)
                                {
                                    // Get module information.
                                    if (AdamSocket.GetAdamDeviceList(szIP, 2000, out m_adamList_Group))
                                    {
                                        // Calate scanning interval
                                        adamInfo = (AdamInformation)m_adamList_Group[0];
                                        // The interval is adjusted only after the device list is
                                        // fetched, because the adjustment needs that device's
                                        // information.
                                        UtClass.HostIdleTimeHelper.AdjustScanIntervalByHostIdleTime(adamInfo, ref nInterval);

                                        k = Convert.ToInt32(e.Node.Tag);

                                        Adam6000Type adam6000;
                                        adam6000 = UtClass.GetAdam6000Type(e.Node.Parent.Text);

                                        // The firmware version is read from the fetched entry, as
                                        // at level 2.
                                        if (adamInfo.FwVer[1] < 5)
                                        {
                                            AfterSelect_ADAM6000Channel(adam6000, k, nInterval);
                                        }
                                        else
                                        {
                                            AfterSelect_ADAM6000Channel2(adam6000, k, nInterval);
                                        }
                                    }
                                    else
                                    {
                                        MessageBox.Show("Get module information failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                }
                                else
                                {
                                    MessageBox.Show("Connect module failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                        }
                        else if (ownerTyepL2 == "Adam6200" || ownerTyepL2 == "Amat6200")
                        {
                            l = Convert.ToInt32(e.Node.Parent.Parent.Tag);
                            szIP = row["IP"].ToString();

                            // Prepare the network object and it's parameter
                            nInterval = m_iFavoriteTimeout[3];

                            m_adamUDP = new AdamSocket();
                            m_adamUDP.SetTimeout(m_iFavoriteTimeout[0], m_iFavoriteTimeout[1], m_iFavoriteTimeout[2]);
                            m_adamModbusSocket = new AdamSocket();
                            m_adamModbusSocket.SetTimeout(m_iFavoriteTimeout[0], m_iFavoriteTimeout[1], m_iFavoriteTimeout[2]);

                            // Only parent images 50 and 74 are handled here; any other image opens
                            // nothing.
                            if (e.Node.Parent.Parent.ImageIndex == 50 || e.Node.Parent.Parent.ImageIndex == 74)
                            {
                                if (e.Node.Parent.Parent.ImageIndex == 50)
                                {
                                    m_adamUDP.Connect(AdamType.Adam6200, szIP, System.Net.Sockets.ProtocolType.Udp);
                                }
                                else
                                {
                                    m_adamUDP.Connect(AdamType.Amat6200, szIP, System.Net.Sockets.ProtocolType.Udp);
                                }

                                // The table refresh comes before the Modbus connect and runs for
                                // this family with no condition.
                                if (RefreshModbusTable() == false)
                                {
                                    return;  // Unable to update modbus table.
                                }

                                int modbusPort = 0;
                                if (m_adamUDP.Configuration().GetModbusTcpPort(out modbusPort) == false)
                                {
                                    modbusPort = 502;
                                }

                                m_adamModbusSocket.AdamSeriesType = AdamType.Adam6200;
                                if (m_adamModbusSocket.Connect(szIP, System.Net.Sockets.ProtocolType.Tcp, modbusPort) == true)
                                {
                                    if (AdamSocket.GetAdamDeviceList(szIP, 2000, out m_adamList_Group))
                                    {
                                        // Calate scanning interval
                                        adamInfo = (AdamInformation)m_adamList_Group[0];
                                        UtClass.HostIdleTimeHelper.AdjustScanIntervalByHostIdleTime(adamInfo, ref nInterval);

                                        k = Convert.ToInt32(e.Node.Tag);

                                        Adam6000Type adam6000;
                                        adam6000 = UtClass.GetAdam6000Type(e.Node.Parent.Text);
                                        // As at level 3, the saved ModuleType can replace the type
                                        // derived from the node for AMAT modules.
                                        adam6000 = GetAdamTypeForAmatModule(adam6000, row["ModuleType"].ToString());

                                        AfterSelect_ADAM6200Channel(adam6000, k, nInterval);
                                    }
                                    else
                                    {
                                        MessageBox.Show("Get module information failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                }
                                else
                                {
                                    MessageBox.Show("Connect module failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                        }
                        else if (ownerTyepL2 == "Adam6300")
                        {
                            szIP = row["IP"].ToString();

                            // No Modbus socket is built for 6300 channels, the same as in the live
                            // level-4 6300 branch.
                            m_adamUDP = new AdamSocket();
                            m_adamUDP.SetTimeout(m_iFavoriteTimeout[0], m_iFavoriteTimeout[1], m_iFavoriteTimeout[2]);

                            // Prepare the network object and it's parameter
                            nInterval = m_iFavoriteTimeout[3];

                            // ADAM-6300.
                            if (m_adamUDP.Connect(AdamType.Adam6300, szIP, System.Net.Sockets.ProtocolType.Udp) == true)
                            {
                                // Get module information.
                                if (AdamSocket.GetAdamDeviceList(szIP, 2000, out m_adamList_Group))
                                {
                                    // Calate scanning interval
                                    adamInfo = (AdamInformation)m_adamList_Group[0];
                                    UtClass.HostIdleTimeHelper.AdjustScanIntervalByHostIdleTime(adamInfo, ref nInterval);

                                    k = Convert.ToInt32(e.Node.Tag);

                                    Adam6000Type adam6000;
                                    adam6000 = UtClass.GetAdam6000Type(e.Node.Parent.Text);

                                    AfterSelect_ADAM6300Channel(adam6000, k, nInterval, e.Node);
                                }
                                else
                                {
                                    MessageBox.Show("Get module information failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                            else
                            {
                                MessageBox.Show("Connect module failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                        #endregion
                        break;
                }
            }
            #endregion Node Favorite.
            #region Node Adam.
            else if (e.Node.FullPath.IndexOf("ADAM") == 0)
            {
                // ADAM-5510 Web page link.
                if (e.Node.Level == 1)
                {
                    // Under the ADAM root only level-1 nodes do anything. They open the 5510 web
                    // link.
                    AfterSelect_ADAM5510Series(e.Node);
                }
            }
            #endregion Node Adam.
            #region Node Wireless
            else if (e.Node.FullPath.IndexOf("Wireless") == 0)
            {
                // Wireless levels: 0 is the root, 1 a COM port, 2 a network, 3 a folder and 4 a
                // module.
                switch (e.Node.Level)
                {
                    // Wireless folder.
                    // Show the welcome form for Wireless node.
                    case 0:
                        frmInformation = new Advantech.WsnForm.FormInformation();
                        SetActiveForm(frmInformation);
                        break;

                    // Node COM ports.
                    // Default.
                    case 1:
                        // This is the same COM-port handling as the Serial root, sharing the
                        // comSet array, so settings made under either root apply to both.
                        i = (int)e.Node.Tag;
                        m_adamCom = new AdamCom(i);
                        if (m_adamCom.OpenComPort() == true)
                        {
                            frmCom = new Advantech.AdamForm.FormComPort(i, ref comSet[i]);
                            SetActiveForm(frmCom);
                        }
                        else
                        {
                            m_adamCom = null;
                            MessageBox.Show("Open COM" + i.ToString() + " failed!" + "\nPlease make sure no other applicaiton using the port!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        break;

                    // 無線網路節點.
                    // Show the welcome form for network node
                    case 2:
                        AfterSelect_WirelessCoordinator(e.Node);
                        break;

                    // 節點目錄.
                    case 3:
                        // Wireless End Devices
                        if (e.Node.Index == 0)
                        {
                            // Folders are told apart by their position among their siblings: index
                            // 0 is end devices, index 1 routers, and any later index the topology
                            // view. Reordering the children changes which view opens.
                            AfterSelect_WirelessEndDeviceFolder(e.Node);
                        }

                        // Wireless Router Devices
                        else if (e.Node.Index == 1)
                        {
                            AfterSelect_WirelessRouterFolder(e.Node);
                        }

                        else
                        {
                            AfterSelect_WirelessTopology(e.Node);
                        }
                        break;

                    // Wireless Node Module.
                    case 4:
                        // Wireless End Device module.
                        if (e.Node.Parent.Index == 0)
                        {
                            // Modules are classed by their folder's index. Only folder 0 gives
                            // end-device modules; every other folder, including the topology one,
                            // gives router modules.
                            AfterSelect_WirelessEndDeviceModule(e.Node);
                        }
                        // Wireless Router Device module.
                        else
                        {
                            AfterSelect_WirelessRouterModule(e.Node);
                        }
                        break;
                }
            }
            #endregion Node Wireless.
            #region Node Local.
            else if (e.Node.FullPath.IndexOf("Local") == 0)
            {
                // Release old ADAM resource.
                if (false == this.m_bIsApax)
                {
                    // Local resources are released on every Local selection, before the level
                    // switch, unless m_bIsApax is set.
                    this.ReleaseLocalAdamResource();
                }

                // ADAM-5510TCP Slot device series.
                switch (e.Node.Level)
                {
                    // Node Local module, Apax5070 module or Adam5000 module; Slot 0 always.
                    case 0:
                        // Slot 0.
                        if (this.m_bIsApax)
                        {
                            // m_bIsApax is tested before m_bIsLocalSystemAdam, so when both are
                            // set the APAX views are used. When neither is set, no view opens.
                            AfterSelect_LocalApaxDevice(e.Node);
                        }
                        // Adam-5000 module.
                        else if (this.m_bIsLocalSystemAdam)
                        {
                            AfterSelect_LocalAdamDevice(e.Node);
                        }
                        break;

                    case 1:
                        if (this.m_bIsApax)
                        {
                            AfterSelect_LocalApaxSlot(e.Node);
                        }
                        // Adam-5000 slot.
                        else if (this.m_bIsLocalSystemAdam)
                        {
                            AfterSelect_LocalAdamSlot(e.Node);
                        }
                        break;

                    // APAX has no channel level, so level 2 is handled only for the local
                    // ADAM-5000.
                    case 2:
                        if (false == this.m_bIsApax)
                        {
                            // Adam-5000 channel.
                            AfterSelect_LocalAdamChannel(e.Node);
                        }
                        break;
                }
            }
            #endregion Node Local.
            #region Node RFID.
            else if (e.Node.FullPath.IndexOf("RFID") == 0)
            {
                switch (e.Node.Level)
                {
                    // Node RFID.
                    // Show the welcome form for RFID node.
                    case 0:
                        frmRfidDesc = new Advantech.RFID.FormRfidDesc();
                        SetActiveForm(frmRfidDesc);
                        break;

                    // Node RFID com port.
                    case 1:
                        int RFIDRetVal = 0;
                        // When m_RfidReader is null the open step is skipped, and the form is
                        // built with the null reader.
                        if (m_RfidReader != null)
                        {
                            // A portHandler of 0 means the port is not open yet. The form opens
                            // only after OpenRfidComPort returns 0.
                            if (m_RfidReader.portHandler == 0)      // if the port has not been opened
                            {
                                // The reader goes by ref, so OpenRfidComPort can update the
                                // caller's reader object, including its portHandler.
                                int ret = RFIDReaderLib.OpenRfidComPort(ref m_RfidReader);
                                if (ret == 0)
                                {
                                    // The search button is enabled on every path that opens the
                                    // reader form.
                                    this.toolBarButtonSearch.Enabled = true;
                                    frmCfRu5202 = new Advantech.RFID.FormCFRU5202(m_RfidReader);
                                    SetActiveForm(frmCfRu5202);
                                }
                                else
                                {
                                    // RFIDRetVal is never updated, so GetErrorDesc always receives
                                    // 0 as its second argument.
                                    MessageBox.Show("Failed to open RFID Reader  ." + Advantech.RFID.RFIDReaderLib.GetErrorDesc(ret, RFIDRetVal), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                                }
                            }
                            else
                            {
                                this.toolBarButtonSearch.Enabled = true;
                                frmCfRu5202 = new Advantech.RFID.FormCFRU5202(m_RfidReader);
                                SetActiveForm(frmCfRu5202);
                            }
                        }
                        else
                        {
                            this.toolBarButtonSearch.Enabled = true;
                            frmCfRu5202 = new Advantech.RFID.FormCFRU5202(m_RfidReader);
                            SetActiveForm(frmCfRu5202);
                        }
                        break;

                    // Node RFID device.
                    case 2:
                        AfterSelect_RfidDevice(e.Node);
                        break;
                }
            }
            #endregion Node RFID.
            #region Node Advantech Cloud.
            else if (e.Node.FullPath.IndexOf(UserCloudTreeNodeName) == 0)
            {
                switch (e.Node.Level)
                {
                    case 0:
                        // Show the welcome form for Cloud node.
                        frmCloudMqttSetting = new Advantech.Cloud.FormCloudMqttSetting();
                        SetActiveForm(frmCloudMqttSetting);
                        break;

                    case 1:
                        // Cloud device node.
                        i = System.Convert.ToInt32(e.Node.Tag);
                        // The header sets every capability flag, so the device settings form shows
                        // Cloud, Device, MQTT, OPC UA and REST options.
                        uint header = (uint)(UaStackServerDataAttributeType.Cloud | UaStackServerDataAttributeType.Device | UaStackServerDataAttributeType.Mqtt | UaStackServerDataAttributeType.OpcUa | UaStackServerDataAttributeType.Rest);

                        // The Tag indexes m_adamCloudList. The entry is cast to MqttDeviceInfo, so
                        // the list must hold that type at that position or the cast throws.
                        frmCloudDeviceSetting = new Advantech.Cloud.FormCloudDeviceSetting((MqttDeviceInfo)m_adamCloudList[i], header, false, null);
                        // A new handler is attached to each newly created form, so each handler
                        // goes with its own form instance.
                        frmCloudDeviceSetting.CloudNetworkSettingChanged += new FormCloudDeviceSetting.EventHandler_CloudNetworkSettingChanged(CallBack_AdamCloud_NetworkSettingChanged);

                        SetActiveForm(frmCloudDeviceSetting);
                        break;
                }
            }
            #endregion Node Advantech Cloud.
            #region Node Edge Hub Cloud.
            else if (e.Node.FullPath.IndexOf(EdgeHubTreeNodeName) == 0)
            {
                switch (e.Node.Level)
                {
                    case 0:
                        // Show the edge hub login form for edge cloud node.
                        if (null == m_edgeHubLib)
                        { 
                           // The library is made once and then reused. The refresh timer is 540000
                           // ms, which is 9 minutes.
                           m_edgeHubLib = new EdgeHubLib(new Advantech.AdamForm.AdvHttpClient(), new RefreshTimer(540000d));
                        }

                        if (m_edgeHubLib.IsLogin == false)
                        { 
                            // Clear up the device treenode which is listed above the edge hub login node
                            e.Node.Nodes.Clear();
                        }

                        // The login form gets the shared library together with the display mode
                        // and scaling. Its tree-change event reports through the same callback
                        // that the org view uses for its refresh event.
                        frmEdgeHubLogin = new FormEdgeHubLogin(m_edgeHubLib, false, m_DisplayMode, m_Scaling);
                        frmEdgeHubLogin.EdgeHubDeviceTreeNodeChanged += new Advantech.EdgeHub.FormEdgeHubLogin.EventHandler_EdgeHubDeviceTreeNodeChanged(CallBack_EdgeHubDeviceTreeNodeChanged);

                        SetActiveForm(frmEdgeHubLogin);

                        break;
                    case 1:
                        // The token is checked before the org view opens. Expiry logs out and
                        // switches state instead. This path relies on level 0 having created
                        // m_edgeHubLib first.
                        if (m_edgeHubLib.IsTokenExpired())
                        {
                            m_edgeHubLib.Logout();
                            System.Windows.Forms.MessageBox.Show("Token expired, please login again!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            CallBack_EdgeHubSwitchToLogoutState();
                            break;
                        }
                        // The device list goes by ref, so the org view can replace
                        // m_edgeHubDeviceInfoList, which levels 3 and 4 then index.
                        formDeviceStatusInOrg = new FormDeviceStatusInOrg(m_edgeHubLib, ref m_edgeHubDeviceInfoList);
                        formDeviceStatusInOrg.EdgeHubRefreshDeviceList += new Advantech.EdgeHub.FormDeviceStatusInOrg.EventHandler_EdgeHubRefreshDeviceList(CallBack_EdgeHubDeviceTreeNodeChanged);
                        formDeviceStatusInOrg.SwithToLogoutState += new FormDeviceStatusInOrg.EventHandler_SwithToLogoutState(CallBack_EdgeHubSwitchToLogoutState);
                        SetActiveForm(formDeviceStatusInOrg);
                        break;
                    case 2:
                        AfterSelect_EdgeHubDeviceTreeNode(e);
                        break;
                    case 3:
                        // Device
                        i = System.Convert.ToInt32(e.Node.Parent.Tag);
                        // Level 3 takes its device from the parent's Tag and level 4 from the
                        // grandparent's, and both index m_edgeHubDeviceInfoList.
                        MqttDeviceInfo device = (MqttDeviceInfo)m_edgeHubDeviceInfoList[i];
                        AfterSelect_EdgeHubDeviceSub(e.Node, device);
                        break;
                    case 4:
                        // Channel
                        j = System.Convert.ToInt32(e.Node.Tag);
                        i = System.Convert.ToInt32(e.Node.Parent.Parent.Tag);
                        MqttDeviceInfo device2 = (MqttDeviceInfo)m_edgeHubDeviceInfoList[i];
                        // j is the channel number from this node's Tag.
                        AfterSelect_EdgeHubChannel(device2, j);
                        break;
                }
            }
            #endregion Node Edge Hub Cloud.

            // Refresh Menu Enable States.
            this.RefreshMenuAndToolbar(e.Node);
        }
    }
}
