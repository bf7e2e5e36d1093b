/*
 * Immutable record for one spawn entry with map id and name, count and respawn seconds; Image
 * defaults to empty.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace LansaNix.Panel;

public sealed record PanelSpawn(
    long MapId,
    string Map,
    int Count,
    int RespawnSeconds,
    string Image = "");
