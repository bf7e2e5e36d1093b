using System;
using System.Collections.Generic;
using System.Linq;
#nullable enable

namespace LansaNix.Panel;

/// <summary>
/// Wire shapes for the moderator panel (§C, §H).
/// Field names match the frontend's JSON contract exactly.
/// </summary>

// Read-only ===================================================================

/// <summary>GET /api/calendar — event clock (§C.7).</summary>
public sealed record PanelCalendar(
    DateTimeOffset Now, string Zone, int DayStartHour,
    bool AlwaysOpen, bool OpenContent,
    IReadOnlyList<PanelEvent> Events,
    IReadOnlyList<PanelSeasonEvent> Season);

/// <summary>GET /api/mvp/timers — one row of the MVP clock (§C.6). UTC on the wire.</summary>
public sealed record PanelMvpTimer(
    long Id, PanelMonsterSummary Monster, int Level,
    long MapId, string Map, string MapImage,
    string State, // "spawned" | "window" | "dead" | "unknown"
    DateTimeOffset? LastDeath, DateTimeOffset? NextSpawn,
    int RespawnSeconds);

// Staff & auth ================================================================

/// <summary>
/// Wire keys for <see cref="PanelRole"/>; "" for <see cref="PanelRole.None"/>.
/// </summary>
public static class PanelRoles
{
    /// <summary>
    /// Every role other than Moderator, Gm and Admin, including None and any out-of-range enum
    /// value, becomes "". Parse reads "" back as None, so a Key then Parse round trip returns each
    /// of the three named roles unchanged and turns everything else into None. Key only ever emits
    /// the canonical lowercase keys. The aliases "mod", "none" and "player", along with case and
    /// surrounding whitespace, are accepted only on the Parse side. For example, Parse(" MOD ")
    /// gives Moderator, and Key(Moderator) gives "moderator".
    /// </summary>
    public static string Key(PanelRole role) => role switch
    {
        PanelRole.Moderator => "moderator",
        PanelRole.Gm => "gm",
        PanelRole.Admin => "admin",
        _ => "",
    };

    /// <summary>
    /// Key → role; blank/"none"/"player" → None; anything else → null.
    /// </summary>
    public static PanelRole? Parse(string? text) =>
        (text ?? "").Trim().ToLowerInvariant() switch
        {
            "" or "none" or "player" => PanelRole.None,
            "moderator" or "mod" => PanelRole.Moderator,
            "gm" => PanelRole.Gm,
            "admin" => PanelRole.Admin,
            _ => null
        };
}

/// <summary>One granted account from GET /api/staff (§C.1).</summary>
public sealed record PanelStaff(
    string Account, PanelRole Role, string Source,
    string GrantedBy, DateTimeOffset? Granted, bool TwoFactor);

/// <summary>One login-history row for the panel (§C.8).</summary>
public sealed record PanelLogin(DateTimeOffset Utc, string Source, string Address);

/// <summary>The 2FA block reported to the caller (§C.1).</summary>
public sealed record PanelTwoFactor(bool Enabled, bool Pending, int RecoveryLeft);
