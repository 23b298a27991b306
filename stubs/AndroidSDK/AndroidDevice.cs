// Stand-in for the device side of the Android SDK (the activity's account and billing plugin): it logs
// each call and answers on a later frame by sending the On...Result message to the listener GameObject.
using System.Collections.Generic;
using UnityEngine;

public class AndroidDevice : MonoBehaviour
{
    /// <summary>The account signed in on the device; with none, Login and ChangeAccount fail with code 3 (no user).</summary>
    public static string _Account;

    static string listener;
    static string payAnswer = "FALSE";
    static readonly Queue<string[]> answers = new Queue<string[]>();
    static int frame;
    static AndroidDevice instance;

    /// <summary>Makes the next Pay succeed; only a test calls this, every other Pay answers unpaid.</summary>
    public static void PayNextForTest()
    {
        payAnswer = "TRUE";
    }

    internal static void Call(string method, object[] args)
    {
        Debug.Log("[device] " + method + " " + string.Join(",", args));
        switch (method)
        {
            case "SetUnityListener":
                listener = (string)args[0];
                return;
            case "Login":
                Answer("OnLoginResult", _Account == null ? "FALSE,3,no user" : "TRUE,app1,token-" + _Account + "," + _Account);
                return;
            case "Pay":
                Answer("OnPayResult", payAnswer);
                payAnswer = "FALSE";
                return;
            case "Logout":
                Answer("OnLogoutResult", "TRUE");
                return;
            case "ChangeAccount":
                Answer("OnSwitchAccountResult", _Account == null ? "FALSE,3,no user" : "TRUE,token-" + _Account + "," + _Account);
                return;
        }
    }

    static void Answer(string message, string param)
    {
        if (instance == null)
        {
            instance = new GameObject("AndroidDevice").AddComponent<AndroidDevice>();
            answers.Clear();
        }
        frame = Time.frameCount;
        answers.Enqueue(new[] { message, param });
    }

    void Update()
    {
        while (answers.Count > 0 && frame < Time.frameCount)
        {
            string[] answer = answers.Dequeue();
            GameObject.Find(listener).SendMessage(answer[0], answer[1]);
        }
    }
}
