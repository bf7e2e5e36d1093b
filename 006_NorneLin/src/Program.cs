/*
 * Brings the files beside a launcher executable in line with a remote JSON manifest, then starts
 * that launcher. Main reads optional arguments, downloads the manifest and checks each listed
 * path, and fetches any file whose SHA-256 differs from the manifest. It writes each verified
 * download to a temporary file, and only after every entry passes does it swap the temporary files
 * in. Any failure in that phase is logged and skipped. The launcher is then started either way.
 */
using System.Diagnostics;
using System.Security.Cryptography;
using System.Text.Json;

namespace NorneLin;

internal static class Program
{
    private static readonly HttpClient Http = new() { Timeout = TimeSpan.FromMinutes(5) };
    private const string ManifestUrl = "http://203.0.113.10/launcher/manifest.json";

    [STAThread]
    private static async Task<int> Main(string[] args)
    {
        // Either argument may be absent, which falls back to a launcher beside this executable and
        // the built-in manifest address.
        var launcherPath = GetArg(args, "--launcher");
        var manifestUrl = GetArg(args, "--manifest") ?? ManifestUrl;

        if (string.IsNullOrWhiteSpace(launcherPath))
            launcherPath = Path.Combine(AppContext.BaseDirectory, "CyroVio3Launcher.exe");

        // Downloaded files are resolved under this directory.
        var launcherDir = Path.GetDirectoryName(Path.GetFullPath(launcherPath))!;
        var logPath = Path.Combine(Environment.GetFolderPath(
            Environment.SpecialFolder.LocalApplicationData),
            "CyroVio3Launcher", "updater.log");

        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(logPath)!);
            await Log(logPath, "Vérification des mises à jour.");

            using var response = await Http.GetAsync(manifestUrl);
            response.EnsureSuccessStatusCode();

            using var manifestStream = await response.Content.ReadAsStreamAsync();

            var manifest = await JsonSerializer.DeserializeAsync<UpdateManifest>(
                manifestStream,
                new JsonSerializerOptions { PropertyNameCaseInsensitive = true });

            if (manifest?.Files is null)
                throw new InvalidDataException("Manifest invalide.");

            // The downloads are collected here first, so a later bad entry throws before any
            // existing file has been replaced.
            var pending = new List<PendingFile>();

            foreach (var item in manifest.Files)
            {
                var relative = item.Path.Replace('\\', '/');

                // Besides traversal checks, this refuses to overwrite the updater's own executable
                // while it is running.
                if (!IsSafeRelativePath(relative) ||
                    string.Equals(relative, "NorneLin.exe", StringComparison.OrdinalIgnoreCase))
                {
                    throw new InvalidDataException("Chemin de fichier interdit dans le manifest.");
                }

                var destination = Path.GetFullPath(Path.Combine(
                    launcherDir,
                    relative.Replace('/', Path.DirectorySeparatorChar)));

                // Comparing against the directory plus a trailing separator rejects a sibling such
                // as a directory whose name merely begins with the launcher directory's name.
                if (!destination.StartsWith(
                    launcherDir.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar,
                    StringComparison.OrdinalIgnoreCase))
                {
                    throw new InvalidDataException("Chemin hors du dossier launcher.");
                }

                // A missing file or a hash mismatch triggers a download. The comparison ignores
                // case, so the manifest may hold lowercase hex.
                var needsUpdate =
                    !File.Exists(destination) ||
                    !(await HashFile(destination)).Equals(item.Sha256, StringComparison.OrdinalIgnoreCase);

                if (!needsUpdate)
                    continue;

                // Each segment is escaped and resolved against the manifest URL. For example,
                // "data/my file.bin" becomes "data/my%20file.bin" in the manifest's own directory.
                var fileUrl = new Uri(new Uri(manifestUrl),
                    string.Join("/", relative.Split('/').Select(Uri.EscapeDataString)));

                var bytes = await Http.GetByteArrayAsync(fileUrl);
                var actualHash = BitConverter.ToString(SHA256.Create().ComputeHash(bytes)).Replace("-", "");

                if (!actualHash.Equals(item.Sha256, StringComparison.OrdinalIgnoreCase))
                    throw new InvalidDataException($"SHA-256 incorrect pour {relative}");

                var temp = destination + ".frodownload";
                Directory.CreateDirectory(Path.GetDirectoryName(destination)!);
                File.WriteAllBytes(temp, bytes);

                pending.Add(new PendingFile(destination, temp, relative));
            }

