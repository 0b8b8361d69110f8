using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.AdamForm;
using Advantech.Library;

namespace Advantech.OpcUa
{
    /// <summary>
    /// ADAM-6300 (OPC UA) modules: the module's I/O as its tree lists it, with the library's counts:
    /// DI from coil 1, relays (SSR on the 6360D) then DO from the module table's "DO value" coil (33), counters as two input registers
    /// a channel from its "DI counter value" register (33) and AI values from input register 1, at the addresses the channel windows read.
    /// </summary>
    public class FormAdam63XXDIO : EthernetModuleForm
    {
        private readonly Adam6000Type m_type;
        private readonly int m_iDi, m_iDo, m_iCnt, m_iCntStart, m_iCntRegBase, m_iAi;
        private readonly byte[] m_ranges;

        public FormAdam63XXDIO(ref StatusStrip statusBarMain, ref TreeView tree, int i_iIndex, ref ArrayList i_adamList, ref AdamSocket adamUDP, ref AdamSocket adamModbus, Adam6000Type i_Adam6000Type, int[] i_iTimeout) : base(statusBarMain, tree, i_iIndex, i_adamList, adamUDP, adamModbus, i_Adam6000Type, ModuleIoKind.Info, 0, i_iTimeout)
        {
            m_type = i_Adam6000Type;
            m_iDi = DigitalInput.GetChannelTotal(m_type);
            m_iDo = DigitalOutput.GetChannelTotal(m_type);
            int relays = DigitalOutput.GetRelayChannelTotal(AdamType.ADAM_26300, m_type);
            m_iCnt = Counter.GetChannelTotal(m_type);
            m_iCntStart = Counter.GetChannelStart(m_type);
            m_iCoilOutBase = Adam63XX.OutputCoil(m_type);
            m_iCntRegBase = Adam63XX.TableAddress(m_type, false, "DI counter value");
            // the tree lists AI only on the 6315 and 6317
            m_iAi = (m_type == Adam6000Type.ADAM_6317 || m_type == Adam6000Type.ADAM_6315) ? AnalogInput.GetChannelTotal(m_type) : 0;
            m_ranges = new byte[m_iAi];
            for (int i = 0; i < m_iAi; i++)
                adamUDP.AnalogInput().GetInputRange(i, out m_ranges[i]);
            List<string> names = new List<string>(), outputs = new List<string>();
            for (int i = 0; i < m_iDi; i++)
                names.Add("DI_" + i.ToString("00"));
            for (int i = 0; i < m_iDo; i++)
                outputs.Add(i < relays ? (m_type == Adam6000Type.ADAM_16360 ? "SSR_" : "Relay_") + i.ToString("00") : "DO_" + (i - relays).ToString("00"));
            names.AddRange(outputs);
            for (int i = 0; i < m_iCnt; i++)
                names.Add("Cnt_" + i.ToString("00"));
            for (int i = 0; i < m_iAi; i++)
                names.Add("AI_" + i.ToString("00"));
            SetChannels(names.ToArray(), m_iDo > 0);
            cbxChannel.Items.Clear();
            cbxChannel.Items.AddRange(outputs.ToArray());
            if (cbxChannel.Items.Count > 0)
                cbxChannel.SelectedIndex = 0;
        }

        protected override string[] ReadValues()
        {
            List<string> values = new List<string>();
            bool[] di = new bool[0], dout = new bool[0];
            int[] counts = new int[0], ai = new int[0];
            if ((m_iDi > 0 && !adamModbus.Modbus().ReadCoilStatus(m_iCoilBase, m_iDi, out di))
                || (m_iDo > 0 && !adamModbus.Modbus().ReadCoilStatus(m_iCoilOutBase, m_iDo, out dout))
                || (m_iCnt > 0 && !adamModbus.Modbus().ReadInputRegs(m_iCntRegBase + m_iCntStart * 2, m_iCnt * 2, out counts))
                || (m_iAi > 0 && !adamModbus.Modbus().ReadInputRegs(m_iRegBase, m_iAi, out ai)))
                return null;
            foreach (bool b in di)
                values.Add(b ? "1" : "0");
            foreach (bool b in dout)
                values.Add(b ? "1" : "0");
            for (int i = 0; i < m_iCnt; i++)
                values.Add(DigitalInput.GetCounterScaledValue(counts[2 * i + 1], counts[2 * i]).ToString());
            for (int i = 0; i < m_iAi; i++)
                values.Add(AnalogInput.GetScaledValue(m_type, m_ranges[i], ai[i]).ToString(AnalogInput.GetFloatFormat(m_type, m_ranges[i])) + " " + AnalogInput.GetUnitName(m_type, m_ranges[i]));
            return values.ToArray();
        }

