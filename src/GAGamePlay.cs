/*
 * Sends retry, quit and race-complete analytics hits when the matching handler runs, each labelled
 * with GlobalGameManager.SelectedLevel.
 */
using UnityEngine;


public class GAGamePlay : MonoBehaviour {
		

	public GAGamePlay()
	{
	}
		
	void OnRetry()
	{
		Analytics.gua.sendEventHit(AnalyticEvents.RETRY, GlobalGameManager.SelectedLevel, null, 0);
	}
	
	void OnQuitRace()
	{
		Analytics.gua.sendEventHit(AnalyticEvents.QUIT, GlobalGameManager.SelectedLevel, null, 0);
	}
		
	void OnRaceComplete(CEvent e)
	{
		Analytics.gua.sendEventHit(AnalyticEvents.RACE_COMPLETE, GlobalGameManager.SelectedLevel, null, 0);
	}
}
