/*
 * Runs the boss of a boss level from the board object. CreateBoss loads Boss<type>, places it 4
 * units above its stand position, and shows a full blood bar one frame later; SlideOutBoss then
 * moves it in and starts the attack loop. CutBossBlood sets the blood from life minus the given
 * score and fades the boss out at zero. The attack loop counts time only while SlidePlayPanel
 * allows it and runs BossShoot every bossShootTime seconds. For type 2, BossShoot pushes rows
 * down; otherwise it hits random coloured bubbles.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//boss关卡: 血条, 出场, 受击效果和定时攻击
public class BossController : MonoBehaviour {

    /// <summary>
    /// This is set in Awake, so the most recently awakened controller is the one Instance returns.
    /// </summary>
    private static BossController m_Instance;
    //boss站立位置, 出场时从屏幕上方滑入
    private static readonly Vector3 bossStandPos = new Vector3(0, 5.2f, -2);
    private const float slideOutTime = 1.5f;

    private int bossType;
    private int bossLife;
    private int bossBlood;
    private GameObject bossObject;
    private ExtraInfo extraInfo;

    public static BossController Instance
    {
        get { return m_Instance; }
    }

    void Awake() {
        m_Instance = this;
    }

    public void CreateBoss(int type, int life) {
        bossType = type;
        bossLife = bossBlood = life;
        extraInfo = Configuration.GetExtraInfoByBarrIndex(UserInstanse.GetInstance().GetChooseBarrIndex());
        bossObject = Instantiate(Resources.Load("Animal_Effects/BossEffect/Boss" + type)) as GameObject;
        // The boss is parented to the board's parent, so it is not a child of the board itself.
        bossObject.transform.parent = transform.parent;
        // It starts at y 9.2 and z -2; SlideOutBoss later moves it down to y 5.2.
        bossObject.transform.position = bossStandPos + new Vector3(0, 4, 0);
        StartCoroutine(ShowBossBlood());
    }

    //PlayUIScript在自己的Start里隐藏血条, 所以下一帧再显示
    IEnumerator ShowBossBlood() {
        yield return null;
        PlayUIScript.Instance.ShowBossBlood();
        PlayUIScript.Instance.ShowBossBloodChange(1f);
    }

    public void CutBossBlood(int score) {
        // Once blood reaches zero, later calls return here, so the death sound and fade run only
        // once.
        if (bossBlood <= 0) {
            return;
        }
        // Blood is recomputed from life each time, not reduced step by step. With life 100, a
        // score of 30 gives 70 and a bar of 0.7; a score of 120 clamps to 0 and triggers the
        // one-second fade and destroy.
        bossBlood = Mathf.Max(0, bossLife - score);
        PlayUIScript.Instance.ShowBossBloodChange((float)bossBlood / bossLife);
        if (bossBlood == 0) {
            SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.BOSS_DEAD_TYPE);
            iTween.FadeTo(bossObject, 0, 1);
            Destroy(bossObject, 1);
        }
    }

    //没有boss的关卡(组件已被销毁)也算活着, 这样限制模式不会因此直接胜利
    public bool isBossLiveState() {
        return bossType == 0 || bossBlood > 0;
    }

    public void SlideOutBoss() {
        SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.BOSS_APPEAR_TYPE);
        iTween.MoveTo(bossObject, bossStandPos, slideOutTime);
        StartCoroutine(BossAttack());
    }

    public void ShowBossHeartEffect() {
        if (bossObject == null || bossBlood <= 0) {
            return;
        }
        iTween.PunchScale(bossObject, new Vector3(0.2f, 0.2f, 0), 0.5f);
    }

    //可以计时的时候每bossShootTime秒攻击一次
    IEnumerator BossAttack() {
        // Without extra info or with a non-positive interval, the boss never attacks.
        if (extraInfo == null || extraInfo.bossShootTime <= 0) {
            yield break;
        }
        float countTime = 0;
        while (isBossLiveState()) {
            if (SlidePlayPanel.Instance.IsCanCountTime()) {
                countTime += Time.deltaTime;
            }
            if (countTime >= extraInfo.bossShootTime) {
                countTime = 0;
                // countTime is reset first, and yielding the nested coroutine pauses counting
                // until the whole attack finishes.
                yield return StartCoroutine(BossShoot(extraInfo.bossShootNum));
            }
            yield return null;
        }
    }

    IEnumerator BossShoot(int num) {
        if (bossType == 2) {
            SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.BOSS2_ATTACK_TYPE);
            for (int i = 0; i < num; i++) {
                //一次只能下滑一行
                while (!SlidePlayPanel.Instance.IsCanCountTime()) {
                    yield return null;
                }
                BubbleGenerate.Instance.Boss2GenerateOneRowBubble(UserInstanse.GetRandomInfo()[0]);
            }
            yield break;
        }
        SoundManager.Instance.PlayKindAudio(bossType == 1 ? AUDIO_TYPE.BOSS1_ATTACK_TYPE : AUDIO_TYPE.BOSS3_ATTACK_TYPE);
        //屏幕上的普通颜色泡泡
        List<BubbleBaseScript> targets = new List<BubbleBaseScript>();
        foreach (BubbleBaseScript script in BubbleGenerate.Instance.allBubbleScriptsArr) {
            // Targets are YELLOW to RED by enum order, not marked to burst, not dropping, and
            // below y 6.
            if (script.baseBubbleType >= PubbleColorType.PUBBLE_YELLOW_TYPE && script.baseBubbleType <= PubbleColorType.PUBBLE_RED_TYPE
                && !script.isMarkBurst && !script.isDropping && script.transform.position.y < 6.0f) {
                targets.Add(script);
            }
        }
        // Random.Range on ints excludes the upper bound. Removing each pick prevents hitting the
        // same bubble twice, and the loop ends after num hits or when the targets run out.
        for (int i = 0; i < num && targets.Count > 0; i++) {
            BubbleBaseScript target = targets[Random.Range(0, targets.Count)];
            targets.Remove(target);
            if (bossType == 1) {
                target.Boss1SnowAction();
            } else {
                target.Boss3Action();
            }
        }
    }
}
