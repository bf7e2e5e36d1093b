using System.IO.Compression;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Serialization;
using LansaNix.Server.Accounts;

namespace LansaNix.Server.Updates;

/// <summary>
/// Where the updater keeps what it downloads and the files of the release it replaces.
/// </summary>
public sealed class UpdatePaths(string dataDir)
{
    /// <summary>
    /// Everything the updater writes lives under the data directory, not the release folder, so a
    /// restore of the release folder leaves it untouched.
    /// </summary>
    public string Root { get; } = Path.Combine(dataDir, "updates");

    /// <summary>What was downloaded and checked, untouched.</summary>
    public string Downloads => Path.Combine(Root, "downloads");

    /// <summary>Where the download is unpacked before it goes anywhere near <c>server/</c>.</summary>
    public string Staging => Path.Combine(Root, "staging");

    /// <summary>The previous release's files, for <c>--rollback</c>.</summary>
    public string Previous => Path.Combine(Root, "previous");

    /// <summary>
    /// Holds the PreviousRecord for the files under Previous. Rollback refuses when it cannot be
    /// read.
    /// </summary>
    public string PreviousRecord => Path.Combine(Root, "previous.json");

    /// <summary>Database copies made at swap time.</summary>
    public string Backups => Path.Combine(Root, "backups");

    /// <summary>
    /// Each of these is a fixed name under Root, so there is at most one of each at a time.
    /// </summary>
    public string Staged => Path.Combine(Root, "staged.json");

    public string Pending => Path.Combine(Root, "pending.json");

    public string History => Path.Combine(Root, "history.jsonl");

    /// <summary>The last check of the release feed.</summary>
    public string Feed => Path.Combine(Root, "releases.json");
}

/// <summary>
/// The files of the release a swap replaced, where <c>--rollback</c> reads them back from.
/// </summary>
public sealed record PreviousRecord(
    string Version,
    DateTimeOffset Saved,
    List<string> Files,
    List<string> Added,
    string? Backup);
