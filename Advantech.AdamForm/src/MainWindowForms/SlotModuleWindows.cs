/*
 * Defines slot and channel windows as thin subclasses of the shared module forms. Each constructor
 * picks the transport (a serial AdamCom with an address, or UDP and Modbus sockets), the I/O kind
 * and the channel count, and the base class does the rest. Alarm windows select their single
 * channel and show its alarm. Some classes override ReadValues, WriteValue or ReadInfo to get data
 * elsewhere: per-channel UDP values, the module average, the local controller, or slot
 * information. Ethernet constructors derive their scan interval from the timeouts through ScanOf.
 */
using System.Collections;
using System.Globalization;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.ApaxForm;

namespace Advantech.AdamForm
{
    // ADAM-5000 I/O slots, on a serial port (AdamCom) or on Ethernet (ADAM-5000/TCP sockets).
    public class FormAdam5024 : SlotModuleForm
    {
        /// <summary>
        /// Serial: four analog output channels; i_bModbus chooses the protocol the base uses.
        /// </summary>
        public FormAdam5024(ref StatusStrip statusBarMain, ref AdamCom adamCom, int i_iAddr, int i_iSlot, Adam5000Type i_Adam5000Type, int i_iInterval, bool i_bModbus) : base(statusBarMain, adamCom, i_iAddr, i_iSlot, i_Adam5000Type, ModuleIoKind.AnalogOutput, 4, i_bModbus, i_iInterval) { }
        /// <summary>
        /// Ethernet: no address or interval argument; the scan interval is derived from the
        /// timeouts.
        /// </summary>
        public FormAdam5024(ref StatusStrip statusBarMain, ref AdamSocket adamUDP, ref AdamSocket adamModbus, int i_iSlot, Adam5000Type i_Adam5000Type, int[] i_iTimeout) : base(statusBarMain, adamUDP, adamModbus, i_iSlot, i_Adam5000Type, ModuleIoKind.AnalogOutput, 4, ScanOf(i_iTimeout)) { }
        /// <summary>
        /// Shared by the other slot windows' Ethernet constructors.
        /// </summary>
        internal static int ScanOf(int[] timeouts) { return SocketModuleForm.ScanInterval(timeouts); }
    }

    public class FormAdam50XXDIO : SlotModuleForm
    {
        /// <summary>
        /// Sixteen digital I/O channels.
        /// </summary>
        public FormAdam50XXDIO(ref StatusStrip statusBarMain, ref AdamCom adamCom, int i_iAddr, int i_iSlot, Adam5000Type i_Adam5000Type, int i_iInterval, bool i_bModbus) : base(statusBarMain, adamCom, i_iAddr, i_iSlot, i_Adam5000Type, ModuleIoKind.DigitalIO, 16, i_bModbus, i_iInterval) { }
        public FormAdam50XXDIO(ref StatusStrip statusBarMain, ref AdamSocket adamUDP, ref AdamSocket adamModbus, int i_iSlot, Adam5000Type i_Adam5000Type, int[] i_iTimeout) : base(statusBarMain, adamUDP, adamModbus, i_iSlot, i_Adam5000Type, ModuleIoKind.DigitalIO, 16, FormAdam5024.ScanOf(i_iTimeout)) { }
    }

    public class FormAdam5080 : SlotModuleForm
    {
        /// <summary>
        /// Four counter channels; FormAdam5081 below is built the same way.
        /// </summary>
        public FormAdam5080(ref StatusStrip statusBarMain, ref AdamCom adamCom, int i_iAddr, int i_iSlot, Adam5000Type i_Adam5000Type, int i_iInterval, bool i_bModbus) : base(statusBarMain, adamCom, i_iAddr, i_iSlot, i_Adam5000Type, ModuleIoKind.Counter, 4, i_bModbus, i_iInterval) { }
        public FormAdam5080(ref StatusStrip statusBarMain, ref AdamSocket adamUDP, ref AdamSocket adamModbus, int i_iSlot, Adam5000Type i_Adam5000Type, int[] i_iTimeout) : base(statusBarMain, adamUDP, adamModbus, i_iSlot, i_Adam5000Type, ModuleIoKind.Counter, 4, FormAdam5024.ScanOf(i_iTimeout)) { }
    }

