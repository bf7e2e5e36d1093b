/*
 * Wraps one JSON row of the PetAttrChangeConfig table as a typed, read-only view. Get or All
 * obtain rows from GameData, and each property then reads its key from the stored row through
 * ConfigValue on every access, so nothing is parsed up front. Info describes the same four keys
 * for code that inspects tables without the struct.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>`PetAttrChangeConfig`.</summary>
[ConfigTable(TableName)]
public readonly record struct PetAttrChangeConfig : IEquatable<PetAttrChangeConfig> {
  public const string TableName = "PetAttrChangeConfig";
  public PetAttrChangeConfig(JsonElement Row) => this.Row = Row;
  public JsonElement Row { get; init; }

  /// <summary>
  /// Source key `_iQuality`; observed `integral`.
  /// </summary>
  [ConfigField("_iQuality")]
  public long Quality => ConfigValue.Integral(Row, "_iQuality");

  /// <summary>
  /// Source key `_iStage`; observed `integral`.
  /// </summary>
  [ConfigField("_iStage")]
  public long Stage => ConfigValue.Integral(Row, "_iStage");

  /// <summary>
  /// Source key `_iStar`; observed `integral`.
  /// </summary>
  [ConfigField("_iStar")]
  public long Star => ConfigValue.Integral(Row, "_iStar");

  /// <summary>
  /// Source key `_kAttrPerc`; observed `rows`.
  /// </summary>
  [ConfigField("_kAttrPerc")]
  public long[][] AttrPerc => ConfigValue.IntRows(Row, "_kAttrPerc");

  public static PetAttrChangeConfig? Get(GameData data, long id) {
    // A lookup that yields no JsonElement, such as an id with no row, fails this pattern and gives
    // null rather than a wrapper around an empty element.
    if (data.Row(TableName, id) is not JsonElement row) {
      return null;
    }

    return new PetAttrChangeConfig(row);
  }

  public static IEnumerable<PetAttrChangeConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new PetAttrChangeConfig(row));

  public static ConfigTableInfo Info { get; } = new(TableName, false, false, [
    new ConfigFieldInfo("_iQuality", ConfigKind.Integral, false),
    new ConfigFieldInfo("_iStage", ConfigKind.Integral, false),
    new ConfigFieldInfo("_iStar", ConfigKind.Integral, false),
    new ConfigFieldInfo("_kAttrPerc", ConfigKind.IntRows, false),
  ]);

  /// <summary>
  /// Lets positional patterns such as cfg is PetAttrChangeConfig(var row) take out the wrapped row.
  /// </summary>
  public void Deconstruct(out JsonElement Row) => Row = this.Row;
}

#nullable restore
