using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Advantech.AdamForm.AdamRestfulLib;

namespace Advantech.AdamForm.SecureMode.TabEventLog
{
    /// <summary>
    /// One shown row of the event log grid, with the record it came from.
    /// </summary>
    public class EventLogGridRow
    {
        public EventLogRecord OriginalSource { get; set; }
        public int Index { get; set; }
        public string TimestampLocal { get; set; }
        public string EventCatalog { get; set; }
        public string EventDisplay { get; set; }
        public string UserDisplay { get; set; }
        public string EventMessage { get; set; }
        public string Severity { get; set; }
    }

    /// <summary>
    /// Event log tab of the secure-mode window: what to read, local filters, the log grid and a
    /// summary line.
    /// </summary>
    public class TabEventLogView : UserControl
    {
        public event EventHandler_TabEventLog_RetrieveClicked RetrieveClicked;
        public event EventHandler_TabEventLog_LoadPreviousClicked LoadPreviousClicked;
        public event EventHandler_TabEventLog_ExportCsvClicked ExportCsvClicked;
        public event EventHandler_TabEventLog_ClearLogsClicked ClearLogsClicked;
        public event EventHandler_TabEventLog_ApplyLocalFilterClicked ApplyLocalFilterClicked;

        private ComboBox cbxRange, cbxLevel;
        private CheckBox chkDate;
        private DateTimePicker dtpStart, dtpStop;
        private TextBox txtSearch;
        private Button btnRetrieve, btnLoadPrevious, btnExportCsv, btnClearLogs, btnFilter;
        private DataGridView dgvLogs;
        private Label lblSummary;

        public TabEventLogView()
        {
            cbxRange = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(12, 12), Width = 110 };
            cbxRange.Items.AddRange(new object[] { "Latest 100", "Latest 1000", "All" });
            cbxRange.SelectedIndex = 0;
            btnRetrieve = MakeButton("Retrieve", 130, 11, (s, e) => RetrieveClicked?.Invoke());
            btnLoadPrevious = MakeButton("Load previous", 220, 11, (s, e) => LoadPreviousClicked?.Invoke());
            btnExportCsv = MakeButton("Export CSV", 310, 11, btnExportCsv_Click);
            btnClearLogs = MakeButton("Clear logs", 400, 11, (s, e) => ClearLogsClicked?.Invoke());

            cbxLevel = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(12, 44), Width = 110 };
            cbxLevel.Items.AddRange(new object[] { "All", "Warning+", "Error" });
            cbxLevel.SelectedIndex = 0;
            chkDate = new CheckBox { Text = "Date", Location = new Point(130, 46), Width = 55 };
            dtpStart = new DateTimePicker { Format = DateTimePickerFormat.Short, Location = new Point(186, 44), Width = 100 };
            dtpStop = new DateTimePicker { Format = DateTimePickerFormat.Short, Location = new Point(292, 44), Width = 100 };
            txtSearch = new TextBox { Location = new Point(400, 44), Width = 120 };
            btnFilter = MakeButton("Filter", 526, 43, (s, e) => ApplyLocalFilterClicked?.Invoke());

            dgvLogs = new DataGridView
            {
                Location = new Point(12, 76),
                Size = new Size(700, 300),
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                ReadOnly = true,
                RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
            };
            foreach (string header in new[] { "No.", "Time", "Catalog", "Event", "User", "Message", "Severity" })
            {
                dgvLogs.Columns.Add(header, header);
            }
            lblSummary = new Label { Location = new Point(12, 384), AutoSize = true, Anchor = AnchorStyles.Bottom | AnchorStyles.Left };

            Controls.AddRange(new Control[] { cbxRange, btnRetrieve, btnLoadPrevious, btnExportCsv, btnClearLogs,
                cbxLevel, chkDate, dtpStart, dtpStop, txtSearch, btnFilter, dgvLogs, lblSummary });
            Dock = DockStyle.Fill;
        }

        private static Button MakeButton(string text, int x, int y, EventHandler onClick)
        {
            Button button = new Button { Text = text, Location = new Point(x, y), Width = 86 };
            button.Click += onClick;
            return button;
        }

        private void btnExportCsv_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = "CSV files (*.csv)|*.csv", FileName = "EventLog.csv" })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    ExportCsvClicked?.Invoke(dialog.FileName);
                }
            }
        }

        public int RetrieveRangeIndex { get { return cbxRange.SelectedIndex; } }
        public int LogLevelIndex { get { return cbxLevel.SelectedIndex; } }
        public bool DateFilterEnabled { get { return chkDate.Checked; } }
        public DateTime StartDate { get { return dtpStart.Value; } }
        public DateTime StopDate { get { return dtpStop.Value; } }
        public string SearchKeyword { get { return txtSearch.Text; } }

        public bool RetrieveEnabled { set { btnRetrieve.Enabled = value; } }
        public bool LoadPreviousEnabled { set { btnLoadPrevious.Enabled = value; } }
        public bool ExportCsvEnabled { set { btnExportCsv.Enabled = value; } }
        public bool ClearLogsEnabled { get { return btnClearLogs.Enabled; } set { btnClearLogs.Enabled = value; } }

        public bool ConfirmClearLogs()
        {
            return MessageBox.Show("Clear all event logs on the module?", "Confirm",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        public void SetGridRows(List<EventLogGridRow> rows)
        {
            dgvLogs.SuspendLayout();
            dgvLogs.Rows.Clear();
            foreach (EventLogGridRow row in rows)
            {
                int index = dgvLogs.Rows.Add(row.Index, row.TimestampLocal, row.EventCatalog, row.EventDisplay,
                    row.UserDisplay, row.EventMessage, row.Severity);
                dgvLogs.Rows[index].Tag = row.OriginalSource;
            }
            dgvLogs.ResumeLayout();
        }

        /// <summary>
        /// Selects and scrolls to the row shown for the given record, if it is still in the grid.
        /// </summary>
        public void SetGridAnchorItems(EventLogRecord record)
        {
            foreach (DataGridViewRow row in dgvLogs.Rows)
            {
                if (ReferenceEquals(row.Tag, record))
                {
                    dgvLogs.ClearSelection();
                    row.Selected = true;
                    dgvLogs.FirstDisplayedScrollingRowIndex = row.Index;
                    return;
                }
            }
        }

        public void UpdateSummary(int shown, int total, double percent)
        {
            lblSummary.Text = string.Format("Shown: {0}   Total on module: {1}   Storage used: {2:0.0}%", shown, total, percent);
        }

        public void ShowMessage(bool isAlert, string message)
        {
            MessageBox.Show(message, isAlert ? "Error" : "Information", MessageBoxButtons.OK,
                isAlert ? MessageBoxIcon.Error : MessageBoxIcon.Information);
        }
    }
}
