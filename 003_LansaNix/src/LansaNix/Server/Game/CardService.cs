/*
 * Handles equipment card sockets and the card library for a game session. LoginAsync loads the
 * stored library and the five socket plans, seeds both from the session's items, then persists
 * them and pushes them to the client. InsertAsync, RemoveAsync and TransferAsync share one
 * pattern. Each takes the session lock and turns the request into a numeric result code. On
 * success it changes cloned copies of the items and plans, rebuilds the current plan from the
 * staged items, and hands both to CommitCardStateAsync. It then resyncs stats and plans and raises
 * SocketsChanged. A socketed card is an item with a negative Grid, which CharacterService encodes
 * from and decodes into an equipment grid and socket number, while Grid 0 is the bag.
 */
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using MessagePack;
using LansaNix.Server.Accounts;

namespace LansaNix.Server.Game;

public sealed partial class CardService
{
    /// <summary>
    /// Message ids passed to SyncAsync and SendGameAsync for the plan sync, the library sync and
    /// the socket replies.
    /// </summary>
    public const uint StorageHoleSync = 5026;
    public const uint LibrarySync = 5057;
    public const uint SlotInsert = 31406;
    public const uint SlotRemove = 31407;
    public const uint SlotTransfer = 31408;
    public const uint LibraryCardUnlock = 82404;
    public const uint LibrarySwitchTheme = 82405;
    public const uint SwitchPlan = 31411;
    public const uint ChangePlanName = 31412;
    public const uint LevelUp = 31461;
    public const uint StarUp = 31462;
    public const uint Revert = 31463;
    public const uint Treasured = 31469;
    /// <summary>
    /// Number of socket plans NewPlans creates, keyed 1 to 5.
    /// </summary>
    const int PlanCount = 5;
    const int NameMax = 8;
    readonly Data.GameData _data;
    readonly CharacterService _character;
    readonly FunctionService _functions;
    readonly RoleStore _roles;
    readonly SeasonService _season;
    readonly TimeProvider _clock;
    readonly ILogger<CardService> _log;
    readonly GameLoop _loop;
    HashSet<int> _collectionCards;
    const int CollectorQuality = 4;
    /// <summary>
    /// Item action id under which the constructor registers UseLibraryPageItemAsync with the
    /// character service.
    /// </summary>
    internal const int GainLibraryPageAction = 207;
    public const uint LibraryMonsterUnlock = 82407;
    const int MonsterLibraryFunction = 6001;
    internal Func<GameSession, Ownership.OwnerContext, Task<bool>> RequiredCollectionRefresh { get; set; }
    /// <summary>
    /// Maps an item's _iCardPart value to the equipment grids its card may occupy. Part 6 is the
    /// only one with two grids (6 or 7). Any unlisted part, including the 0 that Part returns for
    /// an unknown item, fits nowhere.
    /// </summary>
    static int[] GridsFor(long part) => part switch
    {
        1 => [1],
        2 => [2],
        3 => [3],
        4 => [4],
        5 => [5],
        6 => [6, 7],
        7 => [8],
        8 => [9],
        9 => [10],
        _ => [],
    };

    /// <summary>
    /// Handler lists; SocketsChanged is raised through NotifySocketsChangedAsync after each
    /// successful insert, remove or transfer.
    /// </summary>
    public List<Func<GameSession, Task>> CollectionChanged { get; } = [];
    public List<Func<GameSession, Task>> SocketsChanged { get; } = [];
    public CardService(Data.GameData data, CharacterService character, FunctionService functions, ItemStore items, RoleStore roles, SeasonService season, TimeProvider clock, ILogger<CardService> log, GameLoop loop)
    {
        _data = data;
        _character = character;
        _functions = functions;
        _roles = roles;
        _season = season;
        _clock = clock;
        _log = log;
        _loop = loop;
        // Subscribes to item gains, supplies the first-card-sight hook and registers the library
        // page item action on the character service.
        character.ItemGained.Add(OnItemGained);
        character.StageFirstCardSight = StageFirstCardSight;
        character.RegisterItemAction(GainLibraryPageAction, UseLibraryPageItemAsync);
    }

