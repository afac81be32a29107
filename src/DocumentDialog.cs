/*
 * A dialog whose close button plays the touch sound and destroys the dialog object.
 */
using UnityEngine;

public class DocumentDialog : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}

    public void CloseDialog()
    {
        SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.TOUCH_TYPE);
        Destroy(gameObject);
    }
}
