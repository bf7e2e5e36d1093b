// Server-owned asker state. It is stored only in authenticated-character JSON and
// must never be serialized into an ActivityTable response.

namespace LansaNix.Server.Game;

/// <summary>
/// One fragment request. Owner is the role that made it.
/// </summary>
public sealed class AdventureFragmentAsk
{
    public long Owner { get; set; }
    public int Item { get; set; }
    public long Created { get; set; }
    public bool Finished { get; set; }
}
