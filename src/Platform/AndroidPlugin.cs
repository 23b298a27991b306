using UnityEngine;

/// <summary>
/// Calls the plugin's methods on the game's Android activity.
/// </summary>
public static class AndroidPlugin
{
    private static AndroidJavaObject activity;

    public static void Call(string method, params object[] args)
    {
        if (activity == null)
        {
            using (AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                activity = player.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }
        activity.Call(method, args);
    }
}
