/*
 * Plays a short hop for a dropped reward's icon and label. Init sets the sprite and name and
 * records the resting spot, then Update moves it along a parabola and destroys it after its life
 * time.
 */
using Game.Extension.Utils;
using UnityEngine;

/// <summary>
/// A dropped reward's icon and name: it hops once over its spot, then goes away.
/// </summary>
public class BounceDrop : MonoExtension
{
    private const float hopHeight = 1f;
    private const float hopTime = 0.5f;
    private const float lifeTime = 2f;
    private Vector3 spot;
    private float time;

    public void Init(string atlas, string sprite, string itemName)
    {
        // The spot is read here, so the object must already be placed before Init is called.
        spot = _CachedTransform.position;
        UISprite icon = GetComponentInChildren<UISprite>();
        icon.atlas = UnityUtils.Load<UIAtlas>("GUI/Atlas/" + atlas);
        icon.spriteName = sprite;
        icon.MakePixelPerfect();
        GetComponentInChildren<UILabel>().text = itemName;
    }

    private void Update()
    {
        time += Time.deltaTime;
        float t = Mathf.Min(1f, time / hopTime);
        // The height is 4·h·t·(1−t). It peaks at 1 when t is 0.5, that is after 0.25 seconds, and
        // returns to the spot at 0.5 seconds, where it rests until it is destroyed at 2 seconds.
        _CachedTransform.position = spot + Vector3.up * (4f * hopHeight * t * (1f - t));
        if (time >= lifeTime)
        {
            UnityUtils.Destroy(_CachedGameObject);
        }
    }
}
