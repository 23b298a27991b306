using UnityEngine;

/// <summary>
/// An object that stands in the level.
/// </summary>
public class ObjectInstance : MonoExtension
{
    public Vector3 GetPosition()
    {
        return _CachedTransform.position;
    }
}
