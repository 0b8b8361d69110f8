// Stand-in for an I/O module: the logic monitor "$AAVP" of a 6000/6200 module or a 5000/TCP, from
// the GCL rules kept by "#AAVRnn" (Module6000.cs) while the logic runs ("#AAVD66"):
//   ">AA" + the rule count (one byte, 16) + for each rule its status byte and a change count byte
//   (the count goes up each time the status changes). The status bits, high bit first: inputs 1-3
//   hold, condition met, outputs 1-3 act, next rule ("To Rule" condition met). A rule is enabled
//   when its time unit (bytes 0-1) is not 0; input j's type is byte 3 + j (1 DI, 8 DO, 4 AI raw
//   value, 2 DI counter, 10 counter; others never hold) and its channel byte 6 + j (a 5000/TCP's
//   slot byte 93 + j); a digital input holds when on (a DI as reported), or off with post operation 5 (= False); a
//   value is compared with the detail's value (bytes 26-29 of detail j at 24 + 23 j) by its post
//   operation (byte 25: 1 >=, 2 <=, 3 =, 4 not =, 5 = 0); the logic (byte 9: 0 AND, 1 OR, 4 NAND,
//   5 NOR) of the inputs used is the condition, and the outputs used (bytes 15-17 not 0) act when it
//   is met. Stopped (any other logic status) every status and count reads 0.
using System;
using System.Linq;

namespace AdamDeviceSim
{
    partial class Module
    {
        private const byte LogicRun = 0x66;
        private readonly byte[] m_gclStatus = new byte[16], m_gclChanges = new byte[16];

        /// <summary>The "$AAVP" answer: each rule's status and change count while the logic runs.</summary>
        private string LogicProgress(string aa)
        {
            char[] rules = new char[32];
            for (int i = 0; i < 16; i++)
            {
                string kept;
                byte status = 0;
                if (m_logicStatus == LogicRun && m_gclRules.TryGetValue(i, out kept))
                    status = RuleStatus(Enumerable.Range(0, kept.Length / 2).Select(k => Convert.ToByte(kept.Substring(2 * k, 2), 16)).ToArray());
                if (m_logicStatus != LogicRun)
                    m_gclChanges[i] = 0;
                else if (status != m_gclStatus[i])
                    m_gclChanges[i]++;
                m_gclStatus[i] = status;
                rules[2 * i] = (char)status;
                rules[2 * i + 1] = (char)m_gclChanges[i];
            }
            return ">" + aa + (char)16 + new string(rules);
        }

        /// <summary>A rule's status byte from the module's inputs now.</summary>
        private byte RuleStatus(byte[] rule)
        {
            if ((rule[0] << 8 | rule[1]) == 0)
                return 0;
            int status = 0, used = 0, held = 0;
            for (int j = 0; j < 3; j++)
            {
                if (rule[3 + j] == 0)
                    continue;
                used++;
                if (InputHolds(rule[3 + j], rule[6 + j], rule.Length > 93 ? rule[93 + j] : 0, rule[24 + 23 * j + 1],
                               (uint)(rule[26 + 23 * j] << 24 | rule[27 + 23 * j] << 16 | rule[28 + 23 * j] << 8 | rule[29 + 23 * j])))
                {
                    held++;
                    status |= 0x80 >> j;
                }
            }
            bool met = (rule[9] & 1) == 0 ? held == used : held > 0;   // AND / NAND, OR / NOR
            if (rule[9] >= 4)
                met = !met;
            if (used == 0 || !met)
                return (byte)status;
            status |= 0x10;
            for (int k = 0; k < 3; k++)
                if (rule[15 + k] != 0)
                    status |= 0x08 >> k;
            return (byte)(rule[10] == 5 ? status | 0x01 : status);
        }

        /// <summary>Whether a rule's input holds: a digital one on (off with post operation 5), a value by its comparison.</summary>
        private bool InputHolds(byte type, int channel, int slot, byte operation, uint value)
        {
            bool fiveK = Model.Number == 5000;
            long now;
            switch (type)
            {
                case 1: return ReportedBit(fiveK ? slot * 16 + channel : channel) != (operation == 5);   // InvertMask.cs
                case 8: return Bits[fiveK ? slot * 16 + channel : DoStart + channel] != (operation == 5);
                case 4: now = Regs[fiveK ? slot * 8 + channel : channel]; break;
                case 2: case 10: now = (uint)(Regs[2 * channel + 1] << 16 | Regs[2 * channel]); break;
                default: return false;
            }
            switch (operation)
            {
                case 1: return now >= value;
                case 2: return now <= value;
                case 3: return now == value;
                case 4: return now != value;
                case 5: return now == 0;
            }
            return now >= value;   // the editor's default comparison
        }
    }
}
