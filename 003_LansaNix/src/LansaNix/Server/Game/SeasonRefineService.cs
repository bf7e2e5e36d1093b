/*
 * Keeps each role's season refine state, in which every equipment part holds refine slots, and
 * each slot holds either pending offered attribute groups or one active group. Load rebuilds that
 * state from the stored blob and from RefiningSeasonTable, and LoginAsync rolls first offers and
 * syncs it to the client. Equipment refines trigger new offers through the Refined hook, and
 * Recast, SelectAttr and GiveUp change a single slot under CharacterService.Lock. Each change
 * works on a clone, persists it as the "season_refine" role blob, assigns it back to the session
 * through the commit callback, and then syncs. Active groups reach character stats through
 * ExtraAttributes, and every path is gated on PlayBookId 101.
 */
using System.Text.Json;
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Economy;
namespace LansaNix.Server.Game;
public sealed class SeasonRefineService {
    /// <summary>
    /// SeasonRefineSync is the key used for state syncs and for session.Synced; the other three
    /// codes tag the responses sent through SendGameAsync.
    /// </summary>
    public const uint SeasonRefineSync = 5023, Recast = 83220, SelectAttr = 83221,
        GiveUp = 83222;
    /// <summary>
    /// A draw must yield exactly this many groups. A shorter draw makes RollFirstOffers skip the
    /// slot and makes RecastAsync fail with 6255.
    /// </summary>
    private const int ChoiceCount = 3;
    private readonly GameData _data;
    private readonly CharacterService _character;
    private readonly RoleStore _roles;
    private readonly ILogger<SeasonRefineService> _log;
    public SeasonRefineService(GameData data, CharacterService character, RoleStore roles, EquipmentService equipment,
                               ILogger<SeasonRefineService> log) {
        // Both hooks are registered here, so refines on equipment roll offers and stat
        // calculations pull in ActiveAttributes.
        equipment.Refined.Add(OnRefinedAsync);
        _data = data;
        _character = character;
        _roles = roles;
        _log = log;
        character.ExtraAttributes.Add(ActiveAttributes);
    }
    public void Load(GameSession session) {
        byte[]? bytes = _roles.LoadSeasonRefine(session.Role.Id);
        // A role with no stored blob starts from an empty state.
        Romsg.DBSeasonRefine state = bytes is null ? new() : Romsg.DBSeasonRefine.Parser.ParseFrom(bytes);
        foreach (JsonElement row in _data.Table("RefiningSeasonTable").Values) {
            // Rows with a nonpositive part or id are skipped. Existing entries are kept, so saved
            // offers and active groups survive, and each new table row only adds an empty slot,
            // for example EquipParts[3].RefineSlots[12] for _iEquipType 3 and _iID 12. These
            // filled-in entries are not persisted here.
            int part = (int)GameData.Int(row, "_iEquipType"), id = (int)GameData.Int(row, "_iID");
            if (part <= 0 || id <= 0) continue;
            if (!state.EquipParts.TryGetValue(part, out Romsg.DBSeasonRefineEquipPart? equip)) state.EquipParts[part] = equip = new();
            if (!equip.RefineSlots.ContainsKey(id)) equip.RefineSlots[id] = new();
        }
        session.SeasonRefine = state;
    }
    public async Task LoginAsync(GameSession session) {
        // When no state is loaded yet, Load fills session.SeasonRefine, which the next line reads
        // back.
        if (session.SeasonRefine is not { } state) Load(session);
        state = session.SeasonRefine!;
        // Outside playbook 101, with an empty table or with no parts, login neither rolls offers
        // nor syncs.
        if (session.SeasonState?.PlayBookId != 101 || _data.Table("RefiningSeasonTable").Count == 0 || state.EquipParts.Count == 0) return;
        // Offers are rolled on a clone, so the session state stays unchanged unless the commit
        // callback replaces it.
        Romsg.DBSeasonRefine initial = state.Clone();
        if (RollFirstOffers(session, initial)) {
            RoleItemPlanBuilder tx = _roles.NewTransaction();
            tx.RoleBlob(session.Role.Id, "season_refine", initial.ToByteArray());
            await _roles.CommitAsync(tx, "season-refine/initial-offers", _ => session.SeasonRefine = initial);
        }
        // State is re-read because the commit above may have replaced session.SeasonRefine.
        state = session.SeasonRefine!;
        Romsg.DBSeasonRefine clean = state.Clone();
        bool needsEmptyMap = false;
        foreach (Romsg.DBSeasonRefineEquipPart equip in clean.EquipParts.Values) {
            foreach (Romsg.DBSeasonRefineSlot slot in equip.RefineSlots.Values) {
                // In the first sync, each slot with no offers gets a placeholder entry with key 0.
                // When any placeholder was added, a second sync sends the unmodified state with
                // its empty maps.
                if (slot.CanSelectedAttr.Count == 0) { slot.CanSelectedAttr[0] = 0; needsEmptyMap = true; }
            }
        }
        await CharacterService.SyncAsync(session, SeasonRefineSync, clean);
        if (needsEmptyMap) await CharacterService.SyncAsync(session, SeasonRefineSync, state.Clone());
    }
    /// <summary>
    /// Mutates the given state in place and returns true if any slot got offers. A slot qualifies
    /// only when it has no active group, no pending offers, passes Validate with result 0, and
    /// draws exactly three groups.
    /// </summary>
    private bool RollFirstOffers(GameSession session, Romsg.DBSeasonRefine state) {
        bool changed = false;
        foreach (var (part, equip) in state.EquipParts) {
            foreach (var (slotId, slot) in equip.RefineSlots) {
                if (slot.ActiveAttr != 0 || slot.CanSelectedAttr.Count != 0
                    || !(Validate(session, part, slotId) is ({ } row, 0)) || DrawGroups(row) is not { Count: ChoiceCount } groups) continue;
                foreach (int groupId in groups) slot.CanSelectedAttr[groupId] = 0;
                changed = true;
            }
        }
        return changed;
    }
    private async Task OnRefinedAsync(GameSession session) {
        if (!Ready(session) || session.SeasonState!.PlayBookId != 101) return;
        // The lock serializes this handler with the request handlers, which clone the same session
        // state.
        using var _ = await CharacterService.Lock(session);
        Romsg.DBSeasonRefine next = session.SeasonRefine!.Clone();
        // When no slot became eligible, nothing is persisted or synced.
        if (!RollFirstOffers(session, next)) return;
        RoleItemPlanBuilder tx = _roles.NewTransaction();
        tx.RoleBlob(session.Role.Id, "season_refine", next.ToByteArray());
        await _roles.CommitAsync(tx, "season-refine/refined-offers", _ => session.SeasonRefine = next);
        await SyncAsync(session);
    }
    /// <summary>
    /// The recorded SeasonRefineSync entry is removed before LoginAsync runs again, which repeats
    /// the offer roll and both syncs.
    /// </summary>
    public async Task ReplayAsync(GameSession session) { session.Synced.Remove(SeasonRefineSync); await LoginAsync(session); }
    public async Task RecastAsync(GameSession session, Romsg.SeasonRefineRecastReq req) {
        if (!Ready(session)) {
            _log.LogWarning("Season recast before role selection by {Account}", session.Account);
            // Result 28 is the reply when Ready fails.
            await session.SendGameAsync(Recast, new Romsg.SeasonRefineRecastResp { EquipType = req.EquipType, Result = 28 }); return;
        }
        using var _ = await CharacterService.Lock(session);
        // Checks run in order and the first failure wins: Validate's code, then a missing or
        // malformed _kDeplete (6251), then a draw other than three groups (6255). Recast needs
        // neither existing offers nor an empty ActiveAttr, and it replaces whatever offers the
        // slot holds.
        var (row, result) = Validate(session, req.EquipType, req.RefineId);
        List<(int Id, long Count)>? cost = row is null ? null : Costs(row.Value);
        if (result == 0 && cost is null) result = 6251;
        List<int> draw = row is null ? [] : DrawGroups(row.Value);
        if (result == 0 && draw.Count != ChoiceCount) result = 6255;
        if (result == 0) {
            Romsg.DBSeasonRefine next = session.SeasonRefine!.Clone();
            Romsg.DBSeasonRefineSlot slot = next.EquipParts[req.EquipType].RefineSlots[req.RefineId];
            slot.CanSelectedAttr.Clear();
            foreach (int groupId in draw) slot.CanSelectedAttr[groupId] = 0;
            // Records the cost and the drawn groups under the recast reason, and the next call
            // attaches this record to the same transaction.
            EconomyMutation economy = _character.ProgressionEconomy(
                session,
                "cd13c/season-refine-recast",
                cost!, [],
                new { refreshEquip = new { req.EquipType, req.RefineId, draw = draw.ToArray() } });
            // The cost is deducted and the new slot blob is written in one transaction. A null
            // receipt means the exchange did not happen, and the result becomes the shortage code
            // for the cost.
            var receipt = await _character.ExchangeLockedAsync(session, cost!, [], null, false, false, tx => {
                tx.RoleBlob(session.Role.Id, "season_refine", next.ToByteArray());
                tx.WithEconomy(economy);
            }, committed: () => session.SeasonRefine = next);
            if (receipt is null) result = _character.ShortageOf(session, cost!);
            else { await _character.ItemsChangedAsync(session); await SyncAsync(session); }
        }
        _log.LogInformation("{Name} recasts season part {Part}, slot {Slot}: {Result}",
            session.Role?.Name ?? session.Account, req.EquipType, req.RefineId, result);
        await session.SendGameAsync(Recast, new Romsg.SeasonRefineRecastResp { EquipType = req.EquipType, Result = result });
    }
    public async Task SelectAttrAsync(GameSession session, Romsg.SeasonRefineSelectAttrReq req) {
        if (!Ready(session)) {
            _log.LogWarning("Season group selection before role selection by {Account}", session.Account);
            await session.SendGameAsync(SelectAttr, new Romsg.SeasonRefineSelectAttrResp { EquipType = req.EquipType, Result = 28 }); return;
        }
        using var _ = await CharacterService.Lock(session);
        var (row, result) = Validate(session, req.EquipType, req.RefineId);
        // The requested group must be one of the slot's current offers (6254). It must also exist
        // in RefiningSeasonAttrConfig and still be listed in the row's _kAttrsId (6255).
        if (result == 0 && session.SeasonRefine!.EquipParts[req.EquipType].RefineSlots[req.RefineId].CanSelectedAttr.ContainsKey(req.GroupId) == false) result = 6254;
        if (result == 0 && (_data.Row("RefiningSeasonAttrConfig", req.GroupId) is null ||
            !GameData.Pairs(row!.Value, "_kAttrsId").Any(p => p.Key == req.GroupId))) result = 6255;
        if (result == 0) {
            Romsg.DBSeasonRefine next = session.SeasonRefine!.Clone();
            Romsg.DBSeasonRefineSlot slot = next.EquipParts[req.EquipType].RefineSlots[req.RefineId];
            // Choosing an offer discards the other offers. Stats are refreshed afterward because
            // ActiveAttributes now includes this group.
            slot.ActiveAttr = req.GroupId; slot.CanSelectedAttr.Clear();
            RoleItemPlanBuilder tx = _roles.NewTransaction();
            tx.RoleBlob(session.Role.Id, "season_refine", next.ToByteArray());
            await _roles.CommitAsync(tx, "season-refine/select", _ => session.SeasonRefine = next);
            await SyncAsync(session);
            await _character.RefreshStatsAsync(session);
        }
        _log.LogInformation("{Name} selects season group {Group} for {Part}/{Slot}: {Result}",
            session.Role?.Name ?? session.Account, req.GroupId, req.EquipType, req.RefineId, result);
        await session.SendGameAsync(SelectAttr, new Romsg.SeasonRefineSelectAttrResp { EquipType = req.EquipType, Result = result });
    }
    public async Task GiveUpAsync(GameSession session, Romsg.SeasonRefineGiveUpReq req) {
        if (!Ready(session)) {
            _log.LogWarning("Season offer giveup before role selection by {Account}", session.Account);
            await session.SendGameAsync(GiveUp, new Romsg.SeasonRefineGiveUpResp { Result = 28 }); return;
        }
        using var _ = await CharacterService.Lock(session);
        int result = Validate(session, req.EquipType, req.RefineId).Result;
        // Giving up a slot that has no pending offers returns 82.
        if (result == 0 && session.SeasonRefine!.EquipParts[req.EquipType].RefineSlots[req.RefineId].CanSelectedAttr.Count == 0) result = 82;
        if (result == 0) {
            var next = session.SeasonRefine!.Clone(); next.EquipParts[req.EquipType].RefineSlots[req.RefineId].CanSelectedAttr.Clear();
            RoleItemPlanBuilder tx = _roles.NewTransaction(); tx.RoleBlob(session.Role.Id, "season_refine", next.ToByteArray());
            await _roles.CommitAsync(tx, "season-refine/give-up", _ => session.SeasonRefine = next);
            await SyncAsync(session);
        }
        _log.LogInformation("{Name} gives up season offer for {Part}/{Slot}: {Result}",
            session.Role?.Name ?? session.Account, req.EquipType, req.RefineId, result);
        await session.SendGameAsync(GiveUp, new Romsg.SeasonRefineGiveUpResp { Result = result });
    }
    private Task SyncAsync(GameSession session) => CharacterService.SyncAsync(session, SeasonRefineSync, session.SeasonRefine!.Clone());
    private static bool Ready(GameSession session) =>
        session.Role != null && session.Progress != null && session.SeasonRefine != null && session.SeasonState != null;
    private (JsonElement? Row, int Result) Validate(GameSession session, int part, int slot) {
        // Part must be in 1..7, and the slot must exist in the state and in the table with the
        // same _iEquipType, otherwise the result is 6255. The part's refine level must reach the
        // row's ilevel, and a missing level counts as 0, so ilevel 5 against level 4 gives 6252.
        if (session.SeasonState?.PlayBookId != 101 || part is < 1 or > 7 || slot <= 0 || session.SeasonRefine == null) return (null, 6255);
        if (!session.SeasonRefine.EquipParts.TryGetValue(part, out Romsg.DBSeasonRefineEquipPart? equip) || !equip.RefineSlots.ContainsKey(slot)) return (null, 6255);
        if (_data.Row("RefiningSeasonTable", slot) is not { } row || GameData.Int(row, "_iEquipType") != part) return (null, 6255);
        if (GameData.Int(row, "ilevel") > session.EquipLevels.Refine.GetValueOrDefault(part)) return (null, 6252);
        return (row, 0);
    }
    private static List<(int Id, long Count)>? Costs(JsonElement row) {
        // _kDeplete must be a non-empty array of [itemId, count] pairs. Any pair of another
        // length, or with a nonpositive or out-of-range value, rejects the whole cost with null.
        if (!row.TryGetProperty("_kDeplete", out JsonElement deplete) || deplete.ValueKind != JsonValueKind.Array || deplete.GetArrayLength() == 0) return null;
        var result = new List<(int, long)>();
        foreach (JsonElement pair in deplete.EnumerateArray()) {
            if (pair.ValueKind != JsonValueKind.Array || pair.GetArrayLength() != 2 || GameData.Number(pair[0]) is not (> 0 and <= int.MaxValue) ||
                GameData.Number(pair[1]) is not (> 0 and <= long.MaxValue)) return null;
            result.Add(((int)GameData.Number(pair[0])!.Value, (long)GameData.Number(pair[1])!.Value));
        }
        return result;
    }
    // Draws three distinct groups by weight without replacement.
    private List<int> DrawGroups(JsonElement row) {
        // Keys that are out of range, have a nonpositive weight, or are missing from
        // RefiningSeasonAttrConfig are dropped, and duplicate keys merge by summing their weights.
        // With fewer than three usable groups, fewer ids are returned.
        var available = GameData.Pairs(row, "_kAttrsId")
            .Where(p => p.Key is > 0 and <= int.MaxValue && p.Value > 0 && _data.Row("RefiningSeasonAttrConfig", p.Key) != null)
            .GroupBy(p => (int)p.Key).Select(g => (Id: g.Key, Weight: g.Sum(p => p.Value))).ToList();
        var result = new List<int>();
        while (result.Count < ChoiceCount && available.Count > 0) {
            // The roll is taken against the remaining total, then the code walks the cumulative
            // weights. For weights 5, 3 and 2, a roll of 6.2 passes the first (leaving 1.2) and
            // stops at the second. The last index is taken when every earlier weight has been
            // passed.
            double roll = Random.Shared.NextDouble() * available.Sum(p => p.Weight);
            int index = 0;
            while (index < available.Count - 1 && roll >= available[index].Weight) roll -= available[index++].Weight;
            result.Add(available[index].Id); available.RemoveAt(index);
        }
        return result;
    }
    public IEnumerable<(long Type, double Value)> ActiveAttributes(GameSession session)
        => ActiveEntries(session).SelectMany(e => GroupAttributes(e.Group, e.Row));
    internal static IEnumerable<(long Type, double Value)> GroupAttributes(long groupId, JsonElement group) {
        // Each _kAttrs pair is yielded once, but for group 2 types 103 and 104 become 105 and 106,
        // and for group 12 types 105 and 106 become 103 and 104.
        foreach (var pair in GameData.Pairs(group, "_kAttrs")) {
            long type = pair.Key;
            if (groupId == 2 && type == 103) type = 105;
            else if (groupId == 2 && type == 104) type = 106;
            else if (groupId == 12 && type == 105) type = 103;
            else if (groupId == 12 && type == 106) type = 104;
            yield return (type, pair.Value);
        }
    }
    internal IEnumerable<JsonElement> ActiveGroups(GameSession session) =>
        ActiveEntries(session).Select(e => e.Row);

    // The proto snapshot holds group and source indirectly. Reuse the current
    // validator and content tables instead of copying their rules.
    private IEnumerable<(int Group, JsonElement Row)> ActiveEntries(GameSession session) {
        // Runs lazily on every enumeration, so stats follow the current level, table and state.
        if (session.SeasonState?.PlayBookId != 101) yield break;
        if (session.SeasonRefine is null) yield break;
        foreach (var (part, equip) in session.SeasonRefine.EquipParts)
            foreach (var (slotId, slot) in equip.RefineSlots) {
                var (row, result) = Validate(session, part, slotId);
                // A slot contributes only while Validate still passes, so a part whose refine
                // level falls below ilevel drops its active group from stats.
                if (slot.ActiveAttr <= 0 || result != 0 || row is not { } source) continue;
                // The active group must still be listed in the slot row's _kAttrsId and present in
                // RefiningSeasonAttrConfig, whose row is what gets yielded.
                if (GameData.Pairs(source, "_kAttrsId").Any(p => p.Key == slot.ActiveAttr)
                    && _data.Row("RefiningSeasonAttrConfig", slot.ActiveAttr) is { } group) yield return (slot.ActiveAttr, group);
            }
    }
}
