/*
 * Data holders that EventLogService fills from device JSON: paging metadata from a query, the
 * reply to a delete-all request, and a task status looked up by task ID.
 */
namespace Advantech.AdamForm.AdamRestfulLib
{
    public class EventLogQueryMetadata
    {
        public int Total { get; set; }
        public int Offset { get; set; }
        public int Limit { get; set; }
    }

    public class EventLogDeleteTaskResponse
    {
        public int Status { get; set; }
        public string TaskId { get; set; }
        public string StatusUrl { get; set; }
        public int PollInterval { get; set; }
    }

    public class EventLogTaskInfo
    {
        public string TaskId { get; set; }
        public int Status { get; set; }
        public int Error { get; set; }
    }
}
