/*
 * Summarizes a guild as an immutable record built around a PanelGuildRef, storing the
 * constructor's six arguments unchanged, with value equality and a Deconstruct in matching order.
 */
using System.Text.Json;

namespace LansaNix.Panel;

public sealed record PanelGuildSummary
{
    public PanelGuildSummary(PanelGuildRef Guild, string Leader, int Members, long Prestige, int Territories, string League)
    {
        // Record equality on Guild defers to PanelGuildRef's Equals, so two summaries match only
        // if that type judges their guilds equal.
        this.Guild = Guild;
        this.Leader = Leader;
        this.Members = Members;
        this.Prestige = Prestige;
        this.Territories = Territories;
        this.League = League;
    }

    public PanelGuildRef Guild { get; init; }

    public string Leader { get; init; }

    public int Members { get; init; }

    public long Prestige { get; init; }

    public int Territories { get; init; }

    public string League { get; init; }

    public void Deconstruct(out PanelGuildRef Guild, out string Leader, out int Members, out long Prestige, out int Territories, out string League)
    {
        Guild = this.Guild;
        Leader = this.Leader;
        Members = this.Members;
        Prestige = this.Prestige;
        Territories = this.Territories;
        League = this.League;
    }
}
