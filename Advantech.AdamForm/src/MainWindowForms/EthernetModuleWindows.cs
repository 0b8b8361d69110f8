using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Advantech.Adam;

namespace Advantech.AdamForm
{
    /// <summary>Window of a whole Ethernet module found in the tree (index into the module list).</summary>
    public class EthernetModuleForm : SocketModuleForm
    {
        public EthernetModuleForm()
        {
        }

        protected EthernetModuleForm(StatusStrip statusBar, TreeView tree, int index, ArrayList adamList, AdamSocket udp, AdamSocket modbus, object moduleType, ModuleIoKind kind, int chTotal, int[] timeouts)
            : base(statusBar, udp, modbus, moduleType, kind, chTotal, ScanInterval(timeouts))
        {
            m_tree = tree;
            m_iIndex = index;
            m_adamList = adamList;
        }
    }

    /// <summary>The 6015/6017/6018 window on firmware 5 and up: it reads and writes at the module's Modbus address table.</summary>
    public class Form60XXAIDOSetting : FormAdam6015_17_18
    {
        public Form60XXAIDOSetting(ref StatusStrip statusBarMain, ref TreeView tree, int i_iIndex, ref ArrayList i_adamList, ref AdamSocket adamUDP, ref AdamSocket adamModbus, Adam6000Type i_Adam6000Type, int[] i_iTimeout, string i_szModbusXml)
            : base(ref statusBarMain, ref tree, i_iIndex, ref i_adamList, ref adamUDP, ref adamModbus, i_Adam6000Type, i_iTimeout, null)
        {
            // a table without the row leaves the fixed address
            int start;
            if (UtClass.GetFlexibleModbusAddressInfo(i_szModbusXml, "ref4x", "AI value", FlexibleModbusAddr_QueryType.Base, out start))
                m_iAiValueStart = start;
            if (UtClass.GetFlexibleModbusAddressInfo(i_szModbusXml, "ref0x", "DO status", FlexibleModbusAddr_QueryType.Base, out start))
                m_iDoStart = start;
        }
    }

    public class Form62XXAISetting : ModbusTableModuleForm
    {
        public Form62XXAISetting(ref StatusStrip statusBarMain, ref TreeView tree, int i_iIndex, ref ArrayList i_adamList, ref AdamSocket adamUDP, ref AdamSocket adamModbus, Adam6000Type i_Adam6000Type, int[] i_iTimeout, string i_szModbusXml) : base(statusBarMain, tree, i_iIndex, i_adamList, adamUDP, adamModbus, i_Adam6000Type, ScanInterval(i_iTimeout), i_szModbusXml, -1) { }
    }

    /// <summary>
    /// The ADAM-6224: its AO and DI values (outputs set in their unit) and, below them, the DI
    /// settings of the 6024 window's DI page (UserCtl_AODISetting: each channel's operation mode,
    /// digital filter and inversion, and its status at the table's "DI status" coils).
    /// </summary>
    public class Form62XXAODISetting : ModbusTableModuleForm
    {
        private readonly UserCtl_AODISetting m_diSetting;

        public Form62XXAODISetting(ref StatusStrip statusBarMain, ref TreeView tree, int i_iIndex, ref ArrayList i_adamList, ref AdamSocket adamUDP, ref AdamSocket adamModbus, Adam6000Type i_Adam6000Type, int[] i_iTimeout, string i_szModbusXml) : base(statusBarMain, tree, i_iIndex, i_adamList, adamUDP, adamModbus, i_Adam6000Type, ScanInterval(i_iTimeout), i_szModbusXml, -1)
        {
            int diStart;
            UtClass.GetFlexibleModbusAddressInfo(i_szModbusXml, "ref0x", "DI status", FlexibleModbusAddr_QueryType.Base, out diStart);
            m_diSetting = new UserCtl_AODISetting(i_Adam6000Type, diStart, ref statusBarMain, ref adamUDP, ref adamModbus, timerScan);
            listViewChannel.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            listViewChannel.Height = 200;
            m_diSetting.Location = new System.Drawing.Point(12, 272);
            ClientSize = new System.Drawing.Size(m_diSetting.Right + 12, m_diSetting.Bottom + 12);
            Controls.Add(m_diSetting);
        }

        protected override void OnLoad(EventArgs e)
        {
            m_diSetting.InitUserControl();
            base.OnLoad(e);
        }

        protected override string[] ReadValues()
        {
            return m_diSetting.RefreshDiModbusValue() ? base.ReadValues() : null;
        }
    }

