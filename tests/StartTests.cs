/*
 * Boots the app on the Linux or Android platform and checks sign-in, sign-out, account switching
 * and payments through the account window, PlatformSDK and messages sent to the boot object. Every
 * Unity log message is collected, and device calls are read back from lines starting with
 * "[device] ". The constructor resets frames and subscribes to the log. Dispose unsubscribes, puts
 * the platform back to Linux and clears the device account, so one test's Android setup does not
 * carry into the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game.Context;
using Game.Context.Friend;
using Game.Data;
using Game.Extension.Utils;
using static Play;
using UnityEngine;
using Xunit;

public class StartTests : IDisposable
{
    readonly List<string> log = new List<string>();

    public StartTests()
    {
        Frame.Reset();
        Application.logMessageReceived += Collect;
    }

    public void Dispose()
    {
        Application.logMessageReceived -= Collect;
        Application.platform = RuntimePlatform.LinuxPlayer;
        AndroidDevice._Account = null;
    }

    void Collect(string message, string stack, LogType type)
    {
        // Messages of type Log go in as written. Other types get their type name in front, such as
        // "Error: ...", which the last test counts.
        log.Add(type == LogType.Log ? message : type + ": " + message);
    }

    [Fact]
    public void BootSignsInThroughTheAccountWindowAndShowsTheLobby()
    {
        Boot(RuntimePlatform.LinuxPlayer);
        Assert.True(Shown<AccountInterface>());
        // Submit hides the account window at once, but the lobby appears only after some frames,
        // hence StepUntil.
        Submit("alice");
        Assert.False(Shown<AccountInterface>());
        Assert.True(StepUntil(Shown<LobbyInterface>));
        UserData user = FriendManager._Get.userData;
        Assert.Equal(5u, user._MyHeros._Count);
        Assert.Equal(3u, user._MyHeros.GetCharacter(3)._Equipments[0]);
        Assert.True(user._MyFragments._HeroFragmentsCount > 0);
        Assert.Equal(new uint[] { 0, 2, 1, 0, 0 }, user._MyTeams._BattleTeam);
        Assert.Equal(new[] { "Hook", "Shark" }, user._BountyHunters.GetBountyMonstersInDungeon(4001).Select(m => m.monsterData.name));
        Assert.Equal(MISSION_REWARD.EQUIPMENT, user._BountyHunters.GetBountyBoxesInDungeon(4001)[1].rewardData.rewardType);
        // The client time must be within 60 s of the real Unix time.
        Assert.InRange(DateTimeOffset.UtcNow.ToUnixTimeSeconds() - user._ClientTime, 0, 60);

        GameObject shop = InterfaceManager.ToggleInterface<ShopInterface>(true).gameObject;
        // OnFailedToLobby falls back to the lobby. OnFailedToTitle returns to the account window
        // with both screens hidden, and a second account then signs in from there with five
        // heroes.
        shop.SendMessage("OnFailedToLobby", null);
        Assert.True(Shown<LobbyInterface>() && !Shown<ShopInterface>());
        InterfaceManager.ToggleInterface<ShopInterface>(true);
        shop.SendMessage("OnFailedToTitle", null);
        Assert.True(Shown<AccountInterface>() && !Shown<LobbyInterface>() && !Shown<ShopInterface>());
        Submit("bob");
        Assert.True(StepUntil(Shown<LobbyInterface>));
        Assert.Equal(5, FriendManager._Get.userData._MyHeros.Count);

        // On Android with a device account set, boot signs in without showing the account window.
        Frame.Reset();
        AndroidDevice._Account = "dave";
        Boot(RuntimePlatform.Android);
        Assert.True(StepUntil(Shown<LobbyInterface>) && !Shown<AccountInterface>());
    }

    [Fact]
    public void InternalLoginHandsTheTypedAccountToTheLatestCallback()
    {
        PlatformSDK sdk = Boot(RuntimePlatform.LinuxPlayer).GetComponent<PlatformSDK>();
        HashParameters got = null;
        int calls = 0;
        // The typed account reaches the Login callback as PlatformAccount, with phone 0 and token
        // "YOUR_TOKEN".
        sdk.Login(account => got = account);
        Submit("carol");
        Assert.Equal(new object[] { "carol", 0, "YOUR_TOKEN" }, new[] { got["PlatformAccount"], got["phone"], got["token"] });
        // Logout hands its callback null, which adds 1. The Pay callback does not run within the
        // following second, so calls stays 1.
        sdk.Logout(nothing => calls += nothing == null ? 1 : 100);
        sdk.Pay("Gem", 3, 1, paid => calls += 10);
        Frame.Run(1f);
        Assert.Equal(1, calls);
        // Logging in through an SDK callback alone does not bring up the lobby.
        Assert.False(Shown<LobbyInterface>());
    }

    [Fact]
    public void AndroidLayerCallsThePluginAndHandsBackItsAnswers()
    {
        AndroidDevice._Account = "dave";
        PlatformSDK sdk = Boot(RuntimePlatform.Android).GetComponent<PlatformSDK>();
        HashParameters got = null;
        sdk.Login(account => got = account);
        // One frame after Login, the device answer arrives with app id, account, phone and token.
        Frame.Step();
        Assert.Equal(new object[] { "app1", "dave", 10086, "token-dave" }, new[] { got["appId"], got["PlatformAccount"], got["phone"], got["token"] });
        Assert.False(Shown<LobbyInterface>());

        sdk.Pay("Gem", 3, 2, paid => got = paid);
        Frame.Step();
        // The first Pay fails; PayNextForTest makes the following one succeed.
        Assert.False(got.Get<bool>("result"));
        AndroidDevice.PayNextForTest();
        sdk.Pay("Gem", 3, 2, paid => got = paid);
        Frame.Step();
        Assert.True(got.Get<bool>("result"));
        sdk.Logout(nothing => got = nothing);
        Frame.Step();
        Assert.Null(got);
        // SwitchAccount signs in again, shows the lobby and ends with a SubmitRoleInfo call to the
        // device.
        sdk.SwitchAccount();
        Assert.True(StepUntil(Shown<LobbyInterface>));
        // Substring(9) strips "[device] ", leaving the device calls in the order they were made.
        Assert.Equal(new[] { "SetUnityListener AppManager", "Login ", "Login ", "Pay Gem,3,S1,2", "Pay Gem,3,S1,2", "Logout ", "ChangeAccount ", "SubmitRoleInfo 1,Harbor,7,Captain,3" },
            log.Where(m => m.StartsWith("[device] ")).Select(m => m.Substring(9)));
        Assert.Contains("[game] Switch account PlatformAcc:dave", log);
    }

    [Fact]
    public void SettingsLogOutToTheAccountWindowAndSwitchAccountThroughIt()
    {
        SignIn();
        UICamera.Touch(GameObject.Find("OnSystemConfig"));
        UICamera.Touch(GameObject.Find("OnLogout"));
        // Logout in settings hides both settings and lobby and shows the account window.
        Assert.True(Shown<AccountInterface>() && !Shown<LobbyInterface>() && !Shown<SystemConfigInterface>());
        Submit("bob");
        Assert.True(StepUntil(Shown<LobbyInterface>));
        UICamera.Touch(GameObject.Find("OnSystemConfig"));
        UICamera.Touch(GameObject.Find("OnSwitchAccount"));
        // Switch account also returns to the account window, and the next typed account is logged
        // as signed in.
        Assert.True(Shown<AccountInterface>() && !Shown<SystemConfigInterface>());
        Submit("carol");
        Assert.Contains("[game] Sign in carol", log);
    }

    [Fact]
    public void AndroidShopBuysAVIPCardThroughPayAndShowsItUnpaid()
    {
        AndroidDevice._Account = "dave";
        Boot(RuntimePlatform.Android);
        Assert.True(StepUntil(Shown<LobbyInterface>));
        UICamera.Touch(GameObject.Find("OnBuyVIP"));
        // The second shop item is the VIP card; on Android, the result label then reads "not
        // paid".
        UICamera.Touch(InterfaceManager.GetInterface<ShopInterface>().GetComponentsInChildren<ShopGridItem>()[1].gameObject);
        Frame.Step();
        Assert.Equal("Lifetime VIP card: not paid", GameObject.Find("Result").GetComponent<UILabel>().text);
        UICamera.Touch(GameObject.Find("OnReturnToLobby"));
        UICamera.Touch(GameObject.Find("OnBuySolution"));
        UICamera.Touch(GameObject.Find("ShopGridItem(Clone)"));
        // Only one Pay reaches the device, so touching the solution shop item sends none.
        Assert.Equal(new[] { "[device] Pay Lifetime VIP card,16,S1,1" }, log.Where(m => m.StartsWith("[device] Pay")));
    }

    [Fact]
    public void AndroidLoginFailuresRetryOrRestartAndBadAnswersAreLoggedAndIgnored()
    {
        GameObject boot = Boot(RuntimePlatform.Android);
        // With no device account, the first login fails and logs the reason.
        Frame.Step();
        Assert.Contains("[game] # Login platform failed: no user", log);
        AndroidDevice._Account = "erin";
        // A FALSE login answer makes the app try again, and with "erin" now set, the retry reaches
        // the lobby.
        boot.SendMessage("OnLoginResult", "FALSE,5,cancelled");
        Assert.True(StepUntil(Shown<LobbyInterface>));
        // A second failure hides the lobby until the next retry brings it back, for three device
        // logins in all.
        boot.SendMessage("OnLoginResult", "FALSE,5,cancelled");
        Assert.False(Shown<LobbyInterface>());
        Assert.True(StepUntil(Shown<LobbyInterface>));
        Assert.Equal(3, log.Count(m => m == "[device] Login "));

        log.Clear();
        // Empty answers to all four handlers, an unknown status and a FALSE switch answer each log
        // exactly one error, and nothing else is logged.
        foreach (string message in new[] { "OnLoginResult", "OnPayResult", "OnLogoutResult", "OnSwitchAccountResult" })
        {
            boot.SendMessage(message, "");
        }
        boot.SendMessage("OnLoginResult", "MAYBE,1");
        boot.SendMessage("OnSwitchAccountResult", "FALSE,4");
        Frame.Run(0.5f);
        Assert.Equal(6, log.Count(m => m.StartsWith("Error: ")));
        Assert.Equal(6, log.Count);
    }
}
