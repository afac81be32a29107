/*
 * When a normal bubble collides, it plays its collide effect and triggers the drop behaviour of
 * each adjacent bubble whose type falls in the range from light to energy. It then asks the
 * generator to resolve falls and bursts.
 */
using UnityEngine; 
public class BubbleNomalScript : BubbleBaseScript {
    
    public void NormalPubbleCollideOther() {
        PlayCollideEffect();
        //获得附近的闪电气泡和能量星气泡脚本，并执行对应的逻辑
        foreach (BubbleBaseScript tmpScript in adjacentPlayObjects) {
            if (tmpScript != null && tmpScript.baseBubbleType >= PubbleColorType.PUBBLE_LIGHT_TYPE 
                && tmpScript.baseBubbleType <= PubbleColorType.PUBBLE_ENERGY_TYPE) {
                BubbleDropScript dropScript = tmpScript.gameObject.GetComponent<BubbleDropScript>();
                dropScript.ExefunctionDropProp();
            }
        }
        BubbleGenerate.Instance.CheckAllBubbleFallOrBurst();
    }
	
}
