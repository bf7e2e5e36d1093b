#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  /// <summary>Holder for reflection information generated from MGGuildLeague_Increment.proto</summary>
  public static class MGGuildLeagueIncrementReflection {
    #region Descriptor
    /// <summary>File descriptor for MGGuildLeague_Increment.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The static constructor fills the field before any static member can be read, so this
      // getter never returns an unset value. If the constructor throws, for example on bad Base64
      // or a descriptor that fails to link, every access here throws TypeInitializationException
      // instead.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned in exactly one place, the static constructor, and there is no setter. After type
    /// initialization the same FileDescriptor instance is shared by every caller.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs a static constructor once per type and on one thread before any static
    /// member is touched, so concurrent first reads of Descriptor need no locking here. Reading
    /// each dependency's Descriptor property inside the call below first runs that holder class's
    /// own static constructor. So the dependency files are built before this one is linked against
    /// them.
    /// </summary>
    static MGGuildLeagueIncrementReflection() {
      // The string pieces are joined in order and decoded as one Base64 block into the serialized
      // descriptor bytes. The pieces must stay in this order and unchanged, because any edit
      // changes the bytes FromGeneratedCode parses. A character outside the Base64 alphabet or a
      // broken padding makes FromBase64String throw FormatException, which escapes the static
      // constructor.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Ch5NR19HdWlsZExlYWd1ZV9JbmNyZW1lbnQucHJvdG8SBXJvbXNnGg5BUElF",
            "cnJvci5wcm90bxoUY2xpZW50MnNlcnZpY2UucHJvdG8aEUZpZWxkT3B0aW9u",
            "LnByb3RvGg1HTV9DaGF0LnByb3RvGhRNR19BY2hpZXZlbWVudC5wcm90bxoR",
            "TUdfQWN0aXZpdHkucHJvdG8aEk1HX0FkdmVudHVyZS5wcm90bxoXTUdfQWR2",
            "ZW50dXJlR3JvdXAucHJvdG8aDE1HX0FGSy5wcm90bxoTTUdfQXJlYUNvbmN1",
            "ci5wcm90bxoQTUdfQXVjdGlvbi5wcm90bxoQTUdfQmFycm9vbS5wcm90bxoN",
            "TUdfQmFzZS5wcm90bxoQTUdfQmFzZU1nci5wcm90bxoQTUdfQmx1ZURiZy5w",
            "cm90bxoSTUdfQnJvYWRDYXN0LnByb3RvGg1NR19DYXJkLnByb3RvGhZNR19D",
            "YXJlZXJTcGVjaWFsLnByb3RvGg1NR19DZWxsLnByb3RvGhBNR19DZWxsTWdy",
            "LnByb3RvGg1NR19DaGF0LnByb3RvGhBNR19DaGlja2VuLnByb3RvGhlNR19D",
            "b21tb25fSW5jcmVtZW50LnByb3RvGg9NR19Db21tb24ucHJvdG8aC01HX0RC",
            "LnByb3RvGg9NR19EZWZpbmUucHJvdG8aFU1HX0RyYWdvbklzbGFuZC5wcm90",
            "bxoQTUdfRHVuZ2Vvbi5wcm90bxoPTUdfRW1ibGVtLnByb3RvGhJNR19FbW9q",
            "aVBsYXkucHJvdG8aD01HX0VudGl0eS5wcm90bxoSTUdfRXF1aXBtZW50LnBy",
            "b3RvGhNNR19GaXJzdEhlYXJ0LnByb3RvGhVNR19GbHlpbmdEcmFnb24ucHJv",
            "dG8aD01HX0ZyaWVuZC5wcm90bxoRTUdfRnVuY3Rpb24ucHJvdG8aEE1HX0dh",
            "dGV3YXkucHJvdG8aDk1HX0dlbnJlLnByb3RvGhRNR19HbG9iYWxDYWNoZS5w",
            "cm90bxoOTUdfR3VpZGUucHJvdG8aGE1HX0d1aWxkX0luY3JlbWVudC5wcm90",
            "bxoOTUdfR3VpbGQucHJvdG8aGU1HX0d1aWxkQmxhY2tNYXJrZXQucHJvdG8a",
            "Fk1HX0d1aWxkQ2FtcEZpcmUucHJvdG8aIU1HX0d1aWxkRHJhY3VsYVdlZGRp",
            "bmdfSW5pdC5wcm90bxocTUdfR3VpbGREcmFjdWxhV2VkZGluZy5wcm90bxoU",
            "TUdfR3VpbGRMZWFndWUucHJvdG8aGk1HX0d1aWxkVm9pY2VDaGFubmVsLnBy",
            "b3RvGhVNR19IZXJvaWNTcGlyaXQucHJvdG8aF01HX0hpZGRlblRyZWFzdXJl",
            "LnByb3RvGg1NR19JRElQLnByb3RvGhlNR19JRElQU2VyaWFsTnVtYmVyLnBy",
            "b3RvGhFNR19JbnRlcmFjdC5wcm90bxoaTUdfTGVhZGVyQm9hcmRDbGllbnQu",
            "cHJvdG8aEE1HX0xpYnJhcnkucHJvdG8aEE1HX0xpZmVqb2IucHJvdG8aDk1H",
            "X0xvZ2luLnByb3RvGhBNR19Mb3R0ZXJ5LnByb3RvGg1NR19NYWlsLnByb3Rv",
            "GhBNR19NYXBEYXRhLnByb3RvGg5NR19NYXRjaC5wcm90bxoOTUdfTW91bnQu",
            "cHJvdG8aDk1HX01vdmVyLnByb3RvGhVNR19NdWx0aUR1bmdlb24ucHJvdG8a",
            "DE1HX01WUC5wcm90bxoUTUdfTmV3QWN0aXZpdHkucHJvdG8aDU1HX1BhY2su",
            "cHJvdG8aEE1HX1BhcmFnb24ucHJvdG8aDE1HX1BheS5wcm90bxoRTUdfUGVy",
            "c29uYWwucHJvdG8aDE1HX1BldC5wcm90bxoPTUdfUGxheWVyLnByb3RvGh1N",
            "R19QbGF5ZXJPZmZsaW5lTWVzc2FnZS5wcm90bxoTTUdfUGxheU1ldGhvZC5w",
            "cm90bxoTTUdfUGxvdEFjdGluZy5wcm90bxoTTUdfUHVibGljQ2hhdC5wcm90",
            "bxoVTUdfUHVibGljU2VydmVyLnByb3RvGhhNR19SYWluYm93S29pX0luaXQu",
            "cHJvdG8aFU1HX1JlbGF0aW9uc2hpcC5wcm90bxoOTUdfU2NlbmUucHJvdG8a",
            "FE1HX1NjZW5lU3RyZWFtLnByb3RvGg9NR19TZWFzb24ucHJvdG8aE01HX1Nl",
            "YXNvblBhZ2UucHJvdG8aFU1HX1NlYXNvblJlZmluZS5wcm90bxoVTUdfU2Vh",
            "c29uVGFsZW50LnByb3RvGhhNR19TZXJ2ZXJDbGllbnRNc2cucHJvdG8aEE1H",
            "X1NldHRpbmcucHJvdG8aDU1HX1Nob3AucHJvdG8aDk1HX1NpZWdlLnByb3Rv",
            "Gg5NR19Ta2lsbC5wcm90bxoUTUdfU2tpbGxHcm93dGgucHJvdG8aFU1HX1Nv",
            "Y2lhbE91dGZpdC5wcm90bxoWTUdfU3BlY2lhbEVmZmVjdC5wcm90bxoVTUdf",
            "U3RhZ2VSZXdhcmRzLnByb3RvGg9NR19TdGFsbHMucHJvdG8aDk1HX1N0YXRl",
            "LnByb3RvGhNNR19TdGF0aXN0aWNzLnByb3RvGhRNR19TdG9yYWdlSG9sZS5w",
            "cm90bxoNTUdfVGFzay5wcm90bxoNTUdfVGVhbS5wcm90bxoZTUdfVGVycml0",
            "b3J5QXVjdGlvbi5wcm90bxoWTUdfVGVycml0b3J5V2Fycy5wcm90bxoRTUdf",
            "VGhyZWVEYXkucHJvdG8aDk1HX1RpdGxlLnByb3RvGg5NR19Ub3RlbS5wcm90",
            "bxoUTUdfVHJhZGVDZW50ZXIucHJvdG8aFE1HX1RyYWRlTWFya2V0LnByb3Rv",
            "GhFNR19UcmFpbmluZy5wcm90bxoUTUdfVHJhbnNBY3Rpb24ucHJvdG8aE01H",
            "X1R5cGVXcml0ZXIucHJvdG8aEU1HX1dhcmRSb2JlLnByb3RvGhlNR19Xb3Js",
            "ZEV4cGxvcmF0aW9uLnByb3RvGg1NR19ab25lLnByb3RvIrQFCh1HdWlsZExl",
            "YWd1ZUd1aWxkSW5mb0luY3JlbWVudBIUCgdndWlsZElEGAogASgDSACIAQES",
            "EgoFcG93ZXIYFCABKANIAYgBARIRCgRuYW1lGB4gASgJSAKIAQESRQoEaWNv",
            "bhgoIAEoCzI3LnJvbXNnLkd1aWxkTGVhZ3VlR3VpbGRJbmZvSW5jcmVtZW50",
            "Lmljb25GaWVsZEluY3JlbWVudBIYCgttZW1iZXJDb3VudBgyIAEoBUgDiAEB",
            "Eh4KEWd1aWxkV2Vla0FjdGl2aXR5GDwgASgFSASIAQESFAoHV2Fybk51bRhG",
            "IAEoBUgFiAEBEhAKA2RlbBhQIAEoCEgGiAEBEhMKBmFyZWFJZBhaIAEoBUgH",
            "iAEBEkcKBWhvbm9yGGQgASgLMjgucm9tc2cuR3VpbGRMZWFndWVHdWlsZElu",
            "Zm9JbmNyZW1lbnQuaG9ub3JGaWVsZEluY3JlbWVudBpwChJpY29uRmllbGRJ",
            "bmNyZW1lbnQSIwoDYWxsGAEgASgLMhQucm9tc2cuR3VpbGRIZWFkSWNvbkgA",
            "EiwKA2luYxgCIAEoCzIdLnJvbXNnLkd1aWxkSGVhZEljb25JbmNyZW1lbnRI",
            "AEIHCgV2YWx1ZRp5ChNob25vckZpZWxkSW5jcmVtZW50EicKA2FsbBgBIAEo",
            "CzIYLnJvbXNnLkd1aWxkSGlzdG9yeUhvbm9ySAASMAoDaW5jGAIgASgLMiEu",
            "cm9tc2cuR3VpbGRIaXN0b3J5SG9ub3JJbmNyZW1lbnRIAEIHCgV2YWx1ZUIK",
            "CghfZ3VpbGRJREIICgZfcG93ZXJCBwoFX25hbWVCDgoMX21lbWJlckNvdW50",
            "QhQKEl9ndWlsZFdlZWtBY3Rpdml0eUIKCghfV2Fybk51bUIGCgRfZGVsQgkK",
            "B19hcmVhSWQiqgIKIkd1aWxkTGVhZ3VlR3VpbGRNYXRjaEluZm9JbmNyZW1l",
            "bnQSFAoHZ3VpbGRJRBgKIAEoA0gAiAEBEhIKBXBvd2VyGBQgASgDSAGIAQES",
            "EQoEcmFuaxgeIAEoBUgCiAEBEhYKCXJhbmtPcmRlchgoIAEoBUgDiAEBEhYK",
            "CW1hdGNoYXJlYRgyIAEoBUgEiAEBEhIKBXNjb3JlGDwgASgFSAWIAQESMQoI",
            "cmFua0xpZnQYRiABKA4yGi5yb21zZy5HdWlsZExlYWd1ZVJhbmtMaWZ0SAaI",
            "AQFCCgoIX2d1aWxkSURCCAoGX3Bvd2VyQgcKBV9yYW5rQgwKCl9yYW5rT3Jk",
            "ZXJCDAoKX21hdGNoYXJlYUIICgZfc2NvcmVCCwoJX3JhbmtMaWZ0IoIPCiJH",
            "dWlsZExlYWd1ZU1hdGNoR3JvdXBJbmZvSW5jcmVtZW50EhEKBHJhbmsYCiAB",
            "KANIAIgBARIWCglyYW5rb3JkZXIYFCABKANIAYgBARJUCglndWlsZERhdGEY",
            "HiABKAsyQS5yb21zZy5HdWlsZExlYWd1ZU1hdGNoR3JvdXBJbmZvSW5jcmVt",
            "ZW50Lmd1aWxkRGF0YUZpZWxkSW5jcmVtZW50ElQKCW1hdGNocGFpchgoIAEo",
            "CzJBLnJvbXNnLkd1aWxkTGVhZ3VlTWF0Y2hHcm91cEluZm9JbmNyZW1lbnQu",
            "bWF0Y2hwYWlyRmllbGRJbmNyZW1lbnQSVgoKcmVzdWx0SW5mbxgyIAEoCzJC",
            "LnJvbXNnLkd1aWxkTGVhZ3VlTWF0Y2hHcm91cEluZm9JbmNyZW1lbnQucmVz",
            "dWx0SW5mb0ZpZWxkSW5jcmVtZW50El4KDnByZWxpTWF0Y2hwYWlyGDwgASgL",
            "MkYucm9tc2cuR3VpbGRMZWFndWVNYXRjaEdyb3VwSW5mb0luY3JlbWVudC5w",
            "cmVsaU1hdGNocGFpckZpZWxkSW5jcmVtZW50GkoKF2d1aWxkRGF0YVJlcGVh",
            "dGVkT3JpZ2luEi8KBXZhbHVlGAEgAygLMiAucm9tc2cuR3VpbGRMZWFndWVH",
            "dWlsZE1hdGNoSW5mbxpWChpndWlsZERhdGFSZXBlYXRlZEluY3JlbWVudBI4",
            "CgV2YWx1ZRgBIAMoCzIpLnJvbXNnLkd1aWxkTGVhZ3VlR3VpbGRNYXRjaElu",
            "Zm9JbmNyZW1lbnQayQEKF2d1aWxkRGF0YUZpZWxkSW5jcmVtZW50ElAKA2Fs",
            "bBgBIAEoCzJBLnJvbXNnLkd1aWxkTGVhZ3VlTWF0Y2hHcm91cEluZm9JbmNy",
            "ZW1lbnQuZ3VpbGREYXRhUmVwZWF0ZWRPcmlnaW5IABJTCgNpbmMYAiABKAsy",
            "RC5yb21zZy5HdWlsZExlYWd1ZU1hdGNoR3JvdXBJbmZvSW5jcmVtZW50Lmd1",
            "aWxkRGF0YVJlcGVhdGVkSW5jcmVtZW50SABCBwoFdmFsdWUaRQoXbWF0Y2hw",
            "YWlyUmVwZWF0ZWRPcmlnaW4SKgoFdmFsdWUYASADKAsyGy5yb21zZy5HdWls",
            "ZExlYWd1ZU1hdGNoUGFpchpRChptYXRjaHBhaXJSZXBlYXRlZEluY3JlbWVu",
            "dBIzCgV2YWx1ZRgBIAMoCzIkLnJvbXNnLkd1aWxkTGVhZ3VlTWF0Y2hQYWly",
            "SW5jcmVtZW50GskBChdtYXRjaHBhaXJGaWVsZEluY3JlbWVudBJQCgNhbGwY",
            "ASABKAsyQS5yb21zZy5HdWlsZExlYWd1ZU1hdGNoR3JvdXBJbmZvSW5jcmVt",
            "ZW50Lm1hdGNocGFpclJlcGVhdGVkT3JpZ2luSAASUwoDaW5jGAIgASgLMkQu",
            "cm9tc2cuR3VpbGRMZWFndWVNYXRjaEdyb3VwSW5mb0luY3JlbWVudC5tYXRj",
            "aHBhaXJSZXBlYXRlZEluY3JlbWVudEgAQgcKBXZhbHVlGkIKGHJlc3VsdElu",
            "Zm9SZXBlYXRlZE9yaWdpbhImCgV2YWx1ZRgBIAMoCzIXLnJvbXNnLkxlYWd1",
            "ZVJlc3VsdEluZm8aTgobcmVzdWx0SW5mb1JlcGVhdGVkSW5jcmVtZW50Ei8K",
            "BXZhbHVlGAEgAygLMiAucm9tc2cuTGVhZ3VlUmVzdWx0SW5mb0luY3JlbWVu",
            "dBrMAQoYcmVzdWx0SW5mb0ZpZWxkSW5jcmVtZW50ElEKA2FsbBgBIAEoCzJC",
            "LnJvbXNnLkd1aWxkTGVhZ3VlTWF0Y2hHcm91cEluZm9JbmNyZW1lbnQucmVz",
            "dWx0SW5mb1JlcGVhdGVkT3JpZ2luSAASVAoDaW5jGAIgASgLMkUucm9tc2cu",
            "R3VpbGRMZWFndWVNYXRjaEdyb3VwSW5mb0luY3JlbWVudC5yZXN1bHRJbmZv",
            "UmVwZWF0ZWRJbmNyZW1lbnRIAEIHCgV2YWx1ZRpKChxwcmVsaU1hdGNocGFp",
            "clJlcGVhdGVkT3JpZ2luEioKBXZhbHVlGAEgAygLMhsucm9tc2cuR3VpbGRM",
            "ZWFndWVNYXRjaFBhaXIaVgofcHJlbGlNYXRjaHBhaXJSZXBlYXRlZEluY3Jl",
            "bWVudBIzCgV2YWx1ZRgBIAMoCzIkLnJvbXNnLkd1aWxkTGVhZ3VlTWF0Y2hQ",
            "YWlySW5jcmVtZW50GtgBChxwcmVsaU1hdGNocGFpckZpZWxkSW5jcmVtZW50",
            "ElUKA2FsbBgBIAEoCzJGLnJvbXNnLkd1aWxkTGVhZ3VlTWF0Y2hHcm91cElu",
            "Zm9JbmNyZW1lbnQucHJlbGlNYXRjaHBhaXJSZXBlYXRlZE9yaWdpbkgAElgK",
            "A2luYxgCIAEoCzJJLnJvbXNnLkd1aWxkTGVhZ3VlTWF0Y2hHcm91cEluZm9J",
            "bmNyZW1lbnQucHJlbGlNYXRjaHBhaXJSZXBlYXRlZEluY3JlbWVudEgAQgcK",
            "BXZhbHVlQgcKBV9yYW5rQgwKCl9yYW5rb3JkZXIicQodR3VpbGRMZWFndWVN",
            "YXRjaFBhaXJJbmNyZW1lbnQSGAoLYmx1ZUd1aWxkSWQYCiABKANIAIgBARIX",
            "CgpyZWRHdWlsZElkGBQgASgDSAGIAQFCDgoMX2JsdWVHdWlsZElkQg0KC19y",
            "ZWRHdWlsZElkIsALCh1HdWlsZExlYWd1ZVRvdGFsSW5mb0luY3JlbWVudBJV",
            "CgxhY3Rpdml0eUluZm8YCiABKAsyPy5yb21zZy5HdWlsZExlYWd1ZVRvdGFs",
            "SW5mb0luY3JlbWVudC5hY3Rpdml0eUluZm9GaWVsZEluY3JlbWVudBJPCglt",
            "YXRjaEluZm8YFCABKAsyPC5yb21zZy5HdWlsZExlYWd1ZVRvdGFsSW5mb0lu",
            "Y3JlbWVudC5tYXRjaEluZm9GaWVsZEluY3JlbWVudBJPCglndWlsZEluZm8Y",
            "HiABKAsyPC5yb21zZy5HdWlsZExlYWd1ZVRvdGFsSW5mb0luY3JlbWVudC5n",
            "dWlsZEluZm9GaWVsZEluY3JlbWVudBJOCg1ndWlsZFNjZW5lTWFwGCggAygL",
            "Mjcucm9tc2cuR3VpbGRMZWFndWVUb3RhbEluZm9JbmNyZW1lbnQuR3VpbGRT",
            "Y2VuZU1hcEVudHJ5GoIBChphY3Rpdml0eUluZm9GaWVsZEluY3JlbWVudBIo",
            "CgNhbGwYASABKAsyGS5yb21zZy5MZWFndWVBY3Rpdml0eUluZm9IABIxCgNp",
            "bmMYAiABKAsyIi5yb21zZy5MZWFndWVBY3Rpdml0eUluZm9JbmNyZW1lbnRI",
            "AEIHCgV2YWx1ZRpKChdtYXRjaEluZm9SZXBlYXRlZE9yaWdpbhIvCgV2YWx1",
            "ZRgBIAMoCzIgLnJvbXNnLkd1aWxkTGVhZ3VlTWF0Y2hHcm91cEluZm8aVgoa",
            "bWF0Y2hJbmZvUmVwZWF0ZWRJbmNyZW1lbnQSOAoFdmFsdWUYASADKAsyKS5y",
            "b21zZy5HdWlsZExlYWd1ZU1hdGNoR3JvdXBJbmZvSW5jcmVtZW50Gr8BChdt",
            "YXRjaEluZm9GaWVsZEluY3JlbWVudBJLCgNhbGwYASABKAsyPC5yb21zZy5H",
            "dWlsZExlYWd1ZVRvdGFsSW5mb0luY3JlbWVudC5tYXRjaEluZm9SZXBlYXRl",
            "ZE9yaWdpbkgAEk4KA2luYxgCIAEoCzI/LnJvbXNnLkd1aWxkTGVhZ3VlVG90",
            "YWxJbmZvSW5jcmVtZW50Lm1hdGNoSW5mb1JlcGVhdGVkSW5jcmVtZW50SABC",
            "BwoFdmFsdWUaRQoXZ3VpbGRJbmZvUmVwZWF0ZWRPcmlnaW4SKgoFdmFsdWUY",
            "ASADKAsyGy5yb21zZy5HdWlsZExlYWd1ZUd1aWxkSW5mbxpRChpndWlsZElu",
            "Zm9SZXBlYXRlZEluY3JlbWVudBIzCgV2YWx1ZRgBIAMoCzIkLnJvbXNnLkd1",
            "aWxkTGVhZ3VlR3VpbGRJbmZvSW5jcmVtZW50Gr8BChdndWlsZEluZm9GaWVs",
            "ZEluY3JlbWVudBJLCgNhbGwYASABKAsyPC5yb21zZy5HdWlsZExlYWd1ZVRv",
            "dGFsSW5mb0luY3JlbWVudC5ndWlsZEluZm9SZXBlYXRlZE9yaWdpbkgAEk4K",
            "A2luYxgCIAEoCzI/LnJvbXNnLkd1aWxkTGVhZ3VlVG90YWxJbmZvSW5jcmVt",
            "ZW50Lmd1aWxkSW5mb1JlcGVhdGVkSW5jcmVtZW50SABCBwoFdmFsdWUalgEK",
            "G2d1aWxkU2NlbmVNYXBGaWVsZEluY3JlbWVudBIqCgNhbGwYASABKAsyGy5y",
            "b21zZy5HdWlsZFNjZW5lRHVuZ2Vvbk1hcEgAEjMKA2luYxgCIAEoCzIkLnJv",
            "bXNnLkd1aWxkU2NlbmVEdW5nZW9uTWFwSW5jcmVtZW50SAASDQoDZGVsGAMg",
            "ASgISABCBwoFdmFsdWUadgoSR3VpbGRTY2VuZU1hcEVudHJ5EgsKA2tleRgB",
            "IAEoAxJPCgV2YWx1ZRgCIAEoCzJALnJvbXNnLkd1aWxkTGVhZ3VlVG90YWxJ",
            "bmZvSW5jcmVtZW50Lmd1aWxkU2NlbmVNYXBGaWVsZEluY3JlbWVudDoCOAEi",
            "xgIKHUd1aWxkU2NlbmVEdW5nZW9uTWFwSW5jcmVtZW50ElIKD2R1bmdlb25T",
            "Y2VuZU1hcBgKIAMoCzI5LnJvbXNnLkd1aWxkU2NlbmVEdW5nZW9uTWFwSW5j",
            "cmVtZW50LkR1bmdlb25TY2VuZU1hcEVudHJ5GlUKHWR1bmdlb25TY2VuZU1h",
            "cEZpZWxkSW5jcmVtZW50Eg0KA2FsbBgBIAEoA0gAEg0KA2luYxgCIAEoA0gA",
            "Eg0KA2RlbBgDIAEoCEgAQgcKBXZhbHVlGnoKFER1bmdlb25TY2VuZU1hcEVu",
            "dHJ5EgsKA2tleRgBIAEoAxJRCgV2YWx1ZRgCIAEoCzJCLnJvbXNnLkd1aWxk",
            "U2NlbmVEdW5nZW9uTWFwSW5jcmVtZW50LmR1bmdlb25TY2VuZU1hcEZpZWxk",
            "SW5jcmVtZW50OgI4ASL6BAobTGVhZ3VlQWN0aXZpdHlJbmZvSW5jcmVtZW50",
            "EhEKBG9wZW4YCiABKAhIAIgBARIWCglzdGFydFRpbWUYFCABKANIAYgBARIU",
            "CgdlbmRUaW1lGB4gASgDSAKIAQESLgoHZVN0YXR1cxgoIAEoDjIYLnJvbXNn",
            "Lkd1aWxkTGVhZ3VlU3RhdHVzSAOIAQESFQoIaW5pdFRpbWUYMiABKANIBIgB",
            "ARIcCg9wcmVsaW1pbmFyeVRpbWUYRiABKANIBYgBARIaCg1zZW1pRmluYWxU",
            "aW1lGFAgASgDSAaIAQESFgoJZmluYWxUaW1lGFogASgDSAeIAQESEwoGZXJy",
            "TXNnGGQgASgJSAiIAQESEgoFaW5kZXgYbiABKAVICYgBARIgChNuZXh0UHJl",
            "bGltaW5hcnlUaW1lGHggASgDSAqIAQESIAoScHJlbGltaW5hcnlFbmRUaW1l",
            "GIIBIAEoA0gLiAEBEh4KEHNlbWlGaW5hbEVuZFRpbWUYjAEgASgDSAyIAQES",
            "GgoMZmluYWxFbmRUaW1lGJYBIAEoA0gNiAEBQgcKBV9vcGVuQgwKCl9zdGFy",
            "dFRpbWVCCgoIX2VuZFRpbWVCCgoIX2VTdGF0dXNCCwoJX2luaXRUaW1lQhIK",
            "EF9wcmVsaW1pbmFyeVRpbWVCEAoOX3NlbWlGaW5hbFRpbWVCDAoKX2ZpbmFs",
            "VGltZUIJCgdfZXJyTXNnQggKBl9pbmRleEIWChRfbmV4dFByZWxpbWluYXJ5",
            "VGltZUIVChNfcHJlbGltaW5hcnlFbmRUaW1lQhMKEV9zZW1pRmluYWxFbmRU",
            "aW1lQg8KDV9maW5hbEVuZFRpbWViBnByb3RvMw=="));
      // FromGeneratedCode parses the bytes, resolves the type names they use against the
      // dependency array, and binds messages to CLR types in declaration order, so these entries
      // must follow the message order in the bytes. Each GeneratedClrTypeInfo takes, in this
      // order: type, parser, property names, oneof names, nested enums, extensions, nested types.
      // Nested types use an empty null-filled slot pattern: a null entry holds the place of a
      // nested message with no generated class. GuildLeagueGuildInfoIncrement lists ten properties
      // but eight oneof names, leaving out Icon and Honor. GuildLeagueMatchGroupInfoIncrement
      // lists six properties and two oneofs, Rank and Rankorder. Each nested FieldIncrement type
      // puts All, Inc and sometimes Del under a single oneof named Value, so at most one of them
      // is set at a time.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { APIErrorReflection.Descriptor, Norviro.Client2ServiceReflection.Descriptor, FieldOptionReflection.Descriptor, Tencent.IM.GMChatReflection.Descriptor, MGAchievementReflection.Descriptor, MGActivityReflection.Descriptor, MGAdventureReflection.Descriptor, MGAdventureGroupReflection.Descriptor, MGAFKReflection.Descriptor, MGAreaConcurReflection.Descriptor, MGAuctionReflection.Descriptor, MGBarroomReflection.Descriptor, MGBaseReflection.Descriptor, MGBaseMgrReflection.Descriptor, MGBlueDbgReflection.Descriptor, MGBroadCastReflection.Descriptor, MGCardReflection.Descriptor, MGCareerSpecialReflection.Descriptor, MGCellReflection.Descriptor, MGCellMgrReflection.Descriptor, MGChatReflection.Descriptor, MGChickenReflection.Descriptor, MGCommonIncrementReflection.Descriptor, MGCommonReflection.Descriptor, MGDBReflection.Descriptor, MGDefineReflection.Descriptor, MGDragonIslandReflection.Descriptor, MGDungeonReflection.Descriptor, MGEmblemReflection.Descriptor, MGEmojiPlayReflection.Descriptor, MGEntityReflection.Descriptor, MGEquipmentReflection.Descriptor, MGFirstHeartReflection.Descriptor, MGFlyingDragonReflection.Descriptor, MGFriendReflection.Descriptor, MGFunctionReflection.Descriptor, MGGatewayReflection.Descriptor, MGGenreReflection.Descriptor, MGGlobalCacheReflection.Descriptor, MGGuideReflection.Descriptor, MGGuildIncrementReflection.Descriptor, MGGuildReflection.Descriptor, MGGuildBlackMarketReflection.Descriptor, MGGuildCampFireReflection.Descriptor, MGGuildDraculaWeddingInitReflection.Descriptor, MGGuildDraculaWeddingReflection.Descriptor, MGGuildLeagueReflection.Descriptor, MGGuildVoiceChannelReflection.Descriptor, MGHeroicSpiritReflection.Descriptor, MGHiddenTreasureReflection.Descriptor, MGIDIPReflection.Descriptor, MGIDIPSerialNumberReflection.Descriptor, MGInteractReflection.Descriptor, MGLeaderBoardClientReflection.Descriptor, MGLibraryReflection.Descriptor, MGLifejobReflection.Descriptor, MGLoginReflection.Descriptor, MGLotteryReflection.Descriptor, MGMailReflection.Descriptor, MapProto.MGMapDataReflection.Descriptor, MGMatchReflection.Descriptor, MGMountReflection.Descriptor, MGMoverReflection.Descriptor, MGMultiDungeonReflection.Descriptor, MGMVPReflection.Descriptor, MGNewActivityReflection.Descriptor, MGPackReflection.Descriptor, MGParagonReflection.Descriptor, MGPayReflection.Descriptor, MGPersonalReflection.Descriptor, MGPetReflection.Descriptor, MGPlayerReflection.Descriptor, MGPlayerOfflineMessageReflection.Descriptor, MGPlayMethodReflection.Descriptor, MGPlotActingReflection.Descriptor, MGPublicChatReflection.Descriptor, MGPublicServerReflection.Descriptor, MGRainbowKoiInitReflection.Descriptor, EZ.MGRelationshipReflection.Descriptor, MGSceneReflection.Descriptor, Clientromsg.MGSceneStreamReflection.Descriptor, MGSeasonReflection.Descriptor, MGSeasonPageReflection.Descriptor, MGSeasonRefineReflection.Descriptor, MGSeasonTalentReflection.Descriptor, MGServerClientMsgReflection.Descriptor, MGSettingReflection.Descriptor, MGShopReflection.Descriptor, MGSiegeReflection.Descriptor, MGSkillReflection.Descriptor, MGSkillGrowthReflection.Descriptor, MGSocialOutfitReflection.Descriptor, MGSpecialEffectReflection.Descriptor, MGStageRewardsReflection.Descriptor, MGStallsReflection.Descriptor, MGStateReflection.Descriptor, MGStatisticsReflection.Descriptor, MGStorageHoleReflection.Descriptor, MGTaskReflection.Descriptor, MGTeamReflection.Descriptor, MGTerritoryAuctionReflection.Descriptor, MGTerritoryWarsReflection.Descriptor, MGThreeDayReflection.Descriptor, MGTitleReflection.Descriptor, MGTotemReflection.Descriptor, MGTradeCenterReflection.Descriptor, MGTradeMarketReflection.Descriptor, MGTrainingReflection.Descriptor, MGTransActionReflection.Descriptor, MGTypeWriterReflection.Descriptor, MGWardRobeReflection.Descriptor, MGWorldExplorationReflection.Descriptor, MGZoneReflection.Descriptor },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(GuildLeagueGuildInfoIncrement), GuildLeagueGuildInfoIncrement.Parser, new[]{ "GuildID", "Power", "Name", "Icon", "MemberCount", "GuildWeekActivity", "WarnNum", "Del", "AreaId", "Honor" }, new[]{ "GuildID", "Power", "Name", "MemberCount", "GuildWeekActivity", "WarnNum", "Del", "AreaId" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(GuildLeagueGuildInfoIncrement.Types.iconFieldIncrement), GuildLeagueGuildInfoIncrement.Types.iconFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
              new pbr::GeneratedClrTypeInfo(typeof(GuildLeagueGuildInfoIncrement.Types.honorFieldIncrement), GuildLeagueGuildInfoIncrement.Types.honorFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(GuildLeagueGuildMatchInfoIncrement), GuildLeagueGuildMatchInfoIncrement.Parser, new[]{ "GuildID", "Power", "Rank", "RankOrder", "Matcharea", "Score", "RankLift" }, new[]{ "GuildID", "Power", "Rank", "RankOrder", "Matcharea", "Score", "RankLift" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(GuildLeagueMatchGroupInfoIncrement), GuildLeagueMatchGroupInfoIncrement.Parser, new[]{ "Rank", "Rankorder", "GuildData", "Matchpair", "ResultInfo", "PreliMatchpair" }, new[]{ "Rank", "Rankorder" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(GuildLeagueMatchGroupInfoIncrement.Types.guildDataRepeatedOrigin), GuildLeagueMatchGroupInfoIncrement.Types.guildDataRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
              new pbr::GeneratedClrTypeInfo(typeof(GuildLeagueMatchGroupInfoIncrement.Types.guildDataRepeatedIncrement), GuildLeagueMatchGroupInfoIncrement.Types.guildDataRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
              new pbr::GeneratedClrTypeInfo(typeof(GuildLeagueMatchGroupInfoIncrement.Types.guildDataFieldIncrement), GuildLeagueMatchGroupInfoIncrement.Types.guildDataFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
              new pbr::GeneratedClrTypeInfo(typeof(GuildLeagueMatchGroupInfoIncrement.Types.matchpairRepeatedOrigin), GuildLeagueMatchGroupInfoIncrement.Types.matchpairRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
              new pbr::GeneratedClrTypeInfo(typeof(GuildLeagueMatchGroupInfoIncrement.Types.matchpairRepeatedIncrement), GuildLeagueMatchGroupInfoIncrement.Types.matchpairRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
              new pbr::GeneratedClrTypeInfo(typeof(GuildLeagueMatchGroupInfoIncrement.Types.matchpairFieldIncrement), GuildLeagueMatchGroupInfoIncrement.Types.matchpairFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
              new pbr::GeneratedClrTypeInfo(typeof(GuildLeagueMatchGroupInfoIncrement.Types.resultInfoRepeatedOrigin), GuildLeagueMatchGroupInfoIncrement.Types.resultInfoRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
              new pbr::GeneratedClrTypeInfo(typeof(GuildLeagueMatchGroupInfoIncrement.Types.resultInfoRepeatedIncrement), GuildLeagueMatchGroupInfoIncrement.Types.resultInfoRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
              new pbr::GeneratedClrTypeInfo(typeof(GuildLeagueMatchGroupInfoIncrement.Types.resultInfoFieldIncrement), GuildLeagueMatchGroupInfoIncrement.Types.resultInfoFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
              new pbr::GeneratedClrTypeInfo(typeof(GuildLeagueMatchGroupInfoIncrement.Types.preliMatchpairRepeatedOrigin), GuildLeagueMatchGroupInfoIncrement.Types.preliMatchpairRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
              new pbr::GeneratedClrTypeInfo(typeof(GuildLeagueMatchGroupInfoIncrement.Types.preliMatchpairRepeatedIncrement), GuildLeagueMatchGroupInfoIncrement.Types.preliMatchpairRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
              new pbr::GeneratedClrTypeInfo(typeof(GuildLeagueMatchGroupInfoIncrement.Types.preliMatchpairFieldIncrement), GuildLeagueMatchGroupInfoIncrement.Types.preliMatchpairFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(GuildLeagueMatchPairIncrement), GuildLeagueMatchPairIncrement.Parser, new[]{ "BlueGuildId", "RedGuildId" }, new[]{ "BlueGuildId", "RedGuildId" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(GuildLeagueTotalInfoIncrement), GuildLeagueTotalInfoIncrement.Parser, new[]{ "ActivityInfo", "MatchInfo", "GuildInfo", "GuildSceneMap" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(GuildLeagueTotalInfoIncrement.Types.activityInfoFieldIncrement), GuildLeagueTotalInfoIncrement.Types.activityInfoFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
              new pbr::GeneratedClrTypeInfo(typeof(GuildLeagueTotalInfoIncrement.Types.matchInfoRepeatedOrigin), GuildLeagueTotalInfoIncrement.Types.matchInfoRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
              new pbr::GeneratedClrTypeInfo(typeof(GuildLeagueTotalInfoIncrement.Types.matchInfoRepeatedIncrement), GuildLeagueTotalInfoIncrement.Types.matchInfoRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
              new pbr::GeneratedClrTypeInfo(typeof(GuildLeagueTotalInfoIncrement.Types.matchInfoFieldIncrement), GuildLeagueTotalInfoIncrement.Types.matchInfoFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
              new pbr::GeneratedClrTypeInfo(typeof(GuildLeagueTotalInfoIncrement.Types.guildInfoRepeatedOrigin), GuildLeagueTotalInfoIncrement.Types.guildInfoRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
              new pbr::GeneratedClrTypeInfo(typeof(GuildLeagueTotalInfoIncrement.Types.guildInfoRepeatedIncrement), GuildLeagueTotalInfoIncrement.Types.guildInfoRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
              new pbr::GeneratedClrTypeInfo(typeof(GuildLeagueTotalInfoIncrement.Types.guildInfoFieldIncrement), GuildLeagueTotalInfoIncrement.Types.guildInfoFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
              new pbr::GeneratedClrTypeInfo(typeof(GuildLeagueTotalInfoIncrement.Types.guildSceneMapFieldIncrement), GuildLeagueTotalInfoIncrement.Types.guildSceneMapFieldIncrement.Parser, new[]{ "All", "Inc", "Del" }, new[]{ "Value" }, null, null, null),
              null}),
            new pbr::GeneratedClrTypeInfo(typeof(GuildSceneDungeonMapIncrement), GuildSceneDungeonMapIncrement.Parser, new[]{ "DungeonSceneMap" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(GuildSceneDungeonMapIncrement.Types.dungeonSceneMapFieldIncrement), GuildSceneDungeonMapIncrement.Types.dungeonSceneMapFieldIncrement.Parser, new[]{ "All", "Inc", "Del" }, new[]{ "Value" }, null, null, null),
              null}),
            new pbr::GeneratedClrTypeInfo(typeof(LeagueActivityInfoIncrement), LeagueActivityInfoIncrement.Parser, new[]{ "Open", "StartTime", "EndTime", "EStatus", "InitTime", "PreliminaryTime", "SemiFinalTime", "FinalTime", "ErrMsg", "Index", "NextPreliminaryTime", "PreliminaryEndTime", "SemiFinalEndTime", "FinalEndTime" }, new[]{ "Open", "StartTime", "EndTime", "EStatus", "InitTime", "PreliminaryTime", "SemiFinalTime", "FinalTime", "ErrMsg", "Index", "NextPreliminaryTime", "PreliminaryEndTime", "SemiFinalEndTime", "FinalEndTime" }, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
