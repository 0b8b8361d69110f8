using System.Timers;

namespace Advantech.AdamForm.AdamRestfulLib
{
    /// <summary>
    /// Represents the status of an event log task.
    /// </summary>
    public enum EventLogTaskStatus
    {
        /// <summary>
        /// Status of a task over its life, from Pending through Processing to Finished or Failed.
        /// </summary>
        Pending,
        Processing,
        Finished,
        Failed
    }
}
