/*
 * Removes its own object half a second after it starts.
 */
using UnityEngine;
using System.Collections;

public class RainEffectDestroy : MonoBehaviour {

	// Use this for initialization
	void Start (){
		StartCoroutine(DestoryEffect());
	}
	
	IEnumerator DestoryEffect(){
		yield return new WaitForSeconds(0.5f);
		Destroy(gameObject);
	}
}
