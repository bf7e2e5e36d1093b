/*
 * Exposes rows of the EquipSpecialGroupConfig table, each pairing a group and a special id with a
 * weight, all read as integers from the wrapped JSON element on every access. Get returns the row
 * stored under an id, or null. All wraps each row lazily, and Info lists the same three columns
 * with the Integral kind.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
namespace LansaNix.Server.Data.Config
{
    [ConfigTable("EquipSpecialGroupConfig")]
    public readonly record struct EquipSpecialGroupConfig(JsonElement Row)
    {
        public const string TableName = "EquipSpecialGroupConfig";

        [ConfigField("_iGroup")]
        public long Group => ConfigValue.Integral(Row, "_iGroup");

        [ConfigField("_iSpecialID")]
        public long SpecialId => ConfigValue.Integral(Row, "_iSpecialID");

        [ConfigField("_iWeight")]
        public long Weight => ConfigValue.Integral(Row, "_iWeight");

        public static EquipSpecialGroupConfig? Get(GameData data, long id)
        {
            if (data.Row(TableName, id) is not { } row) return null;

            return new EquipSpecialGroupConfig(row);
        }

        /// <summary>
        /// Because Select defers work, the wrappers are created only when the result is enumerated,
        /// and again on each further enumeration.
        /// </summary>
        public static IEnumerable<EquipSpecialGroupConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new EquipSpecialGroupConfig(row));
        
        public void Deconstruct(out JsonElement Row)
        {
            Row = this.Row;
        }

        public static ConfigTableInfo Info { get; } = new(
            TableName,
            false,
            false,
            [
                new("_iGroup", ConfigKind.Integral, false),
                new("_iSpecialID", ConfigKind.Integral, false),
                new("_iWeight", ConfigKind.Integral, false)
            ]);
    }
}
