/*
 * Applies stored audio preferences to the scene's background music and sound sources when
 * StartLoad is called, and Instance points at the live component between Awake and OnDestroy.
 * Volumes come from PlayerPrefs, or fall back to 0.25 for music and 0.5 for sound. The stored
 * switches then start or pause each source.
 */
using UnityEngine;

/// <summary>
/// 系统默认设置
/// </summary>
public class System_StartSetting :MonoBehaviour
{
    AudioSource backGround_Music;
    AudioSource backGround_Sound;

    public static System_StartSetting Instance;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }
	
    public void StartLoad()
    {
        AudioSource[] audios = FindObjectsOfType<AudioSource>();
        // With fewer than two AudioSources neither field is set, and every later step skips the
        // missing source.
        if (audios.Length >= 2)
        {
            backGround_Music = audios[0];
            backGround_Sound = audios[1];
        }

		if (PlayerPrefs.HasKey("BackGround_Music")) {
			if (backGround_Music != null)
				backGround_Music.volume = PlayerPrefs.GetFloat ("BackGround_Music");
		} else {
			if (backGround_Music != null)
				backGround_Music.volume = 0.25f;
		}

        if (PlayerPrefs.HasKey("BackGround_Sound"))
        {
			if (backGround_Sound != null)
				backGround_Sound.volume = PlayerPrefs.GetFloat("BackGround_Sound");
        }
        else {
			if (backGround_Sound != null)
				backGround_Sound.volume = 0.5f;
		}

		// A stored 1 starts the source if it is not already playing, any other value pauses it,
		// and a missing key leaves it as it is.
		if (PlayerPrefs.HasKey("BackGround_Sound_Switch")) {
			
				int openSound = PlayerPrefs.GetInt("BackGround_Sound_Switch");
				if ((openSound == 1 ? true : false) && backGround_Sound != null) {
					if (!backGround_Sound.isPlaying)
						backGround_Sound.Play ();
				} else if (backGround_Sound != null)
						backGround_Sound.Pause ();
			}

		if (PlayerPrefs.HasKey("BackGround_Music_Switch")) {
			
				int openMusic = PlayerPrefs.GetInt ("BackGround_Music_Switch");
				if (openMusic == 1 ? true : false) {
					if (backGround_Music != null) {
						if (!backGround_Music.isPlaying)
							backGround_Music.Play ();
					}
				} else if (backGround_Music != null)
						backGround_Music.Pause ();
			}
        
    }
}
