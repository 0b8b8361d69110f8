namespace Advantech.AdamForm.Adam200.Adam217PN
{
    partial class Overall
    {
        /// <summary> 
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tayoutPanelOverall;
        private System.Windows.Forms.Panel panelLeft;
        private System.Windows.Forms.Panel panelRight;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ListBox listBoxDiagStatus;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel_left;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel_Right;

        /// <summary> 
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置受控資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 元件設計工具產生的程式碼

        /// <summary> 
        /// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.tayoutPanelOverall = new System.Windows.Forms.TableLayoutPanel();
            this.panelRight = new System.Windows.Forms.Panel();
            this.flowLayoutPanel_Right = new System.Windows.Forms.FlowLayoutPanel();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.flowLayoutPanel_left = new System.Windows.Forms.FlowLayoutPanel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.listBoxDiagStatus = new System.Windows.Forms.ListBox();
            this.tayoutPanelOverall.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.panelLeft.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tayoutPanelOverall
            // 
            this.tayoutPanelOverall.ColumnCount = 3;
            this.tayoutPanelOverall.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tayoutPanelOverall.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tayoutPanelOverall.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 172F));
            this.tayoutPanelOverall.Controls.Add(this.panelRight, 1, 0);
            this.tayoutPanelOverall.Controls.Add(this.panelLeft, 0, 0);
            this.tayoutPanelOverall.Controls.Add(this.groupBox1, 2, 0);
            this.tayoutPanelOverall.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tayoutPanelOverall.Location = new System.Drawing.Point(0, 0);
            this.tayoutPanelOverall.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tayoutPanelOverall.Name = "tayoutPanelOverall";
            this.tayoutPanelOverall.RowCount = 1;
            this.tayoutPanelOverall.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tayoutPanelOverall.Size = new System.Drawing.Size(582, 363);
            this.tayoutPanelOverall.TabIndex = 0;
            // 
            // panelRight
            // 
            this.panelRight.BackColor = System.Drawing.Color.SkyBlue;
            this.panelRight.Controls.Add(this.flowLayoutPanel_Right);
            this.panelRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelRight.Location = new System.Drawing.Point(208, 4);
            this.panelRight.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(199, 355);
            this.panelRight.TabIndex = 2;
            // 
            // flowLayoutPanel_Right
            // 
            this.flowLayoutPanel_Right.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.flowLayoutPanel_Right.Location = new System.Drawing.Point(14, 2);
            this.flowLayoutPanel_Right.Name = "flowLayoutPanel_Right";
            this.flowLayoutPanel_Right.Size = new System.Drawing.Size(171, 350);
            this.flowLayoutPanel_Right.TabIndex = 1;
            // 
            // panelLeft
            // 
            this.panelLeft.BackColor = System.Drawing.Color.SkyBlue;
            this.panelLeft.Controls.Add(this.flowLayoutPanel_left);
            this.panelLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelLeft.Location = new System.Drawing.Point(3, 4);
            this.panelLeft.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(199, 355);
            this.panelLeft.TabIndex = 1;
            // 
            // flowLayoutPanel_left
            // 
            this.flowLayoutPanel_left.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.flowLayoutPanel_left.Location = new System.Drawing.Point(14, 3);
            this.flowLayoutPanel_left.Name = "flowLayoutPanel_left";
            this.flowLayoutPanel_left.Size = new System.Drawing.Size(171, 348);
            this.flowLayoutPanel_left.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.listBoxDiagStatus);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(413, 4);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox1.Size = new System.Drawing.Size(166, 355);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Diagnostics";
            // 
            // listBoxDiagStatus
            // 
            this.listBoxDiagStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxDiagStatus.FormattingEnabled = true;
            this.listBoxDiagStatus.ItemHeight = 14;
            this.listBoxDiagStatus.Location = new System.Drawing.Point(3, 17);
            this.listBoxDiagStatus.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.listBoxDiagStatus.Name = "listBoxDiagStatus";
            this.listBoxDiagStatus.Size = new System.Drawing.Size(160, 334);
            this.listBoxDiagStatus.TabIndex = 3;
            // 
            // Overall
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tayoutPanelOverall);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "Overall";
            this.Size = new System.Drawing.Size(582, 363);
            this.tayoutPanelOverall.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            this.panelLeft.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
