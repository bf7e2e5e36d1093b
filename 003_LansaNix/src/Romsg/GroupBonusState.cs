/*
 * Names four numeric states, 0 to 3, keeping the schema's upper-case spelling for JSON; Gnone,
 * zero, is the default value.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pbr = global::Google.Protobuf.Reflection;
namespace Romsg {

  #region Enums
  public enum GroupBonusState {
    [pbr::OriginalName("GNONE")] Gnone = 0,
    [pbr::OriginalName("RUNNING")] Running = 1,
    [pbr::OriginalName("FINISHED")] Finished = 2,
    [pbr::OriginalName("RECIEVED")] Recieved = 3,
  }

  #endregion
}

#endregion Designer generated code
