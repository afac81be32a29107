/*
 * Drives the title screen. Awake touches the UserInstanse singleton before anything else runs.
 * Start creates the manager prefab only when no object tagged Manager exists, so coming back to
 * this scene does not duplicate it. The public button handlers load the level scene or open
 * dialogs. The private helpers log how arrays, collections, coroutines and downloads behave.
 */
using System;
using UnityEngine;
using System.Collections;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Security.Cryptography;

public class StartPanel : MonoBehaviour {

	public GameObject managerObject;
	
	private class TestArrInfo
	{
		public string[] stringArr;
		public string[] copyArr;
		public TestArrInfo(string[] testArr)
		{
			stringArr = testArr;
			// Clone makes a shallow copy, so later changes to the caller's array show in stringArr
			// but not in copyArr.
			copyArr = testArr.Clone() as string[];
		}
	}
	
	public SpriteRenderer myTest;
	
	private void Awake()
	{
		UserInstanse.GetInstance();
	}

	void Start () {
		GameObject managerGo = GameObject.FindGameObjectWithTag("Manager");
		if (managerGo == null)
		{
			if (managerObject != null)
			{
				Instantiate(managerObject);
			}
		}
	}
	
	private void TestInfoArr()
	{
		string[] myTest = new string[]{"123", "abc", "!@#"};
		TestArrInfo arrInfo = new TestArrInfo(myTest);
		
		Debug.Log("AAAAAAAAA:" + arrInfo.stringArr[0]);
		Debug.Log("AAAAAAAAA:" + arrInfo.copyArr[0]);
		
		myTest[0] = "擦";
		
		Debug.Log("BBBBBBBB:" + arrInfo.stringArr[0]);
		Debug.Log("BBBBBBBB:" + arrInfo.copyArr[0]);
		
	}
	
	private void ReSortArr()
	{
		int[] myTest = new int[]{10, 20, 1, 5, 16, 8, 9, 22, 2};
		int arrLength = myTest.Length;
		
		for (int i = 0; i < arrLength; i++)
		{
			int resultMin = myTest[0];
			// resultMin carries the largest value seen in this pass toward index arrLength - i -
			// 1; the first pass turns the sample into {10, 1, 5, 16, 8, 9, 20, 2, 22}.
			for (int j = 1; j < arrLength - i; j++)
			{
				if (resultMin > myTest[j])
				{
					myTest[j - 1] = myTest[j];
					myTest[j] = resultMin;
				}
				else
				{
					resultMin = myTest[j];
				}
				
				if (j == arrLength - i - 1)
				{
					myTest[arrLength - i - 1] = resultMin;
				}
			}
		}
		
		for (int i = 0; i < arrLength; i++)
		{
			Debug.Log("new arr is " + myTest[i]);
		}
	}
	