    public class FormAdam5081 : SlotModuleForm
    {
        public FormAdam5081(ref StatusStrip statusBarMain, ref AdamCom adamCom, int i_iAddr, int i_iSlot, Adam5000Type i_Adam5000Type, int i_iInterval, bool i_bModbus) : base(statusBarMain, adamCom, i_iAddr, i_iSlot, i_Adam5000Type, ModuleIoKind.Counter, 4, i_bModbus, i_iInterval) { }
        public FormAdam5081(ref StatusStrip statusBarMain, ref AdamSocket adamUDP, ref AdamSocket adamModbus, int i_iSlot, Adam5000Type i_Adam5000Type, int[] i_iTimeout) : base(statusBarMain, adamUDP, adamModbus, i_iSlot, i_Adam5000Type, ModuleIoKind.Counter, 4, FormAdam5024.ScanOf(i_iTimeout)) { }
    }

    public class Form5069 : SlotModuleForm
    {
        /// <summary>
        /// Serial only, eight digital I/O channels, ASCII unless i_bModbus is given.
        /// </summary>
        public Form5069(ref StatusStrip statusBarMain, ref AdamCom adamCom, int i_iAddr, int i_iSlot, Adam5000Type i_Adam5000Type, int i_iInterval, bool i_bModbus = false) : base(statusBarMain, adamCom, i_iAddr, i_iSlot, i_Adam5000Type, ModuleIoKind.DigitalIO, 8, i_bModbus, i_iInterval) { }
    }

    /// <summary>One analog channel of a slot (ADAM-5000) or of an Ethernet module: its value (in its
    /// unit) and its alarm (slot 0 on an Ethernet module). An Ethernet module's Average node (tag 8)
    /// shows the module's average instead, which has no alarm.</summary>
    public class FormAlarmSetting : SlotModuleForm
    {
        /// <summary>The Average node's tag; the module keeps the average's range as this channel's and
        /// its value in the input register after the eight channels (9), as its window reads them.</summary>
        private const int AverageTag = 8;
        /// <summary>
        /// Set only by the Ethernet constructors; the serial one leaves it 0 because its values
        /// come from the base.
        /// </summary>
        private int m_iCh;
        /// <summary>
        /// Set only by the ADAM-6000 constructor and used by ReadAverage.
        /// </summary>
        private Adam6000Type m_Adam6000Type;

        public FormAlarmSetting(ref StatusStrip statusBarMain, ref AdamCom adamCom, int i_iAddr, int i_iSlot, int i_iCh, Adam5000Type i_Adam5000Type, int i_iInterval) : base(statusBarMain, adamCom, i_iAddr, i_iSlot, i_Adam5000Type, ModuleIoKind.AnalogInput, 1, false, i_iInterval) { SelectChannel(i_iCh); ShowAlarm(adamCom.Alarm(i_iAddr), i_iSlot, i_iCh); }
        public FormAlarmSetting(ref StatusStrip statusBarMain, ref AdamSocket adamUDP, ref AdamSocket adamModbus, int i_iSlot, int i_iCh, Adam5000Type i_Adam5000Type, int i_iInterval) : base(statusBarMain, adamUDP, adamModbus, i_iSlot, i_Adam5000Type, ModuleIoKind.AnalogInput, 1, i_iInterval) { m_iCh = i_iCh; SelectChannel(i_iCh); ShowAlarm(adamUDP.Alarm(), i_iSlot, i_iCh); }
        /// <summary>
        /// A single Ethernet module has no slots, so slot 0 is passed.
        /// </summary>
        public FormAlarmSetting(ref StatusStrip statusBarMain, ref AdamSocket adamUDP, ref AdamSocket adamModbus, int i_iCh, Adam6000Type i_Adam6000Type, int i_iInterval) : base(statusBarMain, adamUDP, adamModbus, 0, i_Adam6000Type, ModuleIoKind.AnalogInput, 1, i_iInterval)
        {
            m_iCh = i_iCh;
            m_Adam6000Type = i_Adam6000Type;
            SelectChannel(i_iCh);
            // ShowAlarm is skipped for the Average node; ReadValues tells that node apart by
            // alarmPanel being null.
            if (i_iCh == AverageTag)
                listViewChannel.Items[0].Text = "Average";
            else
                ShowAlarm(adamUDP.Alarm(), 0, i_iCh);
            lblTitle.Text = m_szModel;
        }

