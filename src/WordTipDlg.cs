/*
 * A tip dialog that shows a title for two seconds and then destroys itself. Only ShowTipWord
 * starts that timer.
 */
using UnityEngine;
using System.Collections;

public class WordTipDlg : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    public UILabel titleLabel;

    public void ShowTipWord(string title)
    {
        titleLabel.text = title;

        StartCoroutine(DestoryGameObject());
    }

    IEnumerator DestoryGameObject()
    {
        yield return new WaitForSeconds(2);
        Destroy(gameObject);
    }
}
