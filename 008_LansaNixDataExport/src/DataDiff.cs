/*
 * Compares two exported data directories and renders the result as a Markdown report. Compare
 * walks each export folder and the top-level files, compares files byte for byte, and builds three
 * lists: file changes, table changes and message changes. Only changed JSON files in the table
 * folders are parsed and compared row by row. Message lines from msgtable.tsv are paired by id.
 * ToMarkdown then writes the report in order: header, optional review section, file summary,
 * messages, tables and other files. When a view map is passed, columns the server reads are
 * flagged.
 */
using System.Text;
using System.Text.Json;

namespace LansaNix.DataExport;

/// <summary>
/// Diffs two exported data trees. Pairs table rows and message lines by their
/// id rather than a byte offset. When the columns the server reads are given,
/// changes to them are marked.
/// </summary>
public static class DataDiff
{
    /// <summary>
    /// Caps how many sample ids or file names one report line lists; More reports the remainder.
    /// </summary>
    private const int Shown = 12;

    /// <summary>Reads a JSON map of table name to the columns the server reads.</summary>
    public static Dictionary<string, HashSet<string>> ReadViews(string path)
    {
        // A JSON literal null at the root deserializes to null, which is turned into an error here
        // instead of an empty map.
        var raw = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(path))
            ?? throw new InvalidDataException($"{path} is empty");

