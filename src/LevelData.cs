/*
 * Scene-level settings reached through instance, which finds the LevelData object on first use and
 * caches it. The cache is cleared on quit, and instance returns null when no object exists.
 */
using UnityEngine;

public class LevelData : MonoBehaviour {

	static private LevelData s_Instance = null;
	public bool AutoGen = false;
	public string SpawnLevel = "SpawnCountry1";
	public int levelNum = -1;
	void Start ()
	{
		Resources.UnloadUnusedAssets();
	}
	
	// returns the instance of this object
	static public LevelData instance
	{
		get {
			
			if (s_Instance == null)
			 {
				s_Instance = GameObject.FindObjectOfType(typeof (LevelData)) as LevelData;
			}
			if(s_Instance == null)
				Debug.Log("Could not locate an LevelData object. UIController was Generated Automaticly.");
			
			return s_Instance;
		}
	}
	
	void OnApplicationQuit() {
		s_Instance = null;
	}

}
