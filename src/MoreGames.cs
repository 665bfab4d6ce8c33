/*
 * Opens an Android store search page through a market link.
 */
using UnityEngine;

public class MoreGames : MonoBehaviour
{

	public void ShowMoreGames()
	{
        Debug.Log("MoreGames: Android URL");
        Application.OpenURL("market://search?q=WelbeVel");
    }
}
