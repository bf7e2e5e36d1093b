using UnityEngine;
using Obf_R;

namespace LansaNix.ClientHooks
{
    internal static class LuaLogs
    {
        public delegate void LogFormatMethod(object type, object force, object text,
            object a, object b, object c, object d, object e, object f, object g, object h, object i);

        private static Obf_Ef _original;
        private static long _infoType = long.MinValue;
        private static readonly LogFormatMethod Wrapper = LogFormat;

        // Replaces Debug.LogFormat in the Lua environment with a wrapper that drops
        // info logs; the original is kept for every other log type.
        internal static void Install(Obf_ff global)
        {
            Obf_ff debug = global.Obf_RuA<Obf_ff>("Debug");

            _original = debug?.Obf_RuA<Obf_Ef>("LogFormat");
            // ToLong gives long.MinValue for a missing or non-numeric value, which then blocks the
            // swap.
            _infoType = LuaPatches.ToLong(global.Obf_LuA<object>("enum_LogType.Log"));

            bool swap = _original != null && _infoType != long.MinValue;

            if (swap)
                debug.Obf_luA<string, LogFormatMethod>("LogFormat", Wrapper);

            Debug.Log($"[LansaNix.LuaPatches] Lua info logs {(swap ? "off" : "left on (method not found)")}");
        }

        // Only the plain-Log type is dropped; every other type reaches the original.
        private static void LogFormat(object type, object force, object text,
            object a, object b, object c, object d, object e, object f, object g, object h, object i)
        {
            // A type that cannot be read as a number maps to long.MinValue and is always passed
            // through.
            if (LuaPatches.ToLong(type) == _infoType)
                return;

            // The original runs with all twelve arguments unchanged.
            _original?.Obf_HuA(type, force, text, a, b, c, d, e, f, g, h, i);
        }
    }
}
