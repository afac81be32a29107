/*
 * Win dialog. Awake plays the win sound and records the positions and parent of the three grey
 * star slots. Start reads the score and star count from PlayUIScript, starts the star animation,
 * resets pre-use props, fills the reward row, grants rewards and saves the level with the star
 * count. The buttons replay, or return to LevelScene with or without setting the next-level mark.
 */
using System.Collections;
using UnityEngine;

public class WinPanel : MonoBehaviour
{
	public UILabel scoreLabel;
	public GameObject[] thrGrayStars;
	/// <summary>
	/// Entry i is the position of grey star i; ShowCorrectStar places the prefab for star i+1
	/// there.
	/// </summary>
	private Vector3[] thrStarPos;
	
	private Transform parentTransform;
	public UISprite heartSprite;
	public UILabel heartLabel;
	public UISprite goodSprite;
	public UILabel goodLabel;

	/// <summary>
	/// Replaced in Start; it bounds the loop over thrStarPaths and thrStarPos, so it must not
	/// exceed 3, the length of both arrays.
	/// </summary>
	private int getStarNum = 3;
	
	private string[] thrStarPaths = new string[]{"Animal_FunctionDialogue/WinDlg/WinKeep/shengli_Star1Perfab","Animal_FunctionDialogue/WinDlg/WinKeep/shengli_Star2Perfab","Animal_FunctionDialogue/WinDlg/WinKeep/shengli_Star3Perfab"};	
	
	void Awake()
	{
        SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.WIN_TYPE);
		thrStarPos = new Vector3[3];
		// thrGrayStars needs at least three entries.
		for(int i = 0; i < 3; i++)
		{
			thrStarPos[i] = thrGrayStars[i].transform.localPosition;
		}	
		parentTransform = thrGrayStars[0].transform.parent;
	}
	
	void Start()
	{
		scoreLabel.text = PlayUIScript.Instance.GetPlayerScore().ToString();

		getStarNum = PlayUIScript.Instance.GetPlayerStarNum();

		StartCoroutine(ShowCorrectStar());

		UserInstanse.GetInstance().ResetBeforePropState();

        // ShowCorrectGoods reads LevelData before GetRewardGoods and SaveBarrInfo run.
        ShowCorrectGoods();

        GetRewardGoods();

		SaveBarrInfo();
		
	}
	
	private IEnumerator ShowCorrectStar()
	{
		yield return new WaitForSeconds(0.6f);
		
		// With two stars, star 1 appears at slot 0 after 0.6 s and star 2 at slot 1 after 0.8 s.
		for(int i = 0; i < getStarNum; i++)
		{
			GameObject starObj = Resources.Load(thrStarPaths[i]) as GameObject;
			GameObject cloneObj = Instantiate(starObj) as GameObject;
			cloneObj.transform.parent = parentTransform;
			Vector3 locPos = thrStarPos[i];
			cloneObj.transform.localPosition = locPos;
			
			yield return new WaitForSeconds(0.2f);
		}

	}

    private void GetRewardGoods()
    {
        // Only three-star wins give a heart. The level reward is added only while getReward is 0
        // and rewardType is above SHOP_PROP_EMPTY_TYPE.
        if (getStarNum >= 3)
        {
            UserInstanse.GetInstance().AddPlayerPower(1);
            LevelInfo info = UserInstanse.GetInstance().LevelData[UserInstanse.GetInstance().GetChooseBarrIndex()];
            if (info.getReward != 1 && info.rewardType > SHOP_PROP_TYPE.SHOP_PROP_EMPTY_TYPE && info.getReward == 0)
            {
                UserInstanse.GetInstance().AddKindPropNum(info.rewardType, info.rewardNum);
            }
        }
        
    }

	private void SaveBarrInfo()
    {
		UserInstanse.GetInstance().SuccessSaveCurrentLevel(getStarNum, 0);
	}
	
	public void AgianBtnClick()
    {
        SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.TOUCH_TYPE);
        DialogManager.StartPlayBarrByPower();
	}

	public void LevelBtnClick()
    {
        SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.TOUCH_TYPE);
		// Only this button sets the next-level mark before leaving.
		UserInstanse.GetInstance().OpenPopNextMark();
        DialogManager.LoadNextScene("LevelScene");
	} 
	
	public void BackLevelScene()
    {
        SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.TOUCH_TYPE);
        DialogManager.LoadNextScene("LevelScene");
	}

    private void ShowCorrectGoods()
    {
        // The goods icon is shown when getReward is not 1 and rewardType is a real reward;
        // otherwise it is hidden and the heart is centred at x 0, keeping its y.
        bool isShow = false;

        LevelInfo info = UserInstanse.GetInstance().LevelData[UserInstanse.GetInstance().GetChooseBarrIndex()];
        if (info.getReward != 1 && info.rewardType > SHOP_PROP_TYPE.SHOP_PROP_EMPTY_TYPE)
        {
            isShow = true;
            goodSprite.spriteName = Configuration.GetKindPropSpriteName(info.rewardType);
            goodLabel.text = "+" + info.rewardNum;
        }

        if (getStarNum >= 3)
        {
            // The +1 matches the AddPlayerPower(1) in GetRewardGoods; the -1 shown for fewer stars
            // is not deducted in this class.
            heartLabel.text = "+1";
        }
        else
        {
            heartLabel.text = "-1";
        }

        if (!isShow)
        {
            goodSprite.gameObject.SetActive(false);
            Transform heartTran = heartSprite.gameObject.transform;
            heartTran.localPosition = new Vector3(0.0f, heartTran.localPosition.y,0.0f);
        }
    }

}
