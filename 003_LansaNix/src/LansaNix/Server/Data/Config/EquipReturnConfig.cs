/*
 * Wraps a row of the EquipReturnConfig table, which holds five integer columns and one array of
 * integer rows, _kReturn, each read from the JSON element when its property is accessed. Get looks
 * a row up by id and returns null when the table has none. All wraps every row as it is
 * enumerated, and Info lists the same six columns with their kinds.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
namespace LansaNix.Server.Data.Config
{
    [ConfigTable("EquipReturnConfig")]
    public readonly record struct EquipReturnConfig(JsonElement Row)
    {
        public const string TableName = "EquipReturnConfig";

        [ConfigField("_iEntriesNum")]
        public long EntriesNum => ConfigValue.Integral(Row, "_iEntriesNum");

        [ConfigField("_iID")]
        public long Id => ConfigValue.Integral(Row, "_iID");

        [ConfigField("_iQuality")]
        public long Quality => ConfigValue.Integral(Row, "_iQuality");

        [ConfigField("_iRank")]
        public long Rank => ConfigValue.Integral(Row, "_iRank");

        [ConfigField("_iSpecialNum")]
        public long SpecialNum => ConfigValue.Integral(Row, "_iSpecialNum");

        [ConfigField("_kReturn")]
        public long[][] Return => ConfigValue.IntRows(Row, "_kReturn");

        public static EquipReturnConfig? Get(GameData data, long id)
        {
            // The null result lets callers test for an absent id without catching an exception.
            if (data.Row(TableName, id) is not { } row) return null;

            return new EquipReturnConfig(row);
        }

        public static IEnumerable<EquipReturnConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new EquipReturnConfig(row));
        
        public void Deconstruct(out JsonElement Row)
        {
            Row = this.Row;
        }

        public static ConfigTableInfo Info { get; } = new(
            TableName,
            false,
            false,
            [
                new("_iEntriesNum", ConfigKind.Integral, false),
                new("_iID", ConfigKind.Integral, false),
                new("_iQuality", ConfigKind.Integral, false),
                new("_iRank", ConfigKind.Integral, false),
                new("_iSpecialNum", ConfigKind.Integral, false),
                new("_kReturn", ConfigKind.IntRows, false)
            ]);
    }
}