            if (pending.Count > 0)
            {
                await Log(logPath, $"{pending.Count} fichier(s) à mettre à jour.");

                foreach (var file in pending)
                {
                    // The old file is deleted first because File.Move without overwrite fails when
                    // the target exists.
                    File.Delete(file.Destination); File.Move(file.TempPath, file.Destination);
                    await Log(logPath, "Mis à jour : " + file.RelativePath);
                }
            }
            else
            {
                await Log(logPath, "Launcher déjà à jour.");
            }
        }
        catch (Exception ex)
        {
            // Any download, hash, path or I/O failure ends the update attempt, but the launcher is
            // still started below.
            await Log(logPath, "Mise à jour ignorée : " + ex.Message);
        }

        try
        {
            if (File.Exists(launcherPath))
            {
                // The flag is passed so that the launcher can know it was started by the updater.
                Process.Start(new ProcessStartInfo
                {
                    FileName = launcherPath,
                    Arguments = "--skip-updater",
                    WorkingDirectory = launcherDir,
                    UseShellExecute = true
                });
            }
            else
            {
                MessageBox.Show(
                    "CyroVio3Launcher.exe est introuvable :\n" + launcherPath,
                    "French Ragnarok Online 3",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(
                "Impossible de relancer le launcher :\n" + ex.Message,
                "French Ragnarok Online 3",
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
        }

        // This returns 0 whether or not the update or the launch succeeded.
        return 0;
    }

    private static string? GetArg(string[] args, string name)
    {
        // The loop stops one before the end, so a name given as the last argument with no value
        // yields null. For example, "--launcher" followed by "\"C:\\L.exe\"" returns C:\L.exe.
        for (var i = 0; i < args.Length - 1; i++)
        {
            if (string.Equals(args[i], name, StringComparison.OrdinalIgnoreCase))
                return args[i + 1].Trim('"');
        }

        return null;
    }

    private static bool IsSafeRelativePath(string path)
    {
        if (string.IsNullOrWhiteSpace(path) || Path.IsPathRooted(path))
            return false;

        // Empty segments, "." and ".." are rejected. So "a//b" and "../x" fail, while "data/x.bin"
        // passes.
        return path.Split('/').All(part => part.Length > 0 && part != "." && part != "..");
    }

    private static async Task<string> HashFile(string path)
    {
        using var stream = File.OpenRead(path);
        var hash = await Task.Run(() => SHA256.Create().ComputeHash(stream));
        // This produces 64 uppercase hex characters without dashes, the same form as the in-memory
        // hash in Main.
        return BitConverter.ToString(hash).Replace("-", "");
    }

    private static async Task Log(string path, string message)
    {
        // Logging errors are swallowed so that a locked or unwritable log never aborts the update
        // or the launch.
        try
        {
            await Task.Run(() => File.AppendAllText(
                path,
                $"[{DateTime.Now:yyyy-MM-dd HH:mm:ss}] {message}{Environment.NewLine}"));
        }
        catch
        {
        }
    }

    /// <summary>
    /// Deserialized with case-insensitive property names, so the JSON keys "files", "path" and
    /// "sha256" bind here.
    /// </summary>
    private sealed class UpdateManifest
    {
        public string Version { get; set; } = "";
        public List<ManifestFile> Files { get; set; } = [];
    }

    private sealed class ManifestFile
    {
        public string Path { get; set; } = "";
        public string Sha256 { get; set; } = "";
    }

    /// <summary>
    /// Links the final destination to its temporary download, and keeps the relative path for the
    /// log line.
    /// </summary>
    private sealed record PendingFile(
        string Destination,
        string TempPath,
        string RelativePath);
}
