/*
 * Replaces Lua_PayManager's Init with a delegate that does nothing, and logs whether Init was
 * there.
 */
using UnityEngine;

namespace LansaNix.ClientHooks
{
    /// <summary>
    /// Empties Lua_PayManager's Init, so the pay subsystem is never started.
    /// </summary>
    internal static class PayManager
    {
        internal static void Install(Obf_R.Obf_ff manager)
        {
            // With a null manager or no Init, nothing is replaced and the log says "not found".
            var selfMethod = manager?.Obf_RuA<Obf_R.Obf_Ef>("Init") != null;
            if (selfMethod)
            {
                manager.Obf_luA<string, LuaPatches.SelfMethod>("Init", EmptyInit);
            }

            Debug.Log($"[LansaNix.LuaPatches] pay manager Init " + (selfMethod ? "emptied" : "not found"));
        }

        private static readonly LuaPatches.SelfMethod EmptyInit = self => { };
    }
}
