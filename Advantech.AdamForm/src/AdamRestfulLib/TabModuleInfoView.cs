/*
 * Acts as the WinForms control for the module-info tab. Its properties map straight onto child
 * controls, and its three button handlers turn clicks into events. TabModuleInfoPres subscribes to
 * those events, calls the device, and writes results back through the setters. The view keeps one
 * piece of state of its own: whether locate is on, which it stores only in the locate button
 * caption.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Advantech.AdamForm.AdamRestfulLib
{
    /// <summary>
    /// Passive view for the module-info tab. It only raises events and exposes control state. All
    /// device calls and permission checks are made by the presenter that subscribes.
    /// </summary>
    public class TabModuleInfoView : UserControl
    {
        #region Events

        /// <summary>
        /// The argument is the requested state, true to turn locate on. TabModuleInfoPres sends it
        /// as EnLocate 1 or 0 and returns false on failure or an expired session.
        /// </summary>
        public event EventHandler_EnableLocateClicked EnableLocateClicked;
        /// <summary>
        /// Handlers get the name and description exactly as typed. This control neither trims them
        /// nor checks them with ValidateRequiredFields before raising the event.
        /// </summary>
        public event EventHandler_ApplyModuleInfoClicked ApplyModuleInfoClicked;
        /// <summary>
        /// The handler returns a bool, but BtnCopyInfoToClipboard_Click discards it.
        /// </summary>
        public event EventHandler_CopyInfoToClipboardClicked CopyInfoToClipboardClicked;
        #endregion

        /// <summary>
        /// The text box is read-only, so only code sets this. TabModuleInfoPres writes "Unknown"
        /// when reading the profile fails.
        /// </summary>
        public string FirmwareVersion
        {
            get => txtFwVersion.Text;
            set => txtFwVersion.Text = value;
        }

        public string DeviceName
        {
            get => txtName.Text;
            set => txtName.Text = value;
        }
        public string DeviceDescription
        {
            get => txtDescription.Text;
            set => txtDescription.Text = value;
        }
        /// <summary>
        /// The picture box centers the image without scaling it. TabModuleInfoPres builds a square
        /// bitmap as tall as the box; at the designer size of 122 by 76 that bitmap is 76 by 76, so
        /// it fits inside the width.
        /// </summary>
        public Image QrCodeImage
        {
            get => picBoxQrCodeImg.Image;
            set => picBoxQrCodeImg.Image = value;
        }
        public bool LocateButtonEnabled
        {
            // Write-only. It drives the same button as LocateUiEnabled, so whichever is set last
            // wins.
            set => btnEnableLocate.Enabled = value;
        }
        public bool ApplyButtonEnabled
        {
            // Write-only. It drives the same button as ApplyModuleInfoEnabled, so whichever is set
            // last wins.
            set => btnApplyModule.Enabled = value;
        }
        public bool CopyInfoButtonEnabled
        {
            get => btnCopyInfoToClipboard.Enabled;
            set => btnCopyInfoToClipboard.Enabled = value;
        }
        public bool LocateFunctionVisible
        {
            get => panelLocateFunction.Visible;
            set => panelLocateFunction.Visible = value;
        }
        /// <summary>
        /// TabModuleInfoPres sets this to true only for an Admin session.
        /// </summary>
        public bool ApplyModuleInfoEnabled
        {
            set => btnApplyModule.Enabled = value;
        }
        /// <summary>
        /// Also set by TabModuleInfoPres from the Admin check. The locate button starts with the
        /// designer caption "Enable", so the shown state begins as off whatever the device reports.
        /// </summary>
        public bool LocateUiEnabled
        {
            set
            {
                btnEnableLocate.Enabled = value;
            }
        }
        #region Ctor

        /// <summary>
        /// Child controls exist only after this call, so no property or method may be used before
        /// it.
        /// </summary>
        public TabModuleInfoView()
        {
            InitializeComponent();
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Sub-items are added in Slot, Module, Description order to match the three column
        /// headers. Reordering them would put values under the wrong heading.
        /// </summary>
        public void AddModuleInfoToList(string slot, string module, string description)
        {
            // The constructor argument becomes the row text, which shows in the first column.
            var item = new ListViewItem(slot);
            item.SubItems.Add(module);
            item.SubItems.Add(description);
            listView1.Items.Add(item);
        }

        public void ClearModuleInfoList()
        {
            // Removes rows only. The three column headers stay.
            listView1.Items.Clear();
        }

        public ListViewItem GetSelectedModuleInfo()
        {
            // With multi-select only the first selected row is returned. When nothing is selected
            // the result is null.
            return listView1.SelectedItems.Count > 0 ? listView1.SelectedItems[0] : null;
        }

        /// <summary>
        /// A whitespace-only name counts as missing. The description is never required.
        /// </summary>
        public bool ValidateRequiredFields()
        {
            // Reads txtName through DeviceName, so it checks the current text rather than the last
            // value applied.
            return !string.IsNullOrWhiteSpace(DeviceName);
        }

        public void SetQrCodeTooltip(string tooltip)
        {
            var tip = new ToolTip();
            tip.SetToolTip(picBoxQrCodeImg, tooltip);
        }

        /// <summary>
        /// The presenter reads this to size the QR bitmap to the picture box.
        /// </summary>
        public void GetQrCodeSize(out int width, out int height)
        {
            width = picBoxQrCodeImg.Width;
            height = picBoxQrCodeImg.Height;
        }

        public void ShowMessage(bool isError, string message)
        {
            if (isError)
            {
                // Hand is the stop-sign icon, while Asterisk shows the information icon.
                MessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                MessageBox.Show(message, "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        #endregion

        #region Event Handlers

        private void BtnEnableLocate_Click(object sender, EventArgs e)
        {
            // The button caption is the only record of locate state: "Enable" means locate is off.
            // Changing the designer caption would invert this branch.
            if (btnEnableLocate.Text == "Enable")
            {
                // The caption flips only when a handler returns true. With no subscriber the
                // invoke yields null, so the caption stays.
                if (EnableLocateClicked?.Invoke(true) == true)
                {
                    btnEnableLocate.Text = "Disable";
                }
            }
            else
            {
                if (EnableLocateClicked?.Invoke(false) == true)
                {
                    btnEnableLocate.Text = "Enable";
                }
            }
        }

        private void BtnApplyModule_Click(object sender, EventArgs e)
        {
            // The wait cursor covers the handler, which runs synchronously on the UI thread.
            Cursor.Current = Cursors.WaitCursor;
            // The text is captured before raising the event, so the handler gets the values as
            // typed. The handler's result is not used here.
            var deviceName = txtName.Text;
            var deviceDesc = txtDescription.Text;

            // With no subscriber nothing is sent, but the cursor is still reset below.
            if (ApplyModuleInfoClicked != null)
            {
                ApplyModuleInfoClicked(deviceName, deviceDesc);
            }
            Cursor.Current = Cursors.Default;
        }

        private void BtnCopyInfoToClipboard_Click(object sender, EventArgs e)
        {
            CopyInfoToClipboardClicked?.Invoke();
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Child controls are disposed by base.Dispose through the Controls collection, whether or
        /// not components is set.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            tableLayoutPanel1 = new TableLayoutPanel();
            tblyPanelModuleInfo = new TableLayoutPanel();
            label1 = new Label();
            this.panelLocateFunction = new System.Windows.Forms.Panel();
            this.label68 = new System.Windows.Forms.Label();
            this.btnEnableLocate = new System.Windows.Forms.Button();
            label2 = new Label();
            label3 = new Label();
            txtName = new TextBox();
            txtDescription = new TextBox();
            this.flyFwInfoPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.txtFwVersion = new System.Windows.Forms.TextBox();
            this.btnApplyModule = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.picBoxQrCodeImg = new System.Windows.Forms.PictureBox();
            this.btnCopyInfoToClipboard = new System.Windows.Forms.Button();
            tabControlInfo = new TabControl();
            tabPage1 = new TabPage();
            listView1 = new ListView();
            columnHeader1 = new ColumnHeader();
            columnHeader2 = new ColumnHeader();
            columnHeader3 = new ColumnHeader();
            tableLayoutPanel1.SuspendLayout();
            tblyPanelModuleInfo.SuspendLayout();
            this.panelLocateFunction.SuspendLayout();
            this.flyFwInfoPanel.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxQrCodeImg)).BeginInit();
            tabControlInfo.SuspendLayout();
            tabPage1.SuspendLayout();
            SuspendLayout();

            // tableLayoutPanel1

            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Controls.Add(tblyPanelModuleInfo, 0, 0);
            tableLayoutPanel1.Controls.Add(tabControlInfo, 0, 1);
            tableLayoutPanel1.Location = new Point(8, 8);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 3;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 51.41388F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 48.58612F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 80F));
            tableLayoutPanel1.Size = new Size(663, 535);
            tableLayoutPanel1.TabIndex = 40;

            // tblyPanelModuleInfo

            tblyPanelModuleInfo.ColumnCount = 3;
            tblyPanelModuleInfo.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 109F));
            tblyPanelModuleInfo.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tblyPanelModuleInfo.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 140F));
            tblyPanelModuleInfo.Controls.Add(label1, 0, 0);
            tblyPanelModuleInfo.Controls.Add(panelLocateFunction, 2, 0);
            tblyPanelModuleInfo.Controls.Add(label2, 0, 2);
            tblyPanelModuleInfo.Controls.Add(label3, 0, 3);
            tblyPanelModuleInfo.Controls.Add(txtName, 1, 2);
            tblyPanelModuleInfo.Controls.Add(txtDescription, 1, 3);
            tblyPanelModuleInfo.Controls.Add(this.flyFwInfoPanel, 1, 0);
            tblyPanelModuleInfo.Controls.Add(btnApplyModule, 2, 2);
            tblyPanelModuleInfo.Controls.Add(this.groupBox1, 2, 3);
            tblyPanelModuleInfo.Controls.Add(this.btnCopyInfoToClipboard, 2, 1);
            tblyPanelModuleInfo.Dock = DockStyle.Fill;
            tblyPanelModuleInfo.Location = new Point(3, 3);
            tblyPanelModuleInfo.Name = "tblyPanelModuleInfo";
            tblyPanelModuleInfo.RowCount = 4;
            tblyPanelModuleInfo.RowStyles.Add(new RowStyle(SizeType.Absolute, 33F));
            tblyPanelModuleInfo.RowStyles.Add(new RowStyle(SizeType.Absolute, 27F));
            tblyPanelModuleInfo.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            tblyPanelModuleInfo.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tblyPanelModuleInfo.Size = new Size(657, 227);
            tblyPanelModuleInfo.TabIndex = 0;

            // label1

            label1.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            label1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label1.Location = new System.Drawing.Point(3, 4);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(103, 24);
            label1.TabIndex = 6;
            label1.Text = "Firmware Version:";

            // panelLocateFunction

            this.panelLocateFunction.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            this.panelLocateFunction.Controls.Add(this.label68);
            this.panelLocateFunction.Controls.Add(this.btnEnableLocate);
            this.panelLocateFunction.Location = new System.Drawing.Point(520, 4);
            this.panelLocateFunction.Name = "panelLocateFunction";
            this.panelLocateFunction.Size = new System.Drawing.Size(134, 24);
            this.panelLocateFunction.TabIndex = 6;

            // label68

            this.label68.AutoSize = true;
            this.label68.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label68.Location = new System.Drawing.Point(14, 6);
            this.label68.Name = "label68";
            this.label68.Size = new System.Drawing.Size(40, 14);
            this.label68.TabIndex = 3;
            this.label68.Text = "Locate";

            // btnEnableLocate

            this.btnEnableLocate.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnEnableLocate.Location = new System.Drawing.Point(58, 2);
            this.btnEnableLocate.Name = "btnEnableLocate";
            this.btnEnableLocate.Size = new System.Drawing.Size(75, 23);
            this.btnEnableLocate.TabIndex = 4;
            this.btnEnableLocate.Text = "Enable";
            this.btnEnableLocate.UseVisualStyleBackColor = true;
            this.btnEnableLocate.Click += new System.EventHandler(this.BtnEnableLocate_Click);

            // label2

            label2.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            label2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label2.Location = new System.Drawing.Point(3, 65);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(103, 24);
            label2.TabIndex = 4;
            label2.Text = "Device Name:";

            // label3

            label3.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            label3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label3.Location = new System.Drawing.Point(3, 95);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(103, 24);
            label3.TabIndex = 3;
            label3.Text = "Device Description:";

            // txtName

            txtName.Anchor = (AnchorStyles.Right);
            txtName.Location = new System.Drawing.Point(112, 66);
            txtName.MaxLength = 64;
            txtName.Name = "txtName";
            txtName.Size = new System.Drawing.Size(402, 22);
            txtName.TabIndex = 3;

            // txtDescription

            txtDescription.Dock = DockStyle.Fill;
            txtDescription.Location = new System.Drawing.Point(112, 98);
            txtDescription.MaxLength = 128;
            txtDescription.Multiline = true;
            txtDescription.Name = "txtDescription";
            txtDescription.Size = new System.Drawing.Size(402, 126);
            txtDescription.TabIndex = 4;

            // flyFwInfoPanel

            this.flyFwInfoPanel.Controls.Add(this.txtFwVersion);
            this.flyFwInfoPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flyFwInfoPanel.Location = new System.Drawing.Point(112, 3);
            this.flyFwInfoPanel.Name = "flyFwInfoPanel";
            this.flyFwInfoPanel.Size = new System.Drawing.Size(402, 27);
            this.flyFwInfoPanel.TabIndex = 10;

            // txtFwVersion

            this.txtFwVersion.Location = new System.Drawing.Point(3, 3);
            this.txtFwVersion.Name = "txtFwVersion";
            this.txtFwVersion.ReadOnly = true;
            this.txtFwVersion.Size = new System.Drawing.Size(110, 22);
            this.txtFwVersion.TabIndex = 2;

            // btnApplyModule

            btnApplyModule.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            btnApplyModule.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            btnApplyModule.Location = new System.Drawing.Point(520, 66);
            btnApplyModule.Name = "btnApplyModule";
            btnApplyModule.Size = new System.Drawing.Size(134, 22);
            btnApplyModule.TabIndex = 5;
            btnApplyModule.Text = "Apply";
            btnApplyModule.Click += new System.EventHandler(BtnApplyModule_Click);

            // groupBox1

            this.groupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBox1.Controls.Add(this.picBoxQrCodeImg);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.Location = new System.Drawing.Point(520, 98);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(134, 126);
            this.groupBox1.TabIndex = 11;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "     ADAM Web Page";

            // picBoxQrCodeImg

            this.picBoxQrCodeImg.BackColor = System.Drawing.Color.Transparent;
            this.picBoxQrCodeImg.Location = new System.Drawing.Point(6, 15);
            this.picBoxQrCodeImg.Name = "picBoxQrCodeImg";
            this.picBoxQrCodeImg.Size = new System.Drawing.Size(122, 76);
            this.picBoxQrCodeImg.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picBoxQrCodeImg.TabIndex = 11;
            this.picBoxQrCodeImg.TabStop = false;

            // btnCopyInfoToClipboard

            this.btnCopyInfoToClipboard.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCopyInfoToClipboard.Location = new System.Drawing.Point(520, 36);
            this.btnCopyInfoToClipboard.Name = "btnCopyInfoToClipboard";
            this.btnCopyInfoToClipboard.Size = new System.Drawing.Size(134, 21);
            this.btnCopyInfoToClipboard.TabIndex = 12;
            this.btnCopyInfoToClipboard.Text = "Copy Info to Clipboard";
            this.btnCopyInfoToClipboard.UseVisualStyleBackColor = true;
            this.btnCopyInfoToClipboard.Click += new System.EventHandler(this.BtnCopyInfoToClipboard_Click);

            // tabControlInfo

            tabControlInfo.Controls.Add(tabPage1);
            tabControlInfo.Dock = DockStyle.Fill;
            tabControlInfo.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            tabControlInfo.Location = new System.Drawing.Point(3, 236);
            tabControlInfo.Name = "tabControlInfo";
            tabControlInfo.SelectedIndex = 0;
            tabControlInfo.Size = new System.Drawing.Size(657, 215);
            tabControlInfo.TabIndex = 6;

            // tabPage1

            tabPage1.Controls.Add(listView1);
            tabPage1.Location = new System.Drawing.Point(4, 23);
            tabPage1.Name = "tabPage1";
            tabPage1.Size = new System.Drawing.Size(649, 188);
            tabPage1.TabIndex = 0;
            tabPage1.Text = "Description";

            // listView1

            listView1.Columns.AddRange(new ColumnHeader[] { columnHeader1, columnHeader2, columnHeader3 });
            listView1.Dock = DockStyle.Fill;
            listView1.FullRowSelect = true;
            listView1.HideSelection = false;
            listView1.Location = new System.Drawing.Point(0, 0);
            listView1.Name = "listView1";
            listView1.Size = new System.Drawing.Size(649, 188);
            listView1.TabIndex = 7;
            listView1.UseCompatibleStateImageBehavior = false;
            listView1.View = System.Windows.Forms.View.Details;

            // columnHeader1

            columnHeader1.Text = "Slot";
            columnHeader1.Width = 50;

            // columnHeader2

            columnHeader2.Text = "Module";
            columnHeader2.Width = 110;

            // columnHeader3

            columnHeader3.Text = "Description";
            columnHeader3.Width = 300;

            // TabModuleInfoView

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(tableLayoutPanel1);
            this.Name = "TabModuleInfoView";
            this.Size = new System.Drawing.Size(677, 547);
            tableLayoutPanel1.ResumeLayout(false);
            tblyPanelModuleInfo.ResumeLayout(false);
            tblyPanelModuleInfo.PerformLayout();
            this.panelLocateFunction.ResumeLayout(false);
            this.panelLocateFunction.PerformLayout();
            this.flyFwInfoPanel.ResumeLayout(false);
            this.flyFwInfoPanel.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picBoxQrCodeImg)).EndInit();
            tabControlInfo.ResumeLayout(false);
            tabPage1.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion

        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tblyPanelModuleInfo;
        private Label label1;
        private System.Windows.Forms.Panel panelLocateFunction;
        private System.Windows.Forms.Label label68;
        /// <summary>
        /// Its Text doubles as the locate state that BtnEnableLocate_Click tests.
        /// </summary>
        private System.Windows.Forms.Button btnEnableLocate;
        private Label label2;
        private Label label3;
        /// <summary>
        /// MaxLength 64 caps what the apply handler can send as devName. txtDescription caps
        /// devDesc at 128.
        /// </summary>
        private TextBox txtName;
        private TextBox txtDescription;
        private System.Windows.Forms.FlowLayoutPanel flyFwInfoPanel;
        private TextBox txtFwVersion;
        private System.Windows.Forms.Button btnApplyModule;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.PictureBox picBoxQrCodeImg;
        private System.Windows.Forms.Button btnCopyInfoToClipboard;
        private TabControl tabControlInfo;
        private TabPage tabPage1;
        /// <summary>
        /// Uses the Details view with FullRowSelect. GetSelectedModuleInfo returns the whole row,
        /// and its sub-items follow the Slot, Module, Description order.
        /// </summary>
        private ListView listView1;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        #endregion
    }
}
