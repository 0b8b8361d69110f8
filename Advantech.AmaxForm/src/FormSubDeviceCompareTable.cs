/*
 * Fills a read-only grid that pairs the sub-device lists from the stored config file and from the
 * current scan by position, showing name, product code, revision and PDO assignment for each side.
 * Each row is checked on its own with JsonDeviceInfoHelper.VerifyDeviceListMatchHelper and tinted
 * when the pair does not match or one side is missing. The clear button raises
 * ClearFlexibleModeConfigFile only after a Yes confirmation, then closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Advantech.AmaxForm.ConfigPages;

namespace Advantech.AmaxForm
{
    /// <summary>
    /// Shows the sub-devices stored in a config file beside the ones found now, one row per
    /// position, and marks the rows that differ. The clear button (shown when asked for) raises
    /// ClearFlexibleModeConfigFile so the caller can remove the stored file.
    /// </summary>
    public class FormSubDeviceCompareTable : Form
    {
        public delegate void EventHandler_ClearFlexibleModeConfigFile();
        public event EventHandler_ClearFlexibleModeConfigFile ClearFlexibleModeConfigFile;

        private readonly DataGridView gridCompare = new DataGridView();
        private readonly Button btnClear = new Button();
        private readonly Button btnClose = new Button();

        public FormSubDeviceCompareTable(List<FmDeviceInfo> deviceListInFile, List<FmDeviceInfo> deviceListNow, bool isIoAssignTbl)
        {
            Text = "Sub-device Comparison";
            Size = new Size(760, 420);
            StartPosition = FormStartPosition.CenterParent;

            gridCompare.Dock = DockStyle.Fill;
            gridCompare.ReadOnly = true;
            gridCompare.AllowUserToAddRows = false;
            gridCompare.RowHeadersVisible = false;
            gridCompare.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            gridCompare.Columns.Add("colNo", "No.");
            gridCompare.Columns.Add("colFile", "Config File");
            gridCompare.Columns.Add("colFilePdo", "PDO Assignment (File)");
            gridCompare.Columns.Add("colNow", "Current");
            gridCompare.Columns.Add("colNowPdo", "PDO Assignment (Current)");

            // Rows run to the longer list; e.g. three devices in the file and five now give five
            // rows, the last two with empty file columns.
            int count = Math.Max(deviceListInFile.Count, deviceListNow.Count);
            for (int i = 0; i < count; i++)
            {
                // Nullable wrappers mark positions past the end of a list, so such cells stay
                // empty instead of failing.
                FmDeviceInfo? inFile = i < deviceListInFile.Count ? deviceListInFile[i] : (FmDeviceInfo?)null;
                FmDeviceInfo? now = i < deviceListNow.Count ? deviceListNow[i] : (FmDeviceInfo?)null;
                int row = gridCompare.Rows.Add(i + 1, Describe(inFile), inFile.HasValue ? inFile.Value.pdoAssign : "",
                    Describe(now), now.HasValue ? now.Value.pdoAssign : "");
                // Each pair is wrapped in one-item lists, so the match test covers only this
                // position, never the whole lists.
                bool isMatched = inFile.HasValue && now.HasValue &&
                    JsonDeviceInfoHelper.VerifyDeviceListMatchHelper(new List<FmDeviceInfo> { inFile.Value }, new List<FmDeviceInfo> { now.Value });
                // A missing side also counts as unmatched.
                if (!isMatched)
                    gridCompare.Rows[row].DefaultCellStyle.BackColor = Color.MistyRose;
            }

            var panelButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 40 };
            btnClose.Text = "Close";
            btnClose.Click += (s, e) => Close();
            btnClear.Text = "Clear Config File";
            btnClear.AutoSize = true;
            // The clear button is offered only when isIoAssignTbl is true.
            btnClear.Visible = isIoAssignTbl;
            btnClear.Click += btnClear_Click;
            panelButtons.Controls.Add(btnClose);
            panelButtons.Controls.Add(btnClear);

            Controls.Add(gridCompare);
            Controls.Add(panelButtons);
        }

        private static string Describe(FmDeviceInfo? device)
        {
            if (!device.HasValue)
                return "";
            // Product code and revision are shown as eight upper-case hex digits with a 0x prefix.
            return string.Format("{0} (0x{1:X8}, Rev 0x{2:X8})", device.Value.deviceName, device.Value.productCode, device.Value.revisionNumber);
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            // Anything but Yes leaves the dialog open and raises nothing.
            if (MessageBox.Show("Clear the config file stored in the device?", "Confirm", MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;
            if (ClearFlexibleModeConfigFile != null)
                ClearFlexibleModeConfigFile();
            Close();
        }
    }
}
