/*
 * Places a summoned Madogear vehicle beside its caster when the summon skill lands, and lets
 * players board it, ride it and leave it. SummonMadogearAsync builds the unit with NewMadogear,
 * adds it to the match room as a prop and records it in the arena's Madogears dictionary. It then
 * announces the spawn and scores the caster. Boarding, exiting, rider messages and rider
 * visibility all go through one VehicleSeats helper, which is created on first use.
 * MadogearDestroyedAsync removes the unit from the arena, unseats every rider and only then takes
 * the prop out of the room.
 */
using LansaNix.Server.Data.Config;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

/// <summary>
/// The match's summoned Madogear: spawning it, boarding its seats and the riders' verbs.
/// </summary>
public sealed partial class CasualBattleService
{
    /// <summary>
    /// BattleEventPointConfig row type that scores a summon cast; Rows matches it against the
    /// SummonMadogear skill id.
    /// </summary>
    private const int TypeSummonCast = 149;
    /// <summary>
    /// Uids are this base OR-ed with a serial. The base lies between SupplyUidBase and
    /// SupplyUidEnd, so interactions with a Madogear pass the uid range check in SupplySharedAsync
    /// before the Madogear lookup.
    /// </summary>
    private const long MadogearUidBase = 13510798882111488L;
    private long _madogearSerial;
    /// <summary>
    /// Buff guid counter, advanced with Interlocked.Increment for each birth buff. It starts from a
    /// fixed seed and is shared by all matches.
    /// </summary>
    private long _madogearBuffGuid = 81064793292668928L;
    private VehicleSeats? _madogearSeats;

    /// <summary>
    /// Built the first time anything needs the seats. The callback it is given sends a game message
    /// through a session.
    /// </summary>
    private VehicleSeats MadogearRiders =>
        _madogearSeats ??= new VehicleSeats(_data, _world, (s, id, msg) => s.SendGameAsync(id, msg));

    /// <summary>
    /// The summon's landing: the Madogear appears by the caster, the camp is told and the
    /// caster scores the summon rows.
    /// </summary>
    private async Task SummonMadogearAsync(GameSession s, Match m)
    {
        // No unit is built once the match is ending or its room has closed. A null unit or a prop
        // the room refuses ends the summon without chat or score.
        MadogearUnit? unit = !m.Ending && !m.Room.Closed ? NewMadogear(s, m) : null;
        if (unit is null || !await _instances.AddPropAsync(m.Room, unit))
        {
            return;
        }
        // The unit goes into the arena only after the room has accepted it, so kills and
        // interactions only ever find placed units.
        m.Arena.Madogears[unit.Uid] = unit;
        foreach (var row in Rows(TypeSpawn, Madogear))
        {
            await ChatAsync(m, (int)row.ChatId, m.Players[s].Name);
        }
        // Collected into an array so the length test below does not enumerate the rows a second
        // time.
        BattleEventPointConfig[] rows = [.. Rows(TypeSummonCast, SummonMadogear)];
        foreach (var row in rows)
        {
            Award(m, s, row);
        }
        // The board refresh and the early-end check run only when at least one summon row scored.
        if (rows.Length > 0)
        {
            await AfterScoreAsync(m);
        }
    }

