/*
 * Throttled polling reads the game's Lua global table and turns the Wwise master mute and volume
 * into a 0–1 voice scale. It forces that scale to zero when the minimize-mute setting is on and
 * the window is minimized, then stores it in VoiceAudio.OutputScale. If the Lua manager or its
 * global table is missing, the call returns early and the previous scale stays.
 */
using System;
using System.Runtime.InteropServices;
using HappyEngine.Base;
using LuaTable = Obf_R.Obf_ff;
using LuaFunction = Obf_R.Obf_Ef;
using UnityEngine;

namespace LansaNix.ClientHooks;

// Apply the master volume and the Minimize-Mute option to voice output.
// Read at most once every PollMs.
internal static class VoiceSettings {
  private const long PollMs = 500;
  private const string MasterRtpc = "RPTC_Volume_Master";

  /// <summary>
  /// Starting at -PollMs lets a first call at nowMs 0 pass the throttle, since 0 - (-500) = 500 is
  /// not below 500.
  /// </summary>
  private static long _lastPoll = -PollMs;
  /// <summary>
  /// Holds the last nonzero active window, so minimization can still be checked when
  /// GetActiveWindow returns zero.
  /// </summary>
  private static IntPtr _window;
  private static string? _lastProblem;

  [DllImport("user32.dll")]
  private static extern IntPtr GetActiveWindow();

  [DllImport("user32.dll")]
  private static extern bool IsIconic(IntPtr window);

  public static void Poll(long nowMs) {
    if (nowMs - _lastPoll < PollMs) return;
    _lastPoll = nowMs;
    try {
      var global = SingletonMonoBehaviour<LA_LuaManager>.Instance?.Obf_jD()?.Obf_PTA();
      if (global == null) return;
      var scale = Master(global);
      if (MinimizeMuteOn(global) && Minimized()) scale = 0f;
      VoiceAudio.OutputScale = scale;
    } catch (Exception error) {
      // Logged once per distinct problem so a broken accessor is visible.
      var problem = $"{error.GetType().Name}: {error.Message}";
      if (problem != _lastProblem)
        Debug.LogWarning("[LansaNix.Voice] sound settings: " + problem);
      _lastProblem = problem;
    }
  }

  private static float Master(LuaTable global) {
    var audio = global.Obf_RuA<object>("AD_WwiseManager") as LuaTable;
    // Returning the current OutputScale whenever data is missing keeps the last applied volume
    // instead of resetting it.
    if (audio == null) return VoiceAudio.OutputScale;
    var muted = audio.Obf_RuA<LuaFunction>("GetMuteState")?.Obf_HuA(new object[] { audio, MasterRtpc });
    if (muted != null && muted.Length != 0 && muted[0] is bool mutedValue && mutedValue) return 0f;
    var volume = audio.Obf_RuA<LuaFunction>("GetVolume")?.Obf_HuA(new object[] { audio, MasterRtpc });
    if (volume == null || volume.Length == 0 || volume[0] == null) return VoiceAudio.OutputScale;
    var value = Convert.ToDouble(volume[0]);
    // Values above 1 are treated as percentages and clamped: 80 becomes 0.8, and 150 becomes 1.5,
    // then 1.
    if (value > 1) value /= 100;
    return (float)Math.Max(0, Math.Min(1, value));
  }

  private static bool MinimizeMuteOn(LuaTable global) {
    var getValue = global.Obf_LuA<LuaFunction>("package.loaded.lc_settinghelper.GetValue");
    var kind = global.Obf_LuA<object>("enum_SettingItemType.MinimizeMute");
    var result = kind == null ? null : getValue?.Obf_HuA(new object[] { kind });
    // Only a result equal to 1 counts as on, so a missing function, enum or result means off.
    return result != null && result.Length != 0 && result[0] != null && Convert.ToDouble(result[0]) == 1;
  }

  private static bool Minimized() {
    var active = GetActiveWindow();
    if (active != IntPtr.Zero) _window = active;
    return _window != IntPtr.Zero && IsIconic(_window);
  }
}
