/*
 * Immutable record for one item drop with its chance, a Min to Max quantity range and map names;
 * Icon defaults to empty and From to null.
 */
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace LansaNix.Panel;

public sealed record PanelMonsterDrop(
    long ItemId,
    string Item,
    int Quality,
    double Chance,
    int Min,
    int Max,
    IReadOnlyList<string> Maps,
    string Kind,
    string Icon = "",
    IReadOnlyList<long>? From = null);
