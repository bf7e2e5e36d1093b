using System.IO.Compression;
using System.Net.Http;
using LansaNix.DataExport;
using LansaNix.Setup.Install;

namespace LansaNix.Setup;

/// <summary>
/// Kind of a message shown to the user.
/// </summary>
internal enum UiKind { Title, Step, Info, Ok, Warn, Error }

/// <summary>
/// Receives everything the installer reports to the user, as messages and as per-step progress.
/// </summary>
internal interface IUiSink
{
    void Message(UiKind kind, string text);

    /// <summary>
    /// Reports progress of a step: stage is the text shown for it, done of total its work so far.
    /// </summary>
    void Progress(string stage, long done, long total);
}
