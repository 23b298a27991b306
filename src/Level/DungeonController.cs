using System.Collections.Generic;
using Game.Context.Friend;
using Game.Context.Item;
using Game.Data;
using Game.Extension.Utils;
using UnityEngine;

/// <summary>
/// A level of areas fought in turn, read from the dungeon table: the first area's monsters come as the
/// level is made, the next area's once every enemy is gone, and clearing the last area wins the level.
/// </summary>
public class DungeonController : LevelController
{
    public class AreaInfo
    {
        public GameObject areaRoot;
        public MonsterData monsterData;
    }

    private DungeonData dungeon;
    private List<AreaInfo> areas = new List<AreaInfo>();
    private int currentArea;

    public override void Init()
    {
        base.Init();
        LevelManager._IsLevelControlEnable = false;
        // The bounty window and the name screen have to exist before a bounty is made or won, as they listen for
        // "Activate.Name" and "Activate.BountyWindow".
        InterfaceManager.ShowInterface<BountyWindowInterface>(false);
        InterfaceManager.ShowInterface<NameInterface>(false);
        dungeon = TSingleton<DataManager>._Get.GetDungeonData(LevelManager._CurrentId);
        LoadLevel(dungeon.levelBundle, dungeon.levelNameIndex, true);
        foreach (MonsterData monsterData in dungeon.areas)
        {
            areas.Add(new AreaInfo { areaRoot = GameObject.Find(monsterData.areaRoot), monsterData = monsterData });
        }
    }

    protected override List<string> GetPreloadList()
    {
        List<string> list = new List<string>();
        FriendManager friendManager = GlobalMonoSingleton<FriendManager>._Get;
        foreach (uint uniqueId in friendManager.userData._MyTeams._BattleTeam)
        {
            if (uniqueId != 0u)
            {
                list.AddRange(TSingleton<DataManager>._Get.GetActorPreloadList(friendManager.GetMyCharacterData(uniqueId)._ActorData.RolePID));
            }
        }
        foreach (MonsterData monsterData in dungeon.areas)
        {
            foreach (GroupData groupData in monsterData.groupData)
            {
                list.AddRange(TSingleton<DataManager>._Get.GetActorPreloadList(groupData.id));
            }
        }
        return list;
    }

    protected override void Create()
    {
        Transform start = GameObject.Find(dungeon.startPoint).transform;
        CreatePlayers(start.position, start.rotation);
        CreateAttackTargetEfx();
        EnterArea(1);
        InterfaceManager.DispatchEvent("Activate.Start", HashParameters.Build("onComplete", (System.Action)delegate
        {
            LevelManager._IsLevelControlEnable = true;
            levelState = LEVEL_STATE.EXECUTE;
        }));
    }

    protected override void DoUpdate()
    {
        if (!IsAllEnemyClear())
        {
            return;
        }
        if (currentArea < areas.Count)
        {
            EnterArea(currentArea + 1);
        }
        else
        {
            levelState = LEVEL_STATE.SUCCEED;
        }
    }

    protected override void DoSucceed()
    {
        LevelManager._IsLevelControlEnable = false;
        InterfaceManager.DispatchEvent("Activate.LevelEnd", HashParameters.Build("levelId", LevelManager._CurrentId, "endReason", LEVEL_END_REASON.LEVEL_SUCCEED));
    }

    /// <summary>
    /// The area by its number from 1, or null past the dungeon's areas.
    /// </summary>
    protected AreaInfo GetAreaInfo(int areaIndex)
    {
        return areaIndex < 1 || areaIndex > areas.Count ? null : areas[areaIndex - 1];
    }

    protected virtual void EnterArea(int areaIndex)
    {
        currentArea = areaIndex;
        AreaInfo areaInfo = GetAreaInfo(areaIndex);
        if (null == areaInfo)
        {
            return;
        }
        foreach (GroupData groupData in areaInfo.monsterData.groupData)
        {
            MonsterDataBase monster = new MonsterDataBase();
            monster._ID = groupData.id;
            Vector3 position = areaInfo.areaRoot.transform.position + new Vector3(groupData.X, 0f, groupData.Z);
            Actor actor = CreateActor(monster._ActorData.RolePID, position, Quaternion.Euler(0f, groupData.FaceAroundY, 0f), enemyRootNode, Constant._Tag_Monster, Constant._LayerBit_Enemy);
            PropertyComponent component = UnityUtils.AddComponent<PropertyComponent>(actor._CachedGameObject);
            Formula.InitActorProperty(ref component, monster);
            component.Init(actor);
            actor.Init(monster);
            actor.SetGroupID(groupData.Group);
            enemyActors.Add(actor);
        }
    }

    public virtual bool IsAllEnemyClear()
    {
        return 0 == enemyActors.Count;
    }

    /// <summary>
    /// Puts the reward's icon and name up at the position, made from the placeholder prefab GUI/DropItem.
    /// </summary>
    protected void CreateUIDropItem<T>(Vector3 position, string atlas, string sprite, string name) where T : BounceDrop
    {
        T drop = UnityUtils.LoadGenerate<T>("GUI/DropItem");
        drop._CachedTransform.parent = efxRootNode;
        drop._CachedTransform.position = position;
        drop.Init(atlas, sprite, name);
    }
}
