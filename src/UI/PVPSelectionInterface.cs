using Game.Context;
using Game.Data;
using Game.Extension.Utils;

/// <summary>
/// The screen choosing a game mode: a button, named after its id, for each level of the level table, entering it.
/// </summary>
public class PVPSelectionInterface : GameLayerInterface
{
    private void Awake()
    {
        foreach (LevelData level in DataManager._Get.GetLevelDatas())
        {
            UITapButtonEx button = UnityUtils.AddComponentAsChild<UITapButtonEx>(level.id.ToString(), _CachedGameObject);
            button.param = level.id;
            button._ClickListener += id => CoreContext._Get.EnterLevel((uint)id);
        }
    }
}
