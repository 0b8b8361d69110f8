/*
 * Builds and drives a Windows Forms page that configures a serial-bus digital I/O module, selected
 * by module type and bus address. The constructor stores the status bar, tree view and
 * communication object passed in by reference, then titles the page for the module type. It asks
 * the module's firmware level through UtClass.ChkFwSup to decide which protocol, COM-setting,
 * firmware-update and DO operation-mode controls appear, and sizes the per-channel arrays from the
 * library's channel totals. The Init helpers then lay out sixteen channel panels through
 * InitChannelItems, which labels each panel and advances counters passed by ref, so the order of
 * calls fixes the channel numbering.
 */
using Advantech.Adam;
using Advantech.Common;
using Advantech.Graph;
using System.Collections;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Advantech.AdamForm
{
	public partial class FormAdam40XXDIO : Form
	{
		private TabControl tabControlChannel;

		private TabPage tabPageModule;

		private ComboBox cbxProtocol;

		private Label labelProtocol;

		private Button btnApplyModule;

		private NumericUpDown numAddrDec;

		private Label label6;

		private TextBox txtAddrHex;

		private Label label5;

		private ComboBox cbxBaud;

		private Label label4;

		private CheckBox chkboxChecksum;

		private Label label3;

		private Label label2;

		private TextBox txtVersion;

		private Label label1;

		private TabPage tabPageDataArea;

		private Button btnApplyInvert;

		private Panel panelWDT;

		private Label label7;

		private TextBox txtWDT;

		private Label labelWDT;

		private Button btnApplyWDT;

		private Panel panelCh15;

		private CheckBox cbxInvert15;

		private AdamLight adamLight15;

		private CheckBox cbxWDT15;

		private Button btnCh15;

		private Panel panelCh14;

		private CheckBox cbxInvert14;

		private AdamLight adamLight14;

		private CheckBox cbxWDT14;

		private Button btnCh14;

		private Panel panelCh13;

		private CheckBox cbxInvert13;

		private AdamLight adamLight13;

		private CheckBox cbxWDT13;

		private Button btnCh13;

		private Panel panelCh12;

		private CheckBox cbxInvert12;

		private AdamLight adamLight12;

		private CheckBox cbxWDT12;

		private Button btnCh12;

		private Panel panelCh11;

		private CheckBox cbxInvert11;

		private AdamLight adamLight11;

		private CheckBox cbxWDT11;

		private Button btnCh11;

		private Panel panelCh9;

		private CheckBox cbxInvert9;

		private AdamLight adamLight9;

		private CheckBox cbxWDT9;

		private Button btnCh9;

		private Panel panelCh8;

		private CheckBox cbxInvert8;

		private AdamLight adamLight8;

		private CheckBox cbxWDT8;

		private Button btnCh8;

		private Panel panelCh10;

		private CheckBox cbxInvert10;

		private AdamLight adamLight10;

		private CheckBox cbxWDT10;

		private Button btnCh10;

		private Panel panelCh7;

		private CheckBox cbxInvert7;

		private AdamLight adamLight7;

		private CheckBox cbxWDT7;

		private Button btnCh7;

		private Panel panelCh6;

		private CheckBox cbxInvert6;

		private AdamLight adamLight6;

		private CheckBox cbxWDT6;

		private Button btnCh6;

		private Panel panelCh5;

		private CheckBox cbxInvert5;

		private AdamLight adamLight5;

		private CheckBox cbxWDT5;

		private Button btnCh5;

		private Panel panelCh4;

		private CheckBox cbxInvert4;

		private AdamLight adamLight4;

		private CheckBox cbxWDT4;

		private Button btnCh4;

		private Panel panelCh3;

		private CheckBox cbxInvert3;

		private AdamLight adamLight3;

		private CheckBox cbxWDT3;

		private Button btnCh3;

		private Panel panelCh1;

		private CheckBox cbxInvert1;

		private AdamLight adamLight1;

		private CheckBox cbxWDT1;

		private Button btnCh1;

		private Panel panelCh0;

		private CheckBox cbxInvert0;

		private AdamLight adamLight0;

		private CheckBox cbxWDT0;

		private Button btnCh0;

		private Panel panelCh2;

		private CheckBox cbxInvert2;

		private AdamLight adamLight2;

		private CheckBox cbxWDT2;

		private Button btnCh2;

		private Label lblTitle;

		private Timer timer1;

		private System.ComponentModel.IContainer components;

		private FormWait wait;

		private TreeView m_ComTree;

		private StatusStrip m_statusBarMain;

		/// <summary>
		/// Serial communication object shared with the caller; every firmware probe in this form
		/// goes through it.
		/// </summary>
		private AdamCom adamCom;

		/// <summary>
		/// Module type; it chooses the title, the visible controls, the array sizes and which Init
		/// helper layout fits.
		/// </summary>
		private Adam4000Type m_Adam4000Type;

		private Adam4000Config m_adamConfig;

		/// <summary>
		/// Bus address of the module, passed to every firmware probe.
		/// </summary>
		private int m_iAddr;

		/// <summary>
		/// Number of digital inputs, taken from the library for the module type and widened for
		/// ADAM-4050 firmware 4 or later.
		/// </summary>
		private int m_iDITotal;

		/// <summary>
		/// Number of digital outputs; it sizes m_bWDT and, for some types, the pulse, delay and
		/// group arrays.
		/// </summary>
		private int m_iDOTotal;

		private int m_iInterval;

		private int m_iFailCount;

		private int m_iScanCount;

		private ComboBox cbxCOMSetting;

		private Button btnLocatModule;

		private Button btnFWUpdate;

		private Label label8;

		private Label label9;

		private GroupBox gbxConfig;

		private Button btnSave;

		private Button btnLoad;

		private Label labelCOMSetting;

		private const int ModuleSpeedMode_HighSpeed = 1;

		private const int ModuleSpeedMode_Normal = 0;

		/// <summary>
		/// One watchdog flag per digital output, allocated in the constructor with length
		/// m_iDOTotal.
		/// </summary>
		private bool[] m_bWDT;

		/// <summary>
		/// Watchdog value kept as text, set to "0" when the form is built.
		/// </summary>
		private string m_strWDT;

		private byte[] m_byDIConfig;

		private byte[] m_byDOConfig;

		/// <summary>
		/// m_lHigh and m_lLow hold one entry per digital input and are allocated only for ADAM-4150
		/// and ADAM-4055; for other types they stay null.
		/// </summary>
		private long[] m_lHigh;

		private long[] m_lLow;

		/// <summary>
		/// The pulse and delay arrays hold one entry per digital output and are allocated only for
		/// ADAM-4150, ADAM-4168 and ADAM-4055; for other types they stay null.
		/// </summary>
		private long[] m_lPulseHigh;

		private long[] m_lPulseLow;

		private long[] m_lDelayHigh;

		private long[] m_lDelayLow;

		/// <summary>
		/// Invert flags, always sixteen long whatever the module's real channel count.
		/// </summary>
		private bool[] m_bInvert;

		private bool[] m_bKeepLastValue;

		/// <summary>
		/// One flag per pair of outputs, sized m_iDOTotal / 2; for example 8 outputs give 4 groups.
		/// Allocated only for the same three types as the pulse arrays.
		/// </summary>
		private bool[] m_bDoGroupEnabled;

		/// <summary>
		/// Keep-last-value checkboxes for outputs 0 to 7, in output order. Created only in
		/// InitAdam4050, and only when the firmware probe at 4.06 returns 1; otherwise it stays
		/// null.
		/// </summary>
		private ArrayList m_keepLastValueControl;

		private Panel panelGp0;

		private CheckBox cbxGroup0;

		private Panel panelGp3;

		private CheckBox cbxGroup3;

		private Panel panelGp2;

		private CheckBox cbxGroup2;

		private Panel panelGp1;

		private CheckBox cbxGroup1;

		private Panel panelGp4;

		private CheckBox cbxGroup4;

		private Panel panelGp5;

		private CheckBox cbxGroup5;

		private Panel panelGp6;

		private CheckBox cbxGroup6;

		private Panel panelGp7;

		private CheckBox cbxGroup7;

		private Button btnApplyGroup;

		private Panel panelSource;

		private TextBox txtSource;

		private Label label10;

		/// <summary>
		/// Starts false in the constructor.
		/// </summary>
		private bool m_bIsRefreshDIOConfiguration;

		private Button btnGroup7;

		private Button btnGroup6;

		private Button btnGroup5;

		private Button btnGroup4;

		private Button btnGroup3;

		private Button btnGroup2;

		private Button btnGroup1;

		private Button btnGroup0;

		private Button btnApplyKLV;

		/// <summary>
		/// Starts false in the constructor.
		/// </summary>
		private bool m_bShowSource;

		private Label labelDiagnostic;

		private PictureBox pbxDiagnosticInfo;

		private ComboBox cbxDoOperationMode;

		private Label labelDoOperationMode;

		/// <summary>
		/// Set true only for ADAM-4055 when the firmware probe at 4.04 returns 1; it matches the
		/// moment the operation-mode combo box is made visible.
		/// </summary>
		private bool m_isSupportDoOperationMode;

		/// <summary>
		/// Diagnostic explanation for the general case; a separate shorter text exists for
		/// ADAM-4052's sibling wording without the open-load cause.
		/// </summary>
		private readonly string m_szDiagnosticActNote = "The abnormal warning may be caused by Open Load, Short to Ground (for not active channel), or Overcurrent (for active channel).\n";

		private readonly string m_szDiagnosticActNote6052 = "The abnormal warning may be caused by Short to Ground or Overcurrent (for active channel).\n";

		/// <summary>
		/// Group diagnostic note. It ends with a separator line and a status heading, so the text
		/// that follows it reads as the current diagnostic status.
		/// </summary>
		private readonly string m_szDiagnosticGroupNote = "The diagnostic status is provided according to the Diagnostic Group.\nEach group may correspond to either one DO channel or a pair of DO channels.\nEx: [DO0~DO1] abnormal. The abnormal status may be caused by DO0, DO1, or both channels simultaneously.\n==========================================\nCurrent Diagnostic Staus:";

		/// <summary>
		/// Takes the status bar, tree and communication object by ref and keeps the same instances,
		/// so status text written here appears in the caller's status bar. i_iInterval is only
		/// stored.
		/// </summary>
		public FormAdam40XXDIO(ref StatusStrip statusBarMain, ref TreeView tree, ref AdamCom adamCom, int i_iAddr, Adam4000Type i_Adam4000Type, int i_iInterval)
		{
			// Shows a wait cursor while the constructor probes the module's firmware.
			Cursor.Current = Cursors.WaitCursor;
			// Must run before any control is touched; every later line in the constructor reads or
			// changes designer-created controls.
			InitializeComponent();
			m_ComTree = tree;
			m_statusBarMain = statusBarMain;
			this.adamCom = adamCom;
			m_iAddr = i_iAddr;
			m_Adam4000Type = i_Adam4000Type;
			m_adamConfig = null;
			m_iInterval = i_iInterval;
			// Fills the baud list by index: each index is turned into a baud code and the code
			// into a display name, so item order follows the library's index order.
			for (int num = 0; num < Configuration.GetBaudrateTotal(); num++)
			{
				int baudrateCode = Configuration.GetBaudrateCode(num);
				cbxBaud.Items.Add(Configuration.GetBaudrateName(baudrateCode));
			}
			m_bShowSource = false;
			// Each case sets the title and the status bar prefix. A ChkFwSup result of 1 is
			// treated as firmware at or above the given level, and only then are version-gated
			// controls shown. A type with no case keeps the designer's title and shows no protocol
			// selector.
			switch (m_Adam4000Type)
			{
			case Adam4000Type.Adam4050:
				lblTitle.Text = "ADAM-4050";
				m_statusBarMain.Items[0].Text = "ADAM-4050:";
				if (UtClass.ChkFwSup(ref adamCom, m_iAddr, 3f) == 1)
				{
					labelProtocol.Visible = true;
					cbxProtocol.Visible = true;
					cbxProtocol.Items.Add(Adam_Protocol.ADVANTECH_ASCII.ToString());
					cbxProtocol.Items.Add(Adam_Protocol.MODBUS_RTU.ToString());
				}
				break;
			case Adam4000Type.Adam4051:
				lblTitle.Text = "ADAM-4051";
				m_statusBarMain.Items[0].Text = "ADAM-4051:";
				labelProtocol.Visible = true;
				cbxProtocol.Visible = true;
				cbxProtocol.Items.Add(Adam_Protocol.ADVANTECH_ASCII.ToString());
				cbxProtocol.Items.Add(Adam_Protocol.MODBUS_RTU.ToString());
				// Only ADAM-4051 gets a visible invert apply button from the constructor.
				btnApplyInvert.Visible = true;
				break;
			// ADAM-4052 gets no protocol selector at all.
			case Adam4000Type.Adam4052:
				lblTitle.Text = "ADAM-4052";
				m_statusBarMain.Items[0].Text = "ADAM-4052:";
				break;
			case Adam4000Type.Adam4053:
				lblTitle.Text = "ADAM-4053";
				m_statusBarMain.Items[0].Text = "ADAM-4053:";
				if (UtClass.ChkFwSup(ref adamCom, m_iAddr, 3f) == 1)
				{
					labelProtocol.Visible = true;
					cbxProtocol.Visible = true;
					cbxProtocol.Items.Add(Adam_Protocol.ADVANTECH_ASCII.ToString());
					cbxProtocol.Items.Add(Adam_Protocol.MODBUS_RTU.ToString());
				}
				break;
			case Adam4000Type.Adam4055:
				lblTitle.Text = "ADAM-4055";
				m_statusBarMain.Items[0].Text = "ADAM-4055:";
				labelProtocol.Visible = true;
				cbxProtocol.Visible = true;
				cbxProtocol.Items.Add(Adam_Protocol.ADVANTECH_ASCII.ToString());
				cbxProtocol.Items.Add(Adam_Protocol.MODBUS_RTU.ToString());
				// The DO operation-mode controls need firmware 4.04 on ADAM-4055, on top of the
				// always-shown protocol selector.
				if (UtClass.ChkFwSup(ref adamCom, m_iAddr, 4.04f) == 1)
				{
					cbxDoOperationMode.Visible = true;
					labelDoOperationMode.Visible = true;
					m_isSupportDoOperationMode = true;
				}
				break;
			case Adam4000Type.Adam4056S:
				lblTitle.Text = "ADAM-4056S";
				m_statusBarMain.Items[0].Text = "ADAM-4056S:";
				labelProtocol.Visible = true;
				cbxProtocol.Visible = true;
				cbxProtocol.Items.Add(Adam_Protocol.ADVANTECH_ASCII.ToString());
				cbxProtocol.Items.Add(Adam_Protocol.MODBUS_RTU.ToString());
				break;
			case Adam4000Type.Adam4056SO:
				lblTitle.Text = "ADAM-4056SO";
				m_statusBarMain.Items[0].Text = "ADAM-4056SO:";
				labelProtocol.Visible = true;
				cbxProtocol.Visible = true;
				cbxProtocol.Items.Add(Adam_Protocol.ADVANTECH_ASCII.ToString());
				cbxProtocol.Items.Add(Adam_Protocol.MODBUS_RTU.ToString());
				break;
			case Adam4000Type.Adam4060:
				lblTitle.Text = "ADAM-4060";
				m_statusBarMain.Items[0].Text = "ADAM-4060:";
				if (UtClass.ChkFwSup(ref adamCom, m_iAddr, 3f) == 1)
				{
					labelProtocol.Visible = true;
					cbxProtocol.Visible = true;
					cbxProtocol.Items.Add(Adam_Protocol.ADVANTECH_ASCII.ToString());
					cbxProtocol.Items.Add(Adam_Protocol.MODBUS_RTU.ToString());
				}
				break;
			case Adam4000Type.Adam4068:
				lblTitle.Text = "ADAM-4068";
				m_statusBarMain.Items[0].Text = "ADAM-4068:";
				labelProtocol.Visible = true;
				cbxProtocol.Visible = true;
				cbxProtocol.Items.Add(Adam_Protocol.ADVANTECH_ASCII.ToString());
				cbxProtocol.Items.Add(Adam_Protocol.MODBUS_RTU.ToString());
				break;
			case Adam4000Type.Adam4069:
				lblTitle.Text = "ADAM-4069";
				m_statusBarMain.Items[0].Text = "ADAM-4069:";
				labelProtocol.Visible = true;
				cbxProtocol.Visible = true;
				cbxProtocol.Items.Add(Adam_Protocol.ADVANTECH_ASCII.ToString());
				cbxProtocol.Items.Add(Adam_Protocol.MODBUS_RTU.ToString());
				break;
			case Adam4000Type.Adam4150:
				lblTitle.Text = "ADAM-4150";
				m_statusBarMain.Items[0].Text = "ADAM-4150:";
				labelProtocol.Visible = true;
				cbxProtocol.Visible = true;
				btnLocatModule.Visible = true;
				cbxProtocol.Items.Add(Adam_Protocol.ADVANTECH_ASCII.ToString());
				cbxProtocol.Items.Add(Adam_Protocol.MODBUS_RTU.ToString());
				break;
			case Adam4000Type.Adam4168:
				lblTitle.Text = "ADAM-4168";
				m_statusBarMain.Items[0].Text = "ADAM-4168:";
				labelProtocol.Visible = true;
				cbxProtocol.Visible = true;
				btnLocatModule.Visible = true;
				cbxProtocol.Items.Add(Adam_Protocol.ADVANTECH_ASCII.ToString());
				cbxProtocol.Items.Add(Adam_Protocol.MODBUS_RTU.ToString());
				break;
			case Adam4000Type.Adam4062:
				lblTitle.Text = "ADAM-4062";
				m_statusBarMain.Items[0].Text = "ADAM-4062:";
				labelProtocol.Visible = true;
				cbxProtocol.Visible = true;
				cbxProtocol.Items.Add(Adam_Protocol.ADVANTECH_ASCII.ToString());
				cbxProtocol.Items.Add(Adam_Protocol.MODBUS_RTU.ToString());
				break;
			case Adam4000Type.Adam4064:
				lblTitle.Text = "ADAM-4064";
				m_statusBarMain.Items[0].Text = "ADAM-4064:";
				labelProtocol.Visible = true;
				cbxProtocol.Visible = true;
				cbxProtocol.Items.Add(Adam_Protocol.ADVANTECH_ASCII.ToString());
				cbxProtocol.Items.Add(Adam_Protocol.MODBUS_RTU.ToString());
				break;
			}
			m_iDITotal = Advantech.Adam.DigitalInput.GetChannelTotal(m_Adam4000Type);
			m_iDOTotal = Advantech.Adam.DigitalOutput.GetChannelTotal(m_Adam4000Type);
			// On ADAM-4050 with firmware 4 or later, the extended input count replaces the
			// standard one. InitAdam4050 then shows an eighth input panel when the count exceeds
			// 7.
			if (m_Adam4000Type == Adam4000Type.Adam4050)
			{
				if (UtClass.ChkFwSup(ref adamCom, m_iAddr, 4f) == 1)
				{
					m_iDITotal = Advantech.Adam.DigitalInput.GetChannelTotalEx(m_Adam4000Type);
				}
			}
			m_bWDT = new bool[m_iDOTotal];
			m_strWDT = "0";
			m_bInvert = new bool[16];
			m_bIsRefreshDIOConfiguration = false;
			// Allocates these arrays only for the listed types. Code that reads them for any other
			// type finds null.
			if (m_Adam4000Type == Adam4000Type.Adam4150 || m_Adam4000Type == Adam4000Type.Adam4168 || m_Adam4000Type == Adam4000Type.Adam4055)
			{
				m_lPulseHigh = new long[m_iDOTotal];
				m_lPulseLow = new long[m_iDOTotal];
				m_lDelayHigh = new long[m_iDOTotal];
				m_lDelayLow = new long[m_iDOTotal];
				m_bDoGroupEnabled = new bool[m_iDOTotal / 2];
			}
			if (m_Adam4000Type == Adam4000Type.Adam4150 || m_Adam4000Type == Adam4000Type.Adam4055)
			{
				m_lHigh = new long[m_iDITotal];
				m_lLow = new long[m_iDITotal];
			}
			// Records whether the COM-setting selector is shown, for the Modbus-only note at the
			// end.
			bool flag = false;
			// ADAM-4150 and ADAM-4168 always show the COM setting and firmware update. ADAM-4050,
			// 4053 and 4060 need firmware 3, ADAM-4055 needs firmware 4, and every other type
			// hides them.
			if (m_Adam4000Type == Adam4000Type.Adam4150 || m_Adam4000Type == Adam4000Type.Adam4168)
			{
				cbxCOMSetting.SelectedIndex = 0;
				cbxCOMSetting.Visible = true;
				labelCOMSetting.Visible = true;
				flag = true;
				btnFWUpdate.Visible = true;
			}
			else if (m_Adam4000Type == Adam4000Type.Adam4050 || m_Adam4000Type == Adam4000Type.Adam4053 || m_Adam4000Type == Adam4000Type.Adam4060)
			{
				if (UtClass.ChkFwSup(ref adamCom, m_iAddr, 3f) == 1)
				{
					cbxCOMSetting.SelectedIndex = 0;
					cbxCOMSetting.Visible = true;
					labelCOMSetting.Visible = true;
					flag = true;
					btnFWUpdate.Visible = true;
				}
			}
			else if (m_Adam4000Type == Adam4000Type.Adam4055)
			{
				if (UtClass.ChkFwSup(ref adamCom, m_iAddr, 4f) == 1)
				{
					cbxCOMSetting.SelectedIndex = 0;
					cbxCOMSetting.Visible = true;
					labelCOMSetting.Visible = true;
					flag = true;
					btnFWUpdate.Visible = true;
				}
			}
			else
			{
				// Index 0 is still selected even while the selector is hidden.
				cbxCOMSetting.SelectedIndex = 0;
				cbxCOMSetting.Visible = false;
				labelCOMSetting.Visible = false;
				flag = false;
				btnFWUpdate.Visible = false;
			}
			// Firmware below 4 with the COM selector shown adds a Modbus-only note. For example,
			// an ADAM-4060 on firmware 3.x passes the level-3 probe, so flag is true, then fails
			// the level-4 probe, and its label gains "(Modbus Only)".
			if (flag && UtClass.ChkFwSup(ref adamCom, m_iAddr, 4f) != 1)
			{
				labelCOMSetting.Text = labelCOMSetting.Text + "\r\n(Modbus Only)";
			}
		}

		/// <summary>
		/// Designer dispose pattern: the component container is released only on an explicit
		/// dispose, then the base form cleans up.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Lays out one channel panel as DI or DO. With i_iCh at 0 or more, buttons get combined
		/// numbering such as "Ch03/DI" and i_iCh advances. With a negative i_iCh, inputs and
		/// outputs are numbered separately, as in "DI 2" and "DO 0". A hidden panel advances no
		/// counter.
		/// </summary>
		protected void InitChannelItems(bool i_bVisable, bool i_bIsDI, ref int i_iCh, ref int i_iDI, ref int i_iDO, ref Panel panelCh, ref Button btnCh, ref CheckBox cbxWDT)
		{
			if (i_bVisable)
			{
				panelCh.Visible = true;
				if (i_bIsDI)
				{
					if (i_iCh >= 0)
					{
						btnCh.Text = "Ch" + i_iCh.ToString("00") + "/DI";
						i_iCh++;
					}
					else
					{
						btnCh.Text = "DI " + i_iDI;
					}
					// Inputs can't be driven and have no watchdog, so the button and the watchdog
					// checkbox are disabled.
					btnCh.Enabled = false;
					i_iDI++;
					cbxWDT.Enabled = false;
				}
				else
				{
					if (i_iCh >= 0)
					{
						btnCh.Text = "Ch" + i_iCh.ToString("00") + "/DO";
						i_iCh++;
					}
					else
					{
						btnCh.Text = "DO " + i_iDO;
					}
					i_iDO++;
					cbxWDT.Enabled = true;
					// The first output laid out reveals the shared watchdog panel; after that the
					// panel stays visible.
					if (!panelWDT.Visible)
					{
						panelWDT.Visible = true;
					}
				}
			}
			else
			{
				panelCh.Visible = false;
			}
		}

		/// <summary>
		/// Same layout as the first overload. It also shows the invert checkbox on input panels and
		/// hides it on output panels.
		/// </summary>
		protected void InitChannelItems(bool i_bVisable, bool i_bIsDI, ref int i_iCh, ref int i_iDI, ref int i_iDO, ref Panel panelCh, ref Button btnCh, ref CheckBox cbxWDT, ref CheckBox cbxInvert)
		{
			if (i_bVisable)
			{
				panelCh.Visible = true;
				if (i_bIsDI)
				{
					if (i_iCh >= 0)
					{
						btnCh.Text = "Ch" + i_iCh.ToString("00") + "/DI";
						i_iCh++;
					}
					else
					{
						btnCh.Text = "DI " + i_iDI;
					}
					btnCh.Enabled = false;
					i_iDI++;
					cbxWDT.Enabled = false;
					cbxInvert.Visible = true;
				}
				else
				{
					if (i_iCh >= 0)
					{
						btnCh.Text = "Ch" + i_iCh.ToString("00") + "/DO";
						i_iCh++;
					}
					else
					{
						btnCh.Text = "DO " + i_iDO;
					}
					i_iDO++;
					cbxWDT.Enabled = true;
					if (!panelWDT.Visible)
					{
						panelWDT.Visible = true;
					}
					cbxInvert.Visible = false;
				}
			}
			else
			{
				panelCh.Visible = false;
			}
		}

		/// <summary>
		/// Same layout as the first overload. On an output panel, the invert checkbox is reused as
		/// a keep-last-value box labelled "KLV" when i_bSupportKLS is true, and hidden otherwise.
		/// On an input panel the checkbox is left as it was.
		/// </summary>
		protected void InitChannelItems(bool i_bVisable, bool i_bIsDI, ref int i_iCh, ref int i_iDI, ref int i_iDO, ref Panel panelCh, ref Button btnCh, ref CheckBox cbxWDT, bool i_bSupportKLS, ref CheckBox cbxInvert)
		{
			if (i_bVisable)
			{
				panelCh.Visible = true;
				if (i_bIsDI)
				{
					if (i_iCh >= 0)
					{
						btnCh.Text = "Ch" + i_iCh.ToString("00") + "/DI";
						i_iCh++;
					}
					else
					{
						btnCh.Text = "DI " + i_iDI;
					}
					btnCh.Enabled = false;
					i_iDI++;
					cbxWDT.Enabled = false;
				}
				else
				{
					if (i_iCh >= 0)
					{
						btnCh.Text = "Ch" + i_iCh.ToString("00") + "/DO";
						i_iCh++;
					}
					else
					{
						btnCh.Text = "DO " + i_iDO;
					}
					i_iDO++;
					cbxWDT.Enabled = true;
					if (!panelWDT.Visible)
					{
						panelWDT.Visible = true;
					}
					if (i_bSupportKLS)
					{
						cbxInvert.Visible = true;
						cbxInvert.Text = "KLV";
					}
					else
					{
						cbxInvert.Visible = false;
					}
				}
			}
			else
			{
				panelCh.Visible = false;
			}
		}

		/// <summary>
		/// Starts i_iCh at -1, so inputs and outputs are numbered on their own. Panels 0 to 6
		/// become "DI 0" to "DI 6", and panel 7 becomes "DI 7" or is hidden. Because i_iDO starts
		/// at 0 separately, panels 8 to 15 read "DO 0" to "DO 7". Always returns true.
		/// </summary>
		protected bool InitAdam4050()
		{
			int i_iCh = -1;
			int i_iDI = 0;
			int i_iDO = 0;
			InitChannelItems(i_bVisable: true, i_bIsDI: true, ref i_iCh, ref i_iDI, ref i_iDO, ref panelCh0, ref btnCh0, ref cbxWDT0);
			InitChannelItems(i_bVisable: true, i_bIsDI: true, ref i_iCh, ref i_iDI, ref i_iDO, ref panelCh1, ref btnCh1, ref cbxWDT1);
			InitChannelItems(i_bVisable: true, i_bIsDI: true, ref i_iCh, ref i_iDI, ref i_iDO, ref panelCh2, ref btnCh2, ref cbxWDT2);
			InitChannelItems(i_bVisable: true, i_bIsDI: true, ref i_iCh, ref i_iDI, ref i_iDO, ref panelCh3, ref btnCh3, ref cbxWDT3);
			InitChannelItems(i_bVisable: true, i_bIsDI: true, ref i_iCh, ref i_iDI, ref i_iDO, ref panelCh4, ref btnCh4, ref cbxWDT4);
			InitChannelItems(i_bVisable: true, i_bIsDI: true, ref i_iCh, ref i_iDI, ref i_iDO, ref panelCh5, ref btnCh5, ref cbxWDT5);
			InitChannelItems(i_bVisable: true, i_bIsDI: true, ref i_iCh, ref i_iDI, ref i_iDO, ref panelCh6, ref btnCh6, ref cbxWDT6);
			// Shows the eighth input only when m_iDITotal, possibly widened in the constructor,
			// exceeds 7.
			if (m_iDITotal > 7)
			{
				InitChannelItems(i_bVisable: true, i_bIsDI: true, ref i_iCh, ref i_iDI, ref i_iDO, ref panelCh7, ref btnCh7, ref cbxWDT7);
			}
			else
			{
				InitChannelItems(i_bVisable: false, i_bIsDI: true, ref i_iCh, ref i_iDI, ref i_iDO, ref panelCh7, ref btnCh7, ref cbxWDT7);
			}
			bool i_bSupportKLS = false;
			// Firmware 4.06 or later enables keep-last-value. The list must be filled in output
			// order because index i stands for output i.
			if (UtClass.ChkFwSup(ref adamCom, m_iAddr, 4.06f) == 1)
			{
				i_bSupportKLS = true;
				m_keepLastValueControl = new ArrayList();
				m_keepLastValueControl.Add(cbxInvert8);
				m_keepLastValueControl.Add(cbxInvert9);
				m_keepLastValueControl.Add(cbxInvert10);
				m_keepLastValueControl.Add(cbxInvert11);
				m_keepLastValueControl.Add(cbxInvert12);
				m_keepLastValueControl.Add(cbxInvert13);
				m_keepLastValueControl.Add(cbxInvert14);
				m_keepLastValueControl.Add(cbxInvert15);
				btnApplyKLV.Visible = true;
			}
			// Passes the support flag so each output's invert checkbox turns into a "KLV" box, or
			// is hidden when the flag is false.
			InitChannelItems(i_bVisable: true, i_bIsDI: false, ref i_iCh, ref i_iDI, ref i_iDO, ref panelCh8, ref btnCh8, ref cbxWDT8, i_bSupportKLS, ref cbxInvert8);
			InitChannelItems(i_bVisable: true, i_bIsDI: false, ref i_iCh, ref i_iDI, ref i_iDO, ref panelCh9, ref btnCh9, ref cbxWDT9, i_bSupportKLS, ref cbxInvert9);
			InitChannelItems(i_bVisable: true, i_bIsDI: false, ref i_iCh, ref i_iDI, ref i_iDO, ref panelCh10, ref btnCh10, ref cbxWDT10, i_bSupportKLS, ref cbxInvert10);
			InitChannelItems(i_bVisable: true, i_bIsDI: false, ref i_iCh, ref i_iDI, ref i_iDO, ref panelCh11, ref btnCh11, ref cbxWDT11, i_bSupportKLS, ref cbxInvert11);
			InitChannelItems(i_bVisable: true, i_bIsDI: false, ref i_iCh, ref i_iDI, ref i_iDO, ref panelCh12, ref btnCh12, ref cbxWDT12, i_bSupportKLS, ref cbxInvert12);
			InitChannelItems(i_bVisable: true, i_bIsDI: false, ref i_iCh, ref i_iDI, ref i_iDO, ref panelCh13, ref btnCh13, ref cbxWDT13, i_bSupportKLS, ref cbxInvert13);
			InitChannelItems(i_bVisable: true, i_bIsDI: false, ref i_iCh, ref i_iDI, ref i_iDO, ref panelCh14, ref btnCh14, ref cbxWDT14, i_bSupportKLS, ref cbxInvert14);
			InitChannelItems(i_bVisable: true, i_bIsDI: false, ref i_iCh, ref i_iDI, ref i_iDO, ref panelCh15, ref btnCh15, ref cbxWDT15, i_bSupportKLS, ref cbxInvert15);
			return true;
		}

		/// <summary>
		/// Same separate numbering as InitAdam4050, but panel 7 is always hidden. That gives inputs
		/// "DI 0" to "DI 6" and outputs "DO 0" to "DO 7" on panels 8 to 15. The first overload is
		/// used, so invert checkboxes keep their designer state. Always returns true.
		/// </summary>
		protected bool InitAdam4150()
		{
			int i_iCh = -1;
			int i_iDI = 0;
			int i_iDO = 0;
			InitChannelItems(i_bVisable: true, i_bIsDI: true, ref i_iCh, ref i_iDI, ref i_iDO, ref panelCh0, ref btnCh0, ref cbxWDT0);
			InitChannelItems(i_bVisable: true, i_bIsDI: true, ref i_iCh, ref i_iDI, ref i_iDO, ref panelCh1, ref btnCh1, ref cbxWDT1);
			InitChannelItems(i_bVisable: true, i_bIsDI: true, ref i_iCh, ref i_iDI, ref i_iDO, ref panelCh2, ref btnCh2, ref cbxWDT2);
			InitChannelItems(i_bVisable: true, i_bIsDI: true, ref i_iCh, ref i_iDI, ref i_iDO, ref panelCh3, ref btnCh3, ref cbxWDT3);
			InitChannelItems(i_bVisable: true, i_bIsDI: true, ref i_iCh, ref i_iDI, ref i_iDO, ref panelCh4, ref btnCh4, ref cbxWDT4);
			InitChannelItems(i_bVisable: true, i_bIsDI: true, ref i_iCh, ref i_iDI, ref i_iDO, ref panelCh5, ref btnCh5, ref cbxWDT5);
			InitChannelItems(i_bVisable: true, i_bIsDI: true, ref i_iCh, ref i_iDI, ref i_iDO, ref panelCh6, ref btnCh6, ref cbxWDT6);
			InitChannelItems(i_bVisable: false, i_bIsDI: true, ref i_iCh, ref i_iDI, ref i_iDO, ref panelCh7, ref btnCh7, ref cbxWDT7);
			InitChannelItems(i_bVisable: true, i_bIsDI: false, ref i_iCh, ref i_iDI, ref i_iDO, ref panelCh8, ref btnCh8, ref cbxWDT8);
			InitChannelItems(i_bVisable: true, i_bIsDI: false, ref i_iCh, ref i_iDI, ref i_iDO, ref panelCh9, ref btnCh9, ref cbxWDT9);
			InitChannelItems(i_bVisable: true, i_bIsDI: false, ref i_iCh, ref i_iDI, ref i_iDO, ref panelCh10, ref btnCh10, ref cbxWDT10);
			InitChannelItems(i_bVisable: true, i_bIsDI: false, ref i_iCh, ref i_iDI, ref i_iDO, ref panelCh11, ref btnCh11, ref cbxWDT11);
			InitChannelItems(i_bVisable: true, i_bIsDI: false, ref i_iCh, ref i_iDI, ref i_iDO, ref panelCh12, ref btnCh12, ref cbxWDT12);
			InitChannelItems(i_bVisable: true, i_bIsDI: false, ref i_iCh, ref i_iDI, ref i_iDO, ref panelCh13, ref btnCh13, ref cbxWDT13);
			InitChannelItems(i_bVisable: true, i_bIsDI: false, ref i_iCh, ref i_iDI, ref i_iDO, ref panelCh14, ref btnCh14, ref cbxWDT14);
			InitChannelItems(i_bVisable: true, i_bIsDI: false, ref i_iCh, ref i_iDI, ref i_iDO, ref panelCh15, ref btnCh15, ref cbxWDT15);
			return true;
		}
	}
}
