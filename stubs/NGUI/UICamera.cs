// Stand-in for NGUI's UICamera: where input enters. The host hands it touches on objects; it tracks the highlighted one.
using System;
using UnityEngine;

public static class UICamera
{
    /// <summary>Gets every notification sent: object, message, argument.</summary>
    public static Action<GameObject, string, object> onNotify;
    static GameObject hovered;

    public static bool IsHighlighted(GameObject go)
    {
        return go != null && go == hovered;
    }

    /// <summary>"OnClick" plays a whole tap (hover, press, release, click); any other message is sent alone with arg.
    /// Only an active object with an enabled collider gets touches.</summary>
    public static void Touch(GameObject go, string message = "OnClick", object arg = null)
    {
        Collider c = go != null && go.activeInHierarchy ? go.GetComponent<Collider>() : null;
        if (c == null || !c.enabled) return;
        if (message != "OnClick")
        {
            if (message == "OnHover") hovered = (bool)arg ? go : null;
            Notify(go, message, arg);
            return;
        }
        if (hovered != null && hovered != go) Notify(hovered, "OnHover", false);
        hovered = go;
        Notify(go, "OnHover", true);
        Notify(go, "OnPress", true);
        Notify(go, "OnPress", false);
        Notify(go, "OnClick", null);
    }

    static void Notify(GameObject go, string message, object arg)
    {
        if (!go.activeInHierarchy) return;
        go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        if (onNotify != null) onNotify(go, message, arg);
    }
}
