/*
 * Tree selection handlers for LAN devices: each takes the selected node and its device, rebuilds
 * the node's children as slot, channel, DI, DO, relay, counter or AI entries, then creates the
 * matching settings page and shows it through SetActiveForm. Pages receive shared FormMain state,
 * mostly by ref: the status strip, treeView1, the device ArrayList with the device's index,
 * m_adamUDP, m_adamModbusSocket, the TLS server or the last Modbus XML, and a timeout array. Child
 * node Tags encode what a node is: 0..99 for channels and inputs, 100..199 for outputs and 200 and
 * up for counters, and the channel handler decodes these ranges. Each selection builds a new page
 * object and stores it in a form field, replacing the earlier reference. The rack handlers query
 * slot names from the device while building nodes, so those paths wait on device replies inside
 * the selection handler.
 */
using System;
using System.Collections;
using System.Threading;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.AdamForm;
using Advantech.AdamForm.SecureMode.IoSettingPage;
using Advantech.AdamForm.SecureMode.IoSettingPage.Dio;
using Advantech.OpcUa;

namespace AdamNET
{
    public partial class FormMain : Form
    {
        #region 04. Network Tree Event

        /// <summary>
        /// Opens the page for a device that is not handled locally. The node's Tag holds the
        /// device's index in m_adamList, and the same index is passed on to whichever page is
        /// built. Both branches subscribe the same NetworkSettingChanged callback and hand over the
        /// shared m_tlsServer before the page is activated.
        /// </summary>
        private void AfterSelect_OtherLanDevice2(TreeNode selectedNode)
        {
            int iIndex = Convert.ToInt32(selectedNode.Tag);
            // The entry is cast to AdamInformation, so a Tag that is not numeric, an index outside
            // the list or an entry of another type throws before any page is created.
            AdamInformation selectedAdamInfo = (AdamInformation)m_adamList[iIndex];

            // A hardware type byte of 2 selects the WISE UDP page. Every other value gets the TCP
            // page.
            int iHardwareType = selectedAdamInfo.HardwareType[1];
            if (iHardwareType != 2)
            {
                // A fresh page is created on every selection, and the callback is attached to this
                // new instance only.
                frmAdamTCPOther2 = new FormAdamTCPOther2();

                frmAdamTCPOther2.NetworkSettingChanged += CallBack_AdamTCPLocal2_NetworkSettingChanged;
                frmAdamTCPOther2.SetTlsServer(ref m_tlsServer);

                // Devices with HTTP support are set up without the UDP object. The others are
                // given m_adamUDP for configuration.
                if (selectedAdamInfo.SupportWebHttp)
                {
                    // This overload takes no UDP object, so the device's own index, the list and
                    // the timeout are all the page gets for its connection.
                    frmAdamTCPOther2.ReInitialize(ref statusStripMain, ref treeView1, iIndex, ref m_adamList, m_iTimeout);
                }
                else
                {
                    frmAdamTCPOther2.ReInitialize(ref statusStripMain, ref treeView1, iIndex, ref m_adamList, ref m_adamUDP, m_iTimeout);
                }

                SetActiveForm(frmAdamTCPOther2);
            }
            else
            {
                // The UDP page takes all of its setup arguments in the constructor, so no
                // ReInitialize call follows, and it never receives m_adamUDP.
                frmWiseUDPOther = new FormWiseUDPOther(ref statusStripMain, ref treeView1, iIndex, ref m_adamList, m_iTimeout);
                frmWiseUDPOther.NetworkSettingChanged += CallBack_AdamTCPLocal2_NetworkSettingChanged;
                frmWiseUDPOther.SetTlsServer(ref m_tlsServer);

                SetActiveForm(frmWiseUDPOther);
            }

        }

