/*
 * Exposes rows of the PetIncubationResultConfig table as thin wrappers over their JsonElement,
 * found by id with Get or enumerated with All. Each row carries a single integer, read from _iExp.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>`PetIncubationResultConfig`.</summary>
[ConfigTable(TableName)]
public readonly record struct PetIncubationResultConfig : IEquatable<PetIncubationResultConfig> {
  public const string TableName = "PetIncubationResultConfig";
  public PetIncubationResultConfig(JsonElement Row) => this.Row = Row;
  public JsonElement Row { get; init; }

  /// <summary>
  /// Source key `_iExp`; observed `integral`.
  /// </summary>
  [ConfigField("_iExp")]
  public long Exp => ConfigValue.Integral(Row, "_iExp");

  public static PetIncubationResultConfig? Get(GameData data, long id) {
    if (data.Row(TableName, id) is not JsonElement row) {
      return null;
    }

    return new PetIncubationResultConfig(row);
  }

  public static IEnumerable<PetIncubationResultConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new PetIncubationResultConfig(row));

  /// <summary>
  /// Lists _iExp with the same kind, Integral, that the Exp property reads. The list and the
  /// properties are written separately, so a key added to one does not appear in the other.
  /// </summary>
  public static ConfigTableInfo Info { get; } = new(TableName, false, false, [
    new ConfigFieldInfo("_iExp", ConfigKind.Integral, false),
  ]);

  public void Deconstruct(out JsonElement Row) => Row = this.Row;
}

#nullable restore
