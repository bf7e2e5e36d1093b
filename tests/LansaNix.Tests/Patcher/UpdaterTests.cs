using LansaNix.Patcher;

namespace LansaNix.Tests.Patcher;

public class UpdaterTests
{
    /// <summary>
    /// These chunk sizes are small next to the 100 000-byte data file. A one-byte change then
    /// touches few chunks, which the reuse assertion below relies on.
    /// </summary>
    static readonly ChunkingParameters Small = new(1024, 4096, 16384);

    static Task<PublishResult> Publish(string repo, string folder, string version) => Publisher.PublishAsync(new PublishOptions
    {
        Files = Publisher.CollectDirectory(folder, "", _ => false),
        RepoDirectory = repo, Version = version, Channel = "live", LaunchExe = "game.exe", Chunking = Small, CompressionLevel = 3,
    });

    [Fact]
    public async Task Publishes_releases_and_updates_a_folder_reusing_what_it_has()
    {
        string source = Temp.Folder(), repo = Temp.Folder(), target = Temp.Folder();
        var data = new byte[100_000];
        // Seed 1 keeps the data identical across runs. Random bytes barely compress, so the byte
        // counts come from chunk reuse.
        new Random(1).NextBytes(data);
        File.WriteAllText(Path.Combine(source, "game.exe"), "v1");
        File.WriteAllText(Path.Combine(source, "old.txt"), "gone in 2.0");
        File.WriteAllBytes(Path.Combine(source, "data.bin"), data);
        await Publish(repo, source, "1.0");

        using var server = new FolderServer(repo);
        using var client = new RepositoryClient(server.Uri);
        var updater = new Updater(new InstallLayout(target), client);
        var check = await updater.CheckAsync("live", default);
        Assert.True(check.UpdateRequired);
        var first = await updater.UpdateAsync(check.Channel, false, null, default);
        // All three files (game.exe, old.txt, data.bin) are new to the empty folder.
        Assert.Equal(3, first.ChangedFiles);
        Assert.Equal(data, File.ReadAllBytes(Path.Combine(target, "data.bin")));

        // Flipping one bit in the middle changes only data.bin. With old.txt removed, that gives
        // one changed file and one deleted.
        data[50_000] ^= 1;
        File.WriteAllBytes(Path.Combine(source, "data.bin"), data);
        File.Delete(Path.Combine(source, "old.txt"));
        await Publish(repo, source, "2.0");
        var second = await updater.UpdateAsync((await updater.CheckAsync("live", default)).Channel, false, null, default);
        Assert.Equal((1, 1), (second.ChangedFiles, second.DeletedFiles));
        Assert.True(second.ReusedBytes > second.DownloadedBytes);
        Assert.Equal(data, File.ReadAllBytes(Path.Combine(target, "data.bin")));
        Assert.False(File.Exists(Path.Combine(target, "old.txt")));
        // Empty means every file matches the recorded state after the update.
        Assert.Empty(updater.QuickVerify(updater.LoadState()!));

        // A channel pointed back at 1.0 rolls the folder back.
        await Publisher.SetChannelAsync(repo, "live", "1.0", null);
        var back = await updater.CheckAsync("live", default);
        Assert.True(back.UpdateRequired);
        await updater.UpdateAsync(back.Channel, false, null, default);
        Assert.Equal("gone in 2.0", File.ReadAllText(Path.Combine(target, "old.txt")));
        Assert.Equal("1.0", updater.LoadState()!.Version);
    }

    [Fact]
    public async Task Refuses_a_bad_manifest_and_rolls_an_interrupted_commit_forward()
    {
        string source = Temp.Folder(), repo = Temp.Folder(), target = Temp.Folder();
        File.WriteAllText(Path.Combine(source, "game.exe"), "v1");
        var channel = (await Publish(repo, source, "1.0")).Channel;
        using var server = new FolderServer(repo);
        using var client = new RepositoryClient(server.Uri);
        var updater = new Updater(new InstallLayout(target), client);

        // A manifest whose bytes do not match the channel's hash.
        var wrongHash = new ChannelInfo { Channel = "live", Manifest = channel.Manifest, ManifestSha256 = new string('0', 64) };
        // The hash check fails before the manifest is used, so nothing in the folder changes.
        await Assert.ThrowsAsync<PatcherException>(() => updater.UpdateAsync(wrongHash, false, null, default));

        // A manifest that names a path outside the folder.
        var evil = new Manifest { Version = "6.6", Files = [new ManifestFile { Path = "../evil.txt" }] }.ToCompressedBytes();
        // The file goes where the server can serve it, and its real hash is given. The refusal
        // therefore comes from the "../" path alone.
        File.WriteAllBytes(Path.Combine(repo, "manifests", "6.6.json.zst"), evil);
        var unsafePath = new ChannelInfo { Channel = "live", Manifest = "manifests/6.6.json.zst", ManifestSha256 = Hashing.Sha256Hex(evil) };
        await Assert.ThrowsAsync<InvalidDataException>(() => updater.UpdateAsync(unsafePath, false, null, default));

        // The commit cannot replace game.exe while something stands in its place; the journal stays,
        // and the next run finishes the commit.
        Directory.CreateDirectory(Path.Combine(target, "game.exe", "busy"));
        // The directory at game.exe makes the commit fail after the journal is written.
        await Assert.ThrowsAsync<PatcherException>(() => updater.UpdateAsync(channel, false, null, default));
        // A failed commit writes no state file.
        Assert.Null(LocalState.Load(Path.Combine(target, ".lansanix", "state.json")));
        Directory.Delete(Path.Combine(target, "game.exe"), true);
        // Once the blocker is gone, LoadState alone completes the journaled commit: both the
        // version and game.exe's content come out right.
        Assert.Equal("1.0", updater.LoadState()!.Version);
        Assert.Equal("v1", File.ReadAllText(Path.Combine(target, "game.exe")));
    }

    [Fact]
    public async Task A_publish_that_cannot_write_its_chunks_reports_the_error()
    {
        string source = Temp.Folder(), repo = Temp.Folder();
        var data = new byte[100_000];
        new Random(1).NextBytes(data);
        File.WriteAllBytes(Path.Combine(source, "game.exe"), data);
        // A file where the chunk folder belongs fails every chunk write, as a full disk would.
        File.WriteAllText(Path.Combine(repo, "chunks"), "");
        // If the error never surfaces, the token ends the wait after 30 seconds instead of letting
        // it hang.
        using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(30));
        var error = await Assert.ThrowsAnyAsync<Exception>(() => Publisher.PublishAsync(new PublishOptions
        {
            Files = Publisher.CollectDirectory(source, "", _ => false),
            RepoDirectory = repo, Version = "1.0", Channel = "live", LaunchExe = "game.exe", Chunking = Small, CompressionLevel = 3, Workers = 1,
        }, null, timeout.Token));
        // GetBaseException unwraps any wrapping, so the test holds whether the IOException arrives
        // bare or inside another exception.
        Assert.IsAssignableFrom<IOException>(error.GetBaseException());
    }
}
