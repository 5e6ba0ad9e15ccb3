/*
 * Keeps the game's achievement list and each entry's progress, saving progress in PlayerPrefs
 * under the entry's identifier. Awake builds the fixed list and keeps the object alive across
 * scene loads. Start, which runs after Awake, reads the saved percentages back and marks entries
 * at 100 or more as completed. Other scripts reach the scene's controller through the static
 * instance property, find entries by identifier with FindAchievement, and report progress through
 * GainAchievement, which only ever raises a percentage.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class _Achievement
{
	public string _IconName;
	public string _identifier;  
	public bool _completed;     
	public float _percentComplete;
	public string _NameText;
	public string _Desc;
	public bool _hidden;
	public _Achievement(string __IconName, string __identifier, string __NameText, string __Desc, bool __hidden)
	{
		_IconName = __IconName;
		_identifier = __identifier;
		_NameText = __NameText;
		_Desc = __Desc;
		_hidden = __hidden;

		_completed = false;
		_percentComplete = 0;
	}
}

public class AchievementController : MonoBehaviour
{
	private static AchievementController s_Instance = null;
	
	public List<_Achievement>  AchievementList = null;

	private void Awake()
	{
		// Keeps this object, and with it the list, alive when a new scene loads.
		DontDestroyOnLoad(this);

		AchievementList = new List<_Achievement>();
		AchievementList.Add(new _Achievement("01_kill 10 zombies","com.zombiecat.achieve1", "Rookie", "Kill 10 Zombies", false));
		AchievementList.Add(new _Achievement("02_kill 100 zombies","com.zombiecat.achieve2", "Slaughter House", "Kill 100 Zombies", false));
		AchievementList.Add(new _Achievement("03_kill 1000 zombies","com.zombiecat.achieve3", "Sick Puppy", "Kill 1000 Zombies", false));
		AchievementList.Add(new _Achievement("04_first shop purchase","com.zombiecat.achieve4", "Cheers M8", "first shop purchase", false));
		AchievementList.Add(new _Achievement("05_finish 1st level","com.zombiecat.achieve5", "Simples", "finish 1st level", false));
		AchievementList.Add(new _Achievement("06_drop a bomb on the field","com.zombiecat.achieve6", "Sweet Dreams", "drop a bomb on the field", false));
		AchievementList.Add(new _Achievement("08_built first tower","com.zombiecat.achieve8", "Defender", "built first tower", false));
		AchievementList.Add(new _Achievement("10_sell a tower","com.zombiecat.achieve10", "Slaughter House", "sell a tower", false));
		AchievementList.Add(new _Achievement("20_drop a nuke","com.zombiecat.achieve20", "Enola your name is!", "drop a nuke", false));
		AchievementList.Add(new _Achievement("18_train 1000 soldiers","com.zombiecat.achieve18", "Imagine a montage", "train 1000 soldiers", false));
		AchievementList.Add(new _Achievement("19_send 1000 soldiers to their death","com.zombiecat.achieve19", "Despot!", "send 1000 soldiers to their death", false));
		AchievementList.Add(new _Achievement("17_call 10 early waves","com.zombiecat.achieve17", "Lucky Plucky", "call 10 early waves", false));
		AchievementList.Add(new _Achievement("12_kill a witch zombie","com.zombiecat.achieve12", "oooo Nasty!", "kill a witch zombie", false));
		AchievementList.Add(new _Achievement("13_kill a flying zombie","com.zombiecat.achieve13", "Is it a bird?", "kill a flying zombie", false));
		AchievementList.Add(new _Achievement("14_complete game on easy","com.zombiecat.achieve14", "Too Easy", "complete game on easy", false));
		AchievementList.Add(new _Achievement("15_complete game on medium","com.zombiecat.achieve15", "Tricky", "complete game on medium", false));
		AchievementList.Add(new _Achievement("16_complete game on hard","com.zombiecat.achieve16", "OMG!", "complete game on hard", false));

	}

	private void Start()
	{
		foreach (_Achievement a in AchievementList)
		{
			// A missing key yields 0, so with nothing saved an entry starts at 0 percent.
			a._percentComplete = PlayerPrefs.GetFloat(a._identifier, 0);
			if (a._percentComplete >= 100)
				a._completed = true;
		}
	}
	
	public void Resend()
	{
	}

	/// <summary>
	/// Scans the list in order and returns the index of the first entry with this identifier, or -1
	/// when none matches.
	/// </summary>
	public int  FindAchievement(string s)
	{
		int index = 0;
		foreach (_Achievement a in AchievementList)
		{
			if (s == a._identifier)
			{
				return index;
			}
			index ++;
		}
		return -1;
	}
	
	public void GainAchievement( string id, float percent)
	{
		int index = FindAchievement(id);

		if (index != -1)
		{
			// Progress only moves up. With 40 stored, a call with 30 or 40 returns here and
			// nothing is saved.
			if (AchievementList[index]._percentComplete >= percent)
			{
				return;
			}
			
			// A call with 100 or more marks the entry completed. The percentage is stored as
			// given, even when it is above 100.
			if (percent >= 100)
				AchievementList[index]._completed = true;
            
			AchievementList[index]._percentComplete = percent;
			
			PlayerPrefs.SetFloat(AchievementList[index]._identifier, AchievementList[index]._percentComplete);
		}
	}
	

	/// <summary>
	/// Finds the scene's controller on first use and caches it. When none exists it logs a message
	/// and returns null.
	/// </summary>
	public static AchievementController instance
	{
		get 
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof (AchievementController) ) as AchievementController;
			}
			if (s_Instance == null)
			{
				Debug.Log("Could not locate an AchievementController object. AchievementController was Generated Automaticly.");
			}
			return s_Instance;
		}
	}
	
	/// <summary>
	/// Drops the cached reference when the application quits.
	/// </summary>
	private void OnApplicationQuit()
	{
		s_Instance = null;
	}	


}
