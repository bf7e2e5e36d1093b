using Obf_R;
using System;
using UnityEngine;

namespace LansaNix.ClientHooks
{
    /// <summary>
    ///   Reprices the shop in ShopCommodityConfig (commodity id ->
    ///   _kItemPerPrice pair, discount and purchase caps) from F2PRules,
    ///   sets the currency display of the fashion shop rows and adds the
    ///   currency texts. OnInitDatas is then re-run on the config so the
    ///   shop picks up the patched rows.
    /// </summary>
    internal static class ShopPrices
    {
        private const string Config = "m_kCFG_ShopCommodityConfig";

        internal static void Apply(Obf_ff dbm, Obf_ff texts)
        {
            // Any exception ends the pass with a warning. Rows patched before the failure keep
            // their new values, and OnInitDatas is not re-run.
            try
            {
                // Text entries for Crystal and Supporter Token (see F2PRules)
                PassChallenges.Text(texts, LansaNix.Shared.F2PRules.CrystalDescriptionText,
                    LansaNix.Shared.F2PRules.CrystalDescription);
                PassChallenges.Text(texts, LansaNix.Shared.F2PRules.SupporterTokenNameText,
                    LansaNix.Shared.F2PRules.SupporterTokenName);
                PassChallenges.Text(texts, LansaNix.Shared.F2PRules.SupporterTokenDescriptionText,
                    LansaNix.Shared.F2PRules.SupporterTokenDescription);

                // Fashion shop rows display Crystal and Supporter Token.
                var shop = PassChallenges.Values(dbm, "m_kCFG_ShopConfig");
                // A missing ShopConfig or a missing row only skips the currency display, without
                // any log.
                if (shop != null) foreach (var row in LansaNix.Shared.F2PRules.FashionShopRows)
                {
                    var entry = shop.Obf_ruA<long, Obf_ff>(row);
                    if (entry == null) continue;
                    PassChallenges.RawSet(entry, "_kCurrencyDisplay", PassChallenges.List(
                        (long)LansaNix.Shared.F2PRules.Crystal,
                        (long)LansaNix.Shared.F2PRules.SupporterToken));
                }

                var rows = PassChallenges.Values(dbm, Config);
                // Returning here leaves the texts and fashion-row currencies set above in place.
                if (rows == null)
                {
                    Debug.LogWarning("[LansaNix.F2P] ShopCommodityConfig missing; shop prices unchanged");
                    return;
                }
                int n = 0;
                foreach (var rule in LansaNix.Shared.F2PRules.Commodities)
                {
                    var entry = rows.Obf_ruA<long, Obf_ff>(rule.Id);
                    if (entry == null) continue;
                    // Payment 0 keeps the row's current currency, falling back
                    // to Crystal when the row has none
                    var pair = entry.Obf_RuA<Obf_ff>("_kItemPerPrice");
                    object current = pair?.Obf_ruA<long, object>(1);
                    // With Payment 4 the result is 4. With Payment 0 and a current currency of 3
                    // it is 3. With Payment 0 and no pair it is 3.
                    long currency = rule.Payment > 0 ? rule.Payment :
                        current != null ? Convert.ToInt64(current) : 3;
                    // Describe reads the currency back at key 1 and the price at key 2.
                    PassChallenges.RawSet(entry, "_kItemPerPrice", PassChallenges.List(currency, (long)rule.Price));
                    PassChallenges.RawSet(entry, "_iDiscount", 0L);
                    PassChallenges.RawSet(entry, "_iPurchaseTimesLimit", (long)rule.Period);
                    PassChallenges.RawSet(entry, "_iPurchaseNum", (long)rule.Count);
                    n++;
                }
                // Must run after every row is patched so the shop picks up the new values.
                var cfg = dbm.Obf_RuA<Obf_ff>(Config);
                var onInit = cfg?.Obf_RuA<Obf_Ef>("OnInitDatas");
                onInit?.Obf_HuA(cfg);

                // n counts only the rules whose row was found, so "48/50" means two ids were
                // absent.
                Debug.Log("[LansaNix.F2P] " + n + "/" + LansaNix.Shared.F2PRules.Commodities.Length
                    + " shop prices set; Coin Bag now " + Describe(rows, 13123)
                    + ", first outfit " + Describe(rows, 5000002)
                    + ", supporter mount " + Describe(rows, 5000008));
            }
            catch (Exception e)
            {
                Debug.LogWarning("[LansaNix.F2P] shop prices failed: " + e.Message);
            }
        }

        /// <summary>
        /// Returns "?" when the id or its price pair is missing.
        /// </summary>
        private static string Describe(Obf_ff rows, long id)
        {
            var e = rows.Obf_ruA<long, Obf_ff>(id);
            var pair = e?.Obf_RuA<Obf_ff>("_kItemPerPrice");
            if (pair == null) return "?";
            return pair.Obf_ruA<long, object>(2) + " of item " + pair.Obf_ruA<long, object>(1)
                + " (cap " + e.Obf_RuA<object>("_iPurchaseNum") + ")";
        }
    }
}
