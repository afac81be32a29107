/*
 * Turns a "|"-separated list of tip strings into floating tips that appear one after another.
 * SetTipTitles splits the list, and a coroutine instantiates the tip prefab under the object
 * tagged UIRoot for each entry, hands it the entry and waits 0.4 s before the next. The object
 * survives scene loads and caps the frame rate at 60.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Manager : MonoBehaviour {

    string[] items;


    void Awake() {
        DontDestroyOnLoad(transform.gameObject);
    }

    void Start() {
        Application.targetFrameRate = 60;
    }

    public void SetTipTitles(string content) {

        items = content.Split('|');

        StartCoroutine(NewGoodsTips(items));
    }

    IEnumerator NewGoodsTips(string[] items) {
        if (items != null) {
            GameObject souObject = Resources.Load("Prefabs/Tip/GoodsTipPrefab") as GameObject;
            GameObject uiRoot = GameObject.FindGameObjectWithTag("UIRoot");

            for (int i = 0; i < items.Length; i++) {
                GameObject tip = Instantiate(souObject) as GameObject;
                tip.transform.parent = uiRoot.transform;
                tip.transform.localPosition = Vector3.zero;
                tip.transform.localScale = Vector3.one;

                // SendMessage reaches StepTipContext on the tip's script, so each entry must use
                // that script's "sprite,text" form.
                tip.SendMessage("StepTipContext", items[i]);
                yield return new WaitForSeconds(0.4f);
                
            }
        }
        
    }
}
