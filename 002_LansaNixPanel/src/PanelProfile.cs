/*
 * Gathers a player profile into one immutable record whose constructor stores its thirteen
 * arguments unchanged. These combine scalar fields with nested guild, title and achievement
 * objects and two read-only lists. Deconstruct returns all thirteen in constructor order, so
 * positional patterns and tuple-style assignment work.
 */
using System.Collections.Generic;
using System.Text.Json;

namespace LansaNix.Panel;

public sealed record PanelProfile
{
    public PanelProfile(string Name, string Class, string ClassIcon, int Level, int JobLevel, bool Online, bool Private, PanelGuildRef Guild, string Position, PanelTitle Title, IReadOnlyList<PanelEquipped> Equipment, PanelAchievements Achievements, IReadOnlyList<PanelRankPosition> Ranks)
    {
        this.Name = Name;
        this.Class = Class;
        this.ClassIcon = ClassIcon;
        this.Level = Level;
        this.JobLevel = JobLevel;
        this.Online = Online;
        this.Private = Private;
        this.Guild = Guild;
        this.Position = Position;
        this.Title = Title;
        // The lists are stored as passed, not copied, so a caller that still holds a mutable list
        // behind them can change the profile's contents later.
        this.Equipment = Equipment;
        this.Achievements = Achievements;
        this.Ranks = Ranks;
    }

    public string Name { get; init; }

    public string Class { get; init; }

    public string ClassIcon { get; init; }

    public int Level { get; init; }

    public int JobLevel { get; init; }

    public bool Online { get; init; }

    public bool Private { get; init; }

    public PanelGuildRef Guild { get; init; }

    public string Position { get; init; }

    public PanelTitle Title { get; init; }

    /// <summary>
    /// Record equality on Equipment and Ranks uses the list's own Equals; for arrays and
    /// List&lt;T&gt; that means the same instance, so two profiles with equal but separate lists
    /// compare unequal.
    /// </summary>
    public IReadOnlyList<PanelEquipped> Equipment { get; init; }

    public PanelAchievements Achievements { get; init; }

    public IReadOnlyList<PanelRankPosition> Ranks { get; init; }

    public void Deconstruct(out string Name, out string Class, out string ClassIcon, out int Level, out int JobLevel, out bool Online, out bool Private, out PanelGuildRef Guild, out string Position, out PanelTitle Title, out IReadOnlyList<PanelEquipped> Equipment, out PanelAchievements Achievements, out IReadOnlyList<PanelRankPosition> Ranks)
    {
        Name = this.Name;
        Class = this.Class;
        ClassIcon = this.ClassIcon;
        Level = this.Level;
        JobLevel = this.JobLevel;
        Online = this.Online;
        Private = this.Private;
        Guild = this.Guild;
        Position = this.Position;
        Title = this.Title;
        Equipment = this.Equipment;
        Achievements = this.Achievements;
        Ranks = this.Ranks;
    }
}
