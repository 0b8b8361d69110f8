// Stand-in for the module communication library: the I/O tables behind the static helpers of
// AnalogInput, AnalogOutput, DigitalInput, DigitalOutput and Counter: the range codes this
// stand-in uses (a module stand-in reports the same codes) and the channels of each model, as
// the program's own model descriptions give them (UtClass.GetAdam6000TypeDescription, FormOpcUa).
using System.Collections.Generic;

namespace Advantech.Adam
{
    /// <summary>Analog output range codes of the ADAM-6024 (as in the table below).</summary>
    public enum Adam6024_OutputRange : byte
    {
        V0_20mA = 20,
        V4_20mA = 21,
    }

    /// <summary>Analog output range codes of the ADAM-6022.</summary>
    public enum Adam6022_OutputRange : byte
    {
        AO_020mA = 20,
        AO_420mA = 21,
    }

    /// <summary>Analog output range codes as the 5000/TCP logic rules carry them.</summary>
    public enum A_AnalogOutputRange : byte
    {
        O_0_20mA = 20,
        O_4_20mA = 21,
    }

    internal class IoRange
    {
        public readonly ushort Code;
        public readonly string Name, Unit, Format;
        public readonly float Low, High;

        public IoRange(ushort code, string name, string unit, float low, float high, string format)
        {
            Code = code;
            Name = name;
            Unit = unit;
            Low = low;
            High = high;
            Format = format;
        }

        /// <summary>Raw counts 0..fullScale spread linearly over Low..High.</summary>
        public float Scale(long raw, long fullScale)
        {
            return Low + (High - Low) * raw / fullScale;
        }
    }

    internal class IoModel
    {
        public int Ai, Ao, Di, Do, Relay, Counter, CounterStart;
        public ushort[] AiRanges = new ushort[0], AoRanges = new ushort[0];
    }

    internal static class IoTables
    {
        // Analog input ranges (codes 1-19) and analog output ranges (codes 20-29).
        private static readonly IoRange[] s_ranges =
        {
            new IoRange(1, "+/- 10 V", "V", -10f, 10f, "0.000"),
            new IoRange(2, "+/- 5 V", "V", -5f, 5f, "0.000"),
            new IoRange(3, "+/- 1 V", "V", -1f, 1f, "0.0000"),
            new IoRange(4, "+/- 500 mV", "mV", -500f, 500f, "0.0"),
            new IoRange(5, "+/- 150 mV", "mV", -150f, 150f, "0.0"),
            new IoRange(6, "0~20 mA", "mA", 0f, 20f, "0.000"),
            new IoRange(7, "4~20 mA", "mA", 4f, 20f, "0.000"),
            new IoRange(8, "+/- 20 mA", "mA", -20f, 20f, "0.000"),
            new IoRange(9, "0~10 V", "V", 0f, 10f, "0.000"),
            new IoRange(10, "Thermocouple J 0~760 C", "C", 0f, 760f, "0.0"),
            new IoRange(11, "Thermocouple K 0~1370 C", "C", 0f, 1370f, "0.0"),
            new IoRange(12, "Thermocouple T -100~400 C", "C", -100f, 400f, "0.0"),
            new IoRange(13, "Pt100 -50~150 C", "C", -50f, 150f, "0.00"),
            new IoRange(14, "Pt100 0~100 C", "C", 0f, 100f, "0.00"),
            new IoRange(20, "0~20 mA", "mA", 0f, 20f, "0.000"),
            new IoRange(21, "4~20 mA", "mA", 4f, 20f, "0.000"),
            new IoRange(22, "0~10 V", "V", 0f, 10f, "0.000"),
            new IoRange(23, "+/- 10 V", "V", -10f, 10f, "0.000"),
            // The 217PN's codes, inputs and outputs alike (its AioRangeType).
            new IoRange(323, "+/- 10 V", "V", -10f, 10f, "0.000"),
            new IoRange(328, "0~10 V", "V", 0f, 10f, "0.000"),
            new IoRange(336, "1~5 V", "V", 1f, 5f, "0.000"),
            new IoRange(384, "4~20 mA", "mA", 4f, 20f, "0.000"),
            new IoRange(385, "+/- 20 mA", "mA", -20f, 20f, "0.000"),
            new IoRange(386, "0~20 mA", "mA", 0f, 20f, "0.000"),
        };

        private static readonly ushort[] s_voltCurrent = { 1, 2, 3, 4, 5, 6, 7, 8, 9 };
        private static readonly ushort[] s_thermocouple = { 4, 5, 10, 11, 12 };
        private static readonly ushort[] s_rtd = { 13, 14 };
        private static readonly ushort[] s_current = { 6, 7, 8 };
        private static readonly ushort[] s_aoAll = { 20, 21, 22, 23 };

