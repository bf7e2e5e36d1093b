using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

/// <summary>
/// The other names the session's readers use for the same values: each reads and writes the
/// member it points at.
/// </summary>
public sealed partial class GameSession
{
    /// <summary>The bound role's id; zero while no role is bound.</summary>
    public long RoleId => Role?.Id ?? 0L;
    public long CharacterId => RoleId;
    public long Id => RoleId;
    public long Scene => SceneEntry;
    public long Instance => InstanceId;
    public int Line => LineNumber;
    public Romsg.Vec3 Pos => Position;
    public Romsg.Vec3 Pose => Position;
    public float X => Position.X;
    public float Y => Position.Y;
    public float Z => Position.Z;
    /// <summary>The attachment lease the session's commands run under.</summary>
    internal LansaNix.Server.Game.Ownership.AttachmentLease? CommandOwner => Attachment;

    /// <summary>The locked auto-attack target while this session still sees it.</summary>
    public MonsterUnit? CurrentTarget => LockTarget == 0 ? null
        : VisibleUnits.OfType<MonsterUnit>().FirstOrDefault(u => u.Uid == LockTarget);

    /// <summary>The pets fighting beside this player: its tower attempt's formation.</summary>
    internal IReadOnlyList<WorldUnit> PetAttachments => TowerAttempt?.Pets ?? (IReadOnlyList<WorldUnit>)[];
    internal WorldUnit? AttachedPet => PetAttachments.FirstOrDefault(p => p is TowerPetUnit { Dead: false });

    /// <summary>Units of one item entry held in the inventory.</summary>
    public long GoodsCount(int entry) => Items.Where(i => i.Entry == entry).Sum(i => (long)i.Stack);

    /// <summary>A line of text to this player only, shown as a notice.</summary>
    internal Task Chat(string text, string source) => GmCommands.ReplyAsync(this, text);
}

/// <summary>
/// A skill that moved its caster from Start to End between StartMs and EndMs (GameSession.CarryBySkill).
/// </summary>
internal sealed record SkillCarry(Romsg.Vec3 Start, Romsg.Vec3 End, long StartMs, long EndMs)
{
    /// <summary>
    /// A walk sent while the carry is under way that still reports a spot nearer the start than
    /// the end was sent before the client saw the carry.
    /// </summary>
    public bool Predates(Romsg.Vec3 walked, long nowMs) =>
        nowMs < EndMs && Distance(walked, Start) < Distance(walked, End);

    private static double Distance(Romsg.Vec3 a, Romsg.Vec3 b) =>
        Math.Sqrt(Math.Pow(a.X - b.X, 2) + Math.Pow(a.Y - b.Y, 2) + Math.Pow(a.Z - b.Z, 2));
}
