/*
 * Immutable records for economy amounts: an asset paired with a quantity, and a snapshot of base
 * and job level and experience before and after a reward.
 */
using System.Collections.Generic;

namespace LansaNix.Server.Economy;

public readonly record struct EconomyQuantity(EconomyAsset Asset,long Quantity);

/// <summary>
/// Cost tables and goods lists default to null and cap discards to zero, so callers pass only the
/// parts that apply.
/// </summary>
public sealed record EconomyRewardEvidence(int BeforeBaseLevel,long BeforeBaseExp,
 int AfterBaseLevel,long AfterBaseExp,int BeforeJobLevel,long BeforeJobExp,
 int AfterJobLevel,long AfterJobExp,long ResolvedBaseExp,long ResolvedJobExp,
 IReadOnlyList<long>? BaseLevelCosts=null,IReadOnlyList<long>? JobLevelCosts=null,
 long BaseCapDiscard=0,long JobCapDiscard=0,
 IReadOnlyList<EconomyQuantity>? OriginalGoods=null,
 IReadOnlyList<EconomyQuantity>? ConvertedInputs=null,
 IReadOnlyList<EconomyQuantity>? ConvertedOutputs=null);