        private static IoModel M(int ai, ushort[] aiRanges, int ao, int di, int dout, int relay = 0, int counter = -1, int counterStart = 0)
        {
            return new IoModel
            {
                Ai = ai, AiRanges = aiRanges ?? new ushort[0], Ao = ao, AoRanges = ao > 0 ? s_aoAll : new ushort[0],
                Di = di, Do = dout, Relay = relay, Counter = counter < 0 ? di : counter, CounterStart = counterStart,
            };
        }

        // The 6050/6052/6055/6060/6066 count on their digital inputs (DI counter mode); only the 6051 has
        // counter channels of their own. A 6300 has the six counters of its Modbus table (Adam63XXModbusTable: coils 65, 73,
        // registers 33); the I/O board's rows come only with advanced DIO firmware (a 6350's I/O firmware 2.01 B003).
        private static readonly Dictionary<int, IoModel> s_6000 = new Dictionary<int, IoModel>
        {
            { 6015, M(7, s_rtd, 0, 0, 0) },
            { 6017, M(8, s_voltCurrent, 0, 0, 2) },
            { 6018, M(8, s_thermocouple, 0, 0, 8) },
            { 16018, M(8, s_thermocouple, 0, 0, 0) },
            { 6022, M(6, s_voltCurrent, 2, 2, 2) },
            { 6024, M(6, s_voltCurrent, 2, 2, 2) },
            { 16024, M(6, s_voltCurrent, 2, 2, 2) },
            { 6050, M(0, null, 0, 12, 6, 0, 0) },
            { 26050, M(0, null, 0, 12, 6, 0, 0) },
            { 6051, M(0, null, 0, 14, 2, 0, 2, 12) },
            { 26051, M(0, null, 0, 14, 2, 0, 2, 12) },
            { 6052, M(0, null, 0, 8, 8, 0, 0) },
            { 6055, M(0, null, 0, 18, 0, 0, 0) },
            { 6060, M(0, null, 0, 6, 6, 6, 0) },
            { 26060, M(0, null, 0, 6, 6, 6, 0) },
            { 6066, M(0, null, 0, 6, 6, 6, 0) },
            { 6217, M(8, s_current, 0, 0, 0) },
            { 6218, M(6, s_thermocouple, 0, 0, 0) },
            { 6224, M(0, null, 4, 4, 0) },
            { 6250, M(0, null, 0, 8, 7) },
            { 6251, M(0, null, 0, 16, 0) },
            { 6256, M(0, null, 0, 0, 16) },
            { 6260, M(0, null, 0, 0, 6, 6) },
            { 6265, M(0, null, 0, 6, 6, 6) },
            { 6266, M(0, null, 0, 4, 4, 4) },
            { 16266, M(0, null, 0, 6, 6, 6) },   // the 6266P (AMAT-6266): its window lays it out as the AMAT-6265
            { 16268, M(0, null, 0, 18, 18, 18) },
            { 2501, M(0, null, 0, 9, 0) },
            { 6315, M(8, s_voltCurrent, 0, 6, 8) },
            { 6317, M(8, s_voltCurrent, 0, 11, 10, 0, 6) },
            { 6350, M(0, null, 0, 18, 18, 0, 6) },
            { 16360, M(0, null, 0, 14, 14, 8, 6) },
            { 6366, M(0, null, 0, 18, 12, 6, 6) },
        };

        // Slot modules of the 5000 series, by the model number in the type's name.
        private static readonly Dictionary<int, IoModel> s_5000 = new Dictionary<int, IoModel>
        {
            { 5013, M(3, s_rtd, 0, 0, 0) },
            { 5017, M(8, s_voltCurrent, 0, 0, 0) },
            { 5018, M(7, s_thermocouple, 0, 0, 0) },
            { 5024, M(0, null, 4, 0, 0) },
            { 5050, M(0, null, 0, 16, 0) },
            { 5051, M(0, null, 0, 16, 0) },
            { 5052, M(0, null, 0, 8, 0) },
            { 5053, M(0, null, 0, 32, 0) },
            { 5055, M(0, null, 0, 8, 8) },
            { 5056, M(0, null, 0, 0, 16) },
            { 5060, M(0, null, 0, 0, 6, 6) },
            { 5068, M(0, null, 0, 0, 8, 8) },
            { 5069, M(0, null, 0, 0, 8, 8) },
            { 5080, M(0, null, 0, 0, 0, 0, 4) },
            { 5081, M(0, null, 0, 0, 0, 0, 8) },
            { 5117, M(16, s_voltCurrent, 0, 0, 0) },
        };

