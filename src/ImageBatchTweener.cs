/*
 * Spawns short-lived UI image particles that fly along curved paths under the Holder canvas. Burst
 * creates one Image object per count with a random duration and scale, tweens it along a
 * Catmull-Rom path and destroys it when the tween completes; CashBurst is Burst with the CashImg
 * sprite. Instance is set in Start, so a call made through Instance before this component's Start
 * will not reach it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ImageBatchTweener : MonoBehaviour {

    public Canvas Holder;
    public static ImageBatchTweener Instance;
    public Sprite CashImg;

    void Start()
    {
        Instance = this;
    }

    public void Burst(Sprite img, float minDuration, float maxDuration, int amount, Vector3 from, Vector3 to,  Ease easing, float minScale, float maxScale, bool local = true)
    {
        for (int i = 0; i < amount; i++)
        {
            GameObject go = new GameObject();
            // With worldPositionStays false the new object keeps its default local transform when
            // parented under the canvas.
            go.transform.SetParent(Holder.transform, false);

            if(local)
            {
                go.transform.localPosition = from;
            }
            else
            {
                go.transform.position = from;
            }

            go.AddComponent<Image>().sprite = img;
            // Each particle gets its own duration and a uniform x/y scale.
            float dur = Random.Range(minDuration, maxDuration);
            float scale = Random.Range(minScale, maxScale);
            // The middle waypoint lies between half of from and half of to on each axis, with z 0;
            // for from.x 100 and to.x 300 its x falls in 50..150.
            Vector3[] path = new Vector3[]
            {
                from,
		        new Vector3(Random.Range(from.x/2f, to.x/2f), Random.Range(from.y/2f,to.y/2f), 0),
                to
            };

            go.transform.localScale = new Vector3(scale, scale, 1);
           
            if (local)
            {
                // The 10 is the path resolution, and OnComplete destroys this particle; the local
                // flag selects the same space that from was applied in above.
                go.transform.DOLocalPath(path, dur, PathType.CatmullRom, PathMode.Full3D, 10, null).OnComplete(() => OnDone(go)).SetEase(easing);
            }
            else
            {
                go.transform.DOPath(path, dur, PathType.CatmullRom, PathMode.Full3D, 10, null).OnComplete(() => OnDone(go)).SetEase(easing);

            }
        }
    }

    public void CashBurst(float minDuration, float maxDuration, int amount, Vector3 from, Vector3 to, Ease easing, float minScale, float maxScale, bool local = true)
    {
        Burst(CashImg, minDuration, maxDuration, amount, from, to, easing, minScale, maxScale, local);
    }

    void OnDone(GameObject ob)
    {
        Destroy(ob);
    }
}
