/*
 * Runs a daily login reward dialog. LoginItem children send tip texts and award icons upwards, and
 * each is shown for two seconds. The sign button makes every item claim itself when LoginInstance
 * allows an award, and the dialog destroys itself a second later either way.
 */
using UnityEngine;
using System.Collections;

public class LoginDialog : MonoBehaviour {

	public	GameObject	tipAwardSp;
	public	GameObject	awardEffect;
	public	UISprite	awardSprite;

	// Use this for initialization
	void Start (){
		tipAwardSp.SetActive(false);
		awardEffect.SetActive(false);
	}

	public	void	CloseDialog(){
		Destroy(gameObject);
	}

	public	void	ShowTipLabel(string tipstr){
		// Stopping the coroutine first lets a new tip replace a running one and keep its full two
		// seconds instead of being hidden early by the older coroutine.
		StopCoroutine("ShowAwardTipLabel");
		StartCoroutine("ShowAwardTipLabel", tipstr);
	}

	IEnumerator	ShowAwardTipLabel(string  tip){
		tipAwardSp.SetActive(true);
		UILabel	tipLabel = tipAwardSp.GetComponentInChildren<UILabel>();
		tipLabel.text = tip;
		yield return new WaitForSeconds(2.0f);
		tipAwardSp.SetActive(false);
	}

	public	void	ShowAwardEffect(string	spriteName){
		StopCoroutine("ShowContineAwardEffect");
		StartCoroutine("ShowContineAwardEffect", spriteName);
	}

	IEnumerator	ShowContineAwardEffect(string	spriteName){
		awardEffect.SetActive(true);
		awardSprite.spriteName = spriteName;
		yield return new WaitForSeconds(2.0f);
		awardEffect.SetActive(false);
	}

	public	void	SignButtonAction(){
		if(LoginInstance.Instance().CheckCanGetAward()){
			SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.TOUCH_TYPE);
			LoginItem[] items = GetComponentsInChildren<LoginItem>();
			for(int i = 0 ; i < items.Length ; i++){
				items[i].ChangeGetState();
			}
		}

		//去除本窗口
		Destroy(gameObject,1.0f);
	}
}
