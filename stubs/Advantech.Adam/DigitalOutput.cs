// Stand-in for the module communication library: the digital output object and its channel counts.
// Get/Set methods are ASCII exchanges of the generic form described in ModuleObject.cs.
using System;

namespace Advantech.Adam
{
    /// <summary>
    /// Getters run Query and parse its reply fields only on success, and setters send Fmt-formatted
    /// arguments through Command. The static helpers take channel counts from IoTables and place
    /// the first output channel right after the digital inputs. They keep only the low four bits of
    /// a configuration byte as the mode, so 0x13 gives mode 3. GetRelayChannelTotal ignores its
    /// series argument.
    /// </summary>
    public class DigitalOutput : ModuleObject
    {
        internal DigitalOutput(AdamBase owner, int address) : base(owner, address)
        {
        }

        public bool GetDoOperationMode(out bool doOperationMode)
        {
            string[] f;
            bool ok = Query("DoOperationMode", out f);
            doOperationMode = ok ? ParseBool(f, 0) : default(bool);
            return ok;
        }

        public bool GetIOConfig(out byte[] config)
        {
            string[] f;
            bool ok = Query("IOConfig", out f);
            config = ok ? ParseHex(f, 0) : default(byte[]);
            return ok;
        }

        public bool GetKLVMask(int doTotal, out bool[] klvEnabled)
        {
            string[] f;
            bool ok = Query("KLVMask", out f, Fmt(doTotal));
            klvEnabled = ok ? ParseBools(f, 0) : default(bool[]);
            return ok;
        }

        public bool GetKLVMask(out bool[] klvEnabled)
        {
            string[] f;
            bool ok = Query("KLVMask", out f);
            klvEnabled = ok ? ParseBools(f, 0) : default(bool[]);
            return ok;
        }

        public bool GetPulseOutputCount(int index, out bool enabled, out long total)
        {
            string[] f;
            bool ok = Query("PulseOutputCount", out f, Fmt(index));
            enabled = ok ? ParseBool(f, 0) : default(bool);
            total = ok ? ParseLong(f, 1) : default(long);
            return ok;
        }

        public bool GetPulseOutputWidthAndDelayTime(int index, out long high, out long low, out long delayOnHigh, out long delayOffHigh)
        {
            string[] f;
            bool ok = Query("PulseOutputWidthAndDelayTime", out f, Fmt(index));
            high = ok ? ParseLong(f, 0) : default(long);
            low = ok ? ParseLong(f, 1) : default(long);
            delayOnHigh = ok ? ParseLong(f, 2) : default(long);
            delayOffHigh = ok ? ParseLong(f, 3) : default(long);
            return ok;
        }

        public bool GetWDT(out bool commFSV, out bool ptoPFSV)
        {
            string[] f;
            bool ok = Query("WDT", out f);
            commFSV = ok ? ParseBool(f, 0) : default(bool);
            ptoPFSV = ok ? ParseBool(f, 1) : default(bool);
            return ok;
        }

        public bool GetWDTInfo(out float timeout, out bool[] mask)
        {
            string[] f;
            bool ok = Query("WDTInfo", out f);
            timeout = ok ? ParseFloat(f, 0) : default(float);
            mask = ok ? ParseBools(f, 1) : default(bool[]);
            return ok;
        }

        public bool GetWDTMask(out bool enabled, out bool isFsv, out bool[] aWDT)
        {
            string[] f;
            bool ok = Query("WDTMask", out f);
            enabled = ok ? ParseBool(f, 0) : default(bool);
            isFsv = ok ? ParseBool(f, 1) : default(bool);
            aWDT = ok ? ParseBools(f, 2) : default(bool[]);
            return ok;
        }

        public bool SetDoOperationMode(bool mode)
        {
            return Command("DoOperationMode", Fmt(mode));
        }

        public bool SetHighSpeedPulseOutputChannelEnable(int index, bool enable)
        {
            return Command("HighSpeedPulseOutputChannelEnable", Fmt(index), Fmt(enable));
        }

        public bool SetIOConfig(byte[] byDOConfig)
        {
            return Command("IOConfig", Fmt(byDOConfig));
        }

        public bool SetKLVMask(bool[] bKLV)
        {
            return Command("KLVMask", Fmt(bKLV));
        }

        public bool SetPulseOutputCount(int index, bool enable, long total)
        {
            return Command("PulseOutputCount", Fmt(index), Fmt(enable), Fmt(total));
        }

        public bool SetPulseOutputWidthAndDelayTime(int index, long pulseHigh, long pulseLow, long delayHigh, long delayLow)
        {
            return Command("PulseOutputWidthAndDelayTime", Fmt(index), Fmt(pulseHigh), Fmt(pulseLow), Fmt(delayHigh), Fmt(delayLow));
        }

        public bool SetSValue(int channel, bool value)
        {
            return Command("SValue", Fmt(channel), Fmt(value));
        }

        public bool SetValue(int channel, bool value)
        {
            return Command("Value", Fmt(channel), Fmt(value));
        }

        public bool SetWDT(bool commFSV, bool ptoPFSV)
        {
            return Command("WDT", Fmt(commFSV), Fmt(ptoPFSV));
        }

        public bool SetWDTInfo(float timeout, bool[] mask)
        {
            return Command("WDTInfo", Fmt(timeout), Fmt(mask));
        }

        public bool SetWDTMask(bool enabled, bool isFsv, bool[] mask)
        {
            return Command("WDTMask", Fmt(enabled), Fmt(isFsv), Fmt(mask));
        }

        public static void FormIOConfig(byte mode, out byte config)
        {
            config = (byte)(mode & 0x0F);
        }

        public static int GetChannelStart(Adam4000Type type)
        {
            return IoTables.Of(type).Di;
        }

        public static int GetChannelStart(Adam6000Type type)
        {
            return IoTables.Of(type).Di;
        }

        public static int GetChannelTotal(Adam200Type type)
        {
            return IoTables.Of(type).Do;
        }

        public static int GetChannelTotal(Adam4000Type type)
        {
            return IoTables.Of(type).Do;
        }

        public static int GetChannelTotal(Adam6000Type type)
        {
            return IoTables.Of(type).Do;
        }

        public static int GetRelayChannelTotal(AdamType series, Adam6000Type type)
        {
            return IoTables.Of(type).Relay;
        }

        public static void ParseIOConfig(byte config, out byte mode)
        {
            mode = (byte)(config & 0x0F);
        }
    }
}
