/*
 * Replaces a widget's _generateEmojiData entry with GenerateEmojiData. That wrapper returns early
 * when m_iOpenIndex reads as null and otherwise forwards to the saved original. The original is
 * kept in a single static field, so every wrapped widget forwards to the one saved by the latest
 * Install.
 */
using System;
using Obf_R;
using UnityEngine;

namespace LansaNix.ClientHooks;

using LP = LuaPatches;

// EmoteWidget._generateEmojiData 在 m_iOpenIndex 为空时会出错;
// 这时短路掉，不调用原方法。
static class EmoteWidget
{
    static Obf_R.Obf_Ef _original;

    static readonly LP.SelfMethod Wrapper = GenerateEmojiData;

    static void GenerateEmojiData(Obf_R.Obf_ff self)
    {
        try
        {
            // If reading m_iOpenIndex throws, the warning is logged and the original is still
            // called.
            if (self.Obf_RuA<object>("m_iOpenIndex") == null)
            {
                return;
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning("[LansaNix.LuaPatches] emote widget: " + e.GetType().Name + ": " + e.Message);
        }
        _original?.Obf_HuA(self);
    }

    // 把 widget 的 _generateEmojiData 换成包装，原方法留着由包装调用
    internal static void Install(Obf_R.Obf_ff widget)
    {
        // A null widget or a missing entry leaves _original null, and nothing is replaced.
        _original = widget?.Obf_RuA<Obf_R.Obf_Ef>("_generateEmojiData");
        if (_original != null)
        {
            widget.Obf_luA<string,LP.SelfMethod>("_generateEmojiData", Wrapper);
        }
        Debug.Log("[LansaNix.LuaPatches] emote widget " + (_original != null ? "wrapped" : "method not found"));
    }
}
