// Stand-in for Advantech.IOUserCtl.ClassBasicFcn of the outside user-control library: the small
// helpers the forms share - data sets in XML files, registry values of the utility, the
// "allow calibration" switch, file dialogs behind a yes/no question, IP class check, US number
// parsing, list view column fitting and holding a window's redraw.
using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net;
using System.Windows.Forms;
using DeviceServices.IpSearcher;
using Microsoft.Win32;

namespace Advantech.IOUserCtl
{
    public static class ClassBasicFcn
    {
        public const int FILE_ERROR_SUCCESS = 0;
        /// <summary>The user said no or cancelled the dialog; nothing was chosen.</summary>
        public const int FILE_ERROR_NOP = 1;
        /// <summary>The chosen file cannot be used.</summary>
        public const int FILE_ERROR_INCORRECT_FILE = 2;

        /// <summary>Registry key (under the current user) of the utility's own settings.</summary>
        private const string UtilityRegistryKey = @"SOFTWARE\Advantech\Adam.NET Utility";
        private const string CalibrationValueName = "EnableCalibration";
        /// <summary>File, beside the program, that holds the local system's information data set.</summary>
        private const string LocalSystemInfoFile = "LocalSysInfo.xml";

        private static Control s_lockedControl;

        /// <summary>Reads a data set (schema and data) from an XML file.</summary>
        public static bool GetXmlDataset(string fileName, out DataSet dataSet)
        {
            dataSet = new DataSet();
            try
            {
                dataSet.ReadXml(fileName);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Reads the local system's information data set from the file beside the program.</summary>
        public static bool GetXmlDataset(ref DataSet dataSet)
        {
            DataSet loaded;
            if (!GetXmlDataset(Path.Combine(Application.StartupPath, LocalSystemInfoFile), out loaded))
                return false;
            dataSet = loaded;
            return true;
        }

        /// <summary>Writes a data set with its schema to an XML file.</summary>
        public static bool SaveXmlDataset(string fileName, ref DataSet dataSet)
        {
            try
            {
                dataSet.WriteXml(fileName, XmlWriteMode.WriteSchema);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Reads a value of a registry key under the current user; false when key or value is missing.</summary>
        public static bool GetRegistryKeyContext(string keyPath, string valueName, ref string context)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(keyPath, false))
            {
                if (key == null) return false;
                object value = key.GetValue(valueName);
                if (value == null) return false;
                context = value.ToString();
                return true;
            }
        }

        /// <summary>Writes a value of a registry key under the current user, creating the key.</summary>
        public static bool SetRegistryKeyContext(string keyPath, string valueName, string context)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(keyPath))
                {
                    if (key == null) return false;
                    key.SetValue(valueName, context);
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Whether calibration is allowed (the "allow calibration" menu switch, kept in the registry).</summary>
        public static bool GetEnableCalibrationKey()
        {
            string value = "";
            if (!GetRegistryKeyContext(UtilityRegistryKey, CalibrationValueName, ref value))
                return false;
            bool enabled;
            return bool.TryParse(value, out enabled) && enabled;
        }

        public static bool SetEnableCalibrationKey(bool enable)
        {
            return SetRegistryKeyContext(UtilityRegistryKey, CalibrationValueName, enable.ToString());
        }

        /// <summary>
        /// Asks the question (when one is given), then shows an open-file dialog. Returns
        /// FILE_ERROR_SUCCESS with the chosen name, FILE_ERROR_NOP when the user says no or cancels,
        /// FILE_ERROR_INCORRECT_FILE when the chosen file does not exist.
        /// </summary>
        public static int OpenFileProcessYN(string question, string caption, string filter, out string fileName)
        {
            fileName = "";
            if (!AskYesNo(question, caption)) return FILE_ERROR_NOP;
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = filter;
                dialog.RestoreDirectory = true;
                if (dialog.ShowDialog() != DialogResult.OK) return FILE_ERROR_NOP;
                fileName = dialog.FileName;
            }
            return File.Exists(fileName) ? FILE_ERROR_SUCCESS : FILE_ERROR_INCORRECT_FILE;
        }

        /// <summary>
        /// Asks the question (when one is given), then shows a save-file dialog. Returns
        /// FILE_ERROR_SUCCESS with the chosen name, FILE_ERROR_NOP when the user says no or cancels,
        /// FILE_ERROR_INCORRECT_FILE when the chosen name is empty.
        /// </summary>
        public static int SaveFileProcessYN(string question, string caption, string filter, out string fileName)
        {
            fileName = "";
            if (!AskYesNo(question, caption)) return FILE_ERROR_NOP;
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = filter;
                dialog.RestoreDirectory = true;
                if (dialog.ShowDialog() != DialogResult.OK) return FILE_ERROR_NOP;
                fileName = dialog.FileName;
            }
            return fileName.Trim().Length > 0 ? FILE_ERROR_SUCCESS : FILE_ERROR_INCORRECT_FILE;
        }

        private static bool AskYesNo(string question, string caption)
        {
            if (string.IsNullOrEmpty(question)) return true;
            return MessageBox.Show(question, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        /// <summary>
        /// Checks the IP address against its class (A, B or C). A subnet mask shorter than the class's
        /// own mask asks the user whether to go on. Returns false for an address of no usable class,
        /// or when the user answers no.
        /// </summary>
        public static bool IsValidIPClassWithYesNoQuestion(string ip, string subnet)
        {
            IPAddress address, mask;
            if (!IPAddress.TryParse(ip, out address) || !IPAddress.TryParse(subnet, out mask))
            {
                MessageBox.Show("The IP address or subnet mask is invalid!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            char className = IpAddressClass.Of(address);
            if (className == '\0')
            {
                MessageBox.Show("The IP address is not of class A, B or C!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            int classBits = IpAddressClass.MaskBits(className);
            int maskBits = IpAddressClass.CountMaskBits(mask);
            if (maskBits >= classBits) return true;
            return MessageBox.Show(
                string.Format("The subnet mask {0} is wider than the class {1} mask of IP address {2}. Continue?", subnet, className, ip),
                "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        /// <summary>Parses a number written in US style ("1.5"), whatever the machine's culture.</summary>
        public static float ConvertUSSingle(string value)
        {
            return float.Parse(value, NumberStyles.Float, CultureInfo.GetCultureInfo("en-US"));
        }

        /// <summary>Widens each column to its header or its widest cell.</summary>
        public static void AdjustListViewColumns(ref ListView listView)
        {
            Font font = listView.Font;
            for (int c = 0; c < listView.Columns.Count; c++)
            {
                int width = TextRenderer.MeasureText(listView.Columns[c].Text, font).Width;
                foreach (ListViewItem item in listView.Items)
                {
                    if (c < item.SubItems.Count)
                        width = Math.Max(width, TextRenderer.MeasureText(item.SubItems[c].Text, font).Width);
                }
                listView.Columns[c].Width = width + 12;
            }
        }

        /// <summary>
        /// Holds the layout and redraw of the window with the given handle until called again with 0,
        /// which lets it redraw. Returns false when no window has that handle.
        /// </summary>
        public static bool LockWindowUpdate(int hWnd)
        {
            if (hWnd == 0)
            {
                Control locked = s_lockedControl;
                s_lockedControl = null;
                if (locked == null) return false;
                locked.ResumeLayout(true);
                locked.Refresh();
                return true;
            }
            Control control = Control.FromHandle(new IntPtr(hWnd));
            if (control == null) return false;
            if (s_lockedControl != null) s_lockedControl.ResumeLayout(true);
            s_lockedControl = control;
            control.SuspendLayout();
            return true;
        }
    }
}
