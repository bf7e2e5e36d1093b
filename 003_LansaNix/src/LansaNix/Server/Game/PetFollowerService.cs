/*
 * Chooses which set-up pet, if any, walks beside a player in the world, and tracks that pet's
 * placement. RefreshAsync scans the current setup plan in slot order and stops at the first owned
 * pet whose monster is a type-7 NPC. It reuses the session's existing actor when owner, pet and
 * template all match; otherwise it creates one with a new id. The result, possibly null, goes to
 * World.SetPetAsync. PetFollowerActor holds the pet at a fixed offset from its owner. Follow
 * advances it per walk, AtOwner snaps it into place with no pending update, and Entity builds the
 * network snapshot.
 */
using Microsoft.Extensions.Options;
using LansaNix.Server.Data;
using LansaNix.Server.Maps;
using Romsg;

namespace LansaNix.Server.Game;

/// <summary>
/// Produces the world follower NPC for the first set-up pet whose monster is an
/// NPCConfig row of type 7, attributed to its owner.
/// </summary>
public sealed class PetFollowerService
{
    private readonly World _world;
    private readonly GameData _data;
    private readonly FunctionService _functions;
    private readonly IOptions<ServerOptions> _options;
    /// <summary>
    /// Shared id counter. Interlocked.Increment gives concurrent refreshes distinct ids, the first
    /// being one above this start value.
    /// </summary>
    private long _nextActorId = 4_503_599_627_370_496L;

    public PetFollowerService(World world, GameData data, FunctionService functions,
        IOptions<ServerOptions> options)
    {
        _world = world;
        _data = data;
        _functions = functions;
        _options = options;
    }

    /// <summary>
    /// Passes null when the option is off, a tower attempt is active, or no role, pets, plan or
    /// qualifying pet exists.
    /// </summary>
    public Task RefreshAsync(GameSession session)
    {
        PetFollowerActor? actor = null;
        var pets = session.Pets;
        if (_options.Value.PetWorldFollower &&
            session.TowerAttempt == null &&
            session.Role is { } role &&
            pets != null &&
            pets.SetupPlans.TryGetValue(pets.CurrentPlan, out var plan))
            foreach (var (_, petId) in plan.SetUpPets.OrderBy(p => p.Key))
                if (pets.ListPet.ContainsKey(petId))
                {
                    // Missing progress or a closed function 33 ends the search with no follower at
                    // all, rather than trying the next pet.
                    if (session.Progress is null ||
                        !_functions.IsOpen(session, 33))
                        break;

                    if (_data.Row("PetBaseConfig", petId) is not { } configuredPet)
                        continue;

                    // PetBaseConfig._iMonster is the NPCConfig id; only type 7 follows.
                    int monster = (int)GameData.Int(configuredPet, "_iMonster");
                    if (_data.Row("NPCConfig", monster) is not { } npc ||
                        GameData.Int(npc, "_iNPCType") != 7)
                        continue;

                    // Reusing the actor keeps its uid and current placement, so a refresh with an
                    // unchanged setup does not respawn the pet.
                    if (session.PetActor is { } existing &&
                        existing.OwnerId == role.Id &&
                        existing.PetId == petId &&
                        existing.NpcTemplateId == monster)
                    {
                        actor = existing;
                        break;
                    }

                    // Camp is forced to at least 1. The new actor starts at the owner's current
                    // position and facing.
                    actor = new PetFollowerActor(
                        Interlocked.Increment(ref _nextActorId),
                        role.Id, petId, monster,
                        Math.Max(1, GameData.Int(npc, "_iCamp")),
                        session.Position.Clone(), session.Face,
                        GameData.Int(npc, "_iSpeed"),
                        (int)GameData.Int(npc, "_iElement"));
                    break;
                }

        return _world.SetPetAsync(session, actor);
    }
}

public sealed class PetFollowerActor
{
    public long Uid { get; }
    public long OwnerId { get; }
    public int PetId { get; }
    public int NpcTemplateId { get; }
    public long Camp { get; }
    public long NpcSpeed { get; }
    public int Element { get; }
    public Vec3 Position { get; private set; }
    public Vec3 PreviousPosition { get; private set; }
    public float Face { get; private set; }
    public bool Teleported { get; private set; }
    public bool HasUpdate { get; private set; }
    public bool IsMoving { get; private set; }
    public HashSet<GameSession> Viewers { get; } = new();

