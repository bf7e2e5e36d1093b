/*
 * Defines the integer codes that the Romsg protobuf messages carry, as one C# enum per protobuf
 * enum, with each member tagged with its name in the protobuf schema. The number is what protobuf
 * writes on the wire. The OriginalNameAttribute string is what Google.Protobuf's JSON formatter
 * writes and its JSON parser matches. Changing either one changes what a peer sees, even if the C#
 * member name stays the same. The enums share no state and need no call order. Every enum here has
 * a member with value 0, which is what default(T) and a zero-filled field produce.
 */
namespace Romsg;

/// <summary>
/// Numbers run 0 through 9 without gaps and rise in the order listed, so numeric comparisons follow
/// that order; for example, Start (5) is less than End (7). From PreStart on, each main state
/// directly follows its Pre member, as with PreEnd 6 then End 7. Null is 0, so a state that was
/// never assigned reads as Null and not as any later phase. JSON uses the full upper-case strings
/// such as DUNGEON_STATE_START, not the short C# names.
/// </summary>
public enum DUNGEON_STATE
{
    [Google.Protobuf.Reflection.OriginalNameAttribute("DUNGEON_STATE_NULL")]
    Null = 0,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DUNGEON_STATE_PRE_ACTIVE")]
    PreActive = 1,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DUNGEON_STATE_ACTIVE")]
    Active = 2,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DUNGEON_STATE_CLIENT_READY")]
    ClientReady = 3,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DUNGEON_STATE_PRE_START")]
    PreStart = 4,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DUNGEON_STATE_START")]
    Start = 5,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DUNGEON_STATE_PRE_END")]
    PreEnd = 6,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DUNGEON_STATE_END")]
    End = 7,
    /// <summary>
    /// PreDestory (8) and Destory (9) are the two highest numbers, so a test for a value of 8 or
    /// more selects exactly these two of the named members.
    /// </summary>
    [Google.Protobuf.Reflection.OriginalNameAttribute("DUNGEON_STATE_PRE_DESTORY")]
    PreDestory = 8,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DUNGEON_STATE_DESTORY")]
    Destory = 9,
}

/// <summary>
/// Values 0 to 2 have the same numbers as Normal, Critical and Miss in DamageValueType, but value 3
/// differs between the two enums. Converting with an int cast keeps the first three, while
/// DoubleCritical (3) becomes DamageValueType.Cure (3). Mapping between the two types needs an
/// explicit case for 3 rather than a cast.
/// </summary>
public enum DamageHitResult
{
    [Google.Protobuf.Reflection.OriginalNameAttribute("DamageHitResult_Normal")]
    Normal = 0,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DamageHitResult_Critical")]
    Critical = 1,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DamageHitResult_Miss")]
    Miss = 2,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DamageHitResult_Double_Critical")]
    DoubleCritical = 3,
}

/// <summary>
/// Damage is 0, so an unset value reads as Damage and not as Heal. Numbers run 0 to 3 with no gaps,
/// and HealMana is the highest.
/// </summary>
public enum DamageType
{
    [Google.Protobuf.Reflection.OriginalNameAttribute("DamageType_Damage")]
    Damage = 0,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DamageType_Heal")]
    Heal = 1,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DamageType_DamageShare")]
    DamageShare = 2,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DamageType_HealMana")]
    HealMana = 3,
}

/// <summary>
/// The schema names are bare upper-case words, NORMAL through CURE, so the JSON text for this enum
/// carries no type prefix. The same numbers 0 to 2 also appear in DamageHitResult, where 3 has a
/// different meaning.
/// </summary>
public enum DamageValueType
{
    [Google.Protobuf.Reflection.OriginalNameAttribute("NORMAL")]
    Normal = 0,
    [Google.Protobuf.Reflection.OriginalNameAttribute("CRITICAL")]
    Critical = 1,
    [Google.Protobuf.Reflection.OriginalNameAttribute("MISS")]
    Miss = 2,
    [Google.Protobuf.Reflection.OriginalNameAttribute("CURE")]
    Cure = 3,
}

