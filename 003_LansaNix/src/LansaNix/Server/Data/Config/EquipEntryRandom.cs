/*
 * Gives typed read access to rows of the EquipEntryRandom table, each holding three integer
 * columns read from the wrapped JSON element on every property access. The row carries no _iID
 * column, so Get relies entirely on the key GameData.Row uses for the id passed in. All wraps each
 * row as the caller enumerates.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
namespace LansaNix.Server.Data.Config
{
    [ConfigTable("EquipEntryRandom")]
    public readonly record struct EquipEntryRandom(JsonElement Row)
    {
        public const string TableName = "EquipEntryRandom";

        [ConfigField("_iNum")]
        public long Num => ConfigValue.Integral(Row, "_iNum");

        [ConfigField("_iQuality")]
        public long Quality => ConfigValue.Integral(Row, "_iQuality");

        [ConfigField("_iWeight")]
        public long Weight => ConfigValue.Integral(Row, "_iWeight");

        public static EquipEntryRandom? Get(GameData data, long id)
        {
            if (data.Row(TableName, id) is not { } row) return null;

            return new EquipEntryRandom(row);
        }

        public static IEnumerable<EquipEntryRandom> All(GameData data) => data.Table(TableName).Values.Select(row => new EquipEntryRandom(row));
        
        public void Deconstruct(out JsonElement Row)
        {
            Row = this.Row;
        }

        /// <summary>
        /// The column list here must match the three ConfigField properties for the table to be
        /// described fully.
        /// </summary>
        public static ConfigTableInfo Info { get; } = new(
            TableName,
            false,
            false,
            [
                new("_iNum", ConfigKind.Integral, false),
                new("_iQuality", ConfigKind.Integral, false),
                new("_iWeight", ConfigKind.Integral, false)
            ]);
    }
}
