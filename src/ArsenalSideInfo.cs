/*
 * Drives the arsenal side panel for one tower upgrade, chosen through SetTower. While no tower is
 * set, UpdatePanel hides everything. Otherwise it shows stats from the per-tower sheets, plus
 * cost, text and icon from the TowerUpgrades sheet. Buying takes two steps: ClickBuy checks the
 * skull cost and swaps the buy button for yes/no buttons, then ClickBuyYes spends the skulls,
 * unlocks the upgrade and refreshes, while ClickBuyNo brings the buy button back.
 */
using UnityEngine;

public class ArsenalSideInfo : MonoBehaviour
{
    public UISprite Icon;
    public UILabel Title;
    public UILabel Info;
    public UILabel Info2;
    public UILabel Cost;

    public GameObject BuyButtonRoot;
    public GameObject YesNoButtonRoot;
    public GameObject PanelRoot;

    public GameObject AllStats;
    public GameObject SlowStats;

    public UILabel[] RangeStats;
    public UILabel[] DamageStats;
    public UILabel[] SpeedStats;

    /// <summary>
    /// Sheet names indexed by tower number, so tower numbers run from 0 to 3.
    /// </summary>
    private string[] GoogleSheets =new string[] {"SlowTower",
                                                "AreaTower",
                                                "RapidTower", 
                                                "RangeTower"};

    /// <summary>
    /// -1 means no tower is selected, and UpdatePanel then hides the panel.
    /// </summary>
    public int towernumber = -1;
    public int towerlevel = -1;
    
    public int SkullCost;

    private void OnEnable()
    {
        // Clears the selection each time the panel opens, so it stays hidden until SetTower is
        // called.
        towernumber = -1;
        towerlevel = -1;

        Utility.SetActive(SlowStats, false);
        Utility.SetActive(AllStats, false);
        UpdatePanel();
    }

    private void UpdatePanel ()
    {
        if (towernumber < 0)
        {
			Debug.Log("UpdateImage YY");
            Utility.SetActive(PanelRoot, false);
            Utility.SetActive(BuyButtonRoot, false);
            Utility.SetActive(YesNoButtonRoot, false);

            Utility.SetActive(SlowStats, false);
            Utility.SetActive(AllStats, false);
            return;
        }

        Debug.Log(towernumber + " " + towerlevel);

        Utility.SetActive(PanelRoot, true);

        bool unlocked = GlobalGameData.instance.Slots[GlobalGameData.instance.CurrentSlot].TowerUnLocked[towernumber, towerlevel];
    
        if (unlocked == false)
        {
            // Picks the level whose unlock makes this one buyable. Level 4 checks level 2, level 3
            // checks 2, level 1 checks 0, and level 0 checks itself after clamping.
            int checklevel = towerlevel;

            if (checklevel == 4)
                checklevel = 3;

            checklevel--;

            if (checklevel < 0)
                checklevel = 0;

            bool previousunlocked = GlobalGameData.instance.Slots[GlobalGameData.instance.CurrentSlot].TowerUnLocked[towernumber, checklevel];
             
            if (previousunlocked == true)
            {
                Utility.SetActive(BuyButtonRoot, true);
                Utility.SetActive(YesNoButtonRoot, false);
            }
            else
            {
                Utility.SetActive(BuyButtonRoot, false);
                Utility.SetActive(YesNoButtonRoot, false);
                // Neither this level nor the level it depends on is unlocked, so the whole panel
                // is hidden. The stats below are still filled in.
                Utility.SetActive(PanelRoot, false);
            }
        }

        else
        {
            Utility.SetActive(BuyButtonRoot, false);
            Utility.SetActive(YesNoButtonRoot, false);
        }

        // Tower 0 uses its own stat layout, and every other tower shares AllStats.
        if (towernumber == 0)
        {
            Utility.SetActive(AllStats, false);
            Utility.SetActive(SlowStats, true);
        }
        else
        {
            Utility.SetActive(SlowStats, false);
            Utility.SetActive(AllStats, true);
        }

        int tl = towerlevel;
        // Level 4 reads row 7 of the stat sheets; every other level reads the row equal to its
        // level.
        if (tl == 4)
            tl = 7;
                
        // this is sheet data
        foreach(UILabel ul in RangeStats)
        {
            ul.text = ((int)GoogleDataController.GetValue(GoogleSheets[towernumber], "RangeNumber", tl, 0f)).ToString();
        }

        foreach(UILabel ul in DamageStats)
        {
            ul.text = ((int)GoogleDataController.GetValue(GoogleSheets[towernumber], "DamageNumber", tl, 0f)).ToString();
        }

        foreach (UILabel ul in SpeedStats)
        {
			ul.text = ((int)GoogleDataController.GetValue(GoogleSheets[towernumber], "SpeedNumber", tl, 0f)).ToString();
        }

        // this is setting the cost / info for the item

        int Index = (towernumber * 5) + towerlevel;
		// Upgrade rows sit five per tower, so tower 2 level 3 reads row 13. A missing cell yields
		// 1234.
		int skull = (int)GoogleDataController.GetValue("TowerUpgrades", "Skulls", Index, 1234f);
        // Stored so that ClickBuy and ClickBuyYes can use it.
        SkullCost = skull;
        Cost.text = skull.ToString() ;

        Title.text = GoogleDataController.GetValueString("TowerUpgrades", "Title", Index, "NA");
        Info.text = GoogleDataController.GetValueString("TowerUpgrades", "Info", Index, "TOP");
        Info2.text = GoogleDataController.GetValueString("TowerUpgrades", "Info2", Index, "Bottom");

        Icon.spriteName = GoogleDataController.GetValueString("TowerUpgrades", "Icon", Index, "towermenu_slow");

		Icon.MakePixelPerfect();
    }

    public void SetTower(int number, int level)
    {
		Debug.Log("UpdateImage XX");
        towernumber = number;
        towerlevel = level;

        UpdatePanel();
    }

    public void ClickBuy()
    {

        // Outside the editor, a player without enough skulls gets no confirmation. Inside the
        // editor the cost is not checked.
        if ((SkullCost > GlobalGameData.instance.Skulls) && (!Application.isEditor))
            return;

        Utility.SetActive(BuyButtonRoot, false);
        Utility.SetActive(YesNoButtonRoot, true);
    }

    public void ClickBuyYes()
    {
        Utility.SetActive(BuyButtonRoot, false);
        Utility.SetActive(YesNoButtonRoot, false);

        // Skulls are only spent outside the editor, but the unlock happens either way. The refresh
        // then hides both button groups, because the level is now unlocked.
        if (!Application.isEditor)
        {
            GlobalGameData.instance.Skulls -= SkullCost;
        }
            GlobalGameData.instance.UnLockTower(towernumber, towerlevel);
        
		UpdatePanel();
    }

    public void ClickBuyNo()
    {
        Utility.SetActive(BuyButtonRoot,true);
        Utility.SetActive(YesNoButtonRoot, false);
    }



	private static ArsenalSideInfo s_Instance = null;

	/// <summary>
	/// Finds the scene's panel on first use and caches it. Logs a message and returns null when
	/// there is none.
	/// </summary>
	public static ArsenalSideInfo instance
	{
		get 
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof (ArsenalSideInfo) ) as ArsenalSideInfo;
			}
			if (s_Instance == null)
			{
				Debug.Log("Could not locate an ArsenalSideInfo object. ArsenalSideInfo was Generated Automaticly.");
			}
			return s_Instance;
		}
	}

	private void OnApplicationQuit()
	{
		s_Instance = null;
	}	


}
