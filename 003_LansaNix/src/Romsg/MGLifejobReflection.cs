/*
 * Builds the protobuf file descriptor for the lifejob messages once per process and links it to
 * the C# enum and message classes that implement it. The static constructor decodes the embedded
 * serialized descriptor and resolves it against the common and pack descriptors it imports. It
 * then registers two enums and 28 message classes, each with its parser and the C# names of its
 * properties. The registered classes look up their descriptors in this one by position, so the
 * descriptor contents and the order of the type list must stay in step. Nothing here can be
 * changed after initialization.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Romsg;

public static partial class MGLifejobReflection {

  #region Descriptor
  /// <summary>File descriptor for MG_Lifejob.proto</summary>
  public static pbr::FileDescriptor Descriptor {
    // The first read runs the static constructor, so the value is set whenever this getter
    // returns. If initialization throws, this and every later access fail with
    // TypeInitializationException.
    get { return descriptor; }
  }
  /// <summary>
  /// Assigned only by the static constructor below and never changed afterwards. Callers reach it
  /// through the Descriptor property.
  /// </summary>
  private static pbr::FileDescriptor descriptor;

  /// <summary>
  /// The runtime runs this once, before the first access to a static member. It also makes
  /// concurrent first accesses wait for it to finish, so the descriptor needs no locking.
  /// </summary>
  static MGLifejobReflection() {
    // The chunks are joined back into one base64 string before decoding, so the chunk boundaries
    // have no effect on the bytes produced. The result is the serialized descriptor that
    // FromGeneratedCode parses. A malformed chunk makes FromBase64String throw FormatException,
    // which fails the type initialization and leaves Descriptor unusable.
    byte[] descriptorData = global::System.Convert.FromBase64String(
        string.Concat(
          "ChBNR19MaWZlam9iLnByb3RvEgVyb21zZxoPTUdfQ29tbW9uLnByb3RvGg1N",
          "R19QYWNrLnByb3RvIlEKEFN3aXRjaExpZmVKb2JSZXESKgoObmV3X2xpZmVq",
          "b2JfaWQYASABKA4yEi5yb21zZy5MaWZlSm9iVHlwZRIRCglvcEpvYlR5cGUY",
          "AiABKAUiTwoRU3dpdGNoTGlmZUpvYlJlc3ASDgoGcmVzdWx0GAEgASgFEioK",
          "Dm5ld19saWZlam9iX2lkGAIgASgOMhIucm9tc2cuTGlmZUpvYlR5cGUiYQoT",
          "Q2hvb3NlVGl0bGVQb2ludFJlcRINCgVsZXZlbBgBIAEoAxITCgt0aXRsZV9w",
          "b2ludBgCIAEoAxImCgpsaWZlam9iX2lkGAMgASgOMhIucm9tc2cuTGlmZUpv",
          "YlR5cGUiJgoUQ2hvb3NlVGl0bGVQb2ludFJlc3ASDgoGcmVzdWx0GAEgASgF",
          "IjgKFFJlZnJlc2hUaXRsZVBvaW50UmVxEg0KBWxldmVsGAEgASgDEhEKCUxp",
          "ZmVqb2JJZBgCIAEoAyInChVSZWZyZXNoVGl0bGVQb2ludFJlc3ASDgoGcmVz",
          "dWx0GAEgASgFImMKFUNob29zZVRpdGxlUG9pbnRFeFJlcRINCgVsZXZlbBgB",
          "IAEoAxITCgt0aXRsZV9wb2ludBgCIAEoAxImCgpsaWZlam9iX2lkGAMgASgO",
          "MhIucm9tc2cuTGlmZUpvYlR5cGUiKAoWQ2hvb3NlVGl0bGVQb2ludEV4UmVz",
          "cBIOCgZyZXN1bHQYASABKAUiOgoWUmVmcmVzaFRpdGxlUG9pbnRFeFJlcRIN",
          "CgVsZXZlbBgBIAEoAxIRCglMaWZlam9iSWQYAiABKAMiKQoXUmVmcmVzaFRp",
          "dGxlUG9pbnRFeFJlc3ASDgoGcmVzdWx0GAEgASgFIjgKDVN0YXJ0Rm9yZ2VS",
          "ZXESFgoOaXRlbV91bmlxdWVfaWQYASABKAMSDwoHaXRlbU51bRgCIAEoBSLG",
          "AQoOU3RhcnRGb3JnZVJlc3ASDgoGcmVzdWx0GAEgASgFEj8KDW91dHB1dEl0",
          "ZW1NYXAYAiADKAsyKC5yb21zZy5TdGFydEZvcmdlUmVzcC5PdXRwdXRJdGVt",
          "TWFwRW50cnkSEAoIZm9yZ2VOdW0YAyABKAUaUQoST3V0cHV0SXRlbU1hcEVu",
          "dHJ5EgsKA2tleRgBIAEoAxIqCgV2YWx1ZRgCIAEoCzIbLnJvbXNnLlJlcGVh",
          "dGVkSXRlbUJhc2VJbmZvOgI4ASIiChFVcEdyYWRlSm9iVGlsZVJlcRINCgVq",
          "b2JJZBgBIAEoBSIkChJVcEdyYWRlSm9iVGlsZVJlc3ASDgoGcmVzdWx0GAEg",
          "ASgFIiMKDlN0dWR5UmVjaXBlUmVxEhEKCWZvcm11bGFJRBgBIAEoAyI0Cg9T",
          "dHVkeVJlY2lwZVJlc3ASDgoGcmVzdWx0GAEgASgFEhEKCWZvcm11bGFJRBgC",
          "IAEoAyIqChJTdHVkeUNvbGxlY3Rpb25SZXESFAoMY29sbGVjdGlvbklEGAEg",
          "ASgDIiUKE1N0dWR5Q29sbGVjdGlvblJlc3ASDgoGcmVzdWx0GAEgASgFIj4K",
          "FlN0dWR5Q29sbGVjdGlvbkRyb3BSZXESFAoMY29sbGVjdGlvbklEGAEgASgD",
          "Eg4KBmRyb3BJZBgCIAEoBSI5ChdTdHVkeUNvbGxlY3Rpb25Ecm9wUmVzcBIO",
          "CgZyZXN1bHQYASABKAUSDgoGZHJvcElkGAIgASgFIiQKEkNoZWNrQ2FuQ29s",
          "bGVjdE50ZhIOCgZyZXN1bHQYASABKAUiJgoTR2V0Rm9yZ2VDb3N0VGltZVJl",
          "cRIPCgdmb3JnZUlEGAEgASgFIjgKFEdldEZvcmdlQ29zdFRpbWVSZXNwEg4K",
          "BnJlc3VsdBgBIAEoBRIQCghjb3N0VGltZRgCIAEoBSIVChNHZXRIZWFsdGhD",
          "b3N0QWxsUmVxIiwKEEdldEhlYWx0aENvc3RSZXESCgoCaWQYASABKAUSDAoE",
          "dHlwZRgCIAEoBSKmAgoQR2V0SGVhbHRoQ29zdE50ZhIOCgZyZXN1bHQYASAB",
          "KAUSSQoRQ29sbGVjdEhlYWx0aENvc3QYAiADKAsyLi5yb21zZy5HZXRIZWFs",
          "dGhDb3N0TnRmLkNvbGxlY3RIZWFsdGhDb3N0RW50cnkSRQoPRm9yZ2VIZWFs",
          "dGhDb3N0GAMgAygLMiwucm9tc2cuR2V0SGVhbHRoQ29zdE50Zi5Gb3JnZUhl",
          "YWx0aENvc3RFbnRyeRo4ChZDb2xsZWN0SGVhbHRoQ29zdEVudHJ5EgsKA2tl",
          "eRgBIAEoBRINCgV2YWx1ZRgCIAEoBToCOAEaNgoURm9yZ2VIZWFsdGhDb3N0",
          "RW50cnkSCwoDa2V5GAEgASgFEg0KBXZhbHVlGAIgASgFOgI4ASJHChRGaW5p",
          "c2hMaWZlSm9iR2FtZVJlcRIOCgZnYW1lSWQYASABKAUSDwoHbnBjR3VpZBgC",
          "IAEoAxIOCgZyYXRpbmcYAyABKAUiJwoVRmluaXNoTGlmZUpvYkdhbWVSZXNw",
          "Eg4KBnJlc3VsdBgCIAEoBSq4AQoLTGlmZUpvYlR5cGUSFAoQTGlmZUpvYlR5",
          "cGVfTm9uZRAAEhUKEUxpZmVKb2JUeXBlX01pbmVyEAESFgoSTGlmZUpvYlR5",
          "cGVfQ29va2VyEAISGAoUTGlmZUpvYlR5cGVfR2FyZGVuZXIQAxIWChJMaWZl",
          "Sm9iVHlwZV9DYXJ2ZXIQBBIWChJMaWZlSm9iVHlwZV9UYWlsb3IQBRIaChZM",
          "aWZlSm9iVHlwZV9CbGFja3NtaXRoEAYqrQEKF0xpZmVKb2JGb3JnZVByb2R1",
          "Y3RUeXBlEiAKHExpZmVKb2JGb3JnZVByb2R1Y3RUeXBlX05vbmUQABIjCh9M",
          "aWZlSm9iRm9yZ2VQcm9kdWN0VHlwZV9TdWNjZXNzEAESJgoiTGlmZUpvYkZv",
          "cmdlUHJvZHVjdFR5cGVfQmlnU3VjY2VzcxACEiMKH0xpZmVKb2JGb3JnZVBy",
          "b2R1Y3RUeXBlX0ZhaWx1cmUQA2IGcHJvdG8z"));
    // Reading MGCommonReflection.Descriptor and MGPackReflection.Descriptor here initializes those
    // dependencies first, and imported types are resolved against them. The first array registers
    // the two enum types. The nested list must follow the order of message definitions in the
    // descriptor, because each message class finds its descriptor by index in MessageTypes. Each
    // name array gives C# property names in field order; GetHealthCostAllReq passes null because
    // it has no fields. StartForgeResp and GetHealthCostNtf pass nested-type arrays of one and two
    // null slots, so those nested descriptor types get no CLR class.
    descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
        new pbr::FileDescriptor[] { global::Romsg.MGCommonReflection.Descriptor, global::Romsg.MGPackReflection.Descriptor, },
        new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Romsg.LifeJobType), typeof(global::Romsg.LifeJobForgeProductType), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SwitchLifeJobReq), global::Romsg.SwitchLifeJobReq.Parser, new[]{ "NewLifejobId", "OpJobType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SwitchLifeJobResp), global::Romsg.SwitchLifeJobResp.Parser, new[]{ "Result", "NewLifejobId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChooseTitlePointReq), global::Romsg.ChooseTitlePointReq.Parser, new[]{ "Level", "TitlePoint", "LifejobId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChooseTitlePointResp), global::Romsg.ChooseTitlePointResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.RefreshTitlePointReq), global::Romsg.RefreshTitlePointReq.Parser, new[]{ "Level", "LifejobId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.RefreshTitlePointResp), global::Romsg.RefreshTitlePointResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChooseTitlePointExReq), global::Romsg.ChooseTitlePointExReq.Parser, new[]{ "Level", "TitlePoint", "LifejobId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChooseTitlePointExResp), global::Romsg.ChooseTitlePointExResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.RefreshTitlePointExReq), global::Romsg.RefreshTitlePointExReq.Parser, new[]{ "Level", "LifejobId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.RefreshTitlePointExResp), global::Romsg.RefreshTitlePointExResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.StartForgeReq), global::Romsg.StartForgeReq.Parser, new[]{ "ItemUniqueId", "ItemNum" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.StartForgeResp), global::Romsg.StartForgeResp.Parser, new[]{ "Result", "OutputItemMap", "ForgeNum" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.UpGradeJobTileReq), global::Romsg.UpGradeJobTileReq.Parser, new[]{ "JobId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.UpGradeJobTileResp), global::Romsg.UpGradeJobTileResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.StudyRecipeReq), global::Romsg.StudyRecipeReq.Parser, new[]{ "FormulaID" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.StudyRecipeResp), global::Romsg.StudyRecipeResp.Parser, new[]{ "Result", "FormulaID" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.StudyCollectionReq), global::Romsg.StudyCollectionReq.Parser, new[]{ "CollectionID" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.StudyCollectionResp), global::Romsg.StudyCollectionResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.StudyCollectionDropReq), global::Romsg.StudyCollectionDropReq.Parser, new[]{ "CollectionID", "DropId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.StudyCollectionDropResp), global::Romsg.StudyCollectionDropResp.Parser, new[]{ "Result", "DropId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CheckCanCollectNtf), global::Romsg.CheckCanCollectNtf.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GetForgeCostTimeReq), global::Romsg.GetForgeCostTimeReq.Parser, new[]{ "ForgeID" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GetForgeCostTimeResp), global::Romsg.GetForgeCostTimeResp.Parser, new[]{ "Result", "CostTime" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GetHealthCostAllReq), global::Romsg.GetHealthCostAllReq.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GetHealthCostReq), global::Romsg.GetHealthCostReq.Parser, new[]{ "Id", "Type" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GetHealthCostNtf), global::Romsg.GetHealthCostNtf.Parser, new[]{ "Result", "CollectHealthCost", "ForgeHealthCost" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.FinishLifeJobGameReq), global::Romsg.FinishLifeJobGameReq.Parser, new[]{ "GameId", "NpcGuid", "Rating" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.FinishLifeJobGameResp), global::Romsg.FinishLifeJobGameResp.Parser, new[]{ "Result" }, null, null, null, null)
          }));
  }
  #endregion

}
