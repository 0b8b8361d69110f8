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
        private ComboBox cbxBaud, cbxProtocol;
        private CheckBox chkChecksum;

        private void AddSettings(object moduleType)
        {
            numAddr = new NumericUpDown();
            numAddr.Maximum = 255;
            cbxBaud = DropDownList();
            for (int i = 0; i < Configuration.GetBaudrateTotal(); i++)
                cbxBaud.Items.Add(Configuration.GetBaudrateName(Configuration.GetBaudrateCode(i)));
            chkChecksum = new CheckBox();
            cbxProtocol = DropDownList();
            cbxProtocol.Items.AddRange(new object[] { Adam_Protocol.ADVANTECH_ASCII.ToString(), Adam_Protocol.MODBUS_RTU.ToString() });
            Button btnApplyModule = new Button();
            btnApplyModule.Text = "Apply";
            btnApplyModule.Click += new EventHandler(btnApplyModule_Click);
            panelSettings = new Panel();
            panelSettings.SetBounds(440, 196, 190, 150);
            AddRows(panelSettings, new Control[] { numAddr, cbxBaud, chkChecksum, cbxProtocol, btnApplyModule }, new string[] { "Address", "Baud rate", "Checksum", "Protocol", "" });
            Controls.Add(panelSettings);
            Adam4000Type type = (Adam4000Type)moduleType;
            if (m_kind != ModuleIoKind.AnalogInput || AnalogInput.GetRangeTotal(type) == 0)
                return;
            ShowRanges(m_iChTotal, AnalogInput.GetRangeTotal(type), i => AnalogInput.GetRangeCode(type, i), 346);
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
        }

        protected override bool ReadRange(int channel, out byte code)
        {
            return adamCom.AnalogInput(m_iAddr).GetInputRange(channel, out code);
        }

        protected override bool WriteRange(int channel, byte code)
        {
            return adamCom.AnalogInput(m_iAddr).SetInputRange(channel, code);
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
    }
}