        // Table names match case-insensitively through the outer comparer, but column names inside
        // each set match exactly (ordinal).
        return raw.ToDictionary(kv => kv.Key, kv => kv.Value.ToHashSet(StringComparer.Ordinal),
            StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Folders come first, then the top-level files as the last FileChanges entry, then messages;
    /// the report's Files list keeps that order.
    /// </summary>
    public static Report Compare(string oldDir, string newDir)
    {
        var files = new List<FileChanges>();
        var tables = new List<TableChange>();

        foreach (var folder in GameDataExport.Folders)
        {
            var changes = CompareFolder(Path.Combine(oldDir, folder), Path.Combine(newDir, folder), folder);
            files.Add(changes);

            // Only the table folders get row-level diffs; other folders are reported as file lists
            // alone.
            if (!TableFolders.Contains(folder))
            {
                continue;
            }

            // Only files present on both sides with differing bytes are parsed. Added or removed
            // JSON files show up only in the file lists, never as TableChange entries.
            foreach (var file in changes.Changed.Where(f => f.EndsWith(".json", StringComparison.OrdinalIgnoreCase)))
            {
                tables.Add(CompareTable(Path.Combine(oldDir, folder, file), Path.Combine(newDir, folder, file),
                    folder));
            }
        }

        files.Add(CompareTopFiles(oldDir, newDir));
        var messages = CompareMessages(Path.Combine(oldDir, "msgtable.tsv"), Path.Combine(newDir, "msgtable.tsv"));

        return new Report(oldDir, newDir, files, tables, messages);
    }

    /// <summary>
    /// Paths are compared as relative, '/'-separated strings. A file counts as changed when it
    /// exists on both sides with different bytes, and the added, removed and changed lists are each
    /// sorted ordinally.
    /// </summary>
    private static FileChanges CompareFolder(string oldDir, string newDir, string folder)
    {
        var oldFiles = RelativeFiles(oldDir);
        var newFiles = RelativeFiles(newDir);

        var changed = new List<string>();
        var unchanged = 0;

        foreach (var file in oldFiles.Intersect(newFiles, StringComparer.Ordinal).Order(StringComparer.Ordinal))
        {
            if (SameBytes(Path.Combine(oldDir, file), Path.Combine(newDir, file)))
            {
                unchanged++;
            }
            else
            {
                changed.Add(file);
            }
        }

        return new FileChanges(folder,
            [.. newFiles.Except(oldFiles, StringComparer.Ordinal).Order(StringComparer.Ordinal)],
            [.. oldFiles.Except(newFiles, StringComparer.Ordinal).Order(StringComparer.Ordinal)],
            changed, unchanged);
    }

    /// <summary>
    /// Walks the fixed list of top-level names instead of enumerating the directory. A name missing
    /// from both sides is skipped and not counted as unchanged.
    /// </summary>
    private static FileChanges CompareTopFiles(string oldDir, string newDir)
    {
        var added = new List<string>();
        var removed = new List<string>();
        var changed = new List<string>();
        var unchanged = 0;

        foreach (var file in GameDataExport.TopFiles)
        {
            var oldPath = Path.Combine(oldDir, file);
            var newPath = Path.Combine(newDir, file);

            if (!File.Exists(oldPath) && !File.Exists(newPath))
            {
                continue;
            }

            if (!File.Exists(oldPath))
            {
                added.Add(file);
            }
            else if (!File.Exists(newPath))
            {
                removed.Add(file);
            }
            else if (SameBytes(oldPath, newPath))
            {
                unchanged++;
            }
            else
            {
                changed.Add(file);
            }
        }

        return new FileChanges("top-level", added, removed, changed, unchanged);
    }

    private static HashSet<string> RelativeFiles(string dir)
    {
        // A missing folder yields an empty set, so every file on the other side is reported as
        // added or removed rather than failing.
        if (!Directory.Exists(dir))
        {
            return new HashSet<string>();
        }

        return Directory.EnumerateFiles(dir, "*", SearchOption.AllDirectories)
            .Select(f => Path.GetRelativePath(dir, f).Replace('\\', '/'))
            .ToHashSet(StringComparer.Ordinal);
    }

    /// <summary>
    /// The length check runs first and short-circuits, so files of different sizes are never read;
    /// equal-sized files are loaded fully into memory and compared.
    /// </summary>
    private static bool SameBytes(string a, string b) =>
        new FileInfo(a).Length == new FileInfo(b).Length
        && File.ReadAllBytes(a).AsSpan().SequenceEqual(File.ReadAllBytes(b));

    /// <summary>
    /// Rows present on both sides, compared field by field. Added, removed and
    /// changed row ids are kept as samples next to their counts.
    /// </summary>
    internal static TableChange CompareTable(string oldFile, string newFile, string folder)
    {
        // The name comes from the new path; both paths share the same relative name, so either
        // side gives the same value.
        var name = Path.GetFileNameWithoutExtension(newFile);

        // JsonDocument holds pooled buffers, so both documents are disposed at the end of the
        // method; the row JsonElements borrowed from them must not escape it.
        using var oldDoc = JsonDocument.Parse(File.ReadAllBytes(oldFile));
        using var newDoc = JsonDocument.Parse(File.ReadAllBytes(newFile));

        // A root that isn't an object has no row ids to pair, so the table is marked Whole with
        // zero counts and empty lists, and only its file-level change is reported.
        if (oldDoc.RootElement.ValueKind != JsonValueKind.Object
            || newDoc.RootElement.ValueKind != JsonValueKind.Object)
        {
            return new TableChange(folder, name, 0, 0, 0, [], new Dictionary<string, int>(), [], [], true);
        }

        var oldRows = Rows(oldDoc.RootElement);
        var newRows = Rows(newDoc.RootElement);

        var fields = new SortedDictionary<string, int>(StringComparer.Ordinal);
        var changed = new List<string>();

        // A row counts as changed only when its id exists on both sides and the values differ; ids
        // on one side only are counted below as added or removed.
        foreach (var (key, row) in newRows)
        {
            if (!oldRows.TryGetValue(key, out var old) || JsonElement.DeepEquals(old, row))
            {
                continue;
            }

            changed.Add(key);

            foreach (var field in ChangedFields(old, row))
            {
                // Counts rows per field, not individual differences. For example, if `price`
                // differs in 3 rows and `name` in 1, Fields becomes {name: 1, price: 3}, kept in
                // ordinal key order by the SortedDictionary.
                fields[field] = fields.GetValueOrDefault(field) + 1;
            }
        }

        // Columns are the union of property names across all object rows on each side, so a column
        // only disappears when no row on that side carries it.
        var oldColumns = Columns(oldRows.Values);
        var newColumns = Columns(newRows.Values);

        var addedKeys = newRows.Keys.Where(k => !oldRows.ContainsKey(k)).ToList();
        var removedKeys = oldRows.Keys.Where(k => !newRows.ContainsKey(k)).ToList();

        // Samples take added ids first, then removed, then changed, cut at Shown. For example, 3
        // added, 20 removed and 5 changed give the 3 added ids plus the first 9 removed, while the
        // counts keep the full totals.
        return new TableChange(folder, name, addedKeys.Count, removedKeys.Count, changed.Count,
            [.. addedKeys.Concat(removedKeys).Concat(changed).Take(Shown)], fields,
            [.. newColumns.Except(oldColumns).Order(StringComparer.Ordinal)],
            [.. oldColumns.Except(newColumns).Order(StringComparer.Ordinal)], false);
    }

    private static Dictionary<string, JsonElement> Rows(JsonElement root)
    {
        var rows = new Dictionary<string, JsonElement>(StringComparer.Ordinal);

        // JsonDocument keeps duplicate property names, so the indexer assignment leaves the last
        // row seen for a repeated id.
        foreach (var prop in root.EnumerateObject())
        {
            rows[prop.Name] = prop.Value;
        }

        return rows;
    }

    private static IEnumerable<string> ChangedFields(JsonElement old, JsonElement row)
    {
        // When either side of a row isn't an object there are no fields to name, so the whole row
        // is reported under the pseudo-field "(row)".
        if (old.ValueKind != JsonValueKind.Object || row.ValueKind != JsonValueKind.Object)
        {
            return ["(row)"];
        }

        // A field counts as changed when it is missing on one side or its values differ deeply, so
        // added and dropped keys within a row are included.
        return old.EnumerateObject().Select(p => p.Name)
            .Union(row.EnumerateObject().Select(p => p.Name), StringComparer.Ordinal)
            .Where(n => !old.TryGetProperty(n, out var a) || !row.TryGetProperty(n, out var b)
                        || !JsonElement.DeepEquals(a, b));
    }

    private static HashSet<string> Columns(IEnumerable<JsonElement> rows) =>
        rows.Where(r => r.ValueKind == JsonValueKind.Object)
            .SelectMany(r => r.EnumerateObject().Select(p => p.Name))
            .ToHashSet(StringComparer.Ordinal);

    /// <summary>Pairs message lines by their id, the first tab-separated column.</summary>
    internal static List<MessageChange> CompareMessages(string oldFile, string newFile)
    {
        var oldLines = MessageLines(oldFile);
        var newLines = MessageLines(newFile);
        var changes = new List<MessageChange>();

        // The union covers ids on either side; a side without the id leaves its value null, which
        // marks the line as added or removed.
        foreach (var id in oldLines.Keys.Union(newLines.Keys)
                     .OrderBy(MessageOrder).ThenBy(k => k, StringComparer.Ordinal))
        {
            oldLines.TryGetValue(id, out var old);
            newLines.TryGetValue(id, out var @new);

            // Lines are compared as whole strings, id included, so any change in any column,
            // including whitespace, counts.
            if (old != @new)
            {
                changes.Add(new MessageChange(id, old, @new));
            }
        }

        return changes;
    }

    /// <summary>
    /// Numeric ids sort by value and come before all non-numeric ids. For example, "10", "9" and
    /// "abc" order as 9, 10, abc, and the ordinal ThenBy breaks ties such as "7" and "007".
    /// </summary>
    private static long MessageOrder(string id) => long.TryParse(id, out var n) ? n : long.MaxValue;

    private static Dictionary<string, string> MessageLines(string path)
    {
        var lines = new Dictionary<string, string>(StringComparer.Ordinal);

        // A missing file reads as empty, so every id on the other side shows up as added or
        // removed.
        if (!File.Exists(path))
        {
            return lines;
        }

        foreach (var line in File.ReadLines(path).Where(l => l.Length > 0))
        {
            // The id is the text before the first tab, or the whole line when there is no tab; a
            // repeated id keeps its last line.
            lines[line.Split('\t', 2)[0]] = line;
        }

        return lines;
    }

    public static string ToMarkdown(Report report, IReadOnlyDictionary<string, HashSet<string>>? views = null)
    {
        var md = new StringBuilder();
        md.AppendLine("# Game data changes").AppendLine();
        md.AppendLine($"- Old: {Describe(report.OldDir)}");
        md.AppendLine($"- New: {Describe(report.NewDir)}").AppendLine();

        // Only the file lists decide this; table and message changes are not consulted here.
        if (!report.Any)
        {
            return md.AppendLine("No differences.").ToString();
        }

        // The review section appears only when a view map is supplied; without one, the tables
        // section also marks no columns as read.
        if (views is not null)
        {
            WriteReview(md, report, views);
        }

        WriteSummary(md, report);
        WriteMessages(md, report.Messages);
        WriteTables(md, report.Tables, views);
        WriteOtherFiles(md, report);

        return md.ToString();
    }

    private static string Describe(string dataDir)
    {
        var stamp = GameDataExport.ReadStamp(dataDir);

        // Shows at most the first 12 characters of the fingerprint; Math.Min keeps shorter values
        // from throwing. Failed tables in the stamp are flagged in bold as an incomplete export.
        return stamp is null
            ? $"`{dataDir}` (no export.json)"
            : $"`{dataDir}`, exported {stamp.ExportedUtc:yyyy-MM-dd HH:mm} UTC from `{stamp.ClientDir}`, " +
              $"fingerprint {stamp.Fingerprint[..Math.Min(12, stamp.Fingerprint.Length)]}" +
              (stamp.FailedTables is { Length: > 0 } ? $", **incomplete: {stamp.FailedTables.Length} tables failed**" : "");
    }

    private static void WriteReview(StringBuilder md, Report report,
        IReadOnlyDictionary<string, HashSet<string>> views)
    {
        var lines = new List<string>();

        // Needs a FileChanges entry for the "config" folder; First throws if Compare produced
        // none.
        foreach (var file in report.Files.First(f => f.Folder == "config").Removed)
        {
            if (views.ContainsKey(TableName(file)))
            {
                lines.Add($"- **{TableName(file)} was removed; the server reads it.**");
            }
        }

        foreach (var table in report.Tables)
        {
            // Only config tables are checked against the view map; tables in other folders never
            // appear in the review.
            if (table.Folder != "config" || !views.TryGetValue(table.Name, out var read))
            {
                continue;
            }

            var removed = table.ColumnsRemoved.Where(read.Contains).ToList();

            if (removed.Count > 0)
            {
                lines.Add($"- **{table.Name}: column(s) {Codes(removed)} removed; the server reads them.**");
            }

            var readChanged = table.Fields
                .Where(kv => read.Contains(kv.Key))
                .Select(kv => $"`{kv.Key}` ({kv.Value})")
                .ToList();
            // A table the server reads is listed when its rows were added or removed, or when a
            // read column changed. Changes confined to columns it doesn't read are left out, while
            // Whole tables are always listed.
            var rowChanges = RowCounts(table);

            if (table.Whole)
            {
                lines.Add($"- {table.Name}: changed (not a table of rows)");
            }
            else if (readChanged.Count > 0 || table.Added + table.Removed > 0)
            {
                lines.Add($"- {table.Name}: {rowChanges}" +
                          (readChanged.Count > 0 ? $"; read columns changed: {string.Join(", ", readChanged)}" : ""));
            }
        }

        if (report.Messages.Count > 0)
        {
            lines.Add($"- msgtable.tsv: {report.Messages.Count} message id(s) changed (see Messages)");
        }

        md.AppendLine("## Review first").AppendLine();
        // The section is always written when views are given, with an explicit line when nothing
        // relevant changed.
        md.AppendLine(lines.Count == 0 ? "Nothing the server reads changed." : string.Join(Environment.NewLine, lines));
        md.AppendLine();
    }

    private static void WriteSummary(StringBuilder md, Report report)
    {
        md.AppendLine("## Files").AppendLine();
        md.AppendLine("| Folder | Added | Removed | Changed | Unchanged |").AppendLine("|---|---:|---:|---:|---:|");

        foreach (var files in report.Files)
        {
            md.AppendLine($"| {files.Folder} | {files.Added.Count} | {files.Removed.Count} | {files.Changed.Count} | {files.Unchanged} |");
        }

        md.AppendLine();
    }

    private static void WriteMessages(StringBuilder md, IReadOnlyList<MessageChange> messages)
    {
        if (messages.Count == 0)
        {
            return;
        }

        md.AppendLine("## Messages (msgtable.tsv)").AppendLine();

        foreach (var message in messages)
        {
            // MessageChange always has at least one side set, since CompareMessages skips ids
            // where both are equal, so New is non-null here.
            if (message.Old is null)
            {
                md.AppendLine($"- added: `{Tsv(message.New!)}`");
            }
            else if (message.New is null)
            {
                md.AppendLine($"- removed: `{Tsv(message.Old)}`");
            }
            else
            {
                md.AppendLine($"- changed: `{Tsv(message.Old)}` → `{Tsv(message.New)}`");
            }
        }

        md.AppendLine();
    }

    private static void WriteTables(StringBuilder md, IReadOnlyList<TableChange> tables,
        IReadOnlyDictionary<string, HashSet<string>>? views)
    {
        if (tables.Count == 0)
        {
            return;
        }

        md.AppendLine("## Changed tables").AppendLine();

        foreach (var table in tables.OrderBy(t => t.Folder, StringComparer.Ordinal)
                     .ThenBy(t => t.Name, StringComparer.Ordinal))
        {
            // A view is found only for config tables; the result drives both the heading tag and
            // the per-column "read" marks below.
            HashSet<string>? read = table.Folder == "config" && views is not null
                                    && views.TryGetValue(table.Name, out var r)
                ? r
                : null;

            md.AppendLine($"### {table.Folder}/{table.Name}{(read is not null ? " (server reads)" : "")}").AppendLine();

            if (table.Whole)
            {
                md.AppendLine("Changed; not an object of rows, so no row detail.").AppendLine();
                continue;
            }

            // The suffix uses the table's full change total, not the number of sample ids. For
            // example, 28 changes show 12 ids plus "(and 16 more)".
            md.AppendLine("- Rows: " + RowCounts(table)
                        + (table.SampleKeys.Count > 0 ? $"; ids {Codes(table.SampleKeys)}{More(table.Added + table.Removed + table.Changed)}" : ""));

            if (table.ColumnsAdded.Count > 0)
            {
                md.AppendLine($"- Columns added: {Codes(table.ColumnsAdded)}");
            }

            if (table.ColumnsRemoved.Count > 0)
            {
                md.AppendLine($"- Columns removed: {Codes(table.ColumnsRemoved)}");
            }

            if (table.Fields.Count > 0)
            {
                md.AppendLine("- Columns changed (rows): "
                              + string.Join(", ", table.Fields.Select(kv => $"`{kv.Key}` {kv.Value}"
                                                                            + (read?.Contains(kv.Key) == true ? " **read**" : ""))));
            }

            md.AppendLine();
        }
    }

    private static void WriteOtherFiles(StringBuilder md, Report report)
    {
        var lines = new List<string>();

        foreach (var files in report.Files.Where(f => f.Any))
        {
            // Tables are diffed above. Listing them here too is a second copy
            // of the same rows.
            var changed = !TableFolders.Contains(files.Folder)
                ? files.Changed
                : files.Changed.Where(c => !c.EndsWith(".json", StringComparison.OrdinalIgnoreCase)).ToList();

            if (files.Added.Count > 0)
            {
                lines.Add($"- {files.Folder} added: {Codes(files.Added.Take(Shown))}{More(files.Added.Count)}");
            }

            if (files.Removed.Count > 0)
            {
                lines.Add($"- {files.Folder} removed: {Codes(files.Removed.Take(Shown))}{More(files.Removed.Count)}");
            }

            if (changed.Count > 0)
            {
                lines.Add($"- {files.Folder} changed: {Codes(changed.Take(Shown))}{More(changed.Count)}");
            }
        }

        if (lines.Count == 0)
        {
            return;
        }

        md.AppendLine("## Added, removed and other changed files").AppendLine();
        md.AppendLine(string.Join(Environment.NewLine, lines));
        md.AppendLine();
    }

    private static string TableName(string file) => Path.GetFileNameWithoutExtension(file);

    /// <summary>
    /// Shared by the review and table sections, so both report the same row counts.
    /// </summary>
    private static string RowCounts(TableChange t) => $"+{t.Added} added, -{t.Removed} removed, ~{t.Changed} changed";

    private static string Codes(IEnumerable<string> items) => string.Join(", ", items.Select(i => $"`{i}`"));

    /// <summary>
    /// Prints nothing up to Shown items; above that, prints how many were cut.
    /// </summary>
    private static string More(int total) => total > Shown ? $" (and {total - Shown} more)" : "";

    /// <summary>
    /// Tabs become spaces so each message line reads as one inline code span.
    /// </summary>
    private static string Tsv(string line) => line.Replace('\t', ' ');

    /// <summary>Folders whose JSON files are diffed as tables of rows.</summary>
    private static readonly string[] TableFolders = ["config", "skills"];

    /// <summary>
    /// Whole marks a table whose root wasn't a JSON object; its counts and lists are then zero or
    /// empty. SampleKeys holds at most Shown ids, while Added, Removed and Changed are full counts.
    /// </summary>
    public sealed record TableChange(string Folder, string Name, int Added, int Removed, int Changed,
        IReadOnlyList<string> SampleKeys, IReadOnlyDictionary<string, int> Fields,
        IReadOnlyList<string> ColumnsAdded, IReadOnlyList<string> ColumnsRemoved, bool Whole);

    public sealed record FileChanges(string Folder, IReadOnlyList<string> Added, IReadOnlyList<string> Removed,
        IReadOnlyList<string> Changed, int Unchanged)
    {
        /// <summary>
        /// Unchanged files are ignored, so a folder with only identical files reports no change.
        /// </summary>
        public bool Any => Added.Count + Removed.Count + Changed.Count > 0;
    }

    public sealed record MessageChange(string Id, string? Old, string? New);

    public sealed record Report(string OldDir, string NewDir, IReadOnlyList<FileChanges> Files,
        IReadOnlyList<TableChange> Tables, IReadOnlyList<MessageChange> Messages)
    {
        public bool Any => Files.Any(f => f.Any);
    }
}
