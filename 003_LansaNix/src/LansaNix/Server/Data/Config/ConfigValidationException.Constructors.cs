namespace LansaNix.Server.Data.Config;

public sealed partial class ConfigValidationException
{
    public ConfigValidationException(string message) : base(message) { }

    /// <summary>
    /// Each error goes on its own line, indented two spaces. An empty list gives the heading line
    /// alone.
    /// </summary>
    public ConfigValidationException(IEnumerable<string> errors)
        : this("Configuration validation failed:\n" + string.Join('\n', errors.Select(e => "  " + e))) { }
}
