/*
 * Moves this object in Start to the bottom edge, the top edge or y 0 of the orthographic camera
 * named PlayCamera, keeping x and z.
 */
using UnityEngine;

public class CamerAnchor : MonoBehaviour {

	private GameObject TargetGameObject;
	public TargetAnchorType anchorType;

	void Awake()
	{
		TargetGameObject = GameObject.Find("PlayCamera");
	}

	void Start () 
    {
		ResetPosition();
	}

	private void ResetPosition()
    {
		Vector3 tempV3 = gameObject.transform.position;

		// orthographicSize is half the view height, so minus and plus size are the bottom and top
		// edges while the camera sits at y 0.
		float size = TargetGameObject.GetComponent<Camera>().orthographicSize;

        if (anchorType == TargetAnchorType.UI_BOTTOM_TYPE)
        {
			Vector3 targetV3 = new Vector3(tempV3.x, -size, tempV3.z);
			gameObject.transform.position = targetV3;
		}
		else if(anchorType == TargetAnchorType.UI_TOP_TYPE)
        {
			Vector3 targetV3 = new Vector3(tempV3.x, size, tempV3.z);
			gameObject.transform.position = targetV3;
		}
		else
		{
			Vector3 targetV3 = new Vector3(tempV3.x, 0.0f, tempV3.z);
			gameObject.transform.position = targetV3;
		}

	}
}
