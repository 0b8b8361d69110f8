/*
 * The state to write to one digital output channel, held as a bool.
 */
namespace Advantech.AmaxLib.Modules
{
    public struct DoOutputData
    {
        public bool doStatus;
    }
}
