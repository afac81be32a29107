/*
 * Plays a one-second brush effect. Each frame the left and right parts slide apart at 4 units per
 * second. The glow object is hidden once after half a second, and the whole object destroys itself
 * after one second.
 */
using UnityEngine;
using System.Collections;

public class BrushEffectScript : MonoBehaviour {

	public	GameObject	leftObject;
	public	GameObject	rightObject;
	public	GameObject	guangObject;

	// Use this for initialization
	void Start (){
		StartCoroutine(DestroyBrushEffect());
	}

	IEnumerator DestroyBrushEffect(){
		float		countTime = 0;
		Transform	leftTran = leftObject.transform;
		Transform	rightTran = rightObject.transform;
		// This keeps the glow's SetActive(false) to the first frame past 0.5 s.
		bool		isHidden = false;
		while(true){
			countTime += Time.deltaTime;
			if(countTime > 0.5 && !isHidden){
				isHidden = true;
				guangObject.SetActive(false);
			}
			if(countTime > 1){
				Destroy(gameObject);
			}else{
				leftTran.position = new Vector3(leftTran.position.x-4*Time.deltaTime,leftTran.position.y,leftTran.position.z);
				rightTran.position = new Vector3(rightTran.position.x+4*Time.deltaTime,rightTran.position.y,rightTran.position.z);
			}
			yield return null;
		}
	}
}
