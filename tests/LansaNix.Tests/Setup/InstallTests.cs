using System.Security.Cryptography;
using System.Text;
using LansaNix.Setup;
using LansaNix.Setup.Install;
using Microsoft.AspNetCore.Builder;

namespace LansaNix.Tests.Setup;

/// <summary>install and update against the stand-in update server (stubs/GameUpdates) on loopback.</summary>
[Collection("LansaNix.exe")]
public sealed class InstallTests : IAsyncLifetime, IUiSink
{
    private readonly string _home = Directory.CreateTempSubdirectory("lansanix-home-").FullName;
    /// <summary>
    /// The override file sits beside the program rather than in the temp home, so DisposeAsync must
    /// delete it.
    /// </summary>
    private readonly string _config = Path.Combine(SetupHome.AppDir, PublisherConfig.OverrideFile);
    private readonly Dictionary<string, byte[]> _served = [];
    /// <summary>
    /// One key is written into the config and also signs every manifest, so published releases pass
    /// the signature check.
    /// </summary>
    private readonly RSA _key = RSA.Create(3072);
    private readonly List<string> _said = [];
    private WebApplication _server = null!;
    private string _origin = "";

    public async Task InitializeAsync()
    {
        // Port 0 lets the system pick a free port; the real address is read from Urls after start.
        _server = GameUpdates.Serve(_served, "http://127.0.0.1:0");
        await _server.StartAsync();
        _origin = _server.Urls.First() + "/";
        // LansaNix.exe asks only the server this file names.
        File.WriteAllText(_config, GameUpdates.Config(_origin, _key));
        // Ui.Sink is static, and the shared collection keeps these tests from running beside
        // others that set it.
        Ui.Sink = this;
    }

    public async Task DisposeAsync()
    {
        Ui.Sink = null;
        File.Delete(_config);
        await _server.DisposeAsync();
        _key.Dispose();
        Directory.Delete(_home, true);
    }

    void IUiSink.Message(UiKind kind, string text) => _said.Add(text);

    void IUiSink.Progress(string stage, long done, long total)
    {
    }

    /// <summary>
    /// Every command runs against the temp home, with --yes so no prompt waits for input.
    /// </summary>
    private int Run(params string[] args) => Program.Main([.. args, "--home", _home, "--yes"]).GetAwaiter().GetResult();

    private void Publish(string folder, long sequence)
    {
        foreach (var (path, bytes) in GameUpdates.Publish(folder, sequence, _origin, _key))
            _served[path] = bytes;
    }

    /// <summary>
    /// This re-signs the changed manifest with the publisher key, so only the change itself can
    /// make the install fail.
    /// </summary>
    private void Resign(Func<string, string> change)
    {
        byte[] manifest = Encoding.UTF8.GetBytes(change(Encoding.UTF8.GetString(_served[GameUpdates.Manifest])));
        _served[GameUpdates.Manifest] = manifest;
        _served[GameUpdates.Signature] = _key.SignData(manifest, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
    }

    [Fact]
    public void Install_writes_the_signed_release_and_update_gets_only_what_changed()
    {
        using var source = SetupTests.Game();
        string folder = Path.Combine(_home, "game");
        Publish(source.Dir, 1);

        Assert.Equal(0, Run("install", folder));
        string item = Path.Combine("ro3_Data", "StreamingAssets", "Recovery", "LuaPayload", "Config", "DataConfig", "ItemConfig.lua.bytes");
        Assert.Equal(File.ReadAllBytes(Path.Combine(source.Dir, item)), File.ReadAllBytes(Path.Combine(folder, item)));
        Assert.Equal(folder, Settings.Load().ClientDir);

        // One file changes and sequence 2 is published, so update must fetch exactly one item, the
        // size of that file.
        File.AppendAllText(Path.Combine(source.Dir, item), "\n");
        Publish(source.Dir, 2);
        Assert.Equal(0, Run("update", folder));
        Assert.Contains(_said, s => s.EndsWith(", 1 to get (" + Ui.Size(new FileInfo(Path.Combine(source.Dir, item)).Length) + ")"));
        Assert.Equal(File.ReadAllBytes(Path.Combine(source.Dir, item)), File.ReadAllBytes(Path.Combine(folder, item)));
        Assert.Equal(2, Settings.Load().InstalledSequence[folder]);
    }

    [Fact]
    public void Install_refuses_a_bad_signature_a_package_outside_the_origins_and_an_older_release()
    {
        using var source = SetupTests.Game();
        string folder = Path.Combine(_home, "game");
        Publish(source.Dir, 1);
        byte[] manifest = _served[GameUpdates.Manifest];

        // Swapping the second-to-last byte for a space keeps the length but changes the signed
        // bytes.
        _served[GameUpdates.Manifest] = [.. manifest[..^2], (byte)' ', manifest[^1]];
        Assert.Equal(1, Run("install", folder));
        Assert.Contains("The game download information is not signed by the publisher.", _said);

        _served[GameUpdates.Manifest] = manifest;
        // This manifest is properly signed but points its packages to another host, so only the
        // origin check can reject it.
        Resign(text => text.Replace(_origin + "packages/", "https://elsewhere.invalid/packages/"));
        Assert.Equal(1, Run("install", folder));
        Assert.Contains(_said, s => s.StartsWith("Genesis' manifest points outside its own servers"));

        // Republishing undoes the re-signed manifest before the next case.
        Publish(source.Dir, 1);
        Settings settings = Settings.Load();
        // Sequence 3 is newer than the offered 1, so install refuses and writes no files.
        settings.InstalledSequence[folder] = 3;
        settings.Save();
        Assert.Equal(1, Run("install", folder));
        Assert.Contains("The servers offer release 1, older than the 3 already installed here.", _said);
        Assert.Empty(Directory.GetFiles(folder, "*", SearchOption.AllDirectories));
    }

    [Fact]
    public async Task A_package_whose_hash_does_not_match_is_not_kept()
    {
        using var source = SetupTests.Game();
        Publish(source.Dir, 1);
        string package = _served.Keys.First(k => k.StartsWith("packages/"));
        // Reversing the bytes keeps the package's size but not its hash.
        _served[package] = [.. _served[package].Reverse()];
        using HttpClient http = new();
        // One attempt with no backoff makes the failure surface at once.
        ClientInstaller installer = new(PublisherConfig.Load(SetupHome.AppDir), http, Path.Combine(_home, "downloads"))
        {
            MaxAttempts = 1,
            Backoff = _ => TimeSpan.Zero,
        };
        // The wanted package is the one whose id appears in the served path.
        ReleaseManifest.Package wanted = (await installer.FetchAsync()).Full.Packages.First(p => package.Contains(p.Id));

        InstallException e = await Assert.ThrowsAsync<InstallException>(() => installer.DownloadAsync(wanted));

        Assert.Contains("A downloaded package was damaged.", e.Message);
        Assert.Empty(Directory.GetFiles(Path.Combine(_home, "downloads")));
    }
}
