/*
 * Holds a role's bag info parsed from protobuf bytes; null or empty bytes give an empty
 * DBItemsInfo.
 */
using Romsg;

namespace LansaNix.Server.Game;

/// Per-role bag snapshot (DBItemsInfo bundle incl. MedicinesAutoUse).
public sealed class RoleBagState
{
    public DBItemsInfo Info { get; set; }

    public int LastNotifiedCartSize { get; set; }

    public RoleBagState(byte[] bytes)
    {
        Info = (bytes is { Length: > 0 })
            ? DBItemsInfo.Parser.ParseFrom(bytes)
            : new DBItemsInfo();
    }
}