        // Serial modules of the 4000 series.
        private static readonly Dictionary<int, IoModel> s_4000 = new Dictionary<int, IoModel>
        {
            { 4011, M(1, s_thermocouple, 0, 1, 2) },
            { 4012, M(1, s_voltCurrent, 0, 1, 2) },
            { 4013, M(1, s_rtd, 0, 0, 0) },
            { 4015, M(6, s_rtd, 0, 0, 0) },
            { 4016, M(1, s_voltCurrent, 1, 0, 4) },
            { 4017, M(8, s_voltCurrent, 0, 0, 0) },
            { 4018, M(8, s_thermocouple, 0, 0, 0) },
            { 4019, M(8, s_voltCurrent, 0, 0, 0) },
            { 4021, M(0, null, 1, 0, 0) },
            { 4024, M(0, null, 4, 4, 0) },
            { 4050, M(0, null, 0, 7, 8) },
            { 4051, M(0, null, 0, 16, 0) },
            { 4052, M(0, null, 0, 8, 0) },
            { 4053, M(0, null, 0, 16, 0) },
            { 4055, M(0, null, 0, 8, 8) },
            { 4056, M(0, null, 0, 0, 12) },
            { 4060, M(0, null, 0, 0, 4, 4) },
            { 4062, M(0, null, 0, 0, 4, 4) },
            { 4064, M(0, null, 0, 0, 2, 2) },
            { 4068, M(0, null, 0, 0, 8, 8) },
            { 4069, M(0, null, 0, 0, 8, 8) },
            { 4080, M(0, null, 0, 0, 0, 0, 2) },
            { 4115, M(6, s_rtd, 0, 0, 0) },
            { 4117, M(8, s_voltCurrent, 0, 0, 0) },
            { 4118, M(8, s_thermocouple, 0, 0, 0) },
            { 4150, M(0, null, 0, 7, 8) },
            { 4168, M(0, null, 0, 0, 8, 8) },
        };

        // The 200 series: the 217 (8 AI, the last two also AO), the 250 (DIO).
        private static readonly Dictionary<int, IoModel> s_200 = new Dictionary<int, IoModel>
        {
            { 217, M(8, s_voltCurrent, 2, 0, 0) },
            { 250, M(0, null, 0, 8, 8) },
        };

        private static readonly IoModel s_none = M(0, null, 0, 0, 0, 0, 0);

        /// <summary>The model number in a type's name: Adam6050 -> 6050, ADAM_5017UH -> 5017.</summary>
        private static int ModelNumber(string name)
        {
            int start = -1, end = -1;
            for (int i = 0; i < name.Length; i++)
            {
                if (char.IsDigit(name[i]))
                {
                    if (start < 0)
                        start = i;
                    end = i;
                }
                else if (start >= 0)
                    break;
            }
            return start < 0 ? 0 : int.Parse(name.Substring(start, end - start + 1)) % 10000;
        }

        private static IoModel Find(Dictionary<int, IoModel> table, int key)
        {
            IoModel m;
            return table.TryGetValue(key, out m) ? m : s_none;
        }

        public static IoModel Of(Adam6000Type type) { return Find(s_6000, (int)type); }
        public static IoModel Of(Adam5000Type type) { return Find(s_5000, ModelNumber(type.ToString())); }
        public static IoModel Of(Adam4000Type type) { return Find(s_4000, ModelNumber(type.ToString())); }
        public static IoModel Of(Adam200Type type) { return Find(s_200, type == Adam200Type.Adam_6217 ? 217 : (int)type % 10000); }

        public static IoRange Range(int code)
        {
            foreach (IoRange r in s_ranges)
                if (r.Code == code)
                    return r;
            return null;
        }

        public static byte CodeAt(ushort[] codes, int index)
        {
            return index >= 0 && index < codes.Length ? (byte)codes[index] : (byte)0;
        }

        public static int IndexOf(ushort[] codes, int code)
        {
            return System.Array.IndexOf(codes, (ushort)code);
        }

        public static string Name(int code)
        {
            IoRange r = Range(code);
            return r != null ? r.Name : "Unknown";
        }

        public static string Unit(int code)
        {
            IoRange r = Range(code);
            return r != null ? r.Unit : string.Empty;
        }

        public static string Format(int code)
        {
            IoRange r = Range(code);
            return r != null ? r.Format : "0.000";
        }

        public static void HighLow(int code, out float high, out float low)
        {
            IoRange r = Range(code);
            high = r != null ? r.High : 0f;
            low = r != null ? r.Low : 0f;
        }

        public static float Scale(int code, long raw, long fullScale)
        {
            IoRange r = Range(code);
            return r != null ? r.Scale(raw, fullScale) : raw;
        }

        /// <summary>The value to apply for zero calibration: 0, or the low end of a range above 0.</summary>
        public static string ZeroName(int code)
        {
            IoRange r = Range(code);
            return r == null ? "Unknown" : (r.Low > 0 ? r.Low : 0f).ToString("0.###", System.Globalization.CultureInfo.InvariantCulture) + " " + r.Unit;
        }

        /// <summary>The value to apply for span calibration: the high end of the range.</summary>
        public static string SpanName(int code)
        {
            IoRange r = Range(code);
            return r == null ? "Unknown" : "+" + r.High.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture) + " " + r.Unit;
        }
    }
}
