using System;
using System.Collections.Generic;
namespace LansaNix.Panel
{
    /// <summary>
    /// Lightweight list DTO for one entry in the report queue.
    /// </summary>
    public sealed record PanelReportSummary(
        long Id,
        DateTimeOffset Time,
        string Source,
        string Account,
        string Character,
        int Level,
        string Map,
        string Text,
        string Status,
        string Assignee,
        int Notes);

    /// <summary>
    /// Page-shaped response: the reports on the page, the total count,
    /// the paging position and the per-status counts.
    /// </summary>
    public sealed record PanelReportPage(
        IReadOnlyList<PanelReportSummary> Reports,
        int Total,
        int Page,
        int PageSize,
        IReadOnlyDictionary<string, int> Counts);

    /// <summary>
    /// Thread-note DTO: one comment on a report.
    /// </summary>
    public sealed record PanelReportNote(
        DateTimeOffset Utc,
        string Author,
        string Text);
}