/// <summary>
/// The schema names equal the C# names, so JSON text and C# spelling match exactly. NoneType is 0
/// and is what an unset value reads as.
/// </summary>
public enum DeclarationType
{
    [Google.Protobuf.Reflection.OriginalNameAttribute("NoneType")]
    NoneType = 0,
    [Google.Protobuf.Reflection.OriginalNameAttribute("TextType")]
    TextType = 1,
    [Google.Protobuf.Reflection.OriginalNameAttribute("VoiceType")]
    VoiceType = 2,
}

/// <summary>
/// The numbers are sparse and run up to 172, so a value inside a gap, such as 15, is not a named
/// member. Enum.IsDefined returns false for it, and ToString gives "15". The C# names lower-case
/// the letters after the first of each capital run, so Formula_APhysicsAtk becomes
/// FormulaAphysicsAtk. When matching a member to its schema name, search by the attribute string.
/// Many members come in adjacent A and BBe pairs, such as 26 and 27.
/// </summary>
public enum DubugDamageFormulaEnum
{
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_Value")]
    FormulaValue = 0,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_APhysicsAtk")]
    FormulaAphysicsAtk = 1,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_AParDef")]
    FormulaAparDef = 2,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_BPhysicsDef")]
    FormulaBphysicsDef = 3,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_AIgnoreDef")]
    FormulaAignoreDef = 4,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_AIgnoreDefPercent")]
    FormulaAignoreDefPercent = 5,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_AMagicAtk")]
    FormulaAmagicAtk = 6,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_AParMDef")]
    FormulaAparMdef = 7,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_BMDef")]
    FormulaBmdef = 8,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_IgnoreMDef")]
    FormulaIgnoreMdef = 9,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_IgnoreMDefPercent")]
    FormulaIgnoreMdefPercent = 10,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_DamageRatio")]
    FormulaDamageRatio = 11,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_DamageFix")]
    FormulaDamageFix = 12,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_AtkAppend")]
    FormulaAtkAppend = 13,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_AtkReduce")]
    FormulaAtkReduce = 14,
    /// <summary>
    /// The numbering jumps from 14 to 17 here, so 15 and 16 have no member.
    /// </summary>
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_SkillDamageRatioFixed")]
    FormulaSkillDamageRatioFixed = 17,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_SkillDamageRatioRatio")]
    FormulaSkillDamageRatioRatio = 18,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_SkillDamageFixedFixed")]
    FormulaSkillDamageFixedFixed = 19,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_ARaceAttr")]
    FormulaAraceAttr = 20,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_BBeRaceAttr")]
    FormulaBbeRaceAttr = 21,
    /// <summary>
    /// The numbering jumps from 21 to 25, so 22 to 24 are unnamed.
    /// </summary>
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_ElementCorrection")]
    FormulaElementCorrection = 25,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_AElementDamageAttr")]
    FormulaAelementDamageAttr = 26,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_BBeElementDamageAttr")]
    FormulaBbeElementDamageAttr = 27,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_AElementMonsterPercent")]
    FormulaAelementMonsterPercent = 28,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_BBeElementMonsterPercent")]
    FormulaBbeElementMonsterPercent = 29,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_FinalElementCorrection")]
    FormulaFinalElementCorrection = 30,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_ElementReduce")]
    FormulaElementReduce = 31,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_ElementDmg")]
    FormulaElementDmg = 32,
    /// <summary>
    /// The numbering jumps from 32 to 35, so 33 and 34 are unnamed.
    /// </summary>
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_WeaponType")]
    FormulaWeaponType = 35,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_BodyCorrection")]
    FormulaBodyCorrection = 36,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_ABodyAttr")]
    FormulaAbodyAttr = 37,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_BBeBodyAttr")]
    FormulaBbeBodyAttr = 38,
    /// <summary>
    /// The numbering jumps from 38 to 40, so 39 is unnamed.
    /// </summary>
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_ATitleDamageAdd")]
    FormulaAtitleDamageAdd = 40,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_ADamagePercent")]
    FormulaAdamagePercent = 41,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_BBeDamagePercent")]
    FormulaBbeDamagePercent = 42,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_AAtkDmgPer")]
    FormulaAatkDmgPer = 43,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_BBeAtkDmgPer")]
    FormulaBbeAtkDmgPer = 44,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_DistanceType")]
    FormulaDistanceType = 45,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_AMeleeDmgPer")]
    FormulaAmeleeDmgPer = 46,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_BBeMeleeDmgPer")]
    FormulaBbeMeleeDmgPer = 47,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_AMAtkDmgPer")]
    FormulaAmatkDmgPer = 48,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_BBeMAtkDmgPer")]
    FormulaBbeMatkDmgPer = 49,
    /// <summary>
    /// The Pec-prefixed members 50 to 58 repeat, in the same order, the names of 41 to 44 and 46 to
    /// 49. The number 54 is left unused, in the spot where DistanceType (45) sits in the earlier
    /// run.
    /// </summary>
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_PecADamagePercent")]
    FormulaPecAdamagePercent = 50,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_PecBBeDamagePercent")]
    FormulaPecBbeDamagePercent = 51,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_PecAAtkDmgPer")]
    FormulaPecAatkDmgPer = 52,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_PecBBeAtkDmgPer")]
    FormulaPecBbeAtkDmgPer = 53,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_PecAMeleeDmgPer")]
    FormulaPecAmeleeDmgPer = 55,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_PecBBeMeleeDmgPer")]
    FormulaPecBbeMeleeDmgPer = 56,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_PecAMAtkDmgPer")]
    FormulaPecAmatkDmgPer = 57,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_PecBBeMAtkDmgPer")]
    FormulaPecBbeMatkDmgPer = 58,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_ASkillDamagePercent")]
    FormulaAskillDamagePercent = 60,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_BBeSkillDamagePercent")]
    FormulaBbeSkillDamagePercent = 61,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_APvpDmg")]
    FormulaApvpDmg = 62,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_BPvpBeDmg")]
    FormulaBpvpBeDmg = 63,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_Pvpparam")]
    FormulaPvpparam = 64,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_APveDmg")]
    FormulaApveDmg = 65,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_BPveBeDmg")]
    FormulaBpveBeDmg = 66,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_PvEaram")]
    FormulaPvEaram = 67,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_JobParam")]
    FormulaJobParam = 70,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_FluctuateDamageDown")]
    FormulaFluctuateDamageDown = 75,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_FluctuateDamageUp")]
    FormulaFluctuateDamageUp = 76,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_FluctuateDamage")]
    FormulaFluctuateDamage = 77,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_CriParameterA")]
    FormulaCriParameterA = 79,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_ACritical")]
    FormulaAcritical = 80,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_CriticalResistance")]
    FormulaCriticalResistance = 81,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_ParCri")]
    FormulaParCri = 82,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_ACriticalRevise")]
    FormulaAcriticalRevise = 83,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_ASkillCri")]
    FormulaAskillCri = 84,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_ACriticalProbability")]
    FormulaAcriticalProbability = 85,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_BBeCriticalProbability")]
    FormulaBbeCriticalProbability = 86,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_ASkillCriExtra")]
    FormulaAskillCriExtra = 87,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_EffSkillCriticalProb")]
    FormulaEffSkillCriticalProb = 88,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_SkillCriticalRate")]
    FormulaSkillCriticalRate = 89,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_Rate")]
    FormulaRate = 90,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_CriticalDamage")]
    FormulaCriticalDamage = 91,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_BeCriticalDamage")]
    FormulaBeCriticalDamage = 92,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_BaseDamage")]
    FormulaBaseDamage = 93,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_DamageAdditional")]
    FormulaDamageAdditional = 95,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_SkillDamageAdd")]
    FormulaSkillDamageAdd = 96,
    /// <summary>
    /// The numbering jumps from 96 to 100, so 97 to 99 are unnamed.
    /// </summary>
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_HitObjNum")]
    FormulaHitObjNum = 100,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_ShareParam")]
    FormulaShareParam = 101,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_DamageCeil")]
    FormulaDamageCeil = 105,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_BEva")]
    FormulaBeva = 106,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_AHit")]
    FormulaAhit = 107,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_AParHit")]
    FormulaAparHit = 108,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_ABaseHit")]
    FormulaAbaseHit = 109,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_AHitProbability")]
    FormulaAhitProbability = 110,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_BeAffectedHitRate")]
    FormulaBeAffectedHitRate = 111,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_HitRate")]
    FormulaHitRate = 112,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_Rand")]
    FormulaRand = 113,
    /// <summary>
    /// The largest gap in this enum follows 113: the next member is 150, and the remaining members
    /// run up to 172 with their own smaller gaps.
    /// </summary>
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_AMagAttack")]
    FormulaAmagAttack = 150,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_CureDamageRatio")]
    FormulaCureDamageRatio = 151,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_CureDamageFix")]
    FormulaCureDamageFix = 152,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_CurePercent")]
    FormulaCurePercent = 155,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_BeCurePercent")]
    FormulaBeCurePercent = 156,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_PerTreat")]
    FormulaPerTreat = 157,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_BePerCure")]
    FormulaBePerCure = 158,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_CureCritical")]
    FormulaCureCritical = 160,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_CureCriticalProbability")]
    FormulaCureCriticalProbability = 161,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_CureSetCriParam")]
    FormulaCureSetCriParam = 162,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_CureCriticalRevise")]
    FormulaCureCriticalRevise = 163,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_CureSkillCri")]
    FormulaCureSkillCri = 164,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_CureSkillCriExtra")]
    FormulaCureSkillCriExtra = 165,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_CureSkillCriticalRate")]
    FormulaCureSkillCriticalRate = 166,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_CureRate")]
    FormulaCureRate = 167,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_CureCriticalDamage")]
    FormulaCureCriticalDamage = 170,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_CureBaseDamage")]
    FormulaCureBaseDamage = 171,
    [Google.Protobuf.Reflection.OriginalNameAttribute("Formula_CureDamageAdditional")]
    FormulaCureDamageAdditional = 172,
}

