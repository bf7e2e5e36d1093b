/*
 * Holds the free-to-play shop constants that ShopPrices.Apply copies into the client's game
 * config. Each of the three text ids is paired with its string and written as a text entry.
 * Crystal and SupporterToken fill the currency display of each FashionShopRows row. Apply then
 * walks Commodities in order and looks up each Id in ShopCommodityConfig, skipping ids with no
 * row. For each row it finds, it overwrites the price pair, discount, purchase limit and count,
 * and then re-runs the config's OnInitDatas.
 */
namespace LansaNix.Shared
{
    /// <summary>
    ///   Free-to-play shop rules: currency ids, challenge rewards, the texts
    ///   for the server's currencies and the commodity price table applied
    ///   by the client hooks.
    /// </summary>
    public static class F2PRules
    {
        /// <summary>Crystal currency id.</summary>
        public const int Crystal = 3;
        /// <summary>Meow Fish Jerky item id.</summary>
        public const int MeowFishJerky = 1250717;

        /// <summary>Crystals for each completed challenge.</summary>
        public const int DailyChallengeCrystals = 20;
        public const int WeeklyChallengeCrystals = 80;
        public const int WeeklyChallengeJerky = 1;
        public const int MvpCrystals = 20;
        /// <summary>
        /// Currency id 4, used both as the Payment of the supporter items below and as the second
        /// entry of the fashion rows' currency display.
        /// </summary>
        public const int SupporterToken = 4;

        // "Supporter Token" name and description text ids.
        public const long SupporterTokenNameText = 12390000245L;
        /// <summary>
        /// Apply passes each text id together with the string declared just after it, so an id and
        /// its string must stay in step.
        /// </summary>
        public const long SupporterTokenDescriptionText = 12390100004L;
        public const string SupporterTokenName = "Supporter Token";
        public const string SupporterTokenDescription =
            "A thank-you for supporting the server: supporters earn one with "
            + "every Crystal. Buys Supporter cosmetics in the Fashion tab; "
            + "it has no other use.";

        public const long CrystalDescriptionText = 12390100003L;
        public const string CrystalDescription =
            "Earned by playing: daily and weekly pass challenges (type /pass) "
            + "and MVP fights. Spend it in the Crystal Shop and the Fashion tab.";

        /// <summary>
        /// Purchase-period values stored in Commodity.Period; Apply writes them unchanged, as long,
        /// into the row's _iPurchaseTimesLimit field.
        /// </summary>
        private const int None = 0;
        private const int Weekly = 2;
        private const int Lifetime = 4;

        public sealed class Commodity
        {
            /// <summary>
            /// Count goes to the row's _iPurchaseNum, and Price becomes the second element of its
            /// _kItemPerPrice pair; the row's _iDiscount is always reset to 0, so Price is the
            /// final shown price.
            /// </summary>
            public readonly int Id, Price, Period, Count;
            /// <summary>
            /// Any value above 0 replaces the row's currency. With 0, Apply reads element 1 of the
            /// row's existing pair, and falls back to 3, the same value as Crystal, when there is
            /// no pair or no element.
            /// </summary>
            public readonly int Payment; // 0 = keep the client's own currency
            /// <summary>
            /// Payment defaults to 0, so only the supporter rows, which pass SupporterToken, change
            /// the currency.
            /// </summary>
            public Commodity(int id, int price, int period, int count,
                             int payment = 0)
            {
                Id = id; Price = price; Period = period; Count = count;
                Payment = payment;
            }
        }

        /// <summary>
        /// For example, the coin bag rule (13123, 1000, Weekly, 1) sets that row's pair to (its
        /// current currency, 1000), its purchase limit to 2 and its count to 1. Ids missing from
        /// the config are skipped and are not counted in the logged total.
        /// </summary>
        public static readonly Commodity[] Commodities = new[]
        {
            // -- weekly-capped packs ------------------------------------------
            new Commodity(13101,  400, Weekly,   2),
            new Commodity(13102,   10, Weekly,  20),
            new Commodity(13103,   10, Weekly,  20),
            new Commodity(13104,  300, Weekly,   2),
            new Commodity(13105,  300, Weekly,   2),
            new Commodity(13106,   50, Weekly,   5),
            // -- weekly set offers ------------------------------------------
            new Commodity(13108,  560, Weekly,   1),
            new Commodity(13109,   80, Weekly,   2),
            new Commodity(13110,  270, Weekly,   3),
            // -- the coin bag, once a week ----------------------------------
            new Commodity(13123, 1000, Weekly,   1),
            // -- top-ups ----------------------------------------------------
            new Commodity( 13501,  50, Lifetime, 1),
            new Commodity( 13502,  50, Lifetime, 1),
            new Commodity( 13503,  75, Lifetime, 1),
            new Commodity( 13504,  40, Lifetime, 1),
            new Commodity( 13505,  40, Lifetime, 1),
            new Commodity( 13506,  40, Lifetime, 1),
            new Commodity( 13507,  15, None,     0),
            new Commodity( 13508,  15, None,     0),
            new Commodity( 13509,  15, None,     0),
            new Commodity( 13510,  15, None,     0),
            new Commodity( 13511,  15, None,     0),
            new Commodity( 13512,  15, None,     0),
            new Commodity( 13513,  15, None,     0),
            // -- fashion outfits --------------------------------------------
            new Commodity( 5000002, 450, Lifetime, 0),
            new Commodity( 5000003, 450, Lifetime, 0),
            new Commodity( 5000004, 450, Lifetime, 0),
            new Commodity( 5000005, 450, Lifetime, 0),
            new Commodity( 5000006, 450, Lifetime, 0),
            new Commodity( 5000007, 160, Lifetime, 0),
            // -- supporter items, paid in Supporter Tokens ------------------
            new Commodity( 5000008, 600, Lifetime, 0, SupporterToken),
            new Commodity( 5000012, 600, Lifetime, 0, SupporterToken),
            new Commodity( 5000013, 600, Lifetime, 0, SupporterToken),
            new Commodity( 5000014, 600, Lifetime, 0, SupporterToken),
            new Commodity( 5000037, 320, Lifetime, 0, SupporterToken),
            // -- further fashion items --------------------------------------
            new Commodity( 5000009, 500, Lifetime, 0),
            new Commodity( 5000010, 500, Lifetime, 0),
            new Commodity( 5000011, 500, Lifetime, 0),
            new Commodity( 5000038, 250, Lifetime, 0),
            new Commodity( 5000015, 120, Lifetime, 0),
            new Commodity( 5000017, 320, Lifetime, 0),
            new Commodity( 5000018, 320, Lifetime, 0),
            new Commodity( 5000020, 120, Lifetime, 0),
            new Commodity( 5000024, 120, Lifetime, 0),
            new Commodity( 5000025, 120, Lifetime, 0),
            new Commodity( 5000030, 450, Lifetime, 0),
            new Commodity( 5000031, 450, Lifetime, 0),
            new Commodity( 5000032, 160, Lifetime, 0),
            new Commodity( 5000033, 160, Lifetime, 0),
            new Commodity( 5000034, 160, Lifetime, 0),
            new Commodity( 5000035, 160, Lifetime, 0),
        };

        /// <summary>Which tab rows in ShopConfig get their currency display
        ///   set to (Crystal, Supporter Token).</summary>
        public static readonly int[] FashionShopRows = { 25, 26, 33, 36, 39, 410 };
    }
}
