using Game.Context.Item;
using Game.Extension.Utils;
using UnityEngine;

/// <summary>
/// A hero or monster in the level. It dies when its hit points reach 0; a dead enemy is handed to the
/// level's KillEnemy.
/// </summary>
public class Actor : ObjectInstance
{
    private bool dead;
    public int _GroupId;

    public void Init(ActorDataBase data)
    {
        _CachedGameObject.name = data._ActorData.RoleName;
    }

    public void SetScale(Vector3 scale)
    {
        _CachedTransform.localScale = scale;
    }

    public void SetGroupID(int groupId)
    {
        _GroupId = groupId;
    }

    public bool IsDead()
    {
        return dead;
    }

    public virtual bool IsWorldBoss()
    {
        return false;
    }

    public void Die()
    {
        dead = true;
        if (_CachedGameObject.tag != Constant._Tag_Player && null != LevelManager._CurrentLevel)
        {
            LevelManager._CurrentLevel.KillEnemy(this);
        }
    }

    public void RotateToTarget(GameObject target)
    {
        _CachedTransform.rotation = Quaternion.LookRotation(target.transform.position - GetPosition());
    }
}
