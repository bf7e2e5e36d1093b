/*
 * Immutable records that bundle one monster's summary, stats, speed, drops and spawns together
 * with the list of its variants.
 */
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace LansaNix.Panel;

public sealed record PanelMonster(
    PanelMonsterSummary Monster,
    IReadOnlyList<PanelStat> Stats,
    long Speed,
    IReadOnlyList<PanelMonsterDrop> Drops,
    IReadOnlyList<PanelSpawn> Spawns,
    IReadOnlyList<long> Ids,
    IReadOnlyList<PanelMonsterVariant> Variants);

/// <summary>
/// Each variant carries its own id, id list, level, hit points, size, rank, element name and the
/// names of its maps.
/// </summary>
public sealed record PanelMonsterVariant(
    long Id,
    IReadOnlyList<long> Ids,
    int Level,
    long Hp,
    string Size,
    string Rank,
    string ElementName,
    IReadOnlyList<string> Maps);
