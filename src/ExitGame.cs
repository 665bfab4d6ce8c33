using UnityEngine;

public class ExitGame : MonoBehaviour 
{
	
	//click exit button, exit the game
	public void Exit()
	{
		// Ignored while playing in the Unity editor; it takes effect in standalone builds.
		Application.Quit();
	}
}
