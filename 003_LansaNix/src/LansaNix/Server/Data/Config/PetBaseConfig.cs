#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>`PetBaseConfig`.</summary>
[ConfigTable(TableName)]
public readonly record struct PetBaseConfig : IEquatable<PetBaseConfig> {
  /// <summary>
  /// Registry key shared by the ConfigTable attribute and every GameData lookup in this view.
  /// </summary>
  public const string TableName = "PetBaseConfig";
  /// <summary>
  /// Stores the row as given; every property reads from it on each access, so nothing is cached or
  /// validated here.
  /// </summary>
  public PetBaseConfig(JsonElement Row) => this.Row = Row;
  public JsonElement Row { get; init; }

  /// <summary>
  /// Source key `_iActiveAward`; observed `integral`.
  /// </summary>
  [ConfigField("_iActiveAward")]
  public long ActiveAward => ConfigValue.Integral(Row, "_iActiveAward");

  /// <summary>
  /// Source key `_iCamp`; observed `integral`.
  /// </summary>
  [ConfigField("_iCamp")]
  public long Camp => ConfigValue.Integral(Row, "_iCamp");

  /// <summary>
  /// Source key `_iID`; observed `integral`.
  /// </summary>
  [ConfigField("_iID")]
  public long Id => ConfigValue.Integral(Row, "_iID");

  /// <summary>
  /// Source key `_iMonster`; observed `integral`.
  /// </summary>
  [ConfigField("_iMonster")]
  public long Monster => ConfigValue.Integral(Row, "_iMonster");

  /// <summary>
  /// Source key `_iQuality`; observed `integral`.
  /// </summary>
  [ConfigField("_iQuality")]
  public long Quality => ConfigValue.Integral(Row, "_iQuality");

  /// <summary>
  /// Source key `_kDecompose`; observed `ints`.
  /// </summary>
  [ConfigField("_kDecompose")]
  public long[] Decompose => ConfigValue.Ints(Row, "_kDecompose");

  /// <summary>
  /// Source key `_kMultiverseArray`; observed `raw`.
  /// </summary>
  [ConfigField("_kMultiverseArray")]
  public JsonElement? MultiverseArray => ConfigValue.Raw(Row, "_kMultiverseArray");

  /// <summary>
  /// Source key `_iName`; observed `ints`.
  /// </summary>
  [ConfigField("_iName")]
  public long[] Name => ConfigValue.Ints(Row, "_iName");

  /// <summary>
  /// Source key `_kHeadPic`; observed `text`.
  /// </summary>
  [ConfigField("_kHeadPic")]
  public string HeadPic => ConfigValue.Text(Row, "_kHeadPic");

  /// <summary>
  /// Source key `_kEncyclopediaPic`; observed `text`.
  /// </summary>
  [ConfigField("_kEncyclopediaPic")]
  public string EncyclopediaPic => ConfigValue.Text(Row, "_kEncyclopediaPic");

  /// <summary>
  /// Returns null when the id has no row; the lookup id is the table key, which Id reads separately
  /// from the row's `_iID` field.
  /// </summary>
  public static PetBaseConfig? Get(GameData data, long id) {
    if (data.Row(TableName, id) is not JsonElement row) {
      return null;
    }

    return new PetBaseConfig(row);
  }

  /// <summary>
  /// Deferred: each enumeration wraps the current table values again, with no filtering or sorting.
  /// </summary>
  public static IEnumerable<PetBaseConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new PetBaseConfig(row));

  /// <summary>
  /// Field list must stay in step with the properties above; each entry names the source key and
  /// the ConfigKind its property reads with.
  /// </summary>
  public static ConfigTableInfo Info { get; } = new(TableName, false, false, [
    new ConfigFieldInfo("_iActiveAward", ConfigKind.Integral, false),
    new ConfigFieldInfo("_iCamp", ConfigKind.Integral, false),
    new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
    new ConfigFieldInfo("_iMonster", ConfigKind.Integral, false),
    new ConfigFieldInfo("_iQuality", ConfigKind.Integral, false),
    new ConfigFieldInfo("_kDecompose", ConfigKind.Ints, false),
    new ConfigFieldInfo("_kMultiverseArray", ConfigKind.Raw, false),
    new ConfigFieldInfo("_iName", ConfigKind.Ints, false),
    new ConfigFieldInfo("_kHeadPic", ConfigKind.Text, false),
    new ConfigFieldInfo("_kEncyclopediaPic", ConfigKind.Text, false),
  ]);

  /// <summary>
  /// Exposes the raw JSON row for positional deconstruction.
  /// </summary>
  public void Deconstruct(out JsonElement Row) => Row = this.Row;
}

#nullable restore
