// Stand-in for the module communication library: the digital input object, its channels, DI modes.
// Get/Set methods are ASCII exchanges of the generic form described in ModuleObject.cs.
using System;

namespace Advantech.Adam
{
    /// <summary>
    /// Getters parse the fields of a Query reply into out arguments only on success, and setters
    /// send Fmt-formatted arguments through Command. The static helpers pack and unpack the
    /// configuration byte using the bit layout given in the comment above, so mode 1 with the
    /// filter and inversion set gives 0x61. A counter value puts high in the upper 16 bits and low
    /// in the lower 16, so high 1 and low 2 give 65538. A frequency is that count times the
    /// resolution, which is 0.1 by default.
    /// </summary>
    public class DigitalInput : ModuleObject
    {
        internal DigitalInput(AdamBase owner, int address) : base(owner, address)
        {
        }

        // DI mode names by DIMode value. The I/O configuration byte of a channel holds the mode in
        // bits 0-3, "record last count" in bit 4, the digital filter in bit 5, inversion in bit 6.
        private static readonly string[] s_modeNames = { "DI", "Counter", "Low to High Latch", "High to Low Latch", "Frequency" };

        public bool GetCntTypeConfiguration(out bool[] reloadToStartup)
        {
            string[] f;
            bool ok = Query("CntTypeConfiguration", out f);
            reloadToStartup = ok ? ParseBools(f, 0) : default(bool[]);
            return ok;
        }

        public bool GetDIChannelConfigInfo(int channelTotal, out byte[] configInfo)
        {
            string[] f;
            bool ok = Query("DIChannelConfigInfo", out f, Fmt(channelTotal));
            configInfo = ok ? ParseHex(f, 0) : default(byte[]);
            return ok;
        }

        public bool GetDigitalFilterMiniSignalWidth(int index, out long high, out long low)
        {
            string[] f;
            bool ok = Query("DigitalFilterMiniSignalWidth", out f, Fmt(index));
            high = ok ? ParseLong(f, 0) : default(long);
            low = ok ? ParseLong(f, 1) : default(long);
            return ok;
        }

        public bool GetDigitalFilterMiniSignalWidth(out long[] high, out long[] low)
        {
            string[] f;
            bool ok = Query("DigitalFilterMiniSignalWidth", out f);
            high = ok ? ParseLongs(f, 0) : default(long[]);
            low = ok ? ParseLongs(f, 1) : default(long[]);
            return ok;
        }

        public bool GetIOConfig(out byte[] aryIOConfig)
        {
            string[] f;
            bool ok = Query("IOConfig", out f);
            aryIOConfig = ok ? ParseHex(f, 0) : default(byte[]);
            return ok;
        }

        public bool GetInvertMask(out bool[] invert)
        {
            string[] f;
            bool ok = Query("InvertMask", out f);
            invert = ok ? ParseBools(f, 0) : default(bool[]);
            return ok;
        }

        public bool GetStartupValue(int index, out long value)
        {
            string[] f;
            bool ok = Query("StartupValue", out f, Fmt(index));
            value = ok ? ParseLong(f, 0) : default(long);
            return ok;
        }

        public bool GetStartupValue(out long[] values)
        {
            string[] f;
            bool ok = Query("StartupValues", out f);
            values = ok ? ParseLongs(f, 0) : default(long[]);
            return ok;
        }

        public bool GetValues(int diTotal, int doTotal, out bool[] diValues, out bool[] doValues)
        {
            string[] f;
            bool ok = Query("Values", out f, Fmt(diTotal), Fmt(doTotal));
            diValues = ok ? ParseBools(f, 0) : default(bool[]);
            doValues = ok ? ParseBools(f, 1) : default(bool[]);
            return ok;
        }

        public bool SetCntTypeConfiguration(bool[] reloadToStartup)
        {
            return Command("CntTypeConfiguration", Fmt(reloadToStartup));
        }

        public bool SetDIChannelConfigInfo(byte[] configInfo)
        {
            return Command("DIChannelConfigInfo", Fmt(configInfo));
        }

        public bool SetDigitalFilterMiniSignalWidth(int index, long high, long low)
        {
            return Command("DigitalFilterMiniSignalWidth", Fmt(index), Fmt(high), Fmt(low));
        }

        public bool SetDigitalFilterMiniSignalWidth(long[] high, long[] low)
        {
            return Command("DigitalFilterMiniSignalWidth", Fmt(high), Fmt(low));
        }

        public bool SetIOConfig(byte[] byDIConfig)
        {
            return Command("IOConfig", Fmt(byDIConfig));
        }

        public bool SetInvertMask(bool[] invert)
        {
            return Command("InvertMask", Fmt(invert));
        }

        public bool SetStartupValue(long[] startupValues)
        {
            return Command("StartupValue", Fmt(startupValues));
        }

        public static void FormIOConfig(byte mode, bool recordLast, bool digitalFilter, bool invert, out byte config)
        {
            config = (byte)((mode & 0x0F) | (recordLast ? 0x10 : 0) | (digitalFilter ? 0x20 : 0) | (invert ? 0x40 : 0));
        }

        public static int GetChannelTotal(Adam4000Type type)
        {
            return IoTables.Of(type).Di;
        }

        public static int GetChannelTotal(Adam6000Type type)
        {
            return IoTables.Of(type).Di;
        }

        public static int GetChannelTotalEx(Adam4000Type type)
        {
            return IoTables.Of(type).Di + IoTables.Of(type).Counter;
        }

        public static double GetCounterScaledValue(int high, int low)
        {
            return ((uint)high << 16) | ((uint)low & 0xFFFF);
        }

        public static string GetDIOperationModeName(byte mode)
        {
            return GetDIOperationModeName((int)mode);
        }

        public static string GetDIOperationModeName(int mode)
        {
            // other modes (the 6224 takes 9-12) by their number
            return mode >= 0 && mode < s_modeNames.Length ? s_modeNames[mode] : "Mode " + mode.ToString();
        }

        public static double GetFrequencyScaledValue(int high, int low)
        {
            return GetFrequencyScaledValue(high, low, 0.1);
        }

        public static double GetFrequencyScaledValue(int high, int low, double resolution)
        {
            return GetCounterScaledValue(high, low) * resolution;
        }

        public static void ParseIOConfig(byte config, out byte mode, out bool recordLast, out bool digitalFilter, out bool invert)
        {
            mode = (byte)(config & 0x0F);
            recordLast = (config & 0x10) != 0;
            digitalFilter = (config & 0x20) != 0;
            invert = (config & 0x40) != 0;
        }
    }
}
