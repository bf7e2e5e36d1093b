#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  /// <summary>Holder for reflection information generated from MGPet.proto</summary>
  public static class MGPetReflection {

    #region Descriptor
    /// <summary>File descriptor for MGPet.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Reading this property is what first triggers the static constructor, so the getter never
      // hands out the field before it has been assigned. If the constructor threw, every read here
      // throws TypeInitializationException instead of returning null. That can happen through a
      // FormatException from malformed Base64 or a failure inside FromGeneratedCode. The class
      // then stays unusable for the rest of the application domain, because the runtime does not
      // retry a failed type initializer.
      get { return descriptor; }
    }
    /// <summary>
    /// This field is written only at the end of the static constructor, and nothing else in this
    /// non-partial static class assigns it. It can be null only while that constructor is still
    /// running. Keeping it private behind a get-only property means no caller can swap the
    /// descriptor after the type table has been matched against it.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this once, before the first access to any static member, and it serialises
    /// that run so concurrent first readers of Descriptor all see the same finished object. The
    /// steps must stay in this order: the byte array has to exist before FromGeneratedCode can
    /// parse it, and the field is assigned only after parsing and type matching succeed. A failure
    /// therefore leaves the field unset instead of half-built. In the outer table, the null after
    /// the enum array means the file declares no file-level extensions.
    /// </summary>
    static MGPetReflection() {
      // Concat joins the fragments into one Base64 text, and FromBase64String decodes it into the
      // serialized descriptor bytes. Where the text is split makes no difference to the result, so
      // fragments may only be changed if the joined text stays valid Base64 and still encodes the
      // same enums, messages and field order that the table below lists. A stray non-Base64
      // character or wrong padding raises FormatException here. Callers then see that error only
      // as a TypeInitializationException.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CgxNR19QZXQucHJvdG8SBXJvbXNnGhFGaWVsZE9wdGlvbi5wcm90byLUAQoH",
            "UGV0RGF0YRINCgVwZXRJZBgBIAEoBRINCgVsZXZlbBgCIAEoBRIMCgRzdGFy",
            "GAMgASgFEhQKDHN0YXJQcm9ncmVzcxgEIAEoBRIQCghsZXZlbEV4cBgFIAEo",
            "AxIsCgdicmVha0x2GAYgAygLMhsucm9tc2cuUGV0RGF0YS5CcmVha0x2RW50",
            "cnkSFwoPaXNBY3RpdmVDb2xsZWN0GAcgASgIGi4KDEJyZWFrTHZFbnRyeRIL",
            "CgNrZXkYASABKAMSDQoFdmFsdWUYAiABKAM6AjgBIpIBChBQZXRMaXN0VXBk",
            "YXRlTnRmEjsKCm1hcFBldERhdGEYASADKAsyJy5yb21zZy5QZXRMaXN0VXBk",
            "YXRlTnRmLk1hcFBldERhdGFFbnRyeRpBCg9NYXBQZXREYXRhRW50cnkSCwoD",
            "a2V5GAEgASgFEh0KBXZhbHVlGAIgASgLMg4ucm9tc2cuUGV0RGF0YToCOAEi",
            "PwoKUGV0THZVcFJlcRIiCgVlVHlwZRgBIAEoDjITLnJvbXNnLkVQZXRMdlVw",
            "VHlwZRINCgVwZXRJZBgCIAEoBSJ0CgtQZXRMdlVwUmVzcBIOCgZyZXN1bHQY",
            "ASABKAUSIgoFZVR5cGUYAiABKA4yEy5yb21zZy5FUGV0THZVcFR5cGUSDQoF",
            "cGV0SWQYAyABKAUSEAoIbmV3TGV2ZWwYBCABKAUSEAoIbGV2ZWxFeHAYBSAB",
            "KAMiHgoNUGV0UmViaXJ0aFJlcRINCgVwZXRJZBgBIAEoBSIvCg5QZXRSZWJp",
            "cnRoUmVzcBIOCgZyZXN1bHQYASABKAUSDQoFcGV0SWQYAiABKAUiIQoQUGV0",
            "UHJvZ3Jlc3NVcFJlcRINCgVwZXRJZBgBIAEoBSJIChFQZXRQcm9ncmVzc1Vw",
            "UmVzcBIOCgZyZXN1bHQYASABKAUSDQoFcGV0SWQYAiABKAUSFAoMc3RhclBy",
            "b2dyZXNzGAMgASgFIh0KDFBldFN0YXJVcFJlcRINCgVwZXRJZBgBIAEoBSJS",
            "Cg1QZXRTdGFyVXBSZXNwEg4KBnJlc3VsdBgBIAEoBRINCgVwZXRJZBgCIAEo",
            "BRIMCgRzdGFyGAMgASgFEhQKDHN0YXJQcm9ncmVzcxgEIAEoBSIwCgtQZXRG",
            "cmFnbWVudBISCgpmcmFnbWVudElkGAEgASgFEg0KBWNvdW50GAIgASgFIj4K",
            "FVBldEZyYWdtZW50c0Jyb2tlblJlcRIlCglmcmFnbWVudHMYASADKAsyEi5y",
            "b21zZy5QZXRGcmFnbWVudCJTChZQZXRGcmFnbWVudHNCcm9rZW5SZXNwEg4K",
            "BnJlc3VsdBgBIAEoBRIpCgNyZXEYAiABKAsyHC5yb21zZy5QZXRGcmFnbWVu",
            "dHNCcm9rZW5SZXEiLQoVUGV0QnJva2VuRGVjb21wb3NlUmVxEhQKDGl0ZW1H",
            "dWlkTGlzdBgBIAMoAyIoChZQZXRCcm9rZW5EZWNvbXBvc2VSZXNwEg4KBnJl",
            "c3VsdBgBIAEoBSKsAQoRUGV0U3RhdGVVcGRhdGVSZXESDQoFcGV0SWQYASAB",
            "KAUSKgoGc291cmNlGAIgASgOMhoucm9tc2cuUGV0U3RhdGVTb3VyY2VfVHlw",
            "ZRIXCg9zb3VyY2VTbG90SW5kZXgYAyABKAUSKgoGdGFyZ2V0GAQgASgOMhou",
            "cm9tc2cuUGV0U3RhdGVTb3VyY2VfVHlwZRIXCg90YXJnZXRTbG90SW5kZXgY",
            "BSABKAUirwIKElBldFN0YXRlVXBkYXRlUmVzcBIOCgZyZXN1bHQYASABKAUS",
            "JQoDcmVxGAIgASgLMhgucm9tc2cuUGV0U3RhdGVVcGRhdGVSZXESOwoJc2V0",
            "VXBQZXRzGAMgAygLMigucm9tc2cuUGV0U3RhdGVVcGRhdGVSZXNwLlNldFVw",
            "UGV0c0VudHJ5Ej8KC3N1cHBvcnRQZXRzGAQgAygLMioucm9tc2cuUGV0U3Rh",
            "dGVVcGRhdGVSZXNwLlN1cHBvcnRQZXRzRW50cnkaMAoOU2V0VXBQZXRzRW50",
            "cnkSCwoDa2V5GAEgASgFEg0KBXZhbHVlGAIgASgFOgI4ARoyChBTdXBwb3J0",
            "UGV0c0VudHJ5EgsKA2tleRgBIAEoBRINCgV2YWx1ZRgCIAEoBToCOAEiSAoL",
            "UGV0U2V0VXBSZXESDQoFcGV0SWQYASABKAUSEQoJc2xvdEluZGV4GAIgASgF",
            "EhcKD3NlY29uZFNsb3RJbmRleBgDIAEoBSLCAQoMUGV0U2V0VXBSZXNwEg4K",
            "BnJlc3VsdBgBIAEoBRINCgVwZXRJZBgCIAEoBRIRCglzbG90SW5kZXgYAyAB",
            "KAUSFwoPc2Vjb25kU2xvdEluZGV4GAQgASgFEjUKCXNldFVwUGV0cxgFIAMo",
            "CzIiLnJvbXNnLlBldFNldFVwUmVzcC5TZXRVcFBldHNFbnRyeRowCg5TZXRV",
            "cFBldHNFbnRyeRILCgNrZXkYASABKAUSDQoFdmFsdWUYAiABKAU6AjgBIh4K",
            "DVBldENvbWJpbmVSZXESDQoFcGV0SWQYASABKAUiLwoOUGV0Q29tYmluZVJl",
            "c3ASDgoGcmVzdWx0GAEgASgFEg0KBXBldElkGAIgASgFIh0KDFBldENob29z",
            "ZU50ZhINCgVwZXRJZBgBIAEoBSInChBQZXRTd2l0Y2hQbGFuUmVxEhMKC3Rh",
            "cmdldEluZGV4GAEgASgFIjgKEVBldFN3aXRjaFBsYW5SZXNwEg4KBnJlc3Vs",
            "dBgBIAEoBRITCgtjdXJyZW50UGxhbhgCIAEoBSI5ChRQZXRDaGFuZ2VQbGFu",
            "TmFtZVJlcRITCgt0YXJnZXRJbmRleBgBIAEoBRIMCgRuYW1lGAIgASgJIicK",
            "FVBldENoYW5nZVBsYW5OYW1lUmVzcBIOCgZyZXN1bHQYASABKAUiJgoUUGV0",
            "SW5jdWJhdGlvbkx2VXBSZXMSDgoGcmVzdWx0GAEgASgDIiwKGlBldEluY3Vi",
            "YXRpb25MdlVwSW5UaW1lUmVzEg4KBnJlc3VsdBgBIAEoAyIvCgxQZXRHZW5F",
            "Z2dSZXESDwoHcm91bmRJZBgBIAEoAxIOCgZzbG90SWQYAiABKAMiHgoMUGV0",
            "R2VuRWdnUmVzEg4KBnJlc3VsdBgBIAEoAyIzCg9QZXRFZ2dSZXdhcmRSZXES",
            "DwoHcm91bmRJZBgBIAEoAxIPCgdzbG90SWRzGAIgAygDIjEKEFBldEVnZ1Jl",
            "d2FyZEl0ZW0SDgoGaXRlbUlkGAEgASgDEg0KBWNvdW50GAIgASgDIqgBCg9Q",
            "ZXRFZ2dSZXdhcmRSZXMSDgoGcmVzdWx0GAEgASgDEikKCHBldEl0ZW1zGAIg",
            "AygLMhcucm9tc2cuUGV0RWdnUmV3YXJkSXRlbRIsCgtub3JtYWxJdGVtcxgD",
            "IAMoCzIXLnJvbXNnLlBldEVnZ1Jld2FyZEl0ZW0SLAoLYnJva2VuSXRlbXMY",
            "BCADKAsyFy5yb21zZy5QZXRFZ2dSZXdhcmRJdGVtIiMKEVBldFNldFNraXBB",
            "bmltUmVxEg4KBnN0YXR1cxgBIAEoAyIjChFQZXRTZXRTa2lwQW5pbVJlcxIO",
            "CgZyZXN1bHQYASABKAMiKQoXUGV0SW5jdWJhdGlvbkx2VXBBY2NSZXMSDgoG",
            "cmVzdWx0GAEgASgDIi8KDFBldEVnZ0FjY1JlcRIPCgdyb3VuZElkGAEgASgD",
            "Eg4KBnNsb3RJZBgCIAEoAyIeCgxQZXRFZ2dBY2NSZXMSDgoGcmVzdWx0GAEg",
            "ASgDIhwKC1BldEJyZWFrUmVxEg0KBXBldElkGAEgASgFIh0KC1BldEJyZWFr",
            "UmVzEg4KBnJlc3VsdBgBIAEoAyIkChNQZXRDb2xsZWN0QWN0aXZlUmVxEg0K",
            "BXBldElkGAEgASgDIjQKE1BldENvbGxlY3RBY3RpdmVSZXMSDgoGcmVzdWx0",
            "GAEgASgDEg0KBXBldElkGAIgASgDIiIKD0Zhc3RJbmN1YmF0ZVJlcRIPCgdy",
            "b3VuZElkGAEgASgDIqgBCg9GYXN0SW5jdWJhdGVSZXMSDgoGcmVzdWx0GAEg",
            "ASgDEikKCHBldEl0ZW1zGAIgAygLMhcucm9tc2cuUGV0RWdnUmV3YXJkSXRl",
            "bRIsCgtub3JtYWxJdGVtcxgDIAMoCzIXLnJvbXNnLlBldEVnZ1Jld2FyZEl0",
            "ZW0SLAoLYnJva2VuSXRlbXMYBCADKAsyFy5yb21zZy5QZXRFZ2dSZXdhcmRJ",
            "dGVtKnoKDUVQZXRDYW1wX1R5cGUSEQoNRVBldENhbXBfTm9uZRAAEhQKEEVQ",
            "ZXRDYW1wX0Rlc3RpbnkQARITCg9FUGV0Q2FtcF9Hcm93dGgQAhISCg5FUGV0",
            "Q2FtcF9PcmRlchADEhcKE0VQZXRDYW1wX1BlcmNlcHRpb24QBCpOCgxFUGV0",
            "THZVcFR5cGUSFAoQRVBldEx2VXBUeXBlTm9uZRAAEhMKD0VQZXRMdlVwVHlw",
            "ZU9uZRABEhMKD0VQZXRMdlVwVHlwZVRlbhACKmQKE1BldFN0YXRlU291cmNl",
            "X1R5cGUSFwoTUGV0U3RhdGVTb3VyY2VfTm9uZRAAEhgKFFBldFN0YXRlU291",
            "cmNlX1NldFVwEAESGgoWUGV0U3RhdGVTb3VyY2VfU3VwcG9ydBACYgZwcm90",
            "bzM="));
      // Reading FieldOptionReflection.Descriptor here runs that class's initializer first, so the
      // dependency exists before this file is resolved against it. FromGeneratedCode pairs the
      // table with the parsed types strictly by position: the three enums in descriptor order,
      // then each message entry. Each name array lists one C# property per field, in field order;
      // PetLvUpResp, for example, has five names from Result to LevelExp. The three nulls mean no
      // oneofs, nested enums or extensions. A trailing { null, } or { null, null, } stands for
      // nested types without C# classes, so its length must match, and reordering entries breaks
      // the pairing.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Romsg.FieldOptionReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Romsg.EPetCamp_Type), typeof(global::Romsg.EPetLvUpType), typeof(global::Romsg.PetStateSource_Type), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PetData), global::Romsg.PetData.Parser, new[]{ "PetId", "Level", "Star", "StarProgress", "LevelExp", "BreakLv", "IsActiveCollect" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PetListUpdateNtf), global::Romsg.PetListUpdateNtf.Parser, new[]{ "MapPetData" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PetLvUpReq), global::Romsg.PetLvUpReq.Parser, new[]{ "EType", "PetId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PetLvUpResp), global::Romsg.PetLvUpResp.Parser, new[]{ "Result", "EType", "PetId", "NewLevel", "LevelExp" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PetRebirthReq), global::Romsg.PetRebirthReq.Parser, new[]{ "PetId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PetRebirthResp), global::Romsg.PetRebirthResp.Parser, new[]{ "Result", "PetId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PetProgressUpReq), global::Romsg.PetProgressUpReq.Parser, new[]{ "PetId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PetProgressUpResp), global::Romsg.PetProgressUpResp.Parser, new[]{ "Result", "PetId", "StarProgress" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PetStarUpReq), global::Romsg.PetStarUpReq.Parser, new[]{ "PetId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PetStarUpResp), global::Romsg.PetStarUpResp.Parser, new[]{ "Result", "PetId", "Star", "StarProgress" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PetFragment), global::Romsg.PetFragment.Parser, new[]{ "FragmentId", "Count" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PetFragmentsBrokenReq), global::Romsg.PetFragmentsBrokenReq.Parser, new[]{ "Fragments" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PetFragmentsBrokenResp), global::Romsg.PetFragmentsBrokenResp.Parser, new[]{ "Result", "Req" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PetBrokenDecomposeReq), global::Romsg.PetBrokenDecomposeReq.Parser, new[]{ "ItemGuidList" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PetBrokenDecomposeResp), global::Romsg.PetBrokenDecomposeResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PetStateUpdateReq), global::Romsg.PetStateUpdateReq.Parser, new[]{ "PetId", "Source", "SourceSlotIndex", "Target", "TargetSlotIndex" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PetStateUpdateResp), global::Romsg.PetStateUpdateResp.Parser, new[]{ "Result", "Req", "SetUpPets", "SupportPets" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PetSetUpReq), global::Romsg.PetSetUpReq.Parser, new[]{ "PetId", "SlotIndex", "SecondSlotIndex" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PetSetUpResp), global::Romsg.PetSetUpResp.Parser, new[]{ "Result", "PetId", "SlotIndex", "SecondSlotIndex", "SetUpPets" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PetCombineReq), global::Romsg.PetCombineReq.Parser, new[]{ "PetId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PetCombineResp), global::Romsg.PetCombineResp.Parser, new[]{ "Result", "PetId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PetChooseNtf), global::Romsg.PetChooseNtf.Parser, new[]{ "PetId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PetSwitchPlanReq), global::Romsg.PetSwitchPlanReq.Parser, new[]{ "TargetIndex" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PetSwitchPlanResp), global::Romsg.PetSwitchPlanResp.Parser, new[]{ "Result", "CurrentPlan" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PetChangePlanNameReq), global::Romsg.PetChangePlanNameReq.Parser, new[]{ "TargetIndex", "Name" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PetChangePlanNameResp), global::Romsg.PetChangePlanNameResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PetIncubationLvUpRes), global::Romsg.PetIncubationLvUpRes.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PetIncubationLvUpInTimeRes), global::Romsg.PetIncubationLvUpInTimeRes.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PetGenEggReq), global::Romsg.PetGenEggReq.Parser, new[]{ "RoundId", "SlotId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PetGenEggRes), global::Romsg.PetGenEggRes.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PetEggRewardReq), global::Romsg.PetEggRewardReq.Parser, new[]{ "RoundId", "SlotIds" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PetEggRewardItem), global::Romsg.PetEggRewardItem.Parser, new[]{ "ItemId", "Count" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PetEggRewardRes), global::Romsg.PetEggRewardRes.Parser, new[]{ "Result", "PetItems", "NormalItems", "BrokenItems" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PetSetSkipAnimReq), global::Romsg.PetSetSkipAnimReq.Parser, new[]{ "Status" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PetSetSkipAnimRes), global::Romsg.PetSetSkipAnimRes.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PetIncubationLvUpAccRes), global::Romsg.PetIncubationLvUpAccRes.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PetEggAccReq), global::Romsg.PetEggAccReq.Parser, new[]{ "RoundId", "SlotId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PetEggAccRes), global::Romsg.PetEggAccRes.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PetBreakReq), global::Romsg.PetBreakReq.Parser, new[]{ "PetId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PetBreakRes), global::Romsg.PetBreakRes.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PetCollectActiveReq), global::Romsg.PetCollectActiveReq.Parser, new[]{ "PetId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PetCollectActiveRes), global::Romsg.PetCollectActiveRes.Parser, new[]{ "Result", "PetId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.FastIncubateReq), global::Romsg.FastIncubateReq.Parser, new[]{ "RoundId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.FastIncubateRes), global::Romsg.FastIncubateRes.Parser, new[]{ "Result", "PetItems", "NormalItems", "BrokenItems" }, null, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
