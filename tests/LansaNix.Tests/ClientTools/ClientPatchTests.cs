using LansaNix.ClientTools;
using Mono.Cecil;
using Mono.Cecil.Cil;

namespace LansaNix.Tests.ClientTools;

/// <summary>The stand-in game (stubs/game) copied into a folder of its own, patched there: its managed
/// modules, or the whole game with its program and data.</summary>
public sealed class StandInGame : IDisposable
{
    /// <summary>
    /// Each instance gets a fresh temporary folder, deleted with all its contents by Dispose.
    /// </summary>
    public string Dir { get; } = Directory.CreateTempSubdirectory("lansanix-game-").FullName;
    public string Managed => Path.Combine(Dir, ClientPatch.ManagedFolder);
    public static string Hooks => Path.Combine(AppContext.BaseDirectory, ClientPatch.HooksFile);

    public StandInGame(bool whole = false)
    {
        // With whole, every file of stubs/game is copied into Dir. Otherwise only the DLLs under
        // ro3_Data/Managed are copied, into Managed.
        string from = Path.Combine(LansaNix.Tests.Server.ServerFixture.Root, "stubs/game", whole ? "" : "ro3_Data/Managed");
        foreach (string file in Directory.GetFiles(from, whole ? "*" : "*.dll", SearchOption.AllDirectories))
        {
            string to = Path.Combine(whole ? Dir : Managed, Path.GetRelativePath(from, file));
            Directory.CreateDirectory(Path.GetDirectoryName(to)!);
            File.Copy(file, to);
        }
    }

    public byte[] Read(string file) => File.ReadAllBytes(Path.Combine(Managed, file));

    public void Dispose() => Directory.Delete(Dir, true);
}

public class ClientPatchTests
{
    static readonly string[] ModuleFiles = ["UnityEngine.CoreModule.dll", "UnityEngine.UI.dll", "Unity.TextMeshPro.dll", "Assembly-CSharp.dll"];

    // The hook calls in a patched method, as "Type.Method".
    static List<string> Calls(string dll, string type, string method)
    {
        // InMemory leaves the file unlocked, so it can be patched or overwritten again while this
        // module is read.
        using var module = ModuleDefinition.ReadModule(dll, new ReaderParameters { InMemory = true });
        // Counts only plain call instructions into a LansaNix. namespace, in instruction order and
        // across every overload of the name. So Assert.Equal checks both which hooks run and in
        // what order.
        return [.. module.GetType(type).Methods.Where(m => m.Name == method && m.HasBody)
            .SelectMany(m => m.Body.Instructions)
            .Where(i => i.OpCode == OpCodes.Call && i.Operand is MethodReference r && r.DeclaringType.Namespace.StartsWith("LansaNix."))
            .Select(i => ((MethodReference)i.Operand).DeclaringType.Name + "." + ((MethodReference)i.Operand).Name)];
    }

    [Fact]
    public void Apply_puts_each_hook_call_in_place()
    {
        using var game = new StandInGame();
        ClientPatch.Apply(game.Dir, StandInGame.Hooks, voice: true);

        string core = Path.Combine(game.Managed, "UnityEngine.CoreModule.dll"), ui = Path.Combine(game.Managed, "UnityEngine.UI.dll");
        string tmp = Path.Combine(game.Managed, "Unity.TextMeshPro.dll"), cs = Path.Combine(game.Managed, "Assembly-CSharp.dll");
        Assert.Equal(["UrlRewrite.Open"], Calls(core, "UnityEngine.Application", "OpenURL"));
        Assert.Equal(["TextureSwap.MapTexture"], Calls(ui, "UnityEngine.UI.RawImage", "set_texture"));
        Assert.Equal(["TextureSwap.MapSprite"], Calls(ui, "UnityEngine.UI.Image", "set_sprite"));
        Assert.Equal(["TextureSwap.MapUIMaterial"], Calls(ui, "UnityEngine.UI.Image", "set_material"));
        Assert.Equal(["TextureSwap.Enabled"], Calls(ui, "UnityEngine.UI.Graphic", "OnEnable"));
        // TextFit.Touch must come before Ro3Loc.Map in set_text.
        Assert.Equal(["TextFit.Touch", "Ro3Loc.Map"], Calls(tmp, "TMPro.TMP_Text", "set_text"));
        Assert.Equal(["TextFit.Touch", "Ro3Loc.MapAwake"], Calls(tmp, "TMPro.TextMeshProUGUI", "Awake"));
        Assert.Equal(["PlateSprites.Prepare", "SpriteRegion.TextureOf"], Calls(cs, "HUDUber.Image", "WriteImageToDynamic"));
        Assert.Equal(["Ro3Loc.MapHud"], Calls(cs, "HUDTextHelper", "SetWordCell"));
        // Every hook call in every overload of Get must be Ro3Loc.Map.
        Assert.All(Calls(cs, "HappyEngine.Runtime.NewRuntimeSystem.LauncherLanguage", "Get"), c => Assert.Equal("Ro3Loc.Map", c));
        Assert.Contains("Ro3Loc.Sid", Calls(cs, "LanguageMain", "Obf_gO"));
        Assert.Equal(["VoiceClient.Init"], Calls(cs, "NetworkLib.VoiceCallAdapter", "Obf_yyC"));
        // After a patch with voice, Assembly-CSharp holds none of the calls
        // VoiceStubPatch.NativeCalls reports.
        Assert.Empty(VoiceStubPatch.NativeCalls(ModuleDefinition.ReadModule(cs, new ReaderParameters { InMemory = true })));
        Assert.True(File.Exists(Path.Combine(game.Managed, ClientPatch.HooksFile)));
    }

