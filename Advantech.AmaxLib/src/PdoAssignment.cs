/*
 * One PDO assignment record: an index held as a string, SmIdx, and the Specified and HasExclude
 * flags.
 */
namespace Advantech.AmaxLib
{
    public struct PdoAssignment
    {
        public string Index;
        public bool Specified;
        public int SmIdx;
        public bool HasExclude;
    };
}
