/*
 * Builds the level background in Start from the chosen level's ExtraInfo, loading a ground prefab
 * and parenting it at z 1; ground 4 also gets a top sprite at y 6.4. With no ExtraInfo no
 * background is made.
 */
using UnityEngine;

public class PlayGroundBk : MonoBehaviour
{
	
	private Vector3 topVec = new Vector3(0, 6.4f, 0);
	private Vector3 bkVec = new Vector3 (0, 0, 1f);

	void Awake ()
	{
	}
	
	void Start ()
	{
		CreateBkGround ();
	}  
	
	private void CreateBkGround ()
	{
		ExtraInfo extInfo = Configuration.GetExtraInfoByBarrIndex (UserInstanse.GetInstance ().GetChooseBarrIndex ());
		if (extInfo != null) 
		{
			string perfabPath = "Prefabs/PlayScenePerfabs/GroundSprite";
			// The prefab path ends in the ground number, e.g. groundIndex 2 loads GroundSprite2.
			perfabPath += extInfo.groundIndex.ToString ();
			GameObject bkObj = Resources.Load (perfabPath) as GameObject;
			GameObject cloneObj = Instantiate (bkObj) as GameObject;
			cloneObj.transform.parent = gameObject.transform;
			cloneObj.transform.localPosition = bkVec;

			if (extInfo.groundIndex == 4) 
			{
				GameObject topObj = Resources.Load ("Prefabs/PlayScenePerfabs/TopSpriteParent") as GameObject;
				GameObject cloneTopObj = Instantiate (topObj) as GameObject;
				cloneTopObj.transform.parent = gameObject.transform;
				cloneTopObj.transform.localPosition = topVec;
			}
		}
	}	
}	
