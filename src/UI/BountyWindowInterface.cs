using System;
using Game.Extension.Utils;

/// <summary>
/// The window that tells of a bounty won: "Activate.BountyWindow" shows it titled after the hunter type;
/// closing it hides it and calls onComplete.
/// </summary>
public class BountyWindowInterface : Interface
{
    private Action onComplete;

    private void Awake()
    {
        InterfaceManager.AddEventHandler("Activate.BountyWindow", OnActivate);
    }

    private void OnDestroy()
    {
        InterfaceManager.RemoveEventHandler("Activate.BountyWindow", OnActivate);
    }

    private void OnActivate(HashParameters parameters)
    {
        onComplete = parameters.Get<Action>("onComplete", null);
        Show(true);
        GetComponentInChildren<UILabel>().text = Localization.Localize("UI_BOUNTY_HUNTER_" + parameters.Get<int>("hunterType", 0));
    }

    private void OnClose()
    {
        Show(false);
        GeneralUtils.Invoke(ref onComplete);
    }
}
