namespace LansaNix.Patcher;

/// <summary>
/// Where an installation lives: the manifest paths under one root folder, and the updater's own
/// files (state, journal, staging, cache) in a folder inside it, so that staged files move into
/// place on the same drive.
/// </summary>
public sealed class InstallLayout
{
    public InstallLayout(string root)
    {
        Root = Path.GetFullPath(root);
        MetaDirectory = Path.Combine(Root, ".lansanix");
    }

    public string Root { get; }
    public string MetaDirectory { get; }

    /// <summary>The local path of a manifest path; unsafe paths are refused.</summary>
    public string Resolve(string relative) => PathRules.ToLocal(Root, relative);

    /// <summary>The install root that holds a manifest path.</summary>
    public string RootOf(string relative) => Root;

    public string StagingPath(string relative) => PathRules.ToLocal(Path.Combine(MetaDirectory, "staging"), relative);

    public IEnumerable<string> StagingDirectories() => [Path.Combine(MetaDirectory, "staging")];
}
