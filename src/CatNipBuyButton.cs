/*
 * Lets the player arm catnip before play, paying with a free charge or with skulls, and disarm it
 * to get that payment back. GlobalGameData.SpecialCatnip is the shared flag: 2 means armed, and
 * Update resets any other value to 0 every frame. FreeUsed and CoinsUsed record which currency was
 * spent, so OnClick and BackClicked know what to return.
 */
using UnityEngine;

public class CatNipBuyButton : MonoBehaviour {

    public string on;
    public string off;
    public UISprite icon;
    public UILabel CostLabel;

    public UILabel NumLabel;
    public UILabel Blurb;

    public GameObject Skull;

    public int Cost = 50;
    public int CoinsUsed;
    public int FreeUsed;

    // Use this for initialization
    void Start()
    {
        // Each visit to this screen starts disarmed, so an earlier arm is not kept.
        GlobalGameData.instance.SpecialCatnip = 0;
    }

	// Update is called once per frame
	void Update () {
        if (GlobalGameData.instance.SpecialCatnip == 2)              // READY
        {
            Skull.active = false;
            CostLabel.text = "Ready!";
            NumLabel.text = string.Empty;
            icon.spriteName = on;
        }
        else
        {
            icon.spriteName = off;
            NumLabel.text = string.Empty;
            // The free count is shown instead of the price because OnClick uses a free charge
            // before it uses any skulls.
            if (GlobalGameData.instance.SpecialCatnipFree > 0)
            {
                GlobalGameData.instance.SpecialCatnip = 0;
                CostLabel.text = GlobalGameData.instance.SpecialCatnipFree + " Free";
                Skull.active = false;
            }
            else
            {
                Skull.active = true;
                CostLabel.text = Cost.ToString() + "  ";
                
                GlobalGameData.instance.SpecialCatnip = 0;
            }
        }
    }


    void OnClick()
    {
        Blurb.text = GoogleDataController.GetValueString("LevelInfo", "OverviewBlurb", 17, "OO-ER");
        
        // Example with Cost 50, 60 skulls and 1 free charge: the first click uses the free charge,
        // so skulls stay at 60, FreeUsed becomes 1 and the flag 2. A second click gives the charge
        // back and sets the flag to 0.
        if (GlobalGameData.instance.SpecialCatnip < 2)
        {
            Debug.Log("CLICK!");
            if (GlobalGameData.instance.SpecialCatnipFree > 0)
            {
                SendMessage("OnPlay1");
                GlobalGameData.instance.SpecialCatnip = 2;
                GlobalGameData.instance.SpecialCatnipFree--;
                FreeUsed++;
            }
            else if (GlobalGameData.instance.Skulls >= Cost)
            {
                SendMessage("OnPlay1");
                GlobalGameData.instance.Skulls -= Cost;
                GlobalGameData.instance.SpecialCatnip = 2;
                CoinsUsed += Cost;
            }
        }
        else
        {
            // A free charge is returned before skulls are. Each refund clears FreeUsed, so at most
            // one free charge is outstanding.
            if (FreeUsed > 0)
            {
                GlobalGameData.instance.SpecialCatnipFree++;
                FreeUsed = 0;
            }
            else
            {
                CoinsUsed =0;
                GlobalGameData.instance.Skulls += Cost;
            }
            SendMessage("OnPlay1");
            GlobalGameData.instance.SpecialCatnip = 0;
        }
    }

    void BackClicked()
    {
        Debug.Log("BackClicked");
        // Skulls come back only when CoinsUsed is above 0, so leaving the screen without a
        // purchase returns nothing.
        if (FreeUsed > 0)
        {
            GlobalGameData.instance.SpecialCatnipFree++;
            FreeUsed = 0;
        }
        else if (CoinsUsed > 0)
        {
            CoinsUsed = 0;
            GlobalGameData.instance.Skulls += Cost;
        }
        GlobalGameData.instance.SpecialCatnip = 0;
    }

}