    public async Task LoginAsync(GameSession session)
    {
        var blob = _roles.LoadLibrary(session.Role.Id);
        // A role with no stored library starts with an empty one. Each item is then passed to
        // Observe, and the library is saved only when at least one observation reported a change.
        session.Library = blob is null ? new() : Romsg.DBLibraryInfo.Parser.ParseFrom(blob);
        var seeded = false;
        foreach (var item in session.Items)
            seeded |= Observe(session.Library, item);
        if (seeded)
            SaveLibrary(session);
        session.CardLibraryReadyAttachment = session.Attachment;
        var plans = _roles.LoadCardPlans(session.Role.Id);
        // Missing plans are created fresh, and a stored current plan number that has no entry
        // falls back to plan 1.
        session.CardPlans = plans is null ? NewPlans(session) : Romsg.DBStorageHoleInfo.Parser.ParseFrom(plans);
        if (!session.CardPlans.StoragePlans.ContainsKey(session.CardPlans.CurrentPlan))
            session.CardPlans.CurrentPlan = 1;
        // SyncPlans both persists and pushes the plans, so they are rewritten on every login even
        // when unchanged.
        await SyncPlans(session);
        // The library push is skipped when it holds no cards, monsters or pages, and a clone is
        // sent so the message is a separate object from session.Library.
        if (session.Library.Cards.Count > 0 || session.Library.Monsters.Count > 0 || session.Library.Pages.Count > 0)
            await CharacterService.SyncAsync(session, LibrarySync, session.Library.Clone());
        QueueCollection(session);
    }

    static Romsg.DBStorageHoleInfo NewPlans(GameSession session)
    {
        // Plan 1 is current, and plans 2 to 5 each get a placeholder of grid 1, socket 1 with an
        // empty slot record. Plan 1 is filled from socketed items (Grid < 0) when any exist, and
        // otherwise it has no grids.
        var plans = new Romsg.DBStorageHoleInfo { CurrentPlan = 1, Inited = true };
        for (var i = 1; i <= PlanCount; i++)
        {
            var plan = new Romsg.DBStoragePlanInfo { PlanName = $"Plan {i}" };
            if (i != plans.CurrentPlan)
            {
                plan.CardInfo[1] = new() { CardSlotInfo = { [1] = new() } };
            }
            plans.StoragePlans[i] = plan;
        }
        if (session.Items.Any(i => i.Grid < 0))
            CaptureActive(session, plans);
        return plans;
    }

    /// <summary>
    /// Snapshot of a socketed card as stored in a plan. The star level comes from attribute 502 and
    /// the treasured flag from attribute 530, each 0 when the card has no attributes or lacks the
    /// key.
    /// </summary>
    static Romsg.DBSlotItemInfo Selection(InvItem card) => new()
    {
        ItemId = card.Entry,
        StarLevel = card.Attrs?.GetValueOrDefault(502) ?? 0,
        Treasured = card.Attrs?.GetValueOrDefault(530) ?? 0,
        ItemBindInfo = new() { ItemBindType = (Romsg.ItemBindType)card.BindType, ExpireTimeStamp = card.BindExpire },
    };


    /// <summary>
    /// Rebuilds only the current plan from every item with a negative Grid, decoding each into grid
    /// and socket, and assumes CurrentPlan has an entry in StoragePlans. An empty result still gets
    /// the grid 1, socket 1 placeholder, matching NewPlans.
    /// </summary>
    static void CaptureActive(GameSession session, Romsg.DBStorageHoleInfo info)
    {
        var storage = info.StoragePlans[info.CurrentPlan];
        storage.CardInfo.Clear();
        foreach (var card in session.Items.Where(i => i.Grid < 0))
        {
            var (grid, socket) = CharacterService.CardSocket(card);
            if (!storage.CardInfo.TryGetValue(grid, out var pair))
                storage.CardInfo[grid] = pair = new();
            pair.CardSlotInfo[socket] = Selection(card);
        }
        if (storage.CardInfo.Count == 0)
            storage.CardInfo[1] = new() { CardSlotInfo = { [1] = new() } };
    }

    /// <summary>
    /// Saves the session's plans to the role store, then sends a clone with StorageHoleSync.
    /// </summary>
    async Task SyncPlans(GameSession session)
    {
        var info = session.CardPlans;
        _roles.SaveCardPlans(session.Role.Id, info.ToByteArray());
        await CharacterService.SyncAsync(session, StorageHoleSync, info.Clone());
    }

