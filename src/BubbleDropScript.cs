// placeholder: filled by the issue "Special bubbles: BubbleDropScript, the money bubble and the tutor creatures"
using UnityEngine;

public class BubbleDropScript : BubbleBaseScript {

    private bool isDropFire;

    public void ExefunctionDropProp() {
        isDropFire = true;
    }

    public bool GetDropFireState() {
        return isDropFire;
    }
}
