namespace LansaNix.Server.Game;

using System.Security.Cryptography;

/// <summary>Identity of the world fact whose reward is being delivered: one kill, created by one spawn. A respawn is a new fact with a new Generation.</summary>
public sealed record RewardSourceId(string Realm, string Run, string Generation)
{
    /// <summary>A new instance of the server may legitimately reuse a generation, so the process is part of the identity.</summary>
    internal static readonly string ProcessRun = Guid.NewGuid().ToString("N");
    /// <summary>
    /// The key carries the run as well as the generation, so the same generation from another
    /// process yields a different key.
    /// </summary>
    public string Key => "kill/" + Realm + "/" + Run + "/" + Generation;
}
