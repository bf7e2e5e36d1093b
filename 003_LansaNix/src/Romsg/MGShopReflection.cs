/*
 * Builds the protobuf reflection descriptor for the MG_Shop.proto messages and exposes it through
 * the Descriptor property. These messages cover buying commodities, marking commodities as
 * collected, listing a dungeon shop, sending and picking up presents, batch buying and
 * shopping-cart edits. The static constructor turns the embedded base64 text into bytes. It passes
 * those bytes, together with the descriptors of the two files this one depends on and a table of
 * CLR types, to FileDescriptor.FromGeneratedCode. That call links each message and enum in the
 * bytes to its C# class, parser and property names. Reading Descriptor for the first time is what
 * starts this work, and it happens only once.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  /// <summary>Holder for reflection information generated from MG_Shop.proto</summary>
  public static class MGShopReflection {

    #region Descriptor
    /// <summary>File descriptor for MG_Shop.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The runtime runs the static constructor before this getter is first used, so callers get
      // the finished descriptor without any explicit setup call. If building it throws, every
      // access here throws a TypeInitializationException instead.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned once, in the static constructor, and only read afterwards through Descriptor;
    /// nothing else writes it.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs at most once per application domain, and other threads that touch the class wait until
    /// it completes. Any failure inside it leaves the whole class unusable for the life of that
    /// domain.
    /// </summary>
    static MGShopReflection() {
      // The chunks are joined into one string before decoding, because only the full text is valid
      // base64; a single chunk on its own may not decode. The result is the serialized file
      // descriptor that FromGeneratedCode parses. If the text were not valid base64,
      // Convert.FromBase64String would throw a FormatException and the type initializer would
      // fail.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Cg1NR19TaG9wLnByb3RvEgVyb21zZxoVTUdfUHVibGljU2VydmVyLnByb3Rv",
            "GhFGaWVsZE9wdGlvbi5wcm90byJTCg9CdXlDb21tb2RpdHlSZXESEwoLY29t",
            "bW9kaXR5SWQYASABKAUSDQoFY291bnQYAiABKAUSDQoFcHJpY2UYAyABKAUS",
            "DQoFbnBjSWQYBCABKAMiZwoQQnV5Q29tbW9kaXR5UmVzcBIOCgZyZXN1bHQY",
            "ASABKAUSEwoLY29tbW9kaXR5SWQYAiABKAUSDQoFY291bnQYAyABKAUSDQoF",
            "cHJpY2UYBCABKAUSEAoIYnV5VGltZXMYBSABKAUiZAoTQ29tbW9kaXR5Q29s",
            "bGVjdFJlcRITCgtjb21tb2RpdHlJZBgBIAEoBRINCgVucGNJZBgCIAEoAxIp",
            "CgZvcFR5cGUYAyABKA4yGS5yb21zZy5Db2xsZWN0T3BlcmF0ZVR5cGUidQoU",
            "Q29tbW9kaXR5Q29sbGVjdFJlc3ASDgoGcmVzdWx0GAEgASgFEhMKC2NvbW1v",
            "ZGl0eUlkGAIgASgFEg0KBW5wY0lkGAMgASgDEikKBm9wVHlwZRgEIAEoDjIZ",
            "LnJvbXNnLkNvbGxlY3RPcGVyYXRlVHlwZSI0ChFHZXREdW5nZW9uU2hvcFJl",
            "cRIPCgducGNHdWlkGAEgASgDEg4KBnNob3BJZBgCIAEoAyKsAQoSR2V0RHVu",
            "Z2VvblNob3BSZXNwEkMKDWNvbW1vZGl0eUluZm8YASADKAsyLC5yb21zZy5H",
            "ZXREdW5nZW9uU2hvcFJlc3AuQ29tbW9kaXR5SW5mb0VudHJ5GlEKEkNvbW1v",
            "ZGl0eUluZm9FbnRyeRILCgNrZXkYASABKAMSKgoFdmFsdWUYAiABKAsyGy5y",
            "b21zZy5EdW5nZW9uQ29tbW9kaXR5SW5mbzoCOAEiVQoURHVuZ2VvbkNvbW1v",
            "ZGl0eUluZm8SEwoLY29tbW9kaXR5SWQYASABKAMSEwoLcmVtYWluQ291bnQY",
            "AiABKAMSEwoLY2FuQnV5Q291bnQYAyABKAMiZAoTQ29tbW9kaXR5UHJlc2Vu",
            "dFJlcRIQCgh0YXJnZXRJZBgBIAEoAxImCgZidXlSZXEYAiABKAsyFi5yb21z",
            "Zy5CdXlDb21tb2RpdHlSZXESEwoLZ2lmdENvbnRlbnQYAyABKAkicwoUQ29t",
            "bW9kaXR5UHJlc2VudFJlc3ASDgoGcmVzdWx0GAEgASgFEg8KB29yZGVySWQY",
            "AiABKAMSEwoLY29tbW9kaXR5SWQYAyABKAUSEAoIdGFyZ2V0SWQYBCABKAMS",
            "EwoLZ2lmdENvbnRlbnQYBSABKAkiLAoTQ29tbW9kaXR5R2V0SW5mb1JlcRIV",
            "Cg1jb21tb2RpdHlUeXBlGAEgASgFIqoBChRDb21tb2RpdHlHZXRJbmZvUmVz",
            "cBJHCg5jb21tb2RpdHlJbmZvcxgBIAMoCzIvLnJvbXNnLkNvbW1vZGl0eUdl",
            "dEluZm9SZXNwLkNvbW1vZGl0eUluZm9zRW50cnkaSQoTQ29tbW9kaXR5SW5m",
            "b3NFbnRyeRILCgNrZXkYASABKAUSIQoFdmFsdWUYAiABKAsyEi5yb21zZy5D",
            "b21taXR5SW5mbzoCOAEiMQoLQ29tbWl0eUluZm8SEQoJYmVnaW5UaW1lGAEg",
            "ASgDEg8KB2VuZFRpbWUYAiABKAMiogEKEENvbW1vZGl0eVBpY2tSZXESDwoH",
            "b3JkZXJJZBgBIAEoAxJFCg9VbkxvY2tBcHByYW5jZXMYAiADKAsyLC5yb21z",
            "Zy5Db21tb2RpdHlQaWNrUmVxLlVuTG9ja0FwcHJhbmNlc0VudHJ5GjYKFFVu",
            "TG9ja0FwcHJhbmNlc0VudHJ5EgsKA2tleRgBIAEoAxINCgV2YWx1ZRgCIAEo",
            "AzoCOAEiIwoRQ29tbW9kaXR5UGlja1Jlc3ASDgoGcmVzdWx0GAEgASgFIrQB",
            "ChZQcmVzZW50T3JkZXJDbGllbnRJbmZvEg8KB29yZGVySWQYASABKAMSEAoI",
            "c2VuZGVySWQYAiABKAMSEgoKc2VuZGVyTmFtZRgDIAEoCRISCgphcHByYW5j",
            "ZUlkGAQgASgDEhcKD2FwcHJhbmNlQXdhcmRJZBgFIAEoAxISCgpjcmVhdGVU",
            "aW1lGAYgASgDEg0KBXN0YXRlGAcgASgFEhMKC2dpZnRDb250ZW50GAggASgJ",
            "IkgKF0NvbW1vZGl0eVByZXNlbnRMaXN0TnRmEi0KBm9yZGVycxgBIAMoCzId",
            "LnJvbXNnLlByZXNlbnRPcmRlckNsaWVudEluZm8i2wEKDFNlbnRHaWZ0SW5m",
            "bxIPCgdvcmRlcklkGAEgASgDEhMKC3JlY2lwaWVudElkGAIgASgDEhUKDXJl",
            "Y2lwaWVudE5hbWUYAyABKAkSEgoKYXBwcmFuY2VJZBgEIAEoAxIXCg9hcHBy",
            "YW5jZUF3YXJkSWQYBSABKAMSEgoKY3JlYXRlVGltZRgGIAEoAxINCgVzdGF0",
            "ZRgHIAEoBRITCgtnaWZ0Q29udGVudBgIIAEoCRISCgpjdXJyZW5jeUlkGAkg",
            "ASgFEhUKDWN1cnJlbmN5Q291bnQYCiABKAUiOgoQU2VudEdpZnRzTGlzdE50",
            "ZhImCglzZW50R2lmdHMYASADKAsyEy5yb21zZy5TZW50R2lmdEluZm8ifQoY",
            "Q29tbW9kaXR5UGlja0dpdmVJdGVtTnRmEhEKCXJlY2lwaWVudBgBIAEoAxIP",
            "CgdvcmRlcklkGAIgASgDEhIKCmFwcHJhbmNlSWQYAyABKAMSFwoPYXBwcmFu",
            "Y2VBd2FyZElkGAQgASgDEhAKCHNlbmRlcklkGAUgASgDIkoKFUJhdGNoQnV5",
            "Q29tbW9kaXR5SXRlbRITCgtjb21tb2RpdHlJZBgBIAEoBRINCgVjb3VudBgC",
            "IAEoBRINCgVwcmljZRgDIAEoBSJSChRCYXRjaEJ1eUNvbW1vZGl0eVJlcRIr",
            "CgVpdGVtcxgBIAMoCzIcLnJvbXNnLkJhdGNoQnV5Q29tbW9kaXR5SXRlbRIN",
            "CgVucGNJZBgCIAEoAyJcChVCYXRjaEJ1eUNvbW1vZGl0eVJlc3ASDgoGcmVz",
            "dWx0GAEgASgFEjMKB3Jlc3VsdHMYAiADKAsyIi5yb21zZy5CYXRjaEJ1eUNv",
            "bW1vZGl0eUl0ZW1SZXN1bHQicgobQmF0Y2hCdXlDb21tb2RpdHlJdGVtUmVz",
            "dWx0EhMKC2NvbW1vZGl0eUlkGAEgASgFEg4KBnJlc3VsdBgCIAEoBRINCgVj",
            "b3VudBgDIAEoBRINCgVwcmljZRgEIAEoBRIQCghidXlUaW1lcxgFIAEoBSI4",
            "ChJTaG9wcGluZ0NhcnRBZGRSZXESEwoLY29tbW9kaXR5SWQYASABKAUSDQoF",
            "Y291bnQYAiABKAUiJQoTU2hvcHBpbmdDYXJ0QWRkUmVzcBIOCgZyZXN1bHQY",
            "ASABKAUiLAoVU2hvcHBpbmdDYXJ0UmVtb3ZlUmVxEhMKC2NvbW1vZGl0eUlk",
            "GAEgASgFIigKFlNob3BwaW5nQ2FydFJlbW92ZVJlc3ASDgoGcmVzdWx0GAEg",
            "ASgFKmwKEkNvbGxlY3RPcGVyYXRlVHlwZRIbChdDb2xsZWN0T3BlcmF0ZVR5",
            "cGVfTm9uZRAAEhoKFkNvbGxlY3RPcGVyYXRlVHlwZV9BZGQQARIdChlDb2xs",
            "ZWN0T3BlcmF0ZVR5cGVfUmVtb3ZlEAJiBnByb3RvMw=="));
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Romsg.MGPublicServerReflection.Descriptor, global::Romsg.FieldOptionReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Romsg.CollectOperateType), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BuyCommodityReq), global::Romsg.BuyCommodityReq.Parser, new[]{ "CommodityId", "Count", "Price", "NpcId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BuyCommodityResp), global::Romsg.BuyCommodityResp.Parser, new[]{ "Result", "CommodityId", "Count", "Price", "BuyTimes" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CommodityCollectReq), global::Romsg.CommodityCollectReq.Parser, new[]{ "CommodityId", "NpcId", "OpType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CommodityCollectResp), global::Romsg.CommodityCollectResp.Parser, new[]{ "Result", "CommodityId", "NpcId", "OpType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GetDungeonShopReq), global::Romsg.GetDungeonShopReq.Parser, new[]{ "NpcGuid", "ShopId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GetDungeonShopResp), global::Romsg.GetDungeonShopResp.Parser, new[]{ "CommodityInfo" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DungeonCommodityInfo), global::Romsg.DungeonCommodityInfo.Parser, new[]{ "CommodityId", "RemainCount", "CanBuyCount" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CommodityPresentReq), global::Romsg.CommodityPresentReq.Parser, new[]{ "TargetId", "BuyReq", "GiftContent" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CommodityPresentResp), global::Romsg.CommodityPresentResp.Parser, new[]{ "Result", "OrderId", "CommodityId", "TargetId", "GiftContent" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CommodityGetInfoReq), global::Romsg.CommodityGetInfoReq.Parser, new[]{ "CommodityType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CommodityGetInfoResp), global::Romsg.CommodityGetInfoResp.Parser, new[]{ "CommodityInfos" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CommityInfo), global::Romsg.CommityInfo.Parser, new[]{ "BeginTime", "EndTime" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CommodityPickReq), global::Romsg.CommodityPickReq.Parser, new[]{ "OrderId", "UnLockApprances" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CommodityPickResp), global::Romsg.CommodityPickResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PresentOrderClientInfo), global::Romsg.PresentOrderClientInfo.Parser, new[]{ "OrderId", "SenderId", "SenderName", "AppranceId", "AppranceAwardId", "CreateTime", "State", "GiftContent" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CommodityPresentListNtf), global::Romsg.CommodityPresentListNtf.Parser, new[]{ "Orders" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SentGiftInfo), global::Romsg.SentGiftInfo.Parser, new[]{ "OrderId", "RecipientId", "RecipientName", "AppranceId", "AppranceAwardId", "CreateTime", "State", "GiftContent", "CurrencyId", "CurrencyCount" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SentGiftsListNtf), global::Romsg.SentGiftsListNtf.Parser, new[]{ "SentGifts" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CommodityPickGiveItemNtf), global::Romsg.CommodityPickGiveItemNtf.Parser, new[]{ "Recipient", "OrderId", "AppranceId", "AppranceAwardId", "SenderId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BatchBuyCommodityItem), global::Romsg.BatchBuyCommodityItem.Parser, new[]{ "CommodityId", "Count", "Price" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BatchBuyCommodityReq), global::Romsg.BatchBuyCommodityReq.Parser, new[]{ "Items", "NpcId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BatchBuyCommodityResp), global::Romsg.BatchBuyCommodityResp.Parser, new[]{ "Result", "Results" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BatchBuyCommodityItemResult), global::Romsg.BatchBuyCommodityItemResult.Parser, new[]{ "CommodityId", "Result", "Count", "Price", "BuyTimes" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ShoppingCartAddReq), global::Romsg.ShoppingCartAddReq.Parser, new[]{ "CommodityId", "Count" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ShoppingCartAddResp), global::Romsg.ShoppingCartAddResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ShoppingCartRemoveReq), global::Romsg.ShoppingCartRemoveReq.Parser, new[]{ "CommodityId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ShoppingCartRemoveResp), global::Romsg.ShoppingCartRemoveResp.Parser, new[]{ "Result" }, null, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
