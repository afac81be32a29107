/*
 * Lose dialog: Start sets the gift-dialog flag, plays the lose sound and resets pre-use prop
 * flags; the buttons restart through DialogManager or load LevelScene directly.
 */
using UnityEngine;

public class LosePanel : MonoBehaviour {

	void Start () {
        UserInstanse.isPopBarrGiftDlg = true;
        SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.LOSE_TYPE);
        UserInstanse.GetInstance().ResetBeforePropState();
	}

	public void AgianBtnClick(GameObject button)
    {
        SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.TOUCH_TYPE);
        DialogManager.StartPlayBarrByPower();
	}

	public void LevelBtnClick(GameObject button)
    {
        SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.TOUCH_TYPE);
		Application.LoadLevel("LevelScene");
	}
}
