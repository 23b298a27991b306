/*
 * Adds bounty targets to a dungeon: monsters and chests taken from the player's bounty data for
 * the current level. Init fixes the hero whose stats scale the bounty monsters, and a random split
 * of bounties between areas 1 and 2, before base.Init runs. EnterArea spawns that share near the
 * area's monster groups. Killing a bounty monster or striking a bounty chest opens a bounty
 * window, and its completion drops the reward icon. The level counts as clear only when both
 * bounty lists are empty as well.
 */
using UnityEngine;
using Game.Extension;
using System.Collections.Generic;
using Game.Data;
using Game.Context;
using Game.Context.Item;
using Game.Context.Friend;
using Game.Extension.Utils;

public class BountyHunterDungeonController : DungeonController
{
	private List<Actor> bountyMonsters = new List<Actor>();

	private List<Chest> bountyBoxes = new List<Chest>();

	private BountyMonsterInfo[] bountyMonsterInfos;

	private BountyBoxInfo[] bountyBoxInfos;

	private int bountyMonstersInFirstArea = 0;

	private int bountyBoxesInFirstArea = 0;

	/// <summary>
	/// Maps generated object ids ("Monster0", "Monster1", ...) to their bounty data; the ids come
	/// from the map's size at creation.
	/// </summary>
	private Dictionary<string, BountyMonsterInfo> actorBountyMap = new Dictionary<string, BountyMonsterInfo>();

	private Dictionary<string, BountyBoxInfo> chestBountyMap = new Dictionary<string, BountyBoxInfo>();

	/// <summary>
	/// Hero whose stats, with each bounty's missionQuality, set bounty monster properties.
	/// </summary>
	private ActorDataBase propertySource = null;

	public override void Init()
	{
		UserData userData = GlobalMonoSingleton<FriendManager>._Get.userData;
		List<HeroDataBase> list = new List<HeroDataBase>();
		for (int i = 0; i < Constant._Max_TeamHerosCount; i++)
		{
			HeroDataBase hero = GlobalMonoSingleton<FriendManager>._Get.GetMyCharacterDataBySlotIndex(i + 1);
			if (hero != null)
			{
				list.Add(hero);
			}
		}
		// Sorting with SortSourceHero puts the highest-quality hero first, with ties broken by
		// level.
		list.Sort(SortSourceHero);
		propertySource = list[0];
		bountyMonsterInfos = userData._BountyHunters.GetBountyMonstersInDungeon(LevelManager._CurrentId);
		if (bountyMonsterInfos.Length > 0)
		{
			// Range(1, 1000) returns 1 to 999, so area 1 gets between 1 and n of the n bounties;
			// with n = 3 and a roll of 500, 500 % 3 + 1 = 3, leaving none for area 2.
			bountyMonstersInFirstArea = UnityEngine.Random.Range(1, 1000) % bountyMonsterInfos.Length + 1;
		}
		bountyBoxInfos = userData._BountyHunters.GetBountyBoxesInDungeon(LevelManager._CurrentId);
		if (bountyBoxInfos.Length > 0)
		{
			bountyBoxesInFirstArea = UnityEngine.Random.Range(1, 1000) % bountyBoxInfos.Length + 1;
		}
		base.Init();
	}

	public override void KillEnemy(Actor ac)
	{
		if (IsBountyMonster(ac))
		{
			// The id and position are captured before base.KillEnemy, so the deferred window
			// callback reads only these copies and not the actor.
			string objectID = ac._ObjectId;
			Vector3 monsterPos = ac._CachedTransform.position;
			InterfaceManager.DispatchEvent("Activate.BountyWindow", HashParameters.Build("hunterType", actorBountyMap[objectID].hunterType, "onComplete", (System.Action)delegate
			{
				BountyMissionData rewardData = actorBountyMap[objectID].rewardData;
				CreateDropItem(monsterPos, ref rewardData);
			}));
			base.KillEnemy(ac);
			bountyMonsters.Remove(ac);
		}
		else
		{
			base.KillEnemy(ac);
		}
	}

	protected override List<string> GetPreloadList()
	{
		List<string> preloadList = base.GetPreloadList();
		if (bountyMonsterInfos != null)
		{
			for (int i = 0; i < bountyMonsterInfos.Length; i++)
			{
				ActorData actorData = TSingleton<DataManager>._Get.GetActorData(bountyMonsterInfos[i].monsterData.arg2);
				preloadList.AddRange(TSingleton<DataManager>._Get.GetActorPreloadList(actorData.RolePID));
			}
		}
		if (bountyBoxInfos != null)
		{
			preloadList.Add("Chest");
		}
		return preloadList;
	}

