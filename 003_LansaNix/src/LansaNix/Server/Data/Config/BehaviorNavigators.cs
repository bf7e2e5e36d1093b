namespace LansaNix.Server.Data.Config;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;

/// <summary>Loads FunctionPreviewConfig rows from <see cref="GameData" />.</summary>
[ConfigTable("FunctionPreviewConfig")]
public readonly struct FunctionPreviewConfig : IEquatable<FunctionPreviewConfig>
{
	/// <summary>
	/// The view holds only this element and copies nothing, so every property re-reads the row on
	/// each access. A default instance wraps a default JsonElement rather than a table row.
	/// </summary>
	private readonly JsonElement _row;

	/// <summary>The config table name.</summary>
	public const string TableName = "FunctionPreviewConfig";

	/// <summary>Initializes a typed view over a FunctionPreviewConfig row.</summary>
	public FunctionPreviewConfig(JsonElement Row)
	{
		// The row is stored as given, with no check that it is an object or belongs to this table.
		// A wrong row surfaces only when a property reads it.
		_row = Row;
	}

	/// <summary>The underlying row JSON.</summary>
	public JsonElement Row
	{
		get => _row;
		// The init accessor lets a with-expression swap in another row. The field stays readonly
		// after construction.
		init => _row = value;
	}

	/// <summary>Gets the _iAwardID integer value.</summary>
	[ConfigField("_iAwardID")]
	public long AwardId => ConfigValue.Integral(Row, "_iAwardID");

	/// <summary>Gets the _iFunction integer value.</summary>
	[ConfigField("_iFunction")]
	public long Function => ConfigValue.Integral(Row, "_iFunction");

	/// <summary>Gets the _iID integer value.</summary>
	[ConfigField("_iID")]
	public long Id => ConfigValue.Integral(Row, "_iID");

	/// <summary>Gets the _iLv integer value.</summary>
	[ConfigField("_iLv")]
	public long Lv => ConfigValue.Integral(Row, "_iLv");

	/// <summary>Attempts to get the row with the given generated primary key.</summary>
	public static FunctionPreviewConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row
		? new FunctionPreviewConfig(row)
		: null;

	/// <summary>Enumerates every FunctionPreviewConfig row.</summary>
	public static IEnumerable<FunctionPreviewConfig> All(GameData data) => data.Table(TableName).Values.Select(
		row => new FunctionPreviewConfig(row));

	/// <summary>Returns a diagnostic table name, row, and field summary.</summary>
	public override string ToString()
	{
		// The output follows the record-style layout "Name { members }". For example, a row with
		// award 5, function 2, id 7 and level 1 prints as "FunctionPreviewConfig { Row = ...,
		// AwardId = 5, Function = 2, Id = 7, Lv = 1 }".
		var builder = new StringBuilder();
		builder.Append(TableName);
		builder.Append(" { ");
		// The space before the closing brace is added only when members were printed, so an empty
		// member list gives "{ }" and not "{  }".
		if (PrintMembers(builder))
		{
			builder.Append(' ');
		}

		builder.Append('}');
		return builder.ToString();
	}

	/// <summary>
	/// Every getter runs here, so ToString reads each field through ConfigValue. Whatever those
	/// reads do on an absent or mistyped field happens while formatting, too.
	/// </summary>
	private bool PrintMembers(StringBuilder builder)
	{
		// Row comes first and the fields follow in declaration order. Keep this order in line with
		// the properties when adding a field.
		builder.Append("Row = ");
		builder.Append(Row.ToString());
		builder.Append(", AwardId = ");
		builder.Append(AwardId.ToString());
		builder.Append(", Function = ");
		builder.Append(Function.ToString());
		builder.Append(", Id = ");
		builder.Append(Id.ToString());
		builder.Append(", Lv = ");
		builder.Append(Lv.ToString());
		// This always returns true because every view prints at least Row.
		return true;
	}

	/// <summary>Returns whether two typed views are not equal.</summary>
	public static bool operator !=(FunctionPreviewConfig left, FunctionPreviewConfig right)
		=> !(left == right);

	/// <summary>Returns whether two typed views wrap equal JSON rows.</summary>
	public static bool operator ==(FunctionPreviewConfig left, FunctionPreviewConfig right)
		=> left.Equals(right);

	/// <summary>Returns the hash code for the underlying JSON row.</summary>
	public override int GetHashCode() => EqualityComparer<JsonElement>.Default.GetHashCode(Row);

	/// <summary>Returns whether this object equals another FunctionPreviewConfig view.</summary>
	public override bool Equals(object obj) => obj is FunctionPreviewConfig other && Equals(other);

	/// <summary>Returns whether this typed view wraps the same JSON row.</summary>
	public bool Equals(FunctionPreviewConfig other) => EqualityComparer<JsonElement>
		.Default.Equals(_row, other._row);

	/// <summary>Deconstructs this view into its underlying JSON row.</summary>
	public void Deconstruct(out JsonElement Row) => Row = this.Row;

	/// <summary>
	/// The field list mirrors the ConfigField attributes one for one, with the same names and
	/// kinds. A field added to the properties and left out here, or the reverse, makes the layout
	/// description disagree with the accessors. The meaning of the two false flags is defined by
	/// ConfigTableInfo, not here.
	/// </summary>
	public static ConfigTableInfo Info { get; } = new("FunctionPreviewConfig", false, false, new[] {
		new ConfigFieldInfo("_iAwardID", ConfigKind.Integral, false),
		new ConfigFieldInfo("_iFunction", ConfigKind.Integral, false),
		new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
		new ConfigFieldInfo("_iLv", ConfigKind.Integral, false),
	});
}

