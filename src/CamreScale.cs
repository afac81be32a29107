/*
 * In Awake, enlarges the orthographic size so that at least 7.68 world units fit across the
 * screen.
 */
using UnityEngine;

public class CamreScale : MonoBehaviour {

    private const float DesignWidth   = 7.68f;
    private const float DesignHeight  = 12.8f;

    void Awake()
    {
		Camera tempCam = GetComponent<Camera>();
		float size = tempCam.orthographicSize;	
		float ratio = (Screen.width * 1.0f)/(Screen.height);
		// With size 6.4 on 720x1280 (ratio 0.5625), width is 7.2, under 7.68, so size becomes
		// 7.68/0.5625/2 ≈ 6.83.
		float widthValue = size * tempCam.aspect*2.0f;
		
		// The size only grows; screens already wide enough keep the size set on the camera.
		if(widthValue < DesignWidth){
			size = DesignWidth/ratio/2.0f;
			GetComponent<Camera>().orthographicSize = size;
		}
    }

	void Start () {
        
	}
	
    void Update()
    {
    }
}
