#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  /// <summary>Holder for reflection information generated from MG_Auction.proto</summary>
  public static class MGAuctionReflection {

    #region Descriptor
    /// <summary>File descriptor for MG_Auction.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The static constructor runs before this getter first returns, so the value is never null
      // here. Every message class in this file resolves its own descriptor through this property,
      // so the first touch of any of them builds the whole file.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned exactly once, in the static constructor, and read-only afterwards. The runtime
    /// guarantees type initialisation runs once even under concurrent first access, so no locking
    /// is needed.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The order of steps is required. The embedded bytes are decoded first, the dependency
    /// descriptor is resolved next, and only then is the file descriptor built. If any step throws,
    /// the runtime wraps it in a TypeInitializationException. Every later access to this class, and
    /// to every message type that depends on it, then fails for the rest of the process's life.
    /// </summary>
    static MGAuctionReflection() {
      // The base64 text is the serialized file descriptor. It must be kept byte-for-byte in step
      // with the type list below. A corrupted or truncated string makes Convert.FromBase64String
      // throw a FormatException, or makes descriptor parsing fail, and the type initialiser fails
      // as described above. Edit the schema and regenerate rather than changing the string by
      // hand; the message classes and this blob go together.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChBNR19BdWN0aW9uLnByb3RvEgVyb21zZxoRRmllbGRPcHRpb24ucHJvdG8i",
            "WAoNREJBdXRvQmlkZGluZxIOCgZyb2xlSWQYASABKAMSEAoIbWF4UHJpY2UY",
            "AiABKAUSEwoLYmlkZGluZ1RpbWUYAyABKAMSEAoIaXNQYXVzZWQYBCABKAgi",
            "oggKDURCQXVjdGlvbkl0ZW0SHgoVcm8zRGVmaW5lX1NhdmVWZXJzaW9uGI9O",
            "IAEoAxIZChBybzNEZWZpbmVfRGJUZXJtGJBOIAEoAxIRCglhdWN0aW9uSWQY",
            "ASABKAMSJwoLYXVjdGlvblR5cGUYAiABKA4yEi5yb21zZy5BdWN0aW9uVHlw",
            "ZRIPCgdndWlsZElkGAMgASgDEg8KB3NyY1R5cGUYBCABKAUSDQoFYWN0SWQY",
            "BSABKAMSEgoKYWN0V2Vla0RheRgGIAEoAxIXCg9hY3REYXlTdGFydFRpbWUY",
            "ByABKAMSDgoGaXRlbUlkGAggASgFEhEKCWl0ZW1QcmljZRgJIAEoBRIRCglz",
            "dGFydFRpbWUYCiABKAMSDwoHZW5kVGltZRgLIAEoAxIiCgVzdGF0ZRgMIAEo",
            "DjITLnJvbXNnLkF1Y3Rpb25TdGF0ZRIPCgdvd25lcklkGA0gASgDEjwKDGJv",
            "bnVzUm9sZUlkcxgOIAMoCzImLnJvbXNnLkRCQXVjdGlvbkl0ZW0uQm9udXNS",
            "b2xlSWRzRW50cnkSQAoOYmlkZGluZ1JvbGVJZHMYDyADKAsyKC5yb21zZy5E",
            "QkF1Y3Rpb25JdGVtLkJpZGRpbmdSb2xlSWRzRW50cnkSPAoMYXV0b0JpZGRp",
            "bmdzGBAgAygLMiYucm9tc2cuREJBdWN0aW9uSXRlbS5BdXRvQmlkZGluZ3NF",
            "bnRyeRIvChFjdXJNYXhBdXRvQmlkZGluZxgRIAEoCzIULnJvbXNnLkRCQXV0",
            "b0JpZGRpbmcSMQoOZHVuZ2VvbmF1Y0RhdGEYEiABKAsyGS5yb21zZy5EdW5n",
            "ZW9uQXVjdGlvbkRhdGESFwoPbGFzdEJpZGRpbmdUaW1lGBMgASgDEhoKEmlz",
            "RW50ZXJGYXN0QmlkZGluZxgUIAEoCBJIChJqb2luQmlkZGluZ1JvbGVJZHMY",
            "FSADKAsyLC5yb21zZy5EQkF1Y3Rpb25JdGVtLkpvaW5CaWRkaW5nUm9sZUlk",
            "c0VudHJ5EhcKD0d1aWxkQWN0aXZpdHlJZBgWIAEoAxIUCgxzdHJhdGVneURh",
            "dGEYFyABKAwaMwoRQm9udXNSb2xlSWRzRW50cnkSCwoDa2V5GAEgASgDEg0K",
            "BXZhbHVlGAIgASgIOgI4ARo1ChNCaWRkaW5nUm9sZUlkc0VudHJ5EgsKA2tl",
            "eRgBIAEoAxINCgV2YWx1ZRgCIAEoAzoCOAEaSQoRQXV0b0JpZGRpbmdzRW50",
            "cnkSCwoDa2V5GAEgASgDEiMKBXZhbHVlGAIgASgLMhQucm9tc2cuREJBdXRv",
            "QmlkZGluZzoCOAEaOQoXSm9pbkJpZGRpbmdSb2xlSWRzRW50cnkSCwoDa2V5",
            "GAEgASgDEg0KBXZhbHVlGAIgASgDOgI4ASLzAQoTREJHdWlsZEF1Y3Rpb25C",
            "b251cxIeChVybzNEZWZpbmVfU2F2ZVZlcnNpb24Yj04gASgDEhkKEHJvM0Rl",
            "ZmluZV9EYlRlcm0YkE4gASgDEg8KB2d1aWxkSWQYASABKAMSPgoKYWN0Qm9u",
            "dXNlcxgDIAMoCzIqLnJvbXNnLkRCR3VpbGRBdWN0aW9uQm9udXMuQWN0Qm9u",
            "dXNlc0VudHJ5GlAKD0FjdEJvbnVzZXNFbnRyeRILCgNrZXkYASABKAMSLAoF",
            "dmFsdWUYAiABKAsyHS5yb21zZy5EQkd1aWxkQXVjdGlvbkFjdEJvbnVzOgI4",
            "ASLWAwoWREJHdWlsZEF1Y3Rpb25BY3RCb251cxJRChJhdWN0aW9uSXRlbUJv",
            "bnVzZXMYAiADKAsyNS5yb21zZy5EQkd1aWxkQXVjdGlvbkFjdEJvbnVzLkF1",
            "Y3Rpb25JdGVtQm9udXNlc0VudHJ5EhAKCGV4cGlyZVRzGAMgASgDEhIKCmhh",
            "c0JpZGRpbmcYBCABKAgSTwoRYm9udXNQbGF5ZXJSYXRpb3MYBSADKAsyNC5y",
            "b21zZy5EQkd1aWxkQXVjdGlvbkFjdEJvbnVzLkJvbnVzUGxheWVyUmF0aW9z",
            "RW50cnkSRwoNY3VycmVuY3lCb251cxgGIAMoCzIwLnJvbXNnLkRCR3VpbGRB",
            "dWN0aW9uQWN0Qm9udXMuQ3VycmVuY3lCb251c0VudHJ5GjkKF0F1Y3Rpb25J",
            "dGVtQm9udXNlc0VudHJ5EgsKA2tleRgBIAEoAxINCgV2YWx1ZRgCIAEoBToC",
            "OAEaOAoWQm9udXNQbGF5ZXJSYXRpb3NFbnRyeRILCgNrZXkYASABKAMSDQoF",
            "dmFsdWUYAiABKAM6AjgBGjQKEkN1cnJlbmN5Qm9udXNFbnRyeRILCgNrZXkY",
            "ASABKAMSDQoFdmFsdWUYAiABKAM6AjgBIqkDChlEQkF1Y3Rpb25TZXJ2ZXJH",
            "bG9iYWxEYXRhEh4KFXJvM0RlZmluZV9TYXZlVmVyc2lvbhiPTiABKAMSGQoQ",
            "cm8zRGVmaW5lX0RiVGVybRiQTiABKAMSDgoGYXJlYUlkGAEgASgDEkYKC2dv",
            "b2RSZWNvcmRzGAIgAygLMjEucm9tc2cuREJBdWN0aW9uU2VydmVyR2xvYmFs",
            "RGF0YS5Hb29kUmVjb3Jkc0VudHJ5ElYKE2hpc3RvcnlBdWN0aW9uSXRlbXMY",
            "AyADKAsyOS5yb21zZy5EQkF1Y3Rpb25TZXJ2ZXJHbG9iYWxEYXRhLkhpc3Rv",
            "cnlBdWN0aW9uSXRlbXNFbnRyeRpOChBHb29kUmVjb3Jkc0VudHJ5EgsKA2tl",
            "eRgBIAEoAxIpCgV2YWx1ZRgCIAEoCzIaLnJvbXNnLkRCQXVjdGlvbkdvb2RS",
            "ZWNvcmQ6AjgBGlEKGEhpc3RvcnlBdWN0aW9uSXRlbXNFbnRyeRILCgNrZXkY",
            "ASABKAMSJAoFdmFsdWUYAiABKAsyFS5yb21zZy5EQkhpc3RvcnlRdWV1ZToC",
            "OAEiTQoOREJIaXN0b3J5UXVldWUSKgoHaGlzdG9yeRgBIAEoCzIZLnJvbXNn",
            "Lkhpc3RvcnlBdWN0aW9uSXRlbRIPCgdyb2xlSWRzGAIgAygDIpMCChNEQkF1",
            "Y3Rpb25Hb29kUmVjb3JkEhgKEGxhc3RHZW5lcmF0ZVRpbWUYASABKAMSHgoW",
            "bGFzdFN5c3RlbUdlbmVyYXRlVGltZRgCIAEoAxJOChJndWlsZEdlbmVyYXRl",
            "Q291bnQYAyADKAsyMi5yb21zZy5EQkF1Y3Rpb25Hb29kUmVjb3JkLkd1aWxk",
            "R2VuZXJhdGVDb3VudEVudHJ5EhoKEmdlbmVyYXRlVG90YWxDb3VudBgEIAEo",
            "AxIbChNzeXN0ZW1HZW5lcmF0ZUNvdW50GAUgASgDGjkKF0d1aWxkR2VuZXJh",
            "dGVDb3VudEVudHJ5EgsKA2tleRgBIAEoAxINCgV2YWx1ZRgCIAEoAzoCOAEi",
            "hQEKEkR1bmdlb25BdWN0aW9uRGF0YRIYChBkdW5nZW9uQmVnaW5UaW1lGAEg",
            "ASgDEhgKEGNhbnRib251c1JvbGVJZHMYAiADKAMSEgoKcXVVbmlxdWVJZBgD",
            "IAEoAxITCgtnaXZldXBVc2VycxgEIAMoAxISCgpwcmVCaWRkaW5nGAUgASgI",
            "Ih4KCVJlYWxRdWV1ZRIRCglhdWN0aW9uSWQYASADKAMi2wEKE0R1bmdlb25B",
            "dWN0aW9uUXVldWUSHgoVcm8zRGVmaW5lX1NhdmVWZXJzaW9uGI9OIAEoAxIZ",
            "ChBybzNEZWZpbmVfRGJUZXJtGJBOIAEoAxJCCgxkdW5nZW9uUXVldWUYASAD",
            "KAsyLC5yb21zZy5EdW5nZW9uQXVjdGlvblF1ZXVlLkR1bmdlb25RdWV1ZUVu",
            "dHJ5GkUKEUR1bmdlb25RdWV1ZUVudHJ5EgsKA2tleRgBIAEoAxIfCgV2YWx1",
            "ZRgCIAEoCzIQLnJvbXNnLlJlYWxRdWV1ZToCOAEikQEKEkhpc3RvcnlBdWN0",
            "aW9uSXRlbRIOCgZpdGVtSWQYASABKAUSEQoJaXRlbVByaWNlGAIgASgFEg8K",
            "B2VuZFRpbWUYAyABKAMSDwoHc3JjVHlwZRgEIAEoBRIOCgZ1c2VySWQYBSAB",
            "KAMSEQoJYXVjdGlvbklkGAYgASgDEhMKC2F1Y3Rpb25UeXBlGAcgASgDIlIK",
            "FlF1ZXJ5SGlzdG9yeUF1Y3Rpb25SZXESJwoLYXVjdGlvblR5cGUYASABKA4y",
            "Ei5yb21zZy5BdWN0aW9uVHlwZRIPCgdndWlsZElkGAIgASgDInUKFlF1ZXJ5",
            "SGlzdG9yeUF1Y3Rpb25SZXMSJwoLYXVjdGlvblR5cGUYASABKA4yEi5yb21z",
            "Zy5BdWN0aW9uVHlwZRIyCg9oaXN0b3J5QXVjdGlvbnMYAiADKAsyGS5yb21z",
            "Zy5IaXN0b3J5QXVjdGlvbkl0ZW0ivQMKEkJpZGRpbmdBdWN0aW9uSXRlbRIR",
            "CglhdWN0aW9uSWQYASABKAMSDgoGaXRlbUlkGAIgASgFEhEKCWl0ZW1Qcmlj",
            "ZRgDIAEoBRIPCgdlbmRUaW1lGAQgASgDEg8KB293bmVySWQYBSABKAMSDwoH",
            "c3JjVHlwZRgGIAEoBRIvChFjdXJNYXhBdXRvQmlkZGluZxgHIAEoCzIULnJv",
            "bXNnLkRCQXV0b0JpZGRpbmcSFAoMaXNDYW5CaWRkaW5nGAggASgIEhAKCGlz",
            "QmlkZGVkGAkgASgIEhEKCWlzQmlkZGluZxgKIAEoCBINCgVpbmRleBgLIAEo",
            "BRIiCgVzdGF0ZRgMIAEoDjITLnJvbXNnLkF1Y3Rpb25TdGF0ZRIPCgdndWls",
            "ZElkGA0gASgDEhQKDGJpZGRpbmdQcmljZRgOIAEoAxIQCghpc0dpdmV1cBgP",
            "IAEoCBIQCgh0eXBlQXR0chgRIAEoBRIXCg9sYXN0QmlkZGluZ1RpbWUYEiAB",
            "KAMSNQoSZHVuZ2VvbkF1Y3Rpb25EYXRhGBMgASgLMhkucm9tc2cuRHVuZ2Vv",
            "bkF1Y3Rpb25EYXRhSgQIEBARIm4KDUdldEF1Y3Rpb25SZXESJwoLYXVjdGlv",
            "blR5cGUYASABKA4yEi5yb21zZy5BdWN0aW9uVHlwZRISCgphdWN0aW9uSWRz",
            "GAIgAygDEg8KB3NyY1R5cGUYAyABKAUSDwoHZ3VpbGRJZBgEIAEoAyKcAQoN",
            "R2V0QXVjdGlvblJlcxInCgthdWN0aW9uVHlwZRgBIAEoDjISLnJvbXNnLkF1",
            "Y3Rpb25UeXBlEhIKCmF1Y3Rpb25JZHMYAiADKAMSDwoHc3JjVHlwZRgDIAEo",
            "BRIrCghhdWN0aW9ucxgEIAMoCzIZLnJvbXNnLkJpZGRpbmdBdWN0aW9uSXRl",
            "bRIQCgh0b3RhbE51bRgFIAEoBSJPChNRdWVyeVNlbGZBdWN0aW9uUmVxEicK",
            "C2F1Y3Rpb25UeXBlGAEgASgOMhIucm9tc2cuQXVjdGlvblR5cGUSDwoHZ3Vp",
            "bGRJZBgCIAEoAyJvChNRdWVyeVNlbGZBdWN0aW9uUmVzEicKC2F1Y3Rpb25U",
            "eXBlGAEgASgOMhIucm9tc2cuQXVjdGlvblR5cGUSLwoMc2VsZkF1Y3Rpb25z",
            "GAIgAygLMhkucm9tc2cuQmlkZGluZ0F1Y3Rpb25JdGVtIpwBCg9RdWVyeUF1",
            "Y3Rpb25SZXESJwoLYXVjdGlvblR5cGUYASABKA4yEi5yb21zZy5BdWN0aW9u",
            "VHlwZRISCgpzdGFydEluZGV4GAIgASgFEhAKCGVuZEluZGV4GAMgASgFEg8K",
            "B3NyY1R5cGUYBCABKAUSDwoHZ3VpbGRJZBgFIAEoAxIYChBhdWN0aW9uSXRl",
            "bVR5cGVzGAYgAygDIucBCg9RdWVyeUF1Y3Rpb25SZXMSJwoLYXVjdGlvblR5",
            "cGUYASABKA4yEi5yb21zZy5BdWN0aW9uVHlwZRISCgpzdGFydEluZGV4GAIg",
            "ASgFEhAKCGVuZEluZGV4GAMgASgFEg8KB3NyY1R5cGUYBCABKAUSKwoIYXVj",
            "dGlvbnMYBSADKAsyGS5yb21zZy5CaWRkaW5nQXVjdGlvbkl0ZW0SEAoIdG90",
            "YWxOdW0YBiABKAUSGAoQYXVjdGlvbkl0ZW1UeXBlcxgHIAMoAxIbChNzcnZB",
            "dWN0aW9uSXRlbVR5cGVzGAggAygDIpEBChFCaWRkaW5nQXVjdGlvblJlcRIR",
            "CglhdWN0aW9uSWQYASABKAMSDQoFcHJpY2UYAiABKAUSIgoGb3BUeXBlGAMg",
            "ASgOMhIucm9tc2cuQmlkZGluZ1R5cGUSDwoHZ3VpbGRJZBgEIAEoAxIRCglj",
            "aGVja09ubHkYBSABKAgSEgoKZXh0cmFQcmljZRgGIAEoBSKcAgoRQmlkZGlu",
            "Z0F1Y3Rpb25SZXMSDgoGcmVzdWx0GAEgASgFEhEKCWF1Y3Rpb25JZBgCIAEo",
            "AxIiCgZvcFR5cGUYAyABKA4yEi5yb21zZy5CaWRkaW5nVHlwZRISCgpleHRy",
            "YVByaWNlGAQgASgFEicKC2F1Y3Rpb25UeXBlGAUgASgOMhIucm9tc2cuQXVj",
            "dGlvblR5cGUSDwoHZW5kVGltZRgGIAEoAxIQCghjdXJQcmljZRgHIAEoBRIp",
            "CgthdWN0aW9uSXRlbRgIIAEoCzIULnJvbXNnLkRCQXVjdGlvbkl0ZW0SNQoS",
            "YmlkZGluZ0F1Y3Rpb25JdGVtGAkgASgLMhkucm9tc2cuQmlkZGluZ0F1Y3Rp",
            "b25JdGVtIj0KF0NhbmNlbEJpZGRpbmdBdWN0aW9uUmVxEhEKCWF1Y3Rpb25J",
            "ZBgBIAEoAxIPCgdndWlsZElkGAIgASgDIkwKF0NhbmNlbEJpZGRpbmdBdWN0",
            "aW9uUmVzEg4KBnJlc3VsdBgBIAEoBRIRCglhdWN0aW9uSWQYAiABKAMSDgoG",
            "aXRlbUlkGAMgASgDIpQCChxCYXRjaENhbmNlbEJpZGRpbmdBdWN0aW9uUmVx",
            "EhIKCmF1Y3Rpb25JZHMYASADKAMSWwoUYWZ0ZXJDYW5jZWxQcmVCdXlOdW0Y",
            "AiADKAsyPS5yb21zZy5CYXRjaENhbmNlbEJpZGRpbmdBdWN0aW9uUmVxLkFm",
            "dGVyQ2FuY2VsUHJlQnV5TnVtRW50cnkSEwoLYXVjdGlvblR5cGUYAyABKAMS",
            "DwoHc3JjVHlwZRgEIAEoAxIPCgdndWlsZElkGAUgASgDEg8KB29wdFR5cGUY",
            "BiABKAMaOwoZQWZ0ZXJDYW5jZWxQcmVCdXlOdW1FbnRyeRILCgNrZXkYASAB",
            "KAMSDQoFdmFsdWUYAiABKAM6AjgBIsEBChxCYXRjaENhbmNlbEJpZGRpbmdB",
            "dWN0aW9uUmVzEg4KBnJlc3VsdBgBIAEoBRJLCgxiYXRjaFJlc3VsdHMYAiAD",
            "KAsyNS5yb21zZy5CYXRjaENhbmNlbEJpZGRpbmdBdWN0aW9uUmVzLkJhdGNo",
            "UmVzdWx0c0VudHJ5Eg8KB29wdFR5cGUYAyABKAMaMwoRQmF0Y2hSZXN1bHRz",
            "RW50cnkSCwoDa2V5GAEgASgDEg0KBXZhbHVlGAIgASgFOgI4ASK+AQoXQXVj",
            "dGlvbkl0ZW1DaGFuZ2VOb3RpZnkSJwoLYXVjdGlvblR5cGUYASABKA4yEi5y",
            "b21zZy5BdWN0aW9uVHlwZRIRCglhdWN0aW9uSWQYAiABKAMSDwoHc3JjVHlw",
            "ZRgDIAEoBRIRCglpdGVtUHJpY2UYBCABKAUSIgoFc3RhdGUYBSABKA4yEy5y",
            "b21zZy5BdWN0aW9uU3RhdGUSDwoHb3duZXJJZBgGIAEoAxIOCgZpdGVtSWQY",
            "ByABKAMipAEKHkR1bmdlb25BdWN0aW9uSXRlbUNoYW5nZU5vdGlmeRIRCglh",
            "dWN0aW9uSWQYASABKAMSEQoJaXRlbVByaWNlGAIgASgFEg8KB293bmVySWQY",
            "AyABKAMSDwoHZW5kVGltZRgEIAEoAxINCgVpc0ZpeBgFIAEoCBIXCg9sYXN0",
            "QmlkZGluZ1RpbWUYBiABKAMSEgoKcHJlQmlkZGluZxgHIAEoCCLQAgoVQmF0",
            "Y2hVcGxvYWRBdWN0aW9uUmVxEicKC2F1Y3Rpb25UeXBlGAEgASgOMhIucm9t",
            "c2cuQXVjdGlvblR5cGUSDwoHZ3VpbGRJZBgCIAEoAxIPCgdzcmNUeXBlGAMg",
            "ASgFEg8KB2l0ZW1JZHMYBCADKAUSGAoQY2FudGJvbnVzUm9sZUlkcxgGIAMo",
            "AxISCgpjdXN0b21EYXRhGAcgASgMEhUKDWVuZFB1YmxpY1RpbWUYCCABKAMS",
            "EgoKZ3VpbGRBY3RJZBgJIAEoAxJKCg9ib251c1JvbGVSYXRpb3MYCiADKAsy",
            "MS5yb21zZy5CYXRjaFVwbG9hZEF1Y3Rpb25SZXEuQm9udXNSb2xlUmF0aW9z",
            "RW50cnkaNgoUQm9udXNSb2xlUmF0aW9zRW50cnkSCwoDa2V5GAEgASgDEg0K",
            "BXZhbHVlGAIgASgDOgI4ASKMAQoHREJCb251cxINCgVib251cxgBIAEoBRIP",
            "CgdndWlsZElkGAIgASgDEg0KBWFjdElkGAMgASgDEhIKCmFjdFdlZWtEYXkY",
            "BCABKAMSFwoPYWN0RGF5U3RhcnRUaW1lGAUgASgDEiUKBXN0YXRlGAYgASgO",
            "MhYucm9tc2cuR3JvdXBCb251c1N0YXRlIuEBChJEQkF1Y3Rpb25Sb2xlQm9u",
            "dXMSHgoVcm8zRGVmaW5lX1NhdmVWZXJzaW9uGI9OIAEoAxIZChBybzNEZWZp",
            "bmVfRGJUZXJtGJBOIAEoAxIOCgZyb2xlSWQYASABKAMSPQoKZ3JvdXBCb251",
            "cxgCIAMoCzIpLnJvbXNnLkRCQXVjdGlvblJvbGVCb251cy5Hcm91cEJvbnVz",
            "RW50cnkaQQoPR3JvdXBCb251c0VudHJ5EgsKA2tleRgBIAEoCRIdCgV2YWx1",
            "ZRgCIAEoCzIOLnJvbXNnLkRCQm9udXM6AjgBIicKFFF1ZXJ5QXVjdGlvbkJv",
            "bnVzUmVxEg8KB2d1aWxkSWQYASABKAMimgEKFFF1ZXJ5QXVjdGlvbkJvbnVz",
            "UmVzEj8KCmdyb3VwQm9udXMYASADKAsyKy5yb21zZy5RdWVyeUF1Y3Rpb25C",
            "b251c1Jlcy5Hcm91cEJvbnVzRW50cnkaQQoPR3JvdXBCb251c0VudHJ5EgsK",
            "A2tleRgBIAEoCRIdCgV2YWx1ZRgCIAEoCzIOLnJvbXNnLkRCQm9udXM6AjgB",
            "Ii0KEkdldEF1Y3Rpb25Cb251c1JlcRIXCg9zcmNUeXBlR3JvdXBLZXkYASAB",
            "KAkiTAoSR2V0QXVjdGlvbkJvbnVzUmVzEhcKD3NyY1R5cGVHcm91cEtleRgB",
            "IAEoCRIOCgZyZXN1bHQYAiABKAUSDQoFYm9udXMYAyABKAUicwoXQmF0Y2hC",
            "aWRkaW5nQXVjdGlvbkl0ZW0SEQoJYXVjdGlvbklkGAEgASgDEg0KBXByaWNl",
            "GAIgASgFEiIKBm9wVHlwZRgDIAEoDjISLnJvbXNnLkJpZGRpbmdUeXBlEhIK",
            "CmV4dHJhUHJpY2UYBCABKAUivAEKFkJhdGNoQmlkZGluZ0F1Y3Rpb25SZXES",
            "NAoMYmlkZGluZ0l0ZW1zGAEgAygLMh4ucm9tc2cuQmF0Y2hCaWRkaW5nQXVj",
            "dGlvbkl0ZW0SJwoLYXVjdGlvblR5cGUYAiABKA4yEi5yb21zZy5BdWN0aW9u",
            "VHlwZRIPCgdzcmNUeXBlGAMgASgDEg4KBml0ZW1JRBgEIAEoAxIRCglwcmVC",
            "dXlOdW0YBSABKAMSDwoHb3B0VHlwZRgGIAEoAyLAAQoWQmF0Y2hCaWRkaW5n",
            "QXVjdGlvblJlcxIOCgZyZXN1bHQYASABKAUSOwoHcmVzdWx0cxgCIAMoCzIq",
            "LnJvbXNnLkJhdGNoQmlkZGluZ0F1Y3Rpb25SZXMuUmVzdWx0c0VudHJ5Eg8K",
            "B29wdFR5cGUYAyABKAMaSAoMUmVzdWx0c0VudHJ5EgsKA2tleRgBIAEoAxIn",
            "CgV2YWx1ZRgCIAEoCzIYLnJvbXNnLkJpZGRpbmdBdWN0aW9uUmVzOgI4ASKL",
            "AQogQmF0Y2hCaWRkaW5nQXVjdGlvblJlc09mZmxpbmVNc2cSKgoDcmVxGAEg",
            "ASgLMh0ucm9tc2cuQmF0Y2hCaWRkaW5nQXVjdGlvblJlcRIqCgNyZXMYAiAB",
            "KAsyHS5yb21zZy5CYXRjaEJpZGRpbmdBdWN0aW9uUmVzEg8KB2lzQmF0Y2gY",
            "AyABKAgibwobUHJlQXVjdGlvbkl0ZW1TdGFja1F1ZXJ5UmVxEicKC2F1Y3Rp",
            "b25UeXBlGAEgASgOMhIucm9tc2cuQXVjdGlvblR5cGUSDwoHc3JjVHlwZRgC",
            "IAEoAxIWCg5xdWVyeUl0ZW1UeXBlcxgDIAMoBSKuAQobUHJlQXVjdGlvbkl0",
            "ZW1TdGFja1F1ZXJ5UmVzEkIKCHByZUl0ZW1zGAEgAygLMjAucm9tc2cuUHJl",
            "QXVjdGlvbkl0ZW1TdGFja1F1ZXJ5UmVzLlByZUl0ZW1zRW50cnkaSwoNUHJl",
            "SXRlbXNFbnRyeRILCgNrZXkYASABKAMSKQoFdmFsdWUYAiABKAsyGi5yb21z",
            "Zy5QcmVBdWN0aW9uSXRlbVN0YWNrOgI4ASKhAgoTUHJlQXVjdGlvbkl0ZW1T",
            "dGFjaxIOCgZpdGVtSWQYASABKAMSEQoJcHJlQnV5TnVtGAIgASgDEhAKCG93",
            "bkNvdW50GAMgASgDEhQKDGZpcnN0RW5kVGltZRgEIAEoAxJGCg5wcmVBdWN0",
            "aW9uSXRlbRgFIAMoCzIuLnJvbXNnLlByZUF1Y3Rpb25JdGVtU3RhY2suUHJl",
            "QXVjdGlvbkl0ZW1FbnRyeRIiCgVzdGF0ZRgGIAEoDjITLnJvbXNnLkF1Y3Rp",
            "b25TdGF0ZRpTChNQcmVBdWN0aW9uSXRlbUVudHJ5EgsKA2tleRgBIAEoAxIr",
            "CgV2YWx1ZRgCIAEoCzIcLnJvbXNnLlByZUJpZGRpbmdBdWN0aW9uSXRlbToC",
            "OAEiuQEKFVByZUJpZGRpbmdBdWN0aW9uSXRlbRIRCglhdWN0aW9uSWQYASAB",
            "KAMSFAoMYmlkZGluZ1ByaWNlGAIgASgDEikKC2F1dG9CaWRkaW5nGAMgASgL",
            "MhQucm9tc2cuREJBdXRvQmlkZGluZxIZChFzZWxmSXNBdXRvQmlkZGluZxgE",
            "IAEoCBIPCgdvd25lcklkGAUgASgDEiAKGGpvaW5BdXRvQmlkZGluZ1BsYXll",
            "ck51bRgGIAEoBSIsChRRdWVyeUF1Y3Rpb25Db3VudFJlcRIUCgxhdWN0aW9u",
            "VHlwZXMYASADKAMixgEKFFF1ZXJ5QXVjdGlvbkNvdW50UmVzElEKE2F1Y3Rp",
            "b25TcmNUeXBlQ291bnQYASADKAsyNC5yb21zZy5RdWVyeUF1Y3Rpb25Db3Vu",
            "dFJlcy5BdWN0aW9uU3JjVHlwZUNvdW50RW50cnkaWwoYQXVjdGlvblNyY1R5",
            "cGVDb3VudEVudHJ5EgsKA2tleRgBIAEoAxIuCgV2YWx1ZRgCIAEoCzIfLnJv",
            "bXNnLlF1ZXJ5QXVjdGlvblNyY1R5cGVDb3VudDoCOAEimQIKGFF1ZXJ5QXVj",
            "dGlvblNyY1R5cGVDb3VudBJHCgxzcmNUeXBlQ291bnQYASADKAsyMS5yb21z",
            "Zy5RdWVyeUF1Y3Rpb25TcmNUeXBlQ291bnQuU3JjVHlwZUNvdW50RW50cnkS",
            "SQoNaXRlbVR5cGVDb3VudBgCIAMoCzIyLnJvbXNnLlF1ZXJ5QXVjdGlvblNy",
            "Y1R5cGVDb3VudC5JdGVtVHlwZUNvdW50RW50cnkaMwoRU3JjVHlwZUNvdW50",
            "RW50cnkSCwoDa2V5GAEgASgDEg0KBXZhbHVlGAIgASgDOgI4ARo0ChJJdGVt",
            "VHlwZUNvdW50RW50cnkSCwoDa2V5GAEgASgDEg0KBXZhbHVlGAIgASgDOgI4",
            "ASIjCg5RdWl0QXVjdGlvblJlcRIRCglhdWN0aW9uSWQYASABKAMiQwoOUXVp",
            "dEF1Y3Rpb25SZXMSDgoGcmVzdWx0GAEgASgFEhEKCWF1Y3Rpb25JZBgCIAEo",
            "AxIOCgZpdGVtSWQYAyABKAMiSwoVRHVuZ2VvbkF1Y3Rpb25Eb25lTnRmEjIK",
            "D2hpc3RvcnlBdWN0aW9ucxgCIAMoCzIZLnJvbXNnLkhpc3RvcnlBdWN0aW9u",
            "SXRlbSIuChhIYXNBdXRvQmlkZGluZ0F1Y3Rpb25OdGYSEgoKYXVjdGlvbklk",
            "cxgBIAMoAyIdChtSZXN1bWVBdXRvQmlkZGluZ0F1Y3Rpb25SZXEiLQobUmVz",
            "dW1lQXV0b0JpZGRpbmdBdWN0aW9uUmVzEg4KBnJlc3VsdBgBIAEoBSJIChtH",
            "dWlsZEF1Y3Rpb25Pd25lck9mZmxpbmVNc2cSKQoLYXVjdGlvbkl0ZW0YASAB",
            "KAsyFC5yb21zZy5EQkF1Y3Rpb25JdGVtIsMBChBBdWN0aW9uUmVkZG90TnRm",
            "EiwKCnJlZGRvdFR5cGUYASABKA4yGC5yb21zZy5BdWN0aW9uUmVkZG90VHlw",
            "ZRITCgthdWN0aW9uVHlwZRgCIAEoAxIQCghzcmNUeXBlcxgDIAMoAxIRCglp",
            "dGVtVHlwZXMYBCADKAMSDgoGaXRlbUlkGAUgASgDEhEKCWF1Y3Rpb25JZBgG",
            "IAEoAxIRCglwcmVCdXlOdW0YByABKAMSEQoJaXRlbVByaWNlGAggASgDKlMK",
            "C0F1Y3Rpb25UeXBlEgkKBVROT05FEAASCQoFR1VJTEQQARIJCgVXT1JMRBAC",
            "EgcKA0FDVBADEgsKB0RVTkdFT04QBBINCglURVJSSVRPUlkQBSo/CgxBdWN0",
            "aW9uU3RhdGUSCQoFU05PTkUQABIKCgZQVUJMSUMQARILCgdCSURESU5HEAIS",
            "CwoHU0VUVExFRBADKjkKC0JpZGRpbmdUeXBlEgkKBUJOT05FEAASCQoFRklY",
            "RUQQARIKCgZNQU5VQUwQAhIICgRBVVRPEAMqRQoPR3JvdXBCb251c1N0YXRl",
            "EgkKBUdOT05FEAASCwoHUlVOTklORxABEgwKCEZJTklTSEVEEAISDAoIUkVD",
            "SUVWRUQQAyo3ChFBdWN0aW9uUGFnaW5nVHlwZRIICgROT05FEAASDAoIUEFH",
            "RURPV04QARIKCgZQQUdFVVAQAiqzAQoRQXVjdGlvblJlZGRvdFR5cGUSGgoW",
            "QXVjdGlvblJlZGRvdFR5cGVfTm9udBAAEh8KG0F1Y3Rpb25SZWRkb3RUeXBl",
            "X05ld1VwbG9hZBABEiAKHEF1Y3Rpb25SZWRkb3RUeXBlX0FsbFNldHRsZWQQ",
            "AhIfChtBdWN0aW9uUmVkZG90VHlwZV9OZXdSZWNvcmQQAxIeChpBdWN0aW9u",
            "UmVkZG90VHlwZV9OZXdQcmljZRAEYgZwcm90bzM="));
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Romsg.FieldOptionReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Romsg.AuctionType), typeof(global::Romsg.AuctionState), typeof(global::Romsg.BiddingType), typeof(global::Romsg.GroupBonusState), typeof(global::Romsg.AuctionPagingType), typeof(global::Romsg.AuctionReddotType), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBAutoBidding), global::Romsg.DBAutoBidding.Parser, new[]{ "RoleId", "MaxPrice", "BiddingTime", "IsPaused" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBAuctionItem), global::Romsg.DBAuctionItem.Parser, new[]{ "Ro3DefineSaveVersion", "Ro3DefineDbTerm", "AuctionId", "AuctionType", "GuildId", "SrcType", "ActId", "ActWeekDay", "ActDayStartTime", "ItemId", "ItemPrice", "StartTime", "EndTime", "State", "OwnerId", "BonusRoleIds", "BiddingRoleIds", "AutoBiddings", "CurMaxAutoBidding", "DungeonaucData", "LastBiddingTime", "IsEnterFastBidding", "JoinBiddingRoleIds", "GuildActivityId", "StrategyData" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, null, null, null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBGuildAuctionBonus), global::Romsg.DBGuildAuctionBonus.Parser, new[]{ "Ro3DefineSaveVersion", "Ro3DefineDbTerm", "GuildId", "ActBonuses" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBGuildAuctionActBonus), global::Romsg.DBGuildAuctionActBonus.Parser, new[]{ "AuctionItemBonuses", "ExpireTs", "HasBidding", "BonusPlayerRatios", "CurrencyBonus" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, null, null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBAuctionServerGlobalData), global::Romsg.DBAuctionServerGlobalData.Parser, new[]{ "Ro3DefineSaveVersion", "Ro3DefineDbTerm", "AreaId", "GoodRecords", "HistoryAuctionItems" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBHistoryQueue), global::Romsg.DBHistoryQueue.Parser, new[]{ "History", "RoleIds" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBAuctionGoodRecord), global::Romsg.DBAuctionGoodRecord.Parser, new[]{ "LastGenerateTime", "LastSystemGenerateTime", "GuildGenerateCount", "GenerateTotalCount", "SystemGenerateCount" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DungeonAuctionData), global::Romsg.DungeonAuctionData.Parser, new[]{ "DungeonBeginTime", "CantbonusRoleIds", "QuUniqueId", "GiveupUsers", "PreBidding" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.RealQueue), global::Romsg.RealQueue.Parser, new[]{ "AuctionId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DungeonAuctionQueue), global::Romsg.DungeonAuctionQueue.Parser, new[]{ "Ro3DefineSaveVersion", "Ro3DefineDbTerm", "DungeonQueue" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.HistoryAuctionItem), global::Romsg.HistoryAuctionItem.Parser, new[]{ "ItemId", "ItemPrice", "EndTime", "SrcType", "UserId", "AuctionId", "AuctionType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.QueryHistoryAuctionReq), global::Romsg.QueryHistoryAuctionReq.Parser, new[]{ "AuctionType", "GuildId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.QueryHistoryAuctionRes), global::Romsg.QueryHistoryAuctionRes.Parser, new[]{ "AuctionType", "HistoryAuctions" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BiddingAuctionItem), global::Romsg.BiddingAuctionItem.Parser, new[]{ "AuctionId", "ItemId", "ItemPrice", "EndTime", "OwnerId", "SrcType", "CurMaxAutoBidding", "IsCanBidding", "IsBidded", "IsBidding", "Index", "State", "GuildId", "BiddingPrice", "IsGiveup", "TypeAttr", "LastBiddingTime", "DungeonAuctionData" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GetAuctionReq), global::Romsg.GetAuctionReq.Parser, new[]{ "AuctionType", "AuctionIds", "SrcType", "GuildId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GetAuctionRes), global::Romsg.GetAuctionRes.Parser, new[]{ "AuctionType", "AuctionIds", "SrcType", "Auctions", "TotalNum" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.QuerySelfAuctionReq), global::Romsg.QuerySelfAuctionReq.Parser, new[]{ "AuctionType", "GuildId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.QuerySelfAuctionRes), global::Romsg.QuerySelfAuctionRes.Parser, new[]{ "AuctionType", "SelfAuctions" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.QueryAuctionReq), global::Romsg.QueryAuctionReq.Parser, new[]{ "AuctionType", "StartIndex", "EndIndex", "SrcType", "GuildId", "AuctionItemTypes" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.QueryAuctionRes), global::Romsg.QueryAuctionRes.Parser, new[]{ "AuctionType", "StartIndex", "EndIndex", "SrcType", "Auctions", "TotalNum", "AuctionItemTypes", "SrvAuctionItemTypes" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BiddingAuctionReq), global::Romsg.BiddingAuctionReq.Parser, new[]{ "AuctionId", "Price", "OpType", "GuildId", "CheckOnly", "ExtraPrice" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BiddingAuctionRes), global::Romsg.BiddingAuctionRes.Parser, new[]{ "Result", "AuctionId", "OpType", "ExtraPrice", "AuctionType", "EndTime", "CurPrice", "AuctionItem", "BiddingAuctionItem" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CancelBiddingAuctionReq), global::Romsg.CancelBiddingAuctionReq.Parser, new[]{ "AuctionId", "GuildId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CancelBiddingAuctionRes), global::Romsg.CancelBiddingAuctionRes.Parser, new[]{ "Result", "AuctionId", "ItemId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BatchCancelBiddingAuctionReq), global::Romsg.BatchCancelBiddingAuctionReq.Parser, new[]{ "AuctionIds", "AfterCancelPreBuyNum", "AuctionType", "SrcType", "GuildId", "OptType" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BatchCancelBiddingAuctionRes), global::Romsg.BatchCancelBiddingAuctionRes.Parser, new[]{ "Result", "BatchResults", "OptType" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AuctionItemChangeNotify), global::Romsg.AuctionItemChangeNotify.Parser, new[]{ "AuctionType", "AuctionId", "SrcType", "ItemPrice", "State", "OwnerId", "ItemId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DungeonAuctionItemChangeNotify), global::Romsg.DungeonAuctionItemChangeNotify.Parser, new[]{ "AuctionId", "ItemPrice", "OwnerId", "EndTime", "IsFix", "LastBiddingTime", "PreBidding" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BatchUploadAuctionReq), global::Romsg.BatchUploadAuctionReq.Parser, new[]{ "AuctionType", "GuildId", "SrcType", "ItemIds", "CantbonusRoleIds", "CustomData", "EndPublicTime", "GuildActId", "BonusRoleRatios" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBBonus), global::Romsg.DBBonus.Parser, new[]{ "Bonus", "GuildId", "ActId", "ActWeekDay", "ActDayStartTime", "State" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBAuctionRoleBonus), global::Romsg.DBAuctionRoleBonus.Parser, new[]{ "Ro3DefineSaveVersion", "Ro3DefineDbTerm", "RoleId", "GroupBonus" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.QueryAuctionBonusReq), global::Romsg.QueryAuctionBonusReq.Parser, new[]{ "GuildId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.QueryAuctionBonusRes), global::Romsg.QueryAuctionBonusRes.Parser, new[]{ "GroupBonus" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GetAuctionBonusReq), global::Romsg.GetAuctionBonusReq.Parser, new[]{ "SrcTypeGroupKey" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GetAuctionBonusRes), global::Romsg.GetAuctionBonusRes.Parser, new[]{ "SrcTypeGroupKey", "Result", "Bonus" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BatchBiddingAuctionItem), global::Romsg.BatchBiddingAuctionItem.Parser, new[]{ "AuctionId", "Price", "OpType", "ExtraPrice" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BatchBiddingAuctionReq), global::Romsg.BatchBiddingAuctionReq.Parser, new[]{ "BiddingItems", "AuctionType", "SrcType", "ItemID", "PreBuyNum", "OptType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BatchBiddingAuctionRes), global::Romsg.BatchBiddingAuctionRes.Parser, new[]{ "Result", "Results", "OptType" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BatchBiddingAuctionResOfflineMsg), global::Romsg.BatchBiddingAuctionResOfflineMsg.Parser, new[]{ "Req", "Res", "IsBatch" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PreAuctionItemStackQueryReq), global::Romsg.PreAuctionItemStackQueryReq.Parser, new[]{ "AuctionType", "SrcType", "QueryItemTypes" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PreAuctionItemStackQueryRes), global::Romsg.PreAuctionItemStackQueryRes.Parser, new[]{ "PreItems" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PreAuctionItemStack), global::Romsg.PreAuctionItemStack.Parser, new[]{ "ItemId", "PreBuyNum", "OwnCount", "FirstEndTime", "PreAuctionItem", "State" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PreBiddingAuctionItem), global::Romsg.PreBiddingAuctionItem.Parser, new[]{ "AuctionId", "BiddingPrice", "AutoBidding", "SelfIsAutoBidding", "OwnerId", "JoinAutoBiddingPlayerNum" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.QueryAuctionCountReq), global::Romsg.QueryAuctionCountReq.Parser, new[]{ "AuctionTypes" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.QueryAuctionCountRes), global::Romsg.QueryAuctionCountRes.Parser, new[]{ "AuctionSrcTypeCount" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.QueryAuctionSrcTypeCount), global::Romsg.QueryAuctionSrcTypeCount.Parser, new[]{ "SrcTypeCount", "ItemTypeCount" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.QuitAuctionReq), global::Romsg.QuitAuctionReq.Parser, new[]{ "AuctionId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.QuitAuctionRes), global::Romsg.QuitAuctionRes.Parser, new[]{ "Result", "AuctionId", "ItemId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DungeonAuctionDoneNtf), global::Romsg.DungeonAuctionDoneNtf.Parser, new[]{ "HistoryAuctions" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.HasAutoBiddingAuctionNtf), global::Romsg.HasAutoBiddingAuctionNtf.Parser, new[]{ "AuctionIds" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ResumeAutoBiddingAuctionReq), global::Romsg.ResumeAutoBiddingAuctionReq.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ResumeAutoBiddingAuctionRes), global::Romsg.ResumeAutoBiddingAuctionRes.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildAuctionOwnerOfflineMsg), global::Romsg.GuildAuctionOwnerOfflineMsg.Parser, new[]{ "AuctionItem" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AuctionReddotNtf), global::Romsg.AuctionReddotNtf.Parser, new[]{ "ReddotType", "AuctionType", "SrcTypes", "ItemTypes", "ItemId", "AuctionId", "PreBuyNum", "ItemPrice" }, null, null, null, null)
          }));
    }
    #endregion

  }
  #region Enums
  /// <summary>
  /// The numeric values are what goes on the wire, so never renumber or reuse one. A stored
  /// DBAuctionItem or a message from an older peer would then decode as a different auction kind.
  /// Values read from the wire that are not listed here still come through as the raw integer cast
  /// to this enum, so code switching on it needs a default branch.
  /// </summary>
  public enum AuctionType {
    /// <summary>
    /// Zero is the proto3 default. A message whose auctionType was never set, or was set to Tnone,
    /// encodes no bytes for the field, and a reader cannot tell the two apart.
    /// </summary>
    [pbr::OriginalName("TNONE")] Tnone = 0,
    [pbr::OriginalName("GUILD")] Guild = 1,
    [pbr::OriginalName("WORLD")] World = 2,
    [pbr::OriginalName("ACT")] Act = 3,
    [pbr::OriginalName("DUNGEON")] Dungeon = 4,
    [pbr::OriginalName("TERRITORY")] Territory = 5,
  }

  /// <summary>
  /// Wire values must stay fixed for the same reason as AuctionType, since the state is persisted
  /// inside DBAuctionItem and PreAuctionItemStack.
  /// </summary>
  public enum AuctionState {
    /// <summary>
    /// Zero is the default, so a freshly constructed or empty-decoded item reports Snone rather
    /// than any real lifecycle state.
    /// </summary>
    [pbr::OriginalName("SNONE")] Snone = 0,
    [pbr::OriginalName("PUBLIC")] Public = 1,
    [pbr::OriginalName("BIDDING")] Bidding = 2,
    /// <summary>
    /// Adding a state means appending a new number after this one; inserting a value in the middle
    /// would shift meanings for data already saved.
    /// </summary>
    [pbr::OriginalName("SETTLED")] Settled = 3,
  }

  /// <summary>
  /// Carried by BiddingAuctionReq, BiddingAuctionRes and BatchBiddingAuctionItem. The numbers are
  /// the contract with clients, so they must not change.
  /// </summary>
  public enum BiddingType {
    /// <summary>
    /// An unset opType decodes as Bnone, so a request that omits the field is indistinguishable
    /// from one that sends zero explicitly.
    /// </summary>
    [pbr::OriginalName("BNONE")] Bnone = 0,
    [pbr::OriginalName("FIXED")] Fixed = 1,
    [pbr::OriginalName("MANUAL")] Manual = 2,
    [pbr::OriginalName("AUTO")] Auto = 3,
  }

  /// <summary>
  /// Persisted in DBBonus inside DBAuctionRoleBonus, so the stored integers must keep their meaning
  /// across releases.
  /// </summary>
  public enum GroupBonusState {
    /// <summary>
    /// Zero default: a DBBonus whose state was never assigned reads back as Gnone.
    /// </summary>
    [pbr::OriginalName("GNONE")] Gnone = 0,
    [pbr::OriginalName("RUNNING")] Running = 1,
    [pbr::OriginalName("FINISHED")] Finished = 2,
    /// <summary>
    /// The generated identifier follows the proto name exactly as written. Renaming it here alone
    /// would break the mapping used by JSON formatting and reflection, which look members up by
    /// OriginalName.
    /// </summary>
    [pbr::OriginalName("RECIEVED")] Recieved = 3,
  }

  /// <summary>
  /// No message in this file carries this enum, but its values are still part of the shared schema.
  /// Keep them stable in case other files refer to it.
  /// </summary>
  public enum AuctionPagingType {
    /// <summary>
    /// Zero default, as with the other enums.
    /// </summary>
    [pbr::OriginalName("NONE")] None = 0,
    [pbr::OriginalName("PAGEDOWN")] Pagedown = 1,
    [pbr::OriginalName("PAGEUP")] Pageup = 2,
  }

  /// <summary>
  /// Sent in AuctionReddotNtf.reddotType. The prefixed proto names are stripped to form the C#
  /// member names, while OriginalName keeps the full proto spelling for JSON and text formats.
  /// Change a proto name and the JSON text for that value changes with it.
  /// </summary>
  public enum AuctionReddotType {
    /// <summary>
    /// Zero default: a notification with no reddotType set decodes as this value.
    /// </summary>
    [pbr::OriginalName("AuctionReddotType_Nont")] AuctionReddotTypeNont = 0,
    [pbr::OriginalName("AuctionReddotType_NewUpload")] AuctionReddotTypeNewUpload = 1,
    [pbr::OriginalName("AuctionReddotType_AllSettled")] AuctionReddotTypeAllSettled = 2,
    [pbr::OriginalName("AuctionReddotType_NewRecord")] AuctionReddotTypeNewRecord = 3,
    /// <summary>
    /// Append new reddot kinds after this one with the next free number, so that existing clients
    /// keep mapping old numbers to the same kinds.
    /// </summary>
    [pbr::OriginalName("AuctionReddotType_NewPrice")] AuctionReddotTypeNewPrice = 4,
  }

  #endregion

}

#endregion Designer generated code
