/*
 * Contract for the Modbus tab. The form raises apply and refresh events, and handling code passes
 * data back through RefreshSetting as an untyped object.
 */
namespace Advantech.AdamForm.AdamRestfulLib
{
    public interface ITabModbuslView
    {
        void RefreshSetting(object modbusItemList);

        bool ApplyModbusAddrEnabled { set; }

        event EventHandler_TabModbus_ApplyModbusSetting ApplyModbusSetting;

        event EventHandler_TabModbus_TriggerRefreshSetting TriggerRefreshSetting;

        void ShowMessage(bool isError, string message);
    }
}
