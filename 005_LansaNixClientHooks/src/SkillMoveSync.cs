/*
 * Replaces two entries of the agent table with C# wrappers that first call the saved previous
 * entries and then copy a position onto the owning unit's movement through its SetRawPosition
 * entry. Install stores the previous entries in static fields before putting the wrappers in their
 * place, so each wrapper can call them. OnLateUpdate syncs from m_kMoveCurPos only when its fourth
 * argument is true; OnForceSyncPosition syncs from the position it was passed. Coordinates come
 * from a Vector3 or from a table's x, y and z, and only the first failure in the sync step is
 * logged.
 */
using System;
using Obf_R;
using UnityEngine;

namespace LansaNix.ClientHooks;

/// <summary>
/// Wraps LC_PerformEffect_Agent's LateUpdate and _forceSyncPosition so that,
/// after the original runs, the owning unit's movement is set to the effect's
/// current or forced position.
/// </summary>
public static class SkillMoveSync
{
    public delegate void LateUpdateMethod(Obf_ff self, object a1, object a2, object a3, object a4, object a5);
    public delegate void ForceSyncMethod(Obf_ff self, object pos, object dir);

    /// <summary>
    /// Because the wrappers are held in static fields, every Install stores the same delegate
    /// instance.
    /// </summary>
    private static readonly LateUpdateMethod LateUpdateWrapper = OnLateUpdate;
    private static readonly ForceSyncMethod ForceSyncWrapper = OnForceSyncPosition;

    private static Obf_Ef? _lateUpdate;
    private static Obf_Ef? _forceSync;
    private static bool _reported;

    internal static void Install(Obf_ff agent)
    {
        // These fields are reset before the lookups, so a failed or partial Install keeps no entry
        // from an earlier agent, and the error report can fire again.
        _forceSync = null;
        _lateUpdate = null;
        _reported = false;
        try
        {
            var lateUpdate = agent?.Obf_RuA<Obf_Ef>("LateUpdate", null);
            var forceSync = agent?.Obf_RuA<Obf_Ef>("_forceSyncPosition", null);
            if (lateUpdate != null)
            {
                _lateUpdate = lateUpdate;
                agent.Obf_luA<string, LateUpdateMethod>("LateUpdate", LateUpdateWrapper);
            }
            if (forceSync != null)
            {
                _forceSync = forceSync;
                agent.Obf_luA<string, ForceSyncMethod>("_forceSyncPosition", ForceSyncWrapper);
            }
            Debug.Log("[LansaNix.SkillMoveSync] LC_PerformEffect_Agent LateUpdate " + (_lateUpdate != null ? "wrapped" : "missing") + ", _forceSyncPosition " + (_forceSync != null ? "wrapped" : "missing"));
        }
        catch (Exception e)
        {
            Debug.LogWarning("[LansaNix.SkillMoveSync] " + e.GetType().Name + ": " + e.Message);
        }
    }

    private static void OnLateUpdate(Obf_ff self, object a1, object a2, object a3, object a4, object a5)
    {
        // The previous LateUpdate runs first even when self is null; the sync follows only when
        // the fourth argument is the boolean true.
        _lateUpdate?.Obf_HuA(self, a1, a2, a3, a4, a5);
        if (self != null && a4 is bool isMain && isMain)
        {
            try
            {
                var pos = self.Obf_RuA<object>("m_kMoveCurPos", null);
                SyncMovement(self, pos);
            }
            catch (Exception e)
            {
                Once(e);
            }
        }
    }

    private static void OnForceSyncPosition(Obf_ff self, object pos, object dir)
    {
        _forceSync?.Obf_HuA(self, pos, dir);
        if (self == null || pos == null)
        {
            return;
        }
        try
        {
            SyncMovement(self, pos);
        }
        catch (Exception e)
        {
            Once(e);
        }
    }

    private static void SyncMovement(Obf_ff agent, object pos)
    {
        if (!TryCoords(pos, out var x, out var y, out var z))
        {
            return;
        }
        var move = agent.Obf_RuA<Obf_ff>("m_kUnit", null)?.Obf_RuA<Obf_ff>("m_kMovement", null);
        var setRawPosition = move?.Obf_RuA<Obf_Ef>("SetRawPosition", null);
        if (setRawPosition == null)
        {
            return;
        }
        // Coordinates are passed as doubles; a unit without m_kMovement or SetRawPosition is
        // skipped without a log.
        setRawPosition.Obf_HuA(move, x, y, z);
    }

    private static bool TryCoords(object pos, out double x, out double y, out double z)
    {
        if (pos is Vector3 v)
        {
            x = v.x;
            y = v.y;
            z = v.z;
            // A Vector3 is rejected only when one of its components is NaN.
            return !double.IsNaN(x) && !double.IsNaN(y) && !double.IsNaN(z);
        }
        var t = pos as Obf_ff;
        // For a table, x, y and z must all convert; if any of them fails, the outputs are zeroed
        // and false is returned.
        if (t != null && TryDouble(t.Obf_RuA<object>("x", null), out x) && TryDouble(t.Obf_RuA<object>("y", null), out y) && TryDouble(t.Obf_RuA<object>("z", null), out z))
        {
            return true;
        }
        x = y = z = 0;
        return false;
    }

    private static bool TryDouble(object? value, out double result)
    {
        switch (value)
        {
            // Only double, float, long and int are accepted; a NaN or infinite double or float, a
            // string or null gives false.
            case double d when !double.IsNaN(d) && !double.IsInfinity(d):
                result = d;
                return true;
            case float f when !float.IsNaN(f) && !float.IsInfinity(f):
                result = f;
                return true;
            case long l:
                result = l;
                return true;
            case int i:
                result = i;
                return true;
        }
        result = 0;
        return false;
    }

    /// <summary>
    /// Only the first exception after Install is logged; later ones are dropped until Install
    /// resets the flag.
    /// </summary>
    private static void Once(Exception e)
    {
        if (_reported)
        {
            return;
        }
        _reported = true;
        Debug.LogWarning("[LansaNix.SkillMoveSync] " + e.GetType().Name + ": " + e.Message);
    }
}
