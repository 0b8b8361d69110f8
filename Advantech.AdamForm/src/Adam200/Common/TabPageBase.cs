/*
 * Contract shared by Adam200 tab pages: RefreshData reports success as a bool,
 * TabSelectedIndexChanged signals page switches, and the events ask the host to toggle its timer
 * or report errors.
 */
namespace Advantech.AdamForm.Adam200.Common
{
    public delegate void EventHandler_SetTimerEnable(bool enable);
    public delegate void EventHandler_AppendErrorMessage(string errMsg);
    public delegate void EventHandler_ShowErrorMessage(bool isError, string title, string errMsg);

    public interface TabPageBase
    {
        event EventHandler_SetTimerEnable SetTimerEnable;
        event EventHandler_AppendErrorMessage AppendErrorMessage;
        event EventHandler_ShowErrorMessage ShowErrorMessage;

        bool RefreshData();
        void TabSelectedIndexChanged();
    }
}