        //FormAdamTCPLocal
        private void AfterSelect_ADAM5000TcpDevice(TreeNode selectedNode, ref ArrayList i_adamList, int iIndex, bool bShowOther, int[] iTimeOutParameters)
        {
            // Builds the slot level of a rack device. Old children are removed first, so selecting
            // the node again rebuilds the list instead of adding duplicates. On a successful slot
            // query the tree is filled, an optional GCL node is added and the local page opens. On
            // failure an error box is shown and the other page opens only when bShowOther is true.
            selectedNode.Nodes.Clear();

            string[] modules;
            TreeNode myNode;
            bool bWaitCursor = false;

            // GetSlotInfo fills one string per slot, and the array index is the slot number. An
            // empty string marks an empty slot, which gets no node. For example, a module name X
            // reported in slot 2 becomes the node "X(S2)" with Tag 2, and slots 0 and 1 leave no
            // node if they are empty.
            if (m_adamUDP.Configuration().GetSlotInfo(out modules))
            {

                //Show waiting form while IO modules information is refreshed
                Thread threadWaitAdam5000TcpDevice = new Thread(new ThreadStart(new ThreadFormWait("Waiting", "Waiting refresh IO modules information", 1000, false).InvockFormWait));
                // The wait form runs on its own thread so that it can be displayed while this
                // handler is busy with slot queries. This method does not wait for that thread.
                threadWaitAdam5000TcpDevice.Start();

                // BeginUpdate stops repainting while nodes are added. The matching EndUpdate comes
                // only after the slot loop and the optional GCL node, so the rack is painted once.
                treeView1.BeginUpdate();
                for (int i = 0; i < modules.Length; i++)
                {
                    if (modules[i].Length > 0)
                    {
                        // These generic names mean the slot reported only a module class, so the
                        // real name is queried per slot. The short sleep spaces out the successive
                        // device requests.
                        if (modules[i] == "5000AI" || modules[i] == "5000AO" || modules[i] == "5000DI" || modules[i] == "5000DO")
                        {
                            // GetUnknownModuleName overwrites this slot's entry in place.
                            // ChangeUnknownNameForTree then converts it into the form used for the
                            // node text and for the type lookup below.
                            m_adamUDP.AnalogInput().GetUnknownModuleName(i, out modules[i]);
                            modules[i] = ChangeUnknownNameForTree(modules[i]);
                            Thread.Sleep(30);
                        }

                        // The "(S<slot>)" suffix makes node texts unique even when two slots hold
                        // the same module, and GetAdam5000Type is given the same text.
                        myNode = new TreeNode(modules[i] + "(S" + i + ")");
                        // ImageIndex and SelectedImageIndex choose the icons in the tree's image
                        // list for the normal and the selected state of a slot node.
                        myNode.ImageIndex = 23;
                        myNode.SelectedImageIndex = 24;
                        // The Tag is the slot number i, not the node's position among its
                        // siblings, so empty slots leave gaps in the tag sequence.
                        myNode.Tag = i;
                        selectedNode.Nodes.Add(myNode);

                        // Modules in this list mark the rack as one that can use GCL. The flag is
                        // named bWaitCursor but only controls whether the GCL node is added below.
                        Adam5000Type moduleType = GetAdam5000Type(modules[i] + "(S" + i + ")");
                        // Types that are not listed leave the flag unchanged, so one listed module
                        // in any slot is enough to make the rack a GCL candidate.
                        switch (moduleType)
                        {
                            case Adam5000Type.ADAM_5013:
                            case Adam5000Type.ADAM_5017:
                            case Adam5000Type.ADAM_35017:
                            case Adam5000Type.ADAM_15017:
                            case Adam5000Type.ADAM_25017:
                            case Adam5000Type.ADAM_5018:
                            case Adam5000Type.ADAM_15018:
                            case Adam5000Type.ADAM_5024:
                            case Adam5000Type.ADAM_5051:
                            case Adam5000Type.ADAM_5052:
                            case Adam5000Type.ADAM_5053:
                            case Adam5000Type.ADAM_5056:
                            case Adam5000Type.ADAM_5060:
                            case Adam5000Type.ADAM_5069:
                            case Adam5000Type.ADAM_5055:
                            case Adam5000Type.ADAM_5080:
                                bWaitCursor = true;
                                break;
                        }
                    }
                }

                //Add GCL node when a supported module exists and firmware supports it
                if (bWaitCursor)
                    if (Advantech.AdamForm.UtClass.ChkFwSup_5kTCP(ref m_adamUDP, 1.43f) == 1)
                    {
                        // The GCL node is added only when the flag is set and ChkFwSup_5kTCP
                        // returns exactly 1 for the 1.43 threshold; any other return value skips
                        // it. Its Tag of 1 is the same as the tag of a module in slot 1, so the
                        // tag alone does not identify this node.
                        myNode = new TreeNode("GCL");
                        myNode.ImageIndex = myNode.SelectedImageIndex = 32;
                        myNode.Tag = 1;
                        selectedNode.Nodes.Add(myNode);
                    }



                // Expanding before EndUpdate means the rack shows its new slots in the same
                // repaint.
                selectedNode.Expand();
                treeView1.EndUpdate();

                // The page is set up only after the tree is complete. It gets the caller's list
                // and timeout array rather than the fields, and b5000TCPmanual is set to false
                // before ReInitialize runs.
                frmAdamTCPLocal = new FormAdamTCPLocal();
                frmAdamTCPLocal.NetworkSettingChanged += CallBack_AdamTCPLocal2_NetworkSettingChanged;
                frmAdamTCPLocal.b5000TCPmanual = false;
                frmAdamTCPLocal.ReInitialize(ref statusStripMain, ref treeView1, iIndex, ref i_adamList, ref m_adamUDP, iTimeOutParameters);

                // When bShowOther is false, the network tab buttons are disabled on the local
                // page.
                if (bShowOther == false)
                    frmAdamTCPLocal.DisableButtonsOnNetworkTab();

                SetActiveForm(frmAdamTCPLocal);
            }
            else
            {
                //Could not find ADAM5000/TCP module
                MessageBox.Show("Connect module failed! Please check subnet mask or IP address.", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);

                // When the slot query fails, the device page is still shown only if bShowOther is
                // set. Otherwise the error box is the only result.
                if (bShowOther == true)
                {
                    // This fallback page is opened only on a failed slot query. It is not
                    // subscribed to NetworkSettingChanged, unlike the local page.
                    frmAdamTCPOther = new FormAdamTCPOther();
                    frmAdamTCPOther.ReInitialize(ref statusStripMain, ref treeView1, iIndex, ref i_adamList, ref m_adamUDP, iTimeOutParameters);
                    SetActiveForm(frmAdamTCPOther);
                }
            }
        }

