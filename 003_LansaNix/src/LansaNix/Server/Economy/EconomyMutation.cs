/*
 * Builds an immutable, validated record of one economy command: who acts, which command kind, what
 * it costs and grants, the resolved outcome bytes, and optional reward or progression evidence.
 * The constructor checks each input, copies every collection and byte array, and then serialises
 * the fields into canonical JSON whose SHA-256 becomes IntentHash. The static kind predicates
 * choose which limits apply and which evidence is allowed. ValidateRewardEvidence checks that EXP
 * arithmetic and conversion bookkeeping explain the final goods. LegacyIntent yields an
 * alternative hash that embeds the outcome itself rather than its hash.
 */
using System.Security.Cryptography;
using System.Text.Json;
namespace LansaNix.Server.Economy;
public sealed class EconomyMutation
{
    /// <summary>
    /// Family and progression kinds may carry up to 8192 quantities and a 1,048,576-byte intent;
    /// every other kind is held to 32 quantities and 65,536 bytes.
    /// </summary>
    public const int MaxFamilyQuantities = 8192;
    public const int MaxFamilyIntentBytes = 1_048_576;
    readonly byte[] intentPayload; readonly byte[] outcome;
    public bool IsFamily => IsFamilyKind(CommandKind);
    public bool IsProgression => IsProgressionKind(CommandKind);
    /// <summary>
    /// After the six-character "cd13c/" prefix, the rest must equal a listed family or start with
    /// that family plus '-', so "cd13c/skill-up" matches but "cd13c/skills" does not.
    /// </summary>
    public static bool IsProgressionKind(string kind) => kind.StartsWith("cd13c/", StringComparison.Ordinal) && new[] { "life", "season", "skill", "cast" }.Any(family => kind[6..] == family || kind[6..].StartsWith(family + "-", StringComparison.Ordinal));
    /// <summary>
    /// Accepts whatever CharacterFamilyEconomy.IsKind accepts, plus "cd13b/" kinds matched by the
    /// same exact-or-hyphen rule used for progression.
    /// </summary>
    public static bool IsFamilyKind(string kind) => CharacterFamilyEconomy.IsKind(kind) || (kind.StartsWith("cd13b/", StringComparison.Ordinal) && new[] { "pet", "mount", "wardrobe", "totem", "emblem", "genre", "valhalla", "paragon" }.Any(family => kind[6..] == family || kind[6..].StartsWith(family + "-", StringComparison.Ordinal)));
    public string OperationId { get; } public string ActorAccount { get; } public long ActorRoleId { get; }
    public string CommandKind { get; } internal EconomyCatalog? ProgressionCatalog { get; }
    public string? PlanFingerprint { get; }
    /// <summary>
    /// Returns a new instance, so the full constructor validation runs again and IntentHash is
    /// recomputed with the fingerprint included. Passing null reward evidence is consistent because
    /// no reward command starts with "cd13c/".
    /// </summary>
    internal EconomyMutation BindProgressionPlan(string fingerprint) => IsProgression ? new EconomyMutation(OperationId, ActorAccount, ActorRoleId, CommandKind, RequestFingerprint, SourceKey, EffectiveUtcMs, Costs, Goods, Outcome, null, ProgressionCatalog, fingerprint) : throw new InvalidOperationException("Only C/D 13c binds progression plans.");
    public string RequestFingerprint { get; } public string IntentHash { get; }
    /// <summary>
    /// Hands out a copy so callers cannot alter the bytes that IntentHash was computed from.
    /// </summary>
    public byte[] IntentPayload => (byte[])intentPayload.Clone();
    public string SourceKey { get; }
    public long EffectiveUtcMs { get; }
    public IReadOnlyList<EconomyQuantity> Costs { get; } public IReadOnlyList<EconomyQuantity> Goods { get; }
    public EconomyRewardEvidence? RewardEvidence { get; }
    public byte[] Outcome => (byte[])outcome.Clone();
    public EconomyMutation(string operationId, string actorAccount, long actorRoleId, string commandKind, string requestFingerprint, string sourceKey, long effectiveUtcMs, IReadOnlyList<EconomyQuantity> costs, IReadOnlyList<EconomyQuantity> goods, byte[] outcome, EconomyRewardEvidence? rewardEvidence = null, EconomyCatalog? progressionCatalog = null, string? planFingerprint = null)
    {
        // Rejects null, empty, whitespace-only or over-limit values and names the offending
        // parameter in the exception.
        string Required(string value, int limit, string name){ if(string.IsNullOrWhiteSpace(value)||value.Length>limit) throw new ArgumentException(name+" is missing or too long.",name); return value; }
        OperationId = Required(operationId,128,nameof(operationId)); ActorAccount=Required(actorAccount,512,nameof(actorAccount)); ArgumentOutOfRangeException.ThrowIfNegativeOrZero(actorRoleId); ActorRoleId=actorRoleId; CommandKind=Required(commandKind,128,nameof(commandKind));
        // A catalog or plan fingerprint is accepted only when the command kind is a progression
        // kind.
        if(!IsProgression && (progressionCatalog is not null || planFingerprint is not null)) throw new ArgumentException("Progression evidence cannot authorize another family.");
        ProgressionCatalog=progressionCatalog; PlanFingerprint=planFingerprint;
        RequestFingerprint=Required(requestFingerprint,1024,nameof(requestFingerprint)); SourceKey=Required(sourceKey,512,nameof(sourceKey)); ArgumentOutOfRangeException.ThrowIfNegativeOrZero(effectiveUtcMs); EffectiveUtcMs=effectiveUtcMs;
        // ToArray snapshots the caller's lists, so later edits to them cannot change validated
        // data.
        Costs=Array.AsReadOnly((costs??throw new ArgumentNullException(nameof(costs))).ToArray()); Goods=Array.AsReadOnly((goods??throw new ArgumentNullException(nameof(goods))).ToArray());
        // Reward evidence must be present exactly when the command is a reward command, and absent
        // otherwise.
        var hasReward=IsRewardCommand(commandKind); if(hasReward!=(rewardEvidence is not null)) throw new ArgumentException("E04 reward commands require progression evidence; other commands cannot carry it.");
        // Empty cost and goods lists are allowed only for family, progression and reward kinds and
        // "cd13e/daily-reset". Each quantity and asset id must be positive, and the asset kind
        // must be Item or Currency.
        if(!IsFamily && !IsProgression && !hasReward && commandKind!="cd13e/daily-reset" && Costs.Count+Goods.Count==0 || Costs.Count+Goods.Count>(IsFamily||IsProgression?MaxFamilyQuantities:32) || Costs.Concat(Goods).Any(q=>q.Quantity<=0||q.Asset.Id<=0||q.Asset.Epoch!=""||q.Asset.Kind is not (EconomyAssetKind.Item or EconomyAssetKind.Currency))) throw new ArgumentException("Economy quantities must be bounded, positive catalog item/currency amounts.");
        // The evidence is frozen before it is validated, so the checks run on the same copied
        // arrays that are stored.
        RewardEvidence=rewardEvidence is null?null:Freeze(rewardEvidence); if(RewardEvidence is not null) ValidateRewardEvidence(RewardEvidence, Goods);
        // The outcome is copied and capped at 16,384 bytes.
        this.outcome=(byte[])(outcome??throw new ArgumentNullException(nameof(outcome))).Clone(); if(this.outcome.Length>16_384) throw new ArgumentException("Resolved outcome exceeds E01 receipt limit.",nameof(outcome));
        // This must run last because Canonical reads every property set above. The hash is
        // upper-case hex of SHA-256 over the UTF-8 JSON.
        intentPayload=Canonical(false); if(intentPayload.Length>(IsFamily||IsProgression?MaxFamilyIntentBytes:65_536)) throw new ArgumentException("Canonical intent exceeds receipt limit."); IntentHash=Convert.ToHexString(SHA256.HashData(intentPayload));
    }
    /// <summary>
    /// Costs and goods are sorted by kind, id and epoch, so the same set in any order gives
    /// identical bytes. Null members are omitted through CanonicalJson. The current form stores
    /// only the outcome's hash.
    /// </summary>
    byte[] Canonical(bool legacy)=>System.Text.Encoding.UTF8.GetBytes(JsonSerializer.Serialize(new
    {OperationId,ActorAccount,ActorRoleId,CommandKind,RequestFingerprint,SourceKey,EffectiveUtcMs,
      Costs=Costs.OrderBy(q=>(int)q.Asset.Kind).ThenBy(q=>q.Asset.Id).ThenBy(q=>q.Asset.Epoch,StringComparer.Ordinal).ToArray(),
      Goods=Goods.OrderBy(q=>(int)q.Asset.Kind).ThenBy(q=>q.Asset.Id).ThenBy(q=>q.Asset.Epoch,StringComparer.Ordinal).ToArray(),
      Outcome=legacy?Convert.ToBase64String(outcome):null,OutcomeHash=legacy?null:Convert.ToHexString(SHA256.HashData(outcome)),RewardEvidence,PlanFingerprint,DenominationsVersion=ProgressionCatalog?.DenominationsVersion},
      CanonicalJson));
    /// <summary>
    /// The legacy form embeds the outcome as Base64 instead of its hash and is not checked against
    /// the size limits.
    /// </summary>
    internal (string Hash,byte[] Payload) LegacyIntent(){var p=Canonical(true);return (Convert.ToHexString(SHA256.HashData(p)),p);}
    public static bool IsRewardCommand(string command)=>command is "monster-kill" or "gather-yield" or "tower-reward" or "world-revive" or "dungeon-reward" or "cd13e/gm-grant" or "cd13e/quest-award" or "cd13e/guild-award" or "cd13e/daily-stage" or "cd13e/achievement-award" or "cd13e/monsterhunt-award" or "cd13e/growthclass-award" or "cd13e/advguild-award" or "cd13e/library-award" or "cd13e/character-exp" or "cd13e/firstheart-award" or "cd13e/journey-victory" or "cd13e/grant";
    public static bool IsOwnedExchangeCommand(string command)=>command is "cd13e/tower-milestone" or "cd13e/journey-victory" or "cd13e/grant" or "cd13e/character-exp" or "cd13e/library-award" or "cd13e/quest-award" or "cd13e/guild-award" or "cd13e/daily-stage" or "cd13e/daily-reset" or "cd13e/achievement-award" or "cd13e/monsterhunt-award" or "cd13e/growthclass-award" or "cd13e/advguild-award" or "cd13e/firstheart-award" or "cd13e/gm-grant";
    /// <summary>
    /// The with-expression produces a copy whose lists are read-only snapshots, with null lists
    /// replaced by empty ones.
    /// </summary>
    static EconomyRewardEvidence Freeze(EconomyRewardEvidence value)=>value with{BaseLevelCosts=Array.AsReadOnly((value.BaseLevelCosts??Array.Empty<long>()).ToArray()),JobLevelCosts=Array.AsReadOnly((value.JobLevelCosts??Array.Empty<long>()).ToArray()),OriginalGoods=Array.AsReadOnly((value.OriginalGoods??Array.Empty<EconomyQuantity>()).ToArray()),ConvertedInputs=Array.AsReadOnly((value.ConvertedInputs??Array.Empty<EconomyQuantity>()).ToArray()),ConvertedOutputs=Array.AsReadOnly((value.ConvertedOutputs??Array.Empty<EconomyQuantity>()).ToArray())};
    public static void ValidateRewardEvidence(EconomyRewardEvidence e, IReadOnlyList<EconomyQuantity> finalGoods)
    {
        var bases=e.BaseLevelCosts??Array.Empty<long>();var jobs=e.JobLevelCosts??Array.Empty<long>();
        // Levels start at 1 or above and never fall. There is one cost per level gained, for
        // example base level 10 to 12 needs exactly two base costs. Base costs must be positive,
        // while job costs may be zero.
        if(e.BeforeBaseLevel<=0||e.BeforeJobLevel<=0||e.AfterBaseLevel<e.BeforeBaseLevel||e.AfterJobLevel<e.BeforeJobLevel||e.BeforeBaseExp<0||e.BeforeJobExp<0||e.AfterBaseExp<0||e.AfterJobExp<0||e.ResolvedBaseExp<0||e.ResolvedJobExp<0||e.BaseCapDiscard<0||e.JobCapDiscard<0||bases.Count!=e.AfterBaseLevel-e.BeforeBaseLevel||jobs.Count!=e.AfterJobLevel-e.BeforeJobLevel||bases.Any(x=>x<=0)||jobs.Any(x=>x<0)) throw new ArgumentException("Invalid E04 progression transition evidence.");
        // BigInteger avoids overflow. For example, before 50 plus resolved 300, minus costs 100
        // and 120, minus discard 0, must equal an after-EXP of 130.
        if((System.Numerics.BigInteger)e.BeforeBaseExp+e.ResolvedBaseExp-bases.Aggregate(System.Numerics.BigInteger.Zero,(sum,x)=>sum+x)-e.BaseCapDiscard!=e.AfterBaseExp||(System.Numerics.BigInteger)e.BeforeJobExp+e.ResolvedJobExp-jobs.Aggregate(System.Numerics.BigInteger.Zero,(sum,x)=>sum+x)-e.JobCapDiscard!=e.AfterJobExp) throw new ArgumentException("Resolved EXP does not explain committed level and remainder transitions.");
        var original=e.OriginalGoods??Array.Empty<EconomyQuantity>();var rawInputs=e.ConvertedInputs??Array.Empty<EconomyQuantity>();var outputs=e.ConvertedOutputs??Array.Empty<EconomyQuantity>();
        if(original.Count+rawInputs.Count+outputs.Count>64||original.Concat(rawInputs).Concat(outputs).Any(q=>q.Quantity<=0||q.Asset.Id<=0||q.Asset.Epoch!=""||q.Asset.Kind is not (EconomyAssetKind.Item or EconomyAssetKind.Currency))) throw new ArgumentException("Invalid E04 conversion evidence.");
        // Without conversion evidence, the final goods are not cross-checked.
        if(original.Count==0&&rawInputs.Count==0&&outputs.Count==0) return;
        // Per-asset ledger: original plus outputs minus inputs minus final goods must be zero. For
        // example, 100 of A with 40 of A converted into 2 of B requires final goods of 60 A and 2
        // B.
        var net=new Dictionary<EconomyAsset,System.Numerics.BigInteger>();
        foreach(var q in original) net[q.Asset]=net.GetValueOrDefault(q.Asset)+q.Quantity;
        foreach(var q in rawInputs) net[q.Asset]=net.GetValueOrDefault(q.Asset)-q.Quantity;
        foreach(var q in outputs) net[q.Asset]=net.GetValueOrDefault(q.Asset)+q.Quantity;
        foreach(var q in finalGoods) net[q.Asset]=net.GetValueOrDefault(q.Asset)-q.Quantity;
        if(net.Values.Any(x=>x!=0)) throw new ArgumentException("Original reward and conversion do not explain final goods.");
    }
    static readonly JsonSerializerOptions CanonicalJson=new(){DefaultIgnoreCondition=System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull};
}
public sealed class EconomyOperationConflictException:InvalidOperationException{public EconomyOperationConflictException(string message):base(message){}}
public sealed partial class EconomyOutcomeUnknownException:IOException{public string OperationId{get;}}
