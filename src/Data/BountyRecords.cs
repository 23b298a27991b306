namespace Game.Data
{
    public enum MISSION_REWARD
    {
        EQUIPMENT,
        EQUIP_FRAG,
        HERO_FRAG,
        HERO,
    }

    /// <summary>
    /// A bounty's reward. EQUIPMENT and HERO name the item in param1; the fragments give param1 pieces of
    /// param2.
    /// </summary>
    public class BountyMissionData
    {
        public MISSION_REWARD rewardType;
        public uint param1, param2;
    }

    /// <summary>
    /// The monster to hunt: its actor id (arg2) and the name shown over it.
    /// </summary>
    public class BountyMonsterData
    {
        public uint arg2;
        public string name;
    }

    public class BountyMonsterInfo
    {
        public uint dungeonId;
        public int hunterType;
        public int missionQuality;
        public BountyMonsterData monsterData;
        public BountyMissionData rewardData;
    }

    public class BountyBoxInfo
    {
        public uint dungeonId;
        public int hunterType;
        public BountyMissionData rewardData;
    }
}