    public async Task InsertAsync(GameSession session, Romsg.EquipmentCardInsertReq req)
    {
        using var _ = await CharacterService.Lock(session);
        var grid = req.EquipPos;
        var socket = req.SlotIndex;
        // Only a card in the bag (Grid 0) can be inserted, so a socketed card with the same guid
        // is not found.
        var card = session.Items.FirstOrDefault(i => i.Guid == req.CardGuid && i.Grid == 0);
        // Checks run in order and the first failure wins: 150 no such bag item, 82 not a card,
        // 1806 socket outside 1 to 4 or 654 grid not socketable, 654 card part not fitting the
        // grid, then socket closed or its condition unmet. Last come the insert rules, checked
        // against all other socketed cards, where 0 means success.
        var result = card is null ? 150
            : _character.IsCard(card.Entry) is false ? 82
            : AddressError(grid, socket) is { } addressError ? addressError
            : CardFitsGrid(session, card.Entry, grid) is false ? 654
            : SocketError(session, grid, socket) is { } socketError ? socketError
            : InsertRuleError(card.Entry, SocketedExcept(session.Items, (grid, socket)));
        _log.LogInformation("{Name} inserts card {Card} into {Grid}/{Socket}: {Result}", session.Role.Name, card?.Entry, grid, socket, result);
        if (result != 0)
        {
            await session.SendGameAsync(SlotInsert, new Romsg.EquipmentCardInsertResp
            {
                Result = result, EquipPos = req.EquipPos, CardGuid = req.CardGuid, SlotIndex = socket,
            });
            return;
        }
        // All changes are made on clones, so a failure before the commit leaves the session's
        // items and plans as they were.
        var staged = session.Items.Select(i => i.Clone()).ToList();
        var plans = session.CardPlans.Clone();
        // A card already in the target socket goes back to the bag first. StageTakeOne then takes
        // one card from the chosen stack, and that card receives the socket's encoded grid.
        var occupant = staged.FirstOrDefault(i => i.Grid == CharacterService.CardGrid(grid, socket));
        if (occupant is not null)
            StageToBag(staged, occupant);
        var inserted = StageTakeOne(staged, staged.Single(i => i.Guid == card!.Guid));
        inserted.Grid = CharacterService.CardGrid(grid, socket);
        // CaptureActive reads session.Items, so the staged list is swapped in only for that call,
        // and the finally block restores the live list even if it throws.
        var live = session.Items;
        session.Items = staged;
        try { CaptureActive(session, plans); }
        finally { session.Items = live; }
        await CommitCardStateAsync(session, staged, plans, "cd13a/card-insert", new { Card = card!.Entry, Grid = grid, Socket = socket });
        await _character.ItemsChangedAsync(session, stats: true);
        await CharacterService.SyncAsync(session, StorageHoleSync, plans.Clone());
        // The reply's card is read from session.Items after the commit, not from the staged list.
        var current = session.Items.Single(i => i.Guid == inserted.Guid);
        await session.SendGameAsync(SlotInsert, new Romsg.EquipmentCardInsertResp
        {
            Result = 0, EquipPos = req.EquipPos, CardGuid = current.Guid, SlotIndex = socket, CardInfo = _character.ItemInfoOf(current),
        });
        await NotifySocketsChangedAsync(session);
    }