/// <summary>Loads GameplayStatusButtonConfig rows from <see cref="GameData" />.</summary>
[ConfigTable("GameplayStatusButtonConfig")]
public readonly struct GameplayStatusButtonConfig :
	IEquatable<GameplayStatusButtonConfig>
{
	/// <summary>
	/// This is the same single-element view as the other tables, and properties re-read the row on
	/// every access.
	/// </summary>
	private readonly JsonElement _row;

	/// <summary>The config table name.</summary>
	public const string TableName = "GameplayStatusButtonConfig";

	/// <summary>Initializes a typed view over a GameplayStatusButtonConfig row.</summary>
	public GameplayStatusButtonConfig(JsonElement Row)
	{
		// The row is stored unchecked. A row from another table is caught only when a field is
		// read.
		_row = Row;
	}

	/// <summary>The underlying row JSON.</summary>
	public JsonElement Row
	{
		get => _row;
		// This allows a with-expression to replace the wrapped row.
		init => _row = value;
	}

	/// <summary>Gets the _iButtonFuncType integer value.</summary>
	[ConfigField("_iButtonFuncType")]
	public long ButtonFuncType => ConfigValue.Integral(Row, "_iButtonFuncType");

	/// <summary>Gets the raw _kAction value.</summary>
	[ConfigField("_kAction")]
	public JsonElement? Action => ConfigValue.Raw(Row, "_kAction");

	/// <summary>Gets the _iSkill integer value.</summary>
	[ConfigField("_iSkill")]
	public long Skill => ConfigValue.Integral(Row, "_iSkill");

	/// <summary>Attempts to get the row with the given generated primary key.</summary>
	public static GameplayStatusButtonConfig? Get(GameData data, long id) =>
		data.Row(TableName, id) is { } row
			? new GameplayStatusButtonConfig(row)
			: null;

	/// <summary>Enumerates every GameplayStatusButtonConfig row.</summary>
	public static IEnumerable<GameplayStatusButtonConfig> All(GameData data) =>
		data.Table(TableName).Values.Select(row => new GameplayStatusButtonConfig(row));

	/// <summary>Returns a diagnostic table name, row, and field summary.</summary>
	public override string ToString()
	{
		// The output has the same shape as the other views. Action is a nullable JsonElement, so
		// when it has no value it adds nothing between "Action = " and the next comma.
		var builder = new StringBuilder();
		builder.Append(TableName);
		builder.Append(" { ");
		// The trailing space is written only when PrintMembers reports output, and here it always
		// does.
		if (PrintMembers(builder))
		{
			builder.Append(' ');
		}

		builder.Append('}');
		return builder.ToString();
	}

	/// <summary>
	/// Calling each getter means formatting exercises every ConfigValue read on this row.
	/// </summary>
	private bool PrintMembers(StringBuilder builder)
	{
		builder.Append("Row = ");
		builder.Append(Row.ToString());
		builder.Append(", ButtonFuncType = ");
		builder.Append(ButtonFuncType.ToString());
		builder.Append(", Action = ");
		// Calling ToString on a nullable with no value yields an empty string rather than
		// throwing.
		builder.Append(Action.ToString());
		builder.Append(", Skill = ");
		builder.Append(Skill.ToString());
		return true;
	}

	/// <summary>Returns whether two typed views are not equal.</summary>
	public static bool operator !=(GameplayStatusButtonConfig left, GameplayStatusButtonConfig right)
		=> !(left == right);

	/// <summary>Returns whether two typed views wrap equal JSON rows.</summary>
	public static bool operator ==(GameplayStatusButtonConfig left, GameplayStatusButtonConfig right)
		=> left.Equals(right);

	/// <summary>Returns the hash code for the underlying JSON row.</summary>
	public override int GetHashCode() => EqualityComparer<JsonElement>.Default.GetHashCode(Row);

	/// <summary>Returns whether this object equals another GameplayStatusButtonConfig view.</summary>
	public override bool Equals(object obj) => obj is GameplayStatusButtonConfig other &&
	Equals(other);

	/// <summary>Returns whether this typed view wraps the same JSON row.</summary>
	public bool Equals(GameplayStatusButtonConfig other) => EqualityComparer<JsonElement>
		.Default.Equals(_row, other._row);

	/// <summary>Deconstructs this view into its underlying JSON row.</summary>
	public void Deconstruct(out JsonElement Row) => Row = this.Row;

	/// <summary>
	/// Raw marks _kAction as kept as JSON instead of converted to an integer. It must match the
	/// JsonElement? type of the Action property.
	/// </summary>
	public static ConfigTableInfo Info { get; } = new("GameplayStatusButtonConfig", false, false, new[] {
		new ConfigFieldInfo("_iButtonFuncType", ConfigKind.Integral, false),
		new ConfigFieldInfo("_kAction", ConfigKind.Raw, false),
		new ConfigFieldInfo("_iSkill", ConfigKind.Integral, false),
	});
}

