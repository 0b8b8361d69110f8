using System;
using System.Windows.Forms;
using Advantech.Adam;

namespace Advantech.AdamForm
{
    /// <summary>
    /// The settings a module window on the ASCII protocol shows beside its values (a window given
    /// the port's tree, as FormAdam40XXDIO): the module's address, baud rate, checksum and protocol
    /// (Configuration.GetModuleConfig/SetModuleConfig; a new address renames the module's node,
    /// "4017(1Ah)"), and for an ADAM-4000 analog input module the input range of each channel
    /// (AnalogInput.GetInputRange/SetInputRange). Read when the window opens and after each Apply.
    /// </summary>
    public partial class SerialModuleForm
    {
        private Panel panelSettings;
        private NumericUpDown numAddr;
        private ComboBox cbxBaud, cbxProtocol, cbxRangeChannel, cbxRange;
        private CheckBox chkChecksum;
        private Adam4000Type m_rangeType;

        private void AddSettings(object moduleType)
        {
            numAddr = new NumericUpDown();
            numAddr.Maximum = 255;
            cbxBaud = ListBox();
            for (int i = 0; i < Configuration.GetBaudrateTotal(); i++)
                cbxBaud.Items.Add(Configuration.GetBaudrateName(Configuration.GetBaudrateCode(i)));
            chkChecksum = new CheckBox();
            cbxProtocol = ListBox();
            cbxProtocol.Items.AddRange(new object[] { Adam_Protocol.ADVANTECH_ASCII.ToString(), Adam_Protocol.MODBUS_RTU.ToString() });
            Button btnApplyModule = new Button();
            btnApplyModule.Text = "Apply";
            btnApplyModule.Click += new EventHandler(btnApplyModule_Click);
            panelSettings = new Panel();
            panelSettings.SetBounds(440, 196, 190, 270);
            Control[] rows = { numAddr, cbxBaud, chkChecksum, cbxProtocol, btnApplyModule };
            string[] names = { "Address", "Baud rate", "Checksum", "Protocol", "" };
            if (m_kind == ModuleIoKind.AnalogInput && moduleType is Adam4000Type && AnalogInput.GetRangeTotal((Adam4000Type)moduleType) > 0)
            {
                m_rangeType = (Adam4000Type)moduleType;
                cbxRangeChannel = ListBox();
                cbxRangeChannel.Items.AddRange(ChannelNames("Ch", m_iChTotal));
                cbxRangeChannel.SelectedIndexChanged += (sender, e) => RefreshRange();
                cbxRange = ListBox();
                for (int i = 0; i < AnalogInput.GetRangeTotal(m_rangeType); i++)
                    cbxRange.Items.Add(AnalogInput.GetRangeName(AnalogInput.GetRangeCode(m_rangeType, i)));
                Button btnApplyRange = new Button();
                btnApplyRange.Text = "Apply range";
                btnApplyRange.Click += new EventHandler(btnApplyRange_Click);
                rows = new Control[] { numAddr, cbxBaud, chkChecksum, cbxProtocol, btnApplyModule, cbxRangeChannel, cbxRange, btnApplyRange };
                names = new string[] { "Address", "Baud rate", "Checksum", "Protocol", "", "Channel", "Range", "" };
            }
            for (int i = 0; i < rows.Length; i++)
            {
                Label name = new Label();
                name.SetBounds(0, 4 + i * 30, 64, 20);
                name.Text = names[i];
                rows[i].SetBounds(64, i * 30, 120, 24);
                panelSettings.Controls.AddRange(new Control[] { name, rows[i] });
            }
            Controls.Add(panelSettings);
        }

        private static ComboBox ListBox()
        {
            ComboBox box = new ComboBox();
            box.DropDownStyle = ComboBoxStyle.DropDownList;
            return box;
        }

        protected override void OnLoad(EventArgs e)
        {
            if (panelSettings != null)
                RefreshSettings();
            base.OnLoad(e);
        }

        private void RefreshSettings()
        {
            Adam4000Config config;
            if (!adamCom.Configuration(m_iAddr).GetModuleConfig(out config))
            {
                SetStatus("GetModuleConfig() failed");
                return;
            }
            numAddr.Value = config.Address;
            cbxBaud.SelectedIndex = Configuration.GetBaudrateIndex(config.Baudrate);
            chkChecksum.Checked = config.Checksum == Adam_Checksum.Enable;
            cbxProtocol.SelectedIndex = (int)config.Protocol;
            if (cbxRangeChannel == null)
                return;
            if (cbxRangeChannel.SelectedIndex < 0)
                cbxRangeChannel.SelectedIndex = 0;   // reads the range
            else
                RefreshRange();
        }

        private void RefreshRange()
        {
            byte code;
            if (adamCom.AnalogInput(m_iAddr).GetInputRange(cbxRangeChannel.SelectedIndex, out code))
                cbxRange.SelectedItem = AnalogInput.GetRangeName(code);
            else
                SetStatus("GetInputRange() failed");
        }

        private void btnApplyModule_Click(object sender, EventArgs e)
        {
            Adam4000Config config = new Adam4000Config();
            config.Address = (byte)numAddr.Value;
            config.Baudrate = Configuration.GetBaudrateCode(cbxBaud.SelectedIndex);
            config.Checksum = chkChecksum.Checked ? Adam_Checksum.Enable : Adam_Checksum.Disable;
            config.Protocol = (Adam_Protocol)Math.Max(0, cbxProtocol.SelectedIndex);
            if (!adamCom.Configuration(m_iAddr).SetModuleConfig(config))
            {
                SetStatus("Change configuration failed");
                return;
            }
            TreeNode node = m_ComTree.SelectedNode;
            if (config.Address != m_iAddr && node != null)
            {
                node.Tag = (int)config.Address;
                node.Text = node.Text.Split('(')[0] + "(" + config.Address.ToString("X02") + "h)";
            }
            m_iAddr = config.Address;
            lblInfo.Text = ReadInfo();
            RefreshSettings();
            SetStatus("Change configuration done");
        }

        private void btnApplyRange_Click(object sender, EventArgs e)
        {
            bool ok = cbxRange.SelectedIndex >= 0 && adamCom.AnalogInput(m_iAddr).SetInputRange(cbxRangeChannel.SelectedIndex, AnalogInput.GetRangeCode(m_rangeType, cbxRange.SelectedIndex));
            RefreshRange();
            SetStatus(ok ? "Set range done" : "SetInputRange() failed");
        }
    }
}
