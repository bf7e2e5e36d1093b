using System.Globalization;

namespace LansaNix.Panel;

/// <summary>
/// The rules an account name must satisfy before it is accepted.
/// </summary>
public static class AccountNames
{
    /// <summary>
    /// The longest an account name may be.
    /// </summary>
    public const int MaxLength = 64;

    /// <summary>Why the name is not acceptable, or null when it is.</summary>
    public static string? Problem(string name) =>
        name.Length == 0 ? "Choose an account name."
        : name.Length > MaxLength ? $"An account name has at most {MaxLength} characters."
        : name.Any(c => char.IsControl(c) || char.IsWhiteSpace(c) || char.IsSurrogate(c)
            || char.GetUnicodeCategory(c) is UnicodeCategory.Format)
            ? "An account name has no spaces or control characters." : null;
}
