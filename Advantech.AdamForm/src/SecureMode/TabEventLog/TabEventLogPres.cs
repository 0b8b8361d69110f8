/*
 * Drives an event log tab: it reads log records from the device through ExecuteApiSafe in pages of
 * at most 100, keeps them in memory, filters them locally by severity, date and keyword, and hands
 * grid rows and a summary to the view. Retrieval, paging and CSV export do their fetching or
 * writing inside Task.Run and apply the results after the await. Clearing the log instead starts a
 * device task that a WinForms timer polls until it reports success or failure. m_isBusy, changed
 * only through SetBusy, keeps these operations from overlapping. The account list loaded at
 * construction supplies user names for both the grid and the CSV.
 */
using Advantech.AdamForm.CommonLib;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Advantech.AdamForm.AdamRestfulLib;


namespace Advantech.AdamForm.SecureMode.TabEventLog
{
    /// <summary>
    /// Presenter that owns all paging, filter and delete-task state for one view and one device
    /// session.
    /// </summary>
    public class TabEventLogPres : AdamPresenterBase
    {
        private TabEventLogView m_view;
        /// <summary>
        /// Every record fetched so far, in device offset order. A full retrieve clears it,
        /// LoadPreviousAsync appends to its end, and filtering only reads it.
        /// </summary>
        private readonly List<Advantech.AdamForm.AdamRestfulLib.EventLogRecord> m_loadedRecords = new List<Advantech.AdamForm.AdamRestfulLib.EventLogRecord>();
        /// <summary>
        /// The list currently shown in the grid. It is replaced by a new list on every render and
        /// is the source for CSV export and for the anchor row kept across re-renders.
        /// </summary>
        private List<Advantech.AdamForm.AdamRestfulLib.EventLogRecord> m_filteredRecords = new List<Advantech.AdamForm.AdamRestfulLib.EventLogRecord>();
        /// <summary>
        /// Record count reported by the device metadata, not the number of records loaded.
        /// </summary>
        private int m_totalRecords;
        /// <summary>
        /// Device offset of the last page fetched; LoadPreviousAsync continues from here.
        /// </summary>
        private int m_baseOffset;
        /// <summary>
        /// Set and cleared only by SetBusy. Each async operation returns early while it is set, so
        /// a second click during a running operation is dropped.
        /// </summary>
        private bool m_isBusy;
        /// <summary>
        /// Capacity used only to turn m_totalRecords into the fill percentage, where 10240 records
        /// equals 100%.
        /// </summary>
        private const int DeviceMaxRecords = 10 * 1024;
        /// <summary>
        /// Upper bound on records per QueryEventLogs request; also the size of the default range
        /// and of each load-previous step.
        /// </summary>
        private const int PageLimit = 100;

        /// <summary>
        /// Id of the running delete task. When it is null or empty, the timer tick shuts polling
        /// down.
        /// </summary>
        private string m_deleteTaskId;
        /// <summary>
        /// Milliseconds between status polls; replaced by the device-suggested interval when a
        /// delete starts.
        /// </summary>
        private int m_taskPollIntervalMs = 1000;
        private Timer m_taskPollTimer;
        /// <summary>
        /// Values follow the view's range index as mapped in GetSelectedRetrieveRange.
        /// </summary>
        private enum RetrieveRangeOption
        {
            Latest100 = 0,
            Latest1000 = 1,
            All = 2,
        }

        /// <summary>
        /// Filled by RefreshAccountList. It stays null if that call fails or the session expired,
        /// and is passed as-is to the parser and the name lookup.
        /// </summary>
        private List<AccountLevel> m_accountLevelList;

        /// <summary>
        /// Initialize runs before InitializeView, which looks up the session through SessionManager
        /// and MacAddress. The account list is then fetched synchronously, before any retrieve, so
        /// names can be resolved.
        /// </summary>
        public TabEventLogPres(TabEventLogView tabEventLogView, DeviceSessionManager deviceSessionManager, string macAddress)
        {
            Initialize(deviceSessionManager, macAddress);
            m_view = tabEventLogView;
            InitializeView();
            RefreshAccountList();
        }

