// Stand-in for the module communication library: the analog output object and its range helpers.
// Get/Set methods are ASCII exchanges of the generic form described in ModuleObject.cs.
using System;

namespace Advantech.Adam
{
    public class AnalogOutput : ModuleObject
    {
        internal AnalogOutput(AdamBase owner, int address) : base(owner, address)
        {
        }

        public bool GetAIToAOMapperAIBoundry(int aoCh, out float min, out float max)
        {
            string[] f;
            bool ok = Query("AIToAOMapperAIBoundry", out f, Fmt(aoCh));
            min = ok ? ParseFloat(f, 0) : default(float);
            max = ok ? ParseFloat(f, 1) : default(float);
            return ok;
        }

        public bool GetAIToAOMapperAOBoundry(int aoCh, out float min, out float max)
        {
            string[] f;
            bool ok = Query("AIToAOMapperAOBoundry", out f, Fmt(aoCh));
            min = ok ? ParseFloat(f, 0) : default(float);
            max = ok ? ParseFloat(f, 1) : default(float);
            return ok;
        }

        public bool GetAIToAOMapperChannel(int index, out int aiChMapper)
        {
            string[] f;
            bool ok = Query("AIToAOMapperChannel", out f, Fmt(index));
            aiChMapper = ok ? ParseInt(f, 0) : default(int);
            return ok;
        }

        public bool GetChannelKeepLastValueEnabled(int channel, ref bool enabled)
        {
            string[] f;
            bool ok = Query("ChannelKeepLastValueEnabled", out f, Fmt(channel));
            if (ok)
                enabled = ParseBool(f, 0);
            return ok;
        }

        public bool GetConfiguration(int channel, out byte rangeCode)
        {
            string[] f;
            bool ok = Query("Configuration", out f, Fmt(channel));
            rangeCode = ok ? ParseByte(f, 0) : default(byte);
            return ok;
        }

        public bool GetConfiguration(int slot, int channel, out byte rangeCode)
        {
            string[] f;
            bool ok = Query("Configuration", out f, Fmt(slot), Fmt(channel));
            rangeCode = ok ? ParseByte(f, 0) : default(byte);
            return ok;
        }

        public bool GetSafetyValue16Bit(int channel, out int rawValue)
        {
            string[] f;
            bool ok = Query("SafetyValue16Bit", out f, Fmt(channel));
            rawValue = ok ? ParseInt(f, 0) : default(int);
            return ok;
        }

        public bool GetStartupValue(int channel, out int rawValue)
        {
            string[] f;
            bool ok = Query("StartupValue", out f, Fmt(channel));
            rawValue = ok ? ParseInt(f, 0) : default(int);
            return ok;
        }

        public bool GetStartupValue16Bit(int channel, out int rawValue)
        {
            string[] f;
            bool ok = Query("StartupValue16Bit", out f, Fmt(channel));
            rawValue = ok ? ParseInt(f, 0) : default(int);
            return ok;
        }

        public bool SetAIToAOMapperAIBoundry(int aoCh, float aiMin, float aiMax)
        {
            return Command("AIToAOMapperAIBoundry", Fmt(aoCh), Fmt(aiMin), Fmt(aiMax));
        }

        public bool SetAIToAOMapperAOBoundry(int aoCh, float aoMin, float aoMax)
        {
            return Command("AIToAOMapperAOBoundry", Fmt(aoCh), Fmt(aoMin), Fmt(aoMax));
        }

        public bool SetAIToAOMapperChannel(int aoChannel, int aiChannel)
        {
            return Command("AIToAOMapperChannel", Fmt(aoChannel), Fmt(aiChannel));
        }

        public bool SetChannelKeepLastValueEnabled(int index, bool keepLastValue)
        {
            return Command("ChannelKeepLastValueEnabled", Fmt(index), Fmt(keepLastValue));
        }

        public bool SetConfiguration(int channel, byte code)
        {
            return Command("Configuration", Fmt(channel), Fmt(code));
        }

        public bool SetConfiguration(int slot, int channel, byte code)
        {
            return Command("Configuration", Fmt(slot), Fmt(channel), Fmt(code));
        }