/// <summary>
/// Only 0, 1, 4 and 6 are named, so 2, 3 and 5 are valid ints with no member. Unlike most enums
/// here, the C# members keep the full prefix, so the code reads
/// DungeonEventType.DungeonEventLevelChange.
/// </summary>
public enum DungeonEventType
{
    [Google.Protobuf.Reflection.OriginalNameAttribute("DungeonEventNone")]
    DungeonEventNone = 0,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DungeonEventLevelChange")]
    DungeonEventLevelChange = 1,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DungeonEventDungeonVarChange")]
    DungeonEventDungeonVarChange = 4,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DungeonEventInvokeClientFunc")]
    DungeonEventInvokeClientFunc = 6,
}

/// <summary>
/// None is 0, so an unset value reads as None. The other members run 1 to 3 with no gaps.
/// </summary>
public enum DungeonFirstResultType
{
    [Google.Protobuf.Reflection.OriginalNameAttribute("DungeonFirstResultType_None")]
    None = 0,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DungeonFirstResultType_TimeOut")]
    TimeOut = 1,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DungeonFirstResultType_ActDupCondition")]
    ActDupCondition = 2,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DungeonFirstResultType_DupIdling")]
    DupIdling = 3,
}

/// <summary>
/// DungeonGatherNone is 0, so an unset value means neither Mark nor Building. The C# members keep
/// the DungeonGather prefix of their schema names.
/// </summary>
public enum DungeonGatherType
{
    [Google.Protobuf.Reflection.OriginalNameAttribute("DungeonGatherNone")]
    DungeonGatherNone = 0,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DungeonGatherMark")]
    DungeonGatherMark = 1,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DungeonGatherBuilding")]
    DungeonGatherBuilding = 2,
}

