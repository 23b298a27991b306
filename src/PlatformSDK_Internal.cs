/*
 * Implements the SDK contract locally: login raises an event to open an account window and reports
 * the submitted name back, logout hands its callback to GeneralUtils.Invoke straight away, and pay
 * only stores its callback.
 */
using System;
using Game.Extension.Utils;
using Extension.Log;

public class PlatformSDK_Internal : PlatformSDK
{
    string account;
    /// <summary>
    /// Never assigned in this class, so login always reports 0.
    /// </summary>
    int phone;

    System.Action<HashParameters> callback;
    System.Action<HashParameters> payCallback;
    System.Action<HashParameters> logoutCallback;

    public PlatformSDK_Internal() { }

    public override bool InitSDK()
    {
        return true;
    }

    public override void Login(System.Action<HashParameters> callback)
    {
        // Kept in a field because the submit handler and SwitchAccount both read the latest login
        // callback.
        this.callback = callback;
        InterfaceManager.DispatchEvent(
            "Activate.AccountWindow",
            HashParameters.Build(
                "onSubmit",
                new Action<string>((roleName) => {
                    account = roleName;
                    GeneralUtils.Invoke(
                        this.callback,
                        HashParameters.Build(
                            "PlatformAccount", account,
                            "phone", phone,
                            "token", "YOUR_TOKEN"),
                        false
                    );
                }
                    
                )
            )
        );
    }

    public override void Pay(string productName, int productId, int num, System.Action<HashParameters> callback)
    {
        payCallback = callback;
    }

    public override void Logout(Action<HashParameters> callback)
    {
        logoutCallback = callback;

        GeneralUtils.Invoke(ref logoutCallback, null, true);
    }

    public override void SwitchAccount()
    {
        // Reuses the stored login callback, which is null if Login has not run yet.
        Login(callback);
    }
}
