/*
 * Lets the player arm a heart before play, paying with a free charge or with skulls, and disarm it
 * to get that payment back. GlobalGameData.SpecialHeart is the shared flag: 1 means armed, and
 * Update resets any other value to 0 every frame. FreeUsed and CoinsUsed record which currency was
 * spent, so OnClick and BackClicked know what to return.
 */
using UnityEngine;

public class HeartBuyButton : MonoBehaviour {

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
        // Each visit to this screen starts disarmed.
        GlobalGameData.instance.SpecialHeart = 0;
    }

	// Update is called once per frame
	void Update () {
        if (GlobalGameData.instance.SpecialHeart == 1)              // READY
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
            // The free count is shown instead of the price because OnClick spends free charges
            // first.
            if (GlobalGameData.instance.SpecialHeartFree > 0)
            {
                GlobalGameData.instance.SpecialHeart = 0;
                CostLabel.text = GlobalGameData.instance.SpecialHeartFree + " Free";
                Skull.active = false;
            }
            else
            {
                Skull.active = true;
                CostLabel.text = Cost.ToString() + "  ";
                
                GlobalGameData.instance.SpecialHeart = 0;
            }
        }
    }


    void OnClick()
    {
        Blurb.text = GoogleDataController.GetValueString("LevelInfo", "OverviewBlurb", 18, "OO-ER");
        
        // Example with Cost 50 and 40 skulls, no free charges: neither branch runs, so the click
        // does nothing and the flag stays 0.
        if (GlobalGameData.instance.SpecialHeart < 1)
        {
            Debug.Log("CLICK!");
            if (GlobalGameData.instance.SpecialHeartFree > 0)
            {
                SendMessage("OnPlay1");
                GlobalGameData.instance.SpecialHeart = 1;
                GlobalGameData.instance.SpecialHeartFree--;
                FreeUsed++;
            }
            else if (GlobalGameData.instance.Skulls >= Cost)
            {
                SendMessage("OnPlay1");
                GlobalGameData.instance.Skulls -= Cost;
                GlobalGameData.instance.SpecialHeart = 1;
                CoinsUsed += Cost;
            }
        }
        else
        {
            // A free charge is returned before skulls are. Each refund clears FreeUsed, so at most
            // one free charge is outstanding.
            if (FreeUsed > 0)
            {
                GlobalGameData.instance.SpecialHeartFree++;
                FreeUsed = 0;
            }
            else
            {
                CoinsUsed =0;
                GlobalGameData.instance.Skulls += Cost;
            }
            SendMessage("OnPlay1");
            GlobalGameData.instance.SpecialHeart = 0;
        }
    }

    void BackClicked()
    {
        Debug.Log("BackClicked");
        // Skulls are refunded only when CoinsUsed is above 0, so leaving without buying gives
        // nothing back.
        if (FreeUsed > 0)
        {
            GlobalGameData.instance.SpecialHeartFree++;
            FreeUsed = 0;
        }
        else if (CoinsUsed > 0)
        {
            CoinsUsed = 0;
            GlobalGameData.instance.Skulls += Cost;
        }
        GlobalGameData.instance.SpecialHeart = 0;
    }

}
