/*
 * Views a row of the EquipGridConfig table through two integer properties that read their columns
 * from the JSON element on each access. Get returns null when no row is stored under the id, and
 * All wraps every stored row lazily through Select.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
namespace LansaNix.Server.Data.Config
{
    [ConfigTable("EquipGridConfig")]
    public readonly record struct EquipGridConfig(JsonElement Row)
    {
        public const string TableName = "EquipGridConfig";

        [ConfigField("_iEquipGridType")]
        public long EquipGridType => ConfigValue.Integral(Row, "_iEquipGridType");

        [ConfigField("_iGridCategory")]
        public long GridCategory => ConfigValue.Integral(Row, "_iGridCategory");

        public static EquipGridConfig? Get(GameData data, long id)
        {
            if (data.Row(TableName, id) is not { } row) return null;

            return new EquipGridConfig(row);
        }

        public static IEnumerable<EquipGridConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new EquipGridConfig(row));
        
        public void Deconstruct(out JsonElement Row)
        {
            Row = this.Row;
        }

        /// <summary>
        /// Describes only the two columns exposed above, so a new ConfigField property needs a
        /// matching entry here.
        /// </summary>
        public static ConfigTableInfo Info { get; } = new(
            TableName,
            false,
            false,
            [
                new("_iEquipGridType", ConfigKind.Integral, false),
                new("_iGridCategory", ConfigKind.Integral, false)
            ]);
    }
}
