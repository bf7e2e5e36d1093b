/*
 * Immutable result holding whether a command ran, a character string, and a read-only list of
 * replies.
 */
using System.Collections.Generic;

namespace LansaNix.Panel;

public sealed record PanelGmResult(bool Ran, string Character, IReadOnlyList<string> Replies);
