/*
 * Defines the units a territory war places into its arena instances: the guild ring, standing
 * cannons, repair zones, seated vehicles and world pickups. Each one turns its state into an
 * EntityBase snapshot for observers. MachineSite serves the guild construction flow. CheckPlace
 * vets a spot, BuildStateAsync broadcasts the builder's interact state, RaiseAsync spawns a cannon
 * and records it with its room in the owner's _cannons map, and Standing and RemoveAsync read and
 * undo that record. The owner's _cannonSerial and _cannonBuffGuid counters are advanced with
 * Interlocked, so concurrent raises draw distinct serials.
 */
using System.Collections.Concurrent;
using System.Linq;
using System.Text.Json;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

public sealed partial class TerritoryWarsService : IGameTicker
{
    /// The guild strongpoint ring. Its holder, progress and rate travel in
    /// its custom data; its template's health and level go out as properties.
    internal sealed partial class PlatformRing : WorldUnit
    {
        /// The sessions currently standing at the ring.
        public HashSet<GameSession> Activators { get; } = [];

        /// <summary>
        /// Yields four entries in a fixed order: holder guild, Total under key 10000, current
        /// progress, then rate. Entity appends them in this same order.
        /// </summary>
        public IEnumerable<CustomData> Data()
        {
            yield return CannonLong(BelongGuild, Guild);
            yield return CannonLong(10000, Total);
            yield return CannonLong(InteractionCurrentProgress, Progress);
            yield return CannonLong(InteractionRate, Rate);
        }

        /// <summary>
        /// EntityType is 1 here. The camp falls back to 1 when the ring has no template.
        /// </summary>
        public override EntityBase Entity()
        {
            EntityBase observed = new EntityBase
            {
                Uuid = (ulong)Uid,
                EntityTemplateID = (ulong)NpcId,
                EntityType = 1,
                Face = Face,
                State = EntityState.Alive,
                BornTimeMs = BornMs,
                NotifyType = EntityBase.Types.NotifyType.All,
                EntityCamp = Template?.Camp ?? 1,
                GuildId = Guild,
                MovementInfo = new MovementInfo
                {
                    Pos = Pos,
                    Face = Face,
                    ServerTime = MonsterService.NowMs,
                    MoveType = MovementType.MoveTypeNone,
                },
            };
            observed.CustomDatas.AddRange(Data());
            // The template is read into a local once, so the null check and the property reads see
            // the same instance.
            MonsterTemplate? template = Template;
            if (template != null)
            {
                // Indices 101 and 2000 both carry MaxHp and 2002 carries the level, each with Data
                // equal to BaseData. Without a template, no health or level properties are sent.
                foreach ((long idx, long value) in new (long, long)[]
                {
                    (101L, template.MaxHp),
                    (2000L, template.MaxHp),
                    (2002L, template.Level),
                })
                {
                    observed.Property.Add(new AoIProperty { Idx = idx, Data = value, BaseData = value });
                }
            }
            return observed;
        }

    }

    /// <summary>
    /// A standing cannon: a fixed turret raised by a builder. It carries its
    /// magazine, the builder's camp and guild, and the buffs it was born with.
    /// </summary>
    internal sealed class CannonUnit : MonsterUnit
    {
        public required int NpcId { get; init; }
        public required long Builder { get; init; }
        public required long Camp { get; init; }
        /// The builder's guild at build time.
        public required long Guild { get; init; }
        public required string Name { get; init; }
        public required long ConfigId { get; init; }
        /// The builder-side operator session currently manning this machine.
        public GameSession? Operator { get; set; }
        /// <summary>
        /// Filled to the config's BulletNumLimit at raise and broadcast as BulletRestNum in every
        /// snapshot.
        /// </summary>
        public long Bullets { get; set; }
        public long CdStartMs { get; set; }
        public long ReadyMs { get; set; }
        /// Buffs the cannon carries for its whole standing life, rebroadcast
        /// on view like any creation.
        public List<BuffInfo> Buffs { get; } = [];

