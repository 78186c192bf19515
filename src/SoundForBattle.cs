/*
 * Plays battle music and a march sound on two AudioSources, gated by SoundController's music and
 * sound flags. The last instance to Awake becomes the static instance that GetInstance returns.
 * Each clip is loaded from Resources on first use and then cached. CloseBattle stops the battle
 * music and has SoundController resume the previous background track.
 */
using UnityEngine;

public class SoundForBattle : MonoBehaviour
{
    public AudioSource BattleInWin_AS, March_AS;
    private AudioClip March, BattleInWin;



    private static SoundForBattle instance;
    public static SoundForBattle GetInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    public void Setup()
    {

    }

    public void Opening()
    {

    }

    public void Closing()
    {

    }

    public void Exit()
    {

    }

    private void dataInput()
    {

    }

    public void PressExit()
    {

    }

    public void PlayBattle()
    {
        // The background track stops even when music is disabled; only the battle clip is gated by
        // the flag.
        SoundController.Instance().StopBGMusic();
        if (SoundController.Instance().playBGMusic) {
            if (BattleInWin == null) {
                BattleInWin = Resources.Load("Music/BIW", typeof(AudioClip)) as AudioClip;
            }

            Debug.Log("JJJJIOO");
            BattleInWin_AS.Stop();
            // The MUSIC preference is scaled by 1.5, so 0.5 becomes 0.75. AudioSource clamps
            // volume to 1, so any preference above about 0.67 plays at full volume.
            BattleInWin_AS.volume = PlayerPrefs.GetFloat("MUSIC") * 1.5f;
            BattleInWin_AS.clip = BattleInWin;
            BattleInWin_AS.Play();
        }
    }

    public void CloseBattle()
    {
        if (SoundController.Instance().playBGMusic) {
            BattleInWin_AS.Stop();
            SoundController.Instance().PlayBGMusicPrev();
        }
    }

    public void OpenMarch()
    {
        if (SoundController.Instance().playSound) {
            if (March == null) {
                March = Resources.Load("Sound/March", typeof(AudioClip)) as AudioClip;
            }

            March_AS.Stop();
            // The SONG preference is halved, so 0.8 becomes 0.4.
            March_AS.volume = PlayerPrefs.GetFloat("SONG") * 0.5f;
            March_AS.clip = March;
            March_AS.Play();
        }
    }

    public void CloseMarch()
    {
        // Unlike OpenMarch, this stops the march regardless of the sound flag.
        March_AS.Stop();
    }
}
