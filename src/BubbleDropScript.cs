/*
 * Fires a special bubble's one-time effect. ExefunctionDropProp is guarded by isDropFire and reads
 * the type of the bubble now loaded in the launcher. It then acts on baseBubbleType: it marks one
 * or two rings of neighbours, recolours plain neighbours, or fills empty neighbour cells, and then
 * asks BubbleGenerate to check the board. Light and energy only mark bubbles and add no check of
 * their own. Thunder runs a coroutine on this bubble that bursts its row while two thunder objects
 * exist. Snow runs a coroutine on SlidePlayPanel that holds the board for five seconds of
 * shootable time.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Special bubbles. Each fires its effect once and is used up by it; money and ice have none of
/// their own here (BurstBubble, DropBubble and UnfreezeIceBubble handle them).
/// </summary>
public class BubbleDropScript : BubbleBaseScript {

    /// <summary>
    /// Only time during which shooting is possible counts toward these seconds.
    /// </summary>
    private const float snowStopTime = 5.0f;
    /// <summary>
    /// Set on the first call, so a second call returns at once and each effect fires only once.
    /// </summary>
    private bool isDropFire;

    public void ExefunctionDropProp() {
        if (isDropFire) {
            return;
        }
        isDropFire = true;
        // Read before the switch because assimilation, breeding and light all use the colour of
        // the bubble now loaded.
        PubbleColorType shootType = BubbleGenerate.Instance.GetShootBubbleType();
        switch (baseBubbleType) {
            case PubbleColorType.PUBBLE_THUNDER_TYPE:
                StartCoroutine(ThunderBurstRow());
                break;
            case PubbleColorType.PUBBLE_SNOW_TYPE:
                // Started on the panel rather than on this bubble, so the coroutine is not owned
                // by a bubble that is marked to burst on the next line.
                SlidePlayPanel.Instance.StartCoroutine(StopBoardForSnow());
                BurstMarkedBubbles();
                break;
            //闪电和能量星由射中的泡泡之后的检查一起爆炸
            case PubbleColorType.PUBBLE_LIGHT_TYPE:
                BubbleGenerate.Instance.GetScreenColorBubbleArr(shootType, true);
                isMarkBurst = true;
                break;
            case PubbleColorType.PUBBLE_ENERGY_TYPE:
                // Marks two rings and raises the burst count the way BurstMarkedBubbles does, but
                // runs no board check here.
                MarkAround(this, 2);
                isMarkBurst = true;
                BubbleGenerate.Instance.markBurstAccount += BubbleGenerate.limitBurstCount;
                break;
            case PubbleColorType.PUBBLE_DROP_FIRE_TYPE:
                MarkAround(this, 1);
                BurstMarkedBubbles();
                break;
            case PubbleColorType.PUBBLE_DROP_ASSIM_TYPE:
                ChangeAroundColor(shootType);
                BurstMarkedBubbles();
                break;
            case PubbleColorType.PUBBLE_DROP_DYE_TYPE:
                // dyeColorIndex is cast straight to PubbleColorType, so it must hold a value of
                // that enum.
                ChangeAroundColor((PubbleColorType)dyeColorIndex);
                BurstMarkedBubbles();
                break;
            case PubbleColorType.PUBBLE_DROP_BREED_TYPE:
                BreedAround(shootType);
                BurstMarkedBubbles();
                break;
        }
    }

    public bool GetDropFireState() {
        return isDropFire;
    }

    /// <summary>
    /// Marks this bubble as well, raises markBurstAccount by limitBurstCount, then asks
    /// BubbleGenerate to check every bubble for falling or bursting.
    /// </summary>
    private void BurstMarkedBubbles() {
        isMarkBurst = true;
        BubbleGenerate.Instance.markBurstAccount += BubbleGenerate.limitBurstCount;
        BubbleGenerate.Instance.CheckAllBubbleFallOrBurst();
    }

    /// <summary>
    /// Recursive. With rings 2, each valid neighbour is marked and then marks its own neighbours
    /// with rings 1, where it stops. That second pass also reaches the centre. A cell visited twice
    /// just has the flag set again.
    /// </summary>
    private static void MarkAround(BubbleBaseScript center, int rings) {
        foreach (BubbleBaseScript other in center.adjacentPlayObjects) {
            if (other != null && other.IsValid()) {
                other.isMarkBurst = true;
                if (rings > 1) {
                    MarkAround(other, rings - 1);
                }
            }
        }
    }

    private void ChangeAroundColor(PubbleColorType color) {
        // Iterates a copy of the array, so the loop is unaffected if ChangeBubbleToMarkBubble
        // alters adjacentPlayObjects.
        foreach (BubbleBaseScript other in (BubbleBaseScript[])adjacentPlayObjects.Clone()) {
            // Only plain colours in the yellow to red range that differ from the target are
            // changed. Special bubbles and bubbles already of that colour are left alone.
            if (other != null && other.IsValid() && other.baseBubbleType != color
                && other.baseBubbleType >= PubbleColorType.PUBBLE_YELLOW_TYPE && other.baseBubbleType <= PubbleColorType.PUBBLE_RED_TYPE) {
                other.ChangeBubbleToMarkBubble(color);
            }
        }
    }

    private void BreedAround(PubbleColorType color) {
        Vector3 myPos = transform.localPosition;
        float topY = BubbleGenerate.Instance.markTopPubblePostion[0].y;
        for (int i = 0; i < adjacentPlayObjects.Length; i++) {
            BubbleBaseScript other = adjacentPlayObjects[i];
            float angle = adjacentObjectsAngles[i] * Mathf.Deg2Rad;
            // The neighbour cell lies one bubble_width from this bubble along that neighbour's
            // angle. For example, angle 0 gives the cell directly to the right.
            Vector3 cellPos = myPos + new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0) * BubbleGenerate.bubble_width;
            // A bubble is created only in an empty cell whose x is within ±3.6 and whose y is at
            // most 0.1 above the top mark.
            if ((other == null || !other.IsValid()) && Mathf.Abs(cellPos.x) < 3.6f && cellPos.y < topY + 0.1f) {
                BubbleGenerate.Instance.CreateOneBubble(color, myPos, i);
            }
        }
    }

    //雷电沿本行向两边移动，经过的泡泡爆炸，结束后移除自己
    IEnumerator ThunderBurstRow() {
        SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.THUNDER_TYPE);
        // The bubble is marked and hidden at once, but its object is destroyed only after both
        // thunder objects are gone, because this coroutine runs on it.
        isMarkBurst = true;
        HiddenMe();
        Vector3 myPos = transform.localPosition;
        ThunderControll left = CreateThunder(myPos, true);
        ThunderControll right = CreateThunder(myPos, false);
        while (left != null || right != null) {
            // Iterates a copy, so bursting bubbles during the loop does not disturb it.
            foreach (BubbleBaseScript other in BubbleGenerate.Instance.GetAllBubbleScriptArr().ToArray()) {
                Vector3 pos = other.transform.localPosition;
                // A bubble left of this one counts as passed once the left thunder is at or past
                // it, or gone. The right side works the same way, and a bubble at exactly myPos.x
                // is treated as on the right.
                bool passed = pos.x < myPos.x ? (left == null || left.transform.localPosition.x <= pos.x)
                    : (right == null || right.transform.localPosition.x >= pos.x);
                // Only bubbles within 0.1 of this row's y are burst. Each bubble first triggers
                // the special bubbles next to it.
                if (passed && Mathf.Abs(pos.y - myPos.y) < 0.1f && other.IsValid()) {
                    other.CheckAdjactSpecialBubbles();
                    other.BurstBubble();
                }
            }
            yield return null;
        }
        Destroy(gameObject);
    }

    private ThunderControll CreateThunder(Vector3 pos, bool isLeft) {
        GameObject thunder = GameObject.Instantiate(Resources.Load("Animal_Effects/shandianEffect/ShandianPerfab")) as GameObject;
        thunder.transform.parent = transform.parent;
        thunder.transform.localPosition = new Vector3(pos.x, pos.y, -1);
        ThunderControll thunderScript = thunder.GetComponent<ThunderControll>();
        thunderScript.MoveThunder(isLeft);
        return thunderScript;
    }

    //雪花让泡泡板停止一段可射击的时间
    IEnumerator StopBoardForSnow() {
        SlidePlayPanel panel = SlidePlayPanel.Instance;
        // Nothing happens unless the panel is counting time.
        if (!panel.IsCanCountTime()) {
            yield break;
        }
        SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.ICE_TYPE);
        panel.ExeSnowFunction();
        float countTime = 0;
        while (countTime < snowStopTime) {
            if (panel.IsCanShootBubbleState()) {
                countTime += Time.deltaTime;
            }
            yield return null;
        }
        // The snow is ended only when shooting is possible and the panel is still not counting
        // time.
        if (panel.IsCanShootBubbleState() && !panel.IsCanCountTime()) {
            panel.FinishSnowFunction();
        }
    }
}
