using System;
using System.Collections.Generic;
using UnityEngine;
using Obf_R;

namespace LansaNix.ClientHooks;

// The client works out the level cap from the days it counted for this character,
// but the server is the one that opens content by its own state.
//
// This puts the server's answer before the client's calculation: while the server
// reports the content as open, the cap is looked up for the config's last day.
public static class LevelCapTip
{
  public delegate object? DayLookup(object? self, object? day);

  static Obf_Ef? _limit, _next;
  static long _lastDay;
  static readonly DayLookup LimitWrapper = BaseLimit, NextWrapper = NextBaseInfo;
  static readonly HashSet<string> Reported = new();

  internal static void Install(Obf_ff? config)
  {
    // Reset first so a failed install leaves no stale wrapped functions or cached last day.
    _next = null; _limit = null; _lastDay = 0;
    try
    {
      var limit = config?.Obf_RuA<Obf_Ef>("GetBaseLimit");
      var next = config?.Obf_RuA<Obf_Ef>("GetNextBaseInfo");
      if (limit == null || next == null)
      {
        UnityEngine.Debug.LogWarning("[LansaNix.LevelCapTip] Lua_CFG_BaseLvLimitConfig.GetBaseLimit/GetNextBaseInfo not found; the cap shown follows the client's day count");
        return;
      }
      _limit = limit;
      _next = next;
      // config is known non-null here, because limit was read from it.
      config!.Obf_luA<string, DayLookup>("GetBaseLimit", LimitWrapper);
      config.Obf_luA<string, DayLookup>("GetNextBaseInfo", NextWrapper);
      UnityEngine.Debug.Log("[LansaNix.LevelCapTip] server level cap display follows the server's open-content state");
    }
    catch (Exception e) { UnityEngine.Debug.LogWarning($"[LansaNix.LevelCapTip] not wrapped ({e.GetType().Name}: {e.Message})"); }
  }

  // The client asks about the day it currently counts; once the server says the content
  // is open the last stage is asked about instead. Until then the game's own answer stands.
  static object? BaseLimit(object? self, object? day) => First(_limit?.Obf_HuA(self, Day(self, day)));
  static object? NextBaseInfo(object? self, object? day) => First(_next?.Obf_HuA(self, Day(self, day)));

  static object? Day(object? self, object? day)
  {
    // While content is closed, the client's own day is passed through unchanged.
    if (!ServerDayGates.ContentOpen) return day;
    try
    {
      var last = LastDay(self);
      // A config with no day 1 entry yields 0, and the client's day is kept.
      if (last <= 0) return day;
      Note($"level cap shown for day {last}, the final stage (the server opens content), instead of day {LuaPatches.ToLong(day)}");
      return last;
    }
    catch (Exception e) { Once($"day: {e.GetType().Name}: {e.Message}"); }
    return day;
  }

  // The length of the sequence is the config's own, so nothing here has to keep a count
  // of stages that the game already has.
  static long LastDay(object? self)
  {
    // Cached after the first lookup; Install resets it to 0.
    if (_lastDay > 0) return _lastDay;
    long day = 0;
    while (day < 9999 && First(_limit!.Obf_HuA(self, day + 1)) != null) day++;
    _lastDay = day;
    return day;
  }

  static object? First(object?[]? result) => result == null || result.Length == 0 ? null : result[0];

  /// <summary>
  /// Each distinct message is logged once; messages that carry numbers still add one line per
  /// distinct value.
  /// </summary>
  static void Once(string message) { if (Reported.Add(message)) UnityEngine.Debug.LogWarning($"[LansaNix.LevelCapTip] {message}"); }
  static void Note(string message) { if (Reported.Add(message)) UnityEngine.Debug.Log($"[LansaNix.LevelCapTip] {message}"); }
}
