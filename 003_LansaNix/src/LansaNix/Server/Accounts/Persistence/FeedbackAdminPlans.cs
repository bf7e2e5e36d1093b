/*
 * Feedback report triage plans that run on a SQLite connection inside a caller-supplied
 * transaction, each declaring a Bytes estimate and a Label. One read loads every triage row keyed
 * by report id, together with its note count. Another read lists the notes of one report. The
 * write plan upserts the triage row, optionally appends a note and records an admin audit entry.
 * All three statements share one transaction, so they are applied or rolled back together.
 */
using System.Globalization;
using System.Text;
using Microsoft.Data.Sqlite;
using CareerPlan = LansaNix.Server.Accounts.Persistence.DbReadPlan;
using CareerWrite = LansaNix.Server.Accounts.Persistence.DbPlan;

namespace LansaNix.Server.Accounts.Persistence;

internal sealed record FeedbackTriageRow(long ReportId, string Status, string? Assignee, long UpdatedUtc, string UpdatedBy, int Notes);

internal sealed class FeedbackTriageRead : DbReadPlan<Dictionary<long, FeedbackTriageRow>>
{
    internal override int Bytes => 8192;
    internal override string Label => "panel/report-triage";
    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        // The correlated subquery counts the notes per triage row; a report that has notes but no
        // feedback_triage row does not appear in the result.
        using var cmd = DbSql.Command(db, tx,
            "SELECT t.report_id,t.status,t.assignee,t.updated_utc,t.updated_by,"
            + "(SELECT COUNT(*) FROM feedback_note n WHERE n.report_id=t.report_id) FROM feedback_triage t");
        using var reader = cmd.ExecuteReader();
        var map = new Dictionary<long, FeedbackTriageRow>();
        while (reader.Read())
            map[reader.GetInt64(0)] = new FeedbackTriageRow(reader.GetInt64(0), reader.GetString(1),
                reader.IsDBNull(2) ? null : reader.GetString(2), reader.GetInt64(3), reader.GetString(4), reader.GetInt32(5));
        return map;
    }
}

internal sealed record FeedbackNoteRow(long Utc, string Author, string Text);

internal sealed class FeedbackNotesRead(long report) : DbReadPlan<List<FeedbackNoteRow>>
{
    internal override int Bytes => 4096;
    internal override string Label => "panel/report-notes";
    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        // Ordering by note id returns the notes in ascending id order.
        using var cmd = DbSql.Command(db, tx, "SELECT utc,author,text FROM feedback_note WHERE report_id=$report ORDER BY id");
        cmd.Parameters.AddWithValue("$report", report);
        using var reader = cmd.ExecuteReader();
        var notes = new List<FeedbackNoteRow>();
        while (reader.Read()) notes.Add(new FeedbackNoteRow(reader.GetInt64(0), reader.GetString(1), reader.GetString(2)));
        return notes;
    }
}

/// <summary>
/// A null status, assignee or note leaves that field untouched, while an empty assignee clears the
/// assignment; currentStatus is used only when the report has no triage row yet.
/// </summary>
internal sealed class FeedbackTriageWritePlan(long report, string? status, string? assignee, string? note, string admin, long now, string currentStatus) : DbPlan<bool>
{
    /// <summary>
    /// A null note concatenates as an empty string, so only admin's byte count adds to the 512
    /// base.
    /// </summary>
    internal override int Bytes => 512 + Encoding.UTF8.GetByteCount(note + admin);
    internal override string Label => "panel/report-triage-write";
    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        // Trace: with no existing row and a null status, status becomes currentStatus; on conflict
        // a null status keeps the stored status. An assignee of "" is turned into NULL by NULLIF
        // and clears the assignee, while a NULL assignee keeps the old one.
        using (var cmd = DbSql.Command(db, tx,
                   "INSERT INTO feedback_triage(report_id,status,assignee,updated_utc,updated_by) "
                   + "VALUES($report,COALESCE($status,$current),NULLIF($assignee,''),$now,$admin) ON CONFLICT(report_id) DO UPDATE SET "
                   + "status=COALESCE($status,status), assignee=CASE WHEN $assignee IS NULL THEN assignee ELSE NULLIF($assignee,'') END, updated_utc=$now, updated_by=$admin"))
        {
            cmd.Parameters.AddWithValue("$report", report);
            // DBNull.Value is passed so that SQL sees NULL, which COALESCE and IS NULL then act
            // on.
            cmd.Parameters.AddWithValue("$status", status is null ? DBNull.Value : status);
            cmd.Parameters.AddWithValue("$current", currentStatus);
            cmd.Parameters.AddWithValue("$assignee", assignee is null ? DBNull.Value : assignee);
            cmd.Parameters.AddWithValue("$now", now);
            cmd.Parameters.AddWithValue("$admin", admin);
            cmd.ExecuteNonQuery();
        }
        // The note is inserted in the same transaction and with the same timestamp and author as
        // the triage update.
        if (note is not null)
            using (var cmd2 = DbSql.Command(db, tx, "INSERT INTO feedback_note(report_id,utc,author,text) VALUES($report,$now,$admin,$text)"))
            {
                cmd2.Parameters.AddWithValue("$report", report); cmd2.Parameters.AddWithValue("$now", now);
                cmd2.Parameters.AddWithValue("$admin", admin); cmd2.Parameters.AddWithValue("$text", note);
                cmd2.ExecuteNonQuery();
            }
        var parts = new List<string>();
        if (status is not null) parts.Add("status " + status);
        if (assignee is not null) parts.Add(assignee.Length == 0 ? "unassigned" : "assigned to " + assignee);
        // Long notes are shortened for the audit text; for example, a 200-character note becomes
        // its first 120 characters plus "...".
        if (note is not null) parts.Add("note: " + (note.Length > 120 ? note[..120] + "..." : note));
        // The audit summary joins the changed parts, for example "status closed, unassigned",
        // under the key "report:<id>".
        AdminAudit.Insert(db, tx, now, admin, "report", "report:" + report.ToString(CultureInfo.InvariantCulture), string.Join(", ", parts));
        // The result is always true; errors from the commands propagate as exceptions.
        return true;
    }
}
