/*
 * Builds the protobuf reflection descriptor for the stall messages in the Romsg namespace, once,
 * the first time the class is touched. The static constructor decodes an embedded Base64 blob into
 * bytes. It passes them to FileDescriptor.FromGeneratedCode together with the descriptors of the
 * two files this one depends on, and a table that links each generated message class to its parser
 * and the C# names of its properties. The result is kept in a private static field and returned by
 * the Descriptor property. Reading MGCommonReflection.Descriptor and
 * FieldOptionReflection.Descriptor first runs their own static initialisation, so those
 * descriptors exist before this one is built.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {
/// <summary>Holder for reflection information generated from MG_Stalls.proto</summary>
public static class MGStallsReflection {

  #region Descriptor
  /// <summary>File descriptor for MG_Stalls.proto</summary>
  public static pbr::FileDescriptor Descriptor {
    // C# runs the static constructor before any static member is used, so this getter returns the
    // built descriptor. If construction threw, every access instead throws
    // TypeInitializationException, for as long as the process runs.
    get { return descriptor; }
  }
  /// <summary>
  /// Only the static constructor below assigns this field. The public property reads it and nothing
  /// else in this class changes it.
  /// </summary>
  private static pbr::FileDescriptor descriptor;

  /// <summary>
  /// Any failure here makes the whole class unusable and surfaces as a TypeInitializationException
  /// on first access. Examples are malformed Base64, descriptor bytes that do not parse, or a type
  /// table that does not match the bytes.
  /// </summary>
  static MGStallsReflection() {
    // string.Concat joins the chunks in the order listed, and only the joined string is valid
    // Base64, so the chunks must stay in this order. Editing, reordering or dropping any chunk
    // changes the decoded bytes. Parsing then fails, or the bytes stop matching the type table
    // passed to FromGeneratedCode below.
    byte[] descriptorData = global::System.Convert.FromBase64String(
        string.Concat(
          "Cg9NR19TdGFsbHMucHJvdG8SBXJvbXNnGg9NR19Db21tb24ucHJvdG8aEUZp",
          "ZWxkT3B0aW9uLnByb3RvIpsBCg5TdGFsbHNCYXNlSW5mbxITCgtzdGFsbHNU",
          "aXRsZRgBIAEoCRIQCghTdGFsbHNJRBgCIAEoAxIPCgdTY2VuZUlEGAMgASgD",
          "Eg4KBm9wZW5UcxgEIAEoAxIUCgxzY2VuZUVudHJ5SUQYBSABKAMSFAoMc2Nl",
          "bmVMaW5lTnVtGAYgASgDEhUKDVN5c3RlbVN0YWxsSUQYByABKAMiswEKDFN0",
          "YWxsc1JlY29yZBITCgtpdGVtRW50cnlJRBgBIAEoAxIPCgdpdGVtTnVtGAIg",
          "ASgDEg8KB2J1eXRpbWUYAyABKAMSEAoIdHJhZGV0YXgYBCABKAMSEQoJZ2Fp",
          "bm1vbmV5GAUgASgDEg4KBmFyZWFpZBgGIAEoBRIPCgdidXllcmlkGAcgASgD",
          "EhEKCWJ1eWVybmFtZRgIIAEoCRITCgtjb2luRW50cnlJRBgJIAEoAyKJAQoO",
          "U3RhbGxzSXRlbUluZm8SFAoMc3RhbGxzSXRlbUlEGAEgASgDEiUKCGl0ZW1i",
          "YXNlGAIgASgLMhMucm9tc2cuSXRlbUJhc2VJbmZvEg0KBXByaWNlGAMgASgF",
          "EhEKCXByaWNldHlwZRgEIAEoBRIYChBzeXN0ZW1TdGFsbENmZ0lEGAUgASgD",
          "IvUCCgpTdGFsbHNJbmZvEicKCGJhc2VpbmZvGAEgASgLMhUucm9tc2cuU3Rh",
          "bGxzQmFzZUluZm8SJwoIaXRlbWJhc2UYAiADKAsyFS5yb21zZy5TdGFsbHNJ",
          "dGVtSW5mbxIPCgd0aW1lb3V0GAMgASgDEjkKDGFsbGdhaW5tb25leRgEIAMo",
          "CzIjLnJvbXNnLlN0YWxsc0luZm8uQWxsZ2Fpbm1vbmV5RW50cnkSGAoDcG9z",
          "GAUgASgLMgsucm9tc2cuVmVjMxIPCgdtYXhncmlkGAYgASgFEiMKBnJlY29y",
          "ZBgHIAMoCzITLnJvbXNnLlN0YWxsc1JlY29yZBIMCgRiRW5kGAggASgIEhEK",
          "CWVuZE1haWxpZBgJIAEoBRIjCgZjdXJUYXgYCiABKAsyEy5yb21zZy5Mb25n",
          "TG9uZ1BhaXIaMwoRQWxsZ2Fpbm1vbmV5RW50cnkSCwoDa2V5GAEgASgFEg0K",
          "BXZhbHVlGAIgASgDOgI4ASKjAQoURW5kU3RhbGxzTWFpbENvbnRlbnQSQwoM",
          "YWxsZ2Fpbm1vbmV5GAEgAygLMi0ucm9tc2cuRW5kU3RhbGxzTWFpbENvbnRl",
          "bnQuQWxsZ2Fpbm1vbmV5RW50cnkSEQoJZXhpc3RUaW1lGAIgASgDGjMKEUFs",
          "bGdhaW5tb25leUVudHJ5EgsKA2tleRgBIAEoBRINCgV2YWx1ZRgCIAEoAzoC",
          "OAEiFQoTUGxheWVyU3RhbGxzSW5mb1JlcSJ1ChRQbGF5ZXJTdGFsbHNJbmZv",
          "UmVzcBIXCg9jdXJyZW50U3RhbGxzSUQYASABKAMSHwoEaW5mbxgCIAEoCzIR",
          "LnJvbXNnLlN0YWxsc0luZm8SIwoGY3VyVGF4GAMgASgLMhMucm9tc2cuTG9u",
          "Z0xvbmdQYWlyIk8KFVBsYXllclN0YWxsc0NoYW5nZU50ZhIVCg1sYXN0QWxp",
          "dmVUaW1lGAEgASgDEh8KBGluZm8YAiABKAsyES5yb21zZy5TdGFsbHNJbmZv",
          "IvsBChVTdGFsbHNTeW5jVG9CdXllckluZm8SJwoIYmFzZWluZm8YASABKAsy",
          "FS5yb21zZy5TdGFsbHNCYXNlSW5mbxInCghpdGVtYmFzZRgCIAMoCzIVLnJv",
          "bXNnLlN0YWxsc0l0ZW1JbmZvEg8KB3RpbWVvdXQYAyABKAMSGAoDcG9zGAQg",
          "ASgLMgsucm9tc2cuVmVjMxIrCgphdmF0YXJpbmZvGAUgASgLMhcucm9tc2cu",
          "UGxheWVyQXZhdGFySW5mbxIUCgxzY2VuZUVudHJ5SUQYBiABKAMSFAoMc2Nl",
          "bmVMaW5lTnVtGAcgASgFEgwKBGJFbmQYCCABKAgieQoiUGxheWVyU3RhbGxz",
          "U3luY0J1eWVyU3RhbGxzSW5mb1JlcRIQCghTdGFsbHNJRBgBIAEoAxIVCg1T",
          "eXN0ZW1TdGFsbElEGAMgASgDEhQKDHNjZW5lRW50cnlJRBgEIAEoAxIUCgxz",
          "Y2VuZUxpbmVOdW0YBSABKAUiYQojUGxheWVyU3RhbGxzU3luY0J1eWVyU3Rh",
          "bGxzSW5mb1Jlc3ASDgoGcmVzdWx0GAEgASgFEioKBGluZm8YAiABKAsyHC5y",
          "b21zZy5TdGFsbHNTeW5jVG9CdXllckluZm8iIQofUGxheWVyU3RhbGxzQnV5",
          "ZXJMZWF2ZVN0YWxsc1JlcSJaCh9TZXJ2ZXJTdGFsbHNCdXllckxlYXZlU3Rh",
          "bGxzUmVxEhAKCFN0YWxsc0lEGAEgASgDEg4KBlJvbGVJRBgCIAEoAxIVCg1T",
          "eXN0ZW1TdGFsbElEGAMgASgDIlAKIlBsYXllclN0YWxsc1N5bmNCdXllclN0",
          "YWxsc0luZm9OdGYSKgoEaW5mbxgBIAEoCzIcLnJvbXNnLlN0YWxsc1N5bmNU",
          "b0J1eWVySW5mbyKvAQoSREJQbGF5ZXJTdGFsbHNJbmZvEh4KFXJvM0RlZmlu",
          "ZV9TYXZlVmVyc2lvbhiPTiABKAMSGQoQcm8zRGVmaW5lX0RiVGVybRiQTiAB",
          "KAMSFQoNbGFzdEFsaXZlVGltZRgBIAEoAxIfCgRpbmZvGAIgASgLMhEucm9t",
          "c2cuU3RhbGxzSW5mbxImCgl3ZWVrTW9uZXkYCiABKAsyEy5yb21zZy5Mb25n",
          "TG9uZ1BhaXIiUwoUUGxheWVyU3RhcnRTdGFsbHNSZXESEwoLc3RhbGxzVGl0",
          "bGUYASABKAkSJgoIaXRlbWJhc2UYAiADKAsyFC5yb21zZy5TdGFsbHNQdXRJ",
          "dGVtIkcKFFBsYXllclN0YXJ0U3RhbGxzUnNwEg4KBnJlc3VsdBgBIAEoBRIf",
          "CgRpbmZvGAIgASgLMhEucm9tc2cuU3RhbGxzSW5mbyJSCg1TdGFsbHNQdXRJ",
          "dGVtEg4KBml0ZW1pZBgBIAEoAxIPCgdpdGVtbnVtGAIgASgDEg0KBXByaWNl",
          "GAMgASgFEhEKCXByaWNldHlwZRgEIAEoBSI/ChZQbGF5ZXJTdGFsbHNQdXRJ",
          "dGVtUmVxEiUKB3B1dEl0ZW0YASABKAsyFC5yb21zZy5TdGFsbHNQdXRJdGVt",
          "IlEKFlBsYXllclN0YWxsc1B1dEl0ZW1Sc3ASDgoGcmVzdWx0GAEgASgFEicK",
          "CGJhc2VpbmZvGAIgASgLMhUucm9tc2cuU3RhbGxzSXRlbUluZm8iLQoWUGxh",
          "eWVyU3RhbGxzVG9wSXRlbVJlcRITCgtzdGFsbEl0ZW1JRBgBIAEoAyJJChZQ",
          "bGF5ZXJTdGFsbHNUb3BJdGVtUnNwEg4KBnJlc3VsdBgBIAEoBRIfCgRpbmZv",
          "GAIgASgLMhEucm9tc2cuU3RhbGxzSW5mbyIxChlQbGF5ZXJTdGFsbHNSZW1v",
          "dmVJdGVtUmVxEhQKDHN0YWxsc0l0ZW1JRBgBIAEoAyIrChlQbGF5ZXJTdGFs",
          "bHNSZW1vdmVJdGVtUnNwEg4KBnJlc3VsdBgBIAEoBSJgCh5QbGF5ZXJTdGFs",
          "bHNVcGRhdGVJdGVtUHJpY2VSZXESFAoMc3RhbGxzSXRlbUlEGAEgASgDEgwK",
          "BGJBZGQYAiABKAgSCwoDbnVtGAMgASgFEg0KBXByaWNlGAQgASgFIjQKIlBs",
          "YXllclN0YWxsc1VwZGF0ZUl0ZW1QcmljZUl0ZW1Sc3ASDgoGcmVzdWx0GAEg",
          "ASgFInMKFlBsYXllclN0YWxsc0J1eUl0ZW1SZXESEAoIc3RhbGxzSUQYASAB",
          "KAMSFAoMc3RhbGxzSXRlbUlEGAIgASgDEgsKA251bRgDIAEoBRINCgVwcmlj",
          "ZRgEIAEoBRIVCg1TeXN0ZW1TdGFsbElEGAUgASgDIikKF1BsYXllclN0YWxs",
          "c0J1eUl0ZW1SZXNwEg4KBnJlc3VsdBgBIAEoBSIwChlQbGF5ZXJVcGRhdGVT",
          "dGFsbHNOYW1lUmVxEhMKC3N0YWxsc1RpdGxlGAEgASgJIkEKGlBsYXllclVw",
          "ZGF0ZVN0YWxsc05hbWVSZXNwEg4KBnJlc3VsdBgBIAEoBRITCgtzdGFsbHNU",
          "aXRsZRgCIAEoCSJCChlTZXJ2ZXJVcGRhdGVTdGFsbHNOYW1lUmVxEhAKCHN0",
          "YWxsc0lEGAEgASgDEhMKC3N0YWxsc1RpdGxlGAIgASgJIlMKGlNlcnZlclVw",
          "ZGF0ZVN0YWxsc05hbWVSZXNwEg4KBnJlc3VsdBgBIAEoBRIQCghzdGFsbHNJ",
          "RBgCIAEoAxITCgtzdGFsbHNUaXRsZRgDIAEoCSIUChJQbGF5ZXJTdGFsbHNF",
          "bmRSZXEiJQoTUGxheWVyU3RhbGxzRW5kUmVzcBIOCgZyZXN1bHQYASABKAUi",
          "bAoaU3RhbGxzU3luY1BsYXllckF2YXRhckluZm8SEAoIc3RhbGxzSUQYASAB",
          "KAMSDwoHc2NlbmVJRBgCIAEoAxIrCgphdmF0YXJpbmZvGAMgASgLMhcucm9t",
          "c2cuUGxheWVyQXZhdGFySW5mbyImChJTZXJ2ZXJTdGFsbHNFbmRSZXESEAoI",
          "c3RhbGxzSUQYASABKAMiJQoTU2VydmVyU3RhbGxzRW5kUmVzcBIOCgZyZXN1",
          "bHQYASABKAUiMwoQRW5kU3RhbGxzSW5mb050ZhIfCgRpbmZvGAEgASgLMhEu",
          "cm9tc2cuU3RhbGxzSW5mbyIvCh1QbGF5ZXJTdGFsbHNRdWVyeUl0ZW1Qcmlj",
          "ZVJlcRIOCgZpdGVtSUQYASADKAMiOAoOU3RhbGxJdGVtUHJpY2USEgoKbWlu",
          "UGVyY2VudBgBIAEoBRISCgptYXhQZXJjZW50GAIgASgFIsIBCh5QbGF5ZXJT",
          "dGFsbHNRdWVyeUl0ZW1QcmljZVJlc3ASDgoGcmVzdWx0GAEgASgFEkcKCWl0",
          "ZW1QcmljZRgCIAMoCzI0LnJvbXNnLlBsYXllclN0YWxsc1F1ZXJ5SXRlbVBy",
          "aWNlUmVzcC5JdGVtUHJpY2VFbnRyeRpHCg5JdGVtUHJpY2VFbnRyeRILCgNr",
          "ZXkYASABKAMSJAoFdmFsdWUYAiABKAsyFS5yb21zZy5TdGFsbEl0ZW1Qcmlj",
          "ZToCOAEiLgoZUGxheWVyU3RhbGxzU2hhcmVDaGVja1JlcRIRCglzaGFyZURh",
          "dGEYASABKAkiLAoaUGxheWVyU3RhbGxzU2hhcmVDaGVja1Jlc3ASDgoGcmVz",
          "dWx0GAEgASgFYgZwcm90bzM="));
    // The dependency array lists the descriptors of the imported files. The GeneratedClrTypeInfo
    // entries are matched to the message types in the decoded bytes by position. Each
    // property-name array is matched to that message's fields in declared order, not by field
    // number. For example, DBPlayerStallsInfo lists Ro3DefineSaveVersion (9999) and
    // Ro3DefineDbTerm (10000) before LastAliveTime (1). PlayerStallsSyncBuyerStallsInfoReq has
    // four names for field numbers 1, 3, 4 and 5. The three empty request messages pass null
    // names. StallsInfo, EndStallsMailContent and PlayerStallsQueryItemPriceResp each carry one
    // null nested entry, which stands for their map-entry type and has no generated class.
    descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
        new pbr::FileDescriptor[] { global::Romsg.MGCommonReflection.Descriptor, global::Romsg.FieldOptionReflection.Descriptor, },
        new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.StallsBaseInfo), global::Romsg.StallsBaseInfo.Parser, new[]{ "StallsTitle", "StallsID", "SceneID", "OpenTs", "SceneEntryID", "SceneLineNum", "SystemStallID" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.StallsRecord), global::Romsg.StallsRecord.Parser, new[]{ "ItemEntryID", "ItemNum", "Buytime", "Tradetax", "Gainmoney", "Areaid", "Buyerid", "Buyername", "CoinEntryID" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.StallsItemInfo), global::Romsg.StallsItemInfo.Parser, new[]{ "StallsItemID", "Itembase", "Price", "Pricetype", "SystemStallCfgID" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.StallsInfo), global::Romsg.StallsInfo.Parser, new[]{ "Baseinfo", "Itembase", "Timeout", "Allgainmoney", "Pos", "Maxgrid", "Record", "BEnd", "EndMailid", "CurTax" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.EndStallsMailContent), global::Romsg.EndStallsMailContent.Parser, new[]{ "Allgainmoney", "ExistTime" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PlayerStallsInfoReq), global::Romsg.PlayerStallsInfoReq.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PlayerStallsInfoResp), global::Romsg.PlayerStallsInfoResp.Parser, new[]{ "CurrentStallsID", "Info", "CurTax" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PlayerStallsChangeNtf), global::Romsg.PlayerStallsChangeNtf.Parser, new[]{ "LastAliveTime", "Info" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.StallsSyncToBuyerInfo), global::Romsg.StallsSyncToBuyerInfo.Parser, new[]{ "Baseinfo", "Itembase", "Timeout", "Pos", "Avatarinfo", "SceneEntryID", "SceneLineNum", "BEnd" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PlayerStallsSyncBuyerStallsInfoReq), global::Romsg.PlayerStallsSyncBuyerStallsInfoReq.Parser, new[]{ "StallsID", "SystemStallID", "SceneEntryID", "SceneLineNum" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PlayerStallsSyncBuyerStallsInfoResp), global::Romsg.PlayerStallsSyncBuyerStallsInfoResp.Parser, new[]{ "Result", "Info" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PlayerStallsBuyerLeaveStallsReq), global::Romsg.PlayerStallsBuyerLeaveStallsReq.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ServerStallsBuyerLeaveStallsReq), global::Romsg.ServerStallsBuyerLeaveStallsReq.Parser, new[]{ "StallsID", "RoleID", "SystemStallID" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PlayerStallsSyncBuyerStallsInfoNtf), global::Romsg.PlayerStallsSyncBuyerStallsInfoNtf.Parser, new[]{ "Info" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBPlayerStallsInfo), global::Romsg.DBPlayerStallsInfo.Parser, new[]{ "Ro3DefineSaveVersion", "Ro3DefineDbTerm", "LastAliveTime", "Info", "WeekMoney" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PlayerStartStallsReq), global::Romsg.PlayerStartStallsReq.Parser, new[]{ "StallsTitle", "Itembase" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PlayerStartStallsRsp), global::Romsg.PlayerStartStallsRsp.Parser, new[]{ "Result", "Info" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.StallsPutItem), global::Romsg.StallsPutItem.Parser, new[]{ "Itemid", "Itemnum", "Price", "Pricetype" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PlayerStallsPutItemReq), global::Romsg.PlayerStallsPutItemReq.Parser, new[]{ "PutItem" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PlayerStallsPutItemRsp), global::Romsg.PlayerStallsPutItemRsp.Parser, new[]{ "Result", "Baseinfo" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PlayerStallsTopItemReq), global::Romsg.PlayerStallsTopItemReq.Parser, new[]{ "StallItemID" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PlayerStallsTopItemRsp), global::Romsg.PlayerStallsTopItemRsp.Parser, new[]{ "Result", "Info" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PlayerStallsRemoveItemReq), global::Romsg.PlayerStallsRemoveItemReq.Parser, new[]{ "StallsItemID" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PlayerStallsRemoveItemRsp), global::Romsg.PlayerStallsRemoveItemRsp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PlayerStallsUpdateItemPriceReq), global::Romsg.PlayerStallsUpdateItemPriceReq.Parser, new[]{ "StallsItemID", "BAdd", "Num", "Price" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PlayerStallsUpdateItemPriceItemRsp), global::Romsg.PlayerStallsUpdateItemPriceItemRsp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PlayerStallsBuyItemReq), global::Romsg.PlayerStallsBuyItemReq.Parser, new[]{ "StallsID", "StallsItemID", "Num", "Price", "SystemStallID" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PlayerStallsBuyItemResp), global::Romsg.PlayerStallsBuyItemResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PlayerUpdateStallsNameReq), global::Romsg.PlayerUpdateStallsNameReq.Parser, new[]{ "StallsTitle" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PlayerUpdateStallsNameResp), global::Romsg.PlayerUpdateStallsNameResp.Parser, new[]{ "Result", "StallsTitle" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ServerUpdateStallsNameReq), global::Romsg.ServerUpdateStallsNameReq.Parser, new[]{ "StallsID", "StallsTitle" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ServerUpdateStallsNameResp), global::Romsg.ServerUpdateStallsNameResp.Parser, new[]{ "Result", "StallsID", "StallsTitle" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PlayerStallsEndReq), global::Romsg.PlayerStallsEndReq.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PlayerStallsEndResp), global::Romsg.PlayerStallsEndResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.StallsSyncPlayerAvatarInfo), global::Romsg.StallsSyncPlayerAvatarInfo.Parser, new[]{ "StallsID", "SceneID", "Avatarinfo" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ServerStallsEndReq), global::Romsg.ServerStallsEndReq.Parser, new[]{ "StallsID" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ServerStallsEndResp), global::Romsg.ServerStallsEndResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.EndStallsInfoNtf), global::Romsg.EndStallsInfoNtf.Parser, new[]{ "Info" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PlayerStallsQueryItemPriceReq), global::Romsg.PlayerStallsQueryItemPriceReq.Parser, new[]{ "ItemID" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.StallItemPrice), global::Romsg.StallItemPrice.Parser, new[]{ "MinPercent", "MaxPercent" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PlayerStallsQueryItemPriceResp), global::Romsg.PlayerStallsQueryItemPriceResp.Parser, new[]{ "Result", "ItemPrice" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PlayerStallsShareCheckReq), global::Romsg.PlayerStallsShareCheckReq.Parser, new[]{ "ShareData" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PlayerStallsShareCheckResp), global::Romsg.PlayerStallsShareCheckResp.Parser, new[]{ "Result" }, null, null, null, null)
          }));
  }
  #endregion

}
}
#endregion Designer generated code
