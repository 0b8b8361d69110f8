/*
 * Defines two public string constants, "Raw" and "ReadBack", for shared use.
 */
using Advantech.AmaxLib.Protocol;

namespace Advantech.AmaxLib
{
    public class AmaxAppDefinition
    {
        public const string AoChOutAppendedStr = "Raw";
        public const string AoChReadBackAppendedStr = "ReadBack";
    }
}
