/*
 * Replaces the chat handler's item-link tooltip so that a shared item is fetched from the server
 * instead of being shown from the chat copy. Install swaps ShowItemSnapTip for Show. Show matches
 * the clicked link against the message's shared items, remembers that entry along with the click's
 * arguments, and sends an itemlink request. Answer receives the reply, decodes it through Parse,
 * writes it into the remembered entry and calls the game's own handler. Test and OpenTip skip the
 * chat path and open a fetched item as a tip directly.
 */
using System;
using System.Reflection;
using UnityEngine;
using Obf_R;

namespace LansaNix.ClientHooks;

public static class ItemLinkTip
{
  static Obf_Ef? _original, _decode, _parse;
  static Obf_ff? _global;
  static object? _self, _args;
  static Obf_ff? _share;
  /// <summary>
  /// Starts far in the past, so the first click's 10-second check resets _pending.
  /// </summary>
  static float _askedAt = -100f;
  /// <summary>
  /// Counts clicks still waiting for a reply. For example, two clicks within 10 s make it 2; the
  /// first reply drops it to 1 and is ignored, and the second reaches 0 and is used.
  /// </summary>
  static int _pending;
  /// <summary>
  /// Created once, so the module holds this single delegate instance.
  /// </summary>
  static readonly SnapTip Wrapper = Show;
  public delegate void SnapTip(object self, object args);

  internal static void Install(LA_LuaManager manager, Obf_ff global)
  {
    _global = global;
    var module = LuaPatches.Module(manager, global, "lc_chatmessagehandler");
    // The LansaNixItemLink flag on the module stops a second install from wrapping the wrapper,
    // which would make Original call Show again.
    if (module == null || module.Obf_RuA<object>("LansaNixItemLink") != null) return;
    _original = module.Obf_RuA<object>("ShowItemSnapTip") as Obf_Ef;
    _decode = LuaPatches.Module(manager, global, "pb")?.Obf_RuA<object>("decode") as Obf_Ef;
    _parse = LuaPatches.Module(manager, global, "lc_itemprotoparse")?.Obf_RuA<object>("ParseItemBaseInfo") as Obf_Ef;
    if (_original == null || _decode == null || _parse == null)
    {
      UnityEngine.Debug.LogWarning($"[LansaNix.ItemLink] not wrapped (original {_original != null}, pb {_decode != null}, parse {_parse != null})");
      return;
    }
    module.Obf_luA<string, SnapTip>("ShowItemSnapTip", Wrapper);
    module.Obf_luA<string, object>("LansaNixItemLink", true);
    UnityEngine.Debug.Log("[LansaNix.ItemLink] item links ask the server");
  }

  static void Original(object self, object args)
  {
    try { _original?.Obf_HuA(self, args); }
    catch (Exception e) { UnityEngine.Debug.LogWarning($"[LansaNix.ItemLink] original: {e.Message}"); }
  }

  static void Show(object self, object args)
  {
    try
    {
      // Only links whose args entry 6 is truthy are fetched. Anything else, including a call with
      // non-table arguments, goes straight to the game's handler.
      if (args is not Obf_ff parts || !Truthy(parts.Obf_ruA<long, object>(6)) || self is not Obf_ff data) { Original(self, args); return; }
      var itemId = LuaPatches.ToLong(parts.Obf_ruA<long, object>(3));
      var instance = LuaPatches.ToLong(parts.Obf_ruA<long, object>(4));
      var message = data.Obf_RuA<Obf_Ef>("GetMessageData")?.Obf_HuA(self);
      var chat = message is { Length: > 0 } ? message[0] as Obf_ff : null;
      var share = chat?.Obf_RuA<Obf_ff>("extra_param")?.Obf_RuA<Obf_ff>("kItemShareData");
      var sender = Id(chat?.Obf_RuA<object>("sender_id"));
      Obf_ff? icon = null;
      // Walks the 1-based share list up to its first non-table slot, capped at 32 entries, looking
      // for the entry whose item and instance ids equal the link's.
      for (long i = 1; share != null && i <= 32; i++)
      {
        if (share.Obf_ruA<long, object>(i) is not Obf_ff candidate) break;
        if (Id(candidate.Obf_RuA<object>("itemId")) == itemId && Id(candidate.Obf_RuA<object>("instanceId")) == instance) { icon = candidate; break; }
      }
      // An entry already marked LansaNixReal holds server data, so it is shown directly instead of
      // being asked for again.
      if (icon == null || sender <= 0 || instance <= 0 || icon.Obf_RuA<object>("LansaNixReal") != null) { Original(self, args); return; }
      if (UnityEngine.Time.realtimeSinceStartup - _askedAt > 10f) _pending = 0;
      _pending++;
      _self = self; _args = args; _share = icon; _askedAt = UnityEngine.Time.realtimeSinceStartup;
      // The request key is the sender and instance ids, for example itemlink:7:42, and the reply
      // comes back later through Answer.
      NativeIdleShop.Request($"itemlink:{sender}:{instance}");
    }
    catch (Exception e) { UnityEngine.Debug.LogWarning($"[LansaNix.ItemLink] {e.Message}"); Original(self, args); }
  }

