/*
 * Holds a static reference to the last GameManager whose Awake ran; its other methods are empty.
 */
using UnityEngine;


public class GameManager : MonoBehaviour {

	//返回游戏单例
	private static GameManager m_Instance = null;
	public static GameManager Instance
	{
		get
		{
			return m_Instance;
		}
	}

	/// <summary>
	/// Each Awake overwrites m_Instance, and Instance is null before any Awake runs.
	/// </summary>
	void Awake () {
		m_Instance = this;
	}

    void Start()
    {

	}

    public void PopBuyStepDialog()
    {

    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus == false)
        {

        }
    }
	
}
