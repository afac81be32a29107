/*
 * Plays background music through this object's AudioSource, plus one-shot effect clips. Start
 * waits 0.1 s, asks RechargeInstanse whether sound may play, starts the background clip, loads the
 * saved volumes from UserInstanse and applies the music volume; when sound is not allowed, both
 * volumes are zeroed. Win and lose effects mute the music, and the start effect restores it after
 * 4 s. Volume changes are saved back through UserInstanse.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour {

    private static SoundManager mInstance = null;
    public static SoundManager Instance {
        get { return mInstance; }
    }

    void Awake() {
        mInstance = this;
        myAudioSource = GetComponent<AudioSource>();
    }

	// Use this for initialization
	void Start () {
        StartCoroutine(PrepareSoundInfo());
	
	}

    IEnumerator PrepareSoundInfo() {
        yield return new WaitForSeconds(0.1f);

        //判断是否可以播放音乐
        musicIsCanPlay = RechargeInstanse.GetInstance().isCanPlayMusic();


        PlayCurrentSceneGroundMusic();

    
        GetVolume();


        // Only the in-memory volumes are zeroed here; the stored volumes are not rewritten.
        if (!musicIsCanPlay) {
            audioVolume = 0;
            musicVolume = 0;
        }
        BlowUpVolume();

        yield return null;
    
    }

    //播放声音
    private AudioSource myAudioSource;
    //背景普通音乐和带移动气泡音乐
    public AudioClip[] allGdAudioClips;

    //关卡主界面，游戏界面，过关界面，失败界面
    public AudioClip[] audioClips;
    //音乐音效是否可以播放
    private bool musicIsCanPlay = true;

    private float musicVolume = 1f;
    private float audioVolume = 1f;

    private void PlayCurrentSceneGroundMusic() {
       
        //检索到当前场景的索引值，然后判断是否越界，越界设置为0

        int tmpIndex = Application.loadedLevel;
        if (tmpIndex >= allGdAudioClips.Length) {
            tmpIndex = 0;
        }


        //普通关卡设定背景音乐，除喵星系列
        myAudioSource.clip = allGdAudioClips[0];
        // Without permission the clip is assigned but never played.
        if (musicIsCanPlay) {
            myAudioSource.Play();
        }
    }

    /// <summary>
    /// Muting only sets the volume to 0 without stopping playback, so BlowUpVolume resumes at the
    /// current position with musicVolume.
    /// </summary>
    public void ShrinkVolume() {
        myAudioSource.volume = 0f;
    }

    public void BlowUpVolume() {
        myAudioSource.volume = musicVolume;
    }

    public void SwitchGroundMusic(bool normal) {

        // normal selects clip 0, otherwise clip 1. The clip restarts only when it actually
        // changes, so repeated calls with the same flag do not restart the music.
        if (normal) {
            if (myAudioSource.clip != allGdAudioClips[0]) {
                myAudioSource.clip = allGdAudioClips[0];
                myAudioSource.volume = musicVolume;
                myAudioSource.Play();
            }
        } else {
            if (myAudioSource.clip != allGdAudioClips[1]) {
                myAudioSource.clip = allGdAudioClips[1];
                myAudioSource.volume = musicVolume;
                myAudioSource.Play();
            }
        }
    
    }

    public void PlayKindAudio(AUDIO_TYPE type) {
        int index = (int)type;

        // The effect index is the enum value. Values past the clip array play nothing, but still
        // mute or restore the music below.
        if (index < audioClips.Length && musicIsCanPlay) {
            AudioSource.PlayClipAtPoint(audioClips[index], Vector3.zero, audioVolume);
        }

        if (type == AUDIO_TYPE.WIN_TYPE || type == AUDIO_TYPE.LOSE_TYPE) {
            ShrinkVolume();
        }
        else if (type == AUDIO_TYPE.START_TYPE) {
            // The 4 s delay keeps the music muted while the start effect plays.
            StartCoroutine(RestoreBackGroundMusic());
        }
    }

    IEnumerator RestoreBackGroundMusic() {
        yield return new WaitForSeconds(4f);
        BlowUpVolume();
    }


    //获取音量
    private void GetVolume() {
        musicVolume = UserInstanse.GetInstance().GetMusicVolume();
        audioVolume = UserInstanse.GetInstance().GetAudioVolume();
    }

    /// <summary>
    /// 获取音量
    /// </summary>
    /// <returns></returns>
    public float GetMusicVolume() {
        return musicVolume;
    }

    public float GetAudioVolume() {
        return audioVolume;
    }

    public void ChangeMusicVolume(float volume) {
        this.musicVolume = volume;

        BlowUpVolume();

        //保存信息到本地
        UserInstanse.GetInstance().SetMusicVolume(musicVolume);
    }


    /// <summary>
    /// No AudioSource changes here, because effects take audioVolume at the moment PlayKindAudio
    /// plays them.
    /// </summary>
    public void ChangeAudioVolume(float volume) {
        this.audioVolume = volume;

        //保存信息到本地
        UserInstanse.GetInstance().SetAudioVolume(audioVolume);
    }

}
