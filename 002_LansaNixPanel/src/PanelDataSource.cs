namespace LansaNix.Panel;

/// <summary>A character as shown in the panel.</summary>
public sealed record PanelCharacter(
    long Id,
    string Name,
    string Class,
    int Level,
    int JobLevel,
    string Map,
    string Guild,
    DateTimeOffset Created,
    DateTimeOffset? LastLogin,
    bool Online,
    string ClassIcon = "");

/// <summary>A ban as shown in the panel; <c>Until</c> is empty for a ban without an end.</summary>
public sealed record PanelBan(
    string Reason,
    DateTimeOffset Banned,
    DateTimeOffset? Until,
    string By);

/// <summary>An account with its characters and ban, if any — for the account detail page.</summary>
public sealed record PanelAccount(
    string Name,
    DateTimeOffset? Created,
    DateTimeOffset? LastLogin,
    IReadOnlyList<PanelCharacter> Characters,
    PanelBan? Ban);

/// <summary>An account row as shown in the panel's accounts table.</summary>
public sealed record PanelAccountSummary(
    string Name,
    DateTimeOffset? Created,
    int Characters,
    DateTimeOffset? LastLogin,
    bool Banned);

/// <summary>One page of the panel's accounts table.</summary>
public sealed record PanelAccountPage(
    IReadOnlyList<PanelAccountSummary> Accounts,
    int Total,
    int Page,
    int PageSize);