	private IEnumerator LogRandom()
	{
		while (true)
		{
			// The integer overload of Random.Range excludes its upper bound, so values run from 1
			// to 99.
			Debug.Log("AAAAAAAAAAAAAAA:" + UnityEngine.Random.Range(1, 100));
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	public void StartBtnClick (GameObject button) {
		SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.TOUCH_TYPE);
		DialogManager.LoadNextScene("LevelScene");
		// The flag is static on UserInstanse, so it outlives this scene.
		UserInstanse.isPopBigGiftDlg = true;
	}
	
	
	class TestInfo
	{
		public string name = "nima";
	}
	
	private void PrintStatkAndSeque()
	{
		TestInfo[] myTestArr = new TestInfo[2];
		TestInfo first = new TestInfo();
		first.name = "nima1";
		TestInfo second = new TestInfo();
		second.name = "nima2";
		myTestArr[0] = first;
		myTestArr[1] = second;
		
		second.name = "修改能容";
		
		Stack<TestInfo> myTestStack = new Stack<TestInfo>(4);
		Queue<TestInfo> myTestQueue = new Queue<TestInfo>(4);
		
		for (int i = 0; i < 2; i++)
		{
			// The stack and the queue hold references to the same objects, so renaming
			// myTestArr[0] afterwards also changes what the queue returns.
			myTestStack.Push(myTestArr[i]);
			myTestQueue.Enqueue(myTestArr[i]);
		}
		
		myTestArr[0].name = "caca";
		for (int i = 0; i < 2; i++)
		{
			Debug.Log("::::: " + myTestQueue.Dequeue().name);
		}	
	}
	
	private IEnumerator TestTwoIe()
	{
		Debug.Log("AAAAAAAAAAAAA");
		// Yielding StartCoroutine waits for the inner coroutine, so the logs appear as A and C,
		// then D after five seconds, then B.
		yield return StartCoroutine(TestSecondIe());
		Debug.Log("BBBBBBBBBB");
	}
	
	private IEnumerator TestSecondIe()
	{
		Debug.Log("CCCCCCCCCCCC");
		yield return new WaitForSeconds(5f);
		Debug.Log("DDDDDDDDDDDDDDD");
	}
	
	private IEnumerator GetURL()
	{
		WWW www = new WWW("http://www.baidu.com/");
		// Yield return on a WWW suspends the coroutine until the request finishes.
		yield return www;
		Debug.Log("AAAAAAAAAAAAA" + www.text);
	}
	
	private IEnumerator PostURL()
	{
		string data = "nimei;haoma;";
		byte[] bytes = System.Text.Encoding.UTF8.GetBytes(data);
		WWW www = new WWW("http://www.baidu.com/", bytes);
		yield return www;
		Debug.Log("AAAAAAAAAAAAA" + www.text);
	}
	
	private IEnumerator GetImgae()
	{
		WWW www = new WWW("http://img.taopic.com/uploads/allimg/110812/1820-110Q20K24526.jpg");
		yield return www;
		if (www.error == null)
		{
			Texture2D getText = www.texture;
			byte[] bytes = getText.EncodeToJPG();
			// The downloaded texture is re-encoded as JPG and written under the project data
			// folder before a local PNG is loaded.
			File.WriteAllBytes(Application.dataPath + "/test.jpg", bytes);
			Debug.Log("path:" + Application.dataPath + "/test.jpg");
			LoadFromeFile();
		}
		Debug.Log("ERORR:" + www.error);
	}
	
	private void LoadFromeFile()
	{
		byte[] testImaArr = File.ReadAllBytes(Application.dataPath + "/assimbubble.png");
		Texture2D tempTexture = new Texture2D(80, 80);
		// LoadImage resizes the texture to match the image, so the 80 by 80 size is only a
		// starting value.
		tempTexture.LoadImage(testImaArr);
		// A pivot of (0, 0) puts the sprite's origin at its bottom-left corner.
		Sprite tempSprite = Sprite.Create(tempTexture, new Rect(0, 0, tempTexture.width, tempTexture.height), new Vector2(0, 0));
		myTest.sprite = tempSprite;
	}
	
	public void SetButtonAction()
	{
		SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.TOUCH_TYPE);
		DialogManager.PopSettingDialog();
	}
	
	public void MoreGameButton()
	{
		RechargeInstanse.GetInstance().MoreGame();
	}
	
	private void CheckShowMoreGameButton()
	{
		// GameObject.Find returns only active objects, so a button that is already hidden is not
		// found.
		GameObject moreGameObj = GameObject.Find("moreGame");
		if (moreGameObj != null)
		{
			moreGameObj.SetActive(false);
		}
	}
	
	public void AboutButtonAction()
	{
		DialogManager.PopAboutDialog();
	}
	
	
	private void TestAction()
	{
		ParentTest myTest = new ParentTest();
		
		foreach (Garge mygar in myTest)
		{
			
		}
	}
	
	class Garge
	{
		public string strname = string.Empty;
		public Garge(string name)
		{
			strname = name;
		}	
	}
	
	public class ParentTest : IEnumerable
	{
		private Garge[] myTestGars = new Garge[4];
		public ParentTest()
		{
			myTestGars[0] = new Garge("111");
			myTestGars[1] = new Garge("222");
			myTestGars[2] = new Garge("333");
			myTestGars[3] = new Garge("444");
			
			foreach (Garge gar in myTestGars)
			{
				Debug.Log(gar.strname);
			}
		}
		
		
		public IEnumerator GetEnumerator()
		{
			// The array's non-generic enumerator yields objects, which the foreach in TestAction
			// casts to Garge.
			return myTestGars.GetEnumerator();
		}
	}
}
