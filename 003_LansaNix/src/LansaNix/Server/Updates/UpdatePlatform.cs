/*
 * Describes how each platform's release package is named and laid out. Current builds a string
 * from the OS and process architecture, Of maps that string to one of the two layouts, and Pick
 * finds that layout's asset by its exact name. For example, on 64-bit Linux Current gives
 * "linux-x64" and Of returns Linux, while "linux-arm64" gives null.
 */
using System.Runtime.InteropServices;

namespace LansaNix.Server.Updates;

/// <summary>
/// The layout of each platform's release package.
/// </summary>
public sealed record UpdatePlatform(string Name, string Asset, string Folder, string ServerFile, string ToolFile)
{
    public const string LinuxX64 = "linux-x64";
    public const string WindowsX64 = "win-x64";

    public static readonly UpdatePlatform Linux = new(LinuxX64, "LansaNix-server-linux-x64.tar.gz", "LansaNix-server", "server/LansaNix.Server", "LansaNix");
    public static readonly UpdatePlatform Windows = new(WindowsX64, "LansaNix-win-x64.zip", "LansaNix", "server/LansaNix.Server.exe", "LansaNix.exe");

    public static readonly string[] Settings = ["server/appsettings.json", "server/appsettings.Development.json"];

    public static string Current()
    {
        // macOS yields "osx-…", which Of does not map, so it gets no layout.
        var os = OperatingSystem.IsWindows() ? "win" : OperatingSystem.IsLinux() ? "linux" : OperatingSystem.IsMacOS() ? "osx" : "other";
        return $"{os}-{RuntimeInformation.ProcessArchitecture.ToString().ToLowerInvariant()}";
    }

    public static UpdatePlatform? Of(string? platform) => platform switch
    {
        LinuxX64 => Linux,
        WindowsX64 => Windows,
        _ => null,
    };

    public ReleaseAsset? Pick(ReleaseInfo release) =>
        release.Assets.FirstOrDefault(a => string.Equals(a.Name, Asset, StringComparison.Ordinal));

    /// <summary>
    /// Extract uses this to choose the tar path or the zip path.
    /// </summary>
    public bool IsTarball => Asset.EndsWith(".tar.gz", StringComparison.Ordinal);
}