    private const float FollowDistance = 3f;
    /// <summary>
    /// Offset from the owner set by SetOffset. It persists between walks until a teleport or
    /// AtOwner resets it.
    /// </summary>
    private float _offsetX;
    private float _offsetZ;

    public PetFollowerActor(long uid, long ownerId, int petId, int npcTemplateId,
        long camp, Vec3 position, float face, long npcSpeed = 0, int element = 0)
    {
        Uid = uid;
        OwnerId = ownerId;
        PetId = petId;
        NpcTemplateId = npcTemplateId;
        Camp = camp;
        NpcSpeed = npcSpeed;
        Element = element;
        Position = position;
        PreviousPosition = position.Clone();
        Face = face;
    }

    public void Follow(GameSession owner, WalkReq walk, bool forceTeleport = false)
    {
        // Owner displacement since its previous position. A squared distance above 100, that is
        // more than 10 units, counts as a teleport.
        float ownerDx = owner.Position.X - owner.PreviousPosition.X;
        float ownerDz = owner.Position.Z - owner.PreviousPosition.Z;
        // Saved before moving so HasUpdate can compare old and new placement.
        PreviousPosition = Position.Clone();
        Teleported = forceTeleport || ownerDx * ownerDx + ownerDz * ownerDz > 100f;
        // Keep the current offset while walking; the placement around the owner
        // is only reset on a teleport.
        if (Teleported)
            SetOffset(walk.Face);

        Position = new Vec3
        {
            X = owner.Position.X + _offsetX,
            Y = owner.Position.Y,
            Z = owner.Position.Z + _offsetZ,
        };
        bool wasMoving = IsMoving;
        // Not moving on a stop, a teleport, zero owner speed or zero speed rate.
        IsMoving = !walk.BStop && !Teleported && owner.Speed > 0 && walk.SpeedRate > 0;
        // wasMoving keeps HasUpdate true on the step the pet stops, so the stop is still reported.
        HasUpdate = Teleported ||
            Position.X != PreviousPosition.X || Position.Y != PreviousPosition.Y ||
            Position.Z != PreviousPosition.Z || Face != walk.Face || IsMoving || wasMoving;
        // Face is assigned only after the comparison above has used the old value.
        Face = walk.Face;
    }

    /// <summary>
    /// Places the pet beside the owner and clears every movement flag, so nothing is reported as
    /// changed.
    /// </summary>
    public void AtOwner(GameSession owner)
    {
        SetOffset(owner.Face);
        Position = new Vec3
        {
            X = owner.Position.X + _offsetX,
            Y = owner.Position.Y,
            Z = owner.Position.Z + _offsetZ,
        };
        PreviousPosition = Position.Clone();
        Face = owner.Face;
        Teleported = false;
        HasUpdate = false;
        IsMoving = false;
    }

    public bool Turn(float face)
    {
        // Returns whether the facing changed, letting callers skip sending an unchanged turn.
        bool changed = Face != face;
        Face = face;
        return changed;
    }

    private void SetOffset(float face)
    {
        // Place the pet FollowDistance away from the owner at face + 135°.
        float angle = (face + 135f) * (MathF.PI / 180f);
        // Example: face 0 gives 135°, so the offsets are 3·sin135° ≈ 2.12 on X and 3·cos135° ≈
        // −2.12 on Z.
        _offsetX = FollowDistance * MathF.Sin(angle);
        _offsetZ = FollowDistance * MathF.Cos(angle);
    }

    public EntityBase Entity()
    {
        // Snapshot of the current state, stamped with the current Unix time in milliseconds and
        // without a movement type.
        var entity = new EntityBase
        {
            Uuid = (ulong)Uid,
            EntityTemplateID = (ulong)NpcTemplateId,
            Owner = OwnerId,
            EntityType = 7,
            EntityCamp = Camp,
            ElementType = Element,
            State = EntityState.Alive,
            Name = "",
            Face = Face,
            MovementInfo = new MovementInfo
            {
                Pos = Position.Clone(),
                Face = Face,
                ServerTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                MoveType = MovementType.MoveTypeNone,
            },
            NotifyType = EntityBase.Types.NotifyType.All,
        };
        // Property index 113 carries the NPC speed.
        if (NpcSpeed > 0)
            entity.Property.Add(new AoIProperty { Idx = 113, Data = NpcSpeed, BaseData = NpcSpeed });
        return entity;
    }
}
