using System;
using System.Reflection;
using System.Threading;
using Game.Context;
using Game.Extension.Utils;
using UnityEngine;
using Xunit;

// Plays the program as a user does: the game server stand-in, the boot object, frames and touches.
static class Play
{
    static readonly GameServer server = new GameServer();
    internal static readonly string address = "http://127.0.0.1:" + server.Start() + "/";

    internal static GameObject Boot(RuntimePlatform platform)
    {
        GlobalConfigs._ServerAddress = address;
        Application.platform = platform;
        GameObject boot = new GameObject("AppManager");
        boot.AddComponent<AppManager>();
        Frame.Step();
        return boot;
    }

    internal static bool StepUntil(Func<bool> done)
    {
        for (DateTime end = DateTime.Now.AddSeconds(5); !done() && DateTime.Now < end; Thread.Sleep(5))
        {
            Frame.Step();
        }
        return done();
    }

    /// <summary>Steps frames until done, at most 900 of them (30 s of game time).</summary>
    internal static void Until(Func<bool> done)
    {
        for (int i = 0; i < 900 && !done(); i++)
        {
            Frame.Step();
        }
    }

    internal static bool Shown<T>() where T : Interface
    {
        return InterfaceManager.IsInterfaceShown<T>();
    }

    internal static void Submit(string account)
    {
        UICamera.Touch(GameObject.Find("AccountInput"), "OnSubmit", account);
    }

    /// <summary>A fresh start on the default platform, "alice" signed in through the account window, the lobby shown.</summary>
    internal static void SignIn()
    {
        Frame.Reset();
        // A new process has a new game state: no level entered, no unlock shown.
        typeof(TSingleton<CoreContext>).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Boot(RuntimePlatform.LinuxPlayer);
        Submit("alice");
        Assert.True(StepUntil(Shown<LobbyInterface>));
    }
}
