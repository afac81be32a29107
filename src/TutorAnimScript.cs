/*
 * Walks a tutor between the LeftBorder and RightBorder objects, turning 0.5 units before each
 * border. StopTutor pauses it with the flinch animation until five seconds pass while
 * SlidePlayPanel allows shooting. KillTutor drops the collider and sends it off-screen at speed 2.
 * MoveTutor runs for the object's whole life but only moves it while isTutorMove is set.
 */
using UnityEngine;
using System.Collections;

public class TutorAnimScript : MonoBehaviour {

	private	Animator	tutorAnimator;
	private	float		perStopTime = 5.0f;
	private	float		countStopTime = 0.0f;
	private	float		tutorSpeed = 0.2f;
	private	bool		isTutorMove = true;
	private	float		headMargin;
	private	float		leftMargin;
	private	float		rightMargin;
	private	bool		isDirLeft = true;
	//边是有布阵的，因此初始化位置不能在两个极限位置啊。保存一个微小的差值
	private float betweenMargin = 0.2f;

	private	bool		isNeedKill = false;

	void Awake(){
		tutorAnimator = GetComponentInChildren<Animator>();
		leftMargin = GameObject.Find("LeftBorder").transform.position.x;
		rightMargin = GameObject.Find("RightBorder").transform.position.x;
	}

	// Use this for initialization
	void Start (){
		StartCoroutine(MoveTutor());
		//Init Tutor Dir
		int	currDir = Random.Range(1,3);
		if(currDir != 1){
			isDirLeft = false;
			gameObject.transform.localRotation = new Quaternion(0,180,0,0);
		}
	}

	//当布阵水球时停止Tutor，并提交停止小丑5s钟的时间哦
	public	void	StopTutor(){
		BubbleGenerate.Instance.ResetBurstCount();
		// Repeated stops while paused only reset the burst count; the running wait is neither
		// restarted nor extended.
		if(isTutorMove){
			isTutorMove = false;
			PlayBackHeadAction();
			StartCoroutine(CheckTutorHeadTime());
		}
	}

	public	void	SetTutorMoveSpeed(float speed){
		tutorSpeed = speed;
	}

	IEnumerator MoveTutor(){
		while(true){
			if(isTutorMove){
				float	addDis = tutorSpeed*Time.deltaTime;
				if(isDirLeft){
					addDis = -addDis;
				}

				Vector3 myPos = transform.position;
				Vector3	newPos = new Vector3(myPos.x+addDis,myPos.y,myPos.z);

				if(!isNeedKill){
					// On a turn the step is dropped, so that frame only flips the direction.
					if(!JudgeRotateHead(newPos)){
						//没有判定到需要翻转的话再赋值哦
						transform.position = newPos;
					}
				}else{
					CheckKillTutor(newPos);
				}
			}

			yield return null;
		}
	}

	/**
	 * return value :true 翻转了头部，false无翻转
	 */
	private	bool	JudgeRotateHead(Vector3 pos){
		if(isDirLeft && pos.x < leftMargin+0.5f){
			//进行左向翻转
			gameObject.transform.localRotation = new Quaternion(0,180,0,0);
			isDirLeft = false;
			return true;
		}else if(!isDirLeft && pos.x > rightMargin-0.5f){
			//翻转到右方向
			gameObject.transform.localRotation = Quaternion.identity;
			isDirLeft = true;
			return true;
		}
		return false;
	}

	//检查小丑是否需要继续活动哦
	IEnumerator CheckTutorHeadTime(){
		// Time only counts while shooting is allowed, so the five-second pause can last longer in
		// real time.
		while(countStopTime < perStopTime){
			if(SlidePlayPanel.Instance.IsCanShootBubbleState()){
				countStopTime+=Time.deltaTime;
			}
			yield return null;
		}
		
		countStopTime = 0;
		isTutorMove = true;
		PlayMoveAction();
	}

	public	void	KillTutor(){
		//首先杀死碰撞体
		Destroy(gameObject.GetComponent<BoxCollider>());
		//然后加速杀死！
		tutorSpeed = 2.0f;
		isNeedKill = true;
	}

	private	void	CheckKillTutor(Vector3 newPos){
		transform.position = newPos;
		// No turns happen in kill mode, so the tutor keeps its direction until it is 1.5 units
		// past that border.
		if(isDirLeft && newPos.x < leftMargin-1.5f){
			Destroy(gameObject);
		}else if(!isDirLeft && newPos.x > rightMargin+1.5f){
			Destroy(gameObject);
		}
	}

	//动画控制部分**********************************************************
	private	void	PlayMoveAction(){
		tutorAnimator.SetBool("TutorFlinch",false);
	}

	private	void	PlayBackHeadAction(){
		tutorAnimator.SetBool("TutorFlinch",true);
	}

	public	void	StopTutorAction(){
		isTutorMove = false;
	}

	public	void	ContinueMoveTutor(){
		isTutorMove = true;
	}
}
