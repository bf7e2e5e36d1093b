using pbr = global::Google.Protobuf.Reflection;

namespace Romsg {

  /// <summary>
  /// 发布阶段的按钮功能展示
  /// </summary>
  public enum FunctionStageReward {
    /// <summary>
    /// 无
    /// </summary>
    [pbr::OriginalNameAttribute("FunctionStageReward_None")] None = 0,
    /// <summary>
    /// ，强能力与活动
    /// </summary>
    [pbr::OriginalNameAttribute("FunctionStageReward_BeStrongerPower")] BeStrongerPower = 1,
    /// <summary>
    /// ，更好玩的玩法
    /// </summary>
    [pbr::OriginalNameAttribute("FunctionStageReward_Activity")] Activity = 2,
    /// <summary>
    /// ，时尚穿搭
    /// </summary>
    [pbr::OriginalNameAttribute("FunctionStageReward_Fashion")] Fashion = 3,
    /// <summary>
    /// ，图鉴
    /// </summary>
    [pbr::OriginalNameAttribute("FunctionStageReward_Library")] Library = 4,
    /// <summary>
    /// ，宠物许愿
    /// </summary>
    [pbr::OriginalNameAttribute("FunctionStageReward_PetGacha")] PetGacha = 5,
    /// <summary>
    /// 吃鸡排行
    /// </summary>
    [pbr::OriginalNameAttribute("FunctionStageReward_ChickenRank")] ChickenRank = 6,
    /// <summary>
    /// Like every other value in these enums, this number is the wire value. The
    /// OriginalNameAttribute string must keep matching the schema name for reflection and JSON to
    /// resolve it.
    /// </summary>
    [pbr::OriginalNameAttribute("FunctionStageReward_DailyActivity")] DailyActivity = 7,
    /// <summary>
    /// Treasure is 8, the highest real category shown, so it sits directly below Max.
    /// </summary>
    [pbr::OriginalNameAttribute("FunctionStageReward_Treasure")] Treasure = 8,
    /// <summary>
    /// Max is 9, one above Treasure (8). A category added to this enum would need Max raised so
    /// that Max stays above every real category.
    /// </summary>
    [pbr::OriginalNameAttribute("FunctionStageReward_Max")] Max = 9,
  }

}
