using Game.Data;

/// <summary>
/// A chest standing in the level, opened through the level's KillChest.
/// </summary>
public class Chest : ObjectInstance
{
    public void Init(ChestData data)
    {
        _CachedGameObject.name = data.name;
    }
}
