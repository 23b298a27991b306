using System.Collections.Generic;
using Game.Data;

namespace Game.Context.Friend
{
    /// <summary>
    /// The player's bounty missions: monsters to hunt and chests to find, each in a dungeon.
    /// </summary>
    public class BountyHunters
    {
        public List<BountyMonsterInfo> _Monsters = new List<BountyMonsterInfo>();
        public List<BountyBoxInfo> _Boxes = new List<BountyBoxInfo>();

        public BountyMonsterInfo[] GetBountyMonstersInDungeon(uint dungeonId)
        {
            return _Monsters.FindAll(m => m.dungeonId == dungeonId).ToArray();
        }

        public BountyBoxInfo[] GetBountyBoxesInDungeon(uint dungeonId)
        {
            return _Boxes.FindAll(b => b.dungeonId == dungeonId).ToArray();
        }
    }
}
