/*
 * Runs a boss level. Init loads the ship boss data and the level; Create spawns the players, the
 * boss and one attack trigger per boss area; DoBossReady hands control to the player once the
 * boss's entrance ends. During play the boss drives Callout, CreateGimmick and WideAttack, which
 * spawn waves, hazards and area strikes at random points in the player's area. Damage to the boss
 * and elapsed time add up to the score shown on failure. Player control stays off
 * (LevelManager._IsLevelControlEnable) from Init until the start sequence in DoBossReady
 * completes.
 */
using UnityEngine;
using Game.Data;
using System.Collections;
using System.Collections.Generic;
using Game.Context;
using Game.Context.Item;
using Game.Context.Friend;
using Game.Extension;
using Game.Extension.Utils;

public class BossController : LevelController
{
	/// <summary>
	/// Attack triggers keyed by boss area id; filled in Create and read by WideAttack and
	/// GetObjectCurrentArea.
	/// </summary>
	private Dictionary<int, BossAreaAttackTrigger> areaSet = new Dictionary<int, BossAreaAttackTrigger>();

	private GameObject areaRoot = null;

	private BossLevelData bossLevel = null;

	private DataSet_BossArea bossArea = null;

	private DataSet_BossAreaPoint bossAreaPoint = null;

	private Boss boss = null;

	/// <summary>
	/// Callout ids for the boss; loaded on the first Callout call and reused afterwards.
	/// </summary>
	private uint[] calloutArray = null;

	private bool calloutRandom = false;

	/// <summary>
	/// Counts completed callout spawns; _Round exposes it.
	/// </summary>
	private int calloutWave = 0;

	/// <summary>
	/// Number of callout actors still alive from the last wave; CanCallout allows a new wave only
	/// at zero.
	/// </summary>
	private int currentCalloutMaxCount = 0;

	private List<Actor> calloutList = null;

	private int currentScore = 0;

	/// <summary>
	/// Round value passed to Formula.ApplyEndlessProperty for callout actors and to Gimmick.Init;
	/// Init resets it to 1.
	/// </summary>
	public int bossRound = 1;

	private List<Gimmick> gimmickList = null;

	/// <summary>
	/// Exclusive upper bound for Random.Range in CreateGimmick, so 1 to 4 gimmicks spawn per call.
	/// </summary>
	private int gimmickMaxCount = 5;

	public int _Round
	{
		get
		{
			return calloutWave;
		}
	}

	public BossLevelData _BossLevel
	{
		get
		{
			return bossLevel;
		}
	}

	public override void Init()
	{
		// The boss type is fixed to SHIP, and its data must be loaded before LoadLevel because the
		// bundle and scene index come from bossLevel.
		base.Init();
		currentScore = 0;
		LevelManager._IsLevelControlEnable = false;
		calloutRandom = false;
		calloutList = new List<Actor>();
		calloutWave = 0;
		bossRound = 1;
		gimmickList = new List<Gimmick>();
		BOSS_TYPE bossType = BOSS_TYPE.SHIP;
		bossLevel = TSingleton<DataManager>._Get.GetBossLevelDataFromCategory(bossType);
		bossArea = TSingleton<DataManager>._Get.GetBossArea(bossType);
		bossAreaPoint = TSingleton<DataManager>._Get.GetBossAreaPoint(bossType);
		LoadLevel(bossLevel.levelBundle, bossLevel.levelNameIndex, true);
	}

	protected override List<string> GetPreloadList()
	{
		List<string> list = new List<string>();
		Team battleTeam = GlobalMonoSingleton<FriendManager>._Get.userData._MyTeams._BattleTeam;
		for (int i = 0; i < battleTeam.Count; i++)
		{
			if (battleTeam.GetTeamMember(i) > 0u)
			{
				HeroDataBase hero = GlobalMonoSingleton<FriendManager>._Get.GetMyCharacterData(battleTeam.GetTeamMember(i));
				list.AddRange(TSingleton<DataManager>._Get.GetActorPreloadList(hero._ActorData.RolePID));
			}
		}
		// The preload list holds every non-empty slot of the battle team, then the boss, then one
		// fixed extra asset name.
		list.AddRange(TSingleton<DataManager>._Get.GetActorPreloadList(bossLevel.bossId));
		list.Add("Act_KongMing_Skill_2_1");
		return list;
	}

