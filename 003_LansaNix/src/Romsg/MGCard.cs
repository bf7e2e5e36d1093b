#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  /// <summary>Holder for reflection information generated from MGCard.proto</summary>
  public static class MGCardReflection {

    #region Descriptor
    /// <summary>File descriptor for MGCard.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns the field set by the static constructor. C# runs that constructor before any
      // static member is first accessed, so a caller never sees the field before it is assigned.
      // If the constructor threw, every access here raises TypeInitializationException instead of
      // returning null.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned only inside the static constructor below and never changed afterwards. Every
    /// message and enum registered in this file takes its reflection data from this one instance.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this once per application domain and blocks other threads until it
    /// finishes. This makes the descriptor build safe under concurrent first use. Any exception
    /// here leaves the whole class unusable for the rest of the process.
    /// </summary>
    static MGCardReflection() {
      // The base64 text is split into string chunks that are joined before decoding, and the bytes
      // are the serialized protobuf file descriptor. Changing any chunk changes the schema itself.
      // A malformed character throws FormatException during type initialization, which then
      // surfaces as TypeInitializationException on every later use of the class.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Cg1NR19DYXJkLnByb3RvEgVyb21zZxoPTUdfQ29tbW9uLnByb3RvGhFGaWVs",
            "ZE9wdGlvbi5wcm90byKUAQoJQm9uZHNJbmZvEg8KB2VudHJ5SWQYASABKAUS",
            "MAoIY2FyZExpc3QYAiADKAsyHi5yb21zZy5Cb25kc0luZm8uQ2FyZExpc3RF",
            "bnRyeRpECg1DYXJkTGlzdEVudHJ5EgsKA2tleRgBIAEoBRIiCgV2YWx1ZRgC",
            "IAEoCzITLnJvbXNnLkl0ZW1CYXNlSW5mbzoCOAEi/gEKC0NhcmRJbmZvTnRm",
            "EjQKCWJvbmRzTGlzdBgBIAMoCzIhLnJvbXNnLkNhcmRJbmZvTnRmLkJvbmRz",
            "TGlzdEVudHJ5Ej4KDnNldFVwQm9uZHNMaXN0GAIgAygLMiYucm9tc2cuQ2Fy",
            "ZEluZm9OdGYuU2V0VXBCb25kc0xpc3RFbnRyeRpCCg5Cb25kc0xpc3RFbnRy",
            "eRILCgNrZXkYASABKAUSHwoFdmFsdWUYAiABKAsyEC5yb21zZy5Cb25kc0lu",
            "Zm86AjgBGjUKE1NldFVwQm9uZHNMaXN0RW50cnkSCwoDa2V5GAEgASgFEg0K",
            "BXZhbHVlGAIgASgFOgI4ASJPChJDYXJkQm9uZHNJbnNlcnRSZXESEgoKYm9u",
            "ZHNFbnRyeRgBIAEoBRIRCglzbG90SW5kZXgYAiABKAUSEgoKaW5zZXJ0R3Vp",
            "ZBgDIAEoAyJNChNDYXJkQm9uZHNJbnNlcnRSZXNwEg4KBnJlc3VsdBgBIAEo",
            "BRImCgxib25kc0RlYXRhaWwYAiABKAsyEC5yb21zZy5Cb25kc0luZm8iOwoS",
            "Q2FyZEJvbmRzUmVtb3ZlUmVxEhIKCmJvbmRzRW50cnkYASABKAUSEQoJc2xv",
            "dEluZGV4GAIgASgFIk0KE0NhcmRCb25kc1JlbW92ZVJlc3ASDgoGcmVzdWx0",
            "GAEgASgFEiYKDGJvbmRzRGVhdGFpbBgCIAEoCzIQLnJvbXNnLkJvbmRzSW5m",
            "byIhCg1DYXJkUmV2ZXJ0UmVxEhAKCGNhcmRHdWlkGAEgASgDIrIBCg5DYXJk",
            "UmV2ZXJ0UmVzcBIOCgZyZXN1bHQYASABKAUSEAoIY2FyZEd1aWQYAiABKAMS",
            "DwoHZW50cnlJZBgDIAEoBRIOCgZpc0JpbmQYBCABKAgSJQoIYmluZEluZm8Y",
            "BSABKAsyEy5yb21zZy5JdGVtQmluZEluZm8SKAoLcmV2ZXJ0Q2FyZHMYBiAD",
            "KAsyEy5yb21zZy5JdGVtQmFzZUluZm8SDAoEdHlwZRgHIAEoBSI6ChFDYXJk",
            "Qm9uZHNTZXRVcFJlcRIRCglzZXRVcFNsb3QYASABKAUSEgoKYm9uZHNFbnRy",
            "eRgCIAEoBSKiAQoSQ2FyZEJvbmRzU2V0VXBSZXNwEg4KBnJlc3VsdBgBIAEo",
            "BRJFCg5zZXRVcEJvbmRzTGlzdBgCIAMoCzItLnJvbXNnLkNhcmRCb25kc1Nl",
            "dFVwUmVzcC5TZXRVcEJvbmRzTGlzdEVudHJ5GjUKE1NldFVwQm9uZHNMaXN0",
            "RW50cnkSCwoDa2V5GAEgASgFEg0KBXZhbHVlGAIgASgFOgI4ASIqChNDYXJk",
            "Qm9uZHNTZXREb3duUmVxEhMKC3NldERvd25TbG90GAEgASgFIqYBChRDYXJk",
            "Qm9uZHNTZXREb3duUmVzcBIOCgZyZXN1bHQYASABKAUSRwoOc2V0VXBCb25k",
            "c0xpc3QYAiADKAsyLy5yb21zZy5DYXJkQm9uZHNTZXREb3duUmVzcC5TZXRV",
            "cEJvbmRzTGlzdEVudHJ5GjUKE1NldFVwQm9uZHNMaXN0RW50cnkSCwoDa2V5",
            "GAEgASgFEg0KBXZhbHVlGAIgASgFOgI4ASI5ChRDYXJkQm9uZHNUcmFuc2Zl",
            "clJlcRIPCgdzcmNTbG90GAEgASgFEhAKCGRlc3RTbG90GAIgASgFIqgBChVD",
            "YXJkQm9uZHNUcmFuc2ZlclJlc3ASDgoGcmVzdWx0GAEgASgFEkgKDnNldFVw",
            "Qm9uZHNMaXN0GAIgAygLMjAucm9tc2cuQ2FyZEJvbmRzVHJhbnNmZXJSZXNw",
            "LlNldFVwQm9uZHNMaXN0RW50cnkaNQoTU2V0VXBCb25kc0xpc3RFbnRyeRIL",
            "CgNrZXkYASABKAUSDQoFdmFsdWUYAiABKAU6AjgBIokBCg5DYXJkTGV2ZWxV",
            "cFJlcRIuCgpzb3VyY2VUeXBlGAEgASgOMhoucm9tc2cuQ2FyZExldmVsU291",
            "cmNlVHlwZRIMCgRndWlkGAIgASgDEhEKCXNsb3RJbmRleBgDIAEoBRImCghn",
            "cmlkVHlwZRgEIAEoDjIULnJvbXNnLkVxdWlwR3JpZFR5cGUirAEKD0NhcmRM",
            "ZXZlbFVwUmVzcBIOCgZyZXN1bHQYASABKAUSLgoKc291cmNlVHlwZRgCIAEo",
            "DjIaLnJvbXNnLkNhcmRMZXZlbFNvdXJjZVR5cGUSDAoEZ3VpZBgDIAEoAxIR",
            "CglzbG90SW5kZXgYBCABKAUSJgoIZ3JpZFR5cGUYBSABKA4yFC5yb21zZy5F",
            "cXVpcEdyaWRUeXBlEhAKCG5ld0xldmVsGAYgASgFIogBCg1DYXJkU3RhclVw",
            "UmVxEi4KCnNvdXJjZVR5cGUYASABKA4yGi5yb21zZy5DYXJkTGV2ZWxTb3Vy",
            "Y2VUeXBlEgwKBGd1aWQYAiABKAMSEQoJc2xvdEluZGV4GAMgASgFEiYKCGdy",
            "aWRUeXBlGAQgASgOMhQucm9tc2cuRXF1aXBHcmlkVHlwZSKtAQoOQ2FyZFN0",
            "YXJVcFJlc3ASDgoGcmVzdWx0GAEgASgFEi4KCnNvdXJjZVR5cGUYAiABKA4y",
            "Gi5yb21zZy5DYXJkTGV2ZWxTb3VyY2VUeXBlEgwKBGd1aWQYAyABKAMSEQoJ",
            "c2xvdEluZGV4GAQgASgFEiYKCGdyaWRUeXBlGAUgASgOMhQucm9tc2cuRXF1",
            "aXBHcmlkVHlwZRISCgpuZXdTdGFyTnVtGAYgASgFIlEKEENhcmRUcmVhc3Vy",
            "ZWRSZXESLgoKc291cmNlVHlwZRgBIAEoDjIaLnJvbXNnLkNhcmRMZXZlbFNv",
            "dXJjZVR5cGUSDQoFZ3VpZHMYAiADKAMiQQoRQ2FyZFRyZWFzdXJlZFJlc3AS",
            "DgoGcmVzdWx0GAEgASgFEgwKBGd1aWQYAiABKAMSDgoGaXRlbWlkGAMgASgD",
            "IigKEUNhcmRTd2l0Y2hQbGFuUmVxEhMKC3RhcmdldEluZGV4GAEgASgFIjkK",
            "EkNhcmRTd2l0Y2hQbGFuUmVzcBIOCgZyZXN1bHQYASABKAUSEwoLY3VycmVu",
            "dFBsYW4YAiABKAUiPQoYU3RvcmFnZWhvbGVDaGFuZ2VOYW1lUmVxEhMKC3Rh",
            "cmdldEluZGV4GAEgASgFEgwKBG5hbWUYAiABKAkiKwoZU3RvcmFnZWhvbGVD",
            "aGFuZ2VOYW1lUmVzcBIOCgZyZXN1bHQYASABKAUqrgEKE0NhcmRMZXZlbFNv",
            "dXJjZVR5cGUSGwoXQ2FyZExldmVsU291cmNlVHlwZU5vbmUQABIbChdDYXJk",
            "TGV2ZWxTb3VyY2VUeXBlUGFjaxABEhwKGENhcmRMZXZlbFNvdXJjZVR5cGVC",
            "b25kcxACEiEKHUNhcmRMZXZlbFNvdXJjZVR5cGVFcXVpcEluQmFnEAMSHAoY",
            "Q2FyZExldmVsU291cmNlVHlwZUVxdWlwEARiBnByb3RvMw=="));
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Romsg.MGCommonReflection.Descriptor, global::Romsg.FieldOptionReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Romsg.CardLevelSourceType), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BondsInfo), global::Romsg.BondsInfo.Parser, new[]{ "EntryId", "CardList" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CardInfoNtf), global::Romsg.CardInfoNtf.Parser, new[]{ "BondsList", "SetUpBondsList" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CardBondsInsertReq), global::Romsg.CardBondsInsertReq.Parser, new[]{ "BondsEntry", "SlotIndex", "InsertGuid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CardBondsInsertResp), global::Romsg.CardBondsInsertResp.Parser, new[]{ "Result", "BondsDeatail" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CardBondsRemoveReq), global::Romsg.CardBondsRemoveReq.Parser, new[]{ "BondsEntry", "SlotIndex" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CardBondsRemoveResp), global::Romsg.CardBondsRemoveResp.Parser, new[]{ "Result", "BondsDeatail" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CardRevertReq), global::Romsg.CardRevertReq.Parser, new[]{ "CardGuid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CardRevertResp), global::Romsg.CardRevertResp.Parser, new[]{ "Result", "CardGuid", "EntryId", "IsBind", "BindInfo", "RevertCards", "Type" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CardBondsSetUpReq), global::Romsg.CardBondsSetUpReq.Parser, new[]{ "SetUpSlot", "BondsEntry" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CardBondsSetUpResp), global::Romsg.CardBondsSetUpResp.Parser, new[]{ "Result", "SetUpBondsList" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CardBondsSetDownReq), global::Romsg.CardBondsSetDownReq.Parser, new[]{ "SetDownSlot" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CardBondsSetDownResp), global::Romsg.CardBondsSetDownResp.Parser, new[]{ "Result", "SetUpBondsList" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CardBondsTransferReq), global::Romsg.CardBondsTransferReq.Parser, new[]{ "SrcSlot", "DestSlot" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CardBondsTransferResp), global::Romsg.CardBondsTransferResp.Parser, new[]{ "Result", "SetUpBondsList" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CardLevelUpReq), global::Romsg.CardLevelUpReq.Parser, new[]{ "SourceType", "Guid", "SlotIndex", "GridType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CardLevelUpResp), global::Romsg.CardLevelUpResp.Parser, new[]{ "Result", "SourceType", "Guid", "SlotIndex", "GridType", "NewLevel" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CardStarUpReq), global::Romsg.CardStarUpReq.Parser, new[]{ "SourceType", "Guid", "SlotIndex", "GridType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CardStarUpResp), global::Romsg.CardStarUpResp.Parser, new[]{ "Result", "SourceType", "Guid", "SlotIndex", "GridType", "NewStarNum" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CardTreasuredReq), global::Romsg.CardTreasuredReq.Parser, new[]{ "SourceType", "Guids" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CardTreasuredResp), global::Romsg.CardTreasuredResp.Parser, new[]{ "Result", "Guid", "Itemid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CardSwitchPlanReq), global::Romsg.CardSwitchPlanReq.Parser, new[]{ "TargetIndex" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CardSwitchPlanResp), global::Romsg.CardSwitchPlanResp.Parser, new[]{ "Result", "CurrentPlan" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.StorageholeChangeNameReq), global::Romsg.StorageholeChangeNameReq.Parser, new[]{ "TargetIndex", "Name" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.StorageholeChangeNameResp), global::Romsg.StorageholeChangeNameResp.Parser, new[]{ "Result" }, null, null, null, null)
          }));
    }
    #endregion

  }
  #region Enums
  /// <summary>
  /// 卡牌等级来源类型
  /// </summary>
  public enum CardLevelSourceType {
    /// <summary>
    /// Zero is the proto3 default, so a field of this type that was never set reads back as None. A
    /// number not listed here, received on the wire, is kept as the raw integer cast to the enum
    /// rather than rejected. Each OriginalName attribute keeps the schema-level value name, which
    /// the library uses instead of the shortened C# member name when formatting or parsing JSON. So
    /// Pack appears as CardLevelSourceTypePack in JSON.
    /// </summary>
    [pbr::OriginalName("CardLevelSourceTypeNone")] None = 0,
    /// <summary>
    /// 卡包
    /// </summary>
    [pbr::OriginalName("CardLevelSourceTypePack")] Pack = 1,
    /// <summary>
    /// 装配
    /// </summary>
    [pbr::OriginalName("CardLevelSourceTypeBonds")] Bonds = 2,
    /// <summary>
    /// 背包装备
    /// </summary>
    [pbr::OriginalName("CardLevelSourceTypeEquipInBag")] EquipInBag = 3,
    /// <summary>
    /// 穿戴装备
    /// </summary>
    [pbr::OriginalName("CardLevelSourceTypeEquip")] Equip = 4,
  }

  #endregion

}

#endregion Designer generated code
