/*
 * DI channel modes numbered 0 to 3. Each has display text in a System.ComponentModel Description
 * attribute, which can be read back through reflection.
 */
using System.ComponentModel;

namespace Advantech.AmaxLib.Modules
{
    public enum DiCounterMode
    {
        [Description("DI")]
        DiMode = 0,
        [Description("Counter")]
        CounterMode = 1,
        [Description("Low to High latch mode")]
        LowToHighLatchMode = 2,
        [Description("High to Low latch mode")]
        HighToLowLatchMode = 3
    }
}
