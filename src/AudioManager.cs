/*
 * Plays looping background music and volume-scaled one-shot effects through one AudioSource on an
 * object that persists across scenes. Its static methods all go through a static instance. Awake
 * keeps the first AudioManager alive across scene loads and destroys any later copy, so every
 * static call reaches the same source. Those calls need that first Awake to have run, because each
 * one dereferences instance. Music and effects each check a string flag on GameManager, compared
 * against "on" or "off", before they play.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public enum MUSIC_TYPE
    {
        INTRO,
        GAME_PLAY,
        ATV_GAME_MUSIC,
        HEADPHONE_GAME_MUSIC,
        SHOE_GAME_MUSIC
    }

    public enum AUDIO_TYPE
    {
        POLICE_WARNING_ONE_SHOT,
        POLICE_SIREN_FAST,
        POLICE_SIREN_LONG,
        BOOSTERS_FX,
        TIRES_STREECH,
        CAR_HORN,
        IMPACT_1,       
        BIKE_PICKING_UP_SPEED,
        COIN_ONE_SHOT,
    }

    /// <summary>
    /// Set once by the first Awake and dereferenced by every static method below.
    /// </summary>
    static AudioManager instance;
    public AudioClip menuBgSound;
    public AudioClip gameBgSound;
    public AudioClip atv_game_music;
    public AudioClip headphone_game_music;
    public AudioClip shoe_game_music;
    public AudioClip police_warning_one_shot;
    public AudioClip police_siren_fast;
    public AudioClip police_siren_long;
    public AudioClip boosters_fx;
    public AudioClip tires_streech;
    public AudioClip car_horn;
    public AudioClip impact_1;
    public AudioClip bike_picking_up;
    public AudioClip coin_one_shot;


    AudioSource playerAudio;
    void Awake()
    {
		if (!isInitialize) 
        {
            // Prefs are loaded before the intro track starts so that PlayBackroundMusic reads the
            // stored music setting instead of a default.
            GameManager.SetValueFromPrefs();
            DontDestroyOnLoad(this); 
			isInitialize = true;
			instance = this;
			playerAudio = GetComponent<AudioSource>();
            PlayBackroundMusic(MUSIC_TYPE.INTRO);
		}
        else
		{
			// Destroys the whole GameObject and not just this component, so the duplicate's
			// AudioSource goes with it.
			Destroy (this.gameObject);
		}
    }

	/// <summary>
	/// Static, so it survives scene reloads and records that a surviving instance already exists.
	/// </summary>
	static bool isInitialize = false;

    public static void PauseAudio(bool pause)
    {
        if (pause)
        {
            instance.playerAudio.Pause();
        }
        else
        {
            // Resuming depends on the music flag, so unpausing while music is switched off leaves
            // the source silent.
            if (GameManager.IS_MUSIC_ON == "on")
            {
                instance.playerAudio.Play();
            }
        }
    }

    //Chnage the background music 
    public static void PlayBackroundMusic(MUSIC_TYPE type)
    {
        if (type == MUSIC_TYPE.INTRO)
        {
            instance.playerAudio.clip = instance.menuBgSound;
        }
        else if (type == MUSIC_TYPE.GAME_PLAY)
        {
			instance.playerAudio.clip = instance.gameBgSound;
        }
        else if (type == MUSIC_TYPE.ATV_GAME_MUSIC)
        {
            instance.playerAudio.clip = instance.atv_game_music;
        }
        else if (type == MUSIC_TYPE.HEADPHONE_GAME_MUSIC)
        {
            instance.playerAudio.clip = instance.headphone_game_music;
        }
        else if (type == MUSIC_TYPE.SHOE_GAME_MUSIC)
        {
            instance.playerAudio.clip = instance.shoe_game_music;
        }

        // Every background track loops. The clip is assigned first, and the flag then chooses
        // between Play and Pause, so a track picked while music is off is loaded but held paused.
        instance.playerAudio.loop = true;
       
        if (GameManager.IS_MUSIC_ON == "on")
        {
            instance.playerAudio.Play();
        }
        else
        {
            instance.playerAudio.Pause();
        }
    }

    public static void PlayOneShot(AUDIO_TYPE type)
    {
        // Effects are dropped when sound is off or once GameManager reports the game over.
        if (GameManager.IS_SOUND_ON == "off"||GameManager.isGameOver)
        {
            return;
        }
        // The coin clip is the fallback if no case below matches.
        AudioClip result = instance.coin_one_shot; 


        switch (type)
        {
            case AUDIO_TYPE.POLICE_WARNING_ONE_SHOT:
                result = instance.police_warning_one_shot;
                break;
            case AUDIO_TYPE.POLICE_SIREN_FAST:
                result = instance.police_siren_fast;
                break;
            case AUDIO_TYPE.POLICE_SIREN_LONG:
                result = instance.police_siren_long;
                break;
            case AUDIO_TYPE.BOOSTERS_FX:
                result = instance.boosters_fx;
                break;
            case AUDIO_TYPE.TIRES_STREECH:
                result = instance.tires_streech;
                break;
            case AUDIO_TYPE.CAR_HORN:
                result = instance.car_horn;
                break;
            case AUDIO_TYPE.IMPACT_1:
                result = instance.impact_1;
                break;
            case AUDIO_TYPE.BIKE_PICKING_UP_SPEED:
                result = instance.bike_picking_up;
                break;
            case AUDIO_TYPE.COIN_ONE_SHOT:
                result = instance.coin_one_shot;
                break;
        }
        // PlayOneShot layers the effect over the music on the same source. Horn and warning play
        // at 0.04, a tenth of the 0.4 used for every other effect.
        if (type == AUDIO_TYPE.CAR_HORN || type == AUDIO_TYPE.POLICE_WARNING_ONE_SHOT)
        {
            instance.playerAudio.PlayOneShot(result, 0.04f);
        }
        else
        {
            instance.playerAudio.PlayOneShot(result, 0.4f);
        }
    }

}
