// placeholder: filled by the issue "Shooting, winning and losing: StrikeObject, DrawLinePoint and EmitterController"
using UnityEngine;

public class DrawLinePoint : MonoBehaviour {

    public void DrawLinePoints(Vector3 worldPoint) {
    }

    public void HiddenAllLinePoints() {
    }
}