        //FormAdam5013_17_18, FormAdam5017H_17UH_18P
        //              TCP FormAdam5024, FormAdam50XXDIO, FormAdam5080
        //Adam5000AI, Adam5000Slot
        private void AfterSelect_ADAM5000TcpSlot(
            Adam5000Type a5type,
            TreeNode selectedNode,
            int iSlot,
            int[] iTimeOutParameters)
        {
            // Builds the channel level of one rack slot and opens the page for its module type.
            // Every page gets the status strip, m_adamUDP and m_adamModbusSocket by ref, plus the
            // slot, type and timeout array. Types that have no case here only lose their children,
            // and no page is opened.
            selectedNode.Nodes.Clear();

            switch (a5type)
            {
                case Adam5000Type.ADAM_5013:
                case Adam5000Type.ADAM_5017:
                case Adam5000Type.ADAM_5018:
                    {
                        // The channel count comes from the module type, and the nodes are named
                        // Ch-0 to Ch-(n-1) with Tag equal to the channel index. A count of 8, for
                        // example, gives tags 0..7, which AfterSelect_ADAM5000TcpChannel later
                        // receives as the channel.
                        int iChannels = AnalogInput.GetChannelTotal(a5type);
                        treeView1.BeginUpdate();
                        for (int i = 0; i < iChannels; i++)
                        {
                            TreeNode myNode = new TreeNode("Ch-" + i);
                            myNode.ImageIndex = 25;
                            myNode.SelectedImageIndex = 26;
                            myNode.Tag = i;
                            selectedNode.Nodes.Add(myNode);
                        }
                        treeView1.EndUpdate();
                        // The page is created after EndUpdate, so the channel nodes are already
                        // visible when it opens.
                        frmAdam5013_17_18 = new FormAdam5013_17_18(ref statusStripMain, ref m_adamUDP, ref m_adamModbusSocket, iSlot, a5type, iTimeOutParameters);
                        SetActiveForm(frmAdam5013_17_18);
                    }
                    break;
                // These types build the same channel nodes as the case above but open a different
                // page class.
                case Adam5000Type.ADAM_15017:
                case Adam5000Type.ADAM_25017:
                    {
                        int iChannels = AnalogInput.GetChannelTotal(a5type);
                        treeView1.BeginUpdate();
                        for (int i = 0; i < iChannels; i++)
                        {
                            TreeNode myNode = new TreeNode("Ch-" + i);
                            myNode.ImageIndex = 25;
                            myNode.SelectedImageIndex = 26;
                            myNode.Tag = i;
                            selectedNode.Nodes.Add(myNode);
                        }
                        treeView1.EndUpdate();
                        frmAdam5017H_17UH_18P = new FormAdam5017H_17UH_18P(ref statusStripMain, ref m_adamUDP, ref m_adamModbusSocket, iSlot, a5type, iTimeOutParameters);
                        SetActiveForm(frmAdam5017H_17UH_18P);
                    }
                    break;
                // This output module gets no channel nodes; only its page opens.
                case Adam5000Type.ADAM_5024:
                    {
                        frmAdam5024 = new FormAdam5024(ref statusStripMain, ref m_adamUDP, ref m_adamModbusSocket, iSlot, a5type, iTimeOutParameters);
                        SetActiveForm(frmAdam5024);
                    }
                    break;
                // The digital modules get no child nodes, and AfterSelect_ADAM5000TcpChannel has
                // no case for them, so their settings exist only on the slot page.
                case Adam5000Type.ADAM_5050:
                case Adam5000Type.ADAM_5051:
                case Adam5000Type.ADAM_5052:
                case Adam5000Type.ADAM_5053:
                case Adam5000Type.ADAM_5055:
                case Adam5000Type.ADAM_5056:
                case Adam5000Type.ADAM_5060:
                case Adam5000Type.ADAM_5068:
                case Adam5000Type.ADAM_5069:
                    {
                        frmAdam50XXDIO = new FormAdam50XXDIO(ref statusStripMain, ref m_adamUDP, ref m_adamModbusSocket, iSlot, a5type, iTimeOutParameters);
                        SetActiveForm(frmAdam50XXDIO);
                    }
                    break;
                case Adam5000Type.ADAM_5080:
                    {
                        // This module always shows 4 channel nodes instead of a count looked up by
                        // type.
                        int iChannels = 4;
                        treeView1.BeginUpdate();
                        for (int i = 0; i < iChannels; i++)
                        {
                            TreeNode myNode = new TreeNode("Ch-" + i);
                            myNode.ImageIndex = 25;
                            myNode.SelectedImageIndex = 26;
                            myNode.Tag = i;
                            selectedNode.Nodes.Add(myNode);
                        }
                        treeView1.EndUpdate();
                        frmAdam5080 = new FormAdam5080(ref statusStripMain, ref m_adamUDP, ref m_adamModbusSocket, iSlot, a5type, iTimeOutParameters);
                        SetActiveForm(frmAdam5080);
                    }
                    break;
                case Adam5000Type.ADAM_5081:
                    {
                        bool bHighAddrOrder;
                        // The address mode is read from the device each time the slot is selected,
                        // and the result of the call decides whether any nodes are built.
                        if (m_adamUDP.Configuration().GetModbusAddressMode(out bHighAddrOrder) == true)
                        {
                            int iChannels;
                            // The Modbus address mode decides how many analog channel nodes are
                            // listed: 4 in high order mode and 8 otherwise. If the mode cannot be
                            // read, no child nodes are added and no page is opened.
                            if (bHighAddrOrder == true)
                                iChannels = 4;
                            else
                                iChannels = 8;

                            treeView1.BeginUpdate();
                            for (int i = 0; i < iChannels; i++)
                            {
                                TreeNode myNode = new TreeNode("Ch-" + i);
                                myNode.ImageIndex = 25;
                                myNode.SelectedImageIndex = 26;
                                myNode.Tag = i;
                                selectedNode.Nodes.Add(myNode);
                            }
                            // The DO section always has 4 nodes, whatever the address mode. The
                            // channel count is reused here only as a loop bound.
                            iChannels = 4;
                            for (int i = 0; i < iChannels; i++)
                            {
                                TreeNode myNode = new TreeNode("DO-" + i);
                                myNode.ImageIndex = 25;
                                myNode.SelectedImageIndex = 26;
                                // DO nodes are tagged with an offset of 100 so they never collide
                                // with the analog channel tags 0..7.
                                // AfterSelect_ADAM5000TcpChannel relies on this range to choose
                                // the DO alarm page.
                                myNode.Tag = i + 100;
                                selectedNode.Nodes.Add(myNode);
                            }
                            treeView1.EndUpdate();
                            frmAdam5081 = new FormAdam5081(ref statusStripMain, ref m_adamUDP, ref m_adamModbusSocket, iSlot, a5type, iTimeOutParameters);
                            SetActiveForm(frmAdam5081);
                        }
                        else
                        {
                            MessageBox.Show("Get MODBUS address mode failed!", "Error",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    break;
                // These two types build channel nodes in the same way but open FormAdam5000AI.
                case Adam5000Type.ADAM_15018:
                case Adam5000Type.ADAM_35017:
                    {
                        int iChannels = AnalogInput.GetChannelTotal(a5type);
                        treeView1.BeginUpdate();
                        for (int i = 0; i < iChannels; i++)
                        {
                            TreeNode myNode = new TreeNode("Ch-" + i);
                            myNode.ImageIndex = 25;
                            myNode.SelectedImageIndex = 26;
                            myNode.Tag = i;
                            selectedNode.Nodes.Add(myNode);
                        }
                        treeView1.EndUpdate();
                        frmAdam5000AI = new FormAdam5000AI(ref statusStripMain, ref m_adamUDP, ref m_adamModbusSocket, iSlot, a5type, iTimeOutParameters);
                        SetActiveForm(frmAdam5000AI);
                    }
                    break;
            }
        }
        /// <summary>
        /// Only clears the child nodes and opens the AI setting page. No channel nodes are built
        /// for these modules.
        /// </summary>
        private void AfterSelect_ADAM500DeviceSub(Adam500Type a500type, TreeNode selectedNode, ref ArrayList i_adamList, int iIndex, int[] iTimeOutParameters)
        {
            selectedNode.Nodes.Clear();

            frm518EAISetting = new Form518EAISetting(ref statusStripMain, ref treeView1, iIndex, ref i_adamList, ref m_adamUDP, ref m_adamModbusSocket, a500type, iTimeOutParameters, m_szLastModbusXml);
            SetActiveForm(frm518EAISetting);
        }

        //Adam5000Ch
        private void AfterSelect_ADAM5000TcpChannel(Adam5000Type a5type, int iSlot, int iCh, int iScanInterval)
        {
            // Opens the alarm page for a channel node under a rack slot. iCh is that node's Tag.
            // The analog types pass it on unchanged. Types without a case open nothing.
            switch (a5type)
            {
                case Adam5000Type.ADAM_5013:
                case Adam5000Type.ADAM_5017:
                case Adam5000Type.ADAM_5018:
                case Adam5000Type.ADAM_15017:
                case Adam5000Type.ADAM_25017:
                case Adam5000Type.ADAM_15018:
                case Adam5000Type.ADAM_35017:
                case Adam5000Type.ADAM_5080:
                    frmAlarmSetting = new FormAlarmSetting(ref statusStripMain, ref m_adamUDP, ref m_adamModbusSocket, iSlot, iCh, a5type, iScanInterval);
                    SetActiveForm(frmAlarmSetting);
                    break;
                case Adam5000Type.ADAM_5081:
                    // Tags below 100 or from 200 upward are analog channels. Tags 100..199 are DO
                    // nodes, and the offset of 100 is removed, so tag 102 opens the DO alarm page
                    // for DO channel 2.
                    if ((iCh < 100) || (iCh >= 200))
                    {
                        frmAlarmSetting = new FormAlarmSetting(ref statusStripMain, ref m_adamUDP, ref m_adamModbusSocket, iSlot, iCh, a5type, iScanInterval);
                        SetActiveForm(frmAlarmSetting);
                    }
                    else
                    {
                        frmDOAlarmSetting = new FormDOAlarmSetting(ref statusStripMain, ref m_adamUDP, ref m_adamModbusSocket, iSlot, (iCh - 100), a5type, iScanInterval);
                        SetActiveForm(frmDOAlarmSetting);
                    }
                    break;
            }
        }

        //Adam5000TcpGcl
        private void AfterSelect_ADAM5000TCP_GCL(ref ArrayList i_adamList, int iIndex, int[] iTimeOutParameters)
        {
            // Collects the type and name of every slot and opens the GCL page with two parallel
            // arrays indexed by slot. The tree is not changed. Empty slots keep the enum's default
            // value in modules and their empty name in moduleNames. The same generic name lookup
            // and delay as in the rack handler are repeated, so both paths produce the same names.
            string[] moduleNames;
            // If the slot query fails, the page receives a one element type array and a null name
            // array.
            Adam5000Type[] modules = new Adam5000Type[1];

            int i = 0;
            if (m_adamUDP.Configuration().GetSlotInfo(out moduleNames))
            {
                // The array is replaced by one with one element per slot, so modules[i] and
                // moduleNames[i] always refer to slot i.
                modules = new Adam5000Type[moduleNames.Length];
                for (i = 0; i < moduleNames.Length; i++)
                {
                    if (moduleNames[i].Length > 0)
                    {
                        if (moduleNames[i] == "5000AI" || moduleNames[i] == "5000AO" || moduleNames[i] == "5000DI" || moduleNames[i] == "5000DO")
                        {
                            m_adamUDP.AnalogInput().GetUnknownModuleName(i, out moduleNames[i]);
                            moduleNames[i] = ChangeUnknownNameForTree(moduleNames[i]);
                            Thread.Sleep(30);
                        }

                        // The "(S<slot>)" suffix is added before the lookup so the name matches
                        // the tree node text that GetAdam5000Type parses elsewhere.
                        moduleNames[i] += "(S" + i + ")";
                        modules[i] = GetAdam5000Type(moduleNames[i]);
                    }
                }
            }

            // Both arrays are passed as they are. On a failed query modules still has its single
            // default element.
            frmAdam5000TCP_GCL = new FormAdam5000TCP_GCL(ref statusStripMain, ref m_adamUDP, ref m_adamModbusSocket, modules, moduleNames, iIndex, ref i_adamList, iTimeOutParameters);
            SetActiveForm(frmAdam5000TCP_GCL);
        }

        //Adam6000/Adam6200
        private void AfterSelect_ADAM6000DeviceSub(Adam6000Type a6type, TreeNode selectedNode, ref ArrayList i_adamList, int iIndex, int[] iTimeOutParameters)
        {
            // Rebuilds the IO nodes of a single 6000 series device and opens its page. All pages
            // get the adjusted copy of the timeouts, never the caller's array. Which page opens
            // depends on the type and, for some types, on the firmware minor version in FwVer[1].
            // Types without a case only lose their children.
            selectedNode.Nodes.Clear();

            int i;
            int channelTotal;
            TreeNode myNode;
            // The timeout array is copied before the scan interval in element 3 is adjusted for
            // host idle time. This keeps the caller's shared array unchanged. The copy assumes at
            // least 4 elements; a shorter array leaves the rest as zero, and a longer one throws.
            int[] iTimeOutParametersNew = new int[4];
            iTimeOutParameters.CopyTo(iTimeOutParametersNew, 0);
            // Element 3 is the scan interval that every page below receives through the copied
            // array.
            Advantech.AdamForm.UtClass.HostIdleTimeHelper.AdjustScanIntervalByHostIdleTime((AdamInformation)i_adamList[iIndex], ref iTimeOutParametersNew[3]);

            switch (a6type)
            {
                case Adam6000Type.ADAM_6015:
                case Adam6000Type.ADAM_6017:
                case Adam6000Type.ADAM_6018:
                case Adam6000Type.ADAM_16018:
                    {
                        // Channel nodes use tags 0..n-1, followed by the Average node.
                        channelTotal = AnalogInput.GetChannelTotal(a6type);
                        treeView1.BeginUpdate();
                        for (i = 0; i < channelTotal; i++)
                        {
                            myNode = new TreeNode("Ch-" + i);
                            myNode.ImageIndex = 25;
                            myNode.SelectedImageIndex = 26;
                            myNode.Tag = i;
                            selectedNode.Nodes.Add(myNode);
                        }

                        myNode = new TreeNode("Average");
                        myNode.ImageIndex = 25;
                        myNode.SelectedImageIndex = 26;
                        // The Average node uses tag 8, so it sits right after a channel range of
                        // up to 8 channels (0..7).
                        myNode.Tag = 8;
                        selectedNode.Nodes.Add(myNode);

                        treeView1.EndUpdate();

                        // should honor the firmware version instead of HW version.
                        // Otherwise those old HW with new FW would fail to load the new UI.

                        if (((AdamInformation)i_adamList[iIndex]).FwVer[1] < 5)  // modbus support < ver 1.05
                        {
                            // FwVer[1] of 4 or lower opens the older page, which takes the TLS
                            // server. A value of 5 or higher opens the newer page, which takes
                            // m_szLastModbusXml but no TLS server.
                            frmAdam6015_17_18 = new FormAdam6015_17_18(ref statusStripMain, ref treeView1, iIndex, ref i_adamList, ref m_adamUDP, ref m_adamModbusSocket, a6type, iTimeOutParametersNew, m_tlsServer);
                            SetActiveForm(frmAdam6015_17_18);
                        }
                        else
                        {
                            frm60XXAIDOSetting = new Form60XXAIDOSetting(ref statusStripMain, ref treeView1, iIndex, ref i_adamList, ref m_adamUDP, ref m_adamModbusSocket, a6type, iTimeOutParametersNew, m_szLastModbusXml);
                            SetActiveForm(frm60XXAIDOSetting);
                        }
                    }
                    break;

                case Adam6000Type.ADAM_6022:
                    // This type gets no child nodes; only the page opens.
                    frmAdam6022 = new FormAdam6022(ref statusStripMain, ref treeView1, iIndex, ref i_adamList, ref m_adamUDP, ref m_adamModbusSocket, a6type, iTimeOutParametersNew, m_tlsServer);
                    SetActiveForm(frmAdam6022);
                    break;

                case Adam6000Type.ADAM_6024:
                case Adam6000Type.ADAM_16024:
                    // These types also get no child nodes. Their page is the only one in this
                    // handler that receives both the Modbus XML and the TLS server regardless of
                    // firmware.
                    frmAdam6024 = new FormAdam6024(ref statusStripMain, ref treeView1, iIndex, ref i_adamList, ref m_adamUDP, ref m_adamModbusSocket, a6type, iTimeOutParametersNew, m_szLastModbusXml, m_tlsServer);
                    SetActiveForm(frmAdam6024);
                    break;

                case Adam6000Type.ADAM_6050:
                case Adam6000Type.ADAM_6051:
                case Adam6000Type.ADAM_6052:
                case Adam6000Type.ADAM_6055:
                case Adam6000Type.ADAM_6060:
                case Adam6000Type.ADAM_6066:
                case Adam6000Type.ADAM_26050:
                case Adam6000Type.ADAM_26051:
                case Adam6000Type.ADAM_26060:
                case Adam6000Type.ADAM_6350:
                case Adam6000Type.ADAM_16360:
                case Adam6000Type.ADAM_6317:
                case Adam6000Type.ADAM_6315:
                case Adam6000Type.ADAM_6366:
                    {
                        // fixed IO for every module
                        treeView1.BeginUpdate();

                        // DI nodes use two-digit names such as DI_00 and carry tags 0..n-1.
                        channelTotal = DigitalInput.GetChannelTotal(a6type);
                        for (i = 0; i < channelTotal; i++)
                        {
                            myNode = new TreeNode("DI_" + i.ToString("00"));
                            myNode.ImageIndex = 25;
                            myNode.SelectedImageIndex = 26;
                            myNode.Tag = i;
                            selectedNode.Nodes.Add(myNode);
                        }

                        var relayTotal = 0;
                        // The relay count is asked for with ADAM_26300 as the first argument and
                        // this module's type.
                        relayTotal = DigitalOutput.GetRelayChannelTotal(AdamType.ADAM_26300, a6type);
                        for (i = 0; i < relayTotal; i++)
                        {
                            // On this module the relay outputs are labelled as SSR. Their tags
                            // still follow the relay numbering.
                            if ((int)a6type == (int)Adam6000Type.ADAM_16360)
                            {
                                myNode = new TreeNode("SSR_" + i.ToString("00"));
                            }
                            else
                            {
                                myNode = new TreeNode("Relay_" + i.ToString("00"));
                            }

                            myNode.ImageIndex = 25;
                            myNode.SelectedImageIndex = 26;
                            // Tag ranges mark the IO kind for later selection: 0..99 are DI,
                            // 100..199 are relay then DO, and 200 and above are counters. Relays
                            // take the low end of the 100 range.
                            myNode.Tag = i + 100;
                            selectedNode.Nodes.Add(myNode);
                        }

                        // The DO total includes the relay channels, so the relays listed above are
                        // subtracted. DO tags then continue after them: with 2 relays and 4 DO,
                        // the relays are tagged 100..101 and the DO are tagged 102..105.
                        channelTotal = DigitalOutput.GetChannelTotal(a6type);
                        // If the relay count were larger than the DO total the result would be
                        // negative, and the loop below would add no nodes.
                        channelTotal -= relayTotal; // remove relays
                        for (i = 0; i < channelTotal; i++)
                        {
                            myNode = new TreeNode("DO_" + i.ToString("00"));
                            myNode.ImageIndex = 25;
                            myNode.SelectedImageIndex = 26;
                            myNode.Tag = (relayTotal + i + 100);
                            selectedNode.Nodes.Add(myNode);
                        }

                        // Counter nodes start at tag 200, so counter 0 is tag 200 and counter 3 is
                        // tag 203.
                        channelTotal = Counter.GetChannelTotal(a6type);
                        for (i = 0; i < channelTotal; i++)
                        {
                            myNode = new TreeNode("Cnt_" + i.ToString("00"));
                            myNode.ImageIndex = 25;
                            myNode.SelectedImageIndex = 26;
                            myNode.Tag = i + 200;
                            selectedNode.Nodes.Add(myNode);
                        }

                        treeView1.EndUpdate();


                        // These types open FormAdam63XXDIO. Only the two listed in the inner check
                        // also get AI nodes, which are added after the counters in a second update
                        // block.
                        if ((a6type == Adam6000Type.ADAM_6350)
                            || (a6type == Adam6000Type.ADAM_16360) || (a6type == Adam6000Type.ADAM_6317) || (a6type == Adam6000Type.ADAM_6315) || (a6type == Adam6000Type.ADAM_6366))
                        {
                            // added AI section for modules with AIs
                            if ((a6type == Adam6000Type.ADAM_6317) || (a6type == Adam6000Type.ADAM_6315))
                            {
                                // AI nodes reuse tags 0..n. These are the same values as the DI
                                // tags above, so the tag alone does not tell an AI node from a DI
                                // node.
                                channelTotal = AnalogInput.GetChannelTotal(a6type);
                                treeView1.BeginUpdate();
                                for (i = 0; i < channelTotal; i++)
                                {
                                    myNode = new TreeNode("AI_" + i.ToString("00"));
                                    myNode.ImageIndex = 25;
                                    myNode.SelectedImageIndex = 26;
                                    myNode.Tag = i;
                                    selectedNode.Nodes.Add(myNode);
                                }
                                treeView1.EndUpdate();
                            }

                            // This page gets neither the TLS server nor the Modbus XML.
                            frmAdam63XXDIO = new FormAdam63XXDIO(ref statusStripMain, ref treeView1, iIndex, ref i_adamList, ref m_adamUDP, ref m_adamModbusSocket, a6type, iTimeOutParametersNew);
                            SetActiveForm(frmAdam63XXDIO);
                        }
                        else
                        {
                            // Firmware below minor version 5 gets the constructor without the
                            // Modbus XML.
                            if (((AdamInformation)i_adamList[iIndex]).FwVer[1] < 5)  // modbus support < ver 1.05
                            {
                                // FwVer[1] below 5 uses the constructor without the Modbus XML.
                                // Both branches store the page in the same field before it is
                                // activated.
                                frmAdam60XXDIO = new FormAdam60XXDIO(ref statusStripMain, ref treeView1, iIndex, ref i_adamList, ref m_adamUDP, ref m_adamModbusSocket, a6type, iTimeOutParametersNew, m_tlsServer);
                            }
                            else
                            {
                                frmAdam60XXDIO = new FormAdam60XXDIO(ref statusStripMain, ref treeView1, iIndex, ref i_adamList, ref m_adamUDP, ref m_adamModbusSocket, a6type, iTimeOutParametersNew, m_szLastModbusXml, m_tlsServer);
                            }
                            SetActiveForm(frmAdam60XXDIO);
                        }
                    }
                    break;
            }
        }

        //Adam6000 Secure Mode
        private void AfterSelect_ADAM6000SecureDeviceSub(string macAddr, Adam6000Type a6type, TreeNode selectedNode, ref ArrayList i_adamList, int iIndex, int[] iTimeOutParameters, JsonProfile profile)
        {
            // Secure mode version of the DIO tree. Nodes are built as in the plain handler but
            // without relay nodes: DO tags start directly at 100. The page does not receive device
            // objects. It is a FormCloudDioView driven by a SecureDioPres that uses
            // m_sessionManager, the MAC address and the JSON profile. Types without a case only
            // lose their children.
            selectedNode.Nodes.Clear();

            int i;
            int channelTotal;
            TreeNode myNode;
            int[] iTimeOutParametersNew = new int[4];
            iTimeOutParameters.CopyTo(iTimeOutParametersNew, 0);
            Advantech.AdamForm.UtClass.HostIdleTimeHelper.AdjustScanIntervalByHostIdleTime((AdamInformation)i_adamList[iIndex], ref iTimeOutParametersNew[3]);

            selectedNode.Nodes.Clear();

            switch (a6type)
            {
                case Adam6000Type.ADAM_6050:
                case Adam6000Type.ADAM_6051:
                case Adam6000Type.ADAM_6052:
                case Adam6000Type.ADAM_6060:
                case Adam6000Type.ADAM_6066:
                case Adam6000Type.ADAM_6250:
                case Adam6000Type.ADAM_6251:
                case Adam6000Type.ADAM_6256:
                case Adam6000Type.ADAM_6260:
                case Adam6000Type.ADAM_6266:
                    {
                        treeView1.BeginUpdate();

                        // DI tags are 0..n-1, DO tags 100 and up, and counter tags 200 and up, the
                        // same ranges the other handlers use.
                        channelTotal = DigitalInput.GetChannelTotal(a6type);
                        for (i = 0; i < channelTotal; i++)
                        {
                            myNode = new TreeNode("DI_" + i.ToString("00"));
                            myNode.ImageIndex = 25;
                            myNode.SelectedImageIndex = 26;
                            myNode.Tag = i;
                            selectedNode.Nodes.Add(myNode);
                        }

                        channelTotal = DigitalOutput.GetChannelTotal(a6type);
                        for (i = 0; i < channelTotal; i++)
                        {
                            myNode = new TreeNode("DO_" + i.ToString("00"));
                            myNode.ImageIndex = 25;
                            myNode.SelectedImageIndex = 26;
                            myNode.Tag = (i + 100);
                            selectedNode.Nodes.Add(myNode);
                        }

                        channelTotal = Counter.GetChannelTotal(a6type);
                        for (i = 0; i < channelTotal; i++)
                        {
                            myNode = new TreeNode("Cnt_" + i.ToString("00"));
                            myNode.ImageIndex = 25;
                            myNode.SelectedImageIndex = 26;
                            myNode.Tag = i + 200;
                            selectedNode.Nodes.Add(myNode);
                        }

                        treeView1.EndUpdate();

                        // The view gets the type, the profile and the adjusted timeouts. The
                        // presenter is built after it and is given that view.
                        var formAdamDioView = new FormCloudDioView(ref statusStripMain, ref treeView1, a6type,
                           profile, iTimeOutParametersNew);
                        // The presenter receives the session manager and the MAC address, so it
                        // reaches the device through the session rather than through m_adamUDP.
                        var uiDioPresenter = new SecureDioPres(a6type, formAdamDioView, m_sessionManager, macAddr, profile);
                        // The presenter is stored in the view's Tag so it stays reachable for as
                        // long as the form is alive.
                        formAdamDioView.Tag = uiDioPresenter;
                        SetActiveForm(formAdamDioView);
                    }
                    break;

            }
        }

        //Adam6200
        private void AfterSelect_ADAM6200DeviceSub(Adam6000Type a6type, TreeNode selectedNode, ref ArrayList i_adamList, int iIndex, int[] iTimeOutParameters)
        {
            // Rebuilds the IO nodes of a 6200 series device. The timeout copy is adjusted before
            // the children are cleared, and every page receives that copy. Node names differ by
            // group: the main DIO group uses unpadded names such as DI-0, while the relay module
            // uses DI_0 and Relay_00.
            int i;
            int channelTotal;
            TreeNode myNode;
            int[] iTimeOutParametersNew = new int[4];
            iTimeOutParameters.CopyTo(iTimeOutParametersNew, 0);
            Advantech.AdamForm.UtClass.HostIdleTimeHelper.AdjustScanIntervalByHostIdleTime((AdamInformation)i_adamList[iIndex], ref iTimeOutParametersNew[3]);
            selectedNode.Nodes.Clear();

            switch (a6type)
            {
                case Adam6000Type.ADAM_6250:
                case Adam6000Type.ADAM_6251:
                case Adam6000Type.ADAM_6256:
                case Adam6000Type.ADAM_6260:
                case Adam6000Type.ADAM_6265:
                case Adam6000Type.ADAM_16266:
                case Adam6000Type.ADAM_6266:
                // The main DIO group covers all of these types with DI, DO and counter nodes, each
                // count taken from the type.
                case Adam6000Type.ADAM_2501:
                    {
                        treeView1.BeginUpdate();

                        channelTotal = DigitalInput.GetChannelTotal(a6type);
                        for (i = 0; i < channelTotal; i++)
                        {
                            myNode = new TreeNode("DI-" + i);
                            myNode.ImageIndex = 25;
                            myNode.SelectedImageIndex = 26;
                            myNode.Tag = i;
                            selectedNode.Nodes.Add(myNode);
                        }

                        // DO tags start at 100 and counters at 200, so a device with 6 DO has DO
                        // tags 100..105.
                        channelTotal = DigitalOutput.GetChannelTotal(a6type);
                        for (i = 0; i < channelTotal; i++)
                        {
                            myNode = new TreeNode("DO-" + i);
                            myNode.ImageIndex = 25;
                            myNode.SelectedImageIndex = 26;
                            myNode.Tag = (i + 100);
                            selectedNode.Nodes.Add(myNode);
                        }

                        channelTotal = Counter.GetChannelTotal(a6type);
                        for (i = 0; i < channelTotal; i++)
                        {
                            myNode = new TreeNode("Cnt-" + i);
                            myNode.ImageIndex = 25;
                            myNode.SelectedImageIndex = 26;
                            myNode.Tag = i + 200;
                            selectedNode.Nodes.Add(myNode);
                        }

                        treeView1.EndUpdate();
                        // This page gets both the Modbus XML and the TLS server.
                        frmAdam62XXDIO = new FormAdam62XXDIO(ref statusStripMain, ref treeView1, iIndex, ref i_adamList, ref m_adamUDP, ref m_adamModbusSocket, a6type, iTimeOutParametersNew, m_szLastModbusXml, m_tlsServer);
                        SetActiveForm(frmAdam62XXDIO);
                    }
                    break;
                // This type gets DI and relay nodes only, with no DO or counter nodes, and opens
                // the extended DIO page.
                case Adam6000Type.ADAM_16268:
                    {
                        treeView1.BeginUpdate();

                        channelTotal = DigitalInput.GetChannelTotal(a6type);
                        for (i = 0; i < channelTotal; i++)
                        {
                            myNode = new TreeNode("DI_" + i);
                            myNode.ImageIndex = 25;
                            myNode.SelectedImageIndex = 26;
                            myNode.Tag = i;
                            selectedNode.Nodes.Add(myNode);
                        }

                        var relayTotal = 0;
                        // The relay count is asked for with ADAM_26200 as the first argument.
                        // Relays are tagged from 100, as DO nodes are on the other modules.
                        relayTotal = DigitalOutput.GetRelayChannelTotal(AdamType.ADAM_26200, a6type);
                        for (i = 0; i < relayTotal; i++)
                        {
                            myNode = new TreeNode("Relay_" + i.ToString("00"));
                            myNode.ImageIndex = 25;
                            myNode.SelectedImageIndex = 26;
                            myNode.Tag = i + 100;
                            selectedNode.Nodes.Add(myNode);
                        }

                        treeView1.EndUpdate();
                        frmAdam62XXDIO_Extended = new FormAdam62XXDIO_Extended(ref statusStripMain, ref treeView1, iIndex, ref i_adamList, ref m_adamUDP, ref m_adamModbusSocket, a6type, iTimeOutParametersNew, m_szLastModbusXml, m_tlsServer);
                        SetActiveForm(frmAdam62XXDIO_Extended);
                    }
                    break;
                case Adam6000Type.ADAM_6217:
                case Adam6000Type.ADAM_6218:
                    // fixed IO for every module
                    channelTotal = AnalogInput.GetChannelTotal(a6type);
                    treeView1.BeginUpdate();
                    for (i = 0; i < channelTotal; i++)
                    {
                        myNode = new TreeNode("Ch-" + i);
                        myNode.ImageIndex = 25;
                        myNode.SelectedImageIndex = 26;
                        myNode.Tag = i;
                        selectedNode.Nodes.Add(myNode);
                    }

                    myNode = new TreeNode("Average");
                    myNode.ImageIndex = 25;
                    myNode.SelectedImageIndex = 26;
                    // The Average node uses tag 8, as on the 6000 AI modules, so the page can tell
                    // it apart from channel tags 0..7.
                    myNode.Tag = 8;
                    selectedNode.Nodes.Add(myNode);

                    treeView1.EndUpdate();
                    // The AI page gets the Modbus XML but not the TLS server.
                    frmAdam62XXAISetting = new Form62XXAISetting(ref statusStripMain, ref treeView1, iIndex, ref i_adamList, ref m_adamUDP, ref m_adamModbusSocket, a6type, iTimeOutParametersNew, m_szLastModbusXml);
                    SetActiveForm(frmAdam62XXAISetting);
                    break;

                case Adam6000Type.ADAM_6224:
                    // This type gets no child nodes; only its page opens.
                    frmAdam62XXAODISetting = new Form62XXAODISetting(ref statusStripMain, ref treeView1, iIndex, ref i_adamList, ref m_adamUDP, ref m_adamModbusSocket, a6type, iTimeOutParametersNew, m_szLastModbusXml);
                    SetActiveForm(frmAdam62XXAODISetting);
                    break;
            }
        }
        #endregion
    }
}
