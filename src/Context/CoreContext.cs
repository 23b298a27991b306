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
        /// The level last entered, and that level when the unlocks were last shown.
        /// </summary>
        public uint _CurrentLevelID;
        public uint _PrevLevelID;

        /// <summary>
        /// Enters the level with the id; LevelManager creates the controller that runs it.
        /// </summary>
        public void EnterLevel(uint levelId)
        {
            _CurrentLevelID = levelId;
            LevelManager.CreateLevel(levelId);
        }

        /// <summary>
        /// Leaves the level, for the lobby ("LOBBY") or for the account sign-in ("LAUNCH").
        /// </summary>
        public void ExitLevel(HashParameters parameters)
        {
            LevelManager.DestroyLevel();
            if (parameters.Get("state", "") == "LOBBY")
            {
                InterfaceManager.PopInterface<LobbyInterface>();
            }
        }

        /// <summary>
        /// Whether the dungeon's level (id chapter * 1000 + dungeon) was reached since _PrevLevelID.
        /// </summary>
        public bool IsDungeonFirstUnlocked(int chapter, int dungeon)
        {
            uint levelID = (uint)(chapter * 1000 + dungeon);
            return _PrevLevelID < levelID && levelID <= _CurrentLevelID;
        }
    }
}
