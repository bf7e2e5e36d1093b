#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
using Clientromsg;
using Norviro;
using EZ;
using Romsg;
using Google.Protobuf.Reflection;
using MapProto;
using Tencent.IM;
namespace Romsg {

  /// <summary>Holder for reflection information generated from MGMultiDungeonIncrement.proto</summary>
  public static class MGMultiDungeonIncrementReflection {
    #region Descriptor
    /// <summary>File descriptor for MGMultiDungeonIncrement.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The C# runtime runs the static constructor before this getter first executes, so callers
      // never see the field before it is built. If the constructor throws, the runtime raises
      // TypeInitializationException here on every later access instead of returning a partial
      // descriptor.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned only in the static constructor below, once per application domain. Message classes
    /// and other reflection holders that import this file read it through the Descriptor property
    /// rather than directly.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this constructor once and holds other threads until it finishes, so
    /// concurrent first reads of Descriptor all get the same object. The order of steps is fixed.
    /// First the raw bytes are decoded, then the file is built and cross-linked. Linking needs
    /// every dependency's Descriptor, which in turn runs each of those holders' own static
    /// constructors first.
    /// </summary>
    static MGMultiDungeonIncrementReflection() {
      // The Base64 fragments are joined and decoded into the serialized descriptor bytes that
      // FileDescriptor.FromGeneratedCode parses. Convert.FromBase64String throws FormatException
      // if the joined text is not valid Base64. That exception would surface as a failed type
      // initializer on the first read of Descriptor. The fragments must stay in order and
      // unchanged, because even one altered character changes the bytes or breaks the decode.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Ch9NR19NdWx0aUR1bmdlb25fSW5jcmVtZW50LnByb3RvEgVyb21zZxoOQVBJ",
            "RXJyb3IucHJvdG8aFGNsaWVudDJzZXJ2aWNlLnByb3RvGhFGaWVsZE9wdGlv",
            "bi5wcm90bxoNR01fQ2hhdC5wcm90bxoUTUdfQWNoaWV2ZW1lbnQucHJvdG8a",
            "EU1HX0FjdGl2aXR5LnByb3RvGhJNR19BZHZlbnR1cmUucHJvdG8aF01HX0Fk",
            "dmVudHVyZUdyb3VwLnByb3RvGgxNR19BRksucHJvdG8aE01HX0FyZWFDb25j",
            "dXIucHJvdG8aEE1HX0F1Y3Rpb24ucHJvdG8aEE1HX0JhcnJvb20ucHJvdG8a",
            "DU1HX0Jhc2UucHJvdG8aEE1HX0Jhc2VNZ3IucHJvdG8aEE1HX0JsdWVEYmcu",
            "cHJvdG8aEk1HX0Jyb2FkQ2FzdC5wcm90bxoNTUdfQ2FyZC5wcm90bxoWTUdf",
            "Q2FyZWVyU3BlY2lhbC5wcm90bxoNTUdfQ2VsbC5wcm90bxoQTUdfQ2VsbE1n",
            "ci5wcm90bxoNTUdfQ2hhdC5wcm90bxoQTUdfQ2hpY2tlbi5wcm90bxoPTUdf",
            "Q29tbW9uLnByb3RvGhVNR19EQl9JbmNyZW1lbnQucHJvdG8aC01HX0RCLnBy",
            "b3RvGg9NR19EZWZpbmUucHJvdG8aFU1HX0RyYWdvbklzbGFuZC5wcm90bxoQ",
            "TUdfRHVuZ2Vvbi5wcm90bxoPTUdfRW1ibGVtLnByb3RvGhJNR19FbW9qaVBs",
            "YXkucHJvdG8aD01HX0VudGl0eS5wcm90bxoSTUdfRXF1aXBtZW50LnByb3Rv",
            "GhNNR19GaXJzdEhlYXJ0LnByb3RvGhVNR19GbHlpbmdEcmFnb24ucHJvdG8a",
            "D01HX0ZyaWVuZC5wcm90bxoRTUdfRnVuY3Rpb24ucHJvdG8aEE1HX0dhdGV3",
            "YXkucHJvdG8aDk1HX0dlbnJlLnByb3RvGhRNR19HbG9iYWxDYWNoZS5wcm90",
            "bxoOTUdfR3VpZGUucHJvdG8aDk1HX0d1aWxkLnByb3RvGhlNR19HdWlsZEJs",
            "YWNrTWFya2V0LnByb3RvGhZNR19HdWlsZENhbXBGaXJlLnByb3RvGiFNR19H",
            "dWlsZERyYWN1bGFXZWRkaW5nX0luaXQucHJvdG8aHE1HX0d1aWxkRHJhY3Vs",
            "YVdlZGRpbmcucHJvdG8aFE1HX0d1aWxkTGVhZ3VlLnByb3RvGhpNR19HdWls",
            "ZFZvaWNlQ2hhbm5lbC5wcm90bxoVTUdfSGVyb2ljU3Bpcml0LnByb3RvGhdN",
            "R19IaWRkZW5UcmVhc3VyZS5wcm90bxoNTUdfSURJUC5wcm90bxoZTUdfSURJ",
            "UFNlcmlhbE51bWJlci5wcm90bxoRTUdfSW50ZXJhY3QucHJvdG8aGk1HX0xl",
            "YWRlckJvYXJkQ2xpZW50LnByb3RvGhBNR19MaWJyYXJ5LnByb3RvGhBNR19M",
            "aWZlam9iLnByb3RvGg5NR19Mb2dpbi5wcm90bxoQTUdfTG90dGVyeS5wcm90",
            "bxoNTUdfTWFpbC5wcm90bxoQTUdfTWFwRGF0YS5wcm90bxoOTUdfTWF0Y2gu",
            "cHJvdG8aDk1HX01vdW50LnByb3RvGg5NR19Nb3Zlci5wcm90bxoVTUdfTXVs",
            "dGlEdW5nZW9uLnByb3RvGgxNR19NVlAucHJvdG8aFE1HX05ld0FjdGl2aXR5",
            "LnByb3RvGg1NR19QYWNrLnByb3RvGhBNR19QYXJhZ29uLnByb3RvGgxNR19Q",
            "YXkucHJvdG8aEU1HX1BlcnNvbmFsLnByb3RvGgxNR19QZXQucHJvdG8aD01H",
            "X1BsYXllci5wcm90bxodTUdfUGxheWVyT2ZmbGluZU1lc3NhZ2UucHJvdG8a",
            "E01HX1BsYXlNZXRob2QucHJvdG8aE01HX1Bsb3RBY3RpbmcucHJvdG8aE01H",
            "X1B1YmxpY0NoYXQucHJvdG8aH01HX1B1YmxpY1NlcnZlcl9JbmNyZW1lbnQu",
            "cHJvdG8aFU1HX1B1YmxpY1NlcnZlci5wcm90bxoYTUdfUmFpbmJvd0tvaV9J",
            "bml0LnByb3RvGhVNR19SZWxhdGlvbnNoaXAucHJvdG8aDk1HX1NjZW5lLnBy",
            "b3RvGhRNR19TY2VuZVN0cmVhbS5wcm90bxoPTUdfU2Vhc29uLnByb3RvGhNN",
            "R19TZWFzb25QYWdlLnByb3RvGhVNR19TZWFzb25SZWZpbmUucHJvdG8aFU1H",
            "X1NlYXNvblRhbGVudC5wcm90bxoYTUdfU2VydmVyQ2xpZW50TXNnLnByb3Rv",
            "GhBNR19TZXR0aW5nLnByb3RvGg1NR19TaG9wLnByb3RvGg5NR19TaWVnZS5w",
            "cm90bxoOTUdfU2tpbGwucHJvdG8aFE1HX1NraWxsR3Jvd3RoLnByb3RvGhVN",
            "R19Tb2NpYWxPdXRmaXQucHJvdG8aFk1HX1NwZWNpYWxFZmZlY3QucHJvdG8a",
            "FU1HX1N0YWdlUmV3YXJkcy5wcm90bxoPTUdfU3RhbGxzLnByb3RvGg5NR19T",
            "dGF0ZS5wcm90bxoTTUdfU3RhdGlzdGljcy5wcm90bxoUTUdfU3RvcmFnZUhv",
            "bGUucHJvdG8aDU1HX1Rhc2sucHJvdG8aDU1HX1RlYW0ucHJvdG8aGU1HX1Rl",
            "cnJpdG9yeUF1Y3Rpb24ucHJvdG8aFk1HX1RlcnJpdG9yeVdhcnMucHJvdG8a",
            "EU1HX1RocmVlRGF5LnByb3RvGg5NR19UaXRsZS5wcm90bxoOTUdfVG90ZW0u",
            "cHJvdG8aFE1HX1RyYWRlQ2VudGVyLnByb3RvGhRNR19UcmFkZU1hcmtldC5w",
            "cm90bxoRTUdfVHJhaW5pbmcucHJvdG8aFE1HX1RyYW5zQWN0aW9uLnByb3Rv",
            "GhNNR19UeXBlV3JpdGVyLnByb3RvGhFNR19XYXJkUm9iZS5wcm90bxoZTUdf",
            "V29ybGRFeHBsb3JhdGlvbi5wcm90bxoNTUdfWm9uZS5wcm90byKvBQohREJN",
            "dWx0aUR1bmdlb25IYWxsT2ZGYW1lSW5jcmVtZW50Eh8KEm11bHRpRHVuZ2Vv",
            "bkJvc3NJZBgKIAEoBUgAiAEBEhUKCHBhc3NUaW1lGBQgASgFSAGIAQESUQoI",
            "cm9sZUluZm8YHiABKAsyPy5yb21zZy5EQk11bHRpRHVuZ2VvbkhhbGxPZkZh",
            "bWVJbmNyZW1lbnQucm9sZUluZm9GaWVsZEluY3JlbWVudBIaCg1wYXNzVGlt",
            "ZXN0YW1wGCggASgDSAKIAQESGwoOdGVhbUxlYWRlck5hbWUYMiABKAlIA4gB",
            "ARIZCgx0ZWFtTGVhZGVySWQYPCABKANIBIgBARo+ChZyb2xlSW5mb1JlcGVh",
            "dGVkT3JpZ2luEiQKBXZhbHVlGAEgAygLMhUucm9tc2cuUm9sZURldGFpbElu",
            "Zm8aSgoZcm9sZUluZm9SZXBlYXRlZEluY3JlbWVudBItCgV2YWx1ZRgBIAMo",
            "CzIeLnJvbXNnLlJvbGVEZXRhaWxJbmZvSW5jcmVtZW50GsQBChZyb2xlSW5m",
            "b0ZpZWxkSW5jcmVtZW50Ek4KA2FsbBgBIAEoCzI/LnJvbXNnLkRCTXVsdGlE",
            "dW5nZW9uSGFsbE9mRmFtZUluY3JlbWVudC5yb2xlSW5mb1JlcGVhdGVkT3Jp",
            "Z2luSAASUQoDaW5jGAIgASgLMkIucm9tc2cuREJNdWx0aUR1bmdlb25IYWxs",
            "T2ZGYW1lSW5jcmVtZW50LnJvbGVJbmZvUmVwZWF0ZWRJbmNyZW1lbnRIAEIH",
            "CgV2YWx1ZUIVChNfbXVsdGlEdW5nZW9uQm9zc0lkQgsKCV9wYXNzVGltZUIQ",
            "Cg5fcGFzc1RpbWVzdGFtcEIRCg9fdGVhbUxlYWRlck5hbWVCDwoNX3RlYW1M",
            "ZWFkZXJJZCL/FAohREJNdWx0aUR1bmdlb25TZXJ2ZXJJbmZvSW5jcmVtZW50",
            "EhEKBHdlZWsYCiABKAVIAIgBARJxChhmaXZlUGVha0NoYWxsZW5nZUJvc3NJ",
            "ZHMYFCABKAsyTy5yb21zZy5EQk11bHRpRHVuZ2VvblNlcnZlckluZm9JbmNy",
            "ZW1lbnQuZml2ZVBlYWtDaGFsbGVuZ2VCb3NzSWRzRmllbGRJbmNyZW1lbnQS",
            "aQoUZGlmZmljdWx0QnVmZkJvc3NJZHMYHiABKAsySy5yb21zZy5EQk11bHRp",
            "RHVuZ2VvblNlcnZlckluZm9JbmNyZW1lbnQuZGlmZmljdWx0QnVmZkJvc3NJ",
            "ZHNGaWVsZEluY3JlbWVudBJMCgpoYWxsT2ZGYW1lGDwgAygLMjgucm9tc2cu",
            "REJNdWx0aUR1bmdlb25TZXJ2ZXJJbmZvSW5jcmVtZW50LkhhbGxPZkZhbWVF",
            "bnRyeRJUCg5maXJzdEJyb2FkQ2FzdBhGIAMoCzI8LnJvbXNnLkRCTXVsdGlE",
            "dW5nZW9uU2VydmVySW5mb0luY3JlbWVudC5GaXJzdEJyb2FkQ2FzdEVudHJ5",
            "ElYKD3NhY3JlZEJsZXNzaW5ncxhQIAMoCzI9LnJvbXNnLkRCTXVsdGlEdW5n",
            "ZW9uU2VydmVySW5mb0luY3JlbWVudC5TYWNyZWRCbGVzc2luZ3NFbnRyeRJc",
            "ChJmaXZlRHVuZ2Vvbk1heE1hcmsYWiADKAsyQC5yb21zZy5EQk11bHRpRHVu",
            "Z2VvblNlcnZlckluZm9JbmNyZW1lbnQuRml2ZUR1bmdlb25NYXhNYXJrRW50",
            "cnkSYgoVZ3ZlRGlmZmljdWx0eVBhc3NUaW1lGGQgAygLMkMucm9tc2cuREJN",
            "dWx0aUR1bmdlb25TZXJ2ZXJJbmZvSW5jcmVtZW50Lkd2ZURpZmZpY3VsdHlQ",
            "YXNzVGltZUVudHJ5GjcKJmZpdmVQZWFrQ2hhbGxlbmdlQm9zc0lkc1JlcGVh",
            "dGVkT3JpZ2luEg0KBXZhbHVlGAEgAygFGjoKKWZpdmVQZWFrQ2hhbGxlbmdl",
            "Qm9zc0lkc1JlcGVhdGVkSW5jcmVtZW50Eg0KBXZhbHVlGAEgAygFGvQBCiZm",
            "aXZlUGVha0NoYWxsZW5nZUJvc3NJZHNGaWVsZEluY3JlbWVudBJeCgNhbGwY",
            "ASABKAsyTy5yb21zZy5EQk11bHRpRHVuZ2VvblNlcnZlckluZm9JbmNyZW1l",
            "bnQuZml2ZVBlYWtDaGFsbGVuZ2VCb3NzSWRzUmVwZWF0ZWRPcmlnaW5IABJh",
            "CgNpbmMYAiABKAsyUi5yb21zZy5EQk11bHRpRHVuZ2VvblNlcnZlckluZm9J",
            "bmNyZW1lbnQuZml2ZVBlYWtDaGFsbGVuZ2VCb3NzSWRzUmVwZWF0ZWRJbmNy",
            "ZW1lbnRIAEIHCgV2YWx1ZRozCiJkaWZmaWN1bHRCdWZmQm9zc0lkc1JlcGVh",
            "dGVkT3JpZ2luEg0KBXZhbHVlGAEgAygFGjYKJWRpZmZpY3VsdEJ1ZmZCb3Nz",
            "SWRzUmVwZWF0ZWRJbmNyZW1lbnQSDQoFdmFsdWUYASADKAUa6AEKImRpZmZp",
            "Y3VsdEJ1ZmZCb3NzSWRzRmllbGRJbmNyZW1lbnQSWgoDYWxsGAEgASgLMksu",
            "cm9tc2cuREJNdWx0aUR1bmdlb25TZXJ2ZXJJbmZvSW5jcmVtZW50LmRpZmZp",
            "Y3VsdEJ1ZmZCb3NzSWRzUmVwZWF0ZWRPcmlnaW5IABJdCgNpbmMYAiABKAsy",
            "Ti5yb21zZy5EQk11bHRpRHVuZ2VvblNlcnZlckluZm9JbmNyZW1lbnQuZGlm",
            "ZmljdWx0QnVmZkJvc3NJZHNSZXBlYXRlZEluY3JlbWVudEgAQgcKBXZhbHVl",
            "GpsBChhoYWxsT2ZGYW1lRmllbGRJbmNyZW1lbnQSLgoDYWxsGAEgASgLMh8u",
            "cm9tc2cuREJNdWx0aUR1bmdlb25IYWxsT2ZGYW1lSAASNwoDaW5jGAIgASgL",
            "Migucm9tc2cuREJNdWx0aUR1bmdlb25IYWxsT2ZGYW1lSW5jcmVtZW50SAAS",
            "DQoDZGVsGAMgASgISABCBwoFdmFsdWUaVAocZmlyc3RCcm9hZENhc3RGaWVs",
            "ZEluY3JlbWVudBINCgNhbGwYASABKAhIABINCgNpbmMYAiABKAhIABINCgNk",
            "ZWwYAyABKAhIAEIHCgV2YWx1ZRqqAQodc2FjcmVkQmxlc3NpbmdzRmllbGRJ",
            "bmNyZW1lbnQSMwoDYWxsGAEgASgLMiQucm9tc2cuREJNdWx0aUR1bmdlb25T",
            "YWNyZWRCbGVzc2luZ3NIABI8CgNpbmMYAiABKAsyLS5yb21zZy5EQk11bHRp",
            "RHVuZ2VvblNhY3JlZEJsZXNzaW5nc0luY3JlbWVudEgAEg0KA2RlbBgDIAEo",
            "CEgAQgcKBXZhbHVlGlgKIGZpdmVEdW5nZW9uTWF4TWFya0ZpZWxkSW5jcmVt",
            "ZW50Eg0KA2FsbBgBIAEoBUgAEg0KA2luYxgCIAEoBUgAEg0KA2RlbBgDIAEo",
            "CEgAQgcKBXZhbHVlGlsKI2d2ZURpZmZpY3VsdHlQYXNzVGltZUZpZWxkSW5j",
            "cmVtZW50Eg0KA2FsbBgBIAEoBUgAEg0KA2luYxgCIAEoBUgAEg0KA2RlbBgD",
            "IAEoCEgAQgcKBXZhbHVlGnQKD0hhbGxPZkZhbWVFbnRyeRILCgNrZXkYASAB",
            "KAUSUAoFdmFsdWUYAiABKAsyQS5yb21zZy5EQk11bHRpRHVuZ2VvblNlcnZl",
            "ckluZm9JbmNyZW1lbnQuaGFsbE9mRmFtZUZpZWxkSW5jcmVtZW50OgI4ARp8",
            "ChNGaXJzdEJyb2FkQ2FzdEVudHJ5EgsKA2tleRgBIAEoBRJUCgV2YWx1ZRgC",
            "IAEoCzJFLnJvbXNnLkRCTXVsdGlEdW5nZW9uU2VydmVySW5mb0luY3JlbWVu",
            "dC5maXJzdEJyb2FkQ2FzdEZpZWxkSW5jcmVtZW50OgI4ARp+ChRTYWNyZWRC",
            "bGVzc2luZ3NFbnRyeRILCgNrZXkYASABKAUSVQoFdmFsdWUYAiABKAsyRi5y",
            "b21zZy5EQk11bHRpRHVuZ2VvblNlcnZlckluZm9JbmNyZW1lbnQuc2FjcmVk",
            "Qmxlc3NpbmdzRmllbGRJbmNyZW1lbnQ6AjgBGoQBChdGaXZlRHVuZ2Vvbk1h",
            "eE1hcmtFbnRyeRILCgNrZXkYASABKAUSWAoFdmFsdWUYAiABKAsySS5yb21z",
            "Zy5EQk11bHRpRHVuZ2VvblNlcnZlckluZm9JbmNyZW1lbnQuZml2ZUR1bmdl",
            "b25NYXhNYXJrRmllbGRJbmNyZW1lbnQ6AjgBGooBChpHdmVEaWZmaWN1bHR5",
            "UGFzc1RpbWVFbnRyeRILCgNrZXkYASABKAUSWwoFdmFsdWUYAiABKAsyTC5y",
            "b21zZy5EQk11bHRpRHVuZ2VvblNlcnZlckluZm9JbmNyZW1lbnQuZ3ZlRGlm",
            "ZmljdWx0eVBhc3NUaW1lRmllbGRJbmNyZW1lbnQ6AjgBQgcKBV93ZWVrYgZw",
            "cm90bzM="));
      // FromGeneratedCode parses the bytes, checks the dependency array against the imports
      // recorded in them, and builds message descriptors. The dependency array has to match the
      // recorded imports in count and order, so adding or reordering an import needs the same
      // change here. Each GeneratedClrTypeInfo supplies, in order, a CLR type, its parser,
      // property names, oneof names, nested enums, extensions and nested type infos. The outer
      // info has null types and enums and lists the two top-level messages. In the hall-of-fame
      // entry, five scalar properties also appear as oneof names, while RoleInfo appears only as a
      // property. Each roleInfo and bossIds FieldIncrement holds All and Inc in one oneof named
      // Value, so setting one clears the other. The server-info field increments add Del as a
      // third choice. The five trailing nulls fill nested-type slots that have no generated class
      // of their own. Infos pair with nested descriptors by position, so these nulls must keep
      // their place.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Romsg.APIErrorReflection.Descriptor, global::Norviro.Client2ServiceReflection.Descriptor, global::Romsg.FieldOptionReflection.Descriptor, global::Tencent.IM.GMChatReflection.Descriptor, global::Romsg.MGAchievementReflection.Descriptor, global::Romsg.MGActivityReflection.Descriptor, global::Romsg.MGAdventureReflection.Descriptor, global::Romsg.MGAdventureGroupReflection.Descriptor, global::Romsg.MGAFKReflection.Descriptor, global::Romsg.MGAreaConcurReflection.Descriptor, global::Romsg.MGAuctionReflection.Descriptor, global::Romsg.MGBarroomReflection.Descriptor, global::Romsg.MGBaseReflection.Descriptor, global::Romsg.MGBaseMgrReflection.Descriptor, global::Romsg.MGBlueDbgReflection.Descriptor, global::Romsg.MGBroadCastReflection.Descriptor, global::Romsg.MGCardReflection.Descriptor, global::Romsg.MGCareerSpecialReflection.Descriptor, global::Romsg.MGCellReflection.Descriptor, global::Romsg.MGCellMgrReflection.Descriptor, global::Romsg.MGChatReflection.Descriptor, global::Romsg.MGChickenReflection.Descriptor, global::Romsg.MGCommonReflection.Descriptor, global::Romsg.MGDBIncrementReflection.Descriptor, global::Romsg.MGDBReflection.Descriptor, global::Romsg.MGDefineReflection.Descriptor, global::Romsg.MGDragonIslandReflection.Descriptor, global::Romsg.MGDungeonReflection.Descriptor, global::Romsg.MGEmblemReflection.Descriptor, global::Romsg.MGEmojiPlayReflection.Descriptor, global::Romsg.MGEntityReflection.Descriptor, global::Romsg.MGEquipmentReflection.Descriptor, global::Romsg.MGFirstHeartReflection.Descriptor, global::Romsg.MGFlyingDragonReflection.Descriptor, global::Romsg.MGFriendReflection.Descriptor, global::Romsg.MGFunctionReflection.Descriptor, global::Romsg.MGGatewayReflection.Descriptor, global::Romsg.MGGenreReflection.Descriptor, global::Romsg.MGGlobalCacheReflection.Descriptor, global::Romsg.MGGuideReflection.Descriptor, global::Romsg.MGGuildReflection.Descriptor, global::Romsg.MGGuildBlackMarketReflection.Descriptor, global::Romsg.MGGuildCampFireReflection.Descriptor, global::Romsg.MGGuildDraculaWeddingInitReflection.Descriptor, global::Romsg.MGGuildDraculaWeddingReflection.Descriptor, global::Romsg.MGGuildLeagueReflection.Descriptor, global::Romsg.MGGuildVoiceChannelReflection.Descriptor, global::Romsg.MGHeroicSpiritReflection.Descriptor, global::Romsg.MGHiddenTreasureReflection.Descriptor, global::Romsg.MGIDIPReflection.Descriptor, global::Romsg.MGIDIPSerialNumberReflection.Descriptor, global::Romsg.MGInteractReflection.Descriptor, global::Romsg.MGLeaderBoardClientReflection.Descriptor, global::Romsg.MGLibraryReflection.Descriptor, global::Romsg.MGLifejobReflection.Descriptor, global::Romsg.MGLoginReflection.Descriptor, global::Romsg.MGLotteryReflection.Descriptor, global::Romsg.MGMailReflection.Descriptor, global::MapProto.MGMapDataReflection.Descriptor, global::Romsg.MGMatchReflection.Descriptor, global::Romsg.MGMountReflection.Descriptor, global::Romsg.MGMoverReflection.Descriptor, global::Romsg.MGMultiDungeonReflection.Descriptor, global::Romsg.MGMVPReflection.Descriptor, global::Romsg.MGNewActivityReflection.Descriptor, global::Romsg.MGPackReflection.Descriptor, global::Romsg.MGParagonReflection.Descriptor, global::Romsg.MGPayReflection.Descriptor, global::Romsg.MGPersonalReflection.Descriptor, global::Romsg.MGPetReflection.Descriptor, global::Romsg.MGPlayerReflection.Descriptor, global::Romsg.MGPlayerOfflineMessageReflection.Descriptor, global::Romsg.MGPlayMethodReflection.Descriptor, global::Romsg.MGPlotActingReflection.Descriptor, global::Romsg.MGPublicChatReflection.Descriptor, global::Romsg.MGPublicServerIncrementReflection.Descriptor, global::Romsg.MGPublicServerReflection.Descriptor, global::Romsg.MGRainbowKoiInitReflection.Descriptor, global::EZ.MGRelationshipReflection.Descriptor, global::Romsg.MGSceneReflection.Descriptor, global::Clientromsg.MGSceneStreamReflection.Descriptor, global::Romsg.MGSeasonReflection.Descriptor, global::Romsg.MGSeasonPageReflection.Descriptor, global::Romsg.MGSeasonRefineReflection.Descriptor, global::Romsg.MGSeasonTalentReflection.Descriptor, global::Romsg.MGServerClientMsgReflection.Descriptor, global::Romsg.MGSettingReflection.Descriptor, global::Romsg.MGShopReflection.Descriptor, global::Romsg.MGSiegeReflection.Descriptor, global::Romsg.MGSkillReflection.Descriptor, global::Romsg.MGSkillGrowthReflection.Descriptor, global::Romsg.MGSocialOutfitReflection.Descriptor, global::Romsg.MGSpecialEffectReflection.Descriptor, global::Romsg.MGStageRewardsReflection.Descriptor, global::Romsg.MGStallsReflection.Descriptor, global::Romsg.MGStateReflection.Descriptor, global::Romsg.MGStatisticsReflection.Descriptor, global::Romsg.MGStorageHoleReflection.Descriptor, global::Romsg.MGTaskReflection.Descriptor, global::Romsg.MGTeamReflection.Descriptor, global::Romsg.MGTerritoryAuctionReflection.Descriptor, global::Romsg.MGTerritoryWarsReflection.Descriptor, global::Romsg.MGThreeDayReflection.Descriptor, global::Romsg.MGTitleReflection.Descriptor, global::Romsg.MGTotemReflection.Descriptor, global::Romsg.MGTradeCenterReflection.Descriptor, global::Romsg.MGTradeMarketReflection.Descriptor, global::Romsg.MGTrainingReflection.Descriptor, global::Romsg.MGTransActionReflection.Descriptor, global::Romsg.MGTypeWriterReflection.Descriptor, global::Romsg.MGWardRobeReflection.Descriptor, global::Romsg.MGWorldExplorationReflection.Descriptor, global::Romsg.MGZoneReflection.Descriptor },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBMultiDungeonHallOfFameIncrement), global::Romsg.DBMultiDungeonHallOfFameIncrement.Parser, new[]{ "MultiDungeonBossId", "PassTime", "RoleInfo", "PassTimestamp", "TeamLeaderName", "TeamLeaderId" }, new[]{ "MultiDungeonBossId", "PassTime", "PassTimestamp", "TeamLeaderName", "TeamLeaderId" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBMultiDungeonHallOfFameIncrement.Types.roleInfoRepeatedOrigin), global::Romsg.DBMultiDungeonHallOfFameIncrement.Types.roleInfoRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBMultiDungeonHallOfFameIncrement.Types.roleInfoRepeatedIncrement), global::Romsg.DBMultiDungeonHallOfFameIncrement.Types.roleInfoRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBMultiDungeonHallOfFameIncrement.Types.roleInfoFieldIncrement), global::Romsg.DBMultiDungeonHallOfFameIncrement.Types.roleInfoFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBMultiDungeonServerInfoIncrement), global::Romsg.DBMultiDungeonServerInfoIncrement.Parser, new[]{ "Week", "FivePeakChallengeBossIds", "DifficultBuffBossIds", "HallOfFame", "FirstBroadCast", "SacredBlessings", "FiveDungeonMaxMark", "GveDifficultyPassTime" }, new[]{ "Week" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBMultiDungeonServerInfoIncrement.Types.fivePeakChallengeBossIdsRepeatedOrigin), global::Romsg.DBMultiDungeonServerInfoIncrement.Types.fivePeakChallengeBossIdsRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBMultiDungeonServerInfoIncrement.Types.fivePeakChallengeBossIdsRepeatedIncrement), global::Romsg.DBMultiDungeonServerInfoIncrement.Types.fivePeakChallengeBossIdsRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBMultiDungeonServerInfoIncrement.Types.fivePeakChallengeBossIdsFieldIncrement), global::Romsg.DBMultiDungeonServerInfoIncrement.Types.fivePeakChallengeBossIdsFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBMultiDungeonServerInfoIncrement.Types.difficultBuffBossIdsRepeatedOrigin), global::Romsg.DBMultiDungeonServerInfoIncrement.Types.difficultBuffBossIdsRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBMultiDungeonServerInfoIncrement.Types.difficultBuffBossIdsRepeatedIncrement), global::Romsg.DBMultiDungeonServerInfoIncrement.Types.difficultBuffBossIdsRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBMultiDungeonServerInfoIncrement.Types.difficultBuffBossIdsFieldIncrement), global::Romsg.DBMultiDungeonServerInfoIncrement.Types.difficultBuffBossIdsFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBMultiDungeonServerInfoIncrement.Types.hallOfFameFieldIncrement), global::Romsg.DBMultiDungeonServerInfoIncrement.Types.hallOfFameFieldIncrement.Parser, new[]{ "All", "Inc", "Del" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBMultiDungeonServerInfoIncrement.Types.firstBroadCastFieldIncrement), global::Romsg.DBMultiDungeonServerInfoIncrement.Types.firstBroadCastFieldIncrement.Parser, new[]{ "All", "Inc", "Del" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBMultiDungeonServerInfoIncrement.Types.sacredBlessingsFieldIncrement), global::Romsg.DBMultiDungeonServerInfoIncrement.Types.sacredBlessingsFieldIncrement.Parser, new[]{ "All", "Inc", "Del" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBMultiDungeonServerInfoIncrement.Types.fiveDungeonMaxMarkFieldIncrement), global::Romsg.DBMultiDungeonServerInfoIncrement.Types.fiveDungeonMaxMarkFieldIncrement.Parser, new[]{ "All", "Inc", "Del" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBMultiDungeonServerInfoIncrement.Types.gveDifficultyPassTimeFieldIncrement), global::Romsg.DBMultiDungeonServerInfoIncrement.Types.gveDifficultyPassTimeFieldIncrement.Parser, new[]{ "All", "Inc", "Del" }, new[]{ "Value" }, null, null, null),
            null, null, null, null, null, })
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
