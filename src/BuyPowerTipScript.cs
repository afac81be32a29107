/*
 * A tip dialog: close plays the touch sound and destroys the tip; buy plays the sound, opens the
 * buy-power dialog, then destroys the tip.
 */
using UnityEngine;

public class BuyPowerTipScript : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    public void CloseButtonAction()
    {
        SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.TOUCH_TYPE);
        Destroy(gameObject);
    }

    public void BuyButtonAction()
    {
        SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.TOUCH_TYPE);

        DialogManager.PopBuyPowerDialog();
        Destroy(gameObject);
    }
}
