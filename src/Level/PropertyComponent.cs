using UnityEngine;

/// <summary>
/// An actor's fighting properties, set by Formula; the actor dies when its hit points reach 0.
/// </summary>
public class PropertyComponent : MonoExtension
{
    public int _HP;
    public int _Attack;
    private Actor actor;

    public void Init(Actor owner)
    {
        actor = owner;
    }

    public void Damage(int value)
    {
        if (_HP <= 0)
        {
            return;
        }
        _HP = Mathf.Max(0, _HP - value);
        if (_HP == 0 && null != actor)
        {
            actor.Die();
        }
    }
}
