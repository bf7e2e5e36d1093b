namespace LansaNix.Server.Economy;

public sealed partial class EconomyOutcomeUnknownException
{
    /// <summary>The write failed and reading its receipt back failed too, so whether the
    /// operation committed is not known; both failures are kept.</summary>
    public EconomyOutcomeUnknownException(string operationId, Exception write, Exception resolve)
        : base($"Economy operation {operationId} has an unknown outcome: its write and the receipt read both failed.",
            new AggregateException(write, resolve))
        => OperationId = operationId;
}

internal sealed partial class EconomySchemaMissingException
{
    public EconomySchemaMissingException(string table)
        : base($"Economy table {table} or one of its columns is missing.")
        => Table = table;
}
