/*
 * Holds one achievement as an immutable value whose constructor stores its five arguments
 * unchanged, with record value equality and a Deconstruct in the same order.
 */
using System;
using System.Text.Json;

namespace LansaNix.Panel;

public sealed record PanelAchievement
{
    public PanelAchievement(long Id, string Name, string Description, long Points, DateTimeOffset? Reached)
    {
        // Parameters share the property names, so this. is needed or each parameter would be
        // assigned to itself.
        this.Id = Id;
        this.Name = Name;
        this.Description = Description;
        this.Points = Points;
        this.Reached = Reached;
    }

    public long Id { get; init; }

    public string Name { get; init; }

    public string Description { get; init; }

    public long Points { get; init; }

    public DateTimeOffset? Reached { get; init; }

    public void Deconstruct(out long Id, out string Name, out string Description, out long Points, out DateTimeOffset? Reached)
    {
        Id = this.Id;
        Name = this.Name;
        Description = this.Description;
        Points = this.Points;
        Reached = this.Reached;
    }
}
