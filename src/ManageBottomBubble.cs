/*
 * Tracks the lowest bubble on the board, the one with the smallest world y. Bubbles can offer
 * themselves through AssignBottomScript. Each LateUpdate rescans every bubble from the generator
 * if the current one is gone or no longer valid.
 */
using UnityEngine; 
using System.Collections;
public class ManageBottomBubble : MonoBehaviour {
    private static ManageBottomBubble m_Instance = null;
    public static ManageBottomBubble Instance { get{ return m_Instance;}
                             set{}
    }
    public BubbleBaseScript theBottomScript;
    
    void Awake() {
        m_Instance = this;
    }
    
    void Start() {
        
    }
    
    public void AssignBottomScript(BubbleBaseScript script) {
        // A candidate replaces the current bubble only when it is strictly lower, so on equal y
        // the earlier one stays.
        if (theBottomScript == null || theBottomScript.transform.position.y > script.transform.position.y) {
            theBottomScript = script;
        }
    }
    
    void LateUpdate() {
        if (theBottomScript == null || !theBottomScript.IsValid()) {
            GetCorrectBottomScript();
        }
    } 
    
    public BubbleBaseScript GetTheBottomScript() {
        return theBottomScript;
    }
    
    void GetCorrectBottomScript() {
        ArrayList tmpAll = BubbleGenerate.Instance.GetAllBubbleScriptArr();
        if (tmpAll.Count > 0) {
            theBottomScript = tmpAll[0] as BubbleBaseScript;
            for (int i = 0; i < tmpAll.Count; i++) {
                BubbleBaseScript tmpScript = tmpAll[i] as BubbleBaseScript;
                if (theBottomScript.GetPosition().y > tmpScript.GetPosition().y) {
                    theBottomScript = tmpScript;
                }
            }
        }
    }
    
    /// <summary>
    /// With nothing tracked, this and GetBottomPosition run a rescan but still return null or
    /// Vector3.zero. The new bottom is only returned on the next call.
    /// </summary>
    public Transform GetBottomTransform() {
        if (theBottomScript != null) {
            return theBottomScript.transform;
        } else {
            GetCorrectBottomScript();
        }
        return null;
    }
    
    public Vector3 GetBottomPosition() {
        if (theBottomScript != null) {
            return theBottomScript.transform.position;
        } else {
            GetCorrectBottomScript();
        }
        return Vector3.zero;
    }
}