        /// <summary>On Ethernet the channel's value in its unit, as the module gives the slot's (or module's) values.</summary>
        protected override string[] ReadValues()
        {
            float[] values;
            // Serial windows keep the base class's reading.
            if (adamUDP == null)
                return base.ReadValues();
            if (alarmPanel == null)   // the Average node
                return ReadAverage();
            // Asks for m_iCh + 1 values so that index m_iCh exists; for example, channel 3
            // requests 4. Any failure gives null.
            if (!adamUDP.AnalogInput().GetValues(m_iSlot, m_iCh + 1, out values) || values == null || values.Length <= m_iCh)
                return null;
            // Always three decimals, for example 1.23456 gives "1.235".
            return new string[] { values[m_iCh].ToString("0.000", CultureInfo.InvariantCulture) };
        }

        /// <summary>The module's average in the average's range and unit, "*****" while no channel is averaged.</summary>
        private string[] ReadAverage()
        {
            byte range;
            bool[] averaged;
            int[] regs;
            // Reads the average's range and the averaging flags for every channel of the model;
            // any failure gives null.
            if (!adamUDP.AnalogInput().GetInputRange(AverageTag, out range) || !adamUDP.AnalogInput().GetAverageChannelEnabled(AnalogInput.GetChannelTotal(m_Adam6000Type), out averaged) || averaged == null)
                return null;
            // When no channel is averaged the register is not read at all.
            if (System.Array.IndexOf(averaged, true) < 0)
                return new string[] { "*****" };
            // Reads one input register at AverageTag + 1, that is 9.
            if (!adamModbus.Modbus().ReadInputRegs(AverageTag + 1, 1, out regs) || regs == null || regs.Length == 0)
                return null;
            // The raw register is scaled by the average's range before formatting.
            float value = AnalogInput.GetScaledValue(m_Adam6000Type, range, regs[0]);
            return new string[] { value.ToString(AnalogInput.GetFloatFormat(m_Adam6000Type, range), CultureInfo.InvariantCulture) + " " + AnalogInput.GetUnitName(m_Adam6000Type, range) };
        }
    }

    /// <summary>One digital output channel of a slot (tags 100.. are passed as channel - 100), with
    /// the alarm of the channel of that number, or of a slot of the local controller (AdamControl).</summary>
    public class FormDOAlarmSetting : SlotModuleForm
    {
        /// <summary>
        /// Non-null only through the local-controller constructor, where it redirects ReadInfo,
        /// ReadValues and WriteValue.
        /// </summary>
        private AdamControl adamCtl;
        private int m_iCh;

