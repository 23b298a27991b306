using Game.Extension.Utils;

namespace Game.Context
{
    /// <summary>
    /// The game's state shared across screens and levels.
    /// </summary>
    public class CoreContext : TSingleton<CoreContext>
    {
        public Recorder _Recorder = new Recorder();
    }
}