/// <summary>Loads GameplayStatusConfig rows from <see cref="GameData" />.</summary>
[ConfigTable("GameplayStatusConfig")]
public readonly struct GameplayStatusConfig : IEquatable<GameplayStatusConfig>
{
	/// <summary>
	/// This view follows the same rules: it wraps a single row element with no copy and no
	/// validation.
	/// </summary>
	private readonly JsonElement _row;

	/// <summary>The config table name.</summary>
	public const string TableName = "GameplayStatusConfig";

	/// <summary>Initializes a typed view over a GameplayStatusConfig row.</summary>
	public GameplayStatusConfig(JsonElement Row)
	{
		// The row is stored as is. Its shape is checked only by the field reads.
		_row = Row;
	}

	/// <summary>The underlying row JSON.</summary>
	public JsonElement Row
	{
		get => _row;
		// Replacing the row via with-expression yields a view over a different row with the same
		// type.
		init => _row = value;
	}

	/// <summary>Gets the _iCondition integer value.</summary>
	[ConfigField("_iCondition")]
	public long Condition => ConfigValue.Integral(Row, "_iCondition");

	/// <summary>Gets the _iStatusType integer value.</summary>
	[ConfigField("_iStatusType")]
	public long StatusType => ConfigValue.Integral(Row, "_iStatusType");

	/// <summary>Attempts to get the row with the given generated primary key.</summary>
	public static GameplayStatusConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row
		? new GameplayStatusConfig(row)
		: null;

	/// <summary>Enumerates every GameplayStatusConfig row.</summary>
	public static IEnumerable<GameplayStatusConfig> All(GameData data) => data.Table(TableName).Values.Select(
		row => new GameplayStatusConfig(row));

	/// <summary>Returns a diagnostic table name, row, and field summary.</summary>
	public override string ToString()
	{
		// The output looks like "GameplayStatusConfig { Row = ..., Condition = 3, StatusType = 1
		// }" for a row holding those two values.
		var builder = new StringBuilder();
		builder.Append(TableName);
		builder.Append(" { ");
		// The space is added only after printed members. This keeps the format aligned with the
		// other views.
		if (PrintMembers(builder))
		{
			builder.Append(' ');
		}

		builder.Append('}');
		return builder.ToString();
	}

	/// <summary>
	/// Fields print after Row in declaration order.
	/// </summary>
	private bool PrintMembers(StringBuilder builder)
	{
		builder.Append("Row = ");
		builder.Append(Row.ToString());
		builder.Append(", Condition = ");
		builder.Append(Condition.ToString());
		builder.Append(", StatusType = ");
		builder.Append(StatusType.ToString());
		return true;
	}

	/// <summary>Returns whether two typed views are not equal.</summary>
	public static bool operator !=(GameplayStatusConfig left, GameplayStatusConfig right)
		=> !(left == right);

	/// <summary>Returns whether two typed views wrap equal JSON rows.</summary>
	public static bool operator ==(GameplayStatusConfig left, GameplayStatusConfig right)
		=> left.Equals(right);

	/// <summary>Returns the hash code for the underlying JSON row.</summary>
	public override int GetHashCode() => EqualityComparer<JsonElement>.Default.GetHashCode(Row);

	/// <summary>Returns whether this object equals another GameplayStatusConfig view.</summary>
	public override bool Equals(object obj) => obj is GameplayStatusConfig other && Equals(other);

	/// <summary>Returns whether this typed view wraps the same JSON row.</summary>
	public bool Equals(GameplayStatusConfig other) => EqualityComparer<JsonElement>
		.Default.Equals(_row, other._row);

	/// <summary>Deconstructs this view into its underlying JSON row.</summary>
	public void Deconstruct(out JsonElement Row) => Row = this.Row;

	/// <summary>
	/// The entries must stay in step with the two Integral properties above.
	/// </summary>
	public static ConfigTableInfo Info { get; } = new("GameplayStatusConfig", false, false, new[] {
		new ConfigFieldInfo("_iCondition", ConfigKind.Integral, false),
		new ConfigFieldInfo("_iStatusType", ConfigKind.Integral, false),
	});
}