        public FormDOAlarmSetting(ref StatusStrip statusBarMain, ref AdamCom adamCom, int i_iAddr, int i_iSlot, int i_iCh, Adam5000Type i_Adam5000Type, int i_iInterval) : base(statusBarMain, adamCom, i_iAddr, i_iSlot, i_Adam5000Type, ModuleIoKind.DigitalIO, 1, false, i_iInterval) { SelectChannel(i_iCh); ShowAlarm(adamCom.Alarm(i_iAddr), i_iSlot, i_iCh); }
        public FormDOAlarmSetting(ref StatusStrip statusBarMain, ref AdamSocket adamUDP, ref AdamSocket adamModbus, int i_iSlot, int i_iCh, Adam5000Type i_Adam5000Type, int i_iInterval) : base(statusBarMain, adamUDP, adamModbus, i_iSlot, i_Adam5000Type, ModuleIoKind.DigitalIO, 1, i_iInterval) { SelectChannel(i_iCh); ShowAlarm(adamUDP.Alarm(), i_iSlot, i_iCh); }
        /// <summary>
        /// The base gets no sockets; the slot and channel are kept for the controller calls.
        /// </summary>
        public FormDOAlarmSetting(ref StatusStrip statusBarMain, ref AdamControl adamControl, int i_iSlot, int i_iCh, Adam5000Type i_AdamType, int i_iInterval) : base(statusBarMain, null, null, i_iSlot, i_AdamType, ModuleIoKind.DigitalIO, 1, i_iInterval) { adamCtl = adamControl; m_iCh = i_iCh; SelectChannel(i_iCh); }

        protected override string ReadInfo()
        {
            // For example, slot 2 gives "Local system, Slot: 2".
            return adamCtl != null ? "Local system, Slot: " + m_iSlot.ToString() : base.ReadInfo();
        }

        protected override string[] ReadValues()
        {
            float[] values;
            if (adamCtl == null)
                return base.ReadValues();
            if (!adamCtl.GetValues(m_iSlot, out values) || values == null || values.Length <= m_iCh)
                return null;
            // Any nonzero value shows as "1", for example 0.5.
            return new string[] { values[m_iCh] != 0f ? "1" : "0" };
        }

        protected override bool WriteValue(int channel, string value)
        {
            bool on;
            if (adamCtl == null)
                return base.WriteValue(channel, value);
            // Writes the window's own channel m_iCh as 1f or 0f; text that does not parse returns
            // false without writing.
            return TryParseOnOff(value, out on) && adamCtl.SetValue(m_iSlot, m_iCh, on ? 1f : 0f);
        }
    }

    /// <summary>One analog channel of an ADAM-4100 module (ASCII "#AAn") with its alarm.</summary>
    public class FormAdam41XXAlarmSetting : SerialModuleForm
    {
        /// <summary>
        /// Serial ASCII only; the alarm is shown for slot 0.
        /// </summary>
        public FormAdam41XXAlarmSetting(ref StatusStrip statusBarMain, ref AdamCom adamCom, int i_iAddr, int i_iCh, Adam4000Type i_Adam4000Type, int i_iInterval, string i_szModbusXml) : base(statusBarMain, null, adamCom, i_iAddr, i_Adam4000Type, ModuleIoKind.AnalogInput, 1, false, i_iInterval) { SelectChannel(i_iCh); ShowAlarm(adamCom.Alarm(i_iAddr), 0, i_iCh); }
    }

    /// <summary>The ADAM-5000 system (main unit) on a serial port: its slots and the modules in them.</summary>
    public class FormAdam5000 : SerialModuleForm
    {
        /// <summary>
        /// Null until GetSlotInfo first succeeds, then cached for the life of the window.
        /// </summary>
        private string[] m_szSlots;

        /// <summary>
        /// Lists slots rather than I/O: kind Info, no channels, and a fixed 5000 interval.
        /// </summary>
        public FormAdam5000(ref StatusStrip statusBarMain, ref AdamCom adamCom, int i_iAddr, Adam5000Type i_Adam5000Type, bool i_bModbus) : base(statusBarMain, null, adamCom, i_iAddr, i_Adam5000Type, ModuleIoKind.Info, 0, i_bModbus, 5000)
        {
            listViewChannel.Columns[0].Text = "Slot";
            listViewChannel.Columns[1].Text = "Module";
        }

        protected override string[] ReadValues()
        {
            // Retried on each read until it succeeds; after that the cached slots are returned and
            // the rows are built only once.
            if (m_szSlots == null && adamCom.Configuration(m_iAddr).GetSlotInfo(out m_szSlots) && m_szSlots != null)
                SetChannels(ChannelNames("Slot ", m_szSlots.Length), false);
            return m_szSlots;
        }
    }
}
