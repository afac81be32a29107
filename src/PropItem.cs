/*
 * Drives one prop slot in the pre-level prop picker. It finds its shop entry from the digits after
 * the first four characters of its object name. It destroys itself if the entry is missing or
 * hidden, and otherwise shows the icon, owned count and a locked or unlocked look. Tapping an
 * unlocked slot toggles selection, reserving or returning one unit through UserInstanse and
 * sending {prop type, 1 or 0} upwards as ReceiveChooseInfo. A tap with nothing owned buys instead.
 * Tapping a locked slot shows a shared tip for two seconds.
 */
using UnityEngine;
using System.Collections;

public class PropItem : MonoBehaviour
{
    public UILabel prop_Num_Label;
    public UISprite iconSp;

    public GameObject selectMarkObject;
    public GameObject lockMarkObject;
    public GameObject buyButtonObject;
    public GameObject priceObject;

    private int prop_Num;
    private bool select_Prop = false;               //current not select prop
    private bool isOpneProp;
    private ShopItemInfo itemInfo;
    private GameObject tipObject;

    void Start()
    {
        selectMarkObject.SetActive(false);

        GetItemInfo();
    }

    void GetItemInfo()
    {
        // The name needs an integer after its first four characters, e.g. "prop3" gives index 3; a
        // shorter name or non-numeric suffix makes Substring or int.Parse throw.
        int index = int.Parse(this.gameObject.name.Substring(4));
        itemInfo = Configuration.Instance.GetBarrFrontInfoByIndex(index);

        // Destroy only takes effect at the end of the frame, so the return is what keeps
        // ShowPropInfo from reading a null or hidden entry.
        if(itemInfo == null || itemInfo.itemShow == 0)
        { 
            //delete the object
            GameObject.Destroy(this.gameObject);
            return;
        }

        ShowPropInfo();
    }

    void ShowPropInfo()
    {
        iconSp.spriteName = itemInfo.iconString;

        isOpneProp = TuitionManager.Instance.PropIsUnlock(itemInfo.shopPropType);
        // The count shown is the stored total from UserInstanse, so calling this again after a
        // purchase refreshes the label.
        prop_Num = UserInstanse.GetInstance().GetKindPropNum(itemInfo.shopPropType);
        prop_Num_Label.text = "x" + prop_Num.ToString();
        if (isOpneProp == false)
        {
            priceObject.SetActive(false);
            // Locked slots swap to a per-type locked sprite; types without a branch keep the
            // default set here.
            string iconString = "xin_bushu2";
            if (itemInfo.shopPropType == SHOP_PROP_TYPE.SHOP_PROP_ADD_TIME_TYPE)
            {
                iconString = "xin_shijian2";
            }
            else if (itemInfo.shopPropType == SHOP_PROP_TYPE.SHOP_PROP_ADD_STEP_TYPE)
            {
                iconString = "xin_bushu2";
            }
            else if (itemInfo.shopPropType == SHOP_PROP_TYPE.SHOP_PROP_SHOOTLINE_TYPE)
            {
                iconString = "xin_jingzhun2";
            }

            iconSp.spriteName = iconString;
            // The button's normal sprite must match, or UIButton switches back to its previous
            // normal sprite when it returns to its normal state.
            GetComponent<UIButton>().normalSprite = iconString;
            buyButtonObject.SetActive(false);
            selectMarkObject.SetActive(false);
            GetComponent<UIButtonScale>().enabled = false;
        }
        else
        {            
            lockMarkObject.SetActive(false);
        }
    }

