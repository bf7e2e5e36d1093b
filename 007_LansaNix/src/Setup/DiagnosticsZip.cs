using System.IO.Compression;
using System.Runtime.InteropServices;
using System.Text;
using LansaNix.ClientTools;

namespace LansaNix.Setup;

/// <summary>LansaNix-diagnostics.zip for a bug report: the logs, the settings, the export stamp and what the game folder holds.</summary>
internal static class DiagnosticsZip
{
    public const string FileName = "LansaNix-diagnostics.zip";

    /// <summary>Writes the zip under the home, over an older one, and returns its path.</summary>
    public static string Write(string? client)
    {
        string path = Path.Combine(SetupHome.Root, FileName);
        Directory.CreateDirectory(SetupHome.Root);
        // ZipFile.Open in Create mode fails on an existing file, so an older zip goes first.
        File.Delete(path);
        using ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create);

        StringBuilder about = new();
        about.AppendLine($"LansaNix {typeof(DiagnosticsZip).Assembly.GetName().Version}");
        about.AppendLine($"{RuntimeInformation.OSDescription} {RuntimeInformation.OSArchitecture}, .NET {Environment.Version}");
        about.AppendLine($"program: {SetupHome.AppDir}");
        about.AppendLine($"home: {SetupHome.Root}");
        about.AppendLine($"written: {DateTime.UtcNow:u}");
        about.AppendLine($"game: {client ?? "(none known)"}");
        if (client != null && Directory.Exists(client))
        {
            about.AppendLine($"game folder: {(ClientLocator.IsClient(client) ? "holds the game" : "does not hold the game")}, "
                + $"{Path.GetFileName(ClientLocator.Exe(client))} {(File.Exists(ClientLocator.Exe(client)) ? "present" : "missing")}, "
                + (ClientPatch.IsPatched(client) ? "patched by LansaNix" : "not patched"));
            // Names and sizes only: enough to tell a changed or damaged game build.
            foreach (string folder in new[] { Path.Combine(client, "ro3_Data", "Managed"), Path.Combine(client, ClientPatch.BackupFolder) })
            {
                if (Directory.Exists(folder))
                {
                    // Top-level files only, sorted ordinally so that two reports compare line by
                    // line.
                    foreach (FileInfo file in new DirectoryInfo(folder).GetFiles().OrderBy(f => f.Name, StringComparer.Ordinal))
                    {
                        about.AppendLine($"  {Path.GetRelativePath(client, file.FullName)} {file.Length}");
                    }
                }
            }
        }

        // A zip being created allows one open entry at a time, so this writer is disposed before
        // the next entry.
        using (StreamWriter writer = new(zip.CreateEntry("about.txt").Open()))
        {
            writer.Write(about.ToString());
        }

        Add(zip, SetupLog.Path, "setup.log");
        foreach (FileInfo log in Directory.Exists(SetupHome.LogDir)
                     ? new DirectoryInfo(SetupHome.LogDir).GetFiles("server-*.log").OrderByDescending(f => f.LastWriteTimeUtc).Take(2)
                     : [])
        {
            Add(zip, log.FullName, log.Name);
        }

        Add(zip, Path.Combine(SetupHome.Root, "settings.json"), "settings.json");
        Add(zip, Path.Combine(SetupHome.DataDir, "export.json"), "export.json");
        return path;
    }

    private static void Add(ZipArchive zip, string file, string name)
    {
        // Missing files are skipped, so the zip holds whatever exists.
        if (!File.Exists(file))
        {
            return;
        }

        // The server may still be writing its log.
        using FileStream source = new(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
        using Stream target = zip.CreateEntry(name, CompressionLevel.Optimal).Open();
        source.CopyTo(target);
    }
}
