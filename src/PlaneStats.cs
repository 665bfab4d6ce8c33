/*
 * Eases four fill bars toward the target ratios set by SetStatsBars and SetHealth, moving each by
 * at most Time.fixedDeltaTime per frame.
 */
using UnityEngine;

using UnityEngine.UI;

public class PlaneStats : MonoBehaviour {
    public Text Name;

    public Image SpeedBar;
    public Image ControlBar;
    public Image Acceleration;
    public Image Health;

    float s;
    float c;
    float a;
    float h;

    public void SetStatsBars(float speed, float control, float acc) {
        s = speed;
        c = control;
        a = acc;
    }

    public void SetHealth(float ratio) {
        h = ratio;
    }

    public void Update() {
        // The step uses fixedDeltaTime even inside Update: with 0.02 at 60 frames per second, a
        // bar moves about 1.2 per second, so an empty bar fills in under a second.
        SpeedBar.fillAmount = Mathf.MoveTowards(SpeedBar.fillAmount, s, Time.fixedDeltaTime);
        ControlBar.fillAmount = Mathf.MoveTowards(ControlBar.fillAmount, c, Time.fixedDeltaTime);
        Acceleration.fillAmount = Mathf.MoveTowards(Acceleration.fillAmount, a, Time.fixedDeltaTime);
        Health.fillAmount = Mathf.MoveTowards(Health.fillAmount, h, Time.fixedDeltaTime);
    }
}
