using System;
using System.IO;
using System.Linq;
using System.Runtime.Versioning;
using System.Security.AccessControl;
using System.Security.Principal;

namespace LansaNix.Server.Accounts;

/// <summary>
/// Directory and file permissions for the server's data. On Windows a UNIX mode
/// means nothing, so the file's own ACL keeps other accounts on the machine out.
/// </summary>
public static class PrivateFiles
{
    /// <summary>Every group and other permission bit.</summary>
    private const UnixFileMode Others = UnixFileMode.GroupRead | UnixFileMode.GroupWrite | UnixFileMode.GroupExecute
        | UnixFileMode.OtherRead | UnixFileMode.OtherWrite | UnixFileMode.OtherExecute;

    /// <summary>Create a directory (missing parents included) and keep it private.</summary>
    public static void Directory(string path)
    {
        System.IO.Directory.CreateDirectory(path);
        // Runs even when the directory already existed, so an older directory is tightened too.
        Restrict(path);
    }

    /// <summary>Keep existing files private. Absent ones are skipped.</summary>
    public static void Files(params string[] paths)
    {
        foreach (var path in paths)
        {
            // A missing file is skipped rather than created.
            if (File.Exists(path)) Restrict(path);
        }
    }

    private static void Restrict(string path)
    {
        // Unix mode bits mean nothing on Windows, so the ACL is set instead.
        if (OperatingSystem.IsWindows())
        {
            RestrictOnWindows(path);
            return;
        }
        try
        {
            var mode = File.GetUnixFileMode(path);
            // Only group and other bits are cleared; the owner's own bits are kept, and a file
            // already private is not rewritten.
            if ((mode & Others) != 0) File.SetUnixFileMode(path, mode & ~Others);
        }
        catch (UnauthorizedAccessException) { }
    }

    /// <summary>
    /// The user, SYSTEM, and Administrators, with any further entries removed —
    /// including the entries a parent directory hands down.
    /// </summary>
    [SupportedOSPlatform("windows")]
    private static void RestrictOnWindows(string path)
    {
        try
        {
            using var identity = WindowsIdentity.GetCurrent();
            var allowed = AllowedOnWindows(identity.User);
            if (System.IO.Directory.Exists(path))
            {
                var dir = new DirectoryInfo(path);
                // Already protected with exactly the allowed entries, so the ACL is left as it is.
                if (Private(dir.GetAccessControl(), allowed)) return;
                var security = new DirectorySecurity();
                // Blocks inherited entries and drops the copies, so only the entries added below
                // remain.
                security.SetAccessRuleProtection(isProtected: true, preserveInheritance: false);
                foreach (var sid in allowed)
                    security.AddAccessRule(new FileSystemAccessRule(sid,
                        FileSystemRights.FullControl, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                        PropagationFlags.None, AccessControlType.Allow));
                dir.SetAccessControl(security);
            }
            else
            {
                var file = new FileInfo(path);
                if (Private(file.GetAccessControl(), allowed)) return;
                var security = new FileSecurity();
                security.SetAccessRuleProtection(isProtected: true, preserveInheritance: false);
                foreach (var sid in allowed)
                    security.AddAccessRule(new FileSystemAccessRule(sid, FileSystemRights.FullControl, AccessControlType.Allow));
                file.SetAccessControl(security);
            }
        }
        catch (Exception e) when (e is UnauthorizedAccessException or IOException or InvalidOperationException or PlatformNotSupportedException or SystemException)
        {
            // Failure only warns; the server keeps running with the file's permissions as they
            // were.
            Console.Error.WriteLine($"warning: could not keep {path} private to this user: {e.Message}");
        }
    }

    /// <summary>The identities left to read the data: the account itself, SYSTEM, and Administrators.</summary>
    [SupportedOSPlatform("windows")]
    internal static SecurityIdentifier[] AllowedOnWindows(SecurityIdentifier user) =>
        new[] { user, new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null), new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null) }
            .Distinct().ToArray();

    /// <summary>Protected against inheritance, with exactly the allowed entries.</summary>
    [SupportedOSPlatform("windows")]
    private static bool Private(FileSystemSecurity current, SecurityIdentifier[] allowed)
    {
        // An ACL still open to inheritance is never counted as private, whatever its entries.
        if (!current.AreAccessRulesProtected) return false;
        var rules = current.GetAccessRules(includeExplicit: true, includeInherited: true, typeof(SecurityIdentifier));
        // Same count and every rule in the allowed set; with no duplicates among the allowed, this
        // means no stranger rule is present.
        return rules.Count == allowed.Length
            && rules.Cast<FileSystemAccessRule>().All(r => allowed.Contains((SecurityIdentifier)r.IdentityReference));
    }
}
