// Stand-in for NGUI's NGUITools and RealTime.
using UnityEngine;

public static class NGUITools
{
    public static T FindInParents<T>(GameObject go)
    {
        return go == null ? default(T) : go.GetComponentInParent<T>();
    }

    public static T FindInParents<T>(Transform trans)
    {
        return trans == null ? default(T) : trans.gameObject.GetComponentInParent<T>();
    }

    public static bool GetActive(Behaviour mb)
    {
        return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
    }

    /// <summary>No audio output: hands the clip back.</summary>
    public static AudioClip PlaySound(AudioClip clip)
    {
        return clip;
    }

    public static void SetActive(GameObject go, bool state)
    {
        go.SetActive(state);
    }

    public static void SetActiveSelf(GameObject go, bool state)
    {
        go.SetActive(state);
    }
}

public static class RealTime
{
    /// <summary>The stand-in has no time scale, so real time is frame time.</summary>
    public static float deltaTime
    {
        get { return Time.deltaTime; }
    }
}
