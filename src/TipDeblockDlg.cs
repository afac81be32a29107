/*
 * Confirm-or-close dialog with two optional callbacks: each path invokes its delegate when one is
 * set, then destroys the dialog.
 */
using UnityEngine;

public class TipDeblockDlg : MonoBehaviour {
	
	public delegate void MakeSureBtnDelegate();
	public delegate void CloseBtnDelegate();
	
	public MakeSureBtnDelegate makeSureBtnDelegate;
	public CloseBtnDelegate closeBtnDelegate;
	
	public void MakeSureButton()
	{
	}
	
	private void makeSuerDelegate()
	{
		Debug.Log("TipDeblockDlg  ------ 关卡激活------- 成功");
		if (makeSureBtnDelegate != null)
		{
			makeSureBtnDelegate();
		}
		Destroy(this.gameObject);
	}
	
	private void deleteDelegate()
	{
		Debug.Log("TipDeblockDlg  ------ 关卡激活------- 失败 -  未作任何操作");
	}
	
	public void CloseDlgButton()
	{
		// Callers may leave the delegate unset, in which case closing only destroys the dialog.
		if (closeBtnDelegate != null)
		{
			closeBtnDelegate();
		}
		Destroy(this.gameObject);
	}
}
