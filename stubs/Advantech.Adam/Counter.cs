// Stand-in for the module communication library: the counter object, its channels and scaling.
// Get/Set methods are ASCII exchanges of the generic form described in ModuleObject.cs.
using System;

namespace Advantech.Adam
{
    /// <summary>
    /// Queries parse their reply fields only on success, and commands send Fmt-formatted arguments
    /// through Command. The static helpers pass the configuration byte and the scaling to
    /// DigitalInput and take channel counts from IoTables. Format and unit depend only on whether
    /// the mode equals the frequency DI mode, which gives "0.0" and "Hz"; the series type arguments
    /// are ignored.
    /// </summary>
    public class Counter : ModuleObject
    {
        internal Counter(AdamBase owner, int address) : base(owner, address)
        {
        }

        public bool GetDigitalFilterMiniSignalWidth(out long[] high, out long[] low)
        {
            string[] f;
            bool ok = Query("DigitalFilterMiniSignalWidth", out f);
            high = ok ? ParseLongs(f, 0) : default(long[]);
            low = ok ? ParseLongs(f, 1) : default(long[]);
            return ok;
        }

        public bool GetStartupValue(int index, out long value)
        {
            string[] f;
            bool ok = Query("StartupValue", out f, Fmt(index));
            value = ok ? ParseLong(f, 0) : default(long);
            return ok;
        }

        public bool GetStatus(int index, out bool started)
        {
            string[] f;
            bool ok = Query("Status", out f, Fmt(index));
            started = ok ? ParseBool(f, 0) : default(bool);
            return ok;
        }

        public bool GetValue(int index, out long value)
        {
            string[] f;
            bool ok = Query("Value", out f, Fmt(index));
            value = ok ? ParseLong(f, 0) : default(long);
            return ok;
        }

        public bool SetClear(int index)
        {
            return Command("Clear", Fmt(index));
        }

        public bool SetDigitalFilterMiniSignalWidth(long[] high, long[] low)
        {
            return Command("DigitalFilterMiniSignalWidth", Fmt(high), Fmt(low));
        }

        public bool SetIOConfig(byte[] config)
        {
            return Command("IOConfig", Fmt(config));
        }

        public bool SetStatus(int index, bool start)
        {
            return Command("Status", Fmt(index), Fmt(start));
        }

        public static void FormIOConfig(byte mode, bool recordLast, bool digitalFilter, bool invert, out byte config)
        {
            DigitalInput.FormIOConfig(mode, recordLast, digitalFilter, invert, out config);
        }

        public static int GetChannelStart(Adam6000Type type)
        {
            return IoTables.Of(type).CounterStart;
        }

        public static int GetChannelTotal(Adam4000Type type)
        {
            return IoTables.Of(type).Counter;
        }

        public static int GetChannelTotal(Adam5000Type type)
        {
            return IoTables.Of(type).Counter;
        }

        public static int GetChannelTotal(Adam6000Type type)
        {
            return IoTables.Of(type).Counter;
        }

        public static string GetFormat(Adam6000Type type, CounterMode mode)
        {
            return GetFormat(type, (byte)mode);
        }

        public static string GetFormat(Adam6000Type type, byte mode)
        {
            return mode == (byte)DIMode.DIMODE_FREQUENCY ? "0.0" : "0";
        }

        public static double GetFrequencyScaledValue(Adam6000Type type, int high, int low, double resolution)
        {
            return DigitalInput.GetFrequencyScaledValue(high, low, resolution);
        }

        public static double GetScaledValue(Adam6000Type type, byte mode, int high, int low)
        {
            return mode == (byte)DIMode.DIMODE_FREQUENCY ? DigitalInput.GetFrequencyScaledValue(high, low) : DigitalInput.GetCounterScaledValue(high, low);
        }

        public static string GetUnitName(Adam6000Type type, CounterMode mode)
        {
            return GetUnitName(type, (byte)mode);
        }

        public static string GetUnitName(Adam6000Type type, byte mode)
        {
            return mode == (byte)DIMode.DIMODE_FREQUENCY ? "Hz" : string.Empty;
        }

        public static void ParseIOConfig(byte config, out byte mode, out bool recordLast, out bool digitalFilter, out bool invert)
        {
            DigitalInput.ParseIOConfig(config, out mode, out recordLast, out digitalFilter, out invert);
        }
    }
}
