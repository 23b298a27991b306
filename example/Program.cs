// The host: starts the game server stand-in, boots the game and steps frames, printing the screens shown and their
// labels' texts when they change, and handing each line typed on standard input to UICamera as a touch:
// <object name> <message> [text]. Argument "android [account]" runs the game as the Android platform with that
// account signed in on the device stand-in.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using Game.Extension.Utils;
using UnityEngine;

GameServer server = new GameServer();
GlobalConfigs._ServerAddress = "http://127.0.0.1:" + server.Start() + "/";
if (args.Length > 0 && args[0] == "android")
{
    Application.platform = RuntimePlatform.Android;
    AndroidDevice._Account = args.Length > 1 ? args[1] : "player";
}
new GameObject("AppManager").AddComponent<AppManager>();
BlockingCollection<string> input = new BlockingCollection<string>();
new Thread(() =>
{
    for (string typed; (typed = Console.ReadLine()) != null;)
    {
        input.Add(typed);
    }
    input.CompleteAdding();
}) { IsBackground = true }.Start();
string shown = "", text = "", line = null;
float waited = 0f, ended = 0f;
while (ended < 3f)
{
    Frame.Step();
    Thread.Sleep(30);
    GameObject root = GameObject.Find("UIRoot");
    string now = root == null ? "" : string.Join(" ", Enumerable.Range(0, root.transform.childCount)
        .Select(root.transform.GetChild).Where(t => t.gameObject.activeSelf).Select(t => t.name));
    if (now != shown)
    {
        Console.WriteLine("[screens] " + (shown = now));
    }
    string texts = root == null ? "" : string.Join(" | ", root.GetComponentsInChildren<UILabel>().Select(l => l.text).Where(t => !string.IsNullOrEmpty(t)));
    if (texts != text)
    {
        Console.WriteLine("[text] " + (text = texts));
    }
    if (line == null && !input.TryTake(out line))
    {
        ended += input.IsCompleted ? Time.deltaTime : 0f;
        continue;
    }
    string[] part = line.Split(' ', 3);
    GameObject go = GameObject.Find(part[0]);
    if (go == null && (waited += Time.deltaTime) < 5f)
    {
        continue;
    }
    Console.WriteLine(go == null ? "No object " + part[0] : "> " + line);
    if (go != null)
    {
        UICamera.Touch(go, part.Length > 1 ? part[1] : "OnClick", part.Length > 2 ? part[2] : null);
    }
    line = null;
    waited = 0f;
}
server.Stop();