        public bool SetSafetyValue16Bit(int channel, int rawValue)
        {
            return Command("SafetyValue16Bit", Fmt(channel), Fmt(rawValue));
        }

        public bool SetSpanCalibration(int channel)
        {
            return Command("SpanCalibration", Fmt(channel));
        }

        public bool SetStartupValue(int channel, int value)
        {
            return Command("StartupValue", Fmt(channel), Fmt(value));
        }

        public bool SetStartupValue16Bit(int channel, int rawValue)
        {
            return Command("StartupValue16Bit", Fmt(channel), Fmt(rawValue));
        }

        public bool SetZeroCalibration(int channel)
        {
            return Command("ZeroCalibration", Fmt(channel));
        }

        public bool TrimCalibration(int channel, int step)
        {
            return Command("TrimCalibration", Fmt(channel), Fmt(step));
        }

        public static int GetChannelTotal(Adam200Type type)
        {
            return IoTables.Of(type).Ao;
        }

        public static int GetChannelTotal(Adam6000Type type)
        {
            return IoTables.Of(type).Ao;
        }

        public static string GetFloatFormat(Adam6000Type type, byte range)
        {
            return IoTables.Format(range);
        }

        public static string GetFloatFormat(Adam4000Type type, byte range)
        {
            return IoTables.Format(range);
        }

        public static byte GetRangeCode(Adam5000Type type, int index)
        {
            return IoTables.CodeAt(IoTables.Of(type).AoRanges, index);
        }

        public static byte GetRangeCode(Adam6000Type type, int index)
        {
            return IoTables.CodeAt(IoTables.Of(type).AoRanges, index);
        }

        public static byte GetRangeCode(Adam4000Type type, int index)
        {
            return IoTables.CodeAt(IoTables.Of(type).AoRanges, index);
        }

        public static void GetRangeHighLow(Adam6000Type type, byte range, out float high, out float low)
        {
            IoTables.HighLow(range, out high, out low);
        }

        public static int GetRangeIndex(Adam6000Type type, byte range)
        {
            return IoTables.IndexOf(IoTables.Of(type).AoRanges, range);
        }

        public static string GetRangeName(Adam6000Type type, byte range)
        {
            return IoTables.Name(range);
        }

        public static int GetRangeTotal(Adam5000Type type)
        {
            return IoTables.Of(type).AoRanges.Length;
        }

        public static int GetRangeTotal(Adam6000Type type)
        {
            return IoTables.Of(type).AoRanges.Length;
        }

        public static int GetRangeTotal(Adam4000Type type)
        {
            return IoTables.Of(type).AoRanges.Length;
        }

        public static float GetScaledValue(Adam200Type type, int range, int raw)
        {
            return IoTables.Scale(range, raw, 0xFFFF);
        }

        public static float GetScaledValue(Adam6000Type type, byte range, int raw)
        {
            return IoTables.Scale(range, raw, 0xFFF);
        }

        public static float GetScaledValue16Bit(Adam6000Type type, byte range, int raw)
        {
            return IoTables.Scale(range, raw, 0xFFFF);
        }

        public static float GetScaledValueWithResolution(ushort range, ushort raw, byte resolution)
        {
            return IoTables.Scale(range, raw, (1L << resolution) - 1);
        }

        public static string GetSpanCalibrationName(Adam200Type type, ushort range)
        {
            return IoTables.SpanName(range);
        }

        public static string GetSpanCalibrationName(Adam6000Type type, byte range)
        {
            return IoTables.SpanName(range);
        }

        public static string GetUnitName(Adam6000Type type, byte range)
        {
            return IoTables.Unit(range);
        }

        public static string GetUnitName(Adam4000Type type, byte range)
        {
            return IoTables.Unit(range);
        }

        public static string GetZeroCalibrationName(Adam200Type type, ushort range)
        {
            return IoTables.ZeroName(range);
        }

        public static string GetZeroCalibrationName(Adam6000Type type, byte range)
        {
            return IoTables.ZeroName(range);
        }
    }
}
