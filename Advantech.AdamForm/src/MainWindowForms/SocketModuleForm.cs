using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;
using Advantech.Adam;

namespace Advantech.AdamForm
{
    /// <summary>
    /// Window of a module on Ethernet, read and set with Modbus/TCP through the main window's
    /// Modbus socket (the UDP socket serves the module information): analog inputs from input
    /// registers, analog outputs from holding registers, digital I/O from coils (inputs from the
    /// first coil, outputs set at the output coils), counters as two input registers a channel.
    /// </summary>
    public class SocketModuleForm : ModuleFormBase
    {
        protected AdamSocket adamUDP;
        protected AdamSocket adamModbus;
        protected TreeView m_tree;
        protected ArrayList m_adamList;
        protected int m_iIndex;
        protected ModuleIoKind m_kind;
        protected int m_iRegBase = 1;
        protected int m_iCoilBase = 1;
        protected int m_iCoilOutBase = 17;

        public SocketModuleForm()
        {
        }

        protected SocketModuleForm(StatusStrip statusBar, AdamSocket udp, AdamSocket modbus, object moduleType, ModuleIoKind kind, int chTotal, int interval)
            : base(statusBar, SerialModuleForm.ModelName(moduleType), interval)
        {
            adamUDP = udp;
            adamModbus = modbus;
            m_kind = kind;
            if (kind == ModuleIoKind.Info)
                chTotal = 0;
            SetChannels(ChannelNames(kind == ModuleIoKind.DigitalIO ? "Bit" : "Ch", chTotal), kind == ModuleIoKind.AnalogOutput || kind == ModuleIoKind.DigitalIO);
        }

        /// <summary>The scan interval kept in the last of the timeouts (connect, send, receive, scan).</summary>
        public static int ScanInterval(int[] timeouts)
        {
            return (timeouts != null && timeouts.Length > 3 && timeouts[3] > 0) ? timeouts[3] : 1000;
        }

        protected override string ReadInfo()
        {
            string fw, info = string.Empty;
            AdamSocket socket = adamUDP ?? adamModbus;
            if (socket != null)
            {
                info = "IP: " + socket.GetIP();
                if (socket.Configuration().GetFirmwareVer(out fw))
                    info += ", Firmware: " + fw;
            }
            return info;
        }

        protected override string[] ReadValues()
        {
            if (adamModbus == null || m_iChTotal == 0)
                return new string[0];
            int[] regs;
            bool[] coils;
            switch (m_kind)
            {
                case ModuleIoKind.AnalogInput:
                    if (!adamModbus.Modbus().ReadInputRegs(m_iRegBase, m_iChTotal, out regs) || regs == null)
                        return null;
                    return Array.ConvertAll(regs, r => r.ToString());
                case ModuleIoKind.AnalogOutput:
                    if (!adamModbus.Modbus().ReadHoldingRegs(m_iRegBase, m_iChTotal, out regs) || regs == null)
                        return null;
                    return Array.ConvertAll(regs, r => r.ToString());
                case ModuleIoKind.DigitalIO:
                    if (!adamModbus.Modbus().ReadCoilStatus(m_iCoilBase, m_iChTotal, out coils) || coils == null)
                        return null;
                    return Array.ConvertAll(coils, c => c ? "1" : "0");
                case ModuleIoKind.Counter:
                    if (!adamModbus.Modbus().ReadInputRegs(m_iRegBase, m_iChTotal * 2, out regs) || regs == null)
                        return null;
                    string[] values = new string[m_iChTotal];
                    for (int i = 0; i < m_iChTotal && 2 * i + 1 < regs.Length; i++)
                        values[i] = (((uint)regs[2 * i + 1] << 16) | (uint)(regs[2 * i] & 0xFFFF)).ToString();
                    return values;
            }
            return new string[0];
        }