	protected override void EnterArea(int areaIndex)
	{
		base.EnterArea(areaIndex);
		AreaInfo areaInfo = GetAreaInfo(areaIndex);
		if (areaInfo == null)
		{
			return;
		}
		MonsterData monsterData = areaInfo.monsterData;
		// Bounty monsters get group ids just after the highest existing group; groups 1 to 3 give
		// 4, 5 and so on. It stays 0 when the area has no monsters.
		int firstBountyGroup = 0;
		if (monsterData.Num > 0)
		{
			for (int i = 0; i < monsterData.groupData.Count; i++)
			{
				firstBountyGroup = Mathf.Max(firstBountyGroup, monsterData.groupData[i].Group);
			}
			firstBountyGroup++;
		}
		if (areaIndex == 1)
		{
			for (int i = 0; i < bountyMonstersInFirstArea; i++)
			{
				CreateBountyMonster(i, firstBountyGroup + i, areaInfo);
			}
			for (int i = 0; i < bountyBoxesInFirstArea; i++)
			{
				CreateBountyBox(i, firstBountyGroup + i, areaInfo);
			}
		}
		else if (areaIndex == 2)
		{
			// Area 2 spawns every bounty left over from the area 1 split.
			for (int i = bountyMonstersInFirstArea; i < bountyMonsterInfos.Length; i++)
			{
				CreateBountyMonster(i, firstBountyGroup + i, areaInfo);
			}
			for (int i = bountyBoxesInFirstArea; i < bountyBoxInfos.Length; i++)
			{
				CreateBountyBox(i, firstBountyGroup + i, areaInfo);
			}
		}
	}

	private bool IsBountyMonster(Actor actor)
	{
		return bountyMonsters.Contains(actor);
	}

	private bool IsBountyBox(Chest chest)
	{
		return bountyBoxes.Contains(chest);
	}

	private void CreateDropItem(Vector3 pos, ref BountyMissionData rewardData)
	{
		string atlas = string.Empty;
		string sprite = string.Empty;
		string name = string.Empty;
		// Fragment rewards read the item id from param2 and the count from param1, which fills the
		// localized name. Reward types not listed here leave atlas, sprite and name empty.
		switch (rewardData.rewardType)
		{
		case MISSION_REWARD.EQUIPMENT:
		{
			EquipData equipData = TSingleton<DataManager>._Get.GetEquipData(rewardData.param1);
			atlas = equipData.atlasName;
			sprite = equipData.spriteName;
			name = equipData.name;
			break;
		}
		case MISSION_REWARD.EQUIP_FRAG:
		{
			EquipData equipData = TSingleton<DataManager>._Get.GetEquipData(rewardData.param2);
			atlas = equipData.atlasName;
			sprite = equipData.spriteName;
			name = string.Format(Localization.Localize("UI_BOUNTY_EQUIP_FRAG"), equipData.name, rewardData.param1);
			break;
		}
		case MISSION_REWARD.HERO_FRAG:
		{
			ActorData actorData = TSingleton<DataManager>._Get.GetActorData(rewardData.param2);
			atlas = actorData.RoleUIAtlas;
			sprite = actorData.RoleUISprite;
			name = string.Format(Localization.Localize("UI_BOUNTY_HERO_FRAG"), actorData.RoleName, rewardData.param1);
			break;
		}
		case MISSION_REWARD.HERO:
		{
			ActorData actorData = TSingleton<DataManager>._Get.GetActorData(rewardData.param1);
			atlas = actorData.RoleUIAtlas;
			sprite = actorData.RoleUISprite;
			name = actorData.RoleName;
			break;
		}
		}
		CreateUIDropItem<BounceDrop>(pos + Vector3.up * 2f, atlas, sprite, name);
	}

	public override bool IsAllEnemyClear()
	{
		// Bounty chests and monsters must also be gone before the level counts as cleared.
		return base.IsAllEnemyClear() && bountyBoxes.Count == 0 && 0 == bountyMonsters.Count;
	}

	public void KillChest(Chest chest, System.Action onComplete)
	{
		// Bounty chests leave the list at once, while the reward and onComplete wait for the
		// window to close. Other chests run onComplete immediately.
		if (bountyBoxes.Contains(chest))
		{
			string objectID = chest._ObjectId;
			Vector3 chestPos = chest._CachedTransform.position;
			InterfaceManager.DispatchEvent("Activate.BountyWindow", HashParameters.Build("hunterType", chestBountyMap[objectID].hunterType, "onComplete", (System.Action)delegate
			{
				BountyMissionData rewardData = chestBountyMap[objectID].rewardData;
				CreateDropItem(chestPos, ref rewardData);
				GeneralUtils.Invoke(ref onComplete);
			}));
			bountyBoxes.Remove(chest);
		}
		else
		{
			GeneralUtils.Invoke(ref onComplete);
		}
	}

