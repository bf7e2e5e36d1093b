#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  /// <summary>Holder for reflection information generated from MG_Stalls_Increment.proto</summary>
  public static partial class MGStallsIncrementReflection {

    #region Descriptor
    /// <summary>File descriptor for MG_Stalls_Increment.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The static constructor has assigned descriptor before this getter can run, because C# runs
      // a type initializer ahead of any static member access, so each call returns the same shared
      // instance. If that initializer threw, for example on malformed base64 or a dependency
      // mismatch, every access throws TypeInitializationException rather than returning null.
      get { return descriptor; }
    }
    /// <summary>
    /// Written only by the static constructor and never reassigned afterwards, so every caller of
    /// Descriptor shares this one FileDescriptor.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs once per application domain, on first use of the class; the runtime lets one thread run
    /// it while other first callers wait, so none of them sees a half-built descriptor. Its steps
    /// must stay in this order: the bytes are decoded first and then parsed and linked by
    /// FromGeneratedCode.
    /// </summary>
    static MGStallsIncrementReflection() {
      // The base64 text is split into fixed-width chunks only to keep lines short. Concat rejoins
      // them with no separator, so the chunk boundaries mean nothing but every character must stay
      // exactly as it is. FromBase64String throws FormatException on malformed input, which here
      // becomes a type initialization failure.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChlNR19TdGFsbHNfSW5jcmVtZW50LnByb3RvEgVyb21zZxoOQVBJRXJyb3Iu",
            "cHJvdG8aFGNsaWVudDJzZXJ2aWNlLnByb3RvGhFGaWVsZE9wdGlvbi5wcm90",
            "bxoNR01fQ2hhdC5wcm90bxoUTUdfQWNoaWV2ZW1lbnQucHJvdG8aEU1HX0Fj",
            "dGl2aXR5LnByb3RvGhJNR19BZHZlbnR1cmUucHJvdG8aF01HX0FkdmVudHVy",
            "ZUdyb3VwLnByb3RvGgxNR19BRksucHJvdG8aE01HX0FyZWFDb25jdXIucHJv",
            "dG8aEE1HX0F1Y3Rpb24ucHJvdG8aEE1HX0JhcnJvb20ucHJvdG8aDU1HX0Jh",
            "c2UucHJvdG8aEE1HX0Jhc2VNZ3IucHJvdG8aEE1HX0JsdWVEYmcucHJvdG8a",
            "Ek1HX0Jyb2FkQ2FzdC5wcm90bxoNTUdfQ2FyZC5wcm90bxoWTUdfQ2FyZWVy",
            "U3BlY2lhbC5wcm90bxoNTUdfQ2VsbC5wcm90bxoQTUdfQ2VsbE1nci5wcm90",
            "bxoNTUdfQ2hhdC5wcm90bxoQTUdfQ2hpY2tlbi5wcm90bxoZTUdfQ29tbW9u",
            "X0luY3JlbWVudC5wcm90bxoPTUdfQ29tbW9uLnByb3RvGgtNR19EQi5wcm90",
            "bxoPTUdfRGVmaW5lLnByb3RvGhVNR19EcmFnb25Jc2xhbmQucHJvdG8aEE1H",
            "X0R1bmdlb24ucHJvdG8aD01HX0VtYmxlbS5wcm90bxoSTUdfRW1vamlQbGF5",
            "LnByb3RvGg9NR19FbnRpdHkucHJvdG8aEk1HX0VxdWlwbWVudC5wcm90bxoT",
            "TUdfRmlyc3RIZWFydC5wcm90bxoVTUdfRmx5aW5nRHJhZ29uLnByb3RvGg9N",
            "R19GcmllbmQucHJvdG8aEU1HX0Z1bmN0aW9uLnByb3RvGhBNR19HYXRld2F5",
            "LnByb3RvGg5NR19HZW5yZS5wcm90bxoUTUdfR2xvYmFsQ2FjaGUucHJvdG8a",
            "Dk1HX0d1aWRlLnByb3RvGg5NR19HdWlsZC5wcm90bxoZTUdfR3VpbGRCbGFj",
            "a01hcmtldC5wcm90bxoWTUdfR3VpbGRDYW1wRmlyZS5wcm90bxohTUdfR3Vp",
            "bGREcmFjdWxhV2VkZGluZ19Jbml0LnByb3RvGhxNR19HdWlsZERyYWN1bGFX",
            "ZWRkaW5nLnByb3RvGhRNR19HdWlsZExlYWd1ZS5wcm90bxoaTUdfR3VpbGRW",
            "b2ljZUNoYW5uZWwucHJvdG8aFU1HX0hlcm9pY1NwaXJpdC5wcm90bxoXTUdf",
            "SGlkZGVuVHJlYXN1cmUucHJvdG8aDU1HX0lESVAucHJvdG8aGU1HX0lESVBT",
            "ZXJpYWxOdW1iZXIucHJvdG8aEU1HX0ludGVyYWN0LnByb3RvGhpNR19MZWFk",
            "ZXJCb2FyZENsaWVudC5wcm90bxoQTUdfTGlicmFyeS5wcm90bxoQTUdfTGlm",
            "ZWpvYi5wcm90bxoOTUdfTG9naW4ucHJvdG8aEE1HX0xvdHRlcnkucHJvdG8a",
            "DU1HX01haWwucHJvdG8aEE1HX01hcERhdGEucHJvdG8aDk1HX01hdGNoLnBy",
            "b3RvGg5NR19Nb3VudC5wcm90bxoOTUdfTW92ZXIucHJvdG8aFU1HX011bHRp",
            "RHVuZ2Vvbi5wcm90bxoMTUdfTVZQLnByb3RvGhRNR19OZXdBY3Rpdml0eS5w",
            "cm90bxoNTUdfUGFjay5wcm90bxoQTUdfUGFyYWdvbi5wcm90bxoMTUdfUGF5",
            "LnByb3RvGhFNR19QZXJzb25hbC5wcm90bxoMTUdfUGV0LnByb3RvGg9NR19Q",
            "bGF5ZXIucHJvdG8aHU1HX1BsYXllck9mZmxpbmVNZXNzYWdlLnByb3RvGhNN",
            "R19QbGF5TWV0aG9kLnByb3RvGhNNR19QbG90QWN0aW5nLnByb3RvGhNNR19Q",
            "dWJsaWNDaGF0LnByb3RvGhVNR19QdWJsaWNTZXJ2ZXIucHJvdG8aGE1HX1Jh",
            "aW5ib3dLb2lfSW5pdC5wcm90bxoVTUdfUmVsYXRpb25zaGlwLnByb3RvGg5N",
            "R19TY2VuZS5wcm90bxoUTUdfU2NlbmVTdHJlYW0ucHJvdG8aD01HX1NlYXNv",
            "bi5wcm90bxoTTUdfU2Vhc29uUGFnZS5wcm90bxoVTUdfU2Vhc29uUmVmaW5l",
            "LnByb3RvGhVNR19TZWFzb25UYWxlbnQucHJvdG8aGE1HX1NlcnZlckNsaWVu",
            "dE1zZy5wcm90bxoQTUdfU2V0dGluZy5wcm90bxoNTUdfU2hvcC5wcm90bxoO",
            "TUdfU2llZ2UucHJvdG8aDk1HX1NraWxsLnByb3RvGhRNR19Ta2lsbEdyb3d0",
            "aC5wcm90bxoVTUdfU29jaWFsT3V0Zml0LnByb3RvGhZNR19TcGVjaWFsRWZm",
            "ZWN0LnByb3RvGhVNR19TdGFnZVJld2FyZHMucHJvdG8aD01HX1N0YWxscy5w",
            "cm90bxoOTUdfU3RhdGUucHJvdG8aE01HX1N0YXRpc3RpY3MucHJvdG8aFE1H",
            "X1N0b3JhZ2VIb2xlLnByb3RvGg1NR19UYXNrLnByb3RvGg1NR19UZWFtLnBy",
            "b3RvGhlNR19UZXJyaXRvcnlBdWN0aW9uLnByb3RvGhZNR19UZXJyaXRvcnlX",
            "YXJzLnByb3RvGhFNR19UaHJlZURheS5wcm90bxoOTUdfVGl0bGUucHJvdG8a",
            "Dk1HX1RvdGVtLnByb3RvGhRNR19UcmFkZUNlbnRlci5wcm90bxoUTUdfVHJh",
            "ZGVNYXJrZXQucHJvdG8aEU1HX1RyYWluaW5nLnByb3RvGhRNR19UcmFuc0Fj",
            "dGlvbi5wcm90bxoTTUdfVHlwZVdyaXRlci5wcm90bxoRTUdfV2FyZFJvYmUu",
            "cHJvdG8aGU1HX1dvcmxkRXhwbG9yYXRpb24ucHJvdG8aDU1HX1pvbmUucHJv",
            "dG8iwAMKG0RCUGxheWVyU3RhbGxzSW5mb0luY3JlbWVudBIaCg1sYXN0QWxp",
            "dmVUaW1lGAogASgDSACIAQESQwoEaW5mbxgUIAEoCzI1LnJvbXNnLkRCUGxh",
            "eWVyU3RhbGxzSW5mb0luY3JlbWVudC5pbmZvRmllbGRJbmNyZW1lbnQSTQoJ",
            "d2Vla01vbmV5GGQgASgLMjoucm9tc2cuREJQbGF5ZXJTdGFsbHNJbmZvSW5j",
            "cmVtZW50LndlZWtNb25leUZpZWxkSW5jcmVtZW50GmoKEmluZm9GaWVsZElu",
            "Y3JlbWVudBIgCgNhbGwYASABKAsyES5yb21zZy5TdGFsbHNJbmZvSAASKQoD",
            "aW5jGAIgASgLMhoucm9tc2cuU3RhbGxzSW5mb0luY3JlbWVudEgAQgcKBXZh",
            "bHVlGnMKF3dlZWtNb25leUZpZWxkSW5jcmVtZW50EiIKA2FsbBgBIAEoCzIT",
            "LnJvbXNnLkxvbmdMb25nUGFpckgAEisKA2luYxgCIAEoCzIcLnJvbXNnLkxv",
            "bmdMb25nUGFpckluY3JlbWVudEgAQgcKBXZhbHVlQhAKDl9sYXN0QWxpdmVU",
            "aW1lIq8CChdTdGFsbHNCYXNlSW5mb0luY3JlbWVudBIYCgtzdGFsbHNUaXRs",
            "ZRgKIAEoCUgAiAEBEhUKCFN0YWxsc0lEGBQgASgDSAGIAQESFAoHU2NlbmVJ",
            "RBgeIAEoA0gCiAEBEhMKBm9wZW5UcxgoIAEoA0gDiAEBEhkKDHNjZW5lRW50",
            "cnlJRBgyIAEoA0gEiAEBEhkKDHNjZW5lTGluZU51bRg8IAEoA0gFiAEBEhoK",
            "DVN5c3RlbVN0YWxsSUQYRiABKANIBogBAUIOCgxfc3RhbGxzVGl0bGVCCwoJ",
            "X1N0YWxsc0lEQgoKCF9TY2VuZUlEQgkKB19vcGVuVHNCDwoNX3NjZW5lRW50",
            "cnlJREIPCg1fc2NlbmVMaW5lTnVtQhAKDl9TeXN0ZW1TdGFsbElEIo8NChNT",
            "dGFsbHNJbmZvSW5jcmVtZW50EkMKCGJhc2VpbmZvGAogASgLMjEucm9tc2cu",
            "U3RhbGxzSW5mb0luY3JlbWVudC5iYXNlaW5mb0ZpZWxkSW5jcmVtZW50EkMK",
            "CGl0ZW1iYXNlGBQgASgLMjEucm9tc2cuU3RhbGxzSW5mb0luY3JlbWVudC5p",
            "dGVtYmFzZUZpZWxkSW5jcmVtZW50EhQKB3RpbWVvdXQYHiABKANIAIgBARJC",
            "CgxhbGxnYWlubW9uZXkYKCADKAsyLC5yb21zZy5TdGFsbHNJbmZvSW5jcmVt",
            "ZW50LkFsbGdhaW5tb25leUVudHJ5EjkKA3BvcxgyIAEoCzIsLnJvbXNnLlN0",
            "YWxsc0luZm9JbmNyZW1lbnQucG9zRmllbGRJbmNyZW1lbnQSFAoHbWF4Z3Jp",
            "ZBg8IAEoBUgBiAEBEj8KBnJlY29yZBhGIAEoCzIvLnJvbXNnLlN0YWxsc0lu",
            "Zm9JbmNyZW1lbnQucmVjb3JkRmllbGRJbmNyZW1lbnQSEQoEYkVuZBhQIAEo",
            "CEgCiAEBEhYKCWVuZE1haWxpZBhaIAEoBUgDiAEBEj8KBmN1clRheBhkIAEo",
            "CzIvLnJvbXNnLlN0YWxsc0luZm9JbmNyZW1lbnQuY3VyVGF4RmllbGRJbmNy",
            "ZW1lbnQadgoWYmFzZWluZm9GaWVsZEluY3JlbWVudBIkCgNhbGwYASABKAsy",
            "FS5yb21zZy5TdGFsbHNCYXNlSW5mb0gAEi0KA2luYxgCIAEoCzIeLnJvbXNn",
            "LlN0YWxsc0Jhc2VJbmZvSW5jcmVtZW50SABCBwoFdmFsdWUaPgoWaXRlbWJh",
            "c2VSZXBlYXRlZE9yaWdpbhIkCgV2YWx1ZRgBIAMoCzIVLnJvbXNnLlN0YWxs",
            "c0l0ZW1JbmZvGkoKGWl0ZW1iYXNlUmVwZWF0ZWRJbmNyZW1lbnQSLQoFdmFs",
            "dWUYASADKAsyHi5yb21zZy5TdGFsbHNJdGVtSW5mb0luY3JlbWVudBqoAQoW",
            "aXRlbWJhc2VGaWVsZEluY3JlbWVudBJACgNhbGwYASABKAsyMS5yb21zZy5T",
            "dGFsbHNJbmZvSW5jcmVtZW50Lml0ZW1iYXNlUmVwZWF0ZWRPcmlnaW5IABJD",
            "CgNpbmMYAiABKAsyNC5yb21zZy5TdGFsbHNJbmZvSW5jcmVtZW50Lml0ZW1i",
            "YXNlUmVwZWF0ZWRJbmNyZW1lbnRIAEIHCgV2YWx1ZRpSChphbGxnYWlubW9u",
            "ZXlGaWVsZEluY3JlbWVudBINCgNhbGwYASABKANIABINCgNpbmMYAiABKANI",
            "ABINCgNkZWwYAyABKAhIAEIHCgV2YWx1ZRpdChFwb3NGaWVsZEluY3JlbWVu",
            "dBIaCgNhbGwYASABKAsyCy5yb21zZy5WZWMzSAASIwoDaW5jGAIgASgLMhQu",
            "cm9tc2cuVmVjM0luY3JlbWVudEgAQgcKBXZhbHVlGjoKFHJlY29yZFJlcGVh",
            "dGVkT3JpZ2luEiIKBXZhbHVlGAEgAygLMhMucm9tc2cuU3RhbGxzUmVjb3Jk",
            "GkYKF3JlY29yZFJlcGVhdGVkSW5jcmVtZW50EisKBXZhbHVlGAEgAygLMhwu",
            "cm9tc2cuU3RhbGxzUmVjb3JkSW5jcmVtZW50GqIBChRyZWNvcmRGaWVsZElu",
            "Y3JlbWVudBI+CgNhbGwYASABKAsyLy5yb21zZy5TdGFsbHNJbmZvSW5jcmVt",
            "ZW50LnJlY29yZFJlcGVhdGVkT3JpZ2luSAASQQoDaW5jGAIgASgLMjIucm9t",
            "c2cuU3RhbGxzSW5mb0luY3JlbWVudC5yZWNvcmRSZXBlYXRlZEluY3JlbWVu",
            "dEgAQgcKBXZhbHVlGnAKFGN1clRheEZpZWxkSW5jcmVtZW50EiIKA2FsbBgB",
            "IAEoCzITLnJvbXNnLkxvbmdMb25nUGFpckgAEisKA2luYxgCIAEoCzIcLnJv",
            "bXNnLkxvbmdMb25nUGFpckluY3JlbWVudEgAQgcKBXZhbHVlGmoKEUFsbGdh",
            "aW5tb25leUVudHJ5EgsKA2tleRgBIAEoBRJECgV2YWx1ZRgCIAEoCzI1LnJv",
            "bXNnLlN0YWxsc0luZm9JbmNyZW1lbnQuYWxsZ2Fpbm1vbmV5RmllbGRJbmNy",
            "ZW1lbnQ6AjgBQgoKCF90aW1lb3V0QgoKCF9tYXhncmlkQgcKBV9iRW5kQgwK",
            "Cl9lbmRNYWlsaWQi+gIKF1N0YWxsc0l0ZW1JbmZvSW5jcmVtZW50EhkKDHN0",
            "YWxsc0l0ZW1JRBgKIAEoA0gAiAEBEkcKCGl0ZW1iYXNlGBQgASgLMjUucm9t",
            "c2cuU3RhbGxzSXRlbUluZm9JbmNyZW1lbnQuaXRlbWJhc2VGaWVsZEluY3Jl",
            "bWVudBISCgVwcmljZRgeIAEoBUgBiAEBEhYKCXByaWNldHlwZRgoIAEoBUgC",
            "iAEBEh0KEHN5c3RlbVN0YWxsQ2ZnSUQYMiABKANIA4gBARpyChZpdGVtYmFz",
            "ZUZpZWxkSW5jcmVtZW50EiIKA2FsbBgBIAEoCzITLnJvbXNnLkl0ZW1CYXNl",
            "SW5mb0gAEisKA2luYxgCIAEoCzIcLnJvbXNnLkl0ZW1CYXNlSW5mb0luY3Jl",
            "bWVudEgAQgcKBXZhbHVlQg8KDV9zdGFsbHNJdGVtSURCCAoGX3ByaWNlQgwK",
            "Cl9wcmljZXR5cGVCEwoRX3N5c3RlbVN0YWxsQ2ZnSUQi4QIKFVN0YWxsc1Jl",
            "Y29yZEluY3JlbWVudBIYCgtpdGVtRW50cnlJRBgKIAEoA0gAiAEBEhQKB2l0",
            "ZW1OdW0YFCABKANIAYgBARIUCgdidXl0aW1lGB4gASgDSAKIAQESFQoIdHJh",
            "ZGV0YXgYKCABKANIA4gBARIWCglnYWlubW9uZXkYMiABKANIBIgBARITCgZh",
            "cmVhaWQYPCABKAVIBYgBARIUCgdidXllcmlkGEYgASgDSAaIAQESFgoJYnV5",
            "ZXJuYW1lGFAgASgJSAeIAQESGAoLY29pbkVudHJ5SUQYWiABKANICIgBAUIO",
            "CgxfaXRlbUVudHJ5SURCCgoIX2l0ZW1OdW1CCgoIX2J1eXRpbWVCCwoJX3Ry",
            "YWRldGF4QgwKCl9nYWlubW9uZXlCCQoHX2FyZWFpZEIKCghfYnV5ZXJpZEIM",
            "CgpfYnV5ZXJuYW1lQg4KDF9jb2luRW50cnlJRGIGcHJvdG8z"));
      // FromGeneratedCode parses the bytes as a serialized file descriptor and cross-links it. The
      // dependency array must match the imports the descriptor names in both count and order, or
      // building fails. Each GeneratedClrTypeInfo pairs by position with a message in the
      // descriptor and gives its C# type, its parser, its property names in field order and its
      // oneof names. The nested wrappers expose All and Inc with a oneof named Value. The two
      // leading nulls mean no file-level enums or extensions. The trailing null fills a nested
      // slot that has no generated class, such as a map entry.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Romsg.APIErrorReflection.Descriptor, global::Norviro.Client2ServiceReflection.Descriptor, global::Romsg.FieldOptionReflection.Descriptor, global::Tencent.IM.GMChatReflection.Descriptor, global::Romsg.MGAchievementReflection.Descriptor, global::Romsg.MGActivityReflection.Descriptor, global::Romsg.MGAdventureReflection.Descriptor, global::Romsg.MGAdventureGroupReflection.Descriptor, global::Romsg.MGAFKReflection.Descriptor, global::Romsg.MGAreaConcurReflection.Descriptor, global::Romsg.MGAuctionReflection.Descriptor, global::Romsg.MGBarroomReflection.Descriptor, global::Romsg.MGBaseReflection.Descriptor, global::Romsg.MGBaseMgrReflection.Descriptor, global::Romsg.MGBlueDbgReflection.Descriptor, global::Romsg.MGBroadCastReflection.Descriptor, global::Romsg.MGCardReflection.Descriptor, global::Romsg.MGCareerSpecialReflection.Descriptor, global::Romsg.MGCellReflection.Descriptor, global::Romsg.MGCellMgrReflection.Descriptor, global::Romsg.MGChatReflection.Descriptor, global::Romsg.MGChickenReflection.Descriptor, global::Romsg.MGCommonIncrementReflection.Descriptor, global::Romsg.MGCommonReflection.Descriptor, global::Romsg.MGDBReflection.Descriptor, global::Romsg.MGDefineReflection.Descriptor, global::Romsg.MGDragonIslandReflection.Descriptor, global::Romsg.MGDungeonReflection.Descriptor, global::Romsg.MGEmblemReflection.Descriptor, global::Romsg.MGEmojiPlayReflection.Descriptor, global::Romsg.MGEntityReflection.Descriptor, global::Romsg.MGEquipmentReflection.Descriptor, global::Romsg.MGFirstHeartReflection.Descriptor, global::Romsg.MGFlyingDragonReflection.Descriptor, global::Romsg.MGFriendReflection.Descriptor, global::Romsg.MGFunctionReflection.Descriptor, global::Romsg.MGGatewayReflection.Descriptor, global::Romsg.MGGenreReflection.Descriptor, global::Romsg.MGGlobalCacheReflection.Descriptor, global::Romsg.MGGuideReflection.Descriptor, global::Romsg.MGGuildReflection.Descriptor, global::Romsg.MGGuildBlackMarketReflection.Descriptor, global::Romsg.MGGuildCampFireReflection.Descriptor, global::Romsg.MGGuildDraculaWeddingInitReflection.Descriptor, global::Romsg.MGGuildDraculaWeddingReflection.Descriptor, global::Romsg.MGGuildLeagueReflection.Descriptor, global::Romsg.MGGuildVoiceChannelReflection.Descriptor, global::Romsg.MGHeroicSpiritReflection.Descriptor, global::Romsg.MGHiddenTreasureReflection.Descriptor, global::Romsg.MGIDIPReflection.Descriptor, global::Romsg.MGIDIPSerialNumberReflection.Descriptor, global::Romsg.MGInteractReflection.Descriptor, global::Romsg.MGLeaderBoardClientReflection.Descriptor, global::Romsg.MGLibraryReflection.Descriptor, global::Romsg.MGLifejobReflection.Descriptor, global::Romsg.MGLoginReflection.Descriptor, global::Romsg.MGLotteryReflection.Descriptor, global::Romsg.MGMailReflection.Descriptor, global::MapProto.MGMapDataReflection.Descriptor, global::Romsg.MGMatchReflection.Descriptor, global::Romsg.MGMountReflection.Descriptor, global::Romsg.MGMoverReflection.Descriptor, global::Romsg.MGMultiDungeonReflection.Descriptor, global::Romsg.MGMVPReflection.Descriptor, global::Romsg.MGNewActivityReflection.Descriptor, global::Romsg.MGPackReflection.Descriptor, global::Romsg.MGParagonReflection.Descriptor, global::Romsg.MGPayReflection.Descriptor, global::Romsg.MGPersonalReflection.Descriptor, global::Romsg.MGPetReflection.Descriptor, global::Romsg.MGPlayerReflection.Descriptor, global::Romsg.MGPlayerOfflineMessageReflection.Descriptor, global::Romsg.MGPlayMethodReflection.Descriptor, global::Romsg.MGPlotActingReflection.Descriptor, global::Romsg.MGPublicChatReflection.Descriptor, global::Romsg.MGPublicServerReflection.Descriptor, global::Romsg.MGRainbowKoiInitReflection.Descriptor, global::EZ.MGRelationshipReflection.Descriptor, global::Romsg.MGSceneReflection.Descriptor, global::Clientromsg.MGSceneStreamReflection.Descriptor, global::Romsg.MGSeasonReflection.Descriptor, global::Romsg.MGSeasonPageReflection.Descriptor, global::Romsg.MGSeasonRefineReflection.Descriptor, global::Romsg.MGSeasonTalentReflection.Descriptor, global::Romsg.MGServerClientMsgReflection.Descriptor, global::Romsg.MGSettingReflection.Descriptor, global::Romsg.MGShopReflection.Descriptor, global::Romsg.MGSiegeReflection.Descriptor, global::Romsg.MGSkillReflection.Descriptor, global::Romsg.MGSkillGrowthReflection.Descriptor, global::Romsg.MGSocialOutfitReflection.Descriptor, global::Romsg.MGSpecialEffectReflection.Descriptor, global::Romsg.MGStageRewardsReflection.Descriptor, global::Romsg.MGStallsReflection.Descriptor, global::Romsg.MGStateReflection.Descriptor, global::Romsg.MGStatisticsReflection.Descriptor, global::Romsg.MGStorageHoleReflection.Descriptor, global::Romsg.MGTaskReflection.Descriptor, global::Romsg.MGTeamReflection.Descriptor, global::Romsg.MGTerritoryAuctionReflection.Descriptor, global::Romsg.MGTerritoryWarsReflection.Descriptor, global::Romsg.MGThreeDayReflection.Descriptor, global::Romsg.MGTitleReflection.Descriptor, global::Romsg.MGTotemReflection.Descriptor, global::Romsg.MGTradeCenterReflection.Descriptor, global::Romsg.MGTradeMarketReflection.Descriptor, global::Romsg.MGTrainingReflection.Descriptor, global::Romsg.MGTransActionReflection.Descriptor, global::Romsg.MGTypeWriterReflection.Descriptor, global::Romsg.MGWardRobeReflection.Descriptor, global::Romsg.MGWorldExplorationReflection.Descriptor, global::Romsg.MGZoneReflection.Descriptor },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBPlayerStallsInfoIncrement), global::Romsg.DBPlayerStallsInfoIncrement.Parser, new[]{ "LastAliveTime", "Info", "WeekMoney" }, new[]{ "LastAliveTime" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBPlayerStallsInfoIncrement.Types.infoFieldIncrement), global::Romsg.DBPlayerStallsInfoIncrement.Types.infoFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBPlayerStallsInfoIncrement.Types.weekMoneyFieldIncrement), global::Romsg.DBPlayerStallsInfoIncrement.Types.weekMoneyFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null)
          }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.StallsBaseInfoIncrement), global::Romsg.StallsBaseInfoIncrement.Parser, new[]{ "StallsTitle", "StallsID", "SceneID", "OpenTs", "SceneEntryID", "SceneLineNum", "SystemStallID" }, new[]{ "StallsTitle", "StallsID", "SceneID", "OpenTs", "SceneEntryID", "SceneLineNum", "SystemStallID" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.StallsInfoIncrement), global::Romsg.StallsInfoIncrement.Parser, new[]{ "Baseinfo", "Itembase", "Timeout", "Allgainmoney", "Pos", "Maxgrid", "Record", "BEnd", "EndMailid", "CurTax" }, new[]{ "Timeout", "Maxgrid", "BEnd", "EndMailid" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.StallsInfoIncrement.Types.baseinfoFieldIncrement), global::Romsg.StallsInfoIncrement.Types.baseinfoFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.StallsInfoIncrement.Types.itembaseRepeatedOrigin), global::Romsg.StallsInfoIncrement.Types.itembaseRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.StallsInfoIncrement.Types.itembaseRepeatedIncrement), global::Romsg.StallsInfoIncrement.Types.itembaseRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.StallsInfoIncrement.Types.itembaseFieldIncrement), global::Romsg.StallsInfoIncrement.Types.itembaseFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.StallsInfoIncrement.Types.allgainmoneyFieldIncrement), global::Romsg.StallsInfoIncrement.Types.allgainmoneyFieldIncrement.Parser, new[]{ "All", "Inc", "Del" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.StallsInfoIncrement.Types.posFieldIncrement), global::Romsg.StallsInfoIncrement.Types.posFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.StallsInfoIncrement.Types.recordRepeatedOrigin), global::Romsg.StallsInfoIncrement.Types.recordRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.StallsInfoIncrement.Types.recordRepeatedIncrement), global::Romsg.StallsInfoIncrement.Types.recordRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.StallsInfoIncrement.Types.recordFieldIncrement), global::Romsg.StallsInfoIncrement.Types.recordFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.StallsInfoIncrement.Types.curTaxFieldIncrement), global::Romsg.StallsInfoIncrement.Types.curTaxFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            null,
          }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.StallsItemInfoIncrement), global::Romsg.StallsItemInfoIncrement.Parser, new[]{ "StallsItemID", "Itembase", "Price", "Pricetype", "SystemStallCfgID" }, new[]{ "StallsItemID", "Price", "Pricetype", "SystemStallCfgID" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.StallsItemInfoIncrement.Types.itembaseFieldIncrement), global::Romsg.StallsItemInfoIncrement.Types.itembaseFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null)
          }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.StallsRecordIncrement), global::Romsg.StallsRecordIncrement.Parser, new[]{ "ItemEntryID", "ItemNum", "Buytime", "Tradetax", "Gainmoney", "Areaid", "Buyerid", "Buyername", "CoinEntryID" }, new[]{ "ItemEntryID", "ItemNum", "Buytime", "Tradetax", "Gainmoney", "Areaid", "Buyerid", "Buyername", "CoinEntryID" }, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
