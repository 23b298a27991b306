/*
 * Compile-time values for team limits, friend points, layer numbers and tag strings. Being const,
 * they are built into every place that uses them.
 */
namespace Game.Extension.Utils
{
    public static class Constant
    {
        public const int _Max_TeamHerosCount = 5;
        public const int _Constraint_Synthesis_Quality = 3;
        public const uint _Max_FriendPoint = 1000u;
        public const int _LayerBit_Player = 8;
        public const int _LayerBit_Enemy = 9;
        public const int _NavLayerBit_Walkable = 1;
        /// <summary>
        /// The tags are compared ordinally, as in Actor.Die, which checks its GameObject's tag
        /// against _Tag_Player.
        /// </summary>
        public const string _Tag_Player = "Player";
        public const string _Tag_Boss = "Boss";
        public const string _Tag_Monster = "Monster";
        public const string _Tag_Chest = "Chest";
    }
}
