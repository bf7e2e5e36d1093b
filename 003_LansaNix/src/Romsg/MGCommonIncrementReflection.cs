/*
 * Exposes a Google.Protobuf file descriptor, held in a private static field, through a read-only
 * static property on a static partial class.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  /// <summary>Holder for reflection information generated from proto_src/mg_common_increment.proto</summary>
  public static partial class MGCommonIncrementReflection {

    #region Descriptor
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The getter returns the stored reference itself, so every caller shares the same descriptor
    /// object.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    #endregion
  }
}

#endregion Designer generated code
