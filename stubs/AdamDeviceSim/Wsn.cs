// Stand-in for a wireless sensor network on the serial line (--serial-type WSN): a coordinator at
// the serial address (01) with the end devices 02 (an ADAM-4015, temperatures) and 03 (an ADAM-4017)
// and the router 04 (an ADAM-4015) joined to it, for the program's wireless tree
// (AdamNET/src/Advantech.WsnForm/WsnWindows.cs):
//   "$AA?Coordinator"  the coordinator's device type, 0 (with --boot-loader 1: bit 15, its boot loader runs)
//   "$AA?NodeIds,t"    the slave ids joined to it: t 0 end devices ("2;3"), 1 routers ("4")
//   "$AA?NodeParents,t" the id each of them links to: end device 02 through the router 04, 03 and
//                      the router straight to the coordinator ("4;1", "1")
//   a command for a joined id is relayed to that module, which answers as a serial module of its
//   model ($AAM name, $AAF firmware, "$AA?Values,0,n" its input values, ...).
using System.Linq;

namespace AdamDeviceSim
{
    partial class Module
    {
        /// <summary>The modules joined to a coordinator: commands for their ids are relayed to them.</summary>
        public Module[] Joined;

        /// <summary>Plays a coordinator with the end devices and routers joined to it, each linked to the id in parents (end devices first).</summary>
        public void Coordinate(Module[] endDevices, Module[] routers, int[] parents, bool bootLoader)
        {
            Joined = endDevices.Concat(routers).ToArray();
            m_settings["Coordinator"] = bootLoader ? "32768" : "0";   // bit 15: its radio runs its boot loader
            m_settings["NodeIds,0"] = string.Join(";", endDevices.Select(m => m.Address));
            m_settings["NodeIds,1"] = string.Join(";", routers.Select(m => m.Address));
            m_settings["NodeParents,0"] = string.Join(";", parents.Take(endDevices.Length));
            m_settings["NodeParents,1"] = string.Join(";", parents.Skip(endDevices.Length));
        }
    }

    static partial class Program
    {
        private static Module Coordinator(int address, string firmware, bool bootLoader)
        {
            Module coordinator = new Module(new Model(), true, firmware);
            coordinator.Address = address;
            coordinator.ModelName = "Coordinator";
            coordinator.Coordinate(new[] { Joined("4015", 2, firmware), Joined("4017", 3, firmware) }, new[] { Joined("4015", 4, firmware) }, new[] { 4, address, address }, bootLoader);
            Log("serial: coordinator at " + address.ToString("X2") + ", end devices 02 (4015, through router 04), 03 (4017), router 04 (4015)");
            return coordinator;
        }

        private static Module Joined(string type, int address, string firmware)
        {
            Module module = new Module(Model.Of(type), true, firmware);
            module.Address = address;
            return module;
        }
    }
}
