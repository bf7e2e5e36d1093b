/*
 * Handles three library requests for a game session: switching the overview theme, turning four
 * pack cards into one flash card, and unlocking a monster entry. Each handler checks its input
 * while holding the per-session character lock, saves or exchanges state, and on success syncs a
 * clone of the library to the client. Each handler sends exactly one reply with a result code. The
 * validation chains stop at the first failed check, so the reply carries the earliest failure.
 */
using System.Data;
using System.Text.Json;
using Google.Protobuf;
using Microsoft.Data.Sqlite;
using Romsg;
using static Romsg.GID;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;

namespace LansaNix.Server.Game;

public sealed partial class CardService
{
    public async Task SwitchThemeAsync(GameSession session, LibrarySwitchThemeReq req)
    {
        int result;
        using (await CharacterService.Lock(session))
        {
            // The checks run in order: a missing library or role, an unknown theme row, then an
            // unmet unlock condition.
            result = session.Library == null || session.Role == null ? (int)ErrorCode.E_ROLE_EXPLORATION_TASK_NOT_FOUND
                : _data.Row("LibraryThemeConfig", req.ThemeId) is not JsonElement theme ? (int)ErrorCode.E_BAD_ARG
                : !_functions.ConditionMet(session, GameData.Int(theme, "_iUnlockCondition")) ? (int)ErrorCode.E_ROLE_EXPLORATION_TASK_UNMEET_CONDITION
                : (int)ErrorCode.E_OK;
            // Picking the theme that is already shown returns OK without a write. The edit goes
            // onto a clone, and session.Library is replaced only after SaveLibrary returns.
            if (result == (int)ErrorCode.E_OK && session.Library!.OverviewTheme != req.ThemeId)
            {
                var updated = session.Library.Clone();
                updated.OverviewTheme = req.ThemeId;
                _roles.SaveLibrary(session.Role!.Id, updated.ToByteArray());
                session.Library = updated;
                await CharacterService.SyncAsync(session, LibrarySync, session.Library.Clone());
            }
        }
        // On failure the reply carries the current theme, or 0 when there is no library, so the
        // client can fall back to it.
        await session.SendGameAsync(LibrarySwitchTheme, new LibrarySwitchThemeResp { Result = result, ThemeId = result == (int)ErrorCode.E_OK ? req.ThemeId : session.Library?.OverviewTheme ?? 0 });
    }

