/*
 * Lists the blob formats the snapshot reader tells apart and opens an empty partial holdings
 * record.
 */
using System.Buffers.Binary;

namespace LansaNix.Server.Economy;

public static partial class EconomySnapshotReader
{
    private enum BlobFormat
    {
        Json, Protobuf, Mailbox, TerritoryRole, RawEpoch, StringSet
    }

    internal sealed partial record EscrowObservedHoldings
    {
    }

}
