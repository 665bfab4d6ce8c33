/*
 * Scrolls a RawImage's texture by shifting the uvRect offset every frame on the enabled axes,
 * while keeping the rect's size.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RawImage))]
public class ScrollRawImage : MonoBehaviour {
    private RawImage img;

    public bool Vertical = false;
    public bool Horizontal = true;
    public float SpeedX = 0.05f;
    public float SpeedY = 0.05f;

    void Awake()
    {
        img = GetComponent<RawImage>();
    }
	
	void Update () {
        var r = new Rect();
        r.width = img.uvRect.width;
        r.height = img.uvRect.height;
	    
        // The offset grows with frame time, so at SpeedX 0.05 it moves 0.05 per second, a full UV
        // unit in 20 seconds.
        r.x = img.uvRect.x + ((Horizontal == true ) ? (SpeedX * Time.deltaTime) : 0);
        r.y = img.uvRect.y + ((Vertical == true) ? (SpeedY * Time.deltaTime) : 0);
        img.uvRect = r;
	}
}
