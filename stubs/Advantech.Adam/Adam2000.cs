// Stand-in for the module communication library: the wireless coordinator on a serial port.
// Get/Set methods are ASCII exchanges of the generic form described in ModuleObject.cs.
using System;

namespace Advantech.Adam
{
    public class Adam2000 : ModuleObject
    {
        internal Adam2000(AdamBase owner, int address) : base(owner, address)
        {
        }

        public bool GetCoordinator(ref Adam2000Config value)
        {
            string[] f;
            bool ok = Query("Coordinator", out f);
            if (ok)
                value = ParseAdam2000Config(f, 0);
            return ok;
        }

        /// <summary>Slave ids of the modules joined to the coordinator: type 0 end devices, 1 routers.</summary>
        public bool GetNodeIds(int type, out int[] ids)
        {
            string[] f;
            bool ok = Query("NodeIds", out f, Fmt(type));
            ids = ok ? ParseInts(f, 0) : default(int[]);
            return ok;
        }

        /// <summary>The id each of those modules links to (its router, or the coordinator), in GetNodeIds' order.</summary>
        public bool GetNodeParents(int type, out int[] parents)
        {
            string[] f;
            bool ok = Query("NodeParents", out f, Fmt(type));
            parents = ok ? ParseInts(f, 0) : default(int[]);
            return ok;
        }
    }
}