    public async Task TreasuredAsync(GameSession session, CardTreasuredReq req)
    {
        using var _ = await CharacterService.Lock(session);
        int result = 0, output = 0;
        InvItem? created = null;
        var selected = new Dictionary<long, int>();
        int quality = 0;
        if (!_functions.IsOpen(session, 1504)) result = (int)ErrorCode.E_ROLE_EXPLORATION_TASK_NOT_FOUND;
        // The request must name exactly four positive guids and come from a pack source.
        if (result == 0 && (req.SourceType != CardLevelSourceType.Pack || req.Guids.Count != 4 || req.Guids.Any(guid => guid <= 0))) result = (int)ErrorCode.E_BAD_ARG;
        if (result == 0)
        {
            // Repeated guids are counted, so [7,7,9,9] becomes {7:2, 9:2}, and each of those items
            // needs a stack of at least 2.
            foreach (var guid in req.Guids) selected[guid] = selected.GetValueOrDefault(guid) + 1;
            foreach (var (guid, used) in selected)
            {
                var item = session.Items.FirstOrDefault(item => item.Guid == guid);
                if (item is not { Grid: 0 } || !_character.IsCard(item.Entry)) { result = (int)ErrorCode.E_ROLE_CARD_CARDNOT_FIND; break; }
                if (item.IsLocked || EmblemService.IsReserved(session, item)) { result = (int)ErrorCode.E_ROLE_CARD_EMBLEMBACK; break; }
                if (item.Stack < used) { result = (int)ErrorCode.E_ROLE_CARD_SOURCENOT_ENOUGH; break; }
                int level = (int)(item.Attrs?.GetValueOrDefault(501) ?? 0);
                long star = item.Attrs?.GetValueOrDefault(502) ?? 0;
                int itemQuality = _data.Row("ItemConfig", item.Entry) is { } config ? (int)GameData.Int(config, "_iQuality") : 0;
                // The first card sets quality, and every later card must match it. Every card also
                // needs attribute 502 at zero, attribute 501 in 0..2 and a bind type in 0..2.
                if (star != 0 || level is < 0 or > 2 || item.BindType is < 0 or > 2 || itemQuality is not (4 or 5 or 6) || quality != 0 && itemQuality != quality) { result = (int)ErrorCode.E_BAD_ARG; break; }
                quality = itemQuality;
            }
        }
        JsonElement outputRow = default;
        if (result == 0)
        {
            var playBook = (int)(session.SeasonState?.PlayBookId ?? 0);
            // Takes the first output row that matches the season playbook and the card quality and
            // has _bIsCorrect false. An empty start or end time leaves that side of the activity
            // window open.
            outputRow = _data.Table("FlashCardOutputConfig").Values
                .FirstOrDefault(row => row.ValueKind == JsonValueKind.Object &&
                    (int)GameData.Int(row, "_iPlayBook") == playBook && (int)GameData.Int(row, "_iLevel") == quality && !GameData.Bool(row, "_bIsCorrect") &&
                    GameData.String(row, "_sActivityStartTime") is var start && GameData.String(row, "_sActivityEndTime") is var end &&
                    (string.IsNullOrEmpty(start) || DateTimeOffset.Parse(start) <= _clock.GetLocalNow()) &&
                    (string.IsNullOrEmpty(end) || _clock.GetLocalNow() <= DateTimeOffset.Parse(end)));
            if (outputRow.ValueKind != JsonValueKind.Object) result = (int)ErrorCode.E_ROLE_EXPLORATION_TASK_NOT_FOUND;
            else
            {
                int open = (int)GameData.Int(outputRow, "_iOpenDay");
                // The season start date counts as day 1, so a start on Monday makes Wednesday day
                // 3.
                int day = (_clock.GetLocalNow().Date - _season.Start.Date).Days + 1;
                // A row with no positive open day is rejected. Before the open day the synthesis
                // is blocked unless ServerDayFree is set, and the session's season must be the
                // current one.
                if (open <= 0 || day < open && !_season.OpenContent.ServerDayFree || session.SeasonState!.SeasonId != _season.SeasonId)
                    result = (int)ErrorCode.E_ROLE_EXPLORATION_TASK_NOT_FOUND;
            }
        }
        if (result == 0)
        {
            output = RollFlashOutput(outputRow);
            if (output == 0 || !_character.IsCard(output)) result = (int)ErrorCode.E_ITEM_CONFIG_NOT_FOUND;
        }
        if (result == 0)
        {
            var inputs = selected.Keys.Select(guid => session.Items.First(item => item.Guid == guid)).ToArray();
            // Any input bound for good (type 1, or type 2 with no positive expiry) makes the
            // output type 1. Otherwise any type 2 input makes it type 2 with the latest expiry.
            // Inputs of types 0, 2/100, 2/200 and 0 give type 2 expiring at 200.
            bool bind = inputs.Any(item => item.BindType == 1 || item.BindType == 2 && item.BindExpire <= 0);
            int bindType = bind ? 1 : inputs.Any(item => item.BindType == 2) ? 2 : 0;
            long expire = bindType == 2 ? inputs.Where(item => item.BindType == 2).Max(item => item.BindExpire) : 0;
            try
            {
                // One exchange uses up the counted stacks and grants one output card. Any result
                // other than exactly one created item counts as a failure.
                var items = await _character.ExchangeLockedAsync(session, Array.Empty<(int, long)>(), Array.Empty<(int, int)>(), selected, false, false, null, 0, [new CharacterService.AttributedGood(output, 1, bindType, expire, 1)]);
                if (items == null || items.Count != 1) result = (int)ErrorCode.E_ROLE_CARD_SOURCENOT_ENOUGH;
                else created = items[0];
            }
            catch (SqliteException ex)
            {
                // A database error in the exchange is logged and reported as E_SYSTEM.
                _log.LogError(ex, "Flash card synthesis transaction failed for role {RoleId}", session.Role!.Id);
                result = (int)ErrorCode.E_SYSTEM;
            }
        }
        // The library sync and item refresh run only when a card was actually created.
        if (created != null)
        {
            await CharacterService.SyncAsync(session, LibrarySync, session.Library!.Clone());
            await _character.ItemsChangedAsync(session);
        }
        await session.SendGameAsync(Treasured, new CardTreasuredResp { Result = result, Guid = created?.Guid ?? 0, Itemid = created?.Entry ?? 0 });
    }

    public async Task UnlockMonsterAsync(GameSession session, LibraryMonsterUnlockReq req)
    {
        int result;
        using (await CharacterService.Lock(session))
        {
            // The checks run in order: missing library, function closed, monster id out of int
            // range or not in the library, already unlocked. Only when all pass does
            // CommitMonsterUnlockAsync supply the result.
            result = session.Library == null ? (int)ErrorCode.E_SYSTEM
                : !_functions.IsOpen(session, MonsterLibraryFunction) ? (int)ErrorCode.E_ROLE_EXPLORATION_SYSTEM_NO_OPEN
                : req.MonsterId is <= 0 or > int.MaxValue || session.Library.Monsters.GetValueOrDefault(req.MonsterId) is not { } monster ? (int)ErrorCode.E_ROLE_TOWER_NO_INFO
                : monster.Unlock ? (int)ErrorCode.E_ROLE_SCIENTIFIC_TREE_TASK_ALREADY_CLAIM
                : await CommitMonsterUnlockAsync(session, req.MonsterId);
        }
        // The sync runs after the lock is released and only on success.
        if (result == (int)ErrorCode.E_OK) await CharacterService.SyncAsync(session, LibrarySync, session.Library!.Clone());
        await session.SendGameAsync(LibraryMonsterUnlock, new LibraryMonsterUnlockResp { Result = result });
    }
}
