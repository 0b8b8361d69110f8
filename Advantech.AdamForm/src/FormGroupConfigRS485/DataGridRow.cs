/*
 * One row of the module grid, which the presenter fills as text from a DeviceInfo, with Select
 * starting unchecked.
 */
using System;

namespace Advantech.AdamForm.FormGroupConfigRS485
{
    public class DataGridRow
    {
        public bool Select = false;
        public string Address = string.Empty;
        public string Module = string.Empty;
        public string Protocol = string.Empty;
        public string Version = string.Empty;
        public string Supported = string.Empty;
        public string Status = string.Empty;
    }
}
