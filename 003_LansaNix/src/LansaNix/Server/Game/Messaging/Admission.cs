using LansaNix.Server.Game.Ownership;

namespace LansaNix.Server.Game.Messaging;

/// <summary>
///     The dispatcher's admission decision for one message: its mode, a diagnostic
///     origin and the reservation keys its handler needs.
/// </summary>
public sealed record Admission(
    AdmissionMode Mode,
    string Origin,
    ReservationKey[] Keys,
    string? RealmLabel = null)
{
    /// <summary>
    /// Economic admission takes no reservation keys.
    /// </summary>
    public static Admission Economic { get; } =
        new(AdmissionMode.Economic, "dispatcher/economic request", []);

    public static Admission Runtime(string origin) =>
        new(AdmissionMode.Runtime, origin, []);

    /// <summary>
    /// Session admissions always carry the "dispatcher" origin; the realm label distinguishes
    /// routed from unrouted messages.
    /// </summary>
    public static Admission Session(ReservationKey[] keys, string? realmLabel = null) =>
        new(AdmissionMode.Session, "dispatcher", keys, realmLabel);
}
