using System;
using System.Drawing;
using System.Windows.Forms;
using Advantech.Adam;

namespace Advantech.AdamForm
{
    /// <summary>
    /// Plain window of one I/O module, embedded in the main window's right panel: the model as
    /// title, a line of module information, a list of channels with their values refreshed every
    /// scan interval, and, for output channels, a channel choice, a value and an Apply button.
    /// The families below say how values are read and written; failures are reported in the main
    /// window's status bar (item 0: model, item 2: message).
    /// </summary>
    public class ModuleFormBase : Form
    {
        protected StatusStrip m_statusBarMain;
        protected Label lblTitle;
        protected Label lblInfo;
        protected ListView listViewChannel;
        protected ComboBox cbxChannel;
        protected TextBox txtValue;
        protected Button btnApply;
        protected Panel panelOutput;
        protected Timer timerScan;
        protected string m_szModel;
        protected int m_iChTotal;
        protected bool m_bOutput;
        protected string m_szModuleName = string.Empty;
        /// <summary>The alarm of a channel window's channel (ShowAlarm), or null.</summary>
        protected ChannelAlarmPanel alarmPanel;
        private ComboBox cbxRangeChannel, cbxRange;
        private byte[] m_rangeCodes;

        public ModuleFormBase()
            : this(null, "Module", 1000)
        {
        }

        protected ModuleFormBase(StatusStrip statusBar, string model, int interval)
        {
            m_statusBarMain = statusBar;
            m_szModel = model;
            Text = model;
            BackColor = SystemColors.Control;
            ClientSize = new Size(640, 480);

            lblTitle = new Label();
            lblTitle.Font = new Font(Font.FontFamily, 14f, FontStyle.Bold);
            lblTitle.SetBounds(12, 8, 600, 30);
            lblTitle.Text = model;
            lblInfo = new Label();
            lblInfo.SetBounds(12, 40, 600, 20);

            listViewChannel = new ListView();
            listViewChannel.View = View.Details;
            listViewChannel.FullRowSelect = true;
            listViewChannel.GridLines = true;
            listViewChannel.Columns.Add("Channel", 120);
            listViewChannel.Columns.Add("Value", 200);
            listViewChannel.SetBounds(12, 66, 420, 300);
            listViewChannel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Bottom;

            panelOutput = new Panel();
            panelOutput.SetBounds(440, 66, 190, 120);
            panelOutput.Visible = false;
            Label lblCh = new Label();
            lblCh.SetBounds(0, 4, 60, 20);
            lblCh.Text = "Channel";
            cbxChannel = new ComboBox();
            cbxChannel.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxChannel.SetBounds(64, 0, 120, 24);
            Label lblVal = new Label();
            lblVal.SetBounds(0, 34, 60, 20);
            lblVal.Text = "Value";
            txtValue = new TextBox();
            txtValue.SetBounds(64, 30, 120, 24);
            btnApply = new Button();
            btnApply.SetBounds(64, 62, 120, 28);
            btnApply.Text = "Apply";
            btnApply.Click += new EventHandler(btnApply_Click);
            panelOutput.Controls.AddRange(new Control[] { lblCh, cbxChannel, lblVal, txtValue, btnApply });

            Controls.AddRange(new Control[] { lblTitle, lblInfo, listViewChannel, panelOutput });

            timerScan = new Timer();
            timerScan.Interval = interval > 0 ? interval : 1000;
            timerScan.Tick += new EventHandler(timerScan_Tick);
            if (m_statusBarMain != null && m_statusBarMain.Items.Count > 0)
                m_statusBarMain.Items[0].Text = model + ":";
        }

        /// <summary>Name the module reported when it differs from its model (e.g. a customer variant); shown beside the model.</summary>
        public string ModuleName
        {
            get { return m_szModuleName; }
            set { m_szModuleName = value; lblTitle.Text = m_szModel + (string.IsNullOrEmpty(value) ? "" : " (" + value + ")"); }
        }

        /// <summary>Lists the channels "Ch0".."Ch(n-1)" (or the given names) and, when some are outputs, offers them in the output panel.</summary>
        protected void SetChannels(string[] names, bool output)
        {
            m_iChTotal = names.Length;
            m_bOutput = output;
            listViewChannel.Items.Clear();
            cbxChannel.Items.Clear();
            foreach (string name in names)
            {
                listViewChannel.Items.Add(new ListViewItem(new string[] { name, "" }));
                cbxChannel.Items.Add(name);
            }
            if (cbxChannel.Items.Count > 0)
                cbxChannel.SelectedIndex = 0;
            panelOutput.Visible = output && names.Length > 0;
        }

        /// <summary>Shows the alarm of the window's one channel under the output panel.</summary>
        protected void ShowAlarm(Alarm alarm, int slot, int channel)
        {
            alarmPanel = new ChannelAlarmPanel(alarm, slot, channel, SetStatus);
            alarmPanel.SetBounds(440, 196, 190, 210);
            Controls.Add(alarmPanel);
        }

