/*
 * Modal dialog that lets the user pick a target config file index from 0 to maxConfigCount - 1. It
 * starts on the current index, or on 0 when the current index is out of range. Clicking Update
 * sets IsUpdated and closes the dialog. The caller then reads IsUpdated and
 * SelectedConfigFileIndex.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Advantech.AmaxForm.ConfigPages.ModbusMapping.FlexibleMode
{
    public class FormMultiCfgTargetFileIndex : Form
    {
        private IContainer components;
        private ComboBox cboActiveConfigFileIndex;
        private Label labelActiveFileIndex;
        private Button btnUpdate;
        private Label label1;

        /// <summary>
        /// The items are the numbers 0 to n-1 in order, so the selected position equals the file
        /// index.
        /// </summary>
        public int SelectedConfigFileIndex { get { return cboActiveConfigFileIndex.SelectedIndex; } }
        public bool IsUpdated { get; private set; }

        public FormMultiCfgTargetFileIndex(int maxConfigCount, int currentFileIndex)
        {
            InitializeComponent();
            StartPosition = FormStartPosition.CenterParent;
            InitActiveFileIndexList(maxConfigCount, currentFileIndex);

        }
        /// <summary>
        /// Clearing removes the two placeholder items added by InitializeComponent. maxConfigCount
        /// must be at least 1, because SelectedIndex 0 cannot be set on an empty list.
        /// </summary>
        private void InitActiveFileIndexList(int maxConfigCount, int currentFileIndex) {
            cboActiveConfigFileIndex.Items.Clear();
            for (int i = 0; i < maxConfigCount; i++)
                cboActiveConfigFileIndex.Items.Add(i.ToString());
            if (currentFileIndex >= 0 && currentFileIndex < maxConfigCount)
                cboActiveConfigFileIndex.SelectedIndex = currentFileIndex;
            else
                cboActiveConfigFileIndex.SelectedIndex = 0;
        }


        private void btnUpdate_Click(object sender, EventArgs e)
        {
            // Closing the dialog any other way leaves IsUpdated false, which lets the caller tell
            // a cancel from an update.
            IsUpdated = true;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.cboActiveConfigFileIndex = new ComboBox();
            this.labelActiveFileIndex = new Label();
            this.btnUpdate = new Button();
            this.label1 = new Label();
            this.SuspendLayout();
            // 
            // cboActiveConfigFileIndex
            // 
            this.cboActiveConfigFileIndex.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboActiveConfigFileIndex.Font = new Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cboActiveConfigFileIndex.FormattingEnabled = true;
            this.cboActiveConfigFileIndex.Items.AddRange(new object[] {
            "Auto-remapping",
            "Multi-config file"});
            this.cboActiveConfigFileIndex.Location = new Point(112, 69);
            this.cboActiveConfigFileIndex.Name = "cboActiveConfigFileIndex";
            this.cboActiveConfigFileIndex.Size = new Size(96, 22);
            this.cboActiveConfigFileIndex.TabIndex = 34;
            // 
            // labelActiveFileIndex
            // 
            this.labelActiveFileIndex.AutoSize = true;
            this.labelActiveFileIndex.Font = new Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.labelActiveFileIndex.Location = new Point(18, 72);
            this.labelActiveFileIndex.Name = "labelActiveFileIndex";
            this.labelActiveFileIndex.Size = new Size(88, 14);
            this.labelActiveFileIndex.TabIndex = 33;
            this.labelActiveFileIndex.Text = "Target File Index:";
            // 
            // btnUpdate
            // 
            this.btnUpdate.Font = new Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnUpdate.Location = new Point(253, 68);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new Size(81, 23);
            this.btnUpdate.TabIndex = 35;
            this.btnUpdate.Text = "Update";
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Click += new EventHandler(this.btnUpdate_Click);
            // 
            // label1
            // 
            this.label1.Font = new Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new Point(21, 13);
            this.label1.Name = "label1";
            this.label1.Size = new Size(313, 52);
            this.label1.TabIndex = 36;
            this.label1.Text = "Click \"Update\" to apply settings to the indexed Target Config File. The device will automatically select the first matching topology configuration, beginning from index 0.";
            // 
            // FormMultiCfgTargetFileIndex
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(346, 103);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.cboActiveConfigFileIndex);
            this.Controls.Add(this.labelActiveFileIndex);
            this.Name = "FormMultiCfgTargetFileIndex";
            this.Text = "Update Topology";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
