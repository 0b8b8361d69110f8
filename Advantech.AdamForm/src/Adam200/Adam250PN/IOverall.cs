/*
 * Contract for the Adam250PN overview view: the presenter pushes DI and DO modes, boolean values
 * with error and maintenance alarm flags, and diagnostic text, and the view raises
 * ApplyToggleDoStatusClick.
 */
using System.Collections.Generic;

namespace Advantech.AdamForm.Adam200.Adam250PN
{
    public interface IOverall
    {
        void RefreshDioMode(int[] dioMode);
        void RefreshDoValue(int channel, bool doValue, bool isErrorAlarm, bool isMaintainAlarm);
        void RefreshDiValue(int channel, bool diValue, bool isErrorAlarm, bool isMaintainAlarm);
        void RefreshDiagnosticsStatus(List<string> status);

        event Overall.EventHandler_ApplyToggleDoStatusClick ApplyToggleDoStatusClick;
    }
}
