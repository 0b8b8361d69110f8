using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.Graph;

namespace Advantech.AdamForm
{
	/// <summary>
	/// Summary description for FormAdam6250DIO.
	/// </summary>
	public class FormAdam62XXDIO : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.TabControl tabControlChannel;
		private System.Windows.Forms.TabPage tabPageChannel;
		private System.Windows.Forms.Panel panelCh17;
		private Advantech.Graph.AdamLight adamLight17;
		private System.Windows.Forms.CheckBox cbxWDT17;
		private System.Windows.Forms.Button btnCh17;
		private System.Windows.Forms.Panel panelCh16;
		private Advantech.Graph.AdamLight adamLight16;
		private System.Windows.Forms.CheckBox cbxWDT16;
		private System.Windows.Forms.Button btnCh16;
		private System.Windows.Forms.Panel panelCh15;
		private Advantech.Graph.AdamLight adamLight15;
		private System.Windows.Forms.CheckBox cbxWDT15;
		private System.Windows.Forms.Button btnCh15;
		private System.Windows.Forms.Panel panelCh14;
		private Advantech.Graph.AdamLight adamLight14;
		private System.Windows.Forms.CheckBox cbxWDT14;
		private System.Windows.Forms.Button btnCh14;
		private System.Windows.Forms.Panel panelCh13;
		private Advantech.Graph.AdamLight adamLight13;
		private System.Windows.Forms.CheckBox cbxWDT13;
		private System.Windows.Forms.Button btnCh13;
		private System.Windows.Forms.Panel panelCh12;
		private Advantech.Graph.AdamLight adamLight12;
		private System.Windows.Forms.CheckBox cbxWDT12;
		private System.Windows.Forms.Button btnCh12;
		private System.Windows.Forms.CheckBox chbxCommWDT;
		private System.Windows.Forms.Button btnApplyWDT;
		private System.Windows.Forms.Panel panelCnt1;
		private System.Windows.Forms.TextBox txtCnt1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Panel panelCnt0;
		private System.Windows.Forms.TextBox txtCnt0;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel panelCh11;
		private Advantech.Graph.AdamLight adamLight11;
		private System.Windows.Forms.CheckBox cbxWDT11;
		private System.Windows.Forms.Button btnCh11;
		private System.Windows.Forms.Panel panelCh9;
		private Advantech.Graph.AdamLight adamLight9;
		private System.Windows.Forms.CheckBox cbxWDT9;
		private System.Windows.Forms.Button btnCh9;
		private System.Windows.Forms.Panel panelCh8;
		private Advantech.Graph.AdamLight adamLight8;
		private System.Windows.Forms.CheckBox cbxWDT8;
		private System.Windows.Forms.Button btnCh8;
		private System.Windows.Forms.Panel panelCh10;
		private Advantech.Graph.AdamLight adamLight10;
		private System.Windows.Forms.CheckBox cbxWDT10;
		private System.Windows.Forms.Button btnCh10;
		private System.Windows.Forms.Panel panelCh7;
		private Advantech.Graph.AdamLight adamLight7;
		private System.Windows.Forms.CheckBox cbxWDT7;
		private System.Windows.Forms.Button btnCh7;
		private System.Windows.Forms.Panel panelCh6;
		private Advantech.Graph.AdamLight adamLight6;
		private System.Windows.Forms.CheckBox cbxWDT6;
		private System.Windows.Forms.Button btnCh6;
		private System.Windows.Forms.Panel panelCh5;
		private Advantech.Graph.AdamLight adamLight5;
		private System.Windows.Forms.CheckBox cbxWDT5;
		private System.Windows.Forms.Button btnCh5;
		private System.Windows.Forms.Panel panelCh4;
		private Advantech.Graph.AdamLight adamLight4;
		private System.Windows.Forms.CheckBox cbxWDT4;
		private System.Windows.Forms.Button btnCh4;
		private System.Windows.Forms.Panel panelCh3;
		private Advantech.Graph.AdamLight adamLight3;
		private System.Windows.Forms.CheckBox cbxWDT3;
		private System.Windows.Forms.Button btnCh3;
		private System.Windows.Forms.Panel panelCh1;
		private Advantech.Graph.AdamLight adamLight1;
		private System.Windows.Forms.CheckBox cbxWDT1;
		private System.Windows.Forms.Button btnCh1;
		private System.Windows.Forms.Panel panelCh0;
		private Advantech.Graph.AdamLight adamLight0;
		private System.Windows.Forms.CheckBox cbxWDT0;
		private System.Windows.Forms.Button btnCh0;
		private System.Windows.Forms.Panel panelCh2;
		private Advantech.Graph.AdamLight adamLight2;
		private System.Windows.Forms.CheckBox cbxWDT2;
		private System.Windows.Forms.Button btnCh2;
		private System.Windows.Forms.TabPage tabPageModbus;
		private System.Windows.Forms.ListView listViewModbus;
		private System.Windows.Forms.ColumnHeader columnHeaderLocation;
		private System.Windows.Forms.ColumnHeader columnHeaderType;
		private System.Windows.Forms.ColumnHeader columnHeaderValDec;
		private System.Windows.Forms.ColumnHeader columnHeaderDescription;
		private System.Windows.Forms.ColumnHeader ColumnHeaderMode;

		// NOTE: The following variables are passed by reference between forms
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.StatusStrip m_statusBarMain;

		private AdamSocket adamUDP;
		private AdamSocket adamModbus;
		private Adam6000Type m_Adam6000Type;
		private string m_szXmlContent;

		// NOTE: The following variables are form's data members
		private int m_iDoTotal, m_iDiTotal, m_iCntTotal;
		private int m_iDiStart, m_iDoStart;
		private int[] m_iTimeout;
		private byte[] m_byDiMode, m_byDoMode;
		private bool[] m_bRecordLastCount;
		private bool[] m_bDigitalFilter;
		private bool[] m_bInvert;
		private int m_iFailCount, m_iScanCount;
		private System.Windows.Forms.GroupBox gbxConfig;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnLoad;
		private System.Windows.Forms.Label labelPromptString;
        private System.Windows.Forms.Button btnEnableLocate;
        private Label label4;
        private Panel panelLocateFunction;

		// Digital Input
		private bool[]	m_bWDT;
		// Digital Output
		private byte[] m_byDIConfig, m_byDOConfig;
		private long[] m_lHigh, m_lLow, m_lPulseHigh, m_lPulseLow, m_lDelayHigh, m_lDelayLow;
		private bool m_bIsRefreshDIOConfiguration;
		// stream
		private int m_StreamInterval;
		private string[] m_StreamIP;
		private bool[] m_StreamMask;
		private bool m_bIsRefreshStreamEvent;
		// Security
		private bool[]	m_SecurityState;
		private int[]   m_SecurityMode;
		private byte[][] m_SecurityIP;
		private bool m_bIsRefreshSecurity;
		// Network setting
		private System.Windows.Forms.TreeView tcpTree;
		private ArrayList m_adamList;
		private int m_iIndex;
		private bool m_bIsLocalLanModule;
		// Save Load State Tag
		private bool m_bIsJustSaveLoad;
		private bool m_bPwdPass;
        private CheckBox chbxPtoPWDT;
		private Panel panelSource;
		private TextBox txtSource;
		private Label label3;
		private int m_iFwVer = 0;
		private bool m_bShowCounter;
		private bool m_bShowSource;
        private PictureBox pbxDiagnosticInfo;
        private Label labelDiagnostic;
        private Form m_UpdateForm = null;
        private TlsServer m_tlsServer;
        private readonly string m_szDignosticNote = "The abnormal warning may be caused by Open Load, Short to Ground (for not active channel), or Overcurrent (for active channel).\n" +
                                                    "The diagnostic status is provided according to the Diagnostic Group.\n" +
                                                    "Each group may correspond to either one DO channel or a pair of DO channels.\n" +
                                                    "Ex: [DO0~DO1] abnormal. The abnormal status may be caused by DO0, DO1, or both channels simultaneously.\n" +
                                                    "==========================================\n" +
                                                    "Current Diagnostic Staus:";

        public FormAdam62XXDIO(ref StatusStrip statusBarMain, ref TreeView tree, int i_iIndex, ref ArrayList adamList, ref AdamSocket adamUDP, ref AdamSocket adamModbus, Adam6000Type i_Adam6000Type, int[] i_iTimeout, string i_szXmlContent, TlsServer tlsServer)
        {
            Cursor.Current = Cursors.WaitCursor;

            InitializeComponent();

            this.m_statusBarMain = statusBarMain;
            this.adamUDP = adamUDP;
            this.adamModbus = adamModbus;
            this.m_Adam6000Type = i_Adam6000Type;
            this.m_iTimeout = i_iTimeout; // Communicaiton Timeout, m_iTimeout[0]=send, m_iTimeout[1]=receive, m_iTimeout[2]=configuration, m_iTimeout[3]=polling
            this.m_tlsServer = tlsServer;

            // TCP Tree
            this.tcpTree = tree;
            this.m_iIndex = i_iIndex;
            this.m_adamList = adamList;
            this.m_bIsLocalLanModule = true;
            this.m_bIsJustSaveLoad = false;
            this.m_bPwdPass = true;
            this.m_UpdateForm = this;

            // Digital Output Configuration
            this.m_szXmlContent = i_szXmlContent;
            UtClass.GetFlexibleModbusAddressInfo(m_szXmlContent, "ref0x", "DI status", FlexibleModbusAddr_QueryType.Base, out m_iDiStart);
            UtClass.GetFlexibleModbusAddressInfo(m_szXmlContent, "ref0x", "DO status", FlexibleModbusAddr_QueryType.Base, out m_iDoStart);

            if (m_Adam6000Type == Adam6000Type.Adam6251 || m_Adam6000Type == Adam6000Type.AdamApax2501) {
                labelPromptString.Visible = false;
            }

            // Calling InitialConstructor()
            InitialConstructor();
        }


        #region without module link
        public FormAdam62XXDIO(ref StatusStrip statusBarMain, ref AdamSocket adamUDP, ref AdamSocket adamModbus, Adam6000Type i_Adam6000Type, int[] i_iTimeout, TlsServer tlsServer)
		{
			Cursor.Current  = Cursors.WaitCursor;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.m_statusBarMain = statusBarMain;
			this.adamUDP  = adamUDP;
			this.adamModbus = adamModbus;
			this.m_Adam6000Type = i_Adam6000Type;
			this.m_iTimeout = i_iTimeout; // Communicaiton Timeout, m_iTimeout[0]=send, m_iTimeout[1]=receive, m_iTimeout[2]=configuration, m_iTimeout[3]=polling
            this.m_tlsServer = tlsServer;

			// TCP Tree
			this.tcpTree = null;
			this.m_iIndex = 0;
			this.m_adamList = null;
			this.m_bIsLocalLanModule = false;
			this.m_bIsJustSaveLoad = false;
			this.m_bPwdPass = true;
            this.m_UpdateForm = this;

			// Calling InitialConstructor()
			InitialConstructor();
		}
        #endregion

