/*
 * Writes fixed HP and attack attributes into the title configuration rows reached through the Lua
 * global table passed to Install, so the rank panel shows values instead of zeros. Install stores
 * that table and applies at once, and Tick retries every thirtieth call. Apply skips work when the
 * row map is the same object it last patched. Rows come from m_kCFG_TitleConfig through
 * PassChallenges.Values, with GetTitleConfig as a per-key fallback. One warning or success message
 * is logged per Install.
 */
using System;
using UnityEngine;

namespace LansaNix.ClientHooks;

internal static class TitleStats
{
    /// <summary>
    /// Index 0 is rank 1. HP is power times HpScale, and both attacks are power times AttackScale,
    /// rounded. So rank 1 gets 400 HP and 10 attack, and rank 21 gets 20400 HP and 510 attack.
    /// </summary>
    private static readonly long[] Power =
    {
        200L, 400L, 800L, 1200L, 1600L, 2000L, 2400L, 2800L, 3200L, 3600L,
        4200L, 4800L, 5400L, 6000L, 6600L, 7200L, 7800L, 8400L, 9000L, 9600L,
        10200L,
    };

    private const long HpScale = 2L;
    private const double AttackScale = 0.05;

    private const int AttrHp = 101;
    private const int AttrPatk = 103;
    private const int AttrMatk = 104;

    private static Obf_R.Obf_ff _global;
    private static Obf_R.Obf_ff _patched;
    /// <summary>
    /// Counts Tick calls since the last Apply. Install does not reset it.
    /// </summary>
    private static int _checkIn;
    /// <summary>
    /// Warn and the success log share this flag, so after the first message all later ones stay
    /// silent until Install clears it.
    /// </summary>
    private static bool _reported;

    internal static void Install(LA_LuaManager manager, Obf_R.Obf_ff @global)
    {
        _global = @global;
        // Clearing the stamp makes the next Apply rewrite the rows even if the same map is still
        // loaded.
        _patched = null;
        _reported = false;
        Apply();
    }

    internal static void Tick()
    {
        if (_global == null) return;
        // Apply runs on the thirtieth call, and then the counter restarts at zero.
        if (++_checkIn < 30) return;
        _checkIn = 0;
        // Exceptions are caught only on this path. An exception from the Apply inside Install
        // reaches Install's caller.
        try { Apply(); }
        catch (Exception e) { Warn(e.GetType().Name + ": " + e.Message); }
    }

    private static void Apply()
    {
        if (_global == null) return;

        var configs = Configs();
        if (configs == null)
        {
            Warn("Lua_DBManager:GetInstance() not found; the rank panel keeps the client's zeros");
            return;
        }

        var titles = configs.Obf_RuA<Obf_R.Obf_ff>("m_kCFG_TitleConfig");
        var rows = PassChallenges.Values(configs, "m_kCFG_TitleConfig");
        if (titles == null && rows == null)
        {
            Warn("m_kCFG_TitleConfig not found; the rank panel keeps the client's zeros");
            return;
        }

        // The stamp records that the rows have been touched, so the periodic
        // tick is a cheap identity check.
        if (rows != null && ReferenceEquals(rows, _patched)) return;

        var lookup = titles?.Obf_RuA<Obf_R.Obf_Ef>("GetTitleConfig");
        long firstBefore = 0;
        long firstAfter = 0;
        int found = 0;
        int set = 0;

        for (int index = 0; index < Power.Length; index++)
        {
            // Keys are one-based, so index 3 uses key 4.
            long key = index + 1;

            // GetTitleConfig is the fallback when the m_kValues map has no row.
            Obf_R.Obf_ff title = rows?.Obf_ruA<long, Obf_R.Obf_ff>(key);
            if (ReferenceEquals(title, null) && lookup != null)
            {
                try
                {
                    var rv = lookup.Obf_HuA(new object[] { titles, key });
                    // Only the first return value is used, and anything that is not an Obf_ff
                    // counts as a missing row.
                    title = rv != null && rv.Length > 0 ? rv[0] as Obf_R.Obf_ff : null;
                }
                catch { title = null; }
            }

            if (ReferenceEquals(title, null)) continue;

            found++;
            // Rank 1's value before and after the write feeds the one-time log line.
            if (index == 0) firstBefore = Read(title);

            long hp = Power[index] * HpScale;
            long attack = (long)Math.Round(Power[index] * AttackScale);

            PassChallenges.RawSet(title, "_kAttr", PassChallenges.List(new object[]
            {
                PassChallenges.List(new object[] { (long)AttrHp, hp }),
                PassChallenges.List(new object[] { (long)AttrPatk, attack }),
                PassChallenges.List(new object[] { (long)AttrMatk, attack }),
            }));

            if (index == 0) firstAfter = Read(title);
            set++;
        }

        if (set == 0)
        {
            Warn("no TitleConfig row could be read (rows " + (rows != null) +
                ", GetTitleConfig " + (lookup != null) +
                ", found " + found + "); the rank panel keeps the client's zeros");
            return;
        }

        // Only a row map is stamped. When rows come only from GetTitleConfig, every Apply call
        // rewrites all rows again.
        if (rows != null) _patched = rows;

        if (_reported) return;
        _reported = true;

        Debug.Log("[LansaNix.TitleStats] rank attributes set on " + set + " ranks of "
            + Power.Length + (rows != null ? " (m_kValues)" : " (GetTitleConfig)")
            + "; rank 1 HP " + firstBefore + " -> " + firstAfter
            + "; rank 4 = +" + (Power[3] * HpScale) + " HP, rank " + Power.Length
            + " = +" + (Power[Power.Length - 1] * HpScale) + " HP");
    }

    private static Obf_R.Obf_ff Configs()
    {
        var type = _global.Obf_RuA<Obf_R.Obf_ff>("Lua_DBManager");
        // GetInstance is called with the type itself as its only argument.
        var ret = type?.Obf_RuA<Obf_R.Obf_Ef>("GetInstance")?.Obf_HuA(new object[] { type });
        if (ret == null || ret.Length == 0) return null;
        return ret[0] as Obf_R.Obf_ff;
    }

    private static long Read(Obf_R.Obf_ff row)
    {
        try
        {
            // Returns -1 when any step yields null, when the value is not a long, double or int,
            // or when a call throws. A double is truncated toward zero.
            var value = row.Obf_RuA<Obf_R.Obf_ff>("_kAttr")?.Obf_ruA<long, Obf_R.Obf_ff>(1L)?.Obf_ruA<long, object>(2L);
            return value switch { long l => l, double d => (long)d, int i => i, _ => -1L };
        }
        catch { return -1L; }
    }

    private static void Warn(string message)
    {
        if (_reported) return;
        _reported = true;
        Debug.LogWarning("[LansaNix.TitleStats] " + message);
    }
}
