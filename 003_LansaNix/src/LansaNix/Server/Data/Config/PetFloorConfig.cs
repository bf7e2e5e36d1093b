#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>`PetFloorConfig`.</summary>
[ConfigTable(TableName)]
public readonly record struct PetFloorConfig : IEquatable<PetFloorConfig> {
  /// <summary>
  /// Registry key for the ConfigTable attribute and GameData lookups.
  /// </summary>
  public const string TableName = "PetFloorConfig";
  /// <summary>
  /// Holds the row only; all twelve fields are parsed from it on every property read.
  /// </summary>
  public PetFloorConfig(JsonElement Row) => this.Row = Row;
  public JsonElement Row { get; init; }

  /// <summary>
  /// Source key `_iFirstReward`; observed `integral`.
  /// </summary>
  [ConfigField("_iFirstReward")]
  public long FirstReward => ConfigValue.Integral(Row, "_iFirstReward");

  /// <summary>
  /// Source key `_iFloor`; observed `integral`.
  /// </summary>
  [ConfigField("_iFloor")]
  public long Floor => ConfigValue.Integral(Row, "_iFloor");

  /// <summary>
  /// Source key `_iID`; observed `integral`.
  /// </summary>
  [ConfigField("_iID")]
  public long Id => ConfigValue.Integral(Row, "_iID");

  /// <summary>
  /// Source key `_iLevelLimit`; observed `integral`.
  /// </summary>
  [ConfigField("_iLevelLimit")]
  public long LevelLimit => ConfigValue.Integral(Row, "_iLevelLimit");

  /// <summary>
  /// Source key `_iMapID`; observed `integral`.
  /// </summary>
  [ConfigField("_iMapID")]
  public long MapId => ConfigValue.Integral(Row, "_iMapID");

  /// <summary>
  /// Source key `_iPetOnBattle`; observed `integral`.
  /// </summary>
  [ConfigField("_iPetOnBattle")]
  public long PetOnBattle => ConfigValue.Integral(Row, "_iPetOnBattle");

  /// <summary>
  /// Source key `_iServerFirstReward`; observed `integral`.
  /// </summary>
  [ConfigField("_iServerFirstReward")]
  public long ServerFirstReward => ConfigValue.Integral(Row, "_iServerFirstReward");

  /// <summary>
  /// Source key `_iTimeLimit`; observed `integral`.
  /// </summary>
  [ConfigField("_iTimeLimit")]
  public long TimeLimit => ConfigValue.Integral(Row, "_iTimeLimit");

  /// <summary>
  /// Source key `_iType`; observed `integral`.
  /// </summary>
  [ConfigField("_iType")]
  public long Type => ConfigValue.Integral(Row, "_iType");

  /// <summary>
  /// Source key `_kDynamicDifficulty`; observed `rows`.
  /// </summary>
  [ConfigField("_kDynamicDifficulty")]
  public long[][] DynamicDifficulty => ConfigValue.IntRows(Row, "_kDynamicDifficulty");

  /// <summary>
  /// Source key `_kMonsterGroup`; observed `rows`.
  /// </summary>
  [ConfigField("_kMonsterGroup")]
  public long[][] MonsterGroup => ConfigValue.IntRows(Row, "_kMonsterGroup");

  /// <summary>
  /// Source key `_kMultiverseArray`; observed `ints`.
  /// </summary>
  [ConfigField("_kMultiverseArray")]
  public long[] MultiverseArray => ConfigValue.Ints(Row, "_kMultiverseArray");


  /// <summary>
  /// Null when the id is absent; the key is looked up by table id, while Id reads `_iID` from the
  /// row itself.
  /// </summary>
  public static PetFloorConfig? Get(GameData data, long id) {
    if (data.Row(TableName, id) is not JsonElement row) {
      return null;
    }

    return new PetFloorConfig(row);
  }

  /// <summary>
  /// Deferred sequence rebuilt on each enumeration, in the table's Values order.
  /// </summary>
  public static IEnumerable<PetFloorConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new PetFloorConfig(row));

  /// <summary>
  /// Keep in step with the properties: `_kMultiverseArray` is read here as Ints, while
  /// PetBaseConfig reads the same key as Raw, so each table's kind must match its own property.
  /// </summary>
  public static ConfigTableInfo Info { get; } = new(TableName, false, false, [
    new ConfigFieldInfo("_iFirstReward", ConfigKind.Integral, false),
    new ConfigFieldInfo("_iFloor", ConfigKind.Integral, false),
    new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
    new ConfigFieldInfo("_iLevelLimit", ConfigKind.Integral, false),
    new ConfigFieldInfo("_iMapID", ConfigKind.Integral, false),
    new ConfigFieldInfo("_iPetOnBattle", ConfigKind.Integral, false),
    new ConfigFieldInfo("_iServerFirstReward", ConfigKind.Integral, false),
    new ConfigFieldInfo("_iTimeLimit", ConfigKind.Integral, false),
    new ConfigFieldInfo("_iType", ConfigKind.Integral, false),
    new ConfigFieldInfo("_kDynamicDifficulty", ConfigKind.IntRows, false),
    new ConfigFieldInfo("_kMonsterGroup", ConfigKind.IntRows, false),
    new ConfigFieldInfo("_kMultiverseArray", ConfigKind.Ints, false),
  ]);

  /// <summary>
  /// Deconstructs the view into its JSON row.
  /// </summary>
  public void Deconstruct(out JsonElement Row) => Row = this.Row;
}

#nullable restore
