using Game.Data;
using UnityEngine;

/// <summary>
/// The level's boss. Once it has a target and the player has control, it uses its skills in turn, one
/// skill interval apart (BossController's WideAttack, then Callout when a new wave may come, then
/// CreateGimmick, with the ids of the boss level's row); it stops when its target dies or control goes off.
/// </summary>
public class Boss : Actor
{
    public Actor _Target { get; private set; }

    private float skillTime;
    private int skillIndex;

    public void SetTarget(Actor target)
    {
        _Target = target;
    }

    public override bool IsWorldBoss()
    {
        return true;
    }

    private void Update()
    {
        BossController level = LevelManager._CurrentLevel as BossController;
        if (null == level || null == _Target || _Target.IsDead() || !LevelManager._IsLevelControlEnable)
        {
            return;
        }
        BossLevelData data = level._BossLevel;
        if ((skillTime += Time.deltaTime) < data.skillInterval)
        {
            return;
        }
        skillTime = 0f;
        switch (skillIndex++ % 3)
        {
        case 0:
            level.WideAttack(data.wideAttackId);
            break;
        case 1:
            if (level.CanCallout())
            {
                level.Callout(data.calloutId);
            }
            break;
        default:
            level.CreateGimmick(data.gimmickId);
            break;
        }
    }
}
