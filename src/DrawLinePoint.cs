using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The aim line: a row of dots from the launcher toward the touch, bouncing off the borders. The
/// dots are made from linePointPrefab as they are first needed and kept as children.
/// </summary>
public class DrawLinePoint : MonoBehaviour {

    private const int normalPointNum = 8;
    private const int shootLinePointNum = 24;
    private const float pointSpace = 0.5f;

    public GameObject linePointPrefab;
    private List<GameObject> linePoints = new List<GameObject>();

    public void DrawLinePoints(Vector3 worldPoint) {
        int count = normalPointNum;
        if (UserInstanse.GetInstance().IsUsedKindProp(SHOP_PROP_TYPE.SHOP_PROP_SHOOTLINE_TYPE)) {
            count = shootLinePointNum;
        }
        StrikeObject strike = GameObject.Find("StrikeObject").GetComponent<StrikeObject>();
        Vector3 pos = strike.transform.position;
        Vector3 dir = new Vector3(worldPoint.x - pos.x, worldPoint.y - pos.y, 0).normalized;

        for (int i = 0; i < count; i++) {
            pos = strike.BounceOffBorders(pos + dir * pointSpace, ref dir);
            if (linePoints.Count <= i) {
                GameObject point = Instantiate(linePointPrefab) as GameObject;
                point.transform.parent = transform;
                linePoints.Add(point);
            }
            linePoints[i].SetActive(true);
            linePoints[i].transform.position = new Vector3(pos.x, pos.y, -1f);
        }
        for (int i = count; i < linePoints.Count; i++) {
            linePoints[i].SetActive(false);
        }
    }

    public void HiddenAllLinePoints() {
        foreach (GameObject point in linePoints) {
            point.SetActive(false);
        }
    }
}
