using System.Text.Json;
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Data;
using LansaNix.Server.Game.Ownership;
using Romsg;

namespace LansaNix.Server.Game;

/// <summary>
/// Guardian-pet steps the reaction code calls: timed area hits and heals, and the effect notice.
/// </summary>
public sealed partial class CombatService
{
    /// <summary>Attribute ids a guardian burn row must not change.</summary>
    private enum WdAttr : long
    {
        /// <summary>The live shield; the AOI property 2003 carries it too.</summary>
        CurShield = 2003,
        /// <summary>Healing done (guess: the "heal add" attribute is read as PerTreat, 207).</summary>
        HealAdd = AttributeId.PerTreat,
    }

    /// <summary>
    /// A synthetic area row that lands buffs (the cat's vulnerability): serialized straight into
    /// the skill-row field names.
    /// </summary>
    private sealed record DispelEffect(
        [property: System.Text.Json.Serialization.JsonPropertyName("_iID")] long Id,
        [property: System.Text.Json.Serialization.JsonPropertyName("_iRangeType")] int RangeType,
        [property: System.Text.Json.Serialization.JsonPropertyName("_iRelease")] int Release,
        [property: System.Text.Json.Serialization.JsonPropertyName("_iTargetMax")] int TargetMax,
        [property: System.Text.Json.Serialization.JsonPropertyName("_kRange")] double[] Range,
        [property: System.Text.Json.Serialization.JsonPropertyName("_kBuff1")] double[][] Buffs);

    /// <summary>What a guardian application did: the entity ids that delivered it (the owner, when the cast still stood).</summary>
    private readonly record struct GuardianApplied(IReadOnlyList<long> Casters);

    /// <summary>Lands a guardian proc and tells whether it went through.</summary>
    private async Task<GuardianApplied> ApplyAsync(GameSession source, ActiveSkillCast action, Vec3 center)
    {
        bool stands = CurrentCastMap(source, action);
        await ApplyEffectsAsync(source, action, center);
        return new(stands ? [action.OwnerId] : []);
    }

    /// <summary>
    /// Sends a guardian notice to the owner and its viewers. The recordings name no message id for
    /// the guardian effect notice, so until one is known it is logged, not sent; the effect itself
    /// has already landed.
    /// </summary>
    private Task BroadcastAsync(GameSession source, IMessage body)
    {
        _log.LogDebug("Guardian notice {Type} for {Role} not sent: no message id known", body.GetType().Name, source.Role?.Id);
        return Task.CompletedTask;
    }

    /// <summary>
    /// One tick of a guardian's timed area: with heal set, the owner is healed by description
    /// value 0 percent of max Hp (as the plain heal reaction does); otherwise the pet's effect
    /// lands around the point, or around the owner when none is given.
    /// </summary>
    private async Task GuardianPrimeAreaAsync(GameSession s, GuardianPetRules.Skill pet, ActiveSkillCast action,
        Vec3? center, bool heal = false)
    {
        bool Current() => CurrentCastMap(s, action) && _pets.GuardianEquipped(s, pet);
        if (!Current()) return;
        if (heal)
        {
            if (pet.Passive is not { } passive) return;
            long amount = (long)Math.Max(0, Math.Floor(_character.Stats(s)[AttributeId.MaxHp] * GuardianPetRules.Description(pet, 0) / 100));
            await GuardianHealAsync(s, s, (int)GameData.Int(passive, "_iID"), action.Id, amount, Current);
            return;
        }
        await ApplyEffectsAsync(s, GuardianProcAction(s, pet, action, pet.Effect), center ?? s.Position);
    }

    /// <summary>
    /// A timed area hit at a point, for as long as the cast holds the same attachment lease. The
    /// target id and delay are not used by the callers (both 0) and are kept for their shape.
    /// </summary>
    private async Task AreaSkillHitAsync(GameSession s, ActiveSkillCast action, long targetId, int delayMs,
        float x, float y, float z, AttachmentLease lease)
    {
        if (!ReferenceEquals(s.Attachment, lease) || lease.Cancelled || !CurrentCastMap(s, action)) return;
        await ApplyEffectsAsync(s, action, new Vec3 { X = x, Y = y, Z = z });
    }

    /// <summary>
    /// A timed guardian hit from a linked skill's logic data: its first value names the skill
    /// group, whose row at the pet's star lands around the owner.
    /// </summary>
    private async Task AreaDamageAsync(GameSession source, ActiveSkillCast parent, JsonElement logicData, int star)
    {
        if (!CurrentCastMap(source, parent) || logicData.ValueKind != JsonValueKind.Array || logicData.GetArrayLength() == 0) return;
        int group = (int)(GameData.Number(logicData[0]) ?? 0);
        if (group <= 0 || GuardianSkillAtStar(group, star) is not { } skill) return;
        var row = GuardianPetRules.CopyObject(skill);
        row["_ro3GuardianProc"] = true;
        var proc = new ActiveSkillCast
        {
            Id = parent.Id, OwnerId = parent.OwnerId, WorldScene = parent.WorldScene,
            SceneGeneration = parent.SceneGeneration, Attachment = parent.Attachment,
            Row = JsonSerializer.SerializeToElement(row),
            Origin = source.Position.Clone(),
            Request = new CastSkillReq
            {
                SkillId = (int)GameData.Int(skill, "_iID"),
                TargetPos = source.Position.Clone(), Face = parent.Request.Face,
            },
            StartMs = Now, ChantMs = 0, ActionMs = 1,
            SourceEligible = () => CurrentCastMap(source, parent),
        };
        await ApplyEffectsAsync(source, proc, source.Position);
    }
}
