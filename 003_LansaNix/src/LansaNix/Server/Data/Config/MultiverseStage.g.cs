#nullable enable
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("MultiverseStage")]
public readonly struct MultiverseStage : IEquatable<MultiverseStage>
{
    public const string TableName = "MultiverseStage";

    public MultiverseStage(JsonElement Row)
    {
        this.Row = Row;
    }

    public JsonElement Row { get; init; }

    /// <summary>Typed value for `_iEndTime`.</summary>
    [ConfigField("_iEndTime")]
    public long[] EndTime => ConfigValue.Ints(Row, "_iEndTime");

    /// <summary>Typed value for `_iID`.</summary>
    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    /// <summary>Typed value for `_iMultiverseID`.</summary>
    [ConfigField("_iMultiverseID")]
    public long MultiverseId => ConfigValue.Integral(Row, "_iMultiverseID");

    /// <summary>Typed value for `_iOpenTime`.</summary>
    [ConfigField("_iOpenTime")]
    public long[] OpenTime => ConfigValue.Ints(Row, "_iOpenTime");

    /// <summary>Typed value for `_iPlace`.</summary>
    [ConfigField("_iPlace")]
    public long Place => ConfigValue.Integral(Row, "_iPlace");

    /// <summary>Typed value for `_kStageActivity`.</summary>
    [ConfigField("_kStageActivity")]
    public long[] StageActivity => ConfigValue.Ints(Row, "_kStageActivity");

    public static MultiverseStage? Get(GameData data, long id)
    {
        return data.Row(TableName, id) is { } row ? new MultiverseStage(row) : null;
    }

    public static IEnumerable<MultiverseStage> All(GameData data)
    {
        return data.Table(TableName).Values.Select(row => new MultiverseStage(row));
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
        builder.Append(", EndTime = ");
        builder.Append(EndTime);
        builder.Append(", Id = ");
        builder.Append(Id.ToString());
        builder.Append(", MultiverseId = ");
        builder.Append(MultiverseId.ToString());
        builder.Append(", OpenTime = ");
        builder.Append(OpenTime);
        builder.Append(", Place = ");
        builder.Append(Place.ToString());
        builder.Append(", StageActivity = ");
        builder.Append(StageActivity);
        return true;
    }

    public static bool operator !=(MultiverseStage left, MultiverseStage right) => !(left == right);

    public static bool operator ==(MultiverseStage left, MultiverseStage right) => left.Equals(right);

    public override int GetHashCode() => EqualityComparer<JsonElement>.Default.GetHashCode(Row);

    public override bool Equals(object? obj) => obj is MultiverseStage && Equals((MultiverseStage)obj);

    public bool Equals(MultiverseStage other) => EqualityComparer<JsonElement>.Default.Equals(Row, other.Row);

    public void Deconstruct(out JsonElement Row)
    {
        Row = this.Row;
    }

    public static ConfigTableInfo Info { get; } = new(TableName, false, false, new[] { new ConfigFieldInfo("_iEndTime", ConfigKind.Ints, false), new ConfigFieldInfo("_iID", ConfigKind.Integral, false), new ConfigFieldInfo("_iMultiverseID", ConfigKind.Integral, false), new ConfigFieldInfo("_iOpenTime", ConfigKind.Ints, false), new ConfigFieldInfo("_iPlace", ConfigKind.Integral, false), new ConfigFieldInfo("_kStageActivity", ConfigKind.Ints, false) });
}
