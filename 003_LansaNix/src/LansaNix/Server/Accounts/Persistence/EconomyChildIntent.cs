/*
 * Serializes guard and part plans into one canonical UTF-8 JSON document. Each plan's Label must
 * appear in an allowlist. Reflection then collects the plan's instance fields from its concrete
 * type up to DbPlan, skipping revision-typed and some named fields. Names, fields and write lists
 * are sorted ordinally, so the same plans produce the same bytes whatever order their collections
 * were filled in. Nested plans are projected recursively, and the output is capped in size.
 */
using System.Collections.Generic;
using System.Text.Json;
using System.Reflection;

namespace LansaNix.Server.Accounts.Persistence;

/// <summary>
/// Derives the exact answer-apply child intent from audited typed plans. The
/// envelope child record retains these plans only for fallible preflight and
/// direct execution; restart/receipt identity uses this canonical serialization.
/// </summary>
internal static class EconomyChildIntent
{
    /// <summary>
    /// Matched ordinally against DbPlan.Label, so a label passes only when it is spelled exactly as
    /// listed, including case and separator.
    /// </summary>
    private static readonly HashSet<string> Supported = new(StringComparer.Ordinal)
    {
        "role/guard-blob",
        "role/write-blob",
        "role/write-progress",
        "role/award-state",
        "item/write-delta",
        "item/write-snapshot",
        "friend/gift-enlisted",
        "friend/SaveMetadata",
        "friend/SetIntimacy",
        "guild/save",
        "guild/role-view",
        "guild/recover-delete",
        "guild/delete",
        "guild/market-save",
        "guild/escort-materials",
        "guild/caravan-reward",
        "guild_campfire/save",
        "guild-campfire/save",
        "guild-caravan/member",
        "guild-caravan/version",
        "guild-challenge/state",
        "guild/event-append",
        "guild_challenge/clear",
        "mail/financial-append",
        "auction/source-claim",
        "auction/item",
        "advguild/save"
    };

    internal static byte[] Capture(IReadOnlyList<DbPlan> guards, IReadOnlyList<DbPlan> parts)
    {
        // At least one part is required, but guards may be empty. The version string tags the
        // document format.
        if (parts.Count == 0) throw new InvalidOperationException("E05d envelope has no typed child."); var root = new { version = "e05d-typed-children-v1", guards = guards.Select(Project).ToArray(), parts = parts.Select(Project).ToArray() };
        // The cap is 524288 bytes (512 × 1024). Larger documents throw instead of being truncated.
        var bytes = JsonSerializer.SerializeToUtf8Bytes(root); if (bytes.Length > 524288) throw new InvalidOperationException("E05d typed child intent exceeds receipt limit."); return bytes;
    }
    private static object Project(DbPlan plan)
    {
        if (!Supported.Contains(plan.Label)) throw new InvalidOperationException("E05d typed child has no audited intent capture: " + plan.Label);
        var type = plan.GetType(); var values = new List<(string Name, object? Value)>();
        // DeclaredOnly with the base-type walk reads each level's fields once. The walk stops
        // before DbPlan, so fields declared on DbPlan itself are never captured.
        for (var current = type; current != null && current != typeof(DbPlan); current = current.BaseType)
            foreach (var field in current.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).OrderBy(x => x.Name, StringComparer.Ordinal))
            {
                // Fields typed RoleRevisionVector or OwnerRevisionValue are left out of the
                // intent.
                if (field.IsStatic || field.FieldType == typeof(RoleRevisionVector) || field.FieldType == typeof(OwnerRevisionValue)) continue;
                if (plan is GuildSavePlan && field.Name == "_changedMembers") continue; // at most one source member changes; delete remains authoritative.
                if (plan is FriendWritePlan && field.Name == "_roles") continue; // common hydrated companions are versions, not facts.
                if (plan is GuildDeletePlan && field.Name == "_members") continue; // dissolution semantics replace the old member list.
                // Any delegate-valued field throws, so a plan holding a callback cannot be
                // captured.
                var value = field.GetValue(plan); if (value is Delegate) throw new InvalidOperationException("E05d typed child retained a callback.");
                // Keys are prefixed with the declaring type's full name, which keeps same-named
                // fields at different inheritance levels apart. A nested DbPlan must itself pass
                // the allowlist. Other values are serialized using their runtime type, not the
                // declared field type.
                values.Add((current.FullName + "/" + field.Name, value is DbPlan nested ? Project(nested) : value == null ? null : JsonSerializer.SerializeToElement(value, value.GetType())));
            }
        // sourceKey is filled only for AuctionSourceClaimPlan and AuctionItemWritePlan, and
        // createsNew only for the latter. Both are null for other plans.
        return new {
            family = type.FullName, operation = plan.Label,
            sourceKey = plan is AuctionSourceClaimPlan claim ? claim.SourceKey : (plan as AuctionItemWritePlan)?.SourceKey,
            createsNew = (plan as AuctionItemWritePlan)?.CreatesNew,
            roleWrites = plan.RoleWrites.OrderBy(x => x.RoleId).ThenBy(x => x.Part, StringComparer.Ordinal).ToArray(),
            rolePins = plan.RolePins.Order().ToArray(), entityWrites = plan.EntityWrites.OrderBy(x => x.Kind, StringComparer.Ordinal).ThenBy(x => x.Id, StringComparer.Ordinal).ThenBy(x => x.Part, StringComparer.Ordinal).ToArray(),
            entityDeltaWrites = plan.EntityDeltaWrites.OrderBy(x => x.Kind, StringComparer.Ordinal).ThenBy(x => x.Id, StringComparer.Ordinal).ThenBy(x => x.Part, StringComparer.Ordinal).ToArray(),
            fields = values.OrderBy(x => x.Name, StringComparer.Ordinal).Select(x => new { field = x.Name, value = x.Value }).ToArray()
        };
    }
}
