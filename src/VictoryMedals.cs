using UnityEngine;
using System.Collections;

/// <summary>
/// Builds the level victory screen. It awards up to three medals based on lives kept, records them
/// in the current save slot, adds the skull reward, and counts it up on the label.
/// </summary>
public class VictoryMedals : MonoBehaviour {

    public UISprite[] medals;
    public UILabel Skulls;

	void OnEnable () {

        foreach (UISprite m in medals)
            m.spriteName = "medal_none";

        // test the boss deed...
        if (LevelData.instance.levelNum == 0)
        {
            AchievementController.instance.GainAchievement("com.zombiecat.achieve5", 100);
        }

        GlobalGameData.instance.Coins = ResourceManager.GetResourceVal(0);
        // The short delay runs SetMedals after OnEnable returns, on a later frame.
        Invoke("SetMedals", 0.001f);
        StartCoroutine("GetSkulls");

        MasterAudio.PlaySound("Victory");
	}

    void SetMedals()
    {
        int playerlivesend = GameControl.GetPlayerLife();
        int playerlivesstart = GameControl.GetPlayerLifeStart(); 
        int currentlevel = GlobalGameData.instance.Slots[GlobalGameData.instance.CurrentSlot].level;

        GlobalGameData.instance.Slots[GlobalGameData.instance.CurrentSlot].MedalData[currentlevel, 0] = 1;
        medals[0].spriteName = "medal";
        // Integer division decides this medal. Starting with 10 lives, ending with 6 earns it
        // because 5 is less than 6, while ending with 5 does not.
        if (playerlivesstart / 2 < playerlivesend)
        {
            medals[1].spriteName = "medal";
            GlobalGameData.instance.Slots[GlobalGameData.instance.CurrentSlot].MedalData[currentlevel, 1] = 1;
        }
        // The third medal needs no lives lost.
        if (playerlivesstart == playerlivesend)
        {
            medals[2].spriteName = "medal";
            GlobalGameData.instance.Slots[GlobalGameData.instance.CurrentSlot].MedalData[currentlevel, 2] = 1;
        }
        GlobalGameData.instance.WonLevel();
        GlobalGameData.instance.Slots[GlobalGameData.instance.CurrentSlot].Save();
    }

    IEnumerator GetSkulls()
    {
        int numskulls = 0;
        for (int z = 0; z < GameController.ZombiesKilled.Length; z++)
        {
            numskulls += GameController.ZombiesKilled[z] * GameController.ZombiesMult[z];
        }
        // Every victory adds a flat 100 to the kill reward.
        numskulls += 100;

        int div = GameControl.GetPlayerLifeStart() - GameControl.GetPlayerLife();
        // The reward is divided by lives lost only when more than one was lost. For example, 500
        // with 3 lost gives 166, while 0 or 1 lost leaves it whole.
        if (div > 1)
            numskulls /= div;
            
        // The balance is credited and saved before the animation, so the count-up that follows is
        // display only.
        GlobalGameData.instance.Skulls += numskulls;
        GlobalGameData.instance.Save();

        int current = 0;
        yield return new WaitForSeconds(0.5f);
        // The count rises by one every 0.05 seconds, so 166 skulls take about 8.3 seconds after
        // the first half second.
        while (current < numskulls)
        {
            current++;
            yield return new WaitForSeconds(0.05f);
            Skulls.text = "+" + current;
        }
        MasterAudio.PlaySound("Skull_Count_Reveal");

        // save game
        GlobalGameData.instance.Slots[GlobalGameData.instance.CurrentSlot].Save();
    }
}
