using UnityEngine;

/// <summary>
/// An effect; rendering is a stand-in, so it is a blank object. With a life time it removes itself
/// when that has passed.
/// </summary>
public class ParticleInstance : ObjectInstance
{
    public float _LifeTime;

    private void Update()
    {
        if (_LifeTime > 0f && (_LifeTime -= Time.deltaTime) <= 0f)
        {
            Destroy(_CachedGameObject);
        }
    }
}
