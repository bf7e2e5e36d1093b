using System;

namespace LansaNix.Panel;

/// <summary>One published news item as shown on a player's in-game board.</summary>
public sealed record PanelNewsItem(
    long Id,
    string Title,
    string Body,
    string Tag,
    DateTimeOffset Published,
    string Author,
    bool Pinned = false);
