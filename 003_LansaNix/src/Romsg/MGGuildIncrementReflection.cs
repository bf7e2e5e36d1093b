/*
 * Exposes a protobuf reflection FileDescriptor through a read-only static property backed by a
 * private static field.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  /// <summary>Holder for reflection information generated from MGGuildIncrement.proto</summary>
  public static partial class MGGuildIncrementReflection {

    #region Descriptor
    private static pbr::FileDescriptor descriptor;
    /// <summary>
    /// The getter hands back the stored field directly, with no lazy creation, so every caller gets
    /// the same reference.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    #endregion
  }
}

#endregion Designer generated code
