using UnityEngine;

/// <summary>
/// A MonoBehaviour that caches its GameObject and Transform.
/// </summary>
public class MonoExtension : MonoBehaviour
{
    private GameObject cachedGameObject;
    private Transform cachedTransform;

    public GameObject _CachedGameObject
    {
        get { return cachedGameObject ?? (cachedGameObject = gameObject); }
    }

    public Transform _CachedTransform
    {
        get { return cachedTransform ?? (cachedTransform = transform); }
    }
}
