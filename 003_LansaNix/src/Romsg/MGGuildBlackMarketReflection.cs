#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  /// <summary>Holder for reflection information generated from MG_GuildBlackMarket.proto</summary>
  public static class MGGuildBlackMarketReflection {

    #region Descriptor
    /// <summary>
    /// Holds the single FileDescriptor built by the static constructor. The CLR runs that
    /// constructor before any static member of this class is first used, so readers never see the
    /// field unset. If the constructor throws, every later access fails with
    /// TypeInitializationException rather than returning null.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// This is the entry point for descriptor lookups on these messages. Each call returns the same
    /// cached instance, so callers may compare descriptors by reference and need not cache them.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      // Plain read of the cached field, with no locking needed because type initialization already
      // finished before this getter can run.
      get { return descriptor; }
    }
    /// <summary>
    /// Runs at most once per application domain, and the runtime makes that run thread-safe.
    /// Reading FieldOptionReflection.Descriptor inside it forces that class to initialize first, so
    /// dependency descriptors exist before this one is built.
    /// </summary>
    static MGGuildBlackMarketReflection() {
      // The serialized descriptor is stored as a base64 string split into short literals and
      // joined with string.Concat before decoding. The bytes must stay byte-exact. A stray
      // character makes FromBase64String throw FormatException, and altered content makes
      // descriptor parsing fail; either way the class cannot initialize.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChlNR19HdWlsZEJsYWNrTWFya2V0LnByb3RvEgVyb21zZxoRRmllbGRPcHRp",
            "b24ucHJvdG8imwEKEEJsYWNrTWFya2V0U3RhY2sSFQoNc3RhbGxVbmlxdWVJ",
            "ZBgBIAEoCRIRCgl1bml0UHJpY2UYAyABKAMSEgoKdG90YWxDb3VudBgEIAEo",
            "AxITCgtyZW1haW5Db3VudBgFIAEoAxIeChZkaXNwbGF5QXZhaWxhYmxlVGlt",
            "ZU1zGAYgASgDEhQKDGV4cGlyZVRpbWVNcxgHIAEoAyKtAQoWQmxhY2tNYXJr",
            "ZXRUcmFkZVJlY29yZBIPCgdvcmRlcklkGAEgASgJEhIKCnJlY29yZFR5cGUY",
            "AiABKAUSEQoJdW5pdFByaWNlGAMgASgDEg0KBWNvdW50GAQgASgDEgsKA2Zl",
            "ZRgFIAEoAxIaChJjb3VudGVycGFydEd1aWxkSWQYBiABKAMSEwoLdHJhZGVU",
            "aW1lTXMYByABKAMSDgoGaXNSZWFkGAggASgIIj0KF0JsYWNrTWFya2V0UHJp",
            "Y2VIaXN0b3J5EhAKCGF2Z1ByaWNlGAEgASgDEhAKCGRhdGVIb3VyGAIgASgF",
            "IqYBChRCbGFja01hcmtldEd1aWxkRGF0YRInCgZzdGFja3MYASADKAsyFy5y",
            "b21zZy5CbGFja01hcmtldFN0YWNrEjIKC3NlbGxSZWNvcmRzGAIgAygLMh0u",
            "cm9tc2cuQmxhY2tNYXJrZXRUcmFkZVJlY29yZBIxCgpidXlSZWNvcmRzGAMg",
            "AygLMh0ucm9tc2cuQmxhY2tNYXJrZXRUcmFkZVJlY29yZCKqAQoVQmxhY2tN",
            "YXJrZXRHbG9iYWxEYXRhEhcKD3JvbGxpbmdBdmdQcmljZRgBIAEoAxIWCg5y",
            "ZWNlbnRBdmdQcmljZRgCIAEoAxIUCgxzYW1wbGVQcmljZXMYAyADKAMSNAoM",
            "cHJpY2VIaXN0b3J5GAQgAygLMh4ucm9tc2cuQmxhY2tNYXJrZXRQcmljZUhp",
            "c3RvcnkSFAoMc2FtcGxlQ291bnRzGAUgAygDIhgKFkdldEJsYWNrTWFya2V0",
            "Qm9vdGhSZXEipwEKFkdldEJsYWNrTWFya2V0Qm9vdGhSc3ASDgoGcmVzdWx0",
            "GAEgASgFEisKBmJvb3RocxgCIAMoCzIbLnJvbXNnLkJsYWNrTWFya2V0Qm9v",
            "dGhJbmZvEhYKDnJlY2VudEF2Z1ByaWNlGAMgASgDEjgKDHByaWNlSGlzdG9y",
            "eRgEIAMoCzIiLnJvbXNnLkJsYWNrTWFya2V0UHJpY2VIaXN0b3J5SW5mbyKf",
            "AQoUQmxhY2tNYXJrZXRCb290aEluZm8SFQoNc3RhbGxVbmlxdWVJZBgBIAEo",
            "CRIRCgl1bml0UHJpY2UYAiABKAMSEgoKdG90YWxDb3VudBgDIAEoAxITCgty",
            "ZW1haW5Db3VudBgEIAEoAxIUCgxleHBpcmVUaW1lTXMYBSABKAMSHgoWZGlz",
            "cGxheUF2YWlsYWJsZVRpbWVNcxgGIAEoAyJBChtCbGFja01hcmtldFByaWNl",
            "SGlzdG9yeUluZm8SEAoIYXZnUHJpY2UYASABKAMSEAoIZGF0ZUhvdXIYAiAB",
            "KAUiOAoUTGlzdE9uQmxhY2tNYXJrZXRSZXESEQoJdW5pdFByaWNlGAEgASgD",
            "Eg0KBWNvdW50GAIgASgDIiYKFExpc3RPbkJsYWNrTWFya2V0UnNwEg4KBnJl",
            "c3VsdBgBIAEoBSJCChhVbmxpc3RGcm9tQmxhY2tNYXJrZXRSZXESFQoNc3Rh",
            "bGxVbmlxdWVJZBgBIAEoCRIPCgdjb25maXJtGAIgASgIIioKGFVubGlzdEZy",
            "b21CbGFja01hcmtldFJzcBIOCgZyZXN1bHQYASABKAUiGAoWR2V0QmxhY2tN",
            "YXJrZXRJdGVtc1JlcSKlAQoWR2V0QmxhY2tNYXJrZXRJdGVtc1JzcBIOCgZy",
            "ZXN1bHQYASABKAUSKQoFaXRlbXMYAiADKAsyGi5yb21zZy5CbGFja01hcmtl",
            "dEJpZ1N0YWNrEhYKDnJlY2VudEF2Z1ByaWNlGAMgASgDEjgKDHByaWNlSGlz",
            "dG9yeRgEIAMoCzIiLnJvbXNnLkJsYWNrTWFya2V0UHJpY2VIaXN0b3J5SW5m",
            "byJCChNCbGFja01hcmtldEJpZ1N0YWNrEhEKCXVuaXRQcmljZRgBIAEoAxIY",
            "ChB0b3RhbFJlbWFpbkNvdW50GAIgASgDIk0KFUJ1eUJsYWNrTWFya2V0SXRl",
            "bVJlcRIRCgl1bml0UHJpY2UYASABKAMSEAoIYnV5Q291bnQYAiABKAMSDwoH",
            "Y29uZmlybRgDIAEoCCInChVCdXlCbGFja01hcmtldEl0ZW1Sc3ASDgoGcmVz",
            "dWx0GAEgASgFIh4KHEdldEJsYWNrTWFya2V0U2VsbFJlY29yZHNSZXEiYQoc",
            "R2V0QmxhY2tNYXJrZXRTZWxsUmVjb3Jkc1JzcBIOCgZyZXN1bHQYASABKAUS",
            "MQoHcmVjb3JkcxgCIAMoCzIgLnJvbXNnLkJsYWNrTWFya2V0U2VsbFJlY29y",
            "ZEluZm8inAEKGUJsYWNrTWFya2V0U2VsbFJlY29yZEluZm8SDwoHb3JkZXJJ",
            "ZBgBIAEoCRIRCgl1bml0UHJpY2UYAiABKAMSDQoFY291bnQYAyABKAMSCwoD",
            "ZmVlGAQgASgDEhoKEmNvdW50ZXJwYXJ0R3VpbGRJZBgFIAEoAxITCgt0cmFk",
            "ZVRpbWVNcxgGIAEoAxIOCgZpc1JlYWQYByABKAgiHQobR2V0QmxhY2tNYXJr",
            "ZXRCdXlSZWNvcmRzUmVxIl8KG0dldEJsYWNrTWFya2V0QnV5UmVjb3Jkc1Jz",
            "cBIOCgZyZXN1bHQYASABKAUSMAoHcmVjb3JkcxgCIAMoCzIfLnJvbXNnLkJs",
            "YWNrTWFya2V0QnV5UmVjb3JkSW5mbyJiChhCbGFja01hcmtldEJ1eVJlY29y",
            "ZEluZm8SDwoHb3JkZXJJZBgBIAEoCRIRCgl1bml0UHJpY2UYAiABKAMSDQoF",
            "Y291bnQYAyABKAMSEwoLdHJhZGVUaW1lTXMYBCABKAMiZQoZVXBkYXRlQmxh",
            "Y2tNYXJrZXRCb290aFJlcRIVCg1zdGFsbFVuaXF1ZUlkGAEgASgJEhEKCXVu",
            "aXRQcmljZRgCIAEoAxINCgVjb3VudBgDIAEoAxIPCgdjb25maXJtGAQgASgI",
            "IisKGVVwZGF0ZUJsYWNrTWFya2V0Qm9vdGhSc3ASDgoGcmVzdWx0GAEgASgF",
            "IhoKGEJsYWNrTWFya2V0U2VsbFJlY29yZE50ZmIGcHJvdG8z"));
      // FromGeneratedCode takes the descriptor bytes, then the dependency descriptors, which must
      // line up with the imports recorded in those bytes. Here that is one entry, the FieldOption
      // descriptor. Last comes a type-info tree whose top level passes null, null, meaning no
      // file-level enums or extensions. Each inner entry pairs a message type with its static
      // Parser and a property-name array, whose names must follow that message's field order. For
      // example, the BlackMarketStack entry maps StallUniqueId through ExpireTimeMs onto its six
      // fields in sequence. The remaining nulls mean no oneofs, nested enums, extensions or nested
      // messages. Entries such as GetBlackMarketBoothReq or BlackMarketSellRecordNtf pass null
      // names because those messages carry no fields. The order of entries must match the order of
      // messages in the descriptor, so a message added or moved in one place must be added or
      // moved in the other.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Romsg.FieldOptionReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BlackMarketStack), global::Romsg.BlackMarketStack.Parser, new[]{ "StallUniqueId", "UnitPrice", "TotalCount", "RemainCount", "DisplayAvailableTimeMs", "ExpireTimeMs" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BlackMarketTradeRecord), global::Romsg.BlackMarketTradeRecord.Parser, new[]{ "OrderId", "RecordType", "UnitPrice", "Count", "Fee", "CounterpartGuildId", "TradeTimeMs", "IsRead" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BlackMarketPriceHistory), global::Romsg.BlackMarketPriceHistory.Parser, new[]{ "AvgPrice", "DateHour" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BlackMarketGuildData), global::Romsg.BlackMarketGuildData.Parser, new[]{ "Stacks", "SellRecords", "BuyRecords" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BlackMarketGlobalData), global::Romsg.BlackMarketGlobalData.Parser, new[]{ "RollingAvgPrice", "RecentAvgPrice", "SamplePrices", "PriceHistory", "SampleCounts" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GetBlackMarketBoothReq), global::Romsg.GetBlackMarketBoothReq.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GetBlackMarketBoothRsp), global::Romsg.GetBlackMarketBoothRsp.Parser, new[]{ "Result", "Booths", "RecentAvgPrice", "PriceHistory" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BlackMarketBoothInfo), global::Romsg.BlackMarketBoothInfo.Parser, new[]{ "StallUniqueId", "UnitPrice", "TotalCount", "RemainCount", "ExpireTimeMs", "DisplayAvailableTimeMs" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BlackMarketPriceHistoryInfo), global::Romsg.BlackMarketPriceHistoryInfo.Parser, new[]{ "AvgPrice", "DateHour" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ListOnBlackMarketReq), global::Romsg.ListOnBlackMarketReq.Parser, new[]{ "UnitPrice", "Count" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ListOnBlackMarketRsp), global::Romsg.ListOnBlackMarketRsp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.UnlistFromBlackMarketReq), global::Romsg.UnlistFromBlackMarketReq.Parser, new[]{ "StallUniqueId", "Confirm" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.UnlistFromBlackMarketRsp), global::Romsg.UnlistFromBlackMarketRsp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GetBlackMarketItemsReq), global::Romsg.GetBlackMarketItemsReq.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GetBlackMarketItemsRsp), global::Romsg.GetBlackMarketItemsRsp.Parser, new[]{ "Result", "Items", "RecentAvgPrice", "PriceHistory" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BlackMarketBigStack), global::Romsg.BlackMarketBigStack.Parser, new[]{ "UnitPrice", "TotalRemainCount" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BuyBlackMarketItemReq), global::Romsg.BuyBlackMarketItemReq.Parser, new[]{ "UnitPrice", "BuyCount", "Confirm" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BuyBlackMarketItemRsp), global::Romsg.BuyBlackMarketItemRsp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GetBlackMarketSellRecordsReq), global::Romsg.GetBlackMarketSellRecordsReq.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GetBlackMarketSellRecordsRsp), global::Romsg.GetBlackMarketSellRecordsRsp.Parser, new[]{ "Result", "Records" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BlackMarketSellRecordInfo), global::Romsg.BlackMarketSellRecordInfo.Parser, new[]{ "OrderId", "UnitPrice", "Count", "Fee", "CounterpartGuildId", "TradeTimeMs", "IsRead" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GetBlackMarketBuyRecordsReq), global::Romsg.GetBlackMarketBuyRecordsReq.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GetBlackMarketBuyRecordsRsp), global::Romsg.GetBlackMarketBuyRecordsRsp.Parser, new[]{ "Result", "Records" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BlackMarketBuyRecordInfo), global::Romsg.BlackMarketBuyRecordInfo.Parser, new[]{ "OrderId", "UnitPrice", "Count", "TradeTimeMs" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.UpdateBlackMarketBoothReq), global::Romsg.UpdateBlackMarketBoothReq.Parser, new[]{ "StallUniqueId", "UnitPrice", "Count", "Confirm" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.UpdateBlackMarketBoothRsp), global::Romsg.UpdateBlackMarketBoothRsp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BlackMarketSellRecordNtf), global::Romsg.BlackMarketSellRecordNtf.Parser, null, null, null, null, null)
          }));
    }
    #endregion
  }
}
#endregion Designer generated code
