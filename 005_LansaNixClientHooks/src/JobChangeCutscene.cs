using System;
using System.Linq;
using UnityEngine;
using Obf_R;

namespace LansaNix.ClientHooks;

// Two things are done here for the job-change cutscene:
//   - cutscene 130011 (the plot that runs with the job-change choice) is made skippable;
//   - LC_CutSceneManager.PlayStory is wrapped and, while the job-change panel is up, the
//     plot is skipped after it has been shown for a moment.
internal static class JobChangeCutscene
{
  const long Plot = 130011L;
  const string Panel = "UI_Sys_ChangeJobPanel(Clone)";

  // A plot started within this long after the panel was last seen belongs to the job change.
  const float Window = 90f;

  // Long enough for the effect to be seen.
  const float SkipAfter = 0.5f;

  static int _tick;
  static bool _logged;
  static float _panelSeenAt = -1000f;
  static float _skipAt = -1f;
  static Obf_Ef? _original;
  static Obf_ff? _methods;
  static readonly PlayStoryMethod Wrapper = PlayStory;

  public delegate object? PlayStoryMethod(object? self, object? a, object? b, object? c, object? d, object? e, object? f, object? g);

  internal static void Tick()
  {
    try
    {
      // Config and install checks run every 30 ticks, while the panel check and skip timer run on
      // every tick.
      if (_tick++ % 30 == 0)
      {
        Skippable();
        Install();
      }
      if (UnityEngine.GameObject.Find(Panel) != null) _panelSeenAt = UnityEngine.Time.realtimeSinceStartup;
      // _skipAt is reset to -1 before calling Skip, so a throwing Skip is not retried every tick.
      if (_skipAt > 0f && UnityEngine.Time.realtimeSinceStartup >= _skipAt)
      {
        _skipAt = -1f;
        var manager = PassChallenges.Global?.Obf_LuA<Obf_ff>("LC_CutSceneManager")?.Obf_RuA<Obf_ff>("Instance");
        var skip = _methods?.Obf_RuA<Obf_Ef>("Skip");
        if (manager != null && skip != null)
        {
          skip.Obf_HuA(manager);
          UnityEngine.Debug.Log("[LansaNix.JobChange] cena da troca de classe pulada");
        }
      }
    }
    catch (Exception e) { UnityEngine.Debug.LogWarning($"[LansaNix.JobChange] {e.GetType().Name}: {e.Message}"); }
  }

  static void Install()
  {
    var global = PassChallenges.Global;
    if (global == null) return;
    var manager = global.Obf_LuA<Obf_ff>("LC_CutSceneManager");
    if (manager == null) return;
    // PlayStory is replaced on the metatable's __index, so every manager instance sees the
    // wrapper.
    var methods = (global.Obf_LuA<Obf_Ef>("getmetatable").Obf_HuA(manager)?.FirstOrDefault() as Obf_ff)?.Obf_RuA<Obf_ff>("__index");
    var original = methods?.Obf_RuA<object>("PlayStory");
    // Re-runs every 30 ticks; if the game's table is rebuilt, the wrapper is installed again on
    // the new one.
    if (methods == null || original is not Obf_Ef method) return;
    _original = method;
    _methods = methods;
    methods.Obf_luA<string, PlayStoryMethod>("PlayStory", Wrapper);
    UnityEngine.Debug.Log("[LansaNix.JobChange] PlayStory envolvido");
  }

  // The first argument is the cutscene id. Armed only for our plot, and only while the
  // panel was seen, so an ordinary cutscene is never cut short.
  static object? PlayStory(object? self, object? a, object? b, object? c, object? d, object? e, object? f, object? g)
  {
    object[]? result = null;
    try
    {
      // All seven arguments are passed through unchanged; only the first return value is given
      // back.
      result = _original?.Obf_HuA(self, a, b, c, d, e, f, g);
    }
    finally
    {
      // finally so the arming happens even if the original cutscene errors mid-way.
      try
      {
        // Example: panel last seen at t=100 and plot started at t=150 is within 90s, so Skip fires
        // at t=150.5.
        if (IsPlot(a) && UnityEngine.Time.realtimeSinceStartup - _panelSeenAt <= Window) _skipAt = UnityEngine.Time.realtimeSinceStartup + SkipAfter;
      }
      catch (Exception ex) { UnityEngine.Debug.LogWarning($"[LansaNix.JobChange] PlayStory: {ex.Message}"); }
    }
    return result == null || result.Length == 0 ? null : result[0];
  }

  /// <summary>
  /// Lua numbers may arrive as long, int, double or string, so each form is compared against the
  /// id.
  /// </summary>
  static bool IsPlot(object? id) => id switch
  {
    long n => n == Plot,
    int n => n == Plot,
    double n => Math.Abs(n - Plot) < 0.5,
    string text => text == Plot.ToString(),
    _ => false,
  };

  // The plot's config entry gets a skip list, which makes it skippable.
  static void Skippable()
  {
    if (PassChallenges.Global == null) return;
    var configs = PassChallenges.Configs();
    if (configs == null) return;
    var entry = PassChallenges.Values(configs, "m_kCFG_PlotInterpretation")?.Obf_ruA<long, Obf_ff>(Plot);
    if (entry == null) return;
    var existing = entry.Obf_RuA<Obf_ff>("_kSkip");
    // Leaves an existing skip list with a first entry alone; only an absent or empty list is
    // replaced.
    if (existing != null && existing.Obf_ruA<long, object>(1) != null) return;
    // Re-applied every 30 ticks, so a config reload that drops the list is patched again.
    PassChallenges.RawSet(entry, "_kSkip", PassChallenges.List(1L));
    if (!_logged) { _logged = true; UnityEngine.Debug.Log($"[LansaNix.JobChange] cena {Plot} agora pode ser pulada"); }
  }
}
