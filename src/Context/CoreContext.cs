using Game.Extension.Utils;

namespace Game.Context
{
    /// <summary>
    /// The game's state shared across screens and levels.
    /// </summary>
    public class CoreContext : TSingleton<CoreContext>
    {
        public Recorder _Recorder = new Recorder();

        public uint _CurrentLevelID;

        /// <summary>
        /// Enters the level with the id; LevelManager creates the controller that runs it.
        /// </summary>
        public void EnterLevel(uint levelId)
        {
            _CurrentLevelID = levelId;
            LevelManager.CreateLevel(levelId);
        }
    }
}
