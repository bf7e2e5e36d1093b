/*
 * Builds the protobuf file descriptor for the Romsg global-cache messages and exposes it through a
 * read-only property. A static constructor joins and Base64-decodes an embedded blob into
 * serialized descriptor bytes. It then passes those bytes to FileDescriptor.FromGeneratedCode,
 * along with the descriptors of five other reflection holders it depends on. It also passes a
 * table that binds one enum and nine message classes to the types in those bytes. The only way to
 * reach this state is through Descriptor, so the first read of that property triggers the whole
 * build.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {
/// <summary>Holder for reflection information generated from MG_GlobalCache.proto</summary>
public static class MGGlobalCacheReflection {

  #region Descriptor
  /// <summary>
  /// Only the static constructor below assigns this field, so after type initialization it holds
  /// the one shared descriptor for the whole process.
  /// </summary>
  private static pbr::FileDescriptor descriptor;
  /// <summary>
  /// The runtime runs the static constructor before the first member access, so callers never see
  /// this unset. If building the descriptor throws, every later read raises
  /// TypeInitializationException instead.
  /// </summary>
  public static pbr::FileDescriptor Descriptor => descriptor;
  /// <summary>
  /// The runtime runs this at most once per application domain and makes concurrent first readers
  /// wait, so the descriptor is never built twice.
  /// </summary>
  static MGGlobalCacheReflection() {
    // The chunks are concatenated and decoded into the raw serialized file descriptor. Altering
    // any single character breaks the decode or the later parse, so the text can only be replaced
    // as a whole.
    byte[] descriptorData = global::System.Convert.FromBase64String(
        string.Concat(
      "ChRNR19HbG9iYWxDYWNoZS5wcm90bxIFcm9tc2caC01HX0RCLnByb3RvGg9N",
      "R19Db21tb24ucHJvdG8aEUZpZWxkT3B0aW9uLnByb3RvGhNNR19TZWFzb25Q",
      "YWdlLnByb3RvGg5NR19HdWlsZC5wcm90byLFBwoUUm9sZUFkZGl0aW9uQmFz",
      "ZUluZm8SEQoJaGVhZHRpdGxlGAEgASgDEg0KBXRpdGxlGAIgASgDEg4KBmNh",
      "cmVlchgEIAEoBRITCgtvZmZsaW5ldGltZRgFIAEoAxIPCgdndWlsZElEGAYg",
      "ASgDEhUKDWd1aWxkT2ZmaWNpYWwYCCABKAMSGQoRZ3VpbGRIb25vck9mZmNp",
      "YWwYCSABKAMSEAoIam9iTGV2ZWwYCyABKAUSFAoMaXNTaG93RGV0YWlsGAwg",
      "ASgIEhgKEEFjaGlldmVtZW50TGV2ZWwYDSABKAUSDgoGR2VuZGVyGA4gASgF",
      "EhUKDWRhaWx5QWN0aXZpdHkYDyABKAUSEwoLYlNhdmVDaGFyZ2UYECABKAgS",
      "EgoKdGVhbXN0YXR1cxgRIAEoBRIPCgd0ZWFtbnVtGBIgASgFEhAKCHRlYW1O",
      "YW1lGBMgASgJEg4KBnRlYW1JZBgUIAEoAxIQCghhdmF0YXJJZBgVIAEoBRIV",
      "Cg1hdmF0YXJGcmFtZUlkGBYgASgFEhcKD3BlcnNvbmFsVGl0bGVJZBgXIAEo",
      "BRJBCgthcHBlYXJhbmNlcxgYIAMoCzIsLnJvbXNnLlJvbGVBZGRpdGlvbkJh",
      "c2VJbmZvLkFwcGVhcmFuY2VzRW50cnkSSQoPYXBwZWFyYW5jZUF0dHJzGBkg",
      "AygLMjAucm9tc2cuUm9sZUFkZGl0aW9uQmFzZUluZm8uQXBwZWFyYW5jZUF0",
      "dHJzRW50cnkSHwoFcG93ZXIYGiABKAsyEC5yb21zZy5Qb3dlclVuaXQSFAoM",
      "ZmFzaGlvblNjb3JlGBsgASgFEiEKBWhvbm9yGBwgASgLMhIucm9tc2cuUGxh",
      "eWVySG9ub3ISGAoQbGFzdFdlZWtBY3Rpdml0eRgdIAEoBRIUCgx3ZWVrQWN0",
      "aXZpdHkYHiABKAUSMQoQc29jaWFsT3V0Zml0RGF0YRgfIAEoCzIXLnJvbXNn",
      "LlNvY2lhbE91dGZpdERhdGESEAoIc2Vhc29uSWQYICABKAMSEAoIcGxheWJv",
      "b2sYISABKAMSEgoKc2Vhc29uQXJlYRgiIAEoAxIQCghib3JuQXJlYRgjIAEo",
      "AxIVCg1jYW50QmVJbnZpdGVkGCQgASgIGjIKEEFwcGVhcmFuY2VzRW50cnkS",
      "CwoDa2V5GAEgASgFEg0KBXZhbHVlGAIgASgFOgI4ARo2ChRBcHBlYXJhbmNl",
      "QXR0cnNFbnRyeRILCgNrZXkYASABKAUSDQoFdmFsdWUYAiABKAU6AjgBSgQI",
      "AxAEIjoKDlJvbGVFeHBhbmRJbmZvEigKDHNlbGZwcm9wZXJ0eRgCIAEoCzIS",
      "LnJvbXNnLkFsbFByb3BlcnR5IrMCChZTZWFzb25QYWdlRXh0ZXJuYWxEYXRh",
      "EkkKDmhvbm9yQmFkZ2VEYXRhGAEgAygLMjEucm9tc2cuU2Vhc29uUGFnZUV4",
      "dGVybmFsRGF0YS5Ib25vckJhZGdlRGF0YUVudHJ5EjoKB2N1cnJlbnQYAiAB",
      "KAsyKS5yb21zZy5TZWFzb25QYWdlSGlzdG9yeUZ1bmN0aW9uU2NvcmVEYXRh",
      "EjoKB2hpc3RvcnkYAyABKAsyKS5yb21zZy5TZWFzb25QYWdlSGlzdG9yeUZ1",
      "bmN0aW9uU2NvcmVEYXRhGlYKE0hvbm9yQmFkZ2VEYXRhRW50cnkSCwoDa2V5",
      "GAEgASgDEi4KBXZhbHVlGAIgASgLMh8ucm9tc2cuU2Vhc29uUGFnZUhvbm9y",
      "QmFkZ2VEYXRhOgI4ASKJAQoPR2xvYmFsQ2FjaGVUZWFtEg4KBnRlYW1JZBgB",
      "IAEoAxISCgp0ZWFtc3RhdHVzGAIgASgFEg8KB3RlYW1udW0YAyABKAUSEAoI",
      "dGVhbU5hbWUYBCABKAkSGAoQaW50ZXJuYWxUZWFtU2xvdBgFIAEoBRIVCg10",
      "ZWFtRml2ZUluZGV4GAYgASgFIn4KDkFwcGVhcmFuY2VEYXRhEjkKCmFwcGVh",
      "cmFuY2UYASADKAsyJS5yb21zZy5BcHBlYXJhbmNlRGF0YS5BcHBlYXJhbmNl",
      "RW50cnkaMQoPQXBwZWFyYW5jZUVudHJ5EgsKA2tleRgBIAEoBRINCgV2YWx1",
      "ZRgCIAEoBToCOAEilgEKD0dsb2JhbE1vdW50RGF0YRI4Cgltb3VudEluZm8Y",
      "ASADKAsyJS5yb21zZy5HbG9iYWxNb3VudERhdGEuTW91bnRJbmZvRW50cnka",
      "SQoOTW91bnRJbmZvRW50cnkSCwoDa2V5GAEgASgFEiYKBXZhbHVlGAIgASgL",
      "Mhcucm9tc2cuTW91bnRFdENoYW50SW5mbzoCOAEihQEKEE1vdW50RXRDaGFu",
      "dEluZm8SPQoLZXRDaGFudERhdGEYASADKAsyKC5yb21zZy5Nb3VudEV0Q2hh",
      "bnRJbmZvLkV0Q2hhbnREYXRhRW50cnkaMgoQRXRDaGFudERhdGFFbnRyeRIL",
      "CgNrZXkYASABKAUSDQoFdmFsdWUYAiABKAU6AjgBIp8BCg5CYXR0bGVQYXNz",
      "RGF0YRJPChVwcmVtaXVtQmF0dGxlUGFzc0RhdGEYASADKAsyMC5yb21zZy5C",
      "YXR0bGVQYXNzRGF0YS5QcmVtaXVtQmF0dGxlUGFzc0RhdGFFbnRyeRo8ChpQ",
      "cmVtaXVtQmF0dGxlUGFzc0RhdGFFbnRyeRILCgNrZXkYASABKAMSDQoFdmFs",
      "dWUYAiABKAg6AjgBIm0KFkdsb2JhbENhY2hlRHVuZ2VvblRlYW0SFAoMZHVu",
      "Z2VvbkVudHJ5GAEgASgFEhcKD3RlYW1NZW1iZXJDb3VudBgCIAEoBRIOCgZ0",
      "ZWFtSWQYAyABKAMSFAoMdGVhbU1heENvdW50GAQgASgFKtQDChZFR2xvYmFs",
      "Q2FjaGVFeHREYXRhS2V5Eh8KG0VHbG9iYWxDYWNoZUV4dERhdGFLZXlfTm9u",
      "ZRAAEggKBGJhc2UQARIJCgVleHRyYRACEgwKCHBlcnNvbmFsEAMSGAoUcGVy",
      "c29uYWxfdXB2b3RlX2xpc3QQBBIZChVwZXJzb25hbF91cHZvdGVfY291bnQQ",
      "BRILCgdsaWJyYXJ5EAYSCQoFZ2VucmUQBxIPCgtzZWFzb25fcGFnZRAIEg4K",
      "Cmd1aWxkX3NuYXAQCRIICgR0ZWFtEAoSEwoPcG9wdWxhcml0eV9zdGFyEAsS",
      "DgoKYXBwZWFyYW5jZRAMEg0KCW1vdW50SW5mbxANEhEKDXNvY2lhbF9vdXRm",
      "aXQQDhIKCgZzZWFzb24QDxIMCghwbGF5Ym9vaxAQEggKBG5hbWUQEhIJCgVs",
      "ZXZlbBATEg0KCWNsdXN0ZXJJZBAUEgoKBm9ubGluZRAVEgsKB2pvdXJuZXkQ",
      "GRIQCgxvZmZsaW5lX3RpbWUQGhIPCgtiYXR0bGVfcGFzcxAbEhAKDGR1bmdl",
      "b25fdGVhbRAcEgsKB2NvdW50cnkQHRIPCgtjcmVhdGVfdGltZRAeEg0KCXVz",
      "ZXJfdHlwZRBkYgZwcm90bzM="));
    // FromGeneratedCode parses the bytes and links them to the dependency descriptors; reading
    // each dependency's Descriptor forces that holder to initialize first. It pairs the
    // GeneratedClrTypeInfo entries with messages by position, and property names with fields by
    // position, so the order must match the bytes. After each name array, three nulls mean no
    // oneofs, nested enums or extensions. Each null in a nested array fills a nested-type slot
    // with no generated class. For example, SeasonPageExternalData lists three properties and one
    // such slot, and RoleAdditionBaseInfo lists 33 properties and two slots.
    descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
        new pbr::FileDescriptor[] { global::Romsg.MGDBReflection.Descriptor, global::Romsg.MGCommonReflection.Descriptor, global::Romsg.FieldOptionReflection.Descriptor, global::Romsg.MGSeasonPageReflection.Descriptor, global::Romsg.MGGuildReflection.Descriptor, },
        new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Romsg.EGlobalCacheExtDataKey), }, null, new pbr::GeneratedClrTypeInfo[] {
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.RoleAdditionBaseInfo), global::Romsg.RoleAdditionBaseInfo.Parser, new[]{ "Headtitle", "Title", "Career", "Offlinetime", "GuildID", "GuildOfficial", "GuildHonorOffcial", "JobLevel", "IsShowDetail", "AchievementLevel", "Gender", "DailyActivity", "BSaveCharge", "Teamstatus", "Teamnum", "TeamName", "TeamId", "AvatarId", "AvatarFrameId", "PersonalTitleId", "Appearances", "AppearanceAttrs", "Power", "FashionScore", "Honor", "LastWeekActivity", "WeekActivity", "SocialOutfitData", "SeasonId", "Playbook", "SeasonArea", "BornArea", "CantBeInvited" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, null, }),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.RoleExpandInfo), global::Romsg.RoleExpandInfo.Parser, new[]{ "Selfproperty" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SeasonPageExternalData), global::Romsg.SeasonPageExternalData.Parser, new[]{ "HonorBadgeData", "Current", "History" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GlobalCacheTeam), global::Romsg.GlobalCacheTeam.Parser, new[]{ "TeamId", "Teamstatus", "Teamnum", "TeamName", "InternalTeamSlot", "TeamFiveIndex" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AppearanceData), global::Romsg.AppearanceData.Parser, new[]{ "Appearance" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GlobalMountData), global::Romsg.GlobalMountData.Parser, new[]{ "MountInfo" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MountEtChantInfo), global::Romsg.MountEtChantInfo.Parser, new[]{ "EtChantData" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BattlePassData), global::Romsg.BattlePassData.Parser, new[]{ "PremiumBattlePassData" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GlobalCacheDungeonTeam), global::Romsg.GlobalCacheDungeonTeam.Parser, new[]{ "DungeonEntry", "TeamMemberCount", "TeamId", "TeamMaxCount" }, null, null, null, null)
        }));
  }
  #endregion

}
}
#endregion Designer generated code
