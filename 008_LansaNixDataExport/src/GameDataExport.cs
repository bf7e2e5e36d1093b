using System.Text.Json;

namespace LansaNix.DataExport;

/// <summary>The game data export: decodes the client's scripts and writes the game's tables and data files into the data folder.</summary>
public static class GameDataExport
{
    public const int FormatVersion = 1;
    // Data folder names
    public static readonly string[] Folders = ["config", "sceneeditor", "skills", "nav"];
    // Data files at the top of the data folder (export.json aside)
    public static readonly string[] TopFiles = ["msgtable.tsv", "loc_en.tsv", ClientScenes.FileName];
    public sealed record Options
    {
        // Translations to translate the messages with
        public IReadOnlyList<string> Translations { get; init; } = [];
        // Path to the translation queue file
        public string? TranslationQueue { get; init; }
        // Action to log messages to log in the export
        public Action<string>? Log { get; init; }
        // Action to signal progress in export
        public Action<string, int, int>? Progress { get; init; }
    }
    public sealed record Result(
        // Number of exported tables
        int ConfigTables, 
        // Number of exported scene data .asset files
        int SceneEditor, 
        // Number of exported skill asset files
        int Skills, 
        // Number of extracted navigation mesh files
        int NavFiles, 
        // Number of exported messages
        int Messages, 
        // Number of entries to English translations
        int LocEntries, 
        // Fingerprint of exported game files
        string Fingerprint, 
        // Paths to files that were needed from the client
        IReadOnlyCollection<string> ClientFilesRead);
    // Current state from data exports
    public sealed record Stamp(
        // Version of exporter
        int Format, 
        // Game files fingerprint
        string Fingerprint, 
        // Absolute path to the client folder
        string ClientDir, 
        // Export time
        DateTime ExportedUtc, 
        // Number of messages
        int Messages, 
        // Number of extracted navigation meshes
        int NavFiles, 
        // Number of exported tables
        int ConfigTables,
        // Quick fingerprint to detect that export is up to date
        string? Quick = null,
        // Tables whose scripts could not be exported
        string[]? FailedTables = null);
    // Path to the client's Lua payload
    public static string LuaPayloadDir(string clientDir) => Path.Combine(clientDir, "ro3_Data", "StreamingAssets", "Recovery", "LuaPayload");
    // Path to VFS directory that has game's asset metadatas
    public static string VfsDir(string clientDir) => Path.Combine(clientDir, "ro3_Data", "StreamingAssets", "VFS");
    // Missing files that are required
    public static List<string> Missing(string clientDir)
    {
        var missing = new List<string>();
        if (!Directory.Exists(LuaPayloadDir(clientDir)) || !Directory.EnumerateFiles(LuaPayloadDir(clientDir), "*.bytes", SearchOption.AllDirectories).Any())
            missing.Add(Path.Combine("ro3_Data", "StreamingAssets", "Recovery", "LuaPayload"));
        if (!File.Exists(Path.Combine(VfsDir(clientDir), "assetmeta.data")))
            missing.Add(Path.Combine("ro3_Data", "StreamingAssets", "VFS", "assetmeta.data"));
        return missing;
    }
    // Fingerprint to quickly determine if source client files have changed
    public static string Fingerprint(string clientDir)
    {
        using var fingerprint = System.Security.Cryptography.IncrementalHash.CreateHash(System.Security.Cryptography.HashAlgorithmName.SHA256);
        string payload = LuaPayloadDir(clientDir);
        // Names are relative to the payload folder and use forward slashes, so the fingerprint is
        // the same wherever the client is installed and whichever separator the OS uses. The
        // assetmeta file is merged into the same sorted list under a fixed "VFS/" name.
        var files = Directory.GetFiles(payload, "*", SearchOption.AllDirectories)
            .Select(f => (Name: Path.GetRelativePath(payload, f).Replace('\\', '/'), f))
            .Append((Name: "VFS/assetmeta.data", f: Path.Combine(VfsDir(clientDir), "assetmeta.data")))
            .OrderBy(f => f.Name, StringComparer.Ordinal).ToList();
        // Hashing is independent per file, so do it in parallel
        var hashes = new byte[files.Count][];
        // Each file's hash goes into its own slot of the array, so the parallel threads never
        // write to shared state and the final combine does not depend on thread timing.
        Parallel.For(0, files.Count, i =>
        {
            using var stream = File.OpenRead(files[i].f);
            hashes[i] = System.Security.Cryptography.SHA256.HashData(stream);
        });
        // Files are appended one at a time in ordinal name order, and each name goes in with a
        // newline before its hash. The fingerprint changes if a file is renamed, added or removed,
        // not only if its content changes.
        for (int i = 0; i < files.Count; i++)
        {
            fingerprint.AppendData(System.Text.Encoding.UTF8.GetBytes(files[i].Name + "\n"));
            fingerprint.AppendData(hashes[i]);
        }
        return Convert.ToHexStringLower(fingerprint.GetHashAndReset());
    }
    // A quick fingerprint for pre-checking whether source files have been changed
    public static string QuickFingerprint(string clientDir)
    {
        // The result is count, total size and newest write time in ticks, for example
        // "1200:53477120:638500000000000000". A content change that keeps the size and the
        // timestamps would not show up here, which is why the full hash is the fallback.
        long count = 0, size = 0, modified = 0;
        foreach (var f in new DirectoryInfo(LuaPayloadDir(clientDir)).EnumerateFiles("*", SearchOption.AllDirectories)
            .Append(new FileInfo(Path.Combine(VfsDir(clientDir), "assetmeta.data"))))
        {
            count++;
            size += f.Length;
            modified = Math.Max(modified, f.LastWriteTimeUtc.Ticks);
        }
        return $"{count}:{size}:{modified}";
    }
    // Read export stamp from export.json in data path
    public static Stamp? ReadStamp(string dataDir)
    {
        var path = Path.Combine(dataDir, "export.json");
        if (!File.Exists(path)) 
            return null;
        
        // A corrupt or foreign export.json counts as no stamp and forces a full export. Only JSON
        // errors are caught; I/O errors are passed up to the caller.
        try
        {
            return JsonSerializer.Deserialize<Stamp>(File.ReadAllText(path));
        }
        catch (JsonException)
        {
            return null;
        }
    }
    // Check if we need to re-export file, and if existing export is up to date
    public static bool UpToDate(string dataDir, string clientDir)
    {
        var stamp = ReadStamp(dataDir);
        // A stamp on its own is not enough. If MapResource.json or msgtable.tsv is gone, the
        // export is redone even when the fingerprints match.
        if (stamp == null || stamp.Format != FormatVersion
            || !File.Exists(Path.Combine(dataDir, "config", "MapResource.json")) || !File.Exists(Path.Combine(dataDir, "msgtable.tsv"))) 
            return false;
        
        // the quick check first, it avoids hashing the game files
        if (stamp.Quick != null && stamp.Quick == QuickFingerprint(clientDir))
            return true;
        return stamp.Fingerprint == Fingerprint(clientDir);
    }
    // Returns a list of path to navigation map .asset files from the client
    public static List<string> NavSourceFiles(string clientDir) => ServerSourceFiles(clientDir, walkMapIcons: false);
    // The client's VFS files the server's data needs: the walk maps, and with walkMapIcons the panel's pictures too
    public static List<string> ServerSourceFiles(string clientDir, bool walkMapIcons)
    {
        // temporary work folder
        var workDir = Directory.CreateTempSubdirectory("lansanix-navsources-");
        try
        {
            string payload = LuaPayloadDir(clientDir);
            // This is checked before the whole tree is decoded, so a client without MapResource
            // fails fast.
            if (!File.Exists(Path.Combine(payload, "Config", "DataConfig", "MapResource.lua.bytes")))
                throw new ExportException("The game scripts have no MapResource table.");
            
            string luac = Path.Combine(workDir.FullName, "luac");
            LuaChunkDecoder.DecodeTree(payload, luac);
            using var exporter = new LuaConfigExporter(luac);
            if (!exporter.TryExport(Path.Combine(luac, "Config", "DataConfig", "MapResource.luac"), out string json, out string error))
                throw new ExportException("The MapResource table could not be read: " + error);
            
            string mapResource = Path.Combine(workDir.FullName, "MapResource.json");
            File.WriteAllText(mapResource, json);
            // Recorded paths are in VFS, so sources are returned as client paths
            using var vfs = new Vfs(VfsDir(clientDir));
            var names = NavExporter.NavNames(mapResource).Select(NavExporter.FileName);
            if (walkMapIcons)
                names = names.Concat(PictureNames(exporter, luac));
            // Names that have no VFS source file are dropped. The result is deduplicated
            // case-insensitively and then sorted ordinally, so the output order is stable.
            return [.. names.Select(vfs.SourceFile)
                .OfType<string>().Select(f => "ro3_Data/StreamingAssets/VFS/" + f).Distinct(StringComparer.OrdinalIgnoreCase).Order(StringComparer.Ordinal)];
        }
        // remove temp data
        finally 
        { 
            workDir.Delete(true); 
        }
    }
    // The tables and columns that name the panel's pictures (items, monsters, classes, maps, skills)
    private static readonly (string Table, string[] Columns)[] Pictures =
    [
        ("ItemConfig", ["_kIcon", "_kPic"]), ("NPCConfig", ["_kHeadIcon"]), ("JobConfig", ["_kIcon", "_kBigIcon"]),
        ("MapConfig", ["_kBgImage"]), ("SkillConfig", ["_kIcon"]),
    ];
    // The panel's pictures as VFS names: each picture the tables name is a .png
    private static List<string> PictureNames(LuaConfigExporter exporter, string luac)
    {
        var names = new List<string>();
        foreach (var (table, columns) in Pictures)
        {
            // A table the scripts lack or cannot give names no pictures
            if (!exporter.TryExport(Path.Combine(luac, "Config", "DataConfig", table + ".luac"), out string json, out _))
                continue;
            using var rows = JsonDocument.Parse(json);
            if (rows.RootElement.ValueKind != JsonValueKind.Object)
                continue;
            foreach (var row in rows.RootElement.EnumerateObject())
                foreach (string column in columns)
                    if (row.Value.ValueKind == JsonValueKind.Object && row.Value.TryGetProperty(column, out var value))
                        foreach (var picture in value.ValueKind == JsonValueKind.Array ? value.EnumerateArray().ToList() : [value])
                            if (picture.ValueKind == JsonValueKind.String && picture.GetString() is { Length: > 0 } name)
                                names.Add(name + ".png");
        }
        return names;
    }
    // Decodes lua data and exports tables from the scripts
    public static Result Run(string clientDir, string dataDir, Options? options = null)
    {
        options ??= new Options();
        var log = options.Log ?? (_ => { });

        var missing = Missing(clientDir);
        if (missing.Count > 0)
            throw new ExportException("The game folder is incomplete: " + string.Join(", ", missing) + " is missing.");
    
        // Export temp workspace to dataDir
        Directory.CreateDirectory(dataDir);
        // The work folder sits inside dataDir, so the final Directory.Move stays on one volume.
        // Leftovers from an earlier run that was interrupted are removed first.
        string workDir = Path.Combine(dataDir, ".export");
        if (Directory.Exists(workDir)) 
            Directory.Delete(workDir, true);
        string luac = Path.Combine(workDir, "luac");
        string export = Path.Combine(workDir, "out");
        var errors = new List<string>();
        
        options.Progress?.Invoke("Reading the game scripts", 0, 0);
        // The fingerprint is taken before decoding. If client files change during the export, the
        // stamp records the older state and the next UpToDate check re-exports.
        string fingerprint = Fingerprint(clientDir);
        var (chunks, failed) = LuaChunkDecoder.DecodeTree(LuaPayloadDir(clientDir), luac, errors.Add, 
            (done, total) => options.Progress?.Invoke("Reading the game scripts", done, total));
        log($"decoded {chunks} Lua chunks, failed {failed}");
        if (chunks == 0) 
            throw new ExportException("No game script could be read from the game folder.");
        
        // Run export steps
        int tableErrors = errors.Count;
        (int tables, _) = stage("Exporting the game tables", Path.Combine(export, "config"), "Config\\DataConfig", "Config\\ComplexConfig");
        // Each error of the table stage starts with the table's name
        string[] failedTables = [.. errors.Skip(tableErrors).Select(e => e[..e.IndexOf(':')])];
        // English texts are written to the config folder and are published with the tables.
        // Chinese texts go to the work folder only, because they are just an input for the text
        // map.
        stage("Exporting the English texts", Path.Combine(export, "config"), "Localization_en.luac");
        (int scene, _) = stage("Exporting the maps", Path.Combine(export, "sceneeditor"), "Config\\SceneEditor");
        (int skills, _) = stage("Exporting the skills", Path.Combine(export, "skills"), "Config\\Skill");
        string loc = Path.Combine(workDir, "loc");
        stage("Exporting the Chinese texts", loc, "Localization_zh_CN.luac");

        string resource = Path.Combine(export, "config", "MapResource.json");
        if (!File.Exists(resource))
            throw new ExportException("The game tables could not be exported (no MapResource table). Is this a complete Ragnarok 3 PC client?");

        options.Progress?.Invoke("Reading the message table", 0, 0);
        int messages = MsgTableExporter.Write(luac, Path.Combine(export, "msgtable.tsv"));
        log($"msgtable: {messages} messages");
        // A near-empty message table means the decode has failed. The 100 threshold stops the
        // current data from being replaced by a broken export.
        if (messages < 100)
            throw new ExportException($"The message table has only {messages} messages; the game scripts look damaged.");

        // Export the walk maps while the VFS is open, and record which VFS files were read
        NavExporter.Result nav;
        HashSet<string> vfsFilesRead;
        // vfs.FilesRead is copied out before the Vfs is disposed, because it is still needed for
        // the Result after the using block.
        using (var vfs = new Vfs(VfsDir(clientDir)))
        {
            nav = NavExporter.Export(resource, VfsDir(clientDir), Path.Combine(export, "nav"),
                (done, total) => options.Progress?.Invoke("Exporting the walk maps", done, total), vfs);
            vfsFilesRead = vfs.FilesRead;
            ClientScenes.Write(resource, vfs, Path.Combine(export, ClientScenes.FileName),
                ClientScenes.UnloadableModules(LuaPayloadDir(clientDir), Path.Combine(export, "config")));
        }
        log($"nav: {nav.Names} names, extracted {nav.Extracted}, missing {nav.Missing.Count} {string.Join(" ", nav.Missing)}");
        if (nav.Extracted == 0)
            throw new ExportException("No walk map was found in the game's VFS folder; the game files look incomplete.");

        options.Progress?.Invoke("Building the English text map", 0, 0);
        var locMap = BuildLocMap(Path.Combine(loc, "Localization_zh_CN.json"), Path.Combine(export, "config", "Localization_en.json"), Path.Combine(export, "loc_en.tsv"), options);

        foreach (var message in errors.Take(50))
            log("  " + message);

        // Move completed exports to their place after success
        foreach (var folder in Folders)
        {
            string target = Path.Combine(dataDir, folder);
            if (Directory.Exists(target)) Directory.Delete(target, true);
            string source = Path.Combine(export, folder);
            if (Directory.Exists(source)) Directory.Move(source, target);
        }

        // Move the message table, the text map and the scene report into the data folder
        foreach (string file in TopFiles)
            File.Move(Path.Combine(export, file), Path.Combine(dataDir, file), true);

        // Write the stamp and remove the work folder
        var stamp = new Stamp(FormatVersion, fingerprint, Path.GetFullPath(clientDir), DateTime.UtcNow, messages, nav.Extracted, tables, QuickFingerprint(clientDir), failedTables);
        File.WriteAllText(Path.Combine(dataDir, "export.json"),
            JsonSerializer.Serialize(stamp, new JsonSerializerOptions { WriteIndented = true }));
        Directory.Delete(workDir, true);

        // Client files read: the Lua payload folder and the VFS files used
        var read = new SortedSet<string>(StringComparer.OrdinalIgnoreCase) { LuaPayloadDir(clientDir) };
        foreach (string file in vfsFilesRead) 
            read.Add(file);
        
        return new Result(tables, scene, skills, nav.Extracted, messages, locMap.Count, fingerprint, read);

        (int Exported, int Failed) stage(string name, string outDir, params string[] dirs)
        {
            using var luaExp = new LuaConfigExporter(luac);
            var counts = luaExp.ExportDirs(outDir, dirs, errors.Add, (d, t) => options.Progress?.Invoke(name, d, t));
            log($"{name}: exported {counts.Exported}, failed {counts.Failed}");
            return counts;
        }
    }
    // Source localization files that need to be read from the client when building English translations
    public static string[] LocSourceFiles(string clientDir) =>
        new[] { "Localization_zh_CN", "Localization_en" }.Select(n => Path.Combine(LuaPayloadDir(clientDir), n + ".lua.bytes")).ToArray();
    // Write only the English text map from the client's text tables
    public static int WriteLocMap(string clientDir, string path, Options? options = null)
    {
        options ??= new Options();
        var sources = LocSourceFiles(clientDir);
        string? missing = sources.FirstOrDefault(s => !File.Exists(s));
        if (missing != null)
            throw new ExportException("The game folder is incomplete: " + Path.GetRelativePath(clientDir, missing) + " is missing.");
        
        // The work folder goes next to the output file, so the final File.Move stays on that
        // volume. The folder is removed in finally even when decoding fails.
        string workDir = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(path))!, ".locmap");
        if (Directory.Exists(workDir)) Directory.Delete(workDir, true);
        try
        {
            // Decode the text chunks into the work folder
            string luac = Path.Combine(workDir, "luac");
            Directory.CreateDirectory(luac);
            foreach (string source in sources)
            {
                byte[] chunk = File.ReadAllBytes(source);
                // Decode changes the byte array in place. The same array is then written out as
                // the .luac file.
                LuaChunkDecoder.Decode(chunk);
                // The ".lua.bytes" suffix is swapped for ".luac", for example
                // "Localization_en.lua.bytes" becomes "Localization_en.luac", which is the name
                // ExportDirs expects.
                File.WriteAllBytes(Path.Combine(luac, Path.GetFileName(source)[..^".lua.bytes".Length] + ".luac"), chunk);
            }
            // Export the text tables
            string tables = Path.Combine(workDir, "tables");
            var errors = new List<string>();
            using (var exporter = new LuaConfigExporter(luac))
                exporter.ExportDirs(tables, new[] { "Localization_zh_CN.luac", "Localization_en.luac" }, errors.Add);
            
            foreach (var error in errors) 
                options.Log?.Invoke("  " + error);
            
            // Check the JSON files and write combined TSV
            string zhJson = Path.Combine(tables, "Localization_zh_CN.json");
            string enJson = Path.Combine(tables, "Localization_en.json");
            // If either table is missing, the map is not built, unlike in Run where BuildLocMap
            // quietly skips the client tables. The collected errors are put in the message.
            if (!File.Exists(zhJson) || !File.Exists(enJson))
                throw new ExportException("The game's text tables could not be read: " + string.Join("; ", errors));
            
            string map = Path.Combine(workDir, "loc_en.tsv");
            int count = BuildLocMap(zhJson, enJson, map, options).Count;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path))!);
            File.Move(map, path, true);
            return count;
        }
        finally
        {
            if (Directory.Exists(workDir)) Directory.Delete(workDir, true);
        }
    }
    // Build the translations .tsv file: the translation queue, then the client's tables, then our translations on top
    private static LocMapBuilder BuildLocMap(string zhJson, string enJson, string outPath, Options options)
    {
        var loc = new LocMapBuilder();
        string? queue = options.TranslationQueue;
        if (queue != null && File.Exists(queue)) 
            loc.AddQueue(queue);
        
        // English tables exports from Lua scripts
        if (File.Exists(zhJson) && File.Exists(enJson)) 
            loc.AddClientTables(zhJson, enJson);
        
        // Our translations on top of the queue and client tables
        loc.AddTranslations(options.Translations);
        loc.Write(outPath);
        options.Log?.Invoke($"loc_en.tsv: {loc.Count} entries ({loc.FromQueue} queue, {loc.FromTables} client tables, {loc.Ours} ours)");
        return loc;
    }
}
