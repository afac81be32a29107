/*
 * Runs prop bubbles: when one reaches the top limit, it snaps to a top slot and fires its effect
 * by type. A fire prop marks every bubble hit by rays around it for bursting, including itself,
 * and lets the generator resolve the board. A crush prop sends a wave up from below to the lowest
 * bubble and then hands over to the slide panel. The panel calls FinishCrushAction back to destroy
 * the wave and the prop. A cross prop does nothing here.
 */
using UnityEngine; 
using System.Collections; 
public class BubblePropScript :BubbleBaseScript {
    private GameObject crushEffect;
    public void PropObjectCollidedTopLimit(GameObject collidedObject) {
        // The prop snaps to the first top slot whose x is within 0.365 of its local x. If none
        // matches, targetPos stays Vector3.zero and the prop moves to the local origin.
        float tmpPubbleX = gameObject.transform.localPosition.x;
        Vector3 targetPos = Vector3.zero;
        for (int i = 0; i < BubbleGenerate.Instance.markTopPubblePostion.Length; i++) {
            if (Mathf.Abs(tmpPubbleX - BubbleGenerate.Instance.markTopPubblePostion[i].x) < 0.365f) {
                targetPos = BubbleGenerate.Instance.markTopPubblePostion[i];
                break;
            }
        }
        gameObject.transform.localPosition = targetPos;
        // Neighbours are recomputed at the snapped position before the effect runs.
        CalculateAdjacentObjects();
        PropExecuteFunction();
    }
     
    
    public void PropExecuteFunction() {
        switch (baseBubbleType) {
            case PubbleColorType.PUBBLE_CROSS_TYPE :
                break;
                
            case PubbleColorType.PUBBLE_FIRE_TYPE :
                SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.FIRE_TYPE);
                PlayFireEffect() ;
                ExecuteFirePubbleFunction();
                break;
                
            case PubbleColorType.PUBBLE_CRUSH_PROP_TYPE :
                PlayCrushEffect() ;
                break;
                
            default :
                break;
        }
    }
    
   
    void PlayFireEffect() {
        GameObject tmpObj = Resources.Load("Animal_Effects/fireEffect/FireEffect") as GameObject;
        GameObject cloneObj = Instantiate(tmpObj ) as GameObject;
        if (cloneObj != null) {
            cloneObj.transform.parent = transform.parent;
            Vector3 tmpPos = transform.position;
            cloneObj.transform.position = new Vector3(tmpPos.x, tmpPos.y, -3f);
        }  
    }
    
    void ExecuteFirePubbleFunction() {
        float markAngles = 30;
        // Each stored angle casts two rays, one at the angle and one 30 degrees past it; stored
        // angles 0 and 60 give rays at 0, 30, 60 and 90 degrees. Each ray reaches 1.46 units, and
        // every hit tagged Play Object is flagged.
        for (int i = 0; i < adjacentObjectsAngles.Length; i++) {
            for (int j = 0; j < 2; j++) {
                float angles = (adjacentObjectsAngles[i] + markAngles * j) * Mathf.Deg2Rad;
                Vector3 direction = new Vector3(Mathf.Cos(angles), Mathf.Sin(angles), 0);
                RaycastHit[] tmpHitArr = Physics.RaycastAll(transform.position, direction, 1.46f, pubbleLayerMask); 
                for (int k = 0; k < tmpHitArr.Length; k++) {
                    GameObject tmpHitObj = tmpHitArr[k].collider.gameObject;
                    if (tmpHitObj.tag == "Play Object") {
                        tmpHitObj.GetComponent<BubbleBaseScript>().isMarkBurst = true ;
                    }
                }
            }
        }
        isMarkBurst = true;   
        BubbleGenerate.Instance.CheckAllBubbleFallOrBurst();  //因为可能爆炸自己
    }
    
    private void PlayCrushEffect() {
        GameObject tmpObj = Resources.Load("Animal_Effects/ChongjiboEffect/CJ_guangrenPerfab") as GameObject;
        crushEffect = Instantiate(tmpObj ) as GameObject;
        if (crushEffect != null) {
            crushEffect.transform.parent = transform.parent;
            crushEffect.transform.position = new Vector3(0f, -6.4f, 0f);
        }  
        HiddenMe();
        //销毁之前的粒子特效
        GameObject oldEffect = GameObject.Find ("CJ_guangqiuPerfab(Clone)");
        if (oldEffect != null) {
            Destroy (oldEffect);
        }
        SlidePlayPanel.Instance.StopSlide();
        // The delegate is set before the coroutine starts, so the panel can call FinishCrushAction
        // once its crush function completes.
        SlidePlayPanel.Instance.crushFinishDelegate = FinishCrushAction;
        StartCoroutine(UpSlideCrushEffect());
    }
    
    IEnumerator UpSlideCrushEffect() {
        // The wave climbs by speed times frame time each frame, with x and z kept at 0. At speed
        // 10 and 0.02 s per frame it rises 0.2 per frame.
        float crush_speed = SlidePlayPanel.Instance.GetCrushSpeed();
        Vector3 bottomPos = ManageBottomBubble.Instance.GetBottomPosition();
        bool isReached = false;
        while (!isReached) {
            Vector3 newPos = new Vector3(0, crushEffect.transform.position.y + crush_speed * Time.deltaTime, 0) ;
            crushEffect.transform.position = newPos;
            float distance = Mathf.Abs(bottomPos.y - newPos.y);
            // The loop stops when the wave comes within 0.1 of the target or has passed it, as a
            // single step can at high speed times a large frame time.
            if (distance < 0.1 || newPos.y > bottomPos.y) {
                isReached = true;
                SlidePlayPanel.Instance.ExeCrushFunction();
            }
            yield return null;
        }
    }
    
    public void FinishCrushAction() {
        Destroy(crushEffect);
        Destroy(gameObject); 
    }
}
