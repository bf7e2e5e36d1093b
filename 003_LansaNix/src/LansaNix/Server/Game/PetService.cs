/*
 * Manages a character's pets, their line-up plans and egg incubation. Each request handler takes
 * the session lock and checks gates with Gate, Owned or RoundGate. It then edits a Clone of
 * s.Pets, which is swapped into the session only through a commit callback, and replies with a
 * result code. Successful changes usually end in ChangedAsync, which syncs the client, notifies
 * guardian observers and refreshes items or stats. UpdatePower recomputes every plan's power
 * before the state is written, and most writes record a SHA-256 hex digest of the serialized state
 * in the economy entry.
 */
using System.Security.Cryptography;
using System.Text.Json;
using System.Diagnostics.CodeAnalysis;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Microsoft.AspNetCore.Http.Features;
using LansaNix.Panel;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Economy;
using Romsg;
namespace LansaNix.Server.Game;
public sealed class PetService {
    /// <summary>
    /// Message ids used as the response type for each handler; PetSync carries a full state
    /// snapshot, and Break is also matched in UnsupportedAsync's switch.
    /// </summary>
    public const uint PetSync = 5017;
    public const uint LevelUp = 33302, ProgressUp = 33303, StarUp = 33304, Combine = 33308;
    public const uint Rebirth = 33310, StateUpdate = 33311, FragmentsBroken = 33312;
    public const uint SwitchPlan = 33314, ChangePlanName = 33315, RoomLevelUp = 33316;
    public const uint OpenRoom = 33317, GenerateEgg = 33318, EggReward = 33319;
    public const uint SetSkipAnim = 33320;
    public const uint AccelerateEgg = 33322, Break = 33323, CollectActive = 33324;
    public const uint FastEgg = 33325;
    /// <summary>
    /// Data tables, other services and the injected clock; all are set once in the constructor.
    /// </summary>
    readonly GameData _data; readonly CharacterService _character; readonly FunctionService _functions;
    readonly RoleStore _roles; readonly PetFollowerService _follower; readonly TimeProvider _clock;
    readonly SeasonService _seasons;
    /// <summary>
    /// Star rows keyed by pet id, star and stage (the pet's StarProgress); ToDictionary throws
    /// during construction if the config holds a duplicate key.
    /// </summary>
    readonly Dictionary<(int Id, int Star, int Stage), JsonElement> _stars;
    /// <summary>
    /// Level rows keyed by quality and level, so every pet of one quality shares the same level
    /// costs and strengths.
    /// </summary>
    readonly Dictionary<(int Quality, int Level), JsonElement> _levels;
    /// <summary>
    /// Observers awaited in order by PublishGuardianChangeAsync after each sync that may change
    /// guardian skills.
    /// </summary>
    internal List<Func<GameSession, Task>> Changed { get; } = [];
    /// <summary>
    /// Normalize guarantees plan keys 0 to PlanCount-1 exist; PetFunction is the function id that
    /// Gate and Attributes require to be open.
    /// </summary>
    const int PlanCount = 5, PetFunction = 33;
    /// <summary>
    /// Value 1 serves both as the fight line-up source code (support is 2, bench is 0) and as the
    /// lowest valid slot index in SlotOpen.
    /// </summary>
    const int LineUpSlots = 1;
    internal const int AddIncubateRoomExpAction = 603;
    public const uint SelfChoose = 33313;
    internal const int SelfChoosePetAction = 204;
    public PetService(GameData data, CharacterService character, FunctionService functions,
        RoleStore roles, PetFollowerService follower, TimeProvider clock, SeasonService seasons) {
        _data = data; _character = character; _functions = functions; _roles = roles; _follower = follower; _clock = clock; _seasons = seasons;
        // Both lookups are built once from the loaded tables, so the pet rules below never rescan
        // PetStarConfig or PetExpConfig.
        _stars = data.Table("PetStarConfig").Values.ToDictionary(r => (
            (int)GameData.Int(r, "_iPetID"), (int)GameData.Int(r, "_iStar"),
            (int)GameData.Int(r, "_iStage")));
        _levels = data.Table("PetExpConfig").Values.ToDictionary(r => (
            (int)GameData.Int(r, "_iQuality"), (int)GameData.Int(r, "_iLv")));
        // Hooks pet collection and line-up attributes into character stats, lets
        // TryUseSelfChooseAsync claim special items, and binds item action 603 to room experience.
        character.ExtraAttributes.Add(Attributes);
        character.SpecialItemUse.Add(TryUseSelfChooseAsync);
        character.RegisterItemAction(
            AddIncubateRoomExpAction, UseRoomExpItemAsync, false);
    }
    /// <summary>
    /// Loads the stored blob, or builds a fresh state, and normalizes it. It writes the result
    /// straight back so storage holds the normalized shape even if nothing else changes. It then
    /// syncs the client and refreshes the character and follower.
    /// </summary>
    public async Task LoginAsync(GameSession s) {
        var saved = _roles.LoadPets(s.Role.Id);
        s.Pets = saved == null ? NewState() : Normalize(DBPetInfo.Parser.ParseFrom(saved));
        _roles.SavePets(s.Role.Id, s.Pets.ToByteArray());
        await SyncAsync(s);
        _character.Refresh(s);
        await _follower.RefreshAsync(s);
    }
    /// <summary>
    /// A fresh state starts with the incubation room at level 1 and goes through Normalize, so the
    /// plan slots exist from the start.
    /// </summary>
    static DBPetInfo NewState() => Normalize(new DBPetInfo {
        CurrentPlan = 0, Inited = true, IncubationLv = 1, OnOpenUIRoomLv = 1 });
    static DBPetInfo Normalize(DBPetInfo state) {
        // A state with no plan 0 but a plan 1 has that plan moved to key 0, and a current plan of
        // 1 follows it. For example, plans {1,2} with current 1 become {0,2}, current 0, and the
        // loop below then adds empty plans 1, 3 and 4.
        if (!state.SetupPlans.ContainsKey(0) && state.SetupPlans.Remove(1, out var saved)) {
            state.SetupPlans[0] = saved;
            if (state.CurrentPlan == 1) state.CurrentPlan = 0;
        }
        for (var i = 0; i < PlanCount; i++)
            if (!state.SetupPlans.ContainsKey(i)) state.SetupPlans[i] = new() { PlanName = "" };
        // Any current index outside 0..4 falls back to plan 0.
        if (state.CurrentPlan is < 0 or >= PlanCount) state.CurrentPlan = 0;
        return state;
    }
    /// <summary>
    /// Checks a stored plan against the caller-supplied state. Every pet in it must be owned (1853)
    /// and sit in an open slot (1862 fight, 1876 support), and no pet may appear twice across fight
    /// and support (1873). On success it recomputes power and sets CurrentPlan on that state
    /// object. The caller persists it and then calls SyncGenrePlanAsync.
    /// </summary>
    internal int ValidateGenrePlan(GameSession s, DBPetInfo state, int index) {
        var code = Gate(s);
        if (code != 0) return code;
        if (!state.SetupPlans.TryGetValue(index, out var plan)) return 1878;
        var owned = new HashSet<int>();
        foreach (var (slot, id) in plan.SetUpPets) {
            if (!state.ListPet.ContainsKey(id)) return 1853;
            if (!SlotOpen(s, LineUpSlots, slot)) return 1862;
            if (!owned.Add(id)) return 1873;
        }
        foreach (var (slot, id) in plan.SupportPets) {
            if (!state.ListPet.ContainsKey(id)) return 1853;
            if (!SlotOpen(s, 2, slot)) return 1876;
            if (!owned.Add(id)) return 1873;
        }
        UpdatePower(state);
        state.CurrentPlan = index;
        return 0;
    }
    internal async Task SyncGenrePlanAsync(GameSession session) {
        await SyncAsync(session);
        await _follower.RefreshAsync(session);
        await PublishGuardianChangeAsync(session);
    }
    /// <summary>
    /// Returns 0 only when pets are loaded and function 33 is open; incubation actions also need
    /// functions 3301 and 3302. Any failure yields 28.
    /// </summary>
    int Gate(GameSession s, bool incubation = false) => s.Pets != null && _functions.IsOpen(s, PetFunction) &&
        (!incubation || (_functions.IsOpen(s, 3301) && _functions.IsOpen(s, 3302))) ? 0 : 28;
    /// <summary>
    /// Checks in order: the gate, then that the pet exists in PetBaseConfig (1867), then that the
    /// character owns it (1853).
    /// </summary>
    int Owned(GameSession s, int id) {
        var code = Gate(s);
        return code != 0 ? code :
            _data.Row("PetBaseConfig", id) == null ? 1867 :
            s.Pets.ListPet.ContainsKey(id) ? 0 : 1853;
    }
    /// <summary>
    /// The client is sent a Clone of the live state, not the object the handlers keep changing.
    /// </summary>
    Task SyncAsync(GameSession s) => CharacterService.SyncAsync(s, PetSync, s.Pets.Clone());
    /// <summary>
    /// Order matters: state sync and guardian observers run first, then the item refresh, then the
    /// stat and follower refresh. StateChanged observers are called here only for stat changes that
    /// move no items.
    /// </summary>
    async Task ChangedAsync(GameSession s, bool items = false, bool stats = false) {
        await SyncAsync(s);
        await PublishGuardianChangeAsync(s);
        if (items) await _character.ItemsChangedAsync(s, false);
        if (stats) {
            await _character.RefreshStatsAsync(s);
            await _follower.RefreshAsync(s);
            if (!items) foreach (var observe in _character.StateChanged) observe(s);
        }
    }
    /// <summary>
    /// Persists pet state when no items move. The item delta passes the same inventory as before
    /// and after, and the economy entry has an empty cost and empty grants. s.Pets is assigned only
    /// through the callback handed to CommitAsync.
    /// </summary>
    async Task SaveAsync(GameSession s, DBPetInfo next) {
        UpdatePower(next);
        var tx = _roles.NewTransaction();
        tx.ItemDelta(s.Role.Id, s.Items, s.Items);
        tx.RoleBlob(s.Role.Id, "pets", next.ToByteArray());
        tx.WithEconomy(_character.FamilyEconomy(s, "cd13b/pet-state", Array.Empty<(int, long)>(), Array.Empty<(int, int)>(),
            new { petState = Convert.ToHexString(SHA256.HashData(next.ToByteArray())) }));
        await _roles.CommitAsync(tx, "pet/state", _ => s.Pets = next);
    }
    /// <summary>
    /// Spends cost and grants goods in one locked exchange that also writes the pets blob, and
    /// optionally the lottery blob, in the same transaction. Power is recomputed first so the
    /// stored blob and its digest match. It returns true when the exchange result is non-null, and
    /// on success it also syncs the lottery under 5011.
    /// </summary>
    async Task<bool> ExchangeAsync(GameSession s, string kind, DBPetInfo next,
        IReadOnlyList<(int id, long count)> cost, IReadOnlyList<(int id, int count)>? goods = null,
        DBLotteryData? lottery = null) {
        UpdatePower(next);
        var grants = goods ?? [];
        var done = await _character.ExchangeLockedAsync(s, cost, grants, null, false, false,
            tx => {
                tx.RoleBlob(s.Role.Id, "pets", next.ToByteArray());
                if (lottery != null) tx.RoleBlob(s.Role.Id, "lottery", LotteryService.Pack(lottery, s.LotteryDay));
                tx.WithEconomy(_character.FamilyEconomy(s, "cd13b/pet-" + kind,
                    cost, grants, new { petState = Convert.ToHexString(SHA256.HashData(next.ToByteArray())) }));
            },
            committed: () => {
                s.Pets = next;
                if (lottery != null) s.Lottery = lottery;
            }) is not null;
        if (done && lottery != null) await CharacterService.SyncAsync(s, 5011, lottery.Clone());
        return done;
    }
    /// <summary>
    /// Per-pet record of level-up book items spent, kept as JSON of pet id to item id to count; an
    /// empty blob or a null deserialization gives an empty map.
    /// </summary>
    Dictionary<int, Dictionary<int, long>> BookLedger(GameSession s) {
        var raw = _roles.LoadPetBooks(s.Role.Id);
        return raw is { Length: > 0 } ? JsonSerializer.Deserialize<Dictionary<int, Dictionary<int, long>>>(raw) ?? new() : new();
    }
    /// <summary>
    /// Rebuilds a book record for a pet that has none. It sums _iExp for every level below the
    /// current one, plus the banked LevelExp, and expresses the total as item 1250701 at 500 each,
    /// rounded down. For example, level 3 with rows of 200 and 400 and LevelExp 0 gives 600, so one
    /// item; the leftover 100 is not counted. It returns null if any row is missing or
    /// non-positive.
    /// </summary>
    Dictionary<int, long>? LegacyBooks(PetData pet) {
        long spent = pet.LevelExp;
        // Works on a Clone so moving Level back through the lower levels does not touch the stored
        // pet.
        var path = pet.Clone();
        for (var level = 1; level < pet.Level; level++) {
            path.Level = level;
            var row = LevelRow(path);
            if (row == null || GameData.Int(row.Value, "_iExp") <= 0) return null;
            // checked makes an overflowing sum throw instead of wrapping.
            spent = checked(spent + GameData.Int(row.Value, "_iExp"));
        }
        return spent < 500 ? new() : new() { [1250701] = spent / 500 };
    }
    /// <summary>
    /// Same shape as ExchangeAsync, but the updated book record is written in the same transaction.
    /// Its digest sits beside the pet state digest, so levelling and refunds stay consistent with
    /// the items moved.
    /// </summary>
    async Task<bool> ExchangeBooksAsync(GameSession s, string kind, DBPetInfo next,
        IReadOnlyList<(int id, long count)> cost, IReadOnlyList<(int id, int count)> goods,
        Dictionary<int, Dictionary<int, long>> books) {
        UpdatePower(next);
        return await _character.ExchangeLockedAsync(s, cost, goods, null, false, false, tx => {
            tx.RoleBlob(s.Role.Id, "pets", next.ToByteArray());
            tx.RoleBlob(s.Role.Id, "pet_books", JsonSerializer.SerializeToUtf8Bytes(books));
            tx.WithEconomy(_character.FamilyEconomy(s, "cd13b/pet-" + kind,
                cost, goods, new {
                    petState = Convert.ToHexString(SHA256.HashData(next.ToByteArray())),
                    books = Convert.ToHexString(SHA256.HashData(JsonSerializer.SerializeToUtf8Bytes(books))) }));
        }, committed: () => s.Pets = next) is not null;
    }
    /// <summary>
    /// New pets start at level 1, star 1 and stage 0, which is the (id, 1, 0) star key that
    /// combine, draws and self-choose require to exist.
    /// </summary>
    static PetData NewPet(int id) => new() { PetId = id, Level = 1, Star = 1 };
    /// <summary>
    /// Returns null when no star row matches the pet's current star and stage.
    /// </summary>
    JsonElement? StarRow(PetData p) => _stars.TryGetValue((p.PetId, p.Star, p.StarProgress), out var row) ? row : null;
    /// <summary>
    /// Takes the pet's quality from PetBaseConfig and looks up the level row for that quality; it
    /// returns null if either row is missing.
    /// </summary>
    JsonElement? LevelRow(PetData p) => _data.Row("PetBaseConfig", p.PetId) is { } pet && _levels.TryGetValue(
        ((int)GameData.Int(pet, "_iQuality"), p.Level), out var row) ? row : null;
    /// <summary>
    /// Reads a numeric array property; non-numeric entries become 0 and a missing or non-array
    /// property gives an empty array.
    /// </summary>
    static long[] Flat(JsonElement row, string key) => row.TryGetProperty(key, out var el) && el.ValueKind == JsonValueKind.Array
        ? [.. el.EnumerateArray().Select(x => (long)(GameData.Number(x) ?? 0))] : [];
    static List<(int id, long count)> Cost(JsonElement row, string key) =>
        GameData.Pairs(row, key).Select(p => ((int)p.Item1, (long)p.Item2)).ToList();
    /// <summary>
    /// Accepts only a two-number piece entry with both numbers positive. For example, [1200, 30]
    /// gives one cost of 30 of item 1200, while [1200] or [0, 30] gives no cost, which callers
    /// treat as misconfigured (1867).
    /// </summary>
    static List<(int id, long count)> Piece(JsonElement row) {
        var p = Flat(row, "_kPiece");
        return p is [var id, var count] && id > 0 && count > 0 ? [((int)id, count)] : [];
    }
    /// <summary>
    /// Creates a pet from fragments. It needs a star 1 stage 0 row and a base config row (1867),
    /// rejects a pet already owned (1851), and pays the piece cost of that row (1852 if the
    /// exchange fails). The reply goes out before the sync.
    /// </summary>
    public async Task CombineAsync(GameSession s, PetCombineReq req) {
        using var _ = await CharacterService.Lock(s);
        var code = Gate(s);
        if (code == 0 && (!_stars.TryGetValue((req.PetId, 1, 0), out var star) || _data.Row("PetBaseConfig", req.PetId) == null))
            code = 1867;
        if (code == 0 && s.Pets.ListPet.ContainsKey(req.PetId)) code = 1851;
        if (code == 0) {
            var next = s.Pets.Clone();
            // The new pet is staged in the clone and only reaches the session if the exchange
            // commits.
            next.ListPet[req.PetId] = NewPet(req.PetId);
            var cost = Piece(_stars[(req.PetId, 1, 0)]);
            if (cost.Count == 0) code = 1867;
            else if (!await ExchangeAsync(s, "combine", next, cost)) code = 1852;
        }
        await s.SendGameAsync(Combine, new PetCombineResp { Result = code, PetId = req.PetId });
        if (code == 0) await ChangedAsync(s, true);
    }
    public async Task LevelAsync(GameSession s, PetLvUpReq req) {
        using var _ = await CharacterService.Lock(s);
        var code = Owned(s, req.PetId);
        // One levels once and Ten ten times; any other type leaves 0 clicks and is rejected with
        // 1854.
        var clicks = req.EType switch { EPetLvUpType.One => 1, EPetLvUpType.Ten => 10, _ => 0 };
        var pet = s.Pets?.ListPet.GetValueOrDefault(req.PetId);
        // The final level may not pass 99, nor the character's progress level (1855).
        if (code == 0 && (clicks == 0 || pet!.Level + clicks > 99)) code = 1854;
        if (code == 0 && pet!.Level + clicks > s.Progress!.Level) code = 1855;
        if (code == 0) {
            var next = s.Pets!.Clone();
            var copy = next.ListPet[req.PetId];
            // Exp starts negative by the banked surplus, so earlier overpayment reduces this cost.
            // For example, LevelExp 300 and one row of 1000 leave 700 to pay.
            long exp = -copy.LevelExp;
            for (var i = 0; i < clicks; i++) {
                if (LevelRow(copy) is not { } row || GameData.Int(row, "_iExp") <= 0) { code = 1854; break; }
                exp += GameData.Int(row, "_iExp");
                copy.Level++;
            }
            var cost = new List<(int id, long count)>();
            // Pays with books from the smallest value up, using at most ceil(exp / value) of each
            // and no more than the character holds. For example, 700 exp with one 1250701 and five
            // 1250702 uses one 1250701 (200 left), then one 1250702, ending at -9800. That 9800 is
            // banked as LevelExp.
            foreach (var (id, each) in new (int, long)[] { (1250701, 500), (1250702, 10000), (1250703, 100000) }) {
                if (exp <= 0) break;
                var use = Math.Min(_character.CountOf(s, id), (exp + each - 1) / each);
                if (use > 0) { cost.Add((id, use)); exp -= use * each; }
            }
            // Exp still above zero after all three book types means the character cannot afford it
            // (1856).
            if (code == 0 && exp > 0) code = 1856;
            if (code == 0) {
                copy.LevelExp = -exp;
                var books = BookLedger(s);
                // A pet without a record gets one rebuilt from its current levels, so a later
                // rebirth refunds what was spent before records existed.
                if (!books.TryGetValue(req.PetId, out var ledger))
                    books[req.PetId] = ledger = LegacyBooks(pet!) ?? [];
                // Adds this spend to the record, which is saved in the same exchange; an
                // overflowing count throws.
                foreach (var (id, count) in cost) ledger[id] = checked(ledger.GetValueOrDefault(id) + count);
                if (!await ExchangeBooksAsync(s, "level", next, cost, [], books)) code = 1856;
                else pet = copy;
            }
        }
        await s.SendGameAsync(LevelUp, new PetLvUpResp { Result = code, EType = req.EType, PetId = req.PetId,
            NewLevel = pet?.Level ?? 0, LevelExp = pet?.LevelExp ?? 0 });
        if (code == 0) await ChangedAsync(s, true, true);
    }
    /// <summary>
    /// Resets a pet above level 1 to level 1 with no banked exp, and grants back every book item in
    /// its record (rebuilt from levels if absent). The record entry is removed in the same
    /// exchange. Unlike most handlers here, the sync runs before the reply is sent.
    /// </summary>
    public async Task RebirthAsync(GameSession s, PetRebirthReq req) {
        using var _ = await CharacterService.Lock(s);
        var code = Owned(s, req.PetId);
        var pet = s.Pets?.ListPet.GetValueOrDefault(req.PetId);
        if (code == 0 && pet!.Level <= 1) code = 1875;
        if (code == 0) {
            var books = BookLedger(s);
            if (!books.TryGetValue(req.PetId, out var ledger)) ledger = LegacyBooks(pet!) ?? new();
            // The record may only hold the three book item ids with counts that fit an int;
            // anything else fails with 1867 before any change.
            if (ledger.Any(x => x.Value is < 0 or > int.MaxValue || x.Key is not (1250701 or 1250702 or 1250703)))
                code = 1867;
            if (code == 0) {
                var next = s.Pets!.Clone();
                next.ListPet[req.PetId].Level = 1;
                next.ListPet[req.PetId].LevelExp = 0;
                books.Remove(req.PetId);
                // Zero counts are dropped, so a pet with nothing recorded is reset with no grants
                // and without an item refresh.
                var goods = ledger.Where(x => x.Value > 0).Select(x => (x.Key, (int)x.Value)).ToList();
                if (!await ExchangeBooksAsync(s, "rebirth", next, [], goods, books)) code = 151;
                else await ChangedAsync(s, goods.Count > 0, true);
            }
        }
        await s.SendGameAsync(Rebirth, new PetRebirthResp { Result = code, PetId = req.PetId });
    }
    /// <summary>
    /// Advances one stage (star false), allowed while the stage is below 3, or one star (star
    /// true), allowed only at stage 3; it then resets the stage to 0. Star 6 blocks both. The piece
    /// cost comes from the row of the resulting star and stage, so star 2 stage 3 pays the (id, 3,
    /// 0) row.
    /// </summary>
    public async Task AdvanceAsync(GameSession s, int petId, bool star) {
        using var _ = await CharacterService.Lock(s);
        var code = Owned(s, petId);
        var pet = s.Pets?.ListPet.GetValueOrDefault(petId);
        if (code == 0 && pet!.Star >= 6) code = 1859;
        if (code == 0 && star && pet!.StarProgress != 3) code = 1860;
        if (code == 0 && !star && pet!.StarProgress >= 3) code = 1857;
        if (code == 0) {
            var next = s.Pets!.Clone();
            var copy = next.ListPet[petId];
            if (star) { copy.Star++; copy.StarProgress = 0; } else copy.StarProgress++;
            var row = StarRow(copy);
            var cost = row == null ? [] : Piece(row.Value);
            if (cost.Count == 0) code = 1867;
            else if (!await ExchangeAsync(s, star ? "star" : "progress", next, cost)) code = star ? 1861 : 1858;
            else pet = copy;
        }
        // Star and stage advances reply with different message types; both report the copy only
        // after success.
        if (star) await s.SendGameAsync(StarUp, new PetStarUpResp {
            Result = code, PetId = petId, Star = pet?.Star ?? 0, StarProgress = pet?.StarProgress ?? 0 });
        else await s.SendGameAsync(ProgressUp, new PetProgressUpResp {
            Result = code, PetId = petId, StarProgress = pet?.StarProgress ?? 0 });
        if (code == 0) await ChangedAsync(s, true, true);
    }
    /// <summary>
    /// Moves a pet between bench (0), fight (1) and support (2) in the current plan. Bench
    /// positions must use slot index 0, and the source and target may not be the same position. A
    /// pet already in the plan can't come from the bench (1873), and a source slot must really hold
    /// the pet (1874).
    /// </summary>
    public async Task LineupAsync(GameSession s, PetStateUpdateReq req) {
        using var _ = await CharacterService.Lock(s);
        var code = Owned(s, req.PetId);
        var source = (int)req.Source;
        var target = (int)req.Target;
        // Edits go to a clone, so the plan reference below points into the copy that SaveAsync
        // stores.
        var next = s.Pets?.Clone();
        var plan = next?.SetupPlans.GetValueOrDefault(next.CurrentPlan);
        if (code == 0 && plan == null) code = 1878;
        if (code == 0 && (source is < 0 or > 2 || target is < 0 or > 2 ||
            source == target && req.SourceSlotIndex == req.TargetSlotIndex ||
            source == 0 && req.SourceSlotIndex != 0 || target == 0 && req.TargetSlotIndex != 0)) code = 1875;
        if (code == 0 && source == 0 && plan!.SetUpPets.Values.Concat(plan.SupportPets.Values).Contains(req.PetId)) code = 1873;
        if (code == 0 && source != 0 && Slots(plan!, source).GetValueOrDefault(req.SourceSlotIndex) != req.PetId) code = 1874;
        if (code == 0 && target != 0 && !SlotOpen(s, target, req.TargetSlotIndex)) code = target == LineUpSlots ? 1862 : 1876;
        if (code == 0) {
            // A pet already in the target slot is swapped into the vacated source slot. For
            // example, A in fight 1 moved onto B in support 2 leaves B in fight 1 and A in support
            // 2. Coming from the bench, the displaced pet simply leaves the plan.
            var displaced = target == 0 ? 0 : Slots(plan!, target).GetValueOrDefault(req.TargetSlotIndex);
            if (source != 0) Slots(plan!, source).Remove(req.SourceSlotIndex);
            if (target != 0) Slots(plan!, target)[req.TargetSlotIndex] = req.PetId;
            if (displaced != 0 && source != 0) Slots(plan!, source)[req.SourceSlotIndex] = displaced;
            await SaveAsync(s, next!);
            await ChangedAsync(s, stats: true);
        }
        // The reply always carries the session's current plan, so on failure the client gets back
        // the unchanged line-up.
        var reply = new PetStateUpdateResp { Result = code, Req = req };
        if (s.Pets?.SetupPlans.GetValueOrDefault(s.Pets.CurrentPlan) is { } current) {
            reply.SetUpPets.Add(current.SetUpPets);
            reply.SupportPets.Add(current.SupportPets);
        }
        await s.SendGameAsync(StateUpdate, reply);
    }
    /// <summary>
    /// Source 1 maps to the fight list and any other value to the support list; callers pass only 1
    /// or 2.
    /// </summary>
    static MapField<int, int> Slots(DBPetSetUpPlan plan, int source) => source == LineUpSlots ? plan.SetUpPets : plan.SupportPets;
    /// <summary>
    /// A slot is open when it lies between 1 and the configured size (PetFightFieldNum, default 4,
    /// or PetAssistFieldNum, default 5). A PetSetLimitConfig entry must also exist for it, and that
    /// entry's condition for the list must be met.
    /// </summary>
    bool SlotOpen(GameSession s, int source, int slot) => slot >= LineUpSlots
        && slot <= (source == LineUpSlots ? PetParam("PetFightFieldNum", 4) : PetParam("PetAssistFieldNum", 5)) &&
        PetSetLimitConfig.Get(_data, slot) is { } limit && _functions.ConditionMet(s,
        source == LineUpSlots ? limit.Condition1 : limit.Condition2);
    /// <summary>
    /// Changes the active plan to any index present in SetupPlans (0 to 4 after Normalize), then
    /// refreshes stats because power and attributes follow the active plan.
    /// </summary>
    public async Task SwitchAsync(GameSession s, PetSwitchPlanReq req) {
        using var _ = await CharacterService.Lock(s);
        var code = Gate(s);
        if (code == 0 && !s.Pets.SetupPlans.ContainsKey(req.TargetIndex)) code = 1878;
        if (code == 0) {
            var next = s.Pets.Clone();
            next.CurrentPlan = req.TargetIndex;
            await SaveAsync(s, next);
            await ChangedAsync(s, stats: true);
        }
        await s.SendGameAsync(SwitchPlan, new PetSwitchPlanResp { Result = code, CurrentPlan = s.Pets?.CurrentPlan ?? 0 });
    }
    /// <summary>
    /// Names may be at most 32 UTF-16 code units with no control characters (82). Only a state sync
    /// follows, since names do not affect stats.
    /// </summary>
    public async Task RenameAsync(GameSession s, PetChangePlanNameReq req) {
        using var _ = await CharacterService.Lock(s);
        var code = Gate(s);
        if (code == 0 && !s.Pets.SetupPlans.ContainsKey(req.TargetIndex)) code = 1878;
        if (code == 0 && (req.Name.Length > 32 || req.Name.Any(char.IsControl))) code = 82;
        if (code == 0) {
            var next = s.Pets.Clone();
            next.SetupPlans[req.TargetIndex].PlanName = req.Name;
            await SaveAsync(s, next);
            await SyncAsync(s);
        }
        await s.SendGameAsync(ChangePlanName, new PetChangePlanNameResp { Result = code });
    }
    public async Task ActivateAsync(GameSession s, PetCollectActiveReq req) {
        using var _ = await CharacterService.Lock(s);
        // The id is range-checked before the int cast, so out-of-range values give 1867 instead of
        // wrapping.
        var code = req.PetId is <= 0 or > int.MaxValue ? 1867 : Owned(s, (int)req.PetId);
        // A pet's collection can be activated only once (1813).
        if (code == 0 && s.Pets.ListPet[(int)req.PetId].IsActiveCollect) code = 1813;
        if (code == 0) {
            var next = s.Pets.Clone(); next.ListPet[(int)req.PetId].IsActiveCollect = true;
            var awards = ActivationAward((int)req.PetId);
            // A misconfigured award (null) or a failed exchange both report 28; an empty award
            // still activates the pet with no grants.
            if (awards == null || !await ExchangeAsync(s, "collect", next, [], awards)) code = 28;
            else await ChangedAsync(s, true, true);
        }
        await s.SendGameAsync(CollectActive, new PetCollectActiveRes { Result = code, PetId = req.PetId });
    }
    /// <summary>
    /// Follows PetBaseConfig _iActiveAward to a MultiverseGroupConfig row, picks the column for the
    /// current season's PlayBook or else the default column, and reads that AwardConfig entry. The
    /// entry must be an array of exactly one object. A group of 0 means no reward, while any
    /// missing row, non-positive or oversized count, or unknown item gives null.
    /// </summary>
    List<(int itemId, int count)>? ActivationAward(int id) {
        if (_data.Row("PetBaseConfig", id) is not { } pet) return null;
        var group = GameData.Int(pet, "_iActiveAward");
        if (group == 0) return [];
        if (_data.Row("MultiverseGroupConfig", group) is not { } map) return null;
        var award = GameData.Int(map, $"_iValue_{_seasons.PlayBook}");
        if (award == 0) award = GameData.Int(map, "_iValue_default");
        if (_data.Row("AwardConfig", award) is not { ValueKind: JsonValueKind.Array } table
            || table.GetArrayLength() != 1 || table[0].ValueKind != JsonValueKind.Object) return null;
        var cost = Cost(table[0], "_kAward");
        return cost.Any(p => p.count <= 0 || p.count > int.MaxValue || _data.Row("ItemConfig", p.id) == null)
            ? null : cost.Select(p => ((int)p.id, (int)p.count)).ToList();
    }
    /// <summary>
    /// Turns 1 to 100 distinct fragment stacks into their _kDecompose outputs. Each output amount
    /// is multiplied by the stack count and summed per output item. For example, 3 of a fragment
    /// whose _kDecompose lists 5 of item X costs 3 fragments and grants 15 X. Pet state is
    /// rewritten unchanged, and a failed exchange reports the shortage code from ShortageOf.
    /// </summary>
    public async Task DecomposeAsync(GameSession s, PetFragmentsBrokenReq req) {
        using var _ = await CharacterService.Lock(s);
        var code = Gate(s);
        // && binds tighter than ||, so both the count bound and the duplicate check apply only
        // while code is still 0.
        if (code == 0 && req.Fragments.Count is 0 or > 100 || code == 0 && req.Fragments.DistinctBy(f => f.FragmentId).Count() != req.Fragments.Count)
            code = 82;
        var cost = new List<(int id, long count)>();
        var award = new Dictionary<int, long>();
        // Only items that appear as a piece cost in some star row may be decomposed.
        var legal = _stars.Values.SelectMany(Piece).Select(p => p.id).ToHashSet();
        if (code == 0) foreach (var f in req.Fragments) {
            JsonElement row;
            if (f.Count <= 0 || !legal.Contains(f.FragmentId) || _data.Row("ItemConfig", f.FragmentId) is not { } item) {
                code = 82; break;
            }

            row = item;
            if (Cost(row, "_kDecompose") is not { Count: > 0 } award2) { code = 193; break; }
            cost.Add(((int)f.FragmentId, f.Count));
            foreach (var (itemId, count) in award2) {
                var id = (int)itemId;
                var next = award.GetValueOrDefault(id) + count * f.Count;
                // Running totals above int range, or non-positive ones, fail with 82, because
                // grants are sent as int counts.
                if (next is <= 0 or > int.MaxValue) { code = 82; break; }
                award[id] = next;
            }
            if (code != 0) break;
        }
        if (code == 0 && !await ExchangeAsync(s, "decompose", s.Pets.Clone(), cost,
            award.Select(p => (p.Key, (int)p.Value)).ToList())) code = _character.ShortageOf(s, cost);
        if (code == 0) await ChangedAsync(s, true);
        await s.SendGameAsync(FragmentsBroken, new PetFragmentsBrokenResp { Result = code, Req = req });
    }
    /// <summary>
    /// Skill ids for the pet's current star and stage; zeros and empty arrays when no star row
    /// matches.
    /// </summary>
    public (long shield, long main, long[] rounds, long[] stages) ConfiguredSkills(PetData pet) {
        if (StarRow(pet) is not { } star) return (0, 0, [], []);
        return (GameData.Int(star, "_iProtectSkill"), GameData.Int(star, "_iPassiveMain"), Flat(star, "_kActiveSkill"), Flat(star, "_kStageSkill"));
    }
    /// <summary>
    /// Yields attribute pairs, first the collection bonus of every activated pet's star row, then
    /// the skills of pets in open slots of the current plan. Line-up values are scaled by the
    /// slot's addition, read as parts per 10000. For example, value 200 with addition 5000 yields
    /// 100.0.
    /// </summary>
    IEnumerable<(long key, double value)> Attributes(GameSession s) {
        if (s.Pets == null || !_functions.IsOpen(s, PetFunction)) yield break;
        foreach (var active in s.Pets.ListPet.Values.Where(p => p.IsActiveCollect))
            if (StarRow(active) is { } row) foreach (var pair in GameData.Pairs(row, "_kCollectAttr")) yield return pair;
        if (s.Pets.SetupPlans.GetValueOrDefault(s.Pets.CurrentPlan) is not { } plan) yield break;
        int[] sources = [LineUpSlots, 2];
        foreach (var source in sources) foreach (var (itemSlot, slot) in Slots(plan, source)) if (SlotOpen(s, source, itemSlot) && s.Pets.ListPet.TryGetValue(slot, out var pet) &&
            StarRow(pet) is { } star && _data.Row("PetSetLimitConfig", itemSlot) is { } limit)
            foreach (var (key, value) in GameData.Pairs(star, source == 1 ? "_kFightSkill" : "_kAssistSkill"))
                yield return (key, value * GameData.Int(limit,
                    source == 1 ? "_iFightAttrAddition" : "_iAssistAttrAddition") / 10000.0);
    }
    /// <summary>
    /// Star strength plus level strength times the star multiple divided by 10000, with integer
    /// truncation; the multiple scales only the level part. For example, 1000 + 200 * 15000 / 10000
    /// = 1300. It returns 0 if either row is missing.
    /// </summary>
    long Strength(PetData pet, bool support) {
        if (StarRow(pet) is not { } star || LevelRow(pet) is not { } row) return 0;
        return GameData.Int(star, support ? "_iStarAssistStrength" : "_iStarFightStrength")
            + GameData.Int(row, support ? "_iLvAssistStrength" : "_iLvFightStrength")
            * GameData.Int(star, "_iFightOrAssistStrengthMultiple") / 10000;
    }
    /// <summary>
    /// Recomputes all plans, not just the active one, summing fight strength of fight pets and
    /// support strength of support pets. Ids not in ListPet count as 0, and Power is replaced with
    /// only NormalPower set.
    /// </summary>
    void UpdatePower(DBPetInfo next) {
        foreach (var plan in next.SetupPlans.Values) {
            var fight = plan.SetUpPets.Values.Sum(id => next.ListPet.TryGetValue(id, out var p) ? Strength(p, false) : 0);
            var support = plan.SupportPets.Values.Sum(id => next.ListPet.TryGetValue(id, out var p) ? Strength(p, true) : 0);
            plan.Power = new() { NormalPower = fight + support };
        }
    }
    /// <summary>
    /// Yields guardian skills from the current plan's fight slots, in slot order. There are none
    /// during a tower attempt, without progress, or while the function is closed. Each pet counts
    /// once. It needs an open slot, an owned pet, a star row, a protect skill row and a child skill
    /// from GuardianPetRules.
    /// </summary>
    internal IEnumerable<GuardianPetRules.Skill> Guardians(GameSession s) {
        var state = s.Pets; if (state == null || s.Progress == null || s.TowerAttempt != null || !_functions.IsOpen(s, PetFunction)) yield break;
        if (!state.SetupPlans.TryGetValue(state.CurrentPlan, out var plan)) yield break;
        var seen = new HashSet<int>();
        var coreSelected = false;
        foreach (var (slot, petId) in plan.SetUpPets.OrderBy(kv => kv.Key))
            if (SlotOpen(s, LineUpSlots, slot) && seen.Add(petId) && state.ListPet.TryGetValue(petId, out var pet) && StarRow(pet) is { } star && _data.Row("SkillConfig", GameData.Int(star, "_iProtectSkill")) is { } shield
                && GuardianPetRules.Child(_data, shield) is { } skill) {
                // Slot 1 never carries a core passive; among later slots only the first pet whose
                // core skill row exists gets one.
                var core = slot <= 1 || coreSelected ? null : _data.Row("SkillConfig", GameData.Int(star, "_iCorePassiveSkill"));
                if (core != null) coreSelected = true;
                yield return new GuardianPetRules.Skill(slot, petId, pet.Star, pet.StarProgress, state.CurrentPlan, shield, skill,
                    _data.Row("SkillConfig", GameData.Int(star, "_iPassiveMain")),
                    GuardianPetRules.Classify(skill) ?? GuardianPetRules.Kind.Unsupported) { Core = core };
            }
    }
    /// <summary>
    /// Re-checks a previously produced guardian skill against live state. It requires the same
    /// plan, an open slot, the same pet in that slot, the same star and stage, and a current
    /// Guardians entry for that pet and slot with the same core skill id (0 when none). It returns
    /// false as soon as any of these differ.
    /// </summary>
    internal bool GuardianEquipped(GameSession s, GuardianPetRules.Skill skill) {
        var state = s.Pets;
        return state != null && s.Progress != null && s.TowerAttempt == null && _functions.IsOpen(s, PetFunction)
            && state.CurrentPlan == skill.Plan && SlotOpen(s, LineUpSlots, skill.Slot)
            && state.SetupPlans.TryGetValue(state.CurrentPlan, out var plan)
            && plan.SetUpPets.GetValueOrDefault(skill.Slot) == skill.PetId
            && state.ListPet.TryGetValue(skill.PetId, out var pet) && pet.Star == skill.Star
            && pet.StarProgress == skill.Stage && Guardians(s).Any(g => g.PetId == skill.PetId && g.Slot == skill.Slot
                && (g.Core is { } mine ? GameData.Int(mine, "_iID") : 0) == (skill.Core is { } theirs ? GameData.Int(theirs, "_iID") : 0));
    }
    internal SkillWheelSlot? GuardianWheel(GameSession session) {
        // Uses the first guardian flagged IsPrimary whose kind is supported; null when there is
        // none.
        var skill = Guardians(session).FirstOrDefault(g => g.IsPrimary
            && g.Kind is not GuardianPetRules.Kind.Unsupported);
        return skill is null
            ? null
            : new() { SkillConfigId = skill.Id, Enable = true };
    }
    async Task PublishGuardianChangeAsync(GameSession session) {
        foreach (var observer in Changed) await observer(session);
    }
    /// <summary>
    /// Unix seconds from the injected clock, used for egg timing, activity windows and history.
    /// </summary>
    long Now => _clock.GetUtcNow().ToUnixTimeSeconds();
    /// <summary>
    /// Room config for the current incubation level; callers treat a missing row as no room.
    /// </summary>
    JsonElement? Room(DBPetInfo state) => _data.Row("PetIncubationRoomConfig", state.IncubationLv);
    /// <summary>
    /// A slot is unlocked when any room row at or below the current level lists it in _iUnlockSlot.
    /// For example, at level 3 with level 1 unlocking [1, 2] and level 3 unlocking [3], slots 1 to
    /// 3 are open. Slots at or below 0 never are.
    /// </summary>
    bool EggSlotOpen(DBPetInfo state, long slot) => slot > 0 && _data.Table("PetIncubationRoomConfig").Values.Any(r => GameData.Int(r, "_iLv") <= state.IncubationLv && Flat(r, "_iUnlockSlot").Contains(slot));
    /// <summary>
    /// Seconds left equal the current room's incubation time, minus elapsed time (floored at 0),
    /// minus accelerated time, floored at 0. For example, 3600 - 1000 - 600 = 2000. It uses the
    /// current room level, not the level at placement, and with no room row it returns
    /// long.MaxValue so the egg is never ready.
    /// </summary>
    internal long Remaining(DBPetInfo state, DBIncubateInfo egg) => Room(state) is not { } room ? long.MaxValue :
        Math.Max(0, GameData.Int(room, "_iIncubateTime") - Math.Max(0L, Now - egg.IncubateTime) - egg.AccTime);
    /// <summary>
    /// Eggs are stored per slot, then per round id.
    /// </summary>
    DBIncubateInfo? Egg(DBPetInfo state, long round, long slot) =>
        state.IncubationSlot.TryGetValue(slot, out var box) ? box.IncubateInfo.GetValueOrDefault(round) : null;
    /// <summary>
    /// A slot entry left with no eggs is removed, so IncubationSlot only holds slots that still
    /// have eggs.
    /// </summary>
    static void RemoveEgg(DBPetInfo state, long round, long slot) {
        if (!state.IncubationSlot.TryGetValue(slot, out var box)) return;
        box.IncubateInfo.Remove(round);
        if (box.IncubateInfo.Count == 0) state.IncubationSlot.Remove(slot);
    }
    /// <summary>
    /// Missing or non-numeric PublicParamConfig values fall back to the given default.
    /// </summary>
    long PetParam(string name, long fallback) => _data.Table("PublicParamConfig")
        .TryGetValue(name, out var row) ? (long)(GameData.Number(row) ?? fallback) : fallback;
    /// <summary>
    /// Every round action needs the incubation gate and a round config (82). Only placing an egg
    /// also needs the round's activity to be open (3902), so placed eggs can still be accelerated
    /// and collected after it closes.
    /// </summary>
    int RoundGate(GameSession s, long round, bool place = false) {
        var code = Gate(s, true);
        if (code != 0) return code;
        if (_data.Row("PetIncubationSlotConfig", round) is not { } cfg) return 82;
        if (place && !RoundOpen(s, cfg)) return 3902;
        return 0;
    }
    /// <summary>
    /// The activity must be in the session's activity list, not shielded, not in state "_close",
    /// and within [start, end) at the current time.
    /// </summary>
    bool RoundOpen(GameSession s, JsonElement round) {
        var now = Now;
        return s.NewActivities?.ActivityInfo.TryGetValue(
            GameData.Int(round, "_iActivity"), out var activity) == true &&
            !activity.IsShielded && activity.State != "_close" &&
            now >= activity.CurStartTime && now < activity.CurEndTime;
    }
    /// <summary>
    /// Levels the room once by hand, paying the current level's _kCost. When that cost is empty
    /// ChangedAsync moves no items, so StateChanged observers are called directly.
    /// </summary>
    public async Task RoomLevelAsync(GameSession s) {
        using var _ = await CharacterService.Lock(s);
        var code = Gate(s, true);
        var step = code == 0 ? RoomStep(s.Pets!) : null;
        if (code == 0 && step == null) code = 1875;
        if (code == 0) {
            var payment = step!.Value;
            if (!await ExchangeAsync(s, "room-level", payment.state, payment.cost))
                code = _character.ShortageOf(s, payment.cost);
            else {
                await ChangedAsync(s, payment.cost.Count > 0);
                if (payment.cost.Count == 0) foreach (var observe in _character.StateChanged) observe(s);
            }
        }
        await s.SendGameAsync(RoomLevelUp, new PetIncubationLvUpRes { Result = code });
    }
    (DBPetInfo state, List<(int id, long count)> cost)? RoomStep(DBPetInfo state) {
        if (Room(state) is not { } current || _data.Row("PetIncubationRoomConfig", state.IncubationLv + 1) == null ||
            state.IncubationExp < GameData.Int(current, "_iExp")) return null;
        var next = state.Clone();
        next.IncubationExp -= GameData.Int(current, "_iExp");
        next.IncubationLv++;
        return (next, Cost(current, "_kCost"));
    }
    /// <summary>
    /// Keeps levelling while a step is possible and its exchange commits. Each commit replaces
    /// s.Pets through its callback, so the next RoomStep sees the new level. It stops at the first
    /// step that cannot be paid, and the caller does the sync.
    /// </summary>
    async Task<bool> AutoRoomLevelAsync(GameSession s) {
        var levelled = false;
        while (RoomStep(s.Pets!) is { } payment && await ExchangeAsync(s, "room-level", payment.state, payment.cost))
            levelled = true;
        if (levelled) foreach (var observe in _character.StateChanged) observe(s);
        return levelled;
    }
    /// <summary>
    /// Places one egg. The round must be open, and the slot unlocked and empty for that round
    /// (1875). The reward is drawn now and stored in the egg, and the pity changes made by the draw
    /// are saved with the material payment in one exchange.
    /// </summary>
    public async Task GenerateAsync(GameSession s, PetGenEggReq req) {
        using var _ = await CharacterService.Lock(s);
        var code = RoundGate(s, req.RoundId, true);
        if (code == 0 && (!EggSlotOpen(s.Pets!, req.SlotId) || Egg(s.Pets!, req.RoundId, req.SlotId) != null)) code = 1875;
        if (code == 0 && _data.Row("PetIncubationSlotConfig", req.RoundId) is { } slot) {
            // The lottery is cloned so pity changes apply only if the exchange commits.
            var lottery = s.Lottery?.Clone();
            var drawn = Draw(s.Pets!, slot, lottery);
            var cost = Cost(slot, "_kMaterial");
            if (drawn == null || cost.Count == 0) { code = 28; }
            else {
                var next = s.Pets!.Clone();
                if (!next.IncubationSlot.TryGetValue(req.SlotId, out var box)) next.IncubationSlot[req.SlotId] = box = new() { SlotId = req.SlotId };
                box.IncubateInfo[req.RoundId] = drawn;
                if (!await ExchangeAsync(s, "generate-egg", next, cost, lottery: lottery)) {
                    code = _character.ShortageOf(s, cost);
                } else await ChangedAsync(s, true);
            }
        }
        await s.SendGameAsync(GenerateEgg, new PetGenEggRes { Result = code });
    }
    /// <summary>
    /// Chooses a draw pool by room level, index level - 1 clamped to the list, so pools [a, b, c]
    /// at level 5 use c. Pity tracking needs a lottery, a positive guaranteed count and a non-empty
    /// guaranteed banner. Its key is the draw's _iType for slot type 1, otherwise the pool id.
    /// </summary>
    DBIncubateInfo? Draw(DBPetInfo state, JsonElement slot, DBLotteryData? lottery) {
        var pools = Flat(slot, "_kDrawIds");
        if (pools.Length == 0) return null;
        var pool = pools[Math.Clamp(state.IncubationLv - 1, 0, pools.Length - 1)];
        if (_data.Row("DrawConfig", pool) is not { } draw) return null;
        var normal = Flat(draw, "_kSubBanner").ToHashSet();
        var guaranteed = Flat(draw, "_kGuaranteedBanner").ToHashSet();
        var must = GameData.Int(draw, "_iGuaranteedCnt");
        LotteryPityRecord? pity = null;
        if (lottery != null && must > 0 && guaranteed.Count > 0) {
            var key = checked((int)(GameData.Int(slot, "_iSlotType") == 1 ? GameData.Int(draw, "_iType") : pool));
            if (!lottery.PityRecords.TryGetValue(key, out pity)) lottery.PityRecords[key] = pity = new();
        }
        // Pity is active on the draw that would reach the guaranteed count; with must 10 and
        // PityCount 9 this draw is active. It then rolls guaranteed groups first and falls back to
        // the normal groups if none can be rolled.
        var active = pity != null && pity.PityCount + 1 >= must;
        var hit = Roll(active ? guaranteed : normal) ?? (active ? Roll(normal) : null);
        if (hit is not { } award) return null;
        if (pity != null) {
            // Any hit from a guaranteed group resets the pity count, whether or not pity was
            // active; other hits add one.
            var wanted = guaranteed.Contains(award.group);
            pity.TotalCount++;
            pity.PityCount = wanted ? 0 : pity.PityCount + 1;
            pity.MustCount = checked((int)must);
            if (active && wanted) pity.HitPityCount++;
        }
        // The egg records its placement time; Remaining counts from it.
        return new() { IncubateTime = Now, AwardType = award.type, AwardId = award.id, AwardCount = award.number };
    }
    (long group, int type, int id, int number)? Roll(IReadOnlySet<long> groups) {
        // Only rows with positive weight and at least one valid outcome take part, so a weight
        // never points at an empty row.
        var rows = _data.Table("DrawPoolConfig").Values.Where(r => groups.Contains(GameData.Int(r, "_iGroupID")) && GameData.Int(r, "_iWeight") > 0 && Outcomes(r).Count > 0).ToList();
        var total = rows.Sum(r => GameData.Int(r, "_iWeight"));
        if (total <= 0) return null;
        // Picks in [0, total) and subtracts weights until the value goes negative. For example,
        // weights 70 and 30 with pick 75 leave 5 after the first row and select the second row. An
        // outcome is then chosen uniformly from that row.
        var pick = Random.Shared.NextInt64(total);
        foreach (var row in rows) {
            pick -= GameData.Int(row, "_iWeight");
            if (pick < 0) { var out2 = Outcomes(row)[Random.Shared.Next(Outcomes(row).Count)];
                return (GameData.Int(row, "_iGroupID"), out2.type, out2.itemId, out2.count); }
        }
        return null;
    }
    /// <summary>
    /// Reads [type, id, count] triples from _kItem and keeps only those with positive count and an
    /// incubation result row. Type 1 (added as a pet on collect) also needs count 1, a base config
    /// and a star 1 stage 0 row. Type 2 needs an ItemConfig row, and other types are dropped.
    /// </summary>
    List<(int type, int itemId, int count)> Outcomes(JsonElement row) {
        var result = new List<(int, int, int)>();
        if (!row.TryGetProperty("_kItem", out var values) || values.ValueKind != JsonValueKind.Array) return result;
        foreach (var item in values.EnumerateArray()) {
            if (item.ValueKind != JsonValueKind.Array || item.GetArrayLength() != 3) continue;
            var type = (int)(GameData.Number(item[0]) ?? 0); var id = (int)(GameData.Number(item[1]) ?? 0); var count = (int)(GameData.Number(item[2]) ?? 0);
            if (count <= 0 || _data.Row("PetIncubationResultConfig", id) == null) continue;
            if (type == 1 && (count != 1 || _data.Row("PetBaseConfig", id) == null || !_stars.ContainsKey((id, 1, 0)))) continue;
            if (type != 1 && (type != 2 || _data.Row("ItemConfig", id) == null)) continue;
            result.Add((type, id, count));
        }
        return result;
    }
    /// <summary>
    /// Buys 300-second steps, rounded up, to finish an egg. Item 1250724 pays first and item 3
    /// covers the rest at 100 per step. For example, 1000 seconds left with one 1250724 owned costs
    /// that item plus 300 of item 3 and adds 1200 to AccTime. A ready egg costs nothing and returns
    /// 0.
    /// </summary>
    public async Task AccelerateAsync(GameSession s, PetEggAccReq req) {
        using var _ = await CharacterService.Lock(s);
        var code = RoundGate(s, req.RoundId);
        var egg = s.Pets == null ? null : Egg(s.Pets, req.RoundId, req.SlotId);
        if (code == 0 && egg == null) code = 1875;
        if (code == 0) {
            var remaining = Remaining(s.Pets!, egg!);
            if (remaining > 0) {
                var clicks = (remaining + 299) / 300;
                var free = Math.Min(clicks, _character.CountOf(s, 1250724));
                var cost = new List<(int, long)>();
                if (free > 0) cost.Add((1250724, free));
                if (clicks > free) cost.Add((3, checked((clicks - free) * 100)));
                var next = s.Pets!.Clone();
                Egg(next, req.RoundId, req.SlotId)!.AccTime += clicks * 300;
                if (!await ExchangeAsync(s, "accelerate-egg", next, cost)) {
                    code = _character.ShortageOf(s, cost);
                } else await ChangedAsync(s, true);
            }
        }
        await s.SendGameAsync(AccelerateEgg, new PetEggAccRes { Result = code });
    }
    /// <summary>
    /// Collects ready eggs from 1 to 5 distinct slots of one round in a single exchange. Any slot
    /// that is locked, empty or not yet ready fails the whole request (1875).
    /// </summary>
    public async Task CollectAsync(GameSession s, PetEggRewardReq req) {
        using var _ = await CharacterService.Lock(s);
        var code = RoundGate(s, req.RoundId);
        if (code == 0 && (req.SlotIds.Count == 0 || req.SlotIds.Count > 5 || req.SlotIds.Distinct().Count() != req.SlotIds.Count)) {
            code = 82;
        }
        if (code == 0 && req.SlotIds.Any(slot => !EggSlotOpen(s.Pets!, slot) || Egg(s.Pets!, req.RoundId, slot) is not { } e || Remaining(s.Pets!, e) > 0)) code = 1875;
        var reply = new PetEggRewardRes();
        if (code == 0) {
            var next = s.Pets!.Clone();
            var goods = new List<(int, int)>();
            foreach (var slot in req.SlotIds) {
                var egg = Egg(next, req.RoundId, slot)!;
                // checked casts make out-of-range stored reward values throw instead of wrapping.
                var itemId = checked((int)egg.AwardId); var count = checked((int)egg.AwardCount);
                if (count <= 0 || _data.Row("PetIncubationResultConfig", itemId) is not { } result) {
                    code = 1867; break; }
                var item = new PetEggRewardItem { ItemId = itemId, Count = count };
                // A pet reward not yet owned adds the pet. An owned pet is instead converted to
                // its _kDecompose item, which must be exactly [item, count] with count in int
                // range and the item in ItemConfig.
                if (egg.AwardType == 1 && count == 1 && _data.Row("PetBaseConfig", itemId) is { } basePet && _stars.ContainsKey((itemId, 1, 0))) {
                    if (next.ListPet.ContainsKey(itemId)) {
                        var decompose = Flat(basePet, "_kDecompose");
                        if (decompose is not [var broken, > 0 and <= int.MaxValue] ||
                            _data.Row("ItemConfig", broken) is null) {
                            code = 1867; break;
                        }
                        goods.Add(((int)broken, (int)decompose[1]));
                        reply.BrokenItems.Add(new PetEggRewardItem { ItemId = itemId, Count = decompose[1] });
                    } else {
                        next.ListPet[itemId] = NewPet(itemId);
                        reply.PetItems.Add(item);
                    }
                } else if (egg.AwardType == 2 && _data.Row("ItemConfig", itemId) is { }) {
                    goods.Add((itemId, count));
                    reply.NormalItems.Add(item);
                } else { code = 1867; break; }
                // Each collected egg leaves its slot, raises the incubation count, adds its
                // result's _iExp to room exp and appends a history entry.
                RemoveEgg(next, req.RoundId, slot);
                next.IncubationCount++;
                next.IncubationExp += GameData.Int(result, "_iExp");
                next.IncubationHistory.Add(new DBIncubateHistory { RoundId = req.RoundId, ItemId = itemId, Type = egg.AwardType, Time = Now });
            }
            if (code == 0 && !await ExchangeAsync(s, "egg-reward", next, [], goods)) code = 151;
            if (code == 0) {
                // Room exp gained here can level the room right after the reward commits.
                await AutoRoomLevelAsync(s);
                await ChangedAsync(s, true);
            }
        }
        // On failure the reply is reset, so no partially built reward list reaches the client.
        if (code != 0) reply = new();
        reply.Result = code;
        await s.SendGameAsync(EggReward, reply);
    }
    /// <summary>
    /// Fills and finishes every unlocked slot 1 to 5 for one round in one exchange. This needs room
    /// level of at least UnlockFastIncubationLv (default 2). Empty slots get a fresh draw and pay
    /// material; every egg pays accelerator items for its remaining time, then is collected as in
    /// CollectAsync.
    /// </summary>
    public async Task FastAsync(GameSession s, FastIncubateReq req) {
        using var _ = await CharacterService.Lock(s);
        var code = RoundGate(s, req.RoundId, true);
        if (code == 0 && s.Pets!.IncubationLv < PetParam("UnlockFastIncubationLv", 2L)) code = 1875;
        var slot = code == 0 ? _data.Row("PetIncubationSlotConfig", req.RoundId) : null;
        var next = s.Pets?.Clone();
        var lottery = s.Lottery?.Clone();
        var cost = new Dictionary<int, long>();
        var goods = new List<(int, int)>();
        var reply = new FastIncubateRes();
        var drawn = new List<(long slot, DBIncubateInfo egg)>();
        var placed = 0;
        if (code == 0) {
            for (long id = 1; id <= 5; id++) {
                if (next == null || !EggSlotOpen(next, id)) continue;
                var egg = Egg(next, req.RoundId, id);
                long remaining;
                if (egg == null) {
                    egg = Draw(next, slot!.Value, lottery);
                    if (egg == null) { code = 1867; break; }
                    drawn.Add((id, egg));
                    foreach (var (material, amount) in Cost(slot!.Value, "_kMaterial"))
                        cost[material] = checked(cost.GetValueOrDefault(material) + amount);
                    // A newly drawn egg needs the full incubation time of the current room.
                    remaining = Math.Max(0, GameData.Int(Room(next)!.Value, "_iIncubateTime"));
                } else remaining = Remaining(next, egg);
                var clicks = PetParam("PetIncubationAccelerate", 300);
                if (clicks <= 0) { code = 1867; break; }
                // Steps round up; with step 300, a new egg needing 3600 seconds costs 12
                // accelerators, and a ready egg costs none.
                var extra = (remaining + clicks - 1) / clicks;
                if (extra > 0) {
                    var accelerator = checked((int)PetParam("PetIncubationAccelerateItemId", 1250724));
                    cost[accelerator] = checked(cost.GetValueOrDefault(accelerator) + extra);
                }
                placed++;
                var itemId = checked((int)egg.AwardId);
                var count = checked((int)egg.AwardCount);
                if (count <= 0 || _data.Row("PetIncubationResultConfig", itemId) is not { } result) { code = 1867; break; }
                var item = new PetEggRewardItem { ItemId = itemId, Count = count };
                if (egg.AwardType == 1 && count == 1 && _data.Row("PetBaseConfig", itemId) is { } basePet && _stars.ContainsKey((itemId, 1, 0))) {
                    if (next!.ListPet.ContainsKey(itemId)) {
                        var decompose = Flat(basePet, "_kDecompose");
                        if (decompose is not [var broken, > 0 and <= int.MaxValue] || _data.Row("ItemConfig", broken) is null) { code = 1867; break; }
                        goods.Add(((int)broken, (int)decompose[1]));
                        reply.BrokenItems.Add(new PetEggRewardItem { ItemId = itemId, Count = decompose[1] });
                    } else {
                        next.ListPet[itemId] = NewPet(itemId);
                        reply.PetItems.Add(item);
                    }
                } else if (egg.AwardType == 2 && _data.Row("ItemConfig", itemId) is { }) {
                    goods.Add((itemId, count)); reply.NormalItems.Add(item);
                } else { code = 1867; break; }
                RemoveEgg(next, req.RoundId, id);
                next.IncubationCount++;
                next.IncubationExp += GameData.Int(result, "_iExp");
                next.IncubationHistory.Add(new DBIncubateHistory { RoundId = req.RoundId, ItemId = itemId, Type = egg.AwardType, Time = Now });
            }
            // A round with no unlocked slot fails with 1875.
            if (placed == 0) code = 1875;
        }
        if (code == 0 && !await ExchangeAsync(s, "fast-egg", next!,
            [.. cost.Select(x => (x.Key, x.Value))], goods, lottery)) code = _character.ShortageOf(s, [.. cost.Select(x => (x.Key, x.Value))]);
        else if (code == 0) {
            // First shows the client the newly drawn eggs in their slots, then levels the room and
            // sends the final state with them collected.
            await SyncPlacedAsync(s, req.RoundId, drawn);
            await AutoRoomLevelAsync(s);
            await ChangedAsync(s, true);
        }
        if (code != 0) reply = new();
        reply.Result = code; await s.SendGameAsync(FastEgg, reply);
    }
    /// <summary>
    /// Sends a state with the given eggs copied back into their slots; it is never stored.
    /// </summary>
    static async Task SyncPlacedAsync(GameSession s, long round, List<(long slot, DBIncubateInfo egg)> drawn) {
        if (drawn.Count == 0) return;
        var next = s.Pets!.Clone();
        foreach (var (slot, egg) in drawn) {
            if (!next.IncubationSlot.TryGetValue(slot, out var box)) next.IncubationSlot[slot] = box = new() { SlotId = slot };
            box.IncubateInfo[round] = egg.Clone();
        }
        await CharacterService.SyncAsync(s, PetSync, next);
    }
    /// <summary>
    /// A non-null skip (only 0 or 1) sets SkipAnim. A null skip means the room screen was opened,
    /// so it records the current room level as OnOpenUIRoomLv and tries automatic levelling. The
    /// reply type follows the same split.
    /// </summary>
    public async Task PreferenceAsync(GameSession s, long? skip) {
        using var _ = await CharacterService.Lock(s);
        var code = Gate(s, true);
        if (code == 0 && skip is < 0 or > 1) code = 82;
        if (code == 0) {
            var next = s.Pets!.Clone();
            if (skip is { } value) next.SkipAnim = value == 1;
            else next.OnOpenUIRoomLv = next.IncubationLv;
            await SaveAsync(s, next);
            var placed = skip == null && await AutoRoomLevelAsync(s);
            // Items and stats are refreshed only when levelling happened; otherwise a plain sync
            // is enough.
            if (placed) await ChangedAsync(s, true);
            else await SyncAsync(s);
        }
        if (skip != null) await s.SendGameAsync(SetSkipAnim, new PetSetSkipAnimRes { Result = code });
        else await s.SendGameAsync(OpenRoom, new NullArg());
    }
    /// <summary>
    /// Replies to the three listed ids with the gate failure code, or 28 when the gate passes;
    /// other ids get no reply.
    /// </summary>
    public async Task UnsupportedAsync(GameSession s, uint id, int petId = 0) {
        using var _ = await CharacterService.Lock(s);
        var code = Gate(s);
        if (code == 0) code = 28;
        switch (id) {
            case 33305: await s.SendGameAsync(id, new PetBrokenDecomposeResp { Result = code }); break;
            case 33307: await s.SendGameAsync(id, new LotteryResp { Result = code }); break;
            case Break: await s.SendGameAsync(id, new PetBreakRes { Result = code }); break;
        }
    }
    /// <summary>
    /// Stages a lottery pet in the given state. A new pet is added and returns true with no broken
    /// item. An owned pet returns its _kDecompose item, which must be exactly [item, count] with
    /// both in (0, int.MaxValue], for the caller to grant. Invalid config returns false.
    /// </summary>
    internal bool TryStageLotteryPet(DBPetInfo next, int petId, out (int storedPieceId, int storedPieceCount)? broken) {
        broken = null;
        if (_data.Row("PetBaseConfig", petId) is not { } pet || !_stars.ContainsKey((petId, 1, 0)))
            return false;
        if (!next.ListPet.ContainsKey(petId)) {
            next.ListPet[petId] = NewPet(petId);
            return true;
        }
        var decompose = Flat(pet, "_kDecompose");
        if (decompose is not [var item and > 0 and <= int.MaxValue, > 0 and <= int.MaxValue] ||
            _data.Row("ItemConfig", item) is null) return false;
        broken = ((int)item, (int)decompose[1]);
        return true;
    }
    /// <summary>
    /// Lets the lottery flow recompute plan power on its staged state before storing it.
    /// </summary>
    internal void FinalizeLotteryPets(DBPetInfo next) => UpdatePower(next);
    internal Task SyncLotteryPetsAsync(GameSession session) => SyncAsync(session);
    /// <summary>
    /// Builds the lottery economy entry: the ticket spent, the broken-item goods, a summary of each
    /// outcome, and digests of both the pet state and lottery blobs.
    /// </summary>
    internal EconomyMutation LotteryEconomy(GameSession session, int pool,
        int ticket, int count, DBPetInfo next, byte[] lottery,
        IReadOnlyList<(int storedPieceId, int storedPieceCount)> goods,
        IReadOnlyList<LotteryItemData> outcomes) => _character.FamilyEconomy(session,
            "cd13b/pet-lottery", [(ticket, count)], goods, new
            {
                pool,
                coupon = ticket,
                extraction = count,
                outcomes = outcomes.Select(x => new
                {
                    itemId = x.ItemId,
                    count = x.ItemCount,
                    pet = x.IsPet,
                    broken = x.IsBroken,
                }).ToArray(),
                petState = Convert.ToHexString(SHA256.HashData(next.ToByteArray())),
                lottery = Convert.ToHexString(SHA256.HashData(lottery)),
            });
    /// <summary>
    /// Room exp gained is the sum of each effect's second value times the use count; for example,
    /// one effect [603, 50] used 4 times gives 200. A total of 0 or less fails with 151 and a
    /// failed commit with 154. After the item is consumed the room may auto-level.
    /// </summary>
    async Task<int> UseRoomExpItemAsync(ItemActionUse use) {
        var s = use.Session;
        var gate = Gate(s, true);
        if (gate != 0) return gate;
        var multiplier = use.Effects.Sum(e => e.Length > 1 ? e[1] : 0L) * use.Count;
        if (multiplier <= 0) return 151;
        var next = s.Pets!.Clone();
        next.IncubationExp = checked(next.IncubationExp + multiplier);
        UpdatePower(next);
        var saved = next.ToByteArray();
        var stored = await _character.CommitItemActionAsync(
            use,
            tx => tx.RoleBlob(s.Role.Id, "pets", saved),
            () => s.Pets = next,
            new { exp = multiplier, petState = Convert.ToHexString(SHA256.HashData(saved)) },
            "cd13b/pet-room-exp");
        if (!stored) return 154;
        await AutoRoomLevelAsync(s);
        await SyncAsync(s);
        return 0;
    }
    /// <summary>
    /// Returns null to let other handlers process any item whose single use effect is not [204, x,
    /// candidates...]. The request must carry exactly one self-choose parameter naming one (index,
    /// pet) pair, and the index must point into the candidate list at that pet. For example,
    /// candidates [11, 12, 13] accept {1: 12} but reject {1: 13} with 82.
    /// </summary>
    async Task<int?> TryUseSelfChooseAsync(
        GameSession s,
        ItemUseReq req,
        InvItem item,
        JsonElement row,
        int count) {
        if (!row.TryGetProperty("_iUseEffect", out var effects) ||
            effects.ValueKind != JsonValueKind.Array || effects.GetArrayLength() != 1 ||
            effects[0].ValueKind != JsonValueKind.Array || effects[0].GetArrayLength() < 3 ||
            GameData.Number(effects[0][0]) != SelfChoosePetAction)
            return null;
        // Candidates start at the third effect value; the first is the action id and the second is
        // not used here.
        int[] legal = [..effects[0].EnumerateArray().Skip(2).Select(v=>(int)(GameData.Number(v)??0))];
        var choice = req.ItemParam.Count==1 &&
            req.ItemParam[0].VarCase==ItemUseParamInfo.VarOneofCase.SelfChoosePet
            ? req.ItemParam[0].SelfChoosePet.ChoosePet : null;
        if (s.Pets == null) return 28;
        if (count != 1 || choice==null || choice.Count!=1) return 82;
        var (slot, petId) = choice.Single();
        if (slot<0 || slot>=legal.Length || legal[slot]!=petId) return 82;
        if (_data.Row("PetBaseConfig",petId) is not {} pet || !_stars.ContainsKey((petId,1,0))) return 1867;
        var next = s.Pets.Clone(); var goods=new List<(int,int)>();
        // An owned pet yields its _kDecompose item instead, as in egg collection.
        if (!next.ListPet.ContainsKey(petId)) next.ListPet[petId]=NewPet(petId);
        else {
            var decompose=Flat(pet,"_kDecompose");
            if (decompose is not [var broken,> 0 and <=int.MaxValue] ||
                _data.Row("ItemConfig",broken) is null) return 1867;
            goods.Add(((int)broken,(int)decompose[1]));
        }
        UpdatePower(next);
        var saved=next.ToByteArray();
        // Consumes exactly one of the used item by its guid in the same exchange that stores the
        // pet state.
        var stored=await _character.ExchangeLockedAsync(s,[],goods,
            new Dictionary<long,int>{[item.Guid]=1},false,true,
            tx=> {
                tx.RoleBlob(s.Role.Id,"pets",saved);
                tx.WithEconomy(_character.FamilyEconomy(s,"cd13b/pet-self-choose",
                    [(item.Entry,1)],goods,new {item=item.Entry,pet=petId,broken=goods.Count>0,
                        petState=Convert.ToHexString(SHA256.HashData(saved))}));
            },committed:()=> s.Pets=next);
        if (stored==null) return 154;
        // The choice notification goes out before the state sync.
        await s.SendGameAsync(SelfChoose,new PetChooseNtf{PetId=petId});
        await ChangedAsync(s,true);
        return 0;
    }
}
