namespace LansaNix.Server.Maps;

/// <summary>
/// Replaceable field behavior. The field owns mutation authority.
/// </summary>
public interface IMonsterBrain
{
    /// <summary>
    /// The map is passed in on every tick, so a brain should keep no map of its own.
    /// </summary>
    void Tick(MonsterUnit monster, MapInstance map);

    bool Dormant(MonsterUnit monster);
}
