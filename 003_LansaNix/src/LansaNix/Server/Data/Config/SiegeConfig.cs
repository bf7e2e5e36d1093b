/*
 * Wraps one JSON row of the SiegeConfig table and reads its columns on demand through ConfigValue
 * helpers. Get and All build wrappers from rows that GameData supplies, and Info lists the same
 * columns with their value kinds.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("SiegeConfig")]
public readonly record struct SiegeConfig(JsonElement Row)
{
    public const string TableName = "SiegeConfig";

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(this.Row, "_iID");

    [ConfigField("_iLosePlayerAward")]
    public long LosePlayerAward => ConfigValue.Integral(this.Row, "_iLosePlayerAward");

    [ConfigField("_iWinPlayerAward")]
    public long WinPlayerAward => ConfigValue.Integral(this.Row, "_iWinPlayerAward");

    [ConfigField("_iCityType")]
    public long CityType => ConfigValue.Integral(this.Row, "_iCityType");

    [ConfigField("_iBelongArea")]
    public long BelongArea => ConfigValue.Integral(this.Row, "_iBelongArea");

    [ConfigField("_iCityName")]
    public JsonElement? CityName => ConfigValue.Raw(this.Row, "_iCityName");

    public static SiegeConfig? Get(GameData data, long id)
    {
        // If the lookup yields no row, the { } pattern fails, so an unknown id gives null here.
        return data.Row(SiegeConfig.TableName, id) is { } row
            ? new SiegeConfig(row)
            : null;
    }

    public static IEnumerable<SiegeConfig> All(GameData data)
    {
        return data.Table(SiegeConfig.TableName).Values.Select(row => new SiegeConfig(row));
    }

    /// <summary>
    /// The entries repeat the ConfigField keys above, in the same order. A property added above
    /// would not show up in this list unless an entry were added too.
    /// </summary>
    public static ConfigTableInfo Info { get; } =
        new ConfigTableInfo(
            SiegeConfig.TableName,
            false,
            false,
            new[]
            {
                new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
                new ConfigFieldInfo("_iLosePlayerAward", ConfigKind.Integral, false),
                new ConfigFieldInfo("_iWinPlayerAward", ConfigKind.Integral, false),
                new ConfigFieldInfo("_iCityType", ConfigKind.Integral, false),
                new ConfigFieldInfo("_iBelongArea", ConfigKind.Integral, false),
                new ConfigFieldInfo("_iCityName", ConfigKind.Raw, false)
            });
}
