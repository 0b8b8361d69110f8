/*
 * Contract for the RS485 group-configuration form. Handling code pushes grid rows, per-address
 * name and status updates, progress as a max/value pair, and the overall UIStatus into the form.
 */
namespace Advantech.AdamForm.FormGroupConfigRS485
{
    public interface FormGroupConfigRS485IView
    {
        void ShowMessage(bool is_error, string msg);

        void SetUIStatus(UIStatus ui_status);

        void AddModuleDataItem(DataGridRow row_data);

        void RefreshModuleList(System.Collections.Generic.List<DataGridRow> row_data_list);

        void UpdateDeviceName(int address, string name);

        void UpdateDeviceStatus(int address, string status);

        void UpdateProgressPercentage(int max, int value);
    }
}