        private void InitializeView()
        {
            m_view.RetrieveClicked += View_OnRetrieveClicked;
            m_view.LoadPreviousClicked += View_OnLoadPreviousClicked;
            m_view.ClearLogsClicked += View_OnClearLogsClicked;
            m_view.ExportCsvClicked += View_OnExportCsvClicked;
            m_view.ApplyLocalFilterClicked += View_OnApplyLocalFilterClicked;

            var session = SessionManager.GetSession(MacAddress);
            // With no session the level falls back to User, so Clear Logs starts disabled; SetBusy
            // repeats this check each time it runs.
            var levelRight = session != null ? (AccountLevelType)session.LevelType : AccountLevelType.User;

            m_view.ClearLogsEnabled = (levelRight == AccountLevelType.Admin);

            // Nothing is loaded yet, so paging and export stay off until the first render enables
            // them.
            m_view.LoadPreviousEnabled = false;
            m_view.ExportCsvEnabled = false;
        }

        private void RefreshAccountList()
        {
            // Runs on the calling thread; the lambda returns null when GetAccountList reports
            // failure.
            var result = ExecuteApiSafe(client =>
            {
                if (!client.UserAccount.GetAccountList(out List<AccountLevel> list))
                    return null;
                return list;
            });

            // An expired session is silent here, unlike the retrieve paths, which show a message.
            if (result.IsSessionExpired)
                return;

            if (result.Success)
            {
                m_accountLevelList = result.Data;
            }
            else
            {
                m_view.ShowMessage(isAlert: true, "Failed to retrieve user account list.");
            }
        }

        /// <summary>
        /// Re-runs the currently selected range from offset 0. The returned task is discarded, so
        /// callers cannot await it.
        /// </summary>
        public void RefreshPage()
        {
            _ = RetrieveBySelectionAsync(resetRange: true);
        }

        #region View events
        private bool View_OnRetrieveClicked()
        {
            // The handler returns true as soon as the work is started, not when it completes.
            _ = RetrieveBySelectionAsync(resetRange: true);
            return true;
        }

        private bool View_OnLoadPreviousClicked()
        {
            _ = LoadPreviousAsync();
            return true;
        }

        private bool View_OnClearLogsClicked()
        {
            // ClearLogsEnabled is true only for an Admin session while not busy, so this check
            // serves as both the permission gate and the busy gate.
            if (!m_view.ClearLogsEnabled)
                return false;

            if (!m_view.ConfirmClearLogs())
                return false;

            _ = ClearAllLogsAsync();
            return true;
        }

        private bool View_OnExportCsvClicked(string filePath)
        {
            // A blank path returns false without starting an export.
            if (string.IsNullOrWhiteSpace(filePath))
                return false;

            _ = ExportCsvAsync(filePath);
            return true;
        }

        /// <summary>
        /// Re-filters only what is already loaded; no device call is made.
        /// </summary>
        private bool View_OnApplyLocalFilterClicked()
        {
            ApplyLocalFiltersAndRender();
            return true;
        }
        #endregion

        private async Task RetrieveBySelectionAsync(bool resetRange)
        {
            var option = GetSelectedRetrieveRange();
            await RetrieveRangeAsync(option, resetRange);
        }

        private RetrieveRangeOption GetSelectedRetrieveRange()
        {
            // Index 1 gives 1000 and index 2 gives all records; any other value, such as 0 or -1,
            // falls back to the latest 100.
            switch (m_view.RetrieveRangeIndex)
            {
                case 1:
                    return RetrieveRangeOption.Latest1000;
                case 2:
                    return RetrieveRangeOption.All;
                default:
                    return RetrieveRangeOption.Latest100;
            }
        }

        private async Task RetrieveRangeAsync(RetrieveRangeOption option, bool resetRange)
        {
            if (m_isBusy) return;

            SetBusy(true);
            try
            {
                // FetchRange makes several blocking API calls, so it runs on the thread pool;
                // fields are only updated after the await.
                var result = await Task.Run(() => FetchRange(option));
                if (result.IsSessionExpired)
                {
                    m_view.ShowMessage(true, "Session expired. Please login again.");
                    return;
                }

                // On failure or expiry, the previously loaded records and the view stay unchanged.
                if (!result.Success)
                {
                    m_view.ShowMessage(true, $"Failed to retrieve event logs: {result.ErrorMessage}");
                    return;
                }

                m_totalRecords = result.Total;
                m_baseOffset = result.BaseOffset;
                // A full retrieve replaces everything loaded, so pages gathered by earlier
                // load-previous calls are dropped.
                m_loadedRecords.Clear();
                m_loadedRecords.AddRange(result.Records);

                ApplyLocalFiltersAndRender();
            }
            finally
            {
                SetBusy(false);
            }
        }

