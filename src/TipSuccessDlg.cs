/*
 * Clicking successPanel, hooked up in Start, loads LevelScene.
 */
using UnityEngine;

public class TipSuccessDlg : MonoBehaviour {
	
	public GameObject successPanel;
	// Use this for initialization
	void Start () {
		// Assigning with = replaces any click handler already on successPanel.
		UIEventListener.Get(successPanel).onClick = CloseDlgButton;
	}
	
	private void CloseDlgButton(GameObject button)
	{
		Application.LoadLevel("LevelScene");
	}
}