/// <summary>
/// DungeonMarkNone is 0 and is the unset value. Commander is 1 and TeamLeader is 2. The C# names
/// keep the DungeonMark prefix.
/// </summary>
public enum DungeonMarkType
{
    [Google.Protobuf.Reflection.OriginalNameAttribute("DungeonMarkNone")]
    DungeonMarkNone = 0,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DungeonMarkCommander")]
    DungeonMarkCommander = 1,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DungeonMarkTeamLeader")]
    DungeonMarkTeamLeader = 2,
}

/// <summary>
/// None (0) is distinct from Fail (2), so an unset result is neither a success nor a failure. For
/// example, a test of != Success treats None like Fail, while a test of == Fail does not.
/// </summary>
public enum DungeonRes
{
    [Google.Protobuf.Reflection.OriginalNameAttribute("DungeonResNone")]
    None = 0,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DungeonResSuccess")]
    Success = 1,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DungeonResFail")]
    Fail = 2,
}

/// <summary>
/// Default is 0, so an unset value reads as Default rather than as either Gve member.
/// </summary>
public enum DungeonScoreInfoType
{
    [Google.Protobuf.Reflection.OriginalNameAttribute("DungeonScoreInfoType_Default")]
    Default = 0,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DungeonScoreInfoType_GveOut")]
    GveOut = 1,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DungeonScoreInfoType_GveInner")]
    GveInner = 2,
}

