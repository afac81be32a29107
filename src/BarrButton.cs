using UnityEngine;

/// <summary>
/// A level button on the map. Its object name is the 1-based level number, and barrNameIndex is
/// 0-based.
/// </summary>
public class BarrButton : MonoBehaviour {

	public	UISprite	barrBkSp;

	public	GameObject	gray1Sp;
	public	GameObject	gray2Sp;
	public	GameObject	gray3Sp;

	public	GameObject	hight1Sp;
	public	GameObject	hight2Sp;
	public	GameObject	hight3Sp;

	private	int			barrNameIndex;
	//当前关卡的开启状态：1表示已开启，0表示未开启
	private	int			barrOpenState;

	public	GameObject	propObject;

	// Use this for initialization
	void Start (){
		barrNameIndex = int.Parse(gameObject.name) - 1;
		ShowCorrectBarrInfo();
		ShowPropOrHidden();
	}

	//将一些教学道具进行隐藏
	private	void	ShowPropOrHidden(){
		int	maxIndex = UserInstanse.GetInstance().GetMaxIndex();
		//表明当前层比较新
		if(barrNameIndex < maxIndex && propObject!=null){
			//表明需要去除本提示教学关卡啦！
			Destroy(propObject);
		}
	}

	private	void	ShowCorrectBarrInfo(){
		LevelInfo tmpLevelInfo = UserInstanse.GetInstance().GetBarrInfoByIndex(barrNameIndex);
		// A level with no info stays locked, and taps on it are ignored.
		if(tmpLevelInfo != null){
			barrOpenState = tmpLevelInfo.open;
			//如果是已经开启的话——重置图片，开启星星显示
			if(barrOpenState == 1){
				//Update scale button function
				GetComponent<UIButtonScale>().enabled = true;
				//现将底图片，修改成亮图
				if(barrBkSp.spriteName == "boss_hui"){
					barrBkSp.spriteName = "boss_liang";
					//Warning,
					//When Game is Playing!—Somehow atlas will unload
					//and button scale will not work OK. So add this function

					barrBkSp.gameObject.GetComponent<UIButton>().normalSprite
						= "boss_liang";
				}else{
					barrBkSp.spriteName = "daditu_xuanguan1";
					//Warning,
					//When Game is Playing!—Somehow atlas will unload
					//and button scale will not work OK. So add this function
					barrBkSp.gameObject.GetComponent<UIButton>().normalSprite
						= "daditu_xuanguan1";
				}

				//然后展开三个灰色的星星
				gray1Sp.SetActive(true);
				gray2Sp.SetActive(true);
				gray3Sp.SetActive(true);

				//开启星星状态
				int	starNum = tmpLevelInfo.star;	//局数0,1,2,3

				//默认打开的全是灰色的
				hight1Sp.SetActive(false);
				hight2Sp.SetActive(false);
				hight3Sp.SetActive(false);

				// The star count runs from 0 to 3. Any other value leaves every star gray.
				if(starNum > 0){
					//表明已经通过了关卡
					if(starNum == 1){
						hight1Sp.SetActive(true);
					}else if(starNum == 2){
						hight1Sp.SetActive(true);
						hight2Sp.SetActive(true);
					}else if(starNum == 3){
						hight1Sp.SetActive(true);
						hight2Sp.SetActive(true);
						hight3Sp.SetActive(true);
					}
				}
			}
		}
	}

	//点击了按钮一次
	public	void	BarrButtonAction(){
		//只有已开启的才有效
		if(barrOpenState == 1){
			SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.TOUCH_TYPE);
			UserInstanse.GetInstance().SetChooseIndex(barrNameIndex);
			DialogManager.PopStartPanelDialog();
		}
	}
}
