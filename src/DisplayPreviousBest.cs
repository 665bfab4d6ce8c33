/*
 * Shows one stored record time for the current level and race mode, read once on Start from the
 * LevelData on the Logic-tagged object.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayPreviousBest : MonoBehaviour
{
	private LevelData ld;
		
	Text t;
	
	bool isSingle;
	// Use this for initialization
	
	
	
	
	void Start () 
	{
		ld = GameObject.FindGameObjectWithTag("Logic").GetComponent<LevelData>();
		isSingle = ld.gameObject.GetComponent<RaceMode>().single;
		t = GetComponent<Text>();
		SetTime();
 	}
	
	void SetTime()
	{
 		if(isSingle == true)
		{
			 
			// Ranks 1 and 2 show record rank - 1, so rank 2 shows index 1; rank 3 or the unranked
			// default 99 shows the third entry.
			if(ld.data.SingleLapRank < 3)
			{
				
				 
				t.text = ld.data.SingleLapRecords[ld.data.SingleLapRank - 1];
			}
			else
			{
				
				 
				
				t.text = ld.data.SingleLapRecords[2];
			}
		}
		else
		{
			if(ld.data.ThreeLapRank < 3)
			{
				 
				t.text = ld.data.ThreeLapRecords[ld.data.ThreeLapRank - 1];
			}
			else
			{
				
				t.text = ld.data.ThreeLapRecords[2];
			}
		}
	}
}
