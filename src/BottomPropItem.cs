/*
 * Drives one prop button on the bottom bar during play. Start shows the prop count and lock state,
 * loads the shop entry for this kind and starts CheckState; clicks are ignored until CheckState
 * sets isReady. With props in stock, fire and cross are fired at once through StrikeManager,
 * hammer, brush and lockline toggle a pending flag in UserInstanse, and other kinds are flagged
 * used through UseCardProp. With none in stock, BuyBottomProp spends money and then reruns the
 * click. Update enlarges and marks the button every frame while one of the three toggle kinds is
 * flagged.
 */
using UnityEngine;
using System.Collections;

public class BottomPropItem : MonoBehaviour
{
	
	public UILabel numberLabel;
	
	/// <summary>
	/// Shop entry for bottomPropType, set in Start; BuyBottomProp reads its price, kind and amount.
	/// </summary>
	private ShopItemInfo bottomInfo;
	
	public SHOP_PROP_TYPE bottomPropType;

	private Transform myTransform;

    public UIButtonScale buttonScaleScript;

    public GameObject markObject;
    public GameObject lockObject;

    /// <summary>
    /// False until CheckState sees PlayUIScript's end state; BottomPropAction returns early while
    /// false.
    /// </summary>
    private bool isReady;

	void Start()
	{
		myTransform = transform;
		ShowCorrectLabel();
        ShowCorrectState();
        bottomInfo = Configuration.Instance.GetBottomPropInfo(bottomPropType);
        CountBottomPropEvent();
        // The press-scale effect stays off until CheckState enables it together with isReady.
        buttonScaleScript.enabled = false;
        StartCoroutine(CheckState());
	}
	
	private void ShowCorrectLabel()
	{
		numberLabel.text = UserInstanse.GetInstance().GetKindPropNum(bottomPropType).ToString();
	}

    private void ShowCorrectState()
    {
        // Locked: shows the lock and hides the mark. Unlocked: restores the white tint.
        bool isUnlock = TuitionManager.Instance.PropIsUnlock(bottomPropType);
        if (!isUnlock)
        {
            lockObject.SetActive(true);
            markObject.SetActive(false);
        }
        else
        {
            lockObject.SetActive(false);
            GetComponent<UISprite>().color = new Color(1.0f, 1.0f, 1.0f);
        }

        // An unlocked shootline that is already flagged used is shown as marked and is then
        // disabled like a locked one.
        if (isUnlock && bottomPropType == SHOP_PROP_TYPE.SHOP_PROP_SHOOTLINE_TYPE &&
            UserInstanse.GetInstance().IsUsedKindProp(bottomPropType))
        {
            isUnlock = false;
            markObject.SetActive(true);
        }
        
        if (!isUnlock)
        {
            // Nothing in this class adds the UIButton back, so once removed the button stays
            // disabled for this object's lifetime; the 0.4 tint greys it.
            Destroy(GetComponent<UIButton>());
            GetComponent<UISprite>().color = new Color(0.4f, 0.4f, 0.4f);
        }
    }
	
	public void BottomPropAction()
	{
        if (!isReady)
            return;

        SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.TOUCH_TYPE);

