#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  /// <summary>Holder for reflection information generated from MGDefine.proto</summary>
  public static partial class MGDefineReflection {
    #region Descriptor
    /// <summary>
    /// Descriptor returns this field as is, with no lazy building.
    /// </summary>
    private static pbr::FileDescriptor descriptor;
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    #endregion
    #region Generated CLR type holders
    #endregion
  }
}

#endregion Designer generated code
