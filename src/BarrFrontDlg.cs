using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The pre-level dialog: shows the chosen level and its PropItem slots, and starts play for one
/// point of power.
/// </summary>
public class BarrFrontDlg : MonoBehaviour
{
    public UILabel barrLabel;

    //已选择的关卡前道具
    private List<SHOP_PROP_TYPE> chooseProps = new List<SHOP_PROP_TYPE>();

    void Start()
    {
        barrLabel.text = (UserInstanse.GetInstance().GetChooseBarrIndex() + 1).ToString();
    }

    /// <summary>
    /// Sent upwards by PropItem with {prop type, 1 selected / 0 deselected}.
    /// </summary>
    void ReceiveChooseInfo(int[] chooseInfo)
    {
        SHOP_PROP_TYPE type = (SHOP_PROP_TYPE)chooseInfo[0];
        if (chooseInfo[1] == 1)
        {
            chooseProps.Add(type);
        }
        else
        {
            chooseProps.Remove(type);
        }
    }

    public void StartButtonAction()
    {
        SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.TOUCH_TYPE);
        if (UserInstanse.GetInstance().GetPlayerPower() > 0)
        {
            UserInstanse.GetInstance().AddPlayerPower(-1);
            StarGiftManager.Instance.RecordCurrentInfo();
            DataEyeManager.CountDataEyeEvent(Data_Count_Type.BARR_BUTTON_TOUCH);
            DialogManager.LoadNextScene("PlayScene");
            // Closed without a refund, so a second tap cannot spend again.
            Destroy(gameObject);
        }
        else
        {
            DialogManager.PopBuyPowerDlg();
        }
    }

    public void CloseButtonAction()
    {
        SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.TOUCH_TYPE);
        foreach (SHOP_PROP_TYPE type in chooseProps)
        {
            UserInstanse.GetInstance().UseOrCancleBeforePropNum(type, false);
        }
        Destroy(gameObject);
    }
}
