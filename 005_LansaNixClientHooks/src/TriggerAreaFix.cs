/*
 * Replaces the manager's _hasRegistered entry with a C# check that scans the area list stored for
 * the incoming area's map in m_kAreaDataList and compares map id, area id, reason and object.
 * Install first saves the Lua rawequal and getmetatable functions from the global table; SameValue
 * and PatchMetatable use them. Each check also sets the same comparison as _equal on the area's
 * class, once per Install, and as __eq on the metatables of the incoming area and each listed
 * area. An exception is logged once and treated as not equal or not registered.
 */
using Obf_R;
using UnityEngine;

namespace LansaNix.ClientHooks;

/// <summary>
/// LC_TriggerAreaManager._hasRegistered compares trigger data with rawequal.
/// Returned Lua values are fresh Obf_R tables, so an identical trigger from a
/// later RegisterTriggerArea call never compares equal and is added again.
/// The wrapper compares the areas' field values instead; on errors it reports
/// the area as not registered.
/// </summary>
public static class TriggerAreaFix
{
    public delegate bool AreaEqualMethod(Obf_ff a, Obf_ff b);

    public delegate bool HasRegisteredMethod(Obf_ff self, Obf_ff data);

    private static readonly HasRegisteredMethod HasRegisteredWrapper = OnHasRegistered;

    private static readonly AreaEqualMethod AreaEqualWrapper = AreasEqual;

    private static Obf_Ef? _rawEqual;

    private static Obf_Ef? _getMetatable;

    private static bool _classPatched;

    private static bool _reported;

    internal static void Install(Obf_ff? global, Obf_ff? manager)
    {
        // These are looked up outside the try; if global is null, both stay null, so SameValue
        // falls back to reference equality and PatchMetatable does nothing.
        _rawEqual = global?.Obf_RuA<Obf_Ef>("rawequal", null);
        _getMetatable = global?.Obf_RuA<Obf_Ef>("getmetatable", null);
        _classPatched = false;
        _reported = false;
        try
        {
            if (manager == null || manager.Obf_RuA<Obf_Ef>("_hasRegistered", null) == null)
            {
                Debug.LogWarning("[LansaNix.TriggerAreaFix] LC_TriggerAreaManager._hasRegistered not found");
                return;
            }
            manager.Obf_luA<string, HasRegisteredMethod>("_hasRegistered", HasRegisteredWrapper);
            Debug.Log("[LansaNix.TriggerAreaFix] LC_TriggerAreaManager._hasRegistered wrapped");
        }
        catch (System.Exception e)
        {
            Debug.LogWarning("[LansaNix.TriggerAreaFix] " + e.GetType().Name + ": " + e.Message);
        }
    }

    private static bool OnHasRegistered(Obf_ff self, Obf_ff data)
    {
        if (self == null || data == null)
        {
            return false;
        }
        try
        {
            PatchAreaDataClass(data);
            PatchMetatable(data);
            // Only the list stored under this area's m_iMapId is searched; when that map has no
            // list, the area counts as not registered.
            var mapId = LuaPatches.ToLong(data.Obf_RuA<object>("m_iMapId", null));
            var rows = self.Obf_RuA<Obf_ff>("m_kAreaDataList", null)?.Obf_ruA<long, Obf_ff>(mapId, null);
            if (rows == null)
            {
                return false;
            }
            // 1-based list, read until the first empty slot.
            for (long i = 1; ; i++)
            {
                var slot = rows.Obf_ruA<long, Obf_ff>(i, null);
                if (slot == null)
                {
                    return false;
                }
                // Listed areas get the __eq wrapper too, so later Lua comparisons between these
                // tables can use the field comparison.
                PatchMetatable(slot);
                if (AreasEqual(slot, data))
                {
                    return true;
                }
            }
        }
        catch (System.Exception e)
        {
            Once(e);
            return false;
        }
    }

    /// <summary>
    /// Compares map id, area id, reason and object of two areas
    /// </summary>
    private static bool AreasEqual(Obf_ff a, Obf_ff b)
    {
        if (a == null || b == null)
        {
            // Two nulls count as equal, and one null against a value does not.
            return a == null && b == null;
        }
        try
        {
            return LuaPatches.ToLong(a.Obf_RuA<object>("m_iMapId", null)) == LuaPatches.ToLong(b.Obf_RuA<object>("m_iMapId", null))
                && LuaPatches.ToLong(a.Obf_RuA<object>("m_iAreaId", null)) == LuaPatches.ToLong(b.Obf_RuA<object>("m_iAreaId", null))
                && SameValue(a.Obf_RuA<object>("m_kReason", null), b.Obf_RuA<object>("m_kReason", null))
                && SameValue(a.Obf_RuA<object>("m_kObject", null), b.Obf_RuA<object>("m_kObject", null));
        }
        catch (System.Exception e)
        {
            Once(e);
            return false;
        }
    }

    /// <summary>
    /// Primitive values compare by value; other values go through Lua
    /// rawequal, falling back to reference equality
    /// </summary>
    private static bool SameValue(object? a, object? b)
    {
        if (a == null || b == null)
        {
            return a == null && b == null;
        }
        // Primitives compare with object.Equals, which also checks the type: a boxed long 3 and a
        // double 3.0 are not equal.
        if (a is string || a is long || a is int || a is double || a is float || a is bool)
        {
            return object.Equals(a, b);
        }
        if (_rawEqual != null)
        {
            // The first result is used only when it is a bool; otherwise C# reference equality on
            // the two objects decides.
            var result = _rawEqual.Obf_HuA(a, b);
            if (result != null && result.Length != 0 && result[0] is bool raw)
            {
                return raw;
            }
        }
        return a == b;
    }

    private static void PatchAreaDataClass(Obf_ff data)
    {
        // An area without a class entry leaves the flag unset, so a later area can retry the class
        // patch.
        if (_classPatched)
        {
            return;
        }
        var cls = data.Obf_RuA<Obf_ff>("class", null);
        if (cls == null)
        {
            return;
        }
        cls.Obf_luA<string, AreaEqualMethod>("_equal", AreaEqualWrapper);
        _classPatched = true;
    }

    private static void PatchMetatable(Obf_ff data)
    {
        if (_getMetatable == null)
        {
            return;
        }
        var result = _getMetatable.Obf_HuA(data);
        // __eq is set again on every call, even on a metatable that already has it.
        if (result != null && result.Length != 0 && result[0] is Obf_ff mt)
        {
            mt.Obf_luA<string, AreaEqualMethod>("__eq", AreaEqualWrapper);
        }
    }

    private static void Once(System.Exception e)
    {
        if (_reported)
        {
            return;
        }
        _reported = true;
        Debug.LogWarning("[LansaNix.TriggerAreaFix] " + e.GetType().Name + ": " + e.Message);
    }
}
