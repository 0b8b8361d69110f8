/*
 * Enums for the RS485 group-configuration form: grid columns numbered 0 to 6 in order, per-device
 * status, overall UI status and fixed register numbers.
 */
namespace Advantech.AdamForm.FormGroupConfigRS485
{
    /// <summary>
    ///  data com devices
    /// </summary>
    internal enum DataGridColumn
    {
        SELECT = 0,
        ADDRESS = 1,
        MODULE = 2,
        PROTOCOL = 3,
        VERSION = 4,
        SUPPORT = 5,
        STATUS = 6

    }

    public enum DeviceStatus
    {
        Normal,
        Initializing,
        Initialized,
        Downloading,
        Suspended,
        Successed,
        Failed
    }

    public enum UIStatus
    {
        Editable,
        Upgrading,
        Finish,

    }

    public enum ModbusRegIndex
    {
        /// <summary>
        /// Evaluates to 213, one past SWITCH_MODE_4000 at 212. SWITCH_MODE_500 likewise evaluates
        /// to 2001.
        /// </summary>
        FW_VER_4000 = 212 + 1,
        FW_VER_500 = 233,
        SWITCH_MODE_4000 = 212,
        SWITCH_MODE_500 = 2000 + 1,
    }
}
