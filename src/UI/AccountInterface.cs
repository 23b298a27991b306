using System;
using Game.Extension.Utils;
using UnityEngine;

/// <summary>
/// The account window: "Activate.AccountWindow" shows it, and the account submitted on its input goes to onSubmit.
/// </summary>
public class AccountInterface : Interface
{
    private Action<string> onSubmit;

    public static void Activate(HashParameters parameters)
    {
        InterfaceManager.ShowInterface<AccountInterface>(true).onSubmit = parameters.Get<Action<string>>("onSubmit");
    }

    public override bool HandleNotifyEvent(GameObject go, string funcName, object obj)
    {
        if (funcName != "OnSubmit" || !go.transform.IsChildOf(_CachedTransform))
        {
            return base.HandleNotifyEvent(go, funcName, obj);
        }
        Show(false);
        GeneralUtils.Invoke(ref onSubmit, (string)obj, true);
        return true;
    }
}