    public class Form217AISetting : ModbusTableModuleForm
    {
        public Form217AISetting(ref StatusStrip statusBarMain, ref TreeView tree, int i_iIndex, ref ArrayList i_adamList, ref AdamSocket adamUDP, ref AdamSocket adamModbus, Adam6000Type i_Adam6000Type, int[] i_iTimeout, string i_szModbusXml) : base(statusBarMain, tree, i_iIndex, i_adamList, adamUDP, adamModbus, i_Adam6000Type, ScanInterval(i_iTimeout), i_szModbusXml, -1) { }
    }

    /// <summary>
    /// Window of the ADAM-518E, an ADAM-500 on Ethernet with the eight thermocouple inputs of an
    /// ADAM-6018+ (as its GCL window shows them): each channel in its range's unit, read at the
    /// Modbus table's "AI value"; the panel shows a channel's input range and sets another one of
    /// the module's ranges, given by its name, read back from the module.
    /// </summary>
    public class Form518EAISetting : ModbusTableModuleForm
    {
        private const Adam6000Type InputType = Adam6000Type.Adam6018Plus;

        public Form518EAISetting(ref StatusStrip statusBarMain, ref TreeView tree, int i_iIndex, ref ArrayList i_adamList, ref AdamSocket adamUDP, ref AdamSocket adamModbus, Adam500Type i_Adam500Type, int[] i_iTimeout, string i_szModbusXml)
            : base(statusBarMain, tree, i_iIndex, i_adamList, adamUDP, adamModbus, InputType, ScanInterval(i_iTimeout), i_szModbusXml, -1)
        {
            m_szModel = lblTitle.Text = Text = SerialModuleForm.ModelName(i_Adam500Type);
            if (m_statusBarMain != null && m_statusBarMain.Items.Count > 0)
                m_statusBarMain.Items[0].Text = m_szModel + ":";
            SetChannels(ChannelNames("Ch", m_ranges.Count), true);
            cbxChannel.SelectedIndexChanged += (s, e) => txtValue.Text = AnalogInput.GetRangeName(InputType, m_ranges[cbxChannel.SelectedIndex]);
            txtValue.Text = AnalogInput.GetRangeName(InputType, m_ranges[0]);
        }

        /// <summary>Sets the channel's input range by its name; a name that is not one of the module's ranges is refused.</summary>
        protected override bool WriteValue(int channel, string value)
        {
            for (int i = 0; i < AnalogInput.GetRangeTotal(InputType); i++)
            {
                byte code = AnalogInput.GetRangeCode(InputType, i), kept;
                if (AnalogInput.GetRangeName(InputType, code) != value)
                    continue;
                if (!adamUDP.AnalogInput().SetInputRange(channel, code) || !adamUDP.AnalogInput().GetInputRange(channel, out kept))
                    return false;
                m_ranges[channel] = kept;
                return kept == code;
            }
            return false;
        }
    }

    /// <summary>One channel of an ADAM-6200 module: an analog input with its alarm, or an output (100 + channel).</summary>
    public class Form62XXAlarmSetting : ModbusTableModuleForm
    {
        public Form62XXAlarmSetting(ref StatusStrip statusBarMain, ref AdamSocket adamUDP, ref AdamSocket adamModbus, int i_iCh, Adam6000Type i_Adam6000Type, int i_iInterval, string i_szModbusXml) : base(statusBarMain, null, 0, null, adamUDP, adamModbus, i_Adam6000Type, i_iInterval, i_szModbusXml, i_iCh) { if (i_iCh < 100) ShowAlarm(adamUDP.Alarm(), 0, i_iCh); }
    }

    /// <summary>
    /// Window of an Ethernet module read at the addresses of its Modbus address table ("AI value",
    /// "AO value", "DI status", "DO status"): each kind of I/O the model has, with the channels the
    /// library counts (or the one channel of a channel node, outputs as 100 + channel), analog values
    /// in their channel's range and unit (ranges read once over UDP), outputs taken in that unit.
    /// </summary>
    public class ModbusTableModuleForm : SocketModuleForm
    {
        private static readonly string[] s_szRows = { "AI value", "AO value", "DI status", "DO status" };
        private static readonly string[] s_szPrefix = { "Ch", "AO", "DI", "DO" };
        private Adam6000Type m_type;
        private int[] m_iStart = { 1, 1, 1, 17 };   // without a table (the ADAM-500 path reads none): the module's own first addresses
        // Kind (index into the rows above), channel and range of each line; the lines of the output choice
        private List<int> m_kinds = new List<int>(), m_chs = new List<int>(), m_outputs = new List<int>();
        protected List<byte> m_ranges = new List<byte>();