        private async Task LoadPreviousAsync()
        {
            if (m_isBusy) return;
            // Stops once the base offset has passed the total; when it equals the total, the call
            // still proceeds.
            if (m_baseOffset > m_totalRecords) return;

            SetBusy(true);
            try
            {
                // Example after Latest100 with 250 records in total: base 0 gives newOffset 100
                // and want 100. Base 100 then gives 200 and 50. Base 200 then gives 250 and 0, so
                // that call requests a zero-length page.
                int newOffset = Math.Min(m_baseOffset + PageLimit, m_totalRecords);
                int want = Math.Min(m_totalRecords - newOffset, PageLimit);

                var result = await Task.Run(() => FetchPage(newOffset, want));


                if (result.IsSessionExpired)
                {
                    m_view.ShowMessage(true, "Session expired. Please login again.");
                    return;
                }
                if (!result.Success)
                {
                    m_view.ShowMessage(true, $"Failed to load previous logs: {result.ErrorMessage}");
                    return;
                }

                // Inserting at Count appends, so the new records go after the existing ones and
                // m_loadedRecords stays in offset order.
                m_loadedRecords.InsertRange(m_loadedRecords.Count, result.Records);

                // The offset advances only after a successful fetch, so a failed load can be
                // retried from the same point.
                m_baseOffset = newOffset;

                ApplyLocalFiltersAndRender();
            }
            finally
            {
                SetBusy(false);
            }
        }

        private async Task ExportCsvAsync(string filePath)
        {
            if (m_isBusy) return;

            SetBusy(true);
            try
            {
                // ToList takes a snapshot, so a re-render that replaces m_filteredRecords during
                // the background write does not change what is exported.
                var toExport = m_filteredRecords != null ? m_filteredRecords.ToList() : new List<EventLogRecord>();

                await Task.Run(() => WriteCsv(filePath, m_accountLevelList, toExport));

                // Shown only if WriteCsv did not throw; any exception, such as one from an
                // unwritable path, goes to the catch below.
                m_view.ShowMessage(isAlert: false, "Exported CSV successfully.");
            }
            catch (Exception ex)
            {
                m_view.ShowMessage(true, $"Export CSV failed: {ex.Message}");
            }
            finally
            {
                SetBusy(false);
            }
        }

        private async Task ClearAllLogsAsync()
        {
            if (m_isBusy) return;
            SetBusy(true);

            bool taskStarted = false;
            try
            {
                // This call only starts the delete on the device. The result carries a task id and
                // a poll interval that is treated as seconds below.
                var startResult = ExecuteApiSafe(client =>
                {
                    if (!client.EventLog.DeleteAllEventLogs(out var resp))
                        return null;
                    return resp;
                });

                if (startResult.IsSessionExpired)
                {
                    m_view.ShowMessage(true, "Session expired. Please login again.");
                    return;
                }

                // Without a task id there is nothing to poll, so this counts as a failure even
                // when the call itself succeeded.
                if (!startResult.Success || startResult.Data == null || string.IsNullOrEmpty(startResult.Data.TaskId))
                {
                    m_view.ShowMessage(true, $"Failed to start delete task: {startResult.ErrorMessage}");
                    return;
                }

                m_deleteTaskId = startResult.Data.TaskId;
                // Seconds are converted to milliseconds with a floor of 500 ms: an interval of 0
                // yields 500, and 3 yields 3000.
                m_taskPollIntervalMs = Math.Max(500, startResult.Data.PollInterval * 1000);

                StartTaskPolling();
                // Set only after the timer is running. The finally block then leaves the busy
                // state on, and TaskPollTimer_Tick is what later clears it.
                taskStarted = true;

                m_view.ShowMessage(isAlert: false, "Delete task started. Polling status...");
            }
            finally
            {
                // 注意：task 還在跑不要解鎖
                if (!taskStarted)
                    SetBusy(false);
            }
        }

