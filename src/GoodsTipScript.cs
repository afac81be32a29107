/*
 * Shows one floating item tip. A caller passes a "spriteName,text" string to StepTipContext, and a
 * coroutine fills the sprite and label after a short delay. Meanwhile Update raises the object
 * each frame and destroys it after 30 frames.
 */
using UnityEngine;
using System.Collections;

public class GoodsTipScript : MonoBehaviour {

    public UILabel labelTip;
    public UISprite propSprite;
    private int frameCount = 0;

	// Use this for initialization
	void Start () {
	
	}

    private float speed = 100.0f;

    public void StepTipContext(string content) {
        StartCoroutine(ShowGoodsTip(content));
    
    }

    IEnumerator ShowGoodsTip(string content) {
        yield return new WaitForSeconds(0.01f);

        string[] items = content.Split(',');
        // Any string that does not split into exactly two parts, such as "a,b,c" or "a", destroys
        // the tip instead of showing it.
        if (items != null && items.Length == 2) {
            propSprite.spriteName = items[0];

            labelTip.text = items[1];
        }
        else {
            Destroy(gameObject);
        }

    
    }
	
	// Update is called once per frame
	void Update () {
        // Lifetime is counted in frames, not seconds: at 60 fps, 30 frames last about 0.5 s, so
        // the tip rises about 100 * 0.5 = 50 units.
        if (frameCount < 30) {
            frameCount++;
            Vector3 v = transform.localPosition;
            Vector3 vec = new Vector3(v.x, v.y + speed * Time.deltaTime, v.z);
            transform.localPosition = vec;
            
        }
        else {
            Destroy(gameObject);
        }
	
	}
}
