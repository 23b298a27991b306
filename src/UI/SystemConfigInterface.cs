using Game.Extension.Utils;

/// <summary>
/// The settings popup: switches the platform's account, or logs out of it back to the account sign-in.
/// </summary>
public class SystemConfigInterface : GameLayerInterface
{
    private void OnSwitchAccount()
    {
        Show(false);
        GlobalMonoSingleton<AppManager>._Get._PlatformSDK.SwitchAccount();
    }

    private void OnLogout()
    {
        Show(false);
        GlobalMonoSingleton<AppManager>._Get._PlatformSDK.Logout(nothing => OnReturnToTitle());
    }
}
