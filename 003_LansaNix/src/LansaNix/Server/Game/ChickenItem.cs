namespace LansaNix.Server.Game;

/// <summary>One backpack item: a stack of an item entry.</summary>
internal sealed class ChickenItem
{
    /// <summary>
    /// Owner fields are init-only and stay at their defaults unless an initializer sets them.
    /// </summary>
    public ChickenItem(long guid, int entry, int stack) { Guid = guid; Entry = entry; Stack = stack; }

    public long Guid { get; }
    public int Entry { get; }
    /// <summary>
    /// Stack is the only mutable field.
    /// </summary>
    public int Stack { get; set; }

    public long OwnerId { get; init; }
    public string OwnerName { get; init; } = "";
}
