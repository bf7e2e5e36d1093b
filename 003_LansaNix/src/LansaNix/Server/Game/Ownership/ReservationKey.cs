namespace LansaNix.Server.Game.Ownership;

using System.Globalization;

/// <summary>The exact resource domain a handler may mutate once health exists.</summary>
public readonly record struct ReservationKey(ReservationKind Kind, string Id, string Part = "")
{
    /// <summary>
    /// Entity holds with this part never exclude one another, yet each excludes every other part of
    /// the same identity.
    /// </summary>
    internal const string SharedPart = "shared";

    /// <summary>
    /// One profile store whole or one non-overlapping part. Role changes use
    /// WholeRole.
    /// </summary>
    public static ReservationKey Role(long id, string part = "WholeRole") =>
        new(ReservationKind.RolePart, id.ToString(CultureInfo.InvariantCulture), part);
    public static ReservationKey Lifecycle(long id) =>
        new(ReservationKind.RoleLifecycle, id.ToString(CultureInfo.InvariantCulture), "");
    /// <summary>
    /// Account ids are folded to upper case, so "abc" and "ABC" name one attachment and overlap.
    /// </summary>
    public static ReservationKey Account(string id) => new(ReservationKind.AccountAttachment, id.ToUpperInvariant(), "");
    public static ReservationKey Realm { get; } = new(ReservationKind.Realm, "legacy", "");

    /// <summary>
    /// Identity parts are exclusive. Two "shared" holds never overlap each other,
    /// but "shared" overlaps every other part of the same identity.
    /// </summary>
    public static ReservationKey Entity(string kind, string id, string part = "state") =>
        new(ReservationKind.Entity, kind + ":" + id, part);
    public static ReservationKey SharedEntity(string kind, string id) =>
        new(ReservationKind.Entity, kind + ":" + id, SharedPart);

    /// <summary>
    /// Realm overlaps everything, including keys of a different kind. Entity and account keys
    /// overlap only keys of their own kind and id.
    /// </summary>
    internal bool Overlaps(ReservationKey other)
    {
        if (Kind == ReservationKind.Realm || other.Kind == ReservationKind.Realm)
            return true;
        // Equal parts overlap unless both are shared. Unequal parts overlap only when one side is
        // shared, so "state" against "inventory" never overlaps.
        if (Kind == ReservationKind.Entity || other.Kind == ReservationKind.Entity)
            return Kind == other.Kind && Id == other.Id &&
                (Part == other.Part ? Part != SharedPart :
                 Part == SharedPart || other.Part == SharedPart);
        // A role key with the same id string as an account never meets here, because the kinds
        // must match first.
        if (Kind == ReservationKind.AccountAttachment || other.Kind == ReservationKind.AccountAttachment)
            return Kind == other.Kind && Id == other.Id;
        // A role lifecycle mutation (create/rename/delete/grant/revoke) always
        // excludes role handlers. RolePart pairs normally overlap only on the
        // same id and part; WholeRole remains a whole-store exclusion.
        return Id == other.Id && (Kind == ReservationKind.RoleLifecycle ||
            other.Kind == ReservationKind.RoleLifecycle || Part == "WholeRole" ||
            other.Part == "WholeRole" || Part == other.Part);
    }

    /// <summary>
    /// A discovery plan may call helpers over the same data domain. The exact
    /// key owns that domain; the caller cannot add an unrelated reservation.
    /// </summary>
    internal bool Covers(ReservationKey other) => Kind == ReservationKind.Realm || this == other ||
        (Kind == ReservationKind.Entity && other.Kind == ReservationKind.Entity &&
         Id == other.Id && other.Part == SharedPart) ||
        (Id == other.Id && Kind is ReservationKind.RoleLifecycle or ReservationKind.RolePart &&
         other.Kind is ReservationKind.RoleLifecycle or ReservationKind.RolePart &&
         (Kind == ReservationKind.RoleLifecycle || Part == "WholeRole"));
}

