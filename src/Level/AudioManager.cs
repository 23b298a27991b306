using Game.Extension.Utils;

/// <summary>
/// Stand-in for audio output: no sound is played; it keeps the name of the music that would play.
/// </summary>
public class AudioManager : GlobalMonoSingleton<AudioManager>
{
    public string _BGM;

    public void PlayBGM(string bgm)
    {
        _BGM = bgm;
    }

    public void StopBGM()
    {
        _BGM = null;
    }
}