/// <summary>
/// Numbers run 0 to 7 without gaps. Score is 0, so an unset value reads as Score rather than as any
/// specific tally such as Damage (1).
/// </summary>
public enum DungeonScoreType
{
    [Google.Protobuf.Reflection.OriginalNameAttribute("DungeonScoreType_Score")]
    Score = 0,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DungeonScoreType_Damage")]
    Damage = 1,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DungeonScoreType_Cure")]
    Cure = 2,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DungeonScoreType_BeDamage")]
    BeDamage = 3,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DungeonScoreType_Cannon")]
    Cannon = 4,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DungeonScoreType_EquipCanon")]
    EquipCanon = 5,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DungeonScoreType_RepairCanon")]
    RepairCanon = 6,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DungeonScoreType_KillDragon")]
    KillDragon = 7,
}

/// <summary>
/// None is 0 and the other members run 1 to 8 without gaps. The C# names drop the underscores in
/// the schema names, so DungeonSecondResultType_Act_Dup_Task_Fail becomes ActDupTaskFail.
/// </summary>
public enum DungeonSecondResultType
{
    [Google.Protobuf.Reflection.OriginalNameAttribute("DungeonSecondResultType_None")]
    None = 0,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DungeonSecondResultType_Stage_TimeOut")]
    StageTimeOut = 1,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DungeonSecondResultType_KillNpc")]
    KillNpc = 2,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DungeonSecondResultType_Score_Act")]
    ScoreAct = 3,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DungeonSecondResultType_DefendTime_Act")]
    DefendTimeAct = 4,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DungeonSecondResultType_Kill_Player")]
    KillPlayer = 5,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DungeonSecondResultType_Player_BeKill")]
    PlayerBeKill = 6,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DungeonSecondResultType_Act_Dup_Task")]
    ActDupTask = 7,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DungeonSecondResultType_Act_Dup_Task_Fail")]
    ActDupTaskFail = 8,
}

/// <summary>
/// None is 0, so an unset flag is neither a position nor a player. Position is 1 and Player is 2.
/// </summary>
public enum DungeonTeamFlagType
{
    [Google.Protobuf.Reflection.OriginalNameAttribute("DungeonTeamFlagType_None")]
    None = 0,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DungeonTeamFlagType_Position")]
    Position = 1,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DungeonTeamFlagType_Player")]
    Player = 2,
}

/// <summary>
/// Team is 1 and Squad is 2 here, the reverse of DungeonTeamType, where Squad is 1 and Team is 2.
/// Casting between the two enums by number therefore swaps Team and Squad, so any conversion must
/// map by member.
/// </summary>
public enum DungeonTeamFollowType
{
    [Google.Protobuf.Reflection.OriginalNameAttribute("DungeonTeamFollowType_None")]
    None = 0,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DungeonTeamFollowType_Team")]
    Team = 1,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DungeonTeamFollowType_Squad")]
    Squad = 2,
}