        /// <summary>
        /// EntityType is 2. State follows Dead, so a destroyed cannon still snapshots as Dead, and
        /// Owner is the builder's role id.
        /// </summary>
        public override EntityBase Entity()
        {
            EntityBase observed = new EntityBase
            {
                Uuid = (ulong)Uid,
                EntityTemplateID = (ulong)NpcId,
                EntityType = 2,
                Name = Name,
                EntityCamp = Camp,
                Owner = Builder,
                Face = Face,
                State = Dead ? EntityState.Dead : EntityState.Alive,
                NotifyType = EntityBase.Types.NotifyType.All,
                MovementInfo = new MovementInfo
                {
                    Pos = Pos,
                    Face = Face,
                    ServerTime = MonsterService.NowMs,
                    MoveType = MovementType.MoveTypeNone,
                },
            };
            AddMachineHealth(observed, this);
            // BuffData is attached only when the cannon carries at least one buff. Otherwise the
            // field stays unset.
            if (Buffs.Count > 0)
            {
                observed.BuffData = new AoIBuffInfo
                {
                    AddBuffs = { Buffs.Select(b => b.Clone()) },
                };
            }
            observed.CustomDatas.Add(CannonLong(BulletRestNum, Bullets));
            AddMachineGuild(observed, Guild);
            return observed;
        }
    }

    // Request binding for the construction flow, behind the
    // GuildService.IWarMachineSite seam.
    private sealed class MachineSite(TerritoryWarsService owner) : GuildService.IWarMachineSite
    {
        /// <summary>
        /// Returns 0 to accept and 530 for every rejection. Checks run in order: war room, radius,
        /// walkability, then spacing.
        /// </summary>
        public int CheckPlace(GameSession builder, JsonElement cannon, Vec3 pos)
        {
            // Only inside your own war and within the build radius.
            WarRoom? room = owner.WarRoomOf(builder);
            if (room == null) return 530;
            // Example: a BuildRadius of 500 gives a limit of 5 + 3 = 8. A spot 9 away on the X/Z
            // plane is rejected, because height is ignored.
            float limit = new GVGCannonConfig(cannon).BuildRadius / 100f + 3f;
            if (MonsterService.Distance(builder.Position.X, builder.Position.Z, pos.X, pos.Z) > limit)
                return 530;
            // Walkable ground.
            NavGrid? nav = owner._maps.Map(builder.SceneEntry)?.Nav;
            // When the scene has no nav grid, the walkability check is skipped rather than failed.
            if (nav != null && !nav.WalkHeight(pos.X, pos.Z, pos.Y).HasValue) return 530;
            // The spread between machines: nothing of your instance may sit
            // inside a double exclusion circle.
            float exclusion = new GVGCannonConfig(cannon).ExclusiveRadius / 100f;
            foreach ((CannonUnit other, InstanceService.Room at) in owner.StandingCannons())
            {
                // Rooms are compared by reference, so cannons standing in other instances of the
                // same scene never block.
                if (ReferenceEquals(at, room.Room)
                    && MonsterService.Distance(other.X, other.Z, pos.X, pos.Z) < exclusion * 2f)
                    return 530;
            }
            return 0;
        }

        /// <summary>Show/clear the builder's InteractInfo over an interact
        /// change notice, to the builder and to every visible session.</summary>
        public async Task BuildStateAsync(GameSession builder, BuildCannonState? state)
        {
            // A builder without a role gets nothing, since the notice needs the role id.
            if (builder.Role == null) return;
            // A null state clears the display to Idle. Otherwise it shows BuildingCannon with
            // StateId 1 and the given build info.
            InteractInfo info = state == null
                ? new InteractInfo { EType = InteractInfo.Types.EState.Idle }
                : new InteractInfo
                {
                    EType = InteractInfo.Types.EState.BuildingCannon,
                    StateId = 1,
                    BuildCannonInfo = state,
                };
            InteractChangeNtf ntf = new InteractChangeNtf { Uid = builder.Role.Id, DataInfo = info };
            // The builder is sent the notice first, then each viewer in turn. Every send is
            // awaited before the next starts.
            await owner.Send(builder, 32702u, ntf);
            foreach (GameSession viewer in owner._world.Viewers(builder))
                await owner.Send(viewer, 32702u, ntf);
        }