    public async Task RemoveAsync(GameSession session, Romsg.EquipmentCardRemoveReq req)
    {
        using var _ = await CharacterService.Lock(session);
        var grid = (int)req.EquipPos;
        var socket = req.SlotIndex;
        // An invalid address or an empty socket gets an error reply: the address error if there is
        // one, else 1810.
        var card = ValidSocket(grid, socket) ? Socketed(session, grid, socket) : null;
        if (card is null)
        {
            var addressError = AddressError(grid, socket);
            await session.SendGameAsync(SlotRemove, new Romsg.EquipmentCardRemoveResp
            { Result = addressError ?? 1810, EquipPos = req.EquipPos, SlotIndex = socket });
            return;
        }
        var cardGuid = card.Guid;
        var staged = session.Items.Select(i => i.Clone()).ToList();
        var plans = session.CardPlans.Clone();
        // StageToBag returns the bag item the card became, and that item's guid is what the reply
        // carries.
        var back = StageToBag(staged, staged.Single(i => i.Guid == card.Guid));
        var live = session.Items;
        session.Items = staged;
        try { CaptureActive(session, plans); }
        finally { session.Items = live; }
        await CommitCardStateAsync(session, staged, plans, "cd13a/card-remove", new { Card = card.Entry, Grid = grid, Socket = socket });
        await _character.ItemsChangedAsync(session, stats: true);
        await CharacterService.SyncAsync(session, StorageHoleSync, plans.Clone());
        await session.SendGameAsync(SlotRemove, new Romsg.EquipmentCardRemoveResp
        {
            Result = 0, EquipPos = req.EquipPos, SlotIndex = socket, CardGuid = back.Guid,
        });
        _log.LogInformation("{Name} removes card {Card} from {Grid}/{Socket}", session.Role.Name, cardGuid, grid, socket);
        await NotifySocketsChangedAsync(session);
    }


    public async Task TransferAsync(GameSession session, Romsg.EquipmentCardTransferReq req)
    {
        using var _ = await CharacterService.Lock(session);
        var srcGrid = (int)req.SrcEquipPos;
        var dstGrid = (int)req.DestEquipPos;
        var src = ValidSocket(srcGrid, req.SrcEquipSlot) ? Socketed(session, srcGrid, req.SrcEquipSlot) : null;
        var dst = ValidSocket(dstGrid, req.DestEquipSlot) ? Socketed(session, dstGrid, req.DestEquipSlot) : null;
        // Order of checks: the source must be socketed (address error or 1810), the source card
        // must fit the destination grid, the destination socket must be open, and an occupying
        // destination card must fit the source grid. Insert rules are then checked for the source
        // card against the other socketed cards plus the destination card, and for the destination
        // card against the others plus the source card. Both rule checks leave out the two
        // addresses involved.
        var error = src is null ? AddressError(srcGrid, req.SrcEquipSlot) is { } addressError ? addressError : 1810
            : CardFitsGrid(session, src.Entry, dstGrid) is false ? 654
            : SocketError(session, dstGrid, req.DestEquipSlot) is { } socketError ? socketError
            : dst is not null && CardFitsGrid(session, dst.Entry, srcGrid) is false ? 654
            : InsertRuleError(
                src.Entry,
                SocketedExcept(session.Items, (srcGrid, req.SrcEquipSlot), (dstGrid, req.DestEquipSlot)).Concat(dst is null ? [] : [dst.Entry])) is var insertError && insertError != 0 ? insertError
            : dst is null ? 0 : InsertRuleError(dst.Entry, SocketedExcept(session.Items, (srcGrid, req.SrcEquipSlot), (dstGrid, req.DestEquipSlot)).Append(src.Entry));
        var resp = new Romsg.EquipmentCardTransferResp
        {
            Result = error, SrcEquipPos = req.SrcEquipPos, SrcEquipSlot = req.SrcEquipSlot,
            DestEquipPos = req.DestEquipPos, DestEquipSlot = req.DestEquipSlot,
        };
        if (error == 0)
        {
            var staged = session.Items.Select(i => i.Clone()).ToList();
            var stagedSrc = staged.Single(i => i.Guid == src!.Guid);
            var stagedDst = dst is null ? null : staged.Single(i => i.Guid == dst.Guid);
            // The two cards swap encoded grids, and with no destination card the source simply
            // moves.
            stagedSrc.Grid = CharacterService.CardGrid(dstGrid, req.DestEquipSlot);
            if (stagedDst is not null) stagedDst.Grid = CharacterService.CardGrid(srcGrid, req.SrcEquipSlot);
            var plans = session.CardPlans.Clone();
            var live = session.Items;
            session.Items = staged;
            try { CaptureActive(session, plans); }
            finally { session.Items = live; }
            await CommitCardStateAsync(session, staged, plans, "cd13a/card-transfer", new
            {
                Source = src!.Entry, Destination = dst?.Entry, SourceGrid = srcGrid, SourceSocket = req.SrcEquipSlot,
                DestinationGrid = dstGrid, DestinationSocket = req.DestEquipSlot,
            });
            // Card infos are filled only on success, but the reply is sent either way with the
            // request's addresses and the result.
            if (stagedDst is not null) resp.SrcCardInfo = _character.ItemInfoOf(session.Items.Single(i => i.Guid == stagedDst.Guid));
            resp.DestCardInfo = _character.ItemInfoOf(session.Items.Single(i => i.Guid == stagedSrc.Guid));
            await _character.ItemsChangedAsync(session, stats: true);
            await CharacterService.SyncAsync(session, StorageHoleSync, plans.Clone());
        }
        await session.SendGameAsync(SlotTransfer, resp);
        if (error == 0)
            await NotifySocketsChangedAsync(session);
    }

