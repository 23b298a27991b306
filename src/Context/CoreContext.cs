using Game.Extension.Utils;

namespace Game.Context
{
    /// <summary>
    /// The game's state shared across screens and levels.
    /// </summary>
    public class CoreContext : TSingleton<CoreContext>
    {
        public Recorder _Recorder = new Recorder();

        /// <summary>
        /// The furthest level the player has reached, and that level when the unlocks were last shown.
        /// </summary>
        public uint _CurrentLevelID;
        public uint _PrevLevelID;

        /// <summary>
        /// Whether the dungeon's level (id chapter * 100 + dungeon) was reached since _PrevLevelID.
        /// </summary>
        public bool IsDungeonFirstUnlocked(int chapter, int dungeon)
        {
            uint levelID = (uint)(chapter * 100 + dungeon);
            return _PrevLevelID < levelID && levelID <= _CurrentLevelID;
        }
    }
}
