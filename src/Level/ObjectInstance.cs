using UnityEngine;

/// <summary>
/// An object that stands in the level.
/// </summary>
public class ObjectInstance : MonoExtension
{
    public string _ObjectId;

    public void SetObjectID(string id)
    {
        _ObjectId = id;
    }

    public Vector3 GetPosition()
    {
        return _CachedTransform.position;
    }
}
