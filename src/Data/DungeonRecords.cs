using System.Collections.Generic;

namespace Game.Data
{
    /// <summary>
    /// A dungeon level: its map, where the players start, and its areas in the order they are fought.
    /// </summary>
    public class DungeonData
    {
        public uint id;
        public string levelBundle;
        public int levelNameIndex;
        public string startPoint;
        public List<MonsterData> areas;
    }

    /// <summary>
    /// An area's monsters: the name of the area's root in the map and one monster at each group point.
    /// </summary>
    public class MonsterData
    {
        public string areaRoot;
        public List<GroupData> groupData;

        public int Num
        {
            get { return groupData.Count; }
        }
    }

    /// <summary>
    /// A monster of a group, at an offset from the area's root.
    /// </summary>
    public class GroupData
    {
        public int Group;
        public uint id;
        public float X, Z, FaceAroundY;
    }

    public class ChestData
    {
        public int id;
        public string name;
    }
}
