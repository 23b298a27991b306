/*
 * Holds the bounty monsters and chests read from the sign-in reply and answers per-dungeon queries
 * over them. ReadBaseInfo appends rows to the two lists without clearing them first, so every call
 * adds to what earlier calls read. The query methods filter by dungeon id and return new arrays,
 * leaving the lists unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game.Data;
using Game.Extension.Utils;

namespace Game.Context.Friend
{
    /// <summary>
    /// The player's bounty missions: monsters to hunt and chests to find, each in a dungeon.
    /// </summary>
    public class BountyHunters
    {
        public List<BountyMonsterInfo> _Monsters = new List<BountyMonsterInfo>();
        public List<BountyBoxInfo> _Boxes = new List<BountyBoxInfo>();

        /// <summary>
        /// Reads the missions of the sign-in answer, "BountyMonsters" and "BountyBoxes": one table of fields each.
        /// </summary>
        public void ReadBaseInfo(Hashtable baseInfo)
        {
            // A missing "BountyMonsters" list reads as empty, and so does a missing "BountyBoxes"
            // below; the foreach casts each element to Hashtable, so an element that is not a
            // table throws.
            foreach (Hashtable row in baseInfo.Get("BountyMonsters", new ArrayList()))
            {
                _Monsters.Add(new BountyMonsterInfo
                {
                    dungeonId = row.Get<uint>("dungeonId"),
                    hunterType = row.Get<int>("hunterType"),
                    missionQuality = row.Get<int>("missionQuality"),
                    monsterData = new BountyMonsterData { arg2 = row.Get<uint>("monsterId"), name = row.Get<string>("name") },
                    rewardData = ReadReward(row),
                });
            }
            foreach (Hashtable row in baseInfo.Get("BountyBoxes", new ArrayList()))
            {
                _Boxes.Add(new BountyBoxInfo { dungeonId = row.Get<uint>("dungeonId"), hunterType = row.Get<int>("hunterType"), rewardData = ReadReward(row) });
            }
        }

        static BountyMissionData ReadReward(Hashtable row)
        {
            return new BountyMissionData
            {
                rewardType = Enum.Parse<MISSION_REWARD>(row.Get<string>("rewardType")),
                param1 = row.Get<uint>("param1"),
                param2 = row.Get<uint>("param2"),
            };
        }

        public BountyMonsterInfo[] GetBountyMonstersInDungeon(uint dungeonId)
        {
            // Gives an empty array when no monster is in the dungeon; matches keep the order they
            // had in the list.
            return _Monsters.FindAll(m => m.dungeonId == dungeonId).ToArray();
        }

        public BountyBoxInfo[] GetBountyBoxesInDungeon(uint dungeonId)
        {
            return _Boxes.FindAll(b => b.dungeonId == dungeonId).ToArray();
        }
    }
}
