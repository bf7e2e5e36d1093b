/*
 * Declares a sealed exception type that carries only a message string.
 */
namespace LansaNix.DataExport;

public sealed class ExportException : Exception
{
    public ExportException(string message)
        : base(message)
    {
    }
}
