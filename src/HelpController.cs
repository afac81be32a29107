/*
 * Tracks help-bubble goals for a level. ControllerHelp sets the required count per help type, each
 * collected help bubble raises that type's count, and a label shows collected over required.
 * IsFinishHelp reports the goal met once every count reaches its requirement. Start shows a kill
 * target sprite after a short delay unless the level is a help level.
 */
using UnityEngine; 
using System.Collections;
using System.Collections.Generic;
public class HelpController : MonoBehaviour {
    
    /// <summary>
    /// The m*HelpNum fields hold the required counts set by ControllerHelp, and the count* fields
    /// hold how many of each type were collected.
    /// </summary>
    private int mOneHelpNum ;
    private int countOneHelpNum;
    private int mTwoHelpNum ;
    private int countTwoHelpNum;
    private int mThrHelpNum ;
    private int countThrHelpNum;
    public  GameObject help_1_Obj;
    public  GameObject help_2_Obj; 
    public  GameObject help_3_Obj;
    public UILabel  help1_Label;
    public UILabel help2_Label;
    public UILabel help3_Label;
    private Vector3[] helpPosArr ;
    
    private Vector3[] targetPos ;
    /// <summary>
    /// Created empty in Awake. GetTargetHelpPos reads it with the indexer, so a type without an
    /// entry throws KeyNotFoundException.
    /// </summary>
    private Dictionary<PubbleColorType, Vector3> exitPosDic ;
    public GameObject particalCamera ;
    public UISprite helpKindSprite ;
    public UILabel helpNumLabel;
    public UISprite targetSprite;
     
    /// <summary>
    /// Set in Awake; Instance is null before that.
    /// </summary>
    private static HelpController mHelpController{get; set;}
    public static HelpController Instance {
        get { return mHelpController;}    
    }
     
    /// <summary>
    /// All three help objects must be assigned, because their local positions are read before they
    /// are hidden.
    /// </summary>
    void Awake() {
        mHelpController = this;
        helpPosArr = new Vector3[3];
        helpPosArr[0] = help_1_Obj.transform.localPosition;
        helpPosArr[1] = help_2_Obj.transform.localPosition;
        helpPosArr[2] = help_3_Obj.transform.localPosition;
        
        help_1_Obj.SetActive(false);
        help_2_Obj.SetActive(false);
        help_3_Obj.SetActive(false);
        
        targetPos = new Vector3[3];
        targetPos[0] = new Vector3(2.6f, -4f, 0f);
        targetPos[1] = new Vector3(2.6f, -4.45f, 0f);
        targetPos[2] = new Vector3(2.6f, -4.9f, 0f);
        exitPosDic = new Dictionary<PubbleColorType, Vector3>();
    }
    
    void Start() {
        StartCoroutine(ShowCorrectTargetSprite());
    }
    
    public void ControllerHelp(int oneHelp, int twoHelp, int thrHelp) {
        mOneHelpNum = oneHelp;
        mTwoHelpNum = twoHelp;
        mThrHelpNum = thrHelp;
        ShowCorrectHelpSprite();
    }
    
    public Vector3 GetTargetHelpPos(PubbleColorType colorType) {
            return exitPosDic[colorType];
    }
    
    public void HelpStarNum(PubbleColorType colorType) {
        switch (colorType) {
            case PubbleColorType.PUBBLE_HELP_1_TYPE :
                countOneHelpNum++;
                break;
            case PubbleColorType.PUBBLE_HELP_2_TYPE :
                countTwoHelpNum++;
                break;
            case PubbleColorType.PUBBLE_HELP_3_TYPE :
                countThrHelpNum++;
                break;
            default :
                break;
        }
    }
    
    public void HelpAStar(PubbleColorType colorType) {
        switch (colorType) {
            case PubbleColorType.PUBBLE_HELP_1_TYPE :
                // For example, the second of five help-1 bubbles shows 2/5.
                helpNumLabel.text = countOneHelpNum + "/" + mOneHelpNum;
                break;
            case PubbleColorType.PUBBLE_HELP_2_TYPE :
                helpNumLabel.text = countTwoHelpNum + "/" + mTwoHelpNum;
                break;
            case PubbleColorType.PUBBLE_HELP_3_TYPE :
                helpNumLabel.text = countThrHelpNum + "/" + mThrHelpNum;
                break;
            default :
                break;
        }
    }
    
    /// <summary>
    /// A type whose requirement is zero or less is met at once. Requirements 3,0,0 with counts
    /// 3,0,0 return true; counts 2,0,0 return false.
    /// </summary>
    public bool IsFinishHelp() {
        bool finish = true;
        
        if (countOneHelpNum < mOneHelpNum) {
            finish = false;
        } 
        if (countTwoHelpNum < mTwoHelpNum) {
            finish = false;
        }  
        if (countThrHelpNum < mThrHelpNum) {
            finish = false;
        } 
        return finish;
    }
    
    /// <summary>
    /// Only the first type with a positive requirement is shown, checked in order one, two, three.
    /// If none is positive, the label is left unchanged. The sprite name is the same for every
    /// type.
    /// </summary>
    void ShowCorrectHelpSprite() {
        helpKindSprite.gameObject.SetActive(true);
        helpKindSprite.spriteName = "help_1_2";
        
        if (mOneHelpNum > 0) {
            helpNumLabel.text = countOneHelpNum + "/" + mOneHelpNum;
        } else if (mTwoHelpNum > 0) {
             helpNumLabel.text = countTwoHelpNum + "/" + mTwoHelpNum;
        } else if (mThrHelpNum > 0) {
             helpNumLabel.text = countThrHelpNum + "/" + mThrHelpNum;
        }
    }
    
    IEnumerator ShowCorrectTargetSprite() {
        // After 0.05 s, the target sprite stays hidden for help levels. Otherwise it shows
        // kill-boss for boss levels and kill-all for all others.
        yield return new WaitForSeconds(0.05f); 
        if (!PlayModelLogic.Instance.IsHelpType()) { 
            targetSprite.gameObject.SetActive(true);
            if (PlayModelLogic.Instance.IsBossType()) {
                targetSprite.spriteName = "targetkillboss";
            } else {
                targetSprite.spriteName = "targetkillall";
            }
        }
    }
}
