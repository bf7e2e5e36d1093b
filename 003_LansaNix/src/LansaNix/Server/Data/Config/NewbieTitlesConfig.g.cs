#nullable enable
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("NewbieTitlesConfig")]
public readonly struct NewbieTitlesConfig : IEquatable<NewbieTitlesConfig>
{
    public const string TableName = "NewbieTitlesConfig";

    public NewbieTitlesConfig(JsonElement Row)
    {
        this.Row = Row;
    }

    public JsonElement Row { get; init; }

    /// <summary>Typed value for `_iID`.</summary>
    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    /// <summary>Typed value for `_iLev`.</summary>
    [ConfigField("_iLev")]
    public long Lev => ConfigValue.Integral(Row, "_iLev");

    /// <summary>Typed value for `_iSubTaskId`.</summary>
    [ConfigField("_iSubTaskId")]
    public long[] SubTaskId => ConfigValue.Ints(Row, "_iSubTaskId");

    /// <summary>Typed value for `_iTaskID`.</summary>
    [ConfigField("_iTaskID")]
    public long TaskId => ConfigValue.Integral(Row, "_iTaskID");

    public static NewbieTitlesConfig? Get(GameData data, long id)
    {
        return data.Row(TableName, id) is { } row ? new NewbieTitlesConfig(row) : null;
    }

    public static IEnumerable<NewbieTitlesConfig> All(GameData data)
    {
        return data.Table(TableName).Values.Select(row => new NewbieTitlesConfig(row));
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
        builder.Append(", Id = ");
        builder.Append(Id.ToString());
        builder.Append(", Lev = ");
        builder.Append(Lev.ToString());
        builder.Append(", SubTaskId = ");
        builder.Append(SubTaskId);
        builder.Append(", TaskId = ");
        builder.Append(TaskId.ToString());
        return true;
    }

    public static bool operator !=(NewbieTitlesConfig left, NewbieTitlesConfig right) => !(left == right);

    public static bool operator ==(NewbieTitlesConfig left, NewbieTitlesConfig right) => left.Equals(right);

    public override int GetHashCode() => EqualityComparer<JsonElement>.Default.GetHashCode(Row);

    public override bool Equals(object? obj) => obj is NewbieTitlesConfig && Equals((NewbieTitlesConfig)obj);

    public bool Equals(NewbieTitlesConfig other) => EqualityComparer<JsonElement>.Default.Equals(Row, other.Row);

    public void Deconstruct(out JsonElement Row)
    {
        Row = this.Row;
    }

    public static ConfigTableInfo Info { get; } = new(TableName, false, false, new[] { new ConfigFieldInfo("_iID", ConfigKind.Integral, false), new ConfigFieldInfo("_iLev", ConfigKind.Integral, false), new ConfigFieldInfo("_iSubTaskId", ConfigKind.Ints, false), new ConfigFieldInfo("_iTaskID", ConfigKind.Integral, false) });
}