	protected override void Create()
	{
		GlobalMonoSingleton<AudioManager>._Get.PlayBGM(bossLevel.bgm);
		CreateDestinationEfx();
		CreateAttackTargetEfx();
		GameObject startPoint = GameObject.Find(bossLevel.startPoint);
		GeneralUtils.Assert(null != startPoint, "Can NOT find startPoint with name: " + bossLevel.startPoint);
		CreatePlayers(startPoint.transform.position, startPoint.transform.rotation);
		GameObject bossMoveStart = null;
		if (!string.IsNullOrEmpty(bossLevel.bossMoveStart))
		{
			bossMoveStart = GameObject.Find(bossLevel.bossMoveStart);
			GeneralUtils.Assert(null != bossMoveStart, "Can NOT find bossMoveStart with name: " + bossLevel.bossMoveStart);
		}
		GeneralUtils.Assert(!string.IsNullOrEmpty(bossLevel.bossMoveEnd), "The name of bossMoveEnd should not be empty because its born position.");
		GameObject bossMoveEnd = GameObject.Find(bossLevel.bossMoveEnd);
		GeneralUtils.Assert(null != bossMoveEnd, "Can NOT find bossMoveEnd with name: " + bossLevel.bossMoveEnd);
		// The boss spawns at bossMoveStart when it is set, and otherwise directly at bossMoveEnd,
		// which must always exist.
		Vector3 position = null != bossMoveStart ? bossMoveStart.transform.position : bossMoveEnd.transform.position;
		Quaternion rotation = null != bossMoveStart ? bossMoveStart.transform.rotation : bossMoveEnd.transform.rotation;
		boss = TSingleton<ObjectManager>._Get.CreateWorldBoss(bossLevel.bossId, position, rotation);
		boss._CachedTransform.parent = enemyRootNode;
		boss._CachedGameObject.tag = Constant._Tag_Boss;
		UnityUtils.ChangeLayer(boss._CachedGameObject, Constant._LayerBit_Enemy);
		MonsterDataBase monsterDataBase = new MonsterDataBase();
		monsterDataBase._ID = bossLevel.bossId;
		// Properties are set up from a MonsterDataBase carrying only the boss id, before boss.Init
		// runs.
		PropertyComponent component = UnityUtils.AddComponent<PropertyComponent>(boss._CachedGameObject);
		Formula.InitActorProperty(ref component, monsterDataBase);
		component.Init(boss);
		boss.Init(monsterDataBase);
		enemyActors.Add(boss);
		CameraData cameraData = TSingleton<DataManager>._Get.GetCameraData(bossLevel.cameraId);
		// The camera's area object sets both the camera's AreaPos and the origin for all boss area
		// bounds and spawn points.
		areaRoot = GameObject.Find(cameraData.AreaName);
		GeneralUtils.Assert(null != areaRoot, "Can NOT find areaRoot with name: " + bossLevel.startPoint);
		GlobalMonoSingleton<CameraManager>._Get.Init(CameraManager.CAMERA_MODE.BOSS);
		GlobalMonoSingleton<CameraManager>._Get.currentGameCamera.Reset();
		GlobalMonoSingleton<CameraManager>._Get.SetCameraBoundary(cameraData.x_min, cameraData.x_max, cameraData.z_min, cameraData.z_max);
		GlobalMonoSingleton<CameraManager>._Get.currentGameCamera.SetFov(cameraData.followFOV);
		GlobalMonoSingleton<CameraManager>._Get.currentGameCamera.angel = cameraData.angel;
		GlobalMonoSingleton<CameraManager>._Get.currentGameCamera.distance = cameraData.distance;
		GlobalMonoSingleton<CameraManager>._Get.currentGameCamera.lookdir = cameraData.lookdir;
		GlobalMonoSingleton<CameraManager>._Get.currentGameCamera.AreaPos = areaRoot.transform.position;
		try
		{
			// Area bounds are offsets from areaRoot. Each trigger sits at its area's centre,
			// dropped onto walkable navmesh within 10 units, or at the start point's height if
			// sampling fails. Any exception, such as a duplicate area id in areaSet.Add, is logged
			// and ends the loop, so areas after it get no trigger.
			foreach (BossArea area in bossArea)
			{
				float minX = areaRoot.transform.position.x + area.xMin;
				float minZ = areaRoot.transform.position.z + area.zMin;
				float maxX = areaRoot.transform.position.x + area.xMax;
				float maxZ = areaRoot.transform.position.z + area.zMax;
				BossAreaAttackTrigger bossAreaAttackTrigger = UnityUtils.AddComponentAsChild<BossAreaAttackTrigger>("_BossArea_" + area.id, _CachedGameObject, true);
				GameObject warningArea = GameObject.Find("WarningArea_" + area.id);
				bossAreaAttackTrigger.Init(warningArea, area.id, minX, minZ, maxX, maxZ);
				Vector3 triggerPosition = new Vector3(bossAreaAttackTrigger._Center.x, 0f, bossAreaAttackTrigger._Center.y);
				if (!UnityUtils.SampleTerrainPosition(ref triggerPosition, Constant._NavLayerBit_Walkable, 10f))
				{
					triggerPosition.y = startPoint.transform.position.y;
				}
				bossAreaAttackTrigger.SetPosition(triggerPosition);
				areaSet.Add(area.id, bossAreaAttackTrigger);
			}
		}
		catch (System.Exception ex)
		{
			Debug.LogError(ex.Message + "\n" + ex.StackTrace);
		}
		// With an entrance path, the camera follows the boss while iTween moves it linearly over 3
		// seconds. iTween then calls DoBossReady on this GameObject by its name string, so
		// renaming that method silently breaks the callback. Without a path the level is readied
		// at once.
		if (null != bossMoveStart)
		{
			GlobalMonoSingleton<CameraManager>._Get.currentGameCamera.SetTarget(boss._CachedTransform);
			Hashtable args = iTween.Hash("position", bossMoveEnd.transform.position, "time", 3f, "easeType", iTween.EaseType.linear, "oncompletetarget", _CachedGameObject, "oncomplete", "DoBossReady");
			iTween.MoveTo(boss._CachedGameObject, args);
			controlledActor.RotateToTarget(boss._CachedGameObject);
		}
		else
		{
			DoBossReady();
		}
	}

