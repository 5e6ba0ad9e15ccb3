/*
 * Sets up each gameplay scene. It spawns the Interface prefab from Resources only when no object
 * tagged Interface exists, and resets the InitMenu pref in that case. It starts the music after
 * 0.1 s and checks achievements every 5 s. It also zeroes the static kill counters and CatNipTime.
 * Update counts CatNipTime down every frame.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
	public static string LoadLevel = "Country_1";
	public static int[] ZombiesKilled = new int[9];
	/// <summary>
	/// Nine multipliers, the same length as ZombiesKilled.
	/// </summary>
	public static int[] ZombiesMult = new int[]{1,1,2,3,4,3,2,3,4};
	void Awake () {

		Debug.Log("Create Object Interface AWAKE");
		if(!GameObject.FindWithTag("Interface"))
		{
			PlayerPrefs.SetInt("InitMenu", 0);
			Debug.Log("Create Object Interface INIT!");
			Instantiate(Resources.Load("Prefabs/Interface"));
		}

		Invoke("MusicStart", 0.1f);

		InvokeRepeating("CheckAchievements", 5, 5);

		for(int i = 0; i < ZombiesKilled.Length; i++)
		{
			// Static values outlive the scene, so counts are cleared whenever a GameController
			// awakes.
			ZombiesKilled[i] = 0;
		}

		CatNipTime = 0;

	}

	void Start ()
	{
		Resources.UnloadUnusedAssets();
	}

	void MusicStart ()
	{
		MasterAudio.TriggerPlaylistClip("Gameplay_BG");
	}

	public static float CatNipTime = 0;
	void Update ()
	{
		// Not clamped: it falls below zero and keeps falling once time runs out.
		CatNipTime -= Time.deltaTime;
	}

	void CheckAchievements()
	{
		// Each call passes a scaled stat: 7 zombies killed reports 70, 7 and 0.7 for the first
		// three.
		AchievementController.instance.GainAchievement("com.zombiecat.achieve1", GlobalGameData.instance.Stat_ZombiesKilled * 10);
		AchievementController.instance.GainAchievement("com.zombiecat.achieve2", GlobalGameData.instance.Stat_ZombiesKilled);
		AchievementController.instance.GainAchievement("com.zombiecat.achieve3", GlobalGameData.instance.Stat_ZombiesKilled / 10f);
		AchievementController.instance.GainAchievement("com.zombiecat.achieve18", GlobalGameData.instance.Stat_FighterTrained / 10f);
		AchievementController.instance.GainAchievement("com.zombiecat.achieve19", GlobalGameData.instance.Stat_FighterKilled / 10f);
		AchievementController.instance.GainAchievement("com.zombiecat.achieve17", GlobalGameData.instance.Stat_SpawnEarly * 10);
		AchievementController.instance.GainAchievement("com.zombiecat.achieve12", GlobalGameData.instance.Stat_WitchZombiesKilled * 100);
		AchievementController.instance.GainAchievement("com.zombiecat.achieve13", GlobalGameData.instance.Stat_FlyingZombiesKilled * 100);
	}
}
