/*
 * Its Start and Update are empty, so it adds no behaviour.
 */
using UnityEngine;

public class Descripte_PlayGround : MonoBehaviour {
	
	void Start () {
        
	}

	void Update () {
	
	}
}
