#nullable enable
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("NewActivityConfig")]
public readonly struct NewActivityConfig : IEquatable<NewActivityConfig>
{
    public const string TableName = "NewActivityConfig";

    public NewActivityConfig(JsonElement Row)
    {
        this.Row = Row;
    }

    public JsonElement Row { get; init; }

    /// <summary>Typed value for `_iActivityType`.</summary>
    [ConfigField("_iActivityType")]
    public long ActivityType => ConfigValue.Integral(Row, "_iActivityType");

    /// <summary>Typed value for `_iID`.</summary>
    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    /// <summary>Typed value for `_kMultiverseArray`.</summary>
    [ConfigField("_kMultiverseArray")]
    public long[] MultiverseArray => ConfigValue.Ints(Row, "_kMultiverseArray");

    /// <summary>Typed value for `_kOpenCondition`.</summary>
    [ConfigField("_kOpenCondition")]
    public long OpenCondition => ConfigValue.Integral(Row, "_kOpenCondition");

    /// <summary>Typed value for `_kTaskRenew`.</summary>
    [ConfigField("_kTaskRenew")]
    public long[][] TaskRenew => ConfigValue.IntRows(Row, "_kTaskRenew");

    /// <summary>Typed value for `_iName`.</summary>
    [ConfigField("_iName")]
    public JsonElement? Name => ConfigValue.Raw(Row, "_iName");

    /// <summary>Typed value for `_kIcon`.</summary>
    [ConfigField("_kIcon")]
    public string[] Icon => ConfigValue.Texts(Row, "_kIcon");

    /// <summary>Typed value for `_iTimeLimitId`.</summary>
    [ConfigField("_iTimeLimitId")]
    public long TimeLimitId => ConfigValue.Integral(Row, "_iTimeLimitId");

    public static NewActivityConfig? Get(GameData data, long id)
    {
        return data.Row(TableName, id) is { } row ? new NewActivityConfig(row) : null;
    }

    public static IEnumerable<NewActivityConfig> All(GameData data)
    {
        return data.Table(TableName).Values.Select(row => new NewActivityConfig(row));
    }

    public override string ToString()
    {
        var builder = new StringBuilder();
        builder.Append(TableName);
        builder.Append(" { ");
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }

        builder.Append('}');
        return builder.ToString();
    }

    private bool PrintMembers(StringBuilder builder)
    {
        builder.Append("Row = ");
        builder.Append(Row.ToString());
        builder.Append(", ActivityType = ");
        builder.Append(ActivityType.ToString());
        builder.Append(", Id = ");
        builder.Append(Id.ToString());
        builder.Append(", MultiverseArray = ");
        builder.Append(MultiverseArray);
        builder.Append(", OpenCondition = ");
        builder.Append(OpenCondition.ToString());
        builder.Append(", TaskRenew = ");
        builder.Append(TaskRenew);
        builder.Append(", Name = ");
        builder.Append(Name.ToString());
        builder.Append(", Icon = ");
        builder.Append(Icon);
        builder.Append(", TimeLimitId = ");
        builder.Append(TimeLimitId.ToString());
        return true;
    }

    public static bool operator !=(NewActivityConfig left, NewActivityConfig right) => !(left == right);

    public static bool operator ==(NewActivityConfig left, NewActivityConfig right) => left.Equals(right);

    public override int GetHashCode() => EqualityComparer<JsonElement>.Default.GetHashCode(Row);

    public override bool Equals(object? obj) => obj is NewActivityConfig && Equals((NewActivityConfig)obj);

    public bool Equals(NewActivityConfig other) => EqualityComparer<JsonElement>.Default.Equals(Row, other.Row);

    public void Deconstruct(out JsonElement Row)
    {
        Row = this.Row;
    }

    public static ConfigTableInfo Info { get; } = new(TableName, false, false, new[] { new ConfigFieldInfo("_iActivityType", ConfigKind.Integral, false), new ConfigFieldInfo("_iID", ConfigKind.Integral, false), new ConfigFieldInfo("_kMultiverseArray", ConfigKind.Ints, false), new ConfigFieldInfo("_kOpenCondition", ConfigKind.Integral, false), new ConfigFieldInfo("_kTaskRenew", ConfigKind.IntRows, false), new ConfigFieldInfo("_iName", ConfigKind.Raw, false), new ConfigFieldInfo("_kIcon", ConfigKind.Texts, false), new ConfigFieldInfo("_iTimeLimitId", ConfigKind.Integral, false) });
}
