/*
 * Builds the protobuf file descriptor for the six message types registered below, once per
 * process, and exposes it through Descriptor. The static constructor decodes an embedded base64
 * copy of the serialized descriptor. It then resolves that descriptor against the descriptors of
 * every file it imports and binds each described message and nested message to its C# class and
 * parser. The first use of the class, typically a read of Descriptor, triggers the whole build.
 * Reading each imported reflection class's Descriptor along the way starts that class's own build
 * first.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  /// <summary>
  /// Has no instance state. The only shared state is the descriptor field, which the static
  /// constructor writes once and which is only read afterwards. The runtime runs a static
  /// constructor at most once per application domain and blocks other threads that touch the class
  /// until it finishes, so concurrent first reads of Descriptor do not build two descriptors or see
  /// a half-built one.
  /// </summary>
  public static class MGSiegeIncrementReflection {

    #region Descriptor
    /// <summary>
    /// The getter does no work of its own: the cost of decoding and linking is paid once, in the
    /// static constructor, before the first access completes. If that constructor threw, for
    /// example on bad base64 or mismatched dependencies, the getter is never reached. Every later
    /// access to the class then throws TypeInitializationException wrapping the original failure,
    /// not just the first one.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      // Hands back the same reference on every call. Descriptors obtained through it, and the
      // message descriptors reachable from it, can therefore be compared by reference across
      // callers.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned exactly once, as the last step of the static constructor, after the bytes have been
    /// decoded and the descriptor built from them. No other member of the class writes it, so after
    /// a successful build it never changes.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Steps run in a fixed order: join and decode the text, evaluate the dependency array, then
    /// build and link. Evaluating the array reads each imported class's Descriptor, so each of
    /// those finishes its own static constructor before this file's descriptor is built and the
    /// imports it names can be resolved. Take a first read of
    /// MGSiegeIncrementReflection.Descriptor: it enters this constructor, which reads
    /// APIErrorReflection.Descriptor and runs that class's constructor, and likewise for every
    /// later entry. Only then does FromGeneratedCode run and the field get its value.
    /// </summary>
    static MGSiegeIncrementReflection() {
      // string.Concat joins the chunks into one base64 text in the order written, and
      // Convert.FromBase64String turns it into the bytes of a serialized FileDescriptorProto.
      // Reordering, dropping or editing any chunk either makes the text invalid, which throws
      // FormatException during type initialization, or yields different bytes. The bytes, the
      // dependency array and the type-info tree below describe the same file. The bytes must
      // therefore change only together with the other two.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChhNR19TaWVnZV9JbmNyZW1lbnQucHJvdG8SBXJvbXNnGg5BUElFcnJvci5w",
            "cm90bxoUY2xpZW50MnNlcnZpY2UucHJvdG8aEUZpZWxkT3B0aW9uLnByb3Rv",
            "Gg1HTV9DaGF0LnByb3RvGhRNR19BY2hpZXZlbWVudC5wcm90bxoRTUdfQWN0",
            "aXZpdHkucHJvdG8aEk1HX0FkdmVudHVyZS5wcm90bxoXTUdfQWR2ZW50dXJl",
            "R3JvdXAucHJvdG8aDE1HX0FGSy5wcm90bxoTTUdfQXJlYUNvbmN1ci5wcm90",
            "bxoQTUdfQXVjdGlvbi5wcm90bxoQTUdfQmFycm9vbS5wcm90bxoNTUdfQmFz",
            "ZS5wcm90bxoQTUdfQmFzZU1nci5wcm90bxoQTUdfQmx1ZURiZy5wcm90bxoS",
            "TUdfQnJvYWRDYXN0LnByb3RvGg1NR19DYXJkLnByb3RvGhZNR19DYXJlZXJT",
            "cGVjaWFsLnByb3RvGg1NR19DZWxsLnByb3RvGhBNR19DZWxsTWdyLnByb3Rv",
            "Gg1NR19DaGF0LnByb3RvGhBNR19DaGlja2VuLnByb3RvGhlNR19Db21tb25f",
            "SW5jcmVtZW50LnByb3RvGg9NR19Db21tb24ucHJvdG8aC01HX0RCLnByb3Rv",
            "Gg9NR19EZWZpbmUucHJvdG8aFU1HX0RyYWdvbklzbGFuZC5wcm90bxoQTUdf",
            "RHVuZ2Vvbi5wcm90bxoPTUdfRW1ibGVtLnByb3RvGhJNR19FbW9qaVBsYXku",
            "cHJvdG8aD01HX0VudGl0eS5wcm90bxoSTUdfRXF1aXBtZW50LnByb3RvGhNN",
            "R19GaXJzdEhlYXJ0LnByb3RvGhVNR19GbHlpbmdEcmFnb24ucHJvdG8aD01H",
            "X0ZyaWVuZC5wcm90bxoRTUdfRnVuY3Rpb24ucHJvdG8aEE1HX0dhdGV3YXku",
            "cHJvdG8aDk1HX0dlbnJlLnByb3RvGhRNR19HbG9iYWxDYWNoZS5wcm90bxoO",
            "TUdfR3VpZGUucHJvdG8aGE1HX0d1aWxkX0luY3JlbWVudC5wcm90bxoOTUdf",
            "R3VpbGQucHJvdG8aGU1HX0d1aWxkQmxhY2tNYXJrZXQucHJvdG8aFk1HX0d1",
            "aWxkQ2FtcEZpcmUucHJvdG8aIU1HX0d1aWxkRHJhY3VsYVdlZGRpbmdfSW5p",
            "dC5wcm90bxocTUdfR3VpbGREcmFjdWxhV2VkZGluZy5wcm90bxoUTUdfR3Vp",
            "bGRMZWFndWUucHJvdG8aGk1HX0d1aWxkVm9pY2VDaGFubmVsLnByb3RvGhVN",
            "R19IZXJvaWNTcGlyaXQucHJvdG8aF01HX0hpZGRlblRyZWFzdXJlLnByb3Rv",
            "Gg1NR19JRElQLnByb3RvGhlNR19JRElQU2VyaWFsTnVtYmVyLnByb3RvGhFN",
            "R19JbnRlcmFjdC5wcm90bxoaTUdfTGVhZGVyQm9hcmRDbGllbnQucHJvdG8a",
            "EE1HX0xpYnJhcnkucHJvdG8aEE1HX0xpZmVqb2IucHJvdG8aDk1HX0xvZ2lu",
            "LnByb3RvGhBNR19Mb3R0ZXJ5LnByb3RvGg1NR19NYWlsLnByb3RvGhBNR19N",
            "YXBEYXRhLnByb3RvGg5NR19NYXRjaC5wcm90bxoOTUdfTW91bnQucHJvdG8a",
            "Dk1HX01vdmVyLnByb3RvGhVNR19NdWx0aUR1bmdlb24ucHJvdG8aDE1HX01W",
            "UC5wcm90bxoUTUdfTmV3QWN0aXZpdHkucHJvdG8aDU1HX1BhY2sucHJvdG8a",
            "EE1HX1BhcmFnb24ucHJvdG8aDE1HX1BheS5wcm90bxoRTUdfUGVyc29uYWwu",
            "cHJvdG8aDE1HX1BldC5wcm90bxoPTUdfUGxheWVyLnByb3RvGh1NR19QbGF5",
            "ZXJPZmZsaW5lTWVzc2FnZS5wcm90bxoTTUdfUGxheU1ldGhvZC5wcm90bxoT",
            "TUdfUGxvdEFjdGluZy5wcm90bxoTTUdfUHVibGljQ2hhdC5wcm90bxoVTUdf",
            "UHVibGljU2VydmVyLnByb3RvGhhNR19SYWluYm93S29pX0luaXQucHJvdG8a",
            "FU1HX1JlbGF0aW9uc2hpcC5wcm90bxoOTUdfU2NlbmUucHJvdG8aFE1HX1Nj",
            "ZW5lU3RyZWFtLnByb3RvGg9NR19TZWFzb24ucHJvdG8aE01HX1NlYXNvblBh",
            "Z2UucHJvdG8aFU1HX1NlYXNvblJlZmluZS5wcm90bxoVTUdfU2Vhc29uVGFs",
            "ZW50LnByb3RvGhhNR19TZXJ2ZXJDbGllbnRNc2cucHJvdG8aEE1HX1NldHRp",
            "bmcucHJvdG8aDU1HX1Nob3AucHJvdG8aDk1HX1NpZWdlLnByb3RvGg5NR19T",
            "a2lsbC5wcm90bxoUTUdfU2tpbGxHcm93dGgucHJvdG8aFU1HX1NvY2lhbE91",
            "dGZpdC5wcm90bxoWTUdfU3BlY2lhbEVmZmVjdC5wcm90bxoVTUdfU3RhZ2VS",
            "ZXdhcmRzLnByb3RvGg9NR19TdGFsbHMucHJvdG8aDk1HX1N0YXRlLnByb3Rv",
            "GhNNR19TdGF0aXN0aWNzLnByb3RvGhRNR19TdG9yYWdlSG9sZS5wcm90bxoN",
            "TUdfVGFzay5wcm90bxoNTUdfVGVhbS5wcm90bxoZTUdfVGVycml0b3J5QXVj",
            "dGlvbi5wcm90bxoWTUdfVGVycml0b3J5V2Fycy5wcm90bxoRTUdfVGhyZWVE",
            "YXkucHJvdG8aDk1HX1RpdGxlLnByb3RvGg5NR19Ub3RlbS5wcm90bxoUTUdf",
            "VHJhZGVDZW50ZXIucHJvdG8aFE1HX1RyYWRlTWFya2V0LnByb3RvGhFNR19U",
            "cmFpbmluZy5wcm90bxoUTUdfVHJhbnNBY3Rpb24ucHJvdG8aE01HX1R5cGVX",
            "cml0ZXIucHJvdG8aEU1HX1dhcmRSb2JlLnByb3RvGhlNR19Xb3JsZEV4cGxv",
            "cmF0aW9uLnByb3RvGg1NR19ab25lLnByb3RvIogFChxTaWVnZUNpdHlCYXR0",
            "bGVJbmZvSW5jcmVtZW50EhMKBmNpdHlJZBgKIAEoBUgAiAEBEloKD2F0dGFj",
            "a0d1aWxkSW5mbxgUIAEoCzJBLnJvbXNnLlNpZWdlQ2l0eUJhdHRsZUluZm9J",
            "bmNyZW1lbnQuYXR0YWNrR3VpbGRJbmZvRmllbGRJbmNyZW1lbnQSXAoQZGVm",
            "ZW5zZUd1aWxkSW5mbxgeIAEoCzJCLnJvbXNnLlNpZWdlQ2l0eUJhdHRsZUlu",
            "Zm9JbmNyZW1lbnQuZGVmZW5zZUd1aWxkSW5mb0ZpZWxkSW5jcmVtZW50EhYK",
            "CXN0YXJ0VGltZRgoIAEoA0gBiAEBEhQKB2VuZFRpbWUYMiABKANIAogBARI5",
            "Cg1hY3Rpdml0eVN0YXRlGDwgASgOMh0ucm9tc2cuU2llZ2VDaXR5QWN0aXZp",
            "dHlTdGF0ZUgDiAEBGnsKHWF0dGFja0d1aWxkSW5mb0ZpZWxkSW5jcmVtZW50",
            "EiMKA2FsbBgBIAEoCzIULnJvbXNnLkd1aWxkU25hcEluZm9IABIsCgNpbmMY",
            "AiABKAsyHS5yb21zZy5HdWlsZFNuYXBJbmZvSW5jcmVtZW50SABCBwoFdmFs",
            "dWUafAoeZGVmZW5zZUd1aWxkSW5mb0ZpZWxkSW5jcmVtZW50EiMKA2FsbBgB",
            "IAEoCzIULnJvbXNnLkd1aWxkU25hcEluZm9IABIsCgNpbmMYAiABKAsyHS5y",
            "b21zZy5HdWlsZFNuYXBJbmZvSW5jcmVtZW50SABCBwoFdmFsdWVCCQoHX2Np",
            "dHlJZEIMCgpfc3RhcnRUaW1lQgoKCF9lbmRUaW1lQhAKDl9hY3Rpdml0eVN0",
            "YXRlIpkGCh1TaWVnZUNpdHlIaXN0b3J5SW5mb0luY3JlbWVudBITCgZjaXR5",
            "SWQYCiABKAVIAIgBARIRCgR3ZWVrGBQgASgFSAGIAQESTAoMc2llZ2VXaW5J",
            "bmZvGB4gAygLMjYucm9tc2cuU2llZ2VDaXR5SGlzdG9yeUluZm9JbmNyZW1l",
            "bnQuU2llZ2VXaW5JbmZvRW50cnkSTwoJZ3VpbGRJbmZvGCggASgLMjwucm9t",
            "c2cuU2llZ2VDaXR5SGlzdG9yeUluZm9JbmNyZW1lbnQuZ3VpbGRJbmZvRmll",
            "bGRJbmNyZW1lbnQSUQoKYmF0dGxlSW5mbxgyIAEoCzI9LnJvbXNnLlNpZWdl",
            "Q2l0eUhpc3RvcnlJbmZvSW5jcmVtZW50LmJhdHRsZUluZm9GaWVsZEluY3Jl",
            "bWVudBpSChpzaWVnZVdpbkluZm9GaWVsZEluY3JlbWVudBINCgNhbGwYASAB",
            "KAVIABINCgNpbmMYAiABKAVIABINCgNkZWwYAyABKAhIAEIHCgV2YWx1ZRp1",
            "ChdndWlsZEluZm9GaWVsZEluY3JlbWVudBIjCgNhbGwYASABKAsyFC5yb21z",
            "Zy5HdWlsZFNuYXBJbmZvSAASLAoDaW5jGAIgASgLMh0ucm9tc2cuR3VpbGRT",
            "bmFwSW5mb0luY3JlbWVudEgAQgcKBXZhbHVlGogBChhiYXR0bGVJbmZvRmll",
            "bGRJbmNyZW1lbnQSLAoDYWxsGAEgASgLMh0ucm9tc2cuU2llZ2VIaXN0b3J5",
            "QmF0dGxlSW5mb0gAEjUKA2luYxgCIAEoCzImLnJvbXNnLlNpZWdlSGlzdG9y",
            "eUJhdHRsZUluZm9JbmNyZW1lbnRIAEIHCgV2YWx1ZRp0ChFTaWVnZVdpbklu",
            "Zm9FbnRyeRILCgNrZXkYASABKAUSTgoFdmFsdWUYAiABKAsyPy5yb21zZy5T",
            "aWVnZUNpdHlIaXN0b3J5SW5mb0luY3JlbWVudC5zaWVnZVdpbkluZm9GaWVs",
            "ZEluY3JlbWVudDoCOAFCCQoHX2NpdHlJZEIHCgVfd2VlayLAAwohU2llZ2VD",
            "aXR5SGlzdG9yeUluZm9MaXN0SW5jcmVtZW50EksKBWluZm9zGAogASgLMjwu",
            "cm9tc2cuU2llZ2VDaXR5SGlzdG9yeUluZm9MaXN0SW5jcmVtZW50LmluZm9z",
            "RmllbGRJbmNyZW1lbnQaQQoTaW5mb3NSZXBlYXRlZE9yaWdpbhIqCgV2YWx1",
            "ZRgBIAMoCzIbLnJvbXNnLlNpZWdlQ2l0eUhpc3RvcnlJbmZvGk0KFmluZm9z",
            "UmVwZWF0ZWRJbmNyZW1lbnQSMwoFdmFsdWUYASADKAsyJC5yb21zZy5TaWVn",
            "ZUNpdHlIaXN0b3J5SW5mb0luY3JlbWVudBq7AQoTaW5mb3NGaWVsZEluY3Jl",
            "bWVudBJLCgNhbGwYASABKAsyPC5yb21zZy5TaWVnZUNpdHlIaXN0b3J5SW5m",
            "b0xpc3RJbmNyZW1lbnQuaW5mb3NSZXBlYXRlZE9yaWdpbkgAEk4KA2luYxgC",
            "IAEoCzI/LnJvbXNnLlNpZWdlQ2l0eUhpc3RvcnlJbmZvTGlzdEluY3JlbWVu",
            "dC5pbmZvc1JlcGVhdGVkSW5jcmVtZW50SABCBwoFdmFsdWUioAgKHVNpZWdl",
            "RW50aXR5VG90YWxJbmZvSW5jcmVtZW50EkoKC2JhdHRsZUluZm9zGAogAygL",
            "MjUucm9tc2cuU2llZ2VFbnRpdHlUb3RhbEluZm9JbmNyZW1lbnQuQmF0dGxl",
            "SW5mb3NFbnRyeRJSCg9jaXR5SGlzdG9yeUluZm8YFCADKAsyOS5yb21zZy5T",
            "aWVnZUVudGl0eVRvdGFsSW5mb0luY3JlbWVudC5DaXR5SGlzdG9yeUluZm9F",
            "bnRyeRIRCgR3ZWVrGB4gASgFSACIAQESTgoNZ3VpbGRTY2VuZU1hcBgoIAMo",
            "CzI3LnJvbXNnLlNpZWdlRW50aXR5VG90YWxJbmZvSW5jcmVtZW50Lkd1aWxk",
            "U2NlbmVNYXBFbnRyeRqSAQoZYmF0dGxlSW5mb3NGaWVsZEluY3JlbWVudBIp",
            "CgNhbGwYASABKAsyGi5yb21zZy5TaWVnZUNpdHlCYXR0bGVJbmZvSAASMgoD",
            "aW5jGAIgASgLMiMucm9tc2cuU2llZ2VDaXR5QmF0dGxlSW5mb0luY3JlbWVu",
            "dEgAEg0KA2RlbBgDIAEoCEgAQgcKBXZhbHVlGqABCh1jaXR5SGlzdG9yeUlu",
            "Zm9GaWVsZEluY3JlbWVudBIuCgNhbGwYASABKAsyHy5yb21zZy5TaWVnZUNp",
            "dHlIaXN0b3J5SW5mb0xpc3RIABI3CgNpbmMYAiABKAsyKC5yb21zZy5TaWVn",
            "ZUNpdHlIaXN0b3J5SW5mb0xpc3RJbmNyZW1lbnRIABINCgNkZWwYAyABKAhI",
            "AEIHCgV2YWx1ZRpTChtndWlsZFNjZW5lTWFwRmllbGRJbmNyZW1lbnQSDQoD",
            "YWxsGAEgASgDSAASDQoDaW5jGAIgASgDSAASDQoDZGVsGAMgASgISABCBwoF",
            "dmFsdWUacgoQQmF0dGxlSW5mb3NFbnRyeRILCgNrZXkYASABKAUSTQoFdmFs",
            "dWUYAiABKAsyPi5yb21zZy5TaWVnZUVudGl0eVRvdGFsSW5mb0luY3JlbWVu",
            "dC5iYXR0bGVJbmZvc0ZpZWxkSW5jcmVtZW50OgI4ARp6ChRDaXR5SGlzdG9y",
            "eUluZm9FbnRyeRILCgNrZXkYASABKAUSUQoFdmFsdWUYAiABKAsyQi5yb21z",
            "Zy5TaWVnZUVudGl0eVRvdGFsSW5mb0luY3JlbWVudC5jaXR5SGlzdG9yeUlu",
            "Zm9GaWVsZEluY3JlbWVudDoCOAEadgoSR3VpbGRTY2VuZU1hcEVudHJ5EgsK",
            "A2tleRgBIAEoAxJPCgV2YWx1ZRgCIAEoCzJALnJvbXNnLlNpZWdlRW50aXR5",
            "VG90YWxJbmZvSW5jcmVtZW50Lmd1aWxkU2NlbmVNYXBGaWVsZEluY3JlbWVu",
            "dDoCOAFCBwoFX3dlZWsi2gMKH1NpZWdlSGlzdG9yeUJhdHRsZUluZm9JbmNy",
            "ZW1lbnQSUwoKcmVzdWx0SW5mbxgKIAEoCzI/LnJvbXNnLlNpZWdlSGlzdG9y",
            "eUJhdHRsZUluZm9JbmNyZW1lbnQucmVzdWx0SW5mb0ZpZWxkSW5jcmVtZW50",
            "El8KEGNvbW1vblJlc3VsdEluZm8YFCABKAsyRS5yb21zZy5TaWVnZUhpc3Rv",
            "cnlCYXR0bGVJbmZvSW5jcmVtZW50LmNvbW1vblJlc3VsdEluZm9GaWVsZElu",
            "Y3JlbWVudBp6ChhyZXN1bHRJbmZvRmllbGRJbmNyZW1lbnQSJQoDYWxsGAEg",
            "ASgLMhYucm9tc2cuU2llZ2VSZXN1bHRJbmZvSAASLgoDaW5jGAIgASgLMh8u",
            "cm9tc2cuU2llZ2VSZXN1bHRJbmZvSW5jcmVtZW50SABCBwoFdmFsdWUahAEK",
            "HmNvbW1vblJlc3VsdEluZm9GaWVsZEluY3JlbWVudBInCgNhbGwYASABKAsy",
            "GC5yb21zZy5EdW5nZW9uUmVzdWx0SW5mb0gAEjAKA2luYxgCIAEoCzIhLnJv",
            "bXNnLkR1bmdlb25SZXN1bHRJbmZvSW5jcmVtZW50SABCBwoFdmFsdWUi8QMK",
            "GFNpZWdlUmVzdWx0SW5mb0luY3JlbWVudBITCgZyZXN1bHQYCiABKAVIAIgB",
            "ARIRCgR0aW1lGBQgASgDSAGIAQESUAoMd2luR3VpbGRJbmZvGB4gASgLMjou",
            "cm9tc2cuU2llZ2VSZXN1bHRJbmZvSW5jcmVtZW50Lndpbkd1aWxkSW5mb0Zp",
            "ZWxkSW5jcmVtZW50ElIKDWxvc2VHdWlsZEluZm8YKCABKAsyOy5yb21zZy5T",
            "aWVnZVJlc3VsdEluZm9JbmNyZW1lbnQubG9zZUd1aWxkSW5mb0ZpZWxkSW5j",
            "cmVtZW50GngKGndpbkd1aWxkSW5mb0ZpZWxkSW5jcmVtZW50EiMKA2FsbBgB",
            "IAEoCzIULnJvbXNnLkd1aWxkU25hcEluZm9IABIsCgNpbmMYAiABKAsyHS5y",
            "b21zZy5HdWlsZFNuYXBJbmZvSW5jcmVtZW50SABCBwoFdmFsdWUaeQobbG9z",
            "ZUd1aWxkSW5mb0ZpZWxkSW5jcmVtZW50EiMKA2FsbBgBIAEoCzIULnJvbXNn",
            "Lkd1aWxkU25hcEluZm9IABIsCgNpbmMYAiABKAsyHS5yb21zZy5HdWlsZFNu",
            "YXBJbmZvSW5jcmVtZW50SABCBwoFdmFsdWVCCQoHX3Jlc3VsdEIHCgVfdGlt",
            "ZWIGcHJvdG8z"));
      // FromGeneratedCode parses the bytes and checks that the dependency array names the imported
      // files in the order the bytes declare them, throwing if not. It then pairs type-info
      // entries with described messages by position. The outer entry has no enums or extensions.
      // Each message entry gives its class, parser, property names in field order and oneof names.
      // A oneof Value over All and Inc, plus Del in some entries, keeps at most one member set at
      // a time. A oneof named after a lone property, such as CityId or Week, gives it a set/unset
      // state. Null entries stand for map entry messages, which get no class.
      // SiegeEntityTotalInfoIncrement, for example, lists three classes then three nulls, so six
      // nested messages.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { APIErrorReflection.Descriptor, Norviro.Client2ServiceReflection.Descriptor, FieldOptionReflection.Descriptor, Tencent.IM.GMChatReflection.Descriptor, MGAchievementReflection.Descriptor, MGActivityReflection.Descriptor, MGAdventureReflection.Descriptor, MGAdventureGroupReflection.Descriptor, MGAFKReflection.Descriptor, MGAreaConcurReflection.Descriptor, MGAuctionReflection.Descriptor, MGBarroomReflection.Descriptor, MGBaseReflection.Descriptor, MGBaseMgrReflection.Descriptor, MGBlueDbgReflection.Descriptor, MGBroadCastReflection.Descriptor, MGCardReflection.Descriptor, MGCareerSpecialReflection.Descriptor, MGCellReflection.Descriptor, MGCellMgrReflection.Descriptor, MGChatReflection.Descriptor, MGChickenReflection.Descriptor, MGCommonIncrementReflection.Descriptor, MGCommonReflection.Descriptor, MGDBReflection.Descriptor, MGDefineReflection.Descriptor, MGDragonIslandReflection.Descriptor, MGDungeonReflection.Descriptor, MGEmblemReflection.Descriptor, MGEmojiPlayReflection.Descriptor, MGEntityReflection.Descriptor, MGEquipmentReflection.Descriptor, MGFirstHeartReflection.Descriptor, MGFlyingDragonReflection.Descriptor, MGFriendReflection.Descriptor, MGFunctionReflection.Descriptor, MGGatewayReflection.Descriptor, MGGenreReflection.Descriptor, MGGlobalCacheReflection.Descriptor, MGGuideReflection.Descriptor, MGGuildIncrementReflection.Descriptor, MGGuildReflection.Descriptor, MGGuildBlackMarketReflection.Descriptor, MGGuildCampFireReflection.Descriptor, MGGuildDraculaWeddingInitReflection.Descriptor, MGGuildDraculaWeddingReflection.Descriptor, MGGuildLeagueReflection.Descriptor, MGGuildVoiceChannelReflection.Descriptor, MGHeroicSpiritReflection.Descriptor, MGHiddenTreasureReflection.Descriptor, MGIDIPReflection.Descriptor, MGIDIPSerialNumberReflection.Descriptor, MGInteractReflection.Descriptor, MGLeaderBoardClientReflection.Descriptor, MGLibraryReflection.Descriptor, MGLifejobReflection.Descriptor, MGLoginReflection.Descriptor, MGLotteryReflection.Descriptor, MGMailReflection.Descriptor, MapProto.MGMapDataReflection.Descriptor, MGMatchReflection.Descriptor, MGMountReflection.Descriptor, MGMoverReflection.Descriptor, MGMultiDungeonReflection.Descriptor, MGMVPReflection.Descriptor, MGNewActivityReflection.Descriptor, MGPackReflection.Descriptor, MGParagonReflection.Descriptor, MGPayReflection.Descriptor, MGPersonalReflection.Descriptor, MGPetReflection.Descriptor, MGPlayerReflection.Descriptor, MGPlayerOfflineMessageReflection.Descriptor, MGPlayMethodReflection.Descriptor, MGPlotActingReflection.Descriptor, MGPublicChatReflection.Descriptor, MGPublicServerReflection.Descriptor, MGRainbowKoiInitReflection.Descriptor, EZ.MGRelationshipReflection.Descriptor, MGSceneReflection.Descriptor, Clientromsg.MGSceneStreamReflection.Descriptor, MGSeasonReflection.Descriptor, MGSeasonPageReflection.Descriptor, MGSeasonRefineReflection.Descriptor, MGSeasonTalentReflection.Descriptor, MGServerClientMsgReflection.Descriptor, MGSettingReflection.Descriptor, MGShopReflection.Descriptor, MGSiegeReflection.Descriptor, MGSkillReflection.Descriptor, MGSkillGrowthReflection.Descriptor, MGSocialOutfitReflection.Descriptor, MGSpecialEffectReflection.Descriptor, MGStageRewardsReflection.Descriptor, MGStallsReflection.Descriptor, MGStateReflection.Descriptor, MGStatisticsReflection.Descriptor, MGStorageHoleReflection.Descriptor, MGTaskReflection.Descriptor, MGTeamReflection.Descriptor, MGTerritoryAuctionReflection.Descriptor, MGTerritoryWarsReflection.Descriptor, MGThreeDayReflection.Descriptor, MGTitleReflection.Descriptor, MGTotemReflection.Descriptor, MGTradeCenterReflection.Descriptor, MGTradeMarketReflection.Descriptor, MGTrainingReflection.Descriptor, MGTransActionReflection.Descriptor, MGTypeWriterReflection.Descriptor, MGWardRobeReflection.Descriptor, MGWorldExplorationReflection.Descriptor, MGZoneReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(SiegeCityBattleInfoIncrement), SiegeCityBattleInfoIncrement.Parser, new[]{ "CityId", "AttackGuildInfo", "DefenseGuildInfo", "StartTime", "EndTime", "ActivityState" }, new[]{ "CityId", "StartTime", "EndTime", "ActivityState" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(SiegeCityBattleInfoIncrement.Types.attackGuildInfoFieldIncrement), SiegeCityBattleInfoIncrement.Types.attackGuildInfoFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(SiegeCityBattleInfoIncrement.Types.defenseGuildInfoFieldIncrement), SiegeCityBattleInfoIncrement.Types.defenseGuildInfoFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(SiegeCityHistoryInfoIncrement), SiegeCityHistoryInfoIncrement.Parser, new[]{ "CityId", "Week", "SiegeWinInfo", "GuildInfo", "BattleInfo" }, new[]{ "CityId", "Week" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(SiegeCityHistoryInfoIncrement.Types.siegeWinInfoFieldIncrement), SiegeCityHistoryInfoIncrement.Types.siegeWinInfoFieldIncrement.Parser, new[]{ "All", "Inc", "Del" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(SiegeCityHistoryInfoIncrement.Types.guildInfoFieldIncrement), SiegeCityHistoryInfoIncrement.Types.guildInfoFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(SiegeCityHistoryInfoIncrement.Types.battleInfoFieldIncrement), SiegeCityHistoryInfoIncrement.Types.battleInfoFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            null, }),
            new pbr::GeneratedClrTypeInfo(typeof(SiegeCityHistoryInfoListIncrement), SiegeCityHistoryInfoListIncrement.Parser, new[]{ "Infos" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(SiegeCityHistoryInfoListIncrement.Types.infosRepeatedOrigin), SiegeCityHistoryInfoListIncrement.Types.infosRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(SiegeCityHistoryInfoListIncrement.Types.infosRepeatedIncrement), SiegeCityHistoryInfoListIncrement.Types.infosRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(SiegeCityHistoryInfoListIncrement.Types.infosFieldIncrement), SiegeCityHistoryInfoListIncrement.Types.infosFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(SiegeEntityTotalInfoIncrement), SiegeEntityTotalInfoIncrement.Parser, new[]{ "BattleInfos", "CityHistoryInfo", "Week", "GuildSceneMap" }, new[]{ "Week" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(SiegeEntityTotalInfoIncrement.Types.battleInfosFieldIncrement), SiegeEntityTotalInfoIncrement.Types.battleInfosFieldIncrement.Parser, new[]{ "All", "Inc", "Del" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(SiegeEntityTotalInfoIncrement.Types.cityHistoryInfoFieldIncrement), SiegeEntityTotalInfoIncrement.Types.cityHistoryInfoFieldIncrement.Parser, new[]{ "All", "Inc", "Del" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(SiegeEntityTotalInfoIncrement.Types.guildSceneMapFieldIncrement), SiegeEntityTotalInfoIncrement.Types.guildSceneMapFieldIncrement.Parser, new[]{ "All", "Inc", "Del" }, new[]{ "Value" }, null, null, null),
            null, null, null, }),
            new pbr::GeneratedClrTypeInfo(typeof(SiegeHistoryBattleInfoIncrement), SiegeHistoryBattleInfoIncrement.Parser, new[]{ "ResultInfo", "CommonResultInfo" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(SiegeHistoryBattleInfoIncrement.Types.resultInfoFieldIncrement), SiegeHistoryBattleInfoIncrement.Types.resultInfoFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(SiegeHistoryBattleInfoIncrement.Types.commonResultInfoFieldIncrement), SiegeHistoryBattleInfoIncrement.Types.commonResultInfoFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(SiegeResultInfoIncrement), SiegeResultInfoIncrement.Parser, new[]{ "Result", "Time", "WinGuildInfo", "LoseGuildInfo" }, new[]{ "Result", "Time" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(SiegeResultInfoIncrement.Types.winGuildInfoFieldIncrement), SiegeResultInfoIncrement.Types.winGuildInfoFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(SiegeResultInfoIncrement.Types.loseGuildInfoFieldIncrement), SiegeResultInfoIncrement.Types.loseGuildInfoFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null)})
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
