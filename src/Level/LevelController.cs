using System.Collections.Generic;
using Game.Context.Friend;
using Game.Context.Item;
using Game.Extension.Utils;
using UnityEngine;

/// <summary>
/// Runs a level: loads its map, preloads its assets, then creates it; while it executes, DoUpdate runs
/// each frame until the state turns to SUCCEED or FAILED, which calls DoSucceed or DoFailed once. While the
/// player has control, the controlled actor strikes the touched attack target at a steady rate until it dies.
/// </summary>
public class LevelController : MonoExtension
{
    protected Transform playerRootNode;
    protected Transform enemyRootNode;
    protected Transform efxRootNode;
    protected List<Actor> enemyActors;
    protected Actor controlledActor;
    protected LEVEL_STATE levelState;
    private ParticleInstance destinationFx;
    private ParticleInstance attackTargetFx;
    private bool timing;
    private float totalTime;
    private const float strikeInterval = 0.25f;
    private ObjectInstance attackTarget;
    private float strikeTime;

    public Actor _ControlledActor
    {
        get { return controlledActor; }
    }

    public virtual void Init()
    {
        playerRootNode = CreateNode("PlayerRoot");
        enemyRootNode = CreateNode("EnemyRoot");
        efxRootNode = CreateNode("EfxRoot");
        enemyActors = new List<Actor>();
        levelState = LEVEL_STATE.NONE;
    }

    private Transform CreateNode(string nodeName)
    {
        Transform node = new GameObject(nodeName).transform;
        node.parent = _CachedTransform;
        return node;
    }

    /// <summary>
    /// Places the placeholder map Resources/bundle_index under the level (always added to what is
    /// loaded), then preloads and creates.
    /// </summary>
    protected void LoadLevel(string bundle, int levelNameIndex, bool additive)
    {
        GameObject map = UnityUtils.Load<GameObject>(bundle + "_" + levelNameIndex);
        GeneralUtils.Assert(null != map, "No level map " + bundle + "_" + levelNameIndex);
        Object.Instantiate(map, _CachedTransform);
        TSingleton<ObjectManager>._Get.Preload(GetPreloadList(), Create);
    }

    protected virtual List<string> GetPreloadList()
    {
        return new List<string>();
    }

    protected virtual void Create()
    {
    }

    protected virtual void DoUpdate()
    {
    }

    protected virtual void DoSucceed()
    {
    }

    protected virtual void DoFailed()
    {
    }

    private void Update()
    {
        if (levelState == LEVEL_STATE.SUCCEED || levelState == LEVEL_STATE.FAILED)
        {
            bool failed = levelState == LEVEL_STATE.FAILED;
            levelState = LEVEL_STATE.END;
            timing = false;
            if (failed)
            {
                DoFailed();
            }
            else
            {
                DoSucceed();
            }
            return;
        }
        if (timing)
        {
            totalTime += Time.deltaTime;
        }
        if (levelState == LEVEL_STATE.EXECUTE)
        {
            DoUpdate();
        }
        if (LevelManager._IsLevelControlEnable && null != attackTarget && (strikeTime += Time.deltaTime) >= strikeInterval)
        {
            strikeTime = 0f;
            Strike(attackTarget, controlledActor.GetComponent<PropertyComponent>()._Attack);
            Actor enemy = attackTarget as Actor;
            if (null == enemy || enemy.IsDead())
            {
                SetAttackTarget(null);
            }
        }
    }

    /// <summary>
    /// A touched enemy or chest becomes the attack target while the player has control; the player's own
    /// heroes are not struck.
    /// </summary>
    public void SetAttackTarget(ObjectInstance target)
    {
        if (LevelManager._IsLevelControlEnable && (null == target || target._CachedGameObject.tag != Constant._Tag_Player))
        {
            attackTarget = target;
            SetTargetEnemy(target);
        }
    }

    /// <summary>
    /// The controlled actor strikes the target for the damage; an actor loses that many hit points.
    /// </summary>
    protected virtual void Strike(ObjectInstance target, int damage)
    {
        ((Actor)target).GetComponent<PropertyComponent>().Damage(damage);
    }

    protected void StartTimeCount()
    {
        totalTime = 0f;
        timing = true;
    }

    protected float GetTotalTime()
    {
        return totalTime;
    }

    /// <summary>
    /// Every hero of the battle team stands at the position; the first one is the player's.
    /// </summary>
    protected void CreatePlayers(Vector3 position, Quaternion rotation)
    {
        FriendManager friendManager = GlobalMonoSingleton<FriendManager>._Get;
        foreach (uint uniqueId in friendManager.userData._MyTeams._BattleTeam)
        {
            if (uniqueId == 0u)
            {
                continue;
            }
            HeroDataBase hero = friendManager.GetMyCharacterData(uniqueId);
            Actor actor = CreateActor(hero._ActorData.RolePID, position, rotation, playerRootNode, Constant._Tag_Player, Constant._LayerBit_Player);
            PropertyComponent component = UnityUtils.AddComponent<PropertyComponent>(actor._CachedGameObject);
            Formula.InitActorProperty(ref component, hero);
            component.Init(actor);
            actor.Init(hero);
            if (null == controlledActor)
            {
                controlledActor = actor;
            }
        }
    }

    protected Actor CreateActor(uint id, Vector3 position, Quaternion rotation, Transform parent, string tag, int layer)
    {
        Actor actor = TSingleton<ObjectManager>._Get.CreateActor<Actor>(id, position, rotation);
        actor._CachedTransform.parent = parent;
        actor._CachedGameObject.tag = tag;
        UnityUtils.ChangeLayer(actor._CachedGameObject, layer);
        return actor;
    }

    public virtual void KillEnemy(Actor ac)
    {
        if (enemyActors.Remove(ac))
        {
            UnityUtils.Destroy(ac._CachedGameObject);
        }
    }

    public virtual Vector3 GetRandomPositionFromObject(ObjectInstance obj)
    {
        return null == obj ? Vector3.zero : obj.GetPosition();
    }

    protected void CreateDestinationEfx()
    {
        destinationFx = CreateEfx("Efx_Destination", Vector3.zero);
        destinationFx._CachedGameObject.SetActive(false);
    }

    protected void CreateAttackTargetEfx()
    {
        attackTargetFx = CreateEfx("Efx_AttackTarget", Vector3.zero);
        attackTargetFx._CachedGameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the destination mark at the target, or hides it for none.
    /// </summary>
    protected void SetTargetFx(Transform target)
    {
        Mark(destinationFx, target);
    }

    /// <summary>
    /// Shows the attack mark on the enemy or chest, or hides it for none.
    /// </summary>
    protected void SetTargetEnemy(ObjectInstance enemy)
    {
        Mark(attackTargetFx, null == enemy ? null : enemy._CachedTransform);
    }

    private static void Mark(ParticleInstance fx, Transform target)
    {
        fx._CachedGameObject.SetActive(null != target);
        if (null != target)
        {
            fx._CachedTransform.position = target.position;
        }
    }

    protected void SetBornFx(Vector3 position)
    {
        CreateEfx("Efx_Born", position)._LifeTime = 1f;
    }

    private ParticleInstance CreateEfx(string efxName, Vector3 position)
    {
        ParticleInstance fx = UnityUtils.AddComponentAsChild<ParticleInstance>(efxName, efxRootNode.gameObject);
        fx._CachedTransform.position = position;
        return fx;
    }
}
