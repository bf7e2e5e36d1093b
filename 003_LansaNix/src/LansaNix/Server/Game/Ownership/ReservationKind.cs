using System.Collections.Concurrent;

namespace LansaNix.Server.Game.Ownership
{
    /// <summary>
    /// Names which kind of ownership a reservation holds. Account, role and external entity scopes
    /// are kept apart.
    /// </summary>
    public enum ReservationKind
    {
        /// <summary>Serializes overlapping account login/failover attempts and their map entry.</summary>
        AccountAttachment,

        /// <summary>Excludes login, failover, selection, creation, and deletion during a lifecycle transition.</summary>
        RoleLifecycle,

        /// <summary>Applies ownership to one independent piece of a character's durable state.</summary>
        RolePart,

        /// <summary>A transaction that is not representable by one external account lock.</summary>
        Realm,

        /// <summary>One exclusive external entity lease within a retained transaction.</summary>
        Entity
    }
}
