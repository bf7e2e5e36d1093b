using System.Net.Http.Json;
using Microsoft.Data.Sqlite;

namespace LansaNix.Tests.Server.Host;

public sealed class BackupRestoreTests
{
    private static bool HasAccount(string dataDir, string name)
    {
        // Pooling is off so that disposing the connection really closes the file, which the
        // restore later replaces.
        using var db = new SqliteConnection($"Data Source={Path.Combine(dataDir, "lansanix.db")};Mode=ReadOnly;Pooling=False");
        db.Open();
        using var query = db.CreateCommand();
        query.CommandText = "SELECT count(*) FROM account WHERE name = $name";
        query.Parameters.AddWithValue("$name", name);
        return (long)query.ExecuteScalar()! > 0;
    }

    [Fact]
    public async Task The_start_backs_up_a_panel_restore_runs_as_the_server_stops_and_the_command_line_restores()
    {
        // A server of its own: the restore stops it.
        using var server = new ServerFixture([]);
        var backups = Path.Combine(server.DataDir, "backups");
        // The start writes its backup in the background: this waits up to 100 × 100 ms = 10 s for
        // it to appear.
        for (var i = 0; i < 100 && !Directory.EnumerateFiles(backups, "lansanix-*.db").Any(); i++) await Task.Delay(100);
        // Exactly one backup exists after the start, and the schedule names it by file name alone.
        var backup = Path.GetFileName(Assert.Single(Directory.GetFiles(backups, "lansanix-*.db")));
        var panel = await OwnServer.PanelAsync(server);
        Assert.True(HasAccount(server.DataDir, ServerFixture.Gm));

        // Zero minutes plans the restore for now.
        var planned = await panel.PostAsJsonAsync("/api/admin/server/schedule", new { kind = "restore", minutes = 0, reason = "", backup });
        Assert.True(planned.IsSuccessStatusCode, await planned.Content.ReadAsStringAsync());
        using (var wait = new CancellationTokenSource(TimeSpan.FromSeconds(30))) await server.Process.WaitForExitAsync(wait.Token);
        // A restore is a restart: whatever runs the server starts it again.
        Assert.Equal(75, server.Process.ExitCode);
        Assert.Contains(" restored " + backup, File.ReadAllText(Path.Combine(server.DataDir, "restore-result.txt")));
        // The database is the one of the start again, from before the GM's first login.
        Assert.False(HasAccount(server.DataDir, ServerFixture.Gm));

        var data = "--LansaNix:DataDir=" + server.DataDir;
        // A backup file that does not exist is refused with exit code 1, before the real one is
        // restored by name.
        var (exit, output) = await OwnServer.RunAsync("--restore-backup", Path.Combine(backups, "none.db"), data);
        Assert.Equal(1, exit);
        Assert.Contains("Restore refused", output);
        (exit, output) = await OwnServer.RunAsync("--restore-backup", Path.Combine(backups, backup), data);
        Assert.Equal(0, exit);
        Assert.Contains("Restored", output);
    }
}
