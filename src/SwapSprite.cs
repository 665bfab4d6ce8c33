/*
 * Alternates an Image between sprites A and B on each Swap call, and isA tracks the current
 * sprite, so the first call shows B.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwapSprite : MonoBehaviour {

    public Sprite A;
    public Sprite B;

    private Image Button;
    private bool isA = true;

    void Awake()
    {
        Button = GetComponent<Image>();
    }

    public void Swap()
    {
        Button.sprite = (isA ? B : A);
        isA = !isA;
    }

}
