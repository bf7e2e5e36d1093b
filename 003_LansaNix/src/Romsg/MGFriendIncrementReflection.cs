/*
 * Builds, once per process, the Protobuf reflection descriptor for MG_Friend_Increment.proto and
 * exposes it through a read-only static property. The static constructor decodes an embedded
 * Base64 block into descriptor bytes and links them against the descriptors of every file listed
 * as a dependency. It then binds each C# message type, its parser and its property names to the
 * matching message in those bytes, so reflection-based code can map fields to properties. The
 * registered messages are incremental forms of friend-system data, in which most fields carry
 * either a complete value ("All") or a change ("Inc") inside a one-of called "Value". Warnings
 * 1591 (missing XML comments on public members), 0612 (use of obsolete members) and 3021
 * (CLS-compliance attribute with no effect) are switched off for the whole file.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  /// <summary>Holder for reflection information generated from MG_Friend_Increment.proto</summary>
  public static class MGFriendIncrementReflection {

    #region Descriptor
    /// <summary>File descriptor for MG_Friend_Increment.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Reading this property is the usual trigger for the static constructor, so the first caller
      // pays for building this descriptor and every dependency descriptor. After that it returns
      // the same instance each time. If the constructor threw, for example on bad Base64 or a
      // descriptor mismatch, the runtime rethrows a TypeInitializationException on this and every
      // later access instead of returning null.
      get { return descriptor; }
    }
    /// <summary>
    /// Written only by the static constructor and never reassigned afterwards. The runtime runs a
    /// static constructor once and blocks other threads until it finishes, so readers of Descriptor
    /// need no lock. Consumers should treat the descriptor as shared, read-only state.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs its steps in a fixed order: decode the bytes, resolve every dependency descriptor, then
    /// build this file's descriptor together with the type bindings. Each dependency is read
    /// through its own Descriptor property, which runs that class's static constructor first.
    /// Descriptors the imported files define therefore exist before this one is linked. A failure
    /// in any dependency surfaces here as a failure to initialize this class.
    /// </summary>
    static MGFriendIncrementReflection() {
      // The literal pieces are joined back into one Base64 string and decoded into the serialized
      // descriptor of the .proto file. The text must stay byte-for-byte intact:
      // Convert.FromBase64String throws a FormatException on malformed input. A well-formed but
      // edited string would also stop matching the C# types and property names bound below, which
      // makes FromGeneratedCode fail or bind the wrong fields.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
          "ChlNR19GcmllbmRfSW5jcmVtZW50LnByb3RvEgVyb21zZxoOQVBJRXJyb3Iu",
          "cHJvdG8aFGNsaWVudDJzZXJ2aWNlLnByb3RvGhFGaWVsZE9wdGlvbi5wcm90",
          "bxoNR01fQ2hhdC5wcm90bxoUTUdfQWNoaWV2ZW1lbnQucHJvdG8aEU1HX0Fj",
          "dGl2aXR5LnByb3RvGhJNR19BZHZlbnR1cmUucHJvdG8aF01HX0FkdmVudHVy",
          "ZUdyb3VwLnByb3RvGgxNR19BRksucHJvdG8aE01HX0FyZWFDb25jdXIucHJv",
          "dG8aEE1HX0F1Y3Rpb24ucHJvdG8aEE1HX0JhcnJvb20ucHJvdG8aDU1HX0Jh",
          "c2UucHJvdG8aEE1HX0Jhc2VNZ3IucHJvdG8aEE1HX0JsdWVEYmcucHJvdG8a",
          "Ek1HX0Jyb2FkQ2FzdC5wcm90bxoNTUdfQ2FyZC5wcm90bxoWTUdfQ2FyZWVy",
          "U3BlY2lhbC5wcm90bxoNTUdfQ2VsbC5wcm90bxoQTUdfQ2VsbE1nci5wcm90",
          "bxoNTUdfQ2hhdC5wcm90bxoQTUdfQ2hpY2tlbi5wcm90bxoPTUdfQ29tbW9u",
          "LnByb3RvGgtNR19EQi5wcm90bxoPTUdfRGVmaW5lLnByb3RvGhVNR19EcmFn",
          "b25Jc2xhbmQucHJvdG8aEE1HX0R1bmdlb24ucHJvdG8aD01HX0VtYmxlbS5w",
          "cm90bxoSTUdfRW1vamlQbGF5LnByb3RvGg9NR19FbnRpdHkucHJvdG8aEk1H",
          "X0VxdWlwbWVudC5wcm90bxoTTUdfRmlyc3RIZWFydC5wcm90bxoVTUdfRmx5",
          "aW5nRHJhZ29uLnByb3RvGg9NR19GcmllbmQucHJvdG8aEU1HX0Z1bmN0aW9u",
          "LnByb3RvGhBNR19HYXRld2F5LnByb3RvGg5NR19HZW5yZS5wcm90bxoUTUdf",
          "R2xvYmFsQ2FjaGUucHJvdG8aDk1HX0d1aWRlLnByb3RvGg5NR19HdWlsZC5w",
          "cm90bxoZTUdfR3VpbGRCbGFja01hcmtldC5wcm90bxoWTUdfR3VpbGRDYW1w",
          "RmlyZS5wcm90bxohTUdfR3VpbGREcmFjdWxhV2VkZGluZ19Jbml0LnByb3Rv",
          "GhxNR19HdWlsZERyYWN1bGFXZWRkaW5nLnByb3RvGhRNR19HdWlsZExlYWd1",
          "ZS5wcm90bxoaTUdfR3VpbGRWb2ljZUNoYW5uZWwucHJvdG8aFU1HX0hlcm9p",
          "Y1NwaXJpdC5wcm90bxoXTUdfSGlkZGVuVHJlYXN1cmUucHJvdG8aDU1HX0lE",
          "SVAucHJvdG8aGU1HX0lESVBTZXJpYWxOdW1iZXIucHJvdG8aEU1HX0ludGVy",
          "YWN0LnByb3RvGhpNR19MZWFkZXJCb2FyZENsaWVudC5wcm90bxoQTUdfTGli",
          "cmFyeS5wcm90bxoQTUdfTGlmZWpvYi5wcm90bxoOTUdfTG9naW4ucHJvdG8a",
          "EE1HX0xvdHRlcnkucHJvdG8aDU1HX01haWwucHJvdG8aEE1HX01hcERhdGEu",
          "cHJvdG8aDk1HX01hdGNoLnByb3RvGg5NR19Nb3VudC5wcm90bxoOTUdfTW92",
          "ZXIucHJvdG8aFU1HX011bHRpRHVuZ2Vvbi5wcm90bxoMTUdfTVZQLnByb3Rv",
          "GhRNR19OZXdBY3Rpdml0eS5wcm90bxoNTUdfUGFjay5wcm90bxoQTUdfUGFy",
          "YWdvbi5wcm90bxoMTUdfUGF5LnByb3RvGhFNR19QZXJzb25hbC5wcm90bxoM",
          "TUdfUGV0LnByb3RvGg9NR19QbGF5ZXIucHJvdG8aHU1HX1BsYXllck9mZmxp",
          "bmVNZXNzYWdlLnByb3RvGhNNR19QbGF5TWV0aG9kLnByb3RvGhNNR19QbG90",
          "QWN0aW5nLnByb3RvGhNNR19QdWJsaWNDaGF0LnByb3RvGhVNR19QdWJsaWNT",
          "ZXJ2ZXIucHJvdG8aGE1HX1JhaW5ib3dLb2lfSW5pdC5wcm90bxoVTUdfUmVs",
          "YXRpb25zaGlwLnByb3RvGg5NR19TY2VuZS5wcm90bxoUTUdfU2NlbmVTdHJl",
          "YW0ucHJvdG8aD01HX1NlYXNvbi5wcm90bxoTTUdfU2Vhc29uUGFnZS5wcm90",
          "bxoVTUdfU2Vhc29uUmVmaW5lLnByb3RvGhVNR19TZWFzb25UYWxlbnQucHJv",
          "dG8aGE1HX1NlcnZlckNsaWVudE1zZy5wcm90bxoQTUdfU2V0dGluZy5wcm90",
          "bxoNTUdfU2hvcC5wcm90bxoOTUdfU2llZ2UucHJvdG8aDk1HX1NraWxsLnBy",
          "b3RvGhRNR19Ta2lsbEdyb3d0aC5wcm90bxoVTUdfU29jaWFsT3V0Zml0LnBy",
          "b3RvGhZNR19TcGVjaWFsRWZmZWN0LnByb3RvGhVNR19TdGFnZVJld2FyZHMu",
          "cHJvdG8aD01HX1N0YWxscy5wcm90bxoOTUdfU3RhdGUucHJvdG8aE01HX1N0",
          "YXRpc3RpY3MucHJvdG8aFE1HX1N0b3JhZ2VIb2xlLnByb3RvGg1NR19UYXNr",
          "LnByb3RvGg1NR19UZWFtLnByb3RvGhlNR19UZXJyaXRvcnlBdWN0aW9uLnBy",
          "b3RvGhZNR19UZXJyaXRvcnlXYXJzLnByb3RvGhFNR19UaHJlZURheS5wcm90",
          "bxoOTUdfVGl0bGUucHJvdG8aDk1HX1RvdGVtLnByb3RvGhRNR19UcmFkZUNl",
          "bnRlci5wcm90bxoUTUdfVHJhZGVNYXJrZXQucHJvdG8aEU1HX1RyYWluaW5n",
          "LnByb3RvGhRNR19UcmFuc0FjdGlvbi5wcm90bxoTTUdfVHlwZVdyaXRlci5w",
          "cm90bxoRTUdfV2FyZFJvYmUucHJvdG8aGU1HX1dvcmxkRXhwbG9yYXRpb24u",
          "cHJvdG8aDU1HX1pvbmUucHJvdG8ikhQKG0RCRnJpZW5kU3lzdGVtSW5mb0lu",
          "Y3JlbWVudBJLCghncm91cElkcxgKIAEoCzI5LnJvbXNnLkRCRnJpZW5kU3lz",
          "dGVtSW5mb0luY3JlbWVudC5ncm91cElkc0ZpZWxkSW5jcmVtZW50ElUKDXJl",
          "Y2VudGx5Q2hhdHMYFCABKAsyPi5yb21zZy5EQkZyaWVuZFN5c3RlbUluZm9J",
          "bmNyZW1lbnQucmVjZW50bHlDaGF0c0ZpZWxkSW5jcmVtZW50EksKCHRvcENo",
          "YXRzGB4gASgLMjkucm9tc2cuREJGcmllbmRTeXN0ZW1JbmZvSW5jcmVtZW50",
          "LnRvcENoYXRzRmllbGRJbmNyZW1lbnQSWwoQZnJpZW5kUGFydGl0aW9ucxgo",
          "IAEoCzJBLnJvbXNnLkRCRnJpZW5kU3lzdGVtSW5mb0luY3JlbWVudC5mcmll",
          "bmRQYXJ0aXRpb25zRmllbGRJbmNyZW1lbnQSWQoPc2VuZEdpZnRSZWNvcmRz",
          "GDIgASgLMkAucm9tc2cuREJGcmllbmRTeXN0ZW1JbmZvSW5jcmVtZW50LnNl",
          "bmRHaWZ0UmVjb3Jkc0ZpZWxkSW5jcmVtZW50El8KEnJlY2VpdmVHaWZ0UmVj",
          "b3Jkcxg8IAEoCzJDLnJvbXNnLkRCRnJpZW5kU3lzdGVtSW5mb0luY3JlbWVu",
          "dC5yZWNlaXZlR2lmdFJlY29yZHNGaWVsZEluY3JlbWVudBJTCgxyZWNlbnRs",
          "eURhdGEYRiABKAsyPS5yb21zZy5EQkZyaWVuZFN5c3RlbUluZm9JbmNyZW1l",
          "bnQucmVjZW50bHlEYXRhRmllbGRJbmNyZW1lbnQSVQoNb3duZXJHcm91cElk",
          "cxhQIAEoCzI+LnJvbXNnLkRCRnJpZW5kU3lzdGVtSW5mb0luY3JlbWVudC5v",
          "d25lckdyb3VwSWRzRmllbGRJbmNyZW1lbnQaJwoWZ3JvdXBJZHNSZXBlYXRl",
          "ZE9yaWdpbhINCgV2YWx1ZRgBIAMoCRoqChlncm91cElkc1JlcGVhdGVkSW5j",
          "cmVtZW50Eg0KBXZhbHVlGAEgAygJGrgBChZncm91cElkc0ZpZWxkSW5jcmVt",
          "ZW50EkgKA2FsbBgBIAEoCzI5LnJvbXNnLkRCRnJpZW5kU3lzdGVtSW5mb0lu",
          "Y3JlbWVudC5ncm91cElkc1JlcGVhdGVkT3JpZ2luSAASSwoDaW5jGAIgASgL",
          "Mjwucm9tc2cuREJGcmllbmRTeXN0ZW1JbmZvSW5jcmVtZW50Lmdyb3VwSWRz",
          "UmVwZWF0ZWRJbmNyZW1lbnRIAEIHCgV2YWx1ZRqHAQobcmVjZW50bHlDaGF0",
          "c0ZpZWxkSW5jcmVtZW50EioKA2FsbBgBIAEoCzIbLnJvbXNnLkZyaWVuZENo",
          "YXRSZWNvcmRMaXN0SAASMwoDaW5jGAIgASgLMiQucm9tc2cuRnJpZW5kQ2hh",
          "dFJlY29yZExpc3RJbmNyZW1lbnRIAEIHCgV2YWx1ZRqCAQoWdG9wQ2hhdHNG",
          "aWVsZEluY3JlbWVudBIqCgNhbGwYASABKAsyGy5yb21zZy5GcmllbmRDaGF0",
          "UmVjb3JkTGlzdEgAEjMKA2luYxgCIAEoCzIkLnJvbXNnLkZyaWVuZENoYXRS",
          "ZWNvcmRMaXN0SW5jcmVtZW50SABCBwoFdmFsdWUagAEKHmZyaWVuZFBhcnRp",
          "dGlvbnNGaWVsZEluY3JlbWVudBIlCgNhbGwYASABKAsyFi5yb21zZy5Gcmll",
          "bmRHcm91cExpc3RIABIuCgNpbmMYAiABKAsyHy5yb21zZy5GcmllbmRHcm91",
          "cExpc3RJbmNyZW1lbnRIAEIHCgV2YWx1ZRpHCh1zZW5kR2lmdFJlY29yZHNS",
          "ZXBlYXRlZE9yaWdpbhImCgV2YWx1ZRgBIAMoCzIXLnJvbXNnLkZyaWVuZEdp",
          "ZnRSZWNvcmQaUwogc2VuZEdpZnRSZWNvcmRzUmVwZWF0ZWRJbmNyZW1lbnQS",
          "LwoFdmFsdWUYASADKAsyIC5yb21zZy5GcmllbmRHaWZ0UmVjb3JkSW5jcmVt",
          "ZW50Gs0BCh1zZW5kR2lmdFJlY29yZHNGaWVsZEluY3JlbWVudBJPCgNhbGwY",
          "ASABKAsyQC5yb21zZy5EQkZyaWVuZFN5c3RlbUluZm9JbmNyZW1lbnQuc2Vu",
          "ZEdpZnRSZWNvcmRzUmVwZWF0ZWRPcmlnaW5IABJSCgNpbmMYAiABKAsyQy5y",
          "b21zZy5EQkZyaWVuZFN5c3RlbUluZm9JbmNyZW1lbnQuc2VuZEdpZnRSZWNv",
          "cmRzUmVwZWF0ZWRJbmNyZW1lbnRIAEIHCgV2YWx1ZRpKCiByZWNlaXZlR2lm",
          "dFJlY29yZHNSZXBlYXRlZE9yaWdpbhImCgV2YWx1ZRgBIAMoCzIXLnJvbXNn",
          "LkZyaWVuZEdpZnRSZWNvcmQaVgojcmVjZWl2ZUdpZnRSZWNvcmRzUmVwZWF0",
          "ZWRJbmNyZW1lbnQSLwoFdmFsdWUYASADKAsyIC5yb21zZy5GcmllbmRHaWZ0",
          "UmVjb3JkSW5jcmVtZW50GtYBCiByZWNlaXZlR2lmdFJlY29yZHNGaWVsZElu",
          "Y3JlbWVudBJSCgNhbGwYASABKAsyQy5yb21zZy5EQkZyaWVuZFN5c3RlbUlu",
          "Zm9JbmNyZW1lbnQucmVjZWl2ZUdpZnRSZWNvcmRzUmVwZWF0ZWRPcmlnaW5I",
          "ABJVCgNpbmMYAiABKAsyRi5yb21zZy5EQkZyaWVuZFN5c3RlbUluZm9JbmNy",
          "ZW1lbnQucmVjZWl2ZUdpZnRSZWNvcmRzUmVwZWF0ZWRJbmNyZW1lbnRIAEIH",
          "CgV2YWx1ZRqGAQoacmVjZW50bHlEYXRhRmllbGRJbmNyZW1lbnQSKgoDYWxs",
          "GAEgASgLMhsucm9tc2cuRnJpZW5kQ2hhdFJlY29yZExpc3RIABIzCgNpbmMY",
          "AiABKAsyJC5yb21zZy5GcmllbmRDaGF0UmVjb3JkTGlzdEluY3JlbWVudEgA",
          "QgcKBXZhbHVlGiwKG293bmVyR3JvdXBJZHNSZXBlYXRlZE9yaWdpbhINCgV2",
          "YWx1ZRgBIAMoCRovCh5vd25lckdyb3VwSWRzUmVwZWF0ZWRJbmNyZW1lbnQS",
          "DQoFdmFsdWUYASADKAkaxwEKG293bmVyR3JvdXBJZHNGaWVsZEluY3JlbWVu",
          "dBJNCgNhbGwYASABKAsyPi5yb21zZy5EQkZyaWVuZFN5c3RlbUluZm9JbmNy",
          "ZW1lbnQub3duZXJHcm91cElkc1JlcGVhdGVkT3JpZ2luSAASUAoDaW5jGAIg",
          "ASgLMkEucm9tc2cuREJGcmllbmRTeXN0ZW1JbmZvSW5jcmVtZW50Lm93bmVy",
          "R3JvdXBJZHNSZXBlYXRlZEluY3JlbWVudEgAQgcKBXZhbHVlIpIBChtGcmll",
          "bmRDaGF0TGlzdEl0ZW1JbmNyZW1lbnQSKAoEdHlwZRgKIAEoDjIVLnJvbXNn",
          "LkZyaWVuZENoYXRUeXBlSACIAQESEwoGcm9sZUlkGBQgASgDSAGIAQESFAoH",
          "Z3JvdXBJZBgeIAEoCUgCiAEBQgcKBV90eXBlQgkKB19yb2xlSWRCCgoIX2dy",
          "b3VwSWQirAMKHUZyaWVuZENoYXRSZWNvcmRMaXN0SW5jcmVtZW50EkcKBWl0",
          "ZW1zGAogASgLMjgucm9tc2cuRnJpZW5kQ2hhdFJlY29yZExpc3RJbmNyZW1l",
          "bnQuaXRlbXNGaWVsZEluY3JlbWVudBo/ChNpdGVtc1JlcGVhdGVkT3JpZ2lu",
          "EigKBXZhbHVlGAEgAygLMhkucm9tc2cuRnJpZW5kQ2hhdExpc3RJdGVtGksK",
          "Fml0ZW1zUmVwZWF0ZWRJbmNyZW1lbnQSMQoFdmFsdWUYASADKAsyIi5yb21z",
          "Zy5GcmllbmRDaGF0TGlzdEl0ZW1JbmNyZW1lbnQaswEKE2l0ZW1zRmllbGRJ",
          "bmNyZW1lbnQSRwoDYWxsGAEgASgLMjgucm9tc2cuRnJpZW5kQ2hhdFJlY29y",
          "ZExpc3RJbmNyZW1lbnQuaXRlbXNSZXBlYXRlZE9yaWdpbkgAEkoKA2luYxgC",
          "IAEoCzI7LnJvbXNnLkZyaWVuZENoYXRSZWNvcmRMaXN0SW5jcmVtZW50Lml0",
          "ZW1zUmVwZWF0ZWRJbmNyZW1lbnRIAEIHCgV2YWx1ZSL/AgoZRnJpZW5kR2lm",
          "dFJlY29yZEluY3JlbWVudBITCgZzZW5kZXIYCiABKANIAIgBARIVCghyZWNl",
          "aXZlchgUIAEoA0gBiAEBEhMKBml0ZW1JZBgeIAEoA0gCiAEBEhIKBWNvdW50",
          "GCggASgFSAOIAQESGAoLaXNBbm9ueW1vdXMYMiABKAhIBIgBARIUCgdtZXNz",
          "YWdlGDwgASgJSAWIAQESFQoIc2VuZFRpbWUYRiABKANIBogBARIWCglhZmZl",
          "Y3Rpb24YUCABKAVIB4gBARIXCgpwb3B1bGFyaXR5GFogASgFSAiIAQESFQoI",
          "aW50aW1hY3kYZCABKAVICYgBAUIJCgdfc2VuZGVyQgsKCV9yZWNlaXZlckIJ",
          "CgdfaXRlbUlkQggKBl9jb3VudEIOCgxfaXNBbm9ueW1vdXNCCgoIX21lc3Nh",
          "Z2VCCwoJX3NlbmRUaW1lQgwKCl9hZmZlY3Rpb25CDQoLX3BvcHVsYXJpdHlC",
          "CwoJX2ludGltYWN5IpIDChRGcmllbmRHcm91cEluY3JlbWVudBIWCglncm91",
          "cE5hbWUYCiABKAlIAIgBARJICgptZW1iZXJMaXN0GBQgASgLMjQucm9tc2cu",
          "RnJpZW5kR3JvdXBJbmNyZW1lbnQubWVtYmVyTGlzdEZpZWxkSW5jcmVtZW50",
          "GikKGG1lbWJlckxpc3RSZXBlYXRlZE9yaWdpbhINCgV2YWx1ZRgBIAMoAxos",
          "ChttZW1iZXJMaXN0UmVwZWF0ZWRJbmNyZW1lbnQSDQoFdmFsdWUYASADKAMa",
          "sAEKGG1lbWJlckxpc3RGaWVsZEluY3JlbWVudBJDCgNhbGwYASABKAsyNC5y",
          "b21zZy5GcmllbmRHcm91cEluY3JlbWVudC5tZW1iZXJMaXN0UmVwZWF0ZWRP",
          "cmlnaW5IABJGCgNpbmMYAiABKAsyNy5yb21zZy5GcmllbmRHcm91cEluY3Jl",
          "bWVudC5tZW1iZXJMaXN0UmVwZWF0ZWRJbmNyZW1lbnRIAEIHCgV2YWx1ZUIM",
          "CgpfZ3JvdXBOYW1lItADChhGcmllbmRHcm91cExpc3RJbmNyZW1lbnQSVgoP",
          "Y3VzdG9tR3JvdXBMaXN0GAogASgLMj0ucm9tc2cuRnJpZW5kR3JvdXBMaXN0",
          "SW5jcmVtZW50LmN1c3RvbUdyb3VwTGlzdEZpZWxkSW5jcmVtZW50GkIKHWN1",
          "c3RvbUdyb3VwTGlzdFJlcGVhdGVkT3JpZ2luEiEKBXZhbHVlGAEgAygLMhIu",
          "cm9tc2cuRnJpZW5kR3JvdXAaTgogY3VzdG9tR3JvdXBMaXN0UmVwZWF0ZWRJ",
          "bmNyZW1lbnQSKgoFdmFsdWUYASADKAsyGy5yb21zZy5GcmllbmRHcm91cElu",
          "Y3JlbWVudBrHAQodY3VzdG9tR3JvdXBMaXN0RmllbGRJbmNyZW1lbnQSTAoD",
          "YWxsGAEgASgLMj0ucm9tc2cuRnJpZW5kR3JvdXBMaXN0SW5jcmVtZW50LmN1",
          "c3RvbUdyb3VwTGlzdFJlcGVhdGVkT3JpZ2luSAASTwoDaW5jGAIgASgLMkAu",
          "cm9tc2cuRnJpZW5kR3JvdXBMaXN0SW5jcmVtZW50LmN1c3RvbUdyb3VwTGlz",
          "dFJlcGVhdGVkSW5jcmVtZW50SABCBwoFdmFsdWViBnByb3RvMw=="));
      // The dependency array is checked against the imports recorded in the decoded bytes, so its
      // length and order must stay in step with them. The two leading nulls mean no file-level
      // enums or extensions are bound. Message bindings are matched to descriptor messages by
      // position, and nested arrays to nested messages the same way, so reordering entries
      // misbinds types. In each entry the first name array lists properties in field order; the
      // second lists one-of names. FriendChatListItemIncrement and FriendGiftRecordIncrement
      // repeat every property there, so each field sits alone in a one-of and an unset field can
      // be told from one holding its default. FriendGroupIncrement does this only for GroupName.
      // Each "FieldIncrement" type puts All and Inc in the one-of "Value", so setting one clears
      // the other.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Romsg.APIErrorReflection.Descriptor, global::Norviro.Client2ServiceReflection.Descriptor, global::Romsg.FieldOptionReflection.Descriptor, global::Tencent.IM.GMChatReflection.Descriptor, global::Romsg.MGAchievementReflection.Descriptor, global::Romsg.MGActivityReflection.Descriptor, global::Romsg.MGAdventureReflection.Descriptor, global::Romsg.MGAdventureGroupReflection.Descriptor, global::Romsg.MGAFKReflection.Descriptor, global::Romsg.MGAreaConcurReflection.Descriptor, global::Romsg.MGAuctionReflection.Descriptor, global::Romsg.MGBarroomReflection.Descriptor, global::Romsg.MGBaseReflection.Descriptor, global::Romsg.MGBaseMgrReflection.Descriptor, global::Romsg.MGBlueDbgReflection.Descriptor, global::Romsg.MGBroadCastReflection.Descriptor, global::Romsg.MGCardReflection.Descriptor, global::Romsg.MGCareerSpecialReflection.Descriptor, global::Romsg.MGCellReflection.Descriptor, global::Romsg.MGCellMgrReflection.Descriptor, global::Romsg.MGChatReflection.Descriptor, global::Romsg.MGChickenReflection.Descriptor, global::Romsg.MGCommonReflection.Descriptor, global::Romsg.MGDBReflection.Descriptor, global::Romsg.MGDefineReflection.Descriptor, global::Romsg.MGDragonIslandReflection.Descriptor, global::Romsg.MGDungeonReflection.Descriptor, global::Romsg.MGEmblemReflection.Descriptor, global::Romsg.MGEmojiPlayReflection.Descriptor, global::Romsg.MGEntityReflection.Descriptor, global::Romsg.MGEquipmentReflection.Descriptor, global::Romsg.MGFirstHeartReflection.Descriptor, global::Romsg.MGFlyingDragonReflection.Descriptor, global::Romsg.MGFriendReflection.Descriptor, global::Romsg.MGFunctionReflection.Descriptor, global::Romsg.MGGatewayReflection.Descriptor, global::Romsg.MGGenreReflection.Descriptor, global::Romsg.MGGlobalCacheReflection.Descriptor, global::Romsg.MGGuideReflection.Descriptor, global::Romsg.MGGuildReflection.Descriptor, global::Romsg.MGGuildBlackMarketReflection.Descriptor, global::Romsg.MGGuildCampFireReflection.Descriptor, global::Romsg.MGGuildDraculaWeddingInitReflection.Descriptor, global::Romsg.MGGuildDraculaWeddingReflection.Descriptor, global::Romsg.MGGuildLeagueReflection.Descriptor, global::Romsg.MGGuildVoiceChannelReflection.Descriptor, global::Romsg.MGHeroicSpiritReflection.Descriptor, global::Romsg.MGHiddenTreasureReflection.Descriptor, global::Romsg.MGIDIPReflection.Descriptor, global::Romsg.MGIDIPSerialNumberReflection.Descriptor, global::Romsg.MGInteractReflection.Descriptor, global::Romsg.MGLeaderBoardClientReflection.Descriptor, global::Romsg.MGLibraryReflection.Descriptor, global::Romsg.MGLifejobReflection.Descriptor, global::Romsg.MGLoginReflection.Descriptor, global::Romsg.MGLotteryReflection.Descriptor, global::Romsg.MGMailReflection.Descriptor, global::MapProto.MGMapDataReflection.Descriptor, global::Romsg.MGMatchReflection.Descriptor, global::Romsg.MGMountReflection.Descriptor, global::Romsg.MGMoverReflection.Descriptor, global::Romsg.MGMultiDungeonReflection.Descriptor, global::Romsg.MGMVPReflection.Descriptor, global::Romsg.MGNewActivityReflection.Descriptor, global::Romsg.MGPackReflection.Descriptor, global::Romsg.MGParagonReflection.Descriptor, global::Romsg.MGPayReflection.Descriptor, global::Romsg.MGPersonalReflection.Descriptor, global::Romsg.MGPetReflection.Descriptor, global::Romsg.MGPlayerReflection.Descriptor, global::Romsg.MGPlayerOfflineMessageReflection.Descriptor, global::Romsg.MGPlayMethodReflection.Descriptor, global::Romsg.MGPlotActingReflection.Descriptor, global::Romsg.MGPublicChatReflection.Descriptor, global::Romsg.MGPublicServerReflection.Descriptor, global::Romsg.MGRainbowKoiInitReflection.Descriptor, global::EZ.MGRelationshipReflection.Descriptor, global::Romsg.MGSceneReflection.Descriptor, global::Clientromsg.MGSceneStreamReflection.Descriptor, global::Romsg.MGSeasonReflection.Descriptor, global::Romsg.MGSeasonPageReflection.Descriptor, global::Romsg.MGSeasonRefineReflection.Descriptor, global::Romsg.MGSeasonTalentReflection.Descriptor, global::Romsg.MGServerClientMsgReflection.Descriptor, global::Romsg.MGSettingReflection.Descriptor, global::Romsg.MGShopReflection.Descriptor, global::Romsg.MGSiegeReflection.Descriptor, global::Romsg.MGSkillReflection.Descriptor, global::Romsg.MGSkillGrowthReflection.Descriptor, global::Romsg.MGSocialOutfitReflection.Descriptor, global::Romsg.MGSpecialEffectReflection.Descriptor, global::Romsg.MGStageRewardsReflection.Descriptor, global::Romsg.MGStallsReflection.Descriptor, global::Romsg.MGStateReflection.Descriptor, global::Romsg.MGStatisticsReflection.Descriptor, global::Romsg.MGStorageHoleReflection.Descriptor, global::Romsg.MGTaskReflection.Descriptor, global::Romsg.MGTeamReflection.Descriptor, global::Romsg.MGTerritoryAuctionReflection.Descriptor, global::Romsg.MGTerritoryWarsReflection.Descriptor, global::Romsg.MGThreeDayReflection.Descriptor, global::Romsg.MGTitleReflection.Descriptor, global::Romsg.MGTotemReflection.Descriptor, global::Romsg.MGTradeCenterReflection.Descriptor, global::Romsg.MGTradeMarketReflection.Descriptor, global::Romsg.MGTrainingReflection.Descriptor, global::Romsg.MGTransActionReflection.Descriptor, global::Romsg.MGTypeWriterReflection.Descriptor, global::Romsg.MGWardRobeReflection.Descriptor, global::Romsg.MGWorldExplorationReflection.Descriptor, global::Romsg.MGZoneReflection.Descriptor },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBFriendSystemInfoIncrement), global::Romsg.DBFriendSystemInfoIncrement.Parser, new[]{ "GroupIds", "RecentlyChats", "TopChats", "FriendPartitions", "SendGiftRecords", "ReceiveGiftRecords", "RecentlyData", "OwnerGroupIds" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBFriendSystemInfoIncrement.Types.groupIdsRepeatedOrigin), global::Romsg.DBFriendSystemInfoIncrement.Types.groupIdsRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBFriendSystemInfoIncrement.Types.groupIdsRepeatedIncrement), global::Romsg.DBFriendSystemInfoIncrement.Types.groupIdsRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBFriendSystemInfoIncrement.Types.groupIdsFieldIncrement), global::Romsg.DBFriendSystemInfoIncrement.Types.groupIdsFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBFriendSystemInfoIncrement.Types.recentlyChatsFieldIncrement), global::Romsg.DBFriendSystemInfoIncrement.Types.recentlyChatsFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBFriendSystemInfoIncrement.Types.topChatsFieldIncrement), global::Romsg.DBFriendSystemInfoIncrement.Types.topChatsFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBFriendSystemInfoIncrement.Types.friendPartitionsFieldIncrement), global::Romsg.DBFriendSystemInfoIncrement.Types.friendPartitionsFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBFriendSystemInfoIncrement.Types.sendGiftRecordsRepeatedOrigin), global::Romsg.DBFriendSystemInfoIncrement.Types.sendGiftRecordsRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBFriendSystemInfoIncrement.Types.sendGiftRecordsRepeatedIncrement), global::Romsg.DBFriendSystemInfoIncrement.Types.sendGiftRecordsRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBFriendSystemInfoIncrement.Types.sendGiftRecordsFieldIncrement), global::Romsg.DBFriendSystemInfoIncrement.Types.sendGiftRecordsFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBFriendSystemInfoIncrement.Types.receiveGiftRecordsRepeatedOrigin), global::Romsg.DBFriendSystemInfoIncrement.Types.receiveGiftRecordsRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBFriendSystemInfoIncrement.Types.receiveGiftRecordsRepeatedIncrement), global::Romsg.DBFriendSystemInfoIncrement.Types.receiveGiftRecordsRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBFriendSystemInfoIncrement.Types.receiveGiftRecordsFieldIncrement), global::Romsg.DBFriendSystemInfoIncrement.Types.receiveGiftRecordsFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBFriendSystemInfoIncrement.Types.recentlyDataFieldIncrement), global::Romsg.DBFriendSystemInfoIncrement.Types.recentlyDataFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBFriendSystemInfoIncrement.Types.ownerGroupIdsRepeatedOrigin), global::Romsg.DBFriendSystemInfoIncrement.Types.ownerGroupIdsRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBFriendSystemInfoIncrement.Types.ownerGroupIdsRepeatedIncrement), global::Romsg.DBFriendSystemInfoIncrement.Types.ownerGroupIdsRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBFriendSystemInfoIncrement.Types.ownerGroupIdsFieldIncrement), global::Romsg.DBFriendSystemInfoIncrement.Types.ownerGroupIdsFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.FriendChatListItemIncrement), global::Romsg.FriendChatListItemIncrement.Parser, new[]{ "Type", "RoleId", "GroupId" }, new[]{ "Type", "RoleId", "GroupId" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.FriendChatRecordListIncrement), global::Romsg.FriendChatRecordListIncrement.Parser, new[]{ "Items" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.FriendChatRecordListIncrement.Types.itemsRepeatedOrigin), global::Romsg.FriendChatRecordListIncrement.Types.itemsRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.FriendChatRecordListIncrement.Types.itemsRepeatedIncrement), global::Romsg.FriendChatRecordListIncrement.Types.itemsRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.FriendChatRecordListIncrement.Types.itemsFieldIncrement), global::Romsg.FriendChatRecordListIncrement.Types.itemsFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.FriendGiftRecordIncrement), global::Romsg.FriendGiftRecordIncrement.Parser, new[]{ "Sender", "Receiver", "ItemId", "Count", "IsAnonymous", "Message", "SendTime", "Affection", "Popularity", "Intimacy" }, new[]{ "Sender", "Receiver", "ItemId", "Count", "IsAnonymous", "Message", "SendTime", "Affection", "Popularity", "Intimacy" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.FriendGroupIncrement), global::Romsg.FriendGroupIncrement.Parser, new[]{ "GroupName", "MemberList" }, new[]{ "GroupName" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.FriendGroupIncrement.Types.memberListRepeatedOrigin), global::Romsg.FriendGroupIncrement.Types.memberListRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.FriendGroupIncrement.Types.memberListRepeatedIncrement), global::Romsg.FriendGroupIncrement.Types.memberListRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.FriendGroupIncrement.Types.memberListFieldIncrement), global::Romsg.FriendGroupIncrement.Types.memberListFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.FriendGroupListIncrement), global::Romsg.FriendGroupListIncrement.Parser, new[]{ "CustomGroupList" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.FriendGroupListIncrement.Types.customGroupListRepeatedOrigin), global::Romsg.FriendGroupListIncrement.Types.customGroupListRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.FriendGroupListIncrement.Types.customGroupListRepeatedIncrement), global::Romsg.FriendGroupListIncrement.Types.customGroupListRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.FriendGroupListIncrement.Types.customGroupListFieldIncrement), global::Romsg.FriendGroupListIncrement.Types.customGroupListFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null)})
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