        // Common initial function for all prepared modules
        private void InitialConstructor()
		{
			Cursor.Current  = Cursors.WaitCursor;

			this.m_iDiTotal =  DigitalInput.GetChannelTotal(m_Adam6000Type);
			this.m_iDoTotal =  DigitalOutput.GetChannelTotal(m_Adam6000Type);
			this.m_iCntTotal = Counter.GetChannelTotal(m_Adam6000Type);
			m_bShowCounter = false;
			m_bShowSource = false;
			if (m_adamList != null)
				m_iFwVer = ((AdamInformation)m_adamList[m_iIndex]).FwVer[1];

			lblTitle.Text = UtClass.GetAdam6000Description(m_Adam6000Type);

			if (Adam6000Type.Adam6250 == m_Adam6000Type)
			{
				m_statusBarMain.Items[0].Text = "ADAM-6250:";
				if (m_iFwVer != 0xa1 && m_iFwVer >= 6)
				{
					m_bShowSource = true;
				}
			}
			else if (Adam6000Type.Adam6251 == m_Adam6000Type)
			{
				m_statusBarMain.Items[0].Text = "ADAM-6251:";
			}
			else if (Adam6000Type.Adam6256 == m_Adam6000Type)
			{
				m_statusBarMain.Items[0].Text = "ADAM-6256:";
				if (m_iFwVer != 0xa1 && m_iFwVer >= 6)
				{
					m_bShowSource = true;
				}
			}
			else if (Adam6000Type.Adam6260 == m_Adam6000Type)
			{
				m_statusBarMain.Items[0].Text = "ADAM-6260:";
			}
			else if (Adam6000Type.Adam6265 == m_Adam6000Type)
			{
				m_statusBarMain.Items[0].Text = "AMAT-6265:";
			}			
			else if (Adam6000Type.AMAT16266 == m_Adam6000Type)
			{
				m_statusBarMain.Items[0].Text = "AMAT-6266:";
			}
			else if (Adam6000Type.Adam6266 == m_Adam6000Type)
			{
				m_statusBarMain.Items[0].Text = "ADAM-6266:";
			}
			else if (Adam6000Type.AdamApax2501 == m_Adam6000Type)
			{
				m_statusBarMain.Items[0].Text = "ADAM-25Z1:";
			}
			panelCnt0.Visible = m_bShowCounter;
			panelCnt1.Visible = m_bShowCounter;
			panelSource.Visible = m_bShowSource;

			// Digitial Input Configuration
			m_byDiMode = new byte[m_iDiTotal+m_iCntTotal];
			m_byDoMode = new byte[m_iDoTotal];
			m_bRecordLastCount = new bool[m_iDiTotal+m_iCntTotal];
			m_bDigitalFilter = new bool[m_iDiTotal+m_iCntTotal];
			m_bInvert = new bool[m_iDiTotal+m_iCntTotal];

			// Digital Input
			m_bWDT = new bool[18];

			// Digital Output
			m_bIsRefreshDIOConfiguration = false;
			m_lPulseHigh = new long[m_iDoTotal];
			m_lPulseLow = new long[m_iDoTotal];
			m_lDelayHigh = new long[m_iDoTotal];
			m_lDelayLow = new long[m_iDoTotal];
			// stream event
			m_StreamInterval = 50;
			m_StreamIP = new string[8];
			m_StreamMask = new bool[8];
			m_bIsRefreshStreamEvent = false;
			// Security
			m_SecurityIP = new byte[8][];
			for (int i=0; i<m_SecurityIP.Length; i++)
			{
				m_SecurityIP[i] = new byte[6];
			}
			m_SecurityState = new bool[8];
			m_SecurityMode = new int[8];
			m_bIsRefreshSecurity = false;

			// Modbus Structure
			int iAddress = m_iDiStart;
			for (int i=0; i<m_iDiTotal; i++)
			{
				listViewModbus.Items.Add(new ListViewItem(iAddress.ToString("00000")));
				listViewModbus.Items[i].SubItems.Add("Bit");
				listViewModbus.Items[i].SubItems.Add("*");
				listViewModbus.Items[i].SubItems.Add("----");
				listViewModbus.Items[i].SubItems.Add("----");
				iAddress++;
			}
			iAddress = m_iDoStart;
			for (int i=m_iDiTotal; i<m_iDoTotal+m_iDiTotal; i++)
			{
				listViewModbus.Items.Add(new ListViewItem(iAddress.ToString("00000")));
				listViewModbus.Items[i].SubItems.Add("Bit");
				listViewModbus.Items[i].SubItems.Add("*");
				listViewModbus.Items[i].SubItems.Add("----");
				listViewModbus.Items[i].SubItems.Add("----");
				iAddress++;
			}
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

		// Dynamic set of channel display
		// Common initial function for special layout Adam module
		protected void InitChannelItems(bool i_bVisable, bool i_bIsDI, ref int i_iDI, ref int i_iDO, 
			                            ref Panel panelCh, ref Button btnCh, ref CheckBox cbxWDT)
		{
			if (i_bVisable)
			{
				panelCh.Visible = true;
				int iIndex = i_iDI + i_iDO;
				if (i_bIsDI)
				{
					btnCh.Text = "DI " + i_iDI.ToString();
					btnCh.Enabled = false;
					listViewModbus.Items[iIndex].SubItems[3].Text = "DI " + i_iDI.ToString();
					i_iDI++;
					cbxWDT.Visible = false;
				}
				else
				{
					btnCh.Text = "DO " + i_iDO.ToString();
					listViewModbus.Items[iIndex].SubItems[3].Text = "DO " + i_iDO.ToString();
					i_iDO++;
				}
			}
			else  panelCh.Visible = false;
		}

		protected void InitAdam6250()
		{			
			int iDI=0;
			int iDO=0;
			InitChannelItems(true,  true, ref iDI, ref iDO, ref panelCh0,  ref btnCh0,  ref cbxWDT0);
			InitChannelItems(true,  true, ref iDI, ref iDO, ref panelCh1,  ref btnCh1,  ref cbxWDT1);
			InitChannelItems(true,  true, ref iDI, ref iDO, ref panelCh2,  ref btnCh2,  ref cbxWDT2);
			InitChannelItems(true,  true, ref iDI, ref iDO, ref panelCh3,  ref btnCh3,  ref cbxWDT3);
			InitChannelItems(true,  true, ref iDI, ref iDO, ref panelCh4,  ref btnCh4,  ref cbxWDT4);
			InitChannelItems(true,  true, ref iDI, ref iDO, ref panelCh5,  ref btnCh5,  ref cbxWDT5);
			InitChannelItems(true,  true, ref iDI, ref iDO, ref panelCh6,  ref btnCh6,  ref cbxWDT6);
			InitChannelItems(true,  true, ref iDI, ref iDO, ref panelCh7,  ref btnCh7,  ref cbxWDT7);
			InitChannelItems(true,  false, ref iDI, ref iDO, ref panelCh8,  ref btnCh8,  ref cbxWDT8);
			InitChannelItems(true,  false, ref iDI, ref iDO, ref panelCh9,  ref btnCh9,  ref cbxWDT9);
			InitChannelItems(true,  false, ref iDI, ref iDO, ref panelCh10, ref btnCh10, ref cbxWDT10);
			InitChannelItems(true,  false, ref iDI, ref iDO, ref panelCh11, ref btnCh11, ref cbxWDT11);
			InitChannelItems(true,  false, ref iDI, ref iDO, ref panelCh12, ref btnCh12, ref cbxWDT12);
			InitChannelItems(true,  false, ref iDI, ref iDO, ref panelCh13, ref btnCh13, ref cbxWDT13);
			InitChannelItems(true,  false, ref iDI, ref iDO, ref panelCh14, ref btnCh14, ref cbxWDT14);
			InitChannelItems(false, true,  ref iDI, ref iDO, ref panelCh15, ref btnCh15, ref cbxWDT15);
			InitChannelItems(false, true,  ref iDI, ref iDO, ref panelCh16, ref btnCh16, ref cbxWDT16);
			InitChannelItems(false, true,  ref iDI, ref iDO, ref panelCh17, ref btnCh17, ref cbxWDT17);
            panelLocateFunction.Visible = true;
        }

		protected void InitAdam6251()
		{			
			int iDI=0;
			int iDO=0;
			InitChannelItems(true,  true,  ref iDI, ref iDO, ref panelCh0,  ref btnCh0,  ref cbxWDT0);
			InitChannelItems(true,  true,  ref iDI, ref iDO, ref panelCh1,  ref btnCh1,  ref cbxWDT1);
			InitChannelItems(true,  true,  ref iDI, ref iDO, ref panelCh2,  ref btnCh2,  ref cbxWDT2);
			InitChannelItems(true,  true,  ref iDI, ref iDO, ref panelCh3,  ref btnCh3,  ref cbxWDT3);
			InitChannelItems(true,  true,  ref iDI, ref iDO, ref panelCh4,  ref btnCh4,  ref cbxWDT4);
			InitChannelItems(true,  true,  ref iDI, ref iDO, ref panelCh5,  ref btnCh5,  ref cbxWDT5);
			InitChannelItems(true,  true,  ref iDI, ref iDO, ref panelCh6,  ref btnCh6,  ref cbxWDT6);
			InitChannelItems(true,  true,  ref iDI, ref iDO, ref panelCh7,  ref btnCh7,  ref cbxWDT7);
			InitChannelItems(true,  true,  ref iDI, ref iDO, ref panelCh8,  ref btnCh8,  ref cbxWDT8);
			InitChannelItems(true,  true,  ref iDI, ref iDO, ref panelCh9,  ref btnCh9,  ref cbxWDT9);
			InitChannelItems(true,  true,  ref iDI, ref iDO, ref panelCh10, ref btnCh10, ref cbxWDT10);
			InitChannelItems(true,  true,  ref iDI, ref iDO, ref panelCh11, ref btnCh11, ref cbxWDT11);
			InitChannelItems(true,  true,  ref iDI, ref iDO, ref panelCh12, ref btnCh12, ref cbxWDT12);
			InitChannelItems(true,  true,  ref iDI, ref iDO, ref panelCh13, ref btnCh13, ref cbxWDT13);
			InitChannelItems(true,  true,  ref iDI, ref iDO, ref panelCh14, ref btnCh14, ref cbxWDT14);
			InitChannelItems(true,  true,  ref iDI, ref iDO, ref panelCh15, ref btnCh15, ref cbxWDT15);
			InitChannelItems(false, true,  ref iDI, ref iDO, ref panelCh16, ref btnCh16, ref cbxWDT16);
			InitChannelItems(false, true,  ref iDI, ref iDO, ref panelCh17, ref btnCh17, ref cbxWDT17);
            panelLocateFunction.Visible = true;
        }

		protected void InitAdam6256()
		{			
			int iDI=0;
			int iDO=0;
			InitChannelItems(true,  false, ref iDI, ref iDO, ref panelCh0,  ref btnCh0,  ref cbxWDT0);
			InitChannelItems(true,  false, ref iDI, ref iDO, ref panelCh1,  ref btnCh1,  ref cbxWDT1);
			InitChannelItems(true,  false, ref iDI, ref iDO, ref panelCh2,  ref btnCh2,  ref cbxWDT2);
			InitChannelItems(true,  false, ref iDI, ref iDO, ref panelCh3,  ref btnCh3,  ref cbxWDT3);
			InitChannelItems(true,  false, ref iDI, ref iDO, ref panelCh4,  ref btnCh4,  ref cbxWDT4);
			InitChannelItems(true,  false, ref iDI, ref iDO, ref panelCh5,  ref btnCh5,  ref cbxWDT5);
			InitChannelItems(true,  false, ref iDI, ref iDO, ref panelCh6,  ref btnCh6,  ref cbxWDT6);
			InitChannelItems(true,  false, ref iDI, ref iDO, ref panelCh7,  ref btnCh7,  ref cbxWDT7);
			InitChannelItems(true,  false, ref iDI, ref iDO, ref panelCh8,  ref btnCh8,  ref cbxWDT8);
			InitChannelItems(true,  false, ref iDI, ref iDO, ref panelCh9,  ref btnCh9,  ref cbxWDT9);
			InitChannelItems(true,  false, ref iDI, ref iDO, ref panelCh10, ref btnCh10, ref cbxWDT10);
			InitChannelItems(true,  false, ref iDI, ref iDO, ref panelCh11, ref btnCh11, ref cbxWDT11);
			InitChannelItems(true,  false, ref iDI, ref iDO, ref panelCh12, ref btnCh12, ref cbxWDT12);
			InitChannelItems(true,  false, ref iDI, ref iDO, ref panelCh13, ref btnCh13, ref cbxWDT13);
			InitChannelItems(true,  false, ref iDI, ref iDO, ref panelCh14, ref btnCh14, ref cbxWDT14);
			InitChannelItems(true,  false, ref iDI, ref iDO, ref panelCh15, ref btnCh15, ref cbxWDT15);
			InitChannelItems(false,  true, ref iDI, ref iDO, ref panelCh16, ref btnCh16, ref cbxWDT16);
			InitChannelItems(false,  true, ref iDI, ref iDO, ref panelCh17, ref btnCh17, ref cbxWDT17);
            panelLocateFunction.Visible = true;
        }

		protected void InitAdam6260()
		{			
			int iDI=0;
			int iDO=0;
			InitChannelItems(true,  false, ref iDI, ref iDO, ref panelCh0,  ref btnCh0,  ref cbxWDT0);
			InitChannelItems(true,  false, ref iDI, ref iDO, ref panelCh1,  ref btnCh1,  ref cbxWDT1);
			InitChannelItems(true,  false, ref iDI, ref iDO, ref panelCh2,  ref btnCh2,  ref cbxWDT2);
			InitChannelItems(true,  false, ref iDI, ref iDO, ref panelCh3,  ref btnCh3,  ref cbxWDT3);
			InitChannelItems(true,  false, ref iDI, ref iDO, ref panelCh4,  ref btnCh4,  ref cbxWDT4);
			InitChannelItems(true,  false, ref iDI, ref iDO, ref panelCh5,  ref btnCh5,  ref cbxWDT5);
			InitChannelItems(false, true,  ref iDI, ref iDO, ref panelCh6,  ref btnCh6,  ref cbxWDT6);
			InitChannelItems(false, true,  ref iDI, ref iDO, ref panelCh7,  ref btnCh7,  ref cbxWDT7);
			InitChannelItems(false, true,  ref iDI, ref iDO, ref panelCh8,  ref btnCh8,  ref cbxWDT8);
			InitChannelItems(false, true,  ref iDI, ref iDO, ref panelCh9,  ref btnCh9,  ref cbxWDT9);
			InitChannelItems(false, true,  ref iDI, ref iDO, ref panelCh10, ref btnCh10, ref cbxWDT10);
			InitChannelItems(false, true,  ref iDI, ref iDO, ref panelCh11, ref btnCh11, ref cbxWDT11);
			InitChannelItems(false, true,  ref iDI, ref iDO, ref panelCh12, ref btnCh12, ref cbxWDT12);
			InitChannelItems(false, true,  ref iDI, ref iDO, ref panelCh13, ref btnCh13, ref cbxWDT13);
			InitChannelItems(false, true,  ref iDI, ref iDO, ref panelCh14, ref btnCh14, ref cbxWDT14);
			InitChannelItems(false, true,  ref iDI, ref iDO, ref panelCh15, ref btnCh15, ref cbxWDT15);
			InitChannelItems(false, true,  ref iDI, ref iDO, ref panelCh16, ref btnCh16, ref cbxWDT16);
			InitChannelItems(false, true,  ref iDI, ref iDO, ref panelCh17, ref btnCh17, ref cbxWDT17);
            panelLocateFunction.Visible = true;
		}

		protected void InitAdam6265AMAT()
		{			
			int iDI=0;
			int iDO=0;
			InitChannelItems(true,  true,  ref iDI, ref iDO, ref panelCh0,  ref btnCh0,  ref cbxWDT0);
			InitChannelItems(true,  true,  ref iDI, ref iDO, ref panelCh1,  ref btnCh1,  ref cbxWDT1);
			InitChannelItems(true,  true,  ref iDI, ref iDO, ref panelCh2,  ref btnCh2,  ref cbxWDT2);
			InitChannelItems(true,  true,  ref iDI, ref iDO, ref panelCh3,  ref btnCh3,  ref cbxWDT3);
			InitChannelItems(true,  true,  ref iDI, ref iDO, ref panelCh4,  ref btnCh4,  ref cbxWDT4);
			InitChannelItems(true,  true,  ref iDI, ref iDO, ref panelCh5,  ref btnCh5,  ref cbxWDT5);
			InitChannelItems(true,  false, ref iDI, ref iDO, ref panelCh6,  ref btnCh6,  ref cbxWDT6);
			InitChannelItems(true,  false, ref iDI, ref iDO, ref panelCh7,  ref btnCh7,  ref cbxWDT7);
			InitChannelItems(true,  false, ref iDI, ref iDO, ref panelCh8,  ref btnCh8,  ref cbxWDT8);
			InitChannelItems(true,  false, ref iDI, ref iDO, ref panelCh9,  ref btnCh9,  ref cbxWDT9);
			InitChannelItems(true,  false, ref iDI, ref iDO, ref panelCh10, ref btnCh10, ref cbxWDT10);
			InitChannelItems(true,  false, ref iDI, ref iDO, ref panelCh11, ref btnCh11, ref cbxWDT11);
			InitChannelItems(false, true,  ref iDI, ref iDO, ref panelCh12, ref btnCh12, ref cbxWDT12);
			InitChannelItems(false, true,  ref iDI, ref iDO, ref panelCh13, ref btnCh13, ref cbxWDT13);
			InitChannelItems(false, true,  ref iDI, ref iDO, ref panelCh14, ref btnCh14, ref cbxWDT14);
			InitChannelItems(false, true,  ref iDI, ref iDO, ref panelCh15, ref btnCh15, ref cbxWDT15);
			InitChannelItems(false, true,  ref iDI, ref iDO, ref panelCh16, ref btnCh16, ref cbxWDT16);
			InitChannelItems(false, true,  ref iDI, ref iDO, ref panelCh17, ref btnCh17, ref cbxWDT17);
            panelLocateFunction.Visible = true;
        }

		protected void InitAdam6266()
		{			
			int iDI=0;
			int iDO=0;
			InitChannelItems(true,  true,  ref iDI, ref iDO, ref panelCh0,  ref btnCh0,  ref cbxWDT0);
			InitChannelItems(true,  true,  ref iDI, ref iDO, ref panelCh1,  ref btnCh1,  ref cbxWDT1);
			InitChannelItems(true,  true,  ref iDI, ref iDO, ref panelCh2,  ref btnCh2,  ref cbxWDT2);
			InitChannelItems(true,  true,  ref iDI, ref iDO, ref panelCh3,  ref btnCh3,  ref cbxWDT3);
			InitChannelItems(true,  false, ref iDI, ref iDO, ref panelCh4,  ref btnCh4,  ref cbxWDT4);
			InitChannelItems(true,  false, ref iDI, ref iDO, ref panelCh5,  ref btnCh5,  ref cbxWDT5);
			InitChannelItems(true,  false, ref iDI, ref iDO, ref panelCh6,  ref btnCh6,  ref cbxWDT6);
			InitChannelItems(true,  false, ref iDI, ref iDO, ref panelCh7,  ref btnCh7,  ref cbxWDT7);
			InitChannelItems(false,  true, ref iDI, ref iDO, ref panelCh8,  ref btnCh8,  ref cbxWDT8);
			InitChannelItems(false,  true, ref iDI, ref iDO, ref panelCh9,  ref btnCh9,  ref cbxWDT9);
			InitChannelItems(false,  true, ref iDI, ref iDO, ref panelCh10, ref btnCh10, ref cbxWDT10);
			InitChannelItems(false,  true, ref iDI, ref iDO, ref panelCh11, ref btnCh11, ref cbxWDT11);
			InitChannelItems(false,  true, ref iDI, ref iDO, ref panelCh12, ref btnCh12, ref cbxWDT12);
			InitChannelItems(false,  true, ref iDI, ref iDO, ref panelCh13, ref btnCh13, ref cbxWDT13);
			InitChannelItems(false,  true, ref iDI, ref iDO, ref panelCh14, ref btnCh14, ref cbxWDT14);
			InitChannelItems(false,  true, ref iDI, ref iDO, ref panelCh15, ref btnCh15, ref cbxWDT15);
			InitChannelItems(false,  true, ref iDI, ref iDO, ref panelCh16, ref btnCh16, ref cbxWDT16);
			InitChannelItems(false, true,  ref iDI, ref iDO, ref panelCh17, ref btnCh17, ref cbxWDT17);
            panelLocateFunction.Visible = true;
        }
		protected void InitAdam25Z1()
		{			
			int iDI=0;
			int iDO=0;
			InitChannelItems(true,  true,  ref iDI, ref iDO, ref panelCh0,  ref btnCh0,  ref cbxWDT0);
			InitChannelItems(true,  true,  ref iDI, ref iDO, ref panelCh1,  ref btnCh1,  ref cbxWDT1);
			InitChannelItems(true,  true,  ref iDI, ref iDO, ref panelCh2,  ref btnCh2,  ref cbxWDT2);
			InitChannelItems(true,  true,  ref iDI, ref iDO, ref panelCh3,  ref btnCh3,  ref cbxWDT3);
			InitChannelItems(true,  true,  ref iDI, ref iDO, ref panelCh4,  ref btnCh4,  ref cbxWDT4);
			InitChannelItems(true,  true,  ref iDI, ref iDO, ref panelCh5,  ref btnCh5,  ref cbxWDT5);
			InitChannelItems(true,  true,  ref iDI, ref iDO, ref panelCh6,  ref btnCh6,  ref cbxWDT6);
			InitChannelItems(true,  true,  ref iDI, ref iDO, ref panelCh7,  ref btnCh7,  ref cbxWDT7);
			InitChannelItems(true,  true,  ref iDI, ref iDO, ref panelCh8,  ref btnCh8,  ref cbxWDT8);
			InitChannelItems(false,  true,  ref iDI, ref iDO, ref panelCh9,  ref btnCh9,  ref cbxWDT9);
			InitChannelItems(false,  true,  ref iDI, ref iDO, ref panelCh10, ref btnCh10, ref cbxWDT10);
			InitChannelItems(false,  true,  ref iDI, ref iDO, ref panelCh11, ref btnCh11, ref cbxWDT11);
			InitChannelItems(false,  true,  ref iDI, ref iDO, ref panelCh12, ref btnCh12, ref cbxWDT12);
			InitChannelItems(false,  true,  ref iDI, ref iDO, ref panelCh13, ref btnCh13, ref cbxWDT13);
			InitChannelItems(false,  true,  ref iDI, ref iDO, ref panelCh14, ref btnCh14, ref cbxWDT14);
			InitChannelItems(false,  true,  ref iDI, ref iDO, ref panelCh15, ref btnCh15, ref cbxWDT15);
			InitChannelItems(false,  true,  ref iDI, ref iDO, ref panelCh16, ref btnCh16, ref cbxWDT16);
			InitChannelItems(false, true,  ref iDI, ref iDO, ref panelCh17, ref btnCh17, ref cbxWDT17);
            panelLocateFunction.Visible = true;
        }

		// ADAM-6050/6051/6052/6060/6066: the inputs, then the outputs, the rest hidden
		protected void InitAdam60XX()
		{
			int iDI=0;
			int iDO=0;
			Panel[] panelCh = { panelCh0, panelCh1, panelCh2, panelCh3, panelCh4, panelCh5, panelCh6, panelCh7, panelCh8,
				panelCh9, panelCh10, panelCh11, panelCh12, panelCh13, panelCh14, panelCh15, panelCh16, panelCh17 };
			Button[] btnCh = { btnCh0, btnCh1, btnCh2, btnCh3, btnCh4, btnCh5, btnCh6, btnCh7, btnCh8,
				btnCh9, btnCh10, btnCh11, btnCh12, btnCh13, btnCh14, btnCh15, btnCh16, btnCh17 };
			CheckBox[] cbxWDT = { cbxWDT0, cbxWDT1, cbxWDT2, cbxWDT3, cbxWDT4, cbxWDT5, cbxWDT6, cbxWDT7, cbxWDT8,
				cbxWDT9, cbxWDT10, cbxWDT11, cbxWDT12, cbxWDT13, cbxWDT14, cbxWDT15, cbxWDT16, cbxWDT17 };
			for (int i=0; i<panelCh.Length; i++)
				InitChannelItems(i < m_iDiTotal + m_iDoTotal, i < m_iDiTotal, ref iDI, ref iDO, ref panelCh[i], ref btnCh[i], ref cbxWDT[i]);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAdam62XXDIO));
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.lblTitle = new System.Windows.Forms.Label();
            this.tabControlChannel = new System.Windows.Forms.TabControl();
            this.tabPageChannel = new System.Windows.Forms.TabPage();
            this.panelSource = new System.Windows.Forms.Panel();
            this.labelDiagnostic = new System.Windows.Forms.Label();
            this.pbxDiagnosticInfo = new System.Windows.Forms.PictureBox();
            this.txtSource = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btnApplyWDT = new System.Windows.Forms.Button();
            this.gbxConfig = new System.Windows.Forms.GroupBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnLoad = new System.Windows.Forms.Button();
            this.panelCh17 = new System.Windows.Forms.Panel();
            this.adamLight17 = new Advantech.Graph.AdamLight();
            this.cbxWDT17 = new System.Windows.Forms.CheckBox();
            this.btnCh17 = new System.Windows.Forms.Button();
            this.panelCh16 = new System.Windows.Forms.Panel();
            this.adamLight16 = new Advantech.Graph.AdamLight();
            this.cbxWDT16 = new System.Windows.Forms.CheckBox();
            this.btnCh16 = new System.Windows.Forms.Button();
            this.panelCh15 = new System.Windows.Forms.Panel();
            this.adamLight15 = new Advantech.Graph.AdamLight();
            this.cbxWDT15 = new System.Windows.Forms.CheckBox();
            this.btnCh15 = new System.Windows.Forms.Button();
            this.panelCh14 = new System.Windows.Forms.Panel();
            this.adamLight14 = new Advantech.Graph.AdamLight();
            this.cbxWDT14 = new System.Windows.Forms.CheckBox();
            this.btnCh14 = new System.Windows.Forms.Button();
            this.panelCh13 = new System.Windows.Forms.Panel();
            this.adamLight13 = new Advantech.Graph.AdamLight();
            this.cbxWDT13 = new System.Windows.Forms.CheckBox();
            this.btnCh13 = new System.Windows.Forms.Button();
            this.panelCh12 = new System.Windows.Forms.Panel();
            this.adamLight12 = new Advantech.Graph.AdamLight();
            this.cbxWDT12 = new System.Windows.Forms.CheckBox();
            this.btnCh12 = new System.Windows.Forms.Button();
            this.chbxPtoPWDT = new System.Windows.Forms.CheckBox();
            this.chbxCommWDT = new System.Windows.Forms.CheckBox();
            this.panelCnt1 = new System.Windows.Forms.Panel();
            this.txtCnt1 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.panelCnt0 = new System.Windows.Forms.Panel();
            this.txtCnt0 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panelCh11 = new System.Windows.Forms.Panel();
            this.adamLight11 = new Advantech.Graph.AdamLight();
            this.cbxWDT11 = new System.Windows.Forms.CheckBox();
            this.btnCh11 = new System.Windows.Forms.Button();
            this.panelCh9 = new System.Windows.Forms.Panel();
            this.adamLight9 = new Advantech.Graph.AdamLight();
            this.cbxWDT9 = new System.Windows.Forms.CheckBox();
            this.btnCh9 = new System.Windows.Forms.Button();
            this.panelCh8 = new System.Windows.Forms.Panel();
            this.adamLight8 = new Advantech.Graph.AdamLight();
            this.cbxWDT8 = new System.Windows.Forms.CheckBox();
            this.btnCh8 = new System.Windows.Forms.Button();
            this.panelCh10 = new System.Windows.Forms.Panel();
            this.adamLight10 = new Advantech.Graph.AdamLight();
            this.cbxWDT10 = new System.Windows.Forms.CheckBox();
            this.btnCh10 = new System.Windows.Forms.Button();
            this.panelCh7 = new System.Windows.Forms.Panel();
            this.adamLight7 = new Advantech.Graph.AdamLight();
            this.cbxWDT7 = new System.Windows.Forms.CheckBox();
            this.btnCh7 = new System.Windows.Forms.Button();
            this.panelCh6 = new System.Windows.Forms.Panel();
            this.adamLight6 = new Advantech.Graph.AdamLight();
            this.cbxWDT6 = new System.Windows.Forms.CheckBox();
            this.btnCh6 = new System.Windows.Forms.Button();
            this.panelCh5 = new System.Windows.Forms.Panel();
            this.adamLight5 = new Advantech.Graph.AdamLight();
            this.cbxWDT5 = new System.Windows.Forms.CheckBox();
            this.btnCh5 = new System.Windows.Forms.Button();
            this.panelCh4 = new System.Windows.Forms.Panel();
            this.adamLight4 = new Advantech.Graph.AdamLight();
            this.cbxWDT4 = new System.Windows.Forms.CheckBox();
            this.btnCh4 = new System.Windows.Forms.Button();
            this.panelCh3 = new System.Windows.Forms.Panel();
            this.adamLight3 = new Advantech.Graph.AdamLight();
            this.cbxWDT3 = new System.Windows.Forms.CheckBox();
            this.btnCh3 = new System.Windows.Forms.Button();
            this.panelCh1 = new System.Windows.Forms.Panel();
            this.adamLight1 = new Advantech.Graph.AdamLight();
            this.cbxWDT1 = new System.Windows.Forms.CheckBox();
            this.btnCh1 = new System.Windows.Forms.Button();
            this.panelCh0 = new System.Windows.Forms.Panel();
            this.adamLight0 = new Advantech.Graph.AdamLight();
            this.cbxWDT0 = new System.Windows.Forms.CheckBox();
            this.btnCh0 = new System.Windows.Forms.Button();
            this.panelCh2 = new System.Windows.Forms.Panel();
            this.adamLight2 = new Advantech.Graph.AdamLight();
            this.cbxWDT2 = new System.Windows.Forms.CheckBox();
            this.btnCh2 = new System.Windows.Forms.Button();
            this.labelPromptString = new System.Windows.Forms.Label();
            this.tabPageModbus = new System.Windows.Forms.TabPage();
            this.listViewModbus = new System.Windows.Forms.ListView();
            this.columnHeaderLocation = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderType = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderValDec = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderDescription = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeaderMode = new System.Windows.Forms.ColumnHeader();
            this.btnEnableLocate = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.panelLocateFunction = new System.Windows.Forms.Panel();
            this.tabControlChannel.SuspendLayout();
            this.tabPageChannel.SuspendLayout();
            this.panelSource.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxDiagnosticInfo)).BeginInit();
            this.gbxConfig.SuspendLayout();
            this.panelCh17.SuspendLayout();
            this.panelCh16.SuspendLayout();
            this.panelCh15.SuspendLayout();
            this.panelCh14.SuspendLayout();
            this.panelCh13.SuspendLayout();
            this.panelCh12.SuspendLayout();
            this.panelCnt1.SuspendLayout();
            this.panelCnt0.SuspendLayout();
            this.panelCh11.SuspendLayout();
            this.panelCh9.SuspendLayout();
            this.panelCh8.SuspendLayout();
            this.panelCh10.SuspendLayout();
            this.panelCh7.SuspendLayout();
            this.panelCh6.SuspendLayout();
            this.panelCh5.SuspendLayout();
            this.panelCh4.SuspendLayout();
            this.panelCh3.SuspendLayout();
            this.panelCh1.SuspendLayout();
            this.panelCh0.SuspendLayout();
            this.panelCh2.SuspendLayout();
            this.tabPageModbus.SuspendLayout();
            this.panelLocateFunction.SuspendLayout();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(8, 8);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(295, 24);
            this.lblTitle.TabIndex = 2;
            this.lblTitle.Text = "ADAM-62XX (MODBUS)";
            // 
            // tabControlChannel
            // 
            this.tabControlChannel.Controls.Add(this.tabPageChannel);
            this.tabControlChannel.Controls.Add(this.tabPageModbus);
            this.tabControlChannel.Location = new System.Drawing.Point(8, 32);
            this.tabControlChannel.Name = "tabControlChannel";
            this.tabControlChannel.SelectedIndex = 0;
            this.tabControlChannel.Size = new System.Drawing.Size(552, 436);
            this.tabControlChannel.TabIndex = 0;
            // 
            // tabPageChannel
            // 
            this.tabPageChannel.Controls.Add(this.panelSource);
            this.tabPageChannel.Controls.Add(this.btnApplyWDT);
            this.tabPageChannel.Controls.Add(this.gbxConfig);
            this.tabPageChannel.Controls.Add(this.panelCh17);
            this.tabPageChannel.Controls.Add(this.panelCh16);
            this.tabPageChannel.Controls.Add(this.panelCh15);
            this.tabPageChannel.Controls.Add(this.panelCh14);
            this.tabPageChannel.Controls.Add(this.panelCh13);
            this.tabPageChannel.Controls.Add(this.panelCh12);
            this.tabPageChannel.Controls.Add(this.chbxPtoPWDT);
            this.tabPageChannel.Controls.Add(this.chbxCommWDT);
            this.tabPageChannel.Controls.Add(this.panelCnt1);
            this.tabPageChannel.Controls.Add(this.panelCnt0);
            this.tabPageChannel.Controls.Add(this.panelCh11);
            this.tabPageChannel.Controls.Add(this.panelCh9);
            this.tabPageChannel.Controls.Add(this.panelCh8);
            this.tabPageChannel.Controls.Add(this.panelCh10);
            this.tabPageChannel.Controls.Add(this.panelCh7);
            this.tabPageChannel.Controls.Add(this.panelCh6);
            this.tabPageChannel.Controls.Add(this.panelCh5);
            this.tabPageChannel.Controls.Add(this.panelCh4);
            this.tabPageChannel.Controls.Add(this.panelCh3);
            this.tabPageChannel.Controls.Add(this.panelCh1);
            this.tabPageChannel.Controls.Add(this.panelCh0);
            this.tabPageChannel.Controls.Add(this.panelCh2);
            this.tabPageChannel.Controls.Add(this.labelPromptString);
            this.tabPageChannel.Location = new System.Drawing.Point(4, 23);
            this.tabPageChannel.Name = "tabPageChannel";
            this.tabPageChannel.Size = new System.Drawing.Size(544, 409);
            this.tabPageChannel.TabIndex = 0;
            this.tabPageChannel.Text = "Channel setting";
            // 
            // panelSource
            // 
            this.panelSource.BackColor = System.Drawing.Color.SkyBlue;
            this.panelSource.Controls.Add(this.labelDiagnostic);
            this.panelSource.Controls.Add(this.pbxDiagnosticInfo);
            this.panelSource.Controls.Add(this.txtSource);
            this.panelSource.Controls.Add(this.label3);
            this.panelSource.Location = new System.Drawing.Point(8, 356);
            this.panelSource.Name = "panelSource";
            this.panelSource.Size = new System.Drawing.Size(381, 32);
            this.panelSource.TabIndex = 40;
            this.panelSource.Visible = false;
            // 
            // labelDiagnostic
            // 
            this.labelDiagnostic.AutoSize = true;
            this.labelDiagnostic.Location = new System.Drawing.Point(132, 27);
            this.labelDiagnostic.Name = "labelDiagnostic";
            this.labelDiagnostic.Size = new System.Drawing.Size(212, 14);
            this.labelDiagnostic.TabIndex = 65;
            this.labelDiagnostic.Text = "Move mouse over here to get more details.";
            this.labelDiagnostic.Visible = false;
            // 
            // pbxDiagnosticInfo
            // 
            this.pbxDiagnosticInfo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pbxDiagnosticInfo.BackgroundImage")));
            this.pbxDiagnosticInfo.Location = new System.Drawing.Point(108, 24);
            this.pbxDiagnosticInfo.Name = "pbxDiagnosticInfo";
            this.pbxDiagnosticInfo.Size = new System.Drawing.Size(22, 18);
            this.pbxDiagnosticInfo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbxDiagnosticInfo.TabIndex = 64;
            this.pbxDiagnosticInfo.TabStop = false;
            this.pbxDiagnosticInfo.Visible = false;
            // 
            // txtSource
            // 
            this.txtSource.Font = new System.Drawing.Font("新細明體", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.txtSource.Location = new System.Drawing.Point(134, 5);
            this.txtSource.Name = "txtSource";
            this.txtSource.ReadOnly = true;
            this.txtSource.Size = new System.Drawing.Size(240, 21);
            this.txtSource.TabIndex = 39;
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label3.Location = new System.Drawing.Point(5, 4);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(103, 24);
            this.label3.TabIndex = 1;
            this.label3.Text = "DO diagnostic status:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnApplyWDT
            // 
            this.btnApplyWDT.Location = new System.Drawing.Point(411, 254);
            this.btnApplyWDT.Name = "btnApplyWDT";
            this.btnApplyWDT.Size = new System.Drawing.Size(117, 24);
            this.btnApplyWDT.TabIndex = 38;
            this.btnApplyWDT.Text = "Apply FSV";
            this.btnApplyWDT.Click += new System.EventHandler(this.btnApplyWDT_Click);
            // 
            // gbxConfig
            // 
            this.gbxConfig.Controls.Add(this.btnSave);
            this.gbxConfig.Controls.Add(this.btnLoad);
            this.gbxConfig.Location = new System.Drawing.Point(399, 315);
            this.gbxConfig.Name = "gbxConfig";
            this.gbxConfig.Size = new System.Drawing.Size(139, 73);
            this.gbxConfig.TabIndex = 31;
            this.gbxConfig.TabStop = false;
            this.gbxConfig.Text = "Save/Load Configuration";
            this.gbxConfig.Visible = false;
            // 
            // btnSave
            // 
            this.btnSave.BackColor = System.Drawing.SystemColors.Control;
            this.btnSave.Location = new System.Drawing.Point(12, 16);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(117, 24);
            this.btnSave.TabIndex = 41;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnLoad
            // 
            this.btnLoad.BackColor = System.Drawing.SystemColors.Control;
            this.btnLoad.Location = new System.Drawing.Point(12, 41);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(117, 24);
            this.btnLoad.TabIndex = 42;
            this.btnLoad.Text = "Load";
            this.btnLoad.UseVisualStyleBackColor = false;
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // panelCh17
            // 
            this.panelCh17.BackColor = System.Drawing.Color.SkyBlue;
            this.panelCh17.Controls.Add(this.adamLight17);
            this.panelCh17.Controls.Add(this.cbxWDT17);
            this.panelCh17.Controls.Add(this.btnCh17);
            this.panelCh17.Location = new System.Drawing.Point(360, 208);
            this.panelCh17.Name = "panelCh17";
            this.panelCh17.Size = new System.Drawing.Size(176, 40);
            this.panelCh17.TabIndex = 0;
            // 
            // adamLight17
            // 
            this.adamLight17.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLight17.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLight17.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLight17.Location = new System.Drawing.Point(72, 8);
            this.adamLight17.Name = "adamLight17";
            this.adamLight17.Registration = "";
            this.adamLight17.Size = new System.Drawing.Size(24, 24);
            this.adamLight17.Style = Advantech.Graph.LightStyle.Round;
            this.adamLight17.TabIndex = 0;
            this.adamLight17.Value = false;
            // 
            // cbxWDT17
            // 
            this.cbxWDT17.Location = new System.Drawing.Point(104, 8);
            this.cbxWDT17.Name = "cbxWDT17";
            this.cbxWDT17.Size = new System.Drawing.Size(64, 24);
            this.cbxWDT17.TabIndex = 36;
            this.cbxWDT17.Text = "FSV";
            // 
            // btnCh17
            // 
            this.btnCh17.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh17.Location = new System.Drawing.Point(8, 8);
            this.btnCh17.Name = "btnCh17";
            this.btnCh17.Size = new System.Drawing.Size(56, 24);
            this.btnCh17.TabIndex = 18;
            this.btnCh17.Text = "DIO";
            this.btnCh17.UseVisualStyleBackColor = false;
            this.btnCh17.Click += new System.EventHandler(this.btnCh17_Click);
            // 
            // panelCh16
            // 
            this.panelCh16.BackColor = System.Drawing.Color.SkyBlue;
            this.panelCh16.Controls.Add(this.adamLight16);
            this.panelCh16.Controls.Add(this.cbxWDT16);
            this.panelCh16.Controls.Add(this.btnCh16);
            this.panelCh16.Location = new System.Drawing.Point(360, 168);
            this.panelCh16.Name = "panelCh16";
            this.panelCh16.Size = new System.Drawing.Size(176, 40);
            this.panelCh16.TabIndex = 1;
            // 
            // adamLight16
            // 
            this.adamLight16.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLight16.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLight16.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLight16.Location = new System.Drawing.Point(72, 8);
            this.adamLight16.Name = "adamLight16";
            this.adamLight16.Registration = "";
            this.adamLight16.Size = new System.Drawing.Size(24, 24);
            this.adamLight16.Style = Advantech.Graph.LightStyle.Round;
            this.adamLight16.TabIndex = 0;
            this.adamLight16.Value = false;
            // 
            // cbxWDT16
            // 
            this.cbxWDT16.Location = new System.Drawing.Point(104, 8);
            this.cbxWDT16.Name = "cbxWDT16";
            this.cbxWDT16.Size = new System.Drawing.Size(64, 24);
            this.cbxWDT16.TabIndex = 35;
            this.cbxWDT16.Text = "FSV";
            // 
            // btnCh16
            // 
            this.btnCh16.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh16.Location = new System.Drawing.Point(8, 8);
            this.btnCh16.Name = "btnCh16";
            this.btnCh16.Size = new System.Drawing.Size(56, 24);
            this.btnCh16.TabIndex = 17;
            this.btnCh16.Text = "DIO";
            this.btnCh16.UseVisualStyleBackColor = false;
            this.btnCh16.Click += new System.EventHandler(this.btnCh16_Click);
            // 
            // panelCh15
            // 
            this.panelCh15.BackColor = System.Drawing.Color.SkyBlue;
            this.panelCh15.Controls.Add(this.adamLight15);
            this.panelCh15.Controls.Add(this.cbxWDT15);
            this.panelCh15.Controls.Add(this.btnCh15);
            this.panelCh15.Location = new System.Drawing.Point(360, 128);
            this.panelCh15.Name = "panelCh15";
            this.panelCh15.Size = new System.Drawing.Size(176, 40);
            this.panelCh15.TabIndex = 2;
            // 
            // adamLight15
            // 
            this.adamLight15.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLight15.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLight15.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLight15.Location = new System.Drawing.Point(72, 8);
            this.adamLight15.Name = "adamLight15";
            this.adamLight15.Registration = "";
            this.adamLight15.Size = new System.Drawing.Size(24, 24);
            this.adamLight15.Style = Advantech.Graph.LightStyle.Round;
            this.adamLight15.TabIndex = 0;
            this.adamLight15.Value = false;
            // 
            // cbxWDT15
            // 
            this.cbxWDT15.Location = new System.Drawing.Point(104, 8);
            this.cbxWDT15.Name = "cbxWDT15";
            this.cbxWDT15.Size = new System.Drawing.Size(64, 24);
            this.cbxWDT15.TabIndex = 34;
            this.cbxWDT15.Text = "FSV";
            // 
            // btnCh15
            // 
            this.btnCh15.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh15.Location = new System.Drawing.Point(8, 8);
            this.btnCh15.Name = "btnCh15";
            this.btnCh15.Size = new System.Drawing.Size(56, 24);
            this.btnCh15.TabIndex = 16;
            this.btnCh15.Text = "DIO";
            this.btnCh15.UseVisualStyleBackColor = false;
            this.btnCh15.Click += new System.EventHandler(this.btnCh15_Click);
            // 
            // panelCh14
            // 
            this.panelCh14.BackColor = System.Drawing.Color.SkyBlue;
            this.panelCh14.Controls.Add(this.adamLight14);
            this.panelCh14.Controls.Add(this.cbxWDT14);
            this.panelCh14.Controls.Add(this.btnCh14);
            this.panelCh14.Location = new System.Drawing.Point(360, 88);
            this.panelCh14.Name = "panelCh14";
            this.panelCh14.Size = new System.Drawing.Size(176, 40);
            this.panelCh14.TabIndex = 3;
            // 
            // adamLight14
            // 
            this.adamLight14.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLight14.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLight14.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLight14.Location = new System.Drawing.Point(72, 8);
            this.adamLight14.Name = "adamLight14";
            this.adamLight14.Registration = "";
            this.adamLight14.Size = new System.Drawing.Size(24, 24);
            this.adamLight14.Style = Advantech.Graph.LightStyle.Round;
            this.adamLight14.TabIndex = 0;
            this.adamLight14.Value = false;
            // 
            // cbxWDT14
            // 
            this.cbxWDT14.Location = new System.Drawing.Point(104, 8);
            this.cbxWDT14.Name = "cbxWDT14";
            this.cbxWDT14.Size = new System.Drawing.Size(64, 24);
            this.cbxWDT14.TabIndex = 33;
            this.cbxWDT14.Text = "FSV";
            // 
            // btnCh14
            // 
            this.btnCh14.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh14.Location = new System.Drawing.Point(8, 8);
            this.btnCh14.Name = "btnCh14";
            this.btnCh14.Size = new System.Drawing.Size(56, 24);
            this.btnCh14.TabIndex = 15;
            this.btnCh14.Text = "DIO";
            this.btnCh14.UseVisualStyleBackColor = false;
            this.btnCh14.Click += new System.EventHandler(this.btnCh14_Click);
            // 
            // panelCh13
            // 
            this.panelCh13.BackColor = System.Drawing.Color.SkyBlue;
            this.panelCh13.Controls.Add(this.adamLight13);
            this.panelCh13.Controls.Add(this.cbxWDT13);
            this.panelCh13.Controls.Add(this.btnCh13);
            this.panelCh13.Location = new System.Drawing.Point(360, 48);
            this.panelCh13.Name = "panelCh13";
            this.panelCh13.Size = new System.Drawing.Size(176, 40);
            this.panelCh13.TabIndex = 4;
            // 
            // adamLight13
            // 
            this.adamLight13.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLight13.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLight13.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLight13.Location = new System.Drawing.Point(72, 8);
            this.adamLight13.Name = "adamLight13";
            this.adamLight13.Registration = "";
            this.adamLight13.Size = new System.Drawing.Size(24, 24);
            this.adamLight13.Style = Advantech.Graph.LightStyle.Round;
            this.adamLight13.TabIndex = 0;
            this.adamLight13.Value = false;
            // 
            // cbxWDT13
            // 
            this.cbxWDT13.Location = new System.Drawing.Point(104, 8);
            this.cbxWDT13.Name = "cbxWDT13";
            this.cbxWDT13.Size = new System.Drawing.Size(64, 24);
            this.cbxWDT13.TabIndex = 32;
            this.cbxWDT13.Text = "FSV";
            // 
            // btnCh13
            // 
            this.btnCh13.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh13.Location = new System.Drawing.Point(8, 8);
            this.btnCh13.Name = "btnCh13";
            this.btnCh13.Size = new System.Drawing.Size(56, 24);
            this.btnCh13.TabIndex = 14;
            this.btnCh13.Text = "DIO";
            this.btnCh13.UseVisualStyleBackColor = false;
            this.btnCh13.Click += new System.EventHandler(this.btnCh13_Click);
            // 
            // panelCh12
            // 
            this.panelCh12.BackColor = System.Drawing.Color.SkyBlue;
            this.panelCh12.Controls.Add(this.adamLight12);
            this.panelCh12.Controls.Add(this.cbxWDT12);
            this.panelCh12.Controls.Add(this.btnCh12);
            this.panelCh12.Location = new System.Drawing.Point(360, 8);
            this.panelCh12.Name = "panelCh12";
            this.panelCh12.Size = new System.Drawing.Size(176, 40);
            this.panelCh12.TabIndex = 5;
            // 
            // adamLight12
            // 
            this.adamLight12.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLight12.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLight12.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLight12.Location = new System.Drawing.Point(72, 8);
            this.adamLight12.Name = "adamLight12";
            this.adamLight12.Registration = "";
            this.adamLight12.Size = new System.Drawing.Size(24, 24);
            this.adamLight12.Style = Advantech.Graph.LightStyle.Round;
            this.adamLight12.TabIndex = 0;
            this.adamLight12.Value = false;
            // 
            // cbxWDT12
            // 
            this.cbxWDT12.Location = new System.Drawing.Point(104, 8);
            this.cbxWDT12.Name = "cbxWDT12";
            this.cbxWDT12.Size = new System.Drawing.Size(64, 24);
            this.cbxWDT12.TabIndex = 31;
            this.cbxWDT12.Text = "FSV";
            // 
            // btnCh12
            // 
            this.btnCh12.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh12.Location = new System.Drawing.Point(8, 8);
            this.btnCh12.Name = "btnCh12";
            this.btnCh12.Size = new System.Drawing.Size(56, 24);
            this.btnCh12.TabIndex = 13;
            this.btnCh12.Text = "DIO";
            this.btnCh12.UseVisualStyleBackColor = false;
            this.btnCh12.Click += new System.EventHandler(this.btnCh12_Click);
            // 
            // chbxPtoPWDT
            // 
            this.chbxPtoPWDT.AutoSize = true;
            this.chbxPtoPWDT.Location = new System.Drawing.Point(142, 301);
            this.chbxPtoPWDT.Name = "chbxPtoPWDT";
            this.chbxPtoPWDT.Size = new System.Drawing.Size(94, 18);
            this.chbxPtoPWDT.TabIndex = 37;
            this.chbxPtoPWDT.Text = "P2P/GCL WDT";
            this.chbxPtoPWDT.CheckedChanged += new System.EventHandler(this.chbxPtoPWDT_CheckedChanged);
            // 
            // chbxCommWDT
            // 
            this.chbxCommWDT.AutoSize = true;
            this.chbxCommWDT.Location = new System.Drawing.Point(8, 301);
            this.chbxCommWDT.Name = "chbxCommWDT";
            this.chbxCommWDT.Size = new System.Drawing.Size(124, 18);
            this.chbxCommWDT.TabIndex = 37;
            this.chbxCommWDT.Text = "Commnuication WDT";
            this.chbxCommWDT.CheckedChanged += new System.EventHandler(this.cbxWDTEnable_CheckedChanged);
            // 
            // panelCnt1
            // 
            this.panelCnt1.BackColor = System.Drawing.Color.SkyBlue;
            this.panelCnt1.Controls.Add(this.txtCnt1);
            this.panelCnt1.Controls.Add(this.label2);
            this.panelCnt1.Location = new System.Drawing.Point(199, 323);
            this.panelCnt1.Name = "panelCnt1";
            this.panelCnt1.Size = new System.Drawing.Size(190, 32);
            this.panelCnt1.TabIndex = 8;
            this.panelCnt1.Visible = false;
            // 
            // txtCnt1
            // 
            this.txtCnt1.Location = new System.Drawing.Point(103, 5);
            this.txtCnt1.Name = "txtCnt1";
            this.txtCnt1.ReadOnly = true;
            this.txtCnt1.Size = new System.Drawing.Size(80, 20);
            this.txtCnt1.TabIndex = 40;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(5, 4);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(72, 24);
            this.label2.TabIndex = 1;
            this.label2.Text = "Counter-1:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelCnt0
            // 
            this.panelCnt0.BackColor = System.Drawing.Color.SkyBlue;
            this.panelCnt0.Controls.Add(this.txtCnt0);
            this.panelCnt0.Controls.Add(this.label1);
            this.panelCnt0.Location = new System.Drawing.Point(8, 323);
            this.panelCnt0.Name = "panelCnt0";
            this.panelCnt0.Size = new System.Drawing.Size(190, 32);
            this.panelCnt0.TabIndex = 9;
            this.panelCnt0.Visible = false;
            // 
            // txtCnt0
            // 
            this.txtCnt0.Location = new System.Drawing.Point(103, 5);
            this.txtCnt0.Name = "txtCnt0";
            this.txtCnt0.ReadOnly = true;
            this.txtCnt0.Size = new System.Drawing.Size(80, 20);
            this.txtCnt0.TabIndex = 39;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(5, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 24);
            this.label1.TabIndex = 1;
            this.label1.Text = "Counter-0:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelCh11
            // 
            this.panelCh11.BackColor = System.Drawing.Color.SkyBlue;
            this.panelCh11.Controls.Add(this.adamLight11);
            this.panelCh11.Controls.Add(this.cbxWDT11);
            this.panelCh11.Controls.Add(this.btnCh11);
            this.panelCh11.Location = new System.Drawing.Point(184, 208);
            this.panelCh11.Name = "panelCh11";
            this.panelCh11.Size = new System.Drawing.Size(176, 40);
            this.panelCh11.TabIndex = 10;
            // 
            // adamLight11
            // 
            this.adamLight11.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLight11.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLight11.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLight11.Location = new System.Drawing.Point(72, 8);
            this.adamLight11.Name = "adamLight11";
            this.adamLight11.Registration = "";
            this.adamLight11.Size = new System.Drawing.Size(24, 24);
            this.adamLight11.Style = Advantech.Graph.LightStyle.Round;
            this.adamLight11.TabIndex = 0;
            this.adamLight11.Value = false;
            // 
            // cbxWDT11
            // 
            this.cbxWDT11.Location = new System.Drawing.Point(104, 8);
            this.cbxWDT11.Name = "cbxWDT11";
            this.cbxWDT11.Size = new System.Drawing.Size(64, 24);
            this.cbxWDT11.TabIndex = 30;
            this.cbxWDT11.Text = "FSV";
            // 
            // btnCh11
            // 
            this.btnCh11.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh11.Location = new System.Drawing.Point(8, 8);
            this.btnCh11.Name = "btnCh11";
            this.btnCh11.Size = new System.Drawing.Size(56, 24);
            this.btnCh11.TabIndex = 12;
            this.btnCh11.Text = "DIO";
            this.btnCh11.UseVisualStyleBackColor = false;
            this.btnCh11.Click += new System.EventHandler(this.btnCh11_Click);
            // 
            // panelCh9
            // 
            this.panelCh9.BackColor = System.Drawing.Color.SkyBlue;
            this.panelCh9.Controls.Add(this.adamLight9);
            this.panelCh9.Controls.Add(this.cbxWDT9);
            this.panelCh9.Controls.Add(this.btnCh9);
            this.panelCh9.Location = new System.Drawing.Point(184, 128);
            this.panelCh9.Name = "panelCh9";
            this.panelCh9.Size = new System.Drawing.Size(176, 40);
            this.panelCh9.TabIndex = 11;
            // 
            // adamLight9
            // 
            this.adamLight9.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLight9.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLight9.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLight9.Location = new System.Drawing.Point(72, 8);
            this.adamLight9.Name = "adamLight9";
            this.adamLight9.Registration = "";
            this.adamLight9.Size = new System.Drawing.Size(24, 24);
            this.adamLight9.Style = Advantech.Graph.LightStyle.Round;
            this.adamLight9.TabIndex = 0;
            this.adamLight9.Value = false;
            // 
            // cbxWDT9
            // 
            this.cbxWDT9.Location = new System.Drawing.Point(104, 8);
            this.cbxWDT9.Name = "cbxWDT9";
            this.cbxWDT9.Size = new System.Drawing.Size(64, 24);
            this.cbxWDT9.TabIndex = 28;
            this.cbxWDT9.Text = "FSV";
            // 
            // btnCh9
            // 
            this.btnCh9.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh9.Location = new System.Drawing.Point(8, 8);
            this.btnCh9.Name = "btnCh9";
            this.btnCh9.Size = new System.Drawing.Size(56, 24);
            this.btnCh9.TabIndex = 10;
            this.btnCh9.Text = "DIO";
            this.btnCh9.UseVisualStyleBackColor = false;
            this.btnCh9.Click += new System.EventHandler(this.btnCh9_Click);
            // 
            // panelCh8
            // 
            this.panelCh8.BackColor = System.Drawing.Color.SkyBlue;
            this.panelCh8.Controls.Add(this.adamLight8);
            this.panelCh8.Controls.Add(this.cbxWDT8);
            this.panelCh8.Controls.Add(this.btnCh8);
            this.panelCh8.Location = new System.Drawing.Point(184, 88);
            this.panelCh8.Name = "panelCh8";
            this.panelCh8.Size = new System.Drawing.Size(176, 40);
            this.panelCh8.TabIndex = 12;
            // 
            // adamLight8
            // 
            this.adamLight8.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLight8.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLight8.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLight8.Location = new System.Drawing.Point(72, 8);
            this.adamLight8.Name = "adamLight8";
            this.adamLight8.Registration = "";
            this.adamLight8.Size = new System.Drawing.Size(24, 24);
            this.adamLight8.Style = Advantech.Graph.LightStyle.Round;
            this.adamLight8.TabIndex = 0;
            this.adamLight8.Value = false;
            // 
            // cbxWDT8
            // 
            this.cbxWDT8.Location = new System.Drawing.Point(104, 8);
            this.cbxWDT8.Name = "cbxWDT8";
            this.cbxWDT8.Size = new System.Drawing.Size(64, 24);
            this.cbxWDT8.TabIndex = 27;
            this.cbxWDT8.Text = "FSV";
            // 
            // btnCh8
            // 
            this.btnCh8.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh8.Location = new System.Drawing.Point(8, 8);
            this.btnCh8.Name = "btnCh8";
            this.btnCh8.Size = new System.Drawing.Size(56, 24);
            this.btnCh8.TabIndex = 9;
            this.btnCh8.Text = "DIO";
            this.btnCh8.UseVisualStyleBackColor = false;
            this.btnCh8.Click += new System.EventHandler(this.btnCh8_Click);
            // 
            // panelCh10
            // 
            this.panelCh10.BackColor = System.Drawing.Color.SkyBlue;
            this.panelCh10.Controls.Add(this.adamLight10);
            this.panelCh10.Controls.Add(this.cbxWDT10);
            this.panelCh10.Controls.Add(this.btnCh10);
            this.panelCh10.Location = new System.Drawing.Point(184, 168);
            this.panelCh10.Name = "panelCh10";
            this.panelCh10.Size = new System.Drawing.Size(176, 40);
            this.panelCh10.TabIndex = 13;
            // 
            // adamLight10
            // 
            this.adamLight10.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLight10.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLight10.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLight10.Location = new System.Drawing.Point(72, 8);
            this.adamLight10.Name = "adamLight10";
            this.adamLight10.Registration = "";
            this.adamLight10.Size = new System.Drawing.Size(24, 24);
            this.adamLight10.Style = Advantech.Graph.LightStyle.Round;
            this.adamLight10.TabIndex = 0;
            this.adamLight10.Value = false;
            // 
            // cbxWDT10
            // 
            this.cbxWDT10.Location = new System.Drawing.Point(104, 8);
            this.cbxWDT10.Name = "cbxWDT10";
            this.cbxWDT10.Size = new System.Drawing.Size(64, 24);
            this.cbxWDT10.TabIndex = 29;
            this.cbxWDT10.Text = "FSV";
            // 
            // btnCh10
            // 
            this.btnCh10.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh10.Location = new System.Drawing.Point(8, 8);
            this.btnCh10.Name = "btnCh10";
            this.btnCh10.Size = new System.Drawing.Size(56, 24);
            this.btnCh10.TabIndex = 11;
            this.btnCh10.Text = "DIO";
            this.btnCh10.UseVisualStyleBackColor = false;
            this.btnCh10.Click += new System.EventHandler(this.btnCh10_Click);
            // 
            // panelCh7
            // 
            this.panelCh7.BackColor = System.Drawing.Color.SkyBlue;
            this.panelCh7.Controls.Add(this.adamLight7);
            this.panelCh7.Controls.Add(this.cbxWDT7);
            this.panelCh7.Controls.Add(this.btnCh7);
            this.panelCh7.Location = new System.Drawing.Point(184, 48);
            this.panelCh7.Name = "panelCh7";
            this.panelCh7.Size = new System.Drawing.Size(176, 40);
            this.panelCh7.TabIndex = 14;
            // 
            // adamLight7
            // 
            this.adamLight7.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLight7.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLight7.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLight7.Location = new System.Drawing.Point(72, 8);
            this.adamLight7.Name = "adamLight7";
            this.adamLight7.Registration = "";
            this.adamLight7.Size = new System.Drawing.Size(24, 24);
            this.adamLight7.Style = Advantech.Graph.LightStyle.Round;
            this.adamLight7.TabIndex = 0;
            this.adamLight7.Value = false;
            // 
            // cbxWDT7
            // 
            this.cbxWDT7.Location = new System.Drawing.Point(104, 8);
            this.cbxWDT7.Name = "cbxWDT7";
            this.cbxWDT7.Size = new System.Drawing.Size(64, 24);
            this.cbxWDT7.TabIndex = 26;
            this.cbxWDT7.Text = "FSV";
            // 
            // btnCh7
            // 
            this.btnCh7.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh7.Location = new System.Drawing.Point(8, 8);
            this.btnCh7.Name = "btnCh7";
            this.btnCh7.Size = new System.Drawing.Size(56, 24);
            this.btnCh7.TabIndex = 8;
            this.btnCh7.Text = "DIO";
            this.btnCh7.UseVisualStyleBackColor = false;
            this.btnCh7.Click += new System.EventHandler(this.btnCh7_Click);
            // 
            // panelCh6
            // 
            this.panelCh6.BackColor = System.Drawing.Color.SkyBlue;
            this.panelCh6.Controls.Add(this.adamLight6);
            this.panelCh6.Controls.Add(this.cbxWDT6);
            this.panelCh6.Controls.Add(this.btnCh6);
            this.panelCh6.Location = new System.Drawing.Point(184, 8);
            this.panelCh6.Name = "panelCh6";
            this.panelCh6.Size = new System.Drawing.Size(176, 40);
            this.panelCh6.TabIndex = 15;
            // 
            // adamLight6
            // 
            this.adamLight6.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLight6.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLight6.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLight6.Location = new System.Drawing.Point(72, 8);
            this.adamLight6.Name = "adamLight6";
            this.adamLight6.Registration = "";
            this.adamLight6.Size = new System.Drawing.Size(24, 24);
            this.adamLight6.Style = Advantech.Graph.LightStyle.Round;
            this.adamLight6.TabIndex = 0;
            this.adamLight6.Value = false;
            // 
            // cbxWDT6
            // 
            this.cbxWDT6.Location = new System.Drawing.Point(104, 8);
            this.cbxWDT6.Name = "cbxWDT6";
            this.cbxWDT6.Size = new System.Drawing.Size(64, 24);
            this.cbxWDT6.TabIndex = 25;
            this.cbxWDT6.Text = "FSV";
            // 
            // btnCh6
            // 
            this.btnCh6.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh6.Location = new System.Drawing.Point(8, 8);
            this.btnCh6.Name = "btnCh6";
            this.btnCh6.Size = new System.Drawing.Size(56, 24);
            this.btnCh6.TabIndex = 7;
            this.btnCh6.Text = "DIO";
            this.btnCh6.UseVisualStyleBackColor = false;
            this.btnCh6.Click += new System.EventHandler(this.btnCh6_Click);
            // 
            // panelCh5
            // 
            this.panelCh5.BackColor = System.Drawing.Color.SkyBlue;
            this.panelCh5.Controls.Add(this.adamLight5);
            this.panelCh5.Controls.Add(this.cbxWDT5);
            this.panelCh5.Controls.Add(this.btnCh5);
            this.panelCh5.Location = new System.Drawing.Point(8, 208);
            this.panelCh5.Name = "panelCh5";
            this.panelCh5.Size = new System.Drawing.Size(176, 40);
            this.panelCh5.TabIndex = 16;
            // 
            // adamLight5
            // 
            this.adamLight5.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLight5.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLight5.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLight5.Location = new System.Drawing.Point(72, 8);
            this.adamLight5.Name = "adamLight5";
            this.adamLight5.Registration = "";
            this.adamLight5.Size = new System.Drawing.Size(24, 24);
            this.adamLight5.Style = Advantech.Graph.LightStyle.Round;
            this.adamLight5.TabIndex = 0;
            this.adamLight5.Value = false;
            // 
            // cbxWDT5
            // 
            this.cbxWDT5.Location = new System.Drawing.Point(104, 8);
            this.cbxWDT5.Name = "cbxWDT5";
            this.cbxWDT5.Size = new System.Drawing.Size(64, 24);
            this.cbxWDT5.TabIndex = 24;
            this.cbxWDT5.Text = "FSV";
            // 
            // btnCh5
            // 
            this.btnCh5.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh5.Location = new System.Drawing.Point(8, 8);
            this.btnCh5.Name = "btnCh5";
            this.btnCh5.Size = new System.Drawing.Size(56, 24);
            this.btnCh5.TabIndex = 6;
            this.btnCh5.Text = "DIO";
            this.btnCh5.UseVisualStyleBackColor = false;
            this.btnCh5.Click += new System.EventHandler(this.btnCh5_Click);
            // 
            // panelCh4
            // 
            this.panelCh4.BackColor = System.Drawing.Color.SkyBlue;
            this.panelCh4.Controls.Add(this.adamLight4);
            this.panelCh4.Controls.Add(this.cbxWDT4);
            this.panelCh4.Controls.Add(this.btnCh4);
            this.panelCh4.Location = new System.Drawing.Point(8, 168);
            this.panelCh4.Name = "panelCh4";
            this.panelCh4.Size = new System.Drawing.Size(176, 40);
            this.panelCh4.TabIndex = 17;
            // 
            // adamLight4
            // 
            this.adamLight4.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLight4.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLight4.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLight4.Location = new System.Drawing.Point(72, 8);
            this.adamLight4.Name = "adamLight4";
            this.adamLight4.Registration = "";
            this.adamLight4.Size = new System.Drawing.Size(24, 24);
            this.adamLight4.Style = Advantech.Graph.LightStyle.Round;
            this.adamLight4.TabIndex = 0;
            this.adamLight4.Value = false;
            // 
            // cbxWDT4
            // 
            this.cbxWDT4.Location = new System.Drawing.Point(104, 8);
            this.cbxWDT4.Name = "cbxWDT4";
            this.cbxWDT4.Size = new System.Drawing.Size(64, 24);
            this.cbxWDT4.TabIndex = 23;
            this.cbxWDT4.Text = "FSV";
            // 
            // btnCh4
            // 
            this.btnCh4.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh4.Location = new System.Drawing.Point(8, 8);
            this.btnCh4.Name = "btnCh4";
            this.btnCh4.Size = new System.Drawing.Size(56, 24);
            this.btnCh4.TabIndex = 5;
            this.btnCh4.Text = "DIO";
            this.btnCh4.UseVisualStyleBackColor = false;
            this.btnCh4.Click += new System.EventHandler(this.btnCh4_Click);
            // 
            // panelCh3
            // 
            this.panelCh3.BackColor = System.Drawing.Color.SkyBlue;
            this.panelCh3.Controls.Add(this.adamLight3);
            this.panelCh3.Controls.Add(this.cbxWDT3);
            this.panelCh3.Controls.Add(this.btnCh3);
            this.panelCh3.Location = new System.Drawing.Point(8, 128);
            this.panelCh3.Name = "panelCh3";
            this.panelCh3.Size = new System.Drawing.Size(176, 40);
            this.panelCh3.TabIndex = 18;
            // 
            // adamLight3
            // 
            this.adamLight3.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLight3.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLight3.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLight3.Location = new System.Drawing.Point(72, 8);
            this.adamLight3.Name = "adamLight3";
            this.adamLight3.Registration = "";
            this.adamLight3.Size = new System.Drawing.Size(24, 24);
            this.adamLight3.Style = Advantech.Graph.LightStyle.Round;
            this.adamLight3.TabIndex = 0;
            this.adamLight3.Value = false;
            // 
            // cbxWDT3
            // 
            this.cbxWDT3.Location = new System.Drawing.Point(104, 8);
            this.cbxWDT3.Name = "cbxWDT3";
            this.cbxWDT3.Size = new System.Drawing.Size(64, 24);
            this.cbxWDT3.TabIndex = 22;
            this.cbxWDT3.Text = "FSV";
            // 
            // btnCh3
            // 
            this.btnCh3.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh3.Location = new System.Drawing.Point(8, 8);
            this.btnCh3.Name = "btnCh3";
            this.btnCh3.Size = new System.Drawing.Size(56, 24);
            this.btnCh3.TabIndex = 4;
            this.btnCh3.Text = "DIO";
            this.btnCh3.UseVisualStyleBackColor = false;
            this.btnCh3.Click += new System.EventHandler(this.btnCh3_Click);
            // 
            // panelCh1
            // 
            this.panelCh1.BackColor = System.Drawing.Color.SkyBlue;
            this.panelCh1.Controls.Add(this.adamLight1);
            this.panelCh1.Controls.Add(this.cbxWDT1);
            this.panelCh1.Controls.Add(this.btnCh1);
            this.panelCh1.Location = new System.Drawing.Point(8, 48);
            this.panelCh1.Name = "panelCh1";
            this.panelCh1.Size = new System.Drawing.Size(176, 40);
            this.panelCh1.TabIndex = 19;
            // 
            // adamLight1
            // 
            this.adamLight1.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLight1.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLight1.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLight1.Location = new System.Drawing.Point(72, 8);
            this.adamLight1.Name = "adamLight1";
            this.adamLight1.Registration = "";
            this.adamLight1.Size = new System.Drawing.Size(24, 24);
            this.adamLight1.Style = Advantech.Graph.LightStyle.Round;
            this.adamLight1.TabIndex = 0;
            this.adamLight1.Value = false;
            // 
            // cbxWDT1
            // 
            this.cbxWDT1.Location = new System.Drawing.Point(104, 8);
            this.cbxWDT1.Name = "cbxWDT1";
            this.cbxWDT1.Size = new System.Drawing.Size(64, 24);
            this.cbxWDT1.TabIndex = 20;
            this.cbxWDT1.Text = "FSV";
            // 
            // btnCh1
            // 
            this.btnCh1.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh1.Location = new System.Drawing.Point(8, 8);
            this.btnCh1.Name = "btnCh1";
            this.btnCh1.Size = new System.Drawing.Size(56, 24);
            this.btnCh1.TabIndex = 2;
            this.btnCh1.Text = "DIO";
            this.btnCh1.UseVisualStyleBackColor = false;
            this.btnCh1.Click += new System.EventHandler(this.btnCh1_Click);
            // 
            // panelCh0
            // 
            this.panelCh0.BackColor = System.Drawing.Color.SkyBlue;
            this.panelCh0.Controls.Add(this.adamLight0);
            this.panelCh0.Controls.Add(this.cbxWDT0);
            this.panelCh0.Controls.Add(this.btnCh0);
            this.panelCh0.Location = new System.Drawing.Point(8, 8);
            this.panelCh0.Name = "panelCh0";
            this.panelCh0.Size = new System.Drawing.Size(176, 40);
            this.panelCh0.TabIndex = 20;
            // 
            // adamLight0
            // 
            this.adamLight0.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLight0.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLight0.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLight0.Location = new System.Drawing.Point(72, 8);
            this.adamLight0.Name = "adamLight0";
            this.adamLight0.Registration = "";
            this.adamLight0.Size = new System.Drawing.Size(24, 24);
            this.adamLight0.Style = Advantech.Graph.LightStyle.Round;
            this.adamLight0.TabIndex = 0;
            this.adamLight0.Value = false;
            // 
            // cbxWDT0
            // 
            this.cbxWDT0.Location = new System.Drawing.Point(104, 8);
            this.cbxWDT0.Name = "cbxWDT0";
            this.cbxWDT0.Size = new System.Drawing.Size(64, 24);
            this.cbxWDT0.TabIndex = 19;
            this.cbxWDT0.Text = "FSV";
            // 
            // btnCh0
            // 
            this.btnCh0.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh0.Location = new System.Drawing.Point(8, 8);
            this.btnCh0.Name = "btnCh0";
            this.btnCh0.Size = new System.Drawing.Size(56, 24);
            this.btnCh0.TabIndex = 1;
            this.btnCh0.Text = "DIO";
            this.btnCh0.UseVisualStyleBackColor = false;
            this.btnCh0.Click += new System.EventHandler(this.btnCh0_Click);
            // 
            // panelCh2
            // 
            this.panelCh2.BackColor = System.Drawing.Color.SkyBlue;
            this.panelCh2.Controls.Add(this.adamLight2);
            this.panelCh2.Controls.Add(this.cbxWDT2);
            this.panelCh2.Controls.Add(this.btnCh2);
            this.panelCh2.Location = new System.Drawing.Point(8, 88);
            this.panelCh2.Name = "panelCh2";
            this.panelCh2.Size = new System.Drawing.Size(176, 40);
            this.panelCh2.TabIndex = 21;
            // 
            // adamLight2
            // 
            this.adamLight2.BackColor = System.Drawing.Color.SkyBlue;
            this.adamLight2.LightOffColor = System.Drawing.Color.LightGray;
            this.adamLight2.LightOnColor = System.Drawing.Color.Yellow;
            this.adamLight2.Location = new System.Drawing.Point(72, 8);
            this.adamLight2.Name = "adamLight2";
            this.adamLight2.Registration = "";
            this.adamLight2.Size = new System.Drawing.Size(24, 24);
            this.adamLight2.Style = Advantech.Graph.LightStyle.Round;
            this.adamLight2.TabIndex = 0;
            this.adamLight2.Value = false;
            // 
            // cbxWDT2
            // 
            this.cbxWDT2.Location = new System.Drawing.Point(104, 8);
            this.cbxWDT2.Name = "cbxWDT2";
            this.cbxWDT2.Size = new System.Drawing.Size(64, 24);
            this.cbxWDT2.TabIndex = 21;
            this.cbxWDT2.Text = "FSV";
            // 
            // btnCh2
            // 
            this.btnCh2.BackColor = System.Drawing.SystemColors.Control;
            this.btnCh2.Location = new System.Drawing.Point(8, 8);
            this.btnCh2.Name = "btnCh2";
            this.btnCh2.Size = new System.Drawing.Size(56, 24);
            this.btnCh2.TabIndex = 3;
            this.btnCh2.Text = "DIO";
            this.btnCh2.UseVisualStyleBackColor = false;
            this.btnCh2.Click += new System.EventHandler(this.btnCh2_Click);
            // 
            // labelPromptString
            // 
            this.labelPromptString.AutoSize = true;
            this.labelPromptString.Location = new System.Drawing.Point(8, 253);
            this.labelPromptString.Name = "labelPromptString";
            this.labelPromptString.Size = new System.Drawing.Size(406, 42);
            this.labelPromptString.TabIndex = 22;
            this.labelPromptString.Text = resources.GetString("labelPromptString.Text");
            this.labelPromptString.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tabPageModbus
            // 
            this.tabPageModbus.Controls.Add(this.listViewModbus);
            this.tabPageModbus.Location = new System.Drawing.Point(4, 22);
            this.tabPageModbus.Name = "tabPageModbus";
            this.tabPageModbus.Size = new System.Drawing.Size(544, 410);
            this.tabPageModbus.TabIndex = 1;
            this.tabPageModbus.Text = "Modbus";
            this.tabPageModbus.Visible = false;
            // 
            // listViewModbus
            // 
            this.listViewModbus.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderLocation,
            this.columnHeaderType,
            this.columnHeaderValDec,
            this.columnHeaderDescription,
            this.ColumnHeaderMode});
            this.listViewModbus.HideSelection = false;
            this.listViewModbus.Location = new System.Drawing.Point(8, 8);
            this.listViewModbus.Name = "listViewModbus";
            this.listViewModbus.Size = new System.Drawing.Size(528, 376);
            this.listViewModbus.TabIndex = 0;
            this.listViewModbus.UseCompatibleStateImageBehavior = false;
            this.listViewModbus.View = System.Windows.Forms.View.Details;
            // 
            // columnHeaderLocation
            // 
            this.columnHeaderLocation.Text = "Address";
            this.columnHeaderLocation.Width = 80;
            // 
            // columnHeaderType
            // 
            this.columnHeaderType.Text = "Type";
            // 
            // columnHeaderValDec
            // 
            this.columnHeaderValDec.Text = "Value";
            this.columnHeaderValDec.Width = 90;
            // 
            // columnHeaderDescription
            // 
            this.columnHeaderDescription.Text = "Description";
            this.columnHeaderDescription.Width = 120;
            // 
            // ColumnHeaderMode
            // 
            this.ColumnHeaderMode.Text = "Mode";
            this.ColumnHeaderMode.Width = 160;
            // 
            // btnEnableLocate
            // 
            this.btnEnableLocate.Location = new System.Drawing.Point(58, 4);
            this.btnEnableLocate.Name = "btnEnableLocate";
            this.btnEnableLocate.Size = new System.Drawing.Size(75, 23);
            this.btnEnableLocate.TabIndex = 4;
            this.btnEnableLocate.Text = "Enable";
            this.btnEnableLocate.UseVisualStyleBackColor = true;
            this.btnEnableLocate.Click += new System.EventHandler(this.btnEnableLocate_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(14, 8);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(40, 14);
            this.label4.TabIndex = 3;
            this.label4.Text = "Locate";
            // 
            // panelLocateFunction
            // 
            this.panelLocateFunction.Controls.Add(this.label4);
            this.panelLocateFunction.Controls.Add(this.btnEnableLocate);
            this.panelLocateFunction.Location = new System.Drawing.Point(416, 2);
            this.panelLocateFunction.Name = "panelLocateFunction";
            this.panelLocateFunction.Size = new System.Drawing.Size(154, 31);
            this.panelLocateFunction.TabIndex = 5;
            // 
            // FormAdam62XXDIO
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(576, 470);
            this.Controls.Add(this.panelLocateFunction);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.tabControlChannel);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormAdam62XXDIO";
            this.Text = "FormAdam62XXDIO";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormAdam62XXDIO_Closing);
            this.Load += new System.EventHandler(this.FormAdam62XXDIO_Load);
            this.tabControlChannel.ResumeLayout(false);
            this.tabPageChannel.ResumeLayout(false);
            this.tabPageChannel.PerformLayout();
            this.panelSource.ResumeLayout(false);
            this.panelSource.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxDiagnosticInfo)).EndInit();
            this.gbxConfig.ResumeLayout(false);
            this.panelCh17.ResumeLayout(false);
            this.panelCh16.ResumeLayout(false);
            this.panelCh15.ResumeLayout(false);
            this.panelCh14.ResumeLayout(false);
            this.panelCh13.ResumeLayout(false);
            this.panelCh12.ResumeLayout(false);
            this.panelCnt1.ResumeLayout(false);
            this.panelCnt1.PerformLayout();
            this.panelCnt0.ResumeLayout(false);
            this.panelCnt0.PerformLayout();
            this.panelCh11.ResumeLayout(false);
            this.panelCh9.ResumeLayout(false);
            this.panelCh8.ResumeLayout(false);
            this.panelCh10.ResumeLayout(false);
            this.panelCh7.ResumeLayout(false);
            this.panelCh6.ResumeLayout(false);
            this.panelCh5.ResumeLayout(false);
            this.panelCh4.ResumeLayout(false);
            this.panelCh3.ResumeLayout(false);
            this.panelCh1.ResumeLayout(false);
            this.panelCh0.ResumeLayout(false);
            this.panelCh2.ResumeLayout(false);
            this.tabPageModbus.ResumeLayout(false);
            this.panelLocateFunction.ResumeLayout(false);
            this.panelLocateFunction.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

        private void FormAdam62XXDIO_Load(object sender, System.EventArgs e)
		{
            if (m_Adam6000Type == Adam6000Type.Adam6250)
            {
                InitAdam6250();
            }
            else if (m_Adam6000Type == Adam6000Type.Adam6251)
            {
                InitAdam6251();
            }
            else if (m_Adam6000Type == Adam6000Type.Adam6256)
            {
                InitAdam6256();
            }
            else if (m_Adam6000Type == Adam6000Type.Adam6260)
            {
                InitAdam6260();
            }
            else if (m_Adam6000Type == Adam6000Type.AMAT16266 || m_Adam6000Type == Adam6000Type.Adam6265)
            {
                InitAdam6265AMAT();
            }
            else if (m_Adam6000Type == Adam6000Type.Adam6266)
            {
                InitAdam6266();
            }
            else if (m_Adam6000Type == Adam6000Type.AdamApax2501)
            {
                InitAdam25Z1();
            }

			// Digital Input
			RefreshWDT();
			// Digital Output
			RefreshIOMode();

			Cursor.Current  = Cursors.Default;

			m_iFailCount = 0;
			m_iScanCount = 0;
			timer1.Interval = m_iTimeout[3]; // polling interval
			timer1.Enabled = true;
		}

		private void FormAdam62XXDIO_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			timer1.Enabled = false;
		}

		private bool RefreshIOMode()
		{
			byte[] byAryIOConfig;

			if (adamUDP.DigitalInput().GetIOConfig(out byAryIOConfig))
			{
				// DI
				int iDiChTotal = DigitalInput.GetChannelTotal(m_Adam6000Type);
				for (int i=0; i<iDiChTotal; i++)
				{
					DigitalInput.ParseIOConfig(byAryIOConfig[i], out m_byDiMode[i], out m_bRecordLastCount[i], out m_bDigitalFilter[i], out m_bInvert[i]);
					if (m_byDiMode[i] == 0) { listViewModbus.Items[i].SubItems[4].Text = "DI"; }
					else if (m_byDiMode[i] == 1) { listViewModbus.Items[i].SubItems[4].Text = "Counter"; }
					else if (m_byDiMode[i] == 2) { listViewModbus.Items[i].SubItems[4].Text = "Low->High latch"; }
					else if (m_byDiMode[i] == 3) { listViewModbus.Items[i].SubItems[4].Text = "High->Low latch"; }
					else if (m_byDiMode[i] == 4) { listViewModbus.Items[i].SubItems[4].Text = "Frequency"; }
				}
				// DO
				int iChStart = DigitalOutput.GetChannelStart(m_Adam6000Type);
				int iChTotal = DigitalOutput.GetChannelTotal(m_Adam6000Type);
				for (int i=0; i<iChTotal; i++)
				{
					m_byDoMode[i] = byAryIOConfig[iChStart+i];
					if (m_byDoMode[i] == 0) { listViewModbus.Items[iDiChTotal+i].SubItems[4].Text = "DO"; }
					else if (m_byDoMode[i] == 1) { listViewModbus.Items[iDiChTotal+i].SubItems[4].Text = "Pulse output"; }
					else if (m_byDoMode[i] == 2) { listViewModbus.Items[iDiChTotal+i].SubItems[4].Text = "Low->High delay"; }
					else if (m_byDoMode[i] == 3) { listViewModbus.Items[iDiChTotal+i].SubItems[4].Text = "High->Low delay"; }

				}
				// Counter
				iChStart = Counter.GetChannelStart(m_Adam6000Type);
				iChTotal = Counter.GetChannelTotal(m_Adam6000Type);
				for (int i=0; i<iChTotal; i++)
				{
					Counter.ParseIOConfig(byAryIOConfig[iChStart+i], out m_byDiMode[iDiChTotal+i], out m_bRecordLastCount[iDiChTotal+i], out m_bDigitalFilter[iDiChTotal+i], out m_bInvert[iDiChTotal+i]);
				}
				return true;
			}
			else
				return false;
		}

		private bool RefreshLight()
		{
			int iDiStart = m_iDiStart;
			int iDoStart = m_iDoStart;
			bool[] bAryDI, bAryDO, bAryStatus;
			bool bReturn = true;

			int iTotal = m_iDiTotal + m_iDoTotal;
			bAryStatus = new bool[iTotal];
			
			// 讀回DI
			if (m_iDiTotal > 0)
			{
				if (bReturn = adamModbus.Modbus().ReadCoilStatus(iDiStart, m_iDiTotal, out bAryDI))
				{
					Array.Copy(bAryDI, 0, bAryStatus, 0, m_iDiTotal);
				}
			}
			if (bReturn)
			{
				if (m_iDoTotal > 0)
				{
					if (bReturn = adamModbus.Modbus().ReadCoilStatus(iDoStart, m_iDoTotal, out bAryDO))
					{
						Array.Copy(bAryDO, 0, bAryStatus, m_iDiTotal, m_iDoTotal);
					}
				}
			}
			// update on screen
			if (bReturn)
			{
				if (iTotal>0) adamLight0.Value = bAryStatus[0];
				if (iTotal>1) adamLight1.Value = bAryStatus[1];
				if (iTotal>2) adamLight2.Value = bAryStatus[2];
				if (iTotal>3) adamLight3.Value = bAryStatus[3];
				if (iTotal>4) adamLight4.Value = bAryStatus[4];
				if (iTotal>5) adamLight5.Value = bAryStatus[5];
				if (iTotal>6) adamLight6.Value = bAryStatus[6];
				if (iTotal>7) adamLight7.Value = bAryStatus[7];
				if (iTotal>8) adamLight8.Value = bAryStatus[8];
				if (iTotal>9) adamLight9.Value = bAryStatus[9];
				if (iTotal>10) adamLight10.Value = bAryStatus[10];
				if (iTotal>11) adamLight11.Value = bAryStatus[11];
				if (iTotal>12) adamLight12.Value = bAryStatus[12];
				if (iTotal>13) adamLight13.Value = bAryStatus[13];
				if (iTotal>14) adamLight14.Value = bAryStatus[14];
				if (iTotal>15) adamLight15.Value = bAryStatus[15];
				if (iTotal>16) adamLight16.Value = bAryStatus[16];
				if (iTotal>17) adamLight17.Value = bAryStatus[17];
			}
			return bReturn;
		}

		// Counter Value
		private bool RefreshCounter()
		{
			return true;
		}

		// Source Value
		private bool RefreshSRC()
		{
			string szSource = "";
			byte[] byAryReg;
			bool bReturn = false;
			string szOpenLoad = "Open Load / Short to Ground";
		    string szOverCurrent = "Overcurrent (> 1A)";
            string szDiagnosticDetect = "";

			if (m_Adam6000Type == Adam6000Type.Adam6250)
			{
				if (adamModbus.Modbus().ReadHoldingRegs(307, 2, out byAryReg))
				{
					if ((byAryReg[1] & 0x01)>0) 
					{ 
						szSource = "DO0~DO1";
					    string szTmp = string.Empty;
					    if (!adamLight8.Value || !adamLight9.Value)
					    {
                            szTmp += " " + szOpenLoad + " /";
                        }
					    if (adamLight8.Value || adamLight9.Value)
					    {
                            szTmp += " " + szOverCurrent;
                        }
                        if (!string.IsNullOrEmpty(szTmp))
                        {
                            szDiagnosticDetect += "DO0~DO1: " + szTmp + "\n";
                        }
					}
					if ((byAryReg[1] & 0x02)>0) 
					{ 
						if (szSource.Length>0) szSource += ",";
						szSource += "DO2~DO3"; 
                        string szTmp = string.Empty;
                        if (!adamLight10.Value || !adamLight11.Value)
                        {
                            szTmp += " " + szOpenLoad + " /";
                        }
                        if (adamLight10.Value || adamLight11.Value)
                        {
                            szTmp += " " + szOverCurrent;
                        }
                        if (!string.IsNullOrEmpty(szTmp))
                        {
                            szDiagnosticDetect += "DO2~DO3: " + szTmp + "\n";
                        }
					}
					if ((byAryReg[1] & 0x04)>0) 
					{ 
						if (szSource.Length>0) szSource += ",";
						szSource += "DO4~DO5";
                        string szTmp = string.Empty;
                        if (!adamLight12.Value || !adamLight13.Value)
                        {
                            szTmp += " " + szOpenLoad + " /";
                        }
                        if (adamLight12.Value || adamLight13.Value)
                        {
                            szTmp += " " + szOverCurrent;
                        }
                        if (!string.IsNullOrEmpty(szTmp))
                        {
                            szDiagnosticDetect += "DO4~DO5: " + szTmp + "\n";
                        }
					}
					if ((byAryReg[1] & 0x08)>0) 
					{ 
						if (szSource.Length>0) szSource += ",";
						szSource += "DO6";
                        string szTmp = string.Empty;
                        if (!adamLight14.Value)
                        {
                            szTmp += " " + szOpenLoad + " /";
                        }
                        else
                        {
                            szTmp += " " + szOverCurrent;
                        }
                        if (!string.IsNullOrEmpty(szTmp))
                        {
                            szDiagnosticDetect += "DO6: " + szTmp + "\n";
                        }
					}

					if (szSource.Length>0) szSource = "[" + szSource + "] abnormal";
					else szSource = "All normal";
					bReturn = true;
				}
			}
			else
			{
				if (adamModbus.Modbus().ReadHoldingRegs(307, 2, out byAryReg))
				{
					if ((byAryReg[1] & 0x01)>0) 
					{ 
						szSource = "DO0~DO1";
                        string szTmp = string.Empty;
                        if (!adamLight0.Value || !adamLight1.Value)
                        {
                            szTmp += " " + szOpenLoad + " /";
                        }
                        if (adamLight0.Value || adamLight1.Value)
                        {
                            szTmp += " " + szOverCurrent;
                        }
                        if (!string.IsNullOrEmpty(szTmp))
                        {
                            szDiagnosticDetect += "DO0~DO1: " + szTmp + "\n";
                        }
					}
					if ((byAryReg[1] & 0x02)>0) 
					{ 
						if (szSource.Length>0) szSource += ",";
						szSource += "DO2~DO3";
                        string szTmp = string.Empty;
                        if (!adamLight2.Value || !adamLight3.Value)
                        {
                            szTmp += " " + szOpenLoad + " /";
                        }
                        if (adamLight2.Value || adamLight3.Value)
                        {
                            szTmp += " " + szOverCurrent;
                        }
                        if (!string.IsNullOrEmpty(szTmp))
                        {
                            szDiagnosticDetect += "DO2~DO3: " + szTmp + "\n";
                        }
                    }
					if ((byAryReg[1] & 0x04)>0) 
					{ 
						if (szSource.Length>0) szSource += ",";
						szSource += "DO4~DO5";
                        string szTmp = string.Empty;
                        if (!adamLight4.Value || !adamLight5.Value)
                        {
                            szTmp += " " + szOpenLoad + " /";
                        }
                        if (adamLight4.Value || adamLight5.Value)
                        {
                            szTmp += " " + szOverCurrent;
                        }
                        if (!string.IsNullOrEmpty(szTmp))
                        {
                            szDiagnosticDetect += "DO4~DO5: " + szTmp + "\n";
                        }
                    }
					if ((byAryReg[1] & 0x08)>0) 
					{ 
						if (szSource.Length>0) szSource += ",";
						szSource += "DO6~DO7";
                        string szTmp = string.Empty;
                        if (!adamLight6.Value || !adamLight7.Value)
                        {
                            szTmp += " " + szOpenLoad + " /";
                        }
                        if (adamLight6.Value || adamLight7.Value)
                        {
                            szTmp += " " + szOverCurrent;
                        }
                        if (!string.IsNullOrEmpty(szTmp))
                        {
                            szDiagnosticDetect += "DO6~DO7: " + szTmp + "\n";
                        }
                    }
					if ((byAryReg[1] & 0x10)>0) 
					{ 
						if (szSource.Length>0) szSource += ",";
						szSource += "DO8~DO9";
                        string szTmp = string.Empty;
                        if (!adamLight8.Value || !adamLight9.Value)
                        {
                            szTmp += " " + szOpenLoad + " /";
                        }
                        if (adamLight8.Value || adamLight9.Value)
                        {
                            szTmp += " " + szOverCurrent;
                        }
                        if (!string.IsNullOrEmpty(szTmp))
                        {
                            szDiagnosticDetect += "DO8~DO9: " + szTmp + "\n";
                        }
                    }
					if ((byAryReg[1] & 0x20)>0) 
					{ 
						if (szSource.Length>0) szSource += ",";
						szSource += "DO10~DO11";
                        string szTmp = string.Empty;
                        if (!adamLight10.Value || !adamLight11.Value)
                        {
                            szTmp += " " + szOpenLoad + " /";
                        }
                        if (adamLight10.Value || adamLight11.Value)
                        {
                            szTmp += " " + szOverCurrent;
                        }
                        if (!string.IsNullOrEmpty(szTmp))
                        {
                            szDiagnosticDetect += "DO10~DO11: " + szTmp + "\n";
                        }
                    }
					if ((byAryReg[1] & 0x40)>0) 
					{ 
						if (szSource.Length>0) szSource += ",";
						szSource += "DO12~DO13";
                        string szTmp = string.Empty;
                        if (!adamLight12.Value || !adamLight13.Value)
                        {
                            szTmp += " " + szOpenLoad + " /";
                        }
                        if (adamLight12.Value || adamLight13.Value)
                        {
                            szTmp += " " + szOverCurrent;
                        }
                        if (!string.IsNullOrEmpty(szTmp))
                        {
                            szDiagnosticDetect += "DO12~DO13: " + szTmp + "\n";
                        }
                    }
					if ((byAryReg[1] & 0x80)>0) 
					{ 
						if (szSource.Length>0) szSource += ",";
						szSource += "DO14~DO15";
                        string szTmp = string.Empty;
                        if (!adamLight14.Value || !adamLight15.Value)
                        {
                            szTmp += " " + szOpenLoad + " /";
                        }
                        if (adamLight14.Value || adamLight15.Value)
                        {
                            szTmp += " " + szOverCurrent;
                        }
                        if (!string.IsNullOrEmpty(szTmp))
                        {
                            szDiagnosticDetect += "DO14~DO15: " + szTmp + "\n";
                        }
                    }

					if (szSource.Length>0) szSource = "[" + szSource + "] abnormal";
					else szSource = "All normal";
					bReturn = true;
				}
			}

			if (bReturn)
			{
				if (szSource == "All normal")
				{
					txtSource.BackColor = Color.Lime;
					txtSource.ForeColor = Color.Black;
                    pbxDiagnosticInfo.Visible = false;
                    labelDiagnostic.Visible = false;
                    panelSource.Height = 32;
                }
				else
				{
					txtSource.BackColor = Color.Red;
					txtSource.ForeColor = Color.White;
                    UtClass.SetToolTip(pbxDiagnosticInfo, "Diagnostic Info", m_szDignosticNote + "\n" + szDiagnosticDetect);
				    UtClass.SetToolTip(labelDiagnostic, "Diagnostic Info", m_szDignosticNote + "\n" + szDiagnosticDetect);
					pbxDiagnosticInfo.Visible = true;
                    labelDiagnostic.Visible = true;
                    panelSource.Height = 47;
				}
			}
			else
			{
				txtSource.BackColor = SystemColors.Control;
				txtSource.ForeColor = Color.Black;
			}
			txtSource.Text = szSource;
			return bReturn;
		}

		// Digital Output
		private bool RefreshModbusValue()
		{
			int iDiStart = m_iDiStart;
			int iDoStart = m_iDoStart;
			bool[] bAryDI, bAryDO, bAryStatus;
			bool bReturn = true;

			int iTotal = m_iDiTotal + m_iDoTotal;
			bAryStatus = new bool[iTotal];
			
			// 讀回DI
			if (m_iDiTotal > 0)
			{
				if (bReturn = adamModbus.Modbus().ReadCoilStatus(iDiStart, m_iDiTotal, out bAryDI))
				{
					Array.Copy(bAryDI, 0, bAryStatus, 0, m_iDiTotal);
				}
			}
			if (bReturn)
			{
				if (m_iDoTotal > 0)
				{
					if (bReturn = adamModbus.Modbus().ReadCoilStatus(iDoStart, m_iDoTotal, out bAryDO))
					{
						Array.Copy(bAryDO, 0, bAryStatus, m_iDiTotal, m_iDoTotal);
					}
				}
			}
			// update on screen
			if (bReturn)
			{
				for (int i=0; i<iTotal; i++)
				{
					if (bAryStatus[i] == true) listViewModbus.Items[i].SubItems[2].Text = "1";
					else listViewModbus.Items[i].SubItems[2].Text = "0";
				}
			}
			return bReturn;
		}

		private void RefreshWDTCheck(int i_iCh, ref int i_iCount, ref CheckBox cbxWDT, ref bool[] i_bWDT)
		{
			if (m_iDiTotal < i_iCh+1 && i_iCount<16)
			{
				cbxWDT.Checked = i_bWDT[i_iCount];
				i_iCount++;
			}
		}

		private void RefreshWDT()
		{
			if (m_iDoTotal==0)
			{
				btnApplyWDT.Visible = false;
				chbxCommWDT.Visible = false;
				chbxPtoPWDT.Visible = false;
				return;
			}
			bool bVal, bVal1;
			bool[] bAryVal;
			if (adamUDP.DigitalOutput().GetWDTMask(out bVal, out bVal1, out bAryVal) && bAryVal.Length == 16)
			{
				chbxCommWDT.Checked = bVal;
				chbxPtoPWDT.Checked = bVal1;
				Array.Copy(bAryVal, 0, m_bWDT, 0, bAryVal.Length);
				int i=0;
				RefreshWDTCheck(0,  ref i, ref cbxWDT0, ref bAryVal);
				RefreshWDTCheck(1,  ref i, ref cbxWDT1, ref bAryVal);
				RefreshWDTCheck(2,  ref i, ref cbxWDT2, ref bAryVal);
				RefreshWDTCheck(3,  ref i, ref cbxWDT3, ref bAryVal);
				RefreshWDTCheck(4,  ref i, ref cbxWDT4, ref bAryVal);
				RefreshWDTCheck(5,  ref i, ref cbxWDT5, ref bAryVal);
				RefreshWDTCheck(6,  ref i, ref cbxWDT6, ref bAryVal);
				RefreshWDTCheck(7,  ref i, ref cbxWDT7, ref bAryVal);
				RefreshWDTCheck(8,  ref i, ref cbxWDT8, ref bAryVal);
				RefreshWDTCheck(9,  ref i, ref cbxWDT9, ref bAryVal);
				RefreshWDTCheck(10, ref i, ref cbxWDT10, ref bAryVal);
				RefreshWDTCheck(11, ref i, ref cbxWDT11, ref bAryVal);
				RefreshWDTCheck(12, ref i, ref cbxWDT12, ref bAryVal);
				RefreshWDTCheck(13, ref i, ref cbxWDT13, ref bAryVal);
				RefreshWDTCheck(14, ref i, ref cbxWDT14, ref bAryVal);
				RefreshWDTCheck(15, ref i, ref cbxWDT15, ref bAryVal);
				RefreshWDTCheck(16, ref i, ref cbxWDT16, ref bAryVal);
				RefreshWDTCheck(17, ref i, ref cbxWDT17, ref bAryVal);
			}
			else m_statusBarMain.Items[2].Text += "GetWDTMask() failed;";
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			if (m_bIsJustSaveLoad) // avoid p2p load failure
			{
				timer1.Enabled = false;
				return;
			}

			m_statusBarMain.Items[1].ForeColor = Color.Black;
			m_statusBarMain.Items[1].Text = "Polling (Interval=" + timer1.Interval.ToString() + "ms): ";
			bool bReturn;
			if (tabControlChannel.SelectedIndex == 0)
			{
				bReturn = RefreshLight();
				if (bReturn)
				{
					if (m_bShowCounter) { bReturn = RefreshCounter(); }
					if (m_bShowSource) { bReturn = RefreshSRC(); }
				}
			}
			else	bReturn = RefreshModbusValue();
			
			if (bReturn == true)
			{
				m_iScanCount++;
				m_iFailCount = 0;
				m_statusBarMain.Items[1].BackColor = Color.Lime;
				m_statusBarMain.Items[1].Text += m_iScanCount.ToString() + " times...";
			}
			else
			{
				if (adamModbus != null && !adamModbus.Connected) // for temp.cable disconnected
				{
					adamModbus.Disconnect();
					if (adamModbus.Connect(adamModbus.GetIP(), System.Net.Sockets.ProtocolType.Tcp, adamModbus.GetPort()))
					{
                        m_statusBarMain.Items[1].BackColor = Color.Lime;
                        m_statusBarMain.Items[1].Text += "Reconnect() done.";
                        return;
                    }
					else
					{
						m_statusBarMain.Items[1].BackColor = Color.Yellow;
						m_statusBarMain.Items[1].Text += "Reconnect() failed!";
					}
				}

				m_iFailCount++;
				m_statusBarMain.Items[1].BackColor = Color.Yellow;
				m_statusBarMain.Items[1].Text += m_iFailCount.ToString() + " failures...";
			}

			if (m_iFailCount > 5)
			{
				timer1.Enabled = false;
				m_statusBarMain.Items[1].BackColor  = Color.Red;
				m_statusBarMain.Items[1].ForeColor  = Color.White;
				m_statusBarMain.Items[1].Text += " polling suspended!!";
				MessageBox.Show("Failed more than 5 times! Please check the physical connection!", "Error",
								MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			if (m_iScanCount % 50 == 0) { GC.Collect(); }
		}

		private void btnCh_Click(int i_iCh, AdamLight light)
		{
			int iSet;
			int iAddress = m_iDoStart+i_iCh-m_iDiTotal;
			timer1.Enabled = false;

			if (light.Value) iSet = 0;
			else iSet = 1;
			if (adamModbus.Modbus().ForceSingleCoil(iAddress, iSet))
			{
				// Refresh digital output status
				RefreshLight();
			}
			else
				MessageBox.Show("Set digital output failed!", "Error",
								MessageBoxButtons.OK, MessageBoxIcon.Error);

			timer1.Enabled = true;
		}

		private void btnCh0_Click(object sender, System.EventArgs e) { btnCh_Click(0, adamLight0); }
		private void btnCh1_Click(object sender, System.EventArgs e) { btnCh_Click(1, adamLight1); }
		private void btnCh2_Click(object sender, System.EventArgs e) { btnCh_Click(2, adamLight2); }
		private void btnCh3_Click(object sender, System.EventArgs e) { btnCh_Click(3, adamLight3); }
		private void btnCh4_Click(object sender, System.EventArgs e) { btnCh_Click(4, adamLight4); }
		private void btnCh5_Click(object sender, System.EventArgs e) { btnCh_Click(5, adamLight5); }
		private void btnCh6_Click(object sender, System.EventArgs e) { btnCh_Click(6, adamLight6); }
		private void btnCh7_Click(object sender, System.EventArgs e) { btnCh_Click(7, adamLight7); }
		private void btnCh8_Click(object sender, System.EventArgs e) { btnCh_Click(8, adamLight8); }
		private void btnCh9_Click(object sender, System.EventArgs e) { btnCh_Click(9, adamLight9); }
		private void btnCh10_Click(object sender, System.EventArgs e) { btnCh_Click(10, adamLight10); }
		private void btnCh11_Click(object sender, System.EventArgs e) { btnCh_Click(11, adamLight11); }
		private void btnCh12_Click(object sender, System.EventArgs e) { btnCh_Click(12, adamLight12); }
		private void btnCh13_Click(object sender, System.EventArgs e) { btnCh_Click(13, adamLight13); }
		private void btnCh14_Click(object sender, System.EventArgs e) { btnCh_Click(14, adamLight14); }
		private void btnCh15_Click(object sender, System.EventArgs e) { btnCh_Click(15, adamLight15); }
		private void btnCh16_Click(object sender, System.EventArgs e) { btnCh_Click(16, adamLight16); }
		private void btnCh17_Click(object sender, System.EventArgs e) { btnCh_Click(17, adamLight17); }

		private void ApplyWDT(int i_iCh, ref int i_iCount, ref CheckBox cbxWDT, ref bool[] i_bWDT)
		{
			if (m_iDiTotal < i_iCh+1 && i_iCount<m_iDoTotal)
			{
				i_bWDT[i_iCount] = cbxWDT.Checked;
				i_iCount++;
			}
		}

		private void ApplyWDT_Click(bool bCommFSV, bool bPtoPFSV, bool[] bWDT, bool bShowOk)
		{
			if (adamUDP.DigitalOutput().SetWDTMask(bCommFSV, bPtoPFSV, bWDT))
			{
				if (bShowOk)
					MessageBox.Show("Set WDT mask done!", "Information");
				RefreshWDT();
			}
			else
				MessageBox.Show("Set WDT mask failed!", "Error",
								MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		private void btnApplyWDT_Click(object sender, System.EventArgs e)
		{
			timer1.Enabled = false;
			int i=0;
			bool[] bAryVal = new bool[m_iDoTotal];
			ApplyWDT(0,  ref i, ref cbxWDT0, ref bAryVal);
			ApplyWDT(1,  ref i, ref cbxWDT1, ref bAryVal);
			ApplyWDT(2,  ref i, ref cbxWDT2, ref bAryVal);
			ApplyWDT(3,  ref i, ref cbxWDT3, ref bAryVal);
			ApplyWDT(4,  ref i, ref cbxWDT4, ref bAryVal);
			ApplyWDT(5,  ref i, ref cbxWDT5, ref bAryVal);
			ApplyWDT(6,  ref i, ref cbxWDT6, ref bAryVal);
			ApplyWDT(7,  ref i, ref cbxWDT7, ref bAryVal);
			ApplyWDT(8,  ref i, ref cbxWDT8, ref bAryVal);
			ApplyWDT(9,  ref i, ref cbxWDT9, ref bAryVal);
			ApplyWDT(10, ref i, ref cbxWDT10, ref bAryVal);
			ApplyWDT(11, ref i, ref cbxWDT11, ref bAryVal);
			ApplyWDT(12, ref i, ref cbxWDT12, ref bAryVal);
			ApplyWDT(13, ref i, ref cbxWDT13, ref bAryVal);
			ApplyWDT(14, ref i, ref cbxWDT14, ref bAryVal);
			ApplyWDT(15, ref i, ref cbxWDT15, ref bAryVal);
			ApplyWDT(16, ref i, ref cbxWDT16, ref bAryVal);
			ApplyWDT(17, ref i, ref cbxWDT17, ref bAryVal);
			ApplyWDT_Click(chbxCommWDT.Checked, chbxPtoPWDT.Checked, bAryVal, true);
			timer1.Enabled = true;
		}

		private void cbxWDTEnable_CheckedChanged(object sender, System.EventArgs e)
		{
			if (chbxCommWDT.Checked && chbxPtoPWDT.Checked) chbxPtoPWDT.Checked = false;
		}

        private void chbxPtoPWDT_CheckedChanged(object sender, System.EventArgs e)
		{
			if (chbxPtoPWDT.Checked && chbxCommWDT.Checked) chbxCommWDT.Checked = false;
		}


		#region Configuration Subroutine
		// DIO Configuration
		private bool RefreshDIOConfiguration()
		{
			bool bRet = false;

			bRet = adamUDP.DigitalInput().GetIOConfig(out m_byDIConfig);
			if (bRet)
			{
				bRet = adamUDP.DigitalInput().GetDigitalFilterMiniSignalWidth(out m_lHigh, out m_lLow);
				if (adamModbus != null && !bRet)
				{
					bRet = adamModbus.DigitalInput().GetDigitalFilterMiniSignalWidth(out m_lHigh, out m_lLow);
				}
			}

			if ( m_Adam6000Type != Adam6000Type.Adam6055 )
			{
				if (bRet)
				{
					bRet = adamUDP.DigitalOutput().GetIOConfig(out m_byDOConfig);
				}
				if (bRet)
				{
					long lPW_H, lPW_L, lD_H, lD_L;
					for (int i=0; i<m_iDoTotal; i++)
					{
						if (adamUDP.DigitalOutput().GetPulseOutputWidthAndDelayTime(i, out lPW_H, out lPW_L, out lD_H, out lD_L))
						{
							m_lPulseHigh[i] = lPW_H;
							m_lPulseLow[i] = lPW_L;
							m_lDelayHigh[i] = lD_H;
							m_lDelayLow[i] = lD_L;
						}
						else
						{
							bRet = false;
							break;
						}
					}
				}
			}
			return bRet;
		}

		private bool ApplyDIOConfiguration(byte[] byDIConfig, long[] lHigh, long[] lLow, byte[] byDOConfig, long[] lPulseHigh, long[] lPulseLow, long[] lDelayHigh, long[] lDelayLow)
		{
			bool bRet = false;

			int iChTotal = DigitalOutput.GetChannelTotal(m_Adam6000Type);
			if (byDIConfig == null || lHigh == null || lLow == null)
				return false;
			if (adamUDP.DigitalInput().SetIOConfig(byDIConfig)) bRet = true;
			else MessageBox.Show("DigitalInput().SetIOConfig() failed!", "Error",
							MessageBoxButtons.OK, MessageBoxIcon.Error);
			if (bRet)
			{
				bRet = adamUDP.DigitalInput().SetDigitalFilterMiniSignalWidth(lHigh, lLow);
				if (adamModbus != null && !bRet)
				{
					bRet = adamModbus.DigitalInput().SetDigitalFilterMiniSignalWidth(lHigh, lLow);
				}
				if (!bRet)
					MessageBox.Show("SetDigitalFilterMiniSignalWidth() failed!", "Error",
						MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			if ( m_Adam6000Type != Adam6000Type.Adam6055 )
			{
				if ( byDOConfig == null
					||	lPulseHigh == null
					||	lPulseLow == null
					||	lDelayHigh == null
					||	lDelayLow == null
					)
					return false;
				else
				{
					if (bRet)
					{
						for (int i=0; i<m_iDoTotal; i++)
						{
							if (!adamUDP.DigitalOutput().SetPulseOutputWidthAndDelayTime(i, lPulseHigh[i], lPulseLow[i], lDelayHigh[i], lDelayLow[i]))
							{
								MessageBox.Show("Change pulse signal width failed! (Ch" + i.ToString() + ")", "Error",
									MessageBoxButtons.OK, MessageBoxIcon.Error);
								bRet = false;
								break;
							}
						}
					}
				}
			}
			return bRet;
		}

		// Stream Event
		private bool RefreshStreamEvent()
		{
			bool bRet = false;
			int iIntv;

			if (adamUDP.Configuration().GetDataStreamingInterval(out iIntv))
			{
				m_StreamInterval = iIntv;
				bRet = true;
			}
			if (bRet)
			{
				bool bMask;
				string szIP;
				for (int i=0; i<8; i++)
				{
					if (adamUDP.Configuration().GetDataStreamingMask(i, out bMask) 
						&& adamUDP.Configuration().GetDataStreamingIP(i, out szIP))
					{
						m_StreamMask[i] = bMask;
						m_StreamIP[i] = szIP;
					}
					else
					{
						bRet = false;
						break;
					}
				}
			}
			return bRet;
		}

		private bool ApplyStreamEvent(int iInterval, bool[] StreamMask, string[] StreamIP)
		{
			bool bRet = false;
			if (StreamMask == null || StreamIP == null)
				return false;

			if (adamUDP.Configuration().SetDataStreamingInterval(iInterval)) bRet = true;
			else MessageBox.Show("Change interval failed!", "Error",
								MessageBoxButtons.OK, MessageBoxIcon.Error);
			if (bRet)
			{
				for (int i=0; i<8; i++)
				{
					if (!adamUDP.Configuration().SetDataStreamingMask(i, StreamMask[i]) 
						|| !adamUDP.Configuration().SetDataStreamingIP(i, StreamIP[i]))
					{
					    MessageBox.Show("Change Host information failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
						bRet = false;
						break;
					}
				}
			}
			return bRet;
		}

		// Security
		private bool RefreshSecurity()
		{
			bool bRet = false;
			bool bBlock=false;
			int iMode=-1;
			byte[] byMac = null;
			for (int i=0; i<8; i++)
			{
				if (adamUDP.Configuration().GetAccessControl_Config(i, out bBlock, out iMode, out byMac))
				{
					Array.Copy(byMac, 0, m_SecurityIP[i], 0, byMac.Length);
					m_SecurityState[i] = bBlock;
					m_SecurityMode[i] = iMode;
					bRet = true;
				}
				else
				{
					bRet = false;
					break;
				}
			}
			return bRet;
		}

		private bool ApplySecurity(bool[] bState, int[] iMode, byte[][] byIP_MAC)
		{
			bool bRet = false;
			if (bState == null || iMode == null || byIP_MAC == null)
				return bRet;

			for (int i=0; i<8; i++)
			{
				System.Threading.Thread.Sleep(100);
				if (adamUDP.Configuration().SetAccessControl_Config(i, bState[i], iMode[i], byIP_MAC[i])) bRet = true;
				else
				{
					MessageBox.Show("SetAccessControl_Config() failed!", "Error",
						MessageBoxButtons.OK, MessageBoxIcon.Error);
					bRet = false;
					break;
				}
			}
			return bRet;
		}

		// IP
		private bool ApplyNetwork(string strIP, string strSubnet, string strGateway, string strHostIdle)
		{
			bool bRet = true;
			int i;
			AdamInformation adamObjectInList = (AdamInformation)m_adamList[m_iIndex];
			AdamInformation adamObject = new AdamInformation(); // new for change test
			adamObjectInList.CopyTo(ref adamObject);

			// IP
			if (!IsValidIP(strIP, ref adamObject))
			{
				MessageBox.Show("The IP address is invalid!", "Error",
							MessageBoxButtons.OK, MessageBoxIcon.Error);
				bRet = false;
			}
			// Subnet
			if (!IsValidSubnet(strSubnet, ref adamObject))
			{
				MessageBox.Show("The subnet address is invalid!", "Error",
							MessageBoxButtons.OK, MessageBoxIcon.Error);
				bRet = false;
			}
			// Gateway
			if (!IsValidGateway(strGateway, ref adamObject))
			{
				MessageBox.Show("The default gateway is invalid!", "Error",
							MessageBoxButtons.OK, MessageBoxIcon.Error);
				bRet = false;
			}
			// HostIdle
			if (!IsValidIdle(strHostIdle, ref adamObject))
			{
				if (adamObject.HardwareType[1] == 2) // is Adam4000
					MessageBox.Show("The host idle time must be between 10~255!", "Error",
								MessageBoxButtons.OK, MessageBoxIcon.Error);
				else // is Adam5000 or Adam6000
					MessageBox.Show("The host idle time must be between 5~4095!", "Error",
								MessageBoxButtons.OK, MessageBoxIcon.Error);
				bRet = false;
			}
			
			// Set the configuration ?
			if (bRet)
			{
				if (UtClass.SetAdamInformationEx(AdamInfoType.NetworkSetting, m_iTimeout[2], adamObject))
				{
					UtClass.SetAdamInformationEx(AdamInfoType.ResetAdam, m_iTimeout[2], adamObject);
					FormWait formWait = new FormWait(8000);
					formWait.ShowDialog();
					formWait.Dispose();
					MessageBox.Show("Change network done!", "Information");

					// Refresh the TreeView when different Subnet
					if ( adamObject.IP[0] != adamObjectInList.IP[0]
					   ||adamObject.IP[1] != adamObjectInList.IP[1]
					   ||adamObject.IP[2] != adamObjectInList.IP[2]
					   ||adamObject.IP[3] != adamObjectInList.IP[3] )
					{
						adamObject.CopyTo(ref adamObjectInList); // Update the adamList
						tcpTree.BeginUpdate();
						FormUDPSearch.ClearNodes(ref tcpTree);
						for (i=0; i<m_adamList.Count; i++)
						{
							AdamInformation adamInListInList = (AdamInformation)m_adamList[i];
							FormUDPSearch.InsertNode(ref tcpTree, i, adamInListInList);
						}
						tcpTree.EndUpdate();
						AdamType atType = this.adamUDP.AdamSeriesType;
						this.adamUDP.Disconnect();
						this.adamUDP.Connect(atType, strIP, System.Net.Sockets.ProtocolType.Udp);
						if (adamModbus != null)
						{
							this.adamModbus.Disconnect();
							this.adamModbus.Connect(atType, strIP, System.Net.Sockets.ProtocolType.Tcp);
						}
					}
					else
					{
						adamObject.CopyTo(ref adamObjectInList);
						this.timer1.Enabled = true;
					}
				}
				else
					MessageBox.Show("Change network failed!", "Error",
									MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return bRet;
		}
		// IP Function
		private bool IsValidIP(string i_szIP, ref AdamInformation adamObject)
		{
			int i, iVal;
			string[] szAry = i_szIP.Split('.');

			if (szAry.Length == 4)
			{
				for (i=0; i<4; i++)
				{
					if (szAry[i].Length>0 && szAry[i].Length<=3)
					{
						iVal = Convert.ToInt32(szAry[i]);
						if (iVal>=0 && iVal<=255)
						{
							adamObject.IP[i] = Convert.ToByte(iVal);
						}
						else
							return false;
					}
					else
						return false;
				}
				if (adamObject.IP[0] == 0x00 && adamObject.IP[1] == 0x00
					&& adamObject.IP[2] == 0x00 && adamObject.IP[3] == 0x00)
					return false;
			}
			else
				return false;
			return true;
		}
		private bool IsValidSubnet(string i_szSubnet, ref AdamInformation adamObject)
		{
			int i, j, iVal;
			string[] szAry = i_szSubnet.Split('.');
			bool bBitZeroStart = false;

			if (szAry.Length == 4)
			{
				for (i=0; i<4; i++)
				{
					if (szAry[i].Length>0 && szAry[i].Length<=3)
					{
						iVal = Convert.ToInt32(szAry[i]);
						if (iVal>=0 && iVal<=255)
						{
							if (i == 3 && iVal == 255)
								return false;
							adamObject.Subnet[i] = Convert.ToByte(iVal);
							for (j=0; j<8; j++)
							{
								if ((iVal>>(7-j)&1) > 0) // continuous bit '1'
								{
									if (bBitZeroStart)
										return false; // continuous bit '0' first
								}
								else // continuous bit '0'
									bBitZeroStart = true;
							}
						}
						else
							return false;
					}
					else
						return false;
				}
			}
			else
				return false;
			return true;
		}
		private bool IsValidGateway(string i_szGateway, ref AdamInformation adamObject)
		{
			int i, iVal;
			string[] szAry = i_szGateway.Split('.');

			if (szAry.Length == 4)
			{
				for (i=0; i<4; i++)
				{
					if (szAry[i].Length>0 && szAry[i].Length<=3)
					{
						iVal = Convert.ToInt32(szAry[i]);
						if (iVal>=0 && iVal<=255)
						{
							adamObject.Gateway[i] = Convert.ToByte(iVal);
						}
						else
							return false;
					}
					else
						return false;
				}
			}
			else
				return false;
			return true;
		}
		private bool IsValidIdle(string i_szIdleTime, ref AdamInformation adamObject)
		{
			if (i_szIdleTime.Length > 0)
			{
				int iVal = Convert.ToInt32(i_szIdleTime);
				if (adamObject.HardwareType[1] == 1 && iVal >= 5 && iVal <=4095) // ADAM-5000
				{
					adamObject.HostIdleTime = iVal;
					return true;
				}
				if (adamObject.HardwareType[1] == 2 && iVal >= 10 && iVal <=255) // Adam4000
				{
					adamObject.HostIdleTime = iVal;
					return true;
				}
				if (adamObject.HardwareType[1] == 100 && iVal >= 5 && iVal <=4095) // Adam6000
				{
					adamObject.HostIdleTime = iVal;
					return true;
				}
				if (adamObject.HardwareType[1] == 100 && iVal == 0) // Adam6000
				{
					adamObject.HostIdleTime = iVal;
					return true;
				}
			}
			return false;
		}

		// Save Configuration
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			SaveConfig();
		}

		public void SaveConfig()
		{
			timer1.Enabled = false;
			bool bUseIO = true;
			bool bCopyNetwork = false;
			bool bSecurity = false;
			bool bCopyStream = false;
			bool bResult;
			// Check
			FormChoose6kSaveConfig formChoose6kSaveConfig = new FormChoose6kSaveConfig(m_Adam6000Type, m_bIsLocalLanModule);
			if (formChoose6kSaveConfig.ShowDialog() == DialogResult.OK) // bUseIO = true
			{
				bUseIO = formChoose6kSaveConfig.bIOConfiguration;
				bCopyNetwork = formChoose6kSaveConfig.bNetwork;
				bSecurity = formChoose6kSaveConfig.bAccessCtl;
                bCopyStream = formChoose6kSaveConfig.bStream;
				formChoose6kSaveConfig.Dispose();
				formChoose6kSaveConfig = null;
			}
			else
			{
				formChoose6kSaveConfig.Dispose();
				formChoose6kSaveConfig = null;
				timer1.Enabled = true;
				return;
			}

			// Save
			SaveFileDialog saveDlg = new SaveFileDialog();
			saveDlg.Filter = "xml files (*.xml)|*.xml";
			saveDlg.FilterIndex = 2 ;
			saveDlg.RestoreDirectory = true;
			saveDlg.FileName = "CFG_" + m_Adam6000Type.ToString();
		
			if (saveDlg.ShowDialog() == DialogResult.OK)
			{
				try
				{
					System.Data.DataSet objDataSet = new System.Data.DataSet("CFG_" + m_Adam6000Type.ToString());
                    m_UpdateForm.Update();

					// the reason of doing update() : in C# system environment
					// using MessageBox will cause that codes is behind MessageBox executing
					if (bUseIO)
					{
						// Module
						if (m_Adam6000Type != Adam6000Type.Adam6055)
						{
							System.Data.DataTable moduleTable = new System.Data.DataTable("Module");
							moduleTable.Columns.Add("CommWDTEnable");
							moduleTable.Columns.Add("PtoPWDTEnable");
							System.Data.DataRow moduleRow;
							moduleRow = moduleTable.NewRow();
							moduleRow["CommWDTEnable"] = chbxCommWDT.Checked;
							moduleRow["PtoPWDTEnable"] = chbxPtoPWDT.Checked;
							moduleTable.Rows.Add(moduleRow);
							objDataSet.Tables.Add(moduleTable);
							System.Data.DataTable WDTMaskTable = new System.Data.DataTable("WDTMask");
							for (int i=0; i<m_iDoTotal; i++)
								WDTMaskTable.Columns.Add("Ch" + i.ToString());
							moduleRow = WDTMaskTable.NewRow();
							for (int i=0; i<WDTMaskTable.Columns.Count; i++)
							{
								moduleRow[i] = m_bWDT[i].ToString();
							}
							WDTMaskTable.Rows.Add(moduleRow);
							objDataSet.Tables.Add(WDTMaskTable);
						}

						// DIOConfiguration
						if (!m_bIsRefreshDIOConfiguration)
						{
							m_bIsRefreshDIOConfiguration = RefreshDIOConfiguration();
							if (!m_bIsRefreshDIOConfiguration)
								m_bIsRefreshDIOConfiguration = RefreshDIOConfiguration();
						}
						if (m_bIsRefreshDIOConfiguration)
						{
							System.Data.DataTable DITable = new System.Data.DataTable("DIConfig");
							for (int i=0; i<m_byDIConfig.Length; i++)
								DITable.Columns.Add("DI" + i.ToString());
							System.Data.DataRow DIRow = DITable.NewRow();
							for (int i=0; i<DITable.Columns.Count; i++)
							{
								DIRow[i] = m_byDIConfig[i].ToString();
							}
							DITable.Rows.Add(DIRow);
							objDataSet.Tables.Add(DITable);

							System.Data.DataTable H_Table = new System.Data.DataTable("DI_lHigh");
							for (int i=0; i<m_lHigh.Length; i++)
								H_Table.Columns.Add("DI" + i.ToString());
							System.Data.DataRow H_Row = H_Table.NewRow();
							for (int i=0; i<H_Table.Columns.Count; i++)
							{
								H_Row[i] = m_lHigh[i].ToString();
							}
							H_Table.Rows.Add(H_Row);
							objDataSet.Tables.Add(H_Table);

							System.Data.DataTable L_Table = new System.Data.DataTable("DI_lLow");
							for (int i=0; i<m_lLow.Length; i++)
								L_Table.Columns.Add("DI" + i.ToString());
							System.Data.DataRow L_Row = L_Table.NewRow();
							for (int i=0; i<L_Table.Columns.Count; i++)
							{
								L_Row[i] = m_lLow[i].ToString();
							}
							L_Table.Rows.Add(L_Row);
							objDataSet.Tables.Add(L_Table);

							if ( m_Adam6000Type != Adam6000Type.Adam6055 )
							{
								System.Data.DataTable DOTable = new System.Data.DataTable("DOConfig");
								for (int i=0; i<m_byDOConfig.Length; i++)
									DOTable.Columns.Add("DO" + i.ToString());
								System.Data.DataRow DORow = DOTable.NewRow();
								for (int i=0; i<DOTable.Columns.Count; i++)
								{
									DORow[i] = m_byDOConfig[i].ToString();
								}
								DOTable.Rows.Add(DORow);
								objDataSet.Tables.Add(DOTable);

								System.Data.DataTable PH_Table = new System.Data.DataTable("DO_lPulseHigh");
								for (int i=0; i<m_lPulseHigh.Length; i++)
									PH_Table.Columns.Add("DO" + i.ToString());
								System.Data.DataRow PH_Row = PH_Table.NewRow();
								for (int i=0; i<PH_Table.Columns.Count; i++)
								{
									PH_Row[i] = m_lPulseHigh[i].ToString();
								}
								PH_Table.Rows.Add(PH_Row);
								objDataSet.Tables.Add(PH_Table);

								System.Data.DataTable PL_Table = new System.Data.DataTable("DO_lPulseLow");
								for (int i=0; i<m_lPulseLow.Length; i++)
									PL_Table.Columns.Add("DO" + i.ToString());
								System.Data.DataRow PL_Row = PL_Table.NewRow();
								for (int i=0; i<PL_Table.Columns.Count; i++)
								{
									PL_Row[i] = m_lPulseLow[i].ToString();
								}
								PL_Table.Rows.Add(PL_Row);
								objDataSet.Tables.Add(PL_Table);

								System.Data.DataTable DH_Table = new System.Data.DataTable("DO_lDelayHigh");
								for (int i=0; i<m_lDelayHigh.Length; i++)
									DH_Table.Columns.Add("DO" + i.ToString());
								System.Data.DataRow DH_Row = DH_Table.NewRow();
								for (int i=0; i<DH_Table.Columns.Count; i++)
								{
									DH_Row[i] = m_lDelayHigh[i].ToString();
								}
								DH_Table.Rows.Add(DH_Row);
								objDataSet.Tables.Add(DH_Table);

								System.Data.DataTable DL_Table = new System.Data.DataTable("DO_lDelayLow");
								for (int i=0; i<m_lDelayLow.Length; i++)
									DL_Table.Columns.Add("DO" + i.ToString());
								System.Data.DataRow DL_Row = DL_Table.NewRow();
								for (int i=0; i<DL_Table.Columns.Count; i++)
								{
									DL_Row[i] = m_lDelayLow[i].ToString();
								}
								DL_Table.Rows.Add(DL_Row);
								objDataSet.Tables.Add(DL_Table);
								m_UpdateForm.Update();
							}
						}
						else
						{
							MessageBox.Show("RefreshDIOConfiguration() failed!", "Error",
								MessageBoxButtons.OK, MessageBoxIcon.Error);
							timer1.Enabled = true;
							return;
						}
					}

					// StreamEvent
					if (bCopyStream)
					{
						if (!m_bIsRefreshStreamEvent)
						{
							m_bIsRefreshStreamEvent = RefreshStreamEvent();
							if (!m_bIsRefreshStreamEvent)
								m_bIsRefreshStreamEvent = RefreshStreamEvent();
						}
						if (m_bIsRefreshStreamEvent)
						{
							System.Data.DataTable streamEvent = new System.Data.DataTable("Stream");
							System.Data.DataRow streamRow;
							streamEvent.Columns.Add("Interval");
							streamRow = streamEvent.NewRow();
							streamRow["Interval"] = m_StreamInterval.ToString();
							streamEvent.Rows.Add(streamRow);
							objDataSet.Tables.Add(streamEvent);

							streamEvent = new System.Data.DataTable("StreamIP");
							for (int i=0; i<m_StreamIP.Length; i++)
								streamEvent.Columns.Add("IP" + i.ToString());
							streamRow = streamEvent.NewRow();
							for (int i=0; i<streamEvent.Columns.Count; i++)
							{
								streamRow[i] = m_StreamIP[i].ToString();
							}
							streamEvent.Rows.Add(streamRow);
							objDataSet.Tables.Add(streamEvent);

							streamEvent = new System.Data.DataTable("StreamMask");
							for (int i=0; i<m_StreamMask.Length; i++)
								streamEvent.Columns.Add("IP" + i.ToString());
							streamRow = streamEvent.NewRow();
							for (int i=0; i<streamEvent.Columns.Count; i++)
							{
								streamRow[i] = m_StreamMask[i].ToString();
							}
							streamEvent.Rows.Add(streamRow);
							objDataSet.Tables.Add(streamEvent);
						}
						else
						{
							MessageBox.Show("RefreshStreamEvent() failed!", "Error",
								MessageBoxButtons.OK, MessageBoxIcon.Error);
							timer1.Enabled = true;
							return;
						}
					}

					// Access Control
					if (bSecurity)
					{
						if (!m_bIsRefreshSecurity)
						{
							m_bIsRefreshSecurity = RefreshSecurity();
							if (!m_bIsRefreshSecurity)
								m_bIsRefreshSecurity = RefreshSecurity();
						}
						if (m_bIsRefreshSecurity)
						{
							System.Data.DataTable adaptiveTable = new System.Data.DataTable("SecurityState");
							for (int i=0; i<m_SecurityState.Length; i++)
								adaptiveTable.Columns.Add("IP" + i.ToString());
							System.Data.DataRow adaptiveRow = adaptiveTable.NewRow();
							for (int i=0; i<adaptiveTable.Columns.Count; i++)
							{
								adaptiveRow[i] = m_SecurityState[i].ToString();
							}
							adaptiveTable.Rows.Add(adaptiveRow);
							objDataSet.Tables.Add(adaptiveTable);

							adaptiveTable = new System.Data.DataTable("SecurityMode");
							for (int i=0; i<m_SecurityMode.Length; i++)
								adaptiveTable.Columns.Add("IP" + i.ToString());
							adaptiveRow = adaptiveTable.NewRow();
							for (int i=0; i<adaptiveTable.Columns.Count; i++)
							{
								adaptiveRow[i] = m_SecurityMode[i].ToString();
							}
							adaptiveTable.Rows.Add(adaptiveRow);
							objDataSet.Tables.Add(adaptiveTable);

							for (int i=0; i<8; i++)
							{
								adaptiveTable = new System.Data.DataTable("SecurityIP" + i.ToString());
								for (int j=0; j<m_SecurityIP[i].Length; j++)
									adaptiveTable.Columns.Add("IP" + j.ToString());
								adaptiveRow = adaptiveTable.NewRow();
								for (int j=0; j<adaptiveTable.Columns.Count; j++)
								{
									adaptiveRow[j] = m_SecurityIP[i][j].ToString();
								}
								adaptiveTable.Rows.Add(adaptiveRow);
								objDataSet.Tables.Add(adaptiveTable);
							}
						}
						else
						{
							MessageBox.Show("RefreshSecurity() failed! Support firmware : after V3.01.", "Error",
								MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					}

					// Network Setting
					if (bCopyNetwork && m_bIsLocalLanModule)
					{
						AdamInformation adamObject = (AdamInformation)m_adamList[m_iIndex];
						System.Data.DataTable networkTable = new System.Data.DataTable("Network");
						System.Data.DataRow networkRow;
						networkTable.Columns.Add("IP");
						networkTable.Columns.Add("Subnet");
						networkTable.Columns.Add("Gateway");
						networkTable.Columns.Add("HostIdle");
						networkRow = networkTable.NewRow();
						networkRow["IP"] = string.Format("{0}.{1}.{2}.{3}", adamObject.IP[0], adamObject.IP[1], adamObject.IP[2], adamObject.IP[3]);
						networkRow["Subnet"] = string.Format("{0}.{1}.{2}.{3}", adamObject.Subnet[0], adamObject.Subnet[1], adamObject.Subnet[2], adamObject.Subnet[3]);
						networkRow["Gateway"] = string.Format("{0}.{1}.{2}.{3}", adamObject.Gateway[0], adamObject.Gateway[1], adamObject.Gateway[2], adamObject.Gateway[3]);
						networkRow["HostIdle"] = adamObject.HostIdleTime.ToString();
						networkTable.Rows.Add(networkRow);
						objDataSet.Tables.Add(networkTable);
					}
					Cursor.Current  = Cursors.WaitCursor;
					bResult = Advantech.IOUserCtl.ClassBasicFcn.SaveXmlDataset(saveDlg.FileName, ref objDataSet);
					Cursor.Current  = Cursors.Default;
				}
				catch (Exception exception)
				{
					string stMessage = exception.Message;
					string stTitle = "Exception";
					MessageBox.Show(stMessage, stTitle,
						MessageBoxButtons.OK , MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				}
			}
			timer1.Enabled = true;
		}

		// Load Configuration
		private void btnLoad_Click(object sender, System.EventArgs e)
		{
			LoadConfig();
		}

		// Load Configuration
		public void LoadConfig()
		{
			timer1.Enabled = false;
			bool bState;
			FormPrompt formPrompt = new FormPrompt();
			formPrompt.label1.Text = "Loading configuration.....";
			OpenFileDialog openDialog = new OpenFileDialog();
			openDialog.Filter = "xml files (*.xml)|*.xml";
			openDialog.FilterIndex = 0;
			openDialog.RestoreDirectory = true;
			if (openDialog.ShowDialog() == DialogResult.OK)
			{
				try
				{
					formPrompt.Show();
					formPrompt.IncreaseBar(20);
					formPrompt.Update();
					System.Data.DataSet objDataSet;
					if (Advantech.IOUserCtl.ClassBasicFcn.GetXmlDataset(openDialog.FileName, out objDataSet))
					{

                        if (objDataSet.DataSetName != ("CFG_" + m_Adam6000Type.ToString()))
                        {
							MessageBox.Show("The file is illegal!\n" + "Please select the configuration file of " + m_Adam6000Type.ToString(), "Error",
								MessageBoxButtons.OK , MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
							if (formPrompt != null) { formPrompt.Close(); formPrompt = null; }
							return;
                        }
						m_UpdateForm.Update();
						// WDT
						// Module
						if (objDataSet.Tables["Module"] != null && objDataSet.Tables["WDTMask"] != null
							&& m_Adam6000Type != Adam6000Type.Adam6055)
						{
							bool bCommFSV = false;
							bool bPtoPFSV = false;
							System.Data.DataTable moduleTable = objDataSet.Tables["Module"];
							if (moduleTable != null)
							{
								bCommFSV = Convert.ToBoolean(moduleTable.Rows[0]["CommWDTEnable"].ToString());
								bPtoPFSV = Convert.ToBoolean(moduleTable.Rows[0]["PtoPWDTEnable"].ToString());
							}
							System.Data.DataTable WDTMaskTable = objDataSet.Tables["WDTMask"];
							if (WDTMaskTable != null)
							{
								bool [] bAryVal = new bool[WDTMaskTable.Columns.Count];
								System.Data.DataRow DataRow1 = WDTMaskTable.Rows[0];
								for (int i=0; i<WDTMaskTable.Columns.Count; i++)
								{
									bAryVal[i] = Convert.ToBoolean(DataRow1[i]);
								}
								ApplyWDT_Click(bCommFSV, bPtoPFSV, bAryVal, false);
							}
							m_UpdateForm.Update();
						}

						formPrompt.IncreaseBar(40);
						formPrompt.Update();
						// DIOConfiguration
						if (objDataSet.Tables["DIConfig"] != null && 
							objDataSet.Tables["DI_lHigh"] != null && 
							objDataSet.Tables["DI_lLow"] != null)
						{
							byte[] byAryDIConfig = null;
							byte[] byAryDOConfig = null;
							long[] lDI_High = null;
							long[] lDI_Low = null;
							long[] lDO_PH = null;
							long[] lDO_PL = null;
							long[] lDO_DH = null;
							long[] lDO_DL = null;

							bState = false;
							System.Data.DataTable H_Table;
							System.Data.DataRow DataRow1;
							H_Table = objDataSet.Tables["DIConfig"];
							if (H_Table != null)
							{
								byAryDIConfig = new byte[H_Table.Columns.Count];
								DataRow1 = H_Table.Rows[0];
								for (int i=0; i<H_Table.Columns.Count; i++)
								{
									byAryDIConfig[i] = Convert.ToByte(DataRow1[i]);
								}
							}
							H_Table = objDataSet.Tables["DI_lHigh"];
							if (H_Table != null)
							{
								lDI_High = new long[H_Table.Columns.Count];
								DataRow1 = H_Table.Rows[0];
								for (int i=0; i<H_Table.Columns.Count; i++)
								{
									lDI_High[i] = Convert.ToInt64(DataRow1[i]);
								}
							}
							H_Table = objDataSet.Tables["DI_lLow"];
							if (H_Table != null)
							{
								lDI_Low = new long[H_Table.Columns.Count];
								DataRow1 = H_Table.Rows[0];
								for (int i=0; i<H_Table.Columns.Count; i++)
								{
									lDI_Low[i] = Convert.ToInt64(DataRow1[i]);
								}
							}
							bState = true;

							if ( m_Adam6000Type != Adam6000Type.Adam6055 )
							{
								if (objDataSet.Tables["DOConfig"] != null &&
									objDataSet.Tables["DO_lPulseHigh"] != null &&
									objDataSet.Tables["DO_lPulseLow"] != null &&
									objDataSet.Tables["DO_lDelayHigh"] != null &&
									objDataSet.Tables["DO_lDelayLow"] != null)
								{
									H_Table = objDataSet.Tables["DOConfig"];
									if (H_Table != null)
									{
										byAryDOConfig = new byte[H_Table.Columns.Count];
										DataRow1 = H_Table.Rows[0];
										for (int i=0; i<H_Table.Columns.Count; i++)
										{
											byAryDOConfig[i] = Convert.ToByte(DataRow1[i]);
										}
									}
									H_Table = objDataSet.Tables["DO_lPulseHigh"];
									if (H_Table != null)
									{
										lDO_PH = new long[H_Table.Columns.Count];
										DataRow1 = H_Table.Rows[0];
										for (int i=0; i<H_Table.Columns.Count; i++)
										{
											lDO_PH[i] = Convert.ToInt64(DataRow1[i]);
										}
									}
									H_Table = objDataSet.Tables["DO_lPulseLow"];
									if (H_Table != null)
									{
										lDO_PL = new long[H_Table.Columns.Count];
										DataRow1 = H_Table.Rows[0];
										for (int i=0; i<H_Table.Columns.Count; i++)
										{
											lDO_PL[i] = Convert.ToInt64(DataRow1[i]);
										}
									}
									H_Table = objDataSet.Tables["DO_lDelayHigh"];
									if (H_Table != null)
									{
										lDO_DH = new long[H_Table.Columns.Count];
										DataRow1 = H_Table.Rows[0];
										for (int i=0; i<H_Table.Columns.Count; i++)
										{
											lDO_DH[i] = Convert.ToInt64(DataRow1[i]);
										}
									}
									H_Table = objDataSet.Tables["DO_lDelayLow"];
									if (H_Table != null)
									{
										lDO_DL = new long[H_Table.Columns.Count];
										DataRow1 = H_Table.Rows[0];
										for (int i=0; i<H_Table.Columns.Count; i++)
										{
											lDO_DL[i] = Convert.ToInt64(DataRow1[i]);
										}
									}
								}
								else
									bState = false;
							}
							if (bState)
							{
								if (ApplyDIOConfiguration(byAryDIConfig, lDI_High, lDI_Low, byAryDOConfig, lDO_PH, lDO_PL, lDO_DH, lDO_DL))
									m_bIsRefreshDIOConfiguration = false;
								else
									MessageBox.Show("ApplyDIOConfiguration() failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
							}
							m_UpdateForm.Update();
						}

						formPrompt.IncreaseBar(60);
						formPrompt.Update();
						// StreamEvent
						if (objDataSet.Tables["Stream"] != null && objDataSet.Tables["StreamIP"] != null && 
							objDataSet.Tables["StreamMask"] != null)
						{
							int iInterval = 50;
							System.Data.DataTable adaptiveTable;
							System.Data.DataRow DataRow1;
							adaptiveTable = objDataSet.Tables["Stream"];
							if (adaptiveTable != null)
							{
								iInterval = Convert.ToInt32(adaptiveTable.Rows[0]["Interval"].ToString());
							}

							string[] stAryIP = null;
							adaptiveTable = objDataSet.Tables["StreamIP"];
							if (adaptiveTable != null)
							{
								stAryIP = new string[adaptiveTable.Columns.Count];
								DataRow1 = adaptiveTable.Rows[0];
								for (int i=0; i<adaptiveTable.Columns.Count; i++)
								{
									stAryIP[i] = DataRow1[i].ToString();
								}
							}

							bool[] bAryMask = null;
							adaptiveTable = objDataSet.Tables["StreamMask"];
							if (adaptiveTable != null)
							{
								bAryMask = new bool[adaptiveTable.Columns.Count];
								DataRow1 = adaptiveTable.Rows[0];
								for (int i=0; i<adaptiveTable.Columns.Count; i++)
								{
									bAryMask[i] = Convert.ToBoolean(DataRow1[i]);
								}
							}

							if (ApplyStreamEvent(iInterval, bAryMask, stAryIP))
								m_bIsRefreshStreamEvent = false;
							else
								MessageBox.Show("ApplyStreamEvent() failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
							m_UpdateForm.Update();
						}

						formPrompt.IncreaseBar(80);
						formPrompt.Update();
						// Security
						if (objDataSet.Tables["SecurityState"] != null && 
							objDataSet.Tables["SecurityMode"] != null && 
							objDataSet.Tables["SecurityIP0"] != null)
						{
							bool[] bAryState = null;
							System.Data.DataTable adaptiveTable;
							System.Data.DataRow DataRow1;
							adaptiveTable = objDataSet.Tables["SecurityState"];
							if (adaptiveTable != null)
							{
								bAryState = new bool[adaptiveTable.Columns.Count];
								DataRow1 = adaptiveTable.Rows[0];
								for (int i=0; i<adaptiveTable.Columns.Count; i++)
								{
									bAryState[i] = Convert.ToBoolean(DataRow1[i]);
								}
							}
							
							int[] iAryMode = null;
							adaptiveTable = objDataSet.Tables["SecurityMode"];
							if (adaptiveTable != null)
							{
								iAryMode = new int[adaptiveTable.Columns.Count];
								DataRow1 = adaptiveTable.Rows[0];
								for (int i=0; i<adaptiveTable.Columns.Count; i++)
								{
									iAryMode[i] = Convert.ToInt32(DataRow1[i]);
								}
							}
							
							byte[][] byAryIP = new byte[8][];
							for (int i=0; i<8; i++)
							{
								adaptiveTable = objDataSet.Tables["SecurityIP" + i.ToString()];
								if (adaptiveTable != null)
								{
									byAryIP[i] = new byte[adaptiveTable.Columns.Count];
									DataRow1 = adaptiveTable.Rows[0];
									for (int j=0; j<adaptiveTable.Columns.Count; j++)
									{
										byAryIP[i][j] = Convert.ToByte(DataRow1[j]);
									}
								}
							}
							
							if (m_bIsJustSaveLoad && !m_bPwdPass)
							{
								TlsSecurityMode securityMode;
								if (!UtPasswordUtility.GetTlsSecurityModeEnable(ref adamUDP, out securityMode))
									securityMode = TlsSecurityMode.Disable;
								AdamInformation adamObject = (AdamInformation)m_adamList[m_iIndex];
								m_bPwdPass = UtPasswordUtility.ValidatePasswordWithPreSetValue(ref m_tlsServer, adamUDP.GetIP(), AdamType.Adam6200, ref adamObject, securityMode, null);
								formPrompt.Update();
								m_UpdateForm.Update();
							}

							if (m_bPwdPass)
							{
								if (ApplySecurity(bAryState, iAryMode, byAryIP))
								{
									m_bIsRefreshSecurity = false;
								}
								else
									MessageBox.Show("ApplySecurity() failed!  Support firmware : after V3.01.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
							}
							else
							{
								MessageBox.Show("Password is incorrect. ApplySecurity() failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
							}
							m_UpdateForm.Update();
						}

						formPrompt.IncreaseBar(100);
						formPrompt.Update();
						System.Threading.Thread.Sleep(100);
						formPrompt.Close();
						formPrompt = null;
						// Config Network
						if (m_bIsLocalLanModule)
						{
							System.Data.DataTable networkTable = objDataSet.Tables["Network"];
							if (networkTable != null)
							{
								string stIP = networkTable.Rows[0]["IP"].ToString();
								string stSubnet = networkTable.Rows[0]["Subnet"].ToString();
								string stGateway = networkTable.Rows[0]["Gateway"].ToString();
								string stHostIdle = networkTable.Rows[0]["HostIdle"].ToString();
								if (ApplyNetwork(stIP, stSubnet, stGateway, stHostIdle))
									return;
								else
								{
									MessageBox.Show("ApplyNetwork() failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
									if (formPrompt != null) { formPrompt.Close(); formPrompt = null; }
								}
							}
						}
					}
				}
				catch (Exception exception)
				{
					string stMessage = exception.Message;
					string stTitle = "Exception";
					MessageBox.Show(stMessage, stTitle, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
					if (formPrompt != null) { formPrompt.Close(); formPrompt = null; }
				}
			}
			timer1.Enabled = true;
		}
		#endregion

        //Enable/Disable Locate
        private void btnEnableLocate_Click(object sender, EventArgs e)
        {
            string szCmd = "#" + adamModbus.Modbus().Address.ToString("X02") + "FQ";
            string szResponse;
            if (btnEnableLocate.Text == "Enable")
            {
                szCmd += "1\r";
                if (adamModbus.AdamTransaction(szCmd, out szResponse))
                {
                    btnEnableLocate.Text = "Disable";
                }
                else
                    MessageBox.Show("Locate module failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                szCmd += "0\r";
                if (adamModbus.AdamTransaction(szCmd, out szResponse))
                {
                    btnEnableLocate.Text = "Enable";
                }
                else
                    MessageBox.Show("Locate module failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