        /// <summary>Offers the range of each of the channels (one of the total codes the model takes,
        /// code(i) the i-th) in a panel at the given top of the right column: read with ReadRange when
        /// a channel is chosen, set with WriteRange.</summary>
        protected void ShowRanges(int channels, int total, Func<int, byte> code, int top)
        {
            m_rangeCodes = new byte[total];
            for (int i = 0; i < total; i++)
                m_rangeCodes[i] = code(i);
            cbxRangeChannel = DropDownList();
            cbxRangeChannel.Items.AddRange(ChannelNames("Ch", channels));
            cbxRangeChannel.SelectedIndexChanged += (sender, e) => RefreshRange();
            cbxRange = DropDownList();
            foreach (byte range in m_rangeCodes)
                cbxRange.Items.Add(AnalogInput.GetRangeName(range));
            Button btnApplyRange = new Button();
            btnApplyRange.Text = "Apply range";
            btnApplyRange.Click += new EventHandler(btnApplyRange_Click);
            Panel panelRange = new Panel();
            panelRange.SetBounds(440, top, 190, 90);
            AddRows(panelRange, new Control[] { cbxRangeChannel, cbxRange, btnApplyRange }, new string[] { "Channel", "Range", "" });
            Controls.Add(panelRange);
        }

        /// <summary>A channel's range code; false when the module does not answer.</summary>
        protected virtual bool ReadRange(int channel, out byte code)
        {
            code = 0;
            return false;
        }

        protected virtual bool WriteRange(int channel, byte code)
        {
            return false;
        }

        private void RefreshRange()
        {
            byte code;
            if (ReadRange(cbxRangeChannel.SelectedIndex, out code))
                cbxRange.SelectedIndex = Array.IndexOf(m_rangeCodes, code);
            else
                SetStatus("Read range failed");
        }

        private void btnApplyRange_Click(object sender, EventArgs e)
        {
            bool ok = cbxRange.SelectedIndex >= 0 && WriteRange(cbxRangeChannel.SelectedIndex, m_rangeCodes[cbxRange.SelectedIndex]);
            RefreshRange();
            SetStatus(ok ? "Set range done" : "Set range failed");
        }

        internal static ComboBox DropDownList()
        {
            ComboBox box = new ComboBox();
            box.DropDownStyle = ComboBoxStyle.DropDownList;
            return box;
        }

        /// <summary>Lays out a settings panel: one row a control, its name on the left.</summary>
        internal static void AddRows(Control panel, Control[] rows, string[] names)
        {
            for (int i = 0; i < rows.Length; i++)
            {
                Label name = new Label();
                name.SetBounds(0, 4 + i * 30, 64, 20);
                name.Text = names[i];
                rows[i].SetBounds(64, i * 30, 120, 24);
                panel.Controls.AddRange(new Control[] { name, rows[i] });
            }
        }

        protected static string[] ChannelNames(string prefix, int total)
        {
            string[] names = new string[total];
            for (int i = 0; i < total; i++)
                names[i] = prefix + i.ToString();
            return names;
        }

        protected void SetStatus(string text)
        {
            if (m_statusBarMain != null && m_statusBarMain.Items.Count > 2)
                m_statusBarMain.Items[2].Text = text;
        }

        /// <summary>Reads every channel once; null when the module does not answer.</summary>
        protected virtual string[] ReadValues()
        {
            return new string[0];
        }

        /// <summary>Writes the value the user entered for one output channel.</summary>
        protected virtual bool WriteValue(int channel, string value)
        {
            return false;
        }

        /// <summary>Module information shown under the title (firmware version and so on).</summary>
        protected virtual string ReadInfo()
        {
            return string.Empty;
        }

        protected void RefreshValues()
        {
            string[] values = ReadValues();
            if (alarmPanel != null && !alarmPanel.RefreshState())
                SetStatus("GetStatus() failed");
            if (values == null)
            {
                SetStatus("Read " + m_szModel + " failed");
                return;
            }
            for (int i = 0; i < values.Length && i < listViewChannel.Items.Count; i++)
            {
                if (listViewChannel.Items[i].SubItems[1].Text != values[i])
                    listViewChannel.Items[i].SubItems[1].Text = values[i];
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            lblInfo.Text = ReadInfo();
            if (alarmPanel != null && !alarmPanel.RefreshSettings())
                SetStatus("Read alarm settings failed");
            if (cbxRangeChannel != null && cbxRangeChannel.Items.Count > 0)
                cbxRangeChannel.SelectedIndex = 0;   // reads its range
            RefreshValues();
            timerScan.Start();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            timerScan.Stop();
            base.OnFormClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                timerScan.Dispose();
            base.Dispose(disposing);
        }

        private void timerScan_Tick(object sender, EventArgs e)
        {
            timerScan.Stop();
            RefreshValues();
            if (!IsDisposed)
                timerScan.Start();
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            if (cbxChannel.SelectedIndex < 0)
                return;
            if (WriteValue(cbxChannel.SelectedIndex, txtValue.Text.Trim()))
            {
                SetStatus("Set " + cbxChannel.Text + " done");
                RefreshValues();
            }
            else
            {
                SetStatus("Set " + cbxChannel.Text + " failed");
            }
        }
    }
}
