using System;
using System.Data;
using Advantech.Adam;
using Advantech.AdamForm;

namespace AdamNET
{
    /// <summary>
    /// Members of the main window that its other partial files use but none declares: the
    /// windows of the ADAM-4500/5510 series and the ADAM-5000 slot modules on a serial port, the
    /// current coordinator of the wireless tree, and the reading of a saved serial setting.
    /// </summary>
    public partial class FormMain
    {
        private FormAdam418P frmAdam418P = null;
        private FormAdam418PW frmAdam418PW = null;
        private FormAdam4530 frmAdam4530 = null;
        private FormAdam4552 frmAdam4552 = null;
        private FormAdam4570 frmAdam4570 = null;
        private FormAdam4572 frmAdam4572 = null;
        private FormAdam4574 frmAdam4574 = null;
        private FormAdam4502I frmAdam4502I = null;
        private FormAdam5511_5510 frmAdam5511_10 = null;
        private FormAdam4513 frmAdam4513 = null;
        private FormAdam5512_5513 frmAdam5512_13 = null;
        private FormAdam4513_034 frmAdam4513_034 = null;
        private FormAdam5514_5520_40 frmAdam5514_20 = null;
        private FormAdam4521I frmAdam4521I = null;
        private FormAdam4541 frmAdam4541 = null;
        private FormAdam4542 frmAdam4542 = null;
        private FormAdam4543 frmAdam4543 = null;
        private FormAdam4544 frmAdam4544 = null;
        private FormAdam550 frmAdam550 = null;
        private FormAdam573 frmAdam573 = null;
        private FormAdam4550_I232 frmAdam4550_I232 = null;
        private FormAdam5510EX frmAdam5510EX = null;
        private Form5069 frm5069 = null;
        private Form5169 frm5169 = null;
        private FormAdamTCPOther3 frmAdamTCPOther3 = null;

        // WSN: registry path and name of the coordinator shown last
        private string m_strCoordinatorCurrPath = "";
        private string m_strCoordinatorCurrName = "";

        /// <summary>
        /// Reads a saved serial device row: the timeout from "Timeout2" (the slot the serial rows
        /// keep it in), the scan interval from "Timeout3" (the same slot the Ethernet rows keep it
        /// in) and the port settings from the enum names stored by ToString. A column that is
        /// missing or does not parse gives 9600, 8 data bits, no parity, one stop bit and the
        /// default times.
        /// </summary>
        internal static void GetCOMsetting(out int timeout, out int scanInterval, out Baudrate baudrate, out Databits databits, out Parity parity, out Stopbits stopbits, DataRow row)
        {
            timeout = ReadRowInt(row, "Timeout2", 300);
            scanInterval = ReadRowInt(row, "Timeout3", 1000);
            baudrate = ReadRowEnum(row, "Baudrate", Baudrate.Baud_9600);
            databits = ReadRowEnum(row, "Databits", Databits.Bits_8);
            parity = ReadRowEnum(row, "Parity", Parity.Parity_None);
            stopbits = ReadRowEnum(row, "Stopbits", Stopbits.OneBit);
        }

        private static int ReadRowInt(DataRow row, string column, int fallback)
        {
            int value;
            if (row.Table.Columns.Contains(column) && int.TryParse(row[column].ToString(), out value))
                return value;
            return fallback;
        }

        private static T ReadRowEnum<T>(DataRow row, string column, T fallback) where T : struct
        {
            T value;
            if (row.Table.Columns.Contains(column) && Enum.TryParse(row[column].ToString(), true, out value))
                return value;
            return fallback;
        }
    }
}
