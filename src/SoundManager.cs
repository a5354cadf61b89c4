using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    public enum Sounds
    {
        BG,
        POPUP,
        BUTTON,
        BOXFALL,
        DASH,
        CHUNG,
        COLLECTIBLE,
        Notification,
        INGAMEBG,
        SEASOUNDEFFECT,
        BEEPSOUND
    }

    public AudioSource musicSrc;
    public AudioSource effectsSrc;
    public AudioSource captainsVoice;
    public AudioSource OtherSoundSrc;

    // One clip per Sounds value, in enum order.
    public AudioClip[] clips;
    public AudioClip[] captainsVoiceClips;
    public AudioClip[] captainsArrivalVoiceClips;
    public AudioClip[] otherVoiceClips;

    void Awake()
    {
        // Kept across scenes; the copy in a reloaded menu removes itself so the music goes on.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void PlayOneShot(Sounds sound)
    {
        AudioClip clip = clips[(int)sound];
        if (sound == Sounds.BG || sound == Sounds.INGAMEBG)
        {
            // Music loops; asking again for the tune already playing leaves it running.
            if (musicSrc.clip == clip && musicSrc.isPlaying)
            {
                return;
            }
            musicSrc.clip = clip;
            musicSrc.loop = true;
            musicSrc.Play();
        }
        else
        {
            effectsSrc.PlayOneShot(clip);
        }
    }

    public void CheckMusicStatus()
    {
        // Music 0 silences every source; any other value lets them play.
        bool mute = PlayerPrefs.GetInt(GameEnums.Music) == 0;
        musicSrc.mute = mute;
        effectsSrc.mute = mute;
        captainsVoice.mute = mute;
        OtherSoundSrc.mute = mute;
    }
}