  internal static void Answer(bool success, string bytes, string message)
  {
    if (_testing)
    {
      _testing = false;
      UnityEngine.Debug.Log($"[LansaNix.ItemLink] test answer: success={success} message={message}");
      if (success) OpenTip(Parse(bytes));
      return;
    }
    // A reply arriving more than 10 seconds after the click is dropped, and so is one with nothing
    // pending.
    // While a newer click is still waiting, a reply belongs to an older request and is dropped.
    if (_pending > 0 && --_pending > 0) return;
    if (_share == null || UnityEngine.Time.realtimeSinceStartup - _askedAt > 10f) return;
    // _share is cleared before use, so a repeated reply fails the null check above.
    var self = _self; var args = _args; var icon = _share; _share = null;
    try
    {
      if (success && Parse(bytes) is Obf_ff item)
      {
        icon.Obf_luA<string, object>("itemData", item);
        icon.Obf_luA<string, object>("LansaNixReal", true);
        // The game's handler now reads the replaced itemData, and because the entry is marked,
        // later clicks on it skip the server.
        Original(self, args);
        UnityEngine.Debug.Log("[LansaNix.ItemLink] real item shown");
      }
      else if (!string.IsNullOrEmpty(message)) VoiceClient.ShowTip(message);
      else Original(self, args);
    }
    catch (Exception e) { UnityEngine.Debug.LogWarning($"[LansaNix.ItemLink] answer: {e.Message}"); Original(self, args); }
  }

  internal static object? Parse(string base64)
  {
    if (string.IsNullOrEmpty(base64) || _decode == null || _parse == null) return null;
    // The payload is base64 of a protobuf ItemBaseInfo message; pb.decode turns it into a Lua
    // value, and the first result of ParseItemBaseInfo on that value is returned.
    var raw = _decode.Obf_HuA("romsg.ItemBaseInfo", Convert.FromBase64String(base64));
    if (raw == null || raw.Length == 0 || raw[0] == null) return null;
    var parsed = _parse.Obf_HuA(raw[0]);
    return parsed == null || parsed.Length == 0 ? null : parsed[0];
  }

  static bool _testing;

  internal static void Test(string argument)
  {
    _testing = true;
    // Spaces become separators, so an argument of "7 42" sends itemlink:7:42; the reply is then
    // opened with OpenTip.
    NativeIdleShop.Request("itemlink:" + argument.Trim().Replace(' ', ':'));
  }

  internal static void OpenTip(object? item)
  {
    var global = _global;
    if (global == null || item == null) return;
    var data = PassChallenges.Row("m_eTipType", global.Obf_LuA<object>("enum_TipType.ItemTip"),
      "m_eItemTipsPosType", global.Obf_LuA<object>("enum_ItemTipsPosType.Single"), "m_kData", item);
    var args = PassChallenges.Row();
    // OpenTipAtLayer is given a list of tip rows, so the single row goes in at index 1.
    PassChallenges.RawSet(args, 1L, data);
    global.Obf_LuA<Obf_Ef>("LC_TipHelper.OpenTipAtLayer")?.Obf_HuA(
      global.Obf_LuA<object>("enum_TipSystemType.ItemTipsData"), args, null, 1L);
  }

  /// <summary>
  /// Ids may arrive as numeric strings, so "42" gives 42; null gives 0, which Show treats as no
  /// sender or instance.
  /// </summary>
  static long Id(object? value) => value switch { string text when long.TryParse(text, out var number) => number, null => 0, _ => LuaPatches.ToLong(value) };

  /// <summary>
  /// Null, false and any value that ToLong reads as 0 all count as false.
  /// </summary>
  static bool Truthy(object? value) => value != null && !(value is bool flag && !flag) && LuaPatches.ToLong(value) != 0;
}
