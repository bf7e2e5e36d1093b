/*
 * Holds integer attribute ids and the kinds and target areas of boss skills. The ids are sparse:
 * they are grouped near 100, 200, 300, 1000 and 2000, with gaps such as 107 and 108 left unused
 * here.
 */
using System.Buffers.Binary;
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.Data.Sqlite;
using Google.Protobuf;

namespace LansaNix.Server.Game;

/// <summary>
/// All ids are compile-time constants, so they can be used as switch case labels.
/// </summary>
internal static class AttributeId
{
    internal const int MaxHp = 101;
    internal const int MaxSp = 102;
    internal const int Atk = 103;
    internal const int Matk = 104;
    internal const int Def = 105;
    internal const int Mdef = 106;
    internal const int Hit = 109;
    internal const int Flee = 110;
    internal const int Cri = 111;
    internal const int ResCri = 112;
    internal const int Speed = 113;
    internal const int AtkSpeed = 115;
    internal const int CastSpeed = 116;
    internal const int VarChant = 201;
    internal const int PerVarChant = 202;
    /// <summary>
    /// BuffPerVarChant sits in the 1300 range even though the other chant ids are in the 200 range.
    /// Searching for chant ids by range alone would miss it.
    /// </summary>
    internal const int BuffPerVarChant = 1335;
    internal const int FixChant = 203;
    internal const int PerFixChant = 204;
    internal const int PerTreat = 207;
    internal const int PerCure = 208;
    internal const int PerResDmg = 216;
    internal const int NoneEle = 301;
    /// <summary>
    /// BeNoneEle is exactly ElementCount above NoneEle, and BeWaterEle is 4 above BeNoneEle.
    /// </summary>
    internal const int BeNoneEle = 311;
    internal const int BeWaterEle = 315;
    /// <summary>
    /// ElementCount is a count, not an attribute id, even though it sits among the ids.
    /// </summary>
    internal const int ElementCount = 10;
    internal const int BuffPerAtk = 1032;
    internal const int BuffPerMatk = 1042;
    internal const int BuffPerDef = 1052;
    internal const int BuffPerMdef = 1062;
    internal const int PerSpeed = 1131;
    internal const int BuffPerSpeed = 1132;
    internal const int PerTreat1 = 1207;
    internal const int PerCure1 = 1208;
    internal const int PerResAtkDmg1 = 1212;
    internal const int PerResMatkDmg1 = 1214;
    internal const int PerDmg1 = 1215;
    internal const int PerResDmg1 = 1216;
    internal const int PerBeRemoteDmg1 = 1230;
    internal const int PerCd = 205;
    internal const int PerPubCd = 206;
    internal const int SpDedution = 1231;
    internal const int PerSpDedution = 1232;
    /// <summary>
    /// Hp and Sp are separate ids from MaxHp and MaxSp, so current values and maximum values never
    /// share a key.
    /// </summary>
    internal const int Hp = 2000;
    internal const int Sp = 2001;
}

/// <summary>
/// BossSkillKind is internal while BossSkillArea is public, so only the area can appear in public
/// signatures.
/// </summary>
internal enum BossSkillKind { Summon, Field, SelfBuff }
public enum BossSkillArea { Target, AroundSelf, AroundTarget, Fan, Rect }