/// <summary>
/// Squad is 1 and Team is 2, the reverse of DungeonTeamFollowType. None is 0 in both enums, so only
/// the unset value survives a numeric cast between them unchanged.
/// </summary>
public enum DungeonTeamType
{
    [Google.Protobuf.Reflection.OriginalNameAttribute("DungeonTeamType_None")]
    None = 0,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DungeonTeamType_Squad")]
    Squad = 1,
    [Google.Protobuf.Reflection.OriginalNameAttribute("DungeonTeamType_Team")]
    Team = 2,
}

/// <summary>
/// Allow is 0, so an unset or default value of this enum reads as Allow. Deny has to be assigned
/// explicitly as 1.
/// </summary>
public enum EActionPermission
{
    [Google.Protobuf.Reflection.OriginalNameAttribute("EActionPermissionAllow")]
    Allow = 0,
    [Google.Protobuf.Reflection.OriginalNameAttribute("EActionPermissionDeny")]
    Deny = 1,
}

/// <summary>
/// Numbers run 0 to 9 without gaps. The C# members keep an Eappearance prefix, while JSON uses the
/// schema spelling, for example EAppearance_Head. EappearanceNone is 0 and is the unset value.
/// </summary>
public enum EAppearance_Type
{
    [Google.Protobuf.Reflection.OriginalNameAttribute("EAppearance_None")]
    EappearanceNone = 0,
    [Google.Protobuf.Reflection.OriginalNameAttribute("EAppearance_Head")]
    EappearanceHead = 1,
    [Google.Protobuf.Reflection.OriginalNameAttribute("EAppearance_Face")]
    EappearanceFace = 2,
    [Google.Protobuf.Reflection.OriginalNameAttribute("EAppearance_Mouth")]
    EappearanceMouth = 3,
    [Google.Protobuf.Reflection.OriginalNameAttribute("EAppearance_Clothing")]
    EappearanceClothing = 4,
    [Google.Protobuf.Reflection.OriginalNameAttribute("EAppearance_Back")]
    EappearanceBack = 5,
    [Google.Protobuf.Reflection.OriginalNameAttribute("EAppearance_Mount")]
    EappearanceMount = 6,
    [Google.Protobuf.Reflection.OriginalNameAttribute("EAppearance_Hair")]
    EappearanceHair = 7,
    [Google.Protobuf.Reflection.OriginalNameAttribute("EAppearance_BodyEffects")]
    EappearanceBodyEffects = 8,
    [Google.Protobuf.Reflection.OriginalNameAttribute("EAppearance_Foot")]
    EappearanceFoot = 9,
}