        /// <summary>Spawns the cannon's npc inside the builder's war arena,
        /// grounded at the requested spot, with the buffs its NPCConfig is born with.</summary>
        public async Task<long> RaiseAsync(GameSession builder, JsonElement cannon, Vec3 pos, float face)
        {
            // Returns 0 on any failure and the new cannon's uid on success. Nothing is registered
            // until the instance accepts the unit.
            WarRoom? room = owner.WarRoomOf(builder);
            if (room == null || builder.Role == null) return 0;
            int npcId = (int)new GVGCannonConfig(cannon).NpcId;
            if (owner._data.Row("NPCConfig", npcId) is not { } npcRow) return 0;
            MonsterTemplate? template = owner._monsters.MachineTemplate(npcId);
            if (template == null) return 0;
            // The spot is grounded through the scene map when one exists. Otherwise the requested
            // coordinates and face are used unchanged.
            MapPoint landed = owner._maps.Map(builder.SceneEntry)?.Grounded(new MapPoint(pos.X, pos.Y, pos.Z, face))
                ?? new MapPoint(pos.X, pos.Y, pos.Z, face);
            (SpawnGroup group, SpawnPoint home) = MachineHome(npcId, landed);
            long camp = CampOf(builder);
            // The uid ORs CannonUidBase with a serial taken atomically from the owner. Hp starts
            // at the template's MaxHp, and the camp comes from CampOf for the builder.
            CannonUnit unit = new CannonUnit
            {
                Uid = CannonUidBase | Interlocked.Increment(ref owner._cannonSerial),
                SceneEntry = builder.SceneEntry,
                InstanceId = room.Room.Id,
                X = landed.X, Y = landed.Y, Z = landed.Z, Face = face,
                NpcId = npcId,
                Builder = builder.Role.Id,
                Camp = camp,
                // Machines take the builder's camp.
                CampOverride = (int)camp,
                Guild = room.Guild,
                Name = builder.Role.Name,
                Template = template,
                Group = group,
                Home = home,
                Hp = template.MaxHp,
                BornTimeMs = MonsterService.NowMs,
                ConfigId = new GVGCannonConfig(cannon).Id,
            };
            // The magazine starts full at the config's BulletNumLimit.
            unit.Bullets = new GVGCannonConfig(cannon).BulletNumLimit;
            unit.KeepsDamage = true;
            unit.StaysOutOfBattle = true;
            // Only the first element of each born-event pair is used, as a BuffConfig id. Pairs
            // that are null, empty or non-positive, or that name no BuffConfig row, are skipped.
            foreach (long[] pair in new NPCConfig(npcRow).BornEventBuff)
            {
                if (pair == null || pair.Length < 1 || pair[0] <= 0) continue;
                if (owner._data.Row("BuffConfig", pair[0]) == null) continue;
                // Each buff gets a guid from the shared _cannonBuffGuid counter and names the
                // cannon as its source.
                unit.Buffs.Add(new BuffInfo
                {
                    BuffGuid = Interlocked.Increment(ref owner._cannonBuffGuid),
                    ConfigId = (int)pair[0],
                    PileCount = 1,
                    SourceId = unit.Uid,
                });
            }
            // If the instance refuses the unit, 0 is returned and the cannon never enters
            // _cannons. The serial already drawn is simply not reused.
            if (!await owner._instances.AddPropAsync(room.Room, unit)) return 0;
            // The cannon is stored with its room so that Standing can check the room's Closed flag
            // and RemoveAsync knows which instance to leave.
            owner._cannons[unit.Uid] = (unit, room.Room);
            return unit.Uid;
        }

        public Task<long> RaiseVehicleAsync(GameSession vehicleOwner, int npcId)
            => owner.RaiseVehicleAsync(vehicleOwner, npcId);

        public Task<bool> RaiseRepairZoneAsync(GameSession user, int item, long skill)
            => owner.RaiseRepairZoneAsync(user, item, skill);

        /// <summary>
        /// &amp;&amp; binds tighter than ||. A cannon counts as standing when it is in the map, not
        /// Removed and its room is not Closed. Failing that, the vehicle registry is asked.
        /// </summary>
        public bool Standing(long machine)
            => owner._cannons.TryGetValue(machine, out (CannonUnit unit, InstanceService.Room room) c)
               && !c.unit.Removed && !c.room.Closed || owner.VehicleStanding(machine);

