/*
 * Handles tree-view selections in the main form by building the configuration page for the
 * selected node and passing it to SetActiveForm. Network module nodes open channel, GCL, plug-in
 * or favorite-group pages. Wireless nodes carry a hexadecimal slave id in their text and hang
 * under a port node whose Tag is the COM port number: each handler parses that id, opens a new
 * AdamCom with the port's comSet settings and shows a wait window on its own thread while the page
 * reads the device. Local controller nodes open a new AdamControl, add one child node per occupied
 * slot and store slot and channel numbers in the child Tags, which the slot and channel handlers
 * read back. The shared fields m_adamCom and adamCtl are replaced on every such call.
 */
using System;
using System.Collections;
using System.Threading;
using System.Windows.Forms;
using System.Xml.XPath;
using Advantech.Adam;
using Advantech.UI;
using Advantech.Wise;
using Advantech.Amax;
using Advantech.Common;
using Communication;
using Advantech.WsnForm;
using Advantech.ApaxForm;
using Advantech.Adam5550;
using Advantech.AdamForm;
using Advantech.OpcUa;
using System.Data;

namespace AdamNET
{
    public partial class FormMain : System.Windows.Forms.Form
    {
        /// <summary>
        /// Picks the 63XX page from the node text and the channel number. The "AI" text test runs
        /// before the range test, so an AI node opens the alarm page even when iCh is 100–199.
        /// Channels 100–199 open the DO page; any other channel opens the DI/counter page (for
        /// example iCh 150 opens DO, iCh 3 opens DI/counter). Module types not listed open nothing.
        /// </summary>
        private void AfterSelect_ADAM6300Channel(Advantech.Adam.Adam6000Type a6type, int iCh, int iScanInterval, System.Windows.Forms.TreeNode node)
        {
            switch (a6type)
            {
                case Adam6000Type.ADAM6350:
                case Adam6000Type.ADAM6360D:
                case Adam6000Type.ADAM6317:
                case Adam6000Type.ADAM6315:
                case Adam6000Type.ADAM6366:
                    // Only this branch passes the Modbus socket and the last Modbus XML; the DO
                    // and DI pages get null in that position.
                    if (node.Text.StartsWith("AI"))
                    {
                        frm63XXAlarmSetting = new Form63XXAlarmSetting(ref this.statusStripMain, ref m_adamUDP, ref m_adamModbusSocket, iCh, a6type, iScanInterval, m_szLastModbusXml);
                        this.SetActiveForm(frm63XXAlarmSetting);
                    }
                    else if (iCh >= 100 && iCh < 200)
                    {
                        // The DO page takes the channel number unchanged (still in the 100–199
                        // range), not reduced to a zero-based index.
                        Form63XXDOSetting frmDOAlarmSetting = new Form63XXDOSetting(ref this.statusStripMain, ref m_adamUDP, null, iCh, a6type, iScanInterval);
                        this.SetActiveForm(frmDOAlarmSetting);
                    }
                    else
                    {
                        Form63XXDICounterSetting frmDICounter = new Form63XXDICounterSetting (ref this.statusStripMain, ref m_adamUDP, null, iCh, a6type, iScanInterval);
                        this.SetActiveForm(frmDICounter);
                    }
                    break;
                default:
                    break;
            }          
        }
        /// <summary>
        /// Opens the GCL page only when the list entry at iIndex is an AdamInformation; for any
        /// other entry nothing is created and frmGCL keeps its previous form. An iIndex outside the
        /// list makes the ArrayList indexer throw.
        /// </summary>
        private void AfterSelect_ADAM6000GCL(Advantech.Adam.Adam6000Type a6type, System.Windows.Forms.TreeNode selectedNode, ref System.Collections.ArrayList i_adamList, int iIndex, int[] iTimeOutParameters)
        {
            if (i_adamList[iIndex] is Advantech.Adam.AdamInformation)
            {
                // Second firmware version byte decides the constructor: a value of 4 builds the
                // page without the Modbus XML, while 5 or more also passes m_szLastModbusXml.
                if (((AdamInformation)i_adamList[iIndex]).FwVer[1] < 5)
                {
                    frmGCL = new Advantech.AdamForm.FormGCL(ref this.statusStripMain, ref this.m_adamUDP, ref this.m_adamModbusSocket, a6type, iIndex, ref i_adamList, iTimeOutParameters);
                }
                else
                {
                    frmGCL = new Advantech.AdamForm.FormGCL(ref this.statusStripMain, ref this.m_adamUDP, ref this.m_adamModbusSocket, a6type, iIndex, ref i_adamList, iTimeOutParameters, m_szLastModbusXml);
                }
                this.SetActiveForm(frmGCL);
            }
         }
        /// <summary>
        /// Same GCL page as for the 6000 series, but it always passes the Modbus XML and does not
        /// check the list entry type or firmware.
        /// </summary>
        private void AfterSelect_ADAM6200GCL(Advantech.Adam.Adam6000Type a6type, System.Windows.Forms.TreeNode selectedNode, ref System.Collections.ArrayList i_adamList, int iIndex, int[] iTimeOutParameters)
        {
            frmGCL = new Advantech.AdamForm.FormGCL(ref this.statusStripMain, ref this.m_adamUDP, ref this.m_adamModbusSocket, a6type, iIndex, ref i_adamList, iTimeOutParameters, m_szLastModbusXml);
            this.SetActiveForm(frmGCL);
        }
        
