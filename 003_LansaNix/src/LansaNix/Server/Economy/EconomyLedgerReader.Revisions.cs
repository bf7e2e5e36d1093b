/*
 * Checks that the before and after revision snapshots stored with an economy receipt describe one
 * consistent step. ValidateRevisions parses a single role's per-part revision counters, requires
 * the role identity and lifecycle to stay fixed, checks the set of touched parts against what the
 * command kind permits, and requires each counter to rise by exactly one. When a progress part is
 * present, it returns that part's revision pair. ValidateEnvelopeRevisions checks role and entity
 * vectors more loosely, letting each revision stay the same or rise by one. IntentOutcomeMatches
 * compares a stored outcome, given as raw base64 or as a SHA-256 hex string, with supplied bytes.
 */
using System.Buffers;
using System.Data;
using System.Security.Cryptography;
using System.Text.Json;
using Microsoft.Data.Sqlite;
using LansaNix.Server.Accounts.Persistence;

namespace LansaNix.Server.Economy;

public static partial class EconomyLedgerReader
{
    /// <summary>
    /// childReceipts serves both as a count and as a carrier of typed items. For monster-kill, a
    /// trailing long[] holds the participant roles, and an int at index 3 sets the auction_order
    /// increment. Any rule break throws InvalidDataException, and a counter at long.MaxValue throws
    /// OverflowException from the checked additions.
    /// </summary>
    private static (long? obligationBefore, long? obligationAfter) ValidateRevisions(string beforeJson, string afterJson, long actorRole, string commandKind, object[] childReceipts)
    {
        using var b = JsonDocument.Parse(beforeJson); using var a = JsonDocument.Parse(afterJson);
        var br = b.RootElement; var ar = a.RootElement;
        // The actor must own both snapshots, and the epoch must be positive and unchanged. A
        // snapshot marked deleted on either side is rejected.
        if (br.GetProperty("roleId").GetInt64() != actorRole || br.GetProperty("roleId").GetInt64() != ar.GetProperty("roleId").GetInt64() ||
            br.GetProperty("epoch").GetInt64() <= 0 || br.GetProperty("epoch").GetInt64() != ar.GetProperty("epoch").GetInt64() ||
            br.GetProperty("deleted").GetBoolean() || ar.GetProperty("deleted").GetBoolean())
            throw new InvalidDataException("Role lifecycle identity changed inside purchase receipt.");
        // ToDictionary throws if a part name appears twice in the JSON object, so duplicate
        // counters never reach the checks below.
        var bParts = br.GetProperty("parts").EnumerateObject().ToDictionary(x => x.Name, x => x.Value.GetInt64());
        var aParts = ar.GetProperty("parts").EnumerateObject().ToDictionary(x => x.Name, x => x.Value.GetInt64());
        // Family and progression kinds use a separate rule: exactly one revised part per child
        // receipt, and inventory is always required.
        if (EconomyMutation.IsFamilyKind(commandKind) || EconomyMutation.IsProgressionKind(commandKind))
        {
            int expected = childReceipts.Length;
            var allowed = (EconomyMutation.IsProgressionKind(commandKind) ? ProgressionEconomyTransactionPlan.AllowedBlobsForKind(commandKind) : FamilyEconomyTransactionPlan.AllowedBlobsForKind(commandKind))
                .Append("inventory").Append("progress").ToHashSet(StringComparer.Ordinal);
            // genre-apply must carry exactly these 11 parts. Every counter must be non-negative
            // and step by one, for example inventory 4→5 passes while 4→6 or 4→4 fails.
            if (bParts.Count != expected || !bParts.ContainsKey("inventory") || bParts.Keys.Except(allowed).Any() ||
                (commandKind == "cd13b/genre-apply" && (expected != 11 || bParts.Count != 11 ||
                 new[] { "inventory", "progress", "genre", "stat_plans", "skill_plans", "equip_plans", "card_plans", "totems", "emblems", "pets", "season_talent" }.Any(part => !bParts.ContainsKey(part)))) ||
                aParts.Count != bParts.Count || bParts.Any(x => x.Value < 0 || !aParts.TryGetValue(x.Key, out var after) || after != checked(x.Value + 1)))
                throw new InvalidDataException("Receipt revision vector is incomplete or nonconsecutive.");
            // progress is permitted but not required here, so callers can get (null, null) back.
            return bParts.TryGetValue("progress", out var beforeProgressRevision) ? (beforeProgressRevision, aParts["progress"]) : (null, null);
        }
        // allowedPrimary is the required set: each listed part must be present. daily-reset does
        // not require inventory, and dungeon-obligation-earn requires nothing.
        string[] allowedPrimary = commandKind switch { "npc-shop-buy" => new[] { "inventory", "progress", "shop" },
            "gather-yield" => new[] { "inventory", "progress", "lifejob", "life_restrict", "life_runtime" },
            "dungeon-reward" => new[] { "inventory", "progress", "dungeons" },
            "tower-reward" or "cd13e/tower-milestone" => new[] { "inventory", "progress", "tower" },
            "cd13e/quest-award" => new[] { "inventory", "progress", "tasks", "task_runtime" },
            "cd13e/achievement-award" => new[] { "inventory", "progress", "achievements" },
            "cd13e/advguild-award" => new[] { "inventory", "progress", "adventure_group" },
            "cd13e/monsterhunt-award" => new[] { "inventory", "progress", "area_concur" },
            "cd13e/guild-award" => new[] { "inventory", "progress", "guild_info" },
            "cd13e/growthclass-award" => new[] { "inventory", "progress", "growth_class" },
            "cd13e/library-award" => new[] { "inventory", "progress", "library" },
            "cd13e/firstheart-award" => new[] { "inventory", "progress", "first_heart" },
            "cd13e/daily-stage" => new[] { "inventory", "progress", "daily" },
            "cd13e/daily-reset" => new[] { "progress", "daily", "tasks" },
            "cd13e/journey-victory" => new[] { "inventory", "progress", "new_activities", "dungeons" },
            "dungeon-obligation-earn" => Array.Empty<string>(),
            _ => new[] { "inventory", "progress" } };
        // allowedMany is the upper bound, and any part outside it is rejected. Kinds not listed
        // use allowedPrimary, so they accept exactly the required parts.
        string[] allowedMany = commandKind switch { "monster-kill" => new[] { "inventory", "progress", "library", "task_followup", "tower", "tasks", "wild_afk", "area_concur", "life_restrict" },
            "cd13e/daily-reset" => allowedPrimary.Concat(new[] { "wild_afk" }).ToArray(),
            "gather-yield" => allowedPrimary.Concat(new[] { "library", "task_followup" }).ToArray(),
            "dungeon-reward" => allowedPrimary.Concat(new[] { "auction_order", "library", "task_followup" }).ToArray(),
            "cd13e/grant" => allowedPrimary.Concat(new[] { "daily", "library", "task_followup", "activity_runtime", "mounts", "job_exp_catchup" }).ToArray(),
            "cd13e/daily-stage" or "cd13e/quest-award" or "cd13e/guild-award" or "cd13e/gm-grant"
                or "cd13e/tower-milestone" or "cd13e/journey-victory" or "cd13e/achievement-award" or "cd13e/monsterhunt-award"
                or "cd13e/growthclass-award" or "cd13e/advguild-award" or "cd13e/library-award"
                or "cd13e/character-exp" or "cd13e/firstheart-award" => allowedPrimary.Concat(new[] { "daily", "library", "task_followup", "activity_runtime", "mounts" }).ToArray(),
            _ => allowedPrimary };
        bool libraryDelta = bParts.ContainsKey("library"), followDelta = bParts.ContainsKey("task_followup");
        if (commandKind == "cd13e/daily-reset")
        {
            // A daily reset has two child receipts when wild_afk was revised and one otherwise.
            if (childReceipts.Length != (bParts.ContainsKey("wild_afk") ? 2 : 1) || bParts.ContainsKey("wild_afk") != (childReceipts.Length == 2))
                throw new InvalidDataException("Daily reset child/revision shape is incomplete.");
        }
        // gather-yield and dungeon-reward fix their child count from the optional parts present.
        // For example, gather-yield with library but without task_followup expects 5 + 1 + 0 = 6
        // children. Other kinds accept whatever count was given.
        int expectedChildren = commandKind switch { "gather-yield" => 5 + (libraryDelta ? 1 : 0) + (followDelta ? 1 : 0),
            "dungeon-reward" => 4 + (bParts.ContainsKey("auction_order") ? 1 : 0) + (libraryDelta ? 1 : 0) + (followDelta ? 1 : 0),
            _ => childReceipts.Length };
        // A participant list is recognised only for monster-kill with more than two children and a
        // long[] in the last slot.
        bool hasTaskValidity = commandKind == "monster-kill" && childReceipts.Length > 2 && childReceipts[^1] is long[];
        bool actorInTasks = hasTaskValidity && ((long[])childReceipts[^1]).Contains(actorRole);
        // The conditions below, in order: required and permitted parts; life_restrict on a kill
        // needs wild_afk; task_followup without library needs a participant list plus tasks; the
        // actor is in that list exactly when tasks and task_followup were both revised; a kill may
        // revise tasks only for a listed actor. Then come the child count and the counter steps.
        // auction_order stays unchanged when childReceipts[3] is the int 0 and otherwise rises by
        // one.
        if (allowedPrimary.Except(bParts.Keys).Any() || bParts.Keys.Except(allowedMany).Any() ||
            commandKind == "monster-kill" && bParts.ContainsKey("life_restrict") && !bParts.ContainsKey("wild_afk") ||
            followDelta && !libraryDelta && !(hasTaskValidity && bParts.ContainsKey("tasks")) ||
            hasTaskValidity && actorInTasks != (bParts.ContainsKey("tasks") && followDelta) ||
            commandKind == "monster-kill" && !actorInTasks && bParts.ContainsKey("tasks") ||
            childReceipts.Length != expectedChildren || aParts.Count != bParts.Count ||
            bParts.Any(x => x.Value < 0 || !aParts.TryGetValue(x.Key, out var after) || after != checked(x.Value + (x.Key == "auction_order" && childReceipts[3] is int mode && mode == 0 ? 0 : 1))))
            throw new InvalidDataException("Economic revision vector is incomplete or nonconsecutive.");
        if (commandKind == "monster-kill")
        {
            // Without a participant list, no other roles may carry revisions.
            long[] participants = hasTaskValidity ? (long[])childReceipts[^1] : Array.Empty<long>();
            long[] otherParticipants = participants.Where(role => role != actorRole).ToArray();
            var aroot = a.RootElement; var broot = b.RootElement;
            // A missing participants array counts as empty, which passes only when the actor is
            // the sole participant.
            var before = broot.TryGetProperty("participants", out var beforeArray) ? beforeArray.EnumerateArray().ToArray() : Array.Empty<JsonElement>();
            var after = aroot.TryGetProperty("participants", out var afterArray) ? afterArray.EnumerateArray().ToArray() : Array.Empty<JsonElement>();
            // Snapshots are matched to other participants by position, so their order must follow
            // the participant list with the actor removed.
            if (before.Length != otherParticipants.Length || after.Length != otherParticipants.Length) throw new InvalidDataException("Kill task participant revision list is incomplete.");
            for (int i = 0; i < otherParticipants.Length; i++)
            {
                var x = before[i]; var y = after[i];
                // Each other participant gets the same lifecycle rules as the actor: matching
                // role, positive and unchanged epoch, not deleted.
                if (x.GetProperty("roleId").GetInt64() != otherParticipants[i] || y.GetProperty("roleId").GetInt64() != otherParticipants[i] ||
                    x.GetProperty("epoch").GetInt64() <= 0 || x.GetProperty("epoch").GetInt64() != y.GetProperty("epoch").GetInt64() || x.GetProperty("deleted").GetBoolean() || y.GetProperty("deleted").GetBoolean())
                    throw new InvalidDataException("Kill task participant lifecycle is invalid.");
                var xp = x.GetProperty("parts").EnumerateObject().ToDictionary(p => p.Name, p => p.Value.GetInt64());
                var yp = y.GetProperty("parts").EnumerateObject().ToDictionary(p => p.Name, p => p.Value.GetInt64());
                // A participant may revise only tasks and task_followup, each by exactly one.
                if (xp.Count != 2 || !xp.ContainsKey("tasks") || !xp.ContainsKey("task_followup") || yp.Count != 2 ||
                    xp.Any(p => p.Value < 0 || !yp.TryGetValue(p.Key, out long pa) || pa != checked(p.Value + 1))) throw new InvalidDataException("Kill task participant revisions are invalid.");
            }
        }
        return bParts.TryGetValue("progress", out var bp) ? (bp, aParts["progress"]) : (null, null);
    }

