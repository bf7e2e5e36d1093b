/*
 * Builds the protobuf file descriptor for the skill increment messages and hands it to the
 * Google.Protobuf runtime, which uses it to reflect over DBSkillDataIncrement, SkillDataIncrement,
 * SkillPlanIncrement, SkillWheelIncrement, SkillWheelSlotIncrement and their nested types. The
 * static constructor decodes an embedded serialized descriptor and links it against the
 * descriptors of every file it imports. It also maps each described message to its CLR type,
 * parser, property names and oneof names. The result is stored once in a private static field, and
 * the public getter is the only way to read it.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  /// <summary>Holder for reflection information generated from MG_SkillGrowth_Increment.proto</summary>
  public static class MGSkillGrowthIncrementReflection {

    #region Descriptor
    /// <summary>
    /// Assigned only by the static constructor, so it is never read before it is set. If building
    /// the descriptor throws, the runtime reports a TypeInitializationException on every later
    /// access to this class rather than handing back null.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Other reflection classes that import this file read this property, and so do the generated
    /// message types when they resolve their own MessageDescriptor. The first read runs the static
    /// constructor. That constructor reads each listed dependency's Descriptor in turn, so the
    /// whole import graph initializes depth first.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    /// <summary>
    /// Runs in a fixed order. It first decodes the bytes, then builds the FileDescriptor from them
    /// together with the dependency descriptors, and finally attaches the CLR type map. The
    /// descriptor cannot be built until every imported file's descriptor already exists, which is
    /// why those Descriptor properties are read inline as arguments.
    /// </summary>
    static MGSkillGrowthIncrementReflection() {
      // The chunks are joined with string.Concat and then decoded from base64 into a serialized
      // FileDescriptorProto. A changed or missing character makes the decode throw
      // FormatException, or makes the later parse fail, inside the type initializer. Changing any
      // message therefore means regenerating this text together with the type map below it.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Ch5NR19Ta2lsbEdyb3d0aF9JbmNyZW1lbnQucHJvdG8SBXJvbXNnGg5BUElF",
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
            "cm90bxoOTUdfR3VpZGUucHJvdG8aDk1HX0d1aWxkLnByb3RvGhlNR19HdWls",
            "ZEJsYWNrTWFya2V0LnByb3RvGhZNR19HdWlsZENhbXBGaXJlLnByb3RvGiFN",
            "R19HdWlsZERyYWN1bGFXZWRkaW5nX0luaXQucHJvdG8aHE1HX0d1aWxkRHJh",
            "Y3VsYVdlZGRpbmcucHJvdG8aFE1HX0d1aWxkTGVhZ3VlLnByb3RvGhpNR19H",
            "dWlsZFZvaWNlQ2hhbm5lbC5wcm90bxoVTUdfSGVyb2ljU3Bpcml0LnByb3Rv",
            "GhdNR19IaWRkZW5UcmVhc3VyZS5wcm90bxoNTUdfSURJUC5wcm90bxoZTUdf",
            "SURJUFNlcmlhbE51bWJlci5wcm90bxoRTUdfSW50ZXJhY3QucHJvdG8aGk1H",
            "X0xlYWRlckJvYXJkQ2xpZW50LnByb3RvGhBNR19MaWJyYXJ5LnByb3RvGhBN",
            "R19MaWZlam9iLnByb3RvGg5NR19Mb2dpbi5wcm90bxoQTUdfTG90dGVyeS5w",
            "cm90bxoNTUdfTWFpbC5wcm90bxoQTUdfTWFwRGF0YS5wcm90bxoOTUdfTWF0",
            "Y2gucHJvdG8aDk1HX01vdW50LnByb3RvGg5NR19Nb3Zlci5wcm90bxoVTUdf",
            "TXVsdGlEdW5nZW9uLnByb3RvGgxNR19NVlAucHJvdG8aFE1HX05ld0FjdGl2",
            "aXR5LnByb3RvGg1NR19QYWNrLnByb3RvGhBNR19QYXJhZ29uLnByb3RvGgxN",
            "R19QYXkucHJvdG8aEU1HX1BlcnNvbmFsLnByb3RvGgxNR19QZXQucHJvdG8a",
            "D01HX1BsYXllci5wcm90bxodTUdfUGxheWVyT2ZmbGluZU1lc3NhZ2UucHJv",
            "dG8aE01HX1BsYXlNZXRob2QucHJvdG8aE01HX1Bsb3RBY3RpbmcucHJvdG8a",
            "E01HX1B1YmxpY0NoYXQucHJvdG8aFU1HX1B1YmxpY1NlcnZlci5wcm90bxoY",
            "TUdfUmFpbmJvd0tvaV9Jbml0LnByb3RvGhVNR19SZWxhdGlvbnNoaXAucHJv",
            "dG8aDk1HX1NjZW5lLnByb3RvGhRNR19TY2VuZVN0cmVhbS5wcm90bxoPTUdf",
            "U2Vhc29uLnByb3RvGhNNR19TZWFzb25QYWdlLnByb3RvGhVNR19TZWFzb25S",
            "ZWZpbmUucHJvdG8aFU1HX1NlYXNvblRhbGVudC5wcm90bxoYTUdfU2VydmVy",
            "Q2xpZW50TXNnLnByb3RvGhBNR19TZXR0aW5nLnByb3RvGg1NR19TaG9wLnBy",
            "b3RvGg5NR19TaWVnZS5wcm90bxoOTUdfU2tpbGwucHJvdG8aFE1HX1NraWxs",
            "R3Jvd3RoLnByb3RvGhVNR19Tb2NpYWxPdXRmaXQucHJvdG8aFk1HX1NwZWNp",
            "YWxFZmZlY3QucHJvdG8aFU1HX1N0YWdlUmV3YXJkcy5wcm90bxoPTUdfU3Rh",
            "bGxzLnByb3RvGg5NR19TdGF0ZS5wcm90bxoTTUdfU3RhdGlzdGljcy5wcm90",
            "bxoUTUdfU3RvcmFnZUhvbGUucHJvdG8aDU1HX1Rhc2sucHJvdG8aDU1HX1Rl",
            "YW0ucHJvdG8aGU1HX1RlcnJpdG9yeUF1Y3Rpb24ucHJvdG8aFk1HX1RlcnJp",
            "dG9yeVdhcnMucHJvdG8aEU1HX1RocmVlRGF5LnByb3RvGg5NR19UaXRsZS5w",
            "cm90bxoOTUdfVG90ZW0ucHJvdG8aFE1HX1RyYWRlQ2VudGVyLnByb3RvGhRN",
            "R19UcmFkZU1hcmtldC5wcm90bxoRTUdfVHJhaW5pbmcucHJvdG8aFE1HX1Ry",
            "YW5zQWN0aW9uLnByb3RvGhNNR19UeXBlV3JpdGVyLnByb3RvGhFNR19XYXJk",
            "Um9iZS5wcm90bxoZTUdfV29ybGRFeHBsb3JhdGlvbi5wcm90bxoNTUdfWm9u",
            "ZS5wcm90byKCCwoUREJTa2lsbERhdGFJbmNyZW1lbnQSDwoHdmVyc2lvbhgB",
            "IAEoAxITCgtzeW5jQWxsTWFyaxgCIAEoCBIZCgxtYXhQbGFuQ291bnQYCiAB",
            "KAVIAIgBARIdChBjdXJyZW50UGxhbkluZGV4GBQgASgFSAGIAQESRgoJc2tp",
            "bGxMaXN0GB4gASgLMjMucm9tc2cuREJTa2lsbERhdGFJbmNyZW1lbnQuc2tp",
            "bGxMaXN0RmllbGRJbmNyZW1lbnQSVAoQc2tpbGxBc3NpZ25QbGFucxgoIAEo",
            "CzI6LnJvbXNnLkRCU2tpbGxEYXRhSW5jcmVtZW50LnNraWxsQXNzaWduUGxh",
            "bnNGaWVsZEluY3JlbWVudBIeChFjdXJyZW50QXRrU2tpbGxJZBgyIAEoBUgC",
            "iAEBEkgKCnNraWxsV2hlZWwYPCABKAsyNC5yb21zZy5EQlNraWxsRGF0YUlu",
            "Y3JlbWVudC5za2lsbFdoZWVsRmllbGRJbmNyZW1lbnQSGAoLc2tpbGxDZERh",
            "dGEYRiABKAxIA4gBARJUChBvcmlnaW5Ta2lsbFdoZWVsGFAgASgLMjoucm9t",
            "c2cuREJTa2lsbERhdGFJbmNyZW1lbnQub3JpZ2luU2tpbGxXaGVlbEZpZWxk",
            "SW5jcmVtZW50GigKF3NraWxsTGlzdFJlcGVhdGVkT3JpZ2luEg0KBXZhbHVl",
            "GAEgAygFGisKGnNraWxsTGlzdFJlcGVhdGVkSW5jcmVtZW50Eg0KBXZhbHVl",
            "GAEgAygFGq0BChdza2lsbExpc3RGaWVsZEluY3JlbWVudBJCCgNhbGwYASAB",
            "KAsyMy5yb21zZy5EQlNraWxsRGF0YUluY3JlbWVudC5za2lsbExpc3RSZXBl",
            "YXRlZE9yaWdpbkgAEkUKA2luYxgCIAEoCzI2LnJvbXNnLkRCU2tpbGxEYXRh",
            "SW5jcmVtZW50LnNraWxsTGlzdFJlcGVhdGVkSW5jcmVtZW50SABCBwoFdmFs",
            "dWUaQQoec2tpbGxBc3NpZ25QbGFuc1JlcGVhdGVkT3JpZ2luEh8KBXZhbHVl",
            "GAEgAygLMhAucm9tc2cuU2tpbGxQbGFuGk0KIXNraWxsQXNzaWduUGxhbnNS",
            "ZXBlYXRlZEluY3JlbWVudBIoCgV2YWx1ZRgBIAMoCzIZLnJvbXNnLlNraWxs",
            "UGxhbkluY3JlbWVudBrCAQoec2tpbGxBc3NpZ25QbGFuc0ZpZWxkSW5jcmVt",
            "ZW50EkkKA2FsbBgBIAEoCzI6LnJvbXNnLkRCU2tpbGxEYXRhSW5jcmVtZW50",
            "LnNraWxsQXNzaWduUGxhbnNSZXBlYXRlZE9yaWdpbkgAEkwKA2luYxgCIAEo",
            "CzI9LnJvbXNnLkRCU2tpbGxEYXRhSW5jcmVtZW50LnNraWxsQXNzaWduUGxh",
            "bnNSZXBlYXRlZEluY3JlbWVudEgAQgcKBXZhbHVlGnAKGHNraWxsV2hlZWxG",
            "aWVsZEluY3JlbWVudBIgCgNhbGwYASABKAsyES5yb21zZy5Ta2lsbFdoZWVs",
            "SAASKQoDaW5jGAIgASgLMhoucm9tc2cuU2tpbGxXaGVlbEluY3JlbWVudEgA",
            "QgcKBXZhbHVlGnYKHm9yaWdpblNraWxsV2hlZWxGaWVsZEluY3JlbWVudBIg",
            "CgNhbGwYASABKAsyES5yb21zZy5Ta2lsbFdoZWVsSAASKQoDaW5jGAIgASgL",
            "Mhoucm9tc2cuU2tpbGxXaGVlbEluY3JlbWVudEgAQgcKBXZhbHVlQg8KDV9t",
            "YXhQbGFuQ291bnRCEwoRX2N1cnJlbnRQbGFuSW5kZXhCFAoSX2N1cnJlbnRB",
            "dGtTa2lsbElkQg4KDF9za2lsbENkRGF0YSJeChJTa2lsbERhdGFJbmNyZW1l",
            "bnQSFAoHc2tpbGxJZBgKIAEoBUgAiAEBEhcKCnNraWxsTGV2ZWwYFCABKAVI",
            "AYgBAUIKCghfc2tpbGxJZEINCgtfc2tpbGxMZXZlbCKoDwoSU2tpbGxQbGFu",
            "SW5jcmVtZW50EhUKCGlzVW5sb2NrGAogASgISACIAQESQQoMc2tpbGxBc3Np",
            "Z25zGBQgAygLMisucm9tc2cuU2tpbGxQbGFuSW5jcmVtZW50LlNraWxsQXNz",
            "aWduc0VudHJ5ElAKD21hbnVhbExvYWRTa2lsbBgeIAEoCzI3LnJvbXNnLlNr",
            "aWxsUGxhbkluY3JlbWVudC5tYW51YWxMb2FkU2tpbGxGaWVsZEluY3JlbWVu",
            "dBJMCg1hdXRvTG9hZFNraWxsGCggASgLMjUucm9tc2cuU2tpbGxQbGFuSW5j",
            "cmVtZW50LmF1dG9Mb2FkU2tpbGxGaWVsZEluY3JlbWVudBI9Cgpza2lsbFF1",
            "ZXVlGDIgAygLMikucm9tc2cuU2tpbGxQbGFuSW5jcmVtZW50LlNraWxsUXVl",
            "dWVFbnRyeRIRCgRuYW1lGDwgASgJSAGIAQESPAoFcG93ZXIYRiABKAsyLS5y",
            "b21zZy5Ta2lsbFBsYW5JbmNyZW1lbnQucG93ZXJGaWVsZEluY3JlbWVudBIX",
            "Cgpza2lsbEdlbnJlGFAgASgFSAKIAQESPwoLc2tpbGxQb2ludHMYWiADKAsy",
            "Ki5yb21zZy5Ta2lsbFBsYW5JbmNyZW1lbnQuU2tpbGxQb2ludHNFbnRyeRp/",
            "Chpza2lsbEFzc2lnbnNGaWVsZEluY3JlbWVudBIfCgNhbGwYASABKAsyEC5y",
            "b21zZy5Ta2lsbERhdGFIABIoCgNpbmMYAiABKAsyGS5yb21zZy5Ta2lsbERh",
            "dGFJbmNyZW1lbnRIABINCgNkZWwYAyABKAhIAEIHCgV2YWx1ZRpACh1tYW51",
            "YWxMb2FkU2tpbGxSZXBlYXRlZE9yaWdpbhIfCgV2YWx1ZRgBIAMoCzIQLnJv",
            "bXNnLlNraWxsRGF0YRpMCiBtYW51YWxMb2FkU2tpbGxSZXBlYXRlZEluY3Jl",
            "bWVudBIoCgV2YWx1ZRgBIAMoCzIZLnJvbXNnLlNraWxsRGF0YUluY3JlbWVu",
            "dBq7AQodbWFudWFsTG9hZFNraWxsRmllbGRJbmNyZW1lbnQSRgoDYWxsGAEg",
            "ASgLMjcucm9tc2cuU2tpbGxQbGFuSW5jcmVtZW50Lm1hbnVhbExvYWRTa2ls",
            "bFJlcGVhdGVkT3JpZ2luSAASSQoDaW5jGAIgASgLMjoucm9tc2cuU2tpbGxQ",
            "bGFuSW5jcmVtZW50Lm1hbnVhbExvYWRTa2lsbFJlcGVhdGVkSW5jcmVtZW50",
            "SABCBwoFdmFsdWUaPgobYXV0b0xvYWRTa2lsbFJlcGVhdGVkT3JpZ2luEh8K",
            "BXZhbHVlGAEgAygLMhAucm9tc2cuU2tpbGxEYXRhGkoKHmF1dG9Mb2FkU2tp",
            "bGxSZXBlYXRlZEluY3JlbWVudBIoCgV2YWx1ZRgBIAMoCzIZLnJvbXNnLlNr",
            "aWxsRGF0YUluY3JlbWVudBq1AQobYXV0b0xvYWRTa2lsbEZpZWxkSW5jcmVt",
            "ZW50EkQKA2FsbBgBIAEoCzI1LnJvbXNnLlNraWxsUGxhbkluY3JlbWVudC5h",
            "dXRvTG9hZFNraWxsUmVwZWF0ZWRPcmlnaW5IABJHCgNpbmMYAiABKAsyOC5y",
            "b21zZy5Ta2lsbFBsYW5JbmNyZW1lbnQuYXV0b0xvYWRTa2lsbFJlcGVhdGVk",
            "SW5jcmVtZW50SABCBwoFdmFsdWUafQoYc2tpbGxRdWV1ZUZpZWxkSW5jcmVt",
            "ZW50Eh8KA2FsbBgBIAEoCzIQLnJvbXNnLlNraWxsRGF0YUgAEigKA2luYxgC",
            "IAEoCzIZLnJvbXNnLlNraWxsRGF0YUluY3JlbWVudEgAEg0KA2RlbBgDIAEo",
            "CEgAQgcKBXZhbHVlGmkKE3Bvd2VyRmllbGRJbmNyZW1lbnQSHwoDYWxsGAEg",
            "ASgLMhAucm9tc2cuUG93ZXJVbml0SAASKAoDaW5jGAIgASgLMhkucm9tc2cu",
            "UG93ZXJVbml0SW5jcmVtZW50SABCBwoFdmFsdWUaUQoZc2tpbGxQb2ludHNG",
            "aWVsZEluY3JlbWVudBINCgNhbGwYASABKAVIABINCgNpbmMYAiABKAVIABIN",
            "CgNkZWwYAyABKAhIAEIHCgV2YWx1ZRppChFTa2lsbEFzc2lnbnNFbnRyeRIL",
            "CgNrZXkYASABKAUSQwoFdmFsdWUYAiABKAsyNC5yb21zZy5Ta2lsbFBsYW5J",
            "bmNyZW1lbnQuc2tpbGxBc3NpZ25zRmllbGRJbmNyZW1lbnQ6AjgBGmUKD1Nr",
            "aWxsUXVldWVFbnRyeRILCgNrZXkYASABKAUSQQoFdmFsdWUYAiABKAsyMi5y",
            "b21zZy5Ta2lsbFBsYW5JbmNyZW1lbnQuc2tpbGxRdWV1ZUZpZWxkSW5jcmVt",
            "ZW50OgI4ARpnChBTa2lsbFBvaW50c0VudHJ5EgsKA2tleRgBIAEoBRJCCgV2",
            "YWx1ZRgCIAEoCzIzLnJvbXNnLlNraWxsUGxhbkluY3JlbWVudC5za2lsbFBv",
            "aW50c0ZpZWxkSW5jcmVtZW50OgI4AUILCglfaXNVbmxvY2tCBwoFX25hbWVC",
            "DQoLX3NraWxsR2VucmUitQgKE1NraWxsV2hlZWxJbmNyZW1lbnQSQAoLd2hl",
            "bGxTa2lsbHMYCiADKAsyKy5yb21zZy5Ta2lsbFdoZWVsSW5jcmVtZW50Lldo",
            "ZWxsU2tpbGxzRW50cnkSFwoKYXRrU2tpbGxJZBgUIAEoBUgAiAEBEkcKCnNr",
            "aWxsUXVldWUYHiABKAsyMy5yb21zZy5Ta2lsbFdoZWVsSW5jcmVtZW50LnNr",
            "aWxsUXVldWVGaWVsZEluY3JlbWVudBJDCghwZXRTa2lsbBgoIAEoCzIxLnJv",
            "bXNnLlNraWxsV2hlZWxJbmNyZW1lbnQucGV0U2tpbGxGaWVsZEluY3JlbWVu",
            "dBJECg1kdW5nZW9uU2tpbGxzGDIgAygLMi0ucm9tc2cuU2tpbGxXaGVlbElu",
            "Y3JlbWVudC5EdW5nZW9uU2tpbGxzRW50cnkaiAEKGXdoZWxsU2tpbGxzRmll",
            "bGRJbmNyZW1lbnQSJAoDYWxsGAEgASgLMhUucm9tc2cuU2tpbGxXaGVlbFNs",
            "b3RIABItCgNpbmMYAiABKAsyHi5yb21zZy5Ta2lsbFdoZWVsU2xvdEluY3Jl",
            "bWVudEgAEg0KA2RlbBgDIAEoCEgAQgcKBXZhbHVlGngKGHNraWxsUXVldWVG",
            "aWVsZEluY3JlbWVudBIkCgNhbGwYASABKAsyFS5yb21zZy5Ta2lsbFdoZWVs",
            "U2xvdEgAEi0KA2luYxgCIAEoCzIeLnJvbXNnLlNraWxsV2hlZWxTbG90SW5j",
            "cmVtZW50SABCBwoFdmFsdWUadgoWcGV0U2tpbGxGaWVsZEluY3JlbWVudBIk",
            "CgNhbGwYASABKAsyFS5yb21zZy5Ta2lsbFdoZWVsU2xvdEgAEi0KA2luYxgC",
            "IAEoCzIeLnJvbXNnLlNraWxsV2hlZWxTbG90SW5jcmVtZW50SABCBwoFdmFs",
            "dWUaigEKG2R1bmdlb25Ta2lsbHNGaWVsZEluY3JlbWVudBIkCgNhbGwYASAB",
            "KAsyFS5yb21zZy5Ta2lsbFdoZWVsU2xvdEgAEi0KA2luYxgCIAEoCzIeLnJv",
            "bXNnLlNraWxsV2hlZWxTbG90SW5jcmVtZW50SAASDQoDZGVsGAMgASgISABC",
            "BwoFdmFsdWUaaAoQV2hlbGxTa2lsbHNFbnRyeRILCgNrZXkYASABKAUSQwoF",
            "dmFsdWUYAiABKAsyNC5yb21zZy5Ta2lsbFdoZWVsSW5jcmVtZW50LndoZWxs",
            "U2tpbGxzRmllbGRJbmNyZW1lbnQ6AjgBGmwKEkR1bmdlb25Ta2lsbHNFbnRy",
            "eRILCgNrZXkYASABKAUSRQoFdmFsdWUYAiABKAsyNi5yb21zZy5Ta2lsbFdo",
            "ZWVsSW5jcmVtZW50LmR1bmdlb25Ta2lsbHNGaWVsZEluY3JlbWVudDoCOAFC",
            "DQoLX2F0a1NraWxsSWQi3QIKF1NraWxsV2hlZWxTbG90SW5jcmVtZW50EhoK",
            "DXNraWxsQ29uZmlnSWQYCiABKAVIAIgBARITCgZlbmFibGUYFCABKAhIAYgB",
            "ARIYCgtpc0hpZ2hsaWdodBgeIAEoCEgCiAEBEhoKDWlzSW50ZXJhY3Rpb24Y",
            "KCABKAhIA4gBARI2Cg1kaXNhYmxlUmVhc29uGDIgASgOMhoucm9tc2cuRVNr",
            "aWxsRGlzYWJsZVJlYXNvbkgEiAEBEh8KEmhpZ2hsaWdodEVuZFRpbWVNcxg8",
            "IAEoA0gFiAEBEhEKBG1vZGUYRiABKAVIBogBAUIQCg5fc2tpbGxDb25maWdJ",
            "ZEIJCgdfZW5hYmxlQg4KDF9pc0hpZ2hsaWdodEIQCg5faXNJbnRlcmFjdGlv",
            "bkIQCg5fZGlzYWJsZVJlYXNvbkIVChNfaGlnaGxpZ2h0RW5kVGltZU1zQgcK",
            "BV9tb2RlYgZwcm90bzM="));
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Romsg.APIErrorReflection.Descriptor, global::Norviro.Client2ServiceReflection.Descriptor, global::Romsg.FieldOptionReflection.Descriptor, global::Tencent.IM.GMChatReflection.Descriptor, global::Romsg.MGAchievementReflection.Descriptor, global::Romsg.MGActivityReflection.Descriptor, global::Romsg.MGAdventureReflection.Descriptor, global::Romsg.MGAdventureGroupReflection.Descriptor, global::Romsg.MGAFKReflection.Descriptor, global::Romsg.MGAreaConcurReflection.Descriptor, global::Romsg.MGAuctionReflection.Descriptor, global::Romsg.MGBarroomReflection.Descriptor, global::Romsg.MGBaseReflection.Descriptor, global::Romsg.MGBaseMgrReflection.Descriptor, global::Romsg.MGBlueDbgReflection.Descriptor, global::Romsg.MGBroadCastReflection.Descriptor, global::Romsg.MGCardReflection.Descriptor, global::Romsg.MGCareerSpecialReflection.Descriptor, global::Romsg.MGCellReflection.Descriptor, global::Romsg.MGCellMgrReflection.Descriptor, global::Romsg.MGChatReflection.Descriptor, global::Romsg.MGChickenReflection.Descriptor, global::Romsg.MGCommonIncrementReflection.Descriptor, global::Romsg.MGCommonReflection.Descriptor, global::Romsg.MGDBReflection.Descriptor, global::Romsg.MGDefineReflection.Descriptor, global::Romsg.MGDragonIslandReflection.Descriptor, global::Romsg.MGDungeonReflection.Descriptor, global::Romsg.MGEmblemReflection.Descriptor, global::Romsg.MGEmojiPlayReflection.Descriptor, global::Romsg.MGEntityReflection.Descriptor, global::Romsg.MGEquipmentReflection.Descriptor, global::Romsg.MGFirstHeartReflection.Descriptor, global::Romsg.MGFlyingDragonReflection.Descriptor, global::Romsg.MGFriendReflection.Descriptor, global::Romsg.MGFunctionReflection.Descriptor, global::Romsg.MGGatewayReflection.Descriptor, global::Romsg.MGGenreReflection.Descriptor, global::Romsg.MGGlobalCacheReflection.Descriptor, global::Romsg.MGGuideReflection.Descriptor, global::Romsg.MGGuildReflection.Descriptor, global::Romsg.MGGuildBlackMarketReflection.Descriptor, global::Romsg.MGGuildCampFireReflection.Descriptor, global::Romsg.MGGuildDraculaWeddingInitReflection.Descriptor, global::Romsg.MGGuildDraculaWeddingReflection.Descriptor, global::Romsg.MGGuildLeagueReflection.Descriptor, global::Romsg.MGGuildVoiceChannelReflection.Descriptor, global::Romsg.MGHeroicSpiritReflection.Descriptor, global::Romsg.MGHiddenTreasureReflection.Descriptor, global::Romsg.MGIDIPReflection.Descriptor, global::Romsg.MGIDIPSerialNumberReflection.Descriptor, global::Romsg.MGInteractReflection.Descriptor, global::Romsg.MGLeaderBoardClientReflection.Descriptor, global::Romsg.MGLibraryReflection.Descriptor, global::Romsg.MGLifejobReflection.Descriptor, global::Romsg.MGLoginReflection.Descriptor, global::Romsg.MGLotteryReflection.Descriptor, global::Romsg.MGMailReflection.Descriptor, MapProto.MGMapDataReflection.Descriptor, global::Romsg.MGMatchReflection.Descriptor, global::Romsg.MGMountReflection.Descriptor, global::Romsg.MGMoverReflection.Descriptor, global::Romsg.MGMultiDungeonReflection.Descriptor, global::Romsg.MGMVPReflection.Descriptor, global::Romsg.MGNewActivityReflection.Descriptor, global::Romsg.MGPackReflection.Descriptor, global::Romsg.MGParagonReflection.Descriptor, global::Romsg.MGPayReflection.Descriptor, global::Romsg.MGPersonalReflection.Descriptor, global::Romsg.MGPetReflection.Descriptor, global::Romsg.MGPlayerReflection.Descriptor, global::Romsg.MGPlayerOfflineMessageReflection.Descriptor, global::Romsg.MGPlayMethodReflection.Descriptor, global::Romsg.MGPlotActingReflection.Descriptor, global::Romsg.MGPublicChatReflection.Descriptor, global::Romsg.MGPublicServerReflection.Descriptor, global::Romsg.MGRainbowKoiInitReflection.Descriptor, global::EZ.MGRelationshipReflection.Descriptor, global::Romsg.MGSceneReflection.Descriptor, global::Clientromsg.MGSceneStreamReflection.Descriptor, global::Romsg.MGSeasonReflection.Descriptor, global::Romsg.MGSeasonPageReflection.Descriptor, global::Romsg.MGSeasonRefineReflection.Descriptor, global::Romsg.MGSeasonTalentReflection.Descriptor, global::Romsg.MGServerClientMsgReflection.Descriptor, global::Romsg.MGSettingReflection.Descriptor, global::Romsg.MGShopReflection.Descriptor, global::Romsg.MGSiegeReflection.Descriptor, global::Romsg.MGSkillReflection.Descriptor, global::Romsg.MGSkillGrowthReflection.Descriptor, global::Romsg.MGSocialOutfitReflection.Descriptor, global::Romsg.MGSpecialEffectReflection.Descriptor, global::Romsg.MGStageRewardsReflection.Descriptor, global::Romsg.MGStallsReflection.Descriptor, global::Romsg.MGStateReflection.Descriptor, global::Romsg.MGStatisticsReflection.Descriptor, global::Romsg.MGStorageHoleReflection.Descriptor, global::Romsg.MGTaskReflection.Descriptor, global::Romsg.MGTeamReflection.Descriptor, global::Romsg.MGTerritoryAuctionReflection.Descriptor, global::Romsg.MGTerritoryWarsReflection.Descriptor, global::Romsg.MGThreeDayReflection.Descriptor, global::Romsg.MGTitleReflection.Descriptor, global::Romsg.MGTotemReflection.Descriptor, global::Romsg.MGTradeCenterReflection.Descriptor, global::Romsg.MGTradeMarketReflection.Descriptor, global::Romsg.MGTrainingReflection.Descriptor, global::Romsg.MGTransActionReflection.Descriptor, global::Romsg.MGTypeWriterReflection.Descriptor, global::Romsg.MGWardRobeReflection.Descriptor, global::Romsg.MGWorldExplorationReflection.Descriptor, global::Romsg.MGZoneReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBSkillDataIncrement), global::Romsg.DBSkillDataIncrement.Parser, new[]{ "Version", "SyncAllMark", "MaxPlanCount", "CurrentPlanIndex", "SkillList", "SkillAssignPlans", "CurrentAtkSkillId", "SkillWheel", "SkillCdData", "OriginSkillWheel" }, new[]{ "MaxPlanCount", "CurrentPlanIndex", "CurrentAtkSkillId", "SkillCdData" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBSkillDataIncrement.Types.skillListRepeatedOrigin), global::Romsg.DBSkillDataIncrement.Types.skillListRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBSkillDataIncrement.Types.skillListRepeatedIncrement), global::Romsg.DBSkillDataIncrement.Types.skillListRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBSkillDataIncrement.Types.skillListFieldIncrement), global::Romsg.DBSkillDataIncrement.Types.skillListFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBSkillDataIncrement.Types.skillAssignPlansRepeatedOrigin), global::Romsg.DBSkillDataIncrement.Types.skillAssignPlansRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBSkillDataIncrement.Types.skillAssignPlansRepeatedIncrement), global::Romsg.DBSkillDataIncrement.Types.skillAssignPlansRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBSkillDataIncrement.Types.skillAssignPlansFieldIncrement), global::Romsg.DBSkillDataIncrement.Types.skillAssignPlansFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBSkillDataIncrement.Types.skillWheelFieldIncrement), global::Romsg.DBSkillDataIncrement.Types.skillWheelFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBSkillDataIncrement.Types.originSkillWheelFieldIncrement), global::Romsg.DBSkillDataIncrement.Types.originSkillWheelFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null)
          }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SkillDataIncrement), global::Romsg.SkillDataIncrement.Parser, new[]{ "SkillId", "SkillLevel" }, new[]{ "SkillId", "SkillLevel" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SkillPlanIncrement), global::Romsg.SkillPlanIncrement.Parser, new[]{ "IsUnlock", "SkillAssigns", "ManualLoadSkill", "AutoLoadSkill", "SkillQueue", "Name", "Power", "SkillGenre", "SkillPoints" }, new[]{ "IsUnlock", "Name", "SkillGenre" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SkillPlanIncrement.Types.skillAssignsFieldIncrement), global::Romsg.SkillPlanIncrement.Types.skillAssignsFieldIncrement.Parser, new[]{ "All", "Inc", "Del" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SkillPlanIncrement.Types.manualLoadSkillRepeatedOrigin), global::Romsg.SkillPlanIncrement.Types.manualLoadSkillRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SkillPlanIncrement.Types.manualLoadSkillRepeatedIncrement), global::Romsg.SkillPlanIncrement.Types.manualLoadSkillRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SkillPlanIncrement.Types.manualLoadSkillFieldIncrement), global::Romsg.SkillPlanIncrement.Types.manualLoadSkillFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SkillPlanIncrement.Types.autoLoadSkillRepeatedOrigin), global::Romsg.SkillPlanIncrement.Types.autoLoadSkillRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SkillPlanIncrement.Types.autoLoadSkillRepeatedIncrement), global::Romsg.SkillPlanIncrement.Types.autoLoadSkillRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SkillPlanIncrement.Types.autoLoadSkillFieldIncrement), global::Romsg.SkillPlanIncrement.Types.autoLoadSkillFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SkillPlanIncrement.Types.skillQueueFieldIncrement), global::Romsg.SkillPlanIncrement.Types.skillQueueFieldIncrement.Parser, new[]{ "All", "Inc", "Del" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SkillPlanIncrement.Types.powerFieldIncrement), global::Romsg.SkillPlanIncrement.Types.powerFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SkillPlanIncrement.Types.skillPointsFieldIncrement), global::Romsg.SkillPlanIncrement.Types.skillPointsFieldIncrement.Parser, new[]{ "All", "Inc", "Del" }, new[]{ "Value" }, null, null, null),
            null, // synthetic map type for MapEntry<int, SkillPlanIncrement.Types.skillAssignsFieldIncrement>
            null, // synthetic map type for MapEntry<int, SkillPlanIncrement.Types.skillQueueFieldIncrement>
            null // synthetic map type for MapEntry<int, SkillPlanIncrement.Types.skillPointsFieldIncrement>
          }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SkillWheelIncrement), global::Romsg.SkillWheelIncrement.Parser, new[]{ "WhellSkills", "AtkSkillId", "SkillQueue", "PetSkill", "DungeonSkills" }, new[]{ "AtkSkillId" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SkillWheelIncrement.Types.whellSkillsFieldIncrement), global::Romsg.SkillWheelIncrement.Types.whellSkillsFieldIncrement.Parser, new[]{ "All", "Inc", "Del" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SkillWheelIncrement.Types.skillQueueFieldIncrement), global::Romsg.SkillWheelIncrement.Types.skillQueueFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SkillWheelIncrement.Types.petSkillFieldIncrement), global::Romsg.SkillWheelIncrement.Types.petSkillFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SkillWheelIncrement.Types.dungeonSkillsFieldIncrement), global::Romsg.SkillWheelIncrement.Types.dungeonSkillsFieldIncrement.Parser, new[]{ "All", "Inc", "Del" }, new[]{ "Value" }, null, null, null),
            null, // synthetic map type for MapEntry<int, SkillWheelIncrement.Types.whellSkillsFieldIncrement>
            null // synthetic map type for MapEntry<int, SkillWheelIncrement.Types.dungeonSkillsFieldIncrement>
          }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SkillWheelSlotIncrement), global::Romsg.SkillWheelSlotIncrement.Parser, new[]{ "SkillConfigId", "Enable", "IsHighlight", "IsInteraction", "DisableReason", "HighlightEndTimeMs", "Mode" }, new[]{ "SkillConfigId", "Enable", "IsHighlight", "IsInteraction", "DisableReason", "HighlightEndTimeMs", "Mode" }, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
