// Stand-in for the module communication library: the analog input object and its range helpers.
// Get/Set methods are ASCII exchanges of the generic form described in ModuleObject.cs.
using System;

namespace Advantech.Adam
{
    public class AnalogInput : ModuleObject
    {
        internal AnalogInput(AdamBase owner, int address) : base(owner, address)
        {
        }

        // Data formats (5000 series) and integration times; the code is the index.
        private static readonly string[] s_dataFormats = { "Engineering unit", "Percent of FSR", "Two's complement" };
        private static readonly string[] s_integrations = { "50 Hz", "60 Hz" };

        public bool GetAverageChannelEnabled(int aiTotal, out bool[] aveEnabled)
        {
            string[] f;
            bool ok = Query("AverageChannelEnabled", out f, Fmt(aiTotal));
            aveEnabled = ok ? ParseBools(f, 0) : default(bool[]);
            return ok;
        }

        public bool GetBurnoutDetect6018(out bool enable)
        {
            string[] f;
            bool ok = Query("BurnoutDetect6018", out f);
            enable = ok ? ParseBool(f, 0) : default(bool);
            return ok;
        }

        public bool GetBurnoutMap(int slot, out Adam5017UH_BurnoutMap value)
        {
            string[] f;
            bool ok = Query("BurnoutMap", out f, Fmt(slot));
            value = ok ? ParseEnum<Adam5017UH_BurnoutMap>(f, 0) : default(Adam5017UH_BurnoutMap);
            return ok;
        }

        public bool GetCJCValue(int slot, out float value)
        {
            string[] f;
            bool ok = Query("CJCValue", out f, Fmt(slot));
            value = ok ? ParseFloat(f, 0) : default(float);
            return ok;
        }

        public bool GetCJCValue(int slot, out float[] values)
        {
            string[] f;
            bool ok = Query("CJCValues", out f, Fmt(slot));
            values = ok ? ParseFloats(f, 0) : default(float[]);
            return ok;
        }

        public bool GetCJCValue(out float value)
        {
            string[] f;
            bool ok = Query("CJCValue", out f);
            value = ok ? ParseFloat(f, 0) : default(float);
            return ok;
        }

        public bool GetCalibrationValues(int slot, out string calibrationZero, out string calibrationSpan)
        {
            string[] f;
            bool ok = Query("CalibrationValues", out f, Fmt(slot));
            calibrationZero = ok ? ParseStr(f, 0) : default(string);
            calibrationSpan = ok ? ParseRest(f, 1) : default(string);
            return ok;
        }

        public bool GetChannelEnabled(int slot, int chTotal, out bool[] enabled)
        {
            string[] f;
            bool ok = Query("ChannelEnabled", out f, Fmt(slot), Fmt(chTotal));
            enabled = ok ? ParseBools(f, 0) : default(bool[]);
            return ok;
        }

        public bool GetChannelEnabled(int aiTotal, out bool[] chEnabled)
        {
            string[] f;
            bool ok = Query("ChannelEnabled", out f, Fmt(aiTotal));
            chEnabled = ok ? ParseBools(f, 0) : default(bool[]);
            return ok;
        }

        public bool GetDataFormat(int slot, out byte format)
        {
            string[] f;
            bool ok = Query("DataFormat", out f, Fmt(slot));
            format = ok ? ParseByte(f, 0) : default(byte);
            return ok;
        }

        public bool GetInputRange(int slot, int channel, out byte code)
        {
            string[] f;
            bool ok = Query("InputRange", out f, Fmt(slot), Fmt(channel));
            code = ok ? ParseByte(f, 0) : default(byte);
            return ok;
        }

        public bool GetInputRange(int channel, out byte aveRange)
        {
            string[] f;
            bool ok = Query("InputRange", out f, Fmt(channel));
            aveRange = ok ? ParseByte(f, 0) : default(byte);
            return ok;
        }

        public bool GetInputRange(int index, out ushort range)
        {
            string[] f;
            bool ok = Query("InputRange", out f, Fmt(index));
            range = ok ? ParseUShort(f, 0) : default(ushort);
            return ok;
        }

