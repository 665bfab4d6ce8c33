/*
 * Builds the level select list. One container per entry in Levels is created under Canvas and
 * given its name, preview, button handlers and record table. Each level's saved data is loaded, or
 * created with default times, and then saved back. Unlocking is chained through NextUnlocked, so
 * each level's state depends on the level processed just before it.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelManager : MonoBehaviour {
	
	
	
	//editables
	public GameObject Canvas;
	public GameObject LevelContainer; //prefab of a single level with info
	
	public string [] Levels; //each new one will be instantiated with info from LevelData
	public Texture [] Background; //list of textures for a preview, should match the length of Levels	
	
	//other
	private LevelSelect levelSelect;
	
	private bool NextUnlocked; //check the next level
	
	
	void Awake()
	{
		levelSelect = GetComponent<LevelSelect>();
		LoadData();
		
	}
	
	
	
	
	
	void LoadData()
	{
		levelSelect.levels = new LevelSelectContainer[Levels.Length]; //get the length of the Levels and make the size of LevelSelectContainer[]
		for(int i = 0; i < Levels.Length; i++)
		{
			GameObject l = Instantiate(LevelContainer);
			LevelSelectContainer lcon = l.GetComponent<LevelSelectContainer>();
			l.transform.SetParent(Canvas.transform,false);
			if(lcon.BG == null)
			{
				lcon.BG = Background[i];	
			}
			lcon.Name = Levels[i];
			lcon.Buttons[0].onClick.AddListener(levelSelect.StartSingleRace);
			lcon.Buttons[1].onClick.AddListener(levelSelect.StartThreeLapRace);
		 	LD level = Data.LoadLevelData(Levels[i]);
			if(level != null)
			{
				// The first level is always open. Any other level is open if it was saved as
				// unlocked, or if the previous level placed in the top three in both modes.
				lcon.IsUnlocked = i == 0 ? true : (level.IsUnlocked ? level.IsUnlocked : NextUnlocked);
				SetupRecords(level, lcon);
				NextUnlocked = CheckLock(level);
				Data.SaveLevelData(Levels[i],level);
			}
			else
			{
				// No save yet: a fresh LD gets three default times per mode and keeps ranks of 99,
				// so this level does not unlock the next one.
				level = new LD();
				lcon.IsUnlocked = (i == 0 ? true : NextUnlocked);
				level.SingleLapRecords = new List<string>();
				level.ThreeLapRecords = new List<string>();
				 
				string [] Times = new string[3] {"01 - 40 - 00", "02 - 10 - 00", "02 - 50 - 00"};
				string [] Times3L = new string[3] {"03 - 00 - 00", "03 - 30 - 00", "04 - 00 - 00"};
				level.SingleLapRecords.InsertRange(0,Times);
				level.ThreeLapRecords.InsertRange(0,Times3L);
				SetupRecords(level,lcon);
				NextUnlocked = CheckLock(level);
				
				Data.SaveLevelData(Levels[i],level);
			}
			 
			levelSelect.levels[i] = lcon;
		}
	}
	
	private bool CheckLock(LD ld)
	{
		// Rank 99 means no placing. Ranks 1 to 3 in both modes unlock the next level, so single
		// rank 2 with three-lap rank 3 returns true.
		if(ld.SingleLapRank < 4 && ld.ThreeLapRank < 4)
		{
			return true;
		}
		return false;
	}
	
	private void SetupRecords(LD ld, LevelSelectContainer lc)
	{
		bool highlight = false;
		string text = string.Empty;
 
		// Lists at most the first three records and wraps the one at the player's rank in a color
		// tag; with SingleLapRank 2, only the second line is highlighted.
		for(int i = 0; i < ld.SingleLapRecords.Count; i++)
		{
			highlight = false;
			if(i > 2)
			{
				break;
			}
			highlight = ( (ld.SingleLapRank) == (i+1) );
			
			text = text + (highlight ? "<color=#68C8E8FF>" : string.Empty) + ld.SingleLapRecords[i] + (highlight ? "</color>" + "\n": "\n");
		}
		
		
		lc.TimeTables[0].text = text;
		
		text = string.Empty;
		for(int i = 0; i < ld.ThreeLapRecords.Count; i++)
		{
			highlight = false;
			if(i > 2)
			{
				break;
			}
			highlight = ( (ld.ThreeLapRank) == (i+1) );
			text = text + (highlight ? "<color=#68C8E8FF>" : string.Empty) + ld.ThreeLapRecords[i] + (highlight ? "</color>" + "\n": "\n");
			
		}
		lc.TimeTables[1].text = text;
	}
	
}