	/// <summary>
	/// A struck chest is opened, and goes once its reward window closes.
	/// </summary>
	protected override void Strike(ObjectInstance target, int damage)
	{
		Chest chest = target as Chest;
		// Chests never reach base.Strike, so they take no normal damage.
		if (null == chest)
		{
			base.Strike(target, damage);
			return;
		}
		KillChest(chest, delegate
		{
			UnityUtils.Destroy(chest._CachedGameObject);
		});
	}

	private void CreateBountyBox(int index, int groupIndex, AreaInfo info)
	{
		MonsterData monsterData = info.monsterData;
		// Chests and monsters spawn only in areas that have monster groups, at a randomly chosen
		// group's position offset by the area root.
		if (0 < monsterData.Num)
		{
			GroupData groupData = monsterData.groupData[UnityEngine.Random.Range(0, monsterData.groupData.Count)];
			Vector3 position = new Vector3(groupData.X, 0f, groupData.Z) + info.areaRoot.transform.position;
			UnityUtils.SampleTerrainPosition(ref position, Constant._NavLayerBit_Walkable, 10f);
			// Every bounty chest uses chest type 1 with a random yaw, and sits on the enemy layer
			// so strikes can target it.
			Chest chest = TSingleton<ObjectManager>._Get.CreateChest(1, position, Quaternion.Euler(0f, UnityEngine.Random.Range(0f, 360f), 0f));
			UnityUtils.ChangeLayer(chest._CachedGameObject, Constant._LayerBit_Enemy);
			chest._CachedGameObject.tag = Constant._Tag_Chest;
			chest._CachedTransform.parent = enemyRootNode;
			chest.Init(TSingleton<DataManager>._Get.GetChestData(1));
			// The id comes from the map's current size, so ids run Chest0, Chest1, ... and stay
			// unique for the map key.
			chest.SetObjectID("Chest" + chestBountyMap.Count);
			chestBountyMap.Add(chest._ObjectId, bountyBoxInfos[index]);
			bountyBoxes.Add(chest);
		}
	}

	private void CreateBountyMonster(int index, int groupIndex, AreaInfo info)
	{
		MonsterData monsterData = info.monsterData;
		if (0 < monsterData.Num)
		{
			GroupData groupData = monsterData.groupData[UnityEngine.Random.Range(0, monsterData.groupData.Count)];
			Vector3 position = new Vector3(groupData.X, 0f, groupData.Z) + info.areaRoot.transform.position;
			MonsterDataBase monsterDataBase = new MonsterDataBase();
			monsterDataBase._ID = bountyMonsterInfos[index].monsterData.arg2;
			Actor actor = CreateActor(monsterDataBase._ID, position, Quaternion.identity, enemyRootNode, Constant._Tag_Monster, Constant._LayerBit_Enemy);
			PropertyComponent component = UnityUtils.AddComponent<PropertyComponent>(actor._CachedGameObject);
			// Stats come from the source hero and this bounty's quality, not from the monster's
			// own data.
			Formula.InitBountyMonsterProperty(ref component, propertySource, bountyMonsterInfos[index].missionQuality);
			component.Init(actor);
			actor._CachedTransform.Rotate(Vector3.up, groupData.FaceAroundY);
			actor.Init(monsterDataBase);
			// Bounty monsters appear 1.5 times their configured scale, and their name label is
			// raised through the Activate.Name event.
			actor.SetScale(Vector3.one * monsterDataBase._ActorData.scale * 1.5f);
			actor.SetObjectID("Monster" + actorBountyMap.Count);
			actor.SetGroupID(groupIndex);
			actorBountyMap.Add(actor._ObjectId, bountyMonsterInfos[index]);
			enemyActors.Add(actor);
			bountyMonsters.Add(actor);
			InterfaceManager.DispatchEvent("Activate.Name", HashParameters.Build("actor", actor, "name", bountyMonsterInfos[index].monsterData.name));
		}
	}

	/// <summary>
	/// Nulls sort last; otherwise higher RoleQuality comes first, then higher _Level.
	/// </summary>
	private int SortSourceHero(ActorDataBase a, ActorDataBase b)
	{
		if (a == null)
		{
			return 1;
		}
		if (b == null)
		{
			return -1;
		}
		if (a == b)
		{
			return 0;
		}
		if (a._ActorData.RoleQuality > b._ActorData.RoleQuality)
		{
			return -1;
		}
		if (a._ActorData.RoleQuality < b._ActorData.RoleQuality)
		{
			return 1;
		}
		if (a._Level > b._Level)
		{
			return -1;
		}
		if (a._Level < b._Level)
		{
			return 1;
		}
		return 0;
	}
}
