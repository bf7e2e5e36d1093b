/*
 * Holds one monster species' fixed stats as an immutable record: core combat, movement and timing
 * figures come through the constructor, while skills, casting and battle-call settings are
 * optional init-only extras.
 */
namespace LansaNix.Server.Maps;

/// <summary>
/// Per-species stat sheet.
/// </summary>
public sealed record MonsterTemplate(
    int NpcId, int Level, long MaxHp, long MaxSp, long Atk, long Matk, long Def, long Mdef,
    long Hit, long Flee, long Cri, int SpeedCm, int Element, int Race, int Size, int Camp,
    bool Aggressive, float RoamDistance, int RoamTimeMs, float ViewRange, float LeashDistance,
    int NormalSkill, int SkillMs, float HitPointSeconds, int SwingIntervalMs, float AttackRange, int BodyRemainMs)
{
    public Game.BossSkillBook Skills { get; init; }
    public long CastSpeed { get; init; }
    public float SurroundDistance { get; init; }
    public float BattleCallRange { get; init; }
    public bool AnswersBattleCall { get; init; }
    public float DamageRadius { get; init; }
    public bool IsBoss { get; init; }
    /// <summary>
    /// Unlike the other extras, which stay zero, false or null when omitted, this one is on unless
    /// an initializer sets it false.
    /// </summary>
    public bool HealsOnReturn { get; init; } = true;
}
