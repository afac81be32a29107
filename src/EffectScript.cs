/*
 * Holds effect helpers. Some destroy this object or its parent, and one hides it. DestroyMe waits
 * a delay, calls the optional finish delegate, then deactivates the object and removes its iTween.
 */
using UnityEngine;
using System.Collections;

public class EffectScript : MonoBehaviour {

	public delegate void AnimationFinishAction();

	public	AnimationFinishAction	finishDelegate;
	private float needDelay;

	// Use this for initialization
	void Start (){
	}
	
	public void FinishEffect(){
		Destroy(gameObject);
	}

	public void DestroyMe(float delay){
		if(gameObject.activeSelf){			
			needDelay = delay;
			Destroy(GetComponent<iTween>());
			// Restarting the coroutine by name resets the countdown, so a second call measures its
			// new delay from that moment.
			StopCoroutine("CountDestroyTime");
			StartCoroutine("CountDestroyTime");
		}
	}

	IEnumerator CountDestroyTime(){
		float countTime = 0;
		while(countTime < needDelay){
			countTime+=Time.deltaTime;
			yield return null;
		}

		if(finishDelegate!=null){
			finishDelegate();
		}

		gameObject.SetActive(false);
		Destroy(GetComponent<iTween>());
		yield return null;
	}

	public void FireEffectDestroy(){
		Destroy(gameObject);
	}

	public void FireEffectFinishAction(){
		// FireEffectDestroy is reached on this object or an ancestor.
		SendMessageUpwards("FireEffectDestroy");
	}

	public void DestroyBingdongXiaoguoPerfab(){
		Destroy(transform.parent.gameObject);
	}

	public void DestroyPaopaoZhadan(){
		Destroy(transform.parent.gameObject);
	}

	public void AirEffectHidden(){
		gameObject.SetActive(false);
	}
}
