/*
 * Sets up a settings form: the constructor builds the designer controls, resets flags, counters
 * and cached state, creates fixed-size arrays for stream, event and watchdog data, and fixes the
 * P2P grid's column widths and sorting. Dispose releases the designer components before the base
 * form.
 */
using Advantech.Adam;
using Advantech.Common;
using System.Windows.Forms;

namespace Advantech.AdamForm
{
    public partial class FormAdamTCPLocal2 : Form
    {

        public event EventHandler_NetworkSettingChanged NetworkSettingChanged;

        private SnmpStatusCheckEnum m_SnmpStatusCheck = SnmpStatusCheckEnum.NotChecked;

        private string m_XmlContent = string.Empty;

        public FormAdamTCPLocal2()
        {
            // Must run first, because the later lines use controls such as labHostIdleTurnOff and
            // dgViewP2P_Basic that it creates.
            InitializeComponent();

            b5000TCPmanual = false;

            m_iStartAddr = null;
            m_iEndAddr = null;

            SecurityAssignCtl();
            m_SecPwdPass = false;

            m_UTC = new UtClass();

            m_cntHostIdleTurnOff = 0;
            labHostIdleTurnOff.Text = "";
            btnHostIdleTurnOn.Visible = false;

            // Eight stream entries, four event entries and eight watchdog entries; the strings
            // start null and the bools false.
            m_StreamIP = new string[8];
            m_StreamMask = new bool[8];
            m_EventMask = new string[4];
            m_WDTMask = new bool[8];

            m_bSupportGenericNetwork = false;

            #region Network: P2P

            dgViewP2P_Basic.Rows.Clear();
            // Columns are found by name, so a name missing from the grid gives null and the
            // property set throws.
            dgViewP2P_Basic.Columns["ColumnBasicChNo"].Width = 70;
            // NotSortable keeps the rows in the order they were added when a header is clicked.
            dgViewP2P_Basic.Columns["ColumnBasicChNo"].SortMode = DataGridViewColumnSortMode.NotSortable;
            dgViewP2P_Basic.Columns["ColumnBasicEnable"].Width = 80;
            dgViewP2P_Basic.Columns["ColumnBasicEnable"].SortMode = DataGridViewColumnSortMode.NotSortable;
            dgViewP2P_Basic.Columns["ColumnBasicRange"].SortMode = DataGridViewColumnSortMode.NotSortable;
            dgViewP2P_Basic.Columns["ColumnBasicBipolarToUnipolar"].SortMode = DataGridViewColumnSortMode.NotSortable;

            #endregion Network: P2P

            UtClass.SetToolTip(this.pbxSecurity, "Information",
                "When one or more items are selected, it means that only computers using the selected IP/MAC\r\naddresses can access this module. If none of the items are selected, this feature is disabled. This\r\nsetting only affects UDP/Modbus communication and does not impact MQTT communication.");
        }

        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose, not from the finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