    public void PropButtonAction()
    {
        if (isOpneProp == false)
        {
            TipPlayerNotUseProp();
            return;
        }

        SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.TOUCH_TYPE);
        // Selecting needs at least one owned unit, while deselecting is always allowed. Example:
        // with prop_Num 1, a tap selects and leaves 0, the next tap deselects and restores 1, and
        // a tap at 0 with nothing selected buys instead.
        if (prop_Num > 0 || select_Prop == true)
        {
            select_Prop = !select_Prop;
            int setValue = 0;
            if (select_Prop == true)
            {
                setValue = 1;
                prop_Num--;
                UseCanclePropNum(true);
                selectMarkObject.SetActive(true);
            }
            else
            {
                setValue = 0;
                prop_Num++;
                UseCanclePropNum(false);
                selectMarkObject.SetActive(false);
            }

            // Payload is {prop type as int, 1 for selected or 0 for cleared}; SendMessageUpwards
            // calls it on this object and its ancestors.
            int[] useChoose = { (int)itemInfo.shopPropType, setValue};
            this.SendMessageUpwards("ReceiveChooseInfo", useChoose);
        }
        else
        {
            BuyPropGoods();
        }
    }

    void BuyPropGoods(bool isUse = true)
    {
        // Money must be strictly greater than the price. After adding itemNumber units and
        // refreshing, isUse taps the slot again, which now has stock and so selects it.
        if (UserInstanse.GetInstance().GetPlayerMoney() > itemInfo.itemPrice)
        {
            UserInstanse.GetInstance().UsePlayerMoney(itemInfo.itemPrice);
            UserInstanse.GetInstance().AddKindPropNum(itemInfo.shopPropType, itemInfo.itemNumber);
            ShowPropInfo();
            if (isUse == true)
            {
                PropButtonAction();
            }
        }
        else
        {
            DialogManager.PopBuyMoneyShopDialog();
        }    
    }

    void UseCanclePropNum(bool isUse)
    {
        UserInstanse.GetInstance().UseOrCancleBeforePropNum(itemInfo.shopPropType, isUse);
    }

    /// <summary>
    /// Buys a pack without selecting the prop.
    /// </summary>
    public void BuyButtonAction()
    {
        BuyPropGoods(false);
    }

    bool IsCanUseProp()
    {
        int currentPlayIndex = UserInstanse.GetInstance().GetChooseBarrIndex();
        ExtraInfo extraInfo = Configuration.GetExtraInfoByBarrIndex(currentPlayIndex);
        LevelInfo playInfo = UserInstanse.GetInstance().LevelData[currentPlayIndex];
        PlayModelStyle modelStyle = (PlayModelStyle)playInfo.type;
        if (extraInfo != null)
        {
            if (itemInfo.shopPropType == SHOP_PROP_TYPE.SHOP_PROP_ADD_TIME_TYPE)
            {
                if (modelStyle != PlayModelStyle.PLAY_NEW_TIME_NORMAL_STYPE && modelStyle != PlayModelStyle.PLAY_NEW_TIME_HELP_STYLE && modelStyle != PlayModelStyle.PLAY_NEW_TIME_BOSS_STYLE)
                {
                    return false;
                }
            }   
            else if (itemInfo.shopPropType == SHOP_PROP_TYPE.SHOP_PROP_ADD_STEP_TYPE)
            {
                if (modelStyle != PlayModelStyle.PLAY_CHANLLENGE_STYLE && modelStyle != PlayModelStyle.PLAY_NEW_STEP_NORMAL_STYLE && modelStyle != PlayModelStyle.PLAY_NEW_STEP_HELP_STYLE && modelStyle != PlayModelStyle.PLAY_NEW_STEP_BOSS_STYLE)
                {
                    return false;
                }
            }
        }

        return true;
    }

    void TipPlayerNotUseProp()
    {
        // The tip is a scene object found by name; without it the tap does nothing. Stopping
        // HiddenTip on every slot under the same parent, this one included, restarts the
        // two-second window so an earlier tap's timer cannot hide the tip early.
        tipObject = GameObject.Find("TipGroundTexture");
        if (tipObject != null)
        {
            tipObject.GetComponent<UITexture>().enabled = true;
            tipObject.GetComponentInChildren<UILabel>().enabled = true;
            PropItem[] propScripts = this.transform.parent.gameObject.GetComponentsInChildren<PropItem>();
            for (int i = 0; i < propScripts.Length; ++i)
            {
                propScripts[i].StopHiddenTip();
            }

            StartCoroutine("HiddenTip");
        }
    }

    /// <summary>
    /// Hides the tipObject found by the last TipPlayerNotUseProp call on this slot.
    /// </summary>
    IEnumerator HiddenTip()
    {
        yield return new WaitForSeconds(2.0f);
        tipObject.GetComponent<UITexture>().enabled = false;
        tipObject.GetComponentInChildren<UILabel>().enabled = false;
    }

    public void StopHiddenTip()
    {
        StopCoroutine("HiddenTip");
    }
}
