/*
 * Repeats the library's FunctionBitMap values under ModuleInfoCollecter.FunctionBitMap, so callers
 * can name module functions through this class. Each constant equals the library value of the same
 * name.
 */
namespace Advantech.AmaxLib.Modules
{
    /// <summary>
    /// Names the module functions a sub-device offers, for looking modules up by function.
    /// </summary>
    public static class ModuleInfoCollecter
    {
        /// <summary>
        /// Being const, these values are copied into code that uses them when that code is
        /// compiled.
        /// </summary>
        public static class FunctionBitMap
        {
            public const AmaxLib.FunctionBitMap AI = AmaxLib.FunctionBitMap.AI;
            public const AmaxLib.FunctionBitMap AO = AmaxLib.FunctionBitMap.AO;
            public const AmaxLib.FunctionBitMap DI = AmaxLib.FunctionBitMap.DI;
            public const AmaxLib.FunctionBitMap DO = AmaxLib.FunctionBitMap.DO;
            public const AmaxLib.FunctionBitMap CNT = AmaxLib.FunctionBitMap.CNT;
            public const AmaxLib.FunctionBitMap Power = AmaxLib.FunctionBitMap.Power;
            public const AmaxLib.FunctionBitMap COM = AmaxLib.FunctionBitMap.COM;
        }
    }
}