/// <summary>Loads GenericStageRewardsConfig rows from <see cref="GameData" />.</summary>
[ConfigTable("GenericStageRewardsConfig")]
public readonly struct GenericStageRewardsConfig :
	IEquatable<GenericStageRewardsConfig>
{
	/// <summary>
	/// This is a single-row view with no copy. All seven fields are read afresh on each access.
	/// </summary>
	private readonly JsonElement _row;

	/// <summary>The config table name.</summary>
	public const string TableName = "GenericStageRewardsConfig";

	/// <summary>Initializes a typed view over a GenericStageRewardsConfig row.</summary>
	public GenericStageRewardsConfig(JsonElement Row)
	{
		// Nothing checks that the row carries _iID or the other fields.
		_row = Row;
	}

	/// <summary>The underlying row JSON.</summary>
	public JsonElement Row
	{
		get => _row;
		// The init accessor supports with-expressions for swapping the row.
		init => _row = value;
	}

	/// <summary>Gets the _iAward integer value.</summary>
	[ConfigField("_iAward")]
	public long Award => ConfigValue.Integral(Row, "_iAward");

	/// <summary>Gets the _iID integer value.</summary>
	[ConfigField("_iID")]
	public long Id => ConfigValue.Integral(Row, "_iID");

	/// <summary>Gets the _iItem integer value.</summary>
	[ConfigField("_iItem")]
	public long Item => ConfigValue.Integral(Row, "_iItem");

	/// <summary>Gets the _iLevel integer value.</summary>
	[ConfigField("_iLevel")]
	public long Level => ConfigValue.Integral(Row, "_iLevel");

	/// <summary>Gets the _iScore integer value.</summary>
	[ConfigField("_iScore")]
	public long Score => ConfigValue.Integral(Row, "_iScore");

	/// <summary>Gets the _iType integer value.</summary>
	[ConfigField("_iType")]
	public long Type => ConfigValue.Integral(Row, "_iType");

	/// <summary>Gets the raw _kMultiverseArray value.</summary>
	[ConfigField("_kMultiverseArray")]
	public JsonElement? MultiverseArray => ConfigValue.Raw(Row, "_kMultiverseArray");

	/// <summary>Attempts to get the row with the given generated primary key.</summary>
	public static GenericStageRewardsConfig? Get(GameData data, long id) =>
		data.Row(TableName, id) is { } row
			? new GenericStageRewardsConfig(row)
			: null;

	/// <summary>Enumerates every GenericStageRewardsConfig row.</summary>
	public static IEnumerable<GenericStageRewardsConfig> All(GameData data) =>
		data.Table(TableName).Values.Select(row => new GenericStageRewardsConfig(row));

	/// <summary>Returns a diagnostic table name, row, and field summary.</summary>
	public override string ToString()
	{
		// This is the longest summary here. ToString performs seven field reads plus the full row
		// text, so avoid calling it on hot paths.
		var builder = new StringBuilder();
		builder.Append(TableName);
		builder.Append(" { ");
		// The trailing space is written only when members were printed.
		if (PrintMembers(builder))
		{
			builder.Append(' ');
		}

		builder.Append('}');
		return builder.ToString();
	}

	/// <summary>
	/// The order is Row first, then Award, Id, Item, Level, Score, Type and MultiverseArray,
	/// matching the property declarations.
	/// </summary>
	private bool PrintMembers(StringBuilder builder)
	{
		builder.Append("Row = ");
		builder.Append(Row.ToString());
		builder.Append(", Award = ");
		builder.Append(Award.ToString());
		builder.Append(", Id = ");
		builder.Append(Id.ToString());
		builder.Append(", Item = ");
		builder.Append(Item.ToString());
		builder.Append(", Level = ");
		builder.Append(Level.ToString());
		builder.Append(", Score = ");
		builder.Append(Score.ToString());
		builder.Append(", Type = ");
		builder.Append(Type.ToString());
		builder.Append(", MultiverseArray = ");
		// MultiverseArray stays raw JSON. An absent value prints as nothing after "MultiverseArray
		// = ".
		builder.Append(MultiverseArray.ToString());
		return true;
	}

	/// <summary>Returns whether two typed views are not equal.</summary>
	public static bool operator !=(GenericStageRewardsConfig left, GenericStageRewardsConfig right)
		=> !(left == right);

	/// <summary>Returns whether two typed views wrap equal JSON rows.</summary>
	public static bool operator ==(GenericStageRewardsConfig left, GenericStageRewardsConfig right)
		=> left.Equals(right);

	/// <summary>Returns the hash code for the underlying JSON row.</summary>
	public override int GetHashCode() => EqualityComparer<JsonElement>.Default.GetHashCode(Row);

	/// <summary>Returns whether this object equals another GenericStageRewardsConfig view.</summary>
	public override bool Equals(object obj) => obj is GenericStageRewardsConfig other &&
	Equals(other);

	/// <summary>Returns whether this typed view wraps the same JSON row.</summary>
	public bool Equals(GenericStageRewardsConfig other) => EqualityComparer<JsonElement>
		.Default.Equals(_row, other._row);

	/// <summary>Deconstructs this view into its underlying JSON row.</summary>
	public void Deconstruct(out JsonElement Row) => Row = this.Row;

	/// <summary>
	/// There are six Integral entries and one Raw entry, in the same order as the properties. The
	/// kind of _kMultiverseArray must stay Raw to match its JsonElement? property.
	/// </summary>
	public static ConfigTableInfo Info { get; } = new("GenericStageRewardsConfig", false, false, new[] {
		new ConfigFieldInfo("_iAward", ConfigKind.Integral, false),
		new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
		new ConfigFieldInfo("_iItem", ConfigKind.Integral, false),
		new ConfigFieldInfo("_iLevel", ConfigKind.Integral, false),
		new ConfigFieldInfo("_iScore", ConfigKind.Integral, false),
		new ConfigFieldInfo("_iType", ConfigKind.Integral, false),
		new ConfigFieldInfo("_kMultiverseArray", ConfigKind.Raw, false),
	});
}

