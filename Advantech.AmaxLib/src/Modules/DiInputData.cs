/*
 * The state of one digital input channel, held as a single bool.
 */
namespace Advantech.AmaxLib.Modules
{
    public struct DiInputData
    {
        public bool diStatus;
    }
}
