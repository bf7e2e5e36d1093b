/*
 * Puts a confirmation step in front of two trade actions. Install stores the widget's current
 * _clickBuy and _clickOnShelf values and, for each one found, sets OnBuy or OnShelf in its place.
 * A click builds a Pending from the widget, and Ask parks it in _pending, sends a request to the
 * plugin and arms a 3.5-second fallback. Whichever comes first, a matching Average or the
 * fallback, calls Show, which shows the question with Go as the confirm action. Go calls the
 * stored handler with _passing set, so the wrapper lets that call through. Only one Pending is
 * held, and a newer click replaces it.
 */
using System;
using System.Globalization;
using Obf_R;
using UnityEngine;

namespace LansaNix.ClientHooks
{
    /// <summary>
    /// Asks one confirmation before the client buys from a vendor or puts an item on sale.
    /// Buying goes through the widget's _clickBuy, listing through _clickOnShelf; both are
    /// wrapped so the original runs only once the player confirms.
    ///
    /// The average comes from the plugin, which may answer by the item's name as well as
    /// by the id the row carries.
    /// </summary>
    internal static class TradeGuard
    {
        /// <summary>
        /// Kept in static fields so the delegate objects given to Obf_luA stay reachable for the
        /// life of the class.
        /// </summary>
        private static readonly LuaPatches.SelfMethod BuyWrapper = OnBuy;
        private static readonly LuaPatches.SelfMethod ShelfWrapper = OnShelf;
        /// <summary>
        /// Stored values for "_clickBuy" and "_clickOnShelf"; the wrappers and Go call them, and
        /// each name is only replaced when its value is non-null.
        /// </summary>
        private static Obf_Ef _buy;
        private static Obf_Ef _shelf;
        /// <summary>
        /// The one trade waiting for an answer: Ask sets it, Show clears it, and Average ignores
        /// answers while it is null.
        /// </summary>
        private static Pending _pending;
        /// <summary>
        /// True only while Go runs a stored handler, so a nested call into OnBuy or OnShelf goes
        /// straight through instead of asking again; Go resets it in a finally.
        /// </summary>
        private static bool _passing;
        private const double Warning = 0.30;

        internal static void Install(LA_LuaManager manager, Obf_ff global)
        {
            var widget = LuaPatches.Module(manager, global,
                "ui_sys_tradecell_availablewidgetctrl");
            _buy = widget?.Obf_RuA<Obf_Ef>("_clickBuy");
            _shelf = widget?.Obf_RuA<Obf_Ef>("_clickOnShelf");
            if (_buy != null) widget.Obf_luA<string, LuaPatches.SelfMethod>("_clickBuy", BuyWrapper);
            if (_shelf != null) widget.Obf_luA<string, LuaPatches.SelfMethod>("_clickOnShelf", ShelfWrapper);
            Debug.Log($"[LansaNix.TradeGuard] buy {_buy != null}, sale {_shelf != null}");
        }

        /// <summary>
        /// Any failure reads as 0, which Ask treats as missing, so the question is skipped.
        /// </summary>
        private static long Read(Obf_ff self, string path)
        {
            try { return LuaPatches.ToLong(self.Obf_LuA<object>(path)); }
            catch { return 0; }
        }

        private static void OnBuy(Obf_ff self)
        {
            if (_passing) { _buy.Obf_HuA(self); return; }
            // If building the Pending throws, the action runs at once without a question rather
            // than being lost.
            try
            {
                var item = Read(self, "m_kTradeData.iItemId");
                // Count is at least 1: an m_iNum of 0, or one that fails to read, gives 1.
                Ask(new Pending {
                    Sale = false,
                    Key = item.ToString(CultureInfo.InvariantCulture),
                    Price = Read(self, "m_kTradeData.iPrice"),
                    Count = Math.Max(1, Read(self, "m_iNum")),
                    Go = () => { _passing = true; try { _buy.Obf_HuA(self); } finally { _passing = false; } },
                });
            }
            catch (Exception ex) { Debug.LogWarning($"[LansaNix.TradeGuard] buy: {ex.Message}"); _buy.Obf_HuA(self); }
        }

        /// <summary>Price and count are what the two boxes hold right now.</summary>
        private static long WidgetNum(Obf_ff self, string field)
        {
            try
            {
                var box = self.Obf_RuA<Obf_ff>(field);
                var read = box?.Obf_RuA<Obf_Ef>("GetNum");
                var result = read?.Obf_HuA(box);
                // The first value GetNum returns is the number; no values, or any failure, give 0.
                return result != null && result.Length > 0 ? LuaPatches.ToLong(result[0]) : 0;
            }
            catch { return 0; }
        }

