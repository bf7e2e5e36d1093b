using System.Collections.Generic;
using LansaNix.Server.Economy;

namespace LansaNix.Server.Accounts.Persistence;

/// <summary>Commit material derived from one economy transaction plan.</summary>
internal sealed record EconomyLedgerCommit(
    string OperationId, string ActorAccount, long ActorRoleId, string CommandKind,
    string RequestFingerprint, string IntentHash, byte[] IntentPayload, string SourceKey,
    long EffectiveUtcMs, byte[] Outcome, byte[] ChildReceipts, string BeforeRevisions,
    string AfterRevisions, IReadOnlyList<EconomyLeg> Legs);
