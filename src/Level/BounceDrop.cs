using Game.Extension.Utils;
using UnityEngine;

/// <summary>
/// A dropped reward's icon and name: it hops once over its spot, then goes away.
/// </summary>
public class BounceDrop : MonoExtension
{
    public const float _HopHeight = 1f;
    public const float _HopTime = 0.5f;
    public const float _LifeTime = 2f;
    private Vector3 spot;
    private float time;

    public void Init(string atlas, string sprite, string itemName)
    {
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
        float t = Mathf.Min(1f, time / _HopTime);
        _CachedTransform.position = spot + Vector3.up * (4f * _HopHeight * t * (1f - t));
        if (time >= _LifeTime)
        {
            UnityUtils.Destroy(_CachedGameObject);
        }
    }
}
