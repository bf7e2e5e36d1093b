#nullable enable
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("MVPConfig")]
public readonly struct MVPConfig : IEquatable<MVPConfig>
{
    public const string TableName = "MVPConfig";

    public MVPConfig(JsonElement Row)
    {
        this.Row = Row;
    }

    public JsonElement Row { get; init; }

    /// <summary>Typed value for `_iFirstDamageAward`.</summary>
    [ConfigField("_iFirstDamageAward")]
    public long FirstDamageAward => ConfigValue.Integral(Row, "_iFirstDamageAward");

    /// <summary>Typed value for `_iID`.</summary>
    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    /// <summary>Typed value for `_iLastDamageAward`.</summary>
    [ConfigField("_iLastDamageAward")]
    public long LastDamageAward => ConfigValue.Integral(Row, "_iLastDamageAward");

    /// <summary>Typed value for `_iLevelDiff`.</summary>
    [ConfigField("_iLevelDiff")]
    public long LevelDiff => ConfigValue.Integral(Row, "_iLevelDiff");

    /// <summary>Typed value for `_iMapID`.</summary>
    [ConfigField("_iMapID")]
    public long MapId => ConfigValue.Integral(Row, "_iMapID");

    /// <summary>Typed value for `_iNPCID`.</summary>
    [ConfigField("_iNPCID")]
    public long NPCId => ConfigValue.Integral(Row, "_iNPCID");

    /// <summary>Typed value for `_iPartAward`.</summary>
    [ConfigField("_iPartAward")]
    public long PartAward => ConfigValue.Integral(Row, "_iPartAward");

    /// <summary>Typed value for `_iRareAward`.</summary>
    [ConfigField("_iRareAward")]
    public long RareAward => ConfigValue.Integral(Row, "_iRareAward");

    /// <summary>Typed value for `_iRareRewardProbability`.</summary>
    [ConfigField("_iRareRewardProbability")]
    public long RareRewardProbability => ConfigValue.Integral(Row, "_iRareRewardProbability");

    /// <summary>Typed value for `_iRefreshTime`.</summary>
    [ConfigField("_iRefreshTime")]
    public long RefreshTime => ConfigValue.Integral(Row, "_iRefreshTime");

    /// <summary>Typed value for `_iTeamAward`.</summary>
    [ConfigField("_iTeamAward")]
    public long TeamAward => ConfigValue.Integral(Row, "_iTeamAward");

    public static MVPConfig? Get(GameData data, long id)
    {
        return data.Row(TableName, id) is { } row ? new MVPConfig(row) : null;
    }

    public static IEnumerable<MVPConfig> All(GameData data)
    {
        return data.Table(TableName).Values.Select(row => new MVPConfig(row));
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
        builder.Append(", FirstDamageAward = ");
        builder.Append(FirstDamageAward.ToString());
        builder.Append(", Id = ");
        builder.Append(Id.ToString());
        builder.Append(", LastDamageAward = ");
        builder.Append(LastDamageAward.ToString());
        builder.Append(", LevelDiff = ");
        builder.Append(LevelDiff.ToString());
        builder.Append(", MapId = ");
        builder.Append(MapId.ToString());
        builder.Append(", NPCId = ");
        builder.Append(NPCId.ToString());
        builder.Append(", PartAward = ");
        builder.Append(PartAward.ToString());
        builder.Append(", RareAward = ");
        builder.Append(RareAward.ToString());
        builder.Append(", RareRewardProbability = ");
        builder.Append(RareRewardProbability.ToString());
        builder.Append(", RefreshTime = ");
        builder.Append(RefreshTime.ToString());
        builder.Append(", TeamAward = ");
        builder.Append(TeamAward.ToString());
        return true;
    }

    public static bool operator !=(MVPConfig left, MVPConfig right) => !(left == right);

    public static bool operator ==(MVPConfig left, MVPConfig right) => left.Equals(right);

    public override int GetHashCode() => EqualityComparer<JsonElement>.Default.GetHashCode(Row);

    public override bool Equals(object? obj) => obj is MVPConfig && Equals((MVPConfig)obj);

    public bool Equals(MVPConfig other) => EqualityComparer<JsonElement>.Default.Equals(Row, other.Row);

    public void Deconstruct(out JsonElement Row)
    {
        Row = this.Row;
    }

    public static ConfigTableInfo Info { get; } = new(TableName, false, false, new[] { new ConfigFieldInfo("_iFirstDamageAward", ConfigKind.Integral, false), new ConfigFieldInfo("_iID", ConfigKind.Integral, false), new ConfigFieldInfo("_iLastDamageAward", ConfigKind.Integral, false), new ConfigFieldInfo("_iLevelDiff", ConfigKind.Integral, false), new ConfigFieldInfo("_iMapID", ConfigKind.Integral, false), new ConfigFieldInfo("_iNPCID", ConfigKind.Integral, false), new ConfigFieldInfo("_iPartAward", ConfigKind.Integral, false), new ConfigFieldInfo("_iRareAward", ConfigKind.Integral, false), new ConfigFieldInfo("_iRareRewardProbability", ConfigKind.Integral, false), new ConfigFieldInfo("_iRefreshTime", ConfigKind.Integral, false), new ConfigFieldInfo("_iTeamAward", ConfigKind.Integral, false) });
}
