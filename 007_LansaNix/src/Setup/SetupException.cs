namespace LansaNix.Setup;

/// <summary>A failure the user can do something about: the message says what went wrong, <see cref="Fix"/> what to do.</summary>
internal class SetupException : Exception
{
    public SetupException(string message, string fix, Exception? inner = null)
        : base(message, inner)
    {
        Fix = fix;
    }

    /// <summary>Shown as the "What to do" line.</summary>
    public string Fix { get; }
}

/// <summary>A failure of the game download (install, update): signature, hash, origin, release order, space.</summary>
internal sealed class InstallException : SetupException
{
    public InstallException(string message, string fix)
        : base(message, fix)
    {
    }
}
