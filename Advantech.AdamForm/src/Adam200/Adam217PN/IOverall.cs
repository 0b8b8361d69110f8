/*
 * Contract for the Adam217PN overview view: the presenter pushes channel modes, AI and AO readings
 * with unit and alarm flags, and diagnostic text, and the view raises EvtOverAllOutputClick back.
 */
using System.Collections.Generic;

namespace Advantech.AdamForm.Adam200.Adam217PN
{
    public interface IOverall
    {
        event Overall.EventHandler_OverAllOutputClick EvtOverAllOutputClick;
        void RefreshAioMode(int[] AioMode);
        void RefreshAoValue(int channel, float AoValue, string unit, bool isErrorAlarm, bool isMaintainAlarm);
        void RefreshAiValue(int channel, float AiValue, string unit, bool isErrorAlarm, bool isMaintainAlarm);
        void RefreshDiagnosticsStatus(List<string> status);
    }
}
