/*
 * Builds the wire snapshot of a unit that carries players. SeatedEntity fills an EntityBase with
 * identity, camp, position and life state. It then attaches buffs, one carry entry per occupied
 * seat, and fire-direction detail, each only when its collection is non-empty. Carry describes a
 * seat from the rider's side and Carrier from the vehicle's side, and AddHealth appends health and
 * level properties to any unit's entity.
 */
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

/// <summary>
/// A world mount whose seats carry players. Seats, fire directions and buffs
/// are generic so every synthetic vehicle kind shares one wire representation.
/// </summary>
abstract class SeatedVehicle : MonsterUnit
{
    public required int NpcId { get; init; }
    public required long Owner { get; init; }
    public required long Camp { get; init; }
    public required string Name { get; init; }
    /// <summary>The client's own seat-configuration keys, per row.</summary>
    public required long[] SeatRows { get; init; }
    /// <summary>
    /// Indexed in step with SeatTypes, and a null entry is an empty seat; Carry and Carrier index
    /// both arrays directly, so a seat must be in range for each.
    /// </summary>
    public required GameSession?[] Seats { get; init; }
    public required long[] SeatTypes { get; init; }
    public List<Romsg.BuffInfo> Buffs { get; } = [];
    public Dictionary<int, float> FireDirs { get; } = [];

    /// <summary>
    /// An empty seat, or a session without a role, gives Id 0 instead of failing.
    /// </summary>
    public Romsg.AoICarry Carry(int seat) => new()
    {
        Id = (ulong)(Seats[seat]?.Role?.Id ?? 0),
        CarrySlot = seat,
        CarryOffset = new Romsg.Vec3(),
        CarryType = (int)SeatTypes[seat]
    };

    public Romsg.AoICarry Carrier(int seat) => new()
    {
        Id = (ulong)Uid,
        CarrySlot = seat,
        CarryOffset = new Romsg.Vec3(),
        CarryType = (int)SeatTypes[seat]
    };

    public Romsg.AoIVehicleDetail Detail()
    {
        var detail = new Romsg.AoIVehicleDetail();
        detail.FireDirs.AddRange(FireDirs.Select(p => new Romsg.AoIVehicleFireDirection { Slot = p.Key, FireDir = p.Value }));
        return detail;
    }

    protected Romsg.EntityBase SeatedEntity()
    {
        var entity = new Romsg.EntityBase
        {
            Uuid = (ulong)Uid,
            EntityTemplateID = (ulong)NpcId,
            EntityType = 2,
            Name = Name,
            EntityCamp = Camp,
            Owner = Owner,
            Face = Face,
            State = Dead ? Romsg.EntityState.Dead : Romsg.EntityState.Alive,
            NotifyType = Romsg.EntityBase.Types.NotifyType.All,
            MovementInfo = new Romsg.MovementInfo
            {
                Pos = Pos,
                Face = Face,
                ServerTime = MonsterService.NowMs,
                MoveType = Romsg.MovementType.MoveTypeNone
            }
        };
        if (Buffs.Count > 0)
            entity.BuffData = new Romsg.AoIBuffInfo { AddBuffs = { Buffs.Select(b => b.Clone()) } };

        var carries = new Romsg.AoICarryInfo();
        for (int seat = 0; seat < Seats.Length; seat++)
            if (Seats[seat] != null) carries.AllCarries.Add(Carry(seat));
        if (carries.AllCarries.Count > 0) entity.CarryInfo = carries;
        if (FireDirs.Count > 0) entity.VehicleDetail = Detail();
        return entity;
    }

    /// <summary>
    /// A dead unit reports 0 current HP whatever its stored Hp, while max HP and level are sent
    /// unchanged; Data and BaseData carry the same value.
    /// </summary>
    public static void AddHealth(Romsg.EntityBase entity, MonsterUnit unit)
    {
        (long index, long value)[] properties =
        [
            (101, unit.Template.MaxHp),
            (2000, unit.Dead ? 0 : unit.Hp),
            (2002, unit.Template.Level)
        ];
        foreach (var (index, value) in properties)
            entity.Property.Add(new Romsg.AoIProperty { Idx = index, Data = value, BaseData = value });
    }
}
