using System;
using Game.Extension.Utils;
using UnityEngine;

/// <summary>
/// The prompt shown as a level starts: on "Activate.Start" it shows for a moment, then hides and calls
/// onComplete.
/// </summary>
public class StartPromptInterface : Interface
{
    private const float promptTime = 1.5f;
    private float shownTime;
    private Action onComplete;

    private void Awake()
    {
        InterfaceManager.AddEventHandler("Activate.Start", OnActivate);
    }

    private void OnDestroy()
    {
        InterfaceManager.RemoveEventHandler("Activate.Start", OnActivate);
    }

    private void OnActivate(HashParameters parameters)
    {
        onComplete = parameters.Get<Action>("onComplete", null);
        shownTime = 0f;
        Show(true);
    }

    private void Update()
    {
        shownTime += Time.deltaTime;
        if (shownTime >= promptTime)
        {
            Show(false);
            GeneralUtils.Invoke(ref onComplete);
        }
    }
}
