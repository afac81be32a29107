/*
 * Pause dialog whose three buttons are bound in Awake through UIEventListener. Continue plays the
 * touch sound, resumes the slide, destroys the dialog and unloads unused assets; again restarts
 * the level through DialogManager; home loads LevelScene and logs a pause-back event. PopSetDialog
 * opens settings and closes this dialog.
 */
using UnityEngine;

public class GamePausePanel : MonoBehaviour
{
	public GameObject continueBtn;
	public GameObject againBtn;
	public GameObject homeBtn;


	void Awake()
	{
		UIEventListener.Get(continueBtn).onClick = continueBtnClick;
		UIEventListener.Get(againBtn).onClick = againBtnClick;
		UIEventListener.Get(homeBtn).onClick = homeBtnClick;
	}
	
	void Start()
	{
		
	}
	
	private void continueBtnClick (GameObject button)
	{
        SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.TOUCH_TYPE);
        SlidePlayPanel.Instance.RestartSlide();
		Destroy(gameObject);
        Resources.UnloadUnusedAssets();
	}

	
	private void againBtnClick (GameObject button)
	{
        // Unlike the other handlers, this one plays no touch sound here.
        DialogManager.StartPlayBarrByPower();
	}
		
	private void homeBtnClick (GameObject button)
	{
        SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.TOUCH_TYPE);
        DialogManager.LoadNextScene("LevelScene");
        DataEyeManager.CountDataEyeEvent(Data_Count_Type.BARR_PAUSE_BACK);
	}

    public void PopSetDialog()
    {
        SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.TOUCH_TYPE);
        DialogManager.PopSettingDialog();
        Destroy(gameObject);
    }
	
}
