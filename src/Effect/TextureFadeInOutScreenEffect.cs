/// <summary>
/// Fades a full-screen texture in or out. Nothing is drawn: _Alpha is what the texture would show.
/// </summary>
public class TextureFadeInOutScreenEffect : ScreenEffectBase
{
    public enum FadeType
    {
        FadeIn,
        FadeOut,
    }

    public FadeType _Fade;

    public float _Alpha;

    public override void Init(HashParameters parameters)
    {
        base.Init(parameters);
        _Fade = parameters.Get("fade", FadeType.FadeIn);
        Apply(0f);
    }

    /// <summary>
    /// Fading out covers the screen; fading in uncovers it.
    /// </summary>
    protected override void Apply(float progress)
    {
        _Alpha = _Fade == FadeType.FadeOut ? progress : 1f - progress;
    }
}