		// Five kinds go through UseBubbleProp; any other kind, such as shootline, is flagged used
		// and any pending hammer, brush or lockline flag is cleared.
		if(UserInstanse.GetInstance().GetKindPropNum(bottomPropType) > 0 )
        {
			if(bottomPropType == SHOP_PROP_TYPE.SHOP_PROP_FIRE_TYPE ||
                bottomPropType == SHOP_PROP_TYPE.SHOP_PROP_CROSS_TYPE ||
                bottomPropType == SHOP_PROP_TYPE.SHOP_PROP_HAMMAR_TYPE ||
                bottomPropType == SHOP_PROP_TYPE.SHOP_PROP_LOCKLINE_TYPE ||
                bottomPropType == SHOP_PROP_TYPE.SHOP_PROP_BRUSH_TYPE)
            {
				UseBubbleProp();
			}
			else
            {
                UseCardProp();
                CancleThreePropState();
			}
		}
        else
        {
            // Pending toggles are cleared before buying; after a purchase that raises the count,
            // BuyBottomProp calls BottomPropAction again and the stocked branch runs.
            CancleThreePropState();
            BuyBottomProp();
		}
	}

	/// <summary>
	/// Fire and cross fire at once; for the other three, emissionType stays PUBBLE_EMPTY_TYPE and
	/// only the pending flag toggles. No count changes here; the public overload cuts one for cross
	/// and fire.
	/// </summary>
	private void UseBubbleProp()
	{
		PubbleColorType emissionType = PubbleColorType.PUBBLE_EMPTY_TYPE;
		if(bottomPropType == SHOP_PROP_TYPE.SHOP_PROP_FIRE_TYPE)
        {
            emissionType = PubbleColorType.PUBBLE_FIRE_TYPE;
            StrikeManager.Instance.ExecuteEmissionPropPubble(emissionType);
            CancleThreePropState();
		}
		else if(bottomPropType == SHOP_PROP_TYPE.SHOP_PROP_CROSS_TYPE)
        {
            emissionType = PubbleColorType.PUBBLE_CROSS_TYPE;
            StrikeManager.Instance.ExecuteEmissionPropPubble(emissionType);
            CancleThreePropState();
		}
		else if(bottomPropType == SHOP_PROP_TYPE.SHOP_PROP_HAMMAR_TYPE)
        {
            AddOriginProp();
		}
        else if(bottomPropType == SHOP_PROP_TYPE.SHOP_PROP_BRUSH_TYPE)
        {
            AddOriginProp();
        }
        else if(bottomPropType == SHOP_PROP_TYPE.SHOP_PROP_LOCKLINE_TYPE)
        {
            AddOriginProp();
        }
	}

    /// <summary>
    /// Clears the first flagged kind in the order brush, lockline, hammer, and only that one; this
    /// suffices while AddOriginProp keeps at most one of them flagged.
    /// </summary>
    private void CancleThreePropState()
    {
        if (UserInstanse.GetInstance().IsUsedKindProp(SHOP_PROP_TYPE.SHOP_PROP_BRUSH_TYPE))
        {
            UserInstanse.GetInstance().UseOrCancleBeforePropNum(SHOP_PROP_TYPE.SHOP_PROP_BRUSH_TYPE, false);
        }
        else if (UserInstanse.GetInstance().IsUsedKindProp(SHOP_PROP_TYPE.SHOP_PROP_LOCKLINE_TYPE))
        {
            UserInstanse.GetInstance().UseOrCancleBeforePropNum(SHOP_PROP_TYPE.SHOP_PROP_LOCKLINE_TYPE, false);
        }
        else if (UserInstanse.GetInstance().IsUsedKindProp(SHOP_PROP_TYPE.SHOP_PROP_HAMMAR_TYPE))
        {
            UserInstanse.GetInstance().UseOrCancleBeforePropNum(SHOP_PROP_TYPE.SHOP_PROP_HAMMAR_TYPE, false);
        }
    }

    /// <summary>
    /// A second press cancels this kind; a first press clears any other of the three, then flags
    /// this one. Example: hammer flagged, brush pressed: hammer cleared, brush flagged.
    /// </summary>
    private void AddOriginProp()
    {
        if (UserInstanse.GetInstance().IsUsedKindProp(bottomPropType))
        {
            UserInstanse.GetInstance().UseOrCancleBeforePropNum(bottomPropType, false);
        }
        else
        {
            CancleThreePropState();
            UserInstanse.GetInstance().UseOrCancleBeforePropNum(bottomPropType, true);
        }
    }

    /// <summary>
    /// Refreshes straight after flagging so that a used shootline greys out at once.
    /// </summary>
    private void UseCardProp()
	{
		UserInstanse.GetInstance().UseOrCancleBeforePropNum(bottomPropType, true);
		ShowCorrectLabel();
        ShowCorrectState();
	}
	
	private void BuyBottomProp()
	{
		// Money must be strictly greater than the price: with 100 money and price 100, the slide
		// stops and the money shop dialog opens.
		if(UserInstanse.GetInstance().GetPlayerMoney() > bottomInfo.itemPrice)
		{
			UserInstanse.GetInstance().UsePlayerMoney(bottomInfo.itemPrice);
			
			UserInstanse.GetInstance().AddKindPropNum(bottomInfo.shopPropType,bottomInfo.itemNumber);

			ShowCorrectLabel();
			BottomPropAction();
            CountBottomPropEvent();
            CountBuyPayGoods();
		}
        else
        {
            SlidePlayPanel.Instance.StopSlide();
            DialogManager.PopBuyMoneyShopDialog();
		}
	}

	/// <summary>
	/// Only the three toggle kinds are handled here; the mark of the other kinds is left to
	/// ShowCorrectState.
	/// </summary>
	void Update ()
	{
        if (bottomPropType == SHOP_PROP_TYPE.SHOP_PROP_HAMMAR_TYPE || 
            bottomPropType == SHOP_PROP_TYPE.SHOP_PROP_LOCKLINE_TYPE || 
            bottomPropType == SHOP_PROP_TYPE.SHOP_PROP_BRUSH_TYPE)
        {
            if (UserInstanse.GetInstance().IsUsedKindProp(bottomPropType))
            {
                myTransform.localScale = new Vector3(1.2f, 1.2f, 1);
                markObject.SetActive(true);
            }else{
                myTransform.localScale = Vector3.one;
                markObject.SetActive(false);
            }
        }
	}

    /// <summary>
    /// With isuse true, cross and fire lose one prop and other kinds only refresh; with isuse
    /// false, nothing is cut.
    /// </summary>
    public void UseBubbleProp (SHOP_PROP_TYPE type,bool isuse = true)
	{
        if (isuse)
        {
            if (type == SHOP_PROP_TYPE.SHOP_PROP_CROSS_TYPE || type == SHOP_PROP_TYPE.SHOP_PROP_FIRE_TYPE)
            {
                UserInstanse.GetInstance().CutKindPropNum(type, 1);
            }
        }
		ShowCorrectState();
		ShowCorrectLabel();
        CountBottomPropEvent();
	}

    /// <summary>
    /// Logs a use event only for a shootline already flagged used; it is called from Start, after a
    /// purchase and from the public UseBubbleProp.
    /// </summary>
    private void CountBottomPropEvent()
    {
        if (bottomPropType == SHOP_PROP_TYPE.SHOP_PROP_SHOOTLINE_TYPE && 
            UserInstanse.GetInstance().IsUsedKindProp(bottomPropType))
        {
                DataEyeManager.CountGoodsEvent(bottomPropType, Data_GOODS_STATE.DATA_GOODS_USE);
        }
    }

    private void CountBuyPayGoods()
    {
        DataEyeManager.CountGoodsEvent(bottomPropType, Data_GOODS_STATE.DATA_GOODS_BUY_FIN);
    }

    /// <summary>
    /// Waits 1 s, then polls every 0.2 s; once the end state is true it waits 0.5 s more, so clicks
    /// open at least 1.5 s after Start.
    /// </summary>
    IEnumerator CheckState()
    {
        yield return new WaitForSeconds(1.0f);
        while (!isReady)
        {
            if (PlayUIScript.Instance.GetShowEndState())
            {
                yield return new WaitForSeconds(0.5f);
                isReady = true;
                buttonScaleScript.enabled = true;
            }
            yield return new WaitForSeconds(0.2f);
        }
    }
}
