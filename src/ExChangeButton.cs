/*
 * On mouse release, asks StrikeManager to exchange its two bubbles with a touch sound, but only
 * while shooting is allowed or the tutorial slide type is active.
 */
using UnityEngine; 
public class ExChangeButton : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
    void OnMouseUp() {
        if (SlidePlayPanel.Instance.IsCanShootBubbleState() || SlidePlayPanel.Instance.IsCurrentTuitonSlideType()) {
            SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.TOUCH_TYPE);
            StrikeManager.Instance.ExChangeTwoPubbles();
        }   
    }
}
