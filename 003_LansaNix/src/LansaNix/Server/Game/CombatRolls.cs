namespace LansaNix.Server.Game;

/// <summary>
/// Random draws for combat: hit, damage float and critical rolls in [0, 1), and procs in [0, max).
/// The methods are virtual so the draws can be replaced.
/// </summary>
internal class CombatRolls
{
    public virtual double Hit() => _random.NextDouble();
    public virtual double DamageFloat() => _random.NextDouble();
    public virtual double Crit() => _random.NextDouble();
    /// <summary>
    /// max must be positive or Random.Next throws; the result is always below max.
    /// </summary>
    public virtual int Proc(int max) => _random.Next(max);
    private readonly Random _random = new();
}
