using Game.Context;
using Game.Data;
using Game.Extension.Utils;
using UnityEngine;

/// <summary>
/// The boot object's component: loads settings and tables, sets up the platform's account layer and signs in.
/// </summary>
public class AppManager : GlobalMonoSingleton<AppManager>
{
    private PlatformSDK platformSDK;

    /// <summary>
    /// The platform's account layer, set up at start.
    /// </summary>
    public PlatformSDK _PlatformSDK
    {
        get { return platformSDK; }
    }

    private void Start()
    {
        WriteLog("Server " + GlobalConfigs._ServerAddress);
        _ = TSingleton<DataManager>._Get;
        InterfaceManager.AddEventHandler("Activate.AccountWindow", AccountInterface.Activate);
        if (Application.platform == RuntimePlatform.Android)
        {
            platformSDK = UnityUtils.AddComponent<FGWanAndroid>(_CachedGameObject);
        }
        else
        {
            platformSDK = UnityUtils.AddComponent<PlatformSDK_Internal>(_CachedGameObject);
        }
        GeneralUtils.Assert(platformSDK.InitSDK(), "The platform SDK failed to start");
        Login();
    }

    protected override void OnDestroy()
    {
        InterfaceManager.RemoveEventHandler("Activate.AccountWindow", AccountInterface.Activate);
        base.OnDestroy();
    }

    /// <summary>
    /// Signs in with the platform, then with the game server.
    /// </summary>
    public void Login()
    {
        platformSDK.Login(account => TSingleton<CoreContext>._Get.SignIn(account.Get<string>("PlatformAccount"), account.Get<string>("token")));
    }

    public void WriteLog(string message)
    {
        Debug.Log("[game] " + message);
    }
}
