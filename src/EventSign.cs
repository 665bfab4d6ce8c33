using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

//slides into UI with level information
public class EventSign : MonoBehaviour 
{
	public Text Title; //level name
	public Text EventName; //event type
	// Use this for initialization
	void Start ()
	{
		Title.text = Application.loadedLevelName;
		
		if(GlobalGameManager.mode == RaceModes.SingleLap)
		{
			EventName.text = "<color=blue>1</color> Lap Event";
		}
		else
		{
			EventName.text = "<color=blue>3</color> Lap Event";
                       
		}
                   
		// Starts flat on Y and grows in over 0.5s; OnDone then waits 1.5s and shrinks it back,
		// about 2.5s in all.
		transform.localScale = new Vector3(1.0f,0.0f,1.0f);
		transform.DOScaleY(1.0f, 0.5f).OnComplete(OnDone).SetEase(Ease.Linear);
	}
	
	void OnDone()
	{
		  transform.DOScaleY(0.0f, 0.5f).SetDelay(1.5f).SetEase(Ease.Linear);
	}
}
