/*
 * Handles actions from the Tools menu and from tree selection on the main form. It chooses a
 * data-stream or monitor view from a device's ID bytes or a favorite's module type, and opens the
 * APAX monitor dialogs. It stores settings as registry values and downloads the Modbus address XML
 * from a device. It also builds the forms and channel nodes for ADAM-4000 modules. Fcn_DataStream
 * replaces the shared m_adamUDP socket, and RefreshModbusTable and its download helpers run their
 * commands over that socket. The fields m_szLastModbusIP, m_ReceiveUlongId and m_szLastModbusXml
 * cache the last downloaded table so that RefreshModbusTable can skip the download when the device
 * reports the same table.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;
using Advantech.Adam;
using Advantech.AdamForm;
using Advantech.ApaxForm;
using Advantech.Common;
using Advantech.IOUserCtl;
using Advantech.Wise;


namespace AdamNET
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Opens a data-stream view for the selected tree node. It has two routes: Ethernet nodes
        /// are sorted by the two ID bytes in m_adamList, and favorite nodes are sorted by the
        /// ModuleType text in dsUserDfd. Depending on the device, it connects over UDP or TCP
        /// first, starts a UDP monitor on its own thread, or shows a message and stops.
        /// </summary>
        private void Fcn_DataStream()
        {
            // With no selection there is no node to resolve, so the method exits before any node
            // property is read.
            if (this.treeView1.SelectedNode == null)
                return;

            // IndexOf returning 0 means the path starts with EthernetTreeNodeName. That name in
            // another position, or a missing name, sends control to the Favorite branch.
            if (this.treeView1.SelectedNode.FullPath.IndexOf(EthernetTreeNodeName) == 0)
            {
                // The node's Tag holds an int index into m_adamList. The cast fails if the tag is
                // not a boxed int.
                AdamInformation adamInformation = (AdamInformation)this.m_adamList[(int)this.treeView1.SelectedNode.Tag];
                byte[] deviceId = adamInformation.DeviceID;
                
                // A fixed set of byte pairs is accepted here and all of them reach FormDataStream
                // below. The pair 80,0 is taken out again just below for its own connection type
                // and firmware threshold.
                if ((deviceId[0] == 96 && deviceId[1] == 21 || deviceId[0] == 96 && deviceId[1] == 23 || (deviceId[0] == 96 && deviceId[1] == 24 || deviceId[0] == 96 && deviceId[1] == 36) || (deviceId[0] == 96 && deviceId[1] == 80 || deviceId[0] == 96 && deviceId[1] == 81 || (deviceId[0] == 96 && deviceId[1] == 82 || deviceId[0] == 96 && deviceId[1] == 96)) || (deviceId[0] == 96 && deviceId[1] == 102 || deviceId[0] == 80 && deviceId[1] == 0)))
                {
                    bool isMSOptionRun = false;
                    byte[] ipAddr = adamInformation.IP;
                    string strIp = string.Format("{0}.{1}.{2}.{3}", ipAddr[0], ipAddr[1], ipAddr[2], ipAddr[3]);
                    // This replaces the form-wide m_adamUDP reference. Later Modbus downloads run
                    // over whichever socket was assigned last.
                    this.m_adamUDP = new AdamSocket();
                    if (deviceId[0] == 80 && deviceId[1] == 0)
                    {
                        // The Run-mode check below runs only when the UDP connect succeeds and
                        // ChkFwSup_5kTCP returns 1 for version 1.41. When either fails, control
                        // skips to opening the data-stream form.
                        if (this.m_adamUDP.Connect(AdamType.Adam5000TCP, strIp, System.Net.Sockets.ProtocolType.Udp) && UtClass.ChkFwSup_5kTCP(ref this.m_adamUDP, 1.41f) == 1)
                        {
                            this.frmAdam5000TCP_GCL = new FormAdam5000TCP_GCL(ref this.statusStripMain, ref this.m_adamUDP);
                            byte pbyStatus;
                            // GetLogicStatus must succeed and report 102. Only then does the
                            // method show the Run-mode error and return without opening a form.
                            if (frmAdam5000TCP_GCL.GetLogicStatus(out pbyStatus) && pbyStatus == 102)
                            {
                                MessageBox.Show("The GCL of the device is at Run mode!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                                return;
                            }
                        }
                    }
                    else if (this.m_adamUDP.Connect(AdamType.Adam6000, strIp, System.Net.Sockets.ProtocolType.Udp) && UtClass.ChkFwSup(ref this.m_adamUDP, 4.01d) == 1)
                    {
                        // This is the same guard as the 5000/TCP path, but it connects as Adam6000
                        // and needs ChkFwSup to return 1 for version 4.01.
                        this.frmGCL = new FormGCL(ref this.statusStripMain, ref this.m_adamUDP);
                        byte pbyStatus;
                        if (frmGCL.GetLogicStatus(out pbyStatus) && pbyStatus == 102)
                        {
                            MessageBox.Show("The GCL of the device is at Run mode!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                            return;
                        }
                    }
                    // The active form is cleared before FormDataStream is constructed, so the old
                    // form is no longer the active one while the new one is built.
                    this.SetActiveForm(null);
                    // This route passes m_adamList. The favorite routes below pass dsUserDfd
                    // instead.
                    this.frmDataStream = new FormDataStream(ref this.treeView1, ref this.m_adamList, isMSOptionRun);
                    this.SetActiveForm(this.frmDataStream);
                    return;
                }
                // The byte pair 80,112 does not get a data-stream form. It gets a UDP monitor
                // started on a new thread, and this method returns without waiting for that
                // thread.
                if (deviceId[0] == 80 && deviceId[1] == 112)
                {
                    string strIp = string.Format("{0}.{1}.{2}.{3}", adamInformation.IP[0], adamInformation.IP[1], adamInformation.IP[2], adamInformation.IP[3]);
                    new Thread(new ThreadStart(new ThreadFormUdpMonitor(strIp).InvockFormUdpMonitor)).Start();
                    return;
                }
                // Any ID whose first byte is 98 opens the data-stream form directly, with no
                // connection, firmware check or Run-mode check.
                if (deviceId[0] == 98)
                {
                    this.SetActiveForm(null);
                    this.frmDataStream = new FormDataStream(ref this.treeView1, ref this.m_adamList, false);
                    this.SetActiveForm(this.frmDataStream);
                    return;
                }
                else
                {
                    // Every other Ethernet device ID ends here with an informational message, and
                    // no form is changed.
                    MessageBox.Show("This module does not support Data Stream!", "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
            }
            else
            {
                // Any node whose path does not start with "Favorite" is ignored silently.
                if (this.treeView1.SelectedNode.FullPath.IndexOf("Favorite") != 0)
                    return;

                // The row is found by two keys: the DataTable named after the parent node's text,
                // and the row index equal to the node's position among its siblings. The two must
                // stay in step with the tree.
                string moduleType = this.dsUserDfd.Tables[this.treeView1.SelectedNode.Parent.Text].Rows[this.treeView1.SelectedNode.Index]["ModuleType"].ToString();
                // Removes "MB" only when it appears after the first character. For example,
                // "ADAM-6050MB" becomes "ADAM-6050" and then matches the list below. Replace
                // removes every occurrence, not just the last one.
                if (moduleType.IndexOf("MB") > 0)
                    moduleType = moduleType.Replace("MB", "");

                // These module names, including ADAM-5000/TCP, open FormDataStream from the
                // dataset. Only ADAM-5000/TCP connects first.
                if (moduleType == "ADAM-6015" || moduleType == "ADAM-6017" || moduleType == "ADAM-6018" || (moduleType == "ADAM-6018P" || moduleType == "ADAM-6024") || (moduleType == "ADAM-6050" || moduleType == "ADAM-6051" || moduleType == "ADAM-6052" || (moduleType == "ADAM-6060" || moduleType == "ADAM-6066") || moduleType == "ADAM-5000/TCP"))
                {
                    bool isMSOptionRun = false;
                    // Only ADAM-5000/TCP opens a socket here. It uses TCP and the first three
                    // configured timeouts, unlike the UDP connection in the Ethernet branch.
                    if (moduleType == "ADAM-5000/TCP")
                    {
                        string strIp = this.dsUserDfd.Tables[this.treeView1.SelectedNode.Parent.Text].Rows[this.treeView1.SelectedNode.Index]["IP"].ToString();
                        this.m_adamUDP = new AdamSocket();
                        this.m_adamUDP.SetTimeout(this.m_iTimeout[0], this.m_iTimeout[1], this.m_iTimeout[2]);
                        // The firmware check runs only after a successful connect. Its return
                        // value does not change which form opens next.
                        if (this.m_adamUDP.Connect(AdamType.Adam5000TCP, strIp, System.Net.Sockets.ProtocolType.Tcp))
                            UtClass.ChkFwSup_5kTCP(ref this.m_adamUDP, 1.41f);
                    }
                    this.SetActiveForm(null);
                    this.frmDataStream = new FormDataStream(ref this.treeView1, ref this.dsUserDfd, isMSOptionRun);
                    this.SetActiveForm(this.frmDataStream);
                    return;
                }
                else if (moduleType == "APAX-5070")
                {
                    // For APAX-5070 the IP comes from the favorite row, and the same UDP monitor
                    // thread is started as for Ethernet pair 80,112.
                    string strIp = this.dsUserDfd.Tables[this.treeView1.SelectedNode.Parent.Text].Rows[this.treeView1.SelectedNode.Index]["IP"].ToString();
                    new Thread(new ThreadStart(new ThreadFormUdpMonitor(strIp).InvockFormUdpMonitor)).Start();
                    return;
                }
                else if (moduleType == "ADAM-6217" || moduleType == "ADAM-6218" || (moduleType == "ADAM-6222" || moduleType == "ADAM-6224") || (moduleType == "ADAM-6250" || moduleType == "ADAM-6251" || (moduleType == "ADAM-6256" || moduleType == "ADAM-6260") || moduleType == "ADAM-6266"))
                {
                    // These module names open the data-stream form with no connection step. Any
                    // other module type returns with no message.
                    this.SetActiveForm(null);
                    this.frmDataStream = new FormDataStream(ref this.treeView1, ref this.dsUserDfd, false);
                    this.SetActiveForm(this.frmDataStream);
                    return;
                }
                else
                    return;
            }
        }
        /// <summary>
        /// Opens a modal APAX monitor for a tree node. The branch is chosen from the image indices
        /// of the node and its ancestors. One branch uses the local device driver through adamCtl,
        /// and the other uses a Modbus TCP socket in m_adamModbusSocket. Both release their handle
        /// after the dialog closes, and any exception ends in a message box showing its full text.
        /// </summary>
        private void MonitorApax(TreeNode e)
        {
            try
            {
                // This matches a node at the root with image 33, or a node with image 35 whose
                // parent has image 33 and is itself at the root.
                if (e.ImageIndex == 33 && e.Parent == null || e.ImageIndex == 35 && e.Parent.ImageIndex == 33 && e.Parent.Parent == null)
                {
                    // When m_bIsApax is false, the driver route does nothing, with no message.
                    if (!this.m_bIsApax)
                        return;

                    // The driver is opened only when no control object exists yet. On failure the
                    // field is reset to null so that the next call tries again.
                    if (this.adamCtl == null)
                    {
                        this.adamCtl = new AdamControl(AdamType.Apax5000);
                        if (!this.adamCtl.OpenDevice())
                        {
                            MessageBox.Show("Failed to open Apax-5000 device driver!", "Error");
                            this.adamCtl = null;
                            return;
                        }
                    }
                    // ShowDialog blocks until the monitor closes. Only after that is the driver
                    // closed and the field cleared, so the dialog has the open device for its
                    // whole lifetime.
                    FormApaxMonitor formApaxMonitor = new FormApaxMonitor(ref this.adamCtl, this.m_ScanTime_LocalSys[0]);
                    formApaxMonitor.ShowDialog();
                    formApaxMonitor.Dispose();
                    this.adamCtl.CloseDevice();
                    this.adamCtl = null;
                }
                else if (e.ImageIndex == 33 && (e.Parent.ImageIndex == 7 || e.Parent.ImageIndex == 9) || (e.ImageIndex == 35 && e.Parent.ImageIndex == 33 && e.Parent.Parent.ImageIndex == 7 || e.ImageIndex == 33 && e.Parent.ImageIndex == 28 || e.ImageIndex == 35 && e.Parent.ImageIndex == 33 && e.Parent.Parent.ImageIndex == 28))
                {
                    // The coupler comes from the tree's SelectedNode tag, not from the node e that
                    // was passed in. The two must point to the same device.
                    AdamInformation tag = (AdamInformation)this.m_adamList[(int)this.treeView1.SelectedNode.Tag];
                    string strIP = string.Format("{0:D}.{1:D}.{2:D}.{3:D}", tag.IP[0], tag.IP[1], tag.IP[2], tag.IP[3]);
                    // A socket is created only if none is held. After a failed connect it is reset
                    // to null, so no half-open socket stays in the field.
                    if (this.m_adamModbusSocket == null)
                    {
                        this.m_adamModbusSocket = new AdamSocket(AdamType.Apax5070);
                        this.m_adamModbusSocket.SetTimeout(this.m_iTimeout[0], this.m_iTimeout[1], this.m_iTimeout[2]);
                        // Port 502 is the standard Modbus TCP port.
                        if (!this.m_adamModbusSocket.Connect(strIP, System.Net.Sockets.ProtocolType.Tcp, 502))
                        {
                            MessageBox.Show("Connecting to coupler failed!", "Error");
                            this.m_adamModbusSocket = null;
                            return;
                        }
                    }
                    // The fourth timeout value and the device entry go to the monitor. The first
                    // three timeout values were used for the socket above.
                    FormApaxMonitor formApaxMonitor = new FormApaxMonitor(ref this.m_adamModbusSocket, this.m_iTimeout[3], ref tag);
                    formApaxMonitor.ShowDialog();
                    formApaxMonitor.Dispose();
                    // The socket is disconnected and cleared after each monitor session, so each
                    // visit makes a fresh connection.
                    this.m_adamModbusSocket.Disconnect();
                    this.m_adamModbusSocket = null;
                }
            }
            catch (Exception ex)
            {
                // Any exception in either branch, including one from the tree-node checks, is
                // shown as its full text instead of propagating.
                MessageBox.Show(ex.ToString());
            }
        }
        /// <summary>
        /// Shows the WiseScanner dialog modally and disposes it once it closes.
        /// </summary>
        private void aPConfigurationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WiseScanner wiseScanner = new WiseScanner();
            wiseScanner.ShowDialog();
            wiseScanner.Dispose();
        }
        /// <summary>
        /// Shows the WiseTopology dialog modally and disposes it once it closes.
        /// </summary>
        private void networkMonitoringToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WiseTopology wiseTopology = new WiseTopology();
            wiseTopology.ShowDialog();
            wiseTopology.Dispose();
        }
        private void mQTTToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The page path is built under the application's startup folder, in the MQTT
                // subfolder.
                string page = Path.Combine(Application.StartupPath, "MQTT", "mqtt.html");
                Tool.OpenPage(page);
            }
            catch
            {
                // Any exception from building the path or from Tool.OpenPage is replaced by this
                // message.
                MessageBox.Show("Unable to open the MQTT page.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        /// <summary>
        /// Flips the menu check state and saves the new state to the registry. It then passes the
        /// state to the active form, if that form exposes the matching method.
        /// </summary>
        private void showDeviceSearchLocalPortToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.showDeviceSearchLocalPortToolStripMenuItem.Checked)
            {
                this.showDeviceSearchLocalPortToolStripMenuItem.Checked = false;
                this.SetShowUserSpecifiedLocalPortRegistrySetting(false);
            }
            else
            {
                this.showDeviceSearchLocalPortToolStripMenuItem.Checked = true;
                this.SetShowUserSpecifiedLocalPortRegistrySetting(true);
            }
            // With no active form, only the menu state and the registry are updated.
            if (this.m_frmActive == null)
                return;
            try
            {
                // Reflection finds a public instance method with this exact name. Forms without it
                // are skipped, and any exception from the invoke is swallowed.
                MethodInfo method = this.m_frmActive.GetType().GetMethod("ShowUserSpecifiedLocalPortRegistrySetting");
                if (method != null)
                    method.Invoke(this.m_frmActive, new object[1] { this.showDeviceSearchLocalPortToolStripMenuItem.Checked });
            }
            catch
            {
            }
        }
        /// <summary>
        /// Asks whether to enable or disable the Cloud I/O file server port and calls the matching
        /// FileTransferHelper method. An error is shown only when that call reports failure.
        /// </summary>
        private void CloudIoFileServerPortSettingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            bool succeeded = false;
            string action;
            // Cancel or closing the box returns before action is used, so action is always assigned when
            // it is read.
            switch (MessageBox.Show("Would you like to enable the Cloud I/O file server port?\nYes means enable, No means disable.", "Information", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1))
            {
                case DialogResult.Yes:
                    succeeded = Advantech.AdamMqttClientHelper.FileTransferHelper.EnableFileServerPortSetting();
                    action = "Enable";
                    break;
                case DialogResult.No:
                    succeeded = Advantech.AdamMqttClientHelper.FileTransferHelper.DisableFileServerPortSetting();
                    action = "Disable";
                    break;
                default:
                    return;
            }
            // On success nothing is shown. On failure, the action word goes into the message, for
            // example "Failed to Disable Cloud I/O File Server Port!".
            if (succeeded)
                return;
            MessageBox.Show("Failed to " + action + " Cloud I/O File Server Port!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
        /// <summary>
        /// Creates the certificate manager view and a presenter built with that view. The view is
        /// shown modally and disposed when it closes.
        /// </summary>
        private void manageCertificateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Advantech.AdamForm.SecureMode.DeviceCerManager.FormDevCerManagerView formDevCerManagerView = new Advantech.AdamForm.SecureMode.DeviceCerManager.FormDevCerManagerView();
            new Advantech.AdamForm.SecureMode.DeviceCerManager.FormDevCerManagerPres(formDevCerManagerView);
            formDevCerManagerView.ShowDialog();
            formDevCerManagerView.Dispose();
        }
        /// <summary>
        /// Pulls the Modbus address XML in numbered packets by repeating the upload command until a
        /// terminator reply comes. Returns true only when the total received length equals
        /// expectedTotalLen and the checksum matches. szXmlContent gets every packet's data
        /// appended, even when the result is false.
        /// </summary>
        private bool DownloadModbusAddrGetData(int expectedTotalLen, ref string szXmlContent)
        {
            int receivedLen = 0;
            int expectedSeq = 0;
            int len = 0;
            string pszRecvStr = "";
            bool downloaded = false;
            string pszSend = "$01UMBUPLD\r";
            // The loop has no count limit. It ends only on a failed transaction, a malformed or
            // out-of-order reply, a short reply or the terminator.
            while (true)
            {
                // A reply is used only if the transaction succeeds, the reply is longer than 6
                // characters and it starts with ">01". Anything else ends the download with false.
                if (this.m_adamUDP.AdamTransaction(pszSend, out pszRecvStr) && pszRecvStr.Length > 6 && pszRecvStr.Substring(0, 3) == ">01")
                {
                    // The characters "FFFF" right after the prefix mark the terminator. It carries
                    // the four-character checksum checked by DownloadModbusAddrVerifyCheckSum.
                    if (pszRecvStr.Substring(3, 4) == "FFFF")
                    {
                        // When the length does not match, the checksum is never checked and the
                        // result stays false.
                        if (receivedLen == expectedTotalLen)
                            downloaded = this.DownloadModbusAddrVerifyCheckSum(pszRecvStr, ref szXmlContent);
                        break;
                    }
                    else
                    {
                        // Two hex characters give the packet number, which must equal the count of
                        // packets received so far, starting at 0. A skipped or repeated packet
                        // ends the download.
                        if (int.Parse(pszRecvStr.Substring(3, 2), System.Globalization.NumberStyles.HexNumber) != expectedSeq)
                            break;
                        ++expectedSeq;
                        // The next two hex characters give the data length. For example,
                        // ">01031A..." is packet 3 with 0x1A = 26 data characters.
                        len = int.Parse(pszRecvStr.Substring(5, 2), System.Globalization.NumberStyles.HexNumber);
                        // The reply must be longer than 7 + len characters. With len 26 it needs
                        // at least 34 characters, and shorter replies end the download.
                        if (pszRecvStr.Length > len + 7)
                        {
                            szXmlContent = szXmlContent + pszRecvStr.Substring(7, len);
                            receivedLen += len;
                        }
                        else
                            break;
                    }
                }
                else
                    break;
            }
            return downloaded;
        }
        /// <summary>
        /// Adds up the ASCII byte values of the whole assembled XML and compares the sum's last
        /// four uppercase hex digits with the four characters after "&gt;01FFFF". For example, "AB"
        /// sums to 65 + 66 = 131, which is "0083". A sum of 70000 formats as "11170" and is
        /// compared as "1170".
        /// </summary>
        private bool DownloadModbusAddrVerifyCheckSum(string szRecv, ref string szXmlContent)
        {
            bool matched = false;
            string expectedSum = szRecv.Substring(7, 4);
            byte[] bytes = Encoding.ASCII.GetBytes(szXmlContent);
            int sum = 0;
            for (int index = 0; index < bytes.Length; ++index)
                sum += bytes[index];
            string sumHex = sum.ToString("X4");
            if (sumHex.Substring(sumHex.Length - 4, 4) == expectedSum)
                matched = true;
            return matched;
        }
        /// <summary>
        /// Sends the UDP init command, reads the expected total length and runs the packet
        /// download, with up to three attempts 100 ms apart. Returns the XML only for a complete,
        /// checksum-matched download, and an empty string otherwise.
        /// </summary>
        private string DownloadModbusAddrViaUdp()
        {
            string xml = string.Empty;
            string pszSend = "$01UMBINIT\r";
            string pszRecvStr = "";
            int attempts = 3;
            bool downloaded = false;
            for (int index = 0; index < attempts; ++index)
            {
                // The init reply must be longer than 7 characters and start with ">01". Otherwise
                // the attempt counts as failed and no packet download is tried.
                if (this.m_adamUDP.AdamTransaction(pszSend, out pszRecvStr) && pszRecvStr.Length > 7 && pszRecvStr.Substring(0, 3) == ">01")
                {
                    // Four hex characters after the prefix give the total XML length. For example,
                    // ">010200" means 512 characters.
                    int expectedTotalLen = int.Parse(pszRecvStr.Substring(3, 4), System.Globalization.NumberStyles.HexNumber);
                    // xml is reset before each attempt, so a failed partial download is
                    // not carried into the next attempt. The empty-string assignments
                    // after the loop keep partial text from being returned.
                    xml = string.Empty;
                    downloaded = this.DownloadModbusAddrGetData(expectedTotalLen, ref xml);
                    if (downloaded)
                        break;
                }
                // The 100 ms pause happens only between attempts, never after the third one.
                if (index != attempts - 1)
                    Thread.Sleep(100);
                else
                    xml = string.Empty;
            }
            if (!downloaded)
                xml = string.Empty;
            return xml;
        }
        /// <summary>
        /// This is the fallback path. After the "$01UMB" command succeeds, a FormDownload2 built
        /// for the socket's IP fetches the XML table. The reply text itself is not checked, and up
        /// to three attempts run 100 ms apart.
        /// </summary>
        private string DownloadModbusAddrViaTcpip()
        {
            string xml = string.Empty;
            int attempts = 3;
            string pszSend = "$01UMB\r";
            string pszRecvStr = "";
            for (int index = 0; index < attempts; ++index)
            {
                if (this.m_adamUDP.AdamTransaction(pszSend, out pszRecvStr))
                {
                    // The first successful transaction ends the loop, even if FormDownload2
                    // returns an empty string.
                    FormDownload2 formDownload2 = new FormDownload2(this.m_adamUDP.GetIP(), false);
                    xml = formDownload2.GetXmlModbusAddrTable();
                    formDownload2.Clear();
                    formDownload2.Dispose();
                    break;
                }
                if (index != attempts - 1)
                    Thread.Sleep(100);
                else
                    xml = string.Empty;
            }
            return xml;
        }
        /// <summary>
        /// Makes sure m_szLastModbusXml holds the current device's Modbus address table. It asks
        /// the device for the table ID and reuses the cache when the IP and a nonzero ID both
        /// match. Otherwise it downloads over UDP, falls back to TCP/IP, and updates or clears the
        /// cache. m_adamUDP must already be connected, and the return value tells whether usable
        /// XML is present.
        /// </summary>
        private bool RefreshModbusTable()
        {
            // The Modbus address is formatted as two uppercase hex digits. For example, address 1
            // gives "$01PD\r" and address 26 gives "$1APD\r".
            string pszSend = "$" + this.m_adamUDP.Modbus().Address.ToString("X02") + "PD\r";
            string pszRecvStr;
            ulong tableId = 0UL;
            int attempts = 3;
            for (int index = 0; index < attempts; ++index)
            {
                if (this.m_adamUDP.AdamTransaction(pszSend, out pszRecvStr) && pszRecvStr.Length >= 11)
                {
                    // The ID is the eight hex characters after the three-character reply prefix. A
                    // reply shorter than 11 characters counts as a failed attempt.
                    tableId = ulong.Parse(pszRecvStr.Substring(3, 8), System.Globalization.NumberStyles.AllowHexSpecifier);
                    break;
                }
                else if (index == attempts - 1)
                {
                    MessageBox.Show("Failed to get the ID number of current Modbus address table!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    return false;
                }
                else
                    Thread.Sleep(100);
            }
            // The cache is trusted only for the same IP as the last download and for a matching ID
            // that is not zero. An ID of 0 from the device therefore always forces a download.
            if (this.m_szLastModbusIP != "" && this.m_szLastModbusIP == this.m_adamUDP.GetIP())
            {
                if (this.m_ReceiveUlongId != 0UL && this.m_ReceiveUlongId == tableId)
                    return true;
                else
                    this.m_ReceiveUlongId = 0UL;
            }
            else
                this.m_ReceiveUlongId = 0UL;
            // The stored ID is updated only when a download returns text, so a failed download
            // cannot pair a new ID with the old XML.
            this.m_szLastModbusXml = this.DownloadModbusAddrViaUdp();
            if (this.m_szLastModbusXml != string.Empty)
                this.m_ReceiveUlongId = tableId;
            else
            {
                this.m_szLastModbusXml = this.DownloadModbusAddrViaTcpip();
                if (this.m_szLastModbusXml != string.Empty)
                    this.m_ReceiveUlongId = tableId;
            }
            // When both paths fail, both cache keys are cleared, so the next call downloads again
            // instead of matching stale state.
            if (this.m_szLastModbusXml == string.Empty)
            {
                this.m_szLastModbusIP = string.Empty;
                this.m_ReceiveUlongId = 0UL;
                MessageBox.Show("Failed to get MODBUS XML!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            else
            {
                this.m_szLastModbusIP = this.m_adamUDP.GetIP();
                return true;
            }
        }
        /// <summary>
        /// Reads a registry flag under the utility's key. When it reads "TRUE" in any letter case,
        /// it starts an update check that reports back through CallBack_ReturnRevisionInfoSafe. A
        /// missing or blank value is written as "FALSE". Returns false only when that write fails.
        /// </summary>
        private bool CheckAutomaticUpdateRegistrySetting(string strRegistryKeyValueItem = "AutomaticUpdate")
        {
            bool succeeded = true;
            string strKey = "SOFTWARE\\Advantech\\Adam.NET Utility";
            string strKeyContext = string.Empty;
            if (ClassBasicFcn.GetRegistryKeyContext(strKey, strRegistryKeyValueItem, ref strKeyContext))
            {
                if (strKeyContext.Trim() != string.Empty)
                {
                    // The value is compared without trimming, so text with spaces around "true"
                    // does not start the check, though it counts as non-blank.
                    if (strKeyContext.ToUpper() == "TRUE")
                    {
                        this.frmUtilityCheckUpToDate = new FormCheckUpToDate();
                        // The handler is attached before CheckForUpdate is called, so a result
                        // reported during the call reaches the callback.
                        this.frmUtilityCheckUpToDate.ReturnRevisionInfoSafe += new FormCheckUpToDate.EventHandler_ReturnRevisionInfoSafe(this.CallBack_ReturnRevisionInfoSafe);
                        this.frmUtilityCheckUpToDate.CheckForUpdate();
                    }
                }
                else if (!ClassBasicFcn.SetRegistryKeyContext(strKey, strRegistryKeyValueItem, "FALSE"))
                    succeeded = false;
            }
            else if (!ClassBasicFcn.SetRegistryKeyContext(strKey, strRegistryKeyValueItem, "FALSE"))
                succeeded = false;
            return succeeded;
        }
        /// <summary>
        /// Stores the display mode as its decimal text under DisplayMode and returns false if the
        /// write fails.
        /// </summary>
        private bool SetDisplayModeRegistrySetting(int value)
        {
            bool succeeded = true;
            string strKey = "SOFTWARE\\Advantech\\Adam.NET Utility";
            string strItem = "DisplayMode";
            if (!ClassBasicFcn.SetRegistryKeyContext(strKey, strItem, value.ToString()))
                succeeded = false;
            return succeeded;
        }

        /// <summary>
        /// Writes the flag as bool.ToString text, "True" or "False", and returns whether the write
        /// succeeded.
        /// </summary>
        private bool SetShowUserSpecifiedLocalPortRegistrySetting(bool enabled)
        {
            string strKey = "SOFTWARE\\Advantech\\Adam.NET Utility";
            string strItem = "ShowUserSpecifiedDeviceSearchLocalPortSetting";
            if (!ClassBasicFcn.SetRegistryKeyContext(strKey, strItem, enabled.ToString()))
                return false;
            return true;
        }
        /// <summary>
        /// Makes sure the given program name has a browser emulation value under the current user's
        /// FEATURE_BROWSER_EMULATION key that is at least the level for the installed WebBrowser
        /// control. It creates the key if it is missing, and returns false only if the key cannot
        /// be opened after creation.
        /// </summary>
        private bool CheckBrowserRegistrySetting(string strRegistryKeyValueItem)
        {
            bool succeeded = false;
            string name = "Software\\Microsoft\\Internet Explorer\\Main\\FeatureControl\\FEATURE_BROWSER_EMULATION";
            int emulationValue;
            // 8 is the fallback major version, used when reading or parsing the control's version
            // fails.
            int browserVersion = 8;
            try
            {
                // The major version is the text before the first dot. For example, "11.0.9600.0"
                // gives 11.
                string versionText = new WebBrowser().Version.ToString();
                int length = versionText.IndexOf('.');
                browserVersion = int.Parse(versionText.Substring(0, length));
            }
            catch
            {
                browserVersion = 8;
            }
            // The major version maps to an emulation value: 11 or higher gives 11001, 10 gives
            // 10001, 9 gives 9999, and anything lower gives 8888.
            if (browserVersion >= 11)
                emulationValue = 11001;
            else if (browserVersion >= 10)
                emulationValue = 10001;
            else if (browserVersion >= 9)
                emulationValue = 9999;
            else
                emulationValue = 8888;
            RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(name, true);
            if (registryKey != null)
            {
                // A missing value reads as 0 and is always written. An existing value is only
                // raised, never lowered, so 10001 becomes 11001 for version 11 while a higher
                // value stays as it is.
                if ((int)registryKey.GetValue(strRegistryKeyValueItem, 0) < emulationValue)
                {
                    registryKey.SetValue(strRegistryKeyValueItem, emulationValue, RegistryValueKind.DWord);
                    succeeded = true;
                }
                else
                    succeeded = true;
            }
            else
            {
                // The key is created and then opened again for writing, because a plain OpenSubKey
                // call does not allow writes.
                Registry.CurrentUser.CreateSubKey(name);
                registryKey = Registry.CurrentUser.OpenSubKey(name, true);
                if (registryKey != null)
                {
                    registryKey.SetValue(strRegistryKeyValueItem, emulationValue, RegistryValueKind.DWord);
                    succeeded = true;
                }
                else
                    succeeded = false;
            }
            return succeeded;
        }
        /// <summary>
        /// Builds the view for a serial ADAM-4000 module chosen by a4type. Each case creates that
        /// module's form on the shared m_adamCom port, with the given address and scan interval,
        /// and makes it the active form. Some cases first add channel nodes under the selected
        /// node.
        /// </summary>
        private void AfterSelect_ADAM4000DeviceASCII(Adam4000Type a4type, TreeNode selectedNode, int iPort, int iAddr, int iScanInterval)
        {
            // Existing child nodes are removed first, so reselecting a module does not add a
            // second set of channel nodes.
            selectedNode.Nodes.Clear();
            switch (a4type)
            {
                case Adam4000Type.Adam4011:
                case Adam4000Type.Adam4011D:
                case Adam4000Type.Adam4012:
                case Adam4000Type.Adam4013:
                    this.frmAdam4011_12_13 = new FormAdam4011_12_13(ref this.statusStripMain, ref this.treeView1, ref this.m_adamCom, iAddr, a4type, iScanInterval);
                    this.SetActiveForm(this.frmAdam4011_12_13);
                    break;
                case Adam4000Type.Adam4015:
                case Adam4000Type.Adam4015T:
                    this.frmAdam4015_15T = new FormAdam4015_15T(ref this.statusStripMain, ref this.treeView1, ref this.m_adamCom, iAddr, a4type, iScanInterval);
                    this.SetActiveForm(this.frmAdam4015_15T);
                    break;
                case Adam4000Type.Adam4016:
                    this.frmAdam4016 = new FormAdam4016(ref this.statusStripMain, ref this.treeView1, ref this.m_adamCom, iAddr, a4type, iScanInterval);
                    this.SetActiveForm(this.frmAdam4016);
                    break;
                case Adam4000Type.Adam4017:
                case Adam4000Type.Adam4018:
                    this.frmAdam4017_18 = new FormAdam4017_18(ref this.statusStripMain, ref this.treeView1, ref this.m_adamCom, iAddr, a4type, iScanInterval);
                    this.SetActiveForm(this.frmAdam4017_18);
                    break;
                case Adam4000Type.Adam4017P:
                case Adam4000Type.Adam4018P:
                    this.frmAdam4017P_18P = new FormAdam4017P_18P(ref this.statusStripMain, ref this.treeView1, ref this.m_adamCom, iAddr, a4type, iScanInterval);
                    this.SetActiveForm(this.frmAdam4017P_18P);
                    break;
                case Adam4000Type.Adam4018M:
                    this.frmAdam4018M = new FormAdam4018M(ref this.statusStripMain, ref this.treeView1, ref this.m_adamCom, iAddr, a4type, iScanInterval);
                    this.SetActiveForm(this.frmAdam4018M);
                    break;
                case Adam4000Type.Adam4019:
                    this.frmAdam4019 = new FormAdam4019(ref this.statusStripMain, ref this.treeView1, ref this.m_adamCom, iAddr, a4type, iScanInterval);
                    this.SetActiveForm(this.frmAdam4019);
                    break;
                case Adam4000Type.Adam4019P:
                    this.frmAdam4019P = new FormAdam4019P(ref this.statusStripMain, ref this.treeView1, ref this.m_adamCom, iAddr, a4type, iScanInterval);
                    this.SetActiveForm(this.frmAdam4019P);
                    break;
                case Adam4000Type.Adam4021:
                    this.frmAdam4021 = new FormAdam4021(ref this.statusStripMain, ref this.treeView1, ref this.m_adamCom, iAddr, a4type, iScanInterval);
                    this.SetActiveForm(this.frmAdam4021);
                    break;
                case Adam4000Type.Adam4022T:
                    this.frmAdam4022T = new FormAdam4022T(ref this.statusStripMain, ref this.treeView1, ref this.m_adamCom, iAddr, a4type, iScanInterval);
                    this.SetActiveForm(this.frmAdam4022T);
                    break;
                case Adam4000Type.Adam4024:
                    this.frmAdam4024 = new FormAdam4024(ref this.statusStripMain, ref this.treeView1, ref this.m_adamCom, iAddr, a4type, iScanInterval);
                    this.SetActiveForm(this.frmAdam4024);
                    break;
                case Adam4000Type.ADam4050:
                case Adam4000Type.ADam4051:
                case Adam4000Type.ADam4052:
                case Adam4000Type.ADam4053:
                case Adam4000Type.Adam4055:
                case Adam4000Type.Adam4056S:
                case Adam4000Type.Adam4056SO:
                case Adam4000Type.Adam4060:
                case Adam4000Type.Adam4068:
                case Adam4000Type.Adam4069:
                case Adam4000Type.Adam4062:
                case Adam4000Type.Adam4064:
                    // Of this group, only the 4055 gets DI/DO/counter child nodes, and only when
                    // ChkFwSup returns 1 for firmware 4.01 at this address. All of the group share
                    // FormAdam40XXDIO.
                    if (a4type == Adam4000Type.Adam4055 && UtClass.ChkFwSup(ref this.m_adamCom, iAddr, 4.01f) == 1)
                        this.CreateDIOCounterChannelNodes(a4type, selectedNode);
                    this.frmAdam40XXDIO = new FormAdam40XXDIO(ref this.statusStripMain, ref this.treeView1, ref this.m_adamCom, iAddr, a4type, iScanInterval);
                    this.SetActiveForm(this.frmAdam40XXDIO);
                    break;
                case Adam4000Type.Adam4080:
                    this.frmAdam4080 = new FormAdam4080(ref this.statusStripMain, ref this.treeView1, ref this.m_adamCom, iAddr, a4type, iScanInterval);
                    this.SetActiveForm(this.frmAdam4080);
                    break;
                case Adam4000Type.Adam4080D:
                    this.frmAdam4080D = new FormAdam4080D(ref this.statusStripMain, ref this.treeView1, ref this.m_adamCom, iAddr, a4type, iScanInterval);
                    this.SetActiveForm(this.frmAdam4080D);
                    break;
                case Adam4000Type.Adam4150:
                case Adam4000Type.Adam4168:
                    // The 4150 and 4168 always get channel nodes, with no firmware check.
                    this.CreateDIOCounterChannelNodes(a4type, selectedNode);
                    this.frmAdam40XXDIO = new FormAdam40XXDIO(ref this.statusStripMain, ref this.treeView1, ref this.m_adamCom, iAddr, a4type, iScanInterval);
                    this.SetActiveForm(this.frmAdam40XXDIO);
                    break;
                case Adam4000Type.Adam4115:
                case Adam4000Type.Adam4115T:
                    this.frmAdam4115 = new FormAdam4115(ref this.statusStripMain, ref this.treeView1, ref this.m_adamCom, iAddr, a4type, iScanInterval);
                    this.SetActiveForm(this.frmAdam4115);
                    break;
                case Adam4000Type.Adam4117:
                    // The 4117 gets "Ch-n" nodes, tagged with the plain channel index, only when
                    // ChkFwSup returns 1 for version 2.01. BeginUpdate and EndUpdate wrap the adds
                    // either way.
                    int channelTotal = AnalogInput.GetChannelTotal(Adam4000Type.Adam4117);
                    this.treeView1.BeginUpdate();
                    if (UtClass.ChkFwSup(ref this.m_adamCom, iAddr, 2.01f) == 1)
                    {
                        for (int index = 0; index < channelTotal; ++index)
                        {
                            TreeNode treeNode = new TreeNode("Ch-" + index.ToString());
                            treeNode.ImageIndex = 25;
                            treeNode.SelectedImageIndex = 26;
                            treeNode.Tag = index;
                            selectedNode.Nodes.Add(treeNode);
                        }
                    }
                    this.treeView1.EndUpdate();
                    // The port timeouts are set on the shared m_adamCom before the form is built,
                    // so the change also applies to later users of that port.
                    this.m_adamCom.SetComPortTimeout(2000, 2000, 0, 2000, 0);
                    this.frmAdam4017P_18P = new FormAdam4017P_18P(ref this.statusStripMain, ref this.treeView1, ref this.m_adamCom, iAddr, a4type, iScanInterval);
                    this.SetActiveForm(this.frmAdam4017P_18P);
                    break;
                case Adam4000Type.Adam4118:
                    // The 4118 reuses the 4017P/18P form, like the 4117, but gets no channel nodes
                    // and keeps the port timeouts unchanged.
                    this.frmAdam4017P_18P = new FormAdam4017P_18P(ref this.statusStripMain, ref this.treeView1, ref this.m_adamCom, iAddr, a4type, iScanInterval);
                    this.SetActiveForm(this.frmAdam4017P_18P);
                    break;
                case Adam4000Type.Adam4521:
                    this.frmAdam4521 = new FormAdam4521(ref this.statusStripMain, ref this.treeView1, ref this.m_adamCom, iAddr, a4type, iScanInterval);
                    this.SetActiveForm(this.frmAdam4521);
                    break;
                default:
                    // Unlisted types are matched by node text: "40XX", "41XX" or "5XX" anywhere in
                    // it opens the data-logger form, which takes no type or scan interval.
                    if (selectedNode.Text.IndexOf("40XX") != -1 || selectedNode.Text.IndexOf("41XX") != -1 || selectedNode.Text.IndexOf("5XX") != -1)
                    {
                        this.frmAdam41XX_DL = new FormAdam41XX_DL(ref this.statusStripMain, ref this.treeView1, ref this.m_adamCom, iAddr);
                        this.SetActiveForm(this.frmAdam41XX_DL);
                        break;
                    }
                    else if (selectedNode.Text.StartsWith("0000HB"))
                    {
                        // A node whose text starts with "0000HB" reuses the 4024 form with the
                        // 4024 type, and its ModuleName is then set to "0000HB".
                        this.frmAdam4024 = new FormAdam4024(ref this.statusStripMain, ref this.treeView1, ref this.m_adamCom, iAddr, Adam4000Type.Adam4024, iScanInterval);
                        this.frmAdam4024.ModuleName = "0000HB";
                        this.SetActiveForm(this.frmAdam4024);
                        break;
                    }
                    else
                    {
                        // Unknown modules get only a message. The child nodes were already cleared
                        // at the top.
                        MessageBox.Show("The module is not supported!.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        break;
                    }
            }
        }

        /// <summary>
        /// Adds DI, DO and counter child nodes under selectedNode, with channel counts taken from
        /// the library for a4type. Tags use three bands so later code can tell the kind by range:
        /// DI uses the index, DO the index + 100 and counters the index + 200.
        /// </summary>
        private void CreateDIOCounterChannelNodes(Adam4000Type a4type, TreeNode selectedNode)
        {
            this.treeView1.BeginUpdate();
            int channelTotalDi = DigitalInput.GetChannelTotal(a4type);
            for (int index = 0; index < channelTotalDi; ++index)
            {
                TreeNode treeNode = new TreeNode("DI-" + index.ToString());
                treeNode.ImageIndex = 25;
                treeNode.SelectedImageIndex = 26;
                treeNode.Tag = index;
                selectedNode.Nodes.Add(treeNode);
            }
            int channelTotalDo = DigitalOutput.GetChannelTotal(a4type);
            for (int index = 0; index < channelTotalDo; ++index)
            {
                TreeNode treeNode = new TreeNode("DO-" + index.ToString());
                treeNode.ImageIndex = 25;
                treeNode.SelectedImageIndex = 26;
                // For example, DO-3 gets tag 103. The bands stay apart only while each kind has
                // fewer than 100 channels.
                treeNode.Tag = index + 100;
                selectedNode.Nodes.Add(treeNode);
            }
            int channelTotal = Counter.GetChannelTotal(a4type);
            for (int index = 0; index < channelTotal; ++index)
            {
                TreeNode treeNode = new TreeNode("Cnt-" + index.ToString());
                treeNode.ImageIndex = 25;
                treeNode.SelectedImageIndex = 26;
                // For example, Cnt-1 gets tag 201.
                treeNode.Tag = index + 200;
                selectedNode.Nodes.Add(treeNode);
            }
            this.treeView1.EndUpdate();
        }
    }
}
