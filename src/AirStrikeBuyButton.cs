/*
 * Lets the player arm one airstrike before play, paying with a free charge or with skulls, and
 * disarm it to get that payment back. The shared flag is GlobalGameData.SpecialAirStrike: 3 means
 * armed, and Update resets any other value to 0 every frame. FreeUsed and CoinsUsed record which
 * currency was spent, so OnClick and BackClicked know what to return.
 */
using UnityEngine;

public class AirStrikeBuyButton : MonoBehaviour {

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
        // Each visit to this screen starts disarmed, so an arm from an earlier visit does not
        // carry over.
        GlobalGameData.instance.SpecialAirStrike = 0;
    }

	// Update is called once per frame
	void Update () {
        if (GlobalGameData.instance.SpecialAirStrike == 3)              // READY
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
            // The free count is shown instead of the price because OnClick spends a free charge
            // before it spends any skulls.
            if (GlobalGameData.instance.SpecialAirStrikeFree > 0)
            {
                GlobalGameData.instance.SpecialAirStrike = 0;
                CostLabel.text = GlobalGameData.instance.SpecialAirStrikeFree + " Free";
                Skull.active = false;
            }
            else
            {
                Skull.active = true;
                CostLabel.text = Cost.ToString()+"  ";
                GlobalGameData.instance.SpecialAirStrike = 0;
            }
        }
    }


    void OnClick()
    {
        Blurb.text = GoogleDataController.GetValueString("LevelInfo", "OverviewBlurb", 16, "OO-ER");
        

        // Example with Cost 50, 120 skulls and no free charges: the first click leaves 70 skulls,
        // CoinsUsed 50 and the flag at 3. A second click takes the else branch and restores 120
        // skulls, with CoinsUsed 0 and the flag 0.
        if (GlobalGameData.instance.SpecialAirStrike < 3)
        {
            Debug.Log("CLICK!");
            if (GlobalGameData.instance.SpecialAirStrikeFree > 0)
            {
                SendMessage("OnPlay1");
                GlobalGameData.instance.SpecialAirStrike = 3;
                GlobalGameData.instance.SpecialAirStrikeFree--;
                FreeUsed++;
            }
            else if (GlobalGameData.instance.Skulls >= Cost)
            {
                SendMessage("OnPlay1");
                GlobalGameData.instance.Skulls -= Cost;
                GlobalGameData.instance.SpecialAirStrike = 3;
                CoinsUsed += Cost;
            }
        }
        else
        {
            // A free charge is returned before skulls are. Every refund sets FreeUsed back to 0,
            // so at most one free charge is outstanding.
            if (FreeUsed>0)
            {
                GlobalGameData.instance.SpecialAirStrikeFree++;
                FreeUsed = 0;
            }
            else
            {
                CoinsUsed = 0;
                GlobalGameData.instance.Skulls += Cost;
            }
            SendMessage("OnPlay1");
            GlobalGameData.instance.SpecialAirStrike = 0;
        }
    }

    void BackClicked()
    {
        Debug.Log("BackClicked");
        // Here, unlike in OnClick, skulls come back only when CoinsUsed is above 0, so leaving
        // without buying refunds nothing.
        if (FreeUsed > 0)
        {
            GlobalGameData.instance.SpecialAirStrikeFree++;
            FreeUsed = 0;
        }
        else if (CoinsUsed > 0)
        {
            CoinsUsed = 0;
            GlobalGameData.instance.Skulls += Cost;
        }
        GlobalGameData.instance.SpecialAirStrike = 0;
            
    }


}