        public async Task RemoveAsync(long machine)
        {
            // A standing vehicle is removed by its own path; a cannon throws
            // its operator out before it leaves the arena.
            if (await owner.RemoveVehicleAsync(machine)) return;
            // TryRemove lets only one caller proceed for a given id. A second removal of the same
            // cannon returns here without ejecting or removing again.
            if (!owner._cannons.TryRemove(machine, out (CannonUnit unit, InstanceService.Room room) c)) return;
            // The operator is ejected before the prop leaves the instance.
            await owner.EjectCannonOperatorAsync(c.unit);
            await owner._instances.RemovePropAsync(c.room, c.unit);
        }
    }

    internal sealed class RepairZoneUnit : WorldUnit
    {
        public required int NpcId { get; init; }
        public required int EntityType { get; init; }
        public required long Owner { get; init; }
        public required long Camp { get; init; }
        /// The spawning guild.
        public required long Guild { get; init; }
        public required float Radius { get; init; }
        public required long BornMs { get; init; }
        public required long EndMs { get; init; }

        /// <summary>
        /// Owner and AiMasterEntityId both carry the owning role id. Radius and EndMs stay
        /// server-side and are not sent.
        /// </summary>
        public override EntityBase Entity() => new EntityBase
        {
            Uuid = (ulong)Uid,
            EntityTemplateID = (ulong)NpcId,
            EntityType = EntityType,
            Owner = Owner,
            AiMasterEntityId = (ulong)Owner,
            EntityCamp = Camp,
            GuildId = Guild,
            State = EntityState.Alive,
            BornTimeMs = BornMs,
            Face = Face,
            NotifyType = EntityBase.Types.NotifyType.All,
            MovementInfo = new MovementInfo
            {
                Pos = Pos,
                Face = Face,
                ServerTime = MonsterService.NowMs,
                MoveType = MovementType.MoveTypeNone,
            },
        };
    }

    /// <summary>
    /// Ties a war's instance room to its kind, side and guild. RaiseAsync uses Room for placement
    /// and Guild for the cannon's owning guild.
    /// </summary>
    private sealed record WarRoom(InstanceService.Room Room, WarKind Kind, int Side, long Guild);

    /// <summary>
    /// A seated guild vehicle, carrying its machine health and the guild it
    /// was built for.
    /// </summary>
    internal sealed class VehicleUnit : SeatedVehicle
    {
        public required long Guild { get; init; }

        /// <summary>
        /// Starts from the seated-vehicle snapshot, then layers on the same machine health and
        /// guild data that cannons send.
        /// </summary>
        public override EntityBase Entity()
        {
            EntityBase observed = SeatedEntity();
            AddMachineHealth(observed, this);
            AddMachineGuild(observed, Guild);
            return observed;
        }
    }

    /// <summary>One row per world drop.</summary>
    public sealed class WorldDrop
    {
        public long Id { get; set; }
        public long Scene { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }
        public int Amount { get; set; }
    }

    /// <summary>One occurrence identity of a world pickup.</summary>
    public sealed class WorldPickupOccurrence
    {
        public long Ordinal { get; set; }
        public long NextEligible { get; set; }
    }

    /// <summary>A neutral, disposable instance WorldUnit for a pickup.</summary>
    private sealed class WorldPickupUnit : WorldUnit
    {
        public required int NpcId { get; init; }
        public required int Amount { get; init; }
        public required int InteractionId { get; init; }
        public string Slot { get; init; } = "";
        public long DropId { get; init; }
        public long Ordinal { get; init; }
        public int RespawnSeconds { get; init; }
        public bool Taken { get; set; }

        /// <summary>
        /// Only identity, type 2, alive state and position go out. Amount, slot, drop id, ordinal,
        /// respawn time and Taken stay server-side.
        /// </summary>
        public override EntityBase Entity() => new EntityBase
        {
            Uuid = (ulong)Uid,
            EntityTemplateID = (ulong)NpcId,
            EntityType = 2,
            State = EntityState.Alive,
            NotifyType = EntityBase.Types.NotifyType.All,
            MovementInfo = new MovementInfo
            {
                Pos = Pos,
                Face = Face,
                ServerTime = MonsterService.NowMs,
                MoveType = MovementType.MoveTypeNone,
            },
        };
    }
}
