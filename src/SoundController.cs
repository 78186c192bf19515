using UnityEngine;

/// <summary>
/// Plays the background music and the sound effects. Music and sound can each be switched off;
/// both settings are read from PlayerPrefs in Awake and are on by default.
/// </summary>
public class SoundController : MonoBehaviour
{
    static SoundController soundController = null;

    public const string PREFS_PLAY_BG_MUSIC = "PLAY_BG_MUSIC";
    public const string PREFS_PLAY_SOUND = "PLAY_SOUND";

    /// <summary>
    /// Background music; the value indexes bgClips.
    /// </summary>
    public enum BGClipIndex
    {
        Music_Tower_CoreBGM = 0,
    }

    /// <summary>
    /// Sound effects; the value indexes clips.
    /// </summary>
    public enum ClipIndex
    {
        Button = 0,
        Button3,
        CompleteTask,
        GetCoin,
        GetItem,
        GetRes,
        KO,
        Note,
    }

    [Header("AudioSource")]
    public AudioSource bgMusicSource = null;
    public AudioSource soundSource = null;

    [Header("AudioClip")]
    public AudioClip[] bgClips = null;
    public AudioClip[] clips = null;

    [Header("Setting")]
    public bool playBGMusic = true;
    public bool playSound = true;

    [Header("State")]
    public bool hasBGClip = false;
    public BGClipIndex currBGClip = BGClipIndex.Music_Tower_CoreBGM;
    public bool hasPrevBGClip = false;
    public BGClipIndex prevBGClip = BGClipIndex.Music_Tower_CoreBGM;

    void Awake()
    {
        soundController = this;

        playBGMusic = PlayerPrefs.GetInt(PREFS_PLAY_BG_MUSIC, 1) == 1;
        playSound = PlayerPrefs.GetInt(PREFS_PLAY_SOUND, 1) == 1;
    }

    public static SoundController Instance()
    {
        return soundController;
    }
    //---------------------------
    /// <summary>
    /// Starts the music clip. The clip that was playing before is kept for PlayBGMusicPrev; the
    /// choice is remembered even while music is off.
    /// </summary>
    public void PlayBGMusicWithClip(BGClipIndex _clip)
    {
        if (hasBGClip)
        {
            hasPrevBGClip = true;
            prevBGClip = currBGClip;
        }
        hasBGClip = true;
        currBGClip = _clip;

        if (playBGMusic == false) return;

        bgMusicSource.Stop();
        bgMusicSource.clip = bgClips[(int)_clip];
        bgMusicSource.loop = true;
        bgMusicSource.Play();
    }

    /// <summary>
    /// Plays again the music that was playing before the last change or stop.
    /// </summary>
    public void PlayBGMusicPrev()
    {
        if (hasPrevBGClip == false) return;

        PlayBGMusicWithClip(prevBGClip);
    }

    /// <summary>
    /// Stops the music; the stopped clip becomes the one PlayBGMusicPrev resumes.
    /// </summary>
    public void StopBGMusic()
    {
        if (hasBGClip)
        {
            hasPrevBGClip = true;
            prevBGClip = currBGClip;
            hasBGClip = false;
        }
        bgMusicSource.Stop();
    }

    //---------------------------
    public void PlayButtonSound()
    {
        PlaySoundWithClip(ClipIndex.Button);
    }

    /// <summary>
    /// The softer click used by close and background taps.
    /// </summary>
    public void PlayButtonSound3()
    {
        PlaySoundWithClip(ClipIndex.Button3);
    }

    /// <summary>
    /// Plays a sound effect unless sound is off. The second argument is passed by most callers
    /// without a stated meaning; it changes nothing.
    /// </summary>
    public void PlaySoundWithClip(ClipIndex _clip, bool _flag = false)
    {
        if (playSound == false) return;

        soundSource.Stop();
        soundSource.clip = clips[(int)_clip];
        soundSource.Play();
    }
}
