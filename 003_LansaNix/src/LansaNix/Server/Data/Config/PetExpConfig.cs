/*
 * Gives typed access to rows of the PetExpConfig table, each wrapped around its JsonElement. Get
 * looks up one row by id in GameData, All wraps every row of the table, and the five properties
 * pull integers from the row with ConfigValue.Integral each time they are read.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>`PetExpConfig`.</summary>
[ConfigTable(TableName)]
public readonly record struct PetExpConfig : IEquatable<PetExpConfig> {
  public const string TableName = "PetExpConfig";
  public PetExpConfig(JsonElement Row) => this.Row = Row;
  /// <summary>
  /// Record equality compares this JsonElement, so wrappers made from separately parsed copies of
  /// the same JSON are not guaranteed to be equal.
  /// </summary>
  public JsonElement Row { get; init; }

  /// <summary>
  /// Source key `_iExp`; observed `integral`.
  /// </summary>
  [ConfigField("_iExp")]
  public long Exp => ConfigValue.Integral(Row, "_iExp");

  /// <summary>
  /// Source key `_iLv`; observed `integral`.
  /// </summary>
  [ConfigField("_iLv")]
  public long Lv => ConfigValue.Integral(Row, "_iLv");

  /// <summary>
  /// Source key `_iLvAssistStrength`; observed `integral`.
  /// </summary>
  [ConfigField("_iLvAssistStrength")]
  public long LvAssistStrength => ConfigValue.Integral(Row, "_iLvAssistStrength");

  /// <summary>
  /// Source key `_iLvFightStrength`; observed `integral`.
  /// </summary>
  [ConfigField("_iLvFightStrength")]
  public long LvFightStrength => ConfigValue.Integral(Row, "_iLvFightStrength");

  /// <summary>
  /// Source key `_iQuality`; observed `integral`.
  /// </summary>
  [ConfigField("_iQuality")]
  public long Quality => ConfigValue.Integral(Row, "_iQuality");

  public static PetExpConfig? Get(GameData data, long id) {
    if (data.Row(TableName, id) is not JsonElement row) {
      return null;
    }

    return new PetExpConfig(row);
  }

  /// <summary>
  /// Only the wrapping in Select is deferred; the table and its Values are fetched when All is
  /// called, and rows come out in the order Values yields them.
  /// </summary>
  public static IEnumerable<PetExpConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new PetExpConfig(row));

  public static ConfigTableInfo Info { get; } = new(TableName, false, false, [
    new ConfigFieldInfo("_iExp", ConfigKind.Integral, false),
    new ConfigFieldInfo("_iLv", ConfigKind.Integral, false),
    new ConfigFieldInfo("_iLvAssistStrength", ConfigKind.Integral, false),
    new ConfigFieldInfo("_iLvFightStrength", ConfigKind.Integral, false),
    new ConfigFieldInfo("_iQuality", ConfigKind.Integral, false),
  ]);

  public void Deconstruct(out JsonElement Row) => Row = this.Row;
}

#nullable restore
