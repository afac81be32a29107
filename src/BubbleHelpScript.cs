/*
 * Handles a help bubble being burst or dropped. Both public entry points credit the bubble's type
 * to the help counters, play the help sound and run the same coroutine. The coroutine hides the
 * bubble, strips its sprite renderers, spawns a colored effect chosen by baseBubbleType, floats it
 * toward a fixed corner while fading it, and then destroys the bubble's game object.
 */
using UnityEngine; 
using System.Collections;
using System.Collections.Generic;
public class BubbleHelpScript : BubbleBaseScript {
    
    public void BurstHelpBubble() {
        ChangeHelpCount ();
        StartCoroutine (BurstAirBubble ());
    }
    
    public void DropHelpBubble() {
        ChangeHelpCount ();
        StartCoroutine (BurstAirBubble ());
    }
    
    IEnumerator BurstAirBubble() {
        HiddenMe ();
        // Only renderers are destroyed, not the object, so the transform stays alive to parent the
        // effect created below.
        SpriteRenderer[] spriteRenders = GetComponentsInChildren<SpriteRenderer> ();
        foreach (SpriteRenderer render in spriteRenders) {
            Destroy(render);
        }
        GameObject seaObj = null;
        switch (baseBubbleType) {
            case PubbleColorType.PUBBLE_HELP_1_TYPE :  
                seaObj = Resources.Load("Animal_Effects/haixingEffect/haixing_huangde") as GameObject;
                break;
            case PubbleColorType.PUBBLE_HELP_2_TYPE : 
                seaObj = Resources.Load("Animal_Effects/haixingEffect/haixing_lande") as GameObject;
                break;
            case PubbleColorType.PUBBLE_HELP_3_TYPE : 
                seaObj = Resources.Load("Animal_Effects/haixingEffect/haixing_hongde") as GameObject;
                break;
        }
        // Any type other than the three help types loads no effect, and the bubble is destroyed at
        // once.
        if (seaObj != null) {
            GameObject cloneObj = Instantiate( seaObj ) as GameObject;
            cloneObj.transform.parent = this.transform;
            cloneObj.transform.position = new Vector3(transform.position.x, transform.position.y, -3f);
            // The effect holds for 0.8 s and then starts a 3 s move. Fading begins 1 s later, and
            // the bubble with its child effect is destroyed after one more second, so the move
            // stops after about 2 s.
            yield return new WaitForSeconds(0.8f);
            Vector3 targetPos = new Vector3(-1.6f, 4.6f, -3f) ;
            iTween.MoveTo(cloneObj, targetPos, 3f);
            yield return new WaitForSeconds(1f);
            iTween.FadeTo(cloneObj, 0.2f, 1f) ;
            yield return new WaitForSeconds(1f);
        }
        Destroy(this.gameObject);
    }
    
    private void ChangeHelpCount() {
        HelpController.Instance.HelpStarNum(baseBubbleType) ;
        HelpController.Instance.HelpAStar(baseBubbleType) ;
        SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.HELP_TYPE);
    }
	
}
