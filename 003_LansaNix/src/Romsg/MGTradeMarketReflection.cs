#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  /// <summary>Holder for reflection information generated from MGTradeMarket.proto</summary>
  public static class MGTradeMarketReflection {

    #region Descriptor
    /// <summary>
    /// Assigned once, in the static constructor, and never reassigned. The CLR runs that
    /// constructor before any static member is first used, so readers of Descriptor never see this
    /// field as null unless the constructor itself threw.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Entry point for protobuf reflection over these messages. The first access triggers the
    /// static constructor, which also forces the two imported descriptors to build first. Later
    /// accesses return the same cached instance.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    #pragma warning restore CS8981
    /// <summary>
    /// Runs once per application domain, and the CLR makes it thread-safe. If any step throws, such
    /// as bad Base64 or descriptor validation, the failure surfaces as a
    /// TypeInitializationException on first use. The type then stays unusable for the life of the
    /// process, so every later access to Descriptor fails the same way.
    /// </summary>
    static MGTradeMarketReflection() {
      // The serialized descriptor is stored as many short Base64 fragments joined by string.Concat
      // before decoding. The split is only for line length and has no meaning, but the fragments
      // must stay in their exact order and be joined without separators. Any edited or reordered
      // fragment either breaks the Base64 decode with a FormatException or yields bytes the
      // descriptor builder rejects. Changes to message shapes therefore have to be made in the
      // schema and re-emitted as a whole, not patched here.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChRNR19UcmFkZU1hcmtldC5wcm90bxIFcm9tc2caFE1HX1RyYW5zQWN0aW9u",
            "LnByb3RvGg9NR19Db21tb24ucHJvdG8ixAIKCVRNU2t1SW5mbxIPCgdza3VV",
            "dWlkGAEgASgJEiEKBGl0ZW0YAiABKAsyEy5yb21zZy5JdGVtQmFzZUluZm8S",
            "DwoHb3duZXJJZBgDIAEoAxINCgVwcmljZRgEIAEoAxIqCgZzdGF0dXMYBSAB",
            "KA4yGi5yb21zZy5UTVNrdUluZm8uU2t1U3RhdHVzEjcKDnB1YmxpY2l0eVBh",
            "cmFtGAYgASgLMh8ucm9tc2cuVE1Ta3VJbmZvLlB1YmxpY2l0eVBhcmFtGkQK",
            "DlB1YmxpY2l0eVBhcmFtEhgKEGVuZFB1YmxpY2l0eVRpbWUYASABKAMSGAoQ",
            "ZW5kUHVibGljaXR5Um9sbBgCIAEoAyI4CglTa3VTdGF0dXMSEgoOU2t1U3Rh",
            "dHVzX05vbmUQABIXChNTa3VTdGF0dXNfUHVibGljaXR5EAEiWQoPVE1QbGF5",
            "ZXJDYXJlUmVxEg0KBWlzQWRkGAEgASgIEhEKCWl0ZW1FbnRyeRgCIAEoAxIP",
            "Cgdza3VVdWlkGAMgASgJEhMKC2lzUHVibGljaXR5GAQgASgIIn0KEFRNUGxh",
            "eWVyQ2FyZVJlc3ASDgoGcmVzdWx0GAEgASgFEhEKCWl0ZW1FbnRyeRgCIAEo",
            "AxIPCgdza3VVdWlkGAMgASgJEhEKCWNhcmVDb3VudBgEIAEoAxINCgVpc0Fk",
            "ZBgFIAEoCBITCgtpc1B1YmxpY2l0eRgGIAEoCCLFAQoNVE1NZW51SW5mb1Jl",
            "cRIOCgZtZW11SWQYASABKAMSEwoLaXNQdWJsaWNpdHkYAiABKAgSEgoKZmls",
            "dGVyUmFuaxgDIAEoAxIVCg1maWx0ZXJRdWFsaXR5GAQgASgDEhEKCWJpZ01l",
            "bnVJZBgFIAEoAxISCgpiZWdpbkluZGV4GAYgASgDEgwKBHNpemUYByABKAMS",
            "GAoQb25seVNob3dIYXZlRGF0YRgIIAEoCBIVCg1maWdodGVyQ2FyZWVyGAkg",
            "ASgDInEKD1RNU3B1U2ltcGxlSW5mbxIRCglpdGVtRW50cnkYASABKAMSEQoJ",
            "aXRlbUNvdW50GAIgASgDEhAKCGlzTXlDYXJlGAMgASgIEhAKCG1pblByaWNl",
            "GAQgASgDEhQKDGN1cnJlbmN5VHlwZRgFIAEoAyKIAgoOVE1NZW51SW5mb1Jl",
            "c3ASDgoGcmVzdWx0GAEgASgFEicKB3NwdUluZm8YAiADKAsyFi5yb21zZy5U",
            "TVNwdVNpbXBsZUluZm8SDgoGbWVudUlkGAQgASgDEhMKC2lzUHVibGljaXR5",
            "GAUgASgIEhEKCWJpZ01lbnVJZBgGIAEoAxIbChNuZXh0RnJlZVJlZmxlc2hU",
            "aW1lGAcgASgDEhkKEXRvdGFsUmVmbGVzaENvdW50GAggASgDEhIKCmJlZ2lu",
            "SW5kZXgYCSABKAMSDAoEc2l6ZRgKIAEoAxIYChBvbmx5U2hvd0hhdmVEYXRh",
            "GAsgASgIEhEKCXRvdGFsU2l6ZRgMIAEoAyKFAQoPVE1BbGxTa3VJbmZvUmVx",
            "EhEKCWl0ZW1FbnRyeRgBIAEoAxITCgtpc1B1YmxpY2l0eRgCIAEoCBISCgpi",
            "ZWdpbkluZGV4GAMgASgDEhAKCGVuZEluZGV4GAQgASgDEhAKCGZyb21DYXJl",
            "GAUgASgIEhIKCnJldmVydFNvcnQYBiABKAgiUwoLU2t1U2hvd0luZm8SIQoH",
            "c2t1SW5mbxgBIAEoCzIQLnJvbXNnLlRNU2t1SW5mbxIPCgdjYXJlTnVtGAIg",
            "ASgDEhAKCGlzTXlDYXJlGAMgASgIIr0BChBUTUFsbFNrdUluZm9SZXNwEg4K",
            "BnJlc3VsdBgBIAEoBRITCgtpc1B1YmxpY2l0eRgDIAEoCBISCgpiZWdpbklu",
            "ZGV4GAQgASgDEhAKCGVuZEluZGV4GAUgASgDEhIKCnRvdGFsQ291bnQYBiAB",
            "KAMSIwoHc2t1SW5mbxgHIAMoCzISLnJvbXNnLlNrdVNob3dJbmZvEhEKCWl0",
            "ZW1FbnRyeRgIIAEoAxISCgpyZXZlcnRTb3J0GAkgASgIIlYKE1RNU3B1U2lt",
            "cGxlQ2FyZUluZm8SKgoKc2ltcGxlSW5mbxgBIAEoCzIWLnJvbXNnLlRNU3B1",
            "U2ltcGxlSW5mbxITCgtpc1B1YmxpY2l0eRgCIAEoCCISChBUTUFsbENhcmVJ",
            "bmZvUmVxInMKEVRNQWxsQ2FyZUluZm9SZXNwEg4KBnJlc3VsdBgBIAEoBRIh",
            "Cgdza3VJbmZvGAIgAygLMhAucm9tc2cuVE1Ta3VJbmZvEisKB3NwdUluZm8Y",
            "AyADKAsyGi5yb21zZy5UTVNwdVNpbXBsZUNhcmVJbmZvImgKDFRNUmVjb3Jk",
            "SW5mbxIlCghpdGVtSW5mbxgBIAEoCzITLnJvbXNnLkl0ZW1CYXNlSW5mbxIN",
            "CgVwcmljZRgCIAEoAxIUCgxjdXJyZW5jeVR5cGUYAyABKAMSDAoEdGltZRgE",
            "IAEoAyIqChNUTUV4Y2hhbmdlUmVjb3JkUmVxEhMKC2JTZWxsUmVjb3JkGAEg",
            "ASgIImEKFFRNRXhjaGFuZ2VSZWNvcmRSZXNwEg4KBnJlc3VsdBgBIAEoBRIT",
            "CgtiU2VsbFJlY29yZBgCIAEoCBIkCgdyZWNvcmRzGAMgAygLMhMucm9tc2cu",
            "VE1SZWNvcmRJbmZvIjsKEFRNRmlsdGVyUXVlcnlSZXESEgoKaXRlbUVudHJ5",
            "cxgBIAMoAxITCgtpc1B1YmxpY2l0eRgCIAEoCCJxChFUTUZpbHRlclF1ZXJ5",
            "UmVzcBIOCgZyZXN1bHQYASABKAUSEgoKaXRlbUVudHJ5cxgCIAMoAxITCgtp",
            "c1B1YmxpY2l0eRgDIAEoCBIjCgdza3VJbmZvGAQgAygLMhIucm9tc2cuU2t1",
            "U2hvd0luZm8iJAoNVE1BbGxNZW51c1JlcRITCgtpc1B1YmxpY2l0eRgBIAEo",
            "CCJJCg5UTUFsbE1lbnVzUmVzcBIOCgZyZXN1bHQYASABKAUSEwoLaXNQdWJs",
            "aWNpdHkYAiABKAgSEgoKaXRlbUVudHJ5cxgDIAMoAyJRCglUTVNhbGVSZXES",
            "EAoIaXRlbUd1aWQYASABKAMSDQoFY291bnQYAiABKAMSDQoFcHJpY2UYAyAB",
            "KAMSFAoMY3VycmVuY3lUeXBlGAQgASgDIlwKClRNU2FsZVJlc3ASDgoGcmVz",
            "dWx0GAEgASgFEiIKCHNhbGVJbmZvGAIgASgLMhAucm9tc2cuVE1Ta3VJbmZv",
            "Eg0KBWluZGV4GAMgASgDEgsKA3RheBgEIAEoAyJ+ChJUTVMyVE1TYWxlQ2hl",
            "Y2tSZXESDgoGaXRlbUlEGAEgASgDEhEKCWl0ZW1Db3VudBgCIAEoAxIOCgZy",
            "b2xlSUQYAyABKAMSDQoFcHJpY2UYBCABKAMSEAoIaXRlbUd1aWQYBSABKAMS",
            "FAoMY3VycmVuY3lUeXBlGAYgASgDIpwBChNUTVMyVE1TYWxlQ2hlY2tSZXNw",
            "Eg4KBnJlc3VsdBgBIAEoBRIRCglpdGVtQ291bnQYAiABKAMSDgoGcm9sZUlE",
            "GAMgASgDEg0KBXByaWNlGAQgASgDEhAKCGl0ZW1HdWlkGAUgASgDEg4KBml0",
            "ZW1JRBgGIAEoAxILCgN0YXgYByABKAMSFAoMY3VycmVuY3lUeXBlGAggASgD",
            "IrsBChFUTVMyVE1TYWxlU3VyZVJlcRIlCghpdGVtSW5mbxgBIAEoCzITLnJv",
            "bXNnLkl0ZW1CYXNlSW5mbxIRCglpdGVtQ291bnQYAiABKAMSDgoGcm9sZUlE",
            "GAMgASgDEg0KBXByaWNlGAQgASgDEiIKBmFjdGlvbhgFIAEoCzISLnJvbXNn",
            "LlRyYW5zQWN0aW9uEhQKDGN1cnJlbmN5VHlwZRgGIAEoAxITCgtjdXJWaXBM",
            "ZXZlbBgHIAEoAyKsAQoSVE1TMlRNU2FsZVN1cmVSZXNwEg4KBnJlc3VsdBgB",
            "IAEoBRIRCglpdGVtQ291bnQYAiABKAMSDgoGcm9sZUlEGAMgASgDEg0KBXBy",
            "aWNlGAQgASgDEiUKCGl0ZW1JbmZvGAUgASgLMhMucm9tc2cuSXRlbUJhc2VJ",
            "bmZvEh4KBGluZm8YBiABKAsyEC5yb21zZy5UTVNrdUluZm8SDQoFaW5kZXgY",
            "ByABKAMiJQoTVE1TYWxlUHJpY2VRdWVyeVJlcRIOCgZpdGVtSUQYASADKAMi",
            "2wEKFFRNU2FsZVByaWNlUXVlcnlSZXNwEg4KBnJlc3VsdBgBIAEoBRI1CgVk",
            "YXRhcxgCIAMoCzImLnJvbXNnLlRNU2FsZVByaWNlUXVlcnlSZXNwLlNpbmds",
            "ZUluZm8afAoKU2luZ2xlSW5mbxIOCgZpdGVtSUQYASABKAMSFAoMY3VycmVu",
            "Y3lUeXBlGAIgASgDEhUKDWN1cnJlbmN5UHJpY2UYAyADKAMSFQoNYWJsZVNh",
            "bGVDb3VudBgEIAEoAxIaChJzdGFuZGFyZFByaWNlSW5kZXgYBSABKAMiZwoI",
            "VE1CdXlSZXESDwoHc2t1VXVpZBgBIAEoCRIUCgxjdXJyZW5jeVR5cGUYAiAB",
            "KAMSFQoNY3VycmVuY3lQcmljZRgDIAEoAxINCgVjb3VudBgEIAEoAxIOCgZp",
            "dGVtSUQYBSABKAMiUAoJVE1CdXlSZXNwEg4KBnJlc3VsdBgBIAEoBRITCgtp",
            "c1B1YmxpY2l0eRgCIAEoCBIeCgRpbmZvGAMgASgLMhAucm9tc2cuVE1Ta3VJ",
            "bmZvInAKEVRNUzJUTUJ1eUNoZWNrUmVxEg8KB3NrdVV1aWQYASABKAkSFAoM",
            "Y3VycmVuY3lUeXBlGAIgASgDEhUKDWN1cnJlbmN5UHJpY2UYAyABKAMSDQoF",
            "Y291bnQYBCABKAMSDgoGaXRlbUlEGAUgASgDIrYBChJUTVMyVE1CdXlDaGVj",
            "a1Jlc3ASDgoGcmVzdWx0GAEgASgFEhQKDGN1cnJlbmN5VHlwZRgCIAEoAxIV",
            "Cg1jdXJyZW5jeVByaWNlGAMgASgDEg0KBWNvdW50GAQgASgDEg4KBml0ZW1J",
            "RBgFIAEoAxITCgtpc1B1YmxpY2l0eRgGIAEoCBIeCgRpbmZvGAcgASgLMhAu",
            "cm9tc2cuVE1Ta3VJbmZvEg8KB3NrdVV1aWQYCCABKAkikwEKEFRNUzJUTUJ1",
            "eVN1cmVSZXESDwoHc2t1VXVpZBgBIAEoCRIUCgxjdXJyZW5jeVR5cGUYAiAB",
            "KAMSFQoNY3VycmVuY3lQcmljZRgDIAEoAxINCgVjb3VudBgEIAEoAxIOCgZp",
            "dGVtSUQYBSABKAMSIgoGYWN0aW9uGAYgASgLMhIucm9tc2cuVHJhbnNBY3Rp",
            "b24igAEKEVRNUzJUTUJ1eVN1cmVSZXNwEg4KBnJlc3VsdBgBIAEoBRIUCgxj",
            "dXJyZW5jeVR5cGUYAiABKAMSFQoNY3VycmVuY3lQcmljZRgDIAEoAxINCgVj",
            "b3VudBgEIAEoAxIOCgZpdGVtSUQYBSABKAMSDwoHc2t1VXVpZBgGIAEoCSIe",
            "Cg1UTVRha2VEb3duUmVxEg0KBWluZGV4GAEgASgDIi8KDlRNVGFrZURvd25S",
            "ZXNwEg4KBnJlc3VsdBgBIAEoBRINCgVpbmRleBgCIAEoAyIWChRUTUJ1eVNh",
            "bGVQb3NpdGlvblJlcSIbChlUTUJ1eVNhbGVQb3NpdGlvbkNoZWNrUmVxIj4K",
            "GlRNQnV5U2FsZVBvc2l0aW9uQ2hlY2tSZXNwEg4KBnJlc3VsdBgBIAEoBRIQ",
            "CghuZXdJbmRleBgCIAEoAyIsChhUTUJ1eVNhbGVQb3NpdGlvblN1cmVSZXES",
            "EAoIbmV3SW5kZXgYASABKAMiPQoZVE1CdXlTYWxlUG9zaXRpb25TdXJlUmVz",
            "cBIOCgZyZXN1bHQYASABKAUSEAoIbmV3SW5kZXgYAiABKAMiOAoVVE1CdXlT",
            "YWxlUG9zaXRpb25SZXNwEg4KBnJlc3VsdBgBIAEoBRIPCgdtYXhTaXplGAIg",
            "ASgDIhEKD1RNU2hvd015U2FsZVJlcSKoAQoQVE1TaG93TXlTYWxlUmVzcBIO",
            "CgZyZXN1bHQYASABKAUSNAoFZGF0YXMYAiADKAsyJS5yb21zZy5UTVNob3dN",
            "eVNhbGVSZXNwLlNrdUluUG9zaXRpb24SDwoHbWF4U2l6ZRgDIAEoAxo9Cg1T",
            "a3VJblBvc2l0aW9uEg0KBWluZGV4GAEgASgDEh0KA3NrdRgCIAEoCzIQLnJv",
            "bXNnLlRNU2t1SW5mbyIeCgxUTVJlZmxlc2hSZXESDgoGaXNGcmVlGAEgASgI",
            "IhMKEVRNUmVmbGVzaENoZWNrUmVxIk8KElRNUmVmbGVzaENoZWNrUmVzcBIO",
            "CgZyZXN1bHQYASABKAUSGQoRdG90YWxSZWZsZXNoQ291bnQYAiABKAMSDgoG",
            "aXNGcmVlGAMgASgIIlMKDVRNUmVmbGVzaFJlc3ASDgoGcmVzdWx0GAEgASgF",
            "EhcKD25leHRSZWZsZXNoVGltZRgCIAEoAxIZChF0b3RhbFJlZmxlc2hDb3Vu",
            "dBgDIAEoAyInChNUTU5vdGlmeVZpcExldmVsUmVxEhAKCHZpcExldmVsGAEg",
            "ASgDIhYKFFRNTm90aWZ5VmlwTGV2ZWxSZXNwIqQBChZUTUJ1eVB1YmxpY2l0",
            "eUNoZWNrUmVxEkUKDG5lZWRDdXJyZW5jeRgBIAMoCzIvLnJvbXNnLlRNQnV5",
            "UHVibGljaXR5Q2hlY2tSZXEuTmVlZEN1cnJlbmN5RW50cnkSDgoGZG9Db3N0",
            "GAIgASgIGjMKEU5lZWRDdXJyZW5jeUVudHJ5EgsKA2tleRgBIAEoAxINCgV2",
            "YWx1ZRgCIAEoAzoCOAEiTQoXVE1CdXlQdWJsaWNpdHlDaGVja1Jlc3ASCwoD",
            "c3VjGAEgASgIEg4KBmRvQ29zdBgCIAEoCBIVCg10cmFuc0FjdGlvbklEGAMg",
            "ASgJIkoKGlRNQnV5UHVibGljaXR5UmVzdWx0Tm90aWZ5Eg8KB3NrdVV1aWQY",
            "ASABKAkSDgoGaXRlbUlEGAIgASgDEgsKA3N1YxgDIAEoCCK9AQoLVE1TdGFs",
            "bEluZm8SEAoIcGxheWVySWQYASABKAMSEgoKcGxheWVyTmFtZRgCIAEoCRIT",
            "CgtzY2VuZVNlcnZlchgDIAEoCRISCgpzY2VuZUVudHJ5GAQgASgDEg8KB3Nj",
            "ZW5lSUQYBSABKAMSEAoIZW50aXR5SUQYBiABKAMSHQoIcG9zaXRpb24YByAB",
            "KAsyCy5yb21zZy5WZWMzEgwKBGZhY2UYCCABKAISDwoHZW5kVGltZRgJIAEo",
            "AyISChBUTUNyZWF0ZVN0YWxsUmVxIkQKEFRNQ3JlYXRlU3RhbGxSc3ASDgoG",
            "cmVzdWx0GAEgASgFEiAKBGluZm8YAiABKAsyEi5yb21zZy5UTVN0YWxsSW5m",
            "byI5ChVUTUNyZWF0ZVN0YWxsQ2hlY2tSZXESIAoEaW5mbxgBIAEoCzISLnJv",
            "bXNnLlRNU3RhbGxJbmZvIhgKFlRNQ3JlYXRlU3RhbGxDaGVja1Jlc3AiQwoQ",
            "VE1TdGFsbENoYW5nZU50ZhIgCgRpbmZvGAEgASgLMhIucm9tc2cuVE1TdGFs",
            "bEluZm8SDQoFaXNBZGQYAiABKAgiFQoTVE1TY2VuZVN0YWxsSW5mb1JlcSI5",
            "ChRUTVNjZW5lU3RhbGxJbmZvUmVzcBIhCgVpbmZvcxgBIAMoCzISLnJvbXNn",
            "LlRNU3RhbGxJbmZvIiUKE1RNUXVlcnlJdGVtQ291bnRSZXESDgoGaXRlbUlE",
            "GAEgAygDIosBChRUTVF1ZXJ5SXRlbUNvdW50UmVzcBIOCgZyZXN1bHQYASAB",
            "KAUSMwoEZGF0YRgCIAMoCzIlLnJvbXNnLlRNUXVlcnlJdGVtQ291bnRSZXNw",
            "Lkl0ZW1Db3VudBouCglJdGVtQ291bnQSDgoGaXRlbUlEGAEgASgDEhEKCWl0",
            "ZW1Db3VudBgCIAEoA2IGcHJvdG8z"));
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Romsg.MGTransActionReflection.Descriptor, global::Romsg.MGCommonReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMSkuInfo), global::Romsg.TMSkuInfo.Parser, new[]{ "SkuUuid", "Item", "OwnerId", "Price", "Status", "PublicityParam" }, null, 
            new[]{ typeof(global::Romsg.TMSkuInfo.Types.SkuStatus) }, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMSkuInfo.Types.PublicityParam), global::Romsg.TMSkuInfo.Types.PublicityParam.Parser, new[]{ "EndPublicityTime", "EndPublicityRoll" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMPlayerCareReq), global::Romsg.TMPlayerCareReq.Parser, new[]{ "IsAdd", "ItemEntry", "SkuUuid", "IsPublicity" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMPlayerCareResp), global::Romsg.TMPlayerCareResp.Parser, new[]{ "Result", "ItemEntry", "SkuUuid", "CareCount", "IsAdd", "IsPublicity" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMMenuInfoReq), global::Romsg.TMMenuInfoReq.Parser, new[]{ "MemuId", "IsPublicity", "FilterRank", "FilterQuality", "BigMenuId", "BeginIndex", "Size", "OnlyShowHaveData", "FighterCareer" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMSpuSimpleInfo), global::Romsg.TMSpuSimpleInfo.Parser, new[]{ "ItemEntry", "ItemCount", "IsMyCare", "MinPrice", "CurrencyType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMMenuInfoResp), global::Romsg.TMMenuInfoResp.Parser, new[]{ "Result", "SpuInfo", "MenuId", "IsPublicity", "BigMenuId", "NextFreeRefleshTime", "TotalRefleshCount", "BeginIndex", "Size", "OnlyShowHaveData", "TotalSize" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMAllSkuInfoReq), global::Romsg.TMAllSkuInfoReq.Parser, new[]{ "ItemEntry", "IsPublicity", "BeginIndex", "EndIndex", "FromCare", "RevertSort" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SkuShowInfo), global::Romsg.SkuShowInfo.Parser, new[]{ "SkuInfo", "CareNum", "IsMyCare" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMAllSkuInfoResp), global::Romsg.TMAllSkuInfoResp.Parser, new[]{ "Result", "IsPublicity", "BeginIndex", "EndIndex", "TotalCount", "SkuInfo", "ItemEntry", "RevertSort" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMSpuSimpleCareInfo), global::Romsg.TMSpuSimpleCareInfo.Parser, new[]{ "SimpleInfo", "IsPublicity" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMAllCareInfoReq), global::Romsg.TMAllCareInfoReq.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMAllCareInfoResp), global::Romsg.TMAllCareInfoResp.Parser, new[]{ "Result", "SkuInfo", "SpuInfo" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMRecordInfo), global::Romsg.TMRecordInfo.Parser, new[]{ "ItemInfo", "Price", "CurrencyType", "Time" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMExchangeRecordReq), global::Romsg.TMExchangeRecordReq.Parser, new[]{ "BSellRecord" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMExchangeRecordResp), global::Romsg.TMExchangeRecordResp.Parser, new[]{ "Result", "BSellRecord", "Records" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMFilterQueryReq), global::Romsg.TMFilterQueryReq.Parser, new[]{ "ItemEntrys", "IsPublicity" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMFilterQueryResp), global::Romsg.TMFilterQueryResp.Parser, new[]{ "Result", "ItemEntrys", "IsPublicity", "SkuInfo" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMAllMenusReq), global::Romsg.TMAllMenusReq.Parser, new[]{ "IsPublicity" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMAllMenusResp), global::Romsg.TMAllMenusResp.Parser, new[]{ "Result", "IsPublicity", "ItemEntrys" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMSaleReq), global::Romsg.TMSaleReq.Parser, new[]{ "ItemGuid", "Count", "Price", "CurrencyType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMSaleResp), global::Romsg.TMSaleResp.Parser, new[]{ "Result", "SaleInfo", "Index", "Tax" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMS2TMSaleCheckReq), global::Romsg.TMS2TMSaleCheckReq.Parser, new[]{ "ItemID", "ItemCount", "RoleID", "Price", "ItemGuid", "CurrencyType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMS2TMSaleCheckResp), global::Romsg.TMS2TMSaleCheckResp.Parser, new[]{ "Result", "ItemCount", "RoleID", "Price", "ItemGuid", "ItemID", "Tax", "CurrencyType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMS2TMSaleSureReq), global::Romsg.TMS2TMSaleSureReq.Parser, new[]{ "ItemInfo", "ItemCount", "RoleID", "Price", "Action", "CurrencyType", "CurVipLevel" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMS2TMSaleSureResp), global::Romsg.TMS2TMSaleSureResp.Parser, new[]{ "Result", "ItemCount", "RoleID", "Price", "ItemInfo", "Info", "Index" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMSalePriceQueryReq), global::Romsg.TMSalePriceQueryReq.Parser, new[]{ "ItemID" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMSalePriceQueryResp), global::Romsg.TMSalePriceQueryResp.Parser, new[]{ "Result", "Datas" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMSalePriceQueryResp.Types.SingleInfo), global::Romsg.TMSalePriceQueryResp.Types.SingleInfo.Parser, new[]{ "ItemID", "CurrencyType", "CurrencyPrice", "AbleSaleCount", "StandardPriceIndex" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMBuyReq), global::Romsg.TMBuyReq.Parser, new[]{ "SkuUuid", "CurrencyType", "CurrencyPrice", "Count", "ItemID" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMBuyResp), global::Romsg.TMBuyResp.Parser, new[]{ "Result", "IsPublicity", "Info" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMS2TMBuyCheckReq), global::Romsg.TMS2TMBuyCheckReq.Parser, new[]{ "SkuUuid", "CurrencyType", "CurrencyPrice", "Count", "ItemID" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMS2TMBuyCheckResp), global::Romsg.TMS2TMBuyCheckResp.Parser, new[]{ "Result", "CurrencyType", "CurrencyPrice", "Count", "ItemID", "IsPublicity", "Info", "SkuUuid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMS2TMBuySureReq), global::Romsg.TMS2TMBuySureReq.Parser, new[]{ "SkuUuid", "CurrencyType", "CurrencyPrice", "Count", "ItemID", "Action" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMS2TMBuySureResp), global::Romsg.TMS2TMBuySureResp.Parser, new[]{ "Result", "CurrencyType", "CurrencyPrice", "Count", "ItemID", "SkuUuid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMTakeDownReq), global::Romsg.TMTakeDownReq.Parser, new[]{ "Index" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMTakeDownResp), global::Romsg.TMTakeDownResp.Parser, new[]{ "Result", "Index" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMBuySalePositionReq), global::Romsg.TMBuySalePositionReq.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMBuySalePositionCheckReq), global::Romsg.TMBuySalePositionCheckReq.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMBuySalePositionCheckResp), global::Romsg.TMBuySalePositionCheckResp.Parser, new[]{ "Result", "NewIndex" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMBuySalePositionSureReq), global::Romsg.TMBuySalePositionSureReq.Parser, new[]{ "NewIndex" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMBuySalePositionSureResp), global::Romsg.TMBuySalePositionSureResp.Parser, new[]{ "Result", "NewIndex" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMBuySalePositionResp), global::Romsg.TMBuySalePositionResp.Parser, new[]{ "Result", "MaxSize" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMShowMySaleReq), global::Romsg.TMShowMySaleReq.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMShowMySaleResp), global::Romsg.TMShowMySaleResp.Parser, new[]{ "Result", "Datas", "MaxSize" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMShowMySaleResp.Types.SkuInPosition), global::Romsg.TMShowMySaleResp.Types.SkuInPosition.Parser, new[]{ "Index", "Sku" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMRefleshReq), global::Romsg.TMRefleshReq.Parser, new[]{ "IsFree" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMRefleshCheckReq), global::Romsg.TMRefleshCheckReq.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMRefleshCheckResp), global::Romsg.TMRefleshCheckResp.Parser, new[]{ "Result", "TotalRefleshCount", "IsFree" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMRefleshResp), global::Romsg.TMRefleshResp.Parser, new[]{ "Result", "NextRefleshTime", "TotalRefleshCount" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMNotifyVipLevelReq), global::Romsg.TMNotifyVipLevelReq.Parser, new[]{ "VipLevel" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMNotifyVipLevelResp), global::Romsg.TMNotifyVipLevelResp.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMBuyPublicityCheckReq), global::Romsg.TMBuyPublicityCheckReq.Parser, new[]{ "NeedCurrency", "DoCost" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMBuyPublicityCheckResp), global::Romsg.TMBuyPublicityCheckResp.Parser, new[]{ "Suc", "DoCost", "TransActionID" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMBuyPublicityResultNotify), global::Romsg.TMBuyPublicityResultNotify.Parser, new[]{ "SkuUuid", "ItemID", "Suc" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMStallInfo), global::Romsg.TMStallInfo.Parser, new[]{ "PlayerId", "PlayerName", "SceneServer", "SceneEntry", "SceneID", "EntityID", "Position", "Face", "EndTime" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMCreateStallReq), global::Romsg.TMCreateStallReq.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMCreateStallRsp), global::Romsg.TMCreateStallRsp.Parser, new[]{ "Result", "Info" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMCreateStallCheckReq), global::Romsg.TMCreateStallCheckReq.Parser, new[]{ "Info" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMCreateStallCheckResp), global::Romsg.TMCreateStallCheckResp.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMStallChangeNtf), global::Romsg.TMStallChangeNtf.Parser, new[]{ "Info", "IsAdd" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMSceneStallInfoReq), global::Romsg.TMSceneStallInfoReq.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMSceneStallInfoResp), global::Romsg.TMSceneStallInfoResp.Parser, new[]{ "Infos" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMQueryItemCountReq), global::Romsg.TMQueryItemCountReq.Parser, new[]{ "ItemID" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMQueryItemCountResp), global::Romsg.TMQueryItemCountResp.Parser, new[]{ "Result", "Data" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TMQueryItemCountResp.Types.ItemCount), global::Romsg.TMQueryItemCountResp.Types.ItemCount.Parser, new[]{ "ItemID", "ItemCount_" }, null, null, null, null)})
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