        /// <summary>A relay or DO (the output choice) set on or off at its coil.</summary>
        protected override bool WriteValue(int channel, string value)
        {
            bool on;
            return SerialModuleForm.TryParseOnOff(value, out on) && adamModbus.Modbus().ForceSingleCoil(m_iCoilOutBase + channel, on);
        }
    }

    /// <summary>An AI channel of an ADAM-6300 module: its value in its range's unit (as the 6200 channel page, at input register 1 + channel) and alarm,
    /// read through the UDP socket, as the other 6300 channel pages (the main window's Modbus socket is never connected for a 6300 channel).</summary>
    public class Form63XXAlarmSetting : ModbusTableModuleForm
    {
        public Form63XXAlarmSetting(ref StatusStrip statusBarMain, ref AdamSocket adamUDP, ref AdamSocket adamModbus, int i_iCh, Adam6000Type i_Adam6000Type, int i_iInterval, string i_szModbusXml) : base(statusBarMain, null, 0, null, adamUDP, adamUDP, i_Adam6000Type, i_iInterval, null, i_iCh) { ShowAlarm(adamUDP.Alarm(), 0, i_iCh); }
    }

    public static class Adam63XX
    {
        /// <summary>The Modbus socket a 6300 channel window reads through: the UDP socket when none is given.</summary>
        internal static ref AdamSocket OrUdp(ref AdamSocket modbus, AdamSocket udp)
        {
            modbus = modbus ?? udp;
            return ref modbus;
        }

        /// <summary>The first output coil: the "DO value" row of the module's coil table (Adam63XXModbusTable).</summary>
        internal static int OutputCoil(Adam6000Type type)
        {
            return TableAddress(type, true, "DO value,");
        }

        /// <summary>The first address of the row of the module's coil (0X) or register (4X) table (Adam63XXModbusTable) that the description begins.</summary>
        internal static int TableAddress(Adam6000Type type, bool coils, string description)
        {
            Adam63XXModbusTable table = new Adam63XXModbusTable(type, null, null);
            string row = (coils ? table.GetModbusTable_0X() : table.GetModbusTable_4X()).First(r => r.StartsWith(description));
            return int.Parse(row.Substring(row.LastIndexOf(',') + 1));
        }
    }

    /// <summary>A DO channel of an ADAM-6300 module: the DO page (FormDOSetting), its output at the module table's DO coils; without a Modbus socket the UDP socket serves the reads.</summary>
    public class Form63XXDOSetting : FormDOSetting
    {
        public Form63XXDOSetting(ref StatusStrip statusBarMain, ref AdamSocket adamUDP, AdamSocket adamModbus, int i_iCh, Adam6000Type i_Adam6000Type, int i_iInterval) : base(ref statusBarMain, ref adamUDP, ref Adam63XX.OrUdp(ref adamModbus, adamUDP), i_iCh, i_Adam6000Type, i_iInterval) { DoSignalBase = Adam63XX.OutputCoil(i_Adam6000Type); }
    }

    /// <summary>A DI or counter channel (200 + channel) of an ADAM-6300 module: the DI/counter page (FormDICounterSetting), its counter at
    /// the module table's rows, one coil a channel: "DI start/stop counter" (65), "DI clear Counter" (73), "DI counter value" (33), "DI frequency value" (45).
    /// A 6300 counter is its input in counter mode, so a counter node's tag, 200 + n, opens DI n.</summary>
    public class Form63XXDICounterSetting : FormDICounterSetting
    {
        public Form63XXDICounterSetting(ref StatusStrip statusBarMain, ref AdamSocket adamUDP, AdamSocket adamModbus, int i_iCh, Adam6000Type i_Adam6000Type, int i_iInterval) : base(ref statusBarMain, ref adamUDP, ref Adam63XX.OrUdp(ref adamModbus, adamUDP), i_iCh < 100 ? i_iCh : i_iCh - 200, i_Adam6000Type, i_iInterval)
        {
            CounterStartCoil = Adam63XX.TableAddress(i_Adam6000Type, true, "DI start/stop counter");
            CounterClearCoil = Adam63XX.TableAddress(i_Adam6000Type, true, "DI clear Counter");
            CounterCoilStep = 1;
            CounterValueReg = Adam63XX.TableAddress(i_Adam6000Type, false, "DI counter value");
            FrequencyValueReg = Adam63XX.TableAddress(i_Adam6000Type, false, "DI frequency value");
        }
    }
}
