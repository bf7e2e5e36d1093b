/*
 * Int codes naming actions and effects such as walking, attacks, skill chant and cast, damage,
 * item use and revive.
 */
namespace LansaNix.Server.Game
{
    internal static class ForbiddenState
    {
        public const int Walk = 3;
        public const int CastSkill = 4;
        public const int NormalAttack = 5;
        public const int Damage = 9;
        public const int UseItem = 12;
        public const int SkillChant = 14;
        public const int SkillCast = 15;
        public const int Revive = 16;
    }
}
