/*
 * The role of the external pin: 0 latches the counter and 1 resets it.
 */
namespace Advantech.AmaxLib.Modules
{
    public enum ExternalPinFunction
    {
        Latch_Counter = 0,
        Reset_Counter = 1
    }
}
