using System;
using Game.Extension.Utils;
using UnityEngine;

/// <summary>
/// An effect over the whole screen that runs for its time, then calls onEffectEnd with itself.
/// </summary>
public class ScreenEffectBase : MonoExtension
{
    public bool _DestroyAutomatically = true;

    private float time;
    private float elapsed;
    private bool ended;
    private Action<object> onEffectEnd;

    public virtual void Init(HashParameters parameters)
    {
        time = parameters.Get("time", 0f);
        onEffectEnd = parameters.Get<Action<object>>("onEffectEnd", null);
    }

    public void ClearCallback()
    {
        onEffectEnd = null;
    }

    /// <summary>
    /// Shows the effect at progress 0 to 1.
    /// </summary>
    protected virtual void Apply(float progress)
    {
    }

    private void Update()
    {
        if (ended)
        {
            return;
        }
        elapsed += Time.deltaTime;
        Apply(time > 0f ? Mathf.Clamp01(elapsed / time) : 1f);
        if (elapsed >= time)
        {
            ended = true;
            GeneralUtils.Invoke(ref onEffectEnd, this, true);
            if (_DestroyAutomatically)
            {
                GlobalMonoSingleton<ScreenEffectController>._Get.DestroyEffectManually(this);
            }
        }
    }
}
