namespace LansaNix.Panel;

/// <summary>One guild's member.</summary>
public sealed record PanelGuildMember(string Name, string Class, string ClassIcon,
    int Level, string Position, bool Online, long Merit);
