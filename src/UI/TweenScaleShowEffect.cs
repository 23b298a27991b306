using UnityEngine;

/// <summary>
/// Plays each time its screen is shown: the screen grows from half to full size.
/// </summary>
public class TweenScaleShowEffect : MonoExtension
{
    private const float duration = 0.2f;
    private float elapsed;

    private void OnEnable()
    {
        elapsed = 0f;
        _CachedTransform.localScale = Vector3.one * 0.5f;
    }

    private void Update()
    {
        if (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            _CachedTransform.localScale = Vector3.Lerp(Vector3.one * 0.5f, Vector3.one, elapsed / duration);
        }
    }
}
