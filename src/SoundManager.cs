/*
 * Holds the game's audio sources and keeps them in step with DataManager's mute flag. Start sets
 * which sources loop, PlayBgm starts the title or in-game music depending on isTitle, and Update
 * reapplies every volume each frame: zero when muted, normal levels otherwise.
 */
using DG.Tweening;
using UnityEngine;

public class SoundManager : MonoBehaviour
{

    public bool isTitle;
    public AudioSource InGameBgm;
    public AudioSource TitleBgm;
    public AudioSource Fever;
    public AudioSource Finish;
    public AudioSource Miss;
    public AudioSource Jumping;
    public AudioSource Seeding;
    public AudioSource Oasis;
    public AudioSource Wrong;
    // Use this for initialization
    void Start()
    {
        InGameBgm.loop = true;
        TitleBgm.loop = true;
        Fever.loop = false;
        Finish.loop = false;
        Miss.loop = false;
        Jumping.loop = false;
        Seeding.loop = false;
        Oasis.loop = false;
        Wrong.loop = false;
        // Update sets this same 0.5 on every unmuted frame, so changing the level here alone has
        // no lasting effect.
        InGameBgm.volume = 0.5f;
    }

    public void PlayBgm()
    {
        // The title track starts only if it is not already playing, so a surviving manager does
        // not restart it. In-game music has no such check and restarts on each call, and neither
        // track starts while muted.
        if (isTitle && !DataManager.getInstance.isMute && !TitleBgm.isPlaying)
            TitleBgm.Play();
        else if (!isTitle && !DataManager.getInstance.isMute)
            InGameBgm.Play();

    }

    // Update is called once per frame
    void Update()
    {
        if (DataManager.getInstance.isMute)
        {
            InGameBgm.volume = 0;
            TitleBgm.volume = 0;

            Fever.volume = 0;
            Finish.volume = 0;
            Miss.volume = 0;
            Jumping.volume = 0;
            Seeding.volume = 0;
            Oasis.volume = 0;
            Wrong.volume = 0;
        }
        else if (!DataManager.getInstance.isMute)
        {
            InGameBgm.volume = 0.5f;
            TitleBgm.volume = 1;

            Fever.volume = 1;
            Finish.volume = 1;
            Miss.volume = 1;
            Jumping.volume = 1;
            Seeding.volume = 1;
            Oasis.volume = 1;
            Wrong.volume = 1;
        }
    }
}