    InvItem Socketed(GameSession session, int grid, int socket) =>
        session.Items.FirstOrDefault(i => i.Grid == CharacterService.CardGrid(grid, socket));
    /// <summary>
    /// A grid is socketable only if EquipGridConfig has a row for it whose _iGridCategory is 1 or
    /// 3.
    /// </summary>
    System.Text.Json.JsonElement? GridRow(int grid) => _data.Row("EquipGridConfig", grid) is { } row && Data.GameData.Int(row, "_iGridCategory") is 1 or 3 ? row : null;
    bool ValidSocket(int grid, int socket) => socket is >= 1 and <= 4 && GridRow(grid) is not null;
    /// <summary>
    /// Null when the address is usable. A socket number outside 1 to 4 gives 1806, checked first,
    /// and otherwise a grid with no socketable row gives 654.
    /// </summary>
    int? AddressError(int grid, int socket) => socket is < 1 or > 4 ? 1806 : ValidSocket(grid, socket) ? null : 654;
    int? SocketError(GameSession session, int grid, int socket)
    {
        if (AddressError(grid, socket) is { } addressError) return addressError;
        if (GridRow(grid) is not { } row) return 654;
        // The row's _kSocketOpen1 to _kSocketOpen4 field for the socket must hold a positive
        // number, else the socket is closed (1811). That number is then passed to the function
        // service as a condition.
        if (!row.TryGetProperty($"_kSocketOpen{socket}", out var expression) || Data.GameData.Number(expression) is not { } number || number <= 0)
            return 1811;
        // Grids 1 and 2 also need an item equipped at that grid, else 654.
        if (grid is 1 or 2 && session.Items.All(i => i.Grid != grid)) return 654;
        return _functions.ConditionMet(session, (long)number) ? null : 1811;
    }
    long Part(int entry) => _data.Row("ItemConfig", entry) is { } row ? Data.GameData.Int(row, "_iCardPart") : 0;
    /// <summary>
    /// Part 1 cards also fit whatever grid the character service treats as the dual-wield off hand.
    /// For example, a part 6 card fits grid 6 or 7, and a part 7 card fits only grid 8.
    /// </summary>
    bool CardFitsGrid(GameSession session, int entry, int grid) => GridsFor(Part(entry)).Contains(grid) || (Part(entry) is 1 && _character.IsDualWieldOffHand(session, grid));
    /// <summary>
    /// Copy of a stack as a single unplaced unit with guid 0, grid 0 and stack 1, with other fields
    /// as Clone sets them.
    /// </summary>
    static InvItem CloneOne(InvItem stack)
    {
        var card = stack.Clone();
        card.Guid = 0;
        card.Grid = 0;
        card.Stack = 1;
        return card;
    }
    /// <summary>
    /// Compares bind type, bind expiry and both attribute maps; guid, grid, stack and entry are not
    /// compared.
    /// </summary>
    static bool SameState(InvItem a, InvItem b) => a.BindType == b.BindType && a.BindExpire == b.BindExpire
        && SameMap(a.Attrs, b.Attrs) && SameMap(a.StringAttrs, b.StringAttrs);
    /// <summary>
    /// Null counts as empty, so null equals an empty map. Otherwise two maps are equal when their
    /// counts match and every key of a maps to an equal value in b. For example, {502:1} and
    /// {502:1} are equal, but {502:1} and {502:2} are not.
    /// </summary>
    static bool SameMap<T>(Dictionary<int, T>? a, Dictionary<int, T>? b) => (a?.Count ?? 0) == (b?.Count ?? 0)
        && (a is null || a.All(p => b is not null && b.TryGetValue(p.Key, out var value) && EqualityComparer<T>.Default.Equals(p.Value, value)));
}
