/*
 * String constants for module type names, grouped by the comments above them. Each value spells
 * its identifier with hyphens in place of underscores, except the two QS constants. Because they
 * are const, the strings are copied into calling assemblies at compile time, so changing one
 * requires those callers to be rebuilt.
 */
using Advantech.AmaxLib.Core;

namespace Advantech.AmaxLib
{
    public static class DeviceNames
    {
        // AMAX Modular I/O modules
        public const string AMAX_4870 = "AMAX-4870";
        public const string AMAX_5074 = "AMAX-5074";
        // Local I/Os
        public const string AMAX_5001 = "AMAX-5001";
        public const string AMAX_5051 = "AMAX-5051";
        public const string AMAX_5052 = "AMAX-5052";
        public const string AMAX_5056 = "AMAX-5056";
        /// <summary>
        /// An SO variant has its own value. An exact comparison against AMAX_5056 does not match
        /// it, but a prefix test on the base name would.
        /// </summary>
        public const string AMAX_5056SO = "AMAX-5056SO";
        public const string AMAX_5057 = "AMAX-5057";
        public const string AMAX_5057SO = "AMAX-5057SO";
        public const string AMAX_5015 = "AMAX-5015";
        // Remote I/Os
        public const string AMAX_5017V = "AMAX-5017V";
        public const string AMAX_5017C = "AMAX-5017C";
        public const string AMAX_5017H = "AMAX-5017H";
        public const string AMAX_5018 = "AMAX-5018";
        public const string AMAX_5024 = "AMAX-5024";
        public const string AMAX_5080 = "AMAX-5080";
        public const string AMAX_5060 = "AMAX-5060";
        public const string AMAX_5090 = "AMAX-5090";
        public const string AMAX_5081 = "AMAX-5081";

        // Local Shelf I/O modules
        public const string AMAX_QS_V_H6 = "QS-V-H6";
        public const string AMAX_5017VW = "AMAX-5017VW";
        public const string AMAX_QS_SW = "QS-SW";

        /// <summary>
        /// The ECYR_ and CPX_R_ groups have no heading comment. Each value still spells its
        /// identifier, e.g. ECYR_IOS056SO holds "ECYR-IOS056SO".
        /// </summary>
        public const string ECYR_IOS074 = "ECYR-IOS074";
        public const string ECYR_IOS001 = "ECYR-IOS001";
        public const string ECYR_IOS090 = "ECYR-IOS090";
        public const string ECYR_IOS081 = "ECYR-IOS081";
        public const string ECYR_IOS051 = "ECYR-IOS051";
        public const string ECYR_IOS052 = "ECYR-IOS052";
        public const string ECYR_IOS056 = "ECYR-IOS056";
        public const string ECYR_IOS056SO = "ECYR-IOS056SO";
        public const string ECYR_IOS057 = "ECYR-IOS057";
        public const string ECYR_IOS057SO = "ECYR-IOS057SO";
        public const string ECYR_IOS060 = "ECYR-IOS060";
        public const string ECYR_IOS017H = "ECYR-IOS017H";

        public const string CPX_R_EC = "CPX-R-EC";  

        public const string CPX_R_PS_4DI = "CPX-R-PS-4DI";  

        public const string CPX_R_RS232  = "CPX-R-RS232"; 

        public const string CPX_R_1TTL = "CPX-R-1TTL"; 

        public const string CPX_R_8DI  = "CPX-R-8DI"; 
                                         
        public const string CPX_R_16DI = "CPX-R-16DI";
                                         
        /// <summary>
        /// NPN variants extend a base name, so CPX_R_8DO's value is a prefix of CPX_R_8DO_NPN's.
        /// </summary>
        public const string CPX_R_8DO_NPN  = "CPX-R-8DO-NPN"; 
                                         
        public const string CPX_R_16DO_NPN = "CPX-R-16DO-NPN";
                                         
        public const string CPX_R_8DO = "CPX-R-8DO"; 
                                         
        public const string CPX_R_16DO = "CPX-R-16DO";
                                         
        public const string CPX_R_4DOR_2DI = "CPX-R-4DOR-2DI";
        

    }
}
