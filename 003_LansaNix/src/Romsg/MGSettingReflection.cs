#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace Romsg {

/// <summary>
/// A static holder with no instances and no state other than the descriptor field. Declaring it
/// static keeps construction inside the type initializer, so the descriptor is built exactly once
/// per application domain, however many threads or callers first touch the class. The only public
/// member is Descriptor, so other code reaches the settings schema through that property.
/// </summary>
public static class MGSettingReflection {

  #region Descriptor
  /// <summary>
  /// Returns the field filled in by the static constructor and does no work of its own. The runtime
  /// finishes the type initializer before this getter can run, so callers see the built descriptor
  /// rather than null. If decoding or building threw during initialization, every access here
  /// throws TypeInitializationException instead, and later accesses keep failing the same way.
  /// </summary>
  public static pbr::FileDescriptor Descriptor { get { return descriptor; } }
  /// <summary>
  /// Backing store for Descriptor. Only the static constructor assigns it, and it is never changed
  /// afterwards. It therefore holds one shared, read-only view of the schema for the life of the
  /// process.
  /// </summary>
  private static pbr::FileDescriptor descriptor;

  /// <summary>
  /// Runs two steps in a fixed order, decode then build, because FromGeneratedCode needs the
  /// complete byte array before it can parse anything. Reading FieldOptionReflection.Descriptor
  /// inside the build call runs that class's own initializer first if it has not run yet. That is
  /// what places the dependency's descriptor in the array. Any exception thrown here is wrapped in
  /// TypeInitializationException and leaves this class unusable.
  /// </summary>
  static MGSettingReflection() {
    // string.Concat joins the chunks in the order written, and Convert.FromBase64String turns the
    // joined text into raw bytes. The chunks split one encoded stream, so only the joined text
    // must be valid base64, not each piece. Reordering, dropping or editing a chunk shifts or
    // corrupts the decoded bytes. That makes either decoding or the descriptor parse in the next
    // step throw.
    byte[] descriptorData = global::System.Convert.FromBase64String(
        string.Concat(
          "ChBNR19TZXR0aW5nLnByb3RvEgVyb21zZxoRRmllbGRPcHRpb24ucHJvdG8i",
          "IQoQQ29tbW9uSW50U2V0dGluZxINCgV2YWx1ZRgBIAEoBSIkChNDb21tb25T",
          "dHJpbmdTZXR0aW5nEg0KBXZhbHVlGAEgASgJIj0KD0dhbWVNb2RlU2V0dGlu",
          "ZxIQCghnYW1lTW9kZRgBIAEoBRIYChBwY1BsYXRmb3JtUmVjb3JkGAIgASgI",
          "InwKEVNldHRpbmdBdXRvQmF0dGxlEhIKCmlzRnVsbFZpZXcYASABKAgSFwoP",
          "YXV0b0F0dGFja1JhbmdlGAIgASgFEhAKCGlzSW5zaXR1GAMgASgIEhIKCmlz",
          "QWxsRW5lbXkYBCABKAgSFAoMaXNBdXRvQmF0dGxlGAUgASgIIvcIChFTZXR0",
          "aW5nQmFzZUJhdHRsZRIdChVlRml4U2tpbGxDaGFzZVR5cGVfUEMYASABKAUS",
          "HgoWZURyYWdTa2lsbENoYXNlVHlwZV9QQxgCIAEoBRInCh9lRHJhZ1NraWxs",
          "RGVmYXVsdFJlbGVhc2VUeXBlX1BDGAMgASgFEh0KFWVDaGFzZURpc3RhbmNl",
          "VHlwZV9QQxgEIAEoBRIbChNmVXNlclNldERpc3RhbmNlX1BDGAUgASgFEigK",
          "IGVUYWJTZWxlY3RUYXJnZXRDb25kaXRpb25UeXBlX1BDGAYgASgFEh8KF2VU",
          "YWJTZWxlY3RUYXJnZXRUeXBlX1BDGAcgASgFEhwKFGVMb2NrU2tpbGxTZWxl",
          "Y3RUeXBlGAggASgFEiMKG2JIaWRlU2tpbGxSYW5nZUluZGljYXRvcl9QQxgJ",
          "IAEoCBIaChJlU2tpbGxXb3JkUmFuZ2VfUEMYCiABKAUSHAoUZVNraWxsV29y",
          "ZERlbnNpdHlfUEMYCyABKAUSFQoNaVNob3dNb2RlbE51bRgMIAEoBRIVCg1j",
          "aGFzZURpc3RhbmNlGA0gASgFEiMKCWNoYXNlVHlwZRgOIAEoDjIQLnJvbXNn",
          "LkNoYXNlVHlwZRIhChlpc0hpZGVTa2lsbFJhbmdlSW5kaWNhdG9yGA8gASgI",
          "EjYKEnNlbGVjdFRhcmdldE1ldGhvZBgQIAEoDjIaLnJvbXNnLlNlbGVjdFRh",
          "cmdldFRyYWdlZHkSNQoSc2VsZWN0VGFyZ2V0V2VpZ2h0GBEgASgOMhkucm9t",
          "c2cuU2VsZWN0VGFyZ2V0V2VpZ2h0EiwKCGxvY2tUeXBlGBIgASgOMhoucm9t",
          "c2cuTG9ja1NraWxsU2VsZWN0VHlwZRIVCg1mYXN0U2tpbGxDYXN0GBMgASgF",
          "EhkKEWNsaWNrTm9ybWFsQXR0YWNrGBQgASgFEiEKGWVGaXhTa2lsbENoYXNl",
          "VHlwZV9Nb2JpbGUYFSABKAUSIgoaZURyYWdTa2lsbENoYXNlVHlwZV9Nb2Jp",
          "bGUYFiABKAUSKwojZURyYWdTa2lsbERlZmF1bHRSZWxlYXNlVHlwZV9Nb2Jp",
          "bGUYFyABKAUSIQoZZUNoYXNlRGlzdGFuY2VUeXBlX01vYmlsZRgYIAEoBRIf",
          "ChdmVXNlclNldERpc3RhbmNlX01vYmlsZRgZIAEoBRIsCiRlVGFiU2VsZWN0",
          "VGFyZ2V0Q29uZGl0aW9uVHlwZV9Nb2JpbGUYGiABKAUSIwobZVRhYlNlbGVj",
          "dFRhcmdldFR5cGVfTW9iaWxlGBsgASgFEicKH2JIaWRlU2tpbGxSYW5nZUlu",
          "ZGljYXRvcl9Nb2JpbGUYHCABKAgSHgoWZVNraWxsV29yZFJhbmdlX01vYmls",
          "ZRgdIAEoBRIgChhlU2tpbGxXb3JkRGVuc2l0eV9Nb2JpbGUYHiABKAUSFQoN",
          "ZUZhc3RTa2lsbF9QQxgfIAEoBRIkChxlU2VsZWN0VGFyZ2V0Tm9ybWFsQXR0",
          "YWNrX1BDGCAgASgFIqQBChVTZXR0aW5nUHJvZmVzc2lvbkluZm8SUAoScGxh",
          "blRvUHJvZmVzc2lvbklkGAEgAygLMjQucm9tc2cuU2V0dGluZ1Byb2Zlc3Np",
          "b25JbmZvLlBsYW5Ub1Byb2Zlc3Npb25JZEVudHJ5GjkKF1BsYW5Ub1Byb2Zl",
          "c3Npb25JZEVudHJ5EgsKA2tleRgBIAEoBRINCgV2YWx1ZRgCIAEoBToCOAEi",
          "kgEKElNldHRpbmdMaWJyYXJ5SW5mbxJFCg5pc05ld1RvVGhlbWVJZBgBIAMo",
          "CzItLnJvbXNnLlNldHRpbmdMaWJyYXJ5SW5mby5Jc05ld1RvVGhlbWVJZEVu",
          "dHJ5GjUKE0lzTmV3VG9UaGVtZUlkRW50cnkSCwoDa2V5GAEgASgFEg0KBXZh",
          "bHVlGAIgASgIOgI4ASJfCg5TYXZlU2V0dGluZ1JlcRIgCgR0eXBlGAEgAygO",
          "MhIucm9tc2cuU2V0dGluZ1R5cGUSKwoNZGJTZXR0aW5nSW5mbxgCIAEoCzIU",
          "LnJvbXNnLkRCU2V0dGluZ0luZm8iIQoPU2F2ZVNldHRpbmdSZXNwEg4KBnJl",
          "c3VsdBgBIAEoBSIpCgxTZXR0aW5nR3VpbGQSGQoRZGlzYWJsZVNob3dNeU5l",
          "d3MYASABKAgiWAoVU2V0dGluZ1Nob3dEZXRhaWxJbmZvEjEKDnNob3dEZXRh",
          "aWxJbmZvGAEgASgOMhkucm9tc2cuU2hvd0RldGFpbEluZm9UeXBlEgwKBGlu",
          "aXQYAiABKAgiuQEKFVNldHRpbmdQdWJsaWNDaGF0SW5mbxIYChBmb3JiaWRk",
          "ZW5IZWFwUG9wGAEgAygJEhMKC3Nob3dCYXJyYWdlGAIgAygJEhsKE2F1dG9Q",
          "bGF5Vm9pY2VCdXR0b24YAyADKAkSHQoVb25seVdpZmlBdXRvUGxheVZvaWNl",
          "GAQgAygJEh0KFW1haW5VaVNob3dDaGFubmVsVHlwZRgFIAMoCRIWCg5pc1No",
          "b3dUaW1lVGV4dBgGIAEoCCJKCh5TZXR0aW5nV2luZG93Q2hhdFRhYk1hbmFn",
          "ZUluZm8SKAoMY2hhdFRhYkluZm9zGAEgAygLMhIucm9tc2cuQ2hhdFRhYklu",
          "Zm8ikAEKC0NoYXRUYWJJbmZvEg8KB3RhYk5hbWUYASABKAkSFAoMY2hhbm5l",
          "bEluZGV4GAIgAygFEgwKBHBvc1gYAyABKAUSDAoEcG9zWRgEIAEoBRIRCglj",
          "YW5EZWxldGUYBSABKAgSDQoFaXNPdXQYBiABKAgSHAoUbGFzdENsZWFyQ29u",
          "dGVudFRpbWUYByABKAMiawoSU2V0dGluZ1dpbGRBRktJbmZvEh0KFWRpc0Fi",
          "bGVDb25zdW1lQUZLVGltZRgBIAEoCBIQCghhdXRvQmFjaxgCIAEoCBIQCgh0",
          "aW1lQmFjaxgDIAEoCBISCgphdXRvQ2FuY2VsGAQgASgIIjoKCUd1aWRlRGF0",
          "YRIXCg9maW5pc2hlZEd1aWRlSUQYASABKAUSFAoMZmluaXNoZWRUaW1lGAIg",
          "ASgDIloKEUd1aWRlRmluaXNoZWREYXRhEhcKD2ZpbmlzaGVkR3VpZGVJRBgB",
          "IAMoBRIWCg50cmlnZ2VyR3VpZGVJRBgCIAMoBRIUCgxmaW5pc2hlZFRpbWUY",
          "AyADKAMiOAoTRXF1aXBNYWtlRmlsdGVyRGF0YRINCgVpUmFuaxgBIAEoBRIS",
          "CgppRXF1aXBUeXBlGAIgASgFIp0BChJTZXR0aW5nV2luZG93c0luZm8SPwoL",
          "d2luZG93c0luZm8YASADKAsyKi5yb21zZy5TZXR0aW5nV2luZG93c0luZm8u",
          "V2luZG93c0luZm9FbnRyeRpGChBXaW5kb3dzSW5mb0VudHJ5EgsKA2tleRgB",
          "IAEoCRIhCgV2YWx1ZRgCIAEoCzISLnJvbXNnLldpbmRvd3NJbmZvOgI4ASJC",
          "Cg1BdXRvU2tpbGxJbmZvEhUKDWF1dG9Ta2lsbExpc3QYASADKAUSGgoSYXV0",
          "b1NraWxsQXNzZXRMaXN0GAIgAygFInkKC1dpbmRvd3NJbmZvEg4KBmlzT3Bl",
          "bhgBIAEoCBINCgVsYXllchgCIAEoBRIMCgRwb3NYGAMgASgFEgwKBHBvc1kY",
          "BCABKAUSDQoFc2l6ZVgYBSABKAUSDQoFc2l6ZVkYBiABKAUSEQoJaXNNaW5T",
          "aXplGAcgASgIIiwKElNraWxsTG9ja1N0YXRlSW5mbxIWCg5Ta2lsbExvY2tT",
          "dGF0ZRgBIAEoBSLEAQoMS2V5Qm9hcmRJbmZvEhQKDEtleUJvYXJkTW9kZRgB",
          "IAEoBRIbChNPdmVycmlkZUJpbmRpbmdKc29uGAIgASgJEhQKDE1vdmVtZW50",
          "Q3RybBgDIAEoBRIaChJFbmFibGVLZXlib2FyZE1vdmUYBCABKAgSFwoPRW5h",
          "YmxlTW91c2VNb3ZlGAUgASgIEhEKCVNlbGVjdEJ0bhgGIAEoBRIPCgdNb3Zl",
          "QnRuGAcgASgFEhIKCkNhbWVyYU1vZGUYCCABKAUiMwoKTGF5b3V0SW5mbxIU",
          "CgxvdmVycmlkZUpzb24YASABKAkSDwoHaXNPcGVuZBgCIAEoCCI0Cg9DYW52",
          "YXNTY2FsZUluZm8SDAoEYXV0bxgBIAEoCBITCgtjYW52YXNTY2FsZRgCIAEo",
          "BSJxCgxOZXdPcGVyYXRpb24SMQoHcmVjb3JkcxgBIAMoCzIgLnJvbXNnLk5l",
          "d09wZXJhdGlvbi5SZWNvcmRzRW50cnkaLgoMUmVjb3Jkc0VudHJ5EgsKA2tl",
          "eRgBIAEoBRINCgV2YWx1ZRgCIAEoBToCOAEifAoQTWFwVGFyZ2V0U2V0dGlu",
          "ZxI3CghzZXR0aW5ncxgHIAMoCzIlLnJvbXNnLk1hcFRhcmdldFNldHRpbmcu",
          "U2V0dGluZ3NFbnRyeRovCg1TZXR0aW5nc0VudHJ5EgsKA2tleRgBIAEoDRIN",
          "CgV2YWx1ZRgCIAEoDToCOAEivAMKDURCU2V0dGluZ0luZm8SHgoVcm8zRGVm",
          "aW5lX1N5bmNWZXJzaW9uGI5OIAEoAxItChBndWlsZFNldHRpbmdJbmZvGAMg",
          "ASgLMhMucm9tc2cuU2V0dGluZ0d1aWxkEjQKDnNob3dEZXRhaWxJbmZvGAQg",
          "ASgLMhwucm9tc2cuU2V0dGluZ1Nob3dEZXRhaWxJbmZvEi4KC3dpbGRBRktJ",
          "bmZvGAUgASgLMhkucm9tc2cuU2V0dGluZ1dpbGRBRktJbmZvEj4KDWNsaWVu",
          "dFNldHRpbmcYBiADKAsyJy5yb21zZy5EQlNldHRpbmdJbmZvLkNsaWVudFNl",
          "dHRpbmdFbnRyeRI+Cg1jb21tb25TZXR0aW5nGAcgAygLMicucm9tc2cuREJT",
          "ZXR0aW5nSW5mby5Db21tb25TZXR0aW5nRW50cnkaNAoSQ2xpZW50U2V0dGlu",
          "Z0VudHJ5EgsKA2tleRgBIAEoBRINCgV2YWx1ZRgCIAEoDDoCOAEaNAoSQ29t",
          "bW9uU2V0dGluZ0VudHJ5EgsKA2tleRgBIAEoBRINCgV2YWx1ZRgCIAEoAzoC",
          "OAFKBAgBEAJKBAgCEAMiugMKD1Nob3dTZXR0aW5nSW5mbxIVCg1pTmFtZUJv",
          "YXJkUG9zGAEgASgFEhgKEGlOYW1lU2hvd1R5cGVfUEMYAiABKAUSFgoOaUhw",
          "U2hvd1R5cGVfUEMYAyABKAUSHAoUaUp1bXBXb3JkU2hvd1R5cGVfUEMYBCAB",
          "KAUSFgoOaVNlbGZOYW1lQ29sb3IYBSABKAUSFgoOaVRlYW1OYW1lQ29sb3IY",
          "BiABKAUSFgoOaUNhbXBOYW1lQ29sb3IYByABKAUSFwoPaUVuZW15TmFtZUNv",
          "bG9yGAggASgFEhQKDGlTZWxmSHBDb2xvchgJIAEoBRIUCgxpVGVhbUhwQ29s",
          "b3IYCiABKAUSFAoMaUNhbXBIcENvbG9yGAsgASgFEhUKDWlFbmVteUhwQ29s",
          "b3IYDCABKAUSHAoUaU5hbWVTaG93VHlwZV9Nb2JpbGUYDSABKAUSGgoSaUhw",
          "U2hvd1R5cGVfTW9iaWxlGA4gASgFEiAKGGlKdW1wV29yZFNob3dUeXBlX01v",
          "YmlsZRgPIAEoBRIUCgxpQ3Vyc29yU2NhbGUYECABKAUSFAoMaUN1cnNvclN0",
          "eWxlGBEgASgFIn0KDEN1dFNjZW5lSW5mbxI5CgtjdXRTY2VuZU1hcBgBIAMo",
          "CzIkLnJvbXNnLkN1dFNjZW5lSW5mby5DdXRTY2VuZU1hcEVudHJ5GjIKEEN1",
          "dFNjZW5lTWFwRW50cnkSCwoDa2V5GAEgASgFEg0KBXZhbHVlGAIgASgIOgI4",
          "ASr/BAoLU2V0dGluZ1R5cGUSGgoWU2V0dGluZ1R5cGVfQXV0b0JhdHRsZRAA",
          "EhoKFlNldHRpbmdUeXBlX0Jhc2VCYXR0bGUQARIcChhTZXR0aW5nVHlwZV9H",
          "dWlsZFNldHRpbmcQAhIeChpTZXR0aW5nVHlwZV9TaG93RGV0YWlsSW5mbxAD",
          "Eh4KGlNldHRpbmdUeXBlX1B1YmxpY0NoYXRJbmZvEAQSFwoTU2V0dGluZ1R5",
          "cGVfV2lsZEFGSxAFEhkKFVNldHRpbmdUeXBlX0d1aWRlRGF0YRAGEiMKH1Nl",
          "dHRpbmdUeXBlX0VxdWlwTWFrZUZpbHRlckRhdGEQBxIaChZTZXR0aW5nVHlw",
          "ZV9Qcm9mZXNzaW9uEAgSHAoYU2V0dGluZ1R5cGVfTmV3T3BlcmF0aW9uEAkS",
          "GAoUU2V0dGluZ1R5cGVfR2FtZU1vZGUQChIXChNTZXR0aW5nVHlwZV9MaWJy",
          "YXJ5EAsSGAoUU2V0dGluZ1R5cGVfUENXaW5kb3cQDBIaChZTZXR0aW5nVHlw",
          "ZV9BdXRvQXR0YWNrEA0SHgoaU2V0dGluZ1R5cGVfU2tpbGxMb2NrU3RhdGUQ",
          "DhIYChRTZXR0aW5nVHlwZV9LZXlCb2FyZBAPEhkKFVNldHRpbmdUeXBlX01h",
          "cFRhcmdldBAQEhsKF1NldHRpbmdUeXBlX1Nob3dTZXR0aW5nEBESGAoUU2V0",
          "dGluZ1R5cGVfQ3V0U2NlbmUQEhIWChJTZXR0aW5nVHlwZV9MYXlvdXQQExIb",
          "ChdTZXR0aW5nVHlwZV9DYW52YXNTY2FsZRAUEh0KGVNldHRpbmdUeXBlX1dp",
          "bmRvd0NoYXRUYWIQFSpgCg1GYXN0U2tpbGxDYXN0EhgKFEZhc3RTa2lsbENh",
          "c3RfTm9ybWFsEAASFgoSRmFzdFNraWxsQ2FzdF9GYXN0EAESHQoZRmFzdFNr",
          "aWxsQ2FzdF9JbnRlbGxpZ2VudBACKkwKEUNsaWNrTm9ybWFsQXR0YWNrEhoK",
          "FkNsaWNrTm9ybWFsQXR0YWNrX09wZW4QABIbChdDbGlja05vcm1hbEF0dGFj",
          "a19DbG9zZRABKnEKCUNoYXNlVHlwZRIcChhDaGFzZVR5cGVfU2tpbGxMb2Nr",
          "UmFuZ2UQABIeChpDaGFzZVR5cGVfVXNlclNldExvY2tSYW5nZRABEiYKIkNo",
          "YXNlVHlwZV9Ta2lsbEFuZFVzZXJTZXRMb2NrUmFuZ2UQAipWChNTZWxlY3RU",
          "YXJnZXRUcmFnZWR5EhsKF1NlbGVjdFRhcmdldFRyYWdlZHlfQWxsEAASIgoe",
          "U2VsZWN0VGFyZ2V0VHJhZ2VkeV9IaWdoRG91YmxlEAEqkQEKElNlbGVjdFRh",
          "cmdldFdlaWdodBIZChVTZWxlY3RUYXJnZXRXZWlnaHRfSFAQABIfChtTZWxl",
          "Y3RUYXJnZXRXZWlnaHRfRGlzdGFuY2UQARIeChpTZWxlY3RUYXJnZXRXZWln",
          "aHRfQXV0b0RQUxACEh8KG1NlbGVjdFRhcmdldFdlaWdodF9BdXRvSGVhbBAD",
          "KlcKE0xvY2tTa2lsbFNlbGVjdFR5cGUSIgoeTG9ja1NraWxsU2VsZWN0VHlw",
          "ZV9Mb2NrVGFyZ2V0EAASHAoYTG9ja1NraWxsU2VsZWN0VHlwZV9GcmVlEAEq",
          "UwoSU2hvd0RldGFpbEluZm9UeXBlEh0KGVNob3dEZXRhaWxJbmZvVHlwZV9O",
          "b1Nob3cQABIeChpTaG93RGV0YWlsSW5mb1R5cGVfU2hvd0FsbBABKlEKEUNv",
          "bW1vblNldHRpbmdTaXplEhoKFkNvbW1vblNldHRpbmdTaXplX05vbmUQABIg",
          "ChtDb21tb25TZXR0aW5nU2l6ZV9TdHJpbmdMZW4QgH0qLwoRRUNsaWVudFNl",
          "dHRpbmdOdW0SGgoWRUNsaWVudFNldHRpbmdOdW1fTm9uZRAAKsICChFFQ29t",
          "bW9uU2V0dGluZ051bRIaChZFQ29tbW9uU2V0dGluZ051bV9Ob25lEAASJwoj",
          "RUNvbW1vblNldHRpbmdOdW1fRGlzYWJsZVNob3dNeU5ld3MQZBIrCidFQ29t",
          "bW9uU2V0dGluZ051bV9EaXNBYmxlQ29uc3VtZUFGS1RpbWUQeBIeChpFQ29t",
          "bW9uU2V0dGluZ051bV9BdXRvQmFjaxB5Eh4KGkVDb21tb25TZXR0aW5nTnVt",
          "X1RpbWVCYWNrEHoSIAocRUNvbW1vblNldHRpbmdOdW1fQXV0b0NhbmNlbBB7",
          "EioKJUVDb21tb25TZXR0aW5nTnVtX0ZpcnN0RXF1aXBDcmFmdERvbmUQjAES",
          "LQooRUNvbW1vblNldHRpbmdOdW1fRmlyc3RFcXVpcElkZW50aWZ5RG9uZRCN",
          "AWIGcHJvdG8z"));
    // The dependency array must match the serialized descriptor's imports in both count and order,
    // or FromGeneratedCode throws. The outer GeneratedClrTypeInfo lists the top-level enums first,
    // passes null for file-level extensions, then lists one entry per top-level message, all in
    // schema declaration order. Each message entry gives its CLR type, its static Parser and its
    // property names in field order; for example, SettingBaseBattle's 32 names pair one to one
    // with its fields. The three nulls mean no oneofs, nested enums or extensions. A nested array
    // of nulls, one per map property, covers DBSettingInfo's ClientSetting and CommonSetting,
    // because map entry types have no CLR class.
    descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
        new pbr::FileDescriptor[] { FieldOptionReflection.Descriptor, },
        new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Romsg.SettingType), typeof(global::Romsg.FastSkillCast), typeof(global::Romsg.ClickNormalAttack), typeof(global::Romsg.ChaseType), typeof(global::Romsg.SelectTargetTragedy), typeof(global::Romsg.SelectTargetWeight), typeof(global::Romsg.LockSkillSelectType), typeof(global::Romsg.ShowDetailInfoType), typeof(global::Romsg.CommonSettingSize), typeof(global::Romsg.EClientSettingNum), typeof(global::Romsg.ECommonSettingNum), }, null, new pbr::GeneratedClrTypeInfo[] {
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CommonIntSetting), global::Romsg.CommonIntSetting.Parser, new[]{ "Value" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CommonStringSetting), global::Romsg.CommonStringSetting.Parser, new[]{ "Value" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GameModeSetting), global::Romsg.GameModeSetting.Parser, new[]{ "GameMode", "PcPlatformRecord" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SettingAutoBattle), global::Romsg.SettingAutoBattle.Parser, new[]{ "IsFullView", "AutoAttackRange", "IsInsitu", "IsAllEnemy", "IsAutoBattle" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SettingBaseBattle), global::Romsg.SettingBaseBattle.Parser, new[]{ "EFixSkillChaseTypePC", "EDragSkillChaseTypePC", "EDragSkillDefaultReleaseTypePC", "EChaseDistanceTypePC", "FUserSetDistancePC", "ETabSelectTargetConditionTypePC", "ETabSelectTargetTypePC", "ELockSkillSelectType", "BHideSkillRangeIndicatorPC", "ESkillWordRangePC", "ESkillWordDensityPC", "IShowModelNum", "ChaseDistance", "ChaseType", "IsHideSkillRangeIndicator", "SelectTargetMethod", "SelectTargetWeight", "LockType", "FastSkillCast", "ClickNormalAttack", "EFixSkillChaseTypeMobile", "EDragSkillChaseTypeMobile", "EDragSkillDefaultReleaseTypeMobile", "EChaseDistanceTypeMobile", "FUserSetDistanceMobile", "ETabSelectTargetConditionTypeMobile", "ETabSelectTargetTypeMobile", "BHideSkillRangeIndicatorMobile", "ESkillWordRangeMobile", "ESkillWordDensityMobile", "EFastSkillPC", "ESelectTargetNormalAttackPC" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SettingProfessionInfo), global::Romsg.SettingProfessionInfo.Parser, new[]{ "PlanToProfessionId" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SettingLibraryInfo), global::Romsg.SettingLibraryInfo.Parser, new[]{ "IsNewToThemeId" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SaveSettingReq), global::Romsg.SaveSettingReq.Parser, new[]{ "Type", "DbSettingInfo" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SaveSettingResp), global::Romsg.SaveSettingResp.Parser, new[]{ "Result" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SettingGuild), global::Romsg.SettingGuild.Parser, new[]{ "DisableShowMyNews" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SettingShowDetailInfo), global::Romsg.SettingShowDetailInfo.Parser, new[]{ "ShowDetailInfo", "Init" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SettingPublicChatInfo), global::Romsg.SettingPublicChatInfo.Parser, new[]{ "ForbiddenHeapPop", "ShowBarrage", "AutoPlayVoiceButton", "OnlyWifiAutoPlayVoice", "MainUiShowChannelType", "IsShowTimeText" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SettingWindowChatTabManageInfo), global::Romsg.SettingWindowChatTabManageInfo.Parser, new[]{ "ChatTabInfos" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChatTabInfo), global::Romsg.ChatTabInfo.Parser, new[]{ "TabName", "ChannelIndex", "PosX", "PosY", "CanDelete", "IsOut", "LastClearContentTime" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SettingWildAFKInfo), global::Romsg.SettingWildAFKInfo.Parser, new[]{ "DisAbleConsumeAFKTime", "AutoBack", "TimeBack", "AutoCancel" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuideData), global::Romsg.GuideData.Parser, new[]{ "FinishedGuideID", "FinishedTime" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuideFinishedData), global::Romsg.GuideFinishedData.Parser, new[]{ "FinishedGuideID", "TriggerGuideID", "FinishedTime" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.EquipMakeFilterData), global::Romsg.EquipMakeFilterData.Parser, new[]{ "IRank", "IEquipType" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SettingWindowsInfo), global::Romsg.SettingWindowsInfo.Parser, new[]{ "WindowsInfo" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AutoSkillInfo), global::Romsg.AutoSkillInfo.Parser, new[]{ "AutoSkillList", "AutoSkillAssetList" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.WindowsInfo), global::Romsg.WindowsInfo.Parser, new[]{ "IsOpen", "Layer", "PosX", "PosY", "SizeX", "SizeY", "IsMinSize" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SkillLockStateInfo), global::Romsg.SkillLockStateInfo.Parser, new[]{ "SkillLockState" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.KeyBoardInfo), global::Romsg.KeyBoardInfo.Parser, new[]{ "KeyBoardMode", "OverrideBindingJson", "MovementCtrl", "EnableKeyboardMove", "EnableMouseMove", "SelectBtn", "MoveBtn", "CameraMode" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.LayoutInfo), global::Romsg.LayoutInfo.Parser, new[]{ "OverrideJson", "IsOpend" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CanvasScaleInfo), global::Romsg.CanvasScaleInfo.Parser, new[]{ "Auto", "CanvasScale" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.NewOperation), global::Romsg.NewOperation.Parser, new[]{ "Records" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MapTargetSetting), global::Romsg.MapTargetSetting.Parser, new[]{ "Settings" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBSettingInfo), global::Romsg.DBSettingInfo.Parser, new[]{ "Ro3DefineSyncVersion", "GuildSettingInfo", "ShowDetailInfo", "WildAFKInfo", "ClientSetting", "CommonSetting" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, null, }),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ShowSettingInfo), global::Romsg.ShowSettingInfo.Parser, new[]{ "INameBoardPos", "INameShowTypePC", "IHpShowTypePC", "IJumpWordShowTypePC", "ISelfNameColor", "ITeamNameColor", "ICampNameColor", "IEnemyNameColor", "ISelfHpColor", "ITeamHpColor", "ICampHpColor", "IEnemyHpColor", "INameShowTypeMobile", "IHpShowTypeMobile", "IJumpWordShowTypeMobile", "ICursorScale", "ICursorStyle" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CutSceneInfo), global::Romsg.CutSceneInfo.Parser, new[]{ "CutSceneMap" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, })
        }));
  }
  #endregion

}

}
#endregion Designer generated code
