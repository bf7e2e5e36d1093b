/*
 * Gathers configuration error strings into one thrown exception, with each error indented on its
 * own line.
 */
namespace LansaNix.Server.Data.Config;

/// <summary>Fatal configuration validation failure.</summary>
public sealed partial class ConfigValidationException : InvalidOperationException
{
    /// <summary>Throws with a consolidated message.</summary>
    public static void ThrowFromErrorList(List<string> errors)
    {
        // An empty list returns without throwing.
        if (errors.Count == 0)
            return;

        // For errors "a" and "b", the message is the header line, then "  a", then "  b".
        var msg =
            "Configuration validation failed:\n"
            + string.Join('\n', errors.Select(e => "  " + e));
        throw new ConfigValidationException(msg);
    }
}
