/*
 * Types ToText into the attached Text over speed seconds, repeating forever with the chosen loop
 * type and linear easing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AnimateText : MonoBehaviour {

    public string ToText;
    public LoopType loop;
    public float speed = 1f;

    void Start()
    {
        GetComponent<Text>().DOText(ToText, speed).SetLoops(-1, loop).SetEase(Ease.Linear);
    }
}
