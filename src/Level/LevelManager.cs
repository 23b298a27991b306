using System;
using Game.Data;
using Game.Extension.Utils;
using UnityEngine;

/// <summary>
/// The level being played: its id, whether the player may control it, and its controller, whose type
/// the level table names.
/// </summary>
public static class LevelManager
{
    public static uint _CurrentId;

    public static bool _IsLevelControlEnable;

    public static LevelController _CurrentLevel;

    public static void CreateLevel(uint levelId)
    {
        LevelData data = TSingleton<DataManager>._Get.GetLevelData(levelId);
        GeneralUtils.Assert(null != data, "No level with id " + levelId);
        _CurrentId = levelId;
        InterfaceManager.ShowInterface<StartPromptInterface>(false);
        InterfaceManager.ShowInterface<LevelEndInterface>(false);
        _CurrentLevel = (LevelController)new GameObject(data.controller).AddComponent(Type.GetType(data.controller));
        _CurrentLevel.Init();
    }

    /// <summary>
    /// Leaves the level being played, if any, with its start prompt, its reward window and its music.
    /// </summary>
    public static void DestroyLevel()
    {
        if (null != _CurrentLevel)
        {
            UnityUtils.Destroy(_CurrentLevel._CachedGameObject);
            _CurrentLevel = null;
        }
        _IsLevelControlEnable = false;
        InterfaceManager.ShowInterface<StartPromptInterface>(false);
        InterfaceManager.ShowInterface<BountyWindowInterface>(false);
        GlobalMonoSingleton<AudioManager>._Get.StopBGM();
    }
}
