using UnityEngine;

public class ScoreLabelEffect : MonoBehaviour {

	// Use this for initialization
	void Start (){
	}
	
	/// <summary>
	/// Called when the animation ends. It destroys the parent, so the label must sit under a
	/// wrapper object.
	/// </summary>
	public void AnimFinishAction(){
		Destroy(gameObject.transform.parent.gameObject);
	}
}