        private void StartTaskPolling()
        {
            // Disposes any earlier timer first, so only one poll loop is active.
            StopTaskPolling();
            // The WinForms timer raises Tick on the UI thread, so the tick handler can update the
            // view and fields directly.
            m_taskPollTimer = new Timer();
            m_taskPollTimer.Interval = m_taskPollIntervalMs;
            m_taskPollTimer.Tick += TaskPollTimer_Tick;
            m_taskPollTimer.Start();
        }

        private void StopTaskPolling()
        {
            if (m_taskPollTimer != null)
            {
                m_taskPollTimer.Stop();
                m_taskPollTimer.Tick -= TaskPollTimer_Tick;
                m_taskPollTimer.Dispose();
                // Clearing the field lets later StartTaskPolling or repeated stop calls skip an
                // already disposed timer.
                m_taskPollTimer = null;
            }
        }

        private void TaskPollTimer_Tick(object sender, EventArgs e)
        {
            // A tick with no task id has nothing to poll, so it shuts polling down and releases
            // the busy state.
            if (string.IsNullOrEmpty(m_deleteTaskId))
            {
                StopTaskPolling();
                SetBusy(false);
                return;
            }

            // The status call runs synchronously on the UI thread during each tick.
            var statusResult = ExecuteApiSafe(client =>
            {
                if (!client.EventLog.GetTaskStatus(m_deleteTaskId, out var info))
                    return null;
                return info;
            });

            if (statusResult.IsSessionExpired)
            {
                StopTaskPolling();
                SetBusy(false);
                m_view.ShowMessage(true, "Session expired. Please login again.");
                return;
            }

            if (!statusResult.Success || statusResult.Data == null)
                return; // 先忽略這次 polling 失敗，下一輪再試

            // Going by the messages shown, 2 is handled as success and 3 as failure; any other
            // value keeps the timer running for another poll.
            int status = statusResult.Data.Status;

            if (status == 2)
            {
                StopTaskPolling();
                m_deleteTaskId = null;
                SetBusy(false);
                m_view.ShowMessage(isAlert: false, "Event logs cleared successfully.");

                // 建議刪除後 reload
                _ = RetrieveBySelectionAsync(resetRange: true);
            }
            else if (status == 3)
            {
                StopTaskPolling();
                // A nonzero error code is shown as eight hex digits, so 0x1F becomes 0x0000001F;
                // zero is shown as unknown.
                string errText = statusResult.Data.Error != 0 ? $"0x{statusResult.Data.Error:X8}" : "unknown";
                m_deleteTaskId = null;
                SetBusy(false);
                m_view.ShowMessage(isAlert: true, $"Clear logs failed. Error={errText}");
            }
        }

        private void ApplyLocalFiltersAndRender()
        {
            // Taken before re-filtering: the last row of the previous grid, used afterwards as the
            // anchor.
            var lastLog = m_filteredRecords.LastOrDefault();
            // The filters are chained lazily with Where and run once at the ToList below, in the
            // order level, date, keyword.
            IEnumerable<Advantech.AdamForm.AdamRestfulLib.EventLogRecord> filtered = m_loadedRecords;

            // Level filter
            switch (m_view.LogLevelIndex)
            {
                case 1: // Warning+
                    // Keeps ranks 1 and 2. For example, EventId 0x20 (rank 1) and 0xC5 (rank 2)
                    // pass, while 0x01 (rank 0) does not.
                    filtered = filtered.Where(r => GetSeverityRank(r.EventId) >= 1);
                    break;
                case 2: // Error only
                    filtered = filtered.Where(r => GetSeverityRank(r.EventId) >= 2);
                    break;
                default: // All
                    break;
            }

            // Date filter (local timezone)
            if (m_view.DateFilterEnabled)
            {
                // The range covers whole days, from midnight of StartDate to one tick before the
                // midnight after StopDate, so the stop day is included.
                var start = new DateTimeOffset(m_view.StartDate.Date);
                var stop = new DateTimeOffset(m_view.StopDate.Date.AddDays(1).AddTicks(-1));

                // Records without a local timestamp, including parse-failure placeholders, are
                // dropped whenever the date filter is on.
                filtered = filtered.Where(r =>
                    r.TimestampLocalTime.HasValue &&
                    r.TimestampLocalTime.Value >= start &&
                    r.TimestampLocalTime.Value <= stop);
            }

            // Search keyword
            string keyword = (m_view.SearchKeyword ?? string.Empty).Trim();
            // A blank or whitespace-only keyword disables the search. Otherwise a record matches
            // if its name, description or message contains the keyword, ignoring case.
            if (!string.IsNullOrEmpty(keyword))
            {
                filtered = filtered.Where(r =>
                    ContainsIgnoreCase(r.EventName, keyword) ||
                    ContainsIgnoreCase(r.EventDescription, keyword) ||
                    ContainsIgnoreCase(r.EventMessage, keyword));
            }

            m_filteredRecords = filtered.ToList();

            var rows = new List<EventLogGridRow>();
            for (int i = 0; i < m_filteredRecords.Count; i++)
            {
                var r = m_filteredRecords[i];
                // Falls back to the raw timestamp as 16 hex digits when no local time was parsed.
                string timeText = r.TimestampLocalTime.HasValue
                    ? r.TimestampLocalTime.Value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture).TrimEnd()
                    : $"0x{r.TimestampRaw:X16}";

                // For example, EventId 10 named X renders as 0x0A X.
                string eventText = $"0x{r.EventId:X2} {r.EventName}";
                string userText = EventLogParser.GetUserNameById(m_accountLevelList, r.UserId);

                // Index is 1-based within the filtered list, so rows are renumbered after each
                // filter change.
                rows.Add(new EventLogGridRow
                {
                    OriginalSource = r,
                    Index = i + 1,
                    TimestampLocal = timeText,
                    EventCatalog = r.EventCatalog,
                    EventDisplay = eventText,
                    UserDisplay = userText,
                    EventMessage = r.EventMessage,
                    Severity = GetSeverityName(r.EventId)
                });
            }