	protected override void DoUpdate()
	{
		// The only failure check: the level fails when the controlled actor is dead. Success is
		// handled elsewhere, because DoSucceed is empty.
		if (null != controlledActor)
		{
			if (controlledActor.IsDead())
			{
				levelState = LEVEL_STATE.FAILED;
			}
		}
	}

	protected override void DoSucceed()
	{
	}

	protected override void DoFailed()
	{
		// On failure, input and target markers are turned off, the music stops and the lose sound
		// plays. The end screen gets the total score and the elapsed time rounded down to whole
		// seconds.
		LevelManager._IsLevelControlEnable = false;
		SetTargetFx(null);
		SetTargetEnemy(null);
		AudioClip audioClip = UnityUtils.Load<AudioClip>("Audio/SFX/SFX_Lose");
		GlobalMonoSingleton<AudioManager>._Get.StopBGM();
		NGUITools.PlaySound(audioClip);
		GlobalMonoSingleton<CameraManager>._Get.currentGameCamera.ZoomIn();
		InterfaceManager.DispatchEvent("Activate.LevelEnd", HashParameters.Build("levelId", LevelManager._CurrentId, "endReason", LEVEL_END_REASON.LEVEL_FAILED, "gainScore", GetTotalScore(), "seconds", Mathf.FloorToInt(GetTotalTime())));
	}

	private void DoBossReady()
	{
		// Two screen fades are queued in this order. The fade-out ends by moving the camera from
		// the boss to the player. The fade-in ends by showing the start UI, whose completion
		// starts the timer, aims the boss at the player, enables control and sets the level to
		// EXECUTE.
		GlobalMonoSingleton<ScreenEffectController>._Get.AddEffect(HashParameters.Build("effect", "ScreenFade", "fade", TextureFadeInOutScreenEffect.FadeType.FadeOut, "time", 0.5f, "onEffectEnd", (System.Action<object>)delegate
		{
			GlobalMonoSingleton<CameraManager>._Get.currentGameCamera.SetTarget(controlledActor._CachedTransform);
		}));
		GlobalMonoSingleton<ScreenEffectController>._Get.AddEffect(HashParameters.Build("effect", "ScreenFade", "fade", TextureFadeInOutScreenEffect.FadeType.FadeIn, "time", 1f, "onEffectEnd", (System.Action<object>)delegate
		{
			InterfaceManager.DispatchEvent("Activate.Start", HashParameters.Build("onComplete", (System.Action)delegate
			{
				StartTimeCount();
				boss.SetTarget(controlledActor);
				LevelManager._IsLevelControlEnable = true;
				levelState = LEVEL_STATE.EXECUTE;
			}));
		}));
	}

	private bool GetAreaAttackTrigger(int index, out BossAreaAttackTrigger trigger)
	{
		trigger = null;
		return areaSet.TryGetValue(index, out trigger);
	}

