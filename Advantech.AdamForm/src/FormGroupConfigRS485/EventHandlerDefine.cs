/*
 * Delegates for the RS485 group-configuration form. Each returns bool to report success, and
 * FirmwareUpgrade also takes an int index.
 */
namespace Advantech.AdamForm.FormGroupConfigRS485
{
    public delegate bool EventHandler_ApplyChange();

    public delegate bool EventHandler_ApplyGroup();

    public delegate bool EventHandler_FirmwareUpgrade(int index);

    public delegate bool EventHandler_RequestData();
}