/// <summary>Loads GMCombinationConfig rows from <see cref="GameData" />.</summary>
[ConfigTable("GMCombinationConfig")]
public readonly struct GMCombinationConfig : IEquatable<GMCombinationConfig>
{
	/// <summary>
	/// This view exposes one raw field. Any structure inside the combination script is left to
	/// callers to interpret.
	/// </summary>
	private readonly JsonElement _row;

	/// <summary>The config table name.</summary>
	public const string TableName = "GMCombinationConfig";

	/// <summary>Initializes a typed view over a GMCombinationConfig row.</summary>
	public GMCombinationConfig(JsonElement Row)
	{
		// The row is stored without validation.
		_row = Row;
	}

	/// <summary>The underlying row JSON.</summary>
	public JsonElement Row
	{
		get => _row;
		// The init accessor allows a with-expression to replace the wrapped row.
		init => _row = value;
	}

	/// <summary>Gets the raw _kCombinationScript value.</summary>
	[ConfigField("_kCombinationScript")]
	public JsonElement? CombinationScript => ConfigValue.Raw(Row, "_kCombinationScript");

	/// <summary>Attempts to get the row with the given generated primary key.</summary>
	public static GMCombinationConfig? Get(GameData data, long id) =>
		data.Row(TableName, id) is { } row
			? new GMCombinationConfig(row)
			: null;

	/// <summary>Enumerates every GMCombinationConfig row.</summary>
	public static IEnumerable<GMCombinationConfig> All(GameData data) =>
		data.Table(TableName).Values.Select(row => new GMCombinationConfig(row));

	/// <summary>Returns a diagnostic table name, row, and field summary.</summary>
	public override string ToString()
	{
		// The output has the form "GMCombinationConfig { Row = ..., CombinationScript = ... }".
		// The script is printed as raw JSON text, or as nothing when absent.
		var builder = new StringBuilder();
		builder.Append(TableName);
		builder.Append(" { ");
		// The space is appended only after members were printed.
		if (PrintMembers(builder))
		{
			builder.Append(' ');
		}

		builder.Append('}');
		return builder.ToString();
	}

	/// <summary>
	/// Only Row and the script are printed.
	/// </summary>
	private bool PrintMembers(StringBuilder builder)
	{
		builder.Append("Row = ");
		builder.Append(Row.ToString());
		builder.Append(", CombinationScript = ");
		builder.Append(CombinationScript.ToString());
		return true;
	}

	/// <summary>Returns whether two typed views are not equal.</summary>
	public static bool operator !=(GMCombinationConfig left, GMCombinationConfig right)
		=> !(left == right);

	/// <summary>Returns whether two typed views wrap equal JSON rows.</summary>
	public static bool operator ==(GMCombinationConfig left, GMCombinationConfig right)
		=> left.Equals(right);

	/// <summary>Returns the hash code for the underlying JSON row.</summary>
	public override int GetHashCode() => EqualityComparer<JsonElement>.Default.GetHashCode(Row);

	/// <summary>Returns whether this object equals another GMCombinationConfig view.</summary>
	public override bool Equals(object obj) => obj is GMCombinationConfig other && Equals(other);

	/// <summary>Returns whether this typed view wraps the same JSON row.</summary>
	public bool Equals(GMCombinationConfig other) => EqualityComparer<JsonElement>
		.Default.Equals(_row, other._row);

	/// <summary>Deconstructs this view into its underlying JSON row.</summary>
	public void Deconstruct(out JsonElement Row) => Row = this.Row;

	/// <summary>
	/// There is a single Raw entry matching CombinationScript.
	/// </summary>
	public static ConfigTableInfo Info { get; } = new("GMCombinationConfig", false, false, new[] {
		new ConfigFieldInfo("_kCombinationScript", ConfigKind.Raw, false),
	});
}

