/*
 * Int constants between 23014 and 23414, each naming one effect by a guardian or creature prefix.
 */
namespace LansaNix.Server.Game
{
    internal static class GuardianGroup
    {
        internal const int WildcatCharge = 23014;
        internal const int CatVulnerability = 23019;
        internal const int ShinobiStealth = 23022;
        internal const int YinYueJiangLin = 23033;
        internal const int SilverVulnerability = 23035;
        internal const int SoheeReduction = 23134;
        internal const int FairyReactiveShield = 23186;
        internal const int DaedreDebuff = 23194;
        internal const int NightmareDebuff = 23212;
        internal const int PiametteModifier = 23322;
        internal const int XingXingShiKeDebuff = 23362;
        internal const int MarionetteDebuff = 23392;
        internal const int BasiliskDefence = 23412;
        internal const int ScoutDetection = 23414;
        /// <summary>
        /// These are declared out of value order: 23115 follows 23414. Primary and reactive hits
        /// come in consecutive pairs, as do the two mummy curses at 23126 and 23127.
        /// </summary>
        internal const int OwlLightning = 23115;
        internal const int MummyKillCurse = 23126;
        internal const int MummyHitCurse = 23127;
        internal const int LolaPrimaryHit = 23266;
        internal const int LolaReactiveHit = 23267;
        internal const int DullahanPrimaryHit = 23275;
        internal const int DullahanReactiveHit = 23276;
        internal const int SarahPrimaryHit = 23346;
        internal const int SarahFist = 23347;
        internal const int RainbowFire = 23375;
    }
}