        protected override bool WriteValue(int channel, string value)
        {
            if (adamModbus == null)
                return false;
            if (m_kind == ModuleIoKind.DigitalIO)
            {
                bool on;
                return SerialModuleForm.TryParseOnOff(value, out on) && adamModbus.Modbus().ForceSingleCoil(m_iCoilOutBase + channel, on ? 1 : 0);
            }
            int raw;
            if (m_kind == ModuleIoKind.AnalogOutput && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out raw))
                return adamModbus.Modbus().PresetSingleReg(m_iRegBase + channel, raw);
            return false;
        }
    }

    /// <summary>
    /// Window of one I/O slot of an ADAM-5000 system, on a serial port (ASCII "#AASi" commands or
    /// Modbus RTU) or on Ethernet (Modbus/TCP). A slot has 8 registers and 16 coils from
    /// slot x 8 + 1 and slot x 16 + 1.
    /// </summary>
    public class SlotModuleForm : SerialModuleForm
    {
        protected AdamSocket adamUDP;
        protected AdamSocket adamModbus;
        protected int m_iSlot;
        // Modules with outputs (analog or digital), by model number.
        private static readonly string[] s_outputModules = { "5024", "5028", "5045", "5046", "5050", "5055", "5056", "5060", "5068", "5069", "5081" };

        public SlotModuleForm()
        {
        }

        protected SlotModuleForm(StatusStrip statusBar, AdamCom com, int addr, int slot, object moduleType, ModuleIoKind kind, int chTotal, bool modbus, int interval)
            : base(statusBar, null, com, addr, moduleType, kind, chTotal, modbus, interval)
        {
            SetSlot(slot);
            ShowOutputRanges(moduleType);
            HideOutputsOfInputSlot();
        }

        protected SlotModuleForm(StatusStrip statusBar, AdamSocket udp, AdamSocket modbus, int slot, object moduleType, ModuleIoKind kind, int chTotal, int interval)
            : base(statusBar, null, null, 1, moduleType, kind, chTotal, true, interval)
        {
            adamUDP = udp;
            adamModbus = modbus;
            SetSlot(slot);
            ShowOutputRanges(moduleType);
            HideOutputsOfInputSlot();
        }

        private void SetSlot(int slot)
        {
            m_iSlot = slot;
            m_szSlotCmd = "S" + slot.ToString();
            m_iRegBase = slot * 8 + 1;
            m_iCoilBase = slot * 16 + 1;
            m_iCoilOutBase = slot * 16 + 1;
            lblTitle.Text = m_szModel + " (Slot " + slot.ToString() + ")";
        }

        /// <summary>Whether a slot module ("5056", "5017H") has outputs.</summary>
        public static bool HasOutputs(string model)
        {
            return Array.IndexOf(s_outputModules, model.Length > 4 ? model.Substring(0, 4) : model) >= 0;
        }

        /// <summary>A digital slot without outputs (a 5051, 16 inputs) offers no output editor.</summary>
        private void HideOutputsOfInputSlot()
        {
            if (m_kind == ModuleIoKind.DigitalIO && !HasOutputs(m_szModel.Substring(m_szModel.IndexOf('-') + 1)))
                SetChannels(ChannelNames("Bit", m_iChTotal), false);
        }

        /// <summary>An analog output slot (5024) offers each channel's output range.</summary>
        private void ShowOutputRanges(object moduleType)
        {
            if (m_kind != ModuleIoKind.AnalogOutput || !(moduleType is Adam5000Type))
                return;
            Adam5000Type type = (Adam5000Type)moduleType;
            ShowRanges(m_iChTotal, AnalogOutput.GetRangeTotal(type), i => AnalogOutput.GetRangeCode(type, i), 196);
        }

        /// <summary>An analog output slot's channel range, through the module's UDP socket or serial port.</summary>
        private AnalogOutput Outputs
        {
            get { return adamUDP != null ? adamUDP.AnalogOutput() : adamCom.AnalogOutput(m_iAddr); }
        }

        protected override bool ReadRange(int channel, out byte code)
        {
            return Outputs.GetConfiguration(m_iSlot, channel, out code);
        }

        protected override bool WriteRange(int channel, byte code)
        {
            return Outputs.SetConfiguration(m_iSlot, channel, code);
        }

        protected override string ReadInfo()
        {
            if (adamModbus == null)
                return base.ReadInfo();
            string fw, info = "IP: " + adamModbus.GetIP() + ", Slot: " + m_iSlot.ToString();
            if (adamUDP != null && adamUDP.Configuration().GetFirmwareVer(out fw))
                info += ", Firmware: " + fw;
            return info;
        }

        protected override string[] ReadValues()
        {
            if (adamModbus == null)
                return base.ReadValues();
            int[] regs;
            bool[] coils;
            switch (m_kind)
            {
                case ModuleIoKind.DigitalIO:
                    if (!adamModbus.Modbus().ReadCoilStatus(m_iCoilBase, m_iChTotal, out coils) || coils == null)
                        return null;
                    return Array.ConvertAll(coils, c => c ? "1" : "0");
                case ModuleIoKind.Counter:
                    if (!adamModbus.Modbus().ReadHoldingRegs(m_iRegBase, m_iChTotal * 2, out regs) || regs == null)
                        return null;
                    string[] values = new string[m_iChTotal];
                    for (int i = 0; i < m_iChTotal && 2 * i + 1 < regs.Length; i++)
                        values[i] = (((uint)regs[2 * i + 1] << 16) | (uint)(regs[2 * i] & 0xFFFF)).ToString();
                    return values;
                case ModuleIoKind.AnalogInput:
                case ModuleIoKind.AnalogOutput:
                    if (!adamModbus.Modbus().ReadHoldingRegs(m_iRegBase, m_iChTotal, out regs) || regs == null)
                        return null;
                    return Array.ConvertAll(regs, r => r.ToString());
            }
            return new string[0];
        }

        protected override bool WriteValue(int channel, string value)
        {
            if (adamModbus == null)
                return base.WriteValue(channel, value);
            if (m_kind == ModuleIoKind.DigitalIO)
            {
                bool on;
                return SerialModuleForm.TryParseOnOff(value, out on) && adamModbus.Modbus().ForceSingleCoil(m_iCoilOutBase + channel, on ? 1 : 0);
            }
            int raw;
            if (m_kind == ModuleIoKind.AnalogOutput && int.TryParse(value, out raw))
                return adamModbus.Modbus().PresetSingleReg(m_iRegBase + channel, raw);
            return false;
        }
    }
}
