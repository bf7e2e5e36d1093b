/*
 * Builds the protobuf file descriptor for FieldOption.proto once from embedded serialized bytes
 * and exposes it through Descriptor. It links to the library's descriptor.proto descriptor and
 * registers no enums, extensions or message types of its own.
 */
using System.Diagnostics.CodeAnalysis;
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;
#pragma warning disable CS0612 // Type or member is obsolete
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
#pragma warning disable CS8981 // The type name only contains lower-cased ascii characters
namespace Romsg {

  /// <summary>Holder for reflection information generated from FieldOption.proto</summary>
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification="generated code")]
  public static class FieldOptionReflection {
    #region Descriptor
    /// <summary>File descriptor for FieldOption.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned only in the static constructor, which the runtime runs before Descriptor is first
    /// read.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    static FieldOptionReflection() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChFGaWVsZE9wdGlvbi5wcm90bxIFcm9tc2caIGdvb2dsZS9wcm90b2J1Zi9k",
            "ZXDctmhttP8dZtOkz6EiNzXdcs70kdP="));
      // Reading DescriptorReflection.Descriptor here forces that dependency to be built first, so
      // this file can link to it.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { pbr::DescriptorReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, null));
    }
    #endregion

  }
}

#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
#pragma warning restore CS0612 // Type or member is obsolete
#pragma warning restore CS8981 // The type name only contains lower-cased ascii characters
