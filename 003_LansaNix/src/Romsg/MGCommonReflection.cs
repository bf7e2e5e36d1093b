/*
 * Builds the protobuf file descriptor for Romsg/comm.proto once, in a static constructor, from
 * embedded serialized bytes. It links that descriptor to the one from CMD1Reflection and maps the
 * MG message type to its parser and four property names. Callers read the result through
 * Descriptor.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace Romsg {

  /// <summary>Holder for reflection information generated from Romsg/comm.proto</summary>
  public static partial class MGCommonReflection {
    #region Descriptor

    /// <summary>
    /// Assigned only in the static constructor, and read through Descriptor.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>File descriptor for Romsg/comm.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }

    /// <summary>
    /// C# runs this before any static member is first used, so Descriptor is already filled when
    /// first read.
    /// </summary>
    static MGCommonReflection() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChNSb21zZy9jb21tLnByb3RvIusBCgJNRxINCgVEdW1teRgBIAEoDRJDCgdT",
            "ZXJ2aWNlGAIgASgOMjIuUm9tc2cuTUcuU2VydmljZS5NRy5zYXZldHlwZS5J",
            "TkZPUk1BVElPTi5JTkZPUk1BVElPThI5Cghwcm90b3R5cGUYAyADKA4yJy5S",
            "b21zZy5NRy5zYXZldHlwZS5JTkZPUk1BVElPTi5JTkZPUk1BVElPThI9CgpN",
            "R19DTUQxX0RBVBgEIAEoCzIpLlJvbXNnLk1HLkNNRDEuQ01EMV9EQVQuQ01E",
            "MV9EQVQuREFUQS5EQVRBQiEKD2NvbS5tZy5wcm90b2NvbEIMTUdDb21tb25Q",
            "cm90b2IGcHJvdG8z"));
      // Reading CMD1Reflection.Descriptor here starts its static initialization first, which lets
      // this descriptor resolve types it imports.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Romsg.CMD1Reflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MG), global::Romsg.MG.Parser, new[]{ "Dummy", "Service", "Prototype", "MGCMD1DAT" }, null, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion
