#nullable enable
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("MVPScoreConfig")]
public readonly struct MVPScoreConfig : IEquatable<MVPScoreConfig>
{
    public const string TableName = "MVPScoreConfig";

    public MVPScoreConfig(JsonElement Row)
    {
        this.Row = Row;
    }

    public JsonElement Row { get; init; }

    /// <summary>Typed value for `_iDeath`.</summary>
    [ConfigField("_iDeath")]
    public long Death => ConfigValue.Integral(Row, "_iDeath");

    /// <summary>Typed value for `_iDemage`.</summary>
    [ConfigField("_iDemage")]
    public long Demage => ConfigValue.Integral(Row, "_iDemage");

    /// <summary>Typed value for `_iDemageSuffer`.</summary>
    [ConfigField("_iDemageSuffer")]
    public long DemageSuffer => ConfigValue.Integral(Row, "_iDemageSuffer");

    /// <summary>Typed value for `_iHeal`.</summary>
    [ConfigField("_iHeal")]
    public long Heal => ConfigValue.Integral(Row, "_iHeal");

    public static MVPScoreConfig? Get(GameData data, long id)
    {
        return data.Row(TableName, id) is { } row ? new MVPScoreConfig(row) : null;
    }

    public static IEnumerable<MVPScoreConfig> All(GameData data)
    {
        return data.Table(TableName).Values.Select(row => new MVPScoreConfig(row));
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
        builder.Append(", Death = ");
        builder.Append(Death.ToString());
        builder.Append(", Demage = ");
        builder.Append(Demage.ToString());
        builder.Append(", DemageSuffer = ");
        builder.Append(DemageSuffer.ToString());
        builder.Append(", Heal = ");
        builder.Append(Heal.ToString());
        return true;
    }

    public static bool operator !=(MVPScoreConfig left, MVPScoreConfig right) => !(left == right);

    public static bool operator ==(MVPScoreConfig left, MVPScoreConfig right) => left.Equals(right);

    public override int GetHashCode() => EqualityComparer<JsonElement>.Default.GetHashCode(Row);

    public override bool Equals(object? obj) => obj is MVPScoreConfig && Equals((MVPScoreConfig)obj);

    public bool Equals(MVPScoreConfig other) => EqualityComparer<JsonElement>.Default.Equals(Row, other.Row);

    public void Deconstruct(out JsonElement Row)
    {
        Row = this.Row;
    }

    public static ConfigTableInfo Info { get; } = new(TableName, false, false, new[] { new ConfigFieldInfo("_iDeath", ConfigKind.Integral, false), new ConfigFieldInfo("_iDemage", ConfigKind.Integral, false), new ConfigFieldInfo("_iDemageSuffer", ConfigKind.Integral, false), new ConfigFieldInfo("_iHeal", ConfigKind.Integral, false) });
}
