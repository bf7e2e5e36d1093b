using System;
using System.Collections.Generic;

namespace LansaNix.Panel;

/// <summary>One in-game letter with its attached items.</summary>
public sealed record PanelLetter(
    string Id,
    string Title,
    string Text,
    string Sender,
    DateTimeOffset Sent,
    DateTimeOffset? Expires,
    bool Read,
    bool Claimed,
    IReadOnlyList<PanelLetterItem> Attachments);
