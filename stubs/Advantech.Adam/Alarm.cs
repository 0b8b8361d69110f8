// Stand-in for the module communication library: the alarm object of a module.
// Get/Set methods are ASCII exchanges of the generic form described in ModuleObject.cs. A
// channel's alarm (slot 0 on a module without slots) has a high and a low alarm, each with its
// mode and limit (in the channel's unit); SetLatchClear takes the channel's index in the module
// (slot x 8 + channel).
using System;

namespace Advantech.Adam
{
    public class Alarm : ModuleObject
    {
        internal Alarm(AdamBase owner, int address) : base(owner, address)
        {
        }

        public bool GetStatus(int slot, int channel, out bool highAlarm, out bool lowAlarm)
        {
            string[] f;
            bool ok = Query("Status", out f, Fmt(slot), Fmt(channel));
            highAlarm = ok ? ParseBool(f, 0) : default(bool);
            lowAlarm = ok ? ParseBool(f, 1) : default(bool);
            return ok;
        }

        public bool SetLatchClear(int index)
        {
            return Command("LatchClear", Fmt(index));
        }

        public bool GetMode(int slot, int channel, out Adam_AlarmMode highMode, out Adam_AlarmMode lowMode)
        {
            string[] f;
            bool ok = Query("Mode", out f, Fmt(slot), Fmt(channel));
            highMode = ok ? ParseEnum<Adam_AlarmMode>(f, 0) : default(Adam_AlarmMode);
            lowMode = ok ? ParseEnum<Adam_AlarmMode>(f, 1) : default(Adam_AlarmMode);
            return ok;
        }

        public bool SetMode(int slot, int channel, Adam_AlarmMode highMode, Adam_AlarmMode lowMode)
        {
            return Command("Mode", Fmt(slot), Fmt(channel), Fmt((int)highMode), Fmt((int)lowMode));
        }

        public bool GetLimit(int slot, int channel, out float highLimit, out float lowLimit)
        {
            string[] f;
            bool ok = Query("Limit", out f, Fmt(slot), Fmt(channel));
            highLimit = ok ? ParseFloat(f, 0) : default(float);
            lowLimit = ok ? ParseFloat(f, 1) : default(float);
            return ok;
        }

        public bool SetLimit(int slot, int channel, float highLimit, float lowLimit)
        {
            return Command("Limit", Fmt(slot), Fmt(channel), Fmt(highLimit), Fmt(lowLimit));
        }
    }

    /// <summary>What a high or low alarm does: nothing, follow the input, or hold until its latch is cleared.</summary>
    public enum Adam_AlarmMode
    {
        Disable = 0,
        Momentary = 1,
        Latch = 2,
    }
}
