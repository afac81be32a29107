/*
 * Keeps three fixed pools of 40 inactive effect objects each: drag particles, bubble burst and win
 * burst. Start builds them from Resources prefabs under this object's transform. Each Get method
 * hands out the next object in round-robin order and activates it; after the fortieth call the
 * index wraps to 0, so the oldest object is reused even if it is still active. The lists are only
 * filled in Start, so getters called earlier have nothing to index.
 */
using UnityEngine;
using System.Collections.Generic;

public class ManagerPool : MonoBehaviour {

    /// <summary>
    /// Set by Awake, so Instance is null before any ManagerPool wakes and points at the latest one
    /// if several exist.
    /// </summary>
    private static ManagerPool mInstance = null;
    public static ManagerPool Instance {
        get { return mInstance; }
    }



    void Awake() {
        mInstance = this;
    }

    void Start() {

        // myTransform must be set before the Load methods run, because they parent every pooled
        // object to it.
        myTransform = transform;

        
        LoadDragParticalObject();
        LoadBurstEffectObject();
        LoadWinBurstEffectObject();
    }

    #region 拖动粒子对象池
    private List<GameObject> dragParticalList;
    private int dragIndex = 0;
    private int listCount = 40;
    private Transform myTransform;

    private void LoadDragParticalObject() {
        // The null check makes a second call a no-op, keeping the pool at exactly listCount
        // objects.
        if (dragParticalList == null) {
            dragParticalList = new List<GameObject>(listCount);
            GameObject resObj = Resources.Load("Animal_Effects/SlideEffect/huadongxiaoguo") as GameObject;

            for (int i = 0; i < listCount; i++) {
                GameObject dragPartical = Instantiate(resObj) as GameObject;
                dragPartical.transform.parent = myTransform;
                dragPartical.SetActive(false);
                dragParticalList.Add(dragPartical);
            }

        }
    }


    public GameObject GetDragParticalObject(Vector3 originPos) {
        GameObject dragPartical = null;

        // Wrap-around example: with listCount 40, the 41st call resets dragIndex to 0 and returns
        // the first object again.
        if (dragIndex >= listCount) {
            dragIndex = 0;
        }

        dragPartical = dragParticalList[dragIndex];
        // In Unity a destroyed object compares equal to null; such a slot is returned as is, and
        // the index does not advance.
        if (dragPartical != null) {
            dragIndex++;
            // The position is set before SetActive so the effect starts at originPos rather than
            // at its last spot.
            dragPartical.transform.position = originPos;
            dragPartical.SetActive(true);
        }

        return dragPartical;
    }
    #endregion

    #region 消除气泡时泡泡消失的效果
    private List<GameObject> burstEffectList;
    private int burstIndex = 0;
    private int burstListCount = 40;

    private void LoadBurstEffectObject() {
        if (burstEffectList == null) {
            burstEffectList = new List<GameObject>(burstListCount);
            GameObject burstObject = Resources.Load("Animal_Effects/airEffect/Air_Effect") as GameObject;
            for (int i = 0; i < burstListCount; i++) {
                GameObject burstEffect = Instantiate(burstObject) as GameObject;
                burstEffect.transform.parent = myTransform;
                burstEffect.SetActive(false);
                burstEffectList.Add(burstEffect);
            }
        }
    }

    /// <summary>
    /// No position is set here; the returned object stays where it was until the caller moves it.
    /// </summary>
    public GameObject GetBurstObject() {
        GameObject burstEffect = null;
        if (burstIndex >= burstListCount) {
            burstIndex = 0;
        }

        burstEffect = burstEffectList[burstIndex];
        burstIndex++;
        burstEffect.SetActive(true);

        return burstEffect;
    }

    #endregion

    #region 关卡过关后，气泡高亮时光圈效果，光晕效果
    private List<GameObject> winBurstEffectList;
    private int winBurstIndex = 0;
    private int winBurstCount = 40;

    private void LoadWinBurstEffectObject() {
        if (winBurstEffectList == null) {
            winBurstEffectList = new List<GameObject>(winBurstCount);
            GameObject winBurstObj = Resources.Load("Animal_Effects/guangquanEffect/WinBurstEffectPerfab") as GameObject;

            for (int i = 0; i < winBurstCount; i++) {
                GameObject winBurstEffect = Instantiate(winBurstObj) as GameObject;
                winBurstEffect.transform.parent = myTransform;
                winBurstEffect.SetActive(false);
                winBurstEffectList.Add(winBurstEffect);
            }
        }
    }

    /// <summary>
    /// Same round-robin as the burst pool: winBurstIndex runs 0..39 and then wraps to 0.
    /// </summary>
    public GameObject GetWinBurstObject() {
        GameObject winBurstObj = null;

        if (winBurstIndex >= winBurstCount) {
            winBurstIndex = 0;
        }

        winBurstObj = winBurstEffectList[winBurstIndex];
        winBurstIndex++;
        winBurstObj.SetActive(true);

        return winBurstObj;
    }

    #endregion
}
