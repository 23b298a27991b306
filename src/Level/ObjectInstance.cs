using UnityEngine;

/// <summary>
/// An object that stands in the level. A touch on it (its collider gets the touch) while the player has control
/// makes it the level's attack target.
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

    private void OnClick()
    {
        if (null != LevelManager._CurrentLevel)
        {
            LevelManager._CurrentLevel.SetAttackTarget(this);
        }
    }
}