	public override void KillEnemy(Actor ac)
	{
		// World bosses and actors not from a callout are only passed to the base. A killed callout
		// actor shrinks calloutList, and the remaining count reopens CanCallout when it reaches
		// zero.
		if (null != ac && !ac.IsWorldBoss() && calloutList.Contains(ac))
		{
			calloutList.Remove(ac);
			currentCalloutMaxCount = calloutList.Count;
		}
		base.KillEnemy(ac);
	}

	/// <summary>
	/// Returns false only for a null object. Otherwise it returns true even when no trigger
	/// contains the object, leaving index at 1, so area 1 is the fallback.
	/// </summary>
	public bool GetObjectCurrentArea(ObjectInstance objectInstance, out int index)
	{
		index = 1;
		if (null == objectInstance)
		{
			return false;
		}
		foreach (KeyValuePair<int, BossAreaAttackTrigger> item in areaSet)
		{
			if (item.Value.IsInArea(objectInstance))
			{
				index = item.Key;
				break;
			}
		}
		return true;
	}

	/// <summary>
	/// Picks a random configured point in the area holding obj (area 1 if obj is null or outside
	/// every area). It offsets the point by areaRoot and snaps it to walkable ground, then clamps z
	/// to at most 0. For example, point (3, 2) with areaRoot at (10, 0, -1) gives z = 1, which
	/// becomes 0.
	/// </summary>
	public override Vector3 GetRandomPositionFromObject(ObjectInstance obj)
	{
		int index = 1;
		if (null != obj)
		{
			GetObjectCurrentArea(obj, out index);
		}
		BossAreaPoint[] data = bossAreaPoint.GetData(index);
		int pointIndex = UnityEngine.Random.Range(0, data.Length);
		Vector3 position = new Vector3(data[pointIndex].x, 0f, data[pointIndex].z);
		position += areaRoot.transform.position;
		UnityUtils.SampleTerrainPosition(ref position, Constant._NavLayerBit_Walkable, 10f);
		if (position.z > 0f)
		{
			position.z = 0f;
		}
		return position;
	}

	/// <summary>
	/// Each strike on the boss earns its damage in points.
	/// </summary>
	protected override void Strike(ObjectInstance target, int damage)
	{
		base.Strike(target, damage);
		// Only hits on the boss itself score; damage to callout actors earns nothing.
		if (target == boss)
		{
			AddScore(damage);
		}
	}

	public void AddScore(int val)
	{
		// The running total is pushed to the UI on each change through the Refresh.Score event.
		currentScore += val;
		InterfaceManager.DispatchEvent("Refresh.Score", HashParameters.Build("value", currentScore));
	}

	public int GetTotalScore()
	{
		// Whole seconds elapsed plus accumulated damage points; for example, 95.7 s and 1200
		// damage give 1295.
		return Mathf.FloorToInt(GetTotalTime()) + currentScore;
	}

	public bool CanCallout()
	{
		return 0 == currentCalloutMaxCount;
	}

	public void Callout(string stringId)
	{
		if (null == calloutArray)
		{
			// Later calls reuse the cached array and ignore stringId.
			BossCalloutDataList bossCalloutList = TSingleton<DataManager>._Get.GetBossCalloutList(stringId);
			if (null != bossCalloutList.calloutIdList)
			{
				calloutArray = bossCalloutList.calloutIdList.ToArray();
			}
			else
			{
				Debug.LogError("BossCalloutDataList is null. Id is " + stringId);
				return;
			}
		}
		// One callout entry is chosen at random. currentCalloutMaxCount is set before the preload
		// finishes, so CanCallout already blocks new waves while this one loads.
		uint id = calloutArray[UnityEngine.Random.Range(0, calloutArray.Length)];
		BossCalloutAcList bossCalloutActorList = TSingleton<DataManager>._Get.GetBossCalloutActorList(id);
		if (null != bossCalloutActorList.acIdList)
		{
			List<uint> acIdList = bossCalloutActorList.acIdList;
			List<string> list = new List<string>();
			currentCalloutMaxCount = bossCalloutActorList.count;
			for (int i = 0; i < bossCalloutActorList.count; i++)
			{
				list.AddRange(TSingleton<DataManager>._Get.GetActorPreloadList(acIdList[i]));
			}
			TSingleton<ObjectManager>._Get.Preload(list, delegate
			{
				// After the assets load, each actor spawns at a random point in the player's area
				// and faces the player. It is scaled by bossRound, then tracked both as an enemy
				// and as a callout actor.
				calloutWave++;
				for (int j = 0; j < bossCalloutActorList.count; j++)
				{
					ActorData actorData = TSingleton<DataManager>._Get.GetActorData(acIdList[j]);
					MonsterDataBase monsterDataBase = new MonsterDataBase();
					monsterDataBase._ID = acIdList[j];
					Vector3 bornPosition = GetRandomPositionFromObject(controlledActor);
					SetBornFx(bornPosition);
					Actor actor = CreateActor(actorData.RolePID, bornPosition, Quaternion.LookRotation(controlledActor.GetPosition() - bornPosition), enemyRootNode, Constant._Tag_Monster, Constant._LayerBit_Enemy);
					PropertyComponent component = UnityUtils.AddComponent<PropertyComponent>(actor._CachedGameObject);
					Formula.InitActorProperty(ref component, monsterDataBase);
					component.Init(actor);
					Formula.ApplyEndlessProperty(ref component, bossRound);
					actor.Init(monsterDataBase);
					actor.RotateToTarget(controlledActor._CachedGameObject);
					enemyActors.Add(actor);
					calloutList.Add(actor);
				}
			});
		}
	}

