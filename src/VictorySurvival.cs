using UnityEngine;
using System.Collections;

/// <summary>
/// Builds the survival victory screen. It shows the wave reached and the level name, and credits
/// and counts up the skulls earned from kills, with no medals, bonus or life penalty.
/// </summary>
public class VictorySurvival : MonoBehaviour {

    public UILabel Skulls;
    public UILabel Wave;
    public UILabel Title;
    public UILabel Level;

	void OnEnable () {

        // test the boss deed...
        if (LevelData.instance.levelNum == 0)
        {
            AchievementController.instance.GainAchievement("com.zombiecat.achieve5", 100);
        }

        GlobalGameData.instance.Coins = ResourceManager.GetResourceVal(0);

        StartCoroutine("GetSkulls");
        Wave.text = SpawnManager.GetCurrentWaveID().ToString();

        Title.text = GlobalGameData.instance.GetLevelName(GlobalGameData.instance.GetSlotLevel());
        // The level number is the slot level modulo 5, plus 1. A slot level of 7 shows Level 3.
        Level.text = "Level " + ((GlobalGameData.instance.GetSlotLevel()%5) + 1).ToString();

        MasterAudio.PlaySound("Victory");
	}

    IEnumerator GetSkulls()
    {
        int numskulls = 0;
        for (int z = 0; z < GameController.ZombiesKilled.Length; z++)
        {
            numskulls += GameController.ZombiesKilled[z] * GameController.ZombiesMult[z];
        }
        

        // Credited and saved at once, before the count-up animation starts.
        GlobalGameData.instance.Skulls += numskulls;
        GlobalGameData.instance.Save();

        int current = 0;
        yield return new WaitForSeconds(0.5f);
        while (current < numskulls)
        {
            current++;
            yield return new WaitForSeconds(0.05f);
            Skulls.text = "+" + current;
        }
    }
}
