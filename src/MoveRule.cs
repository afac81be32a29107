/*
 * Shakes a bubble in place along a given direction as a damped sine about its stored local
 * position. The shake starts after a delay that grows with the bubble's distance from the
 * generator's target position. When it ends, the parent BubbleBaseScript resets its move state.
 * Starting a new shake stops any running one and restores the position first.
 */
using UnityEngine; 
using System.Collections;
using System.Collections.Generic;
[SerializeField]
public class MoveRule : MonoBehaviour {
	private Transform moveTransform ;
	private Vector3 collidPos = Vector3.zero;	
	private Vector3 selfWorldPos = Vector3.zero;	
	/// <summary>
	/// This is the rest position the shake oscillates around and restores to; it starts at
	/// Vector3.zero.
	/// </summary>
	private Vector3 selfLocalPos = Vector3.zero;
	private Vector3 moveDir = Vector3.zero;
	private float amplitude = 0.1f ;
	private bool isContinue = true;
	private Animator myAnimator;
	void Awake () {
		moveTransform = transform;
	}
	void Start() {
		myAnimator = GetComponentInParent<Animator>();
	}
	
	public void StartMoveThread(Vector3 tmpMoveDir, float tmpamplitude = 0.1f) {
		if (gameObject.activeSelf) {
			amplitude = tmpamplitude * CollideParam.Instance.amplitudeScale;
			moveDir = tmpMoveDir;
			StopMoveCoroutine();
			StartCoroutine("StartMove");
		}
	}
	
	public void StopMoveCoroutine() {
		StopCoroutine("StartMove");
		RestoreMyPos();
		isContinue = false;
	}
	
	void RestoreMyPos() {
		moveTransform.localPosition = selfLocalPos ;
	}
	IEnumerator StartMove() {
        Vector3 targetPos = BubbleGenerate.Instance.targetPosition;
        float distance = Vector3.Distance(transform.position, targetPos);
        // The delay is one delayedTime per whole bubble width of distance. With defaults, 3.5
        // widths away waits 3 × 0.05 = 0.15 s.
        int times = (int)(distance / BubbleGenerate.bubble_width);
        yield return new WaitForSeconds(times * CollideParam.Instance.delayedTime);
		float moveTime = CollideParam.Instance.moveTime;
		float perTime = CollideParam.Instance.perTime;
		
		float countRadian = 0;
		// Over moveTime the sine argument advances cycleTimes × π while the amplitude falls
		// linearly toward zero. Defaults give 2π over 0.15 s in 0.01 s steps, about 16 steps.
		float addRadian = Mathf.PI * CollideParam.Instance.cycleTimes / moveTime;
		float perCutAmp = amplitude / moveTime;
		float coutTime = 0;
		
		isContinue = true;
		while (isContinue) {
            if (moveTransform != null) {
                Vector3 addVec = moveDir * Mathf.Sin(countRadian) * (amplitude - coutTime * perCutAmp);
                moveTransform.localPosition = selfLocalPos + addVec;
                countRadian += addRadian * perTime;
                coutTime += perTime;
                if (coutTime > moveTime) {
                    isContinue = false;
                }
                yield return new WaitForSeconds(perTime);
            } else {
                isContinue = false;
            }
		}
		RestoreParentInfo();
	}
	
    void RestoreParentInfo() {
        BubbleBaseScript tmpScript = GetComponentInParent<BubbleBaseScript>();
        if (tmpScript != null) {
			tmpScript.ResetMoveState();
        }
    }
    
    IEnumerator PlayScaleEffect() {
        if (myAnimator != null) {
            myAnimator.enabled = false;
        }
        iTween.PunchScale(gameObject, new Vector3(0.4f, 0.4f, 1), 0.8f) ;
        yield return new WaitForSeconds(0.8f);
        if (myAnimator != null) {
            myAnimator.enabled = true;
        }
    }
}
