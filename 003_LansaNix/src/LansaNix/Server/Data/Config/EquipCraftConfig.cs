/*
 * Exposes one row of the EquipCraftConfig table as a typed view over its JSON element. Each
 * property reads its column from Row on every access rather than storing a copy. Get wraps a
 * single row looked up by id, and All wraps every row in the table. The Info descriptor lists the
 * same seven columns as the ConfigField properties, with their kinds, so the two must be kept in
 * step when a column is added or renamed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
namespace LansaNix.Server.Data.Config
{
    [ConfigTable("EquipCraftConfig")]
    public readonly record struct EquipCraftConfig(JsonElement Row)
    {
        public const string TableName = "EquipCraftConfig";

        [ConfigField("_iEquipType")]
        public long EquipType => ConfigValue.Integral(Row, "_iEquipType");

        [ConfigField("_iID")]
        public long Id => ConfigValue.Integral(Row, "_iID");

        [ConfigField("_iOrangeGuarantee")]
        public long OrangeGuarantee => ConfigValue.Integral(Row, "_iOrangeGuarantee");

        [ConfigField("_iRank")]
        public long Rank => ConfigValue.Integral(Row, "_iRank");

        [ConfigField("_iRedGuarantee")]
        public long RedGuarantee => ConfigValue.Integral(Row, "_iRedGuarantee");

        [ConfigField("_kCost")]
        public long[][] Cost => ConfigValue.IntRows(Row, "_kCost");

        [ConfigField("_kQualityEquipID")]
        public long[][] QualityEquipId => ConfigValue.IntRows(Row, "_kQualityEquipID");

        public static EquipCraftConfig? Get(GameData data, long id)
        {
            // A missing row yields null instead of an exception, because the pattern binds row
            // only when the lookup returns a value.
            if (data.Row(TableName, id) is not { } row) return null;

            return new EquipCraftConfig(row);
        }

        /// <summary>
        /// Select is lazy, so rows are wrapped only as the caller enumerates, and each enumeration
        /// walks Values again and builds fresh wrappers.
        /// </summary>
        public static IEnumerable<EquipCraftConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new EquipCraftConfig(row));
        
        public void Deconstruct(out JsonElement Row)
        {
            Row = this.Row;
        }

        public static ConfigTableInfo Info { get; } = new(
            TableName,
            false,
            false,
            [
                new("_iEquipType", ConfigKind.Integral, false),
                new("_iID", ConfigKind.Integral, false),
                new("_iOrangeGuarantee", ConfigKind.Integral, false),
                new("_iRank", ConfigKind.Integral, false),
                new("_iRedGuarantee", ConfigKind.Integral, false),
                new("_kCost", ConfigKind.IntRows, false),
                new("_kQualityEquipID", ConfigKind.IntRows, false)
            ]);
    }
}
