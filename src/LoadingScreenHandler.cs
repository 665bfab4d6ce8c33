using UnityEngine;
using ElnoNix;

/*! \brief Derived from MonoBehaviour
 *
 * Derives form MonoBehaviour so that it can be hooked to a scene within Unity3D
 */
public class LoadingScreenHandler : MonoBehaviour {


    public bool showAd;
    public bool SkipFirst;
    /// <summary>
    /// Static, so it counts Start calls across every scene; SkipFirst uses 0 to recognise the first
    /// scene.
    /// </summary>
    public static int count = 0;
    public bool keep;
    void Start()
    {
        // With keep set, the overlay is left as it is, but the counter still advances.
        if (!keep)
        {
            if (SkipFirst && count == 0)
                LoadingScreen.Instance.HideLoadingScreen();
            else if (showAd)
                LoadingScreen.Instance.LoadFake(null);
            else
                LoadingScreen.Instance.HideLoadingScreen();
        }
        count++;
    }
	
}
