using System;
using System.Collections.Generic;
using Game.Extension.Utils;

/// <summary>
/// The window that tells of a bounty won: "Activate.BountyWindow" shows it titled after the hunter type;
/// closing it calls that bounty's onComplete and shows the next bounty won meanwhile, or hides it.
/// </summary>
public class BountyWindowInterface : Interface
{
    private readonly Queue<HashParameters> waiting = new Queue<HashParameters>();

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
        waiting.Enqueue(parameters);
        if (waiting.Count == 1)
        {
            ShowFirst();
        }
    }

    private void ShowFirst()
    {
        Show(true);
        GetComponentInChildren<UILabel>().text = Localization.Localize("UI_BOUNTY_HUNTER_" + waiting.Peek().Get<int>("hunterType", 0));
    }

    /// <summary>
    /// Hidden, it drops the bounties still waiting, so a level left hands out none of them.
    /// </summary>
    public override void Show(bool show)
    {
        if (!show)
        {
            waiting.Clear();
        }
        base.Show(show);
    }

    private void OnClose()
    {
        Action onComplete = waiting.Dequeue().Get<Action>("onComplete", null);
        if (waiting.Count > 0)
        {
            ShowFirst();
        }
        else
        {
            Show(false);
        }
        GeneralUtils.Invoke(ref onComplete);
    }
}
