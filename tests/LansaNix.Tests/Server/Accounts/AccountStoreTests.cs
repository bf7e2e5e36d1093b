using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using LansaNix.Server;
using LansaNix.Server.Accounts;
using static LansaNix.Server.Accounts.AccountStore;

namespace LansaNix.Tests.Server.Accounts;

public sealed class AccountStoreTests : IDisposable
{
    /// <summary>
    /// Each test class instance gets its own temporary folder, so no test reads another test's
    /// database; Dispose deletes it with everything in it.
    /// </summary>
    private readonly string _dir = Directory.CreateTempSubdirectory("lansanix-accounts-").FullName;
    private readonly IOptions<ServerOptions> _options;

    public AccountStoreTests() =>
        _options = Options.Create(new ServerOptions { DataDir = _dir, Backup = new() { ReserveMegabytes = 0 } });

    public void Dispose() => Directory.Delete(_dir, true);

    [Fact]
    public async Task An_account_and_its_role_are_read_back_after_the_store_is_reopened()
    {
        long id;
        string token;
        // The first store is disposed before the second opens, so everything asserted below is
        // read back from the files rather than from the first instance.
        using (var store = new AccountStore(_options))
        {
            Assert.Equal(LoginResult.Registered, (await store.SignInAsync("Alice", "secret")).Result);
            token = await store.IssueSdkTokenAsync("Alice");
            // The last two arguments come back as Career 2 and Hair 3 in the check below.
            id = new RoleStore(store).Create("Alice", 1, "Hero", 1, 2, 3).Id;
        }
        using (var store = new AccountStore(_options))
        {
            // The name matches in any case and answers with the stored spelling; the password must match.
            Assert.Equal(new SignIn(LoginResult.Ok, "Alice"), await store.SignInAsync("alice", "secret"));
            Assert.Equal(LoginResult.BadPassword, (await store.SignInAsync("Alice", "wrong")).Result);
            // With register: false an unknown name is reported, not created.
            Assert.Equal(LoginResult.Unknown, (await store.SignInAsync("Bob", "secret", register: false)).Result);
            // The SDK login's token still names the account; an engine sign is another kind.
            Assert.Equal("Alice", await store.ResolveSdkTokenAsync(token));
            Assert.Null(await store.ResolveEngineSignAsync(token));
            var roles = new RoleStore(store);
            var role = Assert.Single(roles.ForAccount("Alice"));
            Assert.Equal((id, "Hero", 2, 3), (role.Id, role.Name, role.Career, role.Hair));
            // A deleted role is no longer listed, and only its own account may delete it.
            Assert.False(roles.Delete("Mallory", id));
            Assert.True(roles.Delete("Alice", id));
            Assert.Empty(await roles.ForAccountAsync("Alice"));
        }
    }

    [Fact]
    public void A_second_server_cannot_take_a_data_folder_already_held()
    {
        // The hold lasts until it is disposed. Once it is released the folder can be taken again,
        // as the last line shows.
        var held = RealmLock.Acquire(_dir);
        Assert.Throws<InvalidOperationException>(() => RealmLock.Acquire(_dir));
        held.Dispose();
        RealmLock.Acquire(_dir).Dispose();
    }

    [Fact]
    public async Task A_backup_restores_the_database_as_it_was_when_copied()
    {
        string copy;
        using (var store = new AccountStore(_options))
        {
            await store.SignInAsync("Carol", "one");
            // The copy is taken after Carol signs up and before Dave does, so a restore must bring
            // back Carol but not Dave.
            copy = new DatabaseBackup(_options, store, NullLogger<DatabaseBackup>.Instance).Backup();
            await store.SignInAsync("Dave", "two");
        }
        // A running server holds the realm, so a restore is refused and nothing is touched.
        using (RealmLock.Acquire(_dir))
            Assert.Throws<InvalidOperationException>(() => DatabaseRestore.Restore(_dir, copy));
        // With the realm free, the restore goes ahead and returns a folder that is checked to hold
        // lansanix.db.
        var saved = DatabaseRestore.Restore(_dir, copy);
        Assert.True(File.Exists(Path.Combine(saved!, "lansanix.db")));
        using (var store = new AccountStore(_options))
        {
            Assert.Equal(LoginResult.Ok, (await store.SignInAsync("Carol", "one", register: false)).Result);
            Assert.Equal(LoginResult.Unknown, (await store.SignInAsync("Dave", "two", register: false)).Result);
        }
    }
}
