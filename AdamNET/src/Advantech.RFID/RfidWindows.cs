/*
 * Builds the RFID pages and passes ASCII commands between them and tagged modules through one
 * serial reader. FormSearchReader opens the reader's COM port and puts an "RFID" root with one
 * "COMn" child in the tree. FormRfidInventory then sends "INV", keeps the answer as RFIDTagObj
 * items and adds "Batch" plus one node per EPC under the selected COM node. The tag pages
 * (RfidTagForm, its subclasses and FormAdamIO) all call rfid_writeAsciiCommand with the reader's
 * port handle and address and one tag passed by ref. Inventory returns no tags until the port is
 * open, meaning portHandler is non-zero.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.AdamForm;

namespace Advantech.RFID
{
    /// <summary>Welcome page of the RFID root.</summary>
    public class FormRfidDesc : Form
    {
        /// <summary>
        /// Fixed help text only; the page reads no reader or tag state.
        /// </summary>
        public FormRfidDesc()
        {
            BackColor = SystemColors.Control;
            Label label = new Label();
            label.SetBounds(12, 12, 600, 80);
            label.Text = "RFID: open the reader's COM port (right-click RFID - Search Reader), then search the tags it sees (right-click the port - Search Tags). " +
                "Each tag stands for the ADAM-4100 module it is attached to.";
            Controls.Add(label);
        }
    }

    /// <summary>Page of the reader: port, address and whether the port is open.</summary>
    public class FormCFRU5202 : Form
    {
        public FormCFRU5202(RFIDReaderObj reader)
        {
            BackColor = SystemColors.Control;
            Label label = new Label();
            label.SetBounds(12, 12, 600, 80);
            // A null reader gives a fixed message; otherwise the port counts as open only while
            // portHandler is non-zero.
            label.Text = reader == null ? "No reader selected." :
                "Reader on COM" + reader.comPort.ToString() + ", address " + reader.comAddress.ToString() + ", " + reader.baudrate.ToString() + " bps, port " + (reader.portHandler != 0 ? "open" : "closed") + ".";
            Controls.Add(label);
        }
    }

    /// <summary>Base of the pages of a tagged module: sends ASCII commands to it through the reader.</summary>
    public class RfidTagForm : Form
    {
        /// <summary>
        /// Reader and tag that every Send goes through; subclasses replace m_tag to pick the
        /// target, as the batch loop and the terminal's tag list do.
        /// </summary>
        protected RFIDReaderObj m_reader;
        protected RFIDTagObj m_tag;
        protected Label lblTitle;
        protected TextBox txtCommand;
        protected TextBox txtLog;

        /// <summary>
        /// Builds no controls and leaves reader and tag null, so Send returns at its guard.
        /// </summary>
        public RfidTagForm()
        {
        }

        protected RfidTagForm(RFIDReaderObj reader, RFIDTagObj tag, string title)
        {
            m_reader = reader;
            m_tag = tag;
            BackColor = SystemColors.Control;
            ClientSize = new Size(560, 360);
            lblTitle = new Label();
            lblTitle.SetBounds(12, 8, 520, 24);
            // AutoSize lets the label grow past the 520 width given above, so long titles such as
            // the unsupported-module text are not cut.
            lblTitle.AutoSize = true;
            lblTitle.Text = title;
            txtCommand = new TextBox();
            txtCommand.SetBounds(12, 40, 300, 24);
            Button btnSend = new Button();
            btnSend.SetBounds(320, 38, 80, 26);
            btnSend.Text = "Send";
            // The text is trimmed first, so a blank or all-space command reaches Send as empty and
            // is dropped.
            btnSend.Click += delegate { Send(txtCommand.Text.Trim()); };
            txtLog = new TextBox();
            txtLog.Multiline = true;
            txtLog.ReadOnly = true;
            txtLog.ScrollBars = ScrollBars.Vertical;
            txtLog.SetBounds(12, 72, 536, 280);
            Controls.AddRange(new Control[] { lblTitle, txtCommand, btnSend, txtLog });
        }

        /// <summary>
        /// Nothing is sent for an empty command or while reader or tag is null. A return of 0 logs
        /// "command -&gt; response"; any other code logs the text GetErrorDesc gives for it, so
        /// each call adds exactly one line to the log.
        /// </summary>
        protected virtual void Send(string command)
        {
            if (command.Length == 0 || m_reader == null || m_tag == null)
                return;
            string response = null;
            // m_tag goes by ref, so whatever tag the library leaves there is what this page holds
            // afterwards.
            int ret = RFIDReaderLib.rfid_writeAsciiCommand(m_reader.portHandler, m_reader.comAddress, ref m_tag, command, ref response);
            txtLog.AppendText(command + " -> " + (ret == 0 ? response : RFIDReaderLib.GetErrorDesc(ret, 0)) + Environment.NewLine);
        }
    }

    /// <summary>
    /// I/O page of a tag's module (ADAM-4115/4117/4118 analog inputs, 4150/4168 digital I/O), read
    /// every scan and set through the reader: "#01" for the analog values, "$016" for the digital
    /// status ("!(DO)(DI)00"), "#011c(00|01)" for one output.
    /// </summary>
    public class FormAdamIO : ModuleFormBase
    {
        private readonly RFIDReaderObj m_reader;
        private RFIDTagObj m_tag;
        private readonly int m_iAi, m_iDi, m_iDo;

        /// <summary>
        /// Channel counts come from the module type. Names are listed AI, then DI, then DO, which
        /// is the order ReadValues must return values in. The output choice lists only DO channels
        /// and has nothing selected when there are none, and the second SetChannels argument is
        /// true only when the module has outputs.
        /// </summary>
        public FormAdamIO(Adam4000Type moduleType, RFIDReaderObj reader, RFIDTagObj tag, ref StatusStrip statusBarMain)
            : base(statusBarMain, SerialModuleForm.ModelName(moduleType), 1000)
        {
            m_reader = reader;
            m_tag = tag;
            m_iAi = AnalogInput.GetChannelTotal(moduleType);
            m_iDi = DigitalInput.GetChannelTotal(moduleType);
            m_iDo = DigitalOutput.GetChannelTotal(moduleType);
            List<string> names = new List<string>(ChannelNames("AI", m_iAi));
            names.AddRange(ChannelNames("DI", m_iDi));
            names.AddRange(ChannelNames("DO", m_iDo));
            SetChannels(names.ToArray(), m_iDo > 0);
            cbxChannel.Items.Clear();
            cbxChannel.Items.AddRange(ChannelNames("DO", m_iDo));
            if (m_iDo > 0)
                cbxChannel.SelectedIndex = 0;
            // Tags not in online mode get a "power-off mode" note after the EPC.
            lblTitle.Text += " (EPC " + tag.epc + ")" + (tag.bIsOnLineMode ? "" : " - power-off mode");
        }

        /// <summary>Sends one command to the tag's module; the reply without its leading '!' or '>'.</summary>
        private bool Command(string command, out string data)
        {
            // On success the reply loses its first character, so "!0F0300" becomes "0F0300". With
            // a null reader or any code other than RET_OK, data stays null and false comes back.
            string response = null;
            data = null;
            if (m_reader == null || RFIDReaderLib.rfid_writeAsciiCommand(m_reader.portHandler, m_reader.comAddress, ref m_tag, command, ref response) != RFIDReaderLib.RET_OK)
                return false;
            data = response.Substring(1);
            return true;
        }

        protected override string ReadInfo()
        {
            // Empty when there is no reader; otherwise the COM number and the tag's module id.
            return m_reader == null ? string.Empty : "Reader on COM" + m_reader.comPort.ToString() + ", tag's module " + m_tag.moduleId;
        }

        protected override string[] ReadValues()
        {
            string data;
            // A module with any analog input is read only through "#01"; nothing of "$016" is read
            // for it.
            if (m_iAi > 0)
                return Command("#01", out data) ? SerialModuleForm.ParseSignedValues(data) : null;
            // The digital reply must hold at least four characters: characters 0-1 carry the
            // output bits and 2-3 the input bits. From "0F0300", "0F" goes to HexToBits with the
            // output count and "03" with the input count.
            if (!Command("$016", out data) || data.Length < 4)
                return null;
            string[] dout = SerialModuleForm.HexToBits(data.Substring(0, 2), m_iDo), di = SerialModuleForm.HexToBits(data.Substring(2, 2), m_iDi);
            if (dout == null || di == null)
                return null;
            // Inputs go first and outputs after, matching the DI-then-DO order of the names, since
            // the AI count is zero on this path.
            List<string> values = new List<string>(di);
            values.AddRange(dout);
            return values.ToArray();
        }

        /// <summary>One output (the output choice) on or off.</summary>
        protected override bool WriteValue(int channel, string value)
        {
            bool on;
            string data;
            // The channel becomes one uppercase hex digit after "#011", followed by "01" for on or
            // "00" for off, so channel 10 switched on sends "#011A01". A value TryParseOnOff
            // rejects sends nothing and returns false.
            return SerialModuleForm.TryParseOnOff(value, out on) && Command("#011" + channel.ToString("X1") + (on ? "01" : "00"), out data);
        }
    }

    public class FormRfidModuleNotSupport : RfidTagForm
    {
        /// <summary>
        /// Only the general command page, with a title naming the module id and EPC.
        /// </summary>
        public FormRfidModuleNotSupport(RFIDReaderObj reader, RFIDTagObj tag)
            : base(reader, tag, "Module " + tag.moduleId + " (EPC " + tag.epc + ") has no I/O page; ASCII commands can still be sent.")
        {
        }
    }

    /// <summary>Sends one command to every tag found (the "Batch" node).</summary>
    public class FormRfidBatch : RfidTagForm
    {
        private readonly List<RFIDTagObj> m_tags;

        public FormRfidBatch(RFIDReaderObj reader, List<RFIDTagObj> tags, ref StatusStrip statusBarMain)
            : base(reader, null, "Batch: " + (tags != null ? tags.Count : 0).ToString() + " tags")
        {
            // A null list becomes empty, so Send then does nothing.
            m_tags = tags ?? new List<RFIDTagObj>();
        }

        /// <summary>
        /// Points m_tag at each tag in turn and lets the base send and log, giving one log line per
        /// tag in list order. m_tag is cleared afterwards, so the page keeps no single target.
        /// </summary>
        protected override void Send(string command)
        {
            foreach (RFIDTagObj tag in m_tags)
            {
                m_tag = tag;
                base.Send(command);
            }
            m_tag = null;
        }
    }

    /// <summary>ASCII terminal to the tagged modules: pick a tag, send a command, see the answer.</summary>
    public class FormRfidAsciiCommand : RfidTagForm
    {
        public FormRfidAsciiCommand(RFIDReaderObj reader, List<RFIDTagObj> tags)
            : base(reader, null, "RFID ASCII command")
        {
            Text = "RFID Terminal";
            StartPosition = FormStartPosition.CenterParent;
            ComboBox cbxTag = new ComboBox();
            cbxTag.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxTag.SetBounds(408, 38, 140, 24);
            foreach (RFIDTagObj tag in tags)
                cbxTag.Items.Add(tag.epc);
            // The handler is attached before the first selection so that selecting index 0 sets
            // m_tag. Items were added in list order, so SelectedIndex indexes tags directly. With
            // no tags, m_tag stays null and Send does nothing.
            cbxTag.SelectedIndexChanged += delegate { m_tag = tags[cbxTag.SelectedIndex]; };
            if (cbxTag.Items.Count > 0)
                cbxTag.SelectedIndex = 0;
            Controls.Add(cbxTag);
        }
    }

    /// <summary>Looks for the reader on a COM port and lists it under an "RFID" root of the tree.</summary>
    public class FormSearchReader : Form
    {
        private readonly TreeView m_tree;
        private readonly RFIDReaderObj m_reader;
        private NumericUpDown numPort;

        public FormSearchReader(ref TreeView tree, ref RFIDReaderObj reader)
        {
            m_tree = tree;
            m_reader = reader;
            Text = "Search RFID Reader";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 90);
            numPort = new NumericUpDown();
            numPort.Minimum = 1;
            numPort.Maximum = 255;
            // Math.Max keeps an unset or zero port at the control's minimum of 1.
            numPort.Value = Math.Max(1, reader.comPort);
            numPort.SetBounds(12, 12, 80, 24);
            Button btnOpen = new Button();
            btnOpen.SetBounds(100, 10, 90, 26);
            btnOpen.Text = "Open";
            btnOpen.Click += new EventHandler(btnOpen_Click);
            Controls.AddRange(new Control[] { numPort, btnOpen });
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            RFIDReaderObj reader = m_reader;
            reader.comPort = (int)numPort.Value;
            // On failure the error text is shown and the dialog stays open so another port can be
            // tried.
            int ret = RFIDReaderLib.OpenRfidComPort(ref reader);
            if (ret != 0)
            {
                MessageBox.Show(RFIDReaderLib.GetErrorDesc(ret, 0), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            TreeNode root = null;
            // The loop has no break, so with several "RFID" roots the last one is used; one is
            // added when none exists.
            foreach (TreeNode node in m_tree.Nodes)
                if (node.Text == "RFID")
                    root = node;
            if (root == null)
                root = m_tree.Nodes.Add("RFID");
            // Clearing drops every earlier COM node and its tag nodes, so the root holds only the
            // port just opened; the new node's Tag carries the port number as an int.
            root.Nodes.Clear();
            TreeNode com = root.Nodes.Add("COM" + reader.comPort.ToString());
            com.Tag = reader.comPort;
            root.Expand();
            Close();
        }
    }

    /// <summary>Collects the tags the reader sees ("inventory" command) and lists them under the reader.</summary>
    public class FormRfidInventory : Form
    {
        private readonly TreeView m_tree;
        private readonly RFIDReaderObj m_reader;
        private readonly List<RFIDTagObj> m_tags = new List<RFIDTagObj>();

        public FormRfidInventory(ref TreeView tree, ref RFIDReaderObj reader)
        {
            m_tree = tree;
            m_reader = reader;
            Text = "Search Tags";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 240);
            ListBox list = new ListBox();
            list.Dock = DockStyle.Fill;
            Button btnClose = new Button();
            btnClose.Text = "Close";
            btnClose.Dock = DockStyle.Bottom;
            // With CancelButton set, Esc closes the dialog the same way as the button.
            btnClose.DialogResult = DialogResult.Cancel;
            CancelButton = btnClose;
            Controls.Add(list);
            Controls.Add(btnClose);
            // The list is filled only the first time the dialog is shown, so StartTagInventory has
            // to run before Show or ShowDialog for tags to appear.
            Shown += delegate { foreach (RFIDTagObj tag in m_tags) list.Items.Add(tag.epc + "  " + tag.moduleId); };
        }

        /// <summary>Asks the reader for the tags in range ("INV" answered "!EPC,moduleId;EPC,moduleId..."); false when the reader is not open or does not answer.</summary>
        public bool StartTagInventory()
        {
            // Without a reader or an open port (portHandler 0), nothing is sent and the earlier
            // tag list stays.
            if (m_reader == null || m_reader.portHandler == 0)
                return false;
            // "INV" is sent with a fresh tag object rather than any listed tag.
            RFIDTagObj any = new RFIDTagObj();
            string response = null;
            if (RFIDReaderLib.rfid_writeAsciiCommand(m_reader.portHandler, m_reader.comAddress, ref any, "INV", ref response) != 0)
                return false;
            // The old list is cleared only after a successful reply. Parsing drops the first
            // character, splits on ';' without empty items, then splits each item on ','.
            // "!E200,4117;E201;" yields EPC "E200" with module "4117" and EPC "E201" with module
            // "".
            m_tags.Clear();
            foreach (string item in response.Substring(1).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = item.Split(',');
                RFIDTagObj tag = new RFIDTagObj();
                tag.epc = parts[0].Trim();
                tag.moduleId = parts.Length > 1 ? parts[1].Trim() : "";
                m_tags.Add(tag);
            }
            // The tree changes only when the selected node is a level-1 node under "RFID", that
            // is, a COM node. Its children become "Batch" followed by one node per tag, with the
            // tag object in Tag. True comes back even when no node matched.
            TreeNode com = m_tree.SelectedNode;
            if (com != null && com.FullPath.StartsWith("RFID") && com.Level == 1)
            {
                com.Nodes.Clear();
                com.Nodes.Add("Batch");
                foreach (RFIDTagObj tag in m_tags)
                {
                    TreeNode node = com.Nodes.Add(tag.epc);
                    node.Tag = tag;
                }
                com.Expand();
            }
            return true;
        }

        public List<RFIDTagObj> GetTagList()
        {
            // Returns the same list instance, so a later StartTagInventory changes what callers
            // already hold.
            return m_tags;
        }
    }
}
