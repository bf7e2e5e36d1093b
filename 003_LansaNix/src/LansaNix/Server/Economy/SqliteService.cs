using Microsoft.Data.Sqlite;

namespace LansaNix.Server.Economy;

/// <summary>The snapshot reader's connection together with the read transaction its commands
/// must join.</summary>
internal sealed class SqliteService(SqliteConnection connection, SqliteTransaction? transaction)
{
    internal SqliteCommand CreateCommand()
    {
        var command = connection.CreateCommand();
        command.Transaction = transaction;
        return command;
    }
}
