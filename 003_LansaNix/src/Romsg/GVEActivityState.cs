using pbr = global::Google.Protobuf.Reflection;

namespace Romsg {

  /// <summary>
  /// GVE的状态
  /// </summary>
  public enum GVEActivityState {
    /// <summary>
    /// 无
    /// </summary>
    [pbr::OriginalNameAttribute("GVEActivityState_None")] None = 0,
    /// <summary>
    /// 未设置难度
    /// </summary>
    [pbr::OriginalNameAttribute("GVEActivityState_NotSetLevel")] NotSetLevel = 1,
    /// <summary>
    /// 副本开启中
    /// </summary>
    [pbr::OriginalNameAttribute("GVEActivityState_OpenDungeon")] OpenDungeon = 2,
    /// <summary>
    /// 通关
    /// </summary>
    [pbr::OriginalNameAttribute("GVEActivityState_PassDungeon")] PassDungeon = 3,
  }

}
