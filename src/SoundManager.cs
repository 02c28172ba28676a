/*
 * Persistent audio singleton that plays background tracks in turn and short effect clips through
 * two AudioSources. Awake keeps the first instance across scene loads. Start loads the clips from
 * Resources and picks a random track index. Update starts the next track whenever music is not
 * muted and the BGM source has stopped.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SoundManager : MonoBehaviour
{
	public static SoundManager instance = null;
	public bool muted;
	public AudioSource bgmSource, sfxSource;
	public const int NUM_OF_BGM = 3;
	public AudioClip[] bgmClip;
	public AudioClip mergeClip, portalClip, buttonclickClip;
	private int nth;

	void Start()
	{
		LoadAudioClip();
		// Update advances nth before its first PlayBGM call, so the first track heard is the one
		// after this random pick.
		nth = Random.Range(0, NUM_OF_BGM);
	}

	void Awake()
	{
		if (instance == null) instance = this;
		else if (instance != this) Destroy(gameObject);
		DontDestroyOnLoad(gameObject);
	}

	void LoadAudioClip(){
		bgmClip = new AudioClip[NUM_OF_BGM];
        bgmClip[0] = (AudioClip)Resources.Load(GameConstants.BGM_PATH + "groovy-day-infomercial-music");
        bgmClip[1] = (AudioClip)Resources.Load(GameConstants.BGM_PATH + "Dusty-track-middle-east-feeling");
        bgmClip[2] = (AudioClip)Resources.Load(GameConstants.BGM_PATH + "Summer-hit-soft-techno-music");
        mergeClip = (AudioClip)Resources.Load(GameConstants.SFX_PATH + "rpg_system01");
        portalClip = (AudioClip)Resources.Load(GameConstants.SFX_PATH + "rpg_system12");
        buttonclickClip = (AudioClip)Resources.Load(GameConstants.SFX_PATH + "rpg_system03");

		sfxSource.volume = 2f;
		bgmSource.volume = 0.8f;
	}

	void Update()
	{
		if(!muted && !bgmSource.isPlaying){
			nth++;
			// Wraps the index: with three tracks, nth 2 becomes 3, which is above 2, so it resets
			// to 0.
			if(nth > NUM_OF_BGM-1) nth = 0;
			PlayBGM();
        }
	}

    public void PlayBGM(){
        bgmSource.clip = bgmClip[nth];
        bgmSource.PlayDelayed(0.5f);
    }

    public void PlayMergeSfx(){
        // All effects share sfxSource, so starting one replaces any clip still playing.
        if(muted) return;
        sfxSource.clip = mergeClip;
        sfxSource.Play();
    }

    public void PlayPortalSfx(){
        if(muted) return;
        sfxSource.clip = portalClip;
        sfxSource.Play();
    }

    public void PlayButtonClickSfx(){
        if(muted) return;
        sfxSource.clip = buttonclickClip;
        sfxSource.Play();
    }

    public void Mute(){
        bgmSource.Stop();
        bgmSource.mute = true;
        sfxSource.mute = true;
    }

    public void UnMute(){
        // PlayBGM is called before the mute is cleared; the muted flag itself is cleared by
        // SoundButton.
        PlayBGM();
        bgmSource.mute = false;
        sfxSource.mute = false;
    }
}
