#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  /// <summary>Holder for reflection information generated from MGMVP_Increment.proto</summary>
  public static partial class MGMVPIncrementReflection {

    #region Descriptor
    /// <summary>
    /// Assigned once, by the static constructor, before any code can read it, and never reassigned
    /// afterwards, so every caller shares the same descriptor instance and the same message, field
    /// and oneof descriptors hanging off it.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Callers use this to reach the metadata for MVPInfoIncrement and the other messages named in
    /// the constructor's type table; for example, Descriptor.MessageTypes lists the top-level
    /// messages in the same order as that table. Reading this property starts the static
    /// constructor if nothing else in the class has triggered it yet.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns the field with no lock and no null check, because the runtime runs the static
      // constructor to completion, once and thread-safely, before this getter can execute. If that
      // constructor threw, every later access raises TypeInitializationException rather than
      // returning null.
      get { return descriptor; }
    }
    /// <summary>
    /// The steps must run in this order. First the bytes are decoded, then the dependency array is
    /// built, and only then is FromGeneratedCode called, because the descriptor cannot be linked
    /// until every type it refers to is available. Reading each dependency's Descriptor property
    /// runs that class's own static constructor first, so the imported files are built before this
    /// one.
    /// </summary>
    static MGMVPIncrementReflection() {
      // The base64 pieces are joined with string.Concat and decoded into a single contiguous byte
      // array, which holds a serialized FileDescriptorProto; FromBase64String throws
      // FormatException if the joined text is malformed. The message, field and oneof entries
      // inside these bytes are paired by position with the type table passed below, so the bytes
      // and the table have to change together.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChZNR19NVlBfSW5jcmVtZW50LnByb3RvEgVyb21zZxoOQVBJRXJyb3IucHJv",
            "dG8aFGNsaWVudDJzZXJ2aWNlLnByb3RvGhFGaWVsZE9wdGlvbi5wcm90bxoN",
            "R01fQ2hhdC5wcm90bxoUTUdfQWNoaWV2ZW1lbnQucHJvdG8aEU1HX0FjdGl2",
            "aXR5LnByb3RvGhJNR19BZHZlbnR1cmUucHJvdG8aF01HX0FkdmVudHVyZUdy",
            "b3VwLnByb3RvGgxNR19BRksucHJvdG8aE01HX0FyZWFDb25jdXIucHJvdG8a",
            "EE1HX0F1Y3Rpb24ucHJvdG8aEE1HX0JhcnJvb20ucHJvdG8aDU1HX0Jhc2Uu",
            "cHJvdG8aEE1HX0Jhc2VNZ3IucHJvdG8aEE1HX0JsdWVEYmcucHJvdG8aEk1H",
            "X0Jyb2FkQ2FzdC5wcm90bxoNTUdfQ2FyZC5wcm90bxoWTUdfQ2FyZWVyU3Bl",
            "Y2lhbC5wcm90bxoNTUdfQ2VsbC5wcm90bxoQTUdfQ2VsbE1nci5wcm90bxoN",
            "TUdfQ2hhdC5wcm90bxoQTUdfQ2hpY2tlbi5wcm90bxoZTUdfQ29tbW9uX0lu",
            "Y3JlbWVudC5wcm90bxoPTUdfQ29tbW9uLnByb3RvGgtNR19EQi5wcm90bxoP",
            "TUdfRGVmaW5lLnByb3RvGhVNR19EcmFnb25Jc2xhbmQucHJvdG8aEE1HX0R1",
            "bmdlb24ucHJvdG8aD01HX0VtYmxlbS5wcm90bxoSTUdfRW1vamlQbGF5LnBy",
            "b3RvGg9NR19FbnRpdHkucHJvdG8aEk1HX0VxdWlwbWVudC5wcm90bxoTTUdf",
            "Rmlyc3RIZWFydC5wcm90bxoVTUdfRmx5aW5nRHJhZ29uLnByb3RvGg9NR19G",
            "cmllbmQucHJvdG8aEU1HX0Z1bmN0aW9uLnByb3RvGhBNR19HYXRld2F5LnBy",
            "b3RvGg5NR19HZW5yZS5wcm90bxoUTUdfR2xvYmFsQ2FjaGUucHJvdG8aDk1H",
            "X0d1aWRlLnByb3RvGg5NR19HdWlsZC5wcm90bxoZTUdfR3VpbGRCbGFja01h",
            "cmtldC5wcm90bxoWTUdfR3VpbGRDYW1wRmlyZS5wcm90bxohTUdfR3VpbGRE",
            "cmFjdWxhV2VkZGluZ19Jbml0LnByb3RvGhxNR19HdWlsZERyYWN1bGFXZWRk",
            "aW5nLnByb3RvGhRNR19HdWlsZExlYWd1ZS5wcm90bxoaTUdfR3VpbGRWb2lj",
            "ZUNoYW5uZWwucHJvdG8aFU1HX0hlcm9pY1NwaXJpdC5wcm90bxoXTUdfSGlk",
            "ZGVuVHJlYXN1cmUucHJvdG8aDU1HX0lESVAucHJvdG8aGU1HX0lESVBTZXJp",
            "YWxOdW1iZXIucHJvdG8aEU1HX0ludGVyYWN0LnByb3RvGhpNR19MZWFkZXJC",
            "b2FyZENsaWVudC5wcm90bxoQTUdfTGlicmFyeS5wcm90bxoQTUdfTGlmZWpv",
            "Yi5wcm90bxoOTUdfTG9naW4ucHJvdG8aEE1HX0xvdHRlcnkucHJvdG8aDU1H",
            "X01haWwucHJvdG8aEE1HX01hcERhdGEucHJvdG8aDk1HX01hdGNoLnByb3Rv",
            "Gg5NR19Nb3VudC5wcm90bxoOTUdfTW92ZXIucHJvdG8aFU1HX011bHRpRHVu",
            "Z2Vvbi5wcm90bxoMTUdfTVZQLnByb3RvGhRNR19OZXdBY3Rpdml0eS5wcm90",
            "bxoNTUdfUGFjay5wcm90bxoQTUdfUGFyYWdvbi5wcm90bxoMTUdfUGF5LnBy",
            "b3RvGhFNR19QZXJzb25hbC5wcm90bxoMTUdfUGV0LnByb3RvGg9NR19QbGF5",
            "ZXIucHJvdG8aHU1HX1BsYXllck9mZmxpbmVNZXNzYWdlLnByb3RvGhNNR19Q",
            "bGF5TWV0aG9kLnByb3RvGhNNR19QbG90QWN0aW5nLnByb3RvGhNNR19QdWJs",
            "aWNDaGF0LnByb3RvGhVNR19QdWJsaWNTZXJ2ZXIucHJvdG8aGE1HX1JhaW5i",
            "b3dLb2lfSW5pdC5wcm90bxoVTUdfUmVsYXRpb25zaGlwLnByb3RvGg5NR19T",
            "Y2VuZS5wcm90bxoUTUdfU2NlbmVTdHJlYW0ucHJvdG8aD01HX1NlYXNvbi5w",
            "cm90bxoTTUdfU2Vhc29uUGFnZS5wcm90bxoVTUdfU2Vhc29uUmVmaW5lLnBy",
            "b3RvGhVNR19TZWFzb25UYWxlbnQucHJvdG8aGE1HX1NlcnZlckNsaWVudE1z",
            "Zy5wcm90bxoQTUdfU2V0dGluZy5wcm90bxoNTUdfU2hvcC5wcm90bxoOTUdf",
            "U2llZ2UucHJvdG8aDk1HX1NraWxsLnByb3RvGhRNR19Ta2lsbEdyb3d0aC5w",
            "cm90bxoVTUdfU29jaWFsT3V0Zml0LnByb3RvGhZNR19TcGVjaWFsRWZmZWN0",
            "LnByb3RvGhVNR19TdGFnZVJld2FyZHMucHJvdG8aD01HX1N0YWxscy5wcm90",
            "bxoOTUdfU3RhdGUucHJvdG8aE01HX1N0YXRpc3RpY3MucHJvdG8aFE1HX1N0",
            "b3JhZ2VIb2xlLnByb3RvGg1NR19UYXNrLnByb3RvGg1NR19UZWFtLnByb3Rv",
            "GhlNR19UZXJyaXRvcnlBdWN0aW9uLnByb3RvGhZNR19UZXJyaXRvcnlXYXJz",
            "LnByb3RvGhFNR19UaHJlZURheS5wcm90bxoOTUdfVGl0bGUucHJvdG8aDk1H",
            "X1RvdGVtLnByb3RvGhRNR19UcmFkZUNlbnRlci5wcm90bxoUTUdfVHJhZGVN",
            "YXJrZXQucHJvdG8aEU1HX1RyYWluaW5nLnByb3RvGhRNR19UcmFuc0FjdGlv",
            "bi5wcm90bxoTTUdfVHlwZVdyaXRlci5wcm90bxoRTUdfV2FyZFJvYmUucHJv",
            "dG8aGU1HX1dvcmxkRXhwbG9yYXRpb24ucHJvdG8aDU1HX1pvbmUucHJvdG8i",
            "4QgKEE1WUEluZm9JbmNyZW1lbnQSHQoQc2VydmVyX29wZW5fdGltZRgUIAEo",
            "A0gAiAEBEhMKBmNmZ19pZBgeIAEoA0gBiAEBEhIKBWxldmVsGCggASgFSAKI",
            "AQESEwoGbWFwX2lkGDIgASgDSAOIAQESDwoCaHAYPCABKANIBIgBARITCgZt",
            "YXhfaHAYRiABKANIBYgBARIkCgVzdGF0ZRhQIAEoDjIQLnJvbXNnLk1WUF9T",
            "VEFURUgGiAEBEhgKC2NoYW5nZV90aW1lGFogASgDSAeIAQESHAoPZmlyc3Rf",
            "cGxheWVyX2lkGGQgASgDSAiIAQESGgoNZW5kX3BsYXllcl9pZBhuIAEoA0gJ",
            "iAEBEjwKC3BsYXllcl9pbmZvGHggAygLMicucm9tc2cuTVZQSW5mb0luY3Jl",
            "bWVudC5QbGF5ZXJJbmZvRW50cnkSGQoLY3JlYXRlX3RpbWUYggEgASgDSAqI",
            "AQESGAoKc2Vhc29uQXJlYRiWASABKANIC4gBARI/CgdkZWFkX21zGKABIAEo",
            "CzItLnJvbXNnLk1WUEluZm9JbmNyZW1lbnQuZGVhZF9tc0ZpZWxkSW5jcmVt",
            "ZW50GpoBChlwbGF5ZXJfaW5mb0ZpZWxkSW5jcmVtZW50Ei0KA2FsbBgBIAEo",
            "CzIeLnJvbXNnLk1WUFBsYXllclN0YXRpc3RpY3NJbmZvSAASNgoDaW5jGAIg",
            "ASgLMicucm9tc2cuTVZQUGxheWVyU3RhdGlzdGljc0luZm9JbmNyZW1lbnRI",
            "ABINCgNkZWwYAyABKAhIAEIHCgV2YWx1ZRomChVkZWFkX21zUmVwZWF0ZWRP",
            "cmlnaW4SDQoFdmFsdWUYASADKAMaKQoYZGVhZF9tc1JlcGVhdGVkSW5jcmVt",
            "ZW50Eg0KBXZhbHVlGAEgAygDGp8BChVkZWFkX21zRmllbGRJbmNyZW1lbnQS",
            "PAoDYWxsGAEgASgLMi0ucm9tc2cuTVZQSW5mb0luY3JlbWVudC5kZWFkX21z",
            "UmVwZWF0ZWRPcmlnaW5IABI/CgNpbmMYAiABKAsyMC5yb21zZy5NVlBJbmZv",
            "SW5jcmVtZW50LmRlYWRfbXNSZXBlYXRlZEluY3JlbWVudEgAQgcKBXZhbHVl",
            "GmQKD1BsYXllckluZm9FbnRyeRILCgNrZXkYASABKAMSQAoFdmFsdWUYAiAB",
            "KAsyMS5yb21zZy5NVlBJbmZvSW5jcmVtZW50LnBsYXllcl9pbmZvRmllbGRJ",
            "bmNyZW1lbnQ6AjgBQhMKEV9zZXJ2ZXJfb3Blbl90aW1lQgkKB19jZmdfaWRC",
            "CAoGX2xldmVsQgkKB19tYXBfaWRCBQoDX2hwQgkKB19tYXhfaHBCCAoGX3N0",
            "YXRlQg4KDF9jaGFuZ2VfdGltZUISChBfZmlyc3RfcGxheWVyX2lkQhAKDl9l",
            "bmRfcGxheWVyX2lkQg4KDF9jcmVhdGVfdGltZUINCgtfc2Vhc29uQXJlYSKM",
            "AQobTVZQUGxheWVyQXdhcmRJdGVtSW5jcmVtZW50EhQKB2l0ZW1faWQYCiAB",
            "KANIAIgBARISCgVjb3VudBgUIAEoA0gBiAEBEiYKAnRwGB4gASgOMhUucm9t",
            "c2cuTVZQX0FXQVJEX1RZUEVIAogBAUIKCghfaXRlbV9pZEIICgZfY291bnRC",
            "BQoDX3RwIvQBChZNVlBQbGF5ZXJJbmZvSW5jcmVtZW50EhYKCXBsYXllcl9p",
            "ZBgKIAEoA0gAiAEBEhYKCWZpcnN0X251bRgUIAEoA0gBiAEBEhQKB2VuZF9u",
            "dW0YHiABKANIAogBARIVCghqb2luX251bRgoIAEoA0gDiAEBEhUKCHRlYW1f",
            "bnVtGDIgASgDSASIAQESFgoJbGFzdF90aW1lGDwgASgDSAWIAQFCDAoKX3Bs",
            "YXllcl9pZEIMCgpfZmlyc3RfbnVtQgoKCF9lbmRfbnVtQgsKCV9qb2luX251",
            "bUILCglfdGVhbV9udW1CDAoKX2xhc3RfdGltZSLhBQogTVZQUGxheWVyU3Rh",
            "dGlzdGljc0luZm9JbmNyZW1lbnQSFgoJcGxheWVyX2lkGAogASgDSACIAQES",
            "FAoHdGVhbV9pZBgUIAEoA0gBiAEBEhUKCHRlYW1faWR4GB4gASgFSAKIAQES",
            "EwoGYXR0YWNrGCggASgDSAOIAQESGAoLYXR0YWNrX3RpbWUYMiABKANIBIgB",
            "ARIWCgliZV9hdHRhY2sYPCABKANIBYgBARIbCg5iZV9hdHRhY2tfdGltZRhG",
            "IAEoA0gGiAEBEhEKBGN1cmUYUCABKANIB4gBARIWCgljdXJlX3RpbWUYWiAB",
            "KANICIgBARIRCgRkZWFkGGQgASgDSAmIAQESEgoFbGV2ZWwYbiABKAVICogB",
            "ARIQCgNqb2IYeCABKAVIC4gBARJNCgZwYXJhbXMYggEgASgLMjwucm9tc2cu",
            "TVZQUGxheWVyU3RhdGlzdGljc0luZm9JbmNyZW1lbnQucGFyYW1zRmllbGRJ",
            "bmNyZW1lbnQSGgoMc2NlbmVFbnRyeUlkGIwBIAEoA0gMiAEBEhQKBmxpbmVJ",
            "ZBiWASABKAVIDYgBARp+ChRwYXJhbXNGaWVsZEluY3JlbWVudBIpCgNhbGwY",
            "ASABKAsyGi5yb21zZy5Bd2FyZENvbmRpdGlvblBhcmFtSAASMgoDaW5jGAIg",
            "ASgLMiMucm9tc2cuQXdhcmRDb25kaXRpb25QYXJhbUluY3JlbWVudEgAQgcK",
            "BXZhbHVlQgwKCl9wbGF5ZXJfaWRCCgoIX3RlYW1faWRCCwoJX3RlYW1faWR4",
            "QgkKB19hdHRhY2tCDgoMX2F0dGFja190aW1lQgwKCl9iZV9hdHRhY2tCEQoP",
            "X2JlX2F0dGFja190aW1lQgcKBV9jdXJlQgwKCl9jdXJlX3RpbWVCBwoFX2Rl",
            "YWRCCAoGX2xldmVsQgYKBF9qb2JCDwoNX3NjZW5lRW50cnlJZEIJCgdfbGlu",
            "ZUlkIo4EChxNVlBSZXBvcnRQbGF5ZXJJbmZvSW5jcmVtZW50EhYKCXBsYXll",
            "cl9pZBgKIAEoA0gAiAEBEkYKBWl0ZW1zGBQgASgLMjcucm9tc2cuTVZQUmVw",
            "b3J0UGxheWVySW5mb0luY3JlbWVudC5pdGVtc0ZpZWxkSW5jcmVtZW50EhMK",
            "BnBhcmFtMRgeIAEoA0gBiAEBEhMKBnBhcmFtMhgoIAEoA0gCiAEBGj8KE2l0",
            "ZW1zUmVwZWF0ZWRPcmlnaW4SKAoFdmFsdWUYASADKAsyGS5yb21zZy5NVlBQ",
            "bGF5ZXJBd2FyZEl0ZW0aSwoWaXRlbXNSZXBlYXRlZEluY3JlbWVudBIxCgV2",
            "YWx1ZRgBIAMoCzIiLnJvbXNnLk1WUFBsYXllckF3YXJkSXRlbUluY3JlbWVu",
            "dBqxAQoTaXRlbXNGaWVsZEluY3JlbWVudBJGCgNhbGwYASABKAsyNy5yb21z",
            "Zy5NVlBSZXBvcnRQbGF5ZXJJbmZvSW5jcmVtZW50Lml0ZW1zUmVwZWF0ZWRP",
            "cmlnaW5IABJJCgNpbmMYAiABKAsyOi5yb21zZy5NVlBSZXBvcnRQbGF5ZXJJ",
            "bmZvSW5jcmVtZW50Lml0ZW1zUmVwZWF0ZWRJbmNyZW1lbnRIAEIHCgV2YWx1",
            "ZUIMCgpfcGxheWVyX2lkQgkKB19wYXJhbTFCCQoHX3BhcmFtMiLwBQoaTVZQ",
            "UmVwb3J0UmFua0luZm9JbmNyZW1lbnQSEwoGY2ZnX2lkGAogASgDSACIAQES",
            "IwoCdHAYFCABKA4yEi5yb21zZy5NVlBSYW5rVHlwZUgBiAEBEhwKD2ZpcnN0",
            "X3BsYXllcl9pZBgeIAEoA0gCiAEBEhoKDWVuZF9wbGF5ZXJfaWQYKCABKANI",
            "A4gBARIXCgp0aW1lX3N0YW1wGDIgASgDSASIAQESRAoFdGVhbXMYPCABKAsy",
            "NS5yb21zZy5NVlBSZXBvcnRSYW5rSW5mb0luY3JlbWVudC50ZWFtc0ZpZWxk",
            "SW5jcmVtZW50EhQKB2RlYWRfbXMYRiABKANIBYgBARIbCg5yYXJlX3BsYXll",
            "cl9pZBhQIAEoA0gGiAEBEhkKDHJhcmVfdGVhbV9pZBhaIAEoA0gHiAEBGj4K",
            "E3RlYW1zUmVwZWF0ZWRPcmlnaW4SJwoFdmFsdWUYASADKAsyGC5yb21zZy5N",
            "VlBSZXBvcnRUZWFtSW5mbxpKChZ0ZWFtc1JlcGVhdGVkSW5jcmVtZW50EjAK",
            "BXZhbHVlGAEgAygLMiEucm9tc2cuTVZQUmVwb3J0VGVhbUluZm9JbmNyZW1l",
            "bnQarQEKE3RlYW1zRmllbGRJbmNyZW1lbnQSRAoDYWxsGAEgASgLMjUucm9t",
            "c2cuTVZQUmVwb3J0UmFua0luZm9JbmNyZW1lbnQudGVhbXNSZXBlYXRlZE9y",
            "aWdpbkgAEkcKA2luYxgCIAEoCzI4LnJvbXNnLk1WUFJlcG9ydFJhbmtJbmZv",
            "SW5jcmVtZW50LnRlYW1zUmVwZWF0ZWRJbmNyZW1lbnRIAEIHCgV2YWx1ZUIJ",
            "CgdfY2ZnX2lkQgUKA190cEISChBfZmlyc3RfcGxheWVyX2lkQhAKDl9lbmRf",
            "cGxheWVyX2lkQg0KC190aW1lX3N0YW1wQgoKCF9kZWFkX21zQhEKD19yYXJl",
            "X3BsYXllcl9pZEIPCg1fcmFyZV90ZWFtX2lkIrgEChpNVlBSZXBvcnRUZWFt",
            "SW5mb0luY3JlbWVudBIUCgd0ZWFtX2lkGAogASgDSACIAQESFgoJbGVhZGVy",
            "X2lkGBQgASgDSAGIAQESSAoHcGxheWVycxgeIAEoCzI3LnJvbXNnLk1WUFJl",
            "cG9ydFRlYW1JbmZvSW5jcmVtZW50LnBsYXllcnNGaWVsZEluY3JlbWVudBIT",
            "CgZwYXJhbTEYKCABKANIAogBARITCgZwYXJhbTIYMiABKANIA4gBARpCChVw",
            "bGF5ZXJzUmVwZWF0ZWRPcmlnaW4SKQoFdmFsdWUYASADKAsyGi5yb21zZy5N",
            "VlBSZXBvcnRQbGF5ZXJJbmZvGk4KGHBsYXllcnNSZXBlYXRlZEluY3JlbWVu",
            "dBIyCgV2YWx1ZRgBIAMoCzIjLnJvbXNnLk1WUFJlcG9ydFBsYXllckluZm9J",
            "bmNyZW1lbnQaswEKFXBsYXllcnNGaWVsZEluY3JlbWVudBJGCgNhbGwYASAB",
            "KAsyNy5yb21zZy5NVlBSZXBvcnRUZWFtSW5mb0luY3JlbWVudC5wbGF5ZXJz",
            "UmVwZWF0ZWRPcmlnaW5IABJJCgNpbmMYAiABKAsyOi5yb21zZy5NVlBSZXBv",
            "cnRUZWFtSW5mb0luY3JlbWVudC5wbGF5ZXJzUmVwZWF0ZWRJbmNyZW1lbnRI",
            "AEIHCgV2YWx1ZUIKCghfdGVhbV9pZEIMCgpfbGVhZGVyX2lkQgkKB19wYXJh",
            "bTFCCQoHX3BhcmFtMmIGcHJvdG8z"));
      // The dependency array must match the imports recorded in the bytes in both count and order,
      // because the library checks them by position and throws if they differ. Each entry in the
      // type table pairs a message with its class, its Parser, its property names, its oneof names
      // and its nested types, all matched by position. Each scalar field also appears as a
      // one-member oneof, which gives it Has/Clear presence tracking; message fields such as
      // PlayerInfo or Teams do not. In the nested FieldIncrement types, All, Inc and, where
      // present, Del share the oneof Value, so setting one clears the others.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Romsg.APIErrorReflection.Descriptor, global::Norviro.Client2ServiceReflection.Descriptor, global::Romsg.FieldOptionReflection.Descriptor, global::Tencent.IM.GMChatReflection.Descriptor, global::Romsg.MGAchievementReflection.Descriptor, global::Romsg.MGActivityReflection.Descriptor, global::Romsg.MGAdventureReflection.Descriptor, global::Romsg.MGAdventureGroupReflection.Descriptor, global::Romsg.MGAFKReflection.Descriptor, global::Romsg.MGAreaConcurReflection.Descriptor, global::Romsg.MGAuctionReflection.Descriptor, global::Romsg.MGBarroomReflection.Descriptor, global::Romsg.MGBaseReflection.Descriptor, global::Romsg.MGBaseMgrReflection.Descriptor, global::Romsg.MGBlueDbgReflection.Descriptor, global::Romsg.MGBroadCastReflection.Descriptor, global::Romsg.MGCardReflection.Descriptor, global::Romsg.MGCareerSpecialReflection.Descriptor, global::Romsg.MGCellReflection.Descriptor, global::Romsg.MGCellMgrReflection.Descriptor, global::Romsg.MGChatReflection.Descriptor, global::Romsg.MGChickenReflection.Descriptor, global::Romsg.MGCommonIncrementReflection.Descriptor, global::Romsg.MGCommonReflection.Descriptor, global::Romsg.MGDBReflection.Descriptor, global::Romsg.MGDefineReflection.Descriptor, global::Romsg.MGDragonIslandReflection.Descriptor, global::Romsg.MGDungeonReflection.Descriptor, global::Romsg.MGEmblemReflection.Descriptor, global::Romsg.MGEmojiPlayReflection.Descriptor, global::Romsg.MGEntityReflection.Descriptor, global::Romsg.MGEquipmentReflection.Descriptor, global::Romsg.MGFirstHeartReflection.Descriptor, global::Romsg.MGFlyingDragonReflection.Descriptor, global::Romsg.MGFriendReflection.Descriptor, global::Romsg.MGFunctionReflection.Descriptor, global::Romsg.MGGatewayReflection.Descriptor, global::Romsg.MGGenreReflection.Descriptor, global::Romsg.MGGlobalCacheReflection.Descriptor, global::Romsg.MGGuideReflection.Descriptor, global::Romsg.MGGuildReflection.Descriptor, global::Romsg.MGGuildBlackMarketReflection.Descriptor, global::Romsg.MGGuildCampFireReflection.Descriptor, global::Romsg.MGGuildDraculaWeddingInitReflection.Descriptor, global::Romsg.MGGuildDraculaWeddingReflection.Descriptor, global::Romsg.MGGuildLeagueReflection.Descriptor, global::Romsg.MGGuildVoiceChannelReflection.Descriptor, global::Romsg.MGHeroicSpiritReflection.Descriptor, global::Romsg.MGHiddenTreasureReflection.Descriptor, global::Romsg.MGIDIPReflection.Descriptor, global::Romsg.MGIDIPSerialNumberReflection.Descriptor, global::Romsg.MGInteractReflection.Descriptor, global::Romsg.MGLeaderBoardClientReflection.Descriptor, global::Romsg.MGLibraryReflection.Descriptor, global::Romsg.MGLifejobReflection.Descriptor, global::Romsg.MGLoginReflection.Descriptor, global::Romsg.MGLotteryReflection.Descriptor, global::Romsg.MGMailReflection.Descriptor, global::MapProto.MGMapDataReflection.Descriptor, global::Romsg.MGMatchReflection.Descriptor, global::Romsg.MGMountReflection.Descriptor, global::Romsg.MGMoverReflection.Descriptor, global::Romsg.MGMultiDungeonReflection.Descriptor, global::Romsg.MGMVPReflection.Descriptor, global::Romsg.MGNewActivityReflection.Descriptor, global::Romsg.MGPackReflection.Descriptor, global::Romsg.MGParagonReflection.Descriptor, global::Romsg.MGPayReflection.Descriptor, global::Romsg.MGPersonalReflection.Descriptor, global::Romsg.MGPetReflection.Descriptor, global::Romsg.MGPlayerReflection.Descriptor, global::Romsg.MGPlayerOfflineMessageReflection.Descriptor, global::Romsg.MGPlayMethodReflection.Descriptor, global::Romsg.MGPlotActingReflection.Descriptor, global::Romsg.MGPublicChatReflection.Descriptor, global::Romsg.MGPublicServerReflection.Descriptor, global::Romsg.MGRainbowKoiInitReflection.Descriptor, global::EZ.MGRelationshipReflection.Descriptor, global::Romsg.MGSceneReflection.Descriptor, global::Clientromsg.MGSceneStreamReflection.Descriptor, global::Romsg.MGSeasonReflection.Descriptor, global::Romsg.MGSeasonPageReflection.Descriptor, global::Romsg.MGSeasonRefineReflection.Descriptor, global::Romsg.MGSeasonTalentReflection.Descriptor, global::Romsg.MGServerClientMsgReflection.Descriptor, global::Romsg.MGSettingReflection.Descriptor, global::Romsg.MGShopReflection.Descriptor, global::Romsg.MGSiegeReflection.Descriptor, global::Romsg.MGSkillReflection.Descriptor, global::Romsg.MGSkillGrowthReflection.Descriptor, global::Romsg.MGSocialOutfitReflection.Descriptor, global::Romsg.MGSpecialEffectReflection.Descriptor, global::Romsg.MGStageRewardsReflection.Descriptor, global::Romsg.MGStallsReflection.Descriptor, global::Romsg.MGStateReflection.Descriptor, global::Romsg.MGStatisticsReflection.Descriptor, global::Romsg.MGStorageHoleReflection.Descriptor, global::Romsg.MGTaskReflection.Descriptor, global::Romsg.MGTeamReflection.Descriptor, global::Romsg.MGTerritoryAuctionReflection.Descriptor, global::Romsg.MGTerritoryWarsReflection.Descriptor, global::Romsg.MGThreeDayReflection.Descriptor, global::Romsg.MGTitleReflection.Descriptor, global::Romsg.MGTotemReflection.Descriptor, global::Romsg.MGTradeCenterReflection.Descriptor, global::Romsg.MGTradeMarketReflection.Descriptor, global::Romsg.MGTrainingReflection.Descriptor, global::Romsg.MGTransActionReflection.Descriptor, global::Romsg.MGTypeWriterReflection.Descriptor, global::Romsg.MGWardRobeReflection.Descriptor, global::Romsg.MGWorldExplorationReflection.Descriptor, global::Romsg.MGZoneReflection.Descriptor },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MVPInfoIncrement), global::Romsg.MVPInfoIncrement.Parser, new[]{ "ServerOpenTime", "CfgId", "Level", "MapId", "Hp", "MaxHp", "State", "ChangeTime", "FirstPlayerId", "EndPlayerId", "PlayerInfo", "CreateTime", "SeasonArea", "DeadMs" }, new[]{ "ServerOpenTime", "CfgId", "Level", "MapId", "Hp", "MaxHp", "State", "ChangeTime", "FirstPlayerId", "EndPlayerId", "CreateTime", "SeasonArea" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MVPInfoIncrement.Types.player_infoFieldIncrement), global::Romsg.MVPInfoIncrement.Types.player_infoFieldIncrement.Parser, new[]{ "All", "Inc", "Del" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MVPInfoIncrement.Types.dead_msRepeatedOrigin), global::Romsg.MVPInfoIncrement.Types.dead_msRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MVPInfoIncrement.Types.dead_msRepeatedIncrement), global::Romsg.MVPInfoIncrement.Types.dead_msRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MVPInfoIncrement.Types.dead_msFieldIncrement), global::Romsg.MVPInfoIncrement.Types.dead_msFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MVPPlayerAwardItemIncrement), global::Romsg.MVPPlayerAwardItemIncrement.Parser, new[]{ "ItemId", "Count", "Tp" }, new[]{ "ItemId", "Count", "Tp" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MVPPlayerInfoIncrement), global::Romsg.MVPPlayerInfoIncrement.Parser, new[]{ "PlayerId", "FirstNum", "EndNum", "JoinNum", "TeamNum", "LastTime" }, new[]{ "PlayerId", "FirstNum", "EndNum", "JoinNum", "TeamNum", "LastTime" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MVPPlayerStatisticsInfoIncrement), global::Romsg.MVPPlayerStatisticsInfoIncrement.Parser, new[]{ "PlayerId", "TeamId", "TeamIdx", "Attack", "AttackTime", "BeAttack", "BeAttackTime", "Cure", "CureTime", "Dead", "Level", "Job", "Params", "SceneEntryId", "LineId" }, new[]{ "PlayerId", "TeamId", "TeamIdx", "Attack", "AttackTime", "BeAttack", "BeAttackTime", "Cure", "CureTime", "Dead", "Level", "Job", "SceneEntryId", "LineId" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MVPPlayerStatisticsInfoIncrement.Types.paramsFieldIncrement), global::Romsg.MVPPlayerStatisticsInfoIncrement.Types.paramsFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MVPReportPlayerInfoIncrement), global::Romsg.MVPReportPlayerInfoIncrement.Parser, new[]{ "PlayerId", "Items", "Param1", "Param2" }, new[]{ "PlayerId", "Param1", "Param2" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MVPReportPlayerInfoIncrement.Types.itemsRepeatedOrigin), global::Romsg.MVPReportPlayerInfoIncrement.Types.itemsRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MVPReportPlayerInfoIncrement.Types.itemsRepeatedIncrement), global::Romsg.MVPReportPlayerInfoIncrement.Types.itemsRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MVPReportPlayerInfoIncrement.Types.itemsFieldIncrement), global::Romsg.MVPReportPlayerInfoIncrement.Types.itemsFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MVPReportRankInfoIncrement), global::Romsg.MVPReportRankInfoIncrement.Parser, new[]{ "CfgId", "Tp", "FirstPlayerId", "EndPlayerId", "TimeStamp", "Teams", "DeadMs", "RarePlayerId", "RareTeamId" }, new[]{ "CfgId", "Tp", "FirstPlayerId", "EndPlayerId", "TimeStamp", "DeadMs", "RarePlayerId", "RareTeamId" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MVPReportRankInfoIncrement.Types.teamsRepeatedOrigin), global::Romsg.MVPReportRankInfoIncrement.Types.teamsRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MVPReportRankInfoIncrement.Types.teamsRepeatedIncrement), global::Romsg.MVPReportRankInfoIncrement.Types.teamsRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MVPReportRankInfoIncrement.Types.teamsFieldIncrement), global::Romsg.MVPReportRankInfoIncrement.Types.teamsFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MVPReportTeamInfoIncrement), global::Romsg.MVPReportTeamInfoIncrement.Parser, new[]{ "TeamId", "LeaderId", "Players", "Param1", "Param2" }, new[]{ "TeamId", "LeaderId", "Param1", "Param2" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MVPReportTeamInfoIncrement.Types.playersRepeatedOrigin), global::Romsg.MVPReportTeamInfoIncrement.Types.playersRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MVPReportTeamInfoIncrement.Types.playersRepeatedIncrement), global::Romsg.MVPReportTeamInfoIncrement.Types.playersRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MVPReportTeamInfoIncrement.Types.playersFieldIncrement), global::Romsg.MVPReportTeamInfoIncrement.Types.playersFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null)})
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
