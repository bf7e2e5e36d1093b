using System.Text;
using System.Text.Json;

namespace LansaNix.DataExport;

/// <summary>
/// Builds the English text map, <c>loc_en.tsv</c>: one <c>Chinese text TAB English text</c> line for each text,
/// sorted by the Chinese text. A later source wins over an earlier one for the same text. Backslashes, tabs and
/// line breaks inside a text are written as <c>\\</c>, <c>\t</c>, <c>\n</c> and <c>\r</c>; translation files
/// are read in the same form.
/// </summary>
public sealed class LocMapBuilder
{
    private enum Source { Queue, Tables, Ours }

    private readonly Dictionary<string, (string English, Source From)> _map = new(StringComparer.Ordinal);

    public int Count => _map.Count;
    // Entries whose English came from the translation queue
    public int FromQueue => Counted(Source.Queue);
    // Entries whose English came from the client's own text tables
    public int FromTables => Counted(Source.Tables);
    // Entries whose English came from our translation files
    public int Ours => Counted(Source.Ours);

    /// <summary>The translation queue: a map file whose lines with no English yet are skipped.</summary>
    public void AddQueue(string path) => AddFile(path, Source.Queue);

    /// <summary>Pairs the client's Chinese and English text tables row by row (<c>_kDes</c> of the same id).</summary>
    public void AddClientTables(string zhJson, string enJson)
    {
        using var zh = JsonDocument.Parse(File.ReadAllBytes(zhJson));
        using var en = JsonDocument.Parse(File.ReadAllBytes(enJson));
        foreach (var row in zh.RootElement.EnumerateObject())
        {
            // A text that reads the same in both tables tells nothing and is left out.
            if (Des(row.Value) is { } chinese && en.RootElement.TryGetProperty(row.Name, out var english)
                && Des(english) is { } text && text != chinese)
                _map[chinese] = (text, Source.Tables);
        }
    }

    /// <summary>Our translation files, on top of everything else.</summary>
    public void AddTranslations(IEnumerable<string> files)
    {
        foreach (string file in files)
            AddFile(file, Source.Ours);
    }

    public void Write(string path)
    {
        var text = new StringBuilder();
        foreach (var (chinese, entry) in _map.OrderBy(e => e.Key, StringComparer.Ordinal))
            text.Append(Escape(chinese)).Append('\t').Append(Escape(entry.English)).Append('\n');
        File.WriteAllText(path, text.ToString(), new UTF8Encoding(false));
    }

    private int Counted(Source source) => _map.Values.Count(e => e.From == source);

    private void AddFile(string path, Source source)
    {
        foreach (string line in File.ReadLines(path))
        {
            int tab = line.IndexOf('\t');
            if (tab > 0 && tab < line.Length - 1)
                _map[Unescape(line[..tab])] = (Unescape(line[(tab + 1)..]), source);
        }
    }

    private static string? Des(JsonElement row) =>
        row.ValueKind == JsonValueKind.Object && row.TryGetProperty("_kDes", out var des)
        && des.ValueKind == JsonValueKind.String && des.GetString() is { Length: > 0 } text ? text : null;

    private static string Escape(string text) =>
        text.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

    private static string Unescape(string text)
    {
        var plain = new StringBuilder(text.Length);
        for (int i = 0; i < text.Length; i++)
        {
            if (text[i] != '\\' || i + 1 == text.Length)
            {
                plain.Append(text[i]);
                continue;
            }
            char next = text[++i];
            plain.Append(next switch { 't' => '\t', 'n' => '\n', 'r' => '\r', _ => next });
        }
        return plain.ToString();
    }
}
