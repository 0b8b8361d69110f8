/*
 * Shows an access-control list of eight rows, each with an enable checkbox, six text fields with
 * five separator labels between them, and an Apply button, plus a choice between IP and MAC mode.
 * The constructor builds the designer controls and then groups them into per-row arrays. Every
 * other method reaches the controls through those arrays, by row 0-7 and field 0-5. Button clicks
 * are passed on through four public events, and the bool results from their handlers are ignored.
 * ApplyModeToUI changes the separators, the maximum field lengths and whether the panel holding
 * fields 4-5 is visible. Each key typed into a field is limited to hex digits and control
 * characters.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.AdamForm;
using Advantech.Graph;
using Advantech.AmaxForm;

namespace Advantech.AmaxForm.ConfigPages.AccessControl
{
    /// <summary>
    /// Passive MVP view for Access Control page.
    /// Contains only UI controls, validation, and zero database/network/logic code.
    /// All events bubble up to the presenter via delegates.
    /// </summary>
    public class AccessCtrlView : System.Windows.Forms.UserControl, IAccessCtrlView
    {
        // ---------- grouped controls (mirrors the Designer layout) ----------
        private TextBox[][] m_txtSec;
        /// <summary>
        /// Five separator labels per row; indices 0-2 sit in the group box, while 3 and 4 sit
        /// inside panelSecurityMac and so vanish with it.
        /// </summary>
        private Label[][] m_labSec;
        /// <summary>
        /// One enable checkbox per row, indexed the same as m_txtSec.
        /// </summary>
        private CheckBox[] m_chbxSec;
        /// <summary>
        /// One Apply button per row, each raising ApplyEntryEvent with its own row index.
        /// </summary>
        private Button[] m_btnSec;

        // Required designer variable.
        private System.ComponentModel.IContainer components;

        // ---------- Designer-generated fields (IP/MAC variant with ALL button) ----------
        private System.Windows.Forms.Label label87;
        /// <summary>
        /// Designer controls: the mode group box and, further down, each row's controls, named by
        /// row digit then column digit.
        /// </summary>
        private System.Windows.Forms.GroupBox gbxSecMode;
        private System.Windows.Forms.RadioButton rbtnSecIP;
        private System.Windows.Forms.RadioButton rbtnSecMAC;
        private System.Windows.Forms.Button btnSecApplyMode;
        private System.Windows.Forms.Button btnSecReset;
        private System.Windows.Forms.GroupBox gbxSecIPMac;
        private System.Windows.Forms.PictureBox pbxSecurity;
        private System.Windows.Forms.Label label61;
        private System.Windows.Forms.Label labSec00;
        private System.Windows.Forms.Button btnSec0;
        private System.Windows.Forms.TextBox txtSec00;
        private System.Windows.Forms.CheckBox chbxSec0;
        private System.Windows.Forms.Button btnSec7;
        private System.Windows.Forms.TextBox txtSec70;
        private System.Windows.Forms.CheckBox chbxSec7;
        private System.Windows.Forms.Button btnSec6;
        private System.Windows.Forms.TextBox txtSec60;
        private System.Windows.Forms.CheckBox chbxSec6;
        private System.Windows.Forms.Button btnSec5;
        private System.Windows.Forms.TextBox txtSec50;
        private System.Windows.Forms.CheckBox chbxSec5;
        private System.Windows.Forms.Button btnSec4;
        private System.Windows.Forms.TextBox txtSec40;
        private System.Windows.Forms.CheckBox chbxSec4;
        private System.Windows.Forms.Button btnSec3;
        private System.Windows.Forms.TextBox txtSec30;
        private System.Windows.Forms.CheckBox chbxSec3;
        private System.Windows.Forms.Button btnSec2;
        private System.Windows.Forms.TextBox txtSec20;
        private System.Windows.Forms.CheckBox chbxSec2;
        private System.Windows.Forms.Button btnSec1;
        private System.Windows.Forms.TextBox txtSec10;
        private System.Windows.Forms.CheckBox chbxSec1;
        private System.Windows.Forms.TextBox txtSec61;
        private System.Windows.Forms.TextBox txtSec11;
        private System.Windows.Forms.TextBox txtSec21;
        private System.Windows.Forms.TextBox txtSec31;
        private System.Windows.Forms.TextBox txtSec41;
        private System.Windows.Forms.TextBox txtSec51;
        private System.Windows.Forms.TextBox txtSec71;
        private System.Windows.Forms.TextBox txtSec01;
        private System.Windows.Forms.TextBox txtSec02;
        private System.Windows.Forms.TextBox txtSec72;
        private System.Windows.Forms.TextBox txtSec52;
        private System.Windows.Forms.TextBox txtSec42;
        private System.Windows.Forms.TextBox txtSec32;
        private System.Windows.Forms.TextBox txtSec22;
        private System.Windows.Forms.TextBox txtSec12;
        private System.Windows.Forms.TextBox txtSec62;
        private System.Windows.Forms.TextBox txtSec63;
        private System.Windows.Forms.TextBox txtSec13;
        private System.Windows.Forms.TextBox txtSec23;
        private System.Windows.Forms.TextBox txtSec33;
        private System.Windows.Forms.TextBox txtSec43;
        private System.Windows.Forms.TextBox txtSec53;
        private System.Windows.Forms.TextBox txtSec73;
        private System.Windows.Forms.TextBox txtSec03;
        private System.Windows.Forms.Label labSec10;
        private System.Windows.Forms.Label labSec30;
        private System.Windows.Forms.Label labSec20;
        private System.Windows.Forms.Label labSec40;
        private System.Windows.Forms.Label labSec50;
        private System.Windows.Forms.Label labSec70;
        private System.Windows.Forms.Label labSec60;
        private System.Windows.Forms.Label labSec71;
        private System.Windows.Forms.Label labSec61;
        private System.Windows.Forms.Label labSec51;
        private System.Windows.Forms.Label labSec41;
        private System.Windows.Forms.Label labSec11;
        private System.Windows.Forms.Label labSec01;
        private System.Windows.Forms.Label labSec21;
        private System.Windows.Forms.Label labSec31;
        private System.Windows.Forms.Label labSec32;
        private System.Windows.Forms.Label labSec22;
        private System.Windows.Forms.Label labSec02;
        private System.Windows.Forms.Label labSec12;
        private System.Windows.Forms.Label labSec42;
        private System.Windows.Forms.Label labSec52;
        private System.Windows.Forms.Label labSec62;
        private System.Windows.Forms.Label labSec72;
        /// <summary>
        /// Holds fields 4-5 and separators 3-4 of every row, so hiding it leaves a four-field
        /// layout.
        /// </summary>
        private System.Windows.Forms.Panel panelSecurityMac;
        private System.Windows.Forms.TextBox txtSec45;
        private System.Windows.Forms.Label labSec74;
        private System.Windows.Forms.Label labSec43;
        private System.Windows.Forms.TextBox txtSec25;
        private System.Windows.Forms.TextBox txtSec15;
        private System.Windows.Forms.Label labSec33;
        private System.Windows.Forms.Label labSec23;
        private System.Windows.Forms.Label labSec03;
        private System.Windows.Forms.Label labSec13;
        private System.Windows.Forms.TextBox txtSec35;
        private System.Windows.Forms.Label labSec53;
        private System.Windows.Forms.Label labSec63;
        private System.Windows.Forms.Label labSec73;
        private System.Windows.Forms.TextBox txtSec65;
        private System.Windows.Forms.Label labSec64;
        private System.Windows.Forms.Label labSec54;
        private System.Windows.Forms.Label labSec44;
        private System.Windows.Forms.Label labSec14;
        private System.Windows.Forms.Label labSec04;
        private System.Windows.Forms.Label labSec24;
        private System.Windows.Forms.Label labSec34;
        private System.Windows.Forms.TextBox txtSec05;
        private System.Windows.Forms.TextBox txtSec04;
        private System.Windows.Forms.TextBox txtSec74;
        private System.Windows.Forms.TextBox txtSec54;
        private System.Windows.Forms.TextBox txtSec44;
        private System.Windows.Forms.TextBox txtSec34;
        private System.Windows.Forms.TextBox txtSec24;
        private System.Windows.Forms.TextBox txtSec64;
        private System.Windows.Forms.TextBox txtSec55;
        private System.Windows.Forms.TextBox txtSec75;
        private System.Windows.Forms.TextBox txtSec14;
        // ALL button (handled in code only)
        private System.Windows.Forms.Button btnSecAll;

        // ---------- Events (delegates) ----------
        /// <summary>Fired when the Refresh button is clicked.</summary>
        public event EventHandler_RefreshSetting RefreshSettingEvent;

        /// <summary>Fired when the Apply-Mode button is clicked. Passes the selected mode: 0=IP, 1=MAC.</summary>
        public event EventHandler_ApplyMode ApplyModeEvent;

        /// <summary>Fired when an individual entry's Apply button is clicked. Index 0-7.</summary>
        public event EventHandler_ApplyEntry ApplyEntryEvent;

        /// <summary>Fired when the ALL button is clicked.</summary>
        public event EventHandler_ApplyAll ApplyAllEvent;

        // Delegate declarations
        public delegate void EventHandler_RefreshSetting();
        /// <summary>
        /// Handlers return a bool, but BtnSecApplyMode_Click discards it.
        /// </summary>
        public delegate bool EventHandler_ApplyMode(int mode);
        /// <summary>
        /// Clicks on the per-row buttons pass only the index, so showDone takes its default of
        /// true.
        /// </summary>
        public delegate bool EventHandler_ApplyEntry(int index, bool showDone = true);
        public delegate bool EventHandler_ApplyAll();

        // ---------- Construction ----------
        public AccessCtrlView()
        {
            // Creates every control field; nothing below may run before it.
            InitializeComponent();
            // Must follow InitializeComponent because it reads the control fields, and must
            // precede both wiring calls, which index the arrays and would throw
            // NullReferenceException on null rows.
            AssignControlArrays();
            WireButtonEvents();
            // Checking rbtnSecIP afterwards does not call ApplyModeToUI, so the starting layout is
            // whatever the designer set until ControlledMode is assigned.
            WireKeyPressValidation();

            // Default selection
            rbtnSecIP.Checked = true;

            // Set tooltip
            UtClass.SetToolTip(pbxSecurity, "Information",
                "When one or more items are selected, it means that only computers using the selected IP/MAC\r\naddresses can access this module. If none of the items are selected, this feature is disabled.");
        }

        // ---------- IAccessCtrlView properties ----------
        /// <summary>
        /// Gets or sets the controlled mode: 0 = IP, 1 = MAC.
        /// </summary>
        public int ControlledMode
        {
            // Any state other than IP checked reads as 1, so the getter never returns anything but
            // 0 or 1.
            get { return rbtnSecIP.Checked ? 0 : 1; }
            set
            {
                // Any nonzero value selects the MAC radio button.
                if (value == 0)
                    rbtnSecIP.Checked = true;
                else
                    rbtnSecMAC.Checked = true;
                // No CheckedChanged handler is wired on the radio buttons, so the layout changes
                // only through this setter or a direct ApplyModeToUI call, never by clicking a
                // radio button alone.
                ApplyModeToUI(value);
            }
        }

        /// <summary>
        /// Gets whether entry i is enabled (CheckBox checked state).
        /// </summary>
        public bool GetEntryEnable(int index)
        {
            // index must be 0-7; other values throw IndexOutOfRangeException from the array.
            return m_chbxSec[index].Checked;
        }

        public void SetEntryEnable(int index, bool enable)
        {
            // Setting Checked here is the same as a user click; no event of this class is raised.
            m_chbxSec[index].Checked = enable;
        }

        /// <summary>
        /// Returns the IP/MAC fields for entry i as a string[].
        /// IP view returns 4 fields; MAC view returns 6 fields.
        /// </summary>
        public string[] GetEntryFields(int index)
        {
            // The count follows the radio button, not the current layout; in MAC mode all six
            // trimmed fields are returned, in IP mode only fields 0-3.
            int count = rbtnSecIP.Checked ? 4 : 6;
            string[] fields = new string[count];
            for (int i = 0; i < count; i++)
                fields[i] = m_txtSec[index][i].Text.Trim();
            // Whitespace is trimmed, but hex or range checks on the content are left to the
            // caller.
            return fields;
        }

        /// <summary>
        /// Sets the IP/MAC fields for entry i from a string[].
        /// </summary>
        public void SetEntryFields(int index, string[] fields)
        {
            // At most six entries are copied; a four-element IP array leaves fields 4 and 5
            // holding their previous text, and a null array throws. MaxLength does not limit text
            // set this way.
            for (int i = 0; i < fields.Length && i < 6; i++)
                m_txtSec[index][i].Text = fields[i];
        }

        /// <summary>
        /// Toggles UI layout between IP view and MAC view.
        /// </summary>
        public void ApplyModeToUI(int mode)
        {
            // Only 1 means MAC; every other value gets the IP layout.
            bool isMac = (mode == 1);

            // Show/hide the MAC panel
            panelSecurityMac.Visible = isMac;

            // Label adjustments: separator character and alignment
            string sep = isMac ? "-" : ".";
            // BottomCenter puts the dot low like a decimal point, and MiddleCenter centres the
            // hyphen vertically between fields.
            ContentAlignment align = isMac ? ContentAlignment.MiddleCenter : ContentAlignment.BottomCenter;

            // Eight rows is fixed and matches the array sizes set in AssignControlArrays.
            for (int i = 0; i < 8; i++)
            {
                // Update separator labels
                for (int j = 0; j < 5; j++)
                {
                    // All five labels are rewritten even in IP mode, where labels 3 and 4 are
                    // already hidden with the panel.
                    m_labSec[i][j].Text = sep;
                    m_labSec[i][j].TextAlign = align;
                }

                // Update MaxLength per mode
                int maxLen = isMac ? 2 : 3;
                // Three characters fit one IP octet up to 255 and two fit one MAC byte as hex;
                // this limits typing only, so existing longer text stays.
                for (int j = 0; j < 6; j++)
                {
                    m_txtSec[i][j].MaxLength = maxLen;
                }
            }
        }

        /// <summary>
        /// Shows a message to the user.
        /// </summary>
        public void ShowMessage(string msg, bool isError)
        {
            // MessageBox.Show is modal and blocks until the user closes it.
            if (isError)
                MessageBox.Show(msg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            else
                MessageBox.Show(msg, "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        // ---------- Private: event wiring via Designer-generated references ----------
        private void WireButtonEvents()
        {
            // The null-conditional makes a click with no subscriber do nothing.
            btnSecReset.Click += (s, e) => RefreshSettingEvent?.Invoke();
            btnSecApplyMode.Click += BtnSecApplyMode_Click;
            btnSecAll.Click += BtnSecAll_Click;

            // Wire all 8 Apply buttons (safe for sequential index 0-7)
            for (int i = 0; i < 8; i++)
            {
                // The for-loop variable is shared across iterations, so without this copy every
                // lambda would see the final value 8.
                int idx = i;
                // The bool returned by the handler is dropped.
                m_btnSec[i].Click += (s, e) => ApplyEntryEvent?.Invoke(idx);
            }
        }

        private void BtnSecApplyMode_Click(object sender, EventArgs e)
        {
            // The mode is read at click time, so the presenter gets the current radio choice even
            // if the layout has not been switched.
            int mode = rbtnSecIP.Checked ? 0 : 1;
            ApplyModeEvent?.Invoke(mode);
        }

        private void BtnSecAll_Click(object sender, EventArgs e)
        {
            // Raises the event only; any looping over rows is left to the subscriber.
            ApplyAllEvent?.Invoke();
        }

        // ---------- Private: hex KeyPress validation ----------
        private void WireKeyPressValidation()
        {
            // Fields 4-5 are hooked too, so the filter stays active for them whichever mode is
            // shown.
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    m_txtSec[i][j].KeyPress += TxtSec_KeyPress;
                }
            }
        }

        /// <summary>
        /// Only single characters are filtered: A-F pass in IP mode as well, and no numeric range
        /// is checked.
        /// </summary>
        private void TxtSec_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only allow hex digits (0-9, A-F, a-f) and control characters
            bool isHex = (e.KeyChar >= '0' && e.KeyChar <= '9') ||
                         (e.KeyChar >= 'A' && e.KeyChar <= 'F') ||
                         (e.KeyChar >= 'a' && e.KeyChar <= 'f');

            // Control characters include backspace and the Ctrl+V character, so pasted text
            // reaches the box unfiltered.
            bool isControl = Char.IsControl(e.KeyChar);

            if (!isHex && !isControl)
            {
                // Marking the event handled stops the character from being inserted.
                e.Handled = true;
            }
        }

        // ---------- Private: flat control array assignment ----------
        private void AssignControlArrays()
        {
            // Jagged arrays, row first, so m_txtSec[row][col] matches the txtSec<row><col> field
            // names.
            m_txtSec = new TextBox[8][];
            m_labSec = new Label[8][];
            m_chbxSec = new CheckBox[8];
            m_btnSec = new Button[8];

            // Row 0
            m_txtSec[0] = new TextBox[] { txtSec00, txtSec01, txtSec02, txtSec03, txtSec04, txtSec05 };
            // Five separators sit between the six fields of a row; the same pattern repeats for
            // rows 1-7.
            m_labSec[0] = new Label[] { labSec00, labSec01, labSec02, labSec03, labSec04 };
            m_chbxSec[0] = chbxSec0;
            m_btnSec[0] = btnSec0;

            // Row 1
            m_txtSec[1] = new TextBox[] { txtSec10, txtSec11, txtSec12, txtSec13, txtSec14, txtSec15 };
            m_labSec[1] = new Label[] { labSec10, labSec11, labSec12, labSec13, labSec14 };
            m_chbxSec[1] = chbxSec1;
            m_btnSec[1] = btnSec1;

            // Row 2
            m_txtSec[2] = new TextBox[] { txtSec20, txtSec21, txtSec22, txtSec23, txtSec24, txtSec25 };
            m_labSec[2] = new Label[] { labSec20, labSec21, labSec22, labSec23, labSec24 };
            m_chbxSec[2] = chbxSec2;
            m_btnSec[2] = btnSec2;

            // Row 3
            m_txtSec[3] = new TextBox[] { txtSec30, txtSec31, txtSec32, txtSec33, txtSec34, txtSec35 };
            m_labSec[3] = new Label[] { labSec30, labSec31, labSec32, labSec33, labSec34 };
            m_chbxSec[3] = chbxSec3;
            m_btnSec[3] = btnSec3;

            // Row 4
            m_txtSec[4] = new TextBox[] { txtSec40, txtSec41, txtSec42, txtSec43, txtSec44, txtSec45 };
            m_labSec[4] = new Label[] { labSec40, labSec41, labSec42, labSec43, labSec44 };
            m_chbxSec[4] = chbxSec4;
            m_btnSec[4] = btnSec4;

            // Row 5
            m_txtSec[5] = new TextBox[] { txtSec50, txtSec51, txtSec52, txtSec53, txtSec54, txtSec55 };
            m_labSec[5] = new Label[] { labSec50, labSec51, labSec52, labSec53, labSec54 };
            m_chbxSec[5] = chbxSec5;
            m_btnSec[5] = btnSec5;

            // Row 6
            m_txtSec[6] = new TextBox[] { txtSec60, txtSec61, txtSec62, txtSec63, txtSec64, txtSec65 };
            m_labSec[6] = new Label[] { labSec60, labSec61, labSec62, labSec63, labSec64 };
            m_chbxSec[6] = chbxSec6;
            m_btnSec[6] = btnSec6;

            // Row 7
            m_txtSec[7] = new TextBox[] { txtSec70, txtSec71, txtSec72, txtSec73, txtSec74, txtSec75 };
            // Fields 74 and 75, like fields 4-5 of every row, are children of panelSecurityMac
            // rather than the group box.
            m_labSec[7] = new Label[] { labSec70, labSec71, labSec72, labSec73, labSec74 };
            m_chbxSec[7] = chbxSec7;
            m_btnSec[7] = btnSec7;
        }

        // ---------- Designer-generated code adapted for MVP ----------
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so this branch is skipped.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Control.Dispose disposes the child controls in Controls, which covers every designer
            // control here.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AccessCtrlView));
            this.label87 = new System.Windows.Forms.Label();
            this.gbxSecMode = new System.Windows.Forms.GroupBox();
            this.rbtnSecIP = new System.Windows.Forms.RadioButton();
            this.rbtnSecMAC = new System.Windows.Forms.RadioButton();
            this.btnSecApplyMode = new System.Windows.Forms.Button();
            this.btnSecReset = new System.Windows.Forms.Button();
            this.gbxSecIPMac = new System.Windows.Forms.GroupBox();
            this.pbxSecurity = new System.Windows.Forms.PictureBox();
            this.label61 = new System.Windows.Forms.Label();
            this.labSec00 = new System.Windows.Forms.Label();
            this.btnSec0 = new System.Windows.Forms.Button();
            this.txtSec00 = new System.Windows.Forms.TextBox();
            this.chbxSec0 = new System.Windows.Forms.CheckBox();
            this.btnSec7 = new System.Windows.Forms.Button();
            this.txtSec70 = new System.Windows.Forms.TextBox();
            this.chbxSec7 = new System.Windows.Forms.CheckBox();
            this.btnSec6 = new System.Windows.Forms.Button();
            this.txtSec60 = new System.Windows.Forms.TextBox();
            this.chbxSec6 = new System.Windows.Forms.CheckBox();
            this.btnSec5 = new System.Windows.Forms.Button();
            this.txtSec50 = new System.Windows.Forms.TextBox();
            this.chbxSec5 = new System.Windows.Forms.CheckBox();
            this.btnSec4 = new System.Windows.Forms.Button();
            this.txtSec40 = new System.Windows.Forms.TextBox();
            this.chbxSec4 = new System.Windows.Forms.CheckBox();
            this.btnSec3 = new System.Windows.Forms.Button();
            this.txtSec30 = new System.Windows.Forms.TextBox();
            this.chbxSec3 = new System.Windows.Forms.CheckBox();
            this.btnSec2 = new System.Windows.Forms.Button();
            this.txtSec20 = new System.Windows.Forms.TextBox();
            this.chbxSec2 = new System.Windows.Forms.CheckBox();
            this.btnSec1 = new System.Windows.Forms.Button();
            this.txtSec10 = new System.Windows.Forms.TextBox();
            this.chbxSec1 = new System.Windows.Forms.CheckBox();
            this.txtSec61 = new System.Windows.Forms.TextBox();
            this.txtSec11 = new System.Windows.Forms.TextBox();
            this.txtSec21 = new System.Windows.Forms.TextBox();
            this.txtSec31 = new System.Windows.Forms.TextBox();
            this.txtSec41 = new System.Windows.Forms.TextBox();
            this.txtSec51 = new System.Windows.Forms.TextBox();
            this.txtSec71 = new System.Windows.Forms.TextBox();
            this.txtSec01 = new System.Windows.Forms.TextBox();
            this.txtSec02 = new System.Windows.Forms.TextBox();
            this.txtSec72 = new System.Windows.Forms.TextBox();
            this.txtSec52 = new System.Windows.Forms.TextBox();
            this.txtSec42 = new System.Windows.Forms.TextBox();
            this.txtSec32 = new System.Windows.Forms.TextBox();
            this.txtSec22 = new System.Windows.Forms.TextBox();
            this.txtSec12 = new System.Windows.Forms.TextBox();
            this.txtSec62 = new System.Windows.Forms.TextBox();
            this.txtSec63 = new System.Windows.Forms.TextBox();
            this.txtSec13 = new System.Windows.Forms.TextBox();
            this.txtSec23 = new System.Windows.Forms.TextBox();
            this.txtSec33 = new System.Windows.Forms.TextBox();
            this.txtSec43 = new System.Windows.Forms.TextBox();
            this.txtSec53 = new System.Windows.Forms.TextBox();
            this.txtSec73 = new System.Windows.Forms.TextBox();
            this.txtSec03 = new System.Windows.Forms.TextBox();
            this.labSec10 = new System.Windows.Forms.Label();
            this.labSec30 = new System.Windows.Forms.Label();
            this.labSec20 = new System.Windows.Forms.Label();
            this.labSec40 = new System.Windows.Forms.Label();
            this.labSec50 = new System.Windows.Forms.Label();
            this.labSec70 = new System.Windows.Forms.Label();
            this.labSec60 = new System.Windows.Forms.Label();
            this.labSec71 = new System.Windows.Forms.Label();
            this.labSec61 = new System.Windows.Forms.Label();
            this.labSec51 = new System.Windows.Forms.Label();
            this.labSec41 = new System.Windows.Forms.Label();
            this.labSec11 = new System.Windows.Forms.Label();
            this.labSec01 = new System.Windows.Forms.Label();
            this.labSec21 = new System.Windows.Forms.Label();
            this.labSec31 = new System.Windows.Forms.Label();
            this.labSec32 = new System.Windows.Forms.Label();
            this.labSec22 = new System.Windows.Forms.Label();
            this.labSec02 = new System.Windows.Forms.Label();
            this.labSec12 = new System.Windows.Forms.Label();
            this.labSec42 = new System.Windows.Forms.Label();
            this.labSec52 = new System.Windows.Forms.Label();
            this.labSec62 = new System.Windows.Forms.Label();
            this.labSec72 = new System.Windows.Forms.Label();
            this.panelSecurityMac = new System.Windows.Forms.Panel();
            this.txtSec45 = new System.Windows.Forms.TextBox();
            this.labSec74 = new System.Windows.Forms.Label();
            this.labSec43 = new System.Windows.Forms.Label();
            this.txtSec25 = new System.Windows.Forms.TextBox();
            this.txtSec15 = new System.Windows.Forms.TextBox();
            this.labSec33 = new System.Windows.Forms.Label();
            this.labSec23 = new System.Windows.Forms.Label();
            this.labSec03 = new System.Windows.Forms.Label();
            this.labSec13 = new System.Windows.Forms.Label();
            this.txtSec35 = new System.Windows.Forms.TextBox();
            this.labSec53 = new System.Windows.Forms.Label();
            this.labSec63 = new System.Windows.Forms.Label();
            this.labSec73 = new System.Windows.Forms.Label();
            this.txtSec65 = new System.Windows.Forms.TextBox();
            this.labSec64 = new System.Windows.Forms.Label();
            this.labSec54 = new System.Windows.Forms.Label();
            this.labSec44 = new System.Windows.Forms.Label();
            this.labSec14 = new System.Windows.Forms.Label();
            this.labSec04 = new System.Windows.Forms.Label();
            this.labSec24 = new System.Windows.Forms.Label();
            this.labSec34 = new System.Windows.Forms.Label();
            this.txtSec05 = new System.Windows.Forms.TextBox();
            this.txtSec04 = new System.Windows.Forms.TextBox();
            this.txtSec74 = new System.Windows.Forms.TextBox();
            this.txtSec54 = new System.Windows.Forms.TextBox();
            this.txtSec44 = new System.Windows.Forms.TextBox();
            this.txtSec34 = new System.Windows.Forms.TextBox();
            this.txtSec24 = new System.Windows.Forms.TextBox();
            this.txtSec64 = new System.Windows.Forms.TextBox();
            this.txtSec55 = new System.Windows.Forms.TextBox();
            this.txtSec75 = new System.Windows.Forms.TextBox();
            this.txtSec14 = new System.Windows.Forms.TextBox();
            this.btnSecAll = new System.Windows.Forms.Button();
            this.gbxSecMode.SuspendLayout();
            this.gbxSecIPMac.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxSecurity)).BeginInit();
            this.panelSecurityMac.SuspendLayout();
            this.SuspendLayout();
            // 
            // label87
            // 
            this.label87.Location = new System.Drawing.Point(1, 409);
            this.label87.Name = "label87";
            this.label87.Size = new System.Drawing.Size(556, 30);
            this.label87.TabIndex = 32;
            this.label87.Text = "Warning: If access control is enabled and the host is not in the IP/MAC setting li" +
    "st, the host will not be able to set the list and can only perform restricted o" +
    "perations in the utility.";
            // 
            // gbxSecMode
            // 
            this.gbxSecMode.Controls.Add(this.rbtnSecIP);
            this.gbxSecMode.Controls.Add(this.rbtnSecMAC);
            this.gbxSecMode.Controls.Add(this.btnSecApplyMode);
            this.gbxSecMode.Controls.Add(this.btnSecReset);
            this.gbxSecMode.Location = new System.Drawing.Point(3, 3);
            this.gbxSecMode.Name = "gbxSecMode";
            this.gbxSecMode.Size = new System.Drawing.Size(554, 64);
            this.gbxSecMode.TabIndex = 31;
            this.gbxSecMode.TabStop = false;
            this.gbxSecMode.Text = "Controlled By";
            // 
            // rbtnSecIP
            // 
            this.rbtnSecIP.Location = new System.Drawing.Point(16, 24);
            this.rbtnSecIP.Name = "rbtnSecIP";
            this.rbtnSecIP.Size = new System.Drawing.Size(96, 24);
            this.rbtnSecIP.TabIndex = 2;
            this.rbtnSecIP.Text = "IP address";
            // 
            // rbtnSecMAC
            // 
            this.rbtnSecMAC.Location = new System.Drawing.Point(128, 24);
            this.rbtnSecMAC.Name = "rbtnSecMAC";
            this.rbtnSecMAC.Size = new System.Drawing.Size(96, 24);
            this.rbtnSecMAC.TabIndex = 3;
            this.rbtnSecMAC.Text = "MAC address";
            // 
            // btnSecApplyMode
            // 
            this.btnSecApplyMode.Location = new System.Drawing.Point(464, 24);
            this.btnSecApplyMode.Name = "btnSecApplyMode";
            this.btnSecApplyMode.Size = new System.Drawing.Size(65, 24);
            this.btnSecApplyMode.TabIndex = 5;
            this.btnSecApplyMode.TabStop = false;
            this.btnSecApplyMode.Text = "Apply";
            // 
            // btnSecReset
            // 
            this.btnSecReset.Location = new System.Drawing.Point(400, 24);
            this.btnSecReset.Name = "btnSecReset";
            this.btnSecReset.Size = new System.Drawing.Size(56, 24);
            this.btnSecReset.TabIndex = 4;
            this.btnSecReset.TabStop = false;
            this.btnSecReset.Text = "Refresh";
            // 
            // gbxSecIPMac
            // 
            this.gbxSecIPMac.Controls.Add(this.pbxSecurity);
            this.gbxSecIPMac.Controls.Add(this.label61);
            this.gbxSecIPMac.Controls.Add(this.labSec00);
            this.gbxSecIPMac.Controls.Add(this.btnSec0);
            this.gbxSecIPMac.Controls.Add(this.txtSec00);
            this.gbxSecIPMac.Controls.Add(this.chbxSec0);
            this.gbxSecIPMac.Controls.Add(this.btnSec7);
            this.gbxSecIPMac.Controls.Add(this.txtSec70);
            this.gbxSecIPMac.Controls.Add(this.chbxSec7);
            this.gbxSecIPMac.Controls.Add(this.btnSec6);
            this.gbxSecIPMac.Controls.Add(this.txtSec60);
            this.gbxSecIPMac.Controls.Add(this.chbxSec6);
            this.gbxSecIPMac.Controls.Add(this.btnSec5);
            this.gbxSecIPMac.Controls.Add(this.txtSec50);
            this.gbxSecIPMac.Controls.Add(this.chbxSec5);
            this.gbxSecIPMac.Controls.Add(this.btnSec4);
            this.gbxSecIPMac.Controls.Add(this.txtSec40);
            this.gbxSecIPMac.Controls.Add(this.chbxSec4);
            this.gbxSecIPMac.Controls.Add(this.btnSec3);
            this.gbxSecIPMac.Controls.Add(this.txtSec30);
            this.gbxSecIPMac.Controls.Add(this.chbxSec3);
            this.gbxSecIPMac.Controls.Add(this.btnSec2);
            this.gbxSecIPMac.Controls.Add(this.txtSec20);
            this.gbxSecIPMac.Controls.Add(this.chbxSec2);
            this.gbxSecIPMac.Controls.Add(this.btnSec1);
            this.gbxSecIPMac.Controls.Add(this.txtSec10);
            this.gbxSecIPMac.Controls.Add(this.chbxSec1);
            this.gbxSecIPMac.Controls.Add(this.txtSec61);
            this.gbxSecIPMac.Controls.Add(this.txtSec11);
            this.gbxSecIPMac.Controls.Add(this.txtSec21);
            this.gbxSecIPMac.Controls.Add(this.txtSec31);
            this.gbxSecIPMac.Controls.Add(this.txtSec41);
            this.gbxSecIPMac.Controls.Add(this.txtSec51);
            this.gbxSecIPMac.Controls.Add(this.txtSec71);
            this.gbxSecIPMac.Controls.Add(this.txtSec01);
            this.gbxSecIPMac.Controls.Add(this.txtSec02);
            this.gbxSecIPMac.Controls.Add(this.txtSec72);
            this.gbxSecIPMac.Controls.Add(this.txtSec52);
            this.gbxSecIPMac.Controls.Add(this.txtSec42);
            this.gbxSecIPMac.Controls.Add(this.txtSec32);
            this.gbxSecIPMac.Controls.Add(this.txtSec22);
            this.gbxSecIPMac.Controls.Add(this.txtSec12);
            this.gbxSecIPMac.Controls.Add(this.txtSec62);
            this.gbxSecIPMac.Controls.Add(this.txtSec63);
            this.gbxSecIPMac.Controls.Add(this.txtSec13);
            this.gbxSecIPMac.Controls.Add(this.txtSec23);
            this.gbxSecIPMac.Controls.Add(this.txtSec33);
            this.gbxSecIPMac.Controls.Add(this.txtSec43);
            this.gbxSecIPMac.Controls.Add(this.txtSec53);
            this.gbxSecIPMac.Controls.Add(this.txtSec73);
            this.gbxSecIPMac.Controls.Add(this.txtSec03);
            this.gbxSecIPMac.Controls.Add(this.labSec10);
            this.gbxSecIPMac.Controls.Add(this.labSec30);
            this.gbxSecIPMac.Controls.Add(this.labSec20);
            this.gbxSecIPMac.Controls.Add(this.labSec40);
            this.gbxSecIPMac.Controls.Add(this.labSec50);
            this.gbxSecIPMac.Controls.Add(this.labSec70);
            this.gbxSecIPMac.Controls.Add(this.labSec60);
            this.gbxSecIPMac.Controls.Add(this.labSec71);
            this.gbxSecIPMac.Controls.Add(this.labSec61);
            this.gbxSecIPMac.Controls.Add(this.labSec51);
            this.gbxSecIPMac.Controls.Add(this.labSec41);
            this.gbxSecIPMac.Controls.Add(this.labSec11);
            this.gbxSecIPMac.Controls.Add(this.labSec01);
            this.gbxSecIPMac.Controls.Add(this.labSec21);
            this.gbxSecIPMac.Controls.Add(this.labSec31);
            this.gbxSecIPMac.Controls.Add(this.labSec32);
            this.gbxSecIPMac.Controls.Add(this.labSec22);
            this.gbxSecIPMac.Controls.Add(this.labSec02);
            this.gbxSecIPMac.Controls.Add(this.labSec12);
            this.gbxSecIPMac.Controls.Add(this.labSec42);
            this.gbxSecIPMac.Controls.Add(this.labSec52);
            this.gbxSecIPMac.Controls.Add(this.labSec62);
            this.gbxSecIPMac.Controls.Add(this.labSec72);
            this.gbxSecIPMac.Controls.Add(this.panelSecurityMac);
            this.gbxSecIPMac.Controls.Add(this.btnSecAll);
            this.gbxSecIPMac.Location = new System.Drawing.Point(3, 83);
            this.gbxSecIPMac.Name = "gbxSecIPMac";
            this.gbxSecIPMac.Size = new System.Drawing.Size(554, 312);
            this.gbxSecIPMac.TabIndex = 30;
            this.gbxSecIPMac.TabStop = false;
            this.gbxSecIPMac.Text = "Security IP/MAC Setting";
            // 
            // pbxSecurity
            // 
            this.pbxSecurity.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pbxSecurity.BackgroundImage")));
            this.pbxSecurity.Location = new System.Drawing.Point(88, 22);
            this.pbxSecurity.Name = "pbxSecurity";
            this.pbxSecurity.Size = new System.Drawing.Size(22, 18);
            this.pbxSecurity.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbxSecurity.TabIndex = 62;
            this.pbxSecurity.TabStop = false;
            // 
            // label61
            // 
            this.label61.Location = new System.Drawing.Point(8, 24);
            this.label61.Name = "label61";
            this.label61.Size = new System.Drawing.Size(80, 16);
            this.label61.TabIndex = 65;
            this.label61.Text = "Enable/Disable";
            // 
            // labSec00
            // 
            this.labSec00.Location = new System.Drawing.Point(128, 48);
            this.labSec00.Name = "labSec00";
            this.labSec00.Size = new System.Drawing.Size(8, 22);
            this.labSec00.TabIndex = 25;
            this.labSec00.Text = "-";
            this.labSec00.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnSec0
            // 
            this.btnSec0.Location = new System.Drawing.Point(400, 48);
            this.btnSec0.Name = "btnSec0";
            this.btnSec0.Size = new System.Drawing.Size(56, 24);
            this.btnSec0.TabIndex = 18;
            this.btnSec0.TabStop = false;
            this.btnSec0.Text = "Apply";
            // 
            // txtSec00
            // 
            this.txtSec00.Location = new System.Drawing.Point(88, 48);
            this.txtSec00.MaxLength = 3;
            this.txtSec00.Name = "txtSec00";
            this.txtSec00.Size = new System.Drawing.Size(40, 22);
            this.txtSec00.TabIndex = 12;
            this.txtSec00.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // chbxSec0
            // 
            this.chbxSec0.Location = new System.Drawing.Point(24, 48);
            this.chbxSec0.Name = "chbxSec0";
            this.chbxSec0.Size = new System.Drawing.Size(40, 24);
            this.chbxSec0.TabIndex = 4;
            this.chbxSec0.TabStop = false;
            this.chbxSec0.Text = "0.";
            // 
            // btnSec7
            // 
            this.btnSec7.Location = new System.Drawing.Point(400, 272);
            this.btnSec7.Name = "btnSec7";
            this.btnSec7.Size = new System.Drawing.Size(56, 24);
            this.btnSec7.TabIndex = 67;
            this.btnSec7.TabStop = false;
            this.btnSec7.Text = "Apply";
            // 
            // txtSec70
            // 
            this.txtSec70.Location = new System.Drawing.Point(88, 272);
            this.txtSec70.MaxLength = 3;
            this.txtSec70.Name = "txtSec70";
            this.txtSec70.Size = new System.Drawing.Size(40, 22);
            this.txtSec70.TabIndex = 61;
            this.txtSec70.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // chbxSec7
            // 
            this.chbxSec7.Location = new System.Drawing.Point(24, 272);
            this.chbxSec7.Name = "chbxSec7";
            this.chbxSec7.Size = new System.Drawing.Size(40, 24);
            this.chbxSec7.TabIndex = 11;
            this.chbxSec7.TabStop = false;
            this.chbxSec7.Text = "7.";
            // 
            // btnSec6
            // 
            this.btnSec6.Location = new System.Drawing.Point(400, 240);
            this.btnSec6.Name = "btnSec6";
            this.btnSec6.Size = new System.Drawing.Size(56, 24);
            this.btnSec6.TabIndex = 60;
            this.btnSec6.TabStop = false;
            this.btnSec6.Text = "Apply";
            // 
            // txtSec60
            // 
            this.txtSec60.Location = new System.Drawing.Point(88, 240);
            this.txtSec60.MaxLength = 3;
            this.txtSec60.Name = "txtSec60";
            this.txtSec60.Size = new System.Drawing.Size(40, 22);
            this.txtSec60.TabIndex = 54;
            this.txtSec60.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // chbxSec6
            // 
            this.chbxSec6.Location = new System.Drawing.Point(24, 240);
            this.chbxSec6.Name = "chbxSec6";
            this.chbxSec6.Size = new System.Drawing.Size(40, 24);
            this.chbxSec6.TabIndex = 10;
            this.chbxSec6.TabStop = false;
            this.chbxSec6.Text = "6.";
            // 
            // btnSec5
            // 
            this.btnSec5.Location = new System.Drawing.Point(400, 208);
            this.btnSec5.Name = "btnSec5";
            this.btnSec5.Size = new System.Drawing.Size(56, 24);
            this.btnSec5.TabIndex = 53;
            this.btnSec5.TabStop = false;
            this.btnSec5.Text = "Apply";
            // 
            // txtSec50
            // 
            this.txtSec50.Location = new System.Drawing.Point(88, 208);
            this.txtSec50.MaxLength = 3;
            this.txtSec50.Name = "txtSec50";
            this.txtSec50.Size = new System.Drawing.Size(40, 22);
            this.txtSec50.TabIndex = 47;
            this.txtSec50.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // chbxSec5
            // 
            this.chbxSec5.Location = new System.Drawing.Point(24, 208);
            this.chbxSec5.Name = "chbxSec5";
            this.chbxSec5.Size = new System.Drawing.Size(40, 24);
            this.chbxSec5.TabIndex = 9;
            this.chbxSec5.TabStop = false;
            this.chbxSec5.Text = "5.";
            // 
            // btnSec4
            // 
            this.btnSec4.Location = new System.Drawing.Point(400, 176);
            this.btnSec4.Name = "btnSec4";
            this.btnSec4.Size = new System.Drawing.Size(56, 24);
            this.btnSec4.TabIndex = 46;
            this.btnSec4.TabStop = false;
            this.btnSec4.Text = "Apply";
            // 
            // txtSec40
            // 
            this.txtSec40.Location = new System.Drawing.Point(88, 176);
            this.txtSec40.MaxLength = 3;
            this.txtSec40.Name = "txtSec40";
            this.txtSec40.Size = new System.Drawing.Size(40, 22);
            this.txtSec40.TabIndex = 40;
            this.txtSec40.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // chbxSec4
            // 
            this.chbxSec4.Location = new System.Drawing.Point(24, 176);
            this.chbxSec4.Name = "chbxSec4";
            this.chbxSec4.Size = new System.Drawing.Size(40, 24);
            this.chbxSec4.TabIndex = 8;
            this.chbxSec4.TabStop = false;
            this.chbxSec4.Text = "4.";
            // 
            // btnSec3
            // 
            this.btnSec3.Location = new System.Drawing.Point(400, 144);
            this.btnSec3.Name = "btnSec3";
            this.btnSec3.Size = new System.Drawing.Size(56, 24);
            this.btnSec3.TabIndex = 39;
            this.btnSec3.TabStop = false;
            this.btnSec3.Text = "Apply";
            // 
            // txtSec30
            // 
            this.txtSec30.Location = new System.Drawing.Point(88, 144);
            this.txtSec30.MaxLength = 3;
            this.txtSec30.Name = "txtSec30";
            this.txtSec30.Size = new System.Drawing.Size(40, 22);
            this.txtSec30.TabIndex = 33;
            this.txtSec30.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // chbxSec3
            // 
            this.chbxSec3.Location = new System.Drawing.Point(24, 144);
            this.chbxSec3.Name = "chbxSec3";
            this.chbxSec3.Size = new System.Drawing.Size(40, 24);
            this.chbxSec3.TabIndex = 7;
            this.chbxSec3.TabStop = false;
            this.chbxSec3.Text = "3.";
            // 
            // btnSec2
            // 
            this.btnSec2.Location = new System.Drawing.Point(400, 112);
            this.btnSec2.Name = "btnSec2";
            this.btnSec2.Size = new System.Drawing.Size(56, 24);
            this.btnSec2.TabIndex = 32;
            this.btnSec2.TabStop = false;
            this.btnSec2.Text = "Apply";
            // 
            // txtSec20
            // 
            this.txtSec20.Location = new System.Drawing.Point(88, 112);
            this.txtSec20.MaxLength = 3;
            this.txtSec20.Name = "txtSec20";
            this.txtSec20.Size = new System.Drawing.Size(40, 22);
            this.txtSec20.TabIndex = 26;
            this.txtSec20.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // chbxSec2
            // 
            this.chbxSec2.Location = new System.Drawing.Point(24, 112);
            this.chbxSec2.Name = "chbxSec2";
            this.chbxSec2.Size = new System.Drawing.Size(40, 24);
            this.chbxSec2.TabIndex = 6;
            this.chbxSec2.TabStop = false;
            this.chbxSec2.Text = "2.";
            // 
            // btnSec1
            // 
            this.btnSec1.Location = new System.Drawing.Point(400, 80);
            this.btnSec1.Name = "btnSec1";
            this.btnSec1.Size = new System.Drawing.Size(56, 24);
            this.btnSec1.TabIndex = 25;
            this.btnSec1.TabStop = false;
            this.btnSec1.Text = "Apply";
            // 
            // txtSec10
            // 
            this.txtSec10.Location = new System.Drawing.Point(88, 80);
            this.txtSec10.MaxLength = 3;
            this.txtSec10.Name = "txtSec10";
            this.txtSec10.Size = new System.Drawing.Size(40, 22);
            this.txtSec10.TabIndex = 19;
            this.txtSec10.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // chbxSec1
            // 
            this.chbxSec1.Location = new System.Drawing.Point(24, 80);
            this.chbxSec1.Name = "chbxSec1";
            this.chbxSec1.Size = new System.Drawing.Size(40, 24);
            this.chbxSec1.TabIndex = 5;
            this.chbxSec1.TabStop = false;
            this.chbxSec1.Text = "1.";
            // 
            // txtSec61
            // 
            this.txtSec61.Location = new System.Drawing.Point(136, 240);
            this.txtSec61.MaxLength = 3;
            this.txtSec61.Name = "txtSec61";
            this.txtSec61.Size = new System.Drawing.Size(40, 22);
            this.txtSec61.TabIndex = 55;
            this.txtSec61.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtSec11
            // 
            this.txtSec11.Location = new System.Drawing.Point(136, 80);
            this.txtSec11.MaxLength = 3;
            this.txtSec11.Name = "txtSec11";
            this.txtSec11.Size = new System.Drawing.Size(40, 22);
            this.txtSec11.TabIndex = 20;
            this.txtSec11.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtSec21
            // 
            this.txtSec21.Location = new System.Drawing.Point(136, 112);
            this.txtSec21.MaxLength = 3;
            this.txtSec21.Name = "txtSec21";
            this.txtSec21.Size = new System.Drawing.Size(40, 22);
            this.txtSec21.TabIndex = 27;
            this.txtSec21.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtSec31
            // 
            this.txtSec31.Location = new System.Drawing.Point(136, 144);
            this.txtSec31.MaxLength = 3;
            this.txtSec31.Name = "txtSec31";
            this.txtSec31.Size = new System.Drawing.Size(40, 22);
            this.txtSec31.TabIndex = 34;
            this.txtSec31.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtSec41
            // 
            this.txtSec41.Location = new System.Drawing.Point(136, 176);
            this.txtSec41.MaxLength = 3;
            this.txtSec41.Name = "txtSec41";
            this.txtSec41.Size = new System.Drawing.Size(40, 22);
            this.txtSec41.TabIndex = 41;
            this.txtSec41.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtSec51
            // 
            this.txtSec51.Location = new System.Drawing.Point(136, 208);
            this.txtSec51.MaxLength = 3;
            this.txtSec51.Name = "txtSec51";
            this.txtSec51.Size = new System.Drawing.Size(40, 22);
            this.txtSec51.TabIndex = 48;
            this.txtSec51.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtSec71
            // 
            this.txtSec71.Location = new System.Drawing.Point(136, 272);
            this.txtSec71.MaxLength = 3;
            this.txtSec71.Name = "txtSec71";
            this.txtSec71.Size = new System.Drawing.Size(40, 22);
            this.txtSec71.TabIndex = 62;
            this.txtSec71.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtSec01
            // 
            this.txtSec01.Location = new System.Drawing.Point(136, 48);
            this.txtSec01.MaxLength = 3;
            this.txtSec01.Name = "txtSec01";
            this.txtSec01.Size = new System.Drawing.Size(40, 22);
            this.txtSec01.TabIndex = 13;
            this.txtSec01.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtSec02
            // 
            this.txtSec02.Location = new System.Drawing.Point(184, 48);
            this.txtSec02.MaxLength = 3;
            this.txtSec02.Name = "txtSec02";
            this.txtSec02.Size = new System.Drawing.Size(40, 22);
            this.txtSec02.TabIndex = 14;
            this.txtSec02.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtSec72
            // 
            this.txtSec72.Location = new System.Drawing.Point(184, 272);
            this.txtSec72.MaxLength = 3;
            this.txtSec72.Name = "txtSec72";
            this.txtSec72.Size = new System.Drawing.Size(40, 22);
            this.txtSec72.TabIndex = 63;
            this.txtSec72.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtSec52
            // 
            this.txtSec52.Location = new System.Drawing.Point(184, 208);
            this.txtSec52.MaxLength = 3;
            this.txtSec52.Name = "txtSec52";
            this.txtSec52.Size = new System.Drawing.Size(40, 22);
            this.txtSec52.TabIndex = 49;
            this.txtSec52.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtSec42
            // 
            this.txtSec42.Location = new System.Drawing.Point(184, 176);
            this.txtSec42.MaxLength = 3;
            this.txtSec42.Name = "txtSec42";
            this.txtSec42.Size = new System.Drawing.Size(40, 22);
            this.txtSec42.TabIndex = 42;
            this.txtSec42.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtSec32
            // 
            this.txtSec32.Location = new System.Drawing.Point(184, 144);
            this.txtSec32.MaxLength = 3;
            this.txtSec32.Name = "txtSec32";
            this.txtSec32.Size = new System.Drawing.Size(40, 22);
            this.txtSec32.TabIndex = 35;
            this.txtSec32.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtSec22
            // 
            this.txtSec22.Location = new System.Drawing.Point(184, 112);
            this.txtSec22.MaxLength = 3;
            this.txtSec22.Name = "txtSec22";
            this.txtSec22.Size = new System.Drawing.Size(40, 22);
            this.txtSec22.TabIndex = 28;
            this.txtSec22.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtSec12
            // 
            this.txtSec12.Location = new System.Drawing.Point(184, 80);
            this.txtSec12.MaxLength = 3;
            this.txtSec12.Name = "txtSec12";
            this.txtSec12.Size = new System.Drawing.Size(40, 22);
            this.txtSec12.TabIndex = 21;
            this.txtSec12.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtSec62
            // 
            this.txtSec62.Location = new System.Drawing.Point(184, 240);
            this.txtSec62.MaxLength = 3;
            this.txtSec62.Name = "txtSec62";
            this.txtSec62.Size = new System.Drawing.Size(40, 22);
            this.txtSec62.TabIndex = 56;
            this.txtSec62.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtSec63
            // 
            this.txtSec63.Location = new System.Drawing.Point(232, 240);
            this.txtSec63.MaxLength = 3;
            this.txtSec63.Name = "txtSec63";
            this.txtSec63.Size = new System.Drawing.Size(40, 22);
            this.txtSec63.TabIndex = 57;
            this.txtSec63.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtSec13
            // 
            this.txtSec13.Location = new System.Drawing.Point(232, 80);
            this.txtSec13.MaxLength = 3;
            this.txtSec13.Name = "txtSec13";
            this.txtSec13.Size = new System.Drawing.Size(40, 22);
            this.txtSec13.TabIndex = 22;
            this.txtSec13.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtSec23
            // 
            this.txtSec23.Location = new System.Drawing.Point(232, 112);
            this.txtSec23.MaxLength = 3;
            this.txtSec23.Name = "txtSec23";
            this.txtSec23.Size = new System.Drawing.Size(40, 22);
            this.txtSec23.TabIndex = 29;
            this.txtSec23.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtSec33
            // 
            this.txtSec33.Location = new System.Drawing.Point(232, 144);
            this.txtSec33.MaxLength = 3;
            this.txtSec33.Name = "txtSec33";
            this.txtSec33.Size = new System.Drawing.Size(40, 22);
            this.txtSec33.TabIndex = 36;
            this.txtSec33.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtSec43
            // 
            this.txtSec43.Location = new System.Drawing.Point(232, 176);
            this.txtSec43.MaxLength = 3;
            this.txtSec43.Name = "txtSec43";
            this.txtSec43.Size = new System.Drawing.Size(40, 22);
            this.txtSec43.TabIndex = 43;
            this.txtSec43.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtSec53
            // 
            this.txtSec53.Location = new System.Drawing.Point(232, 208);
            this.txtSec53.MaxLength = 3;
            this.txtSec53.Name = "txtSec53";
            this.txtSec53.Size = new System.Drawing.Size(40, 22);
            this.txtSec53.TabIndex = 50;
            this.txtSec53.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtSec73
            // 
            this.txtSec73.Location = new System.Drawing.Point(232, 272);
            this.txtSec73.MaxLength = 3;
            this.txtSec73.Name = "txtSec73";
            this.txtSec73.Size = new System.Drawing.Size(40, 22);
            this.txtSec73.TabIndex = 64;
            this.txtSec73.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtSec03
            // 
            this.txtSec03.Location = new System.Drawing.Point(232, 48);
            this.txtSec03.MaxLength = 3;
            this.txtSec03.Name = "txtSec03";
            this.txtSec03.Size = new System.Drawing.Size(40, 22);
            this.txtSec03.TabIndex = 15;
            this.txtSec03.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // labSec10
            // 
            this.labSec10.Location = new System.Drawing.Point(128, 80);
            this.labSec10.Name = "labSec10";
            this.labSec10.Size = new System.Drawing.Size(8, 22);
            this.labSec10.TabIndex = 25;
            this.labSec10.Text = "-";
            this.labSec10.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labSec30
            // 
            this.labSec30.Location = new System.Drawing.Point(128, 144);
            this.labSec30.Name = "labSec30";
            this.labSec30.Size = new System.Drawing.Size(8, 22);
            this.labSec30.TabIndex = 25;
            this.labSec30.Text = "-";
            this.labSec30.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labSec20
            // 
            this.labSec20.Location = new System.Drawing.Point(128, 112);
            this.labSec20.Name = "labSec20";
            this.labSec20.Size = new System.Drawing.Size(8, 22);
            this.labSec20.TabIndex = 25;
            this.labSec20.Text = "-";
            this.labSec20.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labSec40
            // 
            this.labSec40.Location = new System.Drawing.Point(128, 176);
            this.labSec40.Name = "labSec40";
            this.labSec40.Size = new System.Drawing.Size(8, 22);
            this.labSec40.TabIndex = 25;
            this.labSec40.Text = "-";
            this.labSec40.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labSec50
            // 
            this.labSec50.Location = new System.Drawing.Point(128, 208);
            this.labSec50.Name = "labSec50";
            this.labSec50.Size = new System.Drawing.Size(8, 22);
            this.labSec50.TabIndex = 25;
            this.labSec50.Text = "-";
            this.labSec50.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labSec70
            // 
            this.labSec70.Location = new System.Drawing.Point(128, 272);
            this.labSec70.Name = "labSec70";
            this.labSec70.Size = new System.Drawing.Size(8, 22);
            this.labSec70.TabIndex = 25;
            this.labSec70.Text = "-";
            this.labSec70.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labSec60
            // 
            this.labSec60.Location = new System.Drawing.Point(128, 240);
            this.labSec60.Name = "labSec60";
            this.labSec60.Size = new System.Drawing.Size(8, 22);
            this.labSec60.TabIndex = 25;
            this.labSec60.Text = "-";
            this.labSec60.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labSec71
            // 
            this.labSec71.Location = new System.Drawing.Point(176, 272);
            this.labSec71.Name = "labSec71";
            this.labSec71.Size = new System.Drawing.Size(8, 22);
            this.labSec71.TabIndex = 25;
            this.labSec71.Text = "-";
            this.labSec71.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labSec61
            // 
            this.labSec61.Location = new System.Drawing.Point(176, 240);
            this.labSec61.Name = "labSec61";
            this.labSec61.Size = new System.Drawing.Size(8, 22);
            this.labSec61.TabIndex = 25;
            this.labSec61.Text = "-";
            this.labSec61.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labSec51
            // 
            this.labSec51.Location = new System.Drawing.Point(176, 208);
            this.labSec51.Name = "labSec51";
            this.labSec51.Size = new System.Drawing.Size(8, 22);
            this.labSec51.TabIndex = 25;
            this.labSec51.Text = "-";
            this.labSec51.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labSec41
            // 
            this.labSec41.Location = new System.Drawing.Point(176, 176);
            this.labSec41.Name = "labSec41";
            this.labSec41.Size = new System.Drawing.Size(8, 22);
            this.labSec41.TabIndex = 25;
            this.labSec41.Text = "-";
            this.labSec41.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labSec11
            // 
            this.labSec11.Location = new System.Drawing.Point(176, 80);
            this.labSec11.Name = "labSec11";
            this.labSec11.Size = new System.Drawing.Size(8, 22);
            this.labSec11.TabIndex = 25;
            this.labSec11.Text = "-";
            this.labSec11.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labSec01
            // 
            this.labSec01.Location = new System.Drawing.Point(176, 48);
            this.labSec01.Name = "labSec01";
            this.labSec01.Size = new System.Drawing.Size(8, 22);
            this.labSec01.TabIndex = 25;
            this.labSec01.Text = "-";
            this.labSec01.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labSec21
            // 
            this.labSec21.Location = new System.Drawing.Point(176, 112);
            this.labSec21.Name = "labSec21";
            this.labSec21.Size = new System.Drawing.Size(8, 22);
            this.labSec21.TabIndex = 25;
            this.labSec21.Text = "-";
            this.labSec21.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labSec31
            // 
            this.labSec31.Location = new System.Drawing.Point(176, 144);
            this.labSec31.Name = "labSec31";
            this.labSec31.Size = new System.Drawing.Size(8, 22);
            this.labSec31.TabIndex = 25;
            this.labSec31.Text = "-";
            this.labSec31.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labSec32
            // 
            this.labSec32.Location = new System.Drawing.Point(224, 144);
            this.labSec32.Name = "labSec32";
            this.labSec32.Size = new System.Drawing.Size(8, 22);
            this.labSec32.TabIndex = 25;
            this.labSec32.Text = "-";
            this.labSec32.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labSec22
            // 
            this.labSec22.Location = new System.Drawing.Point(224, 112);
            this.labSec22.Name = "labSec22";
            this.labSec22.Size = new System.Drawing.Size(8, 22);
            this.labSec22.TabIndex = 25;
            this.labSec22.Text = "-";
            this.labSec22.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labSec02
            // 
            this.labSec02.Location = new System.Drawing.Point(224, 48);
            this.labSec02.Name = "labSec02";
            this.labSec02.Size = new System.Drawing.Size(8, 22);
            this.labSec02.TabIndex = 25;
            this.labSec02.Text = "-";
            this.labSec02.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labSec12
            // 
            this.labSec12.Location = new System.Drawing.Point(224, 80);
            this.labSec12.Name = "labSec12";
            this.labSec12.Size = new System.Drawing.Size(8, 22);
            this.labSec12.TabIndex = 25;
            this.labSec12.Text = "-";
            this.labSec12.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labSec42
            // 
            this.labSec42.Location = new System.Drawing.Point(224, 176);
            this.labSec42.Name = "labSec42";
            this.labSec42.Size = new System.Drawing.Size(8, 22);
            this.labSec42.TabIndex = 25;
            this.labSec42.Text = "-";
            this.labSec42.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labSec52
            // 
            this.labSec52.Location = new System.Drawing.Point(224, 208);
            this.labSec52.Name = "labSec52";
            this.labSec52.Size = new System.Drawing.Size(8, 22);
            this.labSec52.TabIndex = 25;
            this.labSec52.Text = "-";
            this.labSec52.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labSec62
            // 
            this.labSec62.Location = new System.Drawing.Point(224, 240);
            this.labSec62.Name = "labSec62";
            this.labSec62.Size = new System.Drawing.Size(8, 22);
            this.labSec62.TabIndex = 25;
            this.labSec62.Text = "-";
            this.labSec62.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labSec72
            // 
            this.labSec72.Location = new System.Drawing.Point(224, 272);
            this.labSec72.Name = "labSec72";
            this.labSec72.Size = new System.Drawing.Size(8, 22);
            this.labSec72.TabIndex = 25;
            this.labSec72.Text = "-";
            this.labSec72.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panelSecurityMac
            // 
            this.panelSecurityMac.Controls.Add(this.txtSec45);
            this.panelSecurityMac.Controls.Add(this.labSec74);
            this.panelSecurityMac.Controls.Add(this.labSec43);
            this.panelSecurityMac.Controls.Add(this.txtSec25);
            this.panelSecurityMac.Controls.Add(this.txtSec15);
            this.panelSecurityMac.Controls.Add(this.labSec33);
            this.panelSecurityMac.Controls.Add(this.labSec23);
            this.panelSecurityMac.Controls.Add(this.labSec03);
            this.panelSecurityMac.Controls.Add(this.labSec13);
            this.panelSecurityMac.Controls.Add(this.txtSec35);
            this.panelSecurityMac.Controls.Add(this.labSec53);
            this.panelSecurityMac.Controls.Add(this.labSec63);
            this.panelSecurityMac.Controls.Add(this.labSec73);
            this.panelSecurityMac.Controls.Add(this.txtSec65);
            this.panelSecurityMac.Controls.Add(this.labSec64);
            this.panelSecurityMac.Controls.Add(this.labSec54);
            this.panelSecurityMac.Controls.Add(this.labSec44);
            this.panelSecurityMac.Controls.Add(this.labSec14);
            this.panelSecurityMac.Controls.Add(this.labSec04);
            this.panelSecurityMac.Controls.Add(this.labSec24);
            this.panelSecurityMac.Controls.Add(this.labSec34);
            this.panelSecurityMac.Controls.Add(this.txtSec05);
            this.panelSecurityMac.Controls.Add(this.txtSec04);
            this.panelSecurityMac.Controls.Add(this.txtSec74);
            this.panelSecurityMac.Controls.Add(this.txtSec54);
            this.panelSecurityMac.Controls.Add(this.txtSec44);
            this.panelSecurityMac.Controls.Add(this.txtSec34);
            this.panelSecurityMac.Controls.Add(this.txtSec24);
            this.panelSecurityMac.Controls.Add(this.txtSec64);
            this.panelSecurityMac.Controls.Add(this.txtSec55);
            this.panelSecurityMac.Controls.Add(this.txtSec75);
            this.panelSecurityMac.Controls.Add(this.txtSec14);
            this.panelSecurityMac.Location = new System.Drawing.Point(264, 40);
            this.panelSecurityMac.Name = "panelSecurityMac";
            this.panelSecurityMac.Size = new System.Drawing.Size(120, 264);
            this.panelSecurityMac.TabIndex = 18;
            // 
            // txtSec45
            // 
            this.txtSec45.Location = new System.Drawing.Point(64, 136);
            this.txtSec45.MaxLength = 3;
            this.txtSec45.Name = "txtSec45";
            this.txtSec45.Size = new System.Drawing.Size(40, 22);
            this.txtSec45.TabIndex = 45;
            this.txtSec45.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // labSec74
            // 
            this.labSec74.Location = new System.Drawing.Point(56, 232);
            this.labSec74.Name = "labSec74";
            this.labSec74.Size = new System.Drawing.Size(8, 22);
            this.labSec74.TabIndex = 25;
            this.labSec74.Text = "-";
            this.labSec74.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labSec43
            // 
            this.labSec43.Location = new System.Drawing.Point(8, 136);
            this.labSec43.Name = "labSec43";
            this.labSec43.Size = new System.Drawing.Size(8, 22);
            this.labSec43.TabIndex = 25;
            this.labSec43.Text = "-";
            this.labSec43.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // txtSec25
            // 
            this.txtSec25.Location = new System.Drawing.Point(64, 72);
            this.txtSec25.MaxLength = 3;
            this.txtSec25.Name = "txtSec25";
            this.txtSec25.Size = new System.Drawing.Size(40, 22);
            this.txtSec25.TabIndex = 31;
            this.txtSec25.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtSec15
            // 
            this.txtSec15.Location = new System.Drawing.Point(64, 40);
            this.txtSec15.MaxLength = 3;
            this.txtSec15.Name = "txtSec15";
            this.txtSec15.Size = new System.Drawing.Size(40, 22);
            this.txtSec15.TabIndex = 24;
            this.txtSec15.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // labSec33
            // 
            this.labSec33.Location = new System.Drawing.Point(8, 104);
            this.labSec33.Name = "labSec33";
            this.labSec33.Size = new System.Drawing.Size(8, 22);
            this.labSec33.TabIndex = 25;
            this.labSec33.Text = "-";
            this.labSec33.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labSec23
            // 
            this.labSec23.Location = new System.Drawing.Point(8, 72);
            this.labSec23.Name = "labSec23";
            this.labSec23.Size = new System.Drawing.Size(8, 22);
            this.labSec23.TabIndex = 25;
            this.labSec23.Text = "-";
            this.labSec23.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labSec03
            // 
            this.labSec03.Location = new System.Drawing.Point(8, 8);
            this.labSec03.Name = "labSec03";
            this.labSec03.Size = new System.Drawing.Size(8, 22);
            this.labSec03.TabIndex = 25;
            this.labSec03.Text = "-";
            this.labSec03.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labSec13
            // 
            this.labSec13.Location = new System.Drawing.Point(8, 40);
            this.labSec13.Name = "labSec13";
            this.labSec13.Size = new System.Drawing.Size(8, 22);
            this.labSec13.TabIndex = 25;
            this.labSec13.Text = "-";
            this.labSec13.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // txtSec35
            // 
            this.txtSec35.Location = new System.Drawing.Point(64, 104);
            this.txtSec35.MaxLength = 3;
            this.txtSec35.Name = "txtSec35";
            this.txtSec35.Size = new System.Drawing.Size(40, 22);
            this.txtSec35.TabIndex = 38;
            this.txtSec35.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // labSec53
            // 
            this.labSec53.Location = new System.Drawing.Point(8, 168);
            this.labSec53.Name = "labSec53";
            this.labSec53.Size = new System.Drawing.Size(8, 22);
            this.labSec53.TabIndex = 25;
            this.labSec53.Text = "-";
            this.labSec53.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labSec63
            // 
            this.labSec63.Location = new System.Drawing.Point(8, 200);
            this.labSec63.Name = "labSec63";
            this.labSec63.Size = new System.Drawing.Size(8, 22);
            this.labSec63.TabIndex = 25;
            this.labSec63.Text = "-";
            this.labSec63.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labSec73
            // 
            this.labSec73.Location = new System.Drawing.Point(8, 232);
            this.labSec73.Name = "labSec73";
            this.labSec73.Size = new System.Drawing.Size(8, 22);
            this.labSec73.TabIndex = 25;
            this.labSec73.Text = "-";
            this.labSec73.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // txtSec65
            // 
            this.txtSec65.Location = new System.Drawing.Point(64, 200);
            this.txtSec65.MaxLength = 3;
            this.txtSec65.Name = "txtSec65";
            this.txtSec65.Size = new System.Drawing.Size(40, 22);
            this.txtSec65.TabIndex = 59;
            this.txtSec65.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // labSec64
            // 
            this.labSec64.Location = new System.Drawing.Point(56, 200);
            this.labSec64.Name = "labSec64";
            this.labSec64.Size = new System.Drawing.Size(8, 22);
            this.labSec64.TabIndex = 25;
            this.labSec64.Text = "-";
            this.labSec64.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labSec54
            // 
            this.labSec54.Location = new System.Drawing.Point(56, 168);
            this.labSec54.Name = "labSec54";
            this.labSec54.Size = new System.Drawing.Size(8, 22);
            this.labSec54.TabIndex = 25;
            this.labSec54.Text = "-";
            this.labSec54.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labSec44
            // 
            this.labSec44.Location = new System.Drawing.Point(56, 136);
            this.labSec44.Name = "labSec44";
            this.labSec44.Size = new System.Drawing.Size(8, 22);
            this.labSec44.TabIndex = 25;
            this.labSec44.Text = "-";
            this.labSec44.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labSec14
            // 
            this.labSec14.Location = new System.Drawing.Point(56, 40);
            this.labSec14.Name = "labSec14";
            this.labSec14.Size = new System.Drawing.Size(8, 22);
            this.labSec14.TabIndex = 25;
            this.labSec14.Text = "-";
            this.labSec14.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labSec04
            // 
            this.labSec04.Location = new System.Drawing.Point(56, 8);
            this.labSec04.Name = "labSec04";
            this.labSec04.Size = new System.Drawing.Size(8, 22);
            this.labSec04.TabIndex = 25;
            this.labSec04.Text = "-";
            this.labSec04.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labSec24
            // 
            this.labSec24.Location = new System.Drawing.Point(56, 72);
            this.labSec24.Name = "labSec24";
            this.labSec24.Size = new System.Drawing.Size(8, 22);
            this.labSec24.TabIndex = 25;
            this.labSec24.Text = "-";
            this.labSec24.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labSec34
            // 
            this.labSec34.Location = new System.Drawing.Point(56, 104);
            this.labSec34.Name = "labSec34";
            this.labSec34.Size = new System.Drawing.Size(8, 22);
            this.labSec34.TabIndex = 25;
            this.labSec34.Text = "-";
            this.labSec34.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // txtSec05
            // 
            this.txtSec05.Location = new System.Drawing.Point(64, 8);
            this.txtSec05.MaxLength = 3;
            this.txtSec05.Name = "txtSec05";
            this.txtSec05.Size = new System.Drawing.Size(40, 22);
            this.txtSec05.TabIndex = 17;
            this.txtSec05.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtSec04
            // 
            this.txtSec04.Location = new System.Drawing.Point(16, 8);
            this.txtSec04.MaxLength = 3;
            this.txtSec04.Name = "txtSec04";
            this.txtSec04.Size = new System.Drawing.Size(40, 22);
            this.txtSec04.TabIndex = 16;
            this.txtSec04.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtSec74
            // 
            this.txtSec74.Location = new System.Drawing.Point(16, 232);
            this.txtSec74.MaxLength = 3;
            this.txtSec74.Name = "txtSec74";
            this.txtSec74.Size = new System.Drawing.Size(40, 22);
            this.txtSec74.TabIndex = 65;
            this.txtSec74.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtSec54
            // 
            this.txtSec54.Location = new System.Drawing.Point(16, 168);
            this.txtSec54.MaxLength = 3;
            this.txtSec54.Name = "txtSec54";
            this.txtSec54.Size = new System.Drawing.Size(40, 22);
            this.txtSec54.TabIndex = 51;
            this.txtSec54.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtSec44
            // 
            this.txtSec44.Location = new System.Drawing.Point(16, 136);
            this.txtSec44.MaxLength = 3;
            this.txtSec44.Name = "txtSec44";
            this.txtSec44.Size = new System.Drawing.Size(40, 22);
            this.txtSec44.TabIndex = 44;
            this.txtSec44.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtSec34
            // 
            this.txtSec34.Location = new System.Drawing.Point(16, 104);
            this.txtSec34.MaxLength = 3;
            this.txtSec34.Name = "txtSec34";
            this.txtSec34.Size = new System.Drawing.Size(40, 22);
            this.txtSec34.TabIndex = 37;
            this.txtSec34.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtSec24
            // 
            this.txtSec24.Location = new System.Drawing.Point(16, 72);
            this.txtSec24.MaxLength = 3;
            this.txtSec24.Name = "txtSec24";
            this.txtSec24.Size = new System.Drawing.Size(40, 22);
            this.txtSec24.TabIndex = 30;
            this.txtSec24.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtSec64
            // 
            this.txtSec64.Location = new System.Drawing.Point(16, 200);
            this.txtSec64.MaxLength = 3;
            this.txtSec64.Name = "txtSec64";
            this.txtSec64.Size = new System.Drawing.Size(40, 22);
            this.txtSec64.TabIndex = 58;
            this.txtSec64.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtSec55
            // 
            this.txtSec55.Location = new System.Drawing.Point(64, 168);
            this.txtSec55.MaxLength = 3;
            this.txtSec55.Name = "txtSec55";
            this.txtSec55.Size = new System.Drawing.Size(40, 22);
            this.txtSec55.TabIndex = 52;
            this.txtSec55.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtSec75
            // 
            this.txtSec75.Location = new System.Drawing.Point(64, 232);
            this.txtSec75.MaxLength = 3;
            this.txtSec75.Name = "txtSec75";
            this.txtSec75.Size = new System.Drawing.Size(40, 22);
            this.txtSec75.TabIndex = 66;
            this.txtSec75.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtSec14
            // 
            this.txtSec14.Location = new System.Drawing.Point(16, 40);
            this.txtSec14.MaxLength = 3;
            this.txtSec14.Name = "txtSec14";
            this.txtSec14.Size = new System.Drawing.Size(40, 22);
            this.txtSec14.TabIndex = 23;
            this.txtSec14.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // btnSecAll
            // 
            this.btnSecAll.Location = new System.Drawing.Point(464, 48);
            this.btnSecAll.Name = "btnSecAll";
            this.btnSecAll.Size = new System.Drawing.Size(73, 24);
            this.btnSecAll.TabIndex = 68;
            this.btnSecAll.TabStop = false;
            this.btnSecAll.Text = "Apply all";
            // 
            // AccessCtrlView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label87);
            this.Controls.Add(this.gbxSecMode);
            this.Controls.Add(this.gbxSecIPMac);
            this.Name = "AccessCtrlView";
            this.Size = new System.Drawing.Size(590, 497);
            this.gbxSecMode.ResumeLayout(false);
            this.gbxSecIPMac.ResumeLayout(false);
            this.gbxSecIPMac.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxSecurity)).EndInit();
            this.panelSecurityMac.ResumeLayout(false);
            this.panelSecurityMac.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
