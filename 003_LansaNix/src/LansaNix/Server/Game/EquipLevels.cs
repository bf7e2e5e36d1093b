/*
 * Three int-to-int maps, Strength, Refine and Luck, each starting empty.
 */
namespace LansaNix.Server.Game;

public sealed class EquipLevels
{
    public Dictionary<int, int> Strength { get; set; } = new();
    public Dictionary<int, int> Refine { get; set; } = new();
    public Dictionary<int, int> Luck { get; set; } = new();
}