        public bool GetIntegration(int slot, out byte code)
        {
            string[] f;
            bool ok = Query("Integration", out f, Fmt(slot));
            code = ok ? ParseByte(f, 0) : default(byte);
            return ok;
        }

        public bool GetIntegration(out byte integration)
        {
            string[] f;
            bool ok = Query("Integration", out f);
            integration = ok ? ParseByte(f, 0) : default(byte);
            return ok;
        }

        public bool GetMemRecordData(int idx, out int tagCount, out float value, out long timeStamp)
        {
            string[] f;
            bool ok = Query("MemRecordData", out f, Fmt(idx));
            tagCount = ok ? ParseInt(f, 0) : default(int);
            value = ok ? ParseFloat(f, 1) : default(float);
            timeStamp = ok ? ParseLong(f, 2) : default(long);
            return ok;
        }

        public bool GetRangeIntegration(int slot, out byte range, out byte code)
        {
            string[] f;
            bool ok = Query("RangeIntegration", out f, Fmt(slot));
            range = ok ? ParseByte(f, 0) : default(byte);
            code = ok ? ParseByte(f, 1) : default(byte);
            return ok;
        }

        public bool GetRangeIntegrationDataFormat(int slot, out byte range, out byte code, out byte format)
        {
            string[] f;
            bool ok = Query("RangeIntegrationDataFormat", out f, Fmt(slot));
            range = ok ? ParseByte(f, 0) : default(byte);
            code = ok ? ParseByte(f, 1) : default(byte);
            format = ok ? ParseByte(f, 2) : default(byte);
            return ok;
        }

        public bool GetUnknownModuleInfo(int slot, out int chTotal, out byte[] range, out byte mask, out byte config, out string moduleID)
        {
            string[] f;
            bool ok = Query("UnknownModuleInfo", out f, Fmt(slot));
            chTotal = ok ? ParseInt(f, 0) : default(int);
            range = ok ? ParseHex(f, 1) : default(byte[]);
            mask = ok ? ParseByte(f, 2) : default(byte);
            config = ok ? ParseByte(f, 3) : default(byte);
            moduleID = ok ? ParseRest(f, 4) : default(string);
            return ok;
        }

        public bool GetUnknownModuleName(int index, out string moduleNames)
        {
            string[] f;
            bool ok = Query("UnknownModuleName", out f, Fmt(index));
            moduleNames = ok ? ParseRest(f, 0) : default(string);
            return ok;
        }

        public bool GetUnknownRangeSupport(int slot, out byte[] rangeSupport)
        {
            string[] f;
            bool ok = Query("UnknownRangeSupport", out f, Fmt(slot));
            rangeSupport = ok ? ParseHex(f, 0) : default(byte[]);
            return ok;
        }

        public bool GetValues(int slot, int chTotal, out float[] values)
        {
            string[] f;
            bool ok = Query("Values", out f, Fmt(slot), Fmt(chTotal));
            values = ok ? ParseFloats(f, 0) : default(float[]);
            return ok;
        }

        public bool GetValues(int slot, int chTotal, out float[] values, out Adam5000_ChannelStatus[] channelstatus)
        {
            string[] f;
            bool ok = Query("Values", out f, Fmt(slot), Fmt(chTotal));
            values = ok ? ParseFloats(f, 0) : default(float[]);
            channelstatus = ok ? ParseEnums<Adam5000_ChannelStatus>(f, 1) : default(Adam5000_ChannelStatus[]);
            return ok;
        }

        public bool GetValues(int slot, int chTotal, out int[] values)
        {
            string[] f;
            bool ok = Query("RawValues", out f, Fmt(slot), Fmt(chTotal));
            values = ok ? ParseInts(f, 0) : default(int[]);
            return ok;
        }

        public bool SetAverageChannelEnabled(bool[] aveEnabled)
        {
            return Command("AverageChannelEnabled", Fmt(aveEnabled));
        }

        public bool SetBurnoutDetect6018(bool enable)
        {
            return Command("BurnoutDetect6018", Fmt(enable));
        }

