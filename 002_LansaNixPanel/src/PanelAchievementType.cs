/*
 * Describes an achievement type at a given level as an immutable record: the constructor stores
 * its six arguments unchanged, equality compares all six, and Deconstruct returns them in
 * constructor order.
 */
using System;
using System.Text.Json;

namespace LansaNix.Panel;

public sealed record PanelAchievementType
{
    public PanelAchievementType(long Type, string Name, string LevelName, int Level, long Points, string Icon)
    {
        this.Type = Type;
        this.Name = Name;
        this.LevelName = LevelName;
        // No range is checked, so zero or negative Level and Points values are stored as given.
        this.Level = Level;
        this.Points = Points;
        this.Icon = Icon;
    }

    public long Type { get; init; }

    public string Name { get; init; }

    public string LevelName { get; init; }

    public int Level { get; init; }

    public long Points { get; init; }

    public string Icon { get; init; }

    public void Deconstruct(out long Type, out string Name, out string LevelName, out int Level, out long Points, out string Icon)
    {
        Type = this.Type;
        Name = this.Name;
        LevelName = this.LevelName;
        Level = this.Level;
        Points = this.Points;
        Icon = this.Icon;
    }
}
