using System.Text.Json;
using Google.Protobuf;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Economy;

namespace LansaNix.Server.Game;

public sealed partial class GuildLeagueService : IGameTicker
{
    /// <summary>
    /// Values run from zero in declaration order, so reordering or inserting members changes their
    /// numbers.
    /// </summary>
    internal enum Kind { Guard, Commander, Boss, Courtyard }
}
