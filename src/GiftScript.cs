/*
 * A gift purchase dialog. The buy button starts a recharge for shopPropType, and on success the
 * gift's awards are added to the player and listed in a tip. Success then applies per-gift steps:
 * the one-time gift saves a flag and messages the level scene, and the big gift may raise
 * powerConstant.
 */
using UnityEngine;

public class GiftScript : MonoBehaviour
{
    public SHOP_PROP_TYPE shopPropType;

    // Use this for initialization
    void Start()
    {

    }

    public void CloseButton()
    { 
        SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.TOUCH_TYPE);
        Destroy(gameObject);
    }

    public void BuyButtonAction()
    {
        SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.TOUCH_TYPE);
        // Results come back through the two callbacks below; a failure does nothing.
        RechargeInstanse.GetInstance().RechargeFunc(shopPropType, BuySuccessDelegate, HandleBuyFail);
    }

    #region recharge callback
    public void BuySuccessDelegate()
    {
        GiftInfo info = Configuration.GetCorrectGiftInfo(shopPropType);
        // Builds "sprite,count" pairs joined by "|". For example, two awards give "a,3|b,1", with
        // no trailing separator.
        string wordString = string.Empty;
        //calculate props
        for (int i = 0; i < info.awardTypes.Length; i++)
        {
            wordString += Configuration.GetKindPropSpriteName(info.awardTypes[i]);
            wordString += ",";
            wordString += info.awardNums[i].ToString();
            if (i < info.awardTypes.Length - 1)
            {
                wordString += "|";
            }

            //增加购买道具到主界面的gui道具栏目中.
            UserInstanse.GetInstance().AddKindPropNum(info.awardTypes[i], info.awardNums[i]);
        }
        DialogManager.ShowGoodTips(wordString);

        if (shopPropType == SHOP_PROP_TYPE.SHOP_ONE_GIFT_TYPE)
        {
            PlayerPrefs.SetInt("OneGift", 1);
            // SendMessage reaches CheckThreeGift on that object's scripts. LevelUI's version
            // destroys its one-gift button once the saved flag is 1.
            GameObject.Find("LevelSceneUI").SendMessage("CheckThreeGift");
            Destroy(gameObject);
        }
        else if(shopPropType == SHOP_PROP_TYPE.SHOP_BIG_GIFT_TYPE){
            // Only a powerConstant of 5 is raised to 10; any other value is left alone. In this
            // branch the dialog is not destroyed.
            if (UserInstanse.GetInstance().powerConstant == 5)
            {
                UserInstanse.GetInstance().powerConstant = 10;
                DialogManager.BuyPowerSuccess();
            }
        }
    }

    public void HandleBuyFail()
    {
    }

    #endregion

}
