using System;
using System.Collections;
using Game.Data;
using UnityEngine;

/// <summary>
/// A hazard the boss drops near the player, its damage grown by the boss round as the helpers' properties
/// are. During its life time it strikes the controlled actor once if that actor stands within its radius,
/// then hands itself to the Play callback.
/// </summary>
public class Gimmick : MonoExtension
{
    private GimmickData data;
    private int damage;

    public void Init(GimmickData gimmickData, int round)
    {
        data = gimmickData;
        damage = Formula.ApplyEndless(data.damage, round);
    }

    public void SetPosition(Vector3 position)
    {
        _CachedTransform.position = position;
    }

    public void Play(Action<Gimmick> onFinished)
    {
        StartCoroutine(Last(onFinished));
    }

    private IEnumerator Last(Action<Gimmick> onFinished)
    {
        bool struck = false;
        // Taken at the start: the level may be left, and LevelManager hold no level, while this still runs.
        Actor target = LevelManager._CurrentLevel._ControlledActor;
        for (float t = 0f; t < data.lifeTime; t += Time.deltaTime)
        {
            if (!struck && (target.GetPosition() - _CachedTransform.position).magnitude <= data.radius)
            {
                struck = true;
                target.GetComponent<PropertyComponent>().Damage(damage);
            }
            yield return null;
        }
        onFinished(this);
    }
}
