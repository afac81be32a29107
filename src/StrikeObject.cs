using UnityEngine;

/// <summary>
/// The launcher. It carries the loaded bubble as its child, flies it along the shot and bounces it
/// off the borders. Landings are found with three rays per frame, one through the centre and one on
/// each side a bubble radius apart, so every bubble the flying sphere touches is seen.
/// </summary>
public class StrikeObject : MonoBehaviour {

    private const float shootSpeed = 18f;
    private const float bubbleRadius = BubbleGenerate.bubble_width / 2f;

    public GameObject markShootPubleObject;
    public bool isShooting;
    public bool isBurstSelf;

    private Vector3 restLocalPosition;
    private Vector3 shootDir;
    private float leftLimitX;
    private float rightLimitX;
    private bool isCrossCounted;
    private TutorAnimScript hitTutor;

    void Awake() {
        restLocalPosition = transform.localPosition;
    }

    void Start() {
        leftLimitX = GameObject.Find("LeftBorder").transform.position.x + bubbleRadius;
        rightLimitX = GameObject.Find("RightBorder").transform.position.x - bubbleRadius;
    }

    public void ShootBubble(Vector3 dir) {
        shootDir = dir;
        isShooting = true;
        isCrossCounted = false;
        hitTutor = null;
        PubbleColorType type = GetShootType();
        if (type == PubbleColorType.PUBBLE_FIRE_TYPE) {
            PlayUIScript.Instance.ChangePropLabelNum(SHOP_PROP_TYPE.SHOP_PROP_FIRE_TYPE, true);
        } else if (type == PubbleColorType.PUBBLE_CROSS_TYPE) {
            PlayUIScript.Instance.ChangePropLabelNum(SHOP_PROP_TYPE.SHOP_PROP_CROSS_TYPE, true);
        }
    }

    private PubbleColorType GetShootType() {
        return markShootPubleObject.GetComponent<BubbleBaseScript>().baseBubbleType;
    }

    void Update() {
        if (!isShooting) {
            return;
        }
        float moveDis = shootSpeed * Time.deltaTime;
        if (CheckLanding(moveDis)) {
            return;
        }
        transform.position = BounceOffBorders(transform.position + shootDir * moveDis, ref shootDir);
        CheckTutorHit();
    }

    /// <summary>
    /// Mirrors a point that passed a border back inside, and turns dir with it. The aim line uses
    /// it too, so it shows the flight.
    /// </summary>
    public Vector3 BounceOffBorders(Vector3 pos, ref Vector3 dir) {
        if (pos.x < leftLimitX) {
            pos.x = 2 * leftLimitX - pos.x;
            dir.x = -dir.x;
        } else if (pos.x > rightLimitX) {
            pos.x = 2 * rightLimitX - pos.x;
            dir.x = -dir.x;
        }
        return pos;
    }

    /// <summary>
    /// A shot that passes over a tutor creature stops it, once a shot.
    /// </summary>
    private void CheckTutorHit() {
        Vector3 pos = transform.position;
        foreach (RaycastHit hit in Physics.RaycastAll(new Vector3(pos.x, pos.y, -10), new Vector3(0, 0, 1), 20)) {
            TutorAnimScript tutor = hit.collider.GetComponent<TutorAnimScript>();
            if (tutor != null && tutor != hitTutor) {
                hitTutor = tutor;
                tutor.StopTutor();
            }
        }
    }

    /// <summary>
    /// Finds the nearest bubble or top panel met within this frame's move, and lands there. A cross
    /// bursts the bubbles it meets and lands only at the top.
    /// </summary>
    private bool CheckLanding(float moveDis) {
        Vector3 pos = transform.position;
        Vector3 side = new Vector3(-shootDir.y, shootDir.x, 0) * bubbleRadius;
        Vector3[] origins = new Vector3[] { pos, pos + side, pos - side };
        Collider topCollider = BubbleGenerate.Instance.markTopPanel.GetComponentInChildren<BoxCollider>();
        bool isCross = GetShootType() == PubbleColorType.PUBBLE_CROSS_TYPE;
        GameObject landObject = null;
        float landDis = moveDis;
        foreach (Vector3 origin in origins) {
            foreach (RaycastHit hit in Physics.RaycastAll(origin, shootDir, moveDis)) {
                float dis = hit.distance;
                if (hit.collider != topCollider) {
                    BubbleBaseScript hitScript = hit.collider.GetComponent<BubbleBaseScript>();
                    if (hitScript == null || hit.collider.tag != "Play Object" || !hitScript.IsValid()) {
                        continue;
                    }
                    if (isCross) {
                        CrossBurstBubble(hitScript);
                        continue;
                    }
                    dis = ContactDistance(pos, hit.collider.transform.position);
                }
                if (dis <= landDis) {
                    landDis = dis;
                    landObject = hit.collider.gameObject;
                }
            }
        }
        if (landObject == null) {
            return false;
        }
        transform.position = pos + shootDir * landDis;
        LandBubble(landObject, landObject == topCollider.gameObject);
        return true;
    }

    /// <summary>
    /// How far the shot moves before its sphere touches the bubble at center: 0 if they already
    /// overlap.
    /// </summary>
    private float ContactDistance(Vector3 pos, Vector3 center) {
        float ox = pos.x - center.x;
        float oy = pos.y - center.y;
        float b = ox * shootDir.x + oy * shootDir.y;
        float c = ox * ox + oy * oy - 4 * bubbleRadius * bubbleRadius;
        if (c <= 0) {
            return 0;
        }
        return -b - Mathf.Sqrt(Mathf.Max(0f, b * b - c));
    }

    private void CrossBurstBubble(BubbleBaseScript script) {
        if (!isCrossCounted) {
            isCrossCounted = true;
            BubbleGenerate.Instance.CrossCheckBurstTimes();
        }
        script.isMarkBurst = true;
        BubbleGenerate.Instance.RemoveScript(script);
        script.BurstBubble();
        BubbleGenerate.Instance.CheckAllNeedDropBubble();
    }

    private void LandBubble(GameObject other, bool isTop) {
        isShooting = false;
        GameObject shot = markShootPubleObject;
        BubbleBaseScript shotScript = shot.GetComponent<BubbleBaseScript>();
        shot.transform.parent = BubbleGenerate.Instance.transform;
        shot.layer = LayerMask.NameToLayer("PlayObject");
        shot.tag = "Play Object";
        shot.GetComponent<SphereCollider>().enabled = true;

        if (isBurstSelf) {
            BubbleGenerate.Instance.GenerateDragTailEffect(shot.transform.position);
            shotScript.SimpleBurst();
        } else if (!isTop) {
            shotScript.ICollideOtherBubble(other, shootDir, transform.position);
        } else if (shotScript is BubblePropScript) {
            if (shotScript.baseBubbleType == PubbleColorType.PUBBLE_CROSS_TYPE) {
                ((BubblePropScript)shotScript).PropObjectCollidedTopLimit(other);
                shotScript.SimpleBurst();
            } else {
                BubbleGenerate.Instance.AddToArrScript(shotScript);
                ((BubblePropScript)shotScript).PropObjectCollidedTopLimit(other);
            }
        } else {
            shotScript.ICollideTopMargin();
        }

        transform.localPosition = restLocalPosition;
        if (!isBurstSelf) {
            PlayModelLogic.Instance.ManageKindModelLogic();
        }
        StrikeManager.Instance.InitFirstBubble();
    }
}