        public bool SetBurnoutMap(int slot, Adam5017UH_BurnoutMap status)
        {
            return Command("BurnoutMap", Fmt(slot), Fmt(status));
        }

        public bool SetCJCOffset(int slot, float value)
        {
            return Command("CJCOffset", Fmt(slot), Fmt(value));
        }

        public bool SetChannelEnabled(bool[] chEnabled)
        {
            return Command("ChannelEnabled", Fmt(chEnabled));
        }

        public bool SetChannelEnabled(int slot, bool[] chEnabled)
        {
            return Command("ChannelEnabled", Fmt(slot), Fmt(chEnabled));
        }

        public bool SetDataFormat(int slot, byte dataformat)
        {
            return Command("DataFormat", Fmt(slot), Fmt(dataformat));
        }

        public bool SetInputRange(int index, byte rangeCode)
        {
            return Command("InputRange", Fmt(index), Fmt(rangeCode));
        }

        public bool SetInputRange(int slot, int index, byte range)
        {
            return Command("InputRange", Fmt(slot), Fmt(index), Fmt(range));
        }

        public bool SetIntegration(byte integration)
        {
            return Command("Integration", Fmt(integration));
        }

        public bool SetIntegration(int slot, byte status)
        {
            return Command("Integration", Fmt(slot), Fmt(status));
        }

        public bool SetLeadWire(int type, float leadWire)
        {
            return Command("LeadWire", Fmt(type), Fmt(leadWire));
        }

        public bool SetRangeIntegration(int slot, byte range, byte integration)
        {
            return Command("RangeIntegration", Fmt(slot), Fmt(range), Fmt(integration));
        }

        public bool SetRangeIntegrationDataFormat(int slot, byte range, byte integration, byte dataformat)
        {
            return Command("RangeIntegrationDataFormat", Fmt(slot), Fmt(range), Fmt(integration), Fmt(dataformat));
        }

        public bool SetSpanCalibration(int slot, int channel)
        {
            return Command("SpanCalibration", Fmt(slot), Fmt(channel));
        }

        public bool SetZeroCalibration(int slot, int channel)
        {
            return Command("ZeroCalibration", Fmt(slot), Fmt(channel));
        }

        public static int GetChannelTotal(Adam200Type type)
        {
            return IoTables.Of(type).Ai;
        }

        public static int GetChannelTotal(Adam4000Type type)
        {
            return IoTables.Of(type).Ai;
        }

        public static int GetChannelTotal(Adam5000Type type)
        {
            return IoTables.Of(type).Ai;
        }

        public static int GetChannelTotal(Adam6000Type type)
        {
            return IoTables.Of(type).Ai;
        }

        public static byte GetDataFormatCode(Adam5000Type type, int index)
        {
            return index >= 0 && index < s_dataFormats.Length ? (byte)index : (byte)0;
        }

        public static int GetDataFormatIndex(Adam5000Type type, byte format)
        {
            return format < s_dataFormats.Length ? format : -1;
        }

        public static string GetDataFormatName(Adam5000Type type, byte format)
        {
            return GetDataFormatName(format);
        }

        public static string GetDataFormatName(byte format)
        {
            return format < s_dataFormats.Length ? s_dataFormats[format] : "Unknown";
        }

        public static int GetDataFormatTotal(Adam5000Type type)
        {
            return s_dataFormats.Length;
        }

        public static string GetFloatFormat(Adam5000Type type, byte range)
        {
            return IoTables.Format(range);
        }

        public static string GetFloatFormat(Adam6000Type type, byte range)
        {
            return IoTables.Format(range);
        }

        public static string GetFloatFormat(Adam4000Type type, byte range)
        {
            return IoTables.Format(range);
        }

        public static string GetFloatFormat(byte range)
        {
            return IoTables.Format(range);
        }

        public static byte GetIntegrationCode(AdamType type, int index)
        {
            return index >= 0 && index < s_integrations.Length ? (byte)index : (byte)0;
        }

        public static int GetIntegrationIndex(AdamType type, byte code)
        {
            return code < s_integrations.Length ? code : -1;
        }

