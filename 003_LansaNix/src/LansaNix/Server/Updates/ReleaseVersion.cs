using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;

namespace LansaNix.Server.Updates;

/// <summary>
/// Which release a product is running, and whether one found elsewhere is newer.
/// </summary>
public readonly partial record struct ReleaseVersion(int Major, int Minor, int Patch, string Suffix)
    : IComparable<ReleaseVersion>
{
    /// <summary>The version this product is running, from its informational version, or
    /// <c>0.0.0</c> when it has none.</summary>
    public static string Running => typeof(ServerHost).Assembly
                                       .GetCustomAttribute<AssemblyInformationalVersionAttribute>()
                                       ?.InformationalVersion
                                   ?? "0.0.0";

    /// <summary>
    /// A release version: an optional <c>v</c>, three numbers, an optional suffix after a dash
    /// and optional build metadata after a plus.
    /// </summary>
    [System.Text.RegularExpressions.GeneratedRegex("^[vV]?(\\d{1,6})\\.(\\d{1,6})\\.(\\d{1,6})(?:-([0-9A-Za-z.\\-]{1,32}))?(?:\\+[0-9A-Za-z.\\-]*)?$")]
    private static partial System.Text.RegularExpressions.Regex Pattern();

    /// <summary>
    /// Reads <c>1.2.3</c>, <c>v1.2.3</c> or <c>1.2.3-beta.1</c>.
    /// Anything else is refused rather than guessed at.
    /// </summary>
    public static bool TryParse(string? text, out ReleaseVersion version)
    {
        // Left as the zero version, all numbers zero and a null suffix, whenever false is
        // returned.
        version = default;
        // Null is refused before the trim. Surrounding whitespace is dropped, but anything else
        // outside the pattern fails the whole match.
        if (text == null || Pattern().Match(text.Trim()) is not { Success: true } match) return false;

        // Group 4 is empty, not null, when there is no suffix, so Suffix is the empty string.
        // Build metadata after the plus is matched and then dropped, so 1.2.3+abc and 1.2.3 read
        // as equal.
        version = new ReleaseVersion(Number(match.Groups[1].Value),
                                     Number(match.Groups[2].Value),
                                     Number(match.Groups[3].Value),
                                     match.Groups[4].Value);
        return true;
    }

    /// <summary>
    /// The pattern allows at most six digits per part, so 999999 is the largest value and int.Parse
    /// cannot overflow. NumberStyles.None refuses signs and spaces.
    /// </summary>
    private static int Number(string digits)
        => int.Parse(digits, NumberStyles.None, CultureInfo.InvariantCulture);

    /// <summary>
    /// Negative when this is the older.
    /// </summary>
    public int CompareTo(ReleaseVersion other)
    {
        // Each part is compared only when all parts before it are equal, so 1.10.0 is newer than
        // 1.9.5.
        var order = Major.CompareTo(other.Major);
        if (order == 0) order = Minor.CompareTo(other.Minor);
        if (order == 0) order = Patch.CompareTo(other.Patch);
        if (order != 0) return order;

        // A bare release outranks a named one: 0.4.2 must not sort below 0.4.2-rc.1.
        if (Suffix.Length == 0 || other.Suffix.Length == 0) return (Suffix.Length == 0).CompareTo(other.Suffix.Length == 0);

        // Suffixes are compared ordinally as whole strings, not by dotted parts: rc.10 sorts below
        // rc.9, and B below a.
        return Math.Sign(string.CompareOrdinal(Suffix, other.Suffix));
    }

    /// <summary>
    /// All four operators go through CompareTo, so they use the suffix rules above and not record
    /// equality.
    /// </summary>
    public static bool operator <(ReleaseVersion a, ReleaseVersion b) => a.CompareTo(b) < 0;
    public static bool operator >(ReleaseVersion a, ReleaseVersion b) => a.CompareTo(b) > 0;
    public static bool operator <=(ReleaseVersion a, ReleaseVersion b) => a.CompareTo(b) <= 0;
    public static bool operator >=(ReleaseVersion a, ReleaseVersion b) => a.CompareTo(b) >= 0;

    /// <summary>
    /// Invariant culture keeps the digits free of any locale formatting. Build metadata is not
    /// written back out.
    /// </summary>
    public override string ToString() =>
        string.Create(CultureInfo.InvariantCulture, $"{Major}.{Minor}.{Patch}") + (Suffix.Length > 0 ? "-" + Suffix : "");
}
