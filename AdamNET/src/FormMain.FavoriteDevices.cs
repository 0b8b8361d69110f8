/*
 * Keeps a tree of saved devices in step with the dataset that stores them, and checks each device
 * by talking to it. Each device node under a group node matches one row of the dsUserDfd table
 * named by the group node's text, at the row index equal to the node's index. The editing,
 * deleting and reordering methods therefore change the row and the node together and then set
 * m_bDataSetChanged. Diagnosis opens a serial port or socket in the shared m_adamCom or m_adamUDP
 * field, reads the module's identity, compares it with the stored ModuleType, and reports the
 * result. Most failures clear the node's children.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Text;

using Advantech.Common;
using Advantech.AdamForm;
using Advantech.Adam;

namespace AdamNET
{
    public partial class FormMain : System.Windows.Forms.Form
    {
        #region Protected Function
        /// <summary>
        /// Maps a stored 4000-series module name to its enum value using exact, case-sensitive
        /// matches. Names with the "+" and "P" suffixes give the same value, so "ADAM-4017+" and
        /// "ADAM-4017P" both return Adam4017P. DiagnoseTheDevice compares this value's ToString()
        /// with "Adam" plus the name read from the module, so a module replying "4017P" matches
        /// either stored spelling.
        /// </summary>
        internal static Adam4000Type Get4000ModuleType_Group(string i_szName)
        {
            Adam4000Type enumAdam4000Type;

            switch ( i_szName )
            {
                case "ADAM-4011":
                    enumAdam4000Type = Adam4000Type.Adam4011;
                    break;
                case "ADAM-4011D":
                    enumAdam4000Type = Adam4000Type.Adam4011D;
                    break;
                case "ADAM-4012":
                    enumAdam4000Type = Adam4000Type.Adam4012;
                    break;
                case "ADAM-4013":
                    enumAdam4000Type = Adam4000Type.Adam4013;
                    break;
                case "ADAM-4015":
                    enumAdam4000Type = Adam4000Type.Adam4015;
                    break;
                case "ADAM-4015T":
                    enumAdam4000Type = Adam4000Type.Adam4015T;
                    break;
                case "ADAM-4016":
                    enumAdam4000Type = Adam4000Type.Adam4016;
                    break;
                case "ADAM-4017":
                    enumAdam4000Type = Adam4000Type.Adam4017;
                    break;
                case "ADAM-4017+":
                case "ADAM-4017P":
                    enumAdam4000Type = Adam4000Type.Adam4017P;
                    break;
                case "ADAM-4018":
                    enumAdam4000Type = Adam4000Type.Adam4018;
                    break;
                case "ADAM-4018+":
                case "ADAM-4018P":
                    enumAdam4000Type = Adam4000Type.Adam4018P;
                    break;
                case "ADAM-4018M":
                    enumAdam4000Type = Adam4000Type.Adam4018M;
                    break;
                case "ADAM-4019":
                    enumAdam4000Type = Adam4000Type.Adam4019;
                    break;
                case "ADAM-4019+":
                case "ADAM-4019P":
                    enumAdam4000Type = Adam4000Type.Adam4019P;
                    break;
                case "ADAM-4021":
                    enumAdam4000Type = Adam4000Type.Adam4021;
                    break;
                case "ADAM-4022T":
                    enumAdam4000Type = Adam4000Type.Adam4022T;
                    break;
                case "ADAM-4024":
                    enumAdam4000Type = Adam4000Type.Adam4024;
                    break;
                case "ADAM-4050":
                    enumAdam4000Type = Adam4000Type.Adam4050;
                    break;
                case "ADAM-4051":
                    enumAdam4000Type = Adam4000Type.Adam4051;
                    break;
                case "ADAM-4052":
                    enumAdam4000Type = Adam4000Type.Adam4052;
                    break;
                case "ADAM-4053":
                    enumAdam4000Type = Adam4000Type.Adam4053;
                    break;
                case "ADAM-4055":
                    enumAdam4000Type = Adam4000Type.Adam4055;
                    break;
                case "ADAM-4056S":
                    enumAdam4000Type = Adam4000Type.Adam4056S;
                    break;
                case "ADAM-4056SO":
                    enumAdam4000Type = Adam4000Type.Adam4056SO;
                    break;
                case "ADAM-4060":
                    enumAdam4000Type = Adam4000Type.Adam4060;
                    break;
                case "ADAM-4068":
                    enumAdam4000Type = Adam4000Type.Adam4068;
                    break;
                case "ADAM-4069":
                    enumAdam4000Type = Adam4000Type.Adam4069;
                    break;
                case "ADAM-4080":
                    enumAdam4000Type = Adam4000Type.Adam4080;
                    break;
                case "ADAM-4080D":
                    enumAdam4000Type = Adam4000Type.Adam4080D;
                    break;
                case "ADAM-4115":
                    enumAdam4000Type = Adam4000Type.Adam4115;
                    break;
                case "ADAM-4117":
                    enumAdam4000Type = Adam4000Type.Adam4117;
                    break;
                case "ADAM-4118":
                    enumAdam4000Type = Adam4000Type.Adam4118;
                    break;
                case "ADAM-4150":
                    enumAdam4000Type = Adam4000Type.Adam4150;
                    break;
                case "ADAM-4168":
                    enumAdam4000Type = Adam4000Type.Adam4168;
                    break;
                // Any unlisted name falls through to 0, null included, because a switch on a null
                // string takes the default branch and does not throw.
                default:
                    enumAdam4000Type = 0;
                    break;
            }

            return enumAdam4000Type;
        }

        /// <summary>
        /// Same mapping for 6000-series names, but an unmatched name returns the Unknow member
        /// rather than 0. Unlike the other two mappers it is an instance member.
        /// </summary>
        protected Adam6000Type Get6000ModuleType_Group(string i_szName)
        {
            Adam6000Type enumAdam6000Type;

            switch ( i_szName )
            {
                case "ADAM-6015":
                    enumAdam6000Type = Adam6000Type.Adam6015;
                    break;
                case "ADAM-6017":
                    enumAdam6000Type = Adam6000Type.Adam6017;
                    break;
                case "ADAM-6018":
                    enumAdam6000Type = Adam6000Type.Adam6018;
                    break;
                case "ADAM-6018P":
                    enumAdam6000Type = Adam6000Type.Adam6018P;
                    break;
                case "ADAM-6022":
                    enumAdam6000Type = Adam6000Type.Adam6022;
                    break;
                case "ADAM-6024":
                    enumAdam6000Type = Adam6000Type.Adam6024;
                    break;
                case "ADAM-6024D":
                    enumAdam6000Type = Adam6000Type.Adam6024D;
                    break;
                case "ADAM-6050":
                    enumAdam6000Type = Adam6000Type.Adam6050;
                    break;
                case "ADAM-6051":
                    enumAdam6000Type = Adam6000Type.Adam6051;
                    break;
                case "ADAM-6052":
                    enumAdam6000Type = Adam6000Type.Adam6052;
                    break;
                case "ADAM-6055":
                    enumAdam6000Type = Adam6000Type.Adam6055;
                    break;
                case "ADAM-6060":
                    enumAdam6000Type = Adam6000Type.Adam6060;
                    break;
                case "ADAM-6066":
                    enumAdam6000Type = Adam6000Type.Adam6066;
                    break;
                case "ADAM-6050W":
                    enumAdam6000Type = Adam6000Type.Adam6050W;
                    break;
                case "ADAM-6051W":
                    enumAdam6000Type = Adam6000Type.Adam6051W;
                    break;
                case "ADAM-6060W":
                    enumAdam6000Type = Adam6000Type.Adam6060W;
                    break;
                default:
                    enumAdam6000Type = Adam6000Type.Unknow;
                    break;
            }

            return enumAdam6000Type;
        }

        /// <summary>
        /// Same mapping for the two 500-series names. Anything else gives 0.
        /// </summary>
        internal static Adam500Type Get500ModuleType_Group(string i_szName)
        {
            Adam500Type enumAdam500Type;

            switch ( i_szName )
            {
                case "ADAM-518":
                    enumAdam500Type = Adam500Type.Adam518;
                    break;
                case "ADAM-518E":
                    enumAdam500Type = Adam500Type.Adam518E;
                    break;
                default:
                    enumAdam500Type = 0;
                    break;
            }

            return enumAdam500Type;
        }
        #endregion

        #region Other Function
        /// <summary>
        /// These menu handlers act on treeView1.SelectedNode and expect it to be a device node. The
        /// methods they call read SelectedNode.Parent.Text as a table name, so a top-level node
        /// fails there.
        /// </summary>
        private void modifyTheDeviceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ModifyTheDevice();
        }

        private void deleteTheDeviceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DeleteTheDevice();
        }

        private void sortUpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // true moves the node one place toward the top, false one place toward the bottom.
            SortTheDeviceUpDown( treeView1.SelectedNode, true );
        }

        private void sortDownToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SortTheDeviceUpDown( treeView1.SelectedNode, false );
        }

        private void diagnoseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DiagnoseTheDevice();
        }


        /// <summary>
        /// Lets the user edit the selected device in FormNewDeviceAdam and, if the dialog confirms,
        /// writes every field back into the row. It then rebuilds the node's label and icons from
        /// the device family and protocol.
        /// </summary>
        private void ModifyTheDevice()
        {
            // The row is found by table name equal to the parent node's text and by row index
            // equal to the node's index. That relies on the node and row orders staying matched.
            DataRow drTemp = dsUserDfd.Tables[ treeView1.SelectedNode.Parent.Text ].Rows[ treeView1.SelectedNode.Index ];
            FormNewDeviceAdam formNewDeviceAdam = new FormNewDeviceAdam( ref drTemp );
            formNewDeviceAdam.ShowDialog();


            // The row and node are rewritten only when the dialog sets bAddDevice. Otherwise
            // nothing here changes.
            if ( formNewDeviceAdam.bAddDevice )
            {
                AdamType tempAdamType=formNewDeviceAdam.m_AdamType ;
                string   tempTitle=formNewDeviceAdam.m_Title;
                string   tempModuleType=formNewDeviceAdam.m_ModuleType;

                string   tempIp = formNewDeviceAdam.m_IP;
				string   tempPassword = formNewDeviceAdam.m_Password ;

                string   tempProtocol = formNewDeviceAdam.m_Protocol;
                int      tempTimeout0=formNewDeviceAdam.m_Timeout0 ;
                int      tempTimeout1=formNewDeviceAdam.m_Timeout1 ;
                int      tempTimeout2=formNewDeviceAdam.m_Timeout2 ;
                int      tempTimeout3=formNewDeviceAdam.m_Timeout3 ;
                int      tempComPort=formNewDeviceAdam.m_ComPort ;
                int      tempAddress=formNewDeviceAdam.m_Address ;
                int      tempAccountType=formNewDeviceAdam.m_AccountType ;
                Baudrate tempBaudrate=formNewDeviceAdam.m_Baudrate ;
                Parity   tempParity=formNewDeviceAdam.m_Parity ;
                Databits tempDatabits=formNewDeviceAdam.m_Databits ;
                Stopbits tempStopbits=formNewDeviceAdam.m_Stopbits ;

                // Every column is stored as a string, and enums are stored by member name, so a
                // Baudrate of Baud_9600 is written as "Baud_9600". The row is looked up again on
                // each line with the same parent text and index.
                dsUserDfd.Tables[ treeView1.SelectedNode.Parent.Text ].Rows[ treeView1.SelectedNode.Index ][ "AdamType" ] = tempAdamType.ToString();
                dsUserDfd.Tables[ treeView1.SelectedNode.Parent.Text ].Rows[ treeView1.SelectedNode.Index ][ "Title" ] = tempTitle.ToString();
                dsUserDfd.Tables[ treeView1.SelectedNode.Parent.Text ].Rows[ treeView1.SelectedNode.Index ][ "ModuleType" ] = tempModuleType.ToString();

                dsUserDfd.Tables[ treeView1.SelectedNode.Parent.Text ].Rows[ treeView1.SelectedNode.Index ][ "IP" ] = tempIp.ToString();
                dsUserDfd.Tables[ treeView1.SelectedNode.Parent.Text ].Rows[ treeView1.SelectedNode.Index ][ "Timeout0" ] = tempTimeout0.ToString();
                dsUserDfd.Tables[ treeView1.SelectedNode.Parent.Text ].Rows[ treeView1.SelectedNode.Index ][ "Timeout1" ] = tempTimeout1.ToString();
                dsUserDfd.Tables[ treeView1.SelectedNode.Parent.Text ].Rows[ treeView1.SelectedNode.Index ][ "Timeout2" ] = tempTimeout2.ToString();
                dsUserDfd.Tables[ treeView1.SelectedNode.Parent.Text ].Rows[ treeView1.SelectedNode.Index ][ "Timeout3" ] = tempTimeout3.ToString();
                dsUserDfd.Tables[ treeView1.SelectedNode.Parent.Text ].Rows[ treeView1.SelectedNode.Index ][ "Password" ] = tempPassword.ToString();

                dsUserDfd.Tables[ treeView1.SelectedNode.Parent.Text ].Rows[ treeView1.SelectedNode.Index ][ "ComPort" ] = tempComPort.ToString();
                dsUserDfd.Tables[ treeView1.SelectedNode.Parent.Text ].Rows[ treeView1.SelectedNode.Index ][ "Address" ] = tempAddress.ToString();
                dsUserDfd.Tables[ treeView1.SelectedNode.Parent.Text ].Rows[ treeView1.SelectedNode.Index ][ "Baudrate" ] = tempBaudrate.ToString();
                dsUserDfd.Tables[ treeView1.SelectedNode.Parent.Text ].Rows[ treeView1.SelectedNode.Index ][ "Parity" ] = tempParity.ToString();
                dsUserDfd.Tables[ treeView1.SelectedNode.Parent.Text ].Rows[ treeView1.SelectedNode.Index ][ "Databits" ] = tempDatabits.ToString();
                dsUserDfd.Tables[ treeView1.SelectedNode.Parent.Text ].Rows[ treeView1.SelectedNode.Index ][ "Stopbits" ] = tempStopbits.ToString();

                dsUserDfd.Tables[ treeView1.SelectedNode.Parent.Text ].Rows[ treeView1.SelectedNode.Index ][ "Protocol" ] = tempProtocol.ToString();
                // Buffer is reset to the fixed text "BUFFnull" on every confirmed edit, whatever
                // it held before.
                dsUserDfd.Tables[ treeView1.SelectedNode.Parent.Text ].Rows[ treeView1.SelectedNode.Index ][ "Buffer" ] = "BUFFnull";

                // Any exception from this write is swallowed, for example a table without an
                // AccountType column. The columns written above stay changed.
                try	{
                    dsUserDfd.Tables[ treeView1.SelectedNode.Parent.Text ].Rows[ treeView1.SelectedNode.Index ][ "AccountType" ] = tempAccountType.ToString();
                }
                catch { 
                }

                // Serial families get a label of the form "COM<port>-[<title>]", for example
                // "COM3-[Pump]". Network families below use "<IP>-[<title>]".
                if ( tempAdamType == AdamType.Adam4000 )
                {
                    string tempString=string.Concat("COM",tempComPort.ToString(),"-[",tempTitle,"]");
                    treeView1.SelectedNode.Text = tempString;

                    // The protocol is compared case-insensitively. MODBUS, ADVANTECH-CS and any
                    // other value each get their own pair of normal and selected icons.
                    if (string.Compare(tempProtocol,"MODBUS",true) == 0)
                    {
                        treeView1.SelectedNode.ImageIndex = (int)IconOrder.ID015;
                        treeView1.SelectedNode.SelectedImageIndex = (int)IconOrder.ID016;				
                    }
                    else if (string.Compare(tempProtocol,"ADVANTECH-CS",true) == 0)
                    {
                        treeView1.SelectedNode.ImageIndex = (int)IconOrder.ID013;
                        treeView1.SelectedNode.SelectedImageIndex = (int)IconOrder.ID014;									
                    }
                    else
                    {
                        treeView1.SelectedNode.ImageIndex = (int)IconOrder.ID011;								
                        treeView1.SelectedNode.SelectedImageIndex = (int)IconOrder.ID012;												
                    }

                }
                else if ( tempAdamType == AdamType.Adam5000 )
                {
                    string tempString=string.Concat("COM",tempComPort.ToString(),"-[",tempTitle,"]");
                    treeView1.SelectedNode.Text = tempString;

                    if (string.Compare(tempProtocol,"MODBUS",true) == 0)
                    {
                        treeView1.SelectedNode.ImageIndex = (int)IconOrder.ID021;
                        treeView1.SelectedNode.SelectedImageIndex = (int)IconOrder.ID022;				
                    }
                    else if (string.Compare(tempProtocol,"ADVANTECH-CS",true) == 0)
                    {
                        treeView1.SelectedNode.ImageIndex = (int)IconOrder.ID019;
                        treeView1.SelectedNode.SelectedImageIndex = (int)IconOrder.ID020;									
                    }
                    else
                    {
                        treeView1.SelectedNode.ImageIndex = (int)IconOrder.ID017;								
                        treeView1.SelectedNode.SelectedImageIndex = (int)IconOrder.ID018;												
                    }
                }
                else if ( tempAdamType == AdamType.Adam6000 ||
                    tempAdamType == AdamType.Apax5500 ||
                    tempAdamType == AdamType.AmaxNS2510 )
                {
                    string tempString=string.Concat(tempIp,"-[",tempTitle,"]");
                    treeView1.SelectedNode.Text = tempString;

                    treeView1.SelectedNode.ImageIndex = (int)IconOrder.ID053;
                    treeView1.SelectedNode.SelectedImageIndex = (int)IconOrder.ID053;
                }
                else if ( tempAdamType == AdamType.Adam6200 )
                {
                    string tempString = string.Concat( tempIp, "-[", tempTitle, "]" );
                    treeView1.SelectedNode.Text = tempString;

                    treeView1.SelectedNode.ImageIndex = (int)IconOrder.ID050;
                    treeView1.SelectedNode.SelectedImageIndex = (int)IconOrder.ID051;
                }
                else if(tempAdamType == AdamType.Adam5000Tcp ||
						tempAdamType == AdamType.Adam5630)
				{
					string tempString=string.Concat(tempIp,"-[",tempTitle,"]");
					treeView1.SelectedNode.Text = tempString;

					treeView1.SelectedNode.ImageIndex = (int)IconOrder.ID052;
					treeView1.SelectedNode.SelectedImageIndex = (int)IconOrder.ID052;
				}
				else if ( tempAdamType == AdamType.Apax5070 )
				{
				    string tempString=string.Concat(tempIp,"-[",tempTitle,"]");
				    treeView1.SelectedNode.Text = tempString;

				    treeView1.SelectedNode.ImageIndex = (int)IconOrder.ID054;
				    treeView1.SelectedNode.SelectedImageIndex = (int)IconOrder.ID054;
				}
				else if ( tempAdamType == AdamType.Wise4000L)
				{
					string tempString = string.Concat( tempIp, "-[", tempTitle, "]" );
					treeView1.SelectedNode.Text = tempString;

					treeView1.SelectedNode.ImageIndex = (int)IconOrder.ID057;
					treeView1.SelectedNode.SelectedImageIndex = (int)IconOrder.ID057;
				}
				else if ( tempAdamType == AdamType.Wise4000 ||
							tempAdamType == AdamType.Wise4000E)
				{
					string tempString = string.Concat( tempIp, "-[", tempTitle, "]" );
					treeView1.SelectedNode.Text = tempString;

					treeView1.SelectedNode.ImageIndex = (int)IconOrder.ID058;
					treeView1.SelectedNode.SelectedImageIndex = (int)IconOrder.ID058;
				}else if ( tempAdamType == AdamType.Adam3600)
                {
					string tempString = string.Concat( tempIp, "-[", tempTitle, "]" );
					treeView1.SelectedNode.Text = tempString;

					treeView1.SelectedNode.ImageIndex = (int)IconOrder.ID059;
					treeView1.SelectedNode.SelectedImageIndex = (int)IconOrder.ID059;
                }

                // The dialog is disposed only on this confirmed path.
                formNewDeviceAdam.Dispose();
                formNewDeviceAdam = null;

                // Repaints the form so the new label and icons show at once.
                this.Update();

                // Marks the dataset as modified. The flag is set only when an edit was confirmed.
                m_bDataSetChanged = true;
            }
        }

        /// <summary>
        /// After a Yes answer, removes the selected device's row and node and moves the selection
        /// to a nearby node.
        /// </summary>
        private void DeleteTheDevice()
        {
            if ( MessageBox.Show("Delete the device '"+treeView1.SelectedNode.Text+"'?", "Delete Device", MessageBoxButtons.YesNo) == DialogResult.Yes )
            {			
                TreeNode nodeObj,nodeObjSel;
                nodeObjSel = treeView1.SelectedNode;

                // The node to select next is the previous sibling, else the next sibling, else the
                // group node when the deleted device was its only child.
                if ( treeView1.SelectedNode.PrevNode != null )
                    nodeObj = treeView1.SelectedNode.PrevNode;
                else if ( treeView1.SelectedNode.NextNode != null )
                    nodeObj = treeView1.SelectedNode.NextNode;
                else
                    nodeObj = treeView1.SelectedNode.Parent;

                // The row goes first because it uses nodeObjSel.Index and SelectedNode.Parent.
                // Once the node is removed its Index and Parent no longer point into the group.
                dsUserDfd.Tables[ treeView1.SelectedNode.Parent.Text ].Rows.RemoveAt( nodeObjSel.Index );

                // BeginUpdate and EndUpdate wrap the removal and the new selection so the tree
                // repaints once.
                treeView1.BeginUpdate();
                nodeObjSel.Remove();
                treeView1.SelectedNode = nodeObj;
                treeView1.EndUpdate();

			    m_bDataSetChanged = true;
            }
        }

        /// <summary>
        /// Moves a device one place within its group by removing its row and node and inserting
        /// them again at the next index. The table and the node list keep the same order.
        /// </summary>
        private void SortTheDeviceUpDown( TreeNode i_Node, bool bMoveUp )
        {
            TreeNode parentNode;
            TreeNode moveNode;
            string strTable;
            int trgIndex;

            parentNode = i_Node.Parent;
            // The group node's text is the table name, as in the other methods.
            strTable = i_Node.Parent.Text;

            trgIndex = i_Node.Index;
            // The node is cloned before removal so the copy can be inserted at the new position.
            moveNode = (TreeNode)i_Node.Clone();

            int upindex;

            // The row's values are copied column by column into a new row from the same table
            // before the original is removed. The moved data then survives RemoveAt.
            DataRow row = dsUserDfd.Tables[ strTable ].NewRow();
            for ( int count = 0; count < dsUserDfd.Tables[ strTable ].Columns.Count; count++ )
            {
                row[ count ] = dsUserDfd.Tables[ strTable ].Rows[ trgIndex ][ count ];
            }

            treeView1.BeginUpdate();

            dsUserDfd.Tables[ strTable ].Rows.RemoveAt( trgIndex );
            parentNode.Nodes.RemoveAt( trgIndex );

            // Example: a node at index 2 moved up goes back in at 1, and moved down goes in at 3
            // in the shortened list, after the former index-3 node. There is no bounds check, so
            // moving the first node up or the last node down gives an index outside the list.
            upindex = bMoveUp ? trgIndex - 1 : trgIndex + 1;

            dsUserDfd.Tables[ strTable ].Rows.InsertAt( row, upindex );
            parentNode.Nodes.Insert( upindex, moveNode );
			
            treeView1.EndUpdate();
            // Selection is set to the inserted clone, so the moved device stays selected.
            treeView1.SelectedNode = parentNode.Nodes[ upindex ];

            m_bDataSetChanged = true;
        
        }

        /// <summary>
        /// Connects to the selected device with its stored settings and reads back its identity. It
        /// then shows a message saying whether the module answered and matches the stored
        /// ModuleType.
        /// </summary>
        private void DiagnoseTheDevice()
        {
		    int iComPort, iNetId;
		    string szTemp = "";
		
		    string szAdamType, szProtocol;
	
            // These defaults are passed by out to GetCOMsetting before use on the serial path, so
            // the stored row settings replace them.
            int iTimeout = 500;
            int iDelayMs = 500;
            Baudrate enumBaudrate = Baudrate.Baud_9600;
            Databits enumDatabits = Databits.Bits_8;
            Parity enumParity = Parity.Parity_None;
            Stopbits enumStopbits = Stopbits.OneBit;

		    // Any serial or socket connection already held in the shared fields is closed first,
		    // so the check below starts from a fresh connection.
		    if( m_adamCom != null )
		    {
			    ((ComPort)m_adamCom).CloseComPort();
			    m_adamCom = null;
		    }

            if ( m_adamUDP != null )
            {
                m_adamUDP.Disconnect();
                m_adamUDP = null;
            }

            // The row is located the same way as in ModifyTheDevice.
            DataRow drTemp = dsUserDfd.Tables[ treeView1.SelectedNode.Parent.Text ].Rows[ treeView1.SelectedNode.Index ];

		    szAdamType = drTemp[ "AdamType" ].ToString();
		    szProtocol = drTemp[ "Protocol" ].ToString();

            // Adam4000 and Adam5000 devices are reached over a COM port. Every other AdamType
            // value takes the socket branch below.
            if (szAdamType == "Adam4000" || szAdamType == "Adam5000")
            {
                // Convert.ToInt32 throws FormatException if the stored port or address text is not
                // numeric.
                iComPort = Convert.ToInt32(drTemp["ComPort"].ToString());
                iNetId = Convert.ToInt32(drTemp["Address"].ToString());

                m_adamCom = new AdamCom( iComPort );
                // Line settings and timeouts are applied only after the port opens.
                if (((ComPort)m_adamCom).OpenComPort())
                {
                    GetCOMsetting(out iTimeout, out iDelayMs, out enumBaudrate, out enumDatabits, out enumParity, out enumStopbits, drTemp);
                    ((ComPort)m_adamCom).SetComPortState(enumBaudrate, enumDatabits, enumParity, enumStopbits, FlowControl.None);
                    ((ComPort)m_adamCom).SetComPortTimeout(iTimeout, iTimeout, 0, iTimeout, 0);

                    // This protocol test is case-sensitive, unlike the one in ModifyTheDevice.
                    if (szProtocol == "MODBUS")
                    {
                        m_adamCom.Checksum = true;

                        byte[] iRegs;
                        // Adam5000 reads two holding registers at 10001, and Adam4000 reads two
                        // input registers at 211. In both cases the reply comes back as a byte
                        // array.
                        if ((szAdamType == "Adam5000") ? m_adamCom.Modbus(iNetId).ReadHoldingRegs(10001, 2, out iRegs) :
                                                          m_adamCom.Modbus(iNetId).ReadInputRegs(211, 2, out iRegs))
                        {
                            // The first two bytes become two hex digits each. For example, 0x40
                            // and 0x17 give "4017".
                            szTemp = iRegs[0].ToString("X02") + iRegs[1].ToString("X02");

                            if (szAdamType == "Adam4000")
                            {
                                // Bytes 2 and 3 carry an optional ASCII suffix. If byte 2 is zero
                                // nothing is added, and if only byte 3 is zero one character is
                                // added. For example, {0x40,0x17,0x50,0x00} gives "4017P".
                                if (iRegs[2] != 0)
                                {
                                    if (iRegs[3] == 0)
                                    {
                                        szTemp += System.Text.Encoding.ASCII.GetString(iRegs, 2, 1);
                                    }
                                    else
                                    {
                                        szTemp += System.Text.Encoding.ASCII.GetString(iRegs, 2, 2);
                                    }
                                }

                                Adam4000Type enumAdam4000Type;
                                enumAdam4000Type = Get4000ModuleType_Group(drTemp["ModuleType"].ToString());
                                // The "Adam" prefix makes the text comparable with the enum member
                                // name, for example "Adam4017P".
                                szTemp = "Adam" + szTemp;

                                if (szTemp == enumAdam4000Type.ToString())
                                {
                                    MessageBox.Show("The connection of " + szTemp + " is GOOD!", "Information",
                                                     MessageBoxButtons.OK, MessageBoxIcon.Information);
                                }
                                else
                                {
                                    MessageBox.Show("Fail to connect correct module.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    treeView1.SelectedNode.Nodes.Clear();
                                }
                            }
                            else if (szTemp == "5485" || szTemp == "500E")
                            {
                                szTemp = szTemp == "5485" ? "ADAM-5000/485" : "ADAM-5000E";
                                MessageBox.Show("The connection of " + szTemp + " is GOOD!", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            else
                            {
                                MessageBox.Show("Fail to connect correct module.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                treeView1.SelectedNode.Nodes.Clear();
                            }
                        }
                        else
                        {
                            MessageBox.Show("Fail to connect " + szAdamType + " according to the address.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            treeView1.SelectedNode.Nodes.Clear();
                        }
                    }
                    else
                    {
                        // For non-MODBUS protocols the name is asked for first without a checksum
                        // and then once more with one. A module set to either mode can answer.
                        Boolean FlageCom= false;
                        m_adamCom.Checksum = false;
                        if (m_adamCom.Configuration(iNetId).GetModuleName(out szTemp))
                   
                            FlageCom = true;
                      

                        if(FlageCom==false)
                        {
					        m_adamCom.Checksum =true;
					        if(m_adamCom.Configuration(iNetId).GetModuleName(out szTemp))
                               FlageCom=true;
                        }

                        if (FlageCom == true)
                        {
                            if (szAdamType == "Adam4000")
                            {
                                Adam4000Type enumAdam4000Type;
                                enumAdam4000Type = Get4000ModuleType_Group(drTemp["ModuleType"].ToString());
                                // As on the MODBUS path, "Adam" is prefixed and compared with the
                                // enum name of the stored ModuleType.
                                szTemp = "Adam" + szTemp;

                                if (szTemp == enumAdam4000Type.ToString())
                                {
                                    MessageBox.Show("The connection of " + szTemp + " is GOOD!", "Information",
                                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                                }
                                else
                                {
                                    MessageBox.Show("Fail to connect correct module.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    treeView1.SelectedNode.Nodes.Clear();
                                }
                            }
                            else if (szTemp == "5000E" || szTemp == "5000")
                            {
                                MessageBox.Show("The connection of " + szTemp + " is GOOD!", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            else
                            {
                                MessageBox.Show("Fail to connect correct module.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                treeView1.SelectedNode.Nodes.Clear();
                            }
                        }
                        else
                        {
                            MessageBox.Show("Fail to connect " + szAdamType + " according to the address.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            treeView1.SelectedNode.Nodes.Clear();

                        }
                    }
                }
                else
                {
                    // If the port cannot be opened, no settings are applied and the node's
                    // children are cleared.
                    MessageBox.Show("Fail to open COM port.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    treeView1.SelectedNode.Nodes.Clear();
                }

                ((ComPort)m_adamCom).CloseComPort();
                // The port is closed and the field cleared once the check has finished, whatever
                // its outcome.
                m_adamCom = null;
            }
            else
            {
                string szIp;

                AdamType enumAdamType;
                szIp = drTemp["IP"].ToString();
                m_adamUDP = new AdamSocket();

                // Maps the stored AdamType text to the enum. Both "APAX-5070" and "Apax5070" are
                // accepted, and any other text becomes Unknow.
                switch (szAdamType)
                {
                    case "Adam6000":
                        enumAdamType = AdamType.Adam6000;
                        break;
                    case "Adam6200":
                        enumAdamType = AdamType.Adam6200;
                        break;
                    case "Adam5000Tcp":
                        enumAdamType = AdamType.Adam5000Tcp;
                        break;
					case "APAX-5070":
					case "Apax5070":
						enumAdamType = AdamType.Apax5070;
                        break;
					case "Wise4000L":
						enumAdamType = AdamType.Wise4000L;
                        break;
					case "Wise4000":
						enumAdamType = AdamType.Wise4000;
                        break;
					case "Wise4000E":
						enumAdamType = AdamType.Wise4000E;
                        break;
					case "Adam3600":
						enumAdamType = AdamType.Adam3600;
                        break;
                    default:
                        enumAdamType = AdamType.Unknow;
                        break;
                }

                // Unsupported types stop here, before any timeout is set or connection is tried.
                if (enumAdamType == AdamType.Unknow)
                {
                    MessageBox.Show("NotSupport.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    treeView1.SelectedNode.Nodes.Clear();
                    return;
                }

                int iTimeout0, iTimeout1, iTimeout2;
                // Three stored timeouts configure the socket before it connects, and each throws
                // FormatException if its text is not numeric.
                iTimeout0 = Convert.ToInt32(drTemp["Timeout0"].ToString());
                iTimeout1 = Convert.ToInt32(drTemp["Timeout1"].ToString());
                iTimeout2 = Convert.ToInt32(drTemp["Timeout2"].ToString());
                m_adamUDP.SetTimeout(iTimeout0, iTimeout1, iTimeout2);

                // The connection always uses TCP, whatever family was chosen.
                if (m_adamUDP.Connect(enumAdamType, szIp, System.Net.Sockets.ProtocolType.Tcp))
                {
                    string szModuleTypeTree = drTemp["ModuleType"].ToString();

                    // For Apax5070 the only check is that a firmware version string comes back
                    // non-empty. The stored module name is not compared.
                    if (enumAdamType == AdamType.Apax5070)
                    {
                        String tempString="";
				        m_adamUDP.GetDSPFWVer(ref tempString);
                        if(tempString != "" )
                        {
                            MessageBox.Show("The connection of "+szModuleTypeTree+" is GOOD!","Information",MessageBoxButtons.OK,MessageBoxIcon.Information);
                        }
                        else
                        {
                            MessageBox.Show("Fail to get correct module.","Information",MessageBoxButtons.OK,MessageBoxIcon.Error);
                            treeView1.SelectedNode.Nodes.Clear();
                        }
                    }
                    else if (enumAdamType == AdamType.Wise4000L ||
							enumAdamType == AdamType.Wise4000 ||
							enumAdamType == AdamType.Wise4000E)
                    {
						// Wise-4000/L/E initialize
						int iAddr = 0xFFFD,iNum=3;
						// Three holding registers are read starting at 0xFFFD.
						szTemp = string.Empty;
						int[] iparams;

						if(m_adamUDP.Modbus().ReadHoldingRegs(iAddr, iNum, out iparams))
						{
							// Register 0 is formatted as hex and taken as two two-digit halves,
							// for example 0x4012 gives "4012". Substring(2,2) needs at least four
							// hex digits, so smaller values throw.
							szTemp += iparams[0].ToString("X02").Substring(0,2);
							szTemp += iparams[0].ToString("X02").Substring(2,2);


							if(enumAdamType == AdamType.Wise4000L)
							{
								// Wise4000L appends four ASCII characters from the high and low
								// bytes of registers 1 and 2. Each byte is recovered by re-parsing
								// two hex digits.
								szTemp += Convert.ToChar(Convert.ToInt32(iparams[1].ToString("X02").Substring(0,2),16)).ToString()
									+ Convert.ToChar(Convert.ToInt32(iparams[1].ToString("X02").Substring(2,2),16)).ToString();
								szTemp += Convert.ToChar(Convert.ToInt32(iparams[2].ToString("X02").Substring(0,2),16)).ToString()
									+ Convert.ToChar(Convert.ToInt32(iparams[2].ToString("X02").Substring(2,2),16)).ToString();
							}
							else if(enumAdamType == AdamType.Wise4000E)
							{
								// Wise4000E appends only the high byte of register 1 as a
								// character, for example 0x4500 adds "E" to make "4012E". Plain
								// Wise4000 appends nothing.
								szTemp += Convert.ToChar(Convert.ToInt32(iparams[1].ToString("X02").Substring(0,2),16)).ToString();
							}
                            // The stored name must equal "WISE-" plus the built text, for example
                            // "WISE-4012E". This branch shows a message but leaves the node's
                            // children in place on a mismatch.
                            if(szModuleTypeTree == "WISE-"+szTemp)
                            {
                                MessageBox.Show("The connection of "+szModuleTypeTree+" is GOOD!","Information",MessageBoxButtons.OK,MessageBoxIcon.Information);
                            }
                            else
                            {
                                MessageBox.Show("Fail to get correct module.","Information",MessageBoxButtons.OK,MessageBoxIcon.Error);
                            }
                        }
                        else
                        {
                            MessageBox.Show("Fail to read registers.","Information",MessageBoxButtons.OK,MessageBoxIcon.Error);
                        }
                    }
					else if(enumAdamType == AdamType.Adam3600)
					{
					// Two holding registers are read starting at 0xFFFD.
					int iAddr = 0xFFFD,iNum=2;
					szTemp = string.Empty;
					int[] iparams;

						if(m_adamUDP.Modbus().ReadHoldingRegs(iAddr, iNum, out iparams))
						{
							// The name is built from the first four hex digits of register 0, a
							// dash, and the first three hex digits of register 1. For example,
							// {0x3600, 0x1234} gives "3600-123", and that is compared with the
							// stored name minus its "ADAM-" prefix.
							szTemp += iparams[0].ToString("X04").Substring(0,4);
							szTemp +="-";
							szTemp +=iparams[1].ToString("X03").Substring(0,3);

                            if(szModuleTypeTree == "ADAM-"+szTemp)
                            {
                                MessageBox.Show("The connection of "+szModuleTypeTree+" is GOOD!","Information",MessageBoxButtons.OK,MessageBoxIcon.Information);
                            }
                            else
                            {
                                MessageBox.Show("Fail to get correct module.","Information",MessageBoxButtons.OK,MessageBoxIcon.Error);
                               }
                        }
                        else
                        {
                            MessageBox.Show("Fail to read registers.","Information",MessageBoxButtons.OK,MessageBoxIcon.Error);
                        }
					}
					else
					{
						// The remaining families ask the module for its name and compare it with
						// the stored ModuleType.
						if(m_adamUDP.Configuration().GetModuleName(out szTemp))
                        {
                            if (szAdamType == "Adam6200")
                            {
                                // For Adam6200 every "MB" is removed from the stored name before
                                // comparing, so a stored "ADAM-62xxMB" is checked as "ADAM-62xx".
                                szModuleTypeTree = szModuleTypeTree.Replace("MB", "");
                            }
                            if (szModuleTypeTree == "ADAM-" + szTemp)
                            {   
                                MessageBox.Show("The connection of " + szModuleTypeTree + " is GOOD!", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
							}
                            else
                            {
                                MessageBox.Show("Fail to get correct module.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                treeView1.SelectedNode.Nodes.Clear();
                            }
                        }
                        else
                        {
                            MessageBox.Show("Fail to get module name.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            treeView1.SelectedNode.Nodes.Clear();                      
                        }
					}
                }
                else
                {
                    // A failed TCP connect clears the node's children, as the serial path does
                    // when a port fails to open.
                    MessageBox.Show("Fail to connect the module.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    treeView1.SelectedNode.Nodes.Clear();
                }

                // Disconnect runs after every connect attempt on the socket path, successful or
                // not. The early return for unsupported types skips it.
                m_adamUDP.Disconnect();
                m_adamUDP = null;
            }
            

        }

        /// <summary>
        /// The group menu handlers only delegate and make no checks of their own.
        /// </summary>
        private void addNewGroupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddNewGroup();
        }

        private void deleteAllGroupsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DeleteAllGroups();
        }
        #endregion
}
}
