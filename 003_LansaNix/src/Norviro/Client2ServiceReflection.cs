/*
 * Builds the protobuf file descriptor for the Norviro messages once, the first time the class is
 * touched, and hands it out through the Descriptor property. The static constructor decodes the
 * embedded base64 text into descriptor bytes. It passes those bytes, with no dependencies, to
 * FileDescriptor.FromGeneratedCode together with a table that binds each descriptor entry to a C#
 * type. That table lists 14 enum types and 45 message types, each message with its static Parser
 * and the names of its C# properties. Reflection-based code such as JSON formatting and dynamic
 * field access relies on the result.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norviro {

  /// <summary>Holder for reflection information generated from client2service.proto</summary>
  public static class Client2ServiceReflection {

    #region Descriptor
    /// <summary>File descriptor for client2service.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Needs no null check or lazy set-up. Reading any static member of the class first runs the
      // static constructor, so by the time this getter runs the field has been assigned, or the
      // type initializer has already thrown.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned only in the static constructor. If that constructor throws, for example on
    /// malformed base64 or on descriptor bytes that do not match the type table, the CLR marks the
    /// type as failed. Every later access to Descriptor then throws TypeInitializationException
    /// instead of returning null.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The CLR runs this constructor once per application domain, before the first static member
    /// access, and blocks other threads until it finishes. All callers therefore see the same
    /// descriptor instance. Because the class declares an explicit static constructor,
    /// initialization happens on first use rather than at an earlier, runtime-chosen time.
    /// </summary>
    static Client2ServiceReflection() {
      // string.Concat joins the fragments into one base64 string before decoding, so the places
      // where the text is split carry no meaning. Only the concatenated whole must be valid
      // base64, or Convert.FromBase64String throws FormatException. The decoded bytes are a
      // serialized descriptor in protobuf binary form, parsed by FromGeneratedCode below. Changing
      // any single character changes those bytes, and they must stay consistent with the type
      // table that follows.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChRjbGllbnQyc2VydmljZS5wcm90bxIFZXptc2ciOAoKRVNEb2N1bWVudBIO",
            "CgZyZWdpb24YASABKAkSDQoFdmFsdWUYAiABKAkSCwoDa2V5GAMgASgJImIK",
            "EERvY1NlYXJjaFJlcXVlc3QSDgoGcmVnaW9uGAEgASgJEgwKBHdvcmQYAiAB",
            "KAkSIQoEbW9kZRgDIAEoDjITLmV6bXNnLkVTU2VhcmNoTW9kZRINCgVsaW1p",
            "dBgEIAEoBSJZChFEb2NTZWFyY2hSZXNwb25zZRIhCgVlcnJvchgBIAEoDjIS",
            "LmV6bXNnLkVTRXJyb3JDb2RlEiEKBnJlc3VsdBgCIAMoCzIRLmV6bXNnLkVT",
            "RG9jdW1lbnQijwMKD1BsYXllckJhc2ljRGF0YRIKCgJJRBgBIAEoBBIMCgRu",
            "YW1lGAIgASgJEg0KBWxldmVsGAMgASgFEg4KBm9ubGluZRgEIAEoCBIOCgZh",
            "cmVhSWQYBSABKAkSEwoLZXZlbnRMaWZlSWQYBiABKAkSDwoHdXNlcl9pZBgH",
            "IAEoCRIRCgl1c2VyX25hbWUYCCABKAkSEQoJc2VydmVyX2lkGAkgASgDEhMK",
            "C3NlcnZlcl9uYW1lGAogASgJEhEKCWRldmljZV9pZBgLIAEoCRIXCg91c2Vy",
            "X3ZhbHVlX2pzb24YDCABKAkSFwoPcm9sZV92YWx1ZV9qc29uGA0gASgJEhYK",
            "DnNka192YWx1ZV9qc29uGA4gASgJEjQKB2V4dERhdGEYZCADKAsyIy5lem1z",
            "Zy5QbGF5ZXJCYXNpY0RhdGEuRXh0RGF0YUVudHJ5Eg8KBnJlZ2lvbhjIASAB",
            "KAkaLgoMRXh0RGF0YUVudHJ5EgsKA2tleRgBIAEoCRINCgV2YWx1ZRgCIAEo",
            "DDoCOAEicAodR2xvYmFsQ2FjaGVRdWVyeVBsYXllclJlcXVlc3QSDgoGSURM",
            "aXN0GAEgAygEEhMKC2V4dERhdGFLZXlzGAIgAygJEioKCnJlZ2lvbkZsYWcY",
            "AyABKA4yFi5lem1zZy5RdWVyeVJlZ2lvbkZsYWcieAoeR2xvYmFsQ2FjaGVR",
            "dWVyeVBsYXllclJlc3BvbnNlEiYKBWVycm9yGAEgASgOMhcuZXptc2cuR2xv",
            "YmFsQ2FjaGVFcnJvchIuCg5wbGF5ZXJEYXRhTGlzdBgCIAMoCzIWLmV6bXNn",
            "LlBsYXllckJhc2ljRGF0YSJCChxMZWFkZXJCb2FyZFF1ZXJ5Qm9hcmRSZXF1",
            "ZXN0EhEKCXN0YXJ0UmFuaxgBIAEoBRIPCgdlbmRSYW5rGAIgASgFInEKHExl",
            "YWRlckJvYXJkUXVlcnlTY29yZVJlcXVlc3QSEQoJc3RhcnRSYW5rGAEgASgF",
            "Eg8KB2VuZFJhbmsYAiABKAUSDgoGdXNlcklEGAMgASgEEg4KBmJlZm9yZRgE",
            "IAEoDRINCgVhZnRlchgFIAEoDSJGCg9Ub3BORXh0VXNlckluZm8SDgoGdXNl",
            "cklEGAEgASgEEhEKCXNjb3JlTGlzdBgCIAMoAxIQCghnYW1lRGF0YRgHIAEo",
            "DCJyCiJMZWFkZXJCb2FyZFF1ZXJ5Qm9hcmRDbGllbnRSZXF1ZXN0EhEKCWJv",
            "YXJkTmFtZRgBIAEoCRI5CgxxdWVyeVJlcXVlc3QYAiABKAsyIy5lem1zZy5M",
            "ZWFkZXJCb2FyZFF1ZXJ5Qm9hcmRSZXF1ZXN0InIKIkxlYWRlckJvYXJkUXVl",
            "cnlTY29yZUNsaWVudFJlcXVlc3QSEQoJYm9hcmROYW1lGAEgASgJEjkKDHF1",
            "ZXJ5UmVxdWVzdBgCIAEoCzIjLmV6bXNnLkxlYWRlckJvYXJkUXVlcnlTY29y",
            "ZVJlcXVlc3QiRgoMVXNlclJhbmtJbmZvEgwKBHJhbmsYASABKAUSKAoIdXNl",
            "ckluZm8YAiABKAsyFi5lem1zZy5Ub3BORXh0VXNlckluZm8ibwodTGVhZGVy",
            "Qm9hcmRRdWVyeUJvYXJkUmVzcG9uc2USJgoFZXJyb3IYASABKA4yFy5lem1z",
            "Zy5MZWFkZXJCb2FyZEVycm9yEiYKCXJhbmtVc2VycxgCIAMoCzITLmV6bXNn",
            "LlVzZXJSYW5rSW5mbyKZAQodTGVhZGVyQm9hcmRRdWVyeVNjb3JlUmVzcG9u",
            "c2USJgoFZXJyb3IYASABKA4yFy5lem1zZy5MZWFkZXJCb2FyZEVycm9yEiYK",
            "CXJhbmtVc2VycxgCIAMoCzITLmV6bXNnLlVzZXJSYW5rSW5mbxIoCgthcm91",
            "bmRVc2VycxgDIAMoCzITLmV6bXNnLlVzZXJSYW5rSW5mbyI3ChdNYWlsR2V0",
            "TWFpbENvdW50UmVxdWVzdBIcChRtYWlsX2N1c3RvbV9jYXRlZ29yeRgBIAEo",
            "DSKkAQoWTWFpbEdldE1haWxMaXN0UmVxdWVzdBIcChRtYWlsX2N1c3RvbV9j",
            "YXRlZ29yeRgCIAEoDRIUCgxzdGFydF9zZXFfaWQYAyABKAQSEgoKbWFpbF9s",
            "aW1pdBgEIAEoDRIQCghtYWlsX3VpZBgFIAMoBBIZChFuZWVkX21haWxfY29u",
            "dGVudBgGIAEoCBIVCg1pc19kZXNjZW5kaW5nGAcgASgIIl4KGU1haWxHZXRT",
            "ZXFJZEJ5UmFua1JlcXVlc3QSDAoEcmFuaxgCIAEoBRIcChRtYWlsX2N1c3Rv",
            "bV9jYXRlZ29yeRgDIAEoDRIVCg1pc19kZXNjZW5kaW5nGAQgASgIIqwBCgpN",
            "YWlsSGVhZGVyEhEKCXNlbmRfdHlwZRgBIAEoDRIRCglzZW5kX3RpbWUYAiAB",
            "KAQSEwoLZXhwaXJlX3RpbWUYAyABKAQSEAoIbXV0ZXhfaWQYBCABKAkSHAoU",
            "bXV0ZXhfaWRfZXhwaXJlX3RpbWUYBSABKAQSHAoUbWFpbF9jdXN0b21fY2F0",
            "ZWdvcnkYBiABKA0SFQoNY3VzdG9tX2hlYWRlchgHIAEoDCIvChtQbGF5ZXJN",
            "YWlsRGVsZXRlTWFpbFJlcXVlc3QSEAoIbWFpbF91aWQYASADKAQiLQoZUGxh",
            "eWVyTWFpbFJlYWRNYWlsUmVxdWVzdBIQCghtYWlsX3VpZBgBIAMoBCIiCiBQ",
            "bGF5ZXJNYWlsVW5yZWFkTWFpbENsaWVudE5vdGlmeSJOChhNYWlsR2V0TWFp",
            "bENvdW50UmVzcG9uc2USIwoFZXJyb3IYASABKA4yFC5lem1zZy5NYWlsRXJy",
            "b3JDb2RlEg0KBWNvdW50GAIgASgNIlEKGk1haWxHZXRTZXFJZEJ5UmFua1Jl",
            "c3BvbnNlEiMKBWVycm9yGAEgASgOMhQuZXptc2cuTWFpbEVycm9yQ29kZRIO",
            "CgZzZXFfaWQYAiABKAQiuwEKCE1haWxJbmZvEhAKCG1haWxfdWlkGAEgASgE",
            "EhgKEG1haWxfcmVjdl9zZXFfaWQYAiABKAQSJgoLbWFpbF9oZWFkZXIYAyAB",
            "KAsyES5lem1zZy5NYWlsSGVhZGVyEhMKC3JlYWRfc3RhdHVzGAQgASgNEhgK",
            "EHByb2Nlc3NlZF9zdGF0dXMYBSABKA0SFgoOaXNfY29tbWl0X3NlbmQYBiAB",
            "KAgSFAoMbWFpbF9jb250ZW50GAcgASgMIkMKHFBsYXllck1haWxEZWxldGVN",
            "YWlsUmVzcG9uc2USIwoFZXJyb3IYASABKA4yFC5lem1zZy5NYWlsRXJyb3JD",
            "b2RlIkEKGlBsYXllck1haWxSZWFkTWFpbFJlc3BvbnNlEiMKBWVycm9yGAEg",
            "ASgOMhQuZXptc2cuTWFpbEVycm9yQ29kZSJMChdNYWlsR2V0TWFpbExpc3RS",
            "ZXNwb25zZRINCgVlcnJvchgBIAEoDRIiCgltYWlsX2luZm8YAiADKAsyDy5l",
            "em1zZy5NYWlsSW5mbyIuChBOYW1lQ2hlY2tSZXF1ZXN0EgwKBHR5cGUYASAB",
            "KAkSDAoEbmFtZRgCIAEoCSJCChZHcm91cE5hbWVDaGVja1Jlc3BvbnNlEigK",
            "BWVycm9yGAEgASgOMhkuZXptc2cuTmFtZUNoZWNrRXJyb3JDb2RlIjwKC0lu",
            "dFByb3BlcnR5EgsKA2tleRgBIAEoCRINCgV2YWx1ZRgCIAEoEhIRCgl2YWx1",
            "ZUxpc3QYAyADKBIiKAoVUGFydHlHZXRDbGllbnRSZXF1ZXN0Eg8KB3BhcnR5",
            "SUQYASABKAQiNAoPUGFydHlHcm91cENvdW50EhIKCnRhcmdldFR5cGUYASAB",
            "KAMSDQoFY291bnQYAiABKAUiWgoRUGFydHlJbnRDb25kaXRpb24SCwoDa2V5",
            "GAEgASgJEhAKCG1pblZhbHVlGAIgASgSEhAKCG1heFZhbHVlGAMgASgSEhQK",
            "DGxpc3RIYXNWYWx1ZRgEIAMoEiIyCgtQYXJ0eU1lbWJlchILCgNVSUQYASAB",
            "KAQSFgoOZ2FtZU1lbWJlckRhdGEYAyABKAwiQAobUGFydHlRdWVyeUdyb3Vw",
            "Q291bnRSZXF1ZXN0Eg4KBnJlZ2lvbhgBIAEoCRIRCglwYXJ0eVR5cGUYAiAB",
            "KA0iQAoSUGFydHlTb3J0Q29uZGl0aW9uEgsKA2tleRgBIAEoCRINCgVpc0FT",
            "QxgCIAEoCBIOCgZpc1dpbGQYAyABKAgiagoRUGFydHlTdHJDb25kaXRpb24S",
            "CwoDa2V5GAEgASgJEg0KBXZhbHVlGAIgASgJEhMKC3JlZ2V4cFZhbHVlGAMg",
            "ASgJEhQKDGxpc3RIYXNWYWx1ZRgEIAMoCRIOCgZpc1dpbGQYBSABKAgiPwoO",
            "U3RyaW5nUHJvcGVydHkSCwoDa2V5GAEgASgJEg0KBXZhbHVlGAIgASgJEhEK",
            "CXZhbHVlTGlzdBgDIAMoCSKcAQoFUGFydHkSCgoCSUQYASABKAQSEQoJcGFy",
            "dHlUeXBlGAIgASgNEg4KBnJlZ2lvbhgDIAEoCRImCgptZW1iZXJMaXN0GAQg",
            "AygLMhIuZXptc2cuUGFydHlNZW1iZXISEAoIZ2FtZURhdGEYBSABKAwSEgoK",
            "dGFyZ2V0VHlwZRgGIAEoAxIWCg5pc01lbWJlclVuaXF1ZRgHIAEoCCK7AQoR",
            "UGFydHlMb2JieVNldHRpbmcSEQoJaXNJbkxvYmJ5GAEgASgIEisKD2ludFBy",
            "b3BlcnR5TGlzdBgCIAMoCzISLmV6bXNnLkludFByb3BlcnR5Ei4KD3N0clBy",
            "b3BlcnR5TGlzdBgDIAMoCzIVLmV6bXNnLlN0cmluZ1Byb3BlcnR5EjYKF3dp",
            "bGRjYXJkU3RyUHJvcGVydHlMaXN0GAQgAygLMhUuZXptc2cuU3RyaW5nUHJv",
            "cGVydHkibAocUGFydHlRdWVyeUdyb3VwQ291bnRSZXNwb25zZRIgCgVlcnJv",
            "chgBIAEoDjIRLmV6bXNnLlBhcnR5RXJyb3ISKgoKZ3JvdXBDb3VudBgCIAMo",
            "CzIWLmV6bXNnLlBhcnR5R3JvdXBDb3VudCLsAQoYUGFydHlRdWVyeVN1bW1h",
            "cnlSZXF1ZXN0EhEKCXBhcnR5VHlwZRgBIAEoDRIuCgxzdHJDb25kaXRpb24Y",
            "AiADKAsyGC5lem1zZy5QYXJ0eVN0ckNvbmRpdGlvbhIuCgxpbnRDb25kaXRp",
            "b24YAyADKAsyGC5lem1zZy5QYXJ0eUludENvbmRpdGlvbhIrCghzb3J0TGlz",
            "dBgEIAMoCzIZLmV6bXNnLlBhcnR5U29ydENvbmRpdGlvbhINCgVzdGFydBgF",
            "IAEoBRIMCgRzaXplGAYgASgFEhMKC2RpcmVjdFF1ZXJ5GAcgASgIIlEKEFBh",
            "cnR5R2V0UmVzcG9uc2USIAoFZXJyb3IYASABKA4yES5lem1zZy5QYXJ0eUVy",
            "cm9yEhsKBXBhcnR5GAIgASgLMgwuZXptc2cuUGFydHkiVwoMUGFydHlTdW1t",
            "YXJ5Ei4KDGxvYmJ5U2V0dGluZxgBIAEoCzIYLmV6bXNnLlBhcnR5TG9iYnlT",
            "ZXR0aW5nEhcKD2dhbWVTdW1tYXJ5RGF0YRgCIAEoDCJnChlQYXJ0eVF1ZXJ5",
            "U3VtbWFyeVJlc3BvbnNlEiAKBWVycm9yGAEgASgOMhEuZXptc2cuUGFydHlF",
            "cnJvchIoCgtzdW1tYXJ5TGlzdBgCIAMoCzITLmV6bXNnLlBhcnR5U3VtbWFy",
            "eSotCgtFU0Vycm9yQ29kZRINCglFc1N1Y2Nlc3MQABIPCghFc0ZhaWxlZBC1",
            "tvwKKicKDEVTU2VhcmNoTW9kZRIMCghXaWxkY2FyZBAAEgkKBU1hdGNoEAEq",
            "SAoSRVNQcm94eUNsaWVudE1zZ0lEEhoKFkVTUHJveHlDbGllbnRNc2dJRE5v",
            "bmUQABIWCg9Eb2NTZWFyY2hDbGllbnQQmu2HCSpiChBHbG9iYWxDYWNoZUVy",
            "cm9yEhEKDUdsb2JhbENhY2hlT0sQABIfChhHbG9iYWxDYWNoZUludGVybmFs",
            "RXJyb3IQtcjwDBIaChNHbG9iYWxDYWNoZU5vdEZvdW5kEJnJ8AwqXAoPUXVl",
            "cnlSZWdpb25GbGFnEhcKE1F1ZXJ5UmVnaW9uRmxhZ05vbmUQABIXChNRdWVy",
            "eVJlZ2lvbkZsYWdXaXRoEAESFwoTUXVlcnlSZWdpb25GbGFnT25seRACKm4K",
            "HEdsb2JhbENhY2hlUGxheWVyQ2xpZW50TXNnSUQSJAogR2xvYmFsQ2FjaGVQ",
            "bGF5ZXJDbGllbnRNc2dJZE5vbmUQABIoCiFHbG9iYWxDYWNoZVBsYXllckNs",
            "aWVudE1zZ0lkUXVlcnkQ4/yHCSqcAQoQTGVhZGVyQm9hcmRFcnJvchIRCg1M",
            "ZWFkZXJCb2FyZE9LEAASHwoYTGVhZGVyQm9hcmRJbnRlcm5hbEVycm9yEPWo",
            "xQkSGgoTTGVhZGVyQm9hcmROb3RGb3VuZBDZqcUJEhsKFExlYWRlckJvYXJk",
            "RHVwbGljYXRlEL2qxQkSGwoUTGVhZGVyQm9hcmRVc2VyRXJyb3IQoavFCSqI",
            "AQoWTGVhZGVyQm9hcmRDbGllbnRNc2dJRBIcChhMZWFkZXJCb2FyZENsaWVu",
            "dE1zZ05vbmUQABInCiBMZWFkZXJCb2FyZENsaWVudE1zZ0lkUXVlcnlTY29y",
            "ZRDc/IcJEicKIExlYWRlckJvYXJkQ2xpZW50TXNnSWRRdWVyeUJvYXJkEJSU",
            "iAkqgwIKDU1haWxFcnJvckNvZGUSCwoHU3VjY2VzcxAAEg0KBkZhaWxlZBCk",
            "sp8FEhMKDE1haWxOb3RFeGlzdBCIs58FEhQKDU1haWxJc0RlbGV0ZWQQ7LOf",
            "BRIWCg9NYWlsQWxyZWFkeVNlbmQQ0LSfBRISCgtNYWlsRXhwaXJlZBC0tZ8F",
            "EhcKEEludmFsaWRPcGVyYXRpb24QmLafBRIcChVEZWxldGVCZWZvcmVQcm9j",
            "ZXNzZWQQ/LafBRIWCg9Db25mbGljdE11dGV4SUQQ4LefBRIcChVDb3B5U3Jj",
            "RW50aXR5Tm90Rm91bmQQxLifBRISCgtNYWlsQm94RnVsbBCouZ8FKrECChVQ",
            "bGF5ZXJNYWlsQ2xpZW50TXNnSWQSHQoZUGxheWVyTWFpbENsaWVudE1zZ0lk",
            "Tm9uZRAAEicKIFBsYXllck1haWxDbGllbnRNc2dJZEdldE1haWxMaXN0EIi1",
            "4gQSKAohUGxheWVyTWFpbENsaWVudE1zZ0lkR2V0TWFpbENvdW50EPC84gQS",
            "KgojUGxheWVyTWFpbENsaWVudE1zZ0lkR2V0U2VxSWRCeVJhbmsQ2MTiBBIk",
            "Ch1QbGF5ZXJNYWlsQ2xpZW50TXNnSWRSZWFkTWFpbBDAzOIEEiYKH1BsYXll",
            "ck1haWxDbGllbnRNc2dJZERlbGV0ZU1haWwQqNTiBBIsCiVQbGF5ZXJNYWls",
            "Q2xpZW50TXNnSWROb3RpZnlVbnJlYWRNYWlsEJDc4gQqPgoSTmFtZUNoZWNr",
            "RXJyb3JDb2RlEgYKAk9LEAASFAoNSW50ZXJuYWxFcnJvchC1494PEgoKA0R1",
            "cBCZ5N4PKkcKD05hbWVDbGllbnRNc2dJRBIXChNOYW1lQ2xpZW50TXNnSWRO",
            "b25lEAASGwoUTmFtZUNsaWVudE1zZ0lkQ2hlY2sQyd2HCSq0AQoKUGFydHlF",
            "cnJvchILCgdQYXJ0eU9LEAASGQoSUGFydHlJbnRlcm5hbEVycm9yELWSlAcS",
            "FAoNUGFydHlBbHJlYWRJbhCZk5QHEhQKDVBhcnR5Tm90Rm91bmQQ/ZOUBxIa",
            "ChNQYXJ0eU1lbWJlck5vdEZvdW5kEOGUlAcSGQoSUGFydHlNZW1iZXJJbk90",
            "aGVyEMWVlAcSGwoUUGFydHlVcGRhdGVOb3RDaGFuZ2UQqZaUByqOAQoQUGFy",
            "dHlDbGllbnRNc2dJRBIWChJQYXJ0eUNsaWVudE1zZ05vbmUQABIaChNQYXJ0",
            "eUNsaWVudE1zZ0lkR2V0EIfthwkSIwocUGFydHlDbGllbnRNc2dJZFF1ZXJ5",
            "U3VtbWFyeRD3m4gJEiEKGlBhcnR5Q2xpZW50TXNnSWRHcm91cENvdW50EN+j",
            "iAliBnByb3RvMw=="));
      // The empty FileDescriptor array declares that this descriptor imports no other files. The
      // first GeneratedClrTypeInfo array binds top-level enums by position, and the null after it
      // means there are no extensions. Each message entry then gives its type, its Parser and its
      // property names in field order. For example, DocSearchRequest lists Region, Word, Mode and
      // Limit, so its four fields get reflection accessors resolved by those names. A name that
      // matches no C# property fails during initialization. The null name list for
      // PlayerMailUnreadMailClientNotify marks a message with no fields. The single null nested
      // slot for PlayerBasicData is a nested descriptor with no C# class of its own, the form
      // protobuf uses for a map field's entry type, which fits its ExtData property.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Norviro.ESErrorCode), typeof(global::Norviro.ESSearchMode), typeof(global::Norviro.ESProxyClientMsgID), typeof(global::Norviro.GlobalCacheError), typeof(global::Norviro.QueryRegionFlag), typeof(global::Norviro.GlobalCachePlayerClientMsgID), typeof(global::Norviro.LeaderBoardError), typeof(global::Norviro.LeaderBoardClientMsgID), typeof(global::Norviro.MailErrorCode), typeof(global::Norviro.PlayerMailClientMsgId), typeof(global::Norviro.NameCheckErrorCode), typeof(global::Norviro.NameClientMsgID), typeof(global::Norviro.PartyError), typeof(global::Norviro.PartyClientMsgID), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Norviro.ESDocument), global::Norviro.ESDocument.Parser, new[]{ "Region", "Value", "Key" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norviro.DocSearchRequest), global::Norviro.DocSearchRequest.Parser, new[]{ "Region", "Word", "Mode", "Limit" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norviro.DocSearchResponse), global::Norviro.DocSearchResponse.Parser, new[]{ "Error", "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norviro.PlayerBasicData), global::Norviro.PlayerBasicData.Parser, new[]{ "ID", "Name", "Level", "Online", "AreaId", "EventLifeId", "UserId", "UserName", "ServerId", "ServerName", "DeviceId", "UserValueJson", "RoleValueJson", "SdkValueJson", "ExtData", "Region" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norviro.GlobalCacheQueryPlayerRequest), global::Norviro.GlobalCacheQueryPlayerRequest.Parser, new[]{ "IDList", "ExtDataKeys", "RegionFlag" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norviro.GlobalCacheQueryPlayerResponse), global::Norviro.GlobalCacheQueryPlayerResponse.Parser, new[]{ "Error", "PlayerDataList" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norviro.LeaderBoardQueryBoardRequest), global::Norviro.LeaderBoardQueryBoardRequest.Parser, new[]{ "StartRank", "EndRank" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norviro.LeaderBoardQueryScoreRequest), global::Norviro.LeaderBoardQueryScoreRequest.Parser, new[]{ "StartRank", "EndRank", "UserID", "Before", "After" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norviro.TopNExtUserInfo), global::Norviro.TopNExtUserInfo.Parser, new[]{ "UserID", "ScoreList", "GameData" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norviro.LeaderBoardQueryBoardClientRequest), global::Norviro.LeaderBoardQueryBoardClientRequest.Parser, new[]{ "BoardName", "QueryRequest" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norviro.LeaderBoardQueryScoreClientRequest), global::Norviro.LeaderBoardQueryScoreClientRequest.Parser, new[]{ "BoardName", "QueryRequest" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norviro.UserRankInfo), global::Norviro.UserRankInfo.Parser, new[]{ "Rank", "UserInfo" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norviro.LeaderBoardQueryBoardResponse), global::Norviro.LeaderBoardQueryBoardResponse.Parser, new[]{ "Error", "RankUsers" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norviro.LeaderBoardQueryScoreResponse), global::Norviro.LeaderBoardQueryScoreResponse.Parser, new[]{ "Error", "RankUsers", "AroundUsers" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norviro.MailGetMailCountRequest), global::Norviro.MailGetMailCountRequest.Parser, new[]{ "MailCustomCategory" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norviro.MailGetMailListRequest), global::Norviro.MailGetMailListRequest.Parser, new[]{ "MailCustomCategory", "StartSeqId", "MailLimit", "MailUid", "NeedMailContent", "IsDescending" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norviro.MailGetSeqIdByRankRequest), global::Norviro.MailGetSeqIdByRankRequest.Parser, new[]{ "Rank", "MailCustomCategory", "IsDescending" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norviro.MailHeader), global::Norviro.MailHeader.Parser, new[]{ "SendType", "SendTime", "ExpireTime", "MutexId", "MutexIdExpireTime", "MailCustomCategory", "CustomHeader" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norviro.PlayerMailDeleteMailRequest), global::Norviro.PlayerMailDeleteMailRequest.Parser, new[]{ "MailUid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norviro.PlayerMailReadMailRequest), global::Norviro.PlayerMailReadMailRequest.Parser, new[]{ "MailUid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norviro.PlayerMailUnreadMailClientNotify), global::Norviro.PlayerMailUnreadMailClientNotify.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norviro.MailGetMailCountResponse), global::Norviro.MailGetMailCountResponse.Parser, new[]{ "Error", "Count" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norviro.MailGetSeqIdByRankResponse), global::Norviro.MailGetSeqIdByRankResponse.Parser, new[]{ "Error", "SeqId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norviro.MailInfo), global::Norviro.MailInfo.Parser, new[]{ "MailUid", "MailRecvSeqId", "MailHeader", "ReadStatus", "ProcessedStatus", "IsCommitSend", "MailContent" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norviro.PlayerMailDeleteMailResponse), global::Norviro.PlayerMailDeleteMailResponse.Parser, new[]{ "Error" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norviro.PlayerMailReadMailResponse), global::Norviro.PlayerMailReadMailResponse.Parser, new[]{ "Error" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norviro.MailGetMailListResponse), global::Norviro.MailGetMailListResponse.Parser, new[]{ "Error", "MailInfo" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norviro.NameCheckRequest), global::Norviro.NameCheckRequest.Parser, new[]{ "Type", "Name" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norviro.GroupNameCheckResponse), global::Norviro.GroupNameCheckResponse.Parser, new[]{ "Error" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norviro.IntProperty), global::Norviro.IntProperty.Parser, new[]{ "Key", "Value", "ValueList" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norviro.PartyGetClientRequest), global::Norviro.PartyGetClientRequest.Parser, new[]{ "PartyID" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norviro.PartyGroupCount), global::Norviro.PartyGroupCount.Parser, new[]{ "TargetType", "Count" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norviro.PartyIntCondition), global::Norviro.PartyIntCondition.Parser, new[]{ "Key", "MinValue", "MaxValue", "ListHasValue" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norviro.PartyMember), global::Norviro.PartyMember.Parser, new[]{ "UID", "GameMemberData" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norviro.PartyQueryGroupCountRequest), global::Norviro.PartyQueryGroupCountRequest.Parser, new[]{ "Region", "PartyType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norviro.PartySortCondition), global::Norviro.PartySortCondition.Parser, new[]{ "Key", "IsASC", "IsWild" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norviro.PartyStrCondition), global::Norviro.PartyStrCondition.Parser, new[]{ "Key", "Value", "RegexpValue", "ListHasValue", "IsWild" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norviro.StringProperty), global::Norviro.StringProperty.Parser, new[]{ "Key", "Value", "ValueList" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norviro.Party), global::Norviro.Party.Parser, new[]{ "ID", "PartyType", "Region", "MemberList", "GameData", "TargetType", "IsMemberUnique" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norviro.PartyLobbySetting), global::Norviro.PartyLobbySetting.Parser, new[]{ "IsInLobby", "IntPropertyList", "StrPropertyList", "WildcardStrPropertyList" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norviro.PartyQueryGroupCountResponse), global::Norviro.PartyQueryGroupCountResponse.Parser, new[]{ "Error", "GroupCount" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norviro.PartyQuerySummaryRequest), global::Norviro.PartyQuerySummaryRequest.Parser, new[]{ "PartyType", "StrCondition", "IntCondition", "SortList", "Start", "Size", "DirectQuery" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norviro.PartyGetResponse), global::Norviro.PartyGetResponse.Parser, new[]{ "Error", "Party" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norviro.PartySummary), global::Norviro.PartySummary.Parser, new[]{ "LobbySetting", "GameSummaryData" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norviro.PartyQuerySummaryResponse), global::Norviro.PartyQuerySummaryResponse.Parser, new[]{ "Error", "SummaryList" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
