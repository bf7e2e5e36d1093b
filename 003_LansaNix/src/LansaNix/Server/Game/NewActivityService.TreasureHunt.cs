/*
 * Finishes a treasure-hunt dig for one session while holding the session's activity lock. It
 * checks the current treasure cursor, then draws a weighted random outcome row from the cursor's
 * group. The outcome either resolves item grants or spawns a monster whose award is kept pending
 * on a new cursor. The cloned runtime and the grants are committed together, and a spawned monster
 * is removed if the commit fails. On success the treasure NPC is removed and the client is
 * notified. ReplyAsync runs a handler under the same lock and always sends the response, preceded
 * by an error notice when the handler returns nonzero.
 */
using System.Text.Json;
using Google.Protobuf;
using Romsg;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

public sealed partial class NewActivityService
{
    /// <summary>
    /// Returns 0 on success, otherwise the error code of the first check that failed.
    /// </summary>
    private async Task<int> CompleteTreasureHuntAsync(GameSession session)
    {
        // Holding the gate for the whole method keeps another activity request on this session
        // from reading or committing the cursor in between.
        await session.ActivityGate.WaitAsync();
        try
        {
            int err = ActivityError(session, 106, 6, false);
            if (err != 0)
                return err;

            var cursor = session.ActivityRuntime.AdventureTreasure;
            // Returns 801 when there is no point, a monster award is still pending, the point is
            // in another scene, or 10800 or more have passed between Began and Now.
            if (cursor.PointId == 0 || cursor.PendingMonsterAward != 0 || cursor.Began + 10800 <= Now
                || _scene.TreasurePoint(cursor.PointId) is not { } point
                || point.Item1 != session.SceneEntry)
                return 801;

            // Ordering by id fixes the walk order, so a given roll always maps to the same row.
            var rows = _data.Table("TreasureHuntResultRateConfig").Values
                .Where(r => GameData.Int(r, "_iGroupId") == cursor.GroupId)
                .OrderBy(r => GameData.Int(r, "_iId"))
                .ToArray();
            int total = rows.Sum(r => (int)GameData.Int(r, "_kGroupProbability"));
            if (total <= 0)
                return 28;

            // With weights 30 and 70 the total is 100, and a roll of 45 gives 45-30=15 and then
            // 15-70=-55, so the second row is picked. The forced test type takes the first row of
            // that type, or rows[0] if no row has it.
            int roll = Random.Shared.Next(total);
            JsonElement row = TreasureOutcomeForTest is { } forced
                ? rows.Where(r => GameData.Int(r, "_iType") == forced).DefaultIfEmpty(rows[0]).First()
                : rows.First(r => (roll -= (int)GameData.Int(r, "_kGroupProbability")) < 0);

            int type = (int)GameData.Int(row, "_iType");
            int action = TreasureAction(row, 0);
            int actionArg = TreasureAction(row, 1);
            AwardGrant[] grants = Array.Empty<AwardGrant>();
            MonsterUnit? monster = null;
            int monsterId = 0;
            long monsterAward = 0;
            long assistAward = 0;
            bool announce = false;

            // Only type 1 with action 300 and a positive argument produces item grants. Any other
            // combination falls through to the monster branch or to error 28.
            if (type == 1 && action == 300 && actionArg > 0)
            {
                try
                {
                    grants = _awards.Resolve(session, actionArg, Playbook(session)).Grants.ToArray();
                }
                catch (AwardResolutionException)
                {
                    return 2061;
                }
            }
            else if ((type == 4 || type == 5) && action == 302 && actionArg > 0)
            {
                // The monster id is the first element of the first inner array of _iMonsterArray,
                // so an empty outer or inner array is rejected.
                if (_data.Row("TreasureHuntMonsterRewardConfig", actionArg) is not { } reward
                    || !reward.TryGetProperty("_iMonsterArray", out var monsters)
                    || monsters.ValueKind != JsonValueKind.Array
                    || monsters.GetArrayLength() == 0
                    || monsters[0].ValueKind != JsonValueKind.Array
                    || monsters[0].GetArrayLength() < 1)
                    return 28;

                monsterId = (int)GameData.Number(monsters[0][0]).GetValueOrDefault();
                monsterAward = GameData.Int(reward, "_iAwardId");
                if (monsterId <= 0 || monsterAward <= 0)
                    return 28;

                var config = new TreasureHuntMonsterRewardConfig(reward);
                assistAward = config.AssistAwardId;
                announce = config.View == 1;

                // Both awards are resolved only to check that they resolve. Their results are
                // discarded, and the monster award is recorded on the cursor for later.
                try
                {
                    _awards.Resolve(session, monsterAward, Playbook(session));
                    if (assistAward > 0)
                        _awards.Resolve(session, assistAward, Playbook(session));
                }
                catch (AwardResolutionException)
                {
                    return 2061;
                }

                monster = await _scene.SpawnTreasureMonsterAsync(session, monsterId, point.Item2);
                if (monster == null)
                    return 28;
            }
            else
            {
                return 28;
            }

            var runtime = CloneRuntime(session);
            // The new cursor carries only the group and the pending monster fields. In the item
            // branch those pending fields are all zero.
            runtime.AdventureTreasure = new AdventureTreasureCursor
            {
                GroupId = cursor.GroupId,
                PendingMonsterUid = monster?.Uid ?? 0,
                PendingMonsterAward = monsterAward,
                PendingMonsterId = monsterId,
            };
            if (monster != null && assistAward > 0)
                TrackTreasureHelpers(monster.Uid);

            // A positive counter item adds one extra grant of count 1 after the resolved grants.
            int counterItem = TreasureCounterItem(session);
            AwardGrant[] committed = counterItem <= 0
                ? grants
                : [.. grants, new AwardGrant(counterItem, 1, 0, 0)];

            int result = await CommitAdventureAsync(session, session.NewActivities.Clone(), null, null, committed, runtime,
                null, false, null, null, null, nameof(CompleteTreasureHuntAsync));
            if (result != 0)
            {
                // Undoes the spawn and the helper tracking, so a failed commit leaves no monster
                // without a matching pending cursor.
                if (monster != null)
                {
                    _treasureHelpers.TryRemove(monster.Uid, out _);
                    await _scene.RemoveTreasureMonsterAsync(monster);
                }
                return result;
            }

            await _scene.RemoveTreasureNpcAsync(session);

            var notify = new TreasureEventNotify
            {
                Type = (ETreasureEventNum)type,
                PointPosition = new Vec3 { X = point.Item2.X, Y = point.Item2.Y, Z = point.Item2.Z },
            };
            for (int i = 0; i < grants.Length; i++)
            {
                // Item slots are numbered from 1 in grant order. The counter item is committed but
                // not listed here.
                notify.Items[i + 1] = new ItemBaseInfo
                {
                    ItemEntry = grants[i].Entry,
                    Stack = grants[i].Count,
                    ItemInfos = { [10001] = new ItemAttrValue { LongVal = 0 } },
                };
            }
            if (monsterId != 0)
                notify.Param.Add(monsterId);

            await session.SendGameAsync(83251u, notify);
            _tasks.OnTreasureDug(session);
            // The announcement happens only when the monster reward row has View equal to 1.
            if (announce)
                await AnnounceTreasureBossAsync(session);
            return 0;
        }
        finally
        {
            session.ActivityGate.Release();
        }
    }

    /// <summary>Serialises a request/response message under a per-session lock.</summary>
    private static async Task ReplyAsync<TReq, TRes>(
        GameSession session, uint id, TRes res,
        Func<TRes, Task<int>> handler) where TRes : IMessage<TRes>
    {
        int err;
        await session.ActivityGate.WaitAsync();
        try
        {
            err = await handler(res);
        }
        finally
        {
            session.ActivityGate.Release();
        }

        // The error notice goes out before the response, and the response is sent whether or not
        // the handler failed.
        if (err != 0)
            await session.SendGameAsync(2u, new CommonErrorNtf { ErrorCode = err });

        await session.SendGameAsync(id, res);
    }
}
