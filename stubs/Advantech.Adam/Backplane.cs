// Stand-in for the I/O backplane driver of a controller that runs the utility itself (ADAM-5550,
// APAX-5000 local system), which no PC here has. As ADAM_COM<n> names the device of a COM port,
// the environment variable ADAM_BACKPLANE names the controller this machine plays: "5550" (an
// ADAM-5550 with an ADAM-5017, 5024, 5050 and 5056 in slots 0-3; "5550:5017H,5024,5050,5018P" puts
// those modules in its slots) or "APAX" (an APAX-5000 system with an APAX-5017, 5028, 5040 and 5046); unset, the machine has no backplane and opening it
// fails. Each slot holds its module's channel values (analog in engineering units, an input inside
// its channel's range, digital 0/1; the analog outputs of the 5024 and 5028 in 0~10 V); a value or
// input range written to a channel is kept for the rest of the run. A 5081 has its four digital
// outputs as channels 0-3 (its DO pages' channels), then its eight counters: counter n counts a steady
// (n + 1) Hz signal from the backplane's opening, brought up to date at each read of the slot.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Advantech.Adam
{
    public class Backplane
    {
        /// <summary>Version of the driver library: 1.47.</summary>
        public const uint Version = 0x147;

        private static readonly Dictionary<string, Backplane> s_systems = new Dictionary<string, Backplane>();

        public readonly string[] Slots;
        private readonly float[][] m_values;
        private readonly Dictionary<int, byte> m_ranges = new Dictionary<int, byte>();   // by slot x 100 + channel
        // Channels of the ADAM-5000 modules an ADAM_BACKPLANE slot list may name.
        private static readonly Dictionary<string, int> s_channels = new Dictionary<string, int>
        {
            { "5017", 8 }, { "5017H", 8 }, { "5017UH", 8 }, { "5018", 7 }, { "5018P", 7 }, { "5024", 4 }, { "5050", 16 }, { "5051", 16 }, { "5056", 16 }, { "5081", 12 },
        };
        private DateTime m_countedAt = DateTime.UtcNow;   // a 5081's counters: pulses up to then are in their values

        private Backplane(string[] slots, int[] channels)
        {
            Slots = slots;
            m_values = new float[slots.Length][];
            for (int s = 0; s < slots.Length; s++)
            {
                bool analogIn = slots[s].StartsWith("501"), digitalIn = slots[s] == "5040" || slots[s] == "5050";
                m_values[s] = Enumerable.Range(0, channels[s]).Select(c => digitalIn ? (c + 1) % 2 : 0f).ToArray();
                for (int c = 0; analogIn && c < channels[s]; c++)
                    m_values[s][c] = InputValue(s, c);
            }
        }

        /// <summary>An analog input's value inside its channel's range: channel c of n at (c + 1) / (n + 1) of it.</summary>
        private float InputValue(int slot, int channel)
        {
            byte code;
            float high, low;
            GetInputRange(slot, channel, out code);
            AnalogInput.GetRangeHighLow(code, out high, out low);
            return low + (high - low) * (channel + 1) / (m_values[slot].Length + 1);
        }

        /// <summary>The backplane of the controller of the given type that ADAM_BACKPLANE names, or null.</summary>
        public static Backplane Open(AdamType type)
        {
            string setting = (Environment.GetEnvironmentVariable("ADAM_BACKPLANE") ?? string.Empty).ToUpperInvariant();
            bool apax = type == AdamType.Apax5000;
            string[] slots = setting.Split(':').Skip(1).SelectMany(list => list.Split(',')).ToArray();
            if (setting.Split(':')[0] != (apax ? "APAX" : "5550") || (!apax && type != AdamType.Adam5550 && type != AdamType.AdamPCI5550))
                return null;
            lock (s_systems)
            {
                Backplane system;
                if (!s_systems.TryGetValue(setting, out system))
                    s_systems[setting] = system = apax
                        ? new Backplane(new[] { "5017", "5028", "5040", "5046" }, new[] { 12, 8, 24, 24 })
                        : slots.Length > 0 ? new Backplane(slots, slots.Select(m => s_channels.ContainsKey(m) ? s_channels[m] : 0).ToArray())
                        : new Backplane(new[] { "5017", "5024", "5050", "5056" }, new[] { 8, 4, 16, 16 });
                return system;
            }
        }

        public float[] GetValues(int slot)
        {
            lock (this)
            {
                double seconds = (DateTime.UtcNow - m_countedAt).TotalSeconds;
                m_countedAt = DateTime.UtcNow;
                for (int s = 0; s < Slots.Length; s++)
                    for (int n = 0; Slots[s] == "5081" && n < 8; n++)
                        m_values[s][4 + n] += (float)(seconds * (n + 1));
                return slot >= 0 && slot < Slots.Length ? m_values[slot].Select((v, c) => Slots[slot] == "5081" && c >= 4 ? (float)Math.Floor(v) : v).ToArray() : null;
            }
        }

        /// <summary>The range of an analog output channel (0~10 V); false for any other channel.</summary>
        public bool GetRange(int slot, int channel, out float low, out float high)
        {
            low = 0f;
            high = 10f;
            return slot >= 0 && slot < Slots.Length && (Slots[slot] == "5024" || Slots[slot] == "5028") && channel >= 0 && channel < m_values[slot].Length;
        }

        /// <summary>The range code of an analog input channel (as set, else 1: +/- 10 V, on a 5018 or 5018P its
        /// first thermocouple range); false for any other channel.</summary>
        public bool GetInputRange(int slot, int channel, out byte code)
        {
            lock (this)
            {
                if (!m_ranges.TryGetValue(slot * 100 + channel, out code))
                    code = slot >= 0 && slot < Slots.Length && Slots[slot].StartsWith("5018") ? AnalogInput.GetRangeCode(Adam5000Type.Adam5018, 2) : (byte)1;
                return slot >= 0 && slot < Slots.Length && Slots[slot].StartsWith("501") && channel >= 0 && channel < m_values[slot].Length;
            }
        }

        public bool SetInputRange(int slot, int channel, byte code)
        {
            byte old;
            lock (this)
            {
                if (!GetInputRange(slot, channel, out old))
                    return false;
                m_ranges[slot * 100 + channel] = code;
                m_values[slot][channel] = InputValue(slot, channel);
                return true;
            }
        }

        public bool SetValue(int slot, int channel, float value)
        {
            lock (this)
            {
                if (slot < 0 || slot >= Slots.Length || channel < 0 || channel >= m_values[slot].Length)
                    return false;
                m_values[slot][channel] = value;
                return true;
            }
        }
    }
}
