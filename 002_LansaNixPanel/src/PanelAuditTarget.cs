using System.Text.RegularExpressions;

namespace LansaNix.Panel;

// What an audited action acted on, as a navigable pair. The audit log keeps its
// original target strings -- the chain is keyed to those bytes, so they cannot
// move -- and this is derived from them for the page, which renders a link only
// where the kind names a page that still exists. Labels carry the name the log
// recorded and keys the stable id behind it (account names are immutable,
// characters carry their id when the row had one). Card rows ("role:<card>")
// link as a character keyed by the card id.
public sealed partial record PanelAuditTarget(string Kind, string Key, string Label)
{
    /// <summary>
    /// Actions whose target string is the account name itself; each links to that account page.
    /// </summary>
    static readonly string[] AccountActions =
        ["ban", "unban", "role", "2fa-reset", "panel-logout"];

    /// <summary>
    /// Matches "name (123)": group 1 is the name, group 2 the digits. The greedy first group means
    /// "a (b) (7)" yields name "a (b)" and id 7.
    /// </summary>
    [GeneratedRegex(@"^(.*) \((\d+)\)$")]
    private static partial Regex NameAndId();

    public static PanelAuditTarget Of(string action, string target, string detail)
    {
        // Character actions are checked first, so a "char-" action never falls through to the
        // generic "server" or "none" cases.
        if (action.StartsWith("char-", StringComparison.Ordinal))
            return Character(action, target, detail);
        if (AccountActions.Contains(action))
            return new("account", target, target);
        if (action == "report" && target.StartsWith("report:", StringComparison.Ordinal))
        {
            // Skips the seven characters of "report:"; "report:42" gives key "42" and label
            // "Report #42".
            string id = target[7..];
            return new("report", id, $"Report #{id}");
        }
        if (action.StartsWith("news-", StringComparison.Ordinal))
            return new("news", "", "News");
        if (action.StartsWith("gift-code-", StringComparison.Ordinal))
            return new("gift-code", "", target);
        if (action == "gm" && target.Length > 0)
            // A command names the character it ran as.
            return new("character-name", target, target);
        if (action == "mail")
            return Mail(target);
        if (target == "server")
            return new("server", "", "Server");
        return new("none", "", target);
    }

    private static PanelAuditTarget Character(string action, string target, string detail)
    {
        var m = NameAndId().Match(target);
        if (m.Success)
            return new("character", m.Groups[2].Value, m.Groups[1].Value);
        if (!target.StartsWith("role:", StringComparison.Ordinal))
            return new("none", "", target);
        // A card row: the key keeps the card id, the label comes from the detail
        // where its shape allows.
        string card = target[5..];
        static string? after(string d, string marker)
        {
            // The last marker wins, so a name that itself contains the marker keeps its earlier
            // part.
            int i = d.LastIndexOf(marker, StringComparison.Ordinal);
            return i >= 0 ? d[(i + marker.Length)..] : null;
        }
        static string? before(string d, string marker)
        {
            int i = d.LastIndexOf(marker, StringComparison.Ordinal);
            // Requiring i > 0 rejects a marker at the very start, which would leave an empty name.
            return i > 0 ? d[..i] : null;
        }
        // A detail that stops parsing falls back to the raw card id; lossy,
        // never broken.
        string? name = action switch
        {
            "char-rename" => after(detail, " => "),
            "char-restore" => before(detail, " of "),
            _ => null
        };
        return new("character", card, string.IsNullOrEmpty(name) ? $"Character {card}" : name);
    }

    private static PanelAuditTarget Mail(string target)
    {
        // Strips the " (online)" suffix before matching prefixes, but the fallback label keeps the
        // raw target.
        string punched = target.EndsWith(" (online)", StringComparison.Ordinal) ? target[..^" (online)".Length] : target;
        if (punched.StartsWith("character:", StringComparison.Ordinal))
            return new("character-name", punched[10..], punched[10..]);
        if (punched.StartsWith("account:", StringComparison.Ordinal))
            return new("account", punched[8..], punched[8..]);
        return new("none", "", target);
    }
}
