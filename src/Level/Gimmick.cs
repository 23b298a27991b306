using System;
using System.Collections;
using Game.Data;
using UnityEngine;

/// <summary>
/// A hazard the boss drops near the player, the same in every round. It lasts its life time, then
/// hands itself to the Play callback.
/// </summary>
public class Gimmick : MonoExtension
{
    private GimmickData data;

    public void Init(GimmickData gimmickData, int round)
    {
        data = gimmickData;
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
        yield return new WaitForSeconds(data.lifeTime);
        onFinished(this);
    }
}
