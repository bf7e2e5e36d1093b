/*
 * Exposes a protobuf file descriptor for the Romsg namespace through a static read-only property
 * backed by a private field.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
#region Messages
#endregion

#endregion Designer generated code

namespace Romsg {
  #region Messages
  #endregion

  /// <summary>Container for reflection information.</summary>
  public static partial class MGDBReflection {

    #region Descriptor
    /// <summary>File descriptor.</summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns the stored field as is, with no building or null check.
      get { return descriptor; }
    }
    /// <summary>
    /// Private, so outside code can only read it through Descriptor.
    /// </summary>
    private static pbr::FileDescriptor descriptor;
    #endregion
  }
}
