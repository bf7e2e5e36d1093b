/*
 * Wraps a row of the ShopCommodityConfig table with nineteen typed properties, each of which reads
 * its key from the JsonElement through ConfigValue on every access. Sixteen are single integers
 * and three are integer arrays. Flag-like fields such as IsBuy and IsLock come out as long,
 * exactly as read, with no conversion to bool. Get looks up a row by id in GameData and yields
 * null when none is found, while All wraps every row of the table lazily. ToString, equality and
 * Deconstruct mirror a positional record, and Info lists the nineteen keys in the order the
 * properties are declared.
 */
using System.Text;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>Row of the <c>ShopCommodityConfig</c> config table.</summary>
[ConfigTable("ShopCommodityConfig")]
public readonly struct ShopCommodityConfig(JsonElement Row) : IEquatable<ShopCommodityConfig>
{
    /// <summary>
    /// Passed to GameData.Row and GameData.Table and printed by ToString. The ConfigTable attribute
    /// and Info carry the same name as separate literals, so a rename must touch all three.
    /// </summary>
    public const string TableName = "ShopCommodityConfig";

    /// <summary>The raw JSON row.</summary>
    public JsonElement Row { get; init; } = Row;

    /// <summary><c>_iAppearanceAwardId</c>.</summary>
    [ConfigField("_iAppearanceAwardId")]
    public long AppearanceAwardId => ConfigValue.Integral(Row, "_iAppearanceAwardId");

    /// <summary><c>_iAppearanceId</c>.</summary>
    [ConfigField("_iAppearanceId")]
    public long AppearanceId => ConfigValue.Integral(Row, "_iAppearanceId");

    /// <summary><c>_iClassID</c>.</summary>
    [ConfigField("_iClassID")]
    public long ClassId => ConfigValue.Integral(Row, "_iClassID");

    /// <summary><c>_iDiscount</c>.</summary>
    [ConfigField("_iDiscount")]
    public long Discount => ConfigValue.Integral(Row, "_iDiscount");

    /// <summary><c>_iID</c>.</summary>
    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    /// <summary><c>_iIsBuy</c>.</summary>
    [ConfigField("_iIsBuy")]
    public long IsBuy => ConfigValue.Integral(Row, "_iIsBuy");

    /// <summary><c>_iIsLock</c>.</summary>
    [ConfigField("_iIsLock")]
    public long IsLock => ConfigValue.Integral(Row, "_iIsLock");

    /// <summary><c>_iIsShowCount</c>.</summary>
    [ConfigField("_iIsShowCount")]
    public long IsShowCount => ConfigValue.Integral(Row, "_iIsShowCount");

    /// <summary><c>_iItemId</c>.</summary>
    [ConfigField("_iItemId")]
    public long ItemId => ConfigValue.Integral(Row, "_iItemId");

    /// <summary><c>_iItemPerMount</c>.</summary>
    [ConfigField("_iItemPerMount")]
    public long ItemPerMount => ConfigValue.Integral(Row, "_iItemPerMount");

    /// <summary><c>_iMerchantDiscount</c>.</summary>
    [ConfigField("_iMerchantDiscount")]
    public long MerchantDiscount => ConfigValue.Integral(Row, "_iMerchantDiscount");

    /// <summary><c>_iPurchaseNum</c>.</summary>
    [ConfigField("_iPurchaseNum")]
    public long PurchaseNum => ConfigValue.Integral(Row, "_iPurchaseNum");

    /// <summary><c>_iPurchaseTimesLimit</c>.</summary>
    [ConfigField("_iPurchaseTimesLimit")]
    public long PurchaseTimesLimit => ConfigValue.Integral(Row, "_iPurchaseTimesLimit");

    /// <summary><c>_kAppearanceParts</c> (int array).</summary>
    [ConfigField("_kAppearanceParts")]
    public long[] AppearanceParts => ConfigValue.Ints(Row, "_kAppearanceParts");

    /// <summary><c>_kItemPerPrice</c> (int array).</summary>
    [ConfigField("_kItemPerPrice")]
    public long[] ItemPerPrice => ConfigValue.Ints(Row, "_kItemPerPrice");

    /// <summary><c>_kMultiverseArray</c> (int array).</summary>
    [ConfigField("_kMultiverseArray")]
    public long[] MultiverseArray => ConfigValue.Ints(Row, "_kMultiverseArray");

    /// <summary><c>_iGroup</c>.</summary>
    [ConfigField("_iGroup")]
    public long Group => ConfigValue.Integral(Row, "_iGroup");

    /// <summary><c>_iWeight</c>.</summary>
    [ConfigField("_iWeight")]
    public long Weight => ConfigValue.Integral(Row, "_iWeight");

    /// <summary><c>_iGlobalPurchase</c>.</summary>
    [ConfigField("_iGlobalPurchase")]
    public long GlobalPurchase => ConfigValue.Integral(Row, "_iGlobalPurchase");

    /// <summary>Gets the row with the given id, or null.</summary>
    public static ShopCommodityConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } r ? new ShopCommodityConfig(r) : null;

    /// <summary>All rows of the <c>ShopCommodityConfig</c> table.</summary>
    public static IEnumerable<ShopCommodityConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new ShopCommodityConfig(row));

    /// <summary>
    /// Calls every getter once more through PrintMembers, so building this string re-reads all
    /// nineteen fields from Row.
    /// </summary>
    public override string ToString()
    {
        StringBuilder builder = new();
        builder.Append(TableName);
        builder.Append(" { ");
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }

        builder.Append('}');
        return builder.ToString();
    }

    /// <summary>
    /// Writes members in declaration order rather than key order, so Group, Weight and
    /// GlobalPurchase come last, after the three arrays.
    /// </summary>
    private bool PrintMembers(StringBuilder builder)
    {
        builder.Append("Row = ");
        // JsonElement.ToString gives the row's raw JSON text, so the output holds the full row
        // before the typed values.
        builder.Append(Row.ToString());
        builder.Append(", AppearanceAwardId = ");
        builder.Append(AppearanceAwardId.ToString());
        builder.Append(", AppearanceId = ");
        builder.Append(AppearanceId.ToString());
        builder.Append(", ClassId = ");
        builder.Append(ClassId.ToString());
        builder.Append(", Discount = ");
        builder.Append(Discount.ToString());
        builder.Append(", Id = ");
        builder.Append(Id.ToString());
        builder.Append(", IsBuy = ");
        // IsBuy, IsLock and IsShowCount print as plain numbers because the properties are long,
        // not bool.
        builder.Append(IsBuy.ToString());
        builder.Append(", IsLock = ");
        builder.Append(IsLock.ToString());
        builder.Append(", IsShowCount = ");
        builder.Append(IsShowCount.ToString());
        builder.Append(", ItemId = ");
        builder.Append(ItemId.ToString());
        builder.Append(", ItemPerMount = ");
        builder.Append(ItemPerMount.ToString());
        builder.Append(", MerchantDiscount = ");
        builder.Append(MerchantDiscount.ToString());
        builder.Append(", PurchaseNum = ");
        builder.Append(PurchaseNum.ToString());
        builder.Append(", PurchaseTimesLimit = ");
        builder.Append(PurchaseTimesLimit.ToString());
        builder.Append(", AppearanceParts = ");
        // Append(object) prints an array's type name, System.Int64[], so AppearanceParts,
        // ItemPerPrice and MultiverseArray show no elements.
        builder.Append(AppearanceParts);
        builder.Append(", ItemPerPrice = ");
        builder.Append(ItemPerPrice);
        builder.Append(", MultiverseArray = ");
        builder.Append(MultiverseArray);
        builder.Append(", Group = ");
        builder.Append(Group.ToString());
        builder.Append(", Weight = ");
        builder.Append(Weight.ToString());
        builder.Append(", GlobalPurchase = ");
        builder.Append(GlobalPurchase.ToString());
        // Always returns true, so ToString always adds the space before the closing brace, even
        // with the member list written.
        return true;
    }

    public static bool operator !=(ShopCommodityConfig left, ShopCommodityConfig right) => !(left == right);

    /// <summary>
    /// Defers to Equals(ShopCommodityConfig). Two wrappers whose fields read the same values are
    /// still unequal if their Row elements differ under the default JsonElement comparer.
    /// </summary>
    public static bool operator ==(ShopCommodityConfig left, ShopCommodityConfig right) => left.Equals(right);

    public override int GetHashCode() => EqualityComparer<JsonElement>.Default.GetHashCode(Row);

    /// <summary>
    /// A boxed comparison succeeds only against another ShopCommodityConfig. Null and other config
    /// structs give false.
    /// </summary>
    public override bool Equals(object? obj) => obj is ShopCommodityConfig other && Equals(other);

    public bool Equals(ShopCommodityConfig other) => EqualityComparer<JsonElement>.Default.Equals(Row, other.Row);

    /// <summary>
    /// Enables cfg is ShopCommodityConfig(var row) to pull the raw row back out.
    /// </summary>
    public void Deconstruct(out JsonElement Row) => Row = this.Row;

    /// <summary>Schema describing this table (every member annotated).</summary>
    public static ConfigTableInfo Info { get; } = new(
        "ShopCommodityConfig",
        false,
        false,
        new ConfigFieldInfo[]
        {
            new("_iAppearanceAwardId", ConfigKind.Integral, false),
            new("_iAppearanceId", ConfigKind.Integral, false),
            new("_iClassID", ConfigKind.Integral, false),
            new("_iDiscount", ConfigKind.Integral, false),
            new("_iID", ConfigKind.Integral, false),
            new("_iIsBuy", ConfigKind.Integral, false),
            new("_iIsLock", ConfigKind.Integral, false),
            new("_iIsShowCount", ConfigKind.Integral, false),
            new("_iItemId", ConfigKind.Integral, false),
            new("_iItemPerMount", ConfigKind.Integral, false),
            new("_iMerchantDiscount", ConfigKind.Integral, false),
            new("_iPurchaseNum", ConfigKind.Integral, false),
            new("_iPurchaseTimesLimit", ConfigKind.Integral, false),
            new("_kAppearanceParts", ConfigKind.Ints, false),
            new("_kItemPerPrice", ConfigKind.Ints, false),
            new("_kMultiverseArray", ConfigKind.Ints, false),
            new("_iGroup", ConfigKind.Integral, false),
            new("_iWeight", ConfigKind.Integral, false),
            new("_iGlobalPurchase", ConfigKind.Integral, false),
        });
}
