/*
 * Immutable news entry compared by value, with an offset-aware publish time and a pinned flag.
 */
using System;

namespace LansaNix.Panel;

public sealed record PanelNewsDraft(long Id, string Title, string Body, string Tag, DateTimeOffset Published, bool Pinned);
