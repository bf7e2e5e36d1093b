#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  /// <summary>Holder for reflection information generated from MGAdventureGroup.proto</summary>
  public static class MGAdventureGroupReflection {

    #region Descriptor
    /// <summary>
    /// Assigned exactly once, in the static constructor. Nothing else writes it, so every reader
    /// sees the same built instance. Readers can only reach it through Descriptor, and the runtime
    /// runs the static constructor before that first access, so the null default is never observed.
    /// </summary>
    private static pbr::FileDescriptor descriptor;
    /// <summary>
    /// The first read of this property runs the static constructor and so pays the full
    /// decode-and-build cost. Every later read returns the cached instance without rebuilding it.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      // No lock is needed here: the runtime guarantees the static constructor runs once, and other
      // threads wait for it to finish before they can read the field.
      get { return descriptor; }
    }
    /// <summary>
    /// The steps must run in this order: decode the bytes, build the descriptor, then store it in
    /// the field. If either step throws, the runtime wraps the error in a
    /// TypeInitializationException. After that, every later access to this class fails for the life
    /// of the process rather than returning a partial descriptor.
    /// </summary>
    static MGAdventureGroupReflection() {
      // The base64 text is split into many literal chunks and joined with string.Concat before
      // decoding. Only the joined whole is valid base64, so the chunk order must be kept. A
      // damaged or reordered chunk shows up at type initialization, as a FormatException from the
      // decode or as a failure while the descriptor is built.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChdNR19BZHZlbnR1cmVHcm91cC5wcm90bxIFcm9tc2caD01HX0NvbW1vbi5w",
            "cm90bxoPTUdfU2Vhc29uLnByb3RvGhFGaWVsZE9wdGlvbi5wcm90byJ5Cg9E",
            "ZWNsYXJhdGlvbkluZm8SDwoHY29udGVudBgBIAEoCRIvCg9kZWNsYXJhdGlv",
            "blR5cGUYAiABKA4yFi5yb21zZy5EZWNsYXJhdGlvblR5cGUSDQoFdm9pY2UY",
            "AyABKAwSFQoNdm9pY2VEdXJhdGlvbhgEIAEoBSLGAQoOUGxheWVyQmFzZUlu",
            "Zm8SEAoIcGxheWVySUQYASABKAMSEQoJZW50ZXJUaW1lGAIgASgFEhIKCmJv",
            "cm5BcmVhSWQYAyABKAUSDwoHb2ZmVGltZRgEIAEoBRIQCghuaWNrbmFtZRgF",
            "IAEoCRIvCg9kZWNsYXJhdGlvbkRhdGEYBiABKAsyFi5yb21zZy5EZWNsYXJh",
            "dGlvbkluZm8SFQoNd2F0ZXJpbmdDb3VudBgHIAEoBRIQCgh1c2VyTmFtZRgI",
            "IAEoCSI3CghSZXNvdXJjZRIYChBhZHZlbnRHcm91cE1vbmV5GAEgASgDEhEK",
            "CXdlZWtNb25leRgCIAEoBSI3CgtDb252ZW5lRGF0YRIPCgd1c2VUaW1lGAEg",
            "ASgFEhcKD2xhc3RDb252ZW5lVGltZRgCIAEoBSJMCgtTYXBsaW5nRGF0YRIR",
            "CglzYXBsaW5nSWQYASABKAUSFQoNd2F0ZXJpbmdDb3VudBgCIAEoBRITCgt1",
            "cHZvdGVDb3VudBgDIAEoBSLtBAoWQWR2ZW50dXJlR3JvdXBCYXNlSW5mbxIM",
            "CgRuYW1lGAEgASgJEg0KBWxldmVsGAIgASgFEhAKCGFubm91bmNlGAMgASgJ",
            "EhIKCmNyZWF0ZVRpbWUYBCABKAUSDgoGc3RhdHVzGAUgASgFEg0KBWxhYmVs",
            "GAYgAygFEhwKFGF1dG9BZ3JlZUhlbHBlckFwcGx5GAcgASgIEhIKCmJhY2tn",
            "cm91bmQYCCABKAUSDQoFb3duZXIYCSABKAMSFgoOYXV0b0FncmVlQXBwbHkY",
            "CiABKAgSEwoLcmVjcnVpdFRpbWUYCyABKAUSFwoPY2hhbmdlT3duZXJUaW1l",
            "GAwgASgFEhMKC2NoYXRHcm91cGlkGA0gASgJEhwKFGNhblNlZU1lbWJlckFu",
            "bm91bmNlGA4gASgIEjMKCmNyZWF0ZVR5cGUYDyABKA4yHy5yb21zZy5BZHZl",
            "bnR1cmVHcm91cENyZWF0ZVR5cGUSJwoLc2FwbGluZ0RhdGEYECABKAsyEi5y",
            "b21zZy5TYXBsaW5nRGF0YRIlCgxyZXNvdXJjZURhdGEYESABKAsyDy5yb21z",
            "Zy5SZXNvdXJjZRIVCg13ZWVrUmVzZXRUaW1lGBIgASgFEhQKDGRheVJlc2V0",
            "VGltZRgTIAEoBRInCgtjb252ZW5lRGF0YRgUIAEoCzISLnJvbXNnLkNvbnZl",
            "bmVEYXRhEhsKE2F2YWlsYWJsZWJhY2tncm91bmQYFSADKAUSJwoLc2Vhc29u",
            "U3RhdGUYFiABKAsyEi5yb21zZy5TZWFzb25TdGF0ZRIWCg5sYXN0VXBkYXRl",
            "VGltZRgXIAEoBSKdAQoJRXZlbnREYXRhEjEKCWV2ZW50VHlwZRgBIAEoDjIe",
            "LnJvbXNnLkFkdmVudHVyZUdyb3VwRXZlbnRUeXBlEhEKCWV2ZW50VGltZRgC",
            "IAEoBRIXCg9ldmVudEZpcnN0UGFyYW0YAyABKAMSGAoQZXZlbnRTZWNvbmRQ",
            "YXJhbRgEIAEoAxIXCg9ldmVudFRoaXJkUGFyYW0YBSABKAkingIKFERCQWR2",
            "ZW50dXJlR3JvdXBEYXRhEh4KFXJvM0RlZmluZV9TYXZlVmVyc2lvbhiPTiAB",
            "KAMSGQoQcm8zRGVmaW5lX0RiVGVybRiQTiABKAMSDAoEdXVpZBgBIAEoAxIS",
            "Cgpib3JuQXJlYUlkGAIgASgFEi8KCGJhc2VEYXRhGAMgASgLMh0ucm9tc2cu",
            "QWR2ZW50dXJlR3JvdXBCYXNlSW5mbxIpCgptZW1iZXJEYXRhGAQgAygLMhUu",
            "cm9tc2cuUGxheWVyQmFzZUluZm8SKAoJYXBwbHlEYXRhGAUgAygLMhUucm9t",
            "c2cuUGxheWVyQmFzZUluZm8SIwoJZXZlbnREYXRhGAcgAygLMhAucm9tc2cu",
            "RXZlbnREYXRhIq8BChdDcmVhdGVBZHZlbnR1cmVHcm91cFJlcRIMCgRuYW1l",
            "GAEgASgJEg0KBWxhYmVsGAIgAygFEhAKCGFubm91bmNlGAMgASgJEhwKFGF1",
            "dG9BZ3JlZUhlbHBlckFwcGx5GAQgASgIEhIKCmJhY2tncm91bmQYBSABKAUS",
            "MwoKY3JlYXRlVHlwZRgGIAEoDjIfLnJvbXNnLkFkdmVudHVyZUdyb3VwQ3Jl",
            "YXRlVHlwZSJqChdDcmVhdGVBZHZlbnR1cmVHcm91cFJlcxIOCgZSZXN1bHQY",
            "ASABKAUSKwoDcmVxGAIgASgLMh4ucm9tc2cuQ3JlYXRlQWR2ZW50dXJlR3Jv",
            "dXBSZXESEgoKcHVuaXNoVGltZRgDIAEoBSIZChdEZWxldGVBZHZlbnR1cmVH",
            "cm91cFJlcSIpChdEZWxldGVBZHZlbnR1cmVHcm91cFJlcxIOCgZSZXN1bHQY",
            "ASABKAUikwEKH1B1bGxIZWxwZXJBZHZlbnR1cmVHcm91cExpc3RSZXESEgoK",
            "c2VhcmNoTmFtZRgBIAEoCRINCgVjb3VudBgCIAEoBRIcChRsYXN0QWR2ZW50",
            "dXJlR3JvdXBJZBgDIAEoAxIvChFjb25kaXRpb25Kb2luRGF0YRgEIAEoCzIU",
            "LnJvbXNnLkNvbmRpdGlvbkpvaW4iiwEKEkFkdmVudHVyZUdyb3VwRGF0YRIM",
            "CgR1dWlkGAEgASgDEisKBGRhdGEYAiABKAsyHS5yb21zZy5BZHZlbnR1cmVH",
            "cm91cEJhc2VJbmZvEikKCm1lbWJlckRhdGEYAyADKAsyFS5yb21zZy5QbGF5",
            "ZXJCYXNlSW5mbxIPCgdpc0FwcGx5GAQgASgIIt0BCh9QdWxsSGVscGVyQWR2",
            "ZW50dXJlR3JvdXBMaXN0UmVzEg4KBnJlc3VsdBgBIAEoBRInCgRkYXRhGAIg",
            "AygLMhkucm9tc2cuQWR2ZW50dXJlR3JvdXBEYXRhEhIKCnNlYXJjaE5hbWUY",
            "AyABKAkSIAoYdG90YWxBZHZlbnR1cmVHcm91cENvdW50GAQgASgFEhoKEmFs",
            "cmVhZHlIZWxwZXJDb3VudBgFIAEoBRIvChFjb25kaXRpb25Kb2luRGF0YRgG",
            "IAEoCzIULnJvbXNnLkNvbmRpdGlvbkpvaW4iPgoiUHVsbEhlbHBlckFkdmVu",
            "dHVyZUdyb3VwQXBwbHllclJlcRIYChBhZHZlbnR1cmVHcm91cElkGAEgASgD",
            "InYKIlB1bGxIZWxwZXJBZHZlbnR1cmVHcm91cEFwcGx5ZXJSZXMSDgoGcmVz",
            "dWx0GAEgASgFEhgKEGFkdmVudHVyZUdyb3VwSWQYAiABKAMSJgoHYXBwbHll",
            "chgDIAMoCzIVLnJvbXNnLlBsYXllckJhc2VJbmZvInEKIUhlbHBlckFkdmVu",
            "dHVyZUdyb3VwQXBwbHllck9wZVJlcRIaCgJvcBgBIAEoDjIOLnJvbXNnLk9w",
            "ZVR5cGUSFgoOdGFyZ2V0UGxheWVyaWQYAiABKAMSGAoQYWR2ZW50dXJlR3Jv",
            "dXBJZBgDIAEoAyKVAQohSGVscGVyQWR2ZW50dXJlR3JvdXBBcHBseWVyT3Bl",
            "UmVzEg4KBlJlc3VsdBgBIAEoBRIaCgJvcBgCIAEoDjIOLnJvbXNnLk9wZVR5",
            "cGUSFgoOdGFyZ2V0UGxheWVyaWQYAyABKAMSGAoQYWR2ZW50dXJlR3JvdXBJ",
            "ZBgEIAEoAxISCgpwdW5pc2hUaW1lGAUgASgFIqgBCghlZGl0RGF0YRIQCghh",
            "bm5vdW5jZRgCIAEoCRIMCgRuYW1lGAMgASgJEg4KBm5vdGljZRgEIAEoCRIX",
            "Cg9hdXRvQWNjZXB0QXBwbHkYBSABKAgSGAoQYXV0b0NyZWF0ZUhlbHBlchgG",
            "IAEoCBIWCg5jYW5TZWVBbm5vdW5jZRgHIAEoCBINCgVsYWJlbBgIIAMoBRIS",
            "CgpiYWNrZ3JvdW5kGAkgASgFIlMKFUFkdmVudHVyZUdyb3VwRWRpdFJlcRIb",
            "CgJ0cBgBIAEoDjIPLnJvbXNnLkVkaXRUeXBlEh0KBGRhdGEYAiABKAsyDy5y",
            "b21zZy5lZGl0RGF0YSJSChVBZHZlbnR1cmVHcm91cEVkaXRSZXMSDgoGcmVz",
            "dWx0GAEgASgFEgoKAnRwGAIgASgDEh0KBGRhdGEYAyABKAsyDy5yb21zZy5l",
            "ZGl0RGF0YSJCCg1Db25kaXRpb25Kb2luEiIKCGpvaW5UeXBlGAEgASgOMhAu",
            "cm9tc2cuSm9pbkxpbWl0Eg0KBWxhYmVsGAIgASgFIokBChVQdWxsQWR2ZW50",
            "dXJlR3JvdXBSZXESEgoKc2VhcmNoTmFtZRgBIAEoCRINCgVjb3VudBgCIAEo",
            "BRIcChRsYXN0QWR2ZW50dXJlR3JvdXBJZBgDIAEoAxIvChFjb25kaXRpb25K",
            "b2luRGF0YRgEIAEoCzIULnJvbXNnLkNvbmRpdGlvbkpvaW4itwEKFVB1bGxB",
            "ZHZlbnR1cmVHcm91cFJlcxIOCgZyZXN1bHQYASABKAUSJwoEZGF0YRgCIAMo",
            "CzIZLnJvbXNnLkFkdmVudHVyZUdyb3VwRGF0YRISCgpzZWFyY2hOYW1lGAMg",
            "ASgJEiAKGHRvdGFsQWR2ZW50dXJlR3JvdXBDb3VudBgEIAEoBRIvChFjb25k",
            "aXRpb25Kb2luRGF0YRgFIAEoCzIULnJvbXNnLkNvbmRpdGlvbkpvaW4ifQoY",
            "QWR2ZW50dXJlR3JvdXBEYXRhTm90aWZ5EicKBGRhdGEYASABKAsyGS5yb21z",
            "Zy5BZHZlbnR1cmVHcm91cERhdGESKAoJYXBwbHlEYXRhGAIgAygLMhUucm9t",
            "c2cuUGxheWVyQmFzZUluZm8SDgoGaXNKb2luGAMgASgIIqABCh5BZHZlbnR1",
            "cmVHcm91cERhdGFDaGFuZ2VOb3RpZnkSHQoCdHAYASABKA4yES5yb21zZy5D",
            "aGFuZ2VUeXBlEigKCWFwcGx5RGF0YRgCIAEoCzIVLnJvbXNnLlBsYXllckJh",
            "c2VJbmZvEjUKDmNoYW5nZUJhc2VEYXRhGAMgASgLMh0ucm9tc2cuQWR2ZW50",
            "dXJlR3JvdXBCYXNlSW5mbyIlCiNDaGVja0NhblN0YXJ0QmVjb21lU3dvcm5C",
            "cm90aGVyc1JlcSI1CiNDaGVja0NhblN0YXJ0QmVjb21lU3dvcm5Ccm90aGVy",
            "c1JlcxIOCgZyZXN1bHQYASABKAUiHQobU3RhcnRCZWNvbWVTd29ybkJyb3Ro",
            "ZXJzUmVxIi0KG1N0YXJ0QmVjb21lU3dvcm5Ccm90aGVyc1JlcxIOCgZyZXN1",
            "bHQYASABKAUiHgocRW50ZXJTd29ybkJyb3RoZXJzRHVuZ2VvblJlcSIuChxF",
            "bnRlclN3b3JuQnJvdGhlcnNEdW5nZW9uUmVzEg4KBnJlc3VsdBgBIAEoBSLy",
            "AQoNTm9ybWFsT3BlRGF0YRITCgthZHZlbnR1cmVJZBgBIAEoAxIPCgdpc0Fw",
            "cGx5GAIgASgIEhAKCG5pY2tuYW1lGAMgASgJEhcKD2ludml0ZWRQbGF5ZXJJ",
            "ZBgEIAEoAxIPCgdpc0FncmVlGAUgASgIEhAKCGFubm91bmNlGAYgASgJEg0K",
            "BWxhYmVsGAcgAygFEhAKCGlzRnJpZW5kGAggASgIEhMKC2ludml0ZVRva2Vu",
            "GAkgASgDEg8KB2ludml0ZXIYCiABKAMSEQoJaXNSZWNydWl0GAsgASgIEhMK",
            "C2xldmVsUmV3YXJkGAwgASgFIl8KGk5vcm1hbEFkdmVudHVyZUdyb3VwT3Bl",
            "UmVxEhoKAnRwGAEgASgOMg4ucm9tc2cuT3BlVHlwZRIlCgdvcGVkYXRhGAIg",
            "ASgLMhQucm9tc2cuTm9ybWFsT3BlRGF0YSKDAQoaTm9ybWFsQWR2ZW50dXJl",
            "R3JvdXBPcGVSZXMSDgoGUmVzdWx0GAEgASgFEhoKAnRwGAIgASgOMg4ucm9t",
            "c2cuT3BlVHlwZRIlCgdvcGVkYXRhGAMgASgLMhQucm9tc2cuTm9ybWFsT3Bl",
            "RGF0YRISCgpwdW5pc2hUaW1lGAQgASgFIiMKIVB1bGxOb3JtYWxBZHZlbnR1",
            "cmVHcm91cE1lbWJlclJlcSJOCiFQdWxsTm9ybWFsQWR2ZW50dXJlR3JvdXBN",
            "ZW1iZXJSZXMSKQoKbWVtYmVyRGF0YRgBIAMoCzIVLnJvbXNnLlBsYXllckJh",
            "c2VJbmZvIjsKHUFkdmVudHVyZUdyb3VwRHVuZ2VvbkluaXREYXRhEhoKEmFk",
            "dmVudHVyZV9ncm91cF9pZBgBIAEoAyIlChBTZWxlY3RTYXBsaW5nUmVxEhEK",
            "CXNhcGxpbmdJZBgBIAEoBSI1ChBTZWxlY3RTYXBsaW5nUmVzEg4KBnJlc3Vs",
            "dBgBIAEoBRIRCglzYXBsaW5nSWQYAiABKAUiJwoSV2F0ZXJpbmdTYXBsaW5n",
            "UmVxEhEKCXNhcGxpbmdJZBgBIAEoBSJTChJXYXRlcmluZ1NhcGxpbmdSZXMS",
            "DgoGcmVzdWx0GAEgASgFEi0KDnVwZGF0ZUJhc2VEYXRhGAIgASgLMhUucm9t",
            "c2cuUGxheWVyQmFzZUluZm8iTwocQWR2ZW50dXJlR3JvdXBEZWNsYXJhdGlv",
            "blJlcRIvCg9kZWNsYXJhdGlvbkRhdGEYASABKAsyFi5yb21zZy5EZWNsYXJh",
            "dGlvbkluZm8iXwocQWR2ZW50dXJlR3JvdXBEZWNsYXJhdGlvblJlcxIOCgZy",
            "ZXN1bHQYASABKAUSLwoPZGVjbGFyYXRpb25EYXRhGAIgASgLMhYucm9tc2cu",
            "RGVjbGFyYXRpb25JbmZvIhoKGEFkdmVudHVyZUdyb3VwQ29udmVuZVJlcSJD",
            "ChhBZHZlbnR1cmVHcm91cENvbnZlbmVSZXMSDgoGcmVzdWx0GAEgASgFEhcK",
            "D3VzZUNvbnZlbmVUaW1lcxgCIAEoBSI7ChhBZHZlbnR1cmVHcm91cENvbnZl",
            "bmVOdGYSEAoIcGxheWVySWQYASABKAMSDQoFdG9rZW4YAiABKAMiQQofQWR2",
            "ZW50dXJlR3JvdXBDb25maXJtQ29udmVuZVJlcRINCgV0b2tlbhgBIAEoAxIP",
            "Cgdpc0FncmVlGAIgASgIIjEKH0FkdmVudHVyZUdyb3VwQ29uZmlybUNvbnZl",
            "bmVSZXMSDgoGcmVzdWx0GAEgASgFIhkKF0FkdmVudHVyZUNvbW1lbW9yYXRl",
            "UmVxIj4KF0FkdmVudHVyZUNvbW1lbW9yYXRlUmVzEiMKCWV2ZW50RGF0YRgB",
            "IAMoCzIQLnJvbXNnLkV2ZW50RGF0YSJ+ChlBZHZlbnR1cmVHcm91cFNhcGxp",
            "bmdEYXRhEhUKDXdhdGVyaW5nQ291bnQYASABKAUSEwoLdXB2b3RlQ291bnQY",
            "AiABKAUSEwoLYWR2ZW50dXJlSWQYAyABKAMSEgoKYmFja2dyb3VuZBgEIAEo",
            "BRIMCgRuYW1lGAUgASgJIiYKEUdldFNhcGxpbmdEYXRhUmVxEhEKCXNhcGxp",
            "bmdJZBgBIAEoBSJOChFHZXRTYXBsaW5nRGF0YVJlcxI5Cg9zYXBsaW5nRGF0",
            "YUxpc3QYASADKAsyIC5yb21zZy5BZHZlbnR1cmVHcm91cFNhcGxpbmdEYXRh",
            "Ij4KHkdldEFkdmVudHVyZUdyb3VwRGV0YWlsRGF0YVJlcRIcChRsYXN0QWR2",
            "ZW50dXJlR3JvdXBJZBgBIAEoAyJZCh5HZXRBZHZlbnR1cmVHcm91cERldGFp",
            "bERhdGFSZXMSDgoGcmVzdWx0GAEgASgFEicKBGRhdGEYAiABKAsyGS5yb21z",
            "Zy5BZHZlbnR1cmVHcm91cERhdGEiHAoaQWR2ZW50dXJlR3JvdXBDcmVhdGVO",
            "b3RpZnkiPgoPU3luY1NhcGxpbmdEYXRhEisKD3NhcGxpbmdEYXRhTGlzdBgB",
            "IAMoCzISLnJvbXNnLlNhcGxpbmdEYXRhKjwKD0RlY2xhcmF0aW9uVHlwZRIM",
            "CghOb25lVHlwZRAAEgwKCFRleHRUeXBlEAESDQoJVm9pY2VUeXBlEAIq3QEK",
            "F0FkdmVudHVyZUdyb3VwRXZlbnRUeXBlEhIKDkV2ZW50VHlwZV9Ob25lEAAS",
            "FAoQRXZlbnRUeXBlX0NyZWF0ZRABEhIKDkV2ZW50VHlwZV9Kb2luEAISEwoP",
            "RXZlbnRUeXBlX0xlYXZlEAMSFQoRRXZlbnRUeXBlX0xldmVsVXAQBBIWChJF",
            "dmVudFR5cGVfV2F0ZXJpbmcQBRIUChBFdmVudFR5cGVfUmVuYW1lEAYSFgoS",
            "RXZlbnRUeXBlX1VubG9ja0JnEAcSEgoORXZlbnRUeXBlX0tpY2sQCCpaChRB",
            "ZHZlbnR1cmVHcm91cFN0YXR1cxIOCgpOb25lU3RhdHVzEAASEAoMSGVscGVy",
            "U3RhdHVzEAESDgoKVGVtcFN0YXR1cxACEhAKDE5vcm1hbFN0YXR1cxADKlsK",
            "GEFkdmVudHVyZUdyb3VwQ3JlYXRlVHlwZRITCg9DcmVhdGVUeXBlX05vbmUQ",
            "ABIWChJDcmVhdGVUeXBlX1JlY3J1aXQQARISCg5DcmVhdGVUeXBlX05wYxAC",
            "KqoCCgdPcGVUeXBlEgwKCE9wZV9Ob25lEAASDQoJT3BlX0FncmVlEAESDgoK",
            "T3BlX1JlamVjdBACEgwKCE9wZV9LaWNrEAMSDQoJT3BlX0FwcGx5EAQSFQoR",
            "T3BlX0VkaXRfTmlja05hbWUQBRINCglPcGVfTGVhdmUQBhIOCgpPcGVfSW52",
            "aXRlEAcSEwoPT3BlX0FncmVlX0FwcGx5EAgSFAoQT3BlX0NoYW5nZV9Pd25l",
            "chAJEhYKEk9wZV9DaGFuZ2VfUmVjcnVpdBAKEhQKEE9wZV9IZWxwZXJfQXBw",
            "bHkQCxIVChFPcGVfSGVscGVyX0NhbmNlbBAMEhoKFk9wZV9UYWtlbkxldmVs",
            "VXBSZXdhcmQQDRITCg9PcGVfQ2FuY2VsQXBwbHkQDirBAQoIRWRpdFR5cGUS",
            "DQoJRWRpdF9Ob25lEAASEQoNRWRpdF9Bbm5vdW5jZRABEg0KCUVkaXRfTmFt",
            "ZRACEhEKDUVkaXRfSGVhZEljb24QAxIYChRFZGl0X0F1dG9BY2NlcHRBcHBs",
            "eRAEEhkKFUVkaXRfQXV0b0NyZWF0ZUhlbHBlchAFEhcKE0VkaXRfQ2FuU2Vl",
            "QW5ub3VuY2UQBhIOCgpFZGl0X0xhYmVsEAcSEwoPRWRpdF9CYWNrZ3JvdW5k",
            "EAgqUAoJSm9pbkxpbWl0Eg0KCUpvaW5fTm9uZRAAEh0KGUpvaW5fR3JlYXRl",
            "clRoYW5MZXZlbEZpdmUQARIVChFKb2luX0xlc3NUaGFuRml2ZRACKpQBCgpD",
            "aGFuZ2VUeXBlEhQKEENoYW5nZV9BcHBseV9BZGQQABIUChBDaGFuZ2VfQXBw",
            "bHlfRGVsEAESFQoRQ2hhbmdlX01lbWJlcl9BZGQQAhIVChFDaGFuZ2VfTWVt",
            "YmVyX0RlbBADEhMKD0NoYW5nZV9CYXNlRGF0YRAEEhcKE0NoYW5nZV9QbGF5",
            "ZXJDaGFuZ2UQBWIGcHJvdG8z"));
      // The bytes are combined with three dependency descriptors and one type table. In that
      // table, the first array lists eight enum types, the null means no extensions, and the final
      // array gives one entry per message. In each message entry, the names bind to that message's
      // fields in order; DeclarationInfo, for example, maps its first to fourth fields to Content,
      // DeclarationType, Voice and VoiceDuration. Field-less messages such as
      // DeleteAdventureGroupReq pass null names. The four trailing nulls declare no oneofs, nested
      // enums, extensions or nested types. Entries are paired by position, so a reordered entry
      // would bind the wrong type.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Romsg.MGCommonReflection.Descriptor, global::Romsg.MGSeasonReflection.Descriptor, global::Romsg.FieldOptionReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Romsg.DeclarationType), typeof(global::Romsg.AdventureGroupEventType), typeof(global::Romsg.AdventureGroupStatus), typeof(global::Romsg.AdventureGroupCreateType), typeof(global::Romsg.OpeType), typeof(global::Romsg.EditType), typeof(global::Romsg.JoinLimit), typeof(global::Romsg.ChangeType), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DeclarationInfo), global::Romsg.DeclarationInfo.Parser, new[]{ "Content", "DeclarationType", "Voice", "VoiceDuration" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PlayerBaseInfo), global::Romsg.PlayerBaseInfo.Parser, new[]{ "PlayerID", "EnterTime", "BornAreaId", "OffTime", "Nickname", "DeclarationData", "WateringCount", "UserName" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.Resource), global::Romsg.Resource.Parser, new[]{ "AdventGroupMoney", "WeekMoney" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ConveneData), global::Romsg.ConveneData.Parser, new[]{ "UseTime", "LastConveneTime" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SaplingData), global::Romsg.SaplingData.Parser, new[]{ "SaplingId", "WateringCount", "UpvoteCount" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AdventureGroupBaseInfo), global::Romsg.AdventureGroupBaseInfo.Parser, new[]{ "Name", "Level", "Announce", "CreateTime", "Status", "Label", "AutoAgreeHelperApply", "Background", "Owner", "AutoAgreeApply", "RecruitTime", "ChangeOwnerTime", "ChatGroupid", "CanSeeMemberAnnounce", "CreateType", "SaplingData", "ResourceData", "WeekResetTime", "DayResetTime", "ConveneData", "Availablebackground", "SeasonState", "LastUpdateTime" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.EventData), global::Romsg.EventData.Parser, new[]{ "EventType", "EventTime", "EventFirstParam", "EventSecondParam", "EventThirdParam" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBAdventureGroupData), global::Romsg.DBAdventureGroupData.Parser, new[]{ "Ro3DefineSaveVersion", "Ro3DefineDbTerm", "Uuid", "BornAreaId", "BaseData", "MemberData", "ApplyData", "EventData" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CreateAdventureGroupReq), global::Romsg.CreateAdventureGroupReq.Parser, new[]{ "Name", "Label", "Announce", "AutoAgreeHelperApply", "Background", "CreateType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CreateAdventureGroupRes), global::Romsg.CreateAdventureGroupRes.Parser, new[]{ "Result", "Req", "PunishTime" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DeleteAdventureGroupReq), global::Romsg.DeleteAdventureGroupReq.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DeleteAdventureGroupRes), global::Romsg.DeleteAdventureGroupRes.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PullHelperAdventureGroupListReq), global::Romsg.PullHelperAdventureGroupListReq.Parser, new[]{ "SearchName", "Count", "LastAdventureGroupId", "ConditionJoinData" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AdventureGroupData), global::Romsg.AdventureGroupData.Parser, new[]{ "Uuid", "Data", "MemberData", "IsApply" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PullHelperAdventureGroupListRes), global::Romsg.PullHelperAdventureGroupListRes.Parser, new[]{ "Result", "Data", "SearchName", "TotalAdventureGroupCount", "AlreadyHelperCount", "ConditionJoinData" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PullHelperAdventureGroupApplyerReq), global::Romsg.PullHelperAdventureGroupApplyerReq.Parser, new[]{ "AdventureGroupId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PullHelperAdventureGroupApplyerRes), global::Romsg.PullHelperAdventureGroupApplyerRes.Parser, new[]{ "Result", "AdventureGroupId", "Applyer" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.HelperAdventureGroupApplyerOpeReq), global::Romsg.HelperAdventureGroupApplyerOpeReq.Parser, new[]{ "Op", "TargetPlayerid", "AdventureGroupId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.HelperAdventureGroupApplyerOpeRes), global::Romsg.HelperAdventureGroupApplyerOpeRes.Parser, new[]{ "Result", "Op", "TargetPlayerid", "AdventureGroupId", "PunishTime" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.editData), global::Romsg.editData.Parser, new[]{ "Announce", "Name", "Notice", "AutoAcceptApply", "AutoCreateHelper", "CanSeeAnnounce", "Label", "Background" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AdventureGroupEditReq), global::Romsg.AdventureGroupEditReq.Parser, new[]{ "Tp", "Data" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AdventureGroupEditRes), global::Romsg.AdventureGroupEditRes.Parser, new[]{ "Result", "Tp", "Data" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ConditionJoin), global::Romsg.ConditionJoin.Parser, new[]{ "JoinType", "Label" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PullAdventureGroupReq), global::Romsg.PullAdventureGroupReq.Parser, new[]{ "SearchName", "Count", "LastAdventureGroupId", "ConditionJoinData" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PullAdventureGroupRes), global::Romsg.PullAdventureGroupRes.Parser, new[]{ "Result", "Data", "SearchName", "TotalAdventureGroupCount", "ConditionJoinData" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AdventureGroupDataNotify), global::Romsg.AdventureGroupDataNotify.Parser, new[]{ "Data", "ApplyData", "IsJoin" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AdventureGroupDataChangeNotify), global::Romsg.AdventureGroupDataChangeNotify.Parser, new[]{ "Tp", "ApplyData", "ChangeBaseData" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CheckCanStartBecomeSwornBrothersReq), global::Romsg.CheckCanStartBecomeSwornBrothersReq.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CheckCanStartBecomeSwornBrothersRes), global::Romsg.CheckCanStartBecomeSwornBrothersRes.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.StartBecomeSwornBrothersReq), global::Romsg.StartBecomeSwornBrothersReq.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.StartBecomeSwornBrothersRes), global::Romsg.StartBecomeSwornBrothersRes.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.EnterSwornBrothersDungeonReq), global::Romsg.EnterSwornBrothersDungeonReq.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.EnterSwornBrothersDungeonRes), global::Romsg.EnterSwornBrothersDungeonRes.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.NormalOpeData), global::Romsg.NormalOpeData.Parser, new[]{ "AdventureId", "IsApply", "Nickname", "InvitedPlayerId", "IsAgree", "Announce", "Label", "IsFriend", "InviteToken", "Inviter", "IsRecruit", "LevelReward" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.NormalAdventureGroupOpeReq), global::Romsg.NormalAdventureGroupOpeReq.Parser, new[]{ "Tp", "Opedata" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.NormalAdventureGroupOpeRes), global::Romsg.NormalAdventureGroupOpeRes.Parser, new[]{ "Result", "Tp", "Opedata", "PunishTime" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PullNormalAdventureGroupMemberReq), global::Romsg.PullNormalAdventureGroupMemberReq.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PullNormalAdventureGroupMemberRes), global::Romsg.PullNormalAdventureGroupMemberRes.Parser, new[]{ "MemberData" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AdventureGroupDungeonInitData), global::Romsg.AdventureGroupDungeonInitData.Parser, new[]{ "AdventureGroupId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SelectSaplingReq), global::Romsg.SelectSaplingReq.Parser, new[]{ "SaplingId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SelectSaplingRes), global::Romsg.SelectSaplingRes.Parser, new[]{ "Result", "SaplingId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.WateringSaplingReq), global::Romsg.WateringSaplingReq.Parser, new[]{ "SaplingId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.WateringSaplingRes), global::Romsg.WateringSaplingRes.Parser, new[]{ "Result", "UpdateBaseData" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AdventureGroupDeclarationReq), global::Romsg.AdventureGroupDeclarationReq.Parser, new[]{ "DeclarationData" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AdventureGroupDeclarationRes), global::Romsg.AdventureGroupDeclarationRes.Parser, new[]{ "Result", "DeclarationData" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AdventureGroupConveneReq), global::Romsg.AdventureGroupConveneReq.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AdventureGroupConveneRes), global::Romsg.AdventureGroupConveneRes.Parser, new[]{ "Result", "UseConveneTimes" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AdventureGroupConveneNtf), global::Romsg.AdventureGroupConveneNtf.Parser, new[]{ "PlayerId", "Token" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AdventureGroupConfirmConveneReq), global::Romsg.AdventureGroupConfirmConveneReq.Parser, new[]{ "Token", "IsAgree" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AdventureGroupConfirmConveneRes), global::Romsg.AdventureGroupConfirmConveneRes.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AdventureCommemorateReq), global::Romsg.AdventureCommemorateReq.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AdventureCommemorateRes), global::Romsg.AdventureCommemorateRes.Parser, new[]{ "EventData" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AdventureGroupSaplingData), global::Romsg.AdventureGroupSaplingData.Parser, new[]{ "WateringCount", "UpvoteCount", "AdventureId", "Background", "Name" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GetSaplingDataReq), global::Romsg.GetSaplingDataReq.Parser, new[]{ "SaplingId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GetSaplingDataRes), global::Romsg.GetSaplingDataRes.Parser, new[]{ "SaplingDataList" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GetAdventureGroupDetailDataReq), global::Romsg.GetAdventureGroupDetailDataReq.Parser, new[]{ "LastAdventureGroupId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GetAdventureGroupDetailDataRes), global::Romsg.GetAdventureGroupDetailDataRes.Parser, new[]{ "Result", "Data" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AdventureGroupCreateNotify), global::Romsg.AdventureGroupCreateNotify.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SyncSaplingData), global::Romsg.SyncSaplingData.Parser, new[]{ "SaplingDataList" }, null, null, null, null)
          }));
    }

    #endregion

  }
}

#endregion Designer generated code
