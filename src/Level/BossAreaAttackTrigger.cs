/*
 * The boss's wide attack places triggers like this one. Init fixes the rectangle and hides the
 * warning, and Play starts a coroutine that runs the warning, the effect and the strike in order.
 */
using System.Collections;
using Game.Data;
using UnityEngine;

/// <summary>
/// One area of the boss's wide attack, a rectangle on the ground. Played, it shows its warning for the
/// delay, then for its life time strikes the target once if it stands in the area.
/// </summary>
public class BossAreaAttackTrigger : MonoExtension
{
    public Vector2 _Center { get; private set; }

    public bool isPlaying { get; private set; }

    private GameObject warningArea;
    /// <summary>
    /// World bounds on the x and z axes. IsInArea tests against these and does not use the
    /// transform's position.
    /// </summary>
    private float minX, minZ, maxX, maxZ;

    public void Init(GameObject warning, int id, float xMin, float zMin, float xMax, float zMax)
    {
        warningArea = warning;
        minX = xMin;
        minZ = zMin;
        maxX = xMax;
        maxZ = zMax;
        // For example, xMin 0, xMax 4, zMin 2 and zMax 6 give the center (2, 4); y holds the z
        // midpoint.
        _Center = new Vector2((xMin + xMax) * 0.5f, (zMin + zMax) * 0.5f);
        ShowWarning(false);
    }

    public void SetPosition(Vector3 position)
    {
        _CachedTransform.position = position;
    }

    public bool IsInArea(ObjectInstance obj)
    {
        Vector3 p = obj.GetPosition();
        // The edges count as inside.
        return p.x >= minX && p.x <= maxX && p.z >= minZ && p.z <= maxZ;
    }

    public void Play(ParticleInstance fx, Boss boss, Actor target, HitData hitData, float lifeTime, float delay, float delayTime)
    {
        isPlaying = true;
        fx._CachedTransform.parent = _CachedTransform;
        fx._CachedTransform.localPosition = Vector3.zero;
        // The effect stays hidden until the warning ends.
        fx._CachedGameObject.SetActive(false);
        // The two delays add up. For example, a delay of 1 and a delayTime of 0.5 wait 1.5
        // seconds.
        StartCoroutine(Strike(fx, boss, target, hitData, lifeTime, delay + delayTime));
    }

    private IEnumerator Strike(ParticleInstance fx, Boss boss, Actor target, HitData hitData, float lifeTime, float delay)
    {
        ShowWarning(true);
        yield return new WaitForSeconds(delay);
        ShowWarning(false);
        fx._CachedGameObject.SetActive(true);
        bool struck = false;
        // Time advances by each frame's delta, one loop pass per frame. A lifeTime of 0 means the
        // target is never checked.
        for (float t = 0f; t < lifeTime; t += Time.deltaTime)
        {
            if (!struck && null != target && IsInArea(target))
            {
                // With this set, the play hits at most once, even if the target stays in the area.
                struck = true;
                // The damage is the boss's attack times the rate, rounded down. For example, 101 ×
                // 0.5 = 50.5 gives 50.
                target.GetComponent<PropertyComponent>().Damage(Mathf.FloorToInt(boss.GetComponent<PropertyComponent>()._Attack * hitData.rate));
            }
            yield return null;
        }
        Destroy(fx._CachedGameObject);
        isPlaying = false;
    }

    private void ShowWarning(bool show)
    {
        if (null != warningArea)
        {
            warningArea.SetActive(show);
        }
    }
}