        public ModbusTableModuleForm()
        {
        }

        protected ModbusTableModuleForm(StatusStrip statusBar, TreeView tree, int index, ArrayList adamList, AdamSocket udp, AdamSocket modbus, Adam6000Type type, int interval, string modbusXml, int channel)
            : base(statusBar, udp, modbus, type, ModuleIoKind.Info, 0, interval)
        {
            m_tree = tree;
            m_iIndex = index;
            m_adamList = adamList;
            m_type = type;
            int[] totals = { AnalogInput.GetChannelTotal(type), AnalogOutput.GetChannelTotal(type), DigitalInput.GetChannelTotal(type), DigitalOutput.GetChannelTotal(type) };
            for (int k = 0; k < 4 && !string.IsNullOrEmpty(modbusXml); k++)
                UtClass.GetFlexibleModbusAddressInfo(modbusXml, k < 2 ? "ref4x" : "ref0x", s_szRows[k], FlexibleModbusAddr_QueryType.Base, out m_iStart[k]);
            List<string> names = new List<string>();
            for (int k = 0; k < 4 && channel < 0; k++)
                for (int ch = 0; ch < totals[k]; ch++)
                    AddLine(names, k, ch);
            if (channel >= 0)
                AddLine(names, channel < 100 ? 0 : totals[1] > 0 ? 1 : 3, channel % 100);
            SetChannels(names.ToArray(), m_outputs.Count > 0);
            cbxChannel.Items.Clear();
            foreach (int line in m_outputs)
                cbxChannel.Items.Add(names[line]);
            if (cbxChannel.Items.Count > 0)
                cbxChannel.SelectedIndex = 0;
        }

        private void AddLine(List<string> names, int kind, int ch)
        {
            byte range = 0;
            if (kind == 0)
                adamUDP.AnalogInput().GetInputRange(ch, out range);
            else if (kind == 1)
                adamUDP.AnalogOutput().GetConfiguration(ch, out range);
            if (kind % 2 == 1)
                m_outputs.Add(m_kinds.Count);
            m_kinds.Add(kind);
            m_chs.Add(ch);
            m_ranges.Add(range);
            names.Add(s_szPrefix[kind] + ch.ToString());
        }

        protected override string[] ReadValues()
        {
            string[] values = new string[m_kinds.Count];
            for (int k = 0; k < 4; k++)
            {
                int first = m_kinds.IndexOf(k), count = m_kinds.LastIndexOf(k) - first + 1;
                if (first < 0)
                    continue;
                int start = m_iStart[k] + m_chs[first];
                int[] regs = null;
                bool[] bits = null;
                bool ok = k == 0 ? adamModbus.Modbus().ReadInputRegs(start, count, out regs)
                    : k == 1 ? adamModbus.Modbus().ReadHoldingRegs(start, count, out regs)
                    : adamModbus.Modbus().ReadCoilStatus(start, count, out bits);
                if (!ok)
                    return null;
                for (int i = 0; i < count; i++)
                {
                    int line = first + i;
                    byte range = m_ranges[line];
                    if (bits != null)
                        values[line] = bits[i] ? "1" : "0";
                    else if (k == 0)
                        values[line] = AnalogInput.GetScaledValue(m_type, range, regs[i]).ToString(AnalogInput.GetFloatFormat(m_type, range)) + " " + AnalogInput.GetUnitName(m_type, range);
                    else
                        values[line] = AnalogOutput.GetScaledValue16Bit(m_type, range, regs[i]).ToString(AnalogOutput.GetFloatFormat(m_type, range)) + " " + AnalogOutput.GetUnitName(m_type, range);
                }
            }
            return values;
        }

        /// <summary>A digital output takes on/off; an analog output a value in its unit, kept within its range (16-bit counts).</summary>
        protected override bool WriteValue(int channel, string value)
        {
            int line = m_outputs[channel], address = m_iStart[m_kinds[line]] + m_chs[line];
            bool on;
            if (m_kinds[line] == 3)
                return SerialModuleForm.TryParseOnOff(value, out on) && adamModbus.Modbus().ForceSingleCoil(address, on);
            float f, high, low;
            if (!float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
                return false;
            AnalogOutput.GetRangeHighLow(m_type, m_ranges[line], out high, out low);
            f = Math.Max(low, Math.Min(high, f));
            return adamModbus.Modbus().PresetSingleReg(address, (int)Math.Round((f - low) * 0xFFFF / (high - low)));
        }
    }
}