        /// <summary>
        /// 500-series variant: takes an Adam500Type and never passes the Modbus XML.
        /// </summary>
        private void AfterSelect_ADAM500GCL(Advantech.Adam.Adam500Type a500type, System.Windows.Forms.TreeNode selectedNode, ref System.Collections.ArrayList i_adamList, int iIndex, int[] iTimeOutParameters)
        {
              frmGCL = new Advantech.AdamForm.FormGCL(ref this.statusStripMain, ref this.m_adamUDP, ref this.m_adamModbusSocket, a500type, iIndex, ref i_adamList, iTimeOutParameters);
              this.SetActiveForm(frmGCL);
        }

        /// <summary>
        /// Loads the 5510 page from a plug-in assembly by reflection instead of a compiled-in form,
        /// then hands it the port number from the node Tag.
        /// </summary>
        private void AfterSelect_ADAM5510Series(System.Windows.Forms.TreeNode selectedNode)
        {
            int iPort = 0;
            string strProjectName = "";
            string strPath = "";
            string strFormName = "";
            // Convert.ToInt32 on a null Tag gives 0. This line runs outside the try block, so a
            // Tag that cannot be converted throws instead of showing the load error.
            iPort = Convert.ToInt32(selectedNode.Tag);
            object o;

            strProjectName = "Adam5510S";
            // Builds "<startup folder>\Plug\Adam5510S.dll". The type looked up below is
            // "Adam5510S.FormAdam5510S", so the namespace and the class name inside the plug-in
            // must match these strings.
            strPath = Application.StartupPath + @"\Plug\" + strProjectName + ".dll";
            strFormName = "Form" + strProjectName;

            try
            {
                System.Reflection.Assembly assembly1 = System.Reflection.Assembly.LoadFrom(strPath);
                string obj = strProjectName + "." + strFormName;
                // Assembly.GetType returns null when the name is not found, and
                // Activator.CreateInstance(null) then throws, so a missing type ends up in the
                // catch below.
                Type type1 = assembly1.GetType(obj);
                o = Activator.CreateInstance(type1);

                // The plug-in form must expose a public settable PORT property of type int; if
                // GetProperty returns null this line throws and lands in the catch.
                type1.GetProperty("PORT").SetValue(o, iPort, null);

                SetActiveForm((Form)o);
            }
            catch
            {
                // Every failure inside the try (missing file, missing type, missing PORT property,
                // constructor error) produces this one message, and no page is shown.
                MessageBox.Show("Load DLL file failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Shows the favorite group whose table in dsUserDfd is named exactly like the node text.
        /// </summary>
        private void AfterSelect_FavoriteGroupsGroup(System.Windows.Forms.TreeNode selectedNode)
        {
            // DataTableCollection's string indexer returns null for an unknown name, so a node
            // with no matching table simply leaves the current page unchanged.
            DataTable dtFavoriteRefresh = dsUserDfd.Tables[selectedNode.Text];
            if (dtFavoriteRefresh == null)
                return;

            frmGroupInfo = new FormGroupInfo(ref dtFavoriteRefresh, ref treeView1);
            this.SetActiveForm(frmGroupInfo);
            return;
        }
        private void AfterSelect_WirelessCoordinator(System.Windows.Forms.TreeNode selectedNode)
        {
            string strCoordinatorId = selectedNode.Text; // ?(7F)
            // Parses the slave id from text shaped like "name(7Fh)": splitting on '(' gives
            // "7Fh)", on ')' gives "7Fh", and on 'h' gives "7F". Text without '(' makes
            // strSplit[1] throw.
            string[] strSplit = strCoordinatorId.Split('(');
            int iSlaveId = 0;

            strSplit = strSplit[1].Split(')');
            strSplit = strSplit[0].Split('h');
            if (String.Compare(strSplit[0].Substring(0, 1), "*") == 0) // Using Slave Id 247 (0xF7) for prog. id
            {
                // With the '*' marker, "*F7" skips the star and reads two hex digits: "F7" gives
                // 247. The initial-mode flag is stored in a field that the later coordinator code
                // reads.
                iSlaveId = Convert.ToInt32(strSplit[0].Substring(1, 2), 16);
                m_bWsnUnderInitialMode = true;
            }
            else
            {
                // Normal case reads the first two characters as hex, so "7F" gives 127. Ids must
                // be written with exactly two hex digits; a shorter token makes Substring throw.
                iSlaveId = Convert.ToInt32(strSplit[0].Substring(0, 2), 16);
                m_bWsnUnderInitialMode = false;
            }
            // 
            // open com port
            // 
            m_adamCom = new AdamCom(Convert.ToInt32(selectedNode.Parent.Tag));
            // The coordinator node's parent Tag holds the COM port number. The port is opened
            // before any form is built; if it fails, only the message at the end is shown.
            if (m_adamCom.OpenComPort())
            {
                int iPortNumber = m_adamCom.GetPortNum();
                // comSet is indexed by the port number that AdamCom reports, so it must have an
                // entry for that port. The first timeout argument is fixed at 100 here, while the
                // other two timeout slots come from the port settings.
                m_adamCom.SetComPortTimeout(100, comSet[iPortNumber].Timeout, 0, comSet[iPortNumber].Timeout, 0);
                m_adamCom.SetComPortState(comSet[iPortNumber].Baudrate, comSet[iPortNumber].Databits, comSet[iPortNumber].Parity, comSet[iPortNumber].Stopbits, FlowControl.NONE);

                // Clears the previous coordinator's path, name and CoorList before reading a new
                // one, so a failed read does not leave the old coordinator's data in place.
                m_strCoordinatorCurrPath = "";
                m_strCoordinatorCurrName = "";
                CoorList.Clear();

                //  wait read end device information..., this thread must be notice !!
                ThreadFormWait tFormWait = new ThreadFormWait("Waiting", "Waiting refresh Coordinator information", 0, true);
                // The wait window runs on its own thread so it can stay on screen while this
                // thread does the blocking serial reads. Each exit path below must call
                // SetStopFlag(true) or the window stays open.
                Thread thWaitAbort = new Thread(new ThreadStart(tFormWait.InvockFormWait));
                thWaitAbort.Start();
                // The form gets the port node's Tag (the coordinator node's parent) plus the
                // parsed slave id and mode. It is created while the wait window is up, before the
                // coordinator is read.
                frmAdamCoordinator = new FormAdamCoordinator(ref statusStripMain, comSet[iPortNumber].ScanInterval, ref treeView1,(int)treeView1.SelectedNode.Parent.Tag, iSlaveId, m_bWsnUnderInitialMode, ref m_adamCom);

                m_bLeftMouseClickOnCoordinator = true;
                // Records that a coordinator was opened by mouse click and which slave id it used,
                // for other handlers of this form.
                m_iCoordinatorSlaveId_Auto = iSlaveId;
                Adam2000Config adamConfig = new Adam2000Config();
                if (m_adamCom.Adam2000(iSlaveId).GetCoordinator(ref adamConfig))
                {
                    // A set top bit (0x8000) in the device type word marks the module as in
                    // boot-loader mode. For example 0x8001 takes this branch and skips reading the
                    // device lists, so the page opens without router or end-device nodes.
                    if ((adamConfig.w430DevType & 0x8000) == 0x8000)
                    {
                        frmAdamCoordinator.MSP430UnderBootloderMode = true;
                        tFormWait.SetStopFlag(true);
                        Thread.Sleep(50);
                        this.SetActiveForm(frmAdamCoordinator);
                    }
                    else
                    {
                        frmAdamCoordinator.MSP430UnderBootloderMode = false;
                        // Convert.ToString(int, 16) gives lower-case hex without padding:
                        // CoordinatorId 127 gives the path "Adam2K\7f" and the name "7f".
                        m_strCoordinatorCurrPath = "Adam2K\\" + Convert.ToString(frmAdamCoordinator.CoordinatorId, 16);
                        m_strCoordinatorCurrName = Convert.ToString(frmAdamCoordinator.CoordinatorId, 16);
                        frmAdamCoordinator.InsertAdam2kFolderAndNode();
                        // End devices are read first, routers second and the slave-id conflict
                        // check runs last. A failure at either step stops the sequence, closes the
                        // wait window and shows a retry message instead of the page.
                        if (frmAdamCoordinator.RefreshEndDeviceNode(Convert.ToString(frmAdamCoordinator.CoordinatorId, 16), ref CoorList))
                        {
                            if (frmAdamCoordinator.RefreshRouterNode(Convert.ToString(frmAdamCoordinator.CoordinatorId, 16)))
                            {
                                frmAdamCoordinator.CheckSlaveIdConflict();
                                tFormWait.SetStopFlag(true);
                                Thread.Sleep(50);
                                this.SetActiveForm(frmAdamCoordinator);
                            }
                            else
                            {
                                tFormWait.SetStopFlag(true);
                                MessageBox.Show("Refresh Router information error, please retry load Coordinator again.\nIf mode change, please re-search coordinator.", "Info", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                        }
                        else
                        {
                            tFormWait.SetStopFlag(true);
                            MessageBox.Show("Refresh End Device information error, please retry load Coordinator again.\nIf mode change, please re-search coordinator.", "Info", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                    }
                }
                else
                {
                    tFormWait.SetStopFlag(true);
                    MessageBox.Show("Failed to read data from Coordinator.\nPlease try later.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else
            {
                MessageBox.Show("Failed to open COM port!\nPlease make sure Coordinator is connected to PC.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        /// <summary>
        /// Opens the grouped End Device page for the coordinator above the selected folder. The id
        /// is parsed from the parent node's text and passed on as a hex string, not converted to a
        /// number.
        /// </summary>
        private void AfterSelect_WirelessEndDeviceFolder(System.Windows.Forms.TreeNode selectedNode)
        {
            string m_strCurrSelectedNodeFullPathName = selectedNode.Parent.Text; // ?(7F)
            string[] strSplit = m_strCurrSelectedNodeFullPathName.Split('(');
            string[] str2KIdSlave;
            ThreadFormWait tFormWait = null;

            // If the text after '(' starts with '*', splitting the whole text on '*' drops the
            // marker: "name(*F7h)" gives "F7h)" and then "F7". Otherwise "7Fh)" gives "7F". A '*'
            // earlier in the name would shift the split.
            if (String.Compare(strSplit[1].Substring(0, 1), "*") == 0) // Using Slave Id 247 (0xF7) for prog. id
            {
                strSplit = m_strCurrSelectedNodeFullPathName.Split('*');
                str2KIdSlave = strSplit[1].Split('h');
            }
            else
            {
                str2KIdSlave = strSplit[1].Split('h');
            }
            // check com port is opened.
            m_adamCom = new AdamCom(Convert.ToInt32(treeView1.SelectedNode.Parent.Parent.Tag));
            // The port number is the Tag two levels up: folder, then coordinator, then port node.
            // It is read through treeView1.SelectedNode, so this relies on the selected node being
            // the one passed in.
            if (m_adamCom.OpenComPort())
            {
                int iPortNumber = m_adamCom.GetPortNum();
                m_adamCom.SetComPortTimeout(100, comSet[iPortNumber].Timeout, 0, comSet[iPortNumber].Timeout, 0);
                m_adamCom.SetComPortState(comSet[iPortNumber].Baudrate, comSet[iPortNumber].Databits, comSet[iPortNumber].Parity, comSet[iPortNumber].Stopbits, FlowControl.NONE);
                //  wait read end device information ..., this thread must be notice !!
                tFormWait = new ThreadFormWait("Waiting", "Waiting refresh End Device information", 0, true);
                Thread thWaitAbort = new Thread(new ThreadStart(tFormWait.InvockFormWait));
                thWaitAbort.Start();

                // Unlike the module handlers, this page is shown without an extra initialisation
                // check; the wait window is closed right after the page is set.
                frmGroupModule = new FormGroupModule(ref this.statusStripMain, comSet[iPortNumber].ScanInterval, ref treeView1, "End Device", str2KIdSlave[0], ref m_adamCom);
                this.SetActiveForm(frmGroupModule);
            }
            else
            {
                MessageBox.Show("Failed to open COM port!\nPlease make sure Coordinator is connected to PC.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            // tFormWait stays null when the port fails to open, so this guard stops the wait
            // window only if one was started.
            if (tFormWait != null)
                tFormWait.SetStopFlag(true);
        }

        /// <summary>
        /// Opens the page of a single end device. The module node sits three levels below the port
        /// node, and the id and initial-mode flag come from the module node's own text.
        /// </summary>
        private void AfterSelect_WirelessEndDeviceModule(System.Windows.Forms.TreeNode selectedNode)
        {
            // Text such as "name(*F7h)" sets initial mode and gives "F7"; "name(7Fh)" gives "7F"
            // with initial mode off.
            string m_strCurrSelectedNodeFullPathName = selectedNode.Text; // ?(7F)
            string[] strSplit = m_strCurrSelectedNodeFullPathName.Split('(');
            string[] str2KIdSlave;
            Boolean bWsnUnderInitialMode;

            if (String.Compare(strSplit[1].Substring(0, 1), "*") == 0) // Using Slave Id 247 (0xF7) for prog. id
            {
                strSplit = m_strCurrSelectedNodeFullPathName.Split('*');
                str2KIdSlave = strSplit[1].Split('h');
                bWsnUnderInitialMode = true;
            }
            else
            {
                str2KIdSlave = strSplit[1].Split('h');
                bWsnUnderInitialMode = false;
            }
            // check com port is opened.
            m_adamCom = new AdamCom(Convert.ToInt32(treeView1.SelectedNode.Parent.Parent.Parent.Tag));
            if (m_adamCom.OpenComPort())
            {
                int iPortNumber = m_adamCom.GetPortNum();
                m_adamCom.SetComPortTimeout(100, comSet[iPortNumber].Timeout, 0, comSet[iPortNumber].Timeout, 0);
                m_adamCom.SetComPortState(comSet[iPortNumber].Baudrate, comSet[iPortNumber].Databits, comSet[iPortNumber].Parity, comSet[iPortNumber].Stopbits, FlowControl.NONE);
                //  wait read end device information ..., this thread must be notice !!
                ThreadFormWait tFormWait = new ThreadFormWait("Waiting", "Waiting refresh End Device information", 0, true);
                Thread thWaitAbort = new Thread(new ThreadStart(tFormWait.InvockFormWait));
                thWaitAbort.Start();

                // The form gets the Tag of the coordinator node (two levels up), not the port
                // number, plus the id string and mode flag.
                frmAdamEndDevice = new FormAdamEndDevice(ref this.statusStripMain, comSet[iPortNumber].ScanInterval, ref treeView1, Convert.ToInt32(treeView1.SelectedNode.Parent.Parent.Tag),
                    str2KIdSlave[0], ref m_adamCom, bWsnUnderInitialMode);
                // Reads the device before the page is shown; on failure the page is never
                // activated.
                if (frmAdamEndDevice.InitialBeforeFormShow()) 
                {
                    this.SetActiveForm(frmAdamEndDevice);
                    tFormWait.SetStopFlag(true);
                }
                else
                {
                    tFormWait.SetStopFlag(true);
                    // Waits for the wait-window thread to end before the error box appears, so the
                    // message is not shown while the wait window is still up. The second
                    // SetStopFlag after this block runs on both paths.
                    while (thWaitAbort.IsAlive)
                    {
                        Thread.Sleep(50);
                    }
                    MessageBox.Show("Failed to read information from End Device.\nPlease make sure Coordinator is connected to PC and try again later.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                //  wait read end device information..., this thread must be notice !!
                tFormWait.SetStopFlag(true);
            }
            else
            {
                MessageBox.Show("Failed to open COM port!\nPlease make sure Coordinator is connected to PC.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Router counterpart of the End Device folder handler, with the same id parsing and tree
        /// depth.
        /// </summary>
        private void AfterSelect_WirelessRouterFolder(System.Windows.Forms.TreeNode selectedNode)
        {
            string m_strCurrSelectedNodeFullPathName = selectedNode.Parent.Text; // ?(7F)
            string[] strSplit = m_strCurrSelectedNodeFullPathName.Split('(');
            string[] str2KIdSlave;
            ThreadFormWait tFormWait = null;

            if (String.Compare(strSplit[1].Substring(0, 1), "*") == 0) // Using Slave Id 247 (0xF7) for prog. id
            {
                strSplit = m_strCurrSelectedNodeFullPathName.Split('*');
                str2KIdSlave = strSplit[1].Split('h');
            }
            else
            {
                str2KIdSlave = strSplit[1].Split('h');
            }
            // check com port is opened.
            m_adamCom = new AdamCom(Convert.ToInt32(treeView1.SelectedNode.Parent.Parent.Tag));
            if (m_adamCom.OpenComPort())
            {
                //  wait read end device information ..., this thread must be notice !!
                tFormWait = new ThreadFormWait("Waiting", "Waiting refresh Router information", 0, true);
                // Here the wait window starts before the port settings are applied, so it is
                // already visible during the configuration calls.
                Thread thWaitAbort = new Thread(new ThreadStart(tFormWait.InvockFormWait));
                thWaitAbort.Start();

                int iPortNumber = m_adamCom.GetPortNum();
                // Uses the port's Timeout as the first timeout argument too, where the other
                // wireless handlers pass a fixed 100.
                m_adamCom.SetComPortTimeout(comSet[iPortNumber].Timeout, comSet[iPortNumber].Timeout, 0, comSet[iPortNumber].Timeout, 0);
                m_adamCom.SetComPortState(comSet[iPortNumber].Baudrate, comSet[iPortNumber].Databits, comSet[iPortNumber].Parity, comSet[iPortNumber].Stopbits, FlowControl.NONE);

                frmGroupModule = new FormGroupModule(ref this.statusStripMain, comSet[iPortNumber].ScanInterval, ref treeView1, "Router", str2KIdSlave[0], ref m_adamCom);
                this.SetActiveForm(frmGroupModule);
            }
            else
            {
                MessageBox.Show("Failed to open COM port!\nPlease make sure Coordinator is connected to PC.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            if (tFormWait != null)
                tFormWait.SetStopFlag(true);
        }

        /// <summary>
        /// Router counterpart of the single end-device handler; it reuses FormAdamEndDevice and the
        /// frmAdamEndDevice field for the router page.
        /// </summary>
        private void AfterSelect_WirelessRouterModule(System.Windows.Forms.TreeNode selectedNode)
        {
            string m_strCurrSelectedNodeFullPathName = selectedNode.Text; // ?(7F)
            string[] strSplit = m_strCurrSelectedNodeFullPathName.Split('(');
            string[] str2KIdSlave;
            Boolean bWsnUnderInitialMode;

            if (String.Compare(strSplit[1].Substring(0, 1), "*") == 0) // Using Slave Id 247 (0xF7) for prog. id
            {
                strSplit = m_strCurrSelectedNodeFullPathName.Split('*');
                str2KIdSlave = strSplit[1].Split('h');
                bWsnUnderInitialMode = true;
            }
            else
            {
                str2KIdSlave = strSplit[1].Split('h');
                bWsnUnderInitialMode = false;
            }
            // check com port is opened.
            m_adamCom = new AdamCom(Convert.ToInt32(treeView1.SelectedNode.Parent.Parent.Parent.Tag));
            if (m_adamCom.OpenComPort())
            {
                int iPortNumber = m_adamCom.GetPortNum();
                m_adamCom.SetComPortTimeout(100, comSet[iPortNumber].Timeout, 0, comSet[iPortNumber].Timeout, 0);
                m_adamCom.SetComPortState(comSet[iPortNumber].Baudrate, comSet[iPortNumber].Databits, comSet[iPortNumber].Parity, comSet[iPortNumber].Stopbits, FlowControl.NONE);

                //  wait read end device information..., this thread must be notice !!
                ThreadFormWait tFormWait = new ThreadFormWait("Waiting", "Waiting refresh Router information", 0, true);
                Thread thWaitAbort = new Thread(new ThreadStart(tFormWait.InvockFormWait));
                thWaitAbort.Start();

                // As in the end-device handler, the coordinator node's Tag (two levels up) is
                // passed, and the page opens only if InitialBeforeFormShow succeeds.
                frmAdamEndDevice = new FormAdamEndDevice(ref this.statusStripMain, comSet[iPortNumber].ScanInterval, ref treeView1, Convert.ToInt32(treeView1.SelectedNode.Parent.Parent.Tag),
                    str2KIdSlave[0], ref m_adamCom, bWsnUnderInitialMode);
                if (frmAdamEndDevice.InitialBeforeFormShow())
                {
                    this.SetActiveForm(frmAdamEndDevice);
                    tFormWait.SetStopFlag(true);
                }
                else
                {
                    tFormWait.SetStopFlag(true);
                    // Blocks until the wait-window thread has exited, then reports the router read
                    // failure.
                    while (thWaitAbort.IsAlive)
                    {
                        Thread.Sleep(50);
                    }
                    MessageBox.Show("Failed to read information from Router.\nPlease make sure Coordinator is connected to PC and try again later.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                //  wait read end device information..., this thread must be notice !!
                tFormWait.SetStopFlag(true);
            }
            else
            {
                MessageBox.Show("Failed to open COM port!\nPlease make sure Coordinator is connected to PC.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        /// <summary>
        /// Builds the network topology view for the coordinator above the selected node. Initial
        /// mode stays false unless the coordinator text carries the '*' marker.
        /// </summary>
        private void AfterSelect_WirelessTopology(System.Windows.Forms.TreeNode selectedNode)
        {
            string m_strCurrSelectedNodeFullPathName = selectedNode.Parent.Text; // ?(7F)
            string[] strSplit = m_strCurrSelectedNodeFullPathName.Split('(');
            string[] str2KIdSlave;
            Boolean bWsnUnderInitialMode = false;

            // Repeats the split from the declaration above with the same result; the '*' test
            // below still reads the part after '('.
            strSplit = m_strCurrSelectedNodeFullPathName.Split('(');
            if (String.Compare(strSplit[1].Substring(0, 1), "*") == 0) // Using Slave Id 247 (0xF7) for prog. id
            {
                strSplit = m_strCurrSelectedNodeFullPathName.Split('*');
                str2KIdSlave = strSplit[1].Split('h');
                bWsnUnderInitialMode = true;
            }
            else
            {
                str2KIdSlave = strSplit[1].Split('h');
            }
            // check com port is opened.
            m_adamCom = new AdamCom(Convert.ToInt32(treeView1.SelectedNode.Parent.Parent.Tag));
            if (m_adamCom.OpenComPort())
            {
                int iPortNumber = m_adamCom.GetPortNum();
                m_adamCom.SetComPortTimeout(100, comSet[iPortNumber].Timeout, 0, comSet[iPortNumber].Timeout, 0);
                m_adamCom.SetComPortState(comSet[iPortNumber].Baudrate, comSet[iPortNumber].Databits, comSet[iPortNumber].Parity, comSet[iPortNumber].Stopbits, FlowControl.NONE);

                // This page is activated before the wait window starts and before any node is
                // read, so it is already visible while it fills in.
                frmAdamTopology = new FormAdamTopology(ref this.statusStripMain, Convert.ToInt32(treeView1.SelectedNode.Parent.Tag),
                    str2KIdSlave[0], ref m_adamCom, bWsnUnderInitialMode);
                this.SetActiveForm(frmAdamTopology);

                ThreadFormWait tFormWait = new ThreadFormWait("Waiting", "Waiting refresh information of all modules.", 0, true);
                Thread thWaitAbort = new Thread(new ThreadStart(tFormWait.InvockFormWait));
                thWaitAbort.Start();


                // Build order matters: coordinator first, then routers, then end devices, and only
                // after both reads succeed are the link relations computed and all lines redrawn.
                // A failed router read skips the end-device read.
                frmAdamTopology.AddCoordinatorNode(str2KIdSlave[0]);
                if (frmAdamTopology.AddRouterNode())
                {
                    if (frmAdamTopology.AddEndDeviceNode(str2KIdSlave[0]))
                    {
                        frmAdamTopology.LineRelationUpdate(str2KIdSlave[0]);
                        frmAdamTopology.RedrawAllLines();
                        tFormWait.SetStopFlag(true);
                    }
                    else
                    {
                        tFormWait.SetStopFlag(true);
                        MessageBox.Show("Read End Device data error, please retry load topology again.", "Info", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
                else
                {
                    tFormWait.SetStopFlag(true);
                    MessageBox.Show("Read Router data error, please retry load topology again.", "Info", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            else
            {
                MessageBox.Show("Failed to open COM port!\nPlease make sure Coordinator is connected to PC.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        /// <summary>
        /// Opens the local Apax5000 controller: checks the driver library version, opens the
        /// device, rebuilds the slot nodes under the selected node and shows the controller page.
        /// </summary>
        private void AfterSelect_LocalApaxDevice(System.Windows.Forms.TreeNode e)
        {
            int i;
            string[] szArrSlotInfo;
            // VER_REQUIREMENT is compared with the raw value returned by SYS_GetVersion, and the
            // text version is used only in the warning message.
            uint VER_REQUIREMENT = 327;
            string szReqirementVersion = "V1.47";
            string szDownloadApaxDriverLink = "http://support.vendor.example/support/DownloadSRDetail.aspx?SR_ID=1-FT90YY&Doc_Source=Download";
            uint uiVersion = 0;
            string szVersion = "";
            string szTemp = "";

            adamCtl = new AdamControl(AdamType.Apax5000);
            try
            {
                // Check SDK version
                if (adamCtl.Configuration().SYS_GetVersion(out uiVersion))
                {
                    // Inserts a dot before the last two characters when the text has at least
                    // three, so "147" becomes "1.47"; shorter text is shown unchanged.
                    szTemp = uiVersion.ToString("X00000000");
                    if (szTemp.Length >= 3)
                        szVersion = szTemp.Insert(szTemp.Length - 2, ".");
                    else
                        szVersion = szTemp;

                    // Status strip item index 2 must exist; it shows the detected library version.
                    statusStripMain.Items[2].Text = " APAX-IOLIB Version:" + szVersion + ".";

                    // An older library only produces a warning, and the device is still opened. A
                    // failed version query returns before the device is opened.
                    if (uiVersion < VER_REQUIREMENT)
                    {
                        MessageBox.Show("We strongly recommend you to update APAX IO Library to "
                            + szReqirementVersion + " (or greater than this "
                            + "version), current version is V" + szVersion + ".\nYou can download latest version "
                            + "APAX-Driver from\n" + szDownloadApaxDriverLink);
                    }
                }
                else
                {
                    MessageBox.Show("Please make sure latest APAX-Driver has been installed.");
                    return;
                }

                // Open Device
                if (adamCtl.OpenDevice())
                {
                    //  打開後, 需等待驅動程式的偵測內建插槽的所有模組存在與否, 再做後續的動作
                    ThreadFormWait tFormWait = new ThreadFormWait("Waiting", "Waiting refresh IO modules information", 4000, false);
                    Thread thWaitAbort = new Thread(new ThreadStart(tFormWait.InvockFormWait));
                    thWaitAbort.Start();

                    // Configure object value of SDK
                    if (!adamCtl.Configuration().SYS_SetDspChannelFlag(false))   // false: don't add ch-0 channel name to tree view name
                        statusStripMain.Items[2].Text = "SYS_SetDspChannelFlag(false) Failed! ";

                    // Old slot nodes are removed inside BeginUpdate/EndUpdate so the tree redraws
                    // once, before the new slots are read.
                    treeView1.BeginUpdate();
                    // Clear all nodes in the root node
                    e.Nodes.Clear();
                    e.ExpandAll();
                    treeView1.EndUpdate();

                    // Get Slot Information and add to TreeView component
                    if (adamCtl.Configuration().GetSlotInfo(out szArrSlotInfo))
                    {
                        TreeNode newNode;

                        treeView1.BeginUpdate();

                        // Limit show the entire segment of Slot, "8-slot controller" can not show Slot-8
                        for (i = 0; i < szArrSlotInfo.Length; i++)
                        {
                            // Empty entries are skipped but the loop index still advances, so node
                            // numbers keep the physical slot positions: entries "A", "", "B" give
                            // "A(S0)" and "B(S2)".
                            if (szArrSlotInfo[i].Length > 0)
                            {
                                // Add a new node to the child node of the root node and collapse.
                                newNode = new TreeNode(szArrSlotInfo[i] + "(S" + i.ToString() + ")");
                                // The slot number is stored as a byte; the slot handler turns it
                                // back with Convert.ToInt32 and then casts it to byte again.
                                newNode.Tag = (byte)i;

                                newNode.ImageIndex = 35;
                                newNode.SelectedImageIndex = 36;
                                e.Nodes.Add(newNode);
                            }
                        }
                        e.ExpandAll();
                        treeView1.EndUpdate();

                        // Initialize tab page display
                        frmApax5000 = new Advantech.ApaxForm.FormApax5000(ref statusStripMain, ref m_ScanTime_LocalSys, ref adamCtl, ref m_dsInfoLocalSys);
                        // The controller page receives the shared scan-time array and dataset by
                        // reference, so it works on the same objects the slot pages use.
                        SetActiveForm(frmApax5000);
                    }
                    else
                        MessageBox.Show("Get slot information failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch
            {
                MessageBox.Show("Open local driver failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Opens the page of one Apax slot, using a new AdamControl and the slot number from the
        /// node Tag.
        /// </summary>
        private void AfterSelect_LocalApaxSlot(System.Windows.Forms.TreeNode e)
        {
            // A null Tag converts to 0, which selects slot 0.
            int sLot = Convert.ToInt32(e.Tag);

            // Open Device
            adamCtl = new AdamControl(AdamType.Apax5000);
            try
            {
                if (adamCtl.OpenDevice())
                {
                    // Initialize tab page display
                    frmApaxIOModule = new Advantech.ApaxForm.FormApaxIOModule(ref statusStripMain, m_ScanTime_LocalSys[0], ref adamCtl, (byte)sLot, ref m_dsInfoLocalSys);
                    // The page reads the module configuration before it is shown. On failure the
                    // field is cleared so it does not keep a form for a module that could not be
                    // read.
                    if (!frmApaxIOModule.RefreshConfiguration(true))
                    {
                        MessageBox.Show("Get module information failed!\nPlease check the module!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        frmApaxIOModule = null;
                        return;
                    }
                    SetActiveForm(frmApaxIOModule);
                }
            }
            catch
            {
                MessageBox.Show("Open local driver failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Opens the local Adam5550 controller and rebuilds its slot nodes with the same skip-empty
        /// numbering as the Apax handler, but with int Tags and different images.
        /// </summary>
        private void AfterSelect_LocalAdamDevice(System.Windows.Forms.TreeNode e)
        {
            // Open Device
            e.Nodes.Clear();
            // Children are cleared before the device is opened, so a failed open leaves the
            // controller node with no slot nodes.
            adamCtl = new AdamControl(AdamType.Adam5550);
            // Get Slot Information and add to TreeView component
            try
            {
                if (adamCtl.OpenDevice())
                {
                    int i;
                    string[] szArrSlotInfo;

                    if (adamCtl.Configuration().GetSlotInfo(out szArrSlotInfo))
                    {
                        TreeNode newNode;

                        // Limit show the entire segment of Slot, "8-slot controller" can not show Slot-8
                        treeView1.BeginUpdate();
                        for (i = 0; i < szArrSlotInfo.Length; i++)
                        {
                            if (szArrSlotInfo[i].Length > 0)
                            {
                                newNode = new TreeNode(szArrSlotInfo[i] + "(S" + i.ToString() + ")");
                                newNode.ImageIndex = 23;
                                newNode.SelectedImageIndex = 24;
                                // Stores the slot index as an int; AfterSelect_LocalAdamSlot and
                                // AfterSelect_LocalAdamChannel read it back with Convert.ToInt32.
                                newNode.Tag = i;
                                e.Nodes.Add(newNode);
                            }
                        }
                        e.Expand();
                        treeView1.EndUpdate();

                        // Initialize tab page display
                        frmAdam5550 = new FormAdam5550(ref statusStripMain, ref m_ScanTime_LocalSys, ref adamCtl);
                        // Only the first level is expanded here (Expand), unlike ExpandAll in the
                        // Apax handler.
                        SetActiveForm(frmAdam5550);
                    }
                    else
                        MessageBox.Show("Get slot information failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    MessageBox.Show("Open local driver failed!", "Error");
                }
            }
            catch
            {
                MessageBox.Show("Open local driver failed!", "Error");
            }
        }
        /// <summary>
        /// Picks the slot page from the module type parsed out of the slot node text; modules in
        /// the same case group share one form class.
        /// </summary>
        private void AfterSelect_LocalAdamSlot(System.Windows.Forms.TreeNode e)
        {
            int j;
            int iSlot = Convert.ToInt32(e.Tag);

            // Open Device
            adamCtl = new AdamControl(AdamType.Adam5550);

            try
            {
                if (adamCtl.OpenDevice())
                {
                    // Clear all nodes in the root node
                    e.Nodes.Clear();

                    // Children are cleared before the switch, so selecting the slot again rebuilds
                    // its channel nodes instead of adding duplicates.
                    Adam5000Type AdamType = GetAdam5000Type(e.Text);
                    switch (AdamType)
                    {
                        case Adam5000Type.ADAM5013:       // ADAM-5013
                        case Adam5000Type.ADAM5017:   // ADAM-5017
                        case Adam5000Type.ADAM5018:   // ADAM-5018
                            // Initialize tab page display
                            frmAdam5013_17_18_A5550 = new FormAdam5013_17_18_A5550(ref statusStripMain, ref adamCtl, iSlot, AdamType, m_ScanTime_LocalSys[0]);
                            SetActiveForm(frmAdam5013_17_18_A5550);
                            break;
                        case Adam5000Type.ADAM5017H:   // ADAM-5017H
                        case Adam5000Type.ADAM5017UH:   // ADAM-5017UH
                        case Adam5000Type.ADAM5117:   // ADAM-5117
                        case Adam5000Type.ADAM5018P:   // ADAM-5018P
                            // Initialize tab page display
                            frmAdam5017H_17UH_18P_A5550 = new FormAdam5017H_17UH_18P_A5550(ref statusStripMain, ref adamCtl, iSlot, AdamType, m_ScanTime_LocalSys[0]);
                            SetActiveForm(frmAdam5017H_17UH_18P_A5550);
                            break;
                        case Adam5000Type.ADAM5024:   // ADAM-5024
                            // Initialize tab page display
                            frmAdam5024_A5550 = new FormAdam5024_A5550(ref statusStripMain, ref adamCtl, iSlot, AdamType, m_ScanTime_LocalSys[0]);
                            SetActiveForm(frmAdam5024_A5550);
                            break;
                        case Adam5000Type.ADAM5050:
                        case Adam5000Type.ADAM5051:
                        case Adam5000Type.ADAM5052:
                        case Adam5000Type.ADAM5055:
                        case Adam5000Type.ADAM5056:
                        case Adam5000Type.ADAM5060:
                        case Adam5000Type.ADAM5068:
                        case Adam5000Type.ADAM5069:
                            // Initialize tab page display
                            frmAdam50XXDIO_A5550 = new FormAdam50XXDIO_A5550(ref statusStripMain, ref adamCtl, iSlot, AdamType, m_ScanTime_LocalSys[0]);
                            SetActiveForm(frmAdam50XXDIO_A5550);
                            break;
                        case Adam5000Type.ADAM5081:   // ADAM-5081
                            // The 5081 gets four DO child nodes; no other module type here adds
                            // channel nodes.
                            int nNodes = 4; // The number of nodes
                            treeView1.BeginUpdate();
                            // Add a DO node, Tag mark digital output channel
                            for (j = 0; j < nNodes; j++)
                            {
                                TreeNode newNode = new TreeNode("DO-" + j.ToString());
                                newNode.ImageIndex = 25;
                                newNode.SelectedImageIndex = 26;
                                // Tags start at 100 so the channel handler can tell DO nodes
                                // apart: DO-0 to DO-3 get Tags 100 to 103.
                                newNode.Tag = j + 100;     // Definition of 100-199 for the DO channel
                                e.Nodes.Add(newNode);
                            }
                            treeView1.EndUpdate();
                            // Initialize tab page display
                            frmAdam5081_A5550 = new FormAdam5081_A5550(ref statusStripMain, ref adamCtl, iSlot, AdamType, m_ScanTime_LocalSys[0]);
                            SetActiveForm(frmAdam5081_A5550);
                            break;
                        default:
                            // Reached for any type not listed above, including whatever
                            // GetAdam5000Type returns for text it cannot match.
                            MessageBox.Show("Unknow Module!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            break;
                    }
                }
                else
                {
                    MessageBox.Show("Open local driver failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch
            {
                MessageBox.Show("Open local driver failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Opens a per-channel page from a channel node, with the slot number taken from the
        /// parent's Tag and the channel code from its own Tag.
        /// </summary>
        private void AfterSelect_LocalAdamChannel(System.Windows.Forms.TreeNode e)
        {
            int iSlot;
            int iCoupled;

            iSlot = Convert.ToInt32(e.Parent.Tag);
            iCoupled = Convert.ToInt32(e.Tag);
            // Open Device

            adamCtl = new AdamControl(AdamType.Adam5550);

            try
            {
                if (adamCtl.OpenDevice())
                {
                    Adam5000Type AdamType = GetAdam5000Type(e.Parent.Text);
                    switch (AdamType)
                    {
                        case Adam5000Type.ADAM5081:  // ADAM-5081
                            // Only 5081 DO nodes (Tag 100 or more) open a page; any other module
                            // or channel leaves the current page unchanged.
                            if (Convert.ToInt32(e.Tag) >= 100)
                            {
                                // Subtracting 100 turns the stored Tag into a zero-based output
                                // index: Tag 102 selects DO channel 2.
                                frmDOAlarmSetting = new FormDOAlarmSetting(ref statusStripMain, ref adamCtl, iSlot, iCoupled - 100, AdamType, m_ScanTime_LocalSys[0]);
                                SetActiveForm(frmDOAlarmSetting);
                            }
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    MessageBox.Show("Open local driver failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch
            {
                MessageBox.Show("Open local driver failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
