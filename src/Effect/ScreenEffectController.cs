using Game.Extension.Utils;
using UnityEngine;

/// <summary>
/// Starts the screen effects by name; each runs on its own child object.
/// </summary>
public class ScreenEffectController : GlobalMonoSingleton<ScreenEffectController>
{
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
        return effect;
    }

    public void DestroyEffectManually(ScreenEffectBase effect)
    {
        Object.Destroy(effect.gameObject);
    }
}