            m_view.SetGridRows(rows);

            // 回到最新記錄，同時保持選取狀態
            if (lastLog != null)
                m_view.SetGridAnchorItems(lastLog);

            // Fill percentage of the device log: 5120 records give 50.0, and anything over 10240
            // is capped at 100.
            double percent = Math.Min(100.0, (double)m_totalRecords / DeviceMaxRecords * 100.0);
            m_view.UpdateSummary(m_filteredRecords.Count, m_totalRecords, percent);
            // SetBusy sets this flag from the loaded count instead, so the shown state depends on
            // which of the two ran last.
            m_view.LoadPreviousEnabled = (m_baseOffset < m_totalRecords && !m_isBusy);
            m_view.ExportCsvEnabled = (m_filteredRecords.Count > 0 && !m_isBusy);
        }

        /// <summary>
        /// Recomputes the enabled state of every button from the busy flag, the loaded data and the
        /// session level, since the async paths call it both before and after their work.
        /// </summary>
        private void SetBusy(bool isBusy)
        {
            m_isBusy = isBusy;
            m_view.RetrieveEnabled = !isBusy;
            m_view.ExportCsvEnabled = !isBusy && m_filteredRecords != null && m_filteredRecords.Count > 0;

            var session = SessionManager.GetSession(MacAddress);
            var levelRight = session != null ? (AccountLevelType)session.LevelType : AccountLevelType.User;

            m_view.ClearLogsEnabled = !isBusy && (levelRight == AccountLevelType.Admin);
            m_view.LoadPreviousEnabled = !isBusy && m_loadedRecords.Count < m_totalRecords;
        }
        /// <summary>
        /// Carries a range fetch out of the thread-pool task. Records may hold partial pages when
        /// Success is false, and the caller ignores them in that case.
        /// </summary>
        private sealed class FetchRangeResult
        {
            public bool Success { get; set; }
            public bool IsSessionExpired { get; set; }
            public string ErrorMessage { get; set; }
            public int Total { get; set; }
            public int BaseOffset { get; set; }   // 下一次分頁可用的起始 offset
            public List<EventLogRecord> Records { get; set; }
        }

        /// <summary>
        /// Same shape as FetchRangeResult without the total and offset; one instance per
        /// QueryEventLogs call.
        /// </summary>
        private sealed class FetchPageResult
        {
            public bool Success { get; set; }
            public bool IsSessionExpired { get; set; }
            public string ErrorMessage { get; set; }
            public List<EventLogRecord> Records { get; set; }
        }

