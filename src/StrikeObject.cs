// placeholder: filled by the issue "Shooting, winning and losing: StrikeObject, DrawLinePoint and EmitterController"
using UnityEngine;

public class StrikeObject : MonoBehaviour {

    public GameObject markShootPubleObject;
    public bool isShooting;
    public bool isBurstSelf;

    public void ShootBubble(Vector3 dir) {
    }
}
