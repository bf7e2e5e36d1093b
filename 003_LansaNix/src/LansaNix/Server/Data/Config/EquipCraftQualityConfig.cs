/*
 * Wraps a row of the EquipCraftQualityConfig table, whose four integer columns are read from the
 * JSON element each time a property is accessed. Get returns the row stored under an id, or null
 * when there is none. All wraps every row lazily, and Info describes the same four columns with
 * the Integral kind, in the order the properties are declared.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
namespace LansaNix.Server.Data.Config
{
    [ConfigTable("EquipCraftQualityConfig")]
    public readonly record struct EquipCraftQualityConfig(JsonElement Row)
    {
        public const string TableName = "EquipCraftQualityConfig";

        [ConfigField("_iID")]
        public long Id => ConfigValue.Integral(Row, "_iID");

        [ConfigField("_iQuality")]
        public long Quality => ConfigValue.Integral(Row, "_iQuality");

        [ConfigField("_iRank")]
        public long Rank => ConfigValue.Integral(Row, "_iRank");

        [ConfigField("_iWeight")]
        public long Weight => ConfigValue.Integral(Row, "_iWeight");

        public static EquipCraftQualityConfig? Get(GameData data, long id)
        {
            if (data.Row(TableName, id) is not { } row) return null;

            return new EquipCraftQualityConfig(row);
        }

        public static IEnumerable<EquipCraftQualityConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new EquipCraftQualityConfig(row));
        
        public void Deconstruct(out JsonElement Row)
        {
            Row = this.Row;
        }

        /// <summary>
        /// Keep this column list in step with the ConfigField attributes above; each entry pairs a
        /// column name with its kind.
        /// </summary>
        public static ConfigTableInfo Info { get; } = new(
            TableName,
            false,
            false,
            [
                new("_iID", ConfigKind.Integral, false),
                new("_iQuality", ConfigKind.Integral, false),
                new("_iRank", ConfigKind.Integral, false),
                new("_iWeight", ConfigKind.Integral, false)
            ]);
    }
}
