/*
 * DO channel modes numbered 0 to 2: plain output, single pulse output and continuous pulse output.
 * Each carries display text in a Description attribute.
 */
using System.ComponentModel;

namespace Advantech.AmaxLib.Modules
{
    public enum DoPulseOutMode
    {
        [Description("DO")]
        DoMode = 0,
        [Description("PulseOutMode Single")]
        PulseOutModeSingle = 1,
        [Description("PulseOutMode Continuous")]
        PulseOutModeContinuous = 2
    }
}
