/*
 * Shows one store item and runs its purchase. Update refreshes the labels from StoreController
 * every frame and hides the buy button once a non-consumable item is owned. BuyButton starts a
 * coroutine that locks the drag panel and the back button, waits until the store is idle, and
 * credits skulls on success.
 */
using UnityEngine;
using System.Collections;

public class StoreData : MonoBehaviour {

    public UISprite icon;
    public UILabel title;
    public UILabel desc;
    public UILabel cost;
    public GameObject button;

    public UIPanel DragPanel;
    public GameObject BackButton;

    public string id = "com.zombiecats.skulls1";
	// Use this for initialization
	void Start () {
        // Objects with TEST in their name keep the identifier without the prefix.
        if( gameObject.name.Contains("TEST"))
            return;
        id = "android."+id;
	}

    void Update()
    {
        int i = StoreController.instance.FindItem(id);

        // A consumable item keeps its button however many times it has been bought.
        if (StoreController.instance.GetPurchasedByIndex(i) > 0 && StoreController.instance.StoreList[i]._Consumable == false)
        {
            button.active = false;
        }

        title.text = StoreController.instance.StoreList[i].title;
        desc.text = StoreController.instance.StoreList[i].description;
        cost.text = StoreController.instance.StoreList[i].currencySymbol + StoreController.instance.StoreList[i].price;

        icon.spriteName = StoreController.instance.StoreList[i]._Image;
    }

    public void BuyButton()
    {
        // A coroutine is used so the purchase can be polled across frames while the game keeps
        // running.
        StartCoroutine("Buy");
    }

    IEnumerator Buy()
    {
        Debug.Log("Buy!");
        int i = StoreController.instance.FindItem(id);
        StoreController.instance.Buy(i);

        DragPanel.enabled = false;

        BackButton.active = false;

        bool exit =false;
        while (!exit)
        {
            
            // The first check runs a frame after Buy is called, so the store has a frame to report
            // the purchase as active.
            yield return null;




            if (StoreController.instance.BuyActive() == false)
            {
                if (StoreController.instance.DidBuy())
                {
                    // deliver....
                    Debug.Log("Buy OK");
                    GlobalGameData.instance.Skulls += StoreController.instance.StoreList[i]._Skulls;
                    StoreController.instance.StoreList[i].Purchased++;



                    // For this one identifier, the whole balance doubles after the credit. For
                    // example, 100 skulls plus 50 becomes 150, which doubles to 300.
                    if (StoreController.instance.StoreList[i]._Identifier == "com.zombiecats.skulls8")
                    {
                        GlobalGameData.instance.Skulls *= 2;
                    }

                    GlobalGameData.instance.Stat_ShopPurchase++;
                    GlobalGameData.instance.Save();
                    AchievementController.instance.GainAchievement("com.zombiecat.achieve4", 100);

                    exit = true;
                }
                else
                {
                    Debug.Log("Buy Fail");
                    exit = true;
                }
            }
        }

        // Runs on both success and failure, so the screen is always unlocked again.
        DragPanel.enabled = true;
        BackButton.active = true;
        Debug.Log("Buy Done!");
    }

    public void RestorePurchases()
    {
        StoreController.instance.SendRequest();
    }

}
