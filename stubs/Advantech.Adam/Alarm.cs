// Stand-in for the module communication library: the alarm object of a module.
// Get/Set methods are ASCII exchanges of the generic form described in ModuleObject.cs.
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
    }
}