/// <summary>
/// Numbers run 0 to 30 without gaps. Max is 30, one above the highest other member, BuffCoverd
/// (29). If Max is used as a length, it gives 30 slots indexed 0 to 29, one for each other member.
/// Base is 0 and is the unset value.
/// </summary>
public enum EAttrModType
{
    [Google.Protobuf.Reflection.OriginalNameAttribute("EAttrModTypeBase")]
    Base = 0,
    [Google.Protobuf.Reflection.OriginalNameAttribute("EAttrModTypeEquip")]
    Equip = 1,
    [Google.Protobuf.Reflection.OriginalNameAttribute("EAttrModTypeSkill")]
    Skill = 2,
    [Google.Protobuf.Reflection.OriginalNameAttribute("EAttrModTypeBuff")]
    Buff = 3,
    [Google.Protobuf.Reflection.OriginalNameAttribute("EAttrModTypeTitle")]
    Title = 4,
    [Google.Protobuf.Reflection.OriginalNameAttribute("EAttrModTypeCardBinding")]
    CardBinding = 5,
    [Google.Protobuf.Reflection.OriginalNameAttribute("EAttrModTypeMount")]
    Mount = 6,
    [Google.Protobuf.Reflection.OriginalNameAttribute("EAttrModTypePet")]
    Pet = 7,
    [Google.Protobuf.Reflection.OriginalNameAttribute("EAttrModTypeWardRobe")]
    WardRobe = 8,
    [Google.Protobuf.Reflection.OriginalNameAttribute("EAttrModTypeLevelOneTransform")]
    LevelOneTransform = 9,
    [Google.Protobuf.Reflection.OriginalNameAttribute("EAttrModTypeGm")]
    Gm = 10,
    /// <summary>
    /// The schema name here begins with EEAttrModType instead of EAttrModType, so the C# name keeps
    /// that stem as EeattrModTypeTotem rather than becoming Totem. Code that looks up members by
    /// name must use this spelling.
    /// </summary>
    [Google.Protobuf.Reflection.OriginalNameAttribute("EEAttrModTypeTotem")]
    EeattrModTypeTotem = 11,
    [Google.Protobuf.Reflection.OriginalNameAttribute("EAttrModTypeLibrary")]
    Library = 12,
    [Google.Protobuf.Reflection.OriginalNameAttribute("EAttrModTypeEmblem")]
    Emblem = 13,
    [Google.Protobuf.Reflection.OriginalNameAttribute("EAttrModTypeJobResonance")]
    JobResonance = 14,
    [Google.Protobuf.Reflection.OriginalNameAttribute("EAttrModTypeInheritTrans")]
    InheritTrans = 15,
    [Google.Protobuf.Reflection.OriginalNameAttribute("EAttrModTypeChickenCareer")]
    ChickenCareer = 16,
    [Google.Protobuf.Reflection.OriginalNameAttribute("EAttrModTypeChickenBuff")]
    ChickenBuff = 17,
    [Google.Protobuf.Reflection.OriginalNameAttribute("EAttrModTypeChickenEquip")]
    ChickenEquip = 18,
    [Google.Protobuf.Reflection.OriginalNameAttribute("EAttrModTypeChickenSkill")]
    ChickenSkill = 19,
    [Google.Protobuf.Reflection.OriginalNameAttribute("EAttrModTypePatronLv")]
    PatronLv = 20,
    [Google.Protobuf.Reflection.OriginalNameAttribute("EAttrModTypeSeasonRefine")]
    SeasonRefine = 21,
    [Google.Protobuf.Reflection.OriginalNameAttribute("EAttrModTypeUnEffectEquip")]
    UnEffectEquip = 22,
    [Google.Protobuf.Reflection.OriginalNameAttribute("EAttrModTypeRefine")]
    Refine = 23,
    [Google.Protobuf.Reflection.OriginalNameAttribute("EAttrModTypeHeroicSpirit")]
    HeroicSpirit = 24,
    [Google.Protobuf.Reflection.OriginalNameAttribute("EAttrModTypeSeasonTalent")]
    SeasonTalent = 25,
    [Google.Protobuf.Reflection.OriginalNameAttribute("EAttrModTypeLifeJobMagicFood")]
    LifeJobMagicFood = 26,
    [Google.Protobuf.Reflection.OriginalNameAttribute("EAttrModTypeSkillSpecialEffect")]
    SkillSpecialEffect = 27,
    /// <summary>
    /// The schema name is EAttrModCard, not EAttrModTypeCard, so the C# member is EattrModCard
    /// rather than Card. JSON text for value 28 is "EAttrModCard".
    /// </summary>
    [Google.Protobuf.Reflection.OriginalNameAttribute("EAttrModCard")]
    EattrModCard = 28,
    [Google.Protobuf.Reflection.OriginalNameAttribute("EAttrModTypeBuffCoverd")]
    BuffCoverd = 29,
    [Google.Protobuf.Reflection.OriginalNameAttribute("EAttrModTypeMax")]
    Max = 30,
}

/// <summary>
/// The schema names use an ERecordSource_ prefix instead of the type name, so every C# member
/// carries ErecordSource in its name. Numbers run 0 to 3, and ErecordSourceNone (0) is the unset
/// value.
/// </summary>
public enum EBattleGloryRecordSource
{
    [Google.Protobuf.Reflection.OriginalNameAttribute("ERecordSource_None")]
    ErecordSourceNone = 0,
    [Google.Protobuf.Reflection.OriginalNameAttribute("ERecordSource_Kill")]
    ErecordSourceKill = 1,
    [Google.Protobuf.Reflection.OriginalNameAttribute("ERecordSource_Assist")]
    ErecordSourceAssist = 2,
    [Google.Protobuf.Reflection.OriginalNameAttribute("ERecordSource_Death")]
    ErecordSourceDeath = 3,
}
