/*
 * Builds the protobuf file descriptor for the guild black market increment messages once, then
 * hands it out through a read-only static property. The static constructor first decodes a base64
 * text into the serialized descriptor bytes. It then passes those bytes, the descriptors of every
 * imported file and a tree of C# type bindings to the protobuf library, which links them into one
 * descriptor. Reading Descriptor runs that constructor to completion first, so callers never see a
 * partly built schema.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {
/// <summary>
/// Static class with no instance state; its only data is the descriptor field. The descriptor binds
/// five top-level message classes to their schema: BlackMarketGlobalDataIncrement,
/// BlackMarketGuildDataIncrement, BlackMarketPriceHistoryIncrement, BlackMarketStackIncrement and
/// BlackMarketTradeRecordIncrement. Two of these have nested helper types, and each class comes
/// with its parser, so protobuf reflection can find their fields and properties by name.
/// </summary>
public static class MGGuildBlackMarketIncrementReflection {

  #region Static fields
  /// <summary>
  /// Assigned once, by the static constructor, and never reassigned afterwards. If that constructor
  /// throws, the field is never set. The runtime then raises a TypeInitializationException on this
  /// and every later attempt to use the class, instead of returning null.
  /// </summary>
  private static pbr::FileDescriptor descriptor;

  /// <summary>
  /// Other reflection classes list this value among their own dependencies, the same way the
  /// constructor below reads Descriptor from each file this one imports. That read triggers the
  /// owning class's static constructor, so an imported file's descriptor is always built before any
  /// descriptor that depends on it.
  /// </summary>
  public static pbr::FileDescriptor Descriptor {
    // Plain field read with no lock or lazy check. C# runs the static constructor to completion
    // before this getter can execute, and the runtime lets only one thread run it. Every caller
    // therefore sees the finished descriptor.
    get { return descriptor; }
  }
  #endregion
  #region Static constructor
  /// <summary>
  /// Works in two steps that must keep this order: decode the bytes, then hand them to
  /// FromGeneratedCode, which parses them. The type tree passed last has an outer entry with no
  /// file-level enums or extensions, plus one entry per top-level message. Each entry gives the CLR
  /// type, its parser, its property names in field order, its oneof names, and its nested enums,
  /// extensions and types. The global and guild increments each nest nine helpers, three per list
  /// field: a RepeatedOrigin and a RepeatedIncrement holding Value, and a FieldIncrement whose
  /// oneof Value holds either All or Inc, never both.
  /// </summary>
  static MGGuildBlackMarketIncrementReflection() {
    // The base64 text is split into many literal chunks, which string.Concat joins before
    // decoding; no chunk means anything on its own. Malformed text makes FromBase64String throw
    // FormatException, which reaches callers as a TypeInitializationException. The decoded bytes
    // must stay consistent with the type tree below. Any schema change therefore means replacing
    // the whole text together with that tree, not editing pieces by hand.
    byte[] descriptorData = global::System.Convert.FromBase64String(
        string.Concat(
          "CiNNR19HdWlsZEJsYWNrTWFya2V0X0luY3JlbWVudC5wcm90bxIFcm9tc2ca",
          "DkFQSUVycm9yLnByb3RvGhRjbGllbnQyc2VydmljZS5wcm90bxoRRmllbGRP",
          "cHRpb24ucHJvdG8aDUdNX0NoYXQucHJvdG8aFE1HX0FjaGlldmVtZW50LnBy",
          "b3RvGhFNR19BY3Rpdml0eS5wcm90bxoSTUdfQWR2ZW50dXJlLnByb3RvGhdN",
          "R19BZHZlbnR1cmVHcm91cC5wcm90bxoMTUdfQUZLLnByb3RvGhNNR19BcmVh",
          "Q29uY3VyLnByb3RvGhBNR19BdWN0aW9uLnByb3RvGhBNR19CYXJyb29tLnBy",
          "b3RvGg1NR19CYXNlLnByb3RvGhBNR19CYXNlTWdyLnByb3RvGhBNR19CbHVl",
          "RGJnLnByb3RvGhJNR19Ccm9hZENhc3QucHJvdG8aDU1HX0NhcmQucHJvdG8a",
          "Fk1HX0NhcmVlclNwZWNpYWwucHJvdG8aDU1HX0NlbGwucHJvdG8aEE1HX0Nl",
          "bGxNZ3IucHJvdG8aDU1HX0NoYXQucHJvdG8aEE1HX0NoaWNrZW4ucHJvdG8a",
          "D01HX0NvbW1vbi5wcm90bxoLTUdfREIucHJvdG8aD01HX0RlZmluZS5wcm90",
          "bxoVTUdfRHJhZ29uSXNsYW5kLnByb3RvGhBNR19EdW5nZW9uLnByb3RvGg9N",
          "R19FbWJsZW0ucHJvdG8aEk1HX0Vtb2ppUGxheS5wcm90bxoPTUdfRW50aXR5",
          "LnByb3RvGhJNR19FcXVpcG1lbnQucHJvdG8aE01HX0ZpcnN0SGVhcnQucHJv",
          "dG8aFU1HX0ZseWluZ0RyYWdvbi5wcm90bxoPTUdfRnJpZW5kLnByb3RvGhFN",
          "R19GdW5jdGlvbi5wcm90bxoQTUdfR2F0ZXdheS5wcm90bxoOTUdfR2VucmUu",
          "cHJvdG8aFE1HX0dsb2JhbENhY2hlLnByb3RvGg5NR19HdWlkZS5wcm90bxoO",
          "TUdfR3VpbGQucHJvdG8aGU1HX0d1aWxkQmxhY2tNYXJrZXQucHJvdG8aFk1H",
          "X0d1aWxkQ2FtcEZpcmUucHJvdG8aIU1HX0d1aWxkRHJhY3VsYVdlZGRpbmdf",
          "SW5pdC5wcm90bxocTUdfR3VpbGREcmFjdWxhV2VkZGluZy5wcm90bxoUTUdf",
          "R3VpbGRMZWFndWUucHJvdG8aGk1HX0d1aWxkVm9pY2VDaGFubmVsLnByb3Rv",
          "GhVNR19IZXJvaWNTcGlyaXQucHJvdG8aF01HX0hpZGRlblRyZWFzdXJlLnBy",
          "b3RvGg1NR19JRElQLnByb3RvGhlNR19JRElQU2VyaWFsTnVtYmVyLnByb3Rv",
          "GhFNR19JbnRlcmFjdC5wcm90bxoaTUdfTGVhZGVyQm9hcmRDbGllbnQucHJv",
          "dG8aEE1HX0xpYnJhcnkucHJvdG8aEE1HX0xpZmVqb2IucHJvdG8aDk1HX0xv",
          "Z2luLnByb3RvGhBNR19Mb3R0ZXJ5LnByb3RvGg1NR19NYWlsLnByb3RvGhBN",
          "R19NYXBEYXRhLnByb3RvGg5NR19NYXRjaC5wcm90bxoOTUdfTW91bnQucHJv",
          "dG8aDk1HX01vdmVyLnByb3RvGhVNR19NdWx0aUR1bmdlb24ucHJvdG8aDE1H",
          "X01WUC5wcm90bxoUTUdfTmV3QWN0aXZpdHkucHJvdG8aDU1HX1BhY2sucHJv",
          "dG8aEE1HX1BhcmFnb24ucHJvdG8aDE1HX1BheS5wcm90bxoRTUdfUGVyc29u",
          "YWwucHJvdG8aDE1HX1BldC5wcm90bxoPTUdfUGxheWVyLnByb3RvGh1NR19Q",
          "bGF5ZXJPZmZsaW5lTWVzc2FnZS5wcm90bxoTTUdfUGxheU1ldGhvZC5wcm90",
          "bxoTTUdfUGxvdEFjdGluZy5wcm90bxoTTUdfUHVibGljQ2hhdC5wcm90bxoV",
          "TUdfUHVibGljU2VydmVyLnByb3RvGhhNR19SYWluYm93S29pX0luaXQucHJv",
          "dG8aFU1HX1JlbGF0aW9uc2hpcC5wcm90bxoOTUdfU2NlbmUucHJvdG8aFE1H",
          "X1NjZW5lU3RyZWFtLnByb3RvGg9NR19TZWFzb24ucHJvdG8aE01HX1NlYXNv",
          "blBhZ2UucHJvdG8aFU1HX1NlYXNvblJlZmluZS5wcm90bxoVTUdfU2Vhc29u",
          "VGFsZW50LnByb3RvGhhNR19TZXJ2ZXJDbGllbnRNc2cucHJvdG8aEE1HX1Nl",
          "dHRpbmcucHJvdG8aDU1HX1Nob3AucHJvdG8aDk1HX1NpZWdlLnByb3RvGg5N",
          "R19Ta2lsbC5wcm90bxoUTUdfU2tpbGxHcm93dGgucHJvdG8aFU1HX1NvY2lh",
          "bE91dGZpdC5wcm90bxoWTUdfU3BlY2lhbEVmZmVjdC5wcm90bxoVTUdfU3Rh",
          "Z2VSZXdhcmRzLnByb3RvGg9NR19TdGFsbHMucHJvdG8aDk1HX1N0YXRlLnBy",
          "b3RvGhNNR19TdGF0aXN0aWNzLnByb3RvGhRNR19TdG9yYWdlSG9sZS5wcm90",
          "bxoNTUdfVGFzay5wcm90bxoNTUdfVGVhbS5wcm90bxoZTUdfVGVycml0b3J5",
          "QXVjdGlvbi5wcm90bxoWTUdfVGVycml0b3J5V2Fycy5wcm90bxoRTUdfVGhy",
          "ZWVEYXkucHJvdG8aDk1HX1RpdGxlLnByb3RvGg5NR19Ub3RlbS5wcm90bxoU",
          "TUdfVHJhZGVDZW50ZXIucHJvdG8aFE1HX1RyYWRlTWFya2V0LnByb3RvGhFN",
          "R19UcmFpbmluZy5wcm90bxoUTUdfVHJhbnNBY3Rpb24ucHJvdG8aE01HX1R5",
          "cGVXcml0ZXIucHJvdG8aEU1HX1dhcmRSb2JlLnByb3RvGhlNR19Xb3JsZEV4",
          "cGxvcmF0aW9uLnByb3RvGg1NR19ab25lLnByb3RvItEKCh5CbGFja01hcmtl",
          "dEdsb2JhbERhdGFJbmNyZW1lbnQSHAoPcm9sbGluZ0F2Z1ByaWNlGAogASgD",
          "SACIAQESGwoOcmVjZW50QXZnUHJpY2UYFCABKANIAYgBARJWCgxzYW1wbGVQ",
          "cmljZXMYHiABKAsyQC5yb21zZy5CbGFja01hcmtldEdsb2JhbERhdGFJbmNy",
          "ZW1lbnQuc2FtcGxlUHJpY2VzRmllbGRJbmNyZW1lbnQSVgoMcHJpY2VIaXN0",
          "b3J5GCggASgLMkAucm9tc2cuQmxhY2tNYXJrZXRHbG9iYWxEYXRhSW5jcmVt",
          "ZW50LnByaWNlSGlzdG9yeUZpZWxkSW5jcmVtZW50ElYKDHNhbXBsZUNvdW50",
          "cxgyIAEoCzJALnJvbXNnLkJsYWNrTWFya2V0R2xvYmFsRGF0YUluY3JlbWVu",
          "dC5zYW1wbGVDb3VudHNGaWVsZEluY3JlbWVudBorChpzYW1wbGVQcmljZXNS",
          "ZXBlYXRlZE9yaWdpbhINCgV2YWx1ZRgBIAMoAxouCh1zYW1wbGVQcmljZXNS",
          "ZXBlYXRlZEluY3JlbWVudBINCgV2YWx1ZRgBIAMoAxrKAQoac2FtcGxlUHJp",
          "Y2VzRmllbGRJbmNyZW1lbnQSTwoDYWxsGAEgASgLMkAucm9tc2cuQmxhY2tN",
          "YXJrZXRHbG9iYWxEYXRhSW5jcmVtZW50LnNhbXBsZVByaWNlc1JlcGVhdGVk",
          "T3JpZ2luSAASUgoDaW5jGAIgASgLMkMucm9tc2cuQmxhY2tNYXJrZXRHbG9i",
          "YWxEYXRhSW5jcmVtZW50LnNhbXBsZVByaWNlc1JlcGVhdGVkSW5jcmVtZW50",
          "SABCBwoFdmFsdWUaSwoacHJpY2VIaXN0b3J5UmVwZWF0ZWRPcmlnaW4SLQoF",
          "dmFsdWUYASADKAsyHi5yb21zZy5CbGFja01hcmtldFByaWNlSGlzdG9yeRpX",
          "Ch1wcmljZUhpc3RvcnlSZXBlYXRlZEluY3JlbWVudBI2CgV2YWx1ZRgBIAMo",
          "CzInLnJvbXNnLkJsYWNrTWFya2V0UHJpY2VIaXN0b3J5SW5jcmVtZW50GsoB",
          "ChpwcmljZUhpc3RvcnlGaWVsZEluY3JlbWVudBJPCgNhbGwYASABKAsyQC5y",
          "b21zZy5CbGFja01hcmtldEdsb2JhbERhdGFJbmNyZW1lbnQucHJpY2VIaXN0",
          "b3J5UmVwZWF0ZWRPcmlnaW5IABJSCgNpbmMYAiABKAsyQy5yb21zZy5CbGFj",
          "a01hcmtldEdsb2JhbERhdGFJbmNyZW1lbnQucHJpY2VIaXN0b3J5UmVwZWF0",
          "ZWRJbmNyZW1lbnRIAEIHCgV2YWx1ZRorChpzYW1wbGVDb3VudHNSZXBlYXRl",
          "ZE9yaWdpbhINCgV2YWx1ZRgBIAMoAxouCh1zYW1wbGVDb3VudHNSZXBlYXRl",
          "ZEluY3JlbWVudBINCgV2YWx1ZRgBIAMoAxrKAQoac2FtcGxlQ291bnRzRmll",
          "bGRJbmNyZW1lbnQSTwoDYWxsGAEgASgLMkAucm9tc2cuQmxhY2tNYXJrZXRH",
          "bG9iYWxEYXRhSW5jcmVtZW50LnNhbXBsZUNvdW50c1JlcGVhdGVkT3JpZ2lu",
          "SAASUgoDaW5jGAIgASgLMkMucm9tc2cuQmxhY2tNYXJrZXRHbG9iYWxEYXRh",
          "SW5jcmVtZW50LnNhbXBsZUNvdW50c1JlcGVhdGVkSW5jcmVtZW50SABCBwoF",
          "dmFsdWVCEgoQX3JvbGxpbmdBdmdQcmljZUIRCg9fcmVjZW50QXZnUHJpY2Ui",
          "pgoKHUJsYWNrTWFya2V0R3VpbGREYXRhSW5jcmVtZW50EkkKBnN0YWNrcxgK",
          "IAEoCzI5LnJvbXNnLkJsYWNrTWFya2V0R3VpbGREYXRhSW5jcmVtZW50LnN0",
          "YWNrc0ZpZWxkSW5jcmVtZW50ElMKC3NlbGxSZWNvcmRzGBQgASgLMj4ucm9t",
          "c2cuQmxhY2tNYXJrZXRHdWlsZERhdGFJbmNyZW1lbnQuc2VsbFJlY29yZHNG",
          "aWVsZEluY3JlbWVudBJRCgpidXlSZWNvcmRzGB4gASgLMj0ucm9tc2cuQmxh",
          "Y2tNYXJrZXRHdWlsZERhdGFJbmNyZW1lbnQuYnV5UmVjb3Jkc0ZpZWxkSW5j",
          "cmVtZW50Gj4KFHN0YWNrc1JlcGVhdGVkT3JpZ2luEiYKBXZhbHVlGAEgAygL",
          "Mhcucm9tc2cuQmxhY2tNYXJrZXRTdGFjaxpKChdzdGFja3NSZXBlYXRlZElu",
          "Y3JlbWVudBIvCgV2YWx1ZRgBIAMoCzIgLnJvbXNnLkJsYWNrTWFya2V0U3Rh",
          "Y2tJbmNyZW1lbnQatgEKFHN0YWNrc0ZpZWxkSW5jcmVtZW50EkgKA2FsbBgB",
          "IAEoCzI5LnJvbXNnLkJsYWNrTWFya2V0R3VpbGREYXRhSW5jcmVtZW50LnN0",
          "YWNrc1JlcGVhdGVkT3JpZ2luSAASSwoDaW5jGAIgASgLMjwucm9tc2cuQmxh",
          "Y2tNYXJrZXRHdWlsZERhdGFJbmNyZW1lbnQuc3RhY2tzUmVwZWF0ZWRJbmNy",
          "ZW1lbnRIAEIHCgV2YWx1ZRpJChlzZWxsUmVjb3Jkc1JlcGVhdGVkT3JpZ2lu",
          "EiwKBXZhbHVlGAEgAygLMh0ucm9tc2cuQmxhY2tNYXJrZXRUcmFkZVJlY29y",
          "ZBpVChxzZWxsUmVjb3Jkc1JlcGVhdGVkSW5jcmVtZW50EjUKBXZhbHVlGAEg",
          "AygLMiYucm9tc2cuQmxhY2tNYXJrZXRUcmFkZVJlY29yZEluY3JlbWVudBrF",
          "AQoZc2VsbFJlY29yZHNGaWVsZEluY3JlbWVudBJNCgNhbGwYASABKAsyPi5y",
          "b21zZy5CbGFja01hcmtldEd1aWxkRGF0YUluY3JlbWVudC5zZWxsUmVjb3Jk",
          "c1JlcGVhdGVkT3JpZ2luSAASUAoDaW5jGAIgASgLMkEucm9tc2cuQmxhY2tN",
          "YXJrZXRHdWlsZERhdGFJbmNyZW1lbnQuc2VsbFJlY29yZHNSZXBlYXRlZElu",
          "Y3JlbWVudEgAQgcKBXZhbHVlGkgKGGJ1eVJlY29yZHNSZXBlYXRlZE9yaWdp",
          "bhIsCgV2YWx1ZRgBIAMoCzIdLnJvbXNnLkJsYWNrTWFya2V0VHJhZGVSZWNv",
          "cmQaVAobYnV5UmVjb3Jkc1JlcGVhdGVkSW5jcmVtZW50EjUKBXZhbHVlGAEg",
          "AygLMiYucm9tc2cuQmxhY2tNYXJrZXRUcmFkZVJlY29yZEluY3JlbWVudBrC",
          "AQoYYnV5UmVjb3Jkc0ZpZWxkSW5jcmVtZW50EkwKA2FsbBgBIAEoCzI9LnJv",
          "bXNnLkJsYWNrTWFya2V0R3VpbGREYXRhSW5jcmVtZW50LmJ1eVJlY29yZHNS",
          "ZXBlYXRlZE9yaWdpbkgAEk8KA2luYxgCIAEoCzJALnJvbXNnLkJsYWNrTWFy",
          "a2V0R3VpbGREYXRhSW5jcmVtZW50LmJ1eVJlY29yZHNSZXBlYXRlZEluY3Jl",
          "bWVudEgAQgcKBXZhbHVlImoKIEJsYWNrTWFya2V0UHJpY2VIaXN0b3J5SW5j",
          "cmVtZW50EhUKCGF2Z1ByaWNlGAogASgDSACIAQESFQoIZGF0ZUhvdXIYFCAB",
          "KAVIAYgBAUILCglfYXZnUHJpY2VCCwoJX2RhdGVIb3VyIq0CChlCbGFja01h",
          "cmtldFN0YWNrSW5jcmVtZW50EhoKDXN0YWxsVW5pcXVlSWQYCiABKAlIAIgB",
          "ARIWCgl1bml0UHJpY2UYHiABKANIAYgBARIXCgp0b3RhbENvdW50GCggASgD",
          "SAKIAQESGAoLcmVtYWluQ291bnQYMiABKANIA4gBARIjChZkaXNwbGF5QXZh",
          "aWxhYmxlVGltZU1zGDwgASgDSASIAQESGQoMZXhwaXJlVGltZU1zGEYgASgD",
          "SAWIAQFCEAoOX3N0YWxsVW5pcXVlSWRCDAoKX3VuaXRQcmljZUINCgtfdG90",
          "YWxDb3VudEIOCgxfcmVtYWluQ291bnRCGQoXX2Rpc3BsYXlBdmFpbGFibGVU",
          "aW1lTXNCDwoNX2V4cGlyZVRpbWVNcyLLAgofQmxhY2tNYXJrZXRUcmFkZVJl",
          "Y29yZEluY3JlbWVudBIUCgdvcmRlcklkGAogASgJSACIAQESFwoKcmVjb3Jk",
          "VHlwZRgUIAEoBUgBiAEBEhYKCXVuaXRQcmljZRgeIAEoA0gCiAEBEhIKBWNv",
          "dW50GCggASgDSAOIAQESEAoDZmVlGDIgASgDSASIAQESHwoSY291bnRlcnBh",
          "cnRHdWlsZElkGDwgASgDSAWIAQESGAoLdHJhZGVUaW1lTXMYRiABKANIBogB",
          "ARITCgZpc1JlYWQYUCABKAhIB4gBAUIKCghfb3JkZXJJZEINCgtfcmVjb3Jk",
          "VHlwZUIMCgpfdW5pdFByaWNlQggKBl9jb3VudEIGCgRfZmVlQhUKE19jb3Vu",
          "dGVycGFydEd1aWxkSWRCDgoMX3RyYWRlVGltZU1zQgkKB19pc1JlYWRiBnBy",
          "b3RvMw=="));
    // The dependency array must list the imported files in the same count and order as the
    // serialized descriptor's import list, or the library rejects it. Entries from Norviro,
    // Tencent.IM, MapProto, EZ or Clientromsg are still ordinary imports; only their position must
    // line up. In the type tree, a property whose name also appears as a oneof name is an optional
    // scalar. The library tracks whether such a field was set. For example, a
    // BlackMarketStackIncrement that sets only RemainCount leaves its other five fields unset
    // rather than zero. Property names are matched to descriptor fields by position, so the order
    // of the names matters too.
    descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
        new pbr::FileDescriptor[] { global::Romsg.APIErrorReflection.Descriptor, global::Norviro.Client2ServiceReflection.Descriptor, global::Romsg.FieldOptionReflection.Descriptor, global::Tencent.IM.GMChatReflection.Descriptor, global::Romsg.MGAchievementReflection.Descriptor, global::Romsg.MGActivityReflection.Descriptor, global::Romsg.MGAdventureReflection.Descriptor, global::Romsg.MGAdventureGroupReflection.Descriptor, global::Romsg.MGAFKReflection.Descriptor, global::Romsg.MGAreaConcurReflection.Descriptor, global::Romsg.MGAuctionReflection.Descriptor, global::Romsg.MGBarroomReflection.Descriptor, global::Romsg.MGBaseReflection.Descriptor, global::Romsg.MGBaseMgrReflection.Descriptor, global::Romsg.MGBlueDbgReflection.Descriptor, global::Romsg.MGBroadCastReflection.Descriptor, global::Romsg.MGCardReflection.Descriptor, global::Romsg.MGCareerSpecialReflection.Descriptor, global::Romsg.MGCellReflection.Descriptor, global::Romsg.MGCellMgrReflection.Descriptor, global::Romsg.MGChatReflection.Descriptor, global::Romsg.MGChickenReflection.Descriptor, global::Romsg.MGCommonReflection.Descriptor, global::Romsg.MGDBReflection.Descriptor, global::Romsg.MGDefineReflection.Descriptor, global::Romsg.MGDragonIslandReflection.Descriptor, global::Romsg.MGDungeonReflection.Descriptor, global::Romsg.MGEmblemReflection.Descriptor, global::Romsg.MGEmojiPlayReflection.Descriptor, global::Romsg.MGEntityReflection.Descriptor, global::Romsg.MGEquipmentReflection.Descriptor, global::Romsg.MGFirstHeartReflection.Descriptor, global::Romsg.MGFlyingDragonReflection.Descriptor, global::Romsg.MGFriendReflection.Descriptor, global::Romsg.MGFunctionReflection.Descriptor, global::Romsg.MGGatewayReflection.Descriptor, global::Romsg.MGGenreReflection.Descriptor, global::Romsg.MGGlobalCacheReflection.Descriptor, global::Romsg.MGGuideReflection.Descriptor, global::Romsg.MGGuildReflection.Descriptor, global::Romsg.MGGuildBlackMarketReflection.Descriptor, global::Romsg.MGGuildCampFireReflection.Descriptor, global::Romsg.MGGuildDraculaWeddingInitReflection.Descriptor, global::Romsg.MGGuildDraculaWeddingReflection.Descriptor, global::Romsg.MGGuildLeagueReflection.Descriptor, global::Romsg.MGGuildVoiceChannelReflection.Descriptor, global::Romsg.MGHeroicSpiritReflection.Descriptor, global::Romsg.MGHiddenTreasureReflection.Descriptor, global::Romsg.MGIDIPReflection.Descriptor, global::Romsg.MGIDIPSerialNumberReflection.Descriptor, global::Romsg.MGInteractReflection.Descriptor, global::Romsg.MGLeaderBoardClientReflection.Descriptor, global::Romsg.MGLibraryReflection.Descriptor, global::Romsg.MGLifejobReflection.Descriptor, global::Romsg.MGLoginReflection.Descriptor, global::Romsg.MGLotteryReflection.Descriptor, global::Romsg.MGMailReflection.Descriptor, global::MapProto.MGMapDataReflection.Descriptor, global::Romsg.MGMatchReflection.Descriptor, global::Romsg.MGMountReflection.Descriptor, global::Romsg.MGMoverReflection.Descriptor, global::Romsg.MGMultiDungeonReflection.Descriptor, global::Romsg.MGMVPReflection.Descriptor, global::Romsg.MGNewActivityReflection.Descriptor, global::Romsg.MGPackReflection.Descriptor, global::Romsg.MGParagonReflection.Descriptor, global::Romsg.MGPayReflection.Descriptor, global::Romsg.MGPersonalReflection.Descriptor, global::Romsg.MGPetReflection.Descriptor, global::Romsg.MGPlayerReflection.Descriptor, global::Romsg.MGPlayerOfflineMessageReflection.Descriptor, global::Romsg.MGPlayMethodReflection.Descriptor, global::Romsg.MGPlotActingReflection.Descriptor, global::Romsg.MGPublicChatReflection.Descriptor, global::Romsg.MGPublicServerReflection.Descriptor, global::Romsg.MGRainbowKoiInitReflection.Descriptor, global::EZ.MGRelationshipReflection.Descriptor, global::Romsg.MGSceneReflection.Descriptor, global::Clientromsg.MGSceneStreamReflection.Descriptor, global::Romsg.MGSeasonReflection.Descriptor, global::Romsg.MGSeasonPageReflection.Descriptor, global::Romsg.MGSeasonRefineReflection.Descriptor, global::Romsg.MGSeasonTalentReflection.Descriptor, global::Romsg.MGServerClientMsgReflection.Descriptor, global::Romsg.MGSettingReflection.Descriptor, global::Romsg.MGShopReflection.Descriptor, global::Romsg.MGSiegeReflection.Descriptor, global::Romsg.MGSkillReflection.Descriptor, global::Romsg.MGSkillGrowthReflection.Descriptor, global::Romsg.MGSocialOutfitReflection.Descriptor, global::Romsg.MGSpecialEffectReflection.Descriptor, global::Romsg.MGStageRewardsReflection.Descriptor, global::Romsg.MGStallsReflection.Descriptor, global::Romsg.MGStateReflection.Descriptor, global::Romsg.MGStatisticsReflection.Descriptor, global::Romsg.MGStorageHoleReflection.Descriptor, global::Romsg.MGTaskReflection.Descriptor, global::Romsg.MGTeamReflection.Descriptor, global::Romsg.MGTerritoryAuctionReflection.Descriptor, global::Romsg.MGTerritoryWarsReflection.Descriptor, global::Romsg.MGThreeDayReflection.Descriptor, global::Romsg.MGTitleReflection.Descriptor, global::Romsg.MGTotemReflection.Descriptor, global::Romsg.MGTradeCenterReflection.Descriptor, global::Romsg.MGTradeMarketReflection.Descriptor, global::Romsg.MGTrainingReflection.Descriptor, global::Romsg.MGTransActionReflection.Descriptor, global::Romsg.MGTypeWriterReflection.Descriptor, global::Romsg.MGWardRobeReflection.Descriptor, global::Romsg.MGWorldExplorationReflection.Descriptor, global::Romsg.MGZoneReflection.Descriptor, },
        new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BlackMarketGlobalDataIncrement), global::Romsg.BlackMarketGlobalDataIncrement.Parser, new[]{ "RollingAvgPrice", "RecentAvgPrice", "SamplePrices", "PriceHistory", "SampleCounts" }, new[]{ "RollingAvgPrice", "RecentAvgPrice" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BlackMarketGlobalDataIncrement.Types.samplePricesRepeatedOrigin), global::Romsg.BlackMarketGlobalDataIncrement.Types.samplePricesRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BlackMarketGlobalDataIncrement.Types.samplePricesRepeatedIncrement), global::Romsg.BlackMarketGlobalDataIncrement.Types.samplePricesRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BlackMarketGlobalDataIncrement.Types.samplePricesFieldIncrement), global::Romsg.BlackMarketGlobalDataIncrement.Types.samplePricesFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BlackMarketGlobalDataIncrement.Types.priceHistoryRepeatedOrigin), global::Romsg.BlackMarketGlobalDataIncrement.Types.priceHistoryRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BlackMarketGlobalDataIncrement.Types.priceHistoryRepeatedIncrement), global::Romsg.BlackMarketGlobalDataIncrement.Types.priceHistoryRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BlackMarketGlobalDataIncrement.Types.priceHistoryFieldIncrement), global::Romsg.BlackMarketGlobalDataIncrement.Types.priceHistoryFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BlackMarketGlobalDataIncrement.Types.sampleCountsRepeatedOrigin), global::Romsg.BlackMarketGlobalDataIncrement.Types.sampleCountsRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BlackMarketGlobalDataIncrement.Types.sampleCountsRepeatedIncrement), global::Romsg.BlackMarketGlobalDataIncrement.Types.sampleCountsRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BlackMarketGlobalDataIncrement.Types.sampleCountsFieldIncrement), global::Romsg.BlackMarketGlobalDataIncrement.Types.sampleCountsFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null)}),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BlackMarketGuildDataIncrement), global::Romsg.BlackMarketGuildDataIncrement.Parser, new[]{ "Stacks", "SellRecords", "BuyRecords" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BlackMarketGuildDataIncrement.Types.stacksRepeatedOrigin), global::Romsg.BlackMarketGuildDataIncrement.Types.stacksRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BlackMarketGuildDataIncrement.Types.stacksRepeatedIncrement), global::Romsg.BlackMarketGuildDataIncrement.Types.stacksRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BlackMarketGuildDataIncrement.Types.stacksFieldIncrement), global::Romsg.BlackMarketGuildDataIncrement.Types.stacksFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BlackMarketGuildDataIncrement.Types.sellRecordsRepeatedOrigin), global::Romsg.BlackMarketGuildDataIncrement.Types.sellRecordsRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BlackMarketGuildDataIncrement.Types.sellRecordsRepeatedIncrement), global::Romsg.BlackMarketGuildDataIncrement.Types.sellRecordsRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BlackMarketGuildDataIncrement.Types.sellRecordsFieldIncrement), global::Romsg.BlackMarketGuildDataIncrement.Types.sellRecordsFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BlackMarketGuildDataIncrement.Types.buyRecordsRepeatedOrigin), global::Romsg.BlackMarketGuildDataIncrement.Types.buyRecordsRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BlackMarketGuildDataIncrement.Types.buyRecordsRepeatedIncrement), global::Romsg.BlackMarketGuildDataIncrement.Types.buyRecordsRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BlackMarketGuildDataIncrement.Types.buyRecordsFieldIncrement), global::Romsg.BlackMarketGuildDataIncrement.Types.buyRecordsFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null)}),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BlackMarketPriceHistoryIncrement), global::Romsg.BlackMarketPriceHistoryIncrement.Parser, new[]{ "AvgPrice", "DateHour" }, new[]{ "AvgPrice", "DateHour" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BlackMarketStackIncrement), global::Romsg.BlackMarketStackIncrement.Parser, new[]{ "StallUniqueId", "UnitPrice", "TotalCount", "RemainCount", "DisplayAvailableTimeMs", "ExpireTimeMs" }, new[]{ "StallUniqueId", "UnitPrice", "TotalCount", "RemainCount", "DisplayAvailableTimeMs", "ExpireTimeMs" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BlackMarketTradeRecordIncrement), global::Romsg.BlackMarketTradeRecordIncrement.Parser, new[]{ "OrderId", "RecordType", "UnitPrice", "Count", "Fee", "CounterpartGuildId", "TradeTimeMs", "IsRead" }, new[]{ "OrderId", "RecordType", "UnitPrice", "Count", "Fee", "CounterpartGuildId", "TradeTimeMs", "IsRead" }, null, null, null)
        }));
  }
  #endregion

}
}
#endregion Designer generated code
