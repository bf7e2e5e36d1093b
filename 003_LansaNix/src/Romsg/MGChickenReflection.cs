#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  /// <summary>Holder for reflection information generated from MG_Chicken.proto</summary>
  public static partial class MGChickenReflection {
    #region Descriptor
    /// <summary>
    /// Assigned only inside the static constructor. The runtime finishes that constructor before
    /// any outside code can reach this field, so no caller sees it unset. If the constructor
    /// throws, every later use of this class throws TypeInitializationException instead.
    /// </summary>
    private static pbr::FileDescriptor descriptor;
    /// <summary>
    /// Read-only accessor for the built descriptor, and it returns the same instance on every call.
    /// Another reflection holder can pass this value in its dependency array, the same way this
    /// class passes MGCommonReflection.Descriptor below.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      // The getter has no lazy logic of its own. The first access anywhere triggers the static
      // constructor, so the value returned is always the finished descriptor.
      get { return descriptor; }
    }

    /// <summary>
    /// The CLR runs this once, with thread-safe type initialization, before the first static member
    /// access. The two steps depend on each other in order: the bytes must be decoded before the
    /// descriptor can be built from them. A failure in either step makes the whole class unusable
    /// for the life of the process.
    /// </summary>
    static MGChickenReflection() {
      // string.Concat joins the chunks in the order written, and Convert.FromBase64String decodes
      // the result as one continuous base64 stream. Reordering, dropping or editing a chunk
      // therefore corrupts the bytes that follow it. Text that is not valid base64 throws
      // FormatException, and that exception then surfaces as the type-initialization failure.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChBNR19DaGlja2VuLnByb3RvEgVyb21zZxoPTUdfQ29tbW9uLnByb3RvGhFG",
            "aWVsZE9wdGlvbi5wcm90byLMAQoPQ2hpY2tlbkluaXREYXRhEhEKCXRlYW1D",
            "b3VudBgBIAEoBRIXCg90ZWFtTWVtYmVyQ291bnQYAiABKAUSQgoOcGxheWVy",
            "VG9UZWFtSWQYAyADKAsyKi5yb21zZy5DaGlja2VuSW5pdERhdGEuUGxheWVy",
            "VG9UZWFtSWRFbnRyeRISCgptYXRjaEVudHJ5GAQgASgFGjUKE1BsYXllclRv",
            "VGVhbUlkRW50cnkSCwoDa2V5GAEgASgDEg0KBXZhbHVlGAIgASgDOgI4ASLX",
            "AwoSQ2hpY2tlbkR1bmdlb25JbmZvEhcKD2NoaWNrZW5PcGVuVGltZRgBIAEo",
            "AxI1CgZza2lsbHMYAiADKAsyJS5yb21zZy5DaGlja2VuRHVuZ2VvbkluZm8u",
            "U2tpbGxzRW50cnkSMwoFaXRlbXMYAyADKAsyJC5yb21zZy5DaGlja2VuRHVu",
            "Z2VvbkluZm8uSXRlbXNFbnRyeRI1CgZlcXVpcHMYBCADKAsyJS5yb21zZy5D",
            "aGlja2VuRHVuZ2VvbkluZm8uRXF1aXBzRW50cnkSQwoNaWRlbnRpdHlDYXJk",
            "cxgFIAMoCzIsLnJvbXNnLkNoaWNrZW5EdW5nZW9uSW5mby5JZGVudGl0eUNh",
            "cmRzRW50cnkaLQoLU2tpbGxzRW50cnkSCwoDa2V5GAEgASgFEg0KBXZhbHVl",
            "GAIgASgDOgI4ARosCgpJdGVtc0VudHJ5EgsKA2tleRgBIAEoBRINCgV2YWx1",
            "ZRgCIAEoBToCOAEaLQoLRXF1aXBzRW50cnkSCwoDa2V5GAEgASgFEg0KBXZh",
            "bHVlGAIgASgDOgI4ARo0ChJJZGVudGl0eUNhcmRzRW50cnkSCwoDa2V5GAEg",
            "ASgDEg0KBXZhbHVlGAIgASgDOgI4ASI9Cg1OcGNCdXlJdGVtUmVxEg0KBW5w",
            "Y0lkGAEgASgDEg4KBml0ZW1JZBgCIAEoBRINCgVjb3VudBgDIAEoBSJOCg5O",
            "cGNCdXlJdGVtUmVzcBIOCgZyZXN1bHQYASABKAUSDQoFbnBjSWQYAiABKAMS",
            "DgoGaXRlbUlkGAMgASgFEg0KBWNvdW50GAQgASgFIl0KFEluc2VydENoaWNr",
            "ZW5JdGVtUmVxEiQKBHR5cGUYASABKA4yFi5yb21zZy5DaGlja2VuSXRlbVR5",
            "cGUSDQoFaW5kZXgYAiABKAUSEAoIaXRlbUd1aWQYAyABKAMibgoVSW5zZXJ0",
            "Q2hpY2tlbkl0ZW1SZXNwEg4KBnJlc3VsdBgBIAEoBRIkCgR0eXBlGAIgASgO",
            "MhYucm9tc2cuQ2hpY2tlbkl0ZW1UeXBlEg0KBWluZGV4GAMgASgFEhAKCGl0",
            "ZW1HdWlkGAQgASgDIjQKEVVzZUNoaWNrZW5JdGVtUmVxEhAKCGl0ZW1HdWlk",
            "GAEgASgDEg0KBWNvdW50GAIgASgFIkUKElVzZUNoaWNrZW5JdGVtUmVzcBIO",
            "CgZyZXN1bHQYASABKAUSEAoIaXRlbUd1aWQYAiABKAMSDQoFY291bnQYAyAB",
            "KAUipgEKFURpc2NhcmRDaGlja2VuSXRlbVJlcRI2CgVpdGVtcxgBIAMoCzIn",
            "LnJvbXNnLkRpc2NhcmRDaGlja2VuSXRlbVJlcS5JdGVtc0VudHJ5Eg0KBW5w",
            "Y0lkGAIgASgDEhgKA3BvcxgDIAEoCzILLnJvbXNnLlZlYzMaLAoKSXRlbXNF",
            "bnRyeRILCgNrZXkYASABKAMSDQoFdmFsdWUYAiABKAU6AjgBIlEKFkRpc2Nh",
            "cmRDaGlja2VuSXRlbVJlc3ASDgoGcmVzdWx0GAEgASgFEg0KBW5wY0lkGAMg",
            "ASgDEhgKA3BvcxgEIAEoCzILLnJvbXNnLlZlYzMiRgoUUGlja1VwQ2hpY2tl",
            "bkl0ZW1SZXESDQoFbnBjSWQYASABKAMSEAoIaXRlbUd1aWQYAiABKAMSDQoF",
            "Y291bnQYAyABKAUifgoVUGlja1VwQ2hpY2tlbkl0ZW1SZXNwEg4KBnJlc3Vs",
            "dBgBIAEoBRINCgVucGNJZBgCIAEoAxIQCghpdGVtR3VpZBgDIAEoAxINCgVj",
            "b3VudBgEIAEoBRIlCghpdGVtSW5mbxgFIAEoCzITLnJvbXNnLkl0ZW1CYXNl",
            "SW5mbyIpChdQaWNrVXBBbGxDaGlja2VuSXRlbVJlcRIOCgZucGNJZHMYASAD",
            "KAMiOgoYUGlja1VwQWxsQ2hpY2tlbkl0ZW1SZXNwEg4KBnJlc3VsdBgBIAEo",
            "BRIOCgZucGNJZHMYAiADKAMiPwoVUGlja0NoaWNrZW5JdGVtTm90aWZ5EiYK",
            "CXBpY2tJdGVtcxgBIAMoCzITLnJvbXNnLkl0ZW1CYXNlSW5mbyIlChNTZWxl",
            "Y3RSb2xlQ2FyZWVyUmVxEg4KBmNhcmVlchgBIAEoBSI2ChRTZWxlY3RSb2xl",
            "Q2FyZWVyUmVzcBIOCgZyZXN1bHQYASABKAUSDgoGY2FyZWVyGAIgASgFIj0K",
            "FVNlbGVjdFJvbGVQb3NpdGlvblJlcRIRCglwb3NpdGlvblgYASABKAUSEQoJ",
            "cG9zaXRpb25ZGAIgASgFIk4KFlNlbGVjdFJvbGVQb3NpdGlvblJlc3ASDgoG",
            "cmVzdWx0GAEgASgFEhEKCXBvc2l0aW9uWBgCIAEoBRIRCglwb3NpdGlvblkY",
            "AyABKAUirAIKGFNlbGVjdFJvbGVQb3NpdGlvbk5vdGlmeRI5CgVpbmZvcxgB",
            "IAMoCzIqLnJvbXNnLlNlbGVjdFJvbGVQb3NpdGlvbk5vdGlmeS5JbmZvc0Vu",
            "dHJ5Gm8KFlNlbGVjdFJvbGVQb3NpdGlvbkluZm8SDgoGcm9sZUlkGAEgASgD",
            "EhEKCXBvc2l0aW9uWBgCIAEoBRIRCglwb3NpdGlvblkYAyABKAUSEQoJcGxh",
            "eWVyTnVtGAQgASgFEgwKBG9wSWQYBSABKAUaZAoKSW5mb3NFbnRyeRILCgNr",
            "ZXkYASABKAMSRQoFdmFsdWUYAiABKAsyNi5yb21zZy5TZWxlY3RSb2xlUG9z",
            "aXRpb25Ob3RpZnkuU2VsZWN0Um9sZVBvc2l0aW9uSW5mbzoCOAEibwoWQ2hp",
            "Y2tlblNlbGVjdEZvbGxvd1JlcRItCgR0eXBlGAEgASgOMh8ucm9tc2cuRUNo",
            "aWNrZW5Gb2xsb3dOb3RpZnlUeXBlEg4KBnJvbGVJZBgCIAEoAxIWCg5mb2xs",
            "b3dlZFJvbGVJZBgDIAEoAyKEAgoXQ2hpY2tlblNlbGVjdEZvbGxvd1Jlc3AS",
            "RAoLZm9sbG93ZWRNYXAYASADKAsyLy5yb21zZy5DaGlja2VuU2VsZWN0Rm9s",
            "bG93UmVzcC5Gb2xsb3dlZE1hcEVudHJ5Ej4KCGludml0ZUNkGAIgAygLMiwu",
            "cm9tc2cuQ2hpY2tlblNlbGVjdEZvbGxvd1Jlc3AuSW52aXRlQ2RFbnRyeRoy",
            "ChBGb2xsb3dlZE1hcEVudHJ5EgsKA2tleRgBIAEoAxINCgV2YWx1ZRgCIAEo",
            "AzoCOAEaLwoNSW52aXRlQ2RFbnRyeRILCgNrZXkYASABKAMSDQoFdmFsdWUY",
            "AiABKAM6AjgBIjMKGUNoaWNrZW5JbnZpdGVGb2xsb3dOb3RpZnkSFgoOZm9s",
            "bG93ZWRSb2xlSWQYASABKAMiaAoPU2VsZWN0Rm9sbG93UmVxEi0KBHR5cGUY",
            "ASABKA4yHy5yb21zZy5FQ2hpY2tlbkZvbGxvd05vdGlmeVR5cGUSDgoGcm9s",
            "ZUlkGAIgASgDEhYKDmZvbGxvd2VkUm9sZUlkGAMgASgDIiIKEFNlbGVjdEZv",
            "bGxvd1Jlc3ASDgoGcmVzdWx0GAEgASgFImsKElNlbGVjdEZvbGxvd05vdGlm",
            "eRItCgR0eXBlGAEgASgOMh8ucm9tc2cuRUNoaWNrZW5Gb2xsb3dOb3RpZnlU",
            "eXBlEg4KBnJvbGVJZBgCIAEoAxIWCg5mb2xsb3dlZFJvbGVJZBgDIAEoAyIw",
            "ChtDaGlja2VuQ2hhbmdlV2F0Y2hQbGF5ZXJSZXESEQoJcGxheWVyX2lkGAEg",
            "ASgDIhsKGUNoaWNrZW5QbGF5ZXJGb3JjZURlYWRSZXEiLAoaQ2hpY2tlblBs",
            "YXllckZvcmNlRGVhZFJlc3ASDgoGcmVzdWx0GAEgASgFIqgDChNDaGlja2Vu",
            "UmVzdWx0Tm90aWZ5EjEKDnRlYW1TdGF0aXN0aWNzGAEgASgLMhkucm9tc2cu",
            "VGVhbVN0YXRpc3RpY3NJbmZvEkYKDnJvbGVTdGF0aXN0aWNzGAIgAygLMi4u",
            "cm9tc2cuQ2hpY2tlblJlc3VsdE5vdGlmeS5Sb2xlU3RhdGlzdGljc0VudHJ5",
            "EkgKD3NjZW5lU3RhdGlzdGljcxgDIAMoCzIvLnJvbXNnLkNoaWNrZW5SZXN1",
            "bHROb3RpZnkuU2NlbmVTdGF0aXN0aWNzRW50cnkSEgoKaGFzQWJvcnRlZBgE",
            "IAEoCBIXCg9iYXR0bGVTdGFydFRpbWUYBSABKAMaUAoTUm9sZVN0YXRpc3Rp",
            "Y3NFbnRyeRILCgNrZXkYASABKAMSKAoFdmFsdWUYAiABKAsyGS5yb21zZy5S",
            "b2xlU3RhdGlzdGljc0luZm86AjgBGk0KFFNjZW5lU3RhdGlzdGljc0VudHJ5",
            "EgsKA2tleRgBIAEoBRIkCgV2YWx1ZRgCIAEoCzIVLnJvbXNnLkV4dHJhVmFs",
            "dWVEYXRhOgI4ASK5AQoVUmVhZENoaWNrZW5MaWJyYXJ5UmVxEj4KBHR5cGUY",
            "ASABKA4yMC5yb21zZy5SZWFkQ2hpY2tlbkxpYnJhcnlSZXEuRUNoaWNrZW5M",
            "aWJyYXJ5VHlwZRIKCgJpZBgCIAEoBSJUChNFQ2hpY2tlbkxpYnJhcnlUeXBl",
            "Eh0KGUVDaGlja2VuTGlicmFyeVR5cGVfU2tpbGwQABIeChpFQ2hpY2tlbkxp",
            "YnJhcnlUeXBlX0NhcmVlchABIlMKFlJlYWRDaGlja2VuTGlicmFyeVJlc3AS",
            "DgoGcmVzdWx0GAEgASgFEikKA3JlcRgCIAEoCzIcLnJvbXNnLlJlYWRDaGlj",
            "a2VuTGlicmFyeVJlcSKJAwoZQ2hpY2tlblNlcnZlclBvaXNvbk5vdGlmeRIR",
            "CglzdGFydFRpbWUYASABKAMSDwoHZW5kVGltZRgCIAEoAxIRCglzdGFydFBv",
            "c1gYAyABKAESEQoJc3RhcnRQb3NZGAQgASgBEg8KB2VuZFBvc1gYBSABKAES",
            "DwoHZW5kUG9zWRgGIAEoARITCgtzdGFydFJhZGl1cxgHIAEoARIRCgllbmRS",
            "YWRpdXMYCCABKAESEQoJdG90YWxUaW1lGAkgASgDEhEKCXZlbG9jaXR5WBgK",
            "IAEoARIRCgl2ZWxvY2l0eVkYCyABKAESFgoOdmVsb2NpdHlSYWRpdXMYDCAB",
            "KAESEgoKY2VudGVyUG9zWBgNIAEoARISCgpjZW50ZXJQb3NZGA4gASgBEhQK",
            "DGNlbnRlclJhZGl1cxgPIAEoARITCgtjdXJyZW50VGltZRgQIAEoAxIQCghy",
            "b2xlUG9zWBgRIAEoARIQCghyb2xlUG9zWRgSIAEoARIQCghkaXN0YW5jZRgT",
            "IAEoASI4ChBDaGlja2VuUmVsaWZlUmVxEhEKCXBvc2l0aW9uWBgBIAEoBRIR",
            "Cglwb3NpdGlvblkYAiABKAUiIwoRQ2hpY2tlblJlbGlmZVJlc3ASDgoGcmVz",
            "dWx0GAEgASgFIlIKE0NoaWNrZW5SZWxpZmVOb3RpZnkSFQoNcmVsaWZlRW5k",
            "VGltZRgBIAEoAxIRCglwb3NpdGlvblgYAiABKAUSEQoJcG9zaXRpb25ZGAMg",
            "ASgFIisKEkNoaWNrZW5XYXRjaE5vdGlmeRIVCg1hdXRvV2F0Y2hUaW1lGAEg",
            "ASgDIjoKFUNoaWNrZW5SZWxpZmVPdGhlclJlcRISCgp0ZWFtTWF0ZUlkGAEg",
            "ASgDEg0KBW5wY0lkGAIgASgDIigKFkNoaWNrZW5SZWxpZmVPdGhlclJlc3AS",
            "DgoGcmVzdWx0GAEgASgFIiYKFENoaWNrZW5TZWxlY3RUYXNrUmVxEg4KBnRh",
            "c2tJZBgBIAEoAyJBChVDaGlja2VuU2VsZWN0VGFza1Jlc3ASKAoDcmVxGAEg",
            "ASgLMhsucm9tc2cuQ2hpY2tlblNlbGVjdFRhc2tSZXEiUQoTQ2hpY2tlbk9w",
            "ZW5QYW5lbFJlcRIqCghwYW5lbE51bRgBIAEoDjIYLnJvbXNnLkVDaGlja2Vu",
            "T3BlblBhbmVsEg4KBmlzT3BlbhgCIAEoCCI/ChRDaGlja2VuT3BlblBhbmVs",
            "UmVzcBInCgNyZXEYASABKAsyGi5yb21zZy5DaGlja2VuT3BlblBhbmVsUmVx",
            "IkAKG0NoaWNrZW5NYXRjaFBsYXllck51bU5vdGlmeRIRCglwbGF5ZXJOdW0Y",
            "ASABKAMSDgoGbWF4TnVtGAIgASgDIi0KFUNoaWNrZW5JdGVtVXBncmFkZVJl",
            "cRIUCgxpdGVtQ29uZmlnSWQYASABKAUiUwoWQ2hpY2tlbkl0ZW1VcGdyYWRl",
            "UmVzcBIOCgZyZXN1bHQYASABKAUSFAoMaXRlbUNvbmZpZ0lkGAIgASgFEhMK",
            "C25ld0l0ZW1HdWlkGAMgASgEIhoKGENoaWNrZW5JdGVtVXBncmFkZUFsbFJl",
            "cSJBChlDaGlja2VuSXRlbVVwZ3JhZGVBbGxSZXNwEg4KBnJlc3VsdBgBIAEo",
            "BRIUCgxuZXdJdGVtR3VpZHMYAiADKAQiiAEKGkNoaWNrZW5PdGhlclJldml2",
            "aW5nTm90aWZ5Eg8KB3Jldml2ZXIYASABKAMSFwoPcmV2aXZlU3RhcnRUaW1l",
            "GAIgASgDEhMKC2ludGVycnVwdGVkGAMgASgIEhMKC2JlUmV2aXZlSWRzGAQg",
            "AygDEhYKDnJldml2ZUR1cmF0aW9uGAUgASgDIhcKFUNoaWNrZW5TdGFydFJl",
            "dml2ZVJlcSIoChZDaGlja2VuU3RhcnRSZXZpdmVSZXNwEg4KBnJlc3VsdBgB",
            "IAEoBSrbAQoPQ2hpY2tlbkl0ZW1UeXBlEhgKFENoaWNrZW5JdGVtVHlwZV9O",
            "b25lEAASGAoUQ2hpY2tlbkl0ZW1UeXBlX0l0ZW0QARIZChVDaGlja2VuSXRl",
            "bVR5cGVfU2tpbGwQAhIZChVDaGlja2VuSXRlbVR5cGVfRXF1aXAQAxIeChpD",
            "aGlja2VuSXRlbVR5cGVfT2NjdXBhdGlvbhAEEiAKHENoaWNrZW5JdGVtVHlw",
            "ZV9JZGVudGl0eUNhcmQQBRIcChhDaGlja2VuSXRlbVR5cGVfQ3VycmVuY3kQ",
            "BiqLAQoYRUNoaWNrZW5Gb2xsb3dOb3RpZnlUeXBlEiMKH0VDaGlja2VuRm9s",
            "bG93Tm90aWZ5VHlwZV9DYW5jbGUQABIjCh9FQ2hpY2tlbkZvbGxvd05vdGlm",
            "eVR5cGVfSW52aXRlEAESJQohRUNoaWNrZW5Gb2xsb3dOb3RpZnlUeXBlX0Zv",
            "bGxvd2VkEAIqlgEKEUVDaGlja2VuT3BlblBhbmVsEhoKFkVDaGlja2VuT3Bl",
            "blBhbmVsX05vbmUQABIdChZFQ2hpY2tlbk9wZW5QYW5lbF9TaG9wEMiWsQIS",
            "IgobRUNoaWNrZW5PcGVuUGFuZWxfQWR2ZW50dXJlEMmWsQISIgobRUNoaWNr",
            "ZW5PcGVuUGFuZWxfQW1idWxhbmNlEMqWsQJiBnByb3RvMw=="));
      // FromGeneratedCode parses the bytes and resolves type references against the dependency
      // array, which must match the dependencies named in that data or building fails.
      // GeneratedClrTypeInfo is positional: three top-level enums first, then one entry per
      // message in declaration order. Each message entry lists its type, its parser, its property
      // names in field order, then oneof names, nested enums, extensions and nested types.
      // Messages without fields pass null for names. The nested arrays hold one null per map
      // property, for example four for ChickenDungeonInfo's Skills, Items, Equips and
      // IdentityCards. SelectRolePositionNotify adds a real nested type before its null, and
      // ReadChickenLibraryReq registers nested enum EChickenLibraryType.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Romsg.MGCommonReflection.Descriptor, global::Romsg.FieldOptionReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Romsg.ChickenItemType), typeof(global::Romsg.EChickenFollowNotifyType), typeof(global::Romsg.EChickenOpenPanel), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChickenInitData), global::Romsg.ChickenInitData.Parser, new[]{ "TeamCount", "TeamMemberCount", "PlayerToTeamId", "MatchEntry" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChickenDungeonInfo), global::Romsg.ChickenDungeonInfo.Parser, new[]{ "ChickenOpenTime", "Skills", "Items", "Equips", "IdentityCards" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, null, null, null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.NpcBuyItemReq), global::Romsg.NpcBuyItemReq.Parser, new[]{ "NpcId", "ItemId", "Count" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.NpcBuyItemResp), global::Romsg.NpcBuyItemResp.Parser, new[]{ "Result", "NpcId", "ItemId", "Count" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.InsertChickenItemReq), global::Romsg.InsertChickenItemReq.Parser, new[]{ "Type", "Index", "ItemGuid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.InsertChickenItemResp), global::Romsg.InsertChickenItemResp.Parser, new[]{ "Result", "Type", "Index", "ItemGuid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.UseChickenItemReq), global::Romsg.UseChickenItemReq.Parser, new[]{ "ItemGuid", "Count" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.UseChickenItemResp), global::Romsg.UseChickenItemResp.Parser, new[]{ "Result", "ItemGuid", "Count" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DiscardChickenItemReq), global::Romsg.DiscardChickenItemReq.Parser, new[]{ "Items", "NpcId", "Pos" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DiscardChickenItemResp), global::Romsg.DiscardChickenItemResp.Parser, new[]{ "Result", "NpcId", "Pos" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PickUpChickenItemReq), global::Romsg.PickUpChickenItemReq.Parser, new[]{ "NpcId", "ItemGuid", "Count" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PickUpChickenItemResp), global::Romsg.PickUpChickenItemResp.Parser, new[]{ "Result", "NpcId", "ItemGuid", "Count", "ItemInfo" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PickUpAllChickenItemReq), global::Romsg.PickUpAllChickenItemReq.Parser, new[]{ "NpcIds" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PickUpAllChickenItemResp), global::Romsg.PickUpAllChickenItemResp.Parser, new[]{ "Result", "NpcIds" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PickChickenItemNotify), global::Romsg.PickChickenItemNotify.Parser, new[]{ "PickItems" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SelectRoleCareerReq), global::Romsg.SelectRoleCareerReq.Parser, new[]{ "Career" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SelectRoleCareerResp), global::Romsg.SelectRoleCareerResp.Parser, new[]{ "Result", "Career" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SelectRolePositionReq), global::Romsg.SelectRolePositionReq.Parser, new[]{ "PositionX", "PositionY" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SelectRolePositionResp), global::Romsg.SelectRolePositionResp.Parser, new[]{ "Result", "PositionX", "PositionY" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SelectRolePositionNotify), global::Romsg.SelectRolePositionNotify.Parser, new[]{ "Infos" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SelectRolePositionNotify.Types.SelectRolePositionInfo), global::Romsg.SelectRolePositionNotify.Types.SelectRolePositionInfo.Parser, new[]{ "RoleId", "PositionX", "PositionY", "PlayerNum", "OpId" }, null, null, null, null),
            null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChickenSelectFollowReq), global::Romsg.ChickenSelectFollowReq.Parser, new[]{ "Type", "RoleId", "FollowedRoleId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChickenSelectFollowResp), global::Romsg.ChickenSelectFollowResp.Parser, new[]{ "FollowedMap", "InviteCd" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChickenInviteFollowNotify), global::Romsg.ChickenInviteFollowNotify.Parser, new[]{ "FollowedRoleId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SelectFollowReq), global::Romsg.SelectFollowReq.Parser, new[]{ "Type", "RoleId", "FollowedRoleId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SelectFollowResp), global::Romsg.SelectFollowResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SelectFollowNotify), global::Romsg.SelectFollowNotify.Parser, new[]{ "Type", "RoleId", "FollowedRoleId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChickenChangeWatchPlayerReq), global::Romsg.ChickenChangeWatchPlayerReq.Parser, new[]{ "PlayerId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChickenPlayerForceDeadReq), global::Romsg.ChickenPlayerForceDeadReq.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChickenPlayerForceDeadResp), global::Romsg.ChickenPlayerForceDeadResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChickenResultNotify), global::Romsg.ChickenResultNotify.Parser, new[]{ "TeamStatistics", "RoleStatistics", "SceneStatistics", "HasAborted", "BattleStartTime" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ReadChickenLibraryReq), global::Romsg.ReadChickenLibraryReq.Parser, new[]{ "Type", "Id" }, null, new[]{ typeof(global::Romsg.ReadChickenLibraryReq.Types.EChickenLibraryType) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ReadChickenLibraryResp), global::Romsg.ReadChickenLibraryResp.Parser, new[]{ "Result", "Req" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChickenServerPoisonNotify), global::Romsg.ChickenServerPoisonNotify.Parser, new[]{ "StartTime", "EndTime", "StartPosX", "StartPosY", "EndPosX", "EndPosY", "StartRadius", "EndRadius", "TotalTime", "VelocityX", "VelocityY", "VelocityRadius", "CenterPosX", "CenterPosY", "CenterRadius", "CurrentTime", "RolePosX", "RolePosY", "Distance" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChickenRelifeReq), global::Romsg.ChickenRelifeReq.Parser, new[]{ "PositionX", "PositionY" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChickenRelifeResp), global::Romsg.ChickenRelifeResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChickenRelifeNotify), global::Romsg.ChickenRelifeNotify.Parser, new[]{ "RelifeEndTime", "PositionX", "PositionY" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChickenWatchNotify), global::Romsg.ChickenWatchNotify.Parser, new[]{ "AutoWatchTime" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChickenRelifeOtherReq), global::Romsg.ChickenRelifeOtherReq.Parser, new[]{ "TeamMateId", "NpcId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChickenRelifeOtherResp), global::Romsg.ChickenRelifeOtherResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChickenSelectTaskReq), global::Romsg.ChickenSelectTaskReq.Parser, new[]{ "TaskId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChickenSelectTaskResp), global::Romsg.ChickenSelectTaskResp.Parser, new[]{ "Req" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChickenOpenPanelReq), global::Romsg.ChickenOpenPanelReq.Parser, new[]{ "PanelNum", "IsOpen" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChickenOpenPanelResp), global::Romsg.ChickenOpenPanelResp.Parser, new[]{ "Req" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChickenMatchPlayerNumNotify), global::Romsg.ChickenMatchPlayerNumNotify.Parser, new[]{ "PlayerNum", "MaxNum" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChickenItemUpgradeReq), global::Romsg.ChickenItemUpgradeReq.Parser, new[]{ "ItemConfigId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChickenItemUpgradeResp), global::Romsg.ChickenItemUpgradeResp.Parser, new[]{ "Result", "ItemConfigId", "NewItemGuid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChickenItemUpgradeAllReq), global::Romsg.ChickenItemUpgradeAllReq.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChickenItemUpgradeAllResp), global::Romsg.ChickenItemUpgradeAllResp.Parser, new[]{ "Result", "NewItemGuids" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChickenOtherRevivingNotify), global::Romsg.ChickenOtherRevivingNotify.Parser, new[]{ "Reviver", "ReviveStartTime", "Interrupted", "BeReviveIds", "ReviveDuration" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChickenStartReviveReq), global::Romsg.ChickenStartReviveReq.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChickenStartReviveResp), global::Romsg.ChickenStartReviveResp.Parser, new[]{ "Result" }, null, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