        private static void OnShelf(Obf_ff self)
        {
            if (_passing) { _shelf.Obf_HuA(self); return; }
            try
            {
                var item = Read(self, "m_kItemInfo.iItemId");
                // The id may sit under m_kItemInfo or m_kTradeData; the second is tried when the
                // first gives 0.
                if (item == 0) item = Read(self, "m_kTradeData.iItemId");
                var price = WidgetNum(self, "m_kPriceWidget");
                var count = WidgetNum(self, "m_kNumWidget");
                // A box count of 0 or less falls back to m_iNum, at least 1.
                if (count <= 0) count = Math.Max(1, Read(self, "m_iNum"));
                Debug.Log($"[LansaNix.TradeGuard] sale {item} x{count} at {price}");
                Ask(new Pending {
                    Sale = true,
                    Key = item.ToString(CultureInfo.InvariantCulture),
                    Price = price,
                    Count = count,
                    Go = () => { _passing = true; try { _shelf.Obf_HuA(self); } finally { _passing = false; } },
                });
            }
            catch (Exception ex) { Debug.LogWarning($"[LansaNix.TradeGuard] sale: {ex.Message}"); _shelf.Obf_HuA(self); }
        }

        /// <summary>Asks the plugin for the game's average, then shows the question. If the
        /// answer never comes, the question goes out without a price rather than silently
        /// swallowing the action.</summary>
        private static void Ask(Pending pending)
        {
            // With no id or a price of 0 or less there is nothing to compare, so the action runs
            // at once.
            if (pending.Key.Length == 0 || pending.Key == "0" || pending.Price <= 0) { pending.Go(); return; }
            _pending = pending;
            // Buys send only the id; sales add price and count. Example: selling 3 of item 1201 at
            // 500 sends "tradeavg:1201:500:3".
            NativeIdleShop.Request($"tradeavg:{pending.Key}" + (pending.Sale ? $":{pending.Price}:{pending.Count}" : ""));
            // The fallback shows the question with no average, but only if this same Pending is
            // still waiting; one already shown or replaced is left alone.
            NativeIdleShop.LaterCheck(3.5f, () => { if (ReferenceEquals(_pending, pending)) Show(pending, 0); });
        }

        internal static void Average(long item, long average, string name, long fee)
        {
            var p = _pending;
            if (p == null) return;
            // The answer may be keyed by the item's name instead of the row's id.
            if (p.Key != item.ToString(CultureInfo.InvariantCulture) &&
                !string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase)) return;
            if (!string.IsNullOrEmpty(name)) p.Name = name;
            p.Fee = fee;
            Show(p, average);
        }

        private static void Show(Pending p, long average)
        {
            // Cleared first so a late answer or the fallback cannot show the same question again.
            _pending = null;
            var total = p.Price * p.Count;
            var item = p.Name.Length > 0 ? p.Name : "o item";
            var message = p.Sale
                ? $"Anunciar {p.Count} × {item} a {Zeny(p.Price)} cada.\nSe vender tudo, você recebe {Zeny(total)} ({NativeIdleShop.Words(total)} zeny) pelo Correio."
                  + (p.Fee > 0 ? $"\nTaxa de anúncio agora: {p.Fee.ToString("N0", CultureInfo.GetCultureInfo("pt-BR"))} Moeda Cunhada." : "")
                : $"Comprar {p.Count} × {item} a {Zeny(p.Price)} cada.\nSai da carteira: {Zeny(total)} ({NativeIdleShop.Words(total)} zeny).";
            var comparable = average > 0;
            // A sale is flagged below 70% of the average, a buy above 130%. Example: with an
            // average of 1000, a sale at 600 is flagged because 600 < 700.
            var away = comparable && (p.Sale ? p.Price < average * 0.70 : p.Price > average * 1.30);
            if (comparable) message += $"\nMédia recente: {Zeny(average)}.";
            var note = "";
            if (away)
            {
                // Distance from the average in whole percent. Example: |600 − 1000| × 100 / 1000 =
                // 40.
                var off = (long)Math.Round(Math.Abs(p.Price - average) * 100.0 / average);
                note = p.Sale ? $"Entendi: {off}% abaixo da média" : $"Entendi: {off}% acima da média";
            }
            NativeIdleShop.LocalAsk(p.Sale ? "Confirmar anúncio" : "Confirmar compra", message,
                p.Sale ? "Anunciar" : "Comprar", note, p.Go);
        }

        /// <summary>
        /// Brazilian grouping uses dots: 1500 becomes "1.500 zeny".
        /// </summary>
        private static string Zeny(long value) => value.ToString("N0", CultureInfo.GetCultureInfo("pt-BR")) + " zeny";

        /// <summary>
        /// Key is the id as invariant text; Name and Fee come from the plugin's answer, and Fee
        /// appears only on sales when above 0.
        /// </summary>
        private sealed class Pending
        {
            public bool Sale;
            public string Key = "", Name = "";
            public long Price, Count, Fee;
            public Action Go;
        }
    }
}