        public static string GetIntegrationName(AdamType type, byte code)
        {
            return code < s_integrations.Length ? s_integrations[code] : "Unknown";
        }

        public static int GetIntegrationTotal(AdamType type)
        {
            return s_integrations.Length;
        }

        public static byte GetRangeCode(Adam5000Type type, int index)
        {
            return IoTables.CodeAt(IoTables.Of(type).AiRanges, index);
        }

        public static byte GetRangeCode(Adam6000Type type, int index)
        {
            return IoTables.CodeAt(IoTables.Of(type).AiRanges, index);
        }

        public static byte GetRangeCode(Adam4000Type type, int index)
        {
            return IoTables.CodeAt(IoTables.Of(type).AiRanges, index);
        }

        public static void GetRangeHighLow(Adam5000Type type, byte range, out float high, out float low)
        {
            IoTables.HighLow(range, out high, out low);
        }

        public static void GetRangeHighLow(Adam6000Type type, byte range, out float high, out float low)
        {
            IoTables.HighLow(range, out high, out low);
        }

        public static void GetRangeHighLow(byte range, out float high, out float low)
        {
            IoTables.HighLow(range, out high, out low);
        }

        public static int GetRangeIndex(Adam5000Type type, byte range)
        {
            return IoTables.IndexOf(IoTables.Of(type).AiRanges, range);
        }

        public static int GetRangeIndex(Adam6000Type type, byte range)
        {
            return IoTables.IndexOf(IoTables.Of(type).AiRanges, range);
        }

        public static string GetRangeName(Adam5000Type type, int range)
        {
            return IoTables.Name(range);
        }

        public static string GetRangeName(Adam6000Type type, byte range)
        {
            return IoTables.Name(range);
        }

        public static string GetRangeName(ushort range)
        {
            return IoTables.Name(range);
        }

        public static int GetRangeTotal(Adam5000Type type)
        {
            return IoTables.Of(type).AiRanges.Length;
        }

        public static int GetRangeTotal(Adam6000Type type)
        {
            return IoTables.Of(type).AiRanges.Length;
        }

        public static int GetRangeTotal(Adam4000Type type)
        {
            return IoTables.Of(type).AiRanges.Length;
        }

        public static int GetRangeTotalEx(Adam5000Type type)
        {
            return IoTables.Of(type).AiRanges.Length;
        }

        public static float GetScaledValue(ushort range, ushort raw)
        {
            return IoTables.Scale(range, raw, 0xFFFF);
        }

        public static float GetScaledValue(Adam5000Type type, byte range, int raw)
        {
            return IoTables.Scale(range, raw, 0xFFFF);
        }

        public static float GetScaledValue(Adam6000Type type, byte range, int raw)
        {
            return IoTables.Scale(range, raw, 0xFFFF);
        }

        public static string GetSpanCalibrationName(Adam200Type type, ushort range)
        {
            return IoTables.SpanName(range);
        }

        public static string GetSpanCalibrationName(Adam5000Type type, byte range)
        {
            return IoTables.SpanName(range);
        }

        public static string GetSpanCalibrationName(Adam6000Type type, byte range)
        {
            return IoTables.SpanName(range);
        }

        public static string GetUnitName(Adam5000Type type, byte range)
        {
            return IoTables.Unit(range);
        }

        public static string GetUnitName(Adam6000Type type, byte range)
        {
            return IoTables.Unit(range);
        }

        public static string GetUnitName(Adam4000Type type, byte range)
        {
            return IoTables.Unit(range);
        }

        public static string GetUnitName(byte range)
        {
            return IoTables.Unit(range);
        }

        public static string GetZeroCalibrationName(Adam200Type type, ushort range)
        {
            return IoTables.ZeroName(range);
        }

        public static string GetZeroCalibrationName(Adam5000Type type, byte range)
        {
            return IoTables.ZeroName(range);
        }

        public static string GetZeroCalibrationName(Adam6000Type type, byte range)
        {
            return IoTables.ZeroName(range);
        }
    }
}
