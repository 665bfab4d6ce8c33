/*
 * Holds the pop-up's two text fields and colours, which MessageQueue fills in; it has no behaviour
 * of its own.
 */
using UnityEngine;

using UnityEngine.UI;
using DG.Tweening;

public class Message : MonoBehaviour {
    public Text Announcement;
    public Text SubText;

    public Color AnnColor;
    public Color SubTextColor;

    void Start() {

    }

    void Update() {

    }
}