        /// <summary>
        /// Runs on a pool thread and makes one metadata call plus one call per page.
        /// </summary>
        private FetchRangeResult FetchRange(RetrieveRangeOption option)
        {
            var result = new FetchRangeResult
            {
                Records = new List<EventLogRecord>()
            };

            // A one-record query at offset 0 is used here only for its metadata, to learn the
            // total before paging.
            var from_0_queryApiResult =
             ExecuteApiSafe(client =>
             {
                 if (!client.EventLog.QueryEventLogs(0, 1, out var from_0_metadata, out var from_0_records))
                     return null;
                 return from_0_metadata;
             });

            result.IsSessionExpired = from_0_queryApiResult.IsSessionExpired;
            if (from_0_queryApiResult.IsSessionExpired)
            {
                result.Success = false;
                result.ErrorMessage = from_0_queryApiResult.ErrorMessage;
                return result;
            }
            if (!from_0_queryApiResult.Success || from_0_queryApiResult.Data == null)
            {
                result.Success = false;
                result.ErrorMessage = from_0_queryApiResult.ErrorMessage;
                return result;
            }

            // A negative total is treated as 0, which makes take 0 and skips the loop, returning
            // success with no records.
            int total = Math.Max(0, from_0_queryApiResult.Data.Total);
            result.Total = total;

            // 依選單決定 take
            int take;
            // Example with 250 records on the device: Latest100 takes 100, while Latest1000 and
            // All both take 250.
            switch (option)
            {
                case RetrieveRangeOption.All:
                    take = total;
                    break;
                case RetrieveRangeOption.Latest1000:
                    take = Math.Min(1000, total);
                    break;
                default:
                    take = Math.Min(PageLimit, total);
                    break;
            }

            int currentOffset = 0;
            result.BaseOffset = currentOffset;

            int remaining = take;

            // Pages are fetched from offset 0 upward in steps of at most 100. For 250 records the
            // requests are (0,100), (100,100) and (200,50).
            while (remaining > 0)
            {
                int limit = Math.Min(PageLimit, remaining);
                var pageResult = FetchPage(currentOffset, limit);

                if (pageResult.IsSessionExpired)
                {
                    result.IsSessionExpired = true;
                    result.Success = false;
                    result.ErrorMessage = pageResult.ErrorMessage;
                    return result;
                }
                // Any failing page aborts the whole range, and the caller does not keep the
                // earlier pages.
                if (!pageResult.Success)
                {
                    result.Success = false;
                    result.ErrorMessage = pageResult.ErrorMessage;
                    return result;
                }

                result.Records.AddRange(pageResult.Records);
                // BaseOffset ends as the start of the last page fetched, so 250 records leave it
                // at 200.
                result.BaseOffset = currentOffset;

                remaining -= limit;
                currentOffset += limit;
            }

            result.Success = true;
            return result;
        }

        /// <summary>
        /// Also called directly by LoadPreviousAsync on a pool thread; it reads m_accountLevelList
        /// for parsing.
        /// </summary>
        private FetchPageResult FetchPage(int offset, int limit)
        {
            var result = new FetchPageResult
            {
                Records = new List<EventLogRecord>()
            };

            var queryApiResult = ExecuteApiSafe(client =>
            {
                // The lambda hands back the raw byte-array records for parsing below.
                if (!client.EventLog.QueryEventLogs(offset, limit, out var metadata, out var records))
                    return null;
                return records;
            });

            result.IsSessionExpired = queryApiResult.IsSessionExpired;
            if (queryApiResult.IsSessionExpired)
            {
                result.Success = false;
                result.ErrorMessage = queryApiResult.ErrorMessage;
                return result;
            }
            if (!queryApiResult.Success || queryApiResult.Data == null)
            {
                result.Success = false;
                result.ErrorMessage = queryApiResult.ErrorMessage;
                return result;
            }

            foreach (var raw in queryApiResult.Data)
            {
                // Each raw record becomes exactly one EventLogRecord, parsed or placeholder, so
                // page sizes and offsets stay in step.
                if (EventLogParser.TryParseRecord(raw, m_accountLevelList, out var record))
                {
                    result.Records.Add(record);
                }
                else
                {
                    // The placeholder takes byte 8 as EventId, byte 9 as UserId and bytes 10 to 13
                    // as remark, each only when the array is long enough. Its null local time
                    // makes the grid show the raw timestamp 0.
                    result.Records.Add(new EventLogRecord
                    {
                        TimestampRaw = 0,
                        TimestampLocalTime = null,
                        EventId = raw != null && raw.Length > 8 ? raw[8] : (byte)0,
                        UserId = raw != null && raw.Length > 9 ? raw[9] : (byte)0,
                        RemarkBytes = raw != null && raw.Length >= 14
                            ? raw.Skip(10).Take(4).ToArray()
                            : Array.Empty<byte>(),
                        EventName = "PARSE_FAIL",
                        EventDescription = string.Empty,
                        EventMessage = $"raw record parse failed"
                    });
                }
            }

            result.Success = true;
            return result;
        }

