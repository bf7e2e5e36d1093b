namespace LansaNix.ClientTools;

using System.Linq;
using Mono.Cecil;

/// <summary>
/// Patches the game's managed modules so that they call LansaNix.ClientHooks, and undoes it.
/// Each module is kept as it came under lansanix-backup/ in the game folder, and every patch
/// starts from that original, so patching again never inserts the calls twice.
/// </summary>
public static class ClientPatch
{
    public const string BackupFolder = "lansanix-backup";
    public const string ManagedFolder = "ro3_Data/Managed";
    public const string HooksFile = "LansaNix.ClientHooks.dll";

    // Files LansaNix put into the managed folder, removed again by Restore.
    private const string AddedList = "added.txt";

    /// <summary>The hooks built beside LansaNix.exe.</summary>
    public static string DefaultHooksDll => Path.Combine(AppContext.BaseDirectory, HooksFile);

    /// <summary>Whether the game folder holds patched modules.</summary>
    public static bool IsPatched(string clientDir) => Directory.Exists(Path.Combine(clientDir, BackupFolder))
        && Modules.Any(m => File.Exists(Path.Combine(clientDir, BackupFolder, m.File)));

    private static readonly (string File, Func<ModuleDefinition, string, bool, IEnumerable<string>> Patch)[] Modules =
    [
        ("UnityEngine.CoreModule.dll", (module, hooks, _) => [OpenUrlPatch.Patch(module, hooks)]),
        ("UnityEngine.UI.dll", (module, hooks, _) => [ImageSwapPatch.Patch(module, hooks)]),
        ("Unity.TextMeshPro.dll", (module, hooks, _) => [TextSink.PatchTmp(module, hooks, hooks)]),
        ("Assembly-CSharp.dll", (module, hooks, voice) =>
        [
            VoiceStubPatch.Patch(module, hooks),
            .. voice ? [VoiceEnablePatch.Patch(module)] : Array.Empty<string>(),
            HudSpritePatch.Patch(module, hooks),
            PlateSpritePatch.Patch(module, hooks),
            TextSink.PatchHud(module, hooks),
            TextSink.PatchLauncher(module, hooks),
            TextSink.PatchLanguageGet(module, hooks),
        ]),
    ];

    /// <summary>
    /// Patches the game in clientDir: the modules from their backed-up originals, the hooks copied
    /// into the managed folder (with the purchase address, when given), and the text map (loc_en.tsv,
    /// when given) into lansanix/. Voice turns the game's voice chat UI on. Returns one line per patch.
    /// </summary>
    public static List<string> Apply(string clientDir, string hooksDll, string? locMap = null, string? purchaseUrl = null, bool voice = false)
    {
        string managed = Path.Combine(clientDir, ManagedFolder);
        string backup = Path.Combine(clientDir, BackupFolder);
        if (!File.Exists(hooksDll))
            throw new FileNotFoundException("The client hooks are missing.", hooksDll);
        if (!Directory.Exists(managed))
            throw new DirectoryNotFoundException($"{ManagedFolder} not found in {clientDir}");
        if (purchaseUrl is not null && !OpenUrlPatch.IsPurchaseUrl(purchaseUrl))
            throw new ArgumentException($"'{purchaseUrl}' is not an http or https address", nameof(purchaseUrl));
        Directory.CreateDirectory(backup);

        // Nothing is written into the game until every module has been patched in memory.
        List<string> lines = [];
        List<(string Path, byte[] Image)> patched = [];
        // The resolver keeps the modules it opens (the installed hooks among them) open until it is
        // disposed, so it is disposed before anything is written.
        using (var resolver = new DefaultAssemblyResolver())
        {
            resolver.AddSearchDirectory(managed);
            resolver.AddSearchDirectory(Path.GetDirectoryName(Path.GetFullPath(hooksDll))!);
            foreach (var (file, patch) in Modules)
            {
                string target = Path.Combine(managed, file);
                string original = Path.Combine(backup, file);
                // The first run keeps the game's own file; later runs start from that copy.
                string source = File.Exists(original) ? original : target;
                using AssemblyDefinition assembly = AssemblyDefinition.ReadAssembly(source, new ReaderParameters { InMemory = true, AssemblyResolver = resolver });
                lines.AddRange(patch(assembly.MainModule, hooksDll, voice));
                List<string> widened = AccessFixPatch.Patch(assembly.MainModule);
                if (widened.Count > 0) lines.Add($"access: {widened.Count} member(s) of {file} widened");
                using MemoryStream image = new();
                assembly.Write(image);
                patched.Add((target, image.ToArray()));
            }
        }

        foreach (var (file, _) in Modules)
        {
            string original = Path.Combine(backup, file);
            if (!File.Exists(original)) File.Copy(Path.Combine(managed, file), original);
        }
        foreach (var (path, image) in patched) File.WriteAllBytes(path, image);

        string installedHooks = Path.Combine(managed, HooksFile);
        Added(backup, managed, installedHooks);
        File.Copy(hooksDll, installedHooks, overwrite: true);
        if (purchaseUrl is not null)
        {
            OpenUrlPatch.SetPurchaseUrl(installedHooks, purchaseUrl);
            lines.Add("purchase address set");
        }
        // The hooks' own libraries go along when the game lacks them.
        foreach (string library in new[] { "Newtonsoft.Json.dll" })
        {
            string from = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(hooksDll))!, library);
            string to = Path.Combine(managed, library);
            if (File.Exists(from) && !File.Exists(to))
            {
                Added(backup, managed, to);
                File.Copy(from, to);
            }
        }
        if (locMap is not null)
        {
            string loc = Path.Combine(clientDir, "lansanix", "loc_en.tsv");
            Directory.CreateDirectory(Path.GetDirectoryName(loc)!);
            File.Copy(locMap, loc, overwrite: true);
            lines.Add("text map: " + Path.GetFileName(locMap));
        }
        return lines;
    }

    // Notes a file LansaNix adds to the managed folder, so Restore can take it away.
    private static void Added(string backup, string managed, string path)
    {
        string list = Path.Combine(backup, AddedList);
        string name = Path.GetRelativePath(managed, path);
        List<string> names = File.Exists(list) ? [.. File.ReadAllLines(list)] : [];
        if (!names.Contains(name))
        {
            names.Add(name);
            File.WriteAllLines(list, names);
        }
    }

    /// <summary>
    /// Puts the game's original modules back, byte for byte, removes what LansaNix added to the
    /// managed folder, and the backup folder with it. Returns the number of modules restored.
    /// </summary>
    public static int Restore(string clientDir)
    {
        string managed = Path.Combine(clientDir, ManagedFolder);
        string backup = Path.Combine(clientDir, BackupFolder);
        if (!Directory.Exists(backup)) return 0;
        int restored = 0;
        foreach (var (file, _) in Modules)
        {
            string original = Path.Combine(backup, file);
            if (!File.Exists(original)) continue;
            File.Copy(original, Path.Combine(managed, file), overwrite: true);
            restored++;
        }
        string list = Path.Combine(backup, AddedList);
        if (File.Exists(list))
            foreach (string name in File.ReadAllLines(list).Where(n => n.Length > 0))
                File.Delete(Path.Combine(managed, name));
        Directory.Delete(backup, recursive: true);
        return restored;
    }
}
