using Advantech.Adam; using System;

namespace Advantech.AdamForm
{
    public partial class FormMemoryRecord : System.Windows.Forms.Form
    {
        private AdamCom adamCom;
        private int m_iAddr;
        private int m_iMax;
        private int m_iCount;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.ListView m_listView;
        private int m_iRecordMode;
        private int m_iStdCnt;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.Button btnCancel;
        private int m_iEvtCnt;

        public FormMemoryRecord(ref AdamCom adamCom, ref System.Windows.Forms.ListView listView, int i_iAddr, string i_szTitle, int iRecordMode, int iStdCnt, int iEvtCnt)
        {
            this.adamCom = adamCom;
            InitializeComponent();

            m_iAddr = i_iAddr;
            this.Text = i_szTitle;
            m_listView = listView;
            m_iRecordMode = iRecordMode;
            m_iStdCnt = iStdCnt;
            m_iEvtCnt = iEvtCnt;
            textBox1.Text = m_iStdCnt.ToString();
            textBox2.Text = m_iEvtCnt.ToString();
            m_CloseFlag = false;
            AutoGetRecord();
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                } // end if
            } // end if
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMemoryRecord));
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(8, 79);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(400, 33);
            this.progressBar1.TabIndex = 6;
            // 
            // timer1
            // 
            this.timer1.Interval = 10;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.textBox1);
            this.panel1.Controls.Add(this.label20);
            this.panel1.Controls.Add(this.label19);
            this.panel1.Controls.Add(this.textBox2);
            this.panel1.Location = new System.Drawing.Point(8, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(320, 72);
            this.panel1.TabIndex = 12;
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(136, 8);
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(144, 20);
            this.textBox1.TabIndex = 6;
            // 
            // label20
            // 
            this.label20.Location = new System.Drawing.Point(16, 40);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(112, 24);
            this.label20.TabIndex = 4;
            this.label20.Text = "Event record:";
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(16, 8);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(112, 24);
            this.label19.TabIndex = 5;
            this.label19.Text = "Standard record:";
            // 
            // textBox2
            // 
            this.textBox2.Location = new System.Drawing.Point(136, 40);
            this.textBox2.Name = "textBox2";
            this.textBox2.ReadOnly = true;
            this.textBox2.Size = new System.Drawing.Size(144, 20);
            this.textBox2.TabIndex = 6;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(344, 40);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(64, 24);
            this.btnCancel.TabIndex = 13;
            this.btnCancel.Text = "Done";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // FormMemoryRecord
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(416, 128);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.progressBar1);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormMemoryRecord";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FormMemoryRecord";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormMemoryRecord_Closing);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion Windows Form Designer generated code

        private void timer1_Tick(object sender, System.EventArgs e)
        {
            timer1.Enabled = false;
            if (m_CloseFlag == true)
            {
                System.Windows.Forms.MessageBox.Show("Get record done!", "Information");
                this.Close();
                return;
            } // end if
            if (m_iCount < m_iMax)
            {
                int m_iAddTmp;
                if (m_iRecordMode == 0 || m_iRecordMode == 1)
                {
                    m_iAddTmp = m_iCount;
                    if (AddMemRecordData(m_iAddTmp) == true)
                    {
                        timer1.Enabled = true;
                    } // end if
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("Get record failed!", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                        this.Close();
                    } // end else
                } // end if
                else
                {
                    if (m_iCount < m_iStdCnt)
                    {
                        m_iAddTmp = m_iCount;
                        if (AddMemRecordData(m_iAddTmp) == true)
                        {
                            timer1.Enabled = true;
                        } // end if
                        else
                        {
                            System.Windows.Forms.MessageBox.Show("Get record failed!", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                            this.Close();
                        } // end else
                    } // end if
                    else
                    {
                        m_iAddTmp = 5000 + m_iCount - m_iStdCnt;
                        if (AddMemRecordData(m_iAddTmp) == true)
                        {
                            timer1.Enabled = true;
                        } // end if
                        else
                        {
                            System.Windows.Forms.MessageBox.Show("Get record failed!", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                            this.Close();
                        } // end else
                    } // end else (m_iCount >= m_iStdCnt)
                } // end else (m_iRecordMode == 0 || m_iRecordMode == 1)
            } // end if
            else
            {
                System.Windows.Forms.MessageBox.Show("Get record done!", "Information");
                this.Close();
            } // end else
        }

        private void FormMemoryRecord_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            timer1.Enabled = false;
            m_listView.EndUpdate();
        }

        private void btnGetRecord_Click(object sender, System.EventArgs e)
        {
        }

        private void AutoGetRecord()
        {
            m_iMax = m_iStdCnt + m_iEvtCnt;
            m_iCount = 0;
            m_listView.Items.Clear();
            m_listView.BeginUpdate();
            timer1.Enabled = true;
        }

        private bool AddMemRecordData(int iIdx)
        {
            int wTagCount;
            float fValue;
            long iTimeStamp;

            if (adamCom.AnalogInput(m_iAddr).GetMemRecordData(iIdx, out wTagCount, out fValue, out iTimeStamp) == true)
            {
                m_listView.Items.Add(new System.Windows.Forms.ListViewItem(iIdx.ToString("0000")));
                m_listView.Items[m_iCount].SubItems.Add(wTagCount.ToString());
                m_listView.Items[m_iCount].SubItems.Add(fValue.ToString());
                m_listView.Items[m_iCount].SubItems.Add(iTimeStamp.ToString());

                m_iCount++;
                progressBar1.Value = m_iCount * 100 / m_iMax;
                return true;
            }
            return false;
        }

        private bool m_CloseFlag;

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            m_CloseFlag = true;
        }
    }
}
