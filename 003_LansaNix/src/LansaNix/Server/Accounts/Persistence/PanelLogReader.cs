using Microsoft.Data.Sqlite;

namespace LansaNix.Server.Accounts.Persistence;

/// <summary>A single resource leg with its actor, command and counterparty.
/// Kind/compartment numeric codes travel as-is so the presentation service
/// derives labels from the canonical enums (never duplicated strings).</summary>
internal sealed record PanelEconomyRow(
    long Id, long RecordedMs, string Account,
    int OwnerKind, string OwnerId, string OwnerName,
    string Command, int Reason,
    int LegKind, int AssetKind, long AssetId, long Delta, int Compartment,
    int? CounterpartyKind, string? CounterpartyId, string? CounterpartyName,
    string Operation);

/// <summary>Server-side filters for the economy log.</summary>
internal sealed record PanelEconomyFilter(string? Account, string? Character,
    IReadOnlyList<long> Assets, long? FromMs, long? ToMs);
