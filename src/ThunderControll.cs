/*
 * Moves a thunder object sideways at 3 units per second in the direction given to MoveThunder
 * until its x leaves the range -5 to 5. It then calls BubbleGenerate.CheckAllNeedDropBubble and
 * destroys itself.
 */
using UnityEngine;
using System.Collections;

public class ThunderControll : MonoBehaviour {

	private Transform	myTransform;

	private bool	isLeft = true;

	private	float	moveSpeed = 3.0f;

	// Use this for initialization
	void Start (){
	}
	
	/// <summary>
	/// The transform is cached here so that a MoveThunder call made before Start still works.
	/// </summary>
	void Awake(){
		myTransform = transform;
	}

	public void MoveThunder(bool	isLeftTmp){
		isLeft = isLeftTmp;
		StartCoroutine(MoveThunderContinue());
	}

	IEnumerator MoveThunderContinue(){
		bool	isMove = true;
		while(isMove){
			float	addDis = moveSpeed*Time.deltaTime;
			Vector3	myPos = myTransform.position;
			Vector3	newPos = Vector3.zero;
			if(!isLeft){
				newPos = new Vector3(myPos.x+addDis,myPos.y,myPos.z);
			}else{
				newPos = new Vector3(myPos.x-addDis,myPos.y,myPos.z);
			}
			
			myTransform.position = newPos;
			if(newPos.x < -5 || newPos.x > 5){
				isMove = false;
			}
			yield return null;
		}

		BubbleGenerate.Instance.CheckAllNeedDropBubble();
		Destroy(gameObject);
	}
}
