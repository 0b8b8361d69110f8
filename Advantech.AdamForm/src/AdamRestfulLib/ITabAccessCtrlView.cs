/*
 * Contract for the access-control tab. The form raises events to apply the mode, apply one IP/MAC
 * entry or request a refresh. Handling code reads table cells through the two GetSecrity methods
 * and pushes data back via RefreshSetting, whose argument is typed object.
 */
namespace Advantech.AdamForm.AdamRestfulLib
{
    public interface ITabAccessCtrlView
    {
        int ControlledMode { get; set; }

        bool ApplyAccessCtrlModeEnabled { set; }

        bool ApplyIpMacEnabled { set; }

        string GetSecrityColumnValue(int rowIndex, int columnIndex);

        bool GetSecrityEnableState(int index);

        void RefreshSetting(object accessCtrlJsonFormat);

        void ShowMessage(bool isError, string message);

        event EventHandler_TabAccessCtrl_ApplySecurityMode ApplySecurityMode;

        event EventHandler_TabAccessCtrl_ApplySecuritySetting ApplySecuritySetting;

        event EventHandler_TabAccessCtrl_TriggerRefreshSetting TriggerRefreshSetting;
    }
}
