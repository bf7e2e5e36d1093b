using System;

namespace LansaNix.Panel;

/// <summary>Fixed and semi-stable information about the running emulator.</summary>
public sealed record PanelServerInfo(
    string Name,
    string Area,
    string Version,
    DateTimeOffset StartedUtc);
