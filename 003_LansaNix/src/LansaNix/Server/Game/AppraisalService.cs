/*
 * Handles a request to appraise unappraised equipment, which rolls new affix attributes onto each
 * listed item. The whole request runs under the character lock: it checks the feature gate and
 * each item, rolls affixes on copies, and commits the full inventory change plus an economy record
 * in one role transaction. After the commit, the new attributes are copied onto the live items.
 * The client always gets a reply carrying a result code, and the registered hooks run only on
 * success.
 */
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using Romsg;

namespace LansaNix.Server.Game;

/// <summary>Equipment appraisal: rolls EquipInfo affixes on unappraised equipment.</summary>
public sealed class AppraisalService(Data.GameData data, CharacterService character, FunctionService functions,
    Accounts.RoleStore roles, ILogger<AppraisalService> log)
{
    /// <summary>
    /// Message id used when sending the reply.
    /// </summary>
    public const uint Appraise = 31401;

    /// <summary>Hooks fired on the session queue with the appraised instances once the reroll is
    /// committed.</summary>
    public List<Action<GameSession, IReadOnlyList<Accounts.InvItem>>> Appraised { get; } = [];

    public async Task AppraiseAsync(GameSession session, EquipAppraiseReq req)
    {
        // Holding the lock for the whole flow keeps the session's items from changing between
        // validation, commit and reply.
        using (await CharacterService.Lock(session))
        {
            session.Owners.Current.BindPresentation(session);
            // Zero means success. Each check after this one runs only while the result is still
            // zero, so the first failure's code is the one reported.
            var result = functions.IsOpen(session, 7) ? 0 : 28;
            // An empty list is rejected, and so are repeated guids. For example, [a, b, a] has 2
            // distinct values against a count of 3, so the result becomes 82.
            if (result == 0 && (req.ItemGuids.Count == 0 || req.ItemGuids.Distinct().Count() != req.ItemGuids.Count))
            {
                result = 82;
            }
            var targets = new List<Accounts.InvItem>();
            if (result == 0)
            {
                // Items are checked in request order and the first failing item ends the loop.
                // Because of that ordering, targets lines up index by index with candidates later.
                foreach (var guid in req.ItemGuids)
                {
                    var item = session.Items.FirstOrDefault(i => i.Guid == guid);
                    if (item == null)
                    {
                        result = 150;
                        break;
                    }
                    if (data.Row("ItemConfig", item.Entry) is not { } cfg || Data.GameData.Int(cfg, "_iType") != 5)
                    {
                        result = 659;
                        break;
                    }
                    if (EquipmentAffixes.Config(item.Entry, data) == null)
                    {
                        result = 151;
                        break;
                    }
                    if (item.Grid != 0)
                    {
                        result = 660;
                        break;
                    }
                    if (item.Stack != 1 || CharacterService.IsAppraised(item))
                    {
                        result = 651;
                        break;
                    }
                    targets.Add(item);
                }
            }
            var resp = new EquipAppraiseResp { Result = result };
            if (result == 0)
            {
                // The affixes are rolled on clones so that a failed commit leaves the live items
                // as they were.
                var candidates = targets.Select(i => i.Clone()).ToList();
                foreach (var candidate in candidates)
                {
                    EquipmentAffixes.Appraise(candidate, data);
                }
                // Persist the whole draw in one transaction first; live items change once it commits.
                var replacements = session.Items.Select(i => i.Clone()).ToList();
                foreach (var candidate in candidates)
                {
                    // Replacements copies the whole inventory with only the targets' attributes
                    // swapped, so ItemDelta can compare the before and after states.
                    replacements.Single(i => i.Guid == candidate.Guid).Attrs = candidate.Attrs;
                }
                var plan = roles.NewTransaction();
                plan.ItemDelta(session.Role.Id, session.Items, replacements);
                plan.WithEconomy(character.FamilyEconomy(session, "cd13a/appraisal-batch", [], [], new { itemRecords =
                    candidates.Select(i => new { i.Guid, EntryId = i.Entry, Attributes = i.Attrs }).ToArray() }));
                try
                {
                    await roles.CommitAsync(plan, "equipment/appraisal", results =>
                    {
                        for (var index = 0; index < targets.Count; index++)
                        {
                            // This pairs by index, which works because candidates were cloned from
                            // targets in the same order.
                            targets[index].Attrs = candidates[index].Attrs;
                        }
                    });
                }
                catch (Microsoft.Data.Sqlite.SqliteException e)
                {
                    log.LogError(e, "Appraisal persistence failed for {Name}", session.Role.Name);
                    // Only SQLite failures are turned into code 24. With that code, no item info
                    // or change notice is sent; any other exception propagates.
                    result = resp.Result = 24;
                }
                if (result == 0)
                {
                    foreach (var item in targets)
                    {
                        resp.AppraiseResult.Add(character.ItemInfoOf(item));
                    }
                    await character.ItemsChangedAsync(session, false);
                }
            }
            // The logged count is the number of guids requested, not the number of validated
            // targets.
            log.LogInformation("{Name} appraises {Count} items: {Result}", session.Role.Name, req.ItemGuids.Count, result);
            // A reply goes out for every outcome, and it is sent before any hook runs.
            await session.SendGameAsync(Appraise, resp);
            if (result == 0)
            {
                foreach (var hook in Appraised)
                {
                    // Each hook gets its own try block, so one failing hook neither stops the rest
                    // nor fails the request.
                    try { hook(session, targets); } catch (Exception e) { log.LogError(e, "Appraised hook failed for {Name}", session.Role.Name); }
                }
            }
        }
    }
}
