/*
 * Dialog that collects the current enhanced-mode password and a new one typed twice, then hands
 * the pair to whoever handles ApplyPassword. buttonOK_Click checks for empty fields and for a
 * mismatch before raising the event. It closes the form only when no handler is attached or when
 * the handler returns true. The caller shows the form, then reads LastResult and LastPassword.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Advantech.Common;

namespace Advantech.AdamForm
{
	public class FormEnhancedPswdInit : System.Windows.Forms.Form
	{
		private Advantech.Adam.AdamType m_adamType;
		private string m_szIP;
		private string m_szPassword;
        private PasswordResult m_result;
        private TlsPasswordOperation m_operation;
        private TlsServer m_tlsServer;
        /// <summary>
        /// Handlers receive the new password first and the current one second; returning false
        /// keeps the dialog open and shows an error.
        /// </summary>
        public event EventHandler_FormEnhancedPswdInit_ApplyPassword ApplyPassword;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.TextBox txtNewPassword;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblPasswordHint;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txbConfirmNewPassword;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtCurrentPassword;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public FormEnhancedPswdInit()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			components = null;
            m_szPassword = "";
            // Stays PasswordCancel unless the OK path completes, so closing the window any other
            // way reports a cancel.
            m_result = PasswordResult.PasswordCancel;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormEnhancedPswdInit));
            this.buttonOK = new System.Windows.Forms.Button();
            this.txtNewPassword = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lblPasswordHint = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txbConfirmNewPassword = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtCurrentPassword = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(316, 131);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(104, 32);
            this.buttonOK.TabIndex = 3;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // txtNewPassword
            // 
            this.txtNewPassword.Location = new System.Drawing.Point(224, 75);
            this.txtNewPassword.MaxLength = 16;
            this.txtNewPassword.Name = "txtNewPassword";
            this.txtNewPassword.PasswordChar = '*';
            this.txtNewPassword.Size = new System.Drawing.Size(196, 20);
            this.txtNewPassword.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(17, 77);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(160, 24);
            this.label1.TabIndex = 5;
            this.label1.Text = "New Password:";
            // 
            // lblPasswordHint
            // 
            this.lblPasswordHint.Location = new System.Drawing.Point(17, 6);
            this.lblPasswordHint.Name = "lblPasswordHint";
            this.lblPasswordHint.Size = new System.Drawing.Size(416, 40);
            this.lblPasswordHint.TabIndex = 5;
            this.lblPasswordHint.Text = "hint";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(17, 103);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(160, 24);
            this.label2.TabIndex = 5;
            this.label2.Text = "Confirm New Password:";
            // 
            // txbConfirmNewPassword
            // 
            this.txbConfirmNewPassword.Location = new System.Drawing.Point(224, 101);
            this.txbConfirmNewPassword.MaxLength = 16;
            this.txbConfirmNewPassword.Name = "txbConfirmNewPassword";
            this.txbConfirmNewPassword.PasswordChar = '*';
            this.txbConfirmNewPassword.Size = new System.Drawing.Size(196, 20);
            this.txbConfirmNewPassword.TabIndex = 2;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(17, 49);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(186, 24);
            this.label3.TabIndex = 5;
            this.label3.Text = "Current  Enhanced Mode Password:";
            // 
            // txtCurrentPassword
            // 
            this.txtCurrentPassword.Location = new System.Drawing.Point(224, 47);
            this.txtCurrentPassword.MaxLength = 16;
            this.txtCurrentPassword.Name = "txtCurrentPassword";
            this.txtCurrentPassword.PasswordChar = '*';
            this.txtCurrentPassword.Size = new System.Drawing.Size(196, 20);
            this.txtCurrentPassword.TabIndex = 0;
            // 
            // FormEnhancedPswdInit
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(454, 172);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.txbConfirmNewPassword);
            this.Controls.Add(this.txtCurrentPassword);
            this.Controls.Add(this.txtNewPassword);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lblPasswordHint);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormEnhancedPswdInit";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Password (Enhanced Mode)";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			if(txtCurrentPassword.Text=="")
			{
				MessageBox.Show("Please input the current password before pressing 'OK'!","Warning",MessageBoxButtons.OK,MessageBoxIcon.Warning);
				return;
			}

			if(txtNewPassword.Text=="")
			{
				MessageBox.Show("Please input the password before pressing 'OK'!","Warning",MessageBoxButtons.OK,MessageBoxIcon.Warning);
				return;
			}

			if(txtNewPassword.Text!=txbConfirmNewPassword.Text)
			{
				MessageBox.Show("The password and confirm password are different, please check!","Warning",MessageBoxButtons.OK,MessageBoxIcon.Warning);
				return;
			}

            // With no handler attached, the dialog closes as successful without the password being
            // passed anywhere.
            if (ApplyPassword!=null)
            {
                if (!ApplyPassword(txtNewPassword.Text, txtCurrentPassword.Text))
                {
                    MessageBox.Show("Password doesn't meet the requirements. Please check the format.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                    return;
                }
            }

            this.Close();

			m_result = PasswordResult.PasswordOK;
			
		}

		/// <summary>
		/// Reads the text box directly, so it returns whatever was typed even after a cancel; check
		/// LastResult first.
		/// </summary>
		public string LastPassword { get { return txtNewPassword.Text; } }
		
		public PasswordResult LastResult { get { return m_result; } }
        
		/// <summary>
		/// Set-only; replaces the text of the label at the top of the dialog.
		/// </summary>
		public string HintMessage{ set { lblPasswordHint.Text = value; } }
		

	}
}
