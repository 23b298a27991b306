using Game.Extension.Utils;

/// <summary>
/// The screen shown when a level ends: "Activate.LevelEnd" fills it with the end reason, the score and the
/// seconds. Its button fades out and goes back to the lobby, which then shows what the level unlocked.
/// </summary>
public class LevelEndInterface : GameLayerInterface
{
    private void Awake()
    {
        InterfaceManager.AddEventHandler("Activate.LevelEnd", OnActivate);
    }

    private void OnDestroy()
    {
        InterfaceManager.RemoveEventHandler("Activate.LevelEnd", OnActivate);
    }

    private void OnActivate(HashParameters parameters)
    {
        SetLabelText(_CachedTransform.Find("Reason").GetComponent<UILabel>(), Localization.Localize("UI_LEVEL_END_" + parameters.Get<LEVEL_END_REASON>("endReason")));
        SetLabelText(_CachedTransform.Find("Score").GetComponent<UILabel>(), parameters.Get("gainScore", 0).ToString());
        SetDungeonTimeLabel(_CachedTransform.Find("Seconds").GetComponent<UILabel>(), (ushort)parameters.Get("seconds", 0));
        Show(true);
    }

    private void OnReturn()
    {
        FadeOutFromScene(() =>
        {
            Show(false);
            OnReturnToLobbyFromOtherScenes();
            CheckGameModeUnlock(null);
        });
    }
}
