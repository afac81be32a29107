/*
 * A settings dialog that links two sliders to the sound manager's music and effect volumes. Start
 * copies the current volumes into the sliders, and each slider change writes its value back.
 * Closing also restarts the play panel's sliding when the dialog is shown in the play scene.
 */
using UnityEngine;

public class SettingScript : MonoBehaviour
{

    public UISlider musicSlider;
    public UISlider audioSlider;

    float musicVolume = 1;
    float audioVolume = 1;

    // Use this for initialization
    void Start()
    {
        ShowCorrectInfo();
    }

    private void ShowCorrectInfo() { 
        musicVolume = SoundManager.Instance.GetMusicVolume();
        audioVolume = SoundManager.Instance.GetAudioVolume();

        musicSlider.value = musicVolume;
        audioSlider.value = audioVolume;
    }

    public void ChangeMusicVolume()
    {
        musicVolume = musicSlider.value;
        SoundManager.Instance.ChangeMusicVolume(musicVolume);
    }

    public void ChangeAudioVolume()
    {
        audioVolume = audioSlider.value;
        SoundManager.Instance.ChangeAudioVolume(audioVolume);
    }

    public void CloseDialog()
    {
        SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.TOUCH_TYPE);
        Destroy(gameObject);

        // This still runs after Destroy, because Destroy takes effect only at the end of the
        // frame.
        if(DialogManager.IsCurrentPlayScene()){
            SlidePlayPanel.Instance.RestartSlide();
        }
    }
}
