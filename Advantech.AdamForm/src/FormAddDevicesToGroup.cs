/*
 * A dialog that copies devices listed under the tree's selected node into a group under the tree's
 * third root node, in both the tree and a DataTable named after the group in the shared DataSet.
 * The tree and DataSet passed in are the caller's own objects and are changed in place. Load fills
 * the group combo box and the source list from the tree. The arrow buttons move names between the
 * two list boxes. OK runs AddDevicesOK, which builds one tree node and one row per chosen name,
 * reading serial settings or a device record and a UDP name query for network devices.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using Advantech.Adam;
using System.Net.Sockets;

namespace Advantech.AdamForm
{
	/// <summary>
	/// Summary description for FormAddDeviceToGroup.
	/// </summary>
	public class FormAddDevicesToGroup : System.Windows.Forms.Form
	{
		/// <summary>
		/// Both list boxes hold child node texts of the selected tree node; MultiSimple lets
		/// several items be toggled at once.
		/// </summary>
		private System.Windows.Forms.ListBox	listBoxSource;
		private System.Windows.Forms.ListBox	listBoxSelected;
		private System.Windows.Forms.Label		label1;
		private System.Windows.Forms.Label		label2;
		private System.Windows.Forms.RadioButton radioBtnExist;
		private System.Windows.Forms.RadioButton radioBtnNew;
		private System.Windows.Forms.ComboBox cbxExistedGroup;
		private System.Windows.Forms.TextBox txtNewGroup;
		private System.Windows.Forms.Button btnAddDevice;
		private System.Windows.Forms.Button btnRemoveDevice;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.ComponentModel.Container components;
		
		/// <summary>
		/// Nodes[2] is the parent of all group nodes; SelectedNode is the node whose children are
		/// offered as source devices.
		/// </summary>
		private TreeView				m_Tree;
		/// <summary>
		/// Holds one DataTable per group, with the table name equal to the group node's text, so a
		/// table lookup by name shows whether a group name is taken.
		/// </summary>
		private System.Data.DataSet		dsUserDfd;
		/// <summary>
		/// Only the first constructor sets this; it is read only when the selected node has image
		/// index 5.
		/// </summary>
		private ComSetting				m_comSet;
		/// <summary>
		/// Read at indexes 0 to 3 for row timeouts and 0 to 2 for the UDP socket, so it needs at
		/// least four entries.
		/// </summary>
		private int[]					m_iTimeout;
		/// <summary>
		/// Indexed by the numeric Tag of each source device node to get its device record.
		/// </summary>
		private System.Collections.ArrayList m_adamList;
		private System.Windows.Forms.Button btnAddDeviceAll;
		private System.Windows.Forms.Button btnRemoveDeviceAll;
		/// <summary>
		/// Set on OK to the number of names in the selected list, for the caller to read after the
		/// dialog closes.
		/// </summary>
		public  int						m_addNum;

		/// <summary>
		/// Replaced by a new socket on each GetModuleName call and disconnected before that call
		/// returns.
		/// </summary>
		private AdamSocket				m_adamUDP;

		/// <summary>
		/// Serial-device constructor: no timeout array or device list is stored, so the branch of
		/// AddDevicesOK that reads them needs the other constructor.
		/// </summary>
		public FormAddDevicesToGroup(ref TreeView tree, ref System.Data.DataSet i_dataset, ref ComSetting i_comSet)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_Tree		= tree;
			dsUserDfd	= i_dataset;
			m_comSet	= i_comSet;
		}

		/// <summary>
		/// Network-device constructor: m_comSet stays null, so the branch of AddDevicesOK for a
		/// selected node with image index 5 needs the first constructor.
		/// </summary>
		public FormAddDevicesToGroup(ref TreeView tree, ref System.Data.DataSet i_dataset, ref int[] i_iTimeout, ref System.Collections.ArrayList i_adamList)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_Tree		= tree;
			dsUserDfd	= i_dataset;
			m_comSet	= null;
			m_iTimeout	= i_iTimeout;
			m_adamList	= i_adamList;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAddDevicesToGroup));
			this.listBoxSource = new System.Windows.Forms.ListBox();
			this.listBoxSelected = new System.Windows.Forms.ListBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.radioBtnExist = new System.Windows.Forms.RadioButton();
			this.radioBtnNew = new System.Windows.Forms.RadioButton();
			this.cbxExistedGroup = new System.Windows.Forms.ComboBox();
			this.txtNewGroup = new System.Windows.Forms.TextBox();
			this.btnAddDevice = new System.Windows.Forms.Button();
			this.btnRemoveDevice = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnAddDeviceAll = new System.Windows.Forms.Button();
			this.btnRemoveDeviceAll = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// listBoxSource
			// 
			this.listBoxSource.HorizontalScrollbar = true;
			this.listBoxSource.ItemHeight = 14;
			this.listBoxSource.Location = new System.Drawing.Point(8, 40);
			this.listBoxSource.Name = "listBoxSource";
			this.listBoxSource.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
			this.listBoxSource.Size = new System.Drawing.Size(185, 158);
			this.listBoxSource.TabIndex = 0;
			// 
			// listBoxSelected
			// 
			this.listBoxSelected.HorizontalScrollbar = true;
			this.listBoxSelected.ItemHeight = 14;
			this.listBoxSelected.Location = new System.Drawing.Point(271, 40);
			this.listBoxSelected.Name = "listBoxSelected";
			this.listBoxSelected.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
			this.listBoxSelected.Size = new System.Drawing.Size(185, 158);
			this.listBoxSelected.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(6, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(128, 24);
			this.label1.TabIndex = 1;
			this.label1.Text = "Source devices";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(269, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(128, 24);
			this.label2.TabIndex = 1;
			this.label2.Text = "Selected devices";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// radioBtnExist
			// 
			this.radioBtnExist.Location = new System.Drawing.Point(482, 22);
			this.radioBtnExist.Name = "radioBtnExist";
			this.radioBtnExist.Size = new System.Drawing.Size(136, 32);
			this.radioBtnExist.TabIndex = 2;
			this.radioBtnExist.Text = "Existed group";
			this.radioBtnExist.CheckedChanged += new System.EventHandler(this.radioBtnExist_CheckedChanged);
			this.radioBtnExist.Click += new System.EventHandler(this.radioBtnExist_Click);
			// 
			// radioBtnNew
			// 
			this.radioBtnNew.Location = new System.Drawing.Point(482, 78);
			this.radioBtnNew.Name = "radioBtnNew";
			this.radioBtnNew.Size = new System.Drawing.Size(136, 32);
			this.radioBtnNew.TabIndex = 2;
			this.radioBtnNew.Text = "New group";
			this.radioBtnNew.CheckedChanged += new System.EventHandler(this.radioBtnNew_CheckedChanged);
			this.radioBtnNew.Click += new System.EventHandler(this.radioBtnNew_Click);
			// 
			// cbxExistedGroup
			// 
			this.cbxExistedGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxExistedGroup.Location = new System.Drawing.Point(482, 54);
			this.cbxExistedGroup.Name = "cbxExistedGroup";
			this.cbxExistedGroup.Size = new System.Drawing.Size(136, 22);
			this.cbxExistedGroup.TabIndex = 3;
			// 
			// txtNewGroup
			// 
			this.txtNewGroup.Location = new System.Drawing.Point(482, 110);
			this.txtNewGroup.Name = "txtNewGroup";
			this.txtNewGroup.Size = new System.Drawing.Size(136, 20);
			this.txtNewGroup.TabIndex = 4;
			this.txtNewGroup.Text = "NewGroup";
			// 
			// btnAddDevice
			// 
			this.btnAddDevice.Location = new System.Drawing.Point(211, 74);
			this.btnAddDevice.Name = "btnAddDevice";
			this.btnAddDevice.Size = new System.Drawing.Size(40, 24);
			this.btnAddDevice.TabIndex = 5;
			this.btnAddDevice.Text = ">>";
			this.btnAddDevice.Click += new System.EventHandler(this.btnAddDevice_Click);
			// 
			// btnRemoveDevice
			// 
			this.btnRemoveDevice.Location = new System.Drawing.Point(211, 146);
			this.btnRemoveDevice.Name = "btnRemoveDevice";
			this.btnRemoveDevice.Size = new System.Drawing.Size(40, 24);
			this.btnRemoveDevice.TabIndex = 5;
			this.btnRemoveDevice.Text = "<<";
			this.btnRemoveDevice.Click += new System.EventHandler(this.btnRemoveDevice_Click);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(9, 148);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(60, 32);
			this.btnOK.TabIndex = 6;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(84, 148);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(60, 32);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "Cancel";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.btnOK);
			this.groupBox1.Controls.Add(this.btnCancel);
			this.groupBox1.Location = new System.Drawing.Point(474, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(160, 200);
			this.groupBox1.TabIndex = 7;
			this.groupBox1.TabStop = false;
			// 
			// btnAddDeviceAll
			// 
			this.btnAddDeviceAll.Location = new System.Drawing.Point(211, 50);
			this.btnAddDeviceAll.Name = "btnAddDeviceAll";
			this.btnAddDeviceAll.Size = new System.Drawing.Size(40, 24);
			this.btnAddDeviceAll.TabIndex = 5;
			this.btnAddDeviceAll.Text = ">>>>";
			this.btnAddDeviceAll.Click += new System.EventHandler(this.btnAddDeviceAll_Click);
			// 
			// btnRemoveDeviceAll
			// 
			this.btnRemoveDeviceAll.Location = new System.Drawing.Point(211, 170);
			this.btnRemoveDeviceAll.Name = "btnRemoveDeviceAll";
			this.btnRemoveDeviceAll.Size = new System.Drawing.Size(40, 24);
			this.btnRemoveDeviceAll.TabIndex = 5;
			this.btnRemoveDeviceAll.Text = "<<<<";
			this.btnRemoveDeviceAll.Click += new System.EventHandler(this.btnRemoveDeviceAll_Click);
			// 
			// FormAddDevicesToGroup
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(644, 222);
			this.Controls.Add(this.btnAddDevice);
			this.Controls.Add(this.txtNewGroup);
			this.Controls.Add(this.cbxExistedGroup);
			this.Controls.Add(this.radioBtnExist);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.listBoxSource);
			this.Controls.Add(this.listBoxSelected);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.radioBtnNew);
			this.Controls.Add(this.btnRemoveDevice);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.btnAddDeviceAll);
			this.Controls.Add(this.btnRemoveDeviceAll);
			this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormAddDevicesToGroup";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Add devices to group";
			this.Load += new System.EventHandler(this.FormAddDevicesToGroup_Load);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Lists existing group names, picks the existing or new group mode, then fills the source
		/// list; if the selected node has no children it shows a message and closes.
		/// </summary>
		private void FormAddDevicesToGroup_Load(object sender, System.EventArgs e)
		{
			//name existed groups, get all groups on the tree to a combo box
			for (int j=0; j<m_Tree.Nodes[2].Nodes.Count; j++)
			{	cbxExistedGroup.Items.Add(m_Tree.Nodes[2].Nodes[j].Text);
			}

			//whether there is existed groups or not
			if (m_Tree.Nodes[2].Nodes.Count>0)
			{	radioBtnExist.Checked		= true;
				// Preselecting index 0 keeps SelectedIndex valid when AddDevicesOK reads the combo
				// box.
				cbxExistedGroup.SelectedIndex=0;			
			}
			else
			{	radioBtnNew.Checked			= true;
				// With no groups, only the new-group mode is allowed.
				radioBtnExist.Enabled		= false;
				cbxExistedGroup.Enabled		= false;

				//auto-generate the new group name
				int iCounter=0;
				// Appends a counter until the name matches no table, e.g. with tables "NewGroup"
				// and "NewGroup1" present the text ends as "NewGroup2".
				while(dsUserDfd.Tables[txtNewGroup.Text]!=null)
				{	iCounter++;
					txtNewGroup.Text = "NewGroup" + iCounter.ToString();
				}
			}

			//initialize source information
			if(m_Tree.SelectedNode.Nodes.Count>0)
			{	for (int j=0; j<m_Tree.SelectedNode.Nodes.Count; j++)
				{	listBoxSource.Items.Add(m_Tree.SelectedNode.Nodes[j].Text);
				}			
			}
			else
			{	MessageBox.Show("There is no device to be added!");
				this.Close();
			}
		}

		/// <summary>
		/// Moves selected source names to the selected list; shows a message when nothing is
		/// selected.
		/// </summary>
		private void btnAddDevice_Click(object sender, System.EventArgs e)
		{
			if (listBoxSource.SelectedIndex!=-1)
			{	if (listBoxSource.SelectedItems.Count==1)
				{	listBoxSelected.Items.Add(listBoxSource.Items[listBoxSource.SelectedIndex].ToString());
					listBoxSource.Items.RemoveAt(listBoxSource.SelectedIndex);	
				}
				else 
				{	int iCount = listBoxSource.SelectedItems.Count;
					// iCount is taken first because SelectedItems shrinks on each removal;
					// SelectedIndex is the lowest selected index, so removing it shifts the next
					// selected item into that role, e.g. selections {1,4} move item 1, then the
					// old item 4.
					for (int j=0; j<iCount; j++)
					{	listBoxSelected.Items.Add(listBoxSource.Items[listBoxSource.SelectedIndex].ToString());
						listBoxSource.Items.RemoveAt(listBoxSource.SelectedIndex);
					}
				}
			}
			else
			{	MessageBox.Show("Please select a source device!");
			}
		}

		/// <summary>
		/// Mirror of btnAddDevice_Click, moving selected names back to the source list with the
		/// same shrinking-selection loop.
		/// </summary>
		private void btnRemoveDevice_Click(object sender, System.EventArgs e)
		{
			if (listBoxSelected.SelectedIndex!=-1)
			{	if (listBoxSelected.SelectedItems.Count==1)
				{	listBoxSource.Items.Add(listBoxSelected.Items[listBoxSelected.SelectedIndex].ToString());
					listBoxSelected.Items.RemoveAt(listBoxSelected.SelectedIndex);	
				}
				else 
				{	int iCount = listBoxSelected.SelectedItems.Count;
					for (int j=0; j<iCount; j++)
					{	listBoxSource.Items.Add(listBoxSelected.Items[listBoxSelected.SelectedIndex].ToString());
						listBoxSelected.Items.RemoveAt(listBoxSelected.SelectedIndex);
					}
				}
			}
			else
			{	MessageBox.Show("Please choose a 'selected device'!");
			}
		}

		/// <summary>
		/// Resolves or creates the target group, then for each name in the selected list finds the
		/// source child node with the same text, adds a copy under the group node and a matching
		/// DataTable row, and closes the dialog.
		/// </summary>
		private void AddDevicesOK()
		{
			string					szGroup		= "";
			string					szDevice	= "";
			string					szModule	= "";
			string					szModuleType= "";

			TreeNode	tnGroup		= null;
			TreeNode		tnDevice;

			int j, k;
			
			if (radioBtnNew.Checked)
			{	szGroup = txtNewGroup.Text;
				// An empty or already used name returns early and leaves the dialog open, with
				// nothing added to the tree or DataSet.
				if (szGroup.Length==0)
				{	MessageBox.Show("Please enter a group name!","Information");
					return;
				}
				//if the new group name has been used ?
				if (dsUserDfd.Tables[szGroup]!=null)
				{	MessageBox.Show("The group name has been used!","Information");
					return;
				}

				//create a DataTable in the dataset
				System.Data.DataTable myDataTable = new System.Data.DataTable(szGroup);	
				System.Data.DataColumn myDataColumn;          
			
				//create each data colume
				myDataColumn = new System.Data.DataColumn("AdamType");		myDataTable.Columns.Add(myDataColumn);
				myDataColumn = new System.Data.DataColumn("Title");			myDataTable.Columns.Add(myDataColumn);
				myDataColumn = new System.Data.DataColumn("ModuleType");	myDataTable.Columns.Add(myDataColumn);
				myDataColumn = new System.Data.DataColumn("IP");			myDataTable.Columns.Add(myDataColumn);
				myDataColumn = new System.Data.DataColumn("Timeout0");		myDataTable.Columns.Add(myDataColumn);
				myDataColumn = new System.Data.DataColumn("Timeout1");		myDataTable.Columns.Add(myDataColumn);
				myDataColumn = new System.Data.DataColumn("Timeout2");		myDataTable.Columns.Add(myDataColumn);
				myDataColumn = new System.Data.DataColumn("Timeout3");		myDataTable.Columns.Add(myDataColumn);
				myDataColumn = new System.Data.DataColumn("Password");		myDataTable.Columns.Add(myDataColumn);
				myDataColumn = new System.Data.DataColumn("ComPort");		myDataTable.Columns.Add(myDataColumn);
				myDataColumn = new System.Data.DataColumn("Address");		myDataTable.Columns.Add(myDataColumn);
				myDataColumn = new System.Data.DataColumn("Baudrate");		myDataTable.Columns.Add(myDataColumn);
				myDataColumn = new System.Data.DataColumn("Parity");		myDataTable.Columns.Add(myDataColumn);
				myDataColumn = new System.Data.DataColumn("Databits");		myDataTable.Columns.Add(myDataColumn);
				myDataColumn = new System.Data.DataColumn("Stopbits");		myDataTable.Columns.Add(myDataColumn);
				myDataColumn = new System.Data.DataColumn("Protocol");		myDataTable.Columns.Add(myDataColumn);
				myDataColumn = new System.Data.DataColumn("Buffer");		myDataTable.Columns.Add(myDataColumn);
				myDataColumn = new System.Data.DataColumn("AccountType");	myDataTable.Columns.Add(myDataColumn);
				myDataColumn = new System.Data.DataColumn("Subnet");		myDataTable.Columns.Add(myDataColumn);
				myDataColumn = new System.Data.DataColumn("Gateway");		myDataTable.Columns.Add(myDataColumn);
				myDataColumn = new System.Data.DataColumn("MAC");			myDataTable.Columns.Add(myDataColumn);
				myDataColumn = new System.Data.DataColumn("ModuleStatus");	myDataTable.Columns.Add(myDataColumn);
				myDataColumn = new System.Data.DataColumn("FWVer");			myDataTable.Columns.Add(myDataColumn);
				myDataColumn = new System.Data.DataColumn("DeviceName");	myDataTable.Columns.Add(myDataColumn);
				myDataColumn = new System.Data.DataColumn("DeviceDesc");	myDataTable.Columns.Add(myDataColumn);
				myDataColumn = new System.Data.DataColumn("PortNumber");	myDataTable.Columns.Add(myDataColumn);

				//assign this DataTable into the dataset
				dsUserDfd.Tables.Add(myDataTable);
				
				//add this group into the Tree      
				m_Tree.BeginUpdate();
				// The new group node is added last under Nodes[2], so the lookup loop below finds
				// it by text.
				TreeNode tnGroupNew = new TreeNode(szGroup);
				tnGroupNew.ImageIndex		=	28;
				tnGroupNew.SelectedImageIndex=	29;
				m_Tree.Nodes[2].Nodes.Add(tnGroupNew);		//add a new node
				m_Tree.Nodes[2].Expand();
				m_Tree.EndUpdate();
			}
			else
			{	szGroup = cbxExistedGroup.Items[cbxExistedGroup.SelectedIndex].ToString();				
			}

			//find the group node
			for (j=0; j<m_Tree.Nodes[2].Nodes.Count; j++)
			{	if (m_Tree.Nodes[2].Nodes[j].Text == szGroup)
				{	tnGroup = m_Tree.Nodes[2].Nodes[j];
					break;
				}
			}

			//add the device information into the Tree & dataset
			m_Tree.BeginUpdate();
			// One pass per chosen name; the inner loop stops at the first source child whose text
			// matches.
			for (j=0; j<listBoxSelected.Items.Count; j++)
			{	szDevice=listBoxSelected.Items[j].ToString();

				for (k=0; k<m_Tree.SelectedNode.Nodes.Count; k++)
				{	if (m_Tree.SelectedNode.Nodes[k].Text == szDevice)
					{
						AdamInformation adamInformation = null;
						tnDevice = new TreeNode();
						// Image index 5 on the selected node chooses the serial path, where the
						// title comes from the node text; otherwise the child's Tag indexes
						// m_adamList and the title is the device record's name.
						if(m_Tree.SelectedNode.ImageIndex == 5)
						{
							szModule = szDevice;
							// The tree label joins the selected node's text and the device name,
							// e.g. "COM3" and "4017P(0Ah)" give "COM3-[4017P(0Ah)]".
							szDevice = m_Tree.SelectedNode.Text + "-[" + szDevice + "]";
						}
						else
						{
							int index = System.Convert.ToInt32( m_Tree.SelectedNode.Nodes[k].Tag, System.Globalization.CultureInfo.InvariantCulture );
							adamInformation = ( AdamInformation )m_adamList[ index ];
							szModule = adamInformation.DeviceName;
							szDevice = szDevice;
						}
						
						tnDevice.Text				= szDevice;
						tnDevice.ImageIndex			= m_Tree.SelectedNode.Nodes[k].ImageIndex;
						tnDevice.SelectedImageIndex	= m_Tree.SelectedNode.Nodes[k].SelectedImageIndex;
						// Copying the Tag keeps the group node pointing at the same m_adamList
						// entry as its source node.
						tnDevice.Tag				= m_Tree.SelectedNode.Nodes[k].Tag;
						tnGroup.Nodes.Add(tnDevice);

						string	szType		= "";
						string	szAdamType	= null;
						string	szIP		= "0";
						string	szProtocol	= "ADVANTECH";
						if(m_Tree.SelectedNode.ImageIndex == 5)
						{
							// The part before "(" is the model, e.g. "4017P(0Ah)" gives "4017P"; a
							// name without "(" makes Substring throw.
							szType	= szModule.Substring(0, szModule.IndexOf("("));
								
							//ADAM-4000 or ADAM-5000/485
							if(szType.IndexOf("4") == 0)
							{
								szAdamType	= "Adam4000";
								// Models starting with "4" map to "ADAM-" plus the model, except
								// the three P models, which map to a "+" suffix, e.g. "4017P"
								// gives "ADAM-4017+".
								if(szType == "4017P" || szType == "4018P" || szType == "4019P")
								{	if(szType == "4017P")	szModuleType= "ADAM-4017+";
									if(szType == "4018P")	szModuleType= "ADAM-4018+";
									if(szType == "4019P")	szModuleType= "ADAM-4019+";
								}
								else
								{	szModuleType	= "ADAM-" + szType;
								}
							}
							else if(szType.IndexOf("5000") == 0)
							{
								szAdamType	= "Adam5000";
								szModuleType	= "ADAM-5000/485";
							}
							else
							{
								szAdamType	= "Apax5000";
								szModuleType	= "APAX-" + szType;
							}

							//get the address
							szType= szModule.Substring(szModule.IndexOf("(") + 1, szModule.IndexOf(")") - szModule.IndexOf("(") - 1);
							if(szType == "*")	szType="0";
							else				szType=szType.Remove(szType.Length-1);
							int	iAddress	= Convert.ToInt32(szType, 16);
							string szAddress= iAddress.ToString();

							//get the comport
							szType	=	m_Tree.SelectedNode.Text;
							// Drops the first three characters of the selected node's text, e.g.
							// "COM3" gives "3" for the ComPort column.
							szType	=	szType.Substring(3);
							// The protocol follows the device node's image index: 15 or 21 give
							// MODBUS, 13 or 19 give ADVANTECH-CS, and any other gives ADVANTECH.
							if(tnDevice.ImageIndex == 15)
							{	szProtocol		= "MODBUS";
							}
							else if(tnDevice.ImageIndex == 21)
							{	
								szProtocol		= "MODBUS";
							}
							else if(tnDevice.ImageIndex == 13 || m_Tree.SelectedNode.Nodes[k].ImageIndex==19)
							{	szProtocol		= "ADVANTECH-CS";
							}
							else
							{
								szProtocol		= "ADVANTECH";
							}		
							
							// A serial row keeps IP, the first two timeouts and the password field
							// at "0", and takes timeout, scan interval and line settings from
							// m_comSet.
							System.Data.DataRow drNew = dsUserDfd.Tables[szGroup].NewRow();
							drNew[dsUserDfd.Tables[szGroup].Columns[0]]	= szAdamType;
							drNew[dsUserDfd.Tables[szGroup].Columns[1]]	= szModule;
							drNew[dsUserDfd.Tables[szGroup].Columns[2]]	= szModuleType;
							drNew[dsUserDfd.Tables[szGroup].Columns[3]]	= "0";									//IP				
							drNew[dsUserDfd.Tables[szGroup].Columns[4]]	= "0";									//timeout0
							drNew[dsUserDfd.Tables[szGroup].Columns[5]]	= "0";									//timeout1
							drNew[dsUserDfd.Tables[szGroup].Columns[6]]	= m_comSet.Timeout.ToString();			//timeout2
							drNew[dsUserDfd.Tables[szGroup].Columns[7]]	= m_comSet.ScanInterval.ToString();		//timeout3
							drNew[dsUserDfd.Tables[szGroup].Columns[8]]	= "0";									//NA
							drNew[dsUserDfd.Tables[szGroup].Columns[9]]	= szType;								//COM port
							drNew[dsUserDfd.Tables[szGroup].Columns[10]]= szAddress;							//address
							drNew[dsUserDfd.Tables[szGroup].Columns[11]]= m_comSet.Baudrate.ToString();
							drNew[dsUserDfd.Tables[szGroup].Columns[12]]= m_comSet.Parity.ToString ();
							drNew[dsUserDfd.Tables[szGroup].Columns[13]]= m_comSet.Databits.ToString ();
							drNew[dsUserDfd.Tables[szGroup].Columns[14]]= m_comSet.Stopbits.ToString ();
							drNew[dsUserDfd.Tables[szGroup].Columns[15]]= szProtocol.ToString ();				//protocol
							drNew[dsUserDfd.Tables[szGroup].Columns[16]]= "BUFFnull";							//BUFFnull
							drNew[dsUserDfd.Tables[szGroup].Columns[17]]= 0;									//NA
							dsUserDfd.Tables[szGroup].Rows.Add(drNew);
						}
						else
						{
							// Dotted IP text from the record's four address bytes, used both as
							// the row's IP and for the UDP name query.
							szIP = String.Format("{0}.{1}.{2}.{3}",
											adamInformation.IP[0], adamInformation.IP[1], adamInformation.IP[2], adamInformation.IP[3]);

							string szName;	
							// Gets a four-character model code: from the device's reply, or from
							// DeviceID as two hex bytes when the query fails or the name contains
							// "3600", e.g. DeviceID {0x60,0x50} gives "6050"; a reply starting
							// with "6018P" keeps four characters before the last one, any other
							// keeps the last four.
							if(GetModuleName(AdamType.Adam6000, szIP, out szName)==false)
							{	szName	=  adamInformation.DeviceID[0].ToString("X02") + adamInformation.DeviceID[1].ToString("X02");
							}	
							else
							{	if(szName.IndexOf("3600") >= 0)	{	szName	=  adamInformation.DeviceID[0].ToString("X02") + adamInformation.DeviceID[1].ToString("X02");}
								else
								{	if(szName.IndexOf("6018P") == 0)
									{	szName	=	szName.Substring(szName.Length-5, 4);}
									else
									{	szName	=	szName.Substring(szName.Length-4, 4);}
								}
							}

							//ADAM-3600
							if(szName.IndexOf("36") == 0)
							{	szAdamType	=	"Adam3600";
								szModuleType	=   "ADAM-3600-A1F";
							}
							else if(szName.IndexOf("50") == 0)
							{	//ADAM-5000/tcp
								// For codes starting "50", DeviceID[1] picks the type, e.g. 0x00
								// gives "ADAM-5000/TCP", 0x70 gives "APAX-5070" and 0x60 gives
								// "APAX-5060".
								if(adamInformation.DeviceID[1] == 0x00)
								{	szAdamType	=	"Adam5000Tcp";
									szModuleType	=   "ADAM-5000/TCP";
								}
								else if(adamInformation.DeviceID[1] == 0x70)	//0x70
								{	szAdamType	=	"Apax5070";
									szModuleType	=	"APAX-5070";
								}
								else 
								{	szAdamType	=	"Apax5000";
									szModuleType	=  "APAX-50" + adamInformation.DeviceID[1].ToString("X02");
								}
							}
							else if (szName.IndexOf("60") == 0)
							{	szAdamType=	"Adam6000";
								szModuleType=  "ADAM-" + szName;
								
								// A suffix is added from HardwareType: "W" for bytes 0x02,0x02, or
								// "P" when DeviceID[1] is 0x18 and the helper check on the two
								// bytes read as a short passes.
								if (adamInformation.HardwareType[0]==0x02 && adamInformation.HardwareType[1]==0x02)				// IO-W
								{	szModuleType += "W";
								}
								else if (adamInformation.DeviceID[1]==0x18 && UtClass.IsM4AdamHwardware(System.BitConverter.ToInt16(adamInformation.HardwareType,0)))	// IO-Plus
                                {   szModuleType += "P";
								}
							}
							//WISE-4000/LAN
							else if(szName.IndexOf("6A") == 0)
							{	szAdamType	=	"Wise4000L";	
								// The WISE branches build the type from DeviceID[1] in hex, e.g.
								// 0x12 gives "WISE-4012" plus "/LAN" or "E" as the code's prefix
								// selects.
								szModuleType	=   "WISE-40" + adamInformation.DeviceID[1].ToString("X02") + "/LAN";
							}
							//WISE-4000
							else if (szName.IndexOf("6B") == 0)
							{	szAdamType	=	"Wise4000";	
								szModuleType	=   "WISE-40" + adamInformation.DeviceID[1].ToString("X02");
							}
							//WISE-4000E
							else if(szName.IndexOf("6C") == 0)
							{	szAdamType	=	"Wise4000E";	
								szModuleType	=   "WISE-40" + adamInformation.DeviceID[1].ToString("X02") + "E";
							}
							//ADAM-6300
							else if(szName.IndexOf("63") == 0)
							{	szAdamType	=	"Adam6300";	
								szModuleType	=   "ADAM-" + szName;
							}
							//ADAM-6200
							else
							{	szAdamType	=	"Adam6200";	
								szModuleType	=   "ADAM-" + szName;

								// HardwareType chooses the suffix, or switches to the AMAT type;
								// any other pair gets "MB".
								if(adamInformation.HardwareType[0]==0x45  &&  adamInformation.HardwareType[1]==0x49)	// high speed ethernet
								{	szModuleType += "EI";																	// EI
								}
								else if(adamInformation.HardwareType[0]==0x50 && adamInformation.HardwareType[1]==0x41)	// IO-PN
								{	szModuleType += "PN";
								}
								else if(adamInformation.HardwareType[0]==0xc1 && adamInformation.HardwareType[1]==0x00)	// AMAT
								{	szAdamType = "Amat6200";
									szModuleType   = "AMAT-" + szName;
								}
								else
								{	szModuleType += "MB";																	// others
								}
							}
							System.Data.DataRow drNew = dsUserDfd.Tables[szGroup].NewRow();
							drNew[dsUserDfd.Tables[szGroup].Columns[0]]	= szAdamType.ToString();								//type
							drNew[dsUserDfd.Tables[szGroup].Columns[1]]	= szModule;												//title
							drNew[dsUserDfd.Tables[szGroup].Columns[2]]	= szModuleType;											//module type
							drNew[dsUserDfd.Tables[szGroup].Columns[3]]	= szIP;													//IP
							drNew[dsUserDfd.Tables[szGroup].Columns[4]]	= m_iTimeout[0].ToString();								//timeout 0
							drNew[dsUserDfd.Tables[szGroup].Columns[5]]	= m_iTimeout[1].ToString();								//timeout 1
							drNew[dsUserDfd.Tables[szGroup].Columns[6]]	= m_iTimeout[2].ToString();								//timeout 2
							drNew[dsUserDfd.Tables[szGroup].Columns[7]]	= m_iTimeout[3].ToString();								//timeout 3
							drNew[dsUserDfd.Tables[szGroup].Columns[8]]	= adamInformation.Password;								//password
							drNew[dsUserDfd.Tables[szGroup].Columns[9]]	= "0";													//comport
							drNew[dsUserDfd.Tables[szGroup].Columns[10]]= "0";													//address
							drNew[dsUserDfd.Tables[szGroup].Columns[11]]= "0";
							drNew[dsUserDfd.Tables[szGroup].Columns[12]]= "0";
							drNew[dsUserDfd.Tables[szGroup].Columns[13]]= "0";
							drNew[dsUserDfd.Tables[szGroup].Columns[14]]= "0";											
							drNew[dsUserDfd.Tables[szGroup].Columns[15]]= "TCP";												//protocol
							drNew[dsUserDfd.Tables[szGroup].Columns[16]]= "BUFFnull";												//buffer
							
							// Columns from index 17 on are set inside the try; if an assignment
							// throws, the rest are skipped and the row is still added with the
							// columns set so far.
							try
							{	drNew[dsUserDfd.Tables[szGroup].Columns[17]]= 0;										//AccountType
								drNew[dsUserDfd.Tables[szGroup].Columns[18]]= adamInformation.Subnet[0].ToString() + "." + 
														adamInformation.Subnet[1].ToString() + "." + 
														adamInformation.Subnet[2].ToString() + "." + 
														adamInformation.Subnet[3].ToString();							//Submask IP
								drNew[dsUserDfd.Tables[szGroup].Columns[19]]= adamInformation.Gateway[0].ToString() + "." + 
														adamInformation.Gateway[1].ToString() + "." + 
														adamInformation.Gateway[2].ToString() + "." + 
														adamInformation.Gateway[3].ToString();							//Gateway IP
								drNew[dsUserDfd.Tables[szGroup].Columns[20]]= adamInformation.Mac[0].ToString() + ":" + 
														adamInformation.Mac[1].ToString() + ":" + 
														adamInformation.Mac[2].ToString() + ":" + 
														adamInformation.Mac[3].ToString() + ":" + 
														adamInformation.Mac[4].ToString() + ":" + 
														adamInformation.Mac[5].ToString();								//MAC
								drNew[dsUserDfd.Tables[szGroup].Columns[21]]= adamInformation.ModuleStatus[0].ToString("X02") + 
														adamInformation.ModuleStatus[1].ToString("X02");				//Status
								// The four version bytes are packed big-end first, e.g. {1,2,3,4}
								// gives 0x01020304, stored as 16909060.
								drNew[dsUserDfd.Tables[szGroup].Columns[22]]= adamInformation.FwVer[0]*0x1000000 +
														adamInformation.FwVer[1]*0x10000 +
														adamInformation.FwVer[2]*0x100 +
														adamInformation.FwVer[3];										//F/W version
								drNew[dsUserDfd.Tables[szGroup].Columns[23]]= adamInformation.DeviceName;				//Device name
								drNew[dsUserDfd.Tables[szGroup].Columns[24]]= adamInformation.Description;				//Device description.
								drNew[dsUserDfd.Tables[szGroup].Columns[25]]= adamInformation.PortNumber.ToString();	//Port Number
							}
							catch
							{
							}
							dsUserDfd.Tables[szGroup].Rows.Add(drNew);
						}
						break;
					}
				}
			}
			// The tree update started before the loop ends here, after all nodes are added.
			m_Tree.Nodes[2].Expand();
			m_Tree.EndUpdate();
			// Counts every name in the selected list, whether or not a matching source node was
			// found.
			m_addNum=listBoxSelected.Items.Count;

			this.Close();
		}
		
		/// <summary>
		/// Opens a UDP connection to the given address with the first three timeouts and asks for
		/// the module name; any exception gives false, and o_szName stays empty unless the query
		/// fills it.
		/// </summary>
		private bool GetModuleName(AdamType i_AdamType, string i_szIp, out string o_szName)
		{
			bool bResult		= false;
			o_szName			= string.Empty;

			try
			{	// initial adam socket
				m_adamUDP = new AdamSocket();
				m_adamUDP.SetTimeout(m_iTimeout[0],m_iTimeout[1],m_iTimeout[2]);
				m_adamUDP.Connect(i_AdamType, i_szIp, ProtocolType.Udp);

				// get module name
				bResult	=m_adamUDP.Configuration().GetModuleName(out o_szName);
			}
			catch
			{	bResult	= false;
			}
			finally
			{	m_adamUDP.Disconnect();
			}
			return bResult;
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			AddDevicesOK();
		}

		/// <summary>
		/// These two handlers keep only the input that matches the checked mode enabled.
		/// </summary>
		private void radioBtnExist_CheckedChanged(object sender, System.EventArgs e)
		{
			txtNewGroup.Enabled	= false;
			cbxExistedGroup.Enabled= true;
		}

		private void radioBtnNew_CheckedChanged(object sender, System.EventArgs e)
		{
			txtNewGroup.Enabled = true;
			cbxExistedGroup.Enabled= false;
		}

		private void radioBtnExist_Click(object sender, System.EventArgs e)
		{
			// Clicking the existing-group option with no groups shows a message and switches back
			// to the new-group mode.
			if (cbxExistedGroup.Items.Count<=0)
			{	MessageBox.Show("There is no existing group!\n You have to create a new one.");
				radioBtnNew.Checked=true;
			}
		}

		private void radioBtnNew_Click(object sender, System.EventArgs e)
		{
			//auto generate the new group name
			int iCounter=0;
			// Same unique-name search as in Load, started from the current text, so a name the
			// user typed is kept when it is free.
			while(dsUserDfd.Tables[txtNewGroup.Text]!=null)
			{	iCounter++;
				txtNewGroup.Text = "NewGroup" + iCounter.ToString();
			}
		}

		private void btnAddDeviceAll_Click(object sender, System.EventArgs e)
		{
			// Copies every source name in order, then clears the source list; the reverse handler
			// below does the same the other way.
			int iCount = listBoxSource.Items.Count;
			for (int j=0; j<iCount; j++)
				{	listBoxSelected.Items.Add(listBoxSource.Items[j].ToString());
				}
			listBoxSource.Items.Clear();
		}

		private void btnRemoveDeviceAll_Click(object sender, System.EventArgs e)
		{
			int iCount = listBoxSelected.Items.Count;
			for (int j=0; j<iCount; j++)
				{	listBoxSource.Items.Add(listBoxSelected.Items[j].ToString());
				}
			listBoxSelected.Items.Clear();
		}
	}
}
