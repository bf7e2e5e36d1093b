/*
 * Builds, once per process, the protobuf reflection descriptor for a set of "increment" messages
 * describing adventure groups, their members, events, resources, saplings, convene data and
 * declarations, and exposes it through the Descriptor property. The static constructor decodes a
 * Base64 blob into a serialized file descriptor and links it against the descriptors of the files
 * it depends on. It also maps every message and nested message to its C# type, parser, property
 * names and oneof names. Compound fields follow an All-or-Inc pattern: each wrapper holds either a
 * full value or an increment inside a oneof called Value. Repeated data is split into separate
 * origin and increment list holders.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  #region Reflection
  /// <summary>Holder for reflection information generated from MG_AdventureGroup_Increment.proto</summary>
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "RCS1036:Remove unnecessary blank line", Justification = "Generated code")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "RCS1043:Remove useless semicolon", Justification = "Generated code")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "RCS1048:Simplify Boolean comparison", Justification = "Generated code")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "RCS1054:Avoid redundant empty else statement", Justification = "Generated code")]
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGenerated]
  public static partial class MGAdventureGroupIncrementReflection {
    #region Descriptor
    /// <summary>File descriptor for MG_AdventureGroup_Increment.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Reading this getter first triggers the static constructor, so callers never see the field
      // before it has been assigned, unless that constructor threw.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned exactly once, by the static constructor, and only read through Descriptor
    /// afterwards; nothing in the shown code resets it.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The CLR runs this constructor at most once, before the first access to any static member,
    /// and serializes concurrent first accesses. If any step below throws, for example a bad Base64
    /// chunk or a dependency mismatch, the runtime wraps it in a TypeInitializationException. Every
    /// later access to Descriptor then fails the same way, and for the rest of the process.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "RCS1085:Use auto-implemented property.", Justification = "Generated code")]
    static MGAdventureGroupIncrementReflection() {
      // The chunks are joined in order by string.Concat and only then decoded, so no single chunk
      // has to be valid Base64 on its own. A character lost or reordered anywhere makes
      // Convert.FromBase64String throw FormatException. The resulting bytes are the serialized
      // file descriptor that FromGeneratedCode parses below.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CiFNR19BZHZlbnR1cmVHcm91cF9JbmNyZW1lbnQucHJvdG8SBXJvbXNnGg5B",
            "UElFcnJvci5wcm90bxoUY2xpZW50MnNlcnZpY2UucHJvdG8aEUZpZWxkT3B0",
            "aW9uLnByb3RvGg1HTV9DaGF0LnByb3RvGhRNR19BY2hpZXZlbWVudC5wcm90",
            "bxoRTUdfQWN0aXZpdHkucHJvdG8aEk1HX0FkdmVudHVyZS5wcm90bxoXTUdf",
            "QWR2ZW50dXJlR3JvdXAucHJvdG8aDE1HX0FGSy5wcm90bxoTTUdfQXJlYUNv",
            "bmN1ci5wcm90bxoQTUdfQXVjdGlvbi5wcm90bxoQTUdfQmFycm9vbS5wcm90",
            "bxoNTUdfQmFzZS5wcm90bxoQTUdfQmFzZU1nci5wcm90bxoQTUdfQmx1ZURi",
            "Zy5wcm90bxoSTUdfQnJvYWRDYXN0LnByb3RvGg1NR19DYXJkLnByb3RvGhZN",
            "R19DYXJlZXJTcGVjaWFsLnByb3RvGg1NR19DZWxsLnByb3RvGhBNR19DZWxs",
            "TWdyLnByb3RvGg1NR19DaGF0LnByb3RvGhBNR19DaGlja2VuLnByb3RvGg9N",
            "R19Db21tb24ucHJvdG8aC01HX0RCLnByb3RvGg9NR19EZWZpbmUucHJvdG8a",
            "FU1HX0RyYWdvbklzbGFuZC5wcm90bxoQTUdfRHVuZ2Vvbi5wcm90bxoPTUdf",
            "RW1ibGVtLnByb3RvGhJNR19FbW9qaVBsYXkucHJvdG8aD01HX0VudGl0eS5w",
            "cm90bxoSTUdfRXF1aXBtZW50LnByb3RvGhNNR19GaXJzdEhlYXJ0LnByb3Rv",
            "GhVNR19GbHlpbmdEcmFnb24ucHJvdG8aD01HX0ZyaWVuZC5wcm90bxoRTUdf",
            "RnVuY3Rpb24ucHJvdG8aEE1HX0dhdGV3YXkucHJvdG8aDk1HX0dlbnJlLnBy",
            "b3RvGhRNR19HbG9iYWxDYWNoZS5wcm90bxoOTUdfR3VpZGUucHJvdG8aDk1H",
            "X0d1aWxkLnByb3RvGhlNR19HdWlsZEJsYWNrTWFya2V0LnByb3RvGhZNR19H",
            "dWlsZENhbXBGaXJlLnByb3RvGiFNR19HdWlsZERyYWN1bGFXZWRkaW5nX0lu",
            "aXQucHJvdG8aHE1HX0d1aWxkRHJhY3VsYVdlZGRpbmcucHJvdG8aFE1HX0d1",
            "aWxkTGVhZ3VlLnByb3RvGhpNR19HdWlsZFZvaWNlQ2hhbm5lbC5wcm90bxoV",
            "TUdfSGVyb2ljU3Bpcml0LnByb3RvGhdNR19IaWRkZW5UcmVhc3VyZS5wcm90",
            "bxoNTUdfSURJUC5wcm90bxoZTUdfSURJUFNlcmlhbE51bWJlci5wcm90bxoR",
            "TUdfSW50ZXJhY3QucHJvdG8aGk1HX0xlYWRlckJvYXJkQ2xpZW50LnByb3Rv",
            "GhBNR19MaWJyYXJ5LnByb3RvGhBNR19MaWZlam9iLnByb3RvGg5NR19Mb2dp",
            "bi5wcm90bxoQTUdfTG90dGVyeS5wcm90bxoNTUdfTWFpbC5wcm90bxoQTUdf",
            "TWFwRGF0YS5wcm90bxoOTUdfTWF0Y2gucHJvdG8aDk1HX01vdW50LnByb3Rv",
            "Gg5NR19Nb3Zlci5wcm90bxoVTUdfTXVsdGlEdW5nZW9uLnByb3RvGgxNR19N",
            "VlAucHJvdG8aFE1HX05ld0FjdGl2aXR5LnByb3RvGg1NR19QYWNrLnByb3Rv",
            "GhBNR19QYXJhZ29uLnByb3RvGgxNR19QYXkucHJvdG8aEU1HX1BlcnNvbmFs",
            "LnByb3RvGgxNR19QZXQucHJvdG8aD01HX1BsYXllci5wcm90bxodTUdfUGxh",
            "eWVyT2ZmbGluZU1lc3NhZ2UucHJvdG8aE01HX1BsYXlNZXRob2QucHJvdG8a",
            "E01HX1Bsb3RBY3RpbmcucHJvdG8aE01HX1B1YmxpY0NoYXQucHJvdG8aFU1H",
            "X1B1YmxpY1NlcnZlci5wcm90bxoYTUdfUmFpbmJvd0tvaV9Jbml0LnByb3Rv",
            "GhVNR19SZWxhdGlvbnNoaXAucHJvdG8aDk1HX1NjZW5lLnByb3RvGhRNR19T",
            "Y2VuZVN0cmVhbS5wcm90bxoZTUdfU2Vhc29uX0luY3JlbWVudC5wcm90bxoP",
            "TUdfU2Vhc29uLnByb3RvGhNNR19TZWFzb25QYWdlLnByb3RvGhVNR19TZWFz",
            "b25SZWZpbmUucHJvdG8aFU1HX1NlYXNvblRhbGVudC5wcm90bxoYTUdfU2Vy",
            "dmVyQ2xpZW50TXNnLnByb3RvGhBNR19TZXR0aW5nLnByb3RvGg1NR19TaG9w",
            "LnByb3RvGg5NR19TaWVnZS5wcm90bxoOTUdfU2tpbGwucHJvdG8aFE1HX1Nr",
            "aWxsR3Jvd3RoLnByb3RvGhVNR19Tb2NpYWxPdXRmaXQucHJvdG8aFk1HX1Nw",
            "ZWNpYWxFZmZlY3QucHJvdG8aFU1HX1N0YWdlUmV3YXJkcy5wcm90bxoPTUdf",
            "U3RhbGxzLnByb3RvGg5NR19TdGF0ZS5wcm90bxoTTUdfU3RhdGlzdGljcy5w",
            "cm90bxoUTUdfU3RvcmFnZUhvbGUucHJvdG8aDU1HX1Rhc2sucHJvdG8aDU1H",
            "X1RlYW0ucHJvdG8aGU1HX1RlcnJpdG9yeUF1Y3Rpb24ucHJvdG8aFk1HX1Rl",
            "cnJpdG9yeVdhcnMucHJvdG8aEU1HX1RocmVlRGF5LnByb3RvGg5NR19UaXRs",
            "ZS5wcm90bxoOTUdfVG90ZW0ucHJvdG8aFE1HX1RyYWRlQ2VudGVyLnByb3Rv",
            "GhRNR19UcmFkZU1hcmtldC5wcm90bxoRTUdfVHJhaW5pbmcucHJvdG8aFE1H",
            "X1RyYW5zQWN0aW9uLnByb3RvGhNNR19UeXBlV3JpdGVyLnByb3RvGhFNR19X",
            "YXJkUm9iZS5wcm90bxoZTUdfV29ybGRFeHBsb3JhdGlvbi5wcm90bxoNTUdf",
            "Wm9uZS5wcm90byLQEgofQWR2ZW50dXJlR3JvdXBCYXNlSW5mb0luY3JlbWVu",
            "dBIRCgRuYW1lGAogASgJSACIAQESEgoFbGV2ZWwYFCABKAVIAYgBARIVCghh",
            "bm5vdW5jZRgeIAEoCUgCiAEBEhcKCmNyZWF0ZVRpbWUYKCABKAVIA4gBARIT",
            "CgZzdGF0dXMYMiABKAVIBIgBARJJCgVsYWJlbBg8IAEoCzI6LnJvbXNnLkFk",
            "dmVudHVyZUdyb3VwQmFzZUluZm9JbmNyZW1lbnQubGFiZWxGaWVsZEluY3Jl",
            "bWVudBIhChRhdXRvQWdyZWVIZWxwZXJBcHBseRhGIAEoCEgFiAEBEhcKCmJh",
            "Y2tncm91bmQYUCABKAVIBogBARISCgVvd25lchhaIAEoA0gHiAEBEhsKDmF1",
            "dG9BZ3JlZUFwcGx5GGQgASgISAiIAQESGAoLcmVjcnVpdFRpbWUYbiABKAVI",
            "CYgBARIcCg9jaGFuZ2VPd25lclRpbWUYeCABKAVICogBARIZCgtjaGF0R3Jv",
            "dXBpZBiCASABKAlIC4gBARIiChRjYW5TZWVNZW1iZXJBbm5vdW5jZRiMASAB",
            "KAhIDIgBARI5CgpjcmVhdGVUeXBlGJYBIAEoDjIfLnJvbXNnLkFkdmVudHVy",
            "ZUdyb3VwQ3JlYXRlVHlwZUgNiAEBElYKC3NhcGxpbmdEYXRhGKABIAEoCzJA",
            "LnJvbXNnLkFkdmVudHVyZUdyb3VwQmFzZUluZm9JbmNyZW1lbnQuc2FwbGlu",
            "Z0RhdGFGaWVsZEluY3JlbWVudBJYCgxyZXNvdXJjZURhdGEYqgEgASgLMkEu",
            "cm9tc2cuQWR2ZW50dXJlR3JvdXBCYXNlSW5mb0luY3JlbWVudC5yZXNvdXJj",
            "ZURhdGFGaWVsZEluY3JlbWVudBIbCg13ZWVrUmVzZXRUaW1lGLQBIAEoBUgO",
            "iAEBEhoKDGRheVJlc2V0VGltZRi+ASABKAVID4gBARJWCgtjb252ZW5lRGF0",
            "YRjIASABKAsyQC5yb21zZy5BZHZlbnR1cmVHcm91cEJhc2VJbmZvSW5jcmVt",
            "ZW50LmNvbnZlbmVEYXRhRmllbGRJbmNyZW1lbnQSZgoTYXZhaWxhYmxlYmFj",
            "a2dyb3VuZBjSASABKAsySC5yb21zZy5BZHZlbnR1cmVHcm91cEJhc2VJbmZv",
            "SW5jcmVtZW50LmF2YWlsYWJsZWJhY2tncm91bmRGaWVsZEluY3JlbWVudBJW",
            "CgtzZWFzb25TdGF0ZRjcASABKAsyQC5yb21zZy5BZHZlbnR1cmVHcm91cEJh",
            "c2VJbmZvSW5jcmVtZW50LnNlYXNvblN0YXRlRmllbGRJbmNyZW1lbnQSHAoO",
            "bGFzdFVwZGF0ZVRpbWUY5gEgASgFSBCIAQEaJAoTbGFiZWxSZXBlYXRlZE9y",
            "aWdpbhINCgV2YWx1ZRgBIAMoBRonChZsYWJlbFJlcGVhdGVkSW5jcmVtZW50",
            "Eg0KBXZhbHVlGAEgAygFGrcBChNsYWJlbEZpZWxkSW5jcmVtZW50EkkKA2Fs",
            "bBgBIAEoCzI6LnJvbXNnLkFkdmVudHVyZUdyb3VwQmFzZUluZm9JbmNyZW1l",
            "bnQubGFiZWxSZXBlYXRlZE9yaWdpbkgAEkwKA2luYxgCIAEoCzI9LnJvbXNn",
            "LkFkdmVudHVyZUdyb3VwQmFzZUluZm9JbmNyZW1lbnQubGFiZWxSZXBlYXRl",
            "ZEluY3JlbWVudEgAQgcKBXZhbHVlGnMKGXNhcGxpbmdEYXRhRmllbGRJbmNy",
            "ZW1lbnQSIQoDYWxsGAEgASgLMhIucm9tc2cuU2FwbGluZ0RhdGFIABIqCgNp",
            "bmMYAiABKAsyGy5yb21zZy5TYXBsaW5nRGF0YUluY3JlbWVudEgAQgcKBXZh",
            "bHVlGm4KGnJlc291cmNlRGF0YUZpZWxkSW5jcmVtZW50Eh4KA2FsbBgBIAEo",
            "CzIPLnJvbXNnLlJlc291cmNlSAASJwoDaW5jGAIgASgLMhgucm9tc2cuUmVz",
            "b3VyY2VJbmNyZW1lbnRIAEIHCgV2YWx1ZRpzChljb252ZW5lRGF0YUZpZWxk",
            "SW5jcmVtZW50EiEKA2FsbBgBIAEoCzISLnJvbXNnLkNvbnZlbmVEYXRhSAAS",
            "KgoDaW5jGAIgASgLMhsucm9tc2cuQ29udmVuZURhdGFJbmNyZW1lbnRIAEIH",
            "CgV2YWx1ZRoyCiFhdmFpbGFibGViYWNrZ3JvdW5kUmVwZWF0ZWRPcmlnaW4S",
            "DQoFdmFsdWUYASADKAUaNQokYXZhaWxhYmxlYmFja2dyb3VuZFJlcGVhdGVk",
            "SW5jcmVtZW50Eg0KBXZhbHVlGAEgAygFGuEBCiFhdmFpbGFibGViYWNrZ3Jv",
            "dW5kRmllbGRJbmNyZW1lbnQSVwoDYWxsGAEgASgLMkgucm9tc2cuQWR2ZW50",
            "dXJlR3JvdXBCYXNlSW5mb0luY3JlbWVudC5hdmFpbGFibGViYWNrZ3JvdW5k",
            "UmVwZWF0ZWRPcmlnaW5IABJaCgNpbmMYAiABKAsySy5yb21zZy5BZHZlbnR1",
            "cmVHcm91cEJhc2VJbmZvSW5jcmVtZW50LmF2YWlsYWJsZWJhY2tncm91bmRS",
            "ZXBlYXRlZEluY3JlbWVudEgAQgcKBXZhbHVlGnMKGXNlYXNvblN0YXRlRmll",
            "bGRJbmNyZW1lbnQSIQoDYWxsGAEgASgLMhIucm9tc2cuU2Vhc29uU3RhdGVI",
            "ABIqCgNpbmMYAiABKAsyGy5yb21zZy5TZWFzb25TdGF0ZUluY3JlbWVudEgA",
            "QgcKBXZhbHVlQgcKBV9uYW1lQggKBl9sZXZlbEILCglfYW5ub3VuY2VCDQoL",
            "X2NyZWF0ZVRpbWVCCQoHX3N0YXR1c0IXChVfYXV0b0FncmVlSGVscGVyQXBw",
            "bHlCDQoLX2JhY2tncm91bmRCCAoGX293bmVyQhEKD19hdXRvQWdyZWVBcHBs",
            "eUIOCgxfcmVjcnVpdFRpbWVCEgoQX2NoYW5nZU93bmVyVGltZUIOCgxfY2hh",
            "dEdyb3VwaWRCFwoVX2NhblNlZU1lbWJlckFubm91bmNlQg0KC19jcmVhdGVU",
            "eXBlQhAKDl93ZWVrUmVzZXRUaW1lQg8KDV9kYXlSZXNldFRpbWVCEQoPX2xh",
            "c3RVcGRhdGVUaW1lImoKFENvbnZlbmVEYXRhSW5jcmVtZW50EhQKB3VzZVRp",
            "bWUYCiABKAVIAIgBARIcCg9sYXN0Q29udmVuZVRpbWUYFCABKAVIAYgBAUIK",
            "CghfdXNlVGltZUISChBfbGFzdENvbnZlbmVUaW1lIpsMCh1EQkFkdmVudHVy",
            "ZUdyb3VwRGF0YUluY3JlbWVudBIRCgR1dWlkGAogASgDSACIAQESFwoKYm9y",
            "bkFyZWFJZBgUIAEoBUgBiAEBEk0KCGJhc2VEYXRhGB4gASgLMjsucm9tc2cu",
            "REJBZHZlbnR1cmVHcm91cERhdGFJbmNyZW1lbnQuYmFzZURhdGFGaWVsZElu",
            "Y3JlbWVudBJRCgptZW1iZXJEYXRhGCggASgLMj0ucm9tc2cuREJBZHZlbnR1",
            "cmVHcm91cERhdGFJbmNyZW1lbnQubWVtYmVyRGF0YUZpZWxkSW5jcmVtZW50",
            "Ek8KCWFwcGx5RGF0YRgyIAEoCzI8LnJvbXNnLkRCQWR2ZW50dXJlR3JvdXBE",
            "YXRhSW5jcmVtZW50LmFwcGx5RGF0YUZpZWxkSW5jcmVtZW50Ek8KCWV2ZW50",
            "RGF0YRhGIAEoCzI8LnJvbXNnLkRCQWR2ZW50dXJlR3JvdXBEYXRhSW5jcmVt",
            "ZW50LmV2ZW50RGF0YUZpZWxkSW5jcmVtZW50GoYBChZiYXNlRGF0YUZpZWxk",
            "SW5jcmVtZW50EiwKA2FsbBgBIAEoCzIdLnJvbXNnLkFkdmVudHVyZUdyb3Vw",
            "QmFzZUluZm9IABI1CgNpbmMYAiABKAsyJi5yb21zZy5BZHZlbnR1cmVHcm91",
            "cEJhc2VJbmZvSW5jcmVtZW50SABCBwoFdmFsdWUaQAoYbWVtYmVyRGF0YVJl",
            "cGVhdGVkT3JpZ2luEiQKBXZhbHVlGAEgAygLMhUucm9tc2cuUGxheWVyQmFz",
            "ZUluZm8aTAobbWVtYmVyRGF0YVJlcGVhdGVkSW5jcmVtZW50Ei0KBXZhbHVl",
            "GAEgAygLMh4ucm9tc2cuUGxheWVyQmFzZUluZm9JbmNyZW1lbnQawgEKGG1l",
            "bWJlckRhdGFGaWVsZEluY3JlbWVudBJMCgNhbGwYASABKAsyPS5yb21zZy5E",
            "QkFkdmVudHVyZUdyb3VwRGF0YUluY3JlbWVudC5tZW1iZXJEYXRhUmVwZWF0",
            "ZWRPcmlnaW5IABJPCgNpbmMYAiABKAsyQC5yb21zZy5EQkFkdmVudHVyZUdy",
            "b3VwRGF0YUluY3JlbWVudC5tZW1iZXJEYXRhUmVwZWF0ZWRJbmNyZW1lbnRI",
            "AEIHCgV2YWx1ZRo/ChdhcHBseURhdGFSZXBlYXRlZE9yaWdpbhIkCgV2YWx1",
            "ZRgBIAMoCzIVLnJvbXNnLlBsYXllckJhc2VJbmZvGksKGmFwcGx5RGF0YVJl",
            "cGVhdGVkSW5jcmVtZW50Ei0KBXZhbHVlGAEgAygLMh4ucm9tc2cuUGxheWVy",
            "QmFzZUluZm9JbmNyZW1lbnQavwEKF2FwcGx5RGF0YUZpZWxkSW5jcmVtZW50",
            "EksKA2FsbBgBIAEoCzI8LnJvbXNnLkRCQWR2ZW50dXJlR3JvdXBEYXRhSW5j",
            "cmVtZW50LmFwcGx5RGF0YVJlcGVhdGVkT3JpZ2luSAASTgoDaW5jGAIgASgL",
            "Mj8ucm9tc2cuREJBZHZlbnR1cmVHcm91cERhdGFJbmNyZW1lbnQuYXBwbHlE",
            "YXRhUmVwZWF0ZWRJbmNyZW1lbnRIAEIHCgV2YWx1ZRo6ChdldmVudERhdGFS",
            "ZXBlYXRlZE9yaWdpbhIfCgV2YWx1ZRgBIAMoCzIQLnJvbXNnLkV2ZW50RGF0",
            "YRpGChpldmVudERhdGFSZXBlYXRlZEluY3JlbWVudBIoCgV2YWx1ZRgBIAMo",
            "CzIZLnJvbXNnLkV2ZW50RGF0YUluY3JlbWVudBq/AQoXZXZlbnREYXRhRmll",
            "bGRJbmNyZW1lbnQSSwoDYWxsGAEgASgLMjwucm9tc2cuREJBZHZlbnR1cmVH",
            "cm91cERhdGFJbmNyZW1lbnQuZXZlbnREYXRhUmVwZWF0ZWRPcmlnaW5IABJO",
            "CgNpbmMYAiABKAsyPy5yb21zZy5EQkFkdmVudHVyZUdyb3VwRGF0YUluY3Jl",
            "bWVudC5ldmVudERhdGFSZXBlYXRlZEluY3JlbWVudEgAQgcKBXZhbHVlQgcK",
            "BV91dWlkQg0KC19ib3JuQXJlYUlkItIBChhEZWNsYXJhdGlvbkluZm9JbmNy",
            "ZW1lbnQSFAoHY29udGVudBgKIAEoCUgAiAEBEjQKD2RlY2xhcmF0aW9uVHlw",
            "ZRgUIAEoDjIWLnJvbXNnLkRlY2xhcmF0aW9uVHlwZUgBiAEBEhIKBXZvaWNl",
            "GB4gASgMSAKIAQESGgoNdm9pY2VEdXJhdGlvbhgoIAEoBUgDiAEBQgoKCF9j",
            "b250ZW50QhIKEF9kZWNsYXJhdGlvblR5cGVCCAoGX3ZvaWNlQhAKDl92b2lj",
            "ZUR1cmF0aW9uIpgCChJFdmVudERhdGFJbmNyZW1lbnQSNgoJZXZlbnRUeXBl",
            "GAogASgOMh4ucm9tc2cuQWR2ZW50dXJlR3JvdXBFdmVudFR5cGVIAIgBARIW",
            "CglldmVudFRpbWUYFCABKAVIAYgBARIcCg9ldmVudEZpcnN0UGFyYW0YHiAB",
            "KANIAogBARIdChBldmVudFNlY29uZFBhcmFtGCggASgDSAOIAQESHAoPZXZl",
            "bnRUaGlyZFBhcmFtGDIgASgJSASIAQFCDAoKX2V2ZW50VHlwZUIMCgpfZXZl",
            "bnRUaW1lQhIKEF9ldmVudEZpcnN0UGFyYW1CEwoRX2V2ZW50U2Vjb25kUGFy",
            "YW1CEgoQX2V2ZW50VGhpcmRQYXJhbSL7AwoXUGxheWVyQmFzZUluZm9JbmNy",
            "ZW1lbnQSFQoIcGxheWVySUQYCiABKANIAIgBARIWCgllbnRlclRpbWUYFCAB",
            "KAVIAYgBARIXCgpib3JuQXJlYUlkGB4gASgFSAKIAQESFAoHb2ZmVGltZRgo",
            "IAEoBUgDiAEBEhUKCG5pY2tuYW1lGDIgASgJSASIAQESVQoPZGVjbGFyYXRp",
            "b25EYXRhGDwgASgLMjwucm9tc2cuUGxheWVyQmFzZUluZm9JbmNyZW1lbnQu",
            "ZGVjbGFyYXRpb25EYXRhRmllbGRJbmNyZW1lbnQSGgoNd2F0ZXJpbmdDb3Vu",
            "dBhGIAEoBUgFiAEBEhUKCHVzZXJOYW1lGFAgASgJSAaIAQEafwodZGVjbGFy",
            "YXRpb25EYXRhRmllbGRJbmNyZW1lbnQSJQoDYWxsGAEgASgLMhYucm9tc2cu",
            "RGVjbGFyYXRpb25JbmZvSAASLgoDaW5jGAIgASgLMh8ucm9tc2cuRGVjbGFy",
            "YXRpb25JbmZvSW5jcmVtZW50SABCBwoFdmFsdWVCCwoJX3BsYXllcklEQgwK",
            "Cl9lbnRlclRpbWVCDQoLX2Jvcm5BcmVhSWRCCgoIX29mZlRpbWVCCwoJX25p",
            "Y2tuYW1lQhAKDl93YXRlcmluZ0NvdW50QgsKCV91c2VyTmFtZSJtChFSZXNv",
            "dXJjZUluY3JlbWVudBIdChBhZHZlbnRHcm91cE1vbmV5GAogASgDSACIAQES",
            "FgoJd2Vla01vbmV5GBQgASgFSAGIAQFCEwoRX2FkdmVudEdyb3VwTW9uZXlC",
            "DAoKX3dlZWtNb25leSKUAQoUU2FwbGluZ0RhdGFJbmNyZW1lbnQSFgoJc2Fw",
            "bGluZ0lkGAogASgFSACIAQESGgoNd2F0ZXJpbmdDb3VudBgUIAEoBUgBiAEB",
            "EhgKC3Vwdm90ZUNvdW50GB4gASgFSAKIAQFCDAoKX3NhcGxpbmdJZEIQCg5f",
            "d2F0ZXJpbmdDb3VudEIOCgxfdXB2b3RlQ291bnRiBnByb3RvMw=="));
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Romsg.APIErrorReflection.Descriptor, global::Norviro.Client2ServiceReflection.Descriptor, global::Romsg.FieldOptionReflection.Descriptor, global::Tencent.IM.GMChatReflection.Descriptor, global::Romsg.MGAchievementReflection.Descriptor, global::Romsg.MGActivityReflection.Descriptor, global::Romsg.MGAdventureReflection.Descriptor, global::Romsg.MGAdventureGroupReflection.Descriptor, global::Romsg.MGAFKReflection.Descriptor, global::Romsg.MGAreaConcurReflection.Descriptor, global::Romsg.MGAuctionReflection.Descriptor, global::Romsg.MGBarroomReflection.Descriptor, global::Romsg.MGBaseReflection.Descriptor, global::Romsg.MGBaseMgrReflection.Descriptor, global::Romsg.MGBlueDbgReflection.Descriptor, global::Romsg.MGBroadCastReflection.Descriptor, global::Romsg.MGCardReflection.Descriptor, global::Romsg.MGCareerSpecialReflection.Descriptor, global::Romsg.MGCellReflection.Descriptor, global::Romsg.MGCellMgrReflection.Descriptor, global::Romsg.MGChatReflection.Descriptor, global::Romsg.MGChickenReflection.Descriptor, global::Romsg.MGCommonReflection.Descriptor, global::Romsg.MGDBReflection.Descriptor, global::Romsg.MGDefineReflection.Descriptor, global::Romsg.MGDragonIslandReflection.Descriptor, global::Romsg.MGDungeonReflection.Descriptor, global::Romsg.MGEmblemReflection.Descriptor, global::Romsg.MGEmojiPlayReflection.Descriptor, global::Romsg.MGEntityReflection.Descriptor, global::Romsg.MGEquipmentReflection.Descriptor, global::Romsg.MGFirstHeartReflection.Descriptor, global::Romsg.MGFlyingDragonReflection.Descriptor, global::Romsg.MGFriendReflection.Descriptor, global::Romsg.MGFunctionReflection.Descriptor, global::Romsg.MGGatewayReflection.Descriptor, global::Romsg.MGGenreReflection.Descriptor, global::Romsg.MGGlobalCacheReflection.Descriptor, global::Romsg.MGGuideReflection.Descriptor, global::Romsg.MGGuildReflection.Descriptor, global::Romsg.MGGuildBlackMarketReflection.Descriptor, global::Romsg.MGGuildCampFireReflection.Descriptor, global::Romsg.MGGuildDraculaWeddingInitReflection.Descriptor, global::Romsg.MGGuildDraculaWeddingReflection.Descriptor, global::Romsg.MGGuildLeagueReflection.Descriptor, global::Romsg.MGGuildVoiceChannelReflection.Descriptor, global::Romsg.MGHeroicSpiritReflection.Descriptor, global::Romsg.MGHiddenTreasureReflection.Descriptor, global::Romsg.MGIDIPReflection.Descriptor, global::Romsg.MGIDIPSerialNumberReflection.Descriptor, global::Romsg.MGInteractReflection.Descriptor, global::Romsg.MGLeaderBoardClientReflection.Descriptor, global::Romsg.MGLibraryReflection.Descriptor, global::Romsg.MGLifejobReflection.Descriptor, global::Romsg.MGLoginReflection.Descriptor, global::Romsg.MGLotteryReflection.Descriptor, global::Romsg.MGMailReflection.Descriptor, global::MapProto.MGMapDataReflection.Descriptor, global::Romsg.MGMatchReflection.Descriptor, global::Romsg.MGMountReflection.Descriptor, global::Romsg.MGMoverReflection.Descriptor, global::Romsg.MGMultiDungeonReflection.Descriptor, global::Romsg.MGMVPReflection.Descriptor, global::Romsg.MGNewActivityReflection.Descriptor, global::Romsg.MGPackReflection.Descriptor, global::Romsg.MGParagonReflection.Descriptor, global::Romsg.MGPayReflection.Descriptor, global::Romsg.MGPersonalReflection.Descriptor, global::Romsg.MGPetReflection.Descriptor, global::Romsg.MGPlayerReflection.Descriptor, global::Romsg.MGPlayerOfflineMessageReflection.Descriptor, global::Romsg.MGPlayMethodReflection.Descriptor, global::Romsg.MGPlotActingReflection.Descriptor, global::Romsg.MGPublicChatReflection.Descriptor, global::Romsg.MGPublicServerReflection.Descriptor, global::Romsg.MGRainbowKoiInitReflection.Descriptor, global::EZ.MGRelationshipReflection.Descriptor, global::Romsg.MGSceneReflection.Descriptor, global::Clientromsg.MGSceneStreamReflection.Descriptor, global::Romsg.MGSeasonIncrementReflection.Descriptor, global::Romsg.MGSeasonReflection.Descriptor, global::Romsg.MGSeasonPageReflection.Descriptor, global::Romsg.MGSeasonRefineReflection.Descriptor, global::Romsg.MGSeasonTalentReflection.Descriptor, global::Romsg.MGServerClientMsgReflection.Descriptor, global::Romsg.MGSettingReflection.Descriptor, global::Romsg.MGShopReflection.Descriptor, global::Romsg.MGSiegeReflection.Descriptor, global::Romsg.MGSkillReflection.Descriptor, global::Romsg.MGSkillGrowthReflection.Descriptor, global::Romsg.MGSocialOutfitReflection.Descriptor, global::Romsg.MGSpecialEffectReflection.Descriptor, global::Romsg.MGStageRewardsReflection.Descriptor, global::Romsg.MGStallsReflection.Descriptor, global::Romsg.MGStateReflection.Descriptor, global::Romsg.MGStatisticsReflection.Descriptor, global::Romsg.MGStorageHoleReflection.Descriptor, global::Romsg.MGTaskReflection.Descriptor, global::Romsg.MGTeamReflection.Descriptor, global::Romsg.MGTerritoryAuctionReflection.Descriptor, global::Romsg.MGTerritoryWarsReflection.Descriptor, global::Romsg.MGThreeDayReflection.Descriptor, global::Romsg.MGTitleReflection.Descriptor, global::Romsg.MGTotemReflection.Descriptor, global::Romsg.MGTradeCenterReflection.Descriptor, global::Romsg.MGTradeMarketReflection.Descriptor, global::Romsg.MGTrainingReflection.Descriptor, global::Romsg.MGTransActionReflection.Descriptor, global::Romsg.MGTypeWriterReflection.Descriptor, global::Romsg.MGWardRobeReflection.Descriptor, global::Romsg.MGWorldExplorationReflection.Descriptor, global::Romsg.MGZoneReflection.Descriptor },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AdventureGroupBaseInfoIncrement), global::Romsg.AdventureGroupBaseInfoIncrement.Parser, new[]{ "Name", "Level", "Announce", "CreateTime", "Status", "Label", "AutoAgreeHelperApply", "Background", "Owner", "AutoAgreeApply", "RecruitTime", "ChangeOwnerTime", "ChatGroupid", "CanSeeMemberAnnounce", "CreateType", "SaplingData", "ResourceData", "WeekResetTime", "DayResetTime", "ConveneData", "Availablebackground", "SeasonState", "LastUpdateTime" }, new[]{ "Name", "Level", "Announce", "CreateTime", "Status", "AutoAgreeHelperApply", "Background", "Owner", "AutoAgreeApply", "RecruitTime", "ChangeOwnerTime", "ChatGroupid", "CanSeeMemberAnnounce", "CreateType", "WeekResetTime", "DayResetTime", "LastUpdateTime" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AdventureGroupBaseInfoIncrement.Types.labelRepeatedOrigin), global::Romsg.AdventureGroupBaseInfoIncrement.Types.labelRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AdventureGroupBaseInfoIncrement.Types.labelRepeatedIncrement), global::Romsg.AdventureGroupBaseInfoIncrement.Types.labelRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AdventureGroupBaseInfoIncrement.Types.labelFieldIncrement), global::Romsg.AdventureGroupBaseInfoIncrement.Types.labelFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AdventureGroupBaseInfoIncrement.Types.saplingDataFieldIncrement), global::Romsg.AdventureGroupBaseInfoIncrement.Types.saplingDataFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AdventureGroupBaseInfoIncrement.Types.resourceDataFieldIncrement), global::Romsg.AdventureGroupBaseInfoIncrement.Types.resourceDataFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AdventureGroupBaseInfoIncrement.Types.conveneDataFieldIncrement), global::Romsg.AdventureGroupBaseInfoIncrement.Types.conveneDataFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AdventureGroupBaseInfoIncrement.Types.availablebackgroundRepeatedOrigin), global::Romsg.AdventureGroupBaseInfoIncrement.Types.availablebackgroundRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AdventureGroupBaseInfoIncrement.Types.availablebackgroundRepeatedIncrement), global::Romsg.AdventureGroupBaseInfoIncrement.Types.availablebackgroundRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AdventureGroupBaseInfoIncrement.Types.availablebackgroundFieldIncrement), global::Romsg.AdventureGroupBaseInfoIncrement.Types.availablebackgroundFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AdventureGroupBaseInfoIncrement.Types.seasonStateFieldIncrement), global::Romsg.AdventureGroupBaseInfoIncrement.Types.seasonStateFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null)
          }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ConveneDataIncrement), global::Romsg.ConveneDataIncrement.Parser, new[]{ "UseTime", "LastConveneTime" }, new[]{ "UseTime", "LastConveneTime" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBAdventureGroupDataIncrement), global::Romsg.DBAdventureGroupDataIncrement.Parser, new[]{ "Uuid", "BornAreaId", "BaseData", "MemberData", "ApplyData", "EventData" }, new[]{ "Uuid", "BornAreaId" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBAdventureGroupDataIncrement.Types.baseDataFieldIncrement), global::Romsg.DBAdventureGroupDataIncrement.Types.baseDataFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBAdventureGroupDataIncrement.Types.memberDataRepeatedOrigin), global::Romsg.DBAdventureGroupDataIncrement.Types.memberDataRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBAdventureGroupDataIncrement.Types.memberDataRepeatedIncrement), global::Romsg.DBAdventureGroupDataIncrement.Types.memberDataRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBAdventureGroupDataIncrement.Types.memberDataFieldIncrement), global::Romsg.DBAdventureGroupDataIncrement.Types.memberDataFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBAdventureGroupDataIncrement.Types.applyDataRepeatedOrigin), global::Romsg.DBAdventureGroupDataIncrement.Types.applyDataRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBAdventureGroupDataIncrement.Types.applyDataRepeatedIncrement), global::Romsg.DBAdventureGroupDataIncrement.Types.applyDataRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBAdventureGroupDataIncrement.Types.applyDataFieldIncrement), global::Romsg.DBAdventureGroupDataIncrement.Types.applyDataFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBAdventureGroupDataIncrement.Types.eventDataRepeatedOrigin), global::Romsg.DBAdventureGroupDataIncrement.Types.eventDataRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBAdventureGroupDataIncrement.Types.eventDataRepeatedIncrement), global::Romsg.DBAdventureGroupDataIncrement.Types.eventDataRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBAdventureGroupDataIncrement.Types.eventDataFieldIncrement), global::Romsg.DBAdventureGroupDataIncrement.Types.eventDataFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null)
          }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DeclarationInfoIncrement), global::Romsg.DeclarationInfoIncrement.Parser, new[]{ "Content", "DeclarationType", "Voice", "VoiceDuration" }, new[]{ "Content", "DeclarationType", "Voice", "VoiceDuration" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.EventDataIncrement), global::Romsg.EventDataIncrement.Parser, new[]{ "EventType", "EventTime", "EventFirstParam", "EventSecondParam", "EventThirdParam" }, new[]{ "EventType", "EventTime", "EventFirstParam", "EventSecondParam", "EventThirdParam" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PlayerBaseInfoIncrement), global::Romsg.PlayerBaseInfoIncrement.Parser, new[]{ "PlayerID", "EnterTime", "BornAreaId", "OffTime", "Nickname", "DeclarationData", "WateringCount", "UserName" }, new[]{ "PlayerID", "EnterTime", "BornAreaId", "OffTime", "Nickname", "WateringCount", "UserName" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PlayerBaseInfoIncrement.Types.declarationDataFieldIncrement), global::Romsg.PlayerBaseInfoIncrement.Types.declarationDataFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ResourceIncrement), global::Romsg.ResourceIncrement.Parser, new[]{ "AdventGroupMoney", "WeekMoney" }, new[]{ "AdventGroupMoney", "WeekMoney" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SaplingDataIncrement), global::Romsg.SaplingDataIncrement.Parser, new[]{ "SaplingId", "WateringCount", "UpvoteCount" }, new[]{ "SaplingId", "WateringCount", "UpvoteCount" }, null, null, null)
          }));
    }
    #endregion

  }
  #endregion
}

#endregion Designer generated code
