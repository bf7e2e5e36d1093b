/*
 * Lists the value shapes a config entry can hold, from single scalars to rows and raw values.
 */
using System.Collections.Frozen;
using System.Text.Json;
using Microsoft.Data.Sqlite;

namespace LansaNix.Server.Data.Config;

public enum ConfigKind
{
    Integral,
    Integral32,
    Number,
    Bool,
    Text,
    Ints,
    Numbers,
    IntRows,
    NumberRows,
    Texts,
    Pairs,
    Raw
}
