/*
 * Serializable save types and the in-race record keeper. LevelDataManager loads this scene's LD
 * into the LevelData component on Awake. On OnFinish it ranks the Timer's timestamp against the
 * record list for the current RaceMode, then saves through Data.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO.Compression;




//table for checking whether player has unlocked the vehicle
[Serializable]
public class VehicleUnlock
{
	public Dictionary<string,bool> table = new Dictionary<string, bool>();
}




//player profile data
[Serializable]
public class PlayerProfile
{
    public string Name = string.Empty;
    /// <summary>
    /// Starting values for a profile that was created without saved data.
    /// </summary>
    public int Cash = 500;
    public int Fuel = 10;
    public float TotalDistanceFlown = 0.0f;
    public float TotalPlayTime = 0.0f;
    public Gender Sex = Gender.UNKNOWN;
}


public class LevelData : MonoBehaviour
{
    public LD data;
}

[Serializable]
public class LD
{
    public string LevelName;
    public bool IsUnlocked;
    /// <summary>
    /// 99 marks no placing among the records; a lower number is a better rank.
    /// </summary>
    public int SingleLapRank = 99;
    public int ThreeLapRank = 99;
    public List<string> SingleLapRecords;
    public List<string> ThreeLapRecords;
}







//manage level  - save and allows disc to write files, load from them
//contains table of past records and information about unlocked levels
[RequireComponent(typeof(LevelData))]
public class LevelDataManager : MonoBehaviour {
 
	private LevelData ldata;
	private Timer timer;
	private RaceMode RaceMode;
	
	void Awake()
	{
		ldata = GetComponent<LevelData>();
		timer = GetComponent<Timer>();
        RaceMode = GetComponent<RaceMode>();
		LoadData(); //check if there's save data for this level
	}
	
	void OnFinish()
	{
		CompareTime(timer.GetTimeStamp());
		SaveData();
	}
	
	
	public void LoadData()
	{
		LD ld = Data.LoadLevelData(Application.loadedLevelName);
		if(ld != null)
		{
			// Fields are copied into the LD that LevelData already holds instead of replacing that
			// object; with no file, the inspector values stay.
			ldata.data.LevelName = ld.LevelName;
			ldata.data.IsUnlocked = ld.IsUnlocked;
			ldata.data.SingleLapRecords = ld.SingleLapRecords;
			ldata.data.ThreeLapRecords = ld.ThreeLapRecords;
			ldata.data.ThreeLapRank = ld.ThreeLapRank;
			ldata.data.SingleLapRank = ld.SingleLapRank;
		}
	}
	
	public void SaveData()
	{
		Data.SaveLevelData(Application.loadedLevelName,ldata.data); //save the data to the folder at a designated level name
	}
	
	public void CompareTime(string time)
	{
		if(RaceMode.single)
		{
		 	int RankPosition = ProcessRecords(time, ldata.data.SingleLapRecords);
     
			// A lower position replaces the rank and dispatches game_new_record; finishing first
			// again when already first also counts as a new record.
			if(ldata.data.SingleLapRank > RankPosition || (ldata.data.SingleLapRank == 1 && RankPosition == 1))
			{
				ldata.data.SingleLapRank = RankPosition;
				Dispatcher.The.dispatch("game_new_record");
			}
		}
	 	else
		{
			int RankPosition = ProcessRecords(time, ldata.data.ThreeLapRecords);
			if(ldata.data.ThreeLapRank > RankPosition || (ldata.data.ThreeLapRank == 1 && RankPosition == 1))
			{
				ldata.data.ThreeLapRank = RankPosition;				
				Dispatcher.The.dispatch("game_new_record");
			}
		}
	}
	
	private int ProcessRecords(string time, List<string> records)
	{
		// The time is inserted before the first record it beats, and its 1-based position is
		// returned. Beating the second of three records inserts at index 1 and returns 2. No win
		// leaves the list unchanged and returns 99, and the list is never trimmed.
		for(int i = 0; i < records.Count; i++)
		{
			if(timer.CompareTime(time, records[i]) == TimeRecordStat.FASTER)
			{
				records.Insert(i,time);
				return (i + 1);
			}
		}
		return 99;
	}
}