        #region Helper

        private static bool ContainsIgnoreCase(string haystack, string needle)
        {
            // A null text or null keyword never matches.
            if (haystack == null || needle == null) return false;
            // Ordinal case-insensitive search, so results do not depend on the current culture.
            return haystack.IndexOf(needle, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// Maps an event id to rank 0, 1 or 2. Error ranges are checked first, and ids outside
        /// every listed range, such as 0x00 or 0x7F, are rank 0.
        /// </summary>
        private static int GetSeverityRank(byte eventId)
        {
            // Error group
            if (eventId >= 0xC0 && eventId <= 0xDF) return 2;
            if (eventId >= 0xB0 && eventId <= 0xBF) return 2;
            if (eventId == 0x06) return 2;

            // Warning group
            if (eventId >= 0x10 && eventId <= 0x6F) return 1;
            if (eventId == 0xE2 || eventId == 0xE1) return 1;

            // Info
            return 0;
        }

        /// <summary>
        /// Uses the same ranks as the level filter, so the Severity column and the filter agree.
        /// </summary>
        private static string GetSeverityName(byte eventId)
        {
            int rank = GetSeverityRank(eventId);
            if (rank == 2) return "Error";
            if (rank == 1) return "Warning";
            return "Info";
        }

        /// <summary>
        /// Runs on a pool thread; ExportCsvAsync passes it a snapshot list.
        /// </summary>
        private static void WriteCsv(string filePath, List<AccountLevel> accountLevelList, List<EventLogRecord> records)
        {
            // 保險：避免 null
            if (records == null)
                records = new List<EventLogRecord>();

            // Passing true makes the writer emit a UTF-8 byte order mark at the start of the file.
            var enc = new UTF8Encoding(true);

            // append is false, so an existing file at the path is overwritten.
            using (var sw = new StreamWriter(filePath, false, enc))
            {
                // CSV 表頭
                sw.WriteLine("TimestampUtc,EventId,EventName,UserId,Remark");

                foreach (var r in records)
                {
                    // Same time text as the grid: local time, or raw hex when the local time is
                    // missing.
                    string timeText = r.TimestampLocalTime.HasValue
                        ? r.TimestampLocalTime.Value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture).TrimEnd()
                        : $"0x{r.TimestampRaw:X16}";

                    string eventIdText = $"0x{r.EventId:X2}";
                    string eventNameText = r.EventName ?? string.Empty;
                    // The UserId column holds the resolved user name, and the Remark column below
                    // holds EventMessage, matching the grid's user and message texts.
                    string userIdText = EventLogParser.GetUserNameById(accountLevelList, r.UserId);
                    string remarkText = r.EventMessage ?? string.Empty;

                    // CSV escape + 輸出
                    sw.WriteLine(string.Join(",",
                        CsvEscape(timeText),
                        CsvEscape(eventIdText),
                        CsvEscape(eventNameText),
                        CsvEscape(userIdText),
                        CsvEscape(remarkText)));
                }
            }
        }

        /// <summary>
        /// Quotes a value only when it contains a comma, quote or line break. For example, a"b,c
        /// becomes "a""b,c", while abc passes through unchanged.
        /// </summary>
        private static string CsvEscape(string s)
        {
            // Null becomes an empty field.
            if (s == null) return "";

            bool needQuote =
                s.Contains(",") ||
                s.Contains("\"") ||
                s.Contains("\r") ||
                s.Contains("\n");

            if (!needQuote) return s;

            // 把雙引號加倍（CSV 規範）
            return "\"" + s.Replace("\"", "\"\"") + "\"";
        }
        #endregion
    }
}