/// <summary>Loads GuideConfig rows from <see cref="GameData" />.</summary>
[ConfigTable("GuideConfig")]
public readonly struct GuideConfig : IEquatable<GuideConfig>
{
	/// <summary>
	/// This is a single-row view with no copy, validated only through its field reads.
	/// </summary>
	private readonly JsonElement _row;

	/// <summary>The config table name.</summary>
	public const string TableName = "GuideConfig";

	/// <summary>Initializes a typed view over a GuideConfig row.</summary>
	public GuideConfig(JsonElement Row)
	{
		// The row is stored as given.
		_row = Row;
	}

	/// <summary>The underlying row JSON.</summary>
	public JsonElement Row
	{
		get => _row;
		// The init accessor supports with-expressions.
		init => _row = value;
	}

	/// <summary>Gets the _iID integer value.</summary>
	[ConfigField("_iID")]
	public long Id => ConfigValue.Integral(Row, "_iID");

	/// <summary>Gets the _iType integer value.</summary>
	[ConfigField("_iType")]
	public long Type => ConfigValue.Integral(Row, "_iType");

	/// <summary>Attempts to get the row with the given generated primary key.</summary>
	public static GuideConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row
		? new GuideConfig(row)
		: null;

	/// <summary>Enumerates every GuideConfig row.</summary>
	public static IEnumerable<GuideConfig> All(GameData data) => data.Table(TableName).Values.Select(
		row => new GuideConfig(row));

	/// <summary>Returns a diagnostic table name, row, and field summary.</summary>
	public override string ToString()
	{
		// For example, a row with id 10 and type 2 prints as "GuideConfig { Row = ..., Id = 10,
		// Type = 2 }".
		var builder = new StringBuilder();
		builder.Append(TableName);
		builder.Append(" { ");
		// The trailing space depends on PrintMembers, which always returns true.
		if (PrintMembers(builder))
		{
			builder.Append(' ');
		}

		builder.Append('}');
		return builder.ToString();
	}

	/// <summary>
	/// Row first, then Id and Type.
	/// </summary>
	private bool PrintMembers(StringBuilder builder)
	{
		builder.Append("Row = ");
		builder.Append(Row.ToString());
		builder.Append(", Id = ");
		builder.Append(Id.ToString());
		builder.Append(", Type = ");
		builder.Append(Type.ToString());
		return true;
	}

	/// <summary>Returns whether two typed views are not equal.</summary>
	public static bool operator !=(GuideConfig left, GuideConfig right) => !(left == right);

	/// <summary>Returns whether two typed views wrap equal JSON rows.</summary>
	public static bool operator ==(GuideConfig left, GuideConfig right) => left.Equals(right);

	/// <summary>Returns the hash code for the underlying JSON row.</summary>
	public override int GetHashCode() => EqualityComparer<JsonElement>.Default.GetHashCode(Row);

	/// <summary>Returns whether this object equals another GuideConfig view.</summary>
	public override bool Equals(object obj) => obj is GuideConfig other && Equals(other);

	/// <summary>Returns whether this typed view wraps the same JSON row.</summary>
	public bool Equals(GuideConfig other) => EqualityComparer<JsonElement>
		.Default.Equals(_row, other._row);

	/// <summary>Deconstructs this view into its underlying JSON row.</summary>
	public void Deconstruct(out JsonElement Row) => Row = this.Row;

	/// <summary>
	/// The entries must match the two Integral properties in name and kind.
	/// </summary>
	public static ConfigTableInfo Info { get; } = new("GuideConfig", false, false, new[] {
		new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
		new ConfigFieldInfo("_iType", ConfigKind.Integral, false),
	});
}

