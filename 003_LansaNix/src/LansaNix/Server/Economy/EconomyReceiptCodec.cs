/*
 * Defines two immutable records: a persisted receipt for one economy command and the child
 * receipts it holds, with unset optional child fields left null.
 */
namespace LansaNix.Server.Economy;

/// <summary>
/// Built with only Index and Type, a child receipt has a null Number, GeneratedIds, Flag, Payload
/// and Text.
/// </summary>
public sealed record EconomyChildReceipt(int Index, string Type, long? Number = null, IReadOnlyList<long>? GeneratedIds = null,
    bool? Flag = null, byte[]? Payload = null, string? Text = null);

/// <summary>
/// Record equality compares the byte arrays and the child list by reference, so separately built
/// receipts with equal contents are not equal.
/// </summary>
public sealed record EconomyPersistedReceipt(string RealmId, long CommitSequence, string OperationId, string ActorAccount,
    long ActorRoleId, string CommandKind, string RequestFingerprint, string IntentHash, byte[] IntentPayload,
    string SourceKey, long RecordedUtcMs, long EffectiveUtcMs, byte[] Outcome, int LegCount, string BeforeRevisions,
    string AfterRevisions, IReadOnlyList<EconomyChildReceipt> ChildReceipts);
