using System.Collections.Generic;
using Game.Extension.Utils;
using UnityEngine;

/// <summary>
/// Starts the screen effects by name, one after another; each runs on its own child object, and the next one
/// starts when the one before it is destroyed.
/// </summary>
public class ScreenEffectController : GlobalMonoSingleton<ScreenEffectController>
{
    private readonly List<ScreenEffectBase> effects = new List<ScreenEffectBase>();

    public ScreenEffectBase AddEffect(HashParameters parameters)
    {
        string effectName = parameters.Get("effect", "");
        if (effectName != "ScreenFade")
        {
            Debug.LogError("Unknown screen effect " + effectName);
            return null;
        }
        ScreenEffectBase effect = UnityUtils.AddComponentAsChild<TextureFadeInOutScreenEffect>(effectName, _CachedGameObject);
        effect.Init(parameters);
        effect.enabled = effects.Count == 0;
        effects.Add(effect);
        return effect;
    }

    public void DestroyEffectManually(ScreenEffectBase effect)
    {
        effects.Remove(effect);
        Object.Destroy(effect.gameObject);
        if (effects.Count > 0)
        {
            effects[0].enabled = true;
        }
    }
}
