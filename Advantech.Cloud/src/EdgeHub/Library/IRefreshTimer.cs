/*
 * Abstracts a timer as an Enabled switch plus a Tick event.
 */
using System;

namespace Advantech.EdgeHub.Library
{
    public interface IRefreshTimer
    {
        bool Enabled { get; set; }
        event EventHandler Tick;
    }
}
