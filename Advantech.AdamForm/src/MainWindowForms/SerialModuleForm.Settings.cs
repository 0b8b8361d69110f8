/*
 * Adds a settings panel to a serial module window and keeps a per-channel cache of range codes.
 * AddSettings builds the controls and, when the module kind has ranges, allocates the cache and
 * the range rows. OnLoad fills the settings and reads every channel's range before the base load
 * runs. ReadRange is the only writer of the cache, and WithUnits uses it to format values. Apply
 * writes the new configuration to the old address, then switches this window to the new address
 * and reads the settings again.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Advantech.Adam;

namespace Advantech.AdamForm
{
    /// <summary>
    /// The settings a module window on the ASCII protocol shows beside its values (a window given
    /// the port's tree, as FormAdam40XXDIO): the module's address, baud rate, checksum and protocol
    /// (Configuration.GetModuleConfig/SetModuleConfig; a new address renames the module's node,
    /// "4017(1Ah)"), and for an ADAM-4000 analog module the range of each channel, an input's
    /// (AnalogInput.GetInputRange/SetInputRange) or an output's (AnalogOutput.Get/SetConfiguration),
    /// in whose format and unit the channel's value shows. Read when the window opens and after each Apply.
    /// </summary>
    public partial class SerialModuleForm
    {
        private Panel panelSettings;
        private NumericUpDown numAddr;
        private ComboBox cbxBaud, cbxProtocol;
        private CheckBox chkChecksum;
        /// <summary>
        /// Set in AddSettings; WithUnits needs it to look up a range's format and unit.
        /// </summary>
        private Adam4000Type m_type;
        /// <summary>Each channel's range code as last read or set (0: not known); null without ranges.</summary>
        private byte[] m_ranges;

        /// <summary>
        /// moduleType must be a boxed Adam4000Type, or the cast below throws.
        /// </summary>
        private void AddSettings(object moduleType)
        {
            numAddr = new NumericUpDown();
            // The control's minimum stays at 0, so 0 can be entered; Apply rejects any address
            // below 1.
            numAddr.Maximum = 255;
            cbxBaud = DropDownList();
            // Item positions follow Configuration's baud index, which RefreshSettings and Apply
            // use to map between code and position.
            for (int i = 0; i < Configuration.GetBaudrateTotal(); i++)
                cbxBaud.Items.Add(Configuration.GetBaudrateName(Configuration.GetBaudrateCode(i)));
            chkChecksum = new CheckBox();
            cbxProtocol = DropDownList();
            // The selected index is cast to and from Adam_Protocol, so the item order must match
            // the enum's numeric values.
            cbxProtocol.Items.AddRange(new object[] { Adam_Protocol.ADVANTECH_ASCII.ToString(), Adam_Protocol.MODBUS_RTU.ToString() });
            Button btnApplyModule = new Button();
            btnApplyModule.Text = "Apply";
            btnApplyModule.Click += new EventHandler(btnApplyModule_Click);
            panelSettings = new Panel();
            panelSettings.SetBounds(440, 196, 190, 150);
            AddRows(panelSettings, new Control[] { numAddr, cbxBaud, chkChecksum, cbxProtocol, btnApplyModule }, new string[] { "Address", "Baud rate", "Checksum", "Protocol", "" });
            Controls.Add(panelSettings);
            Adam4000Type type = m_type = (Adam4000Type)moduleType;
            bool input = m_kind == ModuleIoKind.AnalogInput;
            // Kinds other than analog input or output get 0, so m_ranges stays null and no range
            // rows are shown.
            int total = input ? AnalogInput.GetRangeTotal(type) : m_kind == ModuleIoKind.AnalogOutput ? AnalogOutput.GetRangeTotal(type) : 0;
            if (total == 0)
                return;
            // One code per channel, all 0 (not known) until ReadRange fills them.
            m_ranges = new byte[m_iChTotal];
            ShowRanges(m_iChTotal, total, i => input ? AnalogInput.GetRangeCode(type, i) : AnalogOutput.GetRangeCode(type, i), 346);
        }

        protected override void OnLoad(EventArgs e)
        {
            // Only the cache side effect of ReadRange is wanted here; the code it returns is
            // discarded.
            byte code;
            // Null when AddSettings was not called for this window, so the settings are not read.
            if (panelSettings != null)
                RefreshSettings();
            for (int i = 0; m_ranges != null && i < m_ranges.Length; i++)
                ReadRange(i, out code);
            base.OnLoad(e);
        }

        /// <summary>Analog values in their channel's range format and unit, where the range is known.</summary>
        private string[] WithUnits(string[] values)
        {
            float value;
            // Stops at the shorter of the two arrays; the values array is changed in place and
            // returned.
            for (int i = 0; values != null && m_ranges != null && i < values.Length && i < m_ranges.Length; i++)
            {
                byte code = m_ranges[i];
                // Channels with an unknown range or non-numeric text keep their text. If a range's
                // format were "0.000" and its unit "V", then "1.5" would become "1.500 V".
                if (code == 0 || !float.TryParse(values[i], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                    continue;
                values[i] = m_kind == ModuleIoKind.AnalogInput
                    ? value.ToString(AnalogInput.GetFloatFormat(m_type, code), CultureInfo.InvariantCulture) + " " + AnalogInput.GetUnitName(m_type, code)
                    : value.ToString(AnalogOutput.GetFloatFormat(m_type, code), CultureInfo.InvariantCulture) + " " + AnalogOutput.GetUnitName(m_type, code);
            }
            return values;
        }

        private void RefreshSettings()
        {
            Adam4000Config config;
            // On failure the controls keep their previous contents.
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
            // Output ranges are read through GetConfiguration; a failed read caches 0, so that
            // channel shows raw text.
            bool ok = m_kind == ModuleIoKind.AnalogOutput ? adamCom.AnalogOutput(m_iAddr).GetConfiguration(channel, out code) : adamCom.AnalogInput(m_iAddr).GetInputRange(channel, out code);
            if (m_ranges != null && channel < m_ranges.Length)
                m_ranges[channel] = ok ? code : (byte)0;
            return ok;
        }

        protected override bool WriteRange(int channel, byte code)
        {
            // Does not touch m_ranges; the cache changes only when ReadRange runs again.
            return m_kind == ModuleIoKind.AnalogOutput ? adamCom.AnalogOutput(m_iAddr).SetConfiguration(channel, code) : adamCom.AnalogInput(m_iAddr).SetInputRange(channel, code);
        }

        private void btnApplyModule_Click(object sender, EventArgs e)
        {
            // Address 0 is refused and the box is reset to 1.
            if (numAddr.Value < 1)
            {
                MessageBox.Show("Please input decimal address between 1 ~ 255!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                numAddr.Value = 1;
                return;
            }
            Adam4000Config config = new Adam4000Config();
            // The control's maximum of 255 keeps this within a byte.
            config.Address = (byte)numAddr.Value;
            config.Baudrate = Configuration.GetBaudrateCode(cbxBaud.SelectedIndex);
            config.Checksum = chkChecksum.Checked ? Adam_Checksum.Enable : Adam_Checksum.Disable;
            // With nothing selected the index is -1, which becomes the first protocol value.
            config.Protocol = (Adam_Protocol)Math.Max(0, cbxProtocol.SelectedIndex);
            // Sent to the current address, which the module leaves once the change takes effect.
            if (!adamCom.Configuration(m_iAddr).SetModuleConfig(config))
            {
                SetStatus("Change configuration failed");
                return;
            }
            TreeNode node = m_ComTree.SelectedNode;
            // Renames the selected node only when the address changed. For example, "4017(01h)"
            // with new address 26 becomes "4017(1Ah)".
            if (config.Address != m_iAddr && node != null)
            {
                node.Tag = (int)config.Address;
                node.Text = node.Text.Split('(')[0] + "(" + config.Address.ToString("X02") + "h)";
            }
            // From here on, every read and write goes to the new address.
            m_iAddr = config.Address;
            lblInfo.Text = ReadInfo();
            // Reads the settings back from the new address so the controls show what the module
            // kept.
            RefreshSettings();
            SetStatus("Change configuration done");
        }
    }
}