    [Fact]
    public void Patching_again_starts_from_the_originals_and_restore_gives_them_back()
    {
        using var game = new StandInGame();
        // Byte copies of the four modules, taken before any patch, for the restore check.
        var originals = ModuleFiles.ToDictionary(f => f, game.Read);

        ClientPatch.Apply(game.Dir, StandInGame.Hooks, purchaseUrl: "https://shop.example/buy");
        // A second Apply without a purchase address: it must start from the originals, not stack
        // onto the first patch.
        ClientPatch.Apply(game.Dir, StandInGame.Hooks);
        Assert.True(ClientPatch.IsPatched(game.Dir));
        // One OnEnable hook call, not two, proves the second Apply did not patch the already
        // patched file.
        Assert.Single(Calls(Path.Combine(game.Managed, "UnityEngine.UI.dll"), "UnityEngine.UI.Graphic", "OnEnable"));
        // Restore returns how many modules it put back: all four here.
        Assert.Equal(ModuleFiles.Length, ClientPatch.Restore(game.Dir));

        Assert.All(ModuleFiles, f => Assert.Equal(originals[f], game.Read(f)));
        Assert.False(File.Exists(Path.Combine(game.Managed, ClientPatch.HooksFile)));
        Assert.False(ClientPatch.IsPatched(game.Dir));
    }

    [Fact]
    public void An_unknown_game_build_is_refused_before_anything_is_written()
    {
        using var game = new StandInGame();
        // A client whose own assembly lacks the types the patches look for.
        File.Copy(Path.Combine(game.Managed, "UnityEngine.UI.dll"), Path.Combine(game.Managed, "Assembly-CSharp.dll"), overwrite: true);
        // Apply must fail with InvalidOperationException and leave every module byte-for-byte as
        // it was.
        var before = ModuleFiles.ToDictionary(f => f, game.Read);

        Assert.Throws<InvalidOperationException>(() => ClientPatch.Apply(game.Dir, StandInGame.Hooks));
        Assert.All(ModuleFiles, f => Assert.Equal(before[f], game.Read(f)));
        Assert.False(ClientPatch.IsPatched(game.Dir));
        // A game folder that does not exist gives DirectoryNotFoundException.
        Assert.Throws<DirectoryNotFoundException>(() => ClientPatch.Apply(Path.Combine(game.Dir, "nowhere"), StandInGame.Hooks));
    }

    [Fact]
    public void A_game_calling_into_an_assembly_found_nowhere_is_still_patched()
    {
        using var game = new StandInGame();
        // The game's own code calls into a plugin whose assembly is in no folder the patcher searches.
        string cs = Path.Combine(game.Managed, "Assembly-CSharp.dll");
        using (var module = ModuleDefinition.ReadModule(cs, new ReaderParameters { InMemory = true }))
        {
            // A reference to an assembly present in no folder, used by one added method. Apply
            // must not fail on it.
            AssemblyNameReference plugin = new("Ro3.Plugin", new Version(1, 0));
            module.AssemblyReferences.Add(plugin);
            MethodDefinition caller = new("CallPlugin", MethodAttributes.Public | MethodAttributes.Static, module.TypeSystem.Void);
            caller.Body.GetILProcessor().Emit(OpCodes.Call, new MethodReference("Start", module.TypeSystem.Void, new TypeReference("Ro3", "Plugin", module, plugin)));
            caller.Body.GetILProcessor().Emit(OpCodes.Ret);
            module.GetType("LanguageMain").Methods.Add(caller);
            // Writing back to the same path works because the module was read InMemory.
            module.Write(cs);
        }

        ClientPatch.Apply(game.Dir, StandInGame.Hooks);
        Assert.True(ClientPatch.IsPatched(game.Dir));
    }

    [Fact]
    public void The_purchase_address_goes_into_the_installed_hooks_once()
    {
        using var game = new StandInGame();
        // An address that is not http(s) is refused with ArgumentException, before anything is
        // installed.
        Assert.Throws<ArgumentException>(() => ClientPatch.Apply(game.Dir, StandInGame.Hooks, purchaseUrl: "javascript:alert(1)"));
        ClientPatch.Apply(game.Dir, StandInGame.Hooks, purchaseUrl: "https://shop.example/buy");

        string installed = Path.Combine(game.Managed, ClientPatch.HooksFile);
        // The address sits as a string literal in UrlRewrite's IL of the installed hooks file.
        using (var hooks = ModuleDefinition.ReadModule(installed, new ReaderParameters { InMemory = true }))
            Assert.Contains(hooks.GetType("LansaNix.ClientHooks.UrlRewrite").Methods.SelectMany(m => m.Body.Instructions),
                i => i.OpCode == OpCodes.Ldstr && (string)i.Operand == "https://shop.example/buy");
        // The slot is filled: a second address on the same file is refused.
        Assert.Throws<InvalidOperationException>(() => OpenUrlPatch.SetPurchaseUrl(installed, "https://other.example/"));
    }
}
