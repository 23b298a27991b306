using Game.Data;
using Game.Extension.Utils;

namespace Game.Context.Item
{
    /// <summary>
    /// An actor the player meets: its config id, its unique id and its level.
    /// </summary>
    public class ActorDataBase
    {
        public uint _ID;
        public uint _UniqueID;
        public uint _Level;

        public ActorData _ActorData
        {
            get { return TSingleton<DataManager>._Get.GetActorData(_ID); }
        }
    }
}
