using LansaNix.Server.Maps;

namespace LansaNix.Server.Game.Ownership
{
    /// <summary>
    /// The first six states form a load, attach and delete sequence. RecoveryRequired sits outside
    /// that sequence.
    /// </summary>
    public enum RoleOwnerState
    {
        Detached,
        Loading,
        Attached,
        Quiescing,
        Deleting,
        Deleted,

        /// <summary>A closed-barrier obligation has not succeeded.</summary>
        RecoveryRequired
    }
}
