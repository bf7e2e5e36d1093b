/*
 * Identifies a runtime map by kind, scene entry and id; the factories fix the kind, and WorldScene
 * folds the key into one long scene number.
 */
namespace LansaNix.Server.Maps;

public readonly record struct RuntimeMapKey(
    RuntimeMapKind Kind,
    long SceneEntry,
    long Id)
{
    public static RuntimeMapKey Public(long scene, int line = 1)
        => new(RuntimeMapKind.PublicLine, scene, line);

    public static RuntimeMapKey Private(long scene, long instance)
        => new(RuntimeMapKind.PrivateInstance, scene, instance);

    public static RuntimeMapKey Event(long scene, long id)
        => new(RuntimeMapKind.Event, scene, id);

    public int LineNumber => Kind == RuntimeMapKind.PublicLine
        ? checked((int)Id) : 1;

    public long WorldScene => Kind switch
    {
        RuntimeMapKind.PublicLine when Id is 1 => SceneEntry,
        RuntimeMapKind.PublicLine when SceneEntry is > 0 and < (1L << 30)
                                       && Id is > 1 and <= int.MaxValue
            => -((SceneEntry << 31) | Id),
        RuntimeMapKind.PrivateInstance when Id > 0 => Id,
        RuntimeMapKind.Event when Id is > 0 and < (1L << 61) => long.MinValue + Id,
        _ => throw new InvalidOperationException("Invalid runtime map identity."),
    };
}
