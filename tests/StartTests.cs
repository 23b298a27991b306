using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Game.Context;
using Game.Context.Friend;
using Game.Extension.Utils;
using UnityEngine;
using Xunit;

public class StartTests : IDisposable
{
    static readonly GameServer server = new GameServer();
    static readonly string address = "http://127.0.0.1:" + server.Start() + "/";
    readonly List<string> log = new List<string>();

    public StartTests()
    {
        Frame.Reset();
        GlobalConfigs._ServerAddress = address;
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
        log.Add(type == LogType.Log ? message : type + ": " + message);
    }

    static GameObject Boot(RuntimePlatform platform)
    {
        Application.platform = platform;
        GameObject boot = new GameObject("AppManager");
        boot.AddComponent<AppManager>();
        Frame.Step();
        return boot;
    }

    static bool StepUntil(Func<bool> done)
    {
        for (DateTime end = DateTime.Now.AddSeconds(5); !done() && DateTime.Now < end; Thread.Sleep(5))
        {
            Frame.Step();
        }
        return done();
    }

    static bool Shown<T>() where T : Interface
    {
        return InterfaceManager.IsInterfaceShown<T>();
    }

    static void Submit(string account)
    {
        UICamera.Touch(GameObject.Find("AccountInput"), "OnSubmit", account);
    }

    [Fact]
    public void BootSignsInThroughTheAccountWindowAndShowsTheLobby()
    {
        Boot(RuntimePlatform.LinuxPlayer);
        Assert.True(Shown<AccountInterface>());
        Submit("alice");
        Assert.False(Shown<AccountInterface>());
        Assert.True(StepUntil(Shown<LobbyInterface>));
        UserData user = FriendManager._Get.userData;
        Assert.Equal(3u, user._MyHeros._Count);
        Assert.Equal(2, user._MyHeros.Count);
        Assert.True(user._MyFragments._HeroFragmentsCount > 0);

        GameObject shop = InterfaceManager.ToggleInterface<ShopInterface>(true).gameObject;
        shop.SendMessage("OnFailedToLobby", null);
        Assert.True(Shown<LobbyInterface>() && !Shown<ShopInterface>());
        InterfaceManager.ToggleInterface<ShopInterface>(true);
        shop.SendMessage("OnFailedToTitle", null);
        Assert.True(Shown<AccountInterface>() && !Shown<LobbyInterface>() && !Shown<ShopInterface>());
        Submit("bob");
        Assert.True(StepUntil(Shown<LobbyInterface>));
        Assert.Equal(2, FriendManager._Get.userData._MyHeros.Count);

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
        sdk.Login(account => got = account);
        Submit("carol");
        Assert.Equal(new object[] { "carol", 0, "YOUR_TOKEN" }, new[] { got["PlatformAccount"], got["phone"], got["token"] });
        sdk.Logout(nothing => calls += nothing == null ? 1 : 100);
        sdk.Pay("Gem", 3, 1, paid => calls += 10);
        Frame.Run(1f);
        Assert.Equal(1, calls);
        Assert.False(Shown<LobbyInterface>());
    }

    [Fact]
    public void AndroidLayerCallsThePluginAndHandsBackItsAnswers()
    {
        AndroidDevice._Account = "dave";
        PlatformSDK sdk = Boot(RuntimePlatform.Android).GetComponent<PlatformSDK>();
        HashParameters got = null;
        sdk.Login(account => got = account);
        Frame.Step();
        Assert.Equal(new object[] { "app1", "dave", 10086, "token-dave" }, new[] { got["appId"], got["PlatformAccount"], got["phone"], got["token"] });
        Assert.False(Shown<LobbyInterface>());

        sdk.Pay("Gem", 3, 2, paid => got = paid);
        Frame.Step();
        Assert.False(got.Get<bool>("result"));
        AndroidDevice.PayNextForTest();
        sdk.Pay("Gem", 3, 2, paid => got = paid);
        Frame.Step();
        Assert.True(got.Get<bool>("result"));
        sdk.SubmitRoleInfo("1", "S1", "7", "dave", "3");
        sdk.Logout(nothing => got = nothing);
        Frame.Step();
        Assert.Null(got);
        sdk.SwitchAccount();
        Assert.True(StepUntil(Shown<LobbyInterface>));
        Assert.Equal(new[] { "SetUnityListener AppManager", "Login ", "Login ", "Pay Gem,3,S1,2", "Pay Gem,3,S1,2", "SubmitRoleInfo 1,S1,7,dave,3", "Logout ", "ChangeAccount " },
            log.Where(m => m.StartsWith("[device] ")).Select(m => m.Substring(9)));
        Assert.Contains("[game] Switch account PlatformAcc:dave", log);
    }

    [Fact]
    public void AndroidLoginFailuresRetryOrRestartAndBadAnswersAreLoggedAndIgnored()
    {
        GameObject boot = Boot(RuntimePlatform.Android);
        Frame.Step();
        Assert.Contains("[game] # Login platform failed: no user", log);
        AndroidDevice._Account = "erin";
        boot.SendMessage("OnLoginResult", "FALSE,5,cancelled");
        Assert.True(StepUntil(Shown<LobbyInterface>));
        boot.SendMessage("OnLoginResult", "FALSE,5,cancelled");
        Assert.False(Shown<LobbyInterface>());
        Assert.True(StepUntil(Shown<LobbyInterface>));
        Assert.Equal(3, log.Count(m => m == "[device] Login "));

        log.Clear();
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