    /// <summary>
    /// Unlike ValidateRevisions, this reads capitalised RoleId, Epoch and Deleted names and lets
    /// counters stay the same. It returns nothing and throws InvalidDataException on any mismatch.
    /// </summary>
    private static void ValidateEnvelopeRevisions(string beforeJson, string afterJson)
    {
        using var b = JsonDocument.Parse(beforeJson); using var a = JsonDocument.Parse(afterJson);
        var br = b.RootElement.GetProperty("roles"); var ar = a.RootElement.GetProperty("roles");
        if (br.ValueKind != ar.ValueKind)
            throw new InvalidDataException("E05d role vector shape changed.");
        // roles must be null on both sides or arrays of equal length. Any other kind, such as an
        // object, is rejected.
        if (br.ValueKind != JsonValueKind.Null && (br.ValueKind != JsonValueKind.Array || ar.ValueKind != JsonValueKind.Array || br.GetArrayLength() != ar.GetArrayLength()))
            throw new InvalidDataException("E05d role vector is malformed.");
        for (int i = 0; br.ValueKind == JsonValueKind.Array && i < br.GetArrayLength(); i++)
        {
            var x = br[i]; var y = ar[i];
            // Role, epoch and deleted flag must simply match. A positive epoch and a live role are
            // not required here.
            if (x.GetProperty("RoleId").GetInt64() != y.GetProperty("RoleId").GetInt64() || x.GetProperty("Epoch").GetInt64() != y.GetProperty("Epoch").GetInt64() || x.GetProperty("Deleted").GetBoolean() != y.GetProperty("Deleted").GetBoolean())
                throw new InvalidDataException("E05d lifecycle vector changed inside receipt.");
            var xp = x.GetProperty("parts").EnumerateObject().ToDictionary(p => p.Name, p => p.Value.GetInt64());
            var yp = y.GetProperty("parts").EnumerateObject().ToDictionary(p => p.Name, p => p.Value.GetInt64());
            // Each part may stay the same or rise by one, for example 7→7 or 7→8 passes while 7→9
            // or 7→6 fails.
            if (xp.Count != yp.Count || xp.Any(p => p.Value < 0 || !yp.TryGetValue(p.Key, out var ay) || ay < p.Value || ay > checked(p.Value + 1)))
                throw new InvalidDataException("E05d revision evidence is missing or nonconsecutive.");
        }
        var ae = b.RootElement.GetProperty("entities"); var ye = a.RootElement.GetProperty("entities");
        // entities follows the same shape rule as roles: both null, or both arrays of equal
        // length.
        if (ae.ValueKind != ye.ValueKind || ae.ValueKind is not (JsonValueKind.Array or JsonValueKind.Null) || ae.ValueKind == JsonValueKind.Array && ae.GetArrayLength() != ye.GetArrayLength())
            throw new InvalidDataException("E05d entity vector is malformed.");
        var seen = new HashSet<(string, string, string)>();
        for (int i = 0; ae.ValueKind == JsonValueKind.Array && i < ae.GetArrayLength(); i++)
        {
            var before = ae[i]; var after = ye[i];
            var k = before.GetProperty("Key"); var ka = after.GetProperty("Key");
            // A null Kind, Id or Part becomes empty and is then rejected. seen rejects a second
            // entry with the same triple, and the after entry must keep the same triple.
            var identity = (k.GetProperty("Kind").GetString() ?? "", k.GetProperty("Id").GetString() ?? "", k.GetProperty("Part").GetString() ?? "");
            if (identity.Item1.Length == 0 || identity.Item2.Length == 0 || identity.Item3.Length == 0 || !seen.Add(identity) ||
                ka.GetProperty("Kind").GetString() != identity.Item1 || ka.GetProperty("Id").GetString() != identity.Item2 || ka.GetProperty("Part").GetString() != identity.Item3)
                throw new InvalidDataException("E05d entity identity changed inside receipt.");
            bool e0 = before.GetProperty("Exists").GetBoolean(), e1 = after.GetProperty("Exists").GetBoolean();
            long r0 = before.GetProperty("Revision").GetInt64(), r1 = after.GetProperty("Revision").GetInt64();
            // An absent entity must have revision 0. A new entity must reach revision 1, an
            // existing one may stay or rise by one, and it may not disappear. For example, absent
            // then present with 0→1 passes, and present then absent fails.
            if (r0 < 0 || !e0 && r0 != 0 || e0 && !e1 || r1 < r0 || r1 > checked(r0 + 1) || !e0 && e1 && r1 != 1 || !e1 && r1 != 0)
                throw new InvalidDataException("E05d entity revision evidence is missing or nonconsecutive.");
        }
    }

    private static bool IntentOutcomeMatches(JsonElement root, byte[] outcome)
    {
        // A raw Outcome property takes precedence over OutcomeHash. Invalid base64 throws
        // FormatException from Convert.FromBase64String.
        if (root.TryGetProperty(nameof(EconomicPurchaseIntent.Outcome), out var outcomeElement))
            return Convert.FromBase64String(outcomeElement.GetString() ?? "").AsSpan().SequenceEqual(outcome);
        // Convert.ToHexString yields uppercase hex, and string equality is ordinal, so a stored
        // lowercase hash does not match. The result is false when neither property exists.
        return root.TryGetProperty(nameof(EconomicPurchaseIntent.OutcomeHash), out var hash) &&
               hash.GetString() == Convert.ToHexString(SHA256.HashData(outcome));
    }
}
