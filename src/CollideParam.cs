/*
 * Holds bubble-motion tuning values behind a singleton that is set in Awake, so readers such as
 * MoveRule must run after it wakes. amplitudeScale multiplies the amplitude passed to MoveRule.
 * cycleTimes is the number of half-cycles the shake completes within moveTime.
 */
using UnityEngine; 
public class CollideParam : MonoBehaviour {
    
    private static CollideParam mInstance = null;
    public static CollideParam Instance{
        get { return mInstance; }
    }
    
    void Awake(){
        mInstance = this;
    }
    
    void Start () {
    
    } 
    public float amplitudeScale = 0.58f / 8.12f;
    public int cycleTimes = 2;
    public float moveTime = 0.15f;
    public float perTime = 0.01f;
    public float delayedTime = 0.05f;
    public float speedCut = 0.2f;
    public float originSpeed = 2f;
    public float limitSpeed = 1.5f;
    public float originHeight = 6.8f;
    public float uiDownSpeed = 300f;
    public float originDownSpeed = 10f;
    public float originDownStopY = 2f;
    public float oldModelStopY = 2f;
    public float newModelStopY;
    public float delayTime = 1f;
}
