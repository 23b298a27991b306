/*
 * A monster actor, adding nothing to ActorDataBase's own fields.
 */
namespace Game.Context.Item
{
    public class MonsterDataBase : ActorDataBase
    {
    }
}
