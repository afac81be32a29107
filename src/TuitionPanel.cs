using UnityEngine;

/// <summary>
/// 引导界面: shows the texts of the current tutorial step one at a time, and a tap moves on. After
/// the last text the step is saved and the panel closes.
/// </summary>
public class TuitionPanel : MonoBehaviour
{
    public UILabel descLabel;
    public UISprite propSprite;

    private TuitionInfo tuitionInfo;
    private int descIndex = 0;

    // Awake runs when TuitionManager instantiates the panel, so a tap in the same frame finds the
    // step.
    void Awake()
    {
        tuitionInfo = TuitionManager.Instance.GetCurrentTuitionInfo();
        propSprite.spriteName = tuitionInfo.tuitionPropIcon;
        descLabel.text = tuitionInfo.tuitionShowDescs[descIndex];
    }

    void OnClick()
    {
        if (descIndex >= tuitionInfo.tuitionShowDescs.Length)
        {
            return;
        }
        descIndex++;
        if (descIndex < tuitionInfo.tuitionShowDescs.Length)
        {
            descLabel.text = tuitionInfo.tuitionShowDescs[descIndex];
            return;
        }

        TuitionManager.Instance.SaveTuitionInfo();
        Destroy(gameObject);
        // CheckUnLockProp leaves the win dialog to the check-win step.
        if (tuitionInfo.tuitionSituate == SHOW_SITUATE_TYPE.SHOW_CHECK_WIN_TYPE)
        {
            DialogManager.PopWinTipDialog();
        }
    }
}
