/*
 * Fills the unlock popup's title, content, icon and the icon's tooltip from each
 * "Activate.Content" event, listening from Awake until OnDestroy; closing it hides it, then calls
 * that event's onComplete.
 */
using System;
using Game.Extension.Utils;
using UnityEngine;

/// <summary>
/// The popup telling what was unlocked: "Activate.Content" fills it and its icon's tooltip, and closing it calls that event's onComplete.
/// </summary>
public class FunctionUnlockInterface : GameLayerInterface
{
    /// <summary>
    /// Holds only the latest event's callback, so a second event before the popup closes replaces
    /// the first one's.
    /// </summary>
    private Action onComplete;

    private void Awake()
    {
        isModal = true;
        InterfaceManager.AddEventHandler("Activate.Content", OnActivate);
    }

    private void OnDestroy()
    {
        InterfaceManager.RemoveEventHandler("Activate.Content", OnActivate);
    }

    private void OnActivate(HashParameters parameters)
    {
        SetLabelText(_CachedTransform.Find("Title").GetComponent<UILabel>(), parameters.Get("title", ""));
        SetLabelText(_CachedTransform.Find("Content").GetComponent<UILabel>(), parameters.Get("content", ""));
        Transform icon = _CachedTransform.Find("Icon");
        ChangeSprite(icon.GetComponent<UISprite>(), parameters.Get("atlas", ""), parameters.Get("sprite", ""));
        TipsSource iconTips = icon.GetComponent<TipsSource>();
        iconTips._TipsTitle = parameters.Get("title", "");
        iconTips._Tips = parameters.Get("content", "");
        onComplete = parameters.Get<Action>("onComplete", null);
    }

    private void OnClose()
    {
        // Hides before the callback runs, so a callback that shows the popup again is not undone
        // by this close.
        Show(false);
        GeneralUtils.Invoke(ref onComplete);
    }
}
