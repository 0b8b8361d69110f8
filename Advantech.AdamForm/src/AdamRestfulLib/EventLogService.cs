/*
 * Reads and clears a device's event log over HTTP through an injected IAdvHttpClient. Initialize
 * must set the host and prefix first, because each URL is built as prefix + host + path.
 * QueryEventLogs fetches one page of records; each arrives as a hex string that TryDecodeHexRecord
 * turns into 16 bytes. DeleteAllEventLogs starts a deletion and returns a task whose ID can be
 * passed to GetTaskStatus to poll it. All three request methods catch every exception and return
 * false.
 */
using Advantech.AdamForm.AdamRestfulLib;
using Advantech.Common;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Advantech.AdamForm.AdamRestfulLib
{
    public class EventLogService
    {
        /// <summary>
        /// Each record is 16 bytes, so it is sent as exactly 32 hex characters.
        /// </summary>
        private const int EventLogRecordBytes = 16;
        private const int EventLogRecordHexChars = EventLogRecordBytes * 2;
        
        /// <summary>
        /// Unlike CertificateService, neither the constructor nor Initialize rejects null values.
        /// </summary>
        private IAdvHttpClient m_advHttpClient;
        private string m_urlPrefix;
        private string m_host;

        public EventLogService(IAdvHttpClient iadvHttpClient)
        {
            m_advHttpClient = iadvHttpClient;
        }
        
        public void Initialize(string host, string urlPrefix)
        {
            m_host = host;
            m_urlPrefix = urlPrefix;
        }

        public bool QueryEventLogs(int offset, int limit, out EventLogQueryMetadata metadata,
            out List<byte[]> logs)
        {
            metadata = null;
            logs = new List<byte[]>();

            // Offset must be 0 or more and limit from 1 to 100. For example, limit 0 or 101
            // returns false with no request sent, and logs stays an empty list.
            if (offset < 0 || limit <= 0 || limit > 100)
            {
                return false;
            }

            try
            {
                // For example, offset 20 and limit 10 give
                // ".../eventlog/query?offset=20&limit=10".
                String queryPath = $"{m_urlPrefix}{m_host}/eventlog/query?offset={offset}&limit={limit}";

                HttpResponse queryResponse = m_advHttpClient.Get(queryPath);
                if (!queryResponse.IsSuccess || string.IsNullOrEmpty(queryResponse.Content))
                {
                    return false;
                }

                try
                {
                    //query response like this
                    //{ "metadata": {
                    //    "total":1,
                    //    "offset":0,
                    //    "limit":35
                    //},
                    //  "logs": [
                    //      "061C4DEC3A009F0000000000B661E25D"
                    //  ]
                    //}
                    JObject queryLogInfoJson = JObject.Parse(queryResponse.Content);

                    JObject queryMetaJson = queryLogInfoJson["metadata"] as JObject;
                    JArray queryLogsJson = queryLogInfoJson["logs"] as JArray;
                    // Both keys must exist with the right JSON kinds. If metadata is an array, for
                    // example, the "as JObject" cast gives null and the method returns false.
                    if (queryMetaJson == null || queryLogsJson == null)
                    {
                        return false;
                    }

                    //meta data part
                    metadata = new EventLogQueryMetadata
                    {
                        Total = queryMetaJson["total"]?.Value<int>() ?? 0,
                        Offset = queryMetaJson["offset"]?.Value<int>() ?? 0,
                        Limit = queryMetaJson["limit"]?.Value<int>() ?? 0
                    };

                    //record data part
                    logs = new List<byte[]>(queryLogsJson.Count);
                    foreach (var logItem in queryLogsJson)
                    {
                        // One bad record fails the whole call. By then metadata is already set and
                        // logs holds the records decoded so far. A null item turns into a null
                        // string and fails the decode.
                        if (!TryDecodeHexRecord(logItem?.ToString(), out byte[] record))
                        {
                            return false;
                        }

                        logs.Add(record);
                    }

                    return true;

                }
                catch (Exception ex)
                {
                }
            }
            catch (Exception ex)
            {
            }

            return false;
        }

        #region Event Log Delete API

        /// <summary>
        /// Delete All Event Logs
        /// </summary>
        public bool DeleteAllEventLogs(out EventLogDeleteTaskResponse deleteTask)
        {
            deleteTask = null;

            try
            {
                string deletePath = $"{m_urlPrefix}{m_host}/eventlog/delete";

                // The deletion is started by a GET request with no body.
                HttpResponse deleteResponse = m_advHttpClient.Get(deletePath);
                if (!deleteResponse.IsSuccess || string.IsNullOrEmpty(deleteResponse.Content))
                {
                    return false;
                }

                try
                {
                    //By default it will response like this
                    //Response: {
                    //     "status":3,
                    //     "taskId":"none",
                    //     "statusUrl":"/task/none",
                    //     "pollInterval":0
                    //}
                    JObject deleteLogInfoJson = JObject.Parse(deleteResponse.Content);
                    // A missing status or pollInterval becomes 0, and a missing taskId or
                    // statusUrl becomes null.
                    deleteTask = new EventLogDeleteTaskResponse
                    {
                        Status = deleteLogInfoJson["status"]?.Value<int>() ?? 0,
                        TaskId = deleteLogInfoJson["taskId"]?.ToString(),
                        StatusUrl = deleteLogInfoJson["statusUrl"]?.ToString(),
                        PollInterval = deleteLogInfoJson["pollInterval"]?.Value<int>() ?? 0
                    };

                    // Any non-empty taskId counts as success, including the sample default "none".
                    return !string.IsNullOrEmpty(deleteTask.TaskId);
                }
                catch (Exception ex)
                {
                }

                return false;
            }
            catch (Exception ex)
            {
            }

            return false;
        }

        /// <summary>
        /// Get delete log task status
        /// </summary>
        public bool GetTaskStatus(string taskId, out EventLogTaskInfo task)
        {
            task = null;

            // A null, empty or whitespace-only ID is rejected before any request is sent.
            if (string.IsNullOrWhiteSpace(taskId))
            {
                return false;
            }

            try
            {
                // The ID is added to the path unescaped, giving the same "/task/<id>" form seen in
                // statusUrl.
                string taskPath = $"{m_urlPrefix}{m_host}/task/{taskId}";

                HttpResponse taskResponse = m_advHttpClient.Get(taskPath);
                if (!taskResponse.IsSuccess || string.IsNullOrEmpty(taskResponse.Content))
                {
                    return false;
                }

                //Sample fomate like this
                //Response: {
                //    "metadata":{},
                //    "task":{
                //      "taskId":"a21e4da6b28e5845fe6fdd88939b1bf3b28f4164377f4366b59167845590c26d",
                //      "status":3,
                //      "error":0
                //     }
                //}
                try
                {
                    JObject taskResultInfo = JObject.Parse(taskResponse.Content);
                    // The status sits under a nested "task" object; if it is missing or not an
                    // object, the method returns false.
                    JObject taskInfoJson = taskResultInfo["task"] as JObject;
                    if (taskInfoJson == null)
                    {
                        return false;
                    }

                    task = new EventLogTaskInfo
                    {
                        TaskId = taskInfoJson["taskId"]?.ToString(),
                        Status = taskInfoJson["status"]?.Value<int>() ?? 0,
                        Error = taskInfoJson["error"]?.Value<int>() ?? 0
                    };

                    // Uses the same non-empty TaskId rule as DeleteAllEventLogs; a missing status
                    // or error becomes 0.
                    return !string.IsNullOrEmpty(task.TaskId);

                }
                catch (Exception ex)
                {
                }
            }
            catch (Exception ex)
            {
            }

            return false;
        }

        #endregion

        #region Data Transfer Method
        /// <summary>
        /// Turns one hex string into a 16-byte record. For example, "0x0A0B" followed by 28 more
        /// hex characters becomes raw[0]=0x0A, raw[1]=0x0B and so on.
        /// </summary>
        static bool TryDecodeHexRecord(string hex, out byte[] record)
        {
            record = null;
            if (string.IsNullOrWhiteSpace(hex))
            {
                return false;
            }

            //Expect format: 16 bytes => 32 hex chars (no delimiters). Optionally allow "0x" prefix.
            string normalized = hex.Trim();
            // The prefix check ignores case, so "0X" is also removed. Whitespace is trimmed only
            // at the ends, not inside the string.
            if (normalized.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                normalized = normalized.Substring(2);
            }

            // After the prefix is removed, exactly 32 characters are required, so a 30- or
            // 34-character string fails.
            if (normalized.Length != EventLogRecordHexChars)
            {
                return false;
            }

            var raw = new byte[EventLogRecordBytes];
            for (int i = 0; i < EventLogRecordBytes; i++)
            {
                // HexNumber accepts upper- or lowercase digits. A single pair that fails to parse
                // rejects the whole record.
                if (!byte.TryParse(normalized.Substring(i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out byte b))
                {
                    return false;
                }

                raw[i] = b;
            }

            // The record is assigned only after all 16 bytes parse, so every false return leaves
            // it null.
            record = raw;
            return true;
        }

        #endregion

    }
}
