/*
 * Shop dialog with a props tab and a money tab, each a highlight plus a list. Awake hides both
 * lists; Start waits 0.1 s, then opens the tab chosen by isOpenPropList, which defaults to props.
 * Opening one tab always shows its highlight and list and hides the other pair. Tab clicks act
 * only when that tab's highlight is not already active; ShopPropItem reaches OpenMoneyList through
 * SendMessageUpwards.
 */
using UnityEngine;
using System.Collections;

public class ShopPanel : MonoBehaviour {
	
	private bool isOpenPropList = true;
	public GameObject propSelectSp;
	public GameObject moneySelectSp;

	public GameObject propListObject;
	public GameObject moneyListObject;

	void Awake()
	{
		propListObject.SetActive(false);
		moneyListObject.SetActive(false);
	}

    void Start()
    {
        StartCoroutine(PopCorrectList());
       
    }

    private IEnumerator PopCorrectList()
    {
        yield return new WaitForSeconds(0.1f);
        if (isOpenPropList)
        {
            OpenPropList();
        }
        else
        {
            OpenMoneyList();
        }
    }

	public void deleteBtnClick()
    {
        SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.TOUCH_TYPE);
        // The play slide is resumed only when the shop closes inside the play scene.
        if (DialogManager.IsCurrentPlayScene())
            SlidePlayPanel.Instance.RestartSlide();
		Destroy(this.gameObject);
	}

	public void propBtnClick()
    {
        if (!(propSelectSp.activeSelf))
        {
            SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.TOUCH_TYPE);
            OpenPropList();
        }
	}

	public void coinBtnClick()
    {
        if (!(moneySelectSp.activeSelf))
        {
            SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.TOUCH_TYPE);
            OpenMoneyList();
        }
	}

	/// <summary>
	/// To pick the first tab, this must run before the 0.1 s wait in PopCorrectList ends; later
	/// calls only change the field.
	/// </summary>
	public void PopPropList(bool popPropList = true)
    {
		isOpenPropList = popPropList;
	}

	private void OpenPropList()
    {
		propSelectSp.SetActive(true);
		propListObject.SetActive(true);
						
		moneySelectSp.SetActive(false);
		moneyListObject.SetActive(false);
	}
	
	private void OpenMoneyList()
    {
		propSelectSp.SetActive(false);
		propListObject.SetActive(false);
		
		moneySelectSp.SetActive(true);
		moneyListObject.SetActive(true);
	}


}
