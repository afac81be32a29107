using UnityEngine;

public class DisEffect : MonoBehaviour {

	// Use this for initialization
	void Start (){
	}
	
	/// <summary>
	/// Animation end event. It removes the whole effect through its parent.
	/// </summary>
	public	void		FinishAction(){
		Destroy(gameObject.transform.parent.gameObject);
	}
}
