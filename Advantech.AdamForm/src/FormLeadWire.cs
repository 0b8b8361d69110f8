/*
 * A small fixed dialog that edits one lead-wire resistance value on an analog input module. The
 * caller passes the AdamCom connection, module address, type code, title, starting value and unit
 * text. A key filter limits what can be typed, and Apply parses the text, checks its range and
 * sends it with AnalogInput(address).SetLeadWire(type, value), reporting the outcome in a message
 * box.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Advantech.Adam;

namespace Advantech.AdamForm
{
	/// <summary>
	/// Summary description for FormLeadWire.
	/// </summary>
	public class FormLeadWire : Form
	{
		private Label labelUnit;
		private TextBox txtLeadWire;
		private Label label2;
		private Button btnApply;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private AdamCom adamCom;
		private int m_iAddr = 0;
		private int m_iType = 0;
		/// <summary>
		/// adamCom keeps the caller's object, so Apply uses the existing connection; m_iAddr and
		/// m_iType are passed unchanged to SetLeadWire.
		/// </summary>
		public FormLeadWire(ref AdamCom adamCom, int i_iAddr, int i_iType, String i_szTitle, String i_szVal, String i_szUnit)
		{
			InitializeComponent();
			this.adamCom = adamCom;
			m_iAddr = i_iAddr;
			m_iType = i_iType;
			this.Text = i_szTitle;
			this.txtLeadWire.Text = i_szVal;
			this.labelUnit.Text = i_szUnit;
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormLeadWire));
			this.labelUnit = new System.Windows.Forms.Label();
			this.txtLeadWire = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.btnApply = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelUnit
			// 
			this.labelUnit.Location = new System.Drawing.Point(352, 15);
			this.labelUnit.Name = "labelUnit";
			this.labelUnit.Size = new System.Drawing.Size(40, 24);
			this.labelUnit.TabIndex = 4;
			this.labelUnit.Text = "ohms";
			// 
			// txtLeadWire
			// 
			this.txtLeadWire.Location = new System.Drawing.Point(264, 15);
			this.txtLeadWire.MaxLength = 7;
			this.txtLeadWire.Name = "txtLeadWire";
			this.txtLeadWire.Size = new System.Drawing.Size(80, 20);
			this.txtLeadWire.TabIndex = 0;
			this.txtLeadWire.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txt_KeyPress);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 15);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(240, 24);
			this.label2.TabIndex = 6;
			this.label2.Text = "Lead wire resistance (-500.00~500.00):";
			// 
			// btnApply
			// 
			this.btnApply.Location = new System.Drawing.Point(144, 55);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new System.Drawing.Size(128, 32);
			this.btnApply.TabIndex = 7;
			this.btnApply.Text = "Apply";
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
			// 
			// FormLeadWire
			// 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(408, 102);
			this.Controls.Add(this.labelUnit);
			this.Controls.Add(this.txtLeadWire);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.btnApply);
			this.AcceptButton = this.btnApply;
			this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormLeadWire";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "FormLeadWire";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Only digits, '.', '-' and backspace (char 8) get through. The position and count of '.'
		/// and '-' are not checked, so text like "1-.-" can be typed and is rejected later by the
		/// parse in Apply.
		/// </summary>
		private void txt_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if ((e.KeyChar.CompareTo('0') >= 0) && (e.KeyChar.CompareTo('9') <= 0))
			{
				e.Handled = false;
			}
			else if (e.KeyChar.CompareTo('.') == 0 || e.KeyChar.CompareTo('-') == 0)
			{
				e.Handled = false;
			}
			else if (e.KeyChar == 8)
			{
				e.Handled = false;
			}
			else
			{
				e.Handled = true;
			}		
		}

		private void btnApply_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Example: "12.5" parses and is in range, and "700" fails the range check. "-" or
				// "1.2.3" throws in Convert.ToSingle and reaches the catch, which shows the same
				// range message.
				float fLeadWire = Convert.ToSingle(txtLeadWire.Text);
				if ((fLeadWire >= -655.35) && ( fLeadWire <= 655.35))
				{
					if (adamCom.AnalogInput(m_iAddr).SetLeadWire(m_iType, fLeadWire))
					{
						MessageBox.Show("Set lead wire resistance done!","Information");
					}
					else
					{
						MessageBox.Show("Set lead wire resistance failed!","Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					}
				}
				else
				{
					MessageBox.Show("The lead wire resistance must be between -655.35~655.35!","Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
			}

			catch
			{
				MessageBox.Show("The lead wire resistance must be between -655.35~655.35!","Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
	}
}
