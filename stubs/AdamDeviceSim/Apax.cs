// Stand-in for an APAX-5070 Modbus/TCP coupler with I/O modules in its slots (--type 5070), for
// the program's coupler and slot windows (FormMain.ApaxAmaxPages.cs AfterSelect_APAX5070Device/_APAX5000Slot):
//   search     device id 0x50 0x70 and hardware type "BE" (bytes 60-61): the program's image 54.
//   ASCII      (on TCP 502) "$01?SlotInfo" -> the slots' modules "5017;5028;5040;5046";
//              "$01=RefreshIOInfo" acknowledged; "$01?Values,slot,n" -> the slot's channels;
//              "$01?InputRange,slot,ch" -> an APAX-5017 channel's range (as set with "$01=InputRange", else 1: +/- 10 V);
//              "$01DS<slot>" readies the download of a slot module's firmware on TCP 5050 (GroupConfig.cs).
//   Modbus/TCP holding registers from slot x 32 + 1 hold the slot's channels (analog raw counts,
//              digital 0/1); writes are kept, so a value written to an output reads back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace AdamDeviceSim
{
    partial class Module
    {
        public const int SlotRegs = 32;
        /// <summary>The module in each slot of a coupler (null: not a coupler).</summary>
        public string[] Slots;

        // Channels of each slot module and whether they start as analog inputs (raw counts) or
        // digital inputs (alternating 1/0); outputs start at 0.
        private static readonly Dictionary<string, int> s_slotChannels = new Dictionary<string, int>
        {
            { "5017", 12 }, { "5028", 8 }, { "5040", 24 }, { "5046", 24 },
        };

        /// <summary>Plugs the coupler's modules and sets their inputs; its hardware type is "BE" unless --hwtype gave one.</summary>
        public void PlugSlots(bool hardwareTypeGiven, params string[] modules)
        {
            Slots = modules;
            if (!hardwareTypeGiven)
                HardwareType = new byte[] { 0x42, 0x45 };
            for (int s = 0; s < modules.Length; s++)
                s_downloadKinds["S" + s] = "slot " + s + " (" + modules[s] + ") firmware";   // "$01DS<slot>", the group configuration's
            for (int s = 0; s < modules.Length; s++)
                for (int c = 0; c < s_slotChannels[modules[s]]; c++)
                    Regs[s * SlotRegs + c] = modules[s] == "5017" ? (ushort)(0x6000 + 0x0400 * c) : modules[s] == "5040" ? (ushort)((c + 1) % 2) : (ushort)0;
        }

        /// <summary>A coupler's answer to a slot query, or null for the module's own answers.</summary>
        private string SlotQuery(string name, string[] args)
        {
            if (Slots == null)
                return null;
            if (name == "SlotInfo")
                return string.Join(";", Slots);
            int slot;
            string kept;
            if ((name != "Values" && name != "InputRange") || args.Length != 2 || !int.TryParse(args[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out slot) || slot < 0 || slot >= Slots.Length)
                return null;
            if (name == "InputRange")
                return Slots[slot] != "5017" ? null : m_settings.TryGetValue("InputRange," + slot + "," + args[1], out kept) ? kept : "1";
            int count = Math.Min(s_slotChannels[Slots[slot]], Int(args[1]));
            return string.Join(";", Enumerable.Range(slot * SlotRegs, count).Select(i => Regs[i].ToString(CultureInfo.InvariantCulture)).ToArray());
        }
    }
}
