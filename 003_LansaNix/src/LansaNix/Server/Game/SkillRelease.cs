/*
 * Holds two separate code sets: release shapes valued 1 to 8, and target kinds valued 1 and 2.
 */
namespace LansaNix.Server.Game
{
    internal static class SkillRelease
    {
        internal const int Lock = 1;
        internal const int FixCircle = 2;
        internal const int FixRect = 3;
        internal const int Fan = 4;
        internal const int Arrow = 5;
        internal const int Rect360 = 6;
        internal const int DragRect = 7;
        internal const int DragCircle = 8;

        /// <summary>
        /// These reuse values 1 and 2 from the shape set, so a target code and a shape code cannot
        /// be told apart by value alone.
        /// </summary>
        internal const int SingleTarget = 1;
        internal const int Area = 2;
    }
}
