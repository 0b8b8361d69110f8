namespace Advantech.AdamForm.SecureMode.TabEventLog
{
    /// <summary>
    /// Trigger GetLogs command to retrieve logs.
    /// </summary>
    /// <returns>True if successful, otherwise false.</returns>
    public delegate bool EventHandler_TabEventLog_RetrieveClicked();

    /// <summary>
    /// Trigger GetMoreLogs command to retrieve more logs.
    /// </summary>
    /// <returns>True if successful, otherwise false.</returns>
    public delegate bool EventHandler_TabEventLog_LoadPreviousClicked();

    /// <summary>
    /// Trigger GetLogsRaw command to retrieve raw logs.
    /// </summary>
    /// <param name="filePath">The path to export the CSV file.</param>
    /// <returns>True if successful, otherwise false.</returns>
    public delegate bool EventHandler_TabEventLog_ExportCsvClicked(string filePath);

    /// <summary>
    /// Trigger ClearLogs command to clear all event logs.
    /// </summary>
    /// <returns>True if successful, otherwise false.</returns>
    public delegate bool EventHandler_TabEventLog_ClearLogsClicked();

    /// <summary>
    /// Trigger local filter task to apply filter to event logs.
    /// </summary>
    /// <returns>True if successful, otherwise false.</returns>
    public delegate bool EventHandler_TabEventLog_ApplyLocalFilterClicked();
}