    private CasualBattleService.MadogearUnit? NewMadogear(GameSession s, Match m)
    {
        // Three lookups, and any failure returns null: the NPC must have subtype 103, its vehicle
        // config must list at least one seat, and the monster service must supply a machine
        // template.
        if (NPCConfig.Get(_data, Madogear) is not { NPCSubType: 103 } npc
            || VehicleConfig.Get(_data, npc.SubTypeValue) is not { Seats: { Length: > 0 } rows }
            || _monsters.MachineTemplate(Madogear) is not { } template)
        {
            return null;
        }
        // Two metres ahead of the caster's heading, grounded on the map.
        const float ToRad = MathF.PI / 180;
        // Heading in degrees converted to radians. For example, Face 90 gives sin 1 and cos 0, so
        // the unit lands at X + 2 with Z unchanged.
        float facing = s.Face * ToRad;
        MapPoint origin = new(s.Position.X + 2f * MathF.Sin(facing), s.Position.Y,
            s.Position.Z + 2f * MathF.Cos(facing), s.Face);
        // Without a map for the scene, the unit keeps the caster's height.
        if (_worldData.Map(Scene) is { } map)
        {
            origin = map.Grounded(origin);
        }
        // The spawn point gets id -1, and it serves both as the unit's home and as the only point
        // of its one-point group.
        SpawnPoint point = new(-1, origin.X, origin.Y, origin.Z, origin.Face, Madogear);
        int camp = m.Players[s].Camp;
        // Seats has one slot per seat row, and SeatTypes runs parallel to it, using 0 where a seat
        // config is missing. HP starts at the template's maximum.
        MadogearUnit unit = new MadogearUnit
        {
            Uid = MadogearUidBase | Interlocked.Increment(ref _madogearSerial),
            SceneEntry = m.Room.SceneEntry, InstanceId = m.Room.Id,
            X = origin.X, Y = origin.Y, Z = origin.Z, Face = origin.Face, NpcId = Madogear,
            Owner = m.Players[s].Id, Camp = camp, CampOverride = camp,
            Name = npc.Name is [var name, ..] ? _data.Text(name) : "",
            Template = template,
            Group = new SpawnGroup(-1, false, 1, 0, [], [point]),
            Home = point, Hp = template.MaxHp, BornTimeMs = MonsterService.NowMs,
            SeatRows = rows, Seats = new GameSession[rows.Length],
            SeatTypes = [.. rows.Select(seat => VehicleSeatConfig.Get(_data, seat)?.Type ?? 0L)],
            KeepsDamage = true, StaysOutOfBattle = true,
        };
        // The NPC's birth buffs that exist in the buff table.
        foreach (long[] born in npc.BornEventBuff)
        {
            // Only the first element of each birth entry is read, and only positive ids that have
            // a BuffConfig row become buffs.
            if (born is [var buffId, ..] && buffId > 0 && _data.Row("BuffConfig", buffId).HasValue)
            {
                unit.Buffs.Add(new Romsg.BuffInfo
                {
                    BuffGuid = Interlocked.Increment(ref _madogearBuffGuid), ConfigId = (int)buffId, PileCount = 1, SourceId = unit.Uid,
                });
            }
        }
        return unit;
    }

    /// <summary>
    /// Board or leave the Madogear: a rider may only take its exit interaction, others need a
    /// free seat and the vehicle's camp.
    /// </summary>
    private async Task MadogearInteractAsync(GameSession s, Match m, MadogearUnit unit, Romsg.NpcInteractionReq req)
    {
        // Stays -1 unless SeatFor picks a seat.
        int seat = -1;
        bool exit = MadogearRiders.TryGetRider(s, out var rider);
        // A rider must use the vehicle's exit interaction, otherwise the result is 806. A
        // non-rider gets 801 when dead, when the vehicle is dead or removed, or during
        // preparation. Otherwise SeatFor decides, with a predicate that admits only players of the
        // vehicle's camp.
        int code = exit
            ? MadogearRiders.IsExit(rider, unit, req.InteractionId) ? 0 : 806
            : s.Dead || unit.Dead || unit.Removed || m.Stage == 0 ? 801
            : MadogearRiders.SeatFor(s, unit, req,
                (p, v) => m.Players.TryGetValue(p, out var player) && player.Camp == v.Camp, null, out seat);
        // The response goes out before the seat changes, and a nonzero code stops here.
        await s.SendGameAsync(32700,
            new Romsg.NpcInteractionRsp { Result = code, Req = req });
        if (code != 0)
        {
            return;
        }
        if (exit)
        {
            await MadogearRiders.GetOffAsync(s, interrupt: false);
        }
        else
        {
            await MadogearRiders.BoardAsync(s, unit, seat, req.InteractionId);
        }
    }

    /// <summary>The riders' continuous verbs.</summary>
    public Task<bool> MadogearSharedAsync(GameSession s, uint id, ReadOnlyMemory<byte> body) =>
        MadogearRiders.RiderMessageAsync(s, id, body);

    /// <summary>
    /// Walk requests are handed to the seats helper.
    /// </summary>
    public Task MadogearMovedAsync(GameSession s, Romsg.WalkReq walk) => MadogearRiders.MovedAsync(s, walk);

    private Task MadogearRiderSeenAsync(GameSession viewer, GameSession subject) =>
        MadogearRiders.RiderSeenAsync(viewer, subject);

    /// <summary>The Madogear's removal: every rider gets off, then the unit leaves the room.</summary>
    private async Task MadogearDestroyedAsync(Match m, MadogearUnit unit)
    {
        // Only the first removal continues, so a repeated destroy does nothing.
        if (!m.Arena.Madogears.Remove(unit.Uid))
        {
            return;
        }
        // OfType drops empty seats, and ToList takes a snapshot of the riders before any of them
        // gets off.
        foreach (GameSession alive in unit.Seats.OfType<GameSession>().ToList())
        {
            // Riders are unseated with interrupt set.
            await MadogearRiders.GetOffAsync(alive, true);
        }
        await _instances.RemovePropAsync(m.Room, unit);
    }
}