/// <summary>Loads GuildActivityConfig rows from <see cref="GameData" />.</summary>
[ConfigTable("GuildActivityConfig")]
public readonly struct GuildActivityConfig : IEquatable<GuildActivityConfig>
{
	/// <summary>
	/// Each view wraps one row, and each property re-reads that row.
	/// </summary>
	private readonly JsonElement _row;

	/// <summary>The config table name.</summary>
	public const string TableName = "GuildActivityConfig";

	/// <summary>Initializes a typed view over a GuildActivityConfig row.</summary>
	public GuildActivityConfig(JsonElement Row)
	{
		// The row is stored unchecked.
		_row = Row;
	}

	/// <summary>The underlying row JSON.</summary>
	public JsonElement Row
	{
		get => _row;
		// The init accessor allows swapping the row with a with-expression.
		init => _row = value;
	}

	/// <summary>Gets the _iID integer value.</summary>
	[ConfigField("_iID")]
	public long Id => ConfigValue.Integral(Row, "_iID");

	/// <summary>Gets the _iGroupID integer value.</summary>
	[ConfigField("_iGroupID")]
	public long GroupId => ConfigValue.Integral(Row, "_iGroupID");

	/// <summary>Attempts to get the row with the given generated primary key.</summary>
	public static GuildActivityConfig? Get(GameData data, long id) => data.Row(TableName, id) is {
		} row
		? new GuildActivityConfig(row)
		: null;

	/// <summary>Enumerates every GuildActivityConfig row.</summary>
	public static IEnumerable<GuildActivityConfig> All(GameData data) => data
		.Table(TableName).Values.Select(row => new GuildActivityConfig(row));

	/// <summary>Returns a diagnostic table name, row, and field summary.</summary>
	public override string ToString()
	{
		// For example, id 4 in group 9 prints as "GuildActivityConfig { Row = ..., Id = 4, GroupId
		// = 9 }".
		var builder = new StringBuilder();
		builder.Append(TableName);
		builder.Append(" { ");
		// The space before the closing brace is added only after printed members.
		if (PrintMembers(builder))
		{
			builder.Append(' ');
		}

		builder.Append('}');
		return builder.ToString();
	}

	/// <summary>
	/// Row first, then Id and GroupId, matching the declarations.
	/// </summary>
	private bool PrintMembers(StringBuilder builder)
	{
		builder.Append("Row = ");
		builder.Append(Row.ToString());
		builder.Append(", Id = ");
		builder.Append(Id.ToString());
		builder.Append(", GroupId = ");
		builder.Append(GroupId.ToString());
		return true;
	}

	/// <summary>Returns whether two typed views are not equal.</summary>
	public static bool operator !=(GuildActivityConfig left, GuildActivityConfig right)
		=> !(left == right);

	/// <summary>Returns whether two typed views wrap equal JSON rows.</summary>
	public static bool operator ==(GuildActivityConfig left, GuildActivityConfig right)
		=> left.Equals(right);

	/// <summary>Returns the hash code for the underlying JSON row.</summary>
	public override int GetHashCode() => EqualityComparer<JsonElement>.Default.GetHashCode(Row);

	/// <summary>Returns whether this object equals another GuildActivityConfig view.</summary>
	public override bool Equals(object obj) => obj is GuildActivityConfig other && Equals(other);

	/// <summary>Returns whether this typed view wraps the same JSON row.</summary>
	public bool Equals(GuildActivityConfig other) => EqualityComparer<JsonElement>
		.Default.Equals(_row, other._row);

	/// <summary>Deconstructs this view into its underlying JSON row.</summary>
	public void Deconstruct(out JsonElement Row) => Row = this.Row;

	/// <summary>
	/// The entries must list _iID and _iGroupID as Integral, in step with the properties.
	/// </summary>
	public static ConfigTableInfo Info { get; } = new("GuildActivityConfig", false, false, new[] {
		new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
		new ConfigFieldInfo("_iGroupID", ConfigKind.Integral, false),
	});
}
