/*
 * Swaps the ids in the first slot of the first two attribute entries of two rows in the given
 * config table, then logs how many rows changed. Install reads m_kValues once and passes each row
 * id, with its expected and replacement ids, to SwapRow.
 */
using Obf_R;
using UnityEngine;

namespace LansaNix.ClientHooks;

/// <summary>
/// Fixes the swapped categories on two Refine Ascension rows.
///
/// In rows 2 and 12 of refiningseasonattrconfig the first two attributes carry
/// each other's ids (103/104 against 105/106); they are exchanged here.
/// </summary>
internal static class SeasonRefineAttrs
{
    internal static void Install(Obf_ff config)
    {
        try
        {
            var values = config?.Obf_RuA<Obf_ff>("m_kValues", null);
            if (values == null)
            {
                Debug.LogWarning("[LansaNix.SeasonRefineAttrs] refiningseasonattrconfig.m_kValues not found");
                return;
            }
            var changed = 0;
            // Row 2 goes from 103/104 to 105/106 and row 12 goes the other way; a row that already
            // holds its new ids fails the check in SwapRow and is not counted.
            if (SwapRow(values, 2, 103, 104, 105, 106))
            {
                changed++;
            }
            if (SwapRow(values, 12, 105, 106, 103, 104))
            {
                changed++;
            }
            Debug.Log("[LansaNix.SeasonRefineAttrs] fixed " + changed + " Refine Ascension attribute row(s)");
        }
        catch (System.Exception e)
        {
            Debug.LogWarning("[LansaNix.SeasonRefineAttrs] " + e.GetType().Name + ": " + e.Message);
        }
    }

    private static bool SwapRow(Obf_ff values, long rowId, long oldFirst, long oldSecond, long newFirst, long newSecond)
    {
        // A missing row or a row without _kAttrs is left unchanged and returns false.
        var attrs = values.Obf_ruA<long, Obf_ff>(rowId, null)?.Obf_RuA<Obf_ff>("_kAttrs", null);
        if (attrs == null)
        {
            return false;
        }
        var row9 = attrs.Obf_ruA<long, Obf_ff>(1, null);
        var row10 = attrs.Obf_ruA<long, Obf_ff>(2, null);
        if (row9 == null || row10 == null)
        {
            return false;
        }
        // Both first values must match before either is written, so a second Install changes
        // nothing and a row holding other ids is left alone.
        if (LuaPatches.ToLong(row9.Obf_ruA<long, object>(1, null)) != oldFirst || LuaPatches.ToLong(row10.Obf_ruA<long, object>(1, null)) != oldSecond)
        {
            return false;
        }
        row9.Obf_luA<long, object>(1, newFirst);
        row10.Obf_luA<long, object>(1, newSecond);
        return true;
    }
}