	public void CreateGimmick(string id)
	{
		if (!string.IsNullOrEmpty(id))
		{
			// The id string is parsed to an int. Each gimmick removes itself from gimmickList and
			// destroys its object when its Play callback fires.
			int gimmickId = GeneralUtils.ToInt(id);
			GimmickData gimmickData = TSingleton<DataManager>._Get.GetGimmickData(gimmickId);
			int gimmickCount = UnityEngine.Random.Range(1, gimmickMaxCount);
			for (int i = 0; i < gimmickCount; i++)
			{
				Gimmick gimmick = UnityUtils.AddComponentAsChild<Gimmick>("_Gimmick_" + gimmickId, efxRootNode.gameObject);
				gimmick.SetPosition(GetRandomPositionFromObject(controlledActor));
				gimmick.Init(gimmickData, bossRound);
				gimmick.Play(delegate(Gimmick target)
				{
					if (null != target)
					{
						if (gimmickList.Contains(target))
						{
							gimmickList.Remove(target);
						}
						UnityUtils.DestroyImmediate(target._CachedGameObject);
					}
				});
				gimmickList.Add(gimmick);
			}
		}
	}

	public void WideAttack(string id)
	{
		if (string.IsNullOrEmpty(id))
		{
			return;
		}
		int attackId = GeneralUtils.ToInt(id);
		BossAreaAttackData bossAreaAttackData = TSingleton<DataManager>._Get.GetBossAreaAttackData(attackId);
		BossAreaGroup bossAreaGroup = TSingleton<DataManager>._Get.GetBossAreaGroup(bossAreaAttackData.areaListId);
		// Nothing happens when the chosen group has no area lists. Otherwise one area list is
		// picked at random from the group's first num entries.
		if (bossAreaGroup.num <= 0 || null == bossAreaGroup.areaListId)
		{
			return;
		}
		FxData fxData = TSingleton<DataManager>._Get.GetFxData(bossAreaAttackData.areaEfxId);
		int areaListId = bossAreaGroup.areaListId[UnityEngine.Random.Range(0, bossAreaGroup.num)];
		BossAreaList bossAreaList = TSingleton<DataManager>._Get.GetBossAreaList(areaListId);
		float delay = 0f;
		// Areas without a trigger, or whose trigger is already playing, are skipped. The delay
		// grows only for areas whose effect is created, so a deltaTime of 0.5 over three such
		// areas starts them at 0.5, 1.0 and 1.5 seconds.
		for (int i = 0; i < bossAreaList.num; i++)
		{
			BossAreaAttackTrigger trigger = null;
			if (!GetAreaAttackTrigger(bossAreaList.areaId[i], out trigger) || trigger.isPlaying)
			{
				continue;
			}
			ParticleInstance target = null;
			if (TSingleton<ObjectManager>._Get.CreateObjectInstance(fxData.assetBundleName, fxData.assetName, out target))
			{
				if (bossAreaList.deltaTime > 0f)
				{
					delay += bossAreaList.deltaTime;
				}
				HitData hitData = TSingleton<DataManager>._Get.GetHitData(bossAreaAttackData.hitData);
				trigger.Play(target, boss, controlledActor, hitData, bossAreaAttackData.lifeTime, delay, bossAreaAttackData.delayTime);
			}
		}
	}
}
